/*
 * Holds one application string, read as the entity's only argument; the copy constructor copies it
 * across.
 */
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public class application_context : BaseClassCIS2
	{
		internal string application;
		internal application_context(application_context c)
		{
			application = c.application;
		}
		internal application_context() { }
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			application = ParserSTEP.StripString(str, ref pos, len);
		}
	}
}
