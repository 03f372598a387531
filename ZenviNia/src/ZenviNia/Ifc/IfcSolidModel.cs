/*
 * Converts Rhino solids and meshes into IFC solid representation items, and builds faceted or
 * polygonal solids by sweeping profile rings along paths. For Breps, ConvertBrep goes through a
 * validator check and then ConvertBrepCore, which tries a sequence of encodings and returns the
 * first that succeeds. The order is swept disk, whole torus as a revolved solid, extrusion, CSG
 * subtraction, advanced Brep, mesh-based polygonal or faceted Brep, and finally a face list. The
 * sweep helpers build one ProfileLoops ring per station, and CreatePolyhedronFromLoops stitches
 * consecutive rings into side faces with end caps. Mesh conversion first looks for prismatic
 * extrusions, then falls back to tessellated, faceted or surface-model items. Where they are not
 * null, genData collects StepIds and generated collects created entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
    /// <summary>
    /// Abstract base for IFC solid items, usable both as a boolean operand and as a solid-or-shell;
    /// its static helpers do the geometry-to-IFC conversion and never need an instance.
    /// </summary>
    [Serializable]
    public abstract class IfcSolidModel : IfcGeometricRepresentationItem, IfcBooleanOperand, IfcSolidOrShell
    {
        #region Constructors
        protected IfcSolidModel() : base() { }
        protected IfcSolidModel(DatabaseIfc db) : base(db) { }
        /// <summary>
        /// Duplication constructor: copies p into db under the given options, all handled by the
        /// base class.
        /// </summary>
        protected IfcSolidModel(DatabaseIfc db, IfcSolidModel p, DuplicateOptions options) : base(db, p, options)
        {
        }
        #endregion
        /// <summary>
        /// Public entry point with the same behaviour as ConvertBrepChecked, including its
        /// validator check.
        /// </summary>
        public static IfcGeometricRepresentationItem ConvertBrep(DatabaseIfc db, Brep brep, GeometryToIfcOptions options,
                                            List<int> genData, List<BaseClassIfc> generated)
        {
            return ConvertBrepChecked(db, brep, options, genData, generated);
        }
        /// <summary>
        /// A tube: a disk of the radius (holed by the inner radius unless it is NaN) swept along the
        /// curve converted within the tolerances, from the start parameter of the directrix on. The
        /// ids of the new entities are added to ids; null when the curve can't be converted.
        /// </summary>
        internal static IfcGeometricRepresentationItem makeFacetedSweptDiskSolid(DatabaseIfc db, Curve curve, double radius, double innerRadius, double start, double tol, double angTol, List<int> ids)
        {
            // The same tol is passed as both of the first two curve-conversion tolerances.
            // Entities created during conversion have their ids appended to ids even when the
            // method ends up returning null.
            IfcBoundedCurve directrix = IfcBoundedCurve.convertToIFCCurve(db, curve, new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angTol), ids);
            if (directrix == null)
                return null;
            // The solid's StepId is added after the directrix's ids, so ids lists dependencies
            // before the solid that uses them.
            IfcSweptDiskSolid solid = new IfcSweptDiskSolid(directrix, radius, innerRadius) { StartParam = start };
            ids.Add(solid.StepId);
            return solid;
        }
        internal static IfcGeometricRepresentationItem ConvertBrepChecked(DatabaseIfc m_DB, Brep brep, GeometryToIfcOptions options,
                                                                            List<int> genData, List<BaseClassIfc> generated)
        {
            string message = "";
            // Conversion only proceeds when the validator returns VALID; otherwise an Exception is
            // thrown whose text starts with the validator's message, and nothing is added to
            // genData or generated.
            if (FileValidator.Validator.Validate(ref message) != FileValidator.VALIDATE.VALID)
                throw new Exception(message + StringTable.DecodeString(128928) + AppConstants.ProductName + StringTable.DecodeString(128948));
            // Guid.Empty is passed as the id handed on to extrusion creation.
            return ConvertBrepWithGuid(m_DB, brep, options, Guid.Empty, genData, generated);
        }
        internal static IfcGeometricRepresentationItem ConvertBrepWithGuid(DatabaseIfc m_DB, Brep brep, GeometryToIfcOptions options, Guid guid,
                                                                            List<int> genData, List<BaseClassIfc> generated)
        {
            // legacy false marks a top-level call, which is the only case where the CSG
            // subtraction branch below may run.
            return ConvertBrepCore(m_DB, brep, options, false, guid, genData, generated);
        }
        internal static IfcGeometricRepresentationItem ConvertBrepCore(DatabaseIfc m_DB, Brep b, GeometryToIfcOptions options, bool legacy,
                                                                            Guid id, List<int> genData, List<BaseClassIfc> generated)
        {
            // Kinky faces are split once here. op is built from options with the split count set
            // to zero, so the recursive ConvertBrepCore calls below, which all pass op, ask for no
            // further splitting.
            Brep brep = SplitKinkyFacesWithinLimit(b, options);
            GeometryToIfcOptions op = new GeometryToIfcOptions(options)
            {
                SplitKinkyMaximumFaceCount = 0
            };
            // Keeps ShortLineLength at least DeviationTolerance; for example 0.001 with a
            // deviation of 0.01 becomes 0.01. The edge-length detection below can lower it again.
            if (op.ShortLineLength < op.DeviationTolerance)
                op.ShortLineLength = op.DeviationTolerance;
            // The solidity test is made on the split Brep, so a null split result or an open shell
            // gives null before any conversion is attempted.
            if (brep == null || !brep.IsSolid)
                return null;
            if (options.DetectToleranceBasedOnEdgeLength)
            {
                // The flag is cleared in op so the recursive calls that receive op skip this
                // detection.
                op.DetectToleranceBasedOnEdgeLength = false;
                // This loops over the unsplit input b. Each edge with val = 0.4·length below
                // DeviationTolerance, length·10 above it and val above 10·Tolerance overwrites
                // ShortLineLength, so the last qualifying edge wins, not the shortest. Example:
                // deviation 0.01, tolerance 0.0001, edge 0.02 gives val 0.008; 0.2 > 0.01 and
                // 0.008 > 0.001, so ShortLineLength becomes 0.008.
                foreach (BrepEdge edge in b.Edges)
                {
                    double len1 = edge.GetLength();
                    double val = 0.4 * len1;
                    if (val < op.DeviationTolerance && len1 * 10 > options.DeviationTolerance && val > 10 * op.Tolerance)
                        op.ShortLineLength = val;
                }
            }
            // The swept-disk (tube) recognition is tried first; any non-null result is returned
            // before the other strategies run.
            IfcGeometricRepresentationItem result = IfcSweptDiskSolid.FromBrep(m_DB, brep, op, true, genData);
            if (result != null)
                return result;
            double tolerance = op.Tolerance, deviationTolerance = op.DeviationTolerance, angleTolerance = op.AngleTolerance;
            Torus torus = new Torus();
            // Whole-torus test: face 0 must be a torus within tolerance. Every other face must be
            // a torus with the same centre within deviation, and either parallel X and Y axes with
            // matching radii, or swapped X/Y axes with major and minor radii swapped. Any mismatch
            // sets torus to Unset, and the loop then stops at its next IsValid check.
            if (brep.Faces[0].TryGetTorus(out torus, tolerance))
            {
                Plane pl = torus.Plane;
                foreach (BrepFace face in brep.Faces.Skip(1))
                {
                    if (!torus.IsValid)
                        break;
                    Torus t1;
                    if (!face.TryGetTorus(out t1, tolerance))
                        torus = Torus.Unset;
                    Plane p1 = t1.Plane;
                    if (p1.Origin.DistanceTo(pl.Origin) > deviationTolerance)
                        torus = Torus.Unset;
                    // IsParallelTo returns 0 for non-parallel axes and a non-zero value for
                    // parallel or antiparallel ones, so axes that are flipped but collinear still
                    // count as matching.
                    if (p1.XAxis.IsParallelTo(pl.XAxis, angleTolerance) == 0)
                    {
                        if (p1.XAxis.IsParallelTo(pl.YAxis, angleTolerance) != 0 && p1.YAxis.IsParallelTo(pl.XAxis, angleTolerance) != 0 &&
                            Math.Abs(torus.MajorRadius - t1.MinorRadius) <= deviationTolerance && Math.Abs(torus.MinorRadius - t1.MajorRadius) <= deviationTolerance)
                        { }
                        else
                            torus = Torus.Unset;
                    }
                    else if (p1.YAxis.IsParallelTo(pl.YAxis, angleTolerance) == 0)
                        torus = Torus.Unset;
                    else if (Math.Abs(torus.MajorRadius - t1.MajorRadius) > deviationTolerance || Math.Abs(torus.MinorRadius - t1.MinorRadius) > deviationTolerance)
                        torus = Torus.Unset;
                }
                if (torus.IsValid)
                {
                    // Revolves a circle of the minor radius through 2π. The placement origin is
                    // the point MajorRadius back along the torus X axis, with axes X and −Z. The
                    // axis sits at (MajorRadius, 0) in profile coordinates, pointing (0, 1).
                    // Example: MajorRadius 5 puts the placement 5 units back along X, and the axis
                    // point 5 units forward, at the torus centre.
                    IfcCircleProfileDef cp = new IfcCircleProfileDef(m_DB, "", torus.MinorRadius, genData);
                    IfcAxis2Placement3D pl1 = new IfcAxis2Placement3D(m_DB, new Plane(torus.Plane.PointAt(-torus.MajorRadius, 0, 0),
                        torus.Plane.XAxis, -torus.Plane.ZAxis), genData);
                    IfcCartesianPoint cp1 = new IfcCartesianPoint(m_DB, new Point2d(torus.MajorRadius, 0), genData);
                    IfcDirection dir = new IfcDirection(m_DB, new Vector2d(0, 1), genData);
                    IfcAxis1Placement p1 = new IfcAxis1Placement(cp1, dir);
                    IfcRevolvedAreaSolid rs = new IfcRevolvedAreaSolid(cp, pl1, p1, 2 * Math.PI);
                    // Only p1 and rs are added here; the profile, placement, point and direction
                    // have already added their ids through the genData they were constructed with.
                    if (genData != null)
                    {
                        genData.Add(p1.StepId);
                        genData.Add(rs.StepId);
                    }
                    return rs;
                }
            }
            // Extrusion and CSG detection share one try block. Any exception thrown there is
            // swallowed and control falls through to the advanced-Brep and mesh strategies.
            if (op.DetectExtrusions)
            {
                try
                {
                    // AngleTolerance is passed as the extruder's TargetDotTolerance, and
                    // DeviationTolerance is passed as the separate final argument.
                    Extrusion ext1 = BrepExtruder.ExtrusionFromBrep(brep, new BrepExtruder.ExtrusionOptions(op.Tolerance)
                    {
                        ExtrusionFaceBased = op.ExtrusionFaceBased,
                        TargetExtrusionDepth = op.TargetExtrusionDepth,
                        NominatedProfile = op.NominatedProfile,
                        MergeMeshCoPlanarFaces = op.MergeMeshCoPlanarFaces,
                        TargetDotTolerance = angleTolerance,
                        ForceVertical = op.ForceVertical
                    }, op.DeviationTolerance);
                    if (ext1 != null && ext1.IsValid)
                    {
                        // A valid extrusion that CreateFromExtrusion cannot encode (returns null)
                        // still falls through to the CSG attempt.
                        IfcGeometricRepresentationItem irep1 = IfcExtrudedAreaSolid.CreateFromExtrusion(m_DB, ext1, op, id, genData, generated);
                        if (irep1 != null)
                            return irep1;
                    }
                    // CSG decomposition runs only on top-level calls with an unassigned model view
                    // and DetectVoidingFeatures set. Each piece is converted with legacy true and
                    // null collectors, so pieces are never decomposed again and their entities are
                    // not recorded in genData or generated.
                    if (!legacy && (m_DB.ModelView == ModelView.Ifc2x3NotAssigned || m_DB.ModelView == ModelView.Ifc4NotAssigned) && op.DetectVoidingFeatures)
                    {
                        // At least two pieces are needed. Piece 0 is the base, and every later
                        // piece is subtracted from it in turn.
                        List<Brep> breps = BrepExtruder.CsgBrepSubtract(brep, op.Tolerance);
                        if (breps != null && breps.Count > 1)
                        {
                            IfcBooleanOperand operand0 = ConvertBrepCore(m_DB, breps[0], op, true, Guid.Empty, null, null) as IfcBooleanOperand;
                            if (operand0 != null)
                            {
                                IfcBooleanResult result0 = null;
                                // Builds a left-nested chain ((b0 − b1) − b2)…; with two pieces
                                // this is a single DIFFERENCE. If any piece fails to convert,
                                // result0 is reset to null and the whole CSG attempt is abandoned.
                                for (int icount = 1; icount < breps.Count; icount++)
                                {
                                    IfcBooleanOperand operand1 = ConvertBrepCore(m_DB, breps[icount], op, true, Guid.Empty, null, null) as IfcBooleanOperand;
                                    if (operand1 != null)
                                    {
                                        result0 = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, operand0, operand1);
                                        operand0 = result0;
                                        continue;
                                    }
                                    result0 = null;
                                    break;
                                }
                                if (result0 != null)
                                {
                                    IfcCsgSolid rs = new IfcCsgSolid(result0);
                                    // Only generated receives the CSG solid; genData is not
                                    // updated on this path.
                                    if (generated != null)
                                        generated.Add(rs);
                                    return rs;
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
            // An advanced Brep needs the option set, a release of IFC4 or later, and no parameter
            // operations in the database; with a null database only the option decides.
            bool useAdvancedBrep = op.GenerateAdvancedBreps;
            if (useAdvancedBrep && m_DB != null)
            {
                if (m_DB.Release < ReleaseVersion.IFC4)
                    useAdvancedBrep = false;
                if (m_DB.HasParameterOperations())
                    useAdvancedBrep = false;
            }
            if (useAdvancedBrep)
            {
                IfcAdvancedBrep irep = new IfcAdvancedBrep(m_DB, brep, op);
                if (generated != null)
                    generated.Add(irep);
                return irep;
            }
            try
            {
                // Mesh-data path. Releases after IFC4A1 first try a polygonal face set; if that
                // yields null, or on older releases, a faceted Brep over a closed shell is built.
                // Exceptions here are swallowed and lead to the face-list fallback.
                MeshSection faceSet = IfcConnectedFaceSet.BuildMeshData(brep, op);
                if (faceSet != null)
                {
                    if (m_DB.mRelease > ReleaseVersion.IFC4A1)
                    {
                        IfcPolygonalFaceSet pfs = faceSet.ToIfcPolygonalFaceSet(m_DB, genData);
                        if (pfs != null)
                            return pfs;
                    }
                    IfcFacetedBrep facetedbrep = new IfcFacetedBrep(new IfcClosedShell(faceSet.ToIfcFaces(m_DB)));
                    if (generated != null)
                        generated.Add(facetedbrep);
                    return facetedbrep;
                }
            }
            catch (Exception) { }
            // Last fallback. For releases before IFC4, faces are built in m_DB and wrapped in a
            // faceted Brep. Otherwise they are built in a scratch IFC2x3 coordination database and
            // passed, together with m_DB, to CreateTessellatedFaceSet. No faces gives null.
            DatabaseIfc db = m_DB;
            bool separateFaces = m_DB.Release < ReleaseVersion.IFC4;
            if (!separateFaces)
                db = new DatabaseIfc(ModelView.Ifc2x3Coordination);
            List<IfcFace> facets = IfcConnectedFaceSet.GetFaceList(db, brep, op);
            if (facets != null && facets.Count > 0)
            {
                if (separateFaces)
                {
                    IfcFacetedBrep rs = new IfcFacetedBrep(new IfcClosedShell(facets));
                    if (generated != null)
                        generated.Add(rs);
                    return rs;
                }
                return CreateTessellatedFaceSet(m_DB, facets, IfcLogicalEnum.TRUE, op.Tolerance);
            }
            return null;
        }
        #region Curves
        /// <summary>
        /// When a Brep is obtained it is converted and returned directly. Otherwise this item is
        /// recorded in converted, a message naming the item is printed, and null is returned.
        /// </summary>
        internal override List<GeometryBase> GenerateGeometryFromItems(GeometryGenerateOptions options, List<IfcRepresentationItem> inputs, List<Transform> transforms, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> converted)
        {
            Brep brep = getBrep(options, cache);
            if (brep != null)
                return ConvertBrepsToGeometry(brep, inputs, transforms, options, cache, ref converted);
            else
                converted.Add(this);
            ggBasic.printMessage(StringTable.DecodeString(128907) + ToString());
            return null;
        }
        /// <summary>
        /// One station of a sweep: the outer ring in Points plus any hole rings in InnerLoops.
        /// CreatePolyhedronFromLoops needs every station to have the same outer point count, and it
        /// takes the hole sizes from the first station.
        /// </summary>
        internal class ProfileLoops
        {
            internal List<Point3d> Points = new List<Point3d>();
            internal List<List<Point3d>> InnerLoops = new List<List<Point3d>>();
            internal ProfileLoops(IEnumerable<Point3d> ringMembers)
            {
                Points.AddRange(ringMembers);
            }
        }
        /// <summary>
        /// Solid tube sweep: innerOffset is NaN, so ConvertCurveWithRadius builds no inner loop.
        /// </summary>
        internal static IfcGeometricRepresentationItem ConvertCurveSweep(DatabaseIfc m_DB, Curve curve, double radius, double diameter, double bottomAngle, 
            double topAngle, List<int> genData)
        {
            return ConvertCurveWithRadius(m_DB, curve, radius, double.NaN, diameter, bottomAngle, topAngle, genData);
        }
        /// <summary>
        /// Sweeps a profile along a polyline with mitred corners. The profile must yield exactly
        /// one polyline (otherwise an Exception is thrown), and the path needs at least two points.
        /// </summary>
        internal static IfcGeometricRepresentationItem ConvertPolylineAlongPath(IfcProfileDef profile, Polyline polyline, Vector3d localZ, double tolerance)
        {
            DatabaseIfc m_DB = profile.Database;
            double modelTolerance = m_DB.Tolerance;
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(m_DB);
            options.DeviationTolerance = tolerance;
            List<Polyline> plines = profile.GetPolylines(options, null);
            if (plines.Count > 1)
                throw new Exception(StringTable.DecodeString(129001));
            Polyline profilePolyline = plines[0];
            // Drops the closing duplicate, so each ring holds only distinct vertices and the
            // stitching wraps from the last point to the first itself.
            profilePolyline.RemoveAt(profilePolyline.Count - 1);
            List<ProfileLoops> asweepers = new List<ProfileLoops>();
            Point3d pt0 = polyline[0];
            Point3d pt1 = polyline[1];
            // Start frame: x0 is the first segment direction, y0 = x0 × localZ and z0 = y0 × x0.
            // ChangeBasis maps profile X onto z0 and profile Y onto y0, so the profile stands
            // perpendicular to the first segment at pt0.
            Vector3d x0 = pt1 - pt0;
            x0.Unitize();
            Vector3d y0 = Vector3d.CrossProduct(x0, localZ);
            Vector3d z0 = Vector3d.CrossProduct(y0, x0);
            Transform map1 = Transform.ChangeBasis(new Plane(pt0, z0, y0), Plane.WorldXY);
            Polyline v = new Polyline(profilePolyline);
            v.Transform(map1);
            ProfileLoops w = new ProfileLoops(v);
            asweepers.Add(w);
            // For each interior vertex pt1, xc averages the incoming and outgoing unit directions.
            // The plane spanned by z0 and y0, both perpendicular to xc, is the mitre plane.
            // Example: x0 = (1,0,0), x1 = (0,1,0) gives xc = (0.5, 0.5, 0), a 45° cut at the
            // corner.
            foreach (Point3d p in polyline.Skip(2))
            {
                Vector3d x1 = p - pt1;
                x1.Unitize();
                Vector3d xc = (x0 + x1) / 2;
                y0 = Vector3d.CrossProduct(xc, localZ);
                z0 = Vector3d.CrossProduct(y0, xc);
                Plane p1 = new Plane(pt1, z0, y0);

                Polyline vertices = new Polyline();
                foreach (Point3d vertex in v)
                {
                    // Each vertex of the ring placed perpendicular to the incoming segment is slid
                    // along x0 until it meets the mitre plane. Because the line has unit length,
                    // par0 is a distance along x0 and may lie outside [0, 1].
                    Line l1 = new Line(vertex, x0, 1);
                    double par0;
                    Rhino.Geometry.Intersect.Intersection.LinePlane(l1, p1, out par0);
                    vertices.Add(l1.PointAt(par0));
                }
                w = new ProfileLoops(vertices);
                asweepers.Add(w);
                y0 = Vector3d.CrossProduct(x1, localZ);
                z0 = Vector3d.CrossProduct(y0, x1);
                // Re-places the profile perpendicular to the outgoing segment at pt1; this ring is
                // what the next corner, or the end cap, projects from.
                map1 = Transform.ChangeBasis(new Plane(pt1, z0, y0), Plane.WorldXY);
                v = new Polyline(profilePolyline);
                v.Transform(map1);
                pt0 = pt1;
                x0 = x1;
                pt1 = p;
            }
            // End ring: the profile perpendicular to the last segment, placed at the final path
            // point.
            y0 = Vector3d.CrossProduct(x0, localZ);
            z0 = Vector3d.CrossProduct(y0, x0);
            map1 = Transform.ChangeBasis(new Plane(pt1, z0, y0), Plane.WorldXY);
            v = new Polyline(profilePolyline);
            v.Transform(map1);
            w = new ProfileLoops(v);
            asweepers.Add(w);
            // Uses the database's model tolerance for planarity tests; the fresh id list is not
            // kept by the caller.
            return CreatePolyhedronFromLoops(m_DB, asweepers, modelTolerance, new List<int>());
        }
        internal static IfcGeometricRepresentationItem CreatePolyhedronFromLoops(DatabaseIfc m_DB, IEnumerable<ProfileLoops> asweepers, double tolerance, List<int> genData)
        {
            // all_pts is laid out ring by ring as outer points followed by hole points, and ipt
            // starts just past ring 0's outer points. Example: three rings with 8 outer points and
            // one 6-point hole have 14 points each. The first hole is at 8..13, ring 1's outer
            // points at 14..21, and the total is 42.
            ProfileLoops sweeperBase = asweepers.First();
            List<int> holeCount = sweeperBase.InnerLoops.ConvertAll(a => a.Count);
            int originCount = sweeperBase.Points.Count;
            int ipt = originCount;
            List<Point3d> all_pts = new List<Point3d>();
            foreach(ProfileLoops s in asweepers)
            {
                // A ring whose outer count differs from the first ring's makes the whole
                // conversion return null.
                if (s.Points.Count != originCount)
                    return null;
                all_pts.AddRange(s.Points);
                all_pts.AddRange(s.InnerLoops.SelectMany(a => a));
            }
            // Releases before IFC4A2 get an explicit faceted Brep built from point entities; later
            // releases use the indexed polygonal face set below.
            if(m_DB.Release < ReleaseVersion.IFC4A2)
            {
                List<IfcCartesianPoint> pts0 = all_pts.ConvertAll(a => new IfcCartesianPoint(m_DB, a));                                   
                genData.AddRange(pts0.Select(a => a.StepId));
                List<IfcFace> fcs = new List<IfcFace>();
                List<IfcCartesianPoint> ifccp0 = pts0.GetRange(0, originCount);
                // The start cap and its holes are reversed, while the end cap uses forward order,
                // so the two caps face opposite ways.
                IfcPolyLoop loop = new IfcPolyLoop(ifccp0.Reverse<IfcCartesianPoint>());
                genData.Add(loop.StepId);
                IfcFaceOuterBound ob = new IfcFaceOuterBound(loop, true);
                genData.Add(ob.StepId);
                IfcFace fc = new IfcFace(ob);
                genData.Add(fc.StepId);
                fcs.Add(fc);
                List<List<IfcCartesianPoint>> holes0 = new List<List<IfcCartesianPoint>>();
                foreach (int i in holeCount)
                {
                    List<IfcCartesianPoint> list = pts0.GetRange(ipt, i);
                    holes0.Add(list);
                    ipt += i;
                    loop = new IfcPolyLoop(list.Reverse<IfcCartesianPoint>());
                    genData.Add(loop.StepId);
                    IfcFaceBound fb = new IfcFaceBound(loop, true);
                    genData.Add(fb.StepId);
                    fc.Bounds.Add(fb);
                }
                // For each following ring, ipt walks through the layout: the outer ring first,
                // then each hole. Side faces join matching rings of the previous and current
                // station.
                foreach (ProfileLoops s in asweepers.Skip(1))
                {
                    List<IfcCartesianPoint> list0 = pts0.GetRange(ipt, originCount);
                    ipt += originCount;
                    fcs.AddRange(CreateSideFaces(ifccp0, list0, tolerance, genData));
                    ifccp0 = list0;
                    List<List<IfcCartesianPoint>> list1 = new List<List<IfcCartesianPoint>>();
                    for (int icount = 0; icount < holes0.Count; icount++)
                    {
                        int iholeCount = holeCount[icount];
                        List<IfcCartesianPoint> pts1 = pts0.GetRange(ipt, iholeCount);
                        ipt += iholeCount;
                        fcs.AddRange(CreateSideFaces(holes0[icount], pts1, tolerance, genData));
                        list1.Add(pts1);
                    }
                    holes0 = list1;
                }
                // End cap: the last ring's outer loop in forward order, with its hole loops added
                // as inner bounds.
                loop = new IfcPolyLoop(ifccp0);
                genData.Add(loop.StepId);
                ob = new IfcFaceOuterBound(loop, true);
                genData.Add(ob.StepId);
                fc = new IfcFace(ob);
                genData.Add(fc.StepId);
                fcs.Add(fc);
                foreach (List<IfcCartesianPoint> pollist in holes0)
                {
                    IfcPolyLoop hole = new IfcPolyLoop(pollist);
                    genData.Add(hole.StepId);
                    IfcFaceBound hb = new IfcFaceBound(hole, true);
                    genData.Add(hb.StepId);
                    fc.Bounds.Add(hb);
                }
                IfcClosedShell shell = new IfcClosedShell(fcs);
                genData.Add(shell.StepId);
                IfcFacetedBrep fb1 = new IfcFacetedBrep(shell);
                genData.Add(fb1.StepId);
                return fb1;
            }
            IfcCartesianPointList3D cp3d = new IfcCartesianPointList3D(m_DB, all_pts);
            genData.Add(cp3d.StepId);
            List<IfcIndexedPolygonalFace> ifcFaces = new List<IfcIndexedPolygonalFace>();
            // Indices here are 1-based positions into cp3d, so ring 0's outer loop is
            // 1..originCount.
            List<int> lst0 = Enumerable.ToList(Enumerable.Range(1, originCount));
            List<Point3d> ptPrevious = all_pts.GetRange(0, originCount);
            List<List<int>> holes1 = new List<List<int>>();
            List<List<Point3d>> ptsPreviousHoles = new List<List<Point3d>>();
            if(holeCount.Count == 0)
                ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, lst0.Reverse<int>()));
            else
            {
                foreach (int i in holeCount)
                {
                    // Hole indices are reversed for the start cap and then reversed back at the
                    // next loop, so the side stitching walks holes in the same direction as the
                    // rings that follow.
                    holes1.Add(Enumerable.Range(ipt + 1, i).ToList<int>().Reverse<int>().ToList<int>());
                    ptsPreviousHoles.Add(all_pts.GetRange(ipt, i));
                    ipt += i;
                }

                ifcFaces.Add(new IfcIndexedPolygonalFaceWithVoids(m_DB, lst0.Reverse<int>(), holes1));
                foreach (List<int> ll in holes1)
                    ll.Reverse();
            }
            Point3d otherPt = Point3d.Unset;
            foreach (ProfileLoops s in asweepers.Skip(1))
            {
                // Each outer position pairs ring indices (previous i−1, previous i, next i, next
                // i−1), starting from the last point so the seam wraps. Example: 8 points with no
                // holes gives rings 1..8 and 9..16, and the first face at icount 0 is (8, 1, 9,
                // 16).
                List<int> lst1 = Enumerable.ToList(Enumerable.Range(ipt + 1, originCount));

                int ptPreINT1 = lst0[originCount - 1], ptINT0 = lst1[originCount - 1];
                List<Point3d> ptPrevSET = all_pts.GetRange(ipt, originCount);
                ipt += originCount;
                Point3d ptPreviousPT1 = ptPrevious[originCount - 1], ptPointPre = ptPrevSET[originCount - 1];
                for (int icount = 0; icount < originCount; icount++)
                {
                    int ptINT1 = lst0[icount], pt1INT1 = lst1[icount];
                    Point3d ptPointer1 = ptPrevious[icount], ptPointPre1 = ptPrevSET[icount];
                    // Planarity test: a plane is built through three of the four corners, and the
                    // fourth corner's local Z must be under tolerance for a single quad; otherwise
                    // two triangles sharing the diagonal are emitted.
                    Plane p = new Plane(ptPreviousPT1, ptPointPre, ptPointer1);
                    p.RemapToPlaneSpace(ptPointPre1, out otherPt);
                    if (Math.Abs(otherPt.Z) < tolerance)
                        ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, ptPreINT1, ptINT1, pt1INT1, ptINT0));
                    else
                    {
                        ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, ptPreINT1, ptINT1, pt1INT1));
                        ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, pt1INT1, ptINT0, ptPreINT1));
                    }
                    ptPreINT1 = ptINT1;
                    ptINT0 = pt1INT1;
                    ptPreviousPT1 = ptPointer1;
                    ptPointPre = ptPointPre1;
                }
                List<List<Point3d>> ptsHolesTemp = new List<List<Point3d>>();
                List<List<int>> holesTemp = new List<List<int>>();
                // Hole rings are stitched the same way as the outer ring, using the hole indices
                // from the previous station and fresh indices from the current one.
                for (int item = 0; item < holeCount.Count; item++)
                {
                    int count3 = holeCount[item];
                    List<int> source = holes1[item];
                    List<int> list = Enumerable.ToList(Enumerable.Range(ipt + 1, count3));
                    holesTemp.Add(list);
                    List<Point3d> list3 = ptsPreviousHoles[item];
                    List<Point3d> list2 = all_pts.GetRange(ipt, count3);
                    ptsHolesTemp.Add(list2);
                    ipt += count3;
                    ptPreINT1 = source[count3 - 1];
                    ptINT0 = list[count3 - 1];
                    Point3d ptPre1 = list3[count3 - 1], ptInte = list2[count3 - 1];
                    for (int k = 0; k < count3; k++)
                    {
                        int ptINT1 = source[k], pt1INT1 = list[k];
                        Point3d ptPre2 = list3[k], ptNext = list2[k];
                        Plane p = new Plane(ptPre1, ptInte, ptPre2);
                        p.RemapToPlaneSpace(ptNext, out otherPt);
                        if (Math.Abs(otherPt.Z) < tolerance)
                            ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, ptPreINT1, ptINT1, pt1INT1, ptINT0));
                        else
                        {
                            ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, ptPreINT1, ptINT1, pt1INT1));
                            ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, pt1INT1, ptINT0, ptPreINT1));
                        }
                        ptPreINT1 = ptINT1;
                        ptINT0 = pt1INT1;
                        ptPre1 = ptPre2;
                        ptInte = ptNext;
                    }
                }
                lst0 = lst1;
                ptPrevious = ptPrevSET;
                ptsPreviousHoles = ptsHolesTemp;
                holes1 = holesTemp;
            }
            // End cap in forward index order, with voids when the rings carry holes.
            if (holes1.Count > 0)
                ifcFaces.Add(new IfcIndexedPolygonalFaceWithVoids(m_DB, lst0, holes1));
            else
                ifcFaces.Add(new IfcIndexedPolygonalFace(m_DB, lst0));
            genData.AddRange(ifcFaces.Select(a => a.StepId));
            IfcPolygonalFaceSet pfs = new IfcPolygonalFaceSet(cp3d, ifcFaces);
            pfs.Closed = true;
            genData.Add(pfs.StepId);
            return pfs;
        }
        /// <summary>
        /// Stitches two equal-length point rings into side faces using the same
        /// quad-or-two-triangles planarity rule, wrapping from the last index to the first. p1 must
        /// have at least p0.Count entries.
        /// </summary>
        internal static List<IfcFace> CreateSideFaces(List<IfcCartesianPoint> p0, List<IfcCartesianPoint> p1, double tolerance, List<int> genData)
        {
            int icount = p0.Count;
            List<IfcFace> fcs = new List<IfcFace>();
            IfcCartesianPoint pt0 = p0[icount - 1];
            IfcCartesianPoint pt1 = p1[icount - 1];
            Point3d otherPt = Point3d.Unset;
            for (int i = 0; i < icount; i++)
            {
                IfcCartesianPoint ptP0 = p0[i];
                IfcCartesianPoint ptP1 = p1[i];
                Plane pln = new Plane(ptP0.Location, ptP1.Location, pt0.Location);
                pln.RemapToPlaneSpace(pt1.Location, out otherPt);
                if (Math.Abs(otherPt.Z) < tolerance)
                {
                    IfcPolyLoop loop0 = new IfcPolyLoop(pt0, ptP0, ptP1, pt1);
                    genData.Add(loop0.StepId);
                    IfcFaceOuterBound ob = new IfcFaceOuterBound(loop0, true);
                    genData.Add(ob.StepId);
                    IfcFace fc1 = new IfcFace(ob);
                    genData.Add(fc1.StepId);
                    fcs.Add(fc1);
                }
                else
                {
                    IfcPolyLoop loop1 = new IfcPolyLoop(pt0, ptP0, ptP1);
                    genData.Add(loop1.StepId);
                    IfcFaceOuterBound ob0 = new IfcFaceOuterBound(loop1, true);
                    genData.Add(ob0.StepId);
                    IfcFace fc0 = new IfcFace(ob0);
                    genData.Add(fc0.StepId);
                    fcs.Add(fc0);
                    loop1 = new IfcPolyLoop(ptP1, pt1, pt0);
                    genData.Add(loop1.StepId);
                    ob0 = new IfcFaceOuterBound(loop1, true);
                    genData.Add(ob0.StepId);
                    fc0 = new IfcFace(ob0);
                    genData.Add(fc0.StepId);
                    fcs.Add(fc0);
                }
                pt0 = ptP0;
                pt1 = ptP1;
            }
            return fcs;
        }
        internal static IfcGeometricRepresentationItem ConvertCurveWithRadius(DatabaseIfc m_DB, Curve curve, double radius, double innerOffset, double diameter,
                double bottomAngle, double topAngle, List<int> genData)
        {
            int resolution = 8;
            // Outer circle of the given radius in WorldXY, approximated with resolution 8 and
            // diameter / 2; the duplicate closing point is removed.
            Polyline profilePolyline = ArcCalculator.ToPolyline(new Arc(Plane.WorldXY, radius, 2 * Math.PI), resolution, diameter / 2);
            profilePolyline.RemoveAt(profilePolyline.Count - 1);
            Polyline profilePolyline1 = null;
            // An inner loop is made only when innerOffset is a number greater than diameter. Its
            // radius is radius − innerOffset, and its plane has a negated Y axis, so it runs
            // opposite to the outer loop.
            if (!double.IsNaN(innerOffset) && innerOffset > diameter)
            {
                profilePolyline1 = ArcCalculator.ToPolyline(new Arc(new Plane(Point3d.Origin, Vector3d.XAxis, -Vector3d.YAxis), radius - innerOffset, 2 * Math.PI), resolution, diameter / 2);
                profilePolyline1.RemoveAt(profilePolyline1.Count - 1);
            }
            return SweepProfilesAlongCurve(m_DB, curve, profilePolyline, profilePolyline1, diameter, bottomAngle, topAngle, genData);
        }
        internal static IfcGeometricRepresentationItem SweepProfilesAlongCurve(DatabaseIfc m_DB, Curve curve, Polyline points, Polyline points1, double diameter,
                        double bottomAngle, double topAngle, List<int> genData)
        {
            // cextra only acts as a flag here: it is non-zero when an inner profile exists.
            int cextra = points1 == null ? 0 : points1.Count;
            List<Plane> curves = new List<Plane>();
            // Station points come from ArcCalculator's approximation of the curve. Each is mapped
            // back to a curve parameter by closest point, and a perpendicular frame is taken
            // there.
            Polyline pts = ArcCalculator.ToPolyline(curve, diameter / 2, bottomAngle, diameter / 2, topAngle);
            List<double> pars = new List<double>();
            double param = 0.0;
            foreach (var p in pts)
            {
                curve.ClosestPoint(p, out param);
                pars.Add(param);
            }
            curves.AddRange(curve.GetPerpendicularFrames(pars));
            List<ProfileLoops> asweepers = new List<ProfileLoops>();
            foreach (Plane pperp in curves)
            {
                List<Point3d> pts_t = new List<Point3d>();
                foreach (Point3d point_plane in points)
                {
                    // Profile X/Y coordinates are placed in each station frame, so the profile's
                    // origin follows the curve.
                    pts_t.Add(pperp.PointAt(point_plane.X, point_plane.Y));
                }
                ProfileLoops w = new ProfileLoops(pts_t);
                asweepers.Add(w);
                if (cextra > 0)
                {
                    List<Point3d> pts_t1 = new List<Point3d>();
                    foreach (Point3d point_plane in points1)
                    {
                        pts_t1.Add(pperp.PointAt(point_plane.X, point_plane.Y));
                    }
                    w.InnerLoops.Add(pts_t1);
                }
            }
            return CreatePolyhedronFromLoops(m_DB, asweepers, m_DB.Tolerance, genData);
        }
        #endregion Curves
        #region VolumeModels
        /// <summary>
        /// The base returns BoundingBox.Unset; subclasses that can compute a box override this.
        /// </summary>
        internal virtual BoundingBox ComputeBoundingBox(Transform x, double scale)
        {
            return BoundingBox.Unset;
        }
        /// <summary>
        /// A valid Brep is preferred, then the adjusted mesh. If neither is available, the original
        /// Brep value (null or invalid) is returned.
        /// </summary>
        internal override GeometryBase GetBrepGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Brep brep = getBrep(options, cache);
            if (brep != null && brep.IsValid)
                return brep;
            Mesh mesh = GetAdjustedMesh(options, cache);
            if (mesh != null)
                return mesh;
            return brep;
        }
        #endregion VolumeModels
        #region GenerateIFC
        internal static IEnumerable<IfcGeometricRepresentationItem> ConvertMesh(DatabaseIfc m_DB, Mesh m, GeometryToIfcOptions options, bool legacy)
        {
            // Convenience overload: no id list and no generated list.
            return ConvertMeshWithOptions(m_DB, m, options, legacy, null, null);
        }
        /// <summary>
        /// A null mesh gives null, and an open mesh is rejected unless legacy is set. Then come
        /// extrusions, a tessellated set for releases after IFC2x3, and a faceted Brep for closed
        /// meshes. The surface model at the end is reached only by open meshes with legacy true.
        /// </summary>
        internal static IEnumerable<IfcGeometricRepresentationItem> ConvertMeshWithOptions(DatabaseIfc m_DB, Mesh m, GeometryToIfcOptions options, bool legacy, List<int> genData, List<BaseClassIfc> generated)
        {
            if (m == null)
                return null;
            if (!legacy && !m.IsClosed)
                return null;
            var elements = ConvertMeshToExtrusions(m_DB, m, options, genData);
            if (elements != null)
                return elements;
            if (m_DB.Release > ReleaseVersion.IFC2x3)
            {
                IfcTessellatedFaceSet ts = IfcTessellatedFaceSet.convertToIfc(m_DB, m, options, genData);
                if (ts != null)
                    return new List<IfcGeometricRepresentationItem>() { ts };
            }
            if (m.IsClosed)
            {
                IfcFacetedBrep rs = new IfcFacetedBrep(m_DB, m, options);
                if (generated != null)
                    generated.Add(rs);
                return new List<IfcGeometricRepresentationItem>() { rs };
            }
            IfcFaceBasedSurfaceModel rs2 = new IfcFaceBasedSurfaceModel(new IfcOpenShell(m_DB, m, options));
            if (generated != null)
                generated.Add(rs2);
            return new List<IfcGeometricRepresentationItem>() { rs2 };
        }
        internal static IEnumerable<IfcGeometricRepresentationItem> ConvertMeshToExtrusions(DatabaseIfc m_DB, Mesh m, GeometryToIfcOptions options, List<int> genData)
        {
            double angleTolerance = options.AngleTolerance;
            BoundingBox bbox = m.GetBoundingBox(true);
            Vector3d diag = bbox.Diagonal;
            char[] axes = new char[] { 'X', 'Y', 'Z' };
            // Axis order. With ExtrusionFaceBased the smallest bounding-box extent is tried first;
            // otherwise the largest is. Example: diagonal (10, 2, 3) gives Y, Z, X in face-based
            // mode and X, Y, Z otherwise.
            if(options.ExtrusionFaceBased)
            {
                if(diag.Z < diag.X)
                {
                    if (diag.Z < diag.Y)
                        axes = new char[] { 'Z', 'X', 'Y' };
                    else
                        axes = new char[] { 'Y', 'Z', 'X' };
                }
                else if(diag.X > diag.Y)
                    axes = new char[] { 'Y', 'X', 'Z' };
            }
            else
            {
                if (diag.Z > diag.X)
                {
                    if (diag.Z > diag.Y)
                        axes = new char[] { 'Z', 'X', 'Y' };
                    else
                        axes = new char[] { 'Y', 'Z', 'X' };
                }
                else if (diag.X < diag.Y)
                    axes = new char[] { 'Y', 'X', 'Z' };
            }
            Point3d[] pt3ds = m.Vertices.ToPoint3dArray();
            List<FacePlane> facePlanes = new List<FacePlane>();
            // Triangles get a plane through their three vertices. Quads get a plane fitted to all
            // four, or fall back to the first three if the fit fails.
            foreach (MeshFace face in m.Faces)
            {
                Point3d p1 = pt3ds[face.A], p2 = pt3ds[face.B], p3 = pt3ds[face.C];
                Polyline chk = new Polyline();
                chk.Add(p1);
                chk.Add(p2);
                chk.Add(p3);
                Plane pl;
                if (face.IsQuad)
                {
                    Point3d p4 = pt3ds[face.D];
                    chk.Add(p4);
                    if (Plane.FitPlaneToPoints(chk, out pl) != PlaneFitResult.Success)
                        pl = new Plane(p1, p2, p3);
                }
                else
                    pl = new Plane(p1, p2, p3);
                facePlanes.Add(new FacePlane(face, pl));
            }
            IfcRepresentationItem.SolidGeometryOptions solidOptions = new IfcRepresentationItem.SolidGeometryOptions(options);
            // Returns the extrusions for the first axis that yields any.
            foreach (char axis in axes)
            {
                var list = GetExtrusions(m_DB, facePlanes, pt3ds, axis, bbox, solidOptions, genData);
                if (list != null)
                    return list;
            }

            // Free-direction fallback. The face with the largest A-B-C triangle (quads included)
            // sets the bottom plane, and a normal perpendicular to Z has its residual Z removed.
            // The top plane goes to the farther side of the mesh box in plane coordinates.
            MeshFace fc = m.Faces.OrderByDescending(a => ZenviNia.Geometry.BasicOpenNurbs.TriangleArea(pt3ds[a.A], pt3ds[a.B], pt3ds[a.C])).First();
            Plane bottomPlane = new Plane(pt3ds[fc.A], pt3ds[fc.B], pt3ds[fc.C]), topPlane = Plane.Unset;
            if (bottomPlane.Normal.IsPerpendicularTo(Vector3d.ZAxis, angleTolerance))
                bottomPlane = new Plane(bottomPlane.Origin, new Vector3d(bottomPlane.Normal.X, bottomPlane.Normal.Y, 0));
            BoundingBox box0 = m.GetBoundingBox(bottomPlane);
            if (Math.Abs(box0.Max.Z) > Math.Abs(box0.Min.Z))
                topPlane = new Plane(bottomPlane.Origin + bottomPlane.Normal * box0.Max.Z, bottomPlane.XAxis, bottomPlane.YAxis);
            else
            {
                // When the mesh lies mostly on the negative side, negating the Y axis flips the
                // normal. The top plane then sits |Min.Z| along the new normal. Example: Min.Z −3,
                // Max.Z 0.1 puts the top 3 units along the flipped normal.
                bottomPlane = new Plane(bottomPlane.Origin, bottomPlane.XAxis, -bottomPlane.YAxis);
                topPlane = new Plane(bottomPlane.Origin - bottomPlane.Normal * box0.Min.Z, bottomPlane.XAxis, bottomPlane.YAxis);
            }

            var results = GetExtrusions(m_DB, facePlanes, pt3ds, solidOptions, bottomPlane, topPlane, genData);
            if (results == null || results.Count <= 0)
                return null;
            return results;
        }
        /// <summary>
        /// X and Y planes sit at the box minimum and maximum, with normals +X and +Y. The Y case
        /// uses (−X, Z) axes so its normal is +Y. Any other character is treated as Z.
        /// </summary>
        private static List<IfcExtrudedAreaSolid> GetExtrusions(DatabaseIfc m_DB, List<FacePlane> facePlanes, Point3d[] pt3ds, char axis, BoundingBox bbox, IfcRepresentationItem.SolidGeometryOptions options, List<int> genData)
        {
            Plane pl0 = Plane.Unset, pl1 = Plane.Unset;
            switch (axis)
            {
                case 'X':
                    pl0 = new Plane(new Point3d(bbox.Min.X, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
                    pl1 = new Plane(new Point3d(bbox.Max.X, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
                    break;
                case 'Y':
                    pl0 = new Plane(new Point3d(0, bbox.Min.Y, 0), new Vector3d(-1, 0, 0), Vector3d.ZAxis);
                    pl1 = new Plane(new Point3d(0, bbox.Max.Y, 0), new Vector3d(-1, 0, 0), Vector3d.ZAxis);
                    break;
                default:
                    pl0 = new Plane(new Point3d(0, 0, bbox.Min.Z), Vector3d.XAxis, Vector3d.YAxis);
                    pl1 = new Plane(new Point3d(0, 0, bbox.Max.Z), Vector3d.XAxis, Vector3d.YAxis);
                    break;
            }
            return GetExtrusions(m_DB, facePlanes, pt3ds, options, pl0, pl1, genData);
        }
        /// <summary>
        /// Tests whether the mesh is a prism between the two planes and, if so, returns one
        /// extruded solid per profile found. Any failed check returns null.
        /// </summary>
        private static List<IfcExtrudedAreaSolid> GetExtrusions(DatabaseIfc m_DB, List<FacePlane> facePlanes, Point3d[] pt3ds, IfcRepresentationItem.SolidGeometryOptions options, Plane bottomPlane, Plane topPlane, List<int> genData)
        {
            double tolerance = options.Tolerance, angleTolerance = options.AngleTolerance, deviationTolerance = options.DeviationTolerance;
            var cnvOptions = new IfcRepresentationItem.ConvertCurveOptions(options);
            Mesh m0 = new Mesh(), m1 = new Mesh();
            Transform map = Transform.PlanarProjection(bottomPlane), map1 = Transform.PlanarProjection(topPlane);
            // Two scratch meshes share every vertex index, one projected onto the bottom plane and
            // one onto the top, so the original face indices stay valid in both.
            foreach (Point3d p in pt3ds)
            {
                Point3d pointBottom = p;
                pointBottom.Transform(map);
                m0.Vertices.Add(pointBottom);
                Point3d pointTop = p;
                pointTop.Transform(map1);
                m1.Vertices.Add(pointTop);
            }
            Vector3d normalBottom = bottomPlane.Normal;
            foreach (var v in facePlanes)
            {
                Vector3d vector = v.m_plane.Normal;
                // Only faces parallel or antiparallel to the bottom normal are kept. A face goes
                // to the bottom mesh if its plane origin lies within deviation of the bottom
                // plane, otherwise to the top mesh if it lies on the top plane.
                if (normalBottom.IsParallelTo(vector, angleTolerance) == 0)
                    continue;
                Point3d localPt = Point3d.Unset, localPt1 = Point3d.Unset, bPt = v.m_plane.Origin;
                if (bottomPlane.RemapToPlaneSpace(bPt, out localPt) && Math.Abs(localPt.Z) < deviationTolerance)
                    m0.Faces.AddFace(v.m_face);
                else if (topPlane.RemapToPlaneSpace(bPt, out localPt1) && Math.Abs(localPt1.Z) < deviationTolerance)
                    m1.Faces.AddFace(v.m_face);
            }
            if (m0.Faces.Count > 0 && m1.Faces.Count > 0)
            {
                MeshSection breps = new MeshSection(m0, tolerance), breps1 = new MeshSection(m1, tolerance);
                // The outline is traced from the bottom faces only; the top mesh just has to
                // produce some lines. Loops are sorted largest first.
                List<Line> segs0 = breps.getLines(), segs1 = breps1.getLines();
                if (segs0.Count == 0 || segs1.Count == 0)
                    return null;
                List<Polyline> polylines = ArcCalculator.ConvertSegmentsToPolyline(segs0, tolerance).OrderByDescending(a => a.BoundingBox.Diagonal.Length).ToList<Polyline>();
                foreach (Polyline p in polylines)
                {
                    if (!p.IsClosedWithinTolerance(tolerance))
                        return null;
                }
                // Every vertex off the bottom plane must project onto some outline loop within
                // deviation. This rejects shapes whose side vertices do not sit over the base
                // outline.
                foreach (Point3d p in pt3ds)
                {
                    Point3d lp = Point3d.Unset;
                    if (!bottomPlane.RemapToPlaneSpace(p, out lp))
                        return null;
                    if (Math.Abs(lp.Z) <= tolerance)
                        continue;
                    Point3d ttp = bottomPlane.PointAt(lp.X, lp.Y);
                    bool passed = false;
                    foreach (Polyline poly in polylines)
                    {
                        if (poly.ClosestPoint(ttp).DistanceTo(ttp) < deviationTolerance)
                        {
                            passed = true;
                            break;
                        }
                    }
                    if(!passed)
                        return null;
                }
                // Moves the outline loops into bottom-plane coordinates, which is where profiles
                // are defined.
                Transform xf = Transform.ChangeBasis(Plane.WorldXY, bottomPlane);
                foreach (Polyline poly in polylines)
                    poly.Transform(xf);

                IfcProfileDef profile = options.NominatedProfile;
                if (profile != null)
                {
                    // A nominated profile is used only if it has the same number of loops as the
                    // outline and every profile point lies within deviation of the matching loop,
                    // with loops paired by index in their sorted order.
                    List<Polyline> profileLines = profile.GetPolylines(new IfcRepresentationItem.GeometryGenerateOptions(tolerance, tolerance, Math.PI / 180) { Precise = false }, null);
                    if (profileLines == null || profileLines.Count != polylines.Count)
                        profile = null;
                    else
                    {
                        for (int icount = 0; icount < profileLines.Count; icount++)
                        {
                            Polyline p0 = profileLines[icount], p1 = polylines[icount];
                            foreach (Point3d pt in p0)
                            {
                                if (p1.ClosestPoint(pt).DistanceTo(pt) > deviationTolerance)
                                {
                                    profile = null;
                                    break;
                                }
                            }
                            if (profile == null)
                                break;
                        }
                    }
                }
                List<IfcProfileDef> profiles = new List<IfcProfileDef>();
                if (profile == null)
                {
                    List<Curve> cvs = new List<Curve>();
                    foreach (Polyline poly in polylines)
                    {
                        // Each loop is fitted to arcs and lines where possible, and kept as a
                        // plain polyline curve when fitting returns null.
                        PolyCurve pc = ArcCalculator.ConvertSegmentsToCurve(poly, angleTolerance, deviationTolerance, options.MaxSegments);
                        if (pc == null)
                            cvs.Add(new PolylineCurve(poly));
                        else
                            cvs.Add(pc);
                    }
                    profiles.AddRange(IfcProfileDef.ConvertToProfiles(m_DB, "", cvs, cnvOptions, genData));
                }
                else
                    profiles.Add(profile);
                if (profiles.Count == 0)
                    return null;

                Point3d localOrigin = Point3d.Unset;
                // The extrusion depth is the top plane origin's Z in bottom-plane coordinates, and
                // every profile is extruded by that same depth.
                bottomPlane.RemapToPlaneSpace(topPlane.Origin, out localOrigin);
                return profiles.ConvertAll(a => new IfcExtrudedAreaSolid(a, bottomPlane, localOrigin.Z, genData));
            }
            return null;
        }
        #endregion GenerateIFC
    }
}
