/*
 * Grasshopper components that build the IFC unit objects: measures with a unit, SI units, derived
 * units and their elements, and conversion-based units, plus one component that swaps a unit
 * inside a context's unit set. Data flows along a chain: an SI or conversion-based unit feeds a
 * derived unit element, a list of those feeds a derived unit, and any unit can be paired with a
 * value or put into a context. The SI and conversion-based units are created in the shared model
 * reached through belvaFenPriority.Instance.Database, so they belong to that model rather than to
 * the component. Each ggGHComp component calls base.SolveInstance before reading inputs and passes
 * the object it built to setData.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Pairs an IFC value with an IFC unit; both inputs are required and the component stops with
    /// no output if either cannot be read as the expected wrapper type.
    /// </summary>
    public class ggCreateIFCMeasureWithUnit : ggGHComp
    {

        public ggCreateIFCMeasureWithUnit() : base(Lab.Prefix + "Create IFC Measure With Unit", "MeasureUnit", "Create Instance of IfcMeasureWithUnit", Lab.Category, Lab.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Value", "value", "Value", GH_ParamAccess.item);
            pManager.AddGenericParameter("Unit", "Unit", "Unit", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("MeasureWithUnit", "MsrUnit", "Instance of IfcMeasureWithUnit", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCValue value = null;
            if (!DA.GetData(0, ref value))
                return;
            GH_IFCUnit unit = null;
            if (!DA.GetData(1, ref unit))
                return;
            // The wrappers' IfcValue and IfcUnit are passed straight through, so the new measure
            // holds the same value and unit objects that came in.
            IfcMeasureWithUnit mTU = new IfcMeasureWithUnit(value.IfcValue, unit.IfcUnit);
            DA.SetData(0, new GH_IFCMeasureWithUnit(mTU));
            setData(mTU);
        }
        public override Guid ComponentGuid { get { return new Guid("2a93506e-d241-450c-8dc9-b21ecda3b126"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }

    /// <summary>
    /// Builds an IfcSIUnit from three integer inputs, maps the local enums onto the library's enums
    /// by name, and forces the unit type to agree with a metre, square metre or cubic metre name.
    /// </summary>
    public class ggCreateIFCSIUnit : ggGHComp
    {
        /// <summary>
        /// Names match IfcSIPrefix member names so the name-based TryParse below can map them; NONE
        /// is at index 16, which the Prefix input uses as its default.
        /// </summary>
        public enum SIPrefix { EXA, PETA, TERA, GIGA, MEGA, KILO, HECTO, DECA, DECI, CENTI, MILLI, MICRO, NANO, PICO, FEMTO, ATTO , NONE };
        /// <summary>
        /// Order sets the integers users enter: LENGTHUNIT is index 15, the Unit input's default,
        /// and AREAUNIT is index 2.
        /// </summary>
        public enum UnitEnum { ABSORBEDDOSEUNIT, AMOUNTOFSUBSTANCEUNIT, AREAUNIT, DOSEEQUIVALENTUNIT, ELECTRICCAPACITANCEUNIT, ELECTRICCHARGEUNIT, ELECTRICCONDUCTANCEUNIT, ELECTRICCURRENTUNIT, ELECTRICRESISTANCEUNIT, ELECTRICVOLTAGEUNIT, ENERGYUNIT, FORCEUNIT, FREQUENCYUNIT, ILLUMINANCEUNIT, INDUCTANCEUNIT, LENGTHUNIT, LUMINOUSFLUXUNIT, LUMINOUSINTENSITYUNIT, MAGNETICFLUXDENSITYUNIT, MAGNETICFLUXUNIT, MASSUNIT, PLANEANGLEUNIT, POWERUNIT, PRESSUREUNIT, RADIOACTIVITYUNIT, SOLIDANGLEUNIT, THERMODYNAMICTEMPERATUREUNIT, TIMEUNIT, VOLUMEUNIT, USERDEFINED };

        public ggCreateIFCSIUnit() : base(Lab.Prefix + "Create IFC SI Unit", "SIUnit", "Create a new IfcSIUnit", Lab.Category, Lab.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            string[] enumNames = Enum.GetNames(typeof(UnitEnum));
            // The enum names are appended to the description and attached as named values, so
            // users can pick a name instead of typing an index.
            pManager.AddIntegerParameter("Unit", "Unit", "Unit" + ggGHBasic.ListPaths(enumNames), GH_ParamAccess.item, 15);
            ggGHBasic.AddNamedValues(pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer, enumNames);

            enumNames = Enum.GetNames(typeof(SIPrefix));
            pManager.AddIntegerParameter("Prefix", "Prfx", "Prefix" + ggGHBasic.ListPaths(enumNames), GH_ParamAccess.item, 16);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, enumNames);

            enumNames = Enum.GetNames(typeof(IfcSIUnitName));
            // The default of 15 indexes IfcSIUnitName, an enum separate from the UnitEnum above.
            pManager.AddIntegerParameter("Name", "nm", "Name" + ggGHBasic.ListPaths(enumNames), GH_ParamAccess.item, 15);
            ggGHBasic.AddNamedValues(pManager[2] as Grasshopper.Kernel.Parameters.Param_Integer, enumNames);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcSIUnit", "sUnit", "IfcSIUnit", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These defaults give a plain metre length unit with no prefix when no input supplies
            // data.
            UnitEnum unit = UnitEnum.LENGTHUNIT;
            IfcUnitEnum unitType = IfcUnitEnum.LENGTHUNIT;
            SIPrefix preFix = SIPrefix.NONE;
            IfcSIPrefix prefixType = IfcSIPrefix.NONE;
            IfcSIUnitName unitName = IfcSIUnitName.METRE;
            base.SolveInstance(DA);
            int value = 0;
            if (DA.GetData(0, ref value))
            {
                try
                {
                    unit = (UnitEnum)value;
                    // The conversion goes through the member name, so it depends on UnitEnum and
                    // IfcUnitEnum spelling each member the same way; when TryParse fails it sets
                    // unitType to the default IfcUnitEnum value rather than leaving LENGTHUNIT.
                    Enum.TryParse(unit.ToString(), out unitType);
                }
                catch (Exception)
                {
                }
            }

            // The same variable is reused for each input; the branch only runs when this input
            // supplied a new value.
            if (DA.GetData(1, ref value))
            {
                try
                {
                    preFix = (SIPrefix)value;
                    // SIPrefix.NONE maps to IfcSIPrefix.NONE by name, which is how the default of
                    // 16 ends up meaning no prefix.
                    Enum.TryParse(preFix.ToString(), out prefixType);
                }
                catch (Exception)
                {
                }
            }

            if (DA.GetData(2, ref value))
            {
                try
                {
                    unitName = (IfcSIUnitName)value;
                }
                catch (Exception)
                {
                }
            }

            // For the three base metric names the unit type is overwritten to match the name, with
            // a warning; for example, name SQUARE_METRE with Unit LENGTHUNIT gives a warning and
            // an AREAUNIT unit, while other names keep the chosen type unchanged.
            if (unitName == IfcSIUnitName.METRE)
            {
                if (unitType != IfcUnitEnum.LENGTHUNIT)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "IFC4 Allows only SELECT value SI_Unit");
                    unitType = IfcUnitEnum.LENGTHUNIT;
                }
            }
            else if (unitName == IfcSIUnitName.SQUARE_METRE)
            {
                if (unitType != IfcUnitEnum.AREAUNIT)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "IFC4 Allows only SELECT value SI_Unit");
                    unitType = IfcUnitEnum.AREAUNIT;
                }
            }
            else if (unitName == IfcSIUnitName.CUBIC_METRE)
            {
                if (unitType != IfcUnitEnum.VOLUMEUNIT)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "IFC4 Allows only SELECT value SI_Unit");
                    unitType = IfcUnitEnum.VOLUMEUNIT;
                }
            }

            // The unit is created in the shared model held by belvaFenPriority.Instance.
            IfcSIUnit siUnit = new IfcSIUnit(belvaFenPriority.Instance.Database, unitType, prefixType, unitName);
            // setData receives the unit before the validity check, so it runs even when the check
            // below ends the solve without output.
            setData(siUnit);

            // An invalid unit is reported as an error and nothing is written to the output.
            if (!siUnit.isValid())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid settings: SI_UNIT");
                return;
            }
            DA.SetData(0, new GH_IFCNamedUnit(siUnit));
        }

        public override Guid ComponentGuid { get { return new Guid("9B284108-2921-4B47-9CDF-F88598DC317F"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    } 

    /// <summary>
    /// Builds an IfcDerivedUnit from a list of derived unit elements, an optional type index and
    /// optional user-defined type and name texts.
    /// </summary>
    public class ggCreateIFCDerivedUnit : ggGHComp
    {
        public ggCreateIFCDerivedUnit() : base(Lab.Prefix + "Create IFC Derived Unit", "DrvUnit", "Create a new IfcDerivedUnit", Lab.Category, Lab.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Elements", "Elms", "Elements of IfcDerivedUnitElement", GH_ParamAccess.list);
            string[] enumNames = Enum.GetNames(typeof(IfcDerivedUnitEnum));
            pManager.AddIntegerParameter("Type", "Tp", "Type" + ggGHBasic.ListPaths(enumNames), GH_ParamAccess.item);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, enumNames);
            pManager.AddTextParameter("UserDefinedType", "UDT", "UserDefinedType", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            // Only the Elements list is required; the type, user-defined type and name may be left
            // unconnected.
            pManager[2].Optional = pManager[3].Optional = pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("DerivedUnit", "dUnit", "DerivedUnit", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCDerivedUnitElement> values = new List<GH_IFCDerivedUnitElement>();
            // With no element list the component stops and writes no output.
            if (!DA.GetDataList(0, values))
                return;
            // If Type is not supplied, the unit type stays the enum's default value.
            IfcDerivedUnitEnum unitType = default(IfcDerivedUnitEnum);
            int value = 0;
            if (DA.GetData(1, ref value))
            {
                try
                {
                    unitType = (IfcDerivedUnitEnum)value;
                }
                catch (Exception)
                {
                }

            }
            // Each wrapper's Value is cast with as, so an item that does not hold an
            // IfcDerivedUnitElement becomes a null entry in the list instead of raising an error.
            IfcDerivedUnit dUnit = new IfcDerivedUnit(values.ConvertAll(x => x.Value as IfcDerivedUnitElement), unitType);
            string UDT = "";
            string name = "";
            // The user-defined type and name are assigned only when their inputs supply text;
            // otherwise the unit keeps whatever its constructor set.
            if (DA.GetData(2, ref UDT))
                dUnit.UserDefinedType = UDT;
            if (DA.GetData(3, ref name))
                dUnit.Name = name;
            DA.SetData(0, new GH_IFCDerivedUnit(dUnit));
            setData(dUnit);
        }
        public override Guid ComponentGuid { get { return new Guid("307C1FCD-DEFD-446D-8EB8-42F867836108"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Combines one named unit with an integer exponent into an IfcDerivedUnitElement, the building
    /// block the derived unit component takes as a list; for example, metre with exponent 2
    /// describes an area term.
    /// </summary>
    public class ggCreateIFCDerivedUnitElement : ggGHComp
    {
        public ggCreateIFCDerivedUnitElement() : base(Lab.Prefix + "Create IFC Derived Unit Element", "DrvUnitEl", "Create a new IfcDerivedUnitElement", Lab.Category, Lab.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("NamedUnit", "nUnit", "NamedUnit", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Exponent", "E", "Exponent", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("DerivedUnitElement", "dUnitEl", "DerivedUnitElement", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCNamedUnit namedUnit = null;
            // Both the named unit and the exponent are required; a missing exponent stops the
            // solve instead of falling back to 0.
            if (!DA.GetData(0, ref namedUnit))
                return;
            int exponent = 0;
            if (!DA.GetData(1, ref exponent))
                return;
            // Because of the as cast, a wrapper whose value is not an IfcNamedUnit passes null as
            // the unit.
            IfcDerivedUnitElement dUnitEl = new IfcDerivedUnitElement(namedUnit.Value as IfcNamedUnit, exponent);
            setData(dUnitEl);
            DA.SetData(0, new GH_IFCDerivedUnitElement(dUnitEl));
        }
        public override Guid ComponentGuid { get { return new Guid("60B8B484-5FF7-4488-976A-907606353A94"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Creates one of the library's predefined conversion-based units, picked by index into
    /// IfcConversionBasedUnit.CommonUnitName, through the shared model's factory.
    /// </summary>
    public class prireVikConversionBasedUnit : ggGHComp
    {
        public prireVikConversionBasedUnit() : base(Lab.Prefix + "Create IFC Conversion Based Unit", "CnvrsnBaseUnit", "Create an instance of IfcConversionBasedUnit", Lab.Category, Lab.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            string[] enumNames = Enum.GetNames(typeof(IfcConversionBasedUnit.CommonUnitName));
            // The default of 29 indexes CommonUnitName and is used when nothing is connected.
            pManager.AddIntegerParameter("Unit Type", "UnitType", "Unit Type" + ggGHBasic.ListPaths(enumNames), GH_ParamAccess.item, 29);
            ggGHBasic.AddNamedValues(pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer, enumNames);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("UnitConversion", "uConv", "Unit Conversion", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            int value = 0;
            if (!DA.GetData(0, ref value))
                return;
            // The integer is cast directly to the enum with no range check, so the factory
            // receives whatever value was entered.
            IfcConversionBasedUnit.CommonUnitName unitType = (IfcConversionBasedUnit.CommonUnitName)value;
            // The factory creates the unit in the shared model from belvaFenPriority.Instance
            // rather than as a standalone object.
            IfcConversionBasedUnit uc = belvaFenPriority.Instance.Database.Factory.ConversionUnit(unitType);
            DA.SetData(0, new GH_IFCNamedUnit(uc));
            setData(uc);
            // setData is called twice, first with the unit and then with its conversion factor, so
            // both objects go to the base class.
            setData(uc.ConversionFactor);
        }
        public override Guid ComponentGuid { get { return new Guid("BD771F7C-96C6-468A-BED5-FAF10A0B7C71"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Replaces a named unit in an existing context's unit set and passes the context on.
    /// </summary>
    public class prireVikReplaceUnit : ggGHComp
    {
        public prireVikReplaceUnit() : base(Lab.Prefix + "Replace IFC Conversion Based Unit", "ReplcUnit", "Replace an IfcConversionBasedUnit in an IfcContext", Lab.Category, Lab.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Context", "Cntxt", "Context", GH_ParamAccess.item);
            pManager.AddGenericParameter("ConversionBasedUnit", "CnvUnit", "ConversionBasedUnit", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Context", "Cntxt", "Context", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCContext context = null;
            // Without a context the solve stops with no output.
            if (!DA.GetData(0, ref context))
                return;
            GH_IFCNamedUnit unit = null;
            // If no unit is supplied the context is not passed on at all, so downstream components
            // get no data rather than the unchanged context.
            if (DA.GetData(1, ref unit))
            {
                IfcNamedUnit nu = unit.IfcUnit as IfcNamedUnit;
                (context.Value as IfcContext).UnitsInContext.replace (nu);
                // The output is the same wrapper that came in, now pointing at the changed
                // context, not a copy of it.
                DA.SetData(0, context);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("2E20CC58-87EF-4AE4-A02F-CFBCF55F8C94"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
