using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// A numbered point of a tessellation.
	/// </summary>
	public class Vertex
	{
		public int Index;
		public Point3d Point;
		public Vertex(int index, Point3d point) { Index = index; Point = point; }
	}
	/// <summary>
	/// An edge between two vertices, of one face or shared by two.
	/// </summary>
	public class Edge
	{
		public Face Face = null, SecondFace = null;
		public Vertex start = null, end = null;
		public Edge(Face face, Vertex start, Vertex end) { Face = face; this.start = start; this.end = end; }
		/// <summary>
		/// The key of the edge between two vertices, the same whichever way it runs.
		/// </summary>
		public static string GetKey(Vertex a, Vertex b) { return Math.Min(a.Index, b.Index) + "_" + Math.Max(a.Index, b.Index); }
		public string Key { get { return GetKey(start, end); } }
	}
	/// <summary>
	/// An edge walked from its start (or, reversed, from its end).
	/// </summary>
	public class PathPoint
	{
		public Edge Edge;
		public Vertex Start, End;
		public Vertex Vertex { get { return Start; } }
		public PathPoint(Edge edge, bool reverse) { Edge = edge; Start = reverse ? edge.end : edge.start; End = reverse ? edge.start : edge.end; }
	}
	/// <summary>
	/// A loop of a face: its vertices, edges and points.
	/// </summary>
	public class FaceLoop
	{
		public Face Face;
		public List<int> Indices = new List<int>();
		public List<Edge> Edges = new List<Edge>();
		public Polyline pts = new Polyline();
		public FaceLoop(Face face, List<Vertex> vertices, List<Edge> edges)
		{
			Face = face;
			Indices.AddRange(vertices.Select(x => x.Index));
			Edges.AddRange(edges);
			pts = new Polyline(vertices.Select(x => x.Point));
		}
		public FaceLoop(Face face, List<int> indices, List<Edge> edges, Polyline points) { Face = face; Indices.AddRange(indices); Edges.AddRange(edges); pts = points; }
	}
	/// <summary>
	/// A planar face of a tessellation: its outer loop first, then its inner loops. It joins the
	/// section it is made in, under its number.
	/// </summary>
	public class Face
	{
		public int tripletId = -1;
		public Plane Plane = Plane.Unset;
		public List<FaceLoop> Bounds = new List<FaceLoop>();
		public Face(MeshSection section, int id, Plane plane)
		{
			tripletId = id;
			Plane = plane;
			if (section != null)
				section.Triplets[id] = this;
		}
	}
	/// <summary>
	/// A face of a mesh with the plane it lies in.
	/// </summary>
	public class FacePlane
	{
		public MeshFace m_face;
		public Plane m_plane;
		public FacePlane(MeshFace face, Plane plane) { m_face = face; m_plane = plane; }
	}
	/// <summary>
	/// Vertices and planar faces, numbered, that become IFC faces or face sets.
	/// </summary>
	public class MeshSection
	{
		public Dictionary<int, Vertex> Vertices = new Dictionary<int, Vertex>();
		public Dictionary<int, Face> Triplets = new Dictionary<int, Face>();
		public List<Face> Faces { get { return Triplets.Values.ToList(); } }
		protected double mTolerance = 0.0001;
		public MeshSection() { }
		/// <summary>
		/// The vertices and faces of the mesh, each face in its own plane.
		/// </summary>
		public MeshSection(Mesh mesh, double tolerance)
		{
			mTolerance = tolerance;
			for (int i = 0; i < mesh.Vertices.Count; i++)
				Vertices[i] = new Vertex(i, mesh.Vertices[i]);
			foreach (MeshFace meshFace in mesh.Faces)
			{
				List<Vertex> corners = (meshFace.IsQuad ? new int[] { meshFace.A, meshFace.B, meshFace.C, meshFace.D } : new int[] { meshFace.A, meshFace.B, meshFace.C }).Select(x => Vertices[x]).ToList();
				Face face = new Face(this, Triplets.Count, new Plane(corners[0].Point, corners[1].Point, corners[2].Point));
				List<Edge> edges = new List<Edge>();
				for (int i = 0; i < corners.Count; i++)
					edges.Add(new Edge(face, corners[i], corners[(i + 1) % corners.Count]));
				face.Bounds.Add(new FaceLoop(face, corners, edges));
			}
		}
		/// <summary>
		/// The edges of the outer loops that no other face shares: the outline of the section.
		/// </summary>
		public List<Line> getLines()
		{
			Dictionary<string, List<Edge>> edges = new Dictionary<string, List<Edge>>();
			foreach (Face face in Faces)
			{
				foreach (Edge edge in face.Bounds.SelectMany(x => x.Edges))
				{
					if (!edges.TryGetValue(edge.Key, out List<Edge> list))
						edges[edge.Key] = list = new List<Edge>();
					list.Add(edge);
				}
			}
			return edges.Values.Where(x => x.Count == 1).Select(x => new Line(x[0].start.Point, x[0].end.Point)).ToList();
		}
		/// <summary>
		/// True when each edge is shared by two faces.
		/// </summary>
		public bool isClosed()
		{
			return Faces.Count > 0 && getLines().Count == 0;
		}
		/// <summary>
		/// Each face as an IFC face of poly loops, on points shared by the faces.
		/// </summary>
		public List<IfcFace> ToIfcFaces(DatabaseIfc db)
		{
			Dictionary<int, IfcCartesianPoint> points = new Dictionary<int, IfcCartesianPoint>();
			List<IfcFace> result = new List<IfcFace>();
			foreach (Face face in Faces)
			{
				List<IfcFaceBound> bounds = new List<IfcFaceBound>();
				for (int i = 0; i < face.Bounds.Count; i++)
				{
					List<IfcCartesianPoint> polygon = new List<IfcCartesianPoint>();
					foreach (int index in face.Bounds[i].Indices)
					{
						if (!points.TryGetValue(index, out IfcCartesianPoint point))
							points[index] = point = new IfcCartesianPoint(db, Vertices[index].Point);
						polygon.Add(point);
					}
					if (polygon.Count < 3)
						continue;
					IfcPolyLoop loop = new IfcPolyLoop(polygon);
					bounds.Add(i == 0 ? new IfcFaceOuterBound(loop, true) : new IfcFaceBound(loop, true));
				}
				if (bounds.Count > 0)
					result.Add(new IfcFace(bounds));
			}
			return result;
		}
		public List<IfcFace> generatePolygons(DatabaseIfc db) { return ToIfcFaces(db); }
		/// <summary>
		/// The faces as a polygonal face set; null when a face has inner loops or there are none.
		/// </summary>
		public IfcPolygonalFaceSet ToIfcPolygonalFaceSet(DatabaseIfc db, List<int> addedEntities)
		{
			if (Faces.Count == 0 || Faces.Any(x => x.Bounds.Count != 1))
				return null;
			List<int> order = Vertices.Keys.OrderBy(x => x).ToList();
			Dictionary<int, int> positions = new Dictionary<int, int>();
			for (int i = 0; i < order.Count; i++)
				positions[order[i]] = i + 1;
			IfcCartesianPointList3D points = new IfcCartesianPointList3D(db, order.Select(x => Vertices[x].Point));
			addedEntities.Add(points.StepId);
			List<IfcIndexedPolygonalFace> faces = new List<IfcIndexedPolygonalFace>();
			foreach (Face face in Faces)
			{
				IfcIndexedPolygonalFace polygonalFace = new IfcIndexedPolygonalFace(db, face.Bounds[0].Indices.Select(x => positions[x]));
				addedEntities.Add(polygonalFace.StepId);
				faces.Add(polygonalFace);
			}
			IfcPolygonalFaceSet faceSet = new IfcPolygonalFaceSet(points, faces) { Closed = isClosed() };
			addedEntities.Add(faceSet.StepId);
			return faceSet;
		}
		/// <summary>
		/// A closed shell of the faces when they close, else an open shell, in a shell based surface
		/// model or a faceted brep.
		/// </summary>
		public IfcGeometricRepresentationItem getTessellatedShell(DatabaseIfc db, List<int> addedEntities)
		{
			List<IfcFace> faces = ToIfcFaces(db);
			if (faces.Count == 0)
				return null;
			IfcGeometricRepresentationItem result = isClosed() ? (IfcGeometricRepresentationItem)new IfcFacetedBrep(new IfcClosedShell(faces)) : new IfcShellBasedSurfaceModel(new IfcOpenShell(faces));
			addedEntities.Add(result.StepId);
			return result;
		}
	}
	/// <summary>
	/// The planar faces of a face set or brep, numbered, with their vertices.
	/// </summary>
	public class BrepFaceMapper : MeshSection
	{
		public BrepFaceMapper() : base() { }
		/// <summary>
		/// The faces of the face set, their points numbered by step id.
		/// </summary>
		public BrepFaceMapper(IfcConnectedFaceSet faceSet)
		{
			mTolerance = faceSet.Database == null ? 0.0001 : faceSet.Database.Tolerance;
			foreach (IfcFace ifcFace in faceSet.CfsFaces)
			{
				Face face = new Face(this, Triplets.Count, Plane.Unset);
				foreach (IfcFaceBound bound in ifcFace.orderedBounds())
				{
					IfcPolyLoop polyLoop = bound.Bound as IfcPolyLoop;
					if (polyLoop == null)
						continue;
					List<Vertex> vertices = new List<Vertex>();
					foreach (IfcCartesianPoint point in polyLoop.Polygon)
					{
						if (!Vertices.TryGetValue(point.StepId, out Vertex vertex))
							Vertices[point.StepId] = vertex = new Vertex(point.StepId, point.Location);
						vertices.Add(vertex);
					}
					if (!bound.Orientation)
						vertices.Reverse();
					List<Edge> edges = new List<Edge>();
					for (int i = 0; i < vertices.Count; i++)
						edges.Add(new Edge(face, vertices[i], vertices[(i + 1) % vertices.Count]));
					face.Bounds.Add(new FaceLoop(face, vertices, edges));
				}
				if (face.Bounds.Count > 0 && face.Bounds[0].pts.Count >= 3)
					face.Plane = ArcCalculator.FitPlane(face.Bounds[0].pts, mTolerance);
			}
		}
	}
}
namespace ZenviNia.Geometry
{
	/// <summary>
	/// Walks edges as path points, reversed as set for the first and for the second path.
	/// </summary>
	public class FlagWrapperTrue
	{
		public bool UseFirst = true, UseSecond = true;
		public PathPoint WrapFirst(Edge edge) { return new PathPoint(edge, UseFirst); }
		public PathPoint WrapSecond(Edge edge) { return new PathPoint(edge, UseSecond); }
	}
}
