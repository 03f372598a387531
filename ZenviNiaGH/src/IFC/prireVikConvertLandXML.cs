/*
 * Loads a LandXML file and writes its content into an existing IfcProject, optionally under a
 * given spatial element. SolveInstance checks that the file exists and loads it. It then requires
 * both a project and a deviation before it builds a ConfigLandXMLToIfc and calls
 * ApplyCoordinateSystem, which fills a list of created IFC objects. Those objects are appended to
 * mGeneratedObjects and the project and parent are passed through. Only the IfcAlignment instances
 * among the objects are output as items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;
using System.IO;

using ZenviNia.Ifc;
using ZenviNia.LandXML;
namespace ZenviNia.GH.IFC
{
    public class prireVikConvertLandXML : ggGHComp
    {
        public prireVikConvertLandXML() : base(ifcbla, "IFCLXML", "IFCLXML", CategoryCreate, SubCategoryConvert)
        {
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.septenary;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int xmlParam = pManager.AddTextParameter("XMLFile", "XmlFile", "The LandXML File to load", GH_ParamAccess.item);

            // The input indices are 0 file, 1 project, 2 parent, 3 deviation and 4 ForceCubic;
            // SolveInstance reads them by these numbers.
            int projectParam = -1;
            if (!ggGHBasic.IsDuplicateParameter(xmlParam, pManager))
            {
                projectParam = pManager.AddGeometryParameter("IfcProject", "IfcProject", "IfcProject to write to", GH_ParamAccess.item);
                pManager.AddGeometryParameter("Parent", "Parent", "Parent of Alignments", GH_ParamAccess.item);
            }
            if (!ggGHBasic.IsDuplicateParameter(projectParam, pManager))
            {
                pManager.AddNumberParameter("Deviation", "Deviation", "Maximum deviation in IfcCurve from the associated PI point to be considered essentially linear or circular\nThis in model units, value of zero is converted to default", GH_ParamAccess.item);
                pManager.AddBooleanParameter("ForceCubic", "ForceCubic", "Force creation of cubic transitions between geometric layout of horizontal alignment", GH_ParamAccess.item, false);
            }
            // Only the parent is optional; the file, project and deviation must be supplied for
            // the conversion to run.
            pManager.Param(2).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcProject", "IfcProject", "IfcProject loaded from XML File", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parent", "Parent", "Parent", GH_ParamAccess.item);
            pManager.AddGenericParameter("Items", "Items", "Items", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            string xmlFile = "";
            if (DA.GetData(0, ref xmlFile))
            {
                // A missing path gives a warning rather than an error, and nothing is output.
                if (!File.Exists(xmlFile))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "File does not exist: "+xmlFile);
                    return;
                }
                // The file is loaded before the project and deviation are checked, so it is parsed
                // even when those inputs turn out to be missing.
                LandXmlDocument doc = LandXmlDocument.LoadFromFile(xmlFile);
                List<string> messages = new List<string>();

                GH_IFCProject parentProject = null;
                GH_IFCSpatialStructureElement parent = null;
                // The result of this GetData is ignored; parent stays null when input 2 is empty.
                DA.GetData(2, ref parent);

                double deviation = 0;
                if (DA.GetData(1, ref parentProject) && DA.GetData(3, ref deviation))
                {
                    // The deviation is scaled by the Rhino model unit to get metres.
                    double modelToMetres = Rhino.RhinoMath.UnitScale(Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem, Rhino.UnitSystem.Meters);
                    // For example, a model in millimetres with deviation 5 gives a unit scale of
                    // 0.001 and a tolerance of 0.005 metres.
                    ConfigLandXMLToIfc config = new ConfigLandXMLToIfc() { DeviationToleranceInMetres = deviation * modelToMetres };
                    bool forceCubic = false;
                    // Cubic transitions are forced only when input 4 is read and is true;
                    // otherwise the config keeps its own default.
                    if (DA.GetData(4, ref forceCubic) && forceCubic)
                        config.ForceCubicHorizontalTransitions = true;

                    List<BaseClassIfc> objs = new List<BaseClassIfc>();
                    IfcSpatialStructureElement p = null;
                    if (parent != null)
                        p = parent.Value as IfcSpatialStructureElement;
                    doc.ApplyCoordinateSystem(parentProject.Value as IfcProject, p, config, objs,ref messages);
                    // mGeneratedObjects keeps every object the conversion created, including those
                    // that are not output as items.
                    mGeneratedObjects.AddRange(objs);

                    DA.SetData(0, parentProject);
                    // The parent output stays empty when no parent was given, in line with the
                    // optional input.
                    if (parent != null)
                        DA.SetData(1, parent);
                    // OfType keeps only the IfcAlignment instances from objs; when there are none,
                    // output 2 is left unset.
                    List<IfcAlignment> alignments = objs.OfType<IfcAlignment>().ToList();
                    if (alignments.Count > 0)
                    {
                        DA.SetDataList(2, alignments.Select(a => new GH_IFCAlignment(a)));
                    }

                    // This warning is raised after every conversion that reaches this point.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Relations between IfcAlignment and other objects are omitted");
                }
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("90e78f63-22e8-4f1d-8c8b-fae8d0c78ae2");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgc;
            }
        }
    }
}
