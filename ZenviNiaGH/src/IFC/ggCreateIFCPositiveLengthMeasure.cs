/*
 * Grasshopper component that outputs an IfcPositiveLengthMeasure wrapped in a GH_IFCMeasureValue
 * for strictly positive input and warns on anything else.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPositiveLengthMeasure : GH_Component
    {
        public override GH_Exposure Exposure
        {
            get
            {
                // Fourth panel section, hidden from the toolbar by obscure.
                return GH_Exposure.quarternary | GH_Exposure.obscure;
            }
        }

        public ggCreateIFCPositiveLengthMeasure()
            : base("Create IfcPositiveLengthMeasure", "PositiveLengthMeasure", "Create IfcPositiveLengthMeasure", ggAssemblyInfo.ShortName, "Measure")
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
            if (DA.GetData(0, ref ghin))
            {
                // The test is strict, so 0 is rejected here although the non-negative length
                // component accepts it; 0.001 passes, while 0 and -1 give the warning, and NaN
                // also fails the test.
                if (ghin > 0)
                {
                    IfcPositiveLengthMeasure measure = new IfcPositiveLengthMeasure(ghin);
                    DA.SetData(0, new GH_IFCMeasureValue(measure));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input item invalid, value must be positive");
            }
        }

        public override Guid ComponentGuid
        {
            // Saved definitions refer to the component by this id, so it must not change.
            get { return new Guid("b47de341-26ac-42e7-9dd8-54e44c60355c"); }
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
