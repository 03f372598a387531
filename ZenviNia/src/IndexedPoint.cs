/*
 * Holds a LandXML point that carries an integer index, so that surface faces can refer to it by
 * that number. It can also be written out as an IFC point shifted by an offset.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class IndexedPoint : PositionedBase
{
    internal int Index;
    public override string Prefix { get { return TagText; } }
    internal static string TagText = StringTable.DecodeString(32752);

    internal IndexedPoint() { }
    internal IndexedPoint(int index) { Index = index; }
    internal IndexedPoint(int index, Point3d point) : base(point) { Index = index; }
    internal IndexedPoint(int index, Point2d point) : base(point) { Index = index; }

    /// <summary>
    /// The index attribute must be present, because its Value is read without a null check. A value
    /// that is not an integer leaves Index unchanged.
    /// </summary>
    internal void Parse(XmlNode n)
    {
        int i;
        if (int.TryParse(n.Attributes[StringTable.DecodeString(32743)].Value, out i))
            Index = i;
        ReadPoints(n, false);
    }

    /// <summary>
    /// Adds the offset to each coordinate. For example, the point (1,2,3) with offset (10,0,0)
    /// becomes (11,2,3).
    /// </summary>
    internal IfcCartesianPoint ToOffsetPoint(DatabaseIfc m, Vector3d offset)
    {
        Point3d pt = ToPoint3d();
        return new IfcCartesianPoint(m, pt.X + offset.X, pt.Y + offset.Y, pt.Z + offset.Z);
    }
}
