/*
 * Grasshopper component that exposes the mapping origin, the mapped shape model and the shape
 * aspects of an IFC representation map. The origin's wrapper depends on its concrete placement
 * kind: a 2D placement gets a 2D wrapper, and anything else is treated as a 3D placement. Compared
 * with its hidden obsolete sibling, it adds the shape aspect list.
 */
namespace ZenviNia.GH.IFC
{
    using System;
    using Grasshopper.Kernel;
    using ZenviNia.Ifc;

    public class prireVikRepresentationMap : prireVikImportComponent
    {
        /// <inheritdoc />
        public prireVikRepresentationMap() : base(ggResources.CATEGORY, ConstantsGG.IFC, ConstantsGG.IFCREPRESENTATIONMAP, ggResources.SUBCATEGORYINFORMATION, ConstantsGG.PLUGIN)
        { Hidden = true; }
        /// <summary>
        /// Quinary exposure puts it in the fifth ribbon group.
        /// </summary>
        public override GH_Exposure Exposure
        { get { return GH_Exposure.quinary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation Map", "M", "Representation Map", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Origin", "O", "Origin", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Mapped Representation", "R", "Mapped Representation", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Shape Aspects", "S", "Shape Aspects", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationMap gh = null;
            DA.GetData(0, ref gh);
            IfcRepresentationMap rep = gh == null ? null : (IfcRepresentationMap)gh.Value;
            if (rep != null)
            {
                IfcAxis2Placement axis = rep.MappingOrigin;
                // Any origin that is not 2D, including null, is cast with 'as' to
                // IfcAxis2Placement3D before wrapping. A null origin therefore reaches the
                // GH_IFCPlacement constructor as null.
                if (axis is IfcAxis2Placement2D)
                    DA.SetData(0, new GH_IFCAxis2Placement2D(axis as IfcAxis2Placement2D));
                else
                    DA.SetData(0, new GH_IFCPlacement(axis as IfcAxis2Placement3D));
                // The mapped representation is wrapped without a null check.
                DA.SetData(1, new GH_IFCShapeModel(rep.MappedRepresentation));
                // Aspects are written only when the list has entries, and ConvertAll keeps their
                // order. With no aspects, output 2 stays empty.
                if (rep.mHasShapeAspects.Count > 0)
                    DA.SetDataList(2, rep.mHasShapeAspects.ConvertAll(x => new GH_IFCShapeAspect(x)));
            }
        }

        public override Guid ComponentGuid { get { return new Guid(ConstantsGH.IFCREPRESENTATIONMAP); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
