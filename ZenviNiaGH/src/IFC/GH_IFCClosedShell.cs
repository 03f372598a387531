/*
 * Wraps an IfcClosedShell as a connected face set, inheriting its duplication and display. It adds
 * the shell interface so the wrapper can be used where a shell is expected.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCClosedShell : GH_IFCConnectedFaceSet, GH_IFCShell
    {
        public GH_IFCClosedShell() : base() { }
        internal GH_IFCClosedShell(GH_IFCClosedShell a) : this((IfcClosedShell)a.Value) { }
        internal GH_IFCClosedShell(IfcClosedShell a) : base(a) { }
        /// <summary>
        /// Gives null, not an exception, when Value is not an IfcShell.
        /// </summary>
        IfcShell GH_IFCShell.IfcShell { get { return Value as IfcShell; } }
    }
}
