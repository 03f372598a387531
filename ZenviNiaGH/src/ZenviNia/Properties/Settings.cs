namespace ZenviNia.Properties
{
    /// <summary>
    /// The plug-in's stored settings that components read as parameter labels. Their values are not part of
    /// this source, so each stands for its own name.
    /// </summary>
    internal sealed class Settings
    {
        internal static Settings Default { get; } = new Settings();
        internal string sID { get { return nameof(sID); } }
        internal string sPD { get { return nameof(sPD); } }
    }
}
