/*
 * Carries an IfcRepresentationItem.GeometryToIfcOptions value through Grasshopper wires. The
 * parameterless constructor starts from a newly built default options object, and the display text
 * comes from the options' own ToString.
 */
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class GH_GeometryToIfcOptions : GH_Goo<IfcRepresentationItem.GeometryToIfcOptions>
    {
        public GH_GeometryToIfcOptions() : base(new IfcRepresentationItem.GeometryToIfcOptions()) { }
        public GH_GeometryToIfcOptions(GH_GeometryToIfcOptions ba) : base(ba.Value) { }
        public GH_GeometryToIfcOptions(IfcRepresentationItem.GeometryToIfcOptions o) : base(o) { }
        public override string ToString()
        {
            return Value.ToString();
        }        
        public override IGH_Goo Duplicate()
        {
            // Goes through the copy constructor, which hands the same Value to the base
            // constructor.
            return new GH_GeometryToIfcOptions(this);
        }
        /// <summary>
        /// Any options object, default or not, counts as valid.
        /// </summary>
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Options for the generation of geometry from a IFC file"; } }
        public override string TypeName { get { return "GeometryFromIFCOptions"; } }
    }
}
