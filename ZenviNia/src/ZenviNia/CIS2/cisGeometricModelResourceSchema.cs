namespace ZenviNia.CIS2
{
	#region Enumerations
	/// <summary>
	/// Original EXPRESS Name = 'b_spline_curve_form'
	/// </summary>
	public enum b_spline_curve_form
	{
		/// <summary>
		/// Lowercase names match the EXPRESS enumeration literals, and unspecified means no
		/// particular form.
		/// </summary>
		polyline_form,
		circular_arc,
		elliptic_arc,
		parabolic_arc,
		hyperbolic_arc,
		unspecified
	}
	/// <summary>
	/// Original EXPRESS Name = 'b_spline_surface_form'
	/// </summary>
	public enum b_spline_surface_form
	{
		/// <summary>
		/// Each member names the analytic surface that the B-spline represents exactly, and
		/// unspecified means none.
		/// </summary>
		plane_surf,
		cylindrical_surf,
		conical_surf,
		spherical_surf,
		toroidal_surf,
		surf_of_revolution,
		ruled_surf,
		generalised_cone,
		quadric_surf,
		surf_of_linear_extrusion,
		unspecified
	}
	/// <summary>
	/// Original EXPRESS Name = 'knot_type'
	/// </summary>
	public enum knot_type
	{
		/// <summary>
		/// Describes how the knots are spaced, and unspecified means an arbitrary knot vector.
		/// </summary>
		uniform_knots,
		quasi_uniform_knots,
		piecewise_bezier_knots,
		unspecified
	}
	#endregion
}
