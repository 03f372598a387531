/*
 * Reads a gradient curve entity and outputs its segments, its base curve and, when present, its
 * end point. Segments are wrapped one by one through GH_IFCSegment.makeGoo, and the base curve
 * goes through GH_IFCCurve.convert. The end point is wrapped as a GH_IFCPlacement. Nothing happens
 * unless insertSucceeded is true, and the base SolveInstance runs before the input is read.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikGradientCurve : prireVikImportComponent
    {
        public prireVikGradientCurve() : base("prireVikGradientCurve", "prireVikGradientCurve", "retrieve data from ifc segemented curve", "prireVik", ggLocalisation.RemoveAccents("IFCGéométrie & Topologie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            int idx = pManager.AddGeometryParameter("Segments", "Segments", "Segments", GH_ParamAccess.list);
            // Output indices follow registration order, with 0 as Segments, 1 as Baseline and 2 as
            // EndPoint, and SolveInstance relies on that order when it writes by index.
            pManager.AddGeometryParameter("Baseline", "Baseline", "Baseline", GH_ParamAccess.item);
            pManager.AddGeometryParameter("EndPoint", "EndPoint", "EndPoint", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCGradientCurve gh = null;
            if (DA.GetData(0, ref gh))
            {
                IfcGradientCurve gc = (IfcGradientCurve)gh.Value;
                if (gc != null)
                {
                    DA.SetDataList(0, gc.Segments.Select(x => GH_IFCSegment.makeGoo(x)));
                    DA.SetData(1, GH_IFCCurve.convert(gc.BaseCurve));
                    // When EndPoint is null, output 2 is left unset instead of receiving a
                    // placement wrapped around null.
                    if (gc.EndPoint != null)
                        DA.SetData(2, new GH_IFCPlacement(gc.EndPoint));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("5d618926-6ca6-4bfc-82e4-f0063a8a4a65"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.veo;
    }
}
