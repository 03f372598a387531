/*
 * Builds an IFC stair flight type object from Grasshopper inputs and sends it to the single
 * output. RegisterInputParams declares a named-integer type selector, a representation map, a
 * material and five text fields. SolveInstance reads them back by position, turns the selected
 * integer into the IFC enum by member name, builds the IfcStairFlightType with the map attached
 * and hands it to setData. The output is then filled from getData, so the order of inputs at
 * registration must match the indices read in SolveInstance.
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
    public class ggCreateIFCStairFlightType : ggGuidCompIFC
    {
        public ggCreateIFCStairFlightType()
          : base(ao.bla + awn.uzl(233252),
                 awn.uzl(232964),
                 awn.uzl(232973),
                 ao.bkx, ao.blc + awn.uzl(233006)) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcStairFlightType pTY = new ParamIfcStairFlightType();
            // Each name of the local enum becomes a named value on the parameter, so a picked name
            // reaches SolveInstance as that member's zero-based position.
            string[] names = Enum.GetNames(typeof(StairFlightTypeEnum));
            ggGHBasic.AddNamedValues(pTY, names);
            // The default is NOTDEFINED, the seventh member, so integer 6 is used when nothing is
            // connected.
            pTY.PersistentData.Append(new GH_Integer((int)StairFlightTypeEnum.NOTDEFINED));
            pManager.AddParameter(pTY, awn.uzl(233185), awn.uzl(233098), awn.uzl(233096), GH_ParamAccess.item);

            pManager.AddGenericParameter(awn.uzl(233123), awn.uzl(233130), awn.uzl(233128), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(231747), awn.uzl(231807), awn.uzl(231747), GH_ParamAccess.item);

            pManager.AddTextParameter(awn.uzl(229869), awn.uzl(229874), awn.uzl(229872), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(229448), awn.uzl(229461), awn.uzl(229448), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(229459), awn.uzl(229468), awn.uzl(229466), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(229486), awn.uzl(233098), awn.uzl(229486), GH_ParamAccess.item, "");
            pManager.AddTextParameter(awn.uzl(229482), awn.uzl(229495), awn.uzl(229493), GH_ParamAccess.item);

            // Only indices 0 and 1 stay required, yet index 4 is still needed for a result because
            // SolveInstance returns when it is empty.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional= pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(229379), awn.uzl(229406), awn.uzl(229379), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (validate())
            {
                int number = 0;
                IfcStairFlightTypeEnum type = default(IfcStairFlightTypeEnum);
                if (DA.GetData(0, ref number))
                {
                    try
                    {
                        // Mapping goes by name, not value: 2 casts to SPIRAL, and the text
                        // "SPIRAL" is parsed into IfcStairFlightTypeEnum; if no member of that
                        // name parses, TryParse leaves type at its default.
                        StairFlightTypeEnum gh_type = (StairFlightTypeEnum)number;
                        Enum.TryParse<IfcStairFlightTypeEnum>(gh_type.ToString(), out type);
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
                        // Returning here skips the final SetData, so the output gets nothing on
                        // this run.
                        if (!DA.GetData(4, ref namedType))
                            return;
                        DA.GetData(5, ref description);
                        DA.GetData(6, ref tag);
                        IfcRepresentationMap map = ghRep.Value as IfcRepresentationMap;
                        IfcStairFlightType type2 = new IfcStairFlightType(belvaFenPriority.Instance.Database, namedType, type) { Guid = getGuid(guid), Description = description, Tag = tag, MaterialSelect = material };
                        // ElementType is only overwritten by a non-empty string, so an empty input
                        // keeps whatever the constructor set.
                        if (DA.GetData(7, ref eleType) && !string.IsNullOrEmpty(eleType))
                            type2.ElementType = eleType;
                        // map comes from an as cast and is added even when it is null.
                        type2.RepresentationMaps.Add(map);
                        setData(type2);
                    }
                }
            }
            // Runs whether or not a new object was built; when validate fails or input 0 or 1 is
            // missing, it publishes whatever getData returns, and the as cast gives null if that
            // is not an IfcTypeProduct.
            DA.SetData(0, new GH_IFCTypeProduct(getData as IfcTypeProduct));
        }

        /// <summary>
        /// Grasshopper matches saved components by this Guid, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(229404)); } }

        protected override System.Drawing.Bitmap Icon { get { return Resources.vdf; } }

        /// <summary>
        /// Member order fixes the integers carried by input 0 and kept in its persistent data, so
        /// reordering changes what saved values mean; the names must match IfcStairFlightTypeEnum
        /// members for the parse to succeed.
        /// </summary>
        public enum StairFlightTypeEnum
        {
          STRAIGHT,
          WINDER,
          SPIRAL,
          CURVED,
          FREEFORM,
          USERDEFINED,
          NOTDEFINED
        }
    }
}
