namespace ZenviNia
{
    /// <summary>
    /// The category and subcategory of the object generating components.
    /// </summary>
    public class ObjectGenerator
    {
        public static ObjectGenerator Instance = new ObjectGenerator();
        internal string mCategory1 = "ZenviNia";
        internal string mCategory2 = "Geometry";
    }
}
