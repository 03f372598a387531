/*
 * A hidden legacy component that wraps an IfcAlignment2DHorizontal in a new IfcAlignmentCurve and
 * outputs it. SolveInstance reads only the horizontal input and the tag. When no horizontal is
 * supplied, the solve does nothing and the output stays empty.
 */
using System;
using System.Windows.Forms;

using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcAlignmentCurve_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("{5F1F909E-F435-4BF5-9BF3-4CAB4E196015}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IfcAlignmentCurve;
        public ggCreateIfcAlignmentCurve_OBSOLETE()
          : base("IfcAlignmentCurve.Create", "IfcAlignmentCurve", "Create IfcAlignmentCurve", ModelAssets._EntityCategory, "Alignment") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Horizontal Alignment", "HAlignment", "Horizontal Alignment", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGeometryParameter("Vertical Alignment", "VAlignment", "Vertical Alignment", Grasshopper.Kernel.GH_ParamAccess.item);
            // Tag defaults to an empty string, so an unconnected input still yields text.
            pManager.AddTextParameter("Tag", "Tag", "", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Alignment Curve", "Curve", "Alignment Curve", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_IFCAlignment2DHorizontal horiz = null; 
            if (DA.GetData(0, ref horiz))
            {
                string tag = "";
                DA.GetData(2, ref tag);
                // The goo is unwrapped through GH_Goo<BaseClassIfc> and cast to the horizontal
                // type, and the tag is assigned after construction.
                IfcAlignmentCurve curve = new IfcAlignmentCurve(((horiz as GH_Goo<BaseClassIfc>).Value as IfcAlignment2DHorizontal)) { Tag = tag };
                // The curve goes to setData before its output goo is created.
                setData(curve);
                DA.SetData(0, new GH_IFCAlignmentCurve(curve));
            }
        }
    }
}
