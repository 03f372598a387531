/*
 * Defines two Grasshopper components that each build one IFC spatial structure element from text,
 * enum-index and geometry inputs and output it wrapped for other components. Each SolveInstance
 * turns an optional representation input into a representation item and reads the element's text
 * fields and enum indices. It takes its database from an optional parent element or from the
 * shared belvaFenPriority instance, then picks the entity class by that database's IFC release. It
 * aggregates the new element under the parent, places it relative to that parent, and passes the
 * step ids it collected to setData.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Grasshopper component that creates a facility part, or a site or building for databases
	/// released before IFC4, and returns it as a spatial structure element.
	/// </summary>
	public class ggCreateIFCFacilityPart_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCFacilityPart_OBSOLETE()
          : base("GenerateIfcFacilityPart", "FacilityPart", "Generates an IfcFacilityPart", prireVikProgressCategories.ROOT, prireVikSubProgressCategories.FACILITY) 
        {
            // Hidden switches off this component's viewport preview, while the Exposure override
            // below keeps it off the toolbar.
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// Inputs are registered in a fixed order because SolveInstance reads them back by
        /// position, so inserting or reordering a parameter here changes which value each GetData
        /// call receives.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = pManager.AddGeometryParameter("Axis", "Axis", "Optional significant geometry associated with the building. Future revisions intend to relax this to make it optional. If not provided, an axis will be generated from representation and placement", GH_ParamAccess.item);
            pManager.AddTextParameter("objectType", "objectType", "Optional name that further defines the specific predefined type of the facility e.g. DismountableCrib", GH_ParamAccess.item, "");
            int j = pManager.AddTextParameter("name", "name", "Name which defines Site name for the element", GH_ParamAccess.item, "");
            int k = pManager.AddTextParameter("longName", "long name", "LongName is a more descriptive name than Name for the element", GH_ParamAccess.item);
            pManager.AddTextParameter("description", "description", "Users provide a description of the IfcSite", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("representation", "representation", "Optional element representation. This allows multiple geometric representation to be provided for the element, as well as for example alternative bounding or quantity representations.", GH_ParamAccess.item);
            pManager.AddTextParameter("guid", "guid", "A GUID shall be provided for the element", GH_ParamAccess.item);

            // The enum names are listed in the parameter description and attached as named values,
            // so the integer the user picks is the position of a name in this array.
            string[] l = Enum.GetNames(typeof(IfcElementCompositionEnum));
            pManager.AddIntegerParameter("composition", "composition", "The composition of the spatial structure element is stated as one of the" + ggGHBasic.ListPaths(l), GH_ParamAccess.item, 0);
            // ParamCount - 1 addresses the parameter just added, so this call has to follow its
            // AddIntegerParameter directly.
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, l);
            pManager.AddGenericParameter("level", "level", "Level to place element or None if stand alone", GH_ParamAccess.item);

            // If reading the usage names throws, registration stops here, so neither the type
            // input nor the optional flags below are set.
            try
            {
                l = Enum.GetNames(typeof(IfcFacilityUsageEnum));
            }
            catch (Exception) { return; }
            pManager.AddIntegerParameter("type", "type", "Users provide a function or primary use of the facility" + ggGHBasic.ListPaths(l), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, l);

            // k is the longName input, so inputs 0, 1, 3, 4, 5 and 6 become optional, while name,
            // composition, level and type are not marked optional here.
            pManager[k].Optional = pManager[4].Optional = pManager[6].Optional = true;
            pManager[5].Optional = pManager[1].Optional = pManager[0].Optional =  true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Site", "Site", "Site that has been created", GH_ParamAccess.item);
        }

        /// <summary>
        /// SolveInstance reads inputs by index rather than by name. Index 1 is read as the
        /// objectType, 2 as the name, 3 as the longName, 4 as the description, 5 as the
        /// representation, 6 as the guid, 7 as the composition, 8 as the parent level and 9 as the
        /// usage.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // The base class runs its own solve step first, before any element is built.
                base.SolveInstance(DA);
                IGH_Goo axis = null;
                // The geometry read from input 5 may be a single representation item or a
                // representation map, and only these two wrapper types are recognised below.
                DA.GetData(5, ref axis);
                // items accumulates step ids of the entities created during this solve and is
                // handed to setData at the end.
                List<int> items = new List<int>();
                GH_IFCRepresentationItem ghShape = axis as GH_IFCRepresentationItem;
                IfcRepresentationItem riItem = null;
                if (ghShape != null)
                {
                    riItem = ghShape.Value as IfcRepresentationItem;
                }
                else
                {
                    GH_IFCRepresentationMap mapShape = axis as GH_IFCRepresentationMap;
                    if (mapShape != null)
                    {
                        // A representation map is wrapped in a mapped item so it can be used
                        // wherever a single representation item is expected.
                        riItem = new IfcMappedItem(mapShape.Value as IfcRepresentationMap, items);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to retrieve representation");
                }
                string name = "", longName = "", description = "", sGuid = "", objectType = "";
                int type = 0;
                // Nothing is created or output unless the name input yields a value, and every
                // other input is read only inside this block.
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(3, ref longName);
                    DA.GetData(4, ref description);
                    DA.GetData(1, ref objectType);
                    DA.GetData(6, ref sGuid);
                    IfcElementCompositionEnum composition = IfcElementCompositionEnum.NOTDEFINED;
                    DA.GetData(7, ref type);
                    try
                    {
                        // A C# cast from int to an enum stores any integer, so an index outside
                        // the named values is kept as an unnamed enum value.
                        composition = (IfcElementCompositionEnum)type;
                    }
                    catch (Exception) { }
                    // typeSite is never reassigned in this component, so the predefined type is
                    // always NOTDEFINED.
                    IfcFacilityPartCommonTypeEnum typeSite = IfcFacilityPartCommonTypeEnum.NOTDEFINED;
                    IfcFacilityUsageEnum use = IfcFacilityUsageEnum.NOTDEFINED;
                    DA.GetData(9, ref type);
                    try { use = (IfcFacilityUsageEnum)type; }
                    catch (Exception) { }

                    // The shared database is the default target when no parent element is
                    // supplied.
                    DatabaseIfc db = belvaFenPriority.Instance.Database;

                    IfcSpatialStructureElement entity = null;
                    IfcSpatialStructureElement parent = null;
                    GH_IFCSpatialStructureElement ghe = null;
                    // When a parent element is given, its database replaces the shared one so the
                    // new element and its parent live in the same model.
                    if (DA.GetData(8, ref ghe))
                    {
                        parent = ghe.Value as IfcSpatialStructureElement;
                        db = parent.Database;
                    }
                    // Releases before IFC4 get an IfcBuilding if the parent is a building and an
                    // IfcSite otherwise, including when there is no parent; IFC4 and later get the
                    // facility part class.
                    if (db.Release < ReleaseVersion.IFC4)
                    {
                        if (parent is IfcBuilding)
                            entity = new IfcBuilding(db, name);
                        else
                            entity = new IfcSite(db, name);
                    }
                    else
                    {
                        entity = new IfcFacilityPartCommon(db) { Name = name, PredefinedType = typeSite, UsageType = use };
                    }
                    // getGuid turns the guid text into the element's identifier; with the input
                    // left empty, sGuid is still the empty string.
                    entity.Guid = getGuid(sGuid);
                    entity.Description = description;
                    entity.ObjectType = objectType;
                    // Only for releases before IFC4 with no objectType is a fallback written; with
                    // typeSite fixed at NOTDEFINED this is "Facility Part NOTDEFINED".
                    if (db.Release < ReleaseVersion.IFC4 && string.IsNullOrEmpty(objectType))
                        entity.ObjectType = "Facility Part " + typeSite.ToString();
                    entity.LongName = longName;
                    entity.CompositionType = composition;
                    // The product shape is built only when a representation item was found, and
                    // items is passed along to that factory call.
                    if (riItem != null)
                        entity.Representation = IfcProductDefinitionShape.CreateFromItem(riItem, items);
                    items.Add(entity.StepId);

                    // The output is set before the element is aggregated and placed, and the
                    // wrapper is given the entity itself.
                    DA.SetData(0, new GH_IFCSpatialStructureElement(entity));

                    // Aggregation links the element under its parent, and the Decomposes relation
                    // read below follows from it.
                    if (parent != null)
                        parent.AddAggregated(entity);

                    IfcAxis2Placement3D location = entity.Database.Factory.XYPlanePlacement;
                    // The parent is read again from the Decomposes relation, so placement follows
                    // the aggregation actually recorded on the element rather than the input value
                    // alone.
                    parent = entity.Decomposes == null ? null : entity.Decomposes.RelatingObject as IfcSpatialStructureElement;
                    // Without a parent the element sits at the factory's XY plane placement; with
                    // one, that placement is relative to the parent's own placement.
                    if (parent == null)
                        entity.ObjectPlacement = new IfcLocalPlacement(location);
                    else
                        entity.ObjectPlacement = new IfcLocalPlacement(parent.ObjectPlacement, location);
                    items.Add(entity.ObjectPlacement.StepId);

                    // The step ids of the entity and its placement are handed to setData against
                    // the database the entity was created in.
                    setData(db, items);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown both in a message box and as an error on the component, and the
                // solve ends without output.
                System.Windows.Forms.MessageBox.Show("Exception: " + ex.Message + ex.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
                return;
            }
        }
        /// <summary>
        /// Grasshopper identifies the component by this fixed GUID when opening saved definitions,
        /// so changing it stops those definitions from resolving it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("E1BF6E09-4E18-4F76-A39D-EDD3705FF907"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }

    }
    /// <summary>
    /// Grasshopper component that creates a railway part, or a site or building for databases
    /// released before IFC4, and returns it as a spatial structure element.
    /// </summary>
    public class ggCreateIFCRailwayPart : ggGuidCompIFC
    {
        public ggCreateIFCRailwayPart()
          : base("GenerateIfcRailwayPart", "RailwayPart", "Generates an IfcRailwayPart", prireVikProgressCategories.ROOT, prireVikSubProgressCategories.FACILITY)
        {
            Hidden = true;
        }
        /// <summary>
        /// Tertiary exposure shows this component in the third toolbar group, unlike the hidden
        /// facility part component above.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = pManager.AddGeometryParameter("Axis", "Axis", "Optional significant geometry associated with the building. Future revisions intend to relax this to make it optional. If not provided, an axis will be generated from representation and placement", GH_ParamAccess.item);
            pManager.AddTextParameter("objectType", "objectType", "Optional name that further defines the specific predefined type of the road e.g. FORECOURT", GH_ParamAccess.item, "");
            int j = pManager.AddTextParameter("name", "name", "Name which defines Site name for the element", GH_ParamAccess.item, "");
            int k = pManager.AddTextParameter("longName", "long name", "LongName is a more descriptive name than Name for the element", GH_ParamAccess.item);
            pManager.AddTextParameter("description", "description", "Users provide a description of the railway part", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("representation", "representation", "Optional element representation. This allows multiple geometric representation to be provided for the element, as well as for example alternative bounding or quantity representations.", GH_ParamAccess.item);
            pManager.AddTextParameter("guid", "guid", "A GUID shall be provided for the element", GH_ParamAccess.item);

            string[] l = Enum.GetNames(typeof(IfcElementCompositionEnum));
            pManager.AddIntegerParameter("composition", "composition", "Users provide a composition type of the spatial structure element is stated as one of the" + ggGHBasic.ListPaths(l), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, l);
            // This extra predefinedtype input sits at index 8 and pushes the usage type to index
            // 9; unlike the facility part, there is no level input.
            l = Enum.GetNames(typeof(IfcRailwayPartTypeEnum));
            pManager.AddIntegerParameter("predefinedtype", "predefinedtype", "Users provide a predefined type of railway part element is stated as one of the" + ggGHBasic.ListPaths(l), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, l);
            try
            {
                l = Enum.GetNames(typeof(IfcFacilityUsageEnum));
            }
            catch (Exception) { return; }
            pManager.AddIntegerParameter("type", "type", "Users provide a function or primary use of the facility" + ggGHBasic.ListPaths(l), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, l);

            // The same positions as above are marked optional; the predefinedtype input is not
            // among them.
            pManager[k].Optional = pManager[4].Optional = pManager[6].Optional = true;
            pManager[5].Optional = pManager[1].Optional = pManager[0].Optional =  true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Site", "Site", "Site that has been created", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                IGH_Goo axis = null;
                DA.GetData(5, ref axis);
                List<int> items = new List<int>();
                GH_IFCRepresentationItem ghShape = axis as GH_IFCRepresentationItem;
                IfcRepresentationItem riItem = null;
                if (ghShape != null)
                {
                    riItem = ghShape.Value as IfcRepresentationItem;
                }
                else
                {
                    GH_IFCRepresentationMap mapShape = axis as GH_IFCRepresentationMap;
                    if (mapShape != null)
                    {
                        riItem = new IfcMappedItem(mapShape.Value as IfcRepresentationMap, items);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to retrieve representation");
                }
                string name = "", longName = "", description = "", sGuid = "", objectType = "";
                int type = 0;
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(3, ref longName);
                    DA.GetData(4, ref description);
                    DA.GetData(1, ref objectType);
                    DA.GetData(6, ref sGuid);
                    IfcElementCompositionEnum composition = IfcElementCompositionEnum.NOTDEFINED;
                    DA.GetData(7, ref type);
                    try
                    {
                        composition = (IfcElementCompositionEnum)type;
                    }
                    catch (Exception) { }
                    // The railway part type is read from input 8, and NOTDEFINED stays in place
                    // when that input yields nothing.
                    IfcRailwayPartTypeEnum typeSite = IfcRailwayPartTypeEnum.NOTDEFINED;
                    if (DA.GetData(8, ref type))
                    {
                        try { typeSite = (IfcRailwayPartTypeEnum)type; } catch { }
                    }
                    IfcFacilityUsageEnum use = IfcFacilityUsageEnum.NOTDEFINED;
                    // type is reused for the usage index, so the composition and railway part
                    // values read earlier are already copied out by this point.
                    DA.GetData(9, ref type);
                    try { use = (IfcFacilityUsageEnum)type; }
                    catch (Exception) { }

                    DatabaseIfc db = belvaFenPriority.Instance.Database;

                    IfcSpatialStructureElement entity = null;
                    IfcSpatialStructureElement parent = null;
                    GH_IFCSpatialStructureElement ghe = null;
                    // The parent element is taken from input 0, and when present its database
                    // becomes the target database.
                    if (DA.GetData(0, ref ghe))
                    {
                        parent = ghe.Value as IfcSpatialStructureElement;
                        db = parent.Database;
                    }
                    if (db.Release < ReleaseVersion.IFC4)
                    {
                        if (parent is IfcBuilding)
                            entity = new IfcBuilding(db, name);
                        else
                            entity = new IfcSite(db, name);
                    }
                    else
                    {
                        // For IFC4 and later the railway part carries the chosen predefined type
                        // and usage type.
                        entity = new IfcRailwayPart(db) { Name = name, PredefinedType = typeSite, UsageType = use };
                    }
                    entity.Guid = getGuid(sGuid);
                    entity.Description = description;
                    entity.ObjectType = objectType;
                    // The fallback object type adds the railway part type's name only when it was
                    // set, so NOTDEFINED gives "Railway Part " with a trailing space.
                    if (db.Release < ReleaseVersion.IFC4 && string.IsNullOrEmpty(objectType))
                        entity.ObjectType = "Railway Part " + (typeSite != IfcRailwayPartTypeEnum.NOTDEFINED ? typeSite.ToString() : "");
                    entity.LongName = longName;
                    entity.CompositionType = composition;
                    if (riItem != null)
                        entity.Representation = IfcProductDefinitionShape.CreateFromItem(riItem, items);
                    items.Add(entity.StepId);

                    DA.SetData(0, new GH_IFCSpatialStructureElement(entity));

                    if (parent != null)
                        parent.AddAggregated(entity);

                    // Placement follows the same rule as above: the XY plane placement on its own,
                    // or relative to the placement of the element's recorded parent.
                    IfcAxis2Placement3D location = entity.Database.Factory.XYPlanePlacement;
                    parent = entity.Decomposes == null ? null : entity.Decomposes.RelatingObject as IfcSpatialStructureElement;
                    if (parent == null)
                        entity.ObjectPlacement = new IfcLocalPlacement(location);
                    else
                        entity.ObjectPlacement = new IfcLocalPlacement(parent.ObjectPlacement, location);
                    items.Add(entity.ObjectPlacement.StepId);
                    // Both collected step ids are passed to setData with the element's database.
                    setData(db, items);
                }
            }
            catch (Exception ex)
            {
                // As above, exceptions are shown in a message box and as a component error, and no
                // output is set.
                System.Windows.Forms.MessageBox.Show("Exception: " + ex.Message + ex.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
                return;
            }
        }
        /// <summary>
        /// This fixed GUID is how Grasshopper finds the railway part component in saved
        /// definitions, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("54C5E0F5-4CD1-4178-B9C6-FC96E4406DAC"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }

    }
}
