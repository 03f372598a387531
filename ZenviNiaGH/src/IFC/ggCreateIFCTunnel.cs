/*
 * Creates a tunnel as a spatial structure element, either in a given parent's database or in the
 * database held by belvaFenPriority.Instance. The representation input is resolved into a
 * representation item first. Once a name is read, the release decides the entity: before
 * IFC4X4_DRAFT an IfcSite carries the tunnel data, and otherwise an IfcTunnel with a predefined
 * type is made. The element is aggregated under the parent before its placement is built, because
 * the placement is derived from the aggregating product, and a shared list of step ids gathers the
 * created entities for setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.DocObjects;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCTunnel : ggGuidCompIFC
    {
        public ggCreateIFCTunnel()
          : base("Create IFC Tunnel", "IfcTunnel", typeof(IfcTunnel).Name, subFolderGeometry, IFC4) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Although this is declared as a geometry parameter, input 0 is read in SolveInstance
            // as a GH_IFCSpatialStructureElement. That element serves both as the source of the
            // database and as the aggregating parent.
            int index = pManager.AddGeometryParameter("Site Placement", "P", "geometric position of the building, so that Building is spatially locatable", GH_ParamAccess.item);
            index = pManager.AddTextParameter("GUID", "G", "GlobalId is an identifier that uniquely identifies a single instance of any IfcRoot derived class.", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "N", "Name, a mandatory string attribute, often a designation for display purposes, for objects occurrences.", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Description", "D", "Optional description for this instance", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Object Type", "OT", "User defined object type", GH_ParamAccess.item, "");
            index = pManager.AddGeometryParameter("Representation", "R", "Optional Representation", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Long Name", "LN", "Optional long name, to identify the land use of this site in human interface.", GH_ParamAccess.item);

            string[] names = Enum.GetNames(typeof(IfcElementCompositionEnum));
            index = pManager.AddIntegerParameter("Composition Type", "ET", "Composition Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);
            names = Enum.GetNames(typeof(IfcTunnelTypeEnum));
            index = pManager.AddIntegerParameter("Tunnel Type", "OT", "Used to indicate the sub type of tunnel element" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);

            // Name (2) and the two enum integers (7, 8) are not optional, but all three have
            // defaults, so the component can run with no inputs connected.
            pManager[0].Optional = pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcTunnel", "R", "IfcTunnel", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                IGH_Goo ghRepresentation = null;
                DA.GetData(5, ref ghRepresentation);
                List<int> relatedItems = new List<int>();
                IfcRepresentationItem ifcRepresentation = null;
                if (ghRepresentation != null)
                {
                    if (ghRepresentation is GH_IFCRepresentationItem ghir)
                    {
                        ifcRepresentation = (IfcRepresentationItem)ghir.Value;
                    }
                    else if (ghRepresentation is GH_IFCRepresentationMap ghirm)
                    {
                        // A representation map is turned into a mapped item right away. Its
                        // constructor receives relatedItems, the same list that is later given to
                        // setData.
                        ifcRepresentation = new IfcMappedItem((IfcRepresentationMap)ghirm.Value, relatedItems);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Not all Types are supported.");
                }

                string name = "";
                string longName = "", description = "", guidstring = "", objType = "";
                int val = 0;
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(6, ref longName);
                    DA.GetData(3, ref description);
                    DA.GetData(4, ref objType);
                    DA.GetData(1, ref guidstring);
                    IfcElementCompositionEnum compositionType = IfcElementCompositionEnum.NOTDEFINED;
                    // The same val is reused for both composition and tunnel type. It stays 0 when
                    // input 7 yields no data, which gives the composition enum's zero value.
                    DA.GetData(7, ref val);
                    try { compositionType = (IfcElementCompositionEnum)val; } catch (Exception) { }

                    DatabaseIfc model = belvaFenPriority.Instance.Database;
                    GH_IFCSpatialStructureElement ghaggInput = null;
                    if (DA.GetData(0, ref ghaggInput))
                        model = ghaggInput.Value.Database;
                    IfcSpatialStructureElement parent = null;
                    IfcTunnel ifcTunnel = null;
                    // For releases before IFC4X4_DRAFT an IfcSite is created instead, and the
                    // tunnel type is carried in its ObjectType further down.
                    if (model.Release < ReleaseVersion.IFC4X4_DRAFT)
                    {
                        parent = new IfcSite(model, name);
                    }
                    else
                    {
                        ifcTunnel = new IfcTunnel(model) { Name = name };
                        parent = ifcTunnel;
                    }
                    parent.Guid = getGuid(guidstring);
                    parent.Description = description;
                    parent.ObjectType = objType;
                    IfcTunnelTypeEnum tunnelType = IfcTunnelTypeEnum.NOTDEFINED;
                    if (DA.GetData(8, ref val))
                    {
                        try { tunnelType = (IfcTunnelTypeEnum)val; } catch (Exception) { }
                        if (ifcTunnel != null)
                            ifcTunnel.PredefinedType = tunnelType;
                    }
                    // The site gets a generated ObjectType only when no Object Type text was
                    // given. For example, a value of 0 yields "Undefined Tunnel Type", and any
                    // other value adds ": ", the member name and a trailing ": ".
                    if (ifcTunnel == null && string.IsNullOrEmpty(objType))
                        parent.ObjectType = "Undefined Tunnel Type" + ((int)tunnelType == 0 ? "" : ": " + tunnelType.ToString() + ": ");
                    parent.LongName = longName;
                    parent.CompositionType = compositionType;
                    relatedItems.Add(parent.StepId);
                    // CreateFromItem receives the same relatedItems list after the element's own
                    // step id has been added.
                    if (ifcRepresentation != null)
                        parent.Representation = IfcProductDefinitionShape.CreateFromItem(ifcRepresentation, relatedItems);

                    DA.SetData(0, new GH_IFCSpatialStructureElement(parent));

                    // Aggregation must come before the placement step, because Decomposes is read
                    // afterwards to find the host. Without a parent, the placement is built from
                    // the XY plane alone.
                    if (ghaggInput != null)
                        (ghaggInput.Value as IfcSpatialStructureElement).AddAggregated(parent);
                    IfcAxis2Placement3D placement = parent.Database.Factory.XYPlanePlacement;
                    // When the aggregating object is a product, the new placement is nested in
                    // that product's ObjectPlacement; otherwise it stands by itself.
                    IfcProduct ifcHost = (parent.Decomposes == null ? null : parent.Decomposes.RelatingObject as IfcProduct);
                    if (ifcHost == null)
                        parent.ObjectPlacement = new IfcLocalPlacement(placement);
                    else
                        parent.ObjectPlacement = new IfcLocalPlacement(ifcHost.ObjectPlacement, placement);
                    relatedItems.Add(parent.ObjectPlacement.StepId);
                    setData(model, relatedItems);
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown in a message box and also attached to the component as an
                // error, both including the stack trace.
                System.Windows.Forms.MessageBox.Show("Error:" + ex.Message + ex.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error:" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("155703E3-8176-4B21-8E51-9B337E66E302"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
}
