namespace ZenviNia
{
    /// <summary>
    /// The export options of the document in hand, as the export prompt and dialog set them.
    /// </summary>
    public class StructDocOptions
    {
        /// <summary>How the document keeps its IFC model: by the path of the file, or the model itself.</summary>
        public enum EmbedIFC { PATH, MODEL }

        /// <summary>Tolerance of detecting extrusions and other geometry, in metres.</summary>
        internal double dGeometryDetectionTolerance = 0.001;
        internal bool bFileDeviationTolerance = true;
        internal bool bOptimizeMesh = true;
        internal int SplitKinkyMaxFacesCount = 100;
        /// <summary>IFC class names not exported, comma separated.</summary>
        internal string strExportIgnoreClassesIFC = "";
    }
}
