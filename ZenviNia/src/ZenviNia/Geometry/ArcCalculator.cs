using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// Planes, arcs and polylines of curves and points, within the tolerances of a conversion.
	/// </summary>
	public static class ArcCalculator
	{
		public static bool IsLinear(Curve curve, double tolerance) { return curve != null && curve.IsLinear(tolerance); }
		public static double GetLength(Curve curve, double tolerance) { return curve == null ? 0 : curve.GetLength(); }

		/// <summary>
		/// The least squares plane of the points; Plane.Unset when they don't span one.
		/// </summary>
		public static Plane FitPlane(IEnumerable<Point3d> points, double tolerance)
		{
			Plane plane;
			double deviation;
			if (points == null || Plane.FitPlaneToPoints(points.ToList(), out plane, out deviation) != PlaneFitResult.Success)
				return Plane.Unset;
			return plane;
		}
		public static Plane FitPlane(Curve curve, double tolerance) { return FitPlane(ToPolyline(curve, tolerance, tolerance, 0, 0.0174532925199433), tolerance); }
		/// <summary>
		/// The least squares plane of the points when none lies farther than maxDeviation from it (a
		/// negative maxDeviation takes any); else Plane.Unset.
		/// </summary>
		public static Plane FitBestPlane(IEnumerable<Point3d> points, double tolerance, double maxDeviation)
		{
			Plane plane;
			double deviation;
			if (points == null || Plane.FitPlaneToPoints(points.ToList(), out plane, out deviation) != PlaneFitResult.Success)
				return Plane.Unset;
			if (maxDeviation >= 0 && deviation > maxDeviation)
				return Plane.Unset;
			return plane;
		}
		/// <summary>
		/// The plane the points lie in within the tolerance; Plane.Unset when they are not planar.
		/// </summary>
		public static Plane getPlane(IEnumerable<Point3d> points, double tolerance) { return FitBestPlane(points, tolerance, tolerance); }
		public static Plane getPlane(Curve curve, double tolerance)
		{
			Plane plane;
			if (curve != null && curve.TryGetPlane(out plane, tolerance))
				return plane;
			return Plane.Unset;
		}
		public static Plane GetPlane(IEnumerable<Point3d> points, double tolerance) { return getPlane(points, tolerance); }
		public static Plane fitPlane(Curve curve, double tolerance) { return getPlane(curve, tolerance); }
		public static Plane checkplanar(IEnumerable<Point3d> points, double tolerance) { return getPlane(points, tolerance); }

		public static bool tryGetArc(Curve curve, double tolerance, out Arc arc)
		{
			arc = Arc.Unset;
			return curve != null && curve.TryGetArc(out arc, tolerance);
		}
		/// <summary>
		/// The frame of a sweep at parameter t of the curve: X along the tangent, Z towards the point
		/// (the curve's perpendicular frame where the point is unset or on the tangent), then turned
		/// by the angle (radians) about the tangent.
		/// </summary>
		public static Plane SweepFrame(double t, Point3d point, double angle, Curve curve)
		{
			Point3d origin = curve.PointAt(t);
			Vector3d tangent = curve.TangentAt(t);
			Vector3d z = point.IsValid ? point - origin : Vector3d.Unset;
			if (z.IsValid)
				z -= (z * tangent) * tangent;
			if (!z.Unitize())
			{
				Plane frame;
				curve.PerpendicularFrameAt(t, out frame);
				z = frame.YAxis;
			}
			Plane plane = new Plane(origin, tangent, Vector3d.CrossProduct(z, tangent));
			plane.Rotate(angle, tangent, origin);
			return plane;
		}
		/// <summary>
		/// The arc through the ends and middle of the curve, when every point of the curve lies on
		/// it within the deviation tolerance.
		/// </summary>
		public static bool TryFitArc(Curve curve, double deviationTolerance, double tolerance, double angleTolerance, out Arc arc)
		{
			arc = Arc.Unset;
			if (curve == null || curve.IsLinear(tolerance))
				return false;
			Interval domain = curve.Domain;
			Arc candidate = new Arc(curve.PointAtStart, curve.PointAt(domain.Mid), curve.PointAtEnd);
			if (!candidate.IsValid)
				return false;
			Circle circle = new Circle(candidate);
			for (int i = 1; i < 32; i++)
			{
				Point3d p = curve.PointAt(domain.ParameterAt(i / 32.0));
				if (circle.ClosestPoint(p).DistanceTo(p) > deviationTolerance)
					return false;
			}
			arc = candidate;
			return true;
		}
		/// <summary>
		/// The arc of the radius (its size: the sign is dropped) tangent to the line from start to
		/// corner and the line from corner to end, in the XY plane; invalid when the lines run on in
		/// one direction.
		/// </summary>
		public static Arc FilletArc(Point2d start, Point2d corner, Point2d end, double radius)
		{
			Vector3d incoming = new Vector3d(corner.X - start.X, corner.Y - start.Y, 0), outgoing = new Vector3d(end.X - corner.X, end.Y - corner.Y, 0);
			incoming.Unitize();
			outgoing.Unitize();
			double tangentLength = Math.Abs(radius) * Math.Tan(Vector3d.VectorAngle(incoming, outgoing) / 2);
			Point3d apex = new Point3d(corner.X, corner.Y, 0);
			return new Arc(apex - incoming * tangentLength, incoming, apex + outgoing * tangentLength);
		}

		/// <summary>
		/// The polyline of the curve whose segments deviate from it by no more than the deviation
		/// tolerance and turn by no more than the angle tolerance, with segments no shorter than
		/// minimumLength where the curve allows.
		/// </summary>
		public static Polyline ToPolyline(Curve curve, double deviationTolerance, double tolerance, double minimumLength, double angleTolerance)
		{
			if (curve == null)
				return null;
			Polyline polyline;
			if (curve.TryGetPolyline(out polyline))
				return polyline;
			Interval domain = curve.Domain;
			List<double> parameters = new List<double>() { domain.T0 };
			subdivide(curve, domain.T0, domain.T1, Math.Max(deviationTolerance, tolerance), minimumLength, angleTolerance, 0, parameters);
			return new Polyline(parameters.Select(x => curve.PointAt(x)));
		}
		private static void subdivide(Curve curve, double t0, double t1, double deviation, double minimumLength, double angleTolerance, int depth, List<double> parameters)
		{
			Point3d p0 = curve.PointAt(t0), p1 = curve.PointAt(t1);
			double tm = (t0 + t1) / 2;
			Point3d pm = curve.PointAt(tm);
			Line chord = new Line(p0, p1);
			bool split = depth < 12 && chord.Length > minimumLength && (chord.DistanceTo(pm, true) > deviation ||
				(angleTolerance > 0 && Vector3d.VectorAngle(curve.TangentAt(t0), curve.TangentAt(t1)) > angleTolerance) || depth < 2 && p0.DistanceTo(p1) < deviation);
			if (!split)
			{
				parameters.Add(t1);
				return;
			}
			subdivide(curve, t0, tm, deviation, minimumLength, angleTolerance, depth + 1, parameters);
			subdivide(curve, tm, t1, deviation, minimumLength, angleTolerance, depth + 1, parameters);
		}
		public static Polyline ToPolyline(Curve curve, double deviationTolerance, double tolerance, double minimumLength, int maximumSegments, double angleTolerance)
		{
			Polyline polyline = ToPolyline(curve, deviationTolerance, tolerance, minimumLength, angleTolerance);
			return polyline;
		}
		public static Polyline ToPolyline(Arc arc, double minimumLength, double deviationTolerance) { return ToPolyline(new ArcCurve(arc), deviationTolerance, deviationTolerance, minimumLength, 0); }
		public static Polyline Tessellate(Curve curve, double deviationTolerance, double tolerance, double angleTolerance) { return ToPolyline(curve, deviationTolerance, tolerance, 0, angleTolerance); }
		public static Polyline polylineFromCurveUniform(Curve curve, double deviationTolerance, double tolerance, double minimumLength, int maximumSegments, double angleTolerance) { return ToPolyline(curve, deviationTolerance, tolerance, minimumLength, maximumSegments, angleTolerance); }
		public static Polyline SimplifyCurve(Curve curve, double deviationTolerance, double tolerance, double angleTolerance) { return ToPolyline(curve, deviationTolerance, tolerance, 0, angleTolerance); }

		/// <summary>
		/// The rectangle of a closed polyline of four corners at right angles; an invalid
		/// rectangle otherwise.
		/// </summary>
		public static Rectangle3d ToRectangle(Polyline polyline, double tolerance)
		{
			Rectangle3d unset = new Rectangle3d(Plane.Unset, new Interval(0, 0), new Interval(0, 0));
			if (polyline == null || polyline.Count != 5 || polyline[0].DistanceTo(polyline[4]) > tolerance)
				return unset;
			Vector3d x = polyline[1] - polyline[0], y = polyline[3] - polyline[0];
			if (Math.Abs(x * y) > tolerance * Math.Max(x.Length, y.Length) || (polyline[0] + x + y).DistanceTo(polyline[2]) > tolerance)
				return unset;
			return new Rectangle3d(new Plane(polyline[0], x, y), new Interval(0, x.Length), new Interval(0, y.Length));
		}
		/// <summary>
		/// For each segment of a closed planar polyline, the plane through the segment that stands
		/// perpendicular to the polyline's plane, its normal pointing out of the loop; null when the
		/// polyline is not a closed planar loop.
		/// </summary>
		public static List<Plane> GetSegmentPlanes(Polyline polyline, double tolerance)
		{
			if (polyline == null || polyline.Count < 4 || polyline[0].DistanceTo(polyline[polyline.Count - 1]) > tolerance)
				return null;
			Plane plane = getPlane(polyline, tolerance);
			if (!plane.IsValid)
				return null;
			// A counter-clockwise loop about the plane normal has its outside to the right.
			double area = 0;
			for (int i = 0; i < polyline.Count - 1; i++)
				area += Vector3d.CrossProduct(polyline[i] - polyline[0], polyline[i + 1] - polyline[0]) * plane.Normal;
			List<Plane> planes = new List<Plane>();
			for (int i = 0; i < polyline.Count - 1; i++)
			{
				Vector3d along = polyline[i + 1] - polyline[i];
				if (along.Length < tolerance)
					continue;
				Vector3d outward = Vector3d.CrossProduct(along, plane.Normal);
				if (area < 0)
					outward.Reverse();
				planes.Add(new Plane(polyline[i], outward));
			}
			return planes;
		}
		public static bool IsSelfIntersecting(Polyline polyline, double tolerance)
		{
			if (polyline == null)
				return false;
			int count = polyline.Count - 1;
			for (int i = 0; i < count; i++)
			{
				Line a = new Line(polyline[i], polyline[i + 1]);
				for (int j = i + 2; j < count; j++)
				{
					if (i == 0 && j == count - 1)
						continue;
					Line b = new Line(polyline[j], polyline[j + 1]);
					double ta, tb;
					if (Rhino.Geometry.Intersect.Intersection.LineLine(a, b, out ta, out tb, tolerance, true) && a.PointAt(ta).DistanceTo(b.PointAt(tb)) <= tolerance)
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The closed polylines that the segments join into, end to end within the tolerance.
		/// </summary>
		public static List<Polyline> ConvertSegmentsToPolyline(IEnumerable<Line> segments, double tolerance)
		{
			List<Line> open = segments.ToList();
			List<Polyline> result = new List<Polyline>();
			while (open.Count > 0)
			{
				Polyline polyline = new Polyline() { open[0].From, open[0].To };
				open.RemoveAt(0);
				bool extended = true;
				while (extended && polyline.First.DistanceTo(polyline.Last) > tolerance)
				{
					extended = false;
					for (int i = 0; i < open.Count; i++)
					{
						Line l = open[i];
						if (l.From.DistanceTo(polyline.Last) <= tolerance)
							polyline.Add(l.To);
						else if (l.To.DistanceTo(polyline.Last) <= tolerance)
							polyline.Add(l.From);
						else
							continue;
						open.RemoveAt(i);
						extended = true;
						break;
					}
				}
				if (polyline.Count > 3 && polyline.First.DistanceTo(polyline.Last) <= tolerance)
				{
					polyline[polyline.Count - 1] = polyline.First;
					result.Add(polyline);
				}
			}
			return result;
		}
		/// <summary>
		/// The polyline as a curve of lines and arcs, runs of three or more segments on one circle
		/// within the deviation tolerance becoming arcs; null when no run is found or the curve
		/// would need more than maximumSegments segments.
		/// </summary>
		public static PolyCurve ConvertSegmentsToCurve(Polyline polyline, double angleTolerance, double deviationTolerance, double maximumSegments)
		{
			if (polyline == null || polyline.Count < 4)
				return null;
			PolyCurve result = new PolyCurve();
			bool arcFound = false;
			int i = 0;
			while (i < polyline.Count - 1)
			{
				int end = i + 1;
				Arc arc = Arc.Unset;
				while (end + 1 < polyline.Count)
				{
					Arc candidate = new Arc(polyline[i], polyline[(i + end + 1) / 2], polyline[end + 1]);
					if (!candidate.IsValid)
						break;
					Circle circle = new Circle(candidate);
					bool onCircle = true;
					for (int j = i; j <= end + 1 && onCircle; j++)
						onCircle = circle.ClosestPoint(polyline[j]).DistanceTo(polyline[j]) <= deviationTolerance;
					if (!onCircle)
						break;
					arc = candidate;
					end++;
				}
				if (arc.IsValid && end - i >= 3)
				{
					result.Append(new ArcCurve(arc));
					arcFound = true;
					i = end;
				}
				else
				{
					result.Append(new LineCurve(polyline[i], polyline[i + 1]));
					i++;
				}
			}
			if (!arcFound || (maximumSegments > 0 && result.SegmentCount > maximumSegments))
				return null;
			return result;
		}
	}
}
