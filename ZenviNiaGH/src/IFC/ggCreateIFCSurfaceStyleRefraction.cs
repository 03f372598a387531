/*
 * Creates an IfcSurfaceStyleRefraction from an optional refraction index and an optional
 * dispersion factor in the database held by belvaFenPriority.Instance, registers it through
 * setData and sends it to the single output.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSurfaceStyleRefraction : ggGHComp
    {
        public ggCreateIFCSurfaceStyleRefraction() : base(ggConstants.PluginName + "_material_create_style_refraction", "IfcSurfaceStyleRefraction", "Create IfcSurfaceStyleRefraction", ggConstants.PluginName, ggConstants.SubMenu_IFCStyling + "/Material/Style") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("RefractionIndex", "RI", "General measure of optical density", GH_ParamAccess.item);
            pManager.AddNumberParameter("DispersionFactor", "DF", "Abbe number", GH_ParamAccess.item);

            // Both inputs are optional, so the solve runs with either or neither connected.
            pManager[0].Optional = pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcSurfaceStyleRefraction", "Ifc", "IfcSurfaceStyleRefraction", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double dRefractionIndex = double.NaN;
            if (!DA.GetData<double>(0, ref dRefractionIndex))
                dRefractionIndex = double.NaN;
            double dDispersionFactor = double.NaN;
            if (!DA.GetData<double>(1, ref dDispersionFactor))
                dDispersionFactor = double.NaN;
            // At least one of the two values must be supplied; with both inputs empty the
            // component outputs nothing. For example, RI = 1.5 with DF unconnected yields a
            // refraction whose dispersion factor stays NaN.
            if (!(double.IsNaN(dRefractionIndex) && double.IsNaN(dDispersionFactor)))
            {
                // Values are written straight into the fields, so NaN passes through unchanged.
                IfcSurfaceStyleRefraction refraction = new IfcSurfaceStyleRefraction(belvaFenPriority.Instance.Database) { mRefractionIndex = dRefractionIndex, mDispersionFactor = dDispersionFactor };
                setData(refraction);
                DA.SetData(0, new GH_IFCSurfaceStyleRefraction(refraction));
            }
        }


        public override Guid ComponentGuid { get { return new Guid("C66EFC7D-2920-4223-89C8-6AAEAEB91C59"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IfcMaterialColour;
            }
        }
    }
}
