/*
 * Reads a positioned point from a LandXML node through ReadPoints with true as its flag. It can
 * turn that point into an IfcCartesianPoint in the given model without any offset.
 */
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class LocationPoint : PositionedBase
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = "PVI";

    internal LocationPoint() { }
    internal LocationPoint(Point3d point) : base(point) { }
    internal LocationPoint(Point2d point) : base(point) { }

    internal static LocationPoint Parse(XmlNode n)
    {
        LocationPoint pt = new LocationPoint();
        pt.ReadPoints(n, true);
        return pt;
    }

    internal IfcCartesianPoint ToIfcPoint(DatabaseIfc m)
    {
        Point3d pt = ToPoint3d();
        return new IfcCartesianPoint(m, pt.X, pt.Y, pt.Z);
    }
}
