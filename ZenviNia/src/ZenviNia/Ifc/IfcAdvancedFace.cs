/*
 * Turns an IFC advanced face, a surface plus edge-loop bounds, into RhinoCommon geometry, and also
 * turns it back into IFC profiles and recognised shapes. getBrep tries a chain of shortcuts in
 * turn: cylinder extrusion, planar breps, B-spline trim matching, two-rail sweeps and revolution
 * rebuilds. If none of them gives a result, it falls back to TryBuildBrep, which builds a face
 * directly from the loops' topology. GetProfileDef goes the other way and writes the face as an
 * IFC profile in a plane the caller supplies. GetBoundingCylinder, FitCylinder and
 * GetRevolutionSurface recognise cylindrical and revolved shapes. Most steps read orderedBounds()
 * and take its first entry as the outer boundary.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using ZenviNia.STEP;
using ZenviNia.Geometry;
using System.Linq;

namespace ZenviNia.Ifc
{
    /// <summary>
    /// A face surface whose bounds are edge loops of arbitrary curves, and whose conversions handle
    /// curved as well as planar surfaces.
    /// </summary>
    [Serializable()]
    public class IfcAdvancedFace : IfcFaceSurface
    {
        /// <summary>
        /// The internal duplicate constructor copies from another face into database m using the
        /// given options. The public constructors accept an outer bound, a list of bounds, or an
        /// outer and an inner bound, together with the surface and its sense flag.
        /// </summary>
        internal IfcAdvancedFace() :base() { }
        internal IfcAdvancedFace(DatabaseIfc m, IfcAdvancedFace p, DuplicateOptions options) : base(m, p, options) { }
        public IfcAdvancedFace(IfcFaceOuterBound bound, IfcSurface f, bool sense) : base(bound, f, sense) { }
        public IfcAdvancedFace(List<IfcFaceBound> bounds, IfcSurface f, bool sense) : base(bounds, f, sense) { }
        public IfcAdvancedFace(IfcFaceOuterBound outer, IfcFaceBound inner, IfcSurface f, bool sense) : base(outer, inner, f, sense) { }

        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // Advanced faces are written only for IFC4 and later; older releases get null, so
            // nothing is written.
            if (release >= ReleaseVersion.IFC4)
                return base.BuildStringSTEP(release);
            return null;
        }

        /// <summary>
        /// Builds a profile definition in the given plane and returns it. The plane is passed by
        /// ref because the circular cases move its origin to the circle's centre and keep its axes.
        /// The caller must use the updated plane to place the returned profile.
        /// </summary>
        internal IfcProfileDef GetProfileDef(ref Plane plane)
        {
            double tol = mDatabase.Tolerance;
            double angleTol = mDatabase.ToleranceAngleRadians;
            // An unset plane gives no profile, and the plane is left unchanged.
            if (!plane.IsValid)
                return null;

            // The first ordered bound is the outer boundary. Its loop is read as an IfcEdgeLoop,
            // so this method requires edge-loop bounds.
            IList<IfcFaceBound> bounds = orderedBounds();
            IfcFaceBound ifBound = bounds[0];
            IList<IfcOrientedEdge> edges = (ifBound.Bound as IfcEdgeLoop).EdgeList;
            // A single bound made of a single edge may be a full circle. This is either a literal
            // IfcCircle, or an intersection curve that tryCircular can fit within tolerance.
            if (bounds.Count == 1 && edges.Count == 1)
            {
                IfcCurve c = (edges[0].EdgeElement as IfcEdgeCurve).EdgeGeometry;
                Circle circular = Circle.Unset;
                if (c is IfcCircle)
                    circular = (c as IfcCircle).Circle;
                else if (c is IfcIntersectionCurve)
                    circular = (c as IfcIntersectionCurve).tryCircular(tol);
                if (circular.IsValid)
                {
                    // Only the origin of the plane changes here. The profile is centred, so the
                    // circle's centre becomes the placement origin, and the plane's X and Y axes
                    // keep the profile's orientation.
                    plane = new Plane(circular.Plane.Origin, plane.XAxis, plane.YAxis);
                    return new IfcCircleProfileDef(mDatabase, "", circular.Radius);
                }
            }
            // Two single-edge bounds that are both circles may form a ring, which is written as a
            // hollow circle profile.
            if (bounds.Count == 2)
            {
                IList<IfcOrientedEdge> edges2 = (bounds[1].Bound as IfcEdgeLoop).EdgeList;
                if (edges.Count == 1 && edges2.Count == 1)
                {
                    IfcCurve c1 = (edges[0].EdgeElement as IfcEdgeCurve).EdgeGeometry;
                    IfcCurve c2 = (edges2[0].EdgeElement as IfcEdgeCurve).EdgeGeometry;
                    if (c1 is IfcCircle)
                    {
                        if (c2 is IfcCircle)
                        {
                            // The plane is moved to the outer circle's centre before the
                            // concentric test. If the test fails, the general conversion below
                            // uses this moved plane.
                            plane = new Plane((c1 as IfcCircle).Position.Plane().Origin, plane.XAxis, plane.YAxis);
                            Plane plane2 = (c2 as IfcCircle).Position.Plane();
                            // The circles count as concentric when their centres are within
                            // tolerance of each other and their normals are parallel or
                            // anti-parallel, since IsParallelTo is non-zero in both cases. The
                            // wall thickness is the outer radius minus the inner one: radii 50 and
                            // 45 give a wall of 5.
                            if (plane2.Origin.DistanceTo(plane.Origin) < tol && plane2.Normal.IsParallelTo(plane.Normal, angleTol) != 0)
                                return new IfcCircleHollowProfileDef(mDatabase, "", (c1 as IfcCircle).Radius, (c1 as IfcCircle).Radius - (c2 as IfcCircle).Radius);
                        }
                    }
                }
            }
            // General path. The outer loop's curve is re-expressed in the plane's local frame,
            // because ChangeBasis from WorldXY to the plane maps world coordinates into the plane.
            // The profile then lies in that frame's XY.
            Curve crv = ifBound.Bound.GetCurve(tol);
            Transform xForm = Transform.ChangeBasis(Plane.WorldXY, plane);
            crv.Transform(xForm);
            IfcRepresentationItem.ConvertCurveOptions opts = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angleTol);
            // With no inner bounds, the generic converter chooses the profile type.
            if (bounds.Count == 1)
                return IfcProfileDef.Convert(mDatabase, "", crv, opts, new List<int>());
            List<IfcCurve> voids = new List<IfcCurve>();
            // Each inner bound becomes a void curve in the same local frame. If any inner loop
            // yields no curve, no profile is returned at all.
            foreach (IfcFaceBound fb in bounds.Skip(1))
            {
                Curve crv2 = fb.Bound.GetCurve(tol);
                if (crv2 == null)
                    return null;
                crv2.Transform(xForm);
                voids.Add(IfcBoundedCurve.convertToIFCCurve(mDatabase, crv2, opts, new List<int>()));
            }
            IfcCurve outer = IfcBoundedCurve.convertToIFCCurve(mDatabase, crv, opts, new List<int>());
            return new IfcArbitraryProfileDefWithVoids("", outer, voids);
        }

        /// <summary>
        /// Bookkeeping holder for meshing: two integer index lists and a NodeOctree created with
        /// 1E-6, independent of the database tolerance.
        /// </summary>
        internal class MeshIndexState
        {
            internal List<int> FaceIndices = new List<int>();
            internal List<int> VertexIndices = new List<int>();
            internal NodeOctree Octree = new NodeOctree(1E-6);
            internal MeshIndexState() { }
        }

        /// <summary>
        /// Builds a Brep for the face. It tries special shapes first and returns the first valid
        /// result. The later stages share outerCurve, bbox and the list of bounds, and remove
        /// entries from that list as they go. What is left in bounds at the end is used to trim the
        /// result.
        /// </summary>
        internal override Brep getBrep(IfcRepresentationItem.GeometryGenerateOptions opts, IfcProduct.GeometryCache cache)
        {
            Brep brep = null;
            IfcSurface sf = FaceSurface;
            if (sf == null)
                return null;
            double tol = opts.Tolerance;
            double tol_angle = opts.AngleTolerance;

            List<IfcFaceBound> bounds = orderedBounds();

            // Shortcut for a cylindrical surface with two bounds, such as the side of a round
            // column. If every edge of both loops is a circle aligned with the axis, the face is
            // one circle extruded to the other.
            if (sf is IfcCylindricalSurface && bounds.Count == 2)
            {
                Plane cyl = (sf as IfcCylindricalSurface).Position == null ? Plane.WorldXY : (sf as IfcCylindricalSurface).Position.Plane();
                IfcEdgeLoop loop1 = bounds[0].Bound is IfcEdgeLoop ? bounds[0].Bound as IfcEdgeLoop : null;
                IfcEdgeLoop loop2 = bounds[1].Bound is IfcEdgeLoop ? bounds[1].Bound as IfcEdgeLoop : null;
                Line axis = new Line(cyl.Origin, cyl.Origin + cyl.Normal);
                if (loop1 != null && loop2 != null)
                {
                    Circle c1 = Circle.Unset;
                    // Every edge of the first loop must be an IfcCircle. Any other edge resets c1
                    // and abandons the shortcut.
                    foreach (IfcOrientedEdge oe in loop1.EdgeList)
                    {
                        IfcEdgeCurve ec = oe.EdgeElement as IfcEdgeCurve;
                        if (ec == null || !(ec.EdgeGeometry is IfcCircle))
                        {
                            c1 = Circle.Unset;
                            break;
                        }
                        Plane plane = (ec.EdgeGeometry as IfcCircle).Plane();
                        Point3d onAxis = axis.ClosestPoint(plane.Origin, false);
                        // A circle whose centre lies on the axis is accepted at any orientation. A
                        // circle off the axis is rejected only when its normal is not parallel to
                        // the cylinder axis.
                        if (plane.Origin.DistanceTo(onAxis) > tol)
                        {
                            if (plane.Normal.IsParallelTo(cyl.Normal, tol_angle) == 0)
                            {
                                c1 = Circle.Unset;
                                break;
                            }
                        }
                        // c1 ends up as the last circle in the loop. For the usual single-circle
                        // loop, that is its only edge.
                        c1 = (ec.EdgeGeometry as IfcCircle).Circle;
                    }
                    if (c1.IsValid)
                    {
                        Point3d pt = Point3d.Unset;
                        // The second loop is checked by the same rules. Its last circle's centre
                        // is projected onto the axis to give the far end of the extrusion.
                        foreach (IfcOrientedEdge oe in loop2.EdgeList)
                        {
                            IfcEdgeCurve ec = oe.EdgeElement as IfcEdgeCurve;
                            if (ec == null || !(ec.EdgeGeometry is IfcCircle))
                            {
                                pt = Point3d.Unset;
                                break;
                            }
                            Plane plane = (ec.EdgeGeometry as IfcCircle).Plane();
                            pt = axis.ClosestPoint(plane.Origin, false);
                            if (plane.Origin.DistanceTo(pt) > tol)
                            {
                                if (plane.Normal.IsParallelTo(cyl.Normal, tol_angle) == 0)
                                {
                                    pt = Point3d.Unset;
                                    break;
                                }
                            }
                        }
                        // The extrusion vector runs from c1's centre to the projected point. For
                        // example, c1 centred at (0,0,0) and a far circle centred at (0,0,3) give
                        // an extrusion of 3 along the axis.
                        if (pt.IsValid)
                            return Surface.CreateExtrusion(new ArcCurve(c1), (pt - c1.Plane.Origin)).ToBrep();
                    }
                }
            }

            // Planar detection: an IfcPlane gives its plane directly, and a B-spline surface is
            // accepted if tryPlanar finds a plane within tolerance. An unset plane skips the
            // planar stage.
            Plane plane2d = Plane.Unset;
            if (sf is IfcPlane)
                plane2d = (sf as IfcPlane).Plane;
            else if (sf is IfcBSplineSurfaceWithKnots)
                plane2d = (sf as IfcBSplineSurfaceWithKnots).tryPlanar(tol);

            if (plane2d.IsValid)
            {
                // A single loop of at most four edges may be a triangle or a quad. The closed
                // polyline repeats its first point, so a count of 4 means three corners and a
                // count of 5 means four.
                if (bounds.Count == 1)
                {
                    IfcEdgeLoop loop = bounds[0].Bound as IfcEdgeLoop;
                    if (loop != null && loop.EdgeList.Count < 5)
                    {
                        Polyline poly = loop.Polyline(opts.DeviationTolerance);
                        if (poly != null)
                        {
                            if (poly.Count == 4)
                            {
                                brep = Brep.CreateFromCornerPoints(poly[0], poly[1], poly[2], opts.DeviationTolerance);
                                if (brep != null && brep.IsValid)
                                    return brep;
                            }
                            if (poly.Count == 5)
                            {
                                brep = Brep.CreateFromCornerPoints(poly[0], poly[1], poly[2], poly[3], opts.DeviationTolerance);
                                if (brep != null && brep.IsValid)
                                    return brep;
                            }
                        }
                    }
                }
                Brep[] bps = null;
                // All bound curves are handed to the planar brep builder together, so the inner
                // loops become holes. Exceptions from the builder are ignored and treated as no
                // result.
                List<Curve> curves = bounds.ConvertAll<Curve>(x => x.Bound.GetCurve(tol));
                try { bps = Brep.CreatePlanarBreps(curves, opts.DeviationTolerance); }
                catch (Exception) { }
                // Exactly one valid brep is the expected result. When nothing came back and there
                // is a single loop, the loop is split into simple curves and BrepExtruder is
                // tried. Several breps, or one invalid brep, are merged instead. If every planar
                // attempt gives nothing, control falls through to the general path below.
                if (bps != null && bps.Length == 1 && bps[0].IsValid)
                    return bps[0];
                if (bps == null || bps.Length < 1)
                {
                    if (bounds.Count == 1)
                    {
                        List<Curve> curves2 = bounds[0].Bound.ConvertSimple(tol);
                        if (curves2 != null)
                        {
                            try
                            {
                                brep = BrepExtruder.CreatePlanarBrep(curves2, tol_angle);
                                if (brep != null && brep.IsValid)
                                    return brep;
                            }
                            catch (Exception) { }
                        }
                    }
                }
                else
                    return Brep.MergeBreps(bps, tol);
            }
            // General path: build the full underlying surface, then trim it with the loops. A
            // first bound that is not an edge loop yields no Brep.
            IfcLoop loop0 = bounds[0].Bound;
            Curve outerCurve = loop0.GetCurve(tol);
            IfcEdgeLoop el = loop0 as IfcEdgeLoop;
            if (el == null)
                return null;
            IList<IfcOrientedEdge> edges = el.EdgeList;
            // A loop of two oriented edges that use the same edge element in opposite directions
            // runs along a seam forward and back. It encloses no region, so there is no outer
            // curve to trim with.
            if (edges.Count == 2 && edges[0].mEdgeElement == edges[1].mEdgeElement && edges[0].mOrientation != edges[1].mOrientation)
                outerCurve = null;
            BoundingBox faceBox = BoundingBox.Empty;
            // The surface is evaluated over the combined bounding box of all bounds, so that
            // unbounded surfaces are limited to the face's extent.
            bounds.ForEach(x => faceBox.Union(x.GetBoundingBox(true, tol)));
            brep = sf.GetSurface(faceBox, opts, cache).ToBrep();
            if (brep == null)
                brep = sf.getBrep(opts, cache);
            if (brep == null)
                return null;
            // For B-spline surfaces the surface's own outer loop may already be the face boundary.
            // Each trim edge must match a different loop curve within tolerance, and each matched
            // curve is removed so it cannot be matched twice.
            if (sf is IfcBSplineSurfaceWithKnots)
            {
                BrepLoop loop2 = brep.Faces[0].OuterLoop;
                List<Curve> lc = new List<Curve>(el.EdgeList.Select(x => x.CreateCurve(tol)));
                if (loop2.Trims.Count == lc.Count)
                {
                    foreach (BrepTrim bt in loop2.Trims)
                    {
                        Curve cv = bt.Edge;
                        bool found = false;
                        for (int j = 0; j < lc.Count; j++)
                        {
                            if (cv.equals(lc[j], tol, true))
                            {
                                lc.RemoveAt(j);
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            break;
                    }
                    // All curves matched, so the natural boundary is the outer bound. With holes,
                    // the outer bound is dropped and only the inner bounds trim the surface;
                    // without holes, the untrimmed surface is the answer.
                    if (lc.Count == 0)
                    {
                        if (bounds.Count > 1)
                        {
                            outerCurve = null;
                            bounds.RemoveAt(0);
                        }
                        else
                            return brep;
                    }
                }
            }
            // This box is the reference for choosing which split piece to keep at the end. It
            // comes from the outer curve when there is one, otherwise from the whole surface.
            BoundingBox bbox = outerCurve == null ? brep.GetBoundingBox(true) : outerCurve.GetBoundingBox(true);

            if (outerCurve != null)
            {
                SweepTwoRail sw = new SweepTwoRail();
                sw.SweepTolerance = tol;
                sw.AngleToleranceRadians = opts.AngleTolerance;
                sw.ClosedSweep = false;
                // From here on, bounds holds only the inner loops. The outer loop is removed only
                // on this branch, so the B-spline case above, which already removed it and cleared
                // outerCurve, never removes it twice.
                bounds.RemoveAt(0);
                IfcSurfaceOfRevolution rev = sf as IfcSurfaceOfRevolution;

                // A four-edge cylindrical patch is rebuilt as a two-rail sweep. Opposite edges 2
                // and 3 are reversed so that they run the same way as edges 0 and 1 around the
                // loop.
                if (sf is IfcCylindricalSurface)
                {
                    if (el.EdgeList.Count == 4)
                    {
                        sw.SweepTolerance = tol;
                        List<Curve> lc = (edges.Select(x => x.CreateCurve(tol))).ToList();
                        lc[2].Reverse(); lc[3].Reverse();
                        // If edge 0 is straight, edges 0 and 2 are the straight rails and the
                        // other two are the cross-sections. Otherwise edges 1 and 3 serve as
                        // rails.
                        if (lc[0].IsLinear(tol))
                        {
                            Brep[] bps = sw.PerformSweep(lc[0], lc[2], new List<Curve> { lc[1], lc[3] });
                            if (bps != null && bps.Length > 0)
                                brep = bps[0];
                        }
                        else
                        {
                            Brep[] bps = sw.PerformSweep(lc[1], lc[3], new List<Curve> { lc[0], lc[2] });
                            if (bps != null && bps.Length > 0)
                                brep = bps[0];
                        }
                    }
                }
                else if (rev != null)
                {
                    // The revolution axis is moved into place with the surface's transform. Its
                    // direction vector is used to test arcs for being perpendicular to the axis.
                    Line ln = rev.AxisPosition.AxisLine; ln.Transform(rev.getTransform());
                    Vector3d normAxis = ln.To - ln.From;
                    if (edges.Count == 4)
                    {
                        List<Curve> lc = (edges.Select(x => x.CreateCurve(tol))).ToList();
                        Arc arc1 = Arc.Unset;
                        Arc arc2 = Arc.Unset;
                        Curve curve1 = null;
                        Curve curve2 = null;
                        // Looks for a pair of opposite edges that are arcs lying in planes
                        // perpendicular to the axis, with centres on the axis. The remaining two
                        // edges become curve1 and curve2, the sides of the patch.
                        if (lc[0] is ArcCurve && lc[2] is ArcCurve)
                        {
                            arc1 = (lc[0] as ArcCurve).Arc;
                            arc2 = (lc[2] as ArcCurve).Arc;
                            if (!(arc1.Plane.Normal.IsParallelTo(normAxis, tol_angle) == 0 || arc2.Plane.Normal.IsParallelTo(normAxis, tol_angle) == 0)
                                && (!(arc1.Plane.Origin.DistanceTo(ln.ClosestPoint(arc1.Plane.Origin, false)) > tol) && !(arc2.Plane.Origin.DistanceTo(ln.ClosestPoint(arc2.Plane.Origin, false)) > tol)))
                            {
                                curve1 = lc[3];
                                curve2 = lc[1];
                            }
                            else
                                arc1 = arc2 = Arc.Unset;
                        }
                        // The pair 1 and 3 is tried only when the pair 0 and 2 did not qualify.
                        if (!arc1.IsValid && lc[1] is ArcCurve && lc[3] is ArcCurve)
                        {
                            arc1 = (lc[1] as ArcCurve).Arc;
                            arc2 = (lc[3] as ArcCurve).Arc;
                            if (!(arc1.Plane.Normal.IsParallelTo(normAxis, tol_angle) == 0 || arc2.Plane.Normal.IsParallelTo(normAxis, tol_angle) == 0)
                                && (!(arc1.Plane.Origin.DistanceTo(ln.ClosestPoint(arc1.Plane.Origin, false)) > tol) && !(arc2.Plane.Origin.DistanceTo(ln.ClosestPoint(arc2.Plane.Origin, false)) > tol)))
                            {
                                curve1 = lc[0];
                                curve2 = lc[2];
                            }
                            else
                                arc1 = arc2 = Arc.Unset;
                        }
                        if (arc1.IsValid)
                        {
                            Plane revPlane1 = arc1.Plane; Plane revPlane2 = arc2.Plane;
                            // The profile must be exactly one curve. It is moved by the same
                            // surface transform as the axis, so that both are in the same space.
                            List<Curve> sweptCrv = rev.SweptCurve.GetCurves(opts, cache);
                            if (sweptCrv != null && sweptCrv.Count == 1)
                            {
                                Curve swept = sweptCrv[0];
                                swept.Transform(rev.getTransform());
                                Point3d pt0 = Point3d.Unset, pt1 = Point3d.Unset, pt2 = Point3d.Unset, pt2b = Point3d.Unset;
                                // Each profile end is remapped into each arc's plane. The local Z
                                // is the signed distance from that plane, so a Z within tolerance
                                // means the profile touches the arc's plane there.
                                revPlane1.RemapToPlaneSpace(swept.PointAtStart, out pt0);
                                revPlane1.RemapToPlaneSpace(swept.PointAtEnd, out pt1);
                                revPlane2.RemapToPlaneSpace(swept.PointAtStart, out pt2);
                                revPlane2.RemapToPlaneSpace(swept.PointAtEnd, out pt2b);
                                List<Curve> extra = new List<Curve>();
                                // An arc whose plane the profile leaves at both ends cannot be a
                                // natural edge of the revolved surface. It is kept as an extra
                                // cutting curve.
                                if (Math.Abs(pt0.Z) > tol && Math.Abs(pt1.Z) > tol)
                                    extra.Add(new ArcCurve(arc1));
                                else
                                {
                                    curve1.Extend(CurveEnd.End, curve1.GetLength() / 10, CurveExtensionStyle.Smooth);
                                    curve2.Extend(CurveEnd.Start, curve2.GetLength() / 10, CurveExtensionStyle.Smooth);
                                }
                                if (Math.Abs(pt2.Z) > tol && Math.Abs(pt2b.Z) > tol)
                                    extra.Add(new ArcCurve(arc2));
                                else
                                {
                                    curve1.Extend(CurveEnd.Start, curve1.GetLength() / 10, CurveExtensionStyle.Smooth);
                                    curve2.Extend(CurveEnd.End, curve2.GetLength() / 10, CurveExtensionStyle.Smooth);
                                }
                                // The rest of this branch runs only when neither arc needed
                                // cutting. The patch is then revolved and cut back by the side
                                // curves.
                                if (extra.Count == 0)
                                {
                                    List<Plane> planars = new List<Plane>();
                                    Plane plane0 = Plane.Unset;
                                    // A straight side gets a plane through its direction and, if
                                    // possible, the axis normal. If the side is parallel to the
                                    // axis, the radial direction from the arc centre is used
                                    // instead. A curved side uses its own plane when it has one.
                                    if (curve1.IsLinear(tol))
                                    {
                                        Vector3d v = curve1.PointAtEnd - curve1.PointAtStart;
                                        if (v.IsParallelTo(revPlane1.Normal, tol_angle) == 0)
                                            plane0 = new Plane(curve1.PointAtStart, v, revPlane1.Normal);
                                        else
                                            plane0 = new Plane(curve1.PointAtStart, v, curve1.PointAtStart - revPlane1.Origin);
                                    }
                                    else if (!curve1.TryGetPlane(out plane0, tol))
                                        plane0 = Plane.Unset;

                                    Vector3d v0 = arc1.StartPoint - revPlane1.Origin;
                                    // The profile is rotated about the axis until its start lies
                                    // in the same direction from the centre as arc1's start. The
                                    // revolution angles are then measured from there.
                                    swept.Rotate(BasicOpenNurbs.calcAngleBetweenVectors(revPlane1.Normal, swept.PointAtStart - revPlane1.Origin, v0), revPlane1.Normal, revPlane1.Origin);
                                    double start = 0;
                                    // A side plane that misses the axis origin is not a meridian
                                    // plane, so the revolution must overshoot on that side. For
                                    // example, d = -0.2 rad gives a start angle of -0.22. A
                                    // positive d keeps the start at 0.
                                    if (!plane0.IsValid || plane0.ClosestPoint(revPlane1.Origin).DistanceTo(revPlane1.Origin) > tol)
                                    {
                                        double d = BasicOpenNurbs.calcAngleBetweenVectors(revPlane1.Normal, v0, arc2.EndPoint - revPlane1.Origin);
                                        start = Math.Min(0, 1.1 * d);
                                        if (plane0.IsValid)
                                            planars.Add(plane0);
                                        else
                                            extra.Add(curve1);

                                    }
                                    plane0 = Plane.Unset;
                                    if (curve2.IsLinear(tol))
                                    {
                                        Vector3d v = curve2.PointAtEnd - curve2.PointAtStart;
                                        if (v.IsParallelTo(revPlane1.Normal, tol_angle) == 0)
                                            plane0 = new Plane(curve2.PointAtStart, v, revPlane1.Normal);
                                        else
                                            plane0 = new Plane(curve2.PointAtStart, v, curve2.PointAtStart - revPlane1.Origin);
                                    }
                                    else if (!curve2.TryGetPlane(out plane0, tol))
                                        plane0 = Plane.Unset;
                                    // The end angle defaults to arc1's span and grows only when
                                    // the other side needs more. For example, a span of π/2 with d
                                    // = 1.8 gives an end angle of 1.98.
                                    double end = (arc1.AngleDomain.Max - arc1.AngleDomain.Min);
                                    if (!plane0.IsValid || plane0.ClosestPoint(revPlane1.Origin).DistanceTo(revPlane1.Origin) > tol)
                                    {
                                        double d = BasicOpenNurbs.calcAngleBetweenVectors(revPlane1.Normal, v0, arc2.StartPoint - revPlane1.Origin);
                                        if (d > end)
                                            end = 1.1 * d;
                                        if (plane0.IsValid)
                                            planars.Add(plane0);
                                        else
                                            extra.Add(curve2);
                                    }
                                    // Revolves the profile around arc1's axis from start to end.
                                    // The result is the oversized surface that the cuts below trim
                                    // back.
                                    Brep substitute = RevSurface.Create(swept, new Line(revPlane1.Origin, revPlane1.Origin + revPlane1.Normal), start, end).ToBrep();
                                    Point3d pt = arc1.MidPoint;
                                    BoundingBox bb = substitute.GetBoundingBox(false);
                                    // The bounding box is grown by a tenth of its diagonal, so
                                    // that each cutting plane fully crosses the surface.
                                    bb.Inflate(bb.Diagonal.Length / 10);
                                    // After each plane cut, the piece whose box centre is nearest
                                    // arc1's midpoint is kept, as the piece on the face's side.
                                    foreach (Plane trn in planars)
                                    {
                                        Brep b = PlaneSurface.CreateThroughBox(trn, bb).ToBrep();
                                        Brep[] split = substitute.Split(b, tol);
                                        if (split != null && split.Length > 0)
                                        {
                                            double dist = double.MaxValue;
                                            foreach (Brep b0 in split)
                                            {
                                                BoundingBox bb0 = b0.GetBoundingBox(true);
                                                Point3d t = bb0.Center;
                                                double d2 = t.DistanceTo(pt);
                                                if (d2 < dist)
                                                {
                                                    substitute = b0;
                                                    dist = d2;
                                                }
                                            }
                                        }
                                    }
                                    // Side curves with no usable plane, and arcs marked earlier,
                                    // are joined where possible. They then split the face, and the
                                    // same nearest-to-arc-midpoint rule picks the piece to keep.
                                    if (extra.Count > 0)
                                    {
                                        Curve[] joined = extra.Count == 1 ? new Curve[] { extra[0] } : Curve.JoinCurves(extra);
                                        if (joined == null || joined.Length < 1)
                                            joined = extra.ToArray();
                                        Brep split = substitute.Faces[0].Split(joined, tol);
                                        if (split != null)
                                        {
                                            double dist = double.MaxValue;
                                            foreach (BrepFace bf in split.Faces)
                                            {
                                                Brep b0 = bf.DuplicateFace(true);
                                                BoundingBox bb0 = b0.GetBoundingBox(true);
                                                Point3d t = bb0.Center;
                                                double d2 = t.DistanceTo(pt);
                                                if (d2 < dist)
                                                {
                                                    substitute = b0;
                                                    dist = d2;
                                                }
                                            }
                                        }
                                    }
                                    return substitute;
                                }
                            }
                        }
                    }
                }
                // Fallback for revolution surfaces with a straight profile whose two ends are the
                // same distance from the axis, as for a line parallel to it.
                if (brep == null && rev != null)
                {
                    Line ln = rev.AxisPosition.AxisLine;
                    Vector3d normAxis = ln.To - ln.From;
                    Curve crv = rev.SweptCurve.GetCurves(opts, cache)[0];
                    if (crv.IsLinear(tol))
                    {
                        Point3d on1 = ln.ClosestPoint(crv.PointAtStart, false);
                        double d1 = on1.DistanceTo(crv.PointAtStart);
                        Point3d on2 = ln.ClosestPoint(crv.PointAtEnd, false);
                        double d2 = on2.DistanceTo(crv.PointAtEnd);
                        if (Math.Abs(d1 - d2) < tol)
                        {
                            if (el != null && el.mEdgeList.Count == 4)
                            {
                                List<Arc> arcs = new List<Arc>();
                                List<Curve> lines = new List<Curve>();
                                foreach (Curve c2 in el.EdgeList.ToList().ConvertAll(new Converter<IfcOrientedEdge, Curve>(x => x.CreateCurve(tol))))
                                {
                                    Arc arc = Arc.Unset;
                                    // Each edge is classed as an arc centred on the axis and
                                    // perpendicular to it, or as a side. Straight sides become
                                    // plain line curves.
                                    if (c2.tryArc(tol, out arc) && ln.ClosestPoint(arc.Center, false).DistanceTo(arc.Center) < tol && arc.Plane.ZAxis.IsParallelTo(normAxis, tol_angle) != 0)
                                        arcs.Add(arc);
                                    else if (c2.IsLinear(tol))
                                        lines.Add(new LineCurve(c2.PointAtStart, c2.PointAtEnd));
                                    else
                                        lines.Add(c2);
                                }
                                // This needs exactly two such arcs, which leaves exactly two
                                // sides. The second arc and the second side are reversed so that
                                // they run the same way as their partners.
                                if (arcs.Count == 2)
                                {
                                    ArcCurve arc0 = new ArcCurve(arcs[0]);
                                    ArcCurve arc0b = new ArcCurve(arcs[1]); arc0b.Reverse();
                                    lines[1].Reverse();
                                    if (lines[0].IsLinear(tol) && lines[1].IsLinear(tol))
                                    {
                                        // With two straight sides starting at the same point, the
                                        // first side is revolved around the axis. Otherwise the
                                        // two arcs are lofted straight.
                                        if (lines[0].PointAtStart.DistanceTo(lines[1].PointAtStart) < tol)
                                            brep = RevSurface.Create(lines[0], ln).ToBrep();
                                        else
                                        {
                                            Brep[] bps2 = Brep.CreateFromLoft(new List<Curve> { arc0, arc0b }, Point3d.Unset, Point3d.Unset, LoftType.Straight, false);
                                            if (bps2 != null && bps2.Length == 1)
                                                brep = bps2[0];
                                        }
                                    }
                                    else
                                    {
                                        // Curved sides are swept along the two arcs, and the
                                        // result is closed when the first arc is a full circle.
                                        Brep[] bps2 = Brep.CreateFromSweep(arc0, arc0b, lines, arcs[0].IsCircle, tol);
                                        if (bps2 != null && bps2.Length == 1 && bps2[0].IsValid)
                                            brep = bps2[0];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Last resort: the face is built directly from its topology with fresh vertex and edge
            // dictionaries. A failure is reported through printMessage and yields null.
            if (brep == null)
            {
                Brep bNew = new Brep();
                if (TryBuildBrep(bNew, opts, new Dictionary<int, BrepVertex>(), new Dictionary<int, Tuple<BrepEdge, Curve>>(), cache))
                {
                    if( bNew.IsValid)
                        return bNew;
                }
                ggBasic.printMessage("advanced face brep generation failed: " + sf.ToString() );
                return null;
            }
            // The remaining bounds, which are inner loops or the seam loop, become cutting curves.
            List<Curve> innerCurves = bounds.ConvertAll<Curve>(x => x.Bound.GetCurve(tol));
            BoundingBox bb1 = brep.GetBoundingBox(true);
            BoundingBox bb2 = BoundingBox.Empty;
            if (outerCurve != null)
            {
                // The outer curve is added as a cutter only when its extent differs from the
                // surface's by more than tolerance. An outer curve that already matches the
                // surface's box needs no trimming.
                if (Math.Abs(bb1.Diagonal.Length - bbox.Diagonal.Length) > tol)
                    innerCurves.Insert(0, outerCurve);
            }
            if (innerCurves.Count > 0)
            {
                IfcSurfaceOfRevolution rev = sf as IfcSurfaceOfRevolution;
                // For revolution surfaces, each cutting curve is moved 500 units along the unit
                // direction from the axis to the surface's box centre, in the reverse sense.
                if (rev != null)
                {
                    Line ln = rev.AxisPosition.AxisLine; ln.Transform(rev.getTransform());
                    Vector3d v = bb1.Center - ln.ClosestPoint(bb1.Center, false);
                    v.Unitize();
                    foreach (Curve cv in innerCurves)
                    {
                        bb2.Union(cv.GetBoundingBox(true));
                        cv.Translate(-500 * v);
                    }
                }
            }
            if (innerCurves.Count > 0)
            {
                // The first face is split by all cutters. The piece whose box centre lies closest
                // to the reference box centre is taken as the face. If the split fails, the
                // untrimmed surface is returned.
                Brep split = brep.Faces[0].Split(innerCurves, mDatabase.Tolerance);
                if (split != null && split.IsValid)
                {
                    Brep desire = split.Faces[0].DuplicateFace(true);
                    BoundingBox bb = desire.GetBoundingBox(true);
                    double d = bbox.Center.DistanceTo(bb.Center);
                    for (int j = 1; j < split.Faces.Count; j++)
                    {
                        Brep b = split.Faces[j].DuplicateFace(true);
                        bb = b.GetBoundingBox(true);
                        double d2 = bb.Center.DistanceTo(bbox.Center);
                        if (d2 < d)
                        {
                            d = d2;
                            desire = b;
                        }
                    }
                    return desire;

                }
            }
            return brep;
        }

        /// <summary>
        /// Builds the face into bNew from its own loops. It returns false as soon as a loop cannot
        /// be built, and in that case bNew may already hold partial geometry. The same vertex and
        /// edge dictionaries go to tryBrepLoop for every loop, so entries it records during one
        /// loop are visible to the next.
        /// </summary>
        internal bool TryBuildBrep(Brep bNew, IfcRepresentationItem.GeometryGenerateOptions opts, Dictionary<int, BrepVertex> vertices, Dictionary<int, Tuple<BrepEdge, Curve>> edges, IfcProduct.GeometryCache cache)
        {
            IfcSurface ifs = FaceSurface;
            if (ifs == null)
                return false;

            List<IfcFaceBound> bounds = orderedBounds();
            BoundingBox bb = BoundingBox.Empty;
            // The surface is sized to the union of all bound boxes. Precise and tolerance come
            // from the options.
            bounds.ForEach(x => bb.Union(x.GetBoundingBox(opts.Precise, opts.Tolerance)));
            Surface s = ifs.GetSurface(bb, opts, cache);
            // With one bound on a planar surface, the loop's own polyline is compared with the
            // surface normal at (0,0). If they point in opposite directions, the plane is rebuilt
            // from the polyline, so the surface follows the loop's winding.
            if (bounds.Count == 1)
            {
                PlaneSurface ps = s as PlaneSurface;
                if (ps != null)
                {
                    IfcLoop ifLoop = bounds[0].Bound;
                    // When the loop has no direct polyline, its curve is approximated by a
                    // polyline using the deviation and angle tolerances.
                    Polyline poly = ifLoop.Polyline(opts.DeviationTolerance);
                    if (poly == null)
                    {
                        Curve cv = ifLoop.GetCurve(opts.DeviationTolerance);
                        if (cv != null)
                            poly = cv.TryPolyline(opts.DeviationTolerance, opts.DeviationTolerance, opts.AngleTolerance);
                    }
                    if (poly != null)
                    {
                        Plane plane = poly.TryGetPlane(opts.Tolerance);
                        if (plane.IsValid)
                        {
                            if (plane.Normal.IsParallelTo(ps.NormalAt(0, 0), opts.AngleTolerance) == -1)
                                s = IfcPlane.ConvertPlane(plane, bb);
                        }

                    }
                }
            }

            BrepFace bf = bNew.Faces.Add(bNew.AddSurface(s));
            // The face is flipped whenever the IFC sense flag is false. A false sense means the
            // face normal opposes the surface's natural normal.
            bf.OrientationIsReversed = !SameSense;

            List<IfcFaceBound> fbs = orderedBounds();
            BrepLoop loop = bNew.Loops.Add(BrepLoopType.Outer, bf);
            IfcEdgeLoop eLoop = fbs[0].Bound as IfcEdgeLoop;
            if (eLoop == null)
                return false;
            // The first ordered bound becomes the outer trimming loop and the rest become inner
            // loops. Any bound that is not an edge loop causes a failure.
            if (!eLoop.tryBrepLoop(bNew, loop, s, vertices, edges, opts.Tolerance))
                return false;

            foreach (IfcFaceBound fb in fbs.Skip(1))
            {
                IfcEdgeLoop el = fb.Bound as IfcEdgeLoop;
                if (el == null)
                    return false;
                loop = bNew.Loops.Add(BrepLoopType.Inner, bf);
                if (!el.tryBrepLoop(bNew, loop, s, vertices, edges, opts.Tolerance))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gives the cylinder that carries this face. A cylindrical surface is limited to bb. A
        /// B-spline surface is accepted only when tryCylinder succeeds, and then bb is not used.
        /// Any other surface gives Cylinder.Unset.
        /// </summary>
        internal Cylinder GetBoundingCylinder(BoundingBox bb, double tol)
        {
            IfcSurface ifs = FaceSurface;
            if (ifs is IfcCylindricalSurface)
                return (ifs as IfcCylindricalSurface).cylinder(bb);
            else if (ifs is IfcBSplineSurfaceWithKnots)
                return (ifs as IfcBSplineSurfaceWithKnots).tryCylinder(tol);
            return Cylinder.Unset;
        }

        /// <summary>
        /// Refines a candidate cylinder from two circular bounds. Only the input's axis is used:
        /// the radius and base come from the first loop's arcs, and the height comes from the
        /// second loop. Any edge that is not an arc makes the fit fail.
        /// </summary>
        internal static Cylinder FitCylinder(Cylinder cyl, IList<IfcFaceBound> bounds, double tolerance, double angleTol)
        {
            if (cyl.IsValid && bounds.Count == 2)
            {
                Plane plane = cyl.BasePlane;
                IfcEdgeLoop loop1 = bounds[0].Bound is IfcEdgeLoop ? bounds[0].Bound as IfcEdgeLoop : null;
                IfcEdgeLoop loop2 = bounds[1].Bound is IfcEdgeLoop ? bounds[1].Bound as IfcEdgeLoop : null;
                Line axis = new Line(plane.Origin, plane.Origin + plane.Normal);
                if (loop1 != null && loop2 != null)
                {
                    Circle c1 = Circle.Unset;
                    foreach (IfcOrientedEdge oe in loop1.EdgeList)
                    {
                        IfcEdgeCurve ec = oe.EdgeElement as IfcEdgeCurve;
                        if (ec != null)
                        {
                            Arc arc = Arc.Unset;
                            // Each edge must be an edge curve that tryArc can fit between its
                            // start and end vertices. An arc off the axis must also lie in a plane
                            // perpendicular to the axis.
                            if (ec.tryArc(ec.EdgeStart.Location, ec.EdgeEnd.Location, out arc, tolerance))
                            {
                                Plane plane1 = arc.Plane;
                                if (plane1.Origin.DistanceTo(axis.ClosestPoint(plane1.Origin, false)) > tolerance)
                                {
                                    Vector3d normal = plane1.Normal;
                                    if (normal.IsParallelTo(plane.Normal, angleTol) == 0)
                                        return Cylinder.Unset;
                                }
                                // The base circle is the circle through the last arc of the first
                                // loop.
                                c1 = new Circle(arc);
                            }
                            else
                                return Cylinder.Unset;
                        }
                        else
                            return Cylinder.Unset;
                    }
                    Point3d pt = Point3d.Unset;
                    foreach (IfcOrientedEdge oe in loop2.EdgeList)
                    {
                        IfcEdgeCurve ec = oe.EdgeElement as IfcEdgeCurve;
                        if (ec != null)
                        {
                            Arc arc = Arc.Unset;
                            if (ec.tryArc(ec.EdgeStart.Location, ec.EdgeEnd.Location, out arc, tolerance))
                            {
                                Plane plane2 = arc.Plane;
                                // The far end is the second loop's last arc centre, projected onto
                                // the axis.
                                pt = axis.ClosestPoint(plane2.Origin, false);
                                if (plane2.Origin.DistanceTo(pt) > tolerance)
                                {
                                    Vector3d normal = plane2.Normal;
                                    if (normal.IsParallelTo(plane.Normal, angleTol) == 0)
                                        return Cylinder.Unset;
                                }
                            }
                            else
                                return Cylinder.Unset;
                        }
                        else
                            return Cylinder.Unset;
                    }
                    // The height is the distance from the base centre to that projected point. For
                    // example, a radius-2 base at (0,0,0) and a far arc centred at (0,0,5) give a
                    // cylinder of radius 2 and height 5.
                    return new Cylinder(c1, pt.DistanceTo(c1.Plane.Origin));
                }
            }
            return Cylinder.Unset;
        }
        /// <summary>
        /// Returns the face's surface as a surface of revolution. It is either the surface itself,
        /// or one rebuilt from a degree-2 B-spline ring bounded by two single-edge circles.
        /// </summary>
        internal IfcSurfaceOfRevolution GetRevolutionSurface(double tol)
        {
            IfcSurface ifs = FaceSurface;
            if (ifs is IfcSurfaceOfRevolution)
                return ifs as IfcSurfaceOfRevolution;
            if (ifs is IfcBSplineSurfaceWithKnots)
            {
                // This reads Bounds in stored order, not orderedBounds.
                List<IfcFaceBound> fbs = Bounds.ToList();
                if (fbs.Count == 2 && (ifs as IfcBSplineSurfaceWithKnots).UDegree == 2 && (ifs as IfcBSplineSurfaceWithKnots).VDegree == 2)
                {
                    IfcEdgeLoop el0 = fbs[0].Bound as IfcEdgeLoop;
                    IfcEdgeLoop el1 = fbs[1].Bound as IfcEdgeLoop;
                    if (el0 != null && el1 != null && el0.EdgeList.Count == 1 && el1.EdgeList.Count == 1)
                    {
                        IfcEdgeCurve ec0 = el0.EdgeList[0].EdgeElement as IfcEdgeCurve;
                        IfcEdgeCurve ec1 = el1.EdgeList[0].EdgeElement as IfcEdgeCurve;
                        if (ec0 != null && ec1 != null)
                        {
                            Circle c0 = ec0.tryCircle(tol);
                            Circle c1 = ec1.tryCircle(tol);
                            if (c0.IsValid && c1.IsValid)
                            {
                                LIST<LIST<IfcCartesianPoint>> lpl = (ifs as IfcBSplineSurfaceWithKnots).ControlPointsList;
                                IfcBSplineCurveWithKnots profile = null;
                                // The profile is taken from the middle control point of each row,
                                // so every row must have exactly three points. Any other row
                                // length clears the list.
                                if (lpl.Count != 3)
                                {
                                    List<IfcCartesianPoint> lp1 = new List<IfcCartesianPoint>();
                                    List<double> ld = new List<double>();
                                    for (int i = 0; i < lpl.Count; i++)
                                    {
                                        LIST<IfcCartesianPoint> lp = lpl[i];
                                        if (lp.Count == 3)
                                            lp1.Add(lp[1]);
                                        else
                                        {
                                            lp1.Clear();
                                            break;
                                        }
                                    }
                                    // A profile curve is built only for rational surfaces, using
                                    // the U knots and multiplicities.
                                    if (lp1.Count > 0 && ifs is IfcRationalBSplineSurfaceWithKnots)
                                    {
                                        IfcRationalBSplineSurfaceWithKnots ir = (ifs as IfcRationalBSplineSurfaceWithKnots);
                                        profile = new IfcRationalBSplineCurveWithKnots(2, lp1, ir.UMultiplicities, ir.UKnots, IfcKnotType.UNSPECIFIED, ld);
                                    }
                                }
                                if (profile != null)
                                {
                                    Arc arc = profile.tryArc(tol);
                                    if (arc.IsValid)
                                    {
                                        Line axis0 = Line.Unset, axis1 = Line.Unset;
                                        // The axis is the line where the two circle planes meet.
                                        // It is accepted only when the line where the first
                                        // circle's plane meets the profile arc's plane lies on it
                                        // at both ends. Parallel planes have no intersection, so
                                        // no axis is found.
                                        if (Intersection.PlanePlane(c0.Plane, c1.Plane, out axis0) && Intersection.PlanePlane(c0.Plane, arc.Plane, out axis1))
                                        {
                                            double start = axis0.ClosestParameter(axis1.From);
                                            double end = axis0.ClosestParameter(axis1.To);
                                            Point3d pt = axis0.PointAt(start);
                                            if (pt.DistanceTo(axis1.From) < tol)
                                            {
                                                pt = axis0.PointAt(end);
                                                if (pt.DistanceTo(axis1.To) < tol)
                                                {
                                                    Point3d pt0 = axis0.ClosestPoint(c0.Plane.Origin, false);
                                                    Vector3d normAxis = axis0.To - axis0.From;
                                                    Vector3d v0 = c0.Center - pt0;
                                                    Vector3d v1 = c1.Center - pt0;
                                                    Vector3d v2 = arc.Center - pt0;
                                                    axis0 = new Line(pt0, pt0 + normAxis);
                                                    // Signed angles from the first circle's centre to
                                                    // the second circle and to the arc, measured about
                                                    // the axis. If both are negative, the axis is
                                                    // reversed so that the rotation runs the positive
                                                    // way.
                                                    double d0 = BasicOpenNurbs.calcAngleBetweenVectors(normAxis, v1, v0);
                                                    double d1 = BasicOpenNurbs.calcAngleBetweenVectors(normAxis, v2, v0);
                                                    if (d0 < 0 && d1 < 0)
                                                        axis0 = new Line(axis0.To, axis0.From);
                                                    Plane plane = c0.Plane;
                                                    // The placement plane's normal is made to face the
                                                    // arc's centre by negating the Y axis. For example,
                                                    // with origin (0,0,0), normal (0,0,1) and arc centre
                                                    // (0,0,-3), the point at -normal is 2 away and the
                                                    // point at +normal is 4 away, so the plane flips.
                                                    pt = plane.Origin - plane.Normal;
                                                    double d2 = pt.DistanceTo(arc.Center);
                                                    pt = plane.Origin + plane.Normal;
                                                    if (d2 < pt.DistanceTo(arc.Center))
                                                        plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
                                                    // The axis is re-expressed in the placement plane's
                                                    // local frame before it is written as the axis
                                                    // placement. The swept profile is a circle with the
                                                    // first circle's radius.
                                                    axis0.Transform(Transform.ChangeBasis(Plane.WorldXY, plane));
                                                    return new IfcSurfaceOfRevolution(new IfcCircleProfileDef(mDatabase, "", c0.Radius), plane, new IfcAxis1Placement(mDatabase, axis0.From, axis0.To - axis0.From, new List<int>()), new List<int>());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            return null;
        }
    }
}
