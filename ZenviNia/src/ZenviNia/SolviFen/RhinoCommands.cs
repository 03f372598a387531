using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Input.Custom;
#if RHINO_8_OR_GREATER
#else
using Rhino.UI.Gumball;
#endif

using ZenviNia.Ifc;

namespace ZenviNia.SolviFen
{
    [CommandStyle(Style.ScriptRunner)]
    public class Import : Rhino.Commands.Command
    {
        internal static Import mInstance = null;
        public Import() { mInstance = this; GGRhinoUtil.ImportCommand = this; }
        public override Guid Id { get { return new Guid("{90bccac8-992e-4e9f-87f0-1dd6661d6a54}"); } }
        public override string EnglishName { get { return "ggImportIFC"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            try { return GGRhinoUtil.Instance.ImportModel(doc, "", mode == RunMode.Interactive, Settings) ? Result.Success : Result.Failure; }
            catch (Exception x) { ggBasic.printMessage(x.Message); return Result.Failure; }
        }
    }
    [CommandStyle(Style.ScriptRunner)]
    public class ImportMultiple : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{C00CAA37-9E4F-4857-A035-CC3B0F8BA23E}"); } }
        public override string EnglishName { get { return "ggImportIFCMultiple"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string[] paths = UtilityIFC.SeekOpenPaths();
            if (paths == null || paths.Length == 0) return Result.Cancel;
            try { return GGRhinoUtil.Instance.ImportModel(doc, paths.ToList(), mode == RunMode.Interactive, Import.mInstance.Settings) ? Result.Success : Result.Failure; }
            catch (Exception x) { ggBasic.printMessage(x.Message); return Result.Failure; }
        }
    }

    [CommandStyle(Style.Hidden)]
    public class cmdExportCatalogue : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{6E26A561-B50D-4B3E-AC84-76D234556FFA}"); } }
        public override string EnglishName { get { return "ggExportCat"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return GGRhinoUtil.Instance.exportCat(); }
    }
    public class OpenBCF : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{F64D840B-3E5D-4ED7-A71F-3290F563607B}"); } }
        public override string EnglishName { get { return "ggBcfOpen"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.OpenBcf(doc)) return Result.Failure; return Result.Success; }
    }
    public class BcfUnzip : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("2fb35e65-5cf5-4029-b9a3-4cf2195fec32"); } }
        public override string EnglishName { get { return "ggBcfUnzip"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.BcfUnzip(mode)) return Result.Failure; return Result.Success; }
    }
    public class BcfZip : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("c0937428-c76c-4846-84a4-456e6d05b57b"); } }
        public override string EnglishName { get { return "ggBcfZip"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.BcfZip(mode)) return Result.Failure; return Result.Success; }
    }

    public class Ifc3dPrint : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{63242F91-FCED-4D03-B386-C3218C8B23CA}"); } }
        public override string EnglishName { get { return "prireVik3dPrint"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetOption getOption = new GetOption();
            OptionDouble sca = new OptionDouble(100, true, 1);
            getOption.AddOptionDouble("Scale", ref sca);
            OptionDouble thk = new OptionDouble(0.002 * GGRhino.mScaleToCAD);
            getOption.AddOptionDouble("MinThick", ref thk);
            getOption.SetCommandPrompt("3dPrintImportOptions");
            getOption.AcceptNothing(true);
            GetResult res = getOption.Get();
            while (res == GetResult.Option) res = getOption.Get();
            if (res == GetResult.Cancel)
                return Result.Cancel;
            GGRhinoUtil.Instance.ImportFor3dPrint(doc, sca.CurrentValue, thk.CurrentValue * GGRhino.mScaleFromCAD * 1000);
            return Result.Success;
        }
    }
    public class IfcMergeCoPlanar : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("2d1f2d82-1573-4ecb-8049-b9d56de36f41"); } }
        public override string EnglishName { get { return "prireVikMergeCoPlanarFaces"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (GGRhinoUtil.Instance.MergeCoPlanarFaces(Settings)) return Result.Success; return Result.Cancel; }
    }

    [CommandStyle(Style.Hidden | Style.ScriptRunner)]
    public class IfcContourProperty : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{2ACBA688-AA29-4423-9CA9-B61203C97899}"); } }
        public override string EnglishName { get { return "prireVikContourByProperty"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return ggContourByProperty.runCommand(doc); }
    }
    [CommandStyle(Style.Hidden | Style.ScriptRunner)]
    public class IfcContourQuantity : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{A574D256-4D74-45E0-9C52-64A9C3D118C0}"); } }
        public override string EnglishName { get { return ZenviNia.ggContourByQuantity.EnglishName; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return ZenviNia.ggContourByQuantity.runCommand(doc); }
    }

    public class RequestSupport : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{DB253375-02E1-4CF1-A4DA-3AD63C578ADB}"); } }
        public override string EnglishName { get { return ZenviNia.valtaFenBasic.mSupportRequest; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return GGRhinoUtil.Instance.requestSupport(); }
    }
    public class RequestLicense : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{286FA9A2-ECD1-420c-9970-97EDF1B146F5}"); } }
        public override string EnglishName { get { return ZenviNia.valtaFenBasic.mLicRequest; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return GGRhinoUtil.Instance.requestLicense(); }
    }
    public class UpdateLicense : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{674A1C6F-9487-440d-AAA0-786C3AE6533C}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ZZLicenseUpdate"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return (Result)GGRhinoUtil.Instance.updateLicense(); }
    }

    public class VersionCommand : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{51AB060C-1AF3-44db-AC68-F3701E042E49}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "Version"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            RhinoApp.Write(assembly.GetName()?.ToString() + " Version " + assembly.GetName().Version.ToString() + "\n");
            return Result.Success;
        }
    }

    public class ggTreeVDialogcmd : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{71CAC366-AE32-4c0c-AB89-C9BD9098E947}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "TreeView"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.showTreeDlg()) return Result.Failure; return Result.Success; }
    }
    public class ggPanelLayerCmd : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("d7102cba-8fd2-4fd9-ab56-44706f1915e1"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "PanelLayer"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.showLayerClassificationDlg()) return Result.Failure; return Result.Success; }
    }
    public class prireVikFileSizeSummary : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{045550B1-0966-46BB-A658-EADCC66141A1}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "FileSizeSummary"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.SummarizeFileSize()) return Result.Cancel; return Result.Success; }
    }
    public class prireVikExtractIDS : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{9B105210-82E7-4291-A778-C4F87786280D}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ExtractIDs"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select IFC products");
            if (go.GetMultiple(1, 0) == GetResult.Object)
            {
                Guid gid = go.Object(0).ObjectId;
                string EncodedGUID = ParserIfc.EncodeGuid(gid);
                for (int io = 1; io < go.ObjectCount; io++)
                {
                    gid = go.Object(io).ObjectId;
                    EncodedGUID += ";" + ParserIfc.EncodeGuid(gid);
                }
                Clipboard.SetText(EncodedGUID);
                ggBasic.printMessage("Global Ids have been placed into windows clipboard!");
            }
            return Result.Success;
        }
    }
    public class prireVikFindID : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{2390BC21-3D91-4dc2-8B93-D3ED352FDAE4}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "FindId"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetString getString = new GetString();
            getString.SetCommandPrompt("Enter id");
            getString.Get();
            Rhino.RhinoDoc.ActiveDoc.Objects.UnselectAll();
            RhinoObject ro = IfcElement.FindRhinoObject(doc, getString.StringResult());
            if (ro != null)
            {
                if (Rhino.RhinoDoc.ActiveDoc.Objects.Select(ro.Id, true))
                {
                    ggBasic.printMessage("Object Found and Selected!");
                    return Result.Success;
                }
            }
            ggBasic.printMessage("XX No Object found with id!");
            return Result.Failure;
        }
    }
    public class prireVikConvertID : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{2730CB92-D704-4DF5-879D-6A03DB2B0603}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ConvertId"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Rhino.DocObjects.ObjRef objRef;
            Result rc = RhinoGet.GetOneObject("Select Rhino Object", false, ObjectType.AnyObject, out objRef);
            if (rc == Result.Success)
                ggBasic.printMessage(ParserIfc.EncodeGuid(objRef.ObjectId));
            return rc;
        }
    }
    public class MergeFiles : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{8F759313-5291-4F18-BD7F-8AB853059E4D}"); } }
        public override string EnglishName { get { return "prireVikMerge"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.MergeModels()) return Result.Cancel; return Result.Success; }
    }
    public class ReviseGlobalIds : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("2cb03376-3e7f-404d-89fe-594fb49ccfec"); } }
        public override string EnglishName { get { return "prireVikReviseGlobalIds"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.ReviseGlobalIds()) return Result.Cancel; return Result.Success; }
    }
    public class EnforceUniqueGlobalIds : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("8e9c0cda-1470-4568-9b9b-561dc0d14c86"); } }
        public override string EnglishName { get { return "prireVikEnforceUniqueGlobalIds"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.EnforceUniqueGlobalIds()) return Result.Cancel; return Result.Success; }
    }
    public class RandomGlobalIds : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("2d872c00-1099-43d1-a161-6d19c9a299ee"); } }
        public override string EnglishName { get { return "prireVikRandomGlobalIds"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.RandomGlobalIds()) return Result.Cancel; return Result.Success; }
    }

    [CommandStyle(Style.Hidden)]
    public class ImproveFile : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{44EF33AA-5248-42B4-B9AB-83F2EBB9F671}"); } }
        public override string EnglishName { get { return "prireVikImprove"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string filelocation = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(filelocation)) return Result.Cancel;
            DatabaseIfc db = new DatabaseIfc(filelocation);
            bool dirty = false;

            GetNumber getNumber = new GetNumber();
            getNumber.SetDefaultNumber(0.0005 / db.ScaleSI);
            getNumber.SetCommandPrompt("Nominate adjustment tolerance:");
            getNumber.Get();

            RhinoApp.WriteLine(db.LastKey().ToString() + " entities in file");
            double tol = getNumber.Number();
            int last = db.LastKey() + 1;
            for (int i = 1; i < last; i++)
            {
                BaseClassIfc bc = db[i];
                if (bc is IfcArbitraryClosedProfileDef ap)
                    dirty = ap.Improve(db.Tolerance, Math.PI / 180) || dirty;
                else if (bc is IfcShapeRepresentation rep)
                    dirty = rep.improve(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians)) || dirty;
            }
            if (dirty)
            {
                filelocation = UtilityIFC.SeekSavePath();
                if (!string.IsNullOrEmpty(filelocation))
                    db.WriteFile(filelocation);
            }
            else RhinoApp.WriteLine("No Half Spaced Solids Detected!");
            return Result.Success;
        }
    }
    [CommandStyle(Style.ScriptRunner)]
    public class OptimizeIFC : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{E7DDEEB3-704E-4A9D-AF3B-7ECE3A019C2D}"); } }
        public override string EnglishName { get { return "prireVikOptimize"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GGRhinoUtil.Instance.OptimizeModel(Settings);
            return Result.Success;
        }
    }
    public class OptimizeFolderIFC : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{D50633C0-9B0E-40D7-8737-23AD1216363A}"); } }
        public override string EnglishName { get { return "prireVikOptimizeFolder"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GGRhinoUtil.Instance.OptimizeFolderModels(Settings);
            return Result.Success;
        }
    }
    public class prireVikChangeRelease : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{8A3C48A9-C85A-4BDD-8EC6-AC5CC6378516}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ChangeRelease"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { return (Result)GGRhinoUtil.Instance.ChangeIFCRelease(Settings); }
    }
    public class prireVikChangeLengthUnits : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{EFCEE2E7-9568-44F3-B36A-BD4CB0D7CC3B}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ChangeLengthUnits"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) { if (!GGRhinoUtil.Instance.ChangeLengthUnits(Settings)) return Result.Failure; return Result.Success; }
    }
    public class prireVikChangeFormat : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("{95B65743-3AE5-4ACA-9FF1-23806E1A6D10}"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "ChangeFormat"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string filelocation = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(filelocation)) return Result.Cancel;
            DatabaseIfc db = new DatabaseIfc(filelocation);
            if (!db.WriteFile()) return Result.Cancel;
            return Result.Success;
        }
    }
    public class prireVikFilterExclude : Rhino.Commands.Command
    {
        public override Guid Id { get { return new Guid("59EB726D-5107-4E23-B5B4-55BFD8BBAD4C"); } }
        public override string EnglishName { get { return valtaFenBasic.strCmdPref + "FilterExclude"; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string filelocation = UtilityIFC.SeekOpenPath();
            if (string.IsNullOrEmpty(filelocation)) return Result.Cancel;
            string strClassNames = Settings.GetString("ClassNames", "");
            Result rc = RhinoGet.GetString("ExcludeClassNames", false, ref strClassNames);
            if (rc != Result.Success) return rc;
            Settings.SetString("ClassNames", strClassNames);
            string filelocation2 = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(filelocation2)) return Result.Cancel;
            if (!GGRhinoUtil.Instance.FilterIFC(filelocation, strClassNames.Split(",;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries), filelocation2, true))
                return Result.Failure;
            return Result.Success;
        }
    }
}
