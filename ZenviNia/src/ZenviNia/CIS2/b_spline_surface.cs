/*
 * Reads the b-spline surface fields after the bounded surface ones: U and V degrees, a grid of
 * control point links, surface form, then three logicals. set copies those three logicals onto an
 * IFC b-spline surface.
 */
using System;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public abstract class b_spline_surface : bounded_surface
	{
		protected b_spline_surface() { }
		protected b_spline_surface(b_spline_surface s) : base(s)
		{
			mU_degree = s.mU_degree;
			mV_degree = s.mV_degree;
			mControl_points_list.AddRange(s.mControl_points_list);
			mSurface_form = s.mSurface_form;
			mU_closed = s.mU_closed;
			mV_closed = s.mV_closed;
			mSelf_intersect = s.mSelf_intersect;
		}
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			base.ParseArguments(str, ref pos, len);
			mU_degree = ParserSTEP.StripInt(str, ref pos, len);
			mV_degree = ParserSTEP.StripInt(str, ref pos, len);
			mControl_points_list = ParserSTEP.StripListListLink(str, ref pos, len);
			string s = ParserSTEP.StripField(str, ref pos, len);
			// The form is parsed only when the field starts with '.', case ignored. Otherwise
			// mSurface_form keeps its value. A failed TryParse leaves the enum's default value.
			if (s[0] == '.')
				Enum.TryParse<b_spline_surface_form>(s.Replace(StringTable.DecodeString(11365), ""), true, out mSurface_form);
			mU_closed = ParserCIS2.StripLogical(str, ref pos, len);
			mV_closed = ParserCIS2.StripLogical(str, ref pos, len);
			mSelf_intersect = ParserCIS2.StripLogical(str, ref pos, len);
		}
		protected void set(IfcBSplineSurface surface)
		{
			// Only the U-closed, V-closed and self-intersect flags of surface are set; each
			// logical passes through ParserCIS2.convert first.
			surface.UClosed = ParserCIS2.convert(mU_closed);
			surface.VClosed = ParserCIS2.convert(mV_closed);
			surface.SelfIntersect = ParserCIS2.convert(mSelf_intersect);
		}
	}
}
