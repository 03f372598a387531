/*
 * Wraps an IFC grid axis as goo whose only preview geometry is the axis curve, taken once at
 * construction.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.GUI;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCGridAxis : GH_IFCGEntity
  {
    public GH_IFCGridAxis() : base() { }
    internal GH_IFCGridAxis(GH_IFCGridAxis a) : this(a.Value as IfcGridAxis) { }
    internal GH_IFCGridAxis(IfcGridAxis a) : base(a)
    {
      // Marked validated even when GetCurve returns null, which leaves the goo with no curve.
      mAreGeometriesValidated = true;
      Curve cr = a.GetCurve();
      if (cr != null)
        mCurves.Add(cr);
    }
  }
}
