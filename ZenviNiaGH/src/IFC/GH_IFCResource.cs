/*
 * Grasshopper object wrapper for an IfcResource; copying casts the source's value back to
 * IfcResource.
 */
namespace ZenviNia.GH.IFC
{
    /*Resource Extension*/
    public class GH_IFCResource : GH_IFCObject
    {
        public GH_IFCResource() { }
        internal GH_IFCResource(Ifc.IfcResource a) : base(a) { }
        internal GH_IFCResource(GH_IFCResource a) : this((Ifc.IfcResource)a.Value) { }
    }
}
