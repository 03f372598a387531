/*
 * Shared static strings. The IFC, main and BIM category names and the plugin name come from
 * awn.uzl, and three fields hold their own names. PriorityLoad registers short names and symbols
 * for the three categories, and includes PluginName in its load-failure message.
 */
namespace ZenviNia.GH
{
    internal class ggGHConstants
    {
        internal static string IfcCategory = awn.uzl(29970);
        internal static string MainCategory = awn.uzl(29977);
        internal static string BimCategory = awn.uzl(29996);
        internal static string PluginName = awn.uzl(30015);
        internal static string NamePrefix = nameof(NamePrefix);
        internal static string Category = nameof(Category);
        internal static string SubCategoryPrefix = nameof(SubCategoryPrefix);
        internal static string Text1 = awn.uzl(30150);
        internal static string Text2 = awn.uzl(28421);
        internal static string Text3 = awn.uzl(28424);
        internal static string Text4 = awn.uzl(28432);
        internal static string Text5 = awn.uzl(28454);
        internal static string Text6 = awn.uzl(28448);
        internal static string Text7 = awn.uzl(28458);
    }
}
