/*
 * Builds an IFC element type for a chosen Revit architectural category from a name, geometry, an
 * optional material, mark, description, Revit parameters, type attributes and a host mode, and
 * outputs it as a GH_RvtTypeProduct. SolveInstance reads the inputs by index, gathers property
 * sets, then calls createTypeElement. That method turns each geometry item into representation
 * items through createIfcRepresentationItem, bundles them with createIfcRepresentationMap, and
 * picks an IFC type class from the category. Every IFC object is built in
 * belvaFenPriority.Instance.Database, and a material or representation item from another database
 * or release is rejected. The rhinoIds and mGeneratedObjects lists are handed down through each
 * conversion step, and rhinoIds is passed to setData at the end.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Member order is part of the input contract: the Category integer is cast straight to this
    /// enum, so position 8 is GenericModel (the input's default), and inserting or reordering
    /// members changes what saved integer inputs mean.
    /// </summary>
    public enum RevitArchGenericModelCategories { Casework, Column, Door, ElectricalEquipment, ElectricalFixture, Entourage, Furniture, FurnitureSystem, GenericModel, LightingFixture, MechanicalEquipment, Parking, Planting, PlumbingFixture, Railing, Site, SpecialityEquipment, Window }
    /// <summary>
    /// The ModelHost integer maps by position: 0 is NONE (no host property set), 1 is HOSTED, 2 is
    /// SHARED.
    /// </summary>
    public enum GenericModelHost { NONE, HOSTED, SHARED }
    /// <summary>
    /// Grasshopper component that produces one IFC type product per solve and registers it in the
    /// shared database context.
    /// </summary>
    public class ggCreateRevitArchGenericModel : ggCreateRevitElementGeneric
    {
        public ggCreateRevitArchGenericModel() : base("ggCreateRevitArchGenericModel", "Arch Generic Model", "Create an Architecture Category generic model IfcObject", "Revit", "IFC") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Input indices 0 to 8 fixed here are the ones SolveInstance reads, so adding or moving an
        /// input means updating every index there and in the Optional loop below.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] typeNames = Enum.GetNames(typeof(RevitArchGenericModelCategories));
            // Index 0 defaults to 8, which is GenericModel in RevitArchGenericModelCategories; the
            // named values attached next let the user pick by category name.
            pManager.AddIntegerParameter("Category", "C", "Revit category " + ggGHBasic.ListPaths(typeNames), GH_ParamAccess.item, 8);
            Grasshopper.Kernel.Parameters.Param_Integer param2 = pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer;
            ggGHBasic.AddNamedValues(param2, typeNames);

            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "Type");
            pManager.AddGeometryParameter("Representation", "R", "Geometry (ie the shape)", GH_ParamAccess.list);
            pManager.AddGenericParameter("Material", "M", "Object Material, used if not individual materials in bew items", GH_ParamAccess.item);
            pManager.AddTextParameter("Mark", "M", "Mark", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "P", "Revit classification values and paramreters", GH_ParamAccess.list);
            pManager.AddGenericParameter("TypeAttributes", "TA", "TypeAttributes", GH_ParamAccess.item);
            typeNames = Enum.GetNames(typeof(GenericModelHost));
            pManager.AddIntegerParameter("ModelHost", "MH", "Host " + ggGHBasic.ListPaths(typeNames), GH_ParamAccess.item, 0);
            // pManager[8] is the ModelHost input just added; it gets the same named-value list
            // treatment as Category.
            ggGHBasic.AddNamedValues(pManager[8] as Grasshopper.Kernel.Parameters.Param_Integer, typeNames);

            // Marks Material, Mark, Description, Parameters and TypeAttributes (indices 3 to 7) as
            // optional; Category, Name and ModelHost have defaults, so only Representation must be
            // wired.
            for (int a = 3; a < 8; a++)
                pManager[a].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Geometry (ie the shape)", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve order: base solve, read the category and type attributes, bail out on a missing
        /// name or geometry or on a material from another release, build property sets, create the
        /// type, apply attributes, declare it in the context, then call setData and output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);

                RevitArchGenericModelCategories archGenericModelCategories = RevitArchGenericModelCategories.GenericModel;
                int iArchCategory = 0;
                // Casting an int to an enum does not check range, so an integer such as 42 becomes
                // an undefined category value and later falls to the final else branch in
                // createTypeElement, producing a proxy type named by the description.
                if (DA.GetData(0, ref iArchCategory))
                    try { archGenericModelCategories = (RevitArchGenericModelCategories)iArchCategory; } catch (Exception) { }
                GH_TypeAttributes centraliser = null;
                DA.GetData(7, ref centraliser);

                GenericModelHost host = GenericModelHost.NONE;
                string name = "";
                string tag = "";
                string description = "";
                // An empty or missing name outputs null with no runtime message.
                if (!DA.GetData(1, ref name) || string.IsNullOrEmpty(name))
                {
                    DA.SetData(0, null);
                    return;
                }
                List<IGH_GeometricGoo> lGoo = new List<IGH_GeometricGoo>();
                if (!DA.GetDataList(2, lGoo))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_IFCMaterialDefinition ghMaterial = null;
                IfcMaterialDefinition matl = null;
                if (DA.GetData(3, ref ghMaterial))
                {
                    matl = ghMaterial.Value as IfcMaterialDefinition;
                    // The material must share the database release of belvaFenPriority.Instance;
                    // on a mismatch the solve stops with an error before any output is set.
                    if (matl.Database.Release != belvaFenPriority.Instance.Database.Release)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Material is not compatible with the current database");
                        return;
                    }
                }
                DA.GetData(4, ref tag);
                DA.GetData(5, ref description);
                List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                List<IfcPropertySetDefinition> properties = new List<IfcPropertySetDefinition>();
                int iModelHost = (int)GenericModelHost.NONE;
                // As with Category, an out-of-range host integer is not rejected; it only adds the
                // host property set if it differs from NONE.
                if (DA.GetData(8, ref iModelHost))
                    try { host = (GenericModelHost)iModelHost; } catch (Exception) { }
                // A non-NONE host is recorded as a RevitHost property set holding the enum name as
                // a label, e.g. input 1 gives the label "HOSTED".
                if (host != GenericModelHost.NONE)
                    properties.Add(new IfcPropertySet("RevitHost", new List<IfcProperty>() { new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "RevitHost", new IfcLabel(host.ToString())) }));
                // Ids are appended to this list during property set creation, geometry conversion
                // and type creation, and the finished list goes to setData.
                List<int> rhinoIds = new List<int>();

                if (DA.GetDataList(6, parameters))
                {
                    // Null entries and parameters whose value is not an IfcProperty are dropped; a
                    // property set named Rhino is added only if at least one property remains.
                    List<IfcProperty> parameterProperties = parameters.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                    if (parameterProperties.Count > 0)
                    {
                        IfcPropertySet ips = new IfcPropertySet("Rhino", parameterProperties, rhinoIds);
                        properties.Add(ips);
                    }
                }

                try
                {
                    IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
                    // getGuid("") provides the starting guid, but createTypeElement passes it by
                    // reference into geometry conversion, where referenced Rhino geometry can
                    // replace it.
                    IfcTypeProduct ifcTypeProduct = createTypeElement(getGuid(""), name, tag, description, lGoo, matl, archGenericModelCategories, opts, properties, rhinoIds, mGeneratedObjects);
                    if (ifcTypeProduct != null)
                    {
                        // Type attributes are applied before AddDeclared, so the declared type
                        // already carries them.
                        if (centraliser != null)
                            centraliser.Value.applyAttributes(ifcTypeProduct);
                        // Only a successfully built type is declared in the context; a null result
                        // or an exception falls through to a null output.
                        belvaFenPriority.Instance.Database.Context.AddDeclared(ifcTypeProduct);
                        setData(belvaFenPriority.Instance.Database, rhinoIds);
                        DA.SetData(0, new GH_RvtTypeProduct(ifcTypeProduct));
                        return;
                    }
                }
                catch (Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                }
                DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                // Outer catch for anything thrown outside the inner conversion block; the message
                // includes the stack trace.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unhandled error: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this guid, so it must stay
        /// constant.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("d4b8f36a-fcd2-40a3-9f70-6f798748ba69"); } }
        protected override Bitmap Icon { get { return Properties.Resources.RevitGenericObject; } }


        /// <summary>
        /// A single representation item is wrapped in a map directly; two or more are first
        /// combined into a shape representation, e.g. three Breps give three items and one combined
        /// map.
        /// </summary>
        internal static IfcRepresentationMap createIfcRepresentationMap(List<IGH_GeometricGoo> lGoo, ref Guid renderGuid, IfcRepresentationItem.GeometryToIfcOptions opts, List<int> rhinoIds, List<BaseClassIfc> mGeneratedObjects)
        {
            List<IfcRepresentationItem> lRep = new List<IfcRepresentationItem>();
            foreach (IGH_GeometricGoo ggo in lGoo)
                lRep.AddRange(createIfcRepresentationItem(ggo, ref renderGuid, opts, rhinoIds, mGeneratedObjects));
            return lRep.Count <= 1 ? new IfcRepresentationMap(lRep[0], rhinoIds) : IfcRepresentationMap.createShapeRepresentation(lRep, rhinoIds);
        }
        /// <summary>
        /// Resolves one geometry input in priority order: an existing IFC representation item is
        /// reused as is, referenced Rhino geometry is converted from the document object, and
        /// anything castable to a Brep becomes a solid or open shell; all else throws.
        /// </summary>
        internal static List<IfcRepresentationItem> createIfcRepresentationItem(IGH_GeometricGoo geo, ref Guid renderGuid, IfcRepresentationItem.GeometryToIfcOptions opts, List<int> rhinoIds, List<BaseClassIfc> mGeneratedObjects)
        {
            if (geo == null)
                throw new Exception("Null geometry to create IfcRepresentationItem");

            if(geo is GH_IFCRepresentationItem ri)
            {
                IfcRepresentationItem tmp = ri.Value as IfcRepresentationItem;
                // Reused items must belong to the current database instance, not merely the same
                // release.
                if (tmp.Database != belvaFenPriority.Instance.Database)
                    throw new Exception("Representation item is not from the current database");
                return new List<IfcRepresentationItem> { tmp };
            }

            if (geo.IsReferencedGeometry)
            {
                // renderGuid is a ref parameter, so the referenced object's id flows back to the
                // caller and is also stamped as mRhinoId on items built later from the same list.
                renderGuid = geo.ReferenceID;
                // If there is no active document, the object is not found, or getIFC returns null,
                // control falls through to the Brep conversion path below.
                RhinoObject ro = Rhino.RhinoDoc.ActiveDoc?.Objects.Find(renderGuid);
                if (ro != null)
                {
                    _ = ro.Geometry.Duplicate();
                    GenerationFactory factory = new GenerationFactory(false);
                    List<IfcRepresentationItem> items = belvaFenPriority.Instance.Database.getIFC(ro, Plane.WorldXY, opts, null, rhinoIds, mGeneratedObjects, factory);
                    if (items != null)
                    {
                        // Only a lone item gets the Rhino id; with several items none is tagged
                        // here.
                        if (items.Count() == 1)
                            items.First().mRhinoId = renderGuid;
                        return items;
                    }
                }
            }

            Brep brep = null;
            geo.CastTo(out brep);
            if (brep != null)
            {
                // Conversion works on a copy rather than on the Brep held by the input goo.
                brep = brep.DuplicateBrep();
                // Closed Breps become solid models; open ones become an open shell that is added
                // to mGeneratedObjects here, whereas the solid path hands that list to
                // ConvertBrepWithGuid.
                if (brep.IsSolid)
                {
                    IfcGeometricRepresentationItem ifcItem = IfcSolidModel.ConvertBrepWithGuid(belvaFenPriority.Instance.Database, brep, opts, geo.ReferenceID, rhinoIds, mGeneratedObjects);
                    ifcItem.mRhinoId = renderGuid;
                    return new List<IfcRepresentationItem> { ifcItem };
                }
                else
                {
                    IfcOpenShell ifcShell = IfcOpenShell.CreateFromBrep(belvaFenPriority.Instance.Database, brep, opts);
                    mGeneratedObjects.Add(ifcShell);
                    ifcShell.mRhinoId = renderGuid;
                    return new List<IfcRepresentationItem>() { ifcShell };
                }
            }
            throw new Exception("Invalid geometry to create IfcRepresentationItem");
        }

        /// <summary>
        /// Creates the type in three stages: build the representation map first, which may replace
        /// guid with a referenced object's id, then choose the IFC type class and predefined type
        /// from the category, then assign guid, tag, material, map and property sets.
        /// </summary>
        internal static IfcTypeProduct createTypeElement(Guid guid, string name, string tag, string description, List<IGH_GeometricGoo> geometry, IfcMaterialDefinition matl,  RevitArchGenericModelCategories archGenericModelCategories, IfcRepresentationItem.GeometryToIfcOptions opts, List<IfcPropertySetDefinition> properties, List<int> rhinoIds, List<BaseClassIfc> mGeneratedObjects)
        {
            IfcRepresentationMap representationMap = createIfcRepresentationMap(geometry, ref guid, opts, rhinoIds, mGeneratedObjects);
            IfcElementType elementType = null;
            // Categories with no direct IFC type, such as Parking or PlumbingFixture, become
            // USERDEFINED proxy types whose ElementType holds the category name in capitals.
            if (archGenericModelCategories == RevitArchGenericModelCategories.Casework)
                elementType = new IfcFurnitureType(belvaFenPriority.Instance.Database, name, IfcFurnitureTypeEnum.USERDEFINED) { ElementType = "FURNITURE" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Column)
                elementType = new IfcColumnType(belvaFenPriority.Instance.Database, name, IfcColumnTypeEnum.COLUMN);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Door)
                elementType = new IfcDoorType(belvaFenPriority.Instance.Database, name, IfcDoorTypeEnum.DOOR, IfcDoorTypeOperationEnum.NOTDEFINED, false);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.ElectricalEquipment)
                elementType = new IfcElectricApplianceType(belvaFenPriority.Instance.Database, name, IfcElectricApplianceTypeEnum.NOTDEFINED);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.ElectricalFixture)
                elementType = new IfcElectricApplianceType(belvaFenPriority.Instance.Database, name, IfcElectricApplianceTypeEnum.NOTDEFINED) { ElementType = "ELECTRICALFIXTURE" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Entourage)
                elementType = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, IfcBuildingElementProxyTypeEnum.USERDEFINED) { ElementType = "ENTOURAGE" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Furniture)
                elementType = new IfcFurnitureType(belvaFenPriority.Instance.Database, name, IfcFurnitureTypeEnum.NOTDEFINED);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.FurnitureSystem)
                elementType = new IfcSystemFurnitureElementType(belvaFenPriority.Instance.Database, name, IfcSystemFurnitureElementTypeEnum.NOTDEFINED);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.LightingFixture)
                elementType = new IfcLightFixtureType(belvaFenPriority.Instance.Database, name, IfcLightFixtureTypeEnum.NOTDEFINED);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.MechanicalEquipment)
                elementType = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name,IfcBuildingElementProxyTypeEnum.USERDEFINED) { ElementType = "MECHANICALEQUIPMENT" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Parking)
                elementType = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, IfcBuildingElementProxyTypeEnum.USERDEFINED) { ElementType = "PARKING" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Planting)
                elementType = new IfcGeographicElementType(belvaFenPriority.Instance.Database, name, IfcGeographicElementTypeEnum.USERDEFINED) { ElementType = "PLANTING" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.PlumbingFixture)
                elementType = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, IfcBuildingElementProxyTypeEnum.USERDEFINED) { ElementType = "PLUMBINGFIXTURE" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Railing)
                elementType = new IfcRailingType(belvaFenPriority.Instance.Database, name, IfcRailingTypeEnum.NOTDEFINED);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Site)
                elementType = new IfcGeographicElementType(belvaFenPriority.Instance.Database, name, IfcGeographicElementTypeEnum.TERRAIN);
            else if (archGenericModelCategories == RevitArchGenericModelCategories.SpecialityEquipment)
                elementType = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, IfcBuildingElementProxyTypeEnum.USERDEFINED) { ElementType = "SPECIALITYEQUIPMENT" };
            else if (archGenericModelCategories == RevitArchGenericModelCategories.Window)
                elementType = new IfcWindowType(belvaFenPriority.Instance.Database, name, IfcWindowTypeEnum.WINDOW);
            else
                elementType = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, (string.IsNullOrEmpty(description) ? IfcBuildingElementProxyTypeEnum.NOTDEFINED : IfcBuildingElementProxyTypeEnum.USERDEFINED)) { ElementType = description };

            // The type's StepId is appended after the ids gathered during geometry conversion.
            rhinoIds.Add(elementType.StepId);
            // Because of the ref call above, this is the last referenced geometry id among the
            // inputs if there was any, otherwise the guid passed in.
            elementType.Guid = guid;
            elementType.Tag = tag;
            elementType.SetMaterial(matl);
            elementType.RepresentationMaps.Add(representationMap);
            elementType.HasPropertySets.AddRange(properties);
            return elementType;
        }
    }
}
