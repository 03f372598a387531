/*
 * Grasshopper component that unpacks a wrapped IfcMaterialLayer with the same steps as
 * prireVikMaterialLayer but its own output registration. It reads input 0, casts the Value, and
 * writes the material, thickness, ventilation flag, name, description, category and priority to
 * outputs 0 to 6. Optional fields are skipped when they hold their unset markers.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikMaterialLayer_OBSOLETE : prireVikImportComponent
    {
        public prireVikMaterialLayer_OBSOLETE()
          : base("MaterialLayer_OBSOLETE", "MaterialLayer_OBSOLETE", "Instance of IfcMaterialLayer", "ZenviNia", "IFCImport") { Hidden = true; }
        /// <summary>
        /// Hidden exposure keeps this component off the toolbar, unlike the secondary exposure of
        /// the other IFCImport components.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMaterialLayer", "MaterialLayer", "IfcMaterialLayer", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Material", "Material", "Material", GH_ParamAccess.item);
            pManager.AddNumberParameter("LayerThickness", "LayerThickness", "LayerThickness", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsVentilated", "IsVentilated", "IsVentilated", GH_ParamAccess.item);
            // Output 3 is registered as Name_OBSOLETE but receives im.Name, the same value
            // prireVikMaterialLayer puts on its Name output.
            pManager.AddTextParameter("Name_OBSOLETE", "Name_OBSOLETE", "Name_OBSOLETE", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Category", "Category", "Category", GH_ParamAccess.item);
            // Priority is registered here as a number, while SolveInstance supplies an int, which
            // Grasshopper converts for the number output.
            pManager.AddNumberParameter("Priority", "Priority", "Priority", GH_ParamAccess.item);
        }

        /// <summary>
        /// Same unpacking as prireVikMaterialLayer; outputs 0..6 must follow this component's own
        /// registration order.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterialLayer m = null;
            if (!DA.GetData(0, ref m))
                return;
            IfcMaterialLayer im = (IfcMaterialLayer)m.Value;
            // A null Value leaves all seven outputs empty, and a wrapper of another type makes the
            // cast above throw.
            if (im == null)
                return;
            DA.SetData(0, new GH_IFCMaterial(im.Material));
            DA.SetData(1, im.mLayerThickness);
            // Any logical value other than TRUE becomes false.
            DA.SetData(2, im.mIsVentilated == IfcLogicalEnum.TRUE);
            DA.SetData(3, im.Name);
            // Empty description and category strings leave outputs 4 and 5 without an item.
            if (im.mDescription != "")
                DA.SetData(4, im.mDescription);
            if (im.mCategory != "")
                DA.SetData(5, im.mCategory);
            int priority = im.mPriority;
            // int.MinValue is the unset marker. For example, a priority of 3 is written to output
            // 6 as the number 3, while int.MinValue writes nothing.
            if (priority != int.MinValue)
                DA.SetData(6, priority);
        }
        /// <summary>
        /// This GUID must stay distinct from prireVikMaterialLayer's so older files resolve to this
        /// component.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new System.Guid("ebdb9300-4b9d-4914-9206-0a20c992a169"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
