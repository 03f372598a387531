/*
 * Splits an IfcPropertyBoundedValue into name, specification, upper bound, lower bound, unit and
 * set-point outputs. SolveInstance casts the wrapped input and writes each output by its
 * registration index. The three values pass through GH_IFCEntity.ConvertValue, and the unit passes
 * through GH_IFCEntity.Convert, so downstream components receive Grasshopper-side values instead
 * of raw IFC objects.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikPropertyBoundedValue : prireVikImportComponent
    {
        public prireVikPropertyBoundedValue()
          : base(nameof(ComponentId.PropertyBoundedValue), "ILDX", nameof(ComponentId.PropertyBoundedValue), ComponentFolder, ThisAssembly.Documentation.Summary(typeof(Ifc.IfcPropertyBoundedValue)))
        {
            // Hides the viewport preview for this data-only component.
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get
            {
                return Grasshopper.Kernel.GH_Exposure.primary;
            }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // A single item input carries the wrapped bounded-value property.
            pManager.AddGenericParameter(nameof(GH_IFCPropertyBoundedValue), nameof(GH_IFCPropertyBoundedValue), nameof(GH_IFCPropertyBoundedValue), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(nameof(Ifc.IfcProperty.Name), nameof(Ifc.IfcProperty.Name), nameof(Ifc.IfcProperty.Name), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcProperty.Specification), nameof(Ifc.IfcProperty.Specification), nameof(Ifc.IfcProperty.Specification), Grasshopper.Kernel.GH_ParamAccess.item);
            // The bound outputs use plain text labels in place of the attribute names, but they
            // still occupy indices 2 and 3.
            pManager.AddGenericParameter("Upper Value", "Upper Value", "Upper Value", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Lower Value", "Lower Value", "Lower Value", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter(nameof(Ifc.IfcPropertyBoundedValue.Unit), nameof(Ifc.IfcPropertyBoundedValue.Unit), nameof(Ifc.IfcPropertyBoundedValue.Unit), Grasshopper.Kernel.GH_ParamAccess.item);
            // This is the sixth output, index 5, and it holds the set-point value.
            pManager.AddGenericParameter(nameof(Ifc.IfcPropertyBoundedValue.SetPointValue), nameof(Ifc.IfcPropertyBoundedValue.SetPointValue), nameof(Ifc.IfcPropertyBoundedValue.SetPointValue), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertyBoundedValue gh = null;
            // Without input the solve stops and every output is left empty.
            if (!DA.GetData(0, ref gh))
                return;
            ZenviNia.Ifc.IfcPropertyBoundedValue p = gh.Value as ZenviNia.Ifc.IfcPropertyBoundedValue;
            // A wrapped property of another kind, such as a single value, gives no outputs and no
            // message.
            if (p == null) return;
            DA.SetData(0, p.Name);
            DA.SetData(1, p.Specification);
            // The upper and lower bounds are both always passed to ConvertValue, with no null
            // check at this level.
            DA.SetData(2, GH_IFCEntity.ConvertValue(p.UpperBoundValue));
            DA.SetData(3, GH_IFCEntity.ConvertValue(p.LowerBoundValue));
            // The unit is optional: when it is null, output 4 is left unset instead of calling
            // Convert.
            if( p.Unit != null)
                DA.SetData(4, GH_IFCEntity.Convert(p.Unit));
            DA.SetData(5, GH_IFCEntity.ConvertValue(p.SetPointValue));
        }
        /// <summary>
        /// The component's persistent identity, which Grasshopper uses when it loads saved files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentId.PropertyBoundedValue); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
