/*
 * Builds fill styling entities. One component gathers a list of fill style selections into an IFC
 * fill area style. The other builds an externally defined hatch style from up to three text
 * inputs. The fill area style is constructed from the list alone and passed whole to `setData`.
 * The hatch style is created in `belvaFenPriority.Instance.Database`. Each result is wrapped in a
 * Grasshopper goo type for its output.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GHG = Grasshopper.GUI.Canvas;
using Rhino.Geometry;
using ZenviNia.Ifc;
#endregion Usings

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCFillAreaStyle : ggGHComp
    {
        public ggCreateIFCFillAreaStyle() : base("CreateIFCFillAreaStyle", "FASt", "Create Ifc FillAreaStyle object\nNo longer used in IFC", belvaFenPriority.Name, "03:Styling") { }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Name", "N", "Name of object", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("FillStyles", "FS", "List of fill styles, should be either hatching or colours", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Enabled", "E", "Enable flag", GH_ParamAccess.item, true);
            // Only the name is optional; `FillStyles` and `Enabled` stay required, and `Enabled`
            // falls back to its default of true.
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("FillAreaStyle", "FAS", "FillAreaStyle", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            bool isVisable = true;
            DA.GetData(0, ref name);
            DA.GetData(2, ref isVisable);
            base.SolveInstance(DA);
            List<GH_IFCFillStyleSelect> GH_IFCFillStyleSelects = new List<GH_IFCFillStyleSelect>();
            // When the list cannot be collected, `GetDataList` returns false and the component
            // warns instead of producing a style.
            if (DA.GetDataList(1, GH_IFCFillStyleSelects))
            {
                // `ConvertAll` maps each goo to its `IfcFillStyleSelect` in input order. Three
                // wired styles A, B, C therefore appear in the entity as A, B, C.
                IfcFillAreaStyle fas = new IfcFillAreaStyle(GH_IFCFillStyleSelects.ConvertAll((x) => x.IfcFillStyleSelect)) { Name = name };
                DA.SetData(0, new GH_IFCPresentationStyle(fas));
                // This `setData` overload takes the entity itself rather than a database and a
                // list of step ids.
                setData(fas);
            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "At least one fill style must be set");
        }
        public override Guid ComponentGuid => new Guid("2a007110-64bf-475b-8976-584fc5e1258b");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PresentationStyle2b_27_24x24;
    }

    public class ggCreateIFCExternallyDefinedHatchStyle : ggGHComp
    {
        public ggCreateIFCExternallyDefinedHatchStyle() : base("CreateIFCExternallyDefinedHatchStyle", "EXHS", "Create Ifc ExternallyDefinedHatchStyle object", belvaFenPriority.Name, "06:Extension") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Location", "L", "Location", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Attribute name", GH_ParamAccess.item);
            pManager.AddTextParameter("Identification", "Id", "IFC hatching definition value", GH_ParamAccess.item);
            // None of the three texts has a default, so any of them may arrive with no data and
            // keep its empty-string initial value.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ExternallyDefinedHatchStyle", "SHS", "IFC ExternallyDefinedHatchStyle", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string location = "";
                string id = "";
                string name = "";
                // Every input is read; the entity is made when any of them yields data.
                if (DA.GetData(0, ref location) | DA.GetData(2, ref id) | DA.GetData(1, ref name))
                {
                    // Inputs that deliver only empty strings still produce nothing. Location "",
                    // Id "" and Name "" return with no output. Location "x" alone gives a style
                    // with empty `Identification` and `Name`.
                    if (string.IsNullOrEmpty(location) && string.IsNullOrEmpty(id) && string.IsNullOrEmpty(name))
                        return;
                    IfcExternallyDefinedHatchStyle fs = new IfcExternallyDefinedHatchStyle(belvaFenPriority.Instance.Database) { Location = location, Identification = id, Name = name };
                    GH_IFCExternallyDefinedHatchStyle GH_IFCFillStyleHatching = new GH_IFCExternallyDefinedHatchStyle(fs);
                    // The entity is passed to `setData` before the output is set, so both happen
                    // only once construction has succeeded.
                    setData(fs);
                    DA.SetData(0, GH_IFCFillStyleHatching);
                }
            }
            catch(Exception ex)
            {
                // Any exception from reading inputs, constructing the entity or `setData` lands
                // here. It becomes an error message carrying the exception text and stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Except was thrown during solve instance:" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("e8e2ef44-b05a-4bf5-86d6-8f600444c79b");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.FASt_27_24x24;
    }
}
