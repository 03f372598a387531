/*
 * Wraps IFC walls and windows as Grasshopper goo under the building element wrapper. Each has an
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
    public class GH_IFCWall : GH_IFCBuildingElement
    {
        public GH_IFCWall() : base() { }
        public GH_IFCWall(IfcWall r) : base(r) { }
        internal GH_IFCWall(GH_IFCWall a) : this((IfcWall)a.Value) { }
    }
    public class GH_IFCWindow : GH_IFCBuildingElement
    {
        public GH_IFCWindow() : base() { }
        internal GH_IFCWindow(IfcWindow a) : base(a) { }
        internal GH_IFCWindow(GH_IFCWindow a) : this((IfcWindow)a.Value) { }
    }
}
#endregion
