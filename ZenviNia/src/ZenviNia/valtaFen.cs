/*
 * Rhino plug-in that loads at startup and imports files of two types. OnLoad builds a GGRhinoUtil,
 * and that object's init decides whether the load succeeds. Imports, shutdown and
 * object-properties pages go to GGRhinoUtil.Instance, and imports also take settings from
 * SolviFen.Import.mInstance. The constructor stores the plug-in in mPlugin, which GetPlugInObject
 * returns, and document writing is declined.
 */
using System;
using System.Windows.Forms;
using Rhino.Runtime;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.PlugIns;
using Rhino.FileIO;
using Rhino.UI;

namespace ZenviNia
{
    public class valtaFen : Rhino.PlugIns.FileImportPlugIn
    {
        public static valtaFen mPlugin;
        public valtaFen() { mPlugin = this; }
        /// <summary>
        /// Loading at startup runs OnLoad when Rhino starts, not when one of the plug-in's features
        /// is first used.
        /// </summary>
        public override PlugInLoadTime LoadTime { get { return PlugInLoadTime.AtStartup; } }
        protected override Rhino.PlugIns.LoadReturnCode OnLoad(ref string errorMessage)
        {
            try
            {
                GGRhinoUtil ggCommand = new GGRhinoUtil(this);
                return ggCommand.init(ref errorMessage);
            }
            catch (Exception e) { Rhino.RhinoApp.Write(e.Message); errorMessage = e.Message; return LoadReturnCode.ErrorShowDialog; }
        }
        public bool getLicense(OnLeaseChangedDelegate leaseChangedDelegate)
        {
            // Only the Rhino-accounts capability is requested, and no product key text is passed
            // in.
            LicenseCapabilities requiredLicenseCapabilities = LicenseCapabilities.SupportsRhinoAccounts;
            return GetLicense(requiredLicenseCapabilities, null, ValidateProductKeyDelegate, leaseChangedDelegate);
        }
        public Rhino.PlugIns.ValidateResult ValidateProductKeyDelegate(string productKey, out LicenseData licenseData)
        {
            licenseData = null;
            return ValidateResult.ErrorHideMessage;
        }
        protected override void OnShutdown() { GGRhinoUtil.Instance.unload(); }
        protected override Rhino.PlugIns.FileTypeList AddFileTypes(Rhino.FileIO.FileReadOptions options)
        {
            Rhino.PlugIns.FileTypeList rc = new FileTypeList();
            // Each entry pairs a description with an extension; the index that ReadFile receives
            // is this position, 0 or 1, though ReadFile doesn't use it.
            rc.AddFileType(StringTable.DecodeString(23780), StringTable.DecodeString(23752));
            rc.AddFileType(StringTable.DecodeString(22328), StringTable.DecodeString(22299));
            return rc;
        }
        protected override bool ReadFile(string filename, int index, Rhino.RhinoDoc doc, Rhino.FileIO.FileReadOptions options)
        {
            return GGRhinoUtil.Instance.ImportModel(doc, filename, true, SolviFen.Import.mInstance.Settings);
        }
        protected override bool ShouldCallWriteDocument(Rhino.FileIO.FileWriteOptions options)
        {
            // Returning false keeps Rhino from calling this plug-in to write documents, so it
            // serves only as an importer.
            return false;
        }

        public override Object GetPlugInObject()
        {
            return mPlugin;
        }
        protected override void ObjectPropertiesPages(ObjectPropertiesPageCollection collection)
        {
            if(collection != null)
            {
                // A page is added only when the collection exists and GetIFCPanel returns one.
                Rhino.UI.ObjectPropertiesPage pp = GGRhinoUtil.Instance.GetIFCPanel();
                if (pp != null)
                    collection.Add(pp);
            }
        }
    }
}
