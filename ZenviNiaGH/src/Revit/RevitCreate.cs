/*
 * Builds IFC geometry and type entities in the database of belvaFenPriority.Instance for
 * Grasshopper. The two cut components subtract cutter solids from a base operand by chaining
 * IfcBooleanResult DIFFERENCE nodes, then wrap the final node in an IfcCsgSolid. The newer cut
 * component can also subtract half-spaces built from planes. The framing type component resolves a
 * profile from several input kinds, pairs it with a material in a material profile set, and wraps
 * that in an IfcMemberType with optional attributes and properties. Each component collects the
 * StepIds of the entities it creates and passes them to setData before setting its output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino.Geometry;
using ZenviNia.GH;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using ZenviNia.Structure.Props;
using static ZenviNia.GH.ggHMGlobal;


namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Cut component with three inputs: the base operand, an optional list of cutters and an
    /// optional list of planes. Its output is a CSG solid holding base minus every valid cutter,
    /// then minus the half-space of each plane.
    /// </summary>
    public class ggCreateRevitCut : ggGHComp
    {
        public ggCreateRevitCut() : base(CategoryDETAIL + StringTable.Get(1899), StringTable.Get(1911), StringTable.Get(1918), CategoryRvt, SubCategoryRvt) { }
        public override System.Guid ComponentGuid { get { return new Guid(StringTable.Get(1544)); } }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.RevitCut; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {     
            pManager.AddGeometryParameter(StringTable.Get(1815), StringTable.Get(1809), StringTable.Get(1823), GH_ParamAccess.item);
            pManager.AddGeometryParameter(StringTable.Get(1827), StringTable.Get(1836), StringTable.Get(1834), GH_ParamAccess.list);
            pManager.AddPlaneParameter(StringTable.Get(1999), StringTable.Get(2005), StringTable.Get(2003), GH_ParamAccess.list);
            // The cutter and plane inputs are each optional, but SolveInstance rejects the case
            // where both are empty, so at least one of them must carry data.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(StringTable.Get(2024), StringTable.Get(2033), StringTable.Get(2024), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem geo = null;
            // Without a base item the component leaves its output unset and reports nothing.
            if (DA.GetData(0, ref geo))
            {
                List<GH_IFCRepresentationItem> cutters = new List<GH_IFCRepresentationItem>();
                DA.GetDataList(1, cutters);
                List<Plane> planes = new List<Plane>();
                bool useplanes = DA.GetDataList(2, planes);
                // Both lists empty, e.g. zero cutters and zero planes, is an error and returns
                // before any entity is created.
                if (planes.Count + cutters.Count == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(2047));
                    return;
                }
                // The base must be an IfcBooleanOperand; any other representation item only
                // reports an error and produces no output.
                IfcBooleanOperand result = geo.Value as IfcBooleanOperand;
                if (result == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(1639));
                else
                {
                    // Collects the StepId of every boolean node, half-space chain step and the
                    // final CSG solid in creation order, for setData.
                    List<int> entityLabels = new List<int>();
                    IfcBooleanResult ibr = null;
                  
                    // Cutters A, B and C give the nested tree ((base − A) − B) − C, one
                    // IfcBooleanResult per step, and each step's StepId is recorded.
                    if (cutters.Count > 0)
                    {
                        // If the first cutter is not a boolean operand, the whole cutter list is
                        // dropped, not just that item, and only the planes can still cut.
                        IfcBooleanOperand cut = cutters[0].Value as IfcBooleanOperand;
                        if (cut == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(1975));
                        else
                        {
                            double tolerance = belvaFenPriority.Instance.Database.Tolerance;
                            ibr = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, result, cut);
                            entityLabels.Add(ibr.StepId);
                            for (int i = 1; i < cutters.Count; i++)
                            {
                                IfcBooleanOperand cuttool = cutters[i].Value as IfcBooleanOperand;
                                // A later invalid cutter is reported by its 1-based position, e.g.
                                // i = 2 reports item 3, and is skipped while the chain carries on
                                // from the previous node.
                                if (cuttool == null)
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(1932) + (i + 1).ToString() + StringTable.Get(1942));
                                else
                                {
                                    ibr = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, ibr, cuttool);
                                    entityLabels.Add(ibr.StepId);
                                }
                            }
                            result = ibr;
                        }
                    }
                    if (planes.Count > 0)
                    {
                        foreach (Plane p in planes)
                        {
                            // With no cutter chain, the first half-space is subtracted from the
                            // base itself; after that each plane extends the existing chain. For
                            // example, no cutters and planes P1, P2 give (base − H(P1)) − H(P2).
                            // Each half-space is built in the database of the operand it is
                            // subtracted from and receives entityLabels.
                            if (ibr == null)
                                ibr = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, result, new IfcHalfSpaceSolid(result.Database, p, false, entityLabels));
                            else
                                ibr = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, ibr, new IfcHalfSpaceSolid(ibr.Database, p, false, entityLabels));
                            entityLabels.Add(ibr.StepId);
                        }
                    }
                    // If cutters exist but the first one is not a boolean operand and no planes
                    // are given, ibr stays null here and no solid is built.
                    if (ibr == null)
                        return;
                    // The CSG solid wraps the root of the boolean tree, so it stands for the full
                    // sequence of subtractions.
                    IfcCsgSolid csg = new IfcCsgSolid(ibr);
                    entityLabels.Add(csg.StepId);
                    // The labels are handed over before the output is set, together with the
                    // singleton's database rather than the operand's own.
                    setData(belvaFenPriority.Instance.Database, entityLabels);
                    DA.SetData(0, new GH_IFCRepresentationItem(csg));
                }
            }
        }
    }
#pragma warning disable CS0618 // Type or member is obsolete
    /// <summary>
    /// Hidden variant of the cut component that takes only a base and a cutter list, with no
    /// planes. Neither input is marked optional.
    /// </summary>
    public class ggCreateRevitCutSS_OBSOLETE : ggGHComp
#pragma warning restore CS0618 // Type or member is obsolete
    {
        public ggCreateRevitCutSS_OBSOLETE() : base(CategoryDETAIL + StringTable.Get(1754), StringTable.Get(1770), StringTable.Get(1700), CategoryRvt, SubCategoryRvt) { }
        public override System.Guid ComponentGuid { get { return new Guid(StringTable.Get(65261)); ; } }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.RevitCut; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {     
            pManager.AddGeometryParameter(StringTable.Get(1723), StringTable.Get(335), StringTable.Get(829), GH_ParamAccess.item);
            pManager.AddGeometryParameter(StringTable.Get(65293), StringTable.Get(65302), StringTable.Get(65300), GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(StringTable.Get(65321), StringTable.Get(65474), StringTable.Get(65321), GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {           
            base.SolveInstance(DA);
            GH_IFCRepresentationItem geo = null;
            if (DA.GetData(0, ref geo))
            {       
                List<GH_IFCRepresentationItem> cutters = new List<GH_IFCRepresentationItem>();
                // The cutter list must be read successfully and be non-empty; otherwise the
                // component returns silently with no output and no message.
                if (DA.GetDataList(1, cutters) && cutters.Count > 0)
                {
                    IfcBooleanOperand result = geo.Value as IfcBooleanOperand;
                    if (result == null)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(65222));
                    else
                    {
                        // Unlike later cutters, an invalid first cutter stops the whole solve with
                        // an error, since it seeds the chain.
                        IfcBooleanOperand cut = cutters[0].Value as IfcBooleanOperand;
                        if (cut == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(65046));
                        else
                        {
                            List<int> entityLabels = new List<int>();
                            double tolerance = belvaFenPriority.Instance.Database.Tolerance;
                            IfcBooleanResult ibr = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, result, cut);
                            entityLabels.Add(ibr.StepId);
                            // Same left-nested chaining as the newer component: invalid later
                            // cutters are reported by 1-based index and skipped.
                            for (int i = 1; i < cutters.Count; i++)
                            {
                                IfcBooleanOperand cuttool = cutters[i].Value as IfcBooleanOperand;
                                if (cuttool == null)
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(65112) + (i + 1).ToString() + StringTable.Get(65129));
                                else
                                {
                                    ibr = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, ibr, cuttool);
                                    entityLabels.Add(ibr.StepId);
                                }
                            }
                            // The CSG solid is created from the last valid node, so if only the
                            // first cutter is valid it wraps the single base − first-cutter
                            // result.
                            IfcCsgSolid csg = new IfcCsgSolid(ibr);
                            entityLabels.Add(csg.StepId);
                            setData(belvaFenPriority.Instance.Database, entityLabels);
                            DA.SetData(0, new GH_IFCRepresentationItem(csg));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a framing member type from a profile and a material, with optional name, description,
    /// tag, parameter list and attributes.
    /// </summary>
    public class ggCreateRevitFramingType : ggGuidCompIFC
    {
        public ggCreateRevitFramingType() : base(CategoryDETAIL + StringTable.Get(1766), StringTable.Get(1781), StringTable.Get(1789), CategoryRvt, SubCategoryRvt + StringTable.Get(1683)) { }
        public override Guid ComponentGuid { get { return new Guid(StringTable.Get(57483)); ; } }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.RevitFramingType; } }
       

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            //1
            pManager.AddTextParameter(StringTable.Get(63532), StringTable.Get(63529), StringTable.Get(63543), GH_ParamAccess.item);
            //2
            pManager.AddGenericParameter(StringTable.Get(63707), StringTable.Get(64304), StringTable.Get(64318), GH_ParamAccess.item);
            //3
            pManager.AddGenericParameter(StringTable.Get(64448), StringTable.Get(64468), StringTable.Get(64466), GH_ParamAccess.item);
            //4
            pManager.AddTextParameter(StringTable.Get(64416), StringTable.Get(64429), StringTable.Get(59627), GH_ParamAccess.item, "");
            //5
            pManager.AddTextParameter(StringTable.Get(59647), StringTable.Get(64468), StringTable.Get(59647), GH_ParamAccess.item, "");
            //6
            pManager.AddGenericParameter(StringTable.Get(59640), StringTable.Get(64304), StringTable.Get(59573), GH_ParamAccess.list);
            //7
            pManager.AddGenericParameter(StringTable.Get(60226), StringTable.Get(60233), StringTable.Get(60247), GH_ParamAccess.item);

            // Inputs 1 (profile) and 2 (material) are required; the name, description, tag,
            // parameter list and attributes inputs are optional.
            pManager[0].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(StringTable.Get(60220), StringTable.Get(60327), StringTable.Get(60347), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Any exception in the solve clears the output and reports the exception message
            // followed by its stack trace.
            try
            {
                base.SolveInstance(DA);
                List<int> entityLabels = new List<int>();
                IGH_Goo goo = null;
                if (DA.GetData(1, ref goo))
                {
                    GH_TypeAttributes attributes = null;
                    // Attributes are read but stay null when not supplied; they are applied only
                    // after the member type exists.
                    DA.GetData(6, ref attributes);
                  
                    IfcProfileDef profileDef = null;
                    IfcProfileDef endTaper = null;
                    // The profile is resolved in this order: a GH_RvtProfileDef, which can also
                    // bring an end-taper profile, then a GH_IFCProfileDef, then a GH_ObjectWrapper
                    // holding an IfcProfileDef.
                    GH_RvtProfileDef prof = goo as GH_RvtProfileDef;
                    if (prof != null)
                    {
                        profileDef = prof.Value as IfcProfileDef;
                        endTaper = prof.mEndTaper;
                    }
                    else
                    {
                        GH_IFCProfileDef gp = goo as GH_IFCProfileDef;
                        if (gp != null)
                        {
                            profileDef = gp.Value as IfcProfileDef;
                            // A profile owned by another database is duplicated into the current
                            // one so that every entity built below shares one database.
                            if (profileDef.Database != belvaFenPriority.Instance.Database)
                                profileDef = belvaFenPriority.Instance.Database.Factory.Duplicate(profileDef) as IfcProfileDef;
                        }
                        else
                        {
                            GH_ObjectWrapper gow = goo as GH_ObjectWrapper;
                            if (gow != null)
                                profileDef = gow.Value as IfcProfileDef;
                        }
                    }
                    if(profileDef == null)
                    {
                        // As a last resort, the input's text form is parsed as section properties
                        // and scaled by 1 / ScaleSI before the profile is created; e.g. a ScaleSI
                        // of 0.001 multiplies the parsed values by 1000. The created entities are
                        // recorded in entityLabels.
                        StructBaseProperties prop = StructBaseProperties.Parse(goo.ToString());
                        if(prop != null)
                        {
                            prop = prop.scale(1 / belvaFenPriority.Instance.Database.ScaleSI);
                            profileDef = prop.Create(belvaFenPriority.Instance.Database, "", 1, entityLabels);
                        }
                    }
                    if (profileDef == null)
                    {
                        DA.SetData(0, null);
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(59984));
                        return;
                    }
                    // The name defaults to the profile's ProfileName and is replaced by input 0
                    // when given; an empty result from either source is an error.
                    string name = profileDef.ProfileName, description = "", tag = "";
                    DA.GetData(0, ref name);
                    if (string.IsNullOrEmpty(name))
                    {
                        DA.SetData(0, null);
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(59922));
                        return;
                    }
                    DA.GetData(3, ref description);
                    DA.GetData(4, ref tag);

                    // The same goo variable is reused for the material input. A missing material
                    // yields a null output without an error message.
                    if (DA.GetData(2, ref goo))
                    {
                        IfcMaterial material = null;
                        // The material is accepted either as a GH_RvtMaterial or as a wrapped
                        // IfcMaterial; anything else reports an error.
                        GH_RvtMaterial rm = goo as GH_RvtMaterial;
                        if (rm != null)
                            material = rm.Value as IfcMaterial;
                        else
                        {
                            GH_ObjectWrapper gow = goo as GH_ObjectWrapper;
                            if (gow != null)
                                material = gow.Value as IfcMaterial;
                        }
                        if (material == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(60123));
                            return;
                        }
                        
                        // The material profile and its one-member profile set both take the chosen
                        // name, and the description is set only on the material profile.
                        IfcMaterialProfile matProfile = new IfcMaterialProfile(name, material, profileDef) { Description = description };
                        entityLabels.Add(matProfile.StepId);
                        IfcMaterialProfileSet matProfileSet = new IfcMaterialProfileSet(name, matProfile);                        
                        entityLabels.Add(matProfileSet.StepId);
                        // An end-taper profile gets its own material profile and set, named after
                        // the taper's ProfileName and linked as mTaperEnd of the main set. Both
                        // StepIds are recorded.
                        if (endTaper != null)
                        {
                            IfcMaterialProfile matProfile2 = new IfcMaterialProfile(endTaper.ProfileName, material, endTaper);
                            entityLabels.Add(matProfile2.StepId);
                            matProfileSet.mTaperEnd = new IfcMaterialProfileSet(endTaper.ProfileName, matProfile2);
                            entityLabels.Add(matProfileSet.mTaperEnd.StepId);
                        }

                        // The member type is registered with the database context as a declared
                        // entity before attributes or property sets are attached to it.
                        IfcMemberType framing = new IfcMemberType(name, matProfileSet, IfcMemberTypeEnum.NOTDEFINED) { Guid = getGuid(""), Description = description, Tag = tag };
                        belvaFenPriority.Instance.Database.Context.AddDeclared(framing);
                        entityLabels.Add(framing.StepId);
                        if (attributes != null)
                            attributes.Value.applyAttributes(framing);

                        List<GH_RvtParameter> ps = new List<GH_RvtParameter>();
                        if(DA.GetDataList(5, ps))
                        {
                            // Null entries are dropped and only values that are IfcProperty are
                            // kept. A property set is added only if at least one property remains.
                            List<IfcProperty> properties = ps.Where(a => a != null).Select(a => a.Value).OfType<IfcProperty>().ToList();
                            if (properties.Count > 0)
                            {
                                IfcPropertySet ips = new IfcPropertySet(StringTable.Get(60064), properties, entityLabels);
                                framing.HasPropertySets.Add(ips);
                            }
                        }
                        // Every StepId gathered across profile creation, the material sets, the
                        // member type and the property set is handed to setData before the output
                        // is set.
                        setData(belvaFenPriority.Instance.Database, entityLabels);
                        DA.SetData(0, new GH_RvtMemberType(framing));
                    }
                    else
                        DA.SetData(0, null);
                }
                else
                    DA.SetData(0, null);
            }
            catch(Exception e)
            {
                // Clearing the output here keeps a partial result from an earlier step out of the
                // output when a later step throws.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(57769) + e.Message + e.StackTrace);
            }
        }
    }

}
