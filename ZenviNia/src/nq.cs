// Stand-in: the converter of 12d ASCII terrain files to IFC is not part of this source. Its one caller,
// GGRhinoUtil.Convert12dAtoIfc, is reached by no command. The stand-in reads nothing: it refuses.
using System;
using ZenviNia.Ifc;

internal class nq
{
	internal DatabaseIfc fsc(string fileName) { throw new NotSupportedException("12d ASCII files can't be read here: the converter is not part of this source (" + fileName + ")"); }
}
