namespace ZenviNia
{
    internal class ggAssemblyInfo
    {
        internal static string mVersion = "26.7.6.7";
        internal const string ShortName = nameof(ShortName);
        internal const string NamePrefix = nameof(NamePrefix);
        internal const string SubCategory = nameof(SubCategory);
        internal const string HelpUrl = nameof(HelpUrl);
        internal const string ggTabName = nameof(ggTabName);
        internal const string prireVikSubCatName = nameof(prireVikSubCatName);
    }
}
