/*
 * Decomposes an IFC offset curve by distances into its basis curve, its offset values and its tag.
 * Each offset value is wrapped as a GH_IFCPointByDistanceExpression, which is the type the
 * distance-expression decomposer reads. The two components can therefore be chained to reach the
 * individual distances and offsets.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikOffsetCurveByDistances : prireVikImportComponent
    {
        public prireVikOffsetCurveByDistances() : base("gg-IFCOffsetCurveByDistances", "OffsetCurveByDistances", "Imports Ifc Offset Curve By Distances", ExposureCategory, ExposureSubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Offset Curve By Distances", "Offset Curve By Distances", "Offset Curve By Distances", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Basis Curve", "Basis Curve", "Basis Curve", GH_ParamAccess.item);
            // The output is named for the expressions but described as offset values; both refer
            // to OffsetValues.
            pManager.AddGenericParameter("Point By Distance Expressions", "Point By Distance Expressions", "Offset Values", GH_ParamAccess.list);
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCOffsetCurveByDistances goo = null;
            if (DA.GetData(0, ref goo))
            { 
                IfcOffsetCurveByDistances icbd = goo.Value as IfcOffsetCurveByDistances;
                // The basis curve goes through GH_IFCCurve.convert, the same route the
                // curve-segment and sectioned-surface decomposers use for their curves.
                DA.SetData(0, GH_IFCCurve.convert(icbd.BasisCurve));
                // One wrapper is made per offset value, in the model's order.
                DA.SetDataList(1, icbd.OffsetValues.Select(x => new GH_IFCPointByDistanceExpression(x)));
                // The tag goes to the text output.
                DA.SetData(2, icbd.Tag);
            }
        }
        /// <summary>
        /// Grasshopper ties saved instances to this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{97c04d4c-2682-4b18-8c98-7e24c1fe20de}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_offsetcurvebydistances;
    }
}
