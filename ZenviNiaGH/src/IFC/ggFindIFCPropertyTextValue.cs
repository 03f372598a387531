/*
 * Returns the text of an IFC property's nominal value, found by name in a property set or an
 * object definition. The lookup works like the property-finding component, but the result must be
 * an IfcPropertySingleValue with a NominalValue, and its ValueString is the output. Other property
 * kinds, unknown names and empty nominal values all leave the output empty without a message. Only
 * an input of the wrong wrapper type raises an error.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggFindIFCPropertyTextValue : ggGHComp
    {
        public ggFindIFCPropertyTextValue()
          : base("IFCFindPropertyTextValue", "IFC.PropTextValue", "Find and retrieve value of IFC Property / Property Set Attribute", "ZenviNia", "IFC") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Prop/Pset/Definition", "P/S/D", "Matching IFC Property, IFC Property Set, or Definition", GH_ParamAccess.item);
            pManager.AddTextParameter("Property", "P", "Property", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Data", "D", "Data retrieved for identified property", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            string property = "";
            if (!DA.GetData(1, ref property))
                return;
            GH_IFCPropertySet pset = goo as GH_IFCPropertySet;
            if (pset != null)
            {
                // The as cast turns any other property kind into null. For example, a property
                // that exists under this name but is not a single value is treated the same as a
                // missing one.
                Ifc.IfcPropertySingleValue p = (pset.Value as Ifc.IfcPropertySet)[property] as Ifc.IfcPropertySingleValue;
                if (p == null || p.NominalValue == null)
                    return;
                DA.SetData(0, p.NominalValue.ValueString);
            }
            else
            {
                GH_IFCObjectDefinition definition = goo as GH_IFCObjectDefinition;
                if (definition == null)
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IFC Definition invalid, must be of type " + typeof(Ifc.IfcPropertySet).ToString() + " or " + typeof(Ifc.IfcObjectDefinition).ToString()); }
                else
                {
                    Ifc.IfcPropertySingleValue prop = (definition.Value as Ifc.IfcObjectDefinition).FindProperty(property) as Ifc.IfcPropertySingleValue;
                    // Both checks guard the ValueString access, and failing either one simply
                    // leaves the output unset.
                    if(prop !=null && prop.NominalValue != null)
                        DA.SetData(0, prop.NominalValue.ValueString);
                }
            }
        }
        protected override Bitmap Icon => Properties.Resources.IFCProduct;
        public override Guid ComponentGuid { get { return new Guid("7E5BD976-9574-466D-9449-1C887F6A7FB9"); } }
    }
}
