/*
 * Wraps an IFC product representation as Grasshopper goo, generic over the representation type and
 * the item type it holds, so one class serves every pairing the constraints allow.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCProductRepresentation<Representation, RepresentationItem> : GH_IFCGEntity where Representation : IfcRepresentation<RepresentationItem> where RepresentationItem : IfcRepresentationItem
    {
        public GH_IFCProductRepresentation() : base() { }
		internal GH_IFCProductRepresentation(IfcProductRepresentation<Representation, RepresentationItem> a) : base(a) { }
		/// <summary>
		/// Casts the other wrapper's Value to the same closed generic type before rewrapping it.
		/// </summary>
		internal GH_IFCProductRepresentation(GH_IFCProductRepresentation<Representation, RepresentationItem> a) : this((IfcProductRepresentation<Representation, RepresentationItem>)a.Value) { }
	}
}
