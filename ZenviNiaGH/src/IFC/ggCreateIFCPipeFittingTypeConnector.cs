/*
 * Creates an IFC pipe fitting type fixed to the CONNECTOR predefined type, with no geometry input,
 * only a material and text attributes. SolveInstance reads the optional material and Guid text,
 * then builds the type only when Name gives a value. It sets Guid, Description and Tag, attaches
 * the material, passes the type to setData and outputs it as a GH_IFCPipeFittingType.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPipeFittingTypeConnector : ggGuidCompIFC
    {
        public ggCreateIFCPipeFittingTypeConnector() : base(belvaFenPriority.Instance.Database + ".UI.IFC.Product", "IfcPipeFittingType \nConnector", "Creates 'IfcPipeFittingType' object.", ggRhinoIFC.CATEGORY_SCHEMA_PRODUCT, ggRhinoIFC.SUBCATEGORY_TYPE_PRODUCT)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);//0
            pManager.AddTextParameter("Guid", "G", "", GH_ParamAccess.item, "");//1
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);//2
            pManager.AddTextParameter("Description", "D", "", GH_ParamAccess.item, "");//3
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");//4

            // Name, at index 2, is the only required input.
            pManager[0].Optional = pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pipe Fitting Type", "Type", "Pipe Fitting Type", GH_ParamAccess.item); ; // 0
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCMaterial gh_material = null;
            IfcMaterial material = null;
            if (DA.GetData(0, ref gh_material))
                material = (IfcMaterial)gh_material.Value;

            string name = "";
            string typename = "";
            string description = "";
            string tag = "";
            DA.GetData(1, ref name);
            if (DA.GetData(2, ref typename))
            {
                DA.GetData(3, ref description);
                DA.GetData(4, ref tag);
                // The predefined type is always CONNECTOR; there is no type input to change it.
                IfcPipeFittingType product = new IfcPipeFittingType(belvaFenPriority.Instance.Database, typename, IfcPipeFittingTypeEnum.CONNECTOR)
                { Guid = getGuid(name), Description = description, Tag = tag }; product.SetMaterial(material);
                setData(product);

                DA.SetData(0, new GH_IFCPipeFittingType(product));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{1582f853-90e7-4bcc-92f0-01a88402e570}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.prireVikPipeFitting; } }
    }
}
