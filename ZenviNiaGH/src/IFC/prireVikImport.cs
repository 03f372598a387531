/*
 * Turns a list of STEP text lines holding IFC data into an IFC database, then outputs its project
 * or project library, its materials and its declared types. Input lines are regrouped into whole
 * statements ending in a semicolon, and DATA; and ENDSEC; markers are dropped. With Merge on, each
 * statement has its indices offset past the last key of the belvaFenPriority database and is read
 * into that shared database. With Merge off, a new database is built and kept in model so that
 * ClearData can dispose it later.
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
    public class prireVikImport : ggGHComp
    {
        /// <summary>
        /// Holds only a database this component created itself, and stays null after a merged read
        /// so the shared database is not owned here.
        /// </summary>
        private DatabaseIfc model = null;
        /// <summary>
        /// Keeps the last Merge value between solves, starting as true to match the input's
        /// default.
        /// </summary>
        internal bool merge = true;
        public prireVikImport()
            : base(ggGHInfo.NamePrefix + "Read", "Reader", "Reads IFC data in STEP format", ggGHInfo.Category, ggGHInfo.SubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("IFC", "IFC", "IFC", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Merge", "Merge", "Merge Representation Items if possible\nNote: Increases read time significantly for large Models!", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "IFCProject", "Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Materials", "Materials", "Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Types", "Types", "Types", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<string> ifc = new List<string>();

            if (DA.GetDataList(0, ifc))
            {
                // If Merge cannot be read, the value from the previous solve is kept.
                DA.GetData(1, ref merge);
                List<string> lines = new List<string>(ifc.Count);
                DatabaseIfc db = null;
                if (merge)
                {
                    // One offset for the whole input, one past the shared database's last key; for
                    // example, a LastKey of 120 gives 121 for every statement.
                    int asmPriority = belvaFenPriority.Instance.Database.LastKey() + 1;
                    for (int i = 0; i < ifc.Count; i++)
                    {
                        string line = ifc[i];
                        if (string.IsNullOrEmpty(line))
                            continue;
                        line = line.Trim();
                        // DATA; already ends in a semicolon, so the joining loop does not run and
                        // the marker is skipped without being added to lines.
                        if (line.StartsWith("DATA;"))
                        {
                            while (!line.EndsWith(";"))
                            {
                                if (i + 1 >= ifc.Count)
                                    break;
                                line += ifc[i = i + 1];
                            }
                            continue;
                        }
                        if (line.StartsWith("ENDSEC;"))
                        {
                            while (!line.EndsWith(";"))
                            {
                                if (i + 1 >= ifc.Count)
                                    break;
                                line += ifc[i = i + 1];
                            }
                            continue;
                        }

                        // Appends following lines, each trimmed, until the text ends in a
                        // semicolon, so "#5=IFCWALL(" followed by "'a');" becomes
                        // "#5=IFCWALL('a');". Because i advances here, the outer loop resumes
                        // after the last joined line, and at the end of the input the unfinished
                        // text is kept as it is.
                        while (!line.EndsWith(";") && ++i < ifc.Count)
                            line += ifc[i].Trim();
                        line = ParserSTEP.OffsetIndices(line, asmPriority);
                        lines.Add(line);
                        // A positive index parsed from the offset statement is handed, together
                        // with the shared database, to setData.
                        int index = StepLineIndex.Parse(line);
                        if (index > 0)
                            setData(belvaFenPriority.Instance.Database, index);
                    }
                    db = belvaFenPriority.Instance.Database;
                    // Cleared so that ClearData does not dispose the shared database.
                    model = null;
                }
                else
                {
                    for (int i = 0; i < ifc.Count; ++i)
                    {
                        string line = ifc[i];
                        if (string.IsNullOrEmpty(line))
                            continue;
                        line = line.Trim();
                        if (line.StartsWith("DATA;"))
                        {
                            while (!line.EndsWith(";"))
                            {
                                if (i + 1 >= ifc.Count)
                                    break;
                                line += ifc[i = i + 1];
                            }
                            continue;
                        }
                        if (line.StartsWith("ENDSEC;"))
                        {
                            while (!line.EndsWith(";"))
                            {
                                if (i + 1 >= ifc.Count)
                                    break;
                                line += ifc[i = i + 1];
                            }
                            continue;
                        }

                        while (!line.EndsWith(";") && ++i < ifc.Count)
                            line += ifc[i].Trim();
                        lines.Add(line);
                    }
                    // Unmerged statements go into a fresh database that this component owns and
                    // disposes in ClearData.
                    model = db = new DatabaseIfc(true, ReleaseVersion.IFC2x3);
                }
                // All collected statements are read in one call, as a single newline-joined text.
                db.ReadSTEP(string.Join("\n", lines));

                IfcContext context = db.Context;
                // Output 0 gets the project, or else the project library wrapped as a context, or
                // null when the context is neither.
                if (context is IfcProject p)
                    DA.SetData(0, new GH_IFCProject(p));
                else
                    DA.SetData(0, context is IfcProjectLibrary lib ? new GH_IFCContext(lib) : null);

                List<GH_IFCMaterial> materials = new List<GH_IFCMaterial>();
                // With no context, an empty materials list is output.
                if (context != null)
                    foreach (IfcMaterial matl in db.OfType<IfcMaterial>())
                        materials.Add(new GH_IFCMaterial(matl));
                DA.SetDataList(1, materials);
                // Without a context, the Types output is left unset.
                if (db.Context != null)
                    DA.SetDataList(2, db.Context.DeclaredTypes().ConvertAll((a) => GH_IFCTypeObject.Convert(a)));
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("b463a5ec-5cb4-44d0-9733-350cae7e688d"); }
        }
        protected override Bitmap Icon
        {
            get { return Properties.Resources.vgc; }
        }
        public override void ClearData()
        {
            // Only a database created on the unmerged path is disposed here.
            if (model != null)
            {
                model.Dispose();
            }
            base.ClearData();
        }
    }
}
