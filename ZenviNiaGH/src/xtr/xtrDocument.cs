// Stand-in: the XTR reader (the horizontal alignment of an XTR file converted to IFC) is not part of this source.
// Its one caller, the hidden obsolete component prireVikConvertXTR, gets its refusal. The stand-in reads nothing:
// it refuses.
using System;
using ZenviNia.Ifc;

namespace ZenviNia.xtr
{
    public class xtrDocument
    {
        public static IfcProject ConvertHorAligmentToIFC(string fileName, double deviation) { throw new NotSupportedException("XTR files can't be read here: the XTR reader is not part of this source (" + fileName + ")"); }
    }
}
