/*
 * Wraps IFC property definitions as Grasshopper goo, all derived from GH_IFCPropertyDefinition.
 * Window lining and panel properties sit directly under it. Property sets and element quantities
 * sit under GH_IFCPropertySetDefinition, and property set templates under
 * GH_IFCPropertyTemplateDefinition. The two static translate methods choose the most specific
 * wrapper for an object's runtime type and fall back to the general wrapper otherwise. Copy
 * constructors cast the other wrapper's Value back to the IFC type and rewrap it.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCWindowLiningProperties : GH_IFCPropertyDefinition
    {
		public GH_IFCWindowLiningProperties() : base() { }
		internal GH_IFCWindowLiningProperties(IfcWindowLiningProperties a) : base(a) { }
		internal GH_IFCWindowLiningProperties(GH_IFCWindowLiningProperties a) : this((IfcWindowLiningProperties)a.Value) { }
	}

	public class GH_IFCWindowPanelProperties : GH_IFCPropertyDefinition
	{
		public GH_IFCWindowPanelProperties() : base() { }
		internal GH_IFCWindowPanelProperties(IfcWindowPanelProperties a) : base(a) { }
		internal GH_IFCWindowPanelProperties(GH_IFCWindowPanelProperties a) : this((IfcWindowPanelProperties)a.Value) { }
	}


	public class GH_IFCPropertySetDefinition : GH_IFCPropertyDefinition
    {
        public GH_IFCPropertySetDefinition() : base() { }
		internal GH_IFCPropertySetDefinition(IfcPropertySetDefinition a) : base(a) { }
		internal GH_IFCPropertySetDefinition(GH_IFCPropertySetDefinition a) : this((IfcPropertySetDefinition)a.Value) { }
		internal static GH_IFCPropertySetDefinition translate(IfcPropertySetDefinition a)
		{
			// IfcPropertySet and IfcElementQuantity get their own wrappers. Any other set
			// definition, and a null argument (which matches no type pattern), comes back as a
			// plain GH_IFCPropertySetDefinition. Window lining and panel wrappers are not produced
			// here.
			switch (a)
			{
				case IfcPropertySet b:
					return new GH_IFCPropertySet(b);
				case IfcElementQuantity c:
					return new GH_IFCElementQuantity(c);
				default:
					return new GH_IFCPropertySetDefinition(a);
			}
		}
    }

	public class GH_IFCPropertySet : GH_IFCPropertySetDefinition
    {
        public GH_IFCPropertySet() : base() { }
		public GH_IFCPropertySet(IfcPropertySet r) : base(r) { }
		internal GH_IFCPropertySet(GH_IFCPropertySet a) :this((IfcPropertySet)a.Value) { }
        public override string ToString()
        {
            string rc = base.ToString();
            // Uses the base text when there is any, and builds a name-based label only when it is
            // null or empty; for example, a set named Walls then reads "Property Set: Walls".
            if(string.IsNullOrEmpty(rc))
                rc = "Property Set: " + (Value as IfcPropertySet).Name;
            return rc;
        }
    }

	public class GH_IFCElementQuantity : GH_IFCPropertySetDefinition
	{
		public GH_IFCElementQuantity() : base() { }
		internal GH_IFCElementQuantity(IfcElementQuantity a) : base(a) { }
		internal GH_IFCElementQuantity(GH_IFCElementQuantity a) : this((IfcElementQuantity)a.Value) { }
	}


	public class GH_IFCPropertyTemplateDefinition : GH_IFCPropertyDefinition
    {
        public GH_IFCPropertyTemplateDefinition() : base() { }
		internal GH_IFCPropertyTemplateDefinition(IfcPropertyTemplateDefinition a) : base(a) { }
		internal GH_IFCPropertyTemplateDefinition(GH_IFCPropertyTemplateDefinition a) : this((IfcPropertyTemplateDefinition)a.Value) { }
		internal static GH_IFCPropertyTemplateDefinition translate(IfcPropertyTemplateDefinition a)
		{
			// Only IfcPropertySetTemplate is specialised; every other template definition gets the
			// general wrapper.
			switch (a)
			{
				case IfcPropertySetTemplate b:
					return new GH_IFCPropertySetTemplate(b);
				default:
					return new GH_IFCPropertyTemplateDefinition(a);
			}
		}
	}

	public class GH_IFCPropertySetTemplate : GH_IFCPropertyTemplateDefinition
    {
        public GH_IFCPropertySetTemplate() :base() { }
		internal GH_IFCPropertySetTemplate(IfcPropertySetTemplate a) : base(a) { }
		internal GH_IFCPropertySetTemplate(GH_IFCPropertySetTemplate a) : this((IfcPropertySetTemplate)a.Value) { }
	}
}
