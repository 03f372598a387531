/*
 * Adds nothing to shape_representation; the copy constructor only passes the source to the base
 * copy.
 */
namespace ZenviNia.CIS2
{
	public class advanced_brep_shape_representation : shape_representation
	{
		internal advanced_brep_shape_representation() { }
		internal advanced_brep_shape_representation(advanced_brep_shape_representation r) : base(r) { }
	}
}
