namespace ZenviNia.Catalogue
{
	/// <summary>
	/// An item of a catalogue collection (a section).
	/// </summary>
	public interface ICatalogueCollectionItem
	{
	}
	/// <summary>
	/// A typed catalogue region made from an external region collection.
	/// </summary>
	public class CatalogueRegionCollection<T> where T : class, ICatalogueCollectionItem, new()
	{
	}
	/// <summary>
	/// Selects which external regions are converted.
	/// </summary>
	public class ExternalRegionCatalogueFilter
	{
	}
}
