/*
 * Reads B-spline surfaces that arrive as complex records, walking the labelled parts in the same
 * way as the curve parser. It fills the U and V degrees, a grid of control points, the U and V
 * knots with their multiplicities, the knot type, and the weights when a rational part is present.
 * Conversion turns a knotted surface into an IFC rational or non-rational B-spline surface and
 * returns null for any other surface.
 */
using System;

using System.Collections.Generic;

using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//BOUNDED_SURFACE
	public class bounded_surface : surface
	{
		/// <summary>
		/// A ')' marks the complex form; any other text is parsed by the base surface parser.
		/// </summary>
		internal override void ParseArguments(string value, ref int pos, int len)
		{
			if (value[pos] == ')')
			{
				pos++;
				ParseBSplineSurface(value, ref pos, len);
			}
			else
				base.ParseArguments(value, ref pos, len);
		}
		internal void ParseBSplineSurface(string value, ref int pos, int len)
		{
			string rem = value.Substring(pos);
			while (!string.IsNullOrEmpty(rem))
			{
				int has;
				string label, s;
				ParserSTEP.NextComplexRecord(rem, out has, out label, out s);
				len = s.Length;
				rem = s;
				// An empty label, or one that is not recognised, ends the walk with the fields
				// read so far.
				if (string.IsNullOrEmpty(label))
					return;
				pos = 0;
				if (string.Compare(label, "B_SPLINE_SURFACE", true) == 0)
				{
					mU_degree = STEP.ParserSTEP.StripInt(s, ref pos, len);
					mV_degree = STEP.ParserSTEP.StripInt(s, ref pos, len);
					// The control points arrive as a list of rows of point links, and that grid
					// shape is kept all the way to IFC.
					mControl_points_list = STEP.ParserSTEP.StripListListLink(s, ref pos, len);
					string tmp = STEP.ParserSTEP.StripField(s, ref pos, len);
					// Dots and the _THE_SURFACE suffix are removed before the enumeration value is
					// matched, ignoring case.
					if (tmp[0] == '.')
						Enum.TryParse(tmp.Replace(".", "").Replace("_THE_SURFACE", ""), true, out mSurface_form);
					mU_closed = ParserCIS2.StripLogical(s, ref pos, len);
					mV_closed = ParserCIS2.StripLogical(s, ref pos, len);
					mSelf_intersect = ParserCIS2.StripLogical(s, ref pos, len);
				}
				else if (string.Compare(label, "B_SPLINE_SURFACE_WITH_KNOTS", true) == 0)
				{
					isBSplineSurfaceWithKnots = true;
					UKnotMultiplicities.AddRange(STEP.ParserSTEP.StripListInt(s, ref pos, len));
					VKnotMultiplicities.AddRange(STEP.ParserSTEP.StripListInt(s, ref pos, len));
					UKnots.AddRange(STEP.ParserSTEP.StripListDouble(s, ref pos, len));
					VKnots.AddRange(STEP.ParserSTEP.StripListDouble(s, ref pos, len));
					// Knot types that cannot be matched become unspecified once the dots and the
					// _FORM suffix are removed.
					if (!Enum.TryParse<knot_type>(STEP.ParserSTEP.StripField(s, ref pos, len).Replace(".", "").Replace("_FORM", ""), true, out KnotSpec))
						KnotSpec = knot_type.unspecified;
				}
				else if (string.Compare(label, "UNIFORM_SURFACE", true) == 0
							|| string.Compare(label, "QUASI_UNIFORM_SURFACE", true) == 0)
					pos++;
				else if (string.Compare(label, "RATIONAL_B_SPLINE_SURFACE", true) == 0
							|| string.Compare(label, "RATIONAL_B_SPLINE_SURFACE_WITH_KNOTS", true) == 0)
				{
					// Either rational label marks the surface as rational and appends the weight
					// grid, which should match the shape of the control point grid.
					isRationalBSplineSurface = true;
					mWeight_data.AddRange(STEP.ParserSTEP.StripListListDouble(s, ref pos, len));
				}
				else
					return;
				// Parsing resumes after the arguments that were read; if the text is used up, the
				// loop ends.
				if (pos >= s.Length)
					rem = "";
				else
					rem = s.Substring(pos);
			}
		}
		protected bool isBSplineSurfaceWithKnots = false, isRationalBSplineSurface = false;
		protected int mU_degree;
		protected int mV_degree;
		protected b_spline_surface_form mSurface_form;
		protected List<List<int>> mControl_points_list = new List<List<int>>();
		protected logical mU_closed = logical.UNKNOWN, mV_closed = logical.UNKNOWN;
		protected logical mSelf_intersect = logical.UNKNOWN;

		internal List<int> UKnotMultiplicities = new List<int>(), VKnotMultiplicities = new List<int>();
		internal List<double> UKnots = new List<double>(), VKnots = new List<double>();
		internal knot_type KnotSpec = knot_type.unspecified;
		/// <summary>
		/// Weights are filled only by a rational part and are passed on only when the surface is
		/// rational.
		/// </summary>
		private List<List<double>> mWeight_data = new List<List<double>>();
		internal bounded_surface(bounded_surface s) : base(s) { }
		internal bounded_surface() { }
		internal override Ifc.IfcSurface convert(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids)
		{
			if (ids.ContainsKey(StepId))
				return db[ids[StepId]] as Ifc.IfcSurface;

			Ifc.IfcBSplineSurfaceWithKnots bss = null;
			if (isBSplineSurfaceWithKnots)
			{
				Ifc.IfcBSplineSurfaceForm surfform = Ifc.IfcBSplineSurfaceForm.UNSPECIFIED;
				Enum.TryParse(mSurface_form.ToString(), true, out surfform);
				Ifc.IfcKnotType kt = Ifc.IfcKnotType.UNSPECIFIED;
				Enum.TryParse(KnotSpec.ToString(), true, out kt);
				// Each point link in the grid is converted through the shared id map, so a point
				// used more than once maps to one IFC point.
				List<List<Ifc.IfcCartesianPoint>> cpts = mControl_points_list.ConvertAll<List<Ifc.IfcCartesianPoint>>(x => x.ConvertAll<Ifc.IfcCartesianPoint>(y => (database[y] as cartesian_point).ToIfcCartesianPoint(db, scale, ids)));
				// A rational surface builds the subclass that also carries the weight grid; both
				// kinds get the same form and flags.
				if (isRationalBSplineSurface)
					bss = new Ifc.IfcRationalBSplineSurfaceWithKnots(db, mU_degree, mV_degree, cpts, UKnotMultiplicities, VKnotMultiplicities, UKnots, VKnots, kt, mWeight_data)
						{ SurfaceForm = surfform, UClosed = ConvertLogical(mU_closed), VClosed = ConvertLogical(mV_closed), SelfIntersect = ConvertLogical(mSelf_intersect) };
				else
					bss = new Ifc.IfcBSplineSurfaceWithKnots(db, mU_degree, mV_degree, cpts, UKnotMultiplicities, VKnotMultiplicities, UKnots, VKnots, kt)
						{ SurfaceForm = surfform, UClosed = ConvertLogical(mU_closed), VClosed = ConvertLogical(mV_closed), SelfIntersect = ConvertLogical(mSelf_intersect) };
			}
			// The closed and self-intersect flags are set again with ParserCIS2.convert, and these
			// are the values that remain on the result.
			if (bss != null)
			{
				bss.UClosed = ParserCIS2.convert(mU_closed);
				bss.VClosed = ParserCIS2.convert(mV_closed);
				bss.SelfIntersect = ParserCIS2.convert(mSelf_intersect);
			}
			return bss;
		}
	}
}
