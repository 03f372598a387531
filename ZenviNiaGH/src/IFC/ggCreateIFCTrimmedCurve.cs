/*
 * Uses an IFC curve as the basis of an IfcTrimmedCurve, sets the curve's two trims and its sense,
 * and outputs it as a GH_IFCCurve. Each trim is first tried as an IFC Cartesian point, then as a
 * number, and then by parsing its text. A trim that fits none of these ends the solve with no
 * output. The trimmed curve is created in the basis curve's own database rather than the shared
 * one. Its output is set before it goes to setData.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCTrimmedCurve : ggGHComp
    {
        public ggCreateIFCTrimmedCurve() : base("ggCreateIFCTrimmedCurve", "TrimmedCurve", "Inserts an IfcBSplineSurface with knots", "prireVik", "Curve")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // GetData must turn this geometry input into a GH_IFCCurve; otherwise the component
            // produces nothing.
            pManager.AddGeometryParameter("BasisCurve", "Basis", "", GH_ParamAccess.item);
            pManager.AddGenericParameter("Trim1", "Trim1", "", GH_ParamAccess.item);
            pManager.AddGenericParameter("Trim2", "Trim2", "", GH_ParamAccess.item);
            // Defaults to true, so when this input is unwired SenseAgreement is still set to true.
            pManager.AddBooleanParameter("SenseAgreement", "Sense", "Sense of the curve", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("TrimmedSurface", "TrimmedSurface", "", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCCurve ghCurve = null;
            if (DA.GetData(0, ref ghCurve))
            {
                Grasshopper.Kernel.Types.IGH_Goo ghPara1 = null, ghPara2 = null;
                bool sense = true;
                IfcCurve basis = (ghCurve as GH_IFCCurve).Value as IfcCurve;
                // Takes the basis curve's database, so the trimmed curve and its basis share one
                // database.
                IfcTrimmedCurve trim = new IfcTrimmedCurve(basis.Database);
                trim.BasisCurve = basis;
                // Trims are set only when both inputs yield values; if either is missing, the
                // curve is still output without trims.
                if (DA.GetData(1, ref ghPara1) && DA.GetData(2, ref ghPara2))
                {
                    double val = 0;
                    // A GH_IFCPoint gives a point trim; any other value is tried as a parameter
                    // number, so 0.5 becomes a parameter trim through CastTo.
                    GH_IFCPoint ghPoint = ghPara1 as GH_IFCPoint;
                    if (ghPoint != null)
                        trim.Trim1 = new IfcTrimmingSelect((ghPoint as GH_IFCPoint).Value as IfcCartesianPoint);
                    else if (ghPara1.CastTo<double>(out val))
                        trim.Trim1 = new IfcTrimmingSelect(val);
                    else if (Double.TryParse(ghPara1.ToString(), out val))
                        trim.Trim1 = new IfcTrimmingSelect(val);
                    else
                    {
                        // A Trim1 that fits no form is reported as a warning, while the same
                        // failure on Trim2 below is an error; both return before any output is
                        // set.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "unable to create IfcPlaneAngleOrLengthMeasure from provided input");
                        return;
                    }
                    // Trim2 follows the same point, cast and parse order as Trim1, reusing val and
                    // ghPoint.
                    ghPoint = ghPara2 as GH_IFCPoint;
                    if (ghPoint != null)
                        trim.Trim2 = new IfcTrimmingSelect((ghPoint as GH_IFCPoint).Value as IfcCartesianPoint);
                    else if (ghPara2.CastTo<double>(out val))
                        trim.Trim2 = new IfcTrimmingSelect(val);
                    else if (Double.TryParse(ghPara2.ToString(), out val))
                        trim.Trim2 = new IfcTrimmingSelect(val);
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "unable to create IfcPlaneAngleOrLengthMeasure from provided input");
                        return;
                    }
                }
                if (DA.GetData(3, ref sense))
                    trim.SenseAgreement = sense;
                DA.SetData(0, new GH_IFCCurve(trim));
                setData(trim);
            }
        }
        public override Guid ComponentGuid => new Guid("F0C2ED82-12B0-4B5A-9AAE-9FE1F9E7C704");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.veo;
    }
}
