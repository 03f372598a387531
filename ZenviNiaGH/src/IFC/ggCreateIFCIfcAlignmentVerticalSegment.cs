/*
 * Builds an IfcAlignmentVerticalSegment from start and end heights, a length and a segment type,
 * deriving the gradients the entity stores. SolveInstance reads the required inputs, rejects
 * databases older than IFC4, and then branches. A constant-gradient segment gets one gradient from
 * the height change over the length. Any other type needs a radius to split that average into
 * start and end gradients and, except for clothoids, a radius of curvature from the End Radius
 * input. Tags are applied last, then the segment goes to setData and the output. Problems become
 * runtime messages: some stop the solve, others leave the segment in place.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCIfcAlignmentVerticalSegment : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignmentVerticalSegment()
          : base(ggGHMenuTab.ggMenuIFC + "Alignment", "Vertical Segment", "Create IfcAlignmentVerticalSegment", IfcKey, IfcKey + ComponentVersion) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Alignment Horizontal", "HAlign", "IFC Alignment Horizontal", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Along", "DAlong", "Distance Along offset position", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "Height", "Height at the beginning of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "Length", "Length of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Height", "End Height", "Height at the end of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "Radius", "Radius of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Radius", "End Radius", "Radius at the end of the segment", GH_ParamAccess.item);
            string[] s = Enum.GetNames(typeof(IfcAlignmentVerticalSegmentTypeEnum));
            pManager.AddIntegerParameter("Segment Type", "Type", "IfcAlignmentVerticalSegmentTypeEnum : " + ggGHBasic.ListPaths(s), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager.Param(7) as Grasshopper.Kernel.Parameters.Param_Integer, s);
            pManager.AddTextParameter("Start Tag", "StartTag", "Start Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("End Tag", "EndTag", "End Tag", GH_ParamAccess.item, "");

            // Radius and End Radius are optional because only curved types need them, and
            // SolveInstance enforces that itself.
            pManager[5].Optional = pManager[6].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcAlignmentSegment", "Segment", "IfcAlignmentSegment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // radius starts as NaN and is reused for both the Radius and End Radius inputs.
                // eps, obtained by converting 1e-5 through the document tolerance helper, is the
                // tolerance for every comparison below.
                double distAlong = 0, startHeight = 0, length = 0, endHeight = 0, radius = double.NaN, eps = GGRhinoUtil.ggDocumentUtils.ConvertToDocumentTol(1e-5);
                GH_IFCEntity ghDbEnt = null;
                if (!DA.GetData(0,ref ghDbEnt) || !DA.GetData(1, ref distAlong) || !DA.GetData(2, ref startHeight))
                    return;
                if (ghDbEnt.Value.Database.Release < ReleaseVersion.IFC4)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Alignment Vertical Segment arguemnt only supported for IFC4+");
                    return;
                }
                // With no type input the segment is CONSTANTGRADIENT. Integer input is cast
                // straight to the enum.
                IfcAlignmentVerticalSegmentTypeEnum t = IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT;
                int i = 0;
                if (DA.GetData(7, ref i))
                {
                    try
                    {
                        t = (IfcAlignmentVerticalSegmentTypeEnum)i;
                    }
                    catch { }
                }
                if (!DA.GetData(3, ref length) || !DA.GetData(4, ref endHeight))
                    return;

                IfcAlignmentVerticalSegment main = null;
                if (t == IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT)
                {
                    // The gradient is the height change over the length; heights 10 to 12 over 100
                    // give 0.02. A zero length gives a non-finite gradient, because double
                    // division does not throw.
                    main = new IfcAlignmentVerticalSegment(ghDbEnt.Value.Database, distAlong, length, startHeight, (endHeight - startHeight) / length);
                    // In this branch, checks on inputs 5 and 6 only add error messages. The
                    // segment is still built and output.
                    if (DA.GetData(5, ref radius))
                    {
                        if (Math.Abs(endHeight - radius) > eps)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Constant Gradient requires same height at beginning and end of segment " + main.ToString());
                    }
                    if (DA.GetData(6, ref radius))
                    {
                        if (Math.Abs(radius) > eps)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Constant Gradient requires infinite radius of curvature " + main.ToString());
                    }
                }
                else
                {
                    if (DA.GetData(5, ref radius))
                    {
                        // Equal start and end heights, within eps, are rejected for curved types
                        // before any segment is built.
                        if (Math.Abs(endHeight - startHeight) < eps)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Height at end of segment must differ from Height at beginning if not constant gradient " + endHeight + " " + startHeight);
                            return;
                        }
                        // The gradients that reach the end height over the length with this radius.
                        main = new IfcAlignmentVerticalSegment(ghDbEnt.Value.Database, distAlong, length, startHeight, (endHeight - startHeight) / length - length / radius / 2, (endHeight - startHeight) / length + length / radius / 2, t);
                        // Clothoids skip the radius-of-curvature step and are output with only the
                        // two gradients.
                        if (t != IfcAlignmentVerticalSegmentTypeEnum.CLOTHOID)
                        {
                            // End Radius is read into the same variable, so from here on it
                            // replaces the radius used for the gradients above.
                            if (DA.GetData(6, ref radius))
                            {
                                // A radius within eps of zero stands for an infinite radius and is
                                // rejected. The segment still goes to setData, but nothing is
                                // written to the output.
                                if (Math.Abs(radius) < eps)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ifc Alignment Vertical Segment cannot have infinite radius " + main.ToString());
                                    setData(main);
                                    return;
                                }
                                main.RadiusOfCurvature = radius;
                                // The sign is flipped for a positive radius on a rising segment or
                                // a negative radius on a falling one, and each flip adds a
                                // warning. All other combinations keep the value as given.
                                if (radius > 0 && endHeight > startHeight)
                                {
                                    main.RadiusOfCurvature = radius * -1;
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Radius of curvature changed to negative to indicate concave " + main.ToString());
                                }
                                else if (endHeight < startHeight && radius < 0)
                                {
                                    main.RadiusOfCurvature = radius * -1;
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Radius of curvature changed to negative to indicate convex " + main.ToString());
                                }
                            }
                            else
                            {
                                // Without an End Radius, non-clothoid curved types stop with an
                                // error after the segment has already been passed to setData.
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Radius of curvature required for " + t.ToString() + " " + main.ToString());
                                setData(main);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A curved type with no Radius input ends here before any segment exists,
                        // so setData is never reached.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "For IfcAlignmentVerticalSegmentTypeEnum : " + t.ToString() + " radius required " + distAlong.ToString());
                        return;
                    }
                }
                string s = "";
                // An empty tag leaves the segment's tag untouched, and s is shared by both tag
                // reads.
                if (DA.GetData(8, ref s))
                {
                    if (!string.IsNullOrEmpty(s))
                        main.StartTag = s;
                }
                if (DA.GetData(9, ref s))
                {
                    if (!string.IsNullOrEmpty(s))
                        main.EndTag = s;
                }

                // Only a segment that passed every stopping check above reaches setData and the
                // output here.
                setData(main);
                DA.SetData(0, new GH_IFCAlignmentVerticalSegment(main));
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to Create IfcAlignmentVerticalSegment : " + e.Message + e.StackTrace); }
        }

        /// <summary>
        /// Saved Grasshopper definitions find this component by this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("16d66dd8-db1e-44c0-a42c-e890f4ce6ea0"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
    }
}
