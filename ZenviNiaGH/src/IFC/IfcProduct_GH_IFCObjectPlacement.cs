/*
 * Wraps IFC object placements as goo that previews the placement's plane. The constructor stores
 * the placement's transform and, when valid, its plane; the draw calls do nothing when no valid
 * plane was found. makeGoo returns the local-placement subclass for local placements and the
 * generic wrapper otherwise.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.DocObjects.Tables;
using Rhino.Geometry.Collections;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCObjectPlacement : GH_IFCGEntity
  {
    internal GH_Plane m_plane;
    /// <summary>
    /// Scaling by 1 about the origin is the identity, which is kept when the parameterless
    /// constructor is used.
    /// </summary>
    internal Transform m_transform = Rhino.Geometry.Transform.Scale(Point3d.Origin, 1);
    public GH_IFCObjectPlacement() : base() {  }
    internal GH_IFCObjectPlacement(IfcObjectPlacement p) : base(p)
    {
      m_transform = p.Transform();
      Plane pl = p.PlacementPlane();
      // An invalid plane leaves m_plane null, and the draw overrides check for that.
      if (pl.IsValid)
        m_plane = new GH_Plane(pl);
    }
    internal GH_IFCObjectPlacement(GH_IFCObjectPlacement p) : this(p.Value as IfcObjectPlacement) { }

    internal override void DrawViewportWiresOverride(Grasshopper.Kernel.GH_PreviewWireArgs args)
    {
      if(m_plane != null)
        m_plane.DrawViewportWires(args);
    }
    internal override void DrawViewportMeshesOverride(Grasshopper.Kernel.GH_PreviewMeshArgs args)
    {
      if(m_plane != null)
        m_plane.DrawViewportMeshes(args);
    }
    internal static GH_IFCObjectPlacement makeGoo(IfcObjectPlacement p)
    {
      if (p is IfcLocalPlacement l)
        return new GH_IFCLocalPlacement(l);
      else
        return new GH_IFCObjectPlacement(p);
    }
  }
  public class GH_IFCLocalPlacement : GH_IFCObjectPlacement
  {
    public GH_IFCLocalPlacement() : base() { }
    internal GH_IFCLocalPlacement(GH_IFCLocalPlacement p) : base(p.Value as IfcLocalPlacement) { }
    internal GH_IFCLocalPlacement(IfcLocalPlacement p) : base(p) { }
  }
}
