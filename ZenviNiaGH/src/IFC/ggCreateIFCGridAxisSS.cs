/*
 * Creates one IfcGridAxis from a name and a Rhino curve. The name and curve are required, and the
 * solve ends without output if either is missing; the Ortho flag defaults to true. The curve is
 * copied and converted to an IFC curve with the database tolerances, without the plane projection
 * the grid component applies. The axis step id then joins the id list passed to setData after the
 * axis is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCGridAxisSS : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public ggCreateIFCGridAxisSS() : base("IfcGridAxis ", "AXISSS", "Create IFC Grid Axis Stateless", ggCommonText.prireVik, ggCommonText.ggIFCALIGN)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of Grid Axis", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Crv", "Curve Associated, Curve to model layout of axis", GH_ParamAccess.item);
            // Only Ortho is optional; its default of true matches the value ggCreateIFCGrid always
            // passes for its axes.
            pManager.AddBooleanParameter("Ortho", "Orth", "Curve is not oblique", GH_ParamAccess.item, true);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcGridAxis", "Axis", "Resultant IFC Grid Axis", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_String ghName = null;
            if (!DA.GetData(0, ref ghName)) return;

            GH_Curve ghCurve = null;
            if (!(DA.GetData(1, ref ghCurve))) return;

            GH_Boolean ghOrtho = new GH_Boolean(true);
            DA.GetData(2, ref ghOrtho);

            List<int> styleIndex = new List<int>();
            Curve curve = ghCurve.Value.DuplicateCurve();
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            double tol = db.Tolerance, angleTol = db.ToleranceAngleRadians;
            // Ortho becomes the third constructor argument; both tolerance slots use the database
            // length tolerance and the angle is in radians.
            IfcGridAxis axis = new IfcGridAxis(ghName.Value, IfcBoundedCurve.convertToIFCCurve(db, curve, new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angleTol), styleIndex), ghOrtho.Value);
            // The axis step id is added after the curve conversion has received the same list.
            styleIndex.Add(axis.StepId);
            GH_IFCGridAxis ghAxis = new GH_IFCGridAxis(axis);
            DA.SetData(0, ghAxis);
            setData(belvaFenPriority.Instance.Database, styleIndex);
        }
        public override Guid ComponentGuid { get { return new Guid("9FDC1001-67E3-412B-ACC8-8A15A35C81EA"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdc; } }
    }
}
