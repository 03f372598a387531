/*
 * Creates an IFC stair type from a type selector, a representation map, an optional material and
 * text attributes, then outputs it. Inputs are registered in a fixed order, and SolveInstance
 * reads them by the same indices. The chosen integer is looked up in the local enum and its name
 * parsed into IfcStairTypeEnum. The built IfcStairType gets the map added and is stored with
 * setData, and the output is taken from getData afterwards, so a run that builds nothing
 * republishes what getData yields.
 */
using System;

using System.Drawing;
using Rhino.Geometry;

using ZenviNia.Ifc;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Properties;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCStairType : ggGuidCompIFC
    {
        public ggCreateIFCStairType()
          : base(ao.bla + awn.uzl(229575),
                 awn.uzl(229578),
                 awn.uzl(229586),
                 ao.bkx, ao.blc + awn.uzl(229612)) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcStairType pTY = new ParamIfcStairType();
            string[] names = Enum.GetNames(typeof(StairTypeEnum));
            // The enum's names are attached to the parameter, so choosing one passes SolveInstance
            // the member's zero-based position.
            ggGHBasic.AddNamedValues(pTY, names);
            // NOTDEFINED is the sixteenth member, so the stored default is 15.
            pTY.PersistentData.Append(new GH_Integer((int)StairTypeEnum.NOTDEFINED));
            pManager.AddParameter(pTY, awn.uzl(229542), awn.uzl(229561), awn.uzl(230215), GH_ParamAccess.item);

            pManager.AddGenericParameter(awn.uzl(230228), awn.uzl(230239), awn.uzl(230237), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(230157), awn.uzl(230174), awn.uzl(230157), GH_ParamAccess.item);

            pManager.AddTextParameter(awn.uzl(230172), awn.uzl(230181), awn.uzl(230179), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(230395), awn.uzl(230276), awn.uzl(230395), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(230274), awn.uzl(230287), awn.uzl(230285), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(230289), awn.uzl(229561), awn.uzl(230289), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(286766), awn.uzl(229561), awn.uzl(286763), GH_ParamAccess.item);

            // Type and representation map (0 and 1) are mandatory; index 4 is marked optional but
            // still ends the solve early when absent.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional= true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(286964), awn.uzl(286969), awn.uzl(286964), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (validate())
            {
                int number = 0;
                IfcStairTypeEnum type = default(IfcStairTypeEnum);
                if (DA.GetData(0, ref number))
                {
                    try
                    {
                        // Example: 10 casts to SPIRAL_STAIR, and that name is looked up in
                        // IfcStairTypeEnum; a name with no parsable counterpart leaves type at its
                        // default value.
                        StairTypeEnum gh_type = (StairTypeEnum)number;
                        Enum.TryParse<IfcStairTypeEnum>(gh_type.ToString(), out type);
                    }
                    catch (Exception)
                    { }
                    GH_IFCRepresentationMap ghRep = null;
                    if (DA.GetData(1, ref ghRep))
                    {
                        IfcMaterialSelect material = null;
                        GH_IFCMaterial ghMaterial = null;
                        if (DA.GetData(2, ref ghMaterial))
                            material = ghMaterial.Value as IfcMaterialSelect;
                        string guid = "", description = "", tag = "", namedType = "";
                        string eleType = "";
                        DA.GetData(3, ref guid);
                        // An empty name stops the method before SetData, leaving the output unset
                        // for this solve.
                        if (!DA.GetData(4, ref namedType))
                            return;
                        DA.GetData(5, ref description);
                        DA.GetData(6, ref tag);
                        IfcRepresentationMap map = ghRep.Value as IfcRepresentationMap;
                        // getGuid receives input 3's text, which defaults to an empty string when
                        // nothing is connected.
                        IfcStairType type2 = new IfcStairType(belvaFenPriority.Instance.Database, namedType, type) { Guid = getGuid(guid), Description = description, Tag = tag, MaterialSelect = material };
                        // Only a non-empty string replaces ElementType; otherwise the value from
                        // construction remains.
                        if (DA.GetData(7, ref eleType) && !string.IsNullOrEmpty(eleType))
                            type2.ElementType = eleType;
                        // The as cast may give null, and that null is still added to
                        // RepresentationMaps.
                        type2.RepresentationMaps.Add(map);
                        setData(type2);
                    }
                }
            }
            // Also reached when validate fails or inputs 0 or 1 are missing, in which case getData
            // supplies an earlier or empty result, and the as cast gives null for anything that is
            // not an IfcTypeProduct.
            DA.SetData(0, new GH_IFCTypeProduct(getData as IfcTypeProduct));
        }

        /// <summary>
        /// Saved definitions locate this component by its Guid, so changing it breaks them.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(286894)); } }

        protected override System.Drawing.Bitmap Icon { get { return Resources.vdf; } }

        /// <summary>
        /// The position of each member is the integer stored by input 0, so inserting or reordering
        /// members changes saved selections; names have to match IfcStairTypeEnum members for the
        /// mapping to work.
        /// </summary>
        public enum StairTypeEnum
        {
            STRAIGHT_RUN_STAIR,
            TWO_STRAIGHT_RUN_STAIR,
            QUARTER_WINDING_STAIR,
            QUARTER_TURN_STAIR,
            HALF_WINDING_STAIR,
            HALF_TURN_STAIR,
            TWO_QUARTER_WINDING_STAIR,
            TWO_QUARTER_TURN_STAIR,
            THREE_QUARTER_WINDING_STAIR,
            THREE_QUARTER_TURN_STAIR,
            SPIRAL_STAIR,
            DOUBLE_RETURN_STAIR,
            CURVED_RUN_STAIR,
            TWO_CURVED_RUN_STAIR,
            USERDEFINED,
            NOTDEFINED
        }
    }
}
