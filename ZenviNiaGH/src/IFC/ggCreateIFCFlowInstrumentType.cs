/*
 * Creates an IFC flow instrument type from a predefined type, a representation map, an optional
 * material, a type name and optional GUID, description, tag and element-type text, and outputs it
 * wrapped as a Grasshopper type product. The predefined type is chosen in a named-value parameter
 * backed by the nested FlowInstrumentTypeEnum and converted to IfcFlowInstrumentTypeEnum by member
 * name. SolveInstance reads inputs in order and stops at the first missing required one:
 * predefined type, then representation map, then type name. The finished type is passed to setData
 * and then to the output. ParamIfcFlowInstrumentType supplies the enum-backed parameter used for
 * input 0.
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
    public class ggCreateIFCFlowInstrumentType : ggGuidCompIFC
    {
        public ggCreateIFCFlowInstrumentType()
          : base("TypeFlowInstrument", "Flow Instrument Type", "Create IFC Element Type", "ZenviNia", "IFC - under Construction")
        { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcFlowInstrumentType pt = new ParamIfcFlowInstrumentType();
            ggGHBasic.AddNamedValues(pt, Enum.GetNames(typeof(FlowInstrumentTypeEnum)));

            // Seeding persistent data with NOTDEFINED means input 0 still yields a value when
            // nothing is connected, so SolveInstance does not stop there.
            pt.PersistentData.Append(new GH_Integer((int)(FlowInstrumentTypeEnum.NOTDEFINED)));
            pManager.AddParameter(pt, "Predefined Type", "PDT", "Predefined Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Representation Map", "RM", "Representation Map", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Type Name", "TN", "Type Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "ET", "Element Type", GH_ParamAccess.item, "");

            // Material (2), GUID (3), description, tag and element type (5 to 7) are optional;
            // predefined type, representation map (1) and type name (4) are not.
            pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "Created Flow Instrument Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IfcFlowInstrumentTypeEnum ifcPT = IfcFlowInstrumentTypeEnum.NOTDEFINED;
            FlowInstrumentTypeEnum ghPT = FlowInstrumentTypeEnum.NOTDEFINED;
            int i = 0;
            if (!DA.GetData(0, ref i))
                return;
            try
            {
                ghPT = (FlowInstrumentTypeEnum)i;
                // Conversion is by name: i = 1 casts to THERMOMETER, whose name is then parsed
                // into IfcFlowInstrumentTypeEnum.
                Enum.TryParse(ghPT.ToString(), out ifcPT);
            }
            catch (Exception)
            { }
            GH_IFCRepresentationMap repMap = null;
            if (DA.GetData(1, ref repMap))
            {
                GH_IFCMaterial material = null;
                IfcMaterial ifcMaterial = null;
                // With no material connected, ifcMaterial stays null and SetMaterial is called
                // with null.
                if (DA.GetData(2, ref material))
                    ifcMaterial = (IfcMaterial)material.Value;
                string guid = "";
                string name = "";
                string desc = "", tag = "", eType = "";
                DA.GetData(3, ref guid);
                if (DA.GetData(4, ref name))
                {

                    DA.GetData(5, ref desc);
                    DA.GetData(6, ref tag);
                    DA.GetData(7, ref eType);
                    // Unlike the burner component, the element-type text is stored exactly as
                    // given and the predefined type comes only from input 0.
                    IfcFlowInstrumentType type = new IfcFlowInstrumentType(belvaFenPriority.Instance.Database, name, ifcPT) { Guid = getGuid(guid), Description = desc, Tag = tag, ElementType = eType }; type.SetMaterial(ifcMaterial);
                    type.RepresentationMaps.Add((IfcRepresentationMap)repMap.Value);

                    GH_IFCTypeProduct gh1 = new GH_IFCTypeProduct(type);
                    // This setData overload takes the type itself rather than a database and an id
                    // list.
                    setData(type);
                    DA.SetData(0, gh1);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("e8e23e4d-3285-408a-8c37-45844432abc5");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfk;

        /// <summary>
        /// Member names feed the parameter's named values and are what the conversion matches
        /// against the library enum.
        /// </summary>
        public enum FlowInstrumentTypeEnum
        {
            PRESSUREGAUGE, THERMOMETER, AMMETER, FREQUENCYMETER, POWERFACTORMETER, PHASEANGLEMETER, VOLTMETER_PEAK, VOLTMETER_RMS, USERDEFINED, NOTDEFINED
        }
    }
    /// <summary>
    /// Enum-backed input parameter over FlowInstrumentTypeEnum. Its integer values are the members'
    /// positions, from 0 for PRESSUREGAUGE through 9 for NOTDEFINED.
    /// </summary>
    public class ParamIfcFlowInstrumentType : ggEnumParam<ggCreateIFCFlowInstrumentType.FlowInstrumentTypeEnum>
    {
        public ParamIfcFlowInstrumentType() : base() { }
        public override Guid ComponentGuid => new Guid("bfc1bd1a-247e-4ffe-991c-880002ec1d77");
    }
}
