namespace ZenviNia.CIS2
{
	#region Enumerations
	/// <summary>
	/// Original EXPRESS Name = 'ahead_or_behind'
	/// </summary>
	public enum ahead_or_behind
	{
		/// <summary>
		/// Tells whether a value lies before, at or after its reference point.
		/// </summary>
		AHEAD,
		EXACT,
		BEHIND
	}
	/// <summary>
	/// Original EXPRESS Name = 'logical_enum'
	/// </summary>
	public enum logical
	{
		/// <summary>
		/// A three-valued logical, where UNKNOWN sits beside TRUE and FALSE.
		/// </summary>
		TRUE,
		FALSE,
		UNKNOWN
	}
	#endregion
}
