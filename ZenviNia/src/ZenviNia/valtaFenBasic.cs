/*
 * Static strings shared across the plug-in: the command-name prefix, the plug-in id, file-type
 * labels and the extension. The request command names are built from the prefix.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenviNia
{
    internal class valtaFenBasic
    {
        #pragma warning disable CA1707
        internal static string strCmdPref = "prireVik";
        public static System.Guid mPlugInID = new System.Guid("00333CBE-7186-41ab-BD13-E813142D3FEA");
        internal static string mStrModelType = "IFC";
        internal static string mStrModelTypeAbrev = "IFC";
        internal static string fileDesc = "IndustryFoundationClass BIM (*.ifc)";
        /// <summary>
        /// Uses the file-dialog filter form "label|patterns", with the extensions separated by
        /// semicolons.
        /// </summary>
        internal static string dlgFileDesc = "IFC BIM Data (*.ifc, *.ifcxml, *.ifcjson, *.ifczip)|*.ifc;*.ifcxml;*.ifcjson;*.ifczip";
        internal static string abrev = "IFC";
        internal static string mExt = ".ifc";
        /// <summary>
        /// Static initializers run in textual order, so strCmdPref must stay declared above these
        /// two names, or they would be built without the prefix.
        /// </summary>
        internal static string mLicRequest = strCmdPref + "ZZLicenseRequest";
        internal static string mSupportRequest = strCmdPref + "ZZSupportRequest";
    }
}
