/*
 * Defines three hidden Grasshopper components that each create an IfcBuilding in
 * belvaFenPriority.Instance.Database and output it wrapped as GH_IFCBuilding. Each SolveInstance
 * reads its inputs, constructs the building, and collects step ids into a list that is handed to
 * setData. The ids come from the building, from any postal address, and through the representation
 * calls. In the SS4 and SS3 variants the building is output first and only then linked under an
 * optional parent, subject to composition rules. The SS2 variant requires a site or project parent
 * and attaches through those wrappers. Any exception is reported as a runtime error rather than
 * propagated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  /// <summary>
  /// Hidden component with eleven inputs and one building output. Compared with the SS3 layout it
  /// adds the Tag, reference elevation and terrain elevation inputs.
  /// </summary>
  public class ggCreateIFCBuildingSS4_OBSOLETE : ggGuidCompIFC
  {
    /// <summary>
    /// The Hidden flag together with the hidden Exposure below keeps this component out of view on
    /// the toolbar.
    /// </summary>
    public ggCreateIFCBuildingSS4_OBSOLETE() : base(ifc + "_IfcBuildingSS4{C1F33C4E-EA0E-433B-98EA-646AB02E874D}", "BUILDING", "Create IfcBuilding", ifc, subIfcSpatial)
    {
      Hidden = true;
    }
    public override Grasshopper.Kernel.GH_Exposure Exposure
    {
      get
      {
        return Grasshopper.Kernel.GH_Exposure.hidden;
      }
    }
    /// <summary>
    /// Input order fixes the indices SolveInstance reads: 0 Representation, 1 Guid, 2 Name, 3
    /// Description, 4 LongName, 5 ObjectType, 6 Tag, 7 CompositionType, 8 RefElevation, 9
    /// TerrainElevation, 10 AddAggregate. Reordering them means updating every GetData index and
    /// the offsets below.
    /// </summary>
    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      int index = 0;
      index = pManager.AddGeometryParameter("Representation", "Representation", "(Optional) Geomety based representation of building; can include IfcMappedItems from compoennt Rep Object SS4", GH_ParamAccess.item);
      index = pManager.AddTextParameter("Guid", "Guid", "(Optional) Unique Id, if unspecified will be generated", GH_ParamAccess.item, "");
      index = pManager.AddTextParameter("Name", "Name", "(Optional) Name", GH_ParamAccess.item, "NONAME");
      index = pManager.AddTextParameter("Description", "Description", "(Optional) Description", GH_ParamAccess.item, "NODESCRIPTION");
      index = pManager.AddTextParameter("LongName", "LongName", "(Optional) LongName", GH_ParamAccess.item, "");
      index = pManager.AddGeometryParameter("ObjectType", "ObjectType", "(Optional) Object Type", GH_ParamAccess.item);
      index = pManager.AddTextParameter("Tag", "Tag", "(Optional) Element Identifier - e.g. Part Number or Serial Number", GH_ParamAccess.item, "NODESCRIPTION");
      ParamIfcElementCompositionEnum element = new ParamIfcElementCompositionEnum();
      ggGHBasic.AddNamedValues(element, Enum.GetNames(typeof(ElementCompositionEnum)));
      // Default 3 selects NOTDEFINED through the local enum's order (COMPLEX 0, ELEMENT 1, PARTIAL
      // 2, NOTDEFINED 3). An unset input therefore gives an undefined composition, which blocks
      // aggregation into another building.
      element.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(3));
      index = pManager.AddParameter(element, "CompositionType", "CompositionType", "Composition type of building; Complex: Physical aggregate of subtypes; Element: Constructed from parts; Partial: Partial decomposition", GH_ParamAccess.item);
      index = pManager.AddNumberParameter("RefElevation", "RefElevation", "(Optional) Specifies the elevation of the building's reference-height above the ground level", GH_ParamAccess.item, 0.0);
      index = pManager.AddNumberParameter("TerrainElevation", "TerrainElevation", "(Optional) Height relative to which the object placements within the building are defined", GH_ParamAccess.item, 0.0);
      index = pManager.AddGenericParameter("AddAggregat", "AddAggregate", "(Optional) IfcSpatial element for this IfcBuildingElement to be associated with as Aggregate", GH_ParamAccess.item);
      // Index is 10 here, so the offsets flag inputs 10 down to 3, plus 1 and 0, as optional.
      // Offset 8, the Name input at index 2, is left required, though its NONAME default still
      // supplies a value.
      pManager[index].Optional = pManager[index - 1].Optional = pManager[index - 2].Optional = pManager[index - 3].Optional = pManager[index - 4].Optional = pManager[index - 5].Optional = pManager[index - 6].Optional = pManager[index - 7].Optional = pManager[index - 9].Optional = pManager[index - 10].Optional = true;
    }
    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Building", "Building", "Ifc Building", GH_ParamAccess.item);
    }
    /// <summary>
    /// Order matters: the representation item is resolved first, then the building is created and
    /// output, and the aggregate link is tried last. Errors raised while linking therefore leave
    /// the building already on the output.
    /// </summary>
    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        Grasshopper.Kernel.Types.IGH_Goo gObject = null;
        DA.GetData(0, ref gObject);
        IfcRepresentationItem item = null;
        // Collects step ids for setData. It is passed to IfcMappedItem while still empty, so
        // anything that constructor puts in it comes before the building's own id.
        List<int> lstPriorities = new List<int>();
        // An unconnected representation leaves item null, and the building is created without one.
        // A value that is neither an item nor a map only raises a warning, and the run goes on.
        if (gObject != null)
        {
          GH_IFCRepresentationItem ghItem = gObject as GH_IFCRepresentationItem;
          if (ghItem != null)
            item = (IfcRepresentationItem)ghItem.Value;
          else
          {
            GH_IFCRepresentationMap ghMap = gObject as GH_IFCRepresentationMap;
            if (ghMap != null)
              item = new IfcMappedItem((IfcRepresentationMap)ghMap.Value, lstPriorities);
            else
              AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "Input parameter Representation failed to collect data");
          }
        }
        string guid = "";
        string longName = "";
        string name = "";
        string description = "";
        string tag = "";
        double referenceElev = 0, groundElev = 0;
        int iEnum = 0;
        // Name is the gate: if it yields no data, nothing is created or output. The other text
        // inputs keep their empty initial values when they return nothing.
        if (DA.GetData(2, ref name))
        {
          DA.GetData(4, ref longName);
          DA.GetData(3, ref description);
          // The Tag input, not the ObjectType input, is what fills the building's ObjectType
          // below.
          DA.GetData(6, ref tag);
          DA.GetData(1, ref guid);
          ElementCompositionEnum composition = ElementCompositionEnum.NOTDEFINED;
          IfcElementCompositionEnum eComposition = IfcElementCompositionEnum.NOTDEFINED;
          DA.GetData(7, ref iEnum);
          // The integer is translated via the member name, so the two enums must share names, not
          // numbers. For example, 2 gives local PARTIAL and then the library's PARTIAL. If
          // TryParse fails, its out argument sets eComposition to the library enum's default
          // value.
          try { composition = (ElementCompositionEnum)iEnum; Enum.TryParse(composition.ToString(), out eComposition); }
          catch (Exception) { }
          DA.GetData(8, ref referenceElev);
          DA.GetData(9, ref groundElev);
          // Per the Guid input's description, getGuid turns an empty string into a generated id.
          // The entity is constructed against the shared database, and its StepId is read right
          // after.
          IfcBuilding building = new IfcBuilding(belvaFenPriority.Instance.Database, name) { Guid = getGuid(guid), Description = description, ObjectType = tag, 
            LongName = longName, CompositionType = eComposition, ElevationOfRefHeight = referenceElev, ElevationOfTerrain = groundElev };
          // Ids are listed as building, then postal address when BuildingAddress returns one, and
          // then the list is passed on to CreateFromItem. setData receives the list in that order.
          lstPriorities.Add(building.StepId);
          IfcPostalAddress oPostal = building.BuildingAddress;
          if (oPostal != null)
            lstPriorities.Add(oPostal.StepId);
          if (item != null)
            building.Representation = IfcProductDefinitionShape.CreateFromItem(item, lstPriorities);
          setData(belvaFenPriority.Instance.Database, lstPriorities);
          DA.SetData(0, new GH_IFCBuilding(building));
          // Aggregation is attempted only when input 10 yields a spatial structure element;
          // otherwise the building stays unlinked.
          GH_IFCSpatialStructureElement ghAgg = null;
          if (DA.GetData(10, ref ghAgg))
          {
            // Rules when the parent is a building: the child's composition must be defined, and a
            // NOTDEFINED or PARTIAL parent accepts nothing. A COMPLEX parent takes ELEMENT or
            // PARTIAL children, and an ELEMENT parent takes only PARTIAL. For example, a PARTIAL
            // child under a COMPLEX parent is aggregated, while a COMPLEX child under a COMPLEX
            // parent raises an error.
            IfcBuilding iAgg = ghAgg.Value as IfcBuilding;
            if (iAgg != null)
            {
              if (eComposition == IfcElementCompositionEnum.NOTDEFINED)
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Composition of IfcBuilding must be specified if adding to other IfcBuilding");
              else if (iAgg.mCompositionType == IfcElementCompositionEnum.NOTDEFINED || iAgg.mCompositionType == IfcElementCompositionEnum.PARTIAL)
              {
                if (eComposition == IfcElementCompositionEnum.PARTIAL)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Partial buildings can only reference complex or element buildings");
                else if (eComposition == IfcElementCompositionEnum.ELEMENT)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Element buildings cannot reference buildings of unspecified composition");
                else
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Sites cannot be Aggregated by IfcBuilding");
              }
              else if (iAgg.mCompositionType == IfcElementCompositionEnum.COMPLEX)
              {
                if (eComposition == IfcElementCompositionEnum.COMPLEX)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Complex buildings cannot reference other complex buildings");
                else
                {
                  List<int> lstRel = new List<int>();
                  ((IfcBuilding)ghAgg.Value).AddAggregated(building);
                }
              }
              else if (iAgg.mCompositionType == IfcElementCompositionEnum.ELEMENT)
              {
                if (eComposition != IfcElementCompositionEnum.PARTIAL)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Partial buildings cannot be referenced by element buildings");
                else
                {
                  List<int> lstRel = new List<int>();
                  ((IfcBuilding)ghAgg.Value).AddAggregated(building);
                }
              }
            }
            else if (ghAgg.Value is IfcProject)
              AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Sites cannot be Aggregated by IfcProject");
            else
            {
              // A parent that is neither a building nor a project is cast to
              // IfcSpatialStructureElement and aggregates the building with no composition check.
              List<int> lstRel = new List<int>();
              ((ZenviNia.Ifc.IfcSpatialStructureElement)(ghAgg.Value)).AddAggregated(building);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Message and stack trace are reported as one error. A failure before SetData leaves no
        // output; a failure in the aggregation branches comes after the building was already
        // output.
        AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Solve instance failed (developer) " + ex.Message + ex.StackTrace);
      }
    }
    /// <summary>
    /// Its member order defines the integers of the CompositionType input and the names they are
    /// translated through.
    /// </summary>
    public enum ElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL, NOTDEFINED }
    /// <summary>
    /// Grasshopper identifies the component by this id, so changing it would stop saved definitions
    /// from matching this component.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{C7E57F1C-55B4-4D4B-B358-0DF4E87E87F6}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.vgc;
      }
    }
  }
  /// <summary>
  /// Hidden component with eight inputs and no elevations; its creation and aggregation logic
  /// otherwise matches the SS4 component.
  /// </summary>
  public class ggCreateIFCBuildingSS3_OBSOLETE : ggGuidCompIFC
  {
    public ggCreateIFCBuildingSS3_OBSOLETE() : base(ifc + "_IfcBuildingSS3{C874259A-2E49-4B1C-9535-DB767C964299}", "BUILDING", "Create IfcBuilding", ifc, subIfcSpatial)
    {
      Hidden = true;
    }
    public override Grasshopper.Kernel.GH_Exposure Exposure
    {
      get
      {
        return Grasshopper.Kernel.GH_Exposure.hidden;
      }
    }
    /// <summary>
    /// Indices read by SolveInstance: 0 Representation, 1 Name, 2 Description, 3 LongName, 4
    /// ObjectType, 5 GlobalId, 6 CompositionType, 7 AddAggregate.
    /// </summary>
    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      int index = 0;
      index = pManager.AddGeometryParameter("Representation", "Representation", "(Optional) Geomety based representation of building; can include IfcMappedItems from compoennt Rep Object", GH_ParamAccess.item);
      index = pManager.AddTextParameter("Name", "Name", "(Optional) Name", GH_ParamAccess.item, "BUILDING");
      index = pManager.AddTextParameter("Description", "Description", "(Optional) Description", GH_ParamAccess.item, "NODESCRIPTION");
      index = pManager.AddTextParameter("LongName", "LongName", "(Optional) LongName", GH_ParamAccess.item, "NONAME");
      index = pManager.AddTextParameter("ObjectType", "ObjectType", "(Optional) Object Type", GH_ParamAccess.item, "");
      index = pManager.AddTextParameter("GlobalId", "GlobalId", "(Optional) Unique Id, if unspecified will be generated", GH_ParamAccess.item, "");
      ParamIfcElementCompositionEnum element = new ParamIfcElementCompositionEnum();
      ggGHBasic.AddNamedValues(element, Enum.GetNames(typeof(ElementCompositionEnum)));
      // Default 1 maps to ELEMENT. Unlike the SS4 component, an unset composition here is defined
      // and can be aggregated under a COMPLEX building.
      element.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(1));
      index = pManager.AddParameter(element, "CompositionType", "CompositionType", "Composition type of building; Complex: Physical aggregate of subtypes; Element: Constructed from parts; Partial: Partial decomposition", GH_ParamAccess.item);
      index = pManager.AddGeometryParameter("AddAggregat", "AddAggregate", "(Optional) IfcSpatial element for this IfcBuildingElement to be associated with as Aggregate", GH_ParamAccess.item);
      // With index 7, inputs 7, 5, 4, 3, 2 and 0 become optional. Name and CompositionType stay
      // required but have defaults.
      pManager[index].Optional = pManager[index - 2].Optional = pManager[index - 3].Optional = pManager[index - 4].Optional = pManager[index - 5].Optional = pManager[index - 7].Optional = true;
    }
    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Building", "Building", "Ifc Building", GH_ParamAccess.item);
    }
    /// <summary>
    /// Follows the same sequence as the SS4 component: resolve the representation, create and
    /// output the building, then try the aggregate link from input 7.
    /// </summary>
    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        Grasshopper.Kernel.Types.IGH_Goo gooTemp = null;
        DA.GetData(0, ref gooTemp);
        List<int> lstPriorities = new List<int>();
        IfcRepresentationItem item = null;
        Grasshopper.Kernel.Types.IGH_Goo gObject = gooTemp;
        if (gObject != null)
        {
          GH_IFCRepresentationItem ghItem = gObject as GH_IFCRepresentationItem;
          if (ghItem != null)
          {
            item = (IfcRepresentationItem)ghItem.Value;
          }
          else
          {
            GH_IFCRepresentationMap ghMap = gObject as GH_IFCRepresentationMap;
            if (ghMap != null)
            {
              // A representation map is wrapped in a new IfcMappedItem, which is given the
              // still-empty id list.
              item = new IfcMappedItem((IfcRepresentationMap)ghMap.Value, lstPriorities);
            }
            else
              AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "Input parameter Representation failed to collect data");
          }
        }
        string guid = "";
        string longName = "";
        string name = "";
        string description = "";
        string tag = "";
        int iEnum = 0;
        // Nothing is created unless Name yields data.
        if (DA.GetData(1, ref name))
        {
          DA.GetData(3, ref longName);
          DA.GetData(2, ref description);
          // The ObjectType input (4) is read into tag and becomes the building's ObjectType, while
          // GlobalId (5) is the string passed to getGuid.
          DA.GetData(4, ref tag);
          DA.GetData(5, ref guid);
          ElementCompositionEnum composition = ElementCompositionEnum.NOTDEFINED;
          IfcElementCompositionEnum eComposition = IfcElementCompositionEnum.NOTDEFINED;
          DA.GetData(6, ref iEnum);
          // Uses the same name-based mapping as the SS4 component, so the default 1 arrives as the
          // library's ELEMENT.
          try { composition = (ElementCompositionEnum)iEnum; Enum.TryParse(composition.ToString(), out eComposition); }
          catch (Exception) { }
          IfcBuilding building = new IfcBuilding(belvaFenPriority.Instance.Database, name) { Guid = getGuid(guid), Description = description, ObjectType = tag, 
            LongName = longName, CompositionType = eComposition};
          lstPriorities.Add(building.StepId);
          IfcPostalAddress oPostal = building.BuildingAddress;
          if (oPostal != null)
            lstPriorities.Add(oPostal.StepId);
          if (item != null)
            building.Representation = IfcProductDefinitionShape.CreateFromItem(item, lstPriorities);
          // Registers the collected ids before output and before aggregation, as the SS4 component
          // does.
          setData(belvaFenPriority.Instance.Database, lstPriorities);
          DA.SetData(0, new GH_IFCBuilding(building));
          GH_IFCSpatialStructureElement ghAgg = null;
          if (DA.GetData(7, ref ghAgg))
          {
            // The composition rules match the SS4 component. An ELEMENT child, the default here,
            // can join only a COMPLEX parent.
            IfcBuilding iAgg = ghAgg.Value as IfcBuilding;
            if (iAgg != null)
            {
              if (eComposition == IfcElementCompositionEnum.NOTDEFINED)
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Composition of IfcBuilding must be specified if adding to other IfcBuilding");
              else if (iAgg.mCompositionType == IfcElementCompositionEnum.NOTDEFINED || iAgg.mCompositionType == IfcElementCompositionEnum.PARTIAL)
              {
                if (eComposition == IfcElementCompositionEnum.PARTIAL)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Partial buildings can only reference complex or element buildings");
                else if (eComposition == IfcElementCompositionEnum.ELEMENT)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Element buildings cannot reference buildings of unspecified composition");
                else
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Sites cannot be Aggregated by IfcBuilding");
              }
              else if (iAgg.mCompositionType == IfcElementCompositionEnum.COMPLEX)
              {
                if (eComposition == IfcElementCompositionEnum.COMPLEX)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Complex buildings cannot reference other complex buildings");
                else
                {
                  List<int> lstRel = new List<int>();
                  ((IfcBuilding)ghAgg.Value).AddAggregated(building);
                }
              }
              else if (iAgg.mCompositionType == IfcElementCompositionEnum.ELEMENT)
              {
                if (eComposition != IfcElementCompositionEnum.PARTIAL)
                  AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Partial buildings cannot be referenced by element buildings");
                else
                {
                  List<int> lstRel = new List<int>();
                  ((IfcBuilding)ghAgg.Value).AddAggregated(building);
                }
              }
            }
            else if (ghAgg.Value is IfcProject)
              AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Sites cannot be Aggregated by IfcProject");
            else
            {
              // Parents that are neither buildings nor projects take the building without
              // composition checks.
              List<int> lstRel = new List<int>();
              ((ZenviNia.Ifc.IfcSpatialStructureElement)(ghAgg.Value)).AddAggregated(building);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception, including an invalid cast of the parent value, becomes this error
        // message.
        AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Solve instance failed (developer) " + ex.Message + ex.StackTrace);
      }
    }
    /// <summary>
    /// A separate copy of the enum; this component's input integers follow its order.
    /// </summary>
    public enum ElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL, NOTDEFINED }
    public override Guid ComponentGuid
    {
      get { return new Guid("{DE65FAB5-8FEA-4A6F-83A9-A66A76367AB2}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.vgc;
      }
    }
  }
  /// <summary>
  /// Hidden component with the oldest input layout: a building is created only when both a name and
  /// a parent are supplied.
  /// </summary>
  public class ggCreateIFCBuildingSS2_OBSOLETE : ggGuidCompIFC
  {
    public ggCreateIFCBuildingSS2_OBSOLETE() : base(ifc + "_IfcBuildingSS2{DF299CA0-8148-4646-8B71-D9A62348372C}", "BUILD", "Create IfcBuilding - Deprecated", ifc, subIfcSpatial)
    {
      Hidden = true;
    }
    public override Grasshopper.Kernel.GH_Exposure Exposure
    {
      get
      {
        return Grasshopper.Kernel.GH_Exposure.hidden;
      }
    }
    /// <summary>
    /// Indices: 0 Name (no default), 1 Description, 2 Guid, 3 AddAggregate.
    /// </summary>
    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      int index = 0;
      index = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
      index = pManager.AddTextParameter("Description", "Description", "(Optional) Description", GH_ParamAccess.item, "");
      index = pManager.AddTextParameter("Guid", "Guid", "(Optional) Unique Id, if unspecified will be generated", GH_ParamAccess.item);
      // Index is 2 here, so only Guid and Description become optional. AddAggregate is added after
      // this line and stays required.
      pManager[index].Optional = pManager[index - 1].Optional = true;
      pManager.AddGeometryParameter("AddAggregat", "AddAggregate", "", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("IfcBuilding", "Building", "IFC Building", GH_ParamAccess.item);
    }
    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        string name = "";
        // Name has no default, so an unconnected Name ends the run with no output.
        if (DA.GetData(0, ref name))
        {
          List<int> lstPriorities = new List<int>();
          string description = "" ;
          string longName = "";
          DA.GetData(1, ref description);
          GH_IFCRoot ghRoot = null;
          // Without a parent value nothing is created; the Guid input is read only after this
          // check.
          if (DA.GetData(3, ref ghRoot))
          {
            // The Guid input is read into longName, and that string is what getGuid receives.
            DA.GetData(2, ref longName);
            IfcBuilding building = new IfcBuilding(belvaFenPriority.Instance.Database, name) { Guid = getGuid(longName), Description = description };
            lstPriorities.Add(building.StepId);
            IfcPostalAddress oPostal = building.BuildingAddress;
            if (oPostal != null)
              lstPriorities.Add(oPostal.StepId);

            // The wrapper is built before linking because GH_IFCSite.AddBuilding takes the wrapper
            // rather than the entity.
            GH_IFCBuilding gh_building = new GH_IFCBuilding(building);
            GH_IFCSite ghSite = ghRoot as GH_IFCSite;
            if (ghSite != null)
              ghSite.AddBuilding(gh_building);
            else
            {
              GH_IFCProject ghProject = ghRoot as GH_IFCProject;
              if (ghProject != null)
              {
                // First throws when the project has no decomposition relation, and the catch
                // reports that. Clearing first makes the building the only related object of that
                // relation, replacing whatever it held.
                IfcRelAggregates agg = ((IfcProject)ghProject.Value).mIsDecomposedBy.First();
                agg.mRelatedObjects.Clear();
                agg.mRelatedObjects.Add(building);
              }
              else
              {
                // This return skips setData and output, but the building was already constructed
                // against the database.
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Only sites and building assemblies can have IfcBuilding as part");
                return;
              }
            }
            // Ids are registered only after a site or project has taken the building.
            setData(belvaFenPriority.Instance.Database, lstPriorities);
            DA.SetData(0, gh_building);
          }
        }
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Solve instance failed (developer) " + ex.Message + ex.StackTrace);
      }
    }
    /// <summary>
    /// Grasshopper matches saved instances to the component by this id, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{C0213B9F-5410-4C2F-A333-6DFAC0084762}"); }
    }
    /// <summary>
    /// All three components share this icon resource.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.vgc;
      }
    }
  }
}
