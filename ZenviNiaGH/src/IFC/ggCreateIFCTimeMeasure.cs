/*
 * Grasshopper component that outputs an IfcTimeMeasure wrapped in a GH_IFCMeasureValue for
 * strictly positive input and warns on anything else.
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
	public class ggCreateIFCTimeMeasure : GH_Component
	{
		public override GH_Exposure Exposure
		{
			get
			{
				// Fourth panel section, hidden from the toolbar by obscure.
				return GH_Exposure.quarternary | GH_Exposure.obscure;
			}
		}

		public ggCreateIFCTimeMeasure()
			: base("Create IfcTimeMeasure", "TimeMeasure", "Create IfcTimeMeasure", ggAssemblyInfo.ShortName, "Measure")
		{ }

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
            GH_Number ghin = null;
            if (DA.GetData(0, ref ghin))
            {
                // Zero is rejected along with negatives: 2.5 gives a measure, while 0 and -1 give
                // the warning and no output for that item.
                if (ghin.Value > 0)
                {
                    IfcTimeMeasure measure = new IfcTimeMeasure(ghin.Value);
                    DA.SetData(0, new GH_IFCMeasureValue(measure));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input item invalid, value must be positive");
            }
        }

		public override Guid ComponentGuid
		{
			// Saved definitions refer to the component by this id, so it must not change.
			get { return new Guid("c121a527-ea2b-4c13-9226-3bc7cd8d43c8"); }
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
