/*
 * Reads and writes BCF issue archives as zip files. ReadArchive fills a ModelArchive from the
 * version and extension entries and the per-topic GUID folders, and WriteArchive lays the same
 * data back out as folders holding viewpoints, bitmaps, snapshots and markup.bcf.
 * CopyWithTransform rewrites every viewpoint in a copy of an archive with a geometric transform.
 * Viewpoint files are linked to topic comments by matching Guid once all entries are read.
 * FormatVersion decides which version text is written and whether extensions.xml is included, and
 * ExtractToFolder and CompressFolder move whole archives between zip and plain folder form.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using ZenviNia.BCF;

internal class ModelArchive
{   //bcf
    /// <summary>
    /// Values below 3 write a 2.1 version entry with no extensions.xml; 3 or more writes 3.0 and
    /// adds extensions.xml.
    /// </summary>
    internal double FormatVersion = 2.1;
    internal BcfProjectExtension Header;
    internal TopicDetails Metadata = new TopicDetails();
    /// <summary>
    /// Keyed by the topic Guid, which is also the lowercase folder name of the topic inside the
    /// archive.
    /// </summary>
    internal Dictionary<Guid, BcfMarkUp> Topics = new Dictionary<Guid, BcfMarkUp>();

    internal static ModelArchive OpenArchive(RhinoDoc doc, string filename)
    {
        // The document argument is not used; an empty filename makes PromptOpen show a file
        // dialog.
        return PromptOpen(filename);
    }
    internal static bool CopyWithTransform(string viewpointname, string targetFilename, Rhino.Geometry.Transform ipl)
    {
        // A case-insensitive match means source and target are the same file, so the archive is
        // edited in place without copying.
        int c = string.Compare(viewpointname, targetFilename, true);
        if (c != 0)
        {
            bool exists = System.IO.File.Exists(targetFilename);
            if (exists)
                System.IO.File.Delete(targetFilename);
            System.IO.File.Copy(viewpointname, targetFilename);
        }
        ZipArchive archive = ZipFile.Open(targetFilename, ZipArchiveMode.Update);
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        // Entries are snapshotted into a list because the loop below deletes and creates entries,
        // which would change archive.Entries while it is being enumerated.
        System.Collections.Generic.List<ZipArchiveEntry> entries = archive.Entries.ToList();
        // Used when the archive has no bcf.version entry; otherwise it is replaced by that entry's
        // VersionId, or by 99 if the attribute can't be read.
        double version_set = 3.0;
        foreach (ZipArchiveEntry entry in entries)
        {
            if (string.Compare(entry.Name, "bcf.version", true) == 0)
            {
                XmlDocument doc_ver = new XmlDocument();
                doc_ver.Load(entry.Open());
                version_set = ParseVersion(doc_ver.DocumentElement.FirstChild);
            }
        }

        foreach (ZipArchiveEntry entry in entries)
        {
            string name = entry.Name.ToLower();
            string full = entry.FullName;
            if (name.EndsWith(".bcfv"))
            {
                XmlDocument doc = new XmlDocument();
                XmlDocument xmlDoc = doc;
                System.IO.Stream stream = entry.Open();
                xmlDoc.Load(stream);
                BcfVisualizationInfo vp = BcfVisualizationInfo.Parse(doc);
                vp.FileName = System.IO.Path.GetFileNameWithoutExtension(name);
                vp.ApplyTransform(ipl);
                stream.Close();
                // The old entry is removed and a new one is created under the same full path, so
                // the viewpoint keeps its folder and file name.
                entry.Delete();
                using (Stream stream1 = archive.CreateEntry(full).Open())
                {
                    XmlWriter writer = XmlWriter.Create(stream1, settings);
                    vp.WriteXml(writer, version_set);
                    writer.Close();
                }
            }
        }
        archive.Dispose();
        // Returns true on every path that finishes; IO or XML errors propagate as exceptions.
        return true;
    }


    internal static ModelArchive PromptOpen(string filename)
    {
        string filename2 = filename;
        if (string.IsNullOrEmpty(filename2))
        {
            string fltr = "BCF (*.bcf)|*.bcf|BCFZIP (*.bcfzip)|*.bcfzip|All Files|*.*";
            Rhino.UI.OpenFileDialog dlg = new Rhino.UI.OpenFileDialog() { Filter = fltr };
            // Cancelling the dialog returns null instead of an archive.
            if (!dlg.ShowOpenDialog())
                return null;
            filename2 = dlg.FileName;
        }
        return ReadArchive(filename2);
    }


    internal static ModelArchive ReadArchive(string filename)
    {
        using (ZipArchive routo = ZipFile.Open(filename, ZipArchiveMode.Read))
        {
            ModelArchive p1 = new ModelArchive();
            Dictionary<Guid, BcfVisualizationInfo> dicVPs = new Dictionary<Guid, BcfVisualizationInfo>();
            foreach (ZipArchiveEntry entry in routo.Entries)
            {
                string n = entry.Name.ToLower();
                switch (n)
                {
                    case "bcf.version":
                        {
                            XmlDocument doc = new XmlDocument();
                            XmlDocument xmlDoc = doc;
                            System.IO.Stream stream = entry.Open();
                            xmlDoc.Load(stream);
                            // The bcf.version entry fills Header; FormatVersion keeps its 2.1
                            // default unless an extensions.xsd entry sets it.
                            p1.Header = BcfProjectExtension.Parse(doc.DocumentElement.FirstChild);
                        }
                        break;
                    case "extensions.xsd":
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(entry.Open());
                            p1.FormatVersion = ParseVersion(doc.DocumentElement.FirstChild);
                        }
                        break;
                    case "extensions.xml":
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(entry.Open());
                            p1.Metadata = TopicDetails.Parse(doc.DocumentElement.FirstChild);
                        }
                        break;
                    default://GUID folder
                        {
                            // For an entry such as "<guid>/markup.bcf" the directory part is the
                            // topic Guid; root-level entries and deeper paths don't parse as a
                            // Guid and are skipped.
                            string p = Path.GetDirectoryName(entry.FullName);
                            Guid name = Guid.Empty;
                            if (!string.IsNullOrEmpty(p) && Guid.TryParse(p, out name))
                            {
                                BcfMarkUp mf = null;
                                if (!p1.Topics.TryGetValue(name, out mf))
                                {
                                    // A placeholder topic with empty strings is stored the first
                                    // time a folder Guid is seen; when markup.bcf is read,
                                    // mf.Parse fills this same object.
                                    mf = new BcfMarkUp(new BcfTopic(Guid.Parse(p), "", DateTime.Now, ""));
                                    p1.Topics[name] = mf;
                                }

                                if (string.Compare(n, "markup.bcf", true) == 0)
                                {
                                    XmlDocument doc = new XmlDocument();
                                    doc.Load(entry.Open());
                                    mf.Parse(doc);
                                }
                                else if (n.EndsWith(".bcfv"))
                                {
                                    XmlDocument doc = new XmlDocument();
                                    doc.Load(entry.Open());
                                    BcfVisualizationInfo vp = BcfVisualizationInfo.Parse(doc);
                                    // The lowercased entry name is kept, so WriteArchive writes
                                    // the viewpoint back under this file name.
                                    vp.FileName = n;
                                    // Indexed by the viewpoint's own Guid rather than its folder,
                                    // for the linking pass below.
                                    dicVPs[vp.Guid] = vp;

                                }
                            }
                        }
                        break;
                }
            }
            // Linking runs after every entry is read because zip order doesn't guarantee that
            // markup.bcf comes before its viewpoint files; comments with no matching viewpoint
            // keep their existing Link.
            foreach (BcfTopic tp in p1.Topics.Values.Select(x => x.Topic))
            {
                foreach (BcfViewpoint bi in tp.Comments)
                {
                    BcfVisualizationInfo vp = null;
                    if (dicVPs.TryGetValue(bi.Guid, out vp))
                        bi.Link = vp;
                }
            }
            return p1;
        }
    }
    internal void WriteArchive(string filename)
    {
        string file = filename;
        // Names ending in .bcf or .bcfzip (any case) are kept; any other name gets .bcfzip
        // appended, so "issues.zip" becomes "issues.zip.bcfzip".
        if (string.Compare(Path.GetExtension(filename), ".bcfzip", true) != 0)
        {
            if (string.Compare(Path.GetExtension(filename), ".bcf", true) != 0)
                file += ".bcfzip";
        }
        ZipArchive archive = null;
        // An existing file is deleted because opening in ZipArchiveMode.Create requires that no
        // file is there.
        if (File.Exists(file))
            File.Delete(file);
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        archive = ZipFile.Open(file, ZipArchiveMode.Create);
        using (Stream stream = archive.CreateEntry("bcf.version").Open())
        {
            StreamWriter streamWriter = new StreamWriter(stream);
            if (FormatVersion < 3)
                streamWriter.Write("<Version VersionId=\"2.1\"  xsi:noNamespaceSchemaLocation=\"version.xsd\"  xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><DetailedVersion>2.1</DetailedVersion></Version>");
            else
                streamWriter.Write("<Version VersionId=\"3.0\"  xsi:noNamespaceSchemaLocation=\"version.xsd\"  xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><DetailedVersion>3.0</DetailedVersion></Version>");
            streamWriter.Close();
        }

        if (FormatVersion >= 3)
        {
            using (Stream stream = archive.CreateEntry("extensions.xml").Open())
            {
                XmlWriter writer = XmlWriter.Create(stream, settings);
                Metadata.WriteXml(writer, FormatVersion);
                writer.Close();
            }
        }

        foreach (BcfMarkUp mf in Topics.Values)
        {
            BcfTopic tp = mf.Topic;
            string dir = tp.Guid.ToString().ToLower();
            // An explicit directory entry makes the topic folder appear even when it holds only
            // markup.bcf.
            archive.CreateEntry(dir + "/");
            foreach (BcfViewpoint bi in tp.Comments)
            {
                BcfVisualizationInfo vp = bi.Link;
                // Comments without a linked viewpoint produce no viewpoint or bitmap entries.
                if (vp != null)
                {
                    foreach (BcfBitmap cp in vp.Bitmaps)
                        cp.WriteToArchive(archive, dir);

                    using (Stream stream = archive.CreateEntry(dir + "/" + vp.FileName).Open())
                    {
                        XmlWriter writer = XmlWriter.Create(stream, settings);
                        vp.WriteXml(writer, FormatVersion);
                        writer.Close();
                    }
                }
            }
            foreach (SnapShot doc in tp.SnapshotImages)
            {
                string fileRef = dir + "/" + doc.Name;
                doc.WritePng(archive, fileRef);
            }
            // markup.bcf is written last in each topic folder, after its viewpoints, bitmaps and
            // snapshots.
            using (Stream stream = archive.CreateEntry(dir + "/markup.bcf").Open())
            {
                XmlWriter writer = XmlWriter.Create(stream, settings);
                mf.WriteXml(writer, FormatVersion);
                writer.Close();
            }
        }
        archive.Dispose();
    }

    internal static double ParseVersion(XmlNode node)
    {
        XmlAttribute att = node.Attributes["VersionId"];
        if (att != null)
        {
            double v = 0;
            if (double.TryParse(att.Value, out v))
                return v;
        }
        // 99 stands for a missing or unparsable VersionId, so callers that compare against 3 treat
        // it as the newer format.
        return 99;
    }

    internal static string ExtractToFolder(string file, string folder)
    {
        string path = Path.GetFileNameWithoutExtension(file);
        string outputDirectory = folder;
        if (string.IsNullOrEmpty(outputDirectory))
            outputDirectory = Path.GetDirectoryName(file);

        // Extracting issues.bcf with no folder given goes to an issues directory next to the file.
        // Any existing directory there is deleted first so ExtractToDirectory doesn't fail on
        // files already present.
        string dir = Path.Combine(outputDirectory, path);
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);

        ZipFile.ExtractToDirectory(file, dir);
        return dir;
    }

    internal static string CompressFolder(string dir, string bcf)
    {
        if (!string.IsNullOrEmpty(bcf))
        {
            if (File.Exists(bcf))
                File.Delete(bcf);
        }
        // The folder's contents go at the zip root, since the base directory name is not included.
        ZipFile.CreateFromDirectory(dir, bcf, CompressionLevel.Optimal, false);
        // Returns the archive path when the zip exists afterwards, otherwise an empty string.
        if (File.Exists(bcf))
            return bcf;
        return "";
    }
    internal static bool HasNoEntries(System.Collections.Generic.List<string> bcfs)
    {
        return false;
    }
}
