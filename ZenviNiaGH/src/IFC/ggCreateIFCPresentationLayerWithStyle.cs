/*
 * Builds an IfcPresentationLayerWithStyle from a layer name, a list of products, on, freeze and
 * block flags, and a list of presentation styles. Each input entity is turned into layered items
 * in one of three ways: it is used directly if it is already a layered item, a grid contributes
 * the axis curves of its U, V and W axes, and a product contributes the items of its shape
 * representations. Any other entity stops the solve with an error. The layer is created in the
 * shared belvaFenPriority.Instance.Database, and its step id is handed to setData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPresentationLayerWithStyle : ggGHComp
    {
        public ggCreateIFCPresentationLayerWithStyle() : base(GetDescriptor(181), 181, 51, GroupBrandName, GroupSubName)
        { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Layer", "Layer", "Layer", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            index = pManager.AddGenericParameter("Products", "Products", "Products", GH_ParamAccess.list);
            pManager.AddTextParameter("Identifier", "ID", "Identifier", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("On", "On", "On", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Freeze", "Freeze", "Freeze", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Block", "Block", "Block", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Style(s)", "Style(s)", "Style(s)", GH_ParamAccess.list);
            // Only Description and Identifier are optional. Products and Style(s) must each supply
            // a list, and the three flags fall back to their defaults.
            pManager[1].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(GH_IFCEntity.Name, GH_IFCEntity.Nickname, "IFC PresentationLayerWithStyle", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_String l = null;
            if (DA.GetData(0, ref l))
            {
                // These are pre-set so that the optional inputs still hold a value when they
                // supply none.
                GH_String n = new GH_String(""), i = new GH_String("");
                DA.GetData(1, ref n);
                GH_Boolean on = new GH_Boolean(true), freeze = new GH_Boolean(false), blocked = new GH_Boolean(false);
                List<GH_IFCGEntity> products = new List<GH_IFCGEntity>();
                if (DA.GetDataList(2, products))
                {
                    // The capacity is only a starting size: a grid or a product with several
                    // representation items adds more than one entry.
                    List<IfcLayeredItem> items = new List<IfcLayeredItem>(products.Count);
                    for (int b = 0; b < products.Count; b++)
                    {
                        BaseClassIfc e = products[b].Value;
                        IfcLayeredItem li = e as IfcLayeredItem;
                        if (li != null)
                            items.Add(li);
                        else
                        {
                            IfcGrid grid = e as IfcGrid;
                            if(grid != null)
                            {
                                foreach (IfcGridAxis axis in grid.UAxes)
                                    items.Add(axis.AxisCurve);
                                foreach (IfcGridAxis axis in grid.VAxes)
                                    items.Add(axis.AxisCurve);
                                foreach (IfcGridAxis axis in grid.WAxes)
                                    items.Add(axis.AxisCurve);
                            }
                            else
                            {
                                IfcProduct product = e as IfcProduct;
                                if(product != null)
                                {
                                    IfcProductDefinitionShape shape = product.Representation;
                                    if(shape != null)
                                    {                                        
                                        LIST<IfcShapeModel> reps = shape.Representations;
                                        if(reps != null && reps.Count > 0)
                                        {
                                            // For releases before IFC4 every representation item
                                            // is accepted. From IFC4 on, only geometric
                                            // representation items and mapped items are accepted.
                                            bool ifc2x3 = shape.Database.Release < ReleaseVersion.IFC4;
                                            foreach(IfcShapeModel sm in reps)
                                            {
                                                foreach (IfcRepresentationItem item in sm.Items)
                                                {
                                                    if (ifc2x3)
                                                        items.Add(item);
                                                    else if (item is IfcGeometricRepresentationItem)
                                                        items.Add(item);
                                                    else if (item is IfcMappedItem)
                                                        items.Add(item);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Returning here discards any items already gathered from
                                    // earlier products, so one unhandled entity means no layer at
                                    // all.
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unhandled input to layer");
                                    return;
                                }
                            }
                        }
                    }
                    // This fires, for example, when every product has no representation or only
                    // representations without items.
                    if (items.Count <= 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No layered items assigned to product");
                        return;
                    }
                    List<int> cids = new List<int>();
                    DA.GetData(3, ref i);
                    DA.GetData(4, ref on);
                    DA.GetData(5, ref freeze);
                    DA.GetData(6, ref blocked);
                    List<GH_IFCPresentationStyle> styles = new List<GH_IFCPresentationStyle>();
                    if(DA.GetDataList(7, styles) )
                    {
                        // Each boolean becomes TRUE or FALSE; the UNKNOWN logical value is never
                        // produced here.
                        IfcPresentationLayerWithStyle layer = new IfcPresentationLayerWithStyle(belvaFenPriority.Instance.Database, l.Value)
                        { Description = n.Value, Identifier = i.Value, LayerOn = on.Value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE, LayerFrozen = freeze.Value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE, LayerBlocked = blocked.Value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE};
                        // The release check runs a second time, against the layer's database, over
                        // every gathered item, including items passed in directly and grid axis
                        // curves. In IFC4 or later, an item that is neither a geometric
                        // representation item nor a mapped item is left off the layer, even though
                        // it counted toward the check above.
                        bool ifc2x3 = layer.Database.Release < ReleaseVersion.IFC4;
                        foreach (IfcLayeredItem item in items)
                        {
                            if (ifc2x3)
                                layer.AssignedItems.Add(item);
                            else if (item is IfcGeometricRepresentationItem)
                                layer.AssignedItems.Add(item);
                            else if (item is IfcMappedItem)
                                layer.AssignedItems.Add(item);
                        }
                        // Styles are added in input order, each taken from its wrapper's Value.
                        layer.LayerStyles.AddRange(styles.Select(x => x.Value as IfcPresentationStyle));
                        DA.SetData(0, new GH_IFCEntity( layer));
                        cids.Add(layer.StepId);
                        // Only the layer's own step id is reported; the assigned items and styles
                        // are not listed in cids.
                        setData(belvaFenPriority.Instance.Database, cids);
                    }
                }
            }
        }

        public override System.Guid ComponentGuid
        {
            get { return new Guid("6c8ce06e-ec75-4a51-9025-8830f695dc39"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.prireVikPresentationLayerWithStyle; }
        }
    }
}
