/*
 * Wraps IFC subtraction features and openings as Grasshopper goo, with the opening wrapper
 * deriving from the feature wrapper just as the entities do. The copy constructors rewrap the
 * other wrapper's Value cast to their entity type.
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
    public class GH_IFCFeatureElementSubtraction : GH_IFCElement
    {
        public GH_IFCFeatureElementSubtraction() : base() { }
        internal GH_IFCFeatureElementSubtraction(IfcFeatureElementSubtraction a) : base(a) { }
        internal GH_IFCFeatureElementSubtraction(GH_IFCFeatureElementSubtraction a) : this((IfcFeatureElementSubtraction)a.Value) { }
        /// <summary>
        /// Openings get a GH_IFCOpeningElement. Every other subtraction feature, and a null entity,
        /// gets the general wrapper.
        /// </summary>
        internal static GH_IFCFeatureElementSubtraction FromFeatureElementSubtraction(IfcFeatureElementSubtraction a)
        {
            IfcOpeningElement f = a as IfcOpeningElement;
            if (f != null)
                return new GH_IFCOpeningElement(f);
            return new GH_IFCFeatureElementSubtraction(a);
        }
    }
    public class GH_IFCOpeningElement : GH_IFCFeatureElementSubtraction
    {
        public GH_IFCOpeningElement() : base() { }
        internal GH_IFCOpeningElement(IfcOpeningElement a) : base(a) { }
        internal GH_IFCOpeningElement(GH_IFCOpeningElement a) : this((IfcOpeningElement)a.Value) { }   
    }
}
#endregion
