using System;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH
{
    /// <summary>
    /// An integer parameter whose values are named by the enum T, in its order: the integer is the
    /// enum's position. Each kind gives only its ComponentGuid.
    /// </summary>
    public abstract class ggEnumParam<T> : Param_Integer where T : struct
    {
        protected ggEnumParam()
        {
            ggGHBasic.AddNamedValues(this, Enum.GetNames(typeof(T)));
        }
    }
}
