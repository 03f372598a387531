/*
 * Creates a spatial zone under a required parent spatial element and fills in identity, type,
 * placement and representation from optional inputs. The database is taken from the parent, and
 * its release picks the entity. Before IFC4 an IfcSite is made under the parent, with the zone
 * type written into ObjectType. Otherwise an IfcSpatialZone with a predefined type is made. A list
 * of step ids collects the entities built during the solve and is handed to RelativePlacement and
 * setData, and the output wraps a site or a spatial element to match what was built.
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
    public class ggCreateIFCSpatialZone : ggGuidCompIFC
    {
        public ggCreateIFCSpatialZone()
          : base("Create IFC Spatial Zone", "IfcSpatialZone", typeof(IfcSpatialZone).Name, subFolderGeometry, IFC4) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Bounding Parent", "P", "Parent Spatial Element", GH_ParamAccess.item);
            index = pManager.AddTextParameter("GUID", "G", "GlobalId is an identifier that uniquely identifies a single instance of any IfcRoot derived class.", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Description", "D", "Optional description for this instance", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Long Name", "N", "Optional long name for this instance", GH_ParamAccess.item, "");
            index = pManager.AddGenericParameter("Space Type", "T", "Optional Type definition", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("Placement", "P", "Local Placement", GH_ParamAccess.item);
            index = pManager.AddGeometryParameter("Representation", "R", "Optional Representation", GH_ParamAccess.item);

            string[] names = Enum.GetNames(typeof(IfcSpatialZoneTypeEnum));
            // Types is an integer input over the IfcSpatialZoneTypeEnum names with a default of 0.
            // The names are listed in its description and attached as named values.
            index = pManager.AddIntegerParameter("Types", "T", "User Defined Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);

            index = pManager.AddTextParameter("Override Type", "OT", "Override Type", GH_ParamAccess.item);

            // Only the parent (0) and Name (2) stay required. Name defaults to an empty string, so
            // in practice a parent alone is enough to build a zone.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcSpatialZone", "L", "IfcSpatialZone", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", guidstring = ""; string description = "", longName = "";
            DA.GetData("Name", ref name);
            DA.GetData("GUID", ref guidstring);
            System.Guid guid = getGuid(guidstring);
            DA.GetData("Long Name", ref longName);
            DA.GetData("Description", ref description);
            GH_IFCSpatialElement ghParent = null;
            if (DA.GetData(0, ref ghParent))
            {
                List<int> items = new List<int>();
                IfcSpatialElement ifcParent = (IfcSpatialElement)ghParent.Value;
                DatabaseIfc model = ifcParent.Database;
                GH_IFCObjectPlacement ghPlacement = null;

                IfcSpatialZone szone = null;
                IfcSpatialElement sele = null;
                IfcSite site = null;
                int val = 0;
                IfcSpatialZoneTypeEnum spatialType = IfcSpatialZoneTypeEnum.NOTDEFINED;
                // Input 8 has a default of 0, so spatialType is normally set from the integer.
                // NOTDEFINED is kept only when no value is read.
                if (DA.GetData(8, ref val))
                {
                    try { spatialType = (IfcSpatialZoneTypeEnum)val; } catch (Exception) { }
                }
                if (model.Release < ReleaseVersion.IFC4)
                {
                    // The pre-IFC4 site records the type in ObjectType. A value of 0 gives just
                    // "Undefined Type", while any other value appends ": " and the enum member's
                    // name.
                    site = new IfcSite(ifcParent as IfcSite, name) { ObjectType = "Undefined Type" + ((int)spatialType == 0 ? "" : (": " + spatialType.ToString())) };
                    sele = site;
                }
                else
                {
                    szone = new IfcSpatialZone(ifcParent, name) { PredefinedType = spatialType };
                    sele = szone;
                }
                items.Add(sele.StepId);
                sele.Guid = guid;
                sele.Description = description;
                sele.LongName = longName;
                GH_IFCSpatialZoneType ghspaceType = null;
                // A relating type is attached only to an IfcSpatialZone, so on the site branch the
                // Space Type input is ignored.
                if (szone != null && DA.GetData(5, ref ghspaceType))
                    szone.setRelatingType(ghspaceType.Value as IfcSpatialZoneType);
                if (DA.GetData(6, ref ghPlacement))
                    sele.ObjectPlacement = ghPlacement.Value as IfcObjectPlacement;
                IGH_Goo item = null;
                if (DA.GetData(7, ref item))
                {
                    IfcProductDefinitionShape shape = null;
                    if (item is GH_IFCRepresentationItem ghir)
                    {
                        IfcRepresentationItem ifcRepresentation = ghir.Value as IfcRepresentationItem;
                        // Items from another database are duplicated into the parent's model
                        // first, so the shape built below refers to entities in the same model as
                        // the zone.
                        if (ifcRepresentation.Database.DatabaseId != model.DatabaseId)
                            ifcRepresentation = model.Factory.Duplicate(ifcRepresentation);
                        IfcGeometricRepresentationItem igri = ifcRepresentation as IfcGeometricRepresentationItem;
                        IfcMappedItem imi = ifcRepresentation as IfcMappedItem;
                        // Only geometric and mapped items are wrapped. Any other representation
                        // item leaves shape null, and the Representation input then has no effect.
                        if (igri != null || imi != null)
                        {
                            IfcShapeRepresentation shapeRepresentation = null;
                            // A mapped item becomes a MappedRepresentation. A geometric item
                            // becomes a SolidModel representation whose identifier is then set
                            // from the item.
                            if (imi != null)
                                shapeRepresentation = new IfcShapeRepresentation(imi, ShapeRepresentationType.MappedRepresentation);
                            else
                            {
                                shapeRepresentation = new IfcShapeRepresentation(igri, ShapeRepresentationType.SolidModel);
                                shapeRepresentation.setIdentifier(igri);
                            }
                            items.Add(shapeRepresentation.StepId);
                            shape = new IfcProductDefinitionShape(shapeRepresentation);
                            items.Add(shape.StepId);
                        }
                    }
                    else if (item is GH_IFCProductDefinitionShape ghpds)
                        shape = ghpds.Value as IfcProductDefinitionShape;
                    else if (item is GH_IFCShapeModel ghsm)
                    {
                        shape = new IfcProductDefinitionShape(ghsm.Value as IfcShapeModel);
                        items.Add(shape.StepId);
                    }

                    if (shape != null)
                    {
                        // When a shape is set but no placement was supplied, the element gets a
                        // placement relative to the parent at world XY, so the shape has a
                        // placement to sit in.
                        if (sele.ObjectPlacement == null)
                            sele.ObjectPlacement = ifcParent.RelativePlacement(Plane.WorldXY, items);
                        sele.Representation = shape;
                    }
                }
                string objType = "";
                // Override Type is applied last, so it replaces the ObjectType written for the
                // pre-IFC4 site.
                if (DA.GetData(9, ref objType))
                    sele.ObjectType = objType;

                GH_IFCSpatialElement ifcGoo = null;
                if (szone == null)
                    ifcGoo = new GH_IFCSite(site);
                else
                    ifcGoo = new GH_IFCSpatialElement(szone);
                setData(model, items);
                DA.SetData(0, ifcGoo);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("89f40b8c-818d-41b4-8f30-f65af85c2a73"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
