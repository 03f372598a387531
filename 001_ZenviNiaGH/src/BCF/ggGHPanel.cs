// The tab and panel the BCF read and deconstruct components are filed under. They are the program's own texts and
// are not part of this source: each stands for its own member name, as the other component labels do.
namespace ZenviNia.GH
{
	internal static class ggGHPanel
	{
		internal const string category = nameof(category);
		internal const string subCategoryIO = nameof(subCategoryIO);
	}
}
