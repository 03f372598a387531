/*
 * Builds an IFC C-shape profile definition in a Grasshopper component from a depth, a flange
 * width, two thicknesses, an optional internal fillet and an optional placement plane.
 * SolveInstance reads every input by index, so the order set in RegisterInputParams is the
 * contract between the two methods. The profile is created in the shared database held by
 * belvaFenPriority.Instance, then written to the single output and passed to setData.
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
    public class ggCreateIFCCProfileDef : ggGHComp
    {
        public ggCreateIFCCProfileDef() : base("Create IFCCProfileDef", "IFCCPROFILEDEF", "Creates an IFC Profile Definition for a C Shape", "prireVik", belvaFenPriority.Instance.Path + "setup")
        { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Profile Name", "NA", "Canel Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "Dep", "Full depth along local X", GH_ParamAccess.item);
            pManager.AddNumberParameter("FlangeWidth", "FW", "Full width along local Y", GH_ParamAccess.item);
            pManager.AddNumberParameter("GirthThickness", "GT", "Thickness of the Web", GH_ParamAccess.item);
            pManager.AddNumberParameter("Wall Thickness", "WT", "Thickness of the Flange", GH_ParamAccess.item);
            pManager.AddNumberParameter("Internal Fillet", "IF", "Internal Fillet", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Position", "Pos", "Position of profile", GH_ParamAccess.item);

            // Only the name, the fillet and the plane may be left unconnected; depth, flange width
            // and both thicknesses must be supplied.
            Params.Input[0].Optional = pManager[5].Optional = pManager[6].Optional = true;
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
                double flangeWidth = 0, girthThickness = 0, wallThickness = 0, internalFillet = 0;
                List<int> errors = new List<int>();
                DA.GetData(0, ref name);
                // Without a depth nothing is built and the output stays empty, with no message
                // from this method.
                if (DA.GetData(1, ref dep))
                {
                    IfcAxis2Placement2D position = null;
                    GH_Plane pln = null;
                    // Only the X and Y of the plane origin and X axis are kept, so any Z offset or
                    // tilt is dropped; with no plane, Position stays null.
                    if (DA.GetData(6, ref pln))
                        position = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(pln.Value.Origin.X, pln.Value.Origin.Y), new Vector2d(pln.Value.XAxis.X, pln.Value.XAxis.Y), errors);
                    if (DA.GetData(2, ref flangeWidth) && DA.GetData(3, ref girthThickness) && DA.GetData(4, ref wallThickness))
                    {
                        // This input has no default value, so when it is unconnected
                        // internalFillet keeps its initial 0 and that becomes the
                        // InternalFilletRadius.
                        DA.GetData(5, ref internalFillet);
                        IfcProfileDef ifcProfileDef = new IfcCShapeProfileDef(belvaFenPriority.Instance.Database, name, dep, flangeWidth, girthThickness, wallThickness) { InternalFilletRadius = internalFillet, Position = position };
                        DA.SetData(0, new GH_IFCProfileDef(ifcProfileDef));
                        setData(ifcProfileDef);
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
        public override Guid ComponentGuid { get { return new Guid("4195be8d-d4d1-41ed-98bd-bcced508377c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vee; } }
    }
}
