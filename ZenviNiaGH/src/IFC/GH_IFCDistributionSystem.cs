/*
 * Grasshopper wrapper for an IfcDistributionSystem, created by GH_IFCSystem.Convert; copying casts
 * the source's value back before rewrapping it.
 */
namespace ZenviNia.GH.IFC
{
    public class GH_IFCDistributionSystem : GH_IFCSystem
    {
        public GH_IFCDistributionSystem() { }
        internal GH_IFCDistributionSystem(Ifc.IfcDistributionSystem a) : base(a) { }
        internal GH_IFCDistributionSystem(GH_IFCDistributionSystem a) : this((Ifc.IfcDistributionSystem)a.Value) { }
    }
}
