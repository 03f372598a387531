using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Wraps the options by which an analysis model is derived from the elements of a building.
    /// </summary>
    public class GH_ConvertFromIfcOptions : GH_Goo<IfcStructuralAnalysisModel.ConvertFromIfcOptions>
    {
        public GH_ConvertFromIfcOptions(IfcStructuralAnalysisModel.ConvertFromIfcOptions options) : base(options) { }
        public override IGH_Goo Duplicate() { return new GH_ConvertFromIfcOptions(Value); }
        public override bool IsValid { get { return Value != null; } }
        public override string TypeName { get { return "ConvertFromIfcOptions"; } }
        public override string TypeDescription { get { return "Options for the detection of a structural analysis model"; } }
        public override string ToString() { return TypeName; }
    }
}
