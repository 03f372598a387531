/*
 * Holds a name and a description, read in that order from the argument text.
 */
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public class analysis_method : BaseClassCIS2
	{
		internal string name;
		internal string description;
		internal analysis_method() { }
		internal analysis_method(analysis_method m)
		{
			name = m.name;
			description = m.description;
		}
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			name = ParserSTEP.StripString(str, ref pos, len);
			description = ParserSTEP.StripString(str, ref pos, len);
		}
		protected override string BuildStringSTEP()
		{
			// The description is compared with one decoded string. If they are equal, a fixed
			// decoded string is written in its place. Otherwise the description is wrapped between
			// two decoded strings.
			return base.BuildStringSTEP() + StringTable.DecodeString(11321) + name + (description == StringTable.DecodeString(11272) ? StringTable.DecodeString(11280) : StringTable.DecodeString(11278) + description + StringTable.DecodeString(11282));
		}
	}
}
