/*
 * Grasshopper component that turns any number into an IfcPressureMeasure, with no range check. It
 * outputs the measure wrapped as a GH_IFCDerivedMeasureValue instead of the GH_IFCMeasureValue
 * used by the plain measure components.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCPressureMeasure : GH_Component
	{
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.quarternary | GH_Exposure.obscure;
			}
		}

		public ggCreateIFCPressureMeasure()
			: base("Create IfcPressureMeasure", "PressureMeasure", "Create IfcPressureMeasure", ggAssemblyInfo.ShortName, "Measure")
		{ 
		}

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			// The nickname "V" differs from the "Val" used by the sibling components;
			// SolveInstance still reads this input by index 0.
			pManager.AddNumberParameter("Value", "V", "Value", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("MeasureValue", "MeasureValue", "MeasureValue", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Number ghin = null;
			// Without data nothing is output; with data, the Value of the GH_Number becomes the
			// pressure as it stands.
			if (DA.GetData(0, ref ghin))
			{
				IfcPressureMeasure measure = new IfcPressureMeasure(ghin.Value);
				DA.SetData(0, new GH_IFCDerivedMeasureValue(measure));
			}
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("216acad8-7eb7-4cca-b477-ebe2134bc020"); }
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return ZenviNia.Properties.Resources.vgh;
			}
		}
	}
}
