/*
 * Builds an IFC pile type from the component's inputs and outputs it as a GH_IFCPileType.
 * RegisterInputParams adds seven inputs in a fixed order, and SolveInstance reads them back by the
 * same index: a pile-type integer, a material profile or profile set, an optional global id, a
 * required name, and an optional description, tag and element type. SolveInstance casts the
 * integer to IfcPileTypeEnum and resolves the material input into an IfcMaterialProfileSet. It
 * then creates the IfcPileType and collects the step ids of the entities it creates in entityList.
 * That list goes with the shared database to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPileType : ggGuidCompIFC
    {
        public ggCreateIFCPileType() : base(ao.bla + awn.uzl(248817), awn.uzl(248711), awn.uzl(248719), ao.bkx, ao.blc + awn.uzl(248728)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The member names of IfcPileTypeEnum fill both the input description and its named
            // values, so the listed choices follow the enum as declared.
            var enums = Enum.GetNames(typeof(IfcPileTypeEnum));

            pManager.AddIntegerParameter(awn.uzl(248757), awn.uzl(248388), awn.uzl(248757) + ggGHBasic.ListPaths(enums), GH_ParamAccess.item, 0);
            // pManager[0] is the parameter just added. The cast to Param_Integer lets
            // AddNamedValues attach the enum names to it.
            var param = pManager[0] as Param_Integer;
            ggGHBasic.AddNamedValues(param, enums);

            pManager.AddGenericParameter(awn.uzl(248386), awn.uzl(248431), awn.uzl(248386), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(248429), awn.uzl(248434), awn.uzl(248432), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(248520), awn.uzl(248533), awn.uzl(248520), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(248531), awn.uzl(247562), awn.uzl(244009), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(244029), awn.uzl(244025), awn.uzl(244029), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(244187), awn.uzl(244103), awn.uzl(244101), GH_ParamAccess.item);
            // The global id, description, tag and element type inputs are optional. The type,
            // material and name inputs at 0, 1 and 3 stay required.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(awn.uzl(244120), awn.uzl(243753), awn.uzl(244120), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int inEnum = 0;
            IfcPileTypeEnum pTe = default(IfcPileTypeEnum);
            // The type input has a default of 0, so with nothing connected the enum member whose
            // underlying value is 0 is used.
            if (DA.GetData(0, ref inEnum))
            {
                // A C# enum cast does not check range, so an integer outside the declared members
                // gives an unnamed enum value, not an exception.
                try { pTe = (IfcPileTypeEnum)inEnum; } catch (System.Exception) { }
                IfcMaterialProfileSet mps = null;
                IGH_Goo goo = null;
                if (DA.GetData(1, ref goo))
                {
                    string globalId = "", profileSetName = "", description = "", tag = "", elementType = "";
                    DA.GetData(2, ref globalId);
                    // The name is required. Without it the method returns before anything is
                    // created, so no ids are recorded and the output stays unset.
                    if (!DA.GetData(3, ref profileSetName))
                        return;
                    DA.GetData(4, ref description);
                    DA.GetData(5, ref tag);
                    List<int> entityList = new List<int>();
                    // The material input is either a single profile, which gets wrapped in a new
                    // set named after the type, or a ready-made profile set. Any other goo raises
                    // an error and stops.
                    GH_IFCMaterialProfile mp = goo as GH_IFCMaterialProfile;
                    IfcPileType item;
                    if (mp != null)
                    {
                        IfcMaterialProfile p = mp.Value as IfcMaterialProfile;
                        // If the profile already belongs to a set and the database release is not
                        // IFC2x3, a copy with the same name, material, profile, priority and
                        // category is made so the new set holds its own profile. Otherwise the
                        // given profile is reused.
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
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(243767));
                            return;
                        }
                        // An existing set is used as it is, so its id is not added to entityList.
                        mps = mps0.Value as IfcMaterialProfileSet;
                    }

                    item = new IfcPileType(profileSetName, mps, pTe) { Guid = getGuid(globalId), Description = description, Tag = tag};
                    // ElementType is assigned only when input 6 gives a non-empty string.
                    if (DA.GetData(6, ref elementType))
                        if(!string.IsNullOrEmpty(elementType))
                            item.ElementType = elementType;
                    entityList.Add(item.StepId);
                    var ata = new GH_IFCPileType(item);
                    // Ids are in creation order. For example, entityList is [profile copy, set,
                    // type] when a copy was made, or only [type] when a set was passed in.
                    setData(belvaFenPriority.Instance.Database, entityList);
                    DA.SetData(0, ata);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(243953)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vge; } }
    }
}
