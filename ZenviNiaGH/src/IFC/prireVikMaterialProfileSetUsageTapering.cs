/*
 * Decomposes an IfcMaterialProfileSetUsageTapering, a usage that has a second profile set and
 * cardinal point for its end. The input is declared as the general GH_IFCMaterialProfileSetUsage
 * wrapper, and SolveInstance checks the tapering subtype at run time. Outputs 0 to 2 match those
 * of the plain usage component. Outputs 3 and 4 add the end profile set and the end cardinal
 * point.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialProfileSetUsageTapering : prireVikImportComponent
    {
        public prireVikMaterialProfileSetUsageTapering()
          : base(nameof(ComponentId.MaterialProfileSetUsageTapering), "MPSUT", nameof(ComponentId.MaterialProfileSetUsageTapering), ComponentFolder, ThisAssembly.Documentation.Summary(typeof(Ifc.IfcMaterialProfileSetUsageTapering)))
        {
            // Hides the preview, because the component only passes IFC data along.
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
            // The input reuses the names of the plain usage type, so it accepts any usage wrapper,
            // and the subtype is checked when the component solves.
            pManager.AddGenericParameter(nameof(GH_IFCMaterialProfileSetUsage), nameof(ComponentId.MaterialProfileSetUsage), nameof(GH_IFCMaterialProfileSetUsage), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // Five outputs are registered here, and the indices SolveInstance writes to depend on
            // this order.
            pManager.AddGenericParameter(nameof(Ifc.IfcMaterialProfileSetUsageTapering.ForProfileSet), nameof(Ifc.IfcMaterialProfileSetUsageTapering.ForProfileSet), nameof(Ifc.IfcMaterialProfileSetUsageTapering.ForProfileSet), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter(nameof(Ifc.IfcMaterialProfileSetUsage.CardinalPoint), nameof(Ifc.IfcMaterialProfileSetUsage.CardinalPoint), nameof(Ifc.IfcMaterialProfileSetUsage.CardinalPoint), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(nameof(Ifc.IfcMaterialProfileSetUsage.ReferenceExtent), nameof(Ifc.IfcMaterialProfileSetUsage.ReferenceExtent), nameof(Ifc.IfcMaterialProfileSetUsage.ReferenceExtent), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter(nameof(Ifc.IfcMaterialProfileSetUsageTapering.ForProfileEndSet), nameof(Ifc.IfcMaterialProfileSetUsageTapering.ForProfileEndSet), nameof(Ifc.IfcMaterialProfileSetUsageTapering.ForProfileEndSet), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter(nameof(Ifc.IfcMaterialProfileSetUsageTapering.CardinalEndPoint), nameof(Ifc.IfcMaterialProfileSetUsageTapering.CardinalEndPoint), nameof(Ifc.IfcMaterialProfileSetUsageTapering.CardinalEndPoint), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialProfileSetUsage gh_profile = null;
            // No input means no solve, and the outputs stay empty.
            if (!DA.GetData(0, ref gh_profile))
                return;
            ZenviNia.Ifc.IfcMaterialProfileSetUsageTapering p = gh_profile.Value as ZenviNia.Ifc.IfcMaterialProfileSetUsageTapering;
            // Unlike its sibling components, this one reports an Error runtime message when the
            // cast fails. A plain usage that is not tapered therefore shows an error instead of
            // leaving the outputs blank without comment.
            if (p == null)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Input instance is not IfcMaterialProfileSetUsageTapering");
                return;
            }
            // The start values are written the same way as in the non-tapering usage component.
            DA.SetData(0, new GH_IFCMaterialProfileSet(p.ForProfileSet));
            DA.SetData(1, (int)p.CardinalPoint);
            DA.SetData(2, p.ReferenceExtent);
            // The end set uses the same wrapper type as the start set, so both can be fed into the
            // profile set component.
            DA.SetData(3, new GH_IFCMaterialProfileSet(p.ForProfileEndSet));
            // The end cardinal point is cast to int for the integer output.
            DA.SetData(4, (int)p.CardinalEndPoint);
        }
        /// <summary>
        /// The GUID must stay fixed so that saved definitions still resolve to this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentId.MaterialProfileSetUsageTapering); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
