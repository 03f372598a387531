/*
 * Builds a 2D IFC axis placement from a Grasshopper point and an optional X-axis vector, keeping
 * only their X and Y values. The placement is created in the shared singleton database, and the
 * step ids gathered while building it are passed to setData with that database.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCAxis2Placement2D : ggGHComp
    {
        public ggCreateIFCAxis2Placement2D()
          : base("IfcAxis2Placement2D", "createAPL2d",
              "Create IfcAxis2Placement2D which locates square grid, etc",
              norteVio.categoryIFC, "Utility")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "pt", "Point", GH_ParamAccess.item);
            pManager.AddVectorParameter("X Axis", "x", "X Axis", GH_ParamAccess.item);
            // Only the X axis may be left unconnected; without a point, SolveInstance produces
            // nothing.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcAxis2Placement2D", "a2p2d", "IfcAxis2Placement2D", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Point pt = null;
            if (DA.GetData<GH_Point>(0, ref pt))
            {
                // Stays the zero vector when input 1 is empty, so a zero Vector2d reaches the
                // constructor in that case.
                GH_Vector axis = new GH_Vector(new Vector3d(0, 0, 0));
                DA.GetData<GH_Vector>(1, ref axis);
                Point3d loc = pt.Value;
                List<int> ids = new List<int>();
                // Z values are dropped: a point (3, 4, 5) and an axis (1, 0, 2) become Point2d(3,
                // 4) and Vector2d(1, 0). The constructor fills ids, which is forwarded to setData
                // next.
                IfcAxis2Placement2D ap2d = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Point2d(loc.X, loc.Y), new Vector2d(axis.Value.X, axis.Value.Y), ids);
                DA.SetData(0, new GH_IFCAxis2Placement2D(ap2d)); setData(belvaFenPriority.Instance.Database, ids);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("a4e1f341-0b0b-4b90-8141-1e6b9ed82b22"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ven; } }
    }
}
