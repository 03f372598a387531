// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;

namespace Rhino.Geometry
{
	[Serializable]
	public struct Transform : IEquatable<Transform>
	{
		public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;

		public Transform(double diagonalValue) : this()
		{
			M00 = M11 = M22 = diagonalValue;
			M33 = 1.0;
		}

		public static Transform Identity => new Transform(1.0);
		public static Transform ZeroTransformation => new Transform();
		public static Transform Unset
		{
			get
			{
				Transform t = new Transform();
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) t[r, c] = RhinoMath.UnsetValue;
				return t;
			}
		}

		public double this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return M00; case 1: return M01; case 2: return M02; case 3: return M03;
					case 4: return M10; case 5: return M11; case 6: return M12; case 7: return M13;
					case 8: return M20; case 9: return M21; case 10: return M22; case 11: return M23;
					case 12: return M30; case 13: return M31; case 14: return M32; case 15: return M33;
				}
				throw new IndexOutOfRangeException();
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: M00 = value; break; case 1: M01 = value; break; case 2: M02 = value; break; case 3: M03 = value; break;
					case 4: M10 = value; break; case 5: M11 = value; break; case 6: M12 = value; break; case 7: M13 = value; break;
					case 8: M20 = value; break; case 9: M21 = value; break; case 10: M22 = value; break; case 11: M23 = value; break;
					case 12: M30 = value; break; case 13: M31 = value; break; case 14: M32 = value; break; case 15: M33 = value; break;
					default: throw new IndexOutOfRangeException();
				}
			}
		}

		public bool IsValid
		{
			get
			{
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) if (!RhinoMath.IsValidDouble(this[r, c])) return false;
				return true;
			}
		}
		public bool IsIdentity => Equals(Identity);
		public bool IsZero
		{
			get
			{
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) if (this[r, c] != 0) return false;
				return true;
			}
		}
		// Determinant of the linear part: negative when the transform mirrors.
		internal double LinearDeterminant => M00 * (M11 * M22 - M12 * M21) - M01 * (M10 * M22 - M12 * M20) + M02 * (M10 * M21 - M11 * M20);
		public bool IsAffine => IsValid && M30 == 0 && M31 == 0 && M32 == 0 && M33 == 1;
		public bool IsLinear => IsValid && M30 == 0 && M31 == 0 && M32 == 0 && M33 == 1 && M03 == 0 && M13 == 0 && M23 == 0;

		double[,] ToArray()
		{
			double[,] a = new double[4, 4];
			for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) a[r, c] = this[r, c];
			return a;
		}

		public static Transform Translation(Vector3d motion) { return Translation(motion.X, motion.Y, motion.Z); }
		public static Transform Translation(double dx, double dy, double dz)
		{
			Transform t = Identity;
			t.M03 = dx; t.M13 = dy; t.M23 = dz;
			return t;
		}
		public static Transform Scale(Point3d anchor, double scaleFactor) { return Scale(new Plane(anchor, Vector3d.XAxis, Vector3d.YAxis), scaleFactor, scaleFactor, scaleFactor); }
		public static Transform Scale(Plane plane, double xScaleFactor, double yScaleFactor, double zScaleFactor)
		{
			Transform d = Identity;
			d.M00 = xScaleFactor; d.M11 = yScaleFactor; d.M22 = zScaleFactor;
			return PlaneToPlane(Plane.WorldXY, plane) * d * PlaneToPlane(plane, Plane.WorldXY);
		}
		public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) { return Rotation(Math.Sin(angleRadians), Math.Cos(angleRadians), rotationAxis, rotationCenter); }
		public static Transform Rotation(double sinAngle, double cosAngle, Vector3d rotationAxis, Point3d rotationCenter)
		{
			Vector3d a = rotationAxis;
			if (!a.Unitize())
				return Identity;
			double s = sinAngle, c = cosAngle, t = 1 - c;
			Transform r = Identity;
			r.M00 = t * a.X * a.X + c; r.M01 = t * a.X * a.Y - s * a.Z; r.M02 = t * a.X * a.Z + s * a.Y;
			r.M10 = t * a.X * a.Y + s * a.Z; r.M11 = t * a.Y * a.Y + c; r.M12 = t * a.Y * a.Z - s * a.X;
			r.M20 = t * a.X * a.Z - s * a.Y; r.M21 = t * a.Y * a.Z + s * a.X; r.M22 = t * a.Z * a.Z + c;
			Point3d p = rotationCenter;
			r.M03 = p.X - (r.M00 * p.X + r.M01 * p.Y + r.M02 * p.Z);
			r.M13 = p.Y - (r.M10 * p.X + r.M11 * p.Y + r.M12 * p.Z);
			r.M23 = p.Z - (r.M20 * p.X + r.M21 * p.Y + r.M22 * p.Z);
			return r;
		}
		public static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d rotationCenter)
		{
			Vector3d a = startDirection, b = endDirection;
			if (!a.Unitize() || !b.Unitize())
				return Identity;
			Vector3d axis = Vector3d.CrossProduct(a, b);
			double s = axis.Length, c = a * b;
			if (s <= RhinoMath.ZeroTolerance)
			{
				if (c > 0)
					return Identity;
				axis.PerpendicularTo(a);
				return Rotation(0, -1, axis, rotationCenter);
			}
			return Rotation(s, c, axis, rotationCenter);
		}
		// Local coordinates of the plane (x along XAxis...) to world coordinates.
		static Transform FrameToWorld(Plane p)
		{
			Transform t = Identity;
			t.M00 = p.XAxis.X; t.M01 = p.YAxis.X; t.M02 = p.ZAxis.X; t.M03 = p.Origin.X;
			t.M10 = p.XAxis.Y; t.M11 = p.YAxis.Y; t.M12 = p.ZAxis.Y; t.M13 = p.Origin.Y;
			t.M20 = p.XAxis.Z; t.M21 = p.YAxis.Z; t.M22 = p.ZAxis.Z; t.M23 = p.Origin.Z;
			return t;
		}
		// World coordinates to the local coordinates of an orthonormal plane.
		static Transform WorldToFrame(Plane p)
		{
			Transform t = Identity;
			t.M00 = p.XAxis.X; t.M01 = p.XAxis.Y; t.M02 = p.XAxis.Z;
			t.M10 = p.YAxis.X; t.M11 = p.YAxis.Y; t.M12 = p.YAxis.Z;
			t.M20 = p.ZAxis.X; t.M21 = p.ZAxis.Y; t.M22 = p.ZAxis.Z;
			Vector3d o = (Vector3d)p.Origin;
			t.M03 = -(p.XAxis * o); t.M13 = -(p.YAxis * o); t.M23 = -(p.ZAxis * o);
			return t;
		}
		// Coordinates relative to plane0 to coordinates relative to plane1.
		public static Transform ChangeBasis(Plane plane0, Plane plane1) { return WorldToFrame(plane1) * FrameToWorld(plane0); }
		// Coordinates in the basis (X0,Y0,Z0) to coordinates in the basis (X1,Y1,Z1).
		// Moves geometry on plane0 to the same place on plane1.
		public static Transform PlaneToPlane(Plane plane0, Plane plane1) { return FrameToWorld(plane1) * WorldToFrame(plane0); }
		public static Transform PlanarProjection(Plane plane)
		{
			Vector3d n = plane.Normal;
			n.Unitize();
			Transform t = Identity;
			t.M00 = 1 - n.X * n.X; t.M01 = -n.X * n.Y; t.M02 = -n.X * n.Z;
			t.M10 = -n.Y * n.X; t.M11 = 1 - n.Y * n.Y; t.M12 = -n.Y * n.Z;
			t.M20 = -n.Z * n.X; t.M21 = -n.Z * n.Y; t.M22 = 1 - n.Z * n.Z;
			double d = (Vector3d)plane.Origin * n;
			t.M03 = d * n.X; t.M13 = d * n.Y; t.M23 = d * n.Z;
			return t;
		}
		public static Transform operator *(Transform a, Transform b)
		{
			Transform r = new Transform();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
			return r;
		}
		public bool TryGetInverse(out Transform inverseTransform)
		{
			inverseTransform = Identity;
			double[,] a = ToArray();
			double[,] b = Identity.ToArray();
			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
				if (Math.Abs(a[p, c]) <= 1e-300)
				{
					inverseTransform = ZeroTransformation;
					return false;
				}
				for (int k = 0; k < 4; k++)
				{
					double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t;
					t = b[c, k]; b[c, k] = b[p, k]; b[p, k] = t;
				}
				double piv = a[c, c];
				for (int k = 0; k < 4; k++) { a[c, k] /= piv; b[c, k] /= piv; }
				for (int r = 0; r < 4; r++)
				{
					if (r == c) continue;
					double f = a[r, c];
					if (f == 0) continue;
					for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; b[r, k] -= f * b[c, k]; }
				}
			}
			for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) inverseTransform[r, c] = b[r, c];
			return true;
		}
		public Transform Clone() { return this; }
		public bool Equals(Transform other)
		{
			for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) if (this[r, c] != other[r, c]) return false;
			return true;
		}
		public override bool Equals(object obj) { return obj is Transform t && Equals(t); }
		public override int GetHashCode() { return M00.GetHashCode() ^ M11.GetHashCode() ^ M22.GetHashCode() ^ M03.GetHashCode() ^ M13.GetHashCode() ^ M23.GetHashCode(); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "R0=({0},{1},{2},{3}), R1=({4},{5},{6},{7}), R2=({8},{9},{10},{11}), R3=({12},{13},{14},{15})", M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33); }
		public static bool operator ==(Transform a, Transform b) { return a.Equals(b); }
		public static bool operator !=(Transform a, Transform b) { return !a.Equals(b); }
	}
}
