/*
 * Base for colour records, which parses only the colour's name string from the arguments.
 */
using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//COLOUR_SPECIFICATION
	public class colour_specification : BaseClassCIS2
	{
		internal override void ParseArguments(string value, ref int pos, int len)
		{
			Name = STEP.ParserSTEP.StripString(value, ref pos, len);
		}
		internal string Name = "";
		internal colour_specification() { }
		internal colour_specification(colour_specification c) { Name = ""; Name = c.Name; }
	}
}
