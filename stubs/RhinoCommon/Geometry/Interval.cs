// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry
{
	[Serializable]
	public struct Interval : IEquatable<Interval>
	{
		double m_t0, m_t1;
		public Interval(double t0, double t1) { m_t0 = t0; m_t1 = t1; }
		public static Interval Unset => new Interval(RhinoMath.UnsetValue, RhinoMath.UnsetValue);
		public double T0 { get { return m_t0; } set { m_t0 = value; } }
		public double T1 { get { return m_t1; } set { m_t1 = value; } }
		public double this[int index]
		{
			get { return index == 0 ? m_t0 : m_t1; }
			set { if (index == 0) m_t0 = value; else m_t1 = value; }
		}
		public double Min => Math.Min(m_t0, m_t1);
		public double Max => Math.Max(m_t0, m_t1);
		public double Mid => 0.5 * (m_t0 + m_t1);
		public double Length => m_t1 - m_t0;
		public bool IsValid => RhinoMath.IsValidDouble(m_t0) && RhinoMath.IsValidDouble(m_t1);
		public bool IsIncreasing => IsValid && m_t0 < m_t1;
		public bool IsDecreasing => IsValid && m_t0 > m_t1;
		public double ParameterAt(double normalizedParameter) { return RhinoMath.IsValidDouble(normalizedParameter) ? (1 - normalizedParameter) * m_t0 + normalizedParameter * m_t1 : RhinoMath.UnsetValue; }
		public double NormalizedParameterAt(double intervalParameter)
		{
			if (!RhinoMath.IsValidDouble(intervalParameter)) return RhinoMath.UnsetValue;
			return m_t0 != m_t1 ? (intervalParameter - m_t0) / (m_t1 - m_t0) : (intervalParameter == m_t0 ? 0.0 : RhinoMath.UnsetValue);
		}
		public bool IncludesParameter(double t) { return Min <= t && t <= Max; }
		public bool IncludesParameter(double t, bool strict) { return strict ? (Min < t && t < Max) : IncludesParameter(t); }
		public void Reverse() { double t = m_t0; m_t0 = -m_t1; m_t1 = -t; }
		public static Interval FromIntersection(Interval a, Interval b)
		{
			double t0 = Math.Max(a.Min, b.Min), t1 = Math.Min(a.Max, b.Max);
			return t0 <= t1 ? new Interval(t0, t1) : Unset;
		}
		public bool Equals(Interval other) { return m_t0 == other.m_t0 && m_t1 == other.m_t1; }
		public override bool Equals(object obj) { return obj is Interval i && Equals(i); }
		public override int GetHashCode() { return m_t0.GetHashCode() ^ (m_t1.GetHashCode() * 397); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_t0, m_t1); }
		public static bool operator ==(Interval a, Interval b) { return a.Equals(b); }
		public static bool operator !=(Interval a, Interval b) { return !a.Equals(b); }
		public static Interval operator +(Interval a, double n) { return new Interval(a.m_t0 + n, a.m_t1 + n); }
		public static Interval operator -(Interval a, double n) { return new Interval(a.m_t0 - n, a.m_t1 - n); }
		public static Interval operator *(Interval a, double n) { return new Interval(a.m_t0 * n, a.m_t1 * n); }
	}

	[Serializable]
	public struct BoundingBox : IEquatable<BoundingBox>
	{
		Point3d m_min, m_max;
		public BoundingBox(Point3d min, Point3d max) { m_min = min; m_max = max; }
		public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ) { m_min = new Point3d(minX, minY, minZ); m_max = new Point3d(maxX, maxY, maxZ); }
		public BoundingBox(IEnumerable<Point3d> points)
		{
			m_min = new Point3d(1, 0, 0); m_max = new Point3d(-1, 0, 0);
			bool first = true;
			if (points != null)
				foreach (Point3d p in points)
				{
					if (!p.IsValid) continue;
					if (first) { m_min = p; m_max = p; first = false; }
					else Grow(p);
				}
		}
		public BoundingBox(IEnumerable<Point3d> points, Transform xform) : this(Transformed(points, xform)) { }
		static IEnumerable<Point3d> Transformed(IEnumerable<Point3d> points, Transform xform)
		{
			foreach (Point3d p in points) { Point3d q = p; q.Transform(xform); yield return q; }
		}
		void Grow(Point3d p)
		{
			if (p.X < m_min.X) m_min.X = p.X; if (p.Y < m_min.Y) m_min.Y = p.Y; if (p.Z < m_min.Z) m_min.Z = p.Z;
			if (p.X > m_max.X) m_max.X = p.X; if (p.Y > m_max.Y) m_max.Y = p.Y; if (p.Z > m_max.Z) m_max.Z = p.Z;
		}
		public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
		public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);
		public Point3d Min { get { return m_min; } set { m_min = value; } }
		public Point3d Max { get { return m_max; } set { m_max = value; } }
		public bool IsValid => m_min.IsValid && m_max.IsValid && m_min.X <= m_max.X && m_min.Y <= m_max.Y && m_min.Z <= m_max.Z;
		public Point3d Center => 0.5 * (m_min + m_max);
		public Vector3d Diagonal => m_max - m_min;
		public double Volume { get { Vector3d d = Diagonal; return IsValid ? d.X * d.Y * d.Z : 0; } }
		public double Area { get { Vector3d d = Diagonal; return IsValid ? 2 * (d.X * d.Y + d.Y * d.Z + d.Z * d.X) : 0; } }
		public Point3d Corner(bool minX, bool minY, bool minZ) { return new Point3d(minX ? m_min.X : m_max.X, minY ? m_min.Y : m_max.Y, minZ ? m_min.Z : m_max.Z); }
		// Corners: bottom counter-clockwise from Min, then top.
		public Point3d[] GetCorners()
		{
			if (!IsValid) return null;
			return new Point3d[] {
				new Point3d(m_min.X, m_min.Y, m_min.Z), new Point3d(m_max.X, m_min.Y, m_min.Z), new Point3d(m_max.X, m_max.Y, m_min.Z), new Point3d(m_min.X, m_max.Y, m_min.Z),
				new Point3d(m_min.X, m_min.Y, m_max.Z), new Point3d(m_max.X, m_min.Y, m_max.Z), new Point3d(m_max.X, m_max.Y, m_max.Z), new Point3d(m_min.X, m_max.Y, m_max.Z) };
		}
		public Point3d PointAt(double tx, double ty, double tz)
		{
			return new Point3d((1 - tx) * m_min.X + tx * m_max.X, (1 - ty) * m_min.Y + ty * m_max.Y, (1 - tz) * m_min.Z + tz * m_max.Z);
		}
		public Point3d ClosestPoint(Point3d point)
		{
			return new Point3d(Math.Max(m_min.X, Math.Min(m_max.X, point.X)), Math.Max(m_min.Y, Math.Min(m_max.Y, point.Y)), Math.Max(m_min.Z, Math.Min(m_max.Z, point.Z)));
		}
		public bool Contains(Point3d point) { return Contains(point, false); }
		public bool Contains(Point3d point, bool strict)
		{
			if (!IsValid || !point.IsValid) return false;
			if (strict)
				return m_min.X < point.X && point.X < m_max.X && m_min.Y < point.Y && point.Y < m_max.Y && m_min.Z < point.Z && point.Z < m_max.Z;
			return m_min.X <= point.X && point.X <= m_max.X && m_min.Y <= point.Y && point.Y <= m_max.Y && m_min.Z <= point.Z && point.Z <= m_max.Z;
		}
		public bool Contains(BoundingBox box) { return Contains(box, false); }
		public bool Contains(BoundingBox box, bool strict) { return box.IsValid && Contains(box.m_min, strict) && Contains(box.m_max, strict); }
		public void Inflate(double amount) { Inflate(amount, amount, amount); }
		public void Inflate(double xAmount, double yAmount, double zAmount)
		{
			if (!IsValid) return;
			m_min = new Point3d(m_min.X - xAmount, m_min.Y - yAmount, m_min.Z - zAmount);
			m_max = new Point3d(m_max.X + xAmount, m_max.Y + yAmount, m_max.Z + zAmount);
		}
		public bool Transform(Transform xform)
		{
			if (!IsValid) return false;
			this = new BoundingBox(GetCorners(), xform);
			return IsValid;
		}
		public void Union(BoundingBox other) { this = Union(this, other); }
		public void Union(Point3d point) { this = Union(this, point); }
		public static BoundingBox Union(BoundingBox a, BoundingBox b)
		{
			if (!a.IsValid) return b;
			if (!b.IsValid) return a;
			BoundingBox r = a;
			r.Grow(b.m_min);
			r.Grow(b.m_max);
			return r;
		}
		public static BoundingBox Union(BoundingBox box, Point3d point)
		{
			if (!point.IsValid) return box;
			if (!box.IsValid) return new BoundingBox(point, point);
			BoundingBox r = box;
			r.Grow(point);
			return r;
		}
		public static BoundingBox Intersection(BoundingBox a, BoundingBox b)
		{
			if (!a.IsValid || !b.IsValid) return Empty;
			BoundingBox r = new BoundingBox(Math.Max(a.m_min.X, b.m_min.X), Math.Max(a.m_min.Y, b.m_min.Y), Math.Max(a.m_min.Z, b.m_min.Z), Math.Min(a.m_max.X, b.m_max.X), Math.Min(a.m_max.Y, b.m_max.Y), Math.Min(a.m_max.Z, b.m_max.Z));
			return r.IsValid ? r : Empty;
		}
		public Brep ToBrep() { return IsValid ? Brep.CreateFromBox(new Box(this)) : null; }
		public bool Equals(BoundingBox other) { return m_min == other.m_min && m_max == other.m_max; }
		public override bool Equals(object obj) { return obj is BoundingBox b && Equals(b); }
		public override int GetHashCode() { return m_min.GetHashCode() ^ (m_max.GetHashCode() * 397); }
		public override string ToString() { return m_min.ToString() + " - " + m_max.ToString(); }
	}

	[Serializable]
	public struct Box
	{
		Plane m_plane;
		Interval m_dx, m_dy, m_dz;
		public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize) { m_plane = basePlane; m_dx = xSize; m_dy = ySize; m_dz = zSize; }
		public Box(BoundingBox bbox) : this(Plane.WorldXY, new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), new Interval(bbox.Min.Z, bbox.Max.Z)) { }
		public Box(Plane basePlane, IEnumerable<Point3d> points)
		{
			m_plane = basePlane;
			BoundingBox b = new BoundingBox(points, Geometry.Transform.ChangeBasis(Plane.WorldXY, basePlane));
			m_dx = new Interval(b.Min.X, b.Max.X); m_dy = new Interval(b.Min.Y, b.Max.Y); m_dz = new Interval(b.Min.Z, b.Max.Z);
		}
		/// <summary>
		/// The box is fitted around the eight corners of the world-aligned bounding box, so for a
		/// plane tilted from world XY it can come out larger than in RhinoCommon, which fits the
		/// geometry itself in that plane.
		/// </summary>
		public Box(Plane basePlane, GeometryBase geometry) : this(basePlane, geometry.GetBoundingBox(Plane.WorldXY).GetCorners() ?? new Point3d[0]) { }
		public static Box Unset => new Box(Plane.Unset, Interval.Unset, Interval.Unset, Interval.Unset);
		public Plane Plane { get { return m_plane; } set { m_plane = value; } }
		public Interval X { get { return m_dx; } set { m_dx = value; } }
		public Interval Y { get { return m_dy; } set { m_dy = value; } }
		public Interval Z { get { return m_dz; } set { m_dz = value; } }
		public bool IsValid => m_plane.IsValid && m_dx.IsValid && m_dy.IsValid && m_dz.IsValid;
		public Point3d Center => m_plane.PointAt(m_dx.Mid, m_dy.Mid, m_dz.Mid);
		public double Volume => Math.Abs(m_dx.Length * m_dy.Length * m_dz.Length);
		public double Area => 2 * (Math.Abs(m_dx.Length * m_dy.Length) + Math.Abs(m_dy.Length * m_dz.Length) + Math.Abs(m_dz.Length * m_dx.Length));
		public BoundingBox BoundingBox => new BoundingBox(GetCorners());
		public Point3d PointAt(double x, double y, double z) { return m_plane.PointAt(m_dx.ParameterAt(x), m_dy.ParameterAt(y), m_dz.ParameterAt(z)); }
		public Point3d[] GetCorners()
		{
			return new Point3d[] {
				m_plane.PointAt(m_dx.T0, m_dy.T0, m_dz.T0), m_plane.PointAt(m_dx.T1, m_dy.T0, m_dz.T0), m_plane.PointAt(m_dx.T1, m_dy.T1, m_dz.T0), m_plane.PointAt(m_dx.T0, m_dy.T1, m_dz.T0),
				m_plane.PointAt(m_dx.T0, m_dy.T0, m_dz.T1), m_plane.PointAt(m_dx.T1, m_dy.T0, m_dz.T1), m_plane.PointAt(m_dx.T1, m_dy.T1, m_dz.T1), m_plane.PointAt(m_dx.T0, m_dy.T1, m_dz.T1) };
		}
		public Point3d ClosestPoint(Point3d point)
		{
			double s, t;
			m_plane.ClosestParameter(point, out s, out t);
			double w = (point - m_plane.Origin) * m_plane.ZAxis;
			return m_plane.PointAt(Math.Max(m_dx.Min, Math.Min(m_dx.Max, s)), Math.Max(m_dy.Min, Math.Min(m_dy.Max, t)), Math.Max(m_dz.Min, Math.Min(m_dz.Max, w)));
		}
		public void Inflate(double amount) { Inflate(amount, amount, amount); }
		public void Inflate(double x, double y, double z)
		{
			m_dx = new Interval(m_dx.Min - x, m_dx.Max + x); m_dy = new Interval(m_dy.Min - y, m_dy.Max + y); m_dz = new Interval(m_dz.Min - z, m_dz.Max + z);
		}
		public bool Transform(Transform xform)
		{
			Point3d[] c = GetCorners();
			Plane p = m_plane;
			if (!p.Transform(xform)) return false;
			for (int i = 0; i < c.Length; i++) c[i].Transform(xform);
			this = new Box(p, c);
			return true;
		}
		public Brep ToBrep() { return Brep.CreateFromBox(this); }
		public Extrusion ToExtrusion()
		{
			Plane p = m_plane;
			p.Origin = m_plane.PointAt(0, 0, m_dz.Min);
			Polyline pl = new Polyline(new Point3d[] { p.PointAt(m_dx.Min, m_dy.Min), p.PointAt(m_dx.Max, m_dy.Min), p.PointAt(m_dx.Max, m_dy.Max), p.PointAt(m_dx.Min, m_dy.Max), p.PointAt(m_dx.Min, m_dy.Min) });
			return Extrusion.Create(new PolylineCurve(pl), m_dz.Length, true);
		}
	}
}
