/*
 * Builds an IFC pile type in the same way as the newer pile component, but takes the type from a
 * locally declared PileTypeEnum. It converts that enum to IfcPileTypeEnum by member name instead
 * of by cast. Inputs are registered in a fixed order and read back by index in SolveInstance:
 * type, material profile or profile set, optional global id, required name, and optional
 * description, tag and element type. The step ids of the new profile copy, set and type are
 * gathered in entityList and passed with the shared database to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPileType_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCPileType_OBSOLETE() : base(ao.bla + awn.uzl(245800), awn.uzl(245966), awn.uzl(245890), ao.bkx, ao.blc + awn.uzl(246529)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        /// <summary>
        /// The declaration order sets which integer picks which type: 0 is COHESION and 4 is
        /// NOTDEFINED. The member names are also the keys used to find the matching IfcPileTypeEnum
        /// member.
        /// </summary>
        public enum PileTypeEnum
        {
            COHESION,
            FRICTION,
            SUPPORT,
            USERDEFINED,
            NOTDEFINED
        };
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            var enums = Enum.GetNames(typeof(PileTypeEnum));

            // The pile-type parameter is built directly, given the enum names, and seeded with
            // NOTDEFINED (4) as persistent data. An unconnected input still yields a value this
            // way. foo is only a second reference to the same object.
            var pileType = new ParamIfcPileType();
            var foo = pileType;
            ggGHBasic.AddNamedValues(foo, enums);
            pileType.PersistentData.Append(new GH_Integer((int)PileTypeEnum.NOTDEFINED));
            pManager.AddParameter(pileType, awn.uzl(246565), awn.uzl(246577), awn.uzl(246591), GH_ParamAccess.item);

            pManager.AddGenericParameter(awn.uzl(246735), awn.uzl(246755), awn.uzl(246735), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(246368), awn.uzl(246377), awn.uzl(246391), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(246495), awn.uzl(246488), awn.uzl(246495), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(246502), awn.uzl(246499), awn.uzl(244948), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(244952), awn.uzl(246577), awn.uzl(244952), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(245732), awn.uzl(245642), awn.uzl(245640), GH_ParamAccess.item);
            // Only the type, material and name inputs at 0, 1 and 3 are required.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(awn.uzl(245681), awn.uzl(245324), awn.uzl(245681), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // inEnum and pTe start at NOTDEFINED, while type starts at the default of
            // IfcPileTypeEnum and keeps that value if the name lookup fails.
            int inEnum = (int)PileTypeEnum.NOTDEFINED;
            PileTypeEnum pTe = PileTypeEnum.NOTDEFINED;
            IfcPileTypeEnum type = default(IfcPileTypeEnum);
            if (DA.GetData(0, ref inEnum))
            {
                try
                {
                    pTe = (PileTypeEnum)inEnum;
                    // The conversion goes through the name. For example, input 1 gives FRICTION,
                    // and TryParse sets type to the IfcPileTypeEnum member of that name. If
                    // TryParse fails, it returns false and leaves type at its default.
                    Enum.TryParse(pTe.ToString(), out type);
                }
                catch (System.Exception) { }
                
                IfcMaterialProfileSet mps = null;
                IGH_Goo goo = null;
                if (DA.GetData(1, ref goo))
                {
                    string globalId = "", profileSetName = "", description = "", tag = "", elementType = "";
                    DA.GetData(2, ref globalId);
                    // A missing name ends the method before any entity is created, so the output
                    // stays unset.
                    if (!DA.GetData(3, ref profileSetName))
                        return;
                    DA.GetData(4, ref description); 
                    DA.GetData(5, ref tag);
                    List<int> entityList = new List<int>();
                    // A single profile is wrapped in a new set named after the type. An existing
                    // profile set is used directly. Anything else raises an error and returns.
                    GH_IFCMaterialProfile mp = goo as GH_IFCMaterialProfile;
                    IfcPileType item;
                    if (mp != null)
                    {
                        IfcMaterialProfile p = mp.Value as IfcMaterialProfile;
                        // When the profile is already in a set and the release is not IFC2x3, a
                        // copy with the same name, material, profile, priority and category is
                        // placed in the new set. For IFC2x3, or for an unattached profile, the
                        // original is used.
                        if (p.ToMaterialProfileSet != null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3)
                        {
                            p = new IfcMaterialProfile(p.mName, p.Material, p.Profile) { Priority = p.mPriority, Category = p.mCategory };
                            entityList.Add(p.StepId);
                        }
                        mps = new IfcMaterialProfileSet(profileSetName, p) { Description = description };
                        entityList.Add(mps.StepId);
                    }
                    else
                    {
                        GH_IFCMaterialProfileSet mps0 = goo as GH_IFCMaterialProfileSet;
                        if (mps0 == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(245320));
                            return;
                        }
                        // A passed-in set adds no id, so entityList then holds only the type.
                        mps = mps0.Value as IfcMaterialProfileSet;
                    }

                    item = new IfcPileType(profileSetName, mps, type) { Guid = getGuid(globalId), Description = description, Tag = tag};
                    // ElementType is set only for a non-empty string on input 6.
                    if (DA.GetData(6, ref elementType))
                        if(!string.IsNullOrEmpty(elementType))
                            item.ElementType = elementType;
                    entityList.Add(item.StepId);
                    var pile = new GH_IFCPileType(item);
                    // entityList is in creation order, for example [profile copy, set, type] when
                    // a copy was made.
                    setData(belvaFenPriority.Instance.Database, entityList);
                    DA.SetData(0, pile);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(245470)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vge; } }
    }
}
