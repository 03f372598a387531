/*
 * Extends ComplexElementNode with a link label, a cardinality and a comment, written as attributes
 * after the base's child parts. Parse reads the label and comment after the base parse.
 * WriteContent writes the label, then the cardinality in a form chosen by p, then the comment.
 * ToXmlElement creates the element in its own namespace before filling it.
 */
using ZenviNia.IDS;
using System.Xml;

namespace ZenviNia.IDS;

internal class LinkedCardinalityNode : ComplexElementNode
{
    private string mLinkLabel;

    private ConditionalCardinality mLinkCardinality;

    private string mLinkComment;

    internal string LinkLabel
    {
        get
        {
            return mLinkLabel;
        }
        set
        {
            mLinkLabel = value;
        }
    }

    internal ConditionalCardinality LinkCardinality
    {
        get
        {
            return mLinkCardinality;
        }
        set
        {
            mLinkCardinality = value;
        }
    }

    internal string LinkComment
    {
        get
        {
            return mLinkComment;
        }
        set
        {
            mLinkComment = value;
        }
    }

    private LinkedCardinalityNode()
    {
    }

    /// <summary>
    /// Both parts are required here because the base WriteContent dereferences Primary and
    /// Secondary.
    /// </summary>
    internal LinkedCardinalityNode(SchemaElement primary, SchemaElement secondary)
        : base(primary, secondary)
    {
    }

    internal override void Parse(XmlNode n)
    {
        base.Parse(n);
        XmlAttribute xmlAttribute = n.Attributes[StringTable.DecodeString(11489)];
        if (xmlAttribute != null)
        {
            LinkLabel = xmlAttribute.Value;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(11493)];
        if (xmlAttribute != null)
        {
            LinkComment = xmlAttribute.Value;
        }
    }

    internal override string GetElementName()
    {
        return StringTable.DecodeString(11515);
    }

    internal override XmlElement ToXmlElement(XmlDocument doc, double pr)
    {
        string innerText = StringTable.DecodeString(11461);
        XmlElement xmlElement = doc.CreateElement(StringTable.DecodeString(11308), innerText);
        // Through the override chain, the child parts are appended before any of this class's
        // attributes are set.
        WriteContent(xmlElement, doc, pr);
        return xmlElement;
    }

    internal override void WriteContent(XmlElement n, XmlDocument doc, double p)
    {
        base.WriteContent(n, doc, p);
        if (!string.IsNullOrEmpty(LinkLabel))
        {
            n.SetAttribute(StringTable.DecodeString(11317), LinkLabel);
        }
        if (p < 1.0)
        {
            // Below 1.0 the cardinality is expressed only as two flags: Required passes (true,
            // true), Prohibited passes (false, false), and any other member passes (false, true).
            SetOccurrence(n, LinkCardinality == ConditionalCardinality.Required, LinkCardinality != ConditionalCardinality.Prohibited);
        }
        else if (LinkCardinality != 0)
        {
            // From 1.0 the member name is written, unless LinkCardinality holds the enum's zero
            // value.
            n.SetAttribute(StringTable.DecodeString(11324), LinkCardinality.ToString());
        }
        // A null or empty comment writes no attribute.
        if (!string.IsNullOrEmpty(LinkComment))
        {
            n.SetAttribute(StringTable.DecodeString(11290), LinkComment);
        }
    }
}
