/*
 * Runs a Rhino plug-in's IFC work. GGRhinoUtil sets up shared options, panels and support files
 * when the host loads it, and saves settings on unload. It also holds the bodies of many commands:
 * they open IFC and other model formats through dialogs or prompts, transform them, and either
 * write new files or add geometry to the document. init uses the host plug-in object the
 * constructor found, and the constructor also publishes the object through the static Instance
 * that several methods use. ActiveDatabase is the state commands share: LoadIFC and ImportModel
 * fill it, and the tag, id and selection exports read it.
 */
namespace ZenviNia
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Threading.Tasks;
    using Rhino;
    using Rhino.DocObjects;
    using Rhino.Commands;
    using Rhino.Input;
    using Rhino.Input.Custom;
    using Rhino.Geometry;
    using Rhino.PlugIns;
    using Rhino.UI;

    using ZenviNia.Ifc;
    using ZenviNia.SolviFen;
    using Structure;
    using CIS2;
    using DSTV;
    using LandXML;
    using InfraGML;


    /// <summary>
    /// Holds the plug-in's session state and its command bodies. Several methods reach fields
    /// through the static Instance rather than this, so they act on whichever object was
    /// constructed last.
    /// </summary>
    public class GGRhinoUtil
    {

        /// <summary>
        /// Model loaded by LoadIFC or the ImportModel overloads; each new load replaces it.
        /// ExportByTag, ExportByGlobalId, ExportModelSelected and ExportModelExcludingSelected
        /// print a message and return Failure while it is null.
        /// </summary>
        internal DatabaseIfc ActiveDatabase;

        #region Accessors
        private static Rhino.Commands.Command importCommand;
        public static Rhino.Commands.Command ImportCommand { get { return importCommand; } set { importCommand = value; } }
        
        /// <summary>
        /// Backing field for Instance; every construction overwrites it, so Instance points at the
        /// most recently constructed object.
        /// </summary>
        private static GGRhinoUtil instance;
        public static GGRhinoUtil Instance { get { return instance; } private set { instance = value; } }
        #endregion

        /// <summary>
        /// Session options; ExportIFC reads dGeometryDetectionTolerance from here in metres and
        /// writes the user's edited value back after converting it from model units.
        /// </summary>
        internal StructDocOptions docOptions = new StructDocOptions();
        internal Structure.StructureAnalysisModel analysisModel = new Structure.StructureAnalysisModel();
        #region Constructors
        /// <summary>
        /// Enabled by StartEventWatcher during init and suspended by disableEventWatcher, which
        /// reaches it through Instance.
        /// </summary>
        internal RHINOEventWatcher eventWatcher = new RHINOEventWatcher();
        /// <summary>
        /// Host plug-in whose Settings back GetFormatProvider, the import options and the
        /// GetSetting/SetSetting helpers. It stays null when the lookup in the constructor fails,
        /// and those callers then fall back to defaults or skip storing.
        /// </summary>
        private PlugIn plugIn;
        /// <summary>
        /// Registers itself as Instance before anything else. A null rcPlugin is replaced by the
        /// object the host returns for AppConstants.ati; the cast uses as, so an object of another
        /// type leaves plugIn null instead of throwing.
        /// </summary>
        public GGRhinoUtil(PlugIn rcPlugin)
        {
            Instance = this;
            if (rcPlugin != null)
                plugIn = rcPlugin;
            else
            {
                object thePlugInObject = Rhino.RhinoApp.GetPlugInObject(AppConstants.ati);
                plugIn = thePlugInObject as PlugIn;
            }
            new FileValidator();
        }
        /// <summary>
        /// Load-time setup. SharedState and its options are created first because the date check
        /// below reads Options.binary. Any exception in any step is caught, its message is returned
        /// through errorMessage, and ErrorShowDialog is returned, so the remaining steps are
        /// skipped.
        /// </summary>
        public Rhino.PlugIns.LoadReturnCode init(ref string errorMessage)
        {
            try
            {
                SharedState.Instance = new SharedState();
                SharedState.Instance.Options = new GeomGymOptions();
                // A false return aborts loading before any panel is registered.
                if (!StartEventWatcher())
                    return Rhino.PlugIns.LoadReturnCode.ErrorShowDialog;

                // Panels are registered against the plug-in object, so with plugIn null the load
                // continues without them.
                if (plugIn != null)
                {
                    Rhino.UI.Panels.RegisterPanel(plugIn, typeof(Forms.LayerIFCAttributes), LicenseConstants.arp + StringTable.DecodeString(7579), ZenviNia.Properties.Resources.tkq);
                    Rhino.UI.Panels.RegisterPanel(plugIn, typeof(Forms.IFCTreeView), LicenseConstants.arp, ZenviNia.Properties.Resources.tkq);
                }

                CopySupportFiles();
                DateTime now = DateTime.Today;
                // The stored value goes through ay.axq and is read by fixed positions: characters
                // 0-3 as the year, 4-5 as the month, and everything from 6 on as the day. A string
                // that does not parse this way throws into the catch and fails the load.
                string current = ay.axq(SharedState.Instance.Options.binary);
                DateTime licence = new DateTime(int.Parse(current.Substring(0, 4)), int.Parse(current.Substring(4, 2)), int.Parse(current.Substring(6)));
                // The stored value is replaced only when today is later than the stored date. The
                // replacement is today's year, month and day, formatted and passed through ay.axp,
                // so the stored date moves forward and never back.
                if(now.CompareTo(licence) > 0)
                    SharedState.Instance.Options.binary = ay.axp(now.Year.ToString(StringTable.DecodeString(7628)) + now.Month.ToString(StringTable.DecodeString(7635)) + now.Day.ToString(StringTable.DecodeString(7635)));
            }
            catch (Exception e)
            {

                errorMessage = e.Message;
                return Rhino.PlugIns.LoadReturnCode.ErrorShowDialog;
            }
            return Rhino.PlugIns.LoadReturnCode.Success;
        }
        public bool IsRunningOnOSX() { return Rhino.Runtime.HostUtils.RunningOnOSX; }
        /// <summary>
        /// Copies two files that sit beside this assembly into a folder under the machine-wide
        /// application data folder. Every failure, including one in creating the folder or
        /// overwriting a locked copy, is swallowed, so plug-in loading does not stop here.
        /// </summary>
        private void CopySupportFiles()
        {
            try
            {
                // The last folder segment ends with the host's major version, so each major host
                // version gets its own folder.
                string osLocalExportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringTable.DecodeString(7643), StringTable.DecodeString(7424) + Rhino.RhinoApp.Version.Major.ToString());
                string thisAssemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                string baseName = Path.GetFileNameWithoutExtension(thisAssemblyLocation);
                string parentFolder = Path.GetDirectoryName(thisAssemblyLocation);
                string sourceFileName = baseName + StringTable.DecodeString(7434);
                // All three names start from the assembly's file name without extension. The first
                // source file is copied under a different name; the second keeps its own name in
                // the target folder.
                string copiedFileName = baseName + StringTable.DecodeString(7448), destFileName = baseName + StringTable.DecodeString(7453);
                string sourceFilePath = Path.Combine(parentFolder, sourceFileName), destFilePath = Path.Combine(parentFolder, destFileName);
                // If the second file is not found under its full name, the name with one decoded
                // substring removed is tried instead. The copy below still uses the unmodified
                // destFileName as the target name.
                if (!File.Exists(destFilePath))
                    destFilePath = Path.Combine(parentFolder, destFileName.Replace(StringTable.DecodeString(7424), ""));
                if (File.Exists(sourceFilePath))
                {
                    try
                    {
                        if (!Directory.Exists(osLocalExportFolder))
                            Directory.CreateDirectory(osLocalExportFolder);
                        // Overwrite is true, so any existing copy is replaced at every load.
                        File.Copy(sourceFilePath, Path.Combine(osLocalExportFolder, copiedFileName), true);
                    }
                    catch
                    {
                    }
                }
                if (File.Exists(destFilePath))
                {
                    try
                    {
                        if (!Directory.Exists(osLocalExportFolder))
                            Directory.CreateDirectory(osLocalExportFolder);
                        File.Copy(destFilePath, Path.Combine(osLocalExportFolder, destFileName), true);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes the shared options to a settings file and prints where it went. Errors are
        /// printed with their stack trace instead of thrown, so unload still returns normally.
        /// </summary>
        public void SaveAppSettings()
        {
            try
            { 
                string location = SharedState.Instance.Options.SaveAppSettingsFile(LicenseConstants.arp);
                ggBasic.printMessage(StringTable.DecodeString(7526) + location);
            }
            catch (Exception error)
            {
                ggBasic.printMessage(StringTable.DecodeString(7508) + error.Message + StringTable.DecodeString(7513) + error.StackTrace);
            }
        }

        /// <summary>
        /// Saves settings and always reports true to the host.
        /// </summary>
        public bool unload()
        {
            SaveAppSettings();
            return true;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Lengths of the active document.
        /// </summary>
        internal static class ggDocumentUtils
        {
            /// <summary>
            /// A tolerance in metres as a length in the document's units.
            /// </summary>
            internal static double ConvertToDocumentTol(double metres) { return metres * SolviFen.GGRhino.mScaleToCAD; }
        }
        /// <summary>
        /// Chooses between ggBasic.niDOT and ggBasic.niCOMMA from one boolean plug-in setting.
        /// Without a plug-in object the settings are looked up by AppConstants.ati. A missing
        /// settings object or an unset flag gives niDOT.
        /// </summary>
        internal IFormatProvider GetFormatProvider()
        {
            PersistentSettings ps = plugIn == null ? Rhino.PersistentSettings.FromPlugInId(AppConstants.ati) : plugIn.Settings;
            return ps == null || !ps.GetBool(StringTable.DecodeString(7519), false) ? ggBasic.niDOT : ggBasic.niCOMMA;
        }
        /// <summary>
        /// Recovers a model associated with a document from its string table. If the first key
        /// holds a path, that file is opened. Otherwise a second key is read as IFC text, parsed in
        /// memory, and given release IFC4. Returns null for a null document, for empty stores, for
        /// a parse failure, or for a missing file; a missing file also shows an error dialog.
        /// </summary>
        internal DatabaseIfc LoadDatabaseFromDocument(RhinoDoc doc)
        {
            if (doc == null)
                return null;
            string modelPath = doc.Strings.GetValue(StringTable.DecodeString(23796));
            if (string.IsNullOrEmpty(modelPath))
            {
                // This fallback reads the active document, not the doc argument.
                modelPath = RhinoDoc.ActiveDoc.Strings.GetValue(StringTable.DecodeString(22479));
                if (!string.IsNullOrEmpty(modelPath))
                {
                    try
                    {
                        DatabaseIfc parsed = DatabaseIfc.ParseString(modelPath);
                        parsed.Release = ReleaseVersion.IFC4;
                        return parsed;
                    }
                    catch (Exception)
                    {
                    }
                }
                return null;
            }
            // For an unsaved document (empty doc.Path) the stored string is used as is. Otherwise
            // it goes through ggBasic.getRelativePath with the document's path before the
            // existence check.
            string fullPath = string.IsNullOrEmpty(doc.Path) ? modelPath : ggBasic.getRelativePath(modelPath, doc.Path);
            if (File.Exists(fullPath))
                return new DatabaseIfc(fullPath);
            // The message shows the stored string, not the resolved path.
            Rhino.UI.Dialogs.ShowMessage(StringTable.DecodeString(22431) + modelPath, StringTable.DecodeString(22514), ShowMessageButton.OK, ShowMessageIcon.Error);
            return null;
        }
        /// <summary>
        /// Keeps exactly one of two document string keys filled. A path to an existing file goes
        /// under the first key and clears the second; any other value goes under the second and
        /// clears the first. The existence test uses ggBasic.getRelativePath unless doc is null,
        /// but the writes always go to the active document.
        /// </summary>
        internal void StoreModelPath(string modelPath, RhinoDoc doc)
        {
            string fullPath = doc == null ? modelPath : ggBasic.getRelativePath(modelPath, doc.Path);
            if (File.Exists(fullPath))
            {
                RhinoDoc.ActiveDoc.Strings.SetString(StringTable.DecodeString(22493), modelPath);
                RhinoDoc.ActiveDoc.Strings.SetString(StringTable.DecodeString(22287), "");
            }
            else
            {
                RhinoDoc.ActiveDoc.Strings.SetString(StringTable.DecodeString(22287), modelPath);
                RhinoDoc.ActiveDoc.Strings.SetString(StringTable.DecodeString(22493), "");
            }
        }
        /// <summary>
        /// Clears one key, then stores modelPath under another, both in the active document.
        /// </summary>
        internal void StoreSelectedModelPath(string modelPath)
        {
            RhinoDoc.ActiveDoc.Strings.SetString(StringTable.DecodeString(22377), "");
            RhinoDoc.ActiveDoc.Strings.SetString(StringTable.DecodeString(22361), modelPath);
        }
        internal string GetStoredModelPath()
        {
            return RhinoDoc.ActiveDoc.Strings.GetValue(StringTable.DecodeString(20649));
        }
        /// <summary>
        /// Finds the candidate that stands for the same type in another file, trying looser keys in
        /// turn. First an exact, case-sensitive GlobalId. Then, for element types with a non-empty
        /// Tag, an equal Tag. Finally an equal Name (case-sensitive) together with an equal STEP
        /// class name (ignoring case). Two types with the same name but different classes therefore
        /// do not match; null is returned when no tier matches.
        /// </summary>
        private IfcTypeObject FindMatchingType(IfcTypeObject typeObject, List<IfcTypeObject> candidates)
        {
            IfcTypeObject result = candidates.FirstOrDefault(x => string.Compare(x.GlobalId, typeObject.GlobalId, false) == 0);
            if (result != null)
                return result;
            IfcElementType elementType = typeObject as IfcElementType;
            if (elementType != null && !string.IsNullOrEmpty(elementType.Tag))
            {
                result = candidates.OfType<IfcElementType>().FirstOrDefault(x => string.Compare(elementType.Tag, x.Tag, false) == 0);
                if (result != null)
                    return result;
            }
            string className = typeObject.StepClassName;
            return candidates.Where(x => string.Compare(x.Name, typeObject.Name, false) == 0).Where(x => string.Compare(x.StepClassName, className, true) == 0).FirstOrDefault();
        }
        /// <summary>
        /// Builds import options from the document's tolerances and number format, then applies two
        /// settings sources. Plug-in settings give the include and exclude filter strings. Command
        /// settings, when present, override those strings and set every other flag. When azd() is
        /// not VALID this throws before any setting is read.
        /// </summary>
        private IfcObjectDefinition.RhinoGenerateOptions CreateImportOptions(RhinoDoc doc, PersistentSettings settingsCommand)
        {
            PersistentSettings pluginSettings = plugIn == null ? null : plugIn.Settings;
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(19299));
            // The document's absolute tolerance fills both of the first two tolerance parameters.
            IfcRepresentationItem.GeometryGenerateOptions geometryOptions = new IfcRepresentationItem.GeometryGenerateOptions(doc.ModelAbsoluteTolerance, doc.ModelAbsoluteTolerance, doc.ModelAngleToleranceRadians);
            IFormatProvider format = GetFormatProvider();
            IfcObjectDefinition.RhinoGenerateOptions options = new IfcObjectDefinition.RhinoGenerateOptions(geometryOptions, format);
            string included = "";
            string excluded = "";
            if (pluginSettings != null)
            {
                included = pluginSettings.GetString(StringTable.DecodeString(17566), "");
                // Without a stored value, the excluded filter falls back to a fixed decoded
                // default rather than to empty.
                excluded = pluginSettings.GetString(StringTable.DecodeString(17414), StringTable.DecodeString(17424));
            }
            if (settingsCommand != null)
            {
                // Each command-level read uses the plug-in value as its default, so command
                // settings win only where they hold the key.
                included = settingsCommand.GetString(StringTable.DecodeString(17566), included);
                excluded = settingsCommand.GetString(StringTable.DecodeString(17414), excluded);
                options.MaterialsFromPresentationStyle = settingsCommand.GetBool(StringTable.DecodeString(17837), false);
                options.RepresentationMapsAsBlocks = settingsCommand.GetEnumValue(StringTable.DecodeString(17804), IfcObjectDefinition.RhinoGenerateOptions.RepMapsAsBlocks.MultipleUses);
                options.LayerMode = settingsCommand.GetEnumValue(StringTable.DecodeString(17820), IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc);
                geometryOptions.FixAndImproveGeometry = settingsCommand.GetBool(StringTable.DecodeString(17898), false);
                geometryOptions.IgnoreUnsuccessfulBooleanDifference = settingsCommand.GetBool(StringTable.DecodeString(17916), false);
                // Each flag takes the default written here when the command settings lack its key;
                // the unweld angle default is in radians.
                geometryOptions.MeshUnweldAngleRadians = settingsCommand.GetDouble(StringTable.DecodeString(17696), 0.3839724354387525);
                options.LocalCoordinatesProjectedOrSite = settingsCommand.GetBool(StringTable.DecodeString(17723), false);
                options.LayersForSpaces = settingsCommand.GetBool(StringTable.DecodeString(17691), false);
                options.SaveGlobalIdToLayer = settingsCommand.GetBool(StringTable.DecodeString(17771), true);
                options.UserTextFromProperties = settingsCommand.GetBool(StringTable.DecodeString(17781), false);
                options.PrefixUserTextPropertySetName = settingsCommand.GetBool(StringTable.DecodeString(17747), true);
                options.AssemblyCreationMode = settingsCommand.GetEnumValue(StringTable.DecodeString(18097), IfcObjectDefinition.RhinoGenerateOptions.AssemblyMode.Default);
                geometryOptions.ConnectedFaceSetsAsMesh = settingsCommand.GetBool(StringTable.DecodeString(18058), true);
                geometryOptions.ProfileFillets = settingsCommand.GetBool(StringTable.DecodeString(18146), true);
            }
            // An empty filter string means no filter object at all, not a filter that matches
            // nothing.
            options.IncludedFilter = string.IsNullOrEmpty(included) ? null : new ApplicableFilter(included);
            options.ExcludedFilter = string.IsNullOrEmpty(excluded) ? null : new ApplicableFilter(excluded);
            // These two flags come only from command settings and are false when there are none.
            options.GroupAggregatedElements = settingsCommand != null && settingsCommand.GetBool(StringTable.DecodeString(18157), false);
            options.MechanicalFastenersAsPoints = settingsCommand != null && settingsCommand.GetBool(StringTable.DecodeString(18131), false);
            return options;
        }
        /// <summary>
        /// Writes import choices back to settings. The filter strings go to both plug-in and
        /// command settings; all other flags go only to command settings, so with settingsCommand
        /// null only the filters are kept. A null filter is stored as an empty string.
        /// </summary>
        private void SaveImportOptions(IfcObjectDefinition.RhinoGenerateOptions options, PersistentSettings settingsCommand)
        {
            PersistentSettings pluginSettings = plugIn == null ? null : plugIn.Settings;
            IfcRepresentationItem.GeometryGenerateOptions geometryOptions = options.GeometryOptions;
            string included = options.IncludedFilter == null ? "" : options.IncludedFilter.ubo;
            string excluded = options.ExcludedFilter == null ? "" : options.ExcludedFilter.ubo;
            if (pluginSettings != null)
            {
                pluginSettings.SetString(StringTable.DecodeString(17927), included);
                pluginSettings.SetString(StringTable.DecodeString(17986), excluded);
            }
            if (settingsCommand == null)
                return;
            settingsCommand.SetString(StringTable.DecodeString(17927), included);
            settingsCommand.SetString(StringTable.DecodeString(17986), excluded);
            settingsCommand.SetBool(StringTable.DecodeString(18004), options.GroupAggregatedElements);
            settingsCommand.SetBool(StringTable.DecodeString(18364), options.MechanicalFastenersAsPoints);
            settingsCommand.SetBool(StringTable.DecodeString(18328), options.MaterialsFromPresentationStyle);
            settingsCommand.SetEnumValue(StringTable.DecodeString(18427), options.RepresentationMapsAsBlocks);
            settingsCommand.SetBool(StringTable.DecodeString(18379), geometryOptions.FixAndImproveGeometry);
            settingsCommand.SetBool(StringTable.DecodeString(18217), geometryOptions.IgnoreUnsuccessfulBooleanDifference);
            settingsCommand.SetEnumValue(StringTable.DecodeString(18189), options.AssemblyCreationMode);
            settingsCommand.SetEnumValue(StringTable.DecodeString(18278), options.LayerMode);
            settingsCommand.SetBool(StringTable.DecodeString(18294), options.LayersForSpaces);
            settingsCommand.SetBool(StringTable.DecodeString(18254), options.SaveGlobalIdToLayer);
            settingsCommand.SetBool(StringTable.DecodeString(16562), options.LocalCoordinatesProjectedOrSite);
            settingsCommand.SetBool(StringTable.DecodeString(16530), geometryOptions.ConnectedFaceSetsAsMesh);
            settingsCommand.SetBool(StringTable.DecodeString(16618), geometryOptions.ProfileFillets);
            settingsCommand.SetDouble(StringTable.DecodeString(16629), geometryOptions.MeshUnweldAngleRadians);
            settingsCommand.SetBool(StringTable.DecodeString(16588), options.UserTextFromProperties);
            settingsCommand.SetBool(StringTable.DecodeString(16426), options.PrefixUserTextPropertySetName);
        }

        #endregion
        #region Commands
        /// <summary>
        /// Returns 0 when FileValidator.Validator.azx() is true and 3 otherwise. These match the
        /// integer values of Result.Success and Result.Failure, which other methods here return
        /// through casts.
        /// </summary>
        public int updateLicense()
        {
            return FileValidator.Validator.azx() ? 0 : 3;
        }

        /// <summary>
        /// Builds a text from the host's executable version, service release, full version and
        /// build date, plus decoded fragments around the plug-in name and number. It then starts a
        /// process on a decoded prefix followed by that text. The result is always Success; an
        /// exception from Process.Start is not caught here.
        /// </summary>
        public Result requestSupport()
        {
            int iExeVersion = Rhino.RhinoApp.ExeVersion;
            string exeVersion = iExeVersion.ToString();
            int iExeServiceRelease = Rhino.RhinoApp.ExeServiceRelease;
            string exeServiceRelease = iExeServiceRelease.ToString();
            string buildDate = Rhino.RhinoApp.BuildDate.ToString(StringTable.DecodeString(7816));
            string version = Rhino.RhinoApp.Version.ToString();
            string locale = string.Format(StringTable.DecodeString(7831), exeVersion, exeServiceRelease, version, buildDate);
            string subject = "";
            subject += StringTable.DecodeString(7920);

            subject += StringTable.DecodeString(7716) + LicenseConstants.arp + LicenseConstants.tkm.ToString() + StringTable.DecodeString(7779);

            subject += StringTable.DecodeString(7754) + locale + StringTable.DecodeString(8074);
            subject += StringTable.DecodeString(8085);
            subject += StringTable.DecodeString(8154);
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            string mailLink = StringTable.DecodeString(7954);
            mailLink += StringTable.DecodeString(8026) + subject;
            process.StartInfo.FileName = mailLink;
            process.Start();
            return Result.Success;
        }
        public Result requestLicense()
        {
            FileValidator.aza();
            return Result.Success;
        }
        /// <summary>
        /// Gives 0 when the watcher accepts Suspend and 3 otherwise. It acts on Instance's watcher,
        /// which is this object's only if this was the last one constructed.
        /// </summary>
        public int disableEventWatcher()
        {
            return Instance.eventWatcher.Suspend() ? 0 : 3;
        }
        /// <summary>
        /// Asks for a folder, starting at a decoded default path, and exports the shared structural
        /// catalogue there. Closing the dialog without OK gives Failure.
        /// </summary>
        public Result exportCat()
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.SelectedPath = StringTable.DecodeString(20665);
            if (folderDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return Result.Failure;
            Structure.StructureModel.mCatalogue.ExportToFolder(folderDialog.SelectedPath);
            return Result.Success;
        }
        /// <summary>
        /// Reads an XML file chosen by the user, converts its dataset to an IFC project, and writes
        /// it where the user asks. Any exception in reading, parsing, converting or writing is
        /// swallowed without a message.
        /// </summary>
        public bool ConvertInfraGMLToIfc()
        {
            Rhino.UI.OpenFileDialog fileDialog = new Rhino.UI.OpenFileDialog();
            fileDialog.Filter = StringTable.DecodeString(20702);
            if (!fileDialog.ShowOpenDialog())
                return false;
            if (string.IsNullOrEmpty(fileDialog.FileName))
                return false;
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external DTDs or entities that the
                // file references.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileDialog.FileName);
                IfcProject project = LandInfraDataset.Parse(xmlDocument.DocumentElement).ToIfcProject();
                string savePath = UtilityIFC.SeekSavePath();
                // Cancelling the save dialog skips writing without a message.
                if (!string.IsNullOrEmpty(savePath))
                    project.Database.WriteFile(savePath);
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Brings a LandXML project straight into the active document instead of writing a file, as
        /// ConvertLandXMLToIfc does. Throws when azd() is not VALID; a cancelled open dialog gives
        /// false.
        /// </summary>
        public bool ImportLandXML()
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(20524));
            LandXmlDocument landXml = LandXmlDocument.OpenFromDialog();
            if (landXml == null)
                return false;
            List<string> messages = new List<string>();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The deviation tolerance is the document's absolute tolerance converted to metres. If
            // mScaleFromCAD is 0.001, a tolerance of 0.01 becomes 0.00001.
            ConfigLandXMLToIfc config = new ConfigLandXMLToIfc() { DeviationToleranceInMetres = doc.ModelAbsoluteTolerance * SolviFen.GGRhino.mScaleFromCAD };
            List<BaseClassIfc> created = new List<BaseClassIfc>();
            IfcProject project = landXml.CreateProject(config, ref messages, created);
            // Messages collected during conversion are printed before the import, whatever they
            // report.
            foreach (string message in messages)
                ggBasic.printMessage(message);
            IFormatProvider format = Instance.GetFormatProvider();
            // Geometry options for the import come from the new project's database, not from the
            // document tolerance used above.
            return project.Database.ImportModel(doc, true, new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(project.Database), format));
        }
        /// <summary>
        /// Opens each file in a chosen folder whose extension equals either of two decoded
        /// extensions (ignoring case). For each one it sets one named input to true, runs the
        /// solver and closes the document. Subfolders are not searched, and a cancelled folder
        /// dialog gives false.
        /// </summary>
        public bool BatchGrasshopper()
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(20980));
            ggBasic.printMessage(StringTable.DecodeString(20801));
            ggBasic.printMessage(StringTable.DecodeString(21219));
            Eto.Forms.SelectFolderDialog folderDialog = new Eto.Forms.SelectFolderDialog();
            if (folderDialog.ShowDialog((Eto.Forms.Window)null) != Eto.Forms.DialogResult.Ok)
                return false;
            string[] files = Directory.GetFiles(folderDialog.Directory);
            // The host's script interface is reached late-bound, as this assembly does not
            // reference Grasshopper.
            object grasshopper = Rhino.RhinoApp.GetPlugInObject(StringTable.DecodeString(20994));
            bool run = true;
            foreach (string file in files)
            {
                string extension = Path.GetExtension(file);
                if (string.Compare(extension, StringTable.DecodeString(21088), true) != 0 && string.Compare(extension, StringTable.DecodeString(21092), true) != 0)
                    continue;
                // The calls run in the order open, assign, solve, close for each file, so each
                // document is closed before the next file is opened.
                Microsoft.VisualBasic.Interaction.CallByName(grasshopper, "OpenDocument", Microsoft.VisualBasic.CallType.Method, file);
                Microsoft.VisualBasic.Interaction.CallByName(grasshopper, "AssignDataToParameter", Microsoft.VisualBasic.CallType.Method, StringTable.DecodeString(21097), run);
                Microsoft.VisualBasic.Interaction.CallByName(grasshopper, "RunSolver", Microsoft.VisualBasic.CallType.Method, false);
                Microsoft.VisualBasic.Interaction.CallByName(grasshopper, "CloseDocument", Microsoft.VisualBasic.CallType.Method);
            }
            return true;
        }
        /// <summary>
        /// Throws when azd() is not VALID; a cancelled dialog gives false. Otherwise the chosen
        /// path goes to nq.fsc, and the returned object is written through its own parameterless
        /// WriteFile.
        /// </summary>
        public bool Convert12dAtoIfc()
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(21115));
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Filter = StringTable.DecodeString(21494);
            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;
            nq converter = new nq();
            converter.fsc(fileDialog.FileName).WriteFile();
            return true;
        }
        /// <summary>
        /// Copies two specific single-value properties from matching types in a first file into a
        /// named property set on the types of a second file, then saves the second file under a new
        /// path. Each of the three dialogs can cancel with false; cancelling the save leaves both
        /// files unchanged on disk.
        /// </summary>
        public bool AdoptClassification()
        {
            string path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            DatabaseIfc source = new DatabaseIfc(path);
            List<IfcTypeObject> sourceTypes = source.Context.DeclaredTypes();
            path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            DatabaseIfc db = new DatabaseIfc(path);
            foreach (IfcTypeObject typeObject in db.Context.DeclaredTypes())
            {
                // A new list for each type, so properties found for one type are never applied to
                // the next.
                List<IfcProperty> properties = new List<IfcProperty>();
                IfcTypeObject match = FindMatchingType(typeObject, sourceTypes);
                if (match != null)
                {
                    // The properties are brought across through db.Factory.Duplicate with db's
                    // tolerance, so the property set below receives entities made by the target
                    // database's factory.
                    DuplicateOptions dup = new DuplicateOptions(db.Tolerance);
                    IfcPropertySingleValue firstProperty = match.FindProperty(StringTable.DecodeString(21451)) as IfcPropertySingleValue;
                    if (firstProperty != null)
                        properties.Add(db.Factory.Duplicate(firstProperty, dup));
                    IfcPropertySingleValue secondProperty = match.FindProperty(StringTable.DecodeString(21289)) as IfcPropertySingleValue;
                    if (secondProperty != null)
                        properties.Add(db.Factory.Duplicate(secondProperty, dup));
                }
                // Types with no match, or whose match has neither property, are left untouched. An
                // existing property set with the decoded name is reused; otherwise one is created
                // on the type.
                if (properties.Count > 0)
                {
                    IfcPropertySet propertySet = typeObject.FindPropertySet(StringTable.DecodeString(21264)) as IfcPropertySet;
                    if (propertySet == null)
                        propertySet = new IfcPropertySet(typeObject, StringTable.DecodeString(21264));
                    foreach (IfcProperty property in properties)
                        propertySet[property.Name] = property;
                }
            }
            path = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(path))
                return false;
            db.WriteFile(path);
            return true;
        }
        /// <summary>
        /// Throws when azd() is not VALID, prints a blank line and a heading, then leaves all work
        /// and the result to ModelDecimator.DecimateFile.
        /// </summary>
        public bool DecimateIFC(string path, DecimateOptions repairOptions)
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(21354));
            ggBasic.printMessage("");
            ggBasic.printMessage(StringTable.DecodeString(19681));
            return new ModelDecimator().DecimateFile(path, repairOptions);
        }
        /// <summary>
        /// Throws when azd() is not VALID; otherwise MeshDeduplicator.DeduplicateFiles does the
        /// work and supplies the result.
        /// </summary>
        public bool DecimateIFCTriangulatedFaces(string path)
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(19474));
            return new MeshDeduplicator().DeduplicateFiles(path);
        }
        /// <summary>
        /// Within one file, finds two products by fixed decoded identifiers and gives the target a
        /// copy of the source's extruded solid. The copy replaces every item of the target's mapped
        /// representation, keeps the target's style, and takes the source's placement height while
        /// the target keeps its own X and Y. The file is then saved under a new path; if either
        /// product is missing, it is saved unchanged.
        /// </summary>
        public bool AdoptRepresentation()
        {
            string path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            DatabaseIfc db = new DatabaseIfc(path);
            IfcProduct target = db.Project.FindProduct(StringTable.DecodeString(19849));
            IfcProduct source = db.Project.FindProduct(StringTable.DecodeString(19936));
            if (target != null && source != null)
            {
                // The chain of casts and First calls expects a local placement with a 3D axis
                // placement, and a first representation whose first item is a mapped item wrapping
                // an extruded solid. Any other structure throws here.
                Point3d sourceLocation = ((source.ObjectPlacement as IfcLocalPlacement).RelativePlacement as IfcAxis2Placement3D).Location.Location;
                IfcExtrudedAreaSolid extrusion = (source.Representation.Representations.First().Items.First() as IfcMappedItem).MappingSource.MappedRepresentation.Items.First() as IfcExtrudedAreaSolid;
                // The copy is made in db itself. A result that is not an extruded solid skips the
                // whole replacement, and the file is still saved.
                IfcExtrudedAreaSolid duplicate = db.Factory.ForcedDuplicate(extrusion, new DuplicateOptions(db.Tolerance), "") as IfcExtrudedAreaSolid;
                if (duplicate != null)
                {
                    IfcMappedItem mappedItem = target.Representation.Representations.First().Items.First() as IfcMappedItem;
                    // The style is read before Items.Clear, because after clearing the original
                    // item is no longer reachable from the representation.
                    IfcStyledItem styledItem = mappedItem.MappingSource.MappedRepresentation.Items.First().StyledByItem;
                    mappedItem.MappingSource.MappedRepresentation.Items.Clear();
                    mappedItem.MappingSource.MappedRepresentation.Items.Add(duplicate);
                    IfcCartesianPoint point = ((target.ObjectPlacement as IfcLocalPlacement).RelativePlacement as IfcAxis2Placement3D).Location;
                    Point3d location = point.Location;
                    // Example: a target at (10, 20, 0) and a source at height 3 give a target
                    // location of (10, 20, 3).
                    point.Location3D = new Point3d(location.X, location.Y, sourceLocation.Z);
                    if (styledItem != null)
                        styledItem.Item = duplicate;
                }
            }
            path = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(path))
                return false;
            db.WriteFile(path);
            return true;
        }
        /// <summary>
        /// Writes each element of ActiveDatabase whose Tag equals the entered text (case-sensitive)
        /// to a new file, with the elements Extract returns for it and their hosts. Returns Failure
        /// when azc() is not VALID or no model is loaded, Cancel when the prompt or save dialog is
        /// dismissed, and Failure with a message when no element matches.
        /// </summary>
        public Result ExportByTag()
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                return Result.Failure;
            if (ActiveDatabase == null)
            {
                ggBasic.printMessage(StringTable.DecodeString(19963));
                return Result.Failure;
            }
            GetString getString = new GetString();
            getString.SetCommandPrompt(StringTable.DecodeString(19747));
            getString.Get();
            if (getString.Result() != GetResult.String)
                return Result.Cancel;
            string tag = getString.StringResult();
            string filePath = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(filePath))
                return Result.Cancel;
            // A set, so an element reached both directly and through another match is listed once.
            HashSet<string> globalIds = new HashSet<string>();
            foreach (IfcElement element in ActiveDatabase.OfType<IfcElement>())
            {
                if (string.Compare(element.Tag, tag, false) == 0)
                {
                    // Elements returned by Extract for a match are added whatever their own Tag
                    // is.
                    List<IfcElement> nested = element.Extract<IfcElement>();
                    globalIds.Add(element.GlobalId);
                    foreach (IfcElement nestedElement in nested)
                        globalIds.Add(nestedElement.GlobalId);
                }
            }
            if (globalIds.Count == 0)
            {
                ggBasic.printMessage(StringTable.DecodeString(19753));
                return Result.Failure;
            }
            // WriteProductsWithHosts decides what else goes into the file; this method only
            // supplies the ids.
            if (ActiveDatabase.WriteProductsWithHosts(filePath, globalIds))
            {
                ggBasic.printMessage(StringTable.DecodeString(19774) + filePath);
                return Result.Success;
            }
            return Result.Failure;
        }
        /// <summary>
        /// Same flow as ExportByTag, keyed on one GlobalId. The entered id is always in the set,
        /// even if no element carries it, and elements from Extract on the matching element are
        /// added. A false write prints a message and returns Failure.
        /// </summary>
        public Result ExportByGlobalId()
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                return Result.Failure;
            if (ActiveDatabase == null)
            {
                ggBasic.printMessage(StringTable.DecodeString(19727));
                return Result.Failure;
            }
            GetString getString = new GetString();
            getString.SetCommandPrompt(StringTable.DecodeString(19831));
            getString.Get();
            if (getString.Result() != GetResult.String)
                return Result.Cancel;
            string globalId = getString.StringResult();
            string filePath = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(filePath))
                return Result.Cancel;
            HashSet<string> globalIds = new HashSet<string>();
            globalIds.Add(globalId);
            foreach (IfcElement element in ActiveDatabase.OfType<IfcElement>())
            {
                if (string.Compare(element.GlobalId, globalId, false) == 0)
                {
                    foreach (IfcElement nestedElement in element.Extract<IfcElement>())
                        globalIds.Add(nestedElement.GlobalId);
                }
            }
            if (globalIds.Count == 0)
                return Result.Failure;
            if (ActiveDatabase.WriteProductsWithHosts(filePath, globalIds))
            {
                ggBasic.printMessage(StringTable.DecodeString(19782) + filePath);
                return Result.Success;
            }
            ggBasic.printMessage(StringTable.DecodeString(19799));
            return Result.Failure;
        }
        /// <summary>
        /// Converts a LandXML file chosen in a dialog into a project of release IFC4X3_ADD2 and
        /// writes it through the database's parameterless WriteFile, returning that write's result.
        /// The tolerance comes from the active document, as in ImportLandXML.
        /// </summary>
        public bool ConvertLandXMLToIfc()
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(20142));
            LandXmlDocument landXml = LandXmlDocument.OpenFromDialog();
            if (landXml == null)
                return false;
            ConfigLandXMLToIfc config = new ConfigLandXMLToIfc() { DeviationToleranceInMetres = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance * SolviFen.GGRhino.mScaleFromCAD };
            config.Release = ReleaseVersion.IFC4X3_ADD2;
            List<string> messages = new List<string>();
            List<BaseClassIfc> created = new List<BaseClassIfc>();
            IfcProject project = landXml.CreateProject(config, ref messages, created);
            foreach (string message in messages)
                ggBasic.printMessage(message);
            return project.Database.WriteFile();
        }
        /// <summary>
        /// Prints a heading before checking azd(), which throws when it is not VALID; a cancelled
        /// or empty file choice gives false. The file is converted with crp for release IFC4 and
        /// written through WriteFile without a path.
        /// </summary>
        public bool ConvertDSTVToIfc()
        {
            ggBasic.printMessage(StringTable.DecodeString(20005));
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(20084));
            Rhino.UI.OpenFileDialog fileDialog = new Rhino.UI.OpenFileDialog();
            fileDialog.Filter = StringTable.DecodeString(20467);
            if (!fileDialog.ShowOpenDialog())
                return false;
            if (string.IsNullOrEmpty(fileDialog.FileName))
                return false;
            DatabaseDSTV dstv = new DatabaseDSTV(fileDialog.FileName);
            return dstv.crp(ReleaseVersion.IFC4).Database.WriteFile();
        }
        /// <summary>
        /// Static, so it uses no instance state. Loads the chosen file into DatabaseCIS2, converts
        /// it to a building, and writes that building's database; a null building gives false
        /// without writing.
        /// </summary>
        public static bool ConvertStpToIfc()
        {
            ggBasic.printMessage(StringTable.DecodeString(20422));
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(20241));
            Rhino.UI.OpenFileDialog fileDialog = new Rhino.UI.OpenFileDialog();
            fileDialog.Filter = StringTable.DecodeString(18572);
            if (!fileDialog.ShowOpenDialog())
                return false;
            if (string.IsNullOrEmpty(fileDialog.FileName))
                return false;
            DatabaseCIS2 cis2 = new DatabaseCIS2();
            cis2.LoadFile(fileDialog.FileName);
            IfcBuilding building = cis2.ConvertToIfc();
            if (building == null)
                return false;
            return building.Database.WriteFile();
        }
        /// <summary>
        /// Lets UtilityIFC.DiffIFC choose and compare two files, then adds each product of the
        /// revised model to the active document. The layer and colour follow the owner history's
        /// change action: green for ADDED, orange for MODIFIED, red for DELETED, gray for anything
        /// else, including products with no owner history. Throws when azf() is not VALID; returns
        /// true without drawing when DiffIFC leaves revised null.
        /// </summary>
        public bool DiffIfc()
        {
            DatabaseIfc original = null;
            DatabaseIfc revised = null;
            if (FileValidator.Validator.azf() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(18659));
            if (!UtilityIFC.DiffIFC(ref original, ref revised))
                return false;
            if (revised == null)
                return true;
            System.Drawing.Color addedColor = System.Drawing.Color.Green;
            System.Drawing.Color modifiedColor = System.Drawing.Color.Orange;
            System.Drawing.Color deletedColor = System.Drawing.Color.Red;
            System.Drawing.Color unchangedColor = System.Drawing.Color.Gray;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The four status layers are created under a blue parent, which is itself placed below
            // the document's current layer.
            Layer diffLayer = SolviFen.GGRhino.CreateLayer(doc, StringTable.DecodeString(18462), RhinoDoc.ActiveDoc.Layers.CurrentLayer, System.Drawing.Color.Blue);
            Layer addedLayer = SolviFen.GGRhino.CreateLayer(doc, StringTable.DecodeString(18534), diffLayer, addedColor);
            Layer modifiedLayer = SolviFen.GGRhino.CreateLayer(doc, StringTable.DecodeString(18536), diffLayer, modifiedColor);
            Layer deletedLayer = SolviFen.GGRhino.CreateLayer(doc, StringTable.DecodeString(18545), diffLayer, deletedColor);
            Layer unchangedLayer = SolviFen.GGRhino.CreateLayer(doc, StringTable.DecodeString(18553), diffLayer, unchangedColor);
            foreach (IfcProduct revisedProduct in revised.OfType<IfcProduct>())
            {
                IfcProduct product = revisedProduct;
                IfcOwnerHistory ownerHistory = product.OwnerHistory;
                Layer layer = unchangedLayer;
                System.Drawing.Color color = unchangedColor;
                if (ownerHistory != null)
                {
                    if (ownerHistory.ChangeAction == IfcChangeActionEnum.ADDED)
                    {
                        layer = addedLayer;
                        color = addedColor;
                    }
                    else if (ownerHistory.ChangeAction == IfcChangeActionEnum.DELETED)
                    {
                        // A deleted product is drawn from the original model, looked up by its
                        // GlobalId, so its geometry is shown as it was before removal.
                        product = original.Context.FindProduct(product.GlobalId);
                        layer = deletedLayer;
                        color = deletedColor;
                    }
                    else if (ownerHistory.ChangeAction == IfcChangeActionEnum.MODIFIED)
                    {
                        layer = modifiedLayer;
                        color = modifiedColor;
                    }
                }
                // Products without a representation produce no Rhino objects.
                if (product.Representation != null)
                {
                    foreach (Guid id in product.AddToRhinoDocument(doc, layer))
                    {
                        RhinoObject rhinoObject = doc.Objects.Find(id);
                        if (rhinoObject != null)
                        {
                            ObjectAttributes attributes = rhinoObject.Attributes;
                            // ColorFromObject makes the object's own colour win over its layer's
                            // colour; ModifyAttributes with quiet set to true applies it without
                            // prompts.
                            attributes.ColorSource = ObjectColorSource.ColorFromObject;
                            attributes.ObjectColor = color;
                            RhinoDoc.ActiveDoc.Objects.ModifyAttributes(id, attributes, true);
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Passes an empty path to ModelArchive.OpenArchive and always returns true.
        /// </summary>
        public bool OpenBcf(RhinoDoc doc)
        {
            ModelArchive.OpenArchive(doc, "");
            return true;
        }
        /// <summary>
        /// Extracts a model archive. Interactive runs take the file from an open dialog and offer
        /// no folder choice. Scripted runs read the path at the command line, where the folder
        /// option may set a target folder any number of times first. An empty folderPath is passed
        /// through to ModelArchive.ExtractToFolder, and the path it returns is printed.
        /// </summary>
        public bool BcfUnzip(RunMode mode)
        {
            string filePath = "";
            string folderPath = "";
            if (mode == RunMode.Interactive)
            {
                string filter = StringTable.DecodeString(18852);
                Rhino.UI.OpenFileDialog fileDialog = new Rhino.UI.OpenFileDialog();
                fileDialog.Filter = filter;
                if (!fileDialog.ShowOpenDialog())
                    return false;
                filePath = fileDialog.FileName;
            }
            else
            {
                GetString getString = new GetString();
                getString.SetCommandPrompt(StringTable.DecodeString(18829));
                int folderOption = getString.AddOption(StringTable.DecodeString(18837), "", false);
                GetResult result = getString.Get();
                // Each option pick asks for the folder, then prompts for the file path again. Only
                // Cancel aborts; any other result reads the string result as the path.
                while (result == GetResult.Option)
                {
                    CommandLineOption option = getString.Option();
                    if (option.Index == folderOption)
                        Rhino.Input.RhinoGet.GetString(StringTable.DecodeString(18837), true, ref folderPath);
                    result = getString.Get();
                }
                if (result == GetResult.Cancel)
                    return false;
                filePath = getString.StringResult();
            }
            string extractedPath = ModelArchive.ExtractToFolder(filePath, folderPath);
            ggBasic.printMessage(StringTable.DecodeString(18917) + extractedPath);
            return true;
        }
        /// <summary>
        /// Compresses a folder into an archive. In interactive mode the archive path comes from a
        /// save dialog, and the folder is that path without its extension: saving a/b/issues with
        /// any extension packs folder a/b/issues. A missing folder or an empty result from
        /// CompressFolder prints a message and returns false.
        /// </summary>
        public bool BcfZip(RunMode mode)
        {
            ggBasic.printMessage(StringTable.DecodeString(18939));
            ggBasic.printMessage(StringTable.DecodeString(18802));
            string filePath = "";
            string folderPath = "";
            if (mode == RunMode.Interactive)
            {
                string filter = StringTable.DecodeString(19101);
                Rhino.UI.SaveFileDialog fileDialog = new Rhino.UI.SaveFileDialog();
                fileDialog.Filter = filter;
                if (!fileDialog.ShowSaveDialog())
                    return false;
                filePath = fileDialog.FileName;
            }
            if (string.IsNullOrEmpty(folderPath))
                folderPath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
            if (!Directory.Exists(folderPath))
            {
                ggBasic.printMessage(StringTable.DecodeString(19156) + folderPath);
                return false;
            }
            string archivePath = ModelArchive.CompressFolder(folderPath, filePath);
            if (string.IsNullOrEmpty(archivePath))
            {
                ggBasic.printMessage(StringTable.DecodeString(18951) + folderPath);
                return false;
            }
            ggBasic.printMessage(StringTable.DecodeString(19051) + archivePath);
            return true;
        }
        /// <summary>
        /// Loads a file into ActiveDatabase, asking for a path when none is given, and adds its
        /// context as a new root of the IFC tree panel when that panel is open. Unlike most
        /// commands here, a failed azd() check prints a message and returns false instead of
        /// throwing. Any exception is printed and gives false.
        /// </summary>
        public bool LoadIFC(string filename)
        {
            try
            {
                if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                {
                    ggBasic.printMessage(StringTable.DecodeString(19383));
                    return false;
                }
                if (string.IsNullOrEmpty(filename))
                    filename = UtilityIFC.SeekOpenPath();
                if (string.IsNullOrEmpty(filename))
                    return false;
                ActiveDatabase = new DatabaseIfc(filename);
                Forms.IFCTreeView treeView = Rhino.UI.Panels.GetPanel<Forms.IFCTreeView>(RhinoDoc.ActiveDoc);
                if (treeView != null && treeView.treeStrategy != null && ActiveDatabase.Context != null)
                {
                    Forms.TreeViewStrategyIfc strategy = treeView.treeStrategy;
                    // The root node is bound to the panel's strategy before it is added and
                    // reloaded, so the tree refreshes that node.
                    Forms.TreeNodeBaseIfc rootNode = ActiveDatabase.Context.RequestRootNode(null, false, "");
                    rootNode.TreeGrid = strategy;
                    strategy.RootItems.Add(rootNode);
                    strategy.ReloadItem(rootNode);
                }
                ggBasic.printMessage(StringTable.DecodeString(19250) + filename);
                return true;
            }
            catch (Exception e)
            {
                ggBasic.printMessage(e.Message);
            }
            return false;
        }
        /// <summary>
        /// Opens one file into ActiveDatabase and imports it into doc with the given options,
        /// asking for a file when filename is empty. The options object is changed: SourceFileName
        /// becomes the file name without its folder. An exception prints the message, the stack
        /// trace, any inner exception and the source, then gives false.
        /// </summary>
        public bool ImportModel(RhinoDoc doc, string filename, bool showDialogs, IfcObjectDefinition.RhinoGenerateOptions options)
        {
            string path = filename;
            if (string.IsNullOrEmpty(path))
                path = DatabaseIfc.AskFileToRead(showDialogs);
            if (string.IsNullOrEmpty(path))
                return false;
            try
            {
                ActiveDatabase = new DatabaseIfc(path);
                options.SourceFileName = Path.GetFileName(path);
                return ActiveDatabase.ImportModel(doc, showDialogs, options);
            }
            catch (Exception e)
            {
                ggBasic.printMessage(e.Message + StringTable.DecodeString(19229) + e.StackTrace);
                if (e.InnerException != null)
                    ggBasic.printMessage(e.InnerException.Message + StringTable.DecodeString(19229) + e.InnerException.StackTrace);
                ggBasic.printMessage(e.Source);
            }
            return false;
        }
        /// <summary>
        /// Wraps a single file name in a list, or passes null when it is empty so the list overload
        /// asks for a file. Any exception is printed and gives false.
        /// </summary>
        public bool ImportModel(RhinoDoc doc, string filename, bool showDialogs, PersistentSettings settingsCommand)
        {
            try
            {
                List<string> filenames = null;
                if (!string.IsNullOrEmpty(filename))
                    filenames = new List<string>() { filename };
                return ImportModel(doc, filenames, showDialogs, settingsCommand);
            }
            catch (Exception e)
            {
                ggBasic.printMessage(e.Message);
            }
            return false;
        }
        /// <summary>
        /// Only the first file goes through the full import with dialogs. The remaining files are
        /// added with AddToDocument using the same options. If the first import fails, the others are skipped
        /// and the options are not saved.
        /// </summary>
        public bool ImportModel(RhinoDoc doc, List<string> filenames, bool showDialogs, PersistentSettings settingsCommand)
        {
            // One options object serves every file, so SourceFileName is overwritten for each file
            // before its import.
            IfcObjectDefinition.RhinoGenerateOptions options = CreateImportOptions(doc, settingsCommand);
            bool result = true;
            // With no names, one import runs with a file dialog.
            if (filenames == null || filenames.Count == 0)
                result = ImportModel(doc, "", showDialogs, options);
            else
            {
                result = ImportModel(doc, filenames[0], showDialogs, options);
                if (result)
                {
                    foreach (string filename in filenames.Skip(1))
                    {
                        ggBasic.printMessage(StringTable.DecodeString(16400) + filename);
                        // Each additional file gets its own database; ActiveDatabase keeps the
                        // first file's model.
                        DatabaseIfc db = new DatabaseIfc(filename);
                        options.SourceFileName = Path.GetFileName(filename);
                        db.AddToDocument(doc, options);
                    }
                }
            }
            if (!result)
                return false;
            SaveImportOptions(options, settingsCommand);
            return true;
        }
        /// <summary>
        /// Starts the summary on a background task and returns true at once; the command neither
        /// waits for the task nor sees its result.
        /// </summary>
        public bool SummarizeFileSize()
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(16488));
            string path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            ggBasic.printMessage(StringTable.DecodeString(16479));
            Task.Factory.StartNew(new Action<object>(SummarizeFile), path);
            return true;
        }
        /// <summary>
        /// For each chosen file, gives every product a GlobalId not already in that file's set and
        /// writes the file to a chosen folder under the same name and extension. A new set is used
        /// for each file. If the chosen folder is the files' own folder, the originals are
        /// overwritten.
        /// </summary>
        public bool EnforceUniqueGlobalIds()
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(16790));
            string[] paths = UtilityIFC.SeekOpenPaths();
            if (paths == null || paths.Length == 0)
                return false;
            // The folder dialog starts at the first chosen file's folder.
            string folder = Path.GetDirectoryName(paths[0]);
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.SelectedPath = folder;
            if (folderDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;
            foreach (string path in paths)
            {
                DatabaseIfc db = new DatabaseIfc(path);
                string name = Path.GetFileNameWithoutExtension(path);
                string extension = Path.GetExtension(path);
                IfcContext context = db.Context;
                List<IfcProduct> products = context.Extract<IfcProduct>();
                HashSet<string> globalIds = new HashSet<string>();
                foreach (IfcProduct product in products)
                    product.MakeGlobalIdUnique(globalIds, context);
                string outputPath = Path.Combine(folderDialog.SelectedPath, name + extension);
                db.WriteFile(outputPath);
                db.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Replaces every root's GlobalId with ParserIfc.HashGlobalID of the old id followed by the
        /// file name without extension. The new id thus depends only on the old id and the file
        /// name, and two files that share an id get different results when their names differ.
        /// Output naming matches EnforceUniqueGlobalIds.
        /// </summary>
        public bool ReviseGlobalIds()
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(16851));
            string[] paths = UtilityIFC.SeekOpenPaths();
            if (paths == null || paths.Length == 0)
                return false;
            string folder = Path.GetDirectoryName(paths[0]);
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.SelectedPath = folder;
            if (folderDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;
            foreach (string path in paths)
            {
                DatabaseIfc db = new DatabaseIfc(path);
                string name = Path.GetFileNameWithoutExtension(path);
                string extension = Path.GetExtension(path);
                // The full list of roots is taken before any id is rewritten.
                foreach (IfcRoot root in db.OfType<IfcRoot>().ToList())
                    root.GlobalId = ParserIfc.HashGlobalID(root.GlobalId + name);
                string outputPath = Path.Combine(folderDialog.SelectedPath, name + extension);
                db.WriteFile(outputPath);
                db.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Gives every root a new random Guid, so two runs on the same file give different ids.
        /// Output naming and overwrite behaviour match the other id commands.
        /// </summary>
        public bool RandomGlobalIds()
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(16652));
            string[] paths = UtilityIFC.SeekOpenPaths();
            if (paths == null || paths.Length == 0)
                return false;
            string folder = Path.GetDirectoryName(paths[0]);
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.SelectedPath = folder;
            if (folderDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;
            foreach (string path in paths)
            {
                DatabaseIfc db = new DatabaseIfc(path);
                string name = Path.GetFileNameWithoutExtension(path);
                string extension = Path.GetExtension(path);
                foreach (IfcRoot root in db.OfType<IfcRoot>().ToList())
                    root.Guid = Guid.NewGuid();
                string outputPath = Path.Combine(folderDialog.SelectedPath, name + extension);
                db.WriteFile(outputPath);
                db.Dispose();
            }
            return true;
        }
        public bool MergeModels()
        {
            return UtilityIFC.MergeModels();
        }
        /// <summary>
        /// Copies into a new database only the products that a temporary property set template
        /// finds applicable, or, with isExclusion true, only those it does not. The template's
        /// applicable entity list is productNames joined with a decoded separator, and IsApplicable
        /// does the matching. Products are duplicated without downstream references, and the write
        /// result is returned.
        /// </summary>
        public bool FilterIFC(string inputFilePath, IEnumerable<string> productNames, string outputFilePath, bool isExclusion)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(16713));
            DatabaseIfc db = new DatabaseIfc(inputFilePath);
            DatabaseIfc filtered = new DatabaseIfc(db);
            // The template is created in the source database, not in the output.
            IfcPropertySetTemplate template = new IfcPropertySetTemplate(db, StringTable.DecodeString(17079)) { ApplicableEntity = string.Join(StringTable.DecodeString(17086), productNames) };
            List<IfcProduct> products = db.Context.Extract<IfcProduct>();
            if (isExclusion)
            {
                foreach (IfcProduct product in products)
                {
                    if (!template.IsApplicable(product))
                        filtered.Factory.Duplicate(product, new DuplicateOptions(filtered.Tolerance) { DuplicateDownstream = false });
                }
            }
            else
            {
                foreach (IfcProduct product in products)
                {
                    if (template.IsApplicable(product))
                        filtered.Factory.Duplicate(product, new DuplicateOptions(filtered.Tolerance) { DuplicateDownstream = false });
                }
            }
            return filtered.WriteFile(outputFilePath);
        }
        /// <summary>
        /// Duplicates into a new database each top-level object of the context's decomposition for
        /// which DuplicateInsideBox reports a hit inside box, using db's tolerance. Returns null,
        /// rather than an empty database, when none does.
        /// </summary>
        public DatabaseIfc FilterIFCBoundingBox(DatabaseIfc db, BoundingBox box)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(17130));
            DatabaseIfc filtered = new DatabaseIfc(db);
            bool found = false;
            foreach (IfcObjectDefinition objectDefinition in db.Context.IsDecomposedBy.SelectMany(x => x.RelatedObjects))
                found = objectDefinition.DuplicateInsideBox(filtered, box, db.Tolerance) | found;
            if (!found)
                return null;
            return filtered;
        }
        /// <summary>
        /// Asks for a file and a length unit, with Metre preselected. It then changes the length
        /// unit of the whole database and writes the result through WriteFile without a path.
        /// </summary>
        public bool ChangeLengthUnits(PersistentSettings settings)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(17002));
            string path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            DatabaseIfc db = new DatabaseIfc(path);
            GetOption go = new GetOption();
            go.SetCommandPrompt(StringTable.DecodeString(16965));
            IfcUnitAssignment.Length length = IfcUnitAssignment.Length.Metre;
            int lengthOption = go.AddOptionEnumList(StringTable.DecodeString(16977), IfcUnitAssignment.Length.Metre);
            GetResult res = go.Get();
            while (res == GetResult.Option)
            {
                CommandLineOption option = go.Option();
                if (option.Index == lengthOption)
                    length = (IfcUnitAssignment.Length)option.CurrentListOptionIndex;
                res = go.Get();
            }
            // Any non-option result, Cancel included, ends the loop, and the conversion continues
            // with the last chosen unit.
            db.ChangeLengthUnit(length);
            db.WriteFile();
            db.Dispose();
            return true;
        }
        /// <summary>
        /// For every shape representation, rebuilds faceted breps and polygonal face sets as Rhino
        /// breps, merges coplanar faces within db.Tolerance, and swaps in the converted result
        /// while keeping style and layer links. Items that fail any step stay as they were. The
        /// output is written from a duplicate of the project, and both databases are disposed.
        /// </summary>
        public bool MergeCoPlanarFaces(PersistentSettings settings)
        {
            if (FileValidator.Validator.azd() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(17320));
            string path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            DatabaseIfc db = new DatabaseIfc(path);
            IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
            // Keyed by STEP id, so an item shared by several representations is converted once and
            // the same replacement is reused wherever it appears.
            Dictionary<int, IfcRepresentationItem> replacedItems = new Dictionary<int, IfcRepresentationItem>();
            IfcRepresentationItem.GeometryGenerateOptions generateOptions = new IfcRepresentationItem.GeometryGenerateOptions(db);
            IfcRepresentationItem.GeometryToIfcOptions toIfcOptions = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db);
            foreach (IfcShapeRepresentation shapeRepresentation in db.OfType<IfcShapeRepresentation>().ToList())
            {
                List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
                // The items are copied to a list first because the representation's own Items are
                // cleared and refilled after the loop.
                List<IfcRepresentationItem> existingItems = shapeRepresentation.Items.ToList();
                for (int index = 0; index < existingItems.Count; index++)
                {
                    IfcRepresentationItem item = existingItems[index];
                    IfcRepresentationItem replaced;
                    if (replacedItems.TryGetValue(item.StepId, out replaced))
                    {
                        items.Add(replaced);
                        continue;
                    }
                    Brep brep = null;
                    IfcFacetedBrep facetedBrep = item as IfcFacetedBrep;
                    if (facetedBrep != null)
                        brep = facetedBrep.getBrep(generateOptions, cache);
                    else
                    {
                        IfcPolygonalFaceSet faceSet = item as IfcPolygonalFaceSet;
                        if (faceSet != null)
                            brep = faceSet.getBrep(generateOptions, cache);
                    }
                    IfcRepresentationItem merged = null;
                    // Validity is checked before and after merging, so a merge that reports
                    // nothing merged or leaves an invalid brep keeps the original item.
                    if (brep != null && brep.IsValid && brep.MergeCoplanarFaces(db.Tolerance) && brep.IsValid)
                        merged = IfcGeometricRepresentationItem.ConvertBrepStyled(db, brep, toIfcOptions, null, Guid.Empty, new List<int>(), new List<BaseClassIfc>());
                    if (merged == null)
                    {
                        items.Add(item);
                        continue;
                    }
                    replacedItems[item.StepId] = merged;
                    if (item.StyledByItem != null)
                        item.StyledByItem.Item = merged;
                    // The merged item joins the layer assignment before the old one leaves it, so
                    // the assignment holds one of them at every step.
                    if (item.LayerAssignment != null)
                    {
                        item.LayerAssignment.AssignedItems.Add(merged);
                        item.LayerAssignment.AssignedItems.Remove(item);
                    }
                    items.Add(merged);
                }
                shapeRepresentation.Items.Clear();
                shapeRepresentation.Items.AddRange(items);
            }
            // The file written is the duplicated project's database, through its own WriteFile
            // without a path, not db.
            IfcProject project = db.Project.DuplicateProject(new DuplicateOptions(db.Tolerance));
            project.Database.WriteFile();
            db.Dispose();
            project.Database.Dispose();
            return true;
        }
        /// <summary>
        /// Reads six stored choices (a tolerance in metres and five toggles) and lets the user edit
        /// them at a command prompt. It saves them back, then writes an optimized copy of a chosen
        /// file. The tolerance is shown in the file's own length units and stored in metres.
        /// </summary>
        public bool OptimizeModel(PersistentSettings settings)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(17393));
            string path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return false;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            DatabaseIfc db = new DatabaseIfc(path);
            GetOption go = new GetOption();
            double tolerance = 0.005;
            // The angle tolerance comes from the active document, or from a fixed value in radians
            // when there is none; it is not offered at the prompt.
            double angleTolerance = doc == null ? 0.017453292519943295 : doc.ModelAngleToleranceRadians;
            if (!settings.TryGetDouble(StringTable.DecodeString(29914), out tolerance))
                tolerance = 0.005;
            bool optimizeFaceted = true;
            bool preserve = false;
            // A missing setting gives false here, despite the true in the declaration;
            // duplicateAxis below is the only toggle that defaults to true.
            if (!settings.TryGetBool(StringTable.DecodeString(29808), out optimizeFaceted))
                optimizeFaceted = false;
            if (!settings.TryGetBool(StringTable.DecodeString(29760), out preserve))
                preserve = false;
            bool commonPropertySets;
            if (!settings.TryGetBool(StringTable.DecodeString(29776), out commonPropertySets))
                commonPropertySets = false;
            bool commonGeometry;
            if (!settings.TryGetBool(StringTable.DecodeString(25810), out commonGeometry))
                commonGeometry = false;
            bool duplicateAxis;
            if (!settings.TryGetBool(StringTable.DecodeString(25821), out duplicateAxis))
                duplicateAxis = true;
            go.SetCommandPrompt(StringTable.DecodeString(25648));
            // Example: a stored 0.005 m in a file whose ScaleSI is 0.001 is shown as 5. If it is
            // kept, 5 × 0.001 stores 0.005 again.
            OptionDouble tolOpt = new OptionDouble(tolerance / db.ScaleSI);
            go.AddOptionDouble(StringTable.DecodeString(25612), ref tolOpt);
            go.AcceptNothing(true);
            OptionToggle facetedOpt = new OptionToggle(optimizeFaceted, StringTable.DecodeString(25698), StringTable.DecodeString(25709));
            go.AddOptionToggle(StringTable.DecodeString(25722), ref facetedOpt);
            OptionToggle preserveOpt = new OptionToggle(preserve, StringTable.DecodeString(25671), StringTable.DecodeString(25680));
            go.AddOptionToggle(StringTable.DecodeString(25692), ref preserveOpt);
            OptionToggle propertySetsOpt = new OptionToggle(commonPropertySets, StringTable.DecodeString(26093), StringTable.DecodeString(26107));
            go.AddOptionToggle(StringTable.DecodeString(26050), ref propertySetsOpt);
            OptionToggle geometryOpt = new OptionToggle(commonGeometry, StringTable.DecodeString(26093), StringTable.DecodeString(26107));
            go.AddOptionToggle(StringTable.DecodeString(26079), ref geometryOpt);
            OptionToggle axisOpt = new OptionToggle(duplicateAxis, StringTable.DecodeString(25698), StringTable.DecodeString(25892));
            go.AddOptionToggle(StringTable.DecodeString(25821), ref axisOpt);
            GetResult res = go.Get();
            // Toggle and number options update in place when picked, so the loop only keeps
            // prompting until Enter or another non-option result.
            while (res == GetResult.Option)
                res = go.Get();
            tolerance = tolOpt.CurrentValue;
            optimizeFaceted = facetedOpt.CurrentValue;
            preserve = preserveOpt.CurrentValue;
            commonPropertySets = propertySetsOpt.CurrentValue;
            commonGeometry = geometryOpt.CurrentValue;
            duplicateAxis = axisOpt.CurrentValue;
            settings.SetDouble(StringTable.DecodeString(29914), tolerance * db.ScaleSI);
            settings.SetBool(StringTable.DecodeString(29808), optimizeFaceted);
            settings.SetBool(StringTable.DecodeString(29760), preserve);
            settings.SetBool(StringTable.DecodeString(29776), commonPropertySets);
            settings.SetBool(StringTable.DecodeString(25810), commonGeometry);
            settings.SetBool(StringTable.DecodeString(25821), duplicateAxis);
            // The optimizer gets the tolerance in file units, as entered, together with the file's
            // own tolerance and the angle tolerance.
            IfcRepresentationItem.GeometryOptimizeOptions optimizeOptions = new IfcRepresentationItem.GeometryOptimizeOptions(tolOpt.CurrentValue, db.Tolerance, angleTolerance) { OptimizeFaceted = optimizeFaceted, PreserveFlag = preserve };
            DuplicateOptions dup = new DuplicateOptions(db.Tolerance);
            dup.CommonPropertySets = commonPropertySets;
            dup.CommonGeometry = commonGeometry;
            dup.DuplicateAxisRepresentations = duplicateAxis;
            // OptimizedCopy yields a new database, which is written through WriteFile without a
            // path; db itself is not written.
            db.OptimizedCopy(optimizeOptions, dup).WriteFile();
            return true;
        }
        /// <summary>
        /// Batch form of OptimizeModel. It prompts for a tolerance and a toggle, stores both, and
        /// asks for a folder. It then writes an optimized copy of each matching top-level file into
        /// a subfolder of that folder. The chosen folder is stored even when empty, and an empty
        /// choice returns false.
        /// </summary>
        public bool OptimizeFolderModels(PersistentSettings settings)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                throw new Exception(StringTable.DecodeString(26294));
            GetOption go = new GetOption();
            double tolerance = 0.005;
            if (!settings.TryGetDouble(StringTable.DecodeString(26325), out tolerance))
                tolerance = 0.005;
            bool toggleValue = true;
            if (!settings.TryGetBool(StringTable.DecodeString(26147), out toggleValue))
                toggleValue = true;
            go.SetCommandPrompt(StringTable.DecodeString(26163));
            // Here the tolerance is shown in document units: with mScaleToCAD 1000, a stored 0.005
            // m appears as 5, and an entered 5 is stored back as 0.005 m through mScaleFromCAD.
            OptionDouble tolOpt = new OptionDouble(tolerance * SolviFen.GGRhino.mScaleToCAD);
            go.AddOptionDouble(StringTable.DecodeString(26119), ref tolOpt);
            OptionToggle toggleOpt = new OptionToggle(toggleValue, StringTable.DecodeString(26133), StringTable.DecodeString(26147));
            go.AddOptionToggle(StringTable.DecodeString(26140), ref toggleOpt);
            go.AcceptNothing(true);
            GetResult res = go.Get();
            while (res == GetResult.Option)
                res = go.Get();
            tolerance = tolOpt.CurrentValue * SolviFen.GGRhino.mScaleFromCAD;
            toggleValue = toggleOpt.CurrentValue;
            settings.SetDouble(StringTable.DecodeString(26325), tolerance);
            settings.SetBool(StringTable.DecodeString(26147), toggleValue);
            string folder = "";
            Eto.Forms.SelectFolderDialog folderDialog = new Eto.Forms.SelectFolderDialog();
            if (folderDialog.ShowDialog((Eto.Forms.Window)null) == Eto.Forms.DialogResult.Ok)
                folder = folderDialog.Directory;
            settings.SetString(StringTable.DecodeString(26220), folder);
            if (string.IsNullOrEmpty(folder))
                return false;
            // Files are matched with a decoded pattern in the top folder only, so files already
            // written to the output subfolder are not picked up.
            List<string> files = Directory.GetFiles(folder, StringTable.DecodeString(26179), SearchOption.TopDirectoryOnly).ToList();
            string outputFolder = Path.Combine(folder, StringTable.DecodeString(26181));
            if (!Directory.Exists(outputFolder))
                Directory.CreateDirectory(outputFolder);
            for (int index = 0; index < files.Count; index++)
            {
                string file = files[index];
                ggBasic.printMessage(StringTable.DecodeString(26195) + file);
                DatabaseIfc db = new DatabaseIfc(file);
                ggBasic.printMessage(StringTable.DecodeString(7382) + file);
                // The metre tolerance is converted into each file's own units: 0.005 m in a file
                // with ScaleSI 0.001 becomes 5.
                IfcRepresentationItem.GeometryOptimizeOptions optimizeOptions = new IfcRepresentationItem.GeometryOptimizeOptions(tolerance / db.ScaleSI, db.Tolerance, db.ToleranceAngleRadians);
                DuplicateOptions dup = new DuplicateOptions(db.Tolerance);
                DatabaseIfc optimized = db.OptimizedCopy(optimizeOptions, dup);
                // The output name is the input name plus a decoded suffix, followed by the
                // original extension.
                string outputPath = Path.Combine(outputFolder, Path.GetFileNameWithoutExtension(file) + StringTable.DecodeString(7212) + Path.GetExtension(file));
                ggBasic.printMessage(StringTable.DecodeString(7231) + outputPath);
                optimized.WriteFile(outputPath);
            }
            return true;
        }
        /// <summary>
        /// Returns a new properties page on every call.
        /// </summary>
        public Rhino.UI.ObjectPropertiesPage GetIFCPanel()
        {
            return new IfcObjectPropertiesPage();
        }
        /// <summary>
        /// Builds a new database for mView from the layer tree under hostLayer and writes it to
        /// filePath. It sets serialization, tolerance and units, registers the document's
        /// materials, and pulls property set templates from the model stored with the document. It
        /// then works out a placement and optional map conversion, creates the project if hostLayer
        /// carries the project marker, and exports each child layer. Any exception ends with false
        /// and its message and stack in errorMessage.
        /// </summary>
        internal bool ExportModelToFile(ModelView mView, string filePath, Layer hostLayer, RhinoDoc doc, DatabaseIfc.ExportOptions options, ref string errorMessage)
        {
            DatabaseIfc db = null;
            try
            {
                db = new DatabaseIfc(mView);
                // GetSetting stores the default true when the setting is missing.
                db.SerializationOptions.WriteFullFilePath = Instance.GetSetting(StringTable.DecodeString(6308), true);
                db.Tolerance = options.GeometryOptions.Tolerance;
                db.FileName = filePath;
                Layer[] childLayers = hostLayer.GetChildren();
                List<Layer> layersUsed = new List<Layer>();
                List<int> checkedAssemblyPos = new List<int>();
                IfcUnitAssignment unitAssignment = new IfcUnitAssignment(db);
                // The file's length unit follows the document's model unit system.
                unitAssignment.SetUnits(IfcUnitAssignment.TranslateLength(doc.ModelUnitSystem));
                string key = hostLayer.GetUserString(StringTable.DecodeString(6278));
                GenerationFactory factory = new GenerationFactory(options.StyleFromMaterial);
                // Every document material is registered with the factory before any layer is
                // exported.
                foreach (Material m in doc.Materials)
                    factory.GetMaterial(db, m);
                // Templates come from the model found by LoadDatabaseFromDocument; when there is
                // none, none are added.
                DatabaseIfc templates = Instance.LoadDatabaseFromDocument(doc);
                if (templates != null && templates.Context != null)
                    factory.propertySetTemplates.AddRange(templates.Context.Extract<IfcPropertySetTemplate>());

                BoundingBox bb = doc.Objects.BoundingBox;
                Plane pl = Plane.WorldXY;
                IfcAxis2Placement3D placement = null;
                // Failures while working out the placement are swallowed, so the export goes on;
                // placement then stays null and the bounding-box fallback below applies.
                try
                {
                    // The construction plane name and the global-coordinate flag come from one
                    // document string section; an empty or unparsable flag leaves it false.
                    string rhinoConstructionPlaneName = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6396));
                    bool enforceGlobalCoordPlan = false;
                    string returnStr = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6363));
                    if (!string.IsNullOrEmpty(returnStr))
                        bool.TryParse(returnStr, out enforceGlobalCoordPlan);

                    Plane worldRefPlane = Plane.WorldXY;
                    // A plane name that is not found leaves the world XY plane in place.
                    if (!string.IsNullOrEmpty(rhinoConstructionPlaneName))
                    {
                        int cplanenamePos = doc.NamedConstructionPlanes.Find(rhinoConstructionPlaneName);
                        if (cplanenamePos >= 0)
                        {
                            ConstructionPlane cp = doc.NamedConstructionPlanes[cplanenamePos];
                            if (cp != null)
                            {
                                worldRefPlane = cp.Plane;
                            }
                        }
                    }
                    Plane referencePlane = Plane.WorldXY;
                    // With the flag set, the world origin and unit axis points are expressed in
                    // the named plane's coordinates, giving the plane that maps back to world; pl
                    // stays world XY. Example: a named plane at (100, 0, 0) with world axes turns
                    // the origin into (-100, 0, 0), so the reference plane sits at (-100, 0, 0).
                    if (enforceGlobalCoordPlan)
                    {
                        Point3d origin = Point3d.Origin;
                        Point3d xAxis = new Point3d(1, 0, 0);
                        Point3d yAxis = new Point3d(0, 1, 0);
                        Point3d transPoint = Point3d.Origin, transPtX = Point3d.Origin, transPtY = Point3d.Origin;
                        worldRefPlane.RemapToPlaneSpace(origin, out transPoint);
                        worldRefPlane.RemapToPlaneSpace(xAxis, out transPtX);
                        worldRefPlane.RemapToPlaneSpace(yAxis, out transPtY);
                        referencePlane = new Plane(transPoint, transPtX, transPtY);
                    }
                    else
                    {
                        // Without the flag, both the layer export plane pl and the placement plane
                        // are the named plane itself.
                        pl = worldRefPlane;
                        referencePlane = worldRefPlane;
                    }
                    // Coordinate reference data is written only for IFC4 and later, and only when
                    // a projected CRS name is stored.
                    if (db.Release >= ReleaseVersion.IFC4)
                    {
                        string projectionCRSName = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6195));
                        string mapConversion = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6144));
                        bool isMapConversion = true;
                        // The flag defaults to true when missing or unparsable, so
                        // IfcMapConversion is chosen over IfcRigidOperation unless false is
                        // stored.
                        if (!bool.TryParse(mapConversion, out isMapConversion))
                            isMapConversion = true;
                        if (!string.IsNullOrEmpty(projectionCRSName))
                        {
                            IfcGeometricRepresentationContext representationContext = db.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model);
                            IfcProjectedCRS projectedCRS = new IfcProjectedCRS(db, projectionCRSName);
                            
                            projectedCRS.Description = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6162));
                            projectedCRS.GeodeticDatum = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6250));
                            projectedCRS.VerticalDatum = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6212));
                            projectedCRS.MapProjection = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6562));
                            projectedCRS.MapZone = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6588));
                            string adjustMeasurement = doc.Strings.GetValue(StringTable.DecodeString(6392), StringTable.DecodeString(6544));
                            Point3d coordinatePlaneOrigin = referencePlane.Origin;
                            // An unknown map unit only prints a message; the CRS is then written
                            // without MapUnit, and the origin is left unscaled.
                            if (!string.IsNullOrEmpty(adjustMeasurement))
                            {
                                IfcNamedUnit ifcMapUnit = IfcNamedUnit.LengthUnitByName(db, adjustMeasurement);
                                if(ifcMapUnit == null)
                                    ggBasic.printMessage(StringTable.DecodeString(6552) + adjustMeasurement + StringTable.DecodeString(6650));
                                else
                                {
                                    projectedCRS.MapUnit = ifcMapUnit;
                                    double docscaleToMetres = SolviFen.GGRhino.mScaleFromCAD;
                                    if (ifcMapUnit is IfcSIUnit)
                                    {
                                        // The origin is multiplied by the map unit's SIFactor
                                        // times mScaleFromCAD. If mScaleFromCAD is 0.001 and the
                                        // SIFactor is 1, an origin X of 500000 becomes 500.
                                        double compareUnitSize = ((IfcSIUnit)ifcMapUnit).SIFactor() * docscaleToMetres;
                                        coordinatePlaneOrigin *= compareUnitSize;
                                    }
                                    else if (ifcMapUnit is IfcConversionBasedUnit)
                                    {
                                        double compareUnitSize = ((IfcConversionBasedUnit)ifcMapUnit).SIFactor() * docscaleToMetres;
                                        coordinatePlaneOrigin *= compareUnitSize;
                                    }
                                }
                            }
                            // The offset now lives in the conversion, so the placement plane is
                            // moved to the origin and the offset is not carried twice.
                            referencePlane.Origin = Point3d.Origin;

                            if (isMapConversion)
                                new IfcMapConversion(representationContext, projectedCRS, coordinatePlaneOrigin.X, coordinatePlaneOrigin.Y, coordinatePlaneOrigin.Z);
                            else
                                new IfcRigidOperation(representationContext, projectedCRS, new IfcLengthMeasure(coordinatePlaneOrigin.X), new IfcLengthMeasure(coordinatePlaneOrigin.Y), coordinatePlaneOrigin.Z);
                        }
                    }
                    placement = new IfcAxis2Placement3D(db, referencePlane);
                }
                catch (Exception)
                {

                }

                // placement is null here only when the try block threw. In that case, if the
                // bounding box minimum is more than ten diagonals from the origin, both pl and the
                // placement move to that minimum at Z 0. Example: minimum (100000, 50000, 5) with
                // diagonal 200 is about 111803 away, more than 2000, so the placement becomes
                // (100000, 50000, 0).
                if (placement == null)
                {
                    Point3d ptMin = bb.Min;
                    if (ptMin.DistanceTo(Point3d.Origin) > 10 * bb.Diagonal.Length)
                    {
                        double x = bb.Min.X, y = bb.Min.Y;
                        pl = new Plane(new Point3d(x, y, 0), Vector3d.XAxis, Vector3d.YAxis);
                        placement = new IfcAxis2Placement3D(new IfcCartesianPoint(db, bb.Min.X, bb.Min.Y, 0));
                    }
                }
                IfcProject project = null;
                // Only a host layer whose stored key equals the decoded project marker (ignoring
                // case) is exported. Any other layer sets errorMessage and returns false without
                // writing.
                if (string.Compare(key, StringTable.DecodeString(6435), true) == 0)
                {
                    project = new IfcProject(db, hostLayer.Name) { UnitsInContext = unitAssignment };
                    // The project's Guid is the layer's id, so exporting the same layer again
                    // gives the same project Guid.
                    project.Guid = hostLayer.Id;
                    db.ApplyLayerAttributes(project, null, new AttributeLayer(hostLayer), options.mFormatProvider, factory);
                    // A project layer without child layers is rejected, since content is exported
                    // only from children.
                    if (childLayers == null || childLayers.Length == 0)
                    {
                        errorMessage = StringTable.DecodeString(6489);
                        return false;
                    }
                    // Objects placed directly on the project layer are only counted in a message;
                    // they are not exported.
                    RhinoObject[] objectsFromLayer = RhinoDoc.ActiveDoc.Objects.FindByLayer(hostLayer);
                    if (objectsFromLayer != null && objectsFromLayer.Length > 0)
                        ggBasic.printMessage(StringTable.DecodeString(6862) + objectsFromLayer.Length.ToString() + StringTable.DecodeString(6875));
                    foreach (Rhino.DocObjects.Layer child in childLayers)
                        db.ExportLayer(project, pl, child, true, options, factory, null);
                    // Each product directly under the project with a local placement gets the same
                    // placement object as its relative placement.
                    if (placement != null)
                    {
                        foreach (IfcProduct product in project.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
                        {
                            if (product.ObjectPlacement is IfcLocalPlacement)
                                ((IfcLocalPlacement)product.ObjectPlacement).RelativePlacement = placement;
                        }
                    }
                }
                else
                {
                    errorMessage = StringTable.DecodeString(6662);
                    return false;
                }
                ggBasic.printMessage(StringTable.DecodeString(6731) + filePath);
                // Paths with this ending are written through WriteArchive together with the document. All
                // others use a plain WriteFile.
                if (filePath.EndsWith(StringTable.DecodeString(6964)))
                    db.WriteArchive(filePath, doc);
                else
                {
                    db.WriteFile(filePath);
                    ggBasic.printMessage(StringTable.DecodeString(7019));
                }
            }
            catch (Exception er)
            {
                errorMessage = StringTable.DecodeString(6991) + er.Message + StringTable.DecodeString(5355) + er.StackTrace;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Prepares a model for printing at a scale. It opens a file, thickens openings and slabs
        /// to a minimum, scales every entity, and imports the result into doc. Example: scale 0.01
        /// gives Denominator 100; minThicknessMM 2 in a file with ScaleSI 0.001 gives Numerator 2 /
        /// 1000 / 0.001 = 2, that is, 2 mm in file units.
        /// </summary>
        public void ImportFor3dPrint(RhinoDoc doc, double scale, double minThicknessMM)
        {
            ggBasic.printMessage(StringTable.DecodeString(5405));
            ggBasic.printMessage(StringTable.DecodeString(5801));
            string filePath = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(filePath))
                return;
            DatabaseIfc db = new DatabaseIfc(filePath);
            BaseClassIfc.UnitScale printRef = new BaseClassIfc.UnitScale();
            printRef.Denominator = 1.0 / scale;
            printRef.Numerator = minThicknessMM / 1000 / db.ScaleSI;

            // Thickening finishes on every entity before the second pass scales anything.
            foreach (var item in db)
            {
                if (item is IfcOpeningElement)
                    ((IfcOpeningElement)item).ExtendToMinimumThickness(printRef);
                else if (item is IfcSlab)
                    ((IfcSlab)item).KeepTopAtMinimumThickness(printRef);
            }
            foreach (var item in db)
                item.ApplyUnitScale(printRef);
            IFormatProvider format = GetFormatProvider();
            db.ImportModel(doc, true, new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(db), format));
        }
        /// <summary>
        /// Writes a copy of a chosen file converted to a chosen model view. Returns 3 when azc() is
        /// not VALID, 1 when either dialog is cancelled, and 0 after writing. As in OptimizeModel,
        /// the tolerance is shown in file units and stored in metres.
        /// </summary>
        public int ChangeIFCRelease(PersistentSettings settings)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                return 3;
            string fileLocation = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(fileLocation))
                return 1;


            DatabaseIfc db = new DatabaseIfc(fileLocation);
            string location = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(location))
                return 1;

            GetOption go = new GetOption();
            double difTolerance = 0.005;
            if (settings.TryGetDouble(StringTable.DecodeString(5724), out difTolerance) == false)
                difTolerance = 0.005;
            ModelView mView = ModelView.Ifc4Reference;
            go.SetCommandPrompt(StringTable.DecodeString(6032));
            OptionDouble od = new OptionDouble(difTolerance / db.ScaleSI);
            go.AddOptionDouble(StringTable.DecodeString(6114), ref od);
            // A stored view that cannot be read falls back to Ifc4Reference before the list is
            // built, so that view is preselected.
            if (settings.TryGetEnumValue(StringTable.DecodeString(6140), out mView) == false)
                mView = ModelView.Ifc4Reference;
            int viewPos = go.AddOptionEnumSelectionList(StringTable.DecodeString(6140), Enum.GetValues(typeof(ModelView)).Cast<ModelView>(), (int)mView);
            go.AcceptNothing(true);
            GetResult res = go.Get();
            while (res == GetResult.Option)
            {
                CommandLineOption option = go.Option();
                if (option.Index == viewPos)
                    mView = (ModelView)option.CurrentListOptionIndex;
                res = go.Get();
            }

            difTolerance = od.CurrentValue;
            settings.SetDouble(StringTable.DecodeString(5724), difTolerance * db.ScaleSI);
            settings.SetEnumValue(StringTable.DecodeString(6140), mView);
            ggBasic.printMessage(StringTable.DecodeString(6090));
            // The duplicate is built with the entered tolerance in file units, and both databases
            // are disposed after the write.
            IfcContext context = db.Context.DuplicateContext(mView, new DuplicateOptions(difTolerance), null);

            context.Database.WriteFile(location);
            db.Dispose();
            context.Database.Dispose();
            return 0;
        }
        /// <summary>
        /// Runs structural analysis detection on the file's uppermost building, with
        /// AnalysisMembersOnly false, then writes the file to a new path. Returns 3 when azc() is
        /// not VALID, 1 for a cancelled dialog, and 0 otherwise.
        /// </summary>
        public int DetectStructureAnalysis()
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                return 3;
            string fileLocation = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(fileLocation))
                return 1;
            DatabaseIfc db = new DatabaseIfc(fileLocation);

            string location = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(location))
                return 1;

            ggBasic.printMessage(StringTable.DecodeString(15681));
            db.Project.UppermostBuilding().detectStructureAnalysis(new IfcStructuralAnalysisModel.ConvertFromIfcOptions(db.ScaleSI) { AnalysisMembersOnly = false });
            db.WriteFile(location);
            return 0;
        }

        /// <summary>
        /// Returns 3 with no export when azc() is not VALID. Non-scripted runs ask for a path and
        /// hand everything to IfcExportDialog, returning its command result as an int. Scripted
        /// runs read a view and three flags from document strings, prompt for a path and options at
        /// the command line, then call ExportWithStoredView.
        /// </summary>
        public int ExportIFC(bool scripted, RhinoDoc doc, Layer hostLayer)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                return 3;
            string fileLocation = "";
            IFormatProvider format = GetFormatProvider();
            if (!scripted)
            {
                fileLocation = UtilityIFC.SeekSavePath();
                if (string.IsNullOrEmpty(fileLocation))
                    return 1;
                IfcExportDialog ghf = new IfcExportDialog(hostLayer, doc, format) { savePath = fileLocation };
                ghf.ShowModal(RhinoEtoApp.MainWindow);
                return (int)ghf.commandResult;
            }
            // Each stored value is parsed only when present. An unparsable view becomes the enum's
            // zero value, because TryParse sets its out argument on failure; an unparsable flag
            // becomes false.
            string s = doc.Strings.GetValue(StringTable.DecodeString(16061), StringTable.DecodeString(16001));
            ModelView mView = ModelView.Ifc4Reference;
            if (!string.IsNullOrEmpty(s))
                Enum.TryParse(s, out mView);
            bool detectTransformToParent = false;
            bool groupAsBlocks = false;
            bool breakToParts = false;
            s = doc.Strings.GetValue(StringTable.DecodeString(16061), StringTable.DecodeString(16108));
            if (!string.IsNullOrEmpty(s))
                bool.TryParse(s, out detectTransformToParent);
            s = doc.Strings.GetValue(StringTable.DecodeString(16061), StringTable.DecodeString(16064));
            if (!string.IsNullOrEmpty(s))
                bool.TryParse(s, out groupAsBlocks);
            s = doc.Strings.GetValue(StringTable.DecodeString(16061), StringTable.DecodeString(16089));
            if (!string.IsNullOrEmpty(s))
                bool.TryParse(s, out breakToParts);
            // The path is read at the command line, and its extension is then replaced with a
            // decoded one, keeping the folder and base name.
            Result rc = Rhino.Input.RhinoGet.GetString(StringTable.DecodeString(15903), false, ref fileLocation);
            if (rc != Result.Success)
                return (int)rc;
            fileLocation = Path.Combine(Path.GetDirectoryName(fileLocation), Path.GetFileNameWithoutExtension(fileLocation) + StringTable.DecodeString(15972));

            GetOption getOpt = new GetOption();
            getOpt.SetCommandPrompt(StringTable.DecodeString(15977));
            getOpt.AcceptNothing(true);
            // Picking this option returns 1 at once, abandoning the export.
            int rcOpt = getOpt.AddOption(StringTable.DecodeString(15996));
            if (hostLayer == null)
                hostLayer = RhinoDoc.ActiveDoc.Layers.CurrentLayer;
            int mViewOpt = getOpt.AddOptionEnumSelectionList(StringTable.DecodeString(16001), Enum.GetValues(typeof(ModelView)).Cast<ModelView>(), (int)mView);
            // The extrusion detection toggle starts from the shared options and is saved back to
            // them after the prompt.
            OptionToggle useExtrusionDetectionTolOtp = new OptionToggle(SharedState.Instance.Options.detectExtrusion, StringTable.DecodeString(15943), StringTable.DecodeString(14365));
            getOpt.AddOptionToggle(StringTable.DecodeString(14629), ref useExtrusionDetectionTolOtp);
            // The detection tolerance is kept in metres and shown in model units: with mScaleToCAD
            // 1000, a stored 0.001 appears as 1.
            double tolInModelUnits = Instance.docOptions.dGeometryDetectionTolerance * SolviFen.GGRhino.mScaleToCAD;
            OptionDouble tolOpt = new OptionDouble(tolInModelUnits);
            getOpt.AddOptionDouble(StringTable.DecodeString(12972), ref tolOpt);
            OptionToggle boolDetectExtrusion = new OptionToggle(true, StringTable.DecodeString(13025), StringTable.DecodeString(15943));
            getOpt.AddOptionToggle(StringTable.DecodeString(12828), ref boolDetectExtrusion);
            OptionToggle usePtCoordOpt = new OptionToggle(groupAsBlocks, StringTable.DecodeString(12867), StringTable.DecodeString(16064));
            getOpt.AddOptionToggle(StringTable.DecodeString(13196), ref usePtCoordOpt);
            OptionToggle tessellation = new OptionToggle(detectTransformToParent, StringTable.DecodeString(13212), StringTable.DecodeString(13285));
            getOpt.AddOptionToggle(StringTable.DecodeString(13299), ref tessellation);
            OptionToggle breakToPartsOpt = new OptionToggle(breakToParts, StringTable.DecodeString(13253), StringTable.DecodeString(13275));
            getOpt.AddOptionToggle(StringTable.DecodeString(13277), ref breakToPartsOpt);

            Rhino.Input.GetResult res = getOpt.Get();
            while (res == Rhino.Input.GetResult.Option)
            {
                int index = getOpt.OptionIndex();
                if (rcOpt == index)
                    return 1;
                else if (mViewOpt == index)
                    mView = (ModelView)getOpt.Option().CurrentListOptionIndex;
                res = getOpt.Get();
            }

            // A command result other than Success prints a message and returns Failure without
            // exporting.
            if (getOpt.CommandResult() != Rhino.Commands.Result.Success)
            {
                ggBasic.printMessage(StringTable.DecodeString(13106));
                return (int)Rhino.Commands.Result.Failure;
            }

            Instance.docOptions.dGeometryDetectionTolerance = tolOpt.CurrentValue * SolviFen.GGRhino.mScaleFromCAD;

            // These options get the entered tolerance in model units, while docOptions keeps the
            // metre value. With usePtCoordOpt on, curves are not exported.
            var rco = new IfcRepresentationItem.GeometryToIfcOptions(tolOpt.CurrentValue, (DatabaseIfc)null);
            rco.DetectExtrusions = useExtrusionDetectionTolOtp.CurrentValue;
            rco.GenerateAdvancedBreps = tessellation.CurrentValue;
            rco.ExportCurves = !usePtCoordOpt.CurrentValue;

            SharedState.Instance.Options.detectExtrusion = useExtrusionDetectionTolOtp.CurrentValue;

            DatabaseIfc.ExportOptions exportOptions = new DatabaseIfc.ExportOptions(rco, format);
            return ExportWithStoredView(mView, fileLocation, hostLayer, doc, exportOptions);
        }
        /// <summary>
        /// Stores mView in the document strings only when no view is stored yet, so an existing one
        /// is never overwritten here. It then exports and turns the outcome into an int Result. A
        /// failure message is printed only when ExportModelToFile filled one.
        /// </summary>
        internal int ExportWithStoredView(ModelView mView, string filePath, Layer hostLayer, RhinoDoc doc, DatabaseIfc.ExportOptions options)
        {
            bool isString = string.IsNullOrEmpty(doc.Strings.GetValue(StringTable.DecodeString(55460), StringTable.DecodeString(55498)));
            if (isString)
                doc.Strings.SetString(StringTable.DecodeString(55460), StringTable.DecodeString(55498), mView.ToString());

            string rs = "";
            if (!ExportModelToFile(mView, filePath, hostLayer, doc, options, ref rs))
            {
                if (!string.IsNullOrEmpty(rs))
                    ggBasic.printMessage(StringTable.DecodeString(55336) + rs);
                return (int)Rhino.Commands.Result.Failure;
            }

            return (int)Rhino.Commands.Result.Success;
        }
        /// <summary>
        /// Writes ActiveDatabase without the products that match the current selection. Each
        /// selected object contributes its stored GlobalId user string, or, if that is empty, its
        /// own object id encoded as a GlobalId. Matching products, ports and null entries are
        /// skipped; the rest are duplicated without downstream references.
        /// </summary>
        public Rhino.Commands.Result ExportModelExcludingSelected(string filePath)
        {
            if (Instance.ActiveDatabase == null)
            {
                ggBasic.printMessage(StringTable.DecodeString(55352));
                return Rhino.Commands.Result.Failure;
            }
            if (string.IsNullOrEmpty(filePath))
            {
                filePath = UtilityIFC.SeekSavePath();
                if (string.IsNullOrEmpty(filePath))
                    return Rhino.Commands.Result.Cancel;
            }
            // GetSelectedObjects(false, false) leaves out lights and grips.
            List<RhinoObject> rObjects = Rhino.RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).ToList();
            HashSet<string> guidStrings = new HashSet<string>();

            foreach (var item in rObjects)
            {
                string guidString = item.Attributes.GetUserString(StringTable.DecodeString(55392));
                if (string.IsNullOrEmpty(guidString))
                    guidString = ParserIfc.EncodeGuid(item.Id);
                guidStrings.Add(guidString);
            }
            DatabaseIfc dbNew = new DatabaseIfc(ActiveDatabase);
            DuplicateOptions dup = new DuplicateOptions(ActiveDatabase.Tolerance);
            dup.DuplicateDownstream = false;
            foreach (var item in ActiveDatabase.OfType<IfcProduct>().ToList())
            {
                if (item == null)
                    continue;
                if (item is IfcPort)
                    continue;
                if (guidStrings.Contains(item.GlobalId) == true)
                    continue;
                dbNew.Factory.Duplicate(item, dup);
            }

            dbNew.WriteFile(filePath);
            return Rhino.Commands.Result.Success;
        }

        /// <summary>
        /// The reverse of ExportModelExcludingSelected: the same ids gathered from the selection
        /// decide which products WriteProductsWithHosts writes. Returns Failure when azc() is not
        /// VALID or no model is loaded.
        /// </summary>
        public Result ExportModelSelected(string filePath)
        {
            if (FileValidator.Validator.azc() != FileValidator.VALIDATE.VALID)
                return Result.Failure;
            if (ActiveDatabase == null)
            {
                ggBasic.printMessage(StringTable.DecodeString(55414));
                return Result.Failure;
            }

            if (string.IsNullOrEmpty(filePath))
                filePath = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(filePath))
                return Result.Cancel;
            List<RhinoObject> rObjects = Rhino.RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).ToList();
            HashSet<string> guidStrings = new HashSet<string>();

            foreach (var item in rObjects)
            {
                string guidString = item.Attributes.GetUserString(StringTable.DecodeString(55719));
                if (string.IsNullOrEmpty(guidString))
                    guidString = ParserIfc.EncodeGuid(item.Id);
                guidStrings.Add(guidString);
            }
            return ActiveDatabase.WriteProductsWithHosts(filePath, guidStrings) ? Result.Success : Result.Failure;
        }
        /// <summary>
        /// Walks from layer up through its parents until one carries the storey marker in its user
        /// string (ignoring case), and returns the storey for that layer. On first use the storey
        /// is created in building with 0 as its third argument and cached by layer index, so every
        /// layer below it shares it. Returns null when no ancestor is marked.
        /// </summary>
        private IfcBuildingStorey GetBuildingStorey(Rhino.DocObjects.Layer layer, Dictionary<int, IfcBuildingStorey> storeys, IfcBuilding building)
        {
            if (layer == null)
                return null;
            string key = layer.GetUserString(StringTable.DecodeString(55737));
            if (!string.IsNullOrEmpty(key))
            {
                if (string.Compare(key, StringTable.DecodeString(55710), true) == 0)
                {
                    if (storeys.ContainsKey(layer.LayerIndex))
                        return storeys[layer.LayerIndex];
                    IfcBuildingStorey bs = new IfcBuildingStorey(building, layer.Name, 0);
                    storeys.Add(layer.LayerIndex, bs);
                    return bs;
                }
            }
            if (layer.ParentLayerId != System.Guid.Empty)
                return GetBuildingStorey(Rhino.RhinoDoc.ActiveDoc.Layers[Rhino.RhinoDoc.ActiveDoc.Layers.Find(layer.ParentLayerId, false)], storeys, building);
            return null;
        }
        /// <summary>
        /// Same upward walk and per-layer-index cache as GetBuildingStorey, creating a building in
        /// site for the first marked ancestor and returning null when none is marked.
        /// </summary>
        private IfcBuilding GetBuilding(Rhino.DocObjects.Layer layer, Dictionary<int, IfcBuilding> buildings, IfcSite site)
        {
            if (layer == null)
                return null;
            string key = layer.GetUserString(StringTable.DecodeString(55794));
            if (!string.IsNullOrEmpty(key))
            {
                if (string.Compare(key, StringTable.DecodeString(55802), true) == 0)
                {
                    if (buildings.ContainsKey(layer.LayerIndex))
                        return buildings[layer.LayerIndex];

                    IfcBuilding bs = new IfcBuilding(site, layer.Name);
                    buildings.Add(layer.LayerIndex, bs);
                    return bs;
                }

            }
            if (layer.ParentLayerId != System.Guid.Empty)
                return GetBuilding(Rhino.RhinoDoc.ActiveDoc.Layers[Rhino.RhinoDoc.ActiveDoc.Layers.Find(layer.ParentLayerId, false)], buildings, site);
            return null;
        }

        /// <summary>
        /// Opens the tree panel registered in init; always true.
        /// </summary>
        public bool showTreeDlg()
        {
            Rhino.UI.Panels.OpenPanel(Forms.IFCTreeView.PanelId);
            return true;
        }
        /// <summary>
        /// Opens the layer attributes panel registered in init; always true.
        /// </summary>
        public bool showLayerClassificationDlg()
        {
            Rhino.UI.Panels.OpenPanel(Forms.LayerIFCAttributes.PanelId);
            return true;
        }

        #endregion

        /// <summary>
        /// Disables and then re-enables the watcher, and returns true in every case, so init's
        /// check passes whenever no exception is thrown.
        /// </summary>
        internal bool StartEventWatcher()
        {
            RHINOEventWatcher ew = eventWatcher;
            ew.Disable();
            eventWatcher.Enable(true);
            return true;
        }

        #region Settings

        /// <summary>
        /// Returns the stored value when present. Otherwise it writes defaultValue into the
        /// settings, so the key exists afterwards, and returns it. With no plug-in object, nothing
        /// is stored and the default is returned every time. The double and bool overloads below
        /// follow the same rules.
        /// </summary>
        public string GetSetting(string key, string defaultValue)
        {
            PersistentSettings ps = plugIn == null ? null : plugIn.Settings;
            if (ps != null)
            {
                string returnValue;
                if (ps.TryGetString(key, out returnValue))
                    return returnValue;
                ps.SetString(key, defaultValue);
            }
            return defaultValue;
        }
        /// <summary>
        /// Does nothing when there is no plug-in object; the overloads below behave the same way.
        /// </summary>
        public void SetSetting(string key, string value)
        {
            PersistentSettings ps = plugIn == null ? null : plugIn.Settings;
            if (ps != null)
                ps.SetString(key, value);
        }
        public double GetSetting(string key, double defaultValue)
        {
            PersistentSettings ps = plugIn == null ? null : plugIn.Settings;
            if (ps != null)
            {
                double returnValue;
                if (ps.TryGetDouble(key, out returnValue))
                    return returnValue;
                ps.SetDouble(key, defaultValue);
            }
            return defaultValue;
        }
        public void SetSetting(string key, double value)
        {
            PersistentSettings ps = plugIn == null ? null : plugIn.Settings;
            if (ps != null)
                ps.SetDouble(key, value);
        }
        public bool GetSetting(string key, bool defaultValue)
        {
            PersistentSettings ps = plugIn == null ? null : plugIn.Settings;
            if (ps != null)
            {
                bool returnValue;
                if (ps.TryGetBool(key, out returnValue))
                    return returnValue;
                ps.SetBool(key, defaultValue);
            }
            return defaultValue;
        }
        public void SetSetting(string key, bool value)
        {
            PersistentSettings ps = plugIn == null ? null : plugIn.Settings;
            if (ps != null)
                ps.SetBool(key, value);
        }
        #endregion
        /// <summary>
        /// Runs on the task that SummarizeFileSize starts, with the path as its state object.
        /// DatabaseIfc.kbl receives the path and HasContainedElements as a predicate over spatial
        /// elements.
        /// </summary>
        private void SummarizeFile(object state)
        {
            string filePath = state.ToString();
            DatabaseIfc.kbl<IfcSpatialElement>(filePath, HasContainedElements);
        }
        /// <summary>
        /// True when the spatial element's ContainsElements list has at least one entry; an empty
        /// list gives false.
        /// </summary>
        internal bool HasContainedElements(IfcSpatialElement se)
        {
            return se.ContainsElements.Count > 0;
        }
    }
}
