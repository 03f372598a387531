/*
 * Holds Grasshopper parameter types for structural member type enums and two components feeding
 * the analytical model. The end-parameters component packs an optional boundary condition,
 * connection condition, supported length and location plane into
 * IfcStructuralCurveMember.ExtremityAttributes. It outputs this even with nothing connected. The
 * mesh component turns a mesh into one or more structural surface members inside a given
 * analytical model. Both components create IFC objects in the shared database from
 * belvaFenPriority.Instance and pass collected warning codes to setData.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Enum parameter bound to the curve member type enum of the curve-member parameters component;
    /// its Guid identifies the parameter in saved files.
    /// </summary>
    public class ParamIfcStructuralCurveMemberTypeEnum : ggEnumParam<ggCreateCurveMembParameters.StructuralCurveMemberTypeEnum>
    {
        public ParamIfcStructuralCurveMemberTypeEnum() { }

        public override Guid ComponentGuid { get { return new Guid("3EDE19C2-F12E-4F43-8881-A8596BF50CC4"); } }
    }

    public class ggCreateCurveMembEndParameters : ggGHComp
    {
        public ggCreateCurveMembEndParameters() : base(ggGHStrings.NamePrefix + "Parameters.CurveMemberEnds", "CurveMemberEnds", "Parameters to analytical model StructuralCurveMember ends", ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + TABNAMECONSTRUCT) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        public override void ClearData()
        {
            base.ClearData();
        }
        /// <summary>
        /// All four inputs are optional, so an unwired component still yields attributes with null
        /// conditions, length 0 and no location.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("BoundaryCondition", "BC", "BoundaryCondition", GH_ParamAccess.item);
            int scc = pManager.AddGenericParameter(SCCName, SCCName, SCCName, GH_ParamAccess.item);
            pManager.AddNumberParameter("SupportedLength", "SL", "Supported Length", GH_ParamAccess.item, 0);
            pManager.AddPlaneParameter("Location", "Plane", "Location", GH_ParamAccess.item);
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Structures Parameters", "OSparam", "Open Structures Parameters", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IfcBoundaryNodeCondition bc = null;
            GH_IFCBoundaryNodeCondition goo = null;
            if (DA.GetData(0, ref goo))
                bc = (IfcBoundaryNodeCondition)goo.Value;
            GH_IFCEntity sccGoo = null;
            // The as cast yields null for any other entity type, same as leaving the input empty.
            IfcStructuralConnectionCondition scc = DA.GetData(1, ref sccGoo) ? sccGoo.Value as IfcStructuralConnectionCondition : null;
            double supportedLength = 0;
            DA.GetData(2, ref supportedLength);
            GH_Plane plane = null;
            IfcAxis2Placement3D lcc = null;
            // A placement is created only when a plane is supplied, so warnings are reported only
            // in that case.
            if (DA.GetData(3, ref plane))
            {
                List<int> warnings = new List<int>();
                // A new Plane is built from the input's origin and its X and Y axes rather than
                // using the wired plane object.
                Plane pl = new Plane(plane.Value.Origin, plane.Value.XAxis, plane.Value.YAxis);
                // The placement is written into the shared database, so it belongs to that
                // database rather than to this component.
                lcc = new IfcAxis2Placement3D(belvaFenPriority.Instance.Database, pl, warnings);
                setData(belvaFenPriority.Instance.Database, warnings);
            }
            DA.SetData(0, new GH_IFCCurveMembEndParams(new IfcStructuralCurveMember.ExtremityAttributes() { BoundaryCondition = bc, StructuralConnectionCondition = scc, SupportedLength = supportedLength, ExtremityLocation = lcc }));
        }
        public override Guid ComponentGuid { get { return new Guid("E9E78764-E5F3-45B1-97EB-84329BE4AE76"); } }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.prireVikCurveMembEndParams;
            }
        }
    }
    /// <summary>
    /// Typed on the IFC enum itself; the mesh component fills it with names from its own enum,
    /// whose order matches.
    /// </summary>
    public class ParamIfcStructuralSurfaceMemberTypeEnum : ggEnumParam<IfcStructuralSurfaceMemberTypeEnum>
    {
        public ParamIfcStructuralSurfaceMemberTypeEnum() { }

        public override Guid ComponentGuid { get { return new Guid("D3545C27-F4FE-4F11-A15D-3A1B291347F2"); } }
    }
    /// <summary>
    /// Grasshopper component for creating surface type structural members from meshes
    /// </summary>
    public class ggCreateIFCMeshtoFiniteElem : ggGHComp
    {
        /// <summary>Enumeration of StructuralSurfaceMemberType</summary>
        public enum StructuralSurfaceMemberTypeEnum : int
        {
            /// <summary>
            /// Names match IfcStructuralSurfaceMemberTypeEnum so the name-based parse below maps
            /// each value.
            /// </summary>
            BENDING_ELEMENT = 0,
            MEMBRANE_ELEMENT = 1,
            SHELL = 2,
            USERDEFINED = 3,
            NOTDEFINED = 4
        }

        /// <summary>ggCreateIFCMeshtoFiniteElem Constructor</summary>
        public ggCreateIFCMeshtoFiniteElem() : base(ggGHStrings.NamePrefix + "IfcMeshToFiniteElement", "MeshFE", "Converts surface mesh to StructuralSurfaceMember", ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + TABNAMESTRUCTUREANALYSIS)
        {
            // Hidden turns off this component's geometry preview.
            Hidden = true;
        }

        /// <summary>
        /// Gets the exposure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        /// <param name="pManager">The p manager.</param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Nam", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            ParamIfcStructuralSurfaceMemberTypeEnum enm = new ParamIfcStructuralSurfaceMemberTypeEnum();
            ggGHBasic.AddNamedValues(enm, Enum.GetNames(typeof(StructuralSurfaceMemberTypeEnum)));
            pManager.AddParameter(enm, "Type", "T", "Structural Surface Member Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "th", "Thickness", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Open Structure", "OS", "Open Structure", GH_ParamAccess.item);
            // Only Name and Tag are optional; type, thickness, material and model must all be
            // present or nothing is output.
            pManager[1].Optional = pManager[2].Optional = true;
        }

        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        /// <param name="pManager">The p manager.</param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcStructuralSurfaceMember", "Mem", "IfcStructuralSurfaceMember", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // The base class's solve runs first, inside the try, so its exceptions are also
                // reported.
                base.SolveInstance(DA);

                Mesh mesh = null;
                if (DA.GetData(0, ref mesh))
                {
                    // Starting as empty strings means an unwired Name or Tag reaches the model as
                    // "".
                    GH_String name = new GH_String("");
                    GH_String tag = new GH_String("");
                    DA.GetData(1, ref name);
                    DA.GetData(2, ref tag);
                    IfcStructuralSurfaceMemberTypeEnum type = IfcStructuralSurfaceMemberTypeEnum.NOTDEFINED;
                    StructuralSurfaceMemberTypeEnum smTypeEnum = StructuralSurfaceMemberTypeEnum.NOTDEFINED;
                    int iParamTypeEnum = 0;
                    if (DA.GetData(3, ref iParamTypeEnum))
                    {
                        try
                        {
                            smTypeEnum = (StructuralSurfaceMemberTypeEnum)iParamTypeEnum;
                            // Example: 2 casts to SHELL and parses to
                            // IfcStructuralSurfaceMemberTypeEnum.SHELL; if parsing fails, type
                            // takes the enum's default value.
                            Enum.TryParse(smTypeEnum.ToString(), out type);
                        }
                        catch (Exception)
                        { }
                        GH_Number ghThickness = null;
                        if (DA.GetData(4, ref ghThickness))
                        {
                            GH_IFCMaterial material = null;
                            if (DA.GetData(5, ref material))
                            {
                                GH_IFCStructuralAnalysisModel os = null;
                                if (DA.GetData(6, ref os))
                                {
                                    List<int> warnings = new List<int>();
                                    // One mesh can yield several members, so the result is a list;
                                    // the database tolerance is passed through to the model's
                                    // method.
                                    List<IfcStructuralSurfaceMember > surfaces = ((IfcStructuralAnalysisModel)os.Value).AddStructuralSurfaceMemb(name.Value, tag.Value, mesh, type, ghThickness.Value, (IfcMaterial)material.Value, belvaFenPriority.Instance.Database.Tolerance, 1 ,1, warnings);
                                    // Capacity is preset to the member count because each member
                                    // gets exactly one wrapper.
                                    List<GH_IFCProduct> members = new List<GH_IFCProduct>(surfaces.Count);
                                    for (int i = 0; i < surfaces.Count; i++)
                                        members.Add(new GH_IFCProduct(surfaces[i]));
                                    // Every member is sent to the single output as a list.
                                    DA.SetDataList(0, members);
                                    setData(belvaFenPriority.Instance.Database, warnings);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an error message on the component, with its message and
                // stack trace, instead of propagating to Grasshopper.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Call Alex Video / Exception: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("d8ad06d6-24c8-4b62-8979-053111eb18c9"); } }

        /// <summary>
        /// Icons
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.CreateIfcMembToFinElem;
            }
        }
    }
}
