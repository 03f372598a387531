/*
 * Builds a column type from a profile and a material and outputs it for use by column instances.
 * The profile input is resolved in one of three ways. A Revit profile wrapper supplies a uniform
 * profile and an optional taper-end profile. An IFC profile wrapper's profile is copied into the
 * shared database when it belongs to another one. Any other input is read as text, parsed into
 * structural section properties and created in that database. With a material, the profile is
 * wrapped in a material profile set and the type is declared with optional load-bearing, custom
 * property and type-attribute data, with its collected step ids passed to setData; without a
 * material the output is null.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using Grasshopper.Kernel.Types;
using System.Linq;
using ZenviNia.GH.IFC;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.STEP;
using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitColumnType : ggGuidCompIFC
    {
        public ggCreateRevitColumnType() : base("Create IFC ColumnType", "CreateRevitColumnType", "Create Revit ColumnType(Family)", ggRevit.TabComp, RevitToolson.Bit + "Families" + RevitToolson.Bit2 + "RF_Structural-Columns.htm") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Family name to create", GH_ParamAccess.item);
            pManager.AddGenericParameter("Profile", "P", "Profile or Family Name to create empty family", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Reference GH_RvtMaterial", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Des", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("LoadBearing", "L", "LoadBearing (default: true)", GH_ParamAccess.item, true);
            pManager.AddGenericParameter("Parameters", "Par", "Any GH_RvtParameter are added in as properties", GH_ParamAccess.list);
            pManager.AddGenericParameter("TypeAttribute", "TA", "TypeAttributes to append type to", GH_ParamAccess.item);
            // Profile and material are the only inputs not marked optional; description and tag
            // default to empty text and LoadBearing to true.
            Params.Input[0].Optional = Params.Input[3].Optional = Params.Input[4].Optional = Params.Input[5].Optional = Params.Input[6].Optional = Params.Input[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Column Type", "Col", "Column Type", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // Step ids of entities made in this solve, including a profile created from parsed
                // text, are gathered here for setData.
                List<int> entities = new List<int>();

                Grasshopper.Kernel.Types.IGH_Goo ghProf = null;
                if (!DA.GetData(1, ref ghProf))
                    return;

                GH_TypeAttributes ghTA = null; DA.GetData(7, ref ghTA); //Not an error

                IfcProfileDef uniformProfile = null, taperEndProfile = null;
                // A Revit profile wrapper may carry a separate end profile in mEndTaper, which
                // later becomes a second material profile set for a tapered column.
                GH_RvtProfileDef gpd = ghProf as GH_RvtProfileDef;
                if(gpd != null)
                {
                    uniformProfile = gpd.Value as IfcProfileDef;
                    taperEndProfile = gpd.mEndTaper;
                }
                else
                {
                    GH_IFCProfileDef gip = ghProf as GH_IFCProfileDef;
                    if(gip!=null)
                    {
                        uniformProfile = gip.Value as IfcProfileDef;
                        // A profile from another database is duplicated into the writer's
                        // database so that references stay within one model.
                        if (uniformProfile.Database != belvaFenPriority.Instance.Database)
                            uniformProfile = belvaFenPriority.Instance.Database.Factory.Duplicate(uniformProfile) as IfcProfileDef;
                    }
                    else
                    {
                        // For any other input, its text form is parsed into structural section
                        // properties; text that does not parse leaves the profile null and ends in
                        // the null profiledef error.
                        StructBaseProperties bp = ZenviNia.Structure.Props.StructBaseProperties.Parse(ghProf.ToString());
                        if(bp!=null)
                        {
                            // Parsed dimensions are rescaled by the inverse of the database's
                            // ScaleSI before the profile is created; if ScaleSI were 0.001, scale
                            // would receive 1000.
                            bp = bp.scale(1 / belvaFenPriority.Instance.Database.ScaleSI);
                            uniformProfile = bp.Create(belvaFenPriority.Instance.Database, "", 1, entities);
                        }
                    }
                }

                if (uniformProfile == null)
                {
                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "null profiledef");
                    return;
                }
                // The profile's own name is the default type name, and it is replaced only when
                // the optional Name input has data; an empty result stops with an error.
                string strName = uniformProfile.ProfileName, des = "", tag = "";
                DA.GetData(0, ref strName);
                if (string.IsNullOrEmpty(strName))
                {
                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Name required");
                    return;
                }

                DA.GetData(3, ref des);
                DA.GetData(4, ref tag);

                GH_RvtMaterial ghMaterial = null;
                // A type is built only when a material is supplied; when it is missing, the
                // component outputs null without a message.
                if (DA.GetData(2, ref ghMaterial))
                {
                    IfcMaterialProfile mp = new IfcMaterialProfile(strName, ghMaterial.Value as IfcMaterial, uniformProfile) { Description = des };
                    entities.Add(mp.StepId);
                    IfcMaterialProfileSet mps = new IfcMaterialProfileSet(strName, mp);
                    entities.Add(mps.StepId);
                    // A tapered profile gets its own material profile and set, made with the same
                    // material, and this set is attached to the main set as mTaperEnd.
                    if(taperEndProfile!=null)
                    {
                        IfcMaterialProfile mpt = new IfcMaterialProfile(taperEndProfile.ProfileName,ghMaterial.Value as IfcMaterial, taperEndProfile);
                        entities.Add(mpt.StepId);
                        mps.mTaperEnd = new IfcMaterialProfileSet(taperEndProfile.ProfileName, mpt);
                        entities.Add(mps.mTaperEnd.StepId);
                    }
                    IfcColumnType ct = new ZenviNia.Ifc.IfcColumnType(strName, mps, IfcColumnTypeEnum.COLUMN) { Guid = getGuid(""), Description = des, Tag = tag };
                    entities.Add(ct.StepId);
                    // The new type is declared in the database context, and type attributes, when
                    // supplied, are applied to it right after.
                    belvaFenPriority.Instance.Database.Context.AddDeclared(ct);
                    if (ghTA != null)
                        ghTA.Value.applyAttributes(ct);

                    bool loadbearing = true;
                    // A Pset_ColumnCommon set is written only when LoadBearing is explicitly
                    // false, so the default true leaves the type without that set.
                    if (DA.GetData(5, ref loadbearing))
                    {
                        if(!loadbearing)
                            entities.Add(new Pset_ColumnCommon(ct) { LoadBearing = false }.StepId);
                    }
                    List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                    if (DA.GetDataList(6, parameters))
                    {
                        // Null items and values that are not IfcProperty are dropped, and the
                        // remaining properties form a CustomProperties set added to the type's
                        // HasPropertySets.
                        List<IfcProperty> liProp = parameters.Where(a=> a!=null).Select(a=>a.Value).OfType<IfcProperty>().ToList();
                        if(liProp.Count>0)
                        {
                            IfcPropertySet ps = new IfcPropertySet("CustomProperties", liProp, entities);
                            ct.HasPropertySets.Add(ps);
                        }
                    }
                    // setData receives the database and all collected step ids before the type is
                    // output wrapped as a GH_RvtColumnType.
                    setData(belvaFenPriority.Instance.Database, entities);
                    DA.SetData(0, new GH_RvtColumnType(ct));
                }
                else
                    DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in ggCreateRevitColumnType.SolveInstance: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("8EC017C6-2E16-4933-8747-E81128B43EDB");
        protected override Bitmap Icon => Properties.Resources.RevitColumnMat16;
    }
}
