namespace ZenviNia.CIS2
{
	#region Enumerations
	/// <summary>
	/// Original EXPRESS Name = 'static_analysis_type'
	/// </summary>
	public enum static_analysis_type
	{
		/// <summary>
		/// Analysis type written by name, with UNDEFINED when no type is set.
		/// </summary>
		ELASTIC_1ST_ORDER,
		ELASTIC_2ND_ORDER,
		RIGID_PLASTIC,
		ELASTO_PLASTIC,
		ELASTIC_PERFECTLY_PLASTIC,
		UNDEFINED
	}
	/// <summary>
	/// Original EXPRESS Name = 'top_or_bottom'
	/// </summary>
	public enum top_or_bottom
	{
		/// <summary>
		/// Selects the top or bottom edge of a section.
		/// </summary>
		TOP_EDGE,
		BOTTOM_EDGE
	}
	/// <summary>
	/// Original EXPRESS Name = 'transition_code'
	/// </summary>
	public enum transition_code
	{
		/// <summary>
		/// Members are ordered by increasing continuity at a segment joint.
		/// </summary>
		DISCONTINUOUS,
		CONTINUOUS,
		CONT_SAME_GRADIENT,
		CONT_SAME_GRADIENT_SAME_CURVATURE
	}
	#endregion
}
