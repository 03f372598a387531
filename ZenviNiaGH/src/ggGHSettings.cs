/*
 * Keeps IFC export settings inside a Grasshopper document as an invisible, unselectable object, so
 * they are saved and loaded with the definition. The object carries two independent settings sets,
 * vBeforeSettings and vDev9Settings. Each set is written to or read from its own sub-chunk, and
 * UpdateModels pushes it into one of two shared IFC databases. A static cached instance links file
 * loading to the document: FindSettings may create and cache one. FinishOpeningDoc, run after a
 * document opens, adds that instance if the file had none, pushes both sets into the databases and
 * clears the cache.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using GH_IO.Serialization;

namespace ZenviNia.GH
{
    /// <summary>
    /// Attributes that keep the settings object inert on the canvas: zero-size bounds at a fixed
    /// pivot of (-50, -50), no grips, no balloon, no pick, tooltip or menu regions, nothing
    /// rendered, and setters that discard assigned values so it cannot be selected or moved.
    /// </summary>
    public sealed class ggGHSettingsAttributes : GH_Attributes<ggGHSettingsDocObject>
    {
        public ggGHSettingsAttributes(ggGHSettingsDocObject owner) : base(owner) { }
        public override bool AllowMessageBalloon { get { return false; } }
        public override bool HasInputGrip { get { return false; } }
        public override bool HasOutputGrip { get { return false; } }
        public override bool Selected { get { return false; } set { ; } }
        public override PointF Pivot { get { return new PointF(-50, -50); } set { ; } }
        public override RectangleF Bounds { get { return new RectangleF(Pivot, SizeF.Empty); } set { ; } }
        public override bool IsPickRegion(PointF point)
        {
            return false;
        }
        public override bool IsPickRegion(RectangleF box, GH_PickBox method)
        {
            return false;
        }
        public override bool IsTooltipRegion(PointF point)
        {
            return false;
        }
        public override bool IsMenuRegion(PointF point)
        {
            return false;
        }
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
        }
    }
    public sealed class ggGHSettingsDocObject : GH_DocumentObject
    {
        #region Fields
        /// <summary>
        /// One set of IFC creation options; the fields are persisted by key through Write and Read
        /// and copied onto a database by UpdateModels.
        /// </summary>
        internal class ggGHNewObjectSettings
        {
            internal FormatIfcSerialization Format;
            /// <summary>
            /// Last known Rhino model unit system; refreshed from the active Rhino document on
            /// Write and used by myUnitsLength only when no Rhino document is active.
            /// </summary>
            private Rhino.UnitSystem mRhinoUnitSystem;
            internal bool angleUnitsInRadians = true;
            internal bool generateOwnerHistory = true;
            internal bool identifyObsolete = false;
            internal bool wcsAtInsertionPoint = true;
            internal ModelView modelView = ModelView.Ifc2x3Coordination;
            internal string Application = "";

            /// <summary>
            /// f picks one of two ModelView values by numeric index and also sets
            /// wcsAtInsertionPoint, so vBeforeSettings (false) and vDev9Settings (true) start with
            /// different defaults.
            /// </summary>
            internal ggGHNewObjectSettings(bool f)
            {
                modelView = (ModelView)(f ? 1 : 3);
                wcsAtInsertionPoint = f;
            }
            internal void UpdateModels(bool b)
            {
                // true targets the Database of belvaFenPriority.Instance and false its
                // Ifc4Database; when the chosen database is null nothing is copied.
                DatabaseIfc m = b ? belvaFenPriority.Instance.Database : belvaFenPriority.Instance.Ifc4Database;
                if (m != null)
                {
                    m.Factory.Options.AngleUnitsInRadians = angleUnitsInRadians;
                    m.Factory.Options.GenerateOwnerHistory = generateOwnerHistory;
                    m.ModelView = modelView;
                    // The release is set from the model view rather than kept separately, so it
                    // follows whatever view was just assigned.
                    m.mRelease = DatabaseIfc.translateMV(modelView);
                    m.Format = Format;
                }
            }

            internal void Write(GH_IWriter writer)
            {
                writer.SetBoolean("angleUnitsInRadians", angleUnitsInRadians);
                writer.SetBoolean("wcsAtInsertionPoint", wcsAtInsertionPoint);
                writer.SetString("ModelView", modelView.ToString());
                writer.SetBoolean("generateOwnerHistory", generateOwnerHistory);
                writer.SetString("Serialization.FileFormat", Format.ToString());
                // The unit system is taken from the active Rhino document when there is one;
                // otherwise the value last read or stored is written.
                Rhino.RhinoDoc r = Rhino.RhinoDoc.ActiveDoc;
                if (r != null)
                    mRhinoUnitSystem = r.ModelUnitSystem;
                writer.SetString("Rhino.UnitSystem", mRhinoUnitSystem.ToString());
                writer.SetString("ggBefore67_Dev1.Version", ggBasic.Version);
            }
            internal void Read(GH_IReader reader)
            {
                // Each value is taken only if its key is present and parses, so missing or
                // malformed entries leave the current value in place.
                bool preDev9 = false;
                bool b = false;
                string s = "";
                if (reader.TryGetBoolean("angleUnitsInRadians", ref b))
                    angleUnitsInRadians = b;
                if (reader.TryGetBoolean("wcsAtInsertionPoint", ref b))
                    wcsAtInsertionPoint = b;
                if (reader.TryGetString("ModelView", ref s) && Enum.TryParse(s, out ModelView vModelView))
                    modelView = vModelView;
                // SchemaVersion and OwnerHistoryAddressArgumentValue belong to an older layout;
                // finding either one parseable sets preDev9, and their values later replace the
                // model view.
                ReleaseVersion schemaVersion = ReleaseVersion.IFC2x3;
                if (reader.TryGetString("SchemaVersion", ref s) && Enum.TryParse(s, out schemaVersion))
                    preDev9 = true;
                ggEnumGenerateOwnerHistory vGenerateOwnerHistory = ggEnumGenerateOwnerHistory.Ignore;
                if (reader.TryGetString("OwnerHistoryAddressArgumentValue", ref s) && Enum.TryParse(s, out vGenerateOwnerHistory))
                    preDev9 = true;
                if (reader.TryGetBoolean("generateOwnerHistory", ref b))
                    generateOwnerHistory = b;
                FormatIfcSerialization ifcFormat = FormatIfcSerialization.STEP;
                if (reader.TryGetString("Serialization.FileFormat", ref s) && Enum.TryParse(s, out ifcFormat))
                    Format = ifcFormat;
                Rhino.UnitSystem rs = Rhino.UnitSystem.None;
                if (reader.TryGetString("Rhino.UnitSystem", ref s) && Enum.TryParse(s, out rs))
                    mRhinoUnitSystem = rs;
                // This runs after the ModelView key was read, so for the older layout the derived
                // view overrides it; if the SchemaVersion key was absent, schemaVersion stays
                // IFC2x3.
                if (preDev9)
                    modelView = translateVersion(schemaVersion, vGenerateOwnerHistory);
                if (reader.TryGetString("Version", ref s))
                    Application = s;
            }
            /// <summary>
            /// Prefers the active Rhino document's unit system, falls back to the stored one, then
            /// maps the result to an IFC length unit.
            /// </summary>
            public IfcUnitAssignment.Length myUnitsLength()
            {
                Rhino.UnitSystem rs = mRhinoUnitSystem;
                if (Rhino.RhinoDoc.ActiveDoc != null)
                    rs = Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem;
                return IfcUnitAssignment.TranslateLength(rs);
            }
            public enum ggEnumGenerateOwnerHistory { Ignore, ByLibrary, Always, Required };
            /// <summary>
            /// The checks run in order. The owner-history mode is tested first against release
            /// thresholds by numeric enum value, and only then does the release alone pick a
            /// NotAssigned view of its family. For example, Ignore with IFC2x3 skips the first
            /// three tests and returns Ifc2x3NotAssigned. Required with any release numbered below
            /// 3 returns Ifc2x3Coordination before the release is looked at further.
            /// </summary>
            internal static ModelView translateVersion(ReleaseVersion version, ggEnumGenerateOwnerHistory generate)
            {
                if (generate == ggEnumGenerateOwnerHistory.Required && (int)version < 3)
                    return ModelView.Ifc2x3Coordination;
                if (generate == ggEnumGenerateOwnerHistory.ByLibrary && (int)version < 6)
                    return ModelView.Ifc4Reference;
                if (generate == ggEnumGenerateOwnerHistory.Always && (int)version < 4)
                    return ModelView.Ifc4DesignTransfer;
                if (version == ReleaseVersion.IFC2x3)
                    return ModelView.Ifc2x3NotAssigned;
                if ((int)version < 6)
                    return ModelView.Ifc4NotAssigned;
                if ((int)version < 7)
                    return ModelView.Ifc4X1NotAssigned;
                if ((int)version < 12)
                    return ModelView.Ifc4X2NotAssigned;
                return ModelView.Ifc4X3NotAssigned;
            }
        }
        /// <summary>
        /// Static instance shared by FindSettings and FinishOpeningDoc; while it is non-null,
        /// FindSettings returns it for any document without scanning.
        /// </summary>
        internal static ggGHSettingsDocObject mActiveSettings = null;
        #endregion
        #region Fields
        /// <summary>
        /// Two independent settings sets, each persisted in its own sub-chunk and pushed into a
        /// different database by FinishOpeningDoc.
        /// </summary>
        internal ggGHNewObjectSettings vBeforeSettings = new ggGHNewObjectSettings(false), vDev9Settings = new ggGHNewObjectSettings(true);
        /// <summary>
        /// The signature mode a loaded document is verified with.
        /// </summary>
        internal string SignatureMode = "";
        #endregion
        #region Constructors
        public ggGHSettingsDocObject() : base("ggSettings", "ggSettings", "ggSettings", string.Empty, string.Empty)
        {
        }
        public override void CreateAttributes()
        {
            m_attributes = new ggGHSettingsAttributes(this);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{D3628F26-2B2C-4334-BAAE-27DAB72FD790}"); }
        }
        #endregion

        /// <summary>
        /// Hidden exposure keeps the object out of the component toolbars, and Obsolete reports it
        /// to Grasshopper as obsolete.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public override bool Obsolete { get { return true; } }

        /// <summary>
        /// Returns the cached instance first. With no document it creates and caches a new one, so
        /// later calls keep returning that same object until FinishOpeningDoc clears it. Otherwise
        /// it returns the first settings object in the document, or null when there is none.
        /// </summary>
        public static ggGHSettingsDocObject FindSettings(GH_Document doc)
        {
            if (mActiveSettings != null)
                return mActiveSettings;
            if (doc == null)
                return mActiveSettings = new ggGHSettingsDocObject();
            foreach (IGH_DocumentObject ob in doc.Objects)
                if (ob is ggGHSettingsDocObject ConvertPlainValue)
                    return ConvertPlainValue;
            return null;
        }
        public static ggGHSettingsDocObject EnsureSettings(GH_DocumentObject docObject)
        {
            return EnsureSettings(docObject.OnPingDocument());
        }
        /// <summary>
        /// When FindSettings returns null, a new settings object is added to the document at index
        /// int.MaxValue. With a null document FindSettings already returns a cached instance, so
        /// AddObject is not reached on null.
        /// </summary>
        public static ggGHSettingsDocObject EnsureSettings(GH_Document doc)
        {
            ggGHSettingsDocObject ds = FindSettings(doc);
            if (ds == null)
            {
                ds = new ggGHSettingsDocObject();
                doc.AddObject(ds, false, int.MaxValue);
            }
            return ds;
        }
        public static void RemoveSettings(GH_Document doc)
        {
            // The object list is copied first because removing from doc.Objects while enumerating
            // it would invalidate the enumerator; every settings object found is removed, not just
            // the first.
            foreach (IGH_DocumentObject igh in doc.Objects.ToArray())
            {
                ggGHSettingsDocObject gigh = igh as ggGHSettingsDocObject;
                if (gigh != null)
                    doc.RemoveObject(gigh, false);
            }
        }
        public static void FinishOpeningDoc(GH_Document doc)
        {//Called after document has been opened
            // The loop body runs at most once because it ends by clearing mActiveSettings; with no
            // cached instance nothing happens.
            while (mActiveSettings != null)
            {//Settings that are loaded with the file are processed after the file load
                if (!doc.Objects.Any(ob => ob is ggGHSettingsDocObject))
                    doc.AddObject(mActiveSettings, false, int.MaxValue);//File did not have ggGHSettingsDocObject but we should keep the newly created one
                // false sends vBeforeSettings to the Ifc4Database and true sends vDev9Settings to
                // the Database, as chosen in UpdateModels.
                mActiveSettings.vBeforeSettings.UpdateModels(false);
                mActiveSettings.vDev9Settings.UpdateModels(true);//Models for components from Dev9 onwards are already read from the file so we just make sure that changes made after file load are transferred to the Models
                mActiveSettings = null;
            }
        }
        public override bool Write(GH_IWriter writer)
        {
            // Both sets go into sub-chunks of one ggSettings chunk before the base object data is
            // written.
            GH_IWriter cnk = writer.CreateChunk("ggSettings");
            vBeforeSettings.Write(cnk.CreateChunk("Before67_Dev1_Settings"));
            vDev9Settings.Write(cnk.CreateChunk("Dev9_Settings"));
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            GH_IReader cnk = reader.FindChunk("ggSettings");
            // The loop ends with a break, so it runs once and only serves to skip everything when
            // the ggSettings chunk is missing; an absent sub-chunk leaves that set unchanged.
            while (cnk != null)
            {
                GH_IReader cnkBefore67Dev1 = cnk.FindChunk("Before67_Dev1_Settings");
                if (cnkBefore67Dev1 != null)
                    vBeforeSettings.Read(cnkBefore67Dev1);
                GH_IReader cnkDev9 = cnk.FindChunk("Dev9_Settings");
                if (cnkDev9 != null)
                    vDev9Settings.Read(cnkDev9);
                break;
            }
            return base.Read(reader);
        }
    }
}
