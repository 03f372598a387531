/*
 * Extracts the presentation styles held in a wrapped IFC presentation style assignment.
 * SolveInstance reads one input, casts its value and returns with no output when the input is
 * missing or is another entity type. It then walks the assignment's style selects, converts each
 * one that is a presentation style and outputs them as a single list in their original order.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class prireVikPresentationStyleAssignment : prireVikImportComponent
    {
        public prireVikPresentationStyleAssignment() : base(ao.bla + awn.uzl(172062), awn.uzl(172088), awn.uzl(172685), ao.bkx, ao.blc + awn.uzl(172722)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(171334), awn.uzl(171264), awn.uzl(171334), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(171475), awn.uzl(171480), awn.uzl(171494), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPresentationStyleAssignment a = null;
            if (!DA.GetData(0, ref a))
                return;
            IfcPresentationStyleAssignment item = a.Value as IfcPresentationStyleAssignment;
            if (item == null)
                return;
            // Collected as the base entity goo type so that whatever wrapper Convert returns fits
            // in one list.
            List<GH_IFCEntity> entities = new List<GH_IFCEntity>();
            foreach (IfcPresentationStyleSelect i in item.Styles)
            {
                // Entries of any other select type are skipped without a message, so the output
                // list can be shorter than Styles or empty.
                if (i is IfcPresentationStyle style)
                    entities.Add(GH_IFCPresentationStyle.Convert(style));
            }
            DA.SetDataList(0, entities);
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(171517)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
