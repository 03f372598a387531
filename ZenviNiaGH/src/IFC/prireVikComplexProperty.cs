/*
 * Reads one IFC complex property from the input and splits it into its name, specification, usage
 * name and the list of properties it contains. Grasshopper calls the registration methods to build
 * the four outputs, and SolveInstance then fills them by index, so the output order and the
 * SetData indices must stay in step.
 */
using System;
using System.Drawing;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel;


namespace ZenviNia.GH.IFC
{
    public class prireVikComplexProperty : prireVikImportComponent
    {
        public prireVikComplexProperty() : base(ComponentId.Prefix + "prireVikComplexProperty"
          , "IFC Complex Property", "Find and import complexProperty", ComponentId.Category, ComponentId.prireVikVersion4 + "Property and Quantity")
        {
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("ComplexProperty", "CP", "IFC ComplexProperty to import", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Specification", "IFC↑Specification", "Specification", GH_ParamAccess.item);
            pManager.AddTextParameter("UsageName", "IFC↑Usage Name", "UsageName", GH_ParamAccess.item);
            pManager.AddGenericParameter("HasProperties", "[IFC↑HasProperty]", "HasProperties", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCComplexProperty prop = null;
            // GetData returns false when the input is empty or can't be cast to
            // GH_IFCComplexProperty, and then no output is set.
            if (DA.GetData(0, ref prop))
            {
                // A wrapper whose Value is null or holds another IFC type gives null here, which
                // also leaves every output empty.
                IfcComplexProperty ddValue = prop?.Value as IfcComplexProperty;
                if (ddValue != null)
                {
                    DA.SetData(0, ddValue.Name);
                    DA.SetData(1, ddValue.Specification);
                    DA.SetData(2, ddValue.UsageName);
                    // Each contained property is wrapped by GH_IFCProperty.translate, so the list
                    // follows the order of HasProperties.Values.
                    DA.SetDataList(3, ddValue.HasProperties.Values.Select(p => GH_IFCProperty.translate(p)));
                }
            }
        }

        public override Guid ComponentGuid => new Guid("ac16d597-ea01-44c2-b0c2-cc0158e21409");

        protected override Bitmap Icon => Properties.Resources.vgg;
    }
}
