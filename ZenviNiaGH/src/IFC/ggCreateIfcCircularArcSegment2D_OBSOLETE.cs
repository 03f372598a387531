/*
 * A hidden Grasshopper component that builds an IfcCircularArcSegment2D from a start point, start
 * direction, length, radius and a counter-clockwise flag. The point, direction, length and radius
 * must all be read in turn, and the flag defaults to true. The start point becomes an
 * IfcCartesianPoint in the shared database. The collected step ids are passed to setData, and the
 * arc is output wrapped in GH_IFCCurveSegment2D.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcCircularArcSegment2D_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("0164C9F5-6CB3-4330-9A03-49A1D9D71B89");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReferentSegments;
            }
        }
        public ggCreateIfcCircularArcSegment2D_OBSOLETE()
            : base(Versioning.ggPrefix + "\tx_Circular Arc Segment 2D", "Circular Arc Segment 2D", "Circular Arc Segment 2D", prireVik.ModelIfc, prireVik.subPanelGeometricModel)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Parameter nicknames and descriptions come from HorizontalCurveAxis member names, so
            // renaming those members renames the inputs.
            int index = pManager.AddPointParameter("Start", HorizontalCurveAxis.Start.ToString(), HorizontalCurveAxis.Start.ToString(), GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Start Direction", HorizontalCurveAxis.Direction.ToString(), HorizontalCurveAxis.Direction.ToString() + "\n+ve CounterClockwise; -ve Clockwise", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", HorizontalCurveAxis.Length.ToString(), HorizontalCurveAxis.Length.ToString(), GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", HorizontalCurveAxis.Radius.ToString(), HorizontalCurveAxis.Radius.ToString() + "\n+ve CounterClockwise; -ve Clockwise", GH_ParamAccess.item);
            pManager.AddBooleanParameter("+360", "+360", "IsCCW", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve2D", "Curve2D", "CircularArcSegment2D", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d start = Point3d.Unset;
            // Each nested read must succeed; a failure at any level ends the solve with no output.
            if (DA.GetData(0, ref start))
            {
                double heading = 0;
                if (DA.GetData(1, ref heading))
                {
                    double length = 0, radius = 0;
                    if (DA.GetData(2, ref length) && DA.GetData(3, ref radius))
                    {
                        bool b = true;
                        // The result of this read is ignored, so without input b stays true.
                        DA.GetData(4, ref b);
                        List<int> existing = new List<int>();
                        // Only X and Y of the start point are used, and the heading is divided by
                        // the database's ScaleAngle() before it reaches the arc. The list goes to
                        // the point constructor first, and the arc's StepId is appended once the
                        // arc exists, so the list handed to setData ends with the arc.
                        IfcCircularArcSegment2D arc = new IfcCircularArcSegment2D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, new Point2d(start.X, start.Y), existing), heading / belvaFenPriority.Instance.Database.ScaleAngle(), length, radius, b); existing.Add(arc.StepId);
                        setData(belvaFenPriority.Instance.Database, existing);
                        DA.SetData(0, new GH_IFCCurveSegment2D(arc));
                    }
                }
            }
        }
    }
}
