/*
 * Breaks one IfcPresentationLayerAssignment into its Name, Description, assigned items and
 * Identifier. Each assigned item is wrapped according to its runtime type, so a layer that mixes
 * representation items, shape models and styled representations produces one output list of
 * differently typed goo. The input is unwrapped once, then the text outputs and the item list are
 * written by index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    public class prireVikPresentationLayerAssignment : prireVikImportComponent
    {
        public prireVikPresentationLayerAssignment() : base("prireVikPresentationLayerAssignment", "prireVikPresentationLayerAssignment", "1 IfcPresentationLayerAssignment", LocalisationResources.Category_SIG, LocalisationResources.Subcategory_Instance) 
        {            Hidden = true;        }

        public override GH_Exposure Exposure     {            get            {                return GH_Exposure.tertiary;            }        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcPresentationLayerAssignment", "IfcPresentationLayerAssignment", "IfcPresentationLayerAssignment", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item); // 0
            index = pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item); // 1
            // SolveInstance fills this slot with SetDataList, one entry per assigned item.
            index = pManager.AddGenericParameter("AssignedItems", "AssignedItems", "AssignedItems", GH_ParamAccess.item); // 2
            index = pManager.AddTextParameter("Identifier", "Identifier", "Identifier", GH_ParamAccess.item); // 3
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCPresentationLayerAssignment gh_ID = null;
            // Exits with no outputs when the input is missing or holds another entity type.
            if (!DA.GetData(0, ref gh_ID) || !(gh_ID.Value is Ifc.IfcPresentationLayerAssignment id))
                return;
            
            DA.SetData(0, id.Name);
            DA.SetData(1, id.Description);
            List<object> assgned = new List<object>();
            // Type tests run in order and the first match decides the wrapper; representation
            // items go through makeGoo rather than a constructor.
            foreach (Ifc.IfcLayeredItem li in id.AssignedItems)
            {
                // Anything that is not a representation item, shape model or styled representation
                // is cast to BaseClassIfc and wrapped as a generic GH_IFCGEntity.
                if (li is Ifc.IfcRepresentationItem ri)
                    assgned.Add(GH_IFCRepresentationItem.makeGoo(ri));
                else if (li is Ifc.IfcShapeModel sm)
                    assgned.Add(new GH_IFCShapeModel(sm));
                else if (li is Ifc.IfcStyledRepresentation sr)
                    assgned.Add(new GH_IFCStyledRepresentation(sr));
                else
                    assgned.Add(new GH_IFCGEntity(li as Ifc.BaseClassIfc));
            }
            // The list keeps the order of AssignedItems.
            DA.SetDataList(2, assgned);
            DA.SetData(3, id.Identifier);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("0e59c69b-5da9-40ea-afe0-2bc90f55f570"); }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.vgg; }
        }
    }
}
