/*
 * Turns a Rhino plane into an IfcPlane in the shared database and outputs it as a GH_IFCSurface,
 * passing the database and the ids list to setData first.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPlane : ggGHComp
    {
        public ggCreateIFCPlane() : base("ggCreateIFCPlane", "IFCPlane", "Inserts a simple IfcPlane", "prireVik", "Surface")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Plane", "Rhino Plane", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Surface", "Surface", "IfcPlane", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Plane ghPl = null;
            if (DA.GetData(0, ref ghPl))
            {
                // An invalid plane leaves the output empty without a message.
                if (ghPl.IsValid)
                {
                    List<int> ids = new List<int>();
                    Point3d origin = ghPl.Value.Origin;
                    // Only the origin and the normal are carried over. This Plane constructor
                    // derives its own X and Y axes from the Z axis, so any rotation of the input
                    // plane about its normal is lost.
                    Plane pl = new Plane(origin, ghPl.Value.ZAxis);
                    GH_IFCSurface ghS = new GH_IFCSurface(new IfcPlane(belvaFenPriority.Instance.Database, pl, ids));
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, ghS);
                }
            }
        }

        public override Guid ComponentGuid => new Guid("cb31c4d8-702b-462e-be4f-194c09fc2c14");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfj;
    }
}
