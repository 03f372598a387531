/*
 * Wraps an IfcShapeAspect in geometric entity goo, with construction and copying only.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCShapeAspect : GH_IFCGEntity
    {
        public GH_IFCShapeAspect() : base() { }
        internal GH_IFCShapeAspect(IfcShapeAspect a) : base(a) { }
        internal GH_IFCShapeAspect(GH_IFCShapeAspect a) : this((IfcShapeAspect)a.Value) { }
    }
}
