/*
 * Adds a cardinality and a reference value, both as attributes, to what ContextualXmlNodeBase
 * reads and writes for its SchemaContext. Parse lets the base read first and then takes the two
 * attributes if they are present and valid. WriteContent writes the base content, then the
 * cardinality in a form chosen by p, then the value if it is non-empty.
 */
using ZenviNia.IDS;
using System.Xml;
using System;

namespace ZenviNia.IDS;

internal class ReferenceCardinalityNode : ContextualXmlNodeBase, Facet
{
    private ConditionalCardinality mReferenceCardinality;

    private string mReferenceValue;

    internal ConditionalCardinality ReferenceCardinality
    {
        get
        {
            return mReferenceCardinality;
        }
        set
        {
            mReferenceCardinality = value;
        }
    }

    internal string ReferenceValue
    {
        get
        {
            return mReferenceValue;
        }
        set
        {
            mReferenceValue = value;
        }
    }

    /// <summary>
    /// Code outside the class must supply a SchemaContext through the other constructor.
    /// </summary>
    private ReferenceCardinalityNode()
    {
    }

    internal ReferenceCardinalityNode(SchemaContext context)
        : base(context)
    {
    }

    internal override void Parse(XmlNode n)
    {
        base.Parse(n);
        XmlAttribute xmlAttribute = n.Attributes[StringTable.DecodeString(12457)];
        // An absent or unparseable attribute keeps the current ReferenceCardinality; matching
        // ignores case.
        if (xmlAttribute != null && Enum.TryParse<ConditionalCardinality>(xmlAttribute.Value, ignoreCase: true, out var result))
        {
            ReferenceCardinality = result;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(12444)];
        if (xmlAttribute != null)
        {
            ReferenceValue = xmlAttribute.Value;
        }
    }

    internal override string GetElementName()
    {
        return StringTable.DecodeString(12534);
    }

    internal override XmlElement ToXmlElement(XmlDocument n, double p)
    {
        string innerText = StringTable.DecodeString(12486);
        XmlElement xmlElement = n.CreateElement(StringTable.DecodeString(12329), innerText);
        WriteContent(xmlElement, n, p);
        return xmlElement;
    }

    internal override void WriteContent(XmlElement n, XmlDocument doc, double p)
    {
        base.WriteContent(n, doc, p);
        // Below 1.0 only the two flags are written: Required passes (true, true), Prohibited
        // passes (false, false), and any other member passes (false, true). From 1.0 the member
        // name is written instead.
        if (p < 1.0)
        {
            SetOccurrence(n, ReferenceCardinality == ConditionalCardinality.Required, ReferenceCardinality != ConditionalCardinality.Prohibited);
        }
        else if (ReferenceCardinality != 0)
        {
            n.SetAttribute(StringTable.DecodeString(12345), ReferenceCardinality.ToString());
        }
        // Null and empty values are both omitted.
        if (!string.IsNullOrEmpty(ReferenceValue))
        {
            n.SetAttribute(StringTable.DecodeString(12293), ReferenceValue);
        }
    }
}
