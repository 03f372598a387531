/*
 * Builds an IFC L-shape profile definition from depth, width and web thickness, with optional
 * flange thickness, fillet and edge radii, a profile-type switch and a placement plane.
 * SolveInstance reads inputs by the index order fixed in RegisterInputParams, creates an
 * IfcLShapeProfileDef in the shared belvaFenPriority database and sends it to the output. One
 * errors list is shared by the placement and profile constructors during a solve and is then
 * handed, with the database, to setData.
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
    public class ggCreateIFCLProfileDef : ggGHComp
    {
        public ggCreateIFCLProfileDef()
            : base("Create IFCLProfileDef", "IFCLPROFILEDEF", "Creates an IFC Profile Definition for a L Shape", "prireVik", belvaFenPriority.Instance.Path + "setup")
        { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Profile Name", "NA", "Profile Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "Dep", "Full depth along local Y", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "Wid", "Full width along local X", GH_ParamAccess.item);
            pManager.AddNumberParameter("Web Thickness", "WT", "Thickness of the Web", GH_ParamAccess.item);
            // Inputs 4 to 7 carry defaults, so even when unconnected they give SolveInstance 0 or
            // true rather than failing the read.
            pManager.AddNumberParameter("Flange Thickness", "FT", "Thickness of the Flange", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("OuterFilletRadius", "OFR", "The radius of the Fillet between Fange and Web. A value of 0 results in a sharp edge.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("EdgeRadius", "ER", "The radius of the edges of the L-Shape. A value of 0 results in a sharp edge.", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Area/Property", "A/P", "True: CrossSectionArea & Composite Profile.  False: CrossSectionAreaIncludingFillet & SectionProperties are included", GH_ParamAccess.item, true);
            pManager.AddPlaneParameter("Position", "Pos", "Position of profile", GH_ParamAccess.item);

            // Only depth, width and web thickness are required; the name and every input from
            // index 4 on may be left empty.
            Params.Input[0].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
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
                double wid = 0, wt = 0, ft = 0, fillet = 0, er = 0;
                // Starts as true so that a missing A/P value still yields an AREA profile.
                GH_Boolean aP = new GH_Boolean(true);
                List<int> errors = new List<int>();
                DA.GetData(0, ref name);
                // Without a depth nothing is built and the output stays empty.
                if (DA.GetData(1, ref dep))
                {
                    DA.GetData(7, ref aP);
                    IfcAxis2Placement2D position = null;
                    GH_Plane pln = null;
                    // The plane is reduced to its XY origin and XY X axis; any Z part is lost, and
                    // with no plane Position stays null.
                    if (DA.GetData(8, ref pln))
                        position = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(pln.Value.Origin.X, pln.Value.Origin.Y), new Vector2d(pln.Value.XAxis.X, pln.Value.XAxis.Y), errors);
                    if (DA.GetData(2, ref wid) && DA.GetData(3, ref wt))
                    {
                        // If any of these three reads fails the value keeps its initial 0.
                        DA.GetData(4, ref ft);
                        DA.GetData(5, ref fillet);
                        DA.GetData(6, ref er);
                        // True maps to AREA and false to CURVE; for example A/P = false gives a
                        // CURVE profile.
                        IfcProfileTypeEnum profileType = aP.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE;
                        IfcProfileDef ifcProfileDef = new IfcLShapeProfileDef(belvaFenPriority.Instance.Database, name, dep, wid, wt, ft, fillet, er, errors) { ProfileType = profileType, Position = position };
                        DA.SetData(0, new GH_IFCProfileDef(ifcProfileDef));
                        // The same errors list filled by the placement and shape constructors goes
                        // to setData, so codes from both are passed on together.
                        setData(belvaFenPriority.Instance.Database, errors);
                    }
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component failed due to following exception" + System.Environment.NewLine + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("f060e883-723b-4edb-9cd3-89abdc42e5ef"); } }
        protected override Bitmap Icon { get { return Properties.Resources.ved; } }
    }
}
