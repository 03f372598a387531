/*
 * Builds a Grasshopper component that creates one IFC spatial element for a bridge part and passes
 * its step ids to setData from the base class. SolveInstance reads its inputs by position, so the
 * order they are registered in is part of how the component works. The entity type depends on the
 * release of the target database. From IFC4X2 on it is an IfcBridgePart that carries the part and
 * usage enums. Earlier releases get an IfcBuilding or IfcSite, which records the part type only in
 * ObjectType. A wired host element supplies the database, aggregates the new element and serves as
 * the base for its placement.
 */
using System;
using System.Collections.Generic;

using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Inherits getGuid and setData from ggGuidCompIFC, both used in SolveInstance. ComponentGuid
    /// must stay unchanged, because Grasshopper uses it to find this component in saved
    /// definitions.
    /// </summary>
    public class ggCreateIFCBridgePart : ggGuidCompIFC
    {
        /// <summary>
        /// Hidden = true switches off the component's viewport preview by default.
        /// </summary>
        public ggCreateIFCBridgePart() : base("(IFC)IfcBridgePart", "IfcBridgePart", "IFC BridgePart", ggGHBasic.sstrd, ggGHBasic.csc) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The indices 0 to 9 assigned here are the ones SolveInstance passes to DA.GetData, so
            // inserting or reordering an input shifts every later read.
            int index = -1;
            index = pManager.AddGeometryParameter("Spatial Structure Element", "SSE", "Host IfcSpatialStructureElement (optional)", GH_ParamAccess.item);
            pManager[index].Optional = true;

            index = pManager.AddTextParameter("GUID", "G", "IFC GlobalId", GH_ParamAccess.item, "");
            pManager[index].Optional = true;
            ggGHBasic.SetToolTip(pManager[index], "If blank or invalid, a new GUID will be assigned. Otherwise it will attempt to apply the specified GUID");
            // Unlike the inputs around it, Name is not marked optional and defaults to "Unknown".
            // SolveInstance creates nothing when Name cannot be read.
            index = pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "Unknown");
            index = pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddTextParameter("Object Type", "Type", "ObjectType", GH_ParamAccess.item, "");
            pManager[index].Optional = true;
            index = pManager.AddGeometryParameter("Representation", "R", "Representation Data (optional)", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddTextParameter("Long Name", "LN", "LongName", GH_ParamAccess.item);
            pManager[index].Optional = true;

            // Each enum input takes an integer. AddNamedValues attaches the enum names so the
            // value can be picked by name, and ListPaths adds them to the description.
            string[] names = Enum.GetNames(typeof(IfcElementCompositionEnum));
            index = pManager.AddIntegerParameter("IfcElementCompositionEnum", "CT", "IfcElementCompositionEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);

            names = Enum.GetNames(typeof(IfcBridgePartTypeEnum));
            index = pManager.AddIntegerParameter("IfcBridgePartTypeEnum", "SE", "IfcBridgePartTypeEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);

            names = Enum.GetNames(typeof(IfcFacilityUsageEnum));
            index = pManager.AddIntegerParameter("IfcFacilityUsageEnum", "UT", "IfcFacilityUsageEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcBridgePart", "BRP", "IfcBridgePart", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // The base solve runs before any input is read.
                base.SolveInstance(DA);
                IGH_Goo ob = null;
                // The representation is assigned to the part; a map adds a mapped item id to the
                // list.
                DA.GetData(5, ref ob);
                // lstIds gathers the step ids of the entities created here. It is handed to
                // IfcMappedItem and CreateFromItem, and finally to setData.
                List<int> lstIds = new List<int>();
                IfcRepresentationItem tr = null;
                // An unrecognised representation type only raises a warning, and the element is
                // still created without a representation.
                if (ob != null)
                {
                    if (ob is GH_IFCRepresentationItem)
                    {
                        tr = (IfcRepresentationItem)(ob as GH_IFCRepresentationItem).Value;
                    }
                    else if (ob is GH_IFCRepresentationMap)
                    {
                        IfcRepresentationMap map = (IfcRepresentationMap)(ob as GH_IFCRepresentationMap).Value;
                        tr = new IfcMappedItem(map, lstIds);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Representation Item Type not recognized");
                }

                string name = "", desc = "", guid = "", tag = "", typeName = "";
                // Every later step depends on this read, so a missing Name produces no output and
                // no message.
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(6, ref tag);
                    DA.GetData(3, ref desc);
                    DA.GetData(4, ref typeName);
                    DA.GetData(1, ref guid);
                    IfcElementCompositionEnum enumTypeE = IfcElementCompositionEnum.NOTDEFINED;
                    int type1 = 0;
                    DA.GetData(7, ref type1);
                    // The C# cast does not check the range, so an integer such as 99 becomes an
                    // enum value with no name instead of throwing.
                    try { enumTypeE = (IfcElementCompositionEnum)type1; } catch (Exception) { }

                    // The part type is overwritten only when input 8 is read, and otherwise stays
                    // NOTDEFINED.
                    IfcBridgePartTypeEnum enumTypeS = IfcBridgePartTypeEnum.NOTDEFINED; if (DA.GetData(8, ref type1)) { try { enumTypeS = (IfcBridgePartTypeEnum)type1; } catch { } }

                    IfcFacilityUsageEnum enumType = IfcFacilityUsageEnum.NOTDEFINED;
                    // type1 is shared between the three reads, so if this read returns nothing, it
                    // keeps the value from input 8 or 7.
                    DA.GetData(9, ref type1);
                    try { enumType = (IfcFacilityUsageEnum)type1; } catch (Exception) { }

                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    IfcSpatialStructureElement parent = null, site = null;


                    GH_IFCSpatialStructureElement g = null;
                    // When a host is wired, its database replaces the global one, so the new
                    // element is created in the same database as its host.
                    if (DA.GetData(0, ref g))
                    {
                        parent = g.Value as IfcSpatialStructureElement;
                        db = parent.Database;
                    }

                    if (db.Release < ReleaseVersion.IFC4X2)
                    {
                        // Before IFC4X2, a building host gets a child IfcBuilding and any other
                        // case gets an IfcSite. Neither receives the part or usage enums.
                        if (parent is IfcBuilding)
                            site = new IfcBuilding(db, name);
                        else
                            site = new IfcSite(db, name);
                    }
                    else
                        site = new IfcBridgePart(db) { Name = name, PredefinedType = enumTypeS, UsageType = enumType };
                    // GUID, description, object type, long name and composition are set through
                    // the shared IfcSpatialStructureElement type, so they apply to all three
                    // entity kinds.
                    site.Guid = getGuid(guid);
                    site.Description = desc;
                    site.ObjectType = typeName;
                    // Example: with an older release, an empty Object Type and part type
                    // NOTDEFINED, ObjectType becomes "BridgePartNOTDEFINED". A non-empty Object
                    // Type is always kept as it is.
                    if(db.Release < ReleaseVersion.IFC4X2 && string.IsNullOrEmpty(typeName))
                        site.ObjectType = "BridgePart" + enumTypeS.ToString();
                    site.LongName = tag;
                    site.CompositionType = enumTypeE;
                    // The element's id is added before lstIds is passed to CreateFromItem, so any
                    // ids that call adds come after it.
                    lstIds.Add(site.StepId);
                    if (tr != null)
                        site.Representation = IfcProductDefinitionShape.CreateFromItem(tr, lstIds);
                    // The output is set before aggregation and placement are attached to the same
                    // element.
                    DA.SetData(0, new GH_IFCSpatialStructureElement(site));
                    if (parent != null)
                        parent.AddAggregated(site);

                    // XYPlanePlacement from the database factory serves as the element's local
                    // axis.
                    IfcAxis2Placement3D objectPlacement = site.Database.Factory.XYPlanePlacement;
                    // The parent is read back from Decomposes after AddAggregated instead of being
                    // taken from the input. With no aggregating relation, the placement is
                    // absolute, and otherwise it is relative to the parent's placement.
                    parent = site.Decomposes == null ? null : site.Decomposes.RelatingObject as IfcSpatialStructureElement;
                    if (parent == null)
                        site.ObjectPlacement = new IfcLocalPlacement(objectPlacement);
                    else
                        site.ObjectPlacement = new IfcLocalPlacement(parent.ObjectPlacement, objectPlacement);
                    // The placement's id goes last in the list.
                    lstIds.Add(site.ObjectPlacement.StepId);
                    // Ids are handed over against db, the host's database when a host switched it.
                    setData(db, lstIds);
                }
            }
            catch (Exception e)
            {
                // Any exception shows a modal dialog and also sets an error message on the
                // component, both including the stack trace.
                System.Windows.Forms.MessageBox.Show("Error: " + e.Message + e.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("EC3AC01E-EC89-457A-85BA-EA88D09ED3E4");

        protected override Bitmap Icon => Properties.Resources.vgc;

    }
}
