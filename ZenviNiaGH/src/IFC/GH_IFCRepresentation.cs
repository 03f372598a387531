/*
 * Generic base for representation wrappers, typed by the kind of item the representation holds. It
 * adds the layered item interface on top of the geometric entity goo.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public abstract class GH_IFCRepresentation<RepresentationItem> : GH_IFCGEntity, IGH_IFCLayeredItem where RepresentationItem : IfcRepresentationItem
    {
        public GH_IFCRepresentation() : base() { }
        internal GH_IFCRepresentation(IfcRepresentation<RepresentationItem> a) : base(a) { }
        /// <summary>
        /// Hard cast, so a Value that is not an IfcRepresentation of the same item type throws.
        /// </summary>
        internal GH_IFCRepresentation(GH_IFCRepresentation<RepresentationItem> a) : this((IfcRepresentation<RepresentationItem>)a.Value) { }
        /// <summary>
        /// Null when Value is not an IfcLayeredItem.
        /// </summary>
        IfcLayeredItem IGH_IFCLayeredItem.IfcLayeredItem { get { return Value as IfcLayeredItem; } }
    }
}
