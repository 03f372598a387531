/*
 * Reads one IFC property set template and outputs its global id, name, description, template type,
 * applicable entity and its property templates. The input comes in through a generic parameter and
 * is cast to GH_IFCPropertySetTemplate. SolveInstance then writes the six outputs in the order
 * that RegisterOutputParams declared them.
 */
using System;
using System.Drawing;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel;


namespace ZenviNia.GH.IFC
{
    public class prireVikPropertySetTemplate : prireVikImportComponent
    {
        public prireVikPropertySetTemplate() : base(ComponentId.Prefix + "prireVikPropertySetTemplate"
          , "IFC PropertySetTemplate", "Find and import propertysetTemplate", ComponentId.Category, ComponentId.prireVikVersion4 + "Type resource")
        {
            // Hidden starts the component with its viewport preview switched off.
            Hidden = true;
        }

        /// <summary>
        /// primary places the component in the first section of its subcategory's toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySetTemplate", "PST", "PropertySetTemplate", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("PropertySetTemplate ID", "GUID", "Global unique Id", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Template Type", "IFC↑TemplateType", "Template Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Applicable Entity", "Applicable Entity", "Applicable Entity", GH_ParamAccess.item);
            pManager.AddGenericParameter("Has Property Templates", "[IFC↑HasPropertyTemplates]", "Has Property Templates", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertySetTemplate value = null;
            // Nothing is output when the input is missing or GetData can't convert it to
            // GH_IFCPropertySetTemplate.
            if (DA.GetData(0, ref value))
            {
                IfcPropertySetTemplate ddValue = value?.Value as IfcPropertySetTemplate;
                // A null Value or a template of another IFC type stops the solve before any output
                // is written.
                if (ddValue == null)
                    return;
                DA.SetData(0, ddValue.GlobalId);
                DA.SetData(1, ddValue.Name);
                DA.SetData(2, ddValue.Description);
                DA.SetData(3, ddValue.TemplateType);
                DA.SetData(4, ddValue.ApplicableEntity);
                // Every property template is wrapped in a new GH_IFCPropertyTemplate, giving one
                // list item per entry of HasPropertyTemplates.Values.
                DA.SetDataList(5, ddValue.HasPropertyTemplates.Values.Select(p => new GH_IFCPropertyTemplate(p)));
            }
        }

        public override Guid ComponentGuid => new Guid("733a8239-dac3-44d8-8cc7-566e72df0084");

        protected override Bitmap Icon => Properties.Resources.vgg;
    }
}
