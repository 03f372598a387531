using System.Linq;
using ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
  /// <summary>
  /// Represents a selection from defined set of concepts
  /// </summary>
  public enum IfcStateEnum
  { READWRITE, READONLY, LOCKED, READWRITELOCKED, READONLYLOCKED, NA
  }
}
