/*
 * Legacy project reader that outputs an IfcProject's Name, uppermost site, Description and
 * GlobalId. Its Exposure is hidden, so it no longer appears in the component ribbon, but the fixed
 * ComponentGuid lets existing definitions that use it still load.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class prireVikProjectSS_OBSOLETE : prireVikImportComponent
    {
        public prireVikProjectSS_OBSOLETE() : base("prireVikProject (OBSOLETE)", "prireVikProjectSS_OBSOLETE", "IfcProject", LocalisationResources.Category_SIG, LocalisationResources.Subcategory_Instance) 
        {            Hidden = true;         }

        public override GH_Exposure Exposure     {            get            {                return GH_Exposure.hidden;            }        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads this input as GH_IFCProject.
            pManager.AddGeometryParameter("IfcProject", "P", "IfcProject", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item); // 0
            pManager.AddGeometryParameter("IfcSite", "IfcSite", "IfcSite", GH_ParamAccess.item); // 1
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item); // 2
            pManager.AddTextParameter("GlobalId", "GlobalId", "GlobalId", GH_ParamAccess.item); // 3
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCProject gh_P = null;
            // No data, or data that cannot be read as GH_IFCProject, ends the solve with outputs
            // unset.
            if (!DA.GetData<GH_IFCProject>(0, ref gh_P))
                return;
            // The as-cast yields null for any other wrapped value, and the next check catches
            // that.
            ZenviNia.Ifc.IfcProject p = gh_P.Value as ZenviNia.Ifc.IfcProject;
            if (p == null)
                return;

            DA.SetData(0, p.Name);
            // Output 1 is written only when UppermostSite returns a site; a project without one
            // leaves it empty.
            ZenviNia.Ifc.IfcSite s = p.UppermostSite();
            if(s!=null)
                DA.SetData(1, new GH_IFCSite(s));
            // Description and GlobalId are wrapped as GH_String, whereas Name at index 0 is passed
            // as a plain string.
            DA.SetData(2, new GH_String(p.Description));
            DA.SetData(3, new GH_String(p.GlobalId));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("dfec851a-604c-4a5b-a605-f82d891490b5"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vff; }
        }
    }
}
