/*
 * Turns two planar, parallel outline curves into a tapered extrusion that runs from the first
 * outline to the second, and outputs it wrapped for Grasshopper. The planes of both curves are
 * found and checked, then the first plane is oriented so that the second outline lies on its
 * positive side. Each curve is rewritten in coordinates local to its own plane. The two curves are
 * converted to profile definitions, which form the start and end of the extrusion. The step ids of
 * every entity created are collected in one list, which is passed to setData.
 */
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitBlend : ggGHComp
    {
        public ggCreateRevitBlend() : base(mCategory1Revit + ".Solid", "BLEND", "BLEND", "ZenviNia", "IFC-Rvt") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Outline0", "O0", "Outline of first profile", GH_ParamAccess.item);
            pManager.AddCurveParameter("Outline1", "O1", "Outline of second profile", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation item", "GEO", "Grasshopper Geometry wrapper around IfcGeometricRepresentionItem, typically IfcExtrudedAreaSolid, IfcSweptDiskSolid or IfcAdvancedBrep ...", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Curve profile0 = null, profile1 = null;
            if (DA.GetData(0, ref profile0) && DA.GetData(1, ref profile1))
            {
                List<int> ids = new List<int>();
                // The database tolerance decides how far a curve may stray from a plane and still
                // count as planar.
                double tolerance = belvaFenPriority.Instance.Database.Tolerance;
                Plane p1 = ZenviNia.Geometry.ArcCalculator.getPlane(profile0, tolerance);
                if (!p1.IsValid)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile0 must be planar");
                    return;
                }
                Plane p2 = ZenviNia.Geometry.ArcCalculator.getPlane(profile1, tolerance);
                if(!p2.IsValid)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile1 must be planar");
                    return;
                }
                // IsParallelTo returns 0 only when the normals are neither parallel nor
                // antiparallel within the angle given, here 0.1 degree in radians, so profiles
                // that face opposite ways pass.
                if (p2.Normal.IsParallelTo(p1.Normal, Math.PI * 0.1 / 180.0) == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profiles must be parallel");
                    return;
                }
                Point3d origin = Point3d.Origin;
                // Expresses the second plane's origin in the first plane's coordinates, so its Z
                // is the signed distance between the profiles along the first normal.
                p1.RemapToPlaneSpace(p2.Origin, out origin);
                // Negating the Y axis reverses the normal, because Z is X cross Y. For example Z =
                // -3 means the second profile lies below, and after the flip it lies 3 units along
                // the normal.
                if (origin.Z < 0)
                    p1 = new Plane(p1.Origin, p1.XAxis, -p1.YAxis);
                Curve profileDef3 = profile0.DuplicateCurve();
                // The duplicate is changed rather than the input curve, so that its coordinates
                // end up relative to p1 with the plane mapped onto world XY.
                profileDef3.Transform(Transform.ChangeBasis(Plane.WorldXY, p1));
                IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                IfcProfileDef profileDef1 = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, "", profileDef3, options, ids);

                // The new plane sits directly above p1's origin with p1's axes. Any sideways
                // offset of the second outline therefore survives in its local coordinates, and
                // both profiles share one frame.
                p2 = new Plane(p1.Origin + p1.ZAxis * Math.Abs(origin.Z), p1.XAxis, p1.YAxis);
                profileDef3 = profile1.DuplicateCurve();
                profileDef3.Transform(Transform.ChangeBasis(Plane.WorldXY, p2));
                IfcProfileDef profileDef2 = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, "", profileDef3, options, ids);

                // The depth is the absolute plane separation, matching the offset used for p2
                // above.
                IfcExtrudedAreaSolidTapered solid = new IfcExtrudedAreaSolidTapered(profileDef1, p1, Math.Abs(origin.Z), profileDef2, ids);
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCExtrudedAreaSolid(solid));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{205C1F12-0668-4CC5-8422-BD91D294A04B}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcSolid; } }
    }
}
