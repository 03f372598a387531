/*
 * Wraps a curve segment for Grasshopper so it can be previewed and cast to Rhino curves. bake
 * fills the shared mCurves list used for preview, and CastTo hands the curve out as a Grasshopper
 * or RhinoCommon curve. Both paths build the curve afresh from the segment on each call, with
 * default options for its database.
 */
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCCurveSegment : GH_IFCSegment
  {
    public GH_IFCCurveSegment() : base() { }
    internal GH_IFCCurveSegment(GH_IFCCurveSegment a) : this(a.Value as IfcCurveSegment) { }
    internal GH_IFCCurveSegment(IfcCurveSegment a) : base(a) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCCurveSegment(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCCurveSegment(this); }

    /// <summary>
    /// The validated flag is set before anything else, so the geometry counts as done even when the
    /// segment yields no curve. A null curve leaves mCurves as it was.
    /// </summary>
    internal override void bake(MeshingParameters m, IfcProduct.GeometryCache gc)
    {
      mAreGeometriesValidated = true;
      IfcCurveSegment p = Value as IfcCurveSegment;
      double tol = p.Database.Tolerance;
      Curve c = p.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(p.Database), null);
      if (c != null)
        mCurves.Add(c);
    }
    public override bool CastTo<Q>(out Q target)
    {
      IfcCurveSegment p = Value as IfcCurveSegment;
      if (p != null)
      {
        IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(p.Database);
        // The Grasshopper wrapper type is tested before the bare curve type, and each branch
        // builds its own curve. A null curve falls through to the next test and finally to
        // failure. Unlike the casts in GH_IFCBoundedCurve, no unit scale is applied here.
        if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve))
        {
          Curve c = p.GetCurve(options, null);
          if (c != null)
          {
            target = (Q)(object)new GH_Curve(c);
            return true;
          }
        }
        if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_curve))
        {
          Curve c = p.GetCurve(options, null);
          if (c != null)
          {
            target = (Q)(object)c;
            return true;
          }
        }
      }
      target = default(Q);
      return false;
    }
  }
}
