/// <summary>
/// The program's hidden strings are looked up by number. Their table is not part of this source and is
/// not decoded here: each string stands for its own number, as decimal text, so that keys stay distinct.
/// </summary>
public static class StringTable
{
	public static string DecodeString(int id) { return id.ToString(System.Globalization.CultureInfo.InvariantCulture); }
	public static string Get(int id) { return DecodeString(id); }
}
