namespace ZenviNia.UI
{
    /// <summary>
    /// The prefix, category and subcategory of the Revit definition components.
    /// </summary>
    public static class BrandingConfig
    {
        public const string ComponentPrefix = "Ifc";
        public const string CategoryGG = "ZenviNia";
        public const string SubCategoryRvt = "Revit";
    }
}
