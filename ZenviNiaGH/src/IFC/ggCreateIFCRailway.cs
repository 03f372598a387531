/*
 * Builds one railway spatial element on each solve and outputs it for downstream IFC components.
 * SolveInstance reads the inputs and resolves the database from the host or from
 * belvaFenPriority.Instance.Database. It then creates an IfcSite for releases before IFC4X2 or an
 * IfcRailway otherwise, fills the attributes and attaches an optional shape. Finally it aggregates
 * the element under the host, places it and passes the collected step ids to setData. The host is
 * read as a general object definition but is accepted only when it is an IfcFacility, IfcSite or
 * IfcProject, and there is no predefined type input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRailway : ggGuidCompIFC
    {
        public ggCreateIFCRailway() : base(ggCategory.Add + " Create IFC (Railway)", "IfcRailway", "Functional part IfcRailway", ggCategory.Add, ggCategory.IFC) { Hidden = true; }

        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "(Optional) Host project, site or facility", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag\n_t", "Tag\n(Default:New Guid)", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "_n", "Name\n(Default:None)", GH_ParamAccess.item, "Railway");
            pManager.AddTextParameter("Description", "_d", "Description\n(Default:None)", GH_ParamAccess.item);
            pManager.AddTextParameter(ggGH.objecttype, "_ot", ggGH.objecttypedesc + "\nDefault None", GH_ParamAccess.item, "");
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
            pManager.AddGeometryParameter("IfcRailway", "IfcRailway", "IfcRailway", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // The do/while(false) block runs once, so break can skip creation, output and
                // setData when the name is missing or the host does not fit.
                do
                {
                    // Reading the host as GH_IFCObjectDefinition lets a project be wired in, not
                    // only spatial structure elements.
                    GH_IFCObjectDefinition hostElement = null; //Host
                    IGH_Goo geom = null;
                    DA.GetData(5, ref geom);

                    List<int> stepIds = new List<int>();
                    IfcRepresentationItem item = null;
                    if (geom is GH_IFCRepresentationItem)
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
                    IfcObjectDefinition host = null;
                    // The host's database replaces the shared default before the kind check. A
                    // host that is not a facility, site or project raises an error and stops
                    // before the railway element is made.
                    if (DA.GetData(0, ref hostElement))
                    {
                        host = (hostElement.Value as IfcObjectDefinition);
                        db = host.Database;
                        IfcFacility f = hostElement.Value as IfcFacility;
                        IfcSite s = hostElement.Value as IfcSite;
                        IfcProject p = hostElement.Value as IfcProject;
                        if (f == null && s == null && p == null)
                        { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No Host to match with");
                            break;
                        }
                    }
                    IfcSpatialStructureElement ssElement = null;
                    // Releases before IFC4X2 get an IfcSite carrying the name in place of an
                    // IfcRailway.
                    if (db.Release < ReleaseVersion.IFC4X2)
                        ssElement = new IfcSite(db, name);
                    else
                        ssElement = new IfcRailway(db) { Name = name };
                    ssElement.ObjectType = objecttype;
                    // For releases before IFC4X3_RC1 an empty object type becomes "RAILWAY", so
                    // the kind is recorded on the IfcSite and also on an IfcRailway made between
                    // IFC4X2 and RC1.
                    if(db.Release < ReleaseVersion.IFC4X3_RC1 && string.IsNullOrEmpty(objecttype))
                        ssElement.ObjectType = "RAILWAY";
                    ssElement.Guid = getGuid(tag);
                    ssElement.Description = description;
                    ssElement.LongName = longname;
                    ssElement.CompositionType = ec;

                    // The element's id goes into stepIds before the representation's ids, so the
                    // element comes first, after any mapped item ids.
                    stepIds.Add(ssElement.StepId);
                    if (item != null)
                        ssElement.Representation = IfcProductDefinitionShape.CreateFromItem(item, stepIds);
                    DA.SetData(0, new GH_IFCSpatialStructureElement(ssElement));
                    // The placement lookup below reads ssElement.Decomposes, so aggregation must
                    // come first.
                    if (host != null)
                        host.AddAggregated(ssElement);

                    IfcAxis2Placement3D axis = ssElement.Database.Factory.XYPlanePlacement;
                    // A project host is not an IfcProduct, so the cast yields null and the railway
                    // gets an absolute placement; a site or facility host gives a placement
                    // relative to its own ObjectPlacement.
                    IfcProduct hostproduct = ssElement.Decomposes == null ? null : ssElement.Decomposes.RelatingObject as IfcProduct;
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
            get { return new Guid("7C79F3B0-2AA3-4DAF-91A9-7EA61D79B68A"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
}
