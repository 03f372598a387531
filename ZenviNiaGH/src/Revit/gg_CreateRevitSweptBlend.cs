/*
 * Creates a solid that blends from one planar profile curve to another along a centreline. It
 * checks that both profiles are planar and that the centreline starts on the first profile's plane
 * and ends on the second's. It then makes each profile plane perpendicular to the centreline,
 * projecting a curve and warning if needed. When the centreline is an arc, the result is a tapered
 * revolved solid about the arc's axis. Any other centreline is converted to an IFC curve and
 * becomes a sectioned spine, with two profiles and two placements. In both cases the created step
 * ids are gathered and passed to setData.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
    public class gg_CreateRevitSweptBlend : ggGHComp
    {
        public gg_CreateRevitSweptBlend() : base(mCategory1Revit + mCategory2Solid, "BLEND", "BLEND", "ZenviNia", "IFC-Rvt") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve0", "C0", "Curve representing profile at start end. This curve must lie on a plane with normal perpendicular to that of CL", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve1", "C1", "Curve representing profile at other end. This curve must lie on a plane with normal perpendicular to that of CL", GH_ParamAccess.item);
            pManager.AddCurveParameter("CL", "CL", "Curve along which solid is swept. May be straight or arc", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("RevolvedAreaSolidSweep representing solid", "GEO", "Grasshopper Geometry wrapper around IfcGeometricRepresentionItem, typically IfcExtrudedAreaSolid, IfcSweptDiskSolid or IfcAdvancedBrep ...", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Curve curve0 = null, curve1 = null, cl = null;
            if (DA.GetData(0, ref curve0) && DA.GetData(1, ref curve1) && DA.GetData(2, ref cl))
            {
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                Plane p1 = Plane.Unset, p2 = Plane.Unset;
                double tolerance = db.Tolerance;
                // Each planarity failure stops the solve with its own error, so the message names
                // the curve at fault.
                if (!curve0.TryGetPlane(out p1, tolerance))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve0 must be planar");
                    return;
                }
                if (!curve1.TryGetPlane(out p2, tolerance))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve1 must be planar");
                    return;
                }
                // These checks only ask whether the centreline's end points lie on the profile
                // planes, within tolerance. They do not test whether the points lie on the curves
                // themselves.
                Point3d ptStart = p1.ClosestPoint(cl.PointAtStart);
                Point3d ptEnd = p2.ClosestPoint(cl.PointAtEnd);
                if (ptStart.DistanceTo(cl.PointAtStart) > tolerance)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CL and Curve0 must be connected");
                    return;
                }
                if (ptEnd.DistanceTo(cl.PointAtEnd) > tolerance)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CL and Curve1 must be connected");
                    return;
                }
                // The curves are duplicated before projection and basis changes, so the inputs
                // stay unchanged.
                curve0 = curve0.DuplicateCurve();
                curve1 = curve1.DuplicateCurve();
                double tolerance_angle = db.ToleranceAngleRadians;
                // A profile is accepted when its plane normal is parallel or antiparallel to the
                // start tangent, since only a result of 0 triggers adjustment. Otherwise the plane
                // is rebuilt normal to the tangent and the curve is flattened onto it.
                if (p1.ZAxis.IsParallelTo(cl.TangentAtStart, tolerance_angle) == 0)
                {
                    p1 = new Plane(cl.PointAtStart, cl.TangentAtStart);
                    curve0.Transform(Transform.PlanarProjection(p1));
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CL must be perpendicular to both Curve0 and Curve1, planes have been adjusted to compensate");
                }
                else
                    p1.Origin = cl.PointAtStart;
                if (p2.ZAxis.IsParallelTo(cl.TangentAtEnd, tolerance_angle) == 0)
                {
                    p2 = new Plane(cl.PointAtEnd, cl.TangentAtEnd);
                    curve1.Transform(Transform.PlanarProjection(p2));
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CL must be perpendicular to both Curve0 and Curve1, planes have been adjusted to compensate");
                }
                else
                    p2.Origin = cl.PointAtEnd;

                List<int> ids = new List<int>();
                IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(db);
                // The arc branch replaces the planes found earlier and returns, so the spine code
                // below runs only for centrelines that are not arcs.
                if(cl.TryGetArc(out Arc arc, tolerance))
                {
                    // The X axis is the arc normal and Y is the tangent crossed with the normal,
                    // so the plane's Z is the tangent. For an arc in world XY with its centre at
                    // the origin, starting at (r,0,0), the tangent is (0,1,0) and tmp is (1,0,0),
                    // which points away from the centre.
                    Vector3d tmp = Vector3d.CrossProduct(cl.TangentAtStart, arc.Plane.Normal);
                    p1 = new Plane(cl.PointAtStart, arc.Plane.Normal, tmp);
                    p2 = new Plane(cl.PointAtEnd, arc.Plane.Normal, Vector3d.CrossProduct(cl.TangentAtEnd, arc.Plane.Normal));

                    curve0.Transform(Transform.ChangeBasis(Plane.WorldXY, p1));
                    curve1.Transform(Transform.ChangeBasis(Plane.WorldXY, p2));

                    IfcProfileDef profile0 = IfcProfileDef.Convert(db, "", curve0, options, ids);
                    IfcProfileDef profile1 = IfcProfileDef.Convert(db, "", curve1, options, ids);

                    // Since Y points away from the centre, the centre lies at (0, -radius) in
                    // profile coordinates. The axis direction (1,0) follows the plane's X axis,
                    // which is the arc normal. The sweep angle is the arc's angle in radians.
                    IfcRevolvedAreaSolidTapered solid = new IfcRevolvedAreaSolidTapered(profile0, new IfcAxis2Placement3D(db, p1, ids), new IfcAxis1Placement(new IfcCartesianPoint(db, new Point2d(0, -arc.Radius), ids),
                        new IfcDirection(db, new Vector2d(1, 0), ids)), arc.Angle, profile1);
                    // The solid gets no ids list, so its own step id is appended here.
                    ids.Add(solid.StepId);
                    GH_IFCSweptAreaSolid ghsolid = new GH_IFCSweptAreaSolid(solid);
                    setData(db, ids);
                    DA.SetData(0, ghsolid);
                    return;
                }

                IfcBoundedCurve ifcCurve = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, cl, options, ids);
                // A null conversion result stops the solve with an error before any profile is
                // converted.
                if(ifcCurve == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot be converted to IFC boundary curve");
                    return;
                }
                // The single converted curve is wrapped as one continuous segment, with same-sense
                // true, in a composite curve. The composite's step id is added by hand.
                IfcCompositeCurve composite = new IfcCompositeCurve(new List<IfcCompositeCurveSegment>() { new IfcCompositeCurveSegment(IfcTransitionCode.CONTINUOUS, true, ifcCurve) });
                ids.Add(composite.StepId);

                // p1 and p2 hold either the adjusted planes or the original planes with origins
                // moved onto the centreline, so each profile is expressed relative to its spine
                // end.
                curve0.Transform(Transform.ChangeBasis(Plane.WorldXY, p1));
                curve1.Transform(Transform.ChangeBasis(Plane.WorldXY, p2));
                // Profiles and placements are matched by index, with start first and end second.
                List<IfcProfileDef> listProfiles = new List<IfcProfileDef>() { IfcProfileDef.Convert(belvaFenPriority.Instance.Database, "", curve0, options, ids),
                    IfcProfileDef.Convert(belvaFenPriority.Instance.Database, "", curve1, options, ids)};
                List<IfcAxis2Placement3D> listPlacements = new List<IfcAxis2Placement3D>() { new IfcAxis2Placement3D(belvaFenPriority.Instance.Database, p1, ids),
                    new IfcAxis2Placement3D(belvaFenPriority.Instance.Database, p2, ids)};

                IfcSectionedSpine spine = new IfcSectionedSpine(composite, listProfiles, listPlacements);
                ids.Add(spine.StepId);
                GH_IFCSectionedSpine ghspine = new GH_IFCSectionedSpine(spine);

                setData(belvaFenPriority.Instance.Database, ids);

                DA.SetData(0, ghspine);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{6BBAA9A5-9F5E-4F56-9BB2-159BA0F95026}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcSolid; } }
    }
}
