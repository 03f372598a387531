namespace ZenviNia.Ifc.Utilities
{
    public abstract class FilterExtract<T> where T : IfcProduct
    {
        internal abstract System.Collections.Generic.List<FilteredObjects<T>> CollectMatches(IfcProduct obj, ref System.Collections.Generic.List<T> excludedObjects);

        /// <summary>
        /// The default options differ from OptionsExtract's defaults by turning on multiple
        /// acceptance.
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
        /// Extraction runs only after the licence check passes; a file that is in use throws the
        /// validator's message alone, while other failures add extra text to it.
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

}
