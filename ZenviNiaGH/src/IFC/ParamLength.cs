/*
 * Grasshopper parameter for Units.Length enum values, registered under a fixed component GUID.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class ParamLength : ggEnumParam<Units.Length> { public ParamLength() { } public override Guid ComponentGuid { get { return new Guid("f5517a65-94d6-484c-9468-b762a22c68e5"); } } }
}
