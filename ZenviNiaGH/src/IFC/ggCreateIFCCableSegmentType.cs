/*
 * Turns Grasshopper inputs into an IfcCableSegmentType held in belvaFenPriority.Instance.Database
 * and outputs it wrapped in GH_IFCCableSegmentType. The Type integer is carried by name from the
 * local CableSegmentTypeEnum to IfcCableSegmentTypeEnum. A material and a name must both be
 * supplied, or no type is made. A lone material profile becomes a new profile set named after the
 * type, while a supplied profile set is used directly and passed to the type's constructor. The
 * step ids of the entities created are gathered and handed to setData together with the database.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCableSegmentType : ggGuidCompIFC
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        /// <summary>
        /// Names are matched by text against IfcCableSegmentTypeEnum, so they must be spelled the
        /// same way. The default, NOTDEFINED, sits at position 3.
        /// </summary>
        public enum CableSegmentTypeEnum { CABLESEGMENT, CONDUCTORSEGMENT, USERDEFINED, NOTDEFINED }
        public ggCreateIFCCableSegmentType()
          : base("CreateIFCCableSegmentType", "IFCCSType", "Create IfcCableSegmentType", CategoryIFC.Distribution, "IFC4")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] val = Enum.GetNames(typeof(CableSegmentTypeEnum));
            int iType = pManager.AddIntegerParameter("Type", "Type", "Type of Cable Segment" 
                + ggGHBasic.ListPaths(val), GH_ParamAccess.item, (int)CableSegmentTypeEnum.NOTDEFINED);
            Grasshopper.Kernel.Parameters.Param_Integer pi = pManager[iType] as Grasshopper.Kernel.Parameters.Param_Integer;
            ggGHBasic.AddNamedValues(pi, val);

            pManager.AddGenericParameter("Material", "Material", "Material or MaterialLayerSet to apply to all Ifc objects", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "GUID", "GUID to apply to object.  Leave blank if new guid is desired", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name to apply", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description to apply", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag to apply", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "Type", "ElementType to apply", GH_ParamAccess.item, "");

            // Among the text inputs only Name (index 3) is required, and Type (0) falls back to
            // its NOTDEFINED default.
            pManager[1].Optional = pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcCableSegmentType", "IfcCableSegmentType", "Output Ifc CableSegmentType to be used in CableSegment", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int itype = 0;
            IfcCableSegmentTypeEnum eType = default(IfcCableSegmentTypeEnum);
            CableSegmentTypeEnum type = CableSegmentTypeEnum.NOTDEFINED;
            if (DA.GetData(0, ref itype))
            {
                try
                {
                    // For example, itype 0 gives CABLESEGMENT, and that name is parsed into the
                    // IFC enum. If parsing fails, eType keeps its default value.
                    type = (CableSegmentTypeEnum)itype;
                    Enum.TryParse(type.ToString(), out eType);
                }
                catch (Exception) { }
            }
            IfcMaterialProfileSet mp = null;
            IGH_Goo ghT = null;
            // If there is no material input, this solve produces no output.
            if (DA.GetData(1, ref ghT))
            {
                string guid = "", name = "", description = "", tag = "", type2 = "";
                DA.GetData(2, ref guid);
                // The return here comes before any entity exists, so nothing is added to the
                // database.
                if (!DA.GetData(3, ref name)) return;
                DA.GetData(4, ref description);
                DA.GetData(5, ref tag);
                DA.GetData(6, ref type2);
                List<int> ids = new List<int>();
                if (ghT is GH_IFCMaterialProfile)
                {
                    IfcMaterialProfile mps = (ghT as GH_IFCMaterialProfile).Value as IfcMaterialProfile;
                    // Refuses a profile that already belongs to a set, unless the database release
                    // is IFC2x3.
                    if (mps.ToMaterialProfileSet != null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Material profile already has an assigned materialprofileset, use MaterialProfileSet");
                        return;
                    }
                    // The new set takes the type's name, and its Description reuses the type's
                    // description text.
                    mp = new IfcMaterialProfileSet(name, mps) { Description = description };
                    ids.Add(mp.StepId);
                }
                else
                {
                    GH_IFCMaterialProfileSet ghm = ghT as GH_IFCMaterialProfileSet;
                    if (ghm == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Material Input must be either a Material Profile or Material Profile Set");
                        return;
                    }
                    else
                        mp = ghm.Value as IfcMaterialProfileSet;
                }
                // Here the material set is passed as a constructor argument instead of being
                // assigned after construction.
                IfcCableSegmentType segmentType = new IfcCableSegmentType(belvaFenPriority.Instance.Database, name, mp, eType) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = type2 };
                ids.Add(segmentType.StepId);
                // ids lists the new profile set first, if one was made, followed by the type.
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCCableSegmentType(segmentType));
            }
        }

        /// <summary>
        /// Fixed component identity that Grasshopper stores in saved files, so it must stay
        /// unchanged.
        /// </summary>
        private static readonly Guid mGUID = new Guid("{142ce595-b066-4223-b390-e9d983b9deb2}");
        public override Guid ComponentGuid { get { return mGUID; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfh; } }
    }
}
