/*
 * Builds an IFC roof type from Grasshopper inputs and emits it on the single output, for every
 * release other than IFC2x3. SolveInstance reads the inputs in registration order with a running
 * index and maps the chosen RoofTypeEnum value to IfcRoofTypeEnum by name. It then branches on the
 * Material input: a single material layer is wrapped in a new layer set, while a representation
 * map becomes the type's geometry. The type is created in the shared
 * belvaFenPriority.Instance.Database and its step ids are passed to setData; only after that is
 * ObjectType read and applied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRoofType : ggGuidCompIFC
    {
        public ggCreateIFCRoofType() : base(prireVik.ComponentPrefix + "RoofType", "RoofType", "Create IFC Element Type for Roof", prireVik.ModelSetup, prireVik.SubCategoryPrefix + "30. Roofs") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        /// <summary>
        /// The input order is fixed and must match the reads in SolveInstance: type, Material,
        /// GUID, Name, Description, Tag, ObjectType.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcRoofType t = new ParamIfcRoofType();
            string[] ss = Enum.GetNames(typeof(RoofTypeEnum));
            ggGHBasic.AddNamedValues(t, ss);
            t.PersistentData.Append(new GH_Integer((int)RoofTypeEnum.NOTDEFINED));
            pManager.AddParameter(t, "ContextTypes", "Tag", "Element context (owning MEP context) for which this type is defined", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "Should one be used", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "GUID for Element Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ObjectType", "ObjectType", "ObjectType for style, default 'Shading Device'", GH_ParamAccess.item);
            // GUID, Description, Tag and ObjectType are optional, so a missing Material or Name
            // ends the solve without output.
            pManager[2].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("RoofType", "RoofType", "RoofType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The release check comes before base.SolveInstance, so under IFC2x3 the base step is
            // skipped as well and nothing is output.
            if(belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only Slabs in IFC2x3");
                return;
            }
            base.SolveInstance(DA);

            // index advances on every read, successful or not, so each input stays tied to its
            // slot.
            int index = 0, value = 0;
            IfcRoofTypeEnum select = IfcRoofTypeEnum.NOTDEFINED;
            RoofTypeEnum roof = RoofTypeEnum.NOTDEFINED;
            if (DA.GetData(index++, ref value))
            {
                try
                {
                    // The value is matched by name rather than by number; for example, 13 gives
                    // NOTDEFINED, which is parsed as IfcRoofTypeEnum.NOTDEFINED. If parsing fails,
                    // select is reset to its default value.
                    roof = (RoofTypeEnum)value;
                    Enum.TryParse(roof.ToString(), out select);
                }
                catch (Exception) { }

                IGH_Goo mat = null;
                if (DA.GetData(index++, ref mat))
                {
                    string n = "", name = "", des = "", t = "", elementtype = "";
                    DA.GetData(index++, ref n);
                    if (DA.GetData(index++, ref name))
                    {
                        DA.GetData(index++, ref des);
                        DA.GetData(index++, ref t);
                        IfcRoofType proftype = null;
                        List<int> ids = new List<int>();
                        if (mat is GH_IFCMaterialLayer)
                        {
                            IfcMaterialLayer l = (mat as GH_IFCMaterialLayer).Value as IfcMaterialLayer;
                            // The layer set is named after the layer itself, and its step id is
                            // recorded before the type's id.
                            IfcMaterialLayerSet lset = new IfcMaterialLayerSet(l, l.Name);
                            ids.Add(lset.StepId);
                            // ElementType is still the empty string here, because ObjectType is
                            // read only after the type has been output.
                            proftype = new IfcRoofType(belvaFenPriority.Instance.Database, name, select) { Guid = getGuid(n), Description = des, Tag = t, ElementType = elementtype, MaterialSelect = lset };
                        }
                        else if(mat is GH_IFCRepresentationMap)
                        {
                            IfcRepresentationMap rm = (mat as GH_IFCRepresentationMap).Value as IfcRepresentationMap;
                            // This branch sets no material and adds no extra id.
                            proftype = new IfcRoofType(belvaFenPriority.Instance.Database, name, select) { Guid = getGuid(n), Description = des, Tag = t };
                            proftype.RepresentationMaps.Add(rm);
                        }
                        else
                        {
                            // Any other Material input gives an error and no output.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only Material not supported yet");
                            return;
                        }
                        // ids holds either the layer set id followed by the type id, or only the
                        // type id.
                        ids.Add(proftype.StepId);
                        GH_IFCRoofType pt = new GH_IFCRoofType(proftype);
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, pt);
                        // ObjectType is read last, after setData and SetData have run, and is
                        // written to proftype only when it is non-empty.
                        if (DA.GetData(index++, ref elementtype))
                        {
                            if (!string.IsNullOrEmpty(elementtype))
                                proftype.ElementType = elementtype;
                        }
                    }
                }
            }
        }

        public override Guid ComponentGuid { get { return new Guid("647BDB1C-2418-4553-9AE2-D8661CE3E63E"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdd; } }

        /// <summary>
        /// The numbering differs from the railing and shading enums: NOTDEFINED is 13 and
        /// USERDEFINED is 14, and the input's default is 13.
        /// </summary>
        public enum RoofTypeEnum
        {
            FLAT_ROOF = 0,
            SHED_ROOF = 1,
            GABLE_ROOF = 2,
            HIP_ROOF = 3,
            HIPPED_GABLE_ROOF = 4,
            GAMBREL_ROOF = 5,
            MANSARD_ROOF = 6,
            BARREL_ROOF = 7,
            RAINBOW_ROOF = 8,
            BUTTERFLY_ROOF = 9,
            PAVILION_ROOF = 10,
            DOME_ROOF = 11,
            FREEFORM = 12,
            NOTDEFINED = 13,
            USERDEFINED = 14,
        }
    }
}
