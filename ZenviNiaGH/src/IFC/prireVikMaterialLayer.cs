/*
 * Grasshopper component that unpacks one IFC material layer. It reads the wrapped layer from input
 * 0 and writes each field to the output registered at the same index. The material is rewrapped as
 * GH_IFCMaterial, and optional fields are left empty when they hold their unset markers.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialLayer : prireVikImportComponent
    {
        public prireVikMaterialLayer()
          : base("MaterialLayer", "MaterialLayer", "Instance of IfcMaterialLayer", "ZenviNia", "IFCImport") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterialLayer", "MaterialLayer", "IfcMaterialLayer", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The registration order here fixes the indices used by SetData in SolveInstance, so
            // reordering one without the other sends values to the wrong outputs.
            pManager.AddGenericParameter("Material", "Material", "Material", GH_ParamAccess.item);
            pManager.AddNumberParameter("LayerThickness", "LayerThickness", "LayerThickness", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsVentilated", "IsVentilated", "IsVentilated", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Category", "Category", "Category", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "Priority", "Priority", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialLayer m = null;
            if (!DA.GetData(0, ref m))
                return;
            // The cast throws for a wrapper of another type, and a null Value leaves all seven
            // outputs empty.
            IfcMaterialLayer im = (IfcMaterialLayer)m.Value;
            if (im == null)
                return;
            DA.SetData(0, new GH_IFCMaterial(im.Material));
            DA.SetData(1, im.mLayerThickness);
            // Only IfcLogicalEnum.TRUE gives true and every other value gives false, so an unset
            // flag shows as false.
            DA.SetData(2, im.mIsVentilated == IfcLogicalEnum.TRUE);
            DA.SetData(3, im.Name);
            // Description and category are skipped when they are empty strings, so the output
            // holds no item instead of an empty text.
            if (im.mDescription != "")
                DA.SetData(4, im.mDescription);
            if (im.mCategory != "")
                DA.SetData(5, im.mCategory);
            int priority = im.mPriority;
            // int.MinValue marks an unset priority. For example, a stored 10 is written to output
            // 6, while int.MinValue leaves it empty.
            if (priority != int.MinValue)
                DA.SetData(6, priority);
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("fdbed9d5-73d4-4a5f-9f1c-fbb99dc42a14"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
