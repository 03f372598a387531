/*
 * Maps a markup line segment and a 3D point to and from XML. BcfLine holds two BcfPoint ends,
 * taken from a Rhino line, from two points or from parsed children. Its ToXml writes each end into
 * its own container through BcfPoint.WriteXml. BcfPoint reads and writes three coordinate
 * elements, converting numbers with ggBasic.niDOT.
 */
using System.Xml;
using System.Xml.Schema;
using System.ServiceModel.Syndication;

using ZenviNia.Ifc;
using ZenviNia.BCF;
using Microsoft.VisualBasic;

namespace ZenviNia.BCF;

internal class BcfLine : BcfEntity
{
    public override string getKW { get { return LineKeyword; } }
    /// <summary>
    /// Both ends default to the origin, so the empty constructor, or Parse with a missing end
    /// element, leaves (0,0,0) there.
    /// </summary>
    internal BcfPoint StartPoint = new BcfPoint(0, 0, 0), EndPoint = new BcfPoint(0, 0, 0);
    internal BcfLine(Rhino.Geometry.Line l)
    {
        StartPoint = new BcfPoint(l.From);
        EndPoint = new BcfPoint(l.To);
    }
    internal BcfLine()
    { }
    internal BcfLine(BcfPoint start, BcfPoint end)
    {
        StartPoint = start;
        EndPoint = end;
    }

    /// <summary>
    /// Unrecognised children are skipped; a repeated start or end element overwrites the earlier
    /// one.
    /// </summary>
    internal static BcfLine Parse(XmlNode node)
    {
        BcfLine BL = new BcfLine();
        foreach (XmlNode n in node.ChildNodes)
        {
            if (string.Compare(n.Name, StringTable.DecodeString(54551), true) == 0)
                BL.StartPoint = BcfPoint.Parse(n);
            else if (string.Compare(n.Name, StringTable.DecodeString(54635), true) == 0)
                BL.EndPoint = BcfPoint.Parse(n);
        }
        return BL;
    }

    /// <summary>
    /// The containers are appended first, and then each BcfPoint adds its coordinate children into
    /// them.
    /// </summary>
    internal override XmlElement ToXml(XmlDocument doc, double schemaVersion)
    {
        XmlElement element = doc.CreateElement(LineKeyword);
        XmlElement sp = doc.CreateElement(StringTable.DecodeString(54640));
        element.AppendChild(sp);
        StartPoint.WriteXml(doc, sp);
        XmlElement ep = doc.CreateElement(StringTable.DecodeString(54593));
        element.AppendChild(ep);
        EndPoint.WriteXml(doc, ep);
        return element;
    }

    internal static string LineKeyword = StringTable.DecodeString(54618);
}

/// <summary>
/// Value type, so assigning or passing a BcfPoint copies its X, Y and Z.
/// </summary>
internal struct BcfPoint
{
    internal double X, Y, Z;
    internal BcfPoint(Rhino.Geometry.Point3d pts)
    {
        X = pts.X;
        Y = pts.Y;
        Z = pts.Z;
    }

    internal Rhino.Geometry.Point3d ToPoint3d()
    {
        return new Rhino.Geometry.Point3d(X, Y, Z);
    }
    internal BcfPoint(double a, double b, double c)
    {
        X = a; Y = b; Z = c;
    }

    /// <summary>
    /// The coordinates use the current culture's number format here, unlike Parse and WriteXml.
    /// </summary>
    public override string ToString()
    {
        return StringTable.DecodeString(54952) + X.ToString() + StringTable.DecodeString(54968) + Y.ToString() + StringTable.DecodeString(54968) + Z.ToString() + StringTable.DecodeString(55183);
    }
    /// <summary>
    /// Missing coordinate elements stay 0, so a node holding only the x element with 5 gives
    /// (5,0,0); unparsable text makes double.Parse throw.
    /// </summary>
    internal static BcfPoint Parse(XmlNode node)
    {
        double x = 0, y = 0, z = 0;
        foreach (XmlNode n in node.ChildNodes)
        {
            if (string.Compare(n.Name, StringTable.DecodeString(55198), true) == 0)
                x = double.Parse(n.InnerText, ZenviNia.ggBasic.niDOT);
            else if (string.Compare(n.Name, StringTable.DecodeString(55196), true) == 0)
                y = double.Parse(n.InnerText, ZenviNia.ggBasic.niDOT);
            else if (string.Compare(n.Name, StringTable.DecodeString(55266), true) == 0)
                z = double.Parse(n.InnerText, ZenviNia.ggBasic.niDOT);
        }
        return new BcfPoint(x, y, z);
    }
    /// <summary>
    /// Adds children to the caller's elem instead of creating its own element, so the caller names
    /// the container.
    /// </summary>
    internal void WriteXml(XmlDocument doc, XmlElement elem)
    {
        XmlElement e2 = doc.CreateElement(StringTable.DecodeString(55246));
        elem.AppendChild(e2);
        e2.InnerText = X.ToString(ZenviNia.ggBasic.niDOT);
        e2 = doc.CreateElement(StringTable.DecodeString(55256));
        elem.AppendChild(e2);
        e2.InnerText = Y.ToString(ZenviNia.ggBasic.niDOT);
        e2 = doc.CreateElement(StringTable.DecodeString(55262));
        elem.AppendChild(e2);
        e2.InnerText = Z.ToString(ZenviNia.ggBasic.niDOT);
    }
}
