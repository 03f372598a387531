/*
 * Builds a key-sorted section catalogue on first access and lists its region titles.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.SectionCatalogue
{
    public partial class StructCatalogueCollection
    {
		/// <summary>
		/// Stays null until the property or getRegionTitles first reads it, then is filled on
		/// demand.
		/// </summary>
		private SortedDictionary<string, StructRegCollection> mmSections = null;
      
        

        internal void prepareCatalogue()
        {

        }
		internal SortedDictionary<string, StructRegCollection> mSections
		{
			get
			{
				if (mmSections == null)
					fillCatalogueCollection();
				return mmSections;
			}
		}
        public List<string> getRegionTitles()
        {
			if (mmSections == null)
				fillCatalogueCollection();
			// Titles come back in key sort order rather than insertion order.
			return mmSections.Values.Select(x => x.name).ToList();
        }
    }
}
