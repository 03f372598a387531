// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
	[Serializable]
	public struct Point3d : IEquatable<Point3d>, IComparable<Point3d>
	{
		public double X, Y, Z;
		public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
		public Point3d(Point3d p) { X = p.X; Y = p.Y; Z = p.Z; }
		public Point3d(Vector3d v) { X = v.X; Y = v.Y; Z = v.Z; }
		public Point3d(Point3f p) { X = p.X; Y = p.Y; Z = p.Z; }
		public static Point3d Origin => new Point3d(0, 0, 0);
		public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
		public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
		public double this[int index]
		{
			get { return index == 0 ? X : (index == 1 ? Y : Z); }
			set { if (index == 0) X = value; else if (index == 1) Y = value; else Z = value; }
		}
		public double DistanceTo(Point3d other) { return (this - other).Length; }
		public double DistanceToSquared(Point3d other) { return (this - other).SquareLength; }
		public void Transform(Transform xform)
		{
			double w = xform.M30 * X + xform.M31 * Y + xform.M32 * Z + xform.M33;
			if (w == 0) w = 1;
			double x = (xform.M00 * X + xform.M01 * Y + xform.M02 * Z + xform.M03) / w;
			double y = (xform.M10 * X + xform.M11 * Y + xform.M12 * Z + xform.M13) / w;
			double z = (xform.M20 * X + xform.M21 * Y + xform.M22 * Z + xform.M23) / w;
			X = x; Y = y; Z = z;
		}
		public static Point3d Add(Point3d point, Vector3d vector) { return point + vector; }
		public static bool TryParse(string input, out Point3d result)
		{
			result = Unset;
			if (input == null) return false;
			string[] parts = input.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length < 2 || parts.Length > 3) return false;
			double[] v = new double[3];
			for (int i = 0; i < parts.Length; i++)
				if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
			result = new Point3d(v[0], v[1], v[2]);
			return true;
		}
		public int CompareTo(Point3d other)
		{
			if (X < other.X) return -1; if (X > other.X) return 1;
			if (Y < other.Y) return -1; if (Y > other.Y) return 1;
			if (Z < other.Z) return -1; if (Z > other.Z) return 1;
			return 0;
		}
		public bool Equals(Point3d other) { return X == other.X && Y == other.Y && Z == other.Z; }
		public override bool Equals(object obj) { return obj is Point3d p && Equals(p); }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z); }
		public string ToString(string format, IFormatProvider provider) { return X.ToString(format, provider) + "," + Y.ToString(format, provider) + "," + Z.ToString(format, provider); }

		public static Point3d operator +(Point3d a, Point3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Point3d operator +(Point3d a, Vector3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Point3d operator +(Vector3d a, Point3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Point3d operator +(Point3d a, Vector3f b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Point3d operator -(Point3d a, Vector3d b) { return new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Point3d operator -(Point3d a) { return new Point3d(-a.X, -a.Y, -a.Z); }
		public static Point3d operator *(Point3d p, double t) { return new Point3d(p.X * t, p.Y * t, p.Z * t); }
		public static Point3d operator *(double t, Point3d p) { return new Point3d(p.X * t, p.Y * t, p.Z * t); }
		public static Point3d operator /(Point3d p, double t) { return new Point3d(p.X / t, p.Y / t, p.Z / t); }
		public static Point3d operator *(Transform t, Point3d p) { Point3d r = p; r.Transform(t); return r; }
		public static bool operator ==(Point3d a, Point3d b) { return a.Equals(b); }
		public static bool operator !=(Point3d a, Point3d b) { return !a.Equals(b); }
		public static bool operator <(Point3d a, Point3d b) { return a.CompareTo(b) < 0; }
		public static bool operator >(Point3d a, Point3d b) { return a.CompareTo(b) > 0; }
		public static implicit operator Point3d(Point3f p) { return new Point3d(p.X, p.Y, p.Z); }
		public static explicit operator Point3d(Vector3d v) { return new Point3d(v.X, v.Y, v.Z); }
	}

	[Serializable]
	public struct Point2d : IEquatable<Point2d>
	{
		public double X, Y;
		public Point2d(double x, double y) { X = x; Y = y; }
		public static Point2d Origin => new Point2d(0, 0);
		public static Point2d Unset => new Point2d(RhinoMath.UnsetValue, RhinoMath.UnsetValue);
		public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y);
		public double this[int index]
		{
			get { return index == 0 ? X : Y; }
			set { if (index == 0) X = value; else Y = value; }
		}
		public double DistanceTo(Point2d other) { return Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y)); }
		public void Transform(Transform xform) { Point3d p = new Point3d(X, Y, 0); p.Transform(xform); X = p.X; Y = p.Y; }
		public bool Equals(Point2d other) { return X == other.X && Y == other.Y; }
		public override bool Equals(object obj) { return obj is Point2d p && Equals(p); }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y); }
		public static Point2d operator +(Point2d a, Vector2d b) { return new Point2d(a.X + b.X, a.Y + b.Y); }
		public static Point2d operator +(Point2d a, Point2d b) { return new Point2d(a.X + b.X, a.Y + b.Y); }
		public static Vector2d operator -(Point2d a, Point2d b) { return new Vector2d(a.X - b.X, a.Y - b.Y); }
		public static Point2d operator -(Point2d a, Vector2d b) { return new Point2d(a.X - b.X, a.Y - b.Y); }
		public static Point2d operator *(Point2d p, double t) { return new Point2d(p.X * t, p.Y * t); }
		public static Point2d operator *(double t, Point2d p) { return new Point2d(p.X * t, p.Y * t); }
		public static Point2d operator /(Point2d p, double t) { return new Point2d(p.X / t, p.Y / t); }
		public static bool operator ==(Point2d a, Point2d b) { return a.Equals(b); }
		public static bool operator !=(Point2d a, Point2d b) { return !a.Equals(b); }
	}

	[Serializable]
	public struct Point3f : IEquatable<Point3f>
	{
		public float X, Y, Z;
		public Point3f(float x, float y, float z) { X = x; Y = y; Z = z; }
		public static Point3f Origin => new Point3f(0, 0, 0);
		public static Point3f Unset => new Point3f(RhinoMath.UnsetSingle, RhinoMath.UnsetSingle, RhinoMath.UnsetSingle);
		public bool IsValid => X != RhinoMath.UnsetSingle && Y != RhinoMath.UnsetSingle && Z != RhinoMath.UnsetSingle;
		public double DistanceTo(Point3f other) { return ((Point3d)this).DistanceTo(other); }
		public void Transform(Transform xform) { Point3d p = this; p.Transform(xform); X = (float)p.X; Y = (float)p.Y; Z = (float)p.Z; }
		public bool Equals(Point3f other) { return X == other.X && Y == other.Y && Z == other.Z; }
		public override bool Equals(object obj) { return obj is Point3f p && Equals(p); }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z); }
		public static bool operator ==(Point3f a, Point3f b) { return a.Equals(b); }
		public static bool operator !=(Point3f a, Point3f b) { return !a.Equals(b); }
		public static Vector3f operator -(Point3f a, Point3f b) { return new Vector3f(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Point3f operator +(Point3f a, Vector3f b) { return new Point3f(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static explicit operator Point3f(Point3d p) { return new Point3f((float)p.X, (float)p.Y, (float)p.Z); }
	}

	[Serializable]
	public struct Vector3d : IEquatable<Vector3d>, IComparable<Vector3d>
	{
		public double X, Y, Z;
		public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
		public Vector3d(Point3d p) { X = p.X; Y = p.Y; Z = p.Z; }
		public Vector3d(Vector3d v) { X = v.X; Y = v.Y; Z = v.Z; }
		public Vector3d(Vector3f v) { X = v.X; Y = v.Y; Z = v.Z; }
		public static Vector3d Zero => new Vector3d(0, 0, 0);
		public static Vector3d XAxis => new Vector3d(1, 0, 0);
		public static Vector3d YAxis => new Vector3d(0, 1, 0);
		public static Vector3d ZAxis => new Vector3d(0, 0, 1);
		public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
		public double this[int index]
		{
			get { return index == 0 ? X : (index == 1 ? Y : Z); }
			set { if (index == 0) X = value; else if (index == 1) Y = value; else Z = value; }
		}
		public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
		/// <summary>
		/// Squares the components directly, so a component above about 1.3e154 overflows to
		/// infinity; Rhino scales by the largest component first and keeps such lengths finite.
		/// </summary>
		public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
		public double SquareLength => X * X + Y * Y + Z * Z;
		public bool IsZero => X == 0 && Y == 0 && Z == 0;
		public bool IsUnitVector => Math.Abs(Length - 1.0) <= RhinoMath.SqrtEpsilon;
		public bool Unitize()
		{
			double l = Length;
			if (l <= 0 || !IsValid) return false;
			X /= l; Y /= l; Z /= l;
			return true;
		}
		public bool Reverse() { X = -X; Y = -Y; Z = -Z; return true; }
		public void Transform(Transform t)
		{
			double x = t.M00 * X + t.M01 * Y + t.M02 * Z;
			double y = t.M10 * X + t.M11 * Y + t.M12 * Z;
			double z = t.M20 * X + t.M21 * Y + t.M22 * Z;
			X = x; Y = y; Z = z;
		}
		public bool PerpendicularTo(Vector3d other)
		{
			// As Rhino: a vector perpendicular to other, from its two largest components.
			double x = other.X, y = other.Y, z = other.Z;
			int i, j, k; double a, b;
			if (Math.Abs(y) > Math.Abs(x)) { if (Math.Abs(z) > Math.Abs(y)) { i = 2; j = 1; k = 0; a = z; b = -y; } else if (Math.Abs(z) >= Math.Abs(x)) { i = 1; j = 2; k = 0; a = y; b = -z; } else { i = 1; j = 0; k = 2; a = y; b = -x; } }
			else if (Math.Abs(z) > Math.Abs(x)) { i = 2; j = 0; k = 1; a = z; b = -x; }
			else if (Math.Abs(z) > Math.Abs(y)) { i = 0; j = 2; k = 1; a = x; b = -z; }
			else { i = 0; j = 1; k = 2; a = x; b = -y; }
			double[] v = new double[3];
			v[i] = b; v[j] = a; v[k] = 0;
			X = v[0]; Y = v[1]; Z = v[2];
			return a != 0;
		}
		// 1 parallel, -1 anti-parallel, 0 neither.
		public int IsParallelTo(Vector3d other) { return IsParallelTo(other, RhinoMath.DefaultAngleTolerance); }
		public int IsParallelTo(Vector3d other, double angleTolerance)
		{
			double l = Length * other.Length;
			if (l <= 0) return 0;
			double c = (X * other.X + Y * other.Y + Z * other.Z) / l;
			double ct = Math.Cos(angleTolerance);
			return c >= ct ? 1 : (c <= -ct ? -1 : 0);
		}
		public bool IsPerpendicularTo(Vector3d other) { return IsPerpendicularTo(other, RhinoMath.DefaultAngleTolerance); }
		public bool IsPerpendicularTo(Vector3d other, double angleTolerance)
		{
			double l = Length * other.Length;
			if (l <= 0) return false;
			return Math.Abs((X * other.X + Y * other.Y + Z * other.Z) / l) <= Math.Sin(angleTolerance);
		}
		public static Vector3d CrossProduct(Vector3d a, Vector3d b) { return new Vector3d(a.Y * b.Z - b.Y * a.Z, a.Z * b.X - b.Z * a.X, a.X * b.Y - b.X * a.Y); }
		public static double VectorAngle(Vector3d a, Vector3d b)
		{
			if (!a.Unitize() || !b.Unitize()) return RhinoMath.UnsetValue;
			double d = a * b;
			if (d > 1) d = 1; if (d < -1) d = -1;
			return Math.Acos(d);
		}
		public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
		{
			// Angle from a to b measured counter-clockwise in the plane, in [0, 2pi).
			Point3d pa = plane.Origin + a, pb = plane.Origin + b;
			double ax, ay, bx, by;
			plane.ClosestParameter(pa, out ax, out ay);
			plane.ClosestParameter(pb, out bx, out by);
			double t = Math.Atan2(by, bx) - Math.Atan2(ay, ax);
			if (t < 0) t += 2 * Math.PI;
			return t;
		}
		public int CompareTo(Vector3d other)
		{
			if (X < other.X) return -1; if (X > other.X) return 1;
			if (Y < other.Y) return -1; if (Y > other.Y) return 1;
			if (Z < other.Z) return -1; if (Z > other.Z) return 1;
			return 0;
		}
		public bool Equals(Vector3d other) { return X == other.X && Y == other.Y && Z == other.Z; }
		public override bool Equals(object obj) { return obj is Vector3d v && Equals(v); }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z); }

		public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3d operator -(Vector3d a) { return new Vector3d(-a.X, -a.Y, -a.Z); }
		public static double operator *(Vector3d a, Vector3d b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
		public static Vector3d operator *(Vector3d v, double t) { return new Vector3d(v.X * t, v.Y * t, v.Z * t); }
		public static Vector3d operator *(double t, Vector3d v) { return new Vector3d(v.X * t, v.Y * t, v.Z * t); }
		public static Vector3d operator *(Transform t, Vector3d v) { Vector3d r = v; r.Transform(t); return r; }
		public static Vector3d operator /(Vector3d v, double t) { return new Vector3d(v.X / t, v.Y / t, v.Z / t); }
		public static bool operator <(Vector3d a, Vector3d b) { return a.CompareTo(b) < 0; }
		public static bool operator >(Vector3d a, Vector3d b) { return a.CompareTo(b) > 0; }
		public static bool operator ==(Vector3d a, Vector3d b) { return a.Equals(b); }
		public static bool operator !=(Vector3d a, Vector3d b) { return !a.Equals(b); }
		public static explicit operator Vector3d(Point3d p) { return new Vector3d(p.X, p.Y, p.Z); }
		public static implicit operator Vector3d(Vector3f v) { return new Vector3d(v.X, v.Y, v.Z); }
	}

	[Serializable]
	public struct Vector2d : IEquatable<Vector2d>
	{
		public double X, Y;
		public Vector2d(double x, double y) { X = x; Y = y; }
		public static Vector2d Zero => new Vector2d(0, 0);
		public static Vector2d XAxis => new Vector2d(1, 0);
		public static Vector2d YAxis => new Vector2d(0, 1);
		public static Vector2d Unset => new Vector2d(RhinoMath.UnsetValue, RhinoMath.UnsetValue);
		public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y);
		public double Length => Math.Sqrt(X * X + Y * Y);
		public double SquareLength => X * X + Y * Y;
		public bool IsZero => X == 0 && Y == 0;
		public bool Unitize()
		{
			double l = Length;
			if (l <= 0) return false;
			X /= l; Y /= l;
			return true;
		}
		public bool Equals(Vector2d other) { return X == other.X && Y == other.Y; }
		public override bool Equals(object obj) { return obj is Vector2d v && Equals(v); }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y); }
		public static Vector2d operator +(Vector2d a, Vector2d b) { return new Vector2d(a.X + b.X, a.Y + b.Y); }
		public static Vector2d operator -(Vector2d a, Vector2d b) { return new Vector2d(a.X - b.X, a.Y - b.Y); }
		public static Vector2d operator -(Vector2d a) { return new Vector2d(-a.X, -a.Y); }
		public static double operator *(Vector2d a, Vector2d b) { return a.X * b.X + a.Y * b.Y; }
		public static Vector2d operator *(Vector2d v, double t) { return new Vector2d(v.X * t, v.Y * t); }
		public static Vector2d operator *(double t, Vector2d v) { return new Vector2d(v.X * t, v.Y * t); }
		public static Vector2d operator /(Vector2d v, double t) { return new Vector2d(v.X / t, v.Y / t); }
		public static bool operator ==(Vector2d a, Vector2d b) { return a.Equals(b); }
		public static bool operator !=(Vector2d a, Vector2d b) { return !a.Equals(b); }
	}

	[Serializable]
	public struct Vector3f : IEquatable<Vector3f>
	{
		public float X, Y, Z;
		public Vector3f(float x, float y, float z) { X = x; Y = y; Z = z; }
		public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
		public bool Unitize()
		{
			double l = Length;
			if (l <= 0) return false;
			X = (float)(X / l); Y = (float)(Y / l); Z = (float)(Z / l);
			return true;
		}
		public void Transform(Transform t) { Vector3d v = this; v.Transform(t); X = (float)v.X; Y = (float)v.Y; Z = (float)v.Z; }
		public bool Equals(Vector3f other) { return X == other.X && Y == other.Y && Z == other.Z; }
		public override bool Equals(object obj) { return obj is Vector3f v && Equals(v); }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z); }
		public static bool operator ==(Vector3f a, Vector3f b) { return a.Equals(b); }
		public static bool operator !=(Vector3f a, Vector3f b) { return !a.Equals(b); }
		public static explicit operator Vector3f(Vector3d v) { return new Vector3f((float)v.X, (float)v.Y, (float)v.Z); }
	}
}
