namespace ZenviNia
{
    /// <summary>
    /// The program's own hidden encoding of the date kept in its app settings (axp encodes a date written
    /// yyyyMMdd, axq gives it back). That encoding is not part of this source and is not written here:
    /// nothing is encoded and no stored value is decoded, so axq answers an empty text whatever is stored,
    /// and the date check in GGRhinoUtil.init does not pass unless a test's own call gave axq a date.
    /// </summary>
    internal static class ay
    {
        static string mDateForTest = "";
        /// <summary>
        /// The date axq answers, set only by a test's own call (through InternalsVisibleTo), so that tests
        /// begin behind the date check.
        /// </summary>
        internal static void SetDateForTest(System.DateTime date) { mDateForTest = date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture); }
        internal static string axp(string date) { return ""; }
        internal static string axq(string stored) { return mDateForTest; }
    }
}
