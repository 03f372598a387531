/*
 * Four Grasshopper components each build one IFC type object from their inputs and put it on a
 * single output: a furniture type, a geographic element type in two variants, and an element
 * assembly type. Each SolveInstance calls base.SolveInstance first, then reads its gating inputs:
 * the predefined-type integer, the representation map, or both. An integer picks a member of a
 * nested local enum, and that member's name is parsed into the IFC enum of the same name. The text
 * inputs follow, and a missing Name ends the solve with no output. The object is created against
 * belvaFenPriority.Instance.Database, with its Guid taken from getGuid, and is passed to setData
 * before being wrapped for output.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Builds an IfcFurnitureType from a predefined type, a representation map, an optional
    /// material and descriptive text, plus a flag that sets the assembly place.
    /// </summary>
    public class ggCreateIFCFurnitureType : ggGuidCompIFC
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ggCreateIFCFurnitureType() : base(ModuleProperties.ComponentPrefix + "CreateIFCFurnitureType", "FurTypeIFC", "Creates simple Furniture Type", ModuleProperties.TabName, ModuleProperties.SubCategoryPrefix + "Assembly") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The Type input lists the names of the nested FurnitureTypeEnum, so the integer it
            // carries is a position in that enum.
            ParamIfcFurnitureType pe = new ParamIfcFurnitureType();
            string[] names = Enum.GetNames(typeof(FurnitureTypeEnum));
            ggGHBasic.AddNamedValues(pe, names);
            // The stored default is the integer 8, which is NOTDEFINED, the last member. Without
            // another value the component starts from NOTDEFINED rather than from CHAIR at 0.
            pe.PersistentData.Append(new GH_Integer((int)FurnitureTypeEnum.NOTDEFINED));

            // Input order fixes the indices read in SolveInstance: 0 Type, 1 RepMap, 2 Mat, 3
            // Guid, 4 Name, 5 Desc, 6 Tag, 7 Element Type, 8 Functional. Moving a line here means
            // renumbering every GetData call.
            pManager.AddParameter(pe, "Type", "Type", "Predefined type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Representation Map", "RepMap", "Representation Map", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Mat", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "Guid", "IfcGloballyUniqueId", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag Number", "Tag", "Tag Number", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "Type", "Element Type string", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("Functional", "Functional", "Mark as functional furniture", GH_ParamAccess.item, false);

            // Indices 2 to 7 are optional, so only Type and Representation Map must be supplied
            // before the solve runs. Functional needs no flag because it has a default of false.
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TypeProd", "TypeProd", "IFC Furniture Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int mde = 0;
            // Without a Type value nothing is read further and the output stays empty.
            if (DA.GetData(0, ref mde))
            {
                // Enum.TryParse resets its out argument to the enum's default when parsing fails,
                // so CHAIR is kept only when the parse succeeds with that name.
                IfcFurnitureTypeEnum ent = IfcFurnitureTypeEnum.CHAIR;
                try
                {
                    // Maps by name rather than by number. For example, 1 casts to TABLE, becomes
                    // the string "TABLE", and parses to IfcFurnitureTypeEnum.TABLE, so the local
                    // enum's order never has to match the IFC enum's numeric values.
                    FurnitureTypeEnum val = (FurnitureTypeEnum)mde;
                    Enum.TryParse(val.ToString(), out ent);
                }
                catch (Exception) { }
                GH_IFCRepresentationMap mep = null;
                // The representation map is required. Without it the solve ends before any text
                // input is read.
                if (DA.GetData(1, ref mep))
                {
                    IfcMaterialSelect matsel = null;
                    GH_IFCMaterial mat = null;
                    // The material is kept only when its Value is an IfcMaterialSelect. Otherwise,
                    // and when no material is wired, matsel stays null and the type gets no
                    // material.
                    if (DA.GetData(2, ref mat)) matsel = mat.Value as IfcMaterialSelect;
                    string guid = "", name = "", description = "", tag = "", typeStr = "";
                    DA.GetData(3, ref guid);
                    // Name is the one text input that stops the solve. The others fall back to the
                    // empty strings set just above.
                    if (!DA.GetData(4, ref name)) return;
                    DA.GetData(5, ref description);
                    DA.GetData(6, ref tag);
                    DA.GetData(7, ref typeStr);
                    // Preset to false so that an unset Functional input reads as not functional.
                    GH_Boolean functional = new GH_Boolean(false);
                    DA.GetData(8, ref functional);
                    IfcRepresentationMap repmap = mep.Value as IfcRepresentationMap;
                    // Functional true sets the assembly place to FACTORY, and false sets it to
                    // NOTDEFINED. setData runs only after all properties and the representation
                    // map are in place.
                    IfcFurnitureType ift = new IfcFurnitureType(belvaFenPriority.Instance.Database, name, ent) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = typeStr, MaterialSelect = matsel, mAssemblyPlace = functional.Value ? IfcAssemblyPlaceEnum.FACTORY : IfcAssemblyPlaceEnum.NOTDEFINED };
                    ift.RepresentationMaps.Add(repmap);
                    setData(ift);
                    DA.SetData(0, new GH_IFCTypeProduct(ift));
                }
            }
        }

        /// <summary>
        /// Grasshopper uses this fixed identifier to find the component in saved definitions, so
        /// changing it breaks existing files that contain it.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("4201AEC9-D1EB-4F51-A64E-4CB63B22100E"); } }
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
        /// <summary>
        /// The member order sets the integers offered by the Type input, and each name must equal
        /// an IfcFurnitureTypeEnum member for the name-based parse to land on it.
        /// </summary>
        public enum FurnitureTypeEnum
        {
            CHAIR,
            TABLE,
            DESK,
            BED,
            FILECABINET,
            SHELF,
            SOFA,
            USERDEFINED,
            NOTDEFINED
        }
    }

    /// <summary>
    /// Builds an IfcGeographicElementType. Its predefined type is chosen from whether an Element
    /// Type string is given, not from an enum input.
    /// </summary>
    public class ggCreateIFCGeographicElementType : ggGuidCompIFC
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ggCreateIFCGeographicElementType() : base(ModuleProperties.ComponentPrefix + "CreateIFCGeographicElementType", "GeoTypIFC", "Creates simple GeographicElement Type", ModuleProperties.TabName, ModuleProperties.SubCategoryPrefix + "Assembly") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Indices are 0 RepMap, 1 Guid, 2 Name, 3 Desc, 4 Tag, 5 Element Type. The returned
            // index is overwritten each time and never used.
            int index = pManager.AddGenericParameter("Representation Map", "RepMap", "Representation Map", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Guid", "Guid", "IfcGloballyUniqueId", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Tag Number", "Tag", "Tag Number", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Element Type", "Type", "Element Type string", GH_ParamAccess.item, "");

            // Representation Map and Name (index 2) are left required. Guid, Description, Tag and
            // Element Type are optional.
            pManager[1].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TypeProd", "TypeProd", "IFC GeographicElement Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationMap mep = null;
            // Without a representation map the component produces nothing.
            if (DA.GetData(0, ref mep))
            {
                string guid = "", name = "", description = "", tag = "", typeStr = "";
                DA.GetData(1, ref guid);
                if (!DA.GetData(2, ref name)) return;
                DA.GetData(3, ref description);
                DA.GetData(4, ref tag);
                DA.GetData(5, ref typeStr);
                IfcRepresentationMap repmap = mep.Value as IfcRepresentationMap;
                // An empty or missing Element Type gives TERRAIN. Any text, such as "Rock", gives
                // USERDEFINED, and that text is also stored as ElementType.
                IfcGeographicElementTypeEnum ent = string.IsNullOrEmpty(typeStr) ? IfcGeographicElementTypeEnum.TERRAIN : IfcGeographicElementTypeEnum.USERDEFINED;
                IfcGeographicElementType ift = new IfcGeographicElementType(belvaFenPriority.Instance.Database, name, ent) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = typeStr };
                ift.RepresentationMaps.Add(repmap);
                setData(ift);
                DA.SetData(0, new GH_IFCTypeProduct(ift));
            }
        }

        /// <summary>
        /// This identifier differs from the other geographic component's, so both can exist side by
        /// side in one definition.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("5CC20CB9-7E42-4AB6-951B-3423B5E5985B"); } }
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfg; } }
    }

    /// <summary>
    /// A variant of the geographic element type component that takes the predefined type from an
    /// enum input, using the same index-by-name mapping as the furniture component.
    /// </summary>
    public class ggCreateIFCGeographicElementTypeSS : ggGuidCompIFC
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ggCreateIFCGeographicElementTypeSS() : base(ModuleProperties.ComponentPrefix + "CreateIFCGeographicElementTypeSS", "GeoTypIFC", "Creates simple GeographicElement Type", ModuleProperties.TabName, ModuleProperties.SubCategoryPrefix + "Assembly") { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while definitions that already
        /// contain it still load and solve.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            ParamIfcGeographicElementType pe = new ParamIfcGeographicElementType();
            string[] names = Enum.GetNames(typeof(GeographicElementTypeEnum));
            ggGHBasic.AddNamedValues(pe, names);
            // Defaults to 2, which is NOTDEFINED.
            pe.PersistentData.Append(new GH_Integer((int)GeographicElementTypeEnum.NOTDEFINED));

            // Indices are 0 Type, 1 RepMap, 2 Guid, 3 Name, 4 Desc, 5 Tag, 6 Element Type. Type
            // and RepMap are required, and indices 2 to 6 are optional.
            pManager.AddParameter(pe, "Type", "Type", "Predefined type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Representation Map", "RepMap", "Representation Map", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "Guid", "IfcGloballyUniqueId", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag Number", "Tag", "Tag Number", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "Type", "Element Type string", GH_ParamAccess.item, "");

            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TypeProd", "TypeProd", "IFC GeographicElement Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int mde = 0;
            if (DA.GetData(0, ref mde))
            {
                // As with the furniture type, a failed TryParse replaces TERRAIN with the IFC
                // enum's default value.
                IfcGeographicElementTypeEnum ent = IfcGeographicElementTypeEnum.TERRAIN;
                try
                {
                    // For example, 1 becomes USERDEFINED and parses to
                    // IfcGeographicElementTypeEnum.USERDEFINED, regardless of what Element Type
                    // holds.
                    GeographicElementTypeEnum val = (GeographicElementTypeEnum)mde;
                    Enum.TryParse(val.ToString(), out ent);
                }
                catch (Exception) { }
                GH_IFCRepresentationMap mep = null;
                if (DA.GetData(1, ref mep))
                {
                    string guid = "", name = "", description = "", tag = "", typeStr = "";
                    DA.GetData(2, ref guid);
                    if (!DA.GetData(3, ref name)) return;
                    DA.GetData(4, ref description);
                    DA.GetData(5, ref tag);
                    DA.GetData(6, ref typeStr);
                    IfcRepresentationMap repmap = mep.Value as IfcRepresentationMap;
                    // Unlike the other geographic component, the Element Type string does not
                    // affect the predefined type and is only stored.
                    IfcGeographicElementType ift = new IfcGeographicElementType(belvaFenPriority.Instance.Database, name, ent) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = typeStr };
                    ift.RepresentationMaps.Add(repmap);
                    setData(ift);
                    DA.SetData(0, new GH_IFCTypeProduct(ift));
                }
            }
        }

        public override System.Guid ComponentGuid { get { return new Guid("3B7E5D21-8C4A-4F6E-9A12-6D0C4E8F27B3"); } }
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfg; } }
        /// <summary>
        /// Each name here must exist in IfcGeographicElementTypeEnum for the parse to map it.
        /// </summary>
        public enum GeographicElementTypeEnum
        {
            TERRAIN,
            USERDEFINED,
            NOTDEFINED
        }
    }

    /// <summary>
    /// Builds an IfcElementAssemblyType with no representation map. Its output is wrapped as
    /// GH_IFCElementAssemblyType rather than as a type product.
    /// </summary>
    public class ggCreateIFCElementAssemblyType : ggGuidCompIFC
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ggCreateIFCElementAssemblyType() : base(ModuleProperties.ComponentPrefix + "CreateIFCElementAssemblyType", "FabTypeIFC", "Creates simple ElementAssembly Type", ModuleProperties.TabName, ModuleProperties.SubCategoryPrefix + "Assembly") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The enum names feed both the input's description text and its named values.
            string[] names = Enum.GetNames(typeof(ElementAssemblyTypeEnum));
            // The integer input defaults to 0, ACCESSORY_ASSEMBLY. pManager[0] is the parameter
            // just added because it is the first one registered.
            int index = pManager.AddIntegerParameter("Type", "Type", "Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            Param_Integer pi = pManager[0] as Param_Integer;
            ggGHBasic.AddNamedValues(pi, names);

            // Indices are 0 Type, 1 Guid, 2 Name, 3 Desc, 4 Tag, 5 Element Type.
            index = pManager.AddTextParameter("Guid", "Guid", "IfcGloballyUniqueId", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Tag Number", "Tag", "Tag Number", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Element Type", "Type", "Element Type string", GH_ParamAccess.item, "");

            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "Type", "IFC ElementAssembly Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int eae = 0;
            // The Type input alone gates the solve, since this component has no representation
            // map.
            if (DA.GetData(0, ref eae))
            {
                IfcElementAssemblyTypeEnum ent = IfcElementAssemblyTypeEnum.ACCESSORY_ASSEMBLY;
                // val is declared outside the try but only used inside it to build the name passed
                // to TryParse.
                ElementAssemblyTypeEnum val = ElementAssemblyTypeEnum.ACCESSORY_ASSEMBLY;
                try
                {
                    // For example, 6 casts to RIGID_FRAME and parses to
                    // IfcElementAssemblyTypeEnum.RIGID_FRAME.
                    val = (ElementAssemblyTypeEnum)eae;
                    Enum.TryParse(val.ToString(), out ent);
                }
                catch (Exception) { }
                string guid = "", name = "", description = "", tag = "", typeStr = "";
                DA.GetData(1, ref guid);
                // A missing name returns before the object is created, leaving the output unset
                // for this iteration.
                if (!DA.GetData(2, ref name)) return;
                DA.GetData(3, ref description);
                DA.GetData(4, ref tag);
                DA.GetData(5, ref typeStr);
                // The IfcElementAssemblyType is created and passed to setData with no
                // representation map added, in contrast to the two product-type components above.
                IfcElementAssemblyType ea = new IfcElementAssemblyType(belvaFenPriority.Instance.Database, name, ent) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = typeStr };
                setData(ea);
                DA.SetData(0, new GH_IFCElementAssemblyType(ea));
            }
        }

        public override System.Guid ComponentGuid { get { return new Guid("1FA99D44-7E37-410F-96B5-096E72B47ED3"); } }
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfx; } }
        /// <summary>
        /// The order defines the integers shown on the Type input, and the names must match
        /// IfcElementAssemblyTypeEnum members exactly for the by-name conversion.
        /// </summary>
        public enum ElementAssemblyTypeEnum
        {
            ACCESSORY_ASSEMBLY,
            ARCH,
            BEAM_GRID,
            BRACED_FRAME,
            GIRDER,
            REINFORCEMENT_UNIT,
            RIGID_FRAME,
            SLAB_FIELD,
            TRUSS,
            USERDEFINED,
            NOTDEFINED
        }
    }
}
