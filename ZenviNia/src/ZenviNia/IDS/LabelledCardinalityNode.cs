/*
 * Adds a label, a cardinality and a comment, all stored as attributes, to what LinkedXmlNodeBase
 * reads and writes. Parse lets the base read first and then takes each attribute if it is present.
 * WriteContent lets the base write first and then adds the three attributes, omitting empty
 * strings. ToXmlElement creates the element in its namespace and hands it to WriteContent.
 */
using ZenviNia.IDS;
using System.Xml;
using System;

namespace ZenviNia.IDS;

internal class LabelledCardinalityNode : LinkedXmlNodeBase, Facet
{
    private string mEntryLabel;

    private ConditionalCardinality mEntryCardinality;

    private string mEntryComment;

    internal string EntryLabel
    {
        get
        {
            return mEntryLabel;
        }
        set
        {
            mEntryLabel = value;
        }
    }

    internal ConditionalCardinality EntryCardinality
    {
        get
        {
            return mEntryCardinality;
        }
        set
        {
            mEntryCardinality = value;
        }
    }

    internal string EntryComment
    {
        get
        {
            return mEntryComment;
        }
        set
        {
            mEntryComment = value;
        }
    }

    /// <summary>
    /// Being private, this constructor leaves code outside the class to build instances only
    /// through the constructor that takes a SchemaElement.
    /// </summary>
    private LabelledCardinalityNode()
    {
    }

    internal LabelledCardinalityNode(SchemaElement element)
        : base(element)
    {
    }

    internal override void Parse(XmlNode n)
    {
        base.Parse(n);
        XmlAttribute xmlAttribute = n.Attributes[StringTable.DecodeString(13601)];
        if (xmlAttribute != null)
        {
            EntryLabel = xmlAttribute.Value;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(13690)];
        // An unparseable value is ignored and the previous EntryCardinality is kept. Enum.TryParse
        // also accepts numeric strings, so a number yields that numeric value even if no member
        // has it.
        if (xmlAttribute != null && Enum.TryParse<ConditionalCardinality>(xmlAttribute.Value, ignoreCase: true, out var result))
        {
            EntryCardinality = result;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(14041)];
        if (xmlAttribute != null)
        {
            EntryComment = xmlAttribute.Value;
        }
    }

    internal override string GetElementName()
    {
        return StringTable.DecodeString(13866);
    }

    internal override XmlElement ToXmlElement(XmlDocument n, double p)
    {
        string innerText = StringTable.DecodeString(13877);
        XmlElement xmlElement = n.CreateElement(StringTable.DecodeString(14258), innerText);
        WriteContent(xmlElement, n, p);
        return xmlElement;
    }

    internal override void WriteContent(XmlElement n, XmlDocument doc, double p)
    {
        base.WriteContent(n, doc, p);
        if (!string.IsNullOrEmpty(EntryLabel))
        {
            n.SetAttribute(StringTable.DecodeString(14269), EntryLabel);
        }
        // Versions before 1.0 have no cardinality attribute. Required and Prohibited are expressed
        // through the two flags passed to SetOccurrence.
        if (p < 1.0)
        {
            // Worked cases: Required passes (true, true), Prohibited passes (false, false), and
            // any other member passes (false, true).
            SetOccurrence(n, EntryCardinality == ConditionalCardinality.Required, EntryCardinality != ConditionalCardinality.Prohibited);
        }
        else if (EntryCardinality != 0)
        {
            // From 1.0 the member name is written as text. The enum's zero value, which is also
            // the default when nothing was parsed, is left out and reads back as that same
            // default.
            n.SetAttribute(StringTable.DecodeString(14209), EntryCardinality.ToString());
        }
        if (!string.IsNullOrEmpty(EntryComment))
        {
            n.SetAttribute(StringTable.DecodeString(14221), EntryComment);
        }
    }
}
