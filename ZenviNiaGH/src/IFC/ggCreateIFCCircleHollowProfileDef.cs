/*
 * Produces a circular IFC profile from a diameter. It chooses a hollow circle when a positive wall
 * thickness is given and a solid circle otherwise. The name, the profile type flag and an optional
 * plane placement are collected first. The chosen profile is then wrapped for output, and the step
 * ids gathered in extraSteps are passed with the database to setData. Exceptions are reported as
 * component error messages instead of propagating.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCircleHollowProfileDef : ggGHComp
    {
        public ggCreateIFCCircleHollowProfileDef()
          : base("IfcCircleHollowProfileDef", "ProfileHSC", "Constructs a IFC Hollow Circle Profile",ggDescOld.strIFC, "Properties")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iIndName = pManager.AddTextParameter("Name", "Name", "Profile Name", GH_ParamAccess.item);
            // The value is halved before use: a diameter of 200 gives a radius of 100.
            int iIndRad = pManager.AddNumberParameter("Diameter", "Diameter", "Diameter", GH_ParamAccess.item);

            pManager.AddNumberParameter("Thickness", "Thickness", "Thickness", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("IsParameter", "IsParameter", "isParameter", GH_ParamAccess.item, true);
            pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item);
            // Only Diameter is required; without it nothing is produced.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { 
            pManager.AddGenericParameter("IfcCircleHollowProfileDef", "IfcCircleHollowProfileDef", "IfcCircleHollowProfileDef", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                {
                    string strName = "";
                    // Left null so a missing diameter is detected through the GetData result; the
                    // thickness and flag start with values matching their registered defaults.
                    GH_Number ghRad = null;
                    GH_Number ghThick = new GH_Number(0);
                    GH_Boolean isParameter = new GH_Boolean(true);
                    List<int> extraSteps = new List<int>();
                    {
                        DA.GetData(0, ref strName);
                        if (DA.GetData(1, ref ghRad))
                        {
                            DA.GetData(3, ref isParameter);
                            // The placement is built before either profile so both branches can
                            // share it; it stays null when no plane is wired, and only the
                            // origin's X and Y and the X axis direction are kept.
                            IfcAxis2Placement2D pos = null;
                            GH_Plane plane = null;
                            if (DA.GetData(4, ref plane))
                                pos = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(plane.Value.Origin.X, plane.Value.Origin.Y), new Vector2d(plane.Value.XAxis.X, plane.Value.XAxis.Y), extraSteps);
                            // A zero, negative or unread thickness falls through to the solid
                            // circle: thickness 0 with diameter 200 gives an IfcCircleProfileDef
                            // of radius 100, while thickness 10 gives a hollow profile of radius
                            // 100 and wall 10.
                            if (DA.GetData(2, ref ghThick) && ghThick.Value > 0)
                            {
                                // IsParameter true selects AREA, false CURVE; the same extraSteps
                                // list receives the ids of both the profile and the placement.
                                IfcProfileDef circle = new IfcCircleHollowProfileDef(belvaFenPriority.Instance.Database, strName, ghRad.Value / 2, ghThick.Value, extraSteps) { ProfileType = (isParameter.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE), Position = pos };
                                DA.SetData(0, new GH_IFCProfileDef(circle));
                                setData(belvaFenPriority.Instance.Database, extraSteps);
                                return;
                            }
                            else
                            {
                                IfcProfileDef circle = new IfcCircleProfileDef(belvaFenPriority.Instance.Database, strName, ghRad.Value / 2, extraSteps) { ProfileType = (isParameter.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE), Position = pos };
                                DA.SetData(0, new GH_IFCProfileDef(circle));
                                setData(belvaFenPriority.Instance.Database, extraSteps);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The stack trace is appended to the exception message, so both appear in the
                // component's runtime message.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error solving Type: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{F8459540-2D9A-4123-B521-6788D2D90017}"); }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vef;
    }
}
