/*
 * Grasshopper components that build IFC material entities: a constituent set from up to three
 * materials, a steel common property set, and two material layer builders. Each SolveInstance
 * reads its inputs through DA and builds Ifc objects in belvaFenPriority.Instance.Database, or in
 * the material's own database for the layer component. It wraps the result for output 0 and hands
 * the new entities, or their StepIds, to setData. Three of the components catch exceptions and
 * report them as error messages; the steel property set component has no such guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Drawing;
using ZenviNia.Ifc;
using Rhino.DocObjects.Tables;
using Rhino.DocObjects;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDoorWindowMaterialConstituentSet : ggGHComp
    {
        public ggCreateIFCDoorWindowMaterialConstituentSet()
          : base("CreateIFCDoorWindowMaterialConstituentSet", "DWMaterialConstSet", "Create IfcWindowMaterialConstituentSet", ggLibraryInfo.kT, "IFC-Inspector") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index1 = pManager.AddGenericParameter("Material", "M", "IfcWindowMaterial/IfcDoorMaterial", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material2", "M2", "IfcWindowMaterial/IfcDoorMaterial", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material3", "M3", "IfcWindowMaterial/IfcDoorMaterial", GH_ParamAccess.item);
            // All three inputs are optional. With none connected, SolveInstance sets no output.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("MaterialConstituentSet", "MatCS", "IfcMaterialConstituentSet", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCMaterial ghMaterialDW = null, ghMaterialDWa = null, ghMaterialDWb = null;
                DA.GetData(0, ref ghMaterialDW);
                DA.GetData(1, ref ghMaterialDWa);
                DA.GetData(2, ref ghMaterialDWb);
                // When all three inputs are empty, no constituent set is created at all, rather
                // than an empty one.
                if (ghMaterialDW != null || ghMaterialDWa != null || ghMaterialDWb != null)
                {
                    List<IfcMaterialConstituent> list = new List<IfcMaterialConstituent>();
                    if (ghMaterialDW != null)
                        list.Add(new IfcMaterialConstituent("Material", ghMaterialDW.Value as IfcMaterial));
                    if (ghMaterialDWa != null)
                        list.Add(new IfcMaterialConstituent("Material2", ghMaterialDWa.Value as IfcMaterial));
                    if (ghMaterialDWb != null)
                        list.Add(new IfcMaterialConstituent("Material3", ghMaterialDWb.Value as IfcMaterial));
                    // The constituents' StepIds are taken before the set is built, and the set's
                    // own id is appended after them. setData therefore receives the constituents
                    // first and the set last.
                    List<int> steplist = list.ConvertAll(x => x.StepId);
                    IfcMaterialConstituentSet mcs = new IfcMaterialConstituentSet("Construction", list);
                    steplist.Add(mcs.StepId);
                    DA.SetData(0, new GH_IFCMaterialConstituentSet(mcs));
                    setData(belvaFenPriority.Instance.Database, steplist);
                }
            }
            catch (Exception e)
            {
                // The exception message and the stack trace are joined with no separator.
                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies saved components by this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("173120c8-e365-4ab6-aa07-edf20bc4cdf1"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.prireVik_WindowMaterialConstituentSet; } }
    }

    public class ggCreateIFCMaterialSteelCommonPset : ggGHComp
    {
        public ggCreateIFCMaterialSteelCommonPset()
          : base("CreateSteelMaterialCommonPropertySet", "SteelMatCommonPset", "Create SteelMaterialCommonPropertySet", ggLibraryInfo.kT, "IFC-Inspector") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index3 = pManager.AddNumberParameter("Stress", "Stress", "Stress", GH_ParamAccess.item);
            int index6 = pManager.AddNumberParameter("Yield Stress", "Yield", "Yield Stress", GH_ParamAccess.item);
            int v = pManager.AddNumberParameter("Poisson Ratio", "Poisson", "Poisson ratio", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thermal Expansion Coefficient", "ThermExpansion", "Thermal Expansion Coefficient", GH_ParamAccess.item);
            pManager.AddNumberParameter("YieldStress", "Yield", "YieldStress [kPa]", GH_ParamAccess.item);
            pManager.AddNumberParameter("UltimateStress", "Ultimate", "UltimateStress [kPa]", GH_ParamAccess.item);
            pManager.AddNumberParameter("UltimateStrain", "UltimateStrain", "UltimateStrain []", GH_ParamAccess.item);
            // The Unit input keeps a persistent default of integer 1. Its named values come from
            // the names of Units.Stress, and the chosen integer is later cast to that enum.
            ParameterStress p = new ParameterStress();
            p.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(1));
            pManager.AddParameter(p, "Unit", "UnitStress", "Unit of stress", GH_ParamAccess.item);
            ggGHBasic.AddNamedValues(p, Enum.GetNames(typeof(Units.Stress)));
            // Only the seven numeric inputs (0 to 6) are marked optional. Unit at index 7 stays
            // required but falls back to its persistent default.
            for (int i = 0; i < 7; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Defined", "P", "IfcPropertySet", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Number ghStress = null, ghYieldStress = null, ghPoisson = null, ghExpansion = null, ghYield = null, ghUltimate = null, ghStrain = null;
            // u starts as kPa but is replaced by the cast of i. If input 7 cannot be read, i stays
            // 0 and the cast gives the Units.Stress value 0.
            Units.Stress u = Units.Stress.kPa;
            int i = 0;
            DA.GetData(7, ref i);
            try
            {
                u = (Units.Stress)i;
            }
            catch (Exception)
            { }
            DA.GetData(0, ref ghStress);
            DA.GetData(1, ref ghYieldStress);
            DA.GetData(2, ref ghPoisson);
            DA.GetData(3, ref ghExpansion);
            DA.GetData(4, ref ghYield);
            DA.GetData(5, ref ghUltimate);
            DA.GetData(6, ref ghStrain);
            List<int> steplist = new List<int>();
            // Values in Pa pass through with f = 1. For any other unit, stresses are divided by
            // GetPressureUnitFactor(u): a factor of 2 gives f = 0.5, so an input of 300 becomes
            // 150. Only the pressure measures are scaled; Poisson ratio, expansion coefficient and
            // strain pass through unchanged.
            double f = 1;
            if (u != Units.Stress.Pa)
                f = 1.0 / Units.GetPressureUnitFactor(u);
            // The same steplist is handed to every IfcPropertySingleValue, to the IfcPropertySet
            // and then to setData, so one list collects the step ids for this whole solve.
            List < IfcProperty > list = new List<IfcProperty>();
            if (ghStress != null)
                list.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FyNom", new IfcPressureMeasure(ghStress.Value * f), steplist));
            if (ghYieldStress != null)
                list.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FuNom", new IfcPressureMeasure(ghYieldStress.Value * f), steplist));
            if (ghPoisson != null)
                list.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "PoissonRatio", new IfcPositiveRatioMeasure(ghPoisson.Value), steplist));
            if (ghExpansion != null)
                list.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ThermalExpansionCoefficient", new IfcThermalExpansionCoefficientMeasure(ghExpansion.Value), steplist));
            if (ghYield != null)
                list.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "YieldStress", new IfcPressureMeasure(ghYield.Value * f), steplist));
            if (ghUltimate != null)
                list.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "UltimateStress", new IfcPressureMeasure(ghUltimate.Value * f), steplist));
            if (ghStrain != null)
                list.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "UltimateStrain", new IfcNormalisedRatioMeasure(ghStrain.Value), steplist));
            // With no numeric input connected, the list is empty and neither a property set nor an
            // output is produced.
            if (list.Count > 0)
            {
                GH_IFCPropertySet PS = new GH_IFCPropertySet(new IfcPropertySet("Steel common", list, steplist));
                setData(belvaFenPriority.Instance.Database, steplist);
                DA.SetData(0, PS);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("ca187019-219e-4ed0-99f6-4df829d746e1"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggPset_M_StlGen; } }
    }

    public class ggCreateIFCMaterialLayer : ggGHComp
    {
        public ggCreateIFCMaterialLayer()
          : base("AddIFCMaterialLayer", "MatLayer", "Create IfcMaterialLayer", ggLibraryInfo.kT, "IFC-Inspector") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Material", "Material", "IfcMaterial", GH_ParamAccess.item);
            int index2 = pManager.AddNumberParameter("Thickness", "Thickness", "Thickness", GH_ParamAccess.item);
            int index3 = pManager.AddBooleanParameter("IsVentilated", "IsVentilated", "IsVentilated", GH_ParamAccess.item, false);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Category", "Category", "Category for IfcMaterialLayer", GH_ParamAccess.item, "");
            pManager.AddNumberParameter("Priority", "Priority", "Priority of layer", GH_ParamAccess.item);
            // Inputs 0, 3, 4, 5 and 6 are optional. Thickness (1) is required, and IsVentilated
            // (2) has a default of false.
            pManager[index].Optional = pManager[index + 3].Optional = pManager[index + 4].Optional = pManager[index + 5].Optional = pManager[index + 6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Layer", "Layer", "IfcMaterialLayer", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCMaterial ghMaterial = null;
                IfcMaterial material = null;
                // db starts as the shared database and is replaced by the material's database when
                // a material is given. That way the layer is built in the same database as its
                // material.
                ZenviNia.Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
                if (DA.GetData(0, ref ghMaterial))
                {
                    material = (IfcMaterial)ghMaterial.Value;
                    db = material.Database;
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Material [0] is required");
                double thickness = 0;
                // Without a thickness, nothing is created and no output is set.
                if (DA.GetData(1, ref thickness))
                {
                    // This check applies only to releases before IFC4. It reports an error, but
                    // the layer is still created.
                    if (db.Release < ReleaseVersion.IFC4 && thickness < db.Tolerance)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Thickness < Tolerance, please check units");
                    bool bIsVentilated = false;
                    DA.GetData(2, ref bIsVentilated);
                    string name = "", description = "", category = "";
                    double priority = 0;
                    DA.GetData(3, ref name);
                    DA.GetData(4, ref description);
                    DA.GetData(5, ref category);
                    IfcMaterialLayer layer = null;
                    if (material != null)
                        layer = new IfcMaterialLayer(material, thickness, name) { Description = description, Category = category };
                    else
                        layer = new IfcMaterialLayer(db, thickness, name) { Description = description, Category = category };
                    if (DA.GetData(6, ref priority))
                        layer.Priority = (int)(100 * priority);
                    if (bIsVentilated)
                        layer.IsVentilated = IfcLogicalEnum.TRUE;
                    DA.SetData(0, new GH_IFCMaterialLayer(layer));
                    // This overload of setData takes the layer itself, unlike the StepId-list form
                    // used by the other components.
                    setData(layer);
                }
            }
            catch (Exception e)
            {
                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("F37AF9ED-8AEC-455F-9E59-971D0A9AB8EA"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.prireVik_WindowMaterialConstituentSet; } }
    }
    public class ggCreateIFCMaterialLayerSS : ggGHComp
    {
        public ggCreateIFCMaterialLayerSS()
          : base("CreateIFCMaterialLayerSS", "MaterialLayerSS", "Create IfcMaterialLayerSetUsage SS", ggLibraryInfo.kT, "IFC-Inspector") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Material", "Material", "IfcMaterial", GH_ParamAccess.item);
            // Only the material input is optional. Thickness is required, and IsVentilated has a
            // default of false.
            pManager[0].Optional = true;
            int index2 = pManager.AddNumberParameter("Thickness", "Thickness", "Thickness of the layer [IFC.MeasureToMetre]", GH_ParamAccess.item);
            int index3 = pManager.AddBooleanParameter("IsVentilated", "IsVentilated", "IsVentilated", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Layer", "Layer", "IfcMaterialLayerSetUsage layer", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCMaterial ghMaterial = null;
                IfcMaterial material = null;
                if (DA.GetData(0, ref ghMaterial))
                {
                    material = (IfcMaterial)ghMaterial.Value;
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Material[0] is required");
                GH_Number ghThickness = null;
                // Thickness is read as a GH_Number and used as given, with no tolerance check.
                // When it is missing, no layer or output is produced.
                if (DA.GetData(1, ref ghThickness))
                {
                    GH_Boolean ghIsVentilated = null;
                    DA.GetData(2, ref ghIsVentilated);
                    // The layer is always created with an empty name.
                    IfcMaterialLayer layer = material == null ? new IfcMaterialLayer(belvaFenPriority.Instance.Database, ghThickness.Value, "") : new IfcMaterialLayer(material, ghThickness.Value, "");
                    // The null check covers the case where the IsVentilated input cannot be read.
                    // Only true sets the flag.
                    if (ghIsVentilated != null && ghIsVentilated.Value)
                        layer.IsVentilated = IfcLogicalEnum.TRUE;
                    setData(layer);
                    DA.SetData(0, new GH_IFCMaterialLayer(layer));
                }
            }
            catch (Exception e)
            {
                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("7B9DDC80-6E60-47EA-B189-94C14018290E"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggPset_M_StlGen; } }
    }
}
