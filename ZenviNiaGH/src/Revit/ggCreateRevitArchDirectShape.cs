/*
 * Grasshopper component that turns one geometry input into an IFC building element inside the
 * shared database held by belvaFenPriority.Instance, choosing the IFC entity from a Revit
 * architecture category. SolveInstance reads the inputs by index and converts the geometry into an
 * IfcRepresentationItem: an existing item is reused, or one is built from a Brep or from a Mesh.
 * It wraps that item in a product shape and then picks the element class through an if/else chain
 * keyed on the category. Step ids of the created entities are gathered in deleteMe and passed with
 * the database to setData before the element is output. Any exception clears the output and
 * reports an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Xml.Serialization;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitArchDirectShape : ggCreateRevitElementGeneric
    {
        public ggCreateRevitArchDirectShape()
            : base(ggGHBasic.IfcPrefix + "Generic Architecture", "iArchDS", "Creates a Revit Generic Architecture DirectShape from a Geometry", ggGHBasic.RevitPrefix, ggGHBasic.PopulateTabName)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(RevitArchCategories));
            // The names from Enum.GetNames are added to the description and attached to the
            // Category parameter (pManager[0]) as named values. The input's default is 13.
            int l = pManager.AddIntegerParameter("Category", "C", "Category" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 13);
            Grasshopper.Kernel.Parameters.Param_Integer p = pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer;
            ggGHBasic.AddNamedValues(p, names);

            pManager.AddGeometryParameter("Geometry", "G", "Geometry Representation, solids preferred", GH_ParamAccess.item);
            // Read at index 2 as a GH_GeometryToIfcOptions; when absent, options built from the
            // database tolerance are used instead.
            pManager.AddGenericParameter("Options", "O", "Options to Tessellate", GH_ParamAccess.item);
            // Read at index 3 as a GH_RvtMaterial and kept only if its value is an IfcMaterial.
            pManager.AddGenericParameter("IfcMaterialDefinition", "M", "IfcMaterialDefinition to assign", GH_ParamAccess.item);

            // Assigned to the element whether or not it is supplied, so an unset Tag writes an
            // empty string.
            pManager.AddTextParameter("Tag", "M", "Optional Tag", GH_ParamAccess.item);
            // Its effect depends on the category: Handrail or Baluster picks the railing type,
            // Landing turns a stair into a slab, and for proxies it becomes the ObjectType.
            pManager.AddTextParameter("ObjectType", "OT", "ObjectType", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcProperties", "P", "Zero or more IfcProperties", GH_ParamAccess.list);
            // Applied to the element before the Guid and Tag are set, so those two assignments
            // take precedence over anything the attributes set.
            pManager.AddGenericParameter("Attributes", "A", "Optional Attributes.", GH_ParamAccess.item);

            // Only Category and Geometry are required. Options and Category still fall back to
            // defaults when unset.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcArchitectureElement", "IElem", "IfcArchitectureElement", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // GenericModel is the fallback when Category yields no data. An integer outside
                // the enum still casts without error and then matches no branch below, so it ends
                // up as a proxy.
                RevitArchCategories type = RevitArchCategories.GenericModel;
                int itype = 0;
                if (DA.GetData(0, ref itype))
                {
                    try
                    {
                        type = (RevitArchCategories)itype;
                    }
                    catch (Exception) { }
                }
                GH_ElementAttributes rObj = null;
                DA.GetData(7, ref rObj);
                // Unset optional text inputs leave these empty, which the later ObjectType logic
                // treats as "not given".
                string tag = "", objectType = "";
                DA.GetData(4, ref tag);
                DA.GetData(5, ref objectType);
                // Collects the step ids of entities created during this solve; the list is handed
                // to setData together with the database.
                List<int> deleteMe = new List<int>();


                IGH_GeometricGoo goo3 = null;
                DatabaseIfc m = belvaFenPriority.Instance.Database;
                IFC.GH_GeometryToIfcOptions goptions = null;
                // The default conversion options use the database tolerance; a supplied Options
                // input replaces them entirely.
                IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);

                if (DA.GetData(2, ref goptions))
                    options = goptions.Value;
                if (DA.GetData(1, ref goo3))
                {
                    IfcRepresentationItem item = null;
                    GH_IFCRepresentationItem iitem = goo3 as GH_IFCRepresentationItem;
                    // A ready-made IFC representation item is used as is, but only if it lives in
                    // the same database as the one being populated.
                    if (iitem != null)
                    {
                        item = iitem.Value as IfcRepresentationItem;
                        if(item.Database != belvaFenPriority.Instance.Database)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Incompatible Databases");
                            return;
                        }
                    }
                    else
                    {
                        Brep brep = null;
                        // Surfaces are taken directly as Breps; any other goo tries a cast to
                        // Brep, and a failed cast sends it down the mesh path.
                        GH_Surface surf = goo3 as GH_Surface;
                        if (surf != null) brep = surf.Value;
                        else goo3.CastTo<Brep>(out brep);
                        if (brep != null)
                        {
                            // IsSolid is read before duplicating, and the conversion then works on
                            // the duplicate rather than on the input's Brep.
                            bool isSolid = brep.IsSolid;
                            brep = brep.DuplicateBrep();
                            // Closed Breps become solid models, with the input's ReferenceID
                            // passed along to the converter.
                            if (isSolid)
                                item = IfcSolidModel.ConvertBrepWithGuid(m, brep, options, goo3.ReferenceID, deleteMe, mGeneratedObjects);
                            else
                            {
                                // A single face that is planar within tolerance becomes a
                                // curve-bounded plane. Multi-face or non-planar open Breps skip
                                // straight to the surface-model fallback.
                                if (brep.Faces.Count == 1)
                                {
                                    Plane p = Plane.Unset;
                                    BrepFace bf = brep.Faces[0];
                                    if (bf.TryGetPlane(out p, belvaFenPriority.Instance.Database.Tolerance))
                                    {
                                        IfcRepresentationItem.ConvertCurveOptions options2 = new IfcRepresentationItem.ConvertCurveOptions(m);
                                        item = IfcCurveBoundedPlane.construct(m, bf, options2, deleteMe);
                                    }
                                }
                                // Fallback for open Breps: an open shell of faces wrapped in a
                                // face-based surface model. The Brep copy is kept on the model.
                                if (item == null)
                                {
                                    IfcFaceBasedSurfaceModel sb = new IfcFaceBasedSurfaceModel(new IfcOpenShell(IfcConnectedFaceSet.CreateFacesFromBrep(m, brep, options)));
                                    mGeneratedObjects.Add(sb);
                                    sb.mBrep = brep;
                                    item = sb;
                                }
                            }
                        }
                        else
                        {
                            Mesh mesh;
                            if (goo3.CastTo<Mesh>(out mesh))
                            {
                                // Tessellated face sets are tried only for releases newer than
                                // IFC2x3. Otherwise, or if that conversion returns null, a
                                // connected face set is built from the mesh.
                                if (m.Release > ReleaseVersion.IFC2x3)
                                    item = IfcTessellatedFaceSet.convertToIfc(m, mesh, options, deleteMe);
                                if (item == null)
                                {
                                    item = new IfcConnectedFaceSet(m, mesh, options);
                                    mGeneratedObjects.Add(item);
                                }
                            }
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not resolve input");
                                return;
                            }
                        }
                    }
                    // Covers conversions that returned null, such as a failed solid or
                    // curve-bounded-plane build.
                    if (item == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Representation input");
                        return;
                    }
                    IfcElement ifcelem = null;
                    // Every element is created under the project's uppermost building with no
                    // explicit placement.
                    IfcBuilding building = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                    GH_RvtMaterial gMaterial = null;
                    IfcMaterial material = null;
                    // The shape is built once before the category chain, so whichever entity is
                    // chosen receives the same representation.
                    IfcProductDefinitionShape shape = IfcProductDefinitionShape.Create(item, deleteMe);
                    if (DA.GetData(3, ref gMaterial))
                        material = gMaterial.Value as IfcMaterial;
                    if (type == RevitArchCategories.Casework)
                    {
                        // Casework becomes furniture with ObjectType fixed to "Furniture". Because
                        // that ObjectType is not empty, the ObjectType input is not applied later.
                        ifcelem = new IfcFurniture(building, null, shape) { ObjectType = "Furniture" };
                    }
                    else if (type == RevitArchCategories.Ceiling)
                    {
                        ifcelem = new IfcCovering(building, null, shape)
                        {
                            PredefinedType = IfcCoveringTypeEnum.CEILING
                        };
                    }
                    else if (type == RevitArchCategories.Column)
                    {
                        ifcelem = new IfcColumn(building, null, shape)
                        {
                            PredefinedType = IfcColumnTypeEnum.COLUMN
                        };
                    }
                    else if (type == RevitArchCategories.CurtainPanel)
                    {
                        ifcelem = new IfcPlate(building, null, shape) { PredefinedType = IfcPlateTypeEnum.CURTAIN_PANEL };
                    }
                    else if (type == RevitArchCategories.Door)
                    {
                        ifcelem = new IfcDoor(building, null, shape);
                    }

                    else if (type == RevitArchCategories.Floor)
                    {
                        ifcelem = new IfcSlab(building, null, shape)
                        {
                            PredefinedType = IfcSlabTypeEnum.FLOOR
                        };
                    }
                    else if (type == RevitArchCategories.Furniture)
                    {
                        ifcelem = new IfcFurniture(building, null, shape);
                    }
                    else if (type == RevitArchCategories.FurnitureSystem)
                    {
                        ifcelem = new IfcSystemFurnitureElement(building, null, shape);
                    }
                    else if (type == RevitArchCategories.LightingFixture)
                    {
                        ifcelem = new IfcLightFixture(building, null, shape, null);
                    }
                    else if (type == RevitArchCategories.Railing)
                    {
                        // Example: an ObjectType of "handrail" (case-insensitive) gives
                        // PredefinedType HANDRAIL and clears objectType, so the railing's
                        // ObjectType ends up empty. An ObjectType of "Guard" keeps NOTDEFINED and
                        // becomes the ObjectType.
                        IfcRailingTypeEnum rt = IfcRailingTypeEnum.NOTDEFINED;
                        if (string.Compare(objectType, "Handrail", true) == 0)
                        {
                            objectType = "";
                            rt = IfcRailingTypeEnum.HANDRAIL;
                        }
                        else if (string.Compare(objectType, "Baluster", true) == 0)
                        {
                            objectType = "";
                            rt = IfcRailingTypeEnum.BALUSTRADE;
                        }
                        ifcelem = new IfcRailing(building, null, shape) { PredefinedType = rt, ObjectType = objectType };
                    }
                    else if (type == RevitArchCategories.Ramp)
                    {
                        ifcelem = new IfcRamp(building, null, shape);
                    }
                    else if (type == RevitArchCategories.Roof)
                    {
                        ifcelem = new IfcRoof(building, null, shape);
                    }
                    else if (type == RevitArchCategories.Stair)
                    {
                        // A stair whose ObjectType is "Landing" is exported as a landing slab
                        // instead of an IfcStair.
                        if (string.Compare(objectType, "Landing", true) == 0)
                        {
                            ifcelem = new IfcSlab(building, null, shape) { PredefinedType = IfcSlabTypeEnum.LANDING };
                        }
                        else
                            ifcelem = new IfcStair(building, null, shape);
                    }
                    else if (type == RevitArchCategories.Wall)
                    {
                        ifcelem = new IfcWall(building, null, shape);
                    }
                    else
                    {
                        // Every category without its own branch becomes a proxy. Example:
                        // GenericModel with no ObjectType input gives ObjectType "GenericModel";
                        // with ObjectType "Bench" it gives "Bench".
                        ifcelem = new IfcBuildingElementProxy(building, null, shape);
                        ifcelem.ObjectType = string.IsNullOrEmpty(objectType) ? type.ToString() : objectType;
                    }
                    if (ifcelem != null)
                    {
                        if (rObj != null)
                            rObj.Value.applyAttributes(ifcelem);

                        deleteMe.Add(ifcelem.StepId);
                        ifcelem.Guid = getGuid("");
                        ifcelem.Tag = tag;
                        // Fills ObjectType from the input only when neither the category branch
                        // nor the attributes have already set one.
                        if (!string.IsNullOrEmpty(objectType) && string.IsNullOrEmpty(ifcelem.ObjectType))
                            ifcelem.ObjectType = objectType;
                        // When no material was supplied, material is still null here.
                        ifcelem.SetMaterial(material);
                        List<GH_RvtParameter> properties = new List<GH_RvtParameter>();
                        if (DA.GetDataList(6, properties))
                        {
                            // Null entries are dropped, and only values that are IfcProperty
                            // instances are kept. A property set named "Parameters" is created
                            // only if at least one property remains.
                            List<IfcProperty> IfcProperties = properties.Where(a => a != null).Select(a => a.Value).OfType<IfcProperty>().ToList();
                            if (IfcProperties.Count > 0)
                            {
                                IfcPropertySet ps = new IfcPropertySet("Parameters", IfcProperties, deleteMe);
                                ps.RelateObjectDefinition(ifcelem);
                            }
                        }
                        setData(belvaFenPriority.Instance.Database, deleteMe);
                        DA.SetData(0, new GH_RvtElement(ifcelem));
                    }
                    else
                        DA.SetData(0, null);
                }
                else DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                // The exception message and stack trace are both added to the error text.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to Create Generic Architecture: " + ex.Message + ex.StackTrace);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("3448ddd5-3b46-44c8-a957-534d7f2cf8b0"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Arch; } }
    }
}
