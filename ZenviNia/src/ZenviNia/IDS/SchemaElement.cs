using System;
using System.Xml;

namespace ZenviNia.IDS
{
	/// <summary>
	/// A value of an IDS facet (idsValue).
	/// </summary>
	internal abstract class SchemaElement
	{
		/// <summary>
		/// A simple value is read as its text; any other content (a restriction) is kept as the
		/// element's inner text.
		/// </summary>
		internal static SchemaElement Parse(XmlNode n)
		{
			foreach (XmlNode childNode in n.ChildNodes)
			{
				if (string.Compare(childNode.LocalName, "simpleValue", true) == 0)
					return new ValueString(childNode.InnerText);
			}
			return new ValueString(n.InnerText);
		}
		/// <summary>
		/// Writes the value into the given element.
		/// </summary>
		internal abstract void WriteValue(XmlElement element, XmlDocument doc);
	}

	/// <summary>
	/// A simple value.
	/// </summary>
	internal class ValueString : SchemaElement
	{
		private string mValue = "";
		internal string Value { get { return mValue; } set { mValue = value; } }
		internal ValueString(string value) { mValue = value; }
		internal override void WriteValue(XmlElement element, XmlDocument doc)
		{
			XmlElement simpleValue = doc.CreateElement("simpleValue", element.NamespaceURI);
			simpleValue.InnerText = Value;
			element.AppendChild(simpleValue);
		}
	}
}
