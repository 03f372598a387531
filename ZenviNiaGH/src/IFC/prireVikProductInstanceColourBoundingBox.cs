/*
 * Two Grasshopper components that return the bounding box of an IFC object as a Rhino box. The
 * first accepts any object definition and passes an optional flag to GetBoundingBox; unconnected,
 * that flag defaults to false. The second accepts a product and always passes true. Both wrap the
 * resulting BoundingBox in a GH_Box on their single output.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using System;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class prireVikProductBoundingBox : prireVikImportComponent
    {
        public prireVikProductBoundingBox()
          : base(GH_ggHIFC.main + "Product Bounding Box", "ProductBB", "Gets bounding box of IFC Product", GH_ggHIFC.subject, GH_ggHIFC.exposure1 + ": File.AddProductBounding() " + GH_ggHIFC.exposure2 + ": ") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// The boolean input is registered with a default of false, so it can be left unconnected.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGeometryParameter("product", "product", "product IGH_Goo instance", GH_ParamAccess.item); pManager.AddBooleanParameter("transform", "transform", "transform", GH_ParamAccess.item, false); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddBoxParameter("Bounds", "Bounds", "Bounds", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition ghType = null;
            if (!DA.GetData(0, ref ghType))
                return;
            bool transform = false;
            // The result of GetData is ignored. An unconnected input yields the registered
            // default, and the local false also covers a failed read.
            DA.GetData(1, ref transform);
            IfcObjectDefinition obj = ghType.Value as IfcObjectDefinition;
            // A value that is not an IfcObjectDefinition produces no box, and the output stays
            // empty.
            if(obj != null)
            {
                BoundingBox bb = obj.GetBoundingBox(transform);
                DA.SetData(0, new GH_Box(bb));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("3C49D168-473D-4177-BD8E-D78E08C58BA3"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._10_GetIfcFlowSegment; } }
    }
    /// <summary>
    /// Variant that takes an IFC product and always requests the box with the flag set to true.
    /// </summary>
    public class prireVikProductBoundingBoxSS : prireVikImportComponent
    {
        public prireVikProductBoundingBoxSS()
          : base(GH_ggHIFC.main + "Product Bounding Box SS", "ProductBBss", "Gets bounding box of IFC Product Shared Site", GH_ggHIFC.subject, GH_ggHIFC.exposure1 + ": File.AddProductBounding() " + GH_ggHIFC.exposure2 + ": ") { Hidden = true; }
        /// <summary>
        /// Hidden exposure keeps this variant out of the toolbar panels.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGeometryParameter("product", "product", "product", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddBoxParameter("Bounds", "Bounds", "Bounds", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCProduct ghProduct = null;
            if (!DA.GetData(0, ref ghProduct))
                return;
            // The flag is fixed to true here, unlike the first component, which lets the user
            // choose.
            BoundingBox bb = (ghProduct.Value as IfcProduct).GetBoundingBox(true);
            DA.SetData(0, new GH_Box(bb));
        }
        /// <summary>
        /// Each component needs its own fixed GUID so saved definitions keep pointing to the right
        /// one.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("BD733403-B8B7-486F-908C-20E1608513D0"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._10_GetIfcFlowSegment; } }
    }
}
