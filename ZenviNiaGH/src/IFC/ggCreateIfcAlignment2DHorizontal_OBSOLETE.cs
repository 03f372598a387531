/*
 * A hidden Grasshopper component that assembles a list of horizontal segments into one
 * IfcAlignment2DHorizontal with a start distance along the alignment. It reads the distance first
 * and the segment list second. The alignment is built, passed to setData and output only when the
 * list is read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcAlignment2DHorizontal_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("8F667F82-6F3E-4AC3-BEFE-307A616BAB44");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReferentSegments;
            }
        }
        public ggCreateIfcAlignment2DHorizontal_OBSOLETE()
            : base(Versioning.ggPrefix + "\tx_2D Horizontal", "2D Horizontal", "2D Horizontal", prireVik.ModelIfc, prireVik.subPanelGeometricModel)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Distance", "Distance", "StartDistAlong to Alignment", GH_ParamAccess.item, 0);
            pManager.AddGeometryParameter("Curve2D", "Curve2D", "HorizontalSegments", GH_ParamAccess.list); ;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("2DHorizontals", "2DHorizontals", "IfcAlignment2DHorizontal", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double startDist = 0;
            // The result of this read is ignored, so a missing distance leaves startDist at 0.
            DA.GetData(0, ref startDist);
            List<GH_IFCAlignment2DHorizontalSegment> tsegs = new List<GH_IFCAlignment2DHorizontalSegment>();
            // If the list read fails, no alignment is built and there is no output.
            if (DA.GetDataList(1, tsegs))
            {
                // Segments keep their input order, and each wrapped value is cast with as.
                // StartDistAlong is set by the initializer after the constructor has run.
                IfcAlignment2DHorizontal al = new IfcAlignment2DHorizontal(tsegs.Select(x => x.Value as IfcAlignment2DHorizontalSegment)) { StartDistAlong = startDist };
                setData(al);
                DA.SetData(0, new GH_IFCAlignment2DHorizontal(al));
            }
        }
    }
}
