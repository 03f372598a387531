/*
 * Converts a list of Rhino curves into an IfcCurveBoundedPlane and outputs it as a GH_IFCSurface.
 * Null list entries are dropped. The remaining curves go to IfcCurveBoundedPlane.create together
 * with curve conversion options bound to the shared database. setData is called only when create
 * returns an entity.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurveBoundedPlane : ggGHComp
    {
        public ggCreateIFCCurveBoundedPlane() : base("ggCreateIFCCurveBoundedPlane", "CurveBoundedPlane", "Inserts a planar face with one outer bound and zero or more holes", "prireVik", "Surface")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "Curves", "Curves", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Surface", "Surface", "IfcCurveBoundedPlane", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_Curve> ghCurves = new List<GH_Curve>();
            if (DA.GetDataList(0, ghCurves))
            {
                // Capacity is the input count, but null entries are skipped below, so the list can
                // end up shorter.
                List<Curve> curves = new List<Curve>(ghCurves.Count);
                foreach (GH_Curve ghc in ghCurves)
                {
                    if (ghc != null)
                        curves.Add((ghc as GH_Curve).Value);
                }
                List<int> ids = new List<int>();
                // With no usable curve, create is not called and the output stays empty.
                if (curves.Count > 0)
                {
                    // The options object is tied to the same database that create writes into.
                    IfcRepresentationItem.ConvertCurveOptions ccOps = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                    IfcCurveBoundedPlane cbp = IfcCurveBoundedPlane.create(belvaFenPriority.Instance.Database, curves, ccOps, ids);
                    // create may return null; then neither the output nor setData is touched.
                    if (cbp != null)
                    {
                        GH_IFCSurface gh = new GH_IFCSurface(cbp);
                        DA.SetData(0, gh);
                        setData(belvaFenPriority.Instance.Database, ids);
                    }
                }
            }
        }

        public override Guid ComponentGuid => new Guid("C8919ABC-03F8-4849-80BC-7F2AFD63D767");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfi;
    }
}
