namespace ZenviNia.Structure
{
	/// <summary>
	/// An object held by a StructureArray at the slot of its ID.
	/// </summary>
	public interface IStructObj
	{
		int ID { get; set; }
		string Name { get; set; }
		/// <summary>
		/// Deletes the document object that stands for this structure object.
		/// </summary>
		void deleteObj(Rhino.RhinoDoc doc);
	}
	public interface IStructureArray
	{
	}
}
