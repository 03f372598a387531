/*
 * A parsed alignment point that yields an IFC cartesian point shifted by a 2D offset.
 */
using System.Xml;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class SpiralPoint : PositionedBase
{
  public override string Prefix { get { return PointElementTag; } }
  internal SpiralPoint() { }
  internal SpiralPoint(Point3d p) : base(p) { }
  internal SpiralPoint(Point2d p) : base(p) { }
  internal static new SpiralPoint Parse(XmlNode n)
  {
    SpiralPoint result = new SpiralPoint();
    result.ReadPoints(n, true);
    return result;
  }
  internal IfcCartesianPoint CreateCartesianPoint(DatabaseIfc m, Vector2d vector2d)
  {
    // A valid 2D point gives a 2D IFC point; otherwise the 3D point moves in X and Y only and
    // keeps Z. Example: (10, 20) with offset (5, -5) gives (15, 15).
    if (point2d.IsValid)
      return new IfcCartesianPoint(m, point2d.X + vector2d.X, point2d.Y + vector2d.Y);
    else
    {
      Point3d p = ToPoint3d();
      return new IfcCartesianPoint(m, p.X + vector2d.X, p.Y + vector2d.Y, p.Z);
    }
  }
  internal static string PointElementTag = StringTable.DecodeString(31223);
}
