/*
 * Declares catalogue contracts for named collections and for external region data converted into
 * filtered, typed region collections.
 */
using System.Xml.Serialization;

namespace ZenviNia.Catalogue
{
	public interface ICatalogueCollection
	{
		string getName();
	}
	public interface IExternalRegionCollection
	{
		CatalogueRegionCollection<T> convert<T>(ExternalRegionCatalogueFilter filter) where T : class, ICatalogueCollectionItem, new() ;
	}
}
