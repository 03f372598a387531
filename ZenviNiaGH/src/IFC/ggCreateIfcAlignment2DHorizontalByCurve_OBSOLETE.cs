/*
 * Hidden, obsolete Grasshopper component that turns a Rhino curve into an IfcAlignment2DHorizontal
 * in the shared database held by belvaFenPriority.Instance. A start distance along, defaulting to
 * 0, is set after construction. The ids the constructor records are registered with setData, and
 * the horizontal is output. It takes no IFC inputs, so no database or release is checked here.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GH_IO.Serialization;
using ZenviNia.Ifc;
using System.Drawing;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcAlignment2DHorizontalByCurve_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("E7B08970-EB31-430D-90A7-CC8892AF6223"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
        public ggCreateIfcAlignment2DHorizontalByCurve_OBSOLETE() : base("IFC Create IfcAlignment2DHorizontal", "Alignment2DH", "Create an IfcAlignment2DHorizontal object.  Note mixture of horizontal, vertical and cant components of alignment are not supported in this release", "(OBSOLETE)", "Element")
        { }
        public override GH_Exposure Exposure
        { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Start Distance Along", "SD", "Start distance along", GH_ParamAccess.item, 0);
            pManager.AddCurveParameter("Curve", "C", "Curve", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Element", "I", "Output IFC Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double startDistAlong = 0;
            // The read result is ignored, so startDistAlong stays 0 if nothing usable arrives on
            // input 0.
            DA.GetData(0, ref startDistAlong);
            Rhino.Geometry.Curve c = null;
            // Nothing is created unless a curve is supplied; there is no try/catch, so exceptions
            // from the constructor propagate out of SolveInstance.
            if (DA.GetData(1, ref c))
            {
                List<int> lstApplicablePriorities = new List<int>();
                // The horizontal is always created in the shared Project database held by
                // belvaFenPriority.Instance, not in a database taken from the inputs; the
                // constructor records the ids it creates in lstApplicablePriorities.
                IfcAlignment2DHorizontal hcurve = new IfcAlignment2DHorizontal(belvaFenPriority.Instance.Database, c, lstApplicablePriorities) { StartDistAlong = startDistAlong };
                // setData gets the same shared database the horizontal was built in, together with
                // the ids its constructor collected.
                setData(belvaFenPriority.Instance.Database, lstApplicablePriorities);
                DA.SetData(0, new GH_IFCAlignment2DHorizontal(hcurve));
            }
        }
    }
}
