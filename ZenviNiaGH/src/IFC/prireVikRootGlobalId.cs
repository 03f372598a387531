/*
 * Reads the GlobalId from one IfcRoot input and emits it as text. The base SolveInstance runs
 * first, then the input is unwrapped and checked in a single guard before the one output is set.
 */
using System;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    public class prireVikRootGlobalId : prireVikImportComponent
    {
        public prireVikRootGlobalId() : base("prireVikRootGlobalId", "prireVikRootGlobalId", "A IfcRoot", LocalisationResources.Category_SIG, LocalisationResources.Subcategory_Instance) 
        {            Hidden = true;        }

        /// <summary>
        /// Primary exposure places it in the first section of its ribbon panel, unlike the tertiary
        /// components beside it.
        /// </summary>
        public override GH_Exposure Exposure     {            get            {                return GH_Exposure.primary;            }        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcRoot", "IfcRoot", "IfcRoot", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalId", "GlobalId", "GlobalId", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCRoot gh_P = null;
            // Both a failed read and a value that is not an IfcRoot short-circuit to return,
            // leaving GlobalId unset.
            if (!DA.GetData<GH_IFCRoot>(0, ref gh_P) || !(gh_P.Value is Ifc.IfcRoot p))
                return;
            
            DA.SetData(0, p.GlobalId);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("dfb6f731-550a-4a69-b4d4-33ec69195737"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vgg; }
        }
    }
}
