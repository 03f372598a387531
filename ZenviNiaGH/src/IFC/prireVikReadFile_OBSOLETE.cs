/*
 * Reads an IFC file from a path into an IFC database and outputs its context, its materials and
 * its declared types. With Merge on, the file is read line by line, and statements spread over
 * several lines are joined. Each statement is offset past the belvaFenPriority database's last key
 * and collected, and the whole set is then read into that shared database. With Merge off, the
 * path is passed straight to a new DatabaseIfc.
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
    public class prireVikReadFile_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Last Merge value, kept between solves and starting as true.
        /// </summary>
        internal bool merge = true;
        public prireVikReadFile_OBSOLETE()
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
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Context", "Project", "Context", GH_ParamAccess.item);
            pManager.AddGenericParameter("Materials", "Material", "Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Types", "TypeObject", "Declared IfcTypeObject", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        { 
            base.SolveInstance(DA);
            string fl = "";
            if(!DA.GetData(0, ref fl))
                return;
            // Without an existing file, an error is reported and nothing is read.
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
                // Computed once per file, so all statements share it; for example, a LastKey of 41
                // gives 42.
                int asmPriority = belvaFenPriority.Instance.Database.LastKey() + 1;
                while (line != null)
                {
                    if (string.IsNullOrEmpty(line))
                    {
                        line = sr.ReadLine();
                        continue;
                    }
                    line = line.Trim();
                    // A DATA; or ENDSEC; marker is never collected; the loop moves on to the next
                    // line.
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

                    // Joins trimmed continuation lines until a semicolon ends the statement; at
                    // end of file, the partial statement is kept.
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
                    // setData is called with the shared database only for statements whose parsed
                    // index is above zero.
                    if (index > 0)
                        setData(belvaFenPriority.Instance.Database, index);
                    line = sr.ReadLine();
                }
                sr.Close();
                // Reading happens once, after the file is closed and all statements are collected.
                belvaFenPriority.Instance.Database.ReadSTEP(string.Join("\n", lines));
                db = belvaFenPriority.Instance.Database;
            }
            else
                db = new DatabaseIfc(fl);
            // Both paths leave their database in mModel.
            mModel = db;
            IfcContext context = db.Context;
            // A project is wrapped as a project; a project library is wrapped as a generic
            // context; anything else outputs null.
            if (context is IfcProject p)
                DA.SetData(0, new GH_IFCProject(p));
            else
                DA.SetData(0, context is IfcProjectLibrary lib ? new GH_IFCContext(lib) : null);

            List<GH_IFCMaterial> materials = new List<GH_IFCMaterial>();
            // Materials come from the context's database and are skipped when there is no context.
            if (context != null)
                foreach (IfcMaterial matl in context.Database.OfType<IfcMaterial>())
                    materials.Add(new GH_IFCMaterial(matl));
            DA.SetDataList(1, materials);
            // The Types output is set only when a context exists.
            if (db.Context != null)
                DA.SetDataList(2, db.Context.DeclaredTypes().ConvertAll((a) => GH_IFCTypeObject.Convert(a)));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("b65e0bf2-9feb-47e8-98ce-b01f2b88b627"); }
        }
        protected override Bitmap Icon
        {
            get { return Properties.Resources.vgc; }
        }
    }
}
