/*
 * Hidden Grasshopper component that splits a generic IFC representation into its items, its
 * context, its identifier and its type. It reads the input through the generic
 * GH_IFCRepresentation wrapper closed over IfcRepresentationItem. When no representation is
 * present, it explicitly writes a null list to output 0, which the other components in this group
 * do not do.
 */
namespace ZenviNia.GH.IFC
{
    using System;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;
    using ZenviNia.Ifc;

    /// <summary>
    /// Hidden predecessor of prireVikRepresentation, built on the generic IfcRepresentation type.
    /// </summary>
    public class prireVikRepresentation_OBSOLETE : prireVikImportComponent
    {
        /// <inheritdoc />
        public prireVikRepresentation_OBSOLETE() : base(ggResources.CATEGORY, ConstantsGG.IFC, ConstantsGG.IFCREPRESENTATION, ggResources.SUBCATEGORYINFORMATION, ConstantsGG.PLUGIN)
        { Hidden = true; }
        /// <summary>
        /// Hidden exposure keeps it off the ribbon.
        /// </summary>
        public override GH_Exposure Exposure
        { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Items", "I", "Items", GH_ParamAccess.list);
            pManager.AddGenericParameter("Context", "C", "Context", GH_ParamAccess.list);
            pManager.AddTextParameter("Identifier", "I", "Identifier", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // The wrapper is closed over IfcRepresentationItem, so the items are handled as the
            // base item class.
            GH_IFCRepresentation<IfcRepresentationItem> gh = null;
            DA.GetData(0, ref gh);
            IfcRepresentation<IfcRepresentationItem> rep = gh == null ? null : (IfcRepresentation<IfcRepresentationItem>)gh.Value;
            if (rep != null)
            {
                // makeGoo wraps each item, and the list keeps the item order.
                var ll = rep.Items.ConvertAll(x => GH_IFCRepresentationItem.makeGoo(x));
                DA.SetDataList(0, ll);
                // The context is wrapped generically, whatever its concrete type, and written to
                // output 1 even though that output is registered with list access.
                DA.SetData(1, new GH_IFCEntity(rep.ContextOfItems));
                DA.SetData(2, new GH_String(rep.mRepresentationIdentifier));
                DA.SetData(3, new GH_String(rep.RepresentationType));
            }
            else
                DA.SetDataList(0, null);
        }

        public override Guid ComponentGuid { get { return new Guid(ConstantsGH.IFCREPRESENTATION); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
