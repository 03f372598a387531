/*
 * Wraps an IfcBoundaryNodeCondition in the generic entity goo; the copy constructor hard-casts the
 * other wrapper's Value back to this entity type.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCBoundaryNodeCondition : GH_IFCEntity
    {
        public GH_IFCBoundaryNodeCondition() : base() { }
        internal GH_IFCBoundaryNodeCondition(IfcBoundaryNodeCondition a) : base(a) { }
        internal GH_IFCBoundaryNodeCondition(GH_IFCBoundaryNodeCondition a) : this((IfcBoundaryNodeCondition)a.Value) { }
    }
}
