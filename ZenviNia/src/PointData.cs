/*
 * Wraps a single positioned point read from a LandXML node through ReadPoints with true as its
 * flag. It converts that point unchanged into an IfcCartesianPoint, for example as the end point
 * of an alignment segment.
 */
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class PointData : PositionedBase
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = "PntList3D";

    internal PointData() { }
    internal PointData(Point3d point) : base(point) { }
    internal PointData(Point2d point) : base(point) { }

    internal static PointData Parse(XmlNode n)
    {
        PointData pt = new PointData();
        pt.ReadPoints(n, true);
        return pt;
    }

    internal IfcCartesianPoint ToIfcPoint(DatabaseIfc m)
    {
        Point3d pt = ToPoint3d();
        return new IfcCartesianPoint(m, pt.X, pt.Y, pt.Z);
    }
}
