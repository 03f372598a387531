/*
 * Grasshopper component that reads one number as a GH_Number and outputs its value as an
 * IfcNumericMeasure wrapped in a GH_IFCMeasureValue, refusing negative input with a warning.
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
	public class ggCreateIFCNumericMeasure : GH_Component
	{
		public override GH_Exposure Exposure
		{
			get
			{
				// Fourth panel section, hidden from the toolbar by obscure like the other measure
				// components.
				return GH_Exposure.quarternary | GH_Exposure.obscure;
			}
		}

		public ggCreateIFCNumericMeasure()
			: base("Create IfcNumericMeasure", "NumericMeasure", "Create IfcNumericMeasure", ggAssemblyInfo.ShortName, "Measure")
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
            GH_Number ghin = null;
            // The number arrives as a GH_Number, so the check and the measure both use its Value;
            // 0 is accepted, while -3 gives only the warning and no output.
            if (DA.GetData(0, ref ghin))
            {
                if (ghin.Value >= 0)
                {
                    IfcNumericMeasure measure = new IfcNumericMeasure(ghin.Value);
                    DA.SetData(0, new GH_IFCMeasureValue(measure));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input item invalid, value must be non-negative");
            }
        }

		public override Guid ComponentGuid
		{
			// Saved definitions refer to the component by this id, so it must not change.
			get { return new Guid("c621444a-6ac7-4ba5-a7f2-2aa2fc91b5f1"); }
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
