/*
 * Grasshopper components that turn a list of curves into an IFC sectioned spine. Each one copies
 * the input curves, may close gaps between them with GGRhino.GapFill at the shared database
 * tolerance, and passes the resulting curves and a banking flag to IfcSectionedSpine. The spine is
 * built against the singleton belvaFenPriority.Instance.Database and fills the integer list l,
 * which is then handed to setData with that database. The hidden second class has no deburr input
 * and always gap-fills.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Visible variant: a list of curves, a banking flag and a deburr flag go in, and one
    /// sectioned-spine geometry comes out.
    /// </summary>
    public class ggCreateIFCSectionedSpine2 : ggGHComp
    {
        public ggCreateIFCSectionedSpine2()
          : base(ao.bla + awn.uzl(350278), awn.uzl(350281), awn.uzl(350289), ao.bkx, ao.blc + awn.uzl(350821))
        {
        }
				
				/// <summary>
				/// Senary places the component in the sixth section of its toolbar panel.
				/// </summary>
				public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(awn.uzl(350737), awn.uzl(350917), awn.uzl(350737), GH_ParamAccess.list);
            // Both boolean inputs default to true, so an unconnected input still yields a value.
            pManager.AddBooleanParameter(awn.uzl(350915), awn.uzl(350925), awn.uzl(350923), GH_ParamAccess.item, true);
            pManager.AddBooleanParameter(awn.uzl(350952), awn.uzl(350963), awn.uzl(350961), GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(350877), awn.uzl(350889), awn.uzl(350877), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_Curve> spine = new List<GH_Curve>();
            GH_Boolean banked = new GH_Boolean(true);
            GH_Boolean deburr = new GH_Boolean(true);

            // Output is produced only when both the curve list and the banking flag are read. The
            // deburr flag is read later on its own, and if that read fails it keeps its initial
            // true.
            if (DA.GetDataList(0, spine) && DA.GetData(1, ref banked))
            {
                List<Curve> parts = new List<Curve>(spine.Count);
                for (int i = 0; i < spine.Count; i++)
                {
                    // A single null entry aborts the whole solve with an error, so no partial
                    // spine is output.
                    if (spine[i] == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(349347));
                        return;
                    }
                    // Works on duplicates, so gap filling and spine construction never act on the
                    // curve instances held by the input parameter.
                    Curve crv = spine[i].Value.DuplicateCurve();
                    parts.Add(crv);
                }
                DA.GetData(2, ref deburr);
                double tol = belvaFenPriority.Instance.Database.Tolerance;
                List<Curve> running = new List<Curve>();
                // With deburr on, GapFill writes a new list into running. With deburr off, the
                // copied curves go through unchanged.
                if (deburr.Value)
                    GGRhino.GapFill(parts, LoftType.Normal, false, tol, out running);
                else
                    running = parts;
                List<int> l = new List<int>();
                // The spine must be constructed before setData runs, because its constructor is
                // what fills l.
                GH_IFCSectionedSpine sectionedSpine = new GH_IFCSectionedSpine(new IfcSectionedSpine(belvaFenPriority.Instance.Database, running, banked.Value, l));
                setData(belvaFenPriority.Instance.Database, l);
                DA.SetData(0, sectionedSpine);
            }
        }
        /// <summary>
        /// The GUID identifies the component in saved definitions, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(350053)); } }
				protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfb; } }
    }

    /// <summary>
    /// Hidden variant with two inputs. It skips the null check and always runs GapFill.
    /// </summary>
    public class ggCreateIFCSectionedSpine2SS_OBSOLETE : ggGHComp
    {
        public ggCreateIFCSectionedSpine2SS_OBSOLETE()
          : base(ao.bla + awn.uzl(349978), awn.uzl(350190), awn.uzl(350195), ao.bkx, ao.blc + awn.uzl(349754))
        {
        }
				/// <summary>
				/// Hidden keeps it off the toolbar, while definitions that already contain it still
				/// resolve by GUID.
				/// </summary>
				public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(awn.uzl(349904), awn.uzl(348516), awn.uzl(349904), GH_ParamAccess.list);
            pManager.AddBooleanParameter(awn.uzl(348429), awn.uzl(348439), awn.uzl(348437), GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(348574), awn.uzl(331369), awn.uzl(348574), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_Curve> spine = new List<GH_Curve>();
            GH_Boolean banked = new GH_Boolean(true);
            if (DA.GetDataList(0, spine) && DA.GetData(1, ref banked))
            {
                List<Curve> parts = new List<Curve>(spine.Count);
                for (int i = 0; i < spine.Count; i++)
                {
                    Curve crv = spine[i].Value.DuplicateCurve();
                    parts.Add(crv);
                }
                double tol = belvaFenPriority.Instance.Database.Tolerance;
                List<Curve> running = new List<Curve>();
                // Gap filling runs unconditionally here, at the database tolerance.
                GGRhino.GapFill(parts, LoftType.Normal, false, tol, out running);

                List<int> l = new List<int>();
                GH_IFCSectionedSpine sectionedSpine = new GH_IFCSectionedSpine(new IfcSectionedSpine(belvaFenPriority.Instance.Database, running, banked.Value, l));
                setData(belvaFenPriority.Instance.Database, l);
                DA.SetData(0, sectionedSpine);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(331279)); } }
				protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfb; } }
    }
}
