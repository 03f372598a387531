/*
 * Breaks a wrapped IFC surface style into its name, its side setting and up to five style
 * elements, each sent to its own output. SolveInstance reads one input, casts its value and
 * returns with empty outputs when the input is absent or not a surface style. After writing the
 * name and side, it walks the style's elements and routes each by its concrete type: shading to
 * output 2, lighting to 3, refraction to 4, textures to 5 and an externally defined style to 6.
 * Element kinds that do not appear leave their outputs empty.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikSurfaceStyle : prireVikImportComponent
    {
        public prireVikSurfaceStyle() : base(ao.bla + awn.uzl(171428), awn.uzl(171455), awn.uzl(171079), ao.bkx, ao.blc + awn.uzl(171101)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(171105), awn.uzl(171121), awn.uzl(171105), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output 0 carries the name and output 1 the side as text, followed by one output per
            // element kind in the order SolveInstance fills them.
            pManager.AddTextParameter(awn.uzl(171135), awn.uzl(171128), awn.uzl(171135), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(171014), awn.uzl(171011), awn.uzl(171009), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(171017), awn.uzl(171011), awn.uzl(171025), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(171048), awn.uzl(171057), awn.uzl(171071), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(171223), awn.uzl(171226), awn.uzl(171224), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(171262), awn.uzl(171143), awn.uzl(171141), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(171161), awn.uzl(171180), awn.uzl(171178), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSurfaceStyle a = null;
            if (!DA.GetData(0, ref a))
                return;
            IfcSurfaceStyle item = a.Value as IfcSurfaceStyle;
            if (item == null)
                return;
            DA.SetData(0, item.Name);
            // The side enum is output as its member name from ToString.
            DA.SetData(1, item.Side.ToString());
            // An element that matches none of the five tests is ignored.
            foreach(IfcSurfaceStyleElementSelect sss in item.Styles)
            {
                // Shading and refraction get dedicated wrappers, while lighting, textures and
                // externally defined styles are wrapped as plain entity goo.
                if (sss is IfcSurfaceStyleShading)
                    DA.SetData(2, new GH_IFCSurfaceStyleShading(sss as IfcSurfaceStyleShading));
                else if (sss is IfcSurfaceStyleLighting)
                    DA.SetData(3, new GH_IFCEntity((IfcSurfaceStyleLighting)sss));
                else if (sss is IfcSurfaceStyleRefraction)
                    DA.SetData(4, new GH_IFCSurfaceStyleRefraction((IfcSurfaceStyleRefraction)sss));
                else if (sss is IfcSurfaceStyleWithTextures)
                    DA.SetData(5, new GH_IFCEntity((IfcSurfaceStyleWithTextures)sss));
                else if (sss is IfcExternallyDefinedSurfaceStyle)
                    DA.SetData(6, new GH_IFCEntity((IfcExternallyDefinedSurfaceStyle)sss));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(171851)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
