/*
 * Wraps each of these IFC enumerations in a Grasshopper goo type, so a single enum value can pass
 * through component wires and be stored in a definition. Every enum wrapper adds only two
 * constructors to GH_IFCEnum<T>: a parameterless one that fixes the starting value, and one that
 * takes any value directly. Naming, display, duplication and the reading and writing of the stored
 * chunk all come from the base class. GH_IFCCoveringType is the exception: it wraps an IFC entity
 * rather than an enum and follows the entity wrapper pattern of the other files.
 */
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// The stored chunk name and TypeName come from typeof(T).Name in the base, here
    /// "IfcActionSourceTypeEnum". Renaming this class therefore leaves saved files readable, while
    /// renaming the enum type would not.
    /// </summary>
    public class GH_IFCActionSourceTypeEnum : GH_IFCEnum<IfcActionSourceTypeEnum>
    {
        /// <summary>
        /// The value set here is what a wrapper keeps when Read finds no chunk of its name, so
        /// NOTDEFINED is the fallback for this wrapper and for most of the wrappers below.
        /// </summary>
        public GH_IFCActionSourceTypeEnum() : base(IfcActionSourceTypeEnum.NOTDEFINED) { }
        /// <summary>
        /// The value is taken as given, with no range check. An integer cast to the enum outside
        /// its defined names is kept, and Enum.ToString writes it as a number.
        /// </summary>
        public GH_IFCActionSourceTypeEnum(IfcActionSourceTypeEnum v) : base(v) { }
    }
    public class GH_IFCActionTypeEnum : GH_IFCEnum<IfcActionTypeEnum>
    {
        public GH_IFCActionTypeEnum() : base(IfcActionTypeEnum.NOTDEFINED) { }
        public GH_IFCActionTypeEnum(IfcActionTypeEnum v) : base(v) { }
    }
    public class GH_IFCActuatorType : GH_IFCEnum<IfcActuatorTypeEnum>
    {
        public GH_IFCActuatorType() : base(IfcActuatorTypeEnum.NOTDEFINED) { }
        public GH_IFCActuatorType(IfcActuatorTypeEnum v) : base(v) { }
    }
    public class GH_IFCAirTerminalType : GH_IFCEnum<IfcAirTerminalTypeEnum>
    {
        public GH_IFCAirTerminalType() : base(IfcAirTerminalTypeEnum.NOTDEFINED) { }
        public GH_IFCAirTerminalType(IfcAirTerminalTypeEnum v) : base(v) { }
    }
    public class GH_IFCAlarmType : GH_IFCEnum<IfcAlarmTypeEnum>
    {
        public GH_IFCAlarmType() : base(IfcAlarmTypeEnum.NOTDEFINED) { }
        public GH_IFCAlarmType(IfcAlarmTypeEnum v) : base(v) { }
    }
    public class GH_IFCBeamTypeEnum : GH_IFCEnum<IfcBeamTypeEnum>
    {
        public GH_IFCBeamTypeEnum() : base(IfcBeamTypeEnum.NOTDEFINED) { }
        public GH_IFCBeamTypeEnum(IfcBeamTypeEnum v) : base(v) { }
    }
    public class GH_IfcBSplineSurfaceForm : GH_IFCEnum<IfcBSplineSurfaceForm>
    {
        /// <summary>
        /// This enum starts at UNSPECIFIED instead of NOTDEFINED, so an unset or unread wrapper of
        /// this type shows a different name from the element type enums.
        /// </summary>
        public GH_IfcBSplineSurfaceForm() : base(IfcBSplineSurfaceForm.UNSPECIFIED) { }
        public GH_IfcBSplineSurfaceForm(IfcBSplineSurfaceForm v) : base(v) { }
    }
    public class GH_IFCBuildingElementPartType : GH_IFCEnum<IfcBuildingElementPartTypeEnum>
    {
        public GH_IFCBuildingElementPartType() : base(IfcBuildingElementPartTypeEnum.NOTDEFINED) { }
        public GH_IFCBuildingElementPartType(IfcBuildingElementPartTypeEnum v) : base(v) { }
    }
    public class GH_IFCBuildingElementProxyType : GH_IFCEnum<IfcBuildingElementProxyTypeEnum>
    {
        public GH_IFCBuildingElementProxyType() : base(IfcBuildingElementProxyTypeEnum.NOTDEFINED) { }
        public GH_IFCBuildingElementProxyType(IfcBuildingElementProxyTypeEnum v) : base(v) { }
    }
    public class GH_IFCCardinalPointReference : GH_IFCEnum<IfcCardinalPointReference>
    {
        /// <summary>
        /// Defaults to MID, one of the named reference points, so a wrapper that is never set still
        /// carries a usable cardinal point.
        /// </summary>
        public GH_IFCCardinalPointReference() : base(IfcCardinalPointReference.MID) { }
        public GH_IFCCardinalPointReference(IfcCardinalPointReference v) : base(v) { }
    }
    public class GH_IFCColumnTypeEnum : GH_IFCEnum<IfcColumnTypeEnum>
    {
        /// <summary>
        /// Defaults to COLUMN rather than NOTDEFINED. The door type, element composition and
        /// geometric projection wrappers below likewise start at DOOR, ELEMENT and MODEL_VIEW.
        /// </summary>
        public GH_IFCColumnTypeEnum() : base(IfcColumnTypeEnum.COLUMN) { }
        public GH_IFCColumnTypeEnum(IfcColumnTypeEnum v) : base(v) { }
    }
    public class GH_IFCControllerType : GH_IFCEnum<IfcControllerTypeEnum>
    {
        public GH_IFCControllerType() : base(IfcControllerTypeEnum.NOTDEFINED) { }
        public GH_IFCControllerType(IfcControllerTypeEnum v) : base(v) { }
    }
    /// <summary>
    /// Wraps an IfcCoveringType entity through GH_IFCBuildingElementType rather than GH_IFCEnum, so
    /// it takes the entity base's behaviour instead of the enum chunk handling.
    /// </summary>
    public class GH_IFCCoveringType : GH_IFCBuildingElementType
    {
        public GH_IFCCoveringType() : base() { }
        internal GH_IFCCoveringType(IfcCoveringType a) : base(a) { }
        /// <summary>
        /// The copy constructor hard-casts the other wrapper's Value, so a Value that is not an
        /// IfcCoveringType throws InvalidCastException.
        /// </summary>
        internal GH_IFCCoveringType(GH_IFCCoveringType a) : this((IfcCoveringType)a.Value) { }
    }
    public class GH_IFCCoveringTypeEnum : GH_IFCEnum<IfcCoveringTypeEnum>
    {
        public GH_IFCCoveringTypeEnum() : base(IfcCoveringTypeEnum.NOTDEFINED) { }
        public GH_IFCCoveringTypeEnum(IfcCoveringTypeEnum v) : base(v) { }
    }
    public class GH_IFCDistributionSystemEnum : GH_IFCEnum<IfcDistributionSystemEnum>
    {
        public GH_IFCDistributionSystemEnum() : base(IfcDistributionSystemEnum.NOTDEFINED) { }
        public GH_IFCDistributionSystemEnum(IfcDistributionSystemEnum v) : base(v) { }
    }
    public class GH_IFCDoorTypeEnum : GH_IFCEnum<IfcDoorTypeEnum>
    {
        public GH_IFCDoorTypeEnum() : base(IfcDoorTypeEnum.DOOR) { }
        public GH_IFCDoorTypeEnum(IfcDoorTypeEnum v) : base(v) { }
    }
    public class GH_IFCDoorTypeOperation : GH_IFCEnum<IfcDoorTypeOperationEnum>
    {
        public GH_IFCDoorTypeOperation() : base(IfcDoorTypeOperationEnum.NOTDEFINED) { }
        public GH_IFCDoorTypeOperation(IfcDoorTypeOperationEnum v) : base(v) { }
    }
    public class GH_IFCDuctFittingType : GH_IFCEnum<IfcDuctFittingTypeEnum>
    {
        public GH_IFCDuctFittingType() : base(IfcDuctFittingTypeEnum.NOTDEFINED) { }
        public GH_IFCDuctFittingType(IfcDuctFittingTypeEnum v) : base(v) { }
    }
    public class GH_IFCDuctSegmentTypeEnum : GH_IFCEnum<IfcDuctSegmentTypeEnum>
    {
        public GH_IFCDuctSegmentTypeEnum() : base(IfcDuctSegmentTypeEnum.NOTDEFINED) { }
        public GH_IFCDuctSegmentTypeEnum(IfcDuctSegmentTypeEnum v) : base(v) { }
    }
    public class GH_IFCElectricApplianceType : GH_IFCEnum<IfcElectricApplianceTypeEnum>
    {
        public GH_IFCElectricApplianceType() : base(IfcElectricApplianceTypeEnum.NOTDEFINED) { }
        public GH_IFCElectricApplianceType(IfcElectricApplianceTypeEnum v) : base(v) { }
    }
    public class GH_IFCElectricHeaterType : GH_IFCEnum<IfcElectricHeaterTypeEnum>
    {
        public GH_IFCElectricHeaterType() : base(IfcElectricHeaterTypeEnum.NOTDEFINED) { }
        public GH_IFCElectricHeaterType(IfcElectricHeaterTypeEnum v) : base(v) { }
    }
    public class GH_IFCElementCompositionEnum : GH_IFCEnum<IfcElementCompositionEnum>
    {
        public GH_IFCElementCompositionEnum() : base(IfcElementCompositionEnum.ELEMENT) { }
        public GH_IFCElementCompositionEnum(IfcElementCompositionEnum v) : base(v) { }
    }
    public class GH_IFCFireSuppressionTerminalType : GH_IFCEnum<IfcFireSuppressionTerminalTypeEnum>
    {
        public GH_IFCFireSuppressionTerminalType() : base(IfcFireSuppressionTerminalTypeEnum.NOTDEFINED) { }
        public GH_IFCFireSuppressionTerminalType(IfcFireSuppressionTerminalTypeEnum v) : base(v) { }
    }
    public class GH_IFCFlowInstrumentType : GH_IFCEnum<IfcFlowInstrumentTypeEnum>
    {
        public GH_IFCFlowInstrumentType() : base(IfcFlowInstrumentTypeEnum.NOTDEFINED) { }
        public GH_IFCFlowInstrumentType(IfcFlowInstrumentTypeEnum v) : base(v) { }
    }
    public class GH_IFCFootingType : GH_IFCEnum<IfcFootingTypeEnum>
    {
        public GH_IFCFootingType() : base(IfcFootingTypeEnum.NOTDEFINED) { }
        public GH_IFCFootingType(IfcFootingTypeEnum v) : base(v) { }
    }
    public class GH_IFCFurnitureType : GH_IFCEnum<IfcFurnitureTypeEnum>
    {
        public GH_IFCFurnitureType() : base(IfcFurnitureTypeEnum.NOTDEFINED) { }
        public GH_IFCFurnitureType(IfcFurnitureTypeEnum v) : base(v) { }
    }
    public class GH_IFCGasTerminalType : GH_IFCEnum<IfcGasTerminalTypeEnum>
    {
        public GH_IFCGasTerminalType() : base(IfcGasTerminalTypeEnum.NOTDEFINED) { }
        public GH_IFCGasTerminalType(IfcGasTerminalTypeEnum v) : base(v) { }
    }
    public class GH_IFCGeographicElementType : GH_IFCEnum<IfcGeographicElementTypeEnum>
    {
        public GH_IFCGeographicElementType() : base(IfcGeographicElementTypeEnum.NOTDEFINED) { }
        public GH_IFCGeographicElementType(IfcGeographicElementTypeEnum v) : base(v) { }
    }
    public class GH_IFCGeometricProjection : GH_IFCEnum<IfcGeometricProjectionEnum>
    {
        public GH_IFCGeometricProjection() : base(IfcGeometricProjectionEnum.MODEL_VIEW) { }
        public GH_IFCGeometricProjection(IfcGeometricProjectionEnum v) : base(v) { }
    }
}
