namespace ZenviNia.GH.IFC
{
    internal static class ggGrasshopperUtil
    {
        /// <summary>
        /// The number of items a trial may make, named in the message of a check that refused. No trial
        /// licence is granted here, so it is none.
        /// </summary>
        internal const int TRIALLIMIT = 0;
    }
}
