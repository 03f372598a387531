/*
 * Grasshopper component that unpacks one wrapped IFC material into its text fields. SolveInstance
 * reads the wrapper from input 0, casts its Value to IfcMaterial, and writes Name, Description and
 * Category to outputs 0 to 2, in the order the outputs were registered.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterial : prireVikImportComponent
    {
        /// <summary>
        /// Hidden turns off viewport preview, and the component is placed on the ZenviNia tab in
        /// the IFCImport panel.
        /// </summary>
        public prireVikMaterial()
          : base("Material", "Material", "Instance of IfcMaterial", "ZenviNia", "IFCImport") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterial", "Material", "IfcMaterial", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Category", "Category", "Category", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterial m = null;
            // If input 0 is missing or cannot be read as a GH_IFCMaterial, the solve ends with all
            // three outputs empty.
            if (!DA.GetData(0, ref m))
                return;
            // The cast throws if the wrapper holds something other than an IfcMaterial, and a null
            // Value returns below with no output set.
            IfcMaterial im = (IfcMaterial)m.Value;
            if (im == null)
                return;
            DA.SetData(0, im.Name);
            DA.SetData(1, im.Description);
            DA.SetData(2, im.Category);
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("6e097bb4-51ef-4722-921a-6ade5f17b8b1"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
