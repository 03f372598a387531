using ZenviNia.Ifc;

namespace ZenviNia.GH
{
    /// <summary>
    /// The database the document handler keeps for one Grasshopper document (by its RuntimeID) and
    /// one model view.
    /// </summary>
    internal class GHDocumentData
    {
        internal DatabaseIfc Database;
        internal GHDocumentData(ulong documentId, ModelView view)
        {
            Database = new DatabaseIfc(false, view);
        }
    }
    /// <summary>
    /// The role of the owning user that the bake parameter's role items set, as its text.
    /// </summary>
    internal static class j
    {
        internal static class axf
        {
            internal static class axg
            {
                internal static string OwnerRole = "";
            }
        }
    }
}
