/*
 * Hidden Grasshopper component that reports the presentation layer assignment and the styled item
 * attached to an IFC representation item. SolveInstance unwraps the single input and stops if it
 * is absent. It fills each output only when the matching property is set.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikRepresentationItem : prireVikImportComponent
    {
        /// <inheritdoc />
        public prireVikRepresentationItem() : base(ggResources.CATEGORY, ConstantsGG.IFC, ConstantsGG.IFCREPRESENTATIONITEM, ggResources.SUBCATEGORYINFORMATION, ConstantsGG.PLUGIN)
        { Hidden = true; }
        public override GH_Exposure Exposure
        { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Item", "I", "Item", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output indices 0 and 1 pair with the two SetData calls in SolveInstance.
            pManager.AddGeometryParameter("Layer Assignment", "L", "Layer Assignment", GH_ParamAccess.item);
            pManager.AddGenericParameter("Styled By", "S", "Styled By", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem gh = null;
            DA.GetData(0, ref gh);
            IfcRepresentationItem item = gh == null ? null : (IfcRepresentationItem)gh.Value;
            if (item == null)
                return;
            // The null checks mean an unassigned layer or style leaves its output empty instead of
            // holding a wrapper around null.
            if (item.LayerAssignment != null)
                DA.SetData(0, new GH_IFCPresentationLayerAssignment(item.LayerAssignment));
            if (item.StyledByItem != null)
                DA.SetData(1, new GH_IFCStyledItem(item.StyledByItem));
        }

        public override Guid ComponentGuid { get { return new Guid(ConstantsGH.IFCREPRESENTATIONITEM); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
