/*
 * Four Grasshopper components turn a name and a number into a single-value IFC property for a
 * length, plane angle, area or volume measure, and output it wrapped in GH_RvtParameter. The
 * length, area and volume components add a Units input. Its default is picked from the active
 * Rhino document's model unit system when the inputs are registered. At solve time these three
 * divide the value by a unit factor before storing it, while the angle component stores the number
 * as given. Each solve builds the property against the database of belvaFenPriority.Instance,
 * passes an ids list to both the property constructor and setData, then sets the output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using ZenviNia.Ifc;

using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Length component: the only one of the four whose conversion also divides by the database's
    /// ScaleSI.
    /// </summary>
    public class ggCreateParameterLength : ggGHComp
    {
        public ggCreateParameterLength() : base(UI.BrandingConfig.ComponentPrefix + "Create Input Length", "Length", "Create ifc parameter for Length", UI.BrandingConfig.CategoryGG, UI.BrandingConfig.SubCategoryRvt ) { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Value", "V", "Value", GH_ParamAccess.item);
            // The enum names become both the text listed in the Units description and the named
            // values of the integer Units input.
            string[] values = Enum.GetNames(typeof(Units.Length));
            // With no active document the default falls back to meters; the default is taken here
            // at registration, not at solve time.
            Rhino.UnitSystem system = Rhino.RhinoDoc.ActiveDoc?.ModelUnitSystem ?? Rhino.UnitSystem.Meters;
            Units.Length units = Units.Length.m;
            // Unit systems other than the four tested keep the meters default; e.g. Centimeters
            // gives m.
            if (system == Rhino.UnitSystem.Feet)
                units = Units.Length.ft;
            else if (system == Rhino.UnitSystem.Inches)
                units = Units.Length.inch;
            else if (system == Rhino.UnitSystem.Millimeters)
                units = Units.Length.mm;
            else if (system == Rhino.UnitSystem.Yards)
                units = Units.Length.ft;
            pManager.AddIntegerParameter("Units", "U", "Units = " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, (int)units);
            // Param(2) is the Units input just added, passed to AddNamedValues as Param_Integer.
            ggGHBasic.AddNamedValues(pManager.Param(2) as Param_Integer, values);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Parameter", "P", "Parameter", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string strName = "";
            // Nothing is output unless both Name and Value yield data; a missing input leaves the
            // output empty for this solve.
            if (DA.GetData(0, ref strName))
            {
                double value = 0;
                if (DA.GetData(1, ref value))
                {
                    int unit = 0;
                    // m is the fallback when the Units input gives no data.
                    Units.Length units = Units.Length.m;
                    if (DA.GetData(2, ref unit))
                    {
                        try
                        {
                            // The integer is cast directly, so it is read as the enum's numeric
                            // value, not as a position in the names list.
                            units = (Units.Length)unit;
                        }
                        catch (Exception) { }
                    }
                    // ids is handed to the property constructor and then, with the database, to
                    // setData.
                    List<int> ids = new List<int>();
                    // The stored length is value / ScaleSI / LengthFactors[unit], where the index
                    // is the enum's integer value; e.g. with ScaleSI s and factor f, an input of
                    // 2500 is stored as 2500 / (s * f).
                    IfcPropertySingleValue ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, strName, new IfcLengthMeasure(value / belvaFenPriority.Instance.Database.ScaleSI / Units.LengthFactors[(int)units]), ids);
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, new GH_RvtParameter(ip));
                }
            }
        }

        /// <summary>
        /// The Guid identifies the component in saved Grasshopper definitions, so changing it stops
        /// existing files from finding this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{635d15b9-967f-4dbe-8630-c998e1cdc6ad}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
    /// <summary>
    /// Angle component: it has no Units input, so the number goes into IfcPlaneAngleMeasure
    /// unchanged, and negative values are accepted.
    /// </summary>
    public class ggCreateParameterAngle : ggGHComp
    {
        public ggCreateParameterAngle() : base(UI.BrandingConfig.ComponentPrefix + "Create Input Angle", "Angle", "Create ifc parameter for Angle", UI.BrandingConfig.CategoryGG, UI.BrandingConfig.SubCategoryRvt ) { }
		public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Value", "V", "Value", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Parameter", "P", "Parameter", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string strName = "";
            if (DA.GetData(0, ref strName))
            {
                double value = 0;
                if (DA.GetData(1, ref value))
                {
                    // As in the other components, ids goes to the property constructor and then to
                    // setData with the database.
                    List<int> ids = new List<int>();
                    IfcPropertySingleValue ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, strName, new IfcPlaneAngleMeasure(value), ids);
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, new GH_RvtParameter(ip));
                }
            }
        }

        public override Guid ComponentGuid => new Guid("{668b0b5c-344d-44f0-a683-c232871196aa}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
    /// <summary>
    /// Area component: same flow as Length, but it rejects negative values and converts with
    /// Units.getAreaUnitFactor, without the database's ScaleSI.
    /// </summary>
    public class ggCreateParameterArea : ggGHComp
    {
        public ggCreateParameterArea() : base(UI.BrandingConfig.ComponentPrefix + "Create Input Area", "Area", "Create ifc parameter for Area", UI.BrandingConfig.CategoryGG, UI.BrandingConfig.SubCategoryRvt ) { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Value", "V", "Value", GH_ParamAccess.item);
            string[] values = Enum.GetNames(typeof(Units.Area));
            Rhino.UnitSystem system = Rhino.RhinoDoc.ActiveDoc?.ModelUnitSystem ?? Rhino.UnitSystem.Meters;
            Units.Area units = Units.Area.m2;
            // Here Yards has its own yd2 entry; Centimeters and other unlisted systems keep m2.
            if (system == Rhino.UnitSystem.Feet)
                units = Units.Area.ft2;
            else if (system == Rhino.UnitSystem.Inches)
                units = Units.Area.inch2;
            else if (system == Rhino.UnitSystem.Millimeters)
                units = Units.Area.mm2;
            else if (system == Rhino.UnitSystem.Yards)
                units = Units.Area.yd2;
            // The default index is the area entry picked from the document units; m2 at solve time
            // applies only when this input yields no data.
            pManager.AddIntegerParameter("Units", "U", "Units = " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, (int)units);
            ggGHBasic.AddNamedValues(pManager.Param(2) as Param_Integer, values);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Parameter", "P", "Parameter", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string strName = "";
            if (DA.GetData(0, ref strName))
            {
                double value = 0;
                if (DA.GetData(1, ref value))
                {
                    // The sign check runs before the units are read, so a negative value reports
                    // an error and produces no output whatever the unit; zero passes.
                    if (value < 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Area must be >= 0");
                        return;
                    }
                    int unit = 0;
                    Units.Area units = Units.Area.m2;
                    if (DA.GetData(2, ref unit))
                    {
                        try
                        {
                            units = (Units.Area)unit;
                        }
                        catch (Exception) { }
                    }
                    List<int> ids = new List<int>();
                    // Stored area is the value divided by the factor for the chosen unit; e.g. a
                    // factor of f turns an input of 10 into 10 / f.
                    IfcPropertySingleValue ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, strName, new IfcAreaMeasure(value / Units.getAreaUnitFactor(units)), ids);
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, new GH_RvtParameter(ip));
                }
            }
        }

        public override Guid ComponentGuid => new Guid("{991cc76d-a844-4380-88de-690c83c4689c}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
    /// <summary>
    /// Volume component: same flow as Area with volume units; it also maps Centimeters to its own
    /// cm3 default.
    /// </summary>
    public class ggCreateParameterVolume : ggGHComp
    {
        public ggCreateParameterVolume() : base(UI.BrandingConfig.ComponentPrefix + "Create Input Volume", "Volume", "Create ifc parameter for Volume", UI.BrandingConfig.CategoryGG, UI.BrandingConfig.SubCategoryRvt ) { }
		public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Value", "V", "Value", GH_ParamAccess.item);
            string[] values = Enum.GetNames(typeof(Units.Volume));
            Rhino.UnitSystem system = Rhino.RhinoDoc.ActiveDoc?.ModelUnitSystem ?? Rhino.UnitSystem.Meters;
            Units.Volume units = Units.Volume.m3;
            if (system == Rhino.UnitSystem.Centimeters)
                units = Units.Volume.cm3;
            else if (system == Rhino.UnitSystem.Feet)
                units = Units.Volume.ft3;
            else if (system == Rhino.UnitSystem.Inches)
                units = Units.Volume.inch3;
            else if (system == Rhino.UnitSystem.Millimeters)
                units = Units.Volume.mm3;
            else if (system == Rhino.UnitSystem.Yards)
                units = Units.Volume.yd3;
            pManager.AddIntegerParameter("Units", "U", "Units = " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, (int)units);
            ggGHBasic.AddNamedValues(pManager.Param(2) as Param_Integer, values);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Parameter", "P", "Parameter", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string strName = "";
            if (DA.GetData(0, ref strName))
            {
                double value = 0;
                if (DA.GetData(1, ref value))
                {
                    // Only strictly negative volumes stop the solve with an error; the output
                    // stays unset.
                    if (value < 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Volume must be >= 0");
                        return;
                    }
                    int unit = 0;
                    Units.Volume units = Units.Volume.m3;
                    if (DA.GetData(2, ref unit))
                    {
                        try
                        {
                            units = (Units.Volume)unit;
                        }
                        catch (Exception) { }
                    }
                    List<int> ids = new List<int>();
                    // Divides by Units.getVolumeUnitFactor for the chosen unit, again without
                    // ScaleSI.
                    IfcPropertySingleValue ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, strName, new IfcVolumeMeasure(value / Units.getVolumeUnitFactor(units)), ids);
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, new GH_RvtParameter(ip));
                }
            }
        }

        public override Guid ComponentGuid => new Guid("{92366c10-0e23-49f3-afaf-ae8b32a190e6}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }

}
