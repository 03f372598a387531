/*
 * Reads metric unit choices from a LandXML units element and converts them to an IFC unit
 * assignment, in the same shape as the imperial settings class. Parse sets the linear, angular and
 * direction fields from attributes. CreateUnitAssignment emits one length unit plus a radian
 * plane-angle unit.
 */
using ZenviNia.Ifc;
using ZenviNia.LandXML;
using System;
using System.Collections.Generic;
using System.Xml;

internal class MetricUnitSettings : LandXmlBase
{
    internal static string UnitLabel = "Metric";
    public override string Prefix { get { return UnitLabel; } }
    internal metLinear LinearUnit = metLinear.meter; internal angularType AngularUnit, DirectionUnit;
    internal MetricUnitSettings() { }
    internal static MetricUnitSettings Parse(XmlNode n)
    {
        MetricUnitSettings ret = new MetricUnitSettings();
        // If linearUnit doesn't parse, TryParse overwrites the meter initializer with the enum's
        // default value.
        Enum.TryParse(n.Attributes["linearUnit"].Value, out ret.LinearUnit);
        if (n.Attributes["angularUnit"] is XmlAttribute att && att != null)
            Enum.TryParse(att.Value.Replace("decimal-", ""), out ret.AngularUnit);
        if (n.Attributes["directionUnit"] is XmlAttribute att1 && att1 != null)
            Enum.TryParse(att1.Value.Replace("decimal-", ""), out ret.DirectionUnit);
        return ret;
    }
    /// <summary>
    /// Covers centimeter, meter and millimeter only, and any other value throws.
    /// </summary>
    internal IfcUnitAssignment.Length ToIfcLengthUnit()
    {
        switch (LinearUnit)
        {
            case metLinear.centimeter: return IfcUnitAssignment.Length.Centimetre;
            case metLinear.meter: return IfcUnitAssignment.Length.Metre;
            case metLinear.millimeter: return IfcUnitAssignment.Length.Millimetre;
            default: throw new Exception("Unknown angularUnit");
        }
    }
    internal IfcUnitAssignment CreateUnitAssignment(DatabaseIfc db)
    {
        List<IfcUnit> units = new List<IfcUnit>();
        switch (LinearUnit) 
        {
            // Kilometer is built here as an SI metre with the KILO prefix, because ToIfcLengthUnit
            // has no case for it and would throw.
            case metLinear.kilometer: units.Add(new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.KILO, IfcSIUnitName.METRE)); break;
            default: units.Add(db.Factory.LengthUnit(ToIfcLengthUnit())); break;
        }
        units.Add(new IfcSIUnit(db, IfcUnitEnum.PLANEANGLEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN));
        return new IfcUnitAssignment(units);
    }
}
