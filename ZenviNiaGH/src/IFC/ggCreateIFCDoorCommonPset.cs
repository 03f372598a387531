/*
 * Defines two Grasshopper components that build IFC door data from user inputs, taking their
 * entities from belvaFenPriority.Instance.Database. The first reads up to sixteen optional inputs.
 * It wraps each one that has a value as a named single-value property, and groups them into a
 * property set called Pset_DoorCommon. The second builds one IfcDoorLiningProperties object from a
 * name, identifier text, description and numeric dimensions, but only when a name can be read.
 * Each component builds its result completely, then passes it to the inherited setData method and
 * places it on its single output.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Types = Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component that turns door attributes into a Pset_DoorCommon property set, or
    /// produces no output when no attribute yields a property.
    /// </summary>
    public class ggCreateIFCDoorCommonPset : ggGHComp
    {
        /// <summary>
        /// The septenary flag places the component in the seventh group of its panel, and the
        /// obscure flag keeps it off the main panel display so it is found through search or the
        /// dropdown.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary | GH_Exposure.obscure; } }
        public ggCreateIFCDoorCommonPset() : 
            base(ggGHStrings.NamePrefix + "Assemblies", "door common", "create IfcPropertySet for IfcDoor", ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + "Assemblies")
              { }
        /// <summary>
        /// Status codes offered on the status input. A chosen code is later matched by name, not by
        /// number, to a PEnum_Status member, so these names must agree with that enum's names.
        /// </summary>
        public enum Status
        {
            NEW = 0,
            EXISTING = 1,
            DEMOLISH = 2,
            TEMPORARY = 3,
            OTHER = 4,
            NOTKNOWN = 5,
            UNSET = 6
        };
        /// <summary>
        /// Input indices 0 to 15 follow the order of the Add calls here, and SolveInstance reads
        /// them by those same indices, so inserting or reordering an input shifts every later read.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Reference", "ref", "The tag string, often the moniker or other identifier", GH_ParamAccess.item);
            ParamIfcStatus stat = new ParamIfcStatus(); 
            // Enum.GetNames returns the names sorted by their underlying values, so the list runs
            // from NEW (0) to UNSET (6).
            ggGHBasic.AddNamedValues(stat, Enum.GetNames(typeof(Status)));
            // The default value 5 is NOTKNOWN, which SolveInstance treats as "leave Status out",
            // so an untouched status input adds no property.
            stat.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(5));
            pManager.AddParameter(stat, "Status", "sta", "Status", GH_ParamAccess.item);
            pManager.AddTextParameter("Handing", "hd", "Either RIGHTHAND or LEFTHAND", GH_ParamAccess.item);
            pManager.AddTextParameter("Reference Tag Serial", "rts", "", GH_ParamAccess.item);
            pManager.AddTextParameter("Frame Depth", "fd", "depth of the door frame", GH_ParamAccess.item);
            pManager.AddTextParameter("Frame Thickness", "ft", "thickness of the door frame", GH_ParamAccess.item);
            pManager.AddTextParameter("Operation Type", "op", "Operation type of the door", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Fire Exit", "fx", "", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Smoke Stop", "sp", "Smoke stop of the door", GH_ParamAccess.item);
            pManager.AddTextParameter("Acoustic Rating", "ar", "Acoustic rating of the door", GH_ParamAccess.item);
            pManager.AddTextParameter("Fire Rating", "fr", "Fire resistance rating for the timetag process", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Security", "sec", "Indicates whether the door is part of a security system", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Self Closing", "sc", "Indicates whether the door is fitted with an automatic closing device.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Hinge Swivel", "hs", "", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Extra Flag 1", "ef1", "", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Extra Flag 2", "ef2", "", GH_ParamAccess.item);
            // Marks all sixteen inputs optional, so the component runs with any subset connected
            // and each missing one is simply skipped.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional =
                pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional =
                pManager[12].Optional = pManager[13].Optional = pManager[14].Optional = pManager[15].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcPropertySet", "pSet", "IfcPropertySet containing optional attributes of IfcDoor", GH_ParamAccess.item);
        }
        /// <summary>
        /// Each present input is wrapped in an IfcPropertySingleValue under the schema version from
        /// belvaFenPriority. The shared ids list gathers identifiers from every property and
        /// from the set itself.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Each wrapper starts as null, and GetData leaves it null when the input has no data.
            // The later null checks rely on this to tell a missing input from a supplied one.
            Types.GH_String reference = null;
            DA.GetData(0, ref reference);
            Types.GH_String referenceTagSerial = null;
            // stat stays UNSET when the status input yields no integer, because the conversion
            // block below runs only after a successful read.
            PEnum_Status stat = PEnum_Status.UNSET;
            Status status = Status.UNSET;
            int temp = 0;
            if (DA.GetData(1, ref temp))
            {
                try
                {
                    // Converts the integer by way of the local enum's name. For example, 2 becomes
                    // Status.DEMOLISH, then the text "DEMOLISH", which TryParse looks up among the
                    // PEnum_Status names.
                    status = (Status)temp;
                    Enum.TryParse(status.ToString(), out stat);
                }
                catch (Exception)
                {
                    stat = PEnum_Status.UNSET;
                }
            }
            Types.GH_String handing = null;
            DA.GetData(2, ref handing);
            DA.GetData(3, ref referenceTagSerial);
            Types.GH_String frameDepth = null;
            DA.GetData(4, ref frameDepth);
            Types.GH_String frameThickness = null;
            DA.GetData(5, ref frameThickness);
            Types.GH_String operationType = null;
            DA.GetData(6, ref operationType);
            Types.GH_Boolean fireExit = null;
            DA.GetData(7, ref fireExit);
            Types.GH_Boolean smokeStop = null;
            DA.GetData(8, ref smokeStop);
            Types.GH_String acousticRating = null;
            DA.GetData(9, ref acousticRating);
            Types.GH_String fireRating = null;
            DA.GetData(10, ref fireRating);
            Types.GH_Boolean security = null;
            DA.GetData(11, ref security);
            Types.GH_Boolean selfClosing = null;
            DA.GetData(12, ref selfClosing);
            Types.GH_Boolean hingeSwivel = null;
            DA.GetData(13, ref hingeSwivel);
            Types.GH_Boolean extraFlag1 = null;
            DA.GetData(14, ref extraFlag1);
            Types.GH_Boolean extraFlag2 = null;
            DA.GetData(15, ref extraFlag2);
            // The same ids list is handed to every property constructor and then to the set
            // constructor, so it collects entries across the whole set before setData receives it.
            List<int> ids = new List<int>();
            List<IfcProperty> properties = new List<IfcProperty>();
            if (reference != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference", new IfcIdentifier(reference.Value), ids));
            // Status is the one input tested against a value instead of null. NOTKNOWN, which
            // includes the input's default of 5, omits it, while any other resulting member is
            // written as its name in a label.
            if (stat != PEnum_Status.NOTKNOWN)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Status", new IfcLabel(stat.ToString()), ids));
            if (referenceTagSerial != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ReferenceTagSerial", new IfcLabel(referenceTagSerial.Value), ids));
            if (handing != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Handing", new IfcLabel(handing.Value), ids));
            if (frameDepth != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FrameDepth", new IfcLabel(frameDepth.Value), ids));
            if (frameThickness != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FrameThickness", new IfcLabel(frameThickness.Value), ids));
            if (operationType != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "OperationType", new IfcLabel(operationType.Value), ids));
            if (fireExit != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FireExit", new IfcBoolean(fireExit.Value), ids));
            // SmokeStop is stored as a boolean, AcousticRating and FireRating as labels, the value
            // types that Pset_DoorCommon gives them.
            if (smokeStop != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "SmokeStop", new IfcBoolean(smokeStop.Value), ids));
            if (acousticRating != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "AcousticRating", new IfcLabel(acousticRating.Value), ids));
            if (fireRating != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FireRating", new IfcLabel(fireRating.Value), ids));
            if (security != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Security", new IfcBoolean(security.Value), ids));
            if (selfClosing != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "SelfClosing", new IfcBoolean(selfClosing.Value), ids));
            if (hingeSwivel != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "HingeSwivel", new IfcBoolean(hingeSwivel.Value), ids));
            if (extraFlag1 != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ExtraFlag1", new IfcBoolean(extraFlag1.Value), ids));
            if (extraFlag2 != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ExtraFlag2", new IfcBoolean(extraFlag2.Value), ids));
            // With no property to hold, the method returns before creating a set, so the output
            // stays empty rather than carrying an empty Pset_DoorCommon.
            if (properties.Count == 0)
                return;
            // The set is built only after every property exists, so it receives the finished
            // property list together with the ids those properties added.
            GH_IFCPropertySet pset = new GH_IFCPropertySet(new IfcPropertySet("Pset_DoorCommon", properties, ids));
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, pset);
        }
        public override Guid ComponentGuid
        {
            // Grasshopper uses this value to identify the component type in saved definitions, so
            // changing it breaks the link to existing files.
            get { return new Guid("00000000-0000-0000-0000-000000000001"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgf;
            }
        }
    }
    /// <summary>
    /// Grasshopper component that creates IfcDoorLiningProperties from a name and optional lining,
    /// threshold, transom, casing and panel-offset dimensions.
    /// </summary>
    public class ggCreateIFCDoorLiningProperties : ggGuidCompIFC
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        public ggCreateIFCDoorLiningProperties() : base(ggGHStrings.NamePrefix + "Assemblies", "door lining properties", "create IfcDoorLiningProperties", ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + "Assemblies")
              {  }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each Add call returns the new input's index, and indexing pManager with it gives the
            // parameter object, so its Optional flag can be set below.
            IGH_Param param = pManager[pManager.AddTextParameter("GUID", "id", "unique identifier for this instance of IfcDoorLiningProperties", GH_ParamAccess.item, "")];
            IGH_Param param2 = pManager[pManager.AddTextParameter("Name", "", "Name", GH_ParamAccess.item, "Door Lining")];
            IGH_Param param3 = pManager[pManager.AddTextParameter("Description", "des", "", GH_ParamAccess.item, "")];
            IGH_Param param4 = pManager[pManager.AddNumberParameter("Lining Depth", "dlng", "Lining Depth", GH_ParamAccess.item)]; 
            IGH_Param param5 = pManager[pManager.AddNumberParameter("Lining Thickness", "tlng", "Lining Thickness", GH_ParamAccess.item)];
            IGH_Param param6 = pManager[pManager.AddNumberParameter("Threshold Depth", "dth", "Threshold Depth", GH_ParamAccess.item)];
            IGH_Param param7 = pManager[pManager.AddNumberParameter("Threshold Thickness", "tth", "Threshold Thickness", GH_ParamAccess.item)];
            IGH_Param param8 = pManager[pManager.AddNumberParameter("Transom Thickness", "ttrm", "Transom Thickness", GH_ParamAccess.item)];
            IGH_Param param9 = pManager[pManager.AddNumberParameter("Lining Offset", "oflng", "Lining Offset", GH_ParamAccess.item)];
            IGH_Param param10 = pManager[pManager.AddNumberParameter("Threshold Offset", "ot", "Threshold Offset", GH_ParamAccess.item)];
            IGH_Param param11 = pManager[pManager.AddNumberParameter("Transom Offset", "otrm", "Transom Offset", GH_ParamAccess.item)];
            IGH_Param param12 = pManager[pManager.AddNumberParameter("Casing Thickness", "tc", "Casing Thickness", GH_ParamAccess.item, 0)];
            IGH_Param param13 = pManager[pManager.AddNumberParameter("Casing Depth", "dc", "Casing Depth", GH_ParamAccess.item, 0)];
            IGH_Param param14 = pManager[pManager.AddNumberParameter("Line To Panel Offset Right", "ox", "Line To Panel Offset Right", GH_ParamAccess.item, 0)];
            IGH_Param param15 = pManager[pManager.AddNumberParameter("Line To Panel Offset Up", "oy", "Line To Panel Offset Up", GH_ParamAccess.item, 0)];
            // Every input except Name (index 1) is made optional. Name is still normally supplied
            // through its default "Door Lining", so the object is built unless that default is
            // cleared or replaced with no data.
            param15.Optional = param14.Optional = true;
            param13.Optional = param12.Optional = param11.Optional = param10.Optional = param9.Optional = param8.Optional = param7.Optional = param6.Optional = param5.Optional = param4.Optional = param3.Optional = param.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcDoorLiningProperties", "dlp", "IfcDoorLiningProperties for a door type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // id stays the empty string when the GUID input gives nothing, and this value is
            // passed unchanged to getGuid.
            string id = "";
            DA.GetData(0, ref id);
            string name = "";
            // The whole object is built only when a name is read. Otherwise the component leaves
            // its output empty and calls neither SetData nor setData.
            if (DA.GetData(1, ref name))
            {
                IfcDoorLiningProperties dlp = new IfcDoorLiningProperties(belvaFenPriority.Instance.Database);
                dlp.Name = name;
                dlp.Guid = getGuid(id);
                string description = "";
                if (DA.GetData(2, ref description))
                    dlp.Description = description;
                // Each numeric field is assigned only when its input returns a number. A missing
                // input leaves that field as the constructor set it, not forced to zero.
                double d = 0;
                if (DA.GetData(3, ref d))
                    dlp.mLiningDepth = d;
                double thickness = 0;
                if (DA.GetData(4, ref thickness))
                    dlp.mLiningThickness = thickness;
                double depthth = 0;
                if (DA.GetData(5, ref depthth))
                    dlp.mThresholdDepth = depthth;
                double thicknessth = 0;
                if (DA.GetData(6, ref thicknessth))
                    dlp.mThresholdThickness = thicknessth;
                double thicknesstr = 0;
                if (DA.GetData(7, ref thicknesstr))
                    dlp.mTransomThickness = thicknesstr;
                // Index 10 is Transom Offset, read here before Lining Offset (8) and Threshold
                // Offset (9). Each read fills its own field, so this order does not change the
                // result.
                double offsettr = 0;
                if (DA.GetData(10, ref offsettr))
                    dlp.mTransomOffset = offsettr;
                double offsetli = 0;
                if (DA.GetData(8, ref offsetli))
                    dlp.mLiningOffset = offsetli;
                double offsetth = 0;
                if (DA.GetData(9, ref offsetth))
                    dlp.mThresholdOffset = offsetth;
                double thickc = 0;
                if (DA.GetData(11, ref thickc))
                    dlp.mCasingThickness = thickc;
                double dc = 0;
                if (DA.GetData(12, ref dc))
                    dlp.mCasingDepth = dc;
                // Indices 13 and 14 are the right and up panel offsets, which are stored in the X
                // and Y fields respectively.
                double ox = 0;
                if (DA.GetData(13, ref ox))
                    dlp.mLiningToPanelOffsetX = ox;
                double oy = 0;
                if (DA.GetData(14, ref oy))
                    dlp.mLiningToPanelOffsetY = oy;
                // The output receives the wrapper around dlp, and the same dlp instance is then
                // passed to setData.
                DA.SetData(0, new GH_IFCDoorLiningProperties(dlp));
                setData(dlp);
            }
        }
        public override Guid ComponentGuid
        {
            // Identifies this component type in saved definitions and must stay distinct from the
            // door common component's value.
            get { return new Guid("00000000-0000-0000-0000-000000000002"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgf;
            }
        }

    }
}
