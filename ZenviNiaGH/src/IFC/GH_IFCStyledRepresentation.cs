/*
 * Representation wrapper typed to styled items, so it holds an IfcStyledRepresentation whose items
 * are IfcStyledItem.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCStyledRepresentation : GH_IFCRepresentation<IfcStyledItem>
    {
        public GH_IFCStyledRepresentation() : base() { }
        internal GH_IFCStyledRepresentation(IfcStyledRepresentation a) : base(a) { }
        internal GH_IFCStyledRepresentation(GH_IFCStyledRepresentation a) : this((IfcStyledRepresentation)a.Value) { }
    }
}
