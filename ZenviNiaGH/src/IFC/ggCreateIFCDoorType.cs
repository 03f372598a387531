/*
 * Two Grasshopper components create an IfcDoorType in the database held by
 * belvaFenPriority.Instance from integer-coded inputs. Each converts the DoorType and
 * OperationType integers through its own nested enums, then by member name to the IFC enums, and
 * then reads the remaining inputs by index. The first requires lining properties, a panel property
 * list, height and width, and outputs a GH_IFCDoorType that carries height and width. The second,
 * hidden from the toolbar, takes a representation map and a boolean passed to the IfcDoorType
 * constructor, and outputs a generic GH_IFCTypeProduct. When a required value cannot be read, the
 * solve ends with no output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// SolveInstance reads thirteen inputs by the indices registered below, so any reordering must
    /// be mirrored there.
    /// </summary>
    public class ggCreateIFCDoorType : ggGuidCompIFC
    {
        public ggCreateIFCDoorType() : base("Create IfcDoorType", "DoorType", "Create a Ifc Door Type Occurrence, Parameters are inputted as an integer and not a dropdown", "IFC", "Sets")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        /// <summary>
        /// Integers 0 to 4 on the DoorType input select DOOR through NOTDEFINED in this order. The
        /// names must equal IfcDoorTypeEnum members for the conversion to keep them.
        /// </summary>
        public enum DoorTypeEnum
        {
            DOOR,	
            GATE,	
            TRAPDOOR,	
            USERDEFINED,	
            NOTDEFINED,
        }
        /// <summary>
        /// The twenty members are indexed 0 to 19, so the NOTDEFINED default is 19. Conversion goes
        /// by name; for example, 8 is SLIDING_TO_LEFT.
        /// </summary>
        public enum DoorTypeOperationEnum
        {
            SINGLE_SWING_LEFT,
            SINGLE_SWING_RIGHT,
            DOUBLE_DOOR_SINGLE_SWING,
            DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT,
            DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT,
            DOUBLE_SWING_LEFT,
            DOUBLE_SWING_RIGHT,
            DOUBLE_DOOR_DOUBLE_SWING,
            SLIDING_TO_LEFT,
            SLIDING_TO_RIGHT,
            DOUBLE_DOOR_SLIDING,
            FOLDING_TO_LEFT,
            FOLDING_TO_RIGHT,
            DOUBLE_DOOR_FOLDING,
            REVOLVING,
            ROLLINGUP,
            SWING_FIXED_LEFT,
            SWING_FIXED_RIGHT,
            USERDEFINED,
            NOTDEFINED,//Default
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcDoorType paramIfcDoorType = new ParamIfcDoorType();
            string[] names = Enum.GetNames(typeof(DoorTypeEnum));
            ggGHBasic.AddNamedValues(paramIfcDoorType, names);
            // This persistent integer makes DOOR (0) the value used when nothing is connected.
            paramIfcDoorType.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)DoorTypeEnum.DOOR));
            pManager.AddParameter(paramIfcDoorType, "DoorType", "DT", "DoorType of IfcDoorType", GH_ParamAccess.item);

            ParamIfcDoorTypeOperation paramIfcDoorTypeOperation = new ParamIfcDoorTypeOperation();
            names = Enum.GetNames(typeof(DoorTypeOperationEnum));
            ggGHBasic.AddNamedValues(paramIfcDoorTypeOperation, names);
            paramIfcDoorTypeOperation.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)DoorTypeOperationEnum.NOTDEFINED));
            int index = pManager.AddParameter(paramIfcDoorTypeOperation, "OperationType", "OT", "OperationType", GH_ParamAccess.item);
            
            pManager.AddGenericParameter("Material", "Ma", "Material Definition constituent", GH_ParamAccess.item);
            pManager.AddGenericParameter("LiningProperties", "DL", "LiningProperties of IfcDoorType, accepts an IfcDoorLiningProperties", GH_ParamAccess.item);
            // List access: SolveInstance collects every item and expects each wrapper's Value to
            // be an IfcDoorPanelProperties.
            pManager.AddGenericParameter("DoorPanelProperties", "DP", "DoorPanelProperties of Door Type, accepts items of type IfcDoorPanelProperties", GH_ParamAccess.list);
            pManager.AddNumberParameter("Height", "H", "Overall height for this door type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Overall width for this door type", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "Unique identifier GlobalID/GUID of IfcRoot", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "De", "Description of ParamIfcDoorType", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "DT", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "T", "ElementType of ParamIfcDoorType", GH_ParamAccess.item);
            pManager.AddTextParameter("OperationType UserDefined", "T", "OperationType as IfcDoorTypeOperationEnum==UserDefine", GH_ParamAccess.item, "");

            // Material, GUID, Description, Tag, ElementType and the user-defined operation text
            // are optional. The lining, panel list, height, width and Name have no defaults, so
            // leaving any of them unset stops SolveInstance before an IfcDoorType is made.
            pManager[2].Optional = pManager[7].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("DoorType", "DT", "Ifc Ifc Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int doorTypeIndex = 2, operationTypeIndex = 0;
            IfcDoorTypeEnum ifcDoorTypeEnum = (IfcDoorTypeEnum)doorTypeIndex;
            IfcDoorTypeOperationEnum ifcDoorTypeOperationEnum = (IfcDoorTypeOperationEnum)operationTypeIndex;
            DoorTypeEnum doorTypeEnum = DoorTypeEnum.DOOR;
            DoorTypeOperationEnum doorTypeOperationEnum = DoorTypeOperationEnum.NOTDEFINED;
            // iop receives the DoorType index (input 0) and idt the OperationType index (input 1).
            int iop = 0, idt = 0;
            if(DA.GetData(0, ref iop) && DA.GetData(1, ref idt))
            {
                // An integer outside the local enum does not throw on the cast; the name lookup
                // decides the IFC value. A name with no IFC counterpart yields the zero value of
                // IfcDoorTypeEnum.
                try
                {
                    doorTypeEnum = (DoorTypeEnum)iop;
                    Enum.TryParse<IfcDoorTypeEnum>(doorTypeEnum.ToString(), out ifcDoorTypeEnum);
                }
                catch(Exception) { }
                try
                {
                    doorTypeOperationEnum = (DoorTypeOperationEnum)idt;
                    Enum.TryParse<IfcDoorTypeOperationEnum>(doorTypeOperationEnum.ToString(), out ifcDoorTypeOperationEnum);
                }
                catch(Exception) { }

                IfcMaterialDefinition material = null;
                Grasshopper.Kernel.Types.IGH_Goo materialGoo = null;
                // Accepts either a GH_IFCMaterial or a GH_IFCMaterialConstituentSet. Any other goo
                // is reported as an error and the solve stops. An empty input leaves material
                // null, and that null is still passed to SetMaterial.
                if(DA.GetData(2, ref materialGoo))
                {
                    GH_IFCMaterial ghm = materialGoo as GH_IFCMaterial;
                    if (ghm != null)
                        material = ghm.Value as IfcMaterial;
                    else
                    {
                        GH_IFCMaterialConstituentSet set = materialGoo as GH_IFCMaterialConstituentSet;
                        if (set != null)
                            material = set.Value as IfcMaterialConstituentSet;
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Material Definition on input");
                            return;
                        }
                    }
                }

                GH_IFCDoorLiningProperties gh_IfcDoorLiningProperties = null;
                // Lining properties are mandatory; without them the method returns without output.
                if (!DA.GetData(3, ref gh_IfcDoorLiningProperties))
                    return;
                List<GH_IFCDoorPanelProperties> gh_IfcDoorPanelPropertiesList = new List<GH_IFCDoorPanelProperties>();
                if (!DA.GetDataList(4, gh_IfcDoorPanelPropertiesList))
                    return;
                double height = 0, width = 0;
                // Height and width are not set on the IfcDoorType. They travel in the
                // GH_IFCDoorType wrapper created at output.
                if (!DA.GetData(5, ref height) || !DA.GetData(6, ref width))
                    return;
                
                string guid = "";
                string name = "";
                string description = "";
                string tag = "";
                string userdefinedType = "";
                string userdefinedOperation = "";
                // GUID, description, tag and the user-defined operation keep empty-string
                // defaults; Name is the only mandatory text input.
                DA.GetData(7, ref guid);
                if (!DA.GetData(8, ref name))
                    return;
                DA.GetData(9, ref description);
                DA.GetData(10, ref tag);
                DA.GetData(12, ref userdefinedOperation);

                // Each wrapper's Value is cast directly, so an item holding any other type throws
                // InvalidCastException instead of being skipped.
                List<IfcDoorPanelProperties> dps = gh_IfcDoorPanelPropertiesList.ConvertAll(new Converter<GH_IFCDoorPanelProperties, IfcDoorPanelProperties>(
                    delegate (GH_IFCDoorPanelProperties gh_index) { return (IfcDoorPanelProperties)gh_index.Value; }));

                // Guid, Description, Tag and UserDefinedOperationType are set by the initializer
                // after the constructor has received name, enums, lining and panels.
                IfcDoorType ifcDoorType = new IfcDoorType(belvaFenPriority.Instance.Database, name, ifcDoorTypeEnum, ifcDoorTypeOperationEnum, 
                    gh_IfcDoorLiningProperties.Value as IfcDoorLiningProperties, dps)
                { Guid = getGuid(guid), 
                  Description = description, 
                  Tag = tag,
                  UserDefinedOperationType = userdefinedOperation               
                };
                ifcDoorType.SetMaterial(material);
                // ElementType is overwritten only when a non-empty string arrives; otherwise the
                // constructor's value stays.
                if (DA.GetData(11, ref userdefinedType))
                    if (!string.IsNullOrEmpty(userdefinedType))
                        ifcDoorType.ElementType = userdefinedType;

                DA.SetData(0, new GH_IFCDoorType( ifcDoorType, height, width));
                setData(ifcDoorType);
            }
        }
        /// <summary>
        /// This GUID identifies the component in saved definitions and separates it from the
        /// variant below, which has the same display name.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("D9A48A4C-10E8-4BB3-9050-B64DE13F825F"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcDoorTypeP; } }
    }
    /// <summary>
    /// This variant takes geometry through a representation map instead of lining and panel
    /// properties. GH_Exposure.hidden keeps it off the toolbar while existing definitions can still
    /// load it.
    /// </summary>
    public class ggCreateIFCDoorTypeSS : ggGuidCompIFC
    {
        public ggCreateIFCDoorTypeSS() : base("Create IfcDoorType", "DoorType", "Create a Ifc Door Type, Parameters are inputted as an integer and not a dropdown", "IFC", "Sets")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// Same layout as the first component's enum, but here NOTDEFINED (4) is the DoorType
        /// default.
        /// </summary>
        public enum DoorTypeEnum
        {
            DOOR,
            GATE,
            TRAPDOOR,
            USERDEFINED,
            NOTDEFINED,//Default
        }
        public enum DoorTypeOperationEnum
        {
            SINGLE_SWING_LEFT,
            SINGLE_SWING_RIGHT,
            DOUBLE_DOOR_SINGLE_SWING,
            DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT,
            DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT,
            DOUBLE_SWING_LEFT,
            DOUBLE_SWING_RIGHT,
            DOUBLE_DOOR_DOUBLE_SWING,
            SLIDING_TO_LEFT,
            SLIDING_TO_RIGHT,
            DOUBLE_DOOR_SLIDING,
            FOLDING_TO_LEFT,
            FOLDING_TO_RIGHT,
            DOUBLE_DOOR_FOLDING,
            REVOLVING,
            ROLLINGUP,
            SWING_FIXED_LEFT,
            SWING_FIXED_RIGHT,
            USERDEFINED,
            NOTDEFINED,//Default
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcDoorType paramIfcDoorType = new ParamIfcDoorType();
            string[] names = Enum.GetNames(typeof(DoorTypeEnum));
            ggGHBasic.AddNamedValues(paramIfcDoorType, names);
            paramIfcDoorType.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)DoorTypeEnum.NOTDEFINED));
            pManager.AddParameter(paramIfcDoorType, "DoorType", "DT", "DoorType of IfcDoorType", GH_ParamAccess.item);

            ParamIfcDoorTypeOperation paramIfcDoorTypeOperation = new ParamIfcDoorTypeOperation();
            names = Enum.GetNames(typeof(DoorTypeOperationEnum));
            ggGHBasic.AddNamedValues(paramIfcDoorTypeOperation, names);
            paramIfcDoorTypeOperation.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)DoorTypeOperationEnum.NOTDEFINED));
            int index = pManager.AddParameter(paramIfcDoorTypeOperation, "OperationType", "OT", "OperationType", GH_ParamAccess.item);

            // This boolean goes directly to the IfcDoorType constructor as its last argument, and
            // is false when unconnected.
            pManager.AddBooleanParameter("UseOperationType","UOP", "UseOperationType", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("RepresentationMap", "RM", "ShapeRepresentation to IfcTypeObject", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Ma", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "Unique identifier GlobalID of IfcDoorType, passed as 22 length string", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "De", "Description of IfcDoorType", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "DT", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "T", "ElementType of IfcDoorType", GH_ParamAccess.item);

            // Name (index 6) is flagged optional here, yet SolveInstance returns without output
            // when it cannot read it. RepresentationMap stays required.
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("DoorType", "DT", "Ifc Ifc Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int doorTypeIndex = 2, operationTypeIndex = 0;
            IfcDoorTypeEnum ifcDoorTypeEnum = (IfcDoorTypeEnum)doorTypeIndex;
            IfcDoorTypeOperationEnum ifcDoorTypeOperationEnum = (IfcDoorTypeOperationEnum)operationTypeIndex;
            DoorTypeEnum doorTypeEnum = DoorTypeEnum.DOOR;
            DoorTypeOperationEnum doorTypeOperationEnum = DoorTypeOperationEnum.NOTDEFINED;
            int iop = 0, idt = 0;
            if (DA.GetData(0, ref iop) && DA.GetData(1, ref idt))
            {
                try
                {
                    doorTypeEnum = (DoorTypeEnum)iop;
                    Enum.TryParse<IfcDoorTypeEnum>(doorTypeEnum.ToString(), out ifcDoorTypeEnum);
                }
                catch (Exception) { }
                try
                {
                    doorTypeOperationEnum = (DoorTypeOperationEnum)idt;
                    Enum.TryParse<IfcDoorTypeOperationEnum>(doorTypeOperationEnum.ToString(), out ifcDoorTypeOperationEnum);
                }
                catch (Exception) { }

                // The wrapper starts at false, so the flag stays false if the input cannot be
                // read.
                Grasshopper.Kernel.Types.GH_Boolean useDoorOperationType = new Grasshopper.Kernel.Types.GH_Boolean(false);
                DA.GetData(2, ref useDoorOperationType);
                GH_IFCRepresentationMap gh_rm = null;
                // A representation map is mandatory; without it nothing is created.
                if (!DA.GetData(3, ref gh_rm))
                    return;

                IfcMaterialSelect material = null;
                // Unlike the first component, the material is read directly into a GH_IFCMaterial
                // with no constituent-set branch. Its Value is taken as IfcMaterialSelect, and
                // null reaches SetMaterial when the input is empty.
                GH_IFCMaterial ghm = null;
                if (DA.GetData(4, ref ghm))
                    material = ghm.Value as IfcMaterialSelect;

                string guid = "";
                string name = "";
                string description = "";
                string tag = "";
                string elementType ="";
                DA.GetData(5, ref guid);
                if (!DA.GetData(6, ref name))
                    return;
                DA.GetData(7, ref description);
                DA.GetData(8, ref tag);

                IfcRepresentationMap ifcRepresentationMap = gh_rm.Value as IfcRepresentationMap;
                IfcDoorType ifcDoorType = new IfcDoorType(belvaFenPriority.Instance.Database, name, ifcDoorTypeEnum, ifcDoorTypeOperationEnum, useDoorOperationType.Value)
                { Guid = getGuid(guid),
                  Description = description, 
                  Tag = tag};
                ifcDoorType.SetMaterial(material);
                if (DA.GetData(9, ref elementType))
                    if (!string.IsNullOrEmpty(elementType))
                        ifcDoorType.ElementType = elementType;

                // The map is attached after construction through the type's RepresentationMaps
                // collection.
                ifcDoorType.RepresentationMaps.Add(ifcRepresentationMap);
                setData(ifcDoorType);

                // The generic GH_IFCTypeProduct wrapper carries no height or width, unlike the
                // GH_IFCDoorType output above.
                DA.SetData(0, new GH_IFCTypeProduct(ifcDoorType));
            }
        }
        /// <summary>
        /// This GUID tells this hidden variant apart from the component above in saved definitions;
        /// changing it orphans existing instances.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("ED98D7B0-C358-42B6-9BEA-65667BA5F5F6"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcDoorTypeP; } }
    }
}
