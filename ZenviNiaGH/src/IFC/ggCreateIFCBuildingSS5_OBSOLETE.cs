/*
 * Builds an IfcBuilding from the same twelve inputs as ggCreateIFCBuilding, but the parent is
 * optional and may only be an IfcSite or IfcBuilding. Without a parent, the building is created in
 * the shared default database from belvaFenPriority and is not aggregated. The composition type is
 * picked through a local four-value enum, whose name is then parsed into
 * IfcElementCompositionEnum. Shape resolution, attribute copying, composition checks and placement
 * follow the same sequence, and the collected step ids are handed to setData with the default
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create IfcBuilding.
    /// </summary>
    public class ggCreateIFCBuildingSS5_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCBuildingSS5_OBSOLETE()
          : base("Create IFC Building", "CreateIFCBuilding",
              "Construct and IFC Building.", "ZenviNia", "IFC")
        {
            // Hidden turns off this component's geometry preview in the viewport.
            Hidden = true;
        }

		/// <summary>
		/// Hidden exposure keeps this component off the Grasshopper toolbar.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The parent's index is kept so that it can be marked optional below.
            int index = pManager.AddGeometryParameter("IFC Building", "IFCBuilding", "Optional IFC Building to which to assign this building.", GH_ParamAccess.item);
            int EIndex = pManager.AddTextParameter("GUID", "GUID", "Optionally Provide GUID of type IfcGloballyUniqueId 22 character string as defined in ISO10303-21.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Na", "Name, building's name as appears in model tree.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Optional 'Description' attributes.", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Optional ObjectType attribute of entity.", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("PDS", "pds", "Optional Shape Representation or Shape Model for Building.", GH_ParamAccess.item);

            pManager.AddTextParameter("LongName", "LN", "Optional 'LongName' entity attributes.", GH_ParamAccess.item, "");

            // The composition input uses a dedicated parameter whose named values come from the
            // nested ElementCompositionEnum. Its persistent default is NOTDEFINED, stored as 3.
            ParamIfcElementCompositionEnum compositionParam = new ParamIfcElementCompositionEnum();
            ggGHBasic.AddNamedValues(compositionParam, Enum.GetNames(typeof(ElementCompositionEnum)));
            compositionParam.PersistentData.Append(new GH_Integer((int)ElementCompositionEnum.NOTDEFINED));
            pManager.AddParameter(compositionParam, "CompositionType", "ElementType", "Optional IfcElementCompositionEnum: COMPLEX / ELEMENT / PARTIAL / NOTDEFINED", GH_ParamAccess.item);
            // Both elevations default to 0, so they are always written to the building, as 0 when
            // unconnected.
            pManager.AddNumberParameter("RefElevation", "RE", "Optional 'RefElevation' entity attributes. In Model Units.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("TerrainElevation", "TE", "Optional 'TerrainElevation' attributes. In Model Units.", GH_ParamAccess.item, 0);

            pManager.AddGenericParameter("IfcPostalAddress", "Address", "IfcPostalAddress: to allow building to override address of IfcSite specifying building.", GH_ParamAccess.item);
            pManager.AddPlaneParameter("ObjectPlacement", "P", "Optional Addtional Object Placement relative to Object Placement of IFC Building.", GH_ParamAccess.item);

            // With twelve inputs, these chains mark indices 0, 1 and 11 down to 3 as optional,
            // leaving Name (2) as the only required input.
            Params.Input[index].Optional = Params.Input[EIndex].Optional = true;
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
                DA.GetData(5, ref goo);
                IfcProductDefinitionShape pds = null;
                // Gathers the step ids of entities created here, in creation order, for the final
                // setData call.
                List<int> InverseIndices = new List<int>();
                if (goo != null)
                {
                    // A product definition shape passes through unchanged. Representation items
                    // and representation maps (wrapped in an IfcMappedItem) are converted by
                    // CreateFromItem. Any other value only warns.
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

                string name = "", longName = "", description = "", globalId = "", objType = "";
                double elevRef = 0, elevTerrain = 0;
                int index = 0;
                // Only a missing name stops the solution, and Name's empty default means an
                // unwired input still passes.
                if (!DA.GetData(2, ref name))
                    return;

                DA.GetData(1, ref globalId);
                ElementCompositionEnum eType = ElementCompositionEnum.NOTDEFINED;

                Plane placementPlane = Plane.Unset;
                if (!DA.GetData<Plane>(11, ref placementPlane))
                    placementPlane = Plane.Unset;

                // The shared default database is used unless a spatial parent is supplied, in
                // which case the parent's database is used.
                DatabaseIfc m = belvaFenPriority.Instance.Database;
                GH_IFCSpatialStructureElement parent = null;
                if (DA.GetData(0, ref parent))
                    m = parent.Value.Database;

                IfcBuilding building = null;
                GH_IFCAddress cGH = null;
                // A postal address input makes the building from that address. Otherwise it is
                // made in m, and the step id of any address the new building reports is recorded.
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
                // Description is written only when wired. ObjectType and LongName default to ""
                // and are always written.
                if (DA.GetData(3, ref description))
                    building.Description = description;
                if (DA.GetData(4, ref objType))
                    building.ObjectType = objType;
                if (DA.GetData(6, ref longName))
                    building.LongName = longName;

                IfcElementCompositionEnum eCompType = IfcElementCompositionEnum.NOTDEFINED;
                
                // The integer selects an ElementCompositionEnum value, whose name is parsed into
                // IfcElementCompositionEnum. For example, 2 gives PARTIAL and then
                // IfcElementCompositionEnum.PARTIAL, while the default 3 gives NOTDEFINED. An
                // integer outside 0 to 3 turns into a digit string, which Enum.TryParse reads as a
                // number rather than a name.
                if (DA.GetData(7, ref index))
                {
                    try
                    {
                        eType = (ElementCompositionEnum)index;
                        Enum.TryParse(eType.ToString(), out eCompType);
                    }
                    catch (Exception)
                    { }
                    building.CompositionType = eCompType;
                }
                if (DA.GetData(8, ref elevRef))
                    building.ElevationOfRefHeight = elevRef;
                if (DA.GetData(9, ref elevTerrain))
                    building.ElevationOfTerrain = elevTerrain;
                InverseIndices.Add(building.StepId);

                if (pds != null)
                    building.Representation = pds;
                // The output is set before the parent checks, so an error return below still emits
                // the unaggregated building.
                DA.SetData(0, new GH_IFCBuilding(building));
                if (parent != null)
                {
                    // A building parent applies the same composition rules as ggCreateIFCBuilding.
                    // For example, an ELEMENT parent with a COMPLEX child reports an error and
                    // stops, and a NOTDEFINED parent is promoted to COMPLEX.
                    IfcSpatialStructureElement obj = parent.Value as IfcSpatialStructureElement;
                    IfcBuilding parentBldg = obj as IfcBuilding;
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
                    else if (!(obj is IfcSite))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Parent must be one of IfcSite / IfcBuilding");
                        return;
                    }
                    obj.AddAggregated(building);
                }
                // A valid plane becomes a new axis placement; otherwise the factory's shared XY
                // placement is reused.
                IfcAxis2Placement3D axis = placementPlane.IsValid ? new IfcAxis2Placement3D(building.Database, placementPlane, InverseIndices) : building.Database.Factory.XYPlanePlacement;
                // When the building is aggregated into a product, its placement is relative to
                // that product's ObjectPlacement; otherwise it uses the axis alone.
                IfcProduct placementHost = building.Decomposes == null ? null : building.Decomposes.RelatingObject as IfcProduct;
                if (placementHost == null)
                    building.ObjectPlacement = new IfcLocalPlacement(axis);
                else
                    building.ObjectPlacement = new IfcLocalPlacement(placementHost.ObjectPlacement, axis);
                InverseIndices.Add(building.ObjectPlacement.StepId);
                // The step ids are published with the shared default database.
                setData(belvaFenPriority.Instance.Database, InverseIndices);
            }
            catch (Exception ex)
            {
                // Any exception becomes an error message that includes its stack trace, instead of
                // propagating out of the solution.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unhandled exception : " + ex.Message + ex.StackTrace);
            }
        }


        /// <summary>
        /// Saved definitions find this component by this GUID, which differs from the one used by
        /// ggCreateIFCBuilding.
        /// </summary>
        public override System.Guid ComponentGuid => new Guid("{BE1A0CE1-571E-435D-8FF4-B48E5E76A998}");
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.prireVikBuilding;

        /// <summary>
        /// Input 7 holds these underlying values. The names must match IfcElementCompositionEnum
        /// members for the parse in SolveInstance to succeed.
        /// </summary>
        public enum ElementCompositionEnum
        {
            COMPLEX = 0,
            ELEMENT = 1,
            PARTIAL = 2,
            NOTDEFINED = 3,
        }
    }
}
