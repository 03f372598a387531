/*
 * Wraps IFC select values as Grasshopper goo. GH_IFCInterface holds any IBaseClassIfc and names
 * itself after the runtime type of what it holds. GH_IFCPresentationStyleSelect builds on it for
 * presentation styles, and GH_IFCAppliedValueSelect wraps applied values directly.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class GH_IFCInterface : GH_Goo<IBaseClassIfc>
    {
        public GH_IFCInterface() : base() {  }
		internal GH_IFCInterface(GH_IFCInterface a) : base(a.Value) { }
		internal GH_IFCInterface(IBaseClassIfc a) : base(a) { }

		public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCInterface(this);
        }
        public override bool IsValid { get { return true; } }
        /// <summary>
        /// When a value is present, both names are the namespace-qualified runtime type name from
        /// Type.ToString(), while the measure and simple value wrappers use the short Name. The
        /// fixed strings apply only while Value is null.
        /// </summary>
        public override string TypeDescription { get { if (Value == null) return "IFC Interface"; else return Value.GetType().ToString(); } }
        public override string TypeName { get { if (Value == null) return "Interface"; else return Value.GetType().ToString(); } }
        
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString()
        {
            if (Value == null) return "unknown";
            else return Value.ToString();
        }
    }

	public class GH_IFCPresentationStyleSelect : GH_IFCInterface
    {
        public GH_IFCPresentationStyleSelect() : base() { }
		internal GH_IFCPresentationStyleSelect(IfcPresentationStyleSelect a) : base(a) { }
		internal GH_IFCPresentationStyleSelect(GH_IFCPresentationStyleSelect a) : this((IfcPresentationStyleSelect)a.Value) { }
	}

	/// <summary>
	/// An applied value: a measure with unit, a reference or a value.
	/// </summary>
	public class GH_IFCAppliedValueSelect : GH_Goo<IfcAppliedValueSelect>
	{
		public GH_IFCAppliedValueSelect() : base() { }
		internal GH_IFCAppliedValueSelect(IfcAppliedValueSelect a) : base(a) { }
		/// <summary>
		/// Wraps the same Value in a new goo; no new IFC object is created.
		/// </summary>
		public override IGH_Goo Duplicate() { return new GH_IFCAppliedValueSelect(Value); }
	}
}
