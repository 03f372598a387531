/*
 * Adds a section title, a cardinality and a note, stored as attributes, to what XmlNodeBase reads
 * and writes. Parse lets the base read first and then takes each attribute if present, ignoring a
 * cardinality that does not parse. WriteContent writes the base content first, then the title, the
 * cardinality in a form chosen by p, and the note. ToXmlElement creates the element in its
 * namespace before handing it to WriteContent.
 */
using ZenviNia.IDS;
using System.Xml;
using System;

namespace ZenviNia.IDS;

internal class TitledCardinalityNode : XmlNodeBase, Facet
{
    private string mSectionTitle;

    private ConditionalCardinality mSectionCardinality;

    private string mSectionNote;

    internal string SectionTitle
    {
        get
        {
            return mSectionTitle;
        }
        set
        {
            mSectionTitle = value;
        }
    }

    internal ConditionalCardinality SectionCardinality
    {
        get
        {
            return mSectionCardinality;
        }
        set
        {
            mSectionCardinality = value;
        }
    }

    internal string SectionNote
    {
        get
        {
            return mSectionNote;
        }
        set
        {
            mSectionNote = value;
        }
    }

    public TitledCardinalityNode() : base()
    {
    }

    internal override void Parse(XmlNode n)
    {
        base.Parse(n);
        XmlAttribute xmlAttribute = n.Attributes[StringTable.DecodeString(14309)];
        if (xmlAttribute != null)
        {
            SectionTitle = xmlAttribute.Value;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(14331)];
        // Matching ignores case. A failed parse leaves SectionCardinality as it was, and a numeric
        // string yields that number even if no member has it.
        if (xmlAttribute != null && Enum.TryParse<ConditionalCardinality>(xmlAttribute.Value, ignoreCase: true, out var result))
        {
            SectionCardinality = result;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(14279)];
        if (xmlAttribute != null)
        {
            SectionNote = xmlAttribute.Value;
        }
    }

    internal override string GetElementName()
    {
        return StringTable.DecodeString(14297);
    }

    internal override XmlElement ToXmlElement(XmlDocument n, double p)
    {
        string innerText = StringTable.DecodeString(14118);
        XmlElement xmlElement = n.CreateElement(StringTable.DecodeString(14102), innerText);
        WriteContent(xmlElement, n, p);
        return xmlElement;
    }

    internal override void WriteContent(XmlElement n, XmlDocument doc, double p)
    {
        base.WriteContent(n, doc, p);
        // An empty title writes no attribute, so it reads back as null.
        if (!string.IsNullOrEmpty(SectionTitle))
        {
            n.SetAttribute(StringTable.DecodeString(14180), SectionTitle);
        }
        // Worked cases below 1.0: Required passes (true, true), Prohibited passes (false, false),
        // and any other member passes (false, true).
        if (p < 1.0)
        {
            SetOccurrence(n, SectionCardinality == ConditionalCardinality.Required, SectionCardinality != ConditionalCardinality.Prohibited);
        }
        else if (SectionCardinality != 0)
        {
            // From 1.0 the member name is written, except for the enum's zero value, which is left
            // out and so reads back as the default.
            n.SetAttribute(StringTable.DecodeString(14193), SectionCardinality.ToString());
        }
        if (!string.IsNullOrEmpty(SectionNote))
        {
            // The note follows the cardinality and is skipped when null or empty.
            n.SetAttribute(StringTable.DecodeString(14205), SectionNote);
        }
    }
}
