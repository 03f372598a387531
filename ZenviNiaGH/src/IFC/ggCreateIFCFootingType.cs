/*
 * Builds an IFC footing type from Grasshopper inputs: an integer choice from the component's own
 * enum, a required representation map and description, and an optional material, name, tag and
 * element type. SolveInstance maps the integer to the library's predefined type by name. It then
 * creates the IfcFootingType in the shared database reached through belvaFenPriority.Instance,
 * attaches the material and map, passes the type to setData and outputs it wrapped. The reads are
 * nested, so a missing predefined type, map or description ends the solve with no output and no
 * message.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCFootingType : ggGuidCompIFC
    {
        /// <summary>
        /// Each member is offered by name on input 0 and parsed by name into IfcFootingTypeEnum, so
        /// every spelling must match a library member, while the order of the two enums may differ;
        /// NOTDEFINED, value 6, is the default.
        /// </summary>
        public enum FootingTypeEnum
        {
            CAISSON_FOUNDATION,
            FOOTING_BEAM,
            PAD_FOOTING,
            PILE_CAP,
            STRIP_FOOTING,
            USERDEFINED,
            NOTDEFINED
            }
        public ggCreateIFCFootingType()
          : base("IFCFootingType", "IFCFT", "Create an IFCFootingType",
              ggEntityIFC.CATEGORY,  ggEntityIFC.SUBCATEGORY_TYPE)
        {
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcFootingType mt = new ParamIfcFootingType();
            // Named values let the user pick a member by name while the input still carries its
            // integer position.
            ggGHBasic.AddNamedValues(mt, Enum.GetNames(typeof(FootingTypeEnum)));
            mt.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)FootingTypeEnum.NOTDEFINED));
            int index = pManager.AddParameter(mt, "FootingType", "T", "The function of the element.\r\nEnumeration defined by:FOOTING:TYPE", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("RepresentationMap(Side)", "RM", "IfcRepresentationMap of Side", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcMaterialSelect", "MS", "IfcMaterialSelect", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Optional Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Optional Object Type - Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "T", "Optional User Defined Type", GH_ParamAccess.item);
            // Inputs 2, 3, 5, 6 and 7 are optional; the representation map (1) and description (4)
            // are required, and SolveInstance stops early without them.
            pManager[2].Optional = pManager[3].Optional = true;
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcFootingType", "IFCFT", "IfcFootingType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int ptarg = 0;
            IfcFootingTypeEnum predefinedType = IfcFootingTypeEnum.NOTDEFINED;
            if (DA.GetData(0, ref ptarg)) {
                try {
                    // Example: 2 casts to PAD_FOOTING, and the name "PAD_FOOTING" is parsed into
                    // the library enum; going through the name keeps the two enums free of each
                    // other's numbering.
                    FootingTypeEnum pc = (FootingTypeEnum)ptarg;
                    Enum.TryParse<IfcFootingTypeEnum>(pc.ToString(), out predefinedType);
                } catch (Exception) { }

                GH_IFCRepresentationMap goo = null;
                if (DA.GetData(1, ref goo)) {
                    IfcMaterialSelect ms = null;
                    GH_IFCMaterial materialGoo = null;
                    // With no material wired, ms stays null and is still passed to SetMaterial
                    // below.
                    if (DA.GetData(2, ref materialGoo))
                        ms = materialGoo.Value as IfcMaterialSelect;

                    string guidStr = "", name = "", description = "", tag = "", elementType = "";
                    DA.GetData(3, ref name);
                    // Description gates creation: without it nothing is built or output.
                    if (DA.GetData(4, ref description)) {
                        DA.GetData(6, ref tag);
                        IfcRepresentationMap map = goo.Value as IfcRepresentationMap;
                        // The empty guidStr goes to getGuid, and elementType is still empty here;
                        // a non-empty input 7 overwrites it below.
                        IfcFootingType it = new IfcFootingType(belvaFenPriority.Instance.Database, name, predefinedType) { Guid = getGuid(guidStr), Description = description, Tag = tag, ElementType = elementType }; it.SetMaterial(ms);
                        if (DA.GetData(7, ref elementType) && !String.IsNullOrEmpty(elementType))
                            it.ElementType = elementType;
                        it.RepresentationMaps.Add(map);
                        setData(it);
                        DA.SetData(0, new GH_IFCTypeProduct(it));
                        }
                    }
                }
            }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.IFCFootingType; }
        }
        public override System.Guid ComponentGuid
        {
            // Grasshopper identifies the component in saved definitions by this GUID, so it must
            // stay fixed.
            get { return new System.Guid("{61b7b043-87aa-46c6-98da-45e21d6265f7}"); }
        }
        }
}
