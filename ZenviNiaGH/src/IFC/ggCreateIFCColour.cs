/*
 * Wraps a Grasshopper colour as an IfcColourRgb entity in the database reached through
 * belvaFenPriority.Instance and outputs it as GH_IFCColourRGB. The base SolveInstance runs first,
 * then the single colour input is read. The new entity goes to setData before it is output. Any
 * exception becomes an error message on the component carrying the exception message and stack
 * trace.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCColour : ggGHComp
    {
        public ggCreateIFCColour() : base(Strings.General_Category, Strings.IFCColourRgb_Name, Strings.IFCColourRgb_Description, Strings.IFC_Tab, Strings.Tesselation_Category_Alt) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddColourParameter(Strings.IFCColourRgb_Colour, Strings.IFCColourRgb_Colour, Strings.IFCColourRgb_Colour, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.IFCColourRgb_Rgb, Strings.IFCColourRgb_Description, Strings.IFCColourRgb_Rgb, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_Colour color = null;
                // GetData returns false when the input holds nothing, so an empty input leaves the
                // output empty instead of building a colour from a null color.
                if (!DA.GetData(0, ref color))
                    return;
                IfcColourRgb colour = new IfcColourRgb(belvaFenPriority.Instance.Database, color.Value);
                setData(colour);
                DA.SetData(0, new GH_IFCColourRGB(colour));
            }
            catch (Exception err)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.RuntimeErrorGeometryProcessing + err.Message + err.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            // The GUID identifies the component in saved definitions, so it must not change.
            get { return new Guid("{10085A26-8A38-47FA-956B-07E8E6CA5A15}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ggCreateIFCMaterial;
            }
        }
    }
}
