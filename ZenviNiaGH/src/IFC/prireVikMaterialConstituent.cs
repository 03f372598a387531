/*
 * Grasshopper component that splits one IFC material constituent into its parts. The wrapped input
 * is cast to IfcMaterialConstituent. Its text fields go to outputs 0, 1 and 4, its material is
 * rewrapped for output 2, and the fraction goes to output 3 only when it is set.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialConstituent : prireVikImportComponent
    {
        public prireVikMaterialConstituent()
          : base("MaterialConstituent", "MaterialConstituent", "Instance of IfcMaterialConstituent", "ZenviNia", "IFCImport") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterialConstituent", "MaterialConstituent", "IfcMaterialConstituent", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "IfcMaterial", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fraction", "Fraction", "Fraction", GH_ParamAccess.item);
            pManager.AddTextParameter("Category", "Category", "Category", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialConstituent m = null;
            if (!DA.GetData(0, ref m))
                return;
            // The cast throws for a wrapper holding another type, and a null Value leaves every
            // output empty.
            IfcMaterialConstituent im = (IfcMaterialConstituent)m.Value;
            if (im == null)
                return;
            DA.SetData(0, im.Name);
            DA.SetData(1, im.Description);
            // The material is rewrapped as GH_IFCMaterial rather than passed raw, so output 2 can
            // be wired straight into the Material component, which reads that wrapper type.
            DA.SetData(2, new GH_IFCMaterial(im.Material));
            // A NaN stored fraction counts as absent and output 3 gets no item. For example, a
            // constituent without a fraction still outputs its name, material and category, but
            // Fraction stays empty.
            if (!double.IsNaN(im.mFraction))
                DA.SetData(3, im.Fraction);
            DA.SetData(4, im.Category);
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("8c904900-21fe-4419-8a71-5a3fb7af484c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
