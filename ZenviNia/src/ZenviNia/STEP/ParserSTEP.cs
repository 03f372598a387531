using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ZenviNia.STEP
{
	/// <summary>
	/// Reads and writes the values of a STEP physical file (ISO 10303-21). The Strip methods read
	/// one attribute from str at pos, up to the next comma at the same nesting level (or len), and
	/// leave pos after that comma.
	/// </summary>
	public static class ParserSTEP
	{
		/// <summary>
		/// The text of the next attribute, trimmed; "$" or "*" when unset or derived. The
		/// attribute ends at a comma or at the parenthesis that closes the enclosing record.
		/// </summary>
		public static string StripField(string s, ref int pos, int len)
		{
			int start = pos, depth = 0;
			bool quoted = false;
			for (; pos < len; pos++)
			{
				char c = s[pos];
				if (c == '\'')
					quoted = !quoted;
				else if (quoted)
					continue;
				else if (c == '(')
					depth++;
				else if (c == ')')
				{
					if (depth == 0)
						break;
					depth--;
				}
				else if (c == ',' && depth == 0)
					break;
			}
			string field = s.Substring(start, Math.Min(pos, s.Length) - start).Trim();
			pos++;
			return field;
		}
		/// <summary>
		/// The instance number of a reference #n; 0 when the attribute is unset ($) or derived (*).
		/// </summary>
		public static int StripLink(string s, ref int pos, int len)
		{
			return ParseLink(StripField(s, ref pos, len));
		}
		internal static int ParseLink(string field)
		{
			if (field.Length > 1 && field[0] == '#')
				return int.Parse(field.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture);
			return 0;
		}
		/// <summary>
		/// NaN when the attribute is unset; a typed value such as IFCREAL(1.5) gives its value.
		/// </summary>
		public static double StripDouble(string s, ref int pos, int len)
		{
			string field = unwrapTyped(StripField(s, ref pos, len));
			if (field == "$" || field == "*" || field.Length == 0)
				return double.NaN;
			return ParseDouble(field);
		}
		public static int StripInt(string s, ref int pos, int len)
		{
			string field = unwrapTyped(StripField(s, ref pos, len));
			if (field == "$" || field == "*" || field.Length == 0)
				return 0;
			return int.Parse(field, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// True only for .T.; .F., .U. and unset give false.
		/// </summary>
		public static bool StripBool(string s, ref int pos, int len)
		{
			return string.Compare(unwrapTyped(StripField(s, ref pos, len)), ".T.", true) == 0;
		}
		/// <summary>
		/// The text between the quotes, still encoded (see Decode); "" when unset.
		/// </summary>
		public static string StripString(string s, ref int pos, int len)
		{
			string field = unwrapTyped(StripField(s, ref pos, len));
			if (field.Length > 1 && field[0] == '\'' && field[field.Length - 1] == '\'')
				return field.Substring(1, field.Length - 2);
			return "";
		}
		public static List<int> StripListLink(string s, ref int pos, int len)
		{
			return SplitListLinks(StripField(s, ref pos, len));
		}
		public static List<List<int>> StripListListLink(string s, ref int pos, int len)
		{
			return SplitList(StripField(s, ref pos, len)).ConvertAll(x => SplitListLinks(x));
		}
		public static List<int> StripListInt(string s, ref int pos, int len)
		{
			return SplitList(StripField(s, ref pos, len)).ConvertAll(x => int.Parse(unwrapTyped(x), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}
		public static List<double> StripListDouble(string s, ref int pos, int len)
		{
			return SplitList(StripField(s, ref pos, len)).ConvertAll(x => ParseDouble(unwrapTyped(x)));
		}
		public static List<List<double>> StripListListDouble(string s, ref int pos, int len)
		{
			return SplitList(StripField(s, ref pos, len)).ConvertAll(x => SplitList(x).ConvertAll(y => ParseDouble(unwrapTyped(y))));
		}
		/// <summary>
		/// The instance numbers of a list of references such as (#1,#2), with or without its
		/// parentheses; unset members are left out.
		/// </summary>
		public static List<int> SplitListLinks(string str)
		{
			return SplitList(str).Select(x => ParseLink(x)).Where(x => x > 0).ToList();
		}
		/// <summary>
		/// The members of an aggregate such as (a,b,(c,d)), with or without its parentheses; an
		/// unset aggregate ($) gives none.
		/// </summary>
		internal static List<string> SplitList(string str)
		{
			List<string> result = new List<string>();
			str = str.Trim();
			if (str.Length > 1 && str[0] == '(' && str[str.Length - 1] == ')')
				str = str.Substring(1, str.Length - 2);
			if (str.Trim().Length == 0 || str == "$" || str == "*")
				return result;
			int pos = 0, len = str.Length;
			while (pos < len)
				result.Add(StripField(str, ref pos, len));
			return result;
		}
		private static string unwrapTyped(string field)
		{
			// A typed value, NAME(value), stands for its value.
			if (field.Length > 0 && char.IsLetter(field[0]) && field[field.Length - 1] == ')')
			{
				int i = field.IndexOf('(');
				if (i > 0)
					return field.Substring(i + 1, field.Length - i - 2).Trim();
			}
			return field;
		}
		/// <summary>
		/// Splits an instance, #number=NAME(arguments); with or without its semicolon, into its
		/// number, entity name and the text between its outer parentheses. A complex instance,
		/// #number=(A(...)B(...)), gives an empty name and its records as arguments.
		/// </summary>
		public static void splitLine(string line, out int number, out string name, out string arguments)
		{
			number = 0;
			name = arguments = "";
			line = line.Trim().TrimEnd(';').TrimEnd();
			int equals = line.IndexOf('=');
			int open = equals < 0 ? -1 : line.IndexOf('(', equals + 1);
			int close = line.LastIndexOf(')');
			if (!line.StartsWith("#") || open < 0 || close < open || !int.TryParse(line.Substring(1, equals - 1).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				return;
			name = line.Substring(equals + 1, open - equals - 1).Trim();
			arguments = line.Substring(open + 1, close - open - 1);
		}
		/// <summary>
		/// Finds the next record NAME( of a complex instance in str: position is where its name
		/// starts (-1 when there is none), label the name, remainder the text after its opening
		/// parenthesis (its arguments, then the records after it).
		/// </summary>
		public static void NextComplexRecord(string str, out int position, out string label, out string remainder)
		{
			position = -1;
			label = remainder = "";
			bool quoted = false;
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				if (c == '\'')
					quoted = !quoted;
				else if (!quoted && c == '(')
				{
					int start = i;
					while (start > 0 && (char.IsLetterOrDigit(str[start - 1]) || str[start - 1] == '_'))
						start--;
					if (start < i && char.IsLetter(str[start]))
					{
						position = start;
						label = str.Substring(start, i - start);
						remainder = str.Substring(i + 1);
						return;
					}
				}
			}
		}
		/// <summary>
		/// The instance with offset added to its number and to every reference in it, so that
		/// it can join a model whose numbers go up to offset.
		/// </summary>
		public static string OffsetIndices(string line, int offset)
		{
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				sb.Append(c);
				if (c == '\'')
					quoted = !quoted;
				else if (!quoted && c == '#')
				{
					int end = i + 1;
					while (end < line.Length && char.IsDigit(line[end]))
						end++;
					if (end > i + 1)
					{
						sb.Append(int.Parse(line.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture) + offset);
						i = end - 1;
					}
				}
			}
			return sb.ToString();
		}
		public static double ParseDouble(string str)
		{
			return double.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// A REAL as ISO 10303-21 writes it: always with a decimal point, exponent after it
		/// (1., 0.25, 1.E-05).
		/// </summary>
		public static string DoubleToString(double d)
		{
			string str = d.ToString("R", CultureInfo.InvariantCulture);
			int e = str.IndexOf('E');
			string mantissa = e < 0 ? str : str.Substring(0, e), exponent = e < 0 ? "" : str.Substring(e);
			if (!mantissa.Contains("."))
				mantissa += ".";
			return mantissa + exponent;
		}
		/// <summary>
		/// $ for NaN, the unset value.
		/// </summary>
		public static string DoubleOptionalToString(double d)
		{
			return double.IsNaN(d) ? "$" : DoubleToString(d);
		}
		public static string BoolToString(bool b)
		{
			return b ? ".T." : ".F.";
		}
		/// <summary>
		/// Escapes text for a STEP string (without its quotes): quote and backslash doubled,
		/// control characters as \X\hh, other characters beyond ASCII as \X2\hhhh...\X0\ (or
		/// \X4\ for characters beyond the basic plane).
		/// </summary>
		public static string Encode(string str)
		{
			if (string.IsNullOrEmpty(str))
				return "";
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < str.Length)
			{
				char c = str[i];
				if (c == '\'')
					sb.Append("''");
				else if (c == '\\')
					sb.Append("\\\\");
				else if (c < 0x20)
					sb.Append("\\X\\" + ((int)c).ToString("X2"));
				else if (c < 0x7F)
					sb.Append(c);
				else if (char.IsSurrogatePair(str, i))
				{
					sb.Append("\\X4\\");
					for (; i < str.Length - 1 && char.IsSurrogatePair(str, i); i += 2)
						sb.Append(char.ConvertToUtf32(str, i).ToString("X8"));
					sb.Append("\\X0\\");
					continue;
				}
				else
				{
					sb.Append("\\X2\\");
					for (; i < str.Length && str[i] >= 0x7F && !char.IsSurrogatePair(str, i); i++)
						sb.Append(((int)str[i]).ToString("X4"));
					sb.Append("\\X0\\");
					continue;
				}
				i++;
			}
			return sb.ToString();
		}
		/// <summary>
		/// Reverses Encode; also reads \S\c (c shifted by 128) and skips code page switches \P?\.
		/// </summary>
		public static string Decode(string str)
		{
			if (string.IsNullOrEmpty(str))
				return "";
			StringBuilder sb = new StringBuilder();
			int i = 0, len = str.Length;
			while (i < len)
			{
				char c = str[i];
				if (c == '\'' && i + 1 < len && str[i + 1] == '\'')
				{
					sb.Append('\'');
					i += 2;
				}
				else if (c != '\\' || i + 1 >= len)
				{
					sb.Append(c);
					i++;
				}
				else if (str[i + 1] == '\\')
				{
					sb.Append('\\');
					i += 2;
				}
				else if (string.CompareOrdinal(str, i, "\\X2\\", 0, 4) == 0 || string.CompareOrdinal(str, i, "\\X4\\", 0, 4) == 0)
				{
					int digits = str[i + 2] == '2' ? 4 : 8;
					int end = str.IndexOf("\\X0\\", i + 4);
					if (end < 0)
						end = len;
					for (int j = i + 4; j + digits <= end; j += digits)
					{
						int code = int.Parse(str.Substring(j, digits), NumberStyles.HexNumber);
						sb.Append(digits == 4 ? ((char)code).ToString() : char.ConvertFromUtf32(code));
					}
					i = end + 4;
				}
				else if (string.CompareOrdinal(str, i, "\\X\\", 0, 3) == 0 && i + 5 <= len)
				{
					sb.Append((char)int.Parse(str.Substring(i + 3, 2), NumberStyles.HexNumber));
					i += 5;
				}
				else if (string.CompareOrdinal(str, i, "\\S\\", 0, 3) == 0 && i + 4 <= len)
				{
					sb.Append((char)(str[i + 3] + 128));
					i += 4;
				}
				else if (str[i + 1] == 'P' && i + 3 < len && str[i + 3] == '\\')
					i += 4;
				else
				{
					sb.Append(c);
					i++;
				}
			}
			return sb.ToString();
		}
	}
	/// <summary>
	/// The instance number of a line of a STEP file.
	/// </summary>
	public static class StepLineIndex
	{
		/// <summary>
		/// The number of #number=NAME(...); 0 where the line is no instance.
		/// </summary>
		public static int Parse(string line)
		{
			int number;
			string name, arguments;
			ParserSTEP.splitLine(line, out number, out name, out arguments);
			return number;
		}
	}
}
