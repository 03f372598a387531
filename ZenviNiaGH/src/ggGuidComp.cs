/*
 * Base for Grasshopper components that hand out identifiers from per-file lists kept across solves
 * and saves. Identifiers are stored per file index in fileMap as ggFileGuid entries, and ifcFile
 * points at the entry in use. AddFile switches that entry and re-solves, getGuid draws from it,
 * and ClearData resets its counter. Stored identifiers belong to the component's InstanceGuid: on
 * load they are taken only when the saved guid matches, and when InstanceGuid changes all files
 * are cleared. Static helpers minimize identifiers in an open document or strip them from a saved
 * file.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Newtonsoft.Json;

namespace ZenviNia.GH
{
    public abstract class ggGuidComp : ggGHComp
    {
        #region Fields
        /// <summary>
        /// Instance guid the stored identifiers were made for; compared with InstanceGuid to detect
        /// that the component has a new identity.
        /// </summary>
        Guid mGuid = Guid.Empty;
        /// <summary>
        /// File whose identifiers are currently handed out by getGuid and listed by ggResults.
        /// </summary>
        internal ggFileGuid ifcFile = new ggFileGuid();
        Dictionary<int, ggFileGuid> fileMap = new Dictionary<int, ggFileGuid>();
        /// <summary>
        /// Index of the file in use; AddFile returns early when asked for it again.
        /// </summary>
        internal int FileIndex = 0;

        #endregion
        #region Methods
        protected Guid getGuid(string id = "")
        {
            // The first call adopts InstanceGuid. A later mismatch means the component got a new
            // identity, so every file's data is cleared and numbering restarts at 0 before an
            // identifier is drawn.
            if (mGuid == Guid.Empty)
                mGuid = InstanceGuid;
            else if (mGuid != InstanceGuid)
            {
                foreach (ggFileGuid fg in fileMap.Values)
                    fg.ClearData();
                mGuid = InstanceGuid;
                ifcFile.uniqueIdNumber = 0;
            }
            return ifcFile.getGuid(id);
        }
        public override void ClearData()
        {
            // Per-file data is dropped only when the identity changed, but the counter of the
            // current file is reset on every clear, so the next solve starts numbering from 0
            // again.
            if (mGuid != InstanceGuid)
            {
                foreach (ggFileGuid fg in fileMap.Values)
                    fg.ClearData();
            }
            ifcFile.uniqueIdNumber = 0;
            base.ClearData();
        }

        internal void AddFile(int file)
        {
            if (file == FileIndex)
                return;
            FileIndex = file;
            // A negative index is looked up as 0, which the constructor adds and nothing removes,
            // so negatives reuse file 0's entry; an unknown non-negative index gets a new empty
            // ggFileGuid stored under that index.
            if (!fileMap.TryGetValue(Math.Max(file, 0), out ifcFile))
                fileMap[file] = ifcFile = new ggFileGuid();
            // If nothing has been produced yet, there is nothing to re-solve. Otherwise numbering
            // restarts, ggBasic.mCounter is flagged and the solution is expired so it rebuilds
            // with the new file's identifiers.
            if (mExistData.Count == 0 && mGeneratedObjects.Count == 0)
                return;
            ifcFile.uniqueIdNumber = 0;
            ggBasic.mCounter.setCounter = true;
            ExpireSolution(true);
        }
        internal List<string> ggResults()
        {
            List<string> result = new List<string>();
            // Returns stored identifiers from the current counter up to numPrint, capped at the
            // list size. When the counter has passed numPrint, numPrint is raised to it and the
            // document is marked modified so the larger count is saved. For example, with numPrint
            // 3, five stored ids and counter 1, it returns ids 1 and 2; with counter 5 it returns
            // nothing and numPrint becomes 5.
            int min = Math.Min(ifcFile.numPrint, ifcFile.uids.Count);
            for (int i = ifcFile.uniqueIdNumber; i < min; i++)
                result.Add(ifcFile.uids[i]);
            if (ifcFile.uniqueIdNumber > ifcFile.numPrint)
            {
                ifcFile.numPrint = ifcFile.uniqueIdNumber;
                OnPingDocument().Modified();
            }
            return result;
        }
        #endregion
        #region Constructors
        public ggGuidComp(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        {
            // Registers the initial file under index 0, which AddFile relies on for negative
            // indices and which keeps fileMap from being empty.
            fileMap[0] = ifcFile;
        }
        #endregion
        #region Input and output
        public override bool Read(GH_IReader reader)
        {
            try
            {
                bool bRet = base.Read(reader);
                // Two layouts are accepted: a single string whose first token is the owning
                // instance guid followed by identifiers, or a Guid item with a Files chunk holding
                // one entry per file index.
                if (reader.ChunkExists(ggPersistentChunk.globalChunk.Name))
                {
                    GH_IReader cnk = reader.FindChunk(ggPersistentChunk.globalChunk.Name);
                    if (cnk.ItemExists(ggPersistentChunk.globalChunk.uids))
                    {
                        string[] sa = cnk.GetString(ggPersistentChunk.globalChunk.uids).Split(';');
                        int num = sa.Length;
                        // mGuid takes the saved guid even if it differs, and identifiers are
                        // loaded only when it matches; a mismatch is then caught by the next
                        // getGuid, which clears the data. For example, "G;a;b" with G equal to
                        // InstanceGuid gives uids a and b, serializedUids "a;b" and all counters
                        // 2.
                        Guid.TryParse(sa[0], out mGuid);
                        if (InstanceGuid == mGuid)
                            for (int i = 1; i < num; i++)
                            {
                                ifcFile.uids.Add(sa[i]);
                                ifcFile.serializedUids += (i == 1 ? "" : ";") + sa[i];
                            }
                        ifcFile.numPrint = ifcFile.uids.Count;
                        ifcFile.uiNumberPrint = ifcFile.uniqueIdNumber = ifcFile.uids.Count;
                    }
                    else if (cnk.ItemExists("Guid"))
                    {
                        Guid iGuid = cnk.GetGuid("Guid");
                        if (iGuid == InstanceGuid)
                        {
                            mGuid = iGuid;
                            if (cnk.ChunkExists("Files"))
                            {
                                GH_IReader fc = cnk.FindChunk("Files");
                                int count = fc.ChunkCount;
                                for (int i = 0; i < count; i++)
                                {
                                    GH_IReader fch = fc.FindChunk("FileIndex", i);
                                    int fileNum = fch.GetInt32("fileNumber");
                                    ggFileGuid file = new ggFileGuid();
                                    file.serializedUids = fch.GetString("Serialized");
                                    string[] sa = file.serializedUids.Split(';');
                                    int num = 0;
                                    for (; num < sa.Length; num++)
                                    {
                                        string s = sa[num];
                                        file.uids.Add(s);
                                    }
                                    // All three counters start at the number of loaded
                                    // identifiers, so Write sees uiNumberPrint equal to numPrint
                                    // and reuses the loaded string unchanged.
                                    file.numPrint = file.uiNumberPrint = file.uniqueIdNumber = file.uids.Count;
                                    fileMap[fileNum] = file;

                                    // Entry 0 also becomes the current file; other indices become
                                    // current only through AddFile.
                                    if (fileNum == 0)
                                        ifcFile = file;
                                }
                            }
                        }
                    }
                }
                return bRet;
            }
            catch (Exception ex)
            {
                ggBasic.printMessage(ex.Message);
            }
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            int n = fileMap.Count;
            // With several files, each non-empty one gets its own chunk under the component's
            // instance guid; with one file, the compact single-string layout with the guid as
            // first token is used.
            if (n > 1)
            {
                GH_IWriter cnk = writer.CreateChunk(ggPersistentChunk.globalChunk.Name);
                cnk.SetGuid(ggPersistentChunk.globalChunk.InstanceGuid, InstanceGuid);
                cnk = cnk.CreateChunk(ggPersistentChunk.globalChunk.uiFiles);
                int c = 0;
                foreach (KeyValuePair<int, ggFileGuid> kvp in fileMap)
                {
                    ggFileGuid file = kvp.Value;
                    // The joined string is rebuilt only when numPrint changed since the last
                    // serialization. It joins the first numPrint identifiers, capped at the list
                    // size, so numPrint 2 with ids a, b, c gives "a;b".
                    if (file.uiNumberPrint != file.numPrint)
                    {
                        file.serializedUids = "";
                        file.uiNumberPrint = file.numPrint;
                        if (file.uiNumberPrint > 0)
                        {
                            file.serializedUids = file.uids[0].ToString();
                            for (int i = 1, iLen = Math.Min(file.uiNumberPrint, file.uids.Count); i < iLen; i++)
                                file.serializedUids += ";" + file.uids[i];
                        }
                    }
                    if (string.IsNullOrEmpty(file.serializedUids))
                        continue;
                    // c counts only written chunks, so skipped empty files leave no gaps in the
                    // chunk indices.
                    GH_IWriter ch = cnk.CreateChunk(ggPersistentChunk.globalChunk.uiFile, c++);
                    ch.SetInt32(ggPersistentChunk.globalChunk.uiFileIndex, kvp.Key);
                    ch.SetString(ggPersistentChunk.globalChunk.Serialized, file.serializedUids);
                }
            }
            else if (n == 1)
            {
                // The constructor puts key 0 into fileMap and nothing removes it, so this branch
                // is the single-file case and an empty map does not occur.
                ggFileGuid file = fileMap.Values.First();
                if (file.uiNumberPrint != file.numPrint)
                {
                    file.serializedUids = "";
                    file.uiNumberPrint = file.numPrint;
                    if (file.uiNumberPrint > 0)
                    {
                        file.serializedUids = file.uids[0].ToString();
                        for (int i = 1, iLen = Math.Min(file.uiNumberPrint, file.uids.Count); i < iLen; i++)
                            file.serializedUids += ";" + file.uids[i];
                    }
                }
                // A file with no identifiers writes no chunk at all, so nothing is stored for a
                // component that never produced ids.
                if (!string.IsNullOrEmpty(file.serializedUids))
                {
                    GH_IWriter cnk = writer.CreateChunk(ggPersistentChunk.globalChunk.Name);
                    cnk.SetString(ggPersistentChunk.globalChunk.uids, InstanceGuid.ToString() + ";" + file.serializedUids);
                }

            }
            return base.Write(writer);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("File_Index", "f_id", "File Index", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Data", "D", "Data", GH_ParamAccess.list);
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendItem(menu, "Bake Selected", BakeSelected);
        }
        protected void BakeSelected(object sender, EventArgs e)
        {
            // Products are looked up by index in this component's model for every selected
            // ggGuidCompIFC in the document, not only this one; entries that are not IfcProduct
            // are skipped.
            DatabaseIfc m = mModel;
            List<IfcProduct> lp = new List<IfcProduct>();
            foreach (IGH_DocumentObject igh in OnPingDocument().Objects)
            {
                ggGuidCompIFC gh = igh as ggGuidCompIFC;
                if (gh == null || !gh.Attributes.Selected)
                    continue;
                foreach (int i in gh.mExistData)
                {
                    IfcProduct product = m[i] as IfcProduct;
                    if (product != null)
                        lp.Add(product);
                }
            }
            DatabaseIfc.WriteFile("", lp);
        }
        public static void MinimizeUniqueIds(GH_Document doc)
        {
            // Only ggGuidCompIFC components are touched, and for each only the file it currently
            // uses; the canvas is refreshed afterwards when one is open.
            foreach (IGH_DocumentObject igh in doc.Objects)
            {
                GH_Component gc = igh as GH_Component, g = gc;
                if (g != null)
                {
                    ggGuidCompIFC gh = gc as ggGuidCompIFC;
                    if (gh != null)
                        gh.ifcFile.Minimize();
                }
            }
            Grasshopper.GUI.Canvas.GH_Canvas ghc = Grasshopper.Instances.ActiveCanvas;
            if (ghc != null)
                ghc.Refresh();
        }
        public static void MinimizeUniqueIdsExternal()
        {
            // Works on a saved file without opening it as a document: each object's UniqueIDs
            // chunk under Container is removed, and the archive is written to a path chosen in a
            // second dialog. Cancelling either dialog, a failed read, or a missing root,
            // Definition or DefinitionObjects chunk ends the method without saving.
            GH_Archive ghArchive = new GH_Archive();
            string key = "Grasshopper xml files (*.ghx)|*.ghx|Grasshopper binary files (*.ghb)|*.gh";
            OpenFileDialog ofd = new OpenFileDialog
            {
                Filter = key,
                CheckFileExists = true
            };
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            if (!ghArchive.ReadFromFile(ofd.FileName))
                return;
            GH_Chunk chunk = ghArchive.GetRootNode;
            if (chunk == null)
                return;
            GH_Chunk definitionChunk = chunk.FindChunk("Definition") as GH_Chunk;
            if (definitionChunk == null)
                return;
            GH_Chunk objects = definitionChunk.FindChunk("DefinitionObjects") as GH_Chunk;
            if (objects == null)
                return;
            // Objects are addressed by index up to ObjectCount, so a missing object, Container or
            // UniqueIDs chunk is skipped instead of ending the walk.
            int objectCount = objects.GetInt32("ObjectCount");
            for (int i = 0; i < objectCount; i++)
            {
                GH_Chunk obj = objects.FindChunk("Object", i) as GH_Chunk;
                if (obj == null)
                    continue;
                GH_Chunk data = obj.FindChunk("Container") as GH_Chunk;
                if (data == null)
                    continue;
                GH_Chunk cnk = data.FindChunk("UniqueIDs") as GH_Chunk;
                if (cnk == null)
                    continue;
                data.RemoveChunk(cnk);
            }

            SaveFileDialog sfd = new SaveFileDialog
            {
                Filter = key,
            };
            if (sfd.ShowDialog() != DialogResult.OK)
                return;
            ghArchive.WriteToFile(sfd.FileName, true, false);
        }
        #endregion
    }
}
