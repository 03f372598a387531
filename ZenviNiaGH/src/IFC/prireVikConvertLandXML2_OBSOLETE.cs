/*
 * Loads a LandXML file and builds a new IFC project from it, exposing the project as the single
 * output. The file's length unit converts the deviation tolerance into metres for
 * ConfigLandXMLToIfc. CreateProject fills a fresh project and the list of new objects, and those
 * objects are recorded in the inherited mGeneratedObjects. The chosen cubic-parabola nature is
 * then written onto the project's database. A new project is generated on every solve, since no
 * key links runs together.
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
    public class prireVikConvertLandXML2_OBSOLETE : ggGHComp
    {
        public prireVikConvertLandXML2_OBSOLETE() : base("[OBS]ConvertLandXML", "ConvertLandXML", "Convert Infrastructure Objects To IFC 4.3 native objects.  Included are IfcAlignment and IfcSurfaces", Strings.tabML, Strings.panObsML) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int iParam = pManager.AddTextParameter(Strings.LandXML + " File Path", Strings.FileCat, Strings.LandXMLFilePathDesc, GH_ParamAccess.item);
            string[] namesCurves = Enum.GetNames(typeof(Ifc.IfcTransitionCurveSegment2D.CubicParabolaNature));
            // The parameter at index 1 is this integer input, and its named values come from the
            // enum's member names, so pManager[1] below must keep pointing at it.
            iParam = pManager.AddIntegerParameter("Cubic Algorithm", "CubicAlgorithm", "Cubic algorithm used to determine control points of IFC curves" + ggGHBasic.ListPaths(namesCurves), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, namesCurves);
            pManager.AddNumberParameter(Strings.DeviationTolerance, Strings.DeviationToleranceAbbr, Strings.DeviationToleranceDesc, GH_ParamAccess.item);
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
                // Scale from the file's length unit to SI metres; it is used only on the deviation
                // input.
                double dScaleFactor = Ifc.IfcUnitAssignment.SiFactorLength(xmlDoc.GetLengthUnit());
                // Fallback if input 1 yields nothing; the input's default of 0 usually supplies a
                // value.
                Ifc.IfcTransitionCurveSegment2D.CubicParabolaNature n = Ifc.IfcTransitionCurveSegment2D.CubicParabolaNature.CubicSpiral;
                int index = 0;
                // The integer is cast straight to the enum member with that numeric value.
                if (DA.GetData<int>(1, ref index))
                    n = (Ifc.IfcTransitionCurveSegment2D.CubicParabolaNature)index;
                double deviation = 0;
                // Without a deviation the method stops here and no project is created.
                if (DA.GetData<double>(2, ref deviation))
                {
                    ZenviNia.LandXML.ConfigLandXMLToIfc config = new ZenviNia.LandXML.ConfigLandXMLToIfc();
                    // Example: with a factor of 0.001 and a deviation of 5, the tolerance becomes
                    // 0.005 metres.
                    config.DeviationToleranceInMetres = deviation * dScaleFactor;
                    List<BaseClassIfc> newObjects = new List<BaseClassIfc>();
                    ZenviNia.Ifc.IfcProject project = xmlDoc.CreateProject(config, ref meWarnings, newObjects);
                    mGeneratedObjects.AddRange(newObjects);
                    // Set on the finished project's database after CreateProject has returned.
                    project.Database.mCubicParobolaNature = n;

                    DA.SetData(0, new GH_IFCProject(project));
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Unable to extract unique key, so new Ifc objects generated each time");
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("C638E48D-4CE8-4788-99F9-4A9FB0C03F4E"); }
        }
     
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.LandXML; } }
    }
}
