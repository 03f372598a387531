/*
 * Looks up an IFC element by its tag, starting from an IFC product such as a project given in the
 * first input. The search is delegated to findElement on that product, and a found element is
 * wrapped by GH_IFCElement.Convert before output. When nothing matches, the output is left empty
 * and no message is raised.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggFindIFCElementByTag : ggGHComp
    {
        public ggFindIFCElementByTag()
          : base("IFCFindElementByTag", "IFC.Tag", "Will find IFC Element with assigned Tag", "ZenviNia", "IFC") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Elements", "Elements", "IFC Entity, e.g. IFCProject", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "IFC Element Tag to search for", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element", "", "Element", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct element = null;
            if (!DA.GetData(0, ref element))
                return;
            // The empty-string start value is replaced by the input, and a missing Tag input stops
            // the solve before any search is run.
            GH_String s = new GH_String("");
            if (!DA.GetData(1, ref s))
                return;
            Ifc.IfcElement e = (element.Value as Ifc.IfcProduct).findElement(s.Value);
            if(e!=null)
                DA.SetData(0, GH_IFCElement.Convert(e));
        }
        protected override Bitmap Icon => Properties.Resources.IFCProduct;
        public override Guid ComponentGuid { get { return new Guid("02DFE38B-40A1-434E-B9C1-532520512C31"); } }
    }
}
