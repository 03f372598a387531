// Stand-in of the Grasshopper host: conversions that involve Rhino geometry.
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
	public static partial class GH_Convert
	{
		static partial void AddGeometryGooTypes(Dictionary<Type, Func<IGH_Goo>> gooTypes)
		{
			gooTypes.Add(typeof(Point3d), () => new GH_Point());
			gooTypes.Add(typeof(Vector3d), () => new GH_Vector());
			gooTypes.Add(typeof(Plane), () => new GH_Plane());
			gooTypes.Add(typeof(Line), () => new GH_Line());
			gooTypes.Add(typeof(Curve), () => new GH_Curve());
			gooTypes.Add(typeof(Brep), () => new GH_Brep());
			gooTypes.Add(typeof(Extrusion), () => new GH_Brep());
			gooTypes.Add(typeof(Mesh), () => new GH_Mesh());
			gooTypes.Add(typeof(Box), () => new GH_Box());
			gooTypes.Add(typeof(Interval), () => new GH_Interval());
			gooTypes.Add(typeof(Transform), () => new GH_Transform());
			gooTypes.Add(typeof(MeshingParameters), () => new GH_MeshingParameters());
		}

		/// <summary>A point from a point.</summary>
		public static bool ToPoint3d_Primary(object data, ref Point3d point)
		{
			object value = Unwrap(data);
			if (value is Point3d p) { point = p; return true; }
			if (value is Point rp) { point = rp.Location; return true; }
			return false;
		}
		/// <summary>A point from something that has one (a plane's origin, a vector's tip, "x,y,z" text).</summary>
		public static bool ToPoint3d_Secondary(object data, ref Point3d point)
		{
			object value = Unwrap(data);
			if (value is Plane plane) { point = plane.Origin; return true; }
			if (value is Vector3d v) { point = new Point3d(v); return true; }
			if (value is string text)
			{
				string[] f = text.Trim('{', '}', '(', ')', ' ').Split(',');
				double x, y, z = 0;
				if ((f.Length == 2 || f.Length == 3) && ToDouble(f[0], out x) && ToDouble(f[1], out y) && (f.Length == 2 || ToDouble(f[2], out z)))
				{
					point = new Point3d(x, y, z);
					return true;
				}
			}
			return false;
		}
		public static bool ToGHPoint(object data, GH_Conversion conversion_level, ref GH_Point target)
		{
			Point3d p = Point3d.Unset;
			if (data is GH_Point gp) { target = gp; return true; }
			if ((conversion_level != GH_Conversion.Secondary && ToPoint3d_Primary(data, ref p)) || (conversion_level != GH_Conversion.Primary && ToPoint3d_Secondary(data, ref p)))
			{
				target = new GH_Point(p);
				return true;
			}
			return false;
		}
		/// <summary>
		/// conversion_level is ignored here, so anything GH_Curve.CastFrom accepts is taken;
		/// Grasshopper applies the primary or secondary rules by level.
		/// </summary>
		public static bool ToGHCurve(object data, GH_Conversion conversion_level, ref GH_Curve target)
		{
			if (data is GH_Curve gc) { target = gc; return true; }
			GH_Curve curve = new GH_Curve();
			if (curve.CastFrom(data))
			{
				target = curve;
				return true;
			}
			return false;
		}
		public static bool ToBrep(object data, ref Brep brep, GH_Conversion conversion_level)
		{
			object value = Unwrap(data);
			if (value is Brep b) { brep = b; return true; }
			if (conversion_level == GH_Conversion.Primary)
				return false;
			if (value is Box box) { brep = box.ToBrep(); return true; }
			if (value is Extrusion extrusion) { brep = extrusion.ToBrep(); return brep != null; }
			return false;
		}
		/// <summary>
		/// Only geometry, points, lines and boxes convert here, and anything else, such as a circle
		/// or arc, gives null; Grasshopper converts those too.
		/// </summary>
		public static GeometryBase ToGeometryBase(object data)
		{
			object value = Unwrap(data);
			if (value is GeometryBase geometry)
				return geometry;
			if (value is Point3d p)
				return new Point(p);
			if (value is Line l)
				return new LineCurve(l);
			if (value is Box b)
				return b.ToBrep();
			return null;
		}
	}
}
