using Rhino.Geometry;
using GGL = ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
}
