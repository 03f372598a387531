/*
 * Grasshopper component that builds a SheetText from a text and a point, and outputs it as a
 * GH_SheetObject that bakes onto a layout page. The point's Z is discarded, and only X and Y
 * become the sheet location. Style, maximum width and the two alignments are optional, and each
 * overwrites the SheetText default only when supplied. Text and point are both needed; without
 * either, no output is set.
 */
using System;
using System.Windows.Forms;

using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
  public class ggPageText : ggGHComp
  {
    public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
    public ggPageText() : base(Versioning.ggPrefix + ggNums.xxu, ggT.xxv, ggT.xxw, ggT.xgv, ggT.xsz) { }
    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddTextParameter(ggT.xxx, ggT.xxy, ggT.xxx, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddPointParameter(ggT.xxy, ggT.xxz, ggT.xxy, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddGenericParameter(ggT.xya, ggT.xyb, ggT.xya, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddNumberParameter(ggT.xyc, ggT.xyy, ggT.xzb, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddIntegerParameter(ggT.xzc, ggT.xzd, ggT.xze, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddIntegerParameter(ggT.xzf, ggT.xzd, ggT.xze, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
    }
    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggT.xyu, ggT.xyv, ggT.xyu, Grasshopper.Kernel.GH_ParamAccess.item); }
    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
      string text = "";
      if (DA.GetData(0, ref text))
      {
        Point3d location = Point3d.Unset;
        if (DA.GetData(1, ref location))
        {
          GH_DimensionStyle gh_ds = null;
          // A missing style leaves gh_ds null, so the SheetText keeps a null style and baking
          // falls back to the document's first dimension style.
          DA.GetData(2, ref gh_ds);

          // This matches SheetText's default width, so the field changes only when input 3
          // supplies a value.
          double maxWidth = 1000;

          SheetText txt = new SheetText(new Point2d(location.X, location.Y));
          txt.Text = text;
          if (gh_ds != null)
            txt.DimensionStyle = gh_ds.Value;
          if (DA.GetData(3, ref maxWidth))
            txt.MaxTextWidth = maxWidth;
          int horizontal = 0;
          if (DA.GetData(4, ref horizontal))
            txt.HorizontalAlignment = (TextHorizontalAlignment)horizontal;
          int vertical = 0;
          // Converted the same way, by numeric value; for example, 0 gives Top, the inherited
          // default.
          if (DA.GetData(5, ref vertical))
            txt.VerticalAlignment = (TextVerticalAlignment)vertical;

          DA.SetData(0, new GH_SheetObject(txt));
        }
      }
    }
    public override Guid ComponentGuid { get { return new Guid(ggT.xyq); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
  }
}
