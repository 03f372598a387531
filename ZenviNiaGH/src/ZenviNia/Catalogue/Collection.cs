/*
 * Stores items by string key in a tree of nested collections. Find checks this level first, then
 * searches nested collections depth-first, and returns default when the key is absent. The key
 * lists cover either the immediate nested names or every item key at all depths.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Catalogue
{
    public abstract class Collection<T> where T : new()
    {
        public Dictionary<string, Collection<T>> NestedCollections = new Dictionary<string, Collection<T>>();
        public Dictionary<string, T> Items = new Dictionary<string, T>();
        public T Find(string key)
        {
            if (Items.TryGetValue(key, out T item))
                return item;
            foreach (Collection<T> kvp in NestedCollections.Values)
            {
                // For reference types, a null result falls through to the next nested collection.
                if (kvp.Find(key) is T found)
                    return found;
            }
            return default;
        }

        public List<string> FirstGenerationKeys() { return NestedCollections.Keys.ToList(); }
        public List<string> AllItemKeys()
        {
            List<string> lst = new List<string>();
            foreach(Collection<T> kvp in NestedCollections.Values)
                lst.AddRange(kvp.AllItemKeys());
            lst.AddRange(Items.Keys);
            return lst;
        }
    }
}
