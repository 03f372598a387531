using System;

using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// Plain geometric helpers on points, vectors, planes, boxes and transforms.
	/// </summary>
	public static class BasicOpenNurbs
	{
		/// <summary>
		/// The world axis the vector runs most along.
		/// </summary>
		public static AXIS identifyAxis(Vector3d v)
		{
			double x = Math.Abs(v.X), y = Math.Abs(v.Y), z = Math.Abs(v.Z);
			return x >= y && x >= z ? AXIS.X : (y >= z ? AXIS.Y : AXIS.Z);
		}
		/// <summary>
		/// The angle from v1 to v2 in plan (Z ignored), counter-clockwise, from 0 to 2 PI.
		/// </summary>
		public static double calcAngleBetweenXYVectors(Vector3d v1, Vector3d v2)
		{
			double angle = Math.Atan2(v2.Y, v2.X) - Math.Atan2(v1.Y, v1.X);
			return angle < 0 ? angle + 2 * Math.PI : angle;
		}
		/// <summary>
		/// The angle between two vectors, from 0 to PI.
		/// </summary>
		public static double calcAngleBetweenVectors(Vector3d v1, Vector3d v2)
		{
			double l = v1.Length * v2.Length;
			if (l == 0)
				return 0;
			double cos = (v1 * v2) / l;
			return Math.Acos(Math.Max(-1, Math.Min(1, cos)));
		}
		/// <summary>
		/// The angle from v1 to v2, counter-clockwise about the normal, from 0 to 2 PI.
		/// </summary>
		public static double calcAngleBetweenVectors(Vector3d normal, Vector3d v1, Vector3d v2)
		{
			double angle = calcAngleBetweenVectors(v1, v2);
			if (Vector3d.CrossProduct(v1, v2) * normal < 0)
				angle = 2 * Math.PI - angle;
			return angle;
		}
		/// <summary>
		/// A horizontal plane at the point whose X axis is turned by the angle (radians) from world X.
		/// </summary>
		public static Plane FromBasePoint(Point3d origin, double angle)
		{
			return new Plane(origin, new Vector3d(Math.Cos(angle), Math.Sin(angle), 0), new Vector3d(-Math.Sin(angle), Math.Cos(angle), 0));
		}
		/// <summary>
		/// True when the origins and axes of the planes agree within the tolerance.
		/// </summary>
		public static bool IsEqual(Plane p0, Plane p1, double tol)
		{
			return p0.Origin.DistanceTo(p1.Origin) <= tol && (p0.XAxis - p1.XAxis).Length <= tol && (p0.YAxis - p1.YAxis).Length <= tol && (p0.ZAxis - p1.ZAxis).Length <= tol;
		}
		/// <summary>
		/// The plane expressed in the coordinates of the base plane (a placement relative to it).
		/// </summary>
		public static Plane changeBasis(Plane basePlane, Plane plane)
		{
			Plane result = plane;
			result.Transform(Transform.ChangeBasis(Plane.WorldXY, basePlane));
			return result;
		}
		/// <summary>
		/// True when the planes lie on one another: their normals are parallel (either way) within
		/// the angle tolerance and the origin of the second lies within the distance of the first.
		/// </summary>
		public static bool PlanesCoincide(Plane p0, Plane p1, double distanceTolerance, double angleTolerance)
		{
			double angle = calcAngleBetweenVectors(p0.Normal, p1.Normal);
			if (angle > angleTolerance && Math.PI - angle > angleTolerance)
				return false;
			return Math.Abs(p0.DistanceTo(p1.Origin)) <= distanceTolerance;
		}
		public static double TriangleArea(Point3d a, Point3d b, Point3d c)
		{
			return 0.5 * Vector3d.CrossProduct(b - a, c - a).Length;
		}
		public static Curve[] getEdges(Brep brep)
		{
			return brep.DuplicateEdgeCurves();
		}
		/// <summary>
		/// True when the boxes overlap or lie within the tolerance of each other.
		/// </summary>
		public static bool BoxesIntersect(BoundingBox a, BoundingBox b, double tol)
		{
			return a.Min.X <= b.Max.X + tol && b.Min.X <= a.Max.X + tol && a.Min.Y <= b.Max.Y + tol && b.Min.Y <= a.Max.Y + tol && a.Min.Z <= b.Max.Z + tol && b.Min.Z <= a.Max.Z + tol;
		}
		/// <summary>
		/// True when part of the box lies within the base box, more than the tolerance deep.
		/// </summary>
		public static bool contained(BoundingBox baseBox, BoundingBox box, double tol)
		{
			return BoxesIntersect(baseBox, box, -tol);
		}
		/// <summary>
		/// True when the transform is affine: its last row is 0, 0, 0, 1 within the tolerance.
		/// </summary>
		public static bool isAffine(Transform xform, double tol)
		{
			return xform.IsValid && Math.Abs(xform.M30) <= tol && Math.Abs(xform.M31) <= tol && Math.Abs(xform.M32) <= tol && Math.Abs(xform.M33 - 1) <= tol;
		}
		/// <summary>
		/// The plane moved by the transform. The residual is what the plane can't carry (scale or
		/// shear), expressed in the local coordinates of the plane; it is unset when the transform
		/// is rigid within the tolerance.
		/// </summary>
		public static Plane transformPlane(Plane plane, Transform xform, double tol, out Transform residual)
		{
			residual = Transform.Unset;
			if (!plane.IsValid)
				plane = Plane.WorldXY;
			Plane result = plane;
			result.Transform(xform);
			Transform local = Transform.ChangeBasis(Plane.WorldXY, result) * xform * Transform.ChangeBasis(plane, Plane.WorldXY);
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					if (Math.Abs(local[r, c] - (r == c ? 1 : 0)) > tol)
					{
						residual = local;
						return result;
					}
				}
			}
			return result;
		}
	}
}
