/*
 * Holds a BCF visualization (components, cameras, markup lines, clipping planes and bitmaps) and a
 * referenced-text entity, each mapped to and from XML. BcfVisualizationInfo.Parse reads a whole
 * XmlDocument. ToXml writes a root element straight into a given document, and WriteXml streams
 * that to an XmlWriter. ApplyTransform moves cameras, lines and planes by a Rhino transform, and
 * ApplyToActiveView pushes the orthogonal camera into Rhino's active viewport. BcfProjectExtension
 * pairs an optional Comment reference with a text element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using ZenviNia.BCF;

namespace ZenviNia.BCF;

internal class BcfVisualizationInfo : BcfEntity
{
    #region Variables
    internal BcfComponents Components;
    internal BcfPerspectiveCamera PerspectiveCamera;
    internal OrthogonalCamera OrthogonalCamera;
    /// <summary>
    /// Starts as a random Guid unless the id constructor or a Guid attribute read by Parse replaces
    /// it.
    /// </summary>
    internal System.Guid Guid = System.Guid.NewGuid();
    internal string FileName = "";
    internal List<BcfLine> Lines = new List<BcfLine>();
    internal List<ViewPoint> ClippingPlanes = new List<ViewPoint>();
    internal List<BcfBitmap> Bitmaps = new List<BcfBitmap>();
    #endregion
    #region Constructors
    internal BcfVisualizationInfo()
    { }
    internal BcfVisualizationInfo(System.Guid id)
    {
        Guid = id;
        // FileName is a fixed prefix plus the Guid in a table-defined format, lowercased.
        FileName = StringTable.DecodeString(55008) + Guid.ToString(StringTable.DecodeString(55027)).ToLower();
    }
    #endregion
    /// <summary>
    /// Vectors are turned into points offset from the view point, and all points are transformed
    /// and subtracted again, so translation moves positions but not vectors. Translating by
    /// (10,0,0) moves view point (0,0,0) to (10,0,0), while direction (1,0,0) stays (1,0,0); a
    /// uniform scale of 2 doubles vector lengths. Returns true in every case.
    /// </summary>
    internal bool ApplyTransform(Rhino.Geometry.Transform xform)
    {
        if (PerspectiveCamera != null)
        {
            BcfPerspectiveCamera perspective = PerspectiveCamera;
            Rhino.Geometry.Point3d viewPoint = perspective.CameraViewPoint.ToPoint3d();
            Rhino.Geometry.Point3d directionPoint = viewPoint + perspective.CameraDirection.ToVector3d();
            Rhino.Geometry.Point3d upPoint = viewPoint + perspective.CameraUpVector.ToVector3d();
            viewPoint.Transform(xform);
            directionPoint.Transform(xform);
            upPoint.Transform(xform);
            Rhino.Geometry.Vector3d direction = directionPoint - viewPoint;
            Rhino.Geometry.Vector3d up = upPoint - viewPoint;
            perspective.CameraViewPoint = new BcfPoint(viewPoint.X, viewPoint.Y, viewPoint.Z);
            perspective.CameraDirection = new DoubleVector3(direction.X, direction.Y, direction.Z);
            perspective.CameraUpVector = new DoubleVector3(up.X, up.Y, up.Z);
        }
        if (OrthogonalCamera != null)
        {
            OrthogonalCamera orthogonal = OrthogonalCamera;
            Rhino.Geometry.Point3d viewPoint = orthogonal.CameraViewPoint.ToPoint3d();
            Rhino.Geometry.Point3d directionPoint = viewPoint + orthogonal.CameraDirection.ToVector3d();
            Rhino.Geometry.Point3d upPoint = viewPoint + orthogonal.CameraUpVector.ToVector3d();
            viewPoint.Transform(xform);
            directionPoint.Transform(xform);
            upPoint.Transform(xform);
            Rhino.Geometry.Vector3d direction = directionPoint - viewPoint;
            Rhino.Geometry.Vector3d up = upPoint - viewPoint;
            orthogonal.CameraViewPoint = new BcfPoint(viewPoint.X, viewPoint.Y, viewPoint.Z);
            orthogonal.CameraDirection = new DoubleVector3(direction.X, direction.Y, direction.Z);
            orthogonal.CameraUpVector = new DoubleVector3(up.X, up.Y, up.Z);
        }
        foreach (BcfLine line in Lines)
        {
            // BcfPoint is a struct, so each moved end is assigned back as a new value; BcfLine is
            // a class, so the list sees the change.
            Rhino.Geometry.Point3d point = line.StartPoint.ToPoint3d();
            point.Transform(xform);
            line.StartPoint = new BcfPoint(point.X, point.Y, point.Z);
            point = line.EndPoint.ToPoint3d();
            point.Transform(xform);
            line.EndPoint = new BcfPoint(point.X, point.Y, point.Z);
        }
        foreach (ViewPoint plane in ClippingPlanes)
        {
            // Clipping planes use the same point-offset method, so the position and direction stay
            // consistent.
            Rhino.Geometry.Point3d location = plane.Position.ToPoint3d();
            Rhino.Geometry.Point3d directionPoint = location + plane.Direction.ToVector3d();
            location.Transform(xform);
            directionPoint.Transform(xform);
            Rhino.Geometry.Vector3d direction = directionPoint - location;
            plane.Position = new BcfPoint(location.X, location.Y, location.Z);
            plane.Direction = new DoubleVector3(direction.X, direction.Y, direction.Z);
        }
        return true;
    }

    /// <summary>
    /// Reads only the document element's direct children. Bitmaps are accepted both inside a
    /// container and as single elements under the root, and both go into Bitmaps.
    /// </summary>
    internal static BcfVisualizationInfo Parse(XmlDocument doc)
    {
        BcfVisualizationInfo info = new BcfVisualizationInfo();
        XmlElement root = doc.DocumentElement;
        foreach (XmlNode n in root.ChildNodes)
        {
            if (string.Compare(n.Name, StringTable.DecodeString(55038), true) == 0)
                info.Components = BcfComponents.Parse(n);
            else if (string.Compare(n.Name, StringTable.DecodeString(54981), true) == 0)
                info.PerspectiveCamera = BcfPerspectiveCamera.Parse(n);
            else if (string.Compare(n.Name, StringTable.DecodeString(55002), true) == 0)
                info.OrthogonalCamera = OrthogonalCamera.Parse(n);
            else if (string.Compare(n.Name, StringTable.DecodeString(54833), true) == 0)
            {
                foreach (XmlNode child in n.ChildNodes)
                    info.Lines.Add(BcfLine.Parse(child));
            }
            else if (string.Compare(n.Name, StringTable.DecodeString(54843), true) == 0)
            {
                foreach (XmlNode child in n.ChildNodes)
                    info.ClippingPlanes.Add(ViewPoint.Parse(child));
            }
            else if (string.Compare(n.Name, StringTable.DecodeString(54802), true) == 0)
            {
                foreach (XmlNode child in n.ChildNodes)
                    info.Bitmaps.Add(BcfBitmap.Parse(child));
            }
            else if (string.Compare(n.Name, StringTable.DecodeString(55186), true) == 0)
                info.Bitmaps.Add(BcfBitmap.Parse(n));
        }
        // Without this attribute the random Guid from the field initializer stays.
        XmlAttribute attGuid = root.Attributes[StringTable.DecodeString(55189)];
        if (attGuid != null)
            System.Guid.TryParse(attGuid.Value, out info.Guid);
        return info;
    }

    /// <summary>
    /// Appends the root directly to doc, so doc must not already have a document element; WriteXml
    /// meets this by using a new document.
    /// </summary>
    internal override XmlElement ToXml(XmlDocument doc, double schemaVersion)
    {
        XmlElement root = doc.CreateElement(StringTable.DecodeString(55046));
        doc.AppendChild(root);
        root.SetAttribute(StringTable.DecodeString(53381), Guid.ToString());
        if (Components != null)
            root.AppendChild(Components.ToXml(doc, schemaVersion));
        if (PerspectiveCamera != null)
            root.AppendChild(PerspectiveCamera.ToXml(doc, schemaVersion));
        if (OrthogonalCamera != null)
            root.AppendChild(OrthogonalCamera.ToXml(doc, schemaVersion));
        if (Lines.Count > 0)
        {
            XmlElement linesNode = doc.CreateElement(StringTable.DecodeString(53401));
            root.AppendChild(linesNode);
            foreach (BcfLine line in Lines)
                linesNode.AppendChild(line.ToXml(doc, schemaVersion));
        }
        if (ClippingPlanes.Count > 0)
        {
            XmlElement planesNode = doc.CreateElement(StringTable.DecodeString(53449));
            root.AppendChild(planesNode);
            foreach (ViewPoint plane in ClippingPlanes)
                planesNode.AppendChild(plane.ToXml(doc, schemaVersion));
        }
        if (Bitmaps.Count > 0)
        {
            // Below schema 3 each bitmap is a direct child of the root; from 3 on they share one
            // container, matching the two forms Parse reads.
            if (schemaVersion < 3)
            {
                foreach (BcfBitmap bitmap in Bitmaps)
                    root.AppendChild(bitmap.ToXml(doc, schemaVersion));
            }
            else
            {
                XmlElement bitmapsNode = doc.CreateElement(StringTable.DecodeString(53283));
                root.AppendChild(bitmapsNode);
                foreach (BcfBitmap bitmap in Bitmaps)
                    bitmapsNode.AppendChild(bitmap.ToXml(doc, schemaVersion));
            }
        }
        // Creates a namespaced attribute from a prefix, local name and namespace URI, with its
        // value from the string table.
        XmlAttribute attr = doc.CreateAttribute(StringTable.DecodeString(53291), StringTable.DecodeString(53295), StringTable.DecodeString(55264));
        attr.InnerText = StringTable.DecodeString(53359);
        root.SetAttributeNode(attr);
        return root;
    }

    internal void WriteXml(XmlWriter writer, double schemaVersion)
    {
        XmlDocument doc = new XmlDocument();
        ToXml(doc, schemaVersion);
        doc.WriteTo(writer);
    }

    /// <summary>
    /// Only the orthogonal camera is applied, to the active viewport of Rhino's active document; a
    /// perspective-only visualization leaves the view unchanged.
    /// </summary>
    internal void ApplyToActiveView(Rhino.RhinoDoc doc)
    {
        if (OrthogonalCamera != null)
            OrthogonalCamera.ApplyToViewport(Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport);
    }
}

internal class BcfProjectExtension : BcfEntity
{
    internal Comment Reference;
    internal string Text;
    public override string getKW { get { return ReferencedTextKeyword; } }
    internal BcfProjectExtension()
    { }
    internal BcfProjectExtension(string text)
    {
        Text = text;
    }

    /// <summary>
    /// Keeps the last reference and text children found; if there is no text element, Text stays
    /// null.
    /// </summary>
    internal static BcfProjectExtension Parse(XmlNode node)
    {
        BcfProjectExtension referencedText = new BcfProjectExtension();
        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            XmlNode n = node.ChildNodes[i];
            if (string.Compare(n.Name, StringTable.DecodeString(10939), true) == 0)
                referencedText.Reference = Comment.Parse(n);
            else if (string.Compare(n.Name, StringTable.DecodeString(10883), true) == 0)
                referencedText.Text = n.InnerText;
        }
        return referencedText;
    }

    /// <summary>
    /// The reference element is written only when set, and the text element is always written after
    /// it.
    /// </summary>
    internal override XmlElement ToXml(XmlDocument doc, double schemaVersion)
    {
        XmlElement element = doc.CreateElement(ReferencedTextKeyword);
        if (Reference != null)
            element.AppendChild(Reference.ToXml(doc, schemaVersion));
        XmlElement textNode = doc.CreateElement(StringTable.DecodeString(10986));
        textNode.InnerText = Text;
        element.AppendChild(textNode);
        return element;
    }

    internal static string ReferencedTextKeyword = StringTable.DecodeString(10944);
}
