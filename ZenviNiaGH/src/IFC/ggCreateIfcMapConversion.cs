/*
 * Creates an IfcMapConversion that ties a geometric representation context to a projected
 * coordinate reference system. The conversion is given eastings, northings and orthogonal height,
 * and optionally an x-axis abscissa, an x-axis ordinate and a scale. The context, the CRS and the
 * three position values are all required. When the CRS lives in a different database from the
 * context, a duplicate is made in the context's database first. The result goes to setData and to
 * the output.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIfcMapConversion : ggGHComp
    {
        public ggCreateIfcMapConversion()
          : base(GetDescriptor(107), 107, 51, GroupBrandName, GroupSubName)
        { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quinary; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Source CRS", "Source", "Source CRS", GH_ParamAccess.item);
            int index = pManager.AddGenericParameter("Target CRS", "Target", "Target CRS", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Eastings", "Eastings", "Eastings", GH_ParamAccess.item);
            pManager.AddNumberParameter("Northings", "Northings", "Northings", GH_ParamAccess.item);
            pManager.AddNumberParameter("OrthogonalHeight", "Height", "OrthogonalHeight", GH_ParamAccess.item);
            pManager.AddNumberParameter("XAxisAbscissa", "Abscissa", "XAxisAbscissa", GH_ParamAccess.item);
            pManager.AddNumberParameter("XAxisOrdinate", "Ordinate", "XAxisOrdinate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Scale", "Scale", "Scale", GH_ParamAccess.item);
            // Inputs 0 to 4 are required, while the x-axis pair and the scale may be omitted.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(GH_IFCCoordinateOperation.Name, GH_IFCCoordinateOperation.Nickname, GH_IFCCoordinateOperation.Name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCGeometricRepresentationContext source = null;
            if (DA.GetData(0, ref source))
            {
                GH_IFCProjectedCRS target = null;
                if (DA.GetData(1, ref target))
                {
                    double e = 0, n = 0, h = 0;
                    double x = 0, y = 0, s = 0;
                    // The && short-circuits, so if eastings is missing, northings and height are
                    // not read and nothing is produced.
                    if (DA.GetData(2, ref e) && DA.GetData(3, ref n) && DA.GetData(4, ref h))
                    {
                        IfcProjectedCRS crs = target.Value as IfcProjectedCRS;
                        IfcGeometricRepresentationContext grc = source.Value as IfcGeometricRepresentationContext;
                        // Duplicating first ensures the conversion references a CRS in the same
                        // database as its context; without it the new entity would point across
                        // databases.
                        if (crs.Database != grc.Database)
                            crs = grc.Database.Factory.Duplicate(crs) as IfcProjectedCRS;
                        IfcMapConversion im = new IfcMapConversion(grc, crs, e, n, h);
                        // Each optional value is assigned only when supplied; otherwise
                        // IfcMapConversion keeps whatever its constructor set.
                        if (DA.GetData(5, ref x))
                            im.XAxisAbscissa = x;
                        if (DA.GetData(6, ref y))
                            im.XAxisOrdinate = y;
                        if (DA.GetData(7, ref s))
                            im.Scale = s;
                        setData(im);
                        DA.SetData(0, new GH_IFCCoordinateOperation(im));
                    }
                }
            }
        }

        public override System.Guid ComponentGuid
        {
            get { return new Guid("DAD0740A-CCDD-48BC-83A7-73A3BB1C96E3"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.prireVikProjectedCRS; }
        }
    }
}
