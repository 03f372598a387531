/*
 * Grasshopper component that turns one number into an IfcNonNegativeLengthMeasure and outputs it
 * wrapped as a GH_IFCMeasureValue. Grasshopper builds the input and output through the two
 * Register methods, then calls SolveInstance for each item, where the value is checked before the
 * measure is made.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCNonNegativeLengthMeasure : GH_Component
    {
        public override GH_Exposure Exposure
        {
            get
            {
                // Puts the component in the fourth section of its panel, and obscure keeps it off
                // the toolbar so it is reached through search or the dropdown.
                return GH_Exposure.quarternary | GH_Exposure.obscure;
            }
        }

        public ggCreateIFCNonNegativeLengthMeasure()
            : base("Create IfcNonNegativeLengthMeasure", "NonNegativeLengthMeasure", "Create IfcNonNegativeLengthMeasure", ggAssemblyInfo.ShortName, "Measure")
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
            // Zero passes the check and is kept, while a value such as -0.5 gives only the warning
            // and no output; NaN also fails the comparison and lands in the warning branch.
            if (DA.GetData(0, ref ghin))
            {
                if (ghin >= 0)
                {
                    IfcNonNegativeLengthMeasure measure = new IfcNonNegativeLengthMeasure(ghin);
                    DA.SetData(0, new GH_IFCMeasureValue(measure));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input item invalid, value must be non-negative");
            }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper stores this id in saved definitions, so changing it stops existing files
            // from finding the component.
            get { return new Guid("41345AD7-6977-412A-9B1E-06E658EA08A5"); }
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
