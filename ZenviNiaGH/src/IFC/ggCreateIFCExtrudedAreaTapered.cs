/*
 * Grasshopper component that builds an IfcExtrudedAreaSolidTapered from two parallel planar
 * profiles, each given as a single-face Brep or a Curve. SolveInstance reads the lower profile
 * from input 1 first to get its plane, then the top profile from input 0. It checks that the two
 * planes are parallel and orients the top plane so the lower plane lies on its positive side. Both
 * profiles are then re-expressed in local frames sharing the top plane's axes and converted, and
 * the depth is the perpendicular gap between the frames. The collected ids go to setData on the
 * shared belvaFenPriority database before output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.Ifc;

using static ZenviNia.Nomenclature.Nomenclature;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCExtrudedAreaTapered : ggGHComp
    {
        public ggCreateIFCExtrudedAreaTapered() : base(ABBR_DIRECTIONDESIGNATOR + "ExtrudedAreaSolidTapered"
            , "EAST", "Constructs IfcExtrudedAreaSolidTapered based on profile definitions where the taper is defined by a Brep", CATEGORY_NAME, IFC2X3 + "-" + IFC4X3 + " " + ABBR_SOLIDMODEL) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Top Profile", "TP", "Bottom Profile Definition (Closed Curve or Planar Brep)", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Profile", "Prf", "Profile Definition (Closed Curve or Planar Brep)", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("SweptAreaSolid", "SAS", "IfcExtrudedAreaSolidTapered", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Tolerance and angle tolerance come from the shared database and are used for every
            // planarity and parallelism test below.
            double tol = belvaFenPriority.Instance.Database.Tolerance;
            double angleTol = belvaFenPriority.Instance.Database.ToleranceAngleRadians;
            IGH_Goo goo = null;
            // Input 1 holds the lower profile and is read before input 0. A missing value gives a
            // warning rather than a silent return.
            if (!DA.GetData(1, ref goo))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine brep or curve for profile definition");
                return;
            }
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            List<int> ids = new List<int>();
            // Exactly one of tapBtm or btmCurve, and later one of tapTop or topCurve, ends up set;
            // the later branches rely on that to pick the matching conversion.
            Brep tapTop = null, tapBtm = null;
            Curve topCurve = null, btmCurve = null;
            IfcProfileDef ipd = null, ipd2 = null;
            // pln2 holds the lower plane, pltop the top plane, and oPlane only receives the out
            // plane from IfcArbitraryClosedProfileDef.create.
            Plane pltop = Plane.Unset, pln2 = Plane.Unset, oPlane = Plane.Unset;
            if (goo.CastTo(out tapBtm))
            {
                tapBtm = tapBtm.DuplicateBrep();
                // A Brep with several faces is rejected, so only single-face input reaches the
                // planarity test.
                if (tapBtm.Faces.Count > 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Surface is not planar");
                    return;
                }
                // pln2 is set here from the face and is the reference for every later parallelism
                // and distance check.
                if(!tapBtm.Faces[0].TryGetPlane(out pln2, tol ))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Surface is not parallel to XY Plane");
                    return;
                }
            }
            else if (goo.CastTo(out btmCurve))
            {
                btmCurve = btmCurve.DuplicateCurve();
                if(!btmCurve.TryGetPlane(out pln2, tol))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve is not parallel to XY Plane");
                    return;
                }
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine brep or curve for profile definition");
                return;
            }
            // goo is reused for the top profile input now that the lower profile has been cast
            // into its own variable.
            if (!DA.GetData(0, ref goo))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine brep or curve for top profile definition");
                return;
            }

            // One set of conversion options built from the database is shared by both profiles.
            IfcRepresentationItem.ConvertCurveOptions convertOptions = new IfcRepresentationItem.ConvertCurveOptions(db);
            if (goo.CastTo(out tapTop))
            {
                tapTop = tapTop.DuplicateBrep();
                if (tapTop.Faces.Count > 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Surface is not planar");
                    return;
                }
                if(!tapTop.Faces[0].TryGetPlane(out pltop, tol))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Surface is not parallel to XY Plane");
                    return;
                }
                // IsParallelTo returns 0 only when the normals are neither parallel nor
                // anti-parallel, so opposite-facing planes pass this test.
                if(pltop.ZAxis.IsParallelTo(pln2.ZAxis, angleTol) == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Top XY Plane is not parallel to lower plane");
                    return;
                }
                Point3d dummy = Point3d.Origin;
                // Mapping the lower origin into the top plane's frame shows which side of the top
                // plane it lies on. Flipping the Y axis reverses the normal, leaving the lower
                // plane at positive Z. For a top plane at z = 3 facing +Z and a lower plane at z =
                // 0, the mapped Z is -3, so the normal is turned to -Z.
                pltop.RemapToPlaneSpace(pln2.Origin, out dummy);
                if (dummy.Z < 0)
                    pltop = new Plane(pltop.Origin, pltop.XAxis, -pltop.YAxis);
                // Re-expressing the top brep in pltop's coordinates puts it on world XY, matching
                // the Vector3d.ZAxis normal passed to create.
                tapTop.Transform(Transform.ChangeBasis(Plane.WorldXY, pltop));
                ipd = IfcArbitraryClosedProfileDef.create(db, "TopProfile", tapTop, convertOptions, Vector3d.ZAxis, ids, out oPlane);
                // The lower frame is rebuilt at the point of the lower plane nearest the top
                // origin, using the top plane's axes. The two frames then differ only by an offset
                // along the normal: a top origin at (1, 2, 3) over a lower plane at z = 0 gives a
                // lower origin at (1, 2, 0).
                pln2 = new Plane(pln2.ClosestPoint(pltop.Origin), pltop.XAxis, pltop.YAxis);
                if (tapBtm != null)
                {
                    // Mapping the lower brep into this aligned frame gives both profiles the same
                    // local axes.
                    tapBtm.Transform(Transform.ChangeBasis(Plane.WorldXY, pln2));
                    ipd2 = IfcArbitraryClosedProfileDef.create(db, "BtmProfile", tapBtm, convertOptions, Vector3d.ZAxis, ids, out oPlane);
                }
                else
                {
                    // This is reached when the lower input was a curve, so btmCurve is the one
                    // that is set.
                    btmCurve.Transform(Transform.ChangeBasis(Plane.WorldXY, pln2));
                    ipd2 = IfcProfileDef.Convert(db, "BtmProfile", btmCurve, convertOptions, ids);
                }
            }
            else
            {
                // The curve path for the top profile repeats the brep path: planarity,
                // parallelism, side flip, then transform and conversion.
                if (goo.CastTo(out topCurve))
                {
                    topCurve = topCurve.DuplicateCurve();
                    if (!topCurve.TryGetPlane(out pltop, tol))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve is not parallel to XY Plane");
                        return;
                    }
                    if (pltop.ZAxis.IsParallelTo(pln2.ZAxis, angleTol) == 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Top XY Plane is not parallel to lower plane");
                        return;
                    }
                    Point3d dummy = Point3d.Origin;
                    pltop.RemapToPlaneSpace(pln2.Origin, out dummy);
                    if (dummy.Z < 0)
                        pltop = new Plane(pltop.Origin, pltop.XAxis, -pltop.YAxis);
                    topCurve.Transform(Transform.ChangeBasis(Plane.WorldXY, pltop));
                    ipd = IfcProfileDef.Convert(db, "TopProfile", topCurve, convertOptions, ids);
                    pln2 = new Plane(pln2.ClosestPoint(pltop.Origin), pltop.XAxis, pltop.YAxis);
                    // The lower profile may still be either a curve or a brep here, independent of
                    // the top profile's type.
                    if (btmCurve != null)
                    {
                        btmCurve.Transform(Transform.ChangeBasis(Plane.WorldXY, pln2));
                        ipd2 = IfcProfileDef.Convert(db, "BtmProfile", btmCurve, convertOptions, ids);
                    }
                    else
                    {
                        tapBtm.Transform(Transform.ChangeBasis(Plane.WorldXY, pln2));
                        ipd2 = IfcArbitraryClosedProfileDef.create(db, "BtmProfile", tapBtm, convertOptions, Vector3d.ZAxis, ids, out oPlane);
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine brep or curve for top profile definition");
                    return;
                }
            }
            // The top plane is the position and the distance between the two frame origins is the
            // depth, 3 in the example above. ipd is passed as the first profile and ipd2 as the
            // second.
            IfcExtrudedAreaSolidTapered ipdt = new IfcExtrudedAreaSolidTapered(ipd, pltop, pln2.Origin.DistanceTo(pltop.Origin), ipd2, ids);
            setData(db, ids);
            DA.SetData(0, new GH_IFCSweptAreaSolid(ipdt));
        }
        /// <summary>
        /// The GUID identifies this component in saved Grasshopper documents and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("155D4780-861A-486B-8B40-A6C960C867AE"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vet; }
        }
    }
}
