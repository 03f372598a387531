/*
 * Decomposes an IfcMaterialProfileSetUsage into the profile set it applies, its cardinal point and
 * its reference extent. SolveInstance casts the wrapped input and writes three outputs by index.
 * The profile set comes out wrapped as GH_IFCMaterialProfileSet, ready for the profile set
 * component.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialProfileSetUsage : prireVikImportComponent
    {
        public prireVikMaterialProfileSetUsage()
          : base(nameof(ComponentId.MaterialProfileSetUsage), "MPSU", nameof(ComponentId.MaterialProfileSetUsage), ComponentFolder, ThisAssembly.Documentation.Summary(typeof(Ifc.IfcMaterialProfileSetUsage)))
        {
            // Hides the viewport preview for this data-only component.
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
            pManager.AddGenericParameter(nameof(GH_IFCMaterialProfileSetUsage), nameof(ComponentId.MaterialProfileSetUsage), nameof(GH_IFCMaterialProfileSetUsage), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(nameof(Ifc.IfcMaterialProfileSetUsage.ForProfileSet), nameof(Ifc.IfcMaterialProfileSetUsage.ForProfileSet), nameof(Ifc.IfcMaterialProfileSetUsage.ForProfileSet), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter(nameof(Ifc.IfcMaterialProfileSetUsage.CardinalPoint), nameof(Ifc.IfcMaterialProfileSetUsage.CardinalPoint), nameof(Ifc.IfcMaterialProfileSetUsage.CardinalPoint), Grasshopper.Kernel.GH_ParamAccess.item);
            // Outputs 0 to 2 are registered in the order that SolveInstance writes them.
            pManager.AddNumberParameter(nameof(Ifc.IfcMaterialProfileSetUsage.ReferenceExtent), nameof(Ifc.IfcMaterialProfileSetUsage.ReferenceExtent), nameof(Ifc.IfcMaterialProfileSetUsage.ReferenceExtent), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialProfileSetUsage gh_profile = null;
            // Missing input ends the solve and leaves the outputs empty.
            if (!DA.GetData(0, ref gh_profile))
                return;
            ZenviNia.Ifc.IfcMaterialProfileSetUsage p =gh_profile.Value as ZenviNia.Ifc.IfcMaterialProfileSetUsage;
            // A value of another IFC type returns silently. A tapering usage passes this cast as
            // well, but only its three base attributes are output here.
            if (p == null)
                return;
            // ForProfileSet is wrapped without a null check, unlike the optional values in the
            // neighbouring components.
            DA.SetData(0, new GH_IFCMaterialProfileSet(p.ForProfileSet));
            // The cardinal point is cast to int so it can go to the integer output.
            DA.SetData(1, (int)p.CardinalPoint);
            DA.SetData(2, p.ReferenceExtent);

        }
        /// <summary>
        /// Grasshopper identifies saved instances of the component by this GUID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentId.MaterialProfileSetUsage); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
