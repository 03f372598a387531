/*
 * Replaces the style list of an IFC styled item and then renames it. The styled item comes from
 * the first input and the styles from a list of GH_IFCSurfaceStyle wrappers. The item's Styles
 * collection is cleared, then each wrapper's IfcStyleAssignment is added back through
 * ReplaceOrAddStyle. The name is read last, so a missing name leaves the new styles in place and
 * only skips the rename. No output is registered, so the change reaches the rest of the definition
 * only through the styled item object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggReplaceStyleItemRepresentation : ggGHComp
    {
        public ggReplaceStyleItemRepresentation() : base(ComponentInfo.NamePrefix + "Replace Style Item Representation", "RepStyleItem", "Replace Styles in a styled item", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Representation")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Styled Item", "SI", "Styled Item", GH_ParamAccess.item);
            pManager.AddGenericParameter("Styles", "S[s]", "Styles", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "Na", "Name", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCStyledItem goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            List<GH_IFCSurfaceStyle> styles = new List<GH_IFCSurfaceStyle>();
            // The list is read before anything is cleared, so a failed list read returns with the
            // item's existing styles intact.
            if (!DA.GetDataList(1, styles))
                return;
            IfcStyledItem styledItem = goo.Value as IfcStyledItem;
            // Clearing first means the item ends up holding what the loop below adds, rather than
            // a mix of old and new styles.
            styledItem.Styles.Clear();
            foreach(IfcStyleAssignmentSelect sas in styles.Select(a => a.IfcStyleAssignment))            
                styledItem.ReplaceOrAddStyle(sas);
            string name = "";
            // At this point the styles are already replaced; a failed name read only leaves the
            // old Name in place.
            if (!DA.GetData(2, ref name))
                return;
            styledItem.Name = name;
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("8dc77267-2402-49db-9829-a544244497a1"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdh;
            }
        }

    }
}
