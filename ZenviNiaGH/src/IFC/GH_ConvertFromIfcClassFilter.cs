/*
 * Lets the class filter from the IFC-to-analysis-model conversion options travel through
 * Grasshopper as goo. The constructor stores the filter as Value, and the validity check only
 * tests that Value is not null.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Wraps the filter of the elements an analysis model is derived from.
    /// </summary>
    public class GH_ConvertFromIfcClassFilter : GH_Goo<IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter>
    {
        public GH_ConvertFromIfcClassFilter(IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter filter) : base(filter) { }
        /// <summary>
        /// Makes a new wrapper around the same Value object instead of copying the filter.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_ConvertFromIfcClassFilter(Value); }
        /// <summary>
        /// A wrapper made with a null filter reports itself invalid.
        /// </summary>
        public override bool IsValid { get { return Value != null; } }
        public override string TypeName { get { return "ConvertFromIfcClassFilter"; } }
        public override string TypeDescription { get { return "Filter of the elements a structural analysis model is derived from"; } }
        public override string ToString() { return TypeName; }
    }
}
