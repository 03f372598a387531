/*
 * Creates an IfcPresentationLayerAssignment that groups layered IFC items under a named layer in
 * the database held by belvaFenPriority.Instance. SolveInstance builds the assignment once a name
 * arrives, fills its identifier and description, and appends any connected items. It then
 * registers the assignment through setData and outputs it.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Linq;
using ZenviNia.Ifc;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class prireVikPresentationLayer : ggGHComp
    {
        public prireVikPresentationLayer() : base(ggConstants.PluginName + "_presentation_layer", "IfcPresentationLayer", "Create IfcPresentationLayerAssignment for layered geometry (CAD Layering), Typically Used by IfcMap", ggConstants.PluginName, ggConstants.SubMenu_IFCStyling + "/Create") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Presentation Layer", GH_ParamAccess.item);
            pManager.AddTextParameter("CADLayerName", "CADL", "Name of CAD Layer", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Items", "I", "Items Styled", GH_ParamAccess.list);
            pManager.AddTextParameter("Identifier", "ID", "Identifier", GH_ParamAccess.item, "");
            // Name is required; Identifier is not flagged optional but falls back to its
            // empty-string default, as CADLayerName does.
            pManager[1].Optional = pManager[2].Optional = true;
            
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcPresentationLayerAssignment", "IfcPresentationLayerAssignment", "IfcPresentationLayerAssignment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "";
            string cadLayerName = "";
            // No name means no assignment and no output.
            if (DA.GetData<string>(0, ref name))
            {
                DA.GetData<string>(1, ref cadLayerName);
                List<IGH_IFCLayeredItem> refs = new List<IGH_IFCLayeredItem>();
                string sID = "";
                DA.GetData<string>(3, ref sID);
                // The CAD layer name is stored in Description, not in a separate field.
                IfcPresentationLayerAssignment pla = new IfcPresentationLayerAssignment(belvaFenPriority.Instance.Database, name) { Identifier = sID, Description = cadLayerName };
                // Items are appended only when the list input delivered data; otherwise the
                // assignment has no assigned items. Each item contributes its IfcLayeredItem.
                if (DA.GetDataList<IGH_IFCLayeredItem>(2, refs))
                    pla.AssignedItems.AddRange(refs.Select(x => x.IfcLayeredItem));
                
                setData(pla);
                DA.SetData(0, new GH_IFCPresentationLayerAssignment(pla));
            }
        }


        public override Guid ComponentGuid { get { return new Guid("D301BD5B-5E19-420D-81B6-08950C891A3A"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IfcPresentationLayer;
            }
        }
    }
}
