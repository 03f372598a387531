/*
 * Makes an IFC surface of revolution from an open planar profile curve and an axis line lying in
 * that curve's plane. A new plane is built with its origin at the axis start, its y-axis along the
 * axis and its x-axis across the axis inside the curve's plane. The copied curve is then expressed
 * in that plane's coordinates. There the axis is the local Y line through the origin, so the
 * revolution axis is an IfcAxis1Placement at Point3d.Origin along Vector3d.YAxis, while the plane
 * positions the surface.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System.Windows.Forms;

using Rhino.Geometry;
using Rhino.Display;

namespace ZenviNia.GH.IFC {
    public class ggCreateIFCSurfaceOfRevolution : ggGHComp {
        public ggCreateIFCSurfaceOfRevolution() : base("IFC Surface of Revolution", "ifcSurfRev", "Create IfcSurfaceOfRevolution", ggContext.ifcPrefix, "Surface") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override System.Drawing.Bitmap Icon { get {return Properties.Resources.vew; } }

        public override Guid ComponentGuid { get { return new Guid("{F4E396B1-F091-436E-9558-A3B96723BF8F}"); } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddCurveParameter("Curve", "Crv", "Curve", GH_ParamAccess.item);
            pManager.AddLineParameter("Axis", "Line", "Axis", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("IFC Surface of Revolution", "ifcSurfRev", "IFC Surface of Revolution", GH_ParamAccess.item);
        }
        // processing of surface
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Curve crv = null;
            GH_Line axis = null;
            if (DA.GetData(0, ref crv) && DA.GetData(1, ref axis)) {
                // Closed profiles are refused before any geometry is copied or created.
                if (crv.Value.IsClosed) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile curve must be an open curve");
                    return;
                }
                else {
                    Curve crvPlanar = crv.Value.DuplicateCurve();
                    double tol = belvaFenPriority.Instance.Database.Tolerance;
                    Plane plane = new Plane();
                    if (crvPlanar.TryGetPlane(out plane, tol)) {
                        // We have a planar boundary curve.
                        Line l = new Line(axis.Value.From, axis.Value.To);
                        // Each axis end is measured against its projection onto the curve plane;
                        // if either end lies farther away than the tolerance, the axis leaves the
                        // plane and the solve stops.
                        double deltaFrom = plane.ClosestPoint(l.From).DistanceTo(l.From);
                        double deltaTo = plane.ClosestPoint(l.To).DistanceTo(l.To);
                        if (deltaFrom > tol || deltaTo > tol) {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Axis line must be planar with curve");
                            return;
                        }
                        Vector3d normal = l.To - l.From;
                        normal.Unitize();
                        // Crossing the axis direction with the plane normal gives a direction in
                        // the curve's plane that is perpendicular to the axis; it becomes the new
                        // plane's x-axis, with the axis as its y-axis. Example: an axis from
                        // (0,0,0) to (0,0,2) and a curve in world XZ with normal (0,1,0) give
                        // x-axis (-1,0,0), y-axis (0,0,1) and origin (0,0,0).
                        Vector3d zaxis = Vector3d.CrossProduct(normal, plane.ZAxis);
                        plane = new Plane(l.From, zaxis, normal);
                    }
                    else {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile must be planar");
                        return;
                    }
                    // After this change of basis, the curve point (3, 0, 1) from the example
                    // becomes (-3, 1, 0): its offset from the axis along local X and its height
                    // along local Y, with zero off the plane.
                    crvPlanar.Transform(Transform.ChangeBasis(Plane.WorldXY, plane));
                    List<int> idOffset = new List<int>();
                    IfcRepresentationItem.ConvertCurveOptions opts = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                    IfcProfileDef profile = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, "Profile", crvPlanar, opts, idOffset);
                    // A profile that can't be converted is warned of and gives no output, but setData
                    // still runs with the ids already created.
                    if (profile == null)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile curve could not be converted");
                    else {
                        profile.ProfileType = IfcProfileTypeEnum.CURVE;
                        // The same idOffset list goes to both the axis placement and the surface,
                        // so setData receives the ids created for both.
                        GH_IFCSurface ghSurf = new GH_IFCSurface(new IfcSurfaceOfRevolution(profile, plane, new IfcAxis1Placement(belvaFenPriority.Instance.Database, Point3d.Origin, Vector3d.YAxis, idOffset), idOffset));
                        DA.SetData(0, ghSurf);
                    }
                    setData(belvaFenPriority.Instance.Database, idOffset);
                }
            }
        }
    }
}
