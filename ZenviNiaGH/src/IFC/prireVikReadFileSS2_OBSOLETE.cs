/*
 * Reads an IFC file from a path into an IFC database and outputs its project or project library,
 * its materials and its declared types. With Merge on, the file is read line by line. Statements
 * split across lines are joined, each gets its indices offset past the belvaFenPriority database's
 * last key, and all of them are read into that shared database. With Merge off, the path goes
 * straight to a new DatabaseIfc. For a project, the LocalCoordinates input decides whether local
 * coordinates are enabled from its root spatial element.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Windows;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.ServiceModel;

using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.STEP;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikReadFileSS2_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Keeps the last Merge value between solves, starting as true.
        /// </summary>
        internal bool merge = true;
        public prireVikReadFileSS2_OBSOLETE()
            : base(ggGHInfo.NamePrefix + "Database.Read", "ReadFile", "Reads an IFC file", ggGHInfo.Category, ggGHInfo.SubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "Path", "Path to IFC File", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Merge", "Merge", "Merge Representation Items if possible\nNote: Increases read time significantly for large Models!", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("LocalCoordinates", "LocalCoordinates", "Enable Local Coordinates of Project and all Projects under it", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "Project", "Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Materials", "Material", "Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Types", "TypeObject", "Declared IfcTypeObject", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        { 
            base.SolveInstance(DA);
            string fl = "";
            if(!DA.GetData(0, ref fl))
                return;
            // A missing file is reported as an error before any reading starts.
            if (!File.Exists(fl))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "File not found: " + fl);
                return;
            }
            DA.GetData(1, ref merge);
            DatabaseIfc db = null;
            if (merge)
            {
                StreamReader sr = new StreamReader(fl);
                List<string> lines = new List<string>();
                string line = sr.ReadLine();
                // One offset for every statement of the file; for example, a LastKey of 120 gives
                // 121.
                int asmPriority = belvaFenPriority.Instance.Database.LastKey() + 1;
                while (line != null)
                {
                    if (string.IsNullOrEmpty(line))
                    {
                        line = sr.ReadLine();
                        continue;
                    }
                    line = line.Trim();
                    // DATA; and ENDSEC; markers are dropped: the next line is read and the loop
                    // continues without adding anything to lines.
                    if (line.StartsWith("DATA;"))
                    {
                        while (!line.EndsWith(";"))
                        {
                            string str = sr.ReadLine();
                            if (str == null)
                                break;
                            line += str.TrimEnd();
                        }
                        line = sr.ReadLine();
                        continue;
                    }
                    else if (line.StartsWith("ENDSEC;"))
                    {
                        while (!line.EndsWith(";"))
                        {
                            string str = sr.ReadLine();
                            if (str == null)
                                break;
                            line += str.TrimEnd();
                        }
                        line = sr.ReadLine();
                        continue;
                    }

                    // Reads further lines, each trimmed, until the statement ends in a semicolon;
                    // if the file ends first, the unfinished text is still offset and added.
                    while (!line.EndsWith(";"))
                    {
                        string str = sr.ReadLine();
                        if (str == null)
                            break;
                        line += str.Trim();
                    }
                    line = ParserSTEP.OffsetIndices(line, asmPriority);
                    lines.Add(line);
                    int index = StepLineIndex.Parse(line);
                    // A positive index parsed from the offset statement is handed, together with
                    // the shared database, to setData.
                    if (index > 0)
                        setData(belvaFenPriority.Instance.Database, index);
                    line = sr.ReadLine();
                }
                // The reader is closed before the statements are read into the shared database as
                // one newline-joined text.
                sr.Close();
                belvaFenPriority.Instance.Database.ReadSTEP(string.Join("\n", lines));
                db = belvaFenPriority.Instance.Database;
            }
            else
                db = new DatabaseIfc(fl);
            // mModel receives the database whichever path produced it.
            mModel = db;
            IfcContext context = db.Context;
            if (context is IfcProject p)
            {
                DA.SetData(0, new GH_IFCProject(p));
                bool local = true;
                // LocalCoordinates defaults to true and is read only when the context is a
                // project.
                DA.GetData(2, ref local);
                if(local)
                {
                    IfcSpatialElement ss = p.RootElement();
                    // Nothing is enabled when the project has no root spatial element.
                    if (ss != null)
                        ss.EnableLocalCoordinates();
                }
            }
            else
                DA.SetData(0, context is IfcProjectLibrary lib ? new GH_IFCContext(lib) : null);

            List<GH_IFCMaterial> materials = new List<GH_IFCMaterial>();
            // Materials are taken from the context's own database; with no context the list stays
            // empty.
            if (context != null)
                foreach (IfcMaterial matl in context.Database.OfType<IfcMaterial>())
                    materials.Add(new GH_IFCMaterial(matl));
            DA.SetDataList(1, materials);
            // Without a context, the Types output is left unset.
            if (db.Context != null)
                DA.SetDataList(2, db.Context.DeclaredTypes().ConvertAll((a) => GH_IFCTypeObject.Convert(a)));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("bea92f88-fbfa-475d-9ac6-776398206bd5"); }
        }
        protected override Bitmap Icon
        {
            get { return Properties.Resources.vgc; }
        }
    }
}
