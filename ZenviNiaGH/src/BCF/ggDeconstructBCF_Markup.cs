/*
 * Grasshopper component that opens a BCF markup wrapper. It passes on the markup's topic as a
 * GH_BCFTopic, and the topic's document references as a list, each wrapped as a GH_BCFComment.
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
    public class ggDeconstructBCF_Markup : GH.ggGHComp
    {
        public override Guid ComponentGuid => new Guid("3B0FF4C8-2321-45FD-997C-B382FFAC3BC7");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BCFBIM;

        public ggDeconstructBCF_Markup()
          : base("BCF.MarkUp", "MarkUp", "Deconstruct a BCF MarkUp.", GH.ggGHPanel.category, GH.ggGHPanel.subCategoryIO)
        { }
        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF MarkUp", "MarkUp", "BCF MarkUp", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF Header", "Header", "BCF Header", GH_ParamAccess.item);
            pManager.AddGenericParameter("BCF Topic", "Topic", "BCF Topic", GH_ParamAccess.item);
            pManager.AddGenericParameter("BCF Comments", "Comments", "BCF Comments", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_BCFMarkUp ghMarkUp = null;
            // Without an input markup, nothing is set and every output stays empty.
            if (!DA.GetData(0, ref ghMarkUp))
                return;
            BcfMarkUp markUp = ghMarkUp.Value as BcfMarkUp; 
            // The topic output is set only when the markup has a topic.
            if(markUp.Topic != null)
                DA.SetData(1, new GH_BCFTopic(markUp.Topic));
            // The list output stays empty when there are no document references. Each reference
            // gets its own wrapper, which renders its XML when it is created.
            if(markUp.Topic.DocumentReferences.Count > 0)
                DA.SetDataList(2, markUp.Topic.DocumentReferences.Select(x => new GH_BCFComment(x)));
        }
    }
}
