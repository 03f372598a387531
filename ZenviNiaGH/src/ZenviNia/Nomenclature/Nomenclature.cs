namespace ZenviNia.Nomenclature
{
    /// <summary>
    /// Names shared by the component labels: prefixes, category, releases and input names.
    /// </summary>
    public static class Nomenclature
    {
        public const string ABBR_DIRECTIONDESIGNATOR = "Ifc";
        public const string CATEGORY_NAME = "ZenviNia";
        public const string IFC2X3 = "IFC2x3";
        public const string IFC4 = "IFC4";
        public const string IFC4X3 = "IFC4x3";
        public const string ABBR_SOLIDMODEL = "Solid Model";
        public const string NAME_BREP = "Brep";
        public const string NAME_CURVE = "Curve";
    }
}
