/*
 * Builds an asymmetric I-shaped IFC profile definition from Grasshopper inputs and records the
 * entities it creates against the database held by belvaFenPriority.Instance. Overall depth,
 * bottom flange width, web thickness and bottom flange thickness must all arrive before the
 * profile is constructed. Every other dimension is applied afterwards, and only when its input
 * holds data. An optional plane becomes a 2D placement built from its origin and X axis. The step
 * ids of created entities are gathered in a list and handed, with the database, to setData from
 * ggGHComp, and any exception becomes an error message on the component.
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
    public class ggCreateIFCAsymmetricIShapeProfileDef : ggGHComp
    {
        public ggCreateIFCAsymmetricIShapeProfileDef()
          : base("IfcAsymmetricIShapeProfileDef", "AsymmetricI", "Constructs a Asymmetric I ProfileDef",ggDescOld.strIFC, "Properties")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iIndName = pManager.AddTextParameter("Name", "Name", "Profile Name", GH_ParamAccess.item);
            
            int iIndBottomFlangeWidth = pManager.AddNumberParameter("BottomFlangeWidth", "BFWid", "BottomFlangeWidth", GH_ParamAccess.item);
            int iIndHeight = pManager.AddNumberParameter("Overall Depth", "OverallDepth", "OverallDepth", GH_ParamAccess.item);
            int iIndWebThickness = pManager.AddNumberParameter("Web Thickness", "Web Thickness", "WebThickness", GH_ParamAccess.item);
            pManager.AddNumberParameter("Bottom Flange Thickness", "BottomFlangeThickness", "BottomFlangeThickness", GH_ParamAccess.item);
            pManager.AddNumberParameter("Bottom Flange Fillet Radius", "BottomFlangeFilletRadius", "BottomFlangeFilletRadius", GH_ParamAccess.item);
            pManager.AddNumberParameter("Top Flange Width", "TopFlangeWidth", "TopFlangeWidth", GH_ParamAccess.item);
            pManager.AddNumberParameter("Top Flange Thickness", "TopFlangeThickness", "TopFlangeThickness", GH_ParamAccess.item);
            pManager.AddNumberParameter("Top Flange Fillet Radius", "TopFlangeFilletRadius", "TopFlangeFilletRadius", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange Edge Radius", "Flange Edge Radius","Flange Edge Radius", GH_ParamAccess.item);
            pManager.AddNumberParameter("BottomFlangeSlope", "BottomFlangeSlope", "BottomFlangeSlope", GH_ParamAccess.item);
            pManager.AddNumberParameter("Top Flange Edge Radius", "Flange Edge Radius", "TopFlangeEdgeRadius", GH_ParamAccess.item);
            pManager.AddNumberParameter("TopFlangeSlope", "TopFlangeSlope", "TopFlangeSlope", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsParameter", "IsParameter", "IsParameter", GH_ParamAccess.item, true);
            pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item);
            // Inputs 1 to 4 stay required; the name, all top-flange values, radii, slopes, the
            // IsParameter flag and the plane may be left empty.
            pManager[0].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
            pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = pManager[14].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcAsymmetricIShapeProfileDef", "IfcAsymmetricIShapeProfileDef", "IfcAsymmetricIShapeProfileDef", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                {
                    string strName = "";
                    double dHeight = 0,dBW = 0,dWT=0,dFT=0;
                    // NaN starts mark optional values; a property is assigned only when its input
                    // actually supplies a number, so an unwired input never writes NaN.
                    double dBotFillet = double.NaN, dEdge = double.NaN, dBotSlope = double.NaN;
                    double dTopSlope = double.NaN;
                    bool isParameter = true;
                    List<int> extraSteps = new List<int>();
                    {
                        DA.GetData(0, ref strName);
                        // Depth is read first and gates everything else; the flag at index 13 is
                        // read before the required widths and thicknesses so the profile type is
                        // known at construction.
                        if (DA.GetData(2, ref dHeight))
                        {
                            DA.GetData(13, ref isParameter);
                            if (DA.GetData(1, ref dBW) && DA.GetData(3, ref dWT)
                                && DA.GetData(4, ref dFT))
                            {
                                // True IsParameter yields an AREA profile, false a CURVE profile.
                                // The bottom flange width is passed both right after the name and
                                // as the last argument; input 6 later assigns TopFlangeWidth
                                // directly.
                                IfcAsymmetricIShapeProfileDef islab = new IfcAsymmetricIShapeProfileDef(belvaFenPriority.Instance.Database, strName, dBW, dHeight, dWT, dFT, dBW) { ProfileType = (isParameter ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE) };
                                // extraSteps is not handed to this constructor, so the profile's
                                // own step id is added by hand to keep it in the list passed to
                                // setData.
                                extraSteps.Add(islab.StepId);
                                DA.SetData(0, new GH_IFCProfileDef(islab));
                                GH_Plane plane = null;
                                // Only the plane's X and Y components are used: an origin of (3,
                                // 4, 7) gives a 2D location of (3, 4), and the Z values are
                                // dropped.
                                if (DA.GetData(14, ref plane))
                                    islab.Position = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(plane.Value.Origin.X, plane.Value.Origin.Y), new Vector2d(plane.Value.XAxis.X, plane.Value.XAxis.Y), extraSteps);
                                // dBW, dFT, dBotFillet and dEdge are reused as buffers for the
                                // top-flange and second-radius inputs; each is written to the
                                // profile right after its own read, so the reuse does not mix
                                // values.
                                if (DA.GetData(5, ref dBotFillet))
                                    islab.BottomFlangeFilletRadius = dBotFillet;
                                if (DA.GetData(6, ref dBW))
                                    islab.TopFlangeWidth = dBW;
                                if (DA.GetData(7, ref dFT))
                                    islab.TopFlangeThickness = dFT;
                                if (DA.GetData(8, ref dBotFillet))
                                    islab.TopFlangeFilletRadius = dBotFillet;
                                if (DA.GetData(9, ref dEdge))
                                    islab.BottomFlangeEdgeRadius = dEdge;
                                if (DA.GetData(10, ref dBotSlope))
                                    islab.BottomFlangeSlope = dBotSlope;
                                if (DA.GetData(11, ref dEdge))
                                    islab.TopFlangeEdgeRadius = dEdge;
                                if (DA.GetData(12, ref dTopSlope))
                                    islab.TopFlangeSlope = dTopSlope;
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
            get { return new Guid("{8BAE6080-5426-4F89-A752-4EFFA5F07E4B}"); }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.veh;
    }
}
