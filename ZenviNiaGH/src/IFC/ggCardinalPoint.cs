/*
 * Wraps an integer as an IfcCardinalPointReference value in a Grasshopper type so other components
 * can use it. The input defaults to 5. SolveInstance casts the integer straight to the enum and
 * outputs nothing when the value falls outside the accepted range.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCardinalPoint : GH_Component
    {
        public ggCardinalPoint()
          : base("IfcCardinalPoint", "ggCardinalPoint", "Creates IfcCardinalPointReference Grasshopper Type, for possible values see enum",ggDescOld.strIFC, "Representation")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Value", "Value","int 0-20",GH_ParamAccess.item,5);
            pManager[0].Optional = true;
       }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcCardinalPoint", "IfcCardinalPoint", "IfcCardinalPoint", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Starts at 5 so the value is defined before retrieval; the success flag returned by
            // GetData is not used afterwards.
            GH_Integer iGH = new GH_Integer(5);
            bool success = DA.GetData(0, ref iGH);
            // Both bounds are exclusive, so 0, 20 and anything beyond give an empty output; 5
            // passes and becomes the enum member whose underlying value is 5.
            if (iGH.Value > 0 && iGH.Value < 20)
                DA.SetData(0, new GH_IFCCardinalPointReference((IfcCardinalPointReference)iGH.Value));
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{72604F14-B3BD-44B0-9B72-E2715CA920F2}"); }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdr;
    }
}
