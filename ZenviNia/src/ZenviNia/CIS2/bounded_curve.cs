/*
 * Reads B-spline curves that arrive as complex records, which start with ')' and are followed by
 * labelled parts. Each recognised part fills its own group of fields: the degree, control points,
 * form and flags, or the knots and knot type. The plane test and both converters act only when the
 * knot part was seen. In every other case the test reports false, both converters return null, and
 * the simple record form goes to the base parser.
 */
using System;

using System.Collections.Generic;

using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//BOUNDED_CURVE
	public class bounded_curve : curve
	{
		internal override void ParseArguments(string value, ref int pos, int len)
		{
			// A ')' at the current position marks the complex-record form; the position skips past
			// it before the labelled parts are read.
			if (value[pos] == ')')
			{
				pos++;
				ParseKnotsAndDegree(value, ref pos, len);
			}
			else
				base.ParseArguments(value, ref pos, len);
		}
		internal void ParseKnotsAndDegree(string value, ref int pos, int len)
		{
			// Each pass splits off a label and its text, reads arguments from the start of that
			// text, and then continues with whatever follows the part of the text that was read.
			string rem = value.Substring(pos);
			while (!string.IsNullOrEmpty(rem))
			{
				int has;
				string label, s;
				ParserSTEP.NextComplexRecord(rem, out has, out label, out s);
				len = s.Length;
				rem = s;
				// An empty label, or an unrecognised one below, ends the parsing and leaves the
				// fields already filled.
				if (string.IsNullOrEmpty(label))
					return;
				pos = 0;
				if (string.Compare(label, "B_SPLINE_CURVE", true) == 0)
				{
					mDegree = STEP.ParserSTEP.StripInt(s, ref pos, len);
					mControl_points_list = STEP.ParserSTEP.StripListLink(s, ref pos, len);
					string tmp = STEP.ParserSTEP.StripField(s, ref pos, len);
					// Only enumeration values, which start with '.', are parsed. The _THE_CURVE
					// suffix is removed before the case-insensitive match, and if the match fails,
					// mCurve_form keeps its previous value.
					if (tmp[0] == '.')
						Enum.TryParse(tmp.Replace("_THE_CURVE", ""), true, out mCurve_form);
					mClosed_curve = ParserCIS2.StripLogical(s, ref pos, len);
					mSelf_intersect = ParserCIS2.StripLogical(s, ref pos, len);
				}
				else if (string.Compare(label, "B_SPLINE_CURVE_WITH_KNOTS", true) == 0)
				{
					isBSplineCurveWithKnots = true;
					mKnot_multiplicities.AddRange(STEP.ParserSTEP.StripListInt(s, ref pos, len));
					mKnots.AddRange(STEP.ParserSTEP.StripListDouble(s, ref pos, len));
					// The _FORM suffix is removed before matching, and any knot type that cannot
					// be matched becomes unspecified.
					if (!Enum.TryParse<knot_type>(STEP.ParserSTEP.StripField(s, ref pos, len).Replace("_FORM", ""), true, out mKnot_spec))
						mKnot_spec = knot_type.unspecified;
				}
				else if (string.Compare(label, "RATIONAL_B_SPLINE_CURVE", true) == 0 ||
							string.Compare(label, "UNIFORM_CURVE", true) == 0 ||
							string.Compare(label, "QUASI_UNIFORM_CURVE", true) == 0)
					pos++;
				else
					return;
				// For the rational and uniform marker labels only the position was advanced by
				// one, so the next part starts right after it.
				if (pos >= s.Length)
					rem = "";
				else
					rem = s.Substring(pos);
			}
		}
		protected bool isBSplineCurveWithKnots = false, isRationalBSplineCurve = false;
		protected int mDegree;
		protected b_spline_curve_form mCurve_form;
		protected List<int> mControl_points_list = new List<int>();
		protected logical mClosed_curve = logical.UNKNOWN;
		protected logical mSelf_intersect = logical.UNKNOWN;
		protected List<int> mKnot_multiplicities = new List<int>();
		protected List<double> mKnots = new List<double>();
		protected knot_type mKnot_spec = knot_type.unspecified;
		protected bounded_curve() { }
		protected bounded_curve(bounded_curve curve) : base(curve) { }
		internal override bool isXYPlane(out Rhino.Geometry.Plane pln, double tolerance)
		{
			if (isBSplineCurveWithKnots)
			{
				// Control point links are resolved through the database, and missing Y or Z
				// coordinates become 0.
				List<Rhino.Geometry.Point3d> pts = mControl_points_list.ConvertAll<Rhino.Geometry.Point3d>(x => (database[x] as cartesian_point).ToPoint3d());
				pln = Rhino.Geometry.Plane.Unset;
				if (pts.Count < 3)
					return false;
				Rhino.Geometry.Line ln = new Rhino.Geometry.Line(pts[0], pts[1]);
				// This looks for the first point lying at least 2 × tolerance from the line
				// through the first two points. For example, with a tolerance of 0.01, a point
				// 0.015 away still counts as on the line.
				int id = 2;
				for (; id != pts.Count; id++)
				{
					Rhino.Geometry.Point3d cpt = ln.ClosestPoint(pts[id], false);
					if (cpt.DistanceTo(pts[id]) >= 2 * tolerance)
						break;
				}
				// If every point is on that line, no plane is defined and the result is false.
				if (id == pts.Count)
					return false;
				pln = new Rhino.Geometry.Plane(pts[0], pts[1], pts[id]);
				Rhino.Geometry.Point3d pt = Rhino.Geometry.Point3d.Unset;
				// Each later point is mapped into plane space, and its height above the plane must
				// be within the tolerance.
				for (int i = 2; i < pts.Count; i++)
				{
					pln.RemapToPlaneSpace(pts[i], out pt);
					if (Math.Abs(pt.Z) > tolerance)
						return false;
				}
				return true;
			}
			pln = Rhino.Geometry.Plane.Unset;
			return false;
		}
		internal override Ifc.IfcCurve convert(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids)
		{
			if (ids.ContainsKey(StepId))
				return db[ids[StepId]] as Ifc.IfcCurve;
			if (isBSplineCurveWithKnots)
			{
				Ifc.IfcKnotType kt = Ifc.IfcKnotType.UNSPECIFIED;
				// The knot type is matched to the IFC enumeration by its name, ignoring case.
				Enum.TryParse(mKnot_spec.ToString(), true, out kt);
				List<Ifc.IfcCartesianPoint> pnts = mControl_points_list.ConvertAll<Ifc.IfcCartesianPoint>(x => (database[x] as cartesian_point).ToIfcCartesianPoint(db, scale, ids));
				Ifc.IfcBSplineCurveWithKnots s = new Ifc.IfcBSplineCurveWithKnots(mDegree, pnts, mKnot_multiplicities, mKnots, kt);
				Ifc.IfcBSplineCurveForm bsc = Ifc.IfcBSplineCurveForm.UNSPECIFIED;
				// The curve form is copied only when its name matches an IFC B-spline form.
				if (Enum.TryParse(mCurve_form.ToString(), true, out bsc))
					s.CurveForm = bsc;
				SetCommonFields(s);
				return s;
			}
			return null;
		}
		internal override Ifc.IfcCurve convert(Ifc.DatabaseIfc db, Rhino.Geometry.Transform xform, bool tryflattentoXY)
		{
			// Each control point is moved by the transform. When flattening, only X and Y are
			// kept. Neither scale nor the id map is used here.
			if (isBSplineCurveWithKnots)
			{
				Ifc.IfcKnotType kt = Ifc.IfcKnotType.UNSPECIFIED;
				bool knowntype = Enum.TryParse<Ifc.IfcKnotType>(mKnot_spec.ToString(), true, out kt);
				List<cartesian_point> cpts = mControl_points_list.ConvertAll<cartesian_point>(x => database[x] as cartesian_point);
				List<Ifc.IfcCartesianPoint> pnts = new List<Ifc.IfcCartesianPoint>();
				foreach (cartesian_point cpt in cpts)
				{
					Rhino.Geometry.Point3d pt = cpt.ToPoint3d();
					pt.Transform(xform);
					pnts.Add(tryflattentoXY ? new Ifc.IfcCartesianPoint(db, pt.X, pt.Y) : new Ifc.IfcCartesianPoint(db, pt));
				}
				Ifc.IfcBSplineCurveWithKnots s = new Ifc.IfcBSplineCurveWithKnots(mDegree, pnts, mKnot_multiplicities, mKnots, kt);
				Ifc.IfcBSplineCurveForm bsc = Ifc.IfcBSplineCurveForm.UNSPECIFIED;
				if (Enum.TryParse(mCurve_form.ToString(), true, out bsc))
					s.CurveForm = bsc;
				SetCommonFields(s);
				return s;
			}
			return null;
		}
		/// <summary>
		/// The closed and self-intersect logicals are converted with ParserCIS2.convert for both
		/// IFC paths.
		/// </summary>
		protected void SetCommonFields(Ifc.IfcBSplineCurve curve)
		{
			curve.ClosedCurve = ParserCIS2.convert(mClosed_curve);
			curve.SelfIntersect = ParserCIS2.convert(mSelf_intersect);
		}
	}
}
