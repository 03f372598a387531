namespace ZenviNia.Structure
{
	/// <summary>
	/// The structure model; the section catalogue is shared by every model.
	/// </summary>
	public class StructureModel
	{
		public static ZenviNia.SectionCatalogue.StructCatalogueCollection mCatalogue = new ZenviNia.SectionCatalogue.StructCatalogueCollection();
	}
	internal static class StructureDefaults
	{
		internal static StructureModel DefaultModel = new StructureModel();
	}
	public class StructureAnalysisModel : StructureModel
	{
	}
}
