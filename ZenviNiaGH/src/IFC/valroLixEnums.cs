/*
 * Binds IFC enumerations, plus one length unit enumeration, to Grasshopper values through the
 * generic GH_IFCEnum base. Each enum wrapper has a public parameterless constructor that fixes its
 * starting value and a second constructor that wraps a given value. The wrappers differ only in
 * the enum they carry and the member they start with. Most start at NOTDEFINED, but several start
 * at a concrete member, so a new instance of those names a definite kind. GH_IFCRailingType is the
 * exception: it derives from GH_IFCTypeProduct and wraps an IfcRailingType object, not an enum
 * value.
 */
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Serves as the template for every enum wrapper below: the parameterless constructor supplies
    /// the starting value, and the other constructor wraps the caller's value unchanged. To add a
    /// wrapper, copy this pair and change the enum type and the default.
    /// </summary>
    public class GH_IFCInternalOrExternalEnum : GH_IFCEnum<Ifc.IfcInternalOrExternalEnum>
    {
        public GH_IFCInternalOrExternalEnum() : base(Ifc.IfcInternalOrExternalEnum.NOTDEFINED) { }
        public GH_IFCInternalOrExternalEnum(Ifc.IfcInternalOrExternalEnum v) : base(v) { }
    }
    public class GH_IFCLampType : GH_IFCEnum<Ifc.IfcLampTypeEnum>
    {
        public GH_IFCLampType() : base(Ifc.IfcLampTypeEnum.NOTDEFINED) { }
        public GH_IFCLampType(Ifc.IfcLampTypeEnum v) : base(v) { }
    }
    public class GH_IFCLightFixtureType : GH_IFCEnum<Ifc.IfcLightFixtureTypeEnum>
    {
        public GH_IFCLightFixtureType() : base(Ifc.IfcLightFixtureTypeEnum.NOTDEFINED) { }
        public GH_IFCLightFixtureType(Ifc.IfcLightFixtureTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Starts at UNKNOWN, the undecided state of an IFC logical, rather than at true or false.
    /// </summary>
    public class GH_IFCLogical : GH_IFCEnum<Ifc.IfcLogicalEnum>
    {
        public GH_IFCLogical() : base(Ifc.IfcLogicalEnum.UNKNOWN) { }
        public GH_IFCLogical(Ifc.IfcLogicalEnum v) : base(v) { }
    }
    public class GH_IFCMechanicalFastenerTypeEnum : GH_IFCEnum<Ifc.IfcMechanicalFastenerTypeEnum>
    {
        public GH_IFCMechanicalFastenerTypeEnum() : base(Ifc.IfcMechanicalFastenerTypeEnum.NOTDEFINED) { }
        public GH_IFCMechanicalFastenerTypeEnum(Ifc.IfcMechanicalFastenerTypeEnum v) : base(v) { }
    }
    public class GH_IFCMemberTypeEnum : GH_IFCEnum<Ifc.IfcMemberTypeEnum>
    {
        public GH_IFCMemberTypeEnum() : base(Ifc.IfcMemberTypeEnum.NOTDEFINED) { }
        public GH_IFCMemberTypeEnum(Ifc.IfcMemberTypeEnum v) : base(v) { }
    }
    public class GH_IFCOutletType : GH_IFCEnum<Ifc.IfcOutletTypeEnum>
    {
        public GH_IFCOutletType() : base(Ifc.IfcOutletTypeEnum.NOTDEFINED) { }
        public GH_IFCOutletType(Ifc.IfcOutletTypeEnum v) : base(v) { }
    }
    public class GH_IFCPileTypeEnum : GH_IFCEnum<Ifc.IfcPileTypeEnum>
    {
        public GH_IFCPileTypeEnum() : base(Ifc.IfcPileTypeEnum.NOTDEFINED) { }
        public GH_IFCPileTypeEnum(Ifc.IfcPileTypeEnum v) : base(v) { }
    }
    public class GH_IFCPileConstruction : GH_IFCEnum<Ifc.IfcPileConstructionEnum>
    {
        public GH_IFCPileConstruction() : base(Ifc.IfcPileConstructionEnum.NOTDEFINED) { }
        public GH_IFCPileConstruction(Ifc.IfcPileConstructionEnum v) : base(v) { }
    }
    public class GH_IFCPipeFittingTypeEnum : GH_IFCEnum<Ifc.IfcPipeFittingTypeEnum>
    {
        public GH_IFCPipeFittingTypeEnum() : base(Ifc.IfcPipeFittingTypeEnum.NOTDEFINED) { }
        public GH_IFCPipeFittingTypeEnum(Ifc.IfcPipeFittingTypeEnum v) : base(v) { }
    }
    public class GH_IFCPipeSegmentTypeEnum : GH_IFCEnum<Ifc.IfcPipeSegmentTypeEnum>
    {
        public GH_IFCPipeSegmentTypeEnum() : base(Ifc.IfcPipeSegmentTypeEnum.NOTDEFINED) { }
        public GH_IFCPipeSegmentTypeEnum(Ifc.IfcPipeSegmentTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Starts at SHEET rather than NOTDEFINED, so a plate wrapper created without input already
    /// names a specific plate kind.
    /// </summary>
    public class GH_IFCPlateTypeEnum : GH_IFCEnum<Ifc.IfcPlateTypeEnum>
    {
        public GH_IFCPlateTypeEnum() : base(Ifc.IfcPlateTypeEnum.SHEET) { }
        public GH_IFCPlateTypeEnum(Ifc.IfcPlateTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Unlike the classes around it, this wraps a railing type object through GH_IFCTypeProduct.
    /// Its constructors are internal, so only this assembly can create one.
    /// </summary>
    public class GH_IFCRailingType : GH_IFCTypeProduct
    {
        internal GH_IFCRailingType() { }
        internal GH_IFCRailingType(Ifc.IfcRailingType a) : base(a) { }
        /// <summary>
        /// Casts the other wrapper's Value to IfcRailingType before chaining. The source Value must
        /// be an IfcRailingType or null, or the cast throws InvalidCastException.
        /// </summary>
        internal GH_IFCRailingType(GH_IFCRailingType a) : this((Ifc.IfcRailingType)a.Value) { }
    }
    /// <summary>
    /// This enum wrapper is a separate class from GH_IFCRailingType above; it follows the ordinary
    /// enum pattern and starts at NOTDEFINED.
    /// </summary>
    public class GH_IFCRailingTypeEnum : GH_IFCEnum<Ifc.IfcRailingTypeEnum>
    {
        public GH_IFCRailingTypeEnum() : base(Ifc.IfcRailingTypeEnum.NOTDEFINED) { }
        public GH_IFCRailingTypeEnum(Ifc.IfcRailingTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Carries IfcReinforcingBarTypeEnum and starts at MAIN rather than NOTDEFINED.
    /// </summary>
    public class GH_IFCReinforcingBarRole : GH_IFCEnum<Ifc.IfcReinforcingBarTypeEnum>
    {
        public GH_IFCReinforcingBarRole() : base(Ifc.IfcReinforcingBarTypeEnum.MAIN) { }
        public GH_IFCReinforcingBarRole(Ifc.IfcReinforcingBarTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Starts at TEXTURED rather than NOTDEFINED.
    /// </summary>
    public class GH_IFCReinforcingBarSurface : GH_IFCEnum<Ifc.IfcReinforcingBarSurfaceEnum>
    {
        public GH_IFCReinforcingBarSurface() : base(Ifc.IfcReinforcingBarSurfaceEnum.TEXTURED) { }
        public GH_IFCReinforcingBarSurface(Ifc.IfcReinforcingBarSurfaceEnum v) : base(v) { }
    }
    public class GH_IFCRoofTypeEnum : GH_IFCEnum<Ifc.IfcRoofTypeEnum>
    {
        public GH_IFCRoofTypeEnum() : base(Ifc.IfcRoofTypeEnum.NOTDEFINED) { }
        public GH_IFCRoofTypeEnum(Ifc.IfcRoofTypeEnum v) : base(v) { }
    }
    public class GH_IFCSanitaryTerminalType : GH_IFCEnum<Ifc.IfcSanitaryTerminalTypeEnum>
    {
        public GH_IFCSanitaryTerminalType() : base(Ifc.IfcSanitaryTerminalTypeEnum.NOTDEFINED) { }
        public GH_IFCSanitaryTerminalType(Ifc.IfcSanitaryTerminalTypeEnum v) : base(v) { }
    }
    public class GH_IFCSensorType : GH_IFCEnum<Ifc.IfcSensorTypeEnum>
    {
        public GH_IFCSensorType() : base(Ifc.IfcSensorTypeEnum.NOTDEFINED) { }
        public GH_IFCSensorType(Ifc.IfcSensorTypeEnum v) : base(v) { }
    }
    public class GH_IFCShadingDeviceType : GH_IFCEnum<Ifc.IfcShadingDeviceTypeEnum>
    {
        public GH_IFCShadingDeviceType() : base(Ifc.IfcShadingDeviceTypeEnum.NOTDEFINED) { }
        public GH_IFCShadingDeviceType(Ifc.IfcShadingDeviceTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Starts at FLOOR, so an unset slab wrapper still names a concrete slab kind.
    /// </summary>
    public class GH_IFCSlabTypeEnum : GH_IFCEnum<Ifc.IfcSlabTypeEnum>
    {
        public GH_IFCSlabTypeEnum() : base(Ifc.IfcSlabTypeEnum.FLOOR) { }
        public GH_IFCSlabTypeEnum(Ifc.IfcSlabTypeEnum v) : base(v) { }
    }
    public class GH_IFCSpaceTypeEnum : GH_IFCEnum<Ifc.IfcSpaceTypeEnum>
    {
        public GH_IFCSpaceTypeEnum() : base(Ifc.IfcSpaceTypeEnum.NOTDEFINED) { }
        public GH_IFCSpaceTypeEnum(Ifc.IfcSpaceTypeEnum v) : base(v) { }
    }
    public class GH_IFCStackTerminalType : GH_IFCEnum<Ifc.IfcStackTerminalTypeEnum>
    {
        public GH_IFCStackTerminalType() : base(Ifc.IfcStackTerminalTypeEnum.NOTDEFINED) { }
        public GH_IFCStackTerminalType(Ifc.IfcStackTerminalTypeEnum v) : base(v) { }
    }
    public class GH_IFCStairFlightType : GH_IFCEnum<Ifc.IfcStairFlightTypeEnum>
    {
        public GH_IFCStairFlightType() : base(Ifc.IfcStairFlightTypeEnum.NOTDEFINED) { }
        public GH_IFCStairFlightType(Ifc.IfcStairFlightTypeEnum v) : base(v) { }
    }
    public class GH_IFCStairType : GH_IFCEnum<Ifc.IfcStairTypeEnum>
    {
        public GH_IFCStairType() : base(Ifc.IfcStairTypeEnum.NOTDEFINED) { }
        public GH_IFCStairType(Ifc.IfcStairTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Carries Ifc.PEnum_Status and starts at NOTKNOWN.
    /// </summary>
    public class GH_IFCStatusEnum : GH_IFCEnum<Ifc.PEnum_Status>
    {
        public GH_IFCStatusEnum() : base(Ifc.PEnum_Status.NOTKNOWN) { }
        public GH_IFCStatusEnum(Ifc.PEnum_Status v) : base(v) { }
    }
    /// <summary>
    /// This class and the next are spelled with the prefix GH_Ifc instead of GH_IFC. C# names are
    /// case sensitive, so any reference must match this exact spelling.
    /// </summary>
    public class GH_IfcStructuralCurveMemberTypeEnum : GH_IFCEnum<Ifc.IfcStructuralCurveMemberTypeEnum>
    {
        public GH_IfcStructuralCurveMemberTypeEnum() : base(Ifc.IfcStructuralCurveMemberTypeEnum.NOTDEFINED) { }
        public GH_IfcStructuralCurveMemberTypeEnum(Ifc.IfcStructuralCurveMemberTypeEnum v) : base(v) { }
    }
    public class GH_IfcStructuralSurfaceMemberTypeEnum : GH_IFCEnum<Ifc.IfcStructuralSurfaceMemberTypeEnum>
    {
        /// <summary>
        /// Starts at SHELL rather than NOTDEFINED.
        /// </summary>
        public GH_IfcStructuralSurfaceMemberTypeEnum() : base(Ifc.IfcStructuralSurfaceMemberTypeEnum.SHELL) { }
        public GH_IfcStructuralSurfaceMemberTypeEnum(Ifc.IfcStructuralSurfaceMemberTypeEnum v) : base(v) { }
    }
    public class GH_IFCTendonType : GH_IFCEnum<Ifc.IfcTendonTypeEnum>
    {
        public GH_IFCTendonType() : base(Ifc.IfcTendonTypeEnum.NOTDEFINED) { }
        public GH_IFCTendonType(Ifc.IfcTendonTypeEnum v) : base(v) { }
    }
    public class GH_IFCTransportElementType : GH_IFCEnum<Ifc.IfcTransportElementTypeEnum>
    {
        public GH_IFCTransportElementType() : base(Ifc.IfcTransportElementTypeEnum.NOTDEFINED) { }
        public GH_IFCTransportElementType(Ifc.IfcTransportElementTypeEnum v) : base(v) { }
    }
    public class GH_IFCWallTypeEnum : GH_IFCEnum<Ifc.IfcWallTypeEnum>
    {
        public GH_IFCWallTypeEnum() : base(Ifc.IfcWallTypeEnum.NOTDEFINED) { }
        public GH_IFCWallTypeEnum(Ifc.IfcWallTypeEnum v) : base(v) { }
    }
    public class GH_IFCWasteTerminalType : GH_IFCEnum<Ifc.IfcWasteTerminalTypeEnum>
    {
        public GH_IFCWasteTerminalType() : base(Ifc.IfcWasteTerminalTypeEnum.NOTDEFINED) { }
        public GH_IFCWasteTerminalType(Ifc.IfcWasteTerminalTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Starts at FIXEDCASEMENT, and the position wrapper below starts at MIDDLE, so both window
    /// panel wrappers begin with concrete values.
    /// </summary>
    public class GH_IFCWindowPanelOperation : GH_IFCEnum<Ifc.IfcWindowPanelOperationEnum>
    {
        public GH_IFCWindowPanelOperation() : base(Ifc.IfcWindowPanelOperationEnum.FIXEDCASEMENT) { }
        public GH_IFCWindowPanelOperation(Ifc.IfcWindowPanelOperationEnum v) : base(v) { }
    }
    public class GH_IFCWindowPanelPosition : GH_IFCEnum<Ifc.IfcWindowPanelPositionEnum>
    {
        public GH_IFCWindowPanelPosition() : base(Ifc.IfcWindowPanelPositionEnum.MIDDLE) { }
        public GH_IFCWindowPanelPosition(Ifc.IfcWindowPanelPositionEnum v) : base(v) { }
    }
    public class GH_IFCWindowTypeEnum : GH_IFCEnum<Ifc.IfcWindowTypeEnum>
    {
        /// <summary>
        /// Starts at WINDOW rather than NOTDEFINED, while the partitioning wrapper below does start
        /// at NOTDEFINED.
        /// </summary>
        public GH_IFCWindowTypeEnum() : base(Ifc.IfcWindowTypeEnum.WINDOW) { }
        public GH_IFCWindowTypeEnum(Ifc.IfcWindowTypeEnum v) : base(v) { }
    }
    public class GH_IFCWindowTypePartitioning : GH_IFCEnum<Ifc.IfcWindowTypePartitioningEnum>
    {
        public GH_IFCWindowTypePartitioning() : base(Ifc.IfcWindowTypePartitioningEnum.NOTDEFINED) { }
        public GH_IFCWindowTypePartitioning(Ifc.IfcWindowTypePartitioningEnum v) : base(v) { }
    }
    /// <summary>
    /// Reuses GH_IFCEnum for Units.Length, which is not an Ifc type, and starts at Units.Length.m.
    /// </summary>
    public class GH_GGLengthEnum : GH_IFCEnum<Units.Length>
    {
        public GH_GGLengthEnum() : base(Units.Length.m) { }
        public GH_GGLengthEnum(Units.Length v) : base(v) { }
    }
}
