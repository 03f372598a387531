/*
 * Reads the two unit-setting children of a units element and answers unit queries for IFC export,
 * falling back to metres and a factor of 1 when neither is present.
 */
using System;

using System.Xml;
using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.LandXML;

internal class UnitSettings : LandXmlBase
{
  internal ImperialUnitSettings MetricUnits;
  internal MetricUnitSettings OtherUnits;
  public override string Prefix { get { return UnitsElementTag; } }
  internal UnitSettings() { }
  internal static new UnitSettings Parse(XmlNode n)
  {
    UnitSettings result = new UnitSettings();

    foreach (XmlNode xn in n.ChildNodes)
    {
      if (string.Compare(xn.Name, ImperialUnitSettings.UnitLabel, true) == 0)
        result.MetricUnits = ImperialUnitSettings.Parse(xn);
      else if (string.Compare(xn.Name, MetricUnitSettings.UnitLabel, true) == 0)
        result.OtherUnits = MetricUnitSettings.Parse(xn);
    }
    return result;
  }
  internal IfcUnitAssignment GetUnitAssignment(DatabaseIfc m)
  {
    // MetricUnits is checked before OtherUnits here and in GetLengthUnit, but GetAngleFactor
    // checks OtherUnits first.
    ImperialUnitSettings l = MetricUnits;
    if (l != null)
      return MetricUnits.CreateUnitAssignment(m);
    else if (OtherUnits != null)
      return OtherUnits.CreateUnitAssignment(m);
    else
      return new IfcUnitAssignment(m, IfcUnitAssignment.Length.Metre);
  }
  internal IfcUnitAssignment.Length GetLengthUnit()
  {
    ImperialUnitSettings l = MetricUnits;
    if (l != null)
      return MetricUnits.ToIfcLengthUnit();
    else if (OtherUnits != null)
      return OtherUnits.ToIfcLengthUnit();
    return IfcUnitAssignment.Length.Metre;
  }
  internal double GetAngleFactor()
  {
    angularType type = default(angularType);
    if (OtherUnits != null)
      type = OtherUnits.DirectionUnit;
    else if (MetricUnits != null)
      type = MetricUnits.DirectionUnit;
    // Returns the multiplier to radians: 90 decimal degrees times π/180 gives π/2, as do 100 grads
    // times π/200; any other angular type returns 1.
    if (type == angularType.decimal_degrees)
      return Math.PI / 180.0;
    else if (type == angularType.grads)
      return Math.PI / 200.0;
    return 1;
  }
  internal static string UnitsElementTag = StringTable.DecodeString(31180);
}
