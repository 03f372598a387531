/*
 * Wraps an IfcSystem as a Grasshopper group that also serves as a spatial reference select;
 * Convert picks the wrapper that fits the system's type.
 */
namespace ZenviNia.GH.IFC
{
    public class GH_IFCSystem : GH_IFCGroup, IGH_IFCSpatialReferenceSelect
    {
        public GH_IFCSystem() { }
        internal GH_IFCSystem(Ifc.IfcSystem a) : base(a) { }
        internal GH_IFCSystem(GH_IFCSystem a) : this((Ifc.IfcSystem)a.Value) { }
        internal static GH_IFCSystem Convert(Ifc.IfcSystem a)
        {
            // An IfcDistributionSystem gets its own wrapper. Every other system, including null,
            // which matches no type pattern, reaches default and becomes a plain GH_IFCSystem.
            switch (a)
            {
                case Ifc.IfcDistributionSystem b: return new GH_IFCDistributionSystem(b);
                default: return new GH_IFCSystem(a);
            }
        }
        /// <summary>
        /// Null when the wrapped system is not an IfcSpatialReferenceSelect.
        /// </summary>
        public Ifc.IfcSpatialReferenceSelect IfcSpatialReferenceSelect => this.Value as Ifc.IfcSpatialReferenceSelect;
    }
}
