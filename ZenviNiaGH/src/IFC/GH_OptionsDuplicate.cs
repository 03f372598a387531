/*
 * Wraps a DuplicateOptions value as Grasshopper goo so it can travel along component wires. It
 * always reports itself valid, and Duplicate puts the existing Value into a new wrapper.
 */
using Rhino.Display;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class GH_OptionsDuplicate : GH_Goo<DuplicateOptions>
    {
        public GH_OptionsDuplicate(DuplicateOptions options) : base(options)
        { }

        public override bool IsValid => true;

        public override string TypeName => "Duplicate Options";

        public override string TypeDescription => "Duplicate Options for Ifc Elements";

        public override IGH_Goo Duplicate()
        {
            return new GH_OptionsDuplicate(Value);
        }

        public override string ToString()
        {
            return "Duplicate Options";
        }
    }
}
