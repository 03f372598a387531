/*
 * Checks reading and writing of IDS and BCF XML: one test parses a small IDS document into the IDS
 * classes and then parses its applicability element on its own, one counts the components a BCF
 * colouring element holds, and a theory checks how facet cardinality is written for two IDS
 * versions. Each test builds its own XML, so the tests share no state.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;
using ZenviNia.IDS;

namespace ZenviNia.Tests
{
	public class BcfIdsTests
	{
		/// <summary>
		/// One specification that applies to IFCWALL with predefined type SHEAR; its applicability
		/// sets minOccurs 1 and maxOccurs unbounded, and its requirements element is empty.
		/// </summary>
		const string idsXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
			"<ids:ids xmlns:ids=\"http://standards.buildingsmart.org/IDS\">" +
			"<ids:info><ids:title>Walls</ids:title><ids:author>checker@example.org</ids:author><ids:date>2024-05-01</ids:date></ids:info>" +
			"<ids:specifications><ids:specification name=\"Walls\" ifcVersion=\"IFC4\">" +
			"<ids:applicability minOccurs=\"1\" maxOccurs=\"unbounded\"><ids:entity><ids:name><ids:simpleValue>IFCWALL</ids:simpleValue></ids:name>" +
			"<ids:predefinedType><ids:simpleValue>SHEAR</ids:simpleValue></ids:predefinedType></ids:entity></ids:applicability>" +
			"<ids:requirements/></ids:specification></ids:specifications></ids:ids>";

		[Fact]
		public void IdsFileWithOneSpecificationReadsIntoTheIdsClasses()
		{
			// A random file name keeps runs from clashing. The file is deleted right after
			// loading, so the parse below works only from the in-memory document.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".ids");
			File.WriteAllText(path, idsXml);
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			File.Delete(path);

			ZenviNia.IDS.IDS ids = ZenviNia.IDS.IDS.Parse(doc);
			Assert.Equal("Walls", ids.Information.Title);
			Assert.Equal("checker@example.org", ids.Information.Author);
			Assert.Equal(new DateTime(2024, 5, 1), ids.Information.Date);
			Assert.Single(ids.Specifications);

			// The applicability element is found by local name within the IDS namespace and parsed
			// directly, apart from the whole-document parse above.
			XmlNode applicabilityNode = doc.GetElementsByTagName("applicability", BaseclassIDS.IdsNamespace)[0];
			Applicability applicability = Applicability.Parse(applicabilityNode);
			Assert.Equal("IFCWALL", ((ValueString)applicability.Entity.Name).Value);
			Assert.Equal("SHEAR", ((ValueString)applicability.Entity.PredefinedType).Value);
			Assert.Equal(1, applicability.Minimum);
			// The text "unbounded" for maxOccurs is read as int.MaxValue.
			Assert.Equal(int.MaxValue, applicability.Maximum);
		}

		[Fact]
		public void ColoringReadsTheComponentsItColours()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Color><Component/><Component/></Color>");
			Assert.Equal(2, ZenviNia.BCF.BcfComponentsColoring.Parse(doc.DocumentElement).ColoredComponents.Count);
		}

		[Theory]
		[InlineData("Required", "1", "unbounded")]
		[InlineData("Optional", "0", "unbounded")]
		[InlineData("Prohibited", "0", "0")]
		public void FacetCardinalityBeforeIds1IsWrittenAsOccurrenceBounds(string cardinality, string minOccurs, string maxOccurs)
		{
			TitledCardinalityNode facet = new TitledCardinalityNode() { SectionCardinality = (ConditionalCardinality)Enum.Parse(typeof(ConditionalCardinality), cardinality) };
			// At version 0.9 the cardinality is written as occurrence bounds; for example,
			// Prohibited gives minOccurs 0 and maxOccurs 0.
			XmlElement element = facet.ToXmlElement(new XmlDocument(), 0.9);
			Assert.Equal(minOccurs, element.GetAttribute("minOccurs"));
			Assert.Equal(maxOccurs, element.GetAttribute("maxOccurs"));

			// At version 1.0 the same facet is written without a minOccurs attribute.
			element = facet.ToXmlElement(new XmlDocument(), 1.0);
			Assert.False(element.HasAttribute("minOccurs"));
		}
	}
}
