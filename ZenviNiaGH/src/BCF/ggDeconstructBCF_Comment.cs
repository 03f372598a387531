/*
 * Grasshopper component that takes one BCF comment wrapper and spreads its fields over seven
 * outputs: creation and modification times, text fields, the referenced viewpoint guid and the
 * comment's own guid. Optional values are left unset rather than filled with placeholder values.
 */
using System;
using System.Drawing;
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
    public class ggDeconstructBCF_Comment : GH.ggGHComp
    {
        public override Guid ComponentGuid => new Guid("178F74DA-F256-42A7-8211-29F412C66CE4");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BCFBIM;

        public ggDeconstructBCF_Comment()
          : base("BCF.Comment", "Comment", "Deconstruct a BCF comment.", GH.ggGHPanel.category, GH.ggGHPanel.subCategoryIO)
        { }
        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF comment", "Entity", "BCF comment", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTimeParameter("date", "date", "date", GH_ParamAccess.item);
            pManager.AddTextParameter("author", "author", "author", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "Text", "Text", GH_ParamAccess.item);
            pManager.AddTimeParameter("Modified Date", "modDate", "Modified Date", GH_ParamAccess.item);
            pManager.AddTextParameter("Modified Author", "modAuthor", "Modified Author", GH_ParamAccess.item);
            pManager.AddTextParameter("Viewpoint Guid", "Viewpoint", "Viewpoint Guid", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_BCFComment ghComment = null;
            // With no input, the method returns before setting anything, leaving every output
            // empty.
            if (!DA.GetData(0, ref ghComment))
                return;
            BcfComment comment = ghComment.Value as BcfComment;
            DA.SetData(0, new Grasshopper.Kernel.Types.GH_Time(comment.CreationDate));
            DA.SetData(1, comment.Title);
            DA.SetData(2, comment.Author);
            // DateTime.MinValue is treated as not set, so the modified-date output stays empty for
            // it instead of showing the minimum date.
            if(comment.ModifiedDate > DateTime.MinValue)
                DA.SetData(3, new Grasshopper.Kernel.Types.GH_Time(comment.ModifiedDate));
            DA.SetData(4, comment.Description);
            // ReferenceGuid is written whatever its value, while the comment's own Guid below is
            // skipped when it equals Guid.Empty.
            DA.SetData(5, comment.ReferenceGuid.ToString());
            if(comment.Guid != Guid.Empty)
                DA.SetData(6, comment.Guid.ToString());
        }
    }
}
