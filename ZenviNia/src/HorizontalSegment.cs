/*
 * Reads one circular arc element and turns it into an IFC horizontal segment. Parse fills the
 * fields from child point elements and numeric attributes; Length, StartStation and Offset start
 * as NaN so that a missing value stays visible, and Radius stays 0 when absent. Each CreateSegment
 * overload reads those fields. The first builds an IfcCircularArcSegment2D and the second an
 * IfcAlignmentHorizontalSegment. Both settle the start direction through a chain of fallbacks, and
 * both set matchesPrevious when the preceding element is an AlignmentSpiral whose Offset lines up
 * with this StartStation.
 */
using System;
using System.Xml;
using ZenviNia.Ifc;
using ZenviNia.LandXML;
using Rhino.Geometry;

/// <summary>
/// Circular arc segment of a horizontal alignment.
/// </summary>
internal class HorizontalSegment : LandXmlBase, AlignmentElement
{
    /// <summary>
    /// The element tag
    /// </summary>
    internal static string ElementTag = StringTable.DecodeString(32371);
    /// <summary>
    /// The rotation
    /// </summary>
    internal clockwise Rotation;
    /// <summary>
    /// Gets the prefix.
    /// </summary>
    public override string Prefix { get { return ElementTag; } }
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    internal string Name { get; set; } = "";
    /// <summary>
    /// Gets or sets the start station.
    /// </summary>
    internal double StartStation { get; set; } = double.NaN;
    /// <summary>
    /// Gets or sets the offset.
    /// </summary>
    internal double Offset { get; set; } = double.NaN;
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    internal string Description { get; set; } = "";
    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    internal double Length { get; set; } = double.NaN;
    /// <summary>
    /// Gets or sets the start angle.
    /// </summary>
    internal double StartAngle { get; set; }
    /// <summary>
    /// Gets or sets the radius.
    /// </summary>
    internal double Radius { get; set; }
    /// <summary>
    /// Gets or sets the code.
    /// </summary>
    internal string Code { get; set; } = "";
    /// <summary>
    /// Gets or sets the start point.
    /// </summary>
    internal SpiralPoint StartPoint { get; set; }
    /// <summary>
    /// Gets or sets the center point.
    /// </summary>
    internal CartesianPoint CenterPoint { get; set; }
    /// <summary>
    /// Gets or sets the end point.
    /// </summary>
    internal PointData EndPoint { get; set; }
    /// <summary>
    /// Gets or sets the intersection point.
    /// </summary>
    internal LocationPoint IntersectionPoint { get; set; }

    internal HorizontalSegment()
    {
    }

    /// <summary>
    /// Parses the specified node.
    /// </summary>
    internal static HorizontalSegment Parse(XmlNode n)
    {
        // Child elements with any other tag are skipped. If a tag repeats, the last occurrence
        // wins.
        HorizontalSegment segment = new HorizontalSegment();
        foreach (XmlNode nn in n.ChildNodes)
        {
            string name = nn.Name;
            // The third argument true makes each tag comparison case-insensitive.
            if (string.Compare(name, SpiralPoint.PointElementTag, true) == 0)
                segment.StartPoint = SpiralPoint.Parse(nn);
            else if (string.Compare(name, CartesianPoint.ElementNameString, true) == 0)
                segment.CenterPoint = CartesianPoint.Parse(nn);
            else if (string.Compare(name, PointData.TagText, true) == 0)
                segment.EndPoint = PointData.Parse(nn);
            else if (string.Compare(name, LocationPoint.TagText, true) == 0)
                segment.IntersectionPoint = LocationPoint.Parse(nn);
        }
        XmlAttribute attr = n.Attributes[StringTable.DecodeString(31777)];
        // Enum.TryParse writes the enum default into Rotation when the text does not parse, so an
        // unreadable value does not keep the earlier Rotation.
        if (attr != null)
            Enum.TryParse(attr.Value, out segment.Rotation);
        // d is shared by all four attributes. A failed or missing parse leaves that property at
        // its initializer: NaN for length, station and offset, and 0 for Radius.
        double d = 0;
        attr = n.Attributes[StringTable.DecodeString(31791)];
        if (attr != null && double.TryParse(attr.Value, out d))
            segment.Length = d;
        attr = n.Attributes[StringTable.DecodeString(31798)];
        if (attr != null && double.TryParse(attr.Value, out d))
            segment.StartStation = d;
        attr = n.Attributes[StringTable.DecodeString(31807)];
        if (attr != null && double.TryParse(attr.Value, out d))
            segment.Offset = d;
        attr = n.Attributes[StringTable.DecodeString(31750)];
        if (attr != null && double.TryParse(attr.Value, out d))
            segment.Radius = d;
        return segment;
    }

    /// <summary>
    /// Creates the circular arc curve segment.
    /// </summary>
    public IfcCurveSegment2D CreateSegment(DatabaseIfc db, AlignmentElement previous, IfcCurveSegment2D previousSegment, Vector2d offset, ConversionTolerances tolerances, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, out bool matchesPrevious)
    {
        // Direction is chosen in this order. First the scaled StartStation value, then the bearing
        // from StartPoint to IntersectionPoint, then the start direction of a preceding line
        // segment, and last the tangent at StartPoint taken from the center.
        matchesPrevious = false;
        double direction = double.NaN;
        if (!double.IsNaN(StartStation))
            direction = NormalizeAngle(StartStation * tolerances.AngleScale);
        // This overrides a station-based direction whenever both points exist.
        if (StartPoint != null && IntersectionPoint != null)
        {
            Point3d intersection = IntersectionPoint.ToPoint3d();
            Point3d start = StartPoint.ToPoint3d();
            Vector3d toIntersection = intersection - start;
            direction = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, toIntersection);
        }
        if (double.IsNaN(direction))
        {
            IfcLineSegment2D line = previousSegment as IfcLineSegment2D;
            if (line != null)
                direction = line.StartDirection;
            if (double.IsNaN(direction))
            {
                // With no direction from any earlier source, all three points are required,
                // otherwise an exception is thrown.
                if (StartPoint == null || CenterPoint == null || EndPoint == null)
                    throw new Exception(StringTable.DecodeString(32200));
                Point3d center = CenterPoint.ToPoint3d();
                Vector3d radial = StartPoint.ToPoint3d() - center;
                // The cross product of the up or down axis with the radial vector gives the
                // tangent. Example: center (0,0), start (5,0), ccw gives (0,0,1)×(5,0,0) =
                // (0,5,0), heading along +Y; clockwise gives (0,-5,0).
                direction = IfcAlignmentHorizontalSegment.DirectionFromTangent(Vector3d.CrossProduct(new Vector3d(0, 0, Rotation == clockwise.ccw ? 1 : -1), radial));
            }
        }
        IfcCircularArcSegment2D arc = new IfcCircularArcSegment2D(StartPoint.CreateCartesianPoint(db, offset), direction, Length, Radius, Rotation == clockwise.ccw);
        AlignmentSpiral spiral = previous as AlignmentSpiral;
        // Example: an offset difference of 0.001 with AngleScale 1 and a tolerance of 0.01 radians
        // sets matchesPrevious.
        if (spiral != null && Math.Abs((spiral.Offset - StartStation) * tolerances.AngleScale) < tolerances.AngleToleranceRadians)
            matchesPrevious = true;
        return arc;
    }

    /// <summary>
    /// Creates the circular arc alignment horizontal segment.
    /// </summary>
    public IfcAlignmentHorizontalSegment CreateSegment(DatabaseIfc db, AlignmentElement previous, IfcAlignmentHorizontalSegment previousSegment, Vector2d offset, ConversionTolerances tolerances, out bool matchesPrevious)
    {
        double tol = db.Tolerance;
        matchesPrevious = false;
        // Arcs shorter than the database tolerance yield null, which callers must handle. A NaN
        // length passes through.
        if (!double.IsNaN(Length) && Length < tol)
            return null;
        double length = Length;
        double direction = double.NaN;
        double radius = Radius;
        // With start, end and center known, the direction comes from the tangent at the start. The
        // length comes from the Rhino arc built from the start point, that tangent and the end
        // point.
        if (StartPoint != null && EndPoint != null && CenterPoint != null)
        {
            Point3d start = StartPoint.ToPoint3d();
            Point3d end = EndPoint.ToPoint3d();
            Point3d center = CenterPoint.ToPoint3d();
            Vector3d radial = start - center;
            radial.Unitize();
            Vector3d tangent = Vector3d.CrossProduct(new Vector3d(0, 0, Rotation == clockwise.ccw ? 1 : -1), radial);
            direction = IfcAlignmentHorizontalSegment.DirectionFromTangent(tangent);
            Arc arc = new Arc(start, tangent, end);
            if (double.IsNaN(length))
                length = arc.Length;
            else if (Math.Abs(arc.Length - length) > tol)
                direction = double.NaN;
        }
        // Unlike the other overload, the station-based and intersection-based directions apply
        // here only while direction is still NaN.
        if (double.IsNaN(direction) && !double.IsNaN(StartStation))
            direction = NormalizeAngle(StartStation * tolerances.AngleScale);
        if (StartPoint != null && IntersectionPoint != null && double.IsNaN(direction))
        {
            Point3d intersection = IntersectionPoint.ToPoint3d();
            Point3d start = StartPoint.ToPoint3d();
            Vector3d toIntersection = intersection - start;
            direction = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, toIntersection);
        }
        if (double.IsNaN(direction))
        {
            // Only a LINE predecessor passes on its start direction.
            if (previousSegment != null && previousSegment.PredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.LINE)
                direction = previousSegment.StartDirection;
            // These test the parsed Length and Radius fields. Example: Radius 0 gives hasRadius
            // false, which forces the radius to be taken from the points.
            bool hasLength = !double.IsNaN(Length) && Length > tol;
            bool hasRadius = Math.Abs(radius) > tol;
            // When length or radius is missing, the direction is also recomputed from the points,
            // replacing one taken from a previous line.
            if (double.IsNaN(direction) || !hasLength || !hasRadius)
            {
                if (StartPoint == null || CenterPoint == null || EndPoint == null)
                    throw new Exception(StringTable.DecodeString(32490));
                Point3d center = CenterPoint.ToPoint3d();
                Point3d start = StartPoint.ToPoint3d();
                Vector3d radial = start - center;
                Vector3d tangent = Vector3d.CrossProduct(new Vector3d(0, 0, Rotation == clockwise.ccw ? 1 : -1), radial);
                direction = IfcAlignmentHorizontalSegment.DirectionFromTangent(tangent);
                if (!hasLength || !hasRadius)
                {
                    Arc arc = new Arc(start, tangent, EndPoint.ToPoint3d());
                    if (!hasLength)
                        length = arc.Length;
                    if (!hasRadius)
                        radius = arc.Radius;
                }
            }
        }
        // Curvature sign follows rotation. Example: radius 50 clockwise becomes -50. It is passed
        // as both start and end radius because an arc's curvature is constant.
        double signedRadius = (Rotation == clockwise.ccw ? 1 : -1) * radius;
        IfcAlignmentHorizontalSegment segment = new IfcAlignmentHorizontalSegment(StartPoint.CreateCartesianPoint(db, offset), direction, signedRadius, signedRadius, length, IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC);
        AlignmentSpiral spiral = previous as AlignmentSpiral;
        if (spiral != null && Math.Abs((spiral.Offset - StartStation) * tolerances.AngleScale) < tolerances.AngleToleranceRadians)
            matchesPrevious = true;
        return segment;
    }
}
