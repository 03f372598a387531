using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using ZenviNia.Structure.Props;

namespace ZenviNia.SectionCatalogue
{
	/// <summary>
	/// The section catalogue: regions, each holding collections of sections. It is read from the
	/// region files (one XML file for each region) in the Catalogue folder beside this assembly,
	/// the same files that ExportToFolder writes.
	/// </summary>
	public partial class StructCatalogueCollection
	{
		internal static string CatalogueFolder { get { return Path.Combine(Path.GetDirectoryName(typeof(StructCatalogueCollection).Assembly.Location), "Catalogue"); } }

		private void fillCatalogueCollection()
		{
			SortedDictionary<string, StructRegCollection> result = new SortedDictionary<string, StructRegCollection>();
			string folder = CatalogueFolder;
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "*.xml"))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(file);
					if (doc.DocumentElement == null || doc.DocumentElement.Name != "Region")
						continue;
					StructRegCollection region = StructRegCollection.Parse(doc.DocumentElement);
					result[region.mStrTitle] = region;
				}
			}
			regions = result;
		}
		public StructRegCollection getCatalogue(string title)
		{
			StructRegCollection region = null;
			if (!string.IsNullOrEmpty(title))
				mRegions.TryGetValue(title, out region);
			return region;
		}
		/// <summary>
		/// The first section of the given title, searching the regions and their collections in
		/// order.
		/// </summary>
		public StructBaseProperties getSection(string title)
		{
			foreach (StructRegCollection region in mRegions.Values)
			{
				foreach (StructPropCollection collection in region.profileList.Values)
				{
					StructBaseProperties section = collection.getSection(title);
					if (section != null)
						return section;
				}
			}
			return null;
		}
		/// <summary>
		/// A section for a specification as written in a model, where case and spaces may differ
		/// from the catalogue title (for example "tub 48.3x3.2" for "TUB 48.3X3.2").
		/// </summary>
		internal StructBaseProperties tryFindProfile(string specification)
		{
			StructBaseProperties section = getSection(specification);
			if (section != null)
				return section;
			string key = new string(specification.Where(c => !char.IsWhiteSpace(c)).ToArray());
			foreach (StructRegCollection region in mRegions.Values)
			{
				foreach (StructPropCollection collection in region.profileList.Values)
				{
					foreach (StructBaseProperties s in collection.mSectLib.Values)
					{
						if (string.Compare(new string(s.Title.Where(c => !char.IsWhiteSpace(c)).ToArray()), key, true) == 0)
							return s;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Fills the menu item with the regions of the catalogue, nested as region, collection and
		/// section; a click on a section calls the handler.
		/// </summary>
		public void editorWithTools(System.Windows.Forms.ToolStripMenuItem item, EventHandler handler)
		{
			foreach (StructRegCollection region in mRegions.Values)
				item.DropDownItems.Add(region.CreateMenuItem(handler));
		}
		/// <summary>
		/// Exports the catalogue to the folder, one region file for each region.
		/// </summary>
		internal void ExportToFolder(string folder)
		{
			Directory.CreateDirectory(folder);
			foreach (StructRegCollection region in mRegions.Values)
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
				doc.AppendChild(region.ToXml(doc));
				string name = string.Concat(region.mStrTitle.Split(Path.GetInvalidFileNameChars()));
				doc.Save(Path.Combine(folder, name + ".xml"));
			}
		}
	}
}
