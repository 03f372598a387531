/*
 * Grasshopper component that sets, replaces or clears the style attached to an IFC representation
 * item and outputs the resulting styled item. An item without a styled item gets a new one when a
 * style is supplied. An existing styled item has its style list cleared and refilled with the
 * supplied style, if any. For mapped items, traverse then calls Dispose(false) on the styled items
 * found throughout the mapping source's representation.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggModifyIFCStyling : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;
        public ggModifyIFCStyling() : base("Modify IFC Styling", "ModISty", "Modify IFC Styling", "GG-beta", "IFC")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("GH_IFCStyledItem", "IFC", "GH_IFCStyledItem", GH_ParamAccess.item);
            pManager.AddGenericParameter("GH_IFCStyle", "IS", "GH_IFCStyle", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            // Style and Name are optional. An item with an existing styled item and no style input
            // ends up with an empty style list.
            Params.Input[1].Optional = Params.Input[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("GH_IFCStyledItem", "IFC", "GH_IFCStyledItem", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "";
            // The element input is read as GH_IFCRepresentationItem.
            GH_IFCRepresentationItem goo = null;
            if (DA.GetData(0, ref goo))
            {
                IfcStyleAssignmentSelect ifcStyle = null;
                GH_IFCStyle t = null;
                // Without a style input, ifcStyle stays null, and that choice decides between
                // creating, clearing and doing nothing.
                if (DA.GetData(1, ref t))
                    ifcStyle = t.IfcStyleAssignment;
                IfcRepresentationItem ifcitem = (goo.Value as IfcRepresentationItem);
                IfcStyledItem ifcStyledItem = ifcitem.StyledByItem;
                // With no styled item and no style, nothing is created and the output stays empty.
                if (ifcStyledItem == null)
                {
                    if (ifcStyle != null)
                    {
                        ifcStyledItem = new IfcStyledItem(ifcitem, ifcStyle);
                        setData(ifcStyledItem);
                    }
                }
                else
                {
                    // Existing styles are always removed first, so at most the one supplied style
                    // remains afterwards.
                    ifcStyledItem.Styles.Clear();
                    if (ifcStyle != null)
                        ifcStyledItem.Styles.Add(ifcStyle);
                }
                // For a mapped item, every item in its source representation is walked; nesting is
                // followed by traverse.
                IfcMappedItem mapped = (ifcitem as IfcMappedItem);
                if (mapped != null)
                {
                    foreach (IfcRepresentationItem irm in mapped.MappingSource.MappedRepresentation.Items)
                        traverse(irm);
                }
                // The Name is applied and the styled item is output only when one exists, either
                // found on the item or newly created.
                if (ifcStyledItem != null)
                {
                    if (DA.GetData("Name", ref name))
                        ifcStyledItem.Name = name;

                    DA.SetData(0, new GH_IFCStyledItem(ifcStyledItem));
                }
            }
        }
        /// <summary>
        /// Recursively visits a representation item and calls Dispose(false) on its styled item
        /// when present. Mapped items are followed into their source representation to any depth.
        /// </summary>
        private void traverse(IfcRepresentationItem irm)
        {
            IfcStyledItem temp = irm.StyledByItem;
            if (temp != null)
                temp.Dispose(false);
            IfcMappedItem mapping = (irm as IfcMappedItem);
            if (mapping != null)
            {
                foreach (IfcRepresentationItem items in mapping.MappingSource.MappedRepresentation.Items)
                    traverse(items);
            }
        }
        public override Guid ComponentGuid => new Guid("{87DF10D3-DF59-4303-895E-3717C081A68F}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }
}
