/*
 * Grasshopper components that edit IFC objects in place. They can move an element under a new
 * vertical container, strip and later restore a product's representation, merge door and window
 * geometry into a host element, add members to a group, transform an element or only its
 * representation, and convert an element to another type. Each component reads its inputs through
 * the data access object and takes the IFC entity from the wrapper's Value. It then changes that
 * entity directly and, where it has an output, usually passes the same wrapper on. The edits land
 * on the entities themselves, so later components reading the same objects see them. When an
 * element lives in a different database from its host, it is first duplicated into the host's
 * database, and the new step id is handed to setData.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Host-changing component in the septenary toolbar group. It outputs both the host and the
    /// element, so an element duplicated into the host's database can be wired onward.
    /// </summary>
    public class ggChangeHost : ggGHComp
    {
        public ggChangeHost() : base("Change Host", "CHost", "Change vertical hierarchy", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host" + Global_Proc.UNICODE_ELEMENTOF, "H", "Change elements decomposed to this vertically contained element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Element to change container of (vertical containment) to the host", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host" + Global_Proc.UNICODE_ELEMENTOF, "H", "Changed host", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Element decomposed to the host", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct hostIn = null, hostOut = null;
            GH_IFCProduct elementIn = null, elementOut = null; 
            // Both inputs are required. If either is missing, nothing is changed and no output is
            // set.
            if (DA.GetData(0, ref hostIn) && DA.GetData(1, ref elementIn))
            {
                // Collects step ids of entities created during this solve for setData. It stays
                // empty when host and element already share a database.
                List<int> newIds = new List<int>();
                IfcProduct host = hostIn.Value as IfcProduct;    IfcProduct element = elementIn.Value as IfcProduct;
                // An element from another database is copied into the host's database before it is
                // attached. DuplicateHost false leaves out the element's current container.
                // DuplicateDownstream true copies what the element holds along with it. The
                // tolerance comes from the source element's database.
                if(element.Database != host.Database)
                {
                    DuplicateOptions options = new DuplicateOptions(element.Database.Tolerance);
                    options.DuplicateHost = false; options.DuplicateDownstream = true;
                    element = host.Database.Factory.Duplicate(element, options) as IfcProduct;
                    // The input wrapper is replaced so that the element output carries the
                    // duplicate rather than the entity from the other database.
                    elementIn = GH_IFCProduct.Convert(element);
                    // Only the duplicate's own step id is recorded here. Ids of downstream
                    // entities copied along with it are not added.
                    newIds.Add(element.StepId);
                }
                // The outputs are the same wrapper objects that came in, or the new wrapper for a
                // duplicate, so no fresh host wrapper is built.
                host.AddElement(element); hostOut = hostIn;  elementOut = elementIn;
                DA.SetData(0, hostOut); DA.SetData(1, elementOut);
                // Hands the host's database and the ids of entities created in this solve to
                // setData.
                setData(host.Database, newIds);
            }
        }
        /// <summary>
        /// Grasshopper matches saved definitions to components by this GUID, so it must stay
        /// unchanged and distinct from every other component's.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("763211f9-c604-4e5a-913b-88013fce6972"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.host; } }
    }

    /// <summary>
    /// Hidden variant with the same cross-database duplication, but it outputs only the host. A
    /// duplicated element is reachable downstream only through that host.
    /// </summary>
    public class ggChangeHost2_OBSOLETE : ggGHComp
    {
        public ggChangeHost2_OBSOLETE() : base("Change Host", "CHost2", "Change vertical hierarchy", "Data", "Ifc") { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while definitions that already use
        /// it still load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host" + Global_Proc.UNICODE_ELEMENTOF, "H", "Change elements decomposed to this vertically contained element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Element to change container of (vertical containment) to the host", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host" + Global_Proc.UNICODE_ELEMENTOF, "H", "Changed host", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct hostIn = null;
            GH_IFCProduct elementIn = null; 
            if (DA.GetData(0, ref hostIn) && DA.GetData(1, ref elementIn))
            {
                List<int> newIds = new List<int>();
                IfcProduct host = hostIn.Value as IfcProduct;    IfcProduct element = elementIn.Value as IfcProduct;
                if(element.Database != host.Database)
                {
                    DuplicateOptions options = new DuplicateOptions(element.Database.Tolerance);
                    options.DuplicateHost = false; options.DuplicateDownstream = true;
                    element = host.Database.Factory.Duplicate(element, options) as IfcProduct;
                    // The element wrapper is not replaced here because this component has no
                    // element output.
                    newIds.Add(element.StepId);
                }
                host.AddElement(element);
                DA.SetData(0, hostIn);
                setData(host.Database, newIds);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("75ea9c1e-f494-4075-812f-29aa652d3596"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.host; } }
    }

    /// <summary>
    /// Hidden variant that registers no output parameters of its own. It calls AddElement on the
    /// two products as received and does not duplicate across databases.
    /// </summary>
    public class ggChangeHost_OBSOLETE : ggGHComp
    {
        public ggChangeHost_OBSOLETE() : base("Change Host", "CHost", "Change vertical hierarchy", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host" + Global_Proc.UNICODE_ELEMENTOF, "H", "Change elements decomposed to this vertically contained element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Element to change container of (vertical containment) to the host", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct hostIn = null, elementIn = null; 
            if (DA.GetData(0, ref hostIn) && DA.GetData(1, ref elementIn))
            {
                IfcProduct host = hostIn.Value as IfcProduct;    IfcProduct element = elementIn.Value as IfcProduct;
                host.AddElement(element);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("2ed30650-97ca-44eb-a77b-2cebee83d7a1"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.host; } }
    }

    /// <summary>
    /// Removes a product's representation for the current solution. The original is kept in
    /// m_representations so that ClearData can put it back before the next recompute.
    /// </summary>
    public class ggRemoveRepresentation : ggGHComp
    {
        /// <summary>
        /// Pairs each product with the representation it had when first seen, matched by reference
        /// with a linear search.
        /// </summary>
        private List< Tuple<IfcProduct, IfcProductDefinitionShape> > m_representations = new List<Tuple<IfcProduct, IfcProductDefinitionShape>>();
        public ggRemoveRepresentation() : base("Remove Representation", "NoRep", "Removes representation of IfcProduct", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Product" + Global_Proc.UNICODE_ELEMENTOF, "F", "Product to remove representation from", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct productIn = null;
            if (DA.GetData<GH_IFCProduct>(0, ref productIn))
            {
                IfcProduct product = productIn.Value as IfcProduct;
                // Without this check, a product arriving twice would be recorded again with the
                // null set by its earlier iteration. Restoring in list order would then put back
                // the original first and overwrite it with that null.
                if (!m_representations.Any(t => t.Item1 == product))
                    m_representations.Add(new Tuple<IfcProduct, IfcProductDefinitionShape>(product, product.Representation));
                // There is no output. The removal is seen by anything that reads the same product
                // object.
                product.Representation = null;
            }
        }
        public override Guid ComponentGuid { get { return new Guid("4e77abf8-efda-4ce2-b18c-4f95ea454b70"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.override_comp; } }
        /// <summary>
        /// Representations are restored here before the base clears, so every solve is undone when
        /// the component recomputes. If a product appears twice, only its first entry is recorded,
        /// so its original representation is the one put back.
        /// </summary>
        public override void ClearData()
        {
            foreach(Tuple<IfcProduct, IfcProductDefinitionShape>  t in m_representations)
                t.Item1.Representation = t.Item2;
            base.ClearData();
        }
    }

    /// <summary>
    /// Merges the representations of door and window products into a host element's representation
    /// and then disposes those products. The host's wrapper is output.
    /// </summary>
    public class ggAbsorbProducts : ggGHComp
    {
        public ggAbsorbProducts() : base("Absorb Products", "AProducts", "Absorb door and window openings", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcElement", "I", "Product", GH_ParamAccess.item);
            pManager.AddGenericParameter("Products", "P", "Doors and windows to open up IfcElement outlines with", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IFC Element", "I", "IFC Element with projection updated", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct productInput = null;
            if (DA.GetData(0, ref productInput))
            {
                List<GH_IFCProduct> productsInput = new List<GH_IFCProduct>();
                if (DA.GetDataList(1, productsInput))
                {
                    IfcProduct product = productInput.Value as IfcProduct;
                    // The host's local frame is WorldXY moved by the host's placement transform.
                    Plane plane = Plane.WorldXY;
                    plane.Transform(product.PlacementTransform());
                    foreach (IfcProduct p in productsInput.Select(x=>x.Value as IfcProduct))
                    {
                        // A product with no placement, no decomposition parent and no nesting
                        // parent has nothing locating it. It gets an error message and is neither
                        // merged nor disposed, and the loop moves on to the next product.
                        if(p.ObjectPlacement == null && p.Decomposes == null && p.Nests == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Product unplaced" + p.ToString());
                        else
                        {
                            if(p.Representation != null && product.Representation != null)
                            {
                                // The opening's frame is built the same way as the host's. Its
                                // origin and the tips of its unit X and Y axes are then expressed
                                // in the host frame, and the three points define a plane relative
                                // to the host. For example, with the host at (10,0,0) unrotated
                                // and the opening at (12,0,1), the points are (2,0,1), (3,0,1) and
                                // (2,1,1), giving a world-aligned plane at (2,0,1).
                                Plane planeO = Plane.WorldXY;
                                planeO.Transform(p.PlacementTransform());
                                Point3d ptSpace = Point3d.Unset, ptXSpace = Point3d.Unset, ptYSpace = Point3d.Unset;
                                plane.RemapToPlaneSpace(planeO.Origin, out ptSpace);    plane.RemapToPlaneSpace(planeO.Origin+planeO.XAxis, out ptXSpace); plane.RemapToPlaneSpace(planeO.Origin+planeO.YAxis, out ptYSpace);
                                // The opening's geometry is merged into the host's representation
                                // at that relative plane. This is done only when both products
                                // have a representation.
                                product.Representation.MergeRepresentations(p.Representation, new Plane(ptSpace, ptXSpace, ptYSpace));
                            }
                            // After its geometry has been merged into the host representation, or
                            // when it or the host has none, the product itself is removed. It is
                            // disposed even when it has no representation to absorb.
                            p.Dispose(false);
                        }
                    }
                    // The output is the input wrapper, whose host now carries the merged geometry.
                    DA.SetData(0, productInput);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("c99ef159-2c86-4672-a0e6-84ea5c0e5396"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.AProducts; } }
    }

    /// <summary>
    /// Adds child object definitions to an IfcGroup by passing all of them to AddRelated in one
    /// call, then outputs the group's wrapper.
    /// </summary>
    public class ggAddToGroup : ggGHComp
    {
        public ggAddToGroup() : base("Add To Group", "ATG", "Add or remove objects from an IfcGroup", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Group", "G", "Group to which to add/remove other IfcObjectDefinitions. \nNote: Adding to a group will not in case of IfcCurtainWall align it with structural centrelines, use ggChangeHost centrelines or ggAlign on the curtain wall", GH_ParamAccess.item);
            pManager.AddGenericParameter("Children", "C", "Set existing GH_IFCObjectDefinition objects to be remove/added from the group.  GH_IFCObjectDefinition have to be first created with other components", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Group", "G", "Group whose membership has been changed", GH_ParamAccess.item); }
        
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCGroup groupIn = null;
            if (DA.GetData(0, ref groupIn))
            {
                IfcGroup group = groupIn.Value as IfcGroup;
                List<GH_IFCObjectDefinition> children = new List<GH_IFCObjectDefinition>();
                // An empty or missing child list leaves the group untouched and sets no output.
                if (DA.GetDataList(1, children) && children.Count > 0)
                {
                    // The Select is lazy, so each wrapper's Value is cast as IfcObjectDefinition
                    // while AddRelated enumerates the sequence.
                    group.AddRelated(children.Select(x=>x.Value as IfcObjectDefinition));
                    DA.SetData(0, groupIn);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("fe41702a-8aed-4770-886b-63f7faacf2ce"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.AddToGroup; } }
    }

    /// <summary>
    /// Hidden component with no outputs that applies a transform to an IfcProduct through the
    /// product's own Transform method.
    /// </summary>
    public class ggTransformElement : ggGHComp
    {
        public ggTransformElement() : base("Transform element", "eTrfm", "Transform(Move) element.  Contents and hosted are moved too", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Element to transform", GH_ParamAccess.item);
            pManager.AddTransformParameter("Transformation", "X", "Transformation to apply to element", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo eIn = null;
            if(DA.GetData(0, ref eIn))
            {
                // The input parameter accepts any geometry, so the product type is checked here.
                // Any other goo reports an error and stops the solve.
                GH_IFCProduct gh_product = eIn as GH_IFCProduct;
                if(gh_product == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Element not of type IFCProduct");
                    return;
                }
                GH_Transform gh_x = new GH_Transform();
                if (DA.GetData(1, ref gh_x))
                {
                    IfcProduct product = gh_product.Value as IfcProduct;    
                    // Distance and angle tolerances come from the product's own database, so the
                    // same matrix is applied with each model's precision.
                    product.Transform(gh_x.Value, product.Database.Tolerance, product.Database.ToleranceAngleRadians);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("072e5515-832e-422c-8de8-0e21ecd17b9e"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.transform; } }
    }

    /// <summary>
    /// Hidden component with no outputs that transforms only the geometric items of a product's
    /// representation. The placement is left unchanged.
    /// </summary>
    public class ggTransformRepresentation : ggGHComp
    {
        public ggTransformRepresentation() : base("Transform representation", "rTrfm", "Transform(Move) representation.", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Element to transform", GH_ParamAccess.item);
            pManager.AddTransformParameter("Transformation", "X", "Transformation to apply to element", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo eIn = null;
            if(DA.GetData(0, ref eIn))
            {
                GH_IFCProduct gh_product = eIn as GH_IFCProduct;
                if(gh_product == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Element not of type IFCProduct");
                    return;
                }
                GH_Transform gh_x = new GH_Transform();
                if (DA.GetData(1, ref gh_x))
                {
                    // One PointTransformer built from the input matrix is reused for every item.
                    IfcRepresentationItem.PointTransformer options = new IfcRepresentationItem.PointTransformer(gh_x.Value);
                    IfcProduct product = gh_product.Value as IfcProduct;    IfcProductDefinitionShape rep = product.Representation;
                    // A product without a representation is left unchanged and no message is
                    // raised.
                    if (rep != null)
                    {
                        // Every item of every shape model is transformed in place. Because the
                        // placement is not moved, the shape shifts relative to its placement.
                        foreach (IfcShapeModel sm in rep.Representations)
                            foreach (IfcRepresentationItem item in sm.Items)
                                item.TransformGeometry(options);
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("36e8e215-5fd9-4e2c-a19d-f98d403e3baa"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.transform; } }
    }

    /// <summary>
    /// Converts an IfcElement to another type named by text and outputs a wrapper for the result.
    /// </summary>
    public class ggMorphElement : ggGHComp
    {
        public ggMorphElement() : base("Convert Element", "iConvert", "Convert element to other type", "Data", "Ifc") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Element to convert", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Enum type to convert to", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Element" + Global_Proc.UNICODE_ELEMENTOF, "E", "Converted element", GH_ParamAccess.item); }
        
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo eIn = null;
            if(DA.GetData(0, ref eIn))
            {
                // Unlike the transform components, this one requires an IfcElement wrapper rather
                // than any IfcProduct.
                GH_IFCElement gh_element = eIn as GH_IFCElement;
                if(gh_element == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Element not of type IFCElement");
                    return;
                }
                string inValue = "";
                if (DA.GetData(1, ref inValue))
                {
                    IfcElement element = gh_element.Value as IfcElement;
                    // Convert returns an IfcElement, which is given a new wrapper through
                    // GH_IFCEntity.Convert rather than reusing the input wrapper. The cast to
                    // BaseClassIfc selects that overload.
                    IfcElement elementOut = element.Convert(inValue);
                    DA.SetData(0, GH_IFCEntity.Convert((BaseClassIfc)elementOut));
                }

            }
        }
        public override Guid ComponentGuid { get { return new Guid("c083ddc4-477c-47db-a3cd-72dd6978c58b"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.iconvert; } }
    }
}
