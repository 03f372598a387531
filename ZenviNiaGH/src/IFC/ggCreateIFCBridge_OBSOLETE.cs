/*
 * Builds the same bridge element as ggCreateIFCBridge, but has no placement input and reads its
 * host as a spatial structure element. LongName is read from input 6, the composition type from 7
 * and the predefined type from 8. The representation is converted before anything else, and the
 * bridge is output before it is aggregated. Its placement is always generated, relative to the
 * host when one is connected, and the step ids then go to setData with the database.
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
    public class ggCreateIFCBridge_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCBridge_OBSOLETE() : base(ComponentInfo.NamePrefix + gcp.uzl, gcq.uzl, gcr.uzl, ComponentInfo.Category, ComponentInfo.SubCategory) { Hidden = true; }
        /// <summary>
        /// GH_Exposure.hidden keeps the component off the toolbar, while documents that already
        /// contain it still load it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index;
            pManager.AddGeometryParameter("Host", "H", "(Optional) Host spatial structure element", GH_ParamAccess.item);
            index = pManager.AddTextParameter("GlobalId", "GUID", "IfcElement.GUID", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "N", "IfcElement.Name", GH_ParamAccess.item,gcs.uzl);
            pManager.AddTextParameter("Description", "D", "IfcElement.Description", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "IfcElement.ObjectType", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("Representation", "R", "IfcElement.Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("LongName", "LN", "IfcSpatialStructureElement", GH_ParamAccess.item);

            string[] values = Enum.GetNames(typeof(IfcElementCompositionEnum));
            index = pManager.AddIntegerParameter("CompositionType", "CT", gct.uzl + ggGHBasic.ListPaths(values), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, values);

            values = Enum.GetNames(typeof(IfcBridgeTypeEnum));
            index = pManager.AddIntegerParameter("PredefinedType", "PD", gcu.uzl + ggGHBasic.ListPaths(values), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, values);
            // Only inputs 2 (Name), 7 and 8 stay required.
            IGH_Param param1 = pManager[0], param2 = pManager[1], param3 = pManager[3], param4 = pManager[4], param5 = pManager[5], param6 = pManager[6];
            param1.Optional = param2.Optional = param3.Optional = param4.Optional = param5.Optional = param6.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {pManager.AddGeometryParameter("Bridge", "B", "Bridge", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<int> ids = new List<int>();
                IGH_Goo goo = null;
                DA.GetData(5, ref goo);
                // ForMapping is the same list object as ids, not a copy, so anything the
                // IfcMappedItem constructor adds to it also reaches setData.
                List<int> ForMapping = ids;
                IfcRepresentationItem iriInput = null;
                if (goo != null)
                {
                    if(goo is GH_IFCRepresentationItem)
                    {
                        iriInput = (goo as GH_IFCRepresentationItem).Value as IfcRepresentationItem;
                    }
                    else if(goo is GH_IFCRepresentationMap)
                    {
                        iriInput = new IfcMappedItem((goo as GH_IFCRepresentationMap).Value as IfcRepresentationMap, ForMapping);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gcv.uzl);
                }
                string name = "", description = "", objectType = "", guid = "", longName = "";
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(6, ref longName);
                    DA.GetData(3, ref description);
                    DA.GetData(4, ref objectType);
                    DA.GetData(1, ref guid);
                    IfcElementCompositionEnum cet = IfcElementCompositionEnum.NOTDEFINED;
                    int ind = 0;
                    DA.GetData(7, ref ind);
                    try { cet = (IfcElementCompositionEnum)ind; }
                    catch (Exception ) { }
                    IfcBridgeTypeEnum bridgeType = IfcBridgeTypeEnum.NOTDEFINED;
                    DA.GetData(8, ref ind);
                    try { bridgeType = (IfcBridgeTypeEnum)ind; }
                    catch (Exception ) { }
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    // Input 0 is read as GH_IFCSpatialStructureElement, and its Value is used
                    // below directly as the aggregating element.
                    GH_IFCSpatialStructureElement assembly = null;
                    if (DA.GetData(0, ref assembly))
                        db = assembly.Value.Database;

                    IfcSpatialStructureElement bridge = null;
                    if (db.Release < ReleaseVersion.IFC4X2)
                        bridge = new IfcSite(db, name);
                    else
                        bridge = new IfcBridge(db) { Name = name, PredefinedType = bridgeType };

                    bridge.Guid = getGuid(guid);
                    bridge.Description = description;
                    bridge.ObjectType = objectType;
                    // On the IfcSite path with an empty ObjectType, the type name is appended
                    // after the gcv.uzl text only when bridgeType is not 0.
                    if (string.IsNullOrEmpty(objectType) && db.Release < ReleaseVersion.IFC4X2)
                        bridge.ObjectType = gcv.uzl + ((int)bridgeType == 0 ? "" : gcv.uzl + bridgeType.ToString());
                    bridge.LongName = longName;
                    bridge.CompositionType = cet;
                    if (iriInput != null)
                        bridge.Representation = IfcProductDefinitionShape.CreateFromItem(iriInput, ids);
                    ids.Add(bridge.StepId);
                    DA.SetData(0, new GH_IFCSpatialStructureElement(bridge));
                    // Aggregating before the placement code lets Decomposes point at the host, so
                    // the placement below can be made relative to the host's placement.
                    if(assembly !=null)
                    {
                        IfcSpatialStructureElement site = (assembly.Value as IfcSpatialStructureElement);
                        site.AddAggregated(bridge);
                    }
                    // The placement is always generated here. With no host, for example, it is an
                    // absolute placement on the XY plane, and its step id joins ids in either
                    // case.
                    IfcAxis2Placement3D axis = bridge.Database.Factory.XYPlanePlacement;
                    IfcProduct host = bridge.Decomposes == null ? null : bridge.Decomposes.RelatingObject as IfcProduct;
                    if (host == null)
                        bridge.ObjectPlacement = new IfcLocalPlacement(axis);
                    else
                        bridge.ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, axis);
                    ids.Add(bridge.ObjectPlacement.StepId);
                    setData(db, ids);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown in a message box and also set as a component error, both
                // including the stack trace.
                MessageBox.Show(gct.uzl + ex.Message + ex.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gct.uzl + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// This id must stay fixed and must differ from the bridge component's id, so that saved
        /// documents find the right component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(gcw.uzl); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }
    }
}
