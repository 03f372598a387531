/*
 * Builds one of three IFC rectangle profiles from the same inputs: a hollow rectangle when a
 * positive wall thickness is given, otherwise a rounded rectangle when the outer fillet exceeds
 * the database tolerance, or else a plain rectangle. Distances and angles are compared with the
 * tolerances of the shared belvaFenPriority database, so a plane at the world origin with its X
 * axis along world X adds no placement. Each branch sets the profile type from the A/P input,
 * writes the profile to the single output and passes the database and collected error codes to
 * setData.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRectangleHollowProfileDef : ggGHComp
    {
        public ggCreateIFCRectangleHollowProfileDef()
            : base("Create IFCRectangleHollowProfileDef", "IFCRECTANGLEPROFILEDEF", "Creates an IFC Profile Definition for an Ellipse", "prireVik", belvaFenPriority.Instance.Path + "setup")
        { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Profile Name", "NA", "Profiel Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("XDim", "X", "Full depth along local X", GH_ParamAccess.item);
            // The default of 0 makes SolveInstance fall back to XDim, giving a square.
            pManager.AddNumberParameter("YDim", "Y", "Full width along local Y if < 0 then circular hollow section, YDim = XDim and Wall Thickness = Diameter", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Wall Thickness", "", "", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("OuterFilletRadius", "OFR", "Radius of the external corners", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("InnerFilletRadius", "IFR", "Radius of the internal corners", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Area/Property", "", "", GH_ParamAccess.item, true);
            pManager.AddPlaneParameter("Position", "Pos", "Position of profile", GH_ParamAccess.item);

            // Input 6 is not marked optional, but its default of true supplies a value when it is
            // unconnected.
            Params.Input[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Profile Definition", "PD", "Profile Definition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                double x = 0;
                double y = 0, wt = 0, ofr = 0, ifr = 0;
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                // Distance tolerance and angle tolerance in radians, both taken from the database
                // and used for every threshold below.
                double tol = db.Tolerance, ang = db.ToleranceAngleRadians;
                bool aP = true;
                List<int> errors = new List<int>();
                DA.GetData(0, ref name);
                if (DA.GetData(1, ref x))
                {
                    DA.GetData(6, ref aP);
                    IfcProfileTypeEnum profileType = aP ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE;
                    IfcAxis2Placement2D position = null;
                    Plane pln = Plane.Unset;
                    // Plane.Unset is not valid, so a failed read and an invalid plane both leave
                    // Position null.
                    if (DA.GetData(7, ref pln) && pln.IsValid)
                    {
                        // IsParallelTo returns 1 only for the same direction, so an opposite X
                        // axis (-1) or a non-parallel one (0) still creates a placement; e.g.
                        // origin (0,0,0) with X axis (-1,0,0) gets a placement, while (0,0,0) with
                        // (1,0,0) does not.
                        if (pln.Origin.DistanceTo(Point3d.Origin) > tol || !pln.XAxis.IsParallelTo(Vector3d.XAxis, ang).Equals(1))
                            position = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(pln.Origin.X, pln.Origin.Y), new Vector2d(pln.XAxis.X, pln.XAxis.Y), errors);
                    }

                    // A missing, zero or negative YDim becomes XDim; e.g. XDim 200 with YDim -1
                    // gives a 200 by 200 section.
                    if (DA.GetData(2, ref y))
                    {
                        if (y <= 0)
                            y = x;
                    }
                    else
                        y = x;

                    // A positive wall thickness selects the hollow branch; a zero or missing one
                    // falls through to the solid profiles.
                    if (DA.GetData(3, ref wt) && wt > 0)
                    {
                        // When the inner radius is within tolerance and the outer is above it, the
                        // inner is derived as outer minus wall; e.g. OFR 10, WT 4, IFR 0 gives IFR
                        // 6. With OFR 3 and WT 4 the result is -1, which the check below leaves
                        // unassigned.
                        if (DA.GetData(4, ref ofr) && DA.GetData(5, ref ifr) && ifr <= tol && ofr > tol)
                            ifr = ofr - wt;
                        IfcRectangleHollowProfileDef hollow = new IfcRectangleHollowProfileDef(belvaFenPriority.Instance.Database, name, x, y, wt, errors) { ProfileType = profileType, Position = position };
                        // Radii at or below tolerance are not set on the hollow profile.
                        if (ofr > tol)
                            hollow.OuterFilletRadius = ofr;
                        if (ifr > tol)
                            hollow.InnerFilletRadius = ifr;
                        DA.SetData(0, new GH_IFCProfileDef(hollow));
                        setData(belvaFenPriority.Instance.Database, errors);
                        // Returning here keeps the solid branch from building a second profile in
                        // the same solve.
                        return;
                    }

                    double radius = 0;
                    IfcRectangleProfileDef profile = null;
                    // For solid profiles the OuterFilletRadius input is reused as the corner
                    // radius; above tolerance it gives a rounded rectangle.
                    if (DA.GetData(4, ref radius) && radius > belvaFenPriority.Instance.Database.Tolerance)
                        profile = new IfcRoundedRectangleProfileDef(belvaFenPriority.Instance.Database, name, x, y, radius, errors) { ProfileType = profileType, Position = position };
                    else
                        profile = new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, name, x, y, errors) { ProfileType = profileType, Position = position };
                    DA.SetData(0, new GH_IFCProfileDef(profile));
                    setData(belvaFenPriority.Instance.Database, errors);
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component failed due to following exception" + System.Environment.NewLine + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{4d4aad5b-5382-4120-8f1f-075be4ae1b75}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veg; } }
    }
}
