/*
 * Models one IDS specification: an applicability, a facet list, a name and four string settings.
 * Parse takes the name and applicability from child elements and the rest from attributes.
 * ToXmlElement writes the applicability first, then the facets under one wrapper element, then the
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenviNia.IDS;

namespace ZenviNia.IDS;

internal class Specification : BaseclassIDS
{ 
	internal Applicability Applicability
	{
		get { return mApplicability; }
		set { mApplicability = value;}
	}
	internal List<Facet> Facets
	{
		get { return mFacets; }
	}
	internal String Name
	{
		get { return mName; }
		set { mName = value;}
	}
	internal String IfcVersion
	{
		get { return mIfcVersion; }
		set { mIfcVersion = value;}
	}
	internal String Instructions
	{
		get { return mInstructions; }
		set { mInstructions = value;}
	}
	internal String Cardinality
	{
		get { return mCardinality; }
		set { mCardinality = value;}
	}
	internal String Units
	{
		get { return mUnits; }
		set { mUnits = value;}
	}
	private Applicability mApplicability;
	private readonly List<Facet> mFacets = new List<Facet>();
	/// <summary>
	/// The version default here is what Parse starts from; the public constructors replace it with
	/// a different decoded string.
	/// </summary>
	private String mName = "", mIfcVersion = StringTable.DecodeString(12907), mInstructions = "", mCardinality = "", mUnits = "";
	
	private Specification() { }
	internal Specification(Applicability applicability, String name)
	{
		mIfcVersion = StringTable.DecodeString(13236);
		Applicability = applicability; Name = name;
	}
	internal Specification(Applicability applicability, String name, params Facet[] facets) : this(applicability, name)
	{
		Facets.AddRange(facets);
	}
	internal static Specification Parse(XmlNode n)
	{
		Specification specification = new Specification();
		// Only two child names are matched, case ignored; every other child is skipped.
		foreach (XmlNode childNode in n.ChildNodes)
		{
			string name = childNode.Name;
			if (string.Compare(name, StringTable.DecodeString(13265), true) == 0)
				specification.Name = childNode.InnerText;
			else if (string.Compare(name, StringTable.DecodeString(11096), true) == 0)
				specification.Applicability = Applicability.Parse(childNode);
		}
		// Attributes are read after the children, so when both give a name the attribute wins.
		XmlAttribute attribute = n.Attributes[StringTable.DecodeString(9386)];
		if (attribute != null)
			specification.Name = attribute.Value;
		attribute = n.Attributes[StringTable.DecodeString(9391)];
		if (attribute != null)
			specification.IfcVersion = attribute.Value;
		attribute = n.Attributes[StringTable.DecodeString(9399)];
		if (attribute != null)
			specification.Instructions = attribute.Value;
		attribute = n.Attributes[StringTable.DecodeString(9355)];
		if (attribute != null)
			specification.Cardinality = attribute.Value;
		attribute = n.Attributes[StringTable.DecodeString(9261)];
		if (attribute != null)
			specification.Units = attribute.Value;
		return specification;
	}
	internal override string GetElementName()
	{
		return StringTable.DecodeString(9231);
	}
	/// <summary>
	/// scale is forwarded unchanged to the applicability and to each facet's ToXmlElement.
	/// </summary>
	internal override XmlElement ToXmlElement(XmlDocument doc, double scale)
	{
		string xmlNamespace = StringTable.DecodeString(9328);
		XmlElement c = doc.CreateElement(StringTable.DecodeString(9305), xmlNamespace);
		// Applicability must not be null here, since its ToXmlElement is called without a check.
		XmlElement r = Applicability.ToXmlElement(doc, scale);
		c.AppendChild(r);
		// The facet wrapper element is left out entirely when there are no facets.
		if (Facets.Count > 0)
		{
			XmlElement c2 = doc.CreateElement(StringTable.DecodeString(52411), xmlNamespace);
			c.AppendChild(c2);
			// OfType skips any facet that is not a BaseclassIDS.
			foreach (BaseclassIDS facet in Facets.OfType<BaseclassIDS>())
			{
				XmlElement c3 = facet.ToXmlElement(doc, scale);
				c2.AppendChild(c3);
			}
		}
		// Name and IfcVersion are always written; the other three attributes are written only when
		// non-empty.
		c.SetAttribute(StringTable.DecodeString(52271), Name);
		c.SetAttribute(StringTable.DecodeString(52224), IfcVersion);
		if (!string.IsNullOrEmpty(Instructions))
			c.SetAttribute(StringTable.DecodeString(52239), Instructions);
		if (!string.IsNullOrEmpty(Cardinality))
			c.SetAttribute(StringTable.DecodeString(52250), Cardinality);
		if (!string.IsNullOrEmpty(Units))
			c.SetAttribute(StringTable.DecodeString(52326), Units);
		return c;
	}
}
