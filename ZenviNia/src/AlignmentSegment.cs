/*
 * Reads one straight alignment element from a LandXML node and turns it into an IFC line segment.
 * Parse fills the start point, the optional end point, the length and the StartStation value from
 * child elements and attributes. The two CreateSegment versions build either an IfcLineSegment2D
 * or an IfcAlignmentHorizontalSegment from that data. Both take the direction from StartStation
 * scaled to radians, but when an end point exists they use the angle of the start-to-end vector
 * instead. Both report the segment as tangential when a preceding spiral's Offset agrees with
 * StartStation within the angle tolerance.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;
using ZenviNia.Geometry;

internal class AlignmentSegment : LandXmlBase, AlignmentElement
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = StringTable.DecodeString(32738);

    /// <summary>
    /// NaN marks Length and StartStation as not read, and the segment builders test for that.
    /// </summary>
    private string mName = "", mCode = "", mComment = "";
    private double mStartStation = double.NaN, mLength = double.NaN, mCurvature;
    private SpiralPoint mStartPoint;
    private PointData mEndPoint;

    internal string Name { get { return mName; } set { mName = value; } }
    internal double StartStation { get { return mStartStation; } set { mStartStation = value; } }
    internal string Code { get { return mCode; } set { mCode = value; } }
    internal double Length { get { return mLength; } set { mLength = value; } }
    internal double Curvature { get { return mCurvature; } set { mCurvature = value; } }
    internal string Comment { get { return mComment; } set { mComment = value; } }
    internal SpiralPoint StartPoint { get { return mStartPoint; } set { mStartPoint = value; } }
    internal PointData EndPoint { get { return mEndPoint; } set { mEndPoint = value; } }

    internal AlignmentSegment() { }

    /// <summary>
    /// Child elements are matched by name without regard to case, and a repeated child replaces the
    /// earlier one. An attribute that is missing or not a number leaves its field as NaN.
    /// </summary>
    internal static AlignmentSegment Parse(XmlNode n)
    {
        AlignmentSegment seg = new AlignmentSegment();
        foreach (XmlNode nn in n.ChildNodes)
        {
            string name = nn.Name;
            if (string.Compare(name, SpiralPoint.PointElementTag, true) == 0)
                seg.StartPoint = SpiralPoint.Parse(nn);
            else if (string.Compare(name, PointData.TagText, true) == 0)
                seg.EndPoint = PointData.Parse(nn);
        }
        double d = 0;
        XmlAttribute att = n.Attributes[StringTable.DecodeString(32640)];
        if (att != null && double.TryParse(att.Value, out d))
            seg.Length = d;
        att = n.Attributes[StringTable.DecodeString(32651)];
        if (att != null && double.TryParse(att.Value, out d))
            seg.StartStation = d;
        return seg;
    }

    IfcCurveSegment2D AlignmentElement.CreateSegment(DatabaseIfc m, AlignmentElement previous, IfcCurveSegment2D previousSegment, Vector2d offset, ConversionTolerances tolerances, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, out bool tangential)
    {
        // Stays NaN when StartStation is NaN and there is no end point, so the segment is then
        // built with a NaN direction.
        double direction = double.NaN;
        if (!double.IsNaN(StartStation))
            direction = NormalizeAngle(StartStation * tolerances.AngleScale);
        tangential = false;
        // StartPoint is dereferenced here and on the constructor line below, so a segment without
        // a start point fails before any segment is made.
        if (EndPoint != null)
        {
            Point3d start = StartPoint.ToPoint3d();
            Vector3d v = EndPoint.ToPoint3d() - start;
            direction = BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, v);
        }
        // The Length given here may still be NaN. Only the horizontal-segment version below
        // replaces a missing length.
        IfcLineSegment2D segment = new IfcLineSegment2D(StartPoint.CreateCartesianPoint(m, offset), direction, Length);
        // Tangential only when the previous element is a AlignmentSpiral whose Offset matches StartStation
        // within the angle tolerance after scaling.
        if (previous is AlignmentSpiral spiral && Math.Abs((spiral.Offset - StartStation) * tolerances.AngleScale) < tolerances.AngleToleranceRadians)
            tangential = true;
        return segment;
    }

    IfcAlignmentHorizontalSegment AlignmentElement.CreateSegment(DatabaseIfc m, AlignmentElement previous, IfcAlignmentHorizontalSegment previousSegment, Vector2d offset, ConversionTolerances tolerances, out bool tangential)
    {
        double direction = double.NaN;
        double length = Length;
        if (!double.IsNaN(StartStation))
            direction = NormalizeAngle(StartStation * tolerances.AngleScale);
        tangential = false;
        if (EndPoint != null)
        {
            Point3d start = StartPoint.ToPoint3d();
            Vector3d v = EndPoint.ToPoint3d() - start;
            direction = BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, v);
            // A length that was not read, or is shorter than the model tolerance, falls back to
            // the start-to-end distance. For example, with Length NaN and points (0,0) and (3,4),
            // the length becomes 5.
            if (double.IsNaN(length) || length < m.Tolerance)
                length = v.Length;
        }
        // The two zeros are passed as the start and end radius arguments, which fits a LINE
        // segment type.
        IfcAlignmentHorizontalSegment segment = new IfcAlignmentHorizontalSegment(StartPoint.CreateCartesianPoint(m, offset), direction, 0, 0, length, IfcAlignmentHorizontalSegmentTypeEnum.LINE);
        if (previous is AlignmentSpiral spiral && Math.Abs((spiral.Offset - StartStation) * tolerances.AngleScale) < tolerances.AngleToleranceRadians)
            tangential = true;
        return segment;
    }
}
