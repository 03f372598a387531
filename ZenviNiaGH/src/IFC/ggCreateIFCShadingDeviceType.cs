/*
 * Builds an IFC shading device type from a required representation map plus an optional material
 * and text inputs, and emits it on the single output. SolveInstance reads the inputs in
 * registration order with a running index and maps the chosen ShadingDeviceTypeEnum value to
 * IfcShadingDeviceTypeEnum by name. It then creates the type in the shared
 * belvaFenPriority.Instance.Database, attaches the map, passes the type itself to setData and
 * outputs it wrapped as a GH_IFCTypeProduct.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCShadingDeviceType : ggGuidCompIFC
    {
        public ggCreateIFCShadingDeviceType() : base(prireVik.ComponentPrefix + "ShadingDeviceType", "ShadingDeviceType", "Create IFC Element Type for Shading Device", prireVik.ModelSetup, prireVik.SubCategoryPrefix + "20. Shading Devices") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        
        /// <summary>
        /// The input order is fixed and must match the reads in SolveInstance: type,
        /// RepresentationMap, Material, GUID, Name, Description, Tag, ObjectType.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcShadingDeviceType t = new ParamIfcShadingDeviceType();
            string[] ss = Enum.GetNames(typeof(ShadingDeviceTypeEnum));
            ggGHBasic.AddNamedValues(t, ss);
            t.PersistentData.Append(new GH_Integer((int)ShadingDeviceTypeEnum.NOTDEFINED));
            pManager.AddParameter(t, "ContextTypes", "Tag", "Element context (owning MEP context) for which this type is defined", GH_ParamAccess.item);
            pManager.AddGenericParameter("RepresentationMap", "RepresentationMap", "Representation (must be of type RepresentationMap)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "GUID for Element Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ObjectType", "ObjectType", "ObjectType for style, default 'Shading Device'", GH_ParamAccess.item);
            // Every input from Material onward is marked optional, Name included, yet
            // SolveInstance returns with no output when Name is missing; the type and
            // RepresentationMap inputs stay required.
            for (int i = 2; i < pManager.ParamCount; ++i)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ShadingDevice", "ShadingDevice", "ShadingDevice", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            int index = 0, value = 0;
            IfcShadingDeviceTypeEnum select = default(IfcShadingDeviceTypeEnum);
            ShadingDeviceTypeEnum sdt = ShadingDeviceTypeEnum.NOTDEFINED;
            if (DA.GetData(index++, ref value))
            {
                try
                {
                    // The integer is cast to the local enum and parsed by name. For example, 1
                    // gives SHUTTER, which is looked up as IfcShadingDeviceTypeEnum.SHUTTER; if
                    // parsing fails, select is left at its default value.
                    sdt = (ShadingDeviceTypeEnum)value;
                    Enum.TryParse(sdt.ToString(), out select);
                }
                catch (Exception) { }

                GH_IFCRepresentationMap rep = null;
                // Without a representation map, nothing is output.
                if (!DA.GetData(index++, ref rep))
                    return;
                IfcMaterialSelect material = null;
                GH_IFCMaterial mater = null;
                // When no material is given, or the value is not an IfcMaterialSelect, material
                // stays null and the type carries no material.
                if (DA.GetData(index++, ref mater))
                    material = mater.Value as IfcMaterialSelect;
                string n = "", name = "", des = "", t = "", elementtype = "";
                DA.GetData(index++, ref n);
                if (!DA.GetData(index++, ref name))
                    return;
                DA.GetData(index++, ref des);
                DA.GetData(index++, ref t);
                IfcRepresentationMap r = rep.Value as IfcRepresentationMap;
                IfcShadingDeviceType type = new IfcShadingDeviceType(belvaFenPriority.Instance.Database, name, select) { Guid = getGuid(n), Description = des, Tag = t , MaterialSelect = material};
                // ObjectType replaces ElementType only when it is supplied and non-empty.
                if (DA.GetData(index++, ref elementtype) && !string.IsNullOrEmpty(elementtype))
                    type.ElementType = elementtype;
                
                // The map is added after the type is built and before the type is registered
                // through setData and output.
                type.RepresentationMaps.Add(r);
                setData(type);
                DA.SetData(0, new GH_IFCTypeProduct(type));
                
            }
        }

        public override Guid ComponentGuid { get { return new Guid("FED68F7C-89D3-4189-B714-4FE489148B80"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vde; } }

        /// <summary>
        /// Its names are offered on the first input in value order and are matched to
        /// IfcShadingDeviceTypeEnum by text; the default input is NOTDEFINED, which is 4.
        /// </summary>
        public enum ShadingDeviceTypeEnum
        {
            JALOUSIE = 0,
            SHUTTER = 1,
            AWNING = 2,
            USERDEFINED = 3,
            NOTDEFINED = 4,
        }
    }
}
