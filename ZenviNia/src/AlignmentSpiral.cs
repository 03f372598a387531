/*
 * Reads a spiral (transition) element of an alignment from XML and turns it into one of two IFC
 * horizontal segment forms. Parse fills the fields from child nodes and attributes. Each
 * CreateSegment method then reads those fields, maps SpiralType onto an IFC transition type, picks
 * a start rotation, and reports through oterm2 whether this element lines up with the previous
 * term. StartPoint must be set before either CreateSegment call, because both dereference it
 * without a check.
 */
using System;

using System.Xml;
using Rhino.Geometry;
using ZenviNia.Ifc;
using ZenviNia.Geometry;
using ZenviNia.LandXML;

internal class AlignmentSpiral : LandXmlBase, AlignmentElement
{
  double mLength;
  internal clockwise Clockwise;
  double mRotation;
  double mTangentLength;
  double mOffset;
  double mSuperelevation;
  double mCurvature;
  double mGradient;
  double mLeftOffset;
  double mRightOffset;
  double mHeightOffset;
  SpiralPoint mStartPoint = null;
  LocationPoint mProfile = null;
  PointData mSuperelevationSection = null;
  /// <summary>
  /// NaN marks a radius the XML did not supply; the IFC4x3 form turns NaN or infinite radii into 0,
  /// and a non-finite end radius selects which previous-term check sets oterm2.
  /// </summary>
  double mStartRadius = double.NaN;
  double mEndRadius = double.NaN;
  internal spiralType SpiralType = spiralType.clothoid;
  string mSpiralName = "";
  /// <summary>
  /// Stays NaN when the attribute is absent, and then every tolerance comparison against the
  /// previous term fails, so oterm2 stays false.
  /// </summary>
  double mStation = double.NaN;
  string mDescription = "";
  internal stateType State = stateType.proposed;
  string mLabel = "";

  #region Properties
  public override string Prefix { get { return SpiralElementTag; } }
  internal double Length
    { get { return mLength; } set { mLength = value; } }
  internal double StartRadius
    { get { return mStartRadius; } set { mStartRadius = value; } }
  internal double EndRadius
    { get { return mEndRadius; } set { mEndRadius = value; } }
  internal double Rotation
    { get { return mRotation; } set { mRotation = value; } }
  internal double TangentLength
    { get { return mTangentLength; } set { mTangentLength = value; } }
  internal string SpiralName
    { get { return mSpiralName; } set { mSpiralName = value; } }
  internal double Offset
    { get { return mOffset; } set { mOffset = value; } }
  internal double Station
    { get { return mStation; } set { mStation = value; } }
  internal string Description
    { get { return mDescription; } set { mDescription = value; } }
  internal double Superelevation
    { get { return mSuperelevation; } set { mSuperelevation = value; } }
  internal double Curvature
    { get { return mCurvature; } set { mCurvature = value; } }
  internal double Gradient
    { get { return mGradient; } set { mGradient = value; } }
  internal double LeftOffset
    { get { return mLeftOffset; } set { mLeftOffset = value; } }
  internal double RightOffset
    { get { return mRightOffset; } set { mRightOffset = value; } }
  internal double HeightOffset
    { get { return mHeightOffset; } set { mHeightOffset = value; } }
  internal string Label
    { get { return mLabel; } set { mLabel = value; } }
  internal SpiralPoint StartPoint { get { return mStartPoint; } set { mStartPoint = value; } }
  internal LocationPoint Profile { get { return mProfile; } set { mProfile = value; } }
  internal PointData SuperelevationSection { get { return mSuperelevationSection; } set { mSuperelevationSection = value; } }
  #endregion

  internal AlignmentSpiral() { }

  /// <summary>
  /// Child nodes are matched by case-insensitive name; a later child of the same kind replaces an
  /// earlier one and other children are ignored.
  /// </summary>
  new internal static AlignmentSpiral Parse(XmlNode n)
  {
    AlignmentSpiral result = new AlignmentSpiral();

    foreach (XmlNode xn in n.ChildNodes)
    {
      if (string.Compare(xn.Name, SpiralPoint.PointElementTag, true) == 0)
        result.StartPoint = SpiralPoint.Parse(xn);
      else if (string.Compare(xn.Name, LocationPoint.TagText, true) == 0)
        result.Profile = LocationPoint.Parse(xn);
      else if (string.Compare(xn.Name, PointData.TagText, true) == 0)
        result.SuperelevationSection = PointData.Parse(xn);
    }
    // Enum.TryParse writes default(clockwise) when the text does not parse, so the field never
    // keeps an earlier value.
    Enum.TryParse(n.Attributes[StringTable.DecodeString(31142)].Value, out result.Clockwise);
    // Likewise, unparsable text replaces the clothoid initializer with default(spiralType).
    Enum.TryParse(n.Attributes[StringTable.DecodeString(31164)].Value, out result.SpiralType);
    // d is reused for each number; a failed TryParse sets it to 0, but the guarded assignments
    // skip that, so the fields keep their 0 or NaN defaults.
    double d = 0;
    if (double.TryParse(n.Attributes[StringTable.DecodeString(31190)].Value, out d))
      result.Length = d;
    if (double.TryParse(n.Attributes[StringTable.DecodeString(31020)].Value, out d))
      result.StartRadius = d;
    if (double.TryParse(n.Attributes[StringTable.DecodeString(30977)].Value, out d))
      result.EndRadius = d;

    XmlAttribute at = n.Attributes[StringTable.DecodeString(31572)];
    if (at != null && double.TryParse(at.Value, out d))
      result.Station = d;
    at = n.Attributes[StringTable.DecodeString(29867)];
    if (at != null && double.TryParse(at.Value, out d))
      result.Offset = d;

    if (double.TryParse(n.Attributes[StringTable.DecodeString(30977)].Value, out d))
      result.EndRadius = d;
    return result;
  }
  /// <summary>
  /// Builds the IfcTransitionCurveSegment2D form; spiral types not listed below keep CLOTHOIDCURVE.
  /// </summary>
  IfcCurveSegment2D AlignmentElement.CreateSegment(DatabaseIfc d, AlignmentElement oterm, IfcCurveSegment2D previous, Vector2d v, ConversionTolerances cfg, IfcRepresentationItem.GeometryGenerateOptions o, IfcProduct.GeometryCache g, out bool oterm2)
  {
    bool ccw = Clockwise == clockwise.ccw;

    oterm2 = false;
    IfcTransitionCurveType trans = IfcTransitionCurveType.CLOTHOIDCURVE;
    if (SpiralType == default(spiralType) || SpiralType == spiralType.biquadraticParabola)
      trans = IfcTransitionCurveType.BIQUADRATICPARABOLA;
    else if (SpiralType == spiralType.bloss)
      trans = IfcTransitionCurveType.BLOSSCURVE;
    else if (SpiralType == spiralType.cosine)
      trans = IfcTransitionCurveType.COSINECURVE;
    else if (SpiralType == spiralType.cubic || SpiralType == spiralType.cubicParabola)
      trans = IfcTransitionCurveType.CUBICPARABOLA;

    // The start rotation is Station scaled by cfg.AngleScale and normalized; when a Profile point
    // exists, it is replaced by the XY angle from the X axis to the vector from StartPoint to that
    // point.
    double rotation = NormalizeAngle(Station * cfg.AngleScale);

    if (Profile != null)
    {
      Point3d loc = StartPoint.ToPoint3d();
      Vector3d vVec = Profile.ToPoint3d() - loc;
      rotation = BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, vVec);
    }
    if (oterm != null)
    {
      try
      {
        // Only a near-zero rotation is replaced, by the previous curve's end-tangent angle divided
        // by d.ScaleAngle(); any exception, including one from a null previous, is swallowed and
        // leaves the rotation unchanged.
        if (Math.Abs(rotation) < cfg.AngleToleranceRadians)
        {
          Vector3d v0 = previous.GetCurve(o, g).TangentAtEnd;
          rotation = (Vector3d.VectorAngle(Vector3d.XAxis, v0, Plane.WorldXY) / d.ScaleAngle());
        }
      }
      catch (Exception)
      {
      }
      // With no finite end radius, an AlignmentSegment's StartStation is compared; otherwise a
      // HorizontalSegment's Offset is compared, each scaled by AngleScale. Example: with
      // AngleScale 0.01 and tolerance 0.001, 100.05 against 100 gives 0.0005, so oterm2 becomes
      // true.
      if (double.IsNaN(EndRadius) || double.IsInfinity(EndRadius))
      {
        AlignmentSegment a0 = oterm as AlignmentSegment;
        if (a0 != null && Math.Abs((a0.StartStation - Station) * cfg.AngleScale) < cfg.AngleToleranceRadians)
          oterm2 = true;
      }
      else
      {
        HorizontalSegment s0 = oterm as HorizontalSegment;
        if (s0 != null && Math.Abs((s0.Offset - Station) * cfg.AngleScale) < cfg.AngleToleranceRadians)
          oterm2 = true;
      }
    }
    // Start radius goes in the start radius slot and end radius in the end slot, and the same
    // direction flag is passed for both ends.
    IfcCurveSegment2D arc = new IfcTransitionCurveSegment2D(StartPoint.CreateCartesianPoint(d, v), rotation, Length, StartRadius, EndRadius, ccw, ccw, trans);
    return arc;
  }
  /// <summary>
  /// Builds the IfcAlignmentHorizontalSegment form, using the same rotation and oterm2 rules as
  /// above but without the end-tangent fallback.
  /// </summary>
  public IfcAlignmentHorizontalSegment CreateSegment(DatabaseIfc db, AlignmentElement previousTerm, IfcAlignmentHorizontalSegment previousSegment, Vector2d off, ConversionTolerances cfg, out bool oterm2)
  {
    bool ccw = Clockwise == clockwise.ccw;

    oterm2 = false;
    IfcAlignmentHorizontalSegmentTypeEnum trans = IfcAlignmentHorizontalSegmentTypeEnum.CLOTHOID;
    // ForceCubicTransitions overrides SpiralType; otherwise the default/biquadratic case maps to
    // HELMERTCURVE and unlisted types stay CLOTHOID.
    if (cfg.ForceCubicTransitions)
      trans = IfcAlignmentHorizontalSegmentTypeEnum.CUBIC;
    else if (SpiralType == default(spiralType) || SpiralType == spiralType.biquadraticParabola)
      trans = IfcAlignmentHorizontalSegmentTypeEnum.HELMERTCURVE;
    else if (SpiralType == spiralType.bloss)
      trans = IfcAlignmentHorizontalSegmentTypeEnum.BLOSSCURVE;
    else if (SpiralType == spiralType.cosine)
      trans = IfcAlignmentHorizontalSegmentTypeEnum.COSINECURVE;
    else if (SpiralType == spiralType.cubicParabola)
      trans = IfcAlignmentHorizontalSegmentTypeEnum.CUBIC;
    else if (SpiralType == spiralType.cubic)
      trans = IfcAlignmentHorizontalSegmentTypeEnum.CUBIC;
    double rotation = NormalizeAngle(Station * cfg.AngleScale);

    if (Profile != null)
    {
      Point3d loc = StartPoint.ToPoint3d();
      Vector3d vVec = Profile.ToPoint3d() - loc;
      rotation = BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, vVec);
    }
    if (previousTerm != null)
    {
      if (double.IsNaN(EndRadius) || double.IsInfinity(EndRadius))
      {
        AlignmentSegment a0 = previousTerm as AlignmentSegment;
        if (a0 != null && Math.Abs((a0.StartStation - Station) * cfg.AngleScale) < cfg.AngleToleranceRadians)
          oterm2 = true;
      }
      else
      {
        HorizontalSegment s0 = previousTerm as HorizontalSegment;
        if (s0 != null && Math.Abs((s0.Offset - Station) * cfg.AngleScale) < cfg.AngleToleranceRadians)
          oterm2 = true;
      }
    }
    // Direction goes into the radius sign: ccw keeps it, every other Clockwise value negates it,
    // and NaN or infinite radii become 0. Example: StartRadius 500, EndRadius NaN, clockwise gives
    // -500 and 0.
    double rad = StartRadius;
    double radEnd = EndRadius;
    if (double.IsNaN(rad) || double.IsInfinity(rad))
      rad = 0;
    if (double.IsNaN(radEnd) || double.IsInfinity(radEnd))
      radEnd = 0;
    return new IfcAlignmentHorizontalSegment(StartPoint.CreateCartesianPoint(db, off), rotation, rad * (ccw ? 1.0 : -1.0), radEnd * (ccw ? 1.0 : -1.0), Length, trans);
  }
  internal static string SpiralElementTag = StringTable.DecodeString(29848);
}
