/*
 * Reads the shared b-spline curve fields after the bounded curve ones: degree, control point
 * links, curve form, then the closed and self-intersect logicals. Subclasses read on from where
 * this stops.
 */
using System;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public abstract class b_spline_curve : bounded_curve
	{
		protected b_spline_curve() { }
		protected b_spline_curve(b_spline_curve c) : base(c)
		{
			mDegree = c.mDegree;
			mControl_points_list.AddRange(c.mControl_points_list);
			mCurve_form = c.mCurve_form;
			mClosed_curve = c.mClosed_curve;
			mSelf_intersect = c.mSelf_intersect;
		}
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			base.ParseArguments(str, ref pos, len);
			mDegree = ParserSTEP.StripInt(str, ref pos, len);
			mControl_points_list = ParserSTEP.StripListLink(str, ref pos, len);
			string s = ParserSTEP.StripField(str, ref pos, len);
			// The form is parsed only when the field starts with '.', case ignored. Otherwise
			// mCurve_form keeps its value. A failed TryParse leaves the enum's default value.
			if (s[0] == '.')
				Enum.TryParse<b_spline_curve_form>(s.Replace(StringTable.DecodeString(11284), ""), true, out mCurve_form);
			mClosed_curve = ParserCIS2.StripLogical(str, ref pos, len);
			mSelf_intersect = ParserCIS2.StripLogical(str, ref pos, len);
		}
	}
}
