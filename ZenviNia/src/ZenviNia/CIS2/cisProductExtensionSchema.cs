namespace ZenviNia.CIS2
{
	#region Enumerations
	/// <summary>
	/// Original EXPRESS Name = 'fabrication_type'
	/// </summary>
	public enum fabrication_type
	{
		/// <summary>
		/// Describes how a steel part is manufactured, with UNDEFINED when the method is not given.
		/// </summary>
		ROLLED,
		WELDED,
		COLD_FORMED,
		CAST,
		FORGED,
		EXTRUDED,
		UNDEFINED
	}
	/// <summary>
	/// Original EXPRESS Name = 'frame_type'
	/// </summary>
	public enum frame_type
	{
		/// <summary>
		/// Space and plane kinds describe three-dimensional and planar frames, and GRILLAGE is a
		/// planar grid.
		/// </summary>
		SPACE_FRAME,
		SPACE_TRUSS,
		PLANE_FRAME,
		PLANE_TRUSS,
		GRILLAGE,
		UNDEFINED
	}
	#endregion
}
