/*
 * Builds an IfcExtrudedAreaSolid from a profile, a placement plane and an extrusion distance
 * inside the database held by belvaFenPriority.Instance. A profile that belongs to another
 * database is first duplicated into that one. The solid is then created, the step ids it reports
 * are passed to setData, and the wrapped solid is output.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCExtrudedArea : ggGHComp
    {
        public ggCreateIFCExtrudedArea()
          : base(ao.bla + "4.X", "IfcExtrudedAreaSolid", "IfcExtrudedAreaSolid", ao.bkx, ao.blc + "Geometry")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("IfcProfileDef", "IfcProfileDef", "IfcProfileDef", GH_ParamAccess.item);
            pManager.AddPlaneParameter("IfcAxis2Placement3D", "IfcAxis2Placement3D", "IfcAxis2Placement3D", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "Distance", "Distance", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcExtrudedAreaSolid", "IfcExtrudedAreaSolid", "IfcExtrudedAreaSolid", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
         
            GH_IFCProfileDef ghPD = null;
            if (DA.GetData(0, ref ghPD))
            {
                Plane p = Plane.WorldXY;
                double d = 0;
                // Output is produced only when the plane and the distance can also be read.
                // Otherwise the output stays empty and no warning is raised.
                if (DA.GetData(1, ref p) && DA.GetData(2, ref d) && DA.GetData(0, ref ghPD))
                {
                    List<Int32> ids = new List<Int32>();
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    IfcProfileDef profileDef = ghPD.Value as IfcProfileDef;
                    // A profile from a different database is copied through the target database's
                    // factory, so that the solid and its profile share one database.
                    if(profileDef.Database != db)
                        profileDef = db.Factory.Duplicate(profileDef);
                    // The constructor fills ids with the step ids of the entities it creates, and
                    // setData then records them against the solid's database.
                    IfcExtrudedAreaSolid extrudedAreaSolid = new IfcExtrudedAreaSolid(profileDef, p, d, ids);
                    setData(extrudedAreaSolid.Database, ids);


                    GH_IFCExtrudedAreaSolid ghSolid = new GH_IFCExtrudedAreaSolid(extrudedAreaSolid);
                    DA.SetData(0, ghSolid);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.gabb;

        public override Guid ComponentGuid => new Guid("{71c863b4-d5a1-4f69-81c3-557edcefdb86}");
    }
}
