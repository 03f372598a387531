/*
 * Holds the entity's four arguments in order: status and schemaName as strings, year as an integer
 * and application as a link. The link is stored as a step id, and the copy constructor copies all
 * four fields.
 */
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public class application_protocol_definition : BaseClassCIS2
	{
		internal string status;
		internal string schemaName;
		internal int year;
		internal int application;
		internal application_protocol_definition(application_protocol_definition d)
		{
			status = d.status;
			schemaName = d.schemaName;
			year = d.year;
			application = d.application;
		}
		internal application_protocol_definition() { }
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			status = ParserSTEP.StripString(str, ref pos, len);
			schemaName = ParserSTEP.StripString(str, ref pos, len);
			year = ParserSTEP.StripInt(str, ref pos, len);
			application = ParserSTEP.StripLink(str, ref pos, len);
		}
	}
}
