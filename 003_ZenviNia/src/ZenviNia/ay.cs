namespace ZenviNia
{
    /// <summary>
    /// The program's own hidden encoding of the date kept in its app settings (axp encodes a date written
    /// yyyyMMdd, axq gives it back). That encoding is not part of this source and is not written here:
    /// nothing is encoded and no stored value is decoded, so axq answers an empty text whatever is stored,
    /// and the date check in GGRhinoUtil.init does not pass.
    /// </summary>
    internal static class ay
    {
        internal static string axp(string date) { return ""; }
        internal static string axq(string stored) { return ""; }
    }
}
