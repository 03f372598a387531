/*
 * Builds an IFC polyhedral solid by placing one copy of a closed planar polyline at each input
 * plane and passing the resulting loops to IfcSolidModel.CreatePolyhedronFromLoops. The spine must
 * convert to a polyline, be closed, and give a valid plane from ArcCalculator.GetPlane that does
 * not equal world XY within the database tolerance. The step ids of the created entities go to
 * setData with the database, and the result is output as a geometric representation item.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Geometry;

namespace ZenviNia.GH.IFC
{
    #region CreateIFCSectionedSolid
    public class ggCreateIFCSectionedSolid : ggGHComp
    {
        public ggCreateIFCSectionedSolid() : base(valroLixEntity.GeometryShape, "IfcSectionedSolid", "SectionedSolid", valroLixEntity.Category, valroLixEntity.Tab2) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddCurveParameter("Spine", "Spine", "Curve to be swept", GH_ParamAccess.item);
            index = pManager.AddPlaneParameter("Planes", "Planes", "Planes", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("SectionedSolid", "SectionedSolid", "SectionedSolid", GH_ParamAccess.item); }
        static Guid ggGuid = new Guid("a11140db-29e1-4f8e-a816-f6a751651e20");
        public override Guid ComponentGuid { get { return ggGuid; } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcB3Curve; } }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                Curve c = null;
                // With no spine connected the solve ends quietly, with no message.
                bool b = DA.GetData(0, ref c);
                if (!b)
                    return;
                Polyline pl = null;
                if (!c.TryGetPolyline(out pl))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Spine  curve must polyline (poly-line for single linear segment)");
                    return;
                }
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                // Rejected if the plane is invalid or matches world XY within the database
                // tolerance.
                Plane pl2 = ArcCalculator.GetPlane(pl, db.Tolerance);
                if (!pl2.IsValid || BasicOpenNurbs.IsEqual(pl2, Plane.WorldXY, db.Tolerance))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Spine must be orthogonal polyline not in XY");
                    return;
                }
                if (!pl.IsClosed)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve must be closed");
                    return;
                }

                List<Plane> positions = new List<Plane>();
                // The loops are built in plane order and passed to CreatePolyhedronFromLoops in
                // that order.
                if(DA.GetDataList(1,positions))
                {
                    List<IfcSolidModel.ProfileLoops> crossSections = new List<IfcSolidModel.ProfileLoops>();
                    foreach(Plane pln in positions)
                    {
                        // Dropping the last point removes the repeated closing vertex, so a closed
                        // square of 5 points becomes a loop of 4 vertices.
                        Polyline cross = new Polyline(pl.Take(pl.Count - 1));
                        // ChangeBasis from the plane to WorldXY reads the polyline's coordinates
                        // as local to the plane and maps them to world space. For example, vertex
                        // (1,0,0) lands at the plane origin plus its X axis.
                        Transform t = Transform.ChangeBasis(pln, Plane.WorldXY);
                        cross.Transform(t);
                        IfcSolidModel.ProfileLoops cs = new IfcSolidModel.ProfileLoops(cross);
                        crossSections.Add(cs);
                    }
                    List<int> ints = new List<int>();
                    // The ids of the created entities collect in ints for setData; the database
                    // tolerance is passed on as well.
                    IfcGeometricRepresentationItem giri = IfcSolidModel.CreatePolyhedronFromLoops(db, crossSections, db.Tolerance, ints);
                    setData(db, ints);
                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(giri));
                }
            }
            else
                base.SolveInstance(DA);
        }
    }
    #endregion
}
