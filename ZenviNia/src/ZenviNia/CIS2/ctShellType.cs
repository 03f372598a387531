/*
 * Declares CIS2 loop and shell contracts, each converting itself into an IFC loop or shell within
 * a given database.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.CIS2
{
  public interface loop
  {
    ZenviNia.Ifc.IfcLoop convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapping);
  }
  public interface shell
  {
    ZenviNia.Ifc.IfcShell convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapping);
  }
}
