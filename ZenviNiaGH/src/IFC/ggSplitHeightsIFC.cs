/*
 * Cuts one IFC built element into several at a list of heights and outputs the resulting elements.
 * The element, heights and tolerance are all read first. The tolerance becomes the
 * DeviationTolerance of a GeometryGenerateOptions bound to the element's database. That options
 * object is handed to SplitAtHeights together with the heights. Each returned IfcBuiltElement is
 * wrapped through GH_IFCElement.Convert for the list output. The component is hidden from the
 * toolbar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggSplitHeightsIFC : ggGHComp
    {
        public ggSplitHeightsIFC() : base(ComponentInfo.NamePrefix + "Split Heights IFC", "SplitHeightIFC", "Split Heights IFC", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Resource")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Built Element", "Be", "Built Element", GH_ParamAccess.item);
            pManager.AddNumberParameter("Heights", "H", "Heights to split at", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Build Elements", "Be", "Lit of IFCBuiltELEMENTs", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCElement goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            // The cast succeeds only for a value that is an IfcBuiltElement; an element of another
            // kind gives null here.
            IfcBuiltElement element = goo.Value as IfcBuiltElement;
            List<double> heights = new List<double>();
            double tol = 0;
            // Heights and tolerance are read in one condition, so a missing value on either input
            // ends the solve before any options are built.
            if (!DA.GetDataList(1, heights) || !DA.GetData(2, ref tol))
                return;
            // The options are tied to the element's Database and carry the Tolerance input
            // unchanged; a Tolerance of 0.01 gives a DeviationTolerance of 0.01.
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(element.Database) { DeviationTolerance = tol };
            // SplitAtHeights receives the heights list exactly as read from the input, with no
            // sorting or filtering done here.
            List<IfcBuiltElement> list = element.SplitAtHeights(heights, options, null);
            // A null result leaves the output unset instead of producing an empty list.
            if (list == null)
                return;
            DA.SetDataList(0, list.ConvertAll(a => GH_IFCElement.Convert(a)));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("14831709-4d80-4c08-8595-a559a6e37db7"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdh;
            }
        }

    }
}
