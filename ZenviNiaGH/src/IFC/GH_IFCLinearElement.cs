/*
 * Base goo for IFC linear elements such as alignments; its bake override returns at once, so these
 * products get no geometry through that path.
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
  public class GH_IFCLinearElement : GH_IFCProduct
  {
    public GH_IFCLinearElement() : base() { }
    public GH_IFCLinearElement(IfcLinearElement obj) : base(obj) { }
    internal override void bake(MeshingParameters mp, IfcProduct.GeometryCache cache) { return; }
  }
}
