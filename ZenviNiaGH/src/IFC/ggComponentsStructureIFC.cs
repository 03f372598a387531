/*
 * Grasshopper components that create IFC space and structural-analysis entities. Each
 * SolveInstance calls base.SolveInstance first, reads its inputs by index and builds one entity.
 * The space components collect the StepIds of the new space and any shape entities and pass them
 * to setData with the shared database. They then output the space as a GH_IFCSpace wrapper. The
 * two enum parameter classes feed integer indexes to the space components, which map them to IFC
 * enums by name. The structural components either create an empty LOADING_3D model under a
 * building or run the building's structure-analysis detection with options.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.UI;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using Rhino;

namespace ZenviNia.GH.IFC
{
    #region IfcSpace
    /// <summary>
    /// Creates an IfcSpace under either an IfcSite or an IfcBuildingStorey, with a composition type
    /// and an optional shape.
    /// </summary>
    public class ggCreateIFCSpaceSS2 : ggGuidCompIFC
    {
        public ggCreateIFCSpaceSS2() : base("ggCreateIFCSpaceSS2", "IFCSpace2", "IFCSpace2", ggRhinoInfo.cNameIFC, ggRhinoInfo.cSubGroupIFC_PROC)
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input order is relied on by SolveInstance: 0 shape, 1 name, 2 description, 3
            // internal/external, 4 elevation, 5 ObjectType, 6 composition, 7 spatial structure.
            // Inserting or reordering inputs shifts every index read there.
            pManager.AddGeometryParameter("Shape", "sh", "RepresentationItem for Ifc product", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "n", "", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "d", "", GH_ParamAccess.item, "");
            ParamIfcInternalOrExternalEnum internalExternal = new ParamIfcInternalOrExternalEnum();
            // The named values come from the local InternalOrExternalEnum, so an incoming integer
            // is that enum's position, not the IFC enum's value.
            ggGHBasic.AddNamedValues(internalExternal, Enum.GetNames(typeof(InternalOrExternalEnum)));
            pManager.AddParameter(internalExternal, "Internal/External", "IE", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("ElevationWithFlooring", "ELWF", "ElevationWithFlooring", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("ObjectType", "obj", "ObjectType", GH_ParamAccess.item);
            ParamIfcElementCompositionEnum param = new ParamIfcElementCompositionEnum();
            ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(ElementCompositionEnum)));
            // Stores the local enum's ELEMENT index (1) as the default, which SolveInstance casts
            // back to the local enum before parsing the name.
            param.PersistentData.Append(new GH_Integer((int)ElementCompositionEnum.ELEMENT));
            pManager.AddParameter(param, "CompositionType", "SS", "CompositionType", GH_ParamAccess.item);
            pManager.AddGenericParameter("SpatialStructure", "SS", "SpatialStructure", GH_ParamAccess.item);

            // Name (1), composition (6) and spatial structure (7) are left required. Composition
            // still has a value through its persistent default.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "W", "Wall", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = null;
            IfcRepresentationItem rep = null;
            GH_IFCRepresentationItem ghRep = null;
            // One integer is reused for both enum inputs, at indexes 3 and 6.
            int index = 0;
            if (DA.GetData(0, ref ghRep))
                rep = (IfcRepresentationItem)ghRep.Value;
            // Without a name nothing is read further and no output is set.
            if (DA.GetData(1, ref name))
            {
                string description = "";
                DA.GetData(2, ref description);
                IfcInternalOrExternalEnum ioe = IfcInternalOrExternalEnum.NOTDEFINED;
                InternalOrExternalEnum gsa = InternalOrExternalEnum.NOTDEFINED;
                DA.GetData(3, ref index);
                // Bridges the two enums by name. For example, index 1 casts to local EXTERNAL, its
                // name "EXTERNAL" parses to IfcInternalOrExternalEnum.EXTERNAL, and below that
                // becomes IfcSpaceTypeEnum.EXTERNAL.
                try { gsa = (InternalOrExternalEnum)index; Enum.TryParse(gsa.ToString(), out ioe); } catch (Exception) { }
                // Only INTERNAL and EXTERNAL select a space type. Any other parsed code, such as
                // EXTERNAL_EARTH, leaves NOTDEFINED.
                IfcSpaceTypeEnum tot = IfcSpaceTypeEnum.NOTDEFINED;
                if (ioe == IfcInternalOrExternalEnum.EXTERNAL)
                    tot = IfcSpaceTypeEnum.EXTERNAL;
                else if ( ioe == IfcInternalOrExternalEnum.INTERNAL)
                    tot = IfcSpaceTypeEnum.INTERNAL;
                double elevationWithFlooring = 0;
                DA.GetData(4, ref elevationWithFlooring);
                GH_IFCSpatialStructureElement spatialStructure = null;
                IfcElementCompositionEnum ect = IfcElementCompositionEnum.ELEMENT;
                ElementCompositionEnum cs = ElementCompositionEnum.ELEMENT;
                DA.GetData(6, ref index);
                // Same name bridge for composition: index 0 gives COMPLEX, 1 gives ELEMENT and 2
                // gives PARTIAL, each parsed into IfcElementCompositionEnum.
                try { cs = (ElementCompositionEnum)index; Enum.TryParse(cs.ToString(), out ect); } catch (Exception) { }
                // The spatial structure input is the gate for creating the space. Without it the
                // component finishes with no output.
                if (DA.GetData(7, ref spatialStructure))
                {
                    string tag = "";
                    // The ObjectType text is not stored on the space. It only feeds getGuid to
                    // produce the space's Guid.
                    DA.GetData(5, ref tag);

                    List<int> entities = new List<int>();
                    // `as` yields null for anything that is not a spatial structure element. Null
                    // matches neither branch below and ends in the error.
                    IfcSpatialStructureElement parent = spatialStructure.Value as IfcSpatialStructureElement;
                    IfcSpace element = null;
                    // Site and storey parents are built with the same initializer. Only these two
                    // parent types are accepted.
                    if (parent is IfcSite)
                        element = new IfcSpace(parent as IfcSpatialStructureElement, name) { Guid = getGuid(tag), Description = description, CompositionType = ect, 
                            mElevationWithFlooring = elevationWithFlooring, PredefinedType = tot };
                    else if (parent is IfcBuildingStorey)
                        element = new IfcSpace(parent as IfcSpatialStructureElement, name) { Guid = getGuid(tag), Description = description, CompositionType = ect, 
                            mElevationWithFlooring = elevationWithFlooring, PredefinedType = tot };
                    else
                    {
                        // Returns before any entity is created, so nothing reaches setData or the
                        // output.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input for spatial structure");
                        return;
                    }

                    // The space's StepId is collected first, so the list passed to setData also
                    // holds any shape entities that CreateFromItem appends.
                    entities.Add(element.StepId);
                    // The shape is optional. Without it the space has no Representation and the
                    // list holds only the space's StepId.
                    if (rep != null)
                        element.Representation = IfcProductDefinitionShape.CreateFromItem(rep, entities);
                    GH_IFCSpace space = new GH_IFCSpace(element);
                    // The database comes from the belvaFenPriority singleton, and the list carries
                    // every StepId created in this solve.
                    setData(belvaFenPriority.Instance.Database, entities);

                    DA.SetData(0, space);
                }
            }
        }
        /// <summary>
        /// The member order fixes the integer each name gets, and the names must match the IFC enum
        /// names for the TryParse bridge. Reordering them changes what existing integer inputs
        /// mean.
        /// </summary>
        public enum InternalOrExternalEnum : int { INTERNAL, EXTERNAL, EXTERNAL_EARTH, EXTERNAL_WATER, EXTERNAL_FIRE, NOTDEFINED }
        public enum ElementCompositionEnum : int { COMPLEX, ELEMENT, PARTIAL, NOTDEFINED }
        /// <summary>
        /// Grasshopper matches saved components by this Guid, so changing it breaks loading of
        /// existing definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("CC28621D-B91C-4041-8127-071B4D7B5823"); } }
        protected override System.Drawing.Bitmap Icon { get { return (Resources.IfcColumn); } }
    }
    #endregion

    /// <summary>
    /// Older space component that accepts only a building storey parent and sets no composition
    /// type.
    /// </summary>
    public class ggCreateIFCSpaceSS : ggGuidCompIFC
    {
        public ggCreateIFCSpaceSS() : base("ggCreateIFCSpaceSS", "IFCSpace", 
            "Create new IfcSpace entity in spatial structure", ggRhinoInfo.cNameIFC, ggRhinoInfo.cSubGroupIFC_PROC + " (deprecated)") {  Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input order read by SolveInstance: 0 name, 1 description, 2 internal/external, 3
            // elevation, 4 ObjectType, 5 shape, 6 building storey.
            pManager.AddTextParameter("Name", "n", "IfcSpace.Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "d", "IfcSpace.Description", GH_ParamAccess.item);
            ParamIfcInternalOrExternalEnum internalExternal = new ParamIfcInternalOrExternalEnum();
            ggGHBasic.AddNamedValues(internalExternal, Enum.GetNames(typeof(InternalOrExternalEnum)));
            pManager.AddParameter(internalExternal, "Internal/External", "I/E", "IfcSpace.InternalOrExternalCode", GH_ParamAccess.item);
            pManager.AddNumberParameter("ElevationWithFlooring", "ELWF", "ElevationWithFlooring", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("ObjectType", "obj", "ObjectType", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Shape", "sh", "Shape", GH_ParamAccess.item);
            pManager.AddGenericParameter("BuildingStorey", "BS", "IfcBuildingStorey", GH_ParamAccess.item);

            // Only the name (0) and the storey (6) are required.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGeometryParameter("Space", "S", "Space", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = null;
            if (DA.GetData(0, ref name))
            {
                string description = "";
                DA.GetData(1, ref description);
                IfcInternalOrExternalEnum ioe = IfcInternalOrExternalEnum.NOTDEFINED;
                InternalOrExternalEnum gsa = InternalOrExternalEnum.NOTDEFINED;
                int index = 0;
                // The index is cast only when the input has data. Otherwise ioe stays NOTDEFINED
                // and the space type stays NOTDEFINED.
                if (DA.GetData(2, ref index))
                {
                    try { gsa = (InternalOrExternalEnum)index; Enum.TryParse(gsa.ToString(), out ioe);  } catch (Exception) { }
                }
                IfcSpaceTypeEnum tot = IfcSpaceTypeEnum.NOTDEFINED;
                if (ioe == IfcInternalOrExternalEnum.EXTERNAL)
                    tot = IfcSpaceTypeEnum.EXTERNAL;
                else if (ioe == IfcInternalOrExternalEnum.INTERNAL)
                    tot = IfcSpaceTypeEnum.INTERNAL;
                // The wrapper starts at 0, matching the parameter's default, and its Value is read
                // when the space is built.
                GH_Number elevationWithFlooring = new GH_Number(0);
                DA.GetData(3, ref elevationWithFlooring);

                GH_IFCBuildingStorey bs = null;
                GH_IFCRepresentationItem rep = null;
                IfcRepresentationItem ri = null;
                // The shape is read before the storey check but used only once the storey is
                // present.
                if (DA.GetData(5, ref rep))
                    ri = (IfcRepresentationItem)rep.Value;
                // The storey input decides whether a space is created at all.
                if (DA.GetData(6, ref bs))
                {
                    string tag = "";
                    DA.GetData(4, ref tag);
                    List<int> entities = new List<int>();
                    // The parent is not type-checked here. A value that is not an
                    // IfcBuildingStorey reaches the constructor as null through `as`.
                    IfcSpace space = new IfcSpace(bs.Value as IfcBuildingStorey, name) { Guid = getGuid(tag), Description = description, mElevationWithFlooring = elevationWithFlooring.Value, PredefinedType= tot };
                    // The space's StepId goes first, so shape entities appended by CreateFromItem
                    // follow it in the list given to setData.
                    entities.Add(space.StepId);
                    if (ri != null)
                        space.Representation = IfcProductDefinitionShape.CreateFromItem(ri, entities);
                    GH_IFCSpace s = new GH_IFCSpace(space);
                    setData(belvaFenPriority.Instance.Database, entities);

                    DA.SetData(0, s);
                }
            }
        }
        /// <summary>
        /// The position in this enum is the integer delivered by the internal/external input. The
        /// names are parsed into IfcInternalOrExternalEnum.
        /// </summary>
        public enum InternalOrExternalEnum : int { INTERNAL, EXTERNAL, EXTERNAL_EARTH, EXTERNAL_WATER, EXTERNAL_FIRE, NOTDEFINED }
        public override Guid ComponentGuid { get { return new Guid("4E9E5741-9D92-46B8-8A84-1BCBBF0BFB37"); } }
        protected override System.Drawing.Bitmap Icon { get { return (Resources.IfcColumn); } }
    }

    /// <summary>
    /// Enum parameter typed on the IFC enum. The space components fill its named values from their
    /// own local enums and read its data back as a plain integer.
    /// </summary>
    public class ParamIfcInternalOrExternalEnum : ggEnumParam<IfcInternalOrExternalEnum>
    { 
        public ParamIfcInternalOrExternalEnum() : base() { }
        public override Guid ComponentGuid { get { return new Guid("86F730B2-156C-45D2-84FE-A78EE59DAD76"); } }
    }
    /// <summary>
    /// Enum parameter for composition type. Its default and named values are set by the component
    /// that adds it.
    /// </summary>
    public class ParamIfcElementCompositionEnum : ggEnumParam<IfcElementCompositionEnum>
    { 
        public ParamIfcElementCompositionEnum() : base() { }
        public override Guid ComponentGuid { get { return new Guid("EA71B005-9679-42E9-ADB7-E989FCF44100"); } }
    }

    #region IfcStructuralAnalysisModel

    /// <summary>
    /// Creates an empty IfcStructuralAnalysisModel of type LOADING_3D, optionally attached to a
    /// building.
    /// </summary>
    public class ggCreateIFCStructuralAnalysisModel : ggGuidCompIFC
    {
        public ggCreateIFCStructuralAnalysisModel() : base("ggCreateIFCStructuralAnalysisModel", "IFCStructureAnalysisModel", 
            "Define new IfcStructureAnalysisModel including loading for 3D environment", ggRhinoInfo.cNameIFC, ggRhinoInfo.cSubGroupIFC_PROC) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs: 0 name (required), 1 description (default empty), 2 predefinedType text, 3
            // building. Only the name must be supplied.
            int index = pManager.AddTextParameter("Name", "n", "IfcStructureAnalysisModel.Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "d", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("predefinedType", "pT", "IfcSwitchingDevice.PreDefinedType", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Building", "building", "Building", GH_ParamAccess.item);
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("StructAnalysisModel", "StructAnalysisModel", "StructAnalysisModel", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
          
            try
            {
                base.SolveInstance(DA);
                string name = "";
                if (DA.GetData(0, ref name))
                {
                    string sDescription = "", preDefinedType = "";
                    DA.GetData(1, ref sDescription);
                    DA.GetData(2, ref preDefinedType);
                    IfcBuilding building = null;
                    GH_IFCBuilding gBldg = null;
                    // If no building is supplied, the model is still created, with a null
                    // building.
                    if (DA.GetData(3, ref gBldg))
                        building = gBldg.Value as IfcBuilding;
                    // The analysis type is fixed to LOADING_3D. The predefinedType text is used
                    // only as the argument to getGuid for the Guid.
                    IfcStructuralAnalysisModel member = new IfcStructuralAnalysisModel(building, name, IfcAnalysisModelTypeEnum.LOADING_3D) { Guid = getGuid(preDefinedType), Description = sDescription };
                    // This call passes the single model object, unlike the space components, which
                    // pass a StepId list with the database.
                    setData(member);
                    DA.SetData(0, new GH_IFCStructuralAnalysisModel(member));
                }
            }
            catch (Exception e)
            { 
                // Any exception during the solve is turned into an error message with its stack
                // trace instead of propagating to Grasshopper.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unexpected error: " + e.Message + e.StackTrace);
            }
            
        }
        public override Guid ComponentGuid { get { return new Guid("66836550-DCB5-454C-AB56-7A2221A15BD0"); } }
        protected override System.Drawing.Bitmap Icon { get { return (Resources.IfcStructAnalysisModel); } }
    }
    /// <summary>
    /// Detects a structural analysis model from an IfcBuilding, taking options from an optional
    /// input or building defaults.
    /// </summary>
    public class ggDetectIFCStructuralAnalysis : ggGHComp
    {
        public ggDetectIFCStructuralAnalysis() : base("ggDetectIFCStructuralAnalysis", "IFCSAM", "Create IFC Structural Analysis model from Building", ggRhinoInfo.cNameIFC, ggRhinoInfo.cSubGroupIFC_SPATIAL) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building", "building", "Building", GH_ParamAccess.item);
            pManager.AddGenericParameter("Options", "Options", "Detect structural analysis options", GH_ParamAccess.item);
            // Only the last input, Options, is optional. The building is required.
            pManager[pManager.ParamCount - 1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGeometryParameter("StructAnalysisModel", "StructAnalysisModel", "StructAnalysisModel", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // This remark is added on every solve, before any input is read.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Supercedes ggDetectIFCStructuralAnalysisSS");
            try
            {
                base.SolveInstance(DA);
                GH_IFCBuilding gBldg = null;
                if (DA.GetData(0, ref gBldg))
                {
                    // A non-building value becomes null here. The following ScaleSI access then
                    // throws, and the catch below reports it.
                    IfcBuilding building = gBldg.Value as IfcBuilding;
                    // Default options use the building database's ScaleSI with AnalysisMembersOnly
                    // false. A supplied Options value replaces the whole object, not single
                    // fields.
                    IfcStructuralAnalysisModel.ConvertFromIfcOptions options = new IfcStructuralAnalysisModel.ConvertFromIfcOptions(building.Database.ScaleSI) { AnalysisMembersOnly = false };
                    GH.Structure.GH_ConvertFromIfcOptions port = null;
                    if (DA.GetData(1, ref port))
                        options = port.Value;
                    // The output is the model returned directly by detectStructureAnalysis.
                    DA.SetData(0, new GH_IFCStructuralAnalysisModel(building.detectStructureAnalysis(options)));
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unexpected error: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("2A9D1387-BED8-4263-A1FB-E4991FDA384D");
        protected override System.Drawing.Bitmap Icon { get { return (Resources.IfcStructAnalysisModel); } }
    }
    /// <summary>
    /// Deprecated detection component that builds DetectOptions from separate tolerance inputs and
    /// projection planes.
    /// </summary>
    public class ggDetectIFCStructuralAnalysisSS_OBSOLETE : ggGHComp
    {
        public ggDetectIFCStructuralAnalysisSS_OBSOLETE() : base("ggDetectIFCStructuralAnalysisSS", "IFCSAM", "Create IFC Structural Analysis model from Building", ggRhinoInfo.cNameIFC, ggRhinoInfo.cSubGroupIFC_SPATIAL + " (deprecated)") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building", "building", "Building", GH_ParamAccess.item);
            // The tolerance values are copied into DetectOptions as entered. The defaults named in
            // these descriptions are not applied in this class.
            int index = pManager.AddNumberParameter("NodeSeekTolerance", "Tol", "Maximum tolerance for locating a node (0=Default=1mm)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flex Tolerance", "FlexTol", "Tolerance for comparing eccentricities and identifying curved members (0=Default=1)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Opeining threshold tolerance", "OpenTol", "Threshold percentage of surface for detecting openings (defaul=0.25)", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Projection planes", "Planes", "Detect wall intersections by project onto plane(s)", GH_ParamAccess.list);
             // Only the planes list is optional. The building and the three tolerances are all
             // required.
             pManager[pManager.ParamCount - 1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGeometryParameter("StructAnalysisModel", "StructAnalysisModel", "StructAnalysisModel", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Supercedes ggDetectIFCStructuralAnalysisSS");
            try
            {
                double nodeSeekTol = 0, flexTolerance = 0, thresholdOpeningTolerance = 0;
                base.SolveInstance(DA);
                GH_IFCBuilding gBldg = null;
                // The && chain stops at the first missing input, so a missing tolerance skips
                // detection and leaves the output empty.
                if (DA.GetData(0, ref gBldg) && DA.GetData(1, ref nodeSeekTol) && DA.GetData(2, ref flexTolerance) && DA.GetData(3, ref thresholdOpeningTolerance))
                {
                    IfcBuilding building = (gBldg.Value as IfcBuilding);

                    List<Plane> planes = new List<Plane>();
                    // With no planes connected the list stays empty, giving an empty
                    // ProjectionPlanes list.
                    DA.GetDataList(4, planes);
                    IfcStructuralAnalysisModel.DetectOptions dm = new IfcStructuralAnalysisModel.DetectOptions(building.Database.ScaleSI);
                    dm.NodeSeekTolerance = nodeSeekTol;
                    dm.OpeningThresholdTolerance = thresholdOpeningTolerance;
                    dm.FlexTolerance = flexTolerance;
                    // Each plane is paired with the node-seek tolerance to form a projection plane
                    // curve.
                    dm.ProjectionPlanes = planes.ConvertAll(x => new IfcStructuralAnalysisModel.ProjectionPlaneCurve(x, nodeSeekTol));

                    // The return value is discarded. Detection must run before
                    // FindStructAnalysisModel below, which then looks up the model from the
                    // building.
                    building.detectStructureAnalysis(new IfcStructuralAnalysisModel.ConvertFromIfcOptions(building.Database.ScaleSI) { mDetect = dm });

                    // The model is fetched from the building after detection. This ordering is
                    // what makes the newly detected model available for output.
                    DA.SetData(0, new GH_IFCStructuralAnalysisModel(building.FindStructAnalysisModel(true)));
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unexpected error: " + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper matches saved components by this Guid, so changing it breaks loading of
        /// existing definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("F78C3FD3-43FF-4D3D-BD20-25811CEA7967"); } }
        protected override System.Drawing.Bitmap Icon { get { return (Resources.IfcStructAnalysisModel); } }
    }
    #endregion
}
