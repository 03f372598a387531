/*
 * Builds an IFC railing type from Grasshopper inputs and emits it on the single output.
 * SolveInstance reads the inputs in registration order through a running index and maps the chosen
 * RailingTypeEnum value to IfcRailingTypeEnum by name. It then branches on the kind of Material
 * input: a profile is wrapped in a new profile set, a profile set is used as it is, and a
 * representation map gives a type with no material. Each type is created in the shared
 * belvaFenPriority.Instance.Database, and the step ids of the new objects are handed to the base
 * class setData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRailingType : ggGuidCompIFC
    {
        public ggCreateIFCRailingType() : base(prireVik.ComponentPrefix + "RailingType", "RailingType", "Create IFC Element Type for Railing", prireVik.ModelSetup, prireVik.SubCategoryPrefix + "33. Railing") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        /// <summary>
        /// The input order is fixed and must match the reads in SolveInstance: type, Material,
        /// GUID, Name, Description, Tag, ObjectType.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcRailingType t = new ParamIfcRailingType();
            // Enum.GetNames returns the names in value order, so the named values line up with the
            // integers 0 to 4 of RailingTypeEnum.
            string[] ss = Enum.GetNames(typeof(RailingTypeEnum));
            ggGHBasic.AddNamedValues(t, ss);
            // The default is NOTDEFINED, stored as its integer 4.
            t.PersistentData.Append(new GH_Integer((int)RailingTypeEnum.NOTDEFINED));
            pManager.AddParameter(t, "ContextTypes", "Tag", "Element context (owning MEP context) for which this type is defined", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "GUID for Element Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ObjectType", "ObjectType", "ObjectType for style, default 'Shading Device'", GH_ParamAccess.item);
            // GUID, Description, Tag and ObjectType may be left empty, while Material and Name
            // stay required; SolveInstance produces nothing when either of them is missing.
            pManager[2].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("RailingType", "RailingType", "RailingType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            // index is incremented on every read, whether or not the read succeeds, so each input
            // is always taken from its own slot.
            int index = 0, value = 0;
            IfcRailingTypeEnum e = default(IfcRailingTypeEnum);
            RailingTypeEnum select = RailingTypeEnum.NOTDEFINED;
            if (DA.GetData(index++, ref value))
            {
                try
                {
                    // The integer is cast to the local enum and then parsed into
                    // IfcRailingTypeEnum by name, so the two enums need not share numbering. For
                    // example, 2 gives BALUSTRADE, which is then looked up by that text. If
                    // parsing fails, e is left at its default value.
                    select = (RailingTypeEnum)value;
                    Enum.TryParse(select.ToString(), out e);
                }
                catch (Exception) { }

                IfcMaterialProfileSet materialprofile = null;
                IGH_Goo mat = null;
                if (DA.GetData(index++, ref mat))
                {
                    string n = "", name = "", des = "", t = "", elementtype = "";
                    DA.GetData(index++, ref n);
                    if (DA.GetData(index++, ref name))
                    {
                        DA.GetData(index++, ref des);
                        DA.GetData(index++, ref t);
                        List<int> ids = new List<int>();
                        if (mat is GH_IFCMaterialProfile)
                        {
                            IfcMaterialProfile mp = (mat as GH_IFCMaterialProfile).Value as IfcMaterialProfile;
                            // A profile that already belongs to a set is copied first, keeping its
                            // name, material, profile, priority and category, and the copy goes
                            // into the new set; under IFC2x3 the original profile is reused.
                            if (mp.ToMaterialProfileSet != null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3)
                                mp = new IfcMaterialProfile(mp.mName, mp.Material, mp.Profile) { Priority = mp.mPriority, Category = mp.mCategory };
                            // The new set takes the type's Name and Description, and its step id
                            // is recorded ahead of the type's.
                            materialprofile = new IfcMaterialProfileSet(name, mp) { Description = des };
                            ids.Add(materialprofile.StepId);
                        }
                        else if (mat is GH_IFCMaterialProfileSet)
                            materialprofile = (mat as GH_IFCMaterialProfileSet).Value as IfcMaterialProfileSet;
                        else if (mat is GH_IFCRepresentationMap)
                        {
                            // A representation map gives a type with geometry but no material.
                            // This path outputs the type, records its id and returns early, so
                            // ObjectType is never read here.
                            IfcRailingType tt = new IfcRailingType(belvaFenPriority.Instance.Database, name, e) { Guid = getGuid(n), Description = des, Tag = t };
                            tt.RepresentationMaps.Add((mat as GH_IFCRepresentationMap).Value as IfcRepresentationMap);
                            DA.SetData(0, new GH_IFCRailingType(tt));
                            ids.Add(tt.StepId);
                            setData(belvaFenPriority.Instance.Database, ids);
                            return;
                        }
                        else
                        {
                            // Any other kind of Material input gives an error and no output.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only Material, MaterialProfile or MaterialProfileSet supported as input via Material (MaterialList not supported)");
                            return;
                        }
                        // This point is reached from the profile and the profile-set branches.
                        // When a profile set is supplied directly, only the type's id ends up in
                        // ids.
                        IfcRailingType type = new IfcRailingType(belvaFenPriority.Instance.Database, name, e) { Guid = getGuid(n), Description = des, Tag = t }; type.SetMaterial(materialprofile);
                        // ObjectType is applied only when it is supplied and non-empty.
                        if (DA.GetData(index++, ref elementtype) && !string.IsNullOrEmpty(elementtype))
                            type.ElementType = elementtype;
                        DA.SetData(0, new GH_IFCRailingType(type));

                        ids.Add(type.StepId);
                        setData(belvaFenPriority.Instance.Database, ids);
                    }
                }
            }
        }

        public override Guid ComponentGuid { get { return new Guid("EC8AA4DE-2DDA-44BD-BF8C-6D0DBF8DBA16"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vfh; } }

        /// <summary>
        /// Its names are offered as named values on the first input and are matched to
        /// IfcRailingTypeEnum by text, not by number.
        /// </summary>
        public enum RailingTypeEnum
        {
            HANDRAIL = 0,
            GUARDRAIL = 1,
            BALUSTRADE = 2,
            USERDEFINED = 3,
            NOTDEFINED = 4,
        }
    }
}
