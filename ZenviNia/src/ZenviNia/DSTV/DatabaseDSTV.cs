// Stand-in: the DSTV reader (the entities of the DSTV structural-analysis schema, of which this source holds only
// the enumerations, and their conversion to IFC) is not part of this source. Its one caller,
// GGRhinoUtil.ConvertDSTVToIfc, is reached by no command. The stand-in reads nothing: it refuses.
using System;
using ZenviNia.Ifc;

namespace ZenviNia.DSTV
{
	public class DatabaseDSTV
	{
		public DatabaseDSTV(string fileName) { throw new NotSupportedException("DSTV files can't be read here: the DSTV reader is not part of this source (" + fileName + ")"); }
		public IfcStructuralAnalysisModel crp(ReleaseVersion release) { return null; }
	}
}
