// Stand-in of the Grasshopper host: morphing of geometric goo (no space morph is applied by this host).
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
	public partial interface IGH_GeometricGoo
	{
		IGH_GeometricGoo Morph(SpaceMorph xmorph);
	}

	public abstract partial class GH_GeometricGoo<T>
	{
		public virtual IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }
	}
}
