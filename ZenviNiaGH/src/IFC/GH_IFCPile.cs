/*
 * Wraps an IFC pile as Grasshopper goo under the building element wrapper, and the copy
 * constructor rewraps the other wrapper's Value cast to IfcPile.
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
    public class GH_IFCPile : GH_IFCBuildingElement
    {
        public GH_IFCPile() : base() { }
        public GH_IFCPile(IfcPile r) : base(r) { }
        public GH_IFCPile(GH_IFCPile r) : this((IfcPile)r.Value) { }
    }
}
#endregion
