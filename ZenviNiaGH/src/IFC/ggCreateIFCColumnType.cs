/*
 * Builds an IFC column type from a type choice, a material profile or profile set, and naming
 * inputs. It works like the beam type component, but it requires a name and has no representation
 * map path. A single profile is wrapped in a new one-profile set named after the Name input, while
 * a profile set is used directly. Step ids of created entities go to setData with the shared
 * database after the wrapped column type is set on the output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCColumnType : ggGuidCompIFC
    {
        public ggCreateIFCColumnType() : base(ggGHBasic.BUILD_TAB, "Column Type", "ColumnType", "IFC " + belvaFenPriority.GH_ASSEMBLY_SEVEN + ": BaseIFC", "Structural Column Type") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcColumnType param = new ParamIfcColumnType();
            ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(ColumnTypeEnum)));
            // The persistent value 0 selects COLUMN when the Type input has no connection.
            param.PersistentData.Append(new GH_Integer(0));

            int index = pManager.AddParameter(param, "Type", "T", "Type of Column", GH_ParamAccess.item);

            pManager.AddGenericParameter("IfcMaterialProfile", "IMP", "IfcMaterialProfile", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "G", "Guid", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");

            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Element Type", "E", "Element Type", GH_ParamAccess.item);
            // Name at index 3 is left out of the optional inputs, and SolveInstance also stops
            // when it has no value.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcColumnType", "CT", "IfcColumnType", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IfcColumnTypeEnum pst = IfcColumnTypeEnum.COLUMN;
            ColumnTypeEnum pset = ColumnTypeEnum.COLUMN;
            int index = 0;
            int typeIndex = 0;
            if (!DA.GetData(index++, ref typeIndex)) return;
            try
            {
                pset = (ColumnTypeEnum)typeIndex;
                // The ColumnTypeEnum member's name is parsed into IfcColumnTypeEnum, so index 1
                // gives USERDEFINED. On a failed parse, pst takes that enum's default value.
                Enum.TryParse<IfcColumnTypeEnum>(pset.ToString(), out pst);
            }
            catch (Exception) { }

            IfcMaterialProfileSet mset = null;
            IGH_Goo goo = null;
            if (!DA.GetData(index++, ref goo)) return;
            string guid = "", name = "", desc = "", tag = "", type = "";
            DA.GetData(index++, ref guid);
            // Without a name the solve ends before any entity is created, so the output stays
            // empty.
            if (!DA.GetData(index++, ref name)) return;
            DA.GetData(index++, ref desc);
            DA.GetData(index++, ref tag);
            List<int> ids = new List<int>();
            if (goo is GH_IFCMaterialProfile)
            {
                IfcMaterialProfile mp = (goo as GH_IFCMaterialProfile).Value as IfcMaterialProfile;
                // A profile already held by a set is copied with its name, material, profile,
                // priority and category, so the new set owns its own profile. IFC2x3 models are
                // the exception.
                if (mp.ToMaterialProfileSet != null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3)
                {
                    mp = new IfcMaterialProfile(mp.mName, mp.Material, mp.Profile) { Priority = mp.mPriority, Category = mp.mCategory };
                    ids.Add(mp.StepId);
                }
                mset = new IfcMaterialProfileSet(name, mp) { Description = desc };
                ids.Add(mset.StepId);
            }
            else
            {
                GH_IFCMaterialProfileSet mpset = goo as GH_IFCMaterialProfileSet;
                if (mpset == null)
                {
                    // Only a material profile or a profile set is accepted here. Anything else
                    // ends the solve with an error.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unrecognised profile");
                    return;
                }
                else
                    mset = mpset.Value as IfcMaterialProfileSet;
            }
            IfcColumnType type2 = new IfcColumnType(name, mset, pst) { Guid = getGuid(guid), Description = desc, Tag = tag };
            // index is 6, the Element Type input, and an empty string leaves ElementType unset.
            if (DA.GetData(index++, ref type) && !string.IsNullOrEmpty(type))
                type2.ElementType = type;
            ids.Add(type2.StepId);
            DA.SetData(0, new GH_IFCColumnType(type2));

            setData(belvaFenPriority.Instance.Database, ids);
        }
        public override System.Guid ComponentGuid { get { return new Guid("097f3be5-e893-4a24-bbf7-32d9b8973c20"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._29; } }
        /// <summary>
        /// Member order fixes the Type integers: COLUMN is 0, USERDEFINED is 1 and NOTDEFINED is 2.
        /// </summary>
        public enum ColumnTypeEnum { COLUMN, USERDEFINED, NOTDEFINED }
    }
}
