/*
 * Builds an IFC cost schedule as a Grasshopper component, inside the project given on the first
 * input. SolveInstance reads the GUID, name, description, identification, schedule type index,
 * status and submission time. It maps the type index to the library enum through the member's
 * name. It then constructs the schedule with the shared database factory and the project, passes
 * it to setData and wraps it for the single output. No schedule is made when the name or project
 * input yields no data, and an input that is not a project raises an error message.
 */
using System;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCostSchedule : ggGuidCompIFC
    {
        public ggCreateIFCCostSchedule()
            : base("Cost Schedule", "CostSchedule", "Add IFC CostSchedule",
              belvaFenInfo.Category, belvaFenInfo.SubCategoryPriority)
        {
        }
        /// <summary>
        /// Position in this list sets the integer code shown on the CostScheduleType input. Each
        /// member name is matched by text to IfcCostScheduleTypeEnum, so reordering changes which
        /// integer picks which type, and renaming breaks the match.
        /// </summary>
        public enum CostScheduleTypeEnum { BUDGET, COSTPLAN, ESTIMATE, TENDER, PRICEDBILLOFQUANTITIES, UNPRICEDBILLOFQUANTITIES, SCHEDULEOFRATES, USERDEFINED, NOTDEFINED }

        public override GH_Exposure Exposure => GH_Exposure.quarternary; 
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            #region Component Inputs  
            pManager.AddGenericParameter("Project", "P", "IFC Project to assign component to", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "Optional GUID for Object.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name for Object.", GH_ParamAccess.item, "");            
            pManager.AddTextParameter("Description", "D", "Optional Description for Object.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Identification", "I", "Identification", GH_ParamAccess.item, "");

            string[] enumDescs = Enum.GetNames(typeof(CostScheduleTypeEnum));
            // The default code 2 is ESTIMATE. AddNamedValues below reaches this input as
            // pManager[5], so it must stay the sixth input.
            pManager.AddIntegerParameter("CostScheduleType", "C", "CostScheduleType" + ggGHBasic.ListPaths(enumDescs), GH_ParamAccess.item, (int)CostScheduleTypeEnum.ESTIMATE);
            ggGHBasic.AddNamedValues(pManager[5] as Param_Integer, enumDescs);

            pManager.AddTextParameter("Status", "S", "Optional Status of the schedule.", GH_ParamAccess.item, "");
            pManager.AddTimeParameter("SubmittedOn", "T", "Optional time the schedule was submitted.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Sub Groups", "C", "Sub Groups", GH_ParamAccess.item);
            // Project, Name and Sub Groups stay required, and every other input may be left
            // unconnected.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
            #endregion
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCCostSchedule", "IFCCostSchedule", "IFCCostSchedule", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string strName = "", strGuid = "", strDescription = "", strTag = "", strIdentification = "";
            // When SubmittedOn has no data, DateTime.MinValue is the time that reaches the
            // schedule constructor.
            GH_Time time = new GH_Time(DateTime.MinValue);
            int intCostScheduleType = 0;
            CostScheduleTypeEnum eCostScheduleType = CostScheduleTypeEnum.ESTIMATE;
            IfcCostScheduleTypeEnum enumCostScheduleType = IfcCostScheduleTypeEnum.ESTIMATE;
            DA.GetData(1, ref strGuid);
            if (!DA.GetData(2, ref strName))            
                return;            
            DA.GetData(3, ref strDescription);
            DA.GetData(4, ref strIdentification);
            // The cast keeps the number and the name carries it across. For example, 3 casts to
            // TENDER, whose name parses to IfcCostScheduleTypeEnum.TENDER. With no data on this
            // input, the ESTIMATE values set above remain.
            if (DA.GetData(5, ref intCostScheduleType))
            {                
                try
                {
                    eCostScheduleType = (CostScheduleTypeEnum)intCostScheduleType;
                    Enum.TryParse<IfcCostScheduleTypeEnum>(eCostScheduleType.ToString(), out enumCostScheduleType);
                }
                catch (Exception)
                {
                }
            }
            // The Status text is read into strTag and passed to the constructor as the schedule's
            // status argument.
            DA.GetData(6, ref strTag);
            DA.GetData(7, ref time);
            IfcCostSchedule schedule = null;
            GH_IFCGEntity ghProject = null;
            // A missing project ends the solve with no output and no message, while a connected
            // entity of another kind reaches the error below.
            if (!DA.GetData(0, ref ghProject))
                return;           
            GH_IFCProject project = ghProject as GH_IFCProject;
            if (project == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to obtain Project (IfcProject)");
                return;
            }
            // The schedule is created by the factory of the shared belvaFenPriority database.
            // getGuid turns the GUID text, empty by default, into the entity's Guid.
            schedule = new IfcCostSchedule(belvaFenPriority.Instance.Database.Factory, enumCostScheduleType, strTag, time.Value, project.Value as IfcProject)
            {
                Guid = getGuid(strGuid), Name = strName, Description = strDescription, Identification = strIdentification
            };
            setData(schedule);
            DA.SetData(0, new GH_IFCCostSchedule(schedule));
        }
        public override Guid ComponentGuid => new Guid("{EDDE7F72-A78C-42B2-A044-94913D26C6B2}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.pset;
    }
}
