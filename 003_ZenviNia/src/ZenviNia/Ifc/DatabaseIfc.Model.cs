namespace ZenviNia.Ifc
{
	public partial class DatabaseIfc
	{
		internal IfcContext mContext = null;
		internal bool mIsUpdating = false, mHasParameterOperations = false;
		/// <summary>
		/// The project (or project library) of the model.
		/// </summary>
		public IfcContext Context { get { return mContext; } }
		public IfcProject Project { get { return mContext as IfcProject; } set { mContext = value; } }
		/// <summary>
		/// True while entities are changed in bulk, when the back-links of relationships are not kept
		/// up by their handlers.
		/// </summary>
		internal bool IsUpdating() { return mIsUpdating; }
		internal bool HasParameterOperations() { return mHasParameterOperations; }
	}
}
