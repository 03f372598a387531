/*
 * Joins two IfcVertexPoint wrappers into an IfcEdgeCurve whose geometry is a straight two-point
 * IfcPolyline between the vertices' geometry. SolveInstance reads both inputs and builds the
 * polyline first, then the edge curve over it. It outputs the edge wrapped in GH_IFCEdgeCurve and
 * passes the StepIds of both new entities to setData with the database of
 * belvaFenPriority.Instance.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCEdge : ggGHComp
    {
        public ggCreateIFCEdge() : base(ifcbla, "IFCEDGE", "IFCEDGE", CategoryCreate, SubCategoryGeometry)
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
            pManager.AddGeometryParameter("Start", "Start", "Start", GH_ParamAccess.item);
            pManager.AddGeometryParameter("End", "End", "End", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Edge", "Edge", "Edge", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCVertex a = null, b = null;
            // Both inputs must deliver data; if either GetData fails, nothing is created or
            // output.
            if (DA.GetData(0, ref a) && DA.GetData(1, ref b))
            {
                List<int> ids = new List<int>();
                IfcVertexPoint start = (IfcVertexPoint)a.Value;
                IfcVertexPoint end = (IfcVertexPoint)b.Value;

                // The as-conversions give null for a vertex whose VertexGeometry is not an
                // IfcCartesianPoint, so the polyline expects vertices that sit on Cartesian
                // points; it runs from the start vertex to the end vertex.
                IfcPolyline poly = new IfcPolyline(start.VertexGeometry as IfcCartesianPoint, end.VertexGeometry as IfcCartesianPoint);
                // ids keeps creation order: the polyline first, then the edge curve.
                ids.Add(poly.StepId);
                IfcEdgeCurve ec = new IfcEdgeCurve(start, end, poly, true);
                ids.Add(ec.StepId);
                DA.SetData(0, new GH_IFCEdgeCurve(ec));
                setData(belvaFenPriority.Instance.Database, ids);
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("77FC4C8D-50FA-4E94-9CE3-E74430A159E3");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdn;
            }
        }
    }
}
