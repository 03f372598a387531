/*
 * Adds U and V knot multiplicities, U and V knot values and the knot type, read in that order
 * after the b-spline surface fields. Both constructors set isBSplineSurfaceWithKnots.
 */
using System;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public class b_spline_surface_with_knots : b_spline_surface
	{
		internal b_spline_surface_with_knots()
		{
			isBSplineSurfaceWithKnots = true;
		}
		internal b_spline_surface_with_knots(b_spline_surface_with_knots s) : base(s)
		{
			UKnotMultiplicities.AddRange(s.UKnotMultiplicities);
			VKnotMultiplicities.AddRange(s.VKnotMultiplicities);
			UKnots.AddRange(s.UKnots);
			VKnots.AddRange(s.VKnots);
			KnotSpec = s.KnotSpec;
			isBSplineSurfaceWithKnots = true;
		}
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			base.ParseArguments(str, ref pos, len);
			// All four lists are appended to, so each parse adds to whatever they already hold.
			UKnotMultiplicities.AddRange(ParserSTEP.StripListInt(str, ref pos, len));
			VKnotMultiplicities.AddRange(ParserSTEP.StripListInt(str, ref pos, len));
			UKnots.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			VKnots.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			// The type is parsed with case ignored after a decoded string is removed; one that
			// fails to parse becomes unspecified.
			if (!Enum.TryParse<knot_type>(ParserSTEP.StripField(str, ref pos, len).Replace(StringTable.DecodeString(11390), ""), true, out KnotSpec))
				KnotSpec = knot_type.unspecified;
		}
	}
}
