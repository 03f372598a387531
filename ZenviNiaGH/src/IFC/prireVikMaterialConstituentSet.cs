/*
 * Grasshopper component that expands one IFC material constituent set into its name, its
 * description and its member constituents. Each constituent is wrapped as
 * GH_IFCMaterialConstituent, so the list output can feed the MaterialConstituent component, which
 * unpacks them one item at a time.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialConstituentSet : prireVikImportComponent
    {
        public prireVikMaterialConstituentSet()
          : base("MaterialConstituentSet", "MaterialConstituentSet", "Instance of IfcMaterialConstituentSet", "ZenviNia", "IFCImport") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterialConstituentSet", "MaterialConstituentSet", "IfcMaterialConstituentSet", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("MaterialConstituents", "MaterialConsituents", "List of MaterialConstituents", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialConstituentSet m = null;
            if (!DA.GetData(0, ref m))
                return;
            // The cast throws for a wrapper holding another type, and a null Value returns before
            // any output is set.
            IfcMaterialConstituentSet im = (IfcMaterialConstituentSet)m.Value;
            if (im == null)
                return;
            DA.SetData(0, im.Name);
            DA.SetData(1, im.Description);
            // Each value of the constituent collection becomes one list item, in the collection's
            // enumeration order. For example, three constituents give a list of three wrappers,
            // and an empty collection gives an empty list.
            DA.SetDataList(2, im.mMaterialConstituents.Values.Select(x => new GH_IFCMaterialConstituent(x)));
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("70e3a021-91dc-4c31-8d04-03f2f6e18842"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
