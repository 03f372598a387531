/*
 * Grasshopper product wrapper for an IfcAnnotation; copying casts the source's value back to
 * IfcAnnotation.
 */
namespace ZenviNia.GH.IFC
{
    public class GH_IFCAnnotation : GH_IFCProduct
    {
        public GH_IFCAnnotation() { }
        internal GH_IFCAnnotation(GH_IFCAnnotation a) : this((Ifc.IfcAnnotation)a.Value) { }
        internal GH_IFCAnnotation(Ifc.IfcAnnotation a) : base(a) { }
    }
}
