/*
 * Unpacks a wrapped IFC styled item into its styles and its name. SolveInstance reads one input,
 * casts its value and returns without output when the input is missing or not a styled item. Each
 * style select is wrapped by type: a direct presentation style goes through the style converter
 * and a style assignment gets its own wrapper, while any other select is dropped. The styles keep
 * their original order in one list.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class prireVikStyledItem : prireVikImportComponent
    {
        public prireVikStyledItem() : base(ao.bla + awn.uzl(172304), awn.uzl(172333), awn.uzl(172338), ao.bkx, ao.blc + awn.uzl(172490)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(172510), awn.uzl(172512), awn.uzl(172510), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(172526), awn.uzl(172521), awn.uzl(172535), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(172428), awn.uzl(172425), awn.uzl(172428), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCStyledItem a = null;
            if (!DA.GetData(0, ref a))
                return;
            IfcStyledItem item = a.Value as IfcStyledItem;
            if (item == null)
                return;
            // Held as the base entity goo type so that both kinds of wrapper can share one output
            // list.
            List<GH_IFCEntity> entities = new List<GH_IFCEntity>();
            foreach(IfcStyleAssignmentSelect style in item.Styles)
            {
                // A direct presentation style is tested first; only when that test fails is the
                // entry checked as an assignment.
                if (style is IfcPresentationStyle)
                    entities.Add(GH_IFCPresentationStyle.Convert(style as IfcPresentationStyle));
                else if (style is IfcPresentationStyleAssignment)
                    entities.Add(new GH_IFCPresentationStyleAssignment(style as IfcPresentationStyleAssignment));
            }
            DA.SetDataList(0, entities);
            // The name is written even if no style was recognised, so output 1 can be filled while
            // output 0 is an empty list.
            DA.SetData(1, item.Name);
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(172439)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
