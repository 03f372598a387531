/*
 * Defines Grasshopper wrappers for text dots and dimension styles, plus a component that builds a
 * text dot from its inputs. TextDotContainer pairs a Rhino TextDot with a layer name, and
 * GH_TextDot carries that pair through wires; ggAssembleTask later unwraps these into a task
 * container. GH_DimensionStyle wraps a DimensionStyle so that ggPageText can read it and store it
 * on a SheetText. The ggTextDot component requires text and a point. It then applies the optional
 * secondary text, font, height and layer, and emits one GH_TextDot.
 */
using System;
using System.Windows.Forms;

using Rhino.Geometry;
using Rhino;
using Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
  public class TextDotContainer
  {
    /// <summary>
    /// Stored exactly as given; the component passes an empty string when no layer is supplied.
    /// </summary>
    public string Layer = "";
    public TextDot TextDot;
    public TextDotContainer(TextDot textDot, string layer) { TextDot = textDot; Layer = layer; }
    public override string ToString()
    {
      return TextDot.ToString();
    }
  }
  public class GH_TextDot : GH_Goo<TextDotContainer>
  {
    /// <summary>
    /// The parameterless constructor starts with a placeholder dot at the origin and an empty
    /// layer, so Value and ToString work before any data is assigned.
    /// </summary>
    public GH_TextDot() : base() { Value = new TextDotContainer(new TextDot(ggT.yfe, Point3d.Origin), ""); }
    internal GH_TextDot(GH_TextDot a) : base(a.Value) { }
    internal GH_TextDot(TextDotContainer a) : base(a) { }
    public override bool CastFrom(object source) { return false; }
    public override IGH_Goo Duplicate() { return new GH_TextDot(this); }
    public override bool IsValid { get { return true; } }
    public override string TypeDescription { get { return ggT.yfi; } }
    public override string TypeName { get { return ggT.yfj; } }
    public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
    public override string ToString() { return Value.ToString(); }
  }
  public class GH_DimensionStyle : GH_Goo<Rhino.DocObjects.DimensionStyle>
  {
    /// <summary>
    /// Unlike GH_TextDot, no default value is assigned here.
    /// </summary>
    public GH_DimensionStyle() : base() { }
    internal GH_DimensionStyle(GH_DimensionStyle a) : base(a.Value) { }
    internal GH_DimensionStyle(Rhino.DocObjects.DimensionStyle a) : base(a) { }
    public override bool CastFrom(object source) { return false; }
    public override IGH_Goo Duplicate() { return new GH_DimensionStyle(this); }
    public override bool IsValid { get { return true; } }
    public override string TypeDescription { get { return ggT.yfk; } }
    public override string TypeName { get { return ggT.yfl; } }
    public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
    public override string ToString() { return Value.ToString(); }
  }
  public class ggTextDot: ggGHComp
  {
    public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
    public ggTextDot() : base(Versioning.ggPrefix + ggNums.yfl, ggT.yfm, ggT.yfn, ggT.xgv, ggT.xsw) { }
    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddTextParameter(ggT.yfo, ggT.yfp, ggT.yfo, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddPointParameter(ggT.yfq, ggT.ydi, ggT.yfq, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddTextParameter(ggT.ydj, ggT.ydp, ggT.ydj, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddTextParameter(ggT.ydr, ggT.ydu, ggT.ydt, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddIntegerParameter(ggT.ydv, ggT.ydw, ggT.yao, Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddTextParameter(ggT.yap, ggT.ydi, ggT.yap, Grasshopper.Kernel.GH_ParamAccess.item);
      // Only the text and the location are required; secondary text, font, size and layer may be
      // left unconnected.
      pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
    }
    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggT.yas, ggT.ydh, ggT.yas, Grasshopper.Kernel.GH_ParamAccess.item); }
    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
      string text = "";
      if (DA.GetData(0, ref text))
      {
        Point3d location = Point3d.Unset;
        if (DA.GetData(1, ref location))
        {
          string secondar = "";
          DA.GetData(2, ref secondar);
          TextDot td = new TextDot(text, location);
          // Empty secondary text is skipped, so the dot keeps whatever secondary text TextDot
          // starts with.
          if (!string.IsNullOrEmpty(secondar))
            td.SecondaryText = secondar;
          string font = "";
          if (DA.GetData(3, ref font))
          {
            // The font is applied only when input 3 yields a non-empty name; otherwise the dot
            // keeps its initial font face.
            if (!string.IsNullOrEmpty(font))
              td.FontFace = font;
          }
          int size = 0;
          if (DA.GetData(4, ref size))
          {
            // Zero or negative sizes are ignored; for example, 12 sets FontHeight to 12, while 0
            // leaves the initial height in place.
            if (size > 0)
              td.FontHeight = size;
          }
          string layer = "";
          // The layer name is only stored alongside the dot; nothing in this component checks or
          // creates the layer.
          DA.GetData(5, ref layer);

          // The dot and its layer name are packed into a new container, and that single wrapper is
          // the component's only output.
          GH_TextDot ghTD = new GH_TextDot(new TextDotContainer(td, layer));
          DA.SetData(0, ghTD);
        }
      }
    }
    public override Guid ComponentGuid { get { return new Guid(ggT.ydg); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
  }
}
