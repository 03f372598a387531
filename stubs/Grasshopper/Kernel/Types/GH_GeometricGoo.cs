// Stand-in of the Grasshopper host: goo for geometry (points, vectors, planes, lines, curves, breps, meshes...) and their casts.
using System;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
	public partial interface IGH_GeometricGoo : IGH_Goo
	{
		BoundingBox Boundingbox { get; }
		BoundingBox GetBoundingBox(Transform xform);
		IGH_GeometricGoo DuplicateGeometry();
		IGH_GeometricGoo Transform(Transform xform);
		Guid ReferenceID { get; set; }
		bool IsReferencedGeometry { get; }
		bool IsGeometryLoaded { get; }
		bool LoadGeometry();
		bool LoadGeometry(RhinoDoc doc);
	}

	public abstract partial class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
	{
		protected GH_GeometricGoo() { }
		protected GH_GeometricGoo(T internal_data) : base(internal_data) { }

		public abstract BoundingBox Boundingbox { get; }
		public abstract BoundingBox GetBoundingBox(Transform xform);
		public abstract IGH_GeometricGoo DuplicateGeometry();
		public abstract IGH_GeometricGoo Transform(Transform xform);
		public override IGH_Goo Duplicate() { return DuplicateGeometry(); }
		public virtual Guid ReferenceID { get; set; }
		public virtual bool IsReferencedGeometry { get { return ReferenceID != Guid.Empty; } }
		public virtual bool IsGeometryLoaded { get { return m_value != null; } }
		public virtual bool LoadGeometry() { return LoadGeometry(RhinoDoc.ActiveDoc); }
		/// <summary>
		/// Nothing is looked up by ReferenceID. The call only reports whether a value is held, so a
		/// referenced goo with no value stays unloaded. Grasshopper, by contrast, reads referenced
		/// geometry from the Rhino document.
		/// </summary>
		public virtual bool LoadGeometry(RhinoDoc doc) { return IsGeometryLoaded; }
	}

	public class GH_Point : GH_GeometricGoo<Point3d>
	{
		public GH_Point() { }
		public GH_Point(Point3d internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value.IsValid; } }
		public override string TypeName { get { return "Point"; } }
		public override string TypeDescription { get { return "A 3D point"; } }
		public override string ToString() { return m_value.ToString(); }
		public override BoundingBox Boundingbox { get { return new BoundingBox(m_value, m_value); } }
		public override BoundingBox GetBoundingBox(Transform xform) { Point3d p = m_value; p.Transform(xform); return new BoundingBox(p, p); }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Point(m_value); }
		public override IGH_GeometricGoo Transform(Transform xform) { Point3d p = m_value; p.Transform(xform); return new GH_Point(p); }
		public override bool CastFrom(object source)
		{
			Point3d p = Point3d.Unset;
			if (GH_Convert.ToPoint3d_Primary(source, ref p) || GH_Convert.ToPoint3d_Secondary(source, ref p))
			{
				m_value = p;
				return true;
			}
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(Point3d))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_Vector))) { target = (Q)(object)new GH_Vector(new Vector3d(m_value)); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(Vector3d))) { target = (Q)(object)new Vector3d(m_value); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_Plane))) { target = (Q)(object)new GH_Plane(new Plane(m_value, Vector3d.ZAxis)); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(Plane))) { target = (Q)(object)new Plane(m_value, Vector3d.ZAxis); return true; }
			target = default(Q);
			return false;
		}
	}

	public class GH_Vector : GH_GeometricGoo<Vector3d>
	{
		public GH_Vector() { }
		public GH_Vector(Vector3d internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value.IsValid; } }
		public override string TypeName { get { return "Vector"; } }
		public override string TypeDescription { get { return "A 3D vector"; } }
		public override string ToString() { return m_value.ToString(); }
		public override BoundingBox Boundingbox { get { return BoundingBox.Empty; } }
		public override BoundingBox GetBoundingBox(Transform xform) { return BoundingBox.Empty; }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Vector(m_value); }
		public override IGH_GeometricGoo Transform(Transform xform) { Vector3d v = m_value; v.Transform(xform); return new GH_Vector(v); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Vector3d v) { m_value = v; return true; }
			if (value is Point3d p) { m_value = new Vector3d(p); return true; }
			if (value is Line l) { m_value = l.Direction; return true; }
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(Vector3d))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(Point3d))) { target = (Q)(object)new Point3d(m_value); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_Point))) { target = (Q)(object)new GH_Point(new Point3d(m_value)); return true; }
			target = default(Q);
			return false;
		}
	}

	public class GH_Plane : GH_GeometricGoo<Plane>
	{
		public GH_Plane() { m_value = Plane.WorldXY; }
		public GH_Plane(Plane internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value.IsValid; } }
		public override string TypeName { get { return "Plane"; } }
		public override string TypeDescription { get { return "A 3D plane"; } }
		public override string ToString() { return m_value.ToString(); }
		public override BoundingBox Boundingbox { get { return new BoundingBox(m_value.Origin, m_value.Origin); } }
		public override BoundingBox GetBoundingBox(Transform xform) { Point3d p = m_value.Origin; p.Transform(xform); return new BoundingBox(p, p); }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Plane(m_value); }
		public override IGH_GeometricGoo Transform(Transform xform) { Plane p = m_value; p.Transform(xform); return new GH_Plane(p); }
		/// <summary>Nothing is drawn by this host.</summary>
		public static void DrawPlane(DisplayPipeline display, Plane plane, double size, int detail, Color colour, Color xColour, Color yColour) { }
		/// <summary>
		/// This draws nothing, like DrawPlane and the mesh preview below. Grasshopper draws a
		/// preview of the plane in the viewports.
		/// </summary>
		public void DrawViewportWires(Kernel.GH_PreviewWireArgs args) { }
		public void DrawViewportMeshes(Kernel.GH_PreviewMeshArgs args) { }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Plane plane) { m_value = plane; return true; }
			if (value is Point3d p) { m_value = new Plane(p, Vector3d.ZAxis); return true; }
			if (value is Vector3d v) { m_value = new Plane(Point3d.Origin, v); return true; }
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(Plane))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(Point3d))) { target = (Q)(object)m_value.Origin; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_Point))) { target = (Q)(object)new GH_Point(m_value.Origin); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(Rhino.Geometry.Transform))) { target = (Q)(object)Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, m_value); return true; }
			target = default(Q);
			return false;
		}
	}

	public class GH_Line : GH_GeometricGoo<Line>
	{
		public GH_Line() { }
		public GH_Line(Line internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value.IsValid; } }
		public override string TypeName { get { return "Line"; } }
		public override string TypeDescription { get { return "A line segment"; } }
		public override string ToString() { return m_value.ToString(); }
		public override BoundingBox Boundingbox { get { return m_value.BoundingBox; } }
		public override BoundingBox GetBoundingBox(Transform xform) { Line l = m_value; l.Transform(xform); return l.BoundingBox; }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Line(m_value); }
		public override IGH_GeometricGoo Transform(Transform xform) { Line l = m_value; l.Transform(xform); return new GH_Line(l); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Line l) { m_value = l; return true; }
			if (value is Curve c && c.IsLinear()) { m_value = new Line(c.PointAtStart, c.PointAtEnd); return true; }
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(Line))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(LineCurve))) { target = (Q)(object)new LineCurve(m_value); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_Curve))) { target = (Q)(object)new GH_Curve(new LineCurve(m_value)); return true; }
			target = default(Q);
			return false;
		}
	}

	public class GH_Curve : GH_GeometricGoo<Curve>
	{
		public GH_Curve() { }
		public GH_Curve(Curve internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value != null && m_value.IsValid; } }
		public override string TypeName { get { return "Curve"; } }
		public override string TypeDescription { get { return "A curve"; } }
		public override string ToString() { return m_value == null ? "Null Curve" : m_value.GetType().Name; }
		public override BoundingBox Boundingbox { get { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(true); } }
		public override BoundingBox GetBoundingBox(Transform xform) { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(xform); }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Curve(m_value == null ? null : m_value.DuplicateCurve()); }
		public override IGH_GeometricGoo Transform(Transform xform) { Curve c = m_value.DuplicateCurve(); c.Transform(xform); return new GH_Curve(c); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Curve c) { m_value = c; return true; }
			if (value is Line l) { m_value = new LineCurve(l); return true; }
			if (value is Polyline pl) { m_value = new PolylineCurve(pl); return true; }
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (m_value is Q curve) { target = curve; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(Line)) && m_value != null && m_value.IsLinear()) { target = (Q)(object)new Line(m_value.PointAtStart, m_value.PointAtEnd); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_Line)) && m_value != null && m_value.IsLinear()) { target = (Q)(object)new GH_Line(new Line(m_value.PointAtStart, m_value.PointAtEnd)); return true; }
			target = default(Q);
			return false;
		}
	}

	public class GH_Brep : GH_GeometricGoo<Brep>
	{
		public GH_Brep() { }
		public GH_Brep(Brep internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value != null && m_value.IsValid; } }
		public override string TypeName { get { return "Brep"; } }
		public override string TypeDescription { get { return "A boundary representation"; } }
		public override string ToString() { return m_value == null ? "Null Brep" : "Brep"; }
		public override BoundingBox Boundingbox { get { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(true); } }
		public override BoundingBox GetBoundingBox(Transform xform) { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(xform); }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Brep(m_value == null ? null : m_value.DuplicateBrep()); }
		public override IGH_GeometricGoo Transform(Transform xform) { Brep b = m_value.DuplicateBrep(); b.Transform(xform); return new GH_Brep(b); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			Brep b = null;
			if (GH_Convert.ToBrep(value, ref b, GH_Conversion.Both))
			{
				m_value = b;
				return true;
			}
			return false;
		}
	}

	public class GH_Surface : GH_GeometricGoo<Brep>
	{
		public GH_Surface() { }
		public GH_Surface(Brep internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value != null && m_value.IsValid; } }
		public override string TypeName { get { return "Surface"; } }
		public override string TypeDescription { get { return "A surface"; } }
		public override string ToString() { return m_value == null ? "Null Surface" : "Surface"; }
		public override BoundingBox Boundingbox { get { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(true); } }
		public override BoundingBox GetBoundingBox(Transform xform) { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(xform); }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Surface(m_value == null ? null : m_value.DuplicateBrep()); }
		public override IGH_GeometricGoo Transform(Transform xform) { Brep b = m_value.DuplicateBrep(); b.Transform(xform); return new GH_Surface(b); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			// Only a Brep with exactly one face is accepted; any other value, including a bare
			// Surface, returns false. Grasshopper also converts Surface instances into this goo.
			if (value is Brep b && b.Faces.Count == 1) { m_value = b; return true; }
			return false;
		}
	}

	public class GH_Mesh : GH_GeometricGoo<Mesh>
	{
		public GH_Mesh() { }
		public GH_Mesh(Mesh internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value != null && m_value.IsValid; } }
		public override string TypeName { get { return "Mesh"; } }
		public override string TypeDescription { get { return "A polygon mesh"; } }
		public override string ToString() { return m_value == null ? "Null Mesh" : "Mesh (V:" + m_value.Vertices.Count + " F:" + m_value.Faces.Count + ")"; }
		public override BoundingBox Boundingbox { get { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(true); } }
		public override BoundingBox GetBoundingBox(Transform xform) { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(xform); }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Mesh(m_value == null ? null : m_value.DuplicateMesh()); }
		public override IGH_GeometricGoo Transform(Transform xform) { Mesh m = m_value.DuplicateMesh(); m.Transform(xform); return new GH_Mesh(m); }
	}

	public class GH_Box : GH_GeometricGoo<Box>
	{
		public GH_Box() { }
		public GH_Box(Box internal_data) : base(internal_data) { }
		public GH_Box(BoundingBox bbox) : base(new Box(bbox)) { }
		public override bool IsValid { get { return m_value.IsValid; } }
		public override string TypeName { get { return "Box"; } }
		public override string TypeDescription { get { return "A box"; } }
		public override string ToString() { return "Box"; }
		public override BoundingBox Boundingbox { get { return m_value.BoundingBox; } }
		public override BoundingBox GetBoundingBox(Transform xform) { Box b = m_value; b.Transform(xform); return b.BoundingBox; }
		public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Box(m_value); }
		public override IGH_GeometricGoo Transform(Transform xform) { Box b = m_value; b.Transform(xform); return new GH_Box(b); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Box b) { m_value = b; return true; }
			if (value is BoundingBox bb) { m_value = new Box(bb); return true; }
			return false;
		}
		public override bool CastTo<Q>(out Q target)
		{
			if (typeof(Q).IsAssignableFrom(typeof(Box))) { target = (Q)(object)m_value; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(BoundingBox))) { target = (Q)(object)m_value.BoundingBox; return true; }
			if (typeof(Q).IsAssignableFrom(typeof(Brep))) { target = (Q)(object)m_value.ToBrep(); return true; }
			if (typeof(Q).IsAssignableFrom(typeof(GH_Brep))) { target = (Q)(object)new GH_Brep(m_value.ToBrep()); return true; }
			target = default(Q);
			return false;
		}
	}

	public class GH_Interval : GH_Goo<Interval>
	{
		public GH_Interval() { }
		public GH_Interval(Interval internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value.IsValid; } }
		public override string TypeName { get { return "Domain"; } }
		public override string TypeDescription { get { return "A numeric interval"; } }
		public override IGH_Goo Duplicate() { return new GH_Interval(m_value); }
		public override string ToString() { return m_value.ToString(); }
		public override bool CastFrom(object source)
		{
			object value = GH_Convert.Unwrap(source);
			if (value is Interval i) { m_value = i; return true; }
			double d;
			if (GH_Convert.ToDouble(value, out d)) { m_value = new Interval(0, d); return true; }
			return false;
		}
	}

	public class GH_Transform : GH_Goo<Transform>
	{
		public GH_Transform() { m_value = Rhino.Geometry.Transform.Identity; }
		public GH_Transform(Transform internal_data) : base(internal_data) { }
		public override bool IsValid { get { return m_value.IsValid; } }
		public override string TypeName { get { return "Transform"; } }
		public override string TypeDescription { get { return "A 4x4 transformation matrix"; } }
		public override IGH_Goo Duplicate() { return new GH_Transform(m_value); }
		public override string ToString() { return "Transform"; }
	}

	public class GH_MeshingParameters : GH_Goo<MeshingParameters>
	{
		public GH_MeshingParameters() { }
		public GH_MeshingParameters(MeshingParameters internal_data) : base(internal_data) { }
		public override string TypeName { get { return "Mesh Settings"; } }
		public override string TypeDescription { get { return "Brep meshing settings"; } }
		public override IGH_Goo Duplicate() { return new GH_MeshingParameters(m_value); }
	}

	public static partial class GH_TypeLib
	{
		public static readonly Type t_gh_point = typeof(GH_Point);
		public static readonly Type t_gh_plane = typeof(GH_Plane);
		public static readonly Type t_gh_curve = typeof(GH_Curve);
		public static readonly Type t_gh_brep = typeof(GH_Brep);
		public static readonly Type t_gh_mesh = typeof(GH_Mesh);
		public static readonly Type t_gh_transform = typeof(GH_Transform);
		public static readonly Type t_rc_point3d = typeof(Point3d);
		public static readonly Type t_rc_plane = typeof(Plane);
		public static readonly Type t_rc_curve = typeof(Curve);
		public static readonly Type t_rc_brep = typeof(Brep);
		public static readonly Type t_rc_mesh = typeof(Mesh);
		public static readonly Type t_rc_transform = typeof(Transform);
	}
}
