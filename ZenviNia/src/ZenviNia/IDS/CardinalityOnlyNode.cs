/*
 * Reads and writes one XML element that carries a cardinality and an optional value, on top of
 * what XmlNodeBase handles. Parse lets the base read first and then takes both attributes if
 * present. ToXmlElement builds the element and delegates to WriteContent, which writes the
 * cardinality in one of two forms depending on p.
 */
using ZenviNia.IDS;
using System.Xml;
using System;

namespace ZenviNia.IDS;

internal class CardinalityOnlyNode : XmlNodeBase, Facet
{
    private ConditionalCardinality mCardinality;

    private string mValue;

    internal ConditionalCardinality Cardinality
    {
        get
        {
            return mCardinality;
        }
        set
        {
            mCardinality = value;
        }
    }

    internal string Value
    {
        get
        {
            return mValue;
        }
        set
        {
            mValue = value;
        }
    }

    public CardinalityOnlyNode() : base()
    {
    }

    internal override void Parse(XmlNode n)
    {
        base.Parse(n);
        XmlAttribute xmlAttribute = n.Attributes[StringTable.DecodeString(12047)];
        if (xmlAttribute != null)
        {
            // A present attribute that fails to parse leaves Cardinality unchanged. Matching
            // ignores case, so "required" and "REQUIRED" give the same member.
            if (Enum.TryParse<ConditionalCardinality>(xmlAttribute.Value, ignoreCase: true, out var result))
            {
                Cardinality = result;
            }
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(12059)];
        if (xmlAttribute != null)
        {
            Value = xmlAttribute.Value;
        }
    }

    internal override string GetElementName()
    {
        return StringTable.DecodeString(12132);
    }

    internal override XmlElement ToXmlElement(XmlDocument n, double p)
    {
        string innerText = StringTable.DecodeString(12141);
        // The second CreateElement argument is the namespace URI, so innerText holds the namespace
        // rather than any element text.
        XmlElement xmlElement = n.CreateElement(StringTable.DecodeString(12116), innerText);
        WriteContent(xmlElement, n, p);
        return xmlElement;
    }

    internal override void WriteContent(XmlElement n, XmlDocument doc, double p)
    {
        base.WriteContent(n, doc, p);
        // Below 1.0 the cardinality becomes two flags: Required gives (true, true), Prohibited
        // gives (false, false) and any other member gives (false, true). From 1.0 the member name
        // is written, except for the enum's zero value, which is omitted.
        if (p < 1.0)
        {
            SetOccurrence(n, Cardinality == ConditionalCardinality.Required, Cardinality != ConditionalCardinality.Prohibited);
        }
        else if (Cardinality != 0)
        {
            n.SetAttribute(StringTable.DecodeString(12125), Cardinality.ToString());
        }
        // Null and empty values are both left out, so an empty Value does not come back as empty
        // after a write and reparse; it stays null.
        if (!string.IsNullOrEmpty(Value))
        {
            n.SetAttribute(StringTable.DecodeString(10409), Value);
        }
    }
}
