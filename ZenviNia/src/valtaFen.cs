/*
 * Rhino file-import plug-in, loaded at startup, that passes its work to the GGRhinoUtil singleton.
 * OnLoad creates and initialises it, ReadFile imports .ifc and .ifczip files through it,
 * OnShutdown unloads it, and it supplies the object-properties page.
 */
using System;

namespace ZenviNia
{
    public class valtaFen : Rhino.PlugIns.FileImportPlugIn
    {
        internal static valtaFen mPlugin = null;
        public override Rhino.PlugIns.PlugInLoadTime LoadTime { get { return Rhino.PlugIns.PlugInLoadTime.AtStartup; } }
        protected override Rhino.PlugIns.LoadReturnCode OnLoad(ref string errorMessage)
        {
            mPlugin = this;
            try
            {
                // Any exception during setup is printed, copied into errorMessage and reported as
                // ErrorShowDialog, so the plug-in fails to load visibly instead of silently.
                return new GGRhinoUtil(this).init(ref errorMessage);
            }
            catch (Exception x)
            {
                Rhino.RhinoApp.Write(x.Message);
                errorMessage = x.Message;
                return Rhino.PlugIns.LoadReturnCode.ErrorShowDialog;
            }
        }
        protected override void OnShutdown() { GGRhinoUtil.Instance.unload(); }
        protected override Rhino.PlugIns.FileTypeList AddFileTypes(Rhino.FileIO.FileReadOptions options)
        {
            Rhino.PlugIns.FileTypeList rc = new Rhino.PlugIns.FileTypeList();
            rc.AddFileType("IFC BIM (*.ifc)", ".ifc");
            rc.AddFileType("IFC BIM (*.ifczip)", ".ifczip");
            return rc;
        }
        /// <summary>
        /// Both registered file types take this path, whatever the index. The import always runs
        /// interactively and uses the persisted settings of GGRhino.Import.mInstance.
        /// </summary>
        protected override bool ReadFile(string filename, int index, Rhino.RhinoDoc doc, Rhino.FileIO.FileReadOptions options) { return GGRhinoUtil.Instance.ImportModel(doc, filename, true, GGRhino.Import.mInstance.Settings); }
        /// <summary>
        /// Returning false stops Rhino from asking this plug-in to write documents, so it only
        /// imports.
        /// </summary>
        protected override bool ShouldCallWriteDocument(Rhino.FileIO.FileWriteOptions options) { return false; }
        public override object GetPlugInObject() { return mPlugin; }
        protected override void ObjectPropertiesPages(Rhino.UI.ObjectPropertiesPageCollection collection)
        {
            if (collection != null)
            {
                Rhino.UI.ObjectPropertiesPage page = GGRhinoUtil.Instance.GetIFCPanel();
                if (page != null)
                    collection.Add(page);
            }
        }
    }
}
