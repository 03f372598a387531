/*
 * Three Grasshopper components build IFC alignment entities: a horizontal alignment from
 * ready-made horizontal segments, a horizontal alignment from a Rhino curve, and a vertical
 * alignment from a polyline laid over an existing horizontal alignment. The two horizontal
 * components stop with an error when the target database's release is older than IFC4X3_RC3. Each
 * SolveInstance reads name, description, guid and object type text and creates the alignment
 * entity first. It then collects the step id of each entity it creates into a list, which goes to
 * setData with the database both after success and in the inner catch. Outputs are the alignment
 * and its segments wrapped as linear elements, and the curve-based components also output each
 * segment's design parameters.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Linq;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Builds a horizontal alignment by wrapping each incoming horizontal segment in an
    /// IfcAlignmentSegment, then appends a zero-length closing segment at the end of the last one.
    /// </summary>
    public class ggCreateIFCIfcAlignmentHorizontal : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignmentHorizontal() : base("Alignment Horizontal", "AlignmentHorz", "Create IfcAlignmentHorizontal", CategoryName.IGH(), "XXGeometry") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter(Messages.AlignmentHorzNameSegmentsName, Messages.AlignmentHorzNameName, Messages.AlignmentHorzNameDescription, GH_ParamAccess.item);
            index = pManager.AddTextParameter(Messages.AlignmentHorzDescriptionName, Messages.AlignmentHorzDescriptionName, Messages.AlignmentHorzDescriptionDescription, GH_ParamAccess.item, "");
            index = pManager.AddTextParameter(Messages.AlignmentHorzGuidName, Messages.AlignmentHorzGuidName, Messages.AlignmentHorzGuidDescription, GH_ParamAccess.item);
            pManager.AddTextParameter(Messages.AlignmentHorzObjecttypeName, Messages.AlignmentHorzObjecttypeName, Messages.AlignmentHorzObjecttypeDescription, GH_ParamAccess.item);
            index = pManager.AddGenericParameter(Messages.AlignmentHorzParameterSegmentsName, Messages.AlignmentHorzParameterSegmentsName, Messages.AlignmentHorzParameterSegmentsDescription, GH_ParamAccess.list);
            // Guid, object type and the segment list (indices 2 to 4) may be left empty; name is
            // required and description falls back to an empty string.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Messages.AlignmentsName, Messages.AlignmentsName, Messages.AlignmentsDescription, GH_ParamAccess.item);
            pManager.AddGeometryParameter(Messages.AlignmentSegmentsName, Messages.AlignmentSegmentsName, Messages.AlignmentSegmentsDescription, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCAlignmentHorizontalSegment> segments = new List<GH_IFCAlignmentHorizontalSegment>();
                // Nothing is created or output when the segment list is missing or empty.
                if (DA.GetDataList(4, segments) && segments.Count > 0)
                {
                    // The new alignment and every segment wrapper are created in the database that
                    // owns the first segment, so that database's release and tolerance govern the
                    // checks below.
                    DatabaseIfc db = segments.First().Value.Database;
                    // Checked before any entity is created, so an old release returns with only
                    // the version error and no outputs.
                    if (db.Release < ReleaseVersion.IFC4X3_RC3)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.ErrorVersion);
                        return;
                    }
                    // Optional text inputs left unset keep these empty strings; the guid text is
                    // turned into the entity guid by getGuid.
                    string name = "", description = "", guid = "", objectType = "";
                    DA.GetData(0, ref name);
                    DA.GetData(1, ref description);
                    DA.GetData(2, ref guid);
                    DA.GetData(3, ref objectType);
                    // Step ids of the entities created here, in creation order, starting with the
                    // alignment itself.
                    List<int> entities = new List<int>();
                    IfcAlignmentHorizontal alignment = new IfcAlignmentHorizontal(db) { Name = name, Description = description, Guid = getGuid(guid), ObjectType = objectType };
                    entities.Add(alignment.StepId);
                    try
                    {
                        // Linear-element wrappers for output 1: one per input segment, plus the
                        // closing segment when one is added.
                        List<GH_IFCLinearElement> da = new List<GH_IFCLinearElement>();
                        foreach (IfcAlignmentHorizontalSegment seg in segments.Select(x=>x.Value as IfcAlignmentHorizontalSegment))
                        {
                            // Segments are wrapped in input order, and the closing segment below
                            // is derived from the last one, so the list is expected to run from
                            // the start of the alignment to its end.
                            IfcAlignmentSegment iseg = new IfcAlignmentSegment(alignment, seg);
                            da.Add(new GH_IFCLinearElement(iseg));
                            entities.Add(iseg.StepId);
                        }
                        // The closing segment continues from where this last input segment ends.
                        IfcAlignmentHorizontalSegment last = segments.Last().Value as IfcAlignmentHorizontalSegment;
                        // A last segment whose length is within the database tolerance of zero
                        // gets no closing segment.
                        if (Math.Abs(last.SegmentLength) > db.Tolerance)
                        {
                            // The plane at the segment's full length gives the end point as its
                            // origin and the end tangent as its X axis.
                            Plane plane = last.PlaneAtLength(last.SegmentLength, db.Tolerance);
                            IfcCartesianPoint point = new IfcCartesianPoint(db, plane.OriginX, plane.OriginY);
                            // The end tangent is converted into the direction value the segment
                            // constructor takes.
                            double direction = IfcAlignmentHorizontalSegment.DirectionFromTangent(plane.XAxis);
                            entities.Add(point.StepId);
                            // Closing type: an arc keeps CIRCULARARC, and a clothoid whose end
                            // radius exceeds tolerance also becomes CIRCULARARC (a clothoid easing
                            // into radius 500 gives a zero-length arc of radius 500); anything
                            // else, including a clothoid ending at radius 0, becomes LINE.
                            IfcAlignmentHorizontalSegmentTypeEnum type = IfcAlignmentHorizontalSegmentTypeEnum.LINE;
                            if (last.PredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC)
                                type = IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC;
                            else if (last.PredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.CLOTHOID && Math.Abs(last.EndRadiusOfCurvature) > db.Tolerance)
                                type = IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC;
                            // Zero length, with start and end radius both equal to the last
                            // segment's end radius, so the segment records the end point, heading
                            // and curvature without adding length.
                            IfcAlignmentHorizontalSegment seg = new IfcAlignmentHorizontalSegment(point, direction, last.EndRadiusOfCurvature, last.EndRadiusOfCurvature, 0, type);
                            // Unlike the input segments, this design-parameter segment is new
                            // here, so its own step id is collected as well as its wrapper's.
                            entities.Add(seg.StepId);
                            IfcAlignmentSegment iseg = new IfcAlignmentSegment(alignment, seg);
                            da.Add(new GH_IFCLinearElement(iseg));
                            entities.Add(iseg.StepId);
                        }
                        // The alignment and segment outputs are set only once every segment has
                        // been built.
                        setData(alignment.Database, entities);
                        DA.SetData(0, new GH_IFCAlignmentHorizontal(alignment));
                        DA.SetDataList(1, da);
                    }
                    catch (Exception e)
                    {
                        // No outputs are set on failure, but the ids gathered up to the throw are
                        // still handed to setData.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                        setData(alignment.Database, entities);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown outside the inner try, such as while reading inputs, and
                // reports it with a prefix and the stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.ErrorPrefix + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Grasshopper identifies the component by this value in saved definitions, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("15b67f0d-17bc-42f8-9ddb-7bf4a325653b");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.CreateIfcAlignment;
    }

    /// <summary>
    /// Builds a horizontal alignment from a Rhino curve, leaving the split into segments to
    /// createIncline.
    /// </summary>
    public class ggCreateIFCIfcAlignmentHorizontalCurve : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignmentHorizontalCurve() : base("Alignment Horizontal from Curve", "AlignmentCurve", "Create IfcAlignmentHorizontal from a Curve", CategoryName.IGH(), "XXGeometry") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter(Messages.AlignmentHorzFromCurveReferentName, Messages.AlignmentHorzFromCurveReferentName, Messages.AlignmentHorzFromCurveReferentDescription, GH_ParamAccess.item);
            index = pManager.AddTextParameter(Messages.AlignmentHorzFromCurveNameName, Messages.AlignmentHorzFromCurveNameName, Messages.AlignmentHorzFromCurveNameDescription, GH_ParamAccess.item);
            index = pManager.AddTextParameter(Messages.AlignmentHorzFromCurveDescriptionName, Messages.AlignmentHorzFromCurveDescriptionName, Messages.AlignmentHorzFromCurveDescriptionDescription, GH_ParamAccess.item, "");
            index = pManager.AddTextParameter(Messages.AlignmentHorzFromCurveGuidName, Messages.AlignmentHorzFromCurveGuidName, Messages.AlignmentHorzFromCurveGuidDescription, GH_ParamAccess.item);
            pManager.AddTextParameter(Messages.AlignmentHorzFromCurveObjecttypeName, Messages.AlignmentHorzFromCurveObjecttypeName, Messages.AlignmentHorzFromCurveObjecttypeDescription, GH_ParamAccess.item);
            pManager.AddCurveParameter(Messages.AlignmentHorzFromCurveCurveName, Messages.AlignmentHorzFromCurveCurveName, Messages.AlignmentHorzFromCurveCurveDescription, GH_ParamAccess.item);
            // Description, guid and object type (indices 2 to 4) are optional; the referent, the
            // name and the curve are required.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Messages.AlignmentHorzFromCurveAlignmentName, Messages.AlignmentHorzFromCurveAlignmentName, Messages.AlignmentHorzFromCurveAlignmentDescription, GH_ParamAccess.item);
            pManager.AddGeometryParameter(Messages.AlignmentHorzFromCurveSegmentsName, Messages.AlignmentHorzFromCurveSegmentsName, Messages.AlignmentHorzFromCurveSegmentsDescription, GH_ParamAccess.list);
            // Output 2 lists each segment's design parameters, in the same order as the linear
            // elements in output 1.
            pManager.AddGeometryParameter(Messages.AlignmentHorzFromCurveSegmentsName, Messages.AlignmentHorzFromCurveSegmentsName, Messages.AlignmentHorzFromCurveSegmentsDescription, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // The referent is read only for the database that the new alignment is created in.
                GH_IFCEntity baseIfc = null;
                if (!DA.GetData(0, ref baseIfc))
                    return;
                DatabaseIfc db = baseIfc.Value.Database;
                if (db.Release < ReleaseVersion.IFC4X3_RC3)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.ErrorVersion);
                    return;
                }
                string name = "", description = "", guid = "", objectType = "";
                DA.GetData(1, ref name);
                DA.GetData(2, ref description);
                DA.GetData(3, ref guid);
                DA.GetData(4, ref objectType);
                List<int> entities = new List<int>();
                IfcAlignmentHorizontal alignment = new IfcAlignmentHorizontal(db) { Name = name, Description = description, Guid = getGuid(guid), ObjectType = objectType };
                entities.Add(alignment.StepId);
                // Fitting tolerance: the active Rhino document's absolute tolerance, or 0.0001
                // when no document is open.
                double tolerance = (Rhino.RhinoDoc.ActiveDoc == null) ? 0.0001 : Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
                Curve spine = null;
                // Without a curve, the alignment entity is already created but no output is set
                // and setData is not called.
                if (DA.GetData(5, ref spine))
                {
                    try
                    {
                        // The returned segments feed both segment outputs, and each one's
                        // DesignParameters is cast to a horizontal segment for output 2.
                        List<IfcAlignmentSegment> ents = alignment.createIncline(spine, tolerance, entities);

                        setData(alignment.Database, entities);
                        DA.SetData(0, new GH_IFCAlignmentHorizontal(alignment));
                        DA.SetDataList(1, ents.ConvertAll(x => new GH_IFCLinearElement(x)));
                        DA.SetDataList(2, ents.ConvertAll(x => new GH_IFCAlignmentHorizontalSegment(x.DesignParameters as IfcAlignmentHorizontalSegment)));
                    }
                    catch (Exception e)
                    {
                        // As in the segment-based component, a failure sets no outputs but still
                        // passes the ids collected so far to setData.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                        setData(alignment.Database, entities);
                    }
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.ErrorPrefix + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Fixed identifier for saved definitions; changing it detaches existing instances.
        /// </summary>
        public override Guid ComponentGuid => new Guid("14c71d59-3757-4732-81d6-8f7c4057c40c");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.CreateIfcAlignment;
    }

    /// <summary>
    /// Builds a vertical alignment over an existing horizontal alignment from a curve that reduces
    /// to a polyline, limited by a maximum cant and a maximum slope angle.
    /// </summary>
    public class ggCreateIFCIfcAlignmentVerticalCurveSegments : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignmentVerticalCurveSegments() : base("Alignment Vertical from Curve", "AlignmentCurv", "Create IfcAlignmentVertical from Curve", CategoryName.IGH(), "XXGeometry") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Whether the slope input is in degrees; refreshed before each solution and read in
        /// SolveInstance.
        /// </summary>
        private bool degreeMode = false;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter(Messages.AlignmentVertFromCurveReferentName, Messages.AlignmentVertFromCurveReferentName, Messages.AlignmentVertFromCurveReferentDescription, GH_ParamAccess.item);
            index = pManager.AddTextParameter(Messages.AlignmentVertFromCurveNameName, Messages.AlignmentVertFromCurveNameName, Messages.AlignmentVertFromCurveNameDescription, GH_ParamAccess.item);
            index = pManager.AddTextParameter(Messages.AlignmentVertFromCurveDescriptionName, Messages.AlignmentVertFromCurveDescriptionName, Messages.AlignmentVertFromCurveDescriptionDescription, GH_ParamAccess.item, "");
            index = pManager.AddTextParameter(Messages.AlignmentVertFromCurveGuidName, Messages.AlignmentVertFromCurveGuidName, Messages.AlignmentVertFromCurveGuidDescription, GH_ParamAccess.item);
            pManager.AddTextParameter(Messages.AlignmentVertFromCurveObjecttypeName, Messages.AlignmentVertFromCurveObjecttypeName, Messages.AlignmentVertFromCurveObjecttypeDescription, GH_ParamAccess.item);
            pManager.AddCurveParameter(Messages.AlignmentVertFromCurveCurveName, Messages.AlignmentVertFromCurveCurveName, Messages.AlignmentVertFromCurveCurveDescription, GH_ParamAccess.item);
            pManager.AddNumberParameter(Messages.AlignmentVertFromCurveMaxCantName, Messages.AlignmentVertFromCurveMaxCantName, Messages.AlignmentVertFromCurveMaxCantDescription, GH_ParamAccess.item);
            pManager.AddAngleParameter(Messages.AlignmentVertFromCurveMaxSlopeName, Messages.AlignmentVertFromCurveMaxSlopeName, Messages.AlignmentVertFromCurveMaxSlopeDescription, GH_ParamAccess.item);
            // Only description, guid and object type are optional; the max cant and max slope
            // inputs must be supplied.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Messages.AlignmentVertFromCurveAlignmentName, Messages.AlignmentVertFromCurveAlignmentName, Messages.AlignmentVertFromCurveAlignmentDescription, GH_ParamAccess.item);
            pManager.AddGeometryParameter(Messages.AlignmentVertFromCurveSegmentsName, Messages.AlignmentVertFromCurveSegmentsName, Messages.AlignmentVertFromCurveSegmentsDescription, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Messages.AlignmentVertFromCurveSegmentsName, Messages.AlignmentVertFromCurveSegmentsName, Messages.AlignmentVertFromCurveSegmentsDescription, GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            // Reset first, so that if input 7 is not a number parameter the slope is taken as
            // radians.
            degreeMode = false;
            // Input 7 is the max slope angle, whose UseDegrees flag the user can switch on the
            // parameter.
            Grasshopper.Kernel.Parameters.Param_Number unit = Params.Input[7] as Grasshopper.Kernel.Parameters.Param_Number;
            if (unit != null)
                degreeMode = unit.UseDegrees;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCAlignmentHorizontal baseIfc = null;
                if (!DA.GetData(0, ref baseIfc))
                    return;
                // The vertical alignment is built against this horizontal alignment, and every new
                // entity goes into its database.
                IfcAlignmentHorizontal alignment = (baseIfc as GH_IFCAlignmentHorizontal).Value as IfcAlignmentHorizontal;
                DatabaseIfc db = alignment.Database;

                string name = "", description = "", guid = "", objectType = "";
                DA.GetData(1, ref name);
                DA.GetData(2, ref description);
                DA.GetData(3, ref guid);
                DA.GetData(4, ref objectType);
                Curve spine = null;
                if (DA.GetData(5, ref spine))
                {
                    Polyline points;
                    // Polylines are used as they are; a curve that is linear but not a polyline is
                    // reduced to its two end points, for example a line from (0,10,0) to
                    // (100,12,0) gives a two-point polyline; any other curve is rejected.
                    if (!spine.TryGetPolyline(out points))
                    {
                        if (spine.IsLinear())
                        {
                            points = new Polyline();
                            points.Add(spine.PointAtStart);
                            points.Add(spine.PointAtEnd);
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.AlignmentVertFromCurveErrorPolyline);
                            return;
                        }
                    }
                    if (points == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.AlignmentVertFromCurveErrorPolyline + (alignment == null ? "" : alignment.Name));
                        return;
                    }
                    List<int> entities = new List<int>();
                    // Filled by CreateFromPolyLinePoints and appended to error messages when it is
                    // not empty.
                    string message = "";
                    try
                    {
                        IfcAlignmentVertical aligmax = new IfcAlignmentVertical(db) { Name = name, Description = description, Guid = getGuid(guid), ObjectType = objectType };
                        entities.Add(aligmax.StepId);

                        // Values kept if the inputs yield nothing: a cant of 0.001 and a slope of
                        // π/180 radians, which is one degree.
                        double maxCant = 1e-3, maxSlope = Math.PI / 180;
                        DA.GetData(6, ref maxCant);
                        DA.GetData(7, ref maxSlope);
                        // In degree mode the slope arrives in degrees, so an input of 2 becomes
                        // about 0.0349 radians.
                        if (degreeMode)
                            maxSlope = Rhino.RhinoMath.ToRadians(maxSlope);
                        // The arguments go in the order cant limit, database tolerance, slope
                        // limit.
                        IfcRepresentationItem.GeometryGenerateOptions generateOptions = new IfcRepresentationItem.GeometryGenerateOptions(maxCant, aligmax.Database.Tolerance, maxSlope);

                        // A null result means the build failed, and message may then hold the
                        // reason.
                        List<IfcAlignmentSegment> segs = aligmax.CreateFromPolyLinePoints(alignment, points, generateOptions, null, ref message, entities);
                        if (segs == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.AlignmentVertFromCurveErrorFail + (string.IsNullOrEmpty(message) ? "" : System.Environment.NewLine + message));
                            return;
                        }
                        // setData and the outputs follow only a successful build.
                        setData(db, entities);
                        DA.SetData(0, new GH_IFCAlignmentVertical(aligmax));

                        DA.SetDataList(1, segs.ConvertAll(x => new GH_IFCLinearElement(x)));
                        // Output 2 holds each segment's vertical design parameters, in the same
                        // order as the linear elements in output 1.
                        DA.SetDataList(2, segs.ConvertAll(x => new GH_IFCAlignmentVerticalSegment(x.DesignParameters as IfcAlignmentVerticalSegment)));
                    }
                    catch (Exception e)
                    {
                        // Reports the builder's message as well as the exception text and stack
                        // trace, then still passes the collected ids to setData.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + (string.IsNullOrEmpty(message) ? "" : System.Environment.NewLine + message) + System.Environment.NewLine + e.StackTrace);
                        setData(alignment.Database, entities);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown before the inner try, such as reading inputs or reducing
                // the curve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: {e.Message}{System.Environment.NewLine}{e.StackTrace}");
            }
        }

        public override Guid ComponentGuid => new Guid("c9a699c5-0edc-4a5e-8fc6-189b00MNDCS2");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.CreateIfcAlignment;
    }
}
