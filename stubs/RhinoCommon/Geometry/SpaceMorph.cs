// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
namespace Rhino.Geometry
{
	/// <summary>
	/// A deformation of space; the plug-ins only name it in the Morph overrides of their goo types.
	/// </summary>
	public abstract class SpaceMorph
	{
	}
}
