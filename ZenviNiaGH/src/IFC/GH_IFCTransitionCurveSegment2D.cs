/*
 * Wraps a 2D transition curve segment. Its curve is built once at construction and passed to
 * processGeometry with minimal meshing parameters, so preview geometry exists right away; copies
 * build it again from the same segment.
 */
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCTransitionCurveSegment2D : GH_IFCCurveSegment2D
  {
    public GH_IFCTransitionCurveSegment2D() : base() { }
    internal GH_IFCTransitionCurveSegment2D(GH_IFCTransitionCurveSegment2D a) : this(a.Value as IfcTransitionCurveSegment2D) { }
    internal GH_IFCTransitionCurveSegment2D(IfcTransitionCurveSegment2D a) : base(a)
    {
        processGeometry(a.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(a.Database), null), MeshingParameters.Minimal);
    }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCTransitionCurveSegment2D(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCTransitionCurveSegment2D(this); }
  }
}
