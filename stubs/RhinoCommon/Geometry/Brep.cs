// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// A Brep holds faces, loops, trims, edges and vertices built from planar and swept faces; booleans,
// lofts, sweeps, pipes and splits need a geometry kernel and return the failure value.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
	public enum BrepSolidOrientation { Unknown = 2, None = 0, Outward = 1, Inward = -1 }
	public enum BrepLoopType { Unknown = 0, Outer = 1, Inner = 2, Slit = 3, CurveOnSurface = 4, PointOnSurface = 5 }
	public enum BrepTrimType { Unknown = 0, Boundary = 1, Mated = 2, Seam = 3, Singular = 4, CurveOnSurface = 5, PointOnSurface = 6, Slit = 7 }

	[Serializable]
	public class Brep : GeometryBase
	{
		internal List<Surface> m_surfaces = new List<Surface>();
		internal List<Curve> m_curves3d = new List<Curve>();
		internal List<Curve> m_curves2d = new List<Curve>();
		internal List<BrepVertex> m_vertices = new List<BrepVertex>();
		internal List<BrepEdge> m_edges = new List<BrepEdge>();
		internal List<BrepTrim> m_trims = new List<BrepTrim>();
		internal List<BrepLoop> m_loops = new List<BrepLoop>();
		internal List<BrepFace> m_faces = new List<BrepFace>();

		public Brep() { }
		public override ObjectType ObjectType => ObjectType.Brep;
		public BrepFaceList Faces => new BrepFaceList(this);
		public BrepEdgeList Edges => new BrepEdgeList(this);
		public BrepLoopList Loops => new BrepLoopList(this);
		public BrepTrimList Trims => new BrepTrimList(this);
		public BrepVertexList Vertices => new BrepVertexList(this);
		public BrepSurfaceList Surfaces => new BrepSurfaceList(this);
		public BrepCurveList Curves3D => new BrepCurveList(m_curves3d);
		/// <summary>
		/// Only asks for at least one face and at least one loop on every face; Rhino's validity
		/// check also tests the topology and geometry of each component, so a brep can pass here
		/// and fail there.
		/// </summary>
		public override bool IsValid => m_faces.Count > 0 && m_faces.All(f => f.m_loops.Count > 0);
		public bool IsSolid => m_faces.Count > 0 && m_edges.All(e => e.m_trims.Count == 2);
		public bool IsManifold => m_edges.All(e => e.m_trims.Count <= 2);
		public bool IsSurface => m_faces.Count == 1;
		public BrepSolidOrientation SolidOrientation
		{
			get
			{
				if (!IsSolid) return BrepSolidOrientation.None;
				double v = SignedVolume();
				return v > 0 ? BrepSolidOrientation.Outward : (v < 0 ? BrepSolidOrientation.Inward : BrepSolidOrientation.Unknown);
			}
		}

		// --- building -------------------------------------------------------------------------
		// Vertices by cells of twice the tolerance and edges by their end vertices, so that
		// joining many faces stays fast.
		Dictionary<(long, long, long), List<BrepVertex>> m_grid;
		double m_cell;
		readonly Dictionary<(int, int), List<BrepEdge>> m_edgesByEnds = new Dictionary<(int, int), List<BrepEdge>>();
		(long, long, long) Cell(Point3d p) { return ((long)Math.Floor(p.X / m_cell), (long)Math.Floor(p.Y / m_cell), (long)Math.Floor(p.Z / m_cell)); }
		void GridAdd(BrepVertex v)
		{
			List<BrepVertex> l;
			if (!m_grid.TryGetValue(Cell(v.Location), out l)) m_grid[Cell(v.Location)] = l = new List<BrepVertex>();
			l.Add(v);
		}
		BrepVertex FindVertex(Point3d p, double tol)
		{
			double cell = Math.Max(2 * tol, 1e-9);
			if (m_grid == null || m_cell != cell)
			{
				m_cell = cell;
				m_grid = new Dictionary<(long, long, long), List<BrepVertex>>();
				foreach (BrepVertex v in m_vertices) GridAdd(v);
			}
			(long x, long y, long z) = Cell(p);
			for (long i = x - 1; i <= x + 1; i++)
				for (long j = y - 1; j <= y + 1; j++)
					for (long k = z - 1; k <= z + 1; k++)
					{
						List<BrepVertex> l;
						if (m_grid.TryGetValue((i, j, k), out l))
							foreach (BrepVertex v in l) if (v.Location.DistanceTo(p) <= tol) return v;
					}
			return null;
		}
		BrepVertex Vertex(Point3d p, double tol) { return FindVertex(p, tol) ?? NewVertex(p); }
		// The edge that runs along the curve (either way), or a new one.
		BrepEdge Edge(Curve c, double tol, out bool reversed)
		{
			Point3d a = c.PointAtStart, b = c.PointAtEnd, m = c.PointAt(c.Domain.Mid);
			BrepVertex va = Vertex(a, tol), vb = Vertex(b, tol);
			List<BrepEdge> between;
			if (m_edgesByEnds.TryGetValue(EndsKey(va, vb), out between))
				foreach (BrepEdge e in between)
				{
					Curve ec = e.EdgeCurve;
					if (ec.PointAt(ec.Domain.Mid).DistanceTo(m) > tol) continue;
					// A closed edge runs the other way when its tangent at the start does.
					reversed = va == vb ? ec.TangentAtStart * c.TangentAtStart < 0 : e.StartVertex != va;
					return e;
				}
			reversed = false;
			m_curves3d.Add(c.DuplicateCurve());
			return NewEdge(va, vb, m_curves3d.Count - 1);
		}
		static (int, int) EndsKey(BrepVertex a, BrepVertex b) { return a.VertexIndex < b.VertexIndex ? (a.VertexIndex, b.VertexIndex) : (b.VertexIndex, a.VertexIndex); }
		// A face on the surface bounded by loops of 3d curves (first outer); trimCurve gives the
		// 2d curve of each (loop, segment).
		internal BrepFace AddFace(Surface surface, IList<List<Curve>> loops, Func<int, int, Curve, Curve> trimCurve, bool reversed, double tol)
		{
			m_surfaces.Add(surface);
			BrepFace f = new BrepFace(this, m_faces.Count, m_surfaces.Count - 1, reversed);
			m_faces.Add(f);
			for (int li = 0; li < loops.Count; li++)
			{
				BrepLoop l = new BrepLoop(this, m_loops.Count, f, li == 0 ? BrepLoopType.Outer : BrepLoopType.Inner);
				m_loops.Add(l);
				f.m_loops.Add(l);
				for (int si = 0; si < loops[li].Count; si++)
				{
					Curve seg = loops[li][si];
					if (seg.GetLength() <= tol) continue;
					bool rev;
					BrepEdge e = Edge(seg, tol, out rev);
					m_curves2d.Add(trimCurve(li, si, seg));
					BrepTrim t = new BrepTrim(this, m_trims.Count, m_curves2d.Count - 1, e, l, rev);
					m_trims.Add(t);
					l.m_trims.Add(t);
					e.m_trims.Add(t);
				}
			}
			return f;
		}
		internal BrepFace AddPlanarFace(Plane plane, IList<Curve> loops, double tol)
		{
			List<List<Curve>> segs = new List<List<Curve>>();
			for (int i = 0; i < loops.Count; i++)
			{
				Curve c = loops[i].DuplicateCurve();
				CurveOrientation o = c.ClosedCurveOrientation(plane.Normal);
				if ((i == 0) != (o == CurveOrientation.CounterClockwise)) c.Reverse();
				segs.Add(c.DuplicateSegments().ToList());
			}
			BoundingBox bb = BoundingBox.Empty;
			foreach (Curve c in loops) bb.Union(c.GetBoundingBox(plane));
			PlaneSurface s = new PlaneSurface(plane, new Interval(bb.Min.X, bb.Max.X), new Interval(bb.Min.Y, bb.Max.Y));
			return AddFace(s, segs, ByPoints(p => { double u, v; plane.ClosestParameter(p, out u, out v); return new Point2d(u, v); }), false, tol);
		}
		// The 2d curve through the surface parameters of the 3d curve's points.
		static Func<int, int, Curve, Curve> ByPoints(Func<Point3d, Point2d> toUV)
		{
			return (li, si, seg) =>
			{
				List<Point3d> uv = seg.Sample().Select(p => { Point2d q = toUV(p); return new Point3d(q.X, q.Y, 0); }).ToList();
				return uv.Count == 2 ? (Curve)new LineCurve(uv[0], uv[1]) : new PolylineCurve(uv);
			};
		}
		internal BrepFace AddSweptFace(Curve curve, Vector3d path, double tol)
		{
			SumSurface s = new SumSurface(curve, path);
			Curve bottom = curve.DuplicateCurve(), top = curve.DuplicateCurve();
			top.Translate(path);
			top.Reverse();
			List<Curve> loop = new List<Curve> { bottom, new LineCurve(curve.PointAtEnd, curve.PointAtEnd + path), top, new LineCurve(curve.PointAtStart + path, curve.PointAtStart) };
			Vector3d dir = path / path.Length;
			return AddFace(s, new List<List<Curve>> { loop }, ByPoints(p =>
			{
				double h = (p - curve.PointAtStart) * dir;
				double t;
				curve.ClosestPoint(p - h * dir, out t);
				return new Point2d(t, h);
			}), false, tol);
		}
		internal static IEnumerable<Curve> SplitAtKinks(Curve c)
		{
			Polyline pl;
			if (c is PolylineCurve && c.TryGetPolyline(out pl))
				return pl.GetSegments().Where(l => l.Length > 0).Select(l => (Curve)new LineCurve(l));
			return new Curve[] { c };
		}
		internal IEnumerable<List<Curve>> LoopCurves(BrepFace f)
		{
			foreach (BrepLoop l in f.m_loops)
				yield return l.m_trims.Select(t => { Curve c = t.Edge.EdgeCurve.DuplicateCurve(); if (t.m_reversed) c.Reverse(); return c; }).ToList();
		}
		// Adds a copy of a face of another brep, with its trims' 2d curves, sharing edges that
		// coincide.
		internal void AddFaceCopy(BrepFace f, double tol)
		{
			Surface s = (Surface)f.UnderlyingSurface().Duplicate();
			List<List<Curve>> loops = f.Brep.LoopCurves(f).ToList();
			BrepFace n = AddFace(s, loops, (li, si, seg) => f.m_loops[li].m_trims[si].TrimCurve.DuplicateCurve(), f.OrientationIsReversed, tol);
			n.m_userStrings = new System.Collections.Specialized.NameValueCollection(f.m_userStrings);
		}

		// --- queries --------------------------------------------------------------------------
		internal override IEnumerable<Point3d> BoundingPoints()
		{
			if (m_edges.Count > 0) return m_curves3d.SelectMany(c => c.Sample());
			return m_surfaces.SelectMany(s => s.BoundingPoints());
		}
		// Each face as triangles: planar faces by fans over their loop points (holes taken away by
		// their own fans, which is exact for areas and volumes), others by a grid over the surface.
		internal IEnumerable<Point3d[]> FaceTriangles(BrepFace f)
		{
			Plane p;
			if (f.UnderlyingSurface().TryGetPlane(out p))
			{
				int li = 0;
				foreach (List<Curve> loop in LoopCurves(f))
				{
					List<Point3d> pts = loop.SelectMany(c => c.Sample()).ToList();
					Point3d o = p.Origin;
					for (int i = 0; i < pts.Count; i++)
					{
						Point3d a = pts[i], b = pts[(i + 1) % pts.Count];
						yield return f.OrientationIsReversed ? new Point3d[] { o, b, a } : new Point3d[] { o, a, b };
					}
					li++;
				}
				yield break;
			}
			Surface s = f.UnderlyingSurface();
			Interval du = s.Domain(0), dv = s.Domain(1);
			int n = 24;
			for (int i = 0; i < n; i++)
				for (int j = 0; j < n; j++)
				{
					Point3d a = s.PointAt(du.ParameterAt((double)i / n), dv.ParameterAt((double)j / n)), b = s.PointAt(du.ParameterAt((double)(i + 1) / n), dv.ParameterAt((double)j / n));
					Point3d c = s.PointAt(du.ParameterAt((double)(i + 1) / n), dv.ParameterAt((double)(j + 1) / n)), d = s.PointAt(du.ParameterAt((double)i / n), dv.ParameterAt((double)(j + 1) / n));
					if (f.OrientationIsReversed) { yield return new Point3d[] { a, c, b }; yield return new Point3d[] { a, d, c }; }
					else { yield return new Point3d[] { a, b, c }; yield return new Point3d[] { a, c, d }; }
				}
		}
		internal double SignedVolume()
		{
			double v = 0;
			foreach (BrepFace f in m_faces)
				foreach (Point3d[] t in FaceTriangles(f))
					v += (Vector3d)t[0] * Vector3d.CrossProduct((Vector3d)t[1], (Vector3d)t[2]) / 6.0;
			return v;
		}
		internal double FaceArea(BrepFace f)
		{
			// Signed areas of the planar fans add up to the area within the loops.
			Vector3d n = Vector3d.Zero;
			Plane p;
			bool planar = f.UnderlyingSurface().TryGetPlane(out p);
			double a = 0;
			foreach (Point3d[] t in FaceTriangles(f))
			{
				Vector3d c = Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]);
				a += planar ? 0.5 * (c * p.Normal) * (f.OrientationIsReversed ? -1 : 1) : 0.5 * c.Length;
			}
			return Math.Abs(a);
		}
		/// <summary>
		/// Faces that are not planar count the area of their whole untrimmed surface from a 24 by
		/// 24 grid of triangles, while Rhino measures the trimmed face; planar faces use their
		/// sampled loops.
		/// </summary>
		public double GetArea() { return m_faces.Sum(f => FaceArea(f)); }
		/// <summary>
		/// tolerance and strictlyIn are ignored, so a point lying on a face counts as inside or
		/// outside only by how the ray meets the triangles; Rhino uses both to settle points within
		/// tolerance of the surface.
		/// </summary>
		public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
		{
			if (!IsSolid) return false;
			// Parity of crossings of a ray with the faces' triangles.
			Vector3d dir = new Vector3d(0.5773, 0.5774, 0.5775);
			int hits = 0;
			foreach (BrepFace f in m_faces)
				foreach (Point3d[] t in FaceTriangles(f))
				{
					Vector3d n = Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]);
					double den = dir * n;
					if (n.Length <= RhinoMath.ZeroTolerance || Math.Abs(den) < 1e-12) continue;
					double s = ((t[0] - point) * n) / den;
					if (s <= 0) continue;
					Point3d x = point + s * dir;
					Vector3d c0 = Vector3d.CrossProduct(t[1] - t[0], x - t[0]), c1 = Vector3d.CrossProduct(t[2] - t[1], x - t[1]), c2 = Vector3d.CrossProduct(t[0] - t[2], x - t[2]);
					if (c0 * n >= 0 && c1 * n >= 0 && c2 * n >= 0) hits++;
				}
			// Fans over holes count their overlaps twice; the parity stays right.
			return hits % 2 == 1;
		}
		public Point3d ClosestPoint(Point3d testPoint)
		{
			Point3d p; ComponentIndex ci; double s, t; Vector3d n;
			return ClosestPoint(testPoint, out p, out ci, out s, out t, 0.0, out n) ? p : Point3d.Unset;
		}
		// The nearest point on the faces (planar faces within their loops, other faces over their
		// whole surface) or edges, with the face parameters and normal there.
		public bool ClosestPoint(Point3d testPoint, out Point3d closestPoint, out ComponentIndex ci, out double s, out double t, double maximumDistance, out Vector3d normal)
		{
			closestPoint = Point3d.Unset; ci = new ComponentIndex(ComponentIndexType.InvalidType, -1); s = t = RhinoMath.UnsetValue; normal = Vector3d.Unset;
			double bd = double.MaxValue;
			foreach (BrepEdge e in m_edges)
			{
				double et;
				e.ClosestPoint(testPoint, out et);
				Point3d q = e.PointAt(et);
				if (q.DistanceTo(testPoint) >= bd || e.m_trims.Count == 0) continue;
				BrepFace f = e.m_trims[0].Face;
				bd = q.DistanceTo(testPoint); closestPoint = q; ci = new ComponentIndex(ComponentIndexType.BrepEdge, e.EdgeIndex);
				f.ClosestPoint(q, out s, out t);
				normal = f.NormalAt(s, t);
			}
			foreach (BrepFace f in m_faces)
			{
				Plane p;
				double u, v;
				Point3d q;
				if (f.UnderlyingSurface().TryGetPlane(out p))
				{
					q = p.ClosestPoint(testPoint);
					bool inside = LoopCurves(f).Select((l, i) => { PolyCurve pc = new PolyCurve(); foreach (Curve c in l) pc.Append(c); return pc.Contains(q, p, RhinoMath.SqrtEpsilon) != PointContainment.Outside ^ i > 0; }).All(x => x);
					if (!inside) continue;
					p.ClosestParameter(q, out u, out v);
				}
				else
				{
					f.ClosestPoint(testPoint, out u, out v);
					q = f.PointAt(u, v);
				}
				if (q.DistanceTo(testPoint) >= bd) continue;
				bd = q.DistanceTo(testPoint); closestPoint = q; ci = new ComponentIndex(ComponentIndexType.BrepFace, f.FaceIndex); s = u; t = v;
				normal = f.NormalAt(u, v);
			}
			return closestPoint.IsValid && (maximumDistance <= 0 || bd <= maximumDistance);
		}
		public Curve[] DuplicateEdgeCurves() { return DuplicateEdgeCurves(false); }
		public Curve[] DuplicateEdgeCurves(bool nakedOnly) { return m_edges.Where(e => !nakedOnly || e.m_trims.Count == 1).Select(e => e.EdgeCurve.DuplicateCurve()).ToArray(); }
		public Curve[] DuplicateNakedEdgeCurves(bool outer, bool inner)
		{
			return m_edges.Where(e => e.m_trims.Count == 1 && ((outer && e.m_trims[0].Loop.LoopType == BrepLoopType.Outer) || (inner && e.m_trims[0].Loop.LoopType == BrepLoopType.Inner))).Select(e => e.EdgeCurve.DuplicateCurve()).ToArray();
		}
		public Point3d[] DuplicateVertices() { return m_vertices.Select(v => v.Location).ToArray(); }
		public Brep DuplicateBrep() { return (Brep)Duplicate(); }
		/// <summary>
		/// Rebuilds the brep face by face through AddFaceCopy, so surfaces and curves that no face
		/// uses are dropped, vertices and edges that coincide are merged, and component indices can
		/// differ from the source; Rhino's copy keeps every component as it is.
		/// </summary>
		public override GeometryBase Duplicate()
		{
			Brep b = new Brep();
			foreach (BrepFace f in m_faces) b.AddFaceCopy(f, RhinoMath.SqrtEpsilon);
			b.CopyUserStrings(this);
			return b;
		}
		public override bool Transform(Transform xform)
		{
			foreach (Surface s in m_surfaces) s.Transform(xform);
			foreach (Curve c in m_curves3d) c.Transform(xform);
			foreach (BrepVertex v in m_vertices) { Point3d p = v.Location; p.Transform(xform); v.Location = p; }
			m_grid = null;
			if (xform.LinearDeterminant < 0)
				foreach (BrepFace f in m_faces) f.m_reversed = !f.m_reversed;
			return true;
		}
		public void Flip() { foreach (BrepFace f in m_faces) f.m_reversed = !f.m_reversed; }
		public void Append(Brep other) { foreach (BrepFace f in other.m_faces) AddFaceCopy(f, RhinoMath.SqrtEpsilon); }
		public int AddSurface(Surface surface) { m_surfaces.Add(surface); return m_surfaces.Count - 1; }
		/// <summary>
		/// Sets nothing; Rhino computes each trim's iso flags here.
		/// </summary>
		public void SetTrimIsoFlags() { }
		// The pieces of a brep put together by hand, as the Add methods of its lists do.
		internal BrepVertex NewVertex(Point3d p)
		{
			BrepVertex v = new BrepVertex(this, m_vertices.Count, p);
			m_vertices.Add(v);
			if (m_grid != null) GridAdd(v);
			return v;
		}
		internal BrepEdge NewEdge(BrepVertex a, BrepVertex b, int curve3dIndex)
		{
			BrepEdge e = new BrepEdge(this, m_edges.Count, curve3dIndex, a, b);
			m_edges.Add(e);
			List<BrepEdge> l;
			if (!m_edgesByEnds.TryGetValue(EndsKey(a, b), out l)) m_edgesByEnds[EndsKey(a, b)] = l = new List<BrepEdge>();
			l.Add(e);
			return e;
		}
		internal BrepFace NewFace(int surfaceIndex) { BrepFace f = new BrepFace(this, m_faces.Count, surfaceIndex, false); m_faces.Add(f); return f; }
		internal BrepLoop NewLoop(BrepLoopType type, BrepFace face)
		{
			BrepLoop l = new BrepLoop(this, m_loops.Count, face, type);
			m_loops.Add(l);
			face.m_loops.Add(l);
			return l;
		}
		internal BrepTrim NewTrim(BrepEdge edge, bool rev3d, BrepLoop loop, int curve2dIndex)
		{
			BrepTrim t = new BrepTrim(this, m_trims.Count, curve2dIndex, edge, loop, rev3d);
			m_trims.Add(t);
			loop.m_trims.Add(t);
			edge.m_trims.Add(t);
			return t;
		}
		/// <summary>
		/// Merges nothing and returns false, while Rhino joins neighbouring coplanar faces and
		/// reports whether any were merged.
		/// </summary>
		public bool MergeCoplanarFaces(double tolerance) { return false; }
		public Brep CapPlanarHoles(double tolerance)
		{
			Curve[] naked = Curve.JoinCurves(DuplicateNakedEdgeCurves(true, true), tolerance);
			Brep b = DuplicateBrep();
			foreach (Curve c in naked)
			{
				Plane p;
				if (!c.IsClosed || !c.TryGetPlane(out p, tolerance)) return null;
				b.AddPlanarFace(p, new List<Curve> { c }, tolerance);
			}
			if (!b.IsSolid) return null;
			if (b.SolidOrientation == BrepSolidOrientation.Inward) b.Flip();
			return b;
		}
		/// <summary>
		/// Does nothing, unlike Rhino, which recomputes the components' tolerances, bounding boxes
		/// and flags.
		/// </summary>
		public void SetTolerancesBoxesAndFlags() { }
		/// <summary>
		/// Compares only the face and vertex counts and whether each vertex has a match within
		/// tolerance, so breps with the same corners but other faces or edges count as duplicates;
		/// Rhino compares the geometry itself.
		/// </summary>
		public bool IsDuplicate(Brep other, double tolerance)
		{
			if (other == null || other.m_faces.Count != m_faces.Count || other.m_vertices.Count != m_vertices.Count) return false;
			return m_vertices.All(v => other.m_vertices.Any(w => w.Location.DistanceTo(v.Location) <= tolerance));
		}
		public Brep[] Split(Brep cutter, double intersectionTolerance) { return new Brep[0]; }
		public Brep[] Split(IEnumerable<Brep> cutters, double intersectionTolerance) { return new Brep[0]; }
		public Brep[] Trim(Plane cutter, double intersectionTolerance) { return new Brep[0]; }

		// --- construction ---------------------------------------------------------------------
		public static Brep CreateFromBox(Box box)
		{
			if (!box.IsValid) return null;
			Point3d[] c = box.GetCorners();
			int[][] quads = { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } };
			Brep b = new Brep();
			double tol = RhinoMath.SqrtEpsilon;
			foreach (int[] q in quads)
			{
				Polyline pl = new Polyline(new Point3d[] { c[q[0]], c[q[1]], c[q[2]], c[q[3]], c[q[0]] });
				Plane p = new Plane(c[q[0]], c[q[1]], c[q[3]]);
				b.AddPlanarFace(p, new List<Curve> { new PolylineCurve(pl) }, tol);
			}
			if (b.SolidOrientation == BrepSolidOrientation.Inward) b.Flip();
			return b;
		}
		public static Brep CreateFromBox(IEnumerable<Point3d> corners)
		{
			Point3d[] c = corners.ToArray();
			return c.Length == 8 ? CreateFromBox(new Box(new Plane(c[0], c[1], c[3]), c)) : null;
		}
		public static Brep CreateFromSurface(Surface surface)
		{
			if (surface == null) return null;
			Plane p;
			if (surface is PlaneSurface && surface.TryGetPlane(out p))
				return ((PlaneSurface)surface).ToBrep();
			Brep b = new Brep();
			Surface s = (Surface)surface.Duplicate();
			Interval du = s.Domain(0), dv = s.Domain(1);
			List<Curve> loop = new List<Curve> { s.IsoCurve(0, dv.T0), s.IsoCurve(1, du.T1), s.IsoCurve(0, dv.T1), s.IsoCurve(1, du.T0) };
			if (loop[2] != null) loop[2].Reverse();
			if (loop[3] != null) loop[3].Reverse();
			b.AddFace(s, new List<List<Curve>> { loop.Where(c => c != null).ToList() }, ByPoints(q => { double u, v; s.ClosestPoint(q, out u, out v); return new Point2d(u, v); }), false, RhinoMath.SqrtEpsilon);
			return b;
		}
		public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, double tolerance)
		{
			return CreatePlanar(new Point3d[] { corner1, corner2, corner3 }, tolerance);
		}
		public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4, double tolerance)
		{
			Point3d[] p = { corner1, corner2, corner3, corner4 };
			Plane pl;
			double dev;
			if (Plane.FitPlaneToPoints(p, out pl, out dev) == PlaneFitResult.Success && dev <= tolerance)
				return CreatePlanar(p, tolerance);
			return CreateFromSurface(NurbsSurface.CreateFromCorners(corner1, corner2, corner3, corner4));
		}
		static Brep CreatePlanar(IList<Point3d> corners, double tolerance)
		{
			List<Point3d> pts = new List<Point3d>(corners) { corners[0] };
			Polyline pl = new Polyline(pts);
			Plane p = new Plane(corners[0], corners[1], corners[corners.Count - 1]);
			if (!p.IsValid) return null;
			Brep b = new Brep();
			b.AddPlanarFace(p, new List<Curve> { new PolylineCurve(pl) }, tolerance);
			return b;
		}
		public static Brep[] CreatePlanarBreps(Curve inputLoop) { return CreatePlanarBreps(new Curve[] { inputLoop }, RhinoMath.SqrtEpsilon); }
		public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) { return CreatePlanarBreps(new Curve[] { inputLoop }, tolerance); }
		public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops) { return CreatePlanarBreps(inputLoops, RhinoMath.SqrtEpsilon); }
		// Closed planar curves nested in one another: each curve at an even depth bounds a face
		// whose holes are the curves directly inside it.
		public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
		{
			List<Curve> loops = inputLoops.Where(c => c != null && c.IsClosed).ToList();
			List<Plane> planes = new List<Plane>();
			foreach (Curve c in loops)
			{
				Plane p;
				if (!c.TryGetPlane(out p, tolerance)) return null;
				planes.Add(p);
			}
			if (loops.Count == 0) return null;
			int n = loops.Count;
			bool[,] inside = new bool[n, n];
			for (int i = 0; i < n; i++)
				for (int j = 0; j < n; j++)
					if (i != j && planes[i].Normal.IsParallelTo(planes[j].Normal) != 0 && Math.Abs(planes[j].DistanceTo(planes[i].Origin)) <= tolerance)
						inside[i, j] = loops[j].Contains(loops[i].PointAtStart, planes[j], tolerance) == PointContainment.Inside;
			int[] depth = new int[n];
			for (int i = 0; i < n; i++) for (int j = 0; j < n; j++) if (inside[i, j]) depth[i]++;
			List<Brep> result = new List<Brep>();
			for (int i = 0; i < n; i++)
			{
				if (depth[i] % 2 != 0) continue;
				List<Curve> face = new List<Curve> { loops[i] };
				for (int j = 0; j < n; j++)
					if (inside[j, i] && depth[j] == depth[i] + 1) face.Add(loops[j]);
				Plane p = planes[i];
				if (loops[i].ClosedCurveOrientation(p.Normal) == CurveOrientation.Clockwise) p.Flip();
				Brep b = new Brep();
				b.AddPlanarFace(p, face, tolerance);
				result.Add(b);
			}
			return result.ToArray();
		}
		public static Brep MergeBreps(IEnumerable<Brep> brepsToMerge, double tolerance)
		{
			Brep b = new Brep();
			foreach (Brep x in brepsToMerge) if (x != null) foreach (BrepFace f in x.m_faces) b.AddFaceCopy(f, tolerance);
			return b.m_faces.Count == 0 ? null : b;
		}
		// Joins breps along edges that coincide; each connected group of faces is one result.
		public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
		{
			Brep all = MergeBreps(brepsToJoin, tolerance);
			if (all == null) return null;
			int n = all.m_faces.Count;
			int[] group = Enumerable.Range(0, n).ToArray();
			Func<int, int> find = null;
			find = i => group[i] == i ? i : (group[i] = find(group[i]));
			foreach (BrepEdge e in all.m_edges)
				for (int k = 1; k < e.m_trims.Count; k++)
					group[find(e.m_trims[k].Face.FaceIndex)] = find(e.m_trims[0].Face.FaceIndex);
			List<Brep> result = new List<Brep>();
			foreach (IGrouping<int, BrepFace> g in all.m_faces.GroupBy(f => find(f.FaceIndex)))
			{
				Brep b = new Brep();
				foreach (BrepFace f in g) b.AddFaceCopy(f, tolerance);
				result.Add(b);
			}
			return result.ToArray();
		}
		public static Brep[] CreateBooleanUnion(IEnumerable<Brep> breps, double tolerance) { return null; }
		public static Brep[] CreateBooleanDifference(Brep firstBrep, Brep secondBrep, double tolerance) { return null; }
		public static Brep[] CreateBooleanDifference(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance) { return null; }
		public static Brep[] CreateBooleanIntersection(Brep firstBrep, Brep secondBrep, double tolerance) { return null; }
		public static Brep[] CreateBooleanIntersection(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance) { return null; }
		public static Brep[] CreateBooleanSplit(Brep firstBrep, Brep secondBrep, double tolerance) { return null; }
		public static Brep[] CreateBooleanSplit(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance) { return null; }
		public static Brep[] CreateFromLoft(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed) { return null; }
		public static Brep[] CreateFromSweep(Curve rail1, Curve rail2, IEnumerable<Curve> shapes, bool closed, double tolerance) { return null; }
		public static Brep[] CreatePipe(Curve rail, double radius, bool localBlending, PipeCapMode cap, bool fitRail, double absoluteTolerance, double angleToleranceRadians) { return null; }
		public static Brep[] CreateThickPipe(Curve rail, double radius0, double radius1, bool localBlending, PipeCapMode cap, bool fitRail, double absoluteTolerance, double angleToleranceRadians) { return null; }
	}

	public enum LoftType { Normal = 0, Loose = 1, Tight = 2, Straight = 3, Developable = 4, Uniform = 5 }
	public enum PipeCapMode { None = 0, Flat = 1, Round = 2 }

	[Serializable]
	public class BrepVertex : Point
	{
		Brep m_brep;
		internal BrepVertex(Brep brep, int index, Point3d location) : base(location) { m_brep = brep; VertexIndex = index; }
		public Brep Brep => m_brep;
		public int VertexIndex { get; }
	}

	[Serializable]
	public class BrepEdge : Curve
	{
		Brep m_brep;
		int m_curveIndex;
		internal List<BrepTrim> m_trims = new List<BrepTrim>();
		internal BrepEdge(Brep brep, int index, int curveIndex, BrepVertex start, BrepVertex end) { m_brep = brep; EdgeIndex = index; m_curveIndex = curveIndex; StartVertex = start; EndVertex = end; }
		public Brep Brep => m_brep;
		public int EdgeIndex { get; }
		public Curve EdgeCurve => m_brep.m_curves3d[m_curveIndex];
		public BrepVertex StartVertex { get; }
		public BrepVertex EndVertex { get; }
		/// <summary>
		/// Always 0 here; Rhino reports the tolerance stored on the edge.
		/// </summary>
		public double Tolerance => 0;
		public int TrimCount => m_trims.Count;
		public int[] AdjacentFaces() { return m_trims.Select(t => t.Face.FaceIndex).ToArray(); }
		public override Interval Domain { get { return EdgeCurve.Domain; } set { } }
		public override int Degree => EdgeCurve.Degree;
		public override int SpanCount => EdgeCurve.SpanCount;
		public override Point3d PointAt(double t) { return EdgeCurve.PointAt(t); }
		public override Vector3d TangentAt(double t) { return EdgeCurve.TangentAt(t); }
		public override double GetLength() { return EdgeCurve.GetLength(); }
		internal override Point3d[] Sample() { return EdgeCurve.Sample(); }
		internal override double[] SampleParameters() { return EdgeCurve.SampleParameters(); }
		public override bool IsClosed => EdgeCurve.IsClosed;
		public override bool TryGetPolyline(out Polyline polyline) { return EdgeCurve.TryGetPolyline(out polyline); }
		public override bool TryGetArc(out Arc arc, double tolerance) { return EdgeCurve.TryGetArc(out arc, tolerance); }
		public override bool TryGetCircle(out Circle circle, double tolerance) { return EdgeCurve.TryGetCircle(out circle, tolerance); }
		public override bool IsLinear(double tolerance) { return EdgeCurve.IsLinear(tolerance); }
		public override NurbsCurve ToNurbsCurve() { return EdgeCurve.ToNurbsCurve(); }
		public override Curve DuplicateCurve() { return EdgeCurve.DuplicateCurve(); }
		public override GeometryBase Duplicate() { return EdgeCurve.DuplicateCurve(); }
		public override Curve Trim(Interval domain) { return EdgeCurve.Trim(domain); }
		public override bool Transform(Transform xform) { return false; }
	}

	[Serializable]
	public class BrepTrim : Curve
	{
		Brep m_brep;
		int m_curveIndex;
		internal bool m_reversed;
		internal BrepTrim(Brep brep, int index, int curveIndex, BrepEdge edge, BrepLoop loop, bool reversed) { m_brep = brep; TrimIndex = index; m_curveIndex = curveIndex; Edge = edge; Loop = loop; m_reversed = reversed; }
		public Brep Brep => m_brep;
		public int TrimIndex { get; }
		public BrepEdge Edge { get; }
		public BrepLoop Loop { get; }
		public BrepFace Face => Loop.Face;
		public BrepVertex StartVertex => m_reversed ? Edge.EndVertex : Edge.StartVertex;
		public BrepVertex EndVertex => m_reversed ? Edge.StartVertex : Edge.EndVertex;
		public bool IsReversed() { return m_reversed; }
		public Curve TrimCurve => TrimCurve2d;
		/// <summary>
		/// Both tolerances come back as 0; Rhino gives the trim's stored tolerances.
		/// </summary>
		public void GetTolerances(ref double toleranceU, ref double toleranceV) { toleranceU = 0; toleranceV = 0; }
		public BrepTrimType TrimType
		{
			get
			{
				if (Edge.m_trims.Count == 1) return BrepTrimType.Boundary;
				// Only Boundary, Seam and Mated can come out here; Rhino also reports Singular,
				// CurveOnSurface, PointOnSurface and Slit trims.
				if (Edge.m_trims.Count(t => t.Face == Face) > 1) return BrepTrimType.Seam;
				return BrepTrimType.Mated;
			}
		}
		Curve TrimCurve2d => m_brep.m_curves2d[m_curveIndex];
		public override Interval Domain { get { return TrimCurve2d.Domain; } set { } }
		public override Point3d PointAt(double t) { return TrimCurve2d.PointAt(t); }
		internal override Point3d[] Sample() { return TrimCurve2d.Sample(); }
		internal override double[] SampleParameters() { return TrimCurve2d.SampleParameters(); }
		public override bool TryGetPolyline(out Polyline polyline) { return TrimCurve2d.TryGetPolyline(out polyline); }
		public override NurbsCurve ToNurbsCurve() { return TrimCurve2d.ToNurbsCurve(); }
		public override GeometryBase Duplicate() { return TrimCurve2d.DuplicateCurve(); }
		public override bool Transform(Transform xform) { return false; }
	}

	[Serializable]
	public class BrepLoop : GeometryBase
	{
		Brep m_brep;
		internal List<BrepTrim> m_trims = new List<BrepTrim>();
		internal BrepLoop(Brep brep, int index, BrepFace face, BrepLoopType type) { m_brep = brep; LoopIndex = index; Face = face; LoopType = type; }
		public Brep Brep => m_brep;
		public int LoopIndex { get; }
		public BrepFace Face { get; }
		public BrepLoopType LoopType { get; }
		public BrepTrimList Trims => new BrepTrimList(m_trims);
		public Curve To3dCurve()
		{
			List<Curve> l = m_brep.LoopCurves(Face).ElementAt(Face.m_loops.IndexOf(this));
			if (l.Count == 0) return null;
			if (l.Count == 1) return l[0];
			PolyCurve pc = new PolyCurve();
			foreach (Curve c in l) pc.Append(c);
			return pc;
		}
		internal override IEnumerable<Point3d> BoundingPoints() { return m_trims.SelectMany(t => t.Edge.Sample()); }
		public override bool Transform(Transform xform) { return false; }
		public override GeometryBase Duplicate() { return To3dCurve(); }
	}

	[Serializable]
	public class BrepFace : Surface
	{
		Brep m_brep;
		int m_surfaceIndex;
		internal bool m_reversed;
		internal List<BrepLoop> m_loops = new List<BrepLoop>();
		internal BrepFace(Brep brep, int index, int surfaceIndex, bool reversed) { m_brep = brep; FaceIndex = index; m_surfaceIndex = surfaceIndex; m_reversed = reversed; }
		public Brep Brep => m_brep;
		public int FaceIndex { get; }
		public int SurfaceIndex => m_surfaceIndex;
		public bool OrientationIsReversed { get { return m_reversed; } set { m_reversed = value; } }
		public BrepLoop OuterLoop => m_loops.FirstOrDefault(l => l.LoopType == BrepLoopType.Outer);
		public BrepLoopList Loops => new BrepLoopList(m_loops);
		public bool IsSurface => m_loops.Count == 1 && m_loops[0].m_trims.Count <= 4 && !(UnderlyingSurface() is PlaneSurface);
		public Surface UnderlyingSurface() { return m_brep.m_surfaces[m_surfaceIndex]; }
		public int[] AdjacentEdges() { return m_loops.SelectMany(l => l.m_trims).Select(t => t.Edge.EdgeIndex).ToArray(); }
		public int[] AdjacentFaces() { return m_loops.SelectMany(l => l.m_trims).SelectMany(t => t.Edge.m_trims).Select(t => t.Face.FaceIndex).Where(i => i != FaceIndex).Distinct().ToArray(); }
		/// <summary>
		/// duplicateMeshes is ignored; Rhino copies the face's meshes when it is true.
		/// </summary>
		public Brep DuplicateFace(bool duplicateMeshes)
		{
			Brep b = new Brep();
			b.AddFaceCopy(this, RhinoMath.SqrtEpsilon);
			return b;
		}
		public override Brep ToBrep() { return Brep.CreateFromSurface(UnderlyingSurface()); }
		public override NurbsSurface ToNurbsSurface() { return UnderlyingSurface().ToNurbsSurface(); }
		public override Interval Domain(int direction) { return UnderlyingSurface().Domain(direction); }
		public override Point3d PointAt(double u, double v) { return UnderlyingSurface().PointAt(u, v); }
		public override Vector3d NormalAt(double u, double v) { Vector3d n = UnderlyingSurface().NormalAt(u, v); return m_reversed ? -n : n; }
		public override int Degree(int direction) { return UnderlyingSurface().Degree(direction); }
		public override bool IsClosed(int direction) { return UnderlyingSurface().IsClosed(direction); }
		public override bool TryGetPlane(out Plane plane, double tolerance)
		{
			bool ok = UnderlyingSurface().TryGetPlane(out plane, tolerance);
			if (ok && m_reversed) plane.Flip();
			return ok;
		}
		public override bool TryGetCylinder(out Cylinder cylinder, double tolerance) { return UnderlyingSurface().TryGetCylinder(out cylinder, tolerance); }
		public override bool TryGetTorus(out Torus torus, double tolerance) { return UnderlyingSurface().TryGetTorus(out torus, tolerance); }
		internal override IEnumerable<Point3d> BoundingPoints() { return m_loops.SelectMany(l => l.m_trims).SelectMany(t => t.Edge.Sample()); }
		// A curve in the face's parameter space lifted to 3d (through sampled points).
		public Curve Pushup(Curve curve2d, double tolerance)
		{
			if (curve2d == null) return null;
			List<Point3d> p = curve2d.Sample().Select(q => PointAt(q.X, q.Y)).ToList();
			return p.Count == 2 ? (Curve)new LineCurve(p[0], p[1]) : new PolylineCurve(p);
		}
		// A 3d curve on the face pulled back to the face's parameter space (through sampled points).
		public Curve Pullback(Curve curve3d, double tolerance)
		{
			if (curve3d == null) return null;
			List<Point3d> p = curve3d.Sample().Select(q => { double u, v; ClosestPoint(q, out u, out v); return new Point3d(u, v, 0); }).ToList();
			return p.Count == 2 ? (Curve)new LineCurve(p[0], p[1]) : new PolylineCurve(p);
		}
		/// <summary>
		/// Returns null without splitting; Rhino splits the face along the curves into a new brep.
		/// </summary>
		public Brep Split(IEnumerable<Curve> curves, double tolerance) { return null; }
		public override bool Transform(Transform xform) { return false; }
		public override GeometryBase Duplicate() { return DuplicateFace(false); }
	}

	/// <summary>One-rail sweep: needs the geometry kernel, so no brep is made.</summary>
	public class SweepOneRail
	{
		public double SweepTolerance { get; set; }
		public double AngleToleranceRadians { get; set; }
		public void SetRoadlikeUpDirection(Vector3d up) { }
		public Brep[] PerformSweep(Curve rail, IEnumerable<Curve> crossSections) { return null; }
	}

	/// <summary>Two-rail sweep: needs the geometry kernel, so no brep is made.</summary>
	public class SweepTwoRail
	{
		public double SweepTolerance { get; set; }
		public double AngleToleranceRadians { get; set; }
		public bool ClosedSweep { get; set; }
		public Brep[] PerformSweep(Curve rail1, Curve rail2, IEnumerable<Curve> crossSections) { return null; }
	}
}

namespace Rhino.Geometry.Collections
{
	public class BrepFaceList : IEnumerable<BrepFace>
	{
		Brep m_brep;
		internal BrepFaceList(Brep brep) { m_brep = brep; }
		public int Count => m_brep.m_faces.Count;
		public BrepFace this[int index] => m_brep.m_faces[index];
		public IEnumerator<BrepFace> GetEnumerator() { return m_brep.m_faces.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
		/// <summary>
		/// These split and shrink methods change no face and return true, while Rhino splits faces
		/// at kinks and shrinks each face's surface toward its trims.
		/// </summary>
		public bool SplitKinkyFaces() { return true; }
		public bool SplitKinkyFaces(double kinkTolerance) { return true; }
		public bool ShrinkFaces() { return true; }
		public BrepFace Add(int surfaceIndex) { return m_brep.NewFace(surfaceIndex); }
		public void Flip(bool onlyReversedFaces) { foreach (BrepFace f in m_brep.m_faces) if (!onlyReversedFaces || f.m_reversed) f.m_reversed = !f.m_reversed; }
	}
	public class BrepEdgeList : IEnumerable<BrepEdge>
	{
		Brep m_brep;
		internal BrepEdgeList(Brep brep) { m_brep = brep; }
		public int Count => m_brep.m_edges.Count;
		public BrepEdge this[int index] => m_brep.m_edges[index];
		public IEnumerator<BrepEdge> GetEnumerator() { return m_brep.m_edges.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
		/// <summary>
		/// Splits nothing and returns false; Rhino splits the edge at the given parameters.
		/// </summary>
		public bool SplitEdgeAtParameters(int edgeIndex, IEnumerable<double> edgeParameters) { return false; }
		/// <summary>
		/// edgeTolerance is ignored, here and in the next overload; Rhino stores it on the new
		/// edge.
		/// </summary>
		public BrepEdge Add(int startVertexIndex, int endVertexIndex, int curve3dIndex, double edgeTolerance) { return m_brep.NewEdge(m_brep.m_vertices[startVertexIndex], m_brep.m_vertices[endVertexIndex], curve3dIndex); }
		public BrepEdge Add(BrepVertex startVertex, BrepVertex endVertex, int curve3dIndex, double edgeTolerance) { return m_brep.NewEdge(startVertex, endVertex, curve3dIndex); }
	}
	public class BrepLoopList : IEnumerable<BrepLoop>
	{
		List<BrepLoop> m_loops;
		internal BrepLoopList(Brep brep) { m_loops = brep.m_loops; }
		internal BrepLoopList(List<BrepLoop> loops) { m_loops = loops; }
		public BrepLoop Add(BrepLoopType loopType, BrepFace face) { return face.Brep.NewLoop(loopType, face); }
		public int Count => m_loops.Count;
		public BrepLoop this[int index] => m_loops[index];
		public IEnumerator<BrepLoop> GetEnumerator() { return m_loops.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
	public class BrepTrimList : IEnumerable<BrepTrim>
	{
		List<BrepTrim> m_trims;
		internal BrepTrimList(Brep brep) { m_trims = brep.m_trims; }
		public BrepTrim Add(BrepEdge edge, bool rev3d, BrepLoop loop, int curve2dIndex) { return loop.Brep.NewTrim(edge, rev3d, loop, curve2dIndex); }
		internal BrepTrimList(List<BrepTrim> trims) { m_trims = trims; }
		public int Count => m_trims.Count;
		public BrepTrim this[int index] => m_trims[index];
		public IEnumerator<BrepTrim> GetEnumerator() { return m_trims.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
	public class BrepVertexList : IEnumerable<BrepVertex>
	{
		Brep m_brep;
		internal BrepVertexList(Brep brep) { m_brep = brep; }
		public int Count => m_brep.m_vertices.Count;
		public BrepVertex this[int index] => m_brep.m_vertices[index];
		/// <summary>
		/// vertexTolerance is ignored; Rhino stores it on the new vertex.
		/// </summary>
		public BrepVertex Add(Point3d point, double vertexTolerance) { return m_brep.NewVertex(point); }
		public IEnumerator<BrepVertex> GetEnumerator() { return m_brep.m_vertices.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
	public class BrepSurfaceList : IEnumerable<Surface>
	{
		Brep m_brep;
		internal BrepSurfaceList(Brep brep) { m_brep = brep; }
		public int Count => m_brep.m_surfaces.Count;
		public Surface this[int index] => m_brep.m_surfaces[index];
		public IEnumerator<Surface> GetEnumerator() { return m_brep.m_surfaces.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
	public class BrepCurveList : IEnumerable<Curve>
	{
		List<Curve> m_curves;
		internal BrepCurveList(List<Curve> curves) { m_curves = curves; }
		public int Count => m_curves.Count;
		public Curve this[int index] => m_curves[index];
		public IEnumerator<Curve> GetEnumerator() { return m_curves.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
