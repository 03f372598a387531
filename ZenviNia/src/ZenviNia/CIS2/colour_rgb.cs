/*
 * Reads an RGB colour as three numbers, in the order red, green, blue, that follow the name parsed
 * by the base class.
 */
using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//COLOUR_RGB
	public class colour_rgb : colour_specification
	{
		internal override void ParseArguments(string value, ref int pos, int len)
		{
			base.ParseArguments(value, ref pos, len);
			Red = STEP.ParserSTEP.StripDouble(value, ref pos, len);
			Green = STEP.ParserSTEP.StripDouble(value, ref pos, len);
			Blue = STEP.ParserSTEP.StripDouble(value, ref pos, len);
		}
		internal double Red, Green, Blue;
		internal colour_rgb() { }
		internal colour_rgb(colour_rgb c) : base(c) { Red = c.Red; Green = c.Green; Blue = c.Blue; }
	}
}
