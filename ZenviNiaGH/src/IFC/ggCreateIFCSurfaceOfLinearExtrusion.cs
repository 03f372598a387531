/*
 * Makes an IFC surface of linear extrusion from a planar curve and an extrusion vector. The curve
 * is copied and checked for planarity against the shared database's tolerance, and its plane is
 * found. Curve and vector are then expressed in that plane's local coordinates, so the profile
 * lies in local XY and the plane serves as the surface's position. The curve is converted to a
 * CURVE-type profile and wrapped with the plane and vector in IfcSurfaceOfLinearExtrusion. setData
 * receives the step ids gathered in idOffset.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC {
    public class ggCreateIFCSurfaceOfLinearExtrusion : ggGHComp {
        public ggCreateIFCSurfaceOfLinearExtrusion() : base("IFC Surface of Extrusion", "ifcSurfExt", "Create IfcSurfaceOfLinearExtrusion", ggContext.ifcPrefix, "Surface") { }
        public override GH_Exposure Exposure {  get { return GH_Exposure.quarternary; } }
        protected override System.Drawing.Bitmap Icon {  get {return Properties.Resources.vet; }  }

        public override Guid ComponentGuid {  get { return new Guid("{3f147b86-9d2b-491a-919e-b17f7c1f8963}"); }  }
        protected override void RegisterInputParams(ZenviNia.GH.ggGHComp.GH_InputParamManager pManager) {
            pManager.AddCurveParameter("Curve", "Crv", "Curve", GH_ParamAccess.item);
            pManager.AddVectorParameter("ExtrusionVector", "Vector", "ExtrusionVector", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(ZenviNia.GH.ggGHComp.GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("IFC Surface of Extrusion", "ifcSurfExt", "IFC Surface of Extrusion", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Curve crv = new GH_Curve();
            if (DA.GetData(0, ref crv)) {
                GH_Vector vector = null;
                if (DA.GetData(1, ref vector)) {
                    List<int> idOffset = new List<int>();
                    Curve crvPlanar = crv.Value.DuplicateCurve();
                    DatabaseIfc md = belvaFenPriority.Instance.Database;
                    // The planarity test and the plane-matching tests below both use the
                    // database's length and angle tolerances, not the Rhino document's.
                    double tol = md.Tolerance;
                    double angleTol = md.ToleranceAngleRadians;
                    if (crvPlanar.IsPlanar(tol) == false) {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "IfcCurve is not planar");
                        return;
                    }
                    Plane plane = new Plane();
                    crvPlanar.TryGetPlane(out plane, tol);
                    // Rescaling the unitized copy by the original length keeps the input vector:
                    // (0, 0, 3) has length 3, unitizes to (0, 0, 1) and is multiplied back to (0,
                    // 0, 3).
                    double l = vector.Value.Length;
                    Vector3d v = new Vector3d(vector.Value);
                    v.Unitize();
                    v *= l;
                    // IsParallelTo returns 1 or -1 for parallel or opposite directions and 0
                    // otherwise. So a curve whose normal runs along ±Z and whose origin height is
                    // within tolerance keeps its world coordinates and uses WorldXY directly.
                    if (plane.ZAxis.IsParallelTo(Vector3d.ZAxis, angleTol) != 0 && Math.Abs(plane.Origin.Z) < belvaFenPriority.Instance.Database.Tolerance)
                        plane = Plane.WorldXY;
                    else if (plane.ZAxis.IsParallelTo(Vector3d.XAxis, angleTol) != 0 && Math.Abs(plane.Origin.X) < md.Tolerance) {
                        // A curve lying in world YZ is remapped into WorldYZ coordinates so its
                        // profile lies in local XY, and the vector is remapped with the same
                        // transform.
                        Transform ct = Transform.ChangeBasis(Plane.WorldXY, Plane.WorldYZ);
                        crvPlanar.Transform(ct);
                        plane = Plane.WorldYZ;
                        v.Transform(ct);
                    }
                    else {
                        // For any other plane, the vector goes through the point plane.Origin + v.
                        // The transform carries that point to local coordinates in which the plane
                        // origin is (0, 0, 0), so subtracting Point3d.Origin leaves v in local
                        // terms.
                        Transform ct = Transform.ChangeBasis(Plane.WorldXY, plane);
                        crvPlanar.Transform(ct);
                        Point3d pt = plane.Origin + v;
                        pt.Transform(ct);
                        v = pt - Point3d.Origin;
                    }
                    IfcRepresentationItem.ConvertCurveOptions opts = new IfcRepresentationItem.ConvertCurveOptions(md);
                    IfcProfileDef profile = IfcProfileDef.Convert(md, "Profile", crvPlanar, opts, idOffset);
                    // A curve that cannot be converted yields no output, but setData still runs
                    // with any ids added during the attempt.
                    if (profile != null) {
                        profile.ProfileType = IfcProfileTypeEnum.CURVE;
                        GH_IFCSurface ghSurf = new GH_IFCSurface(new IfcSurfaceOfLinearExtrusion(profile, plane, v, idOffset));
                        DA.SetData(0, ghSurf);
                    }
                    setData(belvaFenPriority.Instance.Database, idOffset);
                }
            }
        }
    }
}
