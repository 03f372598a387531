/*
 * Builds one IfcBuilding per solution from the Grasshopper inputs and attaches it to a required
 * parent, which must be an IfcSite, IfcBuilding, IfcFacility or IfcProject. SolveInstance first
 * turns the optional shape input into an IfcProductDefinitionShape. It then creates the building
 * in the parent's database, or from a supplied postal address, and copies the optional attributes.
 * When the parent is itself a building, it checks the two composition types against each other.
 * After aggregation it places the building relative to the parent's placement when the parent is a
 * product, and every new entity's step id goes into one list that is handed to setData at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IfcBuilding.
    /// </summary>
    public class ggCreateIFCBuilding : ggGuidCompIFC
    {
        public ggCreateIFCBuilding()
          : base("Create IFC Building", "CreateIFCBuilding",
              "Construct and IFC Building.", "ZenviNia", "IFC")
        {
            // Hidden turns off this component's geometry preview in the Rhino viewport.
            Hidden = true;
        }
        
		public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Input order fixes the indices SolveInstance reads: 0 parent, 1 GUID, 2 Name, 3
        /// Description, 4 ObjectType, 5 shape, 6 LongName, 7 composition, 8 and 9 elevations, 10
        /// address, 11 placement plane. Moving or inserting a parameter means updating every
        /// DA.GetData index below.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Building", "IFCBuilding", "The IFC Building to which to assign this building.", GH_ParamAccess.item);
            int EIndex = pManager.AddTextParameter("GUID", "GUID", "Optionally Provide GUID of type IfcGloballyUniqueId 22 character string as defined in ISO10303-21.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Na", "The building name as it would appear in model tree.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Optional 'Description' attributes.", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Optional ObjectType attribute of entity.", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("PDS", "pds", "Optional Shape Representation or Shape Model.", GH_ParamAccess.item);

            pManager.AddTextParameter("LongName", "LN", "Optional 'LongName' entity attributes.", GH_ParamAccess.item, "");

            string[] ValueList = Enum.GetNames(typeof(IfcElementCompositionEnum));
            // The tooltip lists the enum names, and AddNamedValues attaches the same names to the
            // integer input. SolveInstance later casts the chosen integer straight to
            // IfcElementCompositionEnum, so it is read as the enum's underlying value.
            pManager.AddIntegerParameter("CompositionType", "ElementType", "Optional IfcElementCompositionEnum: One of " + ggGHBasic.ListPaths(ValueList), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues((pManager[pManager.ParamCount - 1] as Param_Integer), ValueList);

            pManager.AddNumberParameter("RefElevation", "RE", "Optional 'RefElevation' entity attributes. In Model Units.", GH_ParamAccess.item);
            pManager.AddNumberParameter("TerrainElevation", "TE", "TerrainElevation: In Model Units.", GH_ParamAccess.item);

            pManager.AddGenericParameter("IfcPostalAddress", "Address", "IfcPostalAddress: To override address of IfcSite specifying this building.", GH_ParamAccess.item);
            pManager.AddPlaneParameter("ObjectPlacement", "P", "Optional Addtional Object Placement relative to Object Placement of IFC Building.", GH_ParamAccess.item);

            // With twelve inputs ParamCount is 12, so the chains below mark indices 11 down to 3
            // as optional. Together with GUID at index 1, this leaves only the parent (0) and Name
            // (2) required.
            Params.Input[EIndex].Optional = true;
            Params.Input[pManager.ParamCount - 1].Optional = Params.Input[pManager.ParamCount - 2].Optional = Params.Input[pManager.ParamCount - 3].Optional = true;
            Params.Input[pManager.ParamCount - 4].Optional = Params.Input[pManager.ParamCount - 5].Optional = Params.Input[pManager.ParamCount - 6].Optional = true;
            Params.Input[pManager.ParamCount - 7].Optional = Params.Input[pManager.ParamCount - 8].Optional = Params.Input[pManager.ParamCount - 9].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcBuilding", "IfcBuilding", "Resulting IfcBuilding", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                IGH_Goo goo = null;
                // The shape input is optional; a null goo skips all shape handling and the
                // building gets no representation.
                DA.GetData(5, ref goo);
                IfcProductDefinitionShape pds = null;
                // Collects the step ids of entities created in this solution, in creation order.
                // Some constructors below also receive the list, and it is finally passed to
                // setData.
                List<int> InverseIndices = new List<int>();
                if (goo != null)
                {
                    // Three input kinds are tried in turn. A ready product definition shape is
                    // used as is. A representation item, or a representation map wrapped in a new
                    // IfcMappedItem, is turned into a fresh shape by CreateFromItem. Anything else
                    // only raises a warning.
                    GH_IFCProductDefinitionShape pdsGH = goo as GH_IFCProductDefinitionShape;
                    if (pdsGH != null)
                        pds = pdsGH.Value as IfcProductDefinitionShape;
                    else
                    {
                        IfcRepresentationItem ri = null;
                        GH_IFCRepresentationItem riGH = goo as GH_IFCRepresentationItem;
                        if (riGH != null)
                            ri = (IfcRepresentationItem)riGH.Value;
                        else
                        {
                            GH_IFCRepresentationMap gMap = goo as GH_IFCRepresentationMap;
                            if (gMap != null)
                                ri = new IfcMappedItem((IfcRepresentationMap)gMap.Value, InverseIndices);
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Failed to cast PDS to Shape Representation");                            
                        }
                        if(ri != null)
                            pds = IfcProductDefinitionShape.CreateFromItem(ri, InverseIndices);
                    }

                }

                // Text values stay empty and numbers stay zero unless the matching input supplies
                // something.
                string name = "", longName = "", description = "", globalId = "", objType = "";
                double elevRef = 0, elevTerrain = 0;
                int index = 0;
                GH_IFCObjectDefinition gParent = null;

                // Nothing is built without a parent object definition and a name. Because Name has
                // an empty-string default, an unwired Name input still passes this check.
                if (!DA.GetData<GH_IFCObjectDefinition>(0, ref gParent) || !DA.GetData(2, ref name))
                    return;

                DA.GetData(1, ref globalId);
                
                // A missing plane leaves Plane.Unset, whose IsValid is false, so the placement
                // step falls back to the factory's XY placement.
                Plane placementPlane = Plane.Unset;
                if (!DA.GetData<Plane>(11, ref placementPlane))
                    placementPlane = Plane.Unset;

                DatabaseIfc m = belvaFenPriority.Instance.Database;
                // The parent's database replaces the default one, so a building made without an
                // address is created in the same model as its parent.
                m = gParent.Value.Database;

                IfcBuilding building = null;
                GH_IFCAddress cGH = null;
                // A postal address input makes the building from that address. When the input is
                // missing or is not an IfcPostalAddress, the building is made in the parent's
                // database instead, and the step id of any address it reports is recorded.
                if (DA.GetData(10, ref cGH))
                {
                    if (cGH.Value is IfcPostalAddress cAddr)
                        building = new IfcBuilding(cAddr, name);
                }
                if (building == null)
                {
                    building = new IfcBuilding(m, name);
                    IfcPostalAddress addr = building.BuildingAddress;
                    if (addr != null)
                        InverseIndices.Add(addr.StepId);
                }
                building.Guid = getGuid(globalId);
                // Description has no default, so it is written only when wired. ObjectType and
                // LongName default to "" and are therefore always written, empty when unconnected.
                if (DA.GetData(3, ref description))
                    building.Description = description;
                if (DA.GetData(4, ref objType))
                    building.ObjectType = objType;
                if (DA.GetData(6, ref longName))
                    building.LongName = longName;

                IfcElementCompositionEnum eCompType = IfcElementCompositionEnum.NOTDEFINED;

                // eCompType stays NOTDEFINED unless the composition input yields a value, and that
                // value is what the parent-building checks below test.
                if (DA.GetData(7, ref index))
                {
                    try
                    {
                        eCompType = (IfcElementCompositionEnum)index;
                    }
                    catch (Exception)
                    { }
                    building.CompositionType = eCompType;
                }
                // The elevation inputs have no default, so each is set only when a number arrives.
                if (DA.GetData(8, ref elevRef))
                    building.ElevationOfRefHeight = elevRef;
                if (DA.GetData(9, ref elevTerrain))
                    building.ElevationOfTerrain = elevTerrain;
                InverseIndices.Add(building.StepId);

                if (pds != null)
                    building.Representation = pds;
                // The output is set before the parent checks, so an error return below still emits
                // the building, but without aggregation or object placement.
                DA.SetData(0, new GH_IFCBuilding(building));
                IfcSpatialStructureElement parent = gParent.Value as IfcSpatialStructureElement;
				if (parent != null)
				{
                    IfcBuilding parentBldg = parent as IfcBuilding;
                    // A building parent constrains the child's composition type. A NOTDEFINED
                    // child is rejected. A NOTDEFINED parent is promoted to COMPLEX and accepted
                    // with no further test. A PARTIAL parent rejects every child. A COMPLEX parent
                    // rejects a COMPLEX child. An ELEMENT parent accepts only PARTIAL. For
                    // example, a NOTDEFINED parent with an ELEMENT child becomes COMPLEX and
                    // aggregates the child.
                    if (parentBldg != null)
                    {//Allow certain composite types but not others..
                        if (eCompType == IfcElementCompositionEnum.NOTDEFINED)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcElementComposition Value of Building is NOTDEFINED");
                            return;
                        }

                        if (parentBldg.CompositionType == IfcElementCompositionEnum.NOTDEFINED)
                            parentBldg.CompositionType = IfcElementCompositionEnum.COMPLEX;
                        else if (parentBldg.CompositionType == IfcElementCompositionEnum.PARTIAL)
                        {
                            if (eCompType == IfcElementCompositionEnum.PARTIAL)
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcElementComposition Value of Parent Building is PARTIAL, Building management has several options - only 1 can be used at a time");
                            else if (eCompType == IfcElementCompositionEnum.ELEMENT)
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcElementComposition Values of Parent is 'PARTIAL', Child must be 'COMPLEX' or 'PARTIAL'");
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcElementComposition Value of Parent Building is PARTIAL, Child is unknown");
                            return;
                        }
                        else if (parentBldg.CompositionType == IfcElementCompositionEnum.COMPLEX)
                        {
                            if (eCompType == IfcElementCompositionEnum.COMPLEX)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcElementComposition Values: Building is 'COMPLEX', as is its parent");
                                return;
                            }
                        }
                        else if (parentBldg.CompositionType == IfcElementCompositionEnum.ELEMENT)
                        {
                            if (eCompType != IfcElementCompositionEnum.PARTIAL)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcElementComposition Values of Parent is 'ELEMENT', but Child is not 'PARTIAL'");
                                return;
                            }
                        }
                    }
                    else if (!(parent is IfcSite) && !(parent is IfcFacility))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Parent must be one of IfcSite / IfcBuilding / IfcFacility");
                        return;
                    }
                    // Aggregation has to come before the placement step, which finds its host
                    // through building.Decomposes.
                    parent.AddAggregated(building);
                }
                else
                {
                    // A parent that is not a spatial structure element is accepted only when it is
                    // an IfcProject.
                    IfcProject prj = gParent.Value as IfcProject;
                    if (prj != null)
                        prj.AddAggregated(building);
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Parent must be one of IfcSite / IfcBuilding / IfcFacility / IfcProject");
                        return;
                    }
                }
                // A valid plane becomes a new axis placement in the building's database; otherwise
                // the factory's shared XY placement is reused.
                IfcAxis2Placement3D axis = placementPlane.IsValid ? new IfcAxis2Placement3D(building.Database, placementPlane, InverseIndices) : building.Database.Factory.XYPlanePlacement;
                // The host is the aggregating object only when it is an IfcProduct. An IfcProject
                // is not a product in IFC, so a project parent gives a placement with no relative
                // host. A site, building or facility parent makes the new placement relative to
                // the host's ObjectPlacement.
                IfcProduct placementHost = building.Decomposes == null ? null : building.Decomposes.RelatingObject as IfcProduct;
                if (placementHost == null)
                    building.ObjectPlacement = new IfcLocalPlacement(axis);
                else
                    building.ObjectPlacement = new IfcLocalPlacement(placementHost.ObjectPlacement, axis);
                // The placement's step id is recorded last, after the building's own id.
                InverseIndices.Add(building.ObjectPlacement.StepId);
                // Publishes the step ids that were created, using the building's own database.
                setData(building.Database, InverseIndices);
            }
            catch (Exception ex)
            {
                // Any exception becomes an error message that includes its stack trace, instead of
                // propagating out of the solution.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unhandled exception : " + ex.Message + ex.StackTrace);
            }
        }


        /// <summary>
        /// Grasshopper identifies saved instances of this component by this GUID, so it must stay
        /// unchanged.
        /// </summary>
        public override System.Guid ComponentGuid => new Guid("8EA23207-6A49-4CCF-B3FC-C2DD0729B492");
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.prireVikBuilding;
    }
}
