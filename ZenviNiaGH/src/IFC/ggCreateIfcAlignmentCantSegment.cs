/*
 * Two Grasshopper components built around IfcAlignmentCantSegment. ggCreateIfcAlignmentCantSegment
 * builds a cant segment in the database held by belvaFenPriority.Instance from a start distance, a
 * length, the left cants and a predefined type. It then passes the segment to setData and outputs
 * it wrapped in GH_IFCAlignmentCantSegment. ggAlignmentCantSegmentNonProjectedPlane reads such a
 * wrapped segment and a fraction, generates the segment's curve and outputs the perpendicular
 * frame at that fraction of the curve's length.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcAlignmentCantSegment : ggGHComp
    {
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("eae5de22-9856-45ba-993a-f92c51e0304a");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReferentSegments;
            }
        }

        public ggCreateIfcAlignmentCantSegment()
          : base(Versioning.ggPrefix + "\tx_Cant Segment", "Cant Segment", "Cant Segment", prireVik.ModelIfc, prireVik.subPanelGeometricModel)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs 0 to 7 are start distance, length, start cant left, end-left flag, end cant
            // left, end-right flag, start gradient and type. SolveInstance reads them by these
            // indices, so reordering the registrations breaks it.
            int index = pManager.AddNumberParameter("Start Distance", "Start Distance", "Start Distance Along", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Length", "Length", "Length", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Start Cant Left", "Start Cant L", "StartCantLeft", GH_ParamAccess.item);
            pManager.AddBooleanParameter("End Cant Left Given", "End Cant L Given", "EndCantLeftGiven\nTrue: If given, use End Cant Left\nFalse: use previous segment value", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("End Cant Left", "End Cant Left", "End Cant Left", GH_ParamAccess.item);
            pManager.AddBooleanParameter("End Cant Right Given", "End Cant R Given", "EndCantRightGiven\nTrue: If given, use End Cant Right\nFalse: use previous segment value", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Start Gradient", "Start Gradient", "StartGradientIsAhead", GH_ParamAccess.item, true);
            string[] names = Enum.GetNames(typeof(IfcAlignmentCantSegmentTypeEnum));
            // The type input lists the enum names in its description and offers them as named
            // values on parameter 7, with a default of 0.
            pManager.AddIntegerParameter("Type", "Type", "Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager.Param(7) as Param_Integer, names);
            // The two end-cant flags and the start gradient are optional, and the end-left flag
            // also defaults to true.
            pManager.Param(3).Optional = pManager.Param(5).Optional = pManager.Param(6).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Cant2", "Cant2", "IfcAlignmentCantSegment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int iType = 0;
            IfcAlignmentCantSegmentTypeEnum ct = default(IfcAlignmentCantSegmentTypeEnum);
            // If the type read fails, ct keeps the enum's default value.
            if (DA.GetData(7, ref iType))
            {
                try
                {
                    ct = (IfcAlignmentCantSegmentTypeEnum)iType;
                }
                catch (Exception)
                { }
            }
            // Both end cants start as NaN, and only endCantLeft can be overwritten by an input.
            double startDist = 0, length = 0, startCantLeft = 0, startCantRight = 0, endCantLeft = double.NaN, endCantRight = double.NaN;
            bool given = true;
            // No input gives the right cants: the start right cant stays 0 and the end right cant
            // unset.
            if (DA.GetData(0, ref startDist) && DA.GetData(1, ref length) && DA.GetData(2, ref startCantLeft) && DA.GetData(4, ref endCantLeft))
            {
                // Reaching this point needs all four reads above, so End Cant Left must be
                // supplied even when its flag is false. The segment is created with startCantRight
                // at 0 and the type read above.
                IfcAlignmentCantSegment csegment = new IfcAlignmentCantSegment(belvaFenPriority.Instance.Database, startDist, length, startCantLeft, startCantRight) { PredefinedType = ct };
                // A "Given" input that is false leaves its end cant unset (the previous segment's).
                if (DA.GetData(3, ref given) && given)
                    csegment.EndCantLeft = endCantLeft;
                // given is reused from the left flag. Input 5 has no default, so when it is empty
                // the read fails and the right end cant stays unset.
                if (DA.GetData(5, ref given) && given)
                    csegment.EndCantRight = endCantRight;
                setData(csegment);
                DA.SetData(0, new GH_IFCAlignmentCantSegment(csegment));
            }
        }
    }
    public class ggAlignmentCantSegmentNonProjectedPlane : ggGHComp
    {
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("e3792aed-799f-4852-90cf-a28fa6e1d5b3");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReferentSegments;
            }
        }

        public ggAlignmentCantSegmentNonProjectedPlane()
          : base(Versioning.ggPrefix + "\txAlignmentCantSegmentNonProjectedPlane", "NonProjectedCantPln", "NonProjectedCantPln", prireVik.ModelIfc, prireVik.subPanelExample)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is generic and input 1 has no default, and both are needed before any plane
            // is produced.
            int index = pManager.AddGenericParameter("AlignmentCantSegment", "AlignmentCantSegment", "AlignmentCantSegment", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Unit Fraction", "Unit Fraction", "Unit Fraction", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Plane", "NonProjectedCantPlane", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double fraction = 0;
            GH_IFCAlignmentCantSegment t = null;
            if (DA.GetData(0, ref t))
            {
                // The fraction is required for any output: the plane is the segment's curve
                // frame at that fraction of its length.
                if (DA.GetData(1, ref fraction))
                {
                    IfcAlignmentCantSegment seg = t.Value as IfcAlignmentCantSegment;
                    // The curve is generated with options built from the segment's own Database
                    // rather than from the shared instance; a null result skips the output.
                    Curve curve = seg.generateCurveSegment(0).GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(seg.Database), null);
                    double parameter;
                    Plane plane;
                    // NormalizedLengthParameter maps a fraction of arc length to a curve
                    // parameter; for example, 0.25 on a 200-unit curve gives the parameter 50
                    // units along. PerpendicularFrameAt then gives a frame whose normal follows
                    // the tangent there. If any step fails, the output stays empty.
                    if (curve != null && curve.NormalizedLengthParameter(fraction, out parameter) && curve.PerpendicularFrameAt(parameter, out plane))
                        DA.SetData(0, plane);
                }
            }
        }
    }
}
