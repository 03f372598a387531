/*
 * Enumerates the SI unit names for the CIS2 schema, mirroring the EXPRESS si_unit_name type.
 */
using GGL = ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
  #region Enumerations
  /// <summary>
  /// Original EXPRESS Name = 'si_unit_name'
  /// </summary>
  public enum si_unit_name
  {
    /// <summary>
    /// Members are alphabetical, so inserting one shifts the implicit integer value of every member
    /// after it.
    /// </summary>
    AMPERE,
    BECQUEREL,
    CANDELA,
    COULOMB,
    CUBIC_METRE,
    DEGREE_CELSIUS,
    FARAD,
    GRAM,
    GRAY,
    HENRY,
    HERTZ,
    JOULE,
    KELVIN,
    LUMEN,
    LUX,
    METRE,
    MOLE,
    NEWTON,
    OHM,
    PASCAL,
    RADIAN,
    SECOND,
    SIEMENS,
    SIEVERT,
    SQUARE_METRE,
    STERADIAN,
    TESLA,
    VOLT,
    WATT,
    WEBER
  }
  #endregion
}
