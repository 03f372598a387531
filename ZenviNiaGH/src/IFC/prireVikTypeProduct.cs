/*
 * A Grasshopper component that reads an IFC type product. It outputs the type product's identity
 * strings, its representation maps, its property sets and its material definition. The strings are
 * set as raw values on text outputs, and Grasshopper converts them. Maps and property sets are
 * wrapped item by item. The material output is written only when MaterialSelect is an
 * IfcMaterialDefinition.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Linq;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class prireVikTypeProduct : prireVikImportComponent
    {
        public prireVikTypeProduct()
          : base(GH_ggHIFC.main + "Type Product", "TypeProduct", "Gets useful data of an IFC Type Product", GH_ggHIFC.subject, GH_ggHIFC.exposure1 + ": File.AddTypeProduct() " + GH_ggHIFC.exposure2 + ": file.IfcTypeProducts") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// The generic input accepts any goo; the GH_IFCTypeProduct read and the cast below filter
        /// it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("TypeProduct", "TP", "TypeProduct", GH_ParamAccess.item); }
        /// <summary>
        /// Output order fixes indices 0 to 6 used in SolveInstance; reordering requires renumbering
        /// the SetData calls.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IFC Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item);
            pManager.AddGenericParameter("RepresentationMaps", "RepresentationMaps", "IFC RepresentationMaps", GH_ParamAccess.list);
            pManager.AddGenericParameter("PropertySets", "PropertySets", "IFC PropertySets", GH_ParamAccess.list);
            pManager.AddGenericParameter("MaterialDefinition", "RepresentationMaps", "IFC MaterialDefinition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCTypeProduct ghType = null;
            if (!DA.GetData(0, ref ghType))
                return;
            IfcTypeProduct product = ghType.Value as IfcTypeProduct;
            if (product == null)
                return;
            DA.SetData(0, product.GlobalId);
            DA.SetData(1, product.Name);
            DA.SetData(2, product.Description);
            DA.SetData(3, product.Tag);
            // Select is lazy and is enumerated when SetDataList reads it; each map gets its own
            // GH_IFCRepresentationMap wrapper.
            DA.SetDataList(4, product.RepresentationMaps.Select(x => new GH_IFCRepresentationMap(x)));
            // Property sets are translated with the same helper as in the element type component,
            // one item per set.
            DA.SetDataList(5, product.HasPropertySets.Select(x => GH_IFCPropertySetDefinition.translate(x)));
            // The is test skips both a null MaterialSelect and other kinds of material select that
            // are not material definitions.
            if (product.MaterialSelect is IfcMaterialDefinition)
                DA.SetData(6, GH_IFCMaterialDefinition.Convert(product.MaterialSelect as IfcMaterialDefinition));
        }
        /// <summary>
        /// Fixed GUID that saved definitions use to find this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("B2FBC552-920D-4401-8AB9-72F17473F995"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._12_GetIfcTypeProduct; } }
    }
}
