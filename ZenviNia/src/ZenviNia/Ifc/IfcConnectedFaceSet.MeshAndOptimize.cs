/*
 * Turns the faces of a connected face set into outline loops, meshes and Breps, merges its
 * coplanar faces, and converts meshes back into faces. TraceLoop walks one Brep loop's trims into
 * a closed FaceLoop, reading and filling the shared per-edge segment cache so neighbouring faces
 * reuse the same vertices. OptimizeFaces optimizes each face, links the faces' outer outlines into
 * an edge graph with welded vertex indices, and hands it to MeshPostProcessor; it replaces the
 * face set only when the merge yields fewer faces. The meshing methods append every face into one
 * mesh through a shared octree, and MeshToFaces either merges coplanar mesh faces or emits one
 * face per mesh face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
    public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// Returns null when the loop yields fewer than three segments. Inner loops made only of
        /// arcs with a common centre and radius, which touch just this face and one neighbour, are
        /// traced as one circle. All other loops are traced trim by trim through GetEdgeSegments.
        /// brepEdges maps an edge index to its segments, so an edge meshed for one face gives the
        /// same vertex indices to the face on its other side.
        /// </summary>
        internal static FaceLoop TraceLoop(BrepLoop loop, MeshSection brep, Face plane, bool reversed, GeometryOptions options, Geometry.NodeOctree octree, Dictionary<int, Vertex> brepVertices, Dictionary<int, List<Edge>> brepEdges, ref int newVertexIndex)
        {
            List<BrepTrim> trims = loop.Trims.ToList();
            double devTol = options.DeviationTolerance, tol = options.Tolerance, angleTol = options.AngleTolerance;
            List<int> vertices = new List<int>();
            Polyline polyline = new Polyline();
            List<Edge> trimData = new List<Edge>();
            // The circle path needs at least one trim with a non-null edge; the while loop below
            // steps past leading null edges and would run off the list if there were none.
            if (loop.LoopType == BrepLoopType.Inner)
            {
                int first = 0;
                BrepEdge ea = trims[first].Edge;
                while (ea == null)
                    ea = trims[++first].Edge;
                // A single-trim loop or a straight first edge skips the circle path and falls
                // through to the general trim walk.
                if (trims.Count > 1 && !ea.IsLinear(tol))
                {
                    Arc arca = Arc.Unset, arcb = Arc.Unset;
                    if (ea.TryGetArc(out arca, devTol) || ArcCalculator.TryFitArc(ea.ToNurbsCurve(), devTol, tol, angleTol, out arca))
                    {
                        // Only an edge shared by exactly two faces has a neighbour face, and that
                        // neighbour is what the disk test and the seam search check against.
                        int[] F = ea.AdjacentFaces();
                        if (F.Length == 2)
                        {
                            int adjFace = F[0] == loop.Face.FaceIndex ? F[1] : F[0];
                            bool isDisk = true;
                            List<BrepEdge> edges = trims.Select(x => x.Edge).ToList();
                            // Each later edge must also be an arc, with its centre and radius
                            // within devTol of the first arc. It must also touch no face other
                            // than this one and the neighbour; any failure clears isDisk.
                            foreach (BrepEdge edge2 in edges.Skip(first + 1))
                            {
                                if (edge2 != null)
                                {
                                    Curve crvb = edge2;
                                    if (edge2.TryGetArc(out arcb, devTol) || ArcCalculator.TryFitArc(crvb, devTol, tol, angleTol, out arcb))
                                    {
                                        if (arca.Center.DistanceTo(arcb.Center) > devTol || Math.Abs(arca.Radius - arcb.Radius) > devTol)
                                        {
                                            isDisk = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        isDisk = false;
                                        break;
                                    }

                                    foreach (int i in edge2.AdjacentFaces())
                                    {
                                        if (i != adjFace && i != loop.Face.FaceIndex)
                                        {
                                            isDisk = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (isDisk)
                            {
                                trimData = new List<Edge>();
                                Polyline pCircle = new Polyline();
                                List<int> vIndices = new List<int>();
                                // When the first edge already has segments cached, the circle is
                                // rebuilt from the cache so its points match the neighbour face
                                // exactly.
                                if (brepEdges.ContainsKey(ea.EdgeIndex))
                                {
                                    foreach (BrepTrim trim in trims)
                                    {
                                        BrepEdge edge = trim.Edge;
                                        if (edge != null)
                                        {
                                            List<Edge> edgeData = brepEdges[edge.EdgeIndex];
                                            if (edgeData.Count != 0)
                                            {
                                                bool edgeReversed = trim.IsReversed();
                                                // Segment direction is the trim's own reversal XOR
                                                // the caller's reversed flag. For example, a
                                                // reversed trim in a reversed loop is walked
                                                // forward, taking start points.
                                                if (reversed)
                                                    edgeReversed = !edgeReversed;
                                                if (edgeReversed)
                                                {
                                                    foreach (Edge bed in edgeData.AsEnumerable<Edge>().Reverse())
                                                    {
                                                        vIndices.Add(bed.end.Index);
                                                        pCircle.Add(bed.end.Point);
                                                        bed.Face = plane;
                                                        trimData.Add(bed);
                                                    }
                                                }
                                                else
                                                {
                                                    foreach (Edge bed in edgeData)
                                                    {
                                                        vIndices.Add(bed.start.Index);
                                                        pCircle.Add(bed.start.Point);
                                                        bed.Face = plane;
                                                        trimData.Add(bed);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Repeating the first point closes the polyline, as FaceLoop
                                    // expects a closed outline; vIndices stays open with one index
                                    // per segment.
                                    if (edges.Count > 0)
                                    {
                                        pCircle.Add(pCircle[0]);
                                        return new FaceLoop(plane, vIndices, trimData, pCircle);
                                    }
                                }
                                // The circle is built new, starting at the neighbour's seam
                                // vertex. Both faces then share that seam vertex as the circle's
                                // first and last point.
                                foreach (BrepTrim trim in loop.Brep.Faces[adjFace].OuterLoop.Trims)
                                {
                                    if (trim.TrimType == BrepTrimType.Seam)
                                    {
                                        BrepEdge edge = trim.Edge;
                                        if (edge != null)
                                        {
                                            // The seam endpoint nearer the arc centre is taken as
                                            // the point on this circle, and the vector to it sets
                                            // the circle plane's x-axis. As a result the
                                            // tessellated polyline starts exactly at that vertex.
                                            bool isStart = edge.PointAtStart.DistanceTo(arca.Center) < edge.PointAtEnd.DistanceTo(arca.Center);
                                            Vector3d nv = (isStart ? edge.PointAtStart : edge.PointAtEnd) - arca.Center;
                                            Circle circle = new Circle(new Plane(arca.Center, nv, Vector3d.CrossProduct(arca.Plane.Normal, nv)), arca.Radius);
                                            // ToPolyline gets half of devTol, and the polyline's
                                            // first and last points both lie on the seam vertex.
                                            // The loop below therefore creates new vertices only
                                            // for the interior points.
                                            pCircle = ArcCalculator.ToPolyline(new Arc(circle, ggBasic.TWOPI), 1, devTol / 2);
                                            Point3d ptStart = pCircle[0];
                                            Vertex current = brep.Vertices[isStart ? edge.StartVertex.VertexIndex : edge.EndVertex.VertexIndex];
                                            vIndices.Add(isStart ? edge.StartVertex.VertexIndex : edge.EndVertex.VertexIndex);
                                            for (int i = 1; i < pCircle.Count - 1; i++)
                                            {
                                                Point3d pt = pCircle[i];
                                                // New vertex indices come from brep.Vertices.Count +
                                                // 1 at each step. Storing the vertex under that
                                                // index grows the count, so the next point gets a
                                                // different index.
                                                Vertex vd = new Vertex(brep.Vertices.Count + 1, pt);
                                                brep.Vertices[vd.Index] = vd;
                                                trimData.Add(new Edge(plane, current, vd));
                                                vIndices.Add(vd.Index);
                                                current = vd;
                                            }
                                            trimData.Add(new Edge(plane, current, brep.Vertices[isStart ? edge.StartVertex.VertexIndex : edge.EndVertex.VertexIndex]));
                                            // The full circle is cached under the first edge, and
                                            // every other edge of the loop gets an empty list. A
                                            // later face that looks up those edges then adds no
                                            // duplicate points.
                                            brepEdges[ea.EdgeIndex] = trimData;
                                            foreach (BrepEdge edge2 in edges.Skip(1))
                                            {
                                                if (edge2 != null)
                                                    brepEdges[edge2.EdgeIndex] = new List<Edge>();
                                            }
                                            // Only the point and index order follow the first
                                            // trim's orientation here; the caller's reversed flag
                                            // is not applied on this path.
                                            if (trims[0].IsReversed())
                                            {
                                                pCircle.Reverse();
                                                vIndices.Reverse();
                                                edges = edges.AsEnumerable<BrepEdge>().Reverse().ToList<BrepEdge>();
                                            }
                                            return new FaceLoop(plane, vIndices, trimData, pCircle);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // General path: each trim adds the leading vertex of every segment, so the points meet
            // end to end without doubles. For example, trims of 2 and 3 segments give 5 vertices
            // and a 6-point closed polyline.
            foreach (BrepTrim trim in trims)
            {
                BrepEdge edge = trim.Edge;
                if (edge != null)
                {
                    // Edges shorter than the tolerance are dropped so collapsed edges add no
                    // zero-length segments.
                    if (edge.EdgeCurve.GetLength() < options.Tolerance)
                        continue;
                    List<Edge> edgeData = GetEdgeSegments(edge, brep, plane, options, 1, octree, brepVertices, brepEdges, ref newVertexIndex);
                    if (edgeData != null)
                    {
                        // A reversed trim walks its edge's segments backwards and takes each
                        // segment's end point, which is the start point in trim direction.
                        if (trim.IsReversed())
                        {
                            foreach (Edge bed in edgeData.AsEnumerable<Edge>().Reverse())
                            {
                                polyline.Add(bed.end.Point);
                                vertices.Add(bed.end.Index);
                                trimData.Add(bed);
                            }
                        }
                        else
                        {
                            foreach (Edge bed in edgeData)
                            {
                                polyline.Add(bed.start.Point);
                                vertices.Add(bed.start.Index);
                                trimData.Add(bed);
                            }
                        }
                    }
                }
            }
            // With fewer than three segments the loop cannot bound an area.
            if (trimData.Count < 3)
                return null;
            polyline.Add(polyline[0]);
            // The polyline is closed before the reverse, so it stays closed; the vertex and
            // segment lists reverse to match.
            if (reversed)
            {
                polyline.Reverse();
                vertices.Reverse();
                trimData.Reverse();
            }
            return new FaceLoop(plane, vertices, trimData, polyline);
        }        
        /// <summary>
        /// Appends each face's unique vertices to vertices. It skips any point the octree already
        /// holds within its tolerance. Each new point is stored in the octree under its position in
        /// the list, so the list and the octree must always be passed together.
        /// </summary>
        internal void CollectPoints(List<Point3d> vertices, Geometry.NodeOctree octree)
        {
            double tol = mDatabase.Tolerance;
            foreach (IfcFace f in CfsFaces)
            {
                foreach (Point3d pt in f.GetUniqueVertices(tol))
                {
                    if (octree.Find(pt) == null)
                    {
                        octree.Add(vertices.Count, pt);
                        vertices.Add(pt);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces this face set's faces in place and always returns null. Before optimizing, it
        /// keeps the first face mapping and face set it sees in mOriginalBrep and mOriginalFaces;
        /// later calls leave them unchanged.
        /// </summary>
        internal override List<IfcRepresentationItem> CreateOptimizedGeometry(GeometryOptimizeOptions options)
        {
            Mesh mesh = CreateMesh(new MeshingParameters() { Tolerance = options.DeviationTolerance });
            // A constructor result is never null, so this body runs at most once.
            while (mOriginalBrep == null)
            {
                mOriginalBrep = new BrepFaceMapper(this);
                mOriginalFaces = CfsFaces;
            }
            Geometry.NodeOctree octree = new Geometry.NodeOctree(mDatabase.Tolerance);
            List<IfcFace> faces = OptimizeFaces(options, octree);
            // OptimizeFaces returns null when nothing changed or the merge failed, and the current
            // faces then stay as they are.
            if (faces != null)
                mCfsFaces = new STEP.SET<IfcFace>(faces);

            return null;
        }
        /// <summary>
        /// Runs only once per instance: mOptimized is set on entry, and every later call returns
        /// null.
        /// </summary>
        internal List<IfcFace> OptimizeFaces(GeometryOptimizeOptions options, Geometry.NodeOctree octree)
        {
            if (mOptimized)
                return null;
            mOptimized = true;
            List<IfcFace> faces = new List<IfcFace>();
            foreach (IfcFace face in CfsFaces)
            {
                if (face != null)
                {
                    face.Optimize(options, octree);
                    // A face whose first ordered bound is a poly loop of fewer than three points
                    // is dropped. Faces bounded by other loop types are kept.
                    IfcPolyLoop loop = face.orderedBounds()[0].Bound as IfcPolyLoop;
                    if (loop == null || loop.Polygon.Count >= 3)
                        faces.Add(face);
                }
            }
            double tol = mDatabase.Tolerance;
            BrepFaceMapper brepCopy = new BrepFaceMapper(this);
            Dictionary<string, MeshPostProcessor.EdgeLink> links = new Dictionary<string, MeshPostProcessor.EdgeLink>();
            List<Point3d> vertices = new List<Point3d>();
            List<MeshPostProcessor.LevelLink> edges = new List<MeshPostProcessor.LevelLink>();
            List<List<int>> LLVIndices = new List<List<int>>();
            List<HashSet<int>> LLLIndices = new List<HashSet<int>>();
            List<Plane> LLPlanes = new List<Plane>();
            // Vertex indices start at 1, and vertices gets a placeholder origin at position 0. The
            // index of each welded point then equals its position in vertices.
            int index = 1;
            BoundingBox bbox = GetBoundingBox(false, tol);
            // octreeLink welds outline points within tol, so faces that share a corner give the
            // link graph the same vertex index.
            Geometry.NodeOctree octreeLink = new Geometry.NodeOctree(tol, bbox);
            vertices.Add(new Point3d(0, 0, 0));
            List<IfcFace> multipleLoopFaces = new List<IfcFace>();
            HashSet<int> faceIndices = new HashSet<int>();
            for (int faceIndex = 0; faceIndex < faces.Count; faceIndex++)
            {
                IfcFace face = faces[faceIndex];
                // Only the first bound of each face is linked. Faces with holes are recorded in
                // multipleLoopFaces and faceIndices, keyed by their position in LLVIndices, and
                // are rebuilt on their own later.
                Polyline outline = face.Bounds.First().Bound.Polyline(tol);
                if (outline != null)
                {
                    Plane outlinePlane = ArcCalculator.GetPlane(outline, tol);
                    // A single outline with no valid plane aborts the whole optimization.
                    if (!outlinePlane.IsValid)
                        return null;
                    LLPlanes.Add(outlinePlane);
                    HashSet<int> levelLinkIndices = new HashSet<int>();
                    List<int> loopIndices = new List<int>(outline.Count);
                    Geometry.TreeNode<int, Geometry.PointLocation> lastNode = octreeLink.Find(outline[0]);
                    if (lastNode == null)
                    {
                        lastNode = octreeLink.Add(index++, outline[0]);
                        vertices.Add(outline[0]);
                    }
                    loopIndices.Add(lastNode.Index);
                    for (int i = 1; i < outline.Count; i++)
                    {
                        Geometry.TreeNode<int, Geometry.PointLocation> vpl = octreeLink.Find(outline[i]);
                        if (vpl == null)
                        {
                            vpl = octreeLink.Add(index++, outline[i]);
                            vertices.Add(outline[i]);
                        }
                        loopIndices.Add(vpl.Index);
                        // Each pair of consecutive outline points forms a link. links maps the
                        // link's Id to its length, its position in edges and the faces using it.
                        MeshPostProcessor.LevelLink ll = new MeshPostProcessor.LevelLink(lastNode.Index, vpl.Index);
                        MeshPostProcessor.EdgeLink llo;
                        if (links.TryGetValue(ll.Id, out llo))
                        {
                            // A link already held by two faces has a third face arriving. That
                            // non-manifold case aborts the merge.
                            if (llo.Faces.Count > 1)
                                return null;
                            llo.Faces.Add(faceIndex);
                            levelLinkIndices.Add(llo.EdgeId);
                        }
                        else
                        {
                            links.Add(ll.Id, new MeshPostProcessor.EdgeLink(lastNode.Data.Location.DistanceTo(vpl.Data.Location), edges.Count, faceIndex));
                            levelLinkIndices.Add(edges.Count);
                            edges.Add(ll);
                        }
                        lastNode = vpl;
                    }
                    if (face.Bounds.Count > 1)
                    {
                        multipleLoopFaces.Add(face);
                        faceIndices.Add(LLVIndices.Count);
                    }
                    LLVIndices.Add(loopIndices);
                    LLLIndices.Add(levelLinkIndices);
                }
            }
            List<List<Polyline>> optFaces = null;
            if (LLVIndices.Count == 0)
                return null;
            try
            {
                // Any exception from the post-processor is swallowed, which leaves optFaces null
                // and makes the method return null.
                optFaces = MeshPostProcessor.getPolylines(links, vertices, edges, LLVIndices, LLLIndices, LLPlanes, faceIndices, bbox, options.DeviationTolerance, options.Tolerance);
            }
            catch (Exception) { }
            // The result is accepted only when it reduces the face count. For example, 10 faces
            // with 2 holed faces and 6 merged polylines gives 8 < 10, so it is applied; 8 merged
            // polylines gives 10, so it is not.
            if (optFaces != null && optFaces.Count + multipleLoopFaces.Count < faces.Count)
            {
                List<IfcFace> list = new List<IfcFace>();
                // One octree is shared by every rebuilt loop, so all the new faces share their
                // corner points.
                Geometry.NodeOctree octCleanPln = new Geometry.NodeOctree(tol);
                foreach (IfcFace f in multipleLoopFaces)
                {
                    List<IfcFaceBound> bounds = f.orderedBounds();
                    List<IfcFaceBound> fbs = new List<IfcFaceBound>();
                    List<IfcPolyLoop> loops = IfcPolyLoop.Get(mDatabase, bounds[0].Bound.Polyline(tol), octCleanPln, tol, null);
                    // A holed face's outer bound must come back as exactly one poly loop, or the
                    // whole rebuild is dropped. Its inner bounds may split into several loops.
                    if (loops.Count != 1)
                        return null;
                    fbs.Add(new IfcFaceOuterBound(loops[0], true));
                    foreach (IfcFaceBound fb in bounds.Skip(1))
                    {
                        loops = IfcPolyLoop.Get(mDatabase, fb.Bound.Polyline(tol), octCleanPln, tol, null);
                        foreach (IfcPolyLoop l in loops)
                            fbs.Add(new IfcFaceBound(l, true));
                    }
                    list.Add(new IfcFace(fbs));
                }
                foreach (List<Polyline> list2 in optFaces)
                {
                    List<IfcPolyLoop> loops = IfcPolyLoop.Get(mDatabase, list2[0], octCleanPln, tol, null);
                    // An outer polyline that splits into several loops can only become separate
                    // faces when there are no holes to place; with holes the rebuild is dropped.
                    if (loops.Count > 1)
                    {
                        if (list2.Count > 1)
                            return null;
                        list.AddRange(loops.ConvertAll(x => new IfcFace(x)));
                    }
                    else if (loops.Count == 1)
                    {
                        IfcFaceOuterBound fob = new IfcFaceOuterBound(loops[0], true);
                        if (list2.Count == 1)
                            list.Add(new IfcFace(fob));
                        else
                        {
                            List<IfcFaceBound> bounds = new List<IfcFaceBound>() { fob };
                            foreach (Polyline pl in list2.Skip(1))
                            {
                                foreach (IfcPolyLoop l in IfcPolyLoop.Get(mDatabase, pl, octCleanPln, tol, null))
                                    bounds.Add(new IfcFaceBound(l, true));
                            }
                            list.Add(new IfcFace(bounds));
                        }
                    }
                }
                // The face set is changed only here, after every face has been rebuilt. Any early
                // null return leaves the original faces in place.
                CfsFaces.Clear();
                CfsFaces.AddRange(list);
                return list;
            }
            return null;
        }

        /// <summary>
        /// Appends every face to the given mesh, with the shared octree welding their coincident
        /// vertices.
        /// </summary>
        public void setMesh(ref Mesh mesh, double tol, Geometry.NodeOctree ocTree)
        {
            foreach (IfcFace f in CfsFaces)
                f.setMesh(mesh, tol, ocTree);
        }

        /// <summary>
        /// Returns one list per face, with one curve for each of that face's bounds, in bound
        /// order.
        /// </summary>
        internal List<List<Curve>> GetCurveLoops(double tol)
        {
            List<List<Curve>> curves = new List<List<Curve>>(mCfsFaces.Count);
            foreach (IfcFace f in CfsFaces)
                curves.Add(f.Bounds.ToList().ConvertAll(x => x.get(tol)));
            return curves;
        }
        /// <summary>
        /// Meshes every face into one mesh through a shared octree, so adjacent faces share
        /// vertices, and returns null when no mesh faces result.
        /// </summary>
        protected override Mesh getMeshWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Mesh meshTotal = new Mesh();
            double tol = options.Tolerance;
            {
                double tol2 = tol;
                Geometry.NodeOctree ocTree = new Geometry.NodeOctree(tol2);
                foreach (IfcFace face in CfsFaces)
                    face.setMesh(meshTotal, tol2, ocTree);
                if (meshTotal.Faces.Count == 0)
                    return null;
                // Ngons are added on a copy, so a failed or invalid ngon pass still leaves the
                // plain mesh to return. The copy is used only when at least one planar ngon was
                // added and the mesh is valid.
                Mesh testMesh = meshTotal.DuplicateMesh();
                if (testMesh.Ngons.AddPlanarNgons(tol2) > 0 && testMesh.IsValid)
                    return testMesh;
                return meshTotal;
            }
        }
        /// <summary>
        /// Builds the mesh only when every face has a single poly loop bound of at most four
        /// points. Any other face makes it return null.
        /// </summary>
        private Mesh BuildMesh(double tol)
        {
            Mesh mesh = new Mesh();
            Geometry.NodeOctree octree = new Geometry.NodeOctree(tol);
            foreach (IfcFace face in CfsFaces)
            {
                if (face.Bounds.Count > 1)
                    return null;
                IfcPolyLoop loop = face.Bounds.First().Bound as IfcPolyLoop;
                if (loop == null)
                    return null;
                if (loop.Polygon.Count > 4)
                    return null;
                face.setMesh(mesh, tol, octree);

            }
            if (mesh.Faces.Count == 0)
                return null;
            Mesh testMesh = mesh.DuplicateMesh();
            if (testMesh.Ngons.AddPlanarNgons(tol) > 0 && testMesh.IsValid)
                return testMesh;
            return mesh;
        }
        /// <summary>
        /// With MergeMeshCoPlanarFaces set, it first tries to merge coplanar mesh faces into
        /// polygon faces. If that throws or yields null, it falls back to one IFC face per mesh
        /// face. The outer while loops run at most once and act as blocks that can be left early.
        /// </summary>
        internal static List<IfcFace> MeshToFaces(DatabaseIfc db, Mesh mesh, GeometryToIfcOptions options)
        {
            List<IfcFace> faceList = new List<IfcFace>();
            bool checkCoplanarity = options.MergeMeshCoPlanarFaces;
            while (checkCoplanarity)
            {
                try
                {
                    // The last argument is the smaller of the database tolerance and 1e-7.
                    List<List<Polyline>> LLVIndices = MeshPostProcessor.GetOptimizedMesh(mesh, true, db.Tolerance, Math.Min(db.Tolerance, 1e-7));
                    while (LLVIndices != null)
                    {
                        Geometry.NodeOctree octree = new Geometry.NodeOctree(db.Tolerance);
                        foreach (List<Polyline> list in LLVIndices)
                        {
                            // Loops here are cleaned with the deviation tolerance, and one octree
                            // is shared across all faces so their points are shared.
                            List<IfcPolyLoop> loops = IfcPolyLoop.Get(db, list[0], octree, options.DeviationTolerance, null);
                            // An outer polyline that splits into several loops becomes separate
                            // faces, and any holes listed for it are skipped. A polyline that
                            // gives no loop is dropped.
                            if (loops.Count > 1)
                            {
                                faceList.AddRange(loops.Select(x => new IfcFace(x)));
                                continue;
                            }
                            else if (loops.Count != 1)
                                continue;
                            IfcFaceOuterBound fob = new IfcFaceOuterBound(loops[0], true);
                            if (list.Count == 1)
                            {
                                faceList.Add(new IfcFace(fob));
                                continue;
                            }
                            List<IfcFaceBound> lfb = new List<IfcFaceBound>() { fob };
                            foreach (Polyline polyline in list.Skip(1))
                            {
                                foreach (IfcPolyLoop loop in IfcPolyLoop.Get(db, polyline, octree, options.DeviationTolerance, null))
                                    lfb.Add(new IfcFaceBound(loop, true));
                            }
                            faceList.Add(new IfcFace(lfb));
                        }
                        return faceList;
                    }
                }
                catch (Exception) { }
                break;
            }
            // The fallback works on a copy, so the caller's mesh is never altered. After
            // CullUnused, each remaining vertex gets exactly one IfcCartesianPoint, which all
            // faces using it share.
            mesh = mesh.DuplicateMesh();
            mesh.Vertices.CullUnused();
            List<IfcCartesianPoint> ifcMVertices = new List<IfcCartesianPoint>(mesh.Vertices.Count);
            Point3d[] meshVertices = mesh.Vertices.ToPoint3dArray();
            double tol = db.Tolerance;
            foreach (Point3d vertex in meshVertices)
                ifcMVertices.Add(new IfcCartesianPoint(db, vertex));
            for (int i = 0; i < mesh.Faces.Count; i++)
            {
                MeshFace meshFace = mesh.Faces.GetFace(i);
                IfcPolyLoop loop = null;
                if (meshFace.IsQuad == true)
                {
                    // Without triangulation every quad becomes a four-point loop, whether or not
                    // it is planar.
                    if (options.TriangulateNonPlanarQuads == false)
                        loop = new IfcPolyLoop(ifcMVertices[meshFace.A], ifcMVertices[meshFace.B], ifcMVertices[meshFace.C], ifcMVertices[meshFace.D]);
                    else
                    {
                        Point3d ptA = meshVertices[meshFace.A];
                        Point3d ptB = meshVertices[meshFace.B];
                        Point3d ptC = meshVertices[meshFace.C];
                        Point3d ptD = meshVertices[meshFace.D];
                        Plane pln = new Plane(ptA, ptB, ptC);
                        // A quad stays whole when D lies within the database tolerance of the
                        // plane through A, B and C. Otherwise it becomes two triangles.
                        if (ptD.DistanceTo(pln.ClosestPoint(ptD)) < tol)
                            loop = new IfcPolyLoop(ifcMVertices[meshFace.A], ifcMVertices[meshFace.B], ifcMVertices[meshFace.C], ifcMVertices[meshFace.D]);
                        else if (ptA.DistanceTo(ptC) < ptB.DistanceTo(ptD))
                        {
                            IfcFaceOuterBound ifcFob = new IfcFaceOuterBound(new IfcPolyLoop(ifcMVertices[meshFace.A], ifcMVertices[meshFace.B], ifcMVertices[meshFace.D]), true);
                            faceList.Add(new IfcFace(ifcFob));
                            loop = new IfcPolyLoop(ifcMVertices[meshFace.B], ifcMVertices[meshFace.C], ifcMVertices[meshFace.D]);
                        }
                        else
                        {
                            IfcFaceOuterBound ifcFob = new IfcFaceOuterBound(new IfcPolyLoop(ifcMVertices[meshFace.A], ifcMVertices[meshFace.B], ifcMVertices[meshFace.C]), true);
                            faceList.Add(new IfcFace(ifcFob));
                            loop = new IfcPolyLoop(ifcMVertices[meshFace.C], ifcMVertices[meshFace.D], ifcMVertices[meshFace.A]);
                        }
                    }
                }
                else
                    loop = new IfcPolyLoop(ifcMVertices[meshFace.A], ifcMVertices[meshFace.B], ifcMVertices[meshFace.C]);
                IfcFaceOuterBound ifcFaceOuterBound = new IfcFaceOuterBound(loop, true);
                faceList.Add(new IfcFace(ifcFaceOuterBound));
            }
            return faceList;
        }    
        /// <summary>
        /// Builds the Brep through BuildBrep, passing tol as both of the first two option values
        /// and capping faceted output at maxFacets faces.
        /// </summary>
        internal Brep GetBrep(int maxFacets, bool force, double tol, double angleTol)
        {
            return BuildBrep(new GeometryGenerateOptions(tol, tol, angleTol) { MaxFacesFacetedAsBrep = maxFacets }, force, null);
        }
    }
}
