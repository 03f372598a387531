/*
 * Builds one marine facility spatial element on each solve and outputs it for downstream IFC
 * components. SolveInstance reads the inputs and takes its database from the host if one is wired,
 * otherwise from belvaFenPriority.Instance.Database. It creates an IfcSite for releases before
 * IFC4X2 and an IfcMarineFacility otherwise, then fills the attributes and attaches an optional
 * shape. It then aggregates the element under the host and gives it a local placement. One stepIds
 * list collects the step id of each entity made along the way and is handed to setData at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMarineFacility : ggGuidCompIFC
    {
        public ggCreateIFCMarineFacility() : base(ggCategory.Add + " Create IFC (Marine Facility)", "IfcMarineFac", "Functional part IfcMarineFacility", ggCategory.Add, ggCategory.IFC) { Hidden = true; }

        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "(Optional) Host spatial structure element", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag\n_t", "Tag\n(Default:New Guid)", GH_ParamAccess.item, "");
            // Name has a default and is the only text input not flagged optional, so SolveInstance
            // stops early only when it gets no value at all.
            pManager.AddTextParameter("Name", "_n", "Name\n(Default:None)", GH_ParamAccess.item, "MarineFacility");
            pManager.AddTextParameter("Description", "_d", "Description\n(Default:None)", GH_ParamAccess.item);
            pManager.AddTextParameter(ggGH.objecttype, "_ot", ggGH.objecttypedesc + "\nDefault None", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("Representation", "ObjStyle", "(Optional) Representation of shape.  IFCObject styles available in .3dm library: Contains->Styling->IFCObject", GH_ParamAccess.item);
            pManager.AddTextParameter("LongName", "LN\n_l", "LongName\n(Default:None)", GH_ParamAccess.item);
            // Enum names go into the description and are attached as named values, while
            // SolveInstance casts the chosen integer straight to the enum type.
            Type tlast = typeof(IfcElementCompositionEnum);
            string[] names = System.Enum.GetNames(tlast);
            pManager.AddIntegerParameter("ElementCompositionEnum", "ecE", "CompositionType" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            tlast = typeof(IfcMarineFacilityTypeEnum);
            names = System.Enum.GetNames(tlast);
            pManager.AddIntegerParameter("PredefinedType", "predT", "PredefinedType(Default: NOTDEFINED)." + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // Inputs 0, 1 and 3 to 6 may stay empty; Name (2) is left required, and the two
            // integer inputs rely on their default of 0 instead.
            pManager[0].Optional = pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcMarineFacility", "IfcMarineFacility", "IfcMarineFacility", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // The do/while(false) block runs once, so break can leave early and skip the
                // output and setData when no name arrives.
                do
                {
                    IGH_Goo geom = null;
                    // The converted representation is attached to the element; a map input adds
                    // the mapped item's step ids to stepIds.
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
                    IfcMarineFacilityTypeEnum predefType = IfcMarineFacilityTypeEnum.NOTDEFINED;
                    // index is reused from the composition read; input 8 has a default of 0, so it
                    // normally overwrites the value before this cast.
                    DA.GetData(8, ref index);
                    try { predefType = (IfcMarineFacilityTypeEnum)index; } catch (Exception) { }

                    // A wired host replaces the shared default database, so the new element is
                    // created in the host's database and can be aggregated under it.
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    GH_IFCSpatialStructureElement host = null;
                    if (DA.GetData(0, ref host))
                        db = host.Value.Database;
                    IfcSpatialStructureElement ssElement = null;
                    // Releases before IFC4X2 get an IfcSite carrying the name; there the
                    // predefined type is not stored as PredefinedType and appears only through
                    // ObjectType below.
                    if (db.Release < ReleaseVersion.IFC4X2)
                        ssElement = new IfcSite(db, name);
                    else
                        ssElement = new IfcMarineFacility(db) { Name = name, PredefinedType = predefType };
                    // getGuid derives the element's Guid from the tag input, which defaults to an
                    // empty string.
                    ssElement.Guid = getGuid(tag);
                    ssElement.Description = description;
                    ssElement.ObjectType = objecttype;
                    ssElement.LongName = longname;
                    ssElement.CompositionType = ec;
                    if (item != null)
                        ssElement.Representation = IfcProductDefinitionShape.CreateFromItem(item, stepIds);
                    // With no object type and a release before IFC4X3_RC1, ObjectType records the
                    // kind: NOTDEFINED gives "MarineFacility", and any other member X gives
                    // "MarineFacility.X". This also applies from IFC4X2 up to RC1, where an
                    // IfcMarineFacility is made.
                    if (string.IsNullOrEmpty(objecttype) && db.Release < ReleaseVersion.IFC4X3_RC1)
                        ssElement.ObjectType = "MarineFacility" + (predefType == IfcMarineFacilityTypeEnum.NOTDEFINED ? "" : "." + predefType.ToString());

                    // The element's own id joins stepIds after any ids that the mapped item and
                    // CreateFromItem added.
                    stepIds.Add(ssElement.StepId);
                    DA.SetData(0, new GH_IFCSpatialStructureElement(ssElement));
                    // The placement step below finds the host through ssElement.Decomposes, so
                    // this aggregation has to happen first.
                    if (host != null)
                        (host.Value as IfcSpatialStructureElement).AddAggregated(ssElement);

                    IfcAxis2Placement3D axis = ssElement.Database.Factory.XYPlanePlacement;
                    IfcProduct hostproduct = ssElement.Decomposes == null ? null : ssElement.Decomposes.RelatingObject as IfcProduct;
                    // With no host product the element is placed directly on the factory's XY
                    // plane placement; otherwise the same axis is set relative to the host's
                    // ObjectPlacement.
                    if (hostproduct == null)
                        ssElement.ObjectPlacement = new IfcLocalPlacement(axis);
                    else
                        ssElement.ObjectPlacement = new IfcLocalPlacement(hostproduct.ObjectPlacement, axis);
                    // The placement's id is added last, and setData then receives the database
                    // together with every collected id.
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
            get { return new Guid("8DED26F5-3E8F-445F-ABF9-F1AA5D91F1C1"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
}
