// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry
{
	[Serializable]
	public struct Plane : IEquatable<Plane>
	{
		internal Point3d m_origin;
		internal Vector3d m_xaxis, m_yaxis, m_zaxis;

		public Plane(Plane other) { this = other; }
		public Plane(Point3d origin, Vector3d normal)
		{
			m_origin = origin;
			m_zaxis = normal;
			m_zaxis.Unitize();
			m_xaxis = new Vector3d();
			m_xaxis.PerpendicularTo(m_zaxis);
			m_xaxis.Unitize();
			m_yaxis = Vector3d.CrossProduct(m_zaxis, m_xaxis);
			m_yaxis.Unitize();
		}
		public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
		{
			m_origin = origin;
			m_xaxis = xDirection;
			m_xaxis.Unitize();
			m_yaxis = yDirection - (yDirection * m_xaxis) * m_xaxis;
			m_yaxis.Unitize();
			m_zaxis = Vector3d.CrossProduct(m_xaxis, m_yaxis);
			m_zaxis.Unitize();
		}
		public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }

		public static Plane WorldXY => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.XAxis, m_yaxis = Vector3d.YAxis, m_zaxis = Vector3d.ZAxis };
		public static Plane WorldYZ => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.YAxis, m_yaxis = Vector3d.ZAxis, m_zaxis = Vector3d.XAxis };
		public static Plane Unset => new Plane { m_origin = Point3d.Unset, m_xaxis = Vector3d.Unset, m_yaxis = Vector3d.Unset, m_zaxis = Vector3d.Unset };

		public Point3d Origin { get { return m_origin; } set { m_origin = value; } }
		public double OriginX { get { return m_origin.X; } set { m_origin.X = value; } }
		public double OriginY { get { return m_origin.Y; } set { m_origin.Y = value; } }
		public double OriginZ { get { return m_origin.Z; } set { m_origin.Z = value; } }
		public Vector3d XAxis { get { return m_xaxis; } set { m_xaxis = value; } }
		public Vector3d YAxis { get { return m_yaxis; } set { m_yaxis = value; } }
		public Vector3d ZAxis { get { return m_zaxis; } set { m_zaxis = value; } }
		public Vector3d Normal => m_zaxis;
		public bool IsValid => m_origin.IsValid && m_xaxis.IsValid && m_yaxis.IsValid && m_zaxis.IsValid && m_xaxis.IsUnitVector && m_yaxis.IsUnitVector && m_zaxis.IsUnitVector
			&& Math.Abs(m_xaxis * m_yaxis) <= RhinoMath.SqrtEpsilon && Math.Abs(m_yaxis * m_zaxis) <= RhinoMath.SqrtEpsilon && Math.Abs(m_zaxis * m_xaxis) <= RhinoMath.SqrtEpsilon;

		public Point3d PointAt(double u, double v) { return m_origin + u * m_xaxis + v * m_yaxis; }
		public Point3d PointAt(double u, double v, double w) { return m_origin + u * m_xaxis + v * m_yaxis + w * m_zaxis; }
		public bool ClosestParameter(Point3d testPoint, out double s, out double t)
		{
			Vector3d v = testPoint - m_origin;
			s = v * m_xaxis;
			t = v * m_yaxis;
			return true;
		}
		public Point3d ClosestPoint(Point3d testPoint)
		{
			double s, t;
			ClosestParameter(testPoint, out s, out t);
			return PointAt(s, t);
		}
		public double DistanceTo(Point3d testPoint) { return (testPoint - m_origin) * m_zaxis; }
		public bool RemapToPlaneSpace(Point3d ptSample, out Point3d ptPlane)
		{
			Vector3d v = ptSample - m_origin;
			ptPlane = new Point3d(v * m_xaxis, v * m_yaxis, v * m_zaxis);
			return true;
		}
		public void Flip()
		{
			Vector3d x = m_xaxis;
			m_xaxis = m_yaxis;
			m_yaxis = x;
			m_zaxis = -m_zaxis;
		}
		public bool Translate(Vector3d delta)
		{
			if (!delta.IsValid) return false;
			m_origin += delta;
			return true;
		}
		public bool Rotate(double angle, Vector3d axis, Point3d centerOfRotation)
		{
			return Transform(Geometry.Transform.Rotation(angle, axis, centerOfRotation));
		}
		public bool Rotate(double sinAngle, double cosAngle, Vector3d axis) { return Transform(Geometry.Transform.Rotation(sinAngle, cosAngle, axis, m_origin)); }
		public bool Transform(Transform xform)
		{
			if (!xform.IsValid) return false;
			Point3d o = m_origin;
			o.Transform(xform);
			Point3d px = m_origin + m_xaxis, py = m_origin + m_yaxis;
			px.Transform(xform);
			py.Transform(xform);
			this = new Plane(o, px - o, py - o);
			return true;
		}
		public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane)
		{
			double dev;
			return FitPlaneToPoints(points, out plane, out dev);
		}
		public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane, out double maximumDeviation)
		{
			plane = Unset;
			maximumDeviation = 0;
			List<Point3d> pts = new List<Point3d>(points);
			if (pts.Count < 3)
				return PlaneFitResult.Failure;
			Point3d c = Point3d.Origin;
			foreach (Point3d p in pts) c += p;
			c = c / pts.Count;
			// Newell-like normal from the covariance: smallest eigenvector by inverse iteration of the 3x3 matrix.
			double xx = 0, xy = 0, xz = 0, yy = 0, yz = 0, zz = 0;
			foreach (Point3d p in pts)
			{
				Vector3d d = p - c;
				xx += d.X * d.X; xy += d.X * d.Y; xz += d.X * d.Z; yy += d.Y * d.Y; yz += d.Y * d.Z; zz += d.Z * d.Z;
			}
			double detX = yy * zz - yz * yz, detY = xx * zz - xz * xz, detZ = xx * yy - xy * xy;
			double detMax = Math.Max(detX, Math.Max(detY, detZ));
			Vector3d n;
			// Collinear points still get Success here; Rhino reports Inexact for them, since no
			// unique plane fits.
			if (detMax <= 0)
			{
				// Points on a line (or coincident): any plane through the line.
				n = Vector3d.ZAxis;
				Vector3d dir = Vector3d.Zero;
				foreach (Point3d p in pts) if ((p - c).Length > dir.Length) dir = p - c;
				if (dir.Length > 0)
				{
					n = Vector3d.CrossProduct(dir, Vector3d.ZAxis);
					if (n.Length <= RhinoMath.ZeroTolerance) n = Vector3d.CrossProduct(dir, Vector3d.XAxis);
					n = Vector3d.CrossProduct(n, dir);
				}
			}
			else if (detMax == detX) n = new Vector3d(detX, xz * yz - xy * zz, xy * yz - xz * yy);
			else if (detMax == detY) n = new Vector3d(xz * yz - xy * zz, detY, xy * xz - yz * xx);
			else n = new Vector3d(xy * yz - xz * yy, xy * xz - yz * xx, detZ);
			n.Unitize();
			plane = new Plane(c, n);
			foreach (Point3d p in pts)
				maximumDeviation = Math.Max(maximumDeviation, Math.Abs(plane.DistanceTo(p)));
			return PlaneFitResult.Success;
		}
		public Plane Clone() { return this; }
		public bool Equals(Plane other) { return m_origin == other.m_origin && m_xaxis == other.m_xaxis && m_yaxis == other.m_yaxis && m_zaxis == other.m_zaxis; }
		public override bool Equals(object obj) { return obj is Plane p && Equals(p); }
		public override int GetHashCode() { return m_origin.GetHashCode() ^ m_xaxis.GetHashCode() ^ m_yaxis.GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "Origin={0} XAxis={1}, YAxis={2}, ZAxis={3}", m_origin, m_xaxis, m_yaxis, m_zaxis); }
		public static bool operator ==(Plane a, Plane b) { return a.Equals(b); }
		public static bool operator !=(Plane a, Plane b) { return !a.Equals(b); }
	}

	public enum PlaneFitResult { Failure = -1, Success = 0, Inexact = 1 }
}
