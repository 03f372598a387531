using Xunit;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	/// <summary>The Grasshopper plug-in's components solved through the Grasshopper stand-in.</summary>
	public class GhPlugInTests
	{
		[Fact]
		public void ComponentsStopAtTheLicenceCheckAndWorkBehindIt()
		{
			GhHarness.Load(false);
			ggCreateIFCMaterial stopped = GhHarness.Solve(new ggCreateIFCMaterial(), "Concrete");
			Assert.NotEmpty(GhHarness.Errors(stopped));
			Assert.Null(GhHarness.Out(stopped, 0));
			GhHarness.Load(true);
			ggCreateIFCMaterial material = GhHarness.Solve(new ggCreateIFCMaterial(), "Concrete");
			Assert.Equal("Concrete", ((IfcMaterial)GhHarness.Out(material, 0)).Name);
		}
	}
}
