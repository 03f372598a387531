/*
 * Builds a Rhino plane at a given distance along the directrix of a fixed-reference swept solid,
 * oriented by the solid's fixed reference direction. It handles only a swept-area-solid wrapper
 * whose solid is an IfcFixedReferenceSweptAreaSolid with a B-spline directrix. Any other geometry
 * reports an error, while a missing input reports nothing.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikPlaneAt : prireVikImportComponent
    {
        public prireVikPlaneAt() : base("prireVikPlaneAt", "PlaneAt", "Plane at curve at distance", ExposureCategory, ExposureSubCategory)
        {
            Hidden = true;
        }
        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Geometry", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "Distance", "Distance Along Curve", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            double distance = 0;
            if (DA.GetData(0, ref goo) && DA.GetData(1, ref distance))
            {
                if (goo is GH_IFCSweptAreaSolid gias && gias.Value is IfcFixedReferenceSweptAreaSolid ss && ss.Directrix is IfcBSplineCurve crv)
                {
                    Vector3d t = Vector3d.ZAxis;
                    // PointAt returns the point at the distance and sets t to the tangent there,
                    // using the database tolerance.
                    Point3d pt = crv.PointAt(distance, crv.Database.Tolerance, out t);
                    Vector3d normorg = ss.FixedReference.Vector3d;
                    // b is perpendicular to both the tangent and the reference. If they are
                    // parallel, b is zero and the plane has no valid axes.
                    Vector3d b = Vector3d.CrossProduct(t, normorg);
                    // Example: t = (1,0,0) and reference (0,0,1) give b = (0,-1,0) and norm =
                    // (0,0,1). The plane's x axis is norm and its y axis is b, so its normal, x
                    // cross y, is (1,0,0), the tangent. In effect, norm is the reference made
                    // perpendicular to the tangent.
                    Vector3d norm = Vector3d.CrossProduct(b, t);
                    DA.SetData(0, new Plane(pt, norm, b));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unhanled");
            }
        }

        public override Guid ComponentGuid { get { return new Guid("{f2a49840-6356-444b-ae7e-e8a7fdc0161e}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_offsetcurvebydistances;
    }
}
