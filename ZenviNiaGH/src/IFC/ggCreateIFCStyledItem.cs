/*
 * Builds an IFC styled item that binds one or more surface style assignments either to an existing
 * representation item or product supplied on the geometry input, or, when no geometry arrives, to
 * no item at all. SolveInstance gathers the style assignments from the non-null style inputs,
 * reads the optional name, and then picks one of three paths by the runtime type of the geometry.
 * Each path that creates a styled item collects step ids in usedIds and hands them, together with
 * the owning database, to setData.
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
    public class ggCreateIFCStyledItem : ggGHComp
    {
        public ggCreateIFCStyledItem() : base(ggConstants.PluginName + "_create_styled_item", "IfcStyledItem", "Create IfcStyledItem", ggConstants.PluginName, ggConstants.SubMenu_IFCStyling + "/Create") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Underlying geometry", GH_ParamAccess.item);
            pManager.AddGenericParameter("Style", "S", "Active style", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Optional name", GH_ParamAccess.item, "");
            // Geometry and Name may be left unconnected; Style is the one required input, and Name
            // falls back to the empty string.
            pManager[0].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcStyledItem", "StyledItem", "IfcStyledItem", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            // Passed to whichever constructor or ApplyStyles call creates the styled item, and
            // then to setData together with the database that owns it.
            List<int> usedIds = new List<int>();
            string name = "";
            
            List<GH_IFCSurfaceStyle> styles = new List<GH_IFCSurfaceStyle>();
            bool bStyles = DA.GetDataList<GH_IFCSurfaceStyle>(1, styles);

            IGH_Goo goo = null;
            if (DA.GetData<IGH_Goo>(0, ref goo))
            {
                // Geometry that is not wrapped as GH_IFCEntity ends the solve quietly, with no
                // output and no warning.
                GH_IFCEntity gg = goo as GH_IFCEntity;
                if (gg == null)
                    return;
                BaseClassIfc bc = gg.Value;

                List<IfcStyleAssignmentSelect> assignments = new List<IfcStyleAssignmentSelect>();
                foreach (IfcStyleAssignmentSelect a in styles.Where(x => x != null).Select(x => x.IfcStyleAssignment))
                {
                    IfcStyleAssignmentSelect assign = a;
                    // Styles from another database are duplicated into the target's database before
                    // assignment.
                    if (a.Database.DatabaseId != bc.Database.DatabaseId)
                        assign = bc.Database.Factory.Duplicate<IfcStyleAssignmentSelect>(a);
                    assignments.Add(assign);
                }
                // Nothing is created when every style input was null.
                if (assignments.Count == 0)
                    return;

                DA.GetData<string>(2, ref name);

                IfcRepresentationItem ri = bc as IfcRepresentationItem;
                if (ri != null)
                {
                    // A representation item that already has a styled item gets no new one. The
                    // component either warns about the first supplied style not already in it, or,
                    // when all supplied styles are already present, returns with no output and no
                    // message.
                    IfcStyledItem existingStyledItem = ri.mStyledByItem;
                    if (existingStyledItem != null)
                    {
                        foreach (IfcStyleAssignmentSelect a in assignments)
                        {
                            if (!existingStyledItem.Styles.Contains(a))
                            {
                                string sMsg = "RepresentationItem styled item " + (string.IsNullOrEmpty(existingStyledItem.Name) ? "" : existingStyledItem.Name + " ") + "with different style\n" + ri.ToString();
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, sMsg);
                                return;
                            }
                        }
                        return;
                    }
                    IfcStyledItem isi = new IfcStyledItem(ri, assignments, usedIds) { Name = name };
                    setData(ri.Database, usedIds);
                    DA.SetData(0, new GH_IFCStyledItem(isi));
                    return;
                }
                IfcProduct product = bc as IfcProduct;
                if (product != null)
                {
                    // When the product has no Representation, or ApplyStyles returns null, the
                    // solve ends without output.
                    IfcStyledItem isi = product.Representation?.ApplyStyles(assignments, usedIds);
                    if (isi != null)
                    {
                        isi.Name = name;
                        DA.SetData(0, new GH_IFCStyledItem(isi));
                        setData(product.Database, usedIds);
                    }
                    return;
                }
                // Reached for IFC entities that are neither representation items nor products.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Parameter does not represent IfcProduct or IfcRepresentationItem");
            }
            else if (bStyles)
            {
                // Without geometry the styles are used as given, with no duplication across
                // databases, and the styled item stands alone; its own Database is what setData
                // receives.
                List<IfcStyleAssignmentSelect> assignments = styles.Where(a => a != null).Select(x => x.IfcStyleAssignment).ToList();
                if (assignments.Count > 0)
                {
                    DA.GetData<string>(2, ref name);
                    IfcStyledItem isi = new IfcStyledItem(assignments, usedIds) { Name = name };
                    setData(isi.Database, usedIds);
                    DA.SetData(0, new GH_IFCStyledItem(isi));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("E12BFB0C-1135-48CA-ACF3-F1A92E1DB38F"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IfcMaterialColour;
            }
        }
        public override void ClearData()
        {
            base.ClearData();
        }
    }
}
