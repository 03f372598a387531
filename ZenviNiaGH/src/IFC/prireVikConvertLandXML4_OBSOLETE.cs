/*
 * Applies the alignments and coordinate system of a LandXML file to an existing IFC spatial
 * structure instead of creating a project. After the file check, the spatial element and the
 * deviation must both arrive. The deviation is scaled to metres and stored in a
 * ConfigLandXMLToIfc, together with the optional forced cubic transitions flag.
 * ApplyCoordinateSystem then writes into the owner's database and project and fills a list of new
 * objects recorded in mGeneratedObjects, and the input element is passed straight through to the
 * output.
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
    public class prireVikConvertLandXML4_OBSOLETE : ggGHComp
    {
        public prireVikConvertLandXML4_OBSOLETE() : base("[OBS]ConvertLandXMLAlignment", "ConvertLandXMLAlignment", "Convert LandXML Alignment objects (Horizontal, Vertical, Cant) to IFC 4.3 declaration of alignment", Strings.tabML, Strings.panObsML) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int iParam = pManager.AddTextParameter(Strings.LandXML + " File Path", Strings.FileCat, Strings.LandXMLFilePathDesc, GH_ParamAccess.item);
            pManager.AddGeometryParameter("Spatial Structure", "SS", "Parent spatial structure that can be IfcProject, IfcFacility, IfcFacilityPart or IfcSite", GH_ParamAccess.item);
            pManager.AddNumberParameter(Strings.DeviationTolerance, Strings.DeviationToleranceAbbr, Strings.DeviationToleranceDesc, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Strings.ForceCubicHTrans, Strings.ForceCubicHTransAbbr, Strings.ForceCubicHTransDesc, GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.SpatialStructure, "S", Strings.prireVikSpatialStrucDesc, GH_ParamAccess.item);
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
                // The file is loaded before the other inputs are read, so it is parsed even when a
                // later required input is missing.
                LandXmlDocument xmlDoc = LandXmlDocument.LoadFromFile(sFilePath);
                List<string> meWarnings = new List<string>();
                double dScaleFactor = Ifc.IfcUnitAssignment.SiFactorLength(xmlDoc.GetLengthUnit());
                double deviation = 0;
                GH_IFCSpatialStructureElement goo = null;
                // Short-circuit order: the deviation is only read once a spatial element has
                // arrived, and both are needed to continue.
                if (DA.GetData<GH_IFCSpatialStructureElement>(1, ref goo) && DA.GetData<double>(2, ref deviation))
                {
                    ZenviNia.LandXML.ConfigLandXMLToIfc config = new ZenviNia.LandXML.ConfigLandXMLToIfc();
                    // For example, a factor of 0.001 with a deviation of 10 yields 0.01 metres.
                    config.DeviationToleranceInMetres = deviation * dScaleFactor;
                    bool forceQuad = false;
                    if (DA.GetData<bool>(3, ref forceQuad) && forceQuad)
                        config.ForceCubicHorizontalTransitions = true;

                    // Cast with as, so a value that is not an IfcSpatialStructureElement gives
                    // null here.
                    ZenviNia.Ifc.IfcSpatialStructureElement owner = goo.Value as ZenviNia.Ifc.IfcSpatialStructureElement;
                    List<BaseClassIfc> newObjects = new List<BaseClassIfc>();
                    // The project is taken from the owner's own database, so the new objects land
                    // in the same model as the owner.
                    xmlDoc.ApplyCoordinateSystem(owner.Database.Project, owner, config, newObjects, ref meWarnings);
                    mGeneratedObjects.AddRange(newObjects);
                    // The same goo is output; the model was changed in place, so downstream
                    // components see the added objects through it.
                    DA.SetData(0, goo);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "No output parameter");
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("651fe05e-8cb4-4156-89e6-9ebba925d526"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.LandXML; } }
    }
}
