/*
 * Registers the plug-in's IFC-related Rhino commands, each a thin RunCommand that gathers input
 * and hands the work to the shared SolviFenUtil.Instance or to a static helper, then turns the
 * outcome into a Rhino Result. The filter command reads a file path and a box, filters a
 * DatabaseIfc and writes it out. The coincident-face and decimate commands follow one pattern:
 * they load the last folder and options from persistent settings, run a GetOption loop that ends
 * on Enter, save the choices, and only then start the work. The named-CPlane command stores its
 * inputs in the plug-in settings and builds a construction plane from them.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;
using System.Text;
using System.Windows.Forms;

using ZenviNia.Ifc;
using System.IO;
using Rhino.Display;
using Rhino.DocObjects;
using System.Linq;

namespace ZenviNia.SolviFen
{
    /// <summary>
    /// Asks for an IFC file and then a box, passes a database built from that file and the box's
    /// bounding box to FilterIFCBoundingBox, and writes the returned database; a null result is
    /// reported and treated as failure.
    /// </summary>
    public class prireVikFilterBoundingBox : Command
    {
        /// <summary>
        /// Rhino identifies the command by this GUID, so changing it registers a different command
        /// rather than renaming this one.
        /// </summary>
        public override Guid Id { get { return new Guid("C2A3B6B8-4D6C-4376-9852-E288126C0CC3"); } }
        public override string EnglishName { get { return "(gg) IFC Filter by Vector3d"; } }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The path is asked for before the box, so dismissing the file dialog (null or empty
            // path) cancels without prompting for geometry.
            string path = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(path))
                return Result.Cancel;
            // Box.Unset is only a placeholder; the value is used only after GetBox returns
            // Success.
            Box b = Box.Unset;
            if (RhinoGet.GetBox(out b) != Rhino.Commands.Result.Success)
                return Rhino.Commands.Result.Cancel;
            // b.BoundingBox is the world-axis-aligned box around the picked box, so a rotated box
            // is widened to its axis-aligned extents before filtering.
            DatabaseIfc db = SolviFenUtil.Instance.FilterIFCBoundingBox(new DatabaseIfc(path), b.BoundingBox);
            if (db == null)
            {
                ggBasic.printMessage("Failed to find any entities that intersect the bounding box");
                return Result.Failure;
            }
            // Reached only when the filter returned a database.
            db.WriteFile();
            return Result.Success;
        }
    }
    /// <summary>
    /// Loads IFC through LoadIFC with an empty path argument; the meaning of the empty argument is
    /// left to LoadIFC, and false becomes Failure.
    /// </summary>
    public class prireVikLoad : Command
    {
        public override Guid Id { get { return new Guid("CEE0B2D0-6505-4B39-8008-066826B0F9D5"); } }
        public override string EnglishName { get { return "(gg) IFC Load"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!SolviFenUtil.Instance.LoadIFC(""))
                return Result.Failure;
            return Result.Success;
        }
    }
    /// <summary>
    /// Maps DiffIfc's boolean to Success or Failure.
    /// </summary>
    public class prireVikDiff : Command
    {
        public override Guid Id { get { return new Guid("E15BF52D-C249-4C61-BA30-37B047C15DC3"); } }
        public override string EnglishName { get { return "(gg) IFC Diff Geometry"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!SolviFenUtil.Instance.DiffIfc())
                return Result.Failure;
            return Result.Success;
        }
    }
    /// <summary>
    /// Maps ConvertLandXMLToIfc's boolean to Success or Failure.
    /// </summary>
    public class prireVikConvertLandXMLToIFC : Command
    {
        public override Guid Id { get { return new Guid("337C2062-5576-43CF-BFDC-D64AB2235275"); } }
        public override string EnglishName { get { return "(gg) Convert LandXML to IFC"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!SolviFenUtil.Instance.ConvertLandXMLToIfc())
                return Result.Failure;
            return Result.Success;
        }
    }
    /// <summary>
    /// Maps ImportLandXML's boolean to Success or Failure.
    /// </summary>
    public class prireVikImportLandXML : Command
    {
        public override Guid Id { get { return new Guid("72C433FC-F308-4D3E-939E-621CDD175E52"); } }
        public override string EnglishName { get { return "(gg) Import LandXML"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!SolviFenUtil.Instance.ImportLandXML())
                return Result.Failure;
            return Result.Success;
        }
    }
    /// <summary>
    /// Unlike the load and diff commands, a false result here is reported as Cancel rather than
    /// Failure.
    /// </summary>
    public class prireVikBatchGrasshopper : Command
    {
        public override Guid Id { get { return new Guid("3D0A4D12-F0A1-4C91-A078-B44872EA25A8"); } }
        public override string EnglishName { get { return "(gg) Batch process geometry from Grasshopper logs"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if(SolviFenUtil.Instance.BatchGrasshopper())
                return Result.Success;
            return Result.Cancel;
        }
    }

    /// <summary>
    /// Gets a folder, remembered across runs under the settings key "PathForDecimatedIFC", and runs
    /// DecimateIFCTriangulatedFaces on it. With no stored folder the dialog opens straight away;
    /// otherwise a prompt shows the stored folder and lets the user change it, exit, or press Enter
    /// to proceed.
    /// </summary>
    public class prireVikRemoveCoincidentIfcTriangulatedFaces : Command
    {
        public override Guid Id { get { return new Guid("0E4FDD4C-48EB-4B72-80DF-A309D5B07F80"); } }
        public override string EnglishName { get { return "(gg) Remove Coincident IfcTriangulatedFaces"; } }

        /// <summary>
        /// Reloaded from settings at the start of each run, so a value left in the field by an
        /// earlier run is not what gets used.
        /// </summary>
        private string _Path = "";
        /// <summary>
        /// Indices returned by AddOption; setOptions refreshes them every time it rebuilds the
        /// options, and the loop compares them with OptionIndex() to tell Exit from Path.
        /// </summary>
        int OptionExitIndex;
        int OptionPathIndex;

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            _Path = Settings.GetString("PathForDecimatedIFC", "");
            FolderBrowserDialog fb = new FolderBrowserDialog();
            // First run, or after the stored path was cleared: only the folder dialog is shown,
            // and the option prompt is skipped entirely.
            if (string.IsNullOrEmpty(_Path))
            {
                if (fb.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return Result.Cancel;
                _Path = fb.SelectedPath;
            }
            else
            {
                fb.SelectedPath = _Path;
                {
                    // go and goDirectory are the same GetOption; AcceptNothing lets Enter end the
                    // prompt with GetResult.Nothing, which is how the loop knows to proceed.
                    GetOption go = new GetOption();
                    GetOption goDirectory = go;
                    goDirectory.AcceptNothing(true);
                    setOptions(go);
                    // Runs until Enter (proceed), Exit or Escape (cancel); choosing Path and
                    // cancelling the dialog leaves _Path unchanged and simply prompts again.
                    while (true)
                    {
                        GetResult res = go.Get();
                        if (res == GetResult.Option)
                        {
                            int index = go.OptionIndex();
                            if (index == OptionExitIndex)
                                return Result.Cancel;
                            else if (index == OptionPathIndex)
                            {
                                if (!string.IsNullOrEmpty(_Path))
                                    fb.SelectedPath = _Path;
                                if (fb.ShowDialog() == DialogResult.OK)
                                {
                                    _Path = fb.SelectedPath;
                                    // The options are rebuilt so the Path option displays the
                                    // newly chosen folder.
                                    setOptions(go);
                                }
                            }
                        }
                        else if (res == GetResult.Nothing)
                            break;
                        else if (res == GetResult.Cancel)
                            return Result.Cancel;
                    }
                }
            }
            // Saved only after the prompt completes, so a cancelled run does not persist a folder
            // picked during it.
            Settings.SetString("PathForDecimatedIFC", _Path);
            if(SolviFenUtil.Instance.DecimateIFCTriangulatedFaces(_Path))
                return Result.Success;
            return Result.Cancel;
        }

        /// <summary>
        /// Clears and re-adds every option, so the stored indices must be re-read after each call;
        /// Exit is added before Path.
        /// </summary>
        private void setOptions(GetOption go)
        {
            go.ClearCommandOptions();
            go.SetCommandPrompt("Select folder with IFC files and associated curtain wall layout files");
            OptionExitIndex = go.AddOption("Exit");
            OptionPathIndex = go.AddOption("Path", _Path);
        }
    }

    /// <summary>
    /// Collects a parent folder and a DecimateOptions, each value defaulting to what was stored in
    /// settings on the previous run, lets the user edit them in one prompt, writes them all back
    /// and calls DecimateIFC.
    /// </summary>
    public class prireVikDecimate : Command
    {
        public override Guid Id { get { return new Guid("375B398F-2AC6-4C58-8BF8-4C4A55C79E47"); } }
        public override string EnglishName { get { return "(gg) Decimate IFC mesh"; } }

        private string _Path = "";
        private DecimateOptions _Options = new DecimateOptions();

        int OptionExitIndex;
        int OptionPathIndex;
        int OptionExclusionPathIndex;
        int OptionOutputPathIndex;
        int OptionConfigPathIndex;
        /// <summary>
        /// Option objects are registered by ref, so Rhino updates their CurrentValue as the user
        /// edits; they are rebuilt from settings in every run and copied into _Options once the
        /// loop ends.
        /// </summary>
        private Rhino.Input.Custom.OptionDouble OptionToleranceDblIndex;
        private Rhino.Input.Custom.OptionDouble OptionDiagonThreshDblIndex;
        private Rhino.Input.Custom.OptionDouble OptionPlanThreshDblIndex;
        private Rhino.Input.Custom.OptionToggle OptionProcessShapesOptionIndex;
        private Rhino.Input.Custom.OptionToggle OptionExcludedAssembliesOptionIndex;
        private Rhino.Input.Custom.OptionToggle OptionDiscoRuleOptionIndex;
        private Rhino.Input.Custom.OptionInteger OptionMergeDepthDblIndex;
        private Rhino.Input.Custom.OptionInteger OptionDiscoValueDblIndex;

        /// <summary>
        /// Rebuilds the whole option list; the path-valued options are plain options that display
        /// their current string, so this must be called again whenever one of those strings
        /// changes, and the stored indices are refreshed here.
        /// </summary>
        private void setOptions(GetOption go)
        {
            go.ClearCommandOptions();

            go.SetCommandPrompt("Select folder with IFC to Decimate");
            OptionExitIndex = go.AddOption("Exit");
            OptionPathIndex = go.AddOption("ParentFolder", _Path);
            go.AddOptionDouble("Tolerance", ref OptionToleranceDblIndex);
            go.AddOptionToggle("Process2x3EntitiesAsIFCShapeRepresentation", ref OptionProcessShapesOptionIndex);
            go.AddOptionInteger("MergeDepthThreshold", ref OptionMergeDepthDblIndex);
            go.AddOptionDouble("LongestBoundingBoxDiagonalThreshold", ref OptionDiagonThreshDblIndex);
            go.AddOptionDouble("BoundingBoxPlanThreshold", ref OptionPlanThreshDblIndex);
            go.AddOptionToggle("SplitDisjointMesh", ref OptionDiscoRuleOptionIndex);
            go.AddOptionInteger("DisjointMeshThreshold", ref OptionDiscoValueDblIndex);
            OptionOutputPathIndex = go.AddOption("OutputPath", _Options.DecimatedPath);
            go.AddOptionToggle("OutputExcludedAssemblies", ref OptionExcludedAssembliesOptionIndex);
            OptionExclusionPathIndex = go.AddOption("ExclusionPath", _Options.ExcludedPath);
            OptionConfigPathIndex = go.AddOption("ConfigPath", _Options.ConfigPath);
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            _Path = Settings.GetString("DecimatePath", "");
            // A fresh DecimateOptions supplies the defaults that each settings lookup below falls
            // back to when its key is missing.
            _Options = new DecimateOptions();
            GetOption go = new GetOption();
            go.AcceptNothing(true);
            FolderBrowserDialog fb = new FolderBrowserDialog();
            // With no stored folder the dialog is shown immediately, and cancelling it cancels the
            // command before any options are shown.
            if (string.IsNullOrEmpty(_Path))
            {
                if (fb.ShowDialog() != DialogResult.OK)
                    return Result.Cancel;
                _Path = fb.SelectedPath;
            }
            else
                fb.SelectedPath = _Path;

            // Settings keys do not match property names (for example DecimatedPath is stored as
            // "DecimatePlacementPath"); the keys read here must stay identical to the ones written
            // after the loop, or values stop surviving between runs.
            _Options.DeviationTolerance = Settings.GetDouble("DecimateTolerance", _Options.DeviationTolerance);
            _Options.BoundingBoxDiagonalThreshold = Settings.GetDouble("DecimateL-BBdiagonalThreshold", _Options.BoundingBoxDiagonalThreshold);
            _Options.BoundingBoxPlanDimensionThreshold = Settings.GetDouble("DecimateBBplanThreshold", _Options.BoundingBoxPlanDimensionThreshold);
            _Options.IFC2x3ShapeRepresentations = Settings.GetBool("DecimateIFC2x3ShapeRepresenations", _Options.IFC2x3ShapeRepresentations);
            _Options.ElementAssemblyMergeThreshold = Settings.GetInteger("DecimateElementMergeThreshold", _Options.ElementAssemblyMergeThreshold);
            _Options.EnforceUniqueIds = Settings.GetBool("DecimateMeshEnforceUniqueIDs", _Options.EnforceUniqueIds);
            _Options.SplitDisjointMesh = Settings.GetBool("SplitDisjointMesh", _Options.SplitDisjointMesh);
            _Options.DisjointMeshThreshold = Settings.GetInteger("DisjointMeshThreshold", _Options.DisjointMeshThreshold);
            _Options.DecimatedPath = Settings.GetString("DecimatePlacementPath", _Options.DecimatedPath);
            _Options.ExcludedPath = Settings.GetString("DecimateExcludedPath", _Options.ExcludedPath);
            _Options.ConfigPath = Settings.GetString("DecimateConfigPath", _Options.ConfigPath);
            _Options.WriteFilesForExcluded = Settings.GetBool("DecimateExcludedElements", _Options.WriteFilesForExcluded);
            // The 0 lower bound means Rhino rejects negative tolerances and thresholds at the
            // prompt; OptionToggle takes the initial value followed by the off and on labels.
            OptionToleranceDblIndex = new OptionDouble(_Options.DeviationTolerance, 0.0, double.MaxValue);
            OptionProcessShapesOptionIndex = new OptionToggle(_Options.IFC2x3ShapeRepresentations, "Off", "On");
            OptionMergeDepthDblIndex = new OptionInteger(_Options.ElementAssemblyMergeThreshold, 0, int.MaxValue);
            OptionDiagonThreshDblIndex = new OptionDouble(_Options.BoundingBoxDiagonalThreshold, 0.0, double.MaxValue);
            OptionPlanThreshDblIndex = new OptionDouble(_Options.BoundingBoxPlanDimensionThreshold, 0.0, double.MaxValue);
            OptionDiscoRuleOptionIndex = new OptionToggle(_Options.SplitDisjointMesh, "On", "SplitDisjointMesh");
            OptionDiscoValueDblIndex = new OptionInteger(_Options.DisjointMeshThreshold, 0, int.MaxValue);
            OptionExcludedAssembliesOptionIndex = new OptionToggle(_Options.WriteFilesForExcluded, "On", "DecimateExcludedElements");

            setOptions(go);

            // Enter (GetResult.Nothing) leaves the loop and runs the decimation; Exit or Escape
            // cancels with nothing saved.
            while (true)
            {
                var getRes = go.Get();
                if (getRes == GetResult.Option)
                {
                    int index = go.OptionIndex();
                    if (index == OptionExitIndex)
                        return Result.Cancel;
                    else if (index == OptionPathIndex)
                    {
                        if (!string.IsNullOrEmpty(_Path))
                            fb.SelectedPath = _Path;
                        if (fb.ShowDialog() == DialogResult.OK)
                        {
                            _Path = fb.SelectedPath;
                            setOptions(go);
                        }
                    }
                    else if (index == OptionExclusionPathIndex)
                    {
                        // AcceptNothing lets Enter with no text clear the exclusion path to an
                        // empty string.
                        GetString gs = new GetString();
                        gs.AcceptNothing(true);
                        gs.SetCommandPrompt("Path for excluded IFC files");
                        gs.SetDefaultString(_Options.ExcludedPath);
                        var gsRes = gs.Get();
                        if (gsRes == GetResult.String)
                        {
                            string answer = gs.StringResult();
                            // Case-insensitive comparison: with DecimatedPath "Out", typing "OUT"
                            // gives 0, so the message is printed and the previous exclusion path
                            // is kept.
                            if(string.Compare(answer, _Options.DecimatedPath, true) == 0)
                                ggBasic.printMessage("Path cannot match decimated path, reverting");
                            else
                                _Options.ExcludedPath = answer;
                        }
                        else if(gsRes == GetResult.Nothing)
                            _Options.ExcludedPath = "";
                        // Rebuilt in every branch so the prompt shows the exclusion path as it now
                        // stands.
                        setOptions(go);
                    }
                    else if (index == OptionOutputPathIndex)
                    {
                        // An empty answer resets the output folder to
                        // UtilityIFC.DecimatedDirectory rather than leaving it empty.
                        GetString gs = new GetString();
                        gs.SetCommandPrompt("Path for decimated files");
                        gs.SetDefaultString(_Options.DecimatedPath);
                        var gsRes = gs.Get();
                        if (gsRes == GetResult.String)
                        {
                            string answer = gs.StringResult();
                            if (string.IsNullOrEmpty(answer))
                                _Options.DecimatedPath = UtilityIFC.DecimatedDirectory;
                            else
                                _Options.DecimatedPath = answer;
                        }
                        setOptions(go);
                    }
                    else if (index == OptionConfigPathIndex)
                    {
                        // An empty answer resets the config path to UtilityIFC.ConfigDirectory.
                        GetString gs = new GetString();
                        gs.SetCommandPrompt("Path for csv");
                        gs.SetDefaultString(_Options.ConfigPath);
                        var gsRes = gs.Get();
                        if (gsRes == GetResult.String)
                        {
                            string answer = gs.StringResult();
                            if (string.IsNullOrEmpty(answer))
                                _Options.ConfigPath = UtilityIFC.ConfigDirectory;
                            else
                                _Options.ConfigPath = answer;
                        }
                        setOptions(go);
                    }
                }
                else if (getRes == GetResult.Nothing)
                    break;
                else if (getRes == GetResult.Cancel)
                    return Result.Cancel;
            }
            // The numeric and toggle values only live in the Option objects until now; the three
            // path strings were already written into _Options inside the loop.
            _Options.DeviationTolerance = OptionToleranceDblIndex.CurrentValue;
            _Options.IFC2x3ShapeRepresentations = OptionProcessShapesOptionIndex.CurrentValue;
            _Options.ElementAssemblyMergeThreshold = OptionMergeDepthDblIndex.CurrentValue;
            _Options.BoundingBoxDiagonalThreshold = OptionDiagonThreshDblIndex.CurrentValue;
            _Options.BoundingBoxPlanDimensionThreshold = OptionPlanThreshDblIndex.CurrentValue;
            _Options.SplitDisjointMesh = OptionDiscoRuleOptionIndex.CurrentValue;
            _Options.DisjointMeshThreshold = OptionDiscoValueDblIndex.CurrentValue;
            _Options.WriteFilesForExcluded = OptionExcludedAssembliesOptionIndex.CurrentValue;

            // Everything is persisted before DecimateIFC runs, so the choices are kept even when
            // the run itself returns false.
            Settings.SetString("DecimatePath",_Path);
            Settings.SetDouble("DecimateTolerance", _Options.DeviationTolerance);
            Settings.SetDouble("DecimateL-BBdiagonalThreshold", _Options.BoundingBoxDiagonalThreshold);
            Settings.SetDouble("DecimateBBplanThreshold", _Options.BoundingBoxPlanDimensionThreshold);
            Settings.SetBool("DecimateIFC2x3ShapeRepresenations", _Options.IFC2x3ShapeRepresentations);
            Settings.SetInteger("DecimateElementMergeThreshold", _Options.ElementAssemblyMergeThreshold);
            Settings.SetBool("SplitDisjointMesh", _Options.SplitDisjointMesh);
            Settings.SetInteger("DisjointMeshThreshold", _Options.DisjointMeshThreshold);
            Settings.SetString("DecimateExcludedPath", _Options.ExcludedPath);
            Settings.SetBool("DecimateExcludedElements", _Options.WriteFilesForExcluded);
            Settings.SetString("DecimatePlacementPath", _Options.DecimatedPath);
            Settings.SetString("DecimateConfigPath", _Options.ConfigPath);

            // A false result is reported as Cancel.
            if (SolviFenUtil.Instance.DecimateIFC(_Path, _Options))
                return Result.Success;
            return Result.Cancel;
        }
    }
    /// <summary>
    /// Prompts for a CPlane name plus elevation, grid X, grid Y and angle, remembers them in the
    /// plug-in settings, and adds a named construction plane built from them to the document.
    /// </summary>
    public class prireVikNamedCPlane : Command
    {
        public override Guid Id { get { return new Guid("0FC1CC10-AA58-46F7-AD55-D1CE4701024D"); } }
        public override string EnglishName {  get { return "(gg) IFCNamedCPlane"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // These settings belong to the plug-in (valtaFen.mPlugin), not to this command, so
            // other code reading the same keys sees the values saved here.
            PersistentSettings settings = valtaFen.mPlugin.Settings;
            GetString initialAnswer = new GetString();
            initialAnswer.AcceptNothing(true);
            initialAnswer.SetDefaultString(settings.GetString("IFCPlaneName", "IFCStorey"));
            initialAnswer.SetCommandPrompt("Name for CPlane, defaults to IFCStorey");
            // Selecting this option ends the command with Cancel.
            int index = initialAnswer.AddOption("Instructions");
            OptionDouble odElevation = new OptionDouble(settings.GetDouble("CPLevelElevation", 0));
            OptionDouble odGridX = new OptionDouble(settings.GetDouble("CPLevelGridX", 0));
            OptionDouble odGridY = new OptionDouble(settings.GetDouble("CPLevelGridY", 0));
            OptionDouble odGridR = new OptionDouble(settings.GetDouble("CPLevelGridR", 0));
            initialAnswer.AddOptionDouble("Elevation", ref odElevation);
            initialAnswer.AddOptionDouble("Grid-X", ref odGridX);
            initialAnswer.AddOptionDouble("Grid-Y", ref odGridY);
            initialAnswer.AddOptionDouble("Angle", ref odGridR);
            GetResult res = initialAnswer.Get();
            // Editing a numeric option re-prompts; any other result ends the loop and is then
            // judged by CommandResult and the returned string.
            while (res == GetResult.Option)
            {
                int i = initialAnswer.OptionIndex();
                if (index == i)
                {
                    return Result.Cancel;
                }
                res = initialAnswer.Get();
            }
            string name = initialAnswer.StringResult();
            if (initialAnswer.CommandResult() != Result.Success)
                return Result.Failure;
            // An empty name prints the instructions message and fails without saving anything.
            if (string.IsNullOrEmpty(name))
            {
                ggBasic.printMessage("Running this command doesn't register the instructions to set the Rhino CPlane to the current IfcBuildingStorey. Instructions at https://www.vendor.example/nanoex-z-fighting/. Run the command again to specify a name for the CPlane.");
                return Result.Failure;
            }
            // Values are saved only once a non-empty name has been accepted.
            settings.SetString("IFCPlaneName", name);
            settings.SetDouble("CPLevelElevation", odElevation.CurrentValue);
            settings.SetDouble("CPLevelGridX", odGridX.CurrentValue);
            settings.SetDouble("CPLevelGridY", odGridY.CurrentValue);
            settings.SetDouble("CPLevelGridR", odGridR.CurrentValue);
            // The point is (Grid-X, Elevation, Grid-Y), so elevation fills the Y coordinate and
            // Grid-Y the Z; the angle is entered in degrees, e.g. X=10, Y=5, Elevation=3, Angle=90
            // gives Point3d(10, 3, 5) and π/2 ≈ 1.5708 radians.
            Plane p = ZenviNia.Geometry.BasicOpenNurbs.FromBasePoint(new Point3d(odGridX.CurrentValue, odElevation.CurrentValue, odGridY.CurrentValue), odGridR.CurrentValue * ggBasic.DEGREES_TO_RADIANS);
            doc.NamedConstructionPlanes.Add(name, p);
            ggBasic.printMessage("Added IFCStorey Construction Plane \"" + name + "\" with origin: " + p.ToString());
            return Result.Success;
        }
    }
    public class prireVikDetectAnalysis : Command
    {
        public override Guid Id { get { return new Guid("2E0AC8AB-7188-4D9E-AD06-AB303D1C011D"); } }
        public override string EnglishName { get { return "(gg) Detect IfcStructuralItem"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The returned value is cast straight to Result, so it must use Rhino's Result
            // numbering.
            return (Result)SolviFenUtil.Instance.DetectStructureAnalysis();
        }
    }
    /// <summary>
    /// ScriptRunner style is what Rhino requires of a command that runs scripts from inside
    /// RunCommand; scripted mode is passed on so the export can tell a scripted call from an
    /// interactive one.
    /// </summary>
    [CommandStyleAttribute(Style.ScriptRunner)]
    public class prireVikExport : Command
    {
        public override Guid Id { get { return new Guid("F8593FD4-70F2-4E4A-9325-8147216C3487"); } }
        public override string EnglishName { get { return "(gg) IFCExport"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return (Result)SolviFenUtil.Instance.ExportIFC(mode == RunMode.Scripted, doc, null); }
    }
    public class prireVikExportSelected : Command
    {
        public override Guid Id { get { return new Guid("FA5BBC31-77CB-484A-97A1-EB11B9B490CA"); } }
        public override string EnglishName { get { return "(gg) IFCExportSelected"; } }

        /// <summary>
        /// Exports the selection, passing an empty string argument to ExportModelSelected.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return SolviFenUtil.Instance.ExportModelSelected(""); }
    }
    public class prireVikExportExcludeSelected : Command
    {
        public override Guid Id { get { return new Guid("26650EA3-76D0-4D9F-A544-26C0971BB310"); } }
        public override string EnglishName { get { return "(gg) IFC Export Excluding Selected"; } }

        /// <summary>
        /// Exports everything except the selection, again with an empty string argument.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return SolviFenUtil.Instance.ExportModelExcludingSelected(""); }
    }
    
    /// <summary>
    /// Hidden keeps the command out of autocomplete, and DoNotRepeat stops Enter from re-running
    /// it; the command instance itself is passed on to the helper.
    /// </summary>
    [CommandStyleAttribute(Style.Hidden | Style.DoNotRepeat)]
    public class ModifyRoot : Command
    {
        public override Guid Id { get { return new Guid("09A7A4D5-455A-4765-8C58-4DC5F67261C1"); } }
        public override string EnglishName { get { return "ModifyRoot"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return ZenviNia.SolviFen.Ifc.CommandModifyIfcRoot.Modify(this); }
    }
    /// <summary>
    /// Same hidden, non-repeating pattern, delegating to CommandGenerateTasks.Generate with this
    /// command.
    /// </summary>
    [CommandStyleAttribute(Style.Hidden | Style.DoNotRepeat)]
    public class GenerateTasks : Command
    {
        public override Guid Id { get { return new Guid("8FA664BC-5466-4E58-AF69-3B1150C606BB"); } }
        public override string EnglishName { get { return "Generate Tasks (Advanced)"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return ZenviNia.SolviFen.Ifc.CommandGenerateTasks.Generate(this); }
    }
    /// <summary>
    /// Same pattern, delegating to CommandRenameNestedTasks.Execute.
    /// </summary>
    [CommandStyleAttribute(Style.Hidden | Style.DoNotRepeat)]
    public class RenameNestedTasks : Command
    {
        public override Guid Id { get { return new Guid("8375E71A-CBBF-4FDA-961F-6EE500ED2E96"); } }
        public override string EnglishName { get { return "Rename nested tasks"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return ZenviNia.SolviFen.Ifc.CommandRenameNestedTasks.Execute(this); }
    }
    /// <summary>
    /// Same pattern, delegating to CommandGenerateTasksBySelection.Generate.
    /// </summary>
    [CommandStyleAttribute(Style.Hidden | Style.DoNotRepeat)]
    public class GenerateTasksBySelection : Command
    {
        public override Guid Id { get { return new Guid("3DDAE514-2C46-4A20-8E60-A5A1B9DB9C48"); } }
        public override string EnglishName { get { return "Generate Tasks"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return ZenviNia.SolviFen.Ifc.CommandGenerateTasksBySelection.Generate(this); }
    }  
}
