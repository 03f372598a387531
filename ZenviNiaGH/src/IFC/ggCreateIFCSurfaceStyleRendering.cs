/*
 * Builds the shading part of a surface style from a required surface colour plus optional
 * rendering properties. SolveInstance reads every input, turns the specular value into a roughness
 * or an exponent, and maps the reflectance-method index to the IFC enum by name. It then decides
 * between a plain IfcSurfaceStyleShading and a full IfcSurfaceStyleRendering. The colour and the
 * chosen shader are both created in the database held by belvaFenPriority.Instance, their step ids
 * are collected, and setData receives that database with those ids.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSurfaceStyleRendering : ggGHComp
    {
        public ggCreateIFCSurfaceStyleRendering() : base(ggConstants.PluginName + "_material_create_style_rendering", "IfcSurfaceStyleRendering", "Create IfcSurfaceStyleRendering", ggConstants.PluginName, ggConstants.SubMenu_IFCStyling + "/Material/Style") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Background colour", GH_ParamAccess.item);
            pManager.AddNumberParameter("Transparency", "T", "Transparency", GH_ParamAccess.item);
            pManager.AddGenericParameter("DiffuseColour", "DC", "Surface colour when the surface is lit", GH_ParamAccess.item);
            pManager.AddGenericParameter("TransmissionColour", "TC", "transmittance colour for all light", GH_ParamAccess.item); 
            pManager.AddGenericParameter("DiffuseTransmissionColour", "DTC", "transmittance colour for diffuse transmittance", GH_ParamAccess.item);
            pManager.AddGenericParameter("ReflectionColour", "RC", "", GH_ParamAccess.item);
            pManager.AddGenericParameter("SpecularColour", "SC", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpecularRoughnessOrExponent", "SE", "Either SpecularRoughness or SpecularExponent depending on input field flag", GH_ParamAccess.item);
            pManager.AddBooleanParameter("UseRoughness", "UR", "False=> Exponents => Phong, True=> Roughness => Blinn", GH_ParamAccess.item);

            string[] values = Enum.GetNames(typeof(ReflectanceMethodEnum));
            // The default 9 is the position of NOTDEFINED in ReflectanceMethodEnum, so an unset
            // method means NOTDEFINED.
            pManager.AddIntegerParameter("ReflectanceMethod", "RM", "ReflectanceMethod" + ggGHBasic.ListPaths(values), GH_ParamAccess.item, 9);

            ggGHBasic.AddNamedValues(pManager[9] as Grasshopper.Kernel.Parameters.Param_Integer, values);
            // Every input except Colour is optional; ReflectanceMethod needs no flag because it
            // carries a default value.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcSurfaceStyleRendering", "Ifc", "IfcSurfaceStyleRendering", GH_ParamAccess.item);
        }
        /// <summary>
        /// Member order defines the integer each method is chosen by, and each name must match an
        /// IfcReflectanceMethodEnum member for the lookup in SolveInstance to succeed.
        /// </summary>
        public enum ReflectanceMethodEnum { BLINN, FLAT, GLASS, MATT, METAL, MIRROR, PHONG, PLASTIC, STRAUSS, NOTDEFINED }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            System.Drawing.Color col = System.Drawing.Color.Empty;
            // Without a colour nothing is built and the output stays empty.
            if (DA.GetData<System.Drawing.Color>(0, ref col))
            {
                double db = double.NaN;
                // Transparency stays NaN when not supplied, which the shader choice below treats
                // as unset.
                DA.GetData<double>(1, ref db);
                GH_IFCColourOrFactor diffuse = null, transmissionColour = null, diffusetransmissionColour = null, specularColour = null, reflectionColour = null;
                DA.GetData<GH_IFCColourOrFactor>(2, ref diffuse);
                DA.GetData<GH_IFCColourOrFactor>(3, ref transmissionColour);
                DA.GetData<GH_IFCColourOrFactor>(4, ref diffusetransmissionColour);
                DA.GetData<GH_IFCColourOrFactor>(5, ref reflectionColour);
                DA.GetData<GH_IFCColourOrFactor>(6, ref specularColour);
                IfcSpecularHighlightSelect sps = null;
                double num = double.NaN;
                if (DA.GetData<double>(7, ref num))
                {
                    // UseRoughness defaults to true, so an unconnected flag with SE = 0.2 gives
                    // IfcSpecularRoughness(0.2), while setting it false gives
                    // IfcSpecularExponent(0.2) instead. With SE unconnected no specular highlight
                    // is set, whatever the flag.
                    bool b = true;
                    DA.GetData<bool>(8, ref b);
                    if (b)
                        sps = new IfcSpecularRoughness(num);
                    else
                        sps = new IfcSpecularExponent(num);
                }
                IfcReflectanceMethodEnum method = IfcReflectanceMethodEnum.NOTDEFINED;
                int index = 9;
                if (DA.GetData<int>(9, ref index))
                {
                    try
                    {
                        // The integer is cast to the local enum and its name is parsed into the
                        // IFC enum, so 6 becomes PHONG; the match is by name, not by numeric
                        // value.
                        ReflectanceMethodEnum reflectanceMethod = (ReflectanceMethodEnum)index;
                        Enum.TryParse<IfcReflectanceMethodEnum>(reflectanceMethod.ToString(), out method);
                    }
                    catch (Exception) { }
                }
                List<int> usedIds = new List<int>();
                IfcColourRgb clr = new IfcColourRgb(belvaFenPriority.Instance.Database, col);
                usedIds.Add(clr.StepId);
                IfcSurfaceStyleShading shader = null;
                // Only a colour, with every other input unset and the method NOTDEFINED, produces
                // the simpler IfcSurfaceStyleShading; any one extra property switches to
                // IfcSurfaceStyleRendering.
                if (double.IsNaN(db) && diffuse == null && transmissionColour== null && diffusetransmissionColour == null && specularColour == null && reflectionColour == null && sps == null && method == IfcReflectanceMethodEnum.NOTDEFINED)
                    shader = new IfcSurfaceStyleShading(clr);
                else
                {
                    // Transparency may be NaN here when another property forced the rendering
                    // path.
                    IfcSurfaceStyleRendering r = new IfcSurfaceStyleRendering(clr) { Transparency = db, SpecularHighlight = sps, ReflectanceMethod = method };
                    shader = r;
                    // Colour-or-factor inputs are copied only when connected.
                    if (diffuse != null)
                        r.DiffuseColour = diffuse.ColourOrFactor;
                    if (transmissionColour != null)
                        r.TransmissionColour = transmissionColour.ColourOrFactor;
                    if (diffusetransmissionColour != null)
                        r.DiffuseTransmissionColour = diffusetransmissionColour.ColourOrFactor;
                    if (specularColour != null)
                        r.SpecularColour = specularColour.ColourOrFactor;
                    if (reflectionColour != null)
                        r.ReflectionColour = reflectionColour.ColourOrFactor;
                }
                usedIds.Add(shader.StepId);
                // Both branches are output through the shading wrapper, since the rendering is
                // held in the shading variable.
                DA.SetData(0, new GH_IFCSurfaceStyleShading(shader));
                setData(belvaFenPriority.Instance.Database, usedIds);
            }
        }


        public override Guid ComponentGuid { get { return new Guid("B998CC60-6287-4AE7-A4CB-97A3E70F7F8E"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IfcMaterialColour;
            }
        }
    }
}
