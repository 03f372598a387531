/*
 * Breaks an IFC mapped item into its mapping source, wrapped as a representation map, and its
 * mapping target, wrapped as a Cartesian transformation operator. Nothing is output when the input
 * is empty or holds no mapped item.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMappedItem : prireVikImportComponent
    {
        public prireVikMappedItem() : base("gg-IFCMappedItem", "MappedItem", "Imports Ifc Mapped Item", ExposureCategory, ExposureSubCategory)
        {
            Hidden = true;
        }
        /// <summary>
        /// Quinary puts the component in the fifth toolbar group.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Mapped Item", "Mapped Item", "Mapped Item", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Mapping Source", "Mapping Source", "Mapping Source", GH_ParamAccess.item);
            // The target uses a generic parameter while the source uses a geometry parameter; both
            // receive IFC wrappers.
            pManager.AddGenericParameter("Mapping Target", "Mapping Target", "Mapping Target", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMappedItem goo = null;
            if (DA.GetData(0, ref goo))
            {
                // With a direct cast, a null Value passes through and is caught by the check
                // below.
                IfcMappedItem imi = (IfcMappedItem)goo.Value;
                if (imi != null)
                {
                    DA.SetData(0, new GH_IFCRepresentationMap(imi.MappingSource));
                    DA.SetData(1, new GH_IFCCartesianTransformationOperator(imi.MappingTarget));
                }
            }
        }

        /// <summary>
        /// Saved definitions locate the component by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{a06e0f33-10cb-4e6e-945b-fa9f54ff9ab1}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_mappeditem;
    }
}
