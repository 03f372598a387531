/*
 * Defines Grasshopper components and enum parameters that turn wired-in IFC objects and geometry
 * into new IFC entities: a pipe fitting between two pipe segments, a port connection between two
 * distribution elements, air terminal and electric appliance occurrences, and a fire suppression
 * terminal type. Each SolveInstance first calls the base SolveInstance, then reads inputs by index
 * and stops silently when a required one is missing. It then builds the entity and passes it to
 * the inherited setData, either alone or as a list of step ids with the shared database from
 * belvaFenPriority.Instance. Predefined-type inputs are enum parameters whose integer choice is
 * mapped onto the library enum by member name.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino;
using Grasshopper;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Builds an IfcPipeFitting by replicating a fitting type at the joint between two pipe
    /// segments, running from the first segment's sink port to the second segment's source port.
    /// </summary>
    public class ggCreateIFCFittingElement : ggGuidCompIFC
    {
        /// <summary>
        /// Hidden = true turns off the component's viewport preview; the strings are name,
        /// nickname, description, tab and panel.
        /// </summary>
        public ggCreateIFCFittingElement() : base("CreateIFCFitting", "CreateIFCFittingElement", "Create a new IFC Fitting Element\nConnect two pipe segments at given point", "ZenviNia", "IfcApplication") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs by these indices: 0 element params, 1 fitting type, 2
            // start segment, 3 end segment.
            int ip0 = pManager.AddGenericParameter("IfcElemParams", "ep", "Infrastructure Parameters", GH_ParamAccess.item);
            int ip1 = pManager.AddGenericParameter("IfcPipeFittingTyoe", "ft", "Pipe Fitting Type", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IfcPipesegment", "ppStart", "Starting Pipe Segment", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IfcPipeSegement", "ppEnd", "Ending Pipe Segment", GH_ParamAccess.item);
            // Only the element params are optional; without them SolveInstance falls back to a
            // default GH_IFCElemParams.
            pManager[0].Optional = true;
}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcPipeFitting", "FT", "IfcPipeFitting", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Runs the inherited per-solution work before any inputs are read; every component
            // here does this first.
            base.SolveInstance(DA);
            GH_IFCElemParams gh0 = new GH_IFCElemParams();
            // This branch runs when input 0 is empty: the freshly constructed default params get
            // their mGuid from getGuid(""), and their values are then copied onto the fitting
            // below.
            if(!DA.GetData(0, ref gh0))
            {
                ZenviNia.Ifc.ElementParams ep0 = gh0.Value;
                ep0.mGuid = getGuid("");
            }
            GH_IFCPipeFittingType gh1 = null;
            if (DA.GetData(1, ref gh1))
            {
                GH_IFCPipeSegment gh2 = null, gh3 = null;
                // Both segments are needed; if either is missing, no output is set and nothing is
                // stored.
                if (DA.GetData(2, ref gh2) && DA.GetData(3, ref gh3))
                {
                    IfcPipeSegment pp0 = gh2.Value as IfcPipeSegment, pp1 = gh3.Value as IfcPipeSegment;
                    IfcPipeFittingType spt = gh1.Value as IfcPipeFittingType;
                    List<int> intIds = new List<int>();
                    // Replicate receives pp0's sink port, pp1's source port and the first
                    // IfcDistributionSystem assigned to pp0, or null when there is none; it fills
                    // intIds with step ids, which setData consumes below.
                    IfcPipeFitting ipf = spt.Replicate(pp0.mSinkPort, pp1.mSourcePort, pp0.AssignedSystems().OfType<IfcDistributionSystem>().FirstOrDefault(), intIds) as IfcPipeFitting;
                    // Guid, Name, Description, ObjectType and Tag are copied onto the fitting from
                    // the element params (the default ones when input 0 was empty).
                    ipf.Guid = gh0.Value.Guid;
                    ipf.Name = gh0.Value.Name;
                    ipf.Description = gh0.Value.Description;
                    ipf.ObjectType = gh0.Value.ObjectType;
                    ipf.Tag = gh0.Value.Tag;
                    DA.SetData(0, new GH_IFCElement(ipf));
                    // Passes the collected step ids with the shared database to the inherited
                    // setData, after the output has been set.
                    setData(belvaFenPriority.Instance.Database, intIds);
                }
            }
        }
        /// <summary>
        /// ComponentGuid is how saved definitions find this component, so the value must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("4a976539-2c32-4d76-8278-a2d4ee54ce33"); } }
        protected override System.Drawing.Bitmap Icon
        {

            get
            {
                return Properties.Resources.pipe;
            }
        }
    }
    /// <summary>
    /// Links two distribution flow elements with a port relation running from the first element's
    /// sink port to the second element's source port.
    /// </summary>
    public class ggConnectDistribution : ggGuidCompIFC
    {
        public ggConnectDistribution() : base("ConnectDistribution", "ConnectDistribution", "Create a DistributionElement Connection", "ZenviNia", "IfcApplication") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both inputs share the nickname "sp", so they are told apart only by index: 0 is the
            // upstream element and 1 the downstream one.
            pManager.AddGeometryParameter("SoucePort", "sp", "Host element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("SinkPort", "sp", "SinkPort", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcDistributionFlow", "DFE", "IfcDistributionFlow", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCDistributionFlowElement g0 = null, g1 = null;
            if (DA.GetData(0, ref g0) && DA.GetData(1, ref g1))
            {
                IfcDistributionFlowElement d0 = g0.Value as IfcDistributionFlowElement;
                IfcDistributionFlowElement d1 = g1.Value as IfcDistributionFlowElement;
                // The relation needs both ports; when the first element has no sink port or the
                // second has no source port, the output stays empty and nothing is stored.
                if (d0.mSinkPort != null && d1.mSourcePort != null)
                {
                    IfcRelConnectsPorts ic = new IfcRelConnectsPorts(d0.mSinkPort, d1.mSourcePort);
                    DA.SetData(0, new GH_IFCEntity(ic));
                    // Unlike the element components, this passes the single relation to setData
                    // directly, with no database or id list.
                    setData(ic);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("2eaa7a53-d4ca-4360-91ad-098c6317cf3f"); } }
        protected override System.Drawing.Bitmap Icon
        {

            get
            {
                return Properties.Resources.pipe;
            }
        }


    }
    /// <summary>
    /// Grasshopper parameter that offers AirTerminalTypeEnum values as named choices; its fixed
    /// ComponentGuid lets saved definitions reload it.
    /// </summary>
    public class ParamIfcAirTerminalType : ggEnumParam<ggCreateIFCAirTerminalElement.AirTerminalTypeEnum>
    {
        public ParamIfcAirTerminalType() { }
        public override Guid ComponentGuid
        {
            get { return new Guid("df990a99-13bd-4111-942d-59e463b76635"); }
        }
    }

    /// <summary>
    /// Creates an IfcAirTerminal occurrence from a representation item, hosted by a spatial
    /// structure element, with an optional name and predefined type.
    /// </summary>
    public class ggCreateIFCAirTerminalElement : ggGuidCompIFC
    {
        public ggCreateIFCAirTerminalElement() : base("CreateIFCAirTerminal", "CreateIFCAirTerminalElement", "Create a new IFC AirTerminal Element\nDefined as a terminal (i.e.final)\nelement in an air distribution system, an air terminal is\nthe component through which ventilation air is supplied to, or extracted from, a room.", "ZenviNia", "IfcApplication") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        /// <summary>
        /// Member order sets the integer each choice carries, so DIFFUSER is 2. The value is mapped
        /// to the library's IfcAirTerminalTypeEnum by name, so this order need not match the
        /// library's.
        /// </summary>
        public enum AirTerminalTypeEnum { GRILLE, REGISTER, DIFFUSER, LOUVRE, USERDEFINED, NOTDEFINED, EYEBALL, IRIS, LINEARGRILLE, LINEARDIFFUSER };
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int ip;
            // Registers inputs 0 Geometry, 1 Name and 2 SpatialStructureElement; ip is overwritten
            // by each call.
            ip = pManager.AddGeometryParameter("Geometry", "G", "IfcRepresentationItem", GH_ParamAccess.item);ip = pManager.AddTextParameter("Name", "N", "Externally defined name", GH_ParamAccess.item);ip = pManager.AddGeometryParameter("SpatialStructureElement", "en", "SpatialStructureElement attribution.  Also defines reference for placement of element", GH_ParamAccess.item);
            ParamIfcAirTerminalType p0 = new ParamIfcAirTerminalType();
            // Labels the parameter's values with the enum member names, so the user picks by name
            // while the component receives the integer.
            ggGHBasic.AddNamedValues(p0, Enum.GetNames(typeof(ggCreateIFCAirTerminalElement.AirTerminalTypeEnum)));
            pManager.AddParameter(p0, "PredefinedType", "PT", "IfcAirTerminalTypeEnum", GH_ParamAccess.item);
            // Name (1) and PredefinedType (3) are optional; Geometry and SpatialStructureElement
            // must be supplied.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("AirTerminal", "AT", "IfcAirTerminal", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem g = null;
            if (DA.GetData(0, ref g))
            {
                // Starting from an empty GH_String means an unwired name yields "" as the
                // terminal's name.
                GH_String gName = new GH_String("");
                DA.GetData(1, ref gName);
                GH_IFCSpatialStructureElement spatialStructureElement = null;
                if (DA.GetData(2, ref spatialStructureElement))
                {
                    // NOTDEFINED is kept when no type index is supplied.
                    IfcAirTerminalTypeEnum predefinedType = IfcAirTerminalTypeEnum.NOTDEFINED;
                    AirTerminalTypeEnum temp = AirTerminalTypeEnum.NOTDEFINED;
                    int index = 0;
                    if (DA.GetData(3, ref index))
                    {
                        try
                        {
                            temp = (AirTerminalTypeEnum)index;
                            // Converts by name: index 2 becomes DIFFUSER, whose text is parsed
                            // into IfcAirTerminalTypeEnum.DIFFUSER. If parsing fails, TryParse
                            // sets predefinedType to the enum's zero value rather than leaving
                            // NOTDEFINED.
                            Enum.TryParse(temp.ToString(), out predefinedType);
                        }
                        catch (Exception) { }
                    }
                    List<int> intIds = new List<int>();
                    // CreateFromItem wraps the representation item in a product definition shape
                    // and adds the ids of what it creates to intIds; the spatial element is the
                    // host that also defines placement.
                    IfcAirTerminal dfp = new IfcAirTerminal(spatialStructureElement.Value as IfcSpatialStructureElement, null, IfcProductDefinitionShape.CreateFromItem(g.Value as IfcRepresentationItem, intIds), null)
                    { Guid = getGuid(""), Name = gName.Value, PredefinedType = predefinedType };
                    // The terminal's own step id joins the shape's ids, so setData receives the
                    // entities created in this run together.
                    intIds.Add(dfp.StepId);
                    GH_IFCElement iFCElement = new GH_IFCElement(dfp);
                    setData(belvaFenPriority.Instance.Database, intIds);
                    DA.SetData(0, iFCElement);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("1b3c5399-bdbe-40a0-9c93-3626dc0404c6"); } }
        protected override System.Drawing.Bitmap Icon
        {

            get
            {
                return Properties.Resources.airterminal;
            }
        }
    }
    /// <summary>
    /// Enum parameter for ElectricApplianceTypeEnum, built the same way as the air terminal
    /// parameter, with its own fixed ComponentGuid.
    /// </summary>
    public class ParamIfcElectricApplianceType : ggEnumParam<ggCreateIFCElectricApplianceElement.ElectricApplianceTypeEnum>
    {
        public ParamIfcElectricApplianceType() { }
        public override Guid ComponentGuid
        {
            get { return new Guid("d4cd4b77-3057-4de8-ab7c-ed64927a68d9"); }
        }
    }
    /// <summary>
    /// Creates an IfcElectricAppliance occurrence with the same inputs and flow as the air terminal
    /// component; only the entity class and type enum differ.
    /// </summary>
    public class ggCreateIFCElectricApplianceElement : ggGuidCompIFC
    {
        public ggCreateIFCElectricApplianceElement() : base("CreateIFCElectricAppliance", "CreateIFCElectricApplianceElement", "Create a new IFC ElectricAppliance Element\nDefined as a element consuming electrical energy in an electrical system.", "ZenviNia", "IfcApplication") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        /// <summary>
        /// The integer a user picks is the member's position: COMPUTER is 0 and MICROWAVE is 11.
        /// </summary>
        public enum ElectricApplianceTypeEnum { COMPUTER, DIRECTWATERHEATER, DISHWASHER, ELECTRICCOOKER, ELECTRICHEATER, FACSIMILE, FREESTANDINGFAN, FREEZER, FRIDGE_FREEZER, HANDDRYER, INDIRECTWATERHEATER, MICROWAVE, PHOTOCOPIER, PRINTER, REFRIGERATOR, RADIANTHEATER, SCANNER, TELEPHONE, TUMBLEDRYER, TV, VENDINGMACHINE, WASHINGMACHINE, WATERHEATER, WATERCOOLER, USERDEFINED, NOTDEFINED };
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int ip;
            ip = pManager.AddGeometryParameter("Geometry", "G", "IfcRepresentationItem", GH_ParamAccess.item);ip = pManager.AddTextParameter("Name", "N", "Externally defined name", GH_ParamAccess.item);ip = pManager.AddGeometryParameter("SpatialStructureElement", "en", "SpatialStructureElement attribution.  Also defines reference for placement of element", GH_ParamAccess.item);
            ParamIfcElectricApplianceType p0 = new ParamIfcElectricApplianceType();
            ggGHBasic.AddNamedValues(p0, Enum.GetNames(typeof(ggCreateIFCElectricApplianceElement.ElectricApplianceTypeEnum)));
            pManager.AddParameter(p0, "PredefinedType", "PT", "IfcElectricApplianceTypeEnum", GH_ParamAccess.item);
            // Name (1) and PredefinedType (3) are optional; Geometry and SpatialStructureElement
            // are required.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Appliance", "A", "IfcAppliance", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem g = null;
            if (DA.GetData(0, ref g))
            {
                // The name is read into a plain string here, which stays "" when input 1 is
                // unwired.
                string gName = "";
                DA.GetData(1, ref gName);
                GH_IFCSpatialStructureElement spatialStructureElement = null;
                if (DA.GetData(2, ref spatialStructureElement))
                {
                    IfcElectricApplianceTypeEnum predefinedType = IfcElectricApplianceTypeEnum.NOTDEFINED;
                    ElectricApplianceTypeEnum temp = ElectricApplianceTypeEnum.NOTDEFINED;
                    int index = 0;
                    if (DA.GetData(3, ref index))
                    {
                        try
                        {
                            temp = (ElectricApplianceTypeEnum)index;
                            // Same name-based mapping: index 11 gives MICROWAVE, which is parsed
                            // into IfcElectricApplianceTypeEnum.MICROWAVE.
                            Enum.TryParse(temp.ToString(), out predefinedType);
                        }
                        catch (Exception) { }
                    }
                    List<int> intIds = new List<int>();
                    // The spatial element hosts the appliance, and CreateFromItem adds the shape's
                    // entity ids to intIds.
                    IfcElectricAppliance dfp = new IfcElectricAppliance((spatialStructureElement.Value as IfcSpatialStructureElement), null, IfcProductDefinitionShape.CreateFromItem(g.Value as IfcRepresentationItem, intIds), null)
                    { Guid = getGuid(""), Name = gName, PredefinedType = predefinedType };
                    // Adds the appliance's own step id so that every entity created here reaches
                    // setData.
                    intIds.Add(dfp.StepId);
                    GH_IFCElement iFCElement = new GH_IFCElement(dfp);
                    setData(belvaFenPriority.Instance.Database, intIds);
                    DA.SetData(0, iFCElement);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("33f83497-53c4-4f2b-9dce-72e043cee8eb"); } }
        protected override System.Drawing.Bitmap Icon
        {

            get
            {
                return Properties.Resources.airterminal;
            }
        }
    }
    /// <summary>
    /// Enum parameter for FireSuppressionTerminalTypeEnum choices, with a fixed ComponentGuid for
    /// saved definitions.
    /// </summary>
    public class ParamIfcFireSuppressionTerminalType : ggEnumParam<ggCreateIFCFireSuppressionTerminalType.FireSuppressionTerminalTypeEnum>
    {
        public ParamIfcFireSuppressionTerminalType() { }
        public override Guid ComponentGuid
        {
            get { return new Guid("930a0901-ec95-4e7e-b9d5-5c1e43d7b510"); }
        }
    }

    /// <summary>
    /// Creates an IfcFireSuppressionTerminalType, a type object rather than an occurrence. It is
    /// built directly in the shared database from a representation map, an optional material and
    /// text attributes.
    /// </summary>
    public class ggCreateIFCFireSuppressionTerminalType : ggGuidCompIFC
    {
        public ggCreateIFCFireSuppressionTerminalType() : base("CreateIFCFireSuppressionTerminalType", "CreateIFCFireSuppressionTerminalType", "Create Ifc FireSuppressionTerminalType\nDefined as an outlet element for a fire suppression system.", "ZenviNia", "IfcApplication") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        /// <summary>
        /// Position sets the integer value, so SPRINKLER is 3 and NOTDEFINED is 6.
        /// </summary>
        public enum FireSuppressionTerminalTypeEnum { BREECHINGINLET, FIREHYDRANT, HOSEREEL, SPRINKLER, SPRINKLERDEFLECTOR, USERDEFINED, NOTDEFINED };
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcFireSuppressionTerminalType pit = new ParamIfcFireSuppressionTerminalType();
            ggGHBasic.AddNamedValues(pit, Enum.GetNames(typeof(FireSuppressionTerminalTypeEnum)));
            // The persistent default of NOTDEFINED means input 0 has a value even when nothing is
            // wired to it.
            pit.PersistentData.Append(new GH_Integer((int)FireSuppressionTerminalTypeEnum.NOTDEFINED));
            pManager.AddParameter(pit, "PredefinedType", "PT", "IfcFireSuppressionTerminalTypeEnum", GH_ParamAccess.item);
            int ip;
            // Inputs in order are 0 PredefinedType, 1 RepresentationMap, 2 Material, 3 IfcGuid, 4
            // Name, 5 Description, 6 Tag and 7 ElementType; text inputs other than Name default to
            // "". ip ends at 2, the Material index, because the text calls do not assign it.
            ip = pManager.AddGenericParameter("RepresentationMap", "RM", "IfcRepresentationMap", GH_ParamAccess.item);ip = pManager.AddGenericParameter("Material", "M", "IfcMaterial", GH_ParamAccess.item);pManager.AddTextParameter("IfcGuid", "gi", "IfcGuid", GH_ParamAccess.item, "");pManager.AddTextParameter("Name", "nm", "Element Type Name", GH_ParamAccess.item);pManager.AddTextParameter("Description", "dsc", "Element Type Description", GH_ParamAccess.item, "");pManager.AddTextParameter("Tag", "tg", "Element Type Tag", GH_ParamAccess.item, "");pManager.AddTextParameter("ElementType", "et", "Element Type", GH_ParamAccess.item, "");

            // With ip at 2, ipRepresentationMap refers to input 2 (Material) and ipMaterial to
            // input 3 (IfcGuid).
            Grasshopper.Kernel.IGH_Param ipRepresentationMap = pManager[ip], ipMaterial = pManager[3], ipElementType = pManager[7];
            // The optional inputs are therefore 2 Material, 3 IfcGuid, 5 Description, 6 Tag and 7
            // ElementType; RepresentationMap (1) and Name (4) stay required.
            ipRepresentationMap.Optional = ipMaterial.Optional = pManager[6].Optional = pManager[7].Optional = pManager[5].Optional = true;
            ipElementType.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcFireSuppressionTerminalType", "FSTT", "IfcFireSuppressionTerminalType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            FireSuppressionTerminalTypeEnum retmpFireSuppressionTerminalTypeEnum = FireSuppressionTerminalTypeEnum.NOTDEFINED;
            IfcFireSuppressionTerminalTypeEnum predefinedType = IfcFireSuppressionTerminalTypeEnum.NOTDEFINED;
            int index = 0;
            // Returns with no output only if input 0 yields no integer, which its persistent
            // default normally prevents.
            if (!DA.GetData(0, ref index))
                return;
            try
            {
                retmpFireSuppressionTerminalTypeEnum = (FireSuppressionTerminalTypeEnum)index;
                // Maps by name: index 3 gives SPRINKLER, which is parsed into
                // IfcFireSuppressionTerminalTypeEnum.SPRINKLER.
                Enum.TryParse(retmpFireSuppressionTerminalTypeEnum.ToString(), out predefinedType);
            }
            catch (Exception) { }
            GH_IFCRepresentationMap rm = null;
            // A representation map is required, since it is added to the type below.
            if (DA.GetData(1, ref rm))
            {
                GH_IFCMaterial gmat = null;
                IfcMaterial mat = null;
                // The material is optional; mat stays null when none is wired.
                if (DA.GetData(2, ref gmat))
                    mat = gmat.Value as IfcMaterial;
                string gi = "", objT = "", description= "", tag = "", ElementType= "";
                // gi stays "" when empty and is passed to getGuid below.
                DA.GetData(3, ref gi);
                // The name is required; without it no type is created and the output stays empty.
                if (DA.GetData(4, ref objT))
                {
                    DA.GetData(5, ref description);
                    DA.GetData(6, ref tag);
                    DA.GetData(7, ref ElementType);
                    // The type is created in the shared database with objT as its name and the
                    // mapped predefined type; getGuid(gi) supplies the identity from the IfcGuid
                    // text.
                    IfcFireSuppressionTerminalType dfp = new IfcFireSuppressionTerminalType(belvaFenPriority.Instance.Database, objT, predefinedType) { Guid = getGuid(gi), Description = description, Tag = tag, ElementType = ElementType, MaterialSelect = mat };
                    // The required representation map is added to the type's representation maps.
                    dfp.RepresentationMaps.Add(rm.Value as IfcRepresentationMap);
                    GH_IFCTypeProduct iFCType = new GH_IFCTypeProduct(dfp);
                    // Only the type entity goes to setData, with no id list.
                    setData(dfp);
                    DA.SetData(0, iFCType);
                }
            }
        }
        /// <summary>
        /// A fixed identifier for saved definitions; changing it would break existing documents
        /// that use this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("a9b506e6-3451-4336-9f78-36fc8a2dec88"); } }
        protected override System.Drawing.Bitmap Icon
        {

            get
            {
                return Properties.Resources.airterminal;
            }
        }
    }
}
