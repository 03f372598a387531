/*
 * Grasshopper wrapper for an IfcAlignment. GH_IFCProduct.Convert creates it, and the copy
 * constructor rewraps the source wrapper's alignment.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCAlignment : GH_IFCProduct
    {
        public GH_IFCAlignment() { }
        internal GH_IFCAlignment(GH_IFCAlignment a) : this((IfcAlignment)a.Value) { }
        internal GH_IFCAlignment(IfcAlignment a) : base(a) { }
    }
}
