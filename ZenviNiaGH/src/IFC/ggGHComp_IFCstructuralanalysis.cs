/*
 * Four Grasshopper components that work with an IFC structural analysis model. One turns text
 * inputs into a class filter. One pulls the structural analysis model out of a building. One
 * builds a boundary node condition from six booleans. One places a point connection in a model
 * from a point, an optional boundary condition and a tolerance. The boundary condition output is
 * meant for the point connection's B input, and the extracted model for its M input. The point
 * connection component raises each created connection's ReferenceCount and lowers it again in
 * ClearData. The extract, point connection and boundary condition components catch exceptions and
 * report them as runtime errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Eto.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using Rhino.Commands;

using ZenviNia.Ifc;
using ZenviNia.GH.Structure;
using comp = System.ValueTuple<int, System.Type, string, string, Grasshopper.Kernel.GH_ParamAccess, int, object, System.ValueTuple<object>>;

namespace ZenviNia.GH.IFC
{
    using ao = Grasshopper.Kernel.GH_ParamAccess;
    /// <summary>
    /// Wraps a ClassFilter in GH_ConvertFromIfcClassFilter as its only output; a filter is output
    /// even when no ApprovalType text arrives.
    /// </summary>
    public class ggDetectIfcFilter : ggGHComp
    {
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vdx; } }
        public ggDetectIfcFilter() : base(belvaFenPriority.ggGHCategoryName + "Detect", "IfcDetector", "IFC filter of structural components", belvaFenPriority.ggGHSubCategorStructural, belvaFenPriority.ggGHSubCategoryPrefix + "Extra")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("ApprovalType", "A", "Name for the ApprovalType", ao.item);
            int k = pManager.AddTextParameter("ActivityType", "T", "Name for the PredefinedType", ao.list);
            pManager.AddTextParameter("ElementGroupName", "G", "List of ElementGroup Names", ao.list);
            pManager.AddTextParameter("TypeAssemblyName", "T", "List of TypeAssembly Names", ao.list);
            pManager.AddTextParameter("ApplicableType", "E", "List of ApplicableEntity, Schedule, Type combinations", ao.list);
            // Inputs 1 to 4 are optional; only input 0 (ApprovalType) is required.
            pManager[k].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Filter", "F", "IFC filter of components to keep/remove from model", ao.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The lists start empty, so an unconnected optional input reaches ClassFilter as an
            // empty list. Input 1 is read into applicableType, 2 into entityNames, 3 into
            // groupNames and 4 into assemblyNames, in that argument order.
            List<string> applicableType = new List<string>(), entityNames = new List<string>(), groupNames = new List<string>(), assemblyNames = new List<string>();
            // Default-constructed filter, output unchanged when input 0 yields no text.
            IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter cf = new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter();
            string application = "";
            // Only a successful read of the approval text builds the ApplicableFilter and the full
            // ClassFilter.
            if (DA.GetData(0, ref application))
            {
                ApplicableFilter af = new ApplicableFilter(application);
                DA.GetDataList(1, applicableType);
                DA.GetDataList(2, entityNames);
                DA.GetDataList(3, groupNames);
                DA.GetDataList(4, assemblyNames);
                cf = new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(af, applicableType, entityNames, groupNames, assemblyNames);
            }
            // Runs on both paths, so the output is never left empty.
            DA.SetData(0, new GH_ConvertFromIfcClassFilter(cf));
        }
        public override bool IsBakeCapable { get { return false; } }
        public override Guid ComponentGuid { get { return new Guid("7DBE815A-C68F-47BC-BE53-2402A300D471"); } }
    }
    /// <summary>
    /// Turns a building into its IfcStructuralAnalysisModel, wrapped for the canvas.
    /// </summary>
    public class ggExtractIFCStructuralAnalysisModel : ggGHComp
    {
        public ggExtractIFCStructuralAnalysisModel() : base(belvaFenPriority.ggGHCategoryName + "Analysis Model", "Extract", "Extract IFC Structural Analysis Model from building", belvaFenPriority.ggGHSubCategorStructural, belvaFenPriority.ggGHSubCategoryPrefix + "Extra")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building", "B", "Building", ao.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("StructuralModel", "M", "StructuralModel", ao.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCBuilding ghbuilding = null;
                if (DA.GetData(0, ref ghbuilding))
                {
                    // The cast throws if the wrapped value is not an IfcBuilding; the catch below
                    // then reports it.
                    IfcBuilding building = (IfcBuilding)ghbuilding.Value;
                    DA.SetData(0, new GH_IFCStructuralAnalysisModel(building.CreateOrFindStructAnalysisModel()));
                }

            }
            catch (Exception e)
            {
                // Message and stack trace are joined with no separator.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception:" + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("1066BA04-5A1A-4A70-B135-83B0E7F8C2A2"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
    /// <summary>
    /// Creates one IfcStructuralPointConnection per solve and keeps it until the component's data
    /// is cleared.
    /// </summary>
    public class ggCreateIFCStructuralPointConnection : ggGuidCompIFC
    {
        /// <summary>
        /// Every connection added here had its ReferenceCount raised by one; ClearData lowers each
        /// by one and empties the list.
        /// </summary>
        internal List<IfcStructuralPointConnection> mspointConnections = new List<IfcStructuralPointConnection>();
        public ggCreateIFCStructuralPointConnection() : base(belvaFenPriority.ggGHCategoryName + "Create PointConnection", "PointConnection", "Create IfcStructuralPointConnection", belvaFenPriority.ggGHSubCategorStructural, belvaFenPriority.ggGHSubCategoryPrefix + "Analysis")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "M", "IFC Structural Analysis Model to create point connection with", ao.item);
            int j = pManager.AddTextParameter("Name", "N", "Point connection item Name", ao.item);
            // Default vertex index 1 matches the local default set before reading it.
            int l = pManager.AddIntegerParameter("Vertex index", "V", "Mesh node index or index of IfcClosedShell.CfsFaces list", ao.item, 1);
            pManager.AddPointParameter("Point", "P", "Point", ao.item);
            pManager.AddGenericParameter("BoundaryCondition", "B", "Boundary node condition of the point connection", ao.item);
            pManager.AddNumberParameter("Tolerance", "T", "Model search tolerance if unable to locate suitable position, 0 for model default", ao.item, 0);
            pManager.AddTextParameter("GUID", "I", "Guid to reassign to item created by this component overwriting any guid that would normally be created", ao.item, "");
            pManager.AddTextParameter("Description", "D", "Point connection item Description (usually left empty)", ao.item, "");
            // Name, vertex index, boundary condition, GUID and description are optional; model,
            // point and tolerance are not, though tolerance defaults to 0.
            pManager[j].Optional = pManager[l].Optional = pManager[4].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Connection", "P", "IfcStructuralPointConnection", ao.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCStructuralAnalysisModel ghmodel = null;
                if (DA.GetData(0, ref ghmodel))
                {
                    string name = "", description = "", guidadd = "";
                    DA.GetData(1, ref name);
                    int index = 1;
                    DA.GetData(2, ref index);
                    // The same list object goes to CreatePointConnection and then to setData, so
                    // anything CreatePointConnection adds to it reaches setData.
                    List<int> guids = new List<int>();
                    GH_Point point = null;
                    // Without a point nothing is created and the output stays empty.
                    if (DA.GetData(3, ref point))
                    {
                        IfcBoundaryNodeCondition bnc = null;
                        GH_IFCBoundaryNodeCondition ghbnc = null;
                        // With no boundary condition connected, bnc stays null and is passed as
                        // null.
                        if (DA.GetData(4, ref ghbnc))
                            bnc = (IfcBoundaryNodeCondition)ghbnc.Value;
                        double tol = 0;
                        DA.GetData(5, ref tol);
                        DA.GetData(6, ref guidadd);
                        DA.GetData(7, ref description);

                        IfcStructuralAnalysisModel model = (IfcStructuralAnalysisModel)ghmodel.Value;
                        // A tolerance within ±1e-6 counts as zero and is replaced by the database
                        // tolerance. For example, 0 uses the database value, 0.01 is used as is,
                        // and -0.5 is passed through unchanged.
                        IfcStructuralPointConnection pc = model.CreatePointConnection(point.Value, bnc, tol < (1.0E-6) && tol > (-1.0E-6) ? belvaFenPriority.Instance.Database.Tolerance : tol, index, null, guids);
                        // An empty name, description or GUID leaves whatever value
                        // CreatePointConnection assigned.
                        if (!string.IsNullOrEmpty(name))
                            pc.Name = name;
                        if (!string.IsNullOrEmpty(description))
                            pc.Description = description;
                        if (!string.IsNullOrEmpty(guidadd))
                            pc.Guid = getGuid(guidadd);
                        // Raised once per solve; ClearData lowers it once per stored connection.
                        ++pc.ReferenceCount;
                        mspointConnections.Add(pc);
                        GH_IFCStructuralPointConnection ghpc = new GH_IFCStructuralPointConnection(pc);

                        // setData runs before the output is set.
                        setData(belvaFenPriority.Instance.Database, guids);
                        DA.SetData(0, ghpc);
                    }
                }
               
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception:" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Lowers each stored connection's count before clearing the list, so the list is emptied
        /// at once and a later ClearData does not lower the same counts again.
        /// </summary>
        public override void ClearData()
        {
            foreach (IfcStructuralPointConnection spc in mspointConnections)
                --spc.ReferenceCount;
            mspointConnections.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid("96254871-A050-4EC0-A25A-430D379A38E2"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vdz; } }
    }
    /// <summary>
    /// Builds an IfcBoundaryNodeCondition in the shared database from a name and three
    /// translational and three rotational flags.
    /// </summary>
    public class ggCreateIFCBoundaryNodeCondition : ggGHComp
    {
        public ggCreateIFCBoundaryNodeCondition() : base(belvaFenPriority.ggGHCategoryName + "Create BoundaryNodeCondition", "BoundaryNodeCondition", "Create IfcBoundaryNodeCondition", belvaFenPriority.ggGHSubCategorStructural, belvaFenPriority.ggGHSubCategoryPrefix + "Analysis")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = pManager.AddTextParameter("Name", "N", "Name", ao.item);
            // Index 0 is the Name parameter just added, so this marks Name optional.
            Grasshopper.Kernel.IGH_Param p1 = pManager[0];
            p1.Optional = true;
            // Each flag defaults to false, so an unconnected flag still supplies a value.
            pManager.AddBooleanParameter("TranslationalStiffnessX", "X", "IfcTranslationalStiffnessSelect", ao.item, false);
            pManager.AddBooleanParameter("TranslationalStiffnessY", "Y", "IfcTranslationalStiffnessSelect", ao.item, false);
            pManager.AddBooleanParameter("TranslationalStiffnessZ", "Z", "IfcTranslationalStiffnessSelect", ao.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessX", "rX", "IfcRotationalStiffnessSelect", ao.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessY", "rY", "IfcRotationalStiffnessSelect", ao.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessZ", "rZ", "IfcRotationalStiffnessSelect", ao.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BoundaryCondition", "B", "IfcBoundaryNodeCondition", ao.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // Although Name is optional, GetData returns false when it has no data, and then
                // no condition is created or output.
                GH_String name = new GH_String("");
                if (DA.GetData(0, ref name))
                {
                    // These stay null only if GetData fails. Their defaults normally prevent that;
                    // otherwise the .Value reads below throw and the catch reports it.
                    GH_Boolean tsx = null, tsy = null, tsz = null, rsx = null, rsy = null, rsz = null;
                    DA.GetData(1, ref tsx);
                    DA.GetData(2, ref tsy);
                    DA.GetData(3, ref tsz);
                    DA.GetData(4, ref rsx);
                    DA.GetData(5, ref rsy);
                    DA.GetData(6, ref rsz);
                    // Constructor order is name, translational X, Y, Z, then rotational X, Y, Z.
                    // Each boolean is wrapped in its own select type.
                    IfcBoundaryNodeCondition bnc = new IfcBoundaryNodeCondition(belvaFenPriority.Instance.Database, name.Value, new IfcTranslationalStiffnessSelect(tsx.Value),
                        new IfcTranslationalStiffnessSelect(tsy.Value), new IfcTranslationalStiffnessSelect(tsz.Value), new IfcRotationalStiffnessSelect(rsx.Value),
                        new IfcRotationalStiffnessSelect(rsy.Value), new IfcRotationalStiffnessSelect(rsz.Value));
                    GH_IFCBoundaryNodeCondition ghbnc = new GH_IFCBoundaryNodeCondition(bnc);

                    // setData receives the condition before it is placed on the output.
                    setData(bnc);
                    DA.SetData(0, ghbnc);
                }
                
            }
            catch (Exception e)
            {
                // Same reporting as the other components: message and stack trace, unseparated, at
                // error level.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception:" + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("BE803DAB-55EC-4520-AE7A-77C5E7356C68"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vea; } }
    }
}
