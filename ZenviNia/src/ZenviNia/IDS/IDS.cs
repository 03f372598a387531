using System;
using System.Collections.Generic;
using System.Xml;

namespace ZenviNia.IDS
{
	/// <summary>
	/// The information block of an IDS document.
	/// </summary>
	internal class IDSInformation
	{
		private string mTitle = "", mCopyright = "", mVersion = "", mDescription = "", mAuthor = "", mPurpose = "", mMilestone = "";
		private DateTime mDate = DateTime.MinValue;
		internal string Title { get { return mTitle; } set { mTitle = value; } }
		internal string Copyright { get { return mCopyright; } set { mCopyright = value; } }
		internal string Version { get { return mVersion; } set { mVersion = value; } }
		internal string Description { get { return mDescription; } set { mDescription = value; } }
		internal string Author { get { return mAuthor; } set { mAuthor = value; } }
		internal DateTime Date { get { return mDate; } set { mDate = value; } }
		internal string Purpose { get { return mPurpose; } set { mPurpose = value; } }
		internal string Milestone { get { return mMilestone; } set { mMilestone = value; } }
		internal IDSInformation() { }
		internal static IDSInformation Parse(XmlNode n)
		{
			IDSInformation info = new IDSInformation();
			foreach (XmlNode childNode in n.ChildNodes)
			{
				string name = childNode.LocalName;
				if (name == "title")
					info.Title = childNode.InnerText;
				else if (name == "copyright")
					info.Copyright = childNode.InnerText;
				else if (name == "version")
					info.Version = childNode.InnerText;
				else if (name == "description")
					info.Description = childNode.InnerText;
				else if (name == "author")
					info.Author = childNode.InnerText;
				else if (name == "date")
					info.Date = XmlConvert.ToDateTime(childNode.InnerText, XmlDateTimeSerializationMode.Unspecified);
				else if (name == "purpose")
					info.Purpose = childNode.InnerText;
				else if (name == "milestone")
					info.Milestone = childNode.InnerText;
			}
			return info;
		}
		/// <summary>
		/// Empty values are left out; the elements follow the order of the IDS schema.
		/// </summary>
		internal XmlElement ToXmlElement(XmlDocument doc)
		{
			XmlElement element = doc.CreateElement("info", BaseclassIDS.IdsNamespace);
			append(doc, element, "title", Title);
			append(doc, element, "copyright", Copyright);
			append(doc, element, "version", Version);
			append(doc, element, "description", Description);
			append(doc, element, "author", Author);
			if (Date > DateTime.MinValue)
				append(doc, element, "date", Date.ToString("yyyy-MM-dd"));
			append(doc, element, "purpose", Purpose);
			append(doc, element, "milestone", Milestone);
			return element;
		}
		private static void append(XmlDocument doc, XmlElement element, string name, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			XmlElement child = doc.CreateElement(name, BaseclassIDS.IdsNamespace);
			child.InnerText = value;
			element.AppendChild(child);
		}
	}

	/// <summary>
	/// An IDS document: its information and its specifications, saved as IDS 1.0 XML.
	/// </summary>
	internal class IDS
	{
		private IDSInformation mInformation;
		private readonly List<Specification> mSpecifications = new List<Specification>();
		internal IDSInformation Information { get { return mInformation; } }
		internal List<Specification> Specifications { get { return mSpecifications; } }
		internal IDS(IDSInformation information, List<Specification> specifications)
		{
			mInformation = information;
			mSpecifications.AddRange(specifications);
		}
		internal static IDS Parse(XmlDocument doc)
		{
			IDSInformation info = new IDSInformation();
			List<Specification> specifications = new List<Specification>();
			foreach (XmlNode n in doc.DocumentElement.ChildNodes)
			{
				if (n.LocalName == "info")
					info = IDSInformation.Parse(n);
				else if (n.LocalName == "specifications")
				{
					foreach (XmlNode childNode in n.ChildNodes)
					{
						if (childNode.LocalName == "specification")
							specifications.Add(Specification.Parse(childNode));
					}
				}
			}
			return new IDS(info, specifications);
		}
		internal void Save(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
			XmlElement root = doc.CreateElement("ids", BaseclassIDS.IdsNamespace);
			doc.AppendChild(root);
			root.AppendChild(mInformation.ToXmlElement(doc));
			XmlElement specifications = doc.CreateElement("specifications", BaseclassIDS.IdsNamespace);
			root.AppendChild(specifications);
			foreach (Specification specification in mSpecifications)
				specifications.AppendChild(specification.ToXmlElement(doc, 1.0));
			doc.Save(path);
		}
	}
}
