/*
 * Builds an IFC property set of thermal and HVAC requirements for a space from eighteen optional
 * Grasshopper inputs. SolveInstance reads each input by index, and for every supplied value
 * creates an IfcPropertySingleValue of a matching measure type in the shared database. Each
 * property is added to one shared assignment list. The collected properties and that list then
 * form a property set, the list is passed to setData, and the set goes to the single output.
 * Values are stored without unit conversion, and the stored property names come from the
 * constructor calls, which do not always repeat the input names.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSpaceThermalRequirementsPset : ggGHComp
    {
        /// <summary>
        /// The category and subcategory arguments place this component in the same IFC subcategory
        /// as the occupancy Pset component.
        /// </summary>
        public ggCreateIFCSpaceThermalRequirementsPset() : base(ggGHConstants.NamePrefix + "038fe7cd-853f-4806-9bd9-965b677d259f", "IFCSpaceThermalRequirementsPset", "Create IfcSpaceThermalRequirements (Legacy)", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        /// <summary>
        /// SolveInstance reads inputs by position, so the registration order here is a contract:
        /// inserting or moving an input shifts every index read after it.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("CoolingSetpointTemperature", "CoolingSetpointTemperature", "CoolingSetpointTemperature", GH_ParamAccess.item);
            pManager.AddNumberParameter("HeatingSetpointTemperature", "HeatingSetpointTemperature", "HeatingSetpointTemperature", GH_ParamAccess.item);
            pManager.AddNumberParameter("MechanicalCoolingDesignAirflow", "MechanicalCoolingDesignAirflow", "MechanicalCoolingDesignAirflow", GH_ParamAccess.item);
            pManager.AddNumberParameter("MechanicalCoolingDesignCapacity", "MechanicalCoolingDesignCapacity", "MechanicalCoolingDesignCapacity", GH_ParamAccess.item);
            pManager.AddNumberParameter("MechanicalCoolingDesignFlowrate", "MechanicalCoolingDesignFlowrate", "MechanicalCoolingDesignFlowrate", GH_ParamAccess.item);
            pManager.AddNumberParameter("MechanicalHeatingDesignAirflow", "MechanicalHeatingDesignAirflow", "MechanicalHeatingDesignAirflow", GH_ParamAccess.item);
            pManager.AddNumberParameter("MechanicalHeatingDesignCapacity", "MechanicalHeatingDesignCapacity", "MechanicalHeatingDesignCapacity", GH_ParamAccess.item);
            pManager.AddNumberParameter("MechanicalHeatingDesignFlowrate", "MechanicalHeatingDesignFlowrate", "MechanicalHeatingDesignFlowrate", GH_ParamAccess.item);
            pManager.AddNumberParameter("UnderfloorHeatingDesignCapacity", "UnderfloorHeatingDesignCapacity", "UnderfloorHeatingDesignCapacity", GH_ParamAccess.item);
            pManager.AddNumberParameter("UnderfloorHeatingDesignFlowrate", "UnderfloorHeatingDesignFlowrate", "UnderfloorHeatingDesignFlowrate", GH_ParamAccess.item);
            pManager.AddNumberParameter("UnderfloorHeatingDesignInletTemperature", "UnderfloorHeatingDesignInletTemperature", "UnderfloorHeatingDesignInletTemperature", GH_ParamAccess.item);
            pManager.AddNumberParameter("UnderfloorHeatingDesignOutletTemperature", "UnderfloorHeatingDesignOutletTemperature", "UnderfloorHeatingDesignOutletTemperature", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsNaturallyConditioned", "IsNaturallyConditioned", "IsNaturallyConditioned", GH_ParamAccess.item);
            pManager.AddBooleanParameter("VentilationByNaturalMeans", "VentilationByNaturalMeans", "VentilationByNaturalMeans", GH_ParamAccess.item);
            pManager.AddIntegerParameter("TotalNumberOfFansExhaust", "TotalNumberOfFansExhaust", "TotalNumberOfFansExhaust", GH_ParamAccess.item);
            pManager.AddIntegerParameter("TotalNumberOfFansSupply", "TotalNumberOfFansSupply", "TotalNumberOfFansSupply", GH_ParamAccess.item);
            pManager.AddBooleanParameter("HasControlForRelativeHumidity", "HasControlForRelativeHumidity", "HasControlForRelativeHumidity", GH_ParamAccess.item);
            pManager.AddBooleanParameter("HasHumidityControl", "HasHumidityControl", "HasHumidityControl", GH_ParamAccess.item);
            ParameterAreaUnit auArea = new ParameterAreaUnit();
            // The unit parameter starts with a persistent value of 0, and its named values are the
            // Units.Area enum names, so the list shows one entry per enum member.
            auArea.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(0));
            ggGHBasic.AddNamedValues(auArea, Enum.GetNames(typeof(Units.Area)));
            pManager.AddParameter(auArea, "UnderfloorHeatingLoopSpacing", "UnderfloorHeatingLoopSpacing", "UnderfloorHeatingLoopSpacing", GH_ParamAccess.item);
            // Indices 0–17 are made optional, so any subset of the property inputs may be left
            // unconnected; index 18 keeps its persistent default.
            for (int i = 0; i < 18; i++)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pset", "Pset", "Pset", GH_ParamAccess.item);
        }
        /// <summary>
        /// Properties are added in the order of the checks below, not in connection order. A set is
        /// emitted only when at least one property was created.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Every wrapper starts as null. GetData leaves a reference untouched when its optional
            // input has no data, so a null here later means the value was not supplied.
            GH_Number ghNumberCoolingSetpointTemperature = null, ghNumberHeatingSetpointTemperature = null, ghNumberMechanicalCoolingDesignAirflow = null, ghNumberMechanicalCoolingDesignCapacity = null, ghNumberMechanicalCoolingDesignFlowrate = null, ghNumberMechanicalHeatingDesignAirflow = null, ghNumberMechanicalHeatingDesignCapacity = null, ghNumberMechanicalHeatingDesignFlowrate = null, ghNumberUnderfloorHeatingDesignCapacity = null, ghNumberUnderfloorHeatingDesignFlowrate = null, ghNumberUnderfloorHeatingDesignInletTemperature = null, ghNumberUnderfloorHeatingDesignOutletTemperature = null;
            GH_Integer ghTotalNumberOfFansExhaust = null, ghTotalNumberOfFansSupply = null;
            GH_Boolean ghIsNaturallyConditioned = null, ghVentilationByNaturalMeans = null, ghHasControlForRelativeHumidity = null, ghHasHumidityControl = null;
            // These indices must match the registration order: twelve numbers at 0–11, two
            // booleans at 12–13, two integers at 14–15 and two booleans at 16–17.
            DA.GetData(0, ref ghNumberCoolingSetpointTemperature);
            DA.GetData(1, ref ghNumberHeatingSetpointTemperature);
            DA.GetData(2, ref ghNumberMechanicalCoolingDesignAirflow);
            DA.GetData(3, ref ghNumberMechanicalCoolingDesignCapacity);
            DA.GetData(4, ref ghNumberMechanicalCoolingDesignFlowrate);
            DA.GetData(5, ref ghNumberMechanicalHeatingDesignAirflow);
            DA.GetData(6, ref ghNumberMechanicalHeatingDesignCapacity);
            DA.GetData(7, ref ghNumberMechanicalHeatingDesignFlowrate);
            DA.GetData(8, ref ghNumberUnderfloorHeatingDesignCapacity);
            DA.GetData(9, ref ghNumberUnderfloorHeatingDesignFlowrate);
            DA.GetData(10, ref ghNumberUnderfloorHeatingDesignInletTemperature);
            DA.GetData(11, ref ghNumberUnderfloorHeatingDesignOutletTemperature);
            DA.GetData(12, ref ghIsNaturallyConditioned);
            DA.GetData(13, ref ghVentilationByNaturalMeans);
            DA.GetData(14, ref ghTotalNumberOfFansExhaust);
            DA.GetData(15, ref ghTotalNumberOfFansSupply);
            DA.GetData(16, ref ghHasControlForRelativeHumidity);
            DA.GetData(17, ref ghHasHumidityControl);
            // One assignment list is shared by every property constructor, by the set and by
            // setData, so every entry added while the properties are built reaches setData.
            List<int> lstAssignments = new List<int>();
            List<IfcProperty> lstProperties = new List<IfcProperty>();
            // Setpoint and design water temperatures become IfcThermodynamicTemperatureMeasure
            // with the number passed unchanged, so an input of 24 is stored as 24 in whatever unit
            // the caller used.
            if (ghNumberCoolingSetpointTemperature != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "CoolingDryBulbTemperatureSetpoint", new IfcThermodynamicTemperatureMeasure(ghNumberCoolingSetpointTemperature.Value), lstAssignments));
            if (ghNumberHeatingSetpointTemperature != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "HeatingDryBulbTemperatureSetpoint", new IfcThermodynamicTemperatureMeasure(ghNumberHeatingSetpointTemperature.Value), lstAssignments));
            // Both airflow and waterflow inputs become IfcVolumetricFlowRateMeasure; the property
            // name is the only thing that tells air from water.
            if (ghNumberMechanicalCoolingDesignAirflow != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MechanicalCoolingDesignAirflowRate", new IfcVolumetricFlowRateMeasure(ghNumberMechanicalCoolingDesignAirflow.Value), lstAssignments));
            // Design capacities for cooling, heating and underfloor heating become IfcPowerMeasure
            // without any scaling.
            if (ghNumberMechanicalCoolingDesignCapacity != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MechanicalCoolingDesignCapacityPower", new IfcPowerMeasure(ghNumberMechanicalCoolingDesignCapacity.Value), lstAssignments));
            if (ghNumberMechanicalCoolingDesignFlowrate != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MechanicalCoolingDesignWaterflow", new IfcVolumetricFlowRateMeasure(ghNumberMechanicalCoolingDesignFlowrate.Value), lstAssignments));
            if (ghNumberMechanicalHeatingDesignAirflow != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MechanicalHeatingDesignAirflowRate", new IfcVolumetricFlowRateMeasure(ghNumberMechanicalHeatingDesignAirflow.Value), lstAssignments));
            if (ghNumberMechanicalHeatingDesignCapacity != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MechanicalHeatingDesignCapacityPower", new IfcPowerMeasure(ghNumberMechanicalHeatingDesignCapacity.Value), lstAssignments));
            if (ghNumberMechanicalHeatingDesignFlowrate != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MechanicalHeatingDesignWaterflow", new IfcVolumetricFlowRateMeasure(ghNumberMechanicalHeatingDesignFlowrate.Value), lstAssignments));
            // The underfloor heating values follow the same pattern as the mechanical ones, each
            // under its own property name.
            if (ghNumberUnderfloorHeatingDesignCapacity != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "UnderfloorHeatingDesignCapacityPower", new IfcPowerMeasure(ghNumberUnderfloorHeatingDesignCapacity.Value), lstAssignments));
            if (ghNumberUnderfloorHeatingDesignFlowrate != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "UnderfloorHeatingDesignWaterflow", new IfcVolumetricFlowRateMeasure(ghNumberUnderfloorHeatingDesignFlowrate.Value), lstAssignments));
            if (ghNumberUnderfloorHeatingDesignInletTemperature != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "UnderfloorHeatingDesignInletWaterTemperature", new IfcThermodynamicTemperatureMeasure(ghNumberUnderfloorHeatingDesignInletTemperature.Value), lstAssignments));
            if (ghNumberUnderfloorHeatingDesignOutletTemperature != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "UnderfloorHeatingDesignOutletWaterTemperature", new IfcThermodynamicTemperatureMeasure(ghNumberUnderfloorHeatingDesignOutletTemperature.Value), lstAssignments));
            // The boolean inputs are written as IfcBoolean under the property names given in these
            // calls, which differ from the input names, so code that reads the set must look them
            // up by these strings.
            if (ghIsNaturallyConditioned != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Constantinflux", new IfcBoolean(ghIsNaturallyConditioned.Value), lstAssignments));
            if (ghVentilationByNaturalMeans != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NaturallyVentilated", new IfcBoolean(ghVentilationByNaturalMeans.Value), lstAssignments));
            // Fan counts come from integer inputs and become IfcCountMeasure, so fractional counts
            // cannot arise here.
            if (ghTotalNumberOfFansExhaust != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NumberOfExhaustFansForControl", new IfcCountMeasure(ghTotalNumberOfFansExhaust.Value), lstAssignments));
            if (ghTotalNumberOfFansSupply != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NumberOfSupplyFansForControl", new IfcCountMeasure(ghTotalNumberOfFansSupply.Value), lstAssignments));
            if (ghHasControlForRelativeHumidity != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "OpenBulbOnly", new IfcBoolean(ghHasControlForRelativeHumidity.Value), lstAssignments));
            if (ghHasHumidityControl != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "SingleSKU", new IfcBoolean(ghHasHumidityControl.Value), lstAssignments));
            // If every input was left empty, no set is created and the output receives nothing for
            // this solution.
            if (lstProperties.Count > 0)
            {
                // The set is given a fixed identifier string, separate from the one the occupancy
                // component uses, together with the collected properties and the shared list.
                GH_IFCPropertySet ghPset = new GH_IFCPropertySet(new IfcPropertySet("137c96f6-722a-4f0f-b51b-7091b53c960c", lstProperties, lstAssignments));
                // setData runs only after the set is built, so the list already holds the entries
                // from every property and from the set.
                setData(belvaFenPriority.Instance.Database, lstAssignments);
                // The GH_IFCPropertySet wrapper is placed on the single generic output at index 0.
                DA.SetData(0, ghPset);
            }
        }
        /// <summary>
        /// Grasshopper uses this fixed ComponentGuid to recognise the component in saved files, so
        /// changing it would orphan existing instances.
        /// </summary>
        public override Guid ComponentGuid => new Guid("dba35b65-b388-4773-b2c2-e626de93a3a4");
        /// <summary>
        /// This component shares the vgh icon resource with the occupancy Pset component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
}
