/*
 * Hidden Grasshopper component that builds an IfcExtrudedAreaSolid positioned on an input plane
 * with an input depth. SolveInstance reads the plane, then the depth, then the profile. An
 * existing GH_IFCProfileDef is used as it is. A Brep or Curve copy is first re-expressed in the
 * plane's local coordinates when it does not already lie on world XY, then converted to a profile.
 * The profile, the plane and the depth go to the IfcExtrudedAreaSolid constructor, and the
 * gathered ids are passed to setData on the shared belvaFenPriority database.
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
    public class ggCreateIFCExtrudedAreaSS3 : ggGHComp
    {
        public ggCreateIFCExtrudedAreaSS3() : base(ABBR_DIRECTIONDESIGNATOR + "ExtrudedAreaSS", "EAS"
            , "Create ExtrudedAreaSolid where the extrusion direction is the positive Z axis of the provided placement", CATEGORY_NAME, IFC2X3 + "-" + IFC4 + " " + ABBR_SOLIDMODEL) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Profile", "Prf", "Profile Definition", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Position", "PLC", "Position", GH_ParamAccess.item);
            pManager.AddNumberParameter("Extruded Depth", "Depth", "Extruded Depth", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("SweptAreaSolid", "SAS", "IfcExtrudedAreaSolid", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Plane pln = Plane.WorldXY;
            double depth = 0;

            if (!DA.GetData(1, ref pln))
                return;
            // Rebuilding the plane from its origin and its X and Y axes yields a frame whose Z
            // axis is derived from those two axes.
            pln = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
            if (!DA.GetData(2, ref depth))
                return;

            IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            List<int> ids = new List<int>();
            if (goo is GH_IFCProfileDef)
            {
                // The profile definition gets no transform; pln is the position and depth the
                // length of the extrusion.
                IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid((IfcProfileDef)(goo as GH_IFCProfileDef).Value, pln, depth, ids);
                setData(db, ids);
                DA.SetData(0, new GH_IFCSweptAreaSolid(eas));
                return;
            }

            Brep brep = null;
            if (goo.CastTo(out brep))
            {
                Brep brep2 = brep.DuplicateBrep();
                Plane pln2 = Plane.WorldXY;
                // Both tolerances come from the shared database and drive the planarity and
                // alignment tests below.
                double tol = db.Tolerance;
                double angleTol = db.ToleranceAngleRadians;
                // Only the first face is tested. If it is not planar within tolerance, the brep
                // goes on to conversion unmoved.
                if (brep2.Faces[0].TryGetPlane(out pln2, tol))
                {
                    Point3d orig = pln2.Origin;
                    // A profile already on world XY, with its origin Z within tolerance and its
                    // normal parallel or anti-parallel to world Z, is left alone. Any other
                    // profile is re-expressed in pln's coordinates, so geometry drawn on pln lands
                    // on world XY. For example, a rectangle drawn at z = 5 on a plane with its
                    // origin at z = 5 moves to z = 0.
                    if (Math.Abs(orig.Z) >= tol || pln2.ZAxis.IsParallelTo(Vector3d.ZAxis, angleTol) == 0)
                        brep2.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
                }
                // pln2 is overwritten here by the profile's output plane and is not used
                // afterwards. A brep that gives no profile gives no solid.
                IfcProfileDef profile = IfcArbitraryClosedProfileDef.create(db, NAME_BREP, brep2, new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angleTol), pln.ZAxis, ids, out pln2);
                // The solid constructor places the XY profile back onto pln, so the transform
                // above and this position must use the same plane.
                IfcExtrudedAreaSolid eas = profile == null ? null : new IfcExtrudedAreaSolid(profile, pln, depth, ids);
                if (eas == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to parse brep");
                else
                {
                    setData(db, ids);
                    DA.SetData(0, new GH_IFCSweptAreaSolid(eas));
                }
            }
            else
            {
                Curve crv = null;
                if (goo.CastTo(out crv))
                {
                    Curve crv2 = crv.DuplicateCurve();
                    Plane oplane = Plane.WorldXY;
                    // The curve gets the same test as the brep face. A non-planar curve is
                    // converted without any transform.
                    if (crv2.TryGetPlane(out oplane, db.Tolerance))
                    {
                        Point3d orig = oplane.Origin;
                        if (Math.Abs(orig.Z) >= db.Tolerance || oplane.ZAxis.IsParallelTo(Vector3d.ZAxis, db.ToleranceAngleRadians) == 0)
                            crv2.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
                    }
                    // Curve options here are built from the database alone, unlike the brep
                    // branch, which passes tol and angleTol explicitly.
                    IfcRepresentationItem.ConvertCurveOptions convertOptions = new IfcRepresentationItem.ConvertCurveOptions(db);
                    IfcProfileDef profile = IfcProfileDef.Convert(db, NAME_CURVE, crv2, convertOptions, ids);
                    IfcExtrudedAreaSolid eas = profile == null ? null : new IfcExtrudedAreaSolid(profile, pln, depth, ids);
                    if (eas == null)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to parse brep");
                    else
                    {
                        setData(db, ids);
                        DA.SetData(0, new GH_IFCSweptAreaSolid(eas));
                    }
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine brep or curve");
            }
        }
        /// <summary>
        /// The GUID identifies this component in saved Grasshopper documents and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("5562E3F8-985B-47E4-B54D-3CB9AC0C760D"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vet; }
        }
    }
}
