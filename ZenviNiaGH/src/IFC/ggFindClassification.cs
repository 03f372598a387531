/*
 * Grasshopper components that load IFC classifications and find classification references by name,
 * optionally associating a found reference with IFC definitions. The find components read a
 * classification and a name, call FindItem, and stop with an error when nothing matches. When
 * definitions are supplied, they copy the reference into the definitions' database if it lives
 * elsewhere, then build an IfcRelAssociatesClassification and pass it to setData. The read
 * component opens an IFC file and keeps the first classification it finds in a field, which drives
 * a context menu that places a wired find component with two panels. The import component matches
 * a tree of names against every classification in a file and copies matches into the
 * belvaFenPriority instance database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Rhino.UI;
using Rhino.Geometry;
using Rhino.Display;
using System.Drawing;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Looks up one classification reference by name and outputs both the reference and a display
    /// name; supplied definitions receive an association to the reference.
    /// </summary>
    public class ggFindClassification : ggGHComp
    {
        public ggFindClassification()
            : base("Find Classification item", "FindClass", "Find item of classification by name, option to search children of item", CategoryName.IFCTYPE, SubCategoryName.Cat4())
        {
        }


        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification", "Setting", "Classification", GH_ParamAccess.item);
            pManager.AddTextParameter(Name_Parameter, "ItemName", Name_Parameter, GH_ParamAccess.item);
            // The default of true means an unconnected Recursive input still searches children.
            pManager.AddBooleanParameter("Recursive", "Recursive", "Optional input specifying recurisve search - true by default", GH_ParamAccess.item, true);
            pManager.AddGenericParameter("Found Item", "Items", "Item to search within\r\n*Only considered if items are supplied", GH_ParamAccess.list);
            // Definitions are optional and flattened, so every definition across all branches
            // arrives as one list in a single solve.
            pManager[3].Optional = true;
            pManager[3].DataMapping = GH_DataMapping.Flatten;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification Reference", "Ref", "Classification Reference", GH_ParamAccess.item);
            pManager.AddTextParameter(Name_Parameter, "Name", "Identification and names of item within classification", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Starting target database, replaced by the first supplied definition's database
            // whenever any definitions are connected.
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            List<GH_IFCDefinitionSelect> ifcDefinitions = new List<GH_IFCDefinitionSelect>();
            // If GetData fails the local keeps true, matching the parameter default.
            bool recursive = true;
            DA.GetData(2, ref recursive);
            // Definitions are read before the early returns so db already points at their database
            // when duplication is decided.
            DA.GetDataList(3, ifcDefinitions);
            GH_IFCDefinitionSelect ghdef = ifcDefinitions.FirstOrDefault();
            if (ghdef != null)
                db = ghdef.IfcDefinitionSelect.Database;

            IGH_IFCClassificationSelect ghClassification = null;
            // A missing classification or name ends the solve with no outputs set.
            if (!DA.GetData(0, ref ghClassification))
                return;
            IfcClassificationSelect classif = ghClassification.IfcClassification;
            string name = "";
            if (!DA.GetData(1, ref name))
                return;
            // A null result means no item matched, which is reported as an error with the searched
            // name.
            IfcClassificationReference found = classif.FindItem(name, recursive);
            if (found == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not find classification item " + name);
                return;
            }
            // Copying only happens when definitions exist and the reference belongs to a different
            // database than theirs; the `as` cast yields null if the copy is not a classification
            // reference.
            if (ifcDefinitions.Count > 0 && db != null && found.Database.DatabaseId != db.DatabaseId)
                found = db.Factory.Duplicate(found, new DuplicateOptions(db.Tolerance) { DuplicateHost = true }) as IfcClassificationReference;
            DA.SetData(0, new GH_IFCClassificationReference(found));
            // Falls back to Description when Name is null or empty, e.g. Name "" and Description
            // "Walls" outputs "Walls".
            DA.SetData(1, string.IsNullOrEmpty(found.Name) ? found.Description : found.Name);
            // Without definitions there is nothing to associate, so only the two outputs are
            // produced.
            if (ifcDefinitions.Count <= 0)
                return;

            // One relationship links the found reference to all supplied definitions at once.
            IfcRelAssociatesClassification rel = new IfcRelAssociatesClassification(found, ifcDefinitions.Select(d => d.IfcDefinitionSelect));
            setData(rel);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("a2fa82ee-5960-45c6-b560-119f508964b3"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }
    }

    /// <summary>
    /// Opens an IFC file, outputs its first classification and offers a menu for building find
    /// components for that classification's references.
    /// </summary>
    public class ggReadClassification : ggGHComp
    {
        public ggReadClassification()
            : base("Read Classification", "ReadClass", "Read IfcClassification from file", CategoryName.IFCTYPE, SubCategoryName.Cat4())
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("File Location", "Path", "Full path to IFC file", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification", "Source", "Classification", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            SolveInstanceIFCImport(DA);
            string location = "";
            // The loop body runs at most once: it runs only when GetData succeeds, and b is then
            // set false, so this behaves like an if that still allows return.
            for (bool b = DA.GetData<string>(0, ref location); b; b = false)
            {
                if (!System.IO.File.Exists(location))
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to find file");
                    return;
                }
                // A new database is built from the file on every solve.
                DatabaseIfc db = new DatabaseIfc(location);
                // Collects classifications associated with the database context; associations
                // whose relating item is not an IfcClassification are dropped by OfType.
                List<IfcClassification> classes = db.Context.HasAssociations.OfType<IfcRelAssociatesClassification>().Select(x => x.RelatingClassification).OfType<IfcClassification>().ToList();
                if (classes.Count == 0)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No IfcClassifications");
                    return;
                }
                // Only the first classification is output, and it is also stored in
                // mClassification for the context menu.
                DA.SetData(0, new GH_IFCClassification(this.mClassification = classes[0]));
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("edf2ed6f-8022-41bf-9cb7-ba1af874a462"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }

        /// <summary>
        /// Clearing resets the stored classification and the cached menu items, so the menu is
        /// rebuilt from whatever the next solve reads.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            this.mClassification = null;
            m_additionalMenuItems.Clear();
        }

        /// <summary>
        /// yoff is the vertical offset for the next generated group; it grows by 120 per menu click
        /// so groups stack instead of overlapping.
        /// </summary>
        IfcClassification mClassification = null; int yoff = 0;
        /// <summary>
        /// Menu items built from the classification's references, cached so they are created once
        /// per classification.
        /// </summary>
        internal System.Collections.Generic.List<ToolStripMenuItem> m_additionalMenuItems = new List<ToolStripMenuItem>();

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The extra menu entry appears only after a successful solve has stored a
            // classification.
            if (this.mClassification != null)
            {
                ToolStripSeparator toolStripSeparator = GH_DocumentObject.Menu_AppendSeparator(menu);
                ToolStripMenuItem ts = GH_DocumentObject.Menu_AppendItem(menu, "Create component(s) creating specific ClassificationReference");
                EventHandler clickit = new EventHandler(CreateComponentClassificationReference);
                // Items are built only while the cache is empty; each carries the reference in its
                // Tag, which the click handler reads back.
                if (m_additionalMenuItems.Count == 0)
                    foreach (IfcClassificationReference refe in this.mClassification.HasReferences)
                        m_additionalMenuItems.Add(refe.CreateMenuItem(clickit));

                // Cached items are attached to the new parent entry each time the menu is built.
                foreach (ToolStripMenuItem t in m_additionalMenuItems)
                    ts.DropDownItems.Add(t);
            }
            base.AppendAdditionalMenuItems(menu);
        }
        /// <summary>
        /// Places a find component wired to this component's classification output, a panel holding
        /// the clicked reference's Identification as the name input, and a second panel showing the
        /// find component's name output, then records the group for undo.
        /// </summary>
        protected void CreateComponentClassificationReference(object sender, EventArgs e)
        {
            GH_Document doc = OnPingDocument();
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            ggFindClassification comp = new ggFindClassification();

            // Positions are relative to this component: for pivot (100, 50) and yoff 0, the find
            // component sits at (490, 60), the name panel at (300, 50) and the result panel at
            // (550, 60); the next click uses yoff 120, moving each down by 120.
            comp.Attributes.Pivot = new PointF(Attributes.Pivot.X + 390, Attributes.Pivot.Y + this.yoff + 10);
            bool b = doc.AddObject(comp, true);
            comp.Params.Input[0].AddSource(Params.Output[0]);
            GH_Panel panel = new GH_Panel();
            panel.UserText = (mi.Tag as IfcClassificationReference).Identification;
            // Attributes must exist before Bounds and Pivot can be set on the panel.
            panel.CreateAttributes();
            panel.Attributes.Bounds = new RectangleF(Attributes.Pivot.X + 200, Attributes.Pivot.Y + this.yoff, 120f, 5f);
            panel.Attributes.Pivot = new PointF(Attributes.Pivot.X + 200, Attributes.Pivot.Y + this.yoff);
            doc.AddObject(panel, true);
            // The panel supplies the Identification string as the name the find component searches
            // for.
            comp.Params.Input[1].AddSource(panel);
            GH_Panel panel2 = new GH_Panel();
            panel2.CreateAttributes();
            panel2.Attributes.Bounds = new RectangleF(Attributes.Pivot.X + 450, Attributes.Pivot.Y + this.yoff + 10, 180f, 50f);
            panel2.Attributes.Pivot = new PointF(Attributes.Pivot.X + 450, Attributes.Pivot.Y + this.yoff + 10);
            // The result panel reads the find component's second output, the display name.
            panel2.Sources.Add(comp.Params.Output[1]);
            doc.AddObject(panel2, true);

            // Incremented after placement so the next group lands 120 units lower.
            yoff += 120;
            List<IGH_DocumentObject> comps = new List<IGH_DocumentObject>();
            comps.Add(comp);
            comps.Add(panel);
            comps.Add(panel2);

            // Everything else is deselected so only the newly created group ends up selected.
            foreach (IGH_DocumentObject d in doc.Objects)
                d.Attributes.Selected = false;
            comp.Attributes.Selected = true;
            panel.Attributes.Selected = true;
            panel2.Attributes.Selected = true;
            // The three objects are recorded as one undo event, so a single undo removes the whole
            // group.
            doc.UndoUtil.RecordAddObjectEvent("Create ggFindClassification", comps);
            // Expiring the panel makes its new downstream find component solve with the supplied
            // name.
            panel.ExpireSolution(true);
        }
    }



    /// <summary>
    /// Hidden variant of the find component: its search is not recursive, it has no name output and
    /// definitions come from input 2.
    /// </summary>
    public class ggFindClassification_OBSOLETE : ggGHComp
    {
        public ggFindClassification_OBSOLETE()
          : base("Find Classification item", "FindClass", "Find item of classification by name", CategoryName.IFCTYPE, SubCategoryName.Cat4())
        {
        }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while still letting documents that
        /// contain it load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification", "Setting", "Classification", GH_ParamAccess.item);
            pManager.AddTextParameter(Name_Parameter, "ItemName", Name_Parameter, GH_ParamAccess.item);
            pManager.AddGenericParameter("Found Item", "Items", "Item to search within\r\n*Only considered if items are supplied", GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager[2].DataMapping = GH_DataMapping.Flatten;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification Reference", "Setting", "Classification Reference", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            DatabaseIfc db = belvaFenPriority.Instance.Database;

            List<GH_IFCDefinitionSelect> ifcDefinitions = new List<GH_IFCDefinitionSelect>();
            DA.GetDataList(2, ifcDefinitions);
            GH_IFCDefinitionSelect ghdef = ifcDefinitions.FirstOrDefault();
            if (ghdef != null)
                db = ghdef.IfcDefinitionSelect.Database;

            IGH_IFCClassificationSelect ghClassification = null;
            if (!DA.GetData(0, ref ghClassification))
                return;
            IfcClassificationSelect classif = ghClassification.IfcClassification;
            string name = "";
            if (!DA.GetData(1, ref name))
                return;
            // Passing false to FindItem selects the non-recursive search.
            IfcClassificationReference found = classif.FindItem(name, false);
            if (found == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not find classification item " + name);
                return;
            }
            // Same rule as the visible find component: copy only when definitions exist and the
            // databases differ.
            if (ifcDefinitions.Count > 0 && db != null && found.Database.DatabaseId != db.DatabaseId)
                found = db.Factory.Duplicate(found, new DuplicateOptions(db.Tolerance) { DuplicateHost = true }) as IfcClassificationReference;
            DA.SetData(0, new GH_IFCClassificationReference(found));
            if (ifcDefinitions.Count <= 0)
                return;
            IfcRelAssociatesClassification rel = new IfcRelAssociatesClassification(found, ifcDefinitions.Select(d => d.IfcDefinitionSelect));
            setData(rel);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("116954CF-CB30-457E-AA71-91D9151EE0E9"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }
    }

    /// <summary>
    /// Hidden component that finds a reference by name without associating it to anything.
    /// </summary>
    public class ggFindClassificationReference_OBSOLETE : ggGHComp
    {
        public ggFindClassificationReference_OBSOLETE()
          : base("Find Classification Reference", "FindClassRef", "Find classification reference by name", CategoryName.IFCTYPE, SubCategoryName.Cat4())
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification", "Source", "Existing classification", GH_ParamAccess.item);
            pManager.AddTextParameter(Name_Parameter, "ItemName", "Name of item within classification", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Recursive", "Recursive", "Optional input specifying recurisve search - true by default", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification Reference", "Found", "Classification Reference", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCClassification ghClassification = null;
            string name = "";
            // Both the classification and the name must be present; otherwise the solve ends
            // without output or message.
            if (DA.GetData(0, ref ghClassification) && DA.GetData(1, ref name))
            {
                bool recursive = true;
                DA.GetData(2, ref recursive);

                // The wrapped value is cast with `as`, so the lookup expects an IfcClassification
                // rather than any classification select.
                IfcClassificationSelect classif = ghClassification.Value as IfcClassification;
                IfcClassificationReference found = classif.FindItem(name, recursive);
                if (found == null)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not find classification item");
                    return;
                }
                DA.SetData(0, new GH_IFCClassificationReference(found));
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("19acbce3-8e33-4a23-ab9b-60bfbb799ccd"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }
    }
    /// <summary>
    /// Hidden component that resolves a tree of names against every classification in an IFC file.
    /// </summary>
    public class ggImportClassification_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Classifications in the shared database found through the duplicate mapping, disposed
        /// when data is cleared.
        /// </summary>
        private List<IfcClassification> mClassifications = new List<IfcClassification>();

        public ggImportClassification_OBSOLETE()
          : base("Import Classification", "ImpCl", "Import classifications", CategoryName.IFCTYPE, SubCategoryName.Cat4())
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("File Location", "Path", "Full path to IFC file", GH_ParamAccess.item);
            pManager.AddTextParameter("Classification Names", "Names", "Names of Classification Item", GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification References", "Refs", "Classification References", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string location = "";
            if (!DA.GetData<string>(0, ref location))
                return;
            if (!System.IO.File.Exists(location))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to find file");
                return;
            }

            // The file is reread into a fresh database on each solve.
            List<IfcClassification> classes = new DatabaseIfc(location).Context.HasAssociations.OfType<IfcRelAssociatesClassification>().Select(x => x.RelatingClassification).OfType<IfcClassification>().ToList();
            if (classes.Count == 0)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No IfcClassifications");
                return;
            }

            GH_Structure<GH_String> ghTreeInput = new GH_Structure<GH_String>();
            // Each input branch is processed on its own and its path is reused for the matching
            // output branch.
            if (!DA.GetDataTree(1, out ghTreeInput))
                return;

            GH_Structure<GH_IFCClassificationReference> ghTreeOutput = new GH_Structure<GH_IFCClassificationReference>();
            for (int i = 0; i < ghTreeInput.PathCount; i++)
            {
                GH_Path p = ghTreeInput.Paths[i];
                List<GH_String> gh_strings = ghTreeInput.Branches[i];
                List<GH_IFCClassificationReference> items = new List<GH_IFCClassificationReference>();
                for (int j = 0; j < gh_strings.Count; j++)
                {
                    string name = gh_strings[j].Value;
                    IfcClassificationReference found = null;
                    // Classifications are tried in order with recursive search; the first match is
                    // copied into the shared database and the search stops.
                    foreach (IfcClassification classification in classes)
                    {
                        IfcClassificationReference r = classification.FindItem(name, true);
                        if (r != null)
                        {
                            found = belvaFenPriority.Instance.Database.Factory.Duplicate(r) as IfcClassificationReference;
                            break;
                        }
                    }
                    // An unmatched name adds a null entry so output positions line up with input
                    // names, e.g. names [A, B] with only A found give [refA, null].
                    items.Add(found == null ? null : new GH_IFCClassificationReference(found));
                }
                ghTreeOutput.AppendRange(items, p);
            }
            // Each source classification is looked up in the factory's duplicate mapping, and only
            // indices above zero are used to fetch the copy from the shared database.
            foreach (IfcClassification classif in classes)
            {
                int ind = belvaFenPriority.Instance.Database.Factory.mDuplicateMapping.FindMapped(classif);
                if (ind > 0)
                    mClassifications.Add(belvaFenPriority.Instance.Database[ind] as IfcClassification);
            }

            DA.SetDataTree(0, ghTreeOutput);
        }

        /// <summary>
        /// Each tracked classification is disposed with true, and the list is then emptied so later
        /// solves start with none tracked.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            foreach (IfcClassification c in mClassifications)
                c.Dispose(true);
            mClassifications.Clear();
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("87E522DD-ACF6-4077-AB4E-7E0486D7EA47"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }
    }
}
