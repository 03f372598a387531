using System;
using System.Xml;

namespace ZenviNia.IDS
{
	/// <summary>
	/// Marks a requirement of a specification (an entity, attribute, property, classification,
	/// material or part-of facet).
	/// </summary>
	internal interface Facet { }

	/// <summary>
	/// How a facet of the requirements applies. Required is the default and is not written.
	/// </summary>
	internal enum ConditionalCardinality { Required, Optional, Prohibited }

	/// <summary>
	/// Base of every element of an IDS document (buildingSMART Information Delivery Specification).
	/// </summary>
	internal abstract class BaseclassIDS
	{
		internal const string IdsNamespace = "http://standards.buildingsmart.org/IDS";
		internal abstract string GetElementName();
		internal abstract XmlElement ToXmlElement(XmlDocument doc, double version);
		/// <summary>
		/// Before IDS 1.0 the cardinality is stated as occurrence bounds: required gives minOccurs 1,
		/// a facet that is not allowed gives maxOccurs 0.
		/// </summary>
		protected void SetOccurrence(XmlElement element, bool required, bool allowed)
		{
			element.SetAttribute("minOccurs", required ? "1" : "0");
			element.SetAttribute("maxOccurs", allowed ? "unbounded" : "0");
		}
	}

	/// <summary>
	/// Base of a facet that reads and writes its content into an element made by the subclass.
	/// </summary>
	internal abstract class XmlNodeBase : BaseclassIDS
	{
		protected XmlNodeBase() { }
		internal virtual void Parse(XmlNode n) { }
		internal virtual void WriteContent(XmlElement n, XmlDocument doc, double version) { }
	}

	/// <summary>
	/// A facet with one value, written as its value child element.
	/// </summary>
	internal abstract class LinkedXmlNodeBase : XmlNodeBase
	{
		private SchemaElement mElement;
		internal SchemaElement Element { get { return mElement; } set { mElement = value; } }
		protected LinkedXmlNodeBase() { }
		protected LinkedXmlNodeBase(SchemaElement element) { mElement = element; }
		internal override void Parse(XmlNode n)
		{
			base.Parse(n);
			foreach (XmlNode childNode in n.ChildNodes)
			{
				if (string.Compare(childNode.LocalName, "value", true) == 0)
					Element = SchemaElement.Parse(childNode);
			}
		}
		internal override void WriteContent(XmlElement n, XmlDocument doc, double version)
		{
			base.WriteContent(n, doc, version);
			if (Element != null)
			{
				XmlElement value = doc.CreateElement("value", n.NamespaceURI);
				n.AppendChild(value);
				Element.WriteValue(value, doc);
			}
		}
	}

	/// <summary>
	/// A facet bound to an entity it relates to (the part-of facet), written as its entity child.
	/// </summary>
	internal abstract class ContextualXmlNodeBase : XmlNodeBase
	{
		private SchemaContext mContext;
		internal SchemaContext Context { get { return mContext; } set { mContext = value; } }
		protected ContextualXmlNodeBase() { }
		protected ContextualXmlNodeBase(SchemaContext context) { mContext = context; }
		internal override void Parse(XmlNode n)
		{
			base.Parse(n);
			foreach (XmlNode childNode in n.ChildNodes)
			{
				if (string.Compare(childNode.LocalName, "entity", true) == 0)
					Context = Entity.FromXmlNode(childNode);
			}
		}
		internal override void WriteContent(XmlElement n, XmlDocument doc, double version)
		{
			base.WriteContent(n, doc, version);
			if (Context != null)
				n.AppendChild(Context.ToXmlElement(doc, n.NamespaceURI));
		}
	}
}
