/*
 * Turns one Grasshopper geometry input into an IFC building element in the shared database, with
 * its type chosen from an integer Revit architectural category. Solving first converts the body
 * into an IfcRepresentationItem: an existing item, a brep (solid, single planar face or open
 * shell) or a mesh. It then wraps the item in a product definition shape and builds the element
 * class matching the category. Tag, type name, attributes, material and shared parameters are
 * applied next. Every created step id is gathered in one key list that is handed to setData before
 * the element is output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Hidden component that outputs a GH_RvtElement wrapping the created IFC element rather than
    /// raw geometry.
    /// </summary>
    public class ggCreateRevitArchDirectShape_OBSOLETE : ggCreateRevitElementGeneric
    {
        /// <summary>
        /// Passes display name, nickname, description, category and the "Direct" subcategory to the
        /// generic Revit element base class.
        /// </summary>
        public ggCreateRevitArchDirectShape_OBSOLETE() :
            base(ComponentNaming.RevitPrefix + "ARCH.DirectShape", "ARCH.DirectShape", "Create Revit Arch Element", ComponentNaming.Category, ComponentNaming.RevitSubCategoryPrefix + "Direct")
        {

        }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while still loading definitions that
        /// already contain it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each enum name becomes a named value on the integer input, so users pick a category
            // by name while the solver receives its integer.
            string[] arr = System.Enum.GetNames(typeof(RevitArchCategories));
            // When nothing is connected, the category input supplies the integer default 13.
            int Index = pManager.AddIntegerParameter("Ifc Entity", "X", "Ifc Entity Equivalent for Curve built according to Revit Category\nIfcCovering\nDoor\nIfcColumn\nIfcSlab\nIfcBuildingElementProxy\nIfcWall\nIfcStair\nIfcBuildingElementProxy\nIfcWall\nIfcSlab\nIfcBuildingElementProxy\nIfcFurnishingElement / IfcFurniture\nIfcSystemFurnitureElement\nIfcLightFixture\nIfcRailing\nIfcRamp\nIfcRoof\nIfcStair", GH_ParamAccess.item, 13);
            Param_Integer iEntity = pManager[Index] as Param_Integer;
            foreach (string s in arr)
                iEntity.AddNamedValue(s, (int)System.Enum.Parse(typeof(RevitArchCategories), s));
            pManager.AddGeometryParameter("Body", "B", "Body Geometry to create Ifc Element.  Closed Brep will create IfcFacetedSet, IfcShellBasedSurfaceModel otherwise\nCan also accept Ifc Entity IfcRepresentationItem", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Optional Tag to identify element in BIM application", GH_ParamAccess.item);
            pManager.AddTextParameter("Type Name", "TN", "Optional Name for Element Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Shared Parameters", "SP", "Shared Parameters", GH_ParamAccess.list);
            pManager.AddGenericParameter("Element", "E", "Optional Element", GH_ParamAccess.item);
            // The default tolerance is 0.001 scaled by mScaleToCAD, so it follows the unit factor
            // held in GGRhino.
            pManager.AddNumberParameter("Tolerance", "Tol", "Tolerance Tolerance for Geometry to IfcRepresentation conversion", GH_ParamAccess.item, 0.001 * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
            // Inputs 2 to 6 (material, tag, type name, shared parameters, element) may be left
            // empty; the category, body and tolerance inputs above them keep their registration
            // order, so these indices must change if inputs are reordered.
            foreach(int i in new int[] { 2, 3, 4, 5, 6})
                pManager[i].Optional = true;
            // Tolerance is optional as well, leaving only the category and body inputs required.
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Shape", "S", "Geometric Shape to be passed into DirectShape", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                RevitArchCategories revArchCat = RevitArchCategories.GenericModel;
                int revArchIndex = 0;
                // Casting an integer to an enum does not check its range, so a number matching no
                // named value reaches the final proxy branch below.
                if (DA.GetData(0, ref revArchIndex))
                {
                    try { revArchCat = (RevitArchCategories)revArchIndex; }
                    catch (Exception) { }
                }
                GH_ElementAttributes attributes = null;
                // Element attributes are optional; when present they are applied to the element
                // before its tag and type name are set.
                DA.GetData(6, ref attributes);
                string tag = "", typeName = "";
                DA.GetData(3, ref tag);
                DA.GetData(4, ref typeName);

                List<int> keys = new List<int>();
                IGH_GeometricGoo gb = null;
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                // The fallback tolerance is 0.001 × mScaleToCAD for IFC2x3 databases and 0
                // otherwise. It is replaced whenever input 7 yields a value.
                double tolerance = (belvaFenPriority.Instance.Database.Release == ReleaseVersion.IFC2x3 ? 0.001 * ZenviNia.SolviFen.GGRhino.mScaleToCAD : 0);
                // Epsilon is the database's own tolerance. It drives brep conversion options,
                // separately from the meshing tolerance.
                double epsilon = db.Tolerance;
                DA.GetData(7, ref tolerance);
                if (DA.GetData(1, ref gb))
                {

                    IfcRepresentationItem bodyRep = null;
                    GH_IFCRepresentationItem gh_bodyRep = gb as GH_IFCRepresentationItem;

                    if (gh_bodyRep != null)
                    {
                        bodyRep = gh_bodyRep.Value as IfcRepresentationItem;
                        // A representation item from another database would produce cross-file
                        // references, so it is rejected with an error.
                        if (bodyRep.Database != belvaFenPriority.Instance.Database)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcRepresentationItem is not in database");
                            return;
                        }
                    }
                    else
                    {
                        Brep b = null;
                        GH_Surface gs = gb as GH_Surface;
                        if (gs != null)
                            b = gs.Value;
                        else
                            gb.CastTo(out b);
                        if (b != null)
                        {
                            // Solidity is read from the input brep before it is copied. The copy
                            // is what gets converted and stored, so the input object is not the
                            // one attached to the model.
                            bool solid = b.IsSolid;
                            b = b.DuplicateBrep();
                            MeshingParameters mp = MeshingParameters.Minimal;
                            mp.Tolerance = tolerance;
                            // The minimum mesh edge is five times the tolerance, e.g. a tolerance
                            // of 0.001 gives edges no shorter than 0.005.
                            mp.MinimumEdgeLength = 5 * mp.Tolerance;
                            IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(epsilon,
                                 mp, db) { ExtrusionFaceBased = true };
                            if (solid)
                                bodyRep = IfcSolidModel.ConvertBrepWithGuid(db, b, options, gb.ReferenceID, keys, mGeneratedObjects);
                            else
                            {
                                // An open brep with exactly one face that is planar within the
                                // database tolerance becomes an IfcCurveBoundedPlane bounded by
                                // that face's edges.
                                if(b.Faces.Count == 1)
                                {
                                    Plane plane = Plane.Unset;
                                    BrepFace f = b.Faces[0];
                                    if(f.TryGetPlane(out plane, belvaFenPriority.Instance.Database.Tolerance))
                                    {
                                        IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(db); 
                                        bodyRep = IfcCurveBoundedPlane.construct(db, f, cco, keys);
                                    }

                                }
                                // Any other open brep, or a single face that is not planar,
                                // becomes a face-based surface model built from one open shell.
                                // The brep is kept on the model object.
                                if(bodyRep == null)
                                {
                                    IfcFaceBasedSurfaceModel fbsm = new IfcFaceBasedSurfaceModel(new IfcOpenShell(IfcConnectedFaceSet.CreateFacesFromBrep(db, b, options)));
                                    mGeneratedObjects.Add(fbsm);
                                    fbsm.mBrep = b;
                                    bodyRep = fbsm;
                                }
                            }
                        }
                        else
                        {
                            Mesh m = null;
                            if (gb.CastTo(out m))
                            {
                                IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db);
                                options.MergeMeshCoPlanarFaces = false;
                                // Tessellated face sets are only tried for releases newer than
                                // IFC2x3. Older releases, or a null result, fall back to a
                                // connected face set.
                                if (db.Release > ReleaseVersion.IFC2x3)
                                    bodyRep = IfcTessellatedFaceSet.convertToIfc(db, m, options, keys);
                                if (bodyRep == null)
                                {
                                    bodyRep = new IfcConnectedFaceSet(db, m, options);
                                    mGeneratedObjects.Add(bodyRep);
                                }
                            }
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Geometry Cannot be Converted to IfcRepresentationItem");
                                return;
                            }
                        }
                    }

                    // Reached when, for example, a planar-face or solid conversion returned null,
                    // so no element is created.
                    if (bodyRep == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Geometry Cannot be Converted to IfcRepresentationItem");
                        return;
                    }
                    IfcElement building = null;
                    // Elements are placed under the project's uppermost building, despite the
                    // variable name.
                    IfcBuilding storey = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                    GH_RvtMaterial grMaterial = null;
                    IfcMaterial material = null;
                    // The shape wraps the body item, and the keys list collects the ids it
                    // creates.
                    IfcProductDefinitionShape pds = IfcProductDefinitionShape.Create(bodyRep, keys);

                    if (DA.GetData(2, ref grMaterial))
                        material = grMaterial.Value as IfcMaterial;

                    // The category selects the IFC class and predefined type. Casework becomes
                    // user-defined furniture, and curtain panels become plates.
                    if (revArchCat == RevitArchCategories.Casework)
                        building = new IfcFurniture(storey, null, pds) { ObjectType = "USERDEFINED" };
                    else if (revArchCat == RevitArchCategories.Ceiling)
                        building = new IfcCovering(storey, null, pds) { PredefinedType = IfcCoveringTypeEnum.CEILING };
                    else if (revArchCat == RevitArchCategories.Column)
                        building = new IfcColumn(storey, null, pds) { PredefinedType = IfcColumnTypeEnum.COLUMN };
                    else if (revArchCat == RevitArchCategories.CurtainPanel)
                        building = new IfcPlate(storey, null, pds) { PredefinedType = IfcPlateTypeEnum.CURTAIN_PANEL };
                    else if (revArchCat == RevitArchCategories.Door)
                        building = new IfcDoor(storey, null, pds);
                    else if (revArchCat == RevitArchCategories.Floor)
                        building = new IfcSlab(storey, null, pds) { PredefinedType = IfcSlabTypeEnum.FLOOR };
                    else if (revArchCat == RevitArchCategories.Furniture)
                        building = new IfcFurniture(storey, null, pds);
                    else if (revArchCat == RevitArchCategories.FurnitureSystem)
                        building = new IfcSystemFurnitureElement(storey, null, pds);
                    else if (revArchCat == RevitArchCategories.LightingFixture)
                        building = new IfcLightFixture(storey, null, pds, null);
                    else if (revArchCat == RevitArchCategories.Railing)
                    {
                        IfcRailingTypeEnum railingType = IfcRailingTypeEnum.NOTDEFINED;
                        // Comparison ignores case. A matching "HANDRAIL" or "GUARDRAIL" is
                        // consumed as the predefined type, with guardrail mapped to BALUSTRADE,
                        // and clears the type name so it does not also become ObjectType.
                        if (string.Compare(typeName, "HANDRAIL", true) == 0)
                        {
                            typeName = "";
                            railingType = IfcRailingTypeEnum.HANDRAIL;
                        }
                        else if (string.Compare(typeName, "GUARDRAIL", true) == 0)
                        {
                            typeName = "";
                            railingType = IfcRailingTypeEnum.BALUSTRADE;
                        }
                        building = new IfcRailing(storey, null, pds) { PredefinedType = railingType, ObjectType = typeName };
                    }
                    else if (revArchCat == RevitArchCategories.Ramp)
                        building = new IfcRamp(storey, null, pds);
                    else if (revArchCat == RevitArchCategories.Roof)
                        building = new IfcRoof(storey, null, pds);
                    else if (revArchCat == RevitArchCategories.Stair)
                    {
                        // A stair whose type name is "LANDING" (any case) is written as a landing
                        // slab instead of an IfcStair.
                        if (string.Compare(typeName, "LANDING", true) == 0)
                            building = new IfcSlab(storey, null, pds) { PredefinedType = IfcSlabTypeEnum.LANDING };
                        else
                            building = new IfcStair(storey, null, pds);
                    }
                    else if(revArchCat == RevitArchCategories.Wall)
                        building = new IfcWall(storey, null, pds);
                    else
                    {
                        // Unmatched categories, including out-of-range integers, become proxies.
                        // Their ObjectType is the type name, or the category's enum name when the
                        // type name is empty.
                        building = new IfcBuildingElementProxy(storey, null, pds);
                        building.ObjectType = string.IsNullOrEmpty(typeName) ? revArchCat.ToString() : typeName;
                    }
                    if (building != null)
                    {
                        if (attributes != null)
                            attributes.Value.applyAttributes(building);
                        // The element's own step id joins the shared keys so setData covers it
                        // along with its geometry.
                        keys.Add(building.StepId);
                        // The GUID comes from the base class's getGuid with an empty argument.
                        building.Guid = getGuid("");
                        building.Tag = tag;
                        // Type name only fills ObjectType if nothing set it already, so explicit
                        // railing and proxy values are kept.
                        if (!string.IsNullOrEmpty(typeName) && string.IsNullOrEmpty(building.ObjectType))
                            building.ObjectType = typeName;
                        building.SetMaterial(material);
                        List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                        if (DA.GetDataList(5, parameters))
                        {
                            // Null wrappers and values that are not IfcProperty are dropped before
                            // the property set is built.
                            List<IfcProperty> properties = parameters.Where(x => x != null).Select(a => a.Value as IfcProperty).OfType<IfcProperty>().ToList(); 
                            if (properties.Count > 0)
                            {
                                // Only a non-empty list creates a property set named "Parameters",
                                // related to the element.
                                IfcPropertySet pSet = new IfcPropertySet("Parameters", properties, keys);
                                pSet.RelateObjectDefinition(building);
                            }
                        }
                        // Registers every collected key with the database. It runs after all
                        // element, shape and property objects exist.
                        setData(belvaFenPriority.Instance.Database, keys);
                        DA.SetData(0, new GH_RvtElement(building));
                        return;
                    }
                }
                // Reached when no body was supplied, giving a null output.
                DA.SetData(0, null);
                return;
            }
            catch (Exception exception)
            {
                DA.SetData(0, null);
                // Any exception clears the output and reports its message together with the stack
                // trace.
                AddRuntimeMessage(global::Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Component failed with Error:\n" + exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// Grasshopper uses this fixed GUID to reconnect saved definitions to the component, so it
        /// must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
          get { return new Guid("{1dad7fb6-c0c1-4798-9b69-d595b8bff07e}"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfd; } }
    }
}
