/*
 * Grasshopper data wrappers that let StageDisplay and StageViewPort values travel along component
 * wires. Each wrapper accepts no casts from other data and always reports itself valid. Read and
 * Write both report success without storing or restoring any field.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Display;

namespace ZenviNia.GH.IFC
{
    public class GH_StageDisplay : GH_Goo<StageDisplay>
    {
        public GH_StageDisplay() : base(new StageDisplay()) { }
        internal GH_StageDisplay(GH_StageDisplay dm) : base(dm.Value) { }
        internal GH_StageDisplay(StageDisplay dm) : base(dm) { }

        public override bool CastFrom(object source) { return false; }
        /// <summary>
        /// Duplicate goes through the copy constructor, which passes on dm.Value itself.
        /// StageDisplay is a class, so the duplicate and the original share one instance, and edits
        /// made through either one are seen by both.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_StageDisplay(this); }

        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Unit View Port Display"; } }
        public override string TypeName { get { return "StageMonDisp"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString() { return Value.ToString(); }
    }
    public class GH_StageViewPort : GH_Goo<StageViewPort>
    {
        public GH_StageViewPort() : base(new StageViewPort("unnamed viewport")) { }
        internal GH_StageViewPort(GH_StageViewPort dm) : base(dm.Value) { }
        internal GH_StageViewPort(StageViewPort dm) : base(dm) { }
        public override bool CastFrom(object source) { return false; }
        /// <summary>
        /// As with GH_StageDisplay, the duplicate wraps the same StageViewPort instance rather than
        /// a copy of it.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_StageViewPort(this); }

        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Unit View Ports"; } }
        public override string TypeName { get { return "StageMon"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString() { return Value.ToString(); }
    }
}
