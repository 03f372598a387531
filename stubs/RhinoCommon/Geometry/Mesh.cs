// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// A mesh holds vertices and faces and answers from them; meshing breps and mesh booleans need a
// geometry kernel and return the failure value.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
	[Serializable]
	public struct MeshFace : IEquatable<MeshFace>
	{
		public int A, B, C, D;
		public MeshFace(int a, int b, int c) { A = a; B = b; C = c; D = c; }
		public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }
		public bool IsTriangle => C == D;
		public bool IsQuad => C != D;
		public bool IsValid() { return A >= 0 && B >= 0 && C >= 0 && D >= 0 && A != B && B != C && A != C && (IsTriangle || (D != A && D != B)); }
		public bool IsValid(int vertexCount) { return IsValid() && A < vertexCount && B < vertexCount && C < vertexCount && D < vertexCount; }
		public MeshFace Flip() { return IsQuad ? new MeshFace(A, D, C, B) : new MeshFace(A, C, B); }
		public int this[int index] => index == 0 ? A : (index == 1 ? B : (index == 2 ? C : D));
		public bool Equals(MeshFace other) { return A == other.A && B == other.B && C == other.C && D == other.D; }
		public override bool Equals(object obj) { return obj is MeshFace f && Equals(f); }
		public override int GetHashCode() { return A ^ (B << 8) ^ (C << 16) ^ (D << 24); }
	}

	[Serializable]
	public class MeshingParameters
	{
		public MeshingParameters() { }
		/// <summary>
		/// Every preset here returns the same fresh default settings, while RhinoCommon's presets
		/// carry different density and tolerance settings.
		/// </summary>
		public static MeshingParameters Default => new MeshingParameters();
		public static MeshingParameters Minimal => new MeshingParameters();
		public static MeshingParameters Coarse => new MeshingParameters();
		public static MeshingParameters QualityRenderMesh => new MeshingParameters();
		public double Tolerance { get; set; }
		public double MinimumEdgeLength { get; set; } = 0.0001;
		public double MaximumEdgeLength { get; set; }
		public bool JaggedSeams { get; set; }
		public bool RefineGrid { get; set; } = true;
	}

	[Serializable]
	public class Mesh : GeometryBase
	{
		internal List<Point3f> m_vertices = new List<Point3f>();
		internal List<MeshFace> m_faces = new List<MeshFace>();
		public Mesh() { }
		public override ObjectType ObjectType => ObjectType.Mesh;
		public MeshVertexList Vertices => new MeshVertexList(this);
		public MeshFaceList Faces => new MeshFaceList(this);
		public MeshNgonList Ngons => new MeshNgonList();
		public override bool IsValid => m_vertices.Count > 0 && m_faces.Count > 0 && m_faces.All(f => f.IsValid(m_vertices.Count));
		Dictionary<(int, int), int> EdgeUse()
		{
			// Edges by the positions of their ends, so unwelded copies of a vertex count as one.
			Dictionary<Point3f, int> id = new Dictionary<Point3f, int>();
			Func<int, int> key = i => { Point3f p = m_vertices[i]; int k; if (!id.TryGetValue(p, out k)) { k = id.Count; id[p] = k; } return k; };
			Dictionary<(int, int), int> use = new Dictionary<(int, int), int>();
			foreach (MeshFace f in m_faces)
			{
				int n = f.IsQuad ? 4 : 3;
				for (int i = 0; i < n; i++)
				{
					int a = key(f[i]), b = key(f[(i + 1) % n]);
					var e = a < b ? (a, b) : (b, a);
					use[e] = use.TryGetValue(e, out int c) ? c + 1 : 1;
				}
			}
			return use;
		}
		public bool IsClosed => m_faces.Count > 0 && EdgeUse().Values.All(c => c == 2);
		public int DisjointMeshCount => SplitDisjointPieces().Length;
		IEnumerable<Point3d[]> Triangles()
		{
			foreach (MeshFace f in m_faces)
			{
				yield return new Point3d[] { m_vertices[f.A], m_vertices[f.B], m_vertices[f.C] };
				if (f.IsQuad) yield return new Point3d[] { m_vertices[f.A], m_vertices[f.C], m_vertices[f.D] };
			}
		}
		// 1 when the closed mesh's normals point outward, -1 inward, 0 when not closed.
		public int SolidOrientation()
		{
			if (!IsClosed) return 0;
			double v = Triangles().Sum(t => (Vector3d)t[0] * Vector3d.CrossProduct((Vector3d)t[1], (Vector3d)t[2]));
			return v > 0 ? 1 : (v < 0 ? -1 : 0);
		}
		/// <summary>
		/// Always null in this stub, whereas RhinoCommon cuts the mesh with the given meshes and
		/// returns the pieces.
		/// </summary>
		public Mesh[] Split(IEnumerable<Mesh> meshes) { return null; }
		internal override IEnumerable<Point3d> BoundingPoints() { return m_vertices.Select(p => (Point3d)p); }
		public override bool Transform(Transform xform)
		{
			for (int i = 0; i < m_vertices.Count; i++) { Point3f p = m_vertices[i]; p.Transform(xform); m_vertices[i] = p; }
			if (xform.LinearDeterminant < 0) Flip(true, true, true);
			return true;
		}
		public override GeometryBase Duplicate() { return DuplicateMesh(); }
		public Mesh DuplicateMesh()
		{
			Mesh m = new Mesh { m_vertices = new List<Point3f>(m_vertices), m_faces = new List<MeshFace>(m_faces) };
			m.CopyUserStrings(this);
			return m;
		}
		public void Append(Mesh other)
		{
			if (other == null) return;
			int off = m_vertices.Count;
			m_vertices.AddRange(other.m_vertices);
			foreach (MeshFace f in other.m_faces) m_faces.Add(new MeshFace(f.A + off, f.B + off, f.C + off, f.D + off));
		}
		public void Append(IEnumerable<Mesh> meshes) { foreach (Mesh m in meshes) Append(m); }
		/// <summary>
		/// Only face orientation is acted on here, as this stub stores no vertex or face normals;
		/// RhinoCommon also flips the normals when those flags are set.
		/// </summary>
		public void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation)
		{
			if (faceOrientation)
				for (int i = 0; i < m_faces.Count; i++) m_faces[i] = m_faces[i].Flip();
		}
		/// <summary>
		/// Returns 0 and leaves the faces as they are, whereas RhinoCommon reorients faces so they
		/// agree and returns how many it changed.
		/// </summary>
		public int UnifyNormals() { return 0; }
		/// <summary>
		/// Does nothing in this stub; RhinoCommon splits vertices along edges sharper than the
		/// given angle.
		/// </summary>
		public void Unweld(double angleToleranceRadians, bool modifyNormals) { }
		public Mesh[] SplitDisjointPieces()
		{
			int n = m_vertices.Count;
			int[] g = Enumerable.Range(0, n).ToArray();
			Func<int, int> find = null;
			find = i => g[i] == i ? i : (g[i] = find(g[i]));
			foreach (MeshFace f in m_faces)
				for (int k = 1; k < (f.IsQuad ? 4 : 3); k++) g[find(f[k])] = find(f.A);
			List<Mesh> r = new List<Mesh>();
			foreach (var grp in m_faces.GroupBy(f => find(f.A)))
			{
				Mesh m = new Mesh { m_vertices = new List<Point3f>(m_vertices), m_faces = grp.ToList() };
				m.Vertices.CullUnused();
				r.Add(m);
			}
			return r.ToArray();
		}
		/// <summary>
		/// These three return false without changing the mesh, unlike RhinoCommon, which tries to
		/// heal, fill or merge.
		/// </summary>
		public bool HealNakedEdges(double distance) { return false; }
		public bool FillHoles() { return false; }
		public bool MergeCoplanarFaces(double tolerance) { return false; }
		public Point3d ClosestPoint(Point3d testPoint)
		{
			Point3d best = Point3d.Unset;
			double bd = double.MaxValue;
			foreach (Point3d[] t in Triangles())
			{
				Point3d q = ClosestOnTriangle(testPoint, t[0], t[1], t[2]);
				double d = q.DistanceTo(testPoint);
				if (d < bd) { bd = d; best = q; }
			}
			return best;
		}
		static Point3d ClosestOnTriangle(Point3d p, Point3d a, Point3d b, Point3d c)
		{
			Vector3d n = Vector3d.CrossProduct(b - a, c - a);
			if (n.Unitize())
			{
				Point3d q = p - ((p - a) * n) * n;
				Vector3d c0 = Vector3d.CrossProduct(b - a, q - a), c1 = Vector3d.CrossProduct(c - b, q - b), c2 = Vector3d.CrossProduct(a - c, q - c);
				if (c0 * n >= 0 && c1 * n >= 0 && c2 * n >= 0) return q;
			}
			Point3d[] e = { new Line(a, b).ClosestPoint(p, true), new Line(b, c).ClosestPoint(p, true), new Line(c, a).ClosestPoint(p, true) };
			return e.OrderBy(x => x.DistanceTo(p)).First();
		}
		/// <summary>
		/// Tolerance and strictlyIn are ignored here; in RhinoCommon they decide whether a point on
		/// or near the surface counts as inside.
		/// </summary>
		public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
		{
			if (!IsClosed) return false;
			Vector3d dir = new Vector3d(0.5773, 0.5774, 0.5775);
			int hits = 0;
			foreach (Point3d[] t in Triangles())
			{
				Vector3d n = Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]);
				double den = dir * n;
				if (Math.Abs(den) < 1e-15) continue;
				double s = ((t[0] - point) * n) / den;
				if (s <= 0) continue;
				Point3d x = point + s * dir;
				Vector3d c0 = Vector3d.CrossProduct(t[1] - t[0], x - t[0]), c1 = Vector3d.CrossProduct(t[2] - t[1], x - t[1]), c2 = Vector3d.CrossProduct(t[0] - t[2], x - t[2]);
				if (c0 * n >= 0 && c1 * n >= 0 && c2 * n >= 0) hits++;
			}
			return hits % 2 == 1;
		}
		public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters) { return null; }
		public static Mesh CreateFromSurface(Surface surface) { return null; }
		public static Mesh CreateFromSurface(Surface surface, MeshingParameters meshingParameters) { return null; }
		public static Mesh[] CreateBooleanDifference(IEnumerable<Mesh> firstSet, IEnumerable<Mesh> secondSet) { return null; }
	}
}

namespace Rhino.Geometry.Collections
{
	public class MeshVertexList : IEnumerable<Point3f>
	{
		Mesh m_mesh;
		internal MeshVertexList(Mesh mesh) { m_mesh = mesh; }
		public int Count => m_mesh.m_vertices.Count;
		public Point3f this[int index] { get { return m_mesh.m_vertices[index]; } set { m_mesh.m_vertices[index] = value; } }
		public int Add(float x, float y, float z) { m_mesh.m_vertices.Add(new Point3f(x, y, z)); return Count - 1; }
		public int Add(double x, double y, double z) { return Add((float)x, (float)y, (float)z); }
		public int Add(Point3f vertex) { m_mesh.m_vertices.Add(vertex); return Count - 1; }
		public int Add(Point3d vertex) { return Add(vertex.X, vertex.Y, vertex.Z); }
		public void AddVertices(IEnumerable<Point3d> vertices) { foreach (Point3d p in vertices) Add(p); }
		public Point3d[] ToPoint3dArray() { return m_mesh.m_vertices.Select(p => (Point3d)p).ToArray(); }
		public int CullUnused()
		{
			bool[] used = new bool[Count];
			foreach (MeshFace f in m_mesh.m_faces) { used[f.A] = used[f.B] = used[f.C] = used[f.D] = true; }
			int[] remap = new int[Count];
			List<Point3f> v = new List<Point3f>();
			for (int i = 0; i < Count; i++) if (used[i]) { remap[i] = v.Count; v.Add(m_mesh.m_vertices[i]); }
			int culled = Count - v.Count;
			m_mesh.m_vertices = v;
			for (int i = 0; i < m_mesh.m_faces.Count; i++) { MeshFace f = m_mesh.m_faces[i]; m_mesh.m_faces[i] = new MeshFace(remap[f.A], remap[f.B], remap[f.C], remap[f.D]); }
			return culled;
		}
		public IEnumerator<Point3f> GetEnumerator() { return m_mesh.m_vertices.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class MeshFaceList : IEnumerable<MeshFace>
	{
		Mesh m_mesh;
		internal MeshFaceList(Mesh mesh) { m_mesh = mesh; }
		public int Count => m_mesh.m_faces.Count;
		public int TriangleCount => m_mesh.m_faces.Count(f => f.IsTriangle);
		public int QuadCount => m_mesh.m_faces.Count(f => f.IsQuad);
		public MeshFace this[int index] { get { return m_mesh.m_faces[index]; } set { m_mesh.m_faces[index] = value; } }
		public int AddFace(MeshFace face) { m_mesh.m_faces.Add(face); return Count - 1; }
		public int AddFace(int vertex1, int vertex2, int vertex3) { return AddFace(new MeshFace(vertex1, vertex2, vertex3)); }
		public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4) { return AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4)); }
		public void Clear() { m_mesh.m_faces.Clear(); }
		/// <summary>
		/// Returns false and leaves all triangles unmerged, whereas RhinoCommon joins suitable
		/// triangle pairs into quads.
		/// </summary>
		public bool ConvertTrianglesToQuads(double angleToleranceRadians, double minimumDiagonalLengthRatio) { return false; }
		public MeshFace GetFace(int index) { return m_mesh.m_faces[index]; }
		public bool SetFace(int index, MeshFace face) { m_mesh.m_faces[index] = face; return true; }
		public bool ConvertQuadsToTriangles()
		{
			List<MeshFace> r = new List<MeshFace>();
			foreach (MeshFace f in m_mesh.m_faces)
			{
				if (f.IsTriangle) { r.Add(f); continue; }
				r.Add(new MeshFace(f.A, f.B, f.C));
				r.Add(new MeshFace(f.A, f.C, f.D));
			}
			bool changed = r.Count != m_mesh.m_faces.Count;
			m_mesh.m_faces = r;
			return changed;
		}
		public IEnumerator<MeshFace> GetEnumerator() { return m_mesh.m_faces.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	// Rhino's n-gons; the stand-in keeps none.
	public class MeshNgonList
	{
		internal MeshNgonList() { }
		public int Count => 0;
		public void Clear() { }
		public int AddPlanarNgons(double planarTolerance) { return 0; }
	}
}
