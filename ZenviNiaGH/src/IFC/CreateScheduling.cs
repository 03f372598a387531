/*
 * Grasshopper components that each build one IFC scheduling entity: a sequence between two
 * processes, a time period, a lag time, a work time or a work calendar. Each SolveInstance reads
 * its inputs through DA and maps an integer choice onto the matching Ifc enum by name. It then
 * builds the entity against the shared database from belvaFenPriority.Instance, hands it to
 * setData and outputs it in a GH wrapper. Outputs chain together: a lag time feeds the sequence's
 * TL input, and work times feed the calendar's lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Links two existing processes into an IfcRelSequence, with an optional lag and a sequence
    /// type chosen by integer index.
    /// </summary>
    public class ggCreateIFCRelSequence : ggGHComp
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        public ggCreateIFCRelSequence() : base("ggToolIfcRelSequence", "IfcRelSequence", "Create an IfcRelSequence component.", "ZenviNia", "IFCToolset") { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Process 1", "P1", "Process link from", GH_ParamAccess.item);
            pManager.AddGenericParameter("Process 1", "P2", "Process link to", GH_ParamAccess.item);
            pManager.AddGenericParameter("Time Lag", "TL", "Optional lag time", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(SequenceEnum));
            // The default is the integer value of FINISH_START, which is 2 given the declaration
            // order of SequenceEnum, so the index is an ordinal into that enum.
            pManager.AddIntegerParameter("SequenceType", "ST", "Sequence Type: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)SequenceEnum.FINISH_START);
            // pManager[3] must stay the SequenceType parameter; inserting an input earlier shifts
            // this index and attaches the named values to the wrong parameter.
            ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // Marking the time lag optional lets GetData(2) return false when it is unconnected,
            // and the relation is then built without a TimeLag.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Process Sequence", "RS", "IfcRelSequence", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCProcess process1 = null;
            GH_IFCProcess process2 = null;
            GH_IFCLagTime timeLag = null;
            // Both processes are required; if either is missing the component returns without
            // setting any output.
            if (!DA.GetData(0, ref process1) || !DA.GetData(1, ref process2))
                return;
            IfcProcess p1 = (process1 as GH_IFCProcess).Value as IfcProcess;
            IfcProcess p2 = (process2 as GH_IFCProcess).Value as IfcProcess;
            // When p2.IsChildOf(p1) is true, the link is refused with an error and no output is
            // produced.
            if (p2.IsChildOf(p1))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Circular sequences not allowed: " + p1.ToString() + ", " + p2.ToString());
                return;
            }
            IfcSequenceEnum sequenceType = IfcSequenceEnum.FINISH_START;
            int index = 0;
            // The index is cast to the local SequenceEnum and its name is parsed into
            // IfcSequenceEnum. This means the two enums are matched by name, not by numeric
            // position. For example, index 0 gives "START_START", which parses to
            // IfcSequenceEnum.START_START.
            if (DA.GetData(3, ref index))
            {
                try
                {
                    // If the parse fails, TryParse sets sequenceType to the default value of
                    // IfcSequenceEnum, not to the FINISH_START set above. An out-of-range index
                    // such as 9 yields the string "9", which Enum.TryParse accepts as a numeric
                    // value.
                    Enum.TryParse<IfcSequenceEnum>(((SequenceEnum)index).ToString(), out sequenceType);
                }
                catch { }
            }
            // The sequence type is set through the mSequenceType member in the object initializer,
            // right after the constructor links p1 to p2.
            IfcRelSequence rel = new IfcRelSequence(p1, p2) { mSequenceType = sequenceType };
            if(DA.GetData(2, ref timeLag))
                rel.TimeLag = (timeLag as GH_IFCLagTime).Value as IfcLagTime;

            GH_IFCEntity entity = new GH_IFCEntity(rel);
            DA.SetData(0, entity);
            // The entity is passed to setData after the output is set; both receive the same
            // IfcRelSequence instance.
            setData(entity.Value);
        }

        public enum SequenceEnum
        {
            START_START,
            START_FINISH,
            FINISH_START,
            FINISH_FINISH,
            USERDEFINED,
            NOTDEFINED
        }
        public override Guid ComponentGuid { get { return new Guid("{929BAF7C-84FA-4243-82B4-9CC9FAD36BD5}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcTimePeriod from a start and an end time, and refuses to run when the shared
    /// database targets IFC2x3.
    /// </summary>
    public class ggCreateIFCTimePeriod : ggGHComp
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        public ggCreateIFCTimePeriod() : base("ggToolIfcWorkTime", "IfcTimePeriod", "Create an IfcTimePeriod component.", "ZenviNia", "IFCToolset") { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("StartTime", "ST", "StartTime", GH_ParamAccess.item);
            pManager.AddGenericParameter("EndTime", "ET", "EndTime", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TimePeriod", "TP", "IfcTimePeriod", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            ReleaseVersion release = belvaFenPriority.Instance.Database.mRelease;
            // The release check comes before base.SolveInstance and before any input is read, so
            // an IFC2x3 database stops the solve with only an error message.
            switch (release)
            {
                case ReleaseVersion.IFC2x3:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcTimePeriod not available in IFC2x3");
                    return;
                default:
                    break;
            }
            base.SolveInstance(DA);
            // Both times start at DateTime.MinValue, so an input that GetData cannot read leaves
            // that bound at MinValue rather than failing.
            Grasshopper.Kernel.Types.GH_Time start = new Grasshopper.Kernel.Types.GH_Time(System.DateTime.MinValue);
            Grasshopper.Kernel.Types.GH_Time end = new Grasshopper.Kernel.Types.GH_Time(System.DateTime.MinValue);
            DA.GetData(0, ref start);
            DA.GetData(1, ref end);
            IfcTimePeriod t = new IfcTimePeriod(belvaFenPriority.Instance.Database, start.Value, end.Value);
            setData( t);
            DA.SetData(0, new GH_IFCTimePeriod(t));
        }

        public override Guid ComponentGuid { get { return new Guid("{58DC4FC8-B29B-40E1-8046-246FCC8CDD5F}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcLagTime from a duration, a task duration type, an optional name and a data
    /// origin.
    /// </summary>
    public class ggCreateIFCLagTime : ggGHComp
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        public ggCreateIFCLagTime() : base("ggToolIfcDuration", "IfcLagTime", "Create an IfcLagTime component.", "ZenviNia", "IFCToolset") { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "NA", "Name of time", GH_ParamAccess.item, "");
            string[] names = Enum.GetNames(typeof(DataOriginEnum));
            // The default is the ordinal of NOTDEFINED in DataOriginEnum, which is 4.
            pManager.AddIntegerParameter("Data Origin", "DO", "Data Origin: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)DataOriginEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddGenericParameter("Duration", "DU", "Duration", GH_ParamAccess.item);
            names = Enum.GetNames(typeof(TaskDurationEnum));
            // The default is the ordinal of NOTDEFINED in TaskDurationEnum, which is 2; this input
            // sits at index 3 because Duration was registered at index 2.
            pManager.AddIntegerParameter("Task Duration", "NA", "Task Duration: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)TaskDurationEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("LagTime", "LT", "IfcLagTime", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "";
            IfcDataOriginEnum dataOrigin = IfcDataOriginEnum.NOTDEFINED;
            IfcTaskDurationEnum taskDuration = IfcTaskDurationEnum.NOTDEFINED;
            DataOriginEnum dataOriginEnum = DataOriginEnum.NOTDEFINED;
            TaskDurationEnum taskDurationEnum = TaskDurationEnum.NOTDEFINED;
            GH_IFCDuration duration = null;

            // The same index variable is reused for inputs 1 and 3; each successful GetData
            // overwrites it before it is cast.
            int index = 0;
            DA.GetData(0, ref name);
            if (DA.GetData(1, ref index))
            {
                try
                {
                    dataOriginEnum = (DataOriginEnum)index;
                    // Data origin is mapped by name, as in the sequence component. Index 1 gives
                    // PREDICTED, which parses to IfcDataOriginEnum.PREDICTED, and a failed parse
                    // leaves the default value of IfcDataOriginEnum.
                    Enum.TryParse<IfcDataOriginEnum>(dataOriginEnum.ToString(), out dataOrigin);
                }
                catch { }
            }
            if (DA.GetData(3, ref index))
            {
                try
                {
                    taskDurationEnum = (TaskDurationEnum)index;
                    Enum.TryParse<IfcTaskDurationEnum>(taskDurationEnum.ToString(), out taskDuration);
                }
                catch { }
            }
            // The Duration input is not marked optional, and its wrapped value goes straight into
            // the IfcLagTime constructor.
            DA.GetData(2, ref duration);

            // Name and DataOrigin are set after construction; the duration and task duration are
            // constructor arguments.
            IfcLagTime ift = new IfcLagTime(belvaFenPriority.Instance.Database, duration.Value, taskDuration) { Name = name, DataOrigin = dataOrigin };
            setData(ift);
            DA.SetData(0, new GH_IFCLagTime(ift));
        }
        public enum DataOriginEnum
        {
            MEASURED,
            PREDICTED,
            SIMULATED,
            USERDEFINED,
            NOTDEFINED
        }
        public enum TaskDurationEnum
        {
            ELAPSEDTIME,
            WORKTIME,
            NOTDEFINED,
        }

        public override Guid ComponentGuid { get { return new Guid("{0417E6D4-516A-400F-BE87-D7595BC9CDF5}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcWorkTime with an optional recurrence pattern and optional start and end dates;
    /// IFC2x3 databases are rejected.
    /// </summary>
    public class ggCreateIFCWorkTime : ggGHComp
    {
        public ggCreateIFCWorkTime() : base("ggToolIfcWorkTime", "IfcWorkTime", "Create an IfcWorkTime component.", "ZenviNia", "IFCToolset") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of time", GH_ParamAccess.item, "");
            string[] names = Enum.GetNames(typeof(DataOriginEnum));
            pManager.AddIntegerParameter("Data Origin", "NA", "Data Origin: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)DataOriginEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddGenericParameter("Recurrence", "RE", "Recurrence Pattern", GH_ParamAccess.item);
            pManager.AddGenericParameter("StartDate", "SD", "Start Date", GH_ParamAccess.item);
            pManager.AddGenericParameter("EndDate", "ED", "End Date", GH_ParamAccess.item);
            // Name, start date and end date are optional. The recurrence input has no default and
            // is not marked optional.
            pManager[0].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Worktime", "WT", "IfcWorkTime", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            ReleaseVersion release = belvaFenPriority.Instance.Database.mRelease;
            switch (release)
            {
                case ReleaseVersion.IFC2x3:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcWorkTime not available in IFC2x3");
                    return;
                default:
                    break;
            }
            base.SolveInstance(DA);
            string name = "";
            IfcDataOriginEnum dataOrigin = IfcDataOriginEnum.NOTDEFINED;
            DataOriginEnum dataOriginEnum = DataOriginEnum.NOTDEFINED;
            GH_IFCRecurrencePattern rec = null;

            int index = 0;
            DA.GetData(0, ref name);
            if (DA.GetData(1, ref index))
            {
                try
                {
                    dataOriginEnum = (DataOriginEnum)index;
                    Enum.TryParse<IfcDataOriginEnum>(dataOriginEnum.ToString(), out dataOrigin);
                }
                catch { }
            }
            DA.GetData(2, ref rec);
            // Unconnected optional dates keep DateTime.MinValue, and that value is written to
            // StartDate and FinishDate below.
            Grasshopper.Kernel.Types.GH_Time startTime = new Grasshopper.Kernel.Types.GH_Time(DateTime.MinValue);
            Grasshopper.Kernel.Types.GH_Time finishTime = new Grasshopper.Kernel.Types.GH_Time(DateTime.MinValue);
            DA.GetData(3, ref startTime);
            DA.GetData(4, ref finishTime);

            IfcWorkTime ift = new IfcWorkTime(belvaFenPriority.Instance.Database) { Name = name, DataOrigin = dataOrigin };
            // The recurrence pattern is assigned only when one was supplied. Otherwise the work
            // time keeps whatever RecurrencePattern the constructor set.
            if(rec != null)
                ift.RecurrencePattern = rec.Value as IfcRecurrencePattern;
            ift.StartDate = startTime.Value;
            ift.FinishDate = finishTime.Value;
            setData( ift);
            DA.SetData(0, new GH_IFCWorkTime(ift));
        }
        public enum DataOriginEnum
        {
            MEASURED,
            PREDICTED,
            SIMULATED,
            USERDEFINED,
            NOTDEFINED
        }

        public override Guid ComponentGuid { get { return new Guid("{679F5093-8FA6-49CF-A995-107E56CA807F}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcWorkCalendar, fills its working and exception times and declares it on a parent
    /// project; IFC2x3 databases are rejected.
    /// </summary>
    public class ggCreateIFCWorkCalendar : ggGuidCompIFC
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        public ggCreateIFCWorkCalendar() : base("ggToolIfcWorkCalendar", "prireVikWorkCalendar", "Create an IfcWorkCalendar component.", "ZenviNia", "IFCToolset") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Parent Project", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of time", GH_ParamAccess.item, "");
            pManager.AddTextParameter("GUID", "G", "GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "NA", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Identification", "I", "Identification", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Work Times", "WT", "Work Times", GH_ParamAccess.list);
            pManager.AddGenericParameter("Exception Times", "ET", "Exception Times Periods", GH_ParamAccess.list);
            string[] names = Enum.GetNames(typeof(WorkCalendarTypeEnum));
            pManager.AddIntegerParameter("WorkCalendarType", "WCT", "Work Calendar Type: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)WorkCalendarTypeEnum.USERDEFINED);
            // pManager[7] must remain the WorkCalendarType input, after the two list inputs at
            // indices 5 and 6.
            ggGHBasic.AddNamedValues(pManager[7] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // With the work time lists optional, GetDataList leaves the lists empty when
            // unconnected, and the calendar gets no times from them.
            pManager[5].Optional = pManager[6].Optional =  true;
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("WorkCalendar", "WC", "IfcWorkCalendar", GH_ParamAccess.item);
        }

        /// <summary>
        /// Names listed here are parsed into IfcWorkCalendarTypeEnum; the input's default of
        /// USERDEFINED is ordinal 3.
        /// </summary>
        public enum WorkCalendarTypeEnum
        {
            FIRSTSHIFT,
            SECONDSHIFT,
            THIRDSHIFT,
            USERDEFINED,
            NOTDEFINED
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            ReleaseVersion release = belvaFenPriority.Instance.Database.mRelease;
            switch (release)
            {
                case ReleaseVersion.IFC2x3:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcWorkCalendar not available in IFC2x3");
                    return;
                default:
                    break;
            }
            base.SolveInstance(DA);
            string name = "";
            string guid = "";
            string description = "";
            string identification = "";
            int index = 0;
            IfcWorkCalendarTypeEnum workCalendarType = IfcWorkCalendarTypeEnum.NOTDEFINED;
            WorkCalendarTypeEnum workCalendarTypeEnum = WorkCalendarTypeEnum.NOTDEFINED;

            DA.GetData(1, ref name);
            // All calendar construction happens inside this branch, so if the GUID text cannot be
            // read, nothing is built or output.
            if (DA.GetData(2, ref guid))
            {
                DA.GetData(3, ref description);
                DA.GetData(4, ref identification);
                List<GH_IFCWorkTime> wk = new List<GH_IFCWorkTime>();
                List<GH_IFCWorkTime> wt = new List<GH_IFCWorkTime>();
                DA.GetDataList(5, wk);
                DA.GetDataList(6, wt);

                // An index of 0 maps through FIRSTSHIFT to IfcWorkCalendarTypeEnum.FIRSTSHIFT; a
                // failed parse leaves the default value of that enum.
                if (DA.GetData(7, ref index))
                {
                    try
                    {
                        workCalendarTypeEnum = (WorkCalendarTypeEnum)index;
                        Enum.TryParse<IfcWorkCalendarTypeEnum>(workCalendarTypeEnum.ToString(), out workCalendarType);
                    }
                    catch { }
                }

                // The parent project is read last, after the other inputs. A missing project
                // returns before the calendar is created, so nothing is added to the database's
                // project.
                GH_IFCProject parentProject = null;
                if (!DA.GetData(0, ref parentProject))
                    return;
                // The GUID text goes through getGuid, and the name and type go to the constructor.
                // Description and Identification are set in the initializer.
                IfcWorkCalendar wc = new IfcWorkCalendar(belvaFenPriority.Instance.Database, name, workCalendarType) { Guid = getGuid(guid), Description = description, Identification = identification };
                // Each wrapper's Value is cast with as IfcWorkTime before being appended to
                // mWorkingTimes, and the same is done for mExceptionTimes on the next line.
                wc.mWorkingTimes.AddRange(wk.ConvertAll<IfcWorkTime>(x => x.Value as IfcWorkTime));
                wc.mExceptionTimes.AddRange(wt.ConvertAll<IfcWorkTime>(x => x.Value as IfcWorkTime));
                (parentProject.Value as IfcProject).AddDeclared(wc);
                // setData and the output receive the calendar only after it has been declared on
                // the project.
                setData( wc);
                DA.SetData(0, new GH_IFCWorkCalendar(wc));
            }
        }
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// disconnects existing documents from the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{F3BBED85-E6FC-46F9-9870-ACCAFD8249C4}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
