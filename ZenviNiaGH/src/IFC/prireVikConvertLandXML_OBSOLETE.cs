/*
 * Builds a new IFC project from a LandXML file, using only the path as input. The deviation
 * tolerance is not an input here. It is taken from the active Rhino document's absolute tolerance,
 * scaled by GGRhino.mScaleFromCAD. CreateProject fills a list of new objects that is recorded in
 * mGeneratedObjects, and the project is output.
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
    public class prireVikConvertLandXML_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Setting Hidden turns off this component's preview by default.
        /// </summary>
        public prireVikConvertLandXML_OBSOLETE() : base("[OBS]ConvertInfrastructure", "ConvertInfrastructure", "Convert Infrastructure Objects To IFC 4.3 native objects.  Included are IfcAlignment and IfcSurfaces", Strings.tabML, Strings.panObsML) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Strings.LandXML + " File Path", Strings.FileCat, Strings.LandXMLFilePathDesc, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.Project, "P", Strings.Project, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // This remark is added on every solve, before any input is checked.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Ifc Library requires at least version 3.2 of RhinoCommon");
            string sFilePath = "";
            if (DA.GetData<string>(0, ref sFilePath))
            {
                if (!System.IO.File.Exists(sFilePath))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid file path: " + sFilePath);
                    return;
                }
                LandXmlDocument xmlDoc = LandXmlDocument.LoadFromFile(sFilePath);
                List<string> meWarnings = new List<string>();
                // The return value is discarded, and the tolerance below does not use the file's
                // length unit.
                xmlDoc.GetLengthUnit();
                ZenviNia.LandXML.ConfigLandXMLToIfc config = new ZenviNia.LandXML.ConfigLandXMLToIfc();
                // Example: a model tolerance of 0.01 and a scale of 1 give 0.01 metres.
                config.DeviationToleranceInMetres = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance * ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
                List<BaseClassIfc> newObjects = new List<BaseClassIfc>();
                ZenviNia.Ifc.IfcProject project = xmlDoc.CreateProject(config, ref meWarnings, newObjects);
                mGeneratedObjects.AddRange(newObjects);

                DA.SetData(0, new GH_IFCProject(project));
                // No key ties outputs across runs, so a new project is made on each solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "No unique address");
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("FD021FBB-0A4F-4dd7-AE35-46E470416A9F"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.LandXML; } }
    }
}
