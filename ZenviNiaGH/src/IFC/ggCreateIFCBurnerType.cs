/*
 * Builds an IFC burner type from a representation map, a type name and optional GUID, description,
 * tag and element-type text, and outputs it wrapped as a Grasshopper type product. SolveInstance
 * first runs the base class, then reads the required map and name. It picks the entity class by
 * the release of the shared database: IfcGasTerminalType for IFC2x3, IfcBurnerType otherwise. The
 * new entity's step id is collected and handed with that database to setData before the wrapper is
 * written to the single output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH = Grasshopper;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBurnerType : ggGuidCompIFC
    {
        public ggCreateIFCBurnerType()
          : base("TypeBurner", "Type Burner", "Create IFC Element Type", "ZenviNia", "IFC - under Construction")
        { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Representation Map", "RM", "Representation Map", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Type Name", "TN", "Type Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "ET", "Element Type", GH_ParamAccess.item, "");

            // Only the representation map (0) and type name (2) are required; if either is
            // missing, SolveInstance writes no output.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "Created Burner Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationMap repMap = null;
            if (DA.GetData(0, ref repMap))
            {
                IfcMaterial material = null;
                string guid = "";
                string name = "";
                string desc = "", tag = "", eType = "";
                DA.GetData(1, ref guid);
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(3, ref desc);
                    DA.GetData(4, ref tag);
                    DA.GetData(5, ref eType);
                    List<int> ids = new List<int>();
                    IfcTypeProduct tp = null;
                    // The same inputs yield a different IFC class depending on the shared
                    // database's release, so switching the database to IFC2x3 changes what this
                    // component emits.
                    if (belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3)
                    {
                        // The default predefined type is NOTDEFINED when no element-type text is
                        // given and USERDEFINED otherwise.
                        IfcGasTerminalTypeEnum gtte = string.IsNullOrEmpty(eType) ? IfcGasTerminalTypeEnum.NOTDEFINED : IfcGasTerminalTypeEnum.USERDEFINED;
                        // If the text is an exact member name such as "USERDEFINED", that member
                        // is used and the text is cleared so it is not also stored as ElementType.
                        // A non-matching text such as "Custom" throws inside Enum.Parse, is
                        // caught, and stays USERDEFINED with ElementType "Custom". Empty text also
                        // throws and stays NOTDEFINED.
                        try { gtte = (IfcGasTerminalTypeEnum)Enum.Parse(typeof(IfcGasTerminalTypeEnum), eType); eType = ""; } catch (Exception) { }
                        tp = new IfcGasTerminalType(belvaFenPriority.Instance.Database, name, gtte) { Guid = getGuid(guid), Description = desc, Tag = tag, ElementType = eType };
                        tp.SetMaterial(material);
                        tp.RepresentationMaps.Add((IfcRepresentationMap)repMap.Value);
                    }
                    else
                    {
                        // Outside IFC2x3 the element-type text is never parsed: it only decides
                        // between NOTDEFINED and USERDEFINED and is always kept as ElementType.
                        tp = new IfcBurnerType(belvaFenPriority.Instance.Database, name, (string.IsNullOrEmpty(eType) ? IfcBurnerTypeEnum.NOTDEFINED : IfcBurnerTypeEnum.USERDEFINED)) { Guid = getGuid(guid), Description = desc, Tag = tag, ElementType = eType };
                        tp.SetMaterial(material);
                        tp.RepresentationMaps.Add((IfcRepresentationMap)repMap.Value);
                    }
                    // The id list holds just this entity's step id, and setData receives it
                    // together with the database.
                    ids.Add(tp.StepId);
                    GH_IFCTypeProduct gh1 = new GH_IFCTypeProduct(tp);
                    setData(belvaFenPriority.Instance.Database, ids);

                    DA.SetData(0, gh1);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("afef2ddf-c57d-40ed-8b98-3c39cddc6b26");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfw;
    }
}
