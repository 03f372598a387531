using Rhino.Geometry;
using GGR = ZenviNia.Render;
using GGL = ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
}
