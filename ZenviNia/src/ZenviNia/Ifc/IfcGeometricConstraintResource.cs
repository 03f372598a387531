/*
 * Models where products sit. Object placements form a chain through PlacementRelTo, and each kind
 * supplies its transform relative to its parent; Transform multiplies these from the root down to
 * give world coordinates. The PlacementRelTo setter keeps the parent's ReferencedByPlacements set
 * in step with the link, and the copy constructor and the parsers set the link through it. Local,
 * linear and grid placements, and the curve and surface connection geometries, copy themselves
 * into another database and read and write their attributes as STEP, JSON and XML, with STEP
 * layouts that change by release. FactoryIfc creates shared origin, axis and placement entities on
 * first request and returns the same ones afterwards.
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
	/// Base for the placements below: subclasses provide RelativeTransform and their own STEP
	/// layouts, while this class holds the parent link and the two inverse sets.
	/// </summary>
	[Serializable]
	public abstract class IfcObjectPlacement : BaseClassIfc
	{
		/// <summary>
		/// Null means the placement stands directly in world coordinates, and Transform then
		/// returns RelativeTransform alone.
		/// </summary>
		internal IfcObjectPlacement mPlacementRelTo = null; // on IfcObjectPlacement from IFC4X3, on its kinds before
		internal SET<IfcProduct> mPlacesObject = new SET<IfcProduct>();
		/// <summary>
		/// Placements that name this one as their PlacementRelTo; the setter below adds to and
		/// removes from it.
		/// </summary>
		internal SET<IfcObjectPlacement> mReferencedByPlacements = new SET<IfcObjectPlacement>();
		public IfcObjectPlacement PlacementRelTo
		{
			get { return mPlacementRelTo; }
			// Detaches from the old parent before linking the new one, so through this setter a
			// placement is listed under at most one parent. Assigning null only detaches, and
			// assigning the same parent again removes and then re-adds it.
			set
			{
				if (mPlacementRelTo != null)
					mPlacementRelTo.mReferencedByPlacements.Remove(this);
				mPlacementRelTo = value;
				if (value != null)
					value.mReferencedByPlacements.Add(this);
			}
		}
		public SET<IfcProduct> PlacesObject { get { return mPlacesObject; } }
		public SET<IfcObjectPlacement> ReferencedByPlacements { get { return mReferencedByPlacements; } }

		protected IfcObjectPlacement() : base() { }
		protected IfcObjectPlacement(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// The parent chain is duplicated too, and assigned through the setter so the copied parent
		/// lists this copy.
		/// </summary>
		protected IfcObjectPlacement(DatabaseIfc db, IfcObjectPlacement p, DuplicateOptions options) : base(db, p) { if (p.mPlacementRelTo != null) PlacementRelTo = db.Factory.Duplicate(p.mPlacementRelTo, options); }
		/// <summary>
		/// The placement in world coordinates: this placement within the one it is relative to.
		/// </summary>
		public Transform Transform()
		{
			// Example: if the parent moves the origin to (10,0,0) and this placement moves it to
			// (0,5,0), both without rotation, this placement's origin lands at (10,5,0) in the
			// world.
			Transform t = RelativeTransform();
			// The parent's transform is multiplied on the left so the local one acts first. The
			// recursion climbs until a placement has no parent, so the chain has to end.
			return mPlacementRelTo == null ? t : mPlacementRelTo.Transform() * t;
		}
		public Plane PlacementPlane()
		{
			// Starts from world XY and moves it by the full transform, so origin and axes come out
			// in world coordinates.
			Plane p = Rhino.Geometry.Plane.WorldXY;
			p.Transform(Transform());
			return p;
		}
		/// <summary>
		/// Prints the placement, those it is relative to, and its plane in world coordinates on the
		/// command line.
		/// </summary>
		internal void ShowPlacementDetails()
		{
			// Prints this placement first, then each parent in turn up to the root.
			for (IfcObjectPlacement p = this; p != null; p = p.mPlacementRelTo)
				ggBasic.printMessage(p.ToString());
			// The plane is computed once, after the chain has been listed.
			Plane plane = PlacementPlane();
			ggBasic.printMessage("Origin " + plane.Origin.ToString() + " X " + plane.XAxis.ToString() + " Y " + plane.YAxis.ToString());
		}
		/// <summary>
		/// Returns only this placement's own offset relative to PlacementRelTo; Transform adds the
		/// parents.
		/// </summary>
		protected abstract Transform RelativeTransform();
		/// <summary>
		/// Whether the placement in world coordinates is the world XY plane at the origin, within tol.
		/// </summary>
		public bool IsXYPlane(double tol) { Plane p = PlacementPlane(); return p.Origin.DistanceTo(Point3d.Origin) < tol && (p.XAxis - Vector3d.XAxis).Length < tol && (p.YAxis - Vector3d.YAxis).Length < tol; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The parent is written as a reference to another entity through the GeometryStep
			// helper.
			GeometryStep.SetJson(obj, "PlacementRelTo", PlacementRelTo, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Assigning through the property registers this placement with the parsed parent.
			PlacementRelTo = mDatabase.ParseJsonObject<IfcObjectPlacement>(obj["PlacementRelTo"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "PlacementRelTo", PlacementRelTo, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// As with JSON, the XML parent goes through the setter so the back reference is kept.
			PlacementRelTo = GeometryStep.ReadXml<IfcObjectPlacement>(mDatabase, xml, "PlacementRelTo");
		}
	}
	/// <summary>
	/// A placement given by an axis placement, relative to its parent or to the world when there is
	/// none.
	/// </summary>
	[Serializable]
	public class IfcLocalPlacement : IfcObjectPlacement
	{
		/// <summary>
		/// Transform and BuildStringSTEP both dereference this, so it has to be set before either
		/// is used.
		/// </summary>
		internal IfcAxis2Placement mRelativePlacement = null;
		public IfcAxis2Placement RelativePlacement { get { return mRelativePlacement; } set { mRelativePlacement = value; } }

		internal IfcLocalPlacement() : base() { }
		/// <summary>
		/// Duplicates the axis placement into db; the base constructor has already copied the
		/// parent.
		/// </summary>
		internal IfcLocalPlacement(DatabaseIfc db, IfcLocalPlacement p, DuplicateOptions options) : base(db, p, options) { mRelativePlacement = db.Factory.Duplicate(p.mRelativePlacement, options); }
		/// <summary>
		/// The database is taken from the axis placement, so both live in one database.
		/// </summary>
		public IfcLocalPlacement(IfcAxis2Placement placement) : base(placement.Database) { mRelativePlacement = placement; }
		public IfcLocalPlacement(IfcObjectPlacement relativeTo, IfcAxis2Placement placement) : this(placement) { PlacementRelTo = relativeTo; }
		/// <summary>
		/// Also records the new StepId in the caller's list of added entities.
		/// </summary>
		internal IfcLocalPlacement(IfcAxis2Placement placement, List<int> addedEntities) : this(placement) { addedEntities.Add(StepId); }
		internal IfcLocalPlacement(IfcObjectPlacement relativeTo, IfcAxis2Placement placement, List<int> addedEntities) : this(relativeTo, placement) { addedEntities.Add(StepId); }
		/// <summary>
		/// Maps world XY onto the axis placement's plane. A plane with origin (2,3,0) and unrotated
		/// axes gives a pure translation by (2,3,0).
		/// </summary>
		protected override Transform RelativeTransform() { return Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, mRelativePlacement.Plane()); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelativePlacement", mRelativePlacement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRelativePlacement = mDatabase.ParseJsonObject<IfcAxis2Placement>(obj["RelativePlacement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelativePlacement", mRelativePlacement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mRelativePlacement = GeometryStep.ReadXml<IfcAxis2Placement>(mDatabase, xml, "RelativePlacement");
		}
		/// <summary>
		/// STEP order is parent link, then axis placement. The axis placement is written as a
		/// direct reference, while the optional parent goes through GeometryStep.Link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Link(mPlacementRelTo) + ",#" + mRelativePlacement.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Read in the same order as written; the parent is assigned through the setter so it
			// learns of this placement.
			PlacementRelTo = GeometryStep.Link<IfcObjectPlacement>(str, ref pos, len, dictionary);
			mRelativePlacement = GeometryStep.Link<IfcAxis2Placement>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A placement along a curve; CartesianPosition is its evaluated form. IFC4X3 places it by an
	/// IfcAxis2PlacementLinear; IFC4X1 and IFC4X2 by the curve it is measured along, a distance
	/// expression and an optional orientation.
	/// </summary>
	[Serializable]
	public class IfcLinearPlacement : IfcObjectPlacement
	{
		/// <summary>
		/// The IFC4X3 position: a linear axis placement whose Location is the distance expression
		/// along a curve.
		/// </summary>
		internal IfcAxis2PlacementLinear mRelativePlacement = null;
		/// <summary>
		/// When set, RelativeTransform uses it directly and ignores the distance along the curve.
		/// </summary>
		internal IfcAxis2Placement3D mCartesianPosition = null;
		internal IfcCurve mPlacementMeasuredAlong = null; // IFC4X1, IFC4X2
		internal IfcPointByDistanceExpression mDistance = null; // IFC4X1, IFC4X2
		internal IfcOrientationExpression mOrientation = null; // IFC4X1, IFC4X2
		public IfcAxis2PlacementLinear RelativePlacement { get { return mRelativePlacement; } set { mRelativePlacement = value; } }
		public IfcAxis2Placement3D CartesianPosition { get { return mCartesianPosition; } set { mCartesianPosition = value; } }
		public IfcOrientationExpression Orientation { get { return mOrientation; } set { mOrientation = value; } }

		internal IfcLinearPlacement() : base() { }
		/// <summary>
		/// Each reference is duplicated only when present. The distance is copied together with the
		/// curve, and only when there is a curve.
		/// </summary>
		internal IfcLinearPlacement(DatabaseIfc db, IfcLinearPlacement p, DuplicateOptions options) : base(db, p, options)
		{
			if (p.mRelativePlacement != null)
				mRelativePlacement = db.Factory.Duplicate(p.mRelativePlacement, options);
			if (p.mCartesianPosition != null)
				mCartesianPosition = db.Factory.Duplicate(p.mCartesianPosition, options);
			if (p.mPlacementMeasuredAlong != null)
			{
				mPlacementMeasuredAlong = db.Factory.Duplicate(p.mPlacementMeasuredAlong, options);
				mDistance = db.Factory.Duplicate(p.mDistance, options);
			}
			if (p.mOrientation != null)
				mOrientation = db.Factory.Duplicate(p.mOrientation, options);
		}
		/// <summary>
		/// IFC4X3 form: parent and linear axis placement, with the database taken from the linear
		/// axis placement.
		/// </summary>
		public IfcLinearPlacement(IfcObjectPlacement relativeTo, IfcAxis2PlacementLinear placement) : base(placement.Database) { PlacementRelTo = relativeTo; mRelativePlacement = placement; }
		/// <summary>
		/// The IFC4X1 form: at the distance along the curve. From IFC4X3 on it is written as the
		/// placement by the distance expression along that curve (which takes the curve as its
		/// basis curve when it has none).
		/// </summary>
		public IfcLinearPlacement(IfcCurve placementMeasuredAlong, IfcPointByDistanceExpression distance) : base(placementMeasuredAlong.Database)
		{
			// Keeps the IFC4X1 fields and also builds the IFC4X3 relative placement, so either
			// layout can be written.
			mPlacementMeasuredAlong = placementMeasuredAlong;
			mDistance = distance;
			// The passed expression itself is changed, so anything else holding it also sees the
			// new basis curve.
			if (distance.mBasisCurve == null)
				distance.mBasisCurve = placementMeasuredAlong;
			mRelativePlacement = new IfcAxis2PlacementLinear(distance);
		}
		/// <summary>
		/// The cartesian position; without one, the plane at the distance along the curve.
		/// </summary>
		protected override Transform RelativeTransform()
		{
			// A stored cartesian position takes priority over evaluating the curve.
			if (mCartesianPosition != null)
				return mCartesianPosition.Transform();
			IfcPointByDistanceExpression location = mRelativePlacement?.Location;
			// Without a relative placement or a basis curve the plane stays Plane.Unset. Otherwise
			// the curve is evaluated at the distance, using default generation options for this
			// database.
			Plane plane = location?.mBasisCurve == null ? Plane.Unset : location.GetPlane(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase), null);
			// An invalid plane, such as Plane.Unset, yields identity, so the placement then sits
			// at its parent's frame.
			return plane.IsValid ? Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, plane) : Rhino.Geometry.Transform.Identity;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// JSON and XML carry only the IFC4X3 attributes; the curve, distance and orientation
			// are not written by these methods.
			GeometryStep.SetJson(obj, "RelativePlacement", mRelativePlacement, this, options);
			GeometryStep.SetJson(obj, "CartesianPosition", mCartesianPosition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRelativePlacement = mDatabase.ParseJsonObject<IfcAxis2PlacementLinear>(obj["RelativePlacement"] as JObject);
			mCartesianPosition = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(obj["CartesianPosition"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelativePlacement", mRelativePlacement, this, processed);
			GeometryStep.AppendXml(xml, "CartesianPosition", mCartesianPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mRelativePlacement = GeometryStep.ReadXml<IfcAxis2PlacementLinear>(mDatabase, xml, "RelativePlacement");
			mCartesianPosition = GeometryStep.ReadXml<IfcAxis2Placement3D>(mDatabase, xml, "CartesianPosition");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Releases from IFC4X1 up to below IFC4X3_RC1 use the four-attribute form: curve,
			// distance, optional orientation and optional cartesian position. A placement without
			// a curve returns null instead of an attribute string.
			if (release >= ReleaseVersion.IFC4X1 && release < ReleaseVersion.IFC4X3_RC1)
				return mPlacementMeasuredAlong == null ? null : "#" + mPlacementMeasuredAlong.StepId + ",#" + mDistance.StepId + "," + GeometryStep.Link(mOrientation) + "," + GeometryStep.Link(mCartesianPosition);
			// Any other release below IFC4X3, and any placement lacking a linear axis placement,
			// also returns null.
			if (release < ReleaseVersion.IFC4X3 || mRelativePlacement == null)
				return null;
			// IFC4X3 form: parent, linear axis placement, then the optional cartesian position.
			return GeometryStep.Link(mPlacementRelTo) + ",#" + mRelativePlacement.StepId + "," + GeometryStep.Link(mCartesianPosition);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Files older than IFC4X3_RC1 hold the curve-based form, which has no parent slot, so
			// PlacementRelTo is left unchanged.
			if (release < ReleaseVersion.IFC4X3_RC1)
			{
				mPlacementMeasuredAlong = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
				mDistance = GeometryStep.Link<IfcPointByDistanceExpression>(str, ref pos, len, dictionary);
				mOrientation = GeometryStep.Link<IfcOrientationExpression>(str, ref pos, len, dictionary);
				mCartesianPosition = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
				return;
			}
			// Newer files lead with the parent, set through the setter so the back reference is
			// kept.
			PlacementRelTo = GeometryStep.Link<IfcObjectPlacement>(str, ref pos, len, dictionary);
			mRelativePlacement = GeometryStep.Link<IfcAxis2PlacementLinear>(str, ref pos, len, dictionary);
			mCartesianPosition = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A linear placement over a span. No IFC release has it: each writes it as its own linear
	/// placement, without the span.
	/// </summary>
	[Serializable]
	public class IfcLinearSpanPlacement : IfcLinearPlacement
	{
		/// <summary>
		/// Kept in memory and copied, but neither the class name nor the inherited attribute string
		/// includes it.
		/// </summary>
		internal double mSpan = 0;
		internal IfcLinearSpanPlacement() : base() { }
		internal IfcLinearSpanPlacement(DatabaseIfc db, IfcLinearSpanPlacement p, DuplicateOptions options) : base(db, p, options) { mSpan = p.mSpan; }
		public IfcLinearSpanPlacement(IfcCurve placementMeasuredAlong, IfcPointByDistanceExpression distance, double span) : base(placementMeasuredAlong, distance) { mSpan = span; }
		/// <summary>
		/// Written under the IfcLinearPlacement name in every release.
		/// </summary>
		public override string StepClassName { get { return "IfcLinearPlacement"; } }
	}
	/// <summary>
	/// A placement at a grid intersection (IfcVirtualGridIntersection or a direction).
	/// </summary>
	[Serializable]
	public class IfcGridPlacement : IfcObjectPlacement
	{
		internal BaseClassIfc mPlacementLocation = null; // IfcVirtualGridIntersection
		internal BaseClassIfc mPlacementRefDirection = null; // IfcGridPlacementDirectionSelect
		internal IfcGridPlacement() : base() { }
		/// <summary>
		/// The location is always duplicated; the direction only when present.
		/// </summary>
		internal IfcGridPlacement(DatabaseIfc db, IfcGridPlacement p, DuplicateOptions options) : base(db, p, options)
		{
			mPlacementLocation = db.Factory.Duplicate(p.mPlacementLocation, options);
			if (p.mPlacementRefDirection != null)
				mPlacementRefDirection = db.Factory.Duplicate(p.mPlacementRefDirection, options);
		}
		protected override Transform RelativeTransform() { return Rhino.Geometry.Transform.Identity; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// From IFC4X3 the parent link leads the record, and earlier releases start at the
			// location. IFC4X3 writes "<parent>,#<loc>,<dir>", while an older release writes
			// "#<loc>,<dir>".
			return (release < ReleaseVersion.IFC4X3 ? "" : GeometryStep.Link(mPlacementRelTo) + ",") + "#" + mPlacementLocation.StepId + "," + GeometryStep.Link(mPlacementRefDirection);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Mirrors the write order: the parent is read only when the release has that slot.
			if (release >= ReleaseVersion.IFC4X3)
				PlacementRelTo = GeometryStep.Link<IfcObjectPlacement>(str, ref pos, len, dictionary);
			// Both are typed as BaseClassIfc because they accept more than one entity type.
			mPlacementLocation = GeometryStep.Link<BaseClassIfc>(str, ref pos, len, dictionary);
			mPlacementRefDirection = GeometryStep.Link<BaseClassIfc>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>
	/// Base for the geometry where two elements connect; it adds nothing to BaseClassIfc.
	/// </summary>
	[Serializable]
	public abstract class IfcConnectionGeometry : BaseClassIfc
	{
		protected IfcConnectionGeometry() : base() { }
		protected IfcConnectionGeometry(DatabaseIfc db) : base(db) { }
		protected IfcConnectionGeometry(DatabaseIfc db, IfcConnectionGeometry g) : base(db, g) { }
	}
	[Serializable]
	public class IfcConnectionCurveGeometry : IfcConnectionGeometry
	{
		/// <summary>
		/// The relating curve has to be set when writing STEP, while the related one may stay null.
		/// </summary>
		internal IfcCurve mCurveOnRelatingElement = null, mCurveOnRelatedElement = null; // IfcCurveOrEdgeCurve
		public IfcCurve CurveOnRelatingElement { get { return mCurveOnRelatingElement; } set { mCurveOnRelatingElement = value; } }
		public IfcCurve CurveOnRelatedElement { get { return mCurveOnRelatedElement; } set { mCurveOnRelatedElement = value; } }
		internal IfcConnectionCurveGeometry() : base() { }
		/// <summary>
		/// Copies the relating curve unconditionally and the related one only if present; no
		/// DuplicateOptions are passed here.
		/// </summary>
		internal IfcConnectionCurveGeometry(DatabaseIfc db, IfcConnectionCurveGeometry g) : base(db, g)
		{
			mCurveOnRelatingElement = db.Factory.Duplicate(g.mCurveOnRelatingElement);
			if (g.mCurveOnRelatedElement != null)
				mCurveOnRelatedElement = db.Factory.Duplicate(g.mCurveOnRelatedElement);
		}
		/// <summary>
		/// Only the relating side is set; the related side stays null until assigned.
		/// </summary>
		public IfcConnectionCurveGeometry(IfcCurve curve) : base(curve.Database) { mCurveOnRelatingElement = curve; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "CurveOnRelatingElement", mCurveOnRelatingElement, this, options);
			GeometryStep.SetJson(obj, "CurveOnRelatedElement", mCurveOnRelatedElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mCurveOnRelatingElement = mDatabase.ParseJsonObject<IfcCurve>(obj["CurveOnRelatingElement"] as JObject);
			mCurveOnRelatedElement = mDatabase.ParseJsonObject<IfcCurve>(obj["CurveOnRelatedElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "CurveOnRelatingElement", mCurveOnRelatingElement, this, processed);
			GeometryStep.AppendXml(xml, "CurveOnRelatedElement", mCurveOnRelatedElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mCurveOnRelatingElement = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "CurveOnRelatingElement");
			mCurveOnRelatedElement = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "CurveOnRelatedElement");
		}
		/// <summary>
		/// The relating side is written as a direct reference and the optional related side through
		/// GeometryStep.Link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mCurveOnRelatingElement.StepId + "," + GeometryStep.Link(mCurveOnRelatedElement); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The relating curve is read first, matching the write order.
			mCurveOnRelatingElement = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mCurveOnRelatedElement = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
	{
		/// <summary>
		/// Same layout as the curve version, with a surface or face surface on each side.
		/// </summary>
		internal IfcSurfaceOrFaceSurface mSurfaceOnRelatingElement = null, mSurfaceOnRelatedElement = null;
		public IfcSurfaceOrFaceSurface SurfaceOnRelatingElement { get { return mSurfaceOnRelatingElement; } set { mSurfaceOnRelatingElement = value; } }
		public IfcSurfaceOrFaceSurface SurfaceOnRelatedElement { get { return mSurfaceOnRelatedElement; } set { mSurfaceOnRelatedElement = value; } }
		internal IfcConnectionSurfaceGeometry() : base() { }
		internal IfcConnectionSurfaceGeometry(DatabaseIfc db, IfcConnectionSurfaceGeometry g) : base(db, g)
		{
			// Copies the relating surface unconditionally and the related one only if present.
			mSurfaceOnRelatingElement = db.Factory.Duplicate(g.mSurfaceOnRelatingElement);
			if (g.mSurfaceOnRelatedElement != null)
				mSurfaceOnRelatedElement = db.Factory.Duplicate(g.mSurfaceOnRelatedElement);
		}
		/// <summary>
		/// Only the relating side is set; the related side stays null.
		/// </summary>
		public IfcConnectionSurfaceGeometry(IfcSurfaceOrFaceSurface surface) : base(surface.Database) { mSurfaceOnRelatingElement = surface; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "SurfaceOnRelatingElement", mSurfaceOnRelatingElement, this, options);
			GeometryStep.SetJson(obj, "SurfaceOnRelatedElement", mSurfaceOnRelatedElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mSurfaceOnRelatingElement = mDatabase.ParseJsonObject<IfcSurfaceOrFaceSurface>(obj["SurfaceOnRelatingElement"] as JObject);
			mSurfaceOnRelatedElement = mDatabase.ParseJsonObject<IfcSurfaceOrFaceSurface>(obj["SurfaceOnRelatedElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "SurfaceOnRelatingElement", mSurfaceOnRelatingElement, this, processed);
			GeometryStep.AppendXml(xml, "SurfaceOnRelatedElement", mSurfaceOnRelatedElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mSurfaceOnRelatingElement = GeometryStep.ReadXml<IfcSurfaceOrFaceSurface>(mDatabase, xml, "SurfaceOnRelatingElement");
			mSurfaceOnRelatedElement = GeometryStep.ReadXml<IfcSurfaceOrFaceSurface>(mDatabase, xml, "SurfaceOnRelatedElement");
		}
		/// <summary>
		/// The relating surface is a direct reference, and the related one is optional.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mSurfaceOnRelatingElement.StepId + "," + GeometryStep.Link(mSurfaceOnRelatedElement); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Read in the same order as written: relating first, then related.
			mSurfaceOnRelatingElement = GeometryStep.Link<IfcSurfaceOrFaceSurface>(str, ref pos, len, dictionary);
			mSurfaceOnRelatedElement = GeometryStep.Link<IfcSurfaceOrFaceSurface>(str, ref pos, len, dictionary);
		}
	}

	public partial class FactoryIfc
	{
		/// <summary>
		/// Cache fields for the shared entities; each stays null until its property is first read.
		/// </summary>
		private IfcCartesianPoint mOrigin = null;
		private IfcDirection mXAxis = null, mZAxis = null;
		private IfcAxis2Placement3D mXYPlanePlacement = null;
		private IfcAxis2Placement2D mOrigin2dPlace = null;
		private IfcLocalPlacement mRootPlacement = null;
		private IfcCartesianTransformationOperator3D mXYPlaneTransformation = null;
		/// <summary>
		/// Shared entities, each made once per database.
		/// </summary>
		public IfcCartesianPoint Origin { get { if (mOrigin == null) mOrigin = new IfcCartesianPoint(mDatabase, 0, 0, 0); return mOrigin; } }
		/// <summary>
		/// The direction (1,0,0), made once and then returned on every later read.
		/// </summary>
		public IfcDirection XAxis { get { if (mXAxis == null) mXAxis = new IfcDirection(mDatabase, 1, 0, 0); return mXAxis; } }
		/// <summary>
		/// The direction (0,0,1), cached the same way.
		/// </summary>
		public IfcDirection ZAxis { get { if (mZAxis == null) mZAxis = new IfcDirection(mDatabase, 0, 0, 1); return mZAxis; } }
		/// <summary>
		/// Built on the shared Origin, so this placement and Origin refer to the same point entity.
		/// </summary>
		public IfcAxis2Placement3D XYPlanePlacement { get { if (mXYPlanePlacement == null) mXYPlanePlacement = new IfcAxis2Placement3D(Origin); return mXYPlanePlacement; } }
		/// <summary>
		/// Uses its own new 2D point at (0,0) rather than the 3D Origin.
		/// </summary>
		public IfcAxis2Placement2D Origin2dPlace { get { if (mOrigin2dPlace == null) mOrigin2dPlace = new IfcAxis2Placement2D(new IfcCartesianPoint(mDatabase, 0, 0)); return mOrigin2dPlace; } }
		/// <summary>
		/// Reads XYPlanePlacement, which in turn creates Origin on first use; reading RootPlacement
		/// first therefore creates all three.
		/// </summary>
		public IfcLocalPlacement RootPlacement { get { if (mRootPlacement == null) mRootPlacement = new IfcLocalPlacement(XYPlanePlacement); return mRootPlacement; } }
		/// <summary>
		/// Also built on the shared Origin point.
		/// </summary>
		public IfcCartesianTransformationOperator3D XYPlaneTransformation { get { if (mXYPlaneTransformation == null) mXYPlaneTransformation = new IfcCartesianTransformationOperator3D(Origin); return mXYPlaneTransformation; } }
		/// <summary>
		/// Unlike the properties above, this makes a new direction entity on each call.
		/// </summary>
		public IfcDirection Direction(double x, double y, double z) { return new IfcDirection(mDatabase, x, y, z); }
	}
}
