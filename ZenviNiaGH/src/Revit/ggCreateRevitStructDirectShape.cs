/*
 * Grasshopper components that build IFC entities in the shared belvaFenPriority.Instance.Database
 * for use as Revit content: a structural direct-shape element made from geometry, a grid axis, and
 * single-value properties holding a boolean, integer, real or text value. On success each
 * SolveInstance creates entities in that database and records the step ids of what it created in a
 * local list named story. It then passes the database and that list to setData before setting its
 * output. The property components output GH_RvtParameter wrappers, which the direct-shape
 * component accepts on its Property input and gathers into one property set on the element. The
 * direct-shape and grid components catch exceptions, report them as runtime errors and output
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using System;
using Rhino.Geometry;
using ZenviNia.GH.Revit;
namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Turns one Brep, Mesh or existing IFC representation item into an IFC element whose IFC class
    /// is chosen by the Category input, then adds material, tag, attributes and properties to it.
    /// </summary>
    public class ggCreateRevitStructDirectShape : ggCreateRevitElementGeneric
    {
        public ggCreateRevitStructDirectShape() :
            base("Create Direct Shape ", "Revit Direct", "Create Revit Direct Shape from geometry\nConstruct Revit direct shape with specified geometry, struct category and material.", ggRevitTab.tabName, "Model")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        /// <summary>
        /// SolveInstance reads the inputs by index (0 Category through 7 Attributes), so changing
        /// the order registered here means changing every GetData index as well.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The enum names go into the input description and become named values, so the integer
            // can be picked by name; the default is StructuralFraming.
            var names = Enum.GetNames(typeof(RevitStructCategories));
            pManager.AddIntegerParameter("Category", "Cat.", "Category\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)RevitStructCategories.StructuralFraming);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, names);
            pManager.AddGeometryParameter("Geometry", "G", "Input Geometry", GH_ParamAccess.item);
            pManager.AddGenericParameter("Options", "O", "Options for geometry conversion\nIf not specified default is applied", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Link to material", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tg", "Element Tag", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "oT", "Element ObjectType", GH_ParamAccess.item);
            pManager.AddGenericParameter("Property", "Ps", "Property to set", GH_ParamAccess.list);
            pManager.AddGenericParameter("Attributes", "A", "Optional Attributes.", GH_ParamAccess.item);
            // Inputs 2 to 7 (Options, Material, Tag, ObjectType, Property, Attributes) are optional;
            // Category has a default, while Geometry is required.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Structural Direct Shape Element", "S", "Direct Shape Structural Element", GH_ParamAccess.item);
        }
        /// <summary>
        /// Control runs from category and optional inputs, to geometry conversion, to element
        /// creation by category, then to decoration and output; any exception ends in the catch
        /// with a null output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // An integer that matches no named value still converts to the enum and reaches
                // the final else branch, e.g. 42 gives an IfcBuildingElementProxy whose ObjectType
                // is "42" unless an ObjectType input is given.
                RevitStructCategories ca = RevitStructCategories.StructuralFraming;
                {
                    int id = (int)RevitStructCategories.StructuralFraming;
                    if (DA.GetData(0, ref id))
                        try { ca = (RevitStructCategories)id; } catch (Exception)  { }
                }
                // att stays null when Attributes is not wired; tag and objectType stay empty
                // strings when their inputs are missing.
                GH_ElementAttributes att = null; DA.GetData(7, ref att);
                string tag = "", objectType = ""; DA.GetData(4, ref tag); DA.GetData(5, ref objectType);
                // story collects step ids from every constructor and converter that receives it,
                // plus the element's own id, and is handed to setData at the end.
                List<int> story = new List<int>(); Guid guid = Guid.Empty;
                IGH_GeometricGoo goo = null;
                
                DatabaseIfc model = belvaFenPriority.Instance.Database;
                GH_GeometryToIfcOptions opt = null;
                // The default options use the database tolerance; a connected Options input
                // replaces them as a whole rather than merging with them.
                IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
                if (DA.GetData(2, ref opt))
                    options = opt.Value;

                // With no geometry the block is skipped and the output is set to null below.
                if (DA.GetData(1, ref goo))
                {
                    IfcRepresentationItem item = null;
                    // An item that is already an IFC representation is used as is, but it must
                    // belong to this same database, otherwise the component stops with an error.
                    GH_IFCRepresentationItem ghri = goo as GH_IFCRepresentationItem;
                    if (ghri != null)
                    {
                        item = ghri.Value as IfcRepresentationItem;
                        if (item.Database != belvaFenPriority.Instance.Database)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input IFC-GH does not match model");
                            return;
                        }
                    }
                    else
                    {

                        Rhino.Geometry.Brep brep = null;
                        // A GH_Surface yields its Brep directly; any other goo is asked to cast to
                        // Brep, and if that fails brep stays null and the mesh cast is tried.
                        if (goo is Grasshopper.Kernel.Types.GH_Surface breps)
                            brep = breps.Value;
                        else
                            goo.CastTo<Rhino.Geometry.Brep>(out brep);
                        if (brep != null)
                        {
                            // IsSolid is read first and the Brep is then duplicated, so the
                            // converters and the stored mBrep work on a copy rather than the
                            // upstream geometry.
                            bool isSolid = brep.IsSolid;
                            brep = brep.DuplicateBrep();
                            // A closed Brep becomes a solid model; the goo's ReferenceID and
                            // mGeneratedObjects are passed along with story.
                            if (isSolid)
                                item = IfcSolidModel.ConvertBrepWithGuid(model, brep, options, goo.ReferenceID, story, mGeneratedObjects);
                            else
                            {
                                // An open Brep with a single face that fits a plane within the
                                // database tolerance becomes a curve-bounded plane.
                                if (brep.Faces.Count == 1)
                                {
                                    Plane pln = Plane.Unset;
                                    BrepFace bf = brep.Faces[0];
                                    if (bf.TryGetPlane(out pln, belvaFenPriority.Instance.Database.Tolerance))
                                    {
                                        IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(model);
                                        item = IfcCurveBoundedPlane.construct(model, bf, cco, story);
                                    }
                                }
                                // Multi-face open Breps, or a single face that is not planar or
                                // whose construct call returns null, fall back to a face-based
                                // surface model over an open shell.
                                if (item == null)
                                {
                                    IfcFaceBasedSurfaceModel fss = new IfcFaceBasedSurfaceModel(new IfcOpenShell(IfcConnectedFaceSet.CreateFacesFromBrep(model, brep, options)));
                                    mGeneratedObjects.Add(fss); //For completeness
                                    fss.mBrep = brep;
                                    item = fss;
                                }
                            }
                        }
                        else if (goo.CastTo<Rhino.Geometry.Mesh>(out Mesh mesh))
                        {
                            // Tessellated face sets are only attempted for releases later than
                            // IFC2x3 (compared as enum integers); otherwise, or when conversion
                            // returns null, a connected face set is built and recorded in
                            // mGeneratedObjects.
                            if ((int)model.Release > (int)ReleaseVersion.IFC2x3)
                                item = IfcTessellatedFaceSet.convertToIfc(model, mesh, options, story);
                            if (item == null)
                            {
                                item = new IfcConnectedFaceSet(model, mesh, options);
                                mGeneratedObjects.Add(item);
                            }
                        }
                        else
                        {
                            // Geometry that casts to neither Brep nor Mesh, such as a point or a
                            // curve, ends here.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expected Brep or Mesh input");
                            return;
                        }
                    }
                    // Catches conversion paths that returned null instead of throwing.
                    if (item == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid IO");
                        return;
                    }
                    IfcElement element = null;
                    // The element is placed in the project's uppermost building.
                    IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                    GH_RvtMaterial mg = null; IfcMaterial material = null;
                    // The product shape is created before the element because every element
                    // constructor below takes it.
                    IfcProductDefinitionShape dss = IfcProductDefinitionShape.Create(item, story);
                    // material stays null when the input is missing or its value is not an
                    // IfcMaterial.
                    if (DA.GetData(3, ref mg))
                        material = mg.Value as IfcMaterial;
                    // Framing maps to a user-defined IfcBeam, connections to an
                    // IfcMechanicalFastener, columns to an IfcColumn, stiffeners to an IfcPlate
                    // and foundation to an IfcFooting; these set ObjectType to the category name
                    // except the footing, and any other category becomes a proxy.
                    if (ca == RevitStructCategories.StructuralFraming)
                    {
                        element = new IfcBeam(building, null, dss) { PredefinedType = IfcBeamTypeEnum.USERDEFINED, ObjectType = ca.ToString() };
                    }
                    else if (ca == RevitStructCategories.StructConnections)
                    {
                        element = new IfcMechanicalFastener(building, null, dss) { PredefinedType = IfcMechanicalFastenerTypeEnum.USERDEFINED, ObjectType = ca.ToString() };
                    }
                    else if (ca == RevitStructCategories.StructuralColumns)
                    {
                        element = new IfcColumn(building, null, dss) { PredefinedType = IfcColumnTypeEnum.COLUMN, ObjectType = ca.ToString() };
                    }
                    else if (ca == RevitStructCategories.StructuralStiffener)
                    {
                        element = new IfcPlate(building, null, dss) { PredefinedType = IfcPlateTypeEnum.USERDEFINED, ObjectType = ca.ToString() };
                    }
                    else if (ca == RevitStructCategories.StructuralFoundation)
                    {
                        element = new IfcFooting(building, null, dss);
                    }
                    else
                    {
                        element = new IfcBuildingElementProxy(building, null, dss);
                        element.ObjectType = (string.IsNullOrEmpty(objectType) ? ca.ToString() : objectType);
                    }
                    if (element == null)
                    {
                        DA.SetData(0, null);
                        return;
                    }
                    // Attributes are applied before the Guid, Tag and ObjectType steps below, so
                    // those assignments take effect after whatever the attributes set.
                    if(att!=null)
                        att.Value.applyAttributes(element);
                    story.Add(element.StepId);
                    element.Guid = getGuid("");
                    element.Tag = tag;
                    // The ObjectType input only fills an empty ObjectType, so it reaches footings
                    // (e.g. StructuralFoundation with "Pad" gives "Pad") but is ignored for the
                    // beam, fastener, column and plate, which already carry the category name.
                    if (!string.IsNullOrEmpty(objectType) && string.IsNullOrEmpty(element.ObjectType))
                        element.ObjectType = objectType;
                    element.SetMaterial(material);
                    List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                    // Null entries and wrapped values that are not IfcProperty are dropped; if any
                    // remain they go into a single set named "PropertyCollection" related to the
                    // element.
                    if (DA.GetDataList(6, parameters))
                    {
                        List<IfcProperty> props = parameters.Where(a => a != null).Select(a => a.Value).OfType<IfcProperty>().ToList();
                        if (props.Count > 0)
                            new IfcPropertySet("PropertyCollection", props, story).RelateObjectDefinition(element);
                    }
                    setData(belvaFenPriority.Instance.Database, story);
                    DA.SetData(0, new GH_RvtElement(element));
                    return;
                }
                DA.SetData(0, null);
            }
            catch (Exception e)
            {
                // The message carries both the exception text and its stack trace.
                DA.SetData(0, null); AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to parse: " + e.Message + e.StackTrace);
                return;
            }
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this Guid, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("68f6cb07-1867-4484-8090-72f91962eab5"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.vfd; }
        }
    }
    /// <summary>
    /// Adds a named axis to the uppermost building's grid, flattened onto the world XY plane.
    /// </summary>
    public class ggCreateRevitGrid : ggGuidCompIFC
    {
        public ggCreateRevitGrid()
          : base("Grid", "Grid", "Create Grid Axis for Revit",  ggRevitTab.tabName, "Model")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Axis Name", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Crv", "Grid Axis Curve", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Grid", "G", "Grid Axis", GH_ParamAccess.item);
        }
        /// <summary>
        /// Output is only set when both Name and Curve are supplied; otherwise it is null.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                if (DA.GetData(0, ref name))
                {
                    Rhino.Geometry.Curve crv = null;
                    if (DA.GetData(1, ref crv))
                    {
                        IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                        // The first grid found is reused; if none exists a new one is created at
                        // world XY with empty axis lists and a Guid from getGuid.
                        List<IfcGrid> grids = building.Extract<IfcGrid>();
                        List<int> story = new List<int>();
                        IfcGrid grid = grids.Count == 0 ? null : grids[0];
                        if (grid == null)
                            grid = new IfcGrid(building, building.RelativePlacement(Plane.WorldXY, story), new List<IfcGridAxis>(), new List<IfcGridAxis>(), new List<IfcGridAxis>(), new List<int>()) { Guid = getGuid("") };
                        int i = 0;
                        // The curve is duplicated before projection so the input curve is not
                        // modified.
                        crv = crv.DuplicateCurve();
                        crv.Transform(Transform.PlanarProjection(Plane.WorldXY));
                        DatabaseIfc m = belvaFenPriority.Instance.Database;
                        double tol = m.Tolerance;
                        double atol = m.ToleranceAngleRadians;
                        // The length is checked after projection, so a vertical line of any length
                        // becomes a point and is rejected here; the exception is reported by the
                        // catch below.
                        if (crv.GetLength() < tol)
                            throw new Exception("Closed Grid Axis");
                        // Curve conversion uses the database's length and angle tolerances.
                        IfcGridAxis axis = new IfcGridAxis(name, IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, crv, new IfcRepresentationItem.ConvertCurveOptions(tol, belvaFenPriority.Instance.Database.Tolerance, atol), story), true);
                        story.Add(axis.StepId);
                        // Names that parse as integers go to the U axes and all others to the V
                        // axes, e.g. "3" and "-1" go to U while "A" and "A1" go to V.
                        if (int.TryParse(name, out i))
                            grid.UAxes.Add(axis);
                        else
                            grid.VAxes.Add(axis);
                        DA.SetData(0, new GH_IFCGridAxis(axis));
                        setData(belvaFenPriority.Instance.Database, story);
                        return;
                    }
                }
                DA.SetData(0, null);
            }
            catch (Exception e)
            {
                DA.SetData(0, null); AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to parse: " + e.Message + e.StackTrace);
                return;
            }
        }

        public override Guid ComponentGuid { get { return new Guid("5c937dce-6c93-4af4-a6c1-c42e13b76f17"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.vdc; }
        }
    }

    /// <summary>
    /// Wraps a named boolean in an IfcPropertySingleValue for the Property input of the
    /// direct-shape component.
    /// </summary>
    public class ggCreateParameterBoolean: ggGHComp
    {
        public ggCreateParameterBoolean()
          : base("Boolean Parameter", "Boolean Param", "Create parameter of type text", ggRevitTab.tabName, "Model")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Text parameter name", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Boolean", "b", "Boolean value", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Boolean Property", "Ps", "Boolean Parameter Property", GH_ParamAccess.item);
        }
        /// <summary>
        /// Nothing is output unless both Name and Boolean are supplied, and there is no catch here,
        /// so exceptions propagate to Grasshopper.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (DA.GetData(0, ref name))
            {
                bool b = false;
                if (DA.GetData(1, ref b))
                {
                    List<int> story = new List<int>();
                    // The property is created in the shared database, and its step ids go through
                    // story to setData before the wrapper is output.
                    IfcPropertySingleValue txt = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, name, new IfcBoolean(b), story);
     
                    setData(belvaFenPriority.Instance.Database, story);
                    DA.SetData(0, new GH_RvtParameter(txt));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("1473b43f-5e61-4b31-bea2-b368d9707eb6"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.vgh; }
        }
    }
    /// <summary>
    /// Same pattern as the boolean component, but the value is stored as IfcInteger.
    /// </summary>
    public class ggCreateParameterInteger : ggGHComp
    {
        public ggCreateParameterInteger()
          : base("Integer Parameter", "Integer Param", "Create parameter of type integer", ggRevitTab.tabName, "Model")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Text parameter name", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Integer", "i", "Integer value", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Integer Property", "Ps", "Integer Parameter Property", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (DA.GetData(0, ref name))
            {
                int i = 0;
                if (DA.GetData(1, ref i))
                {
                    List<int> story = new List<int>();
                    // The integer input becomes an IfcInteger value; missing name or value leaves
                    // the output unset.
                    IfcPropertySingleValue txt = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, name, new IfcInteger(i), story);
                   
                    setData(belvaFenPriority.Instance.Database, story);
                    DA.SetData(0, new GH_RvtParameter(txt));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("2670249a-f409-4e81-8ed8-479cb3800912"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.vgh; }
        }
    }

    /// <summary>
    /// Same pattern, storing a double-precision number as IfcReal.
    /// </summary>
    public class ggCreateParameterNumber : ggGHComp
    {
        public ggCreateParameterNumber()
          : base("Number Parameter", "Number Param", "Create parameter for type double precision number", ggRevitTab.tabName, "Model")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Text parameter name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Number", "n", "Double parameter value", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Number Property", "Ps", "Number Parameter Property", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (DA.GetData(0, ref name))
            {
                double d = 0.0;
                if (DA.GetData(1, ref d))
                {
                    List<int> story = new List<int>();
                    // The double input becomes an IfcReal value, created in the shared database
                    // with its step ids collected in story.
                    IfcPropertySingleValue txt = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, name, new IfcReal(d), story);
                 
                    setData(belvaFenPriority.Instance.Database, story);
                    DA.SetData(0, new GH_RvtParameter(txt));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("b2f58802-c003-482b-be34-24dffa3b33f5"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.vgh; }
        }
    }
    /// <summary>
    /// Same pattern, storing the value as IfcText.
    /// </summary>
    public class ggCreateParameterText : ggGHComp
    {
        public ggCreateParameterText()
          : base("Text Parameter", "Text Param", "Create parameter for type text", ggRevitTab.tabName, "Model")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Test parameter name", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "txt", "Text parameter value", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Text Property", "Ps", "Text Parameter Property", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (DA.GetData(0, ref name))
            {
                string txt = "";
                if (DA.GetData(1, ref txt))
                {
                    List<int> story = new List<int>();
                    // The text input becomes an IfcText value; the output wraps it as a
                    // GH_RvtParameter for the direct-shape Property input.
                    IfcPropertySingleValue pr = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, name, new IfcText(txt), story);
                   
                    setData(belvaFenPriority.Instance.Database, story);
                    DA.SetData(0, new GH_RvtParameter(pr));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("1d797fbb-0d91-41ac-947f-5de965a0e20e"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.vgh; }
        }
    }
}
