namespace ZenviNia.CIS2
{
	/// <summary>
	/// Original EXPRESS Name = 'unit': the SELECT of named_unit and derived_unit
	/// </summary>
	public interface unit
	{
	}
}
