/*
 * Two Grasshopper components that each turn their input values into an IFC property set and output
 * it wrapped for the canvas. The building component reads fourteen optional values plus an area
 * unit. It wraps each supplied value in its own single-value property on the shared database,
 * collecting step ids in one list, and emits a Pset_BuildingCommon only if at least one property
 * was made. The column component binds a Pset_ColumnCommon to the first input column, fills it
 * through setters, and relates any further columns to the same set. Its angle units depend on
 * flags that BeforeSolveInstance reads before SolveInstance runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Builds Pset_BuildingCommon without any host object: the properties are created one by one
    /// and then gathered into a free-standing property set.
    /// </summary>
    public class ggCreateIFCBuildingCommonPset : ggGHComp
    {
        public ggCreateIFCBuildingCommonPset()
          : base("ggCreateIFCPset_BuildingCommon", "P_BuildingCommon", "Create IFC Property Set Building Common", belvaFenPriority.Instance.Description, "07_PropertySets")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }

        /// <summary>
        /// SolveInstance reads these inputs purely by index 0 to 14, so inserting or reordering a
        /// parameter here shifts every value read there.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            /*0*/pManager.AddTextParameter("Reference", "Reference", "DATATYPE IfcIdentifier - Reference or identification of the object within a particular external context or system", GH_ParamAccess.item);
            /*1*/pManager.AddTextParameter("BIMExecutionPlan", "BIMExecutionPlan", "DATATYPE IfcIdentifier - This property is used\n\tto indicate the BIM execution plan of the building", GH_ParamAccess.item);
            /*2*/pManager.AddBooleanParameter("IsExternal", "IsExternal", "DATATYPE IfcBoolean - Indication of whether the building is located external or internal to the construction works. True means an external building, False means an internal building, Unset means that this information is not available.", GH_ParamAccess.item);
            /*3*/pManager[pManager.AddTextParameter("ConstructionMethod", "ConstructionMethod", "DATATYPE IfcLabel - The construction method used to construct the building", GH_ParamAccess.item)].Optional = true;
            /*4*/pManager.AddTextParameter("Label", "Label", "DATATYPE IfcLabel", GH_ParamAccess.item);
            /*5*/pManager.AddBooleanParameter("IsPermanent", "IsPermanent", "DATATYPE IfcBoolean - A flag indicating whether a building has been provisioned to have a core lifetime.", GH_ParamAccess.item);
            /*6*/pManager.AddBooleanParameter("IsPermanentID", "IsPermanentID", "DATATYPE IfcBoolean - A flag indicating whether a building identification has been provisioned to a building to have a core lifetime. True means permanent, False means temporary, Unset means that this information is not available.", GH_ParamAccess.item);
            /*7*/pManager.AddTextParameter("OccupancyType", "OccupancyType", "DATATYPE IfcLabel - The type of occupancy of the building, e.g. according to functional classifications.", GH_ParamAccess.item);
            /*8*/pManager.AddNumberParameter("GrossPlannedArea", "GrossPlannedArea", "DATATYPE IfcAreaMeasure - This property is used\n\tto indicate the gross area of the building as designed based on the project requirement.", GH_ParamAccess.item);
            /*9*/pManager.AddNumberParameter("NetPlannedArea", "NetPlannedArea", "DATATYPE IfcAreaMeasure - This property is used\n\tto indicate the net area of the building as designed based on the project requirement.", GH_ParamAccess.item);
            /*10*/pManager.AddIntegerParameter("YearOfConstruction", "YearOfConstruction", "DATATYPE IfcInteger - The year of construction. This is the year when construction of the building was (at least substantially) completed.", GH_ParamAccess.item);
            /*11*/pManager.AddTextParameter("YearOfConstructionComments", "YearOfConstructionComments", "DATATYPE IfcLabel - Comment on the year of construction. IfcAnnotation", GH_ParamAccess.item);
            /*12*/pManager[pManager.AddTextParameter("FireProtectionClass", "FireProtectionClass", "DATATYPE IfcLabel - The fire protection class that applies to a building. A selection from a national classification scheme.", GH_ParamAccess.item)].Optional = true;
            /*13*/ParamIfcLogical a = new ParamIfcLogical();
            // The named values let the integer input be picked by enum name, and the persistent
            // value 2 means this input always holds data unless the user clears it.
            ggGHBasic.AddNamedValues(a, Enum.GetNames(typeof(IfcLogicalEnum)));
            a.PersistentData.Append(new GH_Integer(2));
            pManager.AddParameter(a, "MainPlaneCorrectionFactor", "MainPlaneCorrectionFactor", "DATATYPE IfcLogical - Set to false because the Main Plane Correction Factor always equals 1", GH_ParamAccess.item);

            // All first fourteen inputs end up optional, which makes the two earlier Optional
            // flags on inputs 3 and 12 redundant but harmless; an empty input simply produces no
            // property.
            IGH_Param h = pManager[0], h1 = pManager[1], h2 = pManager[2], h3 = pManager[3], h4 = pManager[4],
                h5 = pManager[5], h6 = pManager[6], h7 = pManager[7], h8 = pManager[8], h9 = pManager[9],
                h10 = pManager[10], h11 = pManager[11], h12 = pManager[12], h13 = pManager[13];
            h.Optional = h1.Optional = h2.Optional = h3.Optional = h4.Optional = h5.Optional = h6.Optional = h7.Optional = h8.Optional = h9.Optional = h10.Optional = h11.Optional = h12.Optional = h13.Optional = true;

            /*14*/ParameterAreaUnit u = new ParameterAreaUnit();
            // Defaulting to m2 means DA.GetData(14) normally succeeds and the area factor stays 1
            // unless the user picks another unit.
            u.PersistentData.Append(new GH_Integer((int)Units.Area.m2));
            ggGHBasic.AddNamedValues(u, Enum.GetNames(typeof(Units.Area)));
            pManager.AddParameter(u, "AreaUnit", "AreaUnit", "AreaUnit", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("IfcPset", "Pset", "IFC Pset_BuildingCommon", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base call runs first so any state it prepares is in place before values are read
            // and setData is called.
            base.SolveInstance(DA);
            // Null is the "not supplied" marker: GetData leaves the reference untouched when an
            // optional input is empty, so each null check below decides whether a property is
            // written.
            GH_String reference = null, bep = null, ConstructionMethod = null, label = null, FireProtectionClass = null, OccupancyType = null, YearOfConstructionComments =null;
            GH_Boolean external = null, permanent = null, permanentid = null;
            GH_Number grossplannedarea = null, netplannedarea = null;
            // A year of -1 marks "no input"; the check further down writes the year only when it
            // is zero or greater, so negative years are never stored.
            int yearOfConstruction = -1;
            // The same integer is reused for the logical input and the area unit; input 14 only
            // overwrites it when it has data.
            int inlogicals = 0;
            IfcLogicalEnum corFactor = IfcLogicalEnum.UNKNOWN;
            DA.GetData(0, ref reference);
            DA.GetData(1, ref bep);
            DA.GetData(2, ref external);
            DA.GetData(3, ref ConstructionMethod);
            DA.GetData(4, ref label);
            DA.GetData(5, ref permanent);
            DA.GetData(6, ref permanentid);
            DA.GetData(7, ref OccupancyType);
            DA.GetData(8, ref grossplannedarea);
            DA.GetData(9, ref netplannedarea);
            DA.GetData(10, ref yearOfConstruction);
            DA.GetData(11, ref YearOfConstructionComments);
            DA.GetData(12, ref FireProtectionClass);
            // If input 13 is empty, inlogicals keeps its initial 0 and that value is what gets
            // cast below.
            DA.GetData(13, ref inlogicals);
            // Casting an int to an enum in C# does not throw even for values outside the named
            // members, so the result is whatever integer arrived, typed as IfcLogicalEnum.
            try { corFactor = (IfcLogicalEnum)inlogicals; }
            catch (Exception) {}
            Units.Area au = Units.Area.m2;
            if (DA.GetData(14, ref inlogicals))
            {
                try { au = (Units.Area)inlogicals; }
                catch (Exception) { }
            }
            // Areas are scaled by the unit factor; with m2 the factor stays 1, so a gross area of
            // 250 is written as 250.
            double area = 1;
            if (au != Units.Area.m2)
                area = Units.getAreaUnitFactor(au);
            // One ids list is handed to every property constructor, then to the property set and
            // to setData, so all created entities travel together.
            List<int> ids = new List<int>();
            List<IfcProperty> props = new List<IfcProperty>();
            // Each block below adds a property only when its input was supplied, so the set holds
            // just the values the user gave, in this fixed order.
            if (reference != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference", new IfcIdentifier(reference.Value), ids));
            if (bep != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "BIMExecutionPlan", new IfcIdentifier(bep.Value), ids));
            if (external != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsExternal", new IfcBoolean(external.Value), ids));
            if (ConstructionMethod != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ConstructionMethod", new IfcLabel(ConstructionMethod.Value), ids));
            if (label != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Label", new IfcLabel(label.Value), ids));
            if (permanent != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsPermanent", new IfcBoolean(permanent.Value), ids));
            if (permanentid != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsPermanentID", new IfcBoolean(permanentid.Value), ids));
            if (OccupancyType != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "OccupancyType", new IfcLabel(OccupancyType.Value), ids));
            // Both planned areas use the same factor derived above, so gross and net are always in
            // the same unit.
            if (grossplannedarea != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "GrossPlannedArea", new IfcAreaMeasure(grossplannedarea.Value * area), ids));
            if (netplannedarea != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NetPlannedArea", new IfcAreaMeasure(netplannedarea.Value * area), ids));
            // Zero passes this test, so a year of 0 is written while the -1 default is not.
            if (yearOfConstruction >= 0)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "YearOfConstruction", new IfcInteger(yearOfConstruction), ids));
            if (YearOfConstructionComments != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "YearOfConstructionComments", new IfcLabel(YearOfConstructionComments.Value), ids));
            if (FireProtectionClass != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FireProtectionClass", new IfcLabel(FireProtectionClass.Value), ids));
            // UNKNOWN acts as "leave it out": the MainPlaneCorrectionFactor property is only added
            // for the other logical values.
            if (corFactor != IfcLogicalEnum.UNKNOWN)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MainPlaneCorrectionFactor", new IfcLogical(corFactor), ids));
            // With no supplied inputs nothing is created and output 0 stays empty rather than
            // holding an empty set.
            if (props.Count > 0)
            {
                GH_IFCPropertySet op = new GH_IFCPropertySet(new IfcPropertySet("Pset_BuildingCommon", props, ids));
                // setData receives the database and every id collected by the properties and the
                // set, after the set has been built.
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, op);
            }
        }
        /// <summary>
        /// Grasshopper identifies saved components by this GUID, so changing it breaks existing
        /// definitions that use this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("81b3586a-50a1-4cf3-abfd-9136078b256a"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }
    }
    /// <summary>
    /// Builds Pset_ColumnCommon attached to one or more IfcColumn objects, setting only the
    /// properties whose inputs carry data.
    /// </summary>
    public class ggCreateIFCPset_ColumnCommon : ggPsetBase
    {
        /// <summary>
        /// Cached per solution by BeforeSolveInstance: whether the Slope and Roll inputs are
        /// currently set to degrees.
        /// </summary>
        bool degrees1 = false, degrees2 = false;
        public ggCreateIFCPset_ColumnCommon()
          : base("ggCreateIFCPset_ColumnCommon", "P_ColumnCommon", "Create IFC Property Set Column Common")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// Input 0 is the only required input; without columns SolveInstance produces nothing.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            /*0*/pManager.AddGeometryParameter("IfcColumn", "IfcColumn", "IfcColumn", GH_ParamAccess.list);
            /*1*/pManager[pManager.AddTextParameter("Reference", "Reference", "DATATYPE IfcIdentifier - Reference or identification of the object within a particular external context or system", GH_ParamAccess.item)].Optional = true;
            /*2*/int instatus = pManager.AddIntegerParameter("Status", "Status", "DATATYPE IfcLabel - Status of the physical object as a whole, as described by one of the following indicators: " + ggGHBasic.ListPaths(Enum.GetNames(typeof(PEnum_Status))), GH_ParamAccess.item, 6);
            // The named values map each PEnum_Status name onto the integer input so the user can
            // choose by name.
            ggGHBasic.AddNamedValues(pManager[instatus] as Param_Integer, Enum.GetNames(typeof(PEnum_Status)));

            /*3*/int inslope = pManager.AddAngleParameter("Shape.Slope", "Shape.Slope", "DATATYPE IfcPlaneAngleMeasure - The amount of deviation from being vertical, this might be due to linear creation of a non-vertical column, or due to deviations in execution. Measured positive from the top face of the column in the direction towards the reader of the geometric definition", GH_ParamAccess.item);
            /*4*/int inroll = pManager.AddAngleParameter("Shape.Roll", "Shape.Roll", "DATATYPE IfcPlaneAngleMeasure - The amount of roll from being vertical, this might be due to linear creation of a non-vertical column, or due to deviations in execution.Measured positive from the reference direction used in the placement to the right of the column", GH_ParamAccess.item);
            /*5*/int inext = pManager.AddBooleanParameter("IsExternal", "IsExternal", "DATATYPE IfcBoolean - Indication of whether the type object is meant for use for the external or internal conditions. True means an external condtions, False means an internal condition, Unset means that this information is not available.", GH_ParamAccess.item);
            /*6*/int inthermal = pManager.AddNumberParameter("ThermalTransmittance", "ThermalTransmittance", "DATATYPE IfcThermalTransmittanceMeasure - The thermal transmittance per square metre of projected area (excluding the thermal resistance of the adjacent air films) - in watts per square metre per kelvin. Exterior environment shall be specified as 'External Environment', interior environment shall be specified as 'Internal Environment'. Thermal transmission is from the external to the internal environment. Value might be derived from project specific data or assumed using standardized/regional values.", GH_ParamAccess.item);
            /*7*/int inlbearing = pManager.AddBooleanParameter("LoadBearing", "LoadBearing", "DATATYPE IfcBoolean - Whether the column carries verticle and/or lateral loads besides its own self-weight. If true then the column carries additional loads, if false not. This property is in line with the IfcColumnTypeEnum, so the value true corresponds with the enumeration values COLUMN and CORNERCOLUMN, and false with PIERSTEM.", GH_ParamAccess.item);
            /*8*/int infirerating = pManager.AddTextParameter("FireRating", "FireRating", "DATATYPE IfcLabel - Time a structural element is expected to resist fire before failure.Expected to be based on a national scale, e.g. REI 90.", GH_ParamAccess.item);
            pManager[instatus].Optional = pManager[inroll].Optional = pManager[inslope].Optional = pManager[inext].Optional = pManager[inthermal].Optional = pManager[inlbearing].Optional = pManager[infirerating].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("IfcPset", "Pset", "IFC Pset_ColumnCommon", GH_ParamAccess.item); }
        /// <summary>
        /// Runs once before the solve iterations, so the degree flags are fixed for the whole
        /// solution; it reads inputs 3 and 4 by index, which must stay the Slope and Roll angle
        /// parameters.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            Param_Number pn = Params.Input[3] as Param_Number;
            if (pn != null)
                degrees1 = pn.UseDegrees;
            pn = Params.Input[4] as Param_Number;
            if (pn != null)
                degrees2 = pn.UseDegrees;
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // Everything, including the base call, sits inside the try so any failure becomes
                // an error message on the component instead of an exception.
                base.SolveInstance(DA);
                List<GH_IFCColumn> columns = new List<GH_IFCColumn>();
                // GetDataList returns false when the input is empty, in which case no set is built
                // and nothing is output.
                if (DA.GetDataList(0, columns))
                {
                    int n = columns.Count;
                    if (n > 0)
                    {
                        // The set is created for the first column and uses that column's database;
                        // any other columns are related to it later.
                        IfcColumn c = columns.First().Value as IfcColumn;
                        Pset_ColumnCommon p = new Pset_ColumnCommon(c);
                        string reference = "", fireRating = "";
                        // An empty string counts as no reference, so only non-empty text is
                        // stored.
                        if (DA.GetData(1, ref reference) && !string.IsNullOrEmpty(reference))
                            p.Reference = reference;
                        PEnum_Status status = PEnum_Status.UNSET;
                        int inStatus = 0;
                        // The status property is written only when the cast result differs from
                        // UNSET.
                        if (DA.GetData(2, ref inStatus))
                        {
                            try { status = (PEnum_Status)inStatus; }
                            catch (Exception) { status = PEnum_Status.UNSET; }
                        }
                        if (status != PEnum_Status.UNSET)
                            p.Status = status;
                        double thermalTrans = 0, slope = 0, roll = 0;
                        if (DA.GetData(3, ref slope))
                        {
                            p.Slope = slope;
                            // Assigning Slope first and then calling setAngleUnits lets it register
                            // the angle unit on the set when the input was in degrees.
                            setAngleUnits(!degrees1, p, "Slope");
                        }
                        // Roll follows the same pattern as Slope, using the degree flag of input
                        // 4.
                        if (DA.GetData(4, ref roll))
                        {
                            p.Roll = roll;
                            setAngleUnits(!degrees2, p, "Roll");
                        }
                        bool isExternal = false, loadBearing = false;
                        // The boolean and number properties are set only when their inputs
                        // actually delivered data, so unset flags are not written as false.
                        if (DA.GetData(5, ref isExternal))
                            p.IsExternal = isExternal;
                        if (DA.GetData(6, ref thermalTrans))
                            p.ThermalTransmittance = thermalTrans;
                        if (DA.GetData(7, ref loadBearing))
                            p.LoadBearing = loadBearing;
                        if (DA.GetData(8, ref fireRating) && !string.IsNullOrEmpty(fireRating))
                            p.FireRating = fireRating;
                        List<int> ids = new List<int>();
                        // The ids are gathered before the other columns are related: the set's own
                        // id, one per property, and the id of the first relationship linking the
                        // set to a column.
                        ids.Add(p.StepId); ids.AddRange(p.HasProperties.Values.Select(x => x.StepId)); ids.Add(p.DefinesOccurrence.First().StepId);
                        // Every column after the first is attached to the same property set, so
                        // one set is shared by all of them.
                        if (columns.Count > 1)
                        {
                            foreach (GH_IFCColumn h in columns.Skip(1))
                                p.RelateObjectDefinition(h.Value as IfcObjectDefinition);
                        }
                        // setData is given the first column's database together with the ids
                        // collected above.
                        setData(c.Database, ids);
                        // The single output is the property set, whatever the number of columns.
                        DA.SetData(0, new GH_IFCPropertySet(p));
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateIFCPset_ColumnCommon: " + ex.Message + ex.StackTrace); }
        }
        /// <summary>
        /// This GUID is how Grasshopper finds the component in saved files, so it must stay
        /// constant.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("f8c204ea-f24f-4b72-805c-862d9e07ff7b"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
