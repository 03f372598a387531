// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;

namespace Rhino.Geometry
{
	[Serializable]
	public struct Circle
	{
		Plane m_plane;
		double m_radius;
		public Circle(double radius) : this(Plane.WorldXY, radius) { }
		public Circle(Plane plane, double radius) { m_plane = plane; m_radius = radius; }
		public Circle(Point3d center, double radius) { m_plane = Plane.WorldXY; m_plane.Origin = center; m_radius = radius; }
		public Circle(Plane plane, Point3d center, double radius) { m_plane = plane; m_plane.Origin = center; m_radius = radius; }
		public Circle(Point3d point1, Point3d point2, Point3d point3)
		{
			m_plane = Plane.Unset;
			m_radius = RhinoMath.UnsetValue;
			Vector3d a = point1 - point3, b = point2 - point3;
			Vector3d axb = Vector3d.CrossProduct(a, b);
			double d = 2 * axb.SquareLength;
			if (d <= 0) return;
			Vector3d c = Vector3d.CrossProduct(a.SquareLength * b - b.SquareLength * a, axb) / d;
			Point3d center = point3 + c;
			Vector3d n = axb;
			n.Unitize();
			Vector3d x = point1 - center;
			m_plane = new Plane(center, x, Vector3d.CrossProduct(n, x));
			m_radius = c.Length;
		}
		public Circle(Arc arc) { m_plane = arc.Plane; m_radius = arc.Radius; }
		public static Circle Unset => new Circle(Plane.Unset, RhinoMath.UnsetValue);
		public Plane Plane { get { return m_plane; } set { m_plane = value; } }
		public Point3d Center { get { return m_plane.Origin; } set { m_plane.Origin = value; } }
		public Vector3d Normal => m_plane.ZAxis;
		public double Radius { get { return m_radius; } set { m_radius = value; } }
		public double Diameter { get { return 2 * m_radius; } set { m_radius = 0.5 * value; } }
		public bool IsValid => m_plane.IsValid && RhinoMath.IsValidDouble(m_radius) && m_radius > 0;
		public BoundingBox BoundingBox
		{
			get
			{
				Vector3d x = m_plane.XAxis, y = m_plane.YAxis;
				Vector3d r = new Vector3d(Math.Sqrt(x.X * x.X + y.X * y.X), Math.Sqrt(x.Y * x.Y + y.Y * y.Y), Math.Sqrt(x.Z * x.Z + y.Z * y.Z)) * m_radius;
				return new BoundingBox(Center - r, Center + r);
			}
		}
		public Point3d PointAt(double t) { return m_plane.PointAt(m_radius * Math.Cos(t), m_radius * Math.Sin(t)); }
		public Vector3d TangentAt(double t) { Vector3d v = -Math.Sin(t) * m_plane.XAxis + Math.Cos(t) * m_plane.YAxis; v.Unitize(); return v; }
		public bool ClosestParameter(Point3d testPoint, out double t)
		{
			double u, v;
			m_plane.ClosestParameter(testPoint, out u, out v);
			t = Math.Atan2(v, u);
			if (t < 0) t += 2 * Math.PI;
			return u != 0 || v != 0;
		}
		public Point3d ClosestPoint(Point3d testPoint)
		{
			double t;
			return ClosestParameter(testPoint, out t) ? PointAt(t) : Point3d.Unset;
		}
		public bool Transform(Transform xform)
		{
			Point3d p = PointAt(0);
			p.Transform(xform);
			if (!m_plane.Transform(xform)) return false;
			m_radius = p.DistanceTo(m_plane.Origin);
			return true;
		}
		public NurbsCurve ToNurbsCurve() { return new ArcCurve(this).ToNurbsCurve(); }
	}

	[Serializable]
	public struct Arc
	{
		Plane m_plane;
		double m_radius;
		Interval m_angle;
		public Arc(Plane plane, double radius, double angleRadians) : this(plane, radius, new Interval(0, angleRadians)) { }
		public Arc(Plane plane, double radius, Interval angleIntervalRadians) { m_plane = plane; m_radius = radius; m_angle = angleIntervalRadians; }
		public Arc(Circle circle, double angleRadians) : this(circle.Plane, circle.Radius, angleRadians) { }
		public Arc(Circle circle, Interval angleIntervalRadians) : this(circle.Plane, circle.Radius, angleIntervalRadians) { }
		public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
		{
			Circle c = new Circle(startPoint, pointOnInterior, endPoint);
			m_plane = c.Plane;
			m_radius = c.Radius;
			double t;
			c.ClosestParameter(endPoint, out t);
			m_angle = new Interval(0, t);
		}
		public Arc(Point3d pointA, Vector3d tangentA, Point3d pointB)
		{
			// Centre on the normal to the tangent at A, equidistant from A and B.
			m_plane = Plane.Unset; m_radius = RhinoMath.UnsetValue; m_angle = Interval.Unset;
			Vector3d t = tangentA;
			t.Unitize();
			Vector3d ab = pointB - pointA;
			Vector3d n = Vector3d.CrossProduct(t, ab);
			if (!n.Unitize()) return;
			Vector3d toCenter = Vector3d.CrossProduct(n, t);
			double denom = 2 * (ab * toCenter);
			if (Math.Abs(denom) <= RhinoMath.ZeroTolerance) return;
			double r = ab.SquareLength / denom;
			Point3d center = pointA + r * toCenter;
			Vector3d x = pointA - center;
			m_plane = new Plane(center, x, Vector3d.CrossProduct(n, x));
			m_radius = Math.Abs(r);
			Circle c = new Circle(m_plane, m_radius);
			double tb;
			c.ClosestParameter(pointB, out tb);
			m_angle = new Interval(0, tb);
		}
		public static Arc Unset => new Arc(Plane.Unset, RhinoMath.UnsetValue, Interval.Unset);
		public Plane Plane { get { return m_plane; } set { m_plane = value; } }
		public Point3d Center { get { return m_plane.Origin; } set { m_plane.Origin = value; } }
		public double Radius { get { return m_radius; } set { m_radius = value; } }
		public double Diameter { get { return 2 * m_radius; } set { m_radius = 0.5 * value; } }
		public Interval AngleDomain { get { return m_angle; } set { m_angle = value; } }
		public double StartAngle { get { return m_angle.T0; } set { m_angle.T0 = value; } }
		public double EndAngle { get { return m_angle.T1; } set { m_angle.T1 = value; } }
		public double Angle { get { return m_angle.Length; } set { m_angle.T1 = m_angle.T0 + value; } }
		public double Length => Math.Abs(Angle * m_radius);
		public bool IsCircle => Math.Abs(Math.Abs(Angle) - 2 * Math.PI) <= RhinoMath.ZeroTolerance;
		public bool IsValid => m_plane.IsValid && RhinoMath.IsValidDouble(m_radius) && m_radius > 0 && m_angle.IsValid && m_angle.IsIncreasing && m_angle.Length <= 2 * Math.PI + RhinoMath.ZeroTolerance;
		public Point3d StartPoint => PointAt(m_angle.T0);
		public Point3d MidPoint => PointAt(m_angle.Mid);
		public Point3d EndPoint => PointAt(m_angle.T1);
		public Point3d PointAt(double t) { return m_plane.PointAt(m_radius * Math.Cos(t), m_radius * Math.Sin(t)); }
		public Vector3d TangentAt(double t) { return new Circle(m_plane, m_radius).TangentAt(t); }
		public double ClosestParameter(Point3d testPoint)
		{
			double t;
			new Circle(m_plane, m_radius).ClosestParameter(testPoint, out t);
			while (t < m_angle.T0) t += 2 * Math.PI;
			while (t > m_angle.T0 + 2 * Math.PI) t -= 2 * Math.PI;
			if (t > m_angle.T1)
				t = PointAt(m_angle.T0).DistanceTo(testPoint) <= PointAt(m_angle.T1).DistanceTo(testPoint) ? m_angle.T0 : m_angle.T1;
			return t;
		}
		public Point3d ClosestPoint(Point3d testPoint) { return PointAt(ClosestParameter(testPoint)); }
		/// <summary>
		/// Unlike RhinoCommon, which computes the exact box, this stub approximates it. It starts
		/// from the two end points and unions 257 evenly spaced points over the angle domain, so
		/// extremes between samples can fall slightly outside it.
		/// </summary>
		public BoundingBox BoundingBox()
		{
			BoundingBox b = new BoundingBox(new Point3d[] { StartPoint, EndPoint });
			for (int i = 0; i <= 256; i++) b.Union(PointAt(m_angle.ParameterAt(i / 256.0)));
			return b;
		}
		public void Reverse()
		{
			m_angle = new Interval(-m_angle.T1, -m_angle.T0);
			m_plane.YAxis = -m_plane.YAxis;
			m_plane.ZAxis = -m_plane.ZAxis;
		}
		public bool Trim(Interval domain)
		{
			if (!domain.IsIncreasing || domain.Length > 2 * Math.PI) return false;
			m_angle = domain;
			return true;
		}
		public bool Transform(Transform xform)
		{
			Point3d p = PointAt(0);
			p.Transform(xform);
			if (!m_plane.Transform(xform)) return false;
			m_radius = p.DistanceTo(m_plane.Origin);
			return true;
		}
		public NurbsCurve ToNurbsCurve() { return new ArcCurve(this).ToNurbsCurve(); }
	}

	[Serializable]
	public struct Ellipse
	{
		Plane m_plane;
		double m_radius1, m_radius2;
		public Ellipse(Plane plane, double radius1, double radius2) { m_plane = plane; m_radius1 = radius1; m_radius2 = radius2; }
		public Plane Plane { get { return m_plane; } set { m_plane = value; } }
		public double Radius1 { get { return m_radius1; } set { m_radius1 = value; } }
		public double Radius2 { get { return m_radius2; } set { m_radius2 = value; } }
		public bool IsValid => m_plane.IsValid && m_radius1 > 0 && m_radius2 > 0;
		public Point3d PointAt(double t) { return m_plane.PointAt(m_radius1 * Math.Cos(t), m_radius2 * Math.Sin(t)); }
		public NurbsCurve ToNurbsCurve() { return NurbsCurve.CreateEllipse(this); }
	}

	[Serializable]
	public struct Cylinder
	{
		Circle m_base;
		double m_height1, m_height2;
		public Cylinder(Circle baseCircle) { m_base = baseCircle; m_height1 = 0; m_height2 = 0; }
		public Cylinder(Circle baseCircle, double height) { m_base = baseCircle; m_height1 = 0; m_height2 = height; }
		public static Cylinder Unset => new Cylinder(Circle.Unset);
		public Plane BasePlane { get { return m_base.Plane; } set { m_base.Plane = value; } }
		public Point3d Center => m_base.Center;
		public Vector3d Axis => m_base.Normal;
		public double Radius { get { return m_base.Radius; } set { m_base.Radius = value; } }
		public double Height1 { get { return m_height1; } set { m_height1 = value; } }
		public double TotalHeight => m_height2 - m_height1;
		public bool IsValid => m_base.IsValid;
	}

	[Serializable]
	public struct Torus
	{
		Plane m_plane;
		double m_major, m_minor;
		public Torus(Plane basePlane, double majorRadius, double minorRadius) { m_plane = basePlane; m_major = majorRadius; m_minor = minorRadius; }
		public static Torus Unset => new Torus(Plane.Unset, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
		public Plane Plane { get { return m_plane; } set { m_plane = value; } }
		public double MajorRadius { get { return m_major; } set { m_major = value; } }
		public double MinorRadius { get { return m_minor; } set { m_minor = value; } }
		public bool IsValid => m_plane.IsValid && m_major > 0 && m_minor > 0;
	}

	[Serializable]
	public struct Rectangle3d
	{
		Plane m_plane;
		Interval m_x, m_y;
		public Rectangle3d(Plane plane, Interval width, Interval height) { m_plane = plane; m_x = width; m_y = height; }
		public Plane Plane { get { return m_plane; } set { m_plane = value; } }
		public Interval X => m_x;
		public Interval Y => m_y;
		public double Width => Math.Abs(m_x.Length);
		public double Height => Math.Abs(m_y.Length);
		public Point3d Center => m_plane.PointAt(m_x.Mid, m_y.Mid);
		public BoundingBox BoundingBox => new BoundingBox(new Point3d[] { Corner(0), Corner(1), Corner(2), Corner(3) });
		public bool IsValid => m_plane.IsValid && m_x.IsValid && m_y.IsValid;
		public Point3d Corner(int index)
		{
			switch (index)
			{
				case 0: return m_plane.PointAt(m_x.T0, m_y.T0);
				case 1: return m_plane.PointAt(m_x.T1, m_y.T0);
				case 2: return m_plane.PointAt(m_x.T1, m_y.T1);
				default: return m_plane.PointAt(m_x.T0, m_y.T1);
			}
		}
		public Polyline ToPolyline() { return new Polyline(new Point3d[] { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) }); }
		public NurbsCurve ToNurbsCurve() { return ToPolyline().ToNurbsCurve(); }
	}
}
