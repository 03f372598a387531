/*
 * Holds up to three SchemaElement parts plus a text attribute, and maps them to and from child
 * elements of one XML element. FromXmlNode creates an empty node and lets Parse fill it from child
 * element names and one attribute. ToXmlElement creates the element, and WriteContent appends one
 * child per part, each filled by SchemaElement.WriteValue. The two subclasses here call these base
 * versions first, so the parts are read or written before their own attributes.
 */
using ZenviNia.IDS;
using System.Xml;

namespace ZenviNia.IDS;

internal class ComplexElementNode : BaseclassIDS
{
    private SchemaElement mPrimary;

    private SchemaElement mSecondary;

    private SchemaElement mTertiary;

    /// <summary>
    /// Defaults to an empty string, which WriteContent treats the same as null and omits.
    /// </summary>
    private string mText = "";

    internal SchemaElement Primary
    {
        get
        {
            return mPrimary;
        }
        set
        {
            mPrimary = value;
        }
    }

    internal SchemaElement Secondary
    {
        get
        {
            return mSecondary;
        }
        set
        {
            mSecondary = value;
        }
    }

    internal SchemaElement Tertiary
    {
        get
        {
            return mTertiary;
        }
        set
        {
            mTertiary = value;
        }
    }

    internal string Text
    {
        get
        {
            return mText;
        }
        set
        {
            mText = value;
        }
    }

    /// <summary>
    /// Leaves all three parts null. FromXmlNode and the subclasses' parameterless constructors
    /// start from this state, and Parse fills the parts afterwards.
    /// </summary>
    protected ComplexElementNode()
    {
    }

    internal ComplexElementNode(SchemaElement primary, SchemaElement secondary)
        : this()
    {
        Primary = primary;
        Secondary = secondary;
    }

    internal ComplexElementNode(SchemaElement primary, SchemaElement secondary, SchemaElement tertiary)
        : this(primary, secondary)
    {
        Tertiary = tertiary;
    }

    internal override string GetElementName()
    {
        return StringTable.DecodeString(13033);
    }

    internal static ComplexElementNode FromXmlNode(XmlNode n)
    {
        ComplexElementNode node = new ComplexElementNode();
        node.Parse(n);
        return node;
    }

    internal virtual void Parse(XmlNode n)
    {
        // Children are matched by name, ignoring case. If a name repeats, the last matching child
        // wins, and two different names both fill Secondary. Children with other names are
        // ignored, so a part absent from the source stays null.
        foreach (XmlNode childNode in n.ChildNodes)
        {
            if (string.Compare(childNode.Name, StringTable.DecodeString(12855), ignoreCase: true) == 0)
            {
                Primary = SchemaElement.Parse(childNode);
            }
            else if (string.Compare(childNode.Name, StringTable.DecodeString(12803), ignoreCase: true) == 0)
            {
                Secondary = SchemaElement.Parse(childNode);
            }
            else if (string.Compare(childNode.Name, StringTable.DecodeString(12804), ignoreCase: true) == 0)
            {
                Secondary = SchemaElement.Parse(childNode);
            }
            else if (string.Compare(childNode.Name, StringTable.DecodeString(12813), ignoreCase: true) == 0)
            {
                Tertiary = SchemaElement.Parse(childNode);
            }
        }
        // When the attribute is absent, Text keeps its empty default.
        XmlAttribute xmlAttribute = n.Attributes[StringTable.DecodeString(12823)];
        if (xmlAttribute != null)
        {
            Text = xmlAttribute.Value;
        }
    }

    internal override XmlElement ToXmlElement(XmlDocument n, double p)
    {
        string innerText = StringTable.DecodeString(12877);
        XmlElement xmlElement = n.CreateElement(StringTable.DecodeString(13207), innerText);
        WriteContent(xmlElement, n, p);
        return xmlElement;
    }

    /// <summary>
    /// Primary and Secondary are dereferenced without a check, so both must be set before writing;
    /// only Tertiary is optional. Children are appended in the order primary, secondary, tertiary,
    /// and all use the same namespace.
    /// </summary>
    internal virtual void WriteContent(XmlElement n, XmlDocument doc, double p)
    {
        string innerText = StringTable.DecodeString(13060);
        XmlElement xmlElement = doc.CreateElement(StringTable.DecodeString(13167), innerText);
        n.AppendChild(xmlElement);
        Primary.WriteValue(xmlElement, doc);
        // The secondary child's element name depends on p. From 1.0 upward one name is used; below
        // 1.0, for example p = 0.9, the other name is chosen.
        XmlElement xmlElement2 = doc.CreateElement((!(p < 1.0)) ? StringTable.DecodeString(13179) : StringTable.DecodeString(11435), innerText);
        n.AppendChild(xmlElement2);
        Secondary.WriteValue(xmlElement2, doc);
        // A null Tertiary produces no third child at all, not an empty one.
        if (Tertiary != null)
        {
            XmlElement xmlElement3 = doc.CreateElement(StringTable.DecodeString(11436), innerText);
            n.AppendChild(xmlElement3);
            Tertiary.WriteValue(xmlElement3, doc);
        }
        if (!string.IsNullOrEmpty(Text))
        {
            n.SetAttribute(StringTable.DecodeString(11395), Text);
        }
    }
}
