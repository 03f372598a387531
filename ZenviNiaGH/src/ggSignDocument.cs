/*
 * Signs a Grasshopper graph and checks later loads against that signature. DocumentSignature turns
 * the wiring of ggGHComp components into an MD5-based key and converts it to and from a small xml
 * form. SolveInstance puts the current signature on output 0 and asks ggDocumentSigner to sign
 * when the toggle is true and the stored signature does not match. It also puts the stored xml on
 * output 1. The stored xml is kept in mSignature, persisted under the "data" key by Write and
 * Read, and verified through ggDocumentSigner when the document loads, with the verified state
 * cleared on unload.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Xml;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;

using GH_IO.Serialization;

using ZenviNia.Ifc;
using ZenviNia.Engineering;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

namespace ZenviNia.GH
{
    public class ggSignDocument : GH_Component
    {
        public override Guid ComponentGuid
        {
            get { return new Guid("d66008c2-03dc-4f50-9fea-02f44059e51c"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.ggGuid;
            }
        }

        /// <summary>
        /// Holds the file name, key and object count of one signature. It is built from a live
        /// document, from its xml form, or left empty.
        /// </summary>
        internal class DocumentSignature
        {
            internal string SignedName
            {
                get { return mSignedName; }
                set { mSignedName = value; }
            }
            private string mSignedName = "";

            internal string SignedKey
            {
                get { return mSignedKey; }
                set { mSignedKey = value; }
            }

            private string mSignedKey = "";

            internal int ObjectCount
            {
                get { return mObjectCount; }
                set { mObjectCount = value; }
            }
            private int mObjectCount = 0;

            // Creates a signature for a document by hashing the connections of its components.
            // When a mode is given, components nested inside clusters are included as well.
            internal DocumentSignature(GH_Document document, string mode)
            {
                MD5 md5 = MD5.Create();

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("IfcSignature");

                // visited stops a component from being counted twice when it is met again inside a
                // cluster.
                var visited = new HashSet<Guid>();
                var components = new List<ggGHComp>();
                var clusters = new List<GH_Cluster>();

                foreach (var obj in document.Objects.OfType<IGH_Component>())
                {
                    if (obj is ggGHComp comp && visited.Add(comp.InstanceGuid))
                        components.Add(comp);
                    else if (obj is GH_Cluster cluster)
                        clusters.Add(cluster);
                }

                // The "exclude" mode passed by SolveInstance is non-empty, so it also walks
                // clusters. Only an empty mode limits the hash to top-level components.
                if (!string.IsNullOrEmpty(mode))
                    components.AddRange(ComponentsInClusters(clusters, visited));

                // Sorting by InstanceGuid makes the hashed text independent of the order in which
                // objects sit in the document.
                foreach (var component in components.OrderBy(c => c.InstanceGuid).ToList())
                {
                    if (component != null)
                    {
                        // Each component contributes its own id hash plus the id hashes of every
                        // wire source feeding its params, summed with ordinary unchecked int
                        // wrap-around.
                        var code = component.InstanceGuid.GetHashCode();
                        foreach (var param in component.Params)
                        {
                            foreach (var source in param.Sources.OrderBy(s => s.InstanceGuid))
                            {
                                try
                                {
                                    code += source.InstanceGuid.GetHashCode();
                                }
                                catch (Exception) { }
                            }
                        }
                        // X8 gives eight upper-case hex digits, so 255 becomes 000000FF and -1
                        // becomes FFFFFFFF. The hashed text is therefore "IfcSignature" followed
                        // by 8 characters per component.
                        builder.Append(code.ToString("X8"));
                    }
                }

                string path = document.FilePath;
                SignedName = !string.IsNullOrEmpty(path) ? Path.GetFileName(path) : "";
                // The file name and object count are stored alongside the key but are not part of
                // the hashed text, so they do not affect the key.
                ObjectCount = document.ObjectCount;

                string text = builder.ToString();
                byte[] hash = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(text));
                // MD5 yields exactly the 16 bytes the Guid constructor needs. The key is written
                // in the 36-character hyphenated D form.
                var guid = new Guid(hash);
                SignedKey = guid.ToString("D");
            }

            internal DocumentSignature()
            {
            }

            // Collects the components held in the documents of the given clusters,
            // skipping those whose ids are already known.
            private List<ggGHComp> ComponentsInClusters(List<GH_Cluster> clusters, HashSet<Guid> knownIds)
            {
                var result = new List<ggGHComp>();
                var nestedClusters = new List<GH_Cluster>();

                foreach (var cluster in clusters)
                {
                    // Clusters whose Document call returns null are skipped.
                    var clusterDocument = cluster.Document("");
                    if (clusterDocument == null)
                        continue;

                    foreach (var obj in clusterDocument.Objects.OfType<IGH_Component>())
                    {
                        // knownIds is shared with the caller, so a component id already counted at
                        // top level or in an earlier cluster is not added again.
                        if (obj is ggGHComp component && knownIds.Add(component.InstanceGuid))
                            result.Add(component);
                        else if (obj is GH_Cluster nested)
                            nestedClusters.Add(nested);
                    }
                }

                if (nestedClusters.Count > 0)
                    ComponentsInClusters(nestedClusters, knownIds);

                return result;
            }

            // Computes a key for the document from the connections of its components.
            // If the document has no file path, an empty key is returned.
            private string ComputeKey(GH_Document document, ref string message)
            {
                // Without a file path nothing is hashed. The message is later raised as a warning
                // by CheckSignature if the keys also differ.
                if (string.IsNullOrEmpty(document.FilePath))
                {
                    message = "No Filepath";
                    return "";
                }

                MD5 md5 = MD5.Create();

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("IfcSignature");

                // For every object other than a ggGHSettingsDocObject, the codes of all ggGHComp
                // objects, sorted by id, are appended in the same form the document constructor
                // uses. Unlike that constructor, there is no cluster walk and no duplicate check.
                foreach (IGH_DocumentObject obj in document.Objects)
                {
                    if (obj is ggGHSettingsDocObject)
                        continue;

                    foreach (var component in document.Objects.OfType<ggGHComp>().OrderBy(c => c.InstanceGuid))
                    {
                        if (component != null)
                        {
                            var code = component.InstanceGuid.GetHashCode();
                            foreach (var param in component.Params)
                            {
                                foreach (var source in param.Sources.OrderBy(s => s.InstanceGuid))
                                {
                                    try
                                    {
                                        code += source.InstanceGuid.GetHashCode();
                                    }
                                    catch (Exception) { }
                                }
                            }
                            builder.Append(code.ToString("X8"));
                        }
                    }
                }

                string text = builder.ToString();
                // Hashed to a hyphenated Guid string in the same way as SignedKey.
                return new Guid(md5.ComputeHash(System.Text.Encoding.Default.GetBytes(text))).ToString("D");
            }

            // Reads the file name, key and object count from the children of the signature element.
            internal DocumentSignature(XmlDocument document)
            {
                // Any exception, including a null document or one without a root element, is
                // swallowed. The fields keep their defaults or whatever was read before the error.
                try
                {
                    foreach (var node in document.DocumentElement.ChildNodes)
                    {
                        if (node is XmlElement element)
                        {
                            // Names are compared case-sensitively. Unknown child elements are
                            // ignored, and a repeated element overwrites the earlier value.
                            if (string.Compare(element.Name, "filename") == 0)
                                SignedName = element.InnerText;
                            else if (string.Compare(element.Name, "key") == 0)
                                SignedKey = element.InnerText;
                            else if (string.Compare(element.Name, "objectcount") == 0)
                            {
                                int tmp = 0;
                                // An object count that is not an integer leaves ObjectCount at 0.
                                if (int.TryParse(element.InnerText, out tmp))
                                    ObjectCount = tmp;
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

            // Writes the signature as an xml document holding the file name, the MD5 based key
            // and the object count.
            internal XmlDocument ToXml()
            {
                // The element names written here are the ones the xml constructor reads, so ToXml
                // and that constructor round-trip the name, key and count.
                XmlDocument ret = new XmlDocument();
                XmlDeclaration xmlDeclaration = ret.CreateXmlDeclaration("1.0", null, null);
                ret.AppendChild(xmlDeclaration);
                XmlElement root = ret.CreateElement("ifcsignature");
                ret.AppendChild(root);
                XmlElement child = ret.CreateElement("filename");
                root.AppendChild(child);
                child.InnerText = this.SignedName;
                child = ret.CreateElement("key");
                root.AppendChild(child);
                child.InnerText = this.SignedKey;
                child = ret.CreateElement("objectcount");
                root.AppendChild(child);
                child.InnerText = this.ObjectCount.ToString();
                return ret;
            }

            // Returns true when the keys match, or, without a mode, when the key computed
            // from the document matches the key of the given signature.
            internal bool Matches(DocumentSignature check, GH_Document document, string mode, ref string message)
            {
                // A direct key match wins. Only with an empty mode is the key recomputed from the
                // document by ComputeKey, which fills message when the document has no file path.
                if (string.Compare(SignedKey, check.SignedKey) == 0)
                    return true;
                else if (string.IsNullOrEmpty(mode) && string.Compare(ComputeKey(document, ref message), check.SignedKey) == 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Set only by CheckSignature when caching is requested. It is read on unload to decide
        /// whether the signer's verified state is cleared.
        /// </summary>
        internal bool mVerified = false;

        /// <summary>
        /// Warning text from the last failed sign. It is kept across solves and raised as an error
        /// until a successful sign clears it.
        /// </summary>
        internal string CheckState = "";

        /// <summary>
        /// Stored signature xml, restored by Read and replaced after a successful sign. It stays
        /// null until one of those runs.
        /// </summary>
        XmlDocument mSignature = null;

        public ggSignDocument()
          : base("IFC Sign Document", "Sign Doc", "Signs the grasshopper document and saves data to a sidecar xml file.  When reloaded in another version of this tool, the tool will check the signature and see whether the graph matches the signed version.", "ZenviNia", "IFC Utils")
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary | GH_Exposure.obscure;
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("bake", "b", "Toggle to sign current document", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("currsign", "c", "current document signature", GH_ParamAccess.item);
            pManager.AddTextParameter("savedsign", "s", "signature attached to component", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                bool sign = false;
                // If the toggle cannot be read, nothing is output and Message is left as it was.
                if (DA.GetData(0, ref sign))
                {
                    GH_Document document = OnPingDocument();

                    ggSignDocument.DocumentSignature current = new DocumentSignature(document, "exclude");
                    XmlDocument xml = current.ToXml();
                    System.IO.StringWriter sw = new System.IO.StringWriter();
                    System.Xml.XmlTextWriter stw = new System.Xml.XmlTextWriter(sw);
                    stw.Formatting = System.Xml.Formatting.Indented;
                    xml.WriteTo(stw);
                    // Output 0 always receives the current signature, whether or not the document
                    // gets signed.
                    DA.SetData(0, sw.ToString());
                    bool matched = false;

                    DocumentSignature stored = null;

                    if (mSignature != null)
                    {
                        // Parsed up front so the stored signature can be compared before deciding
                        // whether to sign again.
                        stored = new DocumentSignature(mSignature);
                    }

                    if (sign)
                    {
                        // Returning here leaves output 1 unset and Message unchanged.
                        if (ggDocumentSigner.Instance.CannotResolvePath(OnPingDocument().FilePath))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "ggSignDocument component cannot determine a relative path from the current document");
                            return;
                        }

                        // When the stored signature already matches, no new signing is done.
                        if (stored != null)
                            matched = CheckSignature(current, stored, false, document, "exclude");

                        if (!matched)
                        {
                            // The signer returns either text starting with "Warning:" or the xml
                            // of the new signature. The xml replaces mSignature, and stored is
                            // reset so it is rebuilt from that xml below. Text that is neither
                            // makes LoadXml throw, which the outer catch reports as an error.
                            string message = ggDocumentSigner.Instance.Sign(xml, document);
                            if (message.StartsWith("Warning:"))
                                CheckState = message;
                            else
                            {
                                CheckState = "";
                                xml = new XmlDocument();
                                xml.LoadXml(message);
                                mSignature = xml;
                                stored = null;
                            }
                        }
                    }
                    sw = new System.IO.StringWriter();
                    if (mSignature != null)
                    {
                        // Output 1 is only set when a signature exists.
                        if (stored == null)
                            stored = new DocumentSignature(mSignature);
                        sw = new System.IO.StringWriter();
                        stw = new System.Xml.XmlTextWriter(sw);
                        stw.Formatting = System.Xml.Formatting.Indented;
                        mSignature.WriteTo(stw);
                        DA.SetData(1, sw.ToString());
                    }

                    // With no stored signature, Message is cleared and the method stops before
                    // reporting CheckState.
                    if (!matched)
                    {
                        if (stored != null)
                            matched = CheckSignature(current, stored, false, document, "exclude");
                        else
                        {
                            Message = "";
                            return;
                        }
                    }

                    // A cross mark is prefixed when the signatures do not match.
                    Message = (matched ? "" : "✘ ") + "No Match";

                    if (!string.IsNullOrEmpty(CheckState))
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, CheckState);
                }
            }
            catch (Exception ex)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to set data in ZenviNia.IfcSignDocument, contact ZenviNia with bug report: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Compares the document with the stored signature for the given mode. A null mSignature
        /// gives an empty stored signature, because that constructor swallows the error, and the
        /// null check then returns false. Any other exception also gives false.
        /// </summary>
        internal bool VerifyDocument(bool cache, string mode)
        {
            try
            {
                GH_Document document = OnPingDocument();
                DocumentSignature stored = new DocumentSignature(mSignature);
                DocumentSignature current = new DocumentSignature(document, mode);
                if (mSignature != null)
                    return CheckSignature(current, stored, cache, document, mode);
                return false;
            }
            catch (Exception) { }
            return false;
        }

        // Checks the current signature against the stored one. When caching is requested and the
        // signatures match, the stored signature is verified against the document and the result kept.
        private bool CheckSignature(DocumentSignature current, DocumentSignature stored, bool cache, GH_Document document, string mode)
        {
            string message = "";
            // The Matches fallback may set message, which is shown only when the check fails.
            bool matched = current.Matches(stored, document, mode, ref message);
            if (matched)
            {
                // With caching, a key match is not enough: the result is whatever
                // ggDocumentSigner.Verify returns, and that result is kept in mVerified.
                if (cache)
                {
                    mVerified = ggDocumentSigner.Instance.Verify(mSignature, document, cache);
                    return mVerified;
                }
                return true;
            }
            if (!string.IsNullOrEmpty(message))
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
            return false;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string data = "";
            try
            {
                // Uses the same "data" key that Write sets. If LoadXml throws, mSignature is left
                // as an empty XmlDocument, the error is swallowed and base.Read still runs.
                if (reader.TryGetString("data", ref data))
                {
                    mSignature = new XmlDocument();
                    mSignature.LoadXml(data);
                    // After a successful load, this component is stored in the static
                    // ggGHComp.mIgnoreComps field.
                    ggGHComp.mIgnoreComps = this;
                }
            }
            catch (Exception)
            { }
            return base.Read(reader);
        }
        public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
        {
            switch (context)
            {
                // On load, the document is first passed to the document handler and then verified
                // with caching. The mode is the settings object's SignatureMode, or empty when the
                // document has no settings object.
                case GH_DocumentContext.Loaded:
                    {
                        var doc = OnPingDocument();
                        GH_Document newDoc = doc;
                        belvaFenPriority.Instance.DocumentHandler.InitializeDocument(newDoc);
                        ggGHSettingsDocObject gd = ggGHSettingsDocObject.FindSettings(doc);
                        string mode = gd == null ? "" : gd.SignatureMode;
                        VerifyDocument(true, mode);
                    }
                    break;
                case GH_DocumentContext.Unloaded:
                    // Only a component that set mVerified clears the signer's verified state.
                    if (mVerified)
                        ggDocumentSigner.Instance.ClearVerified();
                    break;
            }
            base.DocumentContextChanged(document, context);
        }
        public override bool Write(GH_IWriter writer)
        {
            // Nothing is written without a signature, so a saved document with no signature has no
            // "data" entry for Read to find.
            if (mSignature != null)
            {
                System.IO.StringWriter sw = new System.IO.StringWriter();
                System.Xml.XmlTextWriter stw = new System.Xml.XmlTextWriter(sw);
                stw.Formatting = System.Xml.Formatting.Indented;
                mSignature.WriteTo(stw);
                writer.SetString("data", sw.ToString());
            }
            return base.Write(writer);
        }
    }
}
