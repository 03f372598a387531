/*
 * Goo wrappers for an IFC vertical alignment and its segments, built like the horizontal ones. The
 * alignment derives from the linear-element base and inherits its no-op bake; segments derive from
 * plain entity goo and build no geometry at construction. Both Duplicate methods go through the
 * copy constructor, which wraps the same entity again.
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
  public class GH_IFCAlignmentVertical : GH_IFCLinearElement
  {
    public GH_IFCAlignmentVertical() : base() { }
    internal GH_IFCAlignmentVertical(GH_IFCAlignmentVertical a) : this(a.Value as IfcAlignmentVertical) { }
    public GH_IFCAlignmentVertical(IfcAlignmentVertical obj) : base(obj) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignmentVertical(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCAlignmentVertical(this); }
  }
  public class GH_IFCAlignmentVerticalSegment : GH_IFCGEntity
  {
    public GH_IFCAlignmentVerticalSegment() : base() { }
    internal GH_IFCAlignmentVerticalSegment(GH_IFCAlignmentVerticalSegment a) : this(a.Value as IfcAlignmentVerticalSegment) { }
    internal GH_IFCAlignmentVerticalSegment(IfcAlignmentVerticalSegment a) : base(a) { }

    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignmentVerticalSegment(this); }

    public override IGH_Goo Duplicate() { return new GH_IFCAlignmentVerticalSegment(this); }
  }
}
