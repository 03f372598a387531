// Stand-in of the Grasshopper host: plug-in assembly description and priority loading.
using System;
using System.Drawing;

namespace Grasshopper.Kernel
{
	public abstract class GH_AssemblyInfo
	{
		public virtual string Name { get { return string.Empty; } }
		public virtual Bitmap Icon { get { return null; } }
		public virtual string Description { get { return string.Empty; } }
		public virtual string Version { get { return string.Empty; } }
		public virtual string AuthorName { get { return string.Empty; } }
		public virtual string AuthorContact { get { return string.Empty; } }
	}

	/// <summary>Runs before the components of its assembly load.</summary>
	public abstract class GH_AssemblyPriority
	{
		public abstract GH_LoadingInstruction PriorityLoad();
	}

	public interface IGH_StateAwareObject
	{
		string SaveState();
		void LoadState(string state);
	}
}
