/*
 * Duplicates an IFC project by reading a GH_IFCProject and a GH_OptionsDuplicate, such as the
 * output of ggDuplicateOptions. It calls DuplicateProject on the wrapped project and outputs the
 * copy wrapped again as GH_IFCProject. If either read fails, the solve ends with no output.
 */
using System;
using Microsoft.VisualBasic;
using Grasshopper.Kernel;
namespace ZenviNia.GH.IFC
{
    public class ggDuplicateProject : GH.ggGHComp
    {
        public ggDuplicateProject() : base(ComponentInfo.NamePrefix + "DuplicateProject", "ggDuplicateProject", "Returns a duplicated copy of the input Project with Duplicate Options", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Tools") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Ifc Entity", "I", "Ifc Entity to duplicate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Options", "O", "DuplicateOptions", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Ifc Entity", "I", "Ifc Entity", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProject ghProject = null;
            if(!DA.GetData(0, ref ghProject))
                return;
            GH_OptionsDuplicate ghOptions = null;
            if (!DA.GetData(1, ref ghOptions))
                return;
            // The wrapped value is cast with as to Ifc.IfcProject before the call, and
            // ghOptions.Value (the Ifc.DuplicateOptions built upstream) decides what the copy
            // includes.
            Ifc.IfcProject dupProject = (ghProject.Value as Ifc.IfcProject).DuplicateProject(ghOptions.Value);
            // The copy is re-wrapped so that downstream components can read it as a GH_IFCProject.
            DA.SetData(0, new GH_IFCProject(dupProject));
        }

        public override Guid ComponentGuid { get { return new Guid("B10ED120-8425-4115-B3F4-A485E96F362C"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Duplicate_Icon; } }
    }
}
