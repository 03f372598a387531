/*
 * Turns a Rhino BrepFace into triangles in two stages that share vertex state. TrimLoopVertices
 * walks the trims of one face loop and gets each edge's polyline segments from GetEdgeSegments.
 * GetEdgeSegments caches those segments per edge index in loopCurves, so a later call for the same
 * edge gets the same Edge objects back. TrimLoopVertices records every point with its 3D position
 * and its surface UV. CreateFaceMesh then triangulates the outer and inner point lists, first in a
 * fitted plane and otherwise in UV space, and passes a non-empty result to BuildTriangulatedMesh.
 * New vertices are found or added through an octree plus an index-keyed dictionary, and a ref
 * counter supplies each new index.
 */
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Geometry;
using static ZenviNia.Geometry.BasicOpenNurbs;

namespace ZenviNia.Ifc {
    public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem {
        /// <summary>
        /// Returns one closed list of loop points, in trim order with reversed trims flipped, each
        /// holding its 3D point and UV. Along the way it fills loopVertices, edges, curves and the
        /// octree, may widen tol, and may set pl and approxNature.
        /// </summary>
        internal static IfcRepresentationItem.ClosedPointList TrimLoopVertices(Rhino.Geometry.BrepFace face, Rhino.Geometry.BrepLoop loop, MeshSection tessell, IfcRepresentationItem.GeometryOptions options, int mwp, ZenviNia.Geometry.NodeOctree octree, Dictionary<int, List<Edge>> loopCurves, Dictionary<int, Vertex> vertices, Dictionary<string, Edge> edges, bool acrossLoops, List<List<PathPoint>> curves, ref double tol, ref List<Vertex> loopVertices, ref int index, ref Rhino.Geometry.Plane pl, ref IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature approxNature) {
            // The placeholder face has an unset plane, so GetEdgeSegments leaves points
            // unprojected; it also becomes the Face of every Edge this call receives.
            Face vmp = new Face(null, -1, Rhino.Geometry.Plane.Unset);
            List<Rhino.Geometry.BrepTrim> trims = loop.Trims.ToList();
            IfcRepresentationItem.ClosedPointList loopParams = new IfcRepresentationItem.ClosedPointList();
            bool uClosed = face.IsClosed(0), vClosed = face.IsClosed(1);
            Rhino.Geometry.Interval ui = face.Domain(0), vi = face.Domain(1);
            // A trim counts as lying on a domain boundary when it comes within a thousandth of the
            // domain length, e.g. 0.01 for a u domain of [0, 10].
            double ul = ui.Length / 1000, vl = vi.Length / 1000;
            int uDegree = face.Degree(0), vDegree = face.Degree(1);
            // A caller-supplied nature other than BYPASS is kept; otherwise closedness decides
            // first and degree-1 directions second, and a face matching none of these stays
            // BYPASS.
            if (approxNature == IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.BYPASS) {
                if (uClosed)
                    approxNature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.NorthSouthFocus;
                else if (vClosed)
                    approxNature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.EastWestFocus;
                else if (uDegree == 1)
                    approxNature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.EastWestFocus;
                else if (vDegree == 1)
                    approxNature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.NorthSouthFocus;
            }

            // Only a singular trim sets pl, and when a loop has several, the last one wins; with
            // none, pl stays Unset.
            pl = Rhino.Geometry.Plane.Unset;
            for (int j = 0; j < trims.Count; j++) {
                Rhino.Geometry.BrepTrim trim = trims[j];
                // A singular trim collapses to a point in 3D, so it adds no loop points and only
                // gives a plane at that pole, normal to the surface.
                if(trim.TrimType == Rhino.Geometry.BrepTrimType.Singular) {
                    double u = trim.PointAtStart.X, v = trim.PointAtStart.Y;
                    Rhino.Geometry.Point3d pt = face.PointAt(u, v);
                    Rhino.Geometry.Vector3d norm = face.NormalAt(u, v);
                    pl = new Rhino.Geometry.Plane(pt, norm);
                    // Negating the Y axis flips the plane normal (X cross Y), so the plane faces
                    // the same way as the reversed face.
                    if (face.OrientationIsReversed)
                        pl = new Rhino.Geometry.Plane(pl.Origin, pl.XAxis, -pl.YAxis);
                    continue;
                }
                // Seam trims are skipped unless acrossLoops is set, so both sides of a closed
                // surface's seam do not add the same edge twice.
                if (!acrossLoops && trim.TrimType == Rhino.Geometry.BrepTrimType.Seam)
                    continue;
                Rhino.Geometry.BrepEdge edge = trim.Edge;
                if (edge == null)
                    continue;
                // tol only grows, ending at the largest edge tolerance among the trims that reach
                // this line.
                tol = Math.Max(tol, edge.Tolerance);
                if (edge.EdgeCurve.GetLength() < options.Tolerance)
                    continue;
                bool reverse = trim.IsReversed();
                // The segments come back in edge direction, from the edge's start vertex to its
                // end vertex, whatever the trim's direction.
                List<Edge> result = GetEdgeSegments(edge, tessell, vmp, options, mwp, octree, vertices, loopCurves, ref index);
                if (result == null || result.Count == 0)
                    continue;
                // Each path point keeps the trim's reverse flag, and the list itself is flipped
                // further down so points follow the trim's direction.
                List<PathPoint> plist = result.ConvertAll(w => new PathPoint(w, reverse));
                if (plist == null)
                    return null;
                Rhino.Geometry.Curve crv = trim.TrimCurve;
                bool lineSpansLeft = false, lineSpansRight = false, lineSpansTop = false, lineSpansBottom = false;
                // On a closed surface, a trim whose whole bounding box sits on one end of the
                // domain runs along the seam. Its points are snapped to that end so ClosestPoint
                // cannot put them on the opposite side. For u in [0, 10], a trim with max X of
                // 0.005 is within 0.01 of 0, so every point after the first gets u = 0.
                if (uClosed) {
                    Rhino.Geometry.BoundingBox bb = crv.GetBoundingBox(true);
                    if (Math.Abs(bb.Max.X - ui.Min) < ul)
                        lineSpansLeft = true;
                    else if (Math.Abs(bb.Min.X - ui.Max) < ul)
                        lineSpansRight = true;
                }
                if (vClosed) {
                    Rhino.Geometry.BoundingBox bb = crv.GetBoundingBox(true);
                    if (Math.Abs(bb.Max.Y - vi.Min) < vl)
                        lineSpansTop = true;
                    else if (Math.Abs(bb.Min.Y - vi.Max) < vl)
                        lineSpansBottom = true;
                }

                int n = plist.Count;
                if (n > 0) {
                    if (reverse)
                        plist.Reverse();
                    for (int k = 0; k < n; k++) {
                        PathPoint pv = plist[k];
                        // Edges are keyed by Edge.Key, so an edge met again through another trim
                        // overwrites the earlier entry instead of being added twice.
                        edges[pv.Edge.Key] = pv.Edge;
                        Vertex pvk = pv.Vertex;
                        double ur = 0, vr = 0;
                        // The first point takes the trim's own start UV exactly; later points are
                        // recovered from 3D by ClosestPoint, which is where seam snapping matters.
                        if (k == 0) {
                            ur = trim.PointAtStart.X;
                            vr = trim.PointAtStart.Y;
                        } else {
                            face.ClosestPoint(pvk.Point, out ur, out vr);
                            if (lineSpansLeft)
                                ur = ui.Min;
                            else if (lineSpansRight)
                                ur = ui.Max;
                            if (lineSpansTop)
                                vr = vi.Min;
                            else if (lineSpansBottom)
                                vr = vi.Max;
                        }
                        loopVertices.Add(pvk);
                        IfcRepresentationItem.LoopPoint loopParam = new IfcRepresentationItem.LoopPoint(pvk.Point) { Point2D = new Rhino.Geometry.Point2d(ur, vr) };
                        // The first point of an outer loop keeps its default nature; every other
                        // point is tagged with the approximation nature the triangulator reads.
                        if (loop.LoopType != Rhino.Geometry.BrepLoopType.Outer || k > 0)
                            loopParam.PointNature = approxNature;
                        loopParams.Add(loopParam);
                        // The node is added with index -1 and then given the vertex index, which
                        // FindOrAddVertex uses to look the vertex up in the dictionary.
                        ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> inode = new ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation>(-1, new ZenviNia.Geometry.PointLocation(pvk.Point));
                        octree.Add(inode);
                        inode.Index = pvk.Index;
                    }
                    // curves receives one path list per trim that produced segments, in trim
                    // order.
                    curves.Add(plist);
                }
            }

            return loopParams;
        }
        /// <summary>
        /// Triangulates one face from its outer loop and inner loops, adding no extra points. It
        /// returns null when triangulation fails and returns an empty mesh unchanged. Otherwise it
        /// refines the mesh with BuildTriangulatedMesh, using the plane actually chosen and the
        /// builder that did the work.
        /// </summary>
        internal static Rhino.Geometry.Mesh CreateFaceMesh(IfcRepresentationItem.ClosedPointList loopParam, List<IfcRepresentationItem.ClosedPointList> inner, Rhino.Geometry.BrepFace face, Rhino.Geometry.Plane pl, ZenviNia.Geometry.NodeOctree octree, Dictionary<int, Vertex> uniqueVertices, ref int index, BrepFaceMapper tessell, ref List<int> indices, IfcRepresentationItem.GeometryOptions options, double maxGap, IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature approxNature) {
            IfcTessellatedFaceSet.TessellatedFaceBuilder qal = null;
            Rhino.Geometry.Plane pl2 = Rhino.Geometry.Plane.Unset;
            // pl2 comes back as the plane used for planar triangulation, or Unset when the UV
            // fallback was taken, which tells BuildTriangulatedMesh how the vertices were mapped.
            Rhino.Geometry.Mesh mesh = CreateFaceMeshFromPlane(face, loopParam, inner, null, pl, ref qal, ref pl2, options, approxNature);
            if (mesh == null)
                return null;
            if (mesh.Faces.Count == 0)
                return mesh;
            return BuildTriangulatedMesh(mesh, face, pl2, octree, uniqueVertices, ref index, tessell, ref indices, qal, options, maxGap, approxNature);

        }
        /// <summary>
        /// Uses the deviation tolerance for both the line and arc deviation of BuildProjectedMesh.
        /// </summary>
        internal static Rhino.Geometry.Mesh CreateFaceMeshFromPlane(Rhino.Geometry.BrepFace face, IfcRepresentationItem.ClosedPointList externalParams, List<IfcRepresentationItem.ClosedPointList> internalParams, List<Rhino.Geometry.Point3d> extraPoints, Rhino.Geometry.Plane pln, ref IfcTessellatedFaceSet.TessellatedFaceBuilder ic, ref Rhino.Geometry.Plane pl, IfcRepresentationItem.GeometryOptions options, IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature approxNature) {
            return BuildProjectedMesh(face, externalParams, internalParams, extraPoints, pln, ref ic, ref pl, options, options.DeviationTolerance, options.DeviationTolerance, approxNature);
        }
        /// <summary>
        /// Tries to triangulate in a plane first: the given one, then a fitted one, then, only for
        /// BYPASS nature, a best-fit one. If that plane fails, it triangulates in the face's UV
        /// space. Mesh vertex i always matches triangulator vertex i, because both are added in the
        /// same order with rv counting up. On return, xy holds the plane used or Unset, and ic
        /// holds the builder.
        /// </summary>
        internal static Rhino.Geometry.Mesh BuildProjectedMesh(Rhino.Geometry.BrepFace face, IfcRepresentationItem.ClosedPointList externalParams, List<IfcRepresentationItem.ClosedPointList> internalParams, List<Rhino.Geometry.Point3d> extra, Rhino.Geometry.Plane pln, ref IfcTessellatedFaceSet.TessellatedFaceBuilder ic, ref Rhino.Geometry.Plane xy, IfcRepresentationItem.GeometryOptions options, double lineDeviation, double arcDeviation, IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature approxNature) {
            double tolerance = options.Tolerance, deviation = options.DeviationTolerance;

            xy = pln;
            Rhino.Geometry.Polyline polyline1 = new Rhino.Geometry.Polyline(externalParams.Select(x => x.Point3D));
            // The outer points are closed into a ring so plane fitting sees the whole loop; the
            // closing duplicate is left out of the vertex loop below.
            polyline1.Add(polyline1[0]);
            if (!xy.IsValid)
                xy = ArcCalculator.FitPlane(polyline1, deviation);
            Rhino.Geometry.Polyline polyline3 = null;
            if (!xy.IsValid && approxNature == IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.BYPASS) {
                xy = ArcCalculator.FitBestPlane(polyline1, deviation, -1.0);
                Rhino.Geometry.BoundingBox bb = face.GetBoundingBox(xy);
                double h = Math.Max(Math.Abs(bb.Max.Z), Math.Abs(bb.Min.Z));
                Rhino.Geometry.Vector2d vec = new Rhino.Geometry.Vector2d(bb.Max.X - bb.Min.X, bb.Max.Y - bb.Min.Y);
                // The best-fit plane is rejected when the face's out-of-plane height times 25
                // exceeds the diagonal of its footprint. With a diagonal of 100, a height of 3
                // gives 75 and is accepted, while 5 gives 125 and is rejected.
                if ((25 * h) > vec.Length)
                    xy = Rhino.Geometry.Plane.Unset;
                else
                    polyline3 = new Rhino.Geometry.Polyline();
            }

            ic = new();
            List<System.Tuple<int, int, int>> ls = new();
            Rhino.Geometry.Mesh result = new();
            int km = externalParams.Count;
            // Outer vertices get indices 0 to km-1, then inner loops and extra points continue
            // from rv, so triangle indices can be used directly as mesh vertex indices.
            if (xy.IsValid)
            {
                List<IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex> allIV = new();
                bool success = true;
                int rv = 0;
                for (int i = 0; i < km; i++) {
                    Rhino.Geometry.Point3d oa = polyline1[i];
                    result.Vertices.Add(oa);
                    xy.RemapToPlaneSpace(oa, out Rhino.Geometry.Point3d p0);
                    Rhino.Geometry.Point2d uv = new Rhino.Geometry.Point2d(p0.X, p0.Y);
                    allIV.Add(new IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex(rv++, uv) { Point = oa });
                    if (polyline3 != null)
                        polyline3.Add(new Rhino.Geometry.Point3d(p0.X, p0.Y, 0));
                }
                // The self-intersection test runs only for a best-fit plane, where the loop is not
                // close to planar, so a projection that folds over itself is sent to the UV
                // fallback.
                if (polyline3 != null) {
                    polyline3.Add(polyline3[0]);
                    if (ArcCalculator.IsSelfIntersecting(polyline3, tolerance))
                        success = false;
                }
                if (success) {
                    IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceSolver boa = new IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceSolver(allIV, tolerance);
                    Rhino.Geometry.PolylineCurve qrp = new Rhino.Geometry.PolylineCurve(polyline1);
                    if (internalParams.Count > 0) {
                        List<IfcTessellatedFaceSet.TessellatedFaceBuilder.LoopBoundary> innerBounds = new();
                        foreach (IfcRepresentationItem.ClosedPointList isa in internalParams) {
                            List<IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex> points = new();
                            for (int j = 0; j < isa.Count; j++) {
                                Rhino.Geometry.Point3d oa = isa[j].Point3D;
                                result.Vertices.Add(oa);
                                xy.RemapToPlaneSpace(oa, out Rhino.Geometry.Point3d p0);
                                Rhino.Geometry.Point2d uv = new Rhino.Geometry.Point2d(p0.X, p0.Y);
                                IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex item = new IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex(rv++, uv) { Point = oa };
                                points.Add(item);
                            }
                            innerBounds.Add(new IfcTessellatedFaceSet.TessellatedFaceBuilder.LoopBoundary(points, tolerance));
                        }
                        List<IfcTessellatedFaceSet.TessellatedFaceBuilder.LoopBoundary> lt = new();
                        // Inner loops the solver cannot insert come back in lt, and any of them
                        // makes the planar attempt fail.
                        boa.AddInnerLoops(innerBounds, tolerance, ref lt);
                        if (lt.Count > 0)
                            success = false;
                    }
                    // Extra points are mapped into plane space and numbered on from rv through the
                    // ref argument.
                    if (success && extra != null && extra.Count > 0) {
                        List<IfcRepresentationItem.LoopPoint> pdp = new();
                        foreach (Rhino.Geometry.Point3d ptd in extra) {
                            result.Vertices.Add(ptd);
                            xy.RemapToPlaneSpace(ptd, out Rhino.Geometry.Point3d p0);
                            Rhino.Geometry.Point2d uv = new Rhino.Geometry.Point2d(p0.X, p0.Y);
                            pdp.Add(new IfcRepresentationItem.LoopPoint(uv));
                        }
                        boa.AddPoints(pdp, approxNature, lineDeviation, lineDeviation, tolerance, ref rv);
                    }

                    if (success) {
                        ic = new();
                        List<IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex> merged = new();
                        ls = ic.Triangulate(boa, options.DeviationTolerance);
                        // On failure the triangles are dropped and xy is unset, so the UV fallback
                        // runs and the caller sees no plane.
                        if (ic.Failed) {
                            ls.Clear();
                            xy = Rhino.Geometry.Plane.Unset;
                        } else {
                            foreach (IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex pi in merged) {
                                Rhino.Geometry.Point3d oa = xy.PointAt(pi.UV.X, pi.UV.Y);
                                face.ClosestPoint(oa, out double u, out double v);
                                Rhino.Geometry.Point3d ptd = face.PointAt(u, v);
                                result.Vertices.Add(ptd);
                                pi.Point = ptd;
                            }
                        }

                    } else
                        xy = Rhino.Geometry.Plane.Unset;
                }
            }
            // Also runs when the planar path produced no triangles. It uses the surface UV stored
            // on each loop point and keeps each point's nature.
            if (ls.Count == 0) {
                List<IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex> allIV = new();
                // The mesh is rebuilt from scratch so vertices added by the planar attempt do not
                // shift the indices.
                result = new();
                int rv = 0;
                for (; rv < km; rv++) {
                    IfcRepresentationItem.LoopPoint bob = externalParams[rv];
                    result.Vertices.Add(bob.Point3D);
                    allIV.Add(new IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex(rv, bob.Point2D, bob.PointNature) { Point = bob.Point3D });
                }
                IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceSolver boa = new IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceSolver(allIV, tolerance);
                ic = new();
                if (internalParams.Count > 0) {
                    List<IfcTessellatedFaceSet.TessellatedFaceBuilder.LoopBoundary> innerBounds = new();
                    foreach (IfcRepresentationItem.ClosedPointList isa in internalParams) {
                        List<IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex> points = new();
                        for (int j = 0; j < isa.Count; j++) {
                            IfcRepresentationItem.LoopPoint ptd = isa[j];
                            result.Vertices.Add(ptd.Point3D);
                            points.Add(new(rv++, ptd.Point2D, ptd.PointNature) { Point = ptd.Point3D });
                        }
                        innerBounds.Add(new IfcTessellatedFaceSet.TessellatedFaceBuilder.LoopBoundary(points, tolerance));
                    }
                    List<IfcTessellatedFaceSet.TessellatedFaceBuilder.LoopBoundary> lt = new();
                    // East-west focused faces insert holes with the boundary-optimal direction;
                    // every other nature uses ear clipping.
                    IfcTessellatedFaceSet.TessellatedFaceBuilder.FocusDirection ach = approxNature == IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.EastWestFocus ? IfcTessellatedFaceSet.TessellatedFaceBuilder.FocusDirection.BoundaryOptimal : IfcTessellatedFaceSet.TessellatedFaceBuilder.FocusDirection.EarClipper;
                    boa.AddInnerLoopsDirected(innerBounds, ach, tolerance, ref lt);
                    // Here an inner loop that cannot be inserted aborts the whole face with null,
                    // since no other method is left.
                    if (lt.Count > 0)
                        return null;
                    // In this path, extra points are only added when the face has inner loops,
                    // because this block sits inside that check.
                    if (extra != null && extra.Count > 0) {
                        List<IfcRepresentationItem.LoopPoint> pdp = new();
                        foreach (Rhino.Geometry.Point3d ptd in extra) {
                            result.Vertices.Add(ptd);
                            // Extra 3D points are given UV coordinates by projecting them onto the
                            // surface, to match the UV space of the loop points.
                            face.ClosestPoint(ptd, out double xv, out double yv);
                            pdp.Add(new IfcRepresentationItem.LoopPoint(new Rhino.Geometry.Point2d(xv, yv)));
                        }
                        boa.AddPoints(pdp, approxNature, options.DeviationTolerance, options.DeviationTolerance, tolerance, ref rv);
                    }
                }

                // This path triangulates with the model tolerance, while the planar path uses the
                // deviation tolerance.
                ls = ic.Triangulate(boa, tolerance);
                if (ic.Failed)
                    return null;
            }
            // Null means no triangles from either path, which is different from a failure inside
            // CreateFaceMesh's caller.
            if (ls.Count == 0)
                return null;
            foreach (System.Tuple<int, int, int> mni in ls)
                result.Faces.AddFace(mni.Item1, mni.Item2, mni.Item3);
            return result;

        }
        /// <summary>
        /// Creates a vertex under the current index and registers it in the dictionary, the
        /// tessellation and the octree, then increments the counter so index always holds the next
        /// free id.
        /// </summary>
        private static Vertex AddOctreeVertex(Rhino.Geometry.Point3d point3d, ZenviNia.Geometry.NodeOctree octree, Dictionary<int, Vertex> vertices, MeshSection tessell, ref List<int> topLevel, ref int index) {
            Vertex result = new Vertex(index, point3d);
            vertices[index] = result;
            ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = new ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation>(-1, new ZenviNia.Geometry.PointLocation(point3d));
            octree.Add(node);
            tessell.Vertices[result.Index] = result;
            node.Index = result.Index;
            if (topLevel != null)
                topLevel.Add(node.Index);
            index++;
            return result;
        }
        /// <summary>
        /// Returns the vertex the octree already holds at arg, matched by the octree's own search,
        /// or a new one. In both cases the vertex's index is appended to topLevel when topLevel is
        /// non-null.
        /// </summary>
        internal static Vertex FindOrAddVertex(Rhino.Geometry.Point3d arg, ZenviNia.Geometry.NodeOctree octree, Dictionary<int, Vertex> vertices, MeshSection tessell, ref List<int> topLevel, ref int index) {
            ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = octree.Find(arg);
            if (node == null)
                return AddOctreeVertex(arg, octree, vertices, tessell, ref topLevel, ref index);
            if (topLevel != null)
                topLevel.Add(node.Index);
            // This relies on every octree node's index being a key in vertices, which
            // AddOctreeVertex keeps by adding to both together.
            return vertices[node.Index];
        }
        /// <summary>
        /// Builds the plane through the triangle's three vertices and reports true when its normal
        /// differs from the reference plane's normal by more than angle. Equal angles count as not
        /// deviating.
        /// </summary>
        private static bool IsFaceNormalDeviating(Rhino.Geometry.MeshFace face, Rhino.Geometry.Plane plane, double angle, Dictionary<int, Rhino.Geometry.Point3d> allVertices) {
            Rhino.Geometry.Point3d pa = allVertices[face.A], pb = allVertices[face.B], pc = allVertices[face.C];
            Rhino.Geometry.Plane planef = new Rhino.Geometry.Plane(pa, pb, pc);
            double dn = calcAngleBetweenVectors(planef.Normal, plane.Normal);
            if (dn > angle)
                return true;
            return false;
        }
        /// <summary>
        /// Splits a Brep edge into a chain of Edge segments that run from its start vertex to its
        /// end vertex, reusing shared vertices through the octree. Results are cached per edge
        /// index in loopCurves. It returns null for a missing, too-short or degenerate edge.
        /// </summary>
        internal static List<Edge> GetEdgeSegments(Rhino.Geometry.BrepEdge edge, MeshSection tessell, Face parSrf, IfcRepresentationItem.GeometryOptions options, int mwp, ZenviNia.Geometry.NodeOctree octree, Dictionary<int, Vertex> vertices, Dictionary<int, List<Edge>> loopCurves, ref int index) {
            int i = edge.StartVertex.VertexIndex;
            int j = edge.EndVertex.VertexIndex;
            double smp = options.DeviationTolerance;
            double lzb = options.Tolerance;
            // On a cache hit, the shared Edge objects are reassigned to parSrf in place, so every
            // holder of those objects sees the new face.
            if (loopCurves.TryGetValue(edge.EdgeIndex, out List<Edge> pair)) {
                foreach (Edge crv in pair)
                    crv.Face = parSrf;
                // A copy is returned so callers can reverse or change the list without changing
                // the cached chain.
                List<Edge> result = new List<Edge>();
                result.AddRange(pair);
                return result;
            }
            List<Edge> list = new();

            // A BrepEdge is itself a Curve, so it is tessellated directly.
            Rhino.Geometry.Curve crv2 = edge;
            if (crv2 == null)
                return null;
            if (ArcCalculator.GetLength(crv2, lzb) < options.Tolerance)
                return null;

            Rhino.Geometry.Polyline polyline = null;
            // Polyline curves are used as they are, straight edges become their two endpoints, and
            // other curves are sampled at half the deviation tolerance.
            if (crv2 is Rhino.Geometry.PolylineCurve pc)
                polyline = pc.ToPolyline();
            else if (ArcCalculator.IsLinear(crv2, options.DeviationTolerance))
                polyline = new() { crv2.PointAtStart, crv2.PointAtEnd };
            else
                polyline = ArcCalculator.ToPolyline(crv2, smp / 2, lzb, options.ShortLineLength, mwp, options.AngleTolerance);
            if (polyline == null)
                return null;
            Rhino.Geometry.Point3d pt = polyline[0];
            // The end vertices are looked up by Brep vertex index, so vertices must already hold
            // each Brep vertex under its own index.
            Vertex last = vertices[i];
            Rhino.Geometry.Plane pl = parSrf.Plane;
            Vertex end = vertices[j];
            // Only interior polyline points are matched; the first and last are replaced by the
            // Brep's own end vertices so neighbouring edges meet on the same vertex.
            for (int k = 1; k < polyline.Count - 1; k++) {
                Rhino.Geometry.Point3d ptk = polyline[k];
                if (pl.IsValid)
                    ptk = pl.ClosestPoint(ptk);
                List<int> given = null;
                Vertex adder = FindOrAddVertex(ptk, octree, vertices, tessell, ref given, ref index);
                // A point that matches the previous vertex or the end vertex is dropped, which
                // avoids zero-length segments. For points P0 to P3 with P2 matching the end, the
                // chain is start to P1, then P1 to end.
                if (last.Index != adder.Index && end.Index != adder.Index) {
                    list.Add(new Edge(parSrf, last, adder));
                    last = adder;
                }
            }
            // An edge whose interior points all merged away and whose ends share one vertex would
            // produce only a zero-length segment, so it yields nothing.
            if (list.Count == 0 && last.Index == end.Index)
                return null;
            list.Add(new Edge(parSrf, last, end));
            // The chain is cached before a copy is returned, so the next trim that uses this edge,
            // in this face or another, gets the same vertices.
            loopCurves[edge.EdgeIndex] = list;
            List<Edge> result2 = new List<Edge>();
            result2.AddRange(list);
            return result2;
        }
    }
}
