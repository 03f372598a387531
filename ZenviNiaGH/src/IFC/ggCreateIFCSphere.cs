/*
 * Creates an IFC sphere as a CSG solid from a centre point and a radius, which default to the
 * world origin and 1. The sphere is built in the shared database and records integers in l. The
 * enclosing solid's StepId is then appended to l, and the list and database go to setData after
 * the output is set.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSphere : ggGHComp
    {
        public ggCreateIFCSphere()
          : base(ao.bla + awn.uzl(331318), awn.uzl(331412), awn.uzl(331423), ao.bkx, ao.blc + awn.uzl(331437))
        {
        }
				public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(awn.uzl(331452), awn.uzl(330055), awn.uzl(330053), GH_ParamAccess.item, new Point3d());
            pManager.AddNumberParameter(awn.uzl(330071), awn.uzl(330073), awn.uzl(330071), GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(330087), awn.uzl(330090), awn.uzl(330087), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Point pt = new GH_Point();
            GH_Number rad = null;
            // An invalid point stops the solve before the radius is read. A failed radius read
            // leaves rad null, and the body is skipped.
            if (DA.GetData(0, ref pt) && pt.IsValid && DA.GetData(1, ref rad))
            {
                List<int> l = new List<int>();
                Point3d loc = pt.Value;

                // The sphere is created first so it can record its own entries in l. The solid
                // wraps it afterwards.
                IfcCsgSolid body = new IfcCsgSolid(new IfcSphere(belvaFenPriority.Instance.Database, loc, rad.Value, l));
                // Appending the solid's StepId last means l ends with the outer body, after the
                // sphere's entries.
                l.Add(body.StepId);
                GH_IFCSolidModel ss = new GH_IFCSolidModel(body);
                DA.SetData(0, ss);
                setData(belvaFenPriority.Instance.Database, l);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(330088)); } }
				protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfq; } }
    
    }
}
