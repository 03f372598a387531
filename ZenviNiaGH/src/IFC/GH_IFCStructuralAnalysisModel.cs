/*
 * Wraps an IfcStructuralAnalysisModel and extends the base display text with the model's name.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCStructuralAnalysisModel : GH_IFCGEntity
    {
        public GH_IFCStructuralAnalysisModel() : base() { }
        internal GH_IFCStructuralAnalysisModel(IfcStructuralAnalysisModel a) : base(a) { }
        internal GH_IFCStructuralAnalysisModel(GH_IFCStructuralAnalysisModel a) : this((IfcStructuralAnalysisModel)a.Value) { }
        public override string ToString()
        {
            string result = base.ToString();
            // Example: base text B and a model named Frame give "B:Frame". With no Value, the base
            // text is returned alone.
            if (Value != null)
                result += ":" + (Value as IfcStructuralAnalysisModel).Name;
            return result;
        }
    }
}
