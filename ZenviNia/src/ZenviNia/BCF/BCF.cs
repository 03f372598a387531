/*
 * Places a Rhino view's camera from a BCF visualization and captures it as an image, and reads and
 * writes BCF topic records as XML. DefineSnapshot pairs a BcfVisualizationInfo with a view name.
 * FindOrCreateView finds that view, optionally adds a copy, and sets its camera. CaptureImage then
 * redraws the view and wraps the bitmap in a SnapShot. BcfEntity is the shared base that gives
 * each entity a keyword, a validity flag, linked Rhino object ids and an abstract ToXml that takes
 * a schema version. BcfTopic fills its fields from an XML node in Parse and writes them back in
 * ToXml.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Xml;
using System.Xml.Schema;
using System.ServiceModel.Syndication;
using System.Linq;

using ZenviNia.Ifc;
using ZenviNia.BCF;
namespace ZenviNia.BCF
{
    #region DefinedSnapshot
    /// <summary>
    /// Settings for one snapshot; nothing is captured unless a view named ViewName exists in the
    /// document.
    /// </summary>
    public class DefineSnapshot
    {
        #region Variables
        internal BcfVisualizationInfo Visualization;
        /// <summary>
        /// With CreateNewView true (the default) a fresh view is added; with false, the found
        /// view's own camera is overwritten.
        /// </summary>
        internal bool CreateNewView = true, Delete = false;
        /// <summary>
        /// ViewName picks the source view; SnapshotName names both the added view and the SnapShot,
        /// and a fixed fallback view name is used when it is empty.
        /// </summary>
        internal string ViewName = "", SnapshotName = "";
        #endregion
        #region Constructor
        /// <summary>
        /// SnapshotName stays empty until it is set.
        /// </summary>
        internal DefineSnapshot(BcfVisualizationInfo parent, string title)
        {
            Visualization = parent;
            ViewName = title;
        }
        #endregion
        /// <summary>
        /// Returns null when no view has that name or the visualization has neither camera; the
        /// perspective camera wins when both exist. Target is the BCF view point scaled by
        /// GGRhino.mScaleToCAD, and the camera sits at target plus the scaled direction: view point
        /// (1,2,3), direction (0,0,-1) and scale 1000 give target (1000,2000,3000) and camera
        /// (1000,2000,2000).
        /// </summary>
        internal Rhino.Display.RhinoView FindOrCreateView(Rhino.RhinoDoc doc)
        {
            Rhino.Display.RhinoView activeView = doc.Views.Find(ViewName, false);
            if (activeView == null)
                return null;
            if (Visualization.PerspectiveCamera != null)
            {
                // An added view copies the source's screen rectangle and display mode, so the
                // snapshot matches the source window.
                Rhino.Display.RhinoView cloneView = CreateNewView ? doc.Views.Add(string.IsNullOrEmpty(SnapshotName) ? "BCF Snapshot" : SnapshotName, Rhino.Display.DefinedViewportProjection.Perspective, activeView.ScreenRectangle, true) : activeView;
                cloneView.MainViewport.DisplayMode = activeView.MainViewport.DisplayMode;

                // The switch keeps the current 35 mm lens length; only location, target and up
                // come from the BCF camera.
                cloneView.MainViewport.ChangeToPerspectiveProjection(true, cloneView.MainViewport.Camera35mmLensLength);
                Rhino.Geometry.Point3d pTarget = Visualization.PerspectiveCamera.CameraViewPoint.ToPoint3d() * ZenviNia.SolviFen.GGRhino.mScaleToCAD, pCamera = pTarget + Visualization.PerspectiveCamera.CameraDirection.ToVector3d() * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                cloneView.MainViewport.SetCameraLocations(pCamera, pTarget);
                Rhino.Geometry.Vector3d Up = Visualization.PerspectiveCamera.CameraUpVector.ToVector3d();
                // An invalid up vector is skipped, so the viewport keeps its current up direction.
                if (Up.IsValid)
                    cloneView.MainViewport.CameraUp = Up;

                return cloneView;
            }
            else
            {
                if (Visualization.OrthogonalCamera == null)
                    return null;
                // The view is created with a perspective projection and switched to parallel just
                // below.
                Rhino.Display.RhinoView cloneView = CreateNewView ? doc.Views.Add(string.IsNullOrEmpty(SnapshotName) ? "BCF Snapshot" : SnapshotName, Rhino.Display.DefinedViewportProjection.Perspective, activeView.ScreenRectangle, true) : activeView;
                cloneView.MainViewport.DisplayMode = activeView.MainViewport.DisplayMode;

                cloneView.MainViewport.ChangeToParallelProjection(true);
                Rhino.Geometry.Point3d pTarget = Visualization.OrthogonalCamera.CameraViewPoint.ToPoint3d() * ZenviNia.SolviFen.GGRhino.mScaleToCAD, pCamera = pTarget + Visualization.OrthogonalCamera.CameraDirection.ToVector3d() * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                cloneView.MainViewport.SetCameraLocations(pCamera, pTarget);
                Rhino.Geometry.Vector3d Up = Visualization.OrthogonalCamera.CameraUpVector.ToVector3d();
                if (Up.IsValid)
                    cloneView.MainViewport.CameraUp = Up;
                return cloneView;
            }
        }

        /// <summary>
        /// Redraw must come before the capture so the bitmap shows the camera just set; returns
        /// null if no view was found or no bitmap was produced.
        /// </summary>
        internal SnapShot CaptureImage(Rhino.RhinoDoc doc)
        {
            Rhino.Display.RhinoView view = FindOrCreateView(doc);
            if (view == null)
                return null;
            view.Redraw();
            System.Drawing.Bitmap snapshot = view.CaptureToBitmap(true, true, true);

            if (snapshot != null)
            {
                SnapShot viewpoint = new SnapShot(snapshot) { Name = SnapshotName };
                return viewpoint;
            }
            return null;
        }
    }
    #endregion
    /// <summary>
    /// Subclasses override getKW to give their XML element keyword, which ToString also returns.
    /// </summary>
    public abstract class BcfEntity
    {
        internal static string EmptyValue = "";
        protected bool mValid = true;
        public virtual bool Valid { get { return mValid; } set { mValid = value; } }
        /// <summary>
        /// Linked Rhino object ids; CountSelected selects them in the active document.
        /// </summary>
        internal List<Guid> ObjectIds = new List<Guid>();
        public virtual string getKW { get { return ""; } }
        public override string ToString()
        {
            return getKW;
        }
        internal abstract XmlElement ToXml(XmlDocument doc, double schemaVersion);
        /// <summary>
        /// Works on Rhino's active document and changes its selection as a side effect; only ids
        /// whose Select call returns true are counted.
        /// </summary>
        internal virtual int CountSelected()
        {
            int count = 0;
            foreach (Guid id in ObjectIds)
            {
                if (Rhino.RhinoDoc.ActiveDoc.Objects.Select(id))
                    count++;
            }
            return count;
        }
        /// <summary>
        /// Returns a document that holds only a 1.0, UTF-8, standalone "no" declaration, ready for
        /// a root element.
        /// </summary>
        protected XmlDocument XmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", "no");
            doc.AppendChild(xmldecl);
            return doc;
        }
    }

/// <summary>
/// Index uses int.MinValue, and the modified and due dates use DateTime.MinValue, to mean "not
/// set", so ToXml leaves them out.
/// </summary>
internal class BcfTopic : BcfEntity
{
    internal ReferenceLink Snippet;
    internal BcfMarkUp RelatedTopic;
    public override string getKW { get { return TopicKeyword; } }
    internal List<DefineSnapshot> Snapshots = new List<DefineSnapshot>();
    internal System.Guid Guid = System.Guid.Empty;
    internal string TopicType = "", TopicStatus = "", Priority = "";
    internal int Index = int.MinValue;
    internal string Title = "", CreationAuthor = "", AssignedTo = "", ModifiedAuthor = "", Description = "", Stage = "";
    internal List<string> Labels = new List<string>(), ReferenceLinks = new List<string>();
    internal bool IsEnabled = true;
    /// <summary>
    /// Defaults to the local time at construction; ToXml converts it to UTC.
    /// </summary>
    internal DateTime CreationDate = DateTime.Now;
    internal DateTime ModifiedDate = DateTime.MinValue;
    internal DateTime DueDate = DateTime.MinValue;
    internal List<Snippet> Viewpoints = new List<Snippet>();
    internal List<BcfComment> DocumentReferences = new List<BcfComment>();
    internal List<BcfViewpoint> Comments = new List<BcfViewpoint>();
    internal List<System.Guid> RelatedTopics = new List<System.Guid>();
    internal List<SnapShot> SnapshotImages = new List<SnapShot>();
    internal BcfTopic()
    { }
    /// <summary>
    /// The creator argument is stored in Title and author in CreationAuthor.
    /// </summary>
    internal BcfTopic(System.Guid id, string creator, DateTime date, string author)
    {
        Guid = id;
        Title = creator;
        CreationDate = date;
        CreationAuthor = author;
    }
    /// <summary>
    /// Child names are compared case-insensitively and unknown children are ignored. Single-value
    /// fields take the last match, while list fields collect every match. Guid.Parse, int.Parse and
    /// DateTime.Parse throw on malformed text.
    /// </summary>
    internal void Parse(XmlNode n)
    {
        if (n.Attributes["Guid"] != null)
            Guid = System.Guid.Parse(n.Attributes["Guid"].Value);
        if (n.Attributes["Label"] != null)
            TopicType = n.Attributes["Label"].Value;
        if (n.Attributes["Index"] != null)
            TopicStatus = n.Attributes["Index"].Value.Replace("\\", "");

        foreach (XmlNode NodeL2 in n.ChildNodes)
        {
            if (string.Compare(NodeL2.Name, StringTable.DecodeString(9126), true) == 0)
                ReferenceLinks.Add(NodeL2.InnerText);
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9146), true) == 0)
                Title = NodeL2.InnerText;
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9148), true) == 0)
                Priority = NodeL2.InnerText;
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9093), true) == 0)
                Index = int.Parse(NodeL2.InnerText);
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9103), true) == 0)
                Labels.Add(NodeL2.InnerText);
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9119), true) == 0)
                CreationDate = System.DateTime.Parse(NodeL2.InnerText);
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9192), true) == 0)
                CreationAuthor = NodeL2.InnerText;
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9211), true) == 0)
                ModifiedDate = System.DateTime.Parse(NodeL2.InnerText);
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9165), true) == 0)
                AssignedTo = NodeL2.InnerText;
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9180), true) == 0)
                DueDate = System.DateTime.Parse(NodeL2.InnerText);
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(8996), true) == 0)
                ModifiedAuthor = NodeL2.InnerText;
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9016), true) == 0)
                Description = NodeL2.InnerText;
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(8962), true) == 0)
                Stage = NodeL2.InnerText;
            else if (string.Compare(NodeL2.Name, ReferenceLink.ReferenceLinkElementName, true) == 0)
                Snippet = ReferenceLink.Parse(NodeL2);
            else if (string.Compare(NodeL2.Name, ZenviNia.BCF.Snippet.SnippetElementName, true) == 0)
                Viewpoints.Add(ZenviNia.BCF.Snippet.Parse(NodeL2));
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(8983), true) == 0)
            {
                // A related topic is kept only if its Guid attribute exists and parses; otherwise
                // it is dropped without error.
                XmlAttribute attID = NodeL2.Attributes["Guid"];
                if (attID != null)
                {
                    System.Guid gu = System.Guid.Empty;
                    if (System.Guid.TryParse(attID.Value, out gu))
                        RelatedTopics.Add(gu);
                }
            }
            else if (string.Compare(NodeL2.Name, StringTable.DecodeString(9056), true) == 0)
            {
                BcfViewpoint c = new BcfViewpoint();
                c.Parse(NodeL2);
                Comments.Add(c);
            }
            else if (string.Compare(NodeL2.Name, BcfComment.TopicInfoElementName, true) == 0)
                DocumentReferences.Add(BcfComment.Parse(NodeL2));
        }
    }
    /// <summary>
    /// Children are written in a fixed order: links, title, optional priority and index, labels,
    /// creation date and author, optional dates, assignee, modifier, description, stage, snippet,
    /// viewpoints, related topics, then the version-gated containers. The element is returned, not
    /// attached to doc.
    /// </summary>
    internal override XmlElement ToXml(XmlDocument doc, double schemaVersion)
    {
        XmlElement topicNode = doc.CreateElement(TopicKeyword);
        topicNode.SetAttribute(StringTable.DecodeString(56331), Guid.ToString(StringTable.DecodeString(56332)));
        // An empty TopicType is omitted below schema 3, but from 3 on a fixed default is written;
        // TopicStatus follows the same rule.
        if (!string.IsNullOrEmpty(TopicType))
            topicNode.SetAttribute(StringTable.DecodeString(56338), TopicType);
        else if (schemaVersion >= 3)
            topicNode.SetAttribute(StringTable.DecodeString(56338), StringTable.DecodeString(56344));
        if (!string.IsNullOrEmpty(TopicStatus))
            topicNode.SetAttribute(StringTable.DecodeString(56425), TopicStatus);
        else if (schemaVersion >= 3)
            topicNode.SetAttribute(StringTable.DecodeString(56425), StringTable.DecodeString(56437));
        foreach (string link in ReferenceLinks)
        {
            XmlElement elem = doc.CreateElement(StringTable.DecodeString(56392));
            elem.InnerText = link;
            topicNode.AppendChild(elem);
        }
        // Title, creation date and creation author are written in every case, even when empty.
        XmlElement elem2 = doc.CreateElement(StringTable.DecodeString(56410));
        elem2.InnerText = Title;
        topicNode.AppendChild(elem2);
        if (!string.IsNullOrEmpty(Priority))
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56412));
            elem2.InnerText = Priority;
            topicNode.AppendChild(elem2);
        }
        // Only the int.MinValue sentinel is skipped, so zero and negative indexes are written.
        if (Index > int.MinValue)
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56741));
            elem2.InnerText = Index.ToString();
            topicNode.AppendChild(elem2);
        }
        foreach (string label in Labels)
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56751));
            elem2.InnerText = label;
            topicNode.AppendChild(elem2);
        }
        elem2 = doc.CreateElement(StringTable.DecodeString(56758));
        // ToUniversalTime treats a Kind of Unspecified as local before the Z is appended.
        elem2.InnerText = ZenviNia.Ifc.IfcDateTime.FormatSTEP(CreationDate.ToUniversalTime()) + "Z";
        topicNode.AppendChild(elem2);
        elem2 = doc.CreateElement(StringTable.DecodeString(56705));
        elem2.InnerText = CreationAuthor;
        topicNode.AppendChild(elem2);
        if (ModifiedDate > System.DateTime.MinValue)
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56720));
            elem2.InnerText = ZenviNia.Ifc.IfcDateTime.FormatSTEP(ModifiedDate.ToUniversalTime()) + "Z";
            topicNode.AppendChild(elem2);
        }
        if (!string.IsNullOrEmpty(AssignedTo))
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56733));
            elem2.InnerText = AssignedTo;
            topicNode.AppendChild(elem2);
        }
        if (DueDate > System.DateTime.MinValue)
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56831));
            // Unlike the other two dates, the due date is formatted as stored, with no UTC
            // conversion and no Z.
            elem2.InnerText = ZenviNia.Ifc.IfcDateTime.FormatSTEP(DueDate);
            topicNode.AppendChild(elem2);
        }
        if (!string.IsNullOrEmpty(ModifiedAuthor))
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56775));
            elem2.InnerText = ModifiedAuthor;
            topicNode.AppendChild(elem2);
        }
        if (!string.IsNullOrEmpty(Description))
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56786));
            elem2.InnerText = Description;
            topicNode.AppendChild(elem2);
        }
        if (!string.IsNullOrEmpty(Stage))
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56788));
            elem2.InnerText = Stage;
            topicNode.AppendChild(elem2);
        }
        if (Snippet != null)
            topicNode.AppendChild(Snippet.ToXml(doc, schemaVersion));
        foreach (Snippet snippet in Viewpoints)
            topicNode.AppendChild(snippet.ToXml(doc, schemaVersion));
        foreach (System.Guid id in RelatedTopics)
        {
            elem2 = doc.CreateElement(StringTable.DecodeString(56627));
            elem2.SetAttribute(StringTable.DecodeString(56331), id.ToString(StringTable.DecodeString(56332)));
            topicNode.AppendChild(elem2);
        }
        // At 2.1 both containers are skipped even when filled; at 3.0 each non-empty list is
        // wrapped in its own container element.
        if (schemaVersion > 2.1)
        {
            if (DocumentReferences.Count > 0)
            {
                elem2 = doc.CreateElement(StringTable.DecodeString(56658));
                topicNode.AppendChild(elem2);
                foreach (BcfComment info in DocumentReferences)
                    elem2.AppendChild(info.ToXml(doc, schemaVersion));
            }
            if (Comments.Count > 0)
            {
                elem2 = doc.CreateElement(StringTable.DecodeString(56667));
                topicNode.AppendChild(elem2);
                foreach (BcfViewpoint comment in Comments)
                    elem2.AppendChild(comment.ToXml(doc, schemaVersion));
            }
        }
        return topicNode;
    }

    internal static string TopicKeyword = StringTable.DecodeString(54725);
}
}
