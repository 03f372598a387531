/*
 * Builds an IFC beam type from a type choice, a profile source and naming inputs. The integer on
 * the Type input selects a member of the nested BeamTypeEnum, whose name is then looked up in
 * IfcBeamTypeEnum. The profile input takes one of three wrapped kinds. A single material profile
 * is turned into a new one-profile set, a profile set is used as it is, and a representation map
 * bypasses material sets and is attached to the type directly. Step ids of created entities are
 * handed to setData with the shared database, and the wrapped beam type goes to the one output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBeamType : ggGuidCompIFC
    {
        public ggCreateIFCBeamType() : base(ggGHBasic.BUILD_TAB, "Beam Type", "BeamType", "IFC " + belvaFenPriority.GH_ASSEMBLY_SEVEN + ": BaseIFC", "Structural Beam Type") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcBeamType param = new ParamIfcBeamType();
            ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(BeamTypeEnum)));
            // The persistent value 0 maps to BEAM, so an unconnected Type input still yields a
            // plain beam.
            param.PersistentData.Append(new GH_Integer(0));

            int index = pManager.AddParameter(param, "Type", "T", "Type of Beam", GH_ParamAccess.item);

            pManager.AddGenericParameter("IfcMaterialProfile", "IMP", "Determines size and material profile. Can be IfcMaterialProfile, IfcMaterialProfileSet or IfcRepresentationMap", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "G", "Guid", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");

            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "E", "Element Type", GH_ParamAccess.item);
            // Type and profile stay required. Guid, Description and Tag fall back to empty
            // strings, while Name and Element Type may be left unset.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcBeamType", "BT", "IfcBeamType", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IfcBeamTypeEnum pst = IfcBeamTypeEnum.BEAM;
            BeamTypeEnum pset = BeamTypeEnum.BEAM;
            int index = 0;
            int typeIndex = 0;
            // index is advanced after each read, so the reads below follow the registration order:
            // type 0, profile 1, Guid 2, Name 3, Description 4, Tag 5, Element Type 6.
            if (!DA.GetData(index++, ref typeIndex)) return;
            try
            {
                pset = (BeamTypeEnum)typeIndex;
                // The mapping goes by member name: index 5 gives T_BEAM, which is then parsed into
                // the IfcBeamTypeEnum member of that name. If parsing fails, TryParse sets pst to
                // the default value of IfcBeamTypeEnum.
                Enum.TryParse<IfcBeamTypeEnum>(pset.ToString(), out pst);
            }
            catch (Exception) { }

            IfcMaterialProfileSet mset = null;
            IGH_Goo goo = null;
            if (!DA.GetData(index++, ref goo)) return;
            string guid = "", name = "", desc = "", tag = "", type = "";
            DA.GetData(index++, ref guid);
            DA.GetData(index++, ref name);
            DA.GetData(index++, ref desc);
            DA.GetData(index++, ref tag);
            List<int> ids = new List<int>();
            if (goo is GH_IFCMaterialProfile)
            {
                IfcMaterialProfile mp = (goo as GH_IFCMaterialProfile).Value as IfcMaterialProfile;
                // A profile that already belongs to a set is copied, keeping its name, material,
                // profile, priority and category, so the new set gets its own profile entity. For
                // IFC2x3 models the original profile is used as is.
                if (mp.ToMaterialProfileSet != null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3)
                {
                    mp = new IfcMaterialProfile(mp.mName, mp.Material, mp.Profile) { Priority = mp.mPriority, Category = mp.mCategory };
                    ids.Add(mp.StepId);
                }
                // With no Name supplied, both the set and the beam type take the profile's
                // ProfileName.
                if (string.IsNullOrEmpty(name) && mp.Profile != null)
                    name = mp.Profile.ProfileName;
                mset = new IfcMaterialProfileSet(name, mp) { Description = desc };
                ids.Add(mset.StepId);
            }
            else
            {
                GH_IFCMaterialProfileSet mpset = goo as GH_IFCMaterialProfileSet;
                if (mpset == null)
                {
                    GH_IFCRepresentationMap grm = goo as GH_IFCRepresentationMap;
                    // A representation map skips the material set entirely and returns early, so
                    // element type is read here as well.
                    if(grm != null)
                    {
                        // After the six reads above, index is 6, the Element Type input. Here it
                        // is assigned to the type even when empty.
                        DA.GetData(index, ref type);
                        IfcBeamType bt = new IfcBeamType(belvaFenPriority.Instance.Database, name, pst) { Guid = getGuid(guid), Description = desc, Tag = tag, ElementType = type };
                        bt.RepresentationMaps.Add(grm.Value as IfcRepresentationMap);
                        ids.Add(bt.StepId);

                        DA.SetData(0, new GH_IFCBeamType(bt));
                        setData(belvaFenPriority.Instance.Database, ids);
                        return;
                    }
                    // Any other wrapped value stops the solve with an error and no output.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unrecognised goo type");
                    return;
                }
                else
                    mset = mpset.Value as IfcMaterialProfileSet;
            }
            IfcBeamType type2 = new IfcBeamType(name, mset, pst) { Guid = getGuid(guid), Description = desc, Tag = tag };
            // index is still 6 here, and ElementType is set only for a non-empty string.
            if (DA.GetData(index++, ref type) && !string.IsNullOrEmpty(type))
                type2.ElementType = type;
            ids.Add(type2.StepId);
            setData(belvaFenPriority.Instance.Database, ids);

            DA.SetData(0, new GH_IFCBeamType(type2));
        }
        public override System.Guid ComponentGuid { get { return new Guid("b3ada6df-252e-4c3e-ab7d-f4b364bf08cc"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._28; } }
        /// <summary>
        /// Member order sets the integers accepted on the Type input: BEAM is 0 and NOTDEFINED is
        /// 7.
        /// </summary>
        public enum BeamTypeEnum { BEAM, HOLLOWCORE, JOIST, LINTEL, SPANDREL, T_BEAM, USERDEFINED, NOTDEFINED }
    }
}
