/*
 * Takes an IfcMaterialProfile in a Grasshopper wrapper and splits it into name, description,
 * material, profile definition, priority and category outputs. SolveInstance casts the input and
 * writes each value to the index matching its registration order. The material and the profile are
 * wrapped in their own Grasshopper types, so downstream components can decompose them further.
 * Priority is treated as optional, and an output for an attribute that is missing is left empty.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialProfile : prireVikImportComponent
    {
        public prireVikMaterialProfile()
          : base(nameof(ComponentId.MaterialProfile), "IfcMaterialProfile", nameof(ComponentId.MaterialProfile), ComponentFolder, ThisAssembly.Documentation.Summary(typeof(Ifc.IfcMaterialProfile)))
        {
            // Hides the viewport preview of this data-only component.
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get
            {
                // Puts the component in the secondary section of the toolbar panel.
                return Grasshopper.Kernel.GH_Exposure.secondary;
            }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(nameof(GH_IFCMaterialProfile), nameof(ComponentId.MaterialProfile), nameof(GH_IFCMaterialProfile), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // These six registrations fix output indices 0 to 5, which SolveInstance uses by
            // number.
            pManager.AddTextParameter(nameof(Ifc.IfcMaterialProfile.Name), nameof(Ifc.IfcMaterialProfile.Name), nameof(Ifc.IfcMaterialProfile.Name), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcMaterialProfile.Description), nameof(Ifc.IfcMaterialProfile.Description), nameof(Ifc.IfcMaterialProfile.Description), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter(nameof(GH_IFCMaterial), nameof(GH_IFCMaterial), nameof(GH_IFCMaterial), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter(nameof(GH_IFCProfileDef), nameof(GH_IFCProfileDef), nameof(GH_IFCProfileDef), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter(nameof(Ifc.IfcMaterialProfile.Priority), nameof(Ifc.IfcMaterialProfile.Priority), nameof(Ifc.IfcMaterialProfile.Priority), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcMaterialProfile.Category), nameof(Ifc.IfcMaterialProfile.Category), nameof(Ifc.IfcMaterialProfile.Category), Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialProfile gh_profile = null;
            // Without input there is nothing to decompose, so the outputs stay empty.
            if (!DA.GetData(0, ref gh_profile))
                return;
            ZenviNia.Ifc.IfcMaterialProfile p = gh_profile.Value as ZenviNia.Ifc.IfcMaterialProfile;
            // A wrapped value of a different IFC type ends the solve silently.
            if (p == null)
                return;
            DA.SetData(0, p.Name);
            DA.SetData(1, p.Description);
            // A null material or profile leaves its output empty instead of producing a wrapper
            // around null.
            if (p.Material != null)
                DA.SetData(2, new GH_IFCMaterial(p.Material));
            if (p.Profile != null)
                DA.SetData(3, new GH_IFCProfileDef(p.Profile));
            // int.MinValue marks a priority that was never set, so in that case output 4 receives
            // no value at all.
            if (p.Priority != int.MinValue)
                DA.SetData(4, p.Priority);
            DA.SetData(5, p.Category);
        }
        /// <summary>
        /// Stable identifier that Grasshopper uses when it reopens saved definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentId.MaterialProfile); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
