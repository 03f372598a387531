/*
 * Grasshopper components that build IFC values and entities from their inputs: a telecom address,
 * a date, a date-time, two kinds of duration, a process precedence and an assigns-to-process
 * relationship. Each component registers its inputs in a fixed order and SolveInstance reads them
 * back by index, so the registration order and the indexes used in SolveInstance must change
 * together. Integer inputs that choose an enumeration value are cast to a local enum, and its
 * member name is then parsed into the matching library enum. The components derived from ggGHComp
 * also pass the object they build to setData.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCTelecomAddress : ggGHComp
    {
        public ggCreateIFCTelecomAddress() : base(ao.bla + awn.uzl(82498), awn.uzl(82517), awn.uzl(82525), ao.bkx, ao.blc + awn.uzl(82546)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// Enum.GetNames returns these names in value order, so the list shown on the input matches
        /// the integer values. The names are later parsed into IfcAddressTypeEnum by name, so each
        /// name here must also exist there for the value to carry over.
        /// </summary>
        public enum AddressTypeEnum { OFFICE = 0, SITE = 1, HOME = 2, DISTRIBUTIONPOINT = 3, USERDEFINED = 4, NOTDEFINED = 5 };
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string [] strs = Enum.GetNames(typeof(AddressTypeEnum));         
            // The default of 5 is NOTDEFINED. The description is extended with the enum names so
            // the user can see which integer picks which address type.
            pManager.AddIntegerParameter(awn.uzl(82553), awn.uzl(82433), awn.uzl(82447) + ggGHBasic.ListPaths(strs), GH_ParamAccess.item, 5);
            // The cast is checked so that AddNamedValues is only called when input 0 really is an
            // integer parameter.
            if((pManager[0] as Param_Integer) != null)
                ggGHBasic.AddNamedValues((pManager[0] as Param_Integer), strs);
            pManager.AddTextParameter(awn.uzl(82473), awn.uzl(82493), awn.uzl(82572), GH_ParamAccess.item, awn.uzl(81599));
            pManager.AddTextParameter(awn.uzl(82569), awn.uzl(82590), awn.uzl(82594), GH_ParamAccess.item, null);
            pManager.AddTextParameter(awn.uzl(81013), awn.uzl(80898), awn.uzl(80912), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(81111), awn.uzl(81124), awn.uzl(81676), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(81883), awn.uzl(82427), awn.uzl(81432), GH_ParamAccess.item, null);
            pManager.AddTextParameter(awn.uzl(81615), awn.uzl(81639), awn.uzl(81541), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(80204), awn.uzl(80236), awn.uzl(80234), GH_ParamAccess.item, null);
            pManager.AddTextParameter(awn.uzl(80357), awn.uzl(80374), awn.uzl(80372), GH_ParamAccess.list, null);

            // Input 0 stays required but has a default. Every other input is optional, so one that
            // is left empty just skips its assignment in SolveInstance.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(80119), awn.uzl(78019), awn.uzl(80119), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<string> emails = new List<string>();
            List<string> faxes = new List<string>();
            List<string> phones = new List<string>();
            List<string> ids = new List<string>();
            int iInp = 0;
            // These start empty but are only copied to the address when the matching GetData call
            // succeeds, so an empty input never overwrites the address fields.
            string desc = "", userDef = "", pager = "", home = "";
            AddressTypeEnum addType = AddressTypeEnum.NOTDEFINED;
            // A new address is created on every solve, tied to the current database of
            // belvaFenPriority.Instance, so no state carries over between solutions.
            IfcTelecomAddress telAddress = new IfcTelecomAddress(belvaFenPriority.Instance.Database);
            if (DA.GetData(0, ref iInp))
            {
                try
                {
                    // The mapping goes through the member name, not the number. For example, 3 is
                    // cast to DISTRIBUTIONPOINT, its name is "DISTRIBUTIONPOINT", and that name is
                    // parsed into IfcAddressTypeEnum.DISTRIBUTIONPOINT. When TryParse fails, it
                    // sets mPurpose to the default value of IfcAddressTypeEnum.
                    addType = (AddressTypeEnum)iInp;
                    Enum.TryParse<IfcAddressTypeEnum>(addType.ToString(), out telAddress.mPurpose);
                }
                catch (Exception) {}
            }
            if (DA.GetData(1, ref desc))
                telAddress.Description = desc;
            if (DA.GetData(2, ref userDef))
                telAddress.UserDefinedPurpose = userDef;
            // The list inputs are appended with AddRange only when reading succeeds, so the
            // address collections get exactly the wired items, in wire order.
            if (DA.GetDataList(3, phones))
                telAddress.TelephoneNumbers.AddRange(phones);
            if (DA.GetDataList(4, faxes))
                telAddress.FacsimileNumbers.AddRange(faxes);
            if (DA.GetData(5, ref pager))
                telAddress.PagerNumber = pager;
            if (DA.GetDataList(6, emails))
                telAddress.ElectronicMailAddresses.AddRange(emails);
            if (DA.GetData(7, ref home))
                telAddress.WWWHomePageURL = home;
            if (DA.GetDataList(8, ids))
                telAddress.MessagingIDs.AddRange(ids);

            // The address is handed to setData before it is wrapped for output, and the same
            // instance goes to both.
            setData(telAddress);
            DA.SetData(0, new GH_IFCAddress(telAddress));
        }

        public override Guid ComponentGuid { get { return new Guid(awn.uzl(78032)); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vei; } }
    }
    /// <summary>
    /// Turns a Grasshopper time value into an IfcDate and outputs it wrapped as a simple IFC value.
    /// No output is set when the time input cannot be read.
    /// </summary>
    public class ggCreateIFCDate : GH_Component
    {
        public ggCreateIFCDate() : base(ao.bla + awn.uzl(77990), awn.uzl(77987), awn.uzl(77994), ao.bkx, ao.blc + awn.uzl(78013)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTimeParameter(awn.uzl(78656), awn.uzl(78669), awn.uzl(78667), GH_ParamAccess.item);                    
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(78682), awn.uzl(78713), awn.uzl(78682), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Time ghDate = null;
            if (DA.GetData(0, ref ghDate))
            {
                // GH_Time.Value is a DateTime, and that DateTime is passed as-is to IfcDate.
                DA.SetData(0, new GH_IFCSimpleValue(new IfcDate(ghDate.Value)));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(78599)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Does the same as the date component, but builds an IfcDateTime from the incoming DateTime,
    /// so the time of day is passed along as well.
    /// </summary>
    public class ggCreateIFCDateTime : GH_Component
    {
        public ggCreateIFCDateTime() : base(ao.bla + awn.uzl(78771), awn.uzl(78776), awn.uzl(78403), ao.bkx, ao.blc + awn.uzl(78430)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTimeParameter(awn.uzl(78437), awn.uzl(78442), awn.uzl(78437), GH_ParamAccess.item);                    
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(78355), awn.uzl(78391), awn.uzl(78355), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Time ghDate = null;
            if (DA.GetData(0, ref ghDate))
            {
                DA.SetData(0, new GH_IFCSimpleValue(new IfcDateTime(ghDate.Value)));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(77147)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcDuration from whole years, months and days. Each input defaults to 0, so a bare
    /// component outputs a duration in which all three are zero.
    /// </summary>
    public class ggCreateIFCDuration : GH_Component
    {
        public ggCreateIFCDuration() : base(ao.bla + awn.uzl(81492), awn.uzl(81524), awn.uzl(81535), ao.bkx, ao.blc + awn.uzl(81419)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter(awn.uzl(80720), awn.uzl(80757), awn.uzl(80720), GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter(awn.uzl(80755), awn.uzl(76188), awn.uzl(80755), GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter(awn.uzl(76186), awn.uzl(75854), awn.uzl(76186), GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(75863), awn.uzl(121811), awn.uzl(75863), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int years = 0, months = 0, days = 0;
            // The nested reads set output only when all three inputs can be read, and a failure on
            // any of them leaves the output empty. For example, years 1, months 2 and days 3 give
            // an IfcDuration with Years=1, Months=2 and Days=3, while its other members keep
            // whatever IfcDuration initializes them to.
            if (DA.GetData<int>(2, ref days))
                if (DA.GetData<int>(1, ref months))
                    if (DA.GetData<int>(0, ref years))
                        DA.SetData(0, new GH_IFCDuration(new IfcDuration() { Years = years, Months = months, Days = days}));
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(121809)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Extends the duration component with hours, minutes and seconds. Seconds is a double, so
    /// fractional seconds such as 1.5 are kept.
    /// </summary>
    public class ggCreateIFCDurationPrecise : GH_Component
    {
        public ggCreateIFCDurationPrecise() : base(ao.bla + awn.uzl(121848), awn.uzl(121737), awn.uzl(121744), ao.bkx, ao.blc + awn.uzl(121780)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter(awn.uzl(121787), awn.uzl(121413), awn.uzl(121787), GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter(awn.uzl(121411), awn.uzl(121418), awn.uzl(121411), GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter(awn.uzl(121416), awn.uzl(121429), awn.uzl(121416), GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter(awn.uzl(121427), awn.uzl(121437), awn.uzl(121427), GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter(awn.uzl(121435), awn.uzl(121418), awn.uzl(121435), GH_ParamAccess.item, 0);
            // Seconds is read as a number rather than an integer, with a default of 0.
            pManager.AddNumberParameter(awn.uzl(121443), awn.uzl(121451), awn.uzl(121443), GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(121449), awn.uzl(121469), awn.uzl(121449), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int minutes = 0, hours = 0, days = 0, months = 0, years = 0;
            double seconds = 0;
            // The reads run from the last input to the first, and output is produced only when all
            // six succeed. With the defaults this means an all-zero duration.
            if (DA.GetData<double>(5, ref seconds))
                if (DA.GetData<int>(4, ref minutes))
                    if (DA.GetData<int>(3, ref hours))
                        if (DA.GetData<int>(2, ref days))
                            if (DA.GetData<int>(1, ref months))
                                if (DA.GetData<int>(0, ref years))
                                    DA.SetData(0, new GH_IFCDuration(new IfcDuration() { Years = years, Months = months, Days = days, Hours=hours, Minutes=minutes, Seconds=seconds}));
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(121467)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds a precedence link that names a preceding process, an optional lag time and a sequence
    /// type. The link is rejected when the active database targets IFC2x3.
    /// </summary>
    public class ggCreateIFCProcessPrecedence : ggGHComp
    {
        public ggCreateIFCProcessPrecedence() : base(ao.bla + awn.uzl(121378), awn.uzl(121393), awn.uzl(121401), ao.bkx, ao.blc + awn.uzl(121535)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(120790), awn.uzl(119636), awn.uzl(120790), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(119648), awn.uzl(114615), awn.uzl(119648), GH_ParamAccess.item);

            string[] strs = Enum.GetNames(typeof(SequenceEnum));
            // The default of 2 is FINISH_START. As with the address type, the names are shown in
            // the description and attached as named values.
            pManager.AddIntegerParameter(awn.uzl(114283), awn.uzl(114288), awn.uzl(114283) + ggGHBasic.ListPaths(strs), GH_ParamAccess.item, 2);
            if ((pManager[2] as Param_Integer) != null)
                ggGHBasic.AddNamedValues((pManager[2] as Param_Integer), strs);
            // Only the lag time can be left unconnected. The process input is required, and the
            // sequence input has a default.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(114212), awn.uzl(114373), awn.uzl(114371), GH_ParamAccess.item);
        }
        /// <summary>
        /// The members mirror IfcSequenceEnum by name, because the chosen member is converted by
        /// parsing its name.
        /// </summary>
        public enum SequenceEnum { START_START = 0, START_FINISH = 1, FINISH_START = 2, FINISH_FINISH = 3, USERDEFINED = 4, NOTDEFINED = 5 };
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The release is read from the shared database on every solve, so switching the
            // database release changes the result without any input changing.
            ReleaseVersion release = belvaFenPriority.Instance.Database.mRelease;
            if (release == ReleaseVersion.IFC2x3)
            {
                // An error message is reported and the method returns before any input is read, so
                // no output is set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(114396));
                return;
            }
            GH_IFCProcess ghPrecedesProcess = null;
            if (DA.GetData(0, ref ghPrecedesProcess))
            {
                GH_IFCLagTime ghLagTime = null;
                // The result of this read is ignored. If the optional lag time is missing,
                // ghLagTime stays null and null is passed on as the lag.
                DA.GetData(1, ref ghLagTime);

                // Both variables start at FINISH_START, so when the sequence input cannot be read,
                // seq keeps that value.
                SequenceEnum sequence = SequenceEnum.FINISH_START;
                IfcSequenceEnum seq = IfcSequenceEnum.FINISH_START;
                int iSq = 0;
                if (DA.GetData(2, ref iSq))
                    try
                    {
                        sequence = (SequenceEnum)iSq;
                        // The value used is whatever TryParse leaves in seq. For example, 0
                        // becomes START_START by name.
                        Enum.TryParse<IfcSequenceEnum>(sequence.ToString(), out seq);
                    }
                    catch (Exception) { }
                
                // The process wrapper's Value is cast directly to IfcProcess. The lag time's Value
                // is cast only when a lag time was supplied.
                DA.SetData(0, new GH_ProcessPrecedes(new ProcessPrecedes(((IfcProcess)ghPrecedesProcess.Value), ghLagTime == null ? null : ((IfcLagTime)ghLagTime.Value), seq)));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(114347)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Relates a process to a list of object definitions, with an optional quantity, and outputs
    /// the relationship as a generic IFC entity.
    /// </summary>
    public class ggCreateIFCRelAssignsToProcess : ggGHComp
    {
        public ggCreateIFCRelAssignsToProcess() : base(ao.bla + awn.uzl(113005), awn.uzl(106887), awn.uzl(106932), ao.bkx, ao.blc + awn.uzl(106582)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(102523), awn.uzl(102554), awn.uzl(102552), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(103235), awn.uzl(103262), awn.uzl(103235), GH_ParamAccess.list);
            pManager.AddGenericParameter(awn.uzl(103288), awn.uzl(103174), awn.uzl(103427), GH_ParamAccess.item);

            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(103313), awn.uzl(103336), awn.uzl(103350), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCProcess ghProcess = null;
            // The method returns without output when the process input cannot be read.
            bool success = DA.GetData(0, ref ghProcess);
            if (!success)
                return;

            List<GH_IFCObjectDefinition> ghDefs = new List<GH_IFCObjectDefinition>();
            // The list of object definitions is required. If it cannot be read, nothing is built.
            success = DA.GetDataList(1, ghDefs);
            if (!success)
                return;
        
            // Each wrapper's Value is converted with as, so an item that is not an
            // IfcObjectDefinition becomes a null entry in the list instead of raising an error.
            // The process is converted the same way.
            IfcRelAssignsToProcess proc = new IfcRelAssignsToProcess(ghProcess?.Value as IfcProcess, ghDefs.ConvertAll(x => x.Value as IfcObjectDefinition));
            GH_IFCMeasureWithUnit ghMWU = null;
            // The quantity is set only when the optional input can be read. Otherwise
            // QuantityInProcess keeps the value the constructor gave it.
            if (DA.GetData(2, ref ghMWU))
                proc.QuantityInProcess = (ghMWU.Value as IfcMeasureWithUnit);

            // The relationship is wrapped once. That wrapper is sent to the output first, and then
            // its Value is passed to setData.
            GH_IFCEntity gh = new GH_IFCEntity(proc);
            DA.SetData(0, gh);
            setData(gh.Value);
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(102977)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
