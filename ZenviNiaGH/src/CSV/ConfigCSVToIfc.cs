// Stand-in: the CSV alignment reader (station rows of a CSV file converted to an IFC alignment) is not part of this
// source. Its one caller, the hidden obsolete component prireVikConvertCSV, gets its refusal. The stand-in reads
// nothing: it refuses.
using System;
using ZenviNia.Ifc;

namespace ZenviNia.CSV
{
    public class ConfigCSVToIfc
    {
        public IfcAlignment Convert(IfcFacility facility, string fileName, string name, string indices, double indent) { throw new NotSupportedException("CSV alignment files can't be read here: the CSV reader is not part of this source (" + fileName + ")"); }
    }
}
