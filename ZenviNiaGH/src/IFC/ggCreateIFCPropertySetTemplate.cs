/*
 * Two Grasshopper components that build IFC template objects from their inputs. The first reads a
 * name, an optional description, guid and applicable entity, an integer template type and a
 * required list of property templates. It constructs an IfcPropertySetTemplate from them, passes
 * it to the inherited setData and outputs it wrapped. The second takes a property set template and
 * a list of property set definitions and links them in a new IfcRelDefinesByTemplate, which it
 * outputs as a generic IFC entity. Both return with no output when a required input is missing.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertySetTemplate : ggGuidCompIFC
    {
        /// <summary>
        /// Integer input values map onto these members by position, so 0 is PSET_TYPEDRIVENONLY and
        /// 7 is NOTDEFINED. SolveInstance converts a member to IfcPropertySetTemplateTypeEnum by
        /// its name, so every name here has to exist in that enum too.
        /// </summary>
        public enum PropertySetTemplateTypeEnum { PSET_TYPEDRIVENONLY, PSET_TYPEDRIVENOVERRIDE, PSET_OCCURRENCEDRIVEN, PSET_PERFORMANCEDRIVEN, QTO_TYPEDRIVENONLY, QTO_TYPEDRIVENOVERRIDE, QTO_OCCURRENCEDRIVEN, NOTDEFINED };
        public ggCreateIFCPropertySetTemplate()
          : base(GlobalVariables.PROPERTYPOSTFIX + "Create PSetTemplate", "cProSetTmplt", "Create IFC PropertySetTemplate", "IFC", "Items")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of TemplatePropertySet to create", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description of Template", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item, "");
            string[] templateTypeNames = Enum.GetNames(typeof(PropertySetTemplateTypeEnum));
            // The default 2 is the position of PSET_OCCURRENCEDRIVEN in the local enum. The
            // returned index is kept so that the same parameter can be given named values on the
            // next line.
            int i = pManager.AddIntegerParameter("TemplateType", "TemplateType", "Type of Template: 0: " + ggGHBasic.ListPaths(templateTypeNames), GH_ParamAccess.item, (int)PropertySetTemplateTypeEnum.PSET_OCCURRENCEDRIVEN);
            ggGHBasic.AddNamedValues(pManager[i] as Grasshopper.Kernel.Parameters.Param_Integer, templateTypeNames);
            pManager.AddTextParameter("ApplicableEntity", "Entity", "Entity on which template applies", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("PropertyTemplates", "PropertyTemplates", "Template list defining the Properties in the PropertySet", GH_ParamAccess.list);
            // Description, Guid and ApplicableEntity may be left empty. Name and PropertyTemplates
            // have no default, so SolveInstance returns early without them.
            pManager[1].Optional = pManager[2].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC", "IFC", "IfcPropertySetTemplate", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "", description = "";
                // Name is required, and without it nothing is output.
                if (!DA.GetData(0, ref name))
                    return;
                DA.GetData(1, ref description);
                string guid = ""; DA.GetData(2, ref guid);
                IfcPropertySetTemplateTypeEnum templateType = IfcPropertySetTemplateTypeEnum.PSET_OCCURRENCEDRIVEN;
                PropertySetTemplateTypeEnum propSetTemplateType = PropertySetTemplateTypeEnum.PSET_OCCURRENCEDRIVEN;
                int temp = 0;
                // Only a supplied integer replaces the occurrence-driven default. The number is
                // cast to the local enum, and that member's name is parsed into the IFC enum; for
                // example, 4 becomes QTO_TYPEDRIVENONLY by name.
                if (DA.GetData(3, ref temp))
                {
                    try
                    {
                        propSetTemplateType = (PropertySetTemplateTypeEnum)temp;
                        Enum.TryParse<IfcPropertySetTemplateTypeEnum>(propSetTemplateType.ToString(), out templateType);
                    }
                    catch(Exception) { }
                }
                string applicableEntity = ""; DA.GetData(4, ref applicableEntity);
                List<GH_IFCPropertyTemplate> templates = new List<GH_IFCPropertyTemplate>();
                // A missing or empty template list ends the solve with no output.
                if (!DA.GetDataList(5, templates))
                    return;
                // Each wrapper's Value is cast directly to IfcPropertyTemplate. A wrapper holding
                // any other type throws, and the outer catch reports it as a runtime error
                // together with the stack trace.
                IfcPropertySetTemplate pSetTemplate = new IfcPropertySetTemplate(name, templates.ConvertAll(x => (IfcPropertyTemplate)x.Value)) { Guid = getGuid(guid), Description = description, TemplateType = templateType, ApplicableEntity = applicableEntity };
                setData(pSetTemplate);
                DA.SetData(0, new GH_IFCPropertySetTemplate(pSetTemplate));
            }
            catch (Exception exc) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateIFCPropertySetTemplate\n" + exc.Message + exc.StackTrace); }
        }
        public override Guid ComponentGuid => new Guid("b5dc2942-c14a-4f0c-a279-3a64f32b5cd7");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.prireVikPropertySet;
    }
    public class ggCreateIFCRelAssignsToTemplate : ggGHComp
    {
        public ggCreateIFCRelAssignsToTemplate()
          : base(GlobalVariables.PROPERTYPOSTFIX + "Create RelAssignsToTemplate", "cRelAssTmplt", "Create IfcRelDefinesByTemplate", "IFC", "Relationships")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Definitions", "Definitions", "List of IFC PropertySetDefinitions to link to Template", GH_ParamAccess.list);
            pManager.AddGenericParameter("Template", "Template", "IFC PropertySetTemplate defining PropertySets", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC", "IFC", "IfcRelDefinesByProperties", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCPropertySetTemplate template = null;
            List<GH_IFCPropertySetDefinition> definitions = new List<GH_IFCPropertySetDefinition>();
            // The template is read first. Because of the short-circuit, the definitions list is
            // read only when a template is present, and output is set only when both are
            // available.
            if (DA.GetData(1, ref template) && DA.GetDataList(0, definitions))
            {
                // Unlike the component above, values are converted with as. A wrong type is
                // therefore passed on as null instead of raising a cast error here.
                GH_IFCEntity gghrel = new GH_IFCEntity(new IfcRelDefinesByTemplate(definitions.ConvertAll(x => x.Value as IfcPropertySetDefinition), template.Value as IfcPropertySetTemplate));
                DA.SetData(0, gghrel);
                setData(gghrel.Value);
            }
        }
        public override Guid ComponentGuid => new Guid("bc4b4e03-5989-4465-a5aa-15f4f7a99004");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.prireVikPropertySet;
    }
}
