using System;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.PlugIns;
using Xunit;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	/// <summary>The Rhino plug-in as Rhino loads it; its commands run by name through the Rhino stand-in's
	/// command line, with the answers to their prompts and file dialogs after the name.</summary>
	public class RhinoPlugInTests
	{
		static RhinoPlugInTests()
		{
			Guid id;
			PlugIn.LoadPlugIn(typeof(GGRhinoUtil).Assembly.Location, out id);
		}
		static void Licensed(bool valid) { FileValidator.Validator.SetStatusForTest(valid ? FileValidator.VALIDATE.VALID : FileValidator.VALIDATE.NOTLICENSED); }
		static bool Run(params string[] words)
		{
			Licensed(true);
			return RhinoApp.RunScript("-_" + words[0] + string.Concat(words.Skip(1).Select(w => " \"" + w + "\"")), false);
		}
		static int Walls(string path) { return new DatabaseIfc(path).OfType<IfcWall>().Count(); }

		[Fact]
		public void LoadStopsAtTheDateCheckAndImportAtTheLicenceCheck()
		{
			Guid id;
			Assert.Equal(LoadPlugInResult.ErrorUnknown, PlugIn.LoadPlugIn(typeof(GGRhinoUtil).Assembly.Location, out id));
			Licensed(false);
			int before = RhinoDoc.ActiveDoc.Objects.Count;
			RhinoApp.RunScript("-_ggImportIFC \"" + TestModel.Write("unlicensed.ifc") + "\"", false);
			Assert.Equal(before, RhinoDoc.ActiveDoc.Objects.Count);
		}

		[Fact]
		public void ImportAddsTheWallToTheDocument()
		{
			int before = RhinoDoc.ActiveDoc.Objects.Count;
			Assert.True(Run("ggImportIFC", TestModel.Write("import.ifc")));
			Assert.Contains(RhinoDoc.ActiveDoc.Objects, x => x.Name == "Wall 1");
			Assert.Equal(before + 1, RhinoDoc.ActiveDoc.Objects.Count);
			before = RhinoDoc.ActiveDoc.Objects.Count;
			Run("ggImportIFCMultiple", TestModel.Write("multiple.ifc"));
			Assert.Equal(before + 1, RhinoDoc.ActiveDoc.Objects.Count);
		}

		[Fact]
		public void ExportWritesTheObjectsOfTheProjectLayer()
		{
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			Layer project = doc.Layers.CurrentLayer;
			project.SetUserString(StringTable.DecodeString(6278), StringTable.DecodeString(6435));
			int walls = doc.Layers.Add(new Layer { Name = "Walls", ParentLayerId = project.Id });
			doc.Objects.AddBrep(Brep.CreateFromBox(new Box(new BoundingBox(0, 0, 0, 5, 0.2, 3))), new ObjectAttributes { LayerIndex = walls });
			string output = TestModel.PathOf("export.ifc");
			Run("prireVikExport", output, "_Enter");
			DatabaseIfc db = new DatabaseIfc(Path.ChangeExtension(output, null) + StringTable.DecodeString(15972));
			Assert.Equal(project.Name, db.Project.Name);
			Assert.NotEmpty(db.OfType<IfcProduct>().Where(x => x.Representation != null));
		}

		[Fact]
		public void MergeWritesBothModelsIntoOne()
		{
			string output = TestModel.PathOf("merged.ifc");
			Run("prireVikMerge", TestModel.Write("merge-a.ifc"), TestModel.Write("merge-b.ifc"), output);
			Assert.Equal(1, Walls(output));
		}

		[Fact]
		public void ChangeReleaseWritesIfc2x3()
		{
			string output = TestModel.PathOf("release.ifc");
			Run("prireVikChangeRelease", TestModel.Write("release-source.ifc"), output, "6140", "Ifc2x3Coordination", "_Enter");
			Assert.Contains("IFC2X3", File.ReadAllText(output));
			Assert.Equal(1, Walls(output));
		}

		[Fact]
		public void FilterIncludeKeepsOnlyTheNamedClasses()
		{
			string included = TestModel.PathOf("included.ifc"), excluded = TestModel.PathOf("excluded.ifc");
			Run("prireVikFilterInclude", TestModel.Write("filter.ifc"), "IfcWall", included);
			Run("prireVikFilterExclude", TestModel.Write("filter.ifc"), "IfcWall", excluded);
			Assert.Equal(1, Walls(included));
			Assert.Equal(0, Walls(excluded));
		}
	}
}
