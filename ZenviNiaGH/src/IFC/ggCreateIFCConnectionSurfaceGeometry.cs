/*
 * Combines one or two IFC surfaces into an IfcConnectionSurfaceGeometry and outputs it as a
 * GH_IFCConnectionGeometry. The relating surface is required. The related surface is attached only
 * when the optional second input supplies one. The result is set on the output before it is passed
 * to setData.
 */
using System;
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCConnectionSurfaceGeometry : ggGHComp
    {
        public ggCreateIFCConnectionSurfaceGeometry() : base("ggCreateIFCConnectionSurfaceGeometry", "ConnectionSurfaceGeometry", "Inserts an IfcConnectionSurfaceGeometry", "prireVik", "Surface")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // This is a generic input, and GetData must convert it to GH_IFCSurfaceOrFaceSurface
            // or the component produces nothing.
            pManager.AddGenericParameter("SurfaceRelatingElement", "SurfaceRelating", "Underlying Surface", GH_ParamAccess.item);
            pManager.AddGenericParameter("SurfaceRelatedElement", "SurfaceRelated", "", GH_ParamAccess.item);
            (pManager[1] as IGH_Param).Optional = true;

        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("ConnectionSurface", "ConnectionSurface", "Connection Surface Geometry", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCSurfaceOrFaceSurface ghGeomRelating = null;
            if (DA.GetData(0, ref ghGeomRelating))
            {
                GH_IFCSurfaceOrFaceSurface ghGeomRelated = null;
                // Built from the relating surface alone; unlike the other components here, it
                // takes no database or ids list.
                IfcConnectionSurfaceGeometry csg = new IfcConnectionSurfaceGeometry((ghGeomRelating as GH_IFCSurfaceOrFaceSurface).IfcSurfaceOrFaceSurface);
                // When the second input is empty, SurfaceOnRelatedElement keeps whatever the
                // constructor gave it.
                if (DA.GetData(1, ref ghGeomRelated))
                    csg.SurfaceOnRelatedElement = (ghGeomRelated as GH_IFCSurfaceOrFaceSurface).IfcSurfaceOrFaceSurface;
                GH_IFCConnectionGeometry gh = new GH_IFCConnectionGeometry(csg);
                DA.SetData(0, gh);
                // setData receives the entity itself rather than a database and an ids list.
                setData(csg);
            }
        }

        public override Guid ComponentGuid => new Guid("91bfcc3a-9a37-4b28-abf3-afcca8c5b194");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfi;
    }
}
