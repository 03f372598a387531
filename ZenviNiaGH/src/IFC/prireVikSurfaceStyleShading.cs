/*
 * Exposes the surface colour and transparency of a wrapped IFC surface style shading.
 * SolveInstance reads one input, casts its value and returns with empty outputs when the input is
 * missing or not a shading. The colour is always wrapped and output, while the transparency is
 * output only when it is set.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikSurfaceStyleShading : prireVikImportComponent
    {
        public prireVikSurfaceStyleShading() : base(ao.bla + awn.uzl(171890), awn.uzl(171796), awn.uzl(171525), ao.bkx, ao.blc + awn.uzl(171554)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(171574), awn.uzl(171765), awn.uzl(171574), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(168714), awn.uzl(168731), awn.uzl(168729), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(168744), awn.uzl(168765), awn.uzl(168744), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSurfaceStyleShading a = null;
            if (!DA.GetData(0, ref a))
                return;
            IfcSurfaceStyleShading item = a.Value as IfcSurfaceStyleShading;
            if (item == null)
                return;
            // The colour is wrapped in a colour goo with no null check, so output 0 is written on
            // every successful cast.
            DA.SetData(0, new GH_IFCColourRGB(item.SurfaceColour));
            // NaN marks an unset transparency and leaves output 1 empty; a value such as 0.5
            // passes through unchanged.
            if(!double.IsNaN(item.Transparency))
                DA.SetData(1, item.Transparency);
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(168894)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
    }
}
