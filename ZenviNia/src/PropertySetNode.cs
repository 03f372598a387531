/*
 * Reads a possibly nested property-set element and builds an IfcPropertySet from its single-value
 * properties. Nested elements with the same tag are parsed recursively into a private list.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class PropertySetNode : LandXmlBase
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = "SourceData";
    internal string SetName = "";
    internal string Description = "";
    internal List<SingleValueProperty> Properties = new List<SingleValueProperty>();
    private List<PropertySetNode> mSourceData = new List<PropertySetNode>();

    internal PropertySetNode() { }

    /// <summary>
    /// An element with neither properties nor nested sets, but with text, becomes one property
    /// holding that text as its Value. A non-empty text can still be all whitespace.
    /// </summary>
    internal static PropertySetNode Parse(XmlNode n)
    {
        PropertySetNode nBH = new PropertySetNode();
        if(n.Attributes["name"] is XmlAttribute name)
            nBH.SetName = name.Value;
        if(n.Attributes["desc"] is XmlAttribute desc)
            nBH.Description = desc.Value;
        
        for(int i = 0; i < n.ChildNodes.Count; i++)
        {
            XmlNode xn = n.ChildNodes[i];
            if (string.Compare(xn.Name, SingleValueProperty.PropertyTypeKey, true) == 0)
                nBH.Properties.Add(SingleValueProperty.Parse(xn));
            else if (string.Compare(xn.Name, TagText, true) == 0)
                nBH.mSourceData.Add(Parse(xn));
        }
        // Property children and nested children both count, so an element with only nested sets
        // keeps no text property.
        if (nBH.Properties.Count == 0 && nBH.mSourceData.Count == 0)
        {
            if (string.IsNullOrEmpty(n.InnerText) == false)
                nBH.Properties.Add(new SingleValueProperty() { Value = n.InnerText });
        }
        return nBH;
    }

    /// <summary>
    /// Only Properties are converted, and properties that convert to null are dropped. The result
    /// is null when nothing is left, so callers must handle a missing set.
    /// </summary>
    internal IfcPropertySet ToIfcPropertySet(DatabaseIfc m)
    {
        List<IfcPropertySingleValue> props = new List<IfcPropertySingleValue>();
        foreach (SingleValueProperty pt in Properties)
        {
            IfcPropertySingleValue psv = pt.ToIfcProperty(m);
            if(psv != null)
                props.Add(psv);
        }
        
        if(props.Count > 0)
            return new IfcPropertySet(SetName, props) { Description = Description };
        return null;
    }
}
