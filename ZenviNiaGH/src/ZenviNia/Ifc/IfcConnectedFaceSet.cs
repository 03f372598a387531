/*
 * Converts between Rhino Brep geometry and the connected face set in both directions. computeCFS
 * turns a Brep into a closed or open shell, while GenerateGeometry and GenerateGeometryFromItems
 * turn the face set back into a mesh, one Brep or per-face Breps, depending on the options and the
 * face count. The loop helpers turn trim edges into polylines and cache each edge's points by edge
 * index in a dictionary the caller shares across faces, so neighbouring loops reuse the same
 * points. AddMeshFaces and TryAddRevolvedFace add Face, FaceLoop and Edge records to a
 * MeshSection, sharing the nodes, links and octree collections so that an edge reached from a
 * second face gets linked to both faces.
 */
using Grasshopper.Kernel.Geometry.Delaunay;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Render;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Ifc
{
    public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// Returns the outer loop polyline first, followed by one polyline per inner loop. A face
        /// without an outer loop gives an empty list, and its inner loops are not examined. The
        /// polylines dictionary is read and filled by BuildLoopPolyline, so passing the same
        /// dictionary for several faces makes shared edges produce the same points.
        /// </summary>
        private static List<Rhino.Geometry.Polyline> CollectLoopPolylines(Rhino.Geometry.BrepFace brepFace, double dDistanceTol, double linLength, Dictionary<int, Polyline> polylines)
        {
            List<Polyline> rc = new List<Polyline>();
            Rhino.Geometry.BrepLoop outerLoop = brepFace.OuterLoop;
            if (outerLoop == null)
                return rc;
            Polyline l = BuildLoopPolyline(outerLoop, dDistanceTol, linLength, polylines);
            // A closed rim repeats its start point, so at least four points are needed to enclose
            // any area. Loops that collapse to fewer points are dropped.
            if (l.Count > 3)
                rc.Add(l);
            foreach (Rhino.Geometry.BrepLoop loop in brepFace.Loops)
            {
                if (loop.LoopType == Rhino.Geometry.BrepLoopType.Inner)
                {
                    Polyline inner = BuildLoopPolyline(loop, dDistanceTol, linLength, polylines);
                    if (inner.Count > 3)
                        rc.Add(inner);
                }
            }
            return rc;
        }
        /// <summary>
        /// Chains the cached or newly divided points of each trim's edge into one rim. The rim
        /// starts at the first trim's start point, taken from the edge end when that trim is
        /// reversed, and every segment after that drops its own first point because that point
        /// equals the previous segment's last point.
        /// </summary>
        private static Polyline BuildLoopPolyline(Rhino.Geometry.BrepLoop loop, double dDistanceTol, double linLength, Dictionary<int, Polyline> polylines)
        {
            Polyline rim = new Polyline();
            rim.Add(loop.Trims[0].IsReversed() ? loop.Trims[0].Edge.PointAtEnd : loop.Trims[0].Edge.PointAtStart);
            foreach (Rhino.Geometry.BrepTrim trim in loop.Trims)
            {
                Rhino.Geometry.Curve edge = trim.Edge;
                if (edge == null) continue;
                double dLength = edge.GetLength();
                // Edges shorter than linLength add no points at all, so the rim goes straight from
                // the previous point to the next edge's points.
                if (dLength < linLength) continue;
                Polyline pl = null;
                if (!polylines.TryGetValue(trim.Edge.EdgeIndex, out pl))
                {
                    // The segment count follows from the edge length divided by the deviation
                    // tolerance. For example, length 10 and tolerance 0.5 give 20 segments, which
                    // are 21 points including both ends. Length 0.6 rounds to 1, which falls into
                    // the two-point straight case.
                    int num = (int)Math.Round(dLength / dDistanceTol, 0);

                    if (num < 2)
                    {
                        pl = new Polyline();
                        pl.Add(edge.PointAtStart);
                        pl.Add(edge.PointAtEnd);
                    }
                    else
                        pl = new Polyline(edge.DivideByCount(num, true).Select((t) => { return edge.PointAt(t); }));
                    // The points are cached in edge direction. Trims that run the other way
                    // reverse them when appending below, so the adjacent face gets the same points
                    // in the opposite order.
                    polylines[trim.Edge.EdgeIndex] = pl;
                }
                if (trim.IsReversed())
                    rim.AddRange(Enumerable.Reverse(pl).Skip(1));
                else
                    rim.AddRange(pl.Skip(1));
            }
            return rim;
        }
        /// <summary>
        /// Solid Breps become closed shells and all others become open shells. A null Brep gives
        /// null.
        /// </summary>
        public static IfcConnectedFaceSet computeCFS(DatabaseIfc db, Rhino.Geometry.Brep brep, IfcRepresentationItem.GeometryToIfcOptions options)
        {
            if (brep == null)
                return null;
            if (brep.IsSolid)
            {
                return IfcClosedShell.CreateFromBrep(db, brep, options);
            }
            return IfcOpenShell.CreateFromBrep(db, brep, options);
        }
        /// <summary>
        /// Tries the forms in this order: a mesh when the options ask for meshes or when the face
        /// count exceeds a positive MaxFacesFacetedAsBrep, then one combined Brep, then one Brep
        /// per face. For example, a limit of 500 with 800 faces produces a mesh. When a mesh is
        /// required but fails, null is returned and this item is added to failures.
        /// </summary>
        internal override System.Collections.Generic.List<Rhino.Geometry.GeometryBase> GenerateGeometry(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref System.Collections.Generic.List<IfcRepresentationItem> failures)
        {
            if(options.ConnectedFaceSetsAsMesh)
            {
                Rhino.Geometry.Mesh m = GetAdjustedMesh(options, cache);
                if (m != null)
                    return new List<Rhino.Geometry.GeometryBase>() { m };
                ggBasic.printMessage("Failed to create Mesh for IfcConnectedFaceSet:" + ToString());
                failures.Add(this);
                return null;
            }
            if(options.MaxFacesFacetedAsBrep>0 && mCfsFaces.Count>options.MaxFacesFacetedAsBrep)
            {
                ggBasic.printMessage("Number of Faces too high (" + mCfsFaces.Count.ToString() + ") producing mesh for IfcConnectedFaceSet:" + StepId.ToString());
                Rhino.Geometry.Mesh m = GetAdjustedMesh(options, cache);
                if (m != null)
                    return new List<Rhino.Geometry.GeometryBase>() { m };
                ggBasic.printMessage("Failed to create Mesh for IfcConnectedFaceSet:" + ToString());
                failures.Add(this);
                return null;
            }
            Rhino.Geometry.Brep b = getBrep(options, cache);
            if (b != null)
                return new List<Rhino.Geometry.GeometryBase>() { b };
            // Fallback path: each face is converted on its own and the successful Breps are
            // returned together. The set is recorded in failures at most once, however many faces
            // fail.
            List<Rhino.Geometry.GeometryBase> breps = new List<GeometryBase>();
            bool isFail = false;
            foreach (IfcFace face in CfsFaces)
            {
                b = face.getBrep(options, cache);
                if(b==null)
                {
                    ggBasic.printMessage("getBrep failed for IfcFace:" + face.ToString());
                    if (!isFail)
                    {
                        isFail = true;
                        failures.Add(this);
                    }
                }
                else
                    breps.Add(b);
            }
            return breps;
        }
        /// <summary>
        /// Produces geometry that has the openings cut out. In mesh mode the mesh is built first
        /// and, when there are openings, a mesh boolean difference is tried. Otherwise, or if that
        /// fails, a Brep within the face limit is cut by ConvertBrepsToGeometry. The uncut mesh, if
        /// any, is the last resort.
        /// </summary>
        internal override System.Collections.Generic.List<Rhino.Geometry.GeometryBase> GenerateGeometryFromItems(IfcRepresentationItem.GeometryGenerateOptions gOptions, System.Collections.Generic.List<IfcRepresentationItem> openings, System.Collections.Generic.List<Rhino.Geometry.Transform> openingTransforms, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> failures)
        {
            Mesh m = null;
            int maxFaces = gOptions.MaxFacesFacetedAsBrep;
            if (gOptions.ConnectedFaceSetsAsMesh)
            {
                m = this.GetAdjustedMesh(gOptions, cache);
                if (m != null && openings.Count > 0)
                {
                    // Once a mesh exists and openings have to be cut, the face limit is lifted, so
                    // the Brep route below is tried for any face count if the mesh boolean gives
                    // nothing usable.
                    maxFaces = int.MaxValue;
                    List<Mesh> cutters = new List<Mesh>();
                    for (int i = 0; i < openings.Count; i++)
                    {
                        Mesh opening = openings[i].GetAdjustedMesh(gOptions, cache);
                        if (opening != null && opening.IsValid)
                        {
                            // Each opening mesh is moved by the transform with the same index, so
                            // openings and openingTransforms must be parallel lists.
                            opening.Transform(openingTransforms[i]);
                            cutters.Add(opening);
                        }
                    }
                    if (cutters.Count > 0)
                    {
                        try
                        {
                            Mesh[] results = Rhino.Geometry.Mesh.CreateBooleanDifference(new List<Mesh>() { m }, cutters);
                            // Only a single closed result is accepted. Several pieces, an open
                            // result or an exception all fall through to the Brep attempt.
                            if (results != null && results.Length == 1 && results[0].IsClosed)
                                return new List<Rhino.Geometry.GeometryBase>() { results[0] };
                        }
                        catch { }
                    }
                }
            }
            // The Brep route runs when there is no face limit, or when the face count is within
            // maxFaces, which is unlimited after a mesh boolean attempt. In mesh mode without
            // openings a Brep within the limit is still preferred over the mesh built above.
            if (gOptions.MaxFacesFacetedAsBrep <= 0 || mCfsFaces.Count <= maxFaces)
            {
                Rhino.Geometry.Brep brep = getBrep(maxFaces, false, gOptions.Tolerance, gOptions.AngleTolerance);
                if (brep != null && brep.IsValid)
                {
                    List<Rhino.Geometry.GeometryBase> opens = ConvertBrepsToGeometry(brep, openings, openingTransforms, gOptions, cache, ref failures);
                    if (opens != null && opens.Count > 0)
                        return opens;
                }
            }
            if (m != null)
                return new List<Rhino.Geometry.GeometryBase>() { m };
            return null;
        }
        /// <summary>
        /// Moves each cartesian point under this item in place. Points are keyed by StepId, so an
        /// instance reached through several faces is transformed only once, not once per reference.
        /// Always reports success.
        /// </summary>
        internal override bool TransformPoints(Rhino.Geometry.Transform t)
        {
            List<IfcCartesianPoint> pts = this.Extract<IfcCartesianPoint>();
            Dictionary<int, IfcCartesianPoint> cpts = new Dictionary<int, IfcCartesianPoint>();
            foreach (IfcCartesianPoint cpt in pts)
            {
                if (cpts.ContainsKey(cpt.StepId))
                    continue;
                Rhino.Geometry.Point3d p = cpt.Location;
                p.Transform(t);
                cpt.mLocation = p;
                cpts[cpt.StepId] = cpt;
            }
            return true;
        }

        /// <summary>
        /// Adds the faces of a tessellated Brep face to the section. The mesh vertex numbers are
        /// mapped through indices to keys of nodes, so every mesh vertex must already have its
        /// entry in indices. The links dictionary, keyed by vertex pair, is shared across calls so
        /// that neighbouring faces meet on the same Edge.
        /// </summary>
        internal static void AddMeshFaces(Rhino.Geometry.Mesh m, Rhino.Geometry.BrepFace face, MeshSection ctx, IfcRepresentationItem.GeometryOptions opts, Dictionary<int, Vertex> nodes, Dictionary<string, Edge> links, ZenviNia.Geometry.NodeOctree localOctree, Dictionary<int, List<Edge>> faceLinks, List<int> indices, ref int tagNumbering)
        {
            if (m.Faces.Count == 0)
                return;
            // A single mesh face, or two triangles, is treated as a planar face: one Face is
            // traced from the Brep face's outer loop rather than from the mesh, keeping the
            // original boundary vertices.
            if (m.Faces.Count == 1 || (m.Faces.Count == 2 && m.Faces.TriangleCount == 2))
            {
                Face nface = new Face(ctx, ctx.Faces.Count, Rhino.Geometry.Plane.Unset);
                FaceLoop face1 = TraceLoop(face.OuterLoop, ctx, nface, face.OrientationIsReversed, opts, localOctree, nodes, faceLinks, ref tagNumbering);
                nface.Bounds.Add(face1);
            }
            else
            {
                // Flipping the mesh when the Brep face orientation is reversed makes the vertex
                // order, and so the plane normal built from it, follow the face's outward side.
                if (face.OrientationIsReversed)
                    m.Flip(true, true, true);
                for (int j = 0; j < m.Faces.Count; j++)
                {
                    Rhino.Geometry.MeshFace f = m.Faces[j];
                    Vertex n0 = nodes[indices[f.A]], n1 = nodes[indices[f.B]], n2 = nodes[indices[f.C]];
                    // Mesh faces where two corners map to the same node have collapsed into a line
                    // or a point, and are skipped before a plane is built from them.
                    if (n0.Index == n1.Index || n1.Index == n2.Index || n2.Index == n0.Index)
                        continue;
                    Plane plane = new Plane(n0.Point, n1.Point, n2.Point);
                    Face nface = new Face(ctx, ctx.Faces.Count, plane);
                    List<Vertex> lnodes = new List<Vertex>();
                    lnodes.Add(n0);
                    lnodes.Add(n1);
                    lnodes.Add(n2);
                    List<Tuple<Vertex, Vertex>> ts = new List<Tuple<Vertex, Vertex>>();
                    ts.Add(new Tuple<Vertex, Vertex>(n0, n1));
                    ts.Add(new Tuple<Vertex, Vertex>(n1, n2));
                    // Quad faces close through the fourth vertex: n0-n1, n1-n2, n2-n3, n3-n0.
                    // Triangles close with n2-n0. The edge order matches the vertex order passed
                    // to FaceLoop.
                    if (f.IsQuad)
                    {
                        Vertex n3 = nodes[indices[f.D]];
                        lnodes.Add(n3);
                        ts.Add(new Tuple<Vertex, Vertex>(n2, n3));
                        ts.Add(new Tuple<Vertex, Vertex>(n3, n0));
                    }
                    else
                        ts.Add(new Tuple<Vertex, Vertex>(n2, n0));
                    List<Edge> plinks = new List<Edge>();
                    foreach (Tuple<Vertex, Vertex> t in ts)
                    {
                        Edge olink = null;
                        string par = Edge.GetKey(t.Item1, t.Item2);
                        // An existing link is the edge already created by a neighbouring face.
                        // This face is recorded on it through SecondFace instead of adding a duplicate
                        // link.
                        if (links.TryGetValue(par, out olink))
                            olink.SecondFace = nface;
                        else
                        {
                            olink = new Edge(nface, t.Item1, t.Item2);
                            links[olink.Key] = olink;
                        }
                        plinks.Add(olink);
                    }
                    FaceLoop face1 = new FaceLoop(nface, lnodes, plinks);
                    nface.Bounds.Add(face1);
                }
            }
        }
        /// <summary>
        /// Meshes a face of a surface of revolution and returns false when the face does not fit
        /// the handled shapes. The first case is a full 360-degree revolution of an arc: it builds
        /// a projected mesh seeded with section points. The second case is a four-trim face with a
        /// singular trim next to two seams: it sweeps the seam profile around the axis. Faces with
        /// inner loops are rejected at the start.
        /// </summary>
        private static bool TryAddRevolvedFace(Rhino.Geometry.BrepFace face, Rhino.Geometry.RevSurface revSurface, MeshSection ctx, IfcRepresentationItem.GeometryOptions opts, int vertexLimit, ZenviNia.Geometry.NodeOctree octree, Dictionary<int, List<Edge>> faceLinks, Dictionary<int, Vertex> nodes, Dictionary<string, Edge> links, List<List<PathPoint>> tLinks, List<int> indices, ref int tagNumbering)
        {
            Face lfc = new Face(null, -1, Rhino.Geometry.Plane.Unset);
            List<Rhino.Geometry.BrepTrim> trims = face.OuterLoop.Trims.ToList();
            if (face.Loops.Count > 1)
                return false;
            double dTol = opts.Tolerance;
            double dDistanceTol = opts.DeviationTolerance;
            double AngleTolerance = 0.00017453292519943294;
            // The first case applies only when the profile is an arc and the revolution runs from
            // about zero to about a full turn, within AngleTolerance at both ends.
            if (revSurface.Curve is Rhino.Geometry.ArcCurve ac && revSurface.Angle.Min < AngleTolerance && revSurface.Angle.Max + AngleTolerance > ggBasic.TWOPI)
            {
                Rhino.Geometry.Line line = revSurface.Axis;
                double dS = line.ClosestParameter(ac.PointAtStart);
                double dE = line.ClosestParameter(ac.PointAtEnd);
                Rhino.Geometry.Point3d pS = line.PointAt(dS), pE = line.PointAt(dE);
                Rhino.Geometry.Vector3d vAxis = line.UnitTangent;
                Rhino.Geometry.Arc arc = ac.Arc;
                Rhino.Geometry.Plane plDet = arc.Plane;
                // planeXr contains the axis direction and the arc plane normal. Its normal, used
                // as the X axis of plane, is therefore perpendicular to both of them.
                Rhino.Geometry.Plane planeXr = new Rhino.Geometry.Plane(plDet.Origin, vAxis, plDet.Normal);
                Plane plane = new Plane(plDet.Origin, planeXr.Normal, plDet.Normal);
                Plane inputPlane = Plane.Unset;
                Rhino.Geometry.Brep brep = face.DuplicateFace(false);
                Rhino.Geometry.BoundingBox bbox = brep.GetBoundingBox(plane);
                // If more of the face lies below the plane than above it, the X axis is reversed,
                // which also reverses Z, so the face lies mostly on the positive Z side of plane.
                if (bbox.Max.Z < Math.Abs(bbox.Min.Z))
                    plane = new Plane(plane.Origin, -planeXr.Normal, plDet.Normal);
                Plane cpPlane = plane;
                if (!Rhino.Geometry.Intersect.Intersection.BrepPlane(brep, planeXr, opts.Tolerance, out Rhino.Geometry.Curve[] cs, out Rhino.Geometry.Point3d[] pts))
                    return false;
                if (cs.Length > 1)
                    cs = Rhino.Geometry.Curve.JoinCurves(cs, dDistanceTol);
                // The cut through planeXr has to join into exactly one curve, and that curve
                // provides the outline stations. Zero or several pieces make the whole method
                // return false.
                if (cs.Length != 1)
                    return false;
                Rhino.Geometry.Polyline outline = ArcCalculator.polylineFromCurveUniform(cs[0], dDistanceTol / 2, dTol, opts.ShortLineLength, vertexLimit, opts.AngleTolerance);
                List<Rhino.Geometry.Point3d> rp = new List<Rhino.Geometry.Point3d>();
                // For each interior outline point, a plane parallel to the arc plane is placed
                // through that point and the face is cut with it. The interior points of each cut
                // curve are collected into rp as extra mesh points. Outline endpoints and section
                // endpoints are skipped, since they lie on the boundary.
                for (int i = 1; i < outline.Count - 1; i++)
                {
                    plDet.RemapToPlaneSpace(outline[i], out Rhino.Geometry.Point3d ptOut);
                    Rhino.Geometry.Plane section = new Rhino.Geometry.Plane(plDet.PointAt(ptOut.X, ptOut.Y, ptOut.Z), plDet.XAxis, plDet.YAxis);
                    if (Rhino.Geometry.Intersect.Intersection.BrepPlane(brep, section, opts.Tolerance, out Rhino.Geometry.Curve[] css, out Rhino.Geometry.Point3d[] ptss))
                    {
                        if (css.Length > 1)
                            css = Rhino.Geometry.Curve.JoinCurves(css, dDistanceTol);
                        foreach (Rhino.Geometry.Curve c in css)
                        {
                            Rhino.Geometry.Polyline oline = ArcCalculator.polylineFromCurveUniform(c, dDistanceTol / 2, dTol, opts.ShortLineLength, vertexLimit, opts.AngleTolerance);
                            for (int j = 1; j < oline.Count - 1; j++)
                            {
                                Rhino.Geometry.Point3d pt = oline[j];
                                rp.Add(pt);
                            }
                        }
                    }
                }
                double tol1 = 0;
                List<Vertex> cnodes = new List<Vertex>();
                IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature nature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.General;
                IfcRepresentationItem.ClosedPointList input = TrimLoopVertices(face, face.OuterLoop, ctx, opts, vertexLimit, octree, faceLinks, nodes, links, false, tLinks, ref tol1, ref cnodes, ref tagNumbering, ref inputPlane, ref nature);
                // nature is reset to General whatever TrimLoopVertices returned.
                nature = IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature.General;
                IfcTessellatedFaceSet.TessellatedFaceBuilder map = new IfcTessellatedFaceSet.TessellatedFaceBuilder();
                List<IfcRepresentationItem.ClosedPointList> undone = new List<IfcRepresentationItem.ClosedPointList>();
                Rhino.Geometry.Mesh mout = BuildProjectedMesh(face, input, undone, rp, plane, ref map, ref cpPlane, opts, opts.DeviationTolerance, 0, nature);
                if (mout != null && mout.IsValid)
                {
                    // AddMeshFaces looks nodes up through indices by mesh vertex number, so every
                    // vertex of mout is passed through FindOrAddVertex with indices before the
                    // faces are added.
                    foreach (Rhino.Geometry.Point3d pt in mout.Vertices.ToPoint3dArray())
                    {
                        FindOrAddVertex(pt, octree, nodes, ctx, ref indices, ref tagNumbering);
                    }
                    AddMeshFaces(mout, face, ctx, opts, nodes, links, octree, faceLinks, indices, ref tagNumbering);
                    return true;
                }
            }
            // The sweep case needs exactly four outer trims. One of them must be singular, meaning
            // the pole on the axis, and the next three, in cyclic order, are taken as first,
            // axisEdge and end.
            if (trims.Count != 4)
                return false;
            Rhino.Geometry.Line axis = revSurface.Axis;
            Rhino.Geometry.BrepTrim axisEdge = null, first = null, end = null;
            // Example: when trims[1] is singular, first is trims[2], axisEdge is trims[3] and end
            // wraps round to trims[0]. When no trim is singular, axisEdge stays null and the
            // method returns false.
            if (trims[0].TrimType == Rhino.Geometry.BrepTrimType.Singular)
            {
                first = trims[1];
                axisEdge = trims[2];
                end = trims[3];
            }
            else if (trims[1].TrimType == Rhino.Geometry.BrepTrimType.Singular)
            {
                first = trims[2];
                axisEdge = trims[3];
                end = trims[0];
            }
            else if (trims[2].TrimType == Rhino.Geometry.BrepTrimType.Singular)
            {
                first = trims[3];
                axisEdge = trims[0];
                end = trims[1];
            }
            else if (trims[3].TrimType == Rhino.Geometry.BrepTrimType.Singular)
            {
                first = trims[0];
                axisEdge = trims[1];
                end = trims[2];
            }
            if (axisEdge != null)
            {
                // indices is replaced with a new list here, so entries that FindOrAddVertex adds
                // in this case do not mix with earlier ones.
                indices = new List<int>();
                if (first.TrimType == Rhino.Geometry.BrepTrimType.Seam && end.TrimType == Rhino.Geometry.BrepTrimType.Seam)
                {
                    List<Edge> firstLinks = GetEdgeSegments(axisEdge.Edge, ctx, lfc, opts, vertexLimit, octree, nodes, faceLinks, ref tagNumbering);
                    bool firstReversed = axisEdge.IsReversed();
                    List<PathPoint> fuses = firstLinks.ConvertAll<PathPoint>((t) => { return new PathPoint(t, firstReversed); });
                    List<Edge> endLinks = GetEdgeSegments(first.Edge, ctx, lfc, opts, vertexLimit, octree, nodes, faceLinks, ref tagNumbering);
                    bool endReversed = first.IsReversed();
                    List<PathPoint> ends = endLinks.ConvertAll<PathPoint>((t) => { return new PathPoint(t, endReversed); });
                    // fuses are the segments along axisEdge and ends are the segments along the
                    // seam in first. axisPlane is fixed by a point on the axis, the seam's first
                    // node and the start of the first fuse segment.
                    Vertex lastFirstNode = ends[0].Start, lastEndNode = fuses[0].Start;
                    Rhino.Geometry.Point3d startPoint = axis.ClosestPoint(lastEndNode.Point, false);
                    Rhino.Geometry.Plane axisPlane = new Rhino.Geometry.Plane(startPoint, lastFirstNode.Point, lastEndNode.Point);
                    Rhino.Geometry.Polyline profile = new Rhino.Geometry.Polyline();
                    List<Vertex> outerNodes = new List<Vertex>();
                    // The seam nodes after its first one are stored as coordinates in axisPlane.
                    // This gives a profile that can be placed into any other plane built the same
                    // way.
                    for (int i = 1; i < ends.Count; i++)
                    {
                        var node = ends[i].Start;
                        var pt = node.Point;
                        axisPlane.RemapToPlaneSpace(pt, out var pr);
                        profile.Add(pr);
                        outerNodes.Add(node);
                    }
                    // outerNodes and outerLinks hold the previous ring of the sweep. inList and
                    // inLinks keep the original seam ring so that the last strip can close back
                    // onto it.
                    outerNodes.Add(lastEndNode);
                    List<Vertex> inList = new List<Vertex>(outerNodes);
                    List<Edge> outerLinks = ends.ConvertAll<Edge>((t) => { return t.vhh; });
                    List<Edge> inLinks = new List<Edge>(outerLinks);
                    for (int i = 1; i < fuses.Count; i++)
                    {
                        var pen = fuses[i - 1];
                        Vertex nextNode = fuses[i].Start;
                        // end_Plane keeps the same origin and the same X point as axisPlane and
                        // only takes nextNode as its third point. Mapping the profile coordinates
                        // into it places the profile at the position of the next fuse point.
                        Rhino.Geometry.Plane end_Plane = new Rhino.Geometry.Plane(startPoint, lastFirstNode.Point, nextNode.Point);
                        List<Vertex> lnodesOuter = new List<Vertex>();
                        List<Edge> lplinksOuterOut = new List<Edge>();
                        Vertex lastLoc = lastFirstNode;
                        foreach (Rhino.Geometry.Point3d ptt in profile)
                        {
                            Rhino.Geometry.Point3d outPt = end_Plane.PointAt(ptt.X, ptt.Y, ptt.Z);
                            Vertex nextt = FindOrAddVertex(outPt, octree, nodes, ctx, ref indices, ref tagNumbering);
                            lnodesOuter.Add(nextt);
                            // The new ring is chained from lastFirstNode through each placed
                            // profile point and then to nextNode, so it has one more edge than it
                            // has placed points.
                            Edge link = new Edge(lfc, lastLoc, nextt);
                            lplinksOuterOut.Add(link);
                            lastLoc = nextt;
                        }
                        Edge linkout = new Edge(lfc, lastLoc, nextNode);
                        lplinksOuterOut.Add(linkout);
                        lnodesOuter.Add(nextNode);
                        // A strip of triangles is added between the previous ring and the new
                        // ring, and the new ring then becomes the previous ring for the next fuse
                        // point.
                        AddTriangles(ctx, outerNodes, lnodesOuter, lastFirstNode, lastEndNode, nextNode, outerLinks, lplinksOuterOut, pen.ebi);
                        outerNodes = lnodesOuter;
                        lastEndNode = nextNode;
                        outerLinks = lplinksOuterOut;
                    }
                    PathPoint lastf = fuses.Last();
                    // The closing strip joins the last swept ring back to the original seam ring,
                    // completing the full turn of the sweep.
                    AddTriangles(ctx, outerNodes, inList, lastFirstNode, lastEndNode, lastf.vhh, outerLinks, inLinks, lastf.ebi);
                    return true;
                }
            }
            return false;
        }
    }
}
