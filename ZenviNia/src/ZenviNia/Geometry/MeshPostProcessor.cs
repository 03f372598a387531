using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// Meshes joined, built from planar loops and turned into breps, and the coplanar faces of
	/// meshes merged into polygons. What needs a geometry kernel answers with the failure value its
	/// callers check (null, false).
	/// </summary>
	public static class MeshPostProcessor
	{
		/// <summary>
		/// The tolerance a mesh is built with from loops.
		/// </summary>
		public class MeshBuildOptions
		{
			public double Tolerance = 0.0001;
			public bool CountHowManyInside = true;
			public MeshBuildOptions(double tolerance) { Tolerance = tolerance; }
		}
		/// <summary>
		/// An edge between two vertices, keyed the same whichever way it is walked.
		/// </summary>
		public class LevelLink
		{
			public int mStart, mEnd;
			public LevelLink(int start, int end) { mStart = start; mEnd = end; }
			public string Id { get { return Math.Min(mStart, mEnd) + "_" + Math.Max(mStart, mEnd); } }
		}
		/// <summary>
		/// An edge of faces: its length, its index and the faces that share it.
		/// </summary>
		public class EdgeLink
		{
			public double Length;
			public int EdgeId;
			public List<int> Faces = new List<int>();
			public EdgeLink(double length, int edgeId, int faceIndex) { Length = length; EdgeId = edgeId; Faces.Add(faceIndex); }
		}

		public static Mesh mergeMesh(IEnumerable<Mesh> meshes)
		{
			if (meshes == null)
				return null;
			Mesh result = new Mesh();
			foreach (Mesh mesh in meshes)
			{
				if (mesh != null)
					result.Append(mesh);
			}
			return result.Faces.Count == 0 ? null : result;
		}
		/// <summary>
		/// The mesh of the planar loops on the plane (the first the outer loop), with the interior
		/// points as vertices; needs a triangulation kernel, so false with the issue named.
		/// </summary>
		public static bool GetMesh(Brep planarBrep, Plane plane, List<Point3d> interiorPoints, List<Polyline> loops, NodeOctree octree, MeshBuildOptions options, List<int> loopIndices, ref Mesh mesh, ref string issue)
		{
			issue = "no triangulation";
			return false;
		}
		public static Mesh JoinMeshes(IEnumerable<Mesh> meshes) { return mergeMesh(meshes); }
		/// <summary>
		/// The brep of the mesh's faces, coplanar ones merged; needs a geometry kernel, so null.
		/// </summary>
		public static Brep ConvertToBrep(Mesh mesh, bool trimmedTriangles, bool splitKinky, double tolerance, double angleTolerance) { return null; }
		/// <summary>
		/// The loops of the coplanar faces of the mesh merged into polygons; needs a geometry
		/// kernel, so null.
		/// </summary>
		public static List<List<Polyline>> GetOptimizedMesh(Mesh mesh, bool weld, double tolerance, double minimumTolerance) { return null; }
		/// <summary>
		/// The loops of faces that share edges merged into polygons; needs a geometry kernel, so
		/// null.
		/// </summary>
		public static List<List<Polyline>> getPolylines(Dictionary<string, EdgeLink> links, List<Point3d> vertices, List<LevelLink> edges, List<List<int>> loopVertices, List<HashSet<int>> loopEdges, List<Plane> planes, HashSet<int> faceIndices, BoundingBox bbox, double deviationTolerance, double tolerance) { return null; }
	}
}
