/*
 * Assembles an IfcCurveSegment from a transition code, a placement, start and length measures, and
 * a parent curve, and outputs it as a GH_IFCSegment. Inputs are read one after another in nested
 * checks, so the first missing input ends the solve with an empty output. The start and the length
 * must both be IfcCurveMeasureSelect values. The parent curve is read only after both of them
 * pass.
 */
using System;
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurveSegment : ggGHComp
    {
        public ggCreateIFCCurveSegment() : base("ggCreateIFCCurveSegment", "CurveSegment", "Inserts a curve segment", "prireVik", "Curve")
        {
        }
        /// <summary>
        /// Hidden exposure keeps this component off the toolbar panels.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(IfcTransitionCode));
            // AddIntegerParameter returns the index of the new parameter, and the loop below uses
            // it to attach one named value per IfcTransitionCode member.
            int id = pManager.AddIntegerParameter("Transition", "Transition", "Transition" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            foreach (string s in names)
                (pManager[id] as Grasshopper.Kernel.Parameters.Param_Integer).AddNamedValue(s, (int)Enum.Parse(typeof(IfcTransitionCode), s));
            pManager.AddGeometryParameter("Placement", "Placement", "placement of curve in space", GH_ParamAccess.item);
            pManager.AddGenericParameter("SegmentStart", "Start", "", GH_ParamAccess.item);
            pManager.AddGenericParameter("SegmentLength", "Length", "Segment Length", GH_ParamAccess.item);
            pManager.AddGeometryParameter("ParentCurve", "Curve", "Underlying Curve", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Segment", "Segment", "Curve Segment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int tr = 0;
            if (DA.GetData(0, ref tr))
            {
                // Starts as CONTINUOUS; the integer is then cast directly, so its number has to
                // match an IfcTransitionCode value to mean a named code.
                IfcTransitionCode transition = IfcTransitionCode.CONTINUOUS;
                try { transition = (IfcTransitionCode)tr; }
                catch (Exception) { }
                GH_IFCPlacement pl = null;
                if (DA.GetData(1, ref pl))
                {
                    GH_IFCMeasureValue ghStart = null, ghLength = null; ;
                    if (DA.GetData(2, ref ghStart) && DA.GetData(3, ref ghLength))
                    {
                        GH_IFCCurve ghCurve = null;
                        // The as casts give null rather than throwing when a measure is of another
                        // type, and the checks below turn that null into an error message.
                        IfcCurveMeasureSelect start = ghStart.Value as IfcCurveMeasureSelect, length = ghLength.Value as IfcCurveMeasureSelect;
                        if (start == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Segment Start must be Distance (Double) OR Planar Angle (Double)");
                        else if (length == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Segment Length must be Distance (Double) OR Planar Angle (Double)");
                        else if (DA.GetData(4, ref ghCurve))
                        {
                            // Reached only when both measures are valid and the parent curve input
                            // yields a value; a missing curve gives no message.
                            IfcCurveSegment csegment = new IfcCurveSegment(transition, (pl as GH_IFCPlacement).Value as IfcPlacement, start, length, (ghCurve as GH_IFCCurve).Value as IfcCurve);
                            // Here setData is called before the output is set, the reverse of the
                            // order used by the surface components.
                            setData(csegment);
                            DA.SetData(0, new GH_IFCSegment(csegment));
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid => new Guid("ca2b09eb-8d20-4357-a5bf-6899a2411af0");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.veo;
    }
}
