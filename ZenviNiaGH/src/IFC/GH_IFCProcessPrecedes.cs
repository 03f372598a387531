/*
 * Holds one precedence link as a plain ProcessPrecedes object: a process, a lag time and a
 * sequence kind. GH_ProcessPrecedes wraps it as Grasshopper goo so it can pass between components.
 * The wrapper rejects every cast from other data, always reports itself valid and forwards its
 * text to the held object's ToString.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ProcessPrecedes
    {
        internal IfcProcess theProcess;
        internal IfcLagTime theLagTime;
        /// <summary>
        /// Defaults to FINISH_START, so a default instance prints ", , FINISH_START".
        /// </summary>
        internal IfcSequenceEnum theSequence = IfcSequenceEnum.FINISH_START;
        public ProcessPrecedes()
        {
        }
        internal ProcessPrecedes(IfcProcess p, IfcLagTime l, IfcSequenceEnum s)
        {
            theProcess = p;
            theLagTime = l;
            theSequence = s;
        }

        public override string ToString()
        {
            // An unset process or lag time, as in a default-constructed instance, shows as
            // empty text.
            return theProcess?.ToString() + ", " + theLagTime?.ToString() + ", " + theSequence.ToString();
        }
        
    }


    public class GH_ProcessPrecedes : GH_Goo<ProcessPrecedes>
    {
        /// <summary>
        /// A default instance is not null, but its process and lag stay unset until they
        /// are set.
        /// </summary>
        public GH_ProcessPrecedes() : base(new ProcessPrecedes()) { }
        /// <summary>
        /// Duplicate goes through this constructor and passes the existing ProcessPrecedes on, so
        /// no new ProcessPrecedes is created here.
        /// </summary>
        internal GH_ProcessPrecedes(GH_ProcessPrecedes a) : base(a.Value) { }
        internal GH_ProcessPrecedes(ProcessPrecedes a) : base(a) { }

        public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_ProcessPrecedes(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "IFC Process Precedes"; } }
        /// <summary>
        /// TypeName returns this constant; being internal, it is visible to other code in the same
        /// assembly.
        /// </summary>
        internal const string sTypeName = "Process Precedes";
        public override string TypeName { get { return sTypeName; } }
        
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString()
        {
            return Value.ToString();
        }

    }
}
