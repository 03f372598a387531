/*
 * Grasshopper component that unpacks an IFC material layer set usage into its layer set, its
 * direction values and its offsets. The referenced layer set is rewrapped as
 * GH_IFCMaterialLayerSet so output 0 can feed the MaterialLayerSet component. The two enum fields
 * are emitted as integers, and the reference extent is emitted only when present.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialLayerSetUsage : prireVikImportComponent
    {
        public prireVikMaterialLayerSetUsage()
          : base("MaterialLayerSetUsage", "MaterialLayerSetUsage", "Instance of IfcMaterialLayerSetUsage", "ZenviNia", "IFCImport") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterialLayerSetUsage", "MaterialLayerSetUsage", "IfcMaterialLayerSetUsage", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Outputs 0 to 4 are filled by SetData at these same indices, so their order here must
            // match SolveInstance.
            pManager.AddGenericParameter("ForLayerSet", "ForLayerSet", "ForLayerSet", GH_ParamAccess.item);
            pManager.AddIntegerParameter("LayerSetDirection", "LayerSetDirection", "LayerSetDirection", GH_ParamAccess.item);
            pManager.AddIntegerParameter("DirectionSense", "ForLayerSet", "DirectionSense", GH_ParamAccess.item);
            pManager.AddNumberParameter("OffsetFromReferenceLine", "OffsetFromReferenceLine", "OffsetFromReferenceLine", GH_ParamAccess.item);
            pManager.AddNumberParameter("ReferenceExtent", "ReferenceExtent", "ReferenceExtent", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialLayerSetUsage m = null;
            if (!DA.GetData(0, ref m))
                return;
            IfcMaterialLayerSetUsage im = (IfcMaterialLayerSetUsage)m.Value;
            // A null Value returns with all five outputs empty, and a wrapper of another type
            // makes the cast throw.
            if (im == null)
                return;
            DA.SetData(0, new GH_IFCMaterialLayerSet(im.ForLayerSet));
            // Casting to int emits each enum's underlying integer, so downstream logic has to
            // compare against numbers, not member names.
            DA.SetData(1, (int)im.LayerSetDirection);
            DA.SetData(2, (int)im.DirectionSense);
            // OffsetFromReferenceLine is written without any NaN check, unlike ReferenceExtent
            // below.
            DA.SetData(3, im.OffsetFromReferenceLine);
            // NaN marks an absent extent. For example, an extent of 2.5 is written to output 4,
            // while NaN leaves output 4 with no item.
            if (!double.IsNaN(im.ReferenceExtent))
                DA.SetData(4, im.ReferenceExtent);
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("faa70f2e-6d8a-485a-95dd-42218077b45f"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
