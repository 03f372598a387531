/*
 * Creates an IFC pipe fitting type for a bend from a nominal diameter and a bend angle, with an
 * optional material and text attributes. SolveInstance stops unless both numbers arrive, then
 * builds the type only when Name gives a value. Diameter and angle go straight to the
 * IfcPipeFittingType constructor; no predefined enum or representation map is used. The result
 * goes to setData and is output as a GH_IFCPipeFittingType.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPipeFittingTypeBend : ggGuidCompIFC
    {
        public ggCreateIFCPipeFittingTypeBend() : base(belvaFenPriority.Instance.Database + ".UI.IFC.Product", "IfcPipeFittingType\nBend", "Creates 'IfcPipeFittingType' object of type bend.", ggRhinoIFC.CATEGORY_SCHEMA_PRODUCT, ggRhinoIFC.SUBCATEGORY_TYPE_PRODUCT)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("NominalDiameter", "D", "NominalDiameter", GH_ParamAccess.item);//0
            // Defaults to π/2, about 1.5708, so the angle need not be wired.
            pManager.AddNumberParameter("BendAngle", "A", "BendAngle", GH_ParamAccess.item, Math.PI / 2);//1
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);//2
            pManager.AddTextParameter("Guid", "G", "", GH_ParamAccess.item, "");//3
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);//4
            pManager.AddTextParameter("Description", "D", "", GH_ParamAccess.item, "");//5
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");//6
            // NominalDiameter and Name must be supplied. The angle has its default, and the other
            // inputs are optional.
            pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pipe Fitting Type", "Type", "Pipe Fitting Type", GH_ParamAccess.item); ; // 0
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Number gh_Diameter = null;
            GH_Number gh_BendAngle = null;
            // The || short-circuits, so the angle is not read when the diameter is missing. Either
            // failure ends the solve with no output.
            if (!DA.GetData(0, ref gh_Diameter) || !DA.GetData(1, ref gh_BendAngle)) return;
            GH_IFCMaterial gh_material = null;
            IfcMaterial material = null;
            if (DA.GetData(2, ref gh_material))
                material = (IfcMaterial)gh_material.Value;

            string name = "";
            string typename = "";
            string description = "";
            string tag = "";
            // Holds the Guid input's text, which getGuid receives below.
            DA.GetData(3, ref name);
            if (DA.GetData(4, ref typename))
            {
                DA.GetData(5, ref description);
                DA.GetData(6, ref tag);
                // No predefined type is passed here; this is the constructor that takes diameter
                // and angle.
                IfcPipeFittingType product = new IfcPipeFittingType(belvaFenPriority.Instance.Database, typename, gh_Diameter.Value, gh_BendAngle.Value)
                { Guid = getGuid(name), Description = description, Tag = tag }; product.SetMaterial(material);
                setData(product);

                DA.SetData(0, new GH_IFCPipeFittingType(product));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{37f02dc8-0ba2-4c40-a841-945b34ce4d88}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.prireVikPipeFitting; } }
    }
}
