/*
 * Decomposes an IfcMaterialProfileSet into its name, description, list of member profiles and
 * optional composite profile. Each member profile is wrapped as a GH_IFCMaterialProfile, which is
 * the input type of the material profile component, so the two components can be chained. The
 * outputs are written by index in the same order they are registered.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialProfileSet : prireVikImportComponent
    {
        public prireVikMaterialProfileSet()
          : base(nameof(ComponentId.MaterialProfileSet), "MatProfileSet", nameof(ComponentId.MaterialProfileSet), ComponentFolder, ThisAssembly.Documentation.Summary(typeof(Ifc.IfcMaterialProfileSet)))
        {
            // Hides the preview, since the component produces no geometry.
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get
            {
                return Grasshopper.Kernel.GH_Exposure.secondary;
            }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(nameof(GH_IFCMaterialProfileSet), nameof(ComponentId.MaterialProfileSet), nameof(GH_IFCMaterialProfileSet), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(nameof(Ifc.IfcMaterialProfileSet.Name), nameof(Ifc.IfcMaterialProfileSet.Name), nameof(Ifc.IfcMaterialProfileSet.Name), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcMaterialProfileSet.Description), nameof(Ifc.IfcMaterialProfileSet.Description), nameof(Ifc.IfcMaterialProfileSet.Description), Grasshopper.Kernel.GH_ParamAccess.item);
            // This list output holds the wrapped material profiles, and it sits at index 2.
            pManager.AddGenericParameter("Profiles", "Profiles", "Profiles", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddGenericParameter(nameof(GH_IFCProfileDef), nameof(GH_IFCProfileDef), nameof(GH_IFCProfileDef), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialProfileSet gh_profile = null;
            // With no input, the method returns and leaves every output unset.
            if (!DA.GetData(0, ref gh_profile))
                return;
            ZenviNia.Ifc.IfcMaterialProfileSet p = gh_profile.Value as ZenviNia.Ifc.IfcMaterialProfileSet;
            // If the value is not a profile set, the method returns without a message.
            if (p == null)
                return;
            DA.SetData(0, p.Name);
            DA.SetData(1, p.Description);
            // MaterialProfiles is converted with List.ConvertAll, so the output keeps the set's
            // order and has one wrapper per profile.
            DA.SetDataList(2, p.MaterialProfiles.ConvertAll(x => new GH_IFCMaterialProfile(x)));
            // The composite profile is optional and is written only when it is present.
            if (p.CompositeProfile != null)
                DA.SetData(3, new GH_IFCProfileDef(p.CompositeProfile));
        }
        /// <summary>
        /// Kept constant so that saved files still find this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentId.MaterialProfileSet); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
