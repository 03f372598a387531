/*
 * Grasshopper components that build IFC scheduling entities (tasks and task types) inside an IFC
 * database. The task components take a parent entity, which must be a work control or another
 * task, create an IfcTask in that parent's database, and link it to the parent. They then fill
 * optional attributes and add sequence relationships from predecessor processes. The step ids of
 * the relationships they create are gathered in one list per solve, handed to the base class's
 * setData together with a database, and the wrapped task goes to the single output. The task type
 * component turns an integer choice into an IfcTaskTypeEnum by name and creates an IfcTaskType in
 * the shared instance database.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using GH_IO.Serialization;
using static ZenviNia.GH.IFC.ggCreateIFCTaskType;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Current task component; its input slots 0 to 2 come from GH_IFCTask.RegisterInputParams, and
    /// SolveInstance reads slot 0 as the parent entity, slot 1 as the GlobalId source and slot 2 as
    /// the name.
    /// </summary>
    public class ggCreateIFCTask : ggGuidCompIFC
    {
        public ggCreateIFCTask() : base("Create " + GH_IFCTask.sTypeName, "Task", "Create IfcTask entity", belvaFenPriority.Category, belvaFenPriority.Subcategory1)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            GH_IFCTask.RegisterInputParams(pManager, false);
            pManager.AddTextParameter("Identification", "ID", "Identification", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "A", "Description", GH_ParamAccess.item, "");
            pManager.AddGenericParameter(GH_IFCTaskType.sTypeName, "T", GH_IFCTaskType.sTypeName, GH_ParamAccess.item);
            pManager.AddTextParameter("Status", "S", "Status", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("Milestone", "Mi", "Milestone", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter("Priority", "Pr", "Priority", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Task Time", GH_IFCTaskTime.sTypeName + "/" + GH_IFCScheduleTimeControl.sTypeName + "(obsolete)", GH_IFCTaskTime.sTypeName + "/" + GH_IFCScheduleTimeControl.sTypeName + "(obsolete)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Process", "P", GH_IFCProcess.sTypeName + "/" + GH_ProcessPrecedes.sTypeName, GH_ParamAccess.list);
            pManager.AddGenericParameter(GH_IFCWorkCalendar.sTypeName, GH_IFCWorkCalendar.sTypeNameAbbrev, GH_IFCWorkCalendar.sTypeName, GH_ParamAccess.item);
            // Slots 0 (parent) and 2 (name) stay required, and SolveInstance returns without
            // output when either is missing; every other slot may be left empty.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional =  pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = true;

        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(GH_IFCTask.sTypeName, GH_IFCTask.sTypeAbbreviation, GH_IFCTask.sTypeDescription, GH_ParamAccess.item);
        }
        /// <summary>
        /// Order matters here: the task must exist before it can be linked to its parent, calendar
        /// or predecessors, and every created relationship's step id is appended to lines so
        /// setData receives them at the end.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", identification = "";
            GH_IFCTaskType taskType = null;
            List<IGH_Goo> follows = new List<IGH_Goo>();
            // Slot 1 feeds getGuid further down; slot 3 separately sets the Identification
            // attribute, so the two can differ.
            DA.GetData(1, ref identification);
            if (!DA.GetData(2, ref name))
                return;
            DA.GetData(5, ref taskType);
            List<int> lines = new List<int>();
            GH_IFCGEntity aggregated = null;
            if (!DA.GetData(0, ref aggregated))
                return;
            GH_IFCTask aTask = aggregated as GH_IFCTask;
            // The task is created in the parent's database, not in the shared instance database,
            // so parent and child always share one model.
            DatabaseIfc db = aggregated.Value.Database;
            IfcTaskType tt = (taskType == null ? null : taskType.Value as IfcTaskType);
            // lines is passed into the constructor and the same list object keeps collecting
            // relationship ids below.
            IfcTask task = new IfcTask(db, name, tt, lines);
            GH_IFCScheduleTimeControl tControl = null;
            IfcScheduleTimeControl timeControl = null;
            GH_IFCTaskTime time = null;
            // The IFC2x3 test looks at the shared instance database, not at db. If it holds and
            // slot 9 reads as a schedule time control, that control is kept for linking; otherwise
            // slot 9 is read again as a task time and stored directly on the task.
            if (belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3 && DA.GetData(9, ref tControl))
                timeControl = tControl.Value as IfcScheduleTimeControl;
            else if (DA.GetData(9, ref time) && time != null)
                task.TaskTime = time.Value as IfcTaskTime;
            // A work control parent gets an assignment relationship; any other parent must be a
            // task and receives the new task as an aggregated sub-task.
            GH_IFCWorkControl wc = aggregated as GH_IFCWorkControl;
            if (wc != null)
            {
                // Before IFC4 the assignment is an IfcRelAssignsTasks that can carry the schedule
                // time control; from IFC4 on, a plain IfcRelAssignsToControl is used and
                // timeControl is not attached here.
                if(db.Release < ReleaseVersion.IFC4)
                    lines.Add(new IfcRelAssignsTasks(wc.Value as IfcWorkControl, task) { TimeForTask = timeControl }.StepId);
                else
                    lines.Add(new IfcRelAssignsToControl(wc.Value as IfcWorkControl, task).StepId);
            }
            else
            {
                // Without a work control parent, a schedule time control is assigned to the task
                // directly instead.
                if (timeControl != null)
                    timeControl.Assign(task);
                if (aTask != null)
                    (aTask.Value as IfcTask).AddAggregated(task);
                else
                {
                    // This return skips the remaining attributes, setData and the output, although
                    // the task was already constructed in db.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Aggregating entity must either be WorkControl or another (sub)Task");
                    return;
                }
            }
            string desc = "", status2 = "";
            string ident = "";
            // Each optional attribute is written only when its input actually delivered a value,
            // so the task keeps its constructor defaults otherwise.
            if (DA.GetData(3, ref ident))
                task.Identification = ident;
            if (DA.GetData(4, ref desc))
                task.Description = desc;
            if (DA.GetData(6, ref status2))
                task.Status = status2;
            bool bMilestone = false;
            int priority = 0;
            if (DA.GetData(7, ref bMilestone))
                task.IsMilestone = bMilestone;
            if (DA.GetData(8, ref priority))
                task.Priority = priority;
            GH_IFCWorkCalendar gwc = null;
            // The calendar is assigned only when slot 11 delivers a work calendar.
            if (DA.GetData(11, ref gwc))
                (gwc.Value as IfcWorkCalendar).Assign(task);
			// The GlobalId is derived from the slot 1 text via the base class's getGuid.
			task.Guid = getGuid(identification);
            // Each predecessor becomes one IfcRelSequence with the new task as successor. An
            // invalid item only adds an error message and the loop goes on, so the valid items in
            // the same list are still linked.
            if (DA.GetDataList(10, follows))
            {
                for (int i = 0; i < follows.Count; i++)
                {
                    // A bare process gets a FINISH_START sequence with no time lag.
                    GH_IFCProcess process = follows[i] as GH_IFCProcess;
                    if (process != null)
                        lines.Add(new IfcRelSequence(process.Value as IfcProcess, task) { mSequenceType = IfcSequenceEnum.FINISH_START }.StepId);
                    else
                    {
                        GH_ProcessPrecedes rs = follows[i] as GH_ProcessPrecedes;
                        // A precedence wrapper supplies its own predecessor process, lag time and
                        // sequence type.
                        if (rs != null)
                            lines.Add(new IfcRelSequence(rs.Value.theProcess, task) { TimeLag = rs.Value.theLagTime, mSequenceType = rs.Value.theSequence }.StepId);
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input is neither Process Nor Process Sequence");
                    }
                }
            }
            // db here is the parent's database.
            setData(db, lines);
            DA.SetData(0, new GH_IFCTask(task));
        }
        /// <summary>
        /// Grasshopper stores this id in saved definitions to find the component again, so changing
        /// it breaks existing files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("a75df036-1863-4cb0-ae45-558d83116627"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggparameters2; } }
    }


    /// <summary>
    /// Older variant, hidden from the toolbar but still loadable from saved files. It behaves like
    /// ggCreateIFCTask but has no separate Identification input, so every slot after the name sits
    /// one index lower and the task's Identification attribute is never set.
    /// </summary>
    public class ggCreateIFCTaskSS_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCTaskSS_OBSOLETE() : base("Create " + GH_IFCTask.sTypeName, "Task", "Create IfcTask entity", belvaFenPriority.Category, belvaFenPriority.Subcategory1 + belvaFenPriority.ssSuffix)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            GH_IFCTask.RegisterInputParams(pManager, false);
            pManager.AddTextParameter("Description", "A", "Description", GH_ParamAccess.item, "");
            pManager.AddGenericParameter(GH_IFCTaskType.sTypeName, "T", GH_IFCTaskType.sTypeName, GH_ParamAccess.item);
            pManager.AddTextParameter("Status", "S", "Status", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("Milestone", "Mi", "Milestone", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter("Priority", "Pr", "Priority", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Task Time", GH_IFCTaskTime.sTypeName + "/" + GH_IFCScheduleTimeControl.sTypeName + "(obsolete)", GH_IFCTaskTime.sTypeName + "/" + GH_IFCScheduleTimeControl.sTypeName + "(obsolete)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Process", "P", GH_IFCProcess.sTypeName + "/" + GH_ProcessPrecedes.sTypeName, GH_ParamAccess.list);
            pManager.AddGenericParameter(GH_IFCWorkCalendar.sTypeName, GH_IFCWorkCalendar.sTypeNameAbbrev, GH_IFCWorkCalendar.sTypeName, GH_ParamAccess.item);
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional =  pManager[9].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(GH_IFCTask.sTypeName, GH_IFCTask.sTypeAbbreviation, GH_IFCTask.sTypeDescription, GH_ParamAccess.item);
        }
        /// <summary>
        /// Slot map: 3 description, 4 task type, 5 status, 6 milestone, 7 priority, 8 task time, 9
        /// processes, 10 calendar. Slot 1 still feeds the GlobalId.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", identification = "";
            GH_IFCTaskType taskType = null;
            List<IGH_Goo> follows = new List<IGH_Goo>();
            DA.GetData(1, ref identification);
            if (!DA.GetData(2, ref name))
                return;
            DA.GetData(4, ref taskType);
            List<int> lines = new List<int>();
            GH_IFCGEntity aggregated = null;
            if (!DA.GetData(0, ref aggregated))
                return;
            GH_IFCTask aTask = aggregated as GH_IFCTask;
            IfcTaskType tt = (taskType == null ? null : taskType.Value as IfcTaskType);
            // As in the current component, the task is built in the parent entity's database.
            IfcTask task = new IfcTask(aggregated.Value.Database, name, tt, lines);
            GH_IFCScheduleTimeControl tControl = null;
            IfcScheduleTimeControl timeControl = null;
            GH_IFCTaskTime time = null;
            // Same IFC2x3 fallback as the current component: slot 8 is read as a task time when it
            // cannot be read as a schedule time control.
            if (belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3 && DA.GetData(8, ref tControl))
                timeControl = tControl.Value as IfcScheduleTimeControl;
            else if (DA.GetData(8, ref time) && time != null)
                task.TaskTime = time.Value as IfcTaskTime;
            GH_IFCWorkControl wc = aggregated as GH_IFCWorkControl;
            if (wc != null)
            {
                // The release is taken from the task's own database, which is the parent's
                // database.
                if(task.Database.Release < ReleaseVersion.IFC4)
                    lines.Add(new IfcRelAssignsTasks(wc.Value as IfcWorkControl, task) { TimeForTask = timeControl }.StepId);
                else
                    lines.Add(new IfcRelAssignsToControl(wc.Value as IfcWorkControl, task).StepId);
            }
            else
            {
                if (timeControl != null)
                    timeControl.Assign(task);
                if (aTask != null)
                    (aTask.Value as IfcTask).AddAggregated(task);
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Aggregating entity must either be WorkControl or another (sub)Task");
                    return;
                }
            }
            string desc = "", status2 = "";
            if (DA.GetData(3, ref desc))
                task.Description = desc;
            if (DA.GetData(5, ref status2))
                task.Status = status2;
            bool bMilestone = false;
            int priority = 0;
            if (DA.GetData(6, ref bMilestone))
                task.IsMilestone = bMilestone;
            if (DA.GetData(7, ref priority))
                task.Priority = priority;
			task.Guid = getGuid(identification);
            GH_IFCWorkCalendar gwc = null;
            if (DA.GetData(10, ref gwc))
                (gwc.Value as IfcWorkCalendar).Assign(task);
            if (DA.GetDataList(9, follows))
            {
                for (int i = 0; i < follows.Count; i++)
                {
                    GH_IFCProcess process = follows[i] as GH_IFCProcess;
                    if (process != null)
                        lines.Add(new IfcRelSequence(process.Value as IfcProcess, task) { mSequenceType = IfcSequenceEnum.FINISH_START }.StepId);
                    else
                    {
                        GH_ProcessPrecedes rs = follows[i] as GH_ProcessPrecedes;
                        if (rs != null)
                            lines.Add(new IfcRelSequence(rs.Value.theProcess, task) { TimeLag = rs.Value.theLagTime, mSequenceType = rs.Value.theSequence }.StepId);
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input is neither Process nor Process Sequence");
                    }
                }
            }
            // Unlike the current component, setData receives the shared instance database rather
            // than the database the task was created in.
            setData(belvaFenPriority.Instance.Database, lines);
            DA.SetData(0, new GH_IFCTask(task));
        }
        public override Guid ComponentGuid { get { return new Guid("65af550c-a535-4720-8f90-a43fcc34e0db"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggparameters2; } }
    }
    /// <summary>
    /// Creates an IfcTaskType from an integer predefined type and text attributes. Every input has
    /// a default or is optional, so a solve always produces a type, with an empty name if none is
    /// given.
    /// </summary>
    public class ggCreateIFCTaskType : ggGuidCompIFC
    {
        public ggCreateIFCTaskType() : base("Create " + GH_IFCTaskType.sTypeName, "TaskType", "Create IfcTaskType entity", belvaFenPriority.Category, belvaFenPriority.Subcategory1)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The integer input is tied to TaskTypeEnum by position: its names are listed in the
            // description and attached as named values, so integer 5 means INSTALLATION.
            string[] arrayEnum = Enum.GetNames(typeof(TaskTypeEnum));
            int j = pManager.AddIntegerParameter(GH_IFCTaskType.sTypeName + "Type", "En", GH_IFCTaskType.sTypeName + "Type" + ggGHBasic.ListPaths(arrayEnum), GH_ParamAccess.item, (int)TaskTypeEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, arrayEnum);
            pManager.AddTextParameter("Identification", "ID", "Identification (also used to derive the GlobalId)", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description of the task type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ProcessType", "PT", "Process Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Status", "S", "Status", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongDescription", "LD", "Long Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("WorkMethod", "WM", "Work Method", GH_ParamAccess.item, "");
            // Slot 0 is not marked optional but has the NOTDEFINED default, so an unconnected
            // input still yields a value.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(GH_IFCTaskType.sTypeName, GH_IFCTaskType.sTypeAbbreviation, GH_IFCTaskType.sTypeDescription, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IfcTaskTypeEnum enumType = IfcTaskTypeEnum.NOTDEFINED;
            // 13 is NOTDEFINED's position in TaskTypeEnum, the same value as the input's default.
            int val = 13;
            if (DA.GetData(0, ref val))
            {
                try
                {
                    // The integer is first cast to the local enum, and then its name is parsed
                    // into IfcTaskTypeEnum, so the two enums match by member name and not by
                    // number; for example 1 gives "CONSTRUCTION" and then
                    // IfcTaskTypeEnum.CONSTRUCTION.
                    TaskTypeEnum number = (TaskTypeEnum)val;
                    Enum.TryParse(number.ToString(), out enumType);
                }
                catch (Exception)
                { }
            }
            string id = "", name = "", desc = "", pType = "", status = "", longDesc = "", workMethod = "";
            DA.GetData(1, ref id);
            DA.GetData(2, ref name);
            DA.GetData(3, ref desc);
            DA.GetData(4, ref pType);
            DA.GetData(5, ref status);
            DA.GetData(6, ref longDesc);
            DA.GetData(7, ref workMethod);
            // The Identification text also seeds the GlobalId through getGuid, so one
            // identification gives one GlobalId; the status text read above is not applied to the
            // type.
            IfcTaskType tt = new IfcTaskType(belvaFenPriority.Instance.Database, name, enumType) {  Guid = getGuid(id), Description = desc, Identification = id, LongDescription = longDesc, ProcessType = pType, WorkMethod = workMethod };
            DA.SetData(0, new GH_IFCTaskType(tt));
            // Unlike the task components, setData gets only the new type here; the output is set
            // first.
            setData(tt);
        }
        public override Guid ComponentGuid { get { return new Guid("24f171f1-b0fd-46cf-ae99-13be349ce023"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggparameters2; } }

        /// <summary>
        /// Member order is the contract with stored integer inputs: reordering or inserting members
        /// changes which type an existing integer selects.
        /// </summary>
        public enum TaskTypeEnum
        {
            ATTENDANCE, CONSTRUCTION, DEMOLITION, DISMANTLE, DISPOSAL, INSTALLATION, LOGISTIC, MAINTENANCE, MOVE, OPERATION, REMOVAL, RENOVATION, USERDEFINED, NOTDEFINED
        }
    }
}
