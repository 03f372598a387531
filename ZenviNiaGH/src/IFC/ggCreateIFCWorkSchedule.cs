/*
 * Grasshopper component that creates an IFC work schedule in a host entity's database and attaches
 * it to that host. SolveInstance goes on only when both Name and Start Time yield values. It
 * builds the IfcWorkSchedule with its name and predefined type, then sets each other attribute
 * only when its input is supplied. Times are written as date-time selects before IFC4 and as
 * IfcDateTime values from IFC4 on. ixLines collects the schedule's StepId, is passed to the
 * pre-IFC4 date-time creation and finally goes to setData. The host's wrapper type decides the
 * link: a project declares the new schedule, a schedule nests it and a work plan aggregates it.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWorkSchedule : ggGuidCompIFC
    {
        public ggCreateIFCWorkSchedule() : base("CreateIFCWorkSchedule", "WorkSchedule","Create IFCWorkSchedule", CategoryName.Name(), SubCategoryName.Cat8()+ " : Construction") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Host", "H", "Host by BaseClassIfc", GH_ParamAccess.item);
           
            pManager.AddTextParameter("GUID", "G", "GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Identification", "ID", "Identification", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Creators", "P", "Creators", GH_ParamAccess.list);
            pManager.AddTextParameter("Purpose", "P", "Purpose", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Duration", "D", "Duration", GH_ParamAccess.item);
            pManager.AddGenericParameter("Total Float", "F", "Total Float", GH_ParamAccess.item);
            pManager.AddGenericParameter("Start Time", "S", "Start Time", GH_ParamAccess.item);
            pManager.AddGenericParameter("Finish Time", "F", "Finish Time", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(WorkScheduleTypeEnum));
            pManager.AddIntegerParameter("Predefined", "PT", "Predefined type: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)WorkScheduleTypeEnum.PLANNED);
            ((pManager[11] as Grasshopper.Kernel.Parameters.Param_Integer)).AddNamedValues(names);
            // Host (0), Name (2) and Start Time (9) stay required, while Predefined (11) falls
            // back to its default.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("WorkSchedule", "WS", "WorkSchedule", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", guid = "";
            DA.GetData(1, ref guid);
            string description = "", Identification = "",  Purpose = "";
            List<GH_IFCPerson> ids = new List<GH_IFCPerson>();
            GH_IFCDuration paramDuration = null;
            GH_IFCDuration totalfloat = null;
            GH_Time start = new GH_Time(DateTime.Now), finish = new GH_Time(DateTime.MinValue);
            int predefinedType = 0; 
            WorkScheduleTypeEnum WorkScheduleType = WorkScheduleTypeEnum.PLANNED;
            IfcWorkScheduleTypeEnum ifcWorkScheduleType = IfcWorkScheduleTypeEnum.PLANNED;
            // Without both a name and a start time, nothing is created and the output stays empty.
            if (DA.GetData(2, ref name) && DA.GetData(9, ref start))
            {
                if (DA.GetData(11, ref predefinedType))
                {
                    // The integer is mapped by enum name. For example, 0 gives ACTUAL, which is
                    // parsed into IfcWorkScheduleTypeEnum.ACTUAL, so the numeric order of the two
                    // enums need not match.
                    try { WorkScheduleType = (WorkScheduleTypeEnum)predefinedType; Enum.TryParse<IfcWorkScheduleTypeEnum>(WorkScheduleType.ToString(), out ifcWorkScheduleType); }
                    catch (Exception) { }
                }
                GH_IFCGEntity host = null;
                if (DA.GetData(0, ref host))
                {
                    List<int> ixLines = new List<int>();
                    // The schedule is created in the host's database so that the later link stays
                    // within one model.
                    DatabaseIfc mDB = host.Value.Database;
                    IfcWorkSchedule ws = new IfcWorkSchedule(mDB)
                    {
                        Name = name,
                        PredefinedType = ifcWorkScheduleType
                    };
                    // The schedule's own StepId goes into ixLines first, before ixLines is handed
                    // to CreateDateTimeSelect.
                    ixLines.Add(ws.StepId);
                    
                    if (DA.GetData(3, ref description))
                        ws.Description = description;
                    if (DA.GetData(4, ref Identification))
                        ws.Identification = Identification;
                    // The Guid is set in every case, so an unwired GUID input still goes through
                    // getGuid with its empty default.
                    ws.Guid = getGuid(guid);
                    // Creators are appended to the schedule's Creators list rather than replacing
                    // it.
                    if (DA.GetDataList(5, ids))
                        ws.Creators.AddRange(ids.Select(x => x.Value as IfcPerson)); 
                    if (DA.GetData(6, ref Purpose))
                        ws.Purpose = Purpose;
                    // Releases older than IFC4 store times as date-time entities, IFC4 and later as
                    // text; duration and float are an IfcDuration in either.
                    bool IFC2x3 = ws.Database.Release < ReleaseVersion.IFC4;
                    if (DA.GetData(7, ref paramDuration))
                    {
                        // The Value must be an IfcDuration, or the "as" cast leaves the duration
                        // unset.
                        if (IFC2x3)
                            ws.mDuration = paramDuration.Value as IfcDuration;
                        else
                            ws.mDuration = paramDuration.Value as IfcDuration;
                    }
                    if (DA.GetData(8, ref totalfloat))
                    {
                        if (IFC2x3)
                            ws.mTotalFloat = totalfloat.Value as IfcDuration;
                        else
                            ws.mTotalFloat = totalfloat.Value as IfcDuration;
                    }
                    // The start time is required to reach this point, so it is set on every run.
                    // Before IFC4 the date-time select is created in mDB and is also given
                    // ixLines, while IFC4 and later store a standalone IfcDateTime.
                    if(IFC2x3)
                        ws.mStartTime = IfcDateTime.CreateDateTimeSelect(mDB, start.Value, ixLines);
                    else
                        ws.mStartTime = new IfcDateTime(start.Value);
                    // The finish is written only when the input yields a value; otherwise
                    // mFinishTime is not assigned here.
                    if (DA.GetData(10, ref finish))
                    {
                        if (IFC2x3)
                            ws.mFinishTime = IfcDateTime.CreateDateTimeSelect(mDB, finish.Value, ixLines);
                        else                              
                            ws.mFinishTime = new IfcDateTime(finish.Value);
                    }
                    // These checks test the Grasshopper wrapper type, not the IFC value inside it.
                    // A project host is declared whatever the release, unlike in the work plan
                    // component.
                    if (host is GH_IFCProject)
                        ((host as GH_IFCProject).Value as IfcProject).AddDeclared(ws);
                    else if (host is GH_IFCWorkSchedule)
                        ((host as GH_IFCWorkSchedule).Value as IfcWorkSchedule).AddNested(ws);
                    else if (host is GH_IFCWorkPlan)
                        ((host as GH_IFCWorkPlan).Value as IfcWorkPlan).AddAggregated(ws);
                    else
                    {
                        // Returning here skips setData and leaves the output empty.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only supported host is by GH_IFCProject, GH_IFCWorkSchedule or IfcWorkPlan");
                        return;
                    }
                    setData(mDB, ixLines);
                    DA.SetData(0, new GH_IFCWorkSchedule(ws));
                }
            }
        }
        public override Guid ComponentGuid => new Guid("1CB20F77-66B7-4670-8BBE-79BDF93F5586");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgh;
        /// <summary>
        /// The names must match IfcWorkScheduleTypeEnum for the name-based mapping, and the numbers
        /// are the values offered on the Predefined input.
        /// </summary>
        public enum WorkScheduleTypeEnum { ACTUAL = 0, BASELINE = 1, PLANNED = 2, USERDEFINED = 3, NOTDEFINED = 4 }
    }
}
