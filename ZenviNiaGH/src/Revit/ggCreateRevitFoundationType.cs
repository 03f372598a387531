/*
 * Builds a footing type from a profile and a material and outputs it wrapped as a Revit footing
 * type. The profile comes from a profile wrapper, which can also carry a tapered end profile.
 * Failing that, the input's text is parsed into structural section properties scaled to the model.
 * The material profile, its profile set, an optional taper set and the footing type are created in
 * that order, and each step id goes into one list. The footing type is declared in the database
 * context, and the list is passed to setData at the end. A missing or unusable profile, a missing
 * name or a missing material leaves the output empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitFoundationType : ggGuidCompIFC
    {
        public ggCreateRevitFoundationType() : base(ggGH.GROUPRHINO + GH_IFCStructure.GROUPSTRUREDIT, "Create Foundation Type", "TYPE FOUNDATION", GH_RvtElementType.Footing_Spot.GetDescription(), "Create Foundation Type with mandatory profile, optional material, tapered end, name, description, isExternal") { }
        /// <summary>
        /// Secondary exposure places the component in the second section of its toolbar panel.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Profile", "P", "Profile (in Revit the Profile is defined by Width and Depth)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("External", "E", "External", GH_ParamAccess.item, true);
            pManager.AddGenericParameter("Properties", "P", "Properties", GH_ParamAccess.list);
            pManager.AddGenericParameter("Host?", "?", "Host²", GH_ParamAccess.item);

            // Name is optional because it falls back to the profile's own name; Profile and
            // Material at indices 1 and 2 stay required.
            pManager[0].Optional = true;
            // Indices 3 to 7 are Description, Tag, External, Properties and Host.
            for (int i=3; i < 8; i++)
                pManager[i].Optional = true; 
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Footing Type", "T", "Footing Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // ids gathers the step ids of the entities created in this solve and is passed
                // once to setData; a parsed profile's Create call also receives it.
                List<int> ids = new List<int>();
                IGH_Goo objProfile = null;
                if (DA.GetData(1, ref objProfile))
                {
                    GH_TypeAttributes attr = null;
                    DA.GetData(7, ref attr);

                    IfcProfileDef profile = null;
                    // profileEnd stays null unless a profile wrapper carries a taper end.
                    IfcProfileDef profileEnd = null;
                    GH_RvtProfileDef prof = objProfile as GH_RvtProfileDef;
                    if (prof != null)
                    {
                        profile = prof.Value as IfcProfileDef;
                        profileEnd = prof.mEndTaper;
                    }
                    else
                    {
                        // Any other input is parsed from its ToString text; if Parse returns null,
                        // profile stays null and the Invalid Profile error follows.
                        ZenviNia.Structure.Props.StructBaseProperties sProps = ZenviNia.Structure.Props.StructBaseProperties.Parse(objProfile.ToString());
                        if (sProps != null)
                        {
                            // Parsed values are scaled by the inverse of ScaleSI before creation;
                            // with a ScaleSI of 0.001, scale receives 1000.
                            sProps = sProps.scale(1 / belvaFenPriority.Instance.Database.ScaleSI);
                            // Create is given the database, an empty name and the shared ids list.
                            profile = sProps.Create(belvaFenPriority.Instance.Database, "", 1, ids);
                        }
                    }
                    if (profile != null)
                    {
                        // The profile name seeds name because GetData leaves the variable
                        // unchanged when Name is unconnected.
                        string name = profile.ProfileName;
                        string description = "";
                        string tag = "";
                        DA.GetData(0, ref name);
                        // Either a connected but empty Name, or no Name together with an unnamed
                        // profile, ends with an error and no output.
                        if (string.IsNullOrEmpty(name))
                        {
                            DA.SetData(0, null);
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Weighted Profile must specify a name");
                            return;
                        }
                        DA.GetData(3, ref description);
                        DA.GetData(4, ref tag);
                        GH_RvtMaterial mat = null;
                        // Without a material no footing type is made, and control falls to the
                        // final empty output with no message.
                        if (DA.GetData(2, ref mat))
                        {
                            // Description is set on the main material profile only; the taper-end
                            // material profile gets none.
                            IfcMaterialProfile matProf = new IfcMaterialProfile(name, mat.Value as IfcMaterial, profile) { Description = description };
                            ids.Add(matProf.StepId);
                            IfcMaterialProfileSet profSet = new IfcMaterialProfileSet(name, matProf);
                            ids.Add(profSet.StepId);
                            // A taper end gets its own material profile and set with the same
                            // material, named after the end profile and linked through mTaperEnd
                            // of the main set.
                            if(profileEnd != null)
                            {
                                IfcMaterialProfile matProfEnd = new IfcMaterialProfile(profileEnd.ProfileName, mat.Value as IfcMaterial, profileEnd);
                                ids.Add(matProfEnd.StepId);
                                profSet.mTaperEnd = new IfcMaterialProfileSet(profileEnd.ProfileName, matProfEnd);
                                ids.Add(profSet.mTaperEnd.StepId);
                            }
                            // The type's predefined type is NOTDEFINED, Description and Tag come
                            // from the inputs, and the Guid comes from getGuid called with an
                            // empty string.
                            IfcFootingType ft = new IfcFootingType(name, profSet, IfcFootingTypeEnum.NOTDEFINED){ Guid = getGuid(""), Description = description, Tag = tag };
                            ids.Add(ft.StepId);
                            // The type is declared in the database context before attributes and
                            // properties are added to it.
                            belvaFenPriority.Instance.Database.Context.AddDeclared(ft);
                            if (attr != null)
                                attr.Value.applyAttributes(ft);
                            List<GH_RvtParameter> properties = new List<GH_RvtParameter>();
                            if (DA.GetDataList(6, properties))
                            {
                                List<IfcProperty> lstProps = properties.Where(a => (a != null)).Select(a => a.Value as IfcProperty).OfType<IfcProperty>().ToList();
                                if (lstProps.Count > 0)
                                {
                                    // The set is named ELEMENT_ATTRIBUTES and goes straight into
                                    // the type's HasPropertySets, not through
                                    // RelateObjectDefinition as in the column components.
                                    IfcPropertySet p = new IfcPropertySet(IFC.prireVik.MODEL.ELEMENT_ATTRIBUTES, lstProps, ids);
                                    ft.HasPropertySets.Add(p);
                                }
                            }
                            // setData receives every id gathered above, including those of the
                            // property set.
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, new GH_RvtFootingType(ft));
                            return;
                        }
                    }
                    else
                    {
                        DA.SetData(0, null);
                        // Reached when neither the wrapper path nor parsing produced a profile.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Profile input");
                        return;
                    }
                }
                // Reached when Profile is not supplied or Material is missing.
                DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                // Any exception clears the output and reports the message with its stack trace as
                // an error.
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// This Guid identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("3b4e05be-4161-4d52-92b6-b24861f8289f"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vge;
    }
}
