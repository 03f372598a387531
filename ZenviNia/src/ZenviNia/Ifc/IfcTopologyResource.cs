/*
 * Models the IFC topology entities (vertices, edges, loops, faces and shells), reads and writes
 * them as JSON, XML and STEP, and converts them to and from Rhino geometry. Loops reduce to
 * ordered point lists, which faces turn into mesh faces or planar breps; in the other direction,
 * meshes and planar breps are broken into faces of poly loops. Octrees passed in by the caller let
 * separate calls share vertices and points: they map a location to a step id in the database or to
 * a mesh vertex index, depending on the method. Parent links are kept by the code that fills the
 * children: the EdgeElement setter keeps the edge's mOfEdges, addEdges sets each oriented edge's
 * mOfLoop, and addBounds sets each bound's mBoundOf.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
	public interface IfcSurfaceOrFaceSurface : IBaseClassIfc { } // IfcFaceBasedSurfaceModel, IfcFaceSurface, IfcSurface
	public interface IfcSolidOrShell : IBaseClassIfc { } // IfcClosedShell, IfcSolidModel
	public interface IfcShell : IBaseClassIfc // IfcClosedShell, IfcOpenShell
	{
		SET<IfcFace> CfsFaces { get; }
		/// <summary>
		/// The octree lets faces of the shell share mesh vertices that lie at the same location.
		/// </summary>
		void setMesh(ref Mesh mesh, double tol, Geometry.NodeOctree ocTree);
		Brep getBrep(int maxFaces, double tol, double angleTolerance);
		BoundingBox GetBoundingBox(bool accurate, double tol);
	}

	[Serializable]
	public abstract class IfcTopologicalRepresentationItem : IfcRepresentationItem
	{
		protected IfcTopologicalRepresentationItem() : base() { }
		protected IfcTopologicalRepresentationItem(DatabaseIfc db) : base(db) { }
		protected IfcTopologicalRepresentationItem(DatabaseIfc db, IfcTopologicalRepresentationItem i, DuplicateOptions options) : base(db, i, options) { }
	}
	[Serializable]
	public class IfcVertex : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// The edges that hold this vertex as an end; mergeOntoVertex walks it to move each edge
		/// onto another vertex.
		/// </summary>
		internal List<IfcEdge> mAttachedEdges = new List<IfcEdge>();
		internal IfcVertex() : base() { }
		public IfcVertex(DatabaseIfc db) : base(db) { }
		internal IfcVertex(DatabaseIfc db, IfcVertex v, DuplicateOptions options) : base(db, v, options) { }
		/// <summary>
		/// The origin for a vertex without geometry.
		/// </summary>
		public virtual Point3d Location { get { return Point3d.Origin; } }
		/// <summary>
		/// The edges of this vertex are moved onto the other vertex.
		/// </summary>
		internal void mergeOntoVertex(IfcVertex other)
		{
			// The loop walks a snapshot. A List enumeration throws if the list changes while it
			// runs, so the snapshot keeps the walk valid whatever the EdgeStart and EdgeEnd
			// setters do to this list.
			foreach (IfcEdge edge in mAttachedEdges.ToList())
			{
				// Both ends are tested on their own, so an edge that starts and ends on this
				// vertex has both ends moved.
				if (edge.mEdgeStart == this)
					edge.EdgeStart = other;
				if (edge.mEdgeEnd == this)
					edge.EdgeEnd = other;
			}
		}
	}
	[Serializable]
	public class IfcVertexPoint : IfcVertex, IfcPointOrVertexPoint
	{
		internal IfcPoint mVertexGeometry = null;
		public IfcPoint VertexGeometry { get { return mVertexGeometry; } set { mVertexGeometry = value; } }
		/// <summary>
		/// Only a cartesian point gives a real location; any other point kind, or no geometry at
		/// all, falls back to the origin like the base vertex.
		/// </summary>
		public override Point3d Location { get { IfcCartesianPoint cp = mVertexGeometry as IfcCartesianPoint; return cp == null ? Point3d.Origin : cp.Location; } }

		internal IfcVertexPoint() : base() { }
		/// <summary>
		/// The geometry is duplicated into the target database together with the vertex, so the
		/// copy does not point back into the source database.
		/// </summary>
		internal IfcVertexPoint(DatabaseIfc db, IfcVertexPoint v, DuplicateOptions options) : base(db, v, options) { mVertexGeometry = db.Factory.Duplicate(v.mVertexGeometry, options); }
		/// <summary>
		/// The vertex joins the database of the point it wraps.
		/// </summary>
		public IfcVertexPoint(IfcPoint point) : base(point.Database) { mVertexGeometry = point; }
		/// <summary>
		/// Makes a new cartesian point in db for the location and wraps it.
		/// </summary>
		public IfcVertexPoint(DatabaseIfc db, Point3d point) : this(new IfcCartesianPoint(db, point)) { }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The attribute name here must match the one read back in parseJObject, and the same
			// holds for the XML pair below.
			GeometryStep.SetJson(obj, "VertexGeometry", mVertexGeometry, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mVertexGeometry = mDatabase.ParseJsonObject<IfcPoint>(obj["VertexGeometry"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "VertexGeometry", mVertexGeometry, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mVertexGeometry = GeometryStep.ReadXml<IfcPoint>(mDatabase, xml, "VertexGeometry");
		}
		/// <summary>
		/// The STEP record is just the link to the point, so VertexGeometry has to be set before
		/// writing.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mVertexGeometry.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The single attribute is a link that is resolved through the dictionary of entities
			// already parsed.
			mVertexGeometry = GeometryStep.Link<IfcPoint>(str, ref pos, len, dictionary);
		}
		protected override List<T> Extract<T>(Type type)
		{
			// The base result is extended with whatever items of type T the point geometry yields.
			List<T> result = base.Extract<T>(type);
			if (mVertexGeometry != null)
				result.AddRange(mVertexGeometry.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcOrientedEdge : IfcEdge
	{
		/// <summary>
		/// The underlying edge. Set it through EdgeElement so that the edge's mOfEdges list stays
		/// in step.
		/// </summary>
		internal IfcEdge mEdgeElement = null;
		/// <summary>
		/// True runs the edge element from its start to its end; false runs it backwards.
		/// </summary>
		internal bool mOrientation = true;
		/// <summary>
		/// The edge loop holding this edge; addEdges in IfcEdgeLoop sets it.
		/// </summary>
		internal IfcEdgeLoop mOfLoop = null;
		public IfcEdge EdgeElement
		{
			get { return mEdgeElement; }
			set
			{
				// The old edge forgets this oriented edge before the new one records it. Assigning
				// null just detaches it, and assigning the same edge removes and re-adds it.
				if (mEdgeElement != null)
					mEdgeElement.mOfEdges.Remove(this);
				mEdgeElement = value;
				if (value != null)
					value.mOfEdges.Add(this);
			}
		}
		public bool Orientation { get { return mOrientation; } set { mOrientation = value; } }
		/// <summary>
		/// The ends of the edge element, swapped when the orientation is reversed.
		/// </summary>
		public new IfcVertex EdgeStart { get { return mOrientation ? mEdgeElement.EdgeStart : mEdgeElement.EdgeEnd; } }
		public new IfcVertex EdgeEnd { get { return mOrientation ? mEdgeElement.EdgeEnd : mEdgeElement.EdgeStart; } }

		internal IfcOrientedEdge() : base() { }
		internal IfcOrientedEdge(DatabaseIfc db, IfcOrientedEdge e, DuplicateOptions options) : base(db, e, options)
		{
			// Going through the property here registers the copy with the duplicated edge's
			// mOfEdges.
			EdgeElement = db.Factory.Duplicate(e.mEdgeElement, options);
			mOrientation = e.mOrientation;
		}
		/// <summary>
		/// Assigning through EdgeElement records this oriented edge on the edge before the
		/// orientation is stored.
		/// </summary>
		public IfcOrientedEdge(IfcEdge edge, bool orientation) : base(edge.Database) { EdgeElement = edge; mOrientation = orientation; }
		public IfcOrientedEdge(IfcEdge edge) : this(edge, true) { }

		internal override Curve CreateCurve(double tol)
		{
			Curve c = mEdgeElement.CreateCurve(tol);
			// A null curve passes through unchanged. Reversal happens only when the edge runs
			// against its element.
			if (c != null && !mOrientation)
				c.Reverse();
			return c;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "EdgeElement", EdgeElement, this, options);
			// The orientation is always written. On reading it is optional and otherwise stays at
			// the field's default of true.
			obj["Orientation"] = mOrientation;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			EdgeElement = mDatabase.ParseJsonObject<IfcEdge>(obj["EdgeElement"] as JObject);
			if (obj["Orientation"] != null)
				mOrientation = obj["Orientation"].Value<bool>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "EdgeElement", EdgeElement, this, processed);
			// bool.ToString gives "True" or "False"; lowercasing yields the "true"/"false" form
			// that bool.Parse also accepts on reading.
			xml.SetAttribute("Orientation", mOrientation.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			EdgeElement = GeometryStep.ReadXml<IfcEdge>(mDatabase, xml, "EdgeElement");
			if (xml.HasAttribute("Orientation"))
				mOrientation = bool.Parse(xml.GetAttribute("Orientation"));
		}
		/// <summary>
		/// The base string comes first, then the link to the edge element and the orientation flag,
		/// in attribute order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mEdgeElement.StepId + "," + ParserSTEP.BoolToString(mOrientation); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The two inherited fields that the base string writes are skipped unparsed, so this
			// edge's ends come only from EdgeStart and EdgeEnd above, which read the edge element.
			ParserSTEP.StripField(str, ref pos, len);
			ParserSTEP.StripField(str, ref pos, len);
			EdgeElement = GeometryStep.Link<IfcEdge>(str, ref pos, len, dictionary);
			mOrientation = ParserSTEP.StripBool(str, ref pos, len);
		}
		protected override List<T> Extract<T>(Type type)
		{
			// The base Extract is not called. The result holds this edge when it matches the type,
			// plus whatever the edge element yields.
			List<T> result = new List<T>();
			if (type.IsAssignableFrom(GetType()))
				result.Add((T)(object)this);
			if (mEdgeElement != null)
				result.AddRange(mEdgeElement.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcEdgeCurve : IfcEdge
	{
		/// <summary>
		/// The curve that carries the edge. Its own direction may differ from the edge's, and
		/// mSameSense tells which.
		/// </summary>
		internal IfcCurve mEdgeGeometry = null;
		/// <summary>
		/// True when the edge runs along the curve's own direction; false when it runs against it.
		/// </summary>
		internal bool mSameSense = true;
		public IfcCurve EdgeGeometry { get { return mEdgeGeometry; } set { mEdgeGeometry = value; } }
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }

		internal IfcEdgeCurve() : base() { }
		internal IfcEdgeCurve(DatabaseIfc db, IfcEdgeCurve e, DuplicateOptions options) : base(db, e, options) { mEdgeGeometry = db.Factory.Duplicate(e.mEdgeGeometry, options); mSameSense = e.mSameSense; }
		public IfcEdgeCurve(IfcVertex start, IfcVertex end, IfcCurve edgeGeometry, bool sameSense) : base(start, end) { mEdgeGeometry = edgeGeometry; mSameSense = sameSense; }
		/// <summary>
		/// The Rhino curve is converted with the given options. The ids of the created entities go
		/// into a throwaway list.
		/// </summary>
		internal IfcEdgeCurve(IfcVertex start, IfcVertex end, Curve curve, ConvertCurveOptions options) : this(start, end, IfcBoundedCurve.convertToIFCCurve(start.Database, curve, options, new List<int>()), true) { }
		/// <summary>
		/// The edge of the curve, run in sense (else reversed), between vertices shared through the
		/// octree of vertices (by step id).
		/// </summary>
		internal static IfcEdgeCurve construct(DatabaseIfc db, Curve curve, Geometry.NodeOctree vertices, bool sense, double tol, double angleTolerance, Geometry.NodeOctree edges)
		{
			// When sense is false the ends are swapped: the start vertex sits at the curve's end
			// point. The converted geometry still follows the curve, and sameSense records the
			// reversal. The vertices are looked up or made before conversion, so a null result can
			// still leave new vertices in the database and the octree.
			IfcVertex start = vertexAt(db, sense ? curve.PointAtStart : curve.PointAtEnd, vertices), end = vertexAt(db, sense ? curve.PointAtEnd : curve.PointAtStart, vertices);
			IfcCurve geometry = IfcBoundedCurve.convertToIFCCurve(db, curve, new ConvertCurveOptions(tol, tol, angleTolerance), new List<int>());
			return geometry == null ? null : new IfcEdgeCurve(start, end, geometry, sense);
		}
		private static IfcVertex vertexAt(DatabaseIfc db, Point3d point, Geometry.NodeOctree vertices)
		{
			// The octree stores step ids here. A found node whose id does not resolve to a vertex
			// gets a new vertex made and added at the same point.
			Geometry.TreeNode<int, Geometry.PointLocation> node = vertices.Find(point);
			IfcVertex vertex = node == null ? null : db[node.Index] as IfcVertex;
			if (vertex == null)
			{
				vertex = new IfcVertexPoint(db, point);
				vertices.Add(vertex.StepId, point);
			}
			return vertex;
		}
		/// <summary>
		/// The circle of an edge geometry that is a circle or a trimmed circle; Circle.Unset otherwise.
		/// </summary>
		/// <summary>
		/// True when the edge collapses: its ends meet within tol and its curve is no longer than
		/// lengthTolerance.
		/// </summary>
		internal bool sameCurve(double tol, double lengthTolerance)
		{
			// A missing end, or ends further than tol apart, means the edge does not collapse.
			// Example: ends 0.0005 apart with tol 0.001 and a curve 0.002 long with
			// lengthTolerance 0.01 gives true.
			if (mEdgeStart == null || mEdgeEnd == null || mEdgeStart.Location.DistanceTo(mEdgeEnd.Location) > tol)
				return false;
			Curve curve = CreateCurve(tol);
			// A curve that cannot be built also counts as collapsed.
			return curve == null || curve.GetLength() <= lengthTolerance;
		}
		internal Circle tryCircle(double tol)
		{
			// A trimmed curve is unwrapped once to its basis. The returned circle ignores the trim
			// and the edge's sense.
			IfcTrimmedCurve tc = mEdgeGeometry as IfcTrimmedCurve;
			IfcCircle circle = (tc == null ? mEdgeGeometry : tc.BasisCurve) as IfcCircle;
			return circle == null ? Circle.Unset : circle.Circle;
		}
		/// <summary>
		/// The arc between the given ends when the edge geometry is a circle or a trimmed circle.
		/// </summary>
		internal bool tryArc(Point3d start, Point3d end, out Arc arc, double tol)
		{
			arc = Arc.Unset;
			IfcTrimmedCurve tc = mEdgeGeometry as IfcTrimmedCurve;
			IfcCircle circle = (tc == null ? mEdgeGeometry : tc.BasisCurve) as IfcCircle;
			if (circle == null)
				return false;
			Circle c = circle.Circle;
			// Flipping the plane reverses the circle's parameter direction, so the arc below runs
			// the way the edge does.
			if (!mSameSense)
			{
				Plane p = c.Plane;
				p.Flip();
				c = new Circle(p, c.Radius);
			}
			double t0, t1;
			if (!c.ClosestParameter(start, out t0) || !c.ClosestParameter(end, out t1))
				return false;
			// The term tol / Radius turns the length tolerance into an angle. An end at or just
			// past the start wraps by a full turn. Example: radius 2 and tol 0.01 give 0.005 rad;
			// t0 5.0 and t1 1.0 give t1 7.283, an arc of 2.283 rad across zero. Equal ends give a
			// full circle.
			if (t1 <= t0 + tol / c.Radius)
				t1 += 2 * Math.PI;
			arc = new Arc(c, new Interval(t0, t1));
			return arc.IsValid;
		}

		/// <summary>
		/// The edge geometry, reversed when its sense disagrees with the edge.
		/// </summary>
		internal override Curve CreateCurve(double tol)
		{
			// The curve is generated with tol as both tolerances and one degree as the angle
			// tolerance.
			Curve c = mEdgeGeometry.GetCurve(new GeometryGenerateOptions(tol, tol, Math.PI / 180), null);
			if (c == null)
				return base.CreateCurve(tol);
			// The geometry follows its own direction, so it is reversed when the edge runs against
			// it.
			if (!mSameSense)
				c.Reverse();
			return c;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "EdgeGeometry", mEdgeGeometry, this, options);
			obj["SameSense"] = mSameSense;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mEdgeGeometry = mDatabase.ParseJsonObject<IfcCurve>(obj["EdgeGeometry"] as JObject);
			if (obj["SameSense"] != null)
				mSameSense = obj["SameSense"].Value<bool>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "EdgeGeometry", mEdgeGeometry, this, processed);
			xml.SetAttribute("SameSense", mSameSense.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mEdgeGeometry = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "EdgeGeometry");
			if (xml.HasAttribute("SameSense"))
				mSameSense = bool.Parse(xml.GetAttribute("SameSense"));
		}
		/// <summary>
		/// The base fields are written before the geometry link and the sense flag.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mEdgeGeometry.StepId + "," + ParserSTEP.BoolToString(mSameSense); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base fields precede this class's own in the STEP record, so they are parsed
			// first and pos then points at the geometry link.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mEdgeGeometry = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mSameSense = ParserSTEP.StripBool(str, ref pos, len);
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			if (mEdgeGeometry != null)
				result.AddRange(mEdgeGeometry.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public abstract class IfcLoop : IfcTopologicalRepresentationItem
	{
		internal IfcFaceBound mLoopOf = null;
		protected IfcLoop() : base() { }
		protected IfcLoop(DatabaseIfc db) : base(db) { }
		protected IfcLoop(DatabaseIfc db, IfcLoop l, DuplicateOptions options) : base(db, l, options) { }
		/// <summary>
		/// The points of the loop in order.
		/// </summary>
		internal abstract List<Point3d> Points();
		/// <summary>
		/// The sides of the loop, each a curve.
		/// </summary>
		internal virtual List<Curve> ConvertSimple(double tol)
		{
			// Polyline closes the loop. For example, four corners without a repeated point become
			// five points and so four line curves, while an empty loop gives no curves.
			Polyline polyline = Polyline(tol);
			List<Curve> result = new List<Curve>();
			for (int i = 0; i + 1 < polyline.Count; i++)
				result.Add(new LineCurve(polyline[i], polyline[i + 1]));
			return result;
		}
		/// <summary>
		/// True when the loop closes on at least three distinct points (a repeated last point not
		/// counted).
		/// </summary>
		internal bool checkClose(Geometry.NodeOctree octree)
		{
			List<Point3d> points = Points();
			// Without a database, 0.0001 is used as the tolerance.
			double tol = mDatabase == null ? 0.0001 : mDatabase.Tolerance;
			// One repeated closing point is dropped before counting. Example: A,B,C,A gives three
			// points and true; A,B,A gives two and false.
			if (points.Count > 1 && points[0].DistanceTo(points[points.Count - 1]) <= tol)
				points.RemoveAt(points.Count - 1);
			return points.Count >= 3;
		}
		internal Polyline Polyline(double tol)
		{
			List<Point3d> points = Points();
			// A loop that is already closed within tol is left unchanged, and an empty loop stays
			// empty.
			if (points.Count > 0 && points[0].DistanceTo(points[points.Count - 1]) > tol)
				points.Add(points[0]);
			return new Polyline(points);
		}
		internal virtual Curve GetCurve(double tol)
		{
			List<Point3d> points = Points();
			// A single point, as from a vertex loop, gives no curve.
			if (points.Count < 2)
				return null;
			if (points[0].DistanceTo(points[points.Count - 1]) > tol)
				points.Add(points[0]);
			return new PolylineCurve(points);
		}
	}
	[Serializable]
	public class IfcPolyLoop : IfcLoop
	{
		/// <summary>
		/// The points in loop order, with no repeated closing point needed; Polyline and GetCurve
		/// add the closure.
		/// </summary>
		internal LIST<IfcCartesianPoint> mPolygon = new LIST<IfcCartesianPoint>();
		public LIST<IfcCartesianPoint> Polygon { get { return mPolygon; } }

		internal IfcPolyLoop() : base() { }
		internal IfcPolyLoop(DatabaseIfc db, IfcPolyLoop l, DuplicateOptions options) : base(db, l, options) { mPolygon.AddRange(l.mPolygon.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database is taken from the first point, so the sequence must not be empty.
		/// </summary>
		public IfcPolyLoop(IEnumerable<IfcCartesianPoint> polygon) : base(polygon.First().Database) { mPolygon.AddRange(polygon); }
		public IfcPolyLoop(params IfcCartesianPoint[] polygon) : this((IEnumerable<IfcCartesianPoint>)polygon) { }
		/// <summary>
		/// The loops of the polyline on points shared through the octree (by step id): points
		/// within tol of the one before are dropped, and where the polyline comes back to a point
		/// it passed, the loop between is cut off as a loop of its own. Loops of less than three
		/// points are left out; the ids of new entities are added to addedEntities (may be null).
		/// </summary>
		internal static List<IfcPolyLoop> Get(DatabaseIfc db, Polyline polyline, Geometry.NodeOctree octree, double tol, List<int> addedEntities)
		{
			List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
			List<IfcPolyLoop> loops = new List<IfcPolyLoop>();
			int count = polyline.Count;
			// A closing point that repeats the first is dropped up front. Otherwise it would be
			// seen as a return to the first point and cut the whole ring off as a sub-loop.
			if (count > 1 && polyline[0].DistanceTo(polyline[count - 1]) <= tol)
				count--;
			for (int i = 0; i < count; i++)
			{
				Geometry.TreeNode<int, Geometry.PointLocation> node = octree.Find(polyline[i]);
				// The octree stores step ids here. A node whose id is not a cartesian point leads
				// to a new point at the location.
				IfcCartesianPoint point = node == null ? null : db[node.Index] as IfcCartesianPoint;
				if (point == null)
				{
					point = new IfcCartesianPoint(db, polyline[i]);
					octree.Add(point.StepId, polyline[i]);
					addedEntities?.Add(point.StepId);
				}
				// A run of points that the octree maps to the same entity collapses to one point.
				if (points.Count > 0 && points[points.Count - 1] == point)
					continue;
				// A return to a point already passed cuts off the stretch from it as a loop of its
				// own, keeping the shared point in both. Example: A,B,C,D,B,E cuts B,C,D and
				// leaves A,B, so the result is A,B,E first and then B,C,D.
				int passed = points.IndexOf(point);
				if (passed >= 0)
				{
					List<IfcCartesianPoint> cut = points.GetRange(passed, points.Count - passed);
					points.RemoveRange(passed + 1, points.Count - passed - 1);
					// A stretch of fewer than three points, such as a spike out and back
					// (A,B,C,B), is dropped without making a loop.
					if (cut.Count >= 3)
						loops.Add(new IfcPolyLoop(cut));
					continue;
				}
				points.Add(point);
			}
			if (points.Count > 1 && points[0] == points[points.Count - 1])
				points.RemoveAt(points.Count - 1);
			if (points.Count >= 3)
				loops.Insert(0, new IfcPolyLoop(points));
			// Loop ids are added after all loops are made. Point ids were added as each point was
			// created.
			foreach (IfcPolyLoop loop in loops)
				addedEntities?.Add(loop.StepId);
			return loops;
		}
		internal override List<Point3d> Points() { return mPolygon.Select(x => x.Location).ToList(); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Polygon", mPolygon.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPolygon.AddRange(GeometryStep.ParseJson<IfcCartesianPoint>(mDatabase, obj["Polygon"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Polygon", mPolygon.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPolygon.AddRange(GeometryStep.ReadXmlList<IfcCartesianPoint>(mDatabase, xml, "Polygon"));
		}
		/// <summary>
		/// The STEP record is the list of links to the points, in order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Links(mPolygon); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPolygon.AddRange(GeometryStep.Links<IfcCartesianPoint>(str, ref pos, len, dictionary));
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcCartesianPoint p in mPolygon)
				result.AddRange(p.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcEdgeLoop : IfcLoop
	{
		/// <summary>
		/// Each oriented edge in this list gets mOfLoop set by addEdges.
		/// </summary>
		internal LIST<IfcOrientedEdge> mEdgeList = new LIST<IfcOrientedEdge>();
		public LIST<IfcOrientedEdge> EdgeList { get { return mEdgeList; } }

		internal IfcEdgeLoop() : base() { }
		internal IfcEdgeLoop(DatabaseIfc db, IfcEdgeLoop l, DuplicateOptions options) : base(db, l, options) { addEdges(l.mEdgeList.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database comes from the first edge, so the sequence must not be empty.
		/// </summary>
		public IfcEdgeLoop(IEnumerable<IfcOrientedEdge> edges) : base(edges.First().Database) { addEdges(edges); }
		/// <summary>
		/// The loop of the segments of the curve, its vertices shared within the tolerance through
		/// vertexPoints (by the step id of the vertex); the ids of the new entities are added to
		/// stepIds.
		/// </summary>
		internal IfcEdgeLoop(DatabaseIfc db, PolyCurve loop, Geometry.NodeOctree vertexPoints, Geometry.NodeOctree polylinePoints, List<int> stepIds) : base(db)
		{
			// Vertex i is placed at the start of segment i. Each segment's end is taken to be the
			// next segment's start, and only segment starts make vertices.
			int count = loop.SegmentCount;
			List<IfcVertex> vertices = new List<IfcVertex>();
			for (int i = 0; i < count; i++)
			{
				Point3d point = loop.SegmentCurve(i).PointAtStart;
				Geometry.TreeNode<int, Geometry.PointLocation> node = vertexPoints.Find(point);
				// The octree stores step ids of vertex points here. A node whose id is not a
				// vertex point leads to a new vertex point being made.
				IfcVertexPoint vertex = node == null ? null : db[node.Index] as IfcVertexPoint;
				if (vertex == null)
				{
					vertex = new IfcVertexPoint(db, point);
					vertexPoints.Add(vertex.StepId, point);
					stepIds.Add(vertex.StepId);
				}
				vertices.Add(vertex);
			}
			// The segments are converted with the database's length and angle tolerances, not with
			// any tolerance of the octrees.
			ConvertCurveOptions options = new ConvertCurveOptions(db.Tolerance, db.Tolerance, db.ToleranceAngleRadians);
			for (int i = 0; i < count; i++)
			{
				IfcCurve geometry = IfcBoundedCurve.convertToIFCCurve(db, loop.SegmentCurve(i), options, stepIds);
				// Edge i runs from vertex i to vertex i + 1, and the modulo closes the loop.
				// Example: with four segments the edges are 0→1, 1→2, 2→3 and 3→0.
				IfcEdgeCurve edge = new IfcEdgeCurve(vertices[i], vertices[(i + 1) % count], geometry, true);
				IfcOrientedEdge orientedEdge = new IfcOrientedEdge(edge, true);
				stepIds.Add(edge.StepId);
				stepIds.Add(orientedEdge.StepId);
				addEdges(new IfcOrientedEdge[] { orientedEdge });
			}
			// The loop's own id is added last, after every vertex, curve, edge and oriented edge.
			stepIds.Add(StepId);
		}
		/// <summary>
		/// Adds the loop to the face of the brep, its trims on the surface; needs a geometry kernel,
		/// so false.
		/// </summary>
		internal bool tryBrepLoop(Brep brep, BrepLoop loop, Surface surface, Dictionary<int, BrepVertex> vertices, Dictionary<int, Tuple<BrepEdge, Curve>> edges, double tol) { return false; }
		/// <summary>
		/// Every path in this class that fills mEdgeList goes through here, so each oriented edge
		/// knows its loop.
		/// </summary>
		private void addEdges(IEnumerable<IfcOrientedEdge> edges)
		{
			foreach (IfcOrientedEdge e in edges)
			{
				mEdgeList.Add(e);
				e.mOfLoop = this;
			}
		}
		/// <summary>
		/// One start point per oriented edge, taking its orientation into account. The loop's last
		/// point is not repeated, and each edge element and its start vertex must be set.
		/// </summary>
		internal override List<Point3d> Points() { return mEdgeList.Select(x => x.EdgeStart.Location).ToList(); }
		/// <summary>
		/// Edges whose curve cannot be built are dropped, which can leave gaps in the chain.
		/// </summary>
		internal override List<Curve> ConvertSimple(double tol) { return mEdgeList.Select(x => x.CreateCurve(tol)).Where(x => x != null).ToList(); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "EdgeList", mEdgeList.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			addEdges(GeometryStep.ParseJson<IfcOrientedEdge>(mDatabase, obj["EdgeList"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "EdgeList", mEdgeList.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			addEdges(GeometryStep.ReadXmlList<IfcOrientedEdge>(mDatabase, xml, "EdgeList"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Links(mEdgeList); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			addEdges(GeometryStep.Links<IfcOrientedEdge>(str, ref pos, len, dictionary));
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcOrientedEdge e in mEdgeList)
				result.AddRange(e.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcVertexLoop : IfcLoop
	{
		/// <summary>
		/// The single vertex that makes up a degenerate loop.
		/// </summary>
		internal IfcVertex mLoopVertex = null;
		public IfcVertex LoopVertex { get { return mLoopVertex; } set { mLoopVertex = value; } }
		internal IfcVertexLoop() : base() { }
		internal IfcVertexLoop(DatabaseIfc db, IfcVertexLoop l, DuplicateOptions options) : base(db, l, options) { mLoopVertex = db.Factory.Duplicate(l.mLoopVertex, options); }
		public IfcVertexLoop(IfcVertex v) : base(v.Database) { mLoopVertex = v; }
		/// <summary>
		/// A single point. GetCurve therefore returns null, and Polyline yields just that one
		/// point.
		/// </summary>
		internal override List<Point3d> Points() { return new List<Point3d>() { mLoopVertex.Location }; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "LoopVertex", mLoopVertex, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mLoopVertex = mDatabase.ParseJsonObject<IfcVertex>(obj["LoopVertex"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "LoopVertex", mLoopVertex, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mLoopVertex = GeometryStep.ReadXml<IfcVertex>(mDatabase, xml, "LoopVertex");
		}
		/// <summary>
		/// The record is only the link to the vertex, so LoopVertex has to be set before writing.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mLoopVertex.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mLoopVertex = GeometryStep.Link<IfcVertex>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcFaceOuterBound : IfcFaceBound
	{
		internal IfcFaceOuterBound() : base() { }
		internal IfcFaceOuterBound(DatabaseIfc db, IfcFaceOuterBound b, DuplicateOptions options) : base(db, b, options) { }
		public IfcFaceOuterBound(IfcLoop loop, bool orientation) : base(loop, orientation) { }
		/// <summary>
		/// A bound built from a loop alone takes orientation true.
		/// </summary>
		public IfcFaceOuterBound(IfcLoop loop) : base(loop, true) { }
	}
	[Serializable]
	public class IfcFace : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// The bounds of the face; addBounds sets each bound's mBoundOf to this face.
		/// </summary>
		internal SET<IfcFaceBound> mBounds = new SET<IfcFaceBound>();
		public SET<IfcFaceBound> Bounds { get { return mBounds; } }
		/// <summary>
		/// Returns the first bound marked as outer, else the first bound of any kind; an empty face
		/// gives null.
		/// </summary>
		public IfcFaceBound OuterBound { get { return mBounds.OfType<IfcFaceOuterBound>().FirstOrDefault() ?? mBounds.FirstOrDefault(); } }

		internal IfcFace() : base() { }
		internal IfcFace(DatabaseIfc db, IfcFace f, DuplicateOptions options) : base(db, f, options) { addBounds(f.mBounds.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database comes from the first bound, so the sequence must not be empty.
		/// </summary>
		public IfcFace(IEnumerable<IfcFaceBound> bounds) : base(bounds.First().Database) { addBounds(bounds); }
		public IfcFace(IfcFaceBound bound) : base(bound.Database) { addBounds(new IfcFaceBound[] { bound }); }
		/// <summary>
		/// The face bounded by the loop of edges from each vertex to the next (the last closing on
		/// the first); the instance numbers of the edges, the loop, its bound and the face are
		/// added to ids.
		/// </summary>
		public IfcFace(IEnumerable<IfcVertexPoint> vertices, List<int> ids) : base(vertices.First().Database)
		{
			List<IfcVertexPoint> points = vertices.ToList();
			List<IfcOrientedEdge> edges = new List<IfcOrientedEdge>();
			for (int i = 0; i < points.Count; i++)
			{
				// The modulo closes the chain. Example: with three vertices the edges are 0→1, 1→2
				// and 2→0, and ids receives nine numbers: an edge and an oriented edge for each
				// vertex, then the loop, the bound and the face.
				IfcEdge edge = new IfcEdge(points[i], points[(i + 1) % points.Count]);
				IfcOrientedEdge orientedEdge = new IfcOrientedEdge(edge);
				ids.Add(edge.StepId);
				ids.Add(orientedEdge.StepId);
				edges.Add(orientedEdge);
			}
			IfcEdgeLoop loop = new IfcEdgeLoop(edges);
			IfcFaceOuterBound bound = new IfcFaceOuterBound(loop);
			addBounds(new IfcFaceBound[] { bound });
			ids.Add(loop.StepId);
			ids.Add(bound.StepId);
			ids.Add(StepId);
		}
		/// <summary>
		/// The poly loop becomes the single outer bound, with orientation true.
		/// </summary>
		internal IfcFace(IfcPolyLoop loop) : this(new IfcFaceOuterBound(loop, true)) { }
		/// <summary>
		/// The planar brep of the face: the outer bound with the others as holes; null when a
		/// bound is not planar.
		/// </summary>
		internal override Brep getBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			List<Curve> loops = new List<Curve>();
			// Bounds with no loop, or fewer than three points, are skipped. Each remaining bound
			// is closed by repeating its first point.
			foreach (IfcFaceBound bound in mBounds.Where(x => x.Bound != null))
			{
				List<Point3d> points = bound.Bound.Points();
				if (points.Count > 2)
					loops.Add(new PolylineCurve(points.Concat(new Point3d[] { points[0] })));
			}
			// Rhino turns curves nested inside another into holes. Loops lying apart give separate
			// breps, and only the first is returned.
			Brep[] breps = loops.Count == 0 ? null : Brep.CreatePlanarBreps(loops, options.Tolerance);
			return breps == null || breps.Length == 0 ? null : breps[0];
		}
		/// <summary>
		/// The points of the bounds, each once within tol.
		/// </summary>
		internal List<Point3d> GetUniqueVertices(double tol)
		{
			List<Point3d> result = new List<Point3d>();
			foreach (Point3d point in mBounds.Where(x => x.Bound != null).SelectMany(x => x.Bound.Points()))
			{
				// The first point met within tol of a point seen earlier is the one kept. This
				// costs a scan over every point already kept.
				if (!result.Any(x => x.DistanceTo(point) <= tol))
					result.Add(point);
			}
			return result;
		}
		/// <summary>
		/// Each bound optimized on the points of the octree.
		/// </summary>
		internal void Optimize(GeometryOptimizeOptions options, Geometry.NodeOctree octree)
		{
			// The walk runs over a snapshot of the bounds, so it stays valid if optimizing a bound
			// changes the set.
			foreach (IfcFaceBound bound in mBounds.ToList())
				bound.OptimizeBound(options, octree);
		}
		/// <summary>
		/// Adds the face to the mesh, on vertices shared through the octree.
		/// </summary>
		internal void setMesh(Mesh mesh, double tol, Geometry.NodeOctree octree)
		{
			// Delegates with no welding, a fresh id map, one degree as the angle tolerance, and
			// the caller's octree of mesh vertex indices.
			addToMesh(mesh, new GeometryGenerateOptions(tol, tol, Math.PI / 180), false, new Dictionary<int, int>(), octree);
		}
		private void addBounds(IEnumerable<IfcFaceBound> bounds)
		{
			foreach (IfcFaceBound b in bounds)
			{
				mBounds.Add(b);
				// The back reference ties each bound to this face.
				b.mBoundOf = this;
			}
		}
		/// <summary>
		/// A face for each mesh face, on points shared by the faces.
		/// </summary>
		internal static List<IfcFace> FacesOfMesh(DatabaseIfc db, Mesh mesh)
		{
			List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
			// One cartesian point per mesh vertex, shared by every face through the vertex index.
			// Vertices that no face uses still get a point.
			for (int i = 0; i < mesh.Vertices.Count; i++)
				points.Add(new IfcCartesianPoint(db, (Point3d)mesh.Vertices[i]));
			List<IfcFace> faces = new List<IfcFace>();
			foreach (MeshFace f in mesh.Faces)
			{
				// A quad gives a four-point loop and a triangle a three-point loop, in the mesh
				// face's order. Each becomes one outer bound with orientation true.
				IfcPolyLoop loop = f.IsQuad ? new IfcPolyLoop(points[f.A], points[f.B], points[f.C], points[f.D]) : new IfcPolyLoop(points[f.A], points[f.B], points[f.C]);
				faces.Add(new IfcFace(new IfcFaceOuterBound(loop, true)));
			}
			return faces;
		}
		/// <summary>
		/// True when the points of every bound lie in one plane within the database tolerance.
		/// </summary>
		internal bool isPlanar()
		{
			double tol = mDatabase == null ? 0.0001 : mDatabase.Tolerance;
			// The points of all bounds are pooled into one set, so inner bounds must lie in the
			// outer bound's plane as well.
			List<Point3d> points = mBounds.Where(x => x.Bound != null).SelectMany(x => x.Bound.Points()).ToList();
			return ArcCalculator.getPlane(points, tol).IsValid;
		}
		/// <summary>
		/// True when the face is a triangle: one bound of three points.
		/// </summary>
		internal bool isAnyTriangle()
		{
			if (mBounds.Count != 1 || mBounds[0].Bound == null)
				return false;
			double tol = mDatabase == null ? 0.0001 : mDatabase.Tolerance;
			List<Point3d> points = mBounds[0].Bound.Points();
			// A repeated closing point is not counted. Example: A,B,C,A counts as three points and
			// is a triangle; A,B,C,D is not.
			if (points.Count > 1 && points[0].DistanceTo(points[points.Count - 1]) <= tol)
				points.RemoveAt(points.Count - 1);
			return points.Count == 3;
		}
		/// <summary>
		/// True when the face has one bound taken as its outer, ahead of the others: a single bound,
		/// or exactly one outer bound.
		/// </summary>
		internal bool bound1Order() { return mBounds.Count == 1 || mBounds.Count(x => x is IfcFaceOuterBound) == 1; }
		/// <summary>
		/// True when the first bound of the face, oriented as the face, closes on at least three
		/// points.
		/// </summary>
		internal bool bound1Closed()
		{
			List<IfcFaceBound> bounds = orderedBounds();
			// The null octree is accepted because checkClose reads only the points and the
			// tolerance.
			return bounds.Count > 0 && bounds[0].Orientation && bounds[0].Bound != null && bounds[0].Bound.checkClose(null);
		}
		/// <summary>
		/// Adds the face to the mesh: each bound's polygon, welded on shared points when weld is set
		/// (indices by step id of the point), else through the octree.
		/// </summary>
		internal void addToMesh(Mesh mesh, GeometryGenerateOptions options, bool weld, Dictionary<int, int> indices, Geometry.NodeOctree octree)
		{
			List<IfcFaceBound> bounds = orderedBounds();
			// Zero bounds, or a face with holes, take the planar brep route. That mesh is appended
			// with default meshing parameters and is not welded to the rest.
			if (bounds.Count != 1)
			{
				Brep brep = Brep.CreatePlanarBreps(bounds.Select(x => x.Bound.GetCurve(options.Tolerance)).Where(x => x != null), options.Tolerance)?.FirstOrDefault();
				Mesh[] meshes = brep == null ? null : Mesh.CreateFromBrep(brep, MeshingParameters.Default);
				if (meshes != null)
					mesh.Append(meshes);
				return;
			}
			IfcPolyLoop polyLoop = bounds[0].Bound as IfcPolyLoop;
			List<int> face = new List<int>();
			List<Point3d> points = bounds[0].Bound.Points();
			for (int i = 0; i < points.Count; i++)
			{
				int index = -1;
				// Only a poly loop has point entities with step ids. Other loops use 0, so their
				// points are never recorded in indices.
				int id = polyLoop == null ? 0 : polyLoop.Polygon[i].StepId;
				// With weld set, a point entity already placed reuses its mesh index and skips the
				// octree.
				if (weld && id > 0 && indices.TryGetValue(id, out index))
				{
					face.Add(index);
					continue;
				}
				// The octree here keys mesh vertex indices of this mesh, not step ids, so it must
				// not be shared with the step-id octrees of other methods.
				Geometry.TreeNode<int, Geometry.PointLocation> node = octree == null ? null : octree.Find(points[i]);
				if (node != null)
					index = node.Index;
				else
				{
					index = mesh.Vertices.Add(points[i]);
					if (octree != null)
						octree.Add(index, points[i]);
				}
				// The index is recorded even when weld is off, so that a later call with weld set
				// can reuse it.
				if (id > 0)
					indices[id] = index;
				face.Add(index);
			}
			// A bound oriented against the face reverses the winding, and with it the mesh face
			// normal.
			if (!bounds[0].Orientation)
				face.Reverse();
			if (face.Count == 3)
				mesh.Faces.AddFace(face[0], face[1], face[2]);
			else if (face.Count == 4)
				mesh.Faces.AddFace(face[0], face[1], face[2], face[3]);
			else if (face.Count > 4)
			{
				for (int i = 1; i + 1 < face.Count; i++)
					mesh.Faces.AddFace(face[0], face[i], face[i + 1]);
			}
		}
		/// <summary>
		/// The outer bound first (the first bound when none is marked outer), then the others.
		/// </summary>
		internal List<IfcFaceBound> orderedBounds()
		{
			// Only the first bound marked as outer is moved to the front. The rest keep their set
			// order, and an empty face gives an empty list.
			IfcFaceBound outer = mBounds.FirstOrDefault(x => x is IfcFaceOuterBound);
			if (outer == null)
				return mBounds.ToList();
			List<IfcFaceBound> result = new List<IfcFaceBound>() { outer };
			result.AddRange(mBounds.Where(x => x != outer));
			return result;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Bounds", mBounds.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			addBounds(GeometryStep.ParseJson<IfcFaceBound>(mDatabase, obj["Bounds"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Bounds", mBounds.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			addBounds(GeometryStep.ReadXmlList<IfcFaceBound>(mDatabase, xml, "Bounds"));
		}
		/// <summary>
		/// The record is the list of links to the bounds.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Links(mBounds); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			addBounds(GeometryStep.Links<IfcFaceBound>(str, ref pos, len, dictionary));
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcFaceBound b in mBounds)
				result.AddRange(b.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcFaceSurface : IfcFace, IfcSurfaceOrFaceSurface
	{
		/// <summary>
		/// The surface that the face lies on. Its orientation may differ from the face's, and
		/// mSameSense tells which.
		/// </summary>
		internal IfcSurface mFaceSurface = null;
		internal bool mSameSense = true;
		public IfcSurface FaceSurface { get { return mFaceSurface; } set { mFaceSurface = value; } }
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }

		internal IfcFaceSurface() : base() { }
		internal IfcFaceSurface(DatabaseIfc db, IfcFaceSurface f, DuplicateOptions options) : base(db, f, options) { mFaceSurface = db.Factory.Duplicate(f.mFaceSurface, options); mSameSense = f.mSameSense; }
		public IfcFaceSurface(IEnumerable<IfcFaceBound> bounds, IfcSurface surface, bool sameSense) : base(bounds) { mFaceSurface = surface; mSameSense = sameSense; }
		public IfcFaceSurface(IfcFaceOuterBound bound, IfcSurface surface, bool sameSense) : this(new IfcFaceBound[] { bound }, surface, sameSense) { }
		public IfcFaceSurface(IfcFaceOuterBound outer, IfcFaceBound inner, IfcSurface surface, bool sameSense) : this(new IfcFaceBound[] { outer, inner }, surface, sameSense) { }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "FaceSurface", mFaceSurface, this, options);
			obj["SameSense"] = mSameSense;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mFaceSurface = mDatabase.ParseJsonObject<IfcSurface>(obj["FaceSurface"] as JObject);
			if (obj["SameSense"] != null)
				mSameSense = obj["SameSense"].Value<bool>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "FaceSurface", mFaceSurface, this, processed);
			xml.SetAttribute("SameSense", mSameSense.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mFaceSurface = GeometryStep.ReadXml<IfcSurface>(mDatabase, xml, "FaceSurface");
			if (xml.HasAttribute("SameSense"))
				mSameSense = bool.Parse(xml.GetAttribute("SameSense"));
		}
		/// <summary>
		/// The bounds come first, then the surface link and the sense flag, so FaceSurface has to
		/// be set before writing.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mFaceSurface.StepId + "," + ParserSTEP.BoolToString(mSameSense); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base parse consumes the bounds, leaving pos at the surface link.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mFaceSurface = GeometryStep.Link<IfcSurface>(str, ref pos, len, dictionary);
			mSameSense = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcClosedShell : IfcConnectedFaceSet, IfcShell, IfcSolidOrShell
	{
		internal IfcClosedShell() : base() { }
		internal IfcClosedShell(DatabaseIfc db, IfcClosedShell s, DuplicateOptions options) : base(db, s, options) { }
		public IfcClosedShell(IEnumerable<IfcFace> faces) : base(faces) { }
		/// <summary>
		/// Each mesh face becomes an IFC face, on points shared through the mesh's vertex indices.
		/// </summary>
		internal IfcClosedShell(DatabaseIfc db, Mesh mesh) : base(IfcFace.FacesOfMesh(db, mesh)) { }
		internal IfcClosedShell(DatabaseIfc db, Mesh mesh, GeometryToIfcOptions options) : this(db, mesh) { }
		internal static new IfcClosedShell CreateFromBrep(DatabaseIfc db, Brep brep, GeometryToIfcOptions options)
		{
			List<IfcFace> faces = convertBrep(db, brep, options);
			// No faces, or a failed conversion, gives no shell.
			return faces == null || faces.Count == 0 ? null : new IfcClosedShell(faces);
		}
		/// <summary>
		/// The extrusion that the shell's brep is; null when it is none.
		/// </summary>
		internal Extrusion extrude()
		{
			double tol = mDatabase.Tolerance;
			// Zero places no limit on the face count.
			Brep brep = getBrep(0, tol, mDatabase.ToleranceAngleRadians);
			return brep == null ? null : BrepExtruder.ToExtrusion(brep, new BrepExtruder.ExtrusionOptions(tol), tol);
		}
		/// <summary>
		/// The profile extruded along the path of the extrusion that the shell is, from its start
		/// over its length, the profile centred on the path; null when the shell is no extrusion.
		/// </summary>
		internal IfcExtrudedAreaSolid ToExtrudedAreaSolid(IfcProfileDef profile, double tol)
		{
			Extrusion extrusion = extrude();
			Line trajectory;
			Plane principal;
			// A shell that is no extrusion, that yields no profile curves, or that has no valid
			// principal plane gives null.
			if (extrusion == null || IfcExtrudedAreaSolid.GetProfileCurves(extrusion, out trajectory, out principal, tol, mDatabase.ToleranceAngleRadians) == null || !principal.IsValid)
				return null;
			// The given profile is placed on a plane through the trajectory's start, with the
			// principal plane's axes, and extruded over the trajectory's length. The ids of the
			// created entities go into a throwaway list.
			return new IfcExtrudedAreaSolid(profile, new Plane(trajectory.From, principal.XAxis, principal.YAxis), trajectory.Length, new List<int>());
		}
		/// <summary>
		/// The extruded area solid that the shell is; null when it is no extrusion.
		/// </summary>
		internal IfcGeometricRepresentationItem approximateItems(GeometryOptions options)
		{
			Extrusion extrusion = extrude();
			// An empty guid and a throwaway id list are passed, so the created entities are not
			// reported to the caller.
			return extrusion == null ? null : IfcExtrudedAreaSolid.CreateFromExtrusion(mDatabase, extrusion, options, Guid.Empty, new List<int>(), null);
		}
	}
	[Serializable]
	public class IfcOpenShell : IfcConnectedFaceSet, IfcShell
	{
		internal IfcOpenShell() : base() { }
		internal IfcOpenShell(DatabaseIfc db, IfcOpenShell s, DuplicateOptions options) : base(db, s, options) { }
		public IfcOpenShell(IEnumerable<IfcFace> faces) : base(faces) { }
		internal IfcOpenShell(DatabaseIfc db, Mesh mesh) : base(IfcFace.FacesOfMesh(db, mesh)) { }
		internal IfcOpenShell(DatabaseIfc db, Mesh mesh, GeometryToIfcOptions options) : this(db, mesh) { }
		internal static new IfcOpenShell CreateFromBrep(DatabaseIfc db, Brep brep, GeometryToIfcOptions options)
		{
			List<IfcFace> faces = convertBrep(db, brep, options);
			// No faces, or a failed conversion, gives no shell.
			return faces == null || faces.Count == 0 ? null : new IfcOpenShell(faces);
		}
	}
	public partial class IfcConnectedFaceSet
	{
		/// <summary>
		/// The brep of the faces; null when there are more faces than maxFaces (zero for no limit)
		/// or they give none.
		/// </summary>
		internal Brep getBrep(int maxFaces, bool forcedMesh, double tol, double angleTolerance)
		{
			// The face limit travels inside the generate options. The brep is then built with no
			// geometry cache.
			GeometryGenerateOptions options = new GeometryGenerateOptions(tol, tol, angleTolerance) { MaxFacesFacetedAsBrep = maxFaces };
			return BuildBrep(options, forcedMesh, null);
		}
		/// <summary>
		/// The public overload never forces a mesh.
		/// </summary>
		public Brep getBrep(int maxFaces, double tol, double angleTolerance) { return getBrep(maxFaces, false, tol, angleTolerance); }
		/// <summary>
		/// The planes of the faces of the brep when each is planar within the deviation tolerance;
		/// else null.
		/// </summary>
		/// <summary>
		/// The brep of the faces built on their shared edges and vertices; needs a geometry kernel,
		/// so null (the faces are joined instead).
		/// </summary>
		internal Brep BuildTopologicalBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		/// <summary>
		/// Adds the points of the faces not yet in the octree to points (and to the octree).
		/// </summary>
		internal void AddBoundaryIntersections(List<Point3d> points, Geometry.NodeOctree octree)
		{
			// The octree keys indices into points. A point found there already, including one
			// repeated by an earlier face, is skipped.
			foreach (Point3d point in mCfsFaces.SelectMany(x => x.Bounds).Where(x => x.Bound != null).SelectMany(x => x.Bound.Points()))
			{
				if (octree.Find(point) != null)
					continue;
				// The point is keyed with the index it will get, because it is added to the octree
				// before it is appended. Example: with five points held, the new one is keyed 5
				// and lands at index 5.
				octree.Add(points.Count, point);
				points.Add(point);
			}
		}
		/// <summary>
		/// The index of the vertex at point: the vertex of the octree there, else a new vertex of
		/// the section numbered count (count then advances); the index is added to indices.
		/// </summary>
		internal static void AddVertex(Point3d point, Geometry.NodeOctree octree, Dictionary<int, Vertex> vertices, MeshSection section, ref List<int> indices, ref int count)
		{
			// A point already in the octree reuses that vertex's index. Nothing else changes, and
			// count does not advance.
			Geometry.TreeNode<int, Geometry.PointLocation> node = octree.Find(point);
			if (node != null)
			{
				indices.Add(node.Index);
				return;
			}
			// count is the next free index. The new vertex is stored under it in both dictionaries
			// and in the octree. Example: count 7 makes vertex 7, adds 7 to indices and leaves
			// count at 8.
			Vertex vertex = new Vertex(count, point);
			vertices[count] = vertex;
			section.Vertices[count] = vertex;
			octree.Add(count, point);
			indices.Add(count);
			count++;
		}
		/// <summary>
		/// The face is taken when it has an outer loop, and faces go largest loop first.
		/// </summary>
		internal class DelegateCache
		{
			internal static readonly DelegateCache Instance = new DelegateCache();
			/// <summary>
			/// OuterLoopDiagonal reads the outer loop without a null check, so faces should pass
			/// HasOuterLoop first.
			/// </summary>
			internal Func<BrepFace, bool> HasOuterLoop = face => face.OuterLoop != null;
			/// <summary>
			/// The size measure is the diagonal length of the accurate bounding box of the outer
			/// loop's 3D curve.
			/// </summary>
			internal Func<BrepFace, double> OuterLoopDiagonal = face => face.OuterLoop.To3dCurve().GetBoundingBox(true).Diagonal.Length;
		}
		internal static List<Plane> ValidateFaces(Brep brep, GeometryOptions options)
		{
			List<Plane> planes = new List<Plane>();
			foreach (BrepFace face in brep.Faces)
			{
				Plane plane;
				// The first face that is not planar within the deviation tolerance makes the whole
				// result null. Otherwise there is one plane per face, in face order.
				if (!face.TryGetPlane(out plane, options.DeviationTolerance))
					return null;
				planes.Add(plane);
			}
			return planes;
		}
		/// <summary>
		/// A face of poly loops for each planar face of the brep, on points shared within the
		/// tolerance; null when a face is not planar.
		/// </summary>
		internal static List<IfcFace> GetFaceList(DatabaseIfc db, Brep brep, GeometryOptions options)
		{
			Dictionary<string, IfcCartesianPoint> points = new Dictionary<string, IfcCartesianPoint>();
			// The key rounds to the tolerance's decimal places. Example: a tolerance of 0.001
			// gives 3 digits, so 1.0004 and 0.9996 both key as 1 and share a point. Sharing
			// follows the rounding grid rather than distance: 1.0004 and 1.0006 key as 1 and
			// 1.001. A tolerance above 1 is held at 0 digits.
			int digits = Math.Max(0, (int)Math.Round(-Math.Log10(options.Tolerance)));
			Func<Point3d, IfcCartesianPoint> point = p =>
			{
				string key = Math.Round(p.X, digits) + "," + Math.Round(p.Y, digits) + "," + Math.Round(p.Z, digits);
				IfcCartesianPoint cp;
				if (!points.TryGetValue(key, out cp))
					points[key] = cp = new IfcCartesianPoint(db, p);
				return cp;
			};
			List<IfcFace> faces = new List<IfcFace>();
			foreach (BrepFace face in brep.Faces)
			{
				Plane plane;
				// Planarity here is tested with Tolerance, while ValidateFaces uses
				// DeviationTolerance.
				if (!face.TryGetPlane(out plane, options.Tolerance))
					return null;
				List<IfcFaceBound> bounds = new List<IfcFaceBound>();
				foreach (BrepLoop loop in face.Loops)
				{
					Curve curve = loop.To3dCurve();
					Polyline polyline;
					if (curve == null)
						return null;
					// A loop that is not a polyline is sampled at 33 evenly spaced parameters, 0,
					// 1/32, and so on up to 1. A closed loop's last sample repeats the first and
					// is dropped below, leaving 32 points.
					if (!curve.TryGetPolyline(out polyline))
						polyline = new Polyline(Enumerable.Range(0, 33).Select(x => curve.PointAt(curve.Domain.ParameterAt(x / 32.0))));
					List<Point3d> loopPoints = polyline.ToList();
					if (loopPoints.Count > 1 && loopPoints[0].DistanceTo(loopPoints[loopPoints.Count - 1]) < options.Tolerance)
						loopPoints.RemoveAt(loopPoints.Count - 1);
					// Rhino loops follow the surface. On a reversed face the points are reversed
					// so that the winding follows the face's normal while the bound keeps
					// orientation true.
					if (face.OrientationIsReversed)
						loopPoints.Reverse();
					// Loops of fewer than three points are skipped, and a face with no usable loop
					// is left out entirely. The result can therefore have fewer faces than the
					// brep.
					if (loopPoints.Count < 3)
						continue;
					IfcPolyLoop polyLoop = new IfcPolyLoop(loopPoints.Select(x => point(x)));
					// The brep loop type decides whether the loop becomes an outer bound or an
					// inner bound.
					bounds.Add(loop.LoopType == BrepLoopType.Outer ? new IfcFaceOuterBound(polyLoop, true) : new IfcFaceBound(polyLoop, true));
				}
				if (bounds.Count > 0)
					faces.Add(new IfcFace(bounds));
			}
			return faces;
		}
		internal static IfcConnectedFaceSet getIfcConnectedFaceSet(DatabaseIfc db, Brep brep, GeometryOptions options)
		{
			List<IfcFace> faces = GetFaceList(db, brep, options);
			// A non-planar face or an empty face list gives no face set.
			return faces == null || faces.Count == 0 ? null : new IfcConnectedFaceSet(faces);
		}
	}
}
