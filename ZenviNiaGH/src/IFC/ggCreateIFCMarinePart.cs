/*
 * Defines a hidden Grasshopper component for an IFC marine part that never creates an entity. It
 * registers one integer input with named IfcMarinePartTypeEnum values and one generic output.
 * Solving only posts an error saying the entity is not in the schema, so the output is never set.
 */
using System;

using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMarinePart : ggGuidCompIFC
    {
        public ggCreateIFCMarinePart() : base("(IFC)IfcMarinePart", "IfcMarinePart", "IFC MarinePart", ggGHBasic.sstrd, ggGHBasic.csc) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(IfcMarinePartTypeEnum));
            pManager.AddIntegerParameter("Type", "Type", "IfcMarinePartTypeEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item,0);
            // pManager[0] is the Type input just registered, so the enum names attach to it.
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMarinePart", "IfcMarinePart", "IfcMarinePart", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // No input is read and no output is set, so every solve ends with this error alone.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "MarinePart entity not defined in IFC Schema");
        }
        public override Guid ComponentGuid => new Guid("3BAB0545-0156-4170-B19C-DF796873037A");

        protected override Bitmap Icon => Properties.Resources.vgc;

    }
}
