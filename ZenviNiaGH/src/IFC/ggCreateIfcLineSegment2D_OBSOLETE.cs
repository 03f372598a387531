/*
 * A hidden Grasshopper component that builds an IfcLineSegment2D from a start point, a direction
 * and a length, all three required and read in that order. The start point becomes an
 * IfcCartesianPoint in the shared database, and the collected step ids go to setData together with
 * that database. The line is output wrapped in GH_IFCCurveSegment2D.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcLineSegment2D_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("D5C9585A-1C93-446E-AA47-B65DDA545089");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReferentSegments;
            }
        }
        public ggCreateIfcLineSegment2D_OBSOLETE()
            : base(Versioning.ggPrefix + "\tx_Line 2D Segment", "Line 2D Segment", "Line 2D Segment", prireVik.ModelIfc, prireVik.subPanelGeometricModel)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddPointParameter("Start", HorizontalCurveAxis.Start.ToString(), HorizontalCurveAxis.Start.ToString(), GH_ParamAccess.item);
            pManager.AddNumberParameter("Direction", HorizontalCurveAxis.Direction.ToString(), HorizontalCurveAxis.Direction.ToString(), GH_ParamAccess.item);
            // Unlike the other two inputs, Length uses fixed names instead of a
            // HorizontalCurveAxis name.
            pManager.AddNumberParameter("Length", "Length", "Length", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve2D", "Curve2D", "Curve2DSegment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d start = Point3d.Unset;
            // The reads are nested, so a failure at any level ends the solve with no output.
            if (DA.GetData(0, ref start))
            {
                double heading = 0;
                if (DA.GetData(1, ref heading))
                {
                    double length = 0;
                    if (DA.GetData(2, ref length))
                    {
                        List<int> existing = new List<int>();
                        // The start point's Z is dropped and the heading is divided by
                        // ScaleAngle(). The line's StepId is appended to the list after
                        // construction, so setData receives it after any ids the point constructor
                        // may have added.
                        IfcLineSegment2D line = new IfcLineSegment2D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, new Point2d(start.X, start.Y), existing), heading / belvaFenPriority.Instance.Database.ScaleAngle(), length); existing.Add(line.StepId);
                        setData(belvaFenPriority.Instance.Database, existing);
                        DA.SetData(0, new GH_IFCCurveSegment2D(line));
                    }
                }
            }
        }
    }
}
