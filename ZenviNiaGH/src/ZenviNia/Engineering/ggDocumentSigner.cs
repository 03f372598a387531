using System.IO;
using System.Xml;

using Grasshopper.Kernel;

namespace ZenviNia.Engineering
{
    /// <summary>
    /// Signs and verifies Grasshopper document signatures. Signing and verifying need the signing
    /// key of a licence, and none is held here: Sign answers with a warning and Verify refuses.
    /// </summary>
    internal class ggDocumentSigner
    {
        internal static ggDocumentSigner Instance = new ggDocumentSigner();
        private bool mVerified = false;

        /// <summary>
        /// True when no path relative to the document can be made, as for an unsaved document.
        /// </summary>
        internal bool CannotResolvePath(string filePath)
        {
            return string.IsNullOrEmpty(filePath) || !Path.IsPathRooted(filePath);
        }
        internal string Sign(XmlDocument signature, GH_Document document)
        {
            return "Warning: no signing key";
        }
        internal bool Verify(XmlDocument signature, GH_Document document, bool cache)
        {
            mVerified = false;
            return mVerified;
        }
        internal void ClearVerified()
        {
            mVerified = false;
        }
    }
}
