/*
 * Base for ZenviNia Grasshopper components that hold IFC entities. It tracks the database a
 * component refers to, the step ids of existing entities in it and the objects the component
 * generated, and disposes them when Grasshopper clears the component's data. Each solve first runs
 * the validation in solve, which either returns quietly or throws so Grasshopper shows an error;
 * SolveInstanceIFCImport tries the import check first. The context menu writes the held model out
 * or switches its serialization format, and static helpers select, lock or hide every ggGHComp in
 * a document.
 */
using Grasshopper;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
using System.Runtime.InteropServices;
#pragma warning disable CS1591

namespace ZenviNia.GH
{
    public abstract class ggGHComp : GH_Component
    {
        /// <summary>
        /// mModel is the database of the entities this component refers to; each setData overload
        /// that takes a database or entity replaces it with the latest one. mGeneratedObjects holds
        /// objects the component created itself, which ClearData disposes with Dispose(true).
        /// </summary>
        protected DatabaseIfc mModel = null; protected List<BaseClassIfc> mGeneratedObjects = new List<BaseClassIfc>();
        /// <summary>
        /// Step ids within mModel of existing entities. setData appends to it without removing
        /// duplicates, and ClearData disposes each with Dispose(false) and then empties it.
        /// </summary>
        protected List<int> mExistData = new List<int>();
        /// <summary>
        /// The tolerance a component falls back to when no Rhino document gives one.
        /// </summary>
        internal const double tol = 0.0001;
        /// <summary>
        /// The names, categories and labels the components read by their bare name. Their text is not part
        /// of this source, so each stands for its own name.
        /// </summary>
        protected const string BuildingComponentCategory = nameof(BuildingComponentCategory);
        protected const string CategoryCreate = nameof(CategoryCreate);
        protected const string COMPONENT_PREFIX = nameof(COMPONENT_PREFIX);
        protected const string ComponentVersion = nameof(ComponentVersion);
        protected const string DebugCategory = nameof(DebugCategory);
        protected const string GroupBrandName = nameof(GroupBrandName);
        protected const string GroupSubName = nameof(GroupSubName);
        protected const string ifcbla = nameof(ifcbla);
        protected const string LocalName = nameof(LocalName);
        protected const string mCategory1Revit = nameof(mCategory1Revit);
        protected const string mCategory2Solid = nameof(mCategory2Solid);
        protected const string Name_Parameter = nameof(Name_Parameter);
        protected const string SCCName = nameof(SCCName);
        protected const string SUBCATEGORY_BUILDINGCODECHECKING = nameof(SUBCATEGORY_BUILDINGCODECHECKING);
        protected const string SUBCATEGORY_PLANNING_RESPONSE = nameof(SUBCATEGORY_PLANNING_RESPONSE);
        protected const string SubCategoryConvert = nameof(SubCategoryConvert);
        protected const string SubCategoryGeometry = nameof(SubCategoryGeometry);
        protected const string SubCategoryIfc4Structural = nameof(SubCategoryIfc4Structural);
        protected const string SubCategoryRevitAnalytical = nameof(SubCategoryRevitAnalytical);
        protected const string SubCategoryRevitLabel = nameof(SubCategoryRevitLabel);
        protected const string SubCategoryRevitValues = nameof(SubCategoryRevitValues);
        protected const string SUBGEO = nameof(SUBGEO);
        protected const string TABNAMECONSTRUCT = nameof(TABNAMECONSTRUCT);
        protected const string TABNAMESTRUCTUREANALYSIS = nameof(TABNAMESTRUCTUREANALYSIS);
        protected const string TABNAMESTRUCTURENODE = nameof(TABNAMESTRUCTURENODE);
        /// <summary>
        /// The descriptor texts are not part of this source: a descriptor stands for its id as decimal text.
        /// </summary>
        protected static string GetDescriptor(int id) { return id.ToString(); }
        /// <summary>
        /// A component solves on the thread that calls it, so no call needs to be handed over: the
        /// delegate runs at once.
        /// </summary>
        protected bool InvokeRequired => false;
        /// <summary>
        /// Runs the delegate at once through DynamicInvoke, so an exception thrown by the delegate
        /// reaches the caller wrapped in a TargetInvocationException.
        /// </summary>
        protected object Invoke(Delegate method, params object[] args) { return method.DynamicInvoke(args); }

        public ggGHComp() : base("GG Comp", "GGC", "Zenvinia component", "ZenviNia", "ZenviNia") { }

        public ggGHComp(GH_InstanceDescription description) : base(description.Name, description.NickName, description.Description, description.Category, description.SubCategory) { }

        public ggGHComp(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory) { }
        /// <summary>
        /// The abbreviation and description ids become decimal text through GetDescriptor, so ids
        /// 12 and 40 give the nickname "12" and the description "40".
        /// </summary>
        public ggGHComp(string sName, int iAbbreviation, int iDescription, string sCategory, string sSubCategory) : this(sName, GetDescriptor(iAbbreviation), GetDescriptor(iDescription), sCategory, sSubCategory) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The separator sets these entries apart from the menu items added before them.
            ToolStripSeparator s = Menu_AppendSeparator(menu);
            // Enabled only while a model is held, since BakeToIFC has nothing to write otherwise.
            Menu_AppendItem(menu, "Bake to IFC file", BakeToIFC, mModel != null);

            ToolStripMenuItem sub = Menu_AppendItem(menu, "IFC Format");
            // STEP shows as checked when no model is held as well, while XML and JSON need a model
            // in that format. With no model all three entries stay enabled, but clicking one
            // changes nothing.
            Menu_AppendItem(sub.DropDown, "STEP (.ifc)", FormatSTEP, true, mModel == null || mModel.Format == FormatIfcSerialization.STEP);
            Menu_AppendItem(sub.DropDown, "XML (.ifcxml)", FormatXML, true, mModel != null && mModel.Format == FormatIfcSerialization.XML);
            Menu_AppendItem(sub.DropDown, "JSON (.ifcjson)", FormatJSON, true, mModel != null && mModel.Format == FormatIfcSerialization.JSON);
        }
        /// <summary>
        /// Writes the held model through its own WriteFile; no path or format is passed from here.
        /// </summary>
        protected void BakeToIFC(Object sender, EventArgs e)
        {
            if (mModel != null)
                mModel.WriteFile();
        }
        /// <summary>
        /// The format handlers only set the model's Format property; nothing is written until
        /// BakeToIFC runs.
        /// </summary>
        protected void FormatSTEP(Object sender, EventArgs e)
        {
            if (mModel != null)
                mModel.Format = FormatIfcSerialization.STEP;
        }
        protected void FormatXML(Object sender, EventArgs e)
        {
            if (mModel != null)
                mModel.Format = FormatIfcSerialization.XML;
        }
        protected void FormatJSON(Object sender, EventArgs e)
        {
            if (mModel != null)
                mModel.Format = FormatIfcSerialization.JSON;
        }

        public override void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
        {
            base.BakeGeometry(doc, obj_ids);
        }

        /// <summary>
        /// Registers no parameters, so a derived component has no inputs or outputs unless it
        /// overrides these two methods.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// Runs only the validation step in solve and sets no outputs.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            solve(DA, false);
        }
        /// <summary>
        /// Same validation, but a passing import check lets it return before the general Validate
        /// call.
        /// </summary>
        protected void SolveInstanceIFCImport(IGH_DataAccess DA)
        {
            solve(DA, true);
        }

        /// <summary>
        /// mFirstUse and mFirstUseResponse are static, so the document-path check runs once per
        /// process, for the document of the first component that solves, and its answer holds for
        /// every component after it.
        /// </summary>
        private static bool mFirstUse = false;
        private static bool mFirstUseResponse = false;
        /// <summary>
        /// Runtime ids of documents in which VerifyDocument found a match. Components in those
        /// documents return from solve at once, and the list is static, so it is shared by all
        /// components.
        /// </summary>
        private static List<ulong> ignoreDocs = new List<ulong>();
        /// <summary>
        /// Used by at most one solve per assignment: it is set to null right after its
        /// VerifyDocument call.
        /// </summary>
        internal static ggSignDocument mIgnoreComps = null;

        private void solve(IGH_DataAccess DA, bool isIFCImport)
        {
            GH_Document doc = OnPingDocument();
            if (!mFirstUse)
            {
                mFirstUse = true;
                // Checked on the first solve only; a null document leaves mFirstUseResponse false.
                if (doc!=null && belvaFenPriority.Instance.CheckDocumentPath(doc.FilePath))
                    mFirstUseResponse = true;
            }
            if (mFirstUseResponse)
            {
                if (ignoreDocs.Contains(doc.RuntimeID))
                    return;
                if (mIgnoreComps != null)
                {
                    ggGHSettingsDocObject gghsdo = ggGHSettingsDocObject.FindSettings(doc);
                    // The document's signature mode is passed on, or empty text when the document
                    // has no settings object.
                    string comps = (gghsdo == null ? "" : gghsdo.SignatureMode);
                    bool foundInputComp = mIgnoreComps.VerifyDocument(true, comps);
                    mIgnoreComps = null;
                    if (foundInputComp)
                    {
                        ignoreDocs.Add(doc.RuntimeID);
                        return;
                    }
                }
            }
            else if (!belvaFenPriority.Instance.mSettings.EnableSSI)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggGH component warning messages disabled.\r\nRight click on 'ggGH Settings' and check the 'ggGH component warning messages' box to receive runtime warning messages. This message will not display again");
            string message = "";
            // Without the instance no validation can run, so the solve stops with an exception.
            if (belvaFenPriority.Instance == null)
                throw (new Exception("INTERNAL ERROR: NO ASSEMBLY PRIORITY INSTANCE"));
            VALIDATE res = VALIDATE.NOFILE;
            // For an import, a VALID or VALIDIFC answer from ValidateIFCImport ends the solve; any
            // other answer falls through to the general Validate, which then decides.
            if (isIFCImport)
            {
                res = belvaFenPriority.Instance.ValidateIFCImport();
                if (res == VALIDATE.VALID || res == VALIDATE.VALIDIFC)
                    return;
            }
            res = belvaFenPriority.Instance.Validate(ref message);
            // Only VALID returns normally; every other result throws with the message, which
            // Grasshopper shows as an error on the component. Results not listed also get the
            // assembly details appended.
            switch (res)
            {
                case VALIDATE.INCAPABLE:
                case VALIDATE.INUSE:
                case VALIDATE.NOTLOADING:
                    throw (new Exception(message));
                case VALIDATE.VALID:
                    return;
                case VALIDATE.NOFILE:
                    throw (new Exception(message));
                default:
                    throw (new Exception(message + "\r\n\r\n" + ggGHInfo.AssemblyDetails + "\r\nAssembly GUID: "));
            }
        }
        /// <summary>
        /// Hidden keeps the component off the toolbar unless a subclass overrides this.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Records the entity's step id and takes its database as the model; a null entity changes
        /// nothing.
        /// </summary>
        public void setData(BaseClassIfc obj)
        {
            if (obj != null)
            {
                setData(obj.StepId);
                mModel = obj.Database;
            }
        }
        public void setData(DatabaseIfc db, List<int> genData)
        { setData(genData); mModel = db; }
        protected void setData(DatabaseIfc db, int index)
        { setData(index); mModel = db; }
        /// <summary>
        /// A null list adds no ids, while the public overload above still replaces the model.
        /// </summary>
        private void setData(List<int> indices)
        {
            if (indices != null)
                mExistData.AddRange(indices);
        }
        /// <summary>
        /// getData below reads the last id added here, so with ids 4 then 9 it returns mModel[9].
        /// </summary>
        private void setData(int index) { mExistData.Add(index); }
        /// <summary>
        /// The entity set last through setData, null when none was.
        /// </summary>
        protected BaseClassIfc getData { get { return mModel == null || mExistData.Count == 0 ? null : mModel[mExistData[mExistData.Count - 1]]; } }

        /// <summary>
        /// Existing entities are detached where needed and disposed with Dispose(false), generated
        /// ones with Dispose(true), and both lists are emptied before the base clears the output
        /// data.
        /// </summary>
        public override void ClearData()
        {
            // The fast path runs when nothing was generated and existing entities either are
            // absent, have no model, or the model is updating in bulk. In that last case the
            // existing entities are left in place.
            if (mGeneratedObjects.Count == 0 && (mExistData.Count == 0 || mModel == null || mModel.IsUpdating()))
            {
                base.ClearData(); return;
            }
            if (mExistData.Count > 0)
            {
                foreach (int id in mExistData)
                {
                    BaseClassIfc tmp = mModel[id];
                    // An id that yields null is skipped.
                    if (tmp != null)
                    {
                        BaseClassIfc bc = tmp;
                        // A placement is cut loose from the placements that reference it, the
                        // objects it places and its parent, and a product shape from its products,
                        // so these links are emptied on this object before it is disposed.
                        if (bc is IfcLocalPlacement lcp)
                        {
                            lcp.mReferencedByPlacements.Clear(); lcp.mPlacesObject.Clear(); lcp.mPlacementRelTo = null;
                        }
                        else if (bc is IfcProductDefinitionShape ifpds)
                            ifpds.mShapeOfProduct.Clear();
                        // A failure while disposing an existing entity is swallowed, so the rest
                        // of the list is still processed.
                        try
                        {
                            bool b = bc.Dispose(false);
                        }
                        catch { }
                    }
                }
                mExistData.Clear();
            }
            if (mGeneratedObjects.Count > 0)
            {
                foreach (BaseClassIfc bc in mGeneratedObjects)
                {
                    // Generated objects are disposed with true, unlike the existing ones above,
                    // and an exception here is not caught.
                    bool bd = bc.Dispose(true);
                }
                mGeneratedObjects.Clear();
            }
            base.ClearData();
        }
        /// <summary>
        /// Disposes the given ids in mModel with Dispose(false); mExistData and mGeneratedObjects
        /// are left as they are.
        /// </summary>
        public void ClearData(List<int> data)
        {
            DatabaseIfc m =mModel;
            for (int i = 0; i < data.Count; i++)
                m[data[i]].Dispose(false);
            base.ClearData();
        }

        /// <summary>
        /// Marks every ggGHComp in the document as selected without deselecting anything else, then
        /// redraws the active canvas if one is open.
        /// </summary>
        public static void SelectSSI(GH_Document doc)
        {
            List<GH_Component> ggStates = new List<GH_Component>();
            foreach (IGH_DocumentObject obj in doc.Objects)
            {
                if (obj is GH_Component state) // If the cast succeeds
                {
                    if (state is ggGHComp)
                        state.Attributes.Selected = true;
                }
            }
            Grasshopper.GUI.Canvas.GH_Canvas canv = Instances.ActiveCanvas;
            if (canv != null)
                canv.Refresh();
        }
        public static void enableSSI(GH_Document doc, bool enable)
        {
            // The setting is stored first. Enabling unlocks each component and
            // ExpireSolution(true) asks for a new solution; disabling locks them and expires them
            // without recomputing.
            belvaFenPriority.Instance.mSettings.EnableSSI = enable;
            List<GH_Component> ggStates = new List<GH_Component>();
            if (enable)
            {
                foreach (IGH_DocumentObject obj in doc.Objects)
                {
                    if (obj is GH_Component state) // If the cast succeeds
                    {
                        if (state is ggGHComp ggGC)
                        {
                            ggGC.Locked = false;
                            ggGC.ExpireSolution(true);
                        }
                    }
                }
            }
            else
            {
                foreach (IGH_DocumentObject obj in doc.Objects)
                {
                    if (obj is GH_Component state) // If the cast succeeds
                    {
                        if (state is ggGHComp ggGC)
                        {
                            ggGC.Locked = true;
                            ggGC.ExpireSolution(false);
                        }
                    }
                }
            }
            Grasshopper.GUI.Canvas.GH_Canvas canv = Instances.ActiveCanvas;
            if (canv != null)
                canv.Refresh();
        }
        /// <summary>
        /// Only components whose Hidden state differs are changed and have their preview expired,
        /// so a call with the current state only refreshes the canvas.
        /// </summary>
        public static void previewStatusSSI(GH_Document doc, bool hidden)
        {
            List<GH_Component> ggStates = new List<GH_Component>();
            foreach (IGH_DocumentObject obj in doc.Objects)
            {
                if (obj is GH_Component state) // If the cast succeeds
                {
                    if (state is ggGHComp ggGC)
                    {
                        if (ggGC.Hidden != hidden)
                        {
                            ggGC.Hidden = hidden;
                            ggGC.ExpirePreview(true);
                        }
                    }
                }
            }
            Grasshopper.GUI.Canvas.GH_Canvas canv = Instances.ActiveCanvas;
            if (canv != null)
                canv.Refresh();
        }

        /// <summary>
        /// True only for inches or feet; any other unit, or no active Rhino document, gives false.
        /// </summary>
        protected bool isActiveRhinoImperial()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc != null)
            {
                UnitSystem us = doc.ModelUnitSystem;
                if (us == UnitSystem.Inches || us == UnitSystem.Feet)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike solve, a failed validation here adds an error message and returns false instead
        /// of throwing; an empty message is replaced by one naming the assembly details.
        /// </summary>
        protected bool validate()
        {
            string msg = "";
            VALIDATE v = belvaFenPriority.Instance.Validate(ref msg);
            if (v != VALIDATE.VALID)
            {
                if (string.IsNullOrEmpty(msg))
                    msg = "Failed to validate: " + ggGHInfo.AssemblyDetails;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return false;
            }
            return true;
        }
    }
}
