/*
 * Wraps an IFC alignment cant entity as Grasshopper goo on the linear-element base, so it inherits
 * that base's no-op bake; both duplicate methods build a new wrapper around the same entity.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Collections;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCAlignmentCant : GH_IFCLinearElement
  {
    public GH_IFCAlignmentCant() : base() { }
    internal GH_IFCAlignmentCant(GH_IFCAlignmentCant a) : this(a.Value as IfcAlignmentCant) { }
    public GH_IFCAlignmentCant(IfcAlignmentCant obj) : base(obj) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignmentCant(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCAlignmentCant(this); }
  }
}
