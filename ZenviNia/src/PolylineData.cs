/*
 * Holds a 2D point list read from whitespace-separated text and converts it into several IFC
 * forms. These are a point list, separate points, a polyline, an indexed poly curve, or
 * distance-along points with offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class PolylineData : LandXmlBase
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = "Parcel"; 

    internal List<Point2d> Points = new List<Point2d>();
    internal PolylineData() { }
    internal PolylineData(List<Point2d> pts) { Points = pts; }

    internal static PolylineData Parse(XmlNode n)
    {
        PolylineData par = new PolylineData();
        // The first number of each pair becomes Y and the second becomes X. For example, "10 20"
        // gives Point2d(20, 10). An odd count of numbers leaves the last pair incomplete, and the
        // ss[i + 1] read then throws. Parsing uses the current culture.
        string[] ss = n.InnerText.Trim().Split(" \t\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0; i < ss.Length; i += 2)
        {
            par.Points.Add(new Point2d(double.Parse(ss[i + 1]), double.Parse(ss[i])));
        }
        return par;
    }
    internal IfcCartesianPointList2D ToIfcPointList2D(DatabaseIfc m)
    {
        return new IfcCartesianPointList2D(m, Points);
    }

    internal List<IfcCartesianPoint> ToIfcPoints(DatabaseIfc m)
    {
        return Points.ConvertAll(x => new IfcCartesianPoint(m, x));
    }

    /// <summary>
    /// Each point's Y is clamped into the interval and used as the distance along the curve. Its X
    /// becomes the vertical offset. For example, with an interval of [0, 100], the point (2, 150)
    /// gives distance 100 and offset 2.
    /// </summary>
    internal List<IfcPointByDistanceExpression> ToPointsByDistance(DatabaseIfc m, Interval iterval)
    {
        List<IfcPointByDistanceExpression> pts = new List<IfcPointByDistanceExpression>();
        foreach(Point2d pt in Points)
        {
            pts.Add(new IfcPointByDistanceExpression(m, Math.Max(Math.Min(pt.Y, iterval.Max), iterval.Min)) { mOffsetVertical = pt.X, mAlongHorizontal = true });
        }
        return pts;
    }

    internal Polyline ToPolyline()
    {
        // Places the 2D points on the plane z = 0.
        return new Polyline(Points.Select(x => new Point3d(x.X, x.Y, 0)));
    }

    internal IfcPolyline ToIfcPolyline(DatabaseIfc m)
    {
        return new IfcPolyline(Points.Select(x => new IfcCartesianPoint(m, x)));
    }

    internal IfcIndexedPolyCurve ToIfcIndexedPolyCurve(DatabaseIfc m)
    {
        return new IfcIndexedPolyCurve(new IfcCartesianPointList2D(m, Points));
    }
}
