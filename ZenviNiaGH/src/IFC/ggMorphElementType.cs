/*
 * Turns an IFC element type into another one, described by a text value. The element type arrives
 * on the first input as general goo and is checked to be a GH_IFCElementType. Its IfcElementType
 * is then passed to Morph together with the source string, and the result is wrapped with
 * GH_IFCElementType.Convert for the single output. A missing value on either input ends the solve
 * with no output, and a wrong object type on the first input also raises an error message.
 */
using System;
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
    public class ggMorphElementType : ggGHComp
    {
        public ggMorphElementType() : base(ComponentInfo.NamePrefix + "Morph Element Type", "IFCMorph", "Morph one GH_IFCElementType into another GH_IFCElementType", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Resource")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Target", "Target", "Target", GH_ParamAccess.item);
            pManager.AddTextParameter("Source", "Target", "Source GH_IFCELementType", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Result", "Result", "Result", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            // The as cast gives null for any goo that is not a GH_IFCElementType, which the next
            // check reports as an error instead of letting the solve go on.
            GH_IFCElementType elementType = goo as GH_IFCElementType;
            if (elementType == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "invalid elementType");
                return;
            }
            string source = "";
            // The text is read only after the element type has passed its check, so a bad first
            // input is reported even when the source is also missing.
            if (!DA.GetData(1, ref source))
                return;
            IfcElementType target =((GH_IFCElementType)goo).Value as IfcElementType;
            // Whatever Morph returns is wrapped by Convert before it reaches the output.
            DA.SetData(0, GH_IFCElementType.Convert(target.Morph(source)));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("a1140fd3-cabb-4f23-a640-7482f1ec821d"); }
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
