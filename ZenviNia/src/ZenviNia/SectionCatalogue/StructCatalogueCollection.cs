using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.SectionCatalogue
{
    public partial class StructCatalogueCollection
    {
        /// <summary>
        /// Stays null until the first read through mRegions or getRegionTitles fills it.
        /// </summary>
        private SortedDictionary<string, StructRegCollection> regions;

        internal void Initialize()
        {
        }

        internal SortedDictionary<string, StructRegCollection> mRegions
        {
            // The field is re-read after the fill, so fillCatalogueCollection must assign regions
            // for a non-null result.
            get
            {
                SortedDictionary<string, StructRegCollection> current = regions;
                if (current == null)
                {
                    fillCatalogueCollection();
                }
                return regions;
            }
        }

        public List<string> getRegionTitles()
        {
            SortedDictionary<string, StructRegCollection> current = regions;
            if (current == null)
            {
                fillCatalogueCollection();
            }
            // Titles come out in the dictionary's sorted key order, not sorted by title.
            return regions.Values.Select(p => { return p.mStrTitle; }).ToList();
        }
    }
}
