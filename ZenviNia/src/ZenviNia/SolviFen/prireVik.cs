/*
 * Defines the plugin's Rhino commands. Most of them forward to the shared SolviFenUtil.Instance
 * helper, or to FileValidator, ParserIfc, IfcElement and the contour classes, and turn the bool or
 * int they return into a Rhino Result. Import's constructor publishes itself through
 * Import.Instance and SolviFenUtil.ImportCommand, and ImportMultiple later borrows that object's
 * Settings. The file-processing commands (CorrectFile, QuickConvertIfc and both filters) ask for
 * an input path, build or pass on a DatabaseIfc, and most then ask for a save path. Backing out of
 * any of those prompts ends the command with Cancel before any file is written.
 */
using System;
using System.Linq;
using Rhino.Commands;
using ZenviNia.Ifc;

namespace ZenviNia.SolviFen
{
    /// <summary>
    /// Runs the validator's license update with the flag set to true and reports Success whatever
    /// that call does, since its result is not inspected.
    /// </summary>
    public class CloudLicense : Rhino.Commands.Command
    {
        /// <summary>
        /// Builds the command name from the shared prefix, and CommandTitle exposes the same string
        /// internally so the name is defined in one place.
        /// </summary>
        static readonly string _strCloudLicense = AppConstants.CommandPrefix + "Update IFC License";
        internal static string CommandTitle { get { return _strCloudLicense; } }

        /// <summary>
        /// Rhino identifies a command by this Id, so it must stay fixed and differ from every other
        /// command's Id.
        /// </summary>
        public override System.Guid Id { get { return new Guid("fcb00aa4-0f29-4d1e-b105-7d2fd479d899"); } }
        public override string EnglishName { get { return CommandTitle; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            FileValidator.Validator.UpdateLicense(true);
            return Rhino.Commands.Result.Success;
        }
    }
    /// <summary>
    /// The ScriptRunner style lets the command run Rhino scripts while it executes.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class Import : Rhino.Commands.Command
    {
        /// <summary>
        /// Stays null until Rhino constructs the command, and from then on holds that single
        /// instance.
        /// </summary>
        internal static Import Instance = null;

        /// <summary>
        /// The constructor records this object in both Instance and SolviFenUtil.ImportCommand.
        /// ImportMultiple reads Import.Instance.Settings, so it relies on this constructor having
        /// run first.
        /// </summary>
        public Import() { Instance = this; SolviFenUtil.ImportCommand = this; }

        public override System.Guid Id { get { return new Guid("2115DC90-EE7E-42C6-B882-DEE69D9027BA"); } }
        public override string EnglishName { get { return "ImportIFC"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            try
            {
                // Passes an empty path string, whether the run is interactive, and this command's
                // own persistent Settings; ImportModel's bool becomes Success or Failure.
                return (SolviFenUtil.Instance.ImportModel(doc, "", mode == Rhino.Commands.RunMode.Interactive, Settings) ? Rhino.Commands.Result.Success : Rhino.Commands.Result.Failure);
            }
            catch (Exception ex)
            {
                // Any exception from the import is printed as a message and reported as Failure,
                // so it does not reach Rhino.
                ggBasic.printMessage(ex.Message); return Rhino.Commands.Result.Failure;
            }
        }
    }
    [CommandStyle(Style.ScriptRunner)]
    public class ImportMultiple : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("64963a7a-8dbf-402e-9244-ac8ad03f6a52"); } }
        public override string EnglishName { get { return "ImportMultipleIFC"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A null or empty selection from the multi-file dialog ends the command with Cancel
            // before any import work starts.
            string[] lstFiles = UtilityIFC.SeekOpenPaths();
            if (lstFiles == null || lstFiles.Length == 0)
                return Rhino.Commands.Result.Cancel;
            try
            {
                // The chosen paths are passed as a list to the list-taking ImportModel, together
                // with Import's Settings, so the single and multiple imports share one set of
                // stored options.
                return (SolviFenUtil.Instance.ImportModel(doc, lstFiles.ToList(), mode == Rhino.Commands.RunMode.Interactive, Import.Instance.Settings) ? Rhino.Commands.Result.Success : Rhino.Commands.Result.Failure);
            }
            catch (Exception ex)
            {
                // The exception message is printed before returning Failure, the same handling
                // Import uses.
                ggBasic.printMessage(ex.Message);
                return Rhino.Commands.Result.Failure;
            }
        }
    }
    /// <summary>
    /// The Hidden style keeps the command out of Rhino's command-name autocomplete, although it can
    /// still be run by typing its full name.
    /// </summary>
    [CommandStyle(Style.Hidden)]
    public class cmdExportCatalogue : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("5ebe1204-6ed1-4427-9124-6aae29b3fb8c"); } }
        public override string EnglishName { get { return "ExportCatalogue"; } }
        /// <summary>
        /// Returns exportCat's Result unchanged, so that method alone decides between success,
        /// cancel and failure.
        /// </summary>
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode) { return SolviFenUtil.Instance.exportCat(); }

    }
    public class OpenBCF : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("9ca7590c-10c3-4da0-8e43-831f84fb81c3"); } }
        public override string EnglishName { get { return "BCFOpen"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A false from OpenBcf becomes Failure and true becomes Success.
            if (!SolviFenUtil.Instance.OpenBcf(doc))
                return Rhino.Commands.Result.Failure;
            return Rhino.Commands.Result.Success;
        }
    }
    public class BcfUnzip : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("3bebab80-6850-41eb-813f-07acb592abb3"); } }
        public override string EnglishName { get { return "UnzipBCF"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The run mode is handed on so BcfUnzip can act differently for interactive and
            // scripted runs.
            if (!SolviFenUtil.Instance.BcfUnzip(mode))
                return Rhino.Commands.Result.Failure;
            return Rhino.Commands.Result.Success;
        }
    }
    public class BcfZip : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("a10bf080-ff3a-4c70-9f87-85ffe931132f"); } }
        public override string EnglishName { get { return "BCFZip"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Like BcfUnzip, the run mode is passed through and only the bool result is mapped.
            if (!SolviFenUtil.Instance.BcfZip(mode))
                return Rhino.Commands.Result.Failure;
            return Rhino.Commands.Result.Success;
        }
    }

    public class Ifc3dPrint : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("4171BBA2-52EC-4A96-8D47-8425EC2E2789"); } }
        public override string EnglishName { get { return "IfcPrintPreparation"; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            Rhino.Input.Custom.GetOption opt = new Rhino.Input.Custom.GetOption();
            // Starts MaximumThickness at 100 and sets a lower limit of 1, so Rhino will not accept
            // a smaller value.
            Rhino.Input.Custom.OptionDouble thickOption = new Rhino.Input.Custom.OptionDouble(100, true, 1);
            opt.AddOptionDouble("MaximumThickness", ref thickOption);
            // The default overlap is 0.002 multiplied by mScaleToCAD, and no limit is set on it.
            Rhino.Input.Custom.OptionDouble overlapOption = new Rhino.Input.Custom.OptionDouble(0.002 * SolviFen.mScaleToCAD);
            opt.AddOptionDouble("MinimumOverlap", ref overlapOption);
            opt.SetCommandPrompt("Prepare model for 3d Print");
            // With AcceptNothing, pressing Enter returns Nothing rather than waiting for input,
            // and the loop below treats that as done.
            opt.AcceptNothing(true);
            // Each option click returns Option and prompts again; Enter ends the loop and the
            // import runs with the current values, and a cancel ends the command.
            while (true)
            {
                // Besides Option and Cancel, any other result, Nothing included, reaches the break
                // and the preparation runs with the current option values.
                Rhino.Input.GetResult rc = opt.Get();
                if (rc == Rhino.Input.GetResult.Option)
                    continue;
                if (rc == Rhino.Input.GetResult.Cancel)
                    return Rhino.Commands.Result.Cancel;
                break;
            }
            // The thickness is passed exactly as entered. The overlap is scaled back by
            // mScaleFromCAD and multiplied by 1000: when the two scale factors cancel, the default
            // overlap arrives as 0.002 × 1000 = 2.
            SolviFenUtil.Instance.ImportFor3dPrint(doc, thickOption.CurrentValue, overlapOption.CurrentValue * SolviFen.mScaleFromCAD * 1000.0);
            return Rhino.Commands.Result.Success;
        }
    }
    public class IfcMergeCoPlanar : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("A91D93C3-494A-4BF6-B0F5-F67B2355364B"); } }
        public override string EnglishName { get { return "IfcMergeCoPlanar"; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A false result is reported as Cancel rather than Failure.
            if (SolviFenUtil.Instance.MergeCoPlanarFaces(Settings))
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Cancel;
        }
    }
    /// <summary>
    /// Hidden and ScriptRunner together keep the command out of autocomplete while still letting it
    /// run scripts.
    /// </summary>
    [CommandStyle(Style.Hidden | Style.ScriptRunner)]
    public class IfcContourProperty : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("8A379C53-4137-432D-877D-8F73111E47C0"); } }
        public override string EnglishName { get { return "IfcContourProperty"; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The whole command is delegated, and the contour class's Result is returned as is.
            return ggContourByProperty.runCommand(doc);
        }
    }
    [CommandStyle(Style.Hidden | Style.ScriptRunner)]
    public class IfcContourQuantity : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("51B3F905-81D4-4904-B7A8-0C0A2695843E"); } }
        /// <summary>
        /// The name is taken from ggContourByQuantity, so it changes only where that class defines
        /// it.
        /// </summary>
        public override string EnglishName { get { return ggContourByQuantity.EnglishName; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            return ggContourByQuantity.runCommand(doc);
        }
    }
    public class RequestSupport : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("C1CE011E-0425-4136-A6AC-F9374DBD8DD6"); } }
        /// <summary>
        /// The name comes from AppConstants, so menus or other code can refer to the same constant.
        /// </summary>
        public override string EnglishName { get { return AppConstants.RequestSupportName; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            return SolviFenUtil.Instance.requestSupport();
        }
    }
    public class RequestLicense : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("B59D7C65-6663-499F-B8A1-8E809A60A4F6"); } }
        public override string EnglishName { get { return AppConstants.RequestLicenseName; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // requestLicense returns a Result directly, and it is passed through untouched.
            return SolviFenUtil.Instance.requestLicense();
        }
    }
    public class UpdateLicense : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("77C72913-691F-4E5E-9420-DD5C54749913"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "Update License"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The helper's return value is cast straight to Result, so its numbers must line up
            // with the enum's members. For example, 0 reads as Success.
            return (Rhino.Commands.Result)SolviFenUtil.Instance.updateLicense();
        }
    }
    public class VersionCommand : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("b0823b29-b6be-4c98-8ca3-529871363094"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "Version"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            // AssemblyName.ToString already includes the version, culture and public key token.
            // Write adds no line break, so the next console output continues on this line.
            Rhino.RhinoApp.Write(a.GetName()?.ToString() + " version: " + a.GetName().Version.ToString() + " loaded at location: ");
            return Rhino.Commands.Result.Success;
        }
    }
    public class ggTreeVDialogcmd : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("F513A8F3-51A0-4290-9D07-C5E99EB4DB4B"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "SpatialStructureSummary"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Shows the spatial structure tree dialog, and a false from the helper becomes
            // Failure.
            if (SolviFenUtil.Instance.showTreeDlg())
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Failure;
        }
    }
    public class ggPanelLayerCmd : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("6E520E4A-6580-49E9-8105-29C1CE81F342"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "LayerPropertySummary"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Same mapping as the tree dialog command: true is Success and false is Failure.
            if (SolviFenUtil.Instance.showLayerClassificationDlg())
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Failure;
        }
    }
    public class prireVikFileSizeSummary : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("6C9D6E0E-705C-4DDE-855B-A00B555886C1"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "SummaryPropertySets"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Despite the class name, the command is registered as SummaryPropertySets, and a
            // false from SummarizeFileSize is reported as Cancel.
            if (SolviFenUtil.Instance.SummarizeFileSize())
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Cancel;
        }
    }
    public class prireVikExtractIDS : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("4C060BB4-A9F9-4495-A494-FB3E94BBBC41"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "ExtractGlobalID"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            Rhino.Input.Custom.GetObject get = new Rhino.Input.Custom.GetObject();
            get.SetCommandPrompt("Command that exports GlobalId(s) to Clipboard");
            // A minimum of 1 and a maximum of 0 means at least one object and no upper limit.
            Rhino.Input.GetResult res = get.GetMultiple(1, 0);
            // Any other result, a cancel included, skips the clipboard and still returns Success.
            if (res == Rhino.Input.GetResult.Object)
            {
                // The first id seeds the string, so tabs fall only between entries. Three objects
                // give "a\tb\tc".
                Guid id = get.Object(0).ObjectId;
                // The Rhino object Id itself is encoded by ParserIfc.EncodeGuid, so the GlobalId
                // text is derived from the object's Guid.
                string ids = ParserIfc.EncodeGuid(id);
                for (int i = 1; i < get.ObjectCount; i++)
                {
                    id = get.Object(i).ObjectId;
                    ids += "\t" + ParserIfc.EncodeGuid(id);
                }
                // Replaces whatever text is on the clipboard with the tab-separated list.
                Eto.Forms.Clipboard.Instance.Text = ids;
                ggBasic.printMessage("Entries copied to clipboard");
            }
            return Rhino.Commands.Result.Success;
        }
    }
    public class prireVikFindID : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("4D138EE3-F0B5-4A02-B4EF-DFE79814FE9D"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "FindGlobalID"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            Rhino.Input.Custom.GetString get = new Rhino.Input.Custom.GetString();
            get.SetCommandPrompt("Enter GlobalId to search and select matches");
            get.Get();
            // Clears the current selection on the active document first, so the match ends up as
            // the only selected object.
            Rhino.RhinoDoc.ActiveDoc.Objects.UnselectAll();
            string str = get.StringResult();
            // A null result means no object matched the entered string. Selection must also
            // succeed, with true meaning select, before the command reports the element found.
            Rhino.DocObjects.RhinoObject ro = IfcElement.FindRhinoObject(doc, str);
            if (ro != null && Rhino.RhinoDoc.ActiveDoc.Objects.Select(ro.Id, true))
            {
                ggBasic.printMessage("Element found in model");
                return Rhino.Commands.Result.Success;
            }
            ggBasic.printMessage("Element not found");
            return Rhino.Commands.Result.Failure;
        }
    }
    public class prireVikConvertID : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("61fc04a0-0e91-4302-8677-fc704ab7902e"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "ExtractGlobalID2"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            Rhino.DocObjects.ObjRef rc = null;
            // acceptNothing is false and any object type can be picked. rc is only filled when the
            // get succeeds.
            Rhino.Commands.Result rc2 = Rhino.Input.RhinoGet.GetOneObject("Command that exports GlobalId to Command window for selected element", false, Rhino.DocObjects.ObjectType.AnyObject, out rc);
            if (rc2 == Rhino.Commands.Result.Success)
                ggBasic.printMessage(ParserIfc.EncodeGuid(rc.ObjectId));
            // The get's own result, Cancel for example, is returned to Rhino unchanged.
            return rc2;
        }
    }
    // Command for merging two models into one
    public class MergeFiles : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("2e03a10b-eecb-422a-9669-ec02c223c3f0"); } }
        public override string EnglishName { get { return "MergeIFC"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A false from MergeModels is reported as Cancel rather than Failure.
            if (SolviFenUtil.Instance.MergeModels())
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Cancel;
        }
    }
    public class ReviseGlobalIds : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("b4ec4541-440b-4841-905d-b2f3b9920f50"); } }
        public override string EnglishName { get { return "ReviseGlobalIds"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // As with the merge command, false becomes Cancel.
            if (SolviFenUtil.Instance.ReviseGlobalIds())
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Cancel;
        }
    }
    public class EnforceUniqueGlobalIds : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("a96ea242-e28d-4eff-ad8a-34cab9262a69"); } }
        public override string EnglishName { get { return "EnforceUniqueGlobalIds"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Maps the helper's bool to Success or Cancel.
            if (SolviFenUtil.Instance.EnforceUniqueGlobalIds())
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Cancel;
        }
    }
    public class RandomGlobalIds : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("b110b369-70de-475b-9c61-f3f6f677af85"); } }
        public override string EnglishName { get { return "RandomGlobalIds"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Same bool-to-Success-or-Cancel mapping as the other GlobalId commands.
            if (SolviFenUtil.Instance.RandomGlobalIds())
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Cancel;
        }
    }
    [CommandStyle(Style.Hidden)]
    public class ImproveFile : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("119C5408-9B9D-4C95-B72F-D29015F1F07D"); } }
        public override string EnglishName { get { return "CorrectFile"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The file is read into a new DatabaseIfc, separate from the Rhino document, and
            // nothing is imported.
            string strPath = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(strPath))
                return Rhino.Commands.Result.Cancel;
            DatabaseIfc db = new DatabaseIfc(strPath);
            bool b = false;
            Rhino.Input.Custom.GetNumber getDistance = new Rhino.Input.Custom.GetNumber();
            // The default distance is 0.0005 divided by db.ScaleSI. For example, a ScaleSI of
            // 0.001 gives a default of 0.5.
            getDistance.SetDefaultNumber(0.0005 / db.ScaleSI);
            getDistance.SetCommandPrompt("Unify positions of representation vertices that are within this distance");
            getDistance.Get();
            Rhino.RhinoApp.WriteLine(db.LastKey() + " item properties in this model");
            // The entered number is used as both tolerances in the representation options below.
            double tolerance = getDistance.Number();
            // Keys run from 1 to LastKey inclusive and key 0 is skipped. A LastKey of 250 gives
            // iCount 251, so i runs from 1 to 250.
            int iCount = db.LastKey() + 1;
            for (int i = 1; i < iCount; i++)
            {
                // A key with no entity yields a value for which both is-checks are false, so gaps
                // in the key range are passed over.
                BaseClassIfc bc = db[i];
                if (bc is IfcArbitraryClosedProfileDef)
                    b |= ((IfcArbitraryClosedProfileDef)bc).Improve(db.Tolerance, Math.PI / 180.0);
                else if (bc is IfcShapeRepresentation)
                    b |= ((IfcShapeRepresentation)bc).improve(new IfcRepresentationItem.GeometryGenerateOptions(tolerance, tolerance, Rhino.RhinoDoc.ActiveDoc.ModelAngleToleranceRadians));
            }
            // A save path is asked for only when at least one entity reported a change. Cancelling
            // that prompt discards the changes and the command still returns Success.
            if (b)
            {
                strPath = UtilityIFC.SeekSavePath();
                if (!string.IsNullOrEmpty(strPath))
                    db.WriteFile(strPath);
            }
            else
                Rhino.RhinoApp.WriteLine("File not changed");
            return Rhino.Commands.Result.Success;
        }
    }
    [CommandStyle(Style.ScriptRunner)]
    public class OptimizeIFC : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("7e95731c-2e07-443c-98d7-fb0cfc124b78"); } }
        public override string EnglishName { get { return "OptimizeIfc"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The command reports Success whatever OptimizeModel does, since nothing it returns is
            // checked.
            SolviFenUtil.Instance.OptimizeModel(Settings);
            return Rhino.Commands.Result.Success;
        }
    }
    public class OptimizeFolderIFC : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("4C6A5683-0831-41CA-8994-66001060C508"); } }
        public override string EnglishName { get { return "OptimizeIfcFolder"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Same as OptimizeIfc, but hands the Settings to the folder-wide helper.
            SolviFenUtil.Instance.OptimizeFolderModels(Settings);
            return Rhino.Commands.Result.Success;
        }
    }
    public class prireVikChangeRelease : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("6B99D9DF-ED24-4653-A096-C9BCFC02FECD"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "IFC Export Release Changer"; } }
        /// <summary>
        /// The helper's int is cast to Result, so its values must match the enum's members, 0 being
        /// Success.
        /// </summary>
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode) { return (Rhino.Commands.Result)SolviFenUtil.Instance.ChangeIFCRelease(Settings); }
    }
    public class prireVikChangeLengthUnits : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("8A6C4F21-331E-402B-8DA3-732E166CC408"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "Change LenthUnits Dialog"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Passes the command's Settings to the helper, and a false result becomes Failure.
            if (SolviFenUtil.Instance.ChangeLengthUnits(Settings))
                return Rhino.Commands.Result.Success;
            return Rhino.Commands.Result.Failure;
        }
    }
    public class prireVikChangeFormat : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("BAA316DE-A840-4D09-B2EA-5D57EC96ADBE"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "QuickConvertIfc"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            string strPath = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(strPath))
                return Rhino.Commands.Result.Cancel;
            // Loads the chosen file into a database and asks it to write itself out with no
            // explicit path. A false from WriteFile becomes Cancel.
            DatabaseIfc db = new DatabaseIfc(strPath);
            if (!db.WriteFile())
                return Rhino.Commands.Result.Cancel;
            return Rhino.Commands.Result.Success;
        }
    }
    public class prireVikFilterExclude : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("8FF5F682-CDDE-47B0-BB6B-E6E048614A44"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "FilterIfcByTypeExclusion"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            string strPath = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(strPath))
                return Rhino.Commands.Result.Cancel;
            // The last exclusion list is kept under its own settings key, separate from the
            // inclusion command's "IfcNames" list.
            string names = Settings.GetString("prireVik_FilterList", "");
            // The stored list is offered as the default text. acceptNothing is false, and any
            // non-Success result is returned as is.
            Rhino.Commands.Result res = Rhino.Input.RhinoGet.GetString("IFC Names of IFC classes to be excluded", false, ref names);
            if (res != Rhino.Commands.Result.Success)
                return res;
            // The list is saved before the save-path prompt, so it is remembered even if that
            // prompt is cancelled.
            Settings.SetString("prireVik_FilterList", names);
            string strSavePath = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(strSavePath))
                return Rhino.Commands.Result.Cancel;
            // Splitting on commas drops empty pieces but does not trim spaces: "IfcWall,,IfcSlab"
            // gives two names, while "IfcWall, IfcSlab" gives " IfcSlab" with a leading space. The
            // final true selects exclusion.
            if (!SolviFenUtil.Instance.FilterIFC(strPath, names.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), strSavePath, true))
                return Rhino.Commands.Result.Failure;
            return Rhino.Commands.Result.Success;
        }
    }
    public class prireVikFilterInclude : Rhino.Commands.Command
    {
        public override System.Guid Id { get { return new Guid("A70AA0A2-74A6-462F-95A3-E5585BC2991C"); } }
        public override string EnglishName { get { return AppConstants.CommandPrefix + "FilterIfcByTypeInclusion"; } }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            string strPath = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(strPath))
                return Rhino.Commands.Result.Cancel;
            // Uses the "IfcNames" settings key, so the inclusion list is remembered apart from the
            // exclusion list.
            string names = Settings.GetString("IfcNames", "");
            Rhino.Commands.Result res = Rhino.Input.RhinoGet.GetString("IFC classes to be included, comma-delimited", false, ref names);
            if (res != Rhino.Commands.Result.Success)
                return res;
            // Saved only after the string prompt succeeds, and before the save path is asked for.
            Settings.SetString("IfcNames", names);
            string strSavePath = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(strSavePath))
                return Rhino.Commands.Result.Cancel;
            // Splits the list the same way as the exclusion command, and false here selects
            // inclusion.
            if (!SolviFenUtil.Instance.FilterIFC(strPath, names.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), strSavePath, false))
                return Rhino.Commands.Result.Failure;
            return Rhino.Commands.Result.Success;
        }
    }
}
