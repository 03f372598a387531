/*
 * Wraps a point as an IfcVertexPoint. An input that is already a GH_IFCPoint has its IfcPoint
 * reused. Any other geometry is cast to a Rhino Point3d and turned into a new IfcCartesianPoint in
 * the database of belvaFenPriority.Instance. The vertex is output wrapped in GH_IFCVertex, and the
 * ids gathered along the way go to setData.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCVertexPoint : ggGHComp
    {
        public ggCreateIFCVertexPoint() : base(ifcbla, "IFCVP", "IFCVERTEXPOINT", CategoryCreate, SubCategoryGeometry)
        {
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.quinary;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Point", "Point", "Point", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcVertexPoint", "IfcVertexPoint", "IfcVertexPoint", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            IGH_GeometricGoo p = null;
            if (DA.GetData(0, ref p))
            {
                List<int> ids = new List<int>();
                IfcPoint point = null;
                // Reusing the existing IfcPoint creates no new point entity, so in that case ids
                // holds only the vertex's StepId.
                if (p is GH_IFCPoint)
                    point = (IfcPoint)((GH_IFCPoint)p).Value;
                else
                {
                    Point3d p3d = new Rhino.Geometry.Point3d();
                    // Geometry that cannot be cast to a Point3d ends the solve with an error and
                    // no output. On success, ids is passed to the new point's constructor before
                    // the vertex's StepId is appended, so any ids that constructor records come
                    // first.
                    if (p.CastTo(out p3d))
                        point = new IfcCartesianPoint(belvaFenPriority.Instance.Database, p3d, ids);
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Point could not be created");
                        return;
                    }
                }

                IfcVertexPoint vp = new IfcVertexPoint(point);
                ids.Add(vp.StepId);
                DA.SetData(0, new GH_IFCVertex(vp));
                setData(belvaFenPriority.Instance.Database, ids);
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("44328AD2-B73B-4C7A-A7FD-6E730C51B353");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdz;
            }
        }
    }
}
