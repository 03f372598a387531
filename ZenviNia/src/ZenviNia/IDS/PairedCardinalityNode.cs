/*
 * Extends ComplexElementNode with a pair label, a cardinality and a comment, kept as attributes
 * next to the base's child parts. Parse runs the base parse first and then reads the three
 * attributes, keeping earlier values for any that are absent or, for the cardinality, unparseable.
 * WriteContent mirrors that order: the base parts come first, then the label, the cardinality in a
 * form chosen by p, and the comment.
 */
using ZenviNia.IDS;
using System.Xml;
using System;

namespace ZenviNia.IDS;

internal class PairedCardinalityNode : ComplexElementNode, Facet
{
    private string mPairLabel;

    private ConditionalCardinality mPairCardinality;

    private string mPairComment;

    internal string PairLabel
    {
        get
        {
            return mPairLabel;
        }
        set
        {
            mPairLabel = value;
        }
    }

    internal ConditionalCardinality PairCardinality
    {
        get
        {
            return mPairCardinality;
        }
        set
        {
            mPairCardinality = value;
        }
    }

    internal string PairComment
    {
        get
        {
            return mPairComment;
        }
        set
        {
            mPairComment = value;
        }
    }

    /// <summary>
    /// Private and parameterless, so instances made outside the class come from the two-part
    /// constructor.
    /// </summary>
    private PairedCardinalityNode()
    {
    }

    internal PairedCardinalityNode(SchemaElement primary, SchemaElement secondary)
        : base(primary, secondary)
    {
    }

    internal override void Parse(XmlNode n)
    {
        base.Parse(n);
        XmlAttribute xmlAttribute = n.Attributes[StringTable.DecodeString(12397)];
        if (xmlAttribute != null)
        {
            PairLabel = xmlAttribute.Value;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(12381)];
        // Matching ignores case. An unknown name leaves PairCardinality at its previous value,
        // while a numeric string is accepted even without a matching member.
        if (xmlAttribute != null && Enum.TryParse<ConditionalCardinality>(xmlAttribute.Value, ignoreCase: true, out var result))
        {
            PairCardinality = result;
        }
        xmlAttribute = n.Attributes[StringTable.DecodeString(12684)];
        if (xmlAttribute != null)
        {
            PairComment = xmlAttribute.Value;
        }
    }

    internal override string GetElementName()
    {
        return StringTable.DecodeString(12650);
    }

    internal override XmlElement ToXmlElement(XmlDocument n, double p)
    {
        string innerText = StringTable.DecodeString(13120);
        XmlElement xmlElement = n.CreateElement(StringTable.DecodeString(11446), innerText);
        WriteContent(xmlElement, n, p);
        return xmlElement;
    }

    internal override void WriteContent(XmlElement n, XmlDocument doc, double p)
    {
        base.WriteContent(n, doc, p);
        // Empty labels are skipped, so an empty PairLabel reads back as null.
        if (!string.IsNullOrEmpty(PairLabel))
        {
            n.SetAttribute(StringTable.DecodeString(11455), PairLabel);
        }
        if (p < 1.0)
        {
            // Worked cases: Required passes (true, true), Prohibited passes (false, false), and
            // any other member passes (false, true).
            SetOccurrence(n, PairCardinality == ConditionalCardinality.Required, PairCardinality != ConditionalCardinality.Prohibited);
        }
        else if (PairCardinality != 0)
        {
            // From 1.0 the member name is written as text; the enum's zero value writes nothing.
            n.SetAttribute(StringTable.DecodeString(11400), PairCardinality.ToString());
        }
        // A comment is written only when non-empty, after the cardinality.
        if (!string.IsNullOrEmpty(PairComment))
        {
            n.SetAttribute(StringTable.DecodeString(11412), PairComment);
        }
    }
}
