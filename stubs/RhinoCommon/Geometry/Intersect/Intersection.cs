// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Lines and planes intersect for real; a curve meets a plane where its sampled points change
// side (refined by bisection); curve/curve and brep intersections need a geometry kernel and
// return the failure value.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Intersect
{

	public class IntersectionEvent
	{
		/// <summary>
		/// The second parameter is dropped and the event carries no ParameterB or overlap data,
		/// unlike RhinoCommon's IntersectionEvent.
		/// </summary>
		internal IntersectionEvent(Point3d a, Point3d b, double ta, double tb) { PointA = a; PointB = b; ParameterA = ta; }
		public Point3d PointA { get; }
		public Point3d PointB { get; }
		public double ParameterA { get; }
	}

	public class CurveIntersections : IList<IntersectionEvent>
	{
		readonly List<IntersectionEvent> m_events;
		internal CurveIntersections(List<IntersectionEvent> events) { m_events = events; }
		public int Count => m_events.Count;
		public IntersectionEvent this[int index] { get { return m_events[index]; } set { throw new NotSupportedException(); } }
		public IEnumerator<IntersectionEvent> GetEnumerator() { return m_events.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public bool IsReadOnly => true;
		public int IndexOf(IntersectionEvent item) { return m_events.IndexOf(item); }
		public bool Contains(IntersectionEvent item) { return m_events.Contains(item); }
		public void CopyTo(IntersectionEvent[] array, int arrayIndex) { m_events.CopyTo(array, arrayIndex); }
		void IList<IntersectionEvent>.Insert(int index, IntersectionEvent item) { throw new NotSupportedException(); }
		void IList<IntersectionEvent>.RemoveAt(int index) { throw new NotSupportedException(); }
		void ICollection<IntersectionEvent>.Add(IntersectionEvent item) { throw new NotSupportedException(); }
		void ICollection<IntersectionEvent>.Clear() { throw new NotSupportedException(); }
		bool ICollection<IntersectionEvent>.Remove(IntersectionEvent item) { throw new NotSupportedException(); }
	}

	public static class Intersection
	{
		// Parameter on the (infinite) line where it meets the plane.
		public static bool LinePlane(Line line, Plane plane, out double lineParameter)
		{
			lineParameter = RhinoMath.UnsetValue;
			double d = line.Direction * plane.Normal;
			if (Math.Abs(d) <= RhinoMath.ZeroTolerance * line.Direction.Length) return false;
			lineParameter = ((plane.Origin - line.From) * plane.Normal) / d;
			return true;
		}
		public static bool PlanePlane(Plane planeA, Plane planeB, out Line intersectionLine)
		{
			intersectionLine = Line.Unset;
			Vector3d dir = Vector3d.CrossProduct(planeA.Normal, planeB.Normal);
			if (dir.Length <= RhinoMath.SqrtEpsilon) return false;
			dir.Unitize();
			// The point on both planes nearest the origin of plane A.
			double da = (Vector3d)planeA.Origin * planeA.Normal, db = (Vector3d)planeB.Origin * planeB.Normal;
			Vector3d na = planeA.Normal, nb = planeB.Normal;
			double nn = na * nb, det = 1 - nn * nn;
			double ca = (da - db * nn) / det, cb = (db - da * nn) / det;
			Point3d p = Point3d.Origin + ca * na + cb * nb;
			double t = (planeA.Origin - p) * dir;
			p = p + t * dir;
			intersectionLine = new Line(p, p + dir);
			return true;
		}
		// Closest parameters of two lines; true when they pass within the tolerance (a tolerance
		// of zero or less accepts any pair of non-parallel lines).
		public static bool LineLine(Line lineA, Line lineB, out double a, out double b, double tolerance, bool finiteSegments)
		{
			a = b = RhinoMath.UnsetValue;
			Vector3d u = lineA.Direction, v = lineB.Direction, w = lineA.From - lineB.From;
			double uu = u * u, uv = u * v, vv = v * v, uw = u * w, vw = v * w;
			double den = uu * vv - uv * uv;
			if (den <= RhinoMath.ZeroTolerance * uu * vv) return false;
			a = (uv * vw - vv * uw) / den;
			b = (uu * vw - uv * uw) / den;
			if (finiteSegments)
			{
				a = Math.Max(0, Math.Min(1, a));
				b = Math.Max(0, Math.Min(1, b));
			}
			return tolerance <= 0 || lineA.PointAt(a).DistanceTo(lineB.PointAt(b)) <= tolerance;
		}
		// The parameter interval of the line inside the box (grown by the tolerance).
		public static bool LineBox(Line line, BoundingBox box, double tolerance, out Interval lineParameters)
		{
			lineParameters = Interval.Unset;
			if (!box.IsValid) return false;
			box.Inflate(tolerance);
			double t0 = double.NegativeInfinity, t1 = double.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				double o = line.From[i], d = line.Direction[i], min = box.Min[i], max = box.Max[i];
				if (Math.Abs(d) <= RhinoMath.ZeroTolerance)
				{
					if (o < min || o > max) return false;
					continue;
				}
				double a = (min - o) / d, b = (max - o) / d;
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
			}
			if (t0 > t1) return false;
			lineParameters = new Interval(t0, t1);
			return true;
		}
		public static bool LineBox(Line line, Box box, double tolerance, out Interval lineParameters)
		{
			Line l = line;
			l.Transform(Transform.ChangeBasis(Plane.WorldXY, box.Plane));
			return LineBox(l, new BoundingBox(box.X.Min, box.Y.Min, box.Z.Min, box.X.Max, box.Y.Max, box.Z.Max), tolerance, out lineParameters);
		}
		public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
		{
			if (curve == null || !plane.IsValid) return null;
			List<IntersectionEvent> events = new List<IntersectionEvent>();
			double[] ts = curve.SampleParameters();
			double prevT = ts[0], prevD = plane.DistanceTo(curve.PointAt(prevT));
			if (Math.Abs(prevD) <= tolerance) Add(events, curve, prevT, plane, tolerance);
			for (int i = 1; i < ts.Length; i++)
			{
				double t = ts[i], d = plane.DistanceTo(curve.PointAt(t));
				if (Math.Abs(d) <= tolerance) Add(events, curve, t, plane, tolerance);
				else if (Math.Abs(prevD) > tolerance && Math.Sign(d) != Math.Sign(prevD))
				{
					double lo = prevT, hi = t, dlo = prevD;
					for (int k = 0; k < 60; k++)
					{
						double mid = 0.5 * (lo + hi), dm = plane.DistanceTo(curve.PointAt(mid));
						if (Math.Sign(dm) == Math.Sign(dlo)) { lo = mid; dlo = dm; } else hi = mid;
					}
					Add(events, curve, 0.5 * (lo + hi), plane, tolerance);
				}
				prevT = t; prevD = d;
			}
			return new CurveIntersections(events);
		}
		static void Add(List<IntersectionEvent> events, Curve curve, double t, Plane plane, double tolerance)
		{
			Point3d p = curve.PointAt(t);
			// A curve lying in the plane gives a run of point events, one for each sample farther
			// than the tolerance from the last event, where RhinoCommon reports a single overlap
			// event.
			if (events.Count > 0 && events[events.Count - 1].PointA.DistanceTo(p) <= tolerance) return;
			events.Add(new IntersectionEvent(p, plane.ClosestPoint(p), t, 0));
		}
		public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance) { return null; }
		public static bool BrepPlane(Brep brep, Plane plane, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
		{
			intersectionCurves = null;
			intersectionPoints = null;
			return false;
		}
		public static bool BrepBrep(Brep brepA, Brep brepB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
		{
			intersectionCurves = null;
			intersectionPoints = null;
			return false;
		}
	}
}
