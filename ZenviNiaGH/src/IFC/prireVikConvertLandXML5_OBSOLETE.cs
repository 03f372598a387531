/*
 * Adds LandXML content to an existing IFC project, optionally under a given facility or site. The
 * path is checked and the file loaded, the optional spatial element is read first, and then the
 * project and the deviation are both required. The deviation is scaled to metres by the file's
 * length unit and the forced cubic transitions flag is applied. ApplyCoordinateSystem writes into
 * the supplied project, using the spatial element as parent when one is given. New objects go to
 * mGeneratedObjects, and both inputs are passed through unchanged as outputs.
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
    public class prireVikConvertLandXML5_OBSOLETE : ggGHComp
    {
        public prireVikConvertLandXML5_OBSOLETE() : base("[OBS]ConvertLandXML", "ConvertLandXML", "Convert Infrastructure Objects To IFC 4.3 native objects.  Included are IfcAlignment and IfcSurfaces", Strings.tabML, Strings.panObsML) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int iParam = pManager.AddTextParameter(Strings.LandXML + " File Path", Strings.FileCat, Strings.LandXMLFilePathDesc, GH_ParamAccess.item);
            iParam = pManager.AddGeometryParameter("Facility", "F", "Infrastructure Facility. Leave blank to create new project", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Spatial Structure", "SS", "Parent facility or facility part that can only be IfcFacilityPart or IfcSite", GH_ParamAccess.item);
            pManager.AddNumberParameter(Strings.DeviationTolerance, Strings.DeviationToleranceAbbr, Strings.DeviationToleranceDesc, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Strings.ForceCubicHTrans, Strings.ForceCubicHTransAbbr, Strings.ForceCubicHTransDesc, GH_ParamAccess.item, false);
            // Only the spatial structure is optional; the project and the deviation must be
            // connected for anything to happen.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.Project, "P", "IFC4 Project containing facilities and alignments", GH_ParamAccess.item);
            pManager.AddGenericParameter(Strings.SpatialStructure, "SS", Strings.SpatialStructure, GH_ParamAccess.item);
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
                double dScaleFactor = Ifc.IfcUnitAssignment.SiFactorLength(xmlDoc.GetLengthUnit());
                double deviation = 0;
                GH_IFCProject projectGoo = null;
                GH_IFCSpatialStructureElement spatialGoo = null;
                // Read before the required inputs with its result ignored, so spatialGoo stays
                // null when the input is unconnected.
                DA.GetData<GH_IFCSpatialStructureElement>(2, ref spatialGoo);
                // Input 1 is read as a GH_IFCProject, and the deviation is read only if that
                // succeeds.
                if (DA.GetData<GH_IFCProject>(1, ref projectGoo) && DA.GetData<double>(3, ref deviation))
                {
                    ZenviNia.LandXML.ConfigLandXMLToIfc config = new ZenviNia.LandXML.ConfigLandXMLToIfc();
                    // With a factor of 0.001 and a deviation of 20, the tolerance becomes 0.02
                    // metres.
                    config.DeviationToleranceInMetres = deviation * dScaleFactor;
                    bool forceQuad = false;
                    if (DA.GetData<bool>(4, ref forceQuad) && forceQuad)
                        config.ForceCubicHorizontalTransitions = true;

                    List<BaseClassIfc> newObjects = new List<BaseClassIfc>();
                    // A missing spatial element, or one whose value is not an
                    // IfcSpatialStructureElement, passes null as the parent.
                    ZenviNia.Ifc.IfcSpatialStructureElement facility = spatialGoo == null ? null : spatialGoo.Value as IfcSpatialStructureElement;
                    // The project's Value is cast with as, and the call extends that project in
                    // place.
                    xmlDoc.ApplyCoordinateSystem(projectGoo.Value as IfcProject, facility, config, newObjects, ref meWarnings);
                    mGeneratedObjects.AddRange(newObjects);
                    // The project wrapper itself is output, since its contents were extended
                    // rather than replaced.
                    DA.SetData(0, projectGoo);
                    // Output 1 stays empty when no spatial element was given.
                    if (spatialGoo != null)
                        DA.SetData(1, spatialGoo);

                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Input data updated to contain new objects");
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("c3b36821-81fe-41af-8ab5-0a641d7d4bc3"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.LandXML; } }
    }
}
