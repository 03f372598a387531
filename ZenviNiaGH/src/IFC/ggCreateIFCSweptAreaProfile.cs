/*
 * A Grasshopper component that sweeps an IFC profile along a Rhino curve and outputs the swept
 * solid. A curve that is linear within the profile database tolerance gives an
 * IfcExtrudedAreaSolid. A curve that fits an arc gives an IfcRevolvedAreaSolid. Any other planar
 * curve gives an IfcSurfaceCurveSweptAreaSolid on an IfcPlane. An optional reference (a surface, a
 * brep or a point) and an optional angle are passed to ArcCalculator.SweepFrame to orient the
 * profile. Each branch gathers its step IDs in one list and registers them through setData.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using ZenviNia.Geometry;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSweptAreaProfile : ggGHComp
    {
     public ggCreateIFCSweptAreaProfile()
      : base(ao.bla + awn.uzl(351570), awn.uzl(351587), awn.uzl(351592), ao.bkx, ao.blc + awn.uzl(351500)) { }

    public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
    /// <summary>
    /// The reference geometry and the angle inputs are marked optional, so only the curve and the
    /// profile are required.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {pManager.AddCurveParameter(awn.uzl(351519), awn.uzl(351512), awn.uzl(351526), GH_ParamAccess.item);pManager.AddGenericParameter(awn.uzl(351533), awn.uzl(351551), awn.uzl(351533), GH_ParamAccess.item);pManager.AddGenericParameter(awn.uzl(351549), awn.uzl(351681), awn.uzl(351695), GH_ParamAccess.item);pManager.AddNumberParameter(awn.uzl(351741), awn.uzl(351653), awn.uzl(351651), GH_ParamAccess.item);((GH_ParamManager)pManager).get_Param(2).Optional = ((GH_ParamManager)pManager).get_Param(3).Optional = true;}
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGeometryParameter(awn.uzl(351298), awn.uzl(351338), awn.uzl(351298), GH_ParamAccess.item); }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_DataAccess dA = DA;
      base.SolveInstance(dA);
      GH_Curve curve = null;
      if (!DA.GetData(0, ref curve))
      return;
      Curve value1 = ((GH_Goo<Curve>) curve).Value;
      // The curve midpoint is the probe for finding the closest point on a surface or brep
      // reference.
      Point3d point3d1 = value1.PointAt(((GH_Goo<Curve>) curve).Value.Domain.Mid);
      if (!((GH_Goo<Curve>) curve).IsValid)
      return;
      GH_IFCProfileDef data = (GH_IFCProfileDef) null;
      if (!DA.GetData(1, ref data))
      return;
      IfcProfileDef ifcProfileDef = ((GH_Goo<BaseClassIfc>) data).Value as IfcProfileDef;
      // Point3d.Unset marks "no reference". Only the arc branch replaces it with a default; the
      // other branches use it as it stands.
      Point3d pointD1 = Point3d.Unset;
      IGH_Goo igh_Goo = (IGH_Goo) null;
      if (DA.GetData(2, ref igh_Goo))
      {
      if (igh_Goo is GH_Surface)
      {
        Brep b = ((GH_Goo<Brep>) (GH_Surface) igh_Goo).Value;
        // A maximum distance of 0.0 sets no distance limit. The normal at the closest point is
        // scaled by the curve length. For example, a midpoint at (5,0,0), a normal of (0,0,1) and
        // a length of 10 give a reference of (5,0,10).
        if (b.ClosestPoint(point3d1, out Point3d _, out ComponentIndex _, out double _, out double _, 0.0, out Vector3d vector3d1)){
        Vector3d vector3d2 = vector3d1 * ((GH_Goo<Curve>) curve).Value.GetLength();
        Point3d point3d2 = point3d1;
        pointD1 = point3d2 + vector3d2;}
      }
      else if (igh_Goo is GH_Brep)
      {
        Brep b = ((GH_Goo<Brep>) (GH_Brep) igh_Goo).Value;
        if (b.ClosestPoint(point3d1, out Point3d _, out ComponentIndex _, out double _, out double _, 0.0, out Vector3d vector3d3))
        {
        Vector3d vector3d4 = vector3d3 * ((GH_Goo<Curve>) curve).Value.GetLength();
        Point3d point3d3 = point3d1;
        pointD1 = point3d3 + vector3d4;
        }
      }
      else if (!GH_Convert.ToPoint3d_Primary((object) igh_Goo, ref pointD1) && !GH_Convert.ToPoint3d_Secondary((object) igh_Goo, ref pointD1))
          return;
      }
      double angle = 0.0;
      // If the angle is not supplied it stays 0.
      DA.GetData(3, ref angle);
      double tolerance = ifcProfileDef.Database.Tolerance;
      double toleranceAngleRadians = ifcProfileDef.Database.ToleranceAngleRadians;
      List<int> stepIDs = new List<int>();
      Interval domain1;
      // Linearity is judged with the profile database tolerance, not the Rhino document tolerance.
      if (((GH_Goo<Curve>) curve).Value.IsLinear(tolerance))
      {
      Point3d pointAtStart = ((GH_Goo<Curve>) curve).Value.PointAtStart;
      Point3d pt1 = ((GH_Goo<Curve>) curve).Value.PointAtEnd;
      // The curve is replaced by a straight line from its start to its end, so any points between
      // them play no part.
      LineCurve line = new LineCurve(pointAtStart, pt1);
      domain1 = line.Domain;
      double parameter1 = domain1.Min;
      Point3d pt2 = pointD1;
      double angle1 = angle;
      Plane input = ArcCalculator.SweepFrame(parameter1, pt2, angle1, line);
      // This plane's normal is the frame's X axis, because its X and Y directions are the frame's
      // Y and Z axes.
      Plane from = new Plane(input.Origin, input.YAxis, input.ZAxis);
      // The extrusion depth is the length of the straight line, which is the distance from start
      // to end.
      IfcExtrudedAreaSolid ifcExtrudedAreaSolid = new IfcExtrudedAreaSolid(ifcProfileDef, from, ((Curve) line).GetLength(), stepIDs);
      if(ifcExtrudedAreaSolid==null)
      return;
      GH_IFCSweptAreaSolid y = new GH_IFCSweptAreaSolid((IfcSweptAreaSolid) ifcExtrudedAreaSolid);
      // This branch registers the IDs against the singleton database, while the arc branch uses
      // the profile's database.
      setData(belvaFenPriority.Instance.Database, stepIDs);
      DA.SetData(0, (object) y);
      }
      else
      {
      Arc arc = Arc.Unset;
      // The curve is accepted as an arc if it matches one within the tolerance. The arc it returns
      // is the one revolved, not the input curve.
      if (ArcCalculator.tryGetArc(((GH_Goo<Curve>) curve).Value, tolerance, out arc))
      {
        ArcCurve curve2 = new ArcCurve(arc);
        // The default reference is the arc start plus tangent × normal. Both are unit vectors and
        // perpendicular, so the reference lies one unit from the start, in the arc plane and
        // square to the tangent.
        if (!pointD1.IsValid)
        {
        Point3d startPoint = arc.StartPoint;
        Vector3d tangentAtStart = curve2.TangentAtStart;
        Vector3d normal = arc.Plane.Normal;
        Vector3d vector = Vector3d.CrossProduct(tangentAtStart, normal);
        Point3d point3d5 = startPoint;
        pointD1 = point3d5 + vector;
        }
        domain1 = curve2.Domain;
        double parameter2 = domain1.Min;
        Point3d pt = pointD1;
        double angle2 = angle;
        ArcCurve line = curve2;
        Plane input = ArcCalculator.SweepFrame(parameter2, pt, angle2, line);
        Plane toPlane = new Plane(input.Origin, input.YAxis, input.ZAxis);
        // A change of basis between world XY and toPlane is applied to the arc, so the axis taken
        // from its plane below is in that frame's terms.
        arc.Transform(Transform.ChangeBasis(Plane.WorldXY, toPlane));
        IfcProfileDef profile = ifcProfileDef;
        Plane position = toPlane;
        Plane plane2 = arc.Plane;
        Point3d origin1 = plane2.Origin;
        plane2 = arc.Plane;
        Vector3d zAxis1 = plane2.ZAxis;
        // The revolution axis runs through the arc centre along its plane normal, and the sweep
        // angle is the arc angle in the profile database's angle unit.
        IfcRevolvedAreaSolid ifcRevolvedAreaSolid = new IfcRevolvedAreaSolid(profile, position, new Line(origin1, zAxis1), arc.Angle / profile.Database.ScaleAngle(), stepIDs);
        if (ifcRevolvedAreaSolid == null)
          return;
        GH_IFCSweptAreaSolid y = new GH_IFCSweptAreaSolid((IfcSweptAreaSolid) ifcRevolvedAreaSolid);
        setData(ifcProfileDef.Database, stepIDs);
        DA.SetData(0, (object) y);
      }
      else
      {
        // A copy is converted, so the input curve's geometry is not the object handed to the IFC
        // conversion.
        Curve curve3 = ((GH_Goo<Curve>) curve).Value.DuplicateCurve();
        Plane planeOut = Plane.Unset;
        // A curve that is not planar within tolerance produces no output, because the directrix
        // needs a reference plane.
        if (!curve3.TryGetPlane(out planeOut, tolerance))
        return;
        // The directrix is converted into the singleton database with the profile database
        // tolerance and angle tolerance, and its IDs go into the same list.
        IfcCurve p = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, curve3, new IfcRepresentationItem.ConvertCurveOptions(tolerance, belvaFenPriority.Instance.Database.Tolerance, toleranceAngleRadians), stepIDs);
        // The position is world XY, and the fitted plane becomes the IfcPlane on which the
        // directrix lies.
        IfcSurfaceCurveSweptAreaSolid curveSweptAreaSolid = new IfcSurfaceCurveSweptAreaSolid(ifcProfileDef, Plane.WorldXY, p, (IfcSurface) new IfcPlane(belvaFenPriority.Instance.Database, planeOut, stepIDs), stepIDs);
        if (curveSweptAreaSolid == null)
          return;
        GH_IFCSweptAreaSolid y = new GH_IFCSweptAreaSolid((IfcSweptAreaSolid) curveSweptAreaSolid);
        setData(belvaFenPriority.Instance.Database, stepIDs);
        DA.SetData(0, (object) y);
      }
      }
    }public override Guid ComponentGuid { get { return new Guid(awn.uzl(351350)); } } protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfy; } } } }
