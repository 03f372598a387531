/*
 * Two Grasshopper components turn plumbing inputs into IFC sanitary terminal objects. The first
 * builds an IfcSanitaryTerminalType from a representation map, a material and text attributes. The
 * second builds an IfcSanitaryTerminal occurrence from a representation item placed in a spatial
 * structure element. Both keep a local enum whose member names serve as named values on the
 * predefined-type input, and they turn the chosen integer into the IFC enum by parsing the
 * member's name. Each SolveInstance calls the base first, creates its object only when the
 * required inputs arrive, hands it to the base's setData and outputs it wrapped in a Grasshopper
 * goo type.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Class providing Grasshopper Component to create IFCSanitaryTerminal Type
    /// </summary>
    public class ggCreateIFCSanitaryTerminalType : ggGuidCompIFC
    {
        /// <summary>
        /// Member order sets the integers users pick: BATH is 0, SHOWER 3, USERDEFINED 10 and
        /// NOTDEFINED 11. The names have to match members of IfcSanitaryTerminalTypeEnum, because
        /// SolveInstance converts between the two enums by name.
        /// </summary>
        public enum SanitaryTerminalTypeEnum { BATH, BIDET, CISTERN, SHOWER, SINK, SANITARYFOUNTAIN, TOILETPAN, URINAL, WASHHANDBASIN, WCSEAT, USERDEFINED, NOTDEFINED };
    
        /// <summary>
        /// Places the component in the fourth exposure group of its panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
         /// <summary>
        /// Initializes a new instance of the ggCreateIFCSanitaryTerminalType class.
        /// This public constructor establishes the Grasshopper Component responsible for generating IfcSanitaryTerminalType objects.
        /// </summary>
        public ggCreateIFCSanitaryTerminalType() : base("IFC.TypeSanitaryTerminal", "SanitaryTerminalType", "Description", prireVik.IFCTab, prireVik.PlumbingTubCategory) { Hidden = true; }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] st = Enum.GetNames(typeof(SanitaryTerminalTypeEnum));
            // The default 11 is the position of NOTDEFINED, so an unconnected input selects that
            // type.
            int index = pManager.AddIntegerParameter("PredefinedType", "PT", "Predefined Type - " + ggGHBasic.ListPaths(st), GH_ParamAccess.item, 11);
            {
                // pManager[0] is the integer parameter just registered, and the enum names are
                // attached to it as named values.
                Param_Integer o = (pManager[0] as Param_Integer);
                string[] names = st;
                ggGHBasic.AddNamedValues(o, names);
            }
            pManager.AddGenericParameter("IfcRepMap", "RepMap", "IfcRepresentationMap from bscRepMap or similar technique", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFCMaterial", "Material", "IFCMaterial", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name Attribute", GH_ParamAccess.item,"");
            pManager.AddTextParameter(norteVioAttributes.IFCDescription, norteVioAttributes.IFCDescriptionShort, norteVioAttributes.IFCDescription, GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "Global Unique Identifier", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "PT", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "EType", "Element Type parameter - often used to populate Family parameter", GH_ParamAccess.item, "");
            // Material (2), Name (3), GUID (5), Tag (6) and ElementType (7) may be left empty.
            // RepMap (1) and Description (4) stay required, and SolveInstance creates nothing
            // without them.
            Params.Input[2].Optional = Params.Input[3].Optional = Params.Input[5].Optional = Params.Input[6].Optional = Params.Input[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcSanitaryTerminalType", "SanitaryTerminalType", "IfcSanitaryTerminalType", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            SanitaryTerminalTypeEnum ste = SanitaryTerminalTypeEnum.NOTDEFINED;
            int pos = 0;
            IfcSanitaryTerminalTypeEnum iste = IfcSanitaryTerminalTypeEnum.NOTDEFINED;
            // The index argument pos++ is evaluated as 0 before the call, so input 0 is read and
            // its value overwrites pos. Later reads use fixed indices.
            if (DA.GetData(pos++, ref pos))
            {
                try
                {
                    // The integer is cast to the local enum, and its name is parsed into the IFC
                    // enum. For example, 3 gives SHOWER, which is looked up as "SHOWER". If input
                    // 0 has no data, iste stays NOTDEFINED.
                    ste = (SanitaryTerminalTypeEnum)pos;
                    Enum.TryParse(ste.ToString(), out iste);
                }
                catch (Exception) { }
            }
            GH_IFCRepresentationMap ghSpace = null;
            // The representation map is required: without it no type object is built and the
            // output stays empty.
            if (DA.GetData(1, ref ghSpace))
            {
                GH_IFCMaterial ghM = null;
                IfcMaterial m = null;
                // With no material connected, m stays null and MaterialSelect is set to null.
                if (DA.GetData(2, ref ghM))
                    m = (IfcMaterial)ghM.Value;
                string name = "", desc = "", guidStr = "", tag = "", et = "";
                DA.GetData(3, ref name);
                // Description gates creation. The remaining inputs are read, and the type is
                // built, only when input 4 delivers a value; GUID, tag and element type fall back
                // to empty strings.
                if (DA.GetData(4, ref desc))
                {
                    DA.GetData(5, ref guidStr);
                    DA.GetData(6, ref tag);
                    DA.GetData(7, ref et);
                    // The type is created in the database held by belvaFenPriority.Instance, and
                    // getGuid receives the GUID text from input 5.
                    IfcSanitaryTerminalType ist = new IfcSanitaryTerminalType(belvaFenPriority.Instance.Database, name, iste) { Guid = getGuid(guidStr), Description = desc, Tag = tag, ElementType = et, MaterialSelect = m };
                    // The connected representation map is appended to RepresentationMaps after
                    // construction.
                    ist.RepresentationMaps.Add((IfcRepresentationMap)ghSpace.Value);
                    GH_IFCTypeProduct template = new GH_IFCTypeProduct(ist);
                    // setData receives the IFC object itself, while the output carries it wrapped
                    // in GH_IFCTypeProduct.
                    setData(ist);
                    DA.SetData(0, template);
                }
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("c10ae036-2b3a-44b1-8334-ac152e98ecf6"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vel; } }
    }
    /// <summary>
    /// Creates one IfcSanitaryTerminal per solve from a geometry representation item and a spatial
    /// structure element, with an optional name and predefined type.
    /// </summary>
    public class ggCreateIFCSanitaryTerminalElement : ggGuidCompIFC
    {
        /// <summary>
        /// Has the same names and order as the type component's enum but is a separate type. Its
        /// names feed the PredefinedType parameter, and 11 is NOTDEFINED.
        /// </summary>
        public enum SanitaryTerminalTypeEnum { BATH, BIDET, CISTERN, SHOWER, SINK, SANITARYFOUNTAIN, TOILETPAN, URINAL, WASHHANDBASIN, WCSEAT, USERDEFINED, NOTDEFINED };
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
         /// <summary>
        /// Initializes a new instance of the ggCreateIFCSanitaryTerminalElement class.
        /// This public constructor establishes the Grasshopper Component responsible for generating IfcSanitaryTerminal objects.
        /// </summary>
        public ggCreateIFCSanitaryTerminalElement() : base("IFC.SanitaryTerminal", "SanitaryTerminal", "Description", prireVik.IFCTab, prireVik.PlumbingTubCategory) { Hidden = true; }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("IFCRepresentationItem", "Item", "Representation of element shape.", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Name", "Name", "Name to assign to IfcSanitaryTerminal", GH_ParamAccess.item);
            // Inputs are 0 representation item, 1 name, 2 spatial element and 3 predefined type;
            // only 1 and 3 are made optional below.
            pManager.AddGeometryParameter("IfcSpatialStructureElement", "SE", "IfcSpatialStructureElement to be associated with IfcSanitaryTerminal", GH_ParamAccess.item);
            // The predefined type uses the dedicated ParamIfcSanitaryTerminalType parameter with
            // the enum names attached, yet SolveInstance still reads it as an int.
            ParamIfcSanitaryTerminalType psplit = new ParamIfcSanitaryTerminalType();
            ggGHBasic.AddNamedValues(psplit, Enum.GetNames(typeof(SanitaryTerminalTypeEnum)));
            pManager.AddParameter(psplit, "PredefinedType", "PD", "PredefinedType", GH_ParamAccess.item);
            Params.Input[1].Optional = Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSanitaryTerminal", "SanitaryTerminal", "IfcSanitaryTerminal", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ghRepItem = null;
            // Without the representation item (input 0), the component produces no output.
            if (DA.GetData(0, ref ghRepItem))
            {
                // Starting from an empty GH_String means an unconnected Name input gives an empty
                // name rather than null.
                GH_String ghName = new GH_String("");
                DA.GetData(1, ref ghName);
                GH_IFCSpatialStructureElement ghST = null;
                // The spatial structure element is required; without it nothing is created.
                if (DA.GetData(2, ref ghST))
                {
                    IfcSanitaryTerminalTypeEnum pdIfc = IfcSanitaryTerminalTypeEnum.NOTDEFINED;
                    SanitaryTerminalTypeEnum pd = SanitaryTerminalTypeEnum.NOTDEFINED;
                    int pos = 0;
                    // With no predefined type connected, pdIfc stays NOTDEFINED. Otherwise the
                    // index goes through the same name-based conversion as in the type component;
                    // for example, 7 gives URINAL.
                    if (DA.GetData(3, ref pos))
                    {
                        try
                        {
                            pd = (SanitaryTerminalTypeEnum)pos;
                            Enum.TryParse(pd.ToString(), out pdIfc);
                        }
                        catch (Exception) { }
                    }
                    // ids is passed to CreateFromItem and afterwards receives the terminal's
                    // StepId. The list then goes to setData together with the shared database.
                    List<int> ids = new List<int>();
                    // The terminal is placed in the spatial element from input 2, with its shape
                    // built from the representation item. Name and PredefinedType come from inputs
                    // 1 and 3.
                    IfcSanitaryTerminal stu = new IfcSanitaryTerminal((IfcSpatialStructureElement)ghST.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ghRepItem.Value, ids), null) { Guid = getGuid(""), Name = ghName.Value, PredefinedType = pdIfc };
                    // StepId is read once the terminal exists, so it is appended after anything
                    // CreateFromItem put into the list.
                    ids.Add(stu.StepId);
                    
                    GH_IFCElement ghSU = new GH_IFCElement(stu);
                    setData(belvaFenPriority.Instance.Database, ids);
                    
                    DA.SetData(0, ghSU);
                }
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("a73a5b41-7ceb-4bd7-996f-3f1f5824b643"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vel; } }
    }
}
