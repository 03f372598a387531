using Rhino.Display;
using ZenviNia.Ifc;
using GGL = ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
}
