/*
 * Grasshopper components that collect construction-stage settings, IFC tasks and named parts
 * during solving, then turn them into Rhino layout pages when the component is baked. Stage
 * displays are wrapped and fed into stage viewports, and those viewports reach the page-view
 * component through its viewport input. Solving only gathers data into instance lists that
 * ClearData empties before each new solution. BakeGeometry then builds one page per task or part
 * by reflectively calling InitializeWithNewPageDimensions(bool) on a named template page. In the
 * parts variant, visibility is driven by per-viewport layer settings in each page's detail views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.IO.Ports;
using System.IO.Compression;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.UI;
using Rhino.UI.Controls;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Wraps one set of stage display settings into a GH_StageDisplay for use as a stage input of
    /// ggStageViewPort.
    /// </summary>
    public class ggStageDisplay : GH_Component
    {
        public ggStageDisplay() : base(ID.COMPONENT_NAME + " Stage Display", "StageDisplay", 
            "Create a stage display. You can use such a display attached to a viewport for progressive visibility of ifc elements", 
            ID.COMPONENT_CATEGORY, ID.COMPONENTFOLDER_PREFIX + "PageView") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A default of -1 is used whenever nothing is connected, so GetData below still
            // succeeds and Count is always assigned.
            pManager.AddIntegerParameter("Count", "#", "Display count for geometry", GH_ParamAccess.item, -1);
            pManager.AddColourParameter("Colour", "C", "Colour for stage", GH_ParamAccess.item);
            pManager.AddTextParameter("Mode", "M", "Display Mode for objects", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("Visibility", "V", "Visibility of geometry", GH_ParamAccess.item, true);

            // Only the colour input can be left empty; when it is, GetData returns false and the
            // StageDisplay keeps its own colour.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Display", "D", "Display", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StageDisplay sd = new StageDisplay();
            int count = -1;
            if (DA.GetData(0, ref count))
                sd.Count = count;
            Color c = Color.Empty;
            if (DA.GetData(1, ref c))
                sd.Color = c;
            string mode = "";
            // With the default empty string this branch still runs, so DisplayMode is set to
            // whatever FindByName returns for "", which may be no mode.
            if (DA.GetData(2, ref mode))
            {
                sd.DisplayMode = DisplayModeDescription.FindByName(mode);
            }
            bool vis = true;
            if (DA.GetData(3, ref vis))
                sd.Visibility = vis;
            // A new StageDisplay is built on every solve, so no settings carry over between
            // iterations.
            DA.SetData(0, new GH_StageDisplay(sd));
        }
        public override Guid ComponentGuid { get { return new Guid(ID.GUID_COMPONENT_PAGE_STAGEDISPLAY); } }

        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }

    /// <summary>
    /// Combines up to five stage displays (completed, prior, active, next, future) under one detail
    /// viewport name.
    /// </summary>
    public class ggStageViewPort : GH_Component
    {
        public ggStageViewPort() : base(ID.COMPONENT_NAME + " Stage View Port", "StageViewPort",
            "Create a Stage Viewport. This outlines what geometry should be be visible for any display stage. Typical use is to define the visibility status for one part of a construction sequence display. " + 
            "In such a case typically you want to connect a template viewport directly to the page view. Then to this template viewport you connect the next viewport. This will create a " + 
            "cumulative geometry from slab, plus infill wall up to within permanent daily pour. For this viewport you would define the 'prior' display as the slab. This will be shown first. Then " +
            "Infill Wall will be added, then two hatch pours as individual display them one after each other, then you want to hide all and the default geometry shows as would the next geometry",
            ID.COMPONENT_CATEGORY, ID.COMPONENTFOLDER_PREFIX + "PageView") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Viewport Name", "VP", "viewport name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Completed", "C", "Completed display", GH_ParamAccess.item);
            pManager.AddGenericParameter("Prior", "P", "Prior display", GH_ParamAccess.item);
            pManager.AddGenericParameter("Active", "A", "Active display", GH_ParamAccess.item);
            pManager.AddGenericParameter("Next", "N", "Next display", GH_ParamAccess.item);
            pManager.AddGenericParameter("Future", "F", "Future display", GH_ParamAccess.item);

            // Every stage input is optional; an unconnected stage is simply not assigned on the
            // StageViewPort.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Viewport", "VP", "Viewport", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        { 
            string vp = "";
            // Without a viewport name nothing is output, because the name is what later matches
            // the viewport to a detail by name.
            if (DA.GetData(0, ref vp))
            {
                StageViewPort svp = new StageViewPort(vp);
                // One variable is reused for all five inputs; each stage is set only when its own
                // GetData succeeds, so a missing input never copies the previous stage.
                GH_StageDisplay gh = null;
                if (DA.GetData(1, ref gh))
                    svp.Completed = gh.Value;
                if (DA.GetData(2, ref gh))
                    svp.Prior = gh.Value;
                if (DA.GetData(3, ref gh))
                    svp.Active = gh.Value;
                if (DA.GetData(4, ref gh))
                    svp.Next = gh.Value;
                if (DA.GetData(5, ref gh))
                    svp.Future = gh.Value;
                DA.SetData(0, new GH_StageViewPort(svp));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(ID.GUID_COMPONENT_PAGE_STAGEVIEWPORT); } }

        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Gathers template page names, tasks and stage viewports while solving and creates one layout
    /// page per task from the template when baked.
    /// </summary>
    public class ggCreatePageViews : GH_Component
    {
        /// <summary>
        /// Everything gathered in one solve iteration for a single template page.
        /// </summary>
        private class PageViewEntry
        {
            internal string PageViewName = "";
            internal bool NameAsObject = true;
            internal List<GH_StageViewPort> VPs = new List<GH_StageViewPort>();
            internal List<GH_TaskContainer> Tasks = new List<GH_TaskContainer>();
        }
        /// <summary>
        /// Filled by SolveInstance, emptied by ClearData and read only by BakeGeometry, so baking
        /// uses the data of the last completed solution.
        /// </summary>
        private List<PageViewEntry> switches = new List<PageViewEntry>();
        public ggCreatePageViews() : base(ID.COMPONENT_NAME + " Create Page Views", "CreatePageViews",
            "Create multiple page view. Limitation: Each page is passed as list. Currently each list check is evaluated against all pages",
            ID.COMPONENT_CATEGORY, ID.COMPONENTFOLDER_PREFIX + "PageView") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Template", "T", "PageViewTemplate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Task", "T", "Ifc Task(s)", GH_ParamAccess.list);
            pManager.AddGenericParameter("Viewport", "VP", "Viewport to use for modification of geometry visibility for task", GH_ParamAccess.list);        
            pManager.AddBooleanParameter("Object", "O", "Name view as object", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string message = "";
            // Validation runs before anything else, and any failed status aborts the solve with an
            // exception rather than a runtime message.
            VALIDATE status = belvaFenPriority.Instance.Validate(ref message);
            if (status != VALIDATE.VALID)
            {
                if (status == VALIDATE.INUSE)
                    throw new Exception(message);
                throw new Exception(message + ID.B1 + ggBasic.Version + ID.B2);
            }
            // The page duplication method is looked up by reflection, so a RhinoCommon without
            // InitializeWithNewPageDimensions(bool) stops the component here rather than at bake
            // time.
            if (typeof(Rhino.Display.RhinoPageView).GetMethod("InitializeWithNewPageDimensions", new Type[] { typeof(bool) }) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ID.WARNING_PAGEVIEWMANIPULATION);
                return;
            }
		    string template = "";
            if (DA.GetData(0, ref template) == false || string.IsNullOrEmpty(template))
                return;
		    List<GH_StageViewPort> viewports = new List<GH_StageViewPort>();
		    DA.GetDataList(2, viewports);
		    List<GH_TaskContainer> tasks = new List<GH_TaskContainer>();
		    // An unconnected or empty task input ends the iteration without recording an entry,
		    // while an empty viewport list is accepted.
		    if (DA.GetDataList(1, tasks) == false)
                return;
            PageViewEntry pve = new PageViewEntry();
		    pve.PageViewName = template; pve.Tasks.AddRange(tasks);
		    // The field itself is passed by ref, so it stays true unless the input supplies a
		    // value.
		    DA.GetData(3, ref pve.NameAsObject);
            // The entry is added before its viewports are filled, which is harmless because the
            // list holds the same object reference.
            switches.Add(pve);
            pve.VPs.AddRange(viewports);
        }

        /// <summary>
        /// Clearing here stops entries from earlier solutions from piling up, since SolveInstance
        /// only appends.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            switches.Clear();
        }

        /// <summary>
        /// The supplied attributes are ignored; baking always uses document default attributes or
        /// the layer of each text dot.
        /// </summary>
        public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            BakeGeometry(doc, obj_ids);
        }
        public override void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
        {
            MethodInfo mi = typeof(Rhino.Display.RhinoPageView).GetMethod("InitializeWithNewPageDimensions", new Type[] { typeof(bool) });
            if (mi == null)
            {
                System.Windows.Forms.MessageBox.Show("Failed access to Rhino SDK for AnnotedPageView.\r\nThere is no datatag context available for annotation to the drawing. ");
                return;
            }

            // When a layout is active, the first non-page view in the collection is made active;
            // if there is none, the active view stays unchanged.
            if (!doc.Views.ModelSpaceIsActive)
            {
                foreach (Rhino.Display.RhinoView v in doc.Views)
                {
                    if (v is Rhino.Display.RhinoPageView)
                        continue;
                    doc.Views.ActiveView = v;
                    break;
                }
            }
            // Redraw stays off while pages are created and is turned back on when an entry
            // finishes or when a template is missing.
            doc.Views.RedrawEnabled = false;

            foreach (PageViewEntry tvm in switches)
            {
                Rhino.Display.RhinoPageView template = doc.Views.Find(tvm.PageViewName, false) as Rhino.Display.RhinoPageView;
                // A missing template ends the whole bake, so entries after it are not processed
                // either.
                if (template == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ID.WARNING_PAGEVIEWNOTFOUND);
                    doc.Views.RedrawEnabled = true;
                    return;
                }
                List <A3_DetView> scope = new List<A3_DetView>();
                
                foreach (GH_TaskContainer task in tvm.Tasks)
                {
                    // Keyed by layer id so that several dots on one layer record that layer only
                    // once for the task's view scope.
                    Dictionary<Guid, Layer>  layers = new Dictionary<Guid, Layer>();
                    foreach(TextDotContainer tdc in task.TextDots)
                    {
                        ObjectAttributes oa = doc.CreateDefaultAttributes();
                        // Layer names are full paths; when no layer matches, the dot goes on the
                        // layer of the default attributes and that layer is not recorded.
                        int li = doc.Layers.FindByFullPath(tdc.Layer, -1);
                        if (li >= 0)
                        {
                            oa.LayerIndex = li;
                            Layer l = doc.Layers[li];
                            layers[l.Id] = l;
                        }
                        // A new TextDot is built from the stored one so that text, point,
                        // secondary text, font face and height are copied into the document.
                        TextDot td = new TextDot(tdc.TextDot.Text, tdc.TextDot.Point);
                        td.SecondaryText = tdc.TextDot.SecondaryText;
                        td.FontFace = tdc.TextDot.FontFace;
                        td.FontHeight = tdc.TextDot.FontHeight;
                        doc.Objects.AddTextDot(td, oa);
                    }
                    // One scope per task, built before any sheet exists, so index i in the sheet
                    // loop matches both tvm.Tasks[i] and scope[i]; setupMessageDisplay relies on that
                    // alignment.
                    scope.Add(new A3_DetView(task.Task, doc, tvm.NameAsObject, layers.Values));
                }
                try
                {
                    // Tasks are handled in list order, and the index i is shared by the task, its
                    // scope entry and the page being made.
                    for (int i = 0; i < tvm.Tasks.Count; i++)
                    {
                        GH_TaskContainer gh_task = tvm.Tasks[i];
                        IfcTask task = gh_task.Task;
                        // Called before the page is created, so the task's visibility is set up
                        // when its page is initialised.
                        task.OccurrenceObjectVisualisation();
                        
                        RhinoPageView view =  mi.Invoke(template, new object[] { true }) as RhinoPageView;
                        // A non-empty NameOverride wins; otherwise the page takes the IFC task
                        // name.
                        view.PageName = string.IsNullOrEmpty(gh_task.NameOverride) ? task.Name : gh_task.NameOverride;
                        // The new page becomes active before sheet objects and detail changes are
                        // applied to it.
                        doc.Views.ActiveView = view;
                        tvm.Tasks[i].AddToPageView(view);

                        if (tvm.Tasks[i].MappingViews.Count > 0)
                        {
                            Rhino.DocObjects.DetailViewObject[] detailsViews = view.GetDetailViews();
                            foreach (NameViewMap nv in tvm.Tasks[i].MappingViews)
                            {
                                foreach (Rhino.DocObjects.DetailViewObject dv in detailsViews)
                                {
                                    // Detail names are compared without regard to case, so a
                                    // mapping for "Plan" also matches a detail named "PLAN".
                                    if (string.Compare(dv.Name, nv.ViewPort, true) == 0)
                                    { 
                                        int index = doc.NamedViews.FindByName(nv.NameView);
                                        // A named view that does not exist in the document is
                                        // skipped, leaving that detail as the template had it.
                                        if (index >= 0)
                                        {
                                            doc.NamedViews.Restore(index, dv.Viewport);
                                            // Committing is what makes the restored camera stick
                                            // on the detail object.
                                            dv.CommitViewportChanges();
                                        }
                                    }
                                }
                            }
                        }
                        // Every stage viewport is checked against every detail, so one viewport
                        // name can configure matching details on all pages of this entry.
                        if (tvm.VPs.Count > 0)
                        {
                            Rhino.DocObjects.DetailViewObject[] detailsViews = view.GetDetailViews();
                            foreach (StageViewPort st in tvm.VPs.Select(x => x.Value))
                            {
                                foreach (Rhino.DocObjects.DetailViewObject dv in detailsViews)
                                {
                                    if (string.Compare(dv.Name, st.ViewPortName, true) == 0)
                                        st.setupMessageDisplay(dv, scope, i);
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                }
                // Attribute overrides set up for all scopes are removed after every page of the
                // entry has been made.
                foreach (A3_DetView sc in scope)
                    sc.clearObjectAttributesOverrides();
                doc.Views.RedrawEnabled = true;
            }
        }
        public override Guid ComponentGuid { get { return new Guid(ID.GUID_COMPONENT_PAGE_CREATEPAGEVIEWS); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Bakes each named part onto its own layer and makes one page per part, where only that part's
    /// layer stays visible in the details.
    /// </summary>
    public class ggCreatePageViewsParts : GH_Component
    {
        /// <summary>
        /// Overwritten by every solve iteration, so baking uses the last template names received,
        /// while parts accumulate across iterations.
        /// </summary>
        private string pageViewTemplate = "";
        private string layerTemplate = "";
        private List<GH_PartContainer> parts = new List<GH_PartContainer>();
        public ggCreatePageViewsParts() : base(ID.COMPONENT_NAME + " Create Page Views Parts", "CreatePageViewsParts",
            "Create multiple page views with elements for each shown seperately", ID.COMPONENT_CATEGORY, ID.COMPONENTFOLDER_PREFIX + "PageView") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Page", "P", "PageViewTemplate", GH_ParamAccess.item);
            pManager.AddTextParameter("Layer", "L", "Template for layer naming", GH_ParamAccess.item);
            pManager.AddGenericParameter("Part", "P", "Part, i.e. list of components for different visibility", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string message = "";
            VALIDATE status = belvaFenPriority.Instance.Validate(ref message);
            if (status != VALIDATE.VALID)
            {
                if (status == VALIDATE.INUSE)
                    throw new Exception(message);
                throw new Exception(message + ID.B1 + ggBasic.Version + ID.B2);
            }
            if (typeof(Rhino.Display.RhinoPageView).GetMethod("InitializeWithNewPageDimensions", new Type[] { typeof(bool) }) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Target framework wrong for accessing RhinoCommon for manipulation of PageView objects");
                return;
            }
		    string pageTemplate = "";
		    string lt = "";
            if (DA.GetData(0, ref pageTemplate) == false || string.IsNullOrEmpty(pageTemplate))
                return;
		    pageViewTemplate = pageTemplate;
            // A missing layer template ends the iteration before any parts are added.
            if (DA.GetData(1, ref lt) == false || string.IsNullOrEmpty(lt))
                return;
		    layerTemplate = lt;
            List<GH_PartContainer> parts = new List<GH_PartContainer>();
		    if (DA.GetDataList(2, parts) == false)
                return;
		    this.parts.AddRange(parts);
        }
        public override void ClearData()
        {
            base.ClearData();
            // Only the part list is cleared; the two template names keep their last values until
            // the next solve assigns them.
            parts.Clear();
        }
        public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            BakeGeometry(doc, obj_ids);
        }
        public override void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
        {
            MethodInfo mi = typeof(Rhino.Display.RhinoPageView).GetMethod("InitializeWithNewPageDimensions", new Type[] { typeof(bool) });
            if (mi == null)
            {
                System.Windows.Forms.MessageBox.Show("Failed access to Rhino SDK for AnnotedPageView.\r\nThere is no datatag context available for annotation to the drawing. ");
                return;
            }

            if (!doc.Views.ModelSpaceIsActive)
            {
                foreach (Rhino.Display.RhinoView v in doc.Views)
                {
                    if (v is Rhino.Display.RhinoPageView)
                        continue;
                    doc.Views.ActiveView = v;
                    break;
                }
            }
            doc.Views.RedrawEnabled = false;

            // The layer template is looked up by full path and is passed as the template for every
            // part layer created below.
            int index = doc.Layers.FindByFullPath(layerTemplate, -1);
            if (index < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Layer Template not found" + layerTemplate);
                doc.Views.RedrawEnabled = true;
                return;
            }
            Layer template = doc.Layers[index];
            Rhino.Display.RhinoPageView view = doc.Views.Find(pageViewTemplate, false) as Rhino.Display.RhinoPageView;
            if (view == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sheet with TemplateName not found");
                doc.Views.RedrawEnabled = true;
                return;
            }
            List<Layer> lays = new List<Layer>();
            // Layers are created in the same order as parts, so lays[i] always belongs to
            // parts[i].
            foreach (GH_PartContainer pc in parts)
            {
                // Each part gets a layer named after it through SolviFen.GGRhino.CreateLayer;
                // Color.Empty is passed as its colour.
                Layer l = SolviFen.GGRhino.CreateLayer(doc, pc.Name, template, Color.Empty);
                lays.Add(l);
                ObjectAttributes oa = doc.CreateDefaultAttributes();
                oa.LayerIndex = l.Index;
                // All parts are baked into the model before any page exists, so every page sees
                // every part and visibility is then limited per detail.
                pc.Bake(doc, oa);
            }
            for (int i = 0; i < parts.Count; i++)
            {
                try
                {
                    GH_PartContainer wall = parts[i];
                    RhinoPageView rpv = mi.Invoke(view, new object[] { true }) as RhinoPageView;
                    rpv.PageName = wall.Name;
                    doc.Views.ActiveView = rpv;
                    DetailViewObject[] details = rpv.GetDetailViews();
                    // For page i every other part's layer is hidden in each detail; with three
                    // parts and i = 1, lays[0] and lays[2] are hidden and only lays[1] shows.
                    foreach (DetailViewObject dv in details)
                    {
                        for (int j = 0; j < i; j++)
                            lays[j].SetPerViewportVisible(dv.Viewport.Id, false);
                        for (int j = i + 1; j < lays.Count; j++)
                            lays[j].SetPerViewportVisible(dv.Viewport.Id, false);
                    }
                    // Sheet objects of the part are added to the page only after the detail
                    // visibility is set.
                    wall.AddSheetObjects(rpv);
                }
                catch (Exception ex)
                {
                    // A failing part is reported and the loop goes on to the next part, so one
                    // error does not stop the remaining pages.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                }
                doc.Views.RedrawEnabled = true;
            }
        }
        public override Guid ComponentGuid { get { return new Guid(ID.GUID_COMPONENT_PAGE_CREATEPAGEVIEWPARTS); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Holds one named part: geometry and bake-aware objects to put into the model, plus sheet
    /// objects to put onto the part's page.
    /// </summary>
    public class GH_PartContainer
    {
        public string Name = "";
        private List<IGH_BakeAwareObject> objects = new List<IGH_BakeAwareObject>();
        private List<GeometryBase> geometry = new List<GeometryBase>();
        public List<SheetObject> SheetObjects = new List<SheetObject>();
        public GH_PartContainer(string name, List<GeometryBase> geometry, List<IGH_BakeAwareObject> objects, IEnumerable<SheetObject> sheetObjects)
        { Name = name; this.geometry.AddRange(geometry); this.objects.AddRange(objects); if (sheetObjects != null) SheetObjects.AddRange(sheetObjects); }
        /// <summary>
        /// Every bake-aware object and every geometry item is added with the same attributes, which
        /// puts all of the part on one layer.
        /// </summary>
        public void Bake(RhinoDoc doc, ObjectAttributes atts)
        {
            foreach (IGH_BakeAwareObject ob in objects)
                ob.BakeGeometry(doc, atts, new List<Guid>());
            foreach (GeometryBase gb in geometry)
                doc.Objects.Add(gb, atts);
        }
        /// <summary>
        /// Used after the page is created, so each sheet object is baked straight into that page.
        /// </summary>
        public void AddSheetObjects(RhinoPageView view)
        {
            foreach (SheetObject so in SheetObjects)
                so.BakeGeometry(view);
        }
    }
    /// <summary>
    /// Holds one IFC task along with the page name override, text dots, sheet objects and
    /// detail-to-named-view mappings used when its page is baked.
    /// </summary>
    public class GH_TaskContainer
    {
        public IfcTask Task;
        public string NameOverride = "";
        public List<TextDotContainer> TextDots = new List<TextDotContainer>();
        public List<SheetObject> SheetObjects = new List<SheetObject>();
        /// <summary>
        /// Each entry pairs a detail viewport name with a named view to restore in that detail.
        /// </summary>
        public List<NameViewMap> MappingViews = new List<NameViewMap>();
        public GH_TaskContainer(IfcTask task)
        { Task = task; }
        /// <summary>
        /// Bakes the task's sheet objects into the given page; text dots are added separately by
        /// the page-view component before any page is made.
        /// </summary>
        public void AddToPageView(RhinoPageView pageView)
        {
            foreach (SheetObject so in SheetObjects)
                so.BakeGeometry(pageView);
        }
    }
}
