/*
 * Hidden, obsolete Grasshopper component that joins a list of STEP text lines into statements and
 * reads them as an IFC model. With Update set, the statements are renumbered past the last key of
 * the shared belvaFenPriority database and read into that database. Otherwise they are read
 * unchanged into a new DatabaseIfc. In both cases each statement's positive step id is passed to
 * setData with the shared database, and the resulting context is output as a project or a project
 * library. The while loop runs at most once; it exists so that break can end the solve early.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class prireVikReadFileSS_OBSOLETE: ggGHComp
    {
        internal bool mUpdateNow = true;
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        public prireVikReadFileSS_OBSOLETE() : base("ggObsolete" + "IFCReadFileSS", "ReadFileSS", "Read IFC File with SS parser", "IFC", "File") { Hidden = true; }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Path", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddBooleanParameter("Update", "U", "Update Now", Grasshopper.Kernel.GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Model", "I", "IFC Model", Grasshopper.Kernel.GH_ParamAccess.item); }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<Grasshopper.Kernel.Types.GH_String> paths = new List<Grasshopper.Kernel.Types.GH_String>();
            bool paramsAvailable = DA.GetDataList(0, paths);
            while(paramsAvailable)
            {
                Grasshopper.Kernel.Types.GH_Boolean updateNow = null;
                // A missing or null Update value ends the solve with no output.
                if (!DA.GetData(1, ref updateNow) || updateNow == null)
                    break;
                List<string> lines = new List<string>(paths.Count);
                ZenviNia.Ifc.IfcContext myModel = null;
                mUpdateNow = updateNow.Value;
                if (mUpdateNow)
                {
                    // The renumbering offset is one past the shared database's last key, e.g. 41
                    // when the last key is 40.
                    int linecounter = belvaFenPriority.Instance.Database.LastKey()+1;
                    
                    for(int i = 0; i < paths.Count; i++)
                    {
                        string line = paths[i].Value.Trim();
                        // Lines that start with entityfactory( and end with )) are skipped
                        // entirely.
                        if (line.StartsWith("entityfactory(") && line.EndsWith("))"))
                            continue;
                        // A line not ending in ';' is joined with the following trimmed lines
                        // until the joined text ends in ';' or the list runs out. The outer loop's
                        // i++ then moves past the lines already consumed.
                        if (!line.EndsWith(";"))
                        {
                            i = i + 1;
                            while (i < paths.Count)
                            {
                                line = line + paths[i].Value.Trim();
                                if (line.EndsWith(";"))
                                    break;
                                i = i + 1;
                            }
                        }
                        // Only the update path renumbers lines through OffsetIndices; the other path
                        // keeps them as given.
                        line = ZenviNia.STEP.ParserSTEP.OffsetIndices(line, linecounter);
                        lines.Add(line);
                        // Only ids above zero are recorded. Unlike in the other branch, this parse
                        // is not wrapped in a try block.
                        int myId = ZenviNia.STEP.StepLineIndex.Parse(line);
                        if (myId > 0)
                            setData(belvaFenPriority.Instance.Database, myId);
                    }
                    // All collected statements are read in a single call, joined by newlines.
                    belvaFenPriority.Instance.Database.ReadSTEP(string.Join("\n", lines));
                    myModel = belvaFenPriority.Instance.Database.Context;
                }
                else
                {

                    // Uses the same skipping and joining as above but without renumbering. Ids are
                    // still recorded with the shared database, while the text itself is read into
                    // a fresh DatabaseIfc.
                    for (int i = 0; i < paths.Count; i++)
                    {
                        string line = paths[i].Value.Trim();
                        if (line.StartsWith("entityfactory(") && line.EndsWith("))"))
                            continue;
                        if (!line.EndsWith(";"))
                        {
                            i = i + 1;
                            while (i < paths.Count)
                            {
                                line = line + paths[i].Value.Trim();
                                if (line.EndsWith(";"))
                                    break;
                                i = i + 1;
                            }
                        }
                        lines.Add(line);
                        // Any exception from parsing or recording the id is swallowed, so the line
                        // is still kept in the text that gets read.
                        try
                        {
                            int myId = ZenviNia.STEP.StepLineIndex.Parse(line);
                            if (myId > 0)
                                setData(belvaFenPriority.Instance.Database, myId);
                        }
                        catch (Exception) { }
                    }
                    Ifc.DatabaseIfc myDB = new Ifc.DatabaseIfc();
                    myDB.ReadSTEP(string.Join("\n", lines));
                    myModel = myDB.Context;
                }
                // The model output stays unset when no context was read, or when the context is
                // neither a project nor a project library.
                if (myModel != null)
                {
                    // mModel keeps the database that owns the context, which is the shared one or
                    // the new one depending on the branch.
                    mModel = myModel.Database;
                    ZenviNia.Ifc.IfcProject myProject = myModel as ZenviNia.Ifc.IfcProject;
                    if (myProject != null)
                        DA.SetData(0, new GH_IFCProject(myProject));
                    else
                    {
                        ZenviNia.Ifc.IfcProjectLibrary myLibrary = myModel as ZenviNia.Ifc.IfcProjectLibrary;
                        if (myLibrary != null)
                            DA.SetData(0, new GH_IFCContext(myLibrary));
                    }
                }
                // Ends the single pass of the loop.
                break;
            }
        }
        public override Guid ComponentGuid { get { return new Guid("dcc8b708-4bdb-4600-a4d6-9dad47ff3d88"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
}
