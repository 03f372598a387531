/*
 * Two Grasshopper components build IFC geometry entities in the shared database held by
 * belvaFenPriority.Instance and output them wrapped as Grasshopper values. The cylinder component
 * passes a plane, height and radius to an IfcRightCircularCylinder and wraps it in an IfcCsgSolid.
 * The spine component checks that two planar profile curves sit at the ends of a directrix curve
 * and, if needed, turns them orthogonal to its end tangents. It then converts the curve, profiles
 * and placement planes into IFC entities and assembles an IfcSectionedSpine. Both collect the step
 * ids of what they create in one list, which goes with the database to setData.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    #region CreateIFCRightCircularCylinder
    public class ggCreateIFCRightCircularCylinder : ggGHComp
    {
        public ggCreateIFCRightCircularCylinder() : base(valroLixEntity.GeometryShape, "IfcRightCircularCylinder", "IfcRCylinder", valroLixEntity.Category, valroLixEntity.Tab2) { }
        /// <summary>
        /// GH_Exposure.senary puts the component in the sixth group of its panel on the tab.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
             // Defaults let the component run with nothing connected: world XY placement, height
             // 0.5, radius 1.
             int index = pManager.AddPlaneParameter("Pos", "Pos", "Position", GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);
           index = pManager.AddNumberParameter("Height", "Height", "Height", GH_ParamAccess.item, 0.5);
           index = pManager.AddNumberParameter("Radius", "Radius", "Radius", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcRightCircularCylinder", "IfcRCylinder", "IfcRightCircularCylinder", GH_ParamAccess.item); }
        /// <summary>
        /// The fixed Guid identifies this component in saved definitions, so changing it stops
        /// existing documents from finding it.
        /// </summary>
        static Guid ggGuid = new Guid("93af412e-11b6-46c2-87f5-bd28654faae8");
        public override Guid ComponentGuid { get { return ggGuid; } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcRCylinder; } }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only the first iteration builds a cylinder; any further iterations are handed to
            // base.SolveInstance.
            if (DA.Iteration == 0)
            {
                Rhino.Geometry.Plane pos = Rhino.Geometry.Plane.WorldXY;
                double height = 0.0;
                // Short-circuit evaluation means a missing or invalid plane or a missing height
                // leaves the output empty, with no runtime message.
                if (DA.GetData(0, ref pos) && pos.IsValid && DA.GetData(1, ref height))
                {
                    double radius = 0.0;
                    if(DA.GetData(2, ref radius))
                    {
                        // The id list goes into the cylinder constructor along with the database,
                        // and the CSG solid's own step id is appended afterwards, so setData
                        // receives the ids of both steps.
                        List<int> ints = new List<int>();
                        IfcCsgSolid csg = new IfcCsgSolid(new IfcRightCircularCylinder(belvaFenPriority.Instance.Database, pos, height, radius, ints));
                        ints.Add(csg.StepId);
                        GH_IFCSolidModel gh = new GH_IFCSolidModel(csg);
                        DA.SetData(0, gh);
                        setData(belvaFenPriority.Instance.Database, ints);
                    }
                }
            }
            else
                base.SolveInstance(DA);
        }
    }
    #endregion

    #region CreateIFCSectionedSpine3
    public class ggCreateIFCSectionedSpine3 : ggGHComp
    {
        public ggCreateIFCSectionedSpine3() : base(valroLixEntity.GeometryShape, "IfcSectionedSpine", "IfcB3Curve", valroLixEntity.Category, valroLixEntity.Tab2) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddCurveParameter("Profile1", "P1", "Profile 1", GH_ParamAccess.item);
           index = pManager.AddCurveParameter("Profile2", "P2", "Profile 2", GH_ParamAccess.item);
            index = pManager.AddCurveParameter("Curve", "Curve", "Curve", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcSectionedSpine", "IfcB3Curve", "IfcSectionedSpine", GH_ParamAccess.item); }
        static Guid ggGuid = new Guid("a418a34b-466f-429d-844a-95b830c5eca6");
        public override Guid ComponentGuid { get { return ggGuid; } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcB3Curve; } }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                Rhino.Geometry.Curve p1 = null;
                Rhino.Geometry.Curve p2 = null;
                Rhino.Geometry.Curve c = null;
                // All three curves are required; if any is missing nothing is produced.
                if(DA.GetData(0, ref p1) && DA.GetData(1, ref p2) && DA.GetData(2, ref c))
                {
                    Rhino.Geometry.Plane pl1 = Rhino.Geometry.Plane.Unset, pl2 = Rhino.Geometry.Plane.Unset;
                    // The database tolerance is used for the planarity tests, the end-point
                    // distance checks and the directrix conversion below.
                    double tol = belvaFenPriority.Instance.Database.Tolerance;
                    // TryGetPlane fails for a curve that is not planar within tol, which stops the
                    // solve with an error.
                    if(!p1.TryGetPlane(out pl1, tol))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot get plane from Profile1");
                        return;
                    }
                    if (!p2.TryGetPlane(out pl2, tol))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot get plane from Profile2");
                        return;
                    }
                    // Each end of the directrix is projected onto its profile's plane; a
                    // projection distance above tol means the end is off the plane, for example
                    // 0.01 away with tol 0.001 is rejected.
                    Rhino.Geometry.Point3d p = pl1.ClosestPoint(c.PointAtStart);
                    Rhino.Geometry.Point3d p2d = pl2.ClosestPoint(c.PointAtEnd);
                    if (p.DistanceTo(c.PointAtStart) > tol)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile1 does not pass through curve start");
                        return;
                    }
                    if (p2d.DistanceTo(c.PointAtEnd) > tol)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile2 does not pass through curve end");
                        return;
                    }
                    // Work on copies so the projections below do not alter the curves the inputs
                    // supplied.
                    p1 = p1.DuplicateCurve();
                    p2 = p2.DuplicateCurve();

                    // 0.1 degree in radians, about 0.001745.
                    double angTol = 0.1 / 180.0 * Math.PI;
                    // IsParallelTo returns 0 when the vectors are neither parallel nor
                    // antiparallel within angTol. In that case the plane is rebuilt at the curve
                    // start with the tangent as its normal, and the profile is flattened onto it.
                    // Otherwise the profile keeps its plane axes and only the origin moves to the
                    // curve start.
                    if (pl1.ZAxis.IsParallelTo(c.TangentAtStart, angTol) == 0)
                    {
                        pl1 = new Rhino.Geometry.Plane(c.PointAtStart, c.TangentAtStart);
                        p1.Transform(Rhino.Geometry.Transform.PlanarProjection(pl1));
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Moved points of Profile1 to be orthogonal to curve");
                    }
                    else
                        pl1.Origin = c.PointAtStart;
                    // Same rule at the other end, using the end point and end tangent of the
                    // directrix.
                    if (pl2.ZAxis.IsParallelTo(c.TangentAtEnd, angTol) == 0)
                    {
                        pl2 = new Rhino.Geometry.Plane(c.PointAtEnd, c.TangentAtEnd);
                        p2.Transform(Rhino.Geometry.Transform.PlanarProjection(pl2));
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Moved points of Profile2 to be orthogonal to curve");
                    }
                    else
                        pl2.Origin = c.PointAtEnd;
                    List<int> ints = new List<int>();
                    // The directrix becomes a single continuous segment with same sense true,
                    // converted with tol for both distance tolerances and angTol for angles; its
                    // created ids go into ints.
                    IfcCompositeCurve cc = new IfcCompositeCurve(new List<IfcCompositeCurveSegment>() { new IfcCompositeCurveSegment(IfcTransitionCode.CONTINUOUS, true, 
                            IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, c, new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angTol), ints)) });
                    ints.Add(cc.StepId);

                    p1 = p1.DuplicateCurve();
                    p2 = p2.DuplicateCurve();
                    // ChangeBasis from WorldXY to each plane re-expresses the profile in that
                    // plane's local coordinates, so the profile definition is local and the
                    // placement supplies its position.
                    p1.Transform(Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, pl1));
                    p2.Transform(Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, pl2));
                    // Profile conversion uses options built from the database rather than the
                    // tolerances used for the directrix.
                    IfcRepresentationItem.ConvertCurveOptions ccOpts = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                    List<IfcProfileDef> ipds = new List<IfcProfileDef>() { IfcProfileDef.Convert(belvaFenPriority.Instance.Database, "", p1, ccOpts, ints),
                                                        IfcProfileDef.Convert(belvaFenPriority.Instance.Database, "", p2, ccOpts, ints) };
                    // Placements are listed in the same order as the profiles, so the first
                    // section sits at the curve start and the second at its end.
                    List<IfcAxis2Placement3D> ias3d = new List<IfcAxis2Placement3D>() { new IfcAxis2Placement3D(belvaFenPriority.Instance.Database, pl1, ints), new IfcAxis2Placement3D(belvaFenPriority.Instance.Database, pl2, ints) };
                    IfcSectionedSpine ss = new IfcSectionedSpine(cc, ipds, ias3d);
                    ints.Add(ss.StepId);
                    GH_IFCSectionedSpine gh = new GH_IFCSectionedSpine(ss);
                    setData(belvaFenPriority.Instance.Database, ints);
                    DA.SetData(0, gh);
                }
            }
            else
                base.SolveInstance(DA);
        }
    }
    #endregion
}
