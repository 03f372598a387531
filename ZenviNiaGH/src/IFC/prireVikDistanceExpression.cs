/*
 * Splits an IFC point-by-distance expression into its distance along the basis curve, three
 * offsets and a flag for measuring along the horizontal. An offset the model holds as NaN is left
 * off its output, so it appears empty rather than as a number. The wrappers this component reads
 * are the ones the offset-curve decomposer lists in its second output.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikDistanceExpression : prireVikImportComponent
    {
        public prireVikDistanceExpression() : base("gg-IFCDistanceExpression", "DistanceExpression", "Imports Ifc Distance Expression", ExposureCategory, ExposureSubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Distance Expression", "Distance Expression", "Distance Expression", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Distance Along", "Distance Along", "Distance Along", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset Lateral", "Offset Lateral", "Offset Lateral", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset Vertical", "Offset Vertical", "Offset Vertical", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset Longitudinal", "Offset Longitudinal", "Offset Longitudinal", GH_ParamAccess.item);
            // Output index 4 carries the horizontal flag, after the four numeric outputs.
            pManager.AddBooleanParameter("Distance Along Horizontal", "Distance Along Horizontal", "Distance Along Horizontal", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPointByDistanceExpression goo = null;
            if (DA.GetData(0, ref goo))
            {
                IfcPointByDistanceExpression ipbde = goo.Value as IfcPointByDistanceExpression;
                // DistanceAlong is held by the model as a plain length value.
                DA.SetData(0, ipbde.DistanceAlong);
                // NaN is treated as no value. For example, OffsetLateral = 2.5 with OffsetVertical
                // = NaN fills output 1 and leaves output 2 empty.
                if (!double.IsNaN(ipbde.OffsetLateral))
                    DA.SetData(1, ipbde.OffsetLateral);
                if (!double.IsNaN(ipbde.OffsetVertical))
                    DA.SetData(2, ipbde.OffsetVertical);
                if (!double.IsNaN(ipbde.OffsetLongitudinal))
                    DA.SetData(3, ipbde.OffsetLongitudinal);
                // Reads the mAlongHorizontal field directly and writes it unconditionally, unlike
                // the offsets, which are checked first.
                DA.SetData(4, ipbde.mAlongHorizontal);
            }
        }
        /// <summary>
        /// Grasshopper matches saved instances by this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{7dd15062-5395-458e-89b9-681a9a0bf079}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_distanceexpression;
    }
}
