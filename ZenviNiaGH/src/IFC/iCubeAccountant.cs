/*
 * Grasshopper components that create IFC spatial elements: one builds a road part, and three build
 * a building storey with different input layouts. Each SolveInstance calls base.SolveInstance
 * first, reads its inputs by index and builds the element in an IFC database. It then passes the
 * element to the base class's setData and outputs it wrapped for Grasshopper. The road part takes
 * its database from the parent when one is given, otherwise from
 * belvaFenPriority.Instance.Database, and chooses its entity type by the schema release. Each
 * storey variant attaches the new storey to the building it was given.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component that makes a road part under an optional spatial parent, with composition,
    /// predefined type and usage type chosen from enum indices.
    /// </summary>
    public class ggCreateIFCRoadPart : ggGuidCompIFC
    {
        /// <summary>
        /// Hidden = true turns off the component's viewport preview by default.
        /// </summary>
        public ggCreateIFCRoadPart()
			: base(ggGHInfo.NamePrefix + "ck", "Road Part", "Create IFC RoadPart", ggGHInfo.Category, ggGHInfo.SubCategory)
        {
            Hidden = true;
		}
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
		/// <summary>
		/// SolveInstance reads these inputs by position, so the order 0 to 9 here must match the
		/// indices used there.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Parent", "Prnt", "Parent element to contain this Group", GH_ParamAccess.item);
            pManager.AddTextParameter("Global Id", "GUID", "Global Id", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "Nme", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Object Type", "OT", "Object Type", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("Representation", "Rep", "Representation item(s).  If supplied, must be contained in @Product Definition Shape.", GH_ParamAccess.item);
            pManager.AddTextParameter("Long Name", "LN", "Long Name", GH_ParamAccess.item);
			var names = Enum.GetNames(typeof(IfcElementCompositionEnum));
			// The enum names are appended to the description, and AddNamedValues attaches them to
			// the integer input, which defaults to 0.
			pManager.AddIntegerParameter("Element Composition", "Cmps", "Element Composition" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            // pManager[7] must be the parameter added just above, so adding or removing an earlier
            // input shifts these indices and attaches the names to the wrong parameter.
            ggGHBasic.AddNamedValues(pManager[7] as Param_Integer, names);
            names = Enum.GetNames(typeof(IfcRoadPartTypeEnum));
            pManager.AddIntegerParameter("Predefined Type [ents: IfcRoadPart]", "Tp", "Predefined Type [ents: IfcRoadPart]" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[8] as Param_Integer, names);
            names = Enum.GetNames(typeof(IfcFacilityUsageEnum));
			pManager.AddIntegerParameter("Usage Type [ents: IfcRoadPart]", "Use", "Usage Type [ents: IfcRoadPart]" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
			ggGHBasic.AddNamedValues(pManager[9] as Param_Integer, names);
            // The short locals are aliases for inputs 0, 1, 3 and 4, which become optional
            // together with 5 and 6; Name (2) stays required, and 7 to 9 rely on their defaults.
            var p = pManager[0];
            var pp = pManager[1];
            var ppp = pManager[3];
            var pppp = pManager[4];
            pManager[5].Optional = pManager[6].Optional = pppp.Optional = ppp.Optional = pp.Optional = p.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Part", "Prt", "Part", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
			try
			{
                base.SolveInstance(DA);
				// ids goes to IfcMappedItem and CreateFromItem, and it gathers the element's and
				// placement's step ids before everything is handed to setData.
				List<int> ids = new List<int>();
                IGH_Goo r = null;
                IfcRepresentationItem item = null;
                // An unrecognised representation raises a warning, but the element is still
                // created.
                DA.GetData(5, ref r);
                // A wrapped representation item is used as is, and a representation map is wrapped
                // in a new IfcMappedItem; any other goo only adds the warning.
                if (r != null)
				{
                    if (r is GH_IFCRepresentationItem cc)
                    {
                        item = (IfcRepresentationItem)cc.Value;
                    }
					else if (r is GH_IFCRepresentationMap ccc)
					{
                        item = new IfcMappedItem((IfcRepresentationMap)ccc.Value, ids);
					}
					else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "ggCreateIFCRoadPart.SolveInstance.runtimeMessage(0): Input items not recognised");
                }
                string n = "", desc = "", longName = "", guid = "", objectType = "";
                int iii = 0;
				// Everything below depends on reading Name; if that read fails, the component sets
				// no output and records nothing.
				if (DA.GetData(2, ref n))
				{
                    DA.GetData(6, ref longName);
                    DA.GetData(3, ref desc);
                    DA.GetData(4, ref objectType);
                    DA.GetData(1, ref guid);
					IfcElementCompositionEnum composition = IfcElementCompositionEnum.NOTDEFINED;
					DA.GetData(7, ref iii);
					try
					{
						// Casting an int to an enum keeps any value, so a number outside the named
						// list is passed through as it is.
						composition = (IfcElementCompositionEnum)iii;
					}
					catch (Exception)
					{ }
					IfcRoadPartTypeEnum predefined = IfcRoadPartTypeEnum.NOTDEFINED;
                    // The predefined type stays NOTDEFINED unless input 8 is read.
                    if (DA.GetData(8, ref iii))
					{
                        try
						{
							predefined = (IfcRoadPartTypeEnum)iii;
						}
						catch
						{ }
					}
                    IfcFacilityUsageEnum use = IfcFacilityUsageEnum.NOTDEFINED;
					// iii is shared by the three enum reads, so a read that returns nothing leaves
					// the previous read's number in place.
					DA.GetData(9, ref iii);
					try
					{
						use = (IfcFacilityUsageEnum)iii;
					}
					catch (Exception)
					{ }
					// The shared database is the default; a supplied parent replaces it, so the
					// new element is made in the same model as its container.
					DatabaseIfc db = belvaFenPriority.Instance.Database;
					IfcSpatialStructureElement prnt = null, spatial = null;
					GH_IFCSpatialStructureElement iProd = null;
					if (DA.GetData(0, ref iProd))
					{
						spatial = iProd.Value as IfcSpatialStructureElement;
						db = spatial.Database;
					}
					IfcSpatialStructureElement element = null;
					// For releases whose number is below 7, the element is made as an IfcBuilding
					// when the parent is a building and otherwise as an IfcSite; from 7 up, it is
					// an IfcRoadPart that carries the predefined and usage types.
					if ((int)db.Release < 7)
                        if (spatial is IfcBuilding)
							element = new IfcBuilding(db, n);
						else
							element = new IfcSite(db, n);
					else
					{
						element = new IfcRoadPart(db) { Name = n, PredefinedType = predefined, UsageType = use };
					}
					element.Guid = getGuid(guid);
					element.Description = desc;
					element.ObjectType = objectType;
					// Under the older releases, an empty object type is filled in so the road part
					// type survives. A predefined member named X gives "ROADPART.X", and the
					// enum's zero value gives just "ROADPART".
					if ((int)db.Release < 7 && string.IsNullOrEmpty(objectType))
						element.ObjectType = "ROADPART" + (predefined != default(IfcRoadPartTypeEnum) ? "." + predefined : "");
					element.LongName = longName;
					element.CompositionType = composition;
					// The item is wrapped in a product definition shape, and that call receives
					// ids as well.
					if (item != null)
						element.Representation = IfcProductDefinitionShape.CreateFromItem(item, ids);
					// The element's id is added before the output is set, and the placement's id
					// is added after the placement exists.
					ids.Add(element.StepId);
					DA.SetData(0, new GH_IFCSpatialStructureElement(element));
					// Aggregation must come before placement: Decomposes, read on the next lines,
					// points at the parent only after AddAggregated has run.
					if (spatial != null)
						spatial.AddAggregated(element);
					IfcAxis2Placement3D lcs = element.Database.Factory.XYPlanePlacement;
					prnt = element.Decomposes == null ? null : element.Decomposes.RelatingObject as IfcSpatialStructureElement;
					// Without a parent, the placement uses the factory's XY plane placement
					// directly. With a parent, it is relative to the parent's ObjectPlacement.
					if (prnt == null)
                        element.ObjectPlacement = new IfcLocalPlacement(lcs);
                    else
                        element.ObjectPlacement = new IfcLocalPlacement(prnt.ObjectPlacement, lcs);
                    ids.Add(element.ObjectPlacement.StepId);
					// setData receives the database and every collected step id at the end, after
					// all entities exist.
					setData(db, ids);
				}
			}
			catch (Exception ex)
			{
				// Any exception shows a message box and also records an error on the component,
				// both with the stack trace.
				MessageBox.Show("COMPONENT - SolveInstance - error occured: " + ex.Message + ex.StackTrace);
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "COMPONENT - SolveInstance - error occured: " + ex.Message + ex.StackTrace);
			}
        }
        /// <summary>
        /// Grasshopper matches saved definitions to components by this Guid, so changing it breaks
        /// existing files that use this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("935F668F-5ABA-4EE8-A4E3-1EDF9DDC51D9");
		protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgc;
            }
        }
    }
    /// <summary>
    /// Storey component that takes any spatial structure element as its container and sets the
    /// elevation, long name and Guid from text.
    /// </summary>
    public class ggCreateIFCBuildingStorey : ggGuidCompIFC
    {
        public ggCreateIFCBuildingStorey()
			: base(ggGHInfo.NamePrefix + "ck", "Building Storey", "Create IFC Building Storey", ggGHInfo.Category, ggGHInfo.SubCategory)
		{
            Hidden = true;
		}
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Building", "B", "Building or associated Site", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Na", "Name of building storey", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Long Name", "n", "Long name of building storey", GH_ParamAccess.item, "");
            pManager.AddNumberParameter("Elevation", "E", "Elevation of building storey", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("Guid", "G", "Guid", GH_ParamAccess.item, "");
            // Inputs 2 to 4 become optional; Building (0) and Name (1) stay required.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("StoreyID", "ID", "Building StoreyID", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string n = "", longName = "";
            // A storey is made only when both the name and the building wrapper are read;
            // otherwise the component sets no output.
            if (DA.GetData(1, ref n))
            {
                DA.GetData(2, ref longName);
                double elev = 0;
                DA.GetData(3, ref elev);
                string GUID = "";
                DA.GetData(4, ref GUID);
                GH_IFCSpatialStructureElement builds = null;
                if (DA.GetData(0, ref builds))
                {
                    // The wrapped value is cast to IfcSpatialElement, so a site works as a
                    // container as well as a building. getGuid turns the Guid text into the
                    // element's Guid.
                    IfcBuildingStorey storey = new IfcBuildingStorey((IfcSpatialElement)builds.Value, n, elev) { Guid = getGuid(GUID), LongName = longName };
                    GH_IFCBuildingStorey id = new GH_IFCBuildingStorey(storey);
                    // The storey is registered on a building wrapper as well as in the model.
                    (builds as GH_IFCBuilding)?.AddStorey(id);
                    // setData records the storey, then the same wrapper that went to AddStorey is
                    // output.
                    setData(storey);
                    DA.SetData(0, id);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("9990FABB-83DE-488A-B6DA-58391F86B370");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgd;
	}
    /// <summary>
    /// Hidden storey variant with Building as the last input (index 4), which accepts only a
    /// GH_IFCBuilding wrapper.
    /// </summary>
    public class ggCreateIFCBuildingStoreySS2 : ggGuidCompIFC
    {
        public ggCreateIFCBuildingStoreySS2()
			: base(ggGHInfo.NamePrefix + "ck", "Building Storey", "", ggGHInfo.Category, ggGHInfo.SubCategory)
		{
			Hidden = true;
		}
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Building Name", "Na", "Name of building storey", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Long Name", "n", "Long name of building storey", GH_ParamAccess.item, "");
            pManager.AddNumberParameter("Elevation", "E", "Elevation of building storey", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("Guid", "G", "Guid", GH_ParamAccess.item, "");
            // The optional flags are set before Building is added, so Building and Building Name
            // stay required.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
			pManager.AddGenericParameter("Building", "Prnt", "Building or contained in Site", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("StoreyID", "ID", "Storey ID", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string n = "", longName = "";
            if (DA.GetData(0, ref n))
            {
                DA.GetData(1, ref longName);
                double elev = 0;
                DA.GetData(2, ref elev);
                string GUID = "";
                DA.GetData(3, ref GUID);
                GH_IFCBuilding builds = null;
                if (DA.GetData(4, ref builds))
                {
                    // The value is cast directly to IfcBuilding, and the storey is always added to
                    // the building wrapper's storey list.
                    IfcBuildingStorey storey = new IfcBuildingStorey((IfcBuilding)builds.Value, n, elev) { Guid = getGuid(GUID), LongName = longName };
					GH_IFCBuildingStorey id = new GH_IFCBuildingStorey(storey);
                    builds.AddStorey(id);
                    setData(storey);
                    DA.SetData(0, id);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("BBDD8E56-15B4-461D-A7FB-A1CB1DFB5F6E");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgd;
    }
    /// <summary>
    /// Hidden storey variant with no Guid input, a Name input without a default, and Building at
    /// index 3.
    /// </summary>
    public class ggCreateIFCBuildingStoreySS : ggGuidCompIFC
    {
        public ggCreateIFCBuildingStoreySS()
			: base(ggGHInfo.NamePrefix + "ck", "Building Storey", "Create IFC Building Storey", ggGHInfo.Category, ggGHInfo.SubCategory)
        {
			Hidden = true;
		}
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Na", "Name of building storey", GH_ParamAccess.item);
            pManager.AddTextParameter("Long Name", "n", "Long name of building storey", GH_ParamAccess.item, "");
            pManager.AddNumberParameter("Elevation", "E", "Elevation of building storey", GH_ParamAccess.item, 0);
            // Long Name and Elevation are optional and fall back to "" and 0.
            pManager[1].Optional = pManager[2].Optional = true;
            pManager.AddGenericParameter("Building", "B", "Building", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("StoreyID", "ID", "StoreyID", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string n = "", longName = "";
            if (DA.GetData(0, ref n))
            {
                DA.GetData(1, ref longName);
                double elev = 0;
                DA.GetData(2, ref elev);
                GH_IFCBuilding builds = null;
                if (DA.GetData(3, ref builds))
                {
                    // getGuid receives an empty string here, which matches what the other variants
                    // pass when their Guid text is left blank.
                    IfcBuildingStorey storey = new IfcBuildingStorey((IfcBuilding)builds.Value, n, elev) { Guid = getGuid(""), LongName = longName };
                    GH_IFCBuildingStorey id = new GH_IFCBuildingStorey(storey);
                    builds.AddStorey(id);
                    setData(storey);
                    DA.SetData(0, id);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("B4094C6E-2E11-488C-8559-0FFD3E3425DB");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgd;
    }
}
