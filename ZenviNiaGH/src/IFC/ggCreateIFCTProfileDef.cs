/*
 * Builds an IFC T-shape profile definition from depth, flange width and web and flange
 * thicknesses, plus optional fillet and edge radii, web and flange slopes, a profile-type switch
 * and a placement plane. SolveInstance reads inputs by the index order fixed in
 * RegisterInputParams, creates an IfcTShapeProfileDef in the shared belvaFenPriority database and
 * sends it to the output. The four required dimensions go to the constructor, while the radii and
 * slopes are assigned afterwards through the object initializer. The errors list collected by the
 * placement and profile constructors is passed with the database to setData.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCTProfileDef : ggGHComp
    {
        public ggCreateIFCTProfileDef()
            : base("Create IFCTProfileDef", "IFCTPROFILEDEF", "Creates an IFC Profile Definition for a T Shape", "prireVik", belvaFenPriority.Instance.Path + "setup")
        { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Profile Name", "NA", "Profile Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "Dep", "Full depth along local Y", GH_ParamAccess.item);
            pManager.AddNumberParameter("FlangeWidth", "FW", "Full width along local X", GH_ParamAccess.item);
            pManager.AddNumberParameter("WebThickness", "WT", "Thickness of the Web", GH_ParamAccess.item);
            // This input has no default and is not optional, so the profile is only built when it
            // is connected.
            pManager.AddNumberParameter("FlangeThickness", "FT", "Thickness of the Flange", GH_ParamAccess.item);
            // Inputs 5 to 9 default to 0, so unconnected radii give sharp edges and unconnected
            // slopes give zero slope.
            pManager.AddNumberParameter("FilletRadius", "FR", "Radius of the Fillet between Web and Flange. A value of 0 results in a sharp edge.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("FlangeEdgeRadius", "FER", "Radius of the Edge of the Flange. A value of 0 results in a sharp edge.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("WebEdgeRadius", "WER", "Radius of the Edge of the Flange. A value of 0 results in a sharp edge.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("WebSlope", "WS", "Slope of the web, positive values result in a widening web, negative values result in a tapering web.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("FlangeSlope", "FS", "Slope of the Flange, negative values result in a thinning flange, positive values result in a thickening flange.", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Area/Property", "A/P", "True: CrossSectionArea & Composite Profile.  False: CrossSectionAreaIncludingFillet & SectionProperties are included", GH_ParamAccess.item, true);
            pManager.AddPlaneParameter("Position", "Pos", "Position of profile", GH_ParamAccess.item);

            // Input 10 is not marked optional, but its default of true supplies a value when it is
            // unconnected.
            Params.Input[0].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[11].Optional = true;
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
                double dep = 0;
                double width = 0, wt = 0, ft = 0, fr = 0, fer = 0, wer = 0, ws = 0, fs = 0;
                // Starts as true so that a missing A/P value still yields an AREA profile.
                GH_Boolean aP = new GH_Boolean(true);
                List<int> errors = new List<int>();
                DA.GetData(0, ref name);
                // Without a depth nothing is built and the output stays empty.
                if (DA.GetData(1, ref dep))
                {
                    DA.GetData(10, ref aP);
                    IfcAxis2Placement2D position = null;
                    GH_Plane pln = null;
                    // The plane is reduced to its XY origin and XY X axis; any Z part is lost, and
                    // with no plane Position stays null.
                    if (DA.GetData(11, ref pln))
                        position = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(pln.Value.Origin.X, pln.Value.Origin.Y), new Vector2d(pln.Value.XAxis.X, pln.Value.XAxis.Y), errors);
                    // All four dimensions must read; if any is missing, the output stays empty.
                    if (DA.GetData(2, ref width) && DA.GetData(3, ref wt) && DA.GetData(4, ref ft))
                    {
                        // These reads are optional; a failed read leaves the value at its initial
                        // 0.
                        DA.GetData(5, ref fr);
                        DA.GetData(6, ref fer);
                        DA.GetData(7, ref wer);
                        DA.GetData(8, ref ws);
                        DA.GetData(9, ref fs);
                        // True maps to AREA and false to CURVE.
                        IfcProfileTypeEnum profileType = aP.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE;
                        // Radii and slopes are set after construction; with every optional input
                        // left at 0 the result is a sharp-cornered T with zero web and flange
                        // slopes.
                        IfcProfileDef ifcProfileDef = new IfcTShapeProfileDef(belvaFenPriority.Instance.Database, name, dep, width, wt, ft, errors) { ProfileType = profileType, Position = position, FilletRadius = fr, FlangeEdgeRadius = fer, WebEdgeRadius = wer, WebSlope = ws, FlangeSlope = fs };
                        DA.SetData(0, new GH_IFCProfileDef(ifcProfileDef));
                        // Codes added to errors by both the placement and the profile constructor
                        // are passed on together.
                        setData(belvaFenPriority.Instance.Database, errors);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading inputs or building the profile becomes an error
                // balloon with message and stack trace instead of escaping to Grasshopper.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component failed due to following exception" + System.Environment.NewLine + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("9a6cb18d-3e11-4cbb-9539-68c82e291a88"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veh; } }
    }
}
