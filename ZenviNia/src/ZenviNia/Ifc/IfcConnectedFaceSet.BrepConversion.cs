/*
 * Converts Rhino Brep geometry into IFC face entities and prepares face data for later meshing.
 * Breps can become advanced faces bounded by shared vertex points and edge curves, or faceted
 * faces bounded by poly loops. A preparation step splits kinks and curved edges and rejects breps
 * with any non-planar face. The mesh-data builder merges nearby vertices, traces the planar faces
 * first and then tessellates the remaining faces. Bounding boxes can be computed exactly or from a
 * sample of faces.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rhino.Geometry;
using ZenviNia.STEP;
using System.Linq;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
	public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// A single-face brep is chained edge by edge from its adjacent edges. Other breps use
		/// vertex points merged within tolerance and edge curves keyed by brep edge index, which
		/// each face's loop trims then look up. The vertices octree stores each IfcVertexPoint's
		/// StepId as its node index, so db[node.Index] always resolves back to that vertex point.
		/// </summary>
		internal static List<IfcFace> CreateFacesFromBrep(DatabaseIfc db, Brep brep, IfcRepresentationItem.GeometryToIfcOptions options)
		{
			double tol = options.Tolerance;
			IfcRepresentationItem.GeometryToIfcOptions brepOptions = new IfcRepresentationItem.GeometryToIfcOptions(options);
			ZenviNia.Geometry.NodeOctree vertices = new ZenviNia.Geometry.NodeOctree(tol);
			ZenviNia.Geometry.NodeOctree edgeOctree = new ZenviNia.Geometry.NodeOctree(tol);
			List<IfcFace> list = new List<IfcFace>();
			if (brep.Faces.Count == 1)
			{
				BrepFace bf = brep.Faces[0];
				List<Curve> edges = bf.AdjacentEdges().ToList().ConvertAll<Curve>(xx => brep.Edges[xx]);
				List<IfcOrientedEdge> ifcEdges = new List<IfcOrientedEdge>();
				Point3d prevpt = Point3d.Unset;
				for (int i = 0; i < edges.Count; i++)
				{
					Curve x = edges[i];
					bool sense = true;
					if (i == 0)
					{
						Curve n = edges[1], p = edges[edges.Count - 1];
						Point3d xs = x.PointAtStart, xe = x.PointAtEnd, ps = p.PointAtStart, pe = p.PointAtEnd;
						// The first edge is oriented forward when its start point is nearer the
						// last edge (either end) than its end point is. For example, if the last
						// edge ends at (0,0,0) and this edge runs from (0,0,0) to (1,0,0), the
						// distances are 0 and 1, so sense is true.
						sense = Math.Min(xs.DistanceTo(ps), xs.DistanceTo(pe)) < Math.Min(xe.DistanceTo(ps), xe.DistanceTo(pe));
					}
					else
						sense = x.PointAtStart.DistanceTo(prevpt) < x.PointAtEnd.DistanceTo(prevpt);
					// Remember the end reached after walking this edge in its chosen direction, so
					// the next edge can be oriented against it.
					prevpt = sense ? x.PointAtEnd : x.PointAtStart;
					// Both octrees are passed on every call, so all edges of the face are built
					// against the same vertex and edge lookups.
					IfcOrientedEdge oe = new IfcOrientedEdge(IfcEdgeCurve.construct(db, x, vertices, sense, tol, brepOptions.AngleTolerance, edgeOctree) as IfcEdge);
					ifcEdges.Add(oe);
				}
				IfcFaceOuterBound ob = new IfcFaceOuterBound(new IfcEdgeLoop(ifcEdges));
				IfcSurface sur = IfcSurface.construct(db, bf, brepOptions, new List<int>());
				// The face's same-sense flag is the inverse of the Rhino face's reversed
				// orientation.
				IfcAdvancedFace face = new IfcAdvancedFace(ob, sur, !bf.OrientationIsReversed);
				list.Add(face);
				return list;
			}
			// Seed the octree with the brep's vertices; a point within tol of one already added
			// reuses that vertex point rather than creating a second one.
			Point3d[] pts = brep.DuplicateVertices();
			List<IfcVertexPoint> vps = new List<IfcVertexPoint>();
			foreach (Point3d pt in pts)
			{
				if (vertices.Find(pt) == null)
				{
					IfcVertexPoint vp = new IfcVertexPoint(db, pt);
					vps.Add(vp);
					vertices.Add(vp.StepId, pt);
				}
			}
			// Keys are brep edge indices in the general case. When the brep has one 3D curve, a
			// polycurve is keyed by each segment's end-vertex StepId and any other curve by 0.
			Dictionary<int, IfcEdgeCurve> edges1 = new Dictionary<int, IfcEdgeCurve>();
			IfcRepresentationItem.ConvertCurveOptions edgeoptions1 = new IfcRepresentationItem.ConvertCurveOptions(brepOptions);
			// Edge curves keep the source curve and may not be reversed. Direction is carried
			// instead by each IfcOrientedEdge, taken from its trim.
			edgeoptions1.KeepOriginal = true;
			edgeoptions1.AllowReversal = false;
			if (brep.Curves3D.Count == 1)
			{
				Curve c = brep.Curves3D[0];
				if (c is PolyCurve pc)
				{
					ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = vertices.Find(pc.PointAtStart);
					if (node == null)
					{
						IfcVertexPoint vp = new IfcVertexPoint(db, pc.PointAtStart);
						vps.Add(vp);
						node = vertices.Add(vp.StepId, pc.PointAtStart);
					}
					// Walk the polycurve segments and link each segment's end vertex to the
					// previous one, so consecutive edges share a vertex point.
					IfcVertexPoint cur = db[node.Index] as IfcVertexPoint;
					for (int i = 0; i < pc.SegmentCount; i++)
					{
						Curve x1 = pc.SegmentCurve(i);
						node = vertices.Find(x1.PointAtEnd);
						if (node == null)
						{
							IfcVertexPoint vp = new IfcVertexPoint(db, x1.PointAtEnd);
							vps.Add(vp);
							node = vertices.Add(vp.StepId, x1.PointAtEnd);
						}
						IfcVertexPoint nxt = db[node.Index] as IfcVertexPoint;
						edges1[nxt.StepId] = new IfcEdgeCurve(cur, nxt, c, edgeoptions1);
						cur = nxt;
					}
				}
				else
				{
					IfcVertexPoint start = null, end = null;
					ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = vertices.Find(c.PointAtStart);
					if (node == null)
					{
						start = new IfcVertexPoint(db, c.PointAtStart);
						vps.Add(start);
						node = vertices.Add(start.StepId, c.PointAtStart);
					}
					else
						start = db[node.Index] as IfcVertexPoint;
					node = vertices.Find(c.PointAtEnd);
					if (node == null)
					{
						end = new IfcVertexPoint(db, c.PointAtEnd);
						vps.Add(end);
						node = vertices.Add(end.StepId, c.PointAtEnd);
					}
					else
						end = db[node.Index] as IfcVertexPoint;
					edges1[0] = new IfcEdgeCurve(start, end, c, edgeoptions1);
				}
			}
			else
			{
				foreach (BrepEdge edge in brep.Edges)
				{
					Curve c = edge;
					// Edges with no curve or shorter than tol get no entry, so any trim that uses
					// them is silently left out of its face loop.
					if (c == null || c.GetLength() < tol)
						continue;
					ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> vs = vertices.Find(c.PointAtStart), ve = vertices.Find(c.PointAtEnd);
					if(vs == null)
					{
						IfcVertexPoint vp = new IfcVertexPoint(db, c.PointAtStart);
						vs = vertices.Add(vp.StepId, c.PointAtStart);
					}
					if(ve == null)
					{
						IfcVertexPoint vp = new IfcVertexPoint(db, c.PointAtEnd);
						ve = vertices.Add(vp.StepId, c.PointAtEnd);
					}
					IfcVertexPoint start = db[vs.Index] as IfcVertexPoint, end = db[ve.Index] as IfcVertexPoint;
					// An edge whose own tolerance is tighter than tol (but above 1e-8) is
					// converted with that tolerance. For example, tol 0.001 with an edge tolerance
					// of 0.0001 uses 0.0001. The value is reset straight afterwards, because the
					// options object is shared by all edges.
					if (edge.Tolerance > 1e-8 && edge.Tolerance < tol)
						edgeoptions1.Tolerance = edge.Tolerance;
					edges1[edge.EdgeIndex] = new IfcEdgeCurve(start, end, c, edgeoptions1);
					edgeoptions1.Tolerance = tol;
				}
			}
			// Faces without an outer loop, or whose outer-loop trims match no converted edge,
			// produce no IFC face.
			foreach (BrepFace bf in brep.Faces)
			{
				BrepLoop bl = bf.OuterLoop;
				if (bl == null)
					continue;
				List<IfcOrientedEdge> edges = new List<IfcOrientedEdge>();
				foreach (BrepTrim trim in bl.Trims)
				{
					BrepEdge bc = trim.Edge;
					// An oriented edge runs with its edge curve unless the trim is reversed.
					if (bc != null && edges1.TryGetValue(bc.EdgeIndex, out IfcEdgeCurve c))
						edges.Add(new IfcOrientedEdge(c, !(trim.IsReversed())));
				}
				if (edges.Count == 0)
					continue;
				IfcFaceOuterBound ob = new IfcFaceOuterBound(new IfcEdgeLoop(edges));
				List<IfcFaceBound> bounds = new List<IfcFaceBound>() { ob };
				// Every loop other than the outer one becomes an inner IfcFaceBound, provided at
				// least one of its trims matched a converted edge.
				foreach (BrepLoop l in bf.Loops)
				{
					if (l.LoopIndex == bl.LoopIndex)
						continue;
					edges = new List<IfcOrientedEdge>();
					foreach (BrepTrim trim in l.Trims)
					{
						BrepEdge bc = trim.Edge;
						if (bc != null && edges1.TryGetValue(bc.EdgeIndex, out IfcEdgeCurve c))
							edges.Add(new IfcOrientedEdge(c, !(trim.IsReversed())));
					}
					if (edges.Count == 0)
						continue;
					IfcFaceBound fb = new IfcFaceBound(new IfcEdgeLoop(edges));
					bounds.Add(fb);
				}
				if (bounds.Count <= 0)
					continue;
				// The surface is built from the brep's surface at the face's surface index, not
				// from the BrepFace used in the single-face path.
				Surface s = brep.Surfaces[bf.SurfaceIndex];
				IfcSurface sur = IfcSurface.construct(db, s, brepOptions, new List<int>());
				IfcAdvancedFace face = new IfcAdvancedFace(bounds, sur, !bf.OrientationIsReversed);
				list.Add(face);
			}
			return list;
		}

		internal override bool CheckBoundingBoxEdges(double tol)
		{
			// The loop exits after one pass, so only the first face's edges are checked before the
			// base check runs.
			IfcFace f = mCfsFaces.FirstOrDefault();
			while(f != null)
			{
				if (!f.CheckBoundingBoxEdges(tol))
					return false;
				break;
			}
			return base.CheckBoundingBoxEdges(tol);
		}

		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			BoundingBox bb = BoundingBox.Empty;
			// A fast request on more than 20 faces unions a sample of them. With 100 faces the
			// step is 5 and faces 0, 5, …, 95 are used. With 45 faces the step is (int)2.25 = 2,
			// giving 23 samples.
			if (accurate == false && mCfsFaces.Count > 20)
			{
				List<IfcFace> faces = mCfsFaces.ToList();
				int stepsize = Math.Max(1, (int)(mCfsFaces.Count / 20.0)), curr = 0;
				while(curr < mCfsFaces.Count)
				{
					IfcFace f = faces[curr];
					if(f != null)
						bb.Union(f.GetBoundingBox(false, tol));
					curr += stepsize;
				}
				return bb;
			}
			// Accurate requests, or sets of 20 faces or fewer, union every face.
			foreach (IfcFace f in CfsFaces)
				bb.Union(f.GetBoundingBox(accurate, tol));
			return bb;
		}
		/// <summary>
		/// Builds faceted faces from poly loops of Cartesian points; no curved edges or surfaces
		/// are produced. Octree node index i refers to points[i]. Every created loop, bound and
		/// face StepId is appended to entities.
		/// </summary>
		internal static List<IfcFace> BuildFacesFromBrep(DatabaseIfc m, Brep brep, List<int> entities)
		{
			List<IfcFace> list = new List<IfcFace>();
			double tol = m.Tolerance;
			Point3d[] pts = brep.DuplicateVertices();
			List<IfcCartesianPoint> points = new List<IfcCartesianPoint>(pts.Length);
			ZenviNia.Geometry.NodeOctree tree = new ZenviNia.Geometry.NodeOctree(m.Tolerance);
			for (int i = 0; i < pts.Length; i++)
			{
				Point3d vp = pts[i];
				IfcCartesianPoint pt = new IfcCartesianPoint(m, vp, entities);
				points.Add(pt);
				tree.Add(i, vp);
			}
			int fnum = brep.Faces.Count;
			for (int i = 0; i < fnum; i++)
			{
				BrepFace f = brep.Faces[i];
				int nloops = f.Loops.Count;
				List<IfcFaceBound> bnds = new List<IfcFaceBound>(nloops);
				for (int l = 0; l < nloops; l++)
				{
					BrepLoop bl = f.Loops[l];
					int ntrims = bl.Trims.Count;
					// Loops with fewer than three trims cannot form a polygon and are skipped.
					if (ntrims < 3)
						continue;
					List<IfcCartesianPoint> verts = new List<IfcCartesianPoint>();
					for (int t = 0; t < ntrims; t++)
					{
						BrepEdge e = bl.Trims[t].Edge;
						if (e != null)
							verts.Add(points[tree.Find(bl.Trims[t].IsReversed() ? e.PointAtEnd : e.PointAtStart).Index]);
					}
					IfcPolyLoop loop = new IfcPolyLoop(verts);
					entities.Add(loop.StepId);
					if (loop != null)
					{
						// Only a loop typed Outer becomes the outer bound; any other loop type
						// becomes an ordinary bound.
						if (bl.LoopType == BrepLoopType.Outer)
						{
							IfcFaceOuterBound ob = new IfcFaceOuterBound(loop);
							entities.Add(ob.StepId);
							bnds.Add(ob);
						}
						else
						{
							IfcFaceBound fb = new IfcFaceBound(loop);
							entities.Add(fb.StepId);
							bnds.Add(fb);
						}
					}
				}
				// A face is emitted only when at least one loop survived.
				if (bnds.Count > 0)
				{
					IfcFace face = new IfcFace(bnds);
					entities.Add(face.StepId);
					list.Add(face);
				}
			}
			return list;
		}

		/// <summary>
		/// Works on a copy, so src is left unchanged. Any edge that fails IsLinear at the angle
		/// tolerance is split at its domain midpoint on a fresh copy, and the preparation restarts
		/// from the top. This continues until every edge passes. The result is null if any face is
		/// then non-planar within tol.
		/// </summary>
		internal static Brep PrepareBrepForConversion(Brep src, double tol, double angleToleranceDegrees)
		{
			Brep b = src.DuplicateBrep();
			while (true)
			{
				bool split = b.Faces.SplitKinkyFaces();
				for (int i = 0; i < b.Edges.Count; i++)
				{
					BrepEdge be = b.Edges[i];
					if (!be.IsLinear(angleToleranceDegrees))
					{
						Brep bb = b.DuplicateBrep();
						bb.Edges.SplitEdgeAtParameters(be.EdgeIndex, new List<double>() { be.Domain.Mid });
						return PrepareBrepForConversion(bb, tol, angleToleranceDegrees);
					}
				}
				for (int i = 0; i < b.Faces.Count; i++)
				{
					if (!b.Faces[i].IsPlanar(tol))
						return null;
				}
				break;
			}
			return b;
		}
		internal Mesh CreateMesh(IfcRepresentationItem.GeometryGenerateOptions options)
		{
			return CreateMeshFromFaces(CfsFaces, options);
		}

		/// <summary>
		/// Returns null for a single-face solid, on any exception, when a planar face lacks an
		/// outer loop, when a non-planar face yields no mesh, or when no triplets were produced.
		/// </summary>
		internal static BrepFaceMapper BuildMeshData(Brep brep, IfcRepresentationItem.GeometryOptions opt)
		{
			try
			{
				BrepFaceMapper data = new BrepFaceMapper();
				bool solid = brep.IsSolid;
				if (solid && brep.Faces.Count == 1)
					return null;
				double dtol = opt.DeviationTolerance;
				double tol = opt.Tolerance;
				// The deviation tolerance is never allowed below the model tolerance.
				if (dtol < tol)
					dtol = tol;
				Dictionary<int, List<Edge>> faceEdgeMatching = new Dictionary<int, List<Edge>>();
				Dictionary<int, Vertex> vertexReference = new Dictionary<int, Vertex>();
				ZenviNia.Geometry.NodeOctree tree = new ZenviNia.Geometry.NodeOctree(opt.DeviationTolerance, brep.GetBoundingBox(false));
				int counter = 1;
				foreach (BrepVertex bv in brep.Vertices)
				{
					// counter ends one past the highest brep vertex index, so ids created later do
					// not collide with brep vertex indices.
					counter = Math.Max(counter, bv.VertexIndex + 1);
					ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = tree.Find(bv.Location);
					if (node != null)
						vertexReference[bv.VertexIndex] = vertexReference[node.Index];
					else
					{
						Vertex tn = new Vertex(bv.VertexIndex, bv.Location);
						data.Vertices[bv.VertexIndex] = tn;
						vertexReference[bv.VertexIndex] = tn;
						tree.Add(bv.VertexIndex, bv.Location);
					}
				}
				Dictionary<int, BrepFace> ignoreFaces = new Dictionary<int, BrepFace>();
				// Faces with an outer loop are processed from the largest outer-loop diagonal
				// downwards.
				foreach (BrepFace bf in brep.Faces.Where(DelegateCache.Instance.HasOuterLoop).OrderByDescending(DelegateCache.Instance.OuterLoopDiagonal).ToList())
				{
					Plane p = BrepExtruder.getPlane(bf, opt.DeviationTolerance, tol);
					// Faces with no valid plane are set aside for tessellation after all planar
					// faces are done.
					if (!p.IsValid)
					{
						ignoreFaces[bf.FaceIndex] = bf;
						continue;
					}
					BrepLoop outer = bf.OuterLoop;
					if (outer == null)
						return null;
					Face outerLoop = new Face(data, data.Triplets.Count, p);
					FaceLoop outerPoly = TraceLoop(outer, data, outerLoop, bf.OrientationIsReversed, opt, tree, vertexReference, faceEdgeMatching, ref counter);
					if (outerPoly == null)
					{
						// A loop that cannot be traced discards the face's triplet entry reserved
						// at data.Triplets.Count.
						data.Triplets.Remove(outerLoop.tripletId);
						continue;
					}
					Plane p2 = ArcCalculator.getPlane(outerPoly.pts, dtol);
					// If the plane fitted to the traced loop points is more than 45 degrees from
					// the face plane, the face plane is flipped to match the loop's winding.
					if (p2.IsValid && ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(p2.Normal, p.Normal) > Math.PI / 4)
						outerLoop.Plane.Flip();
					outerLoop.Bounds.Add(outerPoly);
					foreach (BrepLoop l in bf.Loops)
					{
						if (l.LoopIndex != outer.LoopIndex)
						{
							FaceLoop poly = TraceLoop(l, data, outerLoop, bf.OrientationIsReversed, opt, tree, vertexReference, faceEdgeMatching, ref counter);
							if (poly != null)
								outerLoop.Bounds.Add(poly);
						}
					}
				}
				int brepTessellationType = 1;
				// Type 2 marks a brep where no face was planar; otherwise type 1 is passed to the
				// tessellation helpers.
				if (ignoreFaces.Count == brep.Faces.Count)
					brepTessellationType = 2;
				foreach (BrepFace bf in ignoreFaces.Values)//non-planar faces
				{
					List<List<PathPoint>> breakDownFaces = new List<List<PathPoint>>();
					Surface rhSrf = brep.Surfaces[bf.SurfaceIndex];
					ZenviNia.Geometry.NodeOctree faceTree = new ZenviNia.Geometry.NodeOctree(dtol / 2, bf.GetBoundingBox(false));
					List<Vertex> interiorVerticesAdded = new List<Vertex>();

					Dictionary<string, Edge> interiorEdgesAdded = new Dictionary<string, Edge>();
					double area = 0;
					List<int> extra = new List<int>();
					// A single-loop face on a revolved surface is first offered to the
					// revolved-face builder. The general path runs only if that builder is not
					// used or returns false.
					if (!(rhSrf is RevSurface rs && bf.Loops.Count == 1 && TryAddRevolvedFace(bf, rs, data, opt, brepTessellationType, faceTree, faceEdgeMatching, vertexReference, interiorEdgesAdded, breakDownFaces, extra, ref counter)))
					{
						IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature nature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.General;
						Plane p = default(Plane);
						IfcRepresentationItem.ClosedPointList outerItems = BuildFaceData(bf, bf.OuterLoop, data, opt, brepTessellationType, faceTree, faceEdgeMatching, vertexReference, interiorEdgesAdded, breakDownFaces, ref area, ref interiorVerticesAdded, ref counter, ref p, ref nature);
						bf.DuplicateFace(true);
						// Only an outer loop with at least three points is meshed; inner loops are
						// gathered alongside it.
						if (outerItems.Count >= 3)
						{
							List<IfcRepresentationItem.ClosedPointList> innerLoops = new List<IfcRepresentationItem.ClosedPointList>();
							if (bf.Loops.Count > 1)
							{
								foreach (BrepLoop loop in bf.Loops)
								{
									if (loop.LoopType == BrepLoopType.Outer)
										continue;
									List<Vertex> tNodes = new List<Vertex>();
									IfcRepresentationItem.ClosedPointList newLoop = BuildLoopData(bf, loop, data, opt, brepTessellationType, faceTree, faceEdgeMatching, vertexReference, interiorEdgesAdded, breakDownFaces, ref area, ref tNodes, ref counter, ref nature);
									innerLoops.Add(newLoop);
								}
							}
							Mesh meshPoly = CreateFaceMesh(outerItems, innerLoops, bf, p, faceTree, vertexReference, ref counter, data, ref extra, opt, area, nature);
							if (meshPoly != null)
								AddMeshFaces(meshPoly, bf, data, opt, vertexReference, interiorEdgesAdded, tree, faceEdgeMatching, extra, ref counter);
							else
								return null;
						}
					}
				}
				if (data.Triplets.Count <= 0)
					return null;

				return data;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Stitches the band between two vertex rows into triangles. It starts with (vertex, vOld,
		/// vNew), adds two triangles for each interior edge of edgeList, and closes with two
		/// triangles at vertexOld and vertexNew. With four edges this gives 1 + 2·2 + 2 = 7
		/// triangles. New cross and diagonal edges are tied to a placeholder face with id -1.
		/// </summary>
		private static void AddTriangles(MeshSection data, List<Vertex> nodesOld, List<Vertex> nodesNew, Vertex vertex, Vertex vertexOld, Vertex vertexNew, List<Edge> edgeList, List<Edge> edgeListOld, Edge edgeTrip)
		{
			Face invpl = new Face(null, -1, Plane.Unset);
			Vertex vOld = nodesOld[0], vNew = nodesNew[0];
			Edge edgePrev = new Edge(invpl, vOld, vNew);
			// Each Face is given data and the current triplet count as its id, so triangles are
			// numbered in the order they are created.
			Face face = new Face(data, data.Triplets.Count, new Plane(vertex.Point, vOld.Point, vNew.Point));
			face.Bounds.Add(new FaceLoop(face, new List<Vertex>() { vertex, vOld, vNew }, new List<Edge>() { edgeList[0], edgePrev, edgeListOld[0] }));
			for (int i = 1; i < edgeList.Count - 1; i++)
			{
				Vertex vNextOld = nodesOld[i - 1], vNextNew = nodesNew[i - 1];
				Edge edgeCross = new Edge(invpl, vNextOld, vNextNew), edgeDiagonal = new Edge(invpl, vNextOld, vNew);
				face = new Face(data, data.Triplets.Count, new Plane(vOld.Point, vNextOld.Point, vNew.Point));
				face.Bounds.Add(new FaceLoop(face, new List<Vertex>() { vOld, vNextOld, vNew }, new List<Edge>() { edgeList[i], edgeDiagonal, edgePrev }));
				face = new Face(data, data.Triplets.Count, new Plane(vOld.Point, vNextOld.Point, vNew.Point));
				face.Bounds.Add(new FaceLoop(face, new List<Vertex>() { vNextOld, vNextNew, vNew }, new List<Edge>() { edgeCross, edgeListOld[i], edgeDiagonal }));
				vOld = vNextOld;
				vNew = vNextNew;
				edgePrev = edgeCross;
			}
			Edge edgeClose = new Edge(invpl, vertexOld, vNew), edgeLast = edgeList.Last(), edgeLastOld = edgeListOld.Last();
			face = new Face(data, data.Triplets.Count, new Plane(vOld.Point, vertexOld.Point, vNew.Point));
			face.Bounds.Add(new FaceLoop(face, new List<Vertex>() { vOld, vertexOld, vNew }, new List<Edge>() { edgeLast, edgeClose, edgePrev }));
			face = new Face(data, data.Triplets.Count, new Plane(vOld.Point, vertexNew.Point, vNew.Point));
			face.Bounds.Add(new FaceLoop(face, new List<Vertex>() { vertexOld, vertexNew, vNew }, new List<Edge>() { edgeTrip, edgeLastOld, edgeClose }));
		}

		/// <summary>
		/// Uses a throwaway Unset plane so that building an inner loop cannot overwrite the plane
		/// the caller got from the outer loop.
		/// </summary>
		private static IfcRepresentationItem.ClosedPointList BuildLoopData(BrepFace bf, BrepLoop outerLoop, BrepFaceMapper data, IfcRepresentationItem.GeometryOptions opt, int brepTessellationType, ZenviNia.Geometry.NodeOctree tree, Dictionary<int, List<Edge>> faceEdgeMatching, Dictionary<int, Vertex> vertexReference, Dictionary<string, Edge> interiorEdgesAdded, List<List<PathPoint>> breakDownFaces, ref double area, ref List<Vertex> interiorVerticesAdded, ref int counter, ref IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature nature)
		{
			Plane p = Plane.Unset;
			return BuildFaceData(bf, outerLoop, data, opt, brepTessellationType, tree, faceEdgeMatching, vertexReference, interiorEdgesAdded, breakDownFaces, ref area, ref interiorVerticesAdded, ref counter, ref p, ref nature);
		}
		/// <summary>
		/// Delegates to TrimLoopVertices with its boolean flag set to true. The plane and
		/// vertex-nature results are returned through the ref parameters.
		/// </summary>
		internal static IfcRepresentationItem.ClosedPointList BuildFaceData(BrepFace bf, BrepLoop outerLoop, BrepFaceMapper data, IfcRepresentationItem.GeometryOptions opt, int brepTessellationType, ZenviNia.Geometry.NodeOctree tree, Dictionary<int, List<Edge>> faceEdgeMatching, Dictionary<int, Vertex> vertexReference, Dictionary<string, Edge> interiorEdgesAdded, List<List<PathPoint>> breakDownFaces, ref double area, ref List<Vertex> interiorVerticesAdded, ref int counter, ref Plane p, ref IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature nature)
		{
			return TrimLoopVertices(bf, outerLoop, data, opt, brepTessellationType, tree, faceEdgeMatching, vertexReference, interiorEdgesAdded, true, breakDownFaces, ref area, ref interiorVerticesAdded, ref counter, ref p, ref nature);
		}
	}
}
