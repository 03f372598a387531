/*
 * Describes items placed on a layout page and wraps them for Grasshopper. SheetObject holds a 2D
 * page location, an optional dimension style and text alignments, and subclasses turn these into
 * document objects through BakeGeometry. GH_SheetObject carries a SheetObject through Grasshopper
 * wires. When it is baked, it passes the active view to the item only if that view is a layout
 * page, and collects the returned object ids. SheetText is the subclass that produces text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
  public abstract class SheetObject
  {
    /// <summary>
    /// Starts unset, but both constructors overwrite it, so every instance holds a caller-supplied
    /// position.
    /// </summary>
    public Point2d Location = Point2d.Unset;
    /// <summary>
    /// Null means no explicit style; SheetText then falls back to the document's first dimension
    /// style when baking.
    /// </summary>
    public DimensionStyle DimensionStyle = null;
    public TextHorizontalAlignment HorizontalAlignment = TextHorizontalAlignment.Left;
    public TextVerticalAlignment VerticalAlignment = TextVerticalAlignment.Top;
    public SheetObject(Point2d location) { Location = location; }
    public SheetObject(Point2d location, DimensionStyle style)
    {
      Location = location; DimensionStyle = style;
    }
    /// <summary>
    /// Adds objects to the given page and returns their ids, which GH_SheetObject appends to the
    /// caller's bake list.
    /// </summary>
    internal abstract List<Guid> BakeGeometry(RhinoPageView v);
  }
  public class GH_SheetObject : GH_Goo<SheetObject>, Grasshopper.Kernel.IGH_BakeAwareObject
  {
    public GH_SheetObject() : base() { }
    internal GH_SheetObject(GH_SheetObject a) : base(a.Value) { }
    internal GH_SheetObject(SheetObject a) : base(a) { }
    public override bool CastFrom(object source) { return false; }
    public override IGH_Goo Duplicate() { return new GH_SheetObject(this); }
    public override bool IsValid { get { return true; } }
    public override string TypeDescription { get { return ggT.yfr; } }
    public override string TypeName { get { return ggT.ynv; } }
    public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
    public override string ToString() { return Value.ToString(); }
    public bool IsBakeCapable { get { return true; } }
    public void BakeGeometry(RhinoDoc doc, ObjectAttributes atts, List<Guid> ids) { BakeGeometry(doc, ids); }
    public void BakeGeometry(RhinoDoc doc, List<Guid> ids)
    {
      // If the active view is not a layout page, nothing is baked and ids is left unchanged.
      RhinoPageView page = doc.Views.ActiveView as RhinoPageView;
      if (page != null)
        ids.AddRange(Value.BakeGeometry(page));
    }
  }
  public class SheetText : SheetObject
  {
    public string Text = "";
    public double MaxTextWidth = 1000;
    public SheetText(Point2d location) : base(location) { }
    public SheetText(Point2d location, string text, DimensionStyle dimensionStyle, double maxwidth) : base(location, dimensionStyle) { Text = text; MaxTextWidth = maxwidth; }
    internal override List<Guid> BakeGeometry(RhinoPageView page)
    {
      // The world XY plane is moved to the sheet location, so the text lies flat at (X, Y, 0); for
      // example, Location (10, 20) gives origin (10, 20, 0).
      Plane plane = Plane.WorldXY;
      plane.OriginX = Location.X;
      plane.OriginY = Location.Y;
      DimensionStyle ds = DimensionStyle ?? page.Document.DimStyles.First();
      // Wrapping is switched on with MaxTextWidth as the wrap width, and the rotation is zero.
      TextEntity text = TextEntity.Create(Text, plane, ds, true, MaxTextWidth, 0);
      text.TextVerticalAlignment = TextVerticalAlignment.Top;
      text.TextHorizontalAlignment = this.HorizontalAlignment;
      return new List<Guid>() { RhinoDoc.ActiveDoc.Objects.AddText(text) };
    }
  }
}
