using Rhino.Geometry;
using GGL = ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
  #region Enumerations
  /// <summary>
  /// Original EXPRESS Name = 'surface_side'
  /// </summary>
  public enum surface_side
  {
    /// <summary>
    /// BOTH applies a style to both sides of the surface.
    /// </summary>
    POSITIVE,
    NEGATIVE,
    BOTH
  }
  #endregion
}
