/*
 * Wraps IFC roofs and slabs as Grasshopper goo under the building element wrapper. Each has an
 * empty constructor, one that wraps an entity, and a copy constructor that rewraps the other
 * wrapper's Value.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.DocObjects;
#region GH
namespace ZenviNia.GH.IFC
{
    public class GH_IFCRoof : GH_IFCBuildingElement
    {
        public GH_IFCRoof() : base() { }
        public GH_IFCRoof(IfcRoof r) : base(r) { }
        internal GH_IFCRoof(GH_IFCRoof a) : this((IfcRoof)a.Value) { }        
    }
    public class GH_IFCSlab : GH_IFCBuildingElement
    {
        public GH_IFCSlab() : base() { }
        public GH_IFCSlab(IfcSlab r) : base(r) { }
        internal GH_IFCSlab(GH_IFCSlab a) : this((IfcSlab)a.Value) { }        
    }
}
#endregion
