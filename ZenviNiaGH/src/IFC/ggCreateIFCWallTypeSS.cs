/*
 * Builds an IFC wall type from a material layer set or a single material layer, in the same way as
 * ggCreateIFCWallType but with no properties input and with STANDARD as the default predefined
 * type. The integer from a named-value parameter is mapped to IfcWallTypeEnum by name. When a name
 * and a material are present, a lone layer is wrapped into a new set, the StepIds of the created
 * entities are passed to setData, and the wrapped type is output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;
using Rhino.DocObjects;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWallTypeSS : ggGuidCompIFC
    {
        /// <summary>
        /// STANDARD, value 0, is both the input default and the starting value of predefinedType.
        /// </summary>
        public enum WallTypeEnum
        {
            STANDARD,
            ELEMENTEDWALL,
            MOVABLE,
            PARAPET,
            PARTITIONING,
            PLUMBINGWALL,
            POLYGONAL,
            SHEAR,
            SOLIDWALL,
            USERDEFINED,
            NOTDEFINED
            }
        public ggCreateIFCWallTypeSS()
          : base("IFCWallType", "IFCWT", "Create an IFCWallType",
              ggEntityIFC.CATEGORY,  ggEntityIFC.SUBCATEGORY_TYPE)
        {
        }
        public override GH_Exposure Exposure
        {
            // Hidden keeps the component off the ribbon, while its GUID still lets saved
            // definitions load it.
            get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcWallType mt = new ParamIfcWallType();
            ggGHBasic.AddNamedValues(mt, Enum.GetNames(typeof(WallTypeEnum)));
            // A default of 0 selects STANDARD.
            mt.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)WallTypeEnum.STANDARD));
            pManager.AddParameter(mt, "PredefinedType", "T", "Predefined enum type", GH_ParamAccess.item);

            pManager.AddGenericParameter("MaterialSelect", "MS", "IfcMaterialLayerSet - e.g. created by component IFCMATERIALLAYERSET", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Optional Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Optional Object Type - Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "T", "Optional User Defined Type", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCWallType", "IFCWT", "IFCWallType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int ptarg = 0;
            // Starts at STANDARD to match the input default.
            IfcWallTypeEnum predefinedType = IfcWallTypeEnum.STANDARD;
            if (DA.GetData(0, ref ptarg)) {
                try {
                    WallTypeEnum wt = (WallTypeEnum)ptarg;
                    Enum.TryParse<IfcWallTypeEnum>(wt.ToString(), out predefinedType);
                } catch (Exception) { }
                IGH_Goo goo = null;
                string guidStr = "", name = "", description = "", tag = "", elementType = "";
                // Name has an empty default, so this read succeeds unwired; Description does not
                // gate creation.
                if (DA.GetData(2, ref name)) {
                    DA.GetData(3, ref description);
                    if (DA.GetData(1, ref goo)) {
                        IfcMaterialLayerSet ims = null;
                        List<int> identifiers = new List<int>();
                        // A layer set is used directly; a lone layer is wrapped into a new set
                        // carrying the type's name and description, and its StepId is recorded
                        // before the type's.
                        if (goo is GH_IFCMaterialLayerSet) {
                            ims = (IfcMaterialLayerSet)(goo as GH_IFCMaterialLayerSet).Value;
                        } else {
                            GH_IFCMaterialLayer layer = goo as GH_IFCMaterialLayer;
                            if (layer == null) {
                                // Any other material value stops the solve with this error and no
                                // output.
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "MaterialSelect input must be IfcMaterialLayerSet");
                                return;
                            }
                            ims = new IfcMaterialLayerSet((IfcMaterialLayer)layer.Value, name) { Description = description };
                            identifiers.Add(ims.StepId);
                        }
                        DA.GetData(5, ref tag);
                        // No property sets are attached in this variant.
                        IfcWallType it = new IfcWallType(name, ims, predefinedType) { Guid = getGuid(guidStr), Description = description, Tag = tag};
                        if (DA.GetData(6, ref elementType) && !String.IsNullOrEmpty(elementType))
                            it.ElementType = elementType;
                        identifiers.Add(it.StepId);
                        GH_IFCWallType t = new GH_IFCWallType(it);
                        setData(belvaFenPriority.Instance.Database, identifiers);
                        DA.SetData(0, t);
                        }
                    }
                }
            }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.IFCWallType; }
        }
        public override System.Guid ComponentGuid
        {
            // This GUID differs from the other wall type component, which shares this one's name
            // and nickname, so Grasshopper keeps the two apart.
            get { return new System.Guid("{B7FF8F79-67EC-4419-8E8A-DF37094F91E3}"); }
        }
    }
}
