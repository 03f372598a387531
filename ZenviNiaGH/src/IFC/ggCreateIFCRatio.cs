/*
 * Grasshopper component that passes any number straight through as an IfcRatioMeasure in a
 * GH_IFCMeasureValue. Nothing limits the range; the normalised ratio component is the one that
 * holds values to 0 to 1.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCRatio : GH_Component
	{
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.quarternary | GH_Exposure.obscure;
			}
		}

		public ggCreateIFCRatio()
			: base("Create IfcRatio", "Ratio", "Create IfcRatio", ggAssemblyInfo.ShortName, "Measure")
		{ 
		}

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddNumberParameter("Value", "Val", "Value", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("MeasureValue", "MeasureValue", "MeasureValue", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
            double val = 0;
			// Without input data nothing is set, so the 0 initialiser is never emitted.
			if (DA.GetData(0, ref val))
                DA.SetData(0, new GH_IFCMeasureValue(new IfcRatioMeasure(val)));
		}

		public override Guid ComponentGuid
		{
			// Saved definitions refer to the component by this id, so it must not change.
			get { return new Guid("de121a42-ec5f-4b81-a0b7-76f61a151772"); }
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
