using Rhino.Geometry;

namespace ZenviNia.CIS2
{
}
