/*
 * Reads imperial unit choices from a LandXML units element and turns them into IFC units. Parse
 * fills the linear, angular and direction enum fields from attributes. CreateUnitAssignment then
 * builds an IfcUnitAssignment from one length unit chosen by LinearUnit plus a radian plane-angle
 * unit, and falls back to ToIfcLengthUnit in its default branch.
 */
using ZenviNia.Ifc;
using ZenviNia.LandXML;
using System;
using System.Collections.Generic;
using System.Xml;

internal class ImperialUnitSettings : LandXmlBase
{
    internal static string UnitLabel = "Imperial";
    public override string Prefix { get { return UnitLabel; } }
    internal impLinear LinearUnit; internal angularType AngularUnit, DirectionUnit;
    internal ImperialUnitSettings() { }
    internal static ImperialUnitSettings Parse(XmlNode n)
    {
        ImperialUnitSettings ret = new ImperialUnitSettings();
        // If the text names no impLinear member, Enum.TryParse writes the enum's default value
        // instead of throwing.
        Enum.TryParse(n.Attributes["linearUnit"].Value, out ret.LinearUnit);
        // The "decimal-" prefix is stripped before parsing, so a value of "decimal-degrees" is
        // parsed as the text "degrees". A missing attribute leaves the field at its default.
        if (n.Attributes["angularUnit"] is XmlAttribute att && att != null)
            Enum.TryParse(att.Value.Replace("decimal-", ""), out ret.AngularUnit);
        if (n.Attributes["directionUnit"] is XmlAttribute att1 && att1 != null)
            Enum.TryParse(att1.Value.Replace("decimal-", ""), out ret.DirectionUnit);
        return ret;
    }
    internal IfcUnitAssignment.Length ToIfcLengthUnit()
    {
        switch (LinearUnit) {
            case impLinear.foot: return IfcUnitAssignment.Length.Foot;
            case impLinear.inch: return IfcUnitAssignment.Length.Inch;
            case impLinear.mile: case impLinear.USSurveyFoot: return IfcUnitAssignment.Length.USSurveyFoot;
            // Any other value throws, and this also stops CreateUnitAssignment when it reaches its
            // default branch.
            default: throw new Exception("Unknown linearUnit type");
        }
    }
    internal IfcUnitAssignment CreateUnitAssignment(DatabaseIfc db)
    {
        List<IfcUnit> units = new List<IfcUnit>();
        switch (LinearUnit)
        {
            case impLinear.foot: units.Add(db.Factory.LengthUnit(IfcUnitAssignment.Length.Foot)); break;
            case impLinear.inch: units.Add(db.Factory.LengthUnit(IfcUnitAssignment.Length.Inch)); break;
            case impLinear.mile: units.Add(db.Factory.ConversionUnit(IfcConversionBasedUnit.CommonUnitName.mile)); break;
            case impLinear.USSurveyFoot:
                {
                    // Defined as a conversion-based length unit worth 0.30480060960121919 of the
                    // factory's SI length unit.
                    IfcConversionBasedUnit unit = new IfcConversionBasedUnit(IfcUnitEnum.LENGTHUNIT, "US SURVEY FOOT;", new IfcMeasureWithUnit(new IfcLengthMeasure(0.30480060960121919), db.Factory.SILength));
                    units.Add(unit);
                }
                break;
            default:
                units.Add(db.Factory.LengthUnit(ToIfcLengthUnit()));
                break;
        }
        units.Add(new IfcSIUnit(db, IfcUnitEnum.PLANEANGLEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN));
        return new IfcUnitAssignment(units);
    }
}
