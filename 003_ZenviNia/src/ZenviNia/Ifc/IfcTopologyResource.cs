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
	public interface IfcSurfaceOrFaceSurface : IBaseClassIfc { } // IfcFaceBasedSurfaceModel, IfcFaceSurface, IfcSurface
	public interface IfcSolidOrShell : IBaseClassIfc { } // IfcClosedShell, IfcSolidModel
	public interface IfcShell : IBaseClassIfc // IfcClosedShell, IfcOpenShell
	{
		SET<IfcFace> CfsFaces { get; }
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
		internal List<IfcEdge> mAttachedEdges = new List<IfcEdge>();
		internal IfcVertex() : base() { }
		protected IfcVertex(DatabaseIfc db) : base(db) { }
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
			foreach (IfcEdge edge in mAttachedEdges.ToList())
			{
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
		public override Point3d Location { get { IfcCartesianPoint cp = mVertexGeometry as IfcCartesianPoint; return cp == null ? Point3d.Origin : cp.Location; } }

		internal IfcVertexPoint() : base() { }
		internal IfcVertexPoint(DatabaseIfc db, IfcVertexPoint v, DuplicateOptions options) : base(db, v, options) { mVertexGeometry = db.Factory.Duplicate(v.mVertexGeometry, options); }
		public IfcVertexPoint(IfcPoint point) : base(point.Database) { mVertexGeometry = point; }
		public IfcVertexPoint(DatabaseIfc db, Point3d point) : this(new IfcCartesianPoint(db, point)) { }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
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
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mVertexGeometry.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mVertexGeometry = GeometryStep.Link<IfcPoint>(str, ref pos, len, dictionary);
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			if (mVertexGeometry != null)
				result.AddRange(mVertexGeometry.Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcOrientedEdge : IfcEdge
	{
		internal IfcEdge mEdgeElement = null;
		internal bool mOrientation = true;
		internal IfcEdgeLoop mOfLoop = null;
		public IfcEdge EdgeElement
		{
			get { return mEdgeElement; }
			set
			{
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
			EdgeElement = db.Factory.Duplicate(e.mEdgeElement, options);
			mOrientation = e.mOrientation;
		}
		public IfcOrientedEdge(IfcEdge edge, bool orientation) : base(edge.Database) { EdgeElement = edge; mOrientation = orientation; }
		public IfcOrientedEdge(IfcEdge edge) : this(edge, true) { }

		internal override Curve CreateCurve(double tol)
		{
			Curve c = mEdgeElement.CreateCurve(tol);
			if (c != null && !mOrientation)
				c.Reverse();
			return c;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "EdgeElement", EdgeElement, this, options);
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
			xml.SetAttribute("Orientation", mOrientation.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			EdgeElement = GeometryStep.ReadXml<IfcEdge>(mDatabase, xml, "EdgeElement");
			if (xml.HasAttribute("Orientation"))
				mOrientation = bool.Parse(xml.GetAttribute("Orientation"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mEdgeElement.StepId + "," + ParserSTEP.BoolToString(mOrientation); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			ParserSTEP.StripField(str, ref pos, len);
			ParserSTEP.StripField(str, ref pos, len);
			EdgeElement = GeometryStep.Link<IfcEdge>(str, ref pos, len, dictionary);
			mOrientation = ParserSTEP.StripBool(str, ref pos, len);
		}
		protected override List<T> Extract<T>(Type type)
		{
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
		internal IfcCurve mEdgeGeometry = null;
		internal bool mSameSense = true;
		public IfcCurve EdgeGeometry { get { return mEdgeGeometry; } set { mEdgeGeometry = value; } }
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }

		internal IfcEdgeCurve() : base() { }
		internal IfcEdgeCurve(DatabaseIfc db, IfcEdgeCurve e, DuplicateOptions options) : base(db, e, options) { mEdgeGeometry = db.Factory.Duplicate(e.mEdgeGeometry, options); mSameSense = e.mSameSense; }
		public IfcEdgeCurve(IfcVertex start, IfcVertex end, IfcCurve edgeGeometry, bool sameSense) : base(start, end) { mEdgeGeometry = edgeGeometry; mSameSense = sameSense; }
		/// <summary>
		/// The circle of an edge geometry that is a circle or a trimmed circle; Circle.Unset otherwise.
		/// </summary>
		internal Circle tryCircle(double tol)
		{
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
			if (!mSameSense)
			{
				Plane p = c.Plane;
				p.Flip();
				c = new Circle(p, c.Radius);
			}
			double t0, t1;
			if (!c.ClosestParameter(start, out t0) || !c.ClosestParameter(end, out t1))
				return false;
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
			Curve c = mEdgeGeometry.GetCurve(new GeometryGenerateOptions(tol, tol, Math.PI / 180), null);
			if (c == null)
				return base.CreateCurve(tol);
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
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mEdgeGeometry.StepId + "," + ParserSTEP.BoolToString(mSameSense); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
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
			Polyline polyline = Polyline(tol);
			List<Curve> result = new List<Curve>();
			for (int i = 0; i + 1 < polyline.Count; i++)
				result.Add(new LineCurve(polyline[i], polyline[i + 1]));
			return result;
		}
		internal Polyline Polyline(double tol)
		{
			List<Point3d> points = Points();
			if (points.Count > 0 && points[0].DistanceTo(points[points.Count - 1]) > tol)
				points.Add(points[0]);
			return new Polyline(points);
		}
		internal virtual Curve GetCurve(double tol)
		{
			List<Point3d> points = Points();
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
		internal LIST<IfcCartesianPoint> mPolygon = new LIST<IfcCartesianPoint>();
		public LIST<IfcCartesianPoint> Polygon { get { return mPolygon; } }

		internal IfcPolyLoop() : base() { }
		internal IfcPolyLoop(DatabaseIfc db, IfcPolyLoop l, DuplicateOptions options) : base(db, l, options) { mPolygon.AddRange(l.mPolygon.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcPolyLoop(IEnumerable<IfcCartesianPoint> polygon) : base(polygon.First().Database) { mPolygon.AddRange(polygon); }
		public IfcPolyLoop(params IfcCartesianPoint[] polygon) : this((IEnumerable<IfcCartesianPoint>)polygon) { }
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
		internal LIST<IfcOrientedEdge> mEdgeList = new LIST<IfcOrientedEdge>();
		public LIST<IfcOrientedEdge> EdgeList { get { return mEdgeList; } }

		internal IfcEdgeLoop() : base() { }
		internal IfcEdgeLoop(DatabaseIfc db, IfcEdgeLoop l, DuplicateOptions options) : base(db, l, options) { addEdges(l.mEdgeList.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcEdgeLoop(IEnumerable<IfcOrientedEdge> edges) : base(edges.First().Database) { addEdges(edges); }
		private void addEdges(IEnumerable<IfcOrientedEdge> edges)
		{
			foreach (IfcOrientedEdge e in edges)
			{
				mEdgeList.Add(e);
				e.mOfLoop = this;
			}
		}
		internal override List<Point3d> Points() { return mEdgeList.Select(x => x.EdgeStart.Location).ToList(); }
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
		internal IfcVertex mLoopVertex = null;
		public IfcVertex LoopVertex { get { return mLoopVertex; } set { mLoopVertex = value; } }
		internal IfcVertexLoop() : base() { }
		internal IfcVertexLoop(DatabaseIfc db, IfcVertexLoop l, DuplicateOptions options) : base(db, l, options) { mLoopVertex = db.Factory.Duplicate(l.mLoopVertex, options); }
		public IfcVertexLoop(IfcVertex v) : base(v.Database) { mLoopVertex = v; }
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
		public IfcFaceOuterBound(IfcLoop loop) : base(loop, true) { }
	}
	[Serializable]
	public class IfcFace : IfcTopologicalRepresentationItem
	{
		internal SET<IfcFaceBound> mBounds = new SET<IfcFaceBound>();
		public SET<IfcFaceBound> Bounds { get { return mBounds; } }

		internal IfcFace() : base() { }
		internal IfcFace(DatabaseIfc db, IfcFace f, DuplicateOptions options) : base(db, f, options) { addBounds(f.mBounds.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcFace(IEnumerable<IfcFaceBound> bounds) : base(bounds.First().Database) { addBounds(bounds); }
		public IfcFace(IfcFaceBound bound) : base(bound.Database) { addBounds(new IfcFaceBound[] { bound }); }
		private void addBounds(IEnumerable<IfcFaceBound> bounds)
		{
			foreach (IfcFaceBound b in bounds)
			{
				mBounds.Add(b);
				b.mBoundOf = this;
			}
		}
		/// <summary>
		/// A face for each mesh face, on points shared by the faces.
		/// </summary>
		internal static List<IfcFace> FacesOfMesh(DatabaseIfc db, Mesh mesh)
		{
			List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
			for (int i = 0; i < mesh.Vertices.Count; i++)
				points.Add(new IfcCartesianPoint(db, (Point3d)mesh.Vertices[i]));
			List<IfcFace> faces = new List<IfcFace>();
			foreach (MeshFace f in mesh.Faces)
			{
				IfcPolyLoop loop = f.IsQuad ? new IfcPolyLoop(points[f.A], points[f.B], points[f.C], points[f.D]) : new IfcPolyLoop(points[f.A], points[f.B], points[f.C]);
				faces.Add(new IfcFace(new IfcFaceOuterBound(loop, true)));
			}
			return faces;
		}
		/// <summary>
		/// The outer bound first (the first bound when none is marked outer), then the others.
		/// </summary>
		internal List<IfcFaceBound> orderedBounds()
		{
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
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mFaceSurface.StepId + "," + ParserSTEP.BoolToString(mSameSense); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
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
		internal IfcClosedShell(DatabaseIfc db, Mesh mesh) : base(IfcFace.FacesOfMesh(db, mesh)) { }
		internal IfcClosedShell(DatabaseIfc db, Mesh mesh, GeometryToIfcOptions options) : this(db, mesh) { }
	}
	[Serializable]
	public class IfcOpenShell : IfcConnectedFaceSet, IfcShell
	{
		internal IfcOpenShell() : base() { }
		internal IfcOpenShell(DatabaseIfc db, IfcOpenShell s, DuplicateOptions options) : base(db, s, options) { }
		public IfcOpenShell(IEnumerable<IfcFace> faces) : base(faces) { }
		internal IfcOpenShell(DatabaseIfc db, Mesh mesh) : base(IfcFace.FacesOfMesh(db, mesh)) { }
		internal IfcOpenShell(DatabaseIfc db, Mesh mesh, GeometryToIfcOptions options) : this(db, mesh) { }
	}
	public partial class IfcConnectedFaceSet
	{
		/// <summary>
		/// A face of poly loops for each planar face of the brep, on points shared within the
		/// tolerance; null when a face is not planar.
		/// </summary>
		internal static List<IfcFace> GetFaceList(DatabaseIfc db, Brep brep, GeometryOptions options)
		{
			Dictionary<string, IfcCartesianPoint> points = new Dictionary<string, IfcCartesianPoint>();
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
				if (!face.TryGetPlane(out plane, options.Tolerance))
					return null;
				List<IfcFaceBound> bounds = new List<IfcFaceBound>();
				foreach (BrepLoop loop in face.Loops)
				{
					Curve curve = loop.To3dCurve();
					Polyline polyline;
					if (curve == null)
						return null;
					if (!curve.TryGetPolyline(out polyline))
						polyline = new Polyline(Enumerable.Range(0, 33).Select(x => curve.PointAt(curve.Domain.ParameterAt(x / 32.0))));
					List<Point3d> loopPoints = polyline.ToList();
					if (loopPoints.Count > 1 && loopPoints[0].DistanceTo(loopPoints[loopPoints.Count - 1]) < options.Tolerance)
						loopPoints.RemoveAt(loopPoints.Count - 1);
					if (face.OrientationIsReversed)
						loopPoints.Reverse();
					if (loopPoints.Count < 3)
						continue;
					IfcPolyLoop polyLoop = new IfcPolyLoop(loopPoints.Select(x => point(x)));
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
			return faces == null || faces.Count == 0 ? null : new IfcConnectedFaceSet(faces);
		}
	}
}
