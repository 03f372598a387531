using Rhino.Display;
using ZenviNia.Ifc;
using GGL = ZenviNia.Ifc;
using GGR = ZenviNia.Render;

namespace ZenviNia.CIS2
{
}
