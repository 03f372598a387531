/*
 * Defines a hidden Grasshopper component for an IFC road part that creates nothing. It registers
 * one integer input carrying IfcRoadPartTypeEnum names and a generic output. SolveInstance only
 * reports that the entity is not defined in the schema and leaves the output empty.
 */
using System;

using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRoadPart_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCRoadPart_OBSOLETE() : base("(IFC)IfcRoadPart", "IfcRoadPart", "IFC RoadPart", ggGHBasic.sstrd, ggGHBasic.csc) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(IfcRoadPartTypeEnum));
            pManager.AddIntegerParameter("Type", "Type", "IfcRoadPartTypeEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item,0);
            // Index 0 is the single Type input added on the line above, which receives the named
            // enum values.
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcRoadPart", "IfcRoadPart", "IfcRoadPart", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Each solve adds only this error. No input is read and no data is set.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcRoadPart entity not defined in IFC Schema");
        }
        public override Guid ComponentGuid => new Guid("486BFF3F-172F-45B0-B7DF-8F2E7A2E90FF");

        protected override Bitmap Icon => Properties.Resources.vgc;

    }
}
