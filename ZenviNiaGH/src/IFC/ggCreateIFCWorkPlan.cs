/*
 * Grasshopper component that creates an IFC work plan in the database of a host entity and links
 * it to that host. SolveInstance builds nothing unless the Name input yields a value. It then
 * gathers the other inputs, maps the integer Predefined value to the IFC enum by name, and
 * constructs the IfcWorkPlan together with an index list, ixLines. A project host gets the plan
 * through an assignment relation before IFC4 or through a declaration from IFC4 on, a work plan
 * host aggregates it, and any other host ends the run with an error. Only after the plan is linked
 * are the database and ixLines passed to setData and the plan sent to the output.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWorkPlan : ggGuidCompIFC
    {
        public ggCreateIFCWorkPlan() : base("CreateIFCWorkPlan", "WorkPlan","Create IFCWorkPlan", CategoryName.Name(), SubCategoryName.Cat8()+ " : Construction") { }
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
            pManager.AddGenericParameter("Total float", "F", "Total float", GH_ParamAccess.item);
            pManager.AddGenericParameter("Start Time", "S", "Start Time", GH_ParamAccess.item);
            pManager.AddGenericParameter("Finish Time", "F", "Finish Time", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(WorkPlanTypeEnum));
            // The default of 2 (PLANNED) applies when nothing is wired. The named values added
            // below let the user pick by label, so the order of WorkPlanTypeEnum fixes which
            // integer means which type.
            pManager.AddIntegerParameter("Predefined", "PT", "Predefined type: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)WorkPlanTypeEnum.PLANNED);
            ((pManager[11] as Grasshopper.Kernel.Parameters.Param_Integer)).AddNamedValues(names);
            // Host (0), Name (2) and Predefined (11) stay required, although Predefined still has
            // a default value.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("WorkPlan", "WP", "WorkPlan", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            WorkPlanTypeEnum WorkPlanType = WorkPlanTypeEnum.PLANNED;
            IfcWorkPlanTypeEnum ifcWorkPlanType = IfcWorkPlanTypeEnum.PLANNED;
            string name = "", guid = "";
            DA.GetData(1, ref guid);
            if (DA.GetData(2, ref name))
            {
                string description = "", Identification = "",  Purpose = "";
                List<GH_IFCPerson> ids = new List<GH_IFCPerson>();
                GH_IFCDuration paramDuration = null, totalfloat = null;
                // Unwired times fall back to these values: the start is the current moment and the
                // finish is DateTime.MinValue.
                GH_Time start = new GH_Time(DateTime.Now), finish = new GH_Time(DateTime.MinValue);
                int predefinedType = 0; 
                DA.GetData(3, ref description);
                DA.GetData(4, ref Identification); 
                DA.GetDataList(5, ids); 
                DA.GetData(6, ref Purpose); 
                DA.GetData(7, ref paramDuration); 
                DA.GetData(8, ref totalfloat); 
                DA.GetData(9, ref start);
                DA.GetData(10, ref finish);
                if (DA.GetData(11, ref predefinedType))
                {
                    // The mapping goes through the enum name, not its number. For example, 1
                    // becomes BASELINE, and that name is parsed into IfcWorkPlanTypeEnum.BASELINE,
                    // so the two enums need matching names but not matching values.
                    try { WorkPlanType = (WorkPlanTypeEnum)predefinedType; Enum.TryParse<IfcWorkPlanTypeEnum>(WorkPlanType.ToString(), out ifcWorkPlanType); }
                    catch (Exception)
                    { }
                }
                // ixLines is handed to the IfcWorkPlan constructor and later, together with the
                // database, to setData.
                List<int> ixLines = new List<int>();
                GH_IFCGEntity entity = null;
                if (DA.GetData(0, ref entity))
                {
                    BaseClassIfc host = entity.Value;
                    // The plan is created in the host's own database so that it can be linked to
                    // the host.
                    DatabaseIfc mDB = host.Database;
                    // Unwired duration or float wrappers are passed on as null, and each Creator
                    // is cast to IfcPerson.
                    IfcWorkPlan workplan = new IfcWorkPlan(mDB, ids.ConvertAll( x=>(IfcPerson)x.Value), Purpose, paramDuration == null ? null : (IfcDuration)paramDuration.Value, totalfloat == null ? null : (IfcDuration)totalfloat.Value, start.Value, finish.Value, ifcWorkPlanType, ixLines)
                    { Guid = getGuid(guid), Name = name, Description = description, Identification = Identification };
                    if (entity is GH_IFCProject)
                    {
                        IfcProject project = host as IfcProject;
                        // A project whose Database is null takes the IFC4 path and is declared.
                        if (project.Database != null && project.Database.Release < ReleaseVersion.IFC4)
                            new IfcRelAssignsToControl(workplan, project);
                        else
                            project.AddDeclared(workplan);
                    }
                    else if (host is IfcWorkPlan)
                        (host as IfcWorkPlan).AddAggregated(workplan);
                    else
                    {
                        // Returning here skips setData and leaves the output empty.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only supported host is by GH_IFCProject or IfcWorkPlan");
                        return;
                    }
                    setData(mDB, ixLines);
                    DA.SetData(0, new GH_IFCWorkPlan(workplan));
                }
            }
        }
        public override Guid ComponentGuid => new Guid("B2DB7CB8-B28B-415D-8C37-A9930B913B94");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgh;
        public enum WorkPlanTypeEnum { ACTUAL = 0, BASELINE = 1, PLANNED = 2, USERDEFINED = 3, NOTDEFINED = 4 }
    }
}
