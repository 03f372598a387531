using System;

/// <summary>
/// The plug-in's hidden strings, looked up by number. Their table is not part of this source and is
/// not decoded here: each string stands for its own number, as decimal text (see StringTable).
/// </summary>
internal static class awn
{
    internal static string uzl(int id) { return StringTable.DecodeString(id); }
}
/// <summary>
/// Hidden strings kept under short names (the components' name prefix, category, subcategories);
/// each stands for its own name. item and list are the parameter accesses the components ask for.
/// </summary>
internal static class ao
{
    internal static string bla { get { return nameof(bla); } }
    internal static string bkx { get { return nameof(bkx); } }
    internal static string blc { get { return nameof(blc); } }
    internal static string ifc { get { return nameof(ifc); } }
    internal const Grasshopper.Kernel.GH_ParamAccess item = Grasshopper.Kernel.GH_ParamAccess.item;
    internal const Grasshopper.Kernel.GH_ParamAccess list = Grasshopper.Kernel.GH_ParamAccess.list;
}

namespace ZenviNia.GH
{
    /// <summary>
    /// Hidden strings kept under short names (the plug-in's name and version); each stands for its own name.
    /// </summary>
    internal static class ab
    {
        internal static string ayn { get { return nameof(ayn); } }
        internal static string vcz { get { return nameof(vcz); } }
    }
    /// <summary>
    /// The hidden file filter of the bake parameter's save dialog; it stands for its own name.
    /// </summary>
    internal static class ae
    {
        internal static string bak { get { return nameof(bak); } }
    }
    /// <summary>
    /// The outcome of the assembly-signature check in belvaFenPriority: bis runs when the key does not
    /// match, after which every document path counts as restricted (bgo.bif).
    /// </summary>
    internal class ak
    {
        internal static ak bgo = new ak();
        private bool mRefused = false;
        internal void bis()
        {
            bgo.mRefused = true;
        }
        internal bool bif(string path)
        {
            return mRefused;
        }
    }
    public enum VALIDATE { VALID, VALIDIFC, NOFILE, INCAPABLE, INUSE, NOTLOADING, NOTLICENSED }
}
