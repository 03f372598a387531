/*
 * Defines the profile entities: flat cross sections that are stored in an IFC database and turned
 * into Rhino curves in the profile's own XY plane. The abstract base holds the profile type and
 * name, and pairs GetCurve with getProfileCurves so that a subclass can supply either the outer
 * curve or the full list of outlines. Parameterized shapes build their outline around the origin
 * and then move it by their Position through placed. Arbitrary profiles delegate to IFC curve
 * entities. Rhino curves and breps come in through Convert, ConvertToProfiles and create. Each
 * class also writes and reads STEP, JSON and XML. The overrides call the base first, so the STEP
 * attributes run from the base fields to the subclass fields, and each ParseStep must read in the
 * same order that BuildStringSTEP writes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// AREA is the default for every profile here. The open profile and open cross profile
	/// constructors set CURVE, and a derived profile copies the type of its parent. CURVE is the
	/// first member, so it is the enum's default value.
	/// </summary>
	public enum IfcProfileTypeEnum { CURVE, AREA };
	/// <summary>
	/// The scale applied to profile dimensions, and the smallest length a scaled dimension keeps.
	/// </summary>
	public class ScaleOptions
	{
		/// <summary>
		/// With the initial values, a scale of 1 and a minimum length of 0, the options describe no
		/// change in size.
		/// </summary>
		public double ScaleFactor = 1, MinimumLength = 0;
	}

	[Serializable]
	public abstract class IfcProfileDef : BaseClassIfc
	{
		/// <summary>
		/// Every constructor leaves this as AREA unless it sets CURVE itself or copies it from
		/// another profile. The readers below can change it.
		/// </summary>
		internal IfcProfileTypeEnum mProfileType = IfcProfileTypeEnum.AREA;
		/// <summary>
		/// The ProfileName setter turns null into an empty string. The JSON and XML writers test
		/// IsNullOrEmpty and leave the name out when it is empty.
		/// </summary>
		internal string mProfileName = "";
		internal List<IfcSweptAreaSolid> mSweptSolids = new List<IfcSweptAreaSolid>();
		public IfcProfileTypeEnum ProfileType { get { return mProfileType; } set { mProfileType = value; } }
		/// <summary>
		/// A null name is stored as the empty string, so BuildDescription and BuildStringSTEP on
		/// the base do not meet a null through this setter.
		/// </summary>
		public string ProfileName { get { return mProfileName; } set { mProfileName = value == null ? "" : value; } }

		protected IfcProfileDef() : base() { }
		/// <summary>
		/// The name goes through the ProfileName setter, so a null name becomes empty.
		/// </summary>
		protected IfcProfileDef(DatabaseIfc db, string name) : base(db) { ProfileName = name; }
		/// <summary>
		/// The new profile's StepId is appended to addedEntities after the chained constructor has
		/// run. This lets a conversion collect every entity it created.
		/// </summary>
		protected IfcProfileDef(DatabaseIfc db, string name, List<int> addedEntities) : this(db, name) { addedEntities.Add(StepId); }
		/// <summary>
		/// Only the type and name are copied from p. The list of swept solids is not copied, so the
		/// duplicate starts with an empty one.
		/// </summary>
		protected IfcProfileDef(DatabaseIfc db, IfcProfileDef p, DuplicateOptions options) : base(db, p) { mProfileType = p.mProfileType; mProfileName = p.mProfileName; }

		/// <summary>
		/// The outline curves of the profile in its own plane, the outer first. A profile gives
		/// either these or its outer curve (GetCurve); each is made from the other.
		/// </summary>
		protected virtual List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// A subclass must override either this method or GetCurve. If it overrides neither,
			// the two defaults call each other until the stack overflows.
			Curve outer = GetCurve(options, cache);
			// When there is no outer curve the result is an empty list, never a list holding null.
			return outer == null ? new List<Curve>() : new List<Curve>() { outer };
		}
		/// <summary>
		/// Other profiles call this wrapper on profiles they hold, as the derived and composite
		/// profiles do with their parents and members. A protected member cannot be reached through
		/// such a reference.
		/// </summary>
		internal List<Curve> GetCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return getProfileCurves(options, cache); }
		/// <summary>
		/// The result is the first outline, which is the outer one in every override here, or null
		/// when there are no outlines.
		/// </summary>
		internal virtual Curve GetCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return getProfileCurves(options, cache).FirstOrDefault(); }
		/// <summary>
		/// The outlines as polylines; null where the profile has no polyline form.
		/// </summary>
		internal virtual List<Polyline> GetPolylines(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Each outline must convert. If a single curve is null or not a polyline, the whole
			// result is null rather than a partial list.
			List<Polyline> result = new List<Polyline>();
			foreach (Curve c in getProfileCurves(options, cache))
			{
				Polyline pl;
				// For the parameterized shapes, placed builds a PolylineCurve, so TryGetPolyline
				// succeeds. A hollow rectangle gives two closed polylines of five points each.
				if (c == null || !c.TryGetPolyline(out pl))
					return null;
				result.Add(pl);
			}
			return result;
		}
		internal virtual BoundingBox GetBoundingBox(Transform t, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The box starts Empty, and a union with Empty gives the other box. A profile with no
			// usable curves therefore returns BoundingBox.Empty.
			BoundingBox bb = BoundingBox.Empty;
			foreach (Curve c in getProfileCurves(options, cache))
			{
				if (c == null)
					continue;
				// The transform is applied to a copy, so the curve that getProfileCurves returned
				// is left as it was.
				Curve d = c.DuplicateCurve();
				d.Transform(t);
				// Passing true asks Rhino for the accurate box of the curve rather than the box of
				// its control points.
				bb.Union(d.GetBoundingBox(true));
			}
			return bb;
		}
		/// <summary>
		/// The box of the outlines placed by location, aligned to plane.
		/// </summary>
		internal BoundingBox GetBoundingBox(Plane plane, Transform location, double tol)
		{
			BoundingBox bb = BoundingBox.Empty;
			// Both geometry tolerances are set to tol and the angle tolerance to one degree in
			// radians. No cache is passed, so the curves are built fresh.
			foreach (Curve c in getProfileCurves(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, Math.PI / 180), null))
			{
				if (c == null)
					continue;
				Curve d = c.DuplicateCurve();
				d.Transform(location);
				// GetBoundingBox(plane) measures the box in the coordinates of plane, not in world
				// coordinates.
				bb.Union(d.GetBoundingBox(plane));
			}
			return bb;
		}
		/// <summary>
		/// The base returns the name alone. The rectangle replaces this with its dimensions.
		/// </summary>
		internal virtual string BuildDescription() { return mProfileName; }
		/// <summary>
		/// A closed Rhino curve as a profile: a circle profile for a circle in the xy plane, else an
		/// arbitrary closed profile of the curve converted.
		/// </summary>
		internal static IfcProfileDef Convert(DatabaseIfc db, string name, Curve curve, IfcRepresentationItem.ConvertCurveOptions options, List<int> addedEntities)
		{
			Circle circle;
			// IsParallelTo returns 1 for parallel, -1 for antiparallel and 0 otherwise. A circle
			// whose normal points up or down is therefore accepted, while a tilted circle falls
			// through to the general conversion.
			if (curve.TryGetCircle(out circle, options.Tolerance) && circle.Plane.ZAxis.IsParallelTo(Vector3d.ZAxis) != 0)
			{
				// Only the radius goes into the profile itself. The centre is given by a Position,
				// and only when it is needed.
				IfcCircleProfileDef profile = new IfcCircleProfileDef(db, name, circle.Radius, addedEntities);
				// A circle centred at (5, 0, 0) with radius 2 becomes a circle profile of radius 2
				// with its Position at (5, 0). The centre's Z and the circle's own X direction are
				// dropped, and the Position uses the world X axis.
				if (circle.Center.DistanceTo(Point3d.Origin) > options.Tolerance)
					profile.Position = new IfcAxis2Placement2D(db, new Point2d(circle.Center.X, circle.Center.Y), Vector2d.XAxis);
				return profile;
			}
			// Every other curve becomes an arbitrary closed profile. When convertToIFCCurve
			// returns null, Convert returns null too.
			IfcBoundedCurve outer = IfcBoundedCurve.convertToIFCCurve(db, curve, options, addedEntities);
			return outer == null ? null : new IfcArbitraryClosedProfileDef(db, name, outer, addedEntities);
		}
		/// <summary>
		/// Profiles of closed curves: the largest with the curves inside it as its voids, each other
		/// curve a profile of its own.
		/// </summary>
		internal static List<IfcProfileDef> ConvertToProfiles(DatabaseIfc db, string name, List<Curve> curves, IfcRepresentationItem.ConvertCurveOptions options, List<int> addedEntities)
		{
			List<IfcProfileDef> result = new List<IfcProfileDef>();
			// Null curves are dropped, and the rest are sorted from largest to smallest
			// bounding-box diagonal. For diagonals of 10, 2 and 15 the order is 15, 10, 2.
			List<Curve> remaining = curves.Where(x => x != null).OrderByDescending(x => x.GetBoundingBox(true).Diagonal.Length).ToList();
			if (remaining.Count == 0)
				return result;
			// The curve with the largest box is taken as the outer boundary.
			Curve outer = remaining[0];
			BoundingBox outerBox = outer.GetBoundingBox(true);
			// A curve counts as a void when its bounding box lies inside the outer's box. This is
			// a box test, so a curve whose box fits but which crosses the outer boundary is still
			// treated as a void.
			List<Curve> voids = remaining.Skip(1).Where(x => outerBox.Contains(x.GetBoundingBox(true))).ToList();
			if (voids.Count == 0)
				result.Add(Convert(db, name, outer, options, addedEntities));
			else
			{
				IfcBoundedCurve outerCurve = IfcBoundedCurve.convertToIFCCurve(db, outer, options, addedEntities);
				List<IfcCurve> innerCurves = voids.Select(x => IfcBoundedCurve.convertToIFCCurve(db, x, options, addedEntities) as IfcCurve).ToList();
				// The profile with voids is added only if the outer curve and every inner curve
				// convert. If any fails, nothing is added for the outer curve or for its voids,
				// because the loop below skips the voids.
				if (outerCurve != null && innerCurves.All(x => x != null))
				{
					IfcArbitraryProfileDefWithVoids profile = new IfcArbitraryProfileDefWithVoids(name, outerCurve, innerCurves);
					// This constructor takes no addedEntities list, so the StepId is recorded
					// here.
					addedEntities.Add(profile.StepId);
					result.Add(profile);
				}
			}
			// Each curve whose box is not inside the outer's box becomes a separate profile
			// without voids. These are added after the first profile.
			foreach (Curve curve in remaining.Skip(1).Where(x => !voids.Contains(x)))
				result.Add(Convert(db, name, curve, options, addedEntities));
			// This removes the nulls that Convert returns for curves it could not convert.
			return result.Where(x => x != null).ToList();
		}
		/// <summary>
		/// The plane in which the profile fits the curves; matching a named profile to curves needs
		/// a geometry kernel, so Plane.Unset.
		/// </summary>
		internal Plane createPlane(List<Curve> curves) { return Plane.Unset; }
		/// <summary>
		/// None of the profiles here overrides this, so calling it leaves their dimensions
		/// unchanged.
		/// </summary>
		internal virtual void ApplyScale(ScaleOptions options) { }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The type is always written. The name is written only when it is not empty.
			obj["ProfileType"] = mProfileType.ToString();
			if (!string.IsNullOrEmpty(mProfileName))
				obj["ProfileName"] = mProfileName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["ProfileType"] != null)
				Enum.TryParse(obj["ProfileType"].Value<string>(), true, out mProfileType);
			// Unlike the type, the name is assigned whatever extractString returns, even when the
			// key is absent.
			mProfileName = extractString(obj["ProfileName"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The type is written in lower case. ReadXml parses with ignoreCase set to true, so
			// the value round-trips.
			xml.SetAttribute("ProfileType", mProfileType.ToString().ToLower());
			if (!string.IsNullOrEmpty(mProfileName))
				xml.SetAttribute("ProfileName", mProfileName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("ProfileType"))
				Enum.TryParse(xml.GetAttribute("ProfileType"), true, out mProfileType);
			if (xml.HasAttribute("ProfileName"))
				mProfileName = xml.GetAttribute("ProfileName");
		}
		/// <summary>
		/// These are the first two STEP attributes, type and then name. Every subclass appends its
		/// own attributes after them.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Enum(mProfileType) + "," + GeometryStep.Text(mProfileName); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// AREA is the value ParseEnum is given to fall back on.
			mProfileType = GeometryStep.ParseEnum(str, ref pos, len, IfcProfileTypeEnum.AREA);
			// The quoted string is stripped from the record and its STEP escapes are decoded.
			mProfileName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcProfileDef p = other as IfcProfileDef;
			// Only the type is compared at this level. Two profiles that differ only in name pass
			// this check.
			return p != null && p.mProfileType == mProfileType && base.IsEquivalentTo(other, tol);
		}
	}
	[Serializable]
	public abstract class IfcParameterizedProfileDef : IfcProfileDef
	{
		/// <summary>
		/// A null Position means the profile sits at the origin. Transform() then returns the
		/// identity.
		/// </summary>
		internal IfcAxis2Placement2D mPosition = null; // optional from IFC4
		public IfcAxis2Placement2D Position { get { return mPosition; } set { mPosition = value; } }

		protected IfcParameterizedProfileDef() : base() { }
		/// <summary>
		/// IFC2x3 requires a position, so the profile is placed at the origin there.
		/// </summary>
		protected IfcParameterizedProfileDef(DatabaseIfc db, string name) : base(db, name) { if (db.Release < ReleaseVersion.IFC4) mPosition = db.Factory.Origin2dPlace; }
		/// <summary>
		/// This has the same pre-IFC4 rule as the constructor above, with the new StepId recorded
		/// in addedEntities.
		/// </summary>
		protected IfcParameterizedProfileDef(DatabaseIfc db, string name, List<int> addedEntities) : base(db, name, addedEntities) { if (db.Release < ReleaseVersion.IFC4) mPosition = db.Factory.Origin2dPlace; }
		/// <summary>
		/// The placement is duplicated only when the source has one. Otherwise it stays null, which
		/// is allowed from IFC4.
		/// </summary>
		protected IfcParameterizedProfileDef(DatabaseIfc db, IfcParameterizedProfileDef p, DuplicateOptions options) : base(db, p, options) { if (p.mPosition != null) mPosition = db.Factory.Duplicate(p.mPosition, options); }
		/// <summary>
		/// The placement of the profile in the xy plane.
		/// </summary>
		internal Transform Transform() { return mPosition == null ? Rhino.Geometry.Transform.Identity : mPosition.Transform(); }
		/// <summary>
		/// The outline must hold at least one point, or points[0] throws. The outline is closed,
		/// made into a polyline curve and moved by Position. The four corners of a rectangle become
		/// five points.
		/// </summary>
		protected Curve placed(IEnumerable<Point3d> outline)
		{
			List<Point3d> points = outline.ToList();
			// Repeating the first point closes the polyline, which the Improve method and
			// TryGetPolyline consumers rely on.
			points.Add(points[0]);
			Curve c = new PolylineCurve(points);
			// The subclasses give their corners about the origin, and this step alone places them.
			// Without it, every parameterized outline would ignore Position.
			c.Transform(Transform());
			return c;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The placement is written as a nested object, after the base fields.
			GeometryStep.SetJson(obj, "Position", mPosition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or non-object Position is passed on as null.
			mPosition = mDatabase.ParseJsonObject<IfcAxis2Placement2D>(obj["Position"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Position", mPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPosition = GeometryStep.ReadXml<IfcAxis2Placement2D>(mDatabase, xml, "Position");
		}
		/// <summary>
		/// Position follows the base's type and name, so it is the third STEP attribute of every
		/// parameterized profile.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mPosition); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// This is read at the same position BuildStringSTEP writes it, so the subclass readers
			// that follow start at their first dimension.
			mPosition = GeometryStep.Link<IfcAxis2Placement2D>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcArbitraryClosedProfileDef : IfcProfileDef
	{
		/// <summary>
		/// The outer boundary as an IFC curve entity. getProfileCurves and BuildStringSTEP both
		/// dereference it.
		/// </summary>
		internal IfcCurve mOuterCurve = null;
		public IfcCurve OuterCurve { get { return mOuterCurve; } set { mOuterCurve = value; } }

		internal IfcArbitraryClosedProfileDef() : base() { }
		/// <summary>
		/// The outer curve is duplicated into the target database through its factory, not shared
		/// with the source.
		/// </summary>
		internal IfcArbitraryClosedProfileDef(DatabaseIfc db, IfcArbitraryClosedProfileDef p, DuplicateOptions options) : base(db, p, options) { mOuterCurve = db.Factory.Duplicate(p.mOuterCurve, options); }
		/// <summary>
		/// The database comes from outerCurve, so outerCurve must not be null.
		/// </summary>
		public IfcArbitraryClosedProfileDef(string name, IfcCurve outerCurve) : base(outerCurve.Database, name) { mOuterCurve = outerCurve; }
		/// <summary>
		/// A polyline outline loses the points within tolerance of the one before and those on a
		/// straight run (within angleTolerance), and is closed on its first point. True when it
		/// changed.
		/// </summary>
		internal bool Improve(double tolerance, double angleTolerance)
		{
			IfcPolyline polyline = mOuterCurve as IfcPolyline;
			// A closed triangle already has four points, its three corners plus the repeated
			// start, so a polyline with fewer points is left as it is.
			if (polyline == null || polyline.mPoints.Count < 4)
				return false;
			// The first point is always kept, even when it lies in the middle of a straight run.
			List<IfcCartesianPoint> points = new List<IfcCartesianPoint>() { polyline.mPoints[0] };
			for (int i = 1; i < polyline.mPoints.Count; i++)
			{
				IfcCartesianPoint point = polyline.mPoints[i];
				// A point closer than tolerance to the last kept point is skipped. Points (0,0),
				// (0.0001,0), (1,0) with a tolerance of 0.001 keep (0,0) and (1,0).
				if (point.Location.DistanceTo(points[points.Count - 1].Location) < tolerance)
					continue;
				if (points.Count > 1)
				{
					Point3d before = points[points.Count - 2].Location, at = points[points.Count - 1].Location;
					// When the turn from the previous segment to the new one is smaller than
					// angleTolerance, in radians, the middle point is removed. For (0,0), (1,0),
					// (2,0) the angle is 0, so (1,0) is dropped. A full reversal has an angle of π
					// and is kept.
					if (Vector3d.VectorAngle(at - before, point.Location - at) < angleTolerance)
						points.RemoveAt(points.Count - 1);
				}
				points.Add(point);
			}
			// The loop has copied the original closing point. When it is within tolerance of the
			// start, it is replaced by the very first IfcCartesianPoint. Otherwise that point is
			// appended, so the outline ends on its first point either way.
			if (points[points.Count - 1].Location.DistanceTo(points[0].Location) < tolerance)
				points[points.Count - 1] = points[0];
			else
				points.Add(points[0]);
			// SequenceEqual compares the points with their Equals. When nothing was removed or
			// replaced, or too few points remain, the polyline is not touched.
			if (points.Count < 4 || points.SequenceEqual(polyline.mPoints))
				return false;
			// The point list is rewritten in place, so every holder of this IfcPolyline sees the
			// simplified outline.
			polyline.mPoints.Clear();
			polyline.mPoints.AddRange(points);
			return true;
		}
		/// <summary>
		/// The profile of a brep of one planar face, in the plane of the face (its X axis along the
		/// guidance where that lies in the plane), given in plane; null when the face is not
		/// planar.
		/// </summary>
		internal static IfcProfileDef create(DatabaseIfc db, string name, Brep brep, IfcRepresentationItem.ConvertCurveOptions options, Vector3d guidance, List<int> addedEntities, out Plane plane)
		{
			plane = Plane.Unset;
			// Only a brep of exactly one face is handled. Any other brep gives null.
			BrepFace face = brep.Faces.Count == 1 ? brep.Faces[0] : null;
			Plane facePlane;
			if (face == null || !face.TryGetPlane(out facePlane, options.Tolerance))
				return null;
			// After the flip, the plane's normal follows the face's orientation rather than the
			// normal of the underlying surface.
			if (face.OrientationIsReversed)
				facePlane.Flip();
			// This projects guidance onto the face plane by removing its normal part. Guidance
			// (1,0,1) on a plane with normal (0,0,1) gives x = (1,0,0).
			Vector3d x = guidance - facePlane.ZAxis * (guidance * facePlane.ZAxis);
			// An invalid guidance, or one almost along the normal (projection no longer than the
			// tolerance), keeps the face plane's own X axis.
			if (guidance.IsValid && x.Length > options.Tolerance)
				facePlane = new Plane(facePlane.Origin, x, Vector3d.CrossProduct(facePlane.ZAxis, x));
			// The out parameter is set before the loops are converted, so the caller gets the
			// plane even when the conversion returns nothing.
			plane = facePlane;
			// The loops are re-expressed relative to facePlane, so the profile is given in that
			// plane's coordinates.
			Transform toPlane = Transform.ChangeBasis(Plane.WorldXY, facePlane);
			// The outer loop is put first and the inner loops after it. Loops that give no 3D
			// curve are dropped.
			List<Curve> loops = face.Loops.OrderBy(l => l.LoopType == BrepLoopType.Outer ? 0 : 1).Select(l => l.To3dCurve()).Where(c => c != null).ToList();
			foreach (Curve loop in loops)
				loop.Transform(toPlane);
			// ConvertToProfiles sorts again by box size, so for a face the outer loop is taken as
			// the outer curve. Only the first profile is returned.
			return ConvertToProfiles(db, name, loops, options, addedEntities).FirstOrDefault();
		}
		/// <summary>
		/// The profile of the outline of an extruded brep found between its kinks; needs a geometry
		/// kernel, so null.
		/// </summary>
		internal static IfcProfileDef tryCreateFromKink(DatabaseIfc db, string name, Brep brep, IfcRepresentationItem.ConvertCurveOptions options, Vector3d extrusion, List<int> addedEntities, out Plane plane)
		{
			// The out parameter must be assigned on every path, so it is set to Unset before the
			// null return.
			plane = Plane.Unset;
			return null;
		}
		/// <summary>
		/// The pieces of the profile either side of the plane; needs a geometry kernel, so null.
		/// </summary>
		internal List<IfcProfileDef> cut(Plane plane, double tol, double angleTolerance) { return null; }
		/// <summary>
		/// This stores the given IFC curve and records this profile's StepId.
		/// </summary>
		internal IfcArbitraryClosedProfileDef(DatabaseIfc db, string name, IfcCurve outerCurve, List<int> addedEntities) : base(db, name, addedEntities) { mOuterCurve = outerCurve; }
		/// <summary>
		/// The Rhino polyline becomes a new IfcPolyline. That polyline constructor is given
		/// addedEntities as well.
		/// </summary>
		internal IfcArbitraryClosedProfileDef(DatabaseIfc db, string name, Polyline outline, List<int> addedEntities) : this(db, name, new IfcPolyline(db, outline, addedEntities), addedEntities) { }
		/// <summary>
		/// There is one outline, the outer curve, which may be null when the IFC curve produces no
		/// geometry. The base methods skip nulls, and GetPolylines returns null for them.
		/// </summary>
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new List<Curve>() { mOuterCurve.GetCurve(options, cache) }; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "OuterCurve", mOuterCurve, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mOuterCurve = mDatabase.ParseJsonObject<IfcCurve>(obj["OuterCurve"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "OuterCurve", mOuterCurve, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mOuterCurve = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "OuterCurve");
		}
		/// <summary>
		/// The outer curve is written as a plain reference, so it must be set before STEP output.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mOuterCurve.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// This is read right after the base attributes, matching the single reference that
			// BuildStringSTEP writes.
			mOuterCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
		}
		protected override List<T> Extract<T>(Type type)
		{
			// Items of type T found inside the outer curve are added, so searches through the
			// profile reach its geometry.
			List<T> result = base.Extract<T>(type);
			if (mOuterCurve != null)
				result.AddRange(mOuterCurve.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef
	{
		/// <summary>
		/// The voids, each a closed IFC curve, are kept apart from the outer curve held by the
		/// base.
		/// </summary>
		internal SET<IfcCurve> mInnerCurves = new SET<IfcCurve>();
		public SET<IfcCurve> InnerCurves { get { return mInnerCurves; } }

		internal IfcArbitraryProfileDefWithVoids() : base() { }
		/// <summary>
		/// Each inner curve is duplicated into the target database in turn.
		/// </summary>
		internal IfcArbitraryProfileDefWithVoids(DatabaseIfc db, IfcArbitraryProfileDefWithVoids p, DuplicateOptions options) : base(db, p, options) { mInnerCurves.AddRange(p.mInnerCurves.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database is taken from the outer curve, and the inner curves are assumed to live in
		/// the same one.
		/// </summary>
		public IfcArbitraryProfileDefWithVoids(string name, IfcCurve outerCurve, IEnumerable<IfcCurve> innerCurves) : base(name, outerCurve) { mInnerCurves.AddRange(innerCurves); }
		public IfcArbitraryProfileDefWithVoids(string name, IfcCurve outerCurve, IfcCurve innerCurve) : this(name, outerCurve, new IfcCurve[] { innerCurve }) { }
		/// <summary>
		/// This records the StepId, which the public constructors do not.
		/// </summary>
		internal IfcArbitraryProfileDefWithVoids(string name, IfcCurve outerCurve, IEnumerable<IfcCurve> innerCurves, List<int> addedEntities) : this(name, outerCurve, innerCurves) { addedEntities.Add(StepId); }
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The outer curve comes first and the inner curves follow in set order. This keeps
			// GetCurve, which takes the first curve, returning the outer boundary.
			List<Curve> result = base.getProfileCurves(options, cache);
			result.AddRange(mInnerCurves.Select(x => x.GetCurve(options, cache)));
			return result;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "InnerCurves", mInnerCurves.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The curves are appended to the set, so parsing expects a profile that has no inner
			// curves yet.
			mInnerCurves.AddRange(GeometryStep.ParseJson<IfcCurve>(mDatabase, obj["InnerCurves"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "InnerCurves", mInnerCurves.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mInnerCurves.AddRange(GeometryStep.ReadXmlList<IfcCurve>(mDatabase, xml, "InnerCurves"));
		}
		/// <summary>
		/// The inner curves are written as a list of references after the outer curve.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Links(mInnerCurves); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the same order as written, after the outer curve reference.
			mInnerCurves.AddRange(GeometryStep.Links<IfcCurve>(str, ref pos, len, dictionary));
		}
	}
	[Serializable]
	public class IfcArbitraryOpenProfileDef : IfcProfileDef
	{
		/// <summary>
		/// An open bounded curve. The profile describes a line-like section, not an area.
		/// </summary>
		internal IfcBoundedCurve mCurve = null;
		public IfcBoundedCurve Curve { get { return mCurve; } set { mCurve = value; } }

		internal IfcArbitraryOpenProfileDef() : base() { }
		/// <summary>
		/// The curve is duplicated into the target database.
		/// </summary>
		internal IfcArbitraryOpenProfileDef(DatabaseIfc db, IfcArbitraryOpenProfileDef p, DuplicateOptions options) : base(db, p, options) { mCurve = db.Factory.Duplicate(p.mCurve, options); }
		/// <summary>
		/// The type is set to CURVE because an open curve encloses no area. The database comes from
		/// curve, so curve must not be null.
		/// </summary>
		public IfcArbitraryOpenProfileDef(string name, IfcBoundedCurve curve) : base(curve.Database, name) { mCurve = curve; mProfileType = IfcProfileTypeEnum.CURVE; }
		/// <summary>
		/// A single open curve. The base bounding-box methods work on it, and GetPolylines works on
		/// it when the curve is a polyline.
		/// </summary>
		protected override List<Rhino.Geometry.Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new List<Rhino.Geometry.Curve>() { mCurve.GetCurve(options, cache) }; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Curve", mCurve, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mCurve = mDatabase.ParseJsonObject<IfcBoundedCurve>(obj["Curve"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Curve", mCurve, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mCurve = GeometryStep.ReadXml<IfcBoundedCurve>(mDatabase, xml, "Curve");
		}
		/// <summary>
		/// The curve is written as a plain reference, so it must be set first.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mCurve.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mCurve = GeometryStep.Link<IfcBoundedCurve>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcRectangleProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Full widths along X and Y, centred on the profile origin before Position is applied.
		/// </summary>
		internal double mXDim = 0, mYDim = 0;
		public double XDim { get { return mXDim; } set { mXDim = value; } }
		public double YDim { get { return mYDim; } set { mYDim = value; } }

		internal IfcRectangleProfileDef() : base() { }
		internal IfcRectangleProfileDef(DatabaseIfc db, IfcRectangleProfileDef p, DuplicateOptions options) : base(db, p, options) { mXDim = p.mXDim; mYDim = p.mYDim; }
		public IfcRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim) : base(db, name) { mXDim = xDim; mYDim = yDim; }
		internal IfcRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim, List<int> addedEntities) : base(db, name, addedEntities) { mXDim = xDim; mYDim = yDim; }
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// These are half-dimensions. XDim 200 and YDim 100 give the corners (±100, ±50),
			// listed anticlockwise from (-100, -50).
			double x = mXDim / 2, y = mYDim / 2;
			return new List<Curve>() { placed(new Point3d[] { new Point3d(-x, -y, 0), new Point3d(x, -y, 0), new Point3d(x, y, 0), new Point3d(-x, y, 0) }) };
		}
		/// <summary>
		/// For XDim 200 and YDim 100 the description reads RECT:200x100.
		/// </summary>
		internal override string BuildDescription() { return "RECT:" + mXDim + "x" + mYDim; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// NaN values are left out. The default of 0 is written.
			if (!double.IsNaN(mXDim))
				obj["XDim"] = mXDim;
			if (!double.IsNaN(mYDim))
				obj["YDim"] = mYDim;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mXDim = extractDouble(obj["XDim"]);
			mYDim = extractDouble(obj["YDim"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mXDim))
				xml.SetAttribute("XDim", ParserSTEP.DoubleToString(mXDim));
			if (!double.IsNaN(mYDim))
				xml.SetAttribute("YDim", ParserSTEP.DoubleToString(mYDim));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("XDim"))
				mXDim = ParserSTEP.ParseDouble(xml.GetAttribute("XDim"));
			if (xml.HasAttribute("YDim"))
				mYDim = ParserSTEP.ParseDouble(xml.GetAttribute("YDim"));
		}
		/// <summary>
		/// The two dimensions follow Position, XDim first and then YDim.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + formatLength(mXDim) + "," + formatLength(mYDim); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The dimensions are read in the order they are written.
			mXDim = ParserSTEP.StripDouble(str, ref pos, len);
			mYDim = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcRectangleHollowProfileDef : IfcRectangleProfileDef
	{
		/// <summary>
		/// Fillet radii of NaN mean the value is absent. They are written through
		/// DoubleOptionalToString, while the wall thickness is a required length.
		/// </summary>
		internal double mWallThickness = 0, mInnerFilletRadius = double.NaN, mOuterFilletRadius = double.NaN;
		public double WallThickness { get { return mWallThickness; } set { mWallThickness = value; } }
		public double InnerFilletRadius { get { return mInnerFilletRadius; } set { mInnerFilletRadius = value; } }
		public double OuterFilletRadius { get { return mOuterFilletRadius; } set { mOuterFilletRadius = value; } }

		internal IfcRectangleHollowProfileDef() : base() { }
		internal IfcRectangleHollowProfileDef(DatabaseIfc db, IfcRectangleHollowProfileDef p, DuplicateOptions options) : base(db, p, options) { mWallThickness = p.mWallThickness; mInnerFilletRadius = p.mInnerFilletRadius; mOuterFilletRadius = p.mOuterFilletRadius; }
		public IfcRectangleHollowProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double wallThickness) : base(db, name, xDim, yDim) { mWallThickness = wallThickness; }
		internal IfcRectangleHollowProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double wallThickness, List<int> addedEntities) : base(db, name, xDim, yDim, addedEntities) { mWallThickness = wallThickness; }
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The outer rectangle comes from the base, placed by Position.
			List<Curve> result = base.getProfileCurves(options, cache);
			// The inner rectangle sits inward by the wall on every side. A 200 × 100 section with
			// a wall of 10 gives inner corners at (±90, ±40). Fillets are not drawn.
			double x = mXDim / 2 - mWallThickness, y = mYDim / 2 - mWallThickness;
			// The inner outline goes through placed as well, so both loops move together. Outer
			// then inner matches the order of the arbitrary profiles with voids.
			result.Add(placed(new Point3d[] { new Point3d(-x, -y, 0), new Point3d(x, -y, 0), new Point3d(x, y, 0), new Point3d(-x, y, 0) }));
			return result;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mWallThickness))
				obj["WallThickness"] = mWallThickness;
			if (!double.IsNaN(mInnerFilletRadius))
				obj["InnerFilletRadius"] = mInnerFilletRadius;
			if (!double.IsNaN(mOuterFilletRadius))
				obj["OuterFilletRadius"] = mOuterFilletRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mWallThickness = extractDouble(obj["WallThickness"]);
			mInnerFilletRadius = extractDouble(obj["InnerFilletRadius"]);
			mOuterFilletRadius = extractDouble(obj["OuterFilletRadius"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mWallThickness))
				xml.SetAttribute("WallThickness", ParserSTEP.DoubleToString(mWallThickness));
			if (!double.IsNaN(mInnerFilletRadius))
				xml.SetAttribute("InnerFilletRadius", ParserSTEP.DoubleToString(mInnerFilletRadius));
			if (!double.IsNaN(mOuterFilletRadius))
				xml.SetAttribute("OuterFilletRadius", ParserSTEP.DoubleToString(mOuterFilletRadius));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("WallThickness"))
				mWallThickness = ParserSTEP.ParseDouble(xml.GetAttribute("WallThickness"));
			if (xml.HasAttribute("InnerFilletRadius"))
				mInnerFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("InnerFilletRadius"));
			if (xml.HasAttribute("OuterFilletRadius"))
				mOuterFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("OuterFilletRadius"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The wall thickness, inner fillet and outer fillet follow the rectangle's XDim and
			// YDim.
			return base.BuildStringSTEP(release) + "," + formatLength(mWallThickness) + "," + ParserSTEP.DoubleOptionalToString(mInnerFilletRadius) + "," + ParserSTEP.DoubleOptionalToString(mOuterFilletRadius);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// These three are read in the order BuildStringSTEP writes them.
			mWallThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mInnerFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mOuterFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef
	{
		/// <summary>
		/// This class has no getProfileCurves of its own, so its outline is the base rectangle with
		/// sharp corners. The radius is only stored and written.
		/// </summary>
		internal double mRoundingRadius = 0;
		public double RoundingRadius { get { return mRoundingRadius; } set { mRoundingRadius = value; } }
		internal IfcRoundedRectangleProfileDef() : base() { }
		internal IfcRoundedRectangleProfileDef(DatabaseIfc db, IfcRoundedRectangleProfileDef p, DuplicateOptions options) : base(db, p, options) { mRoundingRadius = p.mRoundingRadius; }
		public IfcRoundedRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double roundingRadius) : base(db, name, xDim, yDim) { mRoundingRadius = roundingRadius; }
		internal IfcRoundedRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double roundingRadius, List<int> addedEntities) : base(db, name, xDim, yDim, addedEntities) { mRoundingRadius = roundingRadius; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mRoundingRadius))
				obj["RoundingRadius"] = mRoundingRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRoundingRadius = extractDouble(obj["RoundingRadius"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mRoundingRadius))
				xml.SetAttribute("RoundingRadius", ParserSTEP.DoubleToString(mRoundingRadius));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("RoundingRadius"))
				mRoundingRadius = ParserSTEP.ParseDouble(xml.GetAttribute("RoundingRadius"));
		}
		/// <summary>
		/// The radius is the last attribute, after XDim and YDim.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + formatLength(mRoundingRadius); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRoundingRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcIShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// A FilletRadius of NaN means none is given, and it is written as an optional value.
		/// </summary>
		internal double mOverallWidth = 0, mOverallDepth = 0, mWebThickness = 0, mFlangeThickness = 0, mFilletRadius = double.NaN;
		/// <summary>
		/// These two exist only in IFC4 and later. BuildStringSTEP and ParseStep include them only
		/// for those releases.
		/// </summary>
		internal double mFlangeEdgeRadius = double.NaN, mFlangeSlope = double.NaN; // IFC4
		public double OverallWidth { get { return mOverallWidth; } set { mOverallWidth = value; } }
		public double OverallDepth { get { return mOverallDepth; } set { mOverallDepth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double FlangeThickness { get { return mFlangeThickness; } set { mFlangeThickness = value; } }
		public double FilletRadius { get { return mFilletRadius; } set { mFilletRadius = value; } }
		public double FlangeEdgeRadius { get { return mFlangeEdgeRadius; } set { mFlangeEdgeRadius = value; } }
		public double FlangeSlope { get { return mFlangeSlope; } set { mFlangeSlope = value; } }

		internal IfcIShapeProfileDef() : base() { }
		internal IfcIShapeProfileDef(DatabaseIfc db, IfcIShapeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mOverallWidth = p.mOverallWidth;
			mOverallDepth = p.mOverallDepth;
			mWebThickness = p.mWebThickness;
			mFlangeThickness = p.mFlangeThickness;
			mFilletRadius = p.mFilletRadius;
			mFlangeEdgeRadius = p.mFlangeEdgeRadius;
			mFlangeSlope = p.mFlangeSlope;
		}
		/// <summary>
		/// The parameters run depth before width, while the fields and STEP attributes run width
		/// before depth.
		/// </summary>
		public IfcIShapeProfileDef(DatabaseIfc db, string name, double overallDepth, double overallWidth, double webThickness, double flangeThickness, double filletRadius) : base(db, name)
		{
			mOverallDepth = overallDepth;
			mOverallWidth = overallWidth;
			mWebThickness = webThickness;
			mFlangeThickness = flangeThickness;
			mFilletRadius = filletRadius;
		}
		/// <summary>
		/// This constructor takes no fillet, so FilletRadius stays NaN.
		/// </summary>
		internal IfcIShapeProfileDef(DatabaseIfc db, string name, double overallDepth, double overallWidth, double webThickness, double flangeThickness, List<int> addedEntities) : base(db, name, addedEntities)
		{
			mOverallDepth = overallDepth;
			mOverallWidth = overallWidth;
			mWebThickness = webThickness;
			mFlangeThickness = flangeThickness;
		}
		/// <summary>
		/// The outline without fillets.
		/// </summary>
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// These are half the width, depth and web and the full flange thickness. For width
			// 100, depth 200, web 6 and flange 10 they are w = 50, d = 100, t = 3, f = 10.
			double w = mOverallWidth / 2, d = mOverallDepth / 2, t = mWebThickness / 2, f = mFlangeThickness;
			// Twelve corners run anticlockwise from the bottom-left. In the example, the bottom
			// flange is (-50,-100), (50,-100), (50,-90), then the web is at (3,-90) to (3,90),
			// then the top flange.
			return new List<Curve>() { placed(new Point3d[] { new Point3d(-w, -d, 0), new Point3d(w, -d, 0), new Point3d(w, -d + f, 0), new Point3d(t, -d + f, 0), new Point3d(t, d - f, 0), new Point3d(w, d - f, 0),
				new Point3d(w, d, 0), new Point3d(-w, d, 0), new Point3d(-w, d - f, 0), new Point3d(-t, d - f, 0), new Point3d(-t, -d + f, 0), new Point3d(-w, -d + f, 0) }) };
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mOverallWidth))
				obj["OverallWidth"] = mOverallWidth;
			if (!double.IsNaN(mOverallDepth))
				obj["OverallDepth"] = mOverallDepth;
			if (!double.IsNaN(mWebThickness))
				obj["WebThickness"] = mWebThickness;
			if (!double.IsNaN(mFlangeThickness))
				obj["FlangeThickness"] = mFlangeThickness;
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mFlangeEdgeRadius))
				obj["FlangeEdgeRadius"] = mFlangeEdgeRadius;
			if (!double.IsNaN(mFlangeSlope))
				obj["FlangeSlope"] = mFlangeSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mOverallWidth = extractDouble(obj["OverallWidth"]);
			mOverallDepth = extractDouble(obj["OverallDepth"]);
			mWebThickness = extractDouble(obj["WebThickness"]);
			mFlangeThickness = extractDouble(obj["FlangeThickness"]);
			mFilletRadius = extractDouble(obj["FilletRadius"]);
			mFlangeEdgeRadius = extractDouble(obj["FlangeEdgeRadius"]);
			mFlangeSlope = extractDouble(obj["FlangeSlope"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mOverallWidth))
				xml.SetAttribute("OverallWidth", ParserSTEP.DoubleToString(mOverallWidth));
			if (!double.IsNaN(mOverallDepth))
				xml.SetAttribute("OverallDepth", ParserSTEP.DoubleToString(mOverallDepth));
			if (!double.IsNaN(mWebThickness))
				xml.SetAttribute("WebThickness", ParserSTEP.DoubleToString(mWebThickness));
			if (!double.IsNaN(mFlangeThickness))
				xml.SetAttribute("FlangeThickness", ParserSTEP.DoubleToString(mFlangeThickness));
			if (!double.IsNaN(mFilletRadius))
				xml.SetAttribute("FilletRadius", ParserSTEP.DoubleToString(mFilletRadius));
			if (!double.IsNaN(mFlangeEdgeRadius))
				xml.SetAttribute("FlangeEdgeRadius", ParserSTEP.DoubleToString(mFlangeEdgeRadius));
			if (!double.IsNaN(mFlangeSlope))
				xml.SetAttribute("FlangeSlope", ParserSTEP.DoubleToString(mFlangeSlope));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("OverallWidth"))
				mOverallWidth = ParserSTEP.ParseDouble(xml.GetAttribute("OverallWidth"));
			if (xml.HasAttribute("OverallDepth"))
				mOverallDepth = ParserSTEP.ParseDouble(xml.GetAttribute("OverallDepth"));
			if (xml.HasAttribute("WebThickness"))
				mWebThickness = ParserSTEP.ParseDouble(xml.GetAttribute("WebThickness"));
			if (xml.HasAttribute("FlangeThickness"))
				mFlangeThickness = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeThickness"));
			if (xml.HasAttribute("FilletRadius"))
				mFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("FilletRadius"));
			if (xml.HasAttribute("FlangeEdgeRadius"))
				mFlangeEdgeRadius = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeEdgeRadius"));
			if (xml.HasAttribute("FlangeSlope"))
				mFlangeSlope = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeSlope"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For releases before IFC4 the record ends at the fillet radius. From IFC4, the flange
			// edge radius and flange slope follow.
			return base.BuildStringSTEP(release) + "," + formatLength(mOverallWidth) + "," + formatLength(mOverallDepth) + "," + formatLength(mWebThickness) + "," + formatLength(mFlangeThickness) + "," +
				ParserSTEP.DoubleOptionalToString(mFilletRadius) + (release < ReleaseVersion.IFC4 ? "" : "," + ParserSTEP.DoubleOptionalToString(mFlangeEdgeRadius) + "," + ParserSTEP.DoubleOptionalToString(mFlangeSlope));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mOverallWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mOverallDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			// The IFC4 fields are read only for those releases, keeping pos aligned with what
			// BuildStringSTEP wrote.
			if (release >= ReleaseVersion.IFC4)
			{
				mFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
				mFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
			}
		}
	}
	[Serializable]
	public class IfcAsymmetricIShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// The bottom flange fillet radius is optional (NaN). The other bottom-flange values are
		/// required lengths.
		/// </summary>
		internal double mBottomFlangeWidth = 0, mOverallDepth = 0, mWebThickness = 0, mBottomFlangeThickness = 0, mBottomFlangeFilletRadius = double.NaN;
		/// <summary>
		/// A TopFlangeThickness of NaN is drawn with the bottom flange's thickness.
		/// </summary>
		internal double mTopFlangeWidth = 0, mTopFlangeThickness = double.NaN, mTopFlangeFilletRadius = double.NaN;
		/// <summary>
		/// These are written and read only from IFC4.
		/// </summary>
		internal double mBottomFlangeEdgeRadius = double.NaN, mBottomFlangeSlope = double.NaN, mTopFlangeEdgeRadius = double.NaN, mTopFlangeSlope = double.NaN; // IFC4
		/// <summary>
		/// This is written and read only before IFC4, where it ends the record.
		/// </summary>
		internal double mCentreOfGravityInY = double.NaN; // IFC2x3
		public double BottomFlangeWidth { get { return mBottomFlangeWidth; } set { mBottomFlangeWidth = value; } }
		public double OverallDepth { get { return mOverallDepth; } set { mOverallDepth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double BottomFlangeThickness { get { return mBottomFlangeThickness; } set { mBottomFlangeThickness = value; } }
		public double TopFlangeWidth { get { return mTopFlangeWidth; } set { mTopFlangeWidth = value; } }
		public double TopFlangeThickness { get { return mTopFlangeThickness; } set { mTopFlangeThickness = value; } }
		public double BottomFlangeFilletRadius { get { return mBottomFlangeFilletRadius; } set { mBottomFlangeFilletRadius = value; } }
		public double TopFlangeFilletRadius { get { return mTopFlangeFilletRadius; } set { mTopFlangeFilletRadius = value; } }
		public double BottomFlangeEdgeRadius { get { return mBottomFlangeEdgeRadius; } set { mBottomFlangeEdgeRadius = value; } }
		public double BottomFlangeSlope { get { return mBottomFlangeSlope; } set { mBottomFlangeSlope = value; } }
		public double TopFlangeEdgeRadius { get { return mTopFlangeEdgeRadius; } set { mTopFlangeEdgeRadius = value; } }
		public double TopFlangeSlope { get { return mTopFlangeSlope; } set { mTopFlangeSlope = value; } }

		internal IfcAsymmetricIShapeProfileDef() : base() { }
		internal IfcAsymmetricIShapeProfileDef(DatabaseIfc db, IfcAsymmetricIShapeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mBottomFlangeWidth = p.mBottomFlangeWidth; mOverallDepth = p.mOverallDepth; mWebThickness = p.mWebThickness; mBottomFlangeThickness = p.mBottomFlangeThickness; mBottomFlangeFilletRadius = p.mBottomFlangeFilletRadius;
			mTopFlangeWidth = p.mTopFlangeWidth; mTopFlangeThickness = p.mTopFlangeThickness; mTopFlangeFilletRadius = p.mTopFlangeFilletRadius;
			mBottomFlangeEdgeRadius = p.mBottomFlangeEdgeRadius; mBottomFlangeSlope = p.mBottomFlangeSlope; mTopFlangeEdgeRadius = p.mTopFlangeEdgeRadius; mTopFlangeSlope = p.mTopFlangeSlope;
			mCentreOfGravityInY = p.mCentreOfGravityInY;
		}
		/// <summary>
		/// This sets the five required dimensions. The top flange thickness and every radius and
		/// slope stay NaN.
		/// </summary>
		public IfcAsymmetricIShapeProfileDef(DatabaseIfc db, string name, double bottomFlangeWidth, double overallDepth, double webThickness, double bottomFlangeThickness, double topFlangeWidth) : base(db, name)
		{
			mBottomFlangeWidth = bottomFlangeWidth; mOverallDepth = overallDepth; mWebThickness = webThickness; mBottomFlangeThickness = bottomFlangeThickness; mTopFlangeWidth = topFlangeWidth;
		}
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// For a bottom flange width of 200, top width 100, depth 300, web 10, bottom flange 15
			// and top thickness NaN, the values are b = 100, u = 50, d = 150, t = 5, fb = 15, ft =
			// 15.
			double b = mBottomFlangeWidth / 2, u = mTopFlangeWidth / 2, d = mOverallDepth / 2, t = mWebThickness / 2, fb = mBottomFlangeThickness, ft = double.IsNaN(mTopFlangeThickness) ? fb : mTopFlangeThickness;
			return new List<Curve>() { placed(new Point3d[] { new Point3d(-b, -d, 0), new Point3d(b, -d, 0), new Point3d(b, -d + fb, 0), new Point3d(t, -d + fb, 0), new Point3d(t, d - ft, 0), new Point3d(u, d - ft, 0),
				new Point3d(u, d, 0), new Point3d(-u, d, 0), new Point3d(-u, d - ft, 0), new Point3d(-t, d - ft, 0), new Point3d(-t, -d + fb, 0), new Point3d(-b, -d + fb, 0) }) };
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mBottomFlangeWidth))
				obj["BottomFlangeWidth"] = mBottomFlangeWidth;
			if (!double.IsNaN(mOverallDepth))
				obj["OverallDepth"] = mOverallDepth;
			if (!double.IsNaN(mWebThickness))
				obj["WebThickness"] = mWebThickness;
			if (!double.IsNaN(mBottomFlangeThickness))
				obj["BottomFlangeThickness"] = mBottomFlangeThickness;
			if (!double.IsNaN(mBottomFlangeFilletRadius))
				obj["BottomFlangeFilletRadius"] = mBottomFlangeFilletRadius;
			if (!double.IsNaN(mTopFlangeWidth))
				obj["TopFlangeWidth"] = mTopFlangeWidth;
			if (!double.IsNaN(mTopFlangeThickness))
				obj["TopFlangeThickness"] = mTopFlangeThickness;
			if (!double.IsNaN(mTopFlangeFilletRadius))
				obj["TopFlangeFilletRadius"] = mTopFlangeFilletRadius;
			if (!double.IsNaN(mBottomFlangeEdgeRadius))
				obj["BottomFlangeEdgeRadius"] = mBottomFlangeEdgeRadius;
			if (!double.IsNaN(mBottomFlangeSlope))
				obj["BottomFlangeSlope"] = mBottomFlangeSlope;
			if (!double.IsNaN(mTopFlangeEdgeRadius))
				obj["TopFlangeEdgeRadius"] = mTopFlangeEdgeRadius;
			if (!double.IsNaN(mTopFlangeSlope))
				obj["TopFlangeSlope"] = mTopFlangeSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mBottomFlangeWidth = extractDouble(obj["BottomFlangeWidth"]);
			mOverallDepth = extractDouble(obj["OverallDepth"]);
			mWebThickness = extractDouble(obj["WebThickness"]);
			mBottomFlangeThickness = extractDouble(obj["BottomFlangeThickness"]);
			mBottomFlangeFilletRadius = extractDouble(obj["BottomFlangeFilletRadius"]);
			mTopFlangeWidth = extractDouble(obj["TopFlangeWidth"]);
			mTopFlangeThickness = extractDouble(obj["TopFlangeThickness"]);
			mTopFlangeFilletRadius = extractDouble(obj["TopFlangeFilletRadius"]);
			mBottomFlangeEdgeRadius = extractDouble(obj["BottomFlangeEdgeRadius"]);
			mBottomFlangeSlope = extractDouble(obj["BottomFlangeSlope"]);
			mTopFlangeEdgeRadius = extractDouble(obj["TopFlangeEdgeRadius"]);
			mTopFlangeSlope = extractDouble(obj["TopFlangeSlope"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mBottomFlangeWidth))
				xml.SetAttribute("BottomFlangeWidth", ParserSTEP.DoubleToString(mBottomFlangeWidth));
			if (!double.IsNaN(mOverallDepth))
				xml.SetAttribute("OverallDepth", ParserSTEP.DoubleToString(mOverallDepth));
			if (!double.IsNaN(mWebThickness))
				xml.SetAttribute("WebThickness", ParserSTEP.DoubleToString(mWebThickness));
			if (!double.IsNaN(mBottomFlangeThickness))
				xml.SetAttribute("BottomFlangeThickness", ParserSTEP.DoubleToString(mBottomFlangeThickness));
			if (!double.IsNaN(mBottomFlangeFilletRadius))
				xml.SetAttribute("BottomFlangeFilletRadius", ParserSTEP.DoubleToString(mBottomFlangeFilletRadius));
			if (!double.IsNaN(mTopFlangeWidth))
				xml.SetAttribute("TopFlangeWidth", ParserSTEP.DoubleToString(mTopFlangeWidth));
			if (!double.IsNaN(mTopFlangeThickness))
				xml.SetAttribute("TopFlangeThickness", ParserSTEP.DoubleToString(mTopFlangeThickness));
			if (!double.IsNaN(mTopFlangeFilletRadius))
				xml.SetAttribute("TopFlangeFilletRadius", ParserSTEP.DoubleToString(mTopFlangeFilletRadius));
			if (!double.IsNaN(mBottomFlangeEdgeRadius))
				xml.SetAttribute("BottomFlangeEdgeRadius", ParserSTEP.DoubleToString(mBottomFlangeEdgeRadius));
			if (!double.IsNaN(mBottomFlangeSlope))
				xml.SetAttribute("BottomFlangeSlope", ParserSTEP.DoubleToString(mBottomFlangeSlope));
			if (!double.IsNaN(mTopFlangeEdgeRadius))
				xml.SetAttribute("TopFlangeEdgeRadius", ParserSTEP.DoubleToString(mTopFlangeEdgeRadius));
			if (!double.IsNaN(mTopFlangeSlope))
				xml.SetAttribute("TopFlangeSlope", ParserSTEP.DoubleToString(mTopFlangeSlope));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("BottomFlangeWidth"))
				mBottomFlangeWidth = ParserSTEP.ParseDouble(xml.GetAttribute("BottomFlangeWidth"));
			if (xml.HasAttribute("OverallDepth"))
				mOverallDepth = ParserSTEP.ParseDouble(xml.GetAttribute("OverallDepth"));
			if (xml.HasAttribute("WebThickness"))
				mWebThickness = ParserSTEP.ParseDouble(xml.GetAttribute("WebThickness"));
			if (xml.HasAttribute("BottomFlangeThickness"))
				mBottomFlangeThickness = ParserSTEP.ParseDouble(xml.GetAttribute("BottomFlangeThickness"));
			if (xml.HasAttribute("BottomFlangeFilletRadius"))
				mBottomFlangeFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("BottomFlangeFilletRadius"));
			if (xml.HasAttribute("TopFlangeWidth"))
				mTopFlangeWidth = ParserSTEP.ParseDouble(xml.GetAttribute("TopFlangeWidth"));
			if (xml.HasAttribute("TopFlangeThickness"))
				mTopFlangeThickness = ParserSTEP.ParseDouble(xml.GetAttribute("TopFlangeThickness"));
			if (xml.HasAttribute("TopFlangeFilletRadius"))
				mTopFlangeFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("TopFlangeFilletRadius"));
			if (xml.HasAttribute("BottomFlangeEdgeRadius"))
				mBottomFlangeEdgeRadius = ParserSTEP.ParseDouble(xml.GetAttribute("BottomFlangeEdgeRadius"));
			if (xml.HasAttribute("BottomFlangeSlope"))
				mBottomFlangeSlope = ParserSTEP.ParseDouble(xml.GetAttribute("BottomFlangeSlope"));
			if (xml.HasAttribute("TopFlangeEdgeRadius"))
				mTopFlangeEdgeRadius = ParserSTEP.ParseDouble(xml.GetAttribute("TopFlangeEdgeRadius"));
			if (xml.HasAttribute("TopFlangeSlope"))
				mTopFlangeSlope = ParserSTEP.ParseDouble(xml.GetAttribute("TopFlangeSlope"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// After Position come the bottom width, depth, web, bottom flange thickness, bottom
			// fillet, top width, top thickness and top fillet.
			string result = base.BuildStringSTEP(release) + "," + formatLength(mBottomFlangeWidth) + "," + formatLength(mOverallDepth) + "," + formatLength(mWebThickness) + "," + formatLength(mBottomFlangeThickness) + "," +
				ParserSTEP.DoubleOptionalToString(mBottomFlangeFilletRadius) + "," + formatLength(mTopFlangeWidth) + "," + ParserSTEP.DoubleOptionalToString(mTopFlangeThickness) + "," + ParserSTEP.DoubleOptionalToString(mTopFlangeFilletRadius);
			// IFC2x3 ends with the centre of gravity in Y. IFC4 ends with the two edge radii and
			// two slopes.
			if (release < ReleaseVersion.IFC4)
				return result + "," + ParserSTEP.DoubleOptionalToString(mCentreOfGravityInY);
			return result + "," + ParserSTEP.DoubleOptionalToString(mBottomFlangeEdgeRadius) + "," + ParserSTEP.DoubleOptionalToString(mBottomFlangeSlope) + "," + ParserSTEP.DoubleOptionalToString(mTopFlangeEdgeRadius) + "," + ParserSTEP.DoubleOptionalToString(mTopFlangeSlope);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mBottomFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mOverallDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mBottomFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mBottomFlangeFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			// The reader branches on release exactly as the writer does, so one attribute is read
			// before IFC4 and four from IFC4.
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInY = ParserSTEP.StripDouble(str, ref pos, len);
			else
			{
				mBottomFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
				mBottomFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
				mTopFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
				mTopFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
			}
		}
	}
	[Serializable]
	public class IfcLShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// A Width of NaN means equal legs. The Width property then reports Depth.
		/// </summary>
		internal double mDepth = 0, mWidth = double.NaN, mThickness = 0, mFilletRadius = double.NaN, mEdgeRadius = double.NaN, mLegSlope = double.NaN;
		/// <summary>
		/// These are written and read only before IFC4.
		/// </summary>
		internal double mCentreOfGravityInX = double.NaN, mCentreOfGravityInY = double.NaN; // IFC2x3
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		/// <summary>
		/// The getter falls back to Depth when no width is stored. The setter stores the value as
		/// given, NaN included.
		/// </summary>
		public double Width { get { return double.IsNaN(mWidth) ? mDepth : mWidth; } set { mWidth = value; } }
		public double Thickness { get { return mThickness; } set { mThickness = value; } }

		internal IfcLShapeProfileDef() : base() { }
		internal IfcLShapeProfileDef(DatabaseIfc db, IfcLShapeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mDepth = p.mDepth; mWidth = p.mWidth; mThickness = p.mThickness; mFilletRadius = p.mFilletRadius; mEdgeRadius = p.mEdgeRadius; mLegSlope = p.mLegSlope;
			mCentreOfGravityInX = p.mCentreOfGravityInX; mCentreOfGravityInY = p.mCentreOfGravityInY;
		}
		/// <summary>
		/// The width is stored as given. Passing NaN gives equal legs.
		/// </summary>
		public IfcLShapeProfileDef(DatabaseIfc db, string name, double depth, double width, double thickness) : base(db, name) { mDepth = depth; mWidth = width; mThickness = thickness; }
		/// <summary>
		/// Both legs of an L shape have the one Thickness (in every release); a flange thickness
		/// is taken only when it is 0 (not given) or the same. A radius of 0 (a sharp edge) is
		/// left unset.
		/// </summary>
		internal IfcLShapeProfileDef(DatabaseIfc db, string name, double depth, double width, double thickness, double flangeThickness, double filletRadius, double edgeRadius, List<int> addedEntities)
			: base(db, flangeThickness > 0 && Math.Abs(flangeThickness - thickness) > db.Tolerance ? throw new ArgumentException("IfcLShapeProfileDef has one Thickness for both legs: flange thickness " + flangeThickness + " differs from " + thickness) : name, addedEntities)
		{
			// The thickness check sits in the base constructor argument, so it throws before any
			// base constructor runs. With thickness 10 and tolerance 0.001, a flange of 0 or
			// 10.0005 passes and 12 throws.
			mDepth = depth; mWidth = width; mThickness = thickness;
			// A radius of 0 or less stays NaN, so it is left out of JSON and XML and is written as
			// optional in STEP.
			if (filletRadius > 0)
				mFilletRadius = filletRadius;
			if (edgeRadius > 0)
				mEdgeRadius = edgeRadius;
		}
		/// <summary>
		/// The outline without fillets, centred on its bounding box.
		/// </summary>
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The Width property is used, so an unset width gives a square L. Depth 100, thickness
			// 10 and no width give w = 50, d = 50.
			double w = Width / 2, d = mDepth / 2, t = mThickness;
			// The six corners are (-50,-50), (50,-50), (50,-40), (-40,-40), (-40,50), (-50,50) in
			// the example. The legs lie along the bottom and the left side.
			return new List<Curve>() { placed(new Point3d[] { new Point3d(-w, -d, 0), new Point3d(w, -d, 0), new Point3d(w, -d + t, 0), new Point3d(-w + t, -d + t, 0), new Point3d(-w + t, d, 0), new Point3d(-w, d, 0) }) };
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mDepth))
				obj["Depth"] = mDepth;
			if (!double.IsNaN(mWidth))
				obj["Width"] = mWidth;
			if (!double.IsNaN(mThickness))
				obj["Thickness"] = mThickness;
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mEdgeRadius))
				obj["EdgeRadius"] = mEdgeRadius;
			if (!double.IsNaN(mLegSlope))
				obj["LegSlope"] = mLegSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDepth = extractDouble(obj["Depth"]);
			mWidth = extractDouble(obj["Width"]);
			mThickness = extractDouble(obj["Thickness"]);
			mFilletRadius = extractDouble(obj["FilletRadius"]);
			mEdgeRadius = extractDouble(obj["EdgeRadius"]);
			mLegSlope = extractDouble(obj["LegSlope"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mDepth))
				xml.SetAttribute("Depth", ParserSTEP.DoubleToString(mDepth));
			if (!double.IsNaN(mWidth))
				xml.SetAttribute("Width", ParserSTEP.DoubleToString(mWidth));
			if (!double.IsNaN(mThickness))
				xml.SetAttribute("Thickness", ParserSTEP.DoubleToString(mThickness));
			if (!double.IsNaN(mFilletRadius))
				xml.SetAttribute("FilletRadius", ParserSTEP.DoubleToString(mFilletRadius));
			if (!double.IsNaN(mEdgeRadius))
				xml.SetAttribute("EdgeRadius", ParserSTEP.DoubleToString(mEdgeRadius));
			if (!double.IsNaN(mLegSlope))
				xml.SetAttribute("LegSlope", ParserSTEP.DoubleToString(mLegSlope));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Depth"))
				mDepth = ParserSTEP.ParseDouble(xml.GetAttribute("Depth"));
			if (xml.HasAttribute("Width"))
				mWidth = ParserSTEP.ParseDouble(xml.GetAttribute("Width"));
			if (xml.HasAttribute("Thickness"))
				mThickness = ParserSTEP.ParseDouble(xml.GetAttribute("Thickness"));
			if (xml.HasAttribute("FilletRadius"))
				mFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("FilletRadius"));
			if (xml.HasAttribute("EdgeRadius"))
				mEdgeRadius = ParserSTEP.ParseDouble(xml.GetAttribute("EdgeRadius"));
			if (xml.HasAttribute("LegSlope"))
				mLegSlope = ParserSTEP.ParseDouble(xml.GetAttribute("LegSlope"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Width is written as optional because it may be NaN. Before IFC4, two
			// centre-of-gravity values follow the leg slope.
			return base.BuildStringSTEP(release) + "," + formatLength(mDepth) + "," + ParserSTEP.DoubleOptionalToString(mWidth) + "," + formatLength(mThickness) + "," + ParserSTEP.DoubleOptionalToString(mFilletRadius) + "," +
				ParserSTEP.DoubleOptionalToString(mEdgeRadius) + "," + ParserSTEP.DoubleOptionalToString(mLegSlope) +
				(release < ReleaseVersion.IFC4 ? "," + ParserSTEP.DoubleOptionalToString(mCentreOfGravityInX) + "," + ParserSTEP.DoubleOptionalToString(mCentreOfGravityInY) : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mLegSlope = ParserSTEP.StripDouble(str, ref pos, len);
			// The two IFC2x3 centres are read only for that release, matching the writer.
			if (release < ReleaseVersion.IFC4)
			{
				mCentreOfGravityInX = ParserSTEP.StripDouble(str, ref pos, len);
				mCentreOfGravityInY = ParserSTEP.StripDouble(str, ref pos, len);
			}
		}
	}
	[Serializable]
	public class IfcUShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// The radii and slope default to NaN, meaning absent. The required dimensions default to
		/// 0.
		/// </summary>
		internal double mDepth = 0, mFlangeWidth = 0, mWebThickness = 0, mFlangeThickness = 0, mFilletRadius = double.NaN, mEdgeRadius = double.NaN, mFlangeSlope = double.NaN;
		/// <summary>
		/// This is written and read only before IFC4.
		/// </summary>
		internal double mCentreOfGravityInX = double.NaN; // IFC2x3
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double FlangeWidth { get { return mFlangeWidth; } set { mFlangeWidth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double FlangeThickness { get { return mFlangeThickness; } set { mFlangeThickness = value; } }

		internal IfcUShapeProfileDef() : base() { }
		internal IfcUShapeProfileDef(DatabaseIfc db, IfcUShapeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mDepth = p.mDepth; mFlangeWidth = p.mFlangeWidth; mWebThickness = p.mWebThickness; mFlangeThickness = p.mFlangeThickness; mFilletRadius = p.mFilletRadius; mEdgeRadius = p.mEdgeRadius; mFlangeSlope = p.mFlangeSlope;
			mCentreOfGravityInX = p.mCentreOfGravityInX;
		}
		/// <summary>
		/// This leaves the fillet, edge radius and slope as NaN.
		/// </summary>
		public IfcUShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness) : base(db, name) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		/// <summary>
		/// Every value is stored as given, including any NaN passed in.
		/// </summary>
		internal IfcUShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness, double filletRadius, double edgeRadius, double flangeSlope, List<int> addedEntities) : base(db, name, addedEntities)
		{
			mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; mFilletRadius = filletRadius; mEdgeRadius = edgeRadius; mFlangeSlope = flangeSlope;
		}
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The web lies on the left at x = -w and the flanges open towards +x. Depth 200,
			// flange width 80, web 8 and flange 12 give w = 40, d = 100, and the inner web face is
			// at x = -32.
			double w = mFlangeWidth / 2, d = mDepth / 2, t = mWebThickness, f = mFlangeThickness;
			// In the example the corners are (-40,-100), (40,-100), (40,-88), (-32,-88), (-32,88),
			// (40,88), (40,100), (-40,100).
			return new List<Curve>() { placed(new Point3d[] { new Point3d(-w, -d, 0), new Point3d(w, -d, 0), new Point3d(w, -d + f, 0), new Point3d(-w + t, -d + f, 0), new Point3d(-w + t, d - f, 0), new Point3d(w, d - f, 0), new Point3d(w, d, 0), new Point3d(-w, d, 0) }) };
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mDepth))
				obj["Depth"] = mDepth;
			if (!double.IsNaN(mFlangeWidth))
				obj["FlangeWidth"] = mFlangeWidth;
			if (!double.IsNaN(mWebThickness))
				obj["WebThickness"] = mWebThickness;
			if (!double.IsNaN(mFlangeThickness))
				obj["FlangeThickness"] = mFlangeThickness;
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mEdgeRadius))
				obj["EdgeRadius"] = mEdgeRadius;
			if (!double.IsNaN(mFlangeSlope))
				obj["FlangeSlope"] = mFlangeSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDepth = extractDouble(obj["Depth"]);
			mFlangeWidth = extractDouble(obj["FlangeWidth"]);
			mWebThickness = extractDouble(obj["WebThickness"]);
			mFlangeThickness = extractDouble(obj["FlangeThickness"]);
			mFilletRadius = extractDouble(obj["FilletRadius"]);
			mEdgeRadius = extractDouble(obj["EdgeRadius"]);
			mFlangeSlope = extractDouble(obj["FlangeSlope"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mDepth))
				xml.SetAttribute("Depth", ParserSTEP.DoubleToString(mDepth));
			if (!double.IsNaN(mFlangeWidth))
				xml.SetAttribute("FlangeWidth", ParserSTEP.DoubleToString(mFlangeWidth));
			if (!double.IsNaN(mWebThickness))
				xml.SetAttribute("WebThickness", ParserSTEP.DoubleToString(mWebThickness));
			if (!double.IsNaN(mFlangeThickness))
				xml.SetAttribute("FlangeThickness", ParserSTEP.DoubleToString(mFlangeThickness));
			if (!double.IsNaN(mFilletRadius))
				xml.SetAttribute("FilletRadius", ParserSTEP.DoubleToString(mFilletRadius));
			if (!double.IsNaN(mEdgeRadius))
				xml.SetAttribute("EdgeRadius", ParserSTEP.DoubleToString(mEdgeRadius));
			if (!double.IsNaN(mFlangeSlope))
				xml.SetAttribute("FlangeSlope", ParserSTEP.DoubleToString(mFlangeSlope));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Depth"))
				mDepth = ParserSTEP.ParseDouble(xml.GetAttribute("Depth"));
			if (xml.HasAttribute("FlangeWidth"))
				mFlangeWidth = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeWidth"));
			if (xml.HasAttribute("WebThickness"))
				mWebThickness = ParserSTEP.ParseDouble(xml.GetAttribute("WebThickness"));
			if (xml.HasAttribute("FlangeThickness"))
				mFlangeThickness = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeThickness"));
			if (xml.HasAttribute("FilletRadius"))
				mFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("FilletRadius"));
			if (xml.HasAttribute("EdgeRadius"))
				mEdgeRadius = ParserSTEP.ParseDouble(xml.GetAttribute("EdgeRadius"));
			if (xml.HasAttribute("FlangeSlope"))
				mFlangeSlope = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeSlope"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The three optional values follow the four required lengths. IFC2x3 adds the centre
			// of gravity in X at the end.
			return base.BuildStringSTEP(release) + "," + formatLength(mDepth) + "," + formatLength(mFlangeWidth) + "," + formatLength(mWebThickness) + "," + formatLength(mFlangeThickness) + "," +
				ParserSTEP.DoubleOptionalToString(mFilletRadius) + "," + ParserSTEP.DoubleOptionalToString(mEdgeRadius) + "," + ParserSTEP.DoubleOptionalToString(mFlangeSlope) +
				(release < ReleaseVersion.IFC4 ? "," + ParserSTEP.DoubleOptionalToString(mCentreOfGravityInX) : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
			// This is read only before IFC4, matching the writer.
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInX = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcTShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Every radius and slope defaults to NaN and is written as optional. The four main
		/// dimensions are required lengths.
		/// </summary>
		internal double mDepth = 0, mFlangeWidth = 0, mWebThickness = 0, mFlangeThickness = 0, mFilletRadius = double.NaN, mFlangeEdgeRadius = double.NaN, mWebEdgeRadius = double.NaN, mWebSlope = double.NaN, mFlangeSlope = double.NaN;
		/// <summary>
		/// This is written and read only before IFC4.
		/// </summary>
		internal double mCentreOfGravityInY = double.NaN; // IFC2x3
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double FlangeWidth { get { return mFlangeWidth; } set { mFlangeWidth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double FlangeThickness { get { return mFlangeThickness; } set { mFlangeThickness = value; } }
		public double FilletRadius { get { return mFilletRadius; } set { mFilletRadius = value; } }
		public double FlangeEdgeRadius { get { return mFlangeEdgeRadius; } set { mFlangeEdgeRadius = value; } }
		public double WebEdgeRadius { get { return mWebEdgeRadius; } set { mWebEdgeRadius = value; } }
		public double WebSlope { get { return mWebSlope; } set { mWebSlope = value; } }
		public double FlangeSlope { get { return mFlangeSlope; } set { mFlangeSlope = value; } }

		internal IfcTShapeProfileDef() : base() { }
		internal IfcTShapeProfileDef(DatabaseIfc db, IfcTShapeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mDepth = p.mDepth; mFlangeWidth = p.mFlangeWidth; mWebThickness = p.mWebThickness; mFlangeThickness = p.mFlangeThickness; mFilletRadius = p.mFilletRadius;
			mFlangeEdgeRadius = p.mFlangeEdgeRadius; mWebEdgeRadius = p.mWebEdgeRadius; mWebSlope = p.mWebSlope; mFlangeSlope = p.mFlangeSlope; mCentreOfGravityInY = p.mCentreOfGravityInY;
		}
		public IfcTShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness) : base(db, name) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		/// <summary>
		/// This is the same as the public constructor, with the StepId recorded in addedEntities.
		/// </summary>
		internal IfcTShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness, List<int> addedEntities) : base(db, name, addedEntities) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The flange sits on top at y = d and the web is centred on x = 0. Depth 150, flange
			// width 100, web 8 and flange 10 give t = 4, w = 50, d = 75.
			double w = mFlangeWidth / 2, d = mDepth / 2, t = mWebThickness / 2, f = mFlangeThickness;
			// In the example the corners are (-4,-75), (4,-75), (4,65), (50,65), (50,75),
			// (-50,75), (-50,65), (-4,65).
			return new List<Curve>() { placed(new Point3d[] { new Point3d(-t, -d, 0), new Point3d(t, -d, 0), new Point3d(t, d - f, 0), new Point3d(w, d - f, 0), new Point3d(w, d, 0), new Point3d(-w, d, 0), new Point3d(-w, d - f, 0), new Point3d(-t, d - f, 0) }) };
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mDepth))
				obj["Depth"] = mDepth;
			if (!double.IsNaN(mFlangeWidth))
				obj["FlangeWidth"] = mFlangeWidth;
			if (!double.IsNaN(mWebThickness))
				obj["WebThickness"] = mWebThickness;
			if (!double.IsNaN(mFlangeThickness))
				obj["FlangeThickness"] = mFlangeThickness;
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mFlangeEdgeRadius))
				obj["FlangeEdgeRadius"] = mFlangeEdgeRadius;
			if (!double.IsNaN(mWebEdgeRadius))
				obj["WebEdgeRadius"] = mWebEdgeRadius;
			if (!double.IsNaN(mWebSlope))
				obj["WebSlope"] = mWebSlope;
			if (!double.IsNaN(mFlangeSlope))
				obj["FlangeSlope"] = mFlangeSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDepth = extractDouble(obj["Depth"]);
			mFlangeWidth = extractDouble(obj["FlangeWidth"]);
			mWebThickness = extractDouble(obj["WebThickness"]);
			mFlangeThickness = extractDouble(obj["FlangeThickness"]);
			mFilletRadius = extractDouble(obj["FilletRadius"]);
			mFlangeEdgeRadius = extractDouble(obj["FlangeEdgeRadius"]);
			mWebEdgeRadius = extractDouble(obj["WebEdgeRadius"]);
			mWebSlope = extractDouble(obj["WebSlope"]);
			mFlangeSlope = extractDouble(obj["FlangeSlope"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mDepth))
				xml.SetAttribute("Depth", ParserSTEP.DoubleToString(mDepth));
			if (!double.IsNaN(mFlangeWidth))
				xml.SetAttribute("FlangeWidth", ParserSTEP.DoubleToString(mFlangeWidth));
			if (!double.IsNaN(mWebThickness))
				xml.SetAttribute("WebThickness", ParserSTEP.DoubleToString(mWebThickness));
			if (!double.IsNaN(mFlangeThickness))
				xml.SetAttribute("FlangeThickness", ParserSTEP.DoubleToString(mFlangeThickness));
			if (!double.IsNaN(mFilletRadius))
				xml.SetAttribute("FilletRadius", ParserSTEP.DoubleToString(mFilletRadius));
			if (!double.IsNaN(mFlangeEdgeRadius))
				xml.SetAttribute("FlangeEdgeRadius", ParserSTEP.DoubleToString(mFlangeEdgeRadius));
			if (!double.IsNaN(mWebEdgeRadius))
				xml.SetAttribute("WebEdgeRadius", ParserSTEP.DoubleToString(mWebEdgeRadius));
			if (!double.IsNaN(mWebSlope))
				xml.SetAttribute("WebSlope", ParserSTEP.DoubleToString(mWebSlope));
			if (!double.IsNaN(mFlangeSlope))
				xml.SetAttribute("FlangeSlope", ParserSTEP.DoubleToString(mFlangeSlope));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Depth"))
				mDepth = ParserSTEP.ParseDouble(xml.GetAttribute("Depth"));
			if (xml.HasAttribute("FlangeWidth"))
				mFlangeWidth = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeWidth"));
			if (xml.HasAttribute("WebThickness"))
				mWebThickness = ParserSTEP.ParseDouble(xml.GetAttribute("WebThickness"));
			if (xml.HasAttribute("FlangeThickness"))
				mFlangeThickness = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeThickness"));
			if (xml.HasAttribute("FilletRadius"))
				mFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("FilletRadius"));
			if (xml.HasAttribute("FlangeEdgeRadius"))
				mFlangeEdgeRadius = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeEdgeRadius"));
			if (xml.HasAttribute("WebEdgeRadius"))
				mWebEdgeRadius = ParserSTEP.ParseDouble(xml.GetAttribute("WebEdgeRadius"));
			if (xml.HasAttribute("WebSlope"))
				mWebSlope = ParserSTEP.ParseDouble(xml.GetAttribute("WebSlope"));
			if (xml.HasAttribute("FlangeSlope"))
				mFlangeSlope = ParserSTEP.ParseDouble(xml.GetAttribute("FlangeSlope"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The five optional values follow the four lengths in this order: fillet, flange edge,
			// web edge, web slope, flange slope. IFC2x3 adds the centre of gravity in Y.
			return base.BuildStringSTEP(release) + "," + formatLength(mDepth) + "," + formatLength(mFlangeWidth) + "," + formatLength(mWebThickness) + "," + formatLength(mFlangeThickness) + "," +
				ParserSTEP.DoubleOptionalToString(mFilletRadius) + "," + ParserSTEP.DoubleOptionalToString(mFlangeEdgeRadius) + "," + ParserSTEP.DoubleOptionalToString(mWebEdgeRadius) + "," +
				ParserSTEP.DoubleOptionalToString(mWebSlope) + "," + ParserSTEP.DoubleOptionalToString(mFlangeSlope) + (release < ReleaseVersion.IFC4 ? "," + ParserSTEP.DoubleOptionalToString(mCentreOfGravityInY) : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mWebEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mWebSlope = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
			// This is read only before IFC4, matching the writer.
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInY = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcCShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Girth is the length of each lip, measured from the outer face.
		/// </summary>
		internal double mDepth = 0, mWidth = 0, mWallThickness = 0, mGirth = 0, mInternalFilletRadius = double.NaN;
		/// <summary>
		/// This is written and read only before IFC4.
		/// </summary>
		internal double mCentreOfGravityInX = double.NaN; // IFC2x3
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double Width { get { return mWidth; } set { mWidth = value; } }
		public double WallThickness { get { return mWallThickness; } set { mWallThickness = value; } }
		public double Girth { get { return mGirth; } set { mGirth = value; } }
		public double InternalFilletRadius { get { return mInternalFilletRadius; } set { mInternalFilletRadius = value; } }

		internal IfcCShapeProfileDef() : base() { }
		internal IfcCShapeProfileDef(DatabaseIfc db, IfcCShapeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mDepth = p.mDepth; mWidth = p.mWidth; mWallThickness = p.mWallThickness; mGirth = p.mGirth; mInternalFilletRadius = p.mInternalFilletRadius; mCentreOfGravityInX = p.mCentreOfGravityInX;
		}
		public IfcCShapeProfileDef(DatabaseIfc db, string name, double depth, double width, double wallThickness, double girth) : base(db, name) { mDepth = depth; mWidth = width; mWallThickness = wallThickness; mGirth = girth; }
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The back of the section is on the left and the lips turn in at x = w. Depth 200,
			// width 80, wall 3 and girth 20 give w = 40, d = 100.
			double w = mWidth / 2, d = mDepth / 2, t = mWallThickness, g = mGirth;
			// In the example the bottom lip runs from (40,-100) up to (40,-80), then in to
			// (37,-80) and back down to (37,-97). The inner face runs along x = -37 to the top,
			// where the lip mirrors the bottom one.
			return new List<Curve>() { placed(new Point3d[] { new Point3d(-w, -d, 0), new Point3d(w, -d, 0), new Point3d(w, -d + g, 0), new Point3d(w - t, -d + g, 0), new Point3d(w - t, -d + t, 0), new Point3d(-w + t, -d + t, 0),
				new Point3d(-w + t, d - t, 0), new Point3d(w - t, d - t, 0), new Point3d(w - t, d - g, 0), new Point3d(w, d - g, 0), new Point3d(w, d, 0), new Point3d(-w, d, 0) }) };
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mDepth))
				obj["Depth"] = mDepth;
			if (!double.IsNaN(mWidth))
				obj["Width"] = mWidth;
			if (!double.IsNaN(mWallThickness))
				obj["WallThickness"] = mWallThickness;
			if (!double.IsNaN(mGirth))
				obj["Girth"] = mGirth;
			if (!double.IsNaN(mInternalFilletRadius))
				obj["InternalFilletRadius"] = mInternalFilletRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDepth = extractDouble(obj["Depth"]);
			mWidth = extractDouble(obj["Width"]);
			mWallThickness = extractDouble(obj["WallThickness"]);
			mGirth = extractDouble(obj["Girth"]);
			mInternalFilletRadius = extractDouble(obj["InternalFilletRadius"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mDepth))
				xml.SetAttribute("Depth", ParserSTEP.DoubleToString(mDepth));
			if (!double.IsNaN(mWidth))
				xml.SetAttribute("Width", ParserSTEP.DoubleToString(mWidth));
			if (!double.IsNaN(mWallThickness))
				xml.SetAttribute("WallThickness", ParserSTEP.DoubleToString(mWallThickness));
			if (!double.IsNaN(mGirth))
				xml.SetAttribute("Girth", ParserSTEP.DoubleToString(mGirth));
			if (!double.IsNaN(mInternalFilletRadius))
				xml.SetAttribute("InternalFilletRadius", ParserSTEP.DoubleToString(mInternalFilletRadius));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Depth"))
				mDepth = ParserSTEP.ParseDouble(xml.GetAttribute("Depth"));
			if (xml.HasAttribute("Width"))
				mWidth = ParserSTEP.ParseDouble(xml.GetAttribute("Width"));
			if (xml.HasAttribute("WallThickness"))
				mWallThickness = ParserSTEP.ParseDouble(xml.GetAttribute("WallThickness"));
			if (xml.HasAttribute("Girth"))
				mGirth = ParserSTEP.ParseDouble(xml.GetAttribute("Girth"));
			if (xml.HasAttribute("InternalFilletRadius"))
				mInternalFilletRadius = ParserSTEP.ParseDouble(xml.GetAttribute("InternalFilletRadius"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The internal fillet is optional. IFC2x3 ends with the centre of gravity in X.
			return base.BuildStringSTEP(release) + "," + formatLength(mDepth) + "," + formatLength(mWidth) + "," + formatLength(mWallThickness) + "," + formatLength(mGirth) + "," +
				ParserSTEP.DoubleOptionalToString(mInternalFilletRadius) + (release < ReleaseVersion.IFC4 ? "," + ParserSTEP.DoubleOptionalToString(mCentreOfGravityInX) : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mWallThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mGirth = ParserSTEP.StripDouble(str, ref pos, len);
			mInternalFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			// This is read only before IFC4, matching the writer.
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInX = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcDerivedProfileDef : IfcProfileDef
	{
		/// <summary>
		/// The profile whose outlines are reused. Its own Position has already been applied to
		/// those outlines.
		/// </summary>
		internal IfcProfileDef mParentProfile = null;
		/// <summary>
		/// The 2D transform applied to the parent's outlines. Transform() and getProfileCurves
		/// dereference it, so it must be set.
		/// </summary>
		internal IfcCartesianTransformationOperator2D mOperator = null;
		/// <summary>
		/// An optional label, written only when it is not empty.
		/// </summary>
		internal string mLabel = "";
		public IfcProfileDef ParentProfile { get { return mParentProfile; } set { mParentProfile = value; } }
		public IfcCartesianTransformationOperator2D Operator { get { return mOperator; } set { mOperator = value; } }
		public string Label { get { return mLabel; } set { mLabel = value; } }

		internal IfcDerivedProfileDef() : base() { }
		/// <summary>
		/// The parent and operator are both duplicated into the target database, not shared with
		/// the source.
		/// </summary>
		internal IfcDerivedProfileDef(DatabaseIfc db, IfcDerivedProfileDef p, DuplicateOptions options) : base(db, p, options) { mParentProfile = db.Factory.Duplicate(p.mParentProfile, options); mOperator = db.Factory.Duplicate(p.mOperator, options); mLabel = p.mLabel; }
		internal Transform Transform() { return mOperator.Transform(); }
		/// <summary>
		/// The name starts empty and the type is copied from the parent. A derived open profile
		/// therefore stays CURVE.
		/// </summary>
		public IfcDerivedProfileDef(IfcProfileDef parent, IfcCartesianTransformationOperator2D op, string label) : base(parent.Database, "") { mParentProfile = parent; mOperator = op; mLabel = label; mProfileType = parent.mProfileType; }
		/// <summary>
		/// The name is set after the chained constructor, which passes an empty one.
		/// </summary>
		internal IfcDerivedProfileDef(string name, IfcProfileDef parent, IfcCartesianTransformationOperator2D op, string label, List<int> addedEntities) : this(parent, op, label) { ProfileName = name; addedEntities.Add(StepId); }
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The parent's curves are copied, so transforming them leaves the parent's geometry
			// unchanged. Null outlines are dropped.
			List<Curve> result = mParentProfile.GetCurves(options, cache).Where(x => x != null).Select(x => x.DuplicateCurve()).ToList();
			// The operator is applied after the parent's placement, moving the already-placed
			// outlines.
			Transform t = mOperator.Transform();
			foreach (Curve c in result)
				c.Transform(t);
			return result;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ParentProfile", mParentProfile, this, options);
			GeometryStep.SetJson(obj, "Operator", mOperator, this, options);
			if (!string.IsNullOrEmpty(mLabel))
				obj["Label"] = mLabel;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mParentProfile = mDatabase.ParseJsonObject<IfcProfileDef>(obj["ParentProfile"] as JObject);
			mOperator = mDatabase.ParseJsonObject<IfcCartesianTransformationOperator2D>(obj["Operator"] as JObject);
			mLabel = extractString(obj["Label"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ParentProfile", mParentProfile, this, processed);
			GeometryStep.AppendXml(xml, "Operator", mOperator, this, processed);
			if (!string.IsNullOrEmpty(mLabel))
				xml.SetAttribute("Label", mLabel);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mParentProfile = GeometryStep.ReadXml<IfcProfileDef>(mDatabase, xml, "ParentProfile");
			mOperator = GeometryStep.ReadXml<IfcCartesianTransformationOperator2D>(mDatabase, xml, "Operator");
			if (xml.HasAttribute("Label"))
				mLabel = xml.GetAttribute("Label");
		}
		/// <summary>
		/// The parent and operator are written as plain references after the base attributes,
		/// followed by the label text.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mParentProfile.StepId + ",#" + mOperator.StepId + "," + GeometryStep.Text(mLabel); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// This reads the same three attributes in the order they are written.
			mParentProfile = GeometryStep.Link<IfcProfileDef>(str, ref pos, len, dictionary);
			mOperator = GeometryStep.Link<IfcCartesianTransformationOperator2D>(str, ref pos, len, dictionary);
			mLabel = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	[Serializable]
	public class IfcCompositeProfileDef : IfcProfileDef
	{
		/// <summary>
		/// The member profiles. Their outlines are joined in set order.
		/// </summary>
		internal SET<IfcProfileDef> mProfiles = new SET<IfcProfileDef>();
		internal string mLabel = "";
		public SET<IfcProfileDef> Profiles { get { return mProfiles; } }
		public string Label { get { return mLabel; } set { mLabel = value; } }

		internal IfcCompositeProfileDef() : base() { }
		/// <summary>
		/// Each member is duplicated into the target database.
		/// </summary>
		internal IfcCompositeProfileDef(DatabaseIfc db, IfcCompositeProfileDef p, DuplicateOptions options) : base(db, p, options) { mProfiles.AddRange(p.mProfiles.Select(x => db.Factory.Duplicate(x, options))); mLabel = p.mLabel; }
		/// <summary>
		/// The database is taken from the first profile. An empty sequence makes First throw
		/// InvalidOperationException.
		/// </summary>
		public IfcCompositeProfileDef(string name, IEnumerable<IfcProfileDef> profiles) : base(profiles.First().Database, name) { mProfiles.AddRange(profiles); }
		/// <summary>
		/// The outlines of all members are joined in order, so GetCurve gives the first outline of
		/// the first member.
		/// </summary>
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return mProfiles.SelectMany(x => x.GetCurves(options, cache)).ToList(); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Profiles", mProfiles.Cast<IBaseClassIfc>(), this, options);
			if (!string.IsNullOrEmpty(mLabel))
				obj["Label"] = mLabel;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mProfiles.AddRange(GeometryStep.ParseJson<IfcProfileDef>(mDatabase, obj["Profiles"]));
			mLabel = extractString(obj["Label"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Profiles", mProfiles.Cast<IBaseClassIfc>(), this, processed);
			if (!string.IsNullOrEmpty(mLabel))
				xml.SetAttribute("Label", mLabel);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mProfiles.AddRange(GeometryStep.ReadXmlList<IfcProfileDef>(mDatabase, xml, "Profiles"));
			if (xml.HasAttribute("Label"))
				mLabel = xml.GetAttribute("Label");
		}
		/// <summary>
		/// The members are written as a list of references, followed by the label.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Links(mProfiles) + "," + GeometryStep.Text(mLabel); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The members are appended, so parsing expects an empty set.
			mProfiles.AddRange(GeometryStep.Links<IfcProfileDef>(str, ref pos, len, dictionary));
			mLabel = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// IFC4X3: an open cross section of widths and slopes from an offset point.
	/// </summary>
	[Serializable]
	public class IfcOpenCrossProfileDef : IfcProfileDef
	{
		/// <summary>
		/// True means each width is measured horizontally. False means it is measured along its
		/// slope.
		/// </summary>
		internal bool mHorizontalWidths = true;
		/// <summary>
		/// Widths and slopes are paired by index. Any extra entries in the longer list are ignored
		/// when building points.
		/// </summary>
		internal List<double> mWidths = new List<double>(), mSlopes = new List<double>();
		/// <summary>
		/// The Tags are written only in the STEP form. The constructor leaves the list empty.
		/// </summary>
		internal List<string> mTags = new List<string>();
		/// <summary>
		/// The point the walk starts from. When it is null, the walk starts at the origin.
		/// </summary>
		internal IfcCartesianPoint mOffsetPoint = null;
		public bool HorizontalWidths { get { return mHorizontalWidths; } set { mHorizontalWidths = value; } }
		public List<double> Widths { get { return mWidths; } }
		public List<double> Slopes { get { return mSlopes; } }
		public List<string> Tags { get { return mTags; } }
		public IfcCartesianPoint OffsetPoint { get { return mOffsetPoint; } set { mOffsetPoint = value; } }

		internal IfcOpenCrossProfileDef() : base() { }
		internal IfcOpenCrossProfileDef(DatabaseIfc db, IfcOpenCrossProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mHorizontalWidths = p.mHorizontalWidths;
			mWidths.AddRange(p.mWidths);
			mSlopes.AddRange(p.mSlopes);
			mTags.AddRange(p.mTags);
			if (p.mOffsetPoint != null)
				mOffsetPoint = db.Factory.Duplicate(p.mOffsetPoint, options);
		}
		/// <summary>
		/// The type is set to CURVE because the section is an open line.
		/// </summary>
		public IfcOpenCrossProfileDef(DatabaseIfc db, string name, bool horizontalWidths, IEnumerable<double> widths, IEnumerable<double> slopes, IfcCartesianPoint offsetPoint) : base(db, name)
		{
			mOffsetPoint = offsetPoint;
			mProfileType = IfcProfileTypeEnum.CURVE;
			mHorizontalWidths = horizontalWidths;
			mWidths.AddRange(widths);
			mSlopes.AddRange(slopes);
		}
		/// <summary>
		/// From the offset point, each width is walked at its slope (radians from the horizontal).
		/// </summary>
		internal List<Point3d> ProfilePoints()
		{
			// Only the X and Y of the start point carry on. Every later point gets z = 0.
			Point3d p = mOffsetPoint == null ? Point3d.Origin : mOffsetPoint.Location;
			List<Point3d> points = new List<Point3d>() { p };
			// The count of steps is the shorter of the two lists.
			for (int i = 0; i < mWidths.Count && i < mSlopes.Count; i++)
			{
				// With horizontal widths the width is the X step. Otherwise it is the length along
				// the slope, and its X part is width · cos(slope). Width 2 at a slope with cos 0.8
				// and tan 0.75 gives dx = 1.6 and dy = 1.2, a step of length 2.
				double dx = mHorizontalWidths ? mWidths[i] : mWidths[i] * Math.Cos(mSlopes[i]);
				// The rise is dx · tan(slope), so a slope of 0 gives a flat step.
				p = new Point3d(p.X + dx, p.Y + dx * Math.Tan(mSlopes[i]), 0);
				points.Add(p);
			}
			return points;
		}
		/// <summary>
		/// The polyline is left open, unlike the parameterized outlines built by placed. n widths
		/// give n + 1 points.
		/// </summary>
		protected override List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new List<Curve>() { new PolylineCurve(ProfilePoints()) }; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Widths and slopes are written as plain number arrays. The tags are not written to
			// JSON.
			obj["HorizontalWidths"] = mHorizontalWidths;
			obj["Widths"] = new JArray(mWidths);
			obj["Slopes"] = new JArray(mSlopes);
			GeometryStep.SetJson(obj, "OffsetPoint", mOffsetPoint, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["HorizontalWidths"] != null)
				mHorizontalWidths = obj["HorizontalWidths"].Value<bool>();
			// Each list is replaced only when the key holds an array. Otherwise it keeps its
			// current values.
			if (obj["Widths"] is JArray widths)
				mWidths = widths.Select(x => x.Value<double>()).ToList();
			if (obj["Slopes"] is JArray slopes)
				mSlopes = slopes.Select(x => x.Value<double>()).ToList();
			mOffsetPoint = mDatabase.ParseJsonObject<IfcCartesianPoint>(obj["OffsetPoint"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Lower-case true or false. bool.Parse in ReadXml ignores case, so the value
			// round-trips.
			xml.SetAttribute("HorizontalWidths", mHorizontalWidths.ToString().ToLower());
			// The values are joined with single spaces. ReadXml splits on spaces and drops empty
			// entries.
			xml.SetAttribute("Widths", string.Join(" ", mWidths.Select(x => ParserSTEP.DoubleToString(x))));
			xml.SetAttribute("Slopes", string.Join(" ", mSlopes.Select(x => ParserSTEP.DoubleToString(x))));
			GeometryStep.AppendXml(xml, "OffsetPoint", mOffsetPoint, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("HorizontalWidths"))
				mHorizontalWidths = bool.Parse(xml.GetAttribute("HorizontalWidths"));
			if (xml.HasAttribute("Widths"))
				mWidths = xml.GetAttribute("Widths").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ParserSTEP.ParseDouble(x)).ToList();
			if (xml.HasAttribute("Slopes"))
				mSlopes = xml.GetAttribute("Slopes").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ParserSTEP.ParseDouble(x)).ToList();
			mOffsetPoint = GeometryStep.ReadXml<IfcCartesianPoint>(mDatabase, xml, "OffsetPoint");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4X3 no record is built, and null is returned.
			if (release < ReleaseVersion.IFC4X3)
				return null;
			return base.BuildStringSTEP(release) + "," + ParserSTEP.BoolToString(mHorizontalWidths) + "," + GeometryStep.Doubles(mWidths) + "," + GeometryStep.Doubles(mSlopes) + "," +
				(mTags.Count == 0 ? "$" : "(" + string.Join(",", mTags.Select(x => "'" + ParserSTEP.Encode(x) + "'")) + ")") + "," + GeometryStep.Link(mOffsetPoint);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mHorizontalWidths = ParserSTEP.StripBool(str, ref pos, len);
			// The widths and slopes are read as lists in the same order they are written.
			mWidths = ParserSTEP.StripListDouble(str, ref pos, len);
			mSlopes = ParserSTEP.StripListDouble(str, ref pos, len);
			// The whole tag field is split into items, and each has its quotes trimmed and its
			// escapes decoded.
			mTags = ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => ParserSTEP.Decode(x.Trim('\'')));
			mOffsetPoint = GeometryStep.Link<IfcCartesianPoint>(str, ref pos, len, dictionary);
		}
	}
}
