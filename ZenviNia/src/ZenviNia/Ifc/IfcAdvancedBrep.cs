/*
 * Represents an IFC advanced B-rep, a closed shell of advanced faces, and converts it to
 * RhinoCommon geometry, along with topology helpers that inspect or tidy that shell. Geometry
 * generation first tries to recognise simple shapes. BuildExtrusionFromPlanarFaces looks for a
 * prism with a planar cap and returns an extruded area solid, possibly clipped or cut. BuildBreps
 * recognises four-face cylinders or two-circle lofts, then falls back to assembling one Brep from
 * all faces, then to joining per-face Breps. The Brep it produces is cached in mBrep, which
 * getBrep and GetBrepGeometry return directly once set. Shared edges and vertices are detected by
 * comparing StepId, not by comparing geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using ZenviNia.STEP;
using static ZenviNia.Ifc.IfcRepresentationItem;

namespace ZenviNia.Ifc
{
    /// <summary>
    /// Manifold solid whose faces live in Outer, the closed shell held by the base class; most
    /// methods here read the faces through Outer.CfsFaces.
    /// </summary>
    [Serializable]
    public class IfcAdvancedBrep : IfcManifoldSolidBrep
    {
        #region Fields
        /// <summary>
        /// Cached RhinoCommon Brep, set by the Brep constructor and overwritten by BuildBreps;
        /// while it is non-null, getBrep and GetBrepGeometry return it without rebuilding anything.
        /// </summary>
        internal Brep mBrep;
        #endregion

        #region Constructors
        internal IfcAdvancedBrep() : base() { }
        /// <summary>
        /// Each advanced face is upcast to IfcFace so that the list matches the closed shell's face
        /// list.
        /// </summary>
        public IfcAdvancedBrep(List<IfcAdvancedFace> faces) : base(new IfcClosedShell(faces.ConvertAll(x => (IfcFace)x))) { }

        /// <summary>
        /// Copies b into database m; all copying is done by the base constructor under the given
        /// options.
        /// </summary>
        internal IfcAdvancedBrep(DatabaseIfc m, IfcAdvancedBrep b, DuplicateOptions options) : base(m, b, options)
        { }
        public IfcAdvancedBrep(IfcClosedShell s) : base(s) { }
        #endregion

        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // STEP text is produced only for IFC4 and later releases; any earlier release gets
            // null instead of a serialized line.
            if (release < ReleaseVersion.IFC4)
                return null;
            return base.BuildStringSTEP(release);
        }

        /// <summary>
        /// Collects every edge curve used by the shell's edge loops, once each, by walking all
        /// faces, their bounds and their oriented edges.
        /// </summary>
        internal IEnumerable<IfcEdgeCurve> GetUniqueEdgeCurves()
        {
            Dictionary<int, IfcEdgeCurve> dict = new Dictionary<int, IfcEdgeCurve>();
            // Only bounds that are edge loops are visited; other bound types contribute no edges.
            foreach (IfcEdgeLoop el in Outer.CfsFaces.SelectMany(x => x.Bounds).Select(x => x.Bound).OfType<IfcEdgeLoop>())
                foreach (IfcEdgeCurve ec in el.EdgeList.Select(x => x.EdgeElement))
                {
                    IfcEdgeCurve temp;
                    // An edge curve shared by two faces appears in both loops; keeping only the
                    // first entry per StepId returns it once.
                    if (!dict.TryGetValue(ec.StepId, out temp))
                        dict[ec.StepId] = ec;
                }
            return dict.Values;
        }
        /// <summary>
        /// Gathers the distinct start and end vertices of the unique edge curves, keyed by StepId,
        /// so a vertex shared by several edges is returned once.
        /// </summary>
        internal IEnumerable<IfcVertexPoint> GetUniqueVertexPoints()
        {
            Dictionary<int, IfcVertexPoint> dict = new Dictionary<int, IfcVertexPoint>();
            IfcVertexPoint tempVP = null;
            foreach (IfcEdgeCurve ec in GetUniqueEdgeCurves())
            {
                // Vertices that are not IfcVertexPoint are skipped at either end of the edge.
                IfcVertexPoint vp = ec.EdgeStart as IfcVertexPoint;
                if (vp != null)
                {
                    int key = vp.StepId;
                    if (!dict.TryGetValue(key, out tempVP))
                        dict[key] = vp;
                }
                vp = ec.EdgeEnd as IfcVertexPoint;
                if (vp != null)
                {
                    int key = vp.StepId;
                    if (!dict.TryGetValue(key, out tempVP))
                        dict[key] = vp;
                }
            }
            return dict.Values;
        }

        /// <summary>
        /// Returns true only when every edge loop is closed head to tail and every edge curve in
        /// those loops is used by exactly two oriented edges. An oriented edge with Orientation
        /// false is walked from EdgeEnd to EdgeStart.
        /// </summary>
        internal bool HasConsistentEdgeLoops()
        {
            foreach (IfcEdgeLoop el in Outer.CfsFaces.SelectMany(x => x.Bounds).Select(x => x.Bound).OfType<IfcEdgeLoop>())
            {
                IfcOrientedEdge end = el.EdgeList[el.EdgeList.Count - 1];
                // The walk is seeded with the end vertex of the last edge, so the first edge is
                // checked against it and the loop's closure is tested too. For a loop A→B, B→C,
                // C→A the seed is A, which must equal the start of the first edge.
                IfcVertex ev = end.Orientation ? end.EdgeElement.EdgeEnd : end.EdgeElement.EdgeStart;
                foreach (IfcOrientedEdge oe in el.EdgeList)
                {
                    IfcEdgeCurve ec = oe.EdgeElement as IfcEdgeCurve;
                    IfcVertex v = (oe.Orientation ? ec.EdgeStart : ec.EdgeEnd);
                    if (ev.StepId != v.StepId)
                        return false;
                    // Each edge curve must be referenced by exactly two oriented edges, one from
                    // each adjacent face. Any other count, such as a free edge (1) or a
                    // non-manifold edge (3), fails the whole check.
                    if (ec.mOfEdges.Count != 2)
                        return false;
                    // Moves the expected vertex to the far end of this edge in walking direction,
                    // ready for the next edge's start.
                    ev = oe.Orientation ? ec.EdgeEnd : ec.EdgeStart;
                }
            }
            return true;
        }

        internal override List<IfcRepresentationItem> CreateOptimizedGeometry(IfcRepresentationItem.GeometryOptimizeOptions options)
        {
            // Optimisation is delegated entirely to the outer shell, and happens only when the
            // option asks for it; otherwise null is returned.
            if (options.TryToImproveAdvancedBreps)
                return Outer.GetOptimizedGeometry(options);
            return null;
        }

        #region Brep to Ifc
        /// <summary>
        /// Builds the closed shell from the Rhino Brep and keeps b itself in mBrep, so later
        /// geometry requests return the source Brep rather than rebuilding it from the IFC faces.
        /// </summary>
        internal IfcAdvancedBrep(DatabaseIfc m, Brep b, IfcRepresentationItem.GeometryToIfcOptions options) : base(IfcClosedShell.CreateFromBrep(m, b, options))
        {
            mBrep = b;
        }
        #endregion

        /// <summary>
        /// Tries three routes in order: a reconstructed extrusion or CSG item, then Breps built
        /// from the faces, and finally the base class's generic geometry.
        /// </summary>
        internal override List<GeometryBase> GenerateItemGeometry(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> entities)
        {
            IfcGeometricRepresentationItem temp = BuildExtrusionFromPlanarFaces();
            if (temp != null)
                return temp.GetGeometry(options);
            List<Brep> breps = BuildBreps(options, cache);
            if (breps != null && breps.Count > 0)
                return breps.ConvertAll(x => (GeometryBase)x);
            return base.GenerateItemGeometry(options, cache, ref entities);
        }

        /// <summary>
        /// Fast path for a capped cylinder made of four face surfaces. There are two planar caps,
        /// each bounded by one loop of two trimmed circular arcs, and two revolution or cylindrical
        /// side faces. From these it returns a RhinoCommon Extrusion; any other shape goes to the
        /// base implementation.
        /// </summary>
        internal override GeometryBase GetBrepGeometry(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            if (mBrep != null)
                return mBrep;
            // mCfsFaces is read directly here for the count; the OfType filter below then requires
            // all four faces to be IfcFaceSurface.
            if (Outer.mCfsFaces.Count == 4)
            {
                double tolerance = mDatabase.Tolerance;
                List<IfcFaceSurface> dcFaces = Outer.CfsFaces.OfType<IfcFaceSurface>().ToList();
                if (dcFaces.Count == 4)
                {
                    Circle c1 = Circle.Unset, c2 = Circle.Unset;
                    // An angle tolerance of π/1800 radians, which is 0.1 degree, used when
                    // comparing the axes of the two arcs.
                    double tol = Math.PI / 1800;
                    foreach (IfcFaceSurface ifcFaceSurface in dcFaces)
                    {
                        // Each face must have a single bound; a face with holes or several loops
                        // cannot be one of these simple caps or sides.
                        if (ifcFaceSurface.Bounds.Count != 1)
                            return base.GetBrepGeometry(options, cache);
                        IfcSurface s = ifcFaceSurface.FaceSurface;
                        if (s is IfcPlane)
                        {
                            IfcEdgeLoop lp = ifcFaceSurface.Bounds.First().Bound as IfcEdgeLoop;
                            if (lp != null)
                            {
                                IList<IfcOrientedEdge> oes = lp.EdgeList;
                                // A cap must be a full circle split into exactly two arcs.
                                if (oes.Count != 2)
                                    return base.GetBrepGeometry(options, cache);
                                IfcEdgeCurve ec = oes[0].EdgeElement as IfcEdgeCurve;
                                IfcTrimmedCurve tc = ec?.EdgeGeometry as IfcTrimmedCurve;
                                if (tc == null)
                                    return base.GetBrepGeometry(options, cache);
                                IfcCircle ifcc = tc.BasisCurve as IfcCircle;
                                if (ifcc != null)
                                    c1 = ifcc.Circle;
                                else
                                    return base.GetBrepGeometry(options, cache);
                                ec = oes[1].EdgeElement as IfcEdgeCurve;
                                tc = ec?.EdgeGeometry as IfcTrimmedCurve;
                                if (tc == null)
                                    return base.GetBrepGeometry(options, cache);
                                ifcc = tc.BasisCurve as IfcCircle;
                                if (ifcc == null)
                                    return base.GetBrepGeometry(options, cache);
                                Circle other = ifcc.Circle;
                                // Both arcs of one cap must share a centre within the database
                                // tolerance and have parallel or opposite axes. For the first
                                // planar face, the matching circle moves from c1 into c2 and c1 is
                                // reset. For the second planar face c2 is already valid, so its
                                // circle stays in c1. After the loop, c2 holds one cap circle and
                                // c1 holds the other.
                                if (c1.Center.DistanceTo(other.Center) <= tolerance && c1.Plane.ZAxis.IsParallelTo(other.Plane.ZAxis, tol) != 0)
                                {
                                    if (c2.IsValid == false)
                                    {
                                        c2 = c1;
                                        c1 = Circle.Unset;
                                    }
                                }
                                else
                                    return base.GetBrepGeometry(options, cache);
                            }
                            else
                                return base.GetBrepGeometry(options, cache);
                        }
                        else if (s is IfcSurfaceOfRevolution || s is IfcCylindricalSurface)
                            continue;
                        else
                            return base.GetBrepGeometry(options, cache);
                    }
                    // Both cap circles must have been found. The profile is a circle of c1's
                    // radius in WorldXY, swept from c2's centre to c1's centre, with c2's Y axis
                    // as the up direction.
                    if (c2.IsValid)
                    {
                        if (c1.IsValid)
                        {
                            Extrusion e = new Extrusion();
                            e.SetOuterProfile(new ArcCurve(new Circle(Plane.WorldXY, c1.Radius)), true);
                            e.SetPathAndUp(c2.Center, c1.Center, c2.Plane.YAxis);
                            return e;
                        }
                    }
                }
                return base.GetBrepGeometry(options, cache);
            }
            return base.GetBrepGeometry(options, cache);
        }

        internal override Brep getBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            // Returns the cached Brep when there is one. Otherwise it builds the Breps, returning
            // a single result directly or combining several into one.
            if (mBrep != null)
                return mBrep;
            List<Brep> breps = BuildBreps(options, cache);
            if(breps != null && breps.Count >= 1)
            {
                if(breps.Count==1)
                    return breps[0];
                // MergeBreps only gathers the pieces into one Brep object; it does not join their
                // edges.
                return Brep.MergeBreps(breps, options.DeviationTolerance);
            }
            return null;
        }

        /// <summary>
        /// Builds Breps for the shell using several strategies, stopping at the first that gives a
        /// valid result. These are: a four-face capped cylinder or loft between two circles, a
        /// single Brep assembled from all advanced faces (dirtyBrep), and finally per-face Breps
        /// joined together. The successful result of the first two strategies is also stored in
        /// mBrep.
        /// </summary>
        internal List<Brep> BuildBreps(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            double tolerance = options.DeviationTolerance;
            double angTol = options.AngleTolerance;
            List<IfcFace> lFaces = Outer.CfsFaces.ToList();
            List<IfcAdvancedFace> af = lFaces.OfType<IfcAdvancedFace>().ToList();
            // The circle-based strategy needs every face to be an advanced face and exactly four
            // of them; in effect the condition reduces to af.Count == 4.
            if(lFaces.Count==af.Count && af.Count!=3 && af.Count==4)
            {
                IfcAdvancedFace planar1 = null, planar2 = null;
                List<IfcAdvancedFace> cylinder =  new List<IfcAdvancedFace>(), extruded = new List<IfcAdvancedFace>();
                bool success = true;
                foreach(IfcAdvancedFace f in af)
                {
                    if(f.FaceSurface is IfcPlane)
                    {
                        if (planar1 == null)
                            planar1 = f;
                        else if (planar2 == null)
                            planar2 = f;
                        else
                        {
                            // A third planar face rules out the two-cap shape, and so does any
                            // surface other than plane, revolution or linear extrusion.
                            success = false;
                            break;
                        }
                    }
                    else if(f.FaceSurface is IfcSurfaceOfRevolution)
                        cylinder.Add(f);
                    else if (f.FaceSurface is IfcSurfaceOfLinearExtrusion)
                        extruded.Add(f);
                    else
                        success = false;
                }
                // Both planar faces were found, and the two remaining faces are the sides of
                // revolution or extrusion.
                if (success && (cylinder.Count + extruded.Count) == 2)
                {
                    Circle c1 = GetCircleOfFace(planar1, tolerance, angTol);
                    if(c1.IsValid)
                    {
                        Circle c2 = GetCircleOfFace(planar2, tolerance, angTol);
                        if(c2.IsValid)
                        {
                            Plane p = c1.Plane, p2 = c2.Plane;
                            Point3d p2InP;
                            // Expresses the second cap's centre in the first cap's plane
                            // coordinates. X and Y then give its offset from the first cap's axis,
                            // and Z gives the signed height between the caps.
                            if(p.RemapToPlaneSpace(p2.Origin, out p2InP))
                            {
                                // Negating the Y axis reverses the plane normal (X × −Y = −Z).
                                // This makes the first cap face the second, so the solid is built
                                // in the positive Z direction.
                                if (p2InP.Z < 0)
                                    p = new Plane(p.Origin, p.XAxis, -p.YAxis);
                                // A right cylinder needs equal radii, the second centre on the
                                // first cap's axis (X and Y near zero) and parallel or opposite
                                // normals. For example, radius 0.5 at both caps with p2InP = (0,
                                // 0, 3) gives a capped cylinder of height 3.
                                if (Math.Abs(c1.Radius - c2.Radius) < tolerance && Math.Abs(p2InP.X) < tolerance && Math.Abs(p2InP.Y) < tolerance && c1.Plane.Normal.IsParallelTo(c2.Plane.Normal, angTol)!=0)
                                {
                                    // Both ends are capped. A copy is returned, so callers that
                                    // edit the result do not alter the Brep cached in mBrep.
                                    Extrusion ext = Extrusion.CreateCylinderExtrusion(new Cylinder(new Circle(p, c1.Radius), Math.Abs(p2InP.Z)),true, true);
                                    mBrep = ext.ToBrep();
                                    if (mBrep.IsValid)
                                        return new List<Brep>() {mBrep.DuplicateBrep()};
                                }
                                // Otherwise the caps are lofted. The second cap's plane is rebuilt
                                // with axes projected from the first plane's X and Y, so both
                                // circles start their parameterisation in matching directions.
                                Point3d x2 = p2.ClosestPoint(p2.Origin + p.XAxis), y2 = p2.ClosestPoint(p2.Origin + p.YAxis);
                                p2 = new Plane(p2.Origin, x2, y2);
                                List<Curve> curves = new List<Curve>() { new ArcCurve(new Circle(p, c1.Radius)), new ArcCurve(new Circle(p2, c2.Radius))};                                
                                mBrep = ZenviNia.SolviFen.GGRhino.Loft(curves, Rhino.Geometry.LoftType.Normal, false, tolerance);
                                if (mBrep.IsValid)
                                    return new List<Brep>() { mBrep.DuplicateBrep() };
                            }
                        }
                    }
                }               
            }            
            // Next strategy: build one Brep from all faces with shared vertices and edges.
            // dirtyBrep returns either null or a valid Brep, so mBrep ends up as one of these.
            mBrep = dirtyBrep(options, cache);
            if (mBrep != null && mBrep.IsValid)
                return new List<Brep>() { mBrep };
            try
            {
                List<Brep> breps = new List<Brep>(Outer.CfsFaces.Count);
                foreach (IfcFace face in Outer.CfsFaces)
                {
                    // Last strategy: each face is converted on its own. Faces that fail or come
                    // back invalid are dropped, so the result may cover only part of the shell.
                    Brep b = face.getBrep(options, cache);
                    if (b==null || !b.IsValid)
                        continue;
                    breps.Add(b);
                }
                if (breps.Count == 1)
                    return new List<Brep>() { breps[0] };
                if (breps.Count == 0)
                    return null;
                // Joins the face Breps at the deviation tolerance. If that does not give one
                // piece, the join is retried at the active Rhino document's absolute tolerance
                // when a document is open.
                Brep[] list = Brep.JoinBreps(breps, options.DeviationTolerance);
                if (list==null || list.Length != 1)
                {
                    RhinoDoc doc = RhinoDoc.ActiveDoc;
                    if (doc != null)
                    {
                        Brep[] temp = Brep.JoinBreps(breps, doc.ModelAbsoluteTolerance);
                        if (temp != null && temp.Length == 1)
                            return new List<Brep>() { temp[0] };
                    }
                }
                // A single joined piece is returned only if it is valid; otherwise the joined
                // pieces are returned as a list.
                if (list != null && list.Length == 1)
                {
                    Brep merged = list[0];
                    if (merged.IsValid)
                        return new List<Brep>() { merged };
                }
                return list.ToList();
            }
            catch (Exception) { }
            // Any exception during the per-face conversion or joining results in null.
            return null; 
        }

        /// <summary>
        /// Returns the circle traced by a face's single edge loop, or Circle.Unset. Every edge must
        /// be a circle or a trimmed circle with the same centre and radius (within tolerance) and a
        /// parallel or opposite normal. For example, two semicircular arcs trimmed from one circle
        /// of radius 0.5 give that circle.
        /// </summary>
        internal Circle GetCircleOfFace(IfcAdvancedFace planar1, double tolerance, double angTol)
        {
            if (planar1.Bounds.Count != 1)
                return Circle.Unset;
            IfcEdgeLoop loop = planar1.Bounds.First().Bound as IfcEdgeLoop;
            if (loop == null)
                return Circle.Unset;
            IList<IfcOrientedEdge> oes = loop.EdgeList;
            // The first edge fixes the reference circle; the later edges are only checked against
            // it.
            if (!(oes[0].EdgeElement is IfcEdgeCurve ec))
                return Circle.Unset;
            var curve = ec.EdgeGeometry;
            Circle c1 = Circle.Unset;
            switch (curve)
            {
                case IfcCircle ic:
                    c1 = ic.Circle;
                    break;
                // A trimmed curve counts only when its basis curve is a circle; a trimmed line or
                // other basis rejects the face.
                case IfcTrimmedCurve tc when tc.BasisCurve is IfcCircle ifcc:
                    c1 = ifcc.Circle;
                    break;
                default:
                    return Circle.Unset;
            }
            int count = oes.Count;
            // A loop of one edge is a single full circle and needs no further checks.
            if (count == 1)
                return c1;
            foreach(IfcOrientedEdge oe in oes.Skip(1))
            {
                ec = oe.EdgeElement as IfcEdgeCurve;
                if (ec == null)
                    return Circle.Unset;
                var c = Circle.Unset;
                if (ec.EdgeGeometry is IfcCircle ifcc)
                    c = ifcc.Circle;
                else if (ec.EdgeGeometry is IfcTrimmedCurve tc)
                {
                    if (tc.BasisCurve is IfcCircle ifc)
                        c = ifc.Circle;
                    else
                        return Circle.Unset;
                }
                else
                    return Circle.Unset;
                Plane p = c.Plane;
                Point3d center = p.Origin, c1Center = c1.Plane.Origin;
                // Centre distance and radius difference are compared against the linear tolerance,
                // and the normal against the angle tolerance. A normal pointing the opposite way
                // still passes, because IsParallelTo returns −1 for it rather than 0.
                if (center.DistanceTo(c1Center) > tolerance)
                    return Circle.Unset;
                Vector3d normal = c.Plane.Normal;
                if (normal.IsParallelTo(c1.Plane.Normal, angTol) == 0)
                    return Circle.Unset;
                if (Math.Abs(c.Radius - c1.Radius) > tolerance)
                    return Circle.Unset;
            }
            return c1;
        }
        /// <summary>
        /// Assembles one Brep by letting each advanced face add its surface, loops and trims to the
        /// same Brep. The shared vertex and edge dictionaries let faces reuse topology already
        /// created by their neighbours. Returns null if any face is not an advanced face, if any
        /// face fails to build, or if the final Brep is invalid.
        /// </summary>
        Brep dirtyBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Brep b = new Brep();            
            Dictionary<int, Tuple<BrepEdge, Curve>> edgeDictionary = new Dictionary<int, Tuple<BrepEdge, Curve>>();
            Dictionary<int, BrepVertex> vertexDictionary = new Dictionary<int, BrepVertex>();
            foreach (IfcFace face in Outer.CfsFaces)
            {
                IfcAdvancedFace af = face as IfcAdvancedFace;
                // A single face of another type aborts the whole assembly, because it cannot add
                // itself to the shared Brep.
                if (af == null)
                    return null;
                if (!af.TryBuildBrep(b, options, vertexDictionary, edgeDictionary, cache))
                    return null;
            }
            // Tolerances, bounding boxes, flags and trim iso flags must be computed after all
            // faces are added and before IsValid is checked.
            b.SetTolerancesBoxesAndFlags();
            b.SetTrimIsoFlags();
            if (b.IsValid)
                return b;
            double max1 = 0, max2 = 0;
            foreach (BrepTrim trim in b.Trims)
                trim.GetTolerances(ref max1, ref max2);
            return null;
        }

        /// <summary>
        /// Collapses edge curves that pass sameCurve at the given tolerance by merging their two
        /// vertices and removing their oriented edges from the loops. Afterwards it re-snaps the
        /// end control points of every B-spline edge to its vertices. The result is false in every
        /// path.
        /// </summary>
        internal bool SimplifyEdges(double tolerance)
        {
            double cEpsilon = tolerance;
            IEnumerable<IfcEdgeCurve> edgeCurves = GetUniqueEdgeCurves();
            // The candidates are copied with ToList before the loop, because merging vertices and
            // removing edges changes the topology being walked.
            foreach (IfcEdgeCurve ec in edgeCurves.Where(x => x.sameCurve(cEpsilon, cEpsilon)).ToList())
            {
                IfcVertex sv = ec.EdgeStart, ev = ec.mEdgeEnd;
                // The loop-by-loop handling below applies only when both end vertices have more
                // than two attached edges; otherwise, or when no loop passes, the end vertex is
                // simply merged onto the start vertex.
                if (sv.mAttachedEdges.Count > 2 && ev.mAttachedEdges.Count > 2)
                {
                    bool pass = false;
                    foreach (IfcOrientedEdge oe in ec.mOfEdges.ToList())
                    {
                        IfcEdgeLoop el = oe.mOfLoop;
                        if (el != null)
                        {
                            LIST<IfcOrientedEdge> oes = el.EdgeList;
                            // Position of this oriented edge in its loop, found by StepId.
                            int iCount = oes.ConvertAll(x => x.StepId).IndexOf(oe.StepId); ;
                            bool passes = oes.Count == 3;
                            // In a four-edge loop the edge opposite this one sits two places away
                            // (0→2, 1→3, 2→0, 3→1). The loop qualifies only if that opposite edge
                            // also passes sameCurve. A three-edge loop always qualifies.
                            if (oes.Count == 4)
                                passes = (oes[(iCount == 0 ? 2 : (iCount == 1 ? 3 : (iCount == 2 ? 0 : 1)))].EdgeElement as IfcEdgeCurve).sameCurve(cEpsilon, cEpsilon);
                            if (passes)
                            {
                                // Finds, at each end vertex, the first attached edge that is not
                                // part of this loop; these neighbouring edges decide which vertex
                                // survives the merge.
                                HashSet<int> set = new HashSet<int>(oes.Select(x => x.EdgeElement.StepId));
                                IfcEdge ecf = sv.mAttachedEdges.Where(x => !set.Contains(x.StepId)).First();
                                IfcEdge ecl = ev.mAttachedEdges.Where(x => !set.Contains(x.StepId)).First();
                                bool correct = true;
                                // Direction from the start vertex to the end vertex. Each
                                // neighbour's direction is taken relative to the vertex it
                                // touches.
                                Vector3d dir = ev.Location - sv.Location;
                                if (dir.IsValid)
                                {
                                    Vector3d ecfDir = ecf.mEdgeStart.StepId == sv.StepId ? -ecf.getVector(cEpsilon) : ecf.getUnitTangent(cEpsilon);
                                    Vector3d eclDir = ecl.mEdgeStart.StepId == ev.StepId ? ecl.getVector(cEpsilon) : -ecl.getUnitTangent(cEpsilon);
                                    // If the neighbour at the end vertex is closer in angle to dir
                                    // than the neighbour at the start vertex, sv is merged onto ev
                                    // instead of ev onto sv.
                                    if (Geometry.BasicOpenNurbs.calcAngleBetweenVectors(eclDir, dir) < Geometry.BasicOpenNurbs.calcAngleBetweenVectors(ecfDir, dir))
                                        correct = false;
                                }
                                if (correct)
                                    ev.mergeOntoVertex(sv);
                                else
                                    sv.mergeOntoVertex(ev);
                                // Once this edge collapses, a three-edge loop degenerates. If it
                                // is the face's only bound, the whole face is removed from the
                                // shell; otherwise just that bound is removed.
                                if (oes.Count == 3 )
                                {
                                    IfcFace face = el.mLoopOf.mBoundOf;
                                    if (face.Bounds.Count == 1)
                                        Outer.CfsFaces.Remove(face);
                                    else
                                        face.Bounds.Remove(el.mLoopOf);
                                }
                                // Every oriented edge of the collapsed curve is removed both from
                                // the curve's use list and from its loop.
                                foreach (var o in ec.mOfEdges.ToList())
                                {
                                    ec.mOfEdges.Remove(o);
                                    o.mOfLoop.EdgeList.Remove(o);
                                }
                                pass = true;
                            }
                        }
                    }
                    if (pass)
                        continue;
                }
                // Default collapse: the end vertex is merged onto the start vertex, and every use
                // of the edge is removed, skipping oriented edges that belong to no loop.
                ev.mergeOntoVertex(sv);
                foreach (var o in ec.mOfEdges.ToList())
                {
                    ec.mOfEdges.Remove(o);
                    IfcEdgeLoop el = o.mOfLoop;
                    if (el != null)
                        el.EdgeList.Remove(o);
                }
            }
            // After the merges the vertices may have moved. Each B-spline edge's first and last
            // control points are reset to its vertex points. The vertices are swapped when
            // SameSense is false, because the curve then runs from EdgeEnd to EdgeStart.
            foreach (IfcEdgeCurve ec in edgeCurves)
            {
                IfcBSplineCurve bsc = ec.EdgeGeometry as IfcBSplineCurve;
                if (bsc != null)
                {
                    if (ec.SameSense)
                    {
                        bsc.ControlPointsList[0] = (ec.EdgeStart as IfcVertexPoint).VertexGeometry as IfcCartesianPoint;
                        bsc.ControlPointsList[bsc.ControlPointsList.Count - 1] = (ec.EdgeEnd as IfcVertexPoint).VertexGeometry as IfcCartesianPoint;
                    }
                    else
                    {
                        bsc.ControlPointsList[0] = (ec.EdgeEnd as IfcVertexPoint).VertexGeometry as IfcCartesianPoint;
                        bsc.ControlPointsList[bsc.ControlPointsList.Count - 1] = (ec.EdgeStart as IfcVertexPoint).VertexGeometry as IfcCartesianPoint;
                    }
                }
            }
            return false;
        }

        #region Not Breps
        /// <summary>
        /// Tries to describe the shell as a prism, returning an IfcExtrudedAreaSolid, a half-space
        /// clipping of one, or a cylinder subtracted from one, or null. Cap candidates are the
        /// planar faces with the most edges. A candidate qualifies when its edges touch the loops
        /// of all faces but two (itself and the opposite end). That opposite end must then be the
        /// only face that is not a side running along the cap normal.
        /// </summary>
        internal IfcGeometricRepresentationItem BuildExtrusionFromPlanarFaces()
        {
            List<IfcAdvancedFace> lFaces = Outer.CfsFaces.OfType<IfcAdvancedFace>().ToList();
            double tolerance = mDatabase.Tolerance;
            // The angle tolerance is π/1800 radians, which is 0.1 degree.
            double angTol = Math.PI / 1800;
            List<Tuple<IfcAdvancedFace, Plane>> faces = new List<Tuple<IfcAdvancedFace, Plane>>();
            int planeEdges = 0;
            foreach (IfcAdvancedFace af in lFaces)
            {
                Plane plane = Plane.Unset;
                IfcSurface surface = af.FaceSurface;
                IfcPlane ifc = surface as IfcPlane;
                if (ifc != null)
                    plane = ifc.Plane;
                else
                {
                    IfcBSplineSurfaceWithKnots nurbsFace = surface as IfcBSplineSurfaceWithKnots;
                    if (nurbsFace != null)
                        plane = nurbsFace.GetPlane(tolerance);
                }
                // Only faces on an IfcPlane, or on a B-spline surface for which GetPlane gives a
                // valid plane, can be caps.
                if (!plane.IsValid)
                    continue;
                int edges = af.Bounds.Sum(x => ((IfcEdgeLoop)x.Bound).EdgeList.Count);
                // Keeps only the planar faces with the highest total edge count across their
                // bounds. A face with more edges clears the earlier candidates, for example a
                // six-edge face replaces all four-edge ones.
                if (edges == planeEdges)
                    faces.Add(new Tuple<IfcAdvancedFace, Plane>(af, plane));
                else if (edges > planeEdges)
                {
                    faces.Clear();
                    faces.Add(new Tuple<IfcAdvancedFace, Plane>(af, plane));
                    planeEdges = edges;
                }
            }
            foreach (Tuple<IfcAdvancedFace, Plane> tuple in faces)
            {
                IfcAdvancedFace af = tuple.Item1;
                HashSet<int> edgeLoopSteps = new HashSet<int>();
                foreach (IfcOrientedEdge oe in af.Bounds.Select(x => (IfcEdgeLoop)x.Bound).SelectMany(x => x.EdgeList))
                {
                    // For each cap edge, another oriented edge on the same curve identifies the
                    // neighbouring face's loop. An edge with no other user means the cap is not
                    // properly bounded, so its neighbour set is cleared and the candidate fails.
                    IEnumerable<IfcOrientedEdge> oes = ((IfcEdgeCurve)oe.EdgeElement).mOfEdges.Where(x => x.StepId != oe.StepId);
                    IfcOrientedEdge temp = oes.FirstOrDefault();
                    if (temp == null)
                    {
                        edgeLoopSteps.Clear();
                        break;
                    }
                    if (!edgeLoopSteps.Contains(temp.mOfLoop.StepId))
                        edgeLoopSteps.Add(temp.mOfLoop.StepId);
                }
                Plane plane = tuple.Item2;
                // A prism with n side faces has n + 2 faces, and its cap meets n distinct side
                // loops. For example, a box has 6 faces and each cap touches 4 side loops, which
                // is 6 − 2.
                if (edgeLoopSteps.Count == lFaces.Count - 2)
                {
                    // Searches the other faces for the single one that is not a side of the
                    // extrusion; that face is taken as the opposite end.
                    IfcAdvancedFace centralFace = null;
                    foreach (IfcAdvancedFace af2 in lFaces)
                    {
                        if (af2.StepId == af.StepId)
                            continue;
                        IfcPlane pln = af2.FaceSurface as IfcPlane;
                        // Side faces are recognised as: planes perpendicular to the cap, cylinders
                        // or linear-extrusion surfaces whose axis is parallel to the cap normal,
                        // and B-spline surfaces that are planar and perpendicular or are ruled
                        // along the normal.
                        if (pln != null && pln.Plane.Normal.IsPerpendicularTo(plane.Normal, angTol))
                            continue;
                        IfcCylindricalSurface cyl = af2.FaceSurface as IfcCylindricalSurface;
                        if (cyl != null && cyl.Position.Plane().Normal.IsParallelTo(plane.Normal, angTol) != 0)
                            continue;
                        IfcSurfaceOfLinearExtrusion sle = af2.FaceSurface as IfcSurfaceOfLinearExtrusion;
                        if (sle != null && sle.Position.Plane().Normal.IsParallelTo(plane.Normal, angTol) != 0)
                            continue;
                        IfcBSplineSurfaceWithKnots nurbsFace = af2.FaceSurface as IfcBSplineSurfaceWithKnots;
                        if (nurbsFace != null)
                        {
                            Plane p = nurbsFace.GetPlane(tolerance);
                            if (p.IsValid)
                            {
                                if (p.Normal.IsPerpendicularTo(plane.Normal, angTol))
                                    continue;
                            }
                            // A B-spline surface of degree 1 in U is ruled. If every control-point
                            // step from row 0 to row 1 is parallel to the cap normal, the surface
                            // runs along the extrusion and counts as a side. Only the first
                            // VDegree + 1 columns are checked.
                            if (nurbsFace.UDegree == 1)
                            {
                                bool bContinue = true;
                                for (int j = 0; j <= nurbsFace.VDegree; j++)
                                {
                                    if ((nurbsFace.ControlPointsList[1][j].Location - nurbsFace.ControlPointsList[0][j].Location).IsParallelTo(plane.Normal, angTol) == 0)
                                    {
                                        bContinue = false;
                                        break;
                                    }
                                }
                                if (bContinue)
                                    continue;
                            }
                            else if (nurbsFace.VDegree == 1)
                            {
                                // The same test is done with the roles swapped when the surface is
                                // linear in V, comparing the first two points of every
                                // control-point row.
                                bool bContinue = true;
                                foreach (LIST<IfcCartesianPoint> delta in nurbsFace.ControlPointsList)
                                {
                                    if ((delta[1].Location - delta[0].Location).IsParallelTo(plane.Normal, angTol) == 0)
                                    {
                                        bContinue = false;
                                        break;
                                    }
                                }
                                if (bContinue)
                                    continue;
                            }
                        }
                        // A second non-side face means the opposite end is ambiguous, so
                        // centralFace is reset and this candidate is dropped.
                        if (centralFace == null)
                            centralFace = af2;
                        else
                        {
                            centralFace = null;
                            break;
                        }
                    }
                    if (centralFace != null)
                    {
                        BoundingBox bb = GetBoundingBox(false, tolerance), bb2 = centralFace.GetBoundingBox(false, tolerance);
                        Point3d pExtremeInPlane = Point3d.Unset;
                        plane.RemapToPlaneSpace(bb2.Center, out pExtremeInPlane);
                        // Negating Y reverses the normal, so the extrusion direction points from
                        // the cap toward the centre of the opposite face's bounding box.
                        if (pExtremeInPlane.Z < 0)
                            plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
                        IfcCylindricalSurface blend = centralFace.FaceSurface as IfcCylindricalSurface;
                        if (blend != null)
                        {
                            Plane p = blend.Position.Plane();
                            Line l = new Line(p.Origin, p.Origin + p.ZAxis);
                            // A cylindrical end whose axis line passes through the solid's
                            // bounding box cannot be handled as a simple cut, so this cap
                            // candidate is skipped.
                            if (l.ExtendThroughBox(bb))
                                continue;
                        }
                        // The profile is taken from the cap face. plane is passed by reference,
                        // and the placement and depth below use whatever value comes back.
                        IfcProfileDef profileDef = af.GetProfileDef(ref plane);
                        if (profileDef != null)
                        {
                            // The cap normal line is extended through the whole solid's bounding
                            // box; its length is the first depth estimate, measured through the
                            // box along the normal.
                            Line line = new Line(plane.Origin, plane.Origin + plane.ZAxis);
                            line.ExtendThroughBox(bb);
                            Plane p = Plane.Unset;
                            IfcPlane plnFace = centralFace.FaceSurface as IfcPlane;
                            if (plnFace != null)
                                p = plnFace.Plane;
                            else
                            {
                                IfcBSplineSurfaceWithKnots nurbsFace = centralFace.FaceSurface as IfcBSplineSurfaceWithKnots;
                                if (nurbsFace != null)
                                    p = nurbsFace.GetPlane(tolerance);
                            }
                            IfcAxis2Placement3D pos = new IfcAxis2Placement3D(mDatabase, plane);
                            IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid(profileDef, pos, line.Length);
                            if (p.IsValid)
                            {
                                // A planar end parallel to the cap ends the prism exactly. The
                                // depth becomes that end plane's origin height in cap coordinates,
                                // and the extrusion is returned unchanged.
                                if (p.Normal.IsParallelTo(plane.Normal, angTol) != 0)
                                {
                                    plane.RemapToPlaneSpace(p.Origin, out pExtremeInPlane);
                                    eas.Depth = pExtremeInPlane.Z;
                                    return eas;
                                }
                                else
                                    return new IfcCsgSolid(new IfcBooleanClippingResult(eas, new IfcHalfSpaceSolid(mDatabase, p, centralFace.SameSense)));
                                
                            }
                            else if(blend!=null)
                            {
                                // For a cylindrical end, the extrusion is made deeper by a tenth
                                // of the cylinder radius, so the subtracted cylinder cuts the
                                // whole end.
                                eas.Depth = line.Length + blend.Radius / 10; ;
                                Plane p2 = blend.Position.Plane();
                                Line l = new Line(p2.Origin, p2.Origin + p2.ZAxis);
                                l.ExtendThroughBox(bb);
                                // The cutting cylinder's axis is stretched through the bounding
                                // box and then by another tenth of its length at each end, so it
                                // extends past the solid on both sides.
                                l.Extend(l.Length / 10, l.Length / 10);
                                return new IfcCsgSolid(new IfcBooleanResult(IfcBooleanOperator. DIFFERENCE, eas, new IfcRightCircularCylinder(mDatabase, new Plane(l.From, p2.XAxis, p2.YAxis), blend.Radius, l.Length, new List<int>())));
                            }
                        }
                    }
                }
            }
            // Null means no cap candidate led to an extrusion, so the caller falls back to
            // building Breps.
            return null;
        }
        #endregion
    }
}
