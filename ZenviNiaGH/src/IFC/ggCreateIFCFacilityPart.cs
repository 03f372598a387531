/*
 * Builds a Grasshopper component that creates one IFC spatial element for a common facility part
 * and hands the resulting step ids to setData from the base class. The inputs are read in
 * SolveInstance by position, so keep their registration order unchanged. The database release
 * decides the entity. IFC4X2 and later produce an IfcFacilityPartCommon with part and usage enums.
 * Older releases fall back to an IfcBuilding under a building host, or otherwise an IfcSite, and
 * encode the part type in ObjectType. A wired host supplies the database and is the element that
 * both aggregates the new one and anchors its placement.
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
    /// getGuid and setData come from ggGuidCompIFC. Grasshopper matches saved definitions to the
    /// fixed ComponentGuid below, so that value must not change.
    /// </summary>
    public class ggCreateIFCFacilityPart : ggGuidCompIFC
    {
        /// <summary>
        /// Setting Hidden to true turns off the viewport preview when the component is placed.
        /// </summary>
        public ggCreateIFCFacilityPart() : base("(IFC)IfcFacilityPartCommon", "IfcFacilityPartCommon", "IFC FacilityPartCommon", ggGHBasic.sstrd, ggGHBasic.csc) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs at positions 0 to 9 in the order they are added here.
            // Moving one breaks the reads that follow it.
            int index = -1;
            index = pManager.AddGeometryParameter("Spatial Structure Element", "SSE", "Host IfcSpatialStructureElement (optional)", GH_ParamAccess.item);
            pManager[index].Optional = true;

            index = pManager.AddTextParameter("GUID", "G", "IFC GlobalId", GH_ParamAccess.item, "");
            pManager[index].Optional = true;
            ggGHBasic.SetToolTip(pManager[index], "If blank or invalid, a new GUID will be assigned. Otherwise it will attempt to apply the specified GUID");
            // Name has no Optional flag and defaults to "Unknown". If it cannot be read,
            // SolveInstance does nothing more.
            index = pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "Unknown");
            index = pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddTextParameter("Object Type", "Type", "ObjectType", GH_ParamAccess.item, "");
            pManager[index].Optional = true;
            index = pManager.AddGeometryParameter("Representation", "R", "Representation Data (optional)", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddTextParameter("Long Name", "LN", "LongName", GH_ParamAccess.item);
            pManager[index].Optional = true;

            // Enum inputs are integers with their enum names attached by AddNamedValues, and
            // ListPaths adds the same names to the description text.
            string[] names = Enum.GetNames(typeof(IfcElementCompositionEnum));
            index = pManager.AddIntegerParameter("IfcElementCompositionEnum", "CT", "IfcElementCompositionEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);

            names = Enum.GetNames(typeof(IfcFacilityPartCommonTypeEnum));
            index = pManager.AddIntegerParameter("IfcFacilityPartCommonTypeEnum", "PT", "IfcFacilityPartCommonTypeEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);

            names = Enum.GetNames(typeof(IfcFacilityUsageEnum));
            index = pManager.AddIntegerParameter("IfcFacilityUsageEnum", "UT", "IfcFacilityUsageEnum" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcFacilityPartCommon", "FPC", "IfcFacilityPartCommon", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // The base class solves first, before any input is read here.
                base.SolveInstance(DA);
                IGH_Goo ob = null;
                // The representation is assigned to the part; a map adds a mapped item id to the
                // list.
                DA.GetData(5, ref ob);
                // lstIds collects step ids for setData. It also goes to IfcMappedItem and to
                // CreateFromItem.
                List<int> lstIds = new List<int>();
                IfcRepresentationItem tr = null;
                // An input of an unknown type produces a warning, and the part is then created
                // with no representation.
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
                // The whole creation hangs on this read. Without a Name, nothing is output and no
                // message is added.
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(6, ref tag);
                    DA.GetData(3, ref desc);
                    DA.GetData(4, ref typeName);
                    DA.GetData(1, ref guid);
                    IfcElementCompositionEnum enumTypeE = IfcElementCompositionEnum.NOTDEFINED;
                    int type1 = 0;
                    DA.GetData(7, ref type1);
                    // Casting an int to an enum is unchecked in C#, so a value like 99 yields an
                    // unnamed enum value rather than an exception.
                    try { enumTypeE = (IfcElementCompositionEnum)type1; } catch (Exception) { }

                    // Input 8 sets the part type only when it is read, and otherwise the part type
                    // remains NOTDEFINED.
                    IfcFacilityPartCommonTypeEnum enumTypeS = IfcFacilityPartCommonTypeEnum.NOTDEFINED; if (DA.GetData(8, ref type1)) { try { enumTypeS = (IfcFacilityPartCommonTypeEnum)type1; } catch { } }

                    IfcFacilityUsageEnum enumType = IfcFacilityUsageEnum.NOTDEFINED;
                    // The three enum reads share type1, so a failed read here leaves the value
                    // from input 8 or 7.
                    DA.GetData(9, ref type1);
                    try { enumType = (IfcFacilityUsageEnum)type1; } catch (Exception) { }

                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    IfcSpatialStructureElement parent = null, site = null;

                    GH_IFCSpatialStructureElement g = null;
                    // A wired host switches db to the host's database, so the part is created
                    // alongside its host.
                    if (DA.GetData(0, ref g))
                    {
                        parent = g.Value as IfcSpatialStructureElement;
                        db = parent.Database;
                    }

                    if (db.Release < ReleaseVersion.IFC4X2)
                    {
                        // For releases before IFC4X2, the element is an IfcBuilding under a
                        // building host and an IfcSite otherwise. The part and usage enums are not
                        // applied to either.
                        if (parent is IfcBuilding)
                            site = new IfcBuilding(db, name);
                        else
                            site = new IfcSite(db, name);
                    }
                    else
                        site = new IfcFacilityPartCommon(db) { Name = name, PredefinedType = enumTypeS, UsageType = enumType };
                    // The attributes below are set through IfcSpatialStructureElement, so every
                    // entity kind receives them.
                    site.Guid = getGuid(guid);
                    site.Description = desc;
                    site.ObjectType = typeName;
                    // Example: with a release below IFC4X2, no Object Type and part type
                    // NOTDEFINED, ObjectType becomes "FacilityPartCommonNOTDEFINED". Any non-empty
                    // input is left in place.
                    if (db.Release < ReleaseVersion.IFC4X2 && string.IsNullOrEmpty(typeName))
                        site.ObjectType = "FacilityPartCommon" + enumTypeS.ToString();
                    site.LongName = tag;
                    site.CompositionType = enumTypeE;
                    // Here CreateFromItem receives lstIds before the element's id is added, so any
                    // ids it appends precede the element's.
                    if (tr != null)
                        site.Representation = IfcProductDefinitionShape.CreateFromItem(tr, lstIds);
                    lstIds.Add(site.StepId);
                    // The output is set before the element is aggregated and placed.
                    DA.SetData(0, new GH_IFCSpatialStructureElement(site));
                    if (parent != null)
                        parent.AddAggregated(site);

                    // The database factory's XYPlanePlacement is used as the element's local axis.
                    IfcAxis2Placement3D objectPlacement = site.Database.Factory.XYPlanePlacement;
                    // The parent is re-read from Decomposes after aggregation. With no relation,
                    // the placement is absolute, and otherwise it nests inside the parent's
                    // placement.
                    parent = site.Decomposes == null ? null : site.Decomposes.RelatingObject as IfcSpatialStructureElement;
                    if (parent == null)
                        site.ObjectPlacement = new IfcLocalPlacement(objectPlacement);
                    else
                        site.ObjectPlacement = new IfcLocalPlacement(parent.ObjectPlacement, objectPlacement);
                    // The placement's id is the last one added before the hand-off.
                    lstIds.Add(site.ObjectPlacement.StepId);
                    // Collected step ids, part then placement, go to setData with db.
                    setData(db, lstIds);
                }
            }
            catch (Exception e)
            {
                // An exception leads to a modal dialog and an error on the component, both with
                // the message and stack trace.
                System.Windows.Forms.MessageBox.Show("Error: " + e.Message + e.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: " + e.Message + e.StackTrace);
            }
        }

        public override Guid ComponentGuid => new Guid("2471EED4-093B-493A-AA18-E50620109FDC");

        protected override Bitmap Icon => Properties.Resources.vgc;

    }
}
