/*
 * Defines the Grasshopper parameter types for IFC beams, columns, slabs and walls, and for the
 * enumerations that the IFC creation components offer as choices. The four element parameters
 * derive from GH_PersistentParam. Each one registers in the tab and panel taken from
 * ggBuildingElementsTab and is hidden from the ribbon. When the user sets values from the context
 * menu, the multiple-value prompt accepts and the single-value prompt cancels. Each remaining
 * class binds ggEnumParam to one enum and adds only a component GUID. Grasshopper uses that GUID
 * to recognise the parameter type in saved definitions, so each GUID must stay unique and
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Persistent parameter for GH_IFCBeam values, so values set on it directly are stored with the
    /// document rather than only flowing in through wires.
    /// </summary>
    public class ParamIfcBeam : GH_PersistentParam<GH_IFCBeam>
    {
        /// <summary>
        /// The category and subcategory come from ggBuildingElementsTab, the same source used by
        /// the creation components, so the parameter is listed under the same tab and panel as they
        /// are.
        /// </summary>
        public ParamIfcBeam()
          : base(new GH_InstanceDescription("Beam", "IfcB", "Beam", ggBuildingElementsTab.TabName, ggBuildingElementsTab.ElementsPanel))
        { }

        /// <summary>
        /// Grasshopper matches saved objects to their type by this GUID, so changing it would leave
        /// existing definitions unable to load this parameter.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("096F822D-6555-412C-84E7-50D8AFA4909D"); } }
        protected override Bitmap Icon { get { return Properties.Resources.sGHIFPilllBeam24x24; } }

        /// <summary>
        /// Hidden exposure keeps the parameter out of the ribbon, but code and saved files can
        /// still create it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Grasshopper calls Prompt_Plural when the user chooses to set multiple values from the
        /// context menu. Returning accept without touching the list keeps the list exactly as it
        /// was passed in.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_IFCBeam> values) { return GH_GetterResult.accept; }
        /// <summary>
        /// Returning cancel means choosing to set one value from the menu never changes the stored
        /// data.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_IFCBeam value) { return GH_GetterResult.cancel; }

        protected List<GH_IFCBeam> m_old_options = new List<GH_IFCBeam>();
    }
    /// <summary>
    /// Follows the same pattern as ParamIfcBeam, for GH_IFCColumn, with its own nickname, icon and
    /// GUID.
    /// </summary>
    public class ParamIfcColumn : GH_PersistentParam<GH_IFCColumn>
    {
        public ParamIfcColumn()
          : base(new GH_InstanceDescription("Column", "IfcC", "Column", ggBuildingElementsTab.TabName, ggBuildingElementsTab.ElementsPanel))
        { }

        public override Guid ComponentGuid { get { return new Guid("E0F0D01D-E747-42B2-A503-A63C8C6B3AE5"); } }
        protected override Bitmap Icon { get { return Properties.Resources.sGHIFPilllColumn24x24; } }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override GH_GetterResult Prompt_Plural(ref List<GH_IFCColumn> values) { return GH_GetterResult.accept; }
        protected override GH_GetterResult Prompt_Singular(ref GH_IFCColumn value) { return GH_GetterResult.cancel; }

        protected List<GH_IFCColumn> m_old_options = new List<GH_IFCColumn>();
    }
    /// <summary>
    /// Follows the same pattern as ParamIfcBeam, for GH_IFCSlab, with its own nickname, icon and
    /// GUID.
    /// </summary>
    public class ParamIfcSlab : GH_PersistentParam<GH_IFCSlab>
    {
        public ParamIfcSlab()
          : base(new GH_InstanceDescription("Slab", "IfcS", "Slab", ggBuildingElementsTab.TabName, ggBuildingElementsTab.ElementsPanel))
        { }

        public override Guid ComponentGuid { get { return new Guid("5ABE3EA5-D34C-497B-B4D7-6C568F40B34D"); } }
        protected override Bitmap Icon { get { return Properties.Resources.sGHIFPilllSlab24x24; } }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override GH_GetterResult Prompt_Plural(ref List<GH_IFCSlab> values) { return GH_GetterResult.accept; }
        protected override GH_GetterResult Prompt_Singular(ref GH_IFCSlab value) { return GH_GetterResult.cancel; }

        protected List<GH_IFCSlab> m_old_options = new List<GH_IFCSlab>();
    }
    /// <summary>
    /// Follows the same pattern as ParamIfcBeam, for GH_IFCWall, with its own nickname, icon and
    /// GUID.
    /// </summary>
    public class ParamIfcWall : GH_PersistentParam<GH_IFCWall>
    {
        public ParamIfcWall()
          : base(new GH_InstanceDescription("Wall", "IfcW", "Wall", ggBuildingElementsTab.TabName, ggBuildingElementsTab.ElementsPanel))
        { }

        public override Guid ComponentGuid { get { return new Guid("C0F2F455-28AC-42B4-A40D-6DCA834E1425"); } }
        protected override Bitmap Icon { get { return Properties.Resources.sGHIFPilllWall24x24; } }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override GH_GetterResult Prompt_Plural(ref List<GH_IFCWall> values) { return GH_GetterResult.accept; }
        protected override GH_GetterResult Prompt_Singular(ref GH_IFCWall value) { return GH_GetterResult.cancel; }

        protected List<GH_IFCWall> m_old_options = new List<GH_IFCWall>();
    }

    /// <summary>
    /// Each enum parameter from here on only picks the enum and a GUID that must differ from every
    /// other GUID here. The status choices come from the enum nested in the door common property
    /// set component.
    /// </summary>
    public class ParamIfcStatus : ggEnumParam<ggCreateIFCDoorCommonPset.Status>
    { public override Guid ComponentGuid { get { return new Guid("DC244209-53E7-4E4B-A06E-2F77FBB9BA59"); } } }
    public class ParamIfcBeamType : ggEnumParam<ggCreateIFCBeamType.BeamTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("815576AC-9694-43C3-B7FE-E0C33F2C5437"); } } }
    public class ParamIfcBuildingElementPartType : ggEnumParam<ggCreateIFCBuildingElementPartType.BuildingElementPartTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("AC63B0C8-72C3-4C77-B4D2-1D3C9CAA22DC"); } } }
    public class ParamIfcBuildingElementProxyType : ggEnumParam<ggCreateIFCBuildingElementProxyType.BuildingElementProxyTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("BEC87B7F-2DDB-4661-A84B-7E4F17F0B12E"); } } }
    public class ParamIfcColumnType : ggEnumParam<ggCreateIFCColumnType.ColumnTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("71DE6CBC-EFE4-42E0-82D5-ED0409D70D29"); } } }
    public class ParamIfcCoveringType : ggEnumParam<ggCreateIFCCoveringType.CoveringTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("09FA016E-D997-43F3-8057-6BA683B40766"); } } }
    /// <summary>
    /// The door type, door operation and tendon type parameters use enums from the Ifc namespace
    /// directly rather than enums nested in a creation component.
    /// </summary>
    public class ParamIfcDoorType : ggEnumParam<Ifc.IfcDoorTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("5F76A14D-AB58-426D-8C7E-CAE74EC90ACE"); } } }
    public class ParamIfcDoorTypeOperation : ggEnumParam<Ifc.IfcDoorTypeOperationEnum>
    { public override Guid ComponentGuid { get { return new Guid("9051C704-04EA-470E-A99A-005EC2D23F0B"); } } }
    public class ParamIfcFootingType : ggEnumParam<ggCreateIFCFootingType.FootingTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("426F5F73-C07C-46B9-BA2A-DBDA12F4BD16"); } } }
    public class ParamIfcMemberType : ggEnumParam<ggCreateIFCMemberType.MemberTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("50079CC0-A6B2-40FA-851E-5E627F5B08D2"); } } }
    /// <summary>
    /// The pile type enum is nested in ggCreateIFCPileType_OBSOLETE, while pile construction below
    /// uses ggCreateIFCPile. Both classes must keep these nested enums for the parameters to
    /// compile.
    /// </summary>
    public class ParamIfcPileType : ggEnumParam<ggCreateIFCPileType_OBSOLETE.PileTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("CB758D28-23E0-4D6A-A099-0AF5FEEDCC40"); } } }
    public class ParamIfcPileConstruction : ggEnumParam<ggCreateIFCPile.PileConstructionEnum>
    { public override Guid ComponentGuid { get { return new Guid("C5FC53D8-6909-42B8-B8E2-85A8FEAA3CD9"); } } }
    public class ParamIfcPlateType : ggEnumParam<ggCreateIFCPlate.PlateTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("293C766E-C1BE-4C32-9DD8-DC176A33485E"); } } }
    public class ParamIfcRailingType : ggEnumParam<ggCreateIFCRailingType.RailingTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("D76C7938-41D4-4214-9BDE-E16AA6E979B2"); } } }
    public class ParamIfcRoofType : ggEnumParam<ggCreateIFCRoofType.RoofTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("F6DC8C9C-E5D5-4EFE-92FA-A8F2789383E6"); } } }
    public class ParamIfcShadingDeviceType : ggEnumParam<ggCreateIFCShadingDeviceType.ShadingDeviceTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("CC71BFB2-A81E-47E9-A338-1919ED3483C7"); } } }
    public class ParamIfcSlabType : ggEnumParam<ggCreateIFCSlabType.SlabTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("04B9A79B-13FE-4668-B865-BC4FD5D31D0F"); } } }
    public class ParamIfcStairFlightType : ggEnumParam<ggCreateIFCStairFlightType.StairFlightTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("2F831E94-C232-4817-A03F-47AACF3F56D3"); } } }
    public class ParamIfcStairType : ggEnumParam<ggCreateIFCStairType.StairTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("7DD924FA-19C7-44AC-BDF0-15CDE9DEF2CB"); } } }
    public class ParamIfcWallType : ggEnumParam<ggCreateIFCWallType.WallTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("F2450898-BEF2-4487-A58B-128C209E6321"); } } }
    public class ParamIfcMechanicalFastenerType : ggEnumParam<ggCreateIFCMechanicalFastenerType.MechanicalFastenerTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("3FC70221-19C8-4086-9946-F22B691BB5C4"); } } }
    /// <summary>
    /// The bar role and bar surface parameters both take their enums from
    /// ggCreateIFCReinforcingBarPropertySS_OBSOLETE.
    /// </summary>
    public class ParamIfcReinforcingBarRole : ggEnumParam<ggCreateIFCReinforcingBarPropertySS_OBSOLETE.ReinforcingBarTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("208BC185-8B9E-4E58-8D7C-3AEBC46E490E"); } } }
    public class ParamIfcReinforcingBarSurface : ggEnumParam<ggCreateIFCReinforcingBarPropertySS_OBSOLETE.ReinforcingBarSurfaceEnum>
    { public override Guid ComponentGuid { get { return new Guid("99AA5396-F782-4582-A3E6-9E75F5483E53"); } } }
    public class ParamIfcTendonType : ggEnumParam<Ifc.IfcTendonTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("AABAD67F-5E6E-4D58-9078-75AE58FB97B3"); } } }
    public class ParamIfcFurnitureType : ggEnumParam<ggCreateIFCFurnitureType.FurnitureTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("F668B988-E9CF-4B65-9442-3EE2FE63FF0B"); } } }
    public class ParamIfcGeographicElementType : ggEnumParam<ggCreateIFCGeographicElementTypeSS.GeographicElementTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("7A9D2038-5D3B-4370-95A2-944296312C18"); } } }
}
