/*
 * Group wrapper for an IfcStructuralLoadGroup and the base of GH_IFCStructuralLoadCase; copying
 * recasts the source's value before rewrapping it.
 */
namespace ZenviNia.GH.IFC
{
    public class GH_IFCStructuralLoadGroup : GH_IFCGroup
    {
        public GH_IFCStructuralLoadGroup() { }
        internal GH_IFCStructuralLoadGroup(Ifc.IfcStructuralLoadGroup a) : base(a) { }
        internal GH_IFCStructuralLoadGroup(GH_IFCStructuralLoadGroup a) : this((Ifc.IfcStructuralLoadGroup)a.Value) { }
    }
}
