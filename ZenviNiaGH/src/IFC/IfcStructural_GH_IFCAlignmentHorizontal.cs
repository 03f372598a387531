/*
 * Goo wrappers for an IFC horizontal alignment and its segments. The alignment builds on the
 * linear-element base and inherits its no-op bake, while segments are plain entity goo. Each
 * Duplicate wraps the same entity in a fresh instance through the copy constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCAlignmentHorizontal : GH_IFCLinearElement
  {
    public GH_IFCAlignmentHorizontal() : base() { }
    internal GH_IFCAlignmentHorizontal(GH_IFCAlignmentHorizontal a) : this(a.Value as IfcAlignmentHorizontal) { }
    public GH_IFCAlignmentHorizontal(IfcAlignmentHorizontal obj) : base(obj) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignmentHorizontal(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCAlignmentHorizontal(this); }
  }
  public class GH_IFCAlignmentHorizontalSegment : GH_IFCGEntity
  {
    public GH_IFCAlignmentHorizontalSegment() : base() { }
    internal GH_IFCAlignmentHorizontalSegment(GH_IFCAlignmentHorizontalSegment a) : this(a.Value as IfcAlignmentHorizontalSegment) { }
    /// <summary>
    /// Builds no geometry in the constructor, unlike the 2D horizontal segment wrapper.
    /// </summary>
    internal GH_IFCAlignmentHorizontalSegment(IfcAlignmentHorizontalSegment a) : base(a) { }

    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignmentHorizontalSegment(this); }

    public override IGH_Goo Duplicate() { return new GH_IFCAlignmentHorizontalSegment(this); }
  }
}
