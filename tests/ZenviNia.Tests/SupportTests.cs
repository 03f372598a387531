/*
 * Checks that a region file placed in the section catalogue folder comes back out of the catalogue
 * export as a file named after the region's title. It also checks that the region's section can
 * then be found by a loose specification but parsed only by its exact title. The test region file
 * and the export folder are removed afterwards.
 */
using System.IO;
using System.Xml;
using Xunit;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;

namespace ZenviNia.Tests
{
	public class SupportTests
	{
		[Fact]
		public void CatalogueExportWritesEachRegionAndFindsSpecifications()
		{
			string folder = ZenviNia.SectionCatalogue.StructCatalogueCollection.CatalogueFolder;
			string output = Path.Combine(TestModel.Folder, "catalogue-export-test");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "test-region.xml"), "<Region Title=\"EU\"><Collection Title=\"IPE\"><Section Title=\"IPE 200\" Shape=\"I\" Depth=\"0.2\" Width=\"0.1\" WebThickness=\"0.0056\" FlangeThickness=\"0.0085\" FilletRadius=\"0.012\" /></Collection></Region>");
			try
			{
				StructureModel.mCatalogue.ExportToFolder(output);
				XmlDocument doc = new XmlDocument();
				// The export is expected to name each file after the region's Title attribute,
				// here EU.
				doc.Load(Path.Combine(output, "EU.xml"));
				XmlElement section = (XmlElement)doc.SelectSingleNode("/Region/Collection[@Title='IPE']/Section");
				Assert.Equal("IPE 200", section.GetAttribute("Title"));
				Assert.Equal("0.0085", section.GetAttribute("FlangeThickness"));

				// A specification matches a title regardless of case and spaces; Parse needs the exact title.
				Assert.Equal("IPE 200", StructureModel.mCatalogue.tryFindProfile("ipe200").Title);
				Assert.Null(StructBaseProperties.Parse("ipe200"));
				// A depth of 0.2 scaled by 1000 gives 200, compared to nine decimal places.
				Assert.Equal(200, StructBaseProperties.Parse("IPE 200").scale(1000).Depth, 9);
			}
			finally
			{
				// Cleanup runs even when an assertion fails, so neither the test region file nor
				// the export folder outlasts the test.
				File.Delete(Path.Combine(folder, "test-region.xml"));
				Directory.Delete(output, true);
			}
		}
	}
}
