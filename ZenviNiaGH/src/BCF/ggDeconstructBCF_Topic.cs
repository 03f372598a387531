/*
 * Grasshopper component that takes one BCF topic wrapper and writes its fields to a fixed set of
 * outputs by index. Text and number fields go out directly, and dates are wrapped as GH_Time.
 * Nested BCF objects are wrapped again in goo types so that the other deconstruct components can
 * open them. The indices used in SolveInstance must stay in step with the registration order in
 * RegisterOutputParams.
 */
using System;
using System.Drawing;
using System.Linq;
using ZenviNia.BCF;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Eto.Forms;
using Newtonsoft.Json;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using IFC = ZenviNia.Ifc;

namespace ZenviNia.GH.BCF
{
    public class ggDeconstructBCF_Topic : ggGuidCompBCF
    {
        public override Guid ComponentGuid => new Guid("FF6828F2-5FFF-40FA-809F-ACDB56A0E7D8");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BCFBIM;

        public ggDeconstructBCF_Topic()
          : base("BCF.Topic", "Topic", "Deconstruct a BCF topic.", GH.ggGHPanel.category, GH.ggGHPanel.subCategoryIO)
        { }
        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF topic", "Entity", "BCF topic", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registration order defines output indices 0 to 20, which SolveInstance addresses by
        /// number. Inserting or removing a parameter here shifts every later index.
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "Type", "Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Status", "Status", "Status", GH_ParamAccess.item);
            pManager.AddTextParameter("Tags", "Tags", "Tags", GH_ParamAccess.list);
            pManager.AddTextParameter("Title", "Title", "Title", GH_ParamAccess.item);   
            pManager.AddTextParameter("Priority", "Priority", "Priority", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Index", "Index", "Index", GH_ParamAccess.item);  
            pManager.AddTextParameter("Labels", "Labels", "Labels", GH_ParamAccess.list);
            pManager.AddTimeParameter("Creation Date", "Creation Date", "Creation Date", GH_ParamAccess.item);
            pManager.AddTextParameter("Creation Author", "Creation Author", "Creation Author", GH_ParamAccess.item);
            pManager.AddTimeParameter("Modified Date", "Modified Date", "Modified Date", GH_ParamAccess.item);             
            pManager.AddTextParameter("Modified Author", "Modified Author", "Modified Author", GH_ParamAccess.item);       
            pManager.AddTimeParameter("Due Date", "Due Date", "Due Date", GH_ParamAccess.item);                       
            pManager.AddTextParameter("Assignee", "Assignee", "Assignee", GH_ParamAccess.item);              
            pManager.AddTextParameter("Stage", "Stage", "Stage", GH_ParamAccess.item);                 
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);    
            pManager.AddGenericParameter("BCF Components", "Components", "Components", GH_ParamAccess.item);                 
            pManager.AddGenericParameter("BCF Document References", "Docs", "Document References", GH_ParamAccess.list); 
            pManager.AddGenericParameter("BCF Comments", "Comments", "Comments", GH_ParamAccess.list);
            pManager.AddGenericParameter("BCF Viewpoints", "Viewpoints", "Viewpoints", GH_ParamAccess.list);
            pManager.AddTextParameter("Related element IFC Guids", "Entities", "Related element IFC Guids", GH_ParamAccess.list);  
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_BCFTopic ghTopic = null;
            // Returns with every output empty when no topic arrives.
            if (!DA.GetData(0, ref ghTopic))
                return;
            BcfTopic topic = ghTopic.Value as BcfTopic;    
            DA.SetData(0, topic.Guid.ToString());
            DA.SetData(1, topic.TopicType);
            DA.SetData(2, topic.TopicStatus);
            // topic.Labels feeds both the Tags output (3) and the Labels output (7).
            DA.SetDataList(3, topic.Labels);
            DA.SetData(4, topic.Title);
            DA.SetData(5, topic.Priority);
            DA.SetData(6, topic.Index);
            DA.SetDataList(7, topic.Labels);
            DA.SetData(8, new Grasshopper.Kernel.Types.GH_Time(topic.CreationDate));
            DA.SetData(9, topic.CreationAuthor);
            // A date equal to DateTime.MinValue counts as unset and leaves its output empty; the
            // same test guards the due date below.
            if(topic.ModifiedDate > DateTime.MinValue)
                DA.SetData(10, new Grasshopper.Kernel.Types.GH_Time(topic.ModifiedDate));
            DA.SetData(11, topic.ModifiedAuthor);
            if(topic.DueDate > DateTime.MinValue)
                DA.SetData(12, new Grasshopper.Kernel.Types.GH_Time(topic.DueDate));
            DA.SetData(13, topic.AssignedTo);
            DA.SetData(14, topic.Stage);
            DA.SetData(15, topic.Description);
            // Document references are BcfComment objects, so each goes out wrapped as a
            // GH_BCFComment; an empty collection leaves the output unset.
            if (topic.DocumentReferences.Count > 0)
                DA.SetDataList(18, topic.DocumentReferences.Select<BcfComment, GH_BCFComment>(x => new GH_BCFComment(x)));
            // Each entry of topic.Comments is wrapped as a GH_BCFViewpoint for output 19, the
            // Viewpoints output. The wrappers share the underlying objects rather than copying
            // them.
            if (topic.Comments.Count > 0)
                DA.SetDataList(19, topic.Comments.Select(x => new GH_BCFViewpoint(x)));
        }
    }
}
