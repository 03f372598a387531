/*
 * Builds an IFC member type from either a material profile definition or a representation map,
 * chosen by the runtime type of input 1. SolveInstance maps the integer choice to
 * IfcMemberTypeEnum by name and reads the name and the required description. It then either wraps
 * a material profile into a profile set or attaches a representation map. The StepId of each
 * entity created along the way is collected and handed to setData with the shared database before
 * the wrapped type is output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMemberType : ggGuidCompIFC
    {
        /// <summary>
        /// Parsed by name into IfcMemberTypeEnum, so spellings must match library members;
        /// NOTDEFINED, value 13, is the default.
        /// </summary>
        public enum MemberTypeEnum
        {
            BRACE,
            CHORD,
            COLLAR,
            MEMBER,
            MULLION,
            PLATE,
            POST,
            PURLIN,
            RAFTER,
            STRINGER,
            STRUT,
            STUD,
            USERDEFINED,
            NOTDEFINED
            }
        public ggCreateIFCMemberType()
          : base("IFCMemberType", "IFCMT", "Create an IFCMemberType",
              ggEntityIFC.CATEGORY,  ggEntityIFC.SUBCATEGORY_TYPE)
        {
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcMemberType mt = new ParamIfcMemberType();
            ggGHBasic.AddNamedValues(mt, Enum.GetNames(typeof(MemberTypeEnum)));
            mt.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)MemberTypeEnum.NOTDEFINED));
            pManager.AddParameter(mt, "MemberType", "T", "Function of the element. - MEMBER:TYPE", GH_ParamAccess.item);
            // The input is generic because SolveInstance accepts several entity kinds here and
            // tells them apart by casting.
            pManager.AddGenericParameter("ShapeSelect/RepresentationMap", "Sel/RM", "IfcShapeAspect/ProfileDef/RepresentationMap/MaterialProfileSet", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Optional Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Optional Object Type - Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "T", "Optional User Defined Type", GH_ParamAccess.item);
            // Optional indices 2, 4, 5 and 6 cover Name, Type, Tag and Element Type; Description
            // at 3 is required.
            pManager[2].Optional = pManager[4].Optional = true;
            pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMemberType", "IFCMT", "IfcMemberType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int ptarg = 0;
            IfcMemberTypeEnum predefinedType = IfcMemberTypeEnum.NOTDEFINED;
            if (DA.GetData(0, ref ptarg)) {
                try {
                    // Example: 4 casts to MULLION, and that name is parsed into the library enum.
                    MemberTypeEnum pc = (MemberTypeEnum)ptarg;
                    Enum.TryParse<IfcMemberTypeEnum>(pc.ToString(), out predefinedType);
                } catch (Exception) { }

                GH_IFCEntity gh = null;
                if (DA.GetData(1, ref gh)) {
                    string guidStr = "", name = "", description = "", tag = "", elementType = "";
                    DA.GetData(2, ref name);
                    if (DA.GetData(3, ref description)) {
                        DA.GetData(5, ref tag);
                        // Holds the StepIds of entities created in this solve, in creation order,
                        // for setData.
                        List<int> identifiers = new List<int>();

                        IfcMaterialProfileSet ps = gh.Value as IfcMaterialProfileSet;
                        // A profile set is used as given; a single material profile is wrapped
                        // into a new set named after the profile.
                        if (ps == null) {
                            IfcMaterialProfile p = gh.Value as IfcMaterialProfile;
                            if (p != null) {
                                // Outside IFC2x3, a profile that already belongs to a set is
                                // copied with its priority and category, so the new set gets a
                                // profile of its own; otherwise the original profile is wrapped
                                // directly.
                                if (p.ToMaterialProfileSet != null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3) {
                                    p = new IfcMaterialProfile(p.mName, p.Material, p.Profile) { Priority = p.mPriority, Category = p.mCategory };
                                    identifiers.Add(p.StepId);
                                }
                                ps = new IfcMaterialProfileSet(p.Name, p);
                                identifiers.Add(ps.StepId);
                            }
                        }
                        IfcMemberType it = null;
                        if (ps != null)
                            it = new IfcMemberType(name, ps, predefinedType) { Guid = getGuid(guidStr), Description = description, Tag = tag, ElementType = elementType };
                        else {
                            // Without a profile set, the value must be a representation map; the
                            // type is then created in the shared database and given the map.
                            IfcRepresentationMap map = gh.Value as IfcRepresentationMap;
                            if (map != null) {
                                it = new IfcMemberType(belvaFenPriority.Instance.Database, name, predefinedType) { Guid = getGuid(guidStr), Description = description, Tag = tag, ElementType = elementType };
                                it.RepresentationMaps.Add(map);
                            } else {
                                // Reached when input 1 is none of a profile set, a profile or a
                                // map; the solve ends with no output.
                                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ShapeSelect not valid");
                                return;
                            }
                        }
                        // The type's StepId is added last, after any profile and set created
                        // above.
                        identifiers.Add(it.StepId);
                        setData(belvaFenPriority.Instance.Database, identifiers);
                        DA.SetData(0, new GH_IFCMemberType(it));

                        // Input 6 is read only after the output is set, and it replaces the empty
                        // element type only when it is non-empty.
                        if (DA.GetData(6, ref elementType)) {
                            if (!String.IsNullOrEmpty(elementType))
                                it.ElementType = elementType;
                        }
                    }
                }
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.IFCMemberType; }
        }
        public override System.Guid ComponentGuid
        {
            // Grasshopper identifies the component in saved definitions by this GUID, so it must
            // stay fixed.
            get { return new System.Guid("{825560dd-34c7-4d50-b974-b0fdf66f5a54}"); }
        }
    }
}
