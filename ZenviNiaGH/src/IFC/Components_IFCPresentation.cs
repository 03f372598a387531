/*
 * Grasshopper components that build IFC presentation entities from canvas inputs: RGB colour
 * lists, indexed colour maps, surface styles and surface shading or rendering styles. Each
 * SolveInstance reads its inputs, builds the IFC entity, hands it to setData and writes it to the
 * single output wrapped in a goo type. Colour entities are created against the shared
 * belvaFenPriority.Instance.Database, and the rendering component passes that database to setData
 * together with the StepIds it collected. Two of the classes use hidden exposure, so they stay
 * loadable but are left off the toolbar.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create a new IfcColourRgbList entity
    /// </summary>
    public class ggCreateIFCColourRgbList : ggGHComp
    {        
        /// <summary>
        /// Public Constructor
        /// </summary>
        public ggCreateIFCColourRgbList() : base(belvaFenPriority.Instance.MakeName("166"), "CreateIfcColourRGBList", "Creates an IfcColourRgbList object - primarily used to assign a list of colours for triangulation", belvaFenPriority.Instance.CategoryName, AssemblyInfo.ToolsSubCategoryName)
        { }

        /// <summary>
        /// Primary exposure puts the component in the first section of its tool subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Takes a list, so each wire or panel entry becomes one colour in the resulting
            // IfcColourRgbList.
            pManager.AddColourParameter("Colours", "Colour", "Colours", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // A single item, since the whole colour list becomes one IFC entity.
            pManager.AddGenericParameter("ColourRGBList", "CRL", "ColourRGBList", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // base.SolveInstance runs before any input is read, so any work it does comes
                // before the entity is created.
                base.SolveInstance(DA);
                List<GH_Colour> ghcolours = new List<GH_Colour>();
                // When GetDataList reports failure nothing is created and the output stays empty,
                // with no runtime message.
                if (DA.GetDataList(0, ghcolours))
                {
                    // Each GH_Colour wrapper is unwrapped to its System.Drawing.Color before being
                    // passed to the constructor with the shared database, so the list order is
                    // kept as the colour order.
                    IfcColourRgbList rgbList = new IfcColourRgbList(belvaFenPriority.Instance.Database, ghcolours.Select(x => x.Value));
                    // The entity goes to setData before being wrapped for output; the wrapper is
                    // the type that ggCreateIFCIndexedColourMap expects on its colour-list input.
                    setData(rgbList);
                    DA.SetData(0, new GH_IFCColourRgbList(rgbList));
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading inputs or building the entity becomes an error
                // balloon on the component instead of reaching Grasshopper; the stack trace
                // follows the message with no separator.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error converting data:\n" + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so changing it
        /// makes existing files lose the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{DA12EC7A-F935-4b7b-B73E-02D23099D583}"); } }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vfc; }
        }
    }

    /// <summary>
    /// Component to create a new IfcIndexedColourMap entity
    /// </summary>
    public class ggCreateIFCIndexedColourMap : ggGHComp
    {        
        /// <summary>
        /// Public Constructor
        /// </summary>
        public ggCreateIFCIndexedColourMap() : base(belvaFenPriority.Instance.MakeName("223"), "CreateIfcIndexedColourMap", "Creates an IfcIndexedColourMap object - primarily used to assign colours to an IfcTriangulatedFaceSet", belvaFenPriority.Instance.CategoryName, AssemblyInfo.ToolsSubCategoryName)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Generic input, so any goo is accepted here and its type is only checked when the
            // value is cast in SolveInstance.
            pManager.AddGenericParameter("IfcTessellatedFaceSet", "TFS", "IfcTessellatedFaceSet, typically obtained from Brep.ToTessellatedFaceSet component", GH_ParamAccess.item);
            pManager.AddNumberParameter("Opacity", "Op", "Opacity", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcColourRGBList", "CRL", "IfcColourRgbList obtained from ggCreateIFCColourRgbList component", GH_ParamAccess.item);
            // One integer per face, each an index into the colour list; for example indices 0,0,1
            // give the first two faces colour 0 and the third colour 1.
            pManager.AddIntegerParameter("Index", "Ind", "Index into the IfcColourRgbList for each face of the IfcTriangulatedFaceSet", GH_ParamAccess.list);
            // Only opacity is marked optional; the face set, colour list and index list are all
            // required by the guard in SolveInstance.
            Params.Input[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ColourMap", "CMap", "IfcIndexedColourMap", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCTessellatedFaceSet tfs = null;
                GH_IFCColourRgbList crgb = null;
                List<int> index = new List<int>();
                // The && chain stops at the first input that cannot be read, so a missing face
                // set, colour list or index list produces no output and no message.
                if (DA.GetData(0, ref tfs) && DA.GetData(2, ref crgb) && DA.GetDataList(3, index))
                {
                    // The as casts yield null instead of throwing when a wrapper holds a different
                    // entity type; the colour map is built from the face set, the colour list and
                    // the face indices.
                    IfcIndexedColourMap indexedColourMap = new IfcIndexedColourMap(tfs.Value as IfcTessellatedFaceSet, crgb.Value as IfcColourRgbList, index);
                    setData(indexedColourMap);
                    // Output goes through the general GH_IFCEntity wrapper rather than a
                    // colour-map-specific one.
                    DA.SetData(0, new GH_IFCEntity(indexedColourMap));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the inputs or the constructor becomes an error balloon
                // holding the message and stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error converting data" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{E54E7FFE-A0F6-4dad-95FD-ACEA52198C0F}"); } }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vfc; }
        }
    }
 
    /// <summary>
    /// Component to create a new IfcSurfaceStyle entity
    /// </summary>
    public class ggCreateIFCSurfaceStyle : ggGHComp
    {        
        /// <summary>
        /// Public Constructor
        /// </summary>
        public ggCreateIFCSurfaceStyle() : base(belvaFenPriority.Instance.MakeName("183"), "CreateIfcSurfaceStyle", "Creates an IfcSurfaceStyle object - primarily used to assign name and by default Shading", belvaFenPriority.Instance.CategoryName, AssemblyInfo.PresentationSubCategoryName)
        { }
        /// <summary>
        /// Secondary exposure places this component in the second section of the presentation
        /// subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Name defaults to an empty string, so the input may stay unconnected.
            pManager.AddTextParameter("Name", "n", "Style name", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("IsShading", "S", "Is Shading", GH_ParamAccess.item, true);
            // The enum names are written into the input description and attached as named values,
            // so the user can pick a side by name while the parameter still carries the integer.
            string[] sides = Enum.GetNames(typeof(IfcSurfaceSide));
            // The default is the integer value of BOTH, so an unconnected input styles both sides.
            pManager.AddIntegerParameter("Side", "Sd", "Style Surface:\n" + ggGHBasic.ListPaths(sides), GH_ParamAccess.item, (int)IfcSurfaceSide.BOTH);
            // Index 2 is the Side parameter, the third one registered above.
            ggGHBasic.AddNamedValues(pManager[2] as Param_Integer, sides);
            pManager.AddGenericParameter("ShadingStyle", "SS", "IfcSurfaceStyleShading \n\nObtained from Create IfcSurfaceStyleShading component.\nEmbedded as appropriate in surface style.", GH_ParamAccess.item);
            pManager.AddGenericParameter("LightingStyle", "LS", "IfcSurfaceStyleLighting\n\nObtained from Create IfcSurfaceStyleLighting component.\nEmbedded as appropriate in surface style.", GH_ParamAccess.item);
            pManager.AddGenericParameter("RefractionStyle", "RS", "IfcSurfaceStyleRefraction\n\nObtained from Create IfcSurfaceStyleRefraction component.\nEmbedded as appropriate in surface style.", GH_ParamAccess.item);
            // Shading, lighting and refraction are optional here; SolveInstance then needs at
            // least shading or refraction to build a style.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SurfaceStyle", "SS", "IfcSurfaceStyle obtained from the setup", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Name and shading flag get defaults first, so a failed read leaves these values.
            string styleName = "";
            bool isShading = true;
            DA.GetData(0, ref styleName);
            DA.GetData(1, ref isShading);
            base.SolveInstance(DA);
            int s = 0;
            IfcSurfaceSide side = IfcSurfaceSide.BOTH;
            // The integer is cast straight to IfcSurfaceSide; if no value is read the side stays
            // BOTH.
            if (DA.GetData(2, ref s))
                try { side = (IfcSurfaceSide)s; }
                catch (Exception) { }

            // Input 4 (lighting) is read as generic data and passed on when it holds an
            // IfcSurfaceStyleLighting.
            GH_IFCSurfaceStyleShading GH_shadingStyle = null;
            // A null wrapper after this read means no shading style was supplied.
            DA.GetData(3, ref GH_shadingStyle);

            IGH_Goo GH_lightingStyle = null;
            DA.GetData(4, ref GH_lightingStyle);

            GH_IFCSurfaceStyleRefraction GH_refractionStyle = null;
            // Refraction uses its own wrapper type, read the same way as shading.
            DA.GetData(5, ref GH_refractionStyle);
            
            // Lighting alone does not build a style; at least one of shading or refraction must be
            // present, otherwise only a warning is raised and the output stays empty.
            if (GH_shadingStyle != null || GH_refractionStyle != null)
            {
                // The constructor arguments are, in order: name, side, shading, lighting,
                // refraction, and two trailing nulls. A wrapper whose value is not of the expected
                // type becomes null through the "as" cast instead of throwing.
                IfcSurfaceStyle surfaceStyle = new IfcSurfaceStyle(styleName, side, GH_shadingStyle == null ? null : GH_shadingStyle.Value as IfcSurfaceStyleShading, GH_lightingStyle == null ? null : GH_lightingStyle.ScriptVariable() as IfcSurfaceStyleLighting
                    , GH_refractionStyle == null ? null : GH_refractionStyle.Value as IfcSurfaceStyleRefraction, null, null);
                // Output goes through GH_IFCPresentationStyle.Convert, unlike the other components
                // here, which construct their wrapper directly.
                DA.SetData(0, GH_IFCPresentationStyle.Convert(surfaceStyle));
                setData(surfaceStyle);
            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Not provided either Shading nor Refraction style");
        }

        public override Guid ComponentGuid { get { return new Guid("{A5FC0AA6-F7AA-4526-BA50-E3FA56A1C05C}"); } }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vez; }
        }
    }

    public class ggCreateIFCSurfaceStyleSS_OBSOLETE : ggGHComp
    {        
        public ggCreateIFCSurfaceStyleSS_OBSOLETE() : base(belvaFenPriority.Instance.MakeName("155"), "CreateIfcSurfaceStyle", "Creates an IfcSurfaceStyle object - primarily used to \n\nSuperseded by identically named component", belvaFenPriority.Instance.CategoryName, AssemblyInfo.PresentationSubCategoryName)
        { }
        /// <summary>
        /// Hidden exposure keeps the component loadable in saved definitions while leaving it off
        /// the toolbar.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] sides = Enum.GetNames(typeof(IfcSurfaceSide));
            pManager.AddIntegerParameter("Side", "Sd", "Style Surface:\n" + ggGHBasic.ListPaths(sides), GH_ParamAccess.item, (int)IfcSurfaceSide.BOTH);
            // Here Side is registered first, so its named values are attached to parameter 0.
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, sides);
            pManager.AddGenericParameter("ShadingStyle", "SS", "IfcSurfaceStyleShading \n\nObtained from Create IfcSurfaceStyleShading component.\nEmbedded as appropriate in surface style.", GH_ParamAccess.item);
            pManager.AddGenericParameter("LightingStyle", "LS", "IfcSurfaceStyleLighting\n\nObtained from Create IfcSurfaceStyleLighting component.\nEmbedded as appropriate in surface style.", GH_ParamAccess.item);
            pManager.AddGenericParameter("RefractionStyle", "RS", "IfcSurfaceStyleRefraction\n\nObtained from Create IfcSurfaceStyleRefraction component.\nEmbedded as appropriate in surface style.", GH_ParamAccess.item);
            // Every input after Side is optional, and Side has a default value.
            Params.Input[1].Optional = Params.Input[2].Optional = Params.Input[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SurfaceStyle", "SS", "IfcSurfaceStyle obtained from the setup", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {          
                base.SolveInstance(DA);
                int s = 0;
                IfcSurfaceSide side = IfcSurfaceSide.BOTH;
                // As in the newer component, an unread side leaves BOTH in place.
                if (DA.GetData(0, ref s))
                    try { side = (IfcSurfaceSide)s; }
                    catch (Exception) { }
                GH_IFCSurfaceStyleShading GH_shadingStyle = null;
                // Only the shading input decides whether a style is built.
                if(DA.GetData(1, ref GH_shadingStyle))
                {
                    // The style gets an empty name, and the lighting, refraction and two trailing
                    // constructor arguments are passed as null.
                    IfcSurfaceStyle surfaceStyle = new IfcSurfaceStyle("", side, GH_shadingStyle == null ? null : GH_shadingStyle.Value as IfcSurfaceStyleShading, null, null, null, null);
                    DA.SetData(0, GH_IFCPresentationStyle.Convert(surfaceStyle));
                    setData(surfaceStyle);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Not provided either Shading nor Refraction style");
                }           
        }

        public override Guid ComponentGuid { get { return new Guid("{A3FC9C0C-3FB0-4681-8019-5C86287104A9}"); } }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vez; }
        }
    }
    /// <summary>
    /// Component to create a new IfcSurfaceStyleRendering entity
    /// </summary>
    public class ggCreateIFCSurfaceStyleRendering_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Names in this enum are shown as named values on the Reflectance input and are matched by
        /// name to IfcReflectanceMethodEnum; for example, input 6 is PHONG, counting BLINN as 0,
        /// and NOTDEFINED is 9.
        /// </summary>
        public enum ReflectanceMethodEnum
        {
            BLINN,
            FLAT,
            GLASS,
            MATT,
            METAL,
            MIRROR,
            PHONG,
            PLASTIC,
            STRAUSS,
            NOTDEFINED
        }
        
        /// <summary>
        /// Public Constructor
        /// </summary>
        public ggCreateIFCSurfaceStyleRendering_OBSOLETE() : base(belvaFenPriority.Instance.MakeName("172"), "CreateIfcSurfaceStyleRendering", "Creates an IfcSurfaceStyleRendering object - primarily used to specify colors of Shading\n\nSuperseded by Create IfcSurfaceStyle component", belvaFenPriority.Instance.CategoryName, AssemblyInfo.PresentationSubCategoryName)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Surface colour is the only required input; when it cannot be read nothing is built.
            pManager.AddColourParameter("SurfaceColor", "s", "Colour", GH_ParamAccess.item);
            pManager.AddNumberParameter("Transparency", "t", "Transparency to be applied", GH_ParamAccess.item);
            pManager.AddColourParameter("DiffuseColor", "d", "Diffuse colour", GH_ParamAccess.item);
            pManager.AddColourParameter("TransmissionColor", "ts", "Transmission color", GH_ParamAccess.item);
            pManager.AddColourParameter("DiffuseTransmissionColor", "dt", "Diffuse Transmission color", GH_ParamAccess.item);
            pManager.AddColourParameter("ReflectionColor", "rc", "Reflection color", GH_ParamAccess.item);
            pManager.AddColourParameter("SpecularColor", "sc", "Specular color", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpecularHighlight", "sh", "Specular Highlight color", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsSpecularRoughness", "sh", "Specular highlight roughness", GH_ParamAccess.item);
            string[] codes = Enum.GetNames(typeof(ReflectanceMethodEnum));            
            // Defaults to the integer value of NOTDEFINED, which is one of the things that lets a
            // plain shading style be produced.
            pManager.AddIntegerParameter("Reflectance", "rm", "Reflectance method\n" + ggGHBasic.ListPaths(codes)
                , GH_ParamAccess.item, (int)ReflectanceMethodEnum.NOTDEFINED);
            // Index 9 is the Reflectance parameter, the tenth one registered.
            ggGHBasic.AddNamedValues(pManager[9] as Param_Integer, codes);
            // Inputs 1 to 8 are optional, input 0 is required and input 9 has a default, so every
            // input other than the surface colour can be left unconnected.
            Params.Input[1].Optional = Params.Input[2].Optional = Params.Input[3].Optional = Params.Input[4].Optional = Params.Input[5].Optional = Params.Input[6].Optional = true;
            Params.Input[7].Optional = Params.Input[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ShadingStyle", "SS", "IfcSurfaceStyleRendering", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // Color.Empty is only a starting value; each colour is used only when its GetData
                // call succeeds.
                Color surfaceColor = Color.Empty, diffuseColor = Color.Empty, transmissionColor = Color.Empty, diffuseTransmissionColor = Color.Empty, reflectionColor = Color.Empty, specularColor = Color.Empty;
                // These stay null unless their input is given, and that null state is what the
                // plain-or-rendering test below checks.
                IfcColourRgb diffuseColorRGB = null, transmissionColorRGB = null, diffuseTransmissionColorRGB = null, reflectionColorRGB = null, specularColorRGB = null;
                // NaN marks transparency as not supplied, because 0 is a valid transparency value.
                double transparency = double.NaN, specularHighlight = 0;
                // Defaults to true, so a highlight value with input 8 unconnected becomes an
                // IfcSpecularRoughness.
                bool useSpecularRoughness = true;
                IfcReflectanceMethodEnum reflectanceMethod = IfcReflectanceMethodEnum.NOTDEFINED;
                ReflectanceMethodEnum rm = ReflectanceMethodEnum.NOTDEFINED;
                // Collects the StepId of each entity this run creates, for the setData call at the
                // end.
                List<int> ids = new List<int>();
                IfcSpecularHighlightSelect specularHighlightType = null;
                if (DA.GetData(0, ref surfaceColor))
                {
                    DA.GetData(1, ref transparency);
                    // Each optional colour becomes its own IfcColourRgb in the shared database as
                    // soon as it is read, and its StepId is recorded.
                    if (DA.GetData(2, ref diffuseColor))
                    {
                        diffuseColorRGB = new IfcColourRgb(belvaFenPriority.Instance.Database, diffuseColor);
                        ids.Add(diffuseColorRGB.StepId);
                    }
                    if (DA.GetData(3, ref transmissionColor))
                    {
                        transmissionColorRGB = new IfcColourRgb(belvaFenPriority.Instance.Database, transmissionColor);
                        ids.Add(transmissionColorRGB.StepId);
                    }
                    if (DA.GetData(4, ref diffuseTransmissionColor))
                    {
                        diffuseTransmissionColorRGB = new IfcColourRgb(belvaFenPriority.Instance.Database, diffuseTransmissionColor);
                        ids.Add(diffuseTransmissionColorRGB.StepId);
                    }
                    if (DA.GetData(5, ref reflectionColor))
                    {
                        reflectionColorRGB = new IfcColourRgb(belvaFenPriority.Instance.Database, reflectionColor);
                        ids.Add(reflectionColorRGB.StepId);
                    }
                    if (DA.GetData(6, ref specularColor))
                    {
                        specularColorRGB = new IfcColourRgb(belvaFenPriority.Instance.Database, specularColor);
                        ids.Add(specularColorRGB.StepId);
                    }
                    // A highlight entity exists only when a number is given; for example 0.5 with
                    // input 8 false gives IfcSpecularExponent(0.5), and with input 8 true or
                    // unconnected gives IfcSpecularRoughness(0.5).
                    if (DA.GetData(7, ref specularHighlight))
                    {
                        DA.GetData(8, ref useSpecularRoughness);
                        if (useSpecularRoughness)
                            specularHighlightType = new IfcSpecularRoughness(specularHighlight);
                        else
                            specularHighlightType = new IfcSpecularExponent(specularHighlight);
                    }
                    int m = 0;
                    if (DA.GetData(9, ref m))
                        try 
                        { 
                            // The integer is cast to the local enum and then converted to the IFC
                            // enum through its name, so the two enums are matched by name and not
                            // by numeric order.
                            rm = (ReflectanceMethodEnum)m;
                            Enum.TryParse(rm.ToString(), out reflectanceMethod);
                        }
                        catch (Exception) { }

                    // The surface colour entity is created after the optional colours, so its
                    // StepId follows theirs in ids.
                    IfcColourRgb surfaceColorRgb = new IfcColourRgb(belvaFenPriority.Instance.Database, surfaceColor);
                    ids.Add(surfaceColorRgb.StepId);
                    IfcSurfaceStyleShading shadingStyle = null;
                    // With only a surface colour given, every other value is still at its unset
                    // default and a plain IfcSurfaceStyleShading is built; any one extra value,
                    // such as a transparency of 0.3, switches to IfcSurfaceStyleRendering.
                    if (double.IsNaN(transparency) && diffuseColorRGB == null && transmissionColorRGB == null
                        && diffuseTransmissionColorRGB == null && specularColorRGB == null && reflectionColorRGB == null
                        && specularHighlightType == null && (int)reflectanceMethod == (int)IfcReflectanceMethodEnum.NOTDEFINED)
                        shadingStyle = new IfcSurfaceStyleShading(surfaceColorRgb);
                    else
                        shadingStyle = new IfcSurfaceStyleRendering(surfaceColorRgb)
                        {
                            Transparency = transparency,
                            DiffuseColour = diffuseColorRGB,
                            TransmissionColour = transmissionColorRGB,
                            DiffuseTransmissionColour = diffuseTransmissionColorRGB,
                            SpecularColour = specularColorRGB,
                            ReflectionColour = reflectionColorRGB,
                            SpecularHighlight = specularHighlightType,
                            ReflectanceMethod = reflectanceMethod
                        };
                    // The style's StepId is added last, after all the colour entities it refers
                    // to.
                    ids.Add(shadingStyle.StepId);
                    // Either result is wrapped in GH_IFCSurfaceStyleShading, because the rendering
                    // object is held in the shading-typed variable.
                    DA.SetData(0, new GH_IFCSurfaceStyleShading(shadingStyle));
                    // This overload gets the database and the collected StepIds instead of a
                    // single entity.
                    setData(belvaFenPriority.Instance.Database, ids);
                }                
            }
            catch (Exception ex)
            {
                // Errors from any of the constructors become an error balloon with message and
                // stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error converting data\n" + ex.Message + ex.StackTrace);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("{EDA411F0-BA3E-40b8-B8A7-4462A3B2DC7E}"); } }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // Shares its icon with the two surface style components.
            get { return Properties.Resources.vez; }
        }
    }
}
