// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Collections;

namespace Rhino.Geometry
{
	[Serializable]
	public struct Line : IEquatable<Line>
	{
		Point3d m_from, m_to;
		public Line(Point3d from, Point3d to) { m_from = from; m_to = to; }
		public Line(Point3d start, Vector3d span) { m_from = start; m_to = start + span; }
		public Line(Point3d start, Vector3d direction, double length)
		{
			Vector3d d = direction;
			d.Unitize();
			m_from = start;
			m_to = start + d * length;
		}
		public Line(double x0, double y0, double z0, double x1, double y1, double z1) { m_from = new Point3d(x0, y0, z0); m_to = new Point3d(x1, y1, z1); }
		public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);
		public Point3d From { get { return m_from; } set { m_from = value; } }
		public Point3d To { get { return m_to; } set { m_to = value; } }
		public double FromX { get { return m_from.X; } set { m_from.X = value; } }
		public double FromY { get { return m_from.Y; } set { m_from.Y = value; } }
		public double FromZ { get { return m_from.Z; } set { m_from.Z = value; } }
		public double ToX { get { return m_to.X; } set { m_to.X = value; } }
		public double ToY { get { return m_to.Y; } set { m_to.Y = value; } }
		public double ToZ { get { return m_to.Z; } set { m_to.Z = value; } }
		public bool IsValid => m_from.IsValid && m_to.IsValid && m_from != m_to;
		public double Length => m_from.DistanceTo(m_to);
		public Vector3d Direction => m_to - m_from;
		public Vector3d UnitTangent { get { Vector3d d = Direction; d.Unitize(); return d; } }
		public BoundingBox BoundingBox => new BoundingBox(new Point3d[] { m_from, m_to });
		public Point3d PointAt(double t) { return (1 - t) * m_from + t * m_to; }
		public double ClosestParameter(Point3d testPoint)
		{
			Vector3d d = Direction;
			double l2 = d.SquareLength;
			return l2 > 0 ? ((testPoint - m_from) * d) / l2 : 0.0;
		}
		public Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
		{
			double t = ClosestParameter(testPoint);
			if (limitToFiniteSegment) t = Math.Max(0, Math.Min(1, t));
			return PointAt(t);
		}
		public double DistanceTo(Point3d testPoint, bool limitToFiniteSegment) { return ClosestPoint(testPoint, limitToFiniteSegment).DistanceTo(testPoint); }
		public void Flip() { Point3d t = m_from; m_from = m_to; m_to = t; }
		public bool Transform(Transform xform) { m_from.Transform(xform); m_to.Transform(xform); return true; }
		public bool Extend(double startLength, double endLength)
		{
			Vector3d d = UnitTangent;
			if (!d.IsValid || d.IsZero) return false;
			Point3d a = m_from - d * startLength, b = m_to + d * endLength;
			m_from = a; m_to = b;
			return true;
		}
		public bool ExtendThroughBox(BoundingBox box)
		{
			if (!box.IsValid || !IsValid) return false;
			double diag = box.Diagonal.Length + box.Center.DistanceTo(PointAt(0.5)) * 2;
			double t0 = double.MaxValue, t1 = double.MinValue;
			foreach (Point3d c in box.GetCorners())
			{
				double t = ClosestParameter(c);
				t0 = Math.Min(t0, t); t1 = Math.Max(t1, t);
			}
			Point3d a = PointAt(t0), b = PointAt(t1);
			m_from = a; m_to = b;
			return diag > 0;
		}
		public NurbsCurve ToNurbsCurve() { return new LineCurve(this).ToNurbsCurve(); }
		public bool Equals(Line other) { return m_from == other.m_from && m_to == other.m_to; }
		public override bool Equals(object obj) { return obj is Line l && Equals(l); }
		public override int GetHashCode() { return m_from.GetHashCode() ^ (m_to.GetHashCode() * 397); }
		public override string ToString() { return m_from.ToString() + "," + m_to.ToString(); }
		public static bool operator ==(Line a, Line b) { return a.Equals(b); }
		public static bool operator !=(Line a, Line b) { return !a.Equals(b); }
	}

	[Serializable]
	public class Polyline : Point3dList
	{
		public Polyline() { }
		public Polyline(int initialCapacity) : base(initialCapacity) { }
		public Polyline(IEnumerable<Point3d> collection) : base(collection) { }
		/// <summary>
		/// This only checks the count and consecutive duplicates; points that are not valid pass,
		/// unlike RhinoCommon, which also rejects a polyline with invalid points.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (Count < 2) return false;
				for (int i = 1; i < Count; i++) if (this[i] == this[i - 1]) return false;
				return true;
			}
		}
		public bool IsClosed => Count > 2 && this[0] == this[Count - 1];
		public bool IsClosedWithinTolerance(double tolerance) { return Count > 2 && this[0].DistanceTo(this[Count - 1]) <= tolerance; }
		public int SegmentCount => Math.Max(Count - 1, 0);
		public double Length
		{
			get
			{
				double l = 0;
				for (int i = 1; i < Count; i++) l += this[i - 1].DistanceTo(this[i]);
				return l;
			}
		}
		public Line SegmentAt(int index) { return index < 0 || index >= SegmentCount ? Line.Unset : new Line(this[index], this[index + 1]); }
		public Line[] GetSegments()
		{
			if (Count < 2) return null;
			Line[] r = new Line[Count - 1];
			for (int i = 0; i < r.Length; i++) r[i] = new Line(this[i], this[i + 1]);
			return r;
		}
		public Point3d PointAt(double t)
		{
			if (Count == 0) return Point3d.Unset;
			int i = (int)Math.Floor(t);
			if (i < 0) i = 0;
			if (i >= SegmentCount) i = SegmentCount - 1;
			if (i < 0) return this[0];
			return new Line(this[i], this[i + 1]).PointAt(t - i);
		}
		public Vector3d TangentAt(double t)
		{
			if (SegmentCount < 1) return Vector3d.Unset;
			int i = Math.Max(0, Math.Min(SegmentCount - 1, (int)Math.Floor(t)));
			return new Line(this[i], this[i + 1]).UnitTangent;
		}
		public double ClosestParameter(Point3d testPoint)
		{
			double best = double.MaxValue, bt = 0;
			for (int i = 0; i < SegmentCount; i++)
			{
				Line l = new Line(this[i], this[i + 1]);
				double t = Math.Max(0, Math.Min(1, l.ClosestParameter(testPoint)));
				double d = l.PointAt(t).DistanceTo(testPoint);
				if (d < best) { best = d; bt = i + t; }
			}
			return bt;
		}
		public Point3d ClosestPoint(Point3d testPoint) { return PointAt(ClosestParameter(testPoint)); }
		public Point3d CenterPoint()
		{
			if (Count == 0) return Point3d.Unset;
			if (Count == 1) return this[0];
			// Length-weighted centre of the segments.
			Point3d c = Point3d.Origin;
			double l = 0;
			for (int i = 0; i < SegmentCount; i++)
			{
				double s = this[i].DistanceTo(this[i + 1]);
				c += s * 0.5 * (this[i] + this[i + 1]);
				l += s;
			}
			if (l <= 0) return this[0];
			return c / l;
		}
		public Polyline Duplicate() { return new Polyline(this); }
		public PolylineCurve ToPolylineCurve() { return new PolylineCurve(this); }
		public NurbsCurve ToNurbsCurve() { return new PolylineCurve(this).ToNurbsCurve(); }
		public Polyline Trim(Interval domain)
		{
			Polyline r = new Polyline();
			double t0 = Math.Max(0, domain.Min), t1 = Math.Min(SegmentCount, domain.Max);
			r.Add(PointAt(t0));
			for (int i = (int)Math.Floor(t0) + 1; i < t1; i++) r.Add(this[i]);
			r.Add(PointAt(t1));
			return r;
		}
	}
}
