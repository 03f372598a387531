/*
 * Wraps an IfcOpenShell as a connected face set that also answers as a shell.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCOpenShell : GH_IFCConnectedFaceSet, GH_IFCShell
    {
        public GH_IFCOpenShell() : base() { }
        /// <summary>
        /// Uses as rather than a hard cast, so a Value of another type gives a wrapper around null
        /// instead of throwing.
        /// </summary>
        internal GH_IFCOpenShell(GH_IFCOpenShell a) : this(a.Value as IfcOpenShell) { }
        internal GH_IFCOpenShell(IfcOpenShell a) : base(a) { }
        IfcShell GH_IFCShell.IfcShell { get { return Value as IfcShell; } }
    }
}
