/*
 * Builds an IFC plate type and outputs it as a GH_IFCPlateType. The type comes from a local
 * PlateTypeEnum and is converted to IfcPlateTypeEnum by member name. Inputs are registered in a
 * fixed order and read by index: type, material, optional global id, required name, and optional
 * description, tag and element type. SolveInstance checks the name and material first. It then
 * resolves the material input into one IfcMaterialSelect, wrapping a single layer or profile in a
 * new set. Next it creates the type against the shared database and attaches the material with
 * SetMaterial. The step ids of new entities are gathered in entityList and passed with the
 * database to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPlateType : ggGuidCompIFC
    {
        public ggCreateIFCPlateType() : base(ao.bla + awn.uzl(241747), awn.uzl(241766), awn.uzl(241673), ao.bkx, ao.blc + awn.uzl(241699)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        /// <summary>
        /// The declaration order sets the integer for each choice: 0 is CURTAIN_PANEL and 10 is
        /// NOTDEFINED. The names are also used to look up the IfcPlateTypeEnum member.
        /// </summary>
        public enum PlateTypeEnum
        {
            CURTAIN_PANEL,
            SHEET,
            FLANGE_PLATE,
            WEB_PLATE,
            STIFFENER_PLATE,
            GUSSET_PLATE,
            COVER_PLATE,
            SPLICE_PLATE,
            BASE_PLATE,
            USERDEFINED,
            NOTDEFINED
        };
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            var enums = Enum.GetNames(typeof(PlateTypeEnum));

            // The plate-type parameter is created directly, given the enum names, and seeded with
            // NOTDEFINED (10), so an unconnected input still produces a value. foo is the same
            // object.
            var type = new ParamIfcPlateType();
            var foo = type;
            ggGHBasic.AddNamedValues(foo, enums);
            type.PersistentData.Append(new GH_Integer((int)PlateTypeEnum.NOTDEFINED));
            pManager.AddParameter(type, awn.uzl(241879), awn.uzl(241894), awn.uzl(242514), GH_ParamAccess.item);

            pManager.AddGenericParameter(awn.uzl(242531), awn.uzl(242551), awn.uzl(242549), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(242645), awn.uzl(242565), awn.uzl(242579), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(242296), awn.uzl(242211), awn.uzl(242296), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(242209), awn.uzl(242229), awn.uzl(242227), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(242380), awn.uzl(241894), awn.uzl(242376), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(242397), awn.uzl(242326), awn.uzl(242333), GH_ParamAccess.item);
            // The type, material and name inputs at 0, 1 and 3 stay required.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(awn.uzl(242352), awn.uzl(240965), awn.uzl(242352), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int inEnum = (int)PlateTypeEnum.NOTDEFINED;
            PlateTypeEnum pTe = PlateTypeEnum.NOTDEFINED;
            IfcPlateTypeEnum type = default(IfcPlateTypeEnum);
            if (DA.GetData(0, ref inEnum))
            {
                try
                {
                    pTe = (PlateTypeEnum)inEnum;
                    // For example, input 1 gives SHEET, and TryParse sets type to the
                    // IfcPlateTypeEnum member with that name. On failure, type is left at its
                    // default.
                    Enum.TryParse(pTe.ToString(), out type);
                }
                catch (System.Exception) { }
                
                IGH_Goo goo = null;
                string globalId = "", profileSetName = "", description = "", tag = "", elementType = "";
                // The name and material checks come before any entity is created, so an early
                // return records no ids and leaves the output unset.
                if (!DA.GetData(3, ref profileSetName))
                    return;
                DA.GetData(4, ref description);
                if (!DA.GetData(1, ref goo))
                    return;
                List<int> entityList = new List<int>();
                IfcMaterialSelect mo = null;
                // The material input is tried in turn as a layer set, a single layer, a plain
                // material and a material profile. Only goo of one of these four kinds continues;
                // anything else raises an error and returns.
                GH_IFCMaterialLayerSet mls = goo as GH_IFCMaterialLayerSet;
                IfcPlateType item;
                if (mls != null)
                    mo = mls.Value as IfcMaterialLayerSet;
                else
                {
                    GH_IFCMaterialLayer ml = goo as GH_IFCMaterialLayer;
                    if (ml == null)
                    {
                        GH_IFCMaterial m = goo as GH_IFCMaterial;
                        if (m == null)
                        {
                            GH_IFCMaterialProfile mp = goo as GH_IFCMaterialProfile;
                            if (mp == null)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(240963));
                                return;
                            }
                            // A single profile is placed as given into a new profile set that
                            // takes the type's name and description. Its id is recorded.
                            mo = new IfcMaterialProfileSet(profileSetName, mp.Value as IfcMaterialProfile) { Description = description };
                            entityList.Add(mo.StepId);
                        }
                        else
                            mo = m.Value as IfcMaterial;
                    }
                    else
                    {
                        // A single layer becomes a new layer set carrying the type's name and
                        // description. Its id is recorded.
                        mo = new IfcMaterialLayerSet((IfcMaterialLayer)ml.Value, profileSetName) { Description = description };
                        entityList.Add(mo.StepId);
                    }
                }
                // The global id and tag are optional, so they are read only once the required
                // inputs have passed. Each stays an empty string when absent.
                DA.GetData(2, ref globalId);
                DA.GetData(5, ref tag);
                
                // The material resolved above, whichever kind it is, is attached with SetMaterial
                // after construction.
                item = new IfcPlateType(belvaFenPriority.Instance.Database, profileSetName, type) { Guid = getGuid(globalId), Description = description, Tag = tag }; item.SetMaterial(mo);
                // ElementType is assigned only for a non-empty string on input 6.
                if (DA.GetData(6, ref elementType))
                    if (!string.IsNullOrEmpty(elementType))
                        item.ElementType = elementType;
                // The type's id always comes last. For example, entityList is [layer set, type]
                // for a single-layer input, or [type] for a layer set or plain material input.
                entityList.Add(item.StepId);
                var ata = new GH_IFCPlateType(item);
                setData(belvaFenPriority.Instance.Database, entityList);
                DA.SetData(0, ata);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(240908)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vde; } }
    }
}
