/*
 * Grasshopper component that unpacks one IFC material layer set into its name, its description and
 * its ordered layers. Each layer is wrapped as GH_IFCMaterialLayer, so the list output can feed
 * the MaterialLayer component one item at a time.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialLayerSet : prireVikImportComponent
    {
        public prireVikMaterialLayerSet()
          : base("MaterialLayerSet", "MaterialLayerSet", "Instance of IfcMaterialLayerSet", "ZenviNia", "IFCImport") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterialLayerSet", "MaterialLayerSet", "IfcMaterialLayerSet", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("MaterialLayers", "MaterialLayers", "MaterialLayers", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialLayerSet m = null;
            if (!DA.GetData(0, ref m))
                return;
            // A null Value returns before any output is set, and a value of another type makes the
            // cast throw.
            IfcMaterialLayerSet im = (IfcMaterialLayerSet)m.Value;
            if (im == null)
                return;
            DA.SetData(0, im.LayerSetName);
            DA.SetData(1, im.Description);
            // ConvertAll builds a new list with the same length and order as MaterialLayers, so
            // the layer order is kept. For example, three layers give three wrappers, and an empty
            // set gives an empty list.
            DA.SetDataList(2, im.MaterialLayers.ConvertAll(x=>new GH_IFCMaterialLayer(x)));
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("3aec4473-34fe-429a-88ef-138b21a6ee66"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
