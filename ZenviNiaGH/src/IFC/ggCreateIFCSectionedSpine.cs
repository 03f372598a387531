/*
 * Builds an IFC sectioned spine from a list of IFC profile definitions paired index by index with
 * a list of planes. The planes are unwrapped to Rhino planes and the profiles are cast to
 * IfcProfileDef. Both lists go to the IfcSectionedSpine constructor, which fills the integer list
 * l, and l is then passed to setData with the shared database.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSectionedSpine : ggGHComp
    {
        public ggCreateIFCSectionedSpine()
          : base(ao.bla + awn.uzl(352399), awn.uzl(352421), awn.uzl(352437), ao.bkx, ao.blc + awn.uzl(353175))
        {
        }
				
				public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A generic parameter is used so that profile-definition goos from other components
            // can connect. Each item is later cast to IfcProfileDef.
            pManager.AddGenericParameter(awn.uzl(353190), awn.uzl(353192), awn.uzl(353190), GH_ParamAccess.list);
            pManager.AddPlaneParameter(awn.uzl(352849), awn.uzl(352889), awn.uzl(352849), GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(352784), awn.uzl(350667), awn.uzl(352784), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCProfileDef> profiles = new List<GH_IFCProfileDef>();
            List<GH_Plane> planes = new List<GH_Plane>();
            if (DA.GetDataList(0, profiles) && DA.GetDataList(1, planes))
            {
                int i1 = profiles.Count, i2 = planes.Count;
                // Profiles and planes pair by index, so the counts must match. For example, three
                // profiles with two planes raises an error and produces no output.
                if (i1 != i2)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(350665));
                    return;
                }
                List<Plane> ps = new List<Plane>(planes.Count);
                for (int i = 0; i < planes.Count; i++)
                {
                    Plane p = ((GH_Plane)planes[i]).Value;
                    Point3d pt = p.Origin;
                    p.Origin = pt;
                    ps.Add(p);
                }
                // The cast assumes that every Value is an IfcProfileDef.
                List<IfcProfileDef> profs = profiles.ConvertAll(x => (IfcProfileDef)x.Value);
                List<int> l = new List<int>();
                // This constructor overload takes no database argument, yet setData still receives
                // the shared database together with the filled list.
                GH_IFCSectionedSpine sectionedSpine = new GH_IFCSectionedSpine(new IfcSectionedSpine(profs, ps, l));
                setData(belvaFenPriority.Instance.Database, l);
                DA.SetData(0, sectionedSpine);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(350601)); } }
				protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfb; } }
    }
}
