// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Rhino.DocObjects;

namespace Rhino.Runtime
{
	[Serializable]
	public abstract class CommonObject : IDisposable
	{
		public virtual bool IsValid => true;
		public bool IsValidWithLog(out string log) { bool ok = IsValid; log = ok ? "" : GetType().Name + " is not valid."; return ok; }
		/// <summary>
		/// Dispose does nothing in this stub, unlike RhinoCommon, where it frees the native object
		/// behind the managed one.
		/// </summary>
		public void Dispose() { }
	}
}

namespace Rhino.Geometry
{
	[Serializable]
	public abstract class GeometryBase : Runtime.CommonObject
	{
		internal NameValueCollection m_userStrings = new NameValueCollection();

		public virtual ObjectType ObjectType => ObjectType.None;
		public abstract bool Transform(Transform xform);
		public bool Translate(Vector3d translationVector) { return Transform(Geometry.Transform.Translation(translationVector)); }
		public bool Translate(double x, double y, double z) { return Transform(Geometry.Transform.Translation(x, y, z)); }
		public bool Scale(double scaleFactor) { return Transform(Geometry.Transform.Scale(Point3d.Origin, scaleFactor)); }
		public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) { return Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter)); }
		public abstract GeometryBase Duplicate();
		protected void CopyUserStrings(GeometryBase source) { m_userStrings = new NameValueCollection(source.m_userStrings); }
		// The points that bound the geometry (control points, vertices).
		internal abstract IEnumerable<Point3d> BoundingPoints();
		/// <summary>
		/// The accurate flag is ignored, so the box always spans the bounding points, where
		/// RhinoCommon computes a tight box when the flag is true.
		/// </summary>
		public BoundingBox GetBoundingBox(bool accurate) { return new BoundingBox(BoundingPoints()); }
		public BoundingBox GetBoundingBox(Transform xform) { return new BoundingBox(BoundingPoints(), xform); }
		public BoundingBox GetBoundingBox(Plane plane) { return new BoundingBox(BoundingPoints(), Geometry.Transform.ChangeBasis(Plane.WorldXY, plane)); }
		public BoundingBox GetBoundingBox(Plane plane, out Box worldBox)
		{
			BoundingBox b = GetBoundingBox(plane);
			worldBox = b.IsValid ? new Box(plane, new Interval(b.Min.X, b.Max.X), new Interval(b.Min.Y, b.Max.Y), new Interval(b.Min.Z, b.Max.Z)) : Box.Unset;
			return b;
		}
		public bool SetUserString(string key, string value)
		{
			if (value == null) m_userStrings.Remove(key);
			else m_userStrings[key] = value;
			return true;
		}
		public string GetUserString(string key) { return m_userStrings[key]; }
	}
}
