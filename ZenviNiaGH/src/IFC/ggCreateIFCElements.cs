/*
 * Grasshopper components that create and edit IFC elements in a shared model database. One
 * component packs five text inputs into an ElementParams value, and another writes the same five
 * texts onto an existing element. Two creators place a new element in a host product: one from a
 * type product's representation maps at a plane, the other along a straight line. A fifth builds
 * an opening element in a host from a representation item. The creators pass one integer list to
 * each model constructor and then to setData, take ids from getGuid where no usable global id is
 * given, and the opening component keeps its hosts between SolveInstance and ClearData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Transform = Rhino.Geometry.Transform;
using Vector3d = Rhino.Geometry.Vector3d;
using ZenviNia.Properties;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Packs five optional text inputs into one ElementParams value, which the creating components
    /// read from their ElementParams input.
    /// </summary>
    public class ggCreateIFCElementParameters : ggGHComp
    {
        public ggCreateIFCElementParameters()
          : base("C-ElementParams", "ElementParams", "Create IFC element parameters", CategoryIFC.Category, SUBGEO) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each input has an empty-string default, so an unconnected component still outputs
            // ElementParams with empty texts and Guid.Empty as id.
            int index = pManager.AddTextParameter("\u0120Id", "gI", "Global ID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120Name", "gN", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120Description", "gD", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120ObjectType", "gO", "Object Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120Tag", "gT", "Tag", GH_ParamAccess.item, "");
            pManager[0].Optional = true;
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ElementParams", "ElementParams", "IFC Element Parameters", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string globalId = "";
            // The id stays Guid.Empty unless a non-empty global id text is supplied and parsed.
            Guid id = Guid.Empty;
            if (DA.GetData<string>(0, ref globalId))
            {
                if (!string.IsNullOrEmpty(globalId))
                {
                    // The text is tried first with DecodeGlobalID; only a Guid.Empty result makes
                    // it go on to the standard Guid parser, so either form is accepted.
                    id = ParserIfc.DecodeGlobalID(globalId);
                    if (id == Guid.Empty)
                    {
                        // Text that neither parser accepts ends the solve with an error and sets
                        // no output, rather than continuing with Guid.Empty.
                        try { id = new Guid(globalId); }
                        catch (Exception) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "globalId could not be converted into Guid"); return; }
                    }
                }
            }
            string name = "";
            DA.GetData<string>(1, ref name);
            string descr = "";
            DA.GetData<string>(2, ref descr);
            string ot = "";
            DA.GetData<string>(3, ref ot);
            string tag = "";
            DA.GetData<string>(4, ref tag);
            // The texts pass through unchanged here; unlike the modify component, no delimiter
            // stripping or "$" substitution happens.
            ElementParams ep = new ElementParams(id, name, descr, ot, tag);
            DA.SetData(0, new GH_IFCElemParams(ep));
        }
        /// <summary>
        /// Grasshopper matches saved definitions to components by this id, so it must stay
        /// constant.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{C9516163-3CBE-401B-B140-1A57B3631534}"); } }
    }
    /// <summary>
    /// Overwrites identity texts on an element that arrives through the first input, then outputs
    /// that element again.
    /// </summary>
    public class ggModifyIFCElementParameters : ggGHComp
    {
        public ggModifyIFCElementParameters()
          : base("M-ElementParams", "ElementParams", "Create IFC element parameters", CategoryIFC.Category, SUBGEO) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Element", "Element", "Element", GH_ParamAccess.item);
            pManager.AddTextParameter("\u0120Id", "gI", "Global ID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120Name", "gN", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120Description", "gD", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120ObjectType", "gO", "Object Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("\u0120Tag", "gT", "Tag", GH_ParamAccess.item, "");
            // Only the element input is required; each text input left unsupplied leaves that
            // attribute as it was.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "Element", "Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCElement elem = null;
            if (DA.GetData<GH_IFCElement>(0, ref elem))
            {
                // The values are written into the IfcElement held by the input wrapper, and that
                // same object is wrapped again for output.
                IfcElement ifcElem = elem.Value as IfcElement;
                string globalId = "";
                // An empty global id is ignored, so the element keeps its current id; the other
                // four texts treat empty as an explicit reset.
                if (DA.GetData<string>(1, ref globalId) && !string.IsNullOrEmpty(globalId))
                    ifcElem.GlobalId = globalId;
                string name = "";
                if (DA.GetData<string>(2, ref name))
                    ifcElem.Name = string.IsNullOrEmpty(name) ? "$" : name.Replace(Constants.STEP_DELIMITER, "");
                string descr = "";
                if (DA.GetData<string>(3, ref descr))
                    ifcElem.Description = string.IsNullOrEmpty(descr) ? "$" : descr.Replace(Constants.STEP_DELIMITER, "");
                string ot = "";
                if (DA.GetData<string>(4, ref ot))
                    ifcElem.mObjectType = string.IsNullOrEmpty(ot) ? "$" : ot.Replace(Constants.STEP_DELIMITER, "");
                string tag = "";
                if (DA.GetData<string>(5, ref tag))
                    ifcElem.Tag = string.IsNullOrEmpty(tag) ? "$" : tag.Replace(Constants.STEP_DELIMITER, "");

                DA.SetData(0, new GH_IFCElement(ifcElem));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{883CBF07-B2B3-4BE2-9AD3-C74E38E759B7}"); } }
    }
    /// <summary>
    /// Grasshopper parameter that carries IfcCardinalPointReference values through the generic enum
    /// parameter base, registered under its own component id.
    /// </summary>
    public class ParamIfcCardinalPointReference : ggEnumParam<IfcCardinalPointReference>
    {
        public ParamIfcCardinalPointReference() : base() { }
        public override Guid ComponentGuid { get { return new Guid("{C68B5A5E-8651-4F54-8F63-0D476A3050E4}"); } }
    }
    
    /// <summary>
    /// Creates an element from a type product's representation maps, places it at a plane given in
    /// world coordinates, and attaches it to the host product.
    /// </summary>
    public class ggCreateIFCElementByMappedPart : ggGuidCompIFC
    {
        public ggCreateIFCElementByMappedPart()
          : base("C-ElementByMappedPart", "ElementByPart", "Create an element using a Type Product", CategoryIFC.Category, SUBGEO) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("\u021BProduct", "pT", "Product to create element from", GH_ParamAccess.item);
            pManager.AddGenericParameter("Part", "P", "Type to place into product (every representation item will be added to product)", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "Pln", "Local plane for placement", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddGenericParameter("ElementParams", "eI", "Element parameters", GH_ParamAccess.item);
            // Only the element parameters are optional; the plane falls back to WorldXY when it is
            // not connected.
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("\u0394Element", "dE", "Element created", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct prod = null;
            if (!DA.GetData<GH_IFCProduct>(0, ref prod))
                return;
            GH_IFCTypeProduct typeProd = null;
            if (!DA.GetData<GH_IFCTypeProduct>(1, ref typeProd))
                return;
            GH_Plane gPlane = null;
            if (!DA.GetData<GH_Plane>(2, ref gPlane))
                return;
            IfcProduct product = prod.Value as IfcProduct;
            GH_IFCElemParams gpar = new GH_IFCElemParams();
            // An unconnected input leaves gpar as the freshly constructed default wrapper, whose
            // values are used below.
            DA.GetData<GH_IFCElemParams>(3, ref gpar);
            ElementParams elemParams = gpar.Value;
            // A fresh id is requested when the global id is empty or already belongs to an entity
            // in the product's database, so two elements never share one id.
            if (string.IsNullOrEmpty(elemParams.GlobalId) || product.Database[elemParams.GlobalId] != null)
                gpar.Value.Guid = getGuid("");
            List<int> entities = new System.Collections.Generic.List<int>();
            // The plane is rebuilt from its origin and two axes, giving a frame whose normal is
            // XAxis × YAxis.
            Plane plane = new Plane(gPlane.Value.Origin, gPlane.Value.XAxis, gPlane.Value.YAxis);
            IfcTypeProduct t = typeProd.Value as IfcTypeProduct;
            if (t == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "value is not defined");
                return;
            }
            // CreateElement needs at least one representation map, so a type without any stops
            // here with an error.
            if (t.RepresentationMaps.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "type is missing a representation map");
                return;
            }
            Plane pln = Plane.WorldXY;
            // pln is the product's own placement expressed as a plane in world coordinates.
            pln.Transform(product.PlacementTransform());
            Plane planePlacement = plane;
            // ChangeBasis(WorldXY, pln) re-expresses world coordinates relative to the product
            // frame: for a product placed unrotated at (10,0,0), an input plane with origin
            // (12,0,0) gets local origin (2,0,0).
            planePlacement.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, pln));
            IfcElement elem = t.CreateElement(product, new IfcAxis2Placement3D(product.Database, planePlacement, entities), entities);
            // These assignments come after CreateElement, so they override whatever identity
            // values that call gave the element.
            elem.GlobalId = elemParams.GlobalId;
            elem.Name = elemParams.Name;
            elem.Description = elemParams.Description;
            elem.ObjectType = elemParams.ObjectType;
            elem.Tag = elemParams.Tag;
            GH_IFCElement ghElem = GH_IFCElement.Convert(elem);
            // The collected entity list goes to setData before the output is set.
            setData(belvaFenPriority.Instance.Database, entities);
            DA.SetData(0, ghElem);
        }
        public override Guid ComponentGuid { get { return new Guid("{B5ED80E0-562C-428C-9C76-7B3A8E5B15B2}"); } }
        protected override Bitmap Icon { get => Resources.vfl; }
    }
    /// <summary>
    /// Creates an element of a given type along a straight line within a host product, with an
    /// optional local Z direction and optional planes for angled ends.
    /// </summary>
    public class ggCreateIFCCurveBasedElement : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCurveBasedElement()
          : base("C-CurveBasedElement", "CBElement", "Create an element from Curve", CategoryIFC.Category, SUBGEO) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Product", "P", "Product to create element from", GH_ParamAccess.item);
            pManager.AddGenericParameter("ElementParams", "eI", "Element parameters", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "T", "Type to place into product (every representation item will be added to product)", GH_ParamAccess.item);
            pManager.AddLineParameter("Curve", "L", "Line for element to be created on", GH_ParamAccess.item);
            pManager.AddVectorParameter("LocalZ", "Z", "Sets up the local Z axis", GH_ParamAccess.item);
            pManager.AddPlaneParameter("otherPlane", " pln", "Planes to set up angled wall", GH_ParamAccess.list);
            // The element parameters, local Z and planes are optional; the product, type and curve
            // are required.
            pManager[1].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element", "E", "IFC Element", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct ghLocal = null;
            if (!DA.GetData<GH_IFCProduct>(0, ref ghLocal))
                return;
            GH_IFCElemParams gpar = new GH_IFCElemParams();
            bool completeElem = DA.GetData<GH_IFCElemParams>(1, ref gpar);
            // When no element parameters are connected, a fresh id is put on the default
            // parameters before they are used below.
            if (!completeElem)
                gpar.Value.Guid = getGuid("");
            GH_IFCTypeProduct type = null;
            if (!DA.GetData<GH_IFCTypeProduct>(2, ref type))
                return;
            Grasshopper.Kernel.Types.GH_Curve ghCurve = null;
            if (!DA.GetData<Grasshopper.Kernel.Types.GH_Curve>(3, ref ghCurve))
                return;
            // A duplicate is measured and sampled so the input curve itself is left untouched.
            Curve curve = ghCurve.Value.DuplicateCurve();
            // Curves shorter than 0.0005 model units give a warning and no element.
            if(curve.GetLength() < 0.0005)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve too short");
                return;
            }
            // An unconnected LocalZ stays Vector3d.Unset and is passed on as is to createPart.
            GH_Vector gVector = new Grasshopper.Kernel.Types.GH_Vector(Vector3d.Unset);
            DA.GetData<GH_Vector>(4, ref gVector);
            List<int> entities = new System.Collections.Generic.List<int>();
            List<GH_Plane> ghPlanes = new List<GH_Plane>();
            List<Plane> planes = null;
            // planes stays null when no plane is supplied, and null is what createPart receives in
            // that case.
            if (DA.GetDataList<GH_Plane>(5, ghPlanes))
            {
                planes = new List<Plane>(ghPlanes.Count);
                for (int i = 0; i < ghPlanes.Count; i++)
                    planes.Add(new Plane(ghPlanes[i].Value.Origin, ghPlanes[i].Value.XAxis, ghPlanes[i].Value.YAxis));
            }
            IfcProduct wall = ghLocal.Value as IfcProduct;
            DatabaseIfc db = wall.Database;
            IfcTypeProduct type2 = type.Value as IfcTypeProduct;
            // The element is built with a local placement relative to the host's ObjectPlacement
            // using the factory's XY placement, before the curve shape is checked.
            IfcElement elem = type2.construct(wall, (new IfcLocalPlacement(wall.ObjectPlacement, db.Factory.XYPlanePlacement, entities)), null, entities);
           
            
            // The linearity test uses the shared database's tolerance; a curve that passes is
            // replaced by the straight Line between its start and end points, so interior points
            // are dropped.
            if(curve.IsLinear(belvaFenPriority.Instance.Database.Tolerance))
                elem.createPart(wall, type2, new Line(curve.PointAtStart, curve.PointAtEnd), gVector.Value, IfcCardinalPointReference.DEFAULT, planes, entities);
            else
            {
                // Because the element was already constructed, the entities collected so far are
                // still handed to setData before returning with the error.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only linear element creation supported");
                setData(db, entities);
                return;
            }
            // An empty global id gets a fresh Guid from getGuid; otherwise the given text is
            // copied as is.
            if (string.IsNullOrEmpty(gpar.Value.GlobalId))
                elem.Guid = getGuid("");
            else
                elem.GlobalId = gpar.Value.GlobalId;
            // Name, description, tag and object type are copied unchanged from the parameters,
            // after the geometry has been created.
            elem.Name = gpar.Value.Name;
            elem.Description = gpar.Value.Description;
            elem.Tag = gpar.Value.Tag;
            elem.ObjectType = gpar.Value.ObjectType;

            setData(belvaFenPriority.Instance.Database, entities);
            DA.SetData(0, GH_IFCElement.Convert(elem));
        }
        public override Guid ComponentGuid { get { return new Guid("{7B50FC6F-5DE7-44A7-BC70-1F7DFFBEE18D}"); } }
        protected override Bitmap Icon { get { return Resources.vge; } }
    }

    /// <summary>
    /// Creates an opening element in a host element from a solid or surface representation item and
    /// marks the host as not used.
    /// </summary>
    public class ggCreateIFCOpeningElementSS_OBSOLETE : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Hosts added by SolveInstance accumulate here until ClearData, one entry per solve, so a
        /// host reached in several solves appears several times.
        /// </summary>
        private List<GH_IFCElement> ghHostElements = new List<GH_IFCElement>();
        public ggCreateIFCOpeningElementSS_OBSOLETE()
          : base("C:OpeningElement", "OpeningElement", "Create an opening element using a solid or surface", CategoryIFC.Category, SUBGEO)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Boolean", "B", "Solid or surface", GH_ParamAccess.item);
            pManager.AddGenericParameter("Element", "E", "Host Element", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of opening element", GH_ParamAccess.item);
            // Only the name is optional; an unconnected name stays the empty string set up below.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Opening", "O", "IFC Opening element", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ghReprItem = null;
            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ghReprItem))
                return;
            GH_IFCElement ghLocal = null;
            if (!DA.GetData<GH_IFCElement>(1, ref ghLocal))
                return;
            // Each host is remembered so ClearData can reset its Used flag later.
            ghHostElements.Add(ghLocal);
            // The host's Used flag is cleared at once.
            ghLocal.Used = false;
            // Starts as an empty string so an unconnected name input gives an unnamed opening.
            GH_String name = new GH_String("");
            DA.GetData<GH_String>(2, ref name);
            List<int> indices = new System.Collections.Generic.List<int>();
            // The product shape is made from the single representation item, and the entities it
            // produces are recorded in indices; each opening always receives a fresh id from
            // getGuid.
            IfcOpeningElement elem = new IfcOpeningElement(ghLocal.Value as IfcElement, null, IfcProductDefinitionShape.CreateFromItem(ghReprItem.Value as IfcRepresentationItem, indices))
            { Guid = getGuid(""), Name = name.Value };
            // The opening's own step id is added after construction, so setData receives it
            // together with the shape entities.
            indices.Add(elem.StepId);
            GH_IFCOpeningElement ghOpeningElement = new GH_IFCOpeningElement(elem);
            // setData gets the full index list before the opening is output.
            setData(belvaFenPriority.Instance.Database, indices);
            DA.SetData(0, ghOpeningElement);
        }
        /// <summary>
        /// Resets Used on every host collected since the last clear, then empties the list
        /// so later solves start fresh.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            for (int i = 0; i < ghHostElements.Count; i++)
                ghHostElements[i].Used = false;
            ghHostElements.Clear();
        }
        public override Guid ComponentGuid { get { return new Guid("02302c9e-dff1-4d9d-8233-96de88eedb19"); } }
        protected override Bitmap Icon { get { return Resources.vdh; } }
    }
}
