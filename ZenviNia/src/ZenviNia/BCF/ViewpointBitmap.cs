/*
 * Holds a viewpoint snapshot image for BCF together with the camera it was taken from. An instance
 * is created from a file path or an in-memory bitmap, or read back with Parse. WriteToArchive then
 * puts the image into a zip archive and records its entry name, and ToXml writes that name with
 * the format and camera values. ToXml should therefore follow WriteToArchive, because until then
 * ZipEntryName is empty.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using ZenviNia;
using ZenviNia.BCF;

namespace ZenviNia.BCF;

internal class BcfBitmap : BcfEntity
{
    internal BitmapFormat ImageFormat;
    /// <summary>
    /// Set only by the bitmap constructor. WriteToArchive falls back to it when no snapshot file is
    /// available.
    /// </summary>
    System.Drawing.Bitmap mSnapshotImage = null;
    public override string getKW { get { return ViewpointBitmapKeyword; } }
    internal string Filename = "";
    internal string ZipEntryName = "";
    internal BcfPoint CameraViewPoint = new BcfPoint(0, 0, 0);
    internal DoubleVector3 CameraDirection = new DoubleVector3(0, 0, 0), CameraUpVector = new DoubleVector3(0, 0, 0);
    internal double FieldOfView = 45.0;
    private string mSnapshotFile = "";
    internal static string ViewpointBitmapKeyword = StringTable.DecodeString(8881);
    internal BcfBitmap() { }
    private BcfBitmap(BcfPoint pt, DoubleVector3 dir, DoubleVector3 up, double fieldOfView)
    {
        CameraViewPoint = pt;
        CameraDirection = dir;
        CameraUpVector = up;
        FieldOfView = fieldOfView;
    }
    /// <summary>
    /// Keeps the full path for copying and only the file name for the entry. The format is JPG when
    /// the lower-cased extension contains the decoded marker, and PNG for any other extension.
    /// </summary>
    internal BcfBitmap(string fileSnapshot, BcfPoint pt, DoubleVector3 dir, DoubleVector3 up, double fieldOfView)
     : this(pt, dir, up, fieldOfView)
    {
        Filename = Path.GetFileName(fileSnapshot);
        mSnapshotFile = fileSnapshot;
        ImageFormat = Path.GetExtension(fileSnapshot).ToLower().Contains(StringTable.DecodeString(8665)) ? BitmapFormat.JPG : BitmapFormat.PNG;
    }
    /// <summary>
    /// Replaces the last extension of name with a suffix chosen by type. Example: in view1.bmp the
    /// last dot is at index 5, so the name becomes view1 plus the suffix. A name with no dot, or
    /// whose only dot is at index 0, keeps its text and just gains the suffix.
    /// </summary>
    internal BcfBitmap(System.Drawing.Bitmap image, string name, BitmapFormat type, BcfPoint pt, DoubleVector3 dir, DoubleVector3 up, double fieldOfView) : this(pt, dir, up, fieldOfView)
    {
        mSnapshotImage = image;
        Filename = name;
        int len = Filename.LastIndexOf('.');
        if (len > 0)
            Filename = Filename.Substring(0, len);
        Filename += type == BitmapFormat.PNG ? StringTable.DecodeString(8495) : StringTable.DecodeString(8490);
        ImageFormat = type;
    }
    /// <summary>
    /// Two element names are accepted for the format. Enum.TryParse ignores case, and on failure it
    /// sets ImageFormat to the enum's default value. Absent camera children keep their defaults,
    /// including a field of view of 45.
    /// </summary>
    internal static BcfBitmap Parse(XmlNode n)
    {
        BcfBitmap b = new BcfBitmap();
        foreach (XmlNode m in n.ChildNodes)
        {
            if (string.Compare(m.Name, StringTable.DecodeString(8505), true) == 0 || string.Compare(m.Name, StringTable.DecodeString(8448), true) == 0)
                Enum.TryParse<BitmapFormat>(m.InnerText, true, out b.ImageFormat);
            else if (string.Compare(m.Name, StringTable.DecodeString(8459), true) == 0)
                b.Filename = m.InnerText;
            else if (string.Compare(m.Name, StringTable.DecodeString(8478), true) == 0)
                b.CameraViewPoint = BcfPoint.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8551), true) == 0)
                b.CameraDirection = DoubleVector3.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8558), true) == 0)
                b.CameraUpVector = DoubleVector3.Parse(m);
            else if (string.Compare(m.Name, StringTable.DecodeString(8557), true) == 0)
                b.FieldOfView = double.Parse(m.InnerText, ggBasic.niDOT);
        }
        return b;
    }
    /// <summary>
    /// An existing snapshot file takes precedence and is copied as it is. Otherwise the in-memory
    /// bitmap is encoded as PNG or JPEG through a MemoryStream and written to a new entry. With
    /// neither source nothing is added, but ZipEntryName is still set.
    /// </summary>
    internal void WriteToArchive(ZipArchive archive, string folder)
    {
        ZipEntryName = folder + StringTable.DecodeString(8564) + Filename;
        if (!string.IsNullOrEmpty(mSnapshotFile) && File.Exists(mSnapshotFile))
        {
            archive.CreateEntryFromFile(mSnapshotFile, ZipEntryName, CompressionLevel.Optimal);
            return;
        }
        if (mSnapshotImage != null)
        {
            ZipArchiveEntry entry = archive.CreateEntry(ZipEntryName, CompressionLevel.Optimal);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                mSnapshotImage.Save(memoryStream, ImageFormat == BitmapFormat.PNG ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg);
                using (Stream stream = entry.Open())
                {
                    byte[] data = memoryStream.ToArray();
                    stream.Write(data, 0, data.Length);
                }
            }
        }
    }
    internal override XmlElement ToXml(XmlDocument xmlDoc, double bcfVersion)
    {
        XmlElement element = xmlDoc.CreateElement(ViewpointBitmapKeyword);
        XmlElement child;
        // Version 3 and later write the format name lower-cased under one element name. Older
        // versions write the enum name unchanged under another.
        if (bcfVersion >= 3)
        {
            child = xmlDoc.CreateElement(StringTable.DecodeString(8570));
            element.AppendChild(child);
            child.InnerText = ImageFormat.ToString().ToLower();
        }
        else
        {
            child = xmlDoc.CreateElement(StringTable.DecodeString(8573));
            element.AppendChild(child);
            child.InnerText = ImageFormat.ToString();
        }
        child = xmlDoc.CreateElement(StringTable.DecodeString(8516));
        element.AppendChild(child);
        child.InnerText = ZipEntryName;
        child = xmlDoc.CreateElement(StringTable.DecodeString(8530));
        element.AppendChild(child);
        CameraViewPoint.WriteXml(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8864));
        element.AppendChild(child);
        CameraDirection.AppendTo(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8875));
        element.AppendChild(child);
        CameraUpVector.AppendTo(xmlDoc, child);
        child = xmlDoc.CreateElement(StringTable.DecodeString(8878));
        element.AppendChild(child);
        child.InnerText = FieldOfView.ToString(ggBasic.niDOT);
        return element;
    }
}
