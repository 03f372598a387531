/*
 * Exposes the attributes and relationships of a single IFC element as separate Grasshopper
 * outputs, one output per attribute or relationship. SolveInstance reads one wrapped element and
 * casts its Value to IfcElement. When the result is not null, it writes 21 outputs: plain text
 * attributes first, then wrapped placement, representation and material, then lists built by
 * converting each relationship of the element into the wrapper type of the element it points to.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class prireVikElement : prireVikImportComponent
    {
        /// <summary>
        /// The display name marks the component deprecated. Hidden turns off its viewport preview
        /// by default, and the quarternary exposure places it in the fourth toolbar group.
        /// </summary>
        public prireVikElement() : base("Deprecated prireVikElement", "prireVikElement", "Extracts Element properties for IFC import into Rhino/Grasshopper", ggGH.CategoryIfcElement, "Hosting") {  Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("GH_IFCElement", "Element", "IFC Element", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("IFCGUID", "ID", "IFC Element GlobalId", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IFC Element Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "IFC Element Description", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PredefinedType", "IFC Element PredefinedType", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "ObjectType", "IFC Element ObjectType", GH_ParamAccess.item);
            pManager.AddGenericParameter("GH_IFCObjectPlacement", "ObjectPlacement", "IFC Element ObjectPlacement", GH_ParamAccess.item);
            pManager.AddGeometryParameter("GH_IFCProductDefinitionShape", "Representation", "IFC Element Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "IFC Element Tag", GH_ParamAccess.item);
            pManager.AddGenericParameter("GH_IFCMaterialSelect", "MaterialSelect", "IFC Element MaterialSelect", GH_ParamAccess.item);
            pManager.AddGenericParameter("GH_IFCOpeningElement", "FillsVoids", "IFC Element FillsVoids", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCElement", "ConnectedTo", "IFC Element ConnectedTo", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCEntity", "IsInterferedBy", "IFC Element IsInterferedBy", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCEntity", "Interferes", "IFC Element Interferes", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCElement", "Projects", "IFC Element Projects", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCSpatialElement", "Contained In", "Spatial Structure containing IFC Element", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCSpatialElement", "Referenced", "Spatial Structures containing reference to IFC Element", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCEntity", "HasOpenings", "IFC Element HasOpenings", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCElement", "Realizes", "IFC Element Realizes", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCRelSpaceBoundary", "BoundedBy", "IFC Element BoundedBy", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCElement", "ConnectedFrom", "IFC Element ConnectedFrom", GH_ParamAccess.list);
            pManager.AddGenericParameter("GH_IFCBuildingElement", "Coverings", "Coverings applied to IFC Element", GH_ParamAccess.list);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCElement gh = null;
            // When no element can be read, or its Value is null after the cast, every output stays
            // unset. A Value of another type makes the cast throw.
            if (DA.GetData(0, ref gh))
            {
                IfcElement element = (IfcElement)gh.Value;
                if (element != null)
                {
                    DA.SetData(0, element.GlobalId);
                    DA.SetData(1, element.Name);
                    DA.SetData(2, element.Description);
                    DA.SetData(3, element.GetPredefinedType(true));
                    DA.SetData(4, element.mObjectType);
                    // Outputs 5, 6 and 8 are set only when the source object is present. An
                    // element without placement, representation or material therefore leaves that
                    // output empty instead of holding a null wrapper.
                    IfcObjectPlacement place = element.ObjectPlacement as IfcObjectPlacement;
                    if (place != null)
                        DA.SetData(5, new GH_IFCObjectPlacement(place));
                    IfcProductDefinitionShape repres = element.Representation;
                    if (repres != null)
                        DA.SetData(6, new GH_IFCProductDefinitionShape(repres));
                    // Tag is wrapped in GH_String explicitly, unlike the other text outputs, which
                    // are passed as plain strings.
                    DA.SetData(7, new Grasshopper.Kernel.Types.GH_String(element.Tag));
                    IfcMaterialSelect matsel = element.MaterialSelect;
                    if (matsel != null)
                        DA.SetData(8, GH_IFCEntity.Convert(matsel as BaseClassIfc));
                    // Only the first FillsVoids relationship is used, so this output holds at most
                    // one opening element. With no relationship it stays unset.
                    if (element.FillsVoids.Count > 0)
                        DA.SetDataList(9, new List<GH_IFCOpeningElement>() { new GH_IFCOpeningElement(element.FillsVoids.First().RelatingOpeningElement) });
                    // From here each relationship list is turned into a list of wrappers for the
                    // element at the other end. ConvertAll gives a List of the same length, so
                    // there is one output item per relationship.
                    DA.SetDataList(10, element.ConnectedTo.ConvertAll(x => GH_IFCElement.Convert(x.RelatedElement)));
                    // The related element is narrowed with as IfcProduct, so a related element
                    // that is not a product reaches GH_IFCEntity.Convert as null.
                    DA.SetDataList(11, element.IsInterferedByElements.ConvertAll(x => GH_IFCEntity.Convert((BaseClassIfc)(x.RelatedElement as IfcProduct))));
                    DA.SetDataList(12, element.InterferesElements.ConvertAll(x => GH_IFCEntity.Convert((BaseClassIfc)(x.RelatedElement as IfcProduct))));
                    // Here the feature element is narrowed with as IfcElement, so a non-element
                    // becomes a wrapper around null rather than being dropped.
                    DA.SetDataList(13, element.HasProjections.ConvertAll(x => new GH_IFCElement(x.RelatedFeatureElement as IfcElement)));
                    // ContainedInStructure is a single relationship, so output 14 receives one
                    // spatial element. When it is null the output stays unset.
                    if (element.ContainedInStructure != null)
                        DA.SetData(14, GH_IFCSpatialElement.FromSpatialElement(element.ContainedInStructure.RelatingStructure));
                    DA.SetDataList(15, element.ReferencedInStructures.ConvertAll(x => GH_IFCSpatialElement.FromSpatialElement(x.RelatingStructure)));
                    // Outputs 16 to 20 pass LINQ queries rather than lists, and each still yields
                    // one wrapper per relationship. Output 17 wraps the relationship objects
                    // themselves rather than the elements they connect.
                    DA.SetDataList(16, element.HasOpenings.Select(x => GH_IFCFeatureElementSubtraction.FromFeatureElementSubtraction(x.RelatedOpeningElement)));
                    DA.SetDataList(17, element.IsConnectionRealization.Select(x => new GH_IFCRelationship(x)));
                    DA.SetDataList(18, element.ProvidesBoundaries.Select(x => new GH_IFCRelSpaceBoundary(x)));
                    DA.SetDataList(19, element.ConnectedFrom.Select(x => GH_IFCElement.Convert(x.RelatingElement)));
                    // SelectMany flattens the covering relationships, so two relationships holding
                    // 2 and 3 coverings yield 5 building-element wrappers in relationship order.
                    DA.SetDataList(20, element.HasCoverings.SelectMany(x => x.RelatedCoverings).Select(x => new GH_IFCBuildingElement(x)));
                }
            }
        }
        public override Guid ComponentGuid => new Guid("4132140e-9820-441a-9873-8a57eba27f0c");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgg;
    }
}
