// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Curves hold their data and answer from it; what needs a geometry kernel returns the failure value.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
	public enum CurveOrientation { Undefined = 0, Clockwise = -1, CounterClockwise = 1 }
	public enum PointContainment { Unset, Inside, Outside, Coincident }
	public enum CurveEnd { None = 0, Start = 1, End = 2, Both = 3 }

	[Serializable]
	public abstract class Curve : GeometryBase
	{
		public override ObjectType ObjectType => ObjectType.Curve;
		public abstract Interval Domain { get; set; }
		public virtual int Degree => 1;
		public virtual int SpanCount => 1;
		public abstract Point3d PointAt(double t);
		public Point3d PointAtStart => PointAt(Domain.T0);
		public Point3d PointAtEnd => PointAt(Domain.T1);
		public Point3d PointAtNormalizedLength(double length)
		{
			double t;
			return NormalizedLengthParameter(length, out t) ? PointAt(t) : Point3d.Unset;
		}
		/// <summary>
		/// RhinoCommon evaluates the true derivative. This stub instead takes the unit chord
		/// between two points a tiny step either side of t, clamped to the domain, so at a kink it
		/// blends the two sides.
		/// </summary>
		public virtual Vector3d TangentAt(double t)
		{
			Interval d = Domain;
			double h = Math.Max(Math.Abs(d.Length) * 1e-6, 1e-9);
			double a = Math.Max(d.Min, t - h), b = Math.Min(d.Max, t + h);
			Vector3d v = PointAt(b) - PointAt(a);
			v.Unitize();
			return v;
		}
		public Vector3d TangentAtStart => TangentAt(Domain.T0);
		public Vector3d TangentAtEnd => TangentAt(Domain.T1);
		public virtual bool IsClosed => PointAtStart.DistanceTo(PointAtEnd) <= RhinoMath.ZeroTolerance;
		public virtual bool IsClosable(double tolerance) { return !IsClosed && PointAtStart.DistanceTo(PointAtEnd) <= tolerance && GetLength() > 2 * tolerance; }
		public bool MakeClosed(double tolerance)
		{
			if (IsClosed) return true;
			if (PointAtStart.DistanceTo(PointAtEnd) > tolerance) return false;
			return SetEndPoint(PointAtStart);
		}
		public virtual bool SetEndPoint(Point3d point) { return false; }
		public virtual Curve DuplicateCurve() { return (Curve)Duplicate(); }
		public abstract NurbsCurve ToNurbsCurve();
		public virtual bool Reverse() { return false; }

		// Points along the curve dense enough for lengths, containment and closest points.
		internal virtual Point3d[] Sample()
		{
			int n = Math.Max(64, SpanCount * Math.Max(Degree, 1) * 16);
			Interval d = Domain;
			Point3d[] p = new Point3d[n + 1];
			for (int i = 0; i <= n; i++) p[i] = PointAt(d.ParameterAt((double)i / n));
			return p;
		}
		internal virtual double[] SampleParameters()
		{
			int n = Math.Max(64, SpanCount * Math.Max(Degree, 1) * 16);
			Interval d = Domain;
			double[] t = new double[n + 1];
			for (int i = 0; i <= n; i++) t[i] = d.ParameterAt((double)i / n);
			return t;
		}
		internal override IEnumerable<Point3d> BoundingPoints() { return Sample(); }
		/// <summary>
		/// RhinoCommon integrates the length to a tolerance. This stub sums straight chords between
		/// sampled points, which comes out short on curved spans. Subclasses with exact lengths
		/// override it.
		/// </summary>
		public virtual double GetLength()
		{
			Point3d[] p = Sample();
			double l = 0;
			for (int i = 1; i < p.Length; i++) l += p[i - 1].DistanceTo(p[i]);
			return l;
		}
		public double GetLength(Interval subdomain) { Curve c = Trim(subdomain); return c == null ? 0 : c.GetLength(); }
		/// <summary>
		/// The parameter comes from chord lengths of the sample, with linear interpolation inside
		/// the chosen chord, not from the true arc length as in RhinoCommon. A curve whose samples
		/// all coincide maps s straight onto the domain.
		/// </summary>
		public bool NormalizedLengthParameter(double s, out double t)
		{
			t = RhinoMath.UnsetValue;
			double[] ts = SampleParameters();
			double total = 0;
			double[] acc = new double[ts.Length];
			for (int i = 1; i < ts.Length; i++) { total += PointAt(ts[i - 1]).DistanceTo(PointAt(ts[i])); acc[i] = total; }
			if (total <= 0) { t = Domain.ParameterAt(s); return true; }
			double target = s * total;
			for (int i = 1; i < ts.Length; i++)
				if (acc[i] >= target || i == ts.Length - 1)
				{
					double seg = acc[i] - acc[i - 1];
					double f = seg > 0 ? (target - acc[i - 1]) / seg : 0;
					t = ts[i - 1] + f * (ts[i] - ts[i - 1]);
					return true;
				}
			return false;
		}
		public bool LengthParameter(double segmentLength, out double t)
		{
			double l = GetLength();
			return NormalizedLengthParameter(l > 0 ? segmentLength / l : 0, out t);
		}
		public double[] DivideByCount(int segmentCount, bool includeEnds)
		{
			if (segmentCount < 1) return null;
			List<double> r = new List<double>();
			for (int i = includeEnds ? 0 : 1; i <= (includeEnds ? segmentCount : segmentCount - 1); i++)
			{
				if (IsClosed && includeEnds && i == segmentCount) break;
				double t;
				NormalizedLengthParameter((double)i / segmentCount, out t);
				r.Add(t);
			}
			return r.ToArray();
		}
		/// <summary>
		/// RhinoCommon finds the exact closest point and can fail. This stub projects onto each
		/// chord of the sampled polyline, keeps the nearest one and always returns true, so on
		/// curved spans t is only approximate.
		/// </summary>
		public virtual bool ClosestPoint(Point3d testPoint, out double t)
		{
			double[] ts = SampleParameters();
			t = ts[0];
			double best = double.MaxValue;
			for (int i = 1; i < ts.Length; i++)
			{
				Line l = new Line(PointAt(ts[i - 1]), PointAt(ts[i]));
				double f = l.IsValid ? Math.Max(0, Math.Min(1, l.ClosestParameter(testPoint))) : 0;
				double d = l.PointAt(f).DistanceTo(testPoint);
				if (d < best) { best = d; t = ts[i - 1] + f * (ts[i] - ts[i - 1]); }
			}
			return true;
		}
		public virtual bool IsLinear() { return IsLinear(RhinoMath.ZeroTolerance); }
		public virtual bool IsLinear(double tolerance)
		{
			Line l = new Line(PointAtStart, PointAtEnd);
			if (!l.IsValid) return false;
			foreach (Point3d p in Sample()) if (l.DistanceTo(p, true) > tolerance) return false;
			return true;
		}
		public bool IsPlanar(double tolerance) { Plane p; return TryGetPlane(out p, tolerance); }
		public bool TryGetPlane(out Plane plane) { return TryGetPlane(out plane, RhinoMath.ZeroTolerance); }
		public virtual bool TryGetPlane(out Plane plane, double tolerance)
		{
			plane = Plane.Unset;
			Point3d[] pts = Sample();
			if (IsLinear(tolerance))
			{
				Vector3d d = PointAtEnd - PointAtStart;
				Vector3d y = Vector3d.CrossProduct(Vector3d.ZAxis, d);
				if (y.Length <= RhinoMath.ZeroTolerance) y = Vector3d.CrossProduct(d, Vector3d.XAxis);
				plane = new Plane(PointAtStart, d, Vector3d.CrossProduct(y, d).Length > 0 ? y : Vector3d.YAxis);
				return true;
			}
			// Normal by Newell's method over the sample polygon.
			Vector3d n = Vector3d.Zero;
			for (int i = 0; i < pts.Length; i++)
			{
				Point3d a = pts[i], b = pts[(i + 1) % pts.Length];
				n += new Vector3d((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y));
			}
			if (!n.Unitize())
			{
				double dev;
				if (Plane.FitPlaneToPoints(pts, out plane, out dev) != PlaneFitResult.Success) return false;
				return dev <= tolerance;
			}
			Plane p = new Plane(PointAtStart, n);
			foreach (Point3d q in pts) if (Math.Abs(p.DistanceTo(q)) > tolerance) return false;
			plane = p;
			return true;
		}
		public virtual bool TryGetPolyline(out Polyline polyline) { polyline = null; return false; }
		public bool IsArc(double tolerance) { Arc a; return TryGetArc(out a, tolerance); }
		public virtual bool TryGetArc(out Arc arc, double tolerance)
		{
			arc = Arc.Unset;
			Interval d = Domain;
			Arc a = new Arc(PointAtStart, PointAt(d.Mid), PointAtEnd);
			if (!a.IsValid) return false;
			foreach (Point3d p in Sample()) if (Math.Abs(p.DistanceTo(a.Center) - a.Radius) > tolerance) return false;
			arc = a;
			return true;
		}
		public bool IsCircle(double tolerance) { Circle c; return TryGetCircle(out c, tolerance); }
		public virtual bool TryGetCircle(out Circle circle, double tolerance)
		{
			circle = Circle.Unset;
			if (!IsClosed) return false;
			Interval d = Domain;
			Circle c = new Circle(PointAt(d.T0), PointAt(d.ParameterAt(1.0 / 3)), PointAt(d.ParameterAt(2.0 / 3)));
			if (!c.IsValid) return false;
			foreach (Point3d p in Sample()) if (Math.Abs(p.DistanceTo(c.Center) - c.Radius) > tolerance) return false;
			circle = c;
			return true;
		}
		public Curve Trim(double t0, double t1) { return Trim(new Interval(t0, t1)); }
		public virtual Curve Trim(Interval domain) { return null; }
		public Curve[] Split(double t) { return Split(new double[] { t }); }
		public Curve[] Split(IEnumerable<double> t)
		{
			List<double> ts = t.Where(x => Domain.IncludesParameter(x, true)).OrderBy(x => x).ToList();
			ts.Insert(0, Domain.T0);
			ts.Add(Domain.T1);
			List<Curve> r = new List<Curve>();
			for (int i = 1; i < ts.Count; i++)
			{
				Curve c = Trim(ts[i - 1], ts[i]);
				if (c == null) return new Curve[0];
				r.Add(c);
			}
			return r.ToArray();
		}
		public virtual Curve Extend(CurveEnd side, double length, CurveExtensionStyle style) { return null; }
		public virtual Curve[] DuplicateSegments() { return new Curve[] { DuplicateCurve() }; }
		public Curve Simplify(CurveSimplifyOptions options, double distanceTolerance, double angleToleranceRadians) { return null; }
		public bool PerpendicularFrameAt(double t, out Plane plane)
		{
			Vector3d tan = TangentAt(t);
			plane = Plane.Unset;
			if (!tan.IsValid || tan.IsZero) return false;
			plane = new Plane(PointAt(t), tan);
			return true;
		}
		public Plane[] GetPerpendicularFrames(IEnumerable<double> parameters)
		{
			List<Plane> r = new List<Plane>();
			foreach (double t in parameters) { Plane p; PerpendicularFrameAt(t, out p); r.Add(p); }
			return r.ToArray();
		}
		public CurveOrientation ClosedCurveOrientation(Vector3d upDirection)
		{
			if (!IsClosed) return CurveOrientation.Undefined;
			Point3d[] p = Sample();
			Vector3d n = Vector3d.Zero;
			for (int i = 0; i + 1 < p.Length; i++)
				n += Vector3d.CrossProduct((Vector3d)p[i], (Vector3d)p[i + 1]);
			double s = n * upDirection;
			return s > 0 ? CurveOrientation.CounterClockwise : (s < 0 ? CurveOrientation.Clockwise : CurveOrientation.Undefined);
		}
		public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
		{
			if (!IsClosed) return PointContainment.Unset;
			Point3d[] p = Sample();
			double tx, ty;
			plane.ClosestParameter(testPoint, out tx, out ty);
			bool inside = false;
			for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
			{
				double ax, ay, bx, by;
				plane.ClosestParameter(p[i], out ax, out ay);
				plane.ClosestParameter(p[j], out bx, out by);
				Line seg = new Line(new Point3d(ax, ay, 0), new Point3d(bx, by, 0));
				if (seg.IsValid && seg.DistanceTo(new Point3d(tx, ty, 0), true) <= tolerance) return PointContainment.Coincident;
				if ((ay > ty) != (by > ty) && tx < (bx - ax) * (ty - ay) / (by - ay) + ax) inside = !inside;
			}
			return inside ? PointContainment.Inside : PointContainment.Outside;
		}

		// Joins end to end curves whose ends meet within the tolerance, in the order found.
		public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves) { return JoinCurves(inputCurves, 2.1 * RhinoMath.ZeroTolerance, false); }
		public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance) { return JoinCurves(inputCurves, joinTolerance, false); }
		public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance, bool preserveDirection)
		{
			List<Curve> pool = inputCurves.Where(c => c != null).Select(c => c.DuplicateCurve()).ToList();
			List<Curve> result = new List<Curve>();
			while (pool.Count > 0)
			{
				List<Curve> chain = new List<Curve> { pool[0] };
				pool.RemoveAt(0);
				bool grown = true;
				while (grown && !(chain.Count > 1 && chain[0].PointAtStart.DistanceTo(chain[chain.Count - 1].PointAtEnd) <= joinTolerance))
				{
					grown = false;
					Point3d end = chain[chain.Count - 1].PointAtEnd, start = chain[0].PointAtStart;
					for (int i = 0; i < pool.Count; i++)
					{
						Curve c = pool[i];
						if (c.PointAtStart.DistanceTo(end) <= joinTolerance) { chain.Add(c); }
						else if (!preserveDirection && c.PointAtEnd.DistanceTo(end) <= joinTolerance) { c.Reverse(); chain.Add(c); }
						else if (c.PointAtEnd.DistanceTo(start) <= joinTolerance) { chain.Insert(0, c); }
						else if (!preserveDirection && c.PointAtStart.DistanceTo(start) <= joinTolerance) { c.Reverse(); chain.Insert(0, c); }
						else continue;
						pool.RemoveAt(i);
						grown = true;
						break;
					}
				}
				// A chain that comes back to its start within the tolerance is closed exactly.
				Point3d first = chain[0].PointAtStart;
				if (first.DistanceTo(chain[chain.Count - 1].PointAtEnd) <= joinTolerance && (chain.Count > 1 || chain[0].GetLength() > 2 * joinTolerance))
					chain[chain.Count - 1].SetEndPoint(first);
				if (chain.Count == 1) { result.Add(chain[0]); continue; }
				PolyCurve pc = new PolyCurve();
				foreach (Curve c in chain) pc.Append(c);
				result.Add(pc);
			}
			return result.ToArray();
		}
		public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree)
		{
			// Without a kernel the interpolation is approximated by the polyline through the points.
			Polyline pl = new Polyline(points);
			return pl.Count < 2 ? null : new PolylineCurve(pl);
		}
		public static Curve[] CreateBooleanDifference(Curve curveA, Curve curveB, double tolerance) { return new Curve[0]; }
		public static Curve[] CreateBooleanUnion(IEnumerable<Curve> curves, double tolerance) { return new Curve[0]; }
		public static Curve[] CreateTweenCurves(Curve curve0, Curve curve1, int numCurves, double tolerance) { return new Curve[0]; }
		public static bool GetDistancesBetweenCurves(Curve curveA, Curve curveB, double tolerance, out double maxDistance, out double maxDistanceParameterA, out double maxDistanceParameterB, out double minDistance, out double minDistanceParameterA, out double minDistanceParameterB)
		{
			maxDistance = 0; minDistance = double.MaxValue;
			maxDistanceParameterA = maxDistanceParameterB = minDistanceParameterA = minDistanceParameterB = 0;
			double[] ta = curveA.SampleParameters();
			foreach (double t in ta)
			{
				Point3d p = curveA.PointAt(t);
				double tb;
				if (!curveB.ClosestPoint(p, out tb)) return false;
				double d = p.DistanceTo(curveB.PointAt(tb));
				if (d > maxDistance) { maxDistance = d; maxDistanceParameterA = t; maxDistanceParameterB = tb; }
				if (d < minDistance) { minDistance = d; minDistanceParameterA = t; minDistanceParameterB = tb; }
			}
			return true;
		}
	}

	public enum CurveExtensionStyle { Line = 0, Arc = 1, Smooth = 2 }
	[Flags]
	public enum CurveSimplifyOptions { None = 0, SplitAtFullyMultipleKnots = 1, RebuildLines = 2, RebuildArcs = 4, RebuildRationals = 8, AdjustG1 = 16, Merge = 32, All = 63 }
}
