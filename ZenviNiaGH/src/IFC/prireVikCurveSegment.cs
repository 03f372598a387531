/*
 * Reads an IFC curve segment and exposes its placement, start, length and parent curve as separate
 * outputs. The placement is wrapped in a GH_IFCPlacement and the parent curve goes through
 * GH_IFCCurve.convert, so downstream components receive IFC wrappers.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikCurveSegment : prireVikImportComponent
    {
        public prireVikCurveSegment() : base("gg-IFCCurveSegment", "Curve Segment", "Imports Ifc Curve Segment", ExposureCategory, ExposureSubCategory)
        {
            Hidden = true;
        }
        /// <summary>
        /// Senary puts the component in the sixth toolbar group, alongside the other curve and
        /// surface decomposers that use the same group.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            pManager.AddGeometryParameter("Curve Segment", "Curve Segment", "Curve Segment", GH_ParamAccess.item); 
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Placement", "Placement", "Placement", GH_ParamAccess.item);
            // Generic outputs accept whatever value type SegmentStart and SegmentLength carry.
            pManager.AddGenericParameter("Start Param", "Start Param", "Start Param", GH_ParamAccess.item);
            pManager.AddGenericParameter("Length", "Length", "Length", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Parent Curve", "Parent Curve", "Parent Curve", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCCurveSegment goo = null;
            // Both early returns leave every output unset: this one when the input is empty, the
            // next when the wrapper holds no segment.
            if (!DA.GetData(0, ref goo))
                return;
            IfcCurveSegment ics = (IfcCurveSegment)goo.Value;
            if (ics == null)
                return;
            DA.SetData(0, new GH_IFCPlacement(ics.Placement));
            // The start and the length are held by the model as plain length values.
            DA.SetData(1, ics.SegmentStart);
            DA.SetData(2, ics.SegmentLength);
            DA.SetData(3, GH_IFCCurve.convert(ics.ParentCurve));
        }

        /// <summary>
        /// Saved definitions find the component by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{c1082a54-5ac0-4b07-916d-8b223213c03d}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_curvesegment;
    }
}
