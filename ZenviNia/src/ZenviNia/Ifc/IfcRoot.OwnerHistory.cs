/*
 * Reads OwnerHistory through a cast, which gives null when the stored reference holds another
 * class.
 */
namespace ZenviNia.Ifc
{
	public abstract partial class IfcRoot
	{
		public IfcOwnerHistory OwnerHistory { get { return mOwnerHistory as IfcOwnerHistory; } set { mOwnerHistory = value; } }
	}
}
