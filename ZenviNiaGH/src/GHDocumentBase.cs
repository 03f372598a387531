/*
 * Keeps one IFC2x3 and one IFC4 database for each open Grasshopper document, keyed by the
 * document's RuntimeID, and points belvaFenPriority.Instance.Database and Ifc4Database at the
 * active document's pair. OnDocumentAdded hands a new document to InitializeDocument, which hooks
 * the solution events and creates or reuses both databases. Canvas switches and solution starts go
 * through ActivateDocument, and OnDocumentRemoved disposes the pair. The solution handlers also
 * defer work. While any ggGHComp is not yet computed, unlocked ggGHDeferredSolve components stay
 * locked, and at the end of the solution they are unlocked, expired and solved again. GH_SSIEnum
 * wraps an enum value as Grasshopper data that is saved by name.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;

namespace ZenviNia.GH
{
    internal class GHDocumentHandler
    {
        /// <summary>
        /// When this is non-null at the end of a solution, each ggGuidCompIFC in that document gets
        /// AddFile(0), and the field is then cleared.
        /// </summary>
        internal GH_Document pendingDocument;
        private ReleaseVersion releaseVersion = ReleaseVersion.IFC4A2;
        /// <summary>
        /// Cleared on the first InitializeDocument call even when no active canvas exists then, so
        /// the canvas hook is tried only once.
        /// </summary>
        private bool canvasHookPending = true;
        /// <summary>
        /// deferring spans the whole chain of solutions from the first lock to the last unlock.
        /// enabled turns false once CheckDocument flags the document. documentChecked makes
        /// CheckDocument run only on the first solution start. resolvePending, when set, makes
        /// OnSolutionEnd schedule one more solution before it unlocks anything.
        /// </summary>
        internal bool deferring = false, enabled = true, documentClosed, documentChecked, resolvePending;
        internal List<GH_Component> componentsA = new List<GH_Component>();
        /// <summary>
        /// deferredComponents holds the ggGHDeferredSolve components this handler locked itself. It
        /// is filled only when a scan starts outside a deferral, so the list from that first scan
        /// survives the follow-up solutions.
        /// </summary>
        internal List<GH_Component> componentsB = new List<GH_Component>(), componentsC = new List<GH_Component>(), componentsD = new List<GH_Component>(), deferredComponents = new List<GH_Component>();
        private bool restricted;
        /// <summary>
        /// Set by the constructor, so it refers to the most recently created handler.
        /// </summary>
        internal static GHDocumentHandler Current;
        /// <summary>
        /// The RuntimeID whose databases are currently installed on belvaFenPriority. A mismatch at
        /// solution start or on a canvas switch triggers ActivateDocument.
        /// </summary>
        internal ulong currentDocumentId;
        /// <summary>
        /// Both maps are keyed by RuntimeID and hold at most one entry per document.
        /// InitializeDocument and ActivateDocument add to them, and OnDocumentRemoved disposes and
        /// removes entries.
        /// </summary>
        internal Dictionary<ulong, GHDocumentData> ifc2x3Data = new Dictionary<ulong, GHDocumentData>();
        internal Dictionary<ulong, GHDocumentData> ifc4Data = new Dictionary<ulong, GHDocumentData>();
        /// <summary>
        /// Null while a solution runs, and replaced with an empty cache when the solution ends.
        /// </summary>
        internal IfcProduct.GeometryCache geometryCache;
        internal GHDocumentHandler()
        {
            Current = this;
        }

        public void OnDocumentPropertiesChanged(object sender, Rhino.DocumentEventArgs arguments)
        {
            ZenviNia.SolviFen.GGRhino.setScales(arguments.Document);
        }
        public void OnEndOpenDocument(object sender, Rhino.DocumentOpenEventArgs e)
        {
            ZenviNia.SolviFen.GGRhino.setScales(e.Document);
        }

        public void CheckDocument(GH_Document doc)
        {
            documentChecked = true;
            if(ak.bgo.bif(doc.FilePath))
            {
                restricted = true;
                enabled = false;
            }
        }

        public void OnSolutionStart(object sender, GH_SolutionEventArgs e)
        {
            // The cache is dropped first, so nothing computed in this solution reads geometry
            // cached by an earlier one.
            geometryCache = null;
            if (!documentChecked)
                CheckDocument(e.Document);
            if (e.Document.RuntimeID != currentDocumentId)
                ActivateDocument(e.Document);
            // A disabled document skips both the scan and the locking below.
            if (!enabled)
                return;
            if (!deferring)
            {
                deferredComponents.Clear();
                // ToList takes a snapshot, so the loop is not broken if GetProfileDef or other
                // code changes the object list.
                foreach (IGH_DocumentObject ghObject in e.Document.Objects.ToList())
                {
                    GH_Component component = ghObject as GH_Component;
                    if (component != null)
                    {
                        // ggGHDeferredSolve is tested before ggGHComp, so a component of both
                        // types is only deferred. Components the user has already locked are never
                        // collected, so this handler never unlocks them.
                        if (component is ggGHDeferredSolve)
                        {
                            if (!component.Locked)
                                deferredComponents.Add(component);
                        }
                        else if (component is ggGHComp)
                        {
                            if (!deferring && component.Phase != GH_SolutionPhase.Computed)
                                deferring = true;
                        }
                        else if (ghObject is IFC.GH_IFCCatalogueProfile)
                        {
                            IFC.GH_IFCCatalogueProfile profile = ghObject as IFC.GH_IFCCatalogueProfile;
                            if (profile.mProfileDef == null)
                                profile.GetProfileDef();
                        }
                    }
                }
            }
            // Example: one ggGHComp not yet computed and two unlocked deferred components. Both
            // are locked here, and the unlocking happens in OnSolutionEnd.
            if (deferring)
                foreach (GH_Component component in deferredComponents)
                    component.Locked = true;
        }
        public void OnSolutionEnd(object sender, GH_SolutionEventArgs e)
        {
            geometryCache = new IfcProduct.GeometryCache();
            GH_Document doc = pendingDocument;
            // The field is read again after it is cleared, so a document stored there during the
            // AddFile calls is handled in another pass.
            while (doc != null)
            {
                foreach (IGH_DocumentObject ghObject in doc.Objects)
                {
                    GH_Component component = ghObject as GH_Component;
                    if (component != null)
                    {
                        ggGuidCompIFC guidComp2 = component as ggGuidCompIFC;
                        if (guidComp2 != null)
                            guidComp2.AddFile(0);
                    }
                }
                pendingDocument = null;
                doc = pendingDocument;
            }
            // Continuing the example, the first end schedules a new solution with the two
            // components unlocked and expired. That solution starts with deferring still true, so
            // there is no rescan and an empty list to lock. Its end finds no deferred components
            // and clears deferring.
            if (deferring)
            {
                if (resolvePending)
                {
                    resolvePending = false;
                    // Returns before unlocking, so the deferred components stay locked through the
                    // extra solution.
                    e.Document.ScheduleSolution(0);
                    return;
                }
                if (deferredComponents.Count > 0)
                {
                    foreach (GH_Component component in deferredComponents)
                    {
                        component.Locked = false;
                        // ExpireSolution(false) only marks the component. The ScheduleSolution(0)
                        // below performs the recompute.
                        component.ExpireSolution(false);
                    }
                    deferredComponents.Clear();
                    e.Document.ScheduleSolution(0);
                    return;
                }
                else
                    deferring = false;
            }

        }
        public void OnDocumentAdded(Grasshopper.Kernel.GH_DocumentServer sender, GH_Document doc)
        {
            if (doc != null)
            {
                // Document settings are finished before InitializeDocument reads them through
                // FindSettings.
                ggGHSettingsDocObject.FinishOpeningDoc(doc);
                InitializeDocument(doc);
            }
        }

        internal void InitializeDocument(GH_Document target)
        {
            documentClosed = false;
            if (canvasHookPending)
            {
                canvasHookPending = false;
                GH_Canvas canvas = Grasshopper.Instances.ActiveCanvas;
                if (canvas != null)
                    canvas.DocumentChanged += new GH_Canvas.DocumentChangedEventHandler(OnCanvasDocumentChanged);
            }
            // Removing before adding keeps exactly one subscription when the same document is
            // initialized more than once.
            target.SolutionStart -= new GH_Document.SolutionStartEventHandler(OnSolutionStart);
            target.SolutionStart += new GH_Document.SolutionStartEventHandler(OnSolutionStart);
            target.SolutionEnd -= new GH_Document.SolutionEndEventHandler(OnSolutionEnd);
            target.SolutionEnd += new GH_Document.SolutionEndEventHandler(OnSolutionEnd);
            ulong documentID = target.RuntimeID;
            currentDocumentId = documentID;
            ggGHSettingsDocObject settings = ggGHSettingsDocObject.FindSettings(target);
            // Ifc4Database is cleared before the lookup, so it always ends up holding this
            // document's database rather than the previous one.
            belvaFenPriority.Instance.Ifc4Database = null;
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (ifc4Data.ContainsKey(documentID))
                belvaFenPriority.Instance.Ifc4Database = ifc4Data[documentID].Database;
            else
            {
                // A new IFC4 database uses the model view from the document settings, or
                // Ifc4DesignTransfer when there are none. It gets a site, a building and a
                // project.
                GHDocumentData data = new GHDocumentData(documentID, settings == null ? ModelView.Ifc4DesignTransfer : settings.vBeforeSettings.modelView);
                belvaFenPriority.Instance.Ifc4Database = data.Database;
                IfcSite site = new IfcSite(belvaFenPriority.Instance.Ifc4Database, awn.uzl(28134));
                new IfcBuilding(site, awn.uzl(28047));
                // The length unit comes from the active Rhino document, then from the settings,
                // and falls back to metres.
                IfcUnitAssignment.Length length = IfcUnitAssignment.Length.Metre;
                if (doc != null)
                    length = IfcUnitAssignment.TranslateLength(doc.ModelUnitSystem);
                else if (settings != null)
                    length = settings.vBeforeSettings.myUnitsLength();
                new IfcProject(site, awn.uzl(27850), length);
                ifc4Data.Add(documentID, data);
            }
            if (ifc2x3Data.ContainsKey(documentID))
            {
                belvaFenPriority.Instance.Database = ifc2x3Data[documentID].Database;
                // An existing IFC2x3 database returns here, so catalogue profiles are refreshed
                // only when a new IFC2x3 database has just been created.
                return;
            }
            else
            {
                ModelView viewTarget = ModelView.Ifc2x3Coordination;
                if (settings != null)
                    viewTarget = settings.vDev9Settings.modelView;
                GHDocumentData data = new GHDocumentData(target.RuntimeID, viewTarget);
                belvaFenPriority.Instance.Database = data.Database;
                if (settings != null)
                {
                    // Angle units are taken from the settings only for a newly created IFC2x3
                    // database.
                    belvaFenPriority.Instance.Database.Factory.Options.AngleUnitsInRadians = settings.vDev9Settings.angleUnitsInRadians;
                }
                ifc2x3Data.Add(documentID, data);
            }
            // Unlocked catalogue profiles reload their profile definition against the new
            // databases and are expired with an immediate recompute.
            foreach (IGH_DocumentObject ghObject in target.Objects)
            {
                IFC.GH_IFCCatalogueProfile profile = ghObject as IFC.GH_IFCCatalogueProfile;
                if (profile != null && !profile.Locked)
                {
                    profile.GetProfileDef();
                    profile.ExpireSolution(true);
                }
            }
        }

        /// <summary>
        /// Disposes the databases of the document being removed, which may be other than the
        /// current one.
        /// </summary>
        public void OnDocumentRemoved(Grasshopper.Kernel.GH_DocumentServer sender, GH_Document doc)
        {
            // Each database is disposed before its entry is removed. The removed document need not
            // be the active one, so currentDocumentId is left unchanged.
            documentClosed = true;
            if (ifc2x3Data.ContainsKey(doc.RuntimeID))
                ifc2x3Data[doc.RuntimeID].Database.Dispose();
            if (ifc4Data.ContainsKey(doc.RuntimeID))
                ifc4Data[doc.RuntimeID].Database.Dispose();
            if (ifc2x3Data.ContainsKey(doc.RuntimeID))
                ifc2x3Data.Remove(doc.RuntimeID);
            if (ifc4Data.ContainsKey(doc.RuntimeID))
                ifc4Data.Remove(doc.RuntimeID);
        }

        public void OnCanvasDocumentChanged(GH_Canvas sender, GH_CanvasDocumentChangedEventArgs arguments)
        {
            ActivateDocument(arguments.NewDocument);
        }

        /// <summary>
        /// A null target or the already active RuntimeID changes nothing. Unlike
        /// InitializeDocument, this does not hook solution events or refresh profiles. A new IFC4
        /// database gets a building and a project but no site, with the project's Guid set to the
        /// document's DocumentID. Units come only from the settings or default to metres, and the
        /// new IFC2x3 database gets no angle-unit option.
        /// </summary>
        internal void ActivateDocument(GH_Document target)
        {
            if (target != null)
            {
                ulong documentID = target.RuntimeID;
                if (documentID != currentDocumentId)
                {
                    currentDocumentId = documentID;
                    ggGHSettingsDocObject settings = ggGHSettingsDocObject.FindSettings(target);
                    belvaFenPriority.Instance.Ifc4Database = null;
                    if (ifc4Data.ContainsKey(documentID))
                        belvaFenPriority.Instance.Ifc4Database = ifc4Data[documentID].Database;
                    else
                    {
                        GHDocumentData data = new GHDocumentData(documentID, settings == null ? ModelView.Ifc4DesignTransfer : settings.vBeforeSettings.modelView);
                        belvaFenPriority.Instance.Ifc4Database = data.Database;
                        IfcProject project = new IfcProject(new IfcBuilding(belvaFenPriority.Instance.Ifc4Database, awn.uzl(27788)), awn.uzl(27802), settings == null ? IfcUnitAssignment.Length.Metre : settings.vBeforeSettings.myUnitsLength());
                        project.Guid = target.DocumentID;
                        ifc4Data.Add(documentID, data);
                    }

                    if (ifc2x3Data.ContainsKey(documentID))
                        belvaFenPriority.Instance.Database = ifc2x3Data[documentID].Database;
                    else
                    {
                        GHDocumentData data = new GHDocumentData(documentID, settings == null ? ModelView.Ifc2x3Coordination : settings.vDev9Settings.modelView);
                        belvaFenPriority.Instance.Database = data.Database;
                        ifc2x3Data.Add(documentID, data);
                    }

                    return;
                }
            }
        }
    }

    public abstract class GH_SSIEnum<T> : Grasshopper.Kernel.Types.GH_Goo<T>
    {
        /// <summary>
        /// The constructor overwrites this initial value with the enum's type name. That name
        /// serves as the type name, the type description, the chunk name and the key inside the
        /// chunk.
        /// </summary>
        protected string mName = awn.uzl(27842);
        public GH_SSIEnum(T t)
            : base(t)
        {
            mName = typeof(T).Name;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        /// <summary>
        /// Returns the same instance, so every copy made through Duplicate shares one object.
        /// </summary>
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return this;
        }
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
        public override string TypeDescription
        {
            get
            {
                return mName;
            }
        }
        public override string TypeName
        {
            get
            {
                return mName;
            }
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IO.Serialization.GH_IReader chunk = reader.FindChunk(mName);

            try
            {
                // A missing chunk or an unparsable string leaves Value unchanged, and Read still
                // reports success.
                if (chunk != null)
                    Value = (T)Enum.Parse(typeof(T), chunk.GetString(mName));
            }
            catch (Exception) { }

            return true;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Example: for T = DayOfWeek holding Monday, this writes a chunk named DayOfWeek with
            // the item DayOfWeek = "Monday", and Read parses it back by name.
            writer.CreateChunk(mName).SetString(mName, Value.ToString());
            return true;
        }
    }
}
