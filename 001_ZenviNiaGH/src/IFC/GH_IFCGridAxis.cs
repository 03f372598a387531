using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Geometry;
using Elements = ZenviNia.Ifc.DatabaseIfc.Elements;
using ResourceGH = ZenviNia.Ifc.ResourceBuilder;
using static ZenviNia.Ifc.CurveIfc;
using Grasshopper.Kernel.Geometry.Voronoi;
using Grasshopper.GUI;

namespace ZenviNia.GH.IFC
{
  /// <summary>
  /// Wraps a grid axis; the axis curve is kept for preview only when one can be built.
  /// </summary>
  public class GH_IFCGridAxis : GH_IFCGEntity
  {
    public GH_IFCGridAxis() : base() { }
    internal GH_IFCGridAxis(GH_IFCGridAxis a) : this(a.Value as IfcGridAxis) { }
    internal GH_IFCGridAxis(IfcGridAxis a) : base(a)
    {
      // Valid is set before the curve is read, so an axis without geometry still counts as valid.
      m_valid = true;
      Curve cr = a.GetCurve();
      if (cr != null)
        m_Curves.Add(cr);
    }
  }
}
