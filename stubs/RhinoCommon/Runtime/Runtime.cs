// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;

namespace Rhino.Runtime
{
	public static class HostUtils
	{
		public static bool RunningOnOSX => Environment.OSVersion.Platform == PlatformID.MacOSX;
	}
}

namespace Rhino.Runtime.Interop
{
	// The user text keys under which the host keeps IFC attributes of objects it imports.
	public static class Ifc
	{
		public const string IfcEntityUserString = "IfcEntity";
		public const string IfcNameUserString = "IfcName";
		public const string IfcDescriptionUserString = "IfcDescription";
		public const string IfcObjectTypeUserString = "IfcObjectType";
		public const string IfcGloballyUniqueIdUserString = "IfcGloballyUniqueId";
		public const string IfcTypeUserString = "IfcType";
	}
}
