/*
 * Adds knot multiplicities, knot values and the knot type, read in that order after the b-spline
 * curve fields. Both constructors set isBSplineCurveWithKnots.
 */
using System;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public class b_spline_curve_with_knots : b_spline_curve
	{
		internal b_spline_curve_with_knots()
		{
			isBSplineCurveWithKnots = true;
		}
		internal b_spline_curve_with_knots(b_spline_curve_with_knots c) : base(c)
		{
			mKnot_multiplicities.AddRange(c.mKnot_multiplicities);
			mKnots.AddRange(c.mKnots);
			mKnot_spec = c.mKnot_spec;
			isBSplineCurveWithKnots = true;
		}
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			base.ParseArguments(str, ref pos, len);
			// The knot lists are appended to, not replaced.
			mKnot_multiplicities.AddRange(ParserSTEP.StripListInt(str, ref pos, len));
			mKnots.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			// The type is parsed with case ignored after a decoded string is removed; a value that
			// fails to parse is stored as unspecified.
			if (!Enum.TryParse<knot_type>(ParserSTEP.StripField(str, ref pos, len).Replace(StringTable.DecodeString(11367), ""), true, out mKnot_spec))
				mKnot_spec = knot_type.unspecified;
		}
	}
}
