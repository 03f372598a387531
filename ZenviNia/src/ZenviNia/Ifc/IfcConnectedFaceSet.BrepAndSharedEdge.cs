/*
 * Builds one Rhino brep for a connected face set, and defines the edge record used when
 * triangulated faces are refined against their surfaces. BuildBrep checks the product geometry
 * cache first, then tries the topological build, then joins per-face breps through
 * BuildJoinedBrep, and stores whichever result succeeds in the cache. SharedEdge records a mesh
 * edge between two vertex indices, keyed by the unordered pair, along with the indices of its two
 * adjacent mesh faces. TryFindEdgePoint looks for the point where the straight edge strays
 * furthest from the face surface, and Split inserts that point as a new vertex and creates the two
 * half-edges.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Geometry;
using ZenviNia.STEP;

using Rhino.Geometry;

namespace ZenviNia.Ifc
{
    public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
    {
        /// <summary>The brep of the face set (see BuildBrep).</summary>
        internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return BuildBrep(options, false, cache); }
        /// <summary>
        /// When a cache is given, the brep it already holds for this item is returned as is.
        /// Otherwise a valid topological brep is cached and returned directly, while a joined brep
        /// is cached and a duplicate of it is returned. Null means no route produced a brep, or the
        /// face count exceeded the option limit.
        /// </summary>
        internal Brep BuildBrep(GeometryGenerateOptions options, bool forcedMesh, IfcProduct.GeometryCache ps)
        {
            if (ps != null)
            {
                List<GeometryBase> matches = ps.tryToGetGeometry(this);
                if (matches != null)
                {
                    Brep ofMatches = matches.First() as Brep;
                    if (ofMatches != null)
                        return ofMatches;
                }
            }
            Brep brep = null;
            brep = BuildTopologicalBrep(options, ps);
            if (brep != null && brep.IsValid)
            {
                if(ps != null)
                    ps.addGeometry(this, new List<GeometryBase>() { brep });
                return brep;
            }
            // A positive MaxFacesFacetedAsBrep caps the joined build. For example, a limit of 500
            // with 800 faces prints a message and returns null before any per-face brep is built.
            if(options.MaxFacesFacetedAsBrep > 0 && mCfsFaces.Count > options.MaxFacesFacetedAsBrep)
            {
                ggBasic.printMessage("faces in set above " + mCfsFaces.Count.ToString() + " > " + options.MaxFacesFacetedAsBrep.ToString() + " IfcConnectedFaceSet=#"+ StepId.ToString());
                return null;
            }
            // This only warns about very large sets; the build still goes ahead unless the limit
            // was left at int.MaxValue, in which case no message is printed.
            if (options.MaxFacesFacetedAsBrep < int.MaxValue && mCfsFaces.Count > 1000)
                ggBasic.printMessage("Creating a face-set consisting of " + mCfsFaces.Count.ToString() + " faces.Will likely run out of merits from #" + StepId.ToString() + " ggRhino has been optimised to work upto 100.");
            brep = BuildJoinedBrep(options, forcedMesh, ps);
            if (brep != null && brep.IsValid  )
            {
                if(ps != null)
                    ps.addGeometry(this, new List<GeometryBase>() { brep });
                return brep.DuplicateBrep();
            }
            // The face list is snapshotted before the second join attempt and written back through
            // CfsFaces afterwards, with mOptimized cleared. Unlike the first attempt, this result
            // is cached and returned even when it is not valid, as long as it is not null.
            List<IfcFace> toEdit = mCfsFaces.ToList();
            brep = BuildJoinedBrep(options, forcedMesh, ps);
            mOptimized = false;
            CfsFaces.Clear();
            CfsFaces.AddRange(toEdit);
            if (brep == null)
                return null;
            if (ps != null)
                ps.addGeometry(this, new List<GeometryBase>() { brep });
            return brep.DuplicateBrep();
        }

        /// <summary>
        /// Faces whose brep is null are skipped; if none yields a brep, the result is null.
        /// </summary>
        private Brep BuildJoinedBrep(GeometryGenerateOptions options, bool forcedMesh, IfcProduct.GeometryCache ps)
        {
            List<IfcFace> toEval = mCfsFaces.ToList();
            List<Brep> subBreps = new List<Brep>(mCfsFaces.Count);
            foreach (IfcFace face in toEval)
            {
                Brep item = face.getBrep(options, ps);
                if (item != null)
                    subBreps.Add(item);
            }
            if (subBreps.Count == 0)
                return null;
            // After the join, any closed piece that faces inward is flipped, so every solid piece
            // points outward before it is returned or merged.
            Brep[] breps = Brep.JoinBreps(subBreps, options.DeviationTolerance);
            if (breps != null && breps.Length > 0)
            {
                for (int i = 0; i < breps.Length; i++)
                {
                    Brep b = breps[i];
                    if (b.IsSolid && b.SolidOrientation == BrepSolidOrientation.Inward)
                        b.Flip();
                }
                if (breps.Length == 1)
                    return breps[0];
                // Several leftover pieces are merged only when they are few compared with the face
                // count. For example, 400 faces give a threshold of max(10, 20) = 20, so 15 pieces
                // are merged and 25 pieces give null. The merge is retried with the coarser
                // Tolerance when the DeviationTolerance result is null or invalid.
                if (breps.Length < Math.Max(10, mCfsFaces.Count / 20))
                {
                    Brep ret = Brep.MergeBreps(breps, options.DeviationTolerance);
                    if (ret ==null || !ret.IsValid)
                        ret = Brep.MergeBreps(breps, options.Tolerance);
                    if (ret != null)
                        return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Endpoint vertex indices sit in FaceIdA/FaceIdB and adjacent mesh face indices sit in
        /// VertexIndexA/VertexIndexB, because the constructor assigns them that way. Split fields
        /// stay unset (-1 or Unset) until TryFindEdgePoint or Split fills them.
        /// </summary>
        internal class SharedEdge
        {
            private double length;
            internal SharedEdge SplitFirst;
            internal SharedEdge SplitSecond;

            private int faceIdA = -1;
            private int faceIdB = -1;
            private Point3d pointA = Point3d.Unset;
            private Point3d pointB = Point3d.Unset;
            private Point2d uvA = Point2d.Unset;
            private Point2d uvB = Point2d.Unset;
            internal int VertexIndexA = -1;
            internal int VertexIndexB = -1;
            private string key = "";
            internal Point3d SplitPoint = Point3d.Unset;
            internal Point2d SplitUv = Point2d.Unset;
            internal double SplitLength = -1;
            internal int SplitIndex = -1;

            internal int FaceIdA { get { return faceIdA; } private set { faceIdA = value; } }
            internal int FaceIdB { get { return faceIdB; } private set { faceIdB = value; } }
            internal Point3d PointA { get { return pointA; } private set { pointA = value; } }
            internal Point3d PointB { get { return pointB; } private set { pointB = value; } }
            internal Point2d UvA { get { return uvA; } private set { uvA = value; } }
            internal Point2d UvB { get { return uvB; } private set { uvB = value; } }
            internal double Length { get { return length; } private set { length = value; } }
            internal string Key { get { return key; } private set { key = value; } }

            internal SharedEdge(IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex start, IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex end, int firstFace, int secondFace)
                : this(start.Index, start.Point, start.UV, end.Index, end.Point, end.UV, firstFace, secondFace)
            {
            }
            /// <summary>
            /// The constructor stores startId/endId in FaceIdA/FaceIdB and firstFace/secondFace in
            /// VertexIndexA/VertexIndexB. Length is the 3D chord between the two points.
            /// </summary>
            internal SharedEdge(int startId, Point3d startPoint, Point2d startUv, int endId, Point3d endPoint, Point2d endUv, int firstFace, int secondFace)
            {
                FaceIdA = startId;
                FaceIdB = endId;
                PointA = startPoint;
                PointB = endPoint;
                VertexIndexA = firstFace;
                VertexIndexB = secondFace;
                Length = PointB.DistanceTo(PointA);
                Key = MakeKey(startId, endId);
                UvA = startUv;
                UvB = endUv;
            }

            /// <summary>
            /// The smaller index always comes first, so MakeKey(7, 3) and MakeKey(3, 7) give the
            /// same key and an edge is found from either direction.
            /// </summary>
            internal static string MakeKey(int first, int second)
            {
                if (first >= second)
                    return second.ToString() + StringTable.DecodeString(62032) + first.ToString();
                return first.ToString() + StringTable.DecodeString(62032) + second.ToString();
            }

            public override string ToString()
            {
                // The split part of the text appears only once SplitIndex has been set, that is,
                // when it is zero or more.
                return FaceIdA.ToString() + StringTable.DecodeString(62041) + FaceIdB.ToString() + StringTable.DecodeString(62379) +
                    (SplitIndex < 0 ? "" : StringTable.DecodeString(62389) + SplitIndex.ToString() + StringTable.DecodeString(62415)) +
                    VertexIndexA.ToString() + StringTable.DecodeString(62379) + VertexIndexB.ToString();
            }

            /// <summary>
            /// The edge must already hold a SplitPoint and SplitUv from TryFindEdgePoint.
            /// SplitIndex takes the point count before the add, so it is the new point's index in
            /// points. The vertex also goes to the mesh and, through AddVertex, to the octree and
            /// vertex map.
            /// </summary>
            internal void Split(Mesh mesh, List<Point3d> points, List<Point2d> uvs, MeshSection section, ref List<int> indices, NodeOctree octree, Dictionary<int, Vertex> vertices, ref int count)
            {
                SplitIndex = points.Count;
                Point3d point = SplitPoint;
                mesh.Vertices.Add(point);
                points.Add(point);
                IfcConnectedFaceSet.AddVertex(point, octree, vertices, section, ref indices, ref count);
                // Both half-edges keep the parent's two face indices, so later face renumbering
                // has to go through SetFaceIndex on each of them.
                SplitFirst = new SharedEdge(FaceIdA, PointA, UvA, SplitIndex, SplitPoint, SplitUv, VertexIndexA, VertexIndexB);
                SplitSecond = new SharedEdge(SplitIndex, SplitPoint, SplitUv, FaceIdB, PointB, UvB, VertexIndexA, VertexIndexB);
            }

            /// <summary>
            /// Returns true when a split point farther than the deviation limit from the straight
            /// edge is found, trying in turn a seam-crossing check (attempt 1 only), a curve pushed
            /// up from the UV segment, and sampling along the edge. Attempts from 3 on reject
            /// deviations longer than the edge itself.
            /// </summary>
            internal bool TryFindEdgePoint(BrepFace face, bool projectToSurface, int attempt, Mesh mesh, Dictionary<string, SharedEdge> edges, IfcRepresentationItem.GeometryOptions options, double maxDeviation)
            {
                double tolerance = options.Tolerance;
                double limit = options.DeviationTolerance;
                // A larger measured deviation raises the limit just above it. For example,
                // DeviationTolerance 0.01 and maxDeviation 0.02 give limit 0.021 and fitTolerance
                // 0.0021, and edges shorter than 0.084 are not split.
                if (maxDeviation > limit)
                    limit = 1.05 * maxDeviation;
                double fitTolerance = limit / 10;
                double largest = limit;
                Curve edgeCurve = null;
                Line line = new Line(PointA, PointB);
                if (line.Length < 4 * limit)
                    return false;
                LineCurve lineCurve = new LineCurve(line);
                Point2d start = UvA;
                Point2d end = UvB;
                if (!projectToSurface)
                {
                    bool closedU = face.IsClosed(0);
                    bool closedV = face.IsClosed(1);
                    Interval domainU = face.Domain(0);
                    Interval domainV = face.Domain(1);
                    if (attempt == 1)
                    {
                        bool crossesMid = false;
                        double spanU = Math.Abs(start.X - end.X);
                        double spanV = Math.Abs(start.Y - end.Y);
                        if (closedU)
                        {
                            double marginU = domainU.Length / 20;
                            // On a closed face, the UV segment counts as crossing the domain
                            // middle when it runs mainly along the closed direction and both ends
                            // clear the middle by a twentieth of the domain length. Only U is
                            // tested when U is closed.
                            if (spanU > spanV && (domainU.Mid > start.X + marginU && domainU.Mid + marginU < end.X || domainU.Mid > end.X + marginU && domainU.Mid + marginU < start.X))
                                crossesMid = true;
                        }
                        else if (closedV)
                        {
                            double marginV = domainV.Length / 20;
                            if (spanV > spanU)
                            {
                                if (domainV.Mid > start.Y + marginV && domainV.Mid + marginV < end.Y || domainV.Mid > end.Y + marginV && domainV.Mid + marginV < start.Y)
                                    crossesMid = true;
                            }
                        }
                        if (crossesMid)
                        {
                            // In the closed direction the sample sits on the domain middle; the
                            // other coordinate comes from the neighbouring triangles' edge
                            // midpoints when available, or else from the endpoints' average.
                            double u = closedU ? domainU.Mid : (start.X + end.X) / 2;
                            double v = closedV ? domainV.Mid : (start.Y + end.Y) / 2;
                            Point2d mid = MidUv(mesh, edges);
                            if (mid.IsValid)
                            {
                                if (closedU)
                                    v = mid.Y;
                                if (closedV)
                                    u = mid.X;
                            }
                            Point3d surfacePoint = face.PointAt(u, v);
                            double t;
                            if (lineCurve.ClosestPoint(surfacePoint, out t))
                            {
                                Point3d linePoint = lineCurve.PointAt(t);
                                double distance = linePoint.DistanceTo(surfacePoint);
                                if (distance > limit)
                                {
                                    SplitPoint = surfacePoint;
                                    SplitLength = distance;
                                    SplitUv = new Point2d(u, v);
                                    return true;
                                }
                            }
                        }
                    }
                    Line uvLine = new Line(start.X, start.Y, 0, end.X, end.Y, 0);
                    edgeCurve = face.Pushup(new LineCurve(uvLine), fitTolerance);
                    // When the UV line cannot be pushed up, attempts 1 and 2 pull the 3D line back
                    // onto the surface and push that result up instead.
                    if (attempt < 3 && edgeCurve == null)
                    {
                        Curve pulled = face.Pullback(lineCurve, fitTolerance);
                        if (pulled != null)
                            edgeCurve = face.Pushup(pulled, fitTolerance);
                    }
                }
                if (edgeCurve != null)
                {
                    double startDistance = edgeCurve.PointAtStart.DistanceTo(line.From);
                    double endDistance = edgeCurve.PointAtEnd.DistanceTo(line.To);
                    double maxDistance, maxParameterA, maxParameterB, minDistance, minParameterA, minParameterB;
                    // The pushed-up curve is used only when its ends lie within the limit of the
                    // edge's ends. If even its farthest gap to the line is below the limit, the
                    // edge needs no split.
                    if (startDistance < limit && endDistance < limit && Curve.GetDistancesBetweenCurves(lineCurve, edgeCurve, tolerance, out maxDistance, out maxParameterA, out maxParameterB, out minDistance, out minParameterA, out minParameterB))
                    {
                        if (maxDistance < limit)
                            return false;
                        Point3d curvePoint = lineCurve.PointAt(maxParameterA);
                        double u, v;
                        face.ClosestPoint(curvePoint, out u, out v);
                        Point3d surfacePoint = face.PointAt(u, v);
                        // The split is taken on the pushed-up curve, at the parameter of greatest
                        // gap, but only when the surface itself lies beyond the limit there.
                        if (curvePoint.DistanceTo(surfacePoint) > limit)
                        {
                            if (IsBeyondEnd(maxDistance, attempt))
                                return false;
                            SplitPoint = edgeCurve.PointAt(maxParameterB);
                            SplitLength = maxDistance;
                            SplitUv = new Point2d(u, v);
                            return true;
                        }
                    }
                }
                Vector2d uvDirection = end - start;
                Vector3d direction = PointB - PointA;
                // The fallback samples the edge at about 5% steps and keeps the sample with the
                // largest gap above the limit. UV comes from linear interpolation, and
                // projectToSurface replaces only the surface lookup with a closest-point search.
                for (double step = 0.05; step < 1; step += 0.05)
                {
                    Point2d uv = start + step * uvDirection;
                    Point3d linePoint = PointA + step * direction;
                    double u = uv.X, v = uv.Y;
                    if (projectToSurface)
                        face.ClosestPoint(linePoint, out u, out v);
                    Point3d surfacePoint = face.PointAt(u, v);
                    double distance = linePoint.DistanceTo(surfacePoint);
                    if (distance > largest)
                    {
                        if (IsBeyondEnd(distance, attempt))
                            return false;
                        SplitPoint = surfacePoint;
                        largest = SplitLength = distance;
                        SplitUv = uv;
                    }
                }
                // The result is whether SplitPoint holds a valid point when the loop ends.
                return SplitPoint.IsValid;
            }

            /// <summary>
            /// Attempts 1 and 2 accept any deviation; later attempts reject one longer than the
            /// edge.
            /// </summary>
            private bool IsBeyondEnd(double distance, int attempt)
            {
                if (attempt <= 2)
                    return false;
                return distance > PointA.DistanceTo(PointB);
            }

            /// <summary>
            /// Returns Unset unless both adjacent face indices are set; otherwise it averages the
            /// UV estimates taken from the two triangles.
            /// </summary>
            private Point2d MidUv(Mesh mesh, Dictionary<string, SharedEdge> edges)
            {
                if (VertexIndexA < 0 || VertexIndexB < 0)
                    return Point2d.Unset;
                Point2d first = FaceUv(true, mesh, edges);
                Point2d second = FaceUv(false, mesh, edges);
                return (first + second) / 2;
            }

            /// <summary>
            /// Uses the triangle's third corner and looks up its edges to both endpoints in the
            /// dictionary, whose indexer throws KeyNotFoundException if either is missing. The
            /// result averages the two edge UV midpoints.
            /// </summary>
            private Point2d FaceUv(bool first, Mesh mesh, Dictionary<string, SharedEdge> edges)
            {
                MeshFace meshFace = mesh.Faces[first ? VertexIndexA : VertexIndexB];
                int other = OtherVertex(meshFace);
                SharedEdge edgeA = edges[MakeKey(FaceIdA, other)];
                SharedEdge edgeB = edges[MakeKey(FaceIdB, other)];
                Point2d midA = (edgeA.UvA + edgeA.UvB) / 2;
                Point2d midB = (edgeB.UvA + edgeB.UvB) / 2;
                return (midA + midB) / 2;
            }

            /// <summary>
            /// The triangle is taken to contain both endpoints. For example, corners (5, 2, 9) with
            /// endpoints 5 and 2 return 9, and when corner A matches neither endpoint, A itself is
            /// returned.
            /// </summary>
            private int OtherVertex(MeshFace meshFace)
            {
                int a = meshFace.A, b = meshFace.B, c = meshFace.C;
                if (a == FaceIdA)
                    return b == FaceIdB ? c : b;
                if (a == FaceIdB)
                    return b == FaceIdA ? c : b;
                return a;
            }

            /// <summary>
            /// True exactly when the triangle's three corners are FaceIdA, FaceIdB and SplitIndex,
            /// in any of the six orders.
            /// </summary>
            internal bool SharesEdge(Tuple<int, int, int> triangle)
            {
                int a = triangle.Item1, b = triangle.Item2, c = triangle.Item3;
                if (a == FaceIdA)
                {
                    if (b == FaceIdB)
                        return c == SplitIndex;
                    return b == SplitIndex && c == FaceIdB;
                }
                if (b == FaceIdA)
                {
                    if (c == FaceIdB)
                        return a == SplitIndex;
                    return c == SplitIndex && a == FaceIdB;
                }
                if (c != FaceIdA)
                    return false;
                if (b == FaceIdB)
                    return a == SplitIndex;
                return b == SplitIndex && a == FaceIdB;
            }

            /// <summary>
            /// Replaces the matching face index, or else fills the first unset slot. When both
            /// slots hold other faces, only a message is printed and nothing changes.
            /// </summary>
            internal void SetFaceIndex(int current, int replacement)
            {
                if (VertexIndexA == current)
                    VertexIndexA = replacement;
                else if (VertexIndexB == current)
                    VertexIndexB = replacement;
                else if (VertexIndexA < 0)
                    VertexIndexA = replacement;
                else if (VertexIndexB < 0)
                    VertexIndexB = replacement;
                else
                    ggBasic.printMessage(StringTable.DecodeString(62243) + ToString() + StringTable.DecodeString(62252) + current.ToString() + replacement.ToString());
            }
        }
    }
}
