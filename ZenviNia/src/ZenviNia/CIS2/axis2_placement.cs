using System.Collections.Generic;

using Rhino.Geometry;

namespace ZenviNia.CIS2
{
	/// <summary>
	/// Represents a attribute to axis placement
	/// </summary>
  public interface axis2_placement
  {
    /// <summary>
    /// Uses the same scale and mapping contract as the loop and shell conversions.
    /// </summary>
    ZenviNia.Ifc.IfcAxis2Placement convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapping);
    /// <summary>
    /// Gives the same placement as a Rhino plane for use in geometry.
    /// </summary>
    Rhino.Geometry.Plane Plane();
  }
}
