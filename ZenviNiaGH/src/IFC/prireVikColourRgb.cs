/*
 * Unpacks an IFC RGB colour arriving from other components into its name text and a Grasshopper
 * colour, and writes nothing when the input is missing or does not hold an IfcColourRgb.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikColourRgb : prireVikImportComponent
    {
        public prireVikColourRgb() : base("gg-IFCColourRgb", "ColourRgb", "Imports IFC Colour Rgb", ExposureCategory, ExposureSubCategory)
        {
            // Turns off this component's viewport preview by default.
            Hidden = true;
        }
        /// <summary>
        /// Tertiary places the component in the third group of the plugin's toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Colour Rgb", "Colour Rgb", "Colour Rgb", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddColourParameter("Colour", "", "Colour", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCColourRGB goo = null;
            // GetData returns false when the input has no item, so both outputs stay empty.
            if (DA.GetData(0, ref goo))
            {
                IfcColourRgb irgb = goo.Value as IfcColourRgb;
                if (irgb != null)
                {
                    DA.SetData(0, irgb.Name);
                    DA.SetData(1, irgb.Colour);
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{ad4c8ac3-6f97-4ab4-b5d0-fe2bd5f9a766}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_mappeditem;
    }
}
