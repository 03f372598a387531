/*
 * Two Grasshopper components build an IfcDistributionSystem from a spatial element, an integer
 * system type and optional text fields. Each passes the new entity to its single output and then
 * to setData. The current component casts the chosen integer straight to
 * IfcDistributionSystemEnum. The hidden older one maps the integer by name through its own enum
 * list. Both use ParamIfcDistributionSystemType for the type input and read every input by fixed
 * position, so any change to registration order must be matched in the GetData indices.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDistributionSystem : ggGuidCompIFC
    {
        /// <summary>
        /// Category and subcategory come from belvaFenPriority constants; secondary exposure places
        /// the component after the primary tools in that panel.
        /// </summary>
        public ggCreateIFCDistributionSystem() : base("Create IfcDistributionSystem", "DistributionSystem", "Create a IfcDistributionSystem entity", belvaFenPriority.GgCategory_IFC, belvaFenPriority.GgSubCategory_IFC_DISTRIBUTION) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSpatialElement", "Reference", "IfcSpatialElement", GH_ParamAccess.item);
            // The type input is an enum-backed parameter with named values; sType refers to the
            // same instance, not a copy.
            ParamIfcDistributionSystemType type = new ParamIfcDistributionSystemType();
            ParamIfcDistributionSystemType sType = type;
            // Enum.GetNames returns names in the order of their underlying values, so with default
            // numbering the name at position i labels integer i.
            string[] names = Enum.GetNames(typeof(IfcDistributionSystemEnum));
            ggGHBasic.AddNamedValues(sType, names);
            // A persistent value of 0 is the default when nothing is wired, so the type read in
            // SolveInstance still has a value.
            type.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(0));

            pManager.AddParameter(type, "Type", "Type", "Distribution System Type", GH_ParamAccess.item);
            // index is the position of the Guid input (2); Name, Description, LongName and
            // ObjectType follow at index+1 to index+4.
            int index = pManager.AddTextParameter("Guid", "Guid", "Guid. Leave blank to auto generate", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Nam", "Distribution System Name.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Distribution System Description.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongName", "Long", "Distribution System Long Name.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ObjectType", "Typ", "Distribution System Object Type.", GH_ParamAccess.item, "");
            // Makes all five text inputs optional: the last parameter is ObjectType (index+4), and
            // index to index+3 are Guid, Name, Description and LongName. The spatial element and
            // the type stay required.
            pManager[pManager.ParamCount - 1].Optional = pManager[index].Optional = pManager[index + 1].Optional = pManager[index + 2].Optional = pManager[index + 3].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("DistributionSystem", "DistSys", "DistributionSystem", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // Base processing runs before any input is read.
                base.SolveInstance(DA);
                // Empty strings are the fallbacks, and the text inputs also register empty
                // defaults, so each field ends up as a string even when left blank.
                string name = "", LongName = "", Description = "", ObjectType = "", elementTag = "";
                // Text inputs are read by position: 2 Guid, 3 Name, 4 Description, 5 LongName, 6
                // ObjectType.
                DA.GetData(3, ref name);
                DA.GetData(4, ref Description);
                DA.GetData(5, ref LongName);
                DA.GetData(6, ref ObjectType);
                DA.GetData(2, ref elementTag);

                GH_IFCSpatialElement bldg = null;
                // Without a spatial element the solve stops and sets no output.
                if (!DA.GetData(0, ref bldg))
                    return;
                IfcDistributionSystemEnum pdt = IfcDistributionSystemEnum.NOTDEFINED;
                int type = 0;
                // If the type cannot be read, the solve also ends with no output.
                if (!DA.GetData(1, ref type))
                    return;
                try
                { pdt = (IfcDistributionSystemEnum)type; }
                catch (Exception) { }
                // The host is passed through an as-cast, which yields null when the wrapped value
                // is not an IfcSpatialElement. Guid comes from getGuid applied to the Guid text.
                ZenviNia.Ifc.IfcDistributionSystem bse = new ZenviNia.Ifc.IfcDistributionSystem(bldg.Value as ZenviNia.Ifc.IfcSpatialElement, name, pdt) 
                { Guid=getGuid(elementTag), Description=Description, ObjectType=ObjectType, LongName=LongName };

                // The wrapped entity goes to output 0, and the same entity object is then handed
                // to setData.
                DA.SetData(0, new GH_IFCDistributionSystem(bse));
                setData(bse);
            }
            catch (Exception ex)
            {
                // Any exception becomes an error message carrying its text and stack trace. An
                // exception raised before SetData leaves output 0 unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Opening Ifc DistributionSystem caused exception.  " +
                    ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this fixed Guid, so it must
        /// stay unchanged.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("29EDA88A-12A1-49D9-8139-37A69CD5BD8E"); } }
        protected override System.Drawing.Bitmap Icon { get { return Resources.IfcDistribution; } }
    }

    /// <summary>
    /// Hidden variant with six text inputs and its own list of system names; it builds the same
    /// entity type as the component above.
    /// </summary>
    public class ggCreateIFCDistributionSystem_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCDistributionSystem_OBSOLETE() : base("Create IfcDistributionSystem", "DistributionSystem", "Create a IfcDistributionSystem entity", belvaFenPriority.GgCategory_IFC, belvaFenPriority.GgSubCategory_IFC_FAKECOLUMN) { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while its ComponentGuid still lets
        /// definitions that contain it load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSpatialElement", "Reference", "IfcSpatialElement", GH_ParamAccess.item);
            ParamIfcDistributionSystemType type = new ParamIfcDistributionSystemType();
            ParamIfcDistributionSystemType sType = type;
            // Labels come from the local DistributionSystemEnum and not from
            // IfcDistributionSystemEnum, so they follow this class's own 44-value order.
            string[] names = Enum.GetNames(typeof(DistributionSystemEnum));
            ggGHBasic.AddNamedValues(sType, names);
            // The default of 43 is the last entry of DistributionSystemEnum, NOTDEFINED.
            type.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(43));

            pManager.AddParameter(type, "Type", "Type", "Distribution System Type", GH_ParamAccess.item);
            int index = pManager.AddTextParameter("Guid", "Guid", "Guid. Leave blank to auto generate", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Nam", "Impact Protection Aid Name.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Impact Protection Aid Description.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongName", "Long", "Impact Protection Aid Long Name.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("PredefinedType", "Def", "Predefined Type.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ObjectType", "Typ", "Impact Protection Aid Object Type.", GH_ParamAccess.item, "");
            // Makes all six text inputs optional: ObjectType is the last parameter (index+5), and
            // index to index+4 cover Guid through PredefinedType.
            pManager[pManager.ParamCount - 1].Optional = pManager[index].Optional = pManager[index + 1].Optional = pManager[index + 2].Optional = pManager[index + 3].Optional = pManager[index + 4].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("DistributionSystem", "DistSys", "DistributionSystem", GH_ParamAccess.item);
        }
        public enum DistributionSystemEnum { AIRCONDITIONING, AUDIOVISUAL, CHEMICAL, CHILLEDWATER, COMMUNICATION, COMPRESSEDAIR, CONDENSERWATER, CONTROL, CONVEYING, DATA, DISPOSAL, DOMESTICCOLDWATER, DOMESTICHOTWATER, DRAINAGE, EARTHING, ELECTRICAL, ELECTROACOUSTIC, EXHAUST, FIREPROTECTION, FUEL, GAS, HAZARDOUS, HEATING, LIGHTING, LIGHTNINGPROTECTION, MUNICIPALSOLIDWASTE, OIL, OPERATIONAL, POWERGENERATION, RAINWATER, REFRIGERATION, SECURITY, SEWAGE, SIGNAL, STORMWATER, TELEPHONE, TV, VACUUM, VENT, VENTILATION, WASTEWATER, WATERSUPPLY, USERDEFINED, NOTDEFINED };

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "", LongName = "", Description = "", ObjectType = "", elementTag = "", predefinedType = "";
                // Positions here are 2 Guid, 3 Name, 4 Description, 5 LongName, 6 PredefinedType
                // and 7 ObjectType. ObjectType sits one slot later than in the component above.
                DA.GetData(3, ref name);
                DA.GetData(4, ref Description);
                DA.GetData(5, ref LongName);
                DA.GetData(6, ref predefinedType);
                DA.GetData(7, ref ObjectType);
                DA.GetData(2, ref elementTag);

                GH_IFCSpatialElement bldg = null;
                if (!DA.GetData(0, ref bldg))
                    return;
                IfcDistributionSystemEnum pdt = IfcDistributionSystemEnum.NOTDEFINED;
                DistributionSystemEnum usertype = DistributionSystemEnum.NOTDEFINED;
                int type = 0;
                if (!DA.GetData(1, ref type))
                    return;
                try
                {
                    // The integer picks a name from the local enum, and that name is parsed into
                    // IfcDistributionSystemEnum, so values match by name, not by number. For
                    // example, 43 gives NOTDEFINED, which parses to the same name. When the name
                    // is absent from the Ifc enum, TryParse sets pdt to that enum's zero value
                    // instead of keeping NOTDEFINED.
                    usertype = (DistributionSystemEnum)type;
                    Enum.TryParse<IfcDistributionSystemEnum>(usertype.ToString(), out pdt);
                }catch(Exception) { }
                ZenviNia.Ifc.IfcDistributionSystem bse = new ZenviNia.Ifc.IfcDistributionSystem(bldg.Value as ZenviNia.Ifc.IfcSpatialElement, name, pdt) 
                { Guid=getGuid(elementTag), Description=Description, ObjectType=ObjectType, LongName=LongName };

                // Output and setData follow the same order as in the current component.
                DA.SetData(0, new GH_IFCDistributionSystem(bse));
                setData(bse);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Opening Ifc DistributionSystem caused exception.  " +
                    ex.Message + ex.StackTrace);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("A3108C72-DC4E-4322-BABF-778A4D7A76FD"); } }
        protected override System.Drawing.Bitmap Icon { get { return Resources.IfcDistribution; } }
    }
    /// <summary>
    /// Enum-backed parameter used for the Type input of both components; its value is read by
    /// GetData into an int. The fixed Guid identifies this parameter type.
    /// </summary>
    public class ParamIfcDistributionSystemType : ggEnumParam<ggCreateIFCDistributionPort.DistributionSystemEnum> 
    {
        public ParamIfcDistributionSystemType() : base() { }
        public override Guid ComponentGuid { get { return new Guid("D07202D8-7BD2-4844-93CB-F7E2258B1379"); } }
    }
}
