/*
 * Declares an internal contract for types that convert to a Rhino Point3d.
 */
using Rhino.Geometry;

internal interface ICoordinateLike
{
	Point3d ToPoint3d();
}
