/*
 * Rebuilds the triangle mesh of one Brep face by repeatedly inserting split points on mesh edges
 * and retriangulating, then registers the resulting vertices in shared octree and dictionary
 * state; it also builds face sets from whole meshes. BuildTriangulatedMesh drives the loop:
 * CollectBoundaryEdges picks edges whose TryFindEdgePoint yields a split point, IsClearOfPoints
 * drops points too close to existing ones, and a FaceSolver with a TessellatedFaceBuilder
 * triangulates the accepted points on each pass. RetriangulateFace and RegisterEdge form a
 * per-triangle splitting path that keeps SharedEdge records in three dictionaries in step with the
 * faces it writes into the mesh. Every vertex index used by a mesh face must be a valid index into
 * the FaceVertex list handed to CollectBoundaryEdges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Geometry;
using Rhino.Geometry;
using Mesh = Rhino.Geometry.Mesh;
using Plane = Rhino.Geometry.Plane;
using Point2d = Rhino.Geometry.Point2d;
using Point3d = Rhino.Geometry.Point3d;
using Vector3d = Rhino.Geometry.Vector3d;
using TessellatedFaceBuilder = ZenviNia.Ifc.IfcTessellatedFaceSet.TessellatedFaceBuilder;


namespace ZenviNia.Ifc
{
	public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// Returns the mesh for face bf, or null when the quads of mOriginal cannot be split into
		/// triangles. The input is duplicated, so mOriginal is not changed, and counter and
		/// nodesNotFullyAttached are updated through AddVertex for each vertex of the result. The
		/// refinement loop runs only when the first CollectBoundaryEdges call returns edges;
		/// otherwise the triangulated copy is used as it is.
		/// </summary>
		private static Mesh BuildTriangulatedMesh(Mesh mOriginal, BrepFace bf, Plane pl, NodeOctree moctree, Dictionary<int, Vertex> dictFaceDefiningPoints, ref int counter, MeshSection meshSection, ref List<int> nodesNotFullyAttached, TessellatedFaceBuilder pMeshFaceSet, IfcRepresentationItem.GeometryOptions options, double max, TessellatedFaceBuilder.FaceVertex.Nature edgeNature)
		{
			double tol = options.Tolerance;
			double deviation = options.DeviationTolerance;
			Mesh m = mOriginal.DuplicateMesh();
			if (m.Faces.QuadCount > 0)
			{
				if (!m.Faces.ConvertQuadsToTriangles())
					return null;
			}
			// A face closed in U or V is measured in UV space from here on: bbox, pts and
			// split-point distances all use UV coordinates, so minLength is a UV length for such
			// faces.
			bool closedX = bf.IsClosed(0);
			bool closedY = bf.IsClosed(1);
			bool closed = closedX || closedY;
			List<TessellatedFaceBuilder.FaceVertex> aciTria = pMeshFaceSet.AllVertices.GetVertices();
			bool hasPlane = pl.IsValid;
			int id = -1;
			IEnumerable<TessellatedFaceBuilder.FaceVertex> orderedValues = aciTria.OrderBy(x => x.Index);
			List<TessellatedFaceBuilder.FaceVertex> edgePoints = new List<TessellatedFaceBuilder.FaceVertex>();
			BoundingBox bbox = BoundingBox.Empty;
			Mesh mm = new Mesh();
			foreach (TessellatedFaceBuilder.FaceVertex aci in orderedValues)
			{
				// After ordering by Index, only the first vertex of each Index value is kept. This
				// removes duplicates, so edgePoints and the vertices of mm stay in the same order
				// with the same indices. CollectBoundaryEdges depends on that match.
				if (aci.Index != id)
				{
					edgePoints.Add(aci);
					mm.Vertices.Add(aci.Point);
					if (closed)
						bbox.Union(aci.UVPoint());
					else
						bbox.Union(aci.Point);
					id = aci.Index;
				}
			}
			List<TessellatedFaceBuilder.FaceVertex> edgePointsNormal = pMeshFaceSet.OuterBoundary.GetVertices();
			List<Point3d> pts = new List<Point3d>();
			List<IfcRepresentationItem.LoopPoint> newOpenings = new List<IfcRepresentationItem.LoopPoint>();
			// Minimum spacing between points: the smaller UV side of bbox for closed faces,
			// otherwise the 3D diagonal, divided by 30, but never below 10 times the deviation
			// tolerance. Example: open face, diagonal 600, deviation 0.01 gives max(0.1, 20) = 20.
			double minLength = Math.Max(10 * deviation, (closed ? Math.Min(bbox.Diagonal.X, bbox.Diagonal.Y) : bbox.Diagonal.Length) / 30);
			// mm holds the deduplicated vertices in Index order, so vertex i of mm matches
			// edgePoints[i]; the result decides whether refinement runs at all.
			List<SharedEdge> toBeDoneEdges = CollectBoundaryEdges(mm, bf, hasPlane, 1, edgePoints, options, max);
			bool insertNewPoints = toBeDoneEdges.Count > 0;
			Mesh newMesh = m;
			if (insertNewPoints)
			{
				Mesh previous = m;
				int iterations = 1;
				// Keys of edges whose split point was accepted in any pass, so one edge is never
				// accepted twice across passes.
				HashSet<string> addedEdges = new HashSet<string>();
				TessellatedFaceBuilder.FaceSolver meshPointOctree = new TessellatedFaceBuilder.FaceSolver(edgePointsNormal, tol);

				// Starting prev at the last vertex makes the first step the closing side of the
				// loop, so every side of the outer boundary is covered.
				TessellatedFaceBuilder.FaceVertex prev = edgePointsNormal.Last();
				foreach (TessellatedFaceBuilder.FaceVertex aci in edgePointsNormal)
				{
					pts.Add(closed ? aci.UVPoint() : aci.Point);
					if (!closed)
					{
						// Open faces get extra points along each long boundary side, so split
						// points close to the middle of a side are rejected too. Example: side
						// length 25 with minLength 10 gives iter 3, adding points at 1/3 and 2/3
						// of the side.
						int iter = (int)Math.Ceiling(aci.Point.DistanceTo(prev.Point) / minLength);
						if (iter > 1)
						{
							Vector3d step = aci.Point - prev.Point;
							step /= iter;

							for (int k = 1; k < iter; k++)
							{
								Point3d intermediate = prev.Point + k * step;
								pts.Add(intermediate);
							}
						}
					}
					prev = aci;
				}


				// Reset so that inside the loop it means that the current pass accepted at least
				// one split point.
				insertNewPoints = false;
				while (true)
				{
					// Reset to the vertex count of mm on each pass and passed by ref to AddPoints.
					int si = mm.Vertices.Count;
					// This snapshot of the last pass's mesh (the input's copy before the first pass)
					// is taken before the mesh is rebuilt, so the code can go back to it when a pass
					// accepts no split or triangulation gives no faces.
					previous = newMesh.DuplicateMesh();
					// Each pass starts again from mm's vertices; vertices appended by earlier
					// passes are not carried over from the last mesh.
					newMesh = mm.DuplicateMesh();
					// edgePointsBackup grows in step with newMesh.Vertices, so the next
					// CollectBoundaryEdges call can index it by vertex number.
					List<TessellatedFaceBuilder.FaceVertex> edgePointsBackup = new List<TessellatedFaceBuilder.FaceVertex>(edgePoints);
					// The divisor grows with the pass number, so spacing shrinks: 15 on pass 1, 20
					// on pass 2, 25 on pass 3 and 30 from pass 4 on. Example: diagonal 300 with a
					// tiny deviation gives 20, 15, 12, then 10.
					minLength = Math.Max(10 * deviation, (closed ? Math.Min(bbox.Diagonal.X, bbox.Diagonal.Y) : bbox.Diagonal.Length) / Math.Min(30, 10 + iterations * 5));
					// A fresh solver holding the outer boundary is built each pass; newOpenings
					// keeps every split point accepted so far, so each AddPoints call receives all
					// of them.
					meshPointOctree = new TessellatedFaceBuilder.FaceSolver(edgePointsNormal, tol);
					foreach (SharedEdge td in toBeDoneEdges)
					{
						// On closed faces the distance test uses the UV split point with z set to
						// 0, to match the points that UVPoint() put into pts.
						Point3d p = closed ? new Point3d(td.SplitUv.X, td.SplitUv.Y, 0) : td.SplitPoint;
						// The order of the && matters: the key is recorded only when the point is
						// clear, so an edge rejected as too close can still be accepted in a later
						// pass once minLength is smaller.
						if (IsClearOfPoints(p, pts, minLength) && addedEdges.Add(td.Key))
						{
							insertNewPoints = true;
							IfcRepresentationItem.LoopPoint s = new IfcRepresentationItem.LoopPoint(td.SplitPoint);
							s.Point2D = td.SplitUv;
							s.PointNature = edgeNature;
							newOpenings.Add(s);
						}
					}
					if (!insertNewPoints)
					{
						// On the first pass nothing has been rebuilt yet, so the triangulated
						// input copy m is kept; on later passes the last good mesh is kept.
						newMesh = iterations != 1 ? previous : m;
						break;
					}
					TessellatedFaceBuilder dummyFaceSet = new TessellatedFaceBuilder();
					insertNewPoints = false;
					List<TessellatedFaceBuilder.FaceVertex> addedPoints = meshPointOctree.AddPoints(newOpenings, edgeNature, minLength, minLength, tol, ref si);
					if (addedPoints.Count > 0)
					{
						foreach (TessellatedFaceBuilder.FaceVertex aci in addedPoints)
						{
							// The 3D position is taken from the surface at the solver's UV, so the
							// new vertex lies on bf.
							aci.Point = bf.PointAt(aci.UV.X, aci.UV.Y);
							newMesh.Vertices.Add(aci.Point);
							edgePointsBackup.Add(aci);
							pts.Add(closed ? aci.UVPoint() : aci.Point);
						}
					}
					// The returned index triples are used directly as vertex indices of newMesh.
					List<Tuple<int, int, int>> meshFaceInfo = dummyFaceSet.Triangulate(meshPointOctree, options.Tolerance);
					if (dummyFaceSet.Failed)
					{
						newMesh = previous;
						break;
					}
					if (meshFaceInfo.Count == 0)
					{
						newMesh = previous;
						break;
					}
					// Faces are replaced wholesale while the vertex list built above stays.
					newMesh.Faces.Clear();
					foreach (Tuple<int, int, int> tuple in meshFaceInfo)
						newMesh.Faces.AddFace(tuple.Item1, tuple.Item2, tuple.Item3);
					++iterations;
					// Pass limit: closed faces stop after 3 rebuilt passes, open faces after 20,
					// keeping the last triangulation.
					if (iterations > (closed ? 3 : 20))
						break;
					toBeDoneEdges = CollectBoundaryEdges(newMesh, bf, hasPlane, iterations, edgePointsBackup, options, max);
				}
			}
			// Every final vertex goes to AddVertex, which shares moctree, dictFaceDefiningPoints
			// and counter with other calls.
			foreach (Point3d v in newMesh.Vertices.ToPoint3dArray())
				AddVertex(v, moctree, dictFaceDefiningPoints, meshSection, ref nodesNotFullyAttached, ref counter);
			// Quads are tried only for GeometryToIfcOptions with TriangulateAllFaces off; merging
			// works on a copy, so a failed or invalid merge leaves the triangle mesh to be
			// returned.
			if (options is IfcRepresentationItem.GeometryToIfcOptions giOptions && !giOptions.TriangulateAllFaces)
			{
				Mesh test = newMesh.DuplicateMesh();
				if (test.Faces.ConvertTrianglesToQuads(options.AngleTolerance, 0.875) && test.IsValid)
					return test;
			}
			return newMesh;
		}
		/// <summary>
		/// Lists the edges of m whose VertexIndexB is not negative and for which TryFindEdgePoint
		/// succeeds. Face vertex indices index edgePoints directly, so edgePoints must cover every
		/// vertex index the faces use. The deviation parameter receives the caller's max value.
		/// </summary>
		private static List<SharedEdge> CollectBoundaryEdges(Mesh m, BrepFace bf, bool hasPlane, int iterations, List<TessellatedFaceBuilder.FaceVertex> edgePoints, IfcRepresentationItem.GeometryOptions options, double deviation)
		{
			List<SharedEdge> toBeDoneEdges = new List<SharedEdge>();
			Dictionary<string, SharedEdge> dictAllEdges = new Dictionary<string, SharedEdge>();
			SharedEdge edge = null;
			HashSet<string> finishedEdges = new HashSet<string>();
			for (int i = 0; i < m.Faces.Count; i++)
			{
				MeshFace mf = m.Faces[i];
				int a = mf.A;
				int b = mf.B;
				int c = mf.C;
				TessellatedFaceBuilder.FaceVertex maci = edgePoints[a];
				TessellatedFaceBuilder.FaceVertex mbci = edgePoints[b];
				TessellatedFaceBuilder.FaceVertex mcci = edgePoints[c];
				// The first face to reach an edge key creates the edge with its face index; a
				// later face with the same key records itself through SetFaceIndex(-1, i).
				string triA = SharedEdge.MakeKey(a, b);
				if (dictAllEdges.TryGetValue(triA, out edge))
					edge.SetFaceIndex(-1, i);
				else
				{
					edge = new SharedEdge(maci, mbci, i, -1);
					dictAllEdges.Add(edge.Key, edge);
					finishedEdges.Add(edge.Key);
				}
				triA = SharedEdge.MakeKey(b, c);
				if (dictAllEdges.TryGetValue(triA, out edge))
					edge.SetFaceIndex(-1, i);
				else
				{
					edge = new SharedEdge(mbci, mcci, i, -1);
					dictAllEdges.Add(edge.Key, edge);
					finishedEdges.Add(edge.Key);
				}
				triA = SharedEdge.MakeKey(c, a);
				if (dictAllEdges.TryGetValue(triA, out edge))
					edge.SetFaceIndex(-1, i);
				else
				{
					edge = new SharedEdge(mcci, maci, i, -1);
					dictAllEdges.Add(edge.Key, edge);
					finishedEdges.Add(edge.Key);
				}
			}
			HashSet<string> edgesDefiningBoundary = new HashSet<string>();
			List<SharedEdge> edgesWithUnitFaceCount = new List<SharedEdge>();
			// Edges are split into two groups by the sign of VertexIndexB; only the non-negative
			// group is tested for split points.
			foreach (SharedEdge e in dictAllEdges.Values)
			{
				if (e.VertexIndexB < 0)
					edgesDefiningBoundary.Add(e.Key);
				else
					edgesWithUnitFaceCount.Add(e);
			}

			foreach (SharedEdge e in edgesWithUnitFaceCount)
			{
				// Edges for which TryFindEdgePoint returns false get no split point and are left
				// out.
				if (edgesDefiningBoundary.Contains(e.Key) || !e.TryFindEdgePoint(bf, hasPlane, iterations, m, dictAllEdges, options, deviation))
					continue;
				toBeDoneEdges.Add(e);
			}
			return toBeDoneEdges;
		}
		/// <summary>
		/// Returns false as soon as a point lies strictly closer than minDistance and true for an
		/// empty list; a point at exactly minDistance counts as clear. The scan is linear in
		/// points, which grows with every pass.
		/// </summary>
		private static bool IsClearOfPoints(Point3d pt, List<Point3d> points, double minDistance)
		{
			foreach (Point3d item in points)
			{
				if (item.DistanceTo(pt) < minDistance)
					return false;
			}
			return true;
		}
		/// <summary>
		/// Splits triangle i of m at the split points on its edges, writing the first new triangle
		/// over face i, appending the rest and registering their edges. Returns the edges created
		/// or touched for this face, or null when from the fourth pass on a new face deviates; the
		/// mesh is changed in both cases. All three edge keys must be in oldEdges, or the indexer
		/// throws.
		/// </summary>
		private static Dictionary<string, SharedEdge> RetriangulateFace(Mesh m, int i, double tol, double deviation, HashSet<string> addedEdges, Dictionary<string, SharedEdge> oldEdges, Dictionary<string, SharedEdge> newEdges, int iterations)
		{
			MeshFace meshFace = m.Faces[i];
			int vertexA = meshFace.A;
			int vertexB = meshFace.B;
			int vertexC = meshFace.C;
			string keyAB = SharedEdge.MakeKey(vertexA, vertexB);
			string keyBC = SharedEdge.MakeKey(vertexB, vertexC);
			string keyCA = SharedEdge.MakeKey(vertexC, vertexA);
			SharedEdge edgeAB = oldEdges[keyAB];
			SharedEdge edgeBC = oldEdges[keyBC];
			SharedEdge edgeCA = oldEdges[keyCA];
			// Face i is detached from its edges and their split halves before the new faces
			// register themselves again through RegisterEdge.
			edgeAB.SetFaceIndex(i, -1);
			edgeBC.SetFaceIndex(i, -1);
			edgeCA.SetFaceIndex(i, -1);
			int splitCount = (edgeAB.SplitIndex >= 0 ? 1 : 0) + (edgeBC.SplitIndex >= 0 ? 1 : 0) + (edgeCA.SplitIndex >= 0 ? 1 : 0);
			if (edgeAB.SplitFirst != null)
				edgeAB.SplitFirst.SetFaceIndex(i, -1);
			if (edgeAB.SplitSecond != null)
				edgeAB.SplitSecond.SetFaceIndex(i, -1);
			if (edgeBC.SplitFirst != null)
				edgeBC.SplitFirst.SetFaceIndex(i, -1);
			if (edgeBC.SplitSecond != null)
				edgeBC.SplitSecond.SetFaceIndex(i, -1);
			if (edgeCA.SplitFirst != null)
				edgeCA.SplitFirst.SetFaceIndex(i, -1);
			if (edgeCA.SplitSecond != null)
				edgeCA.SplitSecond.SetFaceIndex(i, -1);
			// Maps vertex index to 3D point and to UV for every corner and split point, read later
			// by RegisterEdge and IsFaceNormalDeviating; FaceIdA and FaceIdB serve as vertex
			// indices here.
			Dictionary<int, Point3d> dictp3d = new Dictionary<int, Point3d>();
			dictp3d[edgeAB.FaceIdA] = edgeAB.PointA;
			dictp3d[edgeAB.FaceIdB] = edgeAB.PointB;
			dictp3d[edgeBC.FaceIdA] = edgeBC.PointA;
			dictp3d[edgeBC.FaceIdB] = edgeBC.PointB;
			dictp3d[edgeCA.FaceIdA] = edgeCA.PointA;
			dictp3d[edgeCA.FaceIdB] = edgeCA.PointB;
			Dictionary<int, Point2d> dictp2d = new Dictionary<int, Point2d>();
			dictp2d[edgeAB.FaceIdA] = edgeAB.UvA;
			dictp2d[edgeAB.FaceIdB] = edgeAB.UvB;
			dictp2d[edgeBC.FaceIdA] = edgeBC.UvA;
			dictp2d[edgeBC.FaceIdB] = edgeBC.UvB;
			dictp2d[edgeCA.FaceIdA] = edgeCA.UvA;
			dictp2d[edgeCA.FaceIdB] = edgeCA.UvB;
			if (edgeAB.SplitIndex >= 0)
			{
				dictp3d[edgeAB.SplitIndex] = edgeAB.SplitPoint;
				dictp2d[edgeAB.SplitIndex] = edgeAB.SplitUv;
			}
			if (edgeBC.SplitIndex >= 0)
			{
				dictp3d[edgeBC.SplitIndex] = edgeBC.SplitPoint;
				dictp2d[edgeBC.SplitIndex] = edgeBC.SplitUv;
			}
			if (edgeCA.SplitIndex >= 0)
			{
				dictp3d[edgeCA.SplitIndex] = edgeCA.SplitPoint;
				dictp2d[edgeCA.SplitIndex] = edgeCA.SplitUv;
			}

			// Each corner's point comes from whichever end of its edge carries that vertex index,
			// since an edge may be stored in either direction.
			Point3d pointA = edgeAB.PointA;
			Point3d pointB = edgeBC.PointA;
			Point3d pointC = edgeCA.PointA;
			if (vertexA == edgeAB.FaceIdB)
				pointA = edgeAB.PointB;
			if (vertexB == edgeBC.FaceIdB)
				pointB = edgeBC.PointB;
			if (vertexC == edgeCA.FaceIdB)
				pointC = edgeCA.PointB;
			// Plane through the three original corners, used for the planar triangulation and the
			// deviation check.
			Plane pl = new Plane(pointA, pointB, pointC);
			List<MeshFace> newMeshFaces = new List<MeshFace>();
			// One split: the split point is joined to the opposite corner. Example: AB split at S
			// gives (A,S,C) and (S,B,C).
			if (splitCount == 1)
			{
				if (edgeAB.SplitIndex >= 0)
				{
					newMeshFaces.Add(new MeshFace(vertexA, edgeAB.SplitIndex, vertexC));
					newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, vertexB, vertexC));
				}
				else if (edgeBC.SplitIndex >= 0)
				{
					newMeshFaces.Add(new MeshFace(vertexA, vertexB, edgeBC.SplitIndex));
					newMeshFaces.Add(new MeshFace(vertexA, edgeBC.SplitIndex, vertexC));
				}
				else
				{
					newMeshFaces.Add(new MeshFace(vertexA, vertexB, edgeCA.SplitIndex));
					newMeshFaces.Add(new MeshFace(edgeCA.SplitIndex, vertexB, vertexC));
				}
			}
			else if (splitCount == 2)
			{
				// Two splits: the corner shared by both split edges is cut off as a triangle, and
				// the quad left over is divided along its shorter diagonal. Example: with AB and
				// BC split, the quad is A,Sab,Sbc,C; if Sab to C is shorter than Sbc to A, the
				// diagonal runs from Sab to C.
				if (edgeAB.SplitIndex >= 0)
				{
					if (edgeBC.SplitIndex >= 0)
					{
						newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, vertexB, edgeBC.SplitIndex));
						double dist00 = edgeAB.SplitPoint.DistanceTo(pointC);
						double dist11 = edgeBC.SplitPoint.DistanceTo(pointA);
						if (dist00 < dist11)
						{
							newMeshFaces.Add(new MeshFace(vertexA, edgeAB.SplitIndex, vertexC));
							newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, edgeBC.SplitIndex, vertexC));
						}
						else
						{
							newMeshFaces.Add(new MeshFace(vertexA, edgeAB.SplitIndex, edgeBC.SplitIndex));
							newMeshFaces.Add(new MeshFace(vertexA, edgeBC.SplitIndex, vertexC));
						}
					}
					else
					{
						newMeshFaces.Add(new MeshFace(vertexA, edgeAB.SplitIndex, edgeCA.SplitIndex));
						double dist00 = edgeAB.SplitPoint.DistanceTo(pointC);
						double dist11 = edgeCA.SplitPoint.DistanceTo(pointB);
						if (dist00 < dist11)
						{
							newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, vertexB, vertexC));
							newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, vertexC, edgeCA.SplitIndex));
						}
						else
						{
							newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, vertexB, edgeCA.SplitIndex));
							newMeshFaces.Add(new MeshFace(vertexB, vertexC, edgeCA.SplitIndex));
						}
					}
				}
				else
				{
					newMeshFaces.Add(new MeshFace(edgeCA.SplitIndex, edgeBC.SplitIndex, vertexC));
					double dist00 = edgeCA.SplitPoint.DistanceTo(pointB);
					double dist11 = edgeBC.SplitPoint.DistanceTo(pointA);
					if (dist00 < dist11)
					{
						newMeshFaces.Add(new MeshFace(vertexA, vertexB, edgeCA.SplitIndex));
						newMeshFaces.Add(new MeshFace(edgeCA.SplitIndex, vertexB, edgeBC.SplitIndex));
					}
					else
					{
						newMeshFaces.Add(new MeshFace(vertexA, vertexB, edgeBC.SplitIndex));
						newMeshFaces.Add(new MeshFace(vertexA, edgeBC.SplitIndex, edgeCA.SplitIndex));
					}
				}
			}
			else
			{
				// Remaining case: the corners and any split points are mapped into the plane's 2D
				// space in boundary order A, AB, B, BC, C, CA and triangulated there.
				List<TessellatedFaceBuilder.FaceVertex> planePoints = new List<TessellatedFaceBuilder.FaceVertex>();
				pl.RemapToPlaneSpace(pointA, out Point3d test);
				planePoints.Add(new TessellatedFaceBuilder.FaceVertex(vertexA, new Point2d(test.X, test.Y)));
				if (edgeAB.SplitIndex >= 0)
				{
					pl.RemapToPlaneSpace(edgeAB.SplitPoint, out test);
					planePoints.Add(new TessellatedFaceBuilder.FaceVertex(edgeAB.SplitIndex, new Point2d(test.X, test.Y)));
				}
				pl.RemapToPlaneSpace(pointB, out test);
				planePoints.Add(new TessellatedFaceBuilder.FaceVertex(vertexB, new Point2d(test.X, test.Y)));
				if (edgeBC.SplitIndex >= 0)
				{
					pl.RemapToPlaneSpace(edgeBC.SplitPoint, out test);
					planePoints.Add(new TessellatedFaceBuilder.FaceVertex(edgeBC.SplitIndex, new Point2d(test.X, test.Y)));
				}
				pl.RemapToPlaneSpace(pointC, out test);
				planePoints.Add(new TessellatedFaceBuilder.FaceVertex(vertexC, new Point2d(test.X, test.Y)));
				if (edgeCA.SplitIndex >= 0)
				{
					pl.RemapToPlaneSpace(edgeCA.SplitPoint, out test);
					planePoints.Add(new TessellatedFaceBuilder.FaceVertex(edgeCA.SplitIndex, new Point2d(test.X, test.Y)));
				}


				TessellatedFaceBuilder tm = new TessellatedFaceBuilder();
				TessellatedFaceBuilder.FaceSolver grid = new TessellatedFaceBuilder.FaceSolver(planePoints, tol);
				List<Tuple<int, int, int>> si = tm.Triangulate(grid, tol);
				bool hasSomething = false;
				// The four-triangle pattern is used when the triangulator sets Failed, or when any
				// triangle it returns shares an edge with the original triangle.
				if (tm.Failed)
					hasSomething = true;
				if (!hasSomething)
				{
					foreach (Tuple<int, int, int> d in si)
					{
						if (edgeAB.SharesEdge(d))
						{
							hasSomething = true;
							break;
						}
						if (edgeBC.SharesEdge(d))
						{
							hasSomething = true;
							break;
						}
						if (edgeCA.SharesEdge(d))
						{
							hasSomething = true;
							break;
						}
					}
				}

				// The fallback pattern uses all three split indices: one triangle at each corner
				// plus the middle triangle.
				if (hasSomething)
				{
					newMeshFaces.Add(new MeshFace(vertexA, edgeAB.SplitIndex, edgeCA.SplitIndex));
					newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, vertexB, edgeBC.SplitIndex));
					newMeshFaces.Add(new MeshFace(edgeCA.SplitIndex, edgeBC.SplitIndex, vertexC));
					newMeshFaces.Add(new MeshFace(edgeAB.SplitIndex, edgeBC.SplitIndex, edgeCA.SplitIndex));
				}
				else
				{
					foreach (Tuple<int, int, int> ic in si)
						newMeshFaces.Add(new MeshFace(ic.Item1, ic.Item2, ic.Item3));
				}
			}

			bool add = true;
			// The deviation check runs only from the fourth pass on. It checks each new face with
			// IsFaceNormalDeviating against the plane of the original triangle.
			if (iterations >= 4)
			{
				foreach (MeshFace mf in newMeshFaces)
				{
					if (IsFaceNormalDeviating(mf, pl, deviation, dictp3d))
					{
						add = false;
						break;
					}
				}
			}
			Dictionary<string, SharedEdge> newEdges2 = new Dictionary<string, SharedEdge>();
			// Reusing index i for the first face keeps face indices already stored on other edges
			// valid; further faces take the next free indices.
			MeshFace me = newMeshFaces[0];
			m.Faces.SetFace(i, me);
			RegisterEdge(me.A, me.B, i, -1, dictp3d, dictp2d, addedEdges, newEdges2, newEdges, oldEdges);
			RegisterEdge(me.B, me.C, i, -1, dictp3d, dictp2d, addedEdges, newEdges2, newEdges, oldEdges);
			RegisterEdge(me.C, me.A, i, -1, dictp3d, dictp2d, addedEdges, newEdges2, newEdges, oldEdges);
			foreach (MeshFace mf in newMeshFaces.Skip(1))
			{
				// Read before AddFace, so it is the index the appended face receives.
				int faceIndex = m.Faces.Count;
				m.Faces.AddFace(mf);
				RegisterEdge(mf.A, mf.B, faceIndex, -1, dictp3d, dictp2d, addedEdges, newEdges2, newEdges, oldEdges);
				RegisterEdge(mf.B, mf.C, faceIndex, -1, dictp3d, dictp2d, addedEdges, newEdges2, newEdges, oldEdges);
				RegisterEdge(mf.C, mf.A, faceIndex, -1, dictp3d, dictp2d, addedEdges, newEdges2, newEdges, oldEdges);
			}
			if (!add)
				return null;
			return newEdges2;
		}
		/// <summary>
		/// Links edge vertexA–vertexB to faceIndex. An edge already in edgeStore1 only gets the
		/// face index; one found in oldEdges is put into edgeStore2, and into edgeStore1 unless its
		/// key is in addedEdges; otherwise a new edge is built from dictp3d and dictp2d, which must
		/// hold both vertices, and stored in all three dictionaries.
		/// </summary>
		private static void RegisterEdge(int vertexA, int vertexB, int faceIndex, int otherFaceIndex, Dictionary<int, Point3d> dictp3d, Dictionary<int, Point2d> dictp2d, HashSet<string> addedEdges, Dictionary<string, SharedEdge> edgeStore1, Dictionary<string, SharedEdge> edgeStore2, Dictionary<string, SharedEdge> oldEdges)
		{
			string key = SharedEdge.MakeKey(vertexA, vertexB);
			if (edgeStore1.TryGetValue(key, out SharedEdge edge))
			{
				edge.SetFaceIndex(otherFaceIndex, faceIndex);
				return;
			}
			if (oldEdges.TryGetValue(key, out edge))
			{
				edgeStore2[key] = edge;
				edge.SetFaceIndex(otherFaceIndex, faceIndex);
				if (!addedEdges.Contains(key))
					edgeStore1[key] = edge;
				return;
			}
			Point3d pointA = dictp3d[vertexA];
			Point3d pointB = dictp3d[vertexB];
			Point2d uvA = dictp2d[vertexA];
			Point2d uvB = dictp2d[vertexB];
			edge = new SharedEdge(vertexA, pointA, uvA, vertexB, pointB, uvB, -1, -1);
			edge.SetFaceIndex(-1, faceIndex);
			oldEdges[key] = edge;
			edgeStore1[key] = edge;
			edgeStore2[key] = edge;
		}
	}

	public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// Appends the faces that IfcFace.FacesOfMesh builds from mesh p to CfsFaces.
		/// </summary>
		internal IfcConnectedFaceSet(DatabaseIfc m, Mesh p) : base(m)
		{
			CfsFaces.AddRange(IfcFace.FacesOfMesh(m, p));
		}
		/// <summary>
		/// Builds the same faces from p as the constructor above.
		/// </summary>
		internal IfcConnectedFaceSet(DatabaseIfc m, Mesh p, IfcRepresentationItem.GeometryToIfcOptions options) : base(m)
		{
			CfsFaces.AddRange(IfcFace.FacesOfMesh(m, p));
		}
	}
}
