namespace ZenviNia.CIS2
{
	#region Enumerations
	/// <summary>
	/// Original EXPRESS Name = 'shop_or_site'
	/// </summary>
	public enum shop_or_site
	{
		/// <summary>
		/// Tells where a process is carried out, with UNDEFINED when unknown.
		/// </summary>
		SHOP_PROCESS,
		SITE_PROCESS,
		UNDEFINED
	}
	/// <summary>
	/// Original EXPRESS Name = 'source'
	/// </summary>
	public enum source
	{
		/// <summary>
		/// NOT_KNOWN means it is unknown whether the part is made or bought.
		/// </summary>
		MADE,
		BOUGHT,
		NOT_KNOWN
	}
	#endregion
}
