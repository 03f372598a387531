using System;

using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// Arcs, planes, polylines and likeness of curves and polylines within tolerances.
	/// </summary>
	public static class CurveExtensions
	{
		/// <summary>
		/// True when the curves run alike within tol: the same ends (either way round when
		/// reversible), the same middle and the same length.
		/// </summary>
		public static bool equals(this Curve curve, Curve other, double tol, bool reversible)
		{
			if (curve == null || other == null)
				return false;
			bool same = curve.PointAtStart.DistanceTo(other.PointAtStart) <= tol && curve.PointAtEnd.DistanceTo(other.PointAtEnd) <= tol;
			bool reversed = reversible && curve.PointAtStart.DistanceTo(other.PointAtEnd) <= tol && curve.PointAtEnd.DistanceTo(other.PointAtStart) <= tol;
			if (!same && !reversed)
				return false;
			if (Math.Abs(curve.GetLength() - other.GetLength()) > tol)
				return false;
			Point3d middle = curve.PointAtNormalizedLength(0.5);
			return other.PointAtNormalizedLength(0.5).DistanceTo(middle) <= tol;
		}
		public static bool tryArc(this Curve curve, double tol, out Arc arc) { return curve.TryGetArc(out arc, tol); }
		public static bool IsArc(this Curve curve, double tol, out Arc arc) { return curve.TryGetArc(out arc, tol); }
		public static bool IsArc(this Curve curve, double tol, double angleTolerance, double fittingAngle, out Arc arc)
		{
			if (curve.TryGetArc(out arc, tol))
				return true;
			return ArcCalculator.TryFitArc(curve, tol, tol, angleTolerance, out arc);
		}
		/// <summary>
		/// The polyline of the curve within the deviation tolerance; null when there is none.
		/// </summary>
		public static Polyline TryPolyline(this Curve curve, double deviationTolerance, double tolerance, double angleTolerance) { return ArcCalculator.ToPolyline(curve, deviationTolerance, tolerance, 0, angleTolerance); }
		/// <summary>
		/// The plane the polyline lies in within tol; else Plane.Unset.
		/// </summary>
		public static Plane TryGetPlane(this Polyline polyline, double tol) { return ArcCalculator.getPlane(polyline, tol); }
	}
}
