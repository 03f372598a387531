/*
 * Three Grasshopper components turn wired-in values into IFC entities that are created in the
 * shared database reached through belvaFenPriority.Instance.Database. Two of them build element
 * types: a reinforcing bar type and a mechanical fastener type. The third builds a property set
 * from bolt values. In each one, SolveInstance reads inputs by their registration index, so the
 * order of the Add*Parameter calls and the GetData indices must change together. The result is
 * registered through the base class's setData before it is written to output 0, and nothing is
 * output when a required value is missing.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Builds an IfcReinforcingBarType. The Name input (index 7) and the diameter input (index 1)
    /// must both be supplied; without either one, nothing is output.
    /// </summary>
    public class ggCreateIFCReinforcingBarType : ggGuidCompIFC
    {
        /// <summary>
        /// The first argument is the component's registered name. Category "ZenviNia" and
        /// subcategory "Reinforcing" place it on the toolbar.
        /// </summary>
        public ggCreateIFCReinforcingBarType() : base("ZenviNia.GH.IFC.ggCreateIFCReinforcingBarType", "TypeRebar", 
            "Create Ifc Reinforcing Bar Type", "ZenviNia", "Reinforcing") { }
        /// <summary>
        /// senary puts the component in the sixth section of its toolbar panel, with the other
        /// components in this group.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The enum's member names are used both in the Type description and as named values on
            // the integer input, so the integer a user picks is read as that enum's value.
            string[] rebarTypes = Enum.GetNames(typeof(IfcReinforcingBarTypeEnum));
            int iLength = pManager.AddIntegerParameter("Type", "Type", "Type (" + String.Join(", ", rebarTypes) + ")", GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[iLength] as Param_Integer, rebarTypes);
            pManager.AddNumberParameter("NoninalDiameter", "DN", "NoninalDiameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("CrossSectionArea", "As", "Cross Section Area", GH_ParamAccess.item);
            pManager.AddNumberParameter("BarLength", "Len", "BarLength", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Ribbed", "Ribs", "Ribbed", GH_ParamAccess.item);
            pManager.AddGenericParameter("RepresentationMap", "Rep", "Representation Map", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Nm", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "Type", "ElementType", GH_ParamAccess.item, "");

            // Index 1 (diameter) is left out of this list, so Grasshopper treats it as required.
            // Index 0 has a default of 0.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional =
                pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "Type", "Ifc Reinforcing Bar Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int itype = 0;
            // A missing Type input stops the solve, but the default of 0 usually supplies a value.
            if (DA.GetData(0, ref itype))
            {
                IfcReinforcingBarTypeEnum enumType = default(IfcReinforcingBarTypeEnum);
                // Casting an int to an enum does no range check, so the integer is passed through
                // as given.
                try { enumType = (IfcReinforcingBarTypeEnum)itype; }
                catch (Exception) { }
                string guid = "", name = "", description = "", tag = "", elementType = "";
                double diameter = 0;
                // This check reads Name first and then the diameter. If Name is empty of data, the
                // diameter is never read.
                if (DA.GetData(7, ref name) && DA.GetData(1, ref diameter))
                {
                    // NominalDiameter takes the value here, so reusing `diameter` as scratch space
                    // for area and length below does not change it.
                    IfcReinforcingBarType rbType = new IfcReinforcingBarType(belvaFenPriority.Instance.Database, name, enumType) { NominalDiameter = diameter };
                    // The same local is reused for the cross-section area and the bar length. Each
                    // optional input overwrites it only when that input has data.
                    if (DA.GetData(2, ref diameter))
                        rbType.CrossSectionArea = diameter;
                    // With no bar length and a database release of IFC2x3 or earlier, an error
                    // message is raised, but the type is still built and output.
                    if (DA.GetData(3, ref diameter))
                        rbType.BarLength = diameter;
                    else if (rbType.Database.Release <= ReleaseVersion.IFC2x3)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Bar Length not set as Ifc2x3 requires Total Cross Sectional Area or Nominal Diameter");

                    bool bRibbed = false;
                    // true maps to TEXTURED and false maps to PLAIN. With no input, BarSurface
                    // keeps whatever the constructor gave it.
                    if (DA.GetData(4, ref bRibbed))
                        rbType.BarSurface = bRibbed ?
                            IfcReinforcingBarSurfaceEnum.TEXTURED : IfcReinforcingBarSurfaceEnum.PLAIN;

                    GH_IFCRepresentationMap ghmap = null;
                    if (DA.GetData(5, ref ghmap))
                        rbType.RepresentationMaps.Add(ghmap.Value as IfcRepresentationMap);

                    // Guid defaults to an empty string. The text is passed to the base class's
                    // getGuid whether it was wired or not.
                    DA.GetData(6, ref guid);
                    rbType.Guid = getGuid(guid);
                    if (DA.GetData(8, ref description))
                        rbType.Description = description;
                    if (DA.GetData(9, ref tag))
                        rbType.Tag = tag;
                    if (DA.GetData(10, ref elementType))
                        rbType.ElementType = elementType;
                    List<int> lStepIds = new List<int>();
                    GH_IFCTypeProduct ghType = new GH_IFCTypeProduct(rbType);
                    // The type is registered through the base class before it is placed on the
                    // output.
                    setData(rbType);
                    DA.SetData(0, ghType);
                }
            }
        }

        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this value, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("9407bbb6-e064-4b8b-a18f-280e62257bea"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcMechanicalFastenerType; } }
    }
    /// <summary>
    /// Builds an IfcMechanicalFastenerType with an optional material layer set. Only the Name input
    /// (index 5) is required by SolveInstance.
    /// </summary>
    public class ggCreateIFCMechanicalFastenerType : ggGuidCompIFC
    {
        public ggCreateIFCMechanicalFastenerType() : base("ZenviNia.GH.IFC.ggCreateIFCMechanicalFastenerType", "TypeMechanical", 
            "Create Ifc Mechanical Fastener Type", "ZenviNia", "Reinforcing") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        /// <summary>
        /// A local list of fastener kinds. It supplies the named values for the Type input and acts
        /// as the bridge to the IFC enum by member name.
        /// </summary>
        public enum MechanicalFastenerTypeEnum { ANCHORBOLT, BOLT, DOWEL, NAIL, NAILPLATE, RIVET, SCREW, SHEARCONNECTOR, STAPLE, STUDSHEARCONNECTOR, USERDEFINED, NOTDEFINED }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcMechanicalFastenerType param = new ParamIfcMechanicalFastenerType();
            ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(MechanicalFastenerTypeEnum)));
            // Gives the Type parameter a persistent default of NOTDEFINED (integer 11), so the
            // first GetData normally succeeds.
            param.PersistentData.Append(new GH_Integer((int)MechanicalFastenerTypeEnum.NOTDEFINED));
            int iLength = pManager.AddParameter(param, "Type", "Type", "Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("NominalDiameter", "Diam", "NominalDiameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("NominalLength", "Length", "NominalLength", GH_ParamAccess.item);
            pManager.AddGenericParameter("MaterialSelect", "Mtrl", "Material Select", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Nm", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item,"");
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item,"");
            pManager.AddTextParameter("ElementType", "ET", "ElementType", GH_ParamAccess.item,"");
            // Every input after Type is marked optional, including Name, although SolveInstance
            // produces nothing without a name.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional =
                pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "Type", "Ifc Mechanical Fastener Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int itype = (int)MechanicalFastenerTypeEnum.NOTDEFINED;
            if (DA.GetData(0, ref itype))
            {
                IfcMechanicalFastenerTypeEnum enumType = default(IfcMechanicalFastenerTypeEnum);
                // The integer is cast to the local enum, then its member name is parsed into
                // IfcMechanicalFastenerTypeEnum. For example, 1 gives BOLT, which is parsed by
                // name. If the parse fails, TryParse leaves enumType at its default.
                try 
                { MechanicalFastenerTypeEnum mfType = (MechanicalFastenerTypeEnum)itype; Enum.TryParse<IfcMechanicalFastenerTypeEnum>(mfType.ToString(), out enumType); } catch (Exception) { }

                IGH_Goo ghProp = null;
                string guid = "", name = "", description = "", tag = "", elementType = "";
                // The diameter and length stay at their default-constructed values when they are
                // not wired, and those values are still passed to the constructor below.
                GH_Number diameter = new GH_Number(), length = new GH_Number();
                if (DA.GetData(5, ref name))
                {
                    DA.GetData(1, ref diameter);
                    DA.GetData(2, ref length);
                    // The description is read before the material because a layer set built from a
                    // single layer takes the fastener's description.
                    DA.GetData(6, ref description);
                    // The material is a layer set, or a layer that is made into one below.
                    DA.GetData(3, ref ghProp);

                    // Collects the step ids of entities created during this solve. It is passed to
                    // the fastener constructor and to setData.
                    List<int> lStepIds = new List<int>();
                    IfcMaterialLayerSet ifcMLS = null;
                    // A layer set is used as it is. A single layer is wrapped in a new set named
                    // after the fastener, and that set's step id is recorded. Any other non-null
                    // input stops the solve with an error and no output. No input leaves ifcMLS
                    // null.
                    if (ghProp is GH_IFCMaterialLayerSet)
                        ifcMLS = (ghProp as GH_IFCMaterialLayerSet).Value as IfcMaterialLayerSet;
                    else if (ghProp is GH_IFCMaterialLayer)
                    {
                        ifcMLS = new IfcMaterialLayerSet((ghProp as GH_IFCMaterialLayer).Value as IfcMaterialLayer, name) { Description = description };
                        lStepIds.Add(ifcMLS.StepId);
                    }
                    else if (ghProp != null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid LayerSet input");
                        return;
                    }
                    DA.GetData(4, ref guid);
                    DA.GetData(7, ref tag);
                    DA.GetData(8, ref elementType);
                    IfcMechanicalFastenerType fastenerType = new IfcMechanicalFastenerType(belvaFenPriority.Instance.Database, name, 
                        diameter.Value, length.Value, enumType, lStepIds) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = elementType };
                    // SetMaterial is called even when ifcMLS is null, that is, when no material
                    // was wired.
                    fastenerType.SetMaterial(ifcMLS);
                    GH_IFCMechanicalFastenerType ghType = new GH_IFCMechanicalFastenerType(fastenerType);
                    // Unlike the bar-type component, this one registers through the
                    // database-and-id-list overload, passing the ids collected above.
                    setData(belvaFenPriority.Instance.Database, lStepIds);
                    DA.SetData(0, ghType);
                }
            }
        }

        /// <summary>
        /// The value must stay fixed, because saved definitions refer to this component by it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("9407bbb6-e064-4b8b-a18f-280e62257be7"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcMechanicalFastenerType; } }
    }
    /// <summary>
    /// Builds an IfcPropertySet of bolt values. It derives from ggGHComp rather than the IFC guid
    /// base, so it has no Guid input.
    /// </summary>
    public class ggCreateIFCMechanicalFastenerBoltPset : ggGHComp
    {
        public ggCreateIFCMechanicalFastenerBoltPset() : base("ZenviNia.GH.IFC.ggCreateIFCMechanicalFastenerBoltPset", "PsetBolt", 
            "Create Ifc Mechanical Fastener Bolt Pset", "ZenviNia", "Reinforcing") { }
        /// <summary>
        /// Adds the obscure flag to the sixth toolbar section.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Nominal Diameter", "DNom", "Nominal Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Nominal Length", "LenNom", "Nominal Length", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Nominal ShearStrength", "VRdNom", "Nominal Shear Strength", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Nominal TensileStrength", "FRdNom", "Nominal Tensile Strength", GH_ParamAccess.item);
            pManager.AddTextParameter("ShearPlanes", "Planes", "ShearPlanes", GH_ParamAccess.item);
            pManager.AddTextParameter("FinishType", "Finish", "FinishType", GH_ParamAccess.item);
            pManager.AddTextParameter("StandardDesignation", "Std", "StandardDesignation", GH_ParamAccess.item);
            pManager.AddTextParameter("MaterialGrade", "Material", "MaterialGrade", GH_ParamAccess.item);
            // All eight inputs are optional, so any subset can be given.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = 
                pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSet", "PropertySet", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Each local starts as null and stays null when its input has no data. The null checks
            // below rely on this to decide which properties to create.
            GH_Number nominalDiameter = null, nominalLength = null;
            GH_Integer nominalShearStrength = null, nominalTensileStrength = null;
            GH_String shearPlanes = null, finishType = null, standardDesignation = null, materialGrade = null;
            DA.GetData(0, ref nominalDiameter);
            DA.GetData(1, ref nominalLength);
            DA.GetData(2, ref nominalShearStrength);
            DA.GetData(3, ref nominalTensileStrength);
            DA.GetData(4, ref shearPlanes);
            DA.GetData(5, ref finishType);
            DA.GetData(6, ref standardDesignation);
            DA.GetData(7, ref materialGrade);
            // Each property constructor receives lStepId. The set's own step id is added after
            // them, so the list ends up holding every entity made in this solve.
            List<int> lStepId = new List<int>();
            List<IfcProperty> lProperties = new List<IfcProperty>();
            // Each supplied input adds one property. For example, a diameter of 16 and a material
            // grade give two properties: a positive length measure and a label.
            if (nominalDiameter != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NominalDiameter", new IfcPositiveLengthMeasure(nominalDiameter.Value), lStepId));
            if(nominalLength != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NominalLength", new IfcPositiveLengthMeasure(nominalLength.Value), lStepId));
            // The integer strength inputs are stored as IfcCountMeasure values.
            if (nominalShearStrength != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NominalShearStrength", new IfcCountMeasure(nominalShearStrength.Value), lStepId));
            if (nominalTensileStrength != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NominalTensileStrength", new IfcCountMeasure(nominalTensileStrength.Value), lStepId));
            // Text inputs are stored as IfcLabel values.
            if (shearPlanes != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ShearPlanes", new IfcLabel(shearPlanes.Value), lStepId));
            if (finishType != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FinishType", new IfcLabel(finishType.Value), lStepId));
            if (standardDesignation != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "StandardDesignation", new IfcLabel(standardDesignation.Value), lStepId));
            if (materialGrade != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MaterialGrade", new IfcLabel(materialGrade.Value), lStepId));
            // With no inputs, the list stays empty, so no set is created and output 0 gets no
            // data.
            if (lProperties.Count > 0)
            {
                // The set's name is fixed and is not taken from any input.
                IfcPropertySet pset = new IfcPropertySet("WTK_Pset_BoltOvercurlVenue", lProperties);
                lStepId.Add(pset.StepId);
                GH_IFCPropertySet ghPSet = new GH_IFCPropertySet(pset);
                setData(belvaFenPriority.Instance.Database, lStepId);
                DA.SetData(0, ghPSet);
            }

        }

        /// <summary>
        /// The value must stay fixed, because saved definitions refer to this component by it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("9407bbb6-e064-4b8b-a18f-280e62257bf1"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcMechanicalFastenerType; } }
    }
}
