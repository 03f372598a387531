using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden component with no outputs; it only runs ConvertToPlates on the built element for its side
    /// effects.
    /// </summary>
    public class ggDetectPlates : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public ggDetectPlates() : base("Analyze Plates", "Plates", "Analyze IFC element deriving IfcPlate or IfcMember", "GG-beta", "ßIFC")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Element", "I", "IFC Element", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCBuildingElement temp = null;
            // The cast assumes the wrapped value is an IfcBuiltElement; any other value gives null
            // and ConvertToPlates throws.
            if(DA.GetData(0, ref temp))
                (temp.Value as IfcBuiltElement).ConvertToPlates();
        }
        public override Guid ComponentGuid => new Guid("{D959199C-59C5-4855-926B-4B9EBAC1C8BA}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }
}
