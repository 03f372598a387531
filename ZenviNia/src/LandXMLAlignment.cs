/*
 * Reads alignment, metadata and vertical profile elements from XmlNodes into plain objects, then
 * converts a vertical alignment into IFC vertical segments. Each parser walks the node's children
 * and compares their names, ignoring case, with each class's tag string. A matching child goes to
 * that class's Parse, and any other child is skipped. Attributes are read afterwards and are
 * assigned only when present and, for numbers and enums, only when they parse. VerticalAlignment
 * keeps its points of intersection in document order, and both of its converters read each
 * element's Y as station and X as elevation.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.LandXML;
using ZenviNia.Geometry;

/// <summary>
/// Holds the horizontal children of an alignment element in document order; Parse never sets Label
/// or Notes.
/// </summary>
internal class Alignment2 : LandXmlBase
{
    internal static string ElementNameString = StringTable.DecodeString(17277);
    public override string Prefix { get { return ElementNameString; } }

    private string mLabel;
    private string mNotes;
    internal string Label { get { return mLabel; } set { mLabel = value; } }
    internal string Notes { get { return mNotes; } set { mNotes = value; } }

    internal List<AlignmentElement> Children = new List<AlignmentElement>();

    internal Alignment2() { }

    /// <summary>
    /// Builds the alignment from the node's children only, without reading its attributes; a node
    /// with no matching children gives an empty Children list.
    /// </summary>
    internal static Alignment2 Parse(XmlNode n)
    {
        Alignment2 alignment = new Alignment2();
        foreach (XmlNode c in n.ChildNodes)
        {
            string name = c.Name;
            if (string.Compare(name, AlignmentSegment.TagText, true) == 0)
                alignment.Children.Add(AlignmentSegment.Parse(c));
            else if (string.Compare(name, HorizontalSegment.ElementTag, true) == 0)
                alignment.Children.Add(HorizontalSegment.Parse(c));
            else if (string.Compare(name, AlignmentSpiral.SpiralElementTag, true) == 0)
                alignment.Children.Add(AlignmentSpiral.Parse(c));
        }
        return alignment;
    }
}

/// <summary>
/// Parse fills Name, Code, Description and Kind, while Remarks stays null.
/// </summary>
internal class Metadata : LandXmlBase
{
    internal static string ElementNameString = StringTable.DecodeString(31894);
    public override string Prefix { get { return ElementNameString; } }

    private string mCode;
    private string mName;
    private string mDescription;
    private string mKind;
    private string mRemarks;
    internal string Code { get { return mCode; } set { mCode = value; } }
    internal string Name { get { return mName; } set { mName = value; } }
    internal string Description { get { return mDescription; } set { mDescription = value; } }
    internal string Kind { get { return mKind; } set { mKind = value; } }
    internal string Remarks { get { return mRemarks; } set { mRemarks = value; } }

    internal Metadata() { }

    /// <summary>
    /// Each attribute is optional, and a missing one leaves its property null.
    /// </summary>
    internal static Metadata Parse(XmlNode n)
    {
        Metadata m = new Metadata();
        XmlAttribute att = n.Attributes[StringTable.DecodeString(17227)];
        if (att != null)
            m.Name = att.Value;
        att = n.Attributes[StringTable.DecodeString(17243)];
        if (att != null)
            m.Code = att.Value;
        att = n.Attributes[StringTable.DecodeString(17244)];
        if (att != null)
            m.Description = att.Value;
        att = n.Attributes[StringTable.DecodeString(31909)];
        if (att != null)
            m.Kind = att.Value;
        return m;
    }
}

/// <summary>
/// A vertical point of intersection that carries the length of a symmetric parabola centred on it;
/// its coordinates are read by the base class's ParseCoordinates.
/// </summary>
internal class ParabolicCurve : PointCoordinates, ICoordinateLike
{
    internal static string ElementNameString = StringTable.DecodeString(32102);
    public override string Prefix { get { return ElementNameString; } }

    private string mIdentifier;
    private double mLength;
    internal string Identifier { get { return mIdentifier; } set { mIdentifier = value; } }
    internal double Length { get { return mLength; } set { mLength = value; } }

    internal ParabolicCurve() { }

    internal static ParabolicCurve Parse(XmlNode n)
    {
        ParabolicCurve p = new ParabolicCurve();
        p.ParseCoordinates(n);
        // Length stays 0 when the attribute text is not a number.
        double value = 0;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(31948)].Value, out value))
            p.Length = value;
        XmlAttribute att = n.Attributes[StringTable.DecodeString(32253)];
        if (att != null)
            p.Identifier = att.Value;
        return p;
    }
}

internal class Profile : LandXmlBase
{
    internal static string ElementNameString = StringTable.DecodeString(31753);
    public override string Prefix { get { return ElementNameString; } }

    private string mName;
    private string mDescription;
    private double mOffset;
    private stateType mState;
    internal string Name { get { return mName; } set { mName = value; } }
    internal string Description { get { return mDescription; } set { mDescription = value; } }
    internal double Offset { get { return mOffset; } set { mOffset = value; } }
    internal stateType State { get { return mState; } set { mState = value; } }

    internal List<TerrainDefinition> ProfilePoints = new List<TerrainDefinition>();
    internal List<VerticalAlignment> VerticalAlignments = new List<VerticalAlignment>();

    internal Profile() { }

    /// <summary>
    /// Children are collected before attributes are read. Offset and State change only when their
    /// text parses, so a bad value leaves 0 or the enum's default. Enum.TryParse is case-sensitive
    /// here.
    /// </summary>
    internal static Profile Parse(XmlNode n)
    {
        Profile profile = new Profile();
        foreach (XmlNode c in n.ChildNodes)
        {
            string name = c.Name;
            if (string.Compare(name, VerticalAlignment.ElementNameString, true) == 0)
                profile.VerticalAlignments.Add(VerticalAlignment.Parse(c));
            else if (string.Compare(name, TerrainDefinition.ElementTag, true) == 0)
                profile.ProfilePoints.Add(TerrainDefinition.Parse(c));
        }
        XmlAttribute att = n.Attributes[StringTable.DecodeString(31947)];
        if (att != null)
            profile.Description = att.Value;
        att = n.Attributes[StringTable.DecodeString(31959)];
        if (att != null)
            profile.Name = att.Value;
        att = n.Attributes[StringTable.DecodeString(31960)];
        if (att != null)
        {
            double value = 0;
            if (double.TryParse(att.Value, out value))
                profile.Offset = value;
        }
        att = n.Attributes[StringTable.DecodeString(31781)];
        if (att != null)
        {
            stateType state = stateType.proposed;
            if (Enum.TryParse(att.Value, out state))
                profile.State = state;
        }
        return profile;
    }
}

/// <summary>
/// Ordered list of vertical control points: labeled points, parabolic curves and spans. Both
/// converters below depend on this order.
/// </summary>
internal class VerticalAlignment : LandXmlBase
{
    internal static string ElementNameString = StringTable.DecodeString(32404);
    public override string Prefix { get { return ElementNameString; } }

    private string mName;
    private string mDescription;
    private stateType mState;
    internal string Name { get { return mName; } set { mName = value; } }
    internal string Description { get { return mDescription; } set { mDescription = value; } }
    internal stateType State { get { return mState; } set { mState = value; } }

    internal List<ICoordinateLike> Elements = new List<ICoordinateLike>();

    internal VerticalAlignment() { }

    /// <summary>
    /// Follows the same pattern as Profile.Parse, and the elements keep the order they have in the
    /// XML.
    /// </summary>
    internal static VerticalAlignment Parse(XmlNode n)
    {
        VerticalAlignment alignment = new VerticalAlignment();
        foreach (XmlNode c in n.ChildNodes)
        {
            string name = c.Name;
            if (string.Compare(name, LabeledPoint.LabeledPointTypeKey, true) == 0)
                alignment.Elements.Add(LabeledPoint.Parse(c));
            else if (string.Compare(name, ParabolicCurve.ElementNameString, true) == 0)
                alignment.Elements.Add(ParabolicCurve.Parse(c));
            else if (string.Compare(name, Span.DefaultTypeName, true) == 0)
                alignment.Elements.Add(Span.Parse(c));
        }
        XmlAttribute att = n.Attributes[StringTable.DecodeString(32180)];
        if (att != null)
            alignment.Name = att.Value;
        att = n.Attributes[StringTable.DecodeString(32128)];
        if (att != null)
            alignment.Description = att.Value;
        att = n.Attributes[StringTable.DecodeString(32238)];
        if (att != null)
        {
            stateType state = stateType.proposed;
            if (Enum.TryParse(att.Value, out state))
                alignment.State = state;
        }
        return alignment;
    }

    /// <summary>
    /// Walks consecutive triples previous, current and next, where the element at the current point
    /// decides the shape there. Position tracks the end of the last emitted segment, so each new
    /// segment starts where the last one ended. Start distances are measured from dist, offset is
    /// added to every elevation, and tol decides when a gap is small enough to snap instead of
    /// emitting a short line.
    /// </summary>
    internal List<IfcAlignmentVerticalSegment> CreateVerticalSegments(IfcCurve c, double dist, double offset, double tol)
    {
        DatabaseIfc db = c.Database;
        double start = dist;
        List<IfcAlignmentVerticalSegment> segments = new List<IfcAlignmentVerticalSegment>();
        // A single element yields no segments; a list of exactly two skips the loop and
        // only the closing run after it can add a segment.
        if (Elements.Count > 1)
        {
            Point3d pt = Elements[0].ToPoint3d();
            // Swaps axes into (station, elevation): an element with X 12.5 and Y 300 becomes (300,
            // 12.5 + offset).
            Point2d previous = new Point2d(pt.Y, pt.X + offset);
            Point2d position = previous;
            pt = Elements[1].ToPoint3d();
            Point2d current = new Point2d(pt.Y, pt.X + offset);
            for (int i = 2; i < Elements.Count; i++)
            {
                ICoordinateLike element = Elements[i - 1];
                pt = Elements[i].ToPoint3d();
                Point2d next = new Point2d(pt.Y, pt.X + offset);
                // gradientIn and gradientOut are the slopes of the straight lines into and out of
                // the current point.
                double run = current.X - previous.X;
                double gradientIn = (current.Y - previous.Y) / run;
                double gradientOut = (next.Y - current.Y) / (next.X - current.X);
                Span span = element as Span;
                if (span != null)
                {
                    // Span.End supplies the radius, and the arc is filleted between the incoming
                    // and outgoing tangent lines.
                    Arc arc = ArcCalculator.FilletArc(previous, current, next, Math.Abs(span.End));
                    Point3d arcStart = arc.StartPoint;
                    double radius = span.End;
                    // There are three cases for where the fillet starts relative to position.
                    // Close enough, it snaps; later, a straight segment fills the gap; earlier,
                    // the arc would overlap what was already emitted.
                    if (Math.Abs(arcStart.X - position.X) < tol)
                        arcStart.X = position.X;
                    else if (arcStart.X > position.X)
                        segments.Add(new IfcAlignmentVerticalSegment(db, position.X - start, arcStart.X - position.X, position.Y, gradientIn));
                    else if (arcStart.X < position.X)
                    {
                        // On overlap the arc is rebuilt from position, tangent to the incoming
                        // line and ending at the original fillet end. Its radius and exit gradient
                        // therefore change and are read back from the new arc.
                        arcStart = new Point3d(position.X, position.Y, 0);
                        Vector2d direction = current - previous;
                        arc = new Arc(arcStart, new Vector3d(direction.X, direction.Y, 0), arc.EndPoint);
                        Vector3d tangent = arc.TangentAt(arc.AngleDomain.Max);
                        gradientOut = tangent.Y / tangent.X;
                        radius = arc.Radius;
                    }
                    IfcAlignmentVerticalSegment segment = new IfcAlignmentVerticalSegment(db, arcStart.X - start, arc.EndPoint.X - arc.StartPoint.X, arcStart.Y, gradientIn, gradientOut, IfcAlignmentVerticalSegmentTypeEnum.CIRCULARARC);
                    // The radius is positive when the gradient rises through the arc and negative
                    // otherwise; for example, 0.01 in and -0.02 out gives a negative radius.
                    segment.RadiusOfCurvature = Math.Abs(radius) * (gradientOut > gradientIn ? 1 : -1);
                    segments.Add(segment);
                    position = new Point2d(arc.EndPoint.X, arc.EndPoint.Y);
                }
                else
                {
                    ParabolicCurve parabola = element as ParabolicCurve;
                    if (parabola != null)
                    {
                        // The parabola is centred on the point: with the point at station 100 and
                        // length 40, the curve spans 80 to 120.
                        double curveStart = current.X - parabola.Length / 2;
                        double length = parabola.Length;
                        double height = position.Y;
                        // If position is 70, a straight run from 70 to 80 is emitted and the start
                        // height rises by gradientIn times 10. If position is 90, the curve is
                        // shortened to 30 and starts at 90.
                        if (Math.Abs(curveStart - position.X) < tol)
                            curveStart = position.X;
                        else if (curveStart > position.X)
                        {
                            segments.Add(new IfcAlignmentVerticalSegment(db, position.X - start, curveStart - position.X, position.Y, gradientIn));
                            height = position.Y + gradientIn * (curveStart - position.X);
                        }
                        else if (curveStart < position.X)
                        {
                            length -= position.X - curveStart;
                            curveStart = position.X;
                        }
                        IfcAlignmentVerticalSegment segment = new IfcAlignmentVerticalSegment(db, curveStart - start, length, height, gradientIn, gradientOut, IfcAlignmentVerticalSegmentTypeEnum.PARABOLICARC);
                        segment.SetParabolicArcRadius();
                        segments.Add(segment);
                        // The end elevation is projected back from the next point along
                        // gradientOut rather than evaluated on the parabola.
                        position = new Point2d(curveStart + length, next.Y - gradientOut * (next.X - (curveStart + length)));
                    }
                    else
                    {
                        // Any other element is a plain vertex, and a straight run reaches it
                        // unless position is already within tol of it.
                        if (current.X > position.X + tol)
                            segments.Add(new IfcAlignmentVerticalSegment(db, position.X - start, current.X - position.X, position.Y, gradientIn));
                        position = current;
                    }
                }
                previous = current;
                current = next;
            }
            // Adds a closing run from position to the last element, using the same swapped axes.
            // Previous now holds the second-to-last point, so the gradient is that of the final
            // straight line.
            pt = Elements.Last().ToPoint3d();
            if (pt.Y > position.X + tol)
            {
                double gradient = (pt.X + offset - previous.Y) / (pt.Y - previous.X);
                segments.Add(new IfcAlignmentVerticalSegment(db, position.X - start, pt.Y - position.X, position.Y, gradient));
            }
        }
        return segments;
    }

    /// <summary>
    /// Emits line, parabolic-arc and circular-arc segments with absolute stations and no offset. It
    /// returns an empty list unless the first element is a LabeledPoint. Station and height track
    /// the end of the last emitted segment.
    /// </summary>
    internal List<IfcAlignment2DVerticalSegment> CreateAlignment2DSegments(DatabaseIfc db)
    {
        List<IfcAlignment2DVerticalSegment> segments = new List<IfcAlignment2DVerticalSegment>();
        if (Elements.Count > 0)
        {
            LabeledPoint first = Elements[0] as LabeledPoint;
            if (first != null)
            {
                Point3d pt = first.ToPoint3d();
                double station = pt.Y;
                double height = pt.X;
                for (int i = 1; i < Elements.Count; i++)
                {
                    ICoordinateLike element = Elements[i];
                    pt = element.ToPoint3d();
                    double pviStation = pt.Y;
                    double pviHeight = pt.X;
                    double run = pviStation - station;
                    double gradientIn = (pviHeight - height) / run;
                    // A labeled vertex closes a straight run. Runs of 0.001 or less are dropped,
                    // and the line is marked tangentially continuous only when a parabola comes
                    // right before it.
                    if (element is LabeledPoint)
                    {
                        ICoordinateLike previous = Elements[i - 1];
                        if (run > 0.001)
                            segments.Add(new IfcAlignment2DVerSegLine(db, station, run, height, gradientIn) { TangentialContinuity = previous is ParabolicCurve });
                        station = pviStation;
                        height = pviHeight;
                        continue;
                    }
                    // A curve element reads the following element to get its outgoing gradient.
                    pt = Elements[i + 1].ToPoint3d();
                    double nextStation = pt.Y;
                    double nextHeight = pt.X;
                    double gradientOut = (nextHeight - pviHeight) / (nextStation - pviStation);
                    ParabolicCurve parabola = element as ParabolicCurve;
                    if (parabola != null)
                    {
                        double curveStart = pviStation - parabola.Length / 2;
                        if (curveStart > station)
                            segments.Add(new IfcAlignment2DVerSegLine(db, station, curveStart - station, height, gradientIn));
                        // The radius is length over the change in gradient: length 100 with 0.02
                        // in and -0.03 out gives 100 / 0.05 = 2000. The final flag is true when
                        // the gradient drops, as in that example.
                        double radius = parabola.Length / Math.Abs(gradientOut - gradientIn);
                        segments.Add(new IfcAlignment2DVerSegParabolicArc(db, curveStart, parabola.Length, height + gradientIn * (curveStart - station), gradientIn, radius, gradientOut < gradientIn) { TangentialContinuity = true });
                        // The next run starts at the curve's end, and its height is projected back
                        // from the next point along gradientOut.
                        station = pviStation + parabola.Length / 2;
                        height = nextHeight - gradientOut * (nextStation - station);
                        continue;
                    }
                    // Any element that is not a labeled point, parabola or span stops the
                    // conversion with an exception.
                    Span span = element as Span;
                    if (span == null)
                        throw new Exception(StringTable.DecodeString(32076));
                    // For a span, Start is the arc length centred on the point and the absolute
                    // value of End is the radius.
                    double arcStart = pviStation - span.Start / 2;
                    segments.Add(new IfcAlignment2DVerSegLine(db, station, arcStart - station, height, gradientIn));
                    segments.Add(new IfcAlignment2DVerSegCircularArc(db, arcStart, span.Start, height + gradientIn * (arcStart - station), gradientIn, Math.Abs(span.End), gradientOut < gradientIn) { TangentialContinuity = true });
                    station = pviStation + span.Start / 2;
                    height = nextHeight - gradientOut * (nextStation - station);
                }
            }
        }
        return segments;
    }
}
