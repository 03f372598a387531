/*
 * Returns an element's material, but only when its material selection is a single IfcMaterial.
 * SolveInstance casts input 0's wrapped value to IfcElement and narrows MaterialSelect with an as
 * test.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikGetElementMaterial : prireVikImportComponent
    {
        public prireVikGetElementMaterial()
          : base("prireVikGetElementMaterial", "Material", "Get the material of an element.", "IFC", "Object Data") { Hidden = true; }

        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcElement", "IfcElement", nameof(IfcElement), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Material", "Material", nameof(IfcMaterial), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCElement ghElement = null;
            // No data on input 0, or a null wrapped value, returns with the output unset.
            if (!DA.GetData(0, ref ghElement))
                return;
            IfcElement ifcElement = (IfcElement)ghElement.Value;
            if (ifcElement == null)
                return;
            // The as test yields null both for any other kind of material selection and for no
            // selection at all. Those elements give a null output instead of a material.
            IfcMaterial ifcMaterial = ifcElement.MaterialSelect as IfcMaterial;
            DA.SetData(0, (ifcMaterial == null) ? null : new GH_IFCMaterial(ifcMaterial));
        }

        public override Guid ComponentGuid { get { return new Guid("B45BD489-C2F1-4BAD-AEDC-516258438E2F"); } }
        protected override System.Drawing.Bitmap Icon { get => Properties.Resources.vgg; }
    }
}
