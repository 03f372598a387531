namespace ZenviNia.Ifc
{
	public abstract partial class IfcRoot
	{
		/// <summary>
		/// How a merge of one model into another goes about.
		/// </summary>
		public class MergeSettings { }
		/// <summary>
		/// The step of a merge an entity is merged in.
		/// </summary>
		public class MergeAction { }
	}
	public abstract partial class BaseClassIfc
	{
		/// <summary>
		/// Takes into this entity what obj (the same entity of another model) holds.
		/// </summary>
		internal virtual void MergeFrom(BaseClassIfc obj, IfcRoot.MergeSettings options, IfcRoot.MergeAction op) { }
	}
}
