/*
 * Defines Grasshopper goo wrappers that present IFC entities as Revit-oriented data, each
 * subclassing the matching IFC wrapper and keeping the IFC entity as its Value. Most follow one
 * pattern: an empty constructor, a constructor taking the entity, and a copy constructor that
 * wraps the source's Value again after an explicit cast. A few carry state of their own, namely a
 * framing void flag, door and window assembly sizes and an end taper profile. The material and
 * material layer wrappers also accept casts from the general IFC wrappers or from the raw
 * entities.
 */
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Grasshopper.Kernel;
using System.Windows.Forms;

namespace ZenviNia.GH.Revit
{
    public class GH_RvtBuildingStorey : GH_IFCBuildingStorey
    {
        public GH_RvtBuildingStorey() : base() { }
        internal GH_RvtBuildingStorey(IfcBuildingStorey ife) : base(ife) { }
        /// <summary>
        /// Unlike the others, this copy passes the wrapper itself to the base copy constructor, and
        /// among the types here it is the only one that overrides Duplicate.
        /// </summary>
        internal GH_RvtBuildingStorey(GH_RvtBuildingStorey ifc) : base(ifc) {}
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() { return new GH_RvtBuildingStorey(this); }
    }
    public class GH_RvtMaterial : GH_IFCMaterial
    {
        public GH_RvtMaterial() : base() { }
        internal GH_RvtMaterial(IfcMaterial ifc) : base(ifc) { }
        /// <summary>
        /// The explicit cast throws InvalidCastException if the source's Value is not an
        /// IfcMaterial.
        /// </summary>
        internal GH_RvtMaterial(GH_IFCMaterial ifc) : this((IfcMaterial)ifc.Value) { }
        /// <summary>
        /// An IFC material (as the IFC Material component gives it, or the IfcMaterial itself) is
        /// taken as the Revit material it wraps.
        /// </summary>
        public override bool CastFrom(object source)
        {
            // A GH_IFCMaterial holding an IfcMaterial gives that material. A GH_IFCMaterial whose
            // Value is anything else falls through to source as IfcMaterial, which is null for a
            // wrapper, so the cast returns false. Any other object succeeds only if it is itself
            // an IfcMaterial.
            IfcMaterial material = (source as GH_IFCMaterial)?.Value as IfcMaterial ?? source as IfcMaterial;
            if (material == null)
                return false;
            Value = material;
            return true;
        }
    }
    public class GH_RvtMaterialLayer : GH_IFCMaterialLayer
    {
        public GH_RvtMaterialLayer() : base() { }
        internal GH_RvtMaterialLayer(IfcMaterialLayer ife) : base(ife) { }
        internal GH_RvtMaterialLayer(GH_RvtMaterialLayer ifc) : this((IfcMaterialLayer)ifc.Value) { }
        /// <summary>
        /// An IFC material layer (as the IFC Material Layer component gives it, or the
        /// IfcMaterialLayer itself) is taken as the Revit material layer it wraps.
        /// </summary>
        public override bool CastFrom(object source)
        {
            // Same lookup as for materials: a wrapped layer first, then a raw IfcMaterialLayer;
            // anything else, null included, returns false and leaves Value unchanged.
            IfcMaterialLayer layer = (source as GH_IFCMaterialLayer)?.Value as IfcMaterialLayer ?? source as IfcMaterialLayer;
            if (layer == null)
                return false;
            Value = layer;
            return true;
        }
    }
    public class GH_RvtElement : GH_IFCElement
    {
        public GH_RvtElement() : base() { }
        internal GH_RvtElement(IfcElement ifc) : base(ifc) {}
        internal GH_RvtElement(GH_RvtElement ifc) : this((IfcElement)ifc.Value) { }
    }
    public class GH_RvtFraming : GH_RvtElement
    {
        /// <summary>
        /// Starts as true on every instance; the copy constructor below builds from the member
        /// alone, so a copy starts at true again rather than taking the source's value.
        /// </summary>
        internal bool FramingVoid = true;
        public GH_RvtFraming() : base() { }
        internal GH_RvtFraming(IfcMember ifc) : base(ifc) { }
        internal GH_RvtFraming(GH_RvtFraming ifc) : this((IfcMember)ifc.Value) { }
    }
    public class GH_RvtDoorType : GH_IFCBuildingElementType
    {
        /// <summary>
        /// Width and height are kept beside the door type and carried over by the copy constructor;
        /// the empty constructor leaves both at 0.
        /// </summary>
        internal double mAssemblyWidth, mAssemblyHeight;
        public GH_RvtDoorType() : base() { }
        internal GH_RvtDoorType(IfcDoorType ifc, double aw, double ah) : base(ifc) {mAssemblyWidth = aw;  mAssemblyHeight = ah; }
        internal GH_RvtDoorType(GH_RvtDoorType ifc) : this((IfcDoorType)ifc.Value, ifc.mAssemblyWidth, ifc.mAssemblyHeight) { }
    }
    public class GH_RvtSlabType : GH_IFCBuildingElementType
    {
        public GH_RvtSlabType() : base() { }
        internal GH_RvtSlabType(IfcSlabType ifc) : base(ifc) { }
        internal GH_RvtSlabType(GH_RvtSlabType ifc) : this((IfcSlabType)ifc.Value) { }
    }
    public class GH_RvtWallType : GH_IFCBuildingElementType
    {
        public GH_RvtWallType() : base() { }
        internal GH_RvtWallType(IfcWallType ifc) : base(ifc) { }
        internal GH_RvtWallType(GH_RvtWallType ifc) : this((IfcWallType)ifc.Value) { }
    }
    public class GH_RvtWindowType : GH_IFCBuildingElementType
    {
        /// <summary>
        /// As with the door type, the copy keeps both sizes and the empty constructor leaves them
        /// at 0.
        /// </summary>
        internal double mAssemblyWidth, mAssemblyHeight;
        public GH_RvtWindowType() : base() { }
        internal GH_RvtWindowType(IfcWindowType ifc, double aw, double ah) : base(ifc) {mAssemblyWidth = aw;  mAssemblyHeight = ah; }
        internal GH_RvtWindowType(GH_RvtWindowType ifc) : this((IfcWindowType)ifc.Value, ifc.mAssemblyWidth, ifc.mAssemblyHeight) { }
    }
    public class GH_RvtSlab : GH_IFCSlab
    {
        public GH_RvtSlab() : base() { }
        internal GH_RvtSlab(IfcSlab ifc) : base(ifc) { }
        internal GH_RvtSlab(GH_RvtSlab ifc) : this((IfcSlab)ifc.Value) { }
    }
    public class GH_RvtWall : GH_IFCWall
    {
        public GH_RvtWall() : base() { }
        internal GH_RvtWall(IfcWall ifc) : base(ifc) { }
        internal GH_RvtWall(GH_RvtWall ifc) : this((IfcWall)ifc.Value) { }
    }
    public class GH_RvtProfileDef : GH_IFCProfileDef
    {
        /// <summary>
        /// Stays null unless the two-profile constructor supplies an end profile; being public, it
        /// can also be set after construction.
        /// </summary>
        public IfcProfileDef mEndTaper = null;
        public GH_RvtProfileDef() : base() { }
        internal GH_RvtProfileDef(IfcProfileDef ifc) : base(ifc) { }
        internal GH_RvtProfileDef(IfcProfileDef ifc, IfcProfileDef end) : base(ifc) { mEndTaper = end; }
        /// <summary>
        /// The copy carries over mEndTaper together with the wrapped profile.
        /// </summary>
        internal GH_RvtProfileDef(GH_RvtProfileDef ifc) : this((IfcProfileDef)ifc.Value, ifc.mEndTaper) { }
    }
    public class GH_RvtTypeProduct : GH_IFCTypeProduct
    {
        public GH_RvtTypeProduct() : base() { }
        internal GH_RvtTypeProduct(IfcTypeProduct ifc) : base(ifc) { }
        internal GH_RvtTypeProduct(GH_RvtTypeProduct ifc) : this((IfcTypeProduct)ifc.Value) { }
    }
    /// <summary>
    /// Column, footing, pile, member and plate types derive from GH_RvtTypeProduct, so each of them
    /// is also a GH_RvtTypeProduct and a GH_IFCTypeProduct.
    /// </summary>
    public class GH_RvtColumnType : GH_RvtTypeProduct
    {
        public GH_RvtColumnType() : base() { }
        internal GH_RvtColumnType(IfcColumnType ifc) : base(ifc) { }
        internal GH_RvtColumnType(GH_RvtColumnType ifc) : this((IfcColumnType)ifc.Value) { }
    }
    public class GH_RvtFootingType : GH_RvtTypeProduct
    {
        public GH_RvtFootingType() : base() { }
        internal GH_RvtFootingType(IfcFootingType ifc) : base(ifc) { }
        internal GH_RvtFootingType(GH_RvtFootingType ifc) : this((IfcFootingType)ifc.Value) { }
    }
    public class GH_RvtPileType : GH_RvtTypeProduct
    {
        public GH_RvtPileType() : base() { }
        internal GH_RvtPileType(IfcPileType ifc) : base(ifc) { }
        internal GH_RvtPileType(GH_RvtPileType ifc) : this((IfcPileType)ifc.Value) { }
    }
    public class GH_RvtMemberType : GH_RvtTypeProduct
    {
        public GH_RvtMemberType() : base() { }
        /// <summary>
        /// This entity constructor is public, unlike the internal ones on the sibling types, so
        /// code outside the assembly can build one.
        /// </summary>
        public GH_RvtMemberType(IfcMemberType gh_IfcMemberType) : base(gh_IfcMemberType) { }
        internal GH_RvtMemberType(GH_RvtMemberType ifc) : this((IfcMemberType)ifc.Value) { }
    }
    public class GH_RvtPlateType : GH_RvtTypeProduct
    {
        public GH_RvtPlateType() : base() { }
        internal GH_RvtPlateType(IfcPlateType ifc) : base(ifc) { }
        internal GH_RvtPlateType(GH_RvtPlateType ifc) : this((IfcPlateType)ifc.Value) { }
    }
    public class GH_RvtRepresentationItem : GH_IFCRepresentationItem
    {
        public GH_RvtRepresentationItem() : base() { }
        internal GH_RvtRepresentationItem(IfcRepresentationItem ifc) : base(ifc) { }
        internal GH_RvtRepresentationItem(GH_RvtRepresentationItem ifc) : this((IfcRepresentationItem)ifc.Value) { }
    }
    /// <summary>
    /// The constructors accept any IfcSweptAreaSolid, not only an extrusion.
    /// </summary>
    public class GH_RvtExtrusion : GH_IFCSweptAreaSolid
    {
        public GH_RvtExtrusion() : base() { }
        internal GH_RvtExtrusion(IfcSweptAreaSolid ifc) : base(ifc) { }
        internal GH_RvtExtrusion(GH_RvtExtrusion ifc) : this((IfcSweptAreaSolid)ifc.Value) { }
    }
    public class GH_RvtParameter : GH_IFCPropertySingleValue
    {
        /// <summary>
        /// Name and NickName are compile-time constants, reachable through the type without an
        /// instance.
        /// </summary>
        internal const string Name = "RvtParameter", NickName = "RvtP";
        public GH_RvtParameter() : base() { }
        internal GH_RvtParameter(IfcPropertySingleValue ifc) : base(ifc) { }
        internal GH_RvtParameter(GH_RvtParameter ifc) : this((IfcPropertySingleValue)ifc.Value) { }
    }
    public class GH_RvtEndReleaseCondition : GH_IFCBoundaryNodeCondition
    {
        public GH_RvtEndReleaseCondition() : base() { }
        internal GH_RvtEndReleaseCondition(IfcBoundaryNodeCondition ifc) : base(ifc) { }
        internal GH_RvtEndReleaseCondition(GH_RvtEndReleaseCondition ifc) : this((IfcBoundaryNodeCondition)ifc.Value) { }
    }
}
