/*
 * Runs product filters over an IFC spatial tree. FilterExtract holds the delegates and options;
 * its Extract checks FileValidator, throws when the check fails, and otherwise hands the work to
 * the subclass's CollectMatches. FilterExtractProducts walks from the given product through
 * decompositions and spatial containment, lets every delegate test each product of type T, and
 * returns the delegates' result lists.
 */
using System.Linq;
namespace ZenviNia.Ifc.Utilities
{
    public abstract class FilterExtract<T> where T : IfcProduct
    {
        internal abstract System.Collections.Generic.List<FilteredObjects<T>> CollectMatches(IfcProduct obj, ref System.Collections.Generic.List<T> excludedObjects);

        /// <summary>
        /// By default an item passes if any delegate accepts it and both kinds of recursion are on;
        /// these defaults are replaced only when non-null options are passed.
        /// </summary>
        protected OptionsExtract mOptions = new OptionsExtract() { MultipleAcceptance = true, RecurseSubElements = true, RecurseSubSpatials = true };
        protected System.Collections.Generic.List<FilterDelegate<T>> mDelegates = new System.Collections.Generic.List<FilterDelegate<T>>();

        protected FilterExtract(FilterDelegate<T> extractDelegate)
        {
            mDelegates.Add(extractDelegate);
        }

        protected FilterExtract(FilterDelegate<T> extractDelegate, OptionsExtract options)
        {
            mDelegates.Add(extractDelegate);
            if (options != null)
            {
                mOptions = options;
            }
        }

        protected FilterExtract(System.Collections.Generic.IList<FilterDelegate<T>> delegates, OptionsExtract options)
        {
            mDelegates.AddRange(delegates);
            if (options != null)
            {
                mOptions = options;
            }
        }

        /// <summary>
        /// Validation runs on every call. An in-use status throws the validator's message alone,
        /// and every other non-valid status appends string-table text and AppConstants.atp to it.
        /// </summary>
        public System.Collections.Generic.List<FilteredObjects<T>> Extract(IfcProduct obj, ref System.Collections.Generic.List<T> excludedObjects)
        {
            string message = "";
            FileValidator.VALIDATE status = FileValidator.Validator.Validate(ref message);
            if (status != FileValidator.VALIDATE.VALID)
            {
                if (status == FileValidator.VALIDATE.INUSE)
                {
                    throw new System.Exception(message);
                }

                throw new System.Exception(message + StringTable.DecodeString(99817) + AppConstants.atp + StringTable.DecodeString(99800));
            }

            return CollectMatches(obj, ref excludedObjects);
        }
    }

    /// <summary>
    /// Tests the given product and, as the options say, the products it is decomposed into and the elements
    /// contained in its spatial structure. Each delegate keeps the items it accepts; with multiple acceptance
    /// an item passes if any delegate accepts it, else only if all do. Items that pass none go to the excluded
    /// list, when one is given.
    /// </summary>
    public class FilterExtractProducts<T> : FilterExtract<T> where T : IfcProduct
    {
        public FilterExtractProducts(System.Collections.Generic.IList<FilterDelegate<T>> delegates, OptionsExtract options) : base(delegates, options) { }

        internal override System.Collections.Generic.List<FilteredObjects<T>> CollectMatches(IfcProduct obj, ref System.Collections.Generic.List<T> excludedObjects)
        {
            collect(obj, excludedObjects);
            // Returns each delegate's own list in delegate order; since the lists live in the
            // delegates, repeated calls add to what earlier calls found.
            return mDelegates.ConvertAll(x => x.filteredObjects);
        }
        private void collect(IfcProduct product, System.Collections.Generic.List<T> excludedObjects)
        {
            // Products not of type T are not tested, but their children are still traversed.
            if (product is T item)
            {
                // FindAll runs every delegate, and TryAccept adds the item to each accepting
                // delegate's list as it goes, so in strict mode those additions must be undone
                // afterwards.
                System.Collections.Generic.List<FilterDelegate<T>> accepted = mDelegates.FindAll(x => x.TryAccept(item));
                // With three delegates and MultipleAcceptance off, an item two of them accept is
                // removed from both lists and then counts as excluded.
                if (!mOptions.MultipleAcceptance && accepted.Count < mDelegates.Count)
                {
                    foreach (FilterDelegate<T> d in accepted)
                        d.filteredObjects.Objects.Remove(item);
                    accepted.Clear();
                }
                // A null excluded list is allowed and only skips this bookkeeping.
                if (accepted.Count == 0 && excludedObjects != null)
                    excludedObjects.Add(item);
            }
            if (mOptions.RecurseSubSpatials)
            {
                foreach (IfcRelAggregates rel in product.IsDecomposedBy)
                {
                    foreach (IfcProduct p in rel.RelatedObjects.OfType<IfcProduct>())
                        collect(p, excludedObjects);
                }
            }
            if (mOptions.RecurseSubElements && product is IfcSpatialElement spatial)
            {
                foreach (IfcRelContainedInSpatialStructure rel in spatial.ContainsElements)
                {
                    foreach (IfcProduct p in rel.RelatedElements)
                        collect(p, excludedObjects);
                }
            }
        }
    }

}
