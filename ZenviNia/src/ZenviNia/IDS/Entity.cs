/*
 * Entity and attribute facets of IDS read from XML and written back. Parsing matches child element
 * names ignoring case and hands each value to SchemaElement.Parse. Writing builds the facet
 * element in a namespace, and each value writes its own simpleValue inside a named child. Entity
 * builds on SchemaContext: it parses the name first, then the predefined type, and writes the
 * predefined type after the name.
 */
using System;
using System.Xml;

namespace ZenviNia.IDS
{
	/// <summary>
	/// The IFC class a facet refers to, by its name.
	/// </summary>
	internal class SchemaContext
	{
		private SchemaElement mName;
		internal SchemaElement Name { get { return mName; } set { mName = value; } }
		internal SchemaContext() { }
		internal SchemaContext(SchemaElement name) { mName = name; }
		/// <summary>
		/// When several name children appear, the last one wins. With none, Name stays null and
		/// only an empty entity element is written.
		/// </summary>
		internal virtual void Parse(XmlNode n)
		{
			foreach (XmlNode childNode in n.ChildNodes)
			{
				if (string.Compare(childNode.LocalName, "name", true) == 0)
					Name = SchemaElement.Parse(childNode);
			}
		}
		internal virtual XmlElement ToXmlElement(XmlDocument doc, string xmlNamespace)
		{
			// The element is always named entity, so Entity's override only appends to it.
			XmlElement element = doc.CreateElement("entity", xmlNamespace);
			if (Name != null)
			{
				XmlElement name = doc.CreateElement("name", xmlNamespace);
				element.AppendChild(name);
				Name.WriteValue(name, doc);
			}
			return element;
		}
	}

	/// <summary>
	/// The entity facet: an IFC class name (upper case, as IDS writes it) and an optional
	/// predefined type.
	/// </summary>
	internal class Entity : SchemaContext
	{
		private SchemaElement mPredefinedType;
		internal SchemaElement PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal Entity() { }
		internal Entity(SchemaElement name) : base(name) { }
		internal static Entity FromXmlNode(XmlNode n)
		{
			Entity entity = new Entity();
			entity.Parse(n);
			return entity;
		}
		/// <summary>
		/// The children are walked twice, once for the name and once for predefinedType, so their
		/// order in the XML does not matter.
		/// </summary>
		internal override void Parse(XmlNode n)
		{
			base.Parse(n);
			foreach (XmlNode childNode in n.ChildNodes)
			{
				if (string.Compare(childNode.LocalName, "predefinedType", true) == 0)
					PredefinedType = SchemaElement.Parse(childNode);
			}
		}
		/// <summary>
		/// The output is always name, then predefinedType, whatever order they were read in.
		/// </summary>
		internal override XmlElement ToXmlElement(XmlDocument doc, string xmlNamespace)
		{
			XmlElement element = base.ToXmlElement(doc, xmlNamespace);
			if (PredefinedType != null)
			{
				XmlElement predefinedType = doc.CreateElement("predefinedType", xmlNamespace);
				element.AppendChild(predefinedType);
				PredefinedType.WriteValue(predefinedType, doc);
			}
			return element;
		}
	}

	/// <summary>
	/// The attribute facet: an attribute name and an optional value.
	/// </summary>
	internal class Attribute : BaseclassIDS, Facet
	{
		private SchemaElement mName, mValue;
		internal SchemaElement Name { get { return mName; } set { mName = value; } }
		internal SchemaElement Value { get { return mValue; } set { mValue = value; } }
		internal Attribute() { }
		/// <summary>
		/// Children other than name and value are ignored; a missing one stays null.
		/// </summary>
		internal static Attribute Parse(XmlNode n)
		{
			Attribute attribute = new Attribute();
			foreach (XmlNode childNode in n.ChildNodes)
			{
				if (string.Compare(childNode.LocalName, "name", true) == 0)
					attribute.Name = SchemaElement.Parse(childNode);
				else if (string.Compare(childNode.LocalName, "value", true) == 0)
					attribute.Value = SchemaElement.Parse(childNode);
			}
			return attribute;
		}
		internal override string GetElementName() { return "attribute"; }
		/// <summary>
		/// The version is not used here. Null parts are left out, and the name always precedes the
		/// value.
		/// </summary>
		internal override XmlElement ToXmlElement(XmlDocument doc, double version)
		{
			XmlElement element = doc.CreateElement(GetElementName(), IdsNamespace);
			if (Name != null)
			{
				XmlElement name = doc.CreateElement("name", IdsNamespace);
				element.AppendChild(name);
				Name.WriteValue(name, doc);
			}
			if (Value != null)
			{
				XmlElement value = doc.CreateElement("value", IdsNamespace);
				element.AppendChild(value);
				Value.WriteValue(value, doc);
			}
			return element;
		}
	}
}
