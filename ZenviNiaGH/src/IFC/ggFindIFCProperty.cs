/*
 * Finds an IFC property by name in either a property set or an object definition. A
 * GH_IFCPropertySet is searched through its set's name indexer; otherwise the input must be a
 * GH_IFCObjectDefinition, whose FindProperty does the lookup. In both cases a found property is
 * converted by GH_IFCProperty.translate for output. A name that is not found leaves the output
 * empty without a message, while an input of neither kind raises an error.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggFindIFCProperty : ggGHComp
    {
        public ggFindIFCProperty()
          : base("IFCFindProperty", "IFC.Prop", "Find matching IFC Property", "ZenviNia", "IFC") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Generic access lets the casts below choose the lookup at run time from the wrapper
            // type.
            pManager.AddGenericParameter("Prop/Pset/Definition", "P/S/D", "Matching IFC Property or Object", GH_ParamAccess.item);
            pManager.AddTextParameter("Property", "P", "Property", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Property", "P", "Result with matching settings", GH_ParamAccess.item);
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
            // The property-set test comes first, so a property set never reaches the
            // object-definition branch.
            GH_IFCPropertySet pset = goo as GH_IFCPropertySet;
            if (pset != null)
            {
                Ifc.IfcProperty p = (pset.Value as Ifc.IfcPropertySet)[property];
                // A missing name returns with no output and no message, so downstream sees an
                // empty result rather than an error.
                if (p == null)
                    return;
                DA.SetData(0, GH_IFCProperty.translate(p));                    
            }
            else
            {
                GH_IFCObjectDefinition definition = goo as GH_IFCObjectDefinition;
                if(definition == null)
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IFC Definition invalid, must be of type " + typeof(Ifc.IfcPropertySet).ToString() + " or " + typeof(Ifc.IfcObjectDefinition).ToString()); }
                else
                {
                    Ifc.IfcProperty prop = (definition.Value as Ifc.IfcObjectDefinition).FindProperty(property);
                    if (prop == null)
                        return;
                    DA.SetData(0, GH_IFCProperty.translate(prop));
                }
            }
        }
        protected override Bitmap Icon => Properties.Resources.IFCProduct;

        public override Guid ComponentGuid { get { return new Guid("2FC7834E-E6BF-4128-BC9F-14F41487CC7B"); } }
    }
}
