/*
 * Grasshopper component that turns one IFC material list into a list of wrapped materials. The
 * input wrapper's Value is cast to IfcMaterialList, and each entry of Materials is wrapped as
 * GH_IFCMaterial, so the output can feed the Material component item by item.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialList : prireVikImportComponent
    {
        public prireVikMaterialList()
          : base("MaterialList", "MaterialList", "Instance of IfcMaterialList", "ZenviNia", "IFCImport") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterialList", "MaterialList", "IfcMaterialList", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Materials", "Materials", "Materials", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialList m = null;
            if (!DA.GetData(0, ref m))
                return;
            IfcMaterialList im = (IfcMaterialList)m.Value;
            // A null Value returns before output 0 is set, and a wrapper of another type makes the
            // cast throw.
            if (im == null)
                return;
            // ConvertAll keeps the list's order and length. For example, two materials give two
            // wrappers in the same order, and an empty list gives an empty output.
            DA.SetDataList(0, im.Materials.ConvertAll(x=>new GH_IFCMaterial(x)));
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("0a2a1d2a-d642-49d8-af91-63dedcdeddad"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
