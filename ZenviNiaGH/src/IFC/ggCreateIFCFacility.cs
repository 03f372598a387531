/*
 * A Grasshopper component that creates one IFC facility element and outputs it as
 * GH_IFCSpatialStructureElement; releases before IFC4X2 get an IfcSite instead. The inputs are
 * Host 0, Name 1, Description 2, GlobalId 3, ObjectType 4, Representation 5, LongName 6 and
 * CompositionType 7. SolveInstance converts the representation first, then builds the element in
 * the host's database or in the shared one from belvaFenPriority.Instance. It aggregates the
 * element under the host, places it relative to that host, and passes the database and step ids to
 * setData.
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
    public class ggCreateIFCFacility : ggGuidCompIFC
    {
        public ggCreateIFCFacility() : base(ComponentInfo.NamePrefix + gcb.uzl, gcc.uzl, gcd.uzl, ComponentInfo.Category, ComponentInfo.SubCategory) { Hidden = true; }
        /// <summary>
        /// Tertiary exposure puts the component in the third group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index;
            pManager.AddGeometryParameter("Host", "H", "(Optional) Host spatial structure element", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "N", "IfcElement.Name", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Description", "D", "IfcElement.Description", GH_ParamAccess.item, gcj.uzl);
            pManager.AddTextParameter("GlobalId", "GUID", "IfcElement.GUID", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "IfcElement.ObjectType", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("Representation", "R", "IfcElement.Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("LongName", "LN", "IfcSpatialStructureElement", GH_ParamAccess.item);
            string[] values = Enum.GetNames(typeof(IfcElementCompositionEnum));
            // The selected integer is later cast straight to IfcElementCompositionEnum, so it
            // matches a member by underlying value.
            index = pManager.AddIntegerParameter("CompositionType", "CT", "IfcElementCompositionEnum("+ ggGHBasic.ListPaths(values), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, values);
            // Index 2 (Description) and index 7 (CompositionType) stay required; the rest may be
            // left unconnected.
            IGH_Param param1 = pManager[0], param2 = pManager[1], param3 = pManager[3], param4 = pManager[4], param5 = pManager[5], param6 = pManager[6];
            param1.Optional = param2.Optional = param3.Optional = param4.Optional = param5.Optional = param6.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {pManager.AddGeometryParameter("Facility", "F", "Facility", GH_ParamAccess.item); }

        /// <summary>
        /// No facility is created when input 1 gives no data. Inputs that are left unconnected fall
        /// back to their defaults, or to empty strings and 0 in the variables.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<int> ids = new List<int>();
                IGH_Goo goo = null;
                // The converted representation item is attached to the facility once it is made;
                // the error message does not stop the rest of the solve.
                DA.GetData(5, ref goo);
                // ForMapping refers to the very same list as ids, so ids passed to the
                // IfcMappedItem constructor end up in the same collection sent to setData.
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
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Input Representation");
                }

                string name = "", description = "", objectType = "", guid = "", longName = "";
                if (DA.GetData(1, ref name))
                {
                    DA.GetData(6, ref longName);
                    DA.GetData(2, ref description);
                    DA.GetData(4, ref objectType);
                    DA.GetData(3, ref guid);
                    IfcElementCompositionEnum cet = IfcElementCompositionEnum.NOTDEFINED;
                    int ind = 0;
                    DA.GetData(7, ref ind);
                    try { cet = (IfcElementCompositionEnum)ind; }
                    catch (Exception ) { }
                    // The host's database takes precedence over the shared one, so the facility
                    // and its host share a database.
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    GH_IFCSpatialStructureElement assembly = null;
                    if (DA.GetData(0, ref assembly))
                        db = assembly.Value.Database;
                    IfcSpatialStructureElement fac = null;
                    // IfcFacility is used from IFC4X2 on. Earlier releases get an IfcSite named
                    // from input 1, with the gna.uzl text as ObjectType when input 4 is empty.
                    // Neither path sets a predefined type.
                    if (db.Release < ReleaseVersion.IFC4X2)
                        fac = new IfcSite(db, name);
                    else
                        fac = new IfcFacility(db) { Name = name };
                    fac.Guid = getGuid(guid);
                    fac.Description = description;
                    fac.ObjectType = objectType;
                    if(string.IsNullOrEmpty(objectType) && db.Release < ReleaseVersion.IFC4X2)
                        fac.ObjectType = gna.uzl;
                    fac.LongName = longName;
                    fac.CompositionType = cet;
                    // The representation converted at the start is attached here, before the
                    // facility's own step id is added to ids.
                    if (iriInput != null)
                        fac.Representation = IfcProductDefinitionShape.CreateFromItem(iriInput, ids);
                    ids.Add(fac.StepId);
                    DA.SetData(0, new GH_IFCSpatialStructureElement(fac));
                    // The facility is aggregated before its placement is built, so Decomposes is
                    // already set when the host is looked up below.
                    if(assembly !=null)
                    {
                        IfcSpatialStructureElement bridge = (assembly.Value as IfcSpatialStructureElement);
                        bridge.AddAggregated(fac);
                    }
                    IfcAxis2Placement3D axis = fac.Database.Factory.XYPlanePlacement;
                    // With no aggregating product, the placement is absolute on the XY plane.
                    // Otherwise it is relative to the host's ObjectPlacement, and its step id is
                    // always recorded.
                    IfcProduct host = fac.Decomposes == null ? null : fac.Decomposes.RelatingObject as IfcProduct;
                    if (host == null)
                        fac.ObjectPlacement = new IfcLocalPlacement(axis);
                    else
                        fac.ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, axis);
                    ids.Add(fac.ObjectPlacement.StepId);
                    // setData receives the database the facility was created in and all the ids
                    // collected during this solve.
                    setData(db, ids);
                }
            }
            catch (Exception ex)
            {
                // A failure is reported twice, as a message box and as a component error, each
                // including the stack trace.
                MessageBox.Show(gcf.uzl + ex.Message + ex.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gcf.uzl + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper matches saved components by this id, so changing it would break existing
        /// documents.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(gcg.uzl); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }
    }
}
