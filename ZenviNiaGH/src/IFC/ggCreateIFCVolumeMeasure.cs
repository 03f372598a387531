/*
 * Grasshopper component that outputs an IfcVolumeMeasure wrapped in a GH_IFCMeasureValue for input
 * of zero or more and warns on negative input.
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
	public class ggCreateIFCVolumeMeasure : GH_Component
	{
		public override GH_Exposure Exposure
		{
			get
			{
				// Fourth panel section, hidden from the toolbar by obscure.
				return GH_Exposure.quarternary | GH_Exposure.obscure;
			}
		}

		public ggCreateIFCVolumeMeasure()
			: base("Create IfcVolumeMeasure", "VolumeMeasure", "Create IfcVolumeMeasure", ggAssemblyInfo.ShortName, "Measure")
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
                // Zero volume passes because the test is >=, while -0.1 gives only the warning and
                // leaves the output empty for that item.
                if (ghin.Value >= 0)
                {
                    IfcVolumeMeasure measure = new IfcVolumeMeasure(ghin.Value);
                    DA.SetData(0, new GH_IFCMeasureValue(measure));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input item invalid, value must be non-negative");
            }

        }

		public override Guid ComponentGuid
		{
			// Saved definitions refer to the component by this id, so it must not change.
			get { return new Guid("A282E31E-5734-4A3D-A4BB-74A757F652DC"); }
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
