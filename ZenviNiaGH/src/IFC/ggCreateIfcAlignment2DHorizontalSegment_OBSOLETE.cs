/*
 * A hidden Grasshopper component that wraps a 2D curve segment in an
 * IfcAlignment2DHorizontalSegment and can also set its tangential-continuity flag and its start
 * and end tags. SolveInstance reads the curve first. Only when that read succeeds does it build
 * the segment, copy the three optional inputs onto it, pass it to setData and output it wrapped in
 * GH_IFCAlignment2DHorizontalSegment.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcAlignment2DHorizontalSegment_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("e3536ca2-f394-46c3-a8dd-96076f9ca78b");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReferentSegments;
            }
        }
        public ggCreateIfcAlignment2DHorizontalSegment_OBSOLETE()
            : base(Versioning.ggPrefix + "\tx_2D Horizontal Segment", "2D Horiz Segment", "2D Horizontal Segment", prireVik.ModelIfc, prireVik.subPanelGeometricModel)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddBooleanParameter("Tangential", "Tangential", "TangentialContinuity", GH_ParamAccess.item, false);
            index = pManager.AddTextParameter("StartTag", "StartTag", "StartTag", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("EndTag", "EndTag", "EndTag", GH_ParamAccess.item, "");
            index = pManager.AddGeometryParameter("Curve2D", "Curve2D", "Crv2DSegment", GH_ParamAccess.item);
            // Only the flag and the two tags are optional, so the component can run without them;
            // the curve at index 3 is still required.
            pManager.Param(0).Optional = pManager.Param(1).Optional = pManager.Param(2).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("2DSegment", "2DSegment", "IfcAlignment2DHorizontalSegment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCCurveSegment2D curveSegment = null;
            // Without a curve nothing is built and the output stays empty.
            if (DA.GetData(3, ref curveSegment))
            {
                // The wrapped value goes through an as cast, so a value of any other type reaches
                // the constructor as null.
                IfcAlignment2DHorizontalSegment ihs = new IfcAlignment2DHorizontalSegment(curveSegment.Value as IfcCurveSegment2D);
                bool b = false;
                if (DA.GetData(0, ref b))
                    ihs.TangentialContinuity = b;
                // One string variable serves both tags, and each tag is assigned only when its own
                // GetData call succeeds.
                string s = "";
                if (DA.GetData(1, ref s))
                    ihs.StartTag = s;
                if (DA.GetData(2, ref s))
                    ihs.EndTag = s;
                setData(ihs);
                DA.SetData(0, new GH_IFCAlignment2DHorizontalSegment(ihs));
            }
        }
    }
}
