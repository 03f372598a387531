using System.Reflection;

namespace ZenviNia.GH
{
    /// <summary>
    /// The name prefix, tab and panel the components file themselves under, and the assembly named in
    /// licence messages.
    /// </summary>
    internal static class ggGHInfo
    {
        internal static string NamePrefix { get { return ao.bla; } }
        internal static string Category { get { return ao.bkx; } }
        internal static string SubCategory { get { return ao.blc; } }
        internal static string AssemblyDetails { get { return typeof(ggGHInfo).Assembly.GetName().FullName; } }
    }
    /// <summary>
    /// The tab and the panels of the element and type components.
    /// </summary>
    internal static class ggGHCatalogue
    {
        internal static string CatName { get { return ggGHInfo.Category; } }
        internal static string IFC_ElementsSubCat { get { return ggGHInfo.SubCategory + " Elements"; } }
        internal static string IFC_TypesSubCat { get { return ggGHInfo.SubCategory + " Types"; } }
    }
    /// <summary>
    /// Components that must solve only after every ggGHComp of the document has solved (bakes and
    /// streams): the document handler holds them back until then.
    /// </summary>
    public interface ggGHDeferredSolve { }
    /// <summary>
    /// Names of the chunk in which a ggGuidComp keeps its unique ids with the document.
    /// </summary>
    internal static class ggPersistentChunk
    {
        internal static class globalChunk
        {
            internal const string Name = "UniqueIDs";
            internal const string uids = "uids";
            internal const string InstanceGuid = "Guid";
            internal const string uiFiles = "Files";
            internal const string uiFile = "FileIndex";
            internal const string uiFileIndex = "fileNumber";
            internal const string Serialized = "Serialized";
        }
    }
}
