/*
 * Splits an IFC element by its representations and outputs the pieces as a list. The element is
 * read from a geometry input. A DuplicateOptions is built from the tolerance of the element's own
 * database, and SplitRepresentations uses those options to produce the new elements. Each one is
 * wrapped with GH_IFCElement.Convert, and a null result produces no output. The component is
 * hidden from the toolbar.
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
    public class ggSplitIFCRepresentations : ggGHComp
    {
        public ggSplitIFCRepresentations() : base(ComponentInfo.NamePrefix + "Split IFC Representations", "SplitIFCRep", "Split IFC Multi Representation", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Representation")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("GH_Elemeent", "E", "GH_Elemeent", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("GH_Elemeent", "E", "IFCELEMENT to split", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCElement goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            // The element is taken from the wrapper's Value as an IfcElement; its Database
            // supplies the tolerance used next.
            IfcElement element = goo.Value as IfcElement;
            // The duplicate options reuse the element's database tolerance, so this component has
            // no tolerance input of its own.
            DuplicateOptions options = new DuplicateOptions(element.Database.Tolerance);
            List<IfcElement> list = element.SplitRepresentations(options);
            // When SplitRepresentations returns null, the solve ends without setting the output.
            if (list == null)
                return;
            DA.SetDataList(0, list.ConvertAll(a => GH_IFCElement.Convert(a)));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("9d361e8b-34e2-43f2-ace7-11525a5c9409"); }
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
