/*
 * Hidden Grasshopper component that builds an IFC revolved area solid from a profile definition, a
 * position plane, an axis line and an angle. Before anything is built, both ends of the axis must
 * lie on the position plane within the profile database's tolerance. The plane is rebuilt from its
 * origin and X and Y axes, and the angle is divided by the profile database's angle scale. The new
 * solid's entity indices go to setData with the instance database.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRevolvedAreaSolidSS_OBSOLETE : ggGHComp
    {
        public ggCreateIFCRevolvedAreaSolidSS_OBSOLETE() : base("Create Revolved Area", "IFC Revolved SingleSed", "Create IFCRevolvedAreaSolid from a profile definition curve, an axis and angle", belvaFenPriority.ASSEMBLY, ggRhinoIFC.TOPIC_COMPOSITIONTOOLS)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcProfileDef", "Profile", "IfcProfileDef", GH_ParamAccess.item);
            // If nothing is connected, the position defaults to WorldXY.
            pManager.AddPlaneParameter("Position", "Position", "Position", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddLineParameter("Axis", "Axis", "Axis", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angle", "Angle", "Angle of rotation", GH_ParamAccess.item, Math.PI);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSolidModel", "ExASo", "IfcSolidModel", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Input 0 is read straight into the profile wrapper type. Geometry that cannot be read
            // that way yields no output.
            GH_IFCProfileDef ghProfile = null;
            if (DA.GetData(0, ref ghProfile))
            {
                GH_Plane ghPlane = new GH_Plane();
                GH_Line ghAxis = null;
                GH_Number ghAngle = null;
                // The plane, axis and angle must all be read. Otherwise the method ends silently.
                if (DA.GetData(1, ref ghPlane) && DA.GetData(2, ref ghAxis) && DA.GetData(3, ref ghAngle))
                {
                    List<int> indices = new List<int>();
                    // The tolerance comes from the profile's database, not the instance database.
                    double tolerance = ghProfile.Value.Database.Tolerance;

                    // Each axis endpoint is projected onto the plane and the gap is measured. For
                    // example, with a WorldXY plane, a From point of (0,0,0.5) and a tolerance of
                    // 0.001, the gap of 0.5 is too large and an error is reported.
                    Point3d pt = ghPlane.Value.ClosestPoint(ghAxis.Value.From);
                    if (pt.DistanceTo(ghAxis.Value.From) > tolerance)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Axis is not on Plane");
                        return;
                    }
                    pt = ghPlane.Value.ClosestPoint(ghAxis.Value.To);
                    if (pt.DistanceTo(ghAxis.Value.To) > tolerance)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Axis is not on Plane");
                        return;
                    }
                    Point3d ptnt = ghPlane.Value.Origin;
                    Line l = new Line(ghAxis.Value.From, ghAxis.Value.To);
                    // The plane's normal is recomputed from the given X and Y axes.
                    Plane pl = new Plane(ptnt, ghPlane.Value.XAxis, ghPlane.Value.YAxis);
                    // The angle is divided by the profile database's angle scale, as in the newer
                    // component.
                    GH_IFCSolidModel ghSModel = new GH_IFCSolidModel((IfcSolidModel)new IfcRevolvedAreaSolid((IfcProfileDef)ghProfile.Value, pl, l, ghAngle.Value / ghProfile.Value.Database.ScaleAngle(), indices));
                    DA.SetData(0, ghSModel);
                    // The index list filled by the constructor goes to setData with the instance
                    // database.
                    setData(belvaFenPriority.Instance.Database, indices);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("cb939100-2efa-4c6d-99b5-fc1c4f88e777");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IFC_REVOLVEDAREASOLID;
    }
}
