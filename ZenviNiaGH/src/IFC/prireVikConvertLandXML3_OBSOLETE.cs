/*
 * Converts a LandXML file into a new IFC project. Instead of an explicit cubic-parabola choice, a
 * boolean switches on forced cubic horizontal transitions. The path is checked, the document
 * loaded and the deviation scaled to metres by the file's length unit. CreateProject then builds
 * the project while filling a list of new objects, which is added to mGeneratedObjects, and the
 * project goes to the single output.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.LandXML;

namespace ZenviNia.GH.IFC
{
    public class prireVikConvertLandXML3_OBSOLETE : ggGHComp
    {
        public prireVikConvertLandXML3_OBSOLETE() : base("[OBS]ConvertLandXMLFacility", "ConvertLandXMLFacility", "Sets Config.CubicParabolaNature", Strings.tabML, Strings.panObsML) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int i = pManager.AddTextParameter(Strings.LandXML + " File Path", Strings.FileCat, Strings.LandXMLFilePathDesc, GH_ParamAccess.item);
            pManager.AddNumberParameter(Strings.DeviationTolerance, Strings.DeviationToleranceAbbr, Strings.DeviationToleranceDesc, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Strings.ForceCubicHTrans, Strings.ForceCubicHTransAbbr, Strings.ForceCubicHTransDesc, GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.Project, "P", Strings.Project, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string sFilePath = "";
            if (DA.GetData<string>(0, ref sFilePath))
            {
                if (!System.IO.File.Exists(sFilePath))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.LandXMLInvalidFilePathDesc + sFilePath);
                    return;
                }
                LandXmlDocument xmlDoc = LandXmlDocument.LoadFromFile(sFilePath);
                List<string> meWarnings = new List<string>();
                // Factor from the file's length unit to metres, applied to the deviation below.
                double dScaleFactor = Ifc.IfcUnitAssignment.SiFactorLength(xmlDoc.GetLengthUnit());
                double deviation = 0;
                // Deviation is required; if it is missing, nothing is built.
                if (DA.GetData<double>(1, ref deviation))
                {
                    ZenviNia.LandXML.ConfigLandXMLToIfc config = new ZenviNia.LandXML.ConfigLandXMLToIfc();
                    // For a factor of 0.3048, a deviation of 2 gives 0.6096 metres.
                    config.DeviationToleranceInMetres = deviation * dScaleFactor;
                    bool forceQuad = false;
                    // The flag is only ever set to true here; a false or missing input leaves the
                    // config default in place.
                    if (DA.GetData<bool>(2, ref forceQuad) && forceQuad)
                        config.ForceCubicHorizontalTransitions = true;

                    List<BaseClassIfc> newObjects = new List<BaseClassIfc>();
                    ZenviNia.Ifc.IfcProject project = xmlDoc.CreateProject(config, ref meWarnings, newObjects);
                    // The new objects are kept in the base class's list, while the project itself
                    // is only passed to the output.
                    mGeneratedObjects.AddRange(newObjects);

                    DA.SetData(0, new GH_IFCProject(project));
                    // No key ties this output to earlier runs, so each solve produces new IFC
                    // objects.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Unable to extract unique key, so new Ifc objects generated each time");
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("2aca34d7-1e52-46e9-89d6-f5d0c211ff39"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.LandXML; } }
    }
}
