/*
 * Grasshopper component that wraps any number, zero and negatives included, as an
 * IfcParameterValue inside a GH_IFCMeasureValue, with no range check.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCParameterValue : GH_Component
	{
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.quarternary | GH_Exposure.obscure;
			}
		}

		public ggCreateIFCParameterValue()
			: base("Create IfcParameterValue", "ParamValue", "Create IfcParameterValue", ggAssemblyInfo.ShortName, "Measure")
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
			double ghin = double.NaN;
			// When the input has no data GetData returns false and nothing is output, so the NaN
			// initialiser is never passed on.
			if (DA.GetData(0, ref ghin))
			{
				IfcParameterValue measure = new IfcParameterValue(ghin);
				DA.SetData(0, new GH_IFCMeasureValue(measure));
			}
		}

		public override Guid ComponentGuid
		{
			// Saved definitions refer to the component by this id, so it must not change.
			get { return new Guid("b02b1bd9-55b8-4b9e-8ea2-70b91962bc7c"); }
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
