/*
 * Grasshopper component that checks a number lies in the closed range 0 to 1 and outputs it as an
 * IfcNormalisedRatioMeasure. The result is wrapped in GH_IFCNormalizedRatioMeasure rather than the
 * GH_IFCMeasureValue used by most measure components here.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCNormalisedRatioMeasure : GH_Component
	{
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.quarternary | GH_Exposure.obscure;
			}
		}

		public ggCreateIFCNormalisedRatioMeasure()
            : base("Create IfcNormalisedRatioMeasure", "NormalisedRatioMeasure", "Create NormalisedRatioMeasure", ggAssemblyInfo.ShortName, "Measure")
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
            if (DA.GetData(0, ref val))
            {
                // Both ends are allowed, so 0 and 1 pass, while 1.2 gives the warning "1.2: Value
                // must be in range: 0 - 1" and leaves the output empty.
                if (val < 0 || val > 1)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, val.ToString() + ": Value must be in range: 0 - 1");
                else
                    DA.SetData(0, new GH_IFCNormalizedRatioMeasure(new IfcNormalisedRatioMeasure(val)));
            }
        }

		public override Guid ComponentGuid
		{
			// Identifies the component in saved definitions; it must stay unchanged for existing
			// files to load it.
			get { return new Guid("ce447dc0-4b11-4158-96d9-e90033e1d2fd"); }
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
