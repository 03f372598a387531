/*
 * Converts IFC connected face sets into Rhino geometry, and supports the reverse direction by
 * building IFC shells, poly loops and tessellated mesh sections from Rhino breps. GenerateGeometry
 * chooses mesh or brep output from the options and the face count, and falls back to one brep per
 * face. GenerateGeometryFromItems does the same but also cuts void items away, first with a mesh
 * boolean and then through ConvertBrepsToGeometry. The loop helpers share per-edge polylines
 * through a dictionary keyed by edge index, and CreatePolyLoop merges coincident points through an
 * octree. AddMeshFaces and TryAddRevolvedFace fill a MeshSection container, sharing vertex and
 * edge dictionaries, an octree and a running vertexIndex across calls.
 */
using ZenviNia.Geometry;
using ZenviNia.STEP;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Ifc
	{
	public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
		{
		/// <summary>
		/// In mesh mode there is no brep attempt: a null mesh records this item in facesFailed and
		/// returns null. Otherwise a whole-set brep is tried first, then separate face breps.
		/// </summary>
		internal override List<GeometryBase> GenerateGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> facesFailed)
			{
			if (options.ConnectedFaceSetsAsMesh)
				{
				Mesh mesh = GetAdjustedMesh(options, cache) ;
				if (mesh != null)
					return new List<GeometryBase>() { mesh } ;
				facesFailed.Add(this) ;
				ggBasic.printMessage("Failed to create mesh geometry:" + ToString()) ;
				return null ;
				}
			// A limit of 0 or less means no limit. For example, a limit of 500 with 800 faces
			// takes the mesh branch below. A null whole-set brep falls through to the per-face
			// loop.
			if(options.MaxFacesFacetedAsBrep <= 0 || mCfsFaces.Count <= options.MaxFacesFacetedAsBrep)
				{
				Brep brep = getBrep(options, cache) ;
				if (brep != null)
					return new List<GeometryBase>() { brep } ;
				}
			else
				{
				ggBasic.printMessage("Faces " + mCfsFaces.Count.ToString() + " in Faceset exceeds MaxFacesFacetedAsBrep for " + StepId.ToString() + ", creating mesh geometry") ;
				Mesh mesh = GetAdjustedMesh(options, cache) ;
				if (mesh != null)
					return new List<GeometryBase>() { mesh } ;
				else
					{
					ggBasic.printMessage("Failed to create mesh geometry:" + ToString()) ;
					facesFailed.Add(this) ;
					}
				return null ;
				}
			// Per-face fallback. This set is added to facesFailed at most once however many faces
			// fail, and the list returned may be partial or empty but is not null.
			List<GeometryBase> result = new List<GeometryBase>() ;
			bool brepFailed = false ;
			foreach(IfcFace item in CfsFaces )
				{
				Brep brep = item.getBrep(options, cache) ;
				if(brep == null)
					{
					ggBasic.printMessage("Failed to create geometry for " + item.ToString()) ;
					if(!brepFailed)
						{
						brepFailed = true ;
						facesFailed.Add(this) ;
						}
					}
				else
					result.Add(brep) ;
				}
			return result ;
			}
		/// <summary>
		/// voids and transforms are parallel lists. transforms[i] places voids[i], so transforms
		/// must have at least voids.Count entries.
		/// </summary>
		internal override List<GeometryBase> GenerateGeometryFromItems(GeometryGenerateOptions options, List<IfcRepresentationItem> voids, List<Transform> transforms, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> facesFailed)
			{
			Mesh mesh = null ;
			int maxFaces = options.MaxFacesFacetedAsBrep ;
			if (options.ConnectedFaceSetsAsMesh)
				{
				mesh = GetAdjustedMesh(options, cache) ;
				if (mesh != null && voids.Count > 0)
					{
					// Once a mesh exists and there are voids, the face limit is lifted. The brep
					// check below then passes for any face count, and getBrep receives
					// int.MaxValue.
					maxFaces = int.MaxValue ;
					List<Mesh> voidMeshes = new List<Mesh>() ;
					for (int i = 0; i < voids.Count; i++)
						{
						Mesh voidMesh = voids[i].GetAdjustedMesh(options, cache) ;
						// Voids whose mesh is null or invalid are skipped silently rather than
						// failing the item.
						if (voidMesh != null && voidMesh.IsValid)
							{
							voidMesh.Transform(transforms[i]) ;
							voidMeshes.Add(voidMesh) ;
							}
						}
					if (voidMeshes.Count > 0)
						{
						try
							{
							// The boolean result is used only when it is exactly one closed mesh.
							// Exceptions are swallowed, so a failed boolean falls through to the
							// brep path.
							Mesh[] difference = Mesh.CreateBooleanDifference(new List<Mesh>() { mesh }, voidMeshes) ;
							if (difference != null && difference.Length == 1 && difference[0].IsClosed)
								return new List<GeometryBase>() { difference[0] } ;
							}
						catch { }
						}
					}
				}
			// A limit of 0 or less means no limit on faces for the brep.
			if (options.MaxFacesFacetedAsBrep <= 0 || mCfsFaces.Count <= maxFaces)
				{
				Brep brep = getBrep(maxFaces, false, options.Tolerance, options.AngleTolerance) ;
				if (brep != null && brep.IsValid)
					{
					// Voids are applied to the brep here. An empty or null result falls through to
					// the uncut mesh.
					List<GeometryBase> result = ConvertBrepsToGeometry(brep, voids, transforms, options, cache, ref facesFailed) ;
					if (result != null && result.Count > 0)
						return result ;
					}
				}
			// Last resort is the mesh without voids subtracted. Without mesh mode this is null.
			if (mesh != null)
				return new List<GeometryBase>() { mesh } ;
			return null ;
			}
		/// <summary>
		/// The polyline is closed, so its last point repeats the first and is dropped. A 5-point
		/// square gives 4 loop points. New points get octree index points.Count before being
		/// appended, which keeps octree indices aligned with the points list.
		/// </summary>
		private static IfcPolyLoop CreatePolyLoop(DatabaseIfc m, Rhino.Geometry.Polyline polyline, List<IfcCartesianPoint> points, NodeOctree octree)
			{
			List<IfcCartesianPoint> cps = new List<IfcCartesianPoint>() ;
			foreach (Point3d pt in polyline.Take(polyline.Count - 1))
				{
				var t = octree.Find(pt) ;
				if (t == null)
					{
					octree.Add(points.Count, pt) ;
					IfcCartesianPoint cpt = new IfcCartesianPoint(m, pt) ;
					points.Add(cpt) ;
					cps.Add(cpt) ;
					}
				else
					cps.Add(points[t.Index]) ;
				}
			return new IfcPolyLoop(cps) ;
			}
		/// <summary>
		/// Returns the outer loop first and then inner loops. A polyline needs at least 4 points, a
		/// closed triangle, to be kept. A face with no outer loop yields an empty list.
		/// </summary>
		private static List<Polyline> CollectLoopPolylines(BrepFace bFace, double div, double min, Dictionary<int, Polyline> lookup)
			{
			List<Polyline> result = new List<Polyline>() ;
			if (bFace.OuterLoop == null)
				return result ;
			Polyline outer = BuildLoopPolyline(bFace.OuterLoop, div, min, lookup) ;
			if (outer.Count > 3)
				result.Add(outer) ;
			foreach (BrepLoop loop in bFace.Loops)
				{
				if (loop.LoopType != BrepLoopType.Inner)
					continue ;
				outer = BuildLoopPolyline(loop, div, min, lookup) ;
				if (outer.Count > 3)
					result.Add(outer) ;
				}
			return result ;
			}
		/// <summary>
		/// The loop is seeded with the first trim's start in loop direction. Each trim then appends
		/// its edge polyline without its first point, so joints are not duplicated. Edges shorter
		/// than min are skipped entirely.
		/// </summary>
		private static Polyline BuildLoopPolyline(BrepLoop item, double div, double min, Dictionary<int, Polyline> lookup)
			{
			Polyline polyline = new Polyline() ;
			polyline.Add(item.Trims[0].IsReversed() ? item.Trims[0].Edge.PointAtEnd : item.Trims[0].Edge.PointAtStart) ;
			foreach (BrepTrim trim in item.Trims)
				{
				var edge = trim.Edge ;
				if (edge == null)
					continue ;
				double length = edge.GetLength() ;
				if (length < min)
					continue ;
				Polyline pl = null ;
				// Polylines are cached per edge index in edge direction, so two faces sharing an
				// edge get the same points when they share lookup.
				if (!lookup.TryGetValue(edge.EdgeIndex, out pl))
					{
					// n = round(length / div). A length of 10 with div 3 gives n = 3, so
					// DivideByCount gives 4 points. A length of 2.5 gives n = 1, so only the two
					// endpoints are used.
					int n = (int)Math.Round(length / div, 0) ;
					if(n < 2)
						pl = new Polyline() { edge.PointAtStart, edge.PointAtEnd } ;
					else
						pl = new Polyline(edge.DivideByCount(n, true).Select(t => edge.PointAt(t))) ;
					lookup[edge.EdgeIndex] = pl ;
					}
				// Reversed trims walk the cached edge polyline backwards.
				if (trim.IsReversed())
					polyline.AddRange(Enumerable.Reverse(pl).Skip(1)) ;
				else
					polyline.AddRange(pl.Skip(1)) ;
				}
			return polyline ;
			}
		/// <summary>
		/// A solid brep becomes a closed shell and anything else an open shell. A null brep gives
		/// null.
		/// </summary>
		public static IfcConnectedFaceSet computeCFS(DatabaseIfc db, Brep brep, IfcRepresentationItem.GeometryToIfcOptions options)
			{
			if (brep == null)
				return null ;
			if (brep.IsSolid)
				return IfcClosedShell.CreateFromBrep(db, brep, options) ;
			return IfcOpenShell.CreateFromBrep(db, brep, options) ;
			}
		internal bool TransformPoints(Transform xform)
			{
			List<IfcCartesianPoint> cps = Extract<IfcCartesianPoint>() ;
			// The dictionary keyed by StepId makes sure a point that appears more than once in the
			// extracted list is transformed only once. The method always returns true.
			Dictionary<int, IfcCartesianPoint> lookup = new Dictionary<int, IfcCartesianPoint>() ;
			foreach(IfcCartesianPoint cp in cps)
				{
				if (lookup.ContainsKey(cp.StepId))
					continue ;
				Point3d location = cp.Location ;
				location.Transform(xform) ;
				cp.mLocation = location ;
				lookup[cp.StepId] = cp ;
				}
			return true ;
			}
		/// <summary>
		/// meshLookup maps each mesh vertex index to a key in vertices. The mesh's vertices must
		/// already be registered, as TryAddRevolvedFace does before calling this.
		/// </summary>
		internal static void AddMeshFaces(Mesh mesh, BrepFace face, MeshSection container, IfcRepresentationItem.GeometryOptions options, Dictionary<int, Vertex> vertices, Dictionary<string, Edge> edges, NodeOctree octree, Dictionary<int, List<Edge>> edgeLookup,
			List<int> meshLookup, ref int vertexIndex)
			{
				if (mesh.Faces.Count == 0)
					return;
				// A single face or a pair of triangles is not split. Instead it becomes one Face
				// traced from the brep face's outer loop.
				if (mesh.Faces.Count == 1 || (mesh.Faces.Count == 2 && mesh.Faces.TriangleCount == 2))
					{
					Face outer = new Face(container, container.Faces.Count, Plane.Unset) ;
					FaceLoop poly = TraceLoop(face.OuterLoop, container, outer, face.OrientationIsReversed, options, octree, vertices, edgeLookup, ref vertexIndex) ;
					outer.Bounds.Add(poly) ;
					return ;
					}
				// Flips the mesh so the triangle winding follows the brep face orientation.
				if (face.OrientationIsReversed)
					mesh.Flip(true, true, true);
				for(int fi = 0; fi < mesh.Faces.Count; fi++)
					{
					MeshFace mf = mesh.Faces[fi];
					Vertex vertex1 = vertices[meshLookup[mf.A]];
					Vertex vertex2 = vertices[meshLookup[mf.B]];
					Vertex vertex3 = vertices[meshLookup[mf.C]];
					// Skips triangles that collapse because vertex merging mapped two corners to
					// the same vertex.
					if (vertex1.Index == vertex2.Index || vertex2.Index == vertex3.Index || vertex3.Index == vertex1.Index)
						continue ;
					Plane p = new Plane(vertex1.Point, vertex2.Point, vertex3.Point);
					Face outer = new Face(container, container.Faces.Count, p) ;
					List<Vertex> outerPoints = new List<Vertex>() { vertex1, vertex2, vertex3 } ;
					List<Tuple<Vertex, Vertex>> lines = new List<Tuple<Vertex, Vertex>>() { new Tuple<Vertex, Vertex>(vertex1, vertex2), new Tuple<Vertex, Vertex>(vertex2, vertex3) } ;
					if (mf.IsQuad)
						{
						Vertex vertex4 = vertices[meshLookup[mf.D]];
						outerPoints.Add(vertex4) ;
						lines.Add(new Tuple<Vertex, Vertex>(vertex3, vertex4)) ;
						lines.Add(new Tuple<Vertex, Vertex>(vertex4, vertex1)) ;
						}
					else
						lines.Add(new Tuple<Vertex, Vertex>(vertex3, vertex1)) ;
					// Edges are keyed by Edge.GetKey. A second face reaching an existing key
					// becomes its SecondFace, which links neighbouring faces.
					List<Edge> innerEdges = new List<Edge>() ;
					foreach (Tuple<Vertex, Vertex> t in lines)
						{
						Edge edge = null ;
						string key = Edge.GetKey(t.Item1, t.Item2);
						if (edges.TryGetValue(key, out edge))
							edge.SecondFace = outer ;
						else
							{
							edge = new Edge(outer, t.Item1, t.Item2) ;
							edges[edge.Key] = edge ;
							}
						innerEdges.Add(edge) ;
						}
					FaceLoop poly = new FaceLoop(outer, outerPoints, innerEdges) ;
					outer.Bounds.Add(poly) ;
					}
			}
		private static bool TryAddRevolvedFace(BrepFace faceA, RevSurface revSurface, MeshSection container, IfcRepresentationItem.GeometryOptions options, int maxFaces, NodeOctree octree, Dictionary<int, List<Edge>> edgeLookup,
			Dictionary<int, Vertex> vertices, Dictionary<string, Edge> edges, List<List<PathPoint>> meshLookup, List<int> lookup, ref int vertexIndex)
			{
			Face outer = new Face(null, -1, Plane.Unset) ;
			List<BrepTrim> trims = faceA.OuterLoop.Trims.ToList() ;
			// Faces with inner loops are not handled and return false.
			if (faceA.Loops.Count > 1)
				return false ;
			double tol = options.Tolerance ;
			double divTol = options.DeviationTolerance ;
			// The value is 0.01 degree in radians. It is used as the tolerance for deciding that
			// the revolution spans the full 0 to 2π range.
			double ang = 0.00017453292519943294 ;
			if(revSurface.Curve is ArcCurve arc)
				{
				if(revSurface.Angle.Min < ang)
					{
					if (revSurface.Angle.Max + ang > ggBasic.TWOPI)
						{
						Line li = revSurface.Axis ;
						Vector3d vec = li.UnitTangent ;
						Arc a = arc.Arc ;
						Plane p = a.Plane;
						// plThrough is spanned by the axis direction and the arc plane normal.
						// other is spanned by plThrough's normal and the arc normal.
						Plane plThrough = new Plane(p.Origin, vec, p.Normal);
						Plane other = new Plane(p.Origin, plThrough.Normal, p.Normal);
						Plane topP = Plane.Unset;
						var dup = faceA.DuplicateFace(false);
						var bb = dup.GetBoundingBox(other) ;
						// Flips other so the face's bounding box lies mostly on its positive Z
						// side.
						if(bb.Max.Z < Math.Abs(bb.Min.Z))
							other = new Plane(other.Origin, -plThrough.Normal, p.Normal);
						Plane doorPlane = other;
						Curve[] cs ;
						Point3d[] pts ;
						// Cuts the face with plThrough. The cut must join into exactly one curve,
						// or the method gives up.
						if (!Intersection.BrepPlane(dup, plThrough, options.Tolerance, out cs, out pts))
							return false ;
						if (cs.Length > 1)
							cs = Curve.JoinCurves(cs, divTol);
						if (cs.Length != 1)
							return false ;
						Polyline poly = ArcCalculator.polylineFromCurveUniform(cs[0], divTol / 2, tol, options.ShortLineLength, maxFaces, options.AngleTolerance);
						List<Point3d> doorPoints = new List<Point3d>() ;
						// At each interior point of that cut, slices the face with a plane
						// parallel to the arc plane. Interior points of the slices are collected
						// as extra points for the projected mesh.
						for(int i = 1; i < (poly.Count - 1); i++)
							{
							p.RemapToPlaneSpace(poly[i], out Point3d invariant) ;
							Plane pl = new Plane(p.PointAt(invariant.X, invariant.Y, invariant.Z), p.XAxis, p.YAxis);
							if(Intersection.BrepPlane(dup, pl, options.Tolerance, out cs, out pts))
								{
								if (cs.Length > 1)
									cs = Curve.JoinCurves(cs, divTol);
								foreach (Curve x in cs)
									{
									Polyline pline = ArcCalculator.polylineFromCurveUniform(x, divTol / 2, tol, options.ShortLineLength, maxFaces, options.AngleTolerance);
									for (int j = 1; j < (pline.Count - 1); j++)
										{
										Point3d pt = pline[j];
										doorPoints.Add(pt) ;
										}
									}
								}
							}
						double ignoreDeviate = 0 ;
						List<Vertex> edgeStart = new List<Vertex>() ;
						IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature nature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.General ;
						var polyA = TrimLoopVertices(faceA, faceA.OuterLoop, container, options, maxFaces, octree, edgeLookup, vertices, edges, false, meshLookup, ref ignoreDeviate, ref edgeStart, ref vertexIndex, ref topP, ref nature) ;
						
						nature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.General ;
						IfcTessellatedFaceSet.TessellatedFaceBuilder tracker = new IfcTessellatedFaceSet.TessellatedFaceBuilder() ;
						List<IfcRepresentationItem.ClosedPointList> facesBad = new List<IfcRepresentationItem.ClosedPointList>();
						// Builds a mesh from the traced outer loop plus the extra points. Its
						// vertices are merged into the shared vertex set before AddMeshFaces uses
						// lookup.
						Mesh result = BuildProjectedMesh(faceA, polyA, facesBad, doorPoints, other, ref tracker, ref doorPlane, options, divTol, 0, nature) ;
						if (result != null && result.IsValid)
							{
							foreach (Point3d v in result.Vertices.ToPoint3dArray())
								FindOrAddVertex(v, octree, vertices, container, ref lookup, ref vertexIndex) ;
							AddMeshFaces(result, faceA, container, options, vertices, edges, octree, edgeLookup, lookup, ref vertexIndex) ;
							return true ;
							}
						}
					}
				}
			// The general path needs exactly four trims, one of which is singular.
			if (trims.Count != 4)
				return false;
			Line axis = revSurface.Axis ;
			BrepTrim rail = null ;
			BrepTrim revolve1 = null ;
			BrepTrim revolve2 = null ;
			// The trim after the singular one is revolve2, the one opposite it is rail, and the
			// one before it is revolve1.
			if(trims[0].TrimType == BrepTrimType.Singular)
				{
				revolve2 = trims[1] ;
				rail = trims[2] ;
				revolve1 = trims[3] ;
				}
			else if(trims[1].TrimType == BrepTrimType.Singular)
				{
				revolve2 = trims[2] ;
				rail = trims[3] ;
				revolve1 = trims[0] ;
				}
			else if(trims[2].TrimType == BrepTrimType.Singular)
				{
				revolve2 = trims[3] ;
				rail = trims[0] ;
				revolve1 = trims[1] ;
				}
			else if(trims[3].TrimType == BrepTrimType.Singular)
				{
				revolve2 = trims[0] ;
				rail = trims[1] ;
				revolve1 = trims[2] ;
				}
			if(rail != null)
				{
				// A fresh local list, so indices from the revolved-arc path above are not carried
				// over.
				lookup = new List<int>() ;
				// Only the case where both side trims are seams is triangulated. Other cases
				// return false.
				if (revolve2.TrimType == BrepTrimType.Seam && revolve1.TrimType == BrepTrimType.Seam)
					{
					FlagWrapperTrue reversed = new FlagWrapperTrue() ;
					List<Edge> edgesA = GetEdgeSegments(rail.Edge, container, outer, options, maxFaces, octree, vertices, edgeLookup, ref vertexIndex) ;
					reversed.UseFirst = rail.IsReversed() ;
					List<PathPoint> lines1 = edgesA.ConvertAll<PathPoint>(new Converter<Edge, PathPoint>(reversed.WrapFirst)) ;
					List<Edge> edgesB = GetEdgeSegments(revolve2.Edge, container, outer, options, maxFaces, octree, vertices, edgeLookup, ref vertexIndex) ;
					reversed.UseSecond = revolve2.IsReversed() ;
					List<PathPoint> lines2 = edgesB.ConvertAll<PathPoint>(new Converter<Edge, PathPoint>(reversed.WrapSecond)) ;
					Vertex t1 = lines2[0].Start;
					Vertex t2 = lines1[0].Start;
					Point3d org = axis.ClosestPoint(t2.Point, false) ;
					// The plane passes through the axis point nearest t2 and contains t1 and t2.
					// Profile points are stored in its coordinates so they can be mapped into each
					// rotated plane.
					Plane plane = new Plane(org, t1.Point, t2.Point) ;
					Polyline outerLoop = new Polyline() ;
					List<Vertex> loopA = new List<Vertex>() ;
					for(int i = 1; i < lines2.Count; i++)
						{
						Vertex t = lines2[i].Start ;
						Point3d ptOrg = t.Point ;
						plane.RemapToPlaneSpace(ptOrg, out Point3d pl) ;
						outerLoop.Add(pl) ;
						loopA.Add(t) ;
						}
					loopA.Add(t2) ;
					List<Vertex> inner1 = new List<Vertex>(loopA) ;
					List<Edge> innerEdges = lines2.ConvertAll<Edge>(t => t.Edge) ;
					List<Edge> inner2 = new List<Edge>(innerEdges) ;
					// Each rail step rebuilds the plane through the next rail vertex and maps the
					// stored profile into it. It then adds a strip of triangles between the
					// previous and new profiles, with the new profile's edges reused as the next
					// strip's shared edges.
					for(int j = 1; j < lines1.Count; j++)
						{
						PathPoint current = lines1[j - 1] ;
						Vertex t2A = lines1[j].Start ;
						Plane pl = new Plane(org, t1.Point, t2A.Point);
						List<Vertex> loopB = new List<Vertex>();
						List<Edge> lines3 = new List<Edge>() ;
						Vertex t1A = t1 ;
						foreach (Point3d ptA in outerLoop)
							{
							Vertex t = FindOrAddVertex(pl.PointAt(ptA.X, ptA.Y, ptA.Z), octree, vertices, container, ref lookup, ref vertexIndex) ;
							loopB.Add(t);
							Edge edge = new Edge(outer, t1A, t);
							lines3.Add(edge);
							t1A = t ;
							}
						Edge edgeA = new Edge(outer, t1A, t2A) ;
						lines3.Add(edgeA);
						loopB.Add(t2A) ;
						AddTriangles(container, loopA, loopB, t1, t2, t2A, innerEdges, lines3, current.Edge);
						loopA = loopB ;
						t2 = t2A ;
						innerEdges = lines3 ;
						}
					PathPoint last = lines1.Last();
					// The closing strip joins the last profile back to the first one, inner1 and
					// inner2, which completes the revolution.
					AddTriangles(container, loopA, inner1, t1, t2, last.End, innerEdges, inner2, last.Edge);

					return true ;
					}	
				}
			return false ;
			}
	}
	}
