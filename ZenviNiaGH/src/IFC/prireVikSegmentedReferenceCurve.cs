/*
 * Reads a segmented reference curve entity and outputs its segments, its base curve and, when set,
 * its end point placement. It follows the same steps as the gradient curve reader: gate on
 * insertSucceeded, run the base SolveInstance, fetch the input as GH_IFCSegmentedReferenceCurve,
 * cast out the entity, then write the outputs by index. Segments keep their collection order
 * because Select maps them one to one.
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
    public class prireVikSegmentedReferenceCurve : prireVikImportComponent
    {
        public prireVikSegmentedReferenceCurve() : base("prireVikSegmentedReferenceCurve", "prireVikSegmentedReferenceCurve", "retrieve data from ifc segemented reference curve", "prireVik", ggLocalisation.RemoveAccents("IFCGéométrie & Topologie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            int idx = pManager.AddGeometryParameter("Segments", "Segments", "Segments", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Baseline", "Baseline", "Baseline", GH_ParamAccess.item);
            pManager.AddGeometryParameter("EndPoint", "EndPoint", "EndPoint", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCSegmentedReferenceCurve gh = null;
            if (DA.GetData(0, ref gh))
            {
                IfcSegmentedReferenceCurve sc = (IfcSegmentedReferenceCurve)gh.Value;
                if (sc != null)
                {
                    DA.SetDataList(0, sc.Segments.Select(x => GH_IFCSegment.makeGoo(x)));
                    // BaseCurve is passed through GH_IFCCurve.convert, and whatever that returns
                    // is written without a check, so the Baseline output depends entirely on that
                    // conversion.
                    DA.SetData(1, GH_IFCCurve.convert(sc.BaseCurve));
                    // A null EndPoint leaves output 2 unset, so downstream components see no data
                    // there rather than an empty placement.
                    if (sc.EndPoint != null)
                        DA.SetData(2, new GH_IFCPlacement(sc.EndPoint));
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this Guid. Each reader in
        /// the group has its own Guid, and changing one breaks the loading of existing files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e0e8c50f-1c77-41ec-88c5-c41f192d9bb6"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.veo;
    }
}
