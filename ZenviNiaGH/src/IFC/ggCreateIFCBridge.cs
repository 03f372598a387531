/*
 * A Grasshopper component that builds one IFC bridge element from item inputs and outputs it
 * wrapped in GH_IFCSpatialStructureElement. RegisterInputParams fixes the input positions that
 * SolveInstance reads by index. The two integer inputs get named values built from the
 * IfcElementCompositionEnum and IfcBridgeTypeEnum names. SolveInstance uses the host's database
 * when a host is given, or the one from belvaFenPriority.Instance otherwise, then creates the
 * element, aggregates it under the host, sets a placement and an optional representation, and
 * finally hands the database and the collected step ids to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBridge : ggGuidCompIFC
    {
        /// <summary>
        /// Setting Hidden to true turns off the viewport preview of this component's output.
        /// </summary>
        public ggCreateIFCBridge() : base(ComponentInfo.NamePrefix + gcc.uzl, gch.uzl, gci.uzl, ComponentInfo.Category, ComponentInfo.SubCategory) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        /// <summary>
        /// SolveInstance reads inputs by position, so keep this order. Index 5 is the representation,
        /// 6 is the placement, 7 is LongName, 8 is the composition and 9 is the predefined type.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index;
            pManager.AddGeometryParameter("Host", "H", "(Optional) Host project, site or facility", GH_ParamAccess.item);
            index = pManager.AddTextParameter("GlobalId", "GUID", "IfcElement.GUID", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "N", "IfcElement.Name", GH_ParamAccess.item, gdf.uzl);
            pManager.AddTextParameter("Description", "D", "IfcElement.Description", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "IfcElement.ObjectType", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Representation", "R", "IfcElement.Representation", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Placement", "LP", "Object Placement", GH_ParamAccess.item);
            pManager.AddTextParameter("LongName", "LN", "IfcSpatialStructureElement", GH_ParamAccess.item);

            // SolveInstance casts the chosen integer straight to the enum, so a number selects the
            // member with that underlying value, not the name at that position in this list.
            string[] values = Enum.GetNames(typeof(IfcElementCompositionEnum));
            index = pManager.AddIntegerParameter("CompositionType", "CT", gcn.uzl+ ggGHBasic.ListPaths(values), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, values);

            values = Enum.GetNames(typeof(IfcBridgeTypeEnum));
            index = pManager.AddIntegerParameter("PredefinedType", "PD", gdc.uzl + ggGHBasic.ListPaths(values), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, values);
            // Only inputs 2 (Name), 8 and 9 stay required, and each of them has a default value.
            IGH_Param param1 = pManager[0], param2 = pManager[1], param3 = pManager[3], param4 = pManager[4], param5 = pManager[5], param6 = pManager[6], param7 = pManager[7];
            param1.Optional = param2.Optional = param3.Optional = param4.Optional = param5.Optional = param6.Optional = param7.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {pManager.AddGeometryParameter("Bridge", "B", "Bridge", GH_ParamAccess.item); }
        /// <summary>
        /// No bridge is produced when input 2 gives no data. Every other input that gives no data
        /// leaves its variable at the value it was initialised with, such as an empty string or 0.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // The list gathers the step ids of entities created in this solve, and setData
                // receives it at the end.
                List<int> ids = new List<int>();
                string name = "", description = "", objectType = "", guid = "", longName = "";
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(7, ref longName);
                    DA.GetData(3, ref description);
                    DA.GetData(4, ref objectType);
                    DA.GetData(1, ref guid);
                    IfcElementCompositionEnum cet = IfcElementCompositionEnum.NOTDEFINED;
                    int ind = 0;
                    // If input 8 gives no data, ind stays 0 and the cast yields the composition
                    // member whose value is 0.
                    DA.GetData(8, ref ind);
                    try { cet = (IfcElementCompositionEnum)ind; }
                    catch (Exception) { }
                    IfcBridgeTypeEnum bridgeType = IfcBridgeTypeEnum.NOTDEFINED;
                    DA.GetData(9, ref ind);
                    try { bridgeType = (IfcBridgeTypeEnum)ind; }
                    catch (Exception) { }
                    // Without a host, the shared database from belvaFenPriority.Instance receives
                    // the new entities. With a host, the host's own database does, so the bridge
                    // is created next to it.
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    GH_IFCObjectDefinition assembly = null;
                    if (DA.GetData(0, ref assembly))
                        db = assembly.Value.Database;

                    IfcSpatialStructureElement bridge = null;
                    // IfcBridge exists only from IFC4X2 on, so earlier releases get an IfcSite
                    // that carries the name. PredefinedType is not set on that site, and the type
                    // goes into ObjectType below when none was given.
                    if (db.Release < ReleaseVersion.IFC4X2)
                        bridge = new IfcSite(db, name);
                    else
                        bridge = new IfcBridge(db) { Name = name, PredefinedType = bridgeType };

                    bridge.Guid = getGuid(guid);
                    bridge.Description = description;
                    bridge.ObjectType = objectType;
                    // This runs only on the IfcSite path with an empty ObjectType. The text in
                    // gce.uzl is used, and the separator plus the enum name are appended only when
                    // bridgeType is not 0, so type 0 gives the prefix alone.
                    if (string.IsNullOrEmpty(objectType) && db.Release < ReleaseVersion.IFC4X2)
                        bridge.ObjectType = gce.uzl + ((int)bridgeType == 0 ? "" : gdg.uzl + bridgeType.ToString());
                    bridge.LongName = longName;
                    bridge.CompositionType = cet;
                    ids.Add(bridge.StepId);
                    // Aggregation has to come before the default placement, because that code
                    // reads bridge.Decomposes to find the host. A host of any other type only
                    // raises an error message, and the bridge is still output and stored.
                    if(assembly !=null)
                    {
                        if (assembly.Value is IfcSpatialStructureElement)
                            (assembly.Value as IfcSpatialStructureElement).AddAggregated(bridge);
                        else if (assembly.Value is IfcProject)
                            (assembly.Value as IfcProject).AddAggregated(bridge);
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gcf.uzl);

                    }
                    GH_IFCObjectPlacement gpo = null;
                    // A supplied placement is used as given and its step id is not added to ids.
                    // Only a placement created in the else branch is recorded.
                    if (DA.GetData(6, ref gpo))
                    {
                        bridge.ObjectPlacement = (gpo.Value as IfcObjectPlacement);
                    }
                    else
                    {
                        IfcAxis2Placement3D axis = bridge.Database.Factory.XYPlanePlacement;
                        // An IfcProject is not an IfcProduct, so a bridge under a project, or with
                        // no host, gets an absolute placement on the XY plane. A bridge under a
                        // spatial element is placed relative to that element's ObjectPlacement.
                        IfcProduct host = bridge.Decomposes == null ? null : bridge.Decomposes.RelatingObject as IfcProduct;
                        if (host == null)
                            bridge.ObjectPlacement = new IfcLocalPlacement(axis);
                        else
                            bridge.ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, axis);
                        ids.Add(bridge.ObjectPlacement.StepId);
                    }

                    // The representation is optional. An item is used directly, a map is wrapped
                    // in an IfcMappedItem that receives ids, and any other value raises a warning
                    // and leaves the bridge without a representation.
                    IGH_Goo iggInput = null;
                    DA.GetData(5, ref iggInput);
                    if(iggInput != null)
                    {
                        IfcRepresentationItem iriInput = null;
                        if (iggInput is GH_IFCRepresentationItem)
                        {
                            iriInput = (IfcRepresentationItem)(iggInput as GH_IFCRepresentationItem).Value;
                        }
                        else if(iggInput is GH_IFCRepresentationMap)
                        {
                            iriInput = new IfcMappedItem((IfcRepresentationMap)(iggInput as GH_IFCRepresentationMap).Value, ids);
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, gdb.uzl);
                        if (iriInput != null)
                            bridge.Representation = IfcProductDefinitionShape.CreateFromItem(iriInput, ids);
                    }

                    DA.SetData(0, new GH_IFCSpatialStructureElement(bridge));
                    // setData receives the database the bridge was created in, together with every
                    // step id gathered above.
                    setData(db, ids);
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown in a message box and also set as an error on the
                // component, both with the message and stack trace. If the failure happens before
                // SetData, the solve ends with no output.
                MessageBox.Show(gdc.uzl + ex.Message + ex.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gdc.uzl + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies saved components by this id, so it has to stay fixed and differ
        /// from the ids of the other components.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(gdd.uzl); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }
    }
}
