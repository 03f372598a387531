/*
 * Two Grasshopper components, one for slabs and one for walls, build an IFC property set named
 * "CommonProperties" from optional inputs. Each reads ten optional item inputs and wraps every
 * supplied value in an IfcPropertySingleValue created against the database held by
 * belvaFenPriority.Instance. It gathers the properties into one set and hands a shared list of
 * step ids to setData with that same database before outputting the set as a GH_IFCPropertySet.
 * When no input carries data, no set is built and the output stays empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Slab variant: the inputs are the same as the wall variant's except for the last, which is a
    /// Pitch angle instead of a Sound Transmission flag.
    /// </summary>
    public class ggCreateIFCSlabCommonPset : ggGHComp
    {
        /// <summary>
        /// Combines the tertiary panel section with the obscure flag, and the wall component
        /// returns the same value.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

      /// <summary>
      /// Display name and subcategory are composed from the CategoryIFC prefixes; this component
      /// sits under "Shared Properties", while the wall one uses "General Properties".
      /// </summary>
      public ggCreateIFCSlabCommonPset()
                    : base(string.Concat(CategoryIFC.NamePrefix, "Create Slab Common Properties"), "IfcSlCommPset", "Create Ifc Slab Common Properties.", CategoryIFC.Category, string.Concat(CategoryIFC.SubCategoryPrefix, "Shared Properties"))
        {
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
          pManager.AddTextParameter("Reference", "Ref", "Property IfcIdentifier Reference", GH_ParamAccess.item);
          pManager.AddTextParameter("Status", "St", "Property IfcLabel Status", GH_ParamAccess.item);
          pManager.AddTextParameter("LoadBearing Type", "LoadBearing", "Property IfcLabel LoadBearingType", GH_ParamAccess.item);
          pManager.AddBooleanParameter("Is External", "IsEx", "Property IfcBoolean IsExternal", GH_ParamAccess.item);
          pManager.AddTextParameter("Phase Created", "PhC", "Property IfcLabel PhaseCreated", GH_ParamAccess.item);
          pManager.AddNumberParameter("Heat Transfer Coefficient", "HeatTr", "Property IfcThermalTransmittanceMeasure HeatTranferCoefficient", GH_ParamAccess.item);
          pManager.AddBooleanParameter("Compartmentation", "IsEx", "Property IfcBoolean Compartmentation", GH_ParamAccess.item);
          pManager.AddBooleanParameter("Structural", "St", "Property IfcBoolean Structural", GH_ParamAccess.item);
          pManager.AddBooleanParameter("FireExit", "Ex", "Property IfcBoolean FireExit", GH_ParamAccess.item);
          pManager.AddNumberParameter("Pitch", "Pi", "Property IfcPlaneAngleMeasure Pitch", GH_ParamAccess.item);
          // Runs after all ten Add calls, so ParamCount is 10 and every input becomes optional; an
          // input added below this loop would stay required.
          for (int i = 0; i < pManager.ParamCount; i++)
            pManager[i].Optional = true;
        }
        /// <summary>
        /// A single generic output carries the wrapped property set; SolveInstance writes it at
        /// index 0.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Ifc IfcPropertySet (Common Properties)", "Pset", "IfcPropertySet", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs first, before any inputs are read.
            base.SolveInstance(DA);
            // Locals start as null so an input without data stays null, and each null check below
            // then skips that property.
            GH_String sReference = null, sStatus = null, sLoadBearing = null, sPhase = null;
            GH_Boolean iIsExternal = null, iCompartmentation = null, iIsStructural = null, iFireExit = null;
            GH_Number iThermalTransmittance = null, iPitch = null;

            // Indices 0 to 9 must follow the registration order in RegisterInputParams; reordering
            // inputs there means reordering these reads.
            DA.GetData(0, ref sReference);
            DA.GetData(1, ref sStatus);
            DA.GetData(2, ref sLoadBearing);
            DA.GetData(3, ref iIsExternal);
            DA.GetData(4, ref sPhase);
            DA.GetData(5, ref iThermalTransmittance);
            DA.GetData(6, ref iCompartmentation);
            DA.GetData(7, ref iIsStructural);
            DA.GetData(8, ref iFireExit);
            DA.GetData(9, ref iPitch);

            // The id list is handed to every property constructor and later to setData, so the
            // same list object must be used throughout one solve.
            List<int> lInstancesWritten = new List<int>();
            List<IfcProperty> lProperties = new List<IfcProperty>();
            // Properties are added in the order of these checks, for example only Status and Pitch
            // supplied gives a two-item list Status then Pitch.
            if (sReference != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference", new IfcIdentifier(sReference.Value), lInstancesWritten));
            if (sStatus != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Status", new IfcLabel(sStatus.Value), lInstancesWritten));
            if (sLoadBearing != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LoadBearingType", new IfcLabel(sLoadBearing.Value), lInstancesWritten));
            if (iIsExternal != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsExternal", new IfcBoolean(iIsExternal.Value), lInstancesWritten));
            if (sPhase != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "PhaseCreated", new IfcLabel(sPhase.Value), lInstancesWritten));
            // The number input is passed unchanged into an IfcThermalTransmittanceMeasure under
            // the property name "HeatTransferCoefficient".
            if (iThermalTransmittance != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "HeatTransferCoefficient", new IfcThermalTransmittanceMeasure(iThermalTransmittance.Value), lInstancesWritten));
            if (iCompartmentation != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Compartmentation", new IfcBoolean(iCompartmentation.Value), lInstancesWritten));
            // The property is written as "IsStructural" although the input is labelled
            // "Structural".
            if (iIsStructural != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsStructural", new IfcBoolean(iIsStructural.Value), lInstancesWritten));
            if (iFireExit != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FireExit", new IfcBoolean(iFireExit.Value), lInstancesWritten));
            // The Pitch number is passed unchanged into an IfcPlaneAngleMeasure, with no unit
            // conversion here.
            if (iPitch != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Pitch", new IfcPlaneAngleMeasure(iPitch.Value), lInstancesWritten));
            // With no supplied inputs the method returns before building a set, so no set, setData
            // call or output occurs.
            if (lProperties.Count == 0)
                return;
            // This constructor receives no id list, so the set's own StepId is appended on the
            // next line to include it with the property ids.
            IfcPropertySet pset = new IfcPropertySet("CommonProperties", lProperties);
            lInstancesWritten.Add(pset.StepId);
            GH_IFCPropertySet ghPSet = new GH_IFCPropertySet(pset);

            // The database write is handed the full id list, including the set's own id, before
            // the wrapped set is placed on the output.
            setData(belvaFenPriority.Instance.Database, lInstancesWritten);
            DA.SetData(0, ghPSet);
        }
        /// <summary>
        /// The GUID comes from Ids.Comp_cpsl and identifies this component in saved Grasshopper
        /// definitions, so it must stay stable.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(Ids.Comp_cpsl); } }
        /// <summary>
        /// The icon uses the slab-type placeholder resource.
        /// </summary>
        protected override Bitmap Icon { get { return Properties.Resources.IfcSlabTypePlaceholder; } }
    }

    /// <summary>
    /// Wall variant: the same flow as the slab component, with a SoundTransmission boolean as the
    /// tenth input in place of Pitch.
    /// </summary>
    public class ggCreateIFCWallCommonPset : ggGHComp
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

      /// <summary>
      /// Shares the display-name and category prefixes with the slab component but registers under
      /// the "General Properties" subcategory.
      /// </summary>
      public ggCreateIFCWallCommonPset()
        : base(string.Concat(CategoryIFC.NamePrefix, "Create Wall Common Properties"), "IfcWallCommPset", "Create Ifc Wall Common Properties", CategoryIFC.Category, string.Concat(CategoryIFC.SubCategoryPrefix, "General Properties"))
      {
      }
      protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
          pManager.AddTextParameter("Reference", "Ref", "Property IfcIdentifier Reference", GH_ParamAccess.item);
          pManager.AddTextParameter("Status", "St", "Property IfcLabel Status", GH_ParamAccess.item);
          pManager.AddTextParameter("LoadBearing Type", "LoadBearing", "Property IfcLabel LoadBearingType", GH_ParamAccess.item);
          pManager.AddBooleanParameter("Is External", "IsEx", "Property IfcBoolean IsExternal", GH_ParamAccess.item);
          pManager.AddTextParameter("Phase Created", "PhC", "Property IfcLabel PhaseCreated", GH_ParamAccess.item);
          pManager.AddNumberParameter("Heat Transfer Coefficient", "HeatTr", "Property IfcThermalTransmittanceMeasure HeatTranferCoefficient", GH_ParamAccess.item);
          pManager.AddBooleanParameter("Compartmentation", "IsEx", "Property IfcBoolean Compartmentation", GH_ParamAccess.item);
          pManager.AddBooleanParameter("Structural", "St", "Property IfcBoolean Structural", GH_ParamAccess.item);
          pManager.AddBooleanParameter("FireExit", "Ex", "Property IfcBoolean FireExit", GH_ParamAccess.item);
          // Registered as a boolean input, so the value is written below as an IfcBoolean.
          pManager.AddBooleanParameter("Sound Transmission", "SoTr", "Property IfcSound Transmission", GH_ParamAccess.item);
          // Same rule as the slab component: this loop must follow every Add call so that all ten
          // inputs become optional.
          for(int i=0; i<pManager.ParamCount; i++)
            pManager[i].Optional= true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Ifc IfcPropertySet (Common Properties)", "Pset", "IfcPropertySet", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs first, as in the slab component.
            base.SolveInstance(DA);
            GH_String sReference = null, sStatus = null, sLoadBearing = null, sPhase = null;
            // Five boolean locals are declared here, one more than in the slab variant, because
            // the tenth input is a flag.
            GH_Boolean iIsExternal = null, iCompartmentation = null, iIsStructural = null, iFireExit = null, iSoundTransmission = null;
            GH_Number iThermalTransmittance = null;

            DA.GetData(0, ref sReference);
            DA.GetData(1, ref sStatus);
            DA.GetData(2, ref sLoadBearing);
            DA.GetData(3, ref iIsExternal);
            DA.GetData(4, ref sPhase);
            DA.GetData(5, ref iThermalTransmittance);
            DA.GetData(6, ref iCompartmentation);
            DA.GetData(7, ref iIsStructural);
            DA.GetData(8, ref iFireExit);
            // The tenth read fills the sound-transmission flag at index 9.
            DA.GetData(9, ref iSoundTransmission);

            // As in the slab component, one list object is shared by every property constructor,
            // the set constructor and setData.
            List<int> lInstancesWritten = new List<int>();
            List < IfcProperty> lProperties = new List<IfcProperty>();
            if (sReference != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference", new IfcIdentifier(sReference.Value), lInstancesWritten));
            if (sStatus != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Status", new IfcLabel(sStatus.Value), lInstancesWritten));
            if (sLoadBearing != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LoadBearingType", new IfcLabel(sLoadBearing.Value), lInstancesWritten));
            if (iIsExternal != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsExternal", new IfcBoolean(iIsExternal.Value), lInstancesWritten));
            if (sPhase != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "PhaseCreated", new IfcLabel(sPhase.Value), lInstancesWritten));
            if (iThermalTransmittance != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "HeatTransferCoefficient", new IfcThermalTransmittanceMeasure(iThermalTransmittance.Value), lInstancesWritten));
            if (iCompartmentation != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Compartmentation", new IfcBoolean(iCompartmentation.Value), lInstancesWritten));
            if (iIsStructural != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsStructural", new IfcBoolean(iIsStructural.Value), lInstancesWritten));
            if (iFireExit != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FireExit", new IfcBoolean(iFireExit.Value), lInstancesWritten));
            // Written under the property name "SoundTransmission" as an IfcBoolean.
            if (iSoundTransmission != null)
                lProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "SoundTransmission", new IfcBoolean(iSoundTransmission.Value), lInstancesWritten));
            // Unlike the slab component's early return, the set is built, stored and output only
            // inside this branch.
            if (lProperties.Count > 0)
            {
                // Here the id list is passed into the IfcPropertySet constructor itself, and the
                // StepId is never appended separately as in the slab variant.
                GH_IFCPropertySet ghPSet = new GH_IFCPropertySet(new IfcPropertySet("CommonProperties", lProperties, lInstancesWritten));
                // setData runs before SetData, following the same order as the slab component.
                setData(belvaFenPriority.Instance.Database, lInstancesWritten);
                DA.SetData(0, ghPSet);
            }
        }
        /// <summary>
        /// The GUID comes from Ids.Comp_cpwa, which is distinct from the slab component's, so each
        /// component keeps its own identity in saved definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(Ids.Comp_cpwa); } }
        /// <summary>
        /// The icon uses the wall-type placeholder resource.
        /// </summary>
        protected override Bitmap Icon { get { return Properties.Resources.IfcWallTypePlaceholder; } }
    }
}
