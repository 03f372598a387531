/*
 * Creates an IFC pipe fitting type whose predefined type is picked from an enumeration, with a
 * representation map as its shape, an optional material and text attributes. The file also
 * declares the enum parameter that supplies the choice. ParamIfcPipeFittingType lists the names of
 * the nested PipeFittingTypeEnum. SolveInstance reads the chosen index, maps it by member name to
 * IfcPipeFittingTypeEnum and requires the profile, then builds the type only when Name gives a
 * value. The type receives its material and representation map, goes to setData and is output as a
 * GH_IFCPipeFittingType.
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
    public class ggCreateIFCPipeFittingTypeSS : ggGuidCompIFC
    {
        public ggCreateIFCPipeFittingTypeSS() : base(belvaFenPriority.Instance.Database + ".UI.IFC.Product", "IfcPipeFittingType", "Creates 'IfcPipeFittingType' object.", ggRhinoIFC.CATEGORY_SCHEMA_PRODUCT, ggRhinoIFC.SUBCATEGORY_TYPE_PRODUCT)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcPipeFittingType type = new();
            type.AddNamedValues(Enum.GetNames(typeof(PipeFittingTypeEnum)));
            // NOTDEFINED (index 8) is stored as persistent data, so the type input has a value
            // without a wire.
            type.PersistentData.Append(new GH_Integer((int)PipeFittingTypeEnum.NOTDEFINED));
            pManager.AddParameter(type, "Pipe Fitting Type", "Type", "Pipe Fitting Type Enumeration", GH_ParamAccess.item);// 0
            pManager.AddGenericParameter("Profile", "E", "Profile", GH_ParamAccess.item);//1
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);//2
            pManager.AddTextParameter("Guid", "G", "", GH_ParamAccess.item, "");//3
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);//4
            pManager.AddTextParameter("Description", "D", "", GH_ParamAccess.item, "");//5
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");//6
            pManager.AddTextParameter("ElementType", "ET", "", GH_ParamAccess.item, "");//7

            // Only Type, Profile and Name must deliver values.
            pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pipe Fitting Type", "Type", "Pipe Fitting Type", GH_ParamAccess.item); ; // 0
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            PipeFittingTypeEnum ifcenum = PipeFittingTypeEnum.NOTDEFINED;
            IfcPipeFittingTypeEnum ifctype = new IfcPipeFittingTypeEnum();
            int i = 0;
            if (!DA.GetData(0, ref i))
                return;
            try
            {
                // For example, index 6 becomes TRANSITION and then
                // IfcPipeFittingTypeEnum.TRANSITION, because the IFC enum member is found by name,
                // not by position.
                ifcenum = (PipeFittingTypeEnum)(i);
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
            DA.GetData(3, ref name);
            // Without a Name value nothing is built and output 0 stays empty.
            if (DA.GetData(4, ref typename))
            {
                DA.GetData(5, ref description);
                DA.GetData(6, ref tag);
                DA.GetData(7, ref eltype);
                // The Guid input's text, held in name, is what getGuid receives; the type's name
                // comes from typename.
                IfcPipeFittingType product = new IfcPipeFittingType(belvaFenPriority.Instance.Database, typename, ifctype) { Guid = getGuid(name), Tag = tag, Description = description, ElementType = eltype }; product.SetMaterial(material);
                // Adds the profile's representation map to the type's RepresentationMaps.
                product.RepresentationMaps.Add((IfcRepresentationMap)ifc_profile.Value);
                setData(product);

                DA.SetData(0, new GH_IFCPipeFittingType(product));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{c1f01a7a-f4e7-46f1-bd0f-3eb998c1eb7f}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.prireVikPipeFitting; } }
        /// <summary>
        /// The value list built in RegisterInputParams and the ParamIfcPipeFittingType class both
        /// take their names from this enum.
        /// </summary>
        public enum PipeFittingTypeEnum { BEND, CONNECTOR, ENTRY, EXIT, JUNCTION, OBSTRUCTION, TRANSITION, USERDEFINED, NOTDEFINED };
    }

    /// <summary>
    /// Grasshopper parameter that holds a PipeFittingTypeEnum choice. The component above creates
    /// it, fills its named values and gives it a NOTDEFINED default.
    /// </summary>
    public class ParamIfcPipeFittingType : ggEnumParam<ggCreateIFCPipeFittingTypeSS.PipeFittingTypeEnum>
    {
        public ParamIfcPipeFittingType() { }
        /// <summary>
        /// Fixed identifier for this parameter type, separate from the component's own
        /// ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{892D3637-B2B9-4581-8BFB-6C85C7D33041}"); } }
    }
}
