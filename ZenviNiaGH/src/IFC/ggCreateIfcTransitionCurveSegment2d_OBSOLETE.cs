/*
 * A hidden Grasshopper component that builds an IfcTransitionCurveSegment2D of clothoid or
 * cubic-parabola type from a start point, direction, length, one radius and two flags. The type is
 * resolved first. Only the two supported types go on to read the geometry inputs, while any other
 * type gives an Invalid Type warning. The Start at Infinity flag decides which end gets the single
 * radius and which gets infinity. The segment's step id then joins the list passed to setData, and
 * the segment is output wrapped in GH_IFCCurveSegment2D.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcTransitionCurveSegment2D_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("FBFBD429-D026-4FF7-9771-4BC8BD3C78BD");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReferentSegments;
            }
        }

        public ggCreateIfcTransitionCurveSegment2D_OBSOLETE()
            : base(Versioning.ggPrefix + "\tx_TransitionCurve Segment 2D", "Transition Segment", "Transition Segment", prireVik.ModelIfc, prireVik.subPanelGeometricModel)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddPointParameter("Start", HorizontalCurveAxis.Start.ToString(), HorizontalCurveAxis.Start.ToString(), GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Direction", HorizontalCurveAxis.Direction.ToString(), HorizontalCurveAxis.Direction.ToString() + "\n+ve CounterClockwise; -ve Clockwise", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Length", HorizontalCurveAxis.Length.ToString(), HorizontalCurveAxis.Length.ToString(), GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", HorizontalCurveAxis.Radius.ToString(), HorizontalCurveAxis.Radius.ToString(), GH_ParamAccess.item);
            pManager.AddBooleanParameter("Start at Infinity", "Infinity", "CurveGeometryHasSingularity", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("+360", "+360", "IsCCW", GH_ParamAccess.item, true);
            string[] names = Enum.GetNames(typeof(IfcTransitionCurveType));
            // The type input is parameter 6; it defaults to 2 and lists the enum names as named
            // values.
            index = pManager.AddIntegerParameter("Type", "Type", "Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2); ggGHBasic.AddNamedValues(pManager.Param(6) as Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("2DTransition", "2DTransition", "TransitionCrv", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int iType = 0;
            // If the type read fails, tc stays CLOTHOIDCURVE.
            IfcTransitionCurveType tc = IfcTransitionCurveType.CLOTHOIDCURVE;
            if (DA.GetData(6, ref iType))
            {
                try
                {
                    tc = (IfcTransitionCurveType)iType;
                }
                catch (Exception)
                { }
            }
            // Only CLOTHOIDCURVE and CUBICPARABOLA reach the builder. Every other value, including
            // an integer with no named member, goes to the warning branch.
            switch (tc)
            {
                case IfcTransitionCurveType.CLOTHOIDCURVE:
                case IfcTransitionCurveType.CUBICPARABOLA:
                    Point3d start = Point3d.Unset;
                    if (DA.GetData(0, ref start))
                    {
                        double heading = 0, length = 0, radius = 0;
                        bool infinitySing = true, ccw = true;
                        // Direction, length and radius are all required, while the two flags below
                        // keep their true defaults when unread.
                        if (DA.GetData(1, ref heading) && DA.GetData(2, ref length) && DA.GetData(3, ref radius))
                        {
                            DA.GetData(4, ref infinitySing);
                            DA.GetData(5, ref ccw);
                            List<int> existing = new List<int>();
                            // With the flag true, the first radius argument is infinity and the
                            // second is the input radius, so a radius of 500 gives infinity then
                            // 500. With the flag false the order flips to 500 then infinity. ccw
                            // fills two consecutive arguments, and the heading is divided by
                            // ScaleAngle().
                            IfcTransitionCurveSegment2D tcs = new IfcTransitionCurveSegment2D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, new Point2d(start.X, start.Y), existing), heading / belvaFenPriority.Instance.Database.ScaleAngle(), length, infinitySing ? double.PositiveInfinity : radius, infinitySing ? radius : double.PositiveInfinity, ccw, ccw, tc); existing.Add(tcs.StepId);
                            setData(belvaFenPriority.Instance.Database, existing);
                            DA.SetData(0, new GH_IFCCurveSegment2D(tcs));
                        }
                    }
                    break;
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Type");
                    break;
            }
        }
    }
}
