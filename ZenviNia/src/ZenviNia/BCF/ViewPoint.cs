/*
 * Models a BCF perspective camera as a position and a view direction. It is built from a Rhino
 * plane's origin and normal, or read from and written to XML under the PERSPECTIVE_CAMERA element.
 */
using System.Xml;
using Rhino.Geometry;

namespace ZenviNia.BCF;

internal class ViewPoint : ZenviNia.BCF.BcfEntity
{
    public override string getKW
    {
        get { return ElementKeyword; }
    }
    static internal string ElementKeyword = "PERSPECTIVE_CAMERA";

    internal BcfPoint Position = new BcfPoint(0,0,0);
    /// <summary>
    /// Both start at zero, and Parse leaves a value at zero when its child element is missing.
    /// </summary>
    internal DoubleVector3 Direction = new DoubleVector3(0, 0, 0);
    internal ViewPoint()
    {

    }

    internal ViewPoint(BcfPoint viewpoint, DoubleVector3 direction)
    {
        Position = viewpoint;
        Direction = direction;
    }
    internal ViewPoint(Rhino.Geometry.Plane plane)
    {
        Position = new BcfPoint(plane.Origin);
        Direction = new DoubleVector3(plane.Normal);
    }

    internal static ViewPoint Parse(XmlNode n)
    {
        ViewPoint pc = new ViewPoint();
        foreach (XmlNode node in n.ChildNodes)
        {
            if (string.Compare(node.Name, "CameraViewPoint", true) == 0)
                pc.Position = BcfPoint.Parse(node);
            else if (string.Compare(node.Name, "CameraDirection", true) == 0)
                pc.Direction = DoubleVector3.Parse(node);
        }
        return pc;
    }


    /// <summary>
    /// Writes CameraViewPoint and then CameraDirection as children of the returned element, which
    /// the caller must append to the document itself.
    /// </summary>
    internal override System.Xml.XmlElement ToXml(XmlDocument doc, double version)
    {
        XmlElement element = doc.CreateElement(ElementKeyword);
        XmlElement xmlVP = doc.CreateElement("CameraViewPoint");
        element.AppendChild(xmlVP);
        Position.WriteXml(doc, xmlVP);

        XmlElement xmlD = doc.CreateElement("CameraDirection");
        element.AppendChild(xmlD);
        Direction.AppendTo(doc, xmlD);
        return element;
    }
}
