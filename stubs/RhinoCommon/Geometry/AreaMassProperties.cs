// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
namespace Rhino.Geometry
{
	public class AreaMassProperties
	{
		AreaMassProperties(double area) { Area = area; }
		public double Area { get; }
		// The area of the brep's faces within their loops (see Brep.GetArea).
		public static AreaMassProperties Compute(Brep brep) { return brep == null ? null : new AreaMassProperties(brep.GetArea()); }
	}
}
