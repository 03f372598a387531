/*
 * Reads a circle's radius after the placement link that the conic base parses, and writes it back
 * out in the same order. It turns the circle into an IFC circle in one of two ways. One way scales
 * the radius and records each converted entity in a map of CIS2 ids to IFC ids. The other moves a
 * Rhino circle by a transform and can optionally flatten it onto a 2D placement.
 */
using System;
using System.Collections.Generic;

using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//CIRCLE
	public class circle : conic
	{
		internal double Radius = 0;
		internal circle() { }
		internal circle(circle c) : base(c) { Radius = c.Radius; }
		internal override void ParseArguments(string value, ref int pos, int len)
		{
			base.ParseArguments(value, ref pos, len);
			Radius = STEP.ParserSTEP.StripDouble(value, ref pos, len);
		}
		protected override string BuildStringSTEP()
		{
			return base.BuildStringSTEP() + ", " + STEP.ParserSTEP.DoubleToString(Radius);
		}
		internal override Ifc.IfcCurve convert(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids)
		{
			// The ids map goes from this entity's STEP id to the IFC entity made for it, so a
			// circle that is referenced twice is converted only once.
			if (ids.ContainsKey(StepId))
				return db[ids[StepId]] as Ifc.IfcCurve;
			// This is null when no placement link was parsed; the circle is then built with the
			// constructor that takes only the database.
			Ifc.IfcAxis2Placement tmp = ToIfcPlacement(db, scale, ids);
			// The radius is scaled into the target units, for example a radius of 2.5 with a scale
			// of 1000 becomes 2500.
			Ifc.IfcCircle bc = tmp != null ? new Ifc.IfcCircle(tmp, scale * Radius) : new Ifc.IfcCircle(db, scale * Radius);
			ids.Add(StepId, bc.StepId);
			return bc;
		}
		/// <summary>
		/// This path neither scales the radius nor reads or updates an id map; only the transform
		/// changes the geometry.
		/// </summary>
		internal override Ifc.IfcCurve convert(Ifc.DatabaseIfc db, Rhino.Geometry.Transform xform, bool tryflattentoXY)
		{
			Rhino.Geometry.Circle c = ToRhinoCircle();
			c.Transform(xform);
			if (tryflattentoXY)
			{
				// This angle is 0.1 degree in radians, about 0.001745, and is the tolerance used
				// to test whether the axes are parallel.
				double ang = 0.1 * Math.PI / 180;
				Rhino.Geometry.Plane pln = c.Plane;
				// If the moved plane sits at the world origin within the database tolerance and
				// its axes point along world X and Y, the factory's shared 2D origin placement is
				// reused.
				if (pln.Origin.DistanceTo(Rhino.Geometry.Point3d.Origin) < db.Tolerance && (pln.XAxis.IsParallelTo(Rhino.Geometry.Vector3d.XAxis, ang) == 1 && pln.YAxis.IsParallelTo(Rhino.Geometry.Vector3d.YAxis, ang) == 1))
					return new Ifc.IfcCircle((Ifc.IfcAxis2Placement)db.Factory.Origin2dPlace, c.Radius);
				// In every other case a new 2D placement is built from the plane's origin X and Y
				// and the X and Y of its x axis, so any Z offset is dropped.
				return new Ifc.IfcCircle(new Ifc.IfcAxis2Placement2D(db, new Rhino.Geometry.Point2d(pln.OriginX, pln.OriginY), new Rhino.Geometry.Vector2d(pln.XAxis.X, pln.XAxis.Y)) as Ifc.IfcAxis2Placement, c.Radius);
			}
			return new Ifc.IfcCircle(db, c);
		}
		internal Rhino.Geometry.Circle ToRhinoCircle()
		{
			return new Rhino.Geometry.Circle(Placement.Plane(), Radius);
		}
	}
}
