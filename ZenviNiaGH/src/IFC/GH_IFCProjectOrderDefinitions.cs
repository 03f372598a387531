/*
 * Defines time-related values for Grasshopper. StartFinish holds a start and finish pair and
 * GH_StartFinish wraps it as goo, while GH_IFCDuration wraps an IfcDuration on top of
 * GH_IFCSimpleValue. DateTime.MinValue marks an unset start or finish, and ToString leaves out any
 * part that still holds it. Both wrappers reject every cast and report themselves valid.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;


namespace ZenviNia.GH.IFC
{
    public class StartFinish
    {
        /// <summary>
        /// MinValue means unset here, so a real MinValue date cannot be told apart from an empty
        /// one.
        /// </summary>
        internal System.DateTime start = System.DateTime.MinValue;
        internal System.DateTime finish = System.DateTime.MinValue;
        public StartFinish()
        {
        }
        internal StartFinish(System.DateTime a, System.DateTime b)
        {
            start = a;
            finish = b;
        }

        public override string ToString()
        {
            // Both unset gives an empty string, and only finish set gives "Finish: " plus the
            // finish. Both set gives "Start: " + start + "; Finish: " + finish. With only start
            // set, the text ends in "; ".
            return (start == System.DateTime.MinValue ? "" : "Start: " + start.ToString() + "; ") + (finish == System.DateTime.MinValue ? "" : "Finish: " + finish.ToString());
        }
    }

    public class GH_StartFinish : GH_Goo<StartFinish>
    {
        /// <summary>
        /// Passes the same MinValue values that StartFinish uses by default, so the result matches
        /// a parameterless StartFinish.
        /// </summary>
        public GH_StartFinish() : base(new StartFinish(System.DateTime.MinValue, System.DateTime.MinValue)) { }
        internal GH_StartFinish(GH_StartFinish a) : base(a.Value) { }
        internal GH_StartFinish(StartFinish a) : base(a) { }

        public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_StartFinish(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "IFC Start Finish"; } }
        public override string TypeName { get { return "StartFinish"; } }

        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
    
    public class GH_IFCDuration : GH_IFCSimpleValue
    {
        /// <summary>
        /// Unlike the parameterless GH_IFCSimpleValue constructor, which passes no value, this one
        /// starts from a new IfcDuration.
        /// </summary>
        public GH_IFCDuration() : base(new IfcDuration())  { }
		internal GH_IFCDuration(GH_IFCDuration a) : base(a.Value) { }
		internal GH_IFCDuration(IfcDuration a) : base(a)  { }

		public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCDuration(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "IFC Duration"; } }
        public override string TypeName { get { return "IfDuration"; } }
        
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString()
        {
            return Value.ToString();
        }

    }
}
