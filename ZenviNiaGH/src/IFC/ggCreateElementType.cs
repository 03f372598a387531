/*
 * Builds IFC type objects in the database held by belvaFenPriority.Instance. ParameterIfcType
 * stores a single type-name string picked from its context menu. ggCreateIFCElementType takes that
 * string as input 0 and falls back to its own menu-chosen partial field when the input is empty.
 * Both components create a type only when a Name arrives, copy the optional inputs onto it, and
 * collect the StepIds of new entities in a list for setData. They then output the type in a
 * Grasshopper wrapper, and ggCreateIFCElementType also saves and reloads its partial choice with
 * the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry.Intersect;
using Grasshopper;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using ZenviNia.Ifc;
using Rhino;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Holds one GH_String naming an IFC type. T decides which class hierarchy the context menu
    /// lists, and the value can be set only through that menu or a wire because both prompts
    /// cancel.
    /// </summary>
    public class ParameterIfcType<T> : GH_PersistentParam<GH_String> where T : IfcProduct
    {
        public ParameterIfcType() : base(new GH_InstanceDescription("IfcType", "IfcType", "Collection of IfcType objects", ggGHCategories.CATEGORY1, ggGHCategories.SUBCATEGORY + " Element")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            EventHandler onClickEvent = new EventHandler(On_Click);
            menu.Items.Add(new ToolStripSeparator());
            // Its text starts with "Ifc", so On_Click stores it unchanged.
            menu.Items.Add(new ToolStripMenuItem("IfcGloballyUniqueId (guid)", null, onClickEvent));
            menu.Items.Add(new ToolStripSeparator());
            // Every item in the submenu built from typeof(T) shares the same handler, which works
            // only from the clicked item's text and its parent item.
            menu.Items.Add(ContextMenuStripExtensions.Constructor(typeof(T), onClickEvent, onClickEvent));
            base.AppendAdditionalMenuItems(menu);
        }

        public override Guid ComponentGuid { get { return new Guid("{250EF184-4573-42EB-A785-51BBBDC22D89}"); } }

        /// <summary>
        /// Replaces the stored value with one string taken from the clicked item. "EMPTY" in any
        /// letter case becomes an empty string, and text starting with "Ifc" is kept as is. Any
        /// other text gets its parent item's text and a dot in front, so an item "X" under
        /// "IfcWall" yields "IfcWall.X".
        /// </summary>
        internal void On_Click(object sender, EventArgs e)
        {
            ToolStripDropDownItem item = sender as ToolStripDropDownItem;
            string type = item.Text;
            // Both persistent and volatile data are cleared, so the new string is the only value,
            // and ExpireSolution(true) then recomputes the component and everything downstream.
            PersistentData.Clear();
            ClearData();
            if (string.Compare(type, "EMPTY", true) == 0)
                type = "";
            else if (!type.StartsWith("Ifc"))
                type = item.OwnerItem.Text + "." + type;

            PersistentData.Append(new GH_String(type));
            ExpireSolution(true);
        }
        /// <summary>
        /// Returning cancel makes the standard set-one and set-multiple prompts do nothing.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_String> values) { return GH_GetterResult.cancel; }
        protected override GH_GetterResult Prompt_Singular(ref GH_String value) { return GH_GetterResult.cancel; }
    }
    /// <summary>
    /// Builds a generic IfcTypeProduct from a name plus an optional representation map, GUID, text
    /// attributes, material and property sets.
    /// </summary>
    public class ggCreateIFCTypeProduct : ggGuidCompIFC
    {
        public ggCreateIFCTypeProduct() : base(ggGHCategories.PREFIX + "TypeProduct", "IfcType", "Creates a IfcTypeProduct", ggGHCategories.CATEGORY1, ggGHCategories.SUBCATEGORY + " Generic") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Representation", "RepMap", "IfcRepresentationMap defining type", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "IFC GUID of IfcTypeProduct", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name of object type", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description of object type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag of object type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ApplicableOccurrence", "Occur", "ApplicableOccurrence", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Material", "Mat", "Materials common for all types created through this type", GH_ParamAccess.item);
            pManager.AddGenericParameter("PropertySets", "Props", "PropertySets common to all occurrences created through this type", GH_ParamAccess.list);
            // Description (3) is not flagged optional but has an empty default. Name (2) is
            // optional, yet SolveInstance produces nothing without it.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("IfcTypeProduct", "Type", "Created IfcTypeProduct", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", desc = "", guid = "", tag = "", applicableOccurence = "";
            // All work depends on Name: with no Name, no entity is created and the output stays
            // empty.
            if (DA.GetData(2, ref name))
            {
                List<int> ids = new List<int>();
                IfcTypeProduct type = new IfcTypeProduct(belvaFenPriority.Instance.Database); type.Name = name;
                // ids collects the StepIds of entities this solve created and is handed to setData
                // at the end.
                ids.Add(type.StepId);
                GH_IFCRepresentationMap grm = null;
                if (DA.GetData(0, ref grm))
                    type.RepresentationMaps.Add(grm.Value as IfcRepresentationMap);
                // Empty strings are skipped, so the empty defaults of the text inputs leave those
                // attributes untouched.
                if (DA.GetData(1, ref guid) && !string.IsNullOrEmpty(guid))
                    type.Guid = getGuid(guid);
                if (DA.GetData(3, ref desc) && !string.IsNullOrEmpty(desc))
                    type.Description = desc;
                if (DA.GetData(4, ref tag) && !string.IsNullOrEmpty(tag))
                    type.Tag = tag;
                if (DA.GetData(5, ref applicableOccurence) && !string.IsNullOrEmpty(applicableOccurence))
                    type.ApplicableOccurrence = applicableOccurence;

                GH_IFCMaterial gm = null;
                // The association is made from the material's side, with the type as its argument.
                if (DA.GetData(6, ref gm))
                    (gm.Value as IfcMaterial).Associate(type);
                List<GH_IFCPropertySet> pSets = new List<GH_IFCPropertySet>();
                // Every supplied property set is appended in input order.
                if (DA.GetDataList(7, pSets))
                    type.HasPropertySets.AddRange(pSets.ConvertAll(x => x.Value as IfcPropertySet));
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCTypeProduct(type));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{8368CDB2-9BD6-412F-9112-AF5D8072BFED}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
    /// <summary>
    /// Builds an IfcElementType whose concrete class comes from a type name. That name is input 0
    /// if given, otherwise the partial field chosen from this component's own menu.
    /// </summary>
    public class ggCreateIFCElementType : ggGuidCompIFC
    {
        /// <summary>
        /// Menu-selected type name used when input 0 is empty. It starts as "Partial", is saved by
        /// Write and is restored by Read.
        /// </summary>
        internal string partial = "Partial";
        public ggCreateIFCElementType() : base(ggGHCategories.PREFIX + "ElementType", "IfcElemTyp", "Creates a IfcElementType object", ggGHCategories.CATEGORY1, ggGHCategories.SUBCATEGORY + " Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            ParameterIfcType<IfcElement> pt = new ParameterIfcType<IfcElement>();
            pManager.AddParameter(pt, "IfcType", "Type", "Type of IfcElementType", GH_ParamAccess.item);
            pManager.AddGenericParameter("Representation", "RepMap", "IfcRepresentationMap defining type", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "IFC GUID of IfcElementType", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description of the type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag assigned to the type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Partial ElementType", "PartialT", "ElementType Name not supported by custom type assigned when parent Property Set such as IfcBuildingElementProxyTypeEnum:ElementType", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Material", "Mat", "Materials common for all occurrences create through this type", GH_ParamAccess.item);
            // Name (3) is the only input left required, and SolveInstance creates nothing without
            // it.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            EventHandler onClickEvent = new EventHandler(On_Click);
            menu.Items.Add(new ToolStripSeparator());
            // The item text holds a tab; the click handler compares it against
            // "EMPTY\tSAVE" without regard to case.
            ToolStripMenuItem tsFilePath = new ToolStripMenuItem("Empty\tSave", null, onClickEvent);
            menu.Items.Add(tsFilePath);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(ContextMenuStripExtensions.Constructor(typeof(IfcElement), onClickEvent, onClickEvent));
        }

        /// <summary>
        /// Unlike the parameter's handler, this one writes the partial field instead of persistent
        /// data. "Empty\tSave" clears it, Ifc-prefixed text is kept, and other text gets the parent
        /// item's text and a dot in front.
        /// </summary>
        internal void On_Click(object sender, EventArgs e)
        {
            ToolStripDropDownItem item = sender as ToolStripDropDownItem;
            string type = item.Text;
            if (string.Compare(type, "EMPTY\tSAVE", true) == 0)
                 partial = "";
            else if (!type.StartsWith("Ifc"))
                partial = item.OwnerItem.Text + "." + type;
            else
                partial = type;
            this.ExpireSolution(true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("IfcElementType", "Type", "Created IfcElementType", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", desc = "", guid = "", tag = "", elementType = "";
            string typename = "";
            // The return value is ignored: an unwired or empty input leaves typename empty, and
            // the partial field is used instead.
            DA.GetData(0, ref typename);
            if(string.IsNullOrEmpty(typename))
                typename = partial;
            // Message shows the name actually used, beneath the component on the canvas.
            Message = typename;
            if (DA.GetData(3, ref name))
            {
                List<int> ids = new List<int>();
                // The NamedI call receives ids and may add the ids of entities it creates.
                IfcElementType type = IfcTypeProduct.NamedI(belvaFenPriority.Instance.Database, typename, name, ids) as IfcElementType;
                // When NamedI returns nothing, or returns a type that is not an IfcElementType, a
                // NOTDEFINED IfcBuildingElementProxyType with the same name is made instead. A
                // warning then names the requested typename.
                if (type == null)
                {
                    type = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, IfcBuildingElementProxyTypeEnum.NOTDEFINED);
                    ids.Add(type.StepId);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to construct Type of name " + typename);
                }
                GH_IFCRepresentationMap grm = null;
                if (DA.GetData(1, ref grm))
                    type.RepresentationMaps.Add(grm.Value as IfcRepresentationMap);
                if (DA.GetData(2, ref guid) && !string.IsNullOrEmpty(guid))
                    type.Guid = getGuid(guid);
                if (DA.GetData(4, ref desc) && !string.IsNullOrEmpty(desc))
                    type.Description = desc;
                if (DA.GetData(5, ref tag) && !string.IsNullOrEmpty(tag))
                    type.Tag = tag;
                // Input 6 sets the type's ElementType attribute, and only when it is non-empty.
                if (DA.GetData(6, ref elementType) && !string.IsNullOrEmpty(elementType))
                    type.ElementType = elementType;
                GH_IFCMaterialDefinition gm = null;
                // Unlike ggCreateIFCTypeProduct, any IfcMaterialDefinition is accepted here, not
                // only an IfcMaterial.
                if (DA.GetData(7, ref gm))
                    (gm.Value as IfcMaterialDefinition).Associate(type);
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCElementType(type));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{B64EA811-E97C-48D3-AE03-07AC4C661F5A}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vgg; } }


        /// <summary>
        /// A non-empty partial is written under the key "PartialType" before the base component
        /// writes its own data.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (!string.IsNullOrEmpty(partial))
                writer.SetString("PartialType", partial);
            return base.Write(writer);            
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Any exception while reading the key is swallowed, and partial keeps its current
            // value, which is "Partial" on a fresh instance.
            try { partial = reader.GetString("PartialType"); }
            catch (Exception) { }
            return base.Read(reader);
        }
    }
}
