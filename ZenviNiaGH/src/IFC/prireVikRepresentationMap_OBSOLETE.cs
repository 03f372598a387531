/*
 * Hidden Grasshopper component that outputs the origin placement and the mapped shape model of a
 * representation map. Both outputs are written only when the input unwraps to a non-null map, and
 * otherwise stay empty. The origin is wrapped as 2D when the placement is 2D and as a 3D placement
 * otherwise.
 */
namespace ZenviNia.GH.IFC
{
    using System;
    using Grasshopper.Kernel;
    using ZenviNia.Ifc;

    /// <summary>
    /// Hidden predecessor of prireVikRepresentationMap without the Shape Aspects output.
    /// </summary>
    public class prireVikRepresentationMap_OBSOLETE : prireVikImportComponent
    {
        /// <inheritdoc />
        public prireVikRepresentationMap_OBSOLETE() : base(ggResources.CATEGORY, ConstantsGG.IFC, ConstantsGG.IFCREPRESENTATIONMAP, ggResources.SUBCATEGORYINFORMATION, ConstantsGG.PLUGIN)
        { Hidden = true; }
        /// <summary>
        /// Hidden exposure keeps it off the ribbon, and Hidden also turns off its preview.
        /// </summary>
        public override GH_Exposure Exposure
        { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation Map", "M", "Representation Map", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Origin", "O", "Origin", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Mapped Representation", "R", "Mapped Representation", GH_ParamAccess.item);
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
                // A single 'as' cast both tests and converts the placement. When the cast gives
                // null, the origin is cast again to 3D, so a missing origin reaches
                // GH_IFCPlacement as null.
                IfcAxis2Placement2D axis2 = axis as IfcAxis2Placement2D;
                if (axis2 != null)
                    DA.SetData(0, new GH_IFCAxis2Placement2D(axis2));
                else
                    DA.SetData(0, new GH_IFCPlacement(axis as IfcAxis2Placement3D));
                // The mapped representation is wrapped even when it is null, since there is no
                // check here.
                DA.SetData(1, new GH_IFCShapeModel(rep.MappedRepresentation));
            }
        }

        public override Guid ComponentGuid { get { return new Guid(ConstantsGH.IFCREPRESENTATIONMAP); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
