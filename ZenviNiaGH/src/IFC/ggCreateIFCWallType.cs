/*
 * Builds an IFC wall type from a material layer set or a single material layer, with optional
 * property sets. SolveInstance maps the integer predefined type to IfcWallTypeEnum by name. When a
 * name and a material are present, it uses a layer set as given or wraps a lone layer into a new
 * set named after the type. The StepIds of the entities created in the solve are gathered and
 * handed to setData with the shared database, and the wrapped type is output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

using Rhino.DocObjects;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWallType : ggGuidCompIFC
    {
        /// <summary>
        /// NOTDEFINED, value 10, is the default of input 0; the names are parsed into
        /// IfcWallTypeEnum, so their spellings must match.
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
        public ggCreateIFCWallType()
          : base("IFCWallType", "IFCWT", "Create an IFCWallType",
              ggEntityIFC.CATEGORY,  ggEntityIFC.SUBCATEGORY_TYPE)
        {
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] nt = Enum.GetNames(typeof(WallTypeEnum));
            // A plain integer input defaulting to 10 (NOTDEFINED); its description lists the
            // member names through ListPaths, and AddNamedValues below labels the same values.
            int index = pManager.AddIntegerParameter("PredefinedType", "T", "Predefined enum type - " + ggGHBasic.ListPaths(nt), GH_ParamAccess.item, (int)WallTypeEnum.NOTDEFINED);
            Grasshopper.Kernel.Parameters.Param_Integer param = pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer;
            ggGHBasic.AddNamedValues(param, nt);
            pManager.AddGenericParameter("MaterialSelect", "MS", "IfcMaterialLayerSet - e.g. created by component IFCMATERIALLAYERSET", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Optional Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Optional Object Type - Name of Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "T", "Optional User Defined Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Properties", "P", "Optional Properties", GH_ParamAccess.list);
            pManager[2].Optional = true;
            // Name (2), Type (4), Tag (5), Element Type (6) and Properties (7) are optional; the
            // material (1) is needed for any output.
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCWallType", "IFCWT", "IFCWallType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int ptarg = 0;
            IfcWallTypeEnum predefinedType = IfcWallTypeEnum.NOTDEFINED;
            if (DA.GetData(0, ref ptarg)) {
                try {
                    // Example: 7 casts to SHEAR, and "SHEAR" is parsed into the library enum.
                    WallTypeEnum wt = (WallTypeEnum)ptarg;
                    Enum.TryParse<IfcWallTypeEnum>(wt.ToString(), out predefinedType);
                } catch (Exception) { }

                IGH_Goo goo = null;
                string guidStr = "", name = ""; string description = "", tag = "";
                string elementType = "";
                // Name has an empty default, so this read succeeds even when nothing is wired;
                // Description is read but does not gate creation.
                if (DA.GetData(2, ref name))
                {
                    DA.GetData(3, ref description);
                    if (DA.GetData(1, ref goo)) {
                        IfcMaterialLayerSet ims = null;
                        List<int> identifiers = new List<int>();
                        // A layer set is used directly; a single layer is wrapped into a new set
                        // that takes the type's name and description, and that set's StepId is
                        // recorded first.
                        if (goo is GH_IFCMaterialLayerSet) {
                            ims = (IfcMaterialLayerSet)(goo as GH_IFCMaterialLayerSet).Value;
                        }
                        else {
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
                        List<GH_IFCPropertySet> properties = new List<GH_IFCPropertySet>();
                        // The input is optional, so an empty list is accepted and adds no property
                        // sets.
                        DA.GetDataList(7, properties);
                        // Input 5 (Tag) supplies the tag.
                        IfcWallType it = new IfcWallType(name, ims, predefinedType) { Guid = getGuid(guidStr), Description = description, Tag = tag };
                        if (DA.GetData(6, ref elementType) && !String.IsNullOrEmpty(elementType))
                            it.ElementType = elementType;
                        identifiers.Add(it.StepId);
                        if (properties.Count > 0)
                            properties.ForEach(p => it.HasPropertySets.Add(p.Value as IfcPropertySetDefinition));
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
            // Grasshopper identifies the component in saved definitions by this GUID, so it must
            // stay fixed.
            get { return new System.Guid("{4BD8AF3D-17B3-4AC6-894E-B7071169535C}"); }
        }
    }
}
