/*
 * Creates an IfcProjectedCRS in the shared belvaFenPriority.Instance.Database from a required
 * name. Description, geodetic datum, vertical datum, map projection, map zone and map unit are
 * each set only when their input supplies a value. The new CRS is passed to setData and output,
 * where it can feed the map-conversion component as its target.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcProjectedCRS : ggGHComp
    {
        public ggCreateIfcProjectedCRS() : base(GetDescriptor(187), 187, 51, GroupBrandName, GroupSubName)
        { }        
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quinary; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Geodetic Datum", "Geo Datum", "Geodetic Datum", GH_ParamAccess.item);
            pManager.AddTextParameter("Vertical Datum", "Verticle Datum", "Vertical Datum", GH_ParamAccess.item);
            pManager.AddTextParameter("Map Projection", "MapProjection", "Map Projection", GH_ParamAccess.item);
            pManager.AddTextParameter("Map Zone", "Zone", "Map Zone", GH_ParamAccess.item);
            pManager.AddGenericParameter("Map Units", "Units", "Map Units", GH_ParamAccess.item);
            // Only the Name input is required, and without it the solve produces nothing.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(GH_IFCProjectedCRS.Name, GH_IFCProjectedCRS.Nickname, GH_IFCProjectedCRS.Name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string n = "";
            string d = "";
            string gd = "";
            string vd = "";
            string mp = "";
            string mz = "";
            GH_IFCUnit mu = null;
            string name = "";
            if (DA.GetData(0, ref name))
            {
                IfcProjectedCRS crs = new IfcProjectedCRS(belvaFenPriority.Instance.Database, name);
                // The inputs map by index: 1 is Description, 2 is GeodeticDatum, 3 is
                // VerticalDatum, 4 is MapProjection and 5 is MapZone, whatever the local variable
                // names suggest.
                if (DA.GetData(1, ref n))
                    crs.Description = n;
                if (DA.GetData(2, ref d))
                    crs.GeodeticDatum = d;
                if (DA.GetData(3, ref gd))
                    crs.VerticalDatum = gd;
                if (DA.GetData(4, ref vd))
                    crs.MapProjection = vd;
                if (DA.GetData(5, ref mp))
                    crs.MapZone = mp;
                // The unit is cast with as, so MapUnit receives null when the supplied unit is not
                // an IfcNamedUnit.
                if (DA.GetData(6, ref mu))
                    crs.MapUnit = mu.IfcUnit as IfcNamedUnit;
                setData(crs);
                DA.SetData(0, new GH_IFCProjectedCRS(crs));
            }
        }

        public override System.Guid ComponentGuid
        {
            get { return new Guid("BC07BF73-854D-4F1F-B98D-D1D920752468"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.prireVikProjectedCRS; }
        }
    }
}
