/*
 * Four hidden Grasshopper components each read one IFC spatial element and write its attributes
 * and related objects to outputs, one component per level: generic spatial element, site, building
 * and storey. Each SolveInstance calls the base first, reads input 0, and casts the wrapped Value
 * to its own IFC type. Related objects come from flattening relationship collections with
 * SelectMany and wrapping each result in a Grasshopper goo. The output indices used in
 * SolveInstance must follow the order in which RegisterOutputParams adds the outputs.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Linq;

using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikSpatialElement : prireVikImportComponent
    {
        /// <summary>
        /// Setting Hidden to true turns off the viewport preview for every instance of this
        /// component. The tertiary exposure places the component in the third group of its toolbar
        /// panel.
        /// </summary>
        public prireVikSpatialElement() : base(ao.bla + "bf", "59", "Spatial Element", ao.bkx, ao.blc + "87") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        /// <summary>
        /// The input is a geometry parameter with item access, so SolveInstance handles one element
        /// per call.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        { pManager.AddGeometryParameter("Ifc Element", "E", "Ifc Element", GH_ParamAccess.item); }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("ID", "ID", "IFCSpatialElement ID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IFCSpatialElement Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Long Name", "LN", "IFCSpatialElement Long Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "IFCSpatialElement Description", GH_ParamAccess.item);

            // The last four outputs use list access because each one gathers objects from a
            // collection of relationships, not from one value.
            pManager.AddGenericParameter("Objects", "D", "Objects decomposed by this element", GH_ParamAccess.list);
            pManager.AddGenericParameter("Contained", "CE", "Contained Elements", GH_ParamAccess.list);
            pManager.AddGenericParameter("Systems", "S", "Serviced by following Systems", GH_ParamAccess.list);

            pManager.AddGenericParameter("References", "R", "Referenced elements", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base call runs before any output is set, so whatever the base class does
            // precedes this component's own work.
            base.SolveInstance(DA);
            GH_IFCSpatialElement ghspatial = null;
            // GetData returns false when the input is empty or cannot become a
            // GH_IFCSpatialElement. In that case no output is set at all.
            if (DA.GetData(0, ref ghspatial))
            {
                // The `as` cast yields null for a value of any other IFC type, so the whole block
                // is skipped and the outputs stay unset.
                IfcSpatialElement spatialElement = ghspatial.Value as IfcSpatialElement;
                if (spatialElement != null)
                {
                    DA.SetData(0, spatialElement.GlobalId);
                    DA.SetData(1, spatialElement.Name);
                    DA.SetData(2, spatialElement.LongName);
                    DA.SetData(3, spatialElement.Description);
                    // Each decomposition relationship holds several related objects, and
                    // SelectMany joins them into one list. For example, two relationships holding
                    // 3 and 2 objects give 5 outputs.
                    DA.SetDataList(4, spatialElement.IsDecomposedBy.SelectMany(a => a.RelatedObjects).Select(a => GH_IFCEntity.Convert(a)));
                    // Contained elements are wrapped through GH_IFCRoot.Convert, while the
                    // decomposed and referenced objects use GH_IFCEntity.Convert.
                    DA.SetDataList(5, spatialElement.ContainsElements.SelectMany(a => a.RelatedElements).Select(a => GH_IFCRoot.Convert(a)));
                    // Each servicing relationship yields exactly one item, its RelatingSystem, so
                    // Select is used here instead of SelectMany.
                    DA.SetDataList(6, spatialElement.ServicedBySystems.Select(a => GH_IFCSystem.Convert(a.RelatingSystem)));
                    DA.SetDataList(7, spatialElement.ReferencesElements.SelectMany(a => a.RelatedElements).Select(a => GH_IFCEntity.Convert(a)));
                }
            }
        }

        /// <summary>
        /// Grasshopper identifies saved instances by this GUID, so changing it would break existing
        /// definitions that use the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("85B05C3C-D0DD-40B9-9411-EFE9C8E95503"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfs; } }
    }

    public class prireVikSite : prireVikImportComponent
    {
        public prireVikSite() : base(ao.bla + "be", "61", "Site", ao.bkx, ao.blc + "113") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        { pManager.AddGeometryParameter("Ifc Element", "E", "Ifc Element", GH_ParamAccess.item); }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "IFCSite Name", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Buildings", "B", "IFCBuildings", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Contained", "Contained", "Contained in Building", GH_ParamAccess.list);
            pManager.AddTextParameter("Description", "Desc", "IFCSite Description", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "IfcProductID", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSite ghsite = null;
            IfcSite site = null;
            // The site variable stays null when the input is missing or the cast fails, so the
            // single check below covers both cases.
            if (DA.GetData(0, ref ghsite))
                site = ghsite.Value as IfcSite;
            if (site != null)
            {
                DA.SetData(0, site.Name);
                // OfType keeps only buildings among the decomposed objects. For example, a site
                // decomposed into 2 buildings and 1 other object outputs 2.
                List<IfcBuilding> buildings = site.IsDecomposedBy.SelectMany(a => a.RelatedObjects).OfType<IfcBuilding>().ToList();
                if (buildings.Count > 0)
                {
                    // The capacity is preset to the building count because exactly one goo wrapper
                    // is added per building.
                    List<GH_IFCBuilding> ghbuildings = new List<GH_IFCBuilding>(buildings.Count);
                    for(int i = 0; i < buildings.Count; i++)
                        ghbuildings.Add(new GH_IFCBuilding(buildings[i]));
                    DA.SetDataList(1, ghbuildings);
                }
                else DA.SetDataList(1, null);
                List<IfcProduct> products = site.ContainsElements.SelectMany(a => a.RelatedElements).ToList();
                if (products.Count > 0) DA.SetDataList(2, products.ConvertAll(a => GH_IFCProduct.Convert(a)));
                else DA.SetDataList(2, null);
                // Description and GlobalId are wrapped in GH_String explicitly, while Name is
                // passed as a raw string.
                DA.SetData(3, new Grasshopper.Kernel.Types.GH_String(site.Description));
                DA.SetData(4, new Grasshopper.Kernel.Types.GH_String(site.GlobalId));
            }
            else
            {
                DA.SetDataList(1, null);
                DA.SetDataList(2, null);
            }
        }
        
        public override Guid ComponentGuid { get { return new Guid("20E52FCA-E1AA-4BE4-B70A-B22C6DED37F0"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfs; } }
    }
    public class prireVikBuilding : prireVikImportComponent
    {
        public prireVikBuilding() : base(ao.bla + "bi", "16.10","Building", ao.bkx, ao.blc + "77") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        { pManager.AddGeometryParameter("Ifc Element", "E", "Ifc Element", GH_ParamAccess.item); }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "IFCBuilding Name", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Storeys", "S", "IFCStoreys", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Contained", "Contained", "Contained in Building", GH_ParamAccess.list);
            pManager.AddTextParameter("Description", "Desc", "IFCBuilding Description", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "IfcProductID", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCBuilding ghbuilding = null;
            IfcBuilding building = null;
            if (DA.GetData(0, ref ghbuilding))
                building = ghbuilding.Value as IfcBuilding;
            if (building != null)
            {
                DA.SetData(0, building.Name);
                // Storeys are collected through Extract, whose result is used as a List for Count
                // and indexing.
                List<IfcBuildingStorey> buildingStories = building.Extract<IfcBuildingStorey>();
                if (buildingStories.Count > 0)
                {
                    List<GH_IFCBuildingStorey> storeys = new List<GH_IFCBuildingStorey>(buildingStories.Count);
                    for(int i = 0; i < buildingStories.Count; i++)
                        storeys.Add(new GH_IFCBuildingStorey(buildingStories[i]));
                    DA.SetDataList(1, storeys);
                }
                else DA.SetDataList(1, null);
                // This output has no empty check, unlike the same output in the site component, so
                // an empty list is passed through as is.
                DA.SetDataList(2, building.ContainsElements.SelectMany(a => a.RelatedElements).ToList().ConvertAll(a => GH_IFCProduct.Convert(a)));
                DA.SetData(3, new Grasshopper.Kernel.Types.GH_String(building.Description));
                DA.SetData(4, new Grasshopper.Kernel.Types.GH_String(building.GlobalId));
            }
            else
            {
                // As with the site component, only the list outputs are cleared when no building
                // is available.
                DA.SetDataList(1, null);
                DA.SetDataList(2, null);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("CFEBA2ED-AB2B-4386-84E1-1EAAA512C3BB"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }

    public class prireVikBuildingStorey : prireVikImportComponent
    {
        public prireVikBuildingStorey() : base(ao.bla + "bj", "17.10", "Storey", ao.bkx, ao.blc + "100") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        { pManager.AddGeometryParameter("Ifc Element", "E", "Ifc Element", GH_ParamAccess.item); }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "IFCBuildingStorey Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Elevation", "Z", "Elevtion above project datum", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Spaces", "S", "Contained IfcSpaces", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Contained", "Contained", "Contained Products", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Grids", "Grids", "Grids", GH_ParamAccess.list);
            pManager.AddTextParameter("Description", "Desc", "IfcBuildingStorey Description", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "IfcProductID", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCBuildingStorey ghstorey = null;
            // A missing or failed input leaves all seven outputs unset, because this component has
            // no else branch.
            if (DA.GetData(0, ref ghstorey))
            {
                IfcBuildingStorey storey = ghstorey.Value as IfcBuildingStorey;
                if (storey != null)
                {
                    DA.SetData(0, storey.Name);
                    // The elevation is read from the mElevation field and written to a text
                    // output, so Grasshopper converts the number to text on output.
                    DA.SetData(1, storey.mElevation);
                    // Spaces and grids both come from Extract and are wrapped one to one with
                    // ConvertAll. An empty result yields an empty list, not null.
                    DA.SetDataList(2, storey.Extract<IfcSpace>().ConvertAll(a => new GH_IFCSpace(a)));
                    // Contained products are flattened across every containment relationship and
                    // each one is wrapped by GH_IFCProduct.Convert, the same as in the building
                    // component.
                    DA.SetDataList(3, storey.ContainsElements.SelectMany(a => a.RelatedElements).ToList().ConvertAll(a => GH_IFCProduct.Convert(a)));
                    DA.SetDataList(4, storey.Extract<IfcGrid>().ConvertAll(a => new GH_IFCGrid(a)));
                    // Description and GlobalId are set as plain strings here, unlike the GH_String
                    // wrapping used in the site and building components.
                    DA.SetData(5, storey.Description);
                    DA.SetData(6, storey.GlobalId);
                }
            }
        }
        
        public override Guid ComponentGuid { get { return new Guid("55FD24C8-7A2F-4F54-8942-0E6E1A769A73"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgd; } }
    }
}
