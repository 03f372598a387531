/*
 * Element-level Grasshopper wrappers: GH_IFCElement.Convert routes an IfcElement to the wrapper
 * for its category, and GH_IFCElemParams carries an ElementParams value as Grasshopper goo.
 */
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCElement : GH_IFCProduct
    {
        public GH_IFCElement() { }
        /// <summary>
        /// Calls the base constructor directly with the recast value instead of chaining to the
        /// IfcElement constructor.
        /// </summary>
        internal GH_IFCElement(GH_IFCElement a) : base((Ifc.IfcElement)a.Value) { }
        internal GH_IFCElement(Ifc.IfcElement a) : base(a) { }
        /// <summary>
        /// The host flag the hosting components (openings, doors, windows) clear on the elements they used.
        /// </summary>
        internal bool Used = false;


        /// <summary>
        /// Built elements go on to GH_IFCBuildingElement.Convert for a second level of dispatch,
        /// and distribution and feature-subtraction elements use their own factories. Anything
        /// else, including null, becomes a plain GH_IFCElement.
        /// </summary>
        internal static GH_IFCElement Convert(Ifc.IfcElement a)
        {
            switch (a)
            {
                case Ifc.IfcBuiltElement b: return GH_IFCBuildingElement.Convert(b);
                case Ifc.IfcDistributionElement c: return GH_IFCDistributionElement.FromDistributionElement(c);
                case Ifc.IfcFeatureElementSubtraction d: return GH_IFCFeatureElementSubtraction.FromFeatureElementSubtraction(d);
                default: return new GH_IFCElement(a);
            }
        }
    }

    /// <summary>
    /// Grasshopper ElementParams type
    /// </summary>
    public class GH_IFCElemParams : GH_Goo<Ifc.ElementParams>
    {
        /// <summary>
        /// A default instance starts with a new ElementParams rather than an empty value.
        /// </summary>
        public GH_IFCElemParams() : base(new Ifc.ElementParams()) { }
        internal GH_IFCElemParams(GH_IFCElemParams a) : base(a.Value) { }
        internal GH_IFCElemParams(Ifc.ElementParams a) : base(a) { }
        /// <summary>
        /// Refuses every conversion, so values enter only through the constructors.
        /// </summary>
        public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCElemParams(this);
        }        
        public override bool IsValid => true;
        public override string TypeDescription => "Revit Element Params";
        public override string TypeName => "ElemParams";
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
        /// <summary>
        /// Falls back to the type name when no value is held.
        /// </summary>
        public override string ToString() => Value == null ? "ElemParams" : Value.ToString();
    }
    
}
