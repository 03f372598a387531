/*
 * Wraps IFC property, property template and physical quantity objects in Grasshopper goo types,
 * each holding its IFC object as Value. The constructors chain the same way the IFC types they
 * accept do. The static translate methods pick the most specific wrapper for an object's runtime
 * type and call each other downward: GH_IFCPropertyAbstraction.translate hands any IfcProperty to
 * GH_IFCProperty.translate, which hands simple properties on to GH_IFCSimpleProperty.translate.
 * Each copy constructor casts the other wrapper's Value back to its IFC type and rewraps it
 * through the typed constructor.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class GH_IFCPropertyTemplate : GH_IFCEntity
    {
        public GH_IFCPropertyTemplate() : base() {  }
		internal GH_IFCPropertyTemplate(IfcPropertyTemplate a) : base(a) { }
		internal GH_IFCPropertyTemplate(GH_IFCPropertyTemplate a) : this((IfcPropertyTemplate)a.Value) { }
		/// <summary>
		/// Only IfcSimplePropertyTemplate gets its own wrapper; any other template comes back as a
		/// plain GH_IFCPropertyTemplate.
		/// </summary>
		internal static GH_IFCPropertyTemplate translate(IfcPropertyTemplate a) 
		{
			// A null argument matches no type pattern, so it falls to default and yields a wrapper
			// around null rather than null itself.
			switch(a)
			{
				case IfcSimplePropertyTemplate b:
					return new GH_IFCSimplePropertyTemplate(b);
				default:
					return new GH_IFCPropertyTemplate(a);
			}
		}
    }

	public class GH_IFCSimplePropertyTemplate : GH_IFCPropertyTemplate
    {
        public GH_IFCSimplePropertyTemplate() : base() { }
		internal GH_IFCSimplePropertyTemplate(IfcSimplePropertyTemplate a) : base(a) { }
		internal GH_IFCSimplePropertyTemplate(GH_IFCSimplePropertyTemplate a) : this((IfcSimplePropertyTemplate)a.Value) { }
	}

	public class GH_IFCPropertyAbstraction : GH_IFCEntity, IGH_IFCPropertyResource
    {
        public GH_IFCPropertyAbstraction() : base() { }
		internal GH_IFCPropertyAbstraction(IfcPropertyAbstraction a) : base(a) { }
		internal GH_IFCPropertyAbstraction(GH_IFCPropertyAbstraction a) : this((IfcPropertyAbstraction)a.Value) { }
		internal static GH_IFCPropertyAbstraction translate(IfcPropertyAbstraction a)
		{
			switch (a)
			{
				// Properties are handed on instead of wrapped here, so each one gets the wrapper
				// for its most specific type. For example, an IfcPropertySingleValue passes
				// through GH_IFCProperty.translate and GH_IFCSimpleProperty.translate and comes
				// back as a GH_IFCPropertySingleValue, typed as GH_IFCPropertyAbstraction.
				case IfcProperty b:
					return GH_IFCProperty.translate(b);
				default:
					return new GH_IFCPropertyAbstraction(a);
			}
		}

        /// <summary>
        /// Null when Value is unset or does not implement IfcResourceObjectSelect, because the as
        /// operator does not throw.
        /// </summary>
        public IfcResourceObjectSelect ResourceObject { get { return Value as IfcResourceObjectSelect; } }
    }

	public class GH_IFCProperty : GH_IFCPropertyAbstraction
    {
        public GH_IFCProperty() : base() { }
		public GH_IFCProperty(IfcProperty r) : base(r) { }
		public GH_IFCProperty(GH_IFCProperty r) : this((IfcProperty)r.Value) { }
		internal static GH_IFCProperty translate(IfcProperty a)
		{
			switch (a)
			{
				case IfcSimpleProperty b:
					return GH_IFCSimpleProperty.translate(b);
				// Complex properties stop at this level with their own wrapper; only simple
				// properties go down one more level.
				case IfcComplexProperty c:
					return new GH_IFCComplexProperty(c);
				default:
					return new GH_IFCProperty(a);
			}
		}
    }

	public class GH_IFCSimpleProperty : GH_IFCProperty
    {
        public GH_IFCSimpleProperty() : base() { }
		internal GH_IFCSimpleProperty(IfcSimpleProperty a) : base(a) { }
		internal GH_IFCSimpleProperty(GH_IFCSimpleProperty a) : this((IfcSimpleProperty)a.Value) { }
		internal static GH_IFCSimpleProperty translate(IfcSimpleProperty a)
		{
			// Each of the four listed value kinds gets its own wrapper; a simple property of any
			// other type falls back to GH_IFCSimpleProperty.
			switch (a)
			{
				case IfcPropertyBoundedValue b:
					return new GH_IFCPropertyBoundedValue(b);
				case IfcPropertySingleValue c:
					return new GH_IFCPropertySingleValue(c);
				case IfcPropertyListValue d:
					return new GH_IFCPropertyListValue(d);
				case IfcPropertyEnumeratedValue e:
					return new GH_IFCPropertyEnumeratedValue(e);
				default:
					return new GH_IFCSimpleProperty(a);
			}
		}
    }

	public class GH_IFCPropertyBoundedValue : GH_IFCSimpleProperty
    {
        public GH_IFCPropertyBoundedValue() : base() { }
		internal GH_IFCPropertyBoundedValue(IfcPropertyBoundedValue a) : base(a) { }
		internal GH_IFCPropertyBoundedValue(GH_IFCPropertyBoundedValue a) : this((IfcPropertyBoundedValue)a.Value) { }
	}

	public class GH_IFCPropertySingleValue : GH_IFCSimpleProperty
    {
        public GH_IFCPropertySingleValue() : base() { }
        public GH_IFCPropertySingleValue(IfcPropertySingleValue r) : base(r) { }
		internal GH_IFCPropertySingleValue(GH_IFCPropertySingleValue a) : this((IfcPropertySingleValue)a.Value) { }
	}

	public class GH_IFCPropertyEnumeratedValue : GH_IFCSimpleProperty
    {
        public GH_IFCPropertyEnumeratedValue() : base() { }
        public GH_IFCPropertyEnumeratedValue(IfcPropertyEnumeratedValue r) : base(r) { }
		internal GH_IFCPropertyEnumeratedValue(GH_IFCPropertyEnumeratedValue a) : this((IfcPropertyEnumeratedValue)a.Value) { }
	}
	
	public class GH_IFCPropertyListValue : GH_IFCSimpleProperty
    {
        public GH_IFCPropertyListValue() : base() { }
        public GH_IFCPropertyListValue(IfcPropertyListValue r) : base(r) { }
		internal GH_IFCPropertyListValue(GH_IFCPropertyListValue a) : this((IfcPropertyListValue)a.Value) { }
	}

	public class GH_IFCComplexProperty : GH_IFCProperty
    {
        public GH_IFCComplexProperty() : base() { }
		internal GH_IFCComplexProperty(IfcComplexProperty a) : base(a) { }
		internal GH_IFCComplexProperty(GH_IFCComplexProperty a) : this((IfcComplexProperty)a.Value) { }
	}

	public class GH_IFCPhysicalQuantity : GH_IFCGEntity
    {
        public GH_IFCPhysicalQuantity() : base() { }
		internal GH_IFCPhysicalQuantity(IfcPhysicalQuantity a) : base(a) { }
		internal GH_IFCPhysicalQuantity(GH_IFCPhysicalQuantity a) : this((IfcPhysicalQuantity)a.Value) { }
		/// <summary>
		/// Quantities follow the same pattern as properties, with IfcPhysicalSimpleQuantity as the
		/// one specialised case. These wrappers derive from GH_IFCGEntity, not GH_IFCEntity.
		/// </summary>
		internal static GH_IFCPhysicalQuantity translate(IfcPhysicalQuantity a)
		{
			switch (a)
			{
				case IfcPhysicalSimpleQuantity b:
					return new GH_IFCPhysicalSimpleQuantity(b);
				default:
					return new GH_IFCPhysicalQuantity(a);
			}
		}
	}

	public class GH_IFCPhysicalSimpleQuantity : GH_IFCPhysicalQuantity
    {
        public GH_IFCPhysicalSimpleQuantity() : base() { }
		internal GH_IFCPhysicalSimpleQuantity(IfcPhysicalSimpleQuantity a) : base(a) { }
		internal GH_IFCPhysicalSimpleQuantity(GH_IFCPhysicalSimpleQuantity a) : this((IfcPhysicalSimpleQuantity)a.Value) { }
	}
}
