namespace ZenviNia.Ifc
{
    /// <summary>
    /// The file dialogs of the IFC commands and the folders the decimation falls back to.
    /// </summary>
    public static class UtilityIFC
    {
        /// <summary>The folder of the decimation's config files, relative to the folder decimated.</summary>
        public static string ConfigDirectory { get { return "."; } }
        /// <summary>The folder of the decimated files, relative to the folder decimated.</summary>
        public static string DecimatedDirectory { get { return ".\\Decimated"; } }

        /// <summary>The IFC file to open, or an empty text when none is chosen.</summary>
        public static string SeekOpenPath()
        {
            Rhino.UI.OpenFileDialog dialog = new Rhino.UI.OpenFileDialog() { Filter = valtaFenBasic.dlgFileDesc };
            return dialog.ShowOpenDialog() ? dialog.FileName : "";
        }
        /// <summary>The IFC files to open, or null when none is chosen.</summary>
        public static string[] SeekOpenPaths()
        {
            Rhino.UI.OpenFileDialog dialog = new Rhino.UI.OpenFileDialog() { Filter = valtaFenBasic.dlgFileDesc };
            return dialog.ShowOpenDialog() ? new string[] { dialog.FileName } : null;
        }
        /// <summary>The IFC file to write, or an empty text when none is chosen.</summary>
        public static string SeekSavePath()
        {
            Rhino.UI.SaveFileDialog dialog = new Rhino.UI.SaveFileDialog() { Filter = valtaFenBasic.dlgFileDesc };
            return dialog.ShowSaveDialog() ? dialog.FileName : "";
        }
    }
}
