using System;
using System.Collections.Generic;
using System.Xml;

namespace ZenviNia.IDS
{
	/// <summary>
	/// Which objects a specification applies to: an entity and attributes, with the number of
	/// such objects the model may hold (Maximum int.MaxValue means unbounded).
	/// </summary>
	internal class Applicability : BaseclassIDS
	{
		private Entity mEntity;
		private readonly List<Attribute> mAttributes = new List<Attribute>();
		private int mMinimum = 0, mMaximum = int.MaxValue;
		internal Entity Entity { get { return mEntity; } set { mEntity = value; } }
		internal List<Attribute> Attributes { get { return mAttributes; } }
		internal int Minimum { get { return mMinimum; } set { mMinimum = value; } }
		internal int Maximum { get { return mMaximum; } set { mMaximum = value; } }
		internal Applicability() { }
		/// <summary>
		/// Applies to the IFC class of the given type, named in upper case as IDS writes it.
		/// </summary>
		internal Applicability(Type type)
		{
			Entity = new Entity(new ValueString(type.Name.ToUpper()));
		}
		internal static Applicability Parse(XmlNode n)
		{
			Applicability applicability = new Applicability();
			foreach (XmlNode childNode in n.ChildNodes)
			{
				if (string.Compare(childNode.LocalName, "entity", true) == 0)
					applicability.Entity = Entity.FromXmlNode(childNode);
				else if (string.Compare(childNode.LocalName, "attribute", true) == 0)
					applicability.Attributes.Add(Attribute.Parse(childNode));
			}
			int i = 0;
			XmlAttribute attribute = n.Attributes["minOccurs"];
			if (attribute != null && int.TryParse(attribute.Value, out i))
				applicability.Minimum = i;
			attribute = n.Attributes["maxOccurs"];
			if (attribute != null && int.TryParse(attribute.Value, out i))
				applicability.Maximum = i;
			return applicability;
		}
		internal override string GetElementName() { return "applicability"; }
		internal override XmlElement ToXmlElement(XmlDocument doc, double version)
		{
			XmlElement element = doc.CreateElement(GetElementName(), IdsNamespace);
			if (Entity != null)
				element.AppendChild(Entity.ToXmlElement(doc, IdsNamespace));
			foreach (Attribute attribute in Attributes)
				element.AppendChild(attribute.ToXmlElement(doc, version));
			element.SetAttribute("minOccurs", Minimum.ToString());
			element.SetAttribute("maxOccurs", Maximum == int.MaxValue ? "unbounded" : Maximum.ToString());
			return element;
		}
	}
}
