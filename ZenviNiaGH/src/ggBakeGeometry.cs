/*
 * These are Grasshopper components that turn IFC model data into output, either as a file on disk
 * or as text on an output parameter. Each SolveInstance reads its inputs through IGH_DataAccess
 * and acts only once a Boolean Write input reads true. Any exception it raises is reported as an
 * Error runtime message that includes the stack trace. The file writers add a default extension
 * when none of the accepted ones ends the name, then hand the path to a database write call or to
 * GH_GGBake.BakeFile. Several components read the database held by belvaFenPriority.Instance
 * instead of an input, so their result depends on that shared state.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using GH_IO.Serialization;
using ZenviNia.GH.IFC;
using System.IO;

#pragma warning disable CS0618 // Type or member is obsolete

namespace ZenviNia.GH
{
    /// <summary>
    /// Writes a list of IfcProducts to one file through DatabaseIfc.WriteFile, then outputs a
    /// timestamped message with the file name that call returns.
    /// </summary>
    public class ggSpecificBake : ggGHCompStructureAttributes
    {
        public override Guid ComponentGuid => new Guid("6B154297-F9EE-48A3-B4AA-B67D680C067B");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        /// <summary>
        /// Every constructor in this file sets Hidden to true, which turns off the component's
        /// viewport preview.
        /// </summary>
        public ggSpecificBake() : base("Bake IFC", "iBake", "Writes file with assigned geometry") { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Products", "P", "List of IfcProducts to assign geometry to in file ootput", GH_ParamAccess.list);
            pManager.AddTextParameter("File", "F", "File path for result", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Write", "w", "If true then writes file to disk", GH_ParamAccess.item, false);
            // Marking the path optional lets the component solve without it, and fileName then
            // keeps the empty string it starts with.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("Result", "R", "Result", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                List<GH_IFCProduct> products = new List<GH_IFCProduct>();
                
                // Nothing happens unless the product list is read and holds at least one item.
                if (DA.GetDataList(0, products))
                {
                    int cnt = products.Count;
                    if (cnt > 0)
                    {
                        string fileName = "";

                        // The return value is ignored, so an unset optional path leaves fileName
                        // as "" and skips the extension step below.
                        DA.GetData(1, ref fileName);
                        bool write = true;
                        // write starts true, but the Write input defaults to false, so an
                        // unconnected input reads false and nothing is written. The GetData call
                        // must also succeed.
                        if (DA.GetData(2, ref write) && write)
                        {
                            if (!String.IsNullOrEmpty(fileName))
                            {
                                string test = fileName.ToLower();
                                // Lowercasing applies only to the test, so the original casing is
                                // kept. For example, "Model.IFC" matches and stays unchanged,
                                // while "model.txt" becomes "model.txt.ifc".
                                if (!test.EndsWith(".ifc") && !test.EndsWith(".ifczip") && !test.EndsWith(".json") && !test.EndsWith(".json.gz"))
                                    fileName += ".ifc";
                            }
                            // Each product's Value is cast with as, so a wrapped value that is not
                            // an IfcProduct enters the list as null. The name WriteFile returns
                            // replaces fileName, and only a non-empty return is reported.
                            fileName = ZenviNia.Ifc.DatabaseIfc.WriteFile(fileName, products.ConvertAll(x => x.Value as ZenviNia.Ifc.IfcProduct));
                            if (!String.IsNullOrEmpty(fileName))
                                DA.SetData(0, new GH_String(DateTime.Now.ToShortTimeString() + " :: " + fileName));
                        }
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }

    /// <summary>
    /// Duplicates a whole IfcProject into a new database, writes that database to the path,
    /// disposes it, and outputs the path.
    /// </summary>
    public class ggDuplicateBake : ggGHCompStructureAttributes, ggGHDeferredSolve
    {
        public override Guid ComponentGuid => new Guid("48fd4860-a2ae-4c03-954b-a3293b44969a");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        public ggDuplicateBake() : base("Bake IFC", "iBake", "Writes duplicated project to file") { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "IFCProject to be dupliccated and written to file", GH_ParamAccess.item);
            pManager.AddTextParameter("File", "F", "File path to write", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Write", "w", "If true then writes file to disk", GH_ParamAccess.item, false);
            // Only the file path is optional, and an absent or empty path is resolved through
            // SeekSavePath in SolveInstance.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("File", "F", "File", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                bool bWrite = false;
                // Write is checked first, so neither the project nor the path is read while it is
                // false.
                if (DA.GetData(2, ref bWrite) && bWrite)
                {
                    GH_IFCProject project = null;
                    if (DA.GetData(0, ref project))
                    {
                        string fileName = "";
                        // A failed read is reset to "" so that the empty check below covers both a
                        // missing path and an empty one.
                        if (!DA.GetData(1, ref fileName))
                            fileName = "";
                        if (String.IsNullOrEmpty(fileName))
                            fileName = Ifc.UtilityIFC.SeekSavePath();
                        // When SeekSavePath also returns an empty name, the component only reports
                        // an error and leaves its output unset.
                        if (String.IsNullOrEmpty(fileName))
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid file name");
                        else
                        {
                            // The as cast yields null when the wrapped value is not an IfcProject.
                            // Reading p.Database then throws, and the outer catch reports it.
                            ZenviNia.Ifc.IfcProject p = project.Value as ZenviNia.Ifc.IfcProject;
                            // The source database's tolerance is passed to DuplicateOptions before
                            // the copy is made.
                            ZenviNia.Ifc.DuplicateOptions option = new ZenviNia.Ifc.DuplicateOptions(p.Database.Tolerance);
                            ZenviNia.Ifc.IfcProject newProject = p.DuplicateProject(option);
                            // No extension is appended in this component, so the path is used
                            // exactly as given. The write must come before Dispose on the next
                            // line.
                            newProject.Database.WriteFile(fileName);
                            // Only the duplicate's database is disposed here. The output keeps
                            // just the path.
                            newProject.Database.Dispose();
                            DA.SetData(0, fileName);
                        }
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }


    /// <summary>
    /// Bakes either the shared database or the database of a supplied context to a file through
    /// GH_GGBake.BakeFile, passing the owning Grasshopper document. It outputs the path only when
    /// BakeFile reports success.
    /// </summary>
    public class ggStreamBake : GH_Component, ggGHDeferredSolve
    {
        public override Guid ComponentGuid => new Guid("49fe26b7-2596-4001-9cd8-f501d0f70c2c");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        public ggStreamBake() : base("Bake IFC", "iBake", "Defers writing of IFC file, including attributing of geometry", Properties.Resources.subCategory, Properties.Resources.category) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both the path and the context are optional, so the component can run with nothing
            // but the Write input connected.
            pManager.AddTextParameter("File", "F", "File name", GH_ParamAccess.item); pManager[0].Optional = true;
            pManager.AddBooleanParameter("Write", ggStat.stm_Write_NAME, ggStat.stm_Write_DESCRIPTION, GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Context", "C", "File context", GH_ParamAccess.item); pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("Result", "R", "Result", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                string fileName = "";
                // The return value is ignored, so a missing path stays "" and triggers the
                // SeekSavePath fallback below.
                DA.GetData(0, ref fileName);
                bool write = true;
                if (DA.GetData(1, ref write) && write)
                {
                    if (string.IsNullOrEmpty(fileName))
                    {
                        fileName = Ifc.UtilityIFC.SeekSavePath();
                        // An empty result from SeekSavePath ends the solve silently, with no
                        // message and no output.
                        if (string.IsNullOrEmpty(fileName))
                            return;
                    }
                    string test = fileName.ToLower();
                    if (!test.EndsWith(".ifc") && !test.EndsWith(".ifczip") && !test.EndsWith(".json") && !test.EndsWith(".json.gz"))
                        fileName += ".ifc";
                    // A bare name gives an empty directory, and Directory.Exists("") is false. For
                    // example, "a.ifc" fails this check and reports an error, while
                    // "C:\\work\\a.ifc" passes if that folder exists.
                    string directoryName = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(directoryName))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Directory does not exist: " + directoryName);
                    else
                    {
                        // The shared database is the default, and a connected context replaces it.
                        ZenviNia.Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
                        GH_IFCContext context = null;
                        if (DA.GetData(2, ref context))
                            db = context.Value.Database;
                        GH_Document doc = OnPingDocument();
                        // The last flag is false here and true in ggStreamBakeRvt, while the other
                        // Boolean arguments match across all three BakeFile callers. A true result
                        // puts the path on the output.
                        if (GH_GGBake.BakeFile(fileName, false, db, false, doc, false))
                            DA.SetData(0, fileName);
                        else
                        {
                            // On a false result the component sets both an error message and a
                            // text output.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Nothing to save");
                            DA.SetData(0, "Geometry Assigned, all elements will be written on file prior to exit of GhPython");
                        }
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }


    /// <summary>
    /// This is the older form of ggStreamBake. Its path input is required, it always uses the
    /// shared database, and it ignores BakeFile's result. Its hidden exposure keeps it out of the
    /// toolbar.
    /// </summary>
    public class ggStreamBake_OBSOLETE : GH_Component, ggGHDeferredSolve
    {
        public override Guid ComponentGuid => new Guid("a6f24c27-f241-4792-b8fd-c687aa02d98e");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        public ggStreamBake_OBSOLETE() : base("Bake IFC", "iBake", "Defers writing of IFC file, including attributing of geometry", Properties.Resources.subCategory, Properties.Resources.category) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("File", "F", "File name", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Write", "W", "Write", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("Result", "R", "Result", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                string fileName = "";
                // The component only proceeds once a path is read. Unlike ggStreamBake, it has no
                // save-path fallback and no directory check.
                if (DA.GetData(0, ref fileName))
                {
                    bool write = true;
                    if (DA.GetData(1, ref write) && write)
                    {
                        string test = fileName.ToLower();
                        if (!test.EndsWith(".ifc") && !test.EndsWith(".ifczip") && !test.EndsWith(".json") && !test.EndsWith(".json.gz"))
                            fileName += ".ifc";
                        ZenviNia.Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
                        GH_Document doc = OnPingDocument();
                        // The Boolean that BakeFile returns is discarded, so the timestamped
                        // output below is set either way.
                        GH_GGBake.BakeFile(fileName, false, db, false, doc, false);

                        DA.SetData(0, new GH_String(DateTime.Now.ToShortTimeString() + " :: " + fileName));
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }

    /// <summary>
    /// Bakes the shared database to an RVTX path through GH_GGBake.BakeFile, with the final flag
    /// set to true. It reads its inputs as GH_String and GH_Boolean wrappers rather than as plain
    /// values.
    /// </summary>
    public class ggStreamBakeRvt : GH_Component, ggGHDeferredSolve
    {
        public override Guid ComponentGuid => new Guid("0108e36b-6ffa-49dd-b84a-0cf86aa26b9a");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        public ggStreamBakeRvt() : base("Bake RvtIFC", "iBake", "Defers writing of RVTX file, including attributing of geometry", Properties.Resources.subCategoryRevit, Properties.Resources.categoryRevit) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("File", "F", "File name", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Write", "W", "Write", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("Result", "R", "Result", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                GH_String fileName = null;
                if (DA.GetData(0, ref fileName))
                {
                    GH_Boolean write = new GH_Boolean();
                    // The wrapper starts out false, and both the read and its Value must be true
                    // for the bake to run.
                    if (DA.GetData(1, ref write) && write.Value)
                    {
                        string test = fileName.Value.ToLower();
                        string path = fileName.Value;
                        // The test is case-insensitive. For example, "house.RVTX" is kept as it
                        // is, and "house" becomes "house.rvtx" in path.
                        if (!test.EndsWith(".rvtx") && !test.EndsWith(".rvtxzip") && !test.EndsWith(".rvtxjson") && !test.EndsWith(".rvtxjson.gz"))
                            path += ".rvtx";
                        ZenviNia.Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
                        GH_Document doc = OnPingDocument();
                        // path carries any appended extension. The fileName wrapper keeps the name
                        // as it was entered.
                        GH_GGBake.BakeFile(path, false, db, false, doc, true);

                        DA.SetData(0, new GH_String(DateTime.Now.ToShortTimeString() + " :: " + fileName));
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }


    /// <summary>
    /// Serializes a supplied project's database to text in a chosen FormatIfcSerialization and
    /// outputs the whole result as a single string.
    /// </summary>
    public class ggStreamIfc : GH_Component, ggGHDeferredSolve
    {
        public override Guid ComponentGuid => new Guid("cdfca84a-974e-4837-824c-3366c63432ed");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        public ggStreamIfc() : base("Dump Ifc", "iDump", "Writes IFC geometry to string", Properties.Resources.subCategory, Properties.Resources.category) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Write", ggStat.stm_Write_NAME, ggStat.stm_Write_DESCRIPTION, GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Context", "C", "Ifc context to write", GH_ParamAccess.item);
            // The format input's description and named values are built from the
            // FormatIfcSerialization names through ggGHBasic helpers. Its default value is 0.
            string[] names = Enum.GetNames(typeof(ZenviNia.Ifc.FormatIfcSerialization));
            pManager.AddIntegerParameter("Format", "F", "Ifc Serialization Format used to write" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[2] as Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("Text", "T", "Text", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                bool write = false;
                if (DA.GetData(0, ref write) && write)
                {
                    GH_IFCProject ifc = null;
                    // Input 1 is read as a GH_IFCProject, and it is that project's Database that
                    // gets serialized.
                    if (DA.GetData(1, ref ifc))
                    {

                        ZenviNia.Ifc.FormatIfcSerialization format = ZenviNia.Ifc.FormatIfcSerialization.STEP;
                        int useFormat = 0;
                        // Text is produced only when the format integer is read. An unconnected
                        // input supplies the default 0.
                        if (DA.GetData(2, ref useFormat))
                        {
                            try
                            {
                                // The integer is cast directly to the enum, and format starts as
                                // STEP before the cast.
                                format = (ZenviNia.Ifc.FormatIfcSerialization)useFormat;
                            }
                            catch { }
                            // ToString(format) returns the database's full serialized text in the
                            // chosen format.
                            string res = ifc.Value.Database.ToString(format);
                            DA.SetData(0, res);
                        }
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }


    /// <summary>
    /// This is the older form of ggStreamIfc. It takes the format first and Write second,
    /// serializes the shared database, and requires that database's Context to be set.
    /// </summary>
    public class ggStreamIfc_OBSOLETE : GH_Component, ggGHDeferredSolve
    {
        public override Guid ComponentGuid => new Guid("de887c26-d910-4b11-ad31-add54324fc45");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        public ggStreamIfc_OBSOLETE() : base("Dump Ifc", "iDump", "Writes IFC geometry to string", Properties.Resources.subCategory, Properties.Resources.category) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(ZenviNia.Ifc.FormatIfcSerialization));
            pManager.AddIntegerParameter("Format", "F", "Ifc Serialization Format used to write" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, names);
            pManager.AddBooleanParameter("Write", ggStat.stm_Write_NAME, ggStat.stm_Write_DESCRIPTION, GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("Text", "T", "Text", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                int useFormat = 0;
                if (DA.GetData(0, ref useFormat))
                {
                    ZenviNia.Ifc.IfcContext c = belvaFenPriority.Instance.Database.Context;
                    // The Context check runs before Write is read, so the error appears even while
                    // Write is false.
                    if (c == null)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Context undefined");
                    else
                    {
                        // As in ggStreamIfc, format starts as STEP and is then replaced by the
                        // cast integer.
                        ZenviNia.Ifc.FormatIfcSerialization format = ZenviNia.Ifc.FormatIfcSerialization.STEP;
                        try
                        {
                            format = (ZenviNia.Ifc.FormatIfcSerialization)useFormat;
                        }
                        catch { }
                        bool write = false;
                        if (DA.GetData(1, ref write) && write)
                        {
                            // The shared database is serialized directly, and the Context checked
                            // above is not passed to the call.
                            string res = belvaFenPriority.Instance.Database.ToString(format);
                            DA.SetData(0, res);
                        }
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }

    /// <summary>
    /// Serializes the shared database to text under the Revit category, with the format and Write
    /// inputs laid out as in ggStreamIfc_OBSOLETE. Unlike that component, it skips the Context
    /// check.
    /// </summary>
    public class ggStreamRvtIfc : GH_Component, ggGHDeferredSolve
    {
        public override Guid ComponentGuid => new Guid("98df93a2-8e8c-4e0f-a09d-095f301f2604");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vga;
        public ggStreamRvtIfc() : base("Dump RvtIFC", "iDump", "Writes RVTX geometry to string", Properties.Resources.subCategoryRevit, Properties.Resources.categoryRevit) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(ZenviNia.Ifc.FormatIfcSerialization));
            pManager.AddIntegerParameter("Format", "F", "Ifc Serialization Format used to write" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, names);
            pManager.AddBooleanParameter("Write", ggStat.stm_Write_NAME, ggStat.stm_Write_DESCRIPTION, GH_ParamAccess.item, false);
        }
        /// <summary>
        /// The output's nickname is "String", while the other text outputs use "T".
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddTextParameter("Text", "String", "Text", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                int useFormat = 0;
                if (DA.GetData(0, ref useFormat))
                {
                    
                    // format starts as STEP and is replaced by the cast of the integer input.
                    ZenviNia.Ifc.FormatIfcSerialization format = ZenviNia.Ifc.FormatIfcSerialization.STEP;
                    try
                    {
                        format = (ZenviNia.Ifc.FormatIfcSerialization)useFormat;
                    }
                    catch { }
                    bool write = false;
                    // The format is resolved before Write is read, but serialization happens only
                    // when Write reads true.
                    if (DA.GetData(1, ref write) && write)
                    {
                        string res = belvaFenPriority.Instance.Database.ToString(format);
                        DA.SetData(0, res);
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occurred: " + ex.Message + ex.StackTrace); }
        }
    }
}
