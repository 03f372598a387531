/*
 * Creates an IFC sensor type and outputs it wrapped as a Grasshopper type product. It follows the
 * same input order and stopping rules as the flow instrument type component: predefined type,
 * representation map, optional material, optional GUID, type name, then optional description, tag
 * and element-type text. The predefined type is an integer from a parameter backed by the nested
 * SensorTypeEnum, converted to IfcSensorTypeEnum by member name. The material is set through the
 * MaterialSelect property in the initializer rather than by a separate call, and the finished type
 * goes to setData before being written out. ParamIfcSensorType provides the enum-backed input
 * parameter.
 */
using System;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH = Grasshopper;
using GH_IO.Serialization;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSensorType : ggGuidCompIFC
    {
        public ggCreateIFCSensorType()
          : base("TypeSensor", "Sensor Type", "Create IFC Element Type", "ZenviNia", "IFC - under Construction")
        { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcSensorType pt = new ParamIfcSensorType();
            ggGHBasic.AddNamedValues(pt, Enum.GetNames(typeof(SensorTypeEnum)));

            // NOTDEFINED is the persistent default, so an unconnected input 0 still returns a
            // value.
            pt.PersistentData.Append(new GH_Integer((int)(SensorTypeEnum.NOTDEFINED)));
            pManager.AddParameter(pt, "Predefined Type", "PDT", "Predefined Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Representation Map", "RM", "Representation Map", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Type Name", "TN", "Type Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "ET", "Element Type", GH_ParamAccess.item, "");

            // Material, GUID, description, tag and element type are optional; representation map
            // and type name are required, and the predefined type is covered by its default.
            pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "Created Sensor Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IfcSensorTypeEnum ifcPT = IfcSensorTypeEnum.NOTDEFINED;
            SensorTypeEnum ghPT = SensorTypeEnum.NOTDEFINED;
            int i = 0;
            // If the predefined type can't be read, the method returns before reading anything
            // else, leaving the output empty.
            if (!DA.GetData(0, ref i))
                return;
            try
            {
                ghPT = (SensorTypeEnum)i;
                // i = 13 casts to TEMPERATURESENSOR, and that name is looked up in
                // IfcSensorTypeEnum.
                Enum.TryParse(ghPT.ToString(), out ifcPT);
            }
            catch (Exception)
            { }
            GH_IFCRepresentationMap repMap = null;
            if (DA.GetData(1, ref repMap))
            {
                GH_IFCMaterial material = null;
                IfcMaterial ifcMaterial = null;
                // A missing material leaves ifcMaterial null, which is then assigned to
                // MaterialSelect as it is.
                if (DA.GetData(2, ref material))
                    ifcMaterial = (IfcMaterial)material.Value;
                string guid = "";
                string name = "";
                string desc = "", tag = "", eType = "";
                DA.GetData(3, ref guid);
                // Without a type name nothing is built, even though the predefined type and map
                // were already read.
                if (DA.GetData(4, ref name))
                {

                    DA.GetData(5, ref desc);
                    DA.GetData(6, ref tag);
                    DA.GetData(7, ref eType);
                    // Material goes in through the MaterialSelect initializer, whereas the flow
                    // instrument component calls SetMaterial after construction.
                    IfcSensorType type = new IfcSensorType(belvaFenPriority.Instance.Database, name, ifcPT) { Guid = getGuid(guid), Description = desc, Tag = tag, ElementType = eType, MaterialSelect = ifcMaterial };
                    type.RepresentationMaps.Add((IfcRepresentationMap)repMap.Value);

                    GH_IFCTypeProduct gh1 = new GH_IFCTypeProduct(type);
                    setData(type);
                    DA.SetData(0, gh1);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("31aefb02-7d78-4da8-bfdd-97fcd2ad9fe1");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfk;

        /// <summary>
        /// Member order fixes the integers the parameter hands out, from COSENSOR 0 through
        /// NOTDEFINED 15. The names fix which IfcSensorTypeEnum member each one maps to.
        /// </summary>
        public enum SensorTypeEnum
        {
            COSENSOR, CO2SENSOR, FIRESENSOR, FLOWSENSOR, GASSENSOR, HEATSENSOR, HUMIDITYSENSOR, LIGHTSENSOR, MOISTURESENSOR, MOVEMENTSENSOR, PRESSURESENSOR, SMOKESENSOR, SOUNDSENSOR, TEMPERATURESENSOR, USERDEFINED, NOTDEFINED
        }
    }
    /// <summary>
    /// Enum-backed input parameter over SensorTypeEnum, used for input 0 of the sensor type
    /// component.
    /// </summary>
    public class ParamIfcSensorType : ggEnumParam<ggCreateIFCSensorType.SensorTypeEnum>
    {
        public ParamIfcSensorType() : base() { }
        public override Guid ComponentGuid => new Guid("f5f9c8abaf5d4c68adattemptab994c6eb4035");
    }
}
