/*
 * Builds one road spatial element on each solve and outputs it for downstream IFC components.
 * SolveInstance reads the inputs and takes the database from a wired spatial structure host or
 * from belvaFenPriority.Instance.Database. It creates an IfcRoad only from IFC4X3_RC1 on and an
 * IfcSite before that, then fills the attributes and attaches an optional shape. Finally it
 * aggregates the element under the host, places it and hands the collected step ids to setData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRoad : ggGuidCompIFC
    {
        public ggCreateIFCRoad() : base(ggCategory.Add + " Create IFC (Road)", "IfcRoad", "Functional part IfcRoad", ggCategory.Add, ggCategory.IFC) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "(Optional) Host spatial structure element", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag\n_t", "Tag\n(Default:New Guid)", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "_n", "Name\n(Default:None)", GH_ParamAccess.item, "Road");
            // Description defaults to "Road", so the element gets a description even when the
            // input is left empty.
            pManager.AddTextParameter("Description", "_d", "Description\n(Default:None)", GH_ParamAccess.item, "Road");
            pManager.AddTextParameter(ggGH.objecttype, @"OT/PredefinedType\[.{USERDEFINED}/NOTDEFINED]", ggGH.objecttypedesc + "\nDefault None", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("Representation", "ObjStyle", "(Optional) Representation of shape.  IFCObject styles available in .3dm library: Contains->Styling->IFCObject", GH_ParamAccess.item);
            pManager.AddTextParameter("LongName", "LN\n_l", "LongName\n(Default:None)", GH_ParamAccess.item);
            Type tlast = typeof(IfcElementCompositionEnum);
            string[] names = System.Enum.GetNames(tlast);
            pManager.AddIntegerParameter("ElementCompositionEnum", "ecE", "CompositionType" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // Inputs 0, 1 and 3 to 6 may stay empty; Name (2) is left required, and the
            // composition integer relies on its default of 0.
            pManager[0].Optional = pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcRoad", "Road", "IfcRoad", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // The do/while(false) block runs once, so break can skip creation, output and
                // setData when no name arrives.
                do
                {
                    IGH_Goo geom = null;
                    DA.GetData(5, ref geom);

                    List<int> stepIds = new List<int>();
                    IfcRepresentationItem item = null;
                    if( geom is GH_IFCRepresentationItem)
                        item = (geom as GH_IFCRepresentationItem).Value as IfcRepresentationItem;
                    else if (geom is GH_IFCRepresentationMap)
                        item = new IfcMappedItem((geom as GH_IFCRepresentationMap).Value as IfcRepresentationMap, stepIds);
                    else if (geom != null)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to convert to IfcRepresentationItem");

                    string name = "", description = "", tag = "", longname = "", objecttype = "";
                    if (!DA.GetData(2, ref name))
                        break;
                    DA.GetData(6, ref longname);
                    DA.GetData(3, ref description);
                    
                    DA.GetData(4, ref objecttype);
                    DA.GetData(1, ref tag);
                    IfcElementCompositionEnum ec = IfcElementCompositionEnum.NOTDEFINED;
                    int index = 0;
                    DA.GetData(7, ref index);
                    try { ec = (IfcElementCompositionEnum)index; } catch (Exception) { }

                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    GH_IFCSpatialStructureElement host = null;
                    // A wired host replaces the shared default database, so the road is created
                    // where the host lives and can be aggregated under it.
                    if (DA.GetData(0, ref host))
                        db = host.Value.Database;
                    IfcSpatialStructureElement ssElement = null;
                    // IfcRoad is used only from IFC4X3_RC1 on; every earlier release, IFC4X2
                    // included, gets an IfcSite.
                    if (db.Release < ReleaseVersion.IFC4X3_RC1)
                        ssElement = new IfcSite(db, name);
                    else
                        ssElement = new IfcRoad(db) { Name = name };
                    ssElement.Guid = getGuid(tag);
                    ssElement.Description = description;
                    ssElement.ObjectType = objecttype;
                    // On those earlier releases an empty object type becomes "ROAD", which is then
                    // the only mark of the kind; a supplied object type is kept as given.
                    if (db.Release < ReleaseVersion.IFC4X3_RC1 && string.IsNullOrEmpty(objecttype))
                        ssElement.ObjectType = "ROAD";
                    ssElement.LongName = longname;
                    ssElement.CompositionType = ec;

                    // The element's id goes into stepIds before any representation ids, after any
                    // mapped item ids.
                    stepIds.Add(ssElement.StepId);
                    if (item != null)
                        ssElement.Representation = IfcProductDefinitionShape.CreateFromItem(item, stepIds);
                    DA.SetData(0, new GH_IFCSpatialStructureElement(ssElement));
                    // The placement lookup below reads ssElement.Decomposes, so aggregation must
                    // come first.
                    if (host != null)
                        (host.Value as IfcSpatialStructureElement).AddAggregated(ssElement);

                    IfcAxis2Placement3D axis = ssElement.Database.Factory.XYPlanePlacement;
                    IfcProduct hostproduct = ssElement.Decomposes == null ? null : ssElement.Decomposes.RelatingObject as IfcProduct;
                    // With no host product the road is placed directly on the factory's XY plane
                    // placement; otherwise the same axis is set relative to the host's
                    // ObjectPlacement.
                    if (hostproduct == null)
                        ssElement.ObjectPlacement = new IfcLocalPlacement(axis);
                    else
                        ssElement.ObjectPlacement = new IfcLocalPlacement(hostproduct.ObjectPlacement, axis);
                    // The placement id is added last, and setData receives the database with all
                    // collected ids.
                    stepIds.Add(ssElement.ObjectPlacement.StepId);
                    setData(db, stepIds);

                } while (false);
            }
            catch (Exception e)
            {
                // Any exception shows a message box and also raises an error on the component,
                // each with the message and stack trace.
                System.Windows.Forms.MessageBox.Show("Create Site Error" + e.Message + e.StackTrace);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Create Site Error" + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Grasshopper matches saved instances of this component by this fixed Guid, so it must
        /// stay unchanged and distinct from other components.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("0B55DAC7-DF38-4903-BB32-25D218683F20"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
}
