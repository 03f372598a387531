using GGL = ZenviNia.Ifc;
using GGR = ZenviNia.Render;

namespace ZenviNia.CIS2
{
}
