/*
 * Reads horizontal geometry elements from XmlNodes into plain objects: spiral transitions,
 * Cartesian and plan points, and point lists. Each class exposes its tag string through Prefix and
 * has a static Parse. The point classes hand coordinate reading to the base class's ReadPoints and
 * differ only in the flag they pass. PointCollection parses every child of its node as a
 * PlanPoint, and CartesianPoint can turn itself into an IfcCartesianPoint in a given database.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.LandXML;

/// <summary>
/// Spirals provide the means to create smooth and gradual transitions from a straight line (tangent) to a curved path (arc) and vice versa, essential for safe and comfortable driving or travel at higher speeds.
/// </summary>
internal class Spiral : LandXmlBase
{
    internal static string ElementNameString = StringTable.DecodeString(32258);
    public override string Prefix { get { return ElementNameString; } }

    /// <summary>
    /// Each numeric value stays 0 until Parse finds a valid attribute for it.
    /// </summary>
    private double mLength, mStartRadius, mEndRadius, mConstant, mStartDirection, mEndDirection, mAngleStart, mAngleEnd, mPointX, mPointY;
    /// <summary>
    /// SpiralKind starts as clothoid, while RotationDirection and IsReversed start at their type
    /// defaults.
    /// </summary>
    internal spiralType SpiralKind = spiralType.clothoid;
    internal clockwise RotationDirection;
    internal bool IsReversed;

    internal double Length { get { return mLength; } set { mLength = value; } }
    internal double StartRadius { get { return mStartRadius; } set { mStartRadius = value; } }
    internal double EndRadius { get { return mEndRadius; } set { mEndRadius = value; } }
    internal double Constant { get { return mConstant; } set { mConstant = value; } }
    internal double StartDirection { get { return mStartDirection; } set { mStartDirection = value; } }
    internal double EndDirection { get { return mEndDirection; } set { mEndDirection = value; } }
    internal double AngleStart { get { return mAngleStart; } set { mAngleStart = value; } }
    internal double AngleEnd { get { return mAngleEnd; } set { mAngleEnd = value; } }
    internal double PointX { get { return mPointX; } set { mPointX = value; } }
    internal double PointY { get { return mPointY; } set { mPointY = value; } }

    internal Spiral() { }

    /// <summary>
    /// A numeric attribute is assigned only when it is present and parses as a double, so an absent
    /// or malformed one leaves 0. The shared value variable can be reused because it is read only
    /// after a successful parse.
    /// </summary>
    internal static Spiral Parse(XmlNode n)
    {
        Spiral spi = new Spiral();

        double value = 0;
        XmlAttribute att = n.Attributes[StringTable.DecodeString(17203)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.Length = value;
        att = n.Attributes[StringTable.DecodeString(17153)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.StartRadius = value;
        att = n.Attributes[StringTable.DecodeString(17169)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.EndRadius = value;
        att = n.Attributes[StringTable.DecodeString(17266)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.Constant = value;
        att = n.Attributes[StringTable.DecodeString(17228)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.StartDirection = value;
        att = n.Attributes[StringTable.DecodeString(31920)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.EndDirection = value;
        att = n.Attributes[StringTable.DecodeString(31975)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.AngleStart = value;
        att = n.Attributes[StringTable.DecodeString(32133)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.AngleEnd = value;
        att = n.Attributes[StringTable.DecodeString(32240)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.PointX = value;
        att = n.Attributes[StringTable.DecodeString(32198)];
        if (att != null && double.TryParse(att.Value, out value))
            spi.PointY = value;

        // These parses write straight into the fields. A present value that fails to parse resets
        // the field to its type default, so SpiralKind then loses its clothoid starting value.
        att = n.Attributes[StringTable.DecodeString(32447)];
        if (att != null)
            Enum.TryParse(att.Value, out spi.SpiralKind);
        att = n.Attributes[StringTable.DecodeString(32398)];
        if (att != null)
            Enum.TryParse(att.Value, out spi.RotationDirection);
        att = n.Attributes[StringTable.DecodeString(32482)];
        if (att != null)
            bool.TryParse(att.Value, out spi.IsReversed);

        return spi;
    }
}

/// <summary>
/// A point read by the base class's ReadPoints with the flag set to true, which is the only
/// difference from how PlanPoint is parsed.
/// </summary>
internal class CartesianPoint : PositionedBase
{
    internal static string ElementNameString = StringTable.DecodeString(32373);
    public override string Prefix { get { return ElementNameString; } }

    internal CartesianPoint() { }
    internal CartesianPoint(Point3d point) : base(point) { }
    internal CartesianPoint(Point2d point) : base(point) { }

    internal static CartesianPoint Parse(XmlNode n)
    {
        CartesianPoint p = new CartesianPoint();
        p.ReadPoints(n, true);
        return p;
    }

    /// <summary>
    /// Copies X, Y and Z from ToPoint3d in the same order, without the axis swap the vertical
    /// converters apply.
    /// </summary>
    internal IfcCartesianPoint ToIfcCartesianPoint(DatabaseIfc db)
    {
        Point3d p = ToPoint3d();
        return new IfcCartesianPoint(db, p.X, p.Y, p.Z);
    }
}

internal class PlanPoint : PositionedBase
{
    internal static string ElementNameString = StringTable.DecodeString(17181);
    public override string Prefix { get { return ElementNameString; } }

    internal PlanPoint() { }
    internal PlanPoint(Point3d point) : base(point) { }
    internal PlanPoint(Point2d point) : base(point) { }

    internal static PlanPoint Parse(XmlNode n)
    {
        PlanPoint p = new PlanPoint();
        p.ReadPoints(n, false);
        return p;
    }
}

internal class PointCollection : LandXmlBase
{
    internal static string ElementNameString = StringTable.DecodeString(17253);
    public override string Prefix { get { return ElementNameString; } }

    internal List<PlanPoint> Points = new List<PlanPoint>();

    internal PointCollection() { }
    /// <summary>
    /// Keeps a reference to the caller's list, so later changes to either one show in both.
    /// </summary>
    internal PointCollection(List<PlanPoint> points)
    {
        Points = points;
    }
    /// <summary>
    /// Wraps each Point3d in a new PlanPoint inside a new list.
    /// </summary>
    internal PointCollection(List<Point3d> points)
    {
        Points = points.ConvertAll(p => new PlanPoint(p));
    }

    /// <summary>
    /// Every child node is parsed as a PlanPoint whatever its name, and the points keep document
    /// order.
    /// </summary>
    internal static PointCollection Parse(XmlNode n)
    {
        PointCollection pc = new PointCollection();
        for (int i = 0; i < n.ChildNodes.Count; ++i)
            pc.Points.Add(PlanPoint.Parse(n.ChildNodes[i]));
        return pc;
    }
}
