// Stand-in of the Grasshopper host: kernel enumerations.
using System;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Kernel enumerations for access, exposure, message levels, solution phases and data mapping.
	/// </summary>
	public enum GH_ParamAccess { item = 0, list = 1, tree = 2 }

	[Flags]
	public enum GH_Exposure
	{
		hidden = -1,
		primary = 2,
		secondary = 4,
		tertiary = 8,
		quarternary = 16,
		quinary = 32,
		senary = 64,
		septenary = 128,
		obscure = 65536
	}

	public enum GH_RuntimeMessageLevel { Blank = 0, Remark = 1, Warning = 10, Error = 20 }

	public enum GH_GetterResult { success, cancel, accept }

	public enum GH_SolutionPhase { Blank, Collecting, Collected, Computing, Computed, Failed }

	public enum GH_ParamKind { unknown, floating, input, output }

	public enum GH_ParamData { @void, local, remote }

	public enum GH_DataMapping { None, Flatten, Graft }

	public enum GH_LoadingInstruction { Proceed, Abort }

	public enum GH_DocumentContext { None, Loaded, Unloaded, Open, Close, Lock, Unlock }
}
