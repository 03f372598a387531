// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
	[Serializable]
	public class Point : GeometryBase
	{
		public Point(Point3d location) { Location = location; }
		public Point3d Location { get; set; }
		public override ObjectType ObjectType => ObjectType.Point;
		internal override IEnumerable<Point3d> BoundingPoints() { return new Point3d[] { Location }; }
		public override bool Transform(Transform xform) { Point3d p = Location; p.Transform(xform); Location = p; return true; }
		public override GeometryBase Duplicate() { Point p = new Point(Location); p.CopyUserStrings(this); return p; }
	}

	[Serializable]
	public class PointCloud : GeometryBase
	{
		List<Point3d> m_points = new List<Point3d>();
		public PointCloud(IEnumerable<Point3d> points) { m_points.AddRange(points); }
		public override ObjectType ObjectType => ObjectType.PointSet;
		internal override IEnumerable<Point3d> BoundingPoints() { return m_points; }
		public override bool Transform(Transform xform)
		{
			for (int i = 0; i < m_points.Count; i++) { Point3d p = m_points[i]; p.Transform(xform); m_points[i] = p; }
			return true;
		}
		public override GeometryBase Duplicate() { PointCloud c = new PointCloud(m_points); c.CopyUserStrings(this); return c; }
	}
}
