/*
 * Creates a symmetric I-shaped IFC profile from width, height, web thickness and flange thickness.
 * Fillet radius, flange edge radius, flange slope and placement are added only when those inputs
 * hold data. Width is read first and gates the rest, and all four main dimensions must be present
 * before construction. Created entity ids go into extraSteps, which is handed with the database to
 * setData from ggGHComp, and exceptions are turned into error messages on the component.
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
    public class ggCreateIFCIProfileDef : ggGHComp
    {
        public ggCreateIFCIProfileDef()
          : base("IfcIShapeProfileDef", "ProfileI", "Constructs a  I Profile",ggDescOld.strIFC, "Properties")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iIndName = pManager.AddTextParameter("Name", "Name", "Profile Name", GH_ParamAccess.item);
            int iIndWidth = pManager.AddNumberParameter("Width", "Width", "OverallWidth", GH_ParamAccess.item);
            int iIndHeight = pManager.AddNumberParameter("Height", "Height", "OverallDepth", GH_ParamAccess.item);
            pManager.AddNumberParameter("Web Thickness", "WebThickness", "WebThickness", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange Thickness", "FlangeThickness", "Flange Thickness", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fillet Radius", "Fillet Radius", "FilletRadius", GH_ParamAccess.item);
            pManager.AddNumberParameter("Edge Radius", "Edge Radius", "Edge Radius", GH_ParamAccess.item);
            pManager.AddNumberParameter("Slope", "Slope", "Slope", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsParameter", "IsParameter", "IsParameter", GH_ParamAccess.item, true);
            pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item);
            // Inputs 1 to 4 (width, height, web thickness and flange thickness) are required; the
            // name, the three detail values, the flag and the plane are optional.
            pManager[0].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcIShapeProfileDef", "IfcIShapeProfileDef", "IfcIShapeProfileDef", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                {
                    string name = "";
                    double dWidth = 0,dHeight=0,dWebThick=0,dFlangeThick=0;
                    // NaN starts mark the detail values as unset; each property is assigned only
                    // after a successful read, so unwired inputs leave the profile's own values
                    // alone.
                    double dFilletRadius = double.NaN, dEdgeRad = double.NaN, dSlope = double.NaN;
                    bool isParameter = true;
                    List<int> extraSteps = new List<int>();
                    {
                        DA.GetData(0, ref name);
                        if (DA.GetData(1, ref dWidth))
                        {
                            DA.GetData(8, ref isParameter);
                            if (DA.GetData(2, ref dHeight) && DA.GetData(3, ref dWebThick) && DA.GetData(4, ref dFlangeThick))
                            {
                                // The constructor takes height before width, the reverse of the
                                // input order: Width 200 and Height 400 arrive as dHeight 400
                                // followed by dWidth 200. IsParameter true gives AREA, false
                                // CURVE.
                                IfcIShapeProfileDef islab = new IfcIShapeProfileDef(belvaFenPriority.Instance.Database, name, dHeight, dWidth, dWebThick, dFlangeThick, extraSteps) { ProfileType = (isParameter ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE) };
                                DA.SetData(0, new GH_IFCProfileDef(islab));
                                GH_Plane plane = null;
                                // Only the plane's origin X and Y and its X axis X and Y enter the
                                // 2D placement; a plane rotated 90 degrees about Z gives the
                                // direction (0, 1).
                                if (DA.GetData(9, ref plane))
                                    islab.Position = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(plane.Value.Origin.X, plane.Value.Origin.Y), new Vector2d(plane.Value.XAxis.X, plane.Value.XAxis.Y), extraSteps);
                                // The optional details are set on islab after it has already been
                                // placed on the output.
                                if (DA.GetData(5, ref dFilletRadius))
                                    islab.FilletRadius = dFilletRadius;
                                if (DA.GetData(6, ref dEdgeRad))
                                    islab.FlangeEdgeRadius = dEdgeRad;
                                if (DA.GetData(7, ref dSlope))
                                    islab.FlangeSlope = dSlope;
                                setData(belvaFenPriority.Instance.Database, extraSteps);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error solving Solver: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{6BBE7C7A-4B80-41C2-9F07-5FE3D3599A6C}"); }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.veh;
    }
}
