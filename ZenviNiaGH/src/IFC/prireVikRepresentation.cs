/*
 * Hidden Grasshopper component that breaks an IFC shape model into its items, context, identifier,
 * representation type and the product definition shapes that own it. SolveInstance unwraps the
 * single input and returns early when it is absent. It then writes all five outputs by index, in
 * registration order. Items are wrapped through GH_IFCRepresentationItem.makeGoo rather than a
 * fixed constructor.
 */
namespace ZenviNia.GH.IFC
{
    using System;
    using System.Linq;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;
    using ZenviNia.Ifc;
    public class prireVikRepresentation : prireVikImportComponent
    {
        /// <inheritdoc />
        public prireVikRepresentation() : base(ggResources.CATEGORY, ConstantsGG.IFC, ConstantsGG.IFCREPRESENTATION, ggResources.SUBCATEGORYINFORMATION, ConstantsGG.PLUGIN)
        { Hidden = true; }
        /// <summary>
        /// Tertiary exposure places it in the third ribbon group.
        /// </summary>
        public override GH_Exposure Exposure
        { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Items", "I", "Items", GH_ParamAccess.list);
            pManager.AddGenericParameter("Context", "C", "Context", GH_ParamAccess.list);
            // SolveInstance writes outputs by position 0 to 4. If parameters here are inserted or
            // reordered, those indices must change to match.
            pManager.AddTextParameter("Identifier", "I", "Identifier", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Type", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Product Definition Shape", "P", "Product Definition Shape", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCShapeModel gh = null;
            DA.GetData(0, ref gh);
            IfcShapeModel shape = gh == null ? null : (IfcShapeModel)gh.Value;
            if (shape == null)
                return;
            // ConvertAll builds a new list with one goo for each item, in the same order, so
            // output 0 keeps the item order.
            var ll = shape.Items.ConvertAll(x => GH_IFCRepresentationItem.makeGoo(x));
            DA.SetDataList(0, ll);
            DA.SetData(1, new GH_IFCEntity(shape.ContextOfItems));
            DA.SetData(2, new GH_String(shape.mRepresentationIdentifier));
            DA.SetData(3, new GH_String(shape.RepresentationType));
            // Every product definition shape that references this shape model is wrapped. An empty
            // collection gives an empty output.
            DA.SetDataList(4, shape.OfProductRepresentation.Select(x => new GH_IFCProductDefinitionShape(x)));
        }

        public override Guid ComponentGuid { get { return new Guid(ConstantsGH.IFCREPRESENTATION); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
