/*
 * Reads a point's coordinate list and stores X, Y and Z. A missing Y or Z is kept as NaN. The
 * point converts to an IFC point that is scaled and cached by id, or to a Rhino point in which
 * missing coordinates are 0.
 */
using System;
using System.Collections.Generic;

using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//CARTESIAN_POINT
	public class cartesian_point : point
	{
		internal override void ParseArguments(string value, ref int pos, int len)
		{
			base.ParseArguments(value, ref pos, len);
			// The remaining text must start with '('. Its first and last characters are cut off
			// before splitting on commas, so "(1.0,2.0)" gives X = 1 and Y = 2 and leaves Z as
			// NaN.
			string rem = value.Substring(pos).Trim();
			if (rem[0] != '(')
				return;
			string[] els = rem.Substring(1, rem.Length - 2).Split(new char[1] { ',' });
			if (els == null || els.Length == 0)
				return;
			mX = STEP.ParserSTEP.ParseDouble(els[0]);
			if (els.Length <= 1)
				return;
			mY = STEP.ParserSTEP.ParseDouble(els[1]);
			if (els.Length <= 2)
				return;
			mZ = STEP.ParserSTEP.ParseDouble(els[2]);
		}


		private double mX;
		private double mY = double.NaN;
		private double mZ = double.NaN;

		internal cartesian_point(cartesian_point c) : base(c)
		{
			mX = c.mX;
			mY = c.mY;
			mZ = c.mZ;
		}
		internal cartesian_point() { }
		internal cartesian_point(point c) : base(c) { }
		internal override Ifc.IfcPoint convert(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids)
		{
			return ToIfcCartesianPoint(db, scale, ids);
		}
		internal Ifc.IfcCartesianPoint ToIfcCartesianPoint(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids)
		{
			if (ids.ContainsKey(StepId))
				return db[ids[StepId]] as Ifc.IfcCartesianPoint;
			// Each coordinate is multiplied by the scale before the IFC point is created and
			// registered in the id map.
			Ifc.IfcCartesianPoint cp = new Ifc.IfcCartesianPoint(db, scale * mX, scale * mY, scale * mZ);
			ids.Add(StepId, cp.StepId);
			return cp;
		}
		internal Rhino.Geometry.Point3d ToPoint3d()
		{
			return new Rhino.Geometry.Point3d(mX, double.IsNaN(mY) ? 0 : mY, double.IsNaN(mZ) ? 0 : mZ);
		}
	}
}
