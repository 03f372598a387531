/*
 * Grasshopper data wrappers for IFC actor-role and cost-value entities. Each wrapper has an empty
 * constructor, a constructor from the IFC entity, and a copy constructor that casts the source's
 * Value back to that entity type.
 */
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCActorRole : GH_IFCEntity
    {
        public GH_IFCActorRole() { }
        internal GH_IFCActorRole(IfcActorRole m) : base(m) { }
        internal GH_IFCActorRole(GH_IFCActorRole a) : this((IfcActorRole)a.Value) { }
    }
    public class GH_IFCCostValue : GH_IFCEntity
    {
        public GH_IFCCostValue() { }
        internal GH_IFCCostValue(IfcCostValue m) : base(m) { }
        internal GH_IFCCostValue(GH_IFCCostValue a) : this((IfcCostValue)a.Value) { }
    }

}
