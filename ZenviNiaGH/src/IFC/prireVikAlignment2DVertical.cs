/*
 * Grasshopper components for the vertical part of an alignment. One takes vertical goo, wraps each
 * of its segments for output and sums their horizontal lengths. The other takes one vertical
 * segment goo and spreads its fields over separate outputs, so the first component's Segment list
 * feeds the second. Both store the input's database in the inherited mModel field and then cast to
 * the expected IFC class. Both return without outputs when the input is missing or the cast fails.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Segment is registered as a generic parameter and receives GH_IFCAlignmentVerticalSegment
    /// items. base.SolveInstance is not called
    /// here.
    /// </summary>
    public class prireVikAlignmentVertical : prireVikImportComponent
    {
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public prireVikAlignmentVertical() : base(norteVio._COMPONENTTITLE + "Alignment Vertical", "Vertical", "Turn Grasshopper model into an AlignmentVertical object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENTVERTICAL) { Hidden = true; }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            int index = (int)pManager.AddParameter(new Grasshopper.Kernel.Parameters.Param_GenericObject(), "Segment", "S", "List of AlignmentVerticalSegments", GH_ParamAccess.list);
            pManager.AddNumberParameter("Length", "L", "Horizontal projected length", GH_ParamAccess.item);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCAlignmentVertical goo = null;
            if (!DA.GetData<GH_IFCAlignmentVertical>(0, ref goo))
                return;
            // mModel is assigned before the cast check, so it changes even if the wrapped value is
            // not an IfcAlignmentVertical.
            mModel = goo.Value.mDatabase;

            IfcAlignmentVertical item = goo.Value as IfcAlignmentVertical;
            if (item == null)
                return;
            // Sum of the segments' horizontal lengths: for example, 40 and 60 give 100. A single
            // NaN makes the total NaN. The Length output is then left empty, while the segment
            // list is still written.
            double length = 0;
            List<GH_IFCAlignmentVerticalSegment> segments = new List<GH_IFCAlignmentVerticalSegment>();
            foreach (IfcAlignmentVerticalSegment v in item.Segments)
            {
                length += (v.horizontalLength);
                segments.Add(new GH_IFCAlignmentVerticalSegment(v));
            }
            // The segment list is written before the length check, so it is output even when the
            // total is NaN.
            DA.SetDataList(0, segments);
            if(!double.IsNaN(length))
                DA.SetData(1, length);
            
        }
    }
    /// <summary>
    /// As in prireVikAlignmentVerticalSegment's parent, base.SolveInstance is not called.
    /// </summary>
    public class prireVikAlignmentVerticalSegment : prireVikImportComponent
    {
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public prireVikAlignmentVerticalSegment() : base(norteVio._COMPONENTTITLE + "Alignment Vertical Segment", "Segment", "Turn Grasshopper model into an AlignmentVerticalSegment object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENTSEGMENT) { Hidden = true; } 
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item);
            pManager.AddPointParameter("StartPoint", "SP", "Origin", GH_ParamAccess.item);
            pManager.AddNumberParameter("StartHeight", "SH", "Start Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("StartGradiant", "SG", "Start Gradiant", GH_ParamAccess.item);
            pManager.AddNumberParameter("HorizontalLength", "HL", "Horizontal Length", GH_ParamAccess.item);
            pManager.AddNumberParameter("StartRadiusOfCurvature", "SR", "Start radius of curvature", GH_ParamAccess.item);
            pManager.AddNumberParameter("EndRadiusOfCurvature", "ER", "End Radius Of Curvature", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PDT", "Predefined Type", GH_ParamAccess.item);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCAlignmentVerticalSegment goo = null;
            if (!DA.GetData<GH_IFCAlignmentVerticalSegment>(0, ref goo))
                return;
            mModel = goo.Value.mDatabase;

            IfcAlignmentVerticalSegment item = goo.Value as IfcAlignmentVerticalSegment;
            if (item == null)
                return;

           
            DA.SetData(0, item.Tag);
            // StartPoint output is the location of the segment's start placement.
            DA.SetData(1, item.StartPoint.Location);
            DA.SetData(2, item.StartHeight);
            DA.SetData(3, item.StartGradient);
            DA.SetData(4, item.horizontalLength);
            // Radii are skipped only when NaN, so a radius of 0 is still output. The horizontal
            // segment component instead drops any radius whose magnitude is at most 1e-5.
            if (!double.IsNaN(item.StartRadiusOfCurvature))
                DA.SetData(5, item.StartRadiusOfCurvature);
            if (!double.IsNaN(item.EndRadiusOfCurvature))
                DA.SetData(6, item.EndRadiusOfCurvature);
            // The enum value is output as its name text through ToString.
            DA.SetData(7, item.PredefinedType.ToString());

        }
    }
}
