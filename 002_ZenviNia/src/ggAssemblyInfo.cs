namespace ZenviNia
{
    internal class ggAssemblyInfo
    {
        internal static string mVersion = "26.7.6.7";
    }
}
