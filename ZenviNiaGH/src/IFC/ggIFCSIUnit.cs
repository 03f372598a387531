/*
 * Reads one IfcSIUnit from the single generic input and publishes its UnitType, Prefix and Name as
 * three text outputs. Each solve runs the base class's SolveInstance first, then unwraps the input
 * and converts each property with ToString.
 */
using System;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    public class ggIFCSIUnit : prireVikImportComponent
    {
        public ggIFCSIUnit() : base("ggIFCSIUnit", "ggIFCSIUnit", "A single IfcSIUnit", LocalisationResources.Category_SIG, LocalisationResources.Subcategory_Instance) 
        {            Hidden = true;        }

        public override GH_Exposure Exposure     {            get            {                return GH_Exposure.tertiary;            }        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcSIUnit", "IfcSIUnit", "IfcSIUnit", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("UnitType", "UnitType", "UnitType", GH_ParamAccess.item);
            pManager.AddTextParameter("Prefix", "Prefix", "Prefix", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCSIUnit gh_ID = null;
            // Stops with all outputs unset when no item arrives or the wrapped value is not an
            // IfcSIUnit; the pattern variable id can only be used past this guard.
            if (!DA.GetData(0, ref gh_ID) || !(gh_ID.Value is Ifc.IfcSIUnit id))
                return;
            
            // Output indices 0 to 2 follow the registration order in RegisterOutputParams, so any
            // reordering must be made in both places.
            DA.SetData(0, id.UnitType.ToString());
            DA.SetData(1, id.Prefix.ToString());
            DA.SetData(2, id.Name.ToString());
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("dfa3db01-4754-465d-9f12-3120d4cfeae9"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vff; }
        }
    }
}
