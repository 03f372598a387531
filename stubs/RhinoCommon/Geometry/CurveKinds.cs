// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
	[Serializable]
	public class LineCurve : Curve
	{
		Line m_line;
		Interval m_domain;
		public LineCurve(Line line) { m_line = line; m_domain = new Interval(0, line.Length); }
		public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }
		public LineCurve(Line line, double t0, double t1) { m_line = line; m_domain = new Interval(t0, t1); }
		public LineCurve(LineCurve other) { m_line = other.m_line; m_domain = other.m_domain; CopyUserStrings(other); }
		public Line Line { get { return m_line; } set { m_line = value; } }
		public override Interval Domain { get { return m_domain; } set { m_domain = value; } }
		public override bool IsValid => m_line.IsValid && m_domain.IsIncreasing;
		public override bool IsClosed => false;
		public override Point3d PointAt(double t) { return m_line.PointAt(m_domain.NormalizedParameterAt(t)); }
		public override Vector3d TangentAt(double t) { return m_line.UnitTangent; }
		public override double GetLength() { return m_line.Length; }
		internal override Point3d[] Sample() { return new Point3d[] { m_line.From, m_line.To }; }
		internal override double[] SampleParameters() { return new double[] { m_domain.T0, m_domain.T1 }; }
		public override bool IsLinear(double tolerance) { return m_line.IsValid; }
		public override bool TryGetPolyline(out Polyline polyline) { polyline = new Polyline(new Point3d[] { m_line.From, m_line.To }); return true; }
		public override bool TryGetArc(out Arc arc, double tolerance) { arc = Arc.Unset; return false; }
		public override bool TryGetCircle(out Circle circle, double tolerance) { circle = Circle.Unset; return false; }
		public override bool Reverse() { m_line.Flip(); m_domain = new Interval(-m_domain.T1, -m_domain.T0); return true; }
		public override bool SetEndPoint(Point3d point) { m_line.To = point; return true; }
		public override bool Transform(Transform xform) { return m_line.Transform(xform); }
		public override GeometryBase Duplicate() { return new LineCurve(this); }
		public override Curve Trim(Interval domain) { return domain.IsIncreasing ? new LineCurve(new Line(PointAt(domain.T0), PointAt(domain.T1)), domain.T0, domain.T1) : null; }
		public override Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
		{
			Line l = m_line;
			l.Extend(side == CurveEnd.Start || side == CurveEnd.Both ? length : 0, side == CurveEnd.End || side == CurveEnd.Both ? length : 0);
			return new LineCurve(l);
		}
		public override NurbsCurve ToNurbsCurve()
		{
			NurbsCurve n = NurbsCurve.Create(false, 1, new Point3d[] { m_line.From, m_line.To });
			n.Domain = m_domain;
			return n;
		}
	}

	[Serializable]
	public class PolylineCurve : Curve
	{
		Polyline m_pline;
		double[] m_t;
		public PolylineCurve(IEnumerable<Point3d> points)
		{
			// As Rhino's, the parameter of each point is its index.
			m_pline = new Polyline(points);
			m_t = new double[m_pline.Count];
			for (int i = 0; i < m_t.Length; i++) m_t[i] = i;
		}
		public PolylineCurve(PolylineCurve other) { m_pline = new Polyline(other.m_pline); m_t = (double[])other.m_t.Clone(); CopyUserStrings(other); }
		public int PointCount => m_pline.Count;
		public Point3d Point(int index) { return m_pline[index]; }
		public void SetPoint(int index, Point3d point) { m_pline[index] = point; }
		public Polyline ToPolyline() { return new Polyline(m_pline); }
		public override Interval Domain
		{
			get { return m_t.Length > 1 ? new Interval(m_t[0], m_t[m_t.Length - 1]) : new Interval(0, 0); }
			set
			{
				Interval old = Domain;
				for (int i = 0; i < m_t.Length; i++) m_t[i] = value.ParameterAt(old.NormalizedParameterAt(m_t[i]));
			}
		}
		public override int SpanCount => Math.Max(m_pline.Count - 1, 0);
		public override bool IsValid => m_pline.Count >= 2;
		public override bool IsClosed => m_pline.Count > 2 && m_pline[0].DistanceTo(m_pline[m_pline.Count - 1]) <= RhinoMath.ZeroTolerance;
		int Span(double t)
		{
			int i = 0;
			while (i < m_t.Length - 2 && t > m_t[i + 1]) i++;
			return i;
		}
		public override Point3d PointAt(double t)
		{
			if (m_pline.Count == 0) return Point3d.Unset;
			if (m_pline.Count == 1) return m_pline[0];
			int i = Span(t);
			double len = m_t[i + 1] - m_t[i];
			return new Line(m_pline[i], m_pline[i + 1]).PointAt(len > 0 ? (t - m_t[i]) / len : 0);
		}
		public override Vector3d TangentAt(double t)
		{
			if (m_pline.Count < 2) return Vector3d.Unset;
			int i = Span(t);
			if (t >= m_t[i + 1] && i + 2 < m_t.Length && t < m_t[m_t.Length - 1]) i++;
			return new Line(m_pline[i], m_pline[i + 1]).UnitTangent;
		}
		public override double GetLength() { return m_pline.Length; }
		internal override Point3d[] Sample() { return m_pline.ToArray(); }
		internal override double[] SampleParameters() { return (double[])m_t.Clone(); }
		public override bool TryGetPolyline(out Polyline polyline) { polyline = new Polyline(m_pline); return true; }
		public override bool TryGetArc(out Arc arc, double tolerance) { arc = Arc.Unset; return false; }
		public override bool TryGetCircle(out Circle circle, double tolerance) { circle = Circle.Unset; return false; }
		public override bool Reverse()
		{
			m_pline.Reverse();
			double[] t = new double[m_t.Length];
			for (int i = 0; i < t.Length; i++) t[i] = -m_t[m_t.Length - 1 - i];
			m_t = t;
			return true;
		}
		public override bool SetEndPoint(Point3d point) { if (m_pline.Count == 0) return false; m_pline[m_pline.Count - 1] = point; return true; }
		public override bool Transform(Transform xform) { return m_pline.Transform(xform); }
		public override GeometryBase Duplicate() { return new PolylineCurve(this); }
		public override Curve[] DuplicateSegments()
		{
			List<Curve> r = new List<Curve>();
			for (int i = 1; i < m_pline.Count; i++) r.Add(new LineCurve(m_pline[i - 1], m_pline[i]));
			return r.ToArray();
		}
		public override Curve Trim(Interval domain)
		{
			if (!domain.IsIncreasing) return null;
			List<Point3d> p = new List<Point3d> { PointAt(domain.T0) };
			for (int i = 0; i < m_t.Length; i++) if (m_t[i] > domain.T0 && m_t[i] < domain.T1) p.Add(m_pline[i]);
			p.Add(PointAt(domain.T1));
			return new PolylineCurve(p);
		}
		public override NurbsCurve ToNurbsCurve()
		{
			if (m_pline.Count < 2) return null;
			NurbsCurve n = NurbsCurve.Create(false, 1, m_pline);
			for (int i = 0; i < m_t.Length; i++) n.Knots[i] = m_t[i];
			return n;
		}
	}

	[Serializable]
	public class ArcCurve : Curve
	{
		Arc m_arc;
		Interval m_domain;
		// As Rhino's, the domain runs over the arc length.
		public ArcCurve(Arc arc) { m_arc = arc; m_domain = new Interval(0, arc.Length > 0 ? arc.Length : 1); }
		public ArcCurve(Arc arc, double t0, double t1) { m_arc = arc; m_domain = new Interval(t0, t1); }
		public ArcCurve(Circle circle) : this(new Arc(circle, 2 * Math.PI)) { }
		public ArcCurve(ArcCurve other) { m_arc = other.m_arc; m_domain = other.m_domain; CopyUserStrings(other); }
		public Arc Arc => m_arc;
		public double Radius => m_arc.Radius;
		public override Interval Domain { get { return m_domain; } set { m_domain = value; } }
		public override int Degree => 2;
		public override bool IsValid => m_arc.IsValid;
		public override bool IsClosed => m_arc.IsCircle;
		double Angle(double t) { return m_arc.AngleDomain.ParameterAt(m_domain.NormalizedParameterAt(t)); }
		public override Point3d PointAt(double t) { return m_arc.PointAt(Angle(t)); }
		public override Vector3d TangentAt(double t) { return m_arc.TangentAt(Angle(t)); }
		public override double GetLength() { return m_arc.Length; }
		public override bool IsLinear(double tolerance) { return false; }
		public override bool TryGetPolyline(out Polyline polyline) { polyline = null; return false; }
		public override bool TryGetArc(out Arc arc, double tolerance) { arc = m_arc; return true; }
		public override bool TryGetCircle(out Circle circle, double tolerance)
		{
			circle = m_arc.IsCircle ? new Circle(m_arc.Plane, m_arc.Radius) : Circle.Unset;
			return m_arc.IsCircle;
		}
		public override bool TryGetPlane(out Plane plane, double tolerance) { plane = m_arc.Plane; return true; }
		public override bool Reverse() { m_arc.Reverse(); m_domain = new Interval(-m_domain.T1, -m_domain.T0); return true; }
		public override bool Transform(Transform xform) { return m_arc.Transform(xform); }
		public override GeometryBase Duplicate() { return new ArcCurve(this); }
		public override Curve Trim(Interval domain)
		{
			if (!domain.IsIncreasing) return null;
			Arc a = m_arc;
			a.AngleDomain = new Interval(Angle(domain.T0), Angle(domain.T1));
			return new ArcCurve(a, domain.T0, domain.T1);
		}
		public override NurbsCurve ToNurbsCurve()
		{
			// Rational quadratic arcs of at most 90 degrees each.
			int spans = Math.Max(1, (int)Math.Ceiling(Math.Abs(m_arc.Angle) / (Math.PI / 2) - 1e-9));
			double step = m_arc.Angle / spans, w = Math.Cos(step / 2);
			NurbsCurve n = new NurbsCurve(3, true, 3, 2 * spans + 1);
			for (int i = 0; i < spans; i++)
			{
				double a0 = m_arc.StartAngle + i * step;
				Point3d p0 = m_arc.PointAt(a0), p2 = m_arc.PointAt(a0 + step);
				Point3d mid = m_arc.PointAt(a0 + step / 2);
				Point3d p1 = m_arc.Center + (mid - m_arc.Center) / w;
				n.Points.SetPoint(2 * i, p0, 1);
				n.Points.SetPoint(2 * i + 1, p1, w);
				n.Points.SetPoint(2 * i + 2, p2, 1);
			}
			for (int i = 0; i < n.Knots.Count; i++)
				n.Knots[i] = m_domain.ParameterAt((double)(i / 2) / spans);
			return n;
		}
	}

	[Serializable]
	public class NurbsCurve : Curve
	{
		internal NurbsCurvePointList m_points;
		internal NurbsCurveKnotList m_knots;
		int m_order;
		bool m_rational;
		public NurbsCurve(int dimension, bool rational, int order, int pointCount)
		{
			m_order = order;
			m_rational = rational;
			m_points = new NurbsCurvePointList(this, pointCount);
			m_knots = new NurbsCurveKnotList(pointCount + order - 2);
			// Clamped uniform knots until set.
			for (int i = 0; i < m_knots.Count; i++)
				m_knots[i] = Math.Max(0, Math.Min(pointCount - order + 1, i - order + 2));
		}
		public NurbsCurve(NurbsCurve other)
		{
			m_order = other.m_order;
			m_rational = other.m_rational;
			m_points = new NurbsCurvePointList(this, other.m_points);
			m_knots = new NurbsCurveKnotList(other.m_knots);
			CopyUserStrings(other);
		}
		/// <summary>
		/// The periodic flag is ignored, so a clamped open curve is always built, unlike
		/// RhinoCommon, which makes a periodic curve when asked. Fewer than degree + 1 points gives
		/// null.
		/// </summary>
		public static NurbsCurve Create(bool periodic, int degree, IEnumerable<Point3d> points)
		{
			List<Point3d> p = points.ToList();
			if (p.Count < degree + 1) return null;
			NurbsCurve n = new NurbsCurve(3, false, degree + 1, p.Count);
			for (int i = 0; i < p.Count; i++) n.Points.SetPoint(i, p[i]);
			return n;
		}
		public static NurbsCurve CreateEllipse(Ellipse ellipse)
		{
			NurbsCurve n = new ArcCurve(new Circle(Plane.WorldXY, 1)).ToNurbsCurve();
			Transform t = Geometry.Transform.PlaneToPlane(Plane.WorldXY, ellipse.Plane) * Geometry.Transform.Scale(Plane.WorldXY, ellipse.Radius1, ellipse.Radius2, 1);
			n.Transform(t);
			return n;
		}
		public int Order => m_order;
		public override int Degree => m_order - 1;
		public bool IsRational => m_rational;
		public NurbsCurvePointList Points => m_points;
		public NurbsCurveKnotList Knots => m_knots;
		public override int SpanCount => Math.Max(1, m_points.Count - m_order + 1);
		public override Interval Domain
		{
			get { return new Interval(m_knots[m_order - 2], m_knots[m_points.Count - 1]); }
			set
			{
				Interval old = Domain;
				for (int i = 0; i < m_knots.Count; i++) m_knots[i] = value.ParameterAt(old.NormalizedParameterAt(m_knots[i]));
			}
		}
		public override bool IsValid => m_points.Count >= m_order && m_order >= 2;
		// De Boor's algorithm on homogeneous points; Rhino's knot vector has no end knots.
		public override Point3d PointAt(double t)
		{
			int p = Degree, n = m_points.Count;
			if (n == 0) return Point3d.Unset;
			double[] U = new double[m_knots.Count + 2];
			U[0] = m_knots[0];
			for (int i = 0; i < m_knots.Count; i++) U[i + 1] = m_knots[i];
			U[U.Length - 1] = m_knots[m_knots.Count - 1];
			Interval d = Domain;
			t = Math.Max(d.Min, Math.Min(d.Max, t));
			int k = p;
			while (k < n - 1 && t >= U[k + 1]) k++;
			double[,] w = new double[p + 1, 4];
			for (int j = 0; j <= p; j++)
			{
				ControlPoint c = m_points[k - p + j];
				w[j, 0] = c.Location.X * c.Weight; w[j, 1] = c.Location.Y * c.Weight; w[j, 2] = c.Location.Z * c.Weight; w[j, 3] = c.Weight;
			}
			for (int r = 1; r <= p; r++)
				for (int j = p; j >= r; j--)
				{
					int i = k - p + j;
					double den = U[i + p - r + 1] - U[i];
					double a = den != 0 ? (t - U[i]) / den : 0;
					for (int m = 0; m < 4; m++) w[j, m] = (1 - a) * w[j - 1, m] + a * w[j, m];
				}
			double h = w[p, 3] != 0 ? w[p, 3] : 1;
			return new Point3d(w[p, 0] / h, w[p, 1] / h, w[p, 2] / h);
		}
		internal override IEnumerable<Point3d> BoundingPoints() { return Enumerable.Range(0, m_points.Count).Select(i => m_points[i].Location); }
		public override bool TryGetPolyline(out Polyline polyline)
		{
			polyline = null;
			if (Degree != 1) return false;
			polyline = new Polyline(BoundingPoints());
			return true;
		}
		public override bool Reverse()
		{
			m_points.Reverse();
			m_knots.Reverse();
			return true;
		}
		public override bool SetEndPoint(Point3d point) { m_points.SetPoint(m_points.Count - 1, point); return true; }
		public override bool Transform(Transform xform)
		{
			for (int i = 0; i < m_points.Count; i++)
			{
				ControlPoint c = m_points[i];
				Point3d p = c.Location;
				p.Transform(xform);
				m_points.SetPoint(i, p, c.Weight);
			}
			return true;
		}
		public override GeometryBase Duplicate() { return new NurbsCurve(this); }
		public override NurbsCurve ToNurbsCurve() { return new NurbsCurve(this); }
		/// <summary>
		/// RhinoCommon trims a NURBS curve of any degree and keeps its type. This stub only handles
		/// degree 1, where it returns a PolylineCurve through the kept control points. Any higher
		/// degree gives null.
		/// </summary>
		public override Curve Trim(Interval domain)
		{
			if (!domain.IsIncreasing) return null;
			if (Degree == 1)
			{
				List<Point3d> p = new List<Point3d> { PointAt(domain.T0) };
				for (int i = 0; i < m_points.Count; i++) if (m_knots[i] > domain.T0 && m_knots[i] < domain.T1) p.Add(m_points[i].Location);
				p.Add(PointAt(domain.T1));
				return new PolylineCurve(p);
			}
			return null;
		}
	}

	[Serializable]
	public class PolyCurve : Curve
	{
		List<Curve> m_segments = new List<Curve>();
		public PolyCurve() { }
		public PolyCurve(PolyCurve other) { m_segments = other.m_segments.Select(c => c.DuplicateCurve()).ToList(); CopyUserStrings(other); }
		public int SegmentCount => m_segments.Count;
		public Curve SegmentCurve(int index) { return index >= 0 && index < m_segments.Count ? m_segments[index] : null; }
		public bool Append(Line line) { return Append(new LineCurve(line)); }
		public bool Append(Arc arc) { return Append(new ArcCurve(arc)); }
		/// <summary>
		/// RhinoCommon's Append matches the new segment's start to the polycurve's end and fails on
		/// a closed polycurve. This stub does neither: it appends a copy as given and only shifts
		/// its domain to begin at the current end. A PolyCurve is flattened into its segments.
		/// </summary>
		public bool Append(Curve curve)
		{
			if (curve == null) return false;
			Curve c = curve.DuplicateCurve();
			double start = m_segments.Count == 0 ? 0 : Domain.T1;
			Interval d = c.Domain;
			c.Domain = new Interval(start, start + (d.Length > 0 ? d.Length : 1));
			if (c is PolyCurve pc) { foreach (Curve s in pc.m_segments) Append(s); return true; }
			m_segments.Add(c);
			return true;
		}
		public Curve[] Explode() { return m_segments.Select(c => c.DuplicateCurve()).ToArray(); }
		public override Interval Domain
		{
			get { return m_segments.Count == 0 ? new Interval(0, 0) : new Interval(m_segments[0].Domain.T0, m_segments[m_segments.Count - 1].Domain.T1); }
			set
			{
				Interval old = Domain;
				foreach (Curve c in m_segments)
				{
					Interval d = c.Domain;
					c.Domain = new Interval(value.ParameterAt(old.NormalizedParameterAt(d.T0)), value.ParameterAt(old.NormalizedParameterAt(d.T1)));
				}
			}
		}
		public override int SpanCount => m_segments.Sum(c => c.SpanCount);
		public override int Degree => m_segments.Count == 0 ? 1 : m_segments.Max(c => c.Degree);
		public override bool IsValid => m_segments.Count > 0 && m_segments.All(c => c.IsValid);
		Curve SegmentAt(double t)
		{
			foreach (Curve c in m_segments) if (t <= c.Domain.T1) return c;
			return m_segments[m_segments.Count - 1];
		}
		public override Point3d PointAt(double t) { return m_segments.Count == 0 ? Point3d.Unset : SegmentAt(t).PointAt(t); }
		public override Vector3d TangentAt(double t) { return m_segments.Count == 0 ? Vector3d.Unset : SegmentAt(t).TangentAt(t); }
		public override double GetLength() { return m_segments.Sum(c => c.GetLength()); }
		internal override Point3d[] Sample() { return m_segments.SelectMany(c => c.Sample()).ToArray(); }
		internal override double[] SampleParameters() { return m_segments.SelectMany(c => c.SampleParameters()).ToArray(); }
		public override bool TryGetPolyline(out Polyline polyline)
		{
			polyline = null;
			Polyline r = new Polyline();
			foreach (Curve c in m_segments)
			{
				Polyline p;
				if (!c.TryGetPolyline(out p)) return false;
				if (r.Count > 0 && p.Count > 0 && r[r.Count - 1].DistanceTo(p[0]) <= RhinoMath.ZeroTolerance) p.RemoveAt(0);
				r.AddRange(p);
			}
			polyline = r;
			return r.Count > 1;
		}
		public override bool Reverse()
		{
			m_segments.Reverse();
			foreach (Curve c in m_segments) c.Reverse();
			return true;
		}
		public override bool SetEndPoint(Point3d point) { return m_segments.Count > 0 && m_segments[m_segments.Count - 1].SetEndPoint(point); }
		public override bool Transform(Transform xform) { return m_segments.All(c => c.Transform(xform)); }
		public override GeometryBase Duplicate() { return new PolyCurve(this); }
		public override Curve[] DuplicateSegments() { return Explode(); }
		/// <summary>
		/// RhinoCommon converts any polycurve. This stub only succeeds when every segment yields a
		/// polyline, and gives null otherwise, so an arc segment makes it fail.
		/// </summary>
		public override NurbsCurve ToNurbsCurve()
		{
			Polyline p;
			return TryGetPolyline(out p) ? p.ToNurbsCurve() : null;
		}
		public override Curve Trim(Interval domain)
		{
			if (!domain.IsIncreasing) return null;
			PolyCurve r = new PolyCurve();
			foreach (Curve c in m_segments)
			{
				Interval i = Interval.FromIntersection(c.Domain, domain);
				if (!i.IsValid || !i.IsIncreasing) continue;
				Curve t = c.Trim(i);
				if (t == null) return null;
				r.Append(t);
			}
			return r.SegmentCount == 0 ? null : r;
		}
	}
}

namespace Rhino.Geometry.Collections
{
	public class NurbsCurvePointList
	{
		NurbsCurve m_curve;
		List<ControlPoint> m_points;
		internal NurbsCurvePointList(NurbsCurve curve, int count) { m_curve = curve; m_points = Enumerable.Repeat(new ControlPoint(Point3d.Origin), count).ToList(); }
		internal NurbsCurvePointList(NurbsCurve curve, NurbsCurvePointList other) { m_curve = curve; m_points = new List<ControlPoint>(other.m_points); }
		public int Count => m_points.Count;
		public ControlPoint this[int index] { get { return m_points[index]; } set { m_points[index] = value; } }
		/// <summary>
		/// RhinoCommon sets a Euclidean point with weight 1. This stub keeps the weight already
		/// stored at that index.
		/// </summary>
		public bool SetPoint(int index, Point3d point) { m_points[index] = new ControlPoint(point, m_points[index].Weight); return true; }
		public bool SetPoint(int index, Point3d point, double weight) { m_points[index] = new ControlPoint(point, weight); return true; }
		internal void Reverse() { m_points.Reverse(); }
	}

	public class NurbsCurveKnotList
	{
		List<double> m_knots;
		internal NurbsCurveKnotList(int count) { m_knots = new List<double>(new double[Math.Max(count, 0)]); }
		internal NurbsCurveKnotList(NurbsCurveKnotList other) { m_knots = new List<double>(other.m_knots); }
		public int Count => m_knots.Count;
		public double this[int index] { get { return m_knots[index]; } set { m_knots[index] = value; } }
		internal void Reverse()
		{
			m_knots.Reverse();
			for (int i = 0; i < m_knots.Count; i++) m_knots[i] = -m_knots[i];
		}
	}
}

namespace Rhino.Geometry
{
	[Serializable]
	public struct ControlPoint
	{
		Point3d m_location;
		double m_weight;
		public ControlPoint(Point3d pt) { m_location = pt; m_weight = 1.0; }
		public ControlPoint(Point3d pt, double weight) { m_location = pt; m_weight = weight; }
		public Point3d Location { get { return m_location; } set { m_location = value; } }
		public double Weight { get { return m_weight; } set { m_weight = value; } }
	}
}
