/*
 * Represents a solid defined by a spine curve and a series of planar cross sections. Each cross
 * section is a profile paired with a placement at the same list index. The class writes and reads
 * the three attributes as STEP text in a fixed order and can copy itself into another database
 * through the factory. Its constructors that take Rhino geometry build the profiles and placements
 * first, then construct() derives a spine of lines and arcs through the placement origins.
 * BuildBrep turns the stored data back into a Rhino Brep, sweeping when possible and lofting
 * otherwise, and both geometry-generation overrides rely on it.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.STEP;
using Rhino.Geometry;
using Rhino.Runtime;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
  #region Entities
  [Serializable]
  public class IfcSectionedSpine : IfcGeometricRepresentationItem
  {
    #region Attributes
    internal IfcCompositeCurve mSpineCurve;
    #region Properties
    /// <summary>
    /// The expand argument is ignored, so this node is always requested expanded.
    /// </summary>
    public override ZenviNia.Forms.TreeNodeBaseIfc RequestRootNode(ZenviNia.Forms.TreeNodeBaseIfc node, bool expand, string prefix)
    {
      return base.RequestRootNode(node, true, prefix);
    }
    public override void RequestNodes(Eto.Forms.TreeGridView treeView, ZenviNia.Forms.TreeNodeBaseIfc node)
    {
      base.RequestNodes(treeView, node);
      addNode(SpineCurve, "Spine Curve", node);
      addNodes(CrossSections, "Cross Sections", node);
      addNodes(CrossSectionPositions, "Cross Section Positions", node);
    }

    public IfcCompositeCurve SpineCurve
    {
      get { return mSpineCurve; }
      set { mSpineCurve = value; }
    }
    public LIST<IfcProfileDef> CrossSections { get { return mCrossSections; } }
    public LIST<IfcAxis2Placement3D> CrossSectionPositions { get { return mCrossSectionPositions; } }
    #endregion //Properties

    /// <summary>
    /// Parallel to mCrossSectionPositions: BuildSectionCurves and BuildBrep read position i for
    /// section i, so there must be at least as many positions as sections.
    /// </summary>
    internal LIST<IfcProfileDef> mCrossSections = new LIST<IfcProfileDef>();
    internal LIST<IfcAxis2Placement3D> mCrossSectionPositions = new LIST<IfcAxis2Placement3D>();
    #endregion //Attributes

    #region Constructors
    internal IfcSectionedSpine() : base() { }
    /// <summary>
    /// Duplicates the spine, every profile and every placement into database m through its factory,
    /// keeping list order so the section and position pairs stay aligned.
    /// </summary>
    internal IfcSectionedSpine(DatabaseIfc m, IfcSectionedSpine p, DuplicateOptions options) : base(m, p, options)
    {
      SpineCurve = m.Factory.Duplicate(p.SpineCurve);
      CrossSections.AddRange(p.CrossSections.ConvertAll(new Converter<IfcProfileDef, IfcProfileDef>(x => m.Factory.Duplicate(x))));
      CrossSectionPositions.AddRange(p.CrossSectionPositions.ConvertAll(new Converter<IfcAxis2Placement3D, IfcAxis2Placement3D>(x => m.Factory.Duplicate(x))));
    }
    public IfcSectionedSpine(IfcCompositeCurve spine, IEnumerable<IfcProfileDef> crossSections, IEnumerable<IfcAxis2Placement3D> positions)
    {
      SpineCurve = spine;
      CrossSections.AddRange(crossSections);
      CrossSectionPositions.AddRange(positions);
    }
    protected override string BuildStringSTEP(ReleaseVersion release)
    {
      // Writes the attributes in the order ParseStep reads them; for example, spine #5, sections
      // #7 and #8, and positions #9 and #10 give "#5,(#7,#8),(#9,#10)".
      string ret = "#" + SpineCurve.StepId + ",(" + string.Join(",", CrossSections.ConvertAll(x => "#" + x.StepId)) + "),(" + string.Join(",", mCrossSectionPositions.ConvertAll(x => "#" + x.StepId)) + ")";
      return ret;
    }

    internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, System.Collections.Concurrent.ConcurrentDictionary<int, BaseClassIfc> dictionary)
    {
      // The `as` casts mean that a link to an entity of another type leaves the attribute null
      // rather than throwing.
      SpineCurve = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCompositeCurve;
      CrossSections.AddRange(ParserSTEP.StripListLink(str, ref pos, len).ConvertAll(x => dictionary[x] as IfcProfileDef));
      CrossSectionPositions.AddRange(ParserSTEP.StripListLink(str, ref pos, len).ConvertAll(x => dictionary[x] as IfcAxis2Placement3D));
    }
    internal override int GetStepNumber()
    {
      // Reports the step id of the last placement when there is one; otherwise it falls back to
      // the base numbering.
      IfcAxis2Placement3D lastItem = CrossSectionPositions.LastOrDefault();
      if (lastItem != null)
        return lastItem.StepId;
      return base.GetStepNumber();
    }
    internal IfcSectionedSpine(IfcCompositeCurve spine, List<IfcProfileDef> crossSections, List<IfcAxis2Placement3D> positions) : base(spine.Database)
    {
      SpineCurve = spine;
      CrossSections.AddRange(crossSections);
      CrossSectionPositions.AddRange(positions);
    }
    /// <summary>
    /// Each profile curve is moved into its plane, and the results go to construct(), which uses
    /// them only when the first two origins coincide. This entity's own StepId is recorded after
    /// everything construct() creates.
    /// </summary>
    internal IfcSectionedSpine(List<IfcProfileDef> crossSections, List<Plane> positions, List<int> entityCounter) : base(crossSections[0].Database)
    {
      List<Curve> curves = new List<Curve>(crossSections.Count);
      IfcRepresentationItem.GeometryGenerateOptions ggo = new IfcRepresentationItem.GeometryGenerateOptions(mDatabase);
      IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
      for (int i = 0; i < crossSections.Count; i++)
      {
        Curve curve = crossSections[i].GetCurve(ggo, cache);
        // This uses the opposite argument order to the change of basis in the Curve-list
        // constructor.
        curve.Transform(Transform.ChangeBasis(positions[i], Plane.WorldXY));
        curves.Add(curve);
      }
      construct(crossSections, curves, positions, entityCounter);
      entityCounter.Add(StepId);
    }
    private void construct(List<IfcProfileDef> crossSections, List<Curve> curves, List<Plane> positions, List<int> entityCounter)
    {
      double tol = mDatabase.Tolerance;
      // Despite its name, this holds the angle tolerance in radians, which is passed to the curve
      // conversion.
      double cos = mDatabase.ToleranceAngleRadians;
      CrossSections.AddRange(crossSections);
      List<Point3d> basisPoints = positions.ConvertAll(x => x.Origin);
      // Each plane becomes a new placement entity, and every entity created is logged in
      // entityCounter.
      CrossSectionPositions.AddRange(positions.ConvertAll(x => new IfcAxis2Placement3D(mDatabase, x, entityCounter)));
      Curve interpCurve = null;
      // With exactly two origins the spine is a single straight polyline segment, and the method
      // returns early so no interpolation is done.
      if (basisPoints.Count == 2)
      {
        Polyline polyline = new Polyline();
        polyline.Add(basisPoints[0]);
        polyline.Add(basisPoints[1]);
        IfcCompositeCurveSegment ccs = new IfcCompositeCurveSegment(IfcTransitionCode.CONTINUOUS, true, new IfcPolyline(mDatabase, polyline, entityCounter));
        entityCounter.Add(ccs.StepId);
        SpineCurve = new IfcCompositeCurve(new List<IfcCompositeCurveSegment>() { ccs });
        entityCounter.Add(mSpineCurve.StepId);
        return;
      }
      // The degree-3 curve through all origins only shapes the spine; the stored spine is built
      // from lines and arcs that approximate it.
      interpCurve = Curve.CreateInterpolatedCurve(basisPoints, 3);
      double t1, t2;
      Point3d p1 = basisPoints[0];
      interpCurve.ClosestPoint(p1, out t1);
      PolyCurve constructionLine = new PolyCurve();
      // If the first two origins lie within tolerance, trimming by parameter would degenerate, so
      // the spine instead joins the half-length points of consecutive section curves with straight
      // lines; three curves give two lines.
      if (basisPoints[0].DistanceTo(basisPoints[1]) < tol)
      {
        Point3d start = curves[0].PointAtNormalizedLength(0.5);
        for (int i = 1; i < curves.Count; i++)
        {
          Point3d end = curves[i].PointAtNormalizedLength(0.5);
          constructionLine.Append(new Line(start, end));
          start = end;
        }
      }
      else
        for (int i = 1; i < basisPoints.Count; i++)
        {
          Point3d p2 = basisPoints[i];
          // Each span runs from the previous origin's parameter to this origin's parameter on the
          // interpolated curve. A null trim adds nothing for that span.
          interpCurve.ClosestPoint(basisPoints[i], out t2);
          Curve cPiece = interpCurve.Trim(t1, t2);
          if (cPiece != null)
          {
            if (cPiece.IsLinear(tol))
              constructionLine.Append(new Line(cPiece.PointAtStart, cPiece.PointAtEnd));
            else
            {
              // A curved span becomes an arc through its two origins and the curve point at the
              // mean parameter; with t1 = 2 and t2 = 4 that point is taken at 3.
              Arc arc = new Arc(p1, cPiece.PointAt((t1 + t2) / 2), p2);
              ArcCurve ac = new ArcCurve(arc);
              constructionLine.Append(ac);
            }
          }
          // The end of this span becomes the start of the next one.
          t1 = t2;
          p1 = p2;
        }
      SpineCurve = new IfcCompositeCurve(crossSections[0].Database, constructionLine, new IfcRepresentationItem.ConvertCurveOptions(tol, mDatabase.Tolerance, cos), entityCounter);
    }
    /// <summary>
    /// Unlike the profile-and-plane constructor, this one records its StepId before the entities it
    /// creates.
    /// </summary>
    internal IfcSectionedSpine(DatabaseIfc m, List<Curve> crossSections, bool isArea, List<int> entityCounter) : base(m)
    {
      entityCounter.Add(StepId);
      double tol = m.Tolerance;
      List<Plane> positions = new List<Plane>(crossSections.Count);
      List<IfcProfileDef> profiles = new List<IfcProfileDef>();
      // An empty list is rejected before any profile is converted.
      if (crossSections == null || crossSections.Count < 1)
        throw new Exception("Cross Sections are required");
      IfcRepresentationItem.ConvertCurveOptions convertOptions = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, m.ToleranceAngleRadians);
      IfcProfileTypeEnum profType = isArea ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE;
      for (int i = 0; i < crossSections.Count; i++)
      {
        Curve curve = crossSections[i].DuplicateCurve();
        // Error numbering starts at 1, so a failure on the third curve reports "#3".
        if (!curve.TryGetPlane(out Plane pl, tol))
          throw new Exception("Cross section #" + (i + 1) + " is not planar");
        Polyline polyline = null;
        // The plane returned by TryGetPlane is replaced. A polyline gets a fitted plane; any other
        // curve gets a plane from its start point, its start tangent and the vector to its
        // half-length point.
        if (curve.TryGetPolyline(out polyline))
          pl = ArcCalculator.FitPlane(polyline, tol);
        else
          pl = new Plane(curve.PointAtStart, curve.TangentAtStart, curve.PointAtNormalizedLength(0.5) - curve.PointAtStart);
        curve.Transform(Transform.ChangeBasis(Plane.WorldXY, pl));
        // Profiles are named from "Profile0". A null result drops both the profile and its plane,
        // so the two lists stay the same length.
        IfcProfileDef prof = IfcProfileDef.Convert(m, "Profile" + i.ToString(), curve, convertOptions, entityCounter);
        if (prof != null)
        {
          prof.ProfileType = profType;
          profiles.Add(prof);
          positions.Add(pl);
        }
      }
      // The original input curves go to construct(), which uses them only for the midpoint spine.
      construct(profiles, crossSections, positions, entityCounter);
    }
    internal override List<GeometryBase> GenerateItemGeometry(IfcRepresentationItem.GeometryGenerateOptions ggo, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> errors)
    {
      // A failed build adds this item to errors and returns null instead of geometry.
      Rhino.Geometry.Brep brep = BuildBrep(ggo, cache);
      if (brep == null)
      {
        errors.Add(this);
        ggBasic.printMessage("Could not make swept disk solid for: " + ToString());
        return null;
      }
      return new List<GeometryBase>() { brep };
    }
    internal override List<GeometryBase> GenerateGeometryFromItems(IfcRepresentationItem.GeometryGenerateOptions ggo, List<IfcRepresentationItem> instances, List<Transform> transforms, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> errors)
    {
      Brep brep = BuildBrep(ggo, cache);
      if (brep == null)
      {
        errors.Add(this);
        ggBasic.printMessage("Could not make swept disk solid for: " + ToString());
        return null;
      }
      // The single Brep is reused for every instance and transform.
      return ConvertBrepsToGeometry(brep, instances, transforms, ggo, cache, ref errors);
    }

    /// <summary>
    /// Each profile curve is placed first by its own placement and then by toWorld; reversing these
    /// transforms would misplace the section.
    /// </summary>
    internal List<Curve> BuildSectionCurves(Transform toWorld, IfcRepresentationItem.GeometryGenerateOptions ggo, IfcProduct.GeometryCache gc)
    {
      List<Curve> curves = new List<Curve>(mCrossSections.Count);
      for (int i = 0; i < mCrossSections.Count; i++)
      {
        Curve curve = mCrossSections[i].GetCurve(ggo, gc);
        curve.Transform(mCrossSectionPositions[i].Transform());
        curve.Transform(toWorld);
        curves.Add(curve);
      }
      return curves;
    }
    internal Brep BuildBrep(IfcRepresentationItem.GeometryGenerateOptions ggo, IfcProduct.GeometryCache gc)
    {
      double deviation = ggo.DeviationTolerance;
      double tol = ggo.Tolerance;
      Brep brep = null;
      LIST<IfcProfileDef> crossSections = CrossSections;
      LIST<IfcAxis2Placement3D> crossPositions = CrossSectionPositions;
      Curve spine = SpineCurve.GetCurve(ggo, gc);
      // A sweep is tried only for exactly two sections on a non-linear spine. Whether it is solid
      // depends on the first profile being AREA, and a null or invalid result falls through to the
      // loft.
      if (crossSections.Count == 2 && !spine.IsLinear(tol))
      {
        Curve x = crossSections[0].GetCurve(ggo, gc);
        Curve y = crossSections[1].GetCurve(ggo, gc);
        x.Transform(crossPositions[0].Transform());
        y.Transform(crossPositions[1].Transform());
        brep = ZenviNia.SolviFen.GGRhino.sweepAlongCurve(spine, new List<Curve>() { x, y }, crossSections[0].mProfileType == IfcProfileTypeEnum.AREA, Vector3d.Unset, mDatabase.Tolerance, mDatabase.ToleranceAngleRadians);
        if (brep != null && ((CommonObject)brep).IsValid)
          return brep;
      }
      List<Curve> curves = new List<Curve>();
      bool isArea = false;
      // Sections whose curve is null are skipped, but the area flag still comes from section 0.
      for (int i = 0; i < crossSections.Count; ++i)
      {
        var prof = crossSections[i];
        if (i == 0)
          isArea = prof.mProfileType == IfcProfileTypeEnum.AREA;
        var at = crossPositions[i];
        var curve = prof.GetCurve(ggo, gc);
        if (curve != null)
        {
          curve.Transform(at.Transform());
          curves.Add(curve);
        }
      }
      // A loft needs at least two curves, so fewer than two yields null.
      if (curves.Count < 2)
        return null;
      // A closed spine makes the loft close back onto its first section.
      brep = ZenviNia.SolviFen.GGRhino.Loft(curves, LoftType.Normal, spine.IsClosed, tol);
      if (brep == null)
        return null;

      string s = "";
      // Validity problems are only logged; the Brep is still returned.
      if (!((CommonObject)brep).IsValidWithLog(out s))
        ggBasic.printMessage(s);
      brep = brep.DuplicateBrep();
      if (isArea)
      {
        // Capping applies to area profiles only. If capping throws or returns null, the uncapped
        // Brep is kept.
        try
        {
          Brep b = brep.CapPlanarHoles(tol);
          if (b != null)
            brep = b;
        }
        catch (Exception) { }
      }
      return brep;
    }
    internal Mesh BuildMesh(double density)
    {
      return null;
    }

    /// <summary>
    /// Delegates straight to BuildBrep, so a null result is passed on unchanged.
    /// </summary>
    internal override GeometryBase GetBrepGeometry(IfcRepresentationItem.GeometryGenerateOptions ggo, IfcProduct.GeometryCache cache)
    {
      return BuildBrep(ggo, cache);
    }
    #endregion //Constructors
  }
  #endregion //Entities
}
