/*
 * Wraps IFC property definitions as Grasshopper goo that can also serve as a definition select,
 * with door lining and door panel properties under it. FromPropertyDefinition sends property set
 * and template definitions to their own translate methods and wraps anything else directly.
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
    public class GH_IFCPropertyDefinition : GH_IFCRoot, GH_IFCDefinitionSelect
    {
        public GH_IFCPropertyDefinition() : base() { }
        internal GH_IFCPropertyDefinition(IfcPropertyDefinition a) : base(a) { }
        internal GH_IFCPropertyDefinition(GH_IFCPropertyDefinition a) : this((IfcPropertyDefinition)a.Value) { }
        /// <summary>
        /// Property sets are tested before templates. A definition that matches neither, or null,
        /// gets the general wrapper.
        /// </summary>
        internal static GH_IFCPropertyDefinition FromPropertyDefinition(IfcPropertyDefinition a)
        {
            IfcPropertySetDefinition p = a as IfcPropertySetDefinition;
            if (p != null)
                return GH_IFCPropertySetDefinition.translate(p);
            IfcPropertyTemplateDefinition t = a as IfcPropertyTemplateDefinition;
            if (t != null)
                return GH_IFCPropertyTemplateDefinition.translate(t);
            return new GH_IFCPropertyDefinition(a);
        }
        /// <summary>
        /// This explicit interface member can be reached only through a GH_IFCDefinitionSelect
        /// reference. It yields null when Value does not implement IfcDefinitionSelect.
        /// </summary>
        IfcDefinitionSelect GH_IFCDefinitionSelect.IfcDefinitionSelect { get { return Value as IfcDefinitionSelect; } }
    }
    public class GH_IFCDoorLiningProperties : GH_IFCPropertyDefinition
    {
        public GH_IFCDoorLiningProperties() : base() { }
        internal GH_IFCDoorLiningProperties(IfcDoorLiningProperties a) : base(a) { }
        internal GH_IFCDoorLiningProperties(GH_IFCDoorLiningProperties a) : this((IfcDoorLiningProperties)a.Value) { }
    }
    public class GH_IFCDoorPanelProperties : GH_IFCPropertyDefinition
    {
        public GH_IFCDoorPanelProperties() : base() { }
        internal GH_IFCDoorPanelProperties(IfcDoorPanelProperties a) : base(a) { }
        internal GH_IFCDoorPanelProperties(GH_IFCDoorPanelProperties a) : this((IfcDoorPanelProperties)a.Value) { }
    }
}
#endregion
