using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	public enum IfcAlignmentTypeEnum { USERDEFINED, NOTDEFINED };
	public enum IfcAlignmentHorizontalSegmentTypeEnum { BLOSSCURVE, CIRCULARARC, CLOTHOID, COSINECURVE, CUBIC, HELMERTCURVE, LINE, SINECURVE, VIENNESEBEND };
	public enum IfcAlignmentVerticalSegmentTypeEnum { CIRCULARARC, CLOTHOID, CONSTANTGRADIENT, PARABOLICARC };
	public enum IfcAlignmentCantSegmentTypeEnum { BLOSSCURVE, CONSTANTCANT, COSINECURVE, HELMERTCURVE, LINEARTRANSITION, SINECURVE, VIENNESEBEND };
	public enum IfcReferentTypeEnum { BOUNDARY, INTERSECTION, KILOPOINT, LANDMARK, MILEPOINT, POSITION, REFERENCEMARKER, STATION, SUPERELEVATIONEVENT, WIDTHEVENT, USERDEFINED, NOTDEFINED };

	/// <summary>
	/// A positioning element along a curve; in IFC4X1 and IFC4X2 it holds that curve as its Axis.
	/// </summary>
	[Serializable]
	public abstract partial class IfcLinearPositioningElement : IfcPositioningElement
	{
		internal IfcCurve mAxis = null;
		public IfcCurve Axis { get { return mAxis; } set { mAxis = value; } }
		protected IfcLinearPositioningElement() : base() { }
		protected IfcLinearPositioningElement(DatabaseIfc db) : base(db) { }
		protected IfcLinearPositioningElement(DatabaseIfc db, IfcLinearPositioningElement e, DuplicateOptions options) : base(db, e, options) { if (e.mAxis != null) mAxis = db.Factory.Duplicate(e.mAxis, options); }
		protected IfcLinearPositioningElement(IfcObjectDefinition host, IfcCurve axis) : base(host.Database)
		{
			attach(host);
			mAxis = axis;
		}
		/// <summary>
		/// A spatial host contains the element; any other host aggregates it. The element is placed at its host.
		/// </summary>
		internal void attach(IfcObjectDefinition host)
		{
			if (host is IfcSpatialElement spatial)
				spatial.AddElement(this);
			else
				host.AddAggregated(this);
			if (host is IfcProduct product && product.ObjectPlacement != null)
				ObjectPlacement = new IfcLocalPlacement(product.ObjectPlacement, mDatabase.Factory.XYPlanePlacement);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4X3_RC1 ? "," + GeometryStep.Link(mAxis) : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4X3_RC1)
				mAxis = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// An alignment: IFC4X1 gives it an alignment curve as its axis, IFC4X3 nests its horizontal,
	/// vertical and cant layouts.
	/// </summary>
	[Serializable]
	public partial class IfcAlignment : IfcLinearPositioningElement
	{
		internal IfcAlignmentTypeEnum mPredefinedType = IfcAlignmentTypeEnum.NOTDEFINED;
		public IfcAlignmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlignment() : base() { }
		internal IfcAlignment(DatabaseIfc db, IfcAlignment a, DuplicateOptions options) : base(db, a, options) { mPredefinedType = a.mPredefinedType; }
		public IfcAlignment(IfcObjectDefinition host) : base(host, null) { }
		public IfcAlignment(IfcObjectDefinition host, IfcCurve axis) : base(host, axis) { }
		/// <summary>
		/// The length of the alignment: that of its horizontal layout; 0 without one.
		/// </summary>
		public double Align()
		{
			IfcAlignmentHorizontal horizontal = this.Extract<IfcAlignmentHorizontal>().FirstOrDefault();
			return horizontal == null ? 0 : horizontal.ComputeLength();
		}
		/// <summary>
		/// With what the layouts nested in the alignment hold (IFC4X3 nests them, it does not aggregate them).
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcObjectDefinition o in mIsNestedBy.SelectMany(x => x.RelatedObjects))
				result.AddRange(o.Extract<T>());
			return result;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (mPredefinedType == IfcAlignmentTypeEnum.NOTDEFINED && release < ReleaseVersion.IFC4X3_RC1 ? ",$" : "," + GeometryStep.Enum(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcAlignmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// A product laid out along a curve (IFC4X3); the alignment layouts and segments.
	/// </summary>
	[Serializable]
	public abstract partial class IfcLinearElement : IfcProduct
	{
		protected IfcLinearElement() : base() { }
		protected IfcLinearElement(DatabaseIfc db) : base(db) { }
		protected IfcLinearElement(DatabaseIfc db, IfcLinearElement e, DuplicateOptions options) : base(db, e, options) { }
		/// <summary>
		/// The element is nested in its host and placed at it.
		/// </summary>
		protected IfcLinearElement(IfcObjectDefinition host) : base(host.Database)
		{
			host.AddNested(this);
			if (host is IfcProduct product && product.ObjectPlacement != null)
				ObjectPlacement = new IfcLocalPlacement(product.ObjectPlacement, mDatabase.Factory.XYPlanePlacement);
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4X3_RC1 ? null : base.BuildStringSTEP(release); }
		/// <summary>
		/// The product takes the curve as its axis representation.
		/// </summary>
		internal static void setAxis(IfcProduct product, IfcRepresentationItem curve, ShapeRepresentationType type)
		{
			product.Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(curve.Database.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis), curve, type));
		}
		/// <summary>
		/// The curve computed for the layout: the axis curve of the alignment it is nested in (a
		/// gradient curve for a vertical layout, the horizontal curve under it for a horizontal
		/// one; a cant curve is looked through to its base). An alignment with no axis yet (as one
		/// read from a file) has it computed from its horizontal and vertical layouts; null without
		/// an alignment or a horizontal layout.
		/// </summary>
		internal IfcCurve LayoutCurve()
		{
			IfcAlignment alignment = mNests == null ? null : mNests.RelatingObject as IfcAlignment;
			if (alignment == null)
				return null;
			if (alignment.Representation == null)
			{
				IfcCompositeCurve horizontal = alignment.Extract<IfcAlignmentHorizontal>().FirstOrDefault()?.ComputeHorizontalGeometry(alignment);
				if (horizontal != null)
					alignment.Extract<IfcAlignmentVertical>().FirstOrDefault()?.ComputeVerticalGeometry(alignment, horizontal);
			}
			IfcCurve curve = alignment.Representation?.Representations.SelectMany(x => x.Items).OfType<IfcCurve>().FirstOrDefault();
			if (curve is IfcSegmentedReferenceCurve reference)
				curve = reference.BaseCurve;
			IfcGradientCurve gradient = curve as IfcGradientCurve;
			if (this is IfcAlignmentVertical)
				return gradient;
			return gradient == null ? curve : gradient.BaseCurve;
		}
		internal IEnumerable<T> designParameters<T>() where T : IfcAlignmentParameterSegment
		{
			return mIsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcAlignmentSegment>().Select(x => x.DesignParameters).OfType<T>();
		}
		/// <summary>
		/// The plane at the distance along the horizontal layout (this one, or that of the alignment
		/// this layout is nested in), its X axis along the tangent and Y to the left; a vertical or
		/// cant layout raises it to the height of the vertical layout, the X axis rising with the
		/// gradient. Plane.Unset beyond the layout.
		/// </summary>
		public Plane PlaneAt(double distance, double tolerance)
		{
			IfcAlignment alignment = mNests == null ? null : mNests.RelatingObject as IfcAlignment;
			IfcAlignmentHorizontal horizontal = this as IfcAlignmentHorizontal ?? alignment?.Extract<IfcAlignmentHorizontal>().FirstOrDefault();
			if (horizontal == null)
				return Plane.Unset;
			double start = 0;
			foreach (IfcAlignmentHorizontalSegment segment in horizontal.HorizontalSegments)
			{
				if (distance > start + segment.SegmentLength + tolerance)
				{
					start += segment.SegmentLength;
					continue;
				}
				Plane plane = segment.PlaneAtLength(distance - start, tolerance);
				IfcAlignmentVertical vertical = this is IfcAlignmentHorizontal ? null : this as IfcAlignmentVertical ?? alignment?.Extract<IfcAlignmentVertical>().FirstOrDefault();
				IfcAlignmentVerticalSegment spanning = vertical?.VerticalSegments.FirstOrDefault(x => distance >= x.StartDistAlong - tolerance && distance <= x.StartDistAlong + x.HorizontalLength + tolerance);
				if (spanning == null)
					return plane;
				double gradient;
				Point3d origin = plane.Origin;
				origin.Z = spanning.HeightAt(distance, out gradient);
				Vector3d x = plane.XAxis + new Vector3d(0, 0, gradient);
				return new Plane(origin, x, plane.YAxis);
			}
			return Plane.Unset;
		}
	}
	[Serializable]
	public partial class IfcAlignmentHorizontal : IfcLinearElement
	{
		public IEnumerable<IfcAlignmentHorizontalSegment> HorizontalSegments { get { return designParameters<IfcAlignmentHorizontalSegment>(); } }

		internal IfcAlignmentHorizontal() : base() { }
		internal IfcAlignmentHorizontal(DatabaseIfc db, IfcAlignmentHorizontal a, DuplicateOptions options) : base(db, a, options) { }
		public IfcAlignmentHorizontal(IfcAlignment alignment) : base(alignment) { }
		public IfcAlignmentHorizontal(DatabaseIfc db) : base(db) { }

		/// <summary>
		/// The length of the layout: the sum of its segment lengths.
		/// </summary>
		internal double ComputeLength() { return HorizontalSegments.Sum(x => x.SegmentLength); }
		/// <summary>
		/// Nests in the layout a segment for each part of the curve, in plan, in the curve's order:
		/// a line for a linear part, a circular arc (radius positive turning left) for an arc. The
		/// ids of the new entities are added to ids; a part that is neither, within the tolerance,
		/// throws.
		/// </summary>
		internal List<IfcAlignmentSegment> createIncline(Curve curve, double tolerance, List<int> ids)
		{
			List<IfcAlignmentSegment> result = new List<IfcAlignmentSegment>();
			foreach (Curve part in curve.DuplicateSegments())
			{
				Point3d start = part.PointAtStart;
				IfcCartesianPoint point = new IfcCartesianPoint(mDatabase, start.X, start.Y);
				double direction = IfcAlignmentHorizontalSegment.DirectionFromTangent(part.TangentAtStart);
				IfcAlignmentHorizontalSegment segment = null;
				Arc arc;
				if (part.IsLinear(tolerance))
					segment = new IfcAlignmentHorizontalSegment(point, direction, 0, 0, part.GetLength(), IfcAlignmentHorizontalSegmentTypeEnum.LINE);
				else if (part.TryGetArc(out arc, tolerance))
				{
					double radius = arc.Plane.ZAxis.Z < 0 ? -arc.Radius : arc.Radius;
					segment = new IfcAlignmentHorizontalSegment(point, direction, radius, radius, arc.Length, IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC);
				}
				else
					throw new ArgumentException("Curve part is neither a line nor an arc");
				IfcAlignmentSegment alignmentSegment = new IfcAlignmentSegment(this, segment);
				ids.AddRange(new int[] { point.StepId, segment.StepId, alignmentSegment.StepId });
				result.Add(alignmentSegment);
			}
			return result;
		}
		/// <summary>
		/// The composite curve of the horizontal segments, each ended by the one that follows;
		/// the segments and the alignment take their curves as their axis.
		/// </summary>
		internal IfcCompositeCurve ComputeHorizontalGeometry(IfcAlignment alignment)
		{
			List<IfcAlignmentHorizontalSegment> segments = HorizontalSegments.ToList();
			List<IfcSegment> curveSegments = new List<IfcSegment>();
			for (int i = 0; i < segments.Count; i++)
			{
				IfcCurveSegment curveSegment = segments[i].GenerateCurveSegment(i + 1 < segments.Count ? segments[i + 1] : null);
				setAxis(segments[i].mDesignerOf, curveSegment, ShapeRepresentationType.Segment);
				curveSegments.Add(curveSegment);
			}
			if (curveSegments.Count == 0)
				return null;
			IfcCompositeCurve curve = new IfcCompositeCurve(curveSegments);
			setAxis(alignment, curve, ShapeRepresentationType.Curve2D);
			return curve;
		}
	}
	[Serializable]
	public partial class IfcAlignmentVertical : IfcLinearElement
	{
		public IEnumerable<IfcAlignmentVerticalSegment> VerticalSegments { get { return designParameters<IfcAlignmentVerticalSegment>(); } }

		internal IfcAlignmentVertical() : base() { }
		internal IfcAlignmentVertical(DatabaseIfc db, IfcAlignmentVertical a, DuplicateOptions options) : base(db, a, options) { }
		public IfcAlignmentVertical(IfcAlignment alignment) : base(alignment) { }
		public IfcAlignmentVertical(DatabaseIfc db) : base(db) { }

		/// <summary>
		/// Nests in the layout a constant-gradient segment for each run of the profile polyline (X
		/// the distance along the horizontal layout, Y the height), in its order; the layout joins
		/// the alignment (null: that of the horizontal layout). The ids of the new entities are
		/// added to ids. A run steeper than the options' maximum slope (their angle tolerance), or
		/// not running forward, makes nothing and gives null, with the reason in message.
		/// </summary>
		internal List<IfcAlignmentSegment> CreateFromPolyLinePoints(IfcAlignmentHorizontal horizontal, Polyline polyline, IfcRepresentationItem.GeometryGenerateOptions options, IfcAlignment alignment, ref string message, List<int> ids)
		{
			for (int i = 1; i < polyline.Count; i++)
			{
				Vector3d run = polyline[i] - polyline[i - 1];
				if (Math.Atan2(Math.Abs(run.Y), run.X) > options.AngleTolerance)
				{
					message = "Run " + i + " from distance " + polyline[i - 1].X + " to " + polyline[i].X + " is steeper than the maximum slope of " + options.AngleTolerance + " radians";
					return null;
				}
			}
			alignment = alignment ?? horizontal?.Nests?.RelatingObject as IfcAlignment;
			if (alignment != null && mNests == null)
				alignment.AddNested(this);
			List<IfcAlignmentSegment> result = new List<IfcAlignmentSegment>();
			for (int i = 1; i < polyline.Count; i++)
			{
				Point3d start = polyline[i - 1], end = polyline[i];
				IfcAlignmentVerticalSegment segment = new IfcAlignmentVerticalSegment(mDatabase, start.X, end.X - start.X, start.Y, (end.Y - start.Y) / (end.X - start.X));
				IfcAlignmentSegment alignmentSegment = new IfcAlignmentSegment(this, segment);
				ids.AddRange(new int[] { segment.StepId, alignmentSegment.StepId });
				result.Add(alignmentSegment);
			}
			return result;
		}
		/// <summary>
		/// The gradient curve of the vertical segments over the horizontal curve; the segments and
		/// the alignment take their curves as their axis.
		/// </summary>
		internal List<IfcGradientCurve> ComputeVerticalGeometry(IfcAlignment alignment, IfcCompositeCurve horizontal)
		{
			List<IfcAlignmentVerticalSegment> segments = VerticalSegments.ToList();
			List<IfcSegment> curveSegments = new List<IfcSegment>();
			for (int i = 0; i < segments.Count; i++)
			{
				IfcCurveSegment curveSegment = segments[i].generateCurveSegment(i + 1 < segments.Count ? segments[i + 1] : null);
				setAxis(segments[i].mDesignerOf, curveSegment, ShapeRepresentationType.Segment);
				curveSegments.Add(curveSegment);
			}
			List<IfcGradientCurve> result = new List<IfcGradientCurve>();
			if (curveSegments.Count > 0)
			{
				IfcGradientCurve curve = new IfcGradientCurve(horizontal, curveSegments);
				setAxis(alignment, curve, ShapeRepresentationType.Curve3D);
				result.Add(curve);
			}
			return result;
		}
	}
	[Serializable]
	public partial class IfcAlignmentCant : IfcLinearElement
	{
		internal double mRailHeadDistance = 0;
		public double RailHeadDistance { get { return mRailHeadDistance; } set { mRailHeadDistance = value; } }
		public IEnumerable<IfcAlignmentCantSegment> CantSegments { get { return designParameters<IfcAlignmentCantSegment>(); } }

		internal IfcAlignmentCant() : base() { }
		internal IfcAlignmentCant(DatabaseIfc db, IfcAlignmentCant a, DuplicateOptions options) : base(db, a, options) { mRailHeadDistance = a.mRailHeadDistance; }
		public IfcAlignmentCant(IfcAlignment alignment, double railHeadDistance) : base(alignment) { mRailHeadDistance = railHeadDistance; }
		public IfcAlignmentCant(DatabaseIfc db, double railHeadDistance) : base(db) { mRailHeadDistance = railHeadDistance; }

		/// <summary>
		/// The segmented reference curve of the cant segments over the gradient curve: each cant
		/// segment a line from its mean start cant to its mean end cant over its length; the
		/// segments and the alignment take their curves as their axis.
		/// </summary>
		internal IfcSegmentedReferenceCurve ComputeCantGeometry(IfcAlignment alignment, IfcBoundedCurve baseCurve)
		{
			List<IfcSegment> curveSegments = new List<IfcSegment>();
			foreach (IfcAlignmentCantSegment segment in CantSegments)
			{
				IfcCurveSegment curveSegment = segment.generateCurveSegment(IfcTransitionCode.CONTINUOUS);
				IfcLinearElement.setAxis(segment.mDesignerOf, curveSegment, ShapeRepresentationType.Segment);
				curveSegments.Add(curveSegment);
			}
			if (curveSegments.Count == 0)
				return null;
			IfcSegmentedReferenceCurve curve = new IfcSegmentedReferenceCurve(baseCurve, curveSegments);
			IfcLinearElement.setAxis(alignment, curve, ShapeRepresentationType.Curve3D);
			return curve;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return str == null ? null : str + "," + formatLength(mRailHeadDistance);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRailHeadDistance = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// A segment of an alignment layout, nested in it; its design parameters say what it is.
	/// </summary>
	[Serializable]
	public partial class IfcAlignmentSegment : IfcLinearElement
	{
		internal IfcAlignmentParameterSegment mDesignParameters = null;
		public IfcAlignmentParameterSegment DesignParameters
		{
			get { return mDesignParameters; }
			set
			{
				if (mDesignParameters != null)
					mDesignParameters.mDesignerOf = null;
				mDesignParameters = value;
				if (value != null)
					value.mDesignerOf = this;
			}
		}

		internal IfcAlignmentSegment() : base() { }
		internal IfcAlignmentSegment(DatabaseIfc db, IfcAlignmentSegment s, DuplicateOptions options) : base(db, s, options) { DesignParameters = db.Factory.Duplicate(s.mDesignParameters, options); }
		public IfcAlignmentSegment(IfcLinearElement layout, IfcAlignmentParameterSegment designParameters) : base(layout) { DesignParameters = designParameters; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return str == null ? null : str + "," + GeometryStep.Link(mDesignParameters);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			DesignParameters = GeometryStep.Link<IfcAlignmentParameterSegment>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// The design parameters of an alignment segment, tagged at its start and end.
	/// </summary>
	[Serializable]
	public abstract partial class IfcAlignmentParameterSegment : BaseClassIfc
	{
		internal string mStartTag = "", mEndTag = "";
		internal IfcAlignmentSegment mDesignerOf = null;
		public string StartTag { get { return mStartTag; } set { mStartTag = value ?? ""; } }
		public string EndTag { get { return mEndTag; } set { mEndTag = value ?? ""; } }

		protected IfcAlignmentParameterSegment() : base() { }
		protected IfcAlignmentParameterSegment(DatabaseIfc db) : base(db) { }
		protected IfcAlignmentParameterSegment(DatabaseIfc db, IfcAlignmentParameterSegment s) : base(db, s) { mStartTag = s.mStartTag; mEndTag = s.mEndTag; }

		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4X3_RC1 ? null : GeometryStep.Text(mStartTag) + "," + GeometryStep.Text(mEndTag); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mStartTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mEndTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// A horizontal segment: start point and direction, radii of curvature at its ends (positive
	/// turning left, zero straight) and its length.
	/// </summary>
	[Serializable]
	public partial class IfcAlignmentHorizontalSegment : IfcAlignmentParameterSegment
	{
		internal IfcCartesianPoint mStartPoint = null;
		internal double mStartDirection = 0, mStartRadiusOfCurvature = 0, mEndRadiusOfCurvature = 0, mSegmentLength = 0, mGravityCenterLineHeight = double.NaN;
		internal IfcAlignmentHorizontalSegmentTypeEnum mPredefinedType = IfcAlignmentHorizontalSegmentTypeEnum.LINE;
		public IfcCartesianPoint StartPoint { get { return mStartPoint; } set { mStartPoint = value; } }
		public double StartDirection { get { return mStartDirection; } set { mStartDirection = value; } }
		public double StartRadiusOfCurvature { get { return mStartRadiusOfCurvature; } set { mStartRadiusOfCurvature = value; } }
		public double EndRadiusOfCurvature { get { return mEndRadiusOfCurvature; } set { mEndRadiusOfCurvature = value; } }
		public double SegmentLength { get { return mSegmentLength; } set { mSegmentLength = value; } }
		public double GravityCenterLineHeight { get { return mGravityCenterLineHeight; } set { mGravityCenterLineHeight = value; } }
		public IfcAlignmentHorizontalSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlignmentHorizontalSegment() : base() { }
		internal IfcAlignmentHorizontalSegment(DatabaseIfc db, IfcAlignmentHorizontalSegment s, DuplicateOptions options) : base(db, s)
		{
			mStartPoint = db.Factory.Duplicate(s.mStartPoint, options);
			mStartDirection = s.mStartDirection;
			mStartRadiusOfCurvature = s.mStartRadiusOfCurvature;
			mEndRadiusOfCurvature = s.mEndRadiusOfCurvature;
			mSegmentLength = s.mSegmentLength;
			mGravityCenterLineHeight = s.mGravityCenterLineHeight;
			mPredefinedType = s.mPredefinedType;
		}
		public IfcAlignmentHorizontalSegment(IfcCartesianPoint startPoint, double startDirection, double startRadiusOfCurvature, double endRadiusOfCurvature, double segmentLength, IfcAlignmentHorizontalSegmentTypeEnum predefinedType) : base(startPoint.Database)
		{
			mStartPoint = startPoint;
			mStartDirection = startDirection;
			mStartRadiusOfCurvature = startRadiusOfCurvature;
			mEndRadiusOfCurvature = endRadiusOfCurvature;
			mSegmentLength = segmentLength;
			mPredefinedType = predefinedType;
		}

		/// <summary>
		/// The direction angle of a tangent, anticlockwise from X.
		/// </summary>
		internal static double DirectionFromTangent(Vector3d tangent) { return Math.Atan2(tangent.Y, tangent.X); }
		/// <summary>
		/// The plane at the start of the segment, its X axis along the start direction.
		/// </summary>
		internal Plane Plane()
		{
			Point3d origin = mStartPoint.Location;
			if (double.IsNaN(origin.Z))
				origin.Z = 0;
			return new Plane(origin, new Vector3d(Math.Cos(mStartDirection), Math.Sin(mStartDirection), 0), new Vector3d(-Math.Sin(mStartDirection), Math.Cos(mStartDirection), 0));
		}
		private static double curvature(double radius) { return Math.Abs(radius) < 1e-12 ? 0 : 1 / radius; }
		/// <summary>
		/// The plane at the length along the segment, its X axis along the tangent there. The
		/// curvature runs linearly from the start radius to the end radius (constant on an arc, zero
		/// on a line); the points of a transition are integrated until they hold within the
		/// tolerance.
		/// </summary>
		/// <summary>
		/// The point at the length along the segment.
		/// </summary>
		public Point2d PointAt(double length) { Point3d point = PlaneAtLength(length, mDatabase.Tolerance).Origin; return new Point2d(point.X, point.Y); }
		public Plane PlaneAtLength(double length, double tolerance)
		{
			Plane start = Plane();
			double k0 = mPredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.LINE ? 0 : curvature(mStartRadiusOfCurvature);
			double k1 = mPredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.LINE ? 0 : (mPredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC ? k0 : curvature(mEndRadiusOfCurvature));
			double rate = Math.Abs(mSegmentLength) < tolerance ? 0 : (k1 - k0) / mSegmentLength;
			Func<double, double> angle = t => mStartDirection + k0 * t + rate * t * t / 2;
			double x = 0, y = 0;
			if (rate == 0)
			{
				if (k0 == 0)
				{
					x = length * Math.Cos(mStartDirection);
					y = length * Math.Sin(mStartDirection);
				}
				else
				{
					x = (Math.Sin(angle(length)) - Math.Sin(mStartDirection)) / k0;
					y = (Math.Cos(mStartDirection) - Math.Cos(angle(length))) / k0;
				}
			}
			else
			{
				for (int count = 8; count <= 65536; count *= 2)
				{
					double h = length / count, sx = 0, sy = 0;
					for (int i = 0; i < count; i++)
					{
						double t0 = i * h, tm = t0 + h / 2, t1 = t0 + h;
						sx += h / 6 * (Math.Cos(angle(t0)) + 4 * Math.Cos(angle(tm)) + Math.Cos(angle(t1)));
						sy += h / 6 * (Math.Sin(angle(t0)) + 4 * Math.Sin(angle(tm)) + Math.Sin(angle(t1)));
					}
					bool converged = Math.Abs(sx - x) < tolerance && Math.Abs(sy - y) < tolerance;
					x = sx;
					y = sy;
					if (converged)
						break;
				}
			}
			double direction = angle(length);
			return new Plane(new Point3d(start.OriginX + x, start.OriginY + y, start.OriginZ), new Vector3d(Math.Cos(direction), Math.Sin(direction), 0), new Vector3d(-Math.Sin(direction), Math.Cos(direction), 0));
		}
		/// <summary>
		/// The curve segment of this segment: a line, an arc of a circle or a part of a clothoid,
		/// placed at the start point along the start direction. The following segment is where it
		/// ends (keeping the gradient only where it starts in the direction this one ends); the
		/// segment's own length is used.
		/// </summary>
		internal IfcCurveSegment GenerateCurveSegment(IfcAlignmentHorizontalSegment next)
		{
			DatabaseIfc db = mDatabase;
			IfcAxis2Placement2D placement = new IfcAxis2Placement2D(db, new Point2d(mStartPoint.Location.X, mStartPoint.Location.Y), new Vector2d(Math.Cos(mStartDirection), Math.Sin(mStartDirection)));
			IfcTransitionCode transition = next == null ? IfcTransitionCode.DISCONTINUOUS : PlaneAtLength(mSegmentLength, db.Tolerance).XAxis.IsParallelTo(next.Plane().XAxis, db.ToleranceAngleRadians) == 1 ? IfcTransitionCode.CONTSAMEGRADIENT : IfcTransitionCode.CONTINUOUS;
			IfcAxis2Placement2D origin = new IfcAxis2Placement2D(new IfcCartesianPoint(db, 0, 0));
			double k0 = curvature(mStartRadiusOfCurvature), k1 = curvature(mEndRadiusOfCurvature);
			if (mPredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC && k0 != 0)
				return new IfcCurveSegment(transition, placement, 0, k0 > 0 ? mSegmentLength : -mSegmentLength, new IfcCircle(origin, Math.Abs(mStartRadiusOfCurvature)));
			if (mPredefinedType != IfcAlignmentHorizontalSegmentTypeEnum.LINE && mPredefinedType != IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC && Math.Abs(Math.Abs(k1) - Math.Abs(k0)) > 1e-12)
			{
				// A clothoid part: its curvature grows with the length along it, so a segment whose
				// curvature shrinks runs back along a clothoid turning the other way.
				bool growing = Math.Abs(k1) > Math.Abs(k0);
				double a = Math.Sqrt(mSegmentLength / Math.Abs(Math.Abs(k1) - Math.Abs(k0)));
				double sign = growing ? Math.Sign(k1) : -Math.Sign(k0);
				double start = Math.Abs(k0) * a * a;
				return new IfcCurveSegment(transition, placement, start, growing ? mSegmentLength : -mSegmentLength, new IfcClothoid(origin, sign * a));
			}
			IfcLine line = new IfcLine(new IfcCartesianPoint(db, 0, 0), new IfcVector(new IfcDirection(db, 1, 0), 1));
			return new IfcCurveSegment(transition, placement, 0, mSegmentLength, line);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			return str + "," + GeometryStep.Link(mStartPoint) + "," + ParserSTEP.DoubleToString(mStartDirection) + "," + formatLength(mStartRadiusOfCurvature) + "," +
				formatLength(mEndRadiusOfCurvature) + "," + formatLength(mSegmentLength) + "," + ParserSTEP.DoubleOptionalToString(mGravityCenterLineHeight) + "," + GeometryStep.Enum(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mStartPoint = GeometryStep.Link<IfcCartesianPoint>(str, ref pos, len, dictionary);
			mStartDirection = ParserSTEP.StripDouble(str, ref pos, len);
			mStartRadiusOfCurvature = ParserSTEP.StripDouble(str, ref pos, len);
			mEndRadiusOfCurvature = ParserSTEP.StripDouble(str, ref pos, len);
			mSegmentLength = ParserSTEP.StripDouble(str, ref pos, len);
			mGravityCenterLineHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcAlignmentHorizontalSegmentTypeEnum.LINE);
		}
	}
	/// <summary>
	/// A vertical segment: where it starts along the horizontal, its horizontal length, start
	/// height and gradients; arcs have a radius (positive for a sag).
	/// </summary>
	[Serializable]
	public partial class IfcAlignmentVerticalSegment : IfcAlignmentParameterSegment
	{
		internal double mStartDistAlong = 0, mHorizontalLength = 0, mStartHeight = 0, mStartGradient = 0, mEndGradient = 0, mRadiusOfCurvature = double.NaN;
		internal IfcAlignmentVerticalSegmentTypeEnum mPredefinedType = IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT;
		public double StartDistAlong { get { return mStartDistAlong; } set { mStartDistAlong = value; } }
		public double HorizontalLength { get { return mHorizontalLength; } set { mHorizontalLength = value; } }
		public double StartHeight { get { return mStartHeight; } set { mStartHeight = value; } }
		public double StartGradient { get { return mStartGradient; } set { mStartGradient = value; } }
		public double EndGradient { get { return mEndGradient; } set { mEndGradient = value; } }
		public double RadiusOfCurvature { get { return mRadiusOfCurvature; } set { mRadiusOfCurvature = value; } }
		public IfcAlignmentVerticalSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlignmentVerticalSegment() : base() { }
		internal IfcAlignmentVerticalSegment(DatabaseIfc db, IfcAlignmentVerticalSegment s, DuplicateOptions options) : base(db, s)
		{
			mStartDistAlong = s.mStartDistAlong;
			mHorizontalLength = s.mHorizontalLength;
			mStartHeight = s.mStartHeight;
			mStartGradient = s.mStartGradient;
			mEndGradient = s.mEndGradient;
			mRadiusOfCurvature = s.mRadiusOfCurvature;
			mPredefinedType = s.mPredefinedType;
		}
		public IfcAlignmentVerticalSegment(DatabaseIfc db, double startDistAlong, double horizontalLength, double startHeight, double gradient)
			: this(db, startDistAlong, horizontalLength, startHeight, gradient, gradient, IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT) { }
		public IfcAlignmentVerticalSegment(DatabaseIfc db, double startDistAlong, double horizontalLength, double startHeight, double startGradient, double endGradient, IfcAlignmentVerticalSegmentTypeEnum predefinedType) : base(db)
		{
			mStartDistAlong = startDistAlong;
			mHorizontalLength = horizontalLength;
			mStartHeight = startHeight;
			mStartGradient = startGradient;
			mEndGradient = endGradient;
			mPredefinedType = predefinedType;
		}

		/// <summary>
		/// The radius of a parabolic arc: its horizontal length over its change of gradient.
		/// </summary>
		internal void SetParabolicArcRadius()
		{
			if (Math.Abs(mEndGradient - mStartGradient) > 1e-12)
				mRadiusOfCurvature = mHorizontalLength / (mEndGradient - mStartGradient);
		}
		/// <summary>
		/// The height at a distance along the alignment, with the gradient there. The gradient
		/// changes linearly along an arc (as on a parabola), is constant otherwise.
		/// </summary>
		internal double HeightAt(double distAlong, out double gradient)
		{
			double x = distAlong - mStartDistAlong;
			if (mPredefinedType == IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT)
			{
				gradient = mStartGradient;
				return mStartHeight + mStartGradient * x;
			}
			double change = double.IsNaN(mRadiusOfCurvature) || mRadiusOfCurvature == 0 ? (mHorizontalLength > 0 ? (mEndGradient - mStartGradient) / mHorizontalLength : 0) : 1 / mRadiusOfCurvature;
			gradient = mStartGradient + change * x;
			return mStartHeight + mStartGradient * x + change * x * x / 2;
		}
		/// <summary>
		/// The curve segment of this segment in the distance-height plane: a line along its
		/// gradient, or an arc of the radius that turns its start gradient into its end gradient.
		/// It keeps the gradient into the next segment only where that starts at the gradient this
		/// one ends at.
		/// </summary>
		internal IfcCurveSegment generateCurveSegment(IfcAlignmentVerticalSegment next)
		{
			DatabaseIfc db = mDatabase;
			Vector2d direction = new Vector2d(1, mStartGradient);
			direction.Unitize();
			IfcAxis2Placement2D placement = new IfcAxis2Placement2D(db, new Point2d(mStartDistAlong, mStartHeight), direction);
			double endGradient = mPredefinedType == IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT ? mStartGradient : mEndGradient;
			IfcTransitionCode transition = next == null ? IfcTransitionCode.DISCONTINUOUS : Math.Abs(Math.Atan(endGradient) - Math.Atan(next.mStartGradient)) <= db.ToleranceAngleRadians ? IfcTransitionCode.CONTSAMEGRADIENT : IfcTransitionCode.CONTINUOUS;
			double angle = Math.Atan(mEndGradient) - Math.Atan(mStartGradient);
			if (mPredefinedType != IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT && Math.Abs(angle) > 1e-12)
			{
				double length = Math.Sqrt(mHorizontalLength * mHorizontalLength + Math.Pow(HeightAt(mStartDistAlong + mHorizontalLength, out double g) - mStartHeight, 2));
				double radius = Math.Abs(length / (2 * Math.Sin(angle / 2)));
				return new IfcCurveSegment(transition, placement, 0, angle > 0 ? radius * Math.Abs(angle) : -radius * Math.Abs(angle), new IfcCircle(new IfcAxis2Placement2D(new IfcCartesianPoint(db, 0, 0)), radius));
			}
			IfcLine line = new IfcLine(new IfcCartesianPoint(db, 0, 0), new IfcVector(new IfcDirection(db, 1, 0), 1));
			return new IfcCurveSegment(transition, placement, 0, mHorizontalLength * Math.Sqrt(1 + mStartGradient * mStartGradient), line);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			return str + "," + formatLength(mStartDistAlong) + "," + formatLength(mHorizontalLength) + "," + formatLength(mStartHeight) + "," + ParserSTEP.DoubleToString(mStartGradient) + "," +
				ParserSTEP.DoubleToString(mEndGradient) + "," + ParserSTEP.DoubleOptionalToString(mRadiusOfCurvature) + "," + GeometryStep.Enum(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mStartDistAlong = ParserSTEP.StripDouble(str, ref pos, len);
			mHorizontalLength = ParserSTEP.StripDouble(str, ref pos, len);
			mStartHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mStartGradient = ParserSTEP.StripDouble(str, ref pos, len);
			mEndGradient = ParserSTEP.StripDouble(str, ref pos, len);
			mRadiusOfCurvature = ParserSTEP.StripDouble(str, ref pos, len);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT);
		}
	}
	/// <summary>
	/// A cant segment: where it starts along the alignment, its length and the cant of the left
	/// and right rails at its ends (unset end: as at the start).
	/// </summary>
	[Serializable]
	public partial class IfcAlignmentCantSegment : IfcAlignmentParameterSegment
	{
		internal double mStartDistAlong = 0, mHorizontalLength = 0, mStartCantLeft = 0, mEndCantLeft = double.NaN, mStartCantRight = 0, mEndCantRight = double.NaN;
		internal IfcAlignmentCantSegmentTypeEnum mPredefinedType = IfcAlignmentCantSegmentTypeEnum.CONSTANTCANT;
		public double StartDistAlong { get { return mStartDistAlong; } set { mStartDistAlong = value; } }
		public double HorizontalLength { get { return mHorizontalLength; } set { mHorizontalLength = value; } }
		public double StartCantLeft { get { return mStartCantLeft; } set { mStartCantLeft = value; } }
		public double EndCantLeft { get { return mEndCantLeft; } set { mEndCantLeft = value; } }
		public double StartCantRight { get { return mStartCantRight; } set { mStartCantRight = value; } }
		public double EndCantRight { get { return mEndCantRight; } set { mEndCantRight = value; } }
		public IfcAlignmentCantSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlignmentCantSegment() : base() { }
		internal IfcAlignmentCantSegment(DatabaseIfc db, IfcAlignmentCantSegment s, DuplicateOptions options) : base(db, s)
		{
			mStartDistAlong = s.mStartDistAlong;
			mHorizontalLength = s.mHorizontalLength;
			mStartCantLeft = s.mStartCantLeft;
			mEndCantLeft = s.mEndCantLeft;
			mStartCantRight = s.mStartCantRight;
			mEndCantRight = s.mEndCantRight;
			mPredefinedType = s.mPredefinedType;
		}
		public IfcAlignmentCantSegment(DatabaseIfc db, double startDistAlong, double horizontalLength, double startCantLeft, double startCantRight) : base(db)
		{
			mStartDistAlong = startDistAlong;
			mHorizontalLength = horizontalLength;
			mStartCantLeft = startCantLeft;
			mStartCantRight = startCantRight;
		}
		public IfcAlignmentCantSegment(DatabaseIfc db, double startDistAlong, double horizontalLength, double startCantLeft, double startCantRight, double endCantLeft, double endCantRight, IfcAlignmentCantSegmentTypeEnum predefinedType)
			: this(db, startDistAlong, horizontalLength, startCantLeft, startCantRight)
		{
			mEndCantLeft = endCantLeft;
			mEndCantRight = endCantRight;
			mPredefinedType = predefinedType;
		}
		/// <summary>
		/// The curve segment of this segment in the distance-cant plane: a line from its mean start
		/// cant to its mean end cant over its length.
		/// </summary>
		internal IfcCurveSegment generateCurveSegment(IfcTransitionCode transition)
		{
			DatabaseIfc db = mDatabase;
			double start = (mStartCantLeft + mStartCantRight) / 2;
			double end = (double.IsNaN(mEndCantLeft) ? mStartCantLeft : mEndCantLeft) / 2 + (double.IsNaN(mEndCantRight) ? mStartCantRight : mEndCantRight) / 2;
			Vector2d direction = new Vector2d(mHorizontalLength, end - start);
			double length = direction.Length;
			direction.Unitize();
			IfcAxis2Placement2D placement = new IfcAxis2Placement2D(db, new Point2d(mStartDistAlong, start), direction);
			IfcLine line = new IfcLine(new IfcCartesianPoint(db, 0, 0), new IfcVector(new IfcDirection(db, 1, 0), 1));
			return new IfcCurveSegment(transition, placement, 0, length, line);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			return str + "," + formatLength(mStartDistAlong) + "," + formatLength(mHorizontalLength) + "," + formatLength(mStartCantLeft) + "," + ParserSTEP.DoubleOptionalToString(mEndCantLeft) + "," +
				formatLength(mStartCantRight) + "," + ParserSTEP.DoubleOptionalToString(mEndCantRight) + "," + GeometryStep.Enum(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mStartDistAlong = ParserSTEP.StripDouble(str, ref pos, len);
			mHorizontalLength = ParserSTEP.StripDouble(str, ref pos, len);
			mStartCantLeft = ParserSTEP.StripDouble(str, ref pos, len);
			mEndCantLeft = ParserSTEP.StripDouble(str, ref pos, len);
			mStartCantRight = ParserSTEP.StripDouble(str, ref pos, len);
			mEndCantRight = ParserSTEP.StripDouble(str, ref pos, len);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcAlignmentCantSegmentTypeEnum.CONSTANTCANT);
		}
	}
	/// <summary>
	/// A point of reference along an alignment, such as a station.
	/// </summary>
	[Serializable]
	public partial class IfcReferent : IfcPositioningElement
	{
		internal IfcReferentTypeEnum mPredefinedType = IfcReferentTypeEnum.NOTDEFINED;
		internal double mRestartDistance = double.NaN;
		public IfcReferentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public double RestartDistance { get { return mRestartDistance; } set { mRestartDistance = value; } }

		internal IfcReferent() : base() { }
		internal IfcReferent(DatabaseIfc db, IfcReferent r, DuplicateOptions options) : base(db, r, options) { mPredefinedType = r.mPredefinedType; mRestartDistance = r.mRestartDistance; }
		public IfcReferent(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// The referent is nested in the alignment and placed at it.
		/// </summary>
		public IfcReferent(IfcAlignment alignment) : base(alignment.Database)
		{
			alignment.AddNested(this);
			if (alignment.ObjectPlacement != null)
				ObjectPlacement = new IfcLocalPlacement(alignment.ObjectPlacement, mDatabase.Factory.XYPlanePlacement);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + (mPredefinedType == IfcReferentTypeEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mPredefinedType)) + (release < ReleaseVersion.IFC4X3_RC1 ? "," + ParserSTEP.DoubleOptionalToString(mRestartDistance) : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcReferentTypeEnum.NOTDEFINED);
			if (release < ReleaseVersion.IFC4X3_RC1)
				mRestartDistance = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>
	/// IFC4X1: an alignment curve, its horizontal layout with an optional vertical one.
	/// </summary>
	[Serializable]
	public partial class IfcAlignmentCurve : IfcBoundedCurve
	{
		internal IfcAlignment2DHorizontal mHorizontal = null;
		internal IfcAlignment2DVertical mVertical = null;
		internal string mTag = "";
		public IfcAlignment2DHorizontal Horizontal { get { return mHorizontal; } set { mHorizontal = value; } }
		public IfcAlignment2DVertical Vertical { get { return mVertical; } set { mVertical = value; } }
		public string Tag { get { return mTag; } set { mTag = value ?? ""; } }

		internal IfcAlignmentCurve() : base() { }
		internal IfcAlignmentCurve(DatabaseIfc db, IfcAlignmentCurve c, DuplicateOptions options) : base(db, c, options)
		{
			mHorizontal = db.Factory.Duplicate(c.mHorizontal, options);
			if (c.mVertical != null)
				mVertical = db.Factory.Duplicate(c.mVertical, options);
			mTag = c.mTag;
		}
		public IfcAlignmentCurve(IfcAlignment2DHorizontal horizontal) : base(horizontal.Database) { mHorizontal = horizontal; }
		public IfcAlignmentCurve(IfcAlignment2DHorizontal horizontal, IfcAlignment2DVertical vertical) : this(horizontal) { mVertical = vertical; }
		/// <summary>
		/// The length of the horizontal alignment, the sum of its segment lengths; the tolerance
		/// (the database's where NaN) is that of the evaluation.
		/// </summary>
		public double Length(double tolerance) { return mHorizontal.Segments.Sum(x => x.CurveGeometry.SegmentLength); }
		/// <summary>
		/// The length along the alignment in space: over each vertical segment, the sum of the chords
		/// of its profile at steps no longer than the tolerance allows (the database's where NaN);
		/// the horizontal length without a vertical alignment.
		/// </summary>
		public double Length3D(double tolerance)
		{
			if (mVertical == null)
				return Length(tolerance);
			double tol = double.IsNaN(tolerance) ? mDatabase.Tolerance : tolerance, length = 0;
			foreach (IfcAlignment2DVerticalSegment segment in mVertical.Segments)
			{
				int steps = Math.Max(1, Math.Min(10000, (int)Math.Ceiling(Math.Sqrt(segment.HorizontalLength / Math.Max(tol, 1e-9)))));
				double dx = segment.HorizontalLength / steps, h = segment.HeightAt(segment.StartDistAlong);
				for (int i = 1; i <= steps; i++)
				{
					double next = segment.HeightAt(segment.StartDistAlong + i * dx);
					length += Math.Sqrt(dx * dx + (next - h) * (next - h));
					h = next;
				}
			}
			return length;
		}
		/// <summary>
		/// The point at the distance along the horizontal alignment, at the height of the vertical
		/// segment that spans it (0 without one).
		/// </summary>
		public Point3d PointAt(double distance, double tolerance)
		{
			Point2d point = mHorizontal.PointAt(distance, tolerance, tolerance);
			if (!point.IsValid)
				return Point3d.Unset;
			IfcAlignment2DVerticalSegment segment = mVertical?.Segments.FirstOrDefault(x => distance >= x.StartDistAlong - tolerance && distance <= x.StartDistAlong + x.HorizontalLength + tolerance);
			return new Point3d(point.X, point.Y, segment == null ? 0 : segment.HeightAt(distance));
		}

		/// <summary>
		/// The curves of the horizontal segments, joined where they meet within the tolerance.
		/// </summary>
		internal List<Curve> GenerateCurves(double tolerance, double joinTolerance)
		{
			IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(mDatabase) { DeviationTolerance = tolerance };
			List<Curve> curves = mHorizontal.Segments.Select(x => x.CurveGeometry.GetCurve(options, null)).Where(x => x != null).ToList();
			return Rhino.Geometry.Curve.JoinCurves(curves, joinTolerance).ToList();
		}
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve[] joined = Rhino.Geometry.Curve.JoinCurves(mHorizontal.Segments.Select(x => x.CurveGeometry.GetCurve(options, cache)).Where(x => x != null), mDatabase.Tolerance);
			return joined.Length == 0 ? null : joined[0];
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3_RC1 ? null : GeometryStep.Link(mHorizontal) + "," + GeometryStep.Link(mVertical) + "," + GeometryStep.Text(mTag);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mHorizontal = GeometryStep.Link<IfcAlignment2DHorizontal>(str, ref pos, len, dictionary);
			mVertical = GeometryStep.Link<IfcAlignment2DVertical>(str, ref pos, len, dictionary);
			mTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	[Serializable]
	public partial class IfcAlignment2DHorizontal : IfcGeometricRepresentationItem
	{
		internal double mStartDistAlong = double.NaN;
		internal LIST<IfcAlignment2DHorizontalSegment> mSegments = new LIST<IfcAlignment2DHorizontalSegment>();
		public double StartDistAlong { get { return mStartDistAlong; } set { mStartDistAlong = value; } }
		public LIST<IfcAlignment2DHorizontalSegment> Segments { get { return mSegments; } }

		internal IfcAlignment2DHorizontal() : base() { }
		internal IfcAlignment2DHorizontal(DatabaseIfc db, IfcAlignment2DHorizontal a, DuplicateOptions options) : base(db, a, options) { mStartDistAlong = a.mStartDistAlong; mSegments.AddRange(a.mSegments.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcAlignment2DHorizontal(IEnumerable<IfcAlignment2DHorizontalSegment> segments) : base(segments.First().Database) { mSegments.AddRange(segments); }
		/// <summary>
		/// A segment for each part of the curve, in plan, in the curve's order: a line segment for a
		/// linear part, a circular arc segment for an arc. The ids of the new entities are added to
		/// ids; a part that is neither, within the database's tolerance, throws.
		/// </summary>
		public IfcAlignment2DHorizontal(DatabaseIfc db, Curve curve, List<int> ids) : base(db)
		{
			double tolerance = db.Tolerance;
			foreach (Curve part in curve.DuplicateSegments())
			{
				Point3d start = part.PointAtStart;
				IfcCartesianPoint point = new IfcCartesianPoint(db, start.X, start.Y);
				double direction = IfcAlignmentHorizontalSegment.DirectionFromTangent(part.TangentAtStart);
				IfcCurveSegment2D segment = null;
				Arc arc;
				if (part.IsLinear(tolerance))
					segment = new IfcLineSegment2D(point, direction, part.GetLength());
				else if (part.TryGetArc(out arc, tolerance))
					segment = new IfcCircularArcSegment2D(point, direction, arc.Length, arc.Radius, arc.Plane.ZAxis.Z > 0);
				else
					throw new ArgumentException("Curve part is neither a line nor an arc");
				IfcAlignment2DHorizontalSegment horizontalSegment = new IfcAlignment2DHorizontalSegment(segment);
				ids.AddRange(new int[] { point.StepId, segment.StepId, horizontalSegment.StepId });
				mSegments.Add(horizontalSegment);
			}
			ids.Add(StepId);
		}
		/// <summary>
		/// The point at the distance along the alignment (from StartDistAlong where it is set), on
		/// the segment that spans it; Point2d.Unset beyond the last.
		/// </summary>
		public Point2d PointAt(double distance, double tolerance, double deviationTolerance)
		{
			double start = double.IsNaN(mStartDistAlong) ? 0 : mStartDistAlong;
			foreach (IfcAlignment2DHorizontalSegment segment in mSegments)
			{
				IfcCurveSegment2D curve = segment.CurveGeometry;
				if (distance <= start + curve.SegmentLength + tolerance)
					return curve.PointAt(distance - start, tolerance, deviationTolerance);
				start += curve.SegmentLength;
			}
			return Point2d.Unset;
		}
		/// <summary>
		/// The segments' curves joined in order.
		/// </summary>
		internal Curve GetCurve(GeometryGenerateOptions options)
		{
			PolyCurve result = new PolyCurve();
			foreach (IfcAlignment2DHorizontalSegment segment in mSegments)
			{
				Curve curve = segment.CurveGeometry == null ? null : segment.CurveGeometry.GetCurve(options, null);
				if (curve != null)
					result.Append(curve);
			}
			return result.SegmentCount == 0 ? null : result;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3_RC1 ? null : ParserSTEP.DoubleOptionalToString(mStartDistAlong) + "," + GeometryStep.Links(mSegments);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mStartDistAlong = ParserSTEP.StripDouble(str, ref pos, len);
			mSegments.AddRange(GeometryStep.Links<IfcAlignment2DHorizontalSegment>(str, ref pos, len, dictionary));
		}
	}
	/// <summary>
	/// IFC4X1: a segment of a 2D alignment, tangent or not to the one before, tagged at its ends.
	/// </summary>
	[Serializable]
	public abstract partial class IfcAlignment2DSegment : IfcGeometricRepresentationItem
	{
		internal IfcLogicalEnum mTangentialContinuity = IfcLogicalEnum.UNKNOWN;
		internal string mStartTag = "", mEndTag = "";
		public bool TangentialContinuity { get { return mTangentialContinuity == IfcLogicalEnum.TRUE; } set { mTangentialContinuity = value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE; } }
		public string StartTag { get { return mStartTag; } set { mStartTag = value ?? ""; } }
		public string EndTag { get { return mEndTag; } set { mEndTag = value ?? ""; } }

		protected IfcAlignment2DSegment() : base() { }
		protected IfcAlignment2DSegment(DatabaseIfc db) : base(db) { }
		protected IfcAlignment2DSegment(DatabaseIfc db, IfcAlignment2DSegment s, DuplicateOptions options) : base(db, s, options) { mTangentialContinuity = s.mTangentialContinuity; mStartTag = s.mStartTag; mEndTag = s.mEndTag; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3_RC1 ? null : GeometryStep.OptionalBoolean(mTangentialContinuity) + "," + GeometryStep.Text(mStartTag) + "," + GeometryStep.Text(mEndTag);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mTangentialContinuity = GeometryStep.ParseLogical(str, ref pos, len);
			mStartTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mEndTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	[Serializable]
	public partial class IfcAlignment2DHorizontalSegment : IfcAlignment2DSegment
	{
		internal IfcCurveSegment2D mCurveGeometry = null;
		public IfcCurveSegment2D CurveGeometry { get { return mCurveGeometry; } set { mCurveGeometry = value; } }

		internal IfcAlignment2DHorizontalSegment() : base() { }
		internal IfcAlignment2DHorizontalSegment(DatabaseIfc db, IfcAlignment2DHorizontalSegment s, DuplicateOptions options) : base(db, s, options) { mCurveGeometry = db.Factory.Duplicate(s.mCurveGeometry, options); }
		public IfcAlignment2DHorizontalSegment(IfcCurveSegment2D curveGeometry) : base(curveGeometry.Database) { mCurveGeometry = curveGeometry; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return str == null ? null : str + "," + GeometryStep.Link(mCurveGeometry);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mCurveGeometry = GeometryStep.Link<IfcCurveSegment2D>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public partial class IfcAlignment2DVertical : IfcGeometricRepresentationItem
	{
		internal LIST<IfcAlignment2DVerticalSegment> mSegments = new LIST<IfcAlignment2DVerticalSegment>();
		public LIST<IfcAlignment2DVerticalSegment> Segments { get { return mSegments; } }
		/// <summary>
		/// The alignment curve of which this is the vertical (inverse); null when there is none.
		/// </summary>
		public IfcAlignmentCurve ToAlignmentCurve { get { return mDatabase.OfType<IfcAlignmentCurve>().FirstOrDefault(x => x.mVertical == this); } }

		internal IfcAlignment2DVertical() : base() { }
		internal IfcAlignment2DVertical(DatabaseIfc db, IfcAlignment2DVertical a, DuplicateOptions options) : base(db, a, options) { mSegments.AddRange(a.mSegments.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcAlignment2DVertical(IEnumerable<IfcAlignment2DVerticalSegment> segments) : base(segments.First().Database) { mSegments.AddRange(segments); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3_RC1 ? null : GeometryStep.Links(mSegments);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mSegments.AddRange(GeometryStep.Links<IfcAlignment2DVerticalSegment>(str, ref pos, len, dictionary));
		}
	}
	[Serializable]
	public abstract partial class IfcAlignment2DVerticalSegment : IfcAlignment2DSegment
	{
		internal double mStartDistAlong = 0, mHorizontalLength = 0, mStartHeight = 0, mStartGradient = 0;
		public double StartDistAlong { get { return mStartDistAlong; } set { mStartDistAlong = value; } }
		public double HorizontalLength { get { return mHorizontalLength; } set { mHorizontalLength = value; } }
		public double StartHeight { get { return mStartHeight; } set { mStartHeight = value; } }
		public double StartGradient { get { return mStartGradient; } set { mStartGradient = value; } }
		/// <summary>
		/// The height at the distance along the alignment: on a straight grade; a circular arc
		/// (crest where convex, its centre below) or a parabola (of constant R, height x²/2R off the
		/// grade) bend from the start gradient.
		/// </summary>
		internal double HeightAt(double distAlong)
		{
			double x = distAlong - mStartDistAlong;
			if (this is IfcAlignment2DVerSegCircularArc arc)
			{
				double angle = Math.Atan(mStartGradient), sign = arc.mIsConvex ? 1 : -1;
				double xc = sign * arc.mRadius * Math.Sin(angle), hc = mStartHeight - sign * arc.mRadius * Math.Cos(angle);
				return hc + sign * Math.Sqrt(Math.Max(0, arc.mRadius * arc.mRadius - (x - xc) * (x - xc)));
			}
			if (this is IfcAlignment2DVerSegParabolicArc parabola && Math.Abs(parabola.mParabolaConstant) > 0)
				return mStartHeight + mStartGradient * x + (parabola.mIsConvex ? -1 : 1) * x * x / (2 * parabola.mParabolaConstant);
			return mStartHeight + mStartGradient * x;
		}

		protected IfcAlignment2DVerticalSegment() : base() { }
		protected IfcAlignment2DVerticalSegment(DatabaseIfc db, IfcAlignment2DVerticalSegment s, DuplicateOptions options) : base(db, s, options)
		{
			mStartDistAlong = s.mStartDistAlong;
			mHorizontalLength = s.mHorizontalLength;
			mStartHeight = s.mStartHeight;
			mStartGradient = s.mStartGradient;
		}
		protected IfcAlignment2DVerticalSegment(DatabaseIfc db, double startDistAlong, double horizontalLength, double startHeight, double startGradient) : base(db)
		{
			mStartDistAlong = startDistAlong;
			mHorizontalLength = horizontalLength;
			mStartHeight = startHeight;
			mStartGradient = startGradient;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return str == null ? null : str + "," + formatLength(mStartDistAlong) + "," + formatLength(mHorizontalLength) + "," + formatLength(mStartHeight) + "," + ParserSTEP.DoubleToString(mStartGradient);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mStartDistAlong = ParserSTEP.StripDouble(str, ref pos, len);
			mHorizontalLength = ParserSTEP.StripDouble(str, ref pos, len);
			mStartHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mStartGradient = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public partial class IfcAlignment2DVerSegLine : IfcAlignment2DVerticalSegment
	{
		internal IfcAlignment2DVerSegLine() : base() { }
		internal IfcAlignment2DVerSegLine(DatabaseIfc db, IfcAlignment2DVerSegLine s, DuplicateOptions options) : base(db, s, options) { }
		public IfcAlignment2DVerSegLine(DatabaseIfc db, double startDistAlong, double horizontalLength, double startHeight, double startGradient) : base(db, startDistAlong, horizontalLength, startHeight, startGradient) { }
	}
	[Serializable]
	public partial class IfcAlignment2DVerSegCircularArc : IfcAlignment2DVerticalSegment
	{
		internal double mRadius = 0;
		internal bool mIsConvex = false;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		public bool IsConvex { get { return mIsConvex; } set { mIsConvex = value; } }

		internal IfcAlignment2DVerSegCircularArc() : base() { }
		internal IfcAlignment2DVerSegCircularArc(DatabaseIfc db, IfcAlignment2DVerSegCircularArc s, DuplicateOptions options) : base(db, s, options) { mRadius = s.mRadius; mIsConvex = s.mIsConvex; }
		public IfcAlignment2DVerSegCircularArc(DatabaseIfc db, double startDistAlong, double horizontalLength, double startHeight, double startGradient, double radius, bool isConvex)
			: base(db, startDistAlong, horizontalLength, startHeight, startGradient) { mRadius = radius; mIsConvex = isConvex; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return str == null ? null : str + "," + formatLength(mRadius) + "," + ParserSTEP.BoolToString(mIsConvex);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mIsConvex = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
	[Serializable]
	public partial class IfcAlignment2DVerSegParabolicArc : IfcAlignment2DVerticalSegment
	{
		internal double mParabolaConstant = 0;
		internal bool mIsConvex = false;
		public double ParabolaConstant { get { return mParabolaConstant; } set { mParabolaConstant = value; } }
		public bool IsConvex { get { return mIsConvex; } set { mIsConvex = value; } }

		internal IfcAlignment2DVerSegParabolicArc() : base() { }
		internal IfcAlignment2DVerSegParabolicArc(DatabaseIfc db, IfcAlignment2DVerSegParabolicArc s, DuplicateOptions options) : base(db, s, options) { mParabolaConstant = s.mParabolaConstant; mIsConvex = s.mIsConvex; }
		public IfcAlignment2DVerSegParabolicArc(DatabaseIfc db, double startDistAlong, double horizontalLength, double startHeight, double startGradient, double parabolaConstant, bool isConvex)
			: base(db, startDistAlong, horizontalLength, startHeight, startGradient) { mParabolaConstant = parabolaConstant; mIsConvex = isConvex; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return str == null ? null : str + "," + formatLength(mParabolaConstant) + "," + ParserSTEP.BoolToString(mIsConvex);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mParabolaConstant = ParserSTEP.StripDouble(str, ref pos, len);
			mIsConvex = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
	/// <summary>
	/// IFC4X1: an orientation by its lateral and vertical axis directions.
	/// </summary>
	[Serializable]
	public partial class IfcOrientationExpression : IfcGeometricRepresentationItem
	{
		internal IfcDirection mLateralAxisDirection = null, mVerticalAxisDirection = null;
		public IfcDirection LateralAxisDirection { get { return mLateralAxisDirection; } set { mLateralAxisDirection = value; } }
		public IfcDirection VerticalAxisDirection { get { return mVerticalAxisDirection; } set { mVerticalAxisDirection = value; } }

		internal IfcOrientationExpression() : base() { }
		internal IfcOrientationExpression(DatabaseIfc db, IfcOrientationExpression o, DuplicateOptions options) : base(db, o, options)
		{
			mLateralAxisDirection = db.Factory.Duplicate(o.mLateralAxisDirection, options);
			mVerticalAxisDirection = db.Factory.Duplicate(o.mVerticalAxisDirection, options);
		}
		public IfcOrientationExpression(IfcDirection lateralAxisDirection, IfcDirection verticalAxisDirection) : base(lateralAxisDirection.Database)
		{
			mLateralAxisDirection = lateralAxisDirection;
			mVerticalAxisDirection = verticalAxisDirection;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3_RC1 ? null : GeometryStep.Link(mLateralAxisDirection) + "," + GeometryStep.Link(mVerticalAxisDirection);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mLateralAxisDirection = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
			mVerticalAxisDirection = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
	}
}
