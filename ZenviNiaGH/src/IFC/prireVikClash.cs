/*
 * Grasshopper components that sort IFC products into groups by spatial dispatch definitions, and
 * that search lists of IFC entities. A definition component turns a space, box, brep or plane plus
 * a tolerance and optional delegate tests into a DispatchDefinition. An options component gathers
 * a break-down flag and delegate tests into an OptionsDispatch. The dispatch component takes an
 * object definition, a list of definitions and optional options, configures a DispatchManager and
 * outputs a tree of products. Definitions and options pass between components inside the
 * GH_DispatchDefinition and GH_OptionsDispatch wrappers, and two further components list
 * equivalent entity pairs and find an entity by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using ZenviNia.Geometry;
using ZenviNia.Ifc.Utilities;
using ZenviNia.Ifc.Utilities.Dispatch;
using Grasshopper.Kernel.Types;
using Microsoft.VisualBasic;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden component that runs the dispatch: it consumes definitions from ggDispatchDefinition
    /// and, optionally, options from ggDispatchByDefinitionOptions.
    /// </summary>
    public class ggDispatchByDefinitions : ggGHComp
    {
        public ggDispatchByDefinitions() : base("IfcDispatch", nameof(ggDispatchByDefinitions), "Dispatch by definition", KeyWords.Name, KeyWords.Subcategory) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Entities", "E", "Geometry to dispatch\nMeshes and Breps only", GH_ParamAccess.item);
            pManager.AddGenericParameter("Definition", "D", "Dispatch definitions", GH_ParamAccess.list);
            pManager.AddGenericParameter("Options", "O", "(Optional) Options", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Elements", "E", "Elements per dispatch", GH_ParamAccess.tree);
        }
        /// <summary>
        /// Input 0 is read as a GH_IFCObjectDefinition wrapper even though it is registered as a
        /// geometry parameter. If that input or the definition list cannot be read, the method
        /// returns and sets no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition d0 = null;
            if (!DA.GetData(0, ref d0))
                return;
            IfcObjectDefinition od = d0.Value as IfcObjectDefinition;
            List<GH_DispatchDefinition> ghdds = new List<GH_DispatchDefinition>();
            if (!DA.GetDataList(1, ghdds))
                return;
            // The manager's tolerance comes from the database of the object being dispatched, not
            // from the tolerances stored in the individual definitions.
            DispatchManager DM = new DispatchManager(od.Database.Tolerance);
            GH_OptionsDispatch ghopd = null;
            // Options are applied only when an options item is connected; otherwise the
            // DispatchManager keeps its own defaults. Null delegates held in the options are
            // copied across as null.
            if (DA.GetData(2, ref ghopd))
            {
                OptionsDispatch opd = ghopd.Value;
                DM.BreakDownAggregatedElements = opd.BreakDown;
                DM.DelegateEvaluateIsElementToSplit = opd.SplitElement;
                DM.DelegateEvaluateIsElementToBreakDown = opd.BreakDownElement;
                DM.DelegateEvaluateDispatchAggregatedSubElements = opd.BreakDownSubElement;
                DM.DelegateEvaluateIsProductByBoundingBoxCentre = opd.BoundingBox;
                
            }
            // Ratio between the CAD scale factor and the model's SI scale. For example, 0.001 /
            // 0.001 gives 1 and the definitions are left as they are, while 0.001 / 1 gives 0.001
            // and every definition is rescaled.
            double scale = SolviFen.GGRhino.mScaleFromCAD / od.Database.ScaleSI;
            List<DispatchDefinition> dds = ghdds.ConvertAll(x => x.Value);
            // A ratio within 0.001 of 1, such as 1.0005, counts as unscaled. ConvertAll builds a
            // new list from the Scale results rather than changing the list in place.
            if (Math.Abs(scale - 1) > 0.001)
                dds = dds.ConvertAll(x => x.Scale(scale));
            // An empty plane list is passed, so no planes take part in this call.
            List<List<IfcProduct>> results = DM.DispatchObject(od, dds, new List<Plane>());
            // Each inner result list i becomes branch {path;i} under the path of input 0. With
            // input path {0} and two result lists, the output branches are {0;0} and {0;1}, and an
            // empty inner list adds no items.
            Grasshopper.Kernel.Data.GH_Path pth = DA.ParameterTargetPath(0);
            Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct> tree = new Grasshopper.Kernel.Data.GH_Structure<GH_IFCProduct>();
            for (int i = 0; i < results.Count; i++)
                tree.AppendRange(results[i].Select(x => GH_IFCProduct.Convert(x)), pth.AppendElement(i));
            DA.SetDataTree(0, tree);
        }
        public override Guid ComponentGuid => new Guid("5B3E874B-18C4-4786-A928-136FD2E54BCD");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    }
    /// <summary>
    /// Primary component that builds one DispatchDefinition from a single geometry item and
    /// attaches optional element tests.
    /// </summary>
    public class ggDispatchDefinition : ggGHComp
    {
        public ggDispatchDefinition() : base("IFC Dispatch definition", nameof(ggDispatchDefinition), "Define dispatch", KeyWords.Name, KeyWords.Subcategory) { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to dispatch for\nSupports Breps, IfcSpaces, IfcRepresentationItems and Boxes\nIfcSpaces used for containment.  Boxes used for Intersect", GH_ParamAccess.item);
            // The default tolerance is 0.001 multiplied by the CAD scale factor, so the value fed
            // to the definition follows the document's units.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, 0.001 * SolviFen.GGRhino.mScaleToCAD);
            pManager.AddGenericParameter("IntersectTest", "I", "(optional) Custom test to determine if an Element should be used for an Intersect or HalfSpace operation", GH_ParamAccess.item);
            pManager.AddGenericParameter("ExcludeTest", "X", "(optional) Custom test to determine if an Element should be eclusdec from operation", GH_ParamAccess.item);
            pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Definition", "D", "Definition defines", GH_ParamAccess.tree);
        }
        /// <summary>
        /// The definition type is chosen by testing the input in a fixed order: IfcSpace, Box,
        /// Brep, then Plane. The first test that matches wins, and input matching none of them
        /// produces no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo gref = null;
            if (!DA.GetData(0, ref gref))
                return;

            DispatchDefinition dd = null;
            // This fallback only applies if reading input 1 fails; the parameter has a registered
            // default, so GetData normally replaces it.
            double tol = 0.001;
            DA.GetData(1, ref tol);

            Brep brep = null; Box box = Box.Unset; Plane pln = Plane.Unset; 
            // A space is turned into breps by generating its geometry. Brep results are kept,
            // Extrusions are converted with ToBrep, and any other geometry type raises a warning
            // and is skipped.
            if (gref is GH_IFCSpace ghs)
            {
                List<Brep> breps = new List<Brep>();
                IfcSpace space = ghs.Value as IfcSpace;
                IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(space.Database);
                foreach (GeometryBase gbase in space.GenerateGeometry(options, null))
                {
                    Brep br = gbase as Brep; 
                    if (br != null)
                        breps.Add(br);
                    else
                    {
                        Extrusion ext = gbase as Extrusion;
                        if (ext != null)
                            breps.Add(ext.ToBrep());
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unsupported in dispatch definition.  Type:" + gbase.GetType().Name);
                    }
                }
                // If nothing usable was collected, an error is raised and dd stays null, so the
                // method returns below. Otherwise the definition takes the space's Name, or its
                // LongName when Name is null or empty.
                if (breps.Count == 0)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No valid geometry found in Space " + space.ToString());
                else
                    dd = new DispatchBrep(breps, tol) { Name = string.IsNullOrEmpty(space.Name) ? space.LongName : space.Name };
            }
            else if (gref.CastTo(out box))
                dd = new DispatchByBox(box, tol);
            else if (gref.CastTo(out brep))
                dd = new DispatchBrep(brep, tol);
            else if (gref.CastTo(out pln))
                dd = new DispatchHalfSpaced(pln, tol);
            // When no branch made a definition, nothing is output.
            if (dd == null)
                return;

            // The same variable serves inputs 2 and 3. Each assignment is guarded by its own
            // GetData result, so an unconnected input 3 never reuses the delegate read from input
            // 2.
            GH_IFCDelegate<IfcElement, bool> tst = null;
            if (DA.GetData(2, ref tst))
                dd.DelegateAcceptElementAsIntersect = tst.m_function;
            // Both delegates take an IfcElement and return bool; an unconnected input leaves the
            // definition's delegate untouched.
            if (DA.GetData(3, ref tst))
                dd.DelegateIsExcludedElement = tst.m_function;

            DA.SetData(0, new GH_DispatchDefinition(dd));
        }
        public override Guid ComponentGuid => new Guid("aa2cabb6-0ded-4dc8-aea6-21bd15f8e9fb");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    }
    /// <summary>
    /// Hidden component that packs dispatch settings into one OptionsDispatch for the dispatch
    /// component.
    /// </summary>
    public class ggDispatchByDefinitionOptions : ggGHComp
    {
        public ggDispatchByDefinitionOptions() : base("Dispatch options", nameof(ggDispatchByDefinitionOptions), "Generate dispatch options", KeyWords.Name, KeyWords.Subcategory) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("BreakDown", "B", "Should aggregated Elements be decomposed", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("SplitTest", "S", "(optional) Custom test to determine if an Element should be evaluated to potentially have its geometry split between intersecting definitions", GH_ParamAccess.item);
            pManager.AddGenericParameter("BreakDownTest", "B", "(optional) Custom test to determine if an aggregated Element should be evaluated as BreakDown Into SubElements", GH_ParamAccess.item);
            pManager.AddGenericParameter("SubDispatchTest", "D", "(optional) Custom to determine whether to dispatch Parts of SubElements or the whole Element", GH_ParamAccess.item);
            pManager.AddGenericParameter("BoundingBoxTest", "B", "(optional) Custom test to determine if a Product should be dispatched by the centre of its bounding box", GH_ParamAccess.item);
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Option", "O", "Option", GH_ParamAccess.item);
        }
        /// <summary>
        /// A fresh OptionsDispatch starts with BreakDown false and every delegate null. Each input
        /// overrides its field only when read successfully, and an options item is output even when
        /// no test is connected.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            bool breakDown = false;
            OptionsDispatch ghop = new OptionsDispatch();
            if (DA.GetData(0, ref breakDown))
                ghop.BreakDown = breakDown;
            GH_IFCDelegate<IfcElement, bool> tst = null;
            if (DA.GetData(1, ref tst))
                ghop.SplitElement = tst.m_function;
            if (DA.GetData(2, ref tst))
                ghop.BreakDownElement = tst.m_function;
            if (DA.GetData(3, ref tst))
                ghop.BreakDownSubElement = tst.m_function;
            // A separate variable is needed because the bounding-box test takes an IfcProduct,
            // while the other tests take an IfcElement.
            GH_IFCDelegate<IfcProduct, bool> tst2 = null;
            if (DA.GetData(4, ref tst2))
                ghop.BoundingBox = tst2.m_function;
            DA.SetData(0, new GH_OptionsDispatch(ghop));
        }
        public override Guid ComponentGuid => new Guid("dfc9f66d-67c8-4a2b-bbd8-c7ffe9b7b1fd");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    }
    /// <summary>
    /// Older form of the options component without the bounding-box input, so the options it
    /// outputs always leave BoundingBox null. Its own GUID keeps it distinct from
    /// ggDispatchByDefinitionOptions while sharing the same display name.
    /// </summary>
    public class ggDispatchByDefinitionOptions_OBSOLETE : ggGHComp
    {
        public ggDispatchByDefinitionOptions_OBSOLETE() : base("Dispatch options", nameof(ggDispatchByDefinitionOptions_OBSOLETE), "Generate dispatch options", KeyWords.Name, KeyWords.Subcategory) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("BreakDown", "B", "Should aggregated Elements be decomposed", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("SplitTest", "S", "(optional) Custom test to determine if an Element should be evaluated to potentially have its geometry split between intersecting definitions", GH_ParamAccess.item);
            pManager.AddGenericParameter("BreakDownTest", "B", "(optional) Custom test to determine if an aggregated Element should be evaluated as BreakDown Into SubElements", GH_ParamAccess.item);
            pManager.AddGenericParameter("SubDispatchTest", "D", "(optional) Custom to determine whether to dispatch Parts of SubElements or the whole Element", GH_ParamAccess.item);
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Option", "O", "Option", GH_ParamAccess.item);
        }
        /// <summary>
        /// Same steps as the current options component for the first four inputs.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            bool breakDown = false;
            OptionsDispatch ghop = new OptionsDispatch();
            if (DA.GetData(0, ref breakDown))
                ghop.BreakDown = breakDown;
            GH_IFCDelegate<IfcElement, bool> tst = null;
            if (DA.GetData(1, ref tst))
                ghop.SplitElement = tst.m_function;
            if (DA.GetData(2, ref tst))
                ghop.BreakDownElement = tst.m_function;
            if (DA.GetData(3, ref tst))
                ghop.BreakDownSubElement = tst.m_function;
            DA.SetData(0, new GH_OptionsDispatch(ghop));
        }
        public override Guid ComponentGuid => new Guid("4e8b2c71-9a3d-4f06-b5e2-7c1d0a96f3b8");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    }
    /// <summary>
    /// Plain holder for dispatch settings whose internal fields are copied one by one onto a
    /// DispatchManager in ggDispatchByDefinitions.
    /// </summary>
    public class OptionsDispatch
    {
        internal bool BreakDown;
        internal Func<IfcElement, bool> SplitElement;
        internal Func<IfcElement, bool> BreakDownElement;
        internal Func<IfcElement, bool> BreakDownSubElement;
        internal Func<IfcProduct, bool> BoundingBox;
    }
    /// <summary>
    /// Goo wrapper that lets OptionsDispatch travel between components. IsValid is always true, and
    /// Duplicate wraps the same OptionsDispatch instance, so both wrappers see any change to its
    /// fields.
    /// </summary>
    public class GH_OptionsDispatch : GH_Goo<OptionsDispatch>
    {
        public GH_OptionsDispatch(OptionsDispatch options) : base(options) { }
        public override bool IsValid => true;
        public override string TypeName => "Dispatch Options";
        public override string TypeDescription => "";
        public override IGH_Goo Duplicate() { return new GH_OptionsDispatch(Value); }
        public override string ToString() { return "Dispatch options"; }
    }
    /// <summary>
    /// Goo wrapper for a DispatchDefinition. IsValid is always true, and Duplicate wraps the same
    /// definition object rather than a copy.
    /// </summary>
    public class GH_DispatchDefinition : GH_Goo<DispatchDefinition>
    {
        public GH_DispatchDefinition(DispatchDefinition def) : base(def) { }
        public override bool IsValid => true;
        public override string TypeName => "Dispatch";
        public override string TypeDescription => "";
        public override IGH_Goo Duplicate() { return new GH_DispatchDefinition(Value); }
        /// <summary>
        /// Definitions built from a space carry the space's name, so they show that name here.
        /// Others fall back to the generic label.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Value.Name))
                return Value.Name;
            return "Dispatch definition";
        }
    }
    /// <summary>
    /// Hidden component that compares every pair of entities with IsEquivalentTo at a given
    /// tolerance.
    /// </summary>
    public class ggFindIFCDuplicates : ggGHComp
    {
        public ggFindIFCDuplicates() : base("Find IFC duplicates", nameof(ggFindIFCDuplicates), "Identify entities with identical persistent ids", KeyWords.Name, KeyWords.Subcategory) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC entity", "E", "IFC entities to test", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "T", "Exclusion zone between duplicates ", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Source", "S", "Source Entities", GH_ParamAccess.list);
            pManager.AddGenericParameter("Duplicate", "D", "Duplicate Entities", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCEntity> ents = new List<GH_IFCEntity>();
            double tol = 1e-05;
            // The tolerance input has no default, so both inputs must be supplied; the initial
            // 1e-05 is then replaced by the input value.
            if (DA.GetDataList(0, ents) && DA.GetData(1, ref tol))
            {
                // prods[i] comes from ents[i], so the outputs can return the original wrappers by
                // index.
                List<BaseClassIfc> prods = ents.ConvertAll(x => x.Value);
                List<GH_IFCEntity> srcs = new List<GH_IFCEntity>();
                List<GH_IFCEntity> dups = new List<GH_IFCEntity>();
                // Each entity is compared with every later one, which is n(n-1)/2 tests. Every
                // matching pair adds the earlier entity to Source and the later one to Duplicate
                // at the same index. Three equivalent entities A, B, C give (A,B), (A,C) and
                // (B,C), so B shows up in both outputs.
                for(int i=0; i < prods.Count; i++)
                {
                    BaseClassIfc p0 = prods[i];
                    for (int j = i+1; j < prods.Count; j++)
                    {
                        BaseClassIfc p1 = prods[j];
                        if(p0.IsEquivalentTo(p1, tol))
                        {
                            srcs.Add(ents[i]);
                            dups.Add(ents[j]);
                        }
                    }
                }
                DA.SetDataList(0, srcs);
                DA.SetDataList(1, dups);

            }
        }

        public override Guid ComponentGuid => new Guid("A3A00B8B-4960-43bd-929C-6F7C63196B23");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    } 

    /// <summary>
    /// Primary component that returns the first entity in the list whose name matches the given
    /// text.
    /// </summary>
    public class ggFindIFCEntity : ggGHComp
    {
        public ggFindIFCEntity() : base("Find IFC Entity with name", nameof(ggFindIFCEntity), "Identify all entities with common name", KeyWords.Name, KeyWords.Subcategory) { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC entity", "E", "IFC entities to test", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Name of element", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Entity", "E", "IFC Entity", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<IBaseClassIfc> ents = new List<IBaseClassIfc>();
            string name = "";
            if (DA.GetDataList(0, ents) && DA.GetData(1, ref name))
            {
                // An empty or null name raises an error and nothing is output.
                if (string.IsNullOrEmpty(name))
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No valid name input");
                else
                { 
                    // The loop stops at the first match, so only the earliest matching entity is
                    // returned. If none matches, the output stays empty.
                    foreach (IBaseClassIfc ent in ents)
                    {
                        // Entities that are not NamedObjectIfc are skipped. string.Compare with
                        // ignoreCase true makes "Wall" match "WALL", and an entity with a null
                        // Name never matches the non-empty name.
                        if(ent is NamedObjectIfc nobj && string.Compare(nobj.Name, name, true) == 0)
                        {
                            DA.SetData(0, ent);
                            break;
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid => new Guid("C4BA98CE-5E98-47b9-A962-27B1291C490F");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    }
}
