/*
 * Parses a profile element that carries a polyline, an arc point list and property sets, plus a
 * name and a description from attributes. It then returns its shape as a Rhino polyline or as IFC
 * geometry. Both output methods prefer the polyline over the arc and return null when neither was
 * read.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class ProfileNode : LandXmlBase
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = StringTable.DecodeString(32655);

    private string mProfileName, mProfileDescription;

    internal string ProfileName { get { return mProfileName; } set { mProfileName = value; } }
    internal string ProfileDescription { get { return mProfileDescription; } set { mProfileDescription = value; } }

    internal PointPolyline Arc;
    internal PolylineData Polyline;
    internal List<PropertySetNode> PropertySets = new List<PropertySetNode>();

    internal ProfileNode() { }

    internal static ProfileNode Parse(XmlNode n)
    {
        ProfileNode prof = new ProfileNode();
        // A later child of the same kind replaces the earlier Arc or Polyline. Property sets add
        // up in document order.
        for (int i = 0; i < n.ChildNodes.Count; i++)
        {
            XmlNode nn = n.ChildNodes[i];
            if (string.Compare(nn.Name, StringTable.DecodeString(32341), true) == 0)
                prof.Arc = PointPolyline.Parse(nn);
            else if (string.Compare(nn.Name, StringTable.DecodeString(32684), true) == 0)
                prof.Polyline = PolylineData.Parse(nn);
            else if (string.Compare(nn.Name, PropertySetNode.TagText, true) == 0)
                prof.PropertySets.Add(PropertySetNode.Parse(nn));
        }
        // Missing attributes leave the name and description null. Unlike the fields of other
        // classes here, they are not set to an empty string.
        System.Xml.XmlAttribute att = n.Attributes[StringTable.DecodeString(32698)];
        if (att != null)
            prof.ProfileName = att.Value;
        att = n.Attributes[StringTable.DecodeString(32703)];
        if (att != null)
            prof.ProfileDescription = att.Value;
        return prof;
    }

    internal Rhino.Geometry.Polyline GetPolyline()
    {
        if (Polyline != null)
            return Polyline.ToPolyline();
        if (Arc != null)
            return Arc.ToPolyline();
        return null;
    }

    internal IfcGeometricRepresentationItem ToIfcGeometry(DatabaseIfc m)
    {
        // Releases later than IFC4 get the compact indexed poly curve. Earlier releases, including
        // IFC4 itself, fall through to a plain IfcPolyline.
        if (m.Release > ReleaseVersion.IFC4)
        {
            if (Polyline != null)
                return Polyline.ToIfcIndexedPolyCurve(m);
            if (Arc != null)
                return Arc.ToIfcIndexedPolyCurve(m);
        }
        if (Polyline != null)
            return Polyline.ToIfcPolyline(m);
        if (Arc != null)
            return Arc.ToIfcPolyline(m);
        return null;
    }
}
