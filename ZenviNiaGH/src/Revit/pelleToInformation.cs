/*
 * Writes building and project naming data into the shared database held by
 * belvaFenPriority.Instance, then outputs the project's uppermost building. The building name is
 * the one required input; once it arrives the building's long name is set. Each other input then
 * either sets a project name field or stores a label property through setSinglePropertyValue. That
 * helper reuses a single-value property already found under the given name, or else creates one in
 * a new property set attached to the project.
 */
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace ZenviNia.GH.Revit
{
    public class pelleToInformation : ggGHComp
    {
        public pelleToInformation() : base("Project Information", "PINF", "Create project information", belvaFenPriority.Instance.ModuleId, belvaFenPriority.Instance.ModuleName)
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Building Name", "BuildingName", "Setting IFCBuilding.LongName.  Visible in Revit Project Information details", GH_ParamAccess.item);
            pManager.AddTextParameter("Building PropertySet", "BuildingDescription", "Setting IfcPropertySingleValue.  Visible in Revit Project PublishSettings dialog", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Project Long Name", "ProjectLongName", "Setting IFCProject.LongName.  Visible in Revit Project Information details", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Project Name", "ProjectName", "Setting IFCProject.Name.  Visible in Revit Project PublishSettings dialog", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Project PropertySet", "ProjectDescription", "Setting IfcPropertySingleValue.  Visible in Revit Project Information dialog", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Project Organization", "ProjectOrganization", "Setting IfcPropertySingleValue.  Not Visible in Revit natively", GH_ParamAccess.item, "");
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building", "Building", "Building", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", desc = "", projectLongName = "", projectName = "", projectDesc = "", projectOrg = "";
            // Building and project are looked up before the name check, so both are fetched on
            // every solve, even one that then returns early.
            IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
            IfcProject ifcProject = belvaFenPriority.Instance.Database.Project;
            // Without a building name the method returns before changing anything, and no building
            // is output.
            if (!DA.GetData(0, ref name))
                return;
            building.LongName = name;
            // The optional inputs carry an empty-string default, so with nothing connected they
            // still return data and write an empty value.
            if (DA.GetData(1, ref desc))
                setSinglePropertyValue("BuildingDescription", ifcProject, desc);
            if (DA.GetData(2, ref projectLongName))
                ifcProject.LongName = projectLongName;
            if (DA.GetData(3, ref projectName))
                ifcProject.Name = projectName;
            if (DA.GetData(4, ref projectDesc))
                setSinglePropertyValue("ProjectDescription", ifcProject, projectDesc);
            if (DA.GetData(5, ref projectOrg))
                setSinglePropertyValue("ProjectOrganization", ifcProject, projectOrg);
            DA.SetData(0, new GH_IFCBuilding(building));
        }
        /// <summary>
        /// Each name that has no single-value property yet gets its own new set named Project
        /// Information, so a first solve with all three names missing makes three such sets. A
        /// property found under the name but of another kind makes the cast give null, so a new
        /// single value is added beside it.
        /// </summary>
        private void setSinglePropertyValue(string name, IfcObjectDefinition building, string desc)
        {
            IfcPropertySingleValue ev = building.FindProperty(name) as IfcPropertySingleValue;
            if (ev == null)
            {
                ev = new IfcPropertySingleValue(building.Database, name, new IfcLabel(desc));
                new IfcPropertySet(building, "Project Information", ev);
            }
            else
                ev.NominalValue = new IfcLabel(desc);
        }
        /// <summary>
        /// Grasshopper identifies saved instances of this component by this Guid, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("2086d39d-da0b-49c4-be64-0af6ffa29f12"); } }
        protected override System.Drawing.Bitmap Icon
        { get { return Properties.Resources.vgd; } }
    }
}
