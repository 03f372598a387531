/*
 * Unpacks an IFC element into twenty outputs. These are identity text, its placement and
 * representation wrappers, its tag, and lists drawn from its relationships to openings,
 * connections, space boundaries, interferences, projections, spatial structures and coverings.
 * SolveInstance reads one element wrapper, casts its value to IfcElement and fills outputs by the
 * index fixed in RegisterOutputParams, wrapping each related object in a matching Grasshopper
 * type. Optional single-item outputs are written only when the relationship exists. A list output
 * whose relationship collection is empty gets an empty list. The component is created hidden and
 * has hidden exposure.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class prireVikElement_OBSOLETE : prireVikImportComponent
    {
        public prireVikElement_OBSOLETE()
          : base("prireVikElement", "Element", "Generic element of a building.", "IFC", "Object Data") { Hidden = true; }
        
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "IFC Element", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Guid", "Guid", "Globally Unique Identifier", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Optional name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Optional description", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "ObjectType", "Optional type", GH_ParamAccess.item);
            pManager.AddGenericParameter("ObjectPlacement", "ObjectPlacement", "Optional : ObjectPlacement defines the placement in the world coordinate system or relative local placement", GH_ParamAccess.item);
            pManager.AddGenericParameter("ProductRepresentation", "ProductRepresentation", "Optional : Representation defines the geometry for this product. All representations are within a local coordinate systems relative to that of its host.", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "Geometry", "Geometry from " + nameof(IfcProductDefinitionShape), GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Optional Tag : IfcIdentifier - Unique element instance marking for construction and fabrication quality assignment identification within a given project", GH_ParamAccess.item);
            // SolveInstance sets the outputs by these indices, so reordering or inserting a
            // parameter shifts which data lands in which output.
            pManager.AddGenericParameter("FillsVoids", "FillsVoids", HasOpeningDoc, GH_ParamAccess.list);
            pManager.AddGenericParameter("IsConnectionRealization", "IsConnectionRealization", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("ProvidesBoundaries", "ProvidesBoundaries", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("ConnectedFrom", "ConnectedFrom", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("ConnectedTo", "ConnectedTo", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("IsInterferedByElements", "IsInterferedByElements", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("InterferesElements", "InterferesElements", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("HasProjections", "HasProjections", "Set of feature elements in aggregation", GH_ParamAccess.list);
            pManager.AddGenericParameter("ReferencedInStructures", "ReferencedInStructures", "", GH_ParamAccess.list);
            pManager.AddGenericParameter("ContainedInStructure", "ContainedInStructure", "Reference to the spatial structure element that this product has been contained within", GH_ParamAccess.item);
            pManager.AddGenericParameter("HasCoverings", "HasCoverings", HasCoveringsDoc, GH_ParamAccess.list);
            pManager.AddGenericParameter("HasOpenings", "HasOpenings", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCElement ghElement = null;
            // Missing input or a null wrapped value returns before any output is set. The cast
            // requires the value to be an IfcElement.
            if (!DA.GetData(0, ref ghElement))
                return;
            IfcElement ifcElement = (IfcElement)ghElement.Value;
            if (ifcElement == null)
                return;
            DA.SetData(0, ifcElement.GlobalId);
            DA.SetData(1, ifcElement.Name);
            DA.SetData(2, ifcElement.Description);
            DA.SetData(3, ifcElement.mObjectType);
            if (ifcElement.ObjectPlacement != null)
            {
                DA.SetData(4, new GH_IFCObjectPlacement(ifcElement.ObjectPlacement));
            }
            if (ifcElement.Representation != null)
            {
                DA.SetData(5, new GH_IFCProductDefinitionShape(ifcElement.Representation));
            }
            // Only Tag is wrapped in GH_String here; the earlier text outputs receive raw strings.
            DA.SetData(7, new GH_String(ifcElement.Tag));
            // The count comes from mFillsVoids, but only the first FillsVoids relationship is
            // read. Output 8 therefore holds at most one opening element, and it stays unset when
            // there are none.
            if (ifcElement.mFillsVoids.Count > 0)
            {
                List<GH_IFCOpeningElement> list = new List<GH_IFCOpeningElement>();
                list.Add(new GH_IFCOpeningElement(ifcElement.FillsVoids.First().RelatingOpeningElement));
                DA.SetDataList(8, list);
            }
            // These LINQ queries are deferred and only run when SetDataList enumerates them. The
            // calls are not in index order, which does no harm because each one targets its own
            // output index.
            DA.SetDataList(12, from a in ifcElement.ConnectedTo
                              select GH_IFCElement.Convert(a.RelatedElement));
            // The related element passes through an as IfcProduct test, so anything that is not a
            // product reaches Convert as null.
            DA.SetDataList(13, from a in ifcElement.IsInterferedByElements
                              select GH_IFCEntity.Convert((BaseClassIfc)(a.RelatedElement as IfcProduct)));
            DA.SetDataList(14, from a in ifcElement.InterferesElements
                               select GH_IFCEntity.Convert((BaseClassIfc)(a.RelatedElement as IfcProduct)));
            // Each feature element is cast straight to IfcElement before wrapping.
            DA.SetDataList(15, from a in ifcElement.HasProjections
                               select new GH_IFCElement((IfcElement)a.RelatedFeatureElement));
            DA.SetDataList(16, from a in ifcElement.ReferencedInStructures
                               select GH_IFCSpatialElement.FromSpatialElement(a.RelatingStructure));
            DA.SetDataList(19, from a in ifcElement.HasOpenings
                               select GH_IFCFeatureElementSubtraction.FromFeatureElementSubtraction(a.RelatedOpeningElement));
            // Here the connection-realization relationship itself is wrapped, not the elements it
            // links.
            DA.SetDataList(9, from a in ifcElement.IsConnectionRealization
                               select new GH_IFCRelationship(a));
            DA.SetDataList(10, from a in ifcElement.ProvidesBoundaries
                               select new GH_IFCRelSpaceBoundary(a));
            DA.SetDataList(11, from a in ifcElement.ConnectedFrom
                               select GH_IFCElement.Convert(a.RelatingElement));
            // Output 17 is a single item and stays empty when the element has no containment
            // relationship.
            if (ifcElement.ContainedInStructure != null)
            {
                DA.SetData(17, GH_IFCSpatialElement.FromSpatialElement(ifcElement.ContainedInStructure.RelatingStructure));
            }
            // SelectMany flattens the coverings of all covering relationships into one list and
            // casts each to IfcBuiltElement. For example, two relationships holding 2 and 3
            // coverings give five items, in that order.
            DA.SetDataList(18, from a in ifcElement.HasCoverings.SelectMany((IfcRelCoversBldgElements r) => r.RelatedCoverings)
                               select new GH_IFCBuildingElement((IfcBuiltElement)a));
        }

        public override Guid ComponentGuid { get { return new Guid("2C77B3ED-39C9-478C-AB73-7B6A0ECF4925"); } }
        protected override System.Drawing.Bitmap Icon { get => Properties.Resources.vgg; }
    }
}
