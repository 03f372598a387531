/*
 * Wraps the CSG primitive or boolean result read from the single input in an IfcCsgSolid and
 * outputs it as a solid model. The body is then passed to setData.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCsgSolid : ggGHComp
    {
        public ggCreateIFCCsgSolid()
          : base(ao.bla + awn.uzl(330003), awn.uzl(329832), awn.uzl(329840), ao.bkx, ao.blc + awn.uzl(329743))
        {
        }
				
				public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(329758), awn.uzl(329763), awn.uzl(329758), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(329761), awn.uzl(329781), awn.uzl(329761), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCCsgSelect select = null;
            // If the input is empty or cannot convert to GH_IFCCsgSelect, GetData returns false
            // and the output stays empty.
            if (DA.GetData(0, ref select))
            {
                IfcCsgSolid body = new IfcCsgSolid(select.IfcCsgSelect);
                DA.SetData(0, new GH_IFCSolidModel(body));
                // Unlike the list-based components, setData here receives the body itself rather
                // than a database and an id list.
                setData(body);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(329779)); } }
				
				protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vek; } }
    }
}
