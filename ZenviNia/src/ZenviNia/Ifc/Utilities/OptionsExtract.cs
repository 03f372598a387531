/*
 * Holds the three switches that steer FilterExtractProducts: recursion into decompositions,
 * recursion into spatially contained elements, both on by default, and MultipleAcceptance.
 */
namespace ZenviNia.Ifc.Utilities
{
    public class OptionsExtract
    {
        /// <summary>
        /// False unless set, though FilterExtract's own default options turn it on.
        /// </summary>
        private bool mMultipleAcceptance;

        public bool RecurseSubElements
        {
            get
            {
                return mRecurseSubElements;
            }
            set
            {
                mRecurseSubElements = value;
            }
        }

        public bool RecurseSubSpatials
        {
            get
            {
                return mRecurseSubSpatials;
            }
            set
            {
                mRecurseSubSpatials = value;
            }
        }

        public bool MultipleAcceptance
        {
            get
            {
                return mMultipleAcceptance;
            }
            set
            {
                mMultipleAcceptance = value;
            }
        }

        private bool mRecurseSubElements = true;
        private bool mRecurseSubSpatials = true;
    }
}
