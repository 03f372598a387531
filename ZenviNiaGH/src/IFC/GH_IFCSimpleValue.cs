/*
 * Wraps IFC values as Grasshopper goo: derived measures, measures and simple values each get a
 * wrapper of the same shape, and GH_IFCNormalizedRatioMeasure builds on the measure wrapper. Each
 * wrapper exposes its content through an IfcValue property for code that works with any
 * GH_IFCValue, and GH_IFCNormalizedRatioMeasure can also act as a colour-or-factor. The base
 * wrappers reject every cast, report themselves valid and show "unknown" for a null value.
 * Otherwise they name themselves after the held value's short runtime type name.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class GH_IFCDerivedMeasureValue : GH_Goo<IfcDerivedMeasureValue>, GH_IFCValue
    {
        public GH_IFCDerivedMeasureValue() : base() {  }
		internal GH_IFCDerivedMeasureValue(GH_IFCDerivedMeasureValue a) : base(a.Value) { }
		internal GH_IFCDerivedMeasureValue(IfcDerivedMeasureValue a) : base(a) { }

		public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCDerivedMeasureValue(this);
        }
        public override bool IsValid { get { return true; } }
        /// <summary>
        /// TypeDescription and TypeName differ only while Value is null. Otherwise both give
        /// Value.GetType().Name, so the reported type follows the concrete measure held rather than
        /// IfcDerivedMeasureValue.
        /// </summary>
        public override string TypeDescription { get { if (Value == null) return "IFC Derived Measure Value"; else return Value.GetType().Name; } }
        public override string TypeName { get { if (Value == null) return "DerivedMeasureValue"; else return Value.GetType().Name; } }
        
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString()
        {
            if (Value == null) return "unknown";
            else return Value.ToString();
        }

		/// <summary>
		/// The same object as Value, seen as an IfcValue, and null when Value is null.
		/// </summary>
		public IfcValue IfcValue { get { return Value; } }
	}

	public class GH_IFCMeasureValue : GH_Goo<IfcMeasureValue>, GH_IFCValue
	{
		public GH_IFCMeasureValue() : base() { }
		internal GH_IFCMeasureValue(GH_IFCMeasureValue a) : base(a.Value) { }
		internal GH_IFCMeasureValue(IfcMeasureValue a) : base(a) { }

		public override bool CastFrom(object source)
		{
			return false;
		}
		public override IGH_Goo Duplicate()
		{
			// Rewraps the same measure; no new IfcMeasureValue is created.
			return new GH_IFCMeasureValue(this);
		}
		public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { if (Value == null) return "IFC Measure Value"; else return Value.GetType().Name; } }
		public override string TypeName { get { if (Value == null) return "MeasureValue"; else return Value.GetType().Name; } }

		public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

		public override string ToString()
		{
			if (Value == null) return "unknown";
			else return Value.ToString();
		}

		public IfcValue IfcValue { get { return Value; } }
	}

	public class GH_IFCNormalizedRatioMeasure : GH_IFCMeasureValue, GH_IFCColourOrFactor
	{
		/// <summary>
		/// Implicitly calls the parameterless GH_IFCMeasureValue constructor.
		/// </summary>
		public GH_IFCNormalizedRatioMeasure() { }
		public GH_IFCNormalizedRatioMeasure(GH_IFCNormalizedRatioMeasure v) : base(v.Value) { }
		/// <summary>
		/// The measure is stored through the IfcMeasureValue constructor, so Value is typed as
		/// IfcMeasureValue and ColourOrFactor has to cast it back.
		/// </summary>
		public GH_IFCNormalizedRatioMeasure(IfcNormalisedRatioMeasure v) : base(v) { }

		/// <summary>
		/// The as operator yields null when Value is null or holds a measure other than an
		/// IfcNormalisedRatioMeasure.
		/// </summary>
		public IfcColourOrFactor ColourOrFactor { get { return Value as IfcNormalisedRatioMeasure; } }
	}

	public class GH_IFCSimpleValue : GH_Goo<IfcSimpleValue>, GH_IFCValue
    {
        public GH_IFCSimpleValue() : base() {  }
		internal GH_IFCSimpleValue(GH_IFCSimpleValue a) : base(a.Value) { }
		internal GH_IFCSimpleValue(IfcSimpleValue a) : base(a) { }

		public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCSimpleValue(this);
        }
        public override bool IsValid { get { return true; } }
        /// <summary>
        /// For an object whose runtime type is IfcDuration, both properties report IfcDuration;
        /// GH_IFCDuration replaces them with fixed strings.
        /// </summary>
        public override string TypeDescription { get { if (Value == null) return "IFC Simple Value"; else return Value.GetType().Name; } }
        public override string TypeName { get { if (Value == null) return "SimpleValue"; else return Value.GetType().Name; } }
        
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }

        public override string ToString()
        {
            if (Value == null) return "unknown";
            else return Value.ToString();
        }

		/// <summary>
		/// GH_IFCDuration inherits this property, so a duration is also reachable as an IfcValue.
		/// </summary>
		public IfcValue IfcValue { get { return Value; } }
	}
}
