/*
 * Hidden Grasshopper component that splits one IFC product along a curve into several products. It
 * needs all three inputs. The curve and the interval values are forwarded to the product's Split
 * method, and each returned product is converted back into a Grasshopper IFC entity for the list
 * output.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggGenerateIFCSplitLinear : ggGuidCompIFC
    {
        public ggGenerateIFCSplitLinear()
            : base("Generate IfcSplitLinear", "ggSplitLinear",
                   "Generates an IFCGeometricRepresentationSubContext",
            ggRhinoIFC.Version.LATEST, "Extras")
        {
            // Hidden switches off the component's preview. The hidden Exposure below separately
            // keeps it out of the toolbar.
            Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iSGWC = pManager.AddGenericParameter("Element", "Online", "IFC Element Instance", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Curve", "Curve used to split element", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Split Intervals", "Intervals", "Intervals used to split the element", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Split Products", "Elements", "Online Reference", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCProduct ifcProduct = null;
                if (DA.GetData(0, ref ifcProduct))
                {
                    Curve crv = null;
                    if (DA.GetData(1, ref crv))
                    {
                        List<GH_Interval> intervals = new List<GH_Interval>();
                        // Because the checks are nested, no output is set unless the element, the
                        // curve and the interval list are all retrieved.
                        if (DA.GetDataList(2, intervals))
                        {
                            // The intervals are unwrapped from GH_Interval to plain Interval
                            // values before splitting.
                            List<IfcProduct> products = (ifcProduct.Value as IfcProduct).Split(crv, intervals.ConvertAll(x=>x.Value));
                            DA.SetDataList(0, products.ConvertAll(x=>GH_IFCEntity.Convert(x)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions go to HostUtil.HandleErrors, tagged as a geometry error, rather than
                // to a direct runtime message.
                HostUtil.HandleErrors(ex, ErrorType.Geometry, this);
            }
        }
        public override Guid ComponentGuid => new Guid("9FABC34D-E4C2-4746-ABDE-EDBE9129BC9A");
        protected override Bitmap Icon => Properties.Resources.vgh;
    }
}
