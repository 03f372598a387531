using System.Linq;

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
            Rhino.UI.OpenFileDialog dialog = new Rhino.UI.OpenFileDialog() { Filter = valtaFenBasic.dlgFileDesc, MultiSelect = true };
            return dialog.ShowOpenDialog() ? dialog.FileNames : null;
        }
        /// <summary>The IFC file to write, or an empty text when none is chosen.</summary>
        public static string SeekSavePath()
        {
            Rhino.UI.SaveFileDialog dialog = new Rhino.UI.SaveFileDialog() { Filter = valtaFenBasic.dlgFileDesc };
            return dialog.ShowSaveDialog() ? dialog.FileName : "";
        }
        /// <summary>
        /// Merges a second chosen model into a first and writes the result where chosen.
        /// </summary>
        public static bool MergeModels()
        {
            string path = SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            string otherPath = SeekOpenPath();
            if (string.IsNullOrEmpty(otherPath))
                return false;
            DatabaseIfc db = new DatabaseIfc(path);
            merge(db, new DatabaseIfc(otherPath), DatabaseIfc.MergeNature.Project);
            string savePath = SeekSavePath();
            return !string.IsNullOrEmpty(savePath) && db.WriteFile(savePath);
        }
        /// <summary>
        /// Reads a chosen original and revision. revised is the original merged with the revision:
        /// its products carry the change (ADDED, MODIFIED, DELETED or NOCHANGE) in their owner
        /// history.
        /// </summary>
        public static bool DiffIFC(ref DatabaseIfc original, ref DatabaseIfc revised)
        {
            string path = SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            string revisedPath = SeekOpenPath();
            if (string.IsNullOrEmpty(revisedPath))
                return false;
            original = new DatabaseIfc(path);
            DatabaseIfc revision = new DatabaseIfc(revisedPath);
            revised = new DatabaseIfc(path);
            System.Collections.Generic.HashSet<string> kept = new System.Collections.Generic.HashSet<string>(revision.OfType<IfcProduct>().Select(x => x.GlobalId));
            foreach (IfcProduct product in revised.OfType<IfcProduct>().ToList())
                product.OwnerHistory = revised.Factory.OwnerHistory(kept.Contains(product.GlobalId) ? IfcChangeActionEnum.NOCHANGE : IfcChangeActionEnum.DELETED);
            merge(revised, revision, DatabaseIfc.MergeNature.Project);
            return true;
        }
        /// <summary>
        /// The models of the files, in order, merged into model, their spatial elements joined to
        /// model's own down to the level of nature.
        /// </summary>
        public static void MergeAdditionalModels(DatabaseIfc model, System.Collections.Generic.List<string> paths, DatabaseIfc.MergeNature nature)
        {
            foreach (string path in paths)
                merge(model, new DatabaseIfc(path), nature);
        }
        /// <summary>
        /// Each spatial element of source merges into the one of its GlobalId in target, made below
        /// its host's match when there is none; the products they contain end contained there.
        /// A site, building or storey at or above the level of nature that has no match by GlobalId
        /// merges into the first of its class below its host's match (a storey, the one of its name).
        /// </summary>
        private static void merge(DatabaseIfc target, DatabaseIfc source, DatabaseIfc.MergeNature nature)
        {
            // The source's lengths are taken into the target's length unit.
            foreach (IfcUnitAssignment.Length length in System.Enum.GetValues(typeof(IfcUnitAssignment.Length)))
                if (System.Math.Abs(IfcUnitAssignment.SiFactorLength(length) - target.ScaleSI) < 1e-9 && System.Math.Abs(source.ScaleSI - target.ScaleSI) > 1e-9)
                    source.ChangeLengthUnit(length);
            FactoryIfc.DuplicateMapping mapping = target.Factory.mDuplicateMapping;
            mapping.AddMapping(source.Context, target.Context.StepId);
            System.Collections.Generic.List<IfcSpatialElement> spatials = source.Context.Extract<IfcSpatialElement>();
            foreach (IfcSpatialElement spatial in spatials)
            {
                IfcSpatialElement existing = target.OfType<IfcSpatialElement>().FirstOrDefault(x => x.GlobalId == spatial.GlobalId);
                IfcObjectDefinition host = spatial.Decomposes == null ? null : target[mapping.FindMapped(spatial.Decomposes.RelatingObject)] as IfcObjectDefinition;
                DatabaseIfc.MergeNature level = spatial is IfcSite ? DatabaseIfc.MergeNature.Site : spatial is IfcBuilding ? DatabaseIfc.MergeNature.Building : DatabaseIfc.MergeNature.Storey;
                if (existing == null && host != null && (spatial is IfcSite || spatial is IfcBuilding || spatial is IfcBuildingStorey) && level <= nature)
                    existing = host.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>().FirstOrDefault(x => x.GetType() == spatial.GetType() && (!(spatial is IfcBuildingStorey) || x.Name == spatial.Name));
                if (existing == null)
                {
                    existing = target.Factory.Duplicate(spatial, new DuplicateOptions(target.Tolerance));
                    host = spatial.Decomposes == null ? null : target[mapping.FindMapped(spatial.Decomposes.RelatingObject)] as IfcObjectDefinition;
                    if (host != null)
                        host.AddAggregated(existing);
                }
                else
                    mapping.AddMapping(spatial, existing.StepId);
                existing.MergeFrom(spatial, new IfcRoot.MergeSettings(), new IfcRoot.MergeAction());
            }
            System.Collections.Generic.Dictionary<string, IfcProduct> products = target.OfType<IfcProduct>().GroupBy(x => x.GlobalId).ToDictionary(x => x.Key, x => x.First());
            foreach (IfcSpatialElement spatial in spatials)
            {
                IfcSpatialElement host = target[mapping.FindMapped(spatial)] as IfcSpatialElement;
                foreach (IfcProduct product in spatial.ContainsElements.SelectMany(x => x.RelatedElements))
                {
                    IfcProduct merged;
                    if (host != null && products.TryGetValue(product.GlobalId, out merged) && merged.ContainedInStructure == null && merged.Decomposes == null)
                        host.AddElement(merged);
                }
            }
        }
    }
}
