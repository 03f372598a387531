/*
 * Defines the plug-in's Rhino commands, each of which gathers input from dialogs or command-line
 * prompts and hands the real work to GGRhinoUtil.Instance or to helpers in SolviFen.Ifc. Commands
 * whose helper returns a bool turn true into Success and false into Failure or Cancel, so the
 * helper's own result decides what the command reports. Many command names are built from
 * valtaFenBasic.strCmdPref, while others use fixed literals. The prompt-heavy commands
 * (decimation, coincident-face removal, named CPlane) follow the same sequence: load last-used
 * values from persistent settings, let the user edit them in an option loop, save them, and only
 * then run the operation. Because settings are saved before the operation runs, chosen values are
 * kept even when the operation itself fails.
 */
using System;
using System.Text;
using Rhino.Commands;

using Rhino;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using ZenviNia.Geometry;

namespace ZenviNia.SolviFen
{
    /// <summary>
    /// Runs three prompts in order (source file, class-name list, output file), and any cancel
    /// stops the command before the filter runs.
    /// </summary>
    public class prireVikFilterInclude : Rhino.Commands.Command
    {
        /// <summary>
        /// Rhino identifies a registered command by this Guid, so it must stay fixed and differ
        /// from every other command's Id; changing it makes Rhino treat the command as a new one.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("A080E8FB-AC11-4C2C-B8BE-B03554C7A371"); }
        }

        /// <summary>
        /// The command name combines the shared prefix with a suffix, so changing
        /// valtaFenBasic.strCmdPref renames all prefixed commands at once.
        /// </summary>
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "FilterInclude"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A cancelled open dialog yields a null or empty path and ends the command before any
            // setting is touched.
            string path = ZenviNia.Ifc.UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return Result.Cancel;
            // Settings here belongs to this command, so "ClassNames" brings back whatever list was
            // last accepted at this prompt.
            string types = Settings.GetString("ClassNames", "");
            // Passing false means empty input is not accepted, and any result other than Success
            // (such as Escape) is returned unchanged as the command result.
            Result rc = RhinoGet.GetString("IncludeClassNames", false, ref types);
            if (rc != Rhino.Commands.Result.Success)
                return rc;
            // The list is saved before the save-path prompt, so it is remembered even if the user
            // then cancels the save dialog.
            Settings.SetString("ClassNames", types);
            string output = ZenviNia.Ifc.UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(output))
                return Result.Cancel;
            // Both ',' and ';' separate names and empty pieces are dropped, so "A;B;;C," becomes
            // A, B, C. A false return from FilterIFC is reported as Failure.
            if(!GGRhinoUtil.Instance.FilterIFC(path, types.Split(",;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries), output, false))
                return Result.Failure;
            return Result.Success;
        }
    }

    public class prireVikFilterBoundingBox : Rhino.Commands.Command
    {
        public override Guid Id
        {
            get { return new Guid("{79D0B268-C26A-4504-ABED-722B59F6C764}"); }
        }

        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "FilterBoundingBox"; } }
        
        /// <summary>
        /// Every cancel path (no file chosen, or the box pick not returning Success) falls through
        /// to the final Cancel, and only a missing intersection reports Failure.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            string path = ZenviNia.Ifc.UtilityIFC.SeekOpenPath();
            if (!string.IsNullOrEmpty(path))
            {
                // The Unset value is only a starting point, because the box is read only after
                // GetBox returns Success.
                Box box = Box.Unset;
                if (RhinoGet.GetBox(out box) == Result.Success)
                {
                    // box.BoundingBox is the world-axis-aligned box enclosing the picked box, so a
                    // rotated pick is widened to its axis-aligned extents before filtering. A null
                    // database is read as "no intersection".
                    ZenviNia.Ifc.DatabaseIfc db = GGRhinoUtil.Instance.FilterIFCBoundingBox(new ZenviNia.Ifc.DatabaseIfc(path), box.BoundingBox);
                    if (db == null)
                    {
                        ggBasic.printMessage("XXX Boundingbox doesn't intersect model!");
                        return Result.Failure;
                    }
                    // WriteFile is called without a path, so the output location is decided inside
                    // DatabaseIfc, not here.
                    db.WriteFile();
                    return Result.Success;
                }
            }
            return Result.Cancel;
        }
    }

    public class prireVikLoad : Rhino.Commands.Command
    {
        public override Guid Id
        {
            get { return new Guid("{50DFA344-CA66-4812-AC30-BB649DBE7E66}"); }
        }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "Load"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The helper's bool is mapped directly: true gives Success, false gives Failure.
            if (!GGRhinoUtil.Instance.LoadIFC(""))
                return Result.Failure;
            return Result.Success;
        }
    }
    public class prireVikDiff : Rhino.Commands.Command
    {
        public override Guid Id
        {
            get { return new Guid("{D1D01E5B-2453-4E0B-ACAC-8B532DCBE4A1}"); }
        }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "Diff"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            if (!GGRhinoUtil.Instance.DiffIfc())
                return Result.Failure;
            return Result.Success;
        }
    }
    public class prireVikConvertLandXMLToIFC: Rhino.Commands.Command
    {
            public override Guid Id
        {
            get { return new Guid("{145564D2-11A6-4499-A0C1-13DC5ACC88A6}"); }
        }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ConvertFromLandXML"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            if (!GGRhinoUtil.Instance.ConvertLandXMLToIfc())
                return Result.Failure;
            return Result.Success;
        }
    }
    public class prireVikImportLandXML : Rhino.Commands.Command
    {
            public override Guid Id
        {
            get { return new Guid("{C7F3B2F3-1E78-4443-8AA3-0C96C1533733}"); }
        }
        /// <summary>
        /// Uses a fixed literal rather than strCmdPref, so changing the shared prefix does not
        /// rename this command.
        /// </summary>
        public override string EnglishName { get { return "ggImportLandXML"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            if (!GGRhinoUtil.Instance.ImportLandXML())
                return Result.Failure;
            return Result.Success;
        }
    }
    public class prireVikBatchGrasshopper : Command
    {
        public override Guid Id
        {
            get { return new Guid("9b80c0f9-ac55-4585-b4ca-ea621a953d86"); }
        }
        public override string EnglishName { get { return "prireVikBatchGrasshopper"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A false result is reported as Cancel, not Failure, which differs from the Load, Diff
            // and LandXML commands.
            if (GGRhinoUtil.Instance.BatchGrasshopper())
                return Result.Success;
            return Result.Cancel;
        }
    }

    public class prireVikRemoveCoincidentIfcTriangulatedFaces : Command
    {
        public override Guid Id
        {
            get { return new Guid("2e436935-64e2-4e23-a6eb-5df1411c9d5d"); }
        }
        public override string EnglishName { get { return "prireVikRemoveCoincidentTriangulatedFaces"; } }

        /// <summary>
        /// Holds the chosen source folder while the option loop runs. It is reloaded from settings
        /// at the start of every run, so a value from the previous run only survives through
        /// settings.
        /// </summary>
        private string mPath = "";

        /// <summary>
        /// Option indices returned by AddOption. They are reassigned on every updateGetOptions call
        /// and compared with go.OptionIndex() to tell which option was clicked.
        /// </summary>
        private int mCancelIndex, mPathIndex;

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            mPath = base.Settings.GetString("FileSourcePath", "");
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            // With no stored folder (for example on the first run), the folder dialog opens
            // directly and the option prompt is skipped entirely.
            if (string.IsNullOrEmpty(mPath))
            {
                if (fbd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return Result.Cancel;
                mPath = fbd.SelectedPath;
            }
            else
            {
                fbd.SelectedPath = mPath;

                // Pressing Enter (Nothing) accepts the current folder and leaves the loop. The
                // Cancel option or an aborted prompt ends the command.
                GetOption go = new GetOption();
                go.AcceptNothing(true);
                updateGetOptions(go);
                while (true)
                {
                    GetResult res = go.Get();
                    if (res == GetResult.Option)
                    {
                        int idx = go.OptionIndex();
                        if (idx == mCancelIndex)
                            return Result.Cancel;
                        if (idx == mPathIndex)
                        {
                            if (!string.IsNullOrEmpty(mPath))
                                fbd.SelectedPath = mPath;
                            // Cancelling the dialog leaves mPath and the displayed options as they
                            // were.
                            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                mPath = fbd.SelectedPath;
                                // Options are rebuilt so the Path option shows the newly chosen
                                // folder.
                                updateGetOptions(go);
                            }
                        }
                    }
                    else if (res == GetResult.Nothing)
                        break;
                    else
                        return Result.Cancel;
                }
            }
            // The folder is saved before processing, so it is remembered even if
            // DecimateIFCTriangulatedFaces returns false, which is reported as Cancel.
            base.Settings.SetString("FileSourcePath", mPath);
            if (GGRhinoUtil.Instance.DecimateIFCTriangulatedFaces(mPath))
                return Result.Success;
            return Result.Cancel;
        }

        /// <summary>
        /// Clears and re-adds every option so the Path value shown on the command line matches
        /// mPath. It must be called after any change to mPath, and it refreshes the stored indices.
        /// </summary>
        private void updateGetOptions(GetOption getOptions)
        {
            getOptions.ClearCommandOptions();
            getOptions.SetCommandPrompt("Decimate Options");
            mCancelIndex = getOptions.AddOption("Cancel");
            mPathIndex = getOptions.AddOption("Path", mPath);
        }
    }

    public class prireVikDecimate : Command
    {
        public override Guid Id
        {
            get { return new Guid("78d18421-4c26-4afd-abbf-d072bd6e827e"); }
        }
        public override string EnglishName { get { return "prireVikDecimate"; } }

        private string mPath = "";
        /// <summary>
        /// Replaced with a fresh instance at the start of each run and then filled from settings,
        /// so the properties' own initial values act as defaults only for keys that were never
        /// saved.
        /// </summary>
        ZenviNia.Ifc.DecimateOptions mOptions = new ZenviNia.Ifc.DecimateOptions();

        private int mCancelIndex, mPathIndex, mExcludedIndex, mDecimatedIndex, mConfigIndex;
        /// <summary>
        /// These option objects are passed by ref to AddOptionDouble, AddOptionToggle and
        /// AddOptionInteger, so Rhino writes user edits into their CurrentValue. They must be
        /// created before updateGetOptions and are copied back into mOptions after the loop.
        /// </summary>
        private OptionDouble mOptionDeviation;
        private OptionDouble mOptionBBThreshold, mOptionBBPlanThreshold;
        private OptionToggle mOption2x3, mOptionSplitDisjointMesh, mOptionExcludedFiles;
        private OptionInteger mOptionAssemblyMergeThreshold, mOptionDisjointThreshold;

        /// <summary>
        /// Only the plain AddOption entries record an index, because value options are edited in
        /// place by Rhino and need no handling in the loop. The order of the Add calls sets the
        /// order shown on the command line.
        /// </summary>
        private void updateGetOptions(GetOption getOptions)
        {
            getOptions.ClearCommandOptions();
            getOptions.SetCommandPrompt("Decimate Options");
            mCancelIndex = getOptions.AddOption("Cancel");
            mPathIndex = getOptions.AddOption("Path", mPath);
            getOptions.AddOptionDouble("DeviationTol", ref mOptionDeviation);
            getOptions.AddOptionToggle("ShapeRepresentations2x3", ref mOption2x3);
            getOptions.AddOptionInteger("ElementAssemblyMergeThreshold", ref mOptionAssemblyMergeThreshold);
            getOptions.AddOptionDouble("BoundingBoxDiagonalThreshold", ref mOptionBBThreshold);
            getOptions.AddOptionDouble("BoundingBoxPlanDimensionThreshold", ref mOptionBBPlanThreshold);
            getOptions.AddOptionToggle("SplitDisjointMesh", ref mOptionSplitDisjointMesh);
            getOptions.AddOptionInteger("DisjointThreshold", ref mOptionDisjointThreshold);
            mDecimatedIndex = getOptions.AddOption("DecimatedPath", mOptions.DecimatedPath);
            getOptions.AddOptionToggle("ExcludedFiles", ref mOptionExcludedFiles);
            mExcludedIndex = getOptions.AddOption("ExcludedPath", mOptions.ExcludedPath);
            mConfigIndex = getOptions.AddOption("ConfigPath", mOptions.ConfigPath);
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Same folder logic as the coincident-face command, but it reads this command's own
            // "FileSourcePath" setting.
            mPath = base.Settings.GetString("FileSourcePath", "");
            mOptions = new ZenviNia.Ifc.DecimateOptions();
            GetOption go = new GetOption();
            go.AcceptNothing(true);
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            if (string.IsNullOrEmpty(mPath))
            {
                if (fbd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return Result.Cancel;
                mPath = fbd.SelectedPath;
            }
            else
                fbd.SelectedPath = mPath;
            // Each Get call falls back to the current DecimateOptions value when the key is
            // missing. Some keys differ from the option labels, e.g. "BoundingBoxThreshold" stores
            // the diagonal threshold, so renaming a key silently loses the stored value.
            mOptions.DeviationTolerance = base.Settings.GetDouble("DeviationTol", mOptions.DeviationTolerance);
            mOptions.BoundingBoxDiagonalThreshold = base.Settings.GetDouble("BoundingBoxThreshold", mOptions.BoundingBoxDiagonalThreshold);
            mOptions.BoundingBoxPlanDimensionThreshold = base.Settings.GetDouble("BoundingBoxPlanThreshold", mOptions.BoundingBoxPlanDimensionThreshold);
            mOptions.IFC2x3ShapeRepresentations = base.Settings.GetBool("IFC2x3ShapeRepresentations", mOptions.IFC2x3ShapeRepresentations);
            mOptions.ElementAssemblyMergeThreshold = base.Settings.GetInteger("ElementAssemblyMergeThreshold", mOptions.ElementAssemblyMergeThreshold);
            mOptions.EnforceUniqueIds = base.Settings.GetBool("EnforceUniqueGlobalIds", mOptions.EnforceUniqueIds);
            mOptions.SplitDisjointMesh = base.Settings.GetBool("SplitDisjointMesh", mOptions.SplitDisjointMesh);
            mOptions.DisjointMeshThreshold = base.Settings.GetInteger("DisjointMeshThreshold", mOptions.DisjointMeshThreshold);
            mOptions.DecimatedPath = base.Settings.GetString("DecimatedPath", mOptions.DecimatedPath);
            mOptions.ExcludedPath = base.Settings.GetString("ExcludedPath", mOptions.ExcludedPath);
            mOptions.ConfigPath = base.Settings.GetString("ConfigPath", mOptions.ConfigPath);
            mOptions.WriteFilesForExcluded = base.Settings.GetBool("WriteFilesForExcluded", mOptions.WriteFilesForExcluded);

            // The 0 to MaxValue bounds make Rhino refuse negative entries for the tolerance and
            // thresholds.
            mOptionDeviation = new OptionDouble(mOptions.DeviationTolerance, 0, double.MaxValue);
            // OptionToggle takes the initial bool and then the labels shown for false and for
            // true.
            mOption2x3 = new OptionToggle(mOptions.IFC2x3ShapeRepresentations, "Disabled", "ForceIFC2x3Shapes");
            mOptionAssemblyMergeThreshold = new OptionInteger(mOptions.ElementAssemblyMergeThreshold, 0, int.MaxValue);
            mOptionBBThreshold = new OptionDouble(mOptions.BoundingBoxDiagonalThreshold, 0, double.MaxValue);
            mOptionBBPlanThreshold = new OptionDouble(mOptions.BoundingBoxPlanDimensionThreshold, 0, double.MaxValue);
            mOptionSplitDisjointMesh = new OptionToggle(mOptions.SplitDisjointMesh, "Disabled", "SplitDisjointMesh");
            mOptionDisjointThreshold = new OptionInteger(mOptions.DisjointMeshThreshold, 0, int.MaxValue);
            mOptionExcludedFiles = new OptionToggle(mOptions.WriteFilesForExcluded, "Disabled", "WriteFilesForExcluded");
                        
            // The loop runs until Enter (Nothing) accepts the options. Cancel, Escape or any other
            // result returns Cancel before anything is saved.
            updateGetOptions(go);
            while (true)
            {
                GetResult res = go.Get();
                // Clicking a double, toggle or integer option also returns Option, but its index
                // matches none of the branches below. Rhino has already updated that option's
                // CurrentValue, so the loop simply prompts again.
                if (res == GetResult.Option)
                {
                    int idx = go.OptionIndex();
                    if (idx == mCancelIndex)
                        return Result.Cancel;
                    if (idx == mPathIndex)
                    {
                        if (!string.IsNullOrEmpty(mPath))
                            fbd.SelectedPath = mPath;
                        if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            mPath = fbd.SelectedPath;
                            updateGetOptions(go);
                        }
                    }
                    else if (idx == mExcludedIndex)
                    {
                        // Only this prompt accepts Nothing, which is how the excluded path is
                        // cleared to an empty string.
                        GetString gs = new GetString();
                        gs.AcceptNothing(true);
                        gs.SetCommandPrompt("Absolute or relative path for folder to write files with excluded objects");
                        gs.SetDefaultString(mOptions.ExcludedPath);
                        GetResult s = gs.Get();
                        if (s == GetResult.String)
                        {
                            string path = gs.StringResult();
                            // The comparison ignores case, so with DecimatedPath ".\Decimated",
                            // typing ".\decimated" is refused with a message and ExcludedPath
                            // keeps its old value.
                            if(string.Compare(path, mOptions.DecimatedPath, true) == 0)
                                ggBasic.printMessage("Failed to set path as same as decimated");
                            else
                                mOptions.ExcludedPath = path;
                        }
                        else if (s == GetResult.Nothing)
                            mOptions.ExcludedPath = "";
                        // Any other result, such as Escape, leaves ExcludedPath unchanged. The
                        // options are rebuilt so the shown value stays current.
                        updateGetOptions(go);
                    }
                    else if (idx == mDecimatedIndex)
                    {
                        GetString gs = new GetString();
                        gs.SetCommandPrompt("Absolute or relative path for folder to write decimated files");
                        gs.SetDefaultString(mOptions.DecimatedPath);
                        if (gs.Get() == GetResult.String)
                        {
                            string path = gs.StringResult();
                            // An empty string falls back to ".\\Decimated" rather than being
                            // stored as empty.
                            if (string.IsNullOrEmpty(path))
                                mOptions.DecimatedPath = ".\\Decimated";
                            else
                                mOptions.DecimatedPath = path;
                        }
                        updateGetOptions(go);
                    }
                    else if (idx == mConfigIndex)
                    {
                        GetString gs = new GetString();
                        gs.SetCommandPrompt("Absolute or relative path for folder to obtain config files");
                        gs.SetDefaultString(mOptions.ConfigPath);
                        if (gs.Get() == GetResult.String)
                        {
                            string path = gs.StringResult();
                            // An empty string falls back to "." for the config folder.
                            if (string.IsNullOrEmpty(path))
                                mOptions.ConfigPath = ".";
                            else
                                mOptions.ConfigPath = path;
                        }
                        updateGetOptions(go);
                    }
                }
                else if (res == GetResult.Nothing)
                    break;
                else
                    return Result.Cancel;
            }
            
            // Option edits live only in the option objects until this point, so they are copied
            // into mOptions after the loop and before being saved and used.
            mOptions.DeviationTolerance = mOptionDeviation.CurrentValue;
            mOptions.IFC2x3ShapeRepresentations = mOption2x3.CurrentValue;
            mOptions.ElementAssemblyMergeThreshold = mOptionAssemblyMergeThreshold.CurrentValue;
            mOptions.BoundingBoxDiagonalThreshold = mOptionBBThreshold.CurrentValue;
            mOptions.BoundingBoxPlanDimensionThreshold = mOptionBBPlanThreshold.CurrentValue;
            mOptions.SplitDisjointMesh = mOptionSplitDisjointMesh.CurrentValue;
            mOptions.DisjointMeshThreshold = mOptionDisjointThreshold.CurrentValue;
            mOptions.WriteFilesForExcluded = mOptionExcludedFiles.CurrentValue;
            // Everything is persisted before DecimateIFC runs, so the choices survive even if it
            // returns false, which is reported as Cancel.
            base.Settings.SetString("FileSourcePath", mPath);
            base.Settings.SetDouble("DeviationTol", mOptions.DeviationTolerance);
            base.Settings.SetDouble("BoundingBoxThreshold", mOptions.BoundingBoxDiagonalThreshold);
            base.Settings.SetDouble("BoundingBoxPlanThreshold", mOptions.BoundingBoxPlanDimensionThreshold);
            base.Settings.SetBool("IFC2x3ShapeRepresentations", mOptions.IFC2x3ShapeRepresentations);
            base.Settings.SetInteger("ElementAssemblyMergeThreshold", mOptions.ElementAssemblyMergeThreshold);
            base.Settings.SetBool("SplitDisjointMesh", mOptions.SplitDisjointMesh);
            base.Settings.SetInteger("DisjointMeshThreshold", mOptions.DisjointMeshThreshold);
            base.Settings.SetString("ExcludedPath", mOptions.ExcludedPath);
            base.Settings.SetBool("WriteFilesForExcluded", mOptions.WriteFilesForExcluded);
            base.Settings.SetString("DecimatedPath", mOptions.DecimatedPath);
            base.Settings.SetString("ConfigPath", mOptions.ConfigPath);
            if (GGRhinoUtil.Instance.DecimateIFC(mPath, mOptions))
                return Result.Success;
            return Result.Cancel;
        }
    }

    public class prireVikNamedCPlane : Rhino.Commands.Command
    {
        public override Guid Id
        {
            get { return new Guid("DB45FD55-4844-46DA-A10E-62506FB7D926"); }
        }

        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "NamedCPlane"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Uses the plug-in's shared settings rather than this command's Settings, so these
            // keys are visible to any code that reads valtaFen.mPlugin.Settings.
            PersistentSettings ppd = ZenviNia.valtaFen.mPlugin.Settings;
            GetString gs = new GetString();
            gs.AcceptNothing(true);
            // The last accepted name becomes the default, or "Global" when none has been stored.
            gs.SetDefaultString(ppd.GetString("NamedCPlaneName", "Global"));
            gs.SetCommandPrompt("NamedCPlane");
            int cancelIndex = gs.AddOption("Cancel");
            // These OptionDouble values have no bounds, so negative coordinates and angles are
            // allowed.
            OptionDouble od1 = new OptionDouble(ppd.GetDouble("NamedCPlaneNorthing", 0));
            OptionDouble od2 = new OptionDouble(ppd.GetDouble("NamedCPlaneEasting", 0));
            OptionDouble od3 = new OptionDouble(ppd.GetDouble("NamedCPlaneHeight", 0));
            OptionDouble od4 = new OptionDouble(ppd.GetDouble("NamedCPlaneAngle", 0));
           
            gs.AddOptionDouble("Northing", ref od1);
            gs.AddOptionDouble("Easting", ref od2);
            gs.AddOptionDouble("Height", ref od3);
            gs.AddOptionDouble("TrueNorthDegrees", ref od4);
            // Each Option result means a value option was clicked (Rhino has already updated it in
            // place) or Cancel was chosen. The prompt repeats until a string or some other result
            // arrives.
            GetResult res = gs.Get();
            while (res == GetResult.Option)
            {
                int idx = gs.OptionIndex();
                if (cancelIndex == idx)
                    return Result.Cancel;
                res = gs.Get();
            }
            string name = gs.StringResult();
            // Escape or another failed prompt gives Failure rather than Cancel. The string read
            // just above is used only after this check passes.
            if (gs.CommandResult() != Result.Success)
                return Result.Failure;
            // An empty name is refused before anything is saved or added to the document.
            if (string.IsNullOrEmpty(name))
            {
                ggBasic.printMessage("XX Empty name");
                return Result.Failure;
            }
            // Values are stored only after the name is accepted, so an aborted run keeps the
            // previous defaults.
            ppd.SetString("NamedCPlaneName", name);
            ppd.SetDouble("NamedCPlaneNorthing", od1.CurrentValue);
            ppd.SetDouble("NamedCPlaneEasting", od2.CurrentValue);
            ppd.SetDouble("NamedCPlaneHeight", od3.CurrentValue);
            ppd.SetDouble("NamedCPlaneAngle", od4.CurrentValue);

            // Easting becomes X and Northing becomes Y, so Northing 100, Easting 50, Height 2
            // gives base point (50, 100, 2). The angle in degrees is scaled by
            // ggBasic.DEGREES_TO_RADIANS before being passed to FromBasePoint.
            Plane pln = BasicOpenNurbs.FromBasePoint(new Point3d(od2.CurrentValue, od1.CurrentValue, od3.CurrentValue), od4.CurrentValue * ggBasic.DEGREES_TO_RADIANS);
            // The plane is stored by name in the document's named construction plane table, and
            // the message below echoes it.
            doc.NamedConstructionPlanes.Add(name, pln);
            ggBasic.printMessage("NamedConstructionPlane " + name + " created at " + pln.ToString());
            return Result.Success;
        }
    }
    public class prireVikDetectAnalysis : Rhino.Commands.Command
    {
        public override Guid Id
        {
            get { return new Guid("{D4089D4B-035E-4881-855D-640841054A61}"); }
        }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "DetectStructureAnalysis"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The helper's return value is cast straight to Result, so its numeric value must line
            // up with a Result member.
            return (Result)GGRhinoUtil.Instance.DetectStructureAnalysis();
        }
    }

    /// <summary>
    /// ScriptRunner style lets this command run Rhino scripts while it is active.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class prireVikExport : Rhino.Commands.Command
    {

        public override Guid Id
        {
            get { return new Guid("{68DEDAA1-1CED-4b70-8EB5-04B1CDC9BEFD}"); }
        }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "Export"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The first argument is true only when Rhino runs the command in scripted mode (from a
            // script or with a leading dash), which tells the export to avoid interactive prompts.
            return  (Result) GGRhinoUtil.Instance.ExportIFC(mode == Rhino.Commands.RunMode.Scripted, doc, null);
        }
    }

    public class prireVikExportSelected : Rhino.Commands.Command
    {
        public override Guid Id
        {
            get { return new Guid("{2597C13B-B0D9-49CE-A4F2-E13A55ED2748}"); }
        }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ExportSelected"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The helper already returns a Result, which is passed through unchanged.
            return GGRhinoUtil.Instance.ExportModelSelected("");
        }
    }
    public class prireVikExportExcludeSelected : Rhino.Commands.Command
    {
        public override Guid Id
        {
            get { return new Guid("{205531B3-75C2-4B37-973B-65BA7F503C9D}"); }
        }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ExportExcludeSelected"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Same pass-through as ExportSelected, but it calls the helper that excludes the
            // selection.
            return GGRhinoUtil.Instance.ExportModelExcludingSelected("");
        }
    }

    /// <summary>
    /// Hidden keeps the command out of command-line autocomplete, and DoNotRepeat stops Enter on an
    /// empty command line from running it again.
    /// </summary>
    [CommandStyle(Style.Hidden | Style.DoNotRepeat)]
    public class ModifyRoot : Command
    {
        public override Guid Id { get { return new Guid("BA2B4C46-9472-4024-A14A-1B26D19B41D1"); } }

        public override string EnglishName { get { return "prireVikModifyRoot"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Passes this command instance to the helper and returns the helper's Result
            // unchanged. The three commands below follow the same pattern.
            return SolviFen.Ifc.CommandModifyIfcRoot.Modify(this);
        }
    }

    [CommandStyle(Style.Hidden | Style.DoNotRepeat)]
    public class GenerateTasks : Command
    {
        public override Guid Id { get { return new Guid("4A668698-39AB-4C79-807F-6143D3FF7345"); } }

        public override string EnglishName { get { return "prireVikGenerateTasks"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            return SolviFen.Ifc.CommandGenerateTasks.Generate(this);
        }
    }

    [CommandStyle(Style.Hidden | Style.DoNotRepeat)]
    public class RenameNestedTasks : Command
    {
        public override Guid Id { get { return new Guid("F5457CE5-F565-4B7E-8863-7D8EF366C9E3"); } }

        public override string EnglishName { get { return "prireVikRenameNestedTasks"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return SolviFen.Ifc.CommandRenameNestedTasks.Execute(this);
        }
    }

    [CommandStyle(Style.Hidden | Style.DoNotRepeat)]
    public class GenerateTasksBySelection : Command
    {
        public override Guid Id { get { return new Guid("6295084C-60A5-4D5E-A439-467DE224ED7D"); } }

        public override string EnglishName { get { return "prireVikGenerateTasksBySelection"; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            return SolviFen.Ifc.CommandGenerateTasksBySelection.Generate(this);
        }
    }
}
