/*
 * Holds a two-level catalogue tree: a region maps titles to its collections, and each collection
 * maps titles to its sections. Parse builds the tree from Region, Collection and Section elements,
 * and ToXml writes the same shape back, so a written region parses into the same titles.
 * CreateMenuItem mirrors the tree as nested menus whose section leaves all call the one handler.
 * The sorted dictionaries make every walk, menu and written element run in title order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using ZenviNia.Catalogue;
using ZenviNia.Structure.Props;

namespace ZenviNia.SectionCatalogue
{
	/// <summary>
	/// A region of the catalogue (a national standard), holding its section collections by title.
	/// </summary>
	public class StructRegCollection : ICatalogueCollection
	{
		public string mStrTitle = "";
		/// <summary>
		/// Keyed by each collection's own title, so getCollection finds a collection only under the
		/// title it had when it was added.
		/// </summary>
		public SortedDictionary<string, StructPropCollection> profileList = new SortedDictionary<string, StructPropCollection>();

		public string getName() { return mStrTitle; }
		public StructPropCollection getCollection(string title)
		{
			StructPropCollection collection = null;
			// The guard keeps a null title away from the sorted dictionary, which throws on a null
			// key; a null or empty title, like an unknown one, gives null.
			if (!string.IsNullOrEmpty(title))
				profileList.TryGetValue(title, out collection);
			return collection;
		}
		/// <summary>
		/// A menu item of the region, holding one item for each collection.
		/// </summary>
		public System.Windows.Forms.ToolStripMenuItem CreateMenuItem(EventHandler handler)
		{
			System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(mStrTitle);
			foreach (StructPropCollection collection in profileList.Values)
				item.DropDownItems.Add(collection.CreateMenuItem(handler));
			return item;
		}
		internal static StructRegCollection Parse(XmlElement element)
		{
			StructRegCollection region = new StructRegCollection() { mStrTitle = element.GetAttribute("Title") };
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				// Text nodes, comments and elements of any other name are skipped.
				if (child != null && child.Name == "Collection")
				{
					StructPropCollection collection = StructPropCollection.Parse(child);
					// The indexer, unlike Add, lets a later collection with the same title replace
					// an earlier one instead of throwing.
					region.profileList[collection.mStrTitle] = collection;
				}
			}
			return region;
		}
		internal XmlElement ToXml(XmlDocument doc)
		{
			XmlElement element = doc.CreateElement("Region");
			element.SetAttribute("Title", mStrTitle);
			foreach (StructPropCollection collection in profileList.Values)
				element.AppendChild(collection.ToXml(doc));
			return element;
		}
	}
	/// <summary>
	/// A collection of sections of one kind (for example one series of I sections), by title.
	/// </summary>
	public class StructPropCollection : ICatalogueCollection
	{
		public string mStrTitle = "";
		public SortedDictionary<string, StructBaseProperties> mSectLib = new SortedDictionary<string, StructBaseProperties>();

		public string getName() { return mStrTitle; }
		public StructBaseProperties getSection(string title)
		{
			StructBaseProperties section = null;
			if (!string.IsNullOrEmpty(title))
				mSectLib.TryGetValue(title, out section);
			return section;
		}
		/// <summary>
		/// A menu item of the collection, holding one item for each section; a click on a section
		/// calls the handler.
		/// </summary>
		public System.Windows.Forms.ToolStripMenuItem CreateMenuItem(EventHandler handler)
		{
			System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(mStrTitle);
			foreach (StructBaseProperties section in mSectLib.Values)
				item.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem(section.Title, null, handler));
			return item;
		}
		internal static StructPropCollection Parse(XmlElement element)
		{
			StructPropCollection collection = new StructPropCollection() { mStrTitle = element.GetAttribute("Title") };
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child != null && child.Name == "Section")
				{
					StructBaseProperties section = StructBaseProperties.Parse(child);
					// As with collections, a later section with a repeated title replaces the
					// earlier one.
					collection.mSectLib[section.Title] = section;
				}
			}
			return collection;
		}
		internal XmlElement ToXml(XmlDocument doc)
		{
			XmlElement element = doc.CreateElement("Collection");
			element.SetAttribute("Title", mStrTitle);
			foreach (StructBaseProperties section in mSectLib.Values)
				element.AppendChild(section.ToXml(doc));
			return element;
		}
	}
}
