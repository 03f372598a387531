using System;

namespace ZenviNia
{
    /// <summary>
    /// Names of the plug-in: its id, its commands' prefix and the names shown in its messages.
    /// </summary>
    public static class AppConstants
    {
        /// <summary>The plug-in's id.</summary>
        public static Guid ati { get { return valtaFenBasic.mPlugInID; } }
        public static string CommandPrefix { get { return valtaFenBasic.strCmdPref; } }
        public static string TypeName { get { return valtaFenBasic.strCmdPref; } }
        public static string ProductName { get { return LicenseConstants.ProductName; } }
        public static string RequestSupportName { get { return valtaFenBasic.mSupportRequest; } }
        public static string RequestLicenseName { get { return valtaFenBasic.mLicRequest; } }
        /// <summary>Where a licence or support request is made: the plug-in's support command.</summary>
        public static string atp { get { return valtaFenBasic.mSupportRequest; } }
        public static string SupportInfo { get { return "Command " + valtaFenBasic.mSupportRequest; } }
        public static string RhinoDocOptionsIFC_Tolerances { get { return "Document Properties, Units, Tolerances"; } }
    }
    /// <summary>
    /// Names under which the plug-in is licensed: its product name (also the name of its panels and of
    /// its app-settings file) and its version.
    /// </summary>
    public static class LicenseConstants
    {
        public static string ProductName { get { return typeof(LicenseConstants).Assembly.GetName().Name; } }
        public static string arp { get { return ProductName; } }
        public static string tkm { get { return ggAssemblyInfo.mVersion; } }
    }
}
