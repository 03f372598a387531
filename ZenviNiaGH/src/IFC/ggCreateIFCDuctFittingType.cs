/*
 * Creates an IFC duct fitting type, a reusable type object rather than a placed element. It takes
 * a predefined-type enumeration, a representation map, an optional material and several text
 * attributes. SolveInstance needs the enum value and the profile before doing anything else, then
 * converts the enum index to IfcDuctFittingTypeEnum by member name. It builds the type only when
 * the Name input delivers a value. The built type gets its material and the profile's
 * representation map, is handed to setData, and is output wrapped as a GH_IFCTypeProduct.
 */
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDuctFittingType : ggGuidCompIFC
    {
        public ggCreateIFCDuctFittingType() : base(belvaFenPriority.Instance.Database + ".UI.IFC.Product", "IfcDuctFittingType", "Creates 'IfcDuctFittingType' object.", ggRhinoIFC.CATEGORY_SCHEMA_PRODUCT, ggRhinoIFC.SUBCATEGORY_TYPE)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcDuctFittingType t = new();
            t.AddNamedValues(Enum.GetNames(typeof(DuctFittingTypeEnum)));
            // Persistent data preloads NOTDEFINED (index 8), so input 0 has a value even when
            // nothing is wired to it.
            t.PersistentData.Append(new GH_Integer((int)DuctFittingTypeEnum.NOTDEFINED));
            pManager.AddParameter(t, "Duct Fitting Type", "Type", "Duct Fitting Type Enumeration", GH_ParamAccess.item);// 0
            pManager.AddGenericParameter("Profile", "E", "Profile", GH_ParamAccess.item);//1
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);//2
            pManager.AddTextParameter("Guid", "G", "", GH_ParamAccess.item, "");//3
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);//4
            pManager.AddTextParameter("Description", "D", "", GH_ParamAccess.item, "");//5
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");//6
            pManager.AddTextParameter("ElementType", "ET", "", GH_ParamAccess.item, "");//7

            // Type, Profile and Name stay required. Guid, Description, Tag and ElementType have
            // empty-string defaults, and Material may be absent.
            pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Duct Fitting Type", "Type", "Duct Fitting Type", GH_ParamAccess.item); ; // 0
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            DuctFittingTypeEnum ifcenum = DuctFittingTypeEnum.NOTDEFINED;
            IfcDuctFittingTypeEnum ifctype = new();
            int i = 0;
            if (!DA.GetData(0, ref i))
                return;
            try
            {
                // Uses the same name-based mapping as the element component. For example, 0
                // becomes BEND in the local enum and then IfcDuctFittingTypeEnum.BEND.
                ifcenum = (DuctFittingTypeEnum)(i);
                Enum.TryParse(ifcenum.ToString(), out ifctype);
            }
            catch (Exception) { }
            GH_IFCRepresentationMap ifc_profile = null;
            if (!DA.GetData(1, ref ifc_profile))
                return;

            GH_IFCMaterial gh_material = null;
            IfcMaterial material = null;
            if (DA.GetData(2, ref gh_material))
                material = (IfcMaterial)gh_material.Value;

            string name = "", typename = "", description = "", eltype = "", tag = "";
            // The Guid input is read into name, and that string is what getGuid receives below.
            // The type's own name comes from typename.
            DA.GetData(3, ref name);
            // All creation and output sit inside this branch, so no Name value means no type and
            // an empty output.
            if (DA.GetData(4, ref typename))
            {
                DA.GetData(5, ref description);
                DA.GetData(6, ref tag);
                DA.GetData(7, ref eltype);
                IfcDuctFittingType product = new(belvaFenPriority.Instance.Database, typename, ifctype) { Guid = getGuid(name), Tag = tag, Description = description, ElementType = eltype };
                // material is still null here when input 2 delivered nothing.
                product.SetMaterial(material);
                // The profile's representation map becomes the shape stored on the type.
                product.RepresentationMaps.Add((IfcRepresentationMap)ifc_profile.Value);
                GH_IFCTypeProduct gh_product = new GH_IFCTypeProduct(product);
                setData(product);

                DA.SetData(0, gh_product);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{0a931b91-e21c-433f-a7ff-715eb9f55ebe}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.ggDIctFittingType; } }
        /// <summary>
        /// Because this enum is nested in this class, it is a separate type from the same-named
        /// enum in ggCreateIFCDuctFittingElement, even though the members match.
        /// </summary>
        public enum DuctFittingTypeEnum { BEND, CONNECTOR, ENTRY, EXIT, JUNCTION, OBSTRUCTION, TRANSITION, USERDEFINED, NOTDEFINED };
    }
}
