/*
 * Turns a width and a colour into an IFC curve style entity in the shared database
 * `belvaFenPriority.Instance.Database`, then outputs it wrapped as a presentation style. Each
 * solve first creates the colour entity if one is given, then the curve style that refers to it.
 * It collects the step ids of both in creation order and passes them with the database to
 * `setData`. The second component repeats the same steps without a name and is hidden from the
 * ribbon.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GHG = Grasshopper.GUI.Canvas;
using ZenviNia.Ifc;
using Rhino.Geometry;
#endregion Usings

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurveStyle : ggGHComp
    {
        public ggCreateIFCCurveStyle() : base("CreateIFCCurveStyle", "CrvSt", "Create Ifc CurveStyle object", belvaFenPriority.Name, "03:Styling") { }
        /// <summary>
        /// Senary exposure places the component in the sixth section of its subcategory's ribbon
        /// panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iname = pManager.AddTextParameter("PresentationStyleName", "PSN", "Rhino layer Name", GH_ParamAccess.item, "");
            int isurl = pManager.AddBooleanParameter("ShowCurves", "BC", "Show curves", GH_ParamAccess.item, true);
            pManager.AddGenericParameter("PreDefinedItem", "PDI", "IFC Pre-defined Item", GH_ParamAccess.item);
            pManager.AddNumberParameter("CurveWidth", "CW", "Curve width", GH_ParamAccess.item, 0);
            pManager.AddColourParameter("CurveColour", "CC", "Curve Colour", GH_ParamAccess.item, Color.Empty);
            // All five inputs are optional, so the component solves with no wires connected. It
            // then falls back to the registered defaults: empty name, true, zero width and
            // `Color.Empty`.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PresentationStyle", "PS", "IFC PresentationStyle", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "";
            DA.GetData(0, ref name);
            bool isurl = true;
            DA.GetData(1, ref isurl);
            double width = 0;
            Color colour = Color.Empty;
            DA.GetData(3, ref width);
            DA.GetData(4, ref colour);
            IfcColourRgb clr = null;
            List<int> pids = new List<int>();
            // `Color.Empty` is the registered default and stands for "no colour". A colour built
            // from ARGB values, even fully transparent black, does not compare equal to
            // `Color.Empty`, so it still produces a colour entity.
            if (colour != Color.Empty)
            {
                // The name comes from `Color.ToString`, for example "Color [A=255, R=255, G=0,
                // B=0]" for red built from ARGB, or "Color [Red]" for the named colour. Its id is
                // added first, so it precedes the style that references it.
                clr = new IfcColourRgb(belvaFenPriority.Instance.Database, colour) { Name = colour.ToString() };
                pids.Add(clr.StepId);
            }
            IfcSizeSelect sizeSelect = null;
            // Only a strictly positive width becomes a measure. A width of 0.5 gives an
            // `IfcPositiveLengthMeasure` of 0.5, while 0 or -1 leaves `CurveWidth` null.
            if (width > 0)
                sizeSelect = new IfcPositiveLengthMeasure(width);
            // `CurveColour` may be null here when no colour was given. The style is still created,
            // and its id goes after the colour's.
            IfcCurveStyle cs = new IfcCurveStyle(belvaFenPriority.Instance.Database) { Name = name, CurveWidth = sizeSelect, CurveColour = clr };
            pids.Add(cs.StepId);
            DA.SetData(0, new GH_IFCPresentationStyle(cs));
            // `setData` receives the database and the ids in creation order: colour first when
            // present, then the style.
            setData(belvaFenPriority.Instance.Database, pids);
        }
        public override Guid ComponentGuid => new Guid("777cb8c1-8680-4ff8-b195-0c5be4f0c223");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PresentationStyle2b_27_24x24;
    }

    /// <summary>
    /// Hidden variant that builds the same unnamed curve style, reading only width from input 1 and
    /// colour from input 2.
    /// </summary>
    public class ggCreateIFCCurveStyleSS_OBSOLETE : ggGHComp
    {
        public ggCreateIFCCurveStyleSS_OBSOLETE() : base("CreateIFCCurveStyleSingleSurf", "Create Ifc CurveStyleSS", "Create Ifc CurveStyleSingleSurf object", belvaFenPriority.Name, "05:TopologyRes") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int idist = pManager.AddGenericParameter("DistProp", "DP", "IFC TopologyRepresentationMap identifier", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Curvewidth", GH_ParamAccess.item, 0);
            pManager.AddColourParameter("Colour", "C", "Curvewidth", GH_ParamAccess.item, Color.Empty);
            // With all three inputs optional, an unconnected component yields a curve style with
            // neither width nor colour.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("CurveStyle", "CS", "IFC CurveStyle", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double width = 0;
            Color colour = Color.Empty;
            DA.GetData(1, ref width);
            DA.GetData(2, ref colour);

            IfcColourRgb clr = null;
            List<int> pids = new List<int>();
            if (colour != Color.Empty)
            {
                clr = new IfcColourRgb(belvaFenPriority.Instance.Database, colour) { Name = colour.ToString() };
                pids.Add(clr.StepId);
            }
            IfcSizeSelect sizeSelect = null;
            // As above, only a width greater than zero is stored; zero keeps the width unset.
            if (width > 0)
                sizeSelect = new IfcPositiveLengthMeasure(width);
            IfcCurveStyle cs = new IfcCurveStyle(belvaFenPriority.Instance.Database) { CurveWidth = sizeSelect, CurveColour = clr };
            pids.Add(cs.StepId);
            DA.SetData(0, new GH_IFCPresentationStyle(cs));
            setData(belvaFenPriority.Instance.Database, pids);
        }
        public override Guid ComponentGuid => new Guid("9e4292d1-29b0-4b48-aafc-e08a6a652093");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PresentationStyle2b_27_24x24;
    }
}
