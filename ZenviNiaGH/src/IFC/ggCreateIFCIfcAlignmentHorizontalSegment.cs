/*
 * Builds one IFC4X3 horizontal alignment segment from several inputs and outputs it as a
 * Grasshopper geometry item. The inputs are a parent IFC entity, a plan start point, a direction
 * vector, a length, a radius and a segment type. SolveInstance reads the inputs by their
 * registration index and stops quietly unless all six required values arrive. It refuses databases
 * older than IFC4X3_RC3, then creates a start point and the segment in the parent's database. The
 * step ids of both new entities go to setData together with that database, and the optional start
 * and end tags are set only when non-empty.
 */
using ZenviNia.Ifc;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using GH_IO.Serialization;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCIfcAlignmentHorizontalSegment : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignmentHorizontalSegment() : base("Create IfcAlignmentHorizontalSegment", "ALIGNHZS", "Create a IfcAlignmentHorizontalSegment", belvaFenPriority.Instance.ModuleIdIFC4_3, belvaFenPriority.Instance.ModuleName + "|Alignment") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {


            // SolveInstance and the Optional and named-value settings below all address inputs by
            // index 0 to 8 in this order, so inserting or reordering an input means updating every
            // one of those indexes.
            pManager.AddGenericParameter("ParentCurve", "IfcCurve", "The parent IfcCurve the horizontal segment extends", GH_ParamAccess.item);
            pManager.AddPointParameter("Start Point", "Start", "Start Point of the Segment", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "Direction", "Direction of the Segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Distance Along", "Distance", "Along the parent Curve", GH_ParamAccess.item);
            pManager.AddNumberParameter("Horizontal Length", "Length", "Length of the horizontal component", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Radius", "StartRadius", "Cyrvature at start point. If the radius is anticlockwise the curvature is positive", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(IfcAlignmentHorizontalSegmentTypeEnum));
            // The default 0 is cast straight to the enum in SolveInstance, so it selects whichever
            // member has the value 0.
            pManager.AddIntegerParameter(typeof(IfcAlignmentHorizontalSegmentTypeEnum).Name, "Type", "Cannot be cubic. " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues((pManager[6] as Param_Integer), names);
            pManager.AddTextParameter("Start Tag", "StartTag", "User-defined tag value that may be used to label the start point location", GH_ParamAccess.item, "");
            pManager.AddTextParameter("End Tag", "EndTag", "User-defined tag value that may be used to label the end point location", GH_ParamAccess.item, "");
            // Only the two tags are optional, and each already defaults to an empty string, which
            // SolveInstance treats as no tag.
            pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Segment", "Segment", "Geometry as IfcAlignmentHorizontalSegment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCEntity parent = null;
                Point3d pt = Point3d.Unset;
                Vector3d direction = Vector3d.XAxis;
                double start = 0, length = 0, radius = 0;
                // All six required reads must succeed; if any one fails, the method ends with no
                // output and raises no runtime message of its own.
                if (DA.GetData(0, ref parent) && DA.GetData(1, ref pt) && DA.GetData(2, ref direction) && DA.GetData(3, ref start) && DA.GetData(4, ref length) && DA.GetData(5, ref radius))
                {
                    IfcAlignmentHorizontalSegmentTypeEnum type = IfcAlignmentHorizontalSegmentTypeEnum.LINE;
                    Int32 ty = 0;
                    // When the type input gives no data, LINE stays the segment type.
                    if (DA.GetData(6, ref ty))
                    {
                        try
                        { type = (IfcAlignmentHorizontalSegmentTypeEnum)ty; }
                        catch { }
                    }
                    // The new entities go into the parent entity's own database; a parent whose
                    // Value is null throws here and is reported by the outer catch as an error
                    // message.
                    DatabaseIfc db = parent.Value.Database;
                    // This check comes before any entity is created, so an older schema leaves the
                    // database unchanged.
                    if (db.Release < ReleaseVersion.IFC4X3_RC3)
                    { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Not implemented in Schema"); return; }
                    double angle = IfcAlignmentHorizontalSegment.DirectionFromTangent(direction);
                    // Only X and Y are used, so the start is a 2D plan point and the Z of the
                    // input point is dropped.
                    IfcCartesianPoint startpoint = new IfcCartesianPoint(db, pt.X, pt.Y);
                    List<int> ids = new List<int>();
                    ids.Add(startpoint.StepId);
                    // The segment takes its start and end radius, then its length; an IFC4X3 segment
                    // holds no distance along, which its place in the layout gives.
                    IfcAlignmentHorizontalSegment seg = new IfcAlignmentHorizontalSegment(startpoint, angle, radius, radius, length, type);
                    ids.Add(seg.StepId);
                    string tag = "";
                    // One tag variable serves both reads; an empty string, such as the default,
                    // leaves that tag unset on the segment.
                    if (DA.GetData(7, ref tag) && !string.IsNullOrEmpty(tag))
                        seg.StartTag = tag;
                    if (DA.GetData(8, ref tag) && !string.IsNullOrEmpty(tag))
                        seg.EndTag = tag;
                    setData(seg.Database, ids);
                    DA.SetData(0, new GH_IFCAlignmentHorizontalSegment(seg));
                }
            }
            catch (Exception ex)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "SolveInstance Exception:" + ex.Message + ex.StackTrace); }
        }
        /// <summary>
        /// Grasshopper identifies saved instances of this component by this Guid, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("4461e186-7f94-4a0a-95ab-8fb1c2e95f41"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
    }
}
