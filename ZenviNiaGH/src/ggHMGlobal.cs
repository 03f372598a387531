namespace ZenviNia.GH
{
    /// <summary>
    /// The prefix, tab and panel of the Revit definition components, as BrandingConfig gives them.
    /// </summary>
    public static class ggHMGlobal
    {
        public const string CategoryDETAIL = UI.BrandingConfig.ComponentPrefix;
        public const string CategoryRvt = UI.BrandingConfig.CategoryGG;
        public const string SubCategoryRvt = UI.BrandingConfig.SubCategoryRvt;
    }
}
