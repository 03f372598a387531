/*
 * Reads a horizontal alignment from an XTR file through xtrDocument.ConvertHorAligmentToIFC and
 * outputs the resulting IFC project. The path must exist and a deviation must be given before
 * conversion starts.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.xtr;

namespace ZenviNia.GH.IFC
{
    public class prireVikConvertXTR : ggGHComp
    {
        public prireVikConvertXTR() : base("[OBS]XTR ConvertHorizontalAlignment", "XTR Align", "Convert Horizontal Alignment from XTR to IFC 4.3", Strings.tabML, Strings.panEML) { }
        /// <summary>
        /// Places the component in the seventh section of its panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("XTR File", "XTR", "File Path to XTR File", GH_ParamAccess.item);
            pManager.AddNumberParameter(Strings.DeviationTolerance, Strings.DeviationToleranceAbbr, Strings.DeviationToleranceDesc, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string xtrFile = "";
            if (DA.GetData<string>(0, ref xtrFile))
            {
                if (!System.IO.File.Exists(xtrFile))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid file path: " + xtrFile);
                    return;
                }
                double deviation = 0;
                // A missing deviation ends the solve with no message and no output.
                if (!DA.GetData<double>(1, ref deviation))
                    return;

                // The deviation goes in unscaled, since no length-unit factor is applied in this
                // component.
                IfcProject p = xtrDocument.ConvertHorAligmentToIFC(xtrFile, deviation);

                DA.SetData(0, new GH_IFCProject(p));
                // A new project is produced on each solve, because nothing links it to earlier
                // runs.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "No unique address");
            }
        }
        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so it has to
        /// stay fixed for existing files to reconnect.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("EC36DB1F-752E-4188-924A-B98EBEDBEA64"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.LandXML; } }
    }
}
