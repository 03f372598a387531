/*
 * Holds a three-component double vector that converts to and from Rhino's Vector3d and reads or
 * writes itself as X, Y and Z child elements of an XML node. Numbers are parsed and formatted with
 * the ggBasic.niDOT format provider, so written values read back the same.
 */
using System.Xml;
using Rhino.Geometry;

internal struct DoubleVector3
{
    internal double X, Y, Z;
    internal DoubleVector3(Vector3d v1) { X = v1.X; Y = v1.Y; Z = v1.Z; }

    internal Vector3d ToVector3d()
    {
        return new Vector3d(X, Y, Z);
    }
    internal DoubleVector3(double px, double py, double pz) { X = px; Y = py; Z = pz; }
    public override string ToString()
    {
        // Uses the current culture's number format, unlike the XML methods.
        return "(" + X.ToString() + "," + Y.ToString() + "," + Z.ToString() + ")";
    }

    internal static DoubleVector3 Parse(XmlNode node)
    {
        // A component whose child element is absent stays 0, and child names match ignoring case.
        double x = 0, y = 0, z = 0;
        foreach (XmlNode element in node.ChildNodes)
        {
            if (string.Compare(element.Name, "X", true) == 0)
                x = double.Parse(element.InnerText, ZenviNia.ggBasic.niDOT);
            else if (string.Compare(element.Name, "Y", true) == 0)
                y = double.Parse(element.InnerText, ZenviNia.ggBasic.niDOT);
            else if (string.Compare(element.Name, "Z", true) == 0)
                z = double.Parse(element.InnerText, ZenviNia.ggBasic.niDOT);
        }
        return new DoubleVector3(x, y, z);
    }
    internal void AppendTo(XmlDocument doc, XmlElement parent)
    {
        XmlElement node = doc.CreateElement("X");
        parent.AppendChild(node);
        node.InnerText = X.ToString(ZenviNia.ggBasic.niDOT);
        node = doc.CreateElement("Y");
        parent.AppendChild(node);
        node.InnerText = Y.ToString(ZenviNia.ggBasic.niDOT);
        node = doc.CreateElement("Z");
        parent.AppendChild(node);
        node.InnerText = Z.ToString(ZenviNia.ggBasic.niDOT);
    }
}
