using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.IO;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
    /// <summary>
    /// Builds one topic from up to 21 inputs; title, timestamp and creator are required and the
    /// rest are copied only when supplied.
    /// </summary>
    public class ggCreateBCF_Topic : ggGuidCompBCF
    {
        public override Guid ComponentGuid { get { return new Guid("953d09bd-8382-4a33-b5ff-af4a28dbcae5"); } }
        protected override Bitmap Icon { get { return Properties.Resources.gg; } }
        public ggCreateBCF_Topic() : base(COMPONENT_PREFIX + "Create a BCF Topic", "BCFTopic", "Create a BCF Topic", SUBCATEGORY_BUILDINGCODECHECKING, SUBCATEGORY_PLANNING_RESPONSE)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Guid(), "Guid", "G", "Guid", GH_ParamAccess.item);
            pManager.AddTextParameter("ReferenceLink", "RL", "File.Proj link", GH_ParamAccess.item);
            // The listed statuses are only described here; whatever text arrives is stored without
            // checking.
            pManager.AddTextParameter("Status", "S", "Status must be one of Open, Active, In Progress, Reopened, Closed, Done, Solved", GH_ParamAccess.item);
            pManager.AddTextParameter("Labels", "L", "Informal grouping labels", GH_ParamAccess.list);
            pManager.AddTextParameter("Title", "T", "Topic Title", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item);
            pManager.AddTextParameter("TopicLabels", "T", "TopicLabels", GH_ParamAccess.list);
            // The default is evaluated once at registration, so an unconnected timestamp is the
            // time the component was created, not the time of each solve.
            pManager.AddTimeParameter("Timestamp", "T", "Creation Time stamp", GH_ParamAccess.item, DateTime.Now);
            pManager.AddTextParameter("Creator", "C", "Creator of topic", GH_ParamAccess.item);
            pManager.AddTimeParameter("Updated", "U", "Updated Time stamp", GH_ParamAccess.item);
            pManager.AddTextParameter("Updator", "U", "Account User that updated the topic", GH_ParamAccess.item);
            pManager.AddTimeParameter("Due", "D", "Time stamp for due date", GH_ParamAccess.item);
            pManager.AddTextParameter("Assignee", "A", "Assignee", GH_ParamAccess.item);
            pManager.AddTextParameter("Stage", "S", "Stage", GH_ParamAccess.item);
            pManager.AddTextParameter("TopicType", "T", "Topic Type, must be one selection from a provided list", GH_ParamAccess.item);
            pManager.AddGenericParameter("Comment", "C", "Optional initial comment", GH_ParamAccess.item);
            pManager.AddGenericParameter("Documents", "D", "Optional DocumentReferences related to the topic", GH_ParamAccess.list);
            pManager.AddGenericParameter("BIMSnippet", "B", "Optional schema file", GH_ParamAccess.list);
            pManager.AddGenericParameter("Viewpoints", "V", "Optional viewpoints", GH_ParamAccess.list);
            pManager.AddParameter(new Param_Guid(), "RelatedTopics", "R", "Optional related Topic", GH_ParamAccess.list);

            // Indices 4, 8 and 9 (title, timestamp, creator) stay required, matching the guard in
            // SolveInstance.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = true;
            pManager[6].Optional = pManager[7].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = true;
            pManager[13].Optional = pManager[14].Optional = pManager[15].Optional = pManager[16].Optional = pManager[17].Optional = true;
            pManager[18].Optional = pManager[19].Optional = pManager[20].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BCFTopic", "T", "BCFTopic", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            #region Inputs
            GH_Guid guid = null;
            Guid g = Guid.Empty;
            if (DA.GetData(0, ref guid))
                g = guid.Value;
            // A missing or empty Guid is replaced from getGuid, so each topic always gets a
            // non-empty identity.
            if (g == Guid.Empty)
                g = getGuid("");
            string title = "", creator = "", refLink = "", status = "", description = "", updater = "", assignee = "", stage = "", topicType = "";
            List<string> labels = new List<string>();
            GH_Time timestamp = null,  updated = null, due = null;
            int priority = 0;
            // When any of the three required values is missing, the output is simply not set and
            // no message is raised.
            if(DA.GetData(4, ref title) && DA.GetData(8, ref timestamp) && DA.GetData(9, ref creator))
            {
                BcfTopic topic = new BcfTopic(g, title, timestamp.Value, creator);
                if (DA.GetData(1, ref refLink))
                    topic.ReferenceLinks.Add(refLink);
                if (DA.GetData(2, ref status))
                    topic.TopicStatus = status;
                // The same list instance is reused for topic labels below; GetDataList clears it
                // first, so labels do not carry over.
                if (DA.GetDataList(3, labels))
                    topic.Labels.AddRange(labels);
                if (DA.GetData(5, ref description))
                    topic.Description = description;
                if (DA.GetData(6, ref priority))
                    topic.Priority = priority.ToString();
                if (DA.GetDataList(7, labels))
                    topic.Labels.AddRange(labels);
                if (DA.GetData(10, ref updated))
                    topic.ModifiedDate = updated.Value;
                if (DA.GetData(11, ref updater))
                    topic.ModifiedAuthor = updater;
                if (DA.GetData(12, ref due))
                    topic.DueDate = due.Value;
                if (DA.GetData(13, ref assignee))
                    topic.AssignedTo = assignee;
                if (DA.GetData(14, ref stage))
                    topic.Stage = stage;
                if (DA.GetData(15, ref topicType))
                    topic.TopicType = topicType;
                List<GH_BCFViewpoint> vpObjs = new List<GH_BCFViewpoint>();
                if(DA.GetDataList(19, vpObjs))
                {
                    bool bHasViewpoint = false;
                    foreach (GH_BCFViewpoint obj in vpObjs)
                    {
                        BcfViewpoint vp = obj.Value as BcfViewpoint;
                        // int.MaxValue marks a viewpoint with no assigned index; sorting is done
                        // only if at least one real index exists.
                        if(vp.Index!=int.MaxValue)
                            bHasViewpoint = true;
                        topic.Comments.Add(vp);
                        if(obj.snapshot!=null)
                        {
                            topic.Snapshots.Add(obj.snapshot);
                            // A snapshot without a file name gets one derived from the index
                            // padded to three digits, e.g. index 7 gives "007." plus the image
                            // suffix; a viewpoint without an index gives its guid instead.
                            if (string.IsNullOrEmpty(obj.snapshot.SnapshotName))
                                obj.snapshot.SnapshotName = (vp.Index == int.MaxValue ? vp.Guid.ToString("N") : vp.Index.ToString("000")) + "." + BCF_IMAGESUFFIX;
                            // The viewpoint's reference is set after the default so both always
                            // point to the same file name.
                            vp.SnapshotReference = obj.snapshot.SnapshotName;
                        }
                        if(obj.bimSnippet!=null)
                        {
                            if (string.IsNullOrEmpty(obj.bimSnippet.Reference))
                                obj.bimSnippet.Reference = (vp.Index == int.MaxValue ? vp.Guid.ToString("N") : vp.Index.ToString("000")) + "." + BCF_SNIPPETSUFFIX;
                            vp.BimSnippetReference = obj.bimSnippet.Reference;
                            vp.BimSnippet = obj.bimSnippet;
                        }
                    }
                    if(bHasViewpoint)
                        topic.Comments.Sort((a, b) => a.Index.CompareTo(b.Index));
                }
                #endregion
                #region Solution
                DA.SetData(0, new GH_BCFTopic(topic));
            }
            #endregion
        }
    }
    /// <summary>
    /// Hidden older form of the topic component, kept so existing definitions still load; it
    /// ignores comment, viewpoint and related-topic inputs.
    /// </summary>
    public class ggCreateBCF_Topic_OBSOLETE : ggGuidCompBCF
    {
        public override Guid ComponentGuid { get { return new Guid("7f914164-0c17-40b3-abc7-555c18274382"); } }
        protected override Bitmap Icon { get { return Properties.Resources.gg; } }
        public ggCreateBCF_Topic_OBSOLETE() : base(COMPONENT_PREFIX + "Create a BCF Topic", "BCFTopic-OBSOLETE", "Create a BCF Topic", SUBCATEGORY_BUILDINGCODECHECKING, SUBCATEGORY_PLANNING_RESPONSE)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Guid(), "Guid", "G", "Guid", GH_ParamAccess.item);
            pManager.AddTextParameter("ReferenceLink", "RL", "Reference Link", GH_ParamAccess.item);
            pManager.AddTextParameter("Status", "S", "Eg. 'Open' or 'Closed'", GH_ParamAccess.item);
            pManager.AddTextParameter("Labels", "L", "Informal grouping labels", GH_ParamAccess.list);
            pManager.AddTextParameter("Title", "T", "Topic Title", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item);
            pManager.AddTextParameter("TopicLabels", "T", "TopicLabels", GH_ParamAccess.list);
            pManager.AddTimeParameter("Timestamp", "T", "Creation Time stamp", GH_ParamAccess.item, DateTime.Now);
            pManager.AddTextParameter("AuthorID", "A", "ID of original author", GH_ParamAccess.item);
            pManager.AddTimeParameter("ModifiedDate", "M", "Modified Time stamp", GH_ParamAccess.item);
            pManager.AddTextParameter("ModifiedAuthor", "M", "Author of last modification", GH_ParamAccess.item);
            pManager.AddTimeParameter("DueDate", "D", "Time stamp for due date", GH_ParamAccess.item);
            pManager.AddTextParameter("AssignedTo", "A", "ID of assigned person", GH_ParamAccess.item);
            pManager.AddTextParameter("Stage", "S", "Stage", GH_ParamAccess.item);
            pManager.AddTextParameter("TopicType", "T", "Topic Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Comment", "C", "Optional initial comment", GH_ParamAccess.item);
            pManager.AddGenericParameter("Viewpoint", "V", "Optional viewpoint", GH_ParamAccess.list);
            pManager.AddParameter(new Param_Guid(), "RelatedTopics", "R", "Optional related Topic", GH_ParamAccess.list);

            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
            pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = pManager[14].Optional
                = pManager[15].Optional = pManager[16].Optional = pManager[17].Optional = pManager[18].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BCFTopic", "T", "BCFTopic", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            #region Inputs
            GH_Guid guid = null;
            Guid g = Guid.Empty;
            if (DA.GetData(0, ref guid))
                g = guid.Value;
            if (g == Guid.Empty)
                g = getGuid("");
            string title = "", authID = "", refLink = "", status = "", description = "", modifiedAuth = "", assignedTo = "", stage = "", topicType = "";
            List<string> labels = new List<string>();
            GH_Time timestamp = null, modified = null, due = null;
            int priority = 0;
            // Returns early instead of nesting, but the outcome matches the current component: no
            // output without title, timestamp and author.
            if (!DA.GetData(4, ref title) || !DA.GetData(8, ref timestamp) || !DA.GetData(9, ref authID))
                return;
            BcfTopic topic = new BcfTopic(g, title, timestamp.Value, authID);
            if (DA.GetData(1, ref refLink))
                topic.ReferenceLinks.Add(refLink);
            if (DA.GetData(2, ref status))
                topic.TopicStatus = status;
            if (DA.GetDataList(3, labels))
                topic.Labels.AddRange(labels);
            if (DA.GetData(5, ref description))
                topic.Description = description;
            if (DA.GetData(6, ref priority))
                topic.Priority = priority.ToString();
            if (DA.GetDataList(7, labels))
                topic.Labels.AddRange(labels);
            // The older Modified inputs map onto the topic's Updated and Updater fields.
            if (DA.GetData(10, ref modified))
                topic.ModifiedDate = modified.Value;
            if (DA.GetData(11, ref modifiedAuth))
                topic.ModifiedAuthor = modifiedAuth;
            if (DA.GetData(12, ref due))
                topic.DueDate = due.Value;
            if (DA.GetData(13, ref assignedTo))
                topic.AssignedTo = assignedTo;
            if (DA.GetData(14, ref stage))
                topic.Stage = stage;
            if (DA.GetData(15, ref topicType))
                topic.TopicType = topicType;
            #endregion
            #region Solution
            DA.SetData(0, new GH_BCFTopic(topic));
        }
            #endregion
    }
}
