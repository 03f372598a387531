/// <summary>
/// Each construction replaces the static Instance, which then exposes its own Options alongside the
/// static TreeView.
/// </summary>
internal class SharedState
{
    internal static SharedState Instance;
    internal static ZenviNia.Forms.IFCTreeView TreeView;
    internal ZenviNia.GeomGymOptions Options = new ZenviNia.GeomGymOptions();
    public SharedState() { Instance = this; }
}
