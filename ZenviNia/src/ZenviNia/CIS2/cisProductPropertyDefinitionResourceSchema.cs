namespace ZenviNia.CIS2
{
	#region Enumerations
	/// <summary>
	/// Original EXPRESS Name = 'complexity_level'
	/// </summary>
	public enum complexity_level
	{
		/// <summary>
		/// UNDEF means the complexity level is not specified.
		/// </summary>
		LOW,
		MEDIUM,
		HIGH,
		UNDEF
	}
	/// <summary>
	/// Original EXPRESS Name = 'preferred_surface_curve_representation'
	/// </summary>
	public enum preferred_surface_curve_representation
	{
		/// <summary>
		/// Chooses which curve representation is preferred on a surface.
		/// </summary>
		CURVE_3D,
		PCURVE_S1,
		PCURVE_S2
	}
	#endregion
}
