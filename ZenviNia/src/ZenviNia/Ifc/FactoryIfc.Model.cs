namespace ZenviNia.Ifc
{
	public partial class FactoryIfc
	{
		/// <summary>
		/// A new copy of the entity in this database, made by its copy constructor without looking
		/// for a duplicate made before.
		/// </summary>
		internal BaseClassIfc BuildDuplicate(BaseClassIfc entity, DuplicateOptions options) { return construct(entity, options); }
	}
}
