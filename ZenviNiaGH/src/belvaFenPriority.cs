/*
 * Loads ahead of the plugin's components. The constructor stores itself as the static Instance and
 * creates default IFC2x3 and IFC4 databases, which GHDocumentHandler later swaps per document. It
 * then compares the public key of the signed file holding valtaFen with awn.uzl(29941). A match,
 * or an exception on macOS, initializes GGRhinoUtil with valtaFen.mPlugin. Any other outcome
 * initializes it with null, prints a message and calls bis on a new ak. PriorityLoad runs once: it
 * registers category short names and symbols, sets Rhino scales, wires Rhino and Grasshopper
 * document events to DocumentHandler and starts a RHINOEventWatcher.
 */
using Grasshopper.Kernel;
using System;
using System.IO;
using System.Windows.Forms;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;
using Rhino;
using System.Security.Cryptography.X509Certificates;

namespace ZenviNia.GH
{
    public partial class belvaFenPriority : GH_AssemblyPriority
    {
        /// <summary>
        /// Field initializers run before the constructor body, so GHDocumentHandler.Current is
        /// already set when the constructor starts.
        /// </summary>
        internal GHDocumentHandler DocumentHandler = new GHDocumentHandler();
        internal bool InHostProcess = false;
        internal bool Loaded = false;
        private static belvaFenPriority instance;
        /// <summary>
        /// These hold the active document's pair. Each document change overwrites them through
        /// DocumentHandler.
        /// </summary>
        internal DatabaseIfc Database, Ifc4Database;

        // The tab, the panel and the name prefix the components file themselves under, read under
        // the names their constructors use: each is ggGHInfo's. The panels and suffixes of a few
        // components are hidden strings that stand for their own names.
        internal static string Category => ggGHInfo.Category;
        internal static string Name => ggGHInfo.Category;
        internal static string ASSEMBLY => ggGHInfo.Category;
        internal static string GgCategory_IFC => ggGHInfo.Category;
        internal static string ggGHSubCategorStructural => ggGHInfo.Category;
        internal string CategoryName => ggGHInfo.Category;
        internal string mCategory2 => ggGHInfo.Category;
        internal string ModuleId => ggGHInfo.Category;
        internal string ModuleIdIFC4_3 => ggGHInfo.Category;
        internal string Description => ggGHInfo.Category;
        internal static string SubCategory => ggGHInfo.SubCategory;
        internal static string Subcategory1 => ggGHInfo.SubCategory;
        internal static string ggGHSubCategoryPrefix => ggGHInfo.SubCategory;
        internal string ModuleName => ggGHInfo.SubCategory;
        internal string Path => ggGHInfo.SubCategory;
        internal static string ggGHCategoryName => ggGHInfo.NamePrefix;
        /// <summary>
        /// Appends id to ggGHInfo.NamePrefix.
        /// </summary>
        internal string MakeName(string id) { return ggGHInfo.NamePrefix + id; }
        internal string name(int id) { return awn.uzl(id); }
        internal static string GgSubCategory_IFC_BRIDGE => nameof(GgSubCategory_IFC_BRIDGE);
        internal static string GgSubCategory_IFC_DISTRIBUTION => nameof(GgSubCategory_IFC_DISTRIBUTION);
        internal static string GgSubCategory_IFC_FAKECOLUMN => nameof(GgSubCategory_IFC_FAKECOLUMN);
        internal static string IFCSUB5 => nameof(IFCSUB5);
        internal static string ssSuffix => nameof(ssSuffix);
        internal static string GH_ASSEMBLY_SEVEN => nameof(GH_ASSEMBLY_SEVEN);

        /// <summary>
        /// Refers to the most recently constructed instance, and only the constructor sets it.
        /// </summary>
        public static belvaFenPriority Instance
        {
            get
            {
                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        public belvaFenPriority()
        {
            Instance = this;
            Database = new DatabaseIfc(false, ModelView.Ifc2x3Coordination);
            Ifc4Database = new DatabaseIfc(false, ModelView.Ifc4NotAssigned);
            string error = "";
            bool authenticated = false;
            // When the file does not exist, the check is skipped and authenticated stays false.
            string file = typeof(valtaFen).Assembly.Location;
            if (File.Exists(file))
            {
                try
                {
                    string key = X509Certificate.CreateFromSignedFile(file).GetPublicKeyString();
                    string goodKey = awn.uzl(29941);
                    // A case-sensitive comparison of the certificate's public key string with the
                    // expected key.
                    if (string.Compare(key, goodKey, false) == 0)
                    {
                        authenticated = true;
                        new GGRhinoUtil(valtaFen.mPlugin).init(ref error);
                    }
                }
                catch (Exception )
                {
                    if (Rhino.Runtime.HostUtils.RunningOnOSX)
                    {
                        authenticated = true;
                        GGRhinoUtil ggrhino = new GGRhinoUtil(valtaFen.mPlugin);
                        ggrhino.init(ref error);
                    }
                }
            }
            if (!authenticated)
            {
                new GGRhinoUtil(null).init(ref error);
                ggBasic.printMessage(awn.uzl(29508) + ab.ayn + awn.uzl(29546));
                ak flock = new ak();
                flock.bis();
            }
        }

        public override GH_LoadingInstruction PriorityLoad()
        {
            // A second call returns Proceed without registering the events again.
            if (Loaded) return GH_LoadingInstruction.Proceed;
            Loaded = true;
            try
            {
                var comp = Grasshopper.Instances.ComponentServer;
                // InHostProcess is set when the lower-cased process name contains awn.uzl(29589).
                if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToLower().Contains(awn.uzl(29589)))
                    InHostProcess = true;
                comp.AddCategoryShortName(ggGHConstants.IfcCategory, awn.uzl(29621));
                comp.AddCategorySymbolName(ggGHConstants.IfcCategory, 'I');
                comp.AddCategoryShortName(ggGHConstants.BimCategory, awn.uzl(29269));
                comp.AddCategorySymbolName(ggGHConstants.BimCategory, 'B');
                comp.AddCategoryShortName(ggGHConstants.BimCategory, awn.uzl(25030));
                comp.AddCategorySymbolName(ggGHConstants.BimCategory, 'I');
                comp.AddCategoryShortName(ggGHConstants.MainCategory, awn.uzl(25026));
                comp.AddCategorySymbolName(ggGHConstants.MainCategory, 'R');
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                if (doc != null)
                    GGRhino.setScales(doc);
                RhinoDoc.DocumentPropertiesChanged += new EventHandler<Rhino.DocumentEventArgs>(DocumentHandler.OnDocumentPropertiesChanged);
                RhinoDoc.EndOpenDocument += new EventHandler<Rhino.DocumentOpenEventArgs>(DocumentHandler.OnEndOpenDocument);
                Grasshopper.Kernel.GH_DocumentServer server = Grasshopper.Instances.DocumentServer;
                if (server != null)
                {
                    server.DocumentAdded += new GH_DocumentServer.DocumentAddedEventHandler(DocumentHandler.OnDocumentAdded);
                    server.DocumentRemoved += new GH_DocumentServer.DocumentRemovedEventHandler(DocumentHandler.OnDocumentRemoved);
                }
                if (Rhino.RhinoDoc.ActiveDoc != null)
                    GGRhino.setScales(Rhino.RhinoDoc.ActiveDoc);
                RHINOEventWatcher watcher = new RHINOEventWatcher();
                // Disabling before enabling leaves the watcher with a single active registration.
                watcher.Disable();
                watcher.Enable(true);
            }
            catch (Exception ex)
            {
                // Any failure during registration shows the message and the stack trace, then
                // aborts loading of the assembly.
                System.Windows.Forms.MessageBox.Show(awn.uzl(25071) + ggGHConstants.PluginName + awn.uzl(19883) + ex.Message + awn.uzl(19542) + ex.StackTrace);
                return GH_LoadingInstruction.Abort;
            }
            return GH_LoadingInstruction.Proceed;
        }
    }
}
