/*
 * FilterDelegate pairs a predicate with its own FilteredObjects, into which TryAccept adds each
 * item the predicate accepts; FilteredObjects is just a description and the list of matches.
 */
namespace ZenviNia.Ifc.Utilities
{
    public class FilterDelegate<T> where T : IfcProduct
    {
        private System.Func<T, bool> mExtractDelegate;
        /// <summary>
        /// Created once per delegate, so matches pile up across every extraction that uses the
        /// delegate.
        /// </summary>
        internal FilteredObjects<T> filteredObjects = new FilteredObjects<T>("");

        public FilterDelegate(string description, System.Func<T, bool> extractDelegate)
        {
            mExtractDelegate = extractDelegate;
            filteredObjects.Description = description;
        }

        internal bool TryAccept(T item)
        {
            if (mExtractDelegate.Invoke(item))
            {
                filteredObjects.Objects.Add(item);
                return true;
            }
            return false;
        }
    }

    public class FilteredObjects<T> where T : IfcProduct
    {
        private string mDescription;

        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                mDescription = value;
            }
        }

        public System.Collections.Generic.List<T> Objects = new System.Collections.Generic.List<T>();

        internal FilteredObjects(string description)
        {
            Description = description;
        }
    }
}
