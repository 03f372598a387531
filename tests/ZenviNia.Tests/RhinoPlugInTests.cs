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
		static bool Run(params string[] words) { return Script("-_", words); }
		static bool RunInteractive(params string[] words) { return Script("_", words); }
		static bool Script(string prefix, string[] words)
		{
			Licensed(true);
			return RhinoApp.RunScript(prefix + words[0] + string.Concat(words.Skip(1).Select(w => " \"" + w + "\"")), false);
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
			Assert.Contains(db.OfType<IfcProduct>(), x => x.Representation != null);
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

		[Fact]
		public void FindIdSelectsTheImportedProduct()
		{
			Run("ggImportIFC", TestModel.Write("find.ifc"));
			Assert.True(Run("prireVikFindId", "1D1vLaVnf2owS7S7b0_h2n"));
			Assert.Contains(RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false), x => x.Name == "Wall 1");
		}

		[Fact]
		public void DiffPutsTheChangedWallOnTheModifiedLayer()
		{
			Run("prireVikDiff", TestModel.Write("original.ifc"), TestModel.Write("revised.ifc", "Wall 2"));
			Layer modified = RhinoDoc.ActiveDoc.Layers.First(x => x.Name == StringTable.DecodeString(18536));
			Assert.Single(RhinoDoc.ActiveDoc.Objects.FindByLayer(modified));
		}

		[Fact]
		public void ChangeLengthUnitsScalesTheModel()
		{
			string path = TestModel.Write("units.ifc");
			Run("prireVikChangeLengthUnits", path, StringTable.DecodeString(16977), "Millimetre", "_Enter");
			DatabaseIfc db = new DatabaseIfc(path);
			Assert.Equal(0.001, db.ScaleSI, 9);
			Assert.Equal(3000, db.OfType<IfcExtrudedAreaSolid>().Single().Depth, 6);
		}

		[Fact]
		public void LoadMakesTheFileTheActiveModel()
		{
			Run("prireVikLoad", TestModel.Write("load.ifc"));
			Assert.Equal("Project", GGRhinoUtil.Instance.ActiveDatabase.Project.Name);
		}

		[Fact]
		public void BcfZipAndUnzipRoundTheFolder()
		{
			string folder = Path.Combine(TestModel.Folder, "issues");
			Directory.CreateDirectory(Path.Combine(folder, "topic"));
			File.WriteAllText(Path.Combine(folder, "topic", "markup.bcf"), "<Markup />");
			string archive = TestModel.PathOf("issues.bcfzip");
			Assert.True(RunInteractive("ggBcfZip", archive));
			Directory.Delete(folder, true);
			Assert.True(Run("ggBcfUnzip", StringTable.DecodeString(18837) + "=" + TestModel.Folder, archive));
			Assert.Equal("<Markup />", File.ReadAllText(Path.Combine(folder, "topic", "markup.bcf")));
			Assert.True(Run("ggBcfOpen", archive));
		}

		[Fact]
		public void TasksAreGeneratedRenamedAndModified()
		{
			Run("prireVikGenerateTasks", StringTable.DecodeString(5660), "3", "_Enter");
			Assert.Equal(3, SolviFen.Ifc.CommandGenerateTasks.Tasks.Count);
			IfcTask parent = new IfcTask(SolviFen.Ifc.CommandGenerateTasks.DatabaseIfc);
			SolviFen.Ifc.CommandGenerateTasks.Tasks.ForEach(x => parent.AddNested(x));
			SolviFen.Ifc.CommandRenameNestedTasks.TaskParent = parent;
			Run("prireVikRenameNestedTasks", "Stage");
			Assert.Equal(new[] { "Stage01", "Stage02", "Stage03" }, SolviFen.Ifc.CommandGenerateTasks.Tasks.Select(x => x.Name));
			SolviFen.Ifc.CommandModifyIfcRoot.Object = parent;
			Run("prireVikModifyRoot", StringTable.DecodeString(7321), "Works", "_Enter");
			Assert.Equal("Works", parent.Name);
		}

		[Fact]
		public void TasksBySelectionTakeTheSelectedProducts()
		{
			Run("ggImportIFC", TestModel.Write("tasks.ifc"));
			SolviFen.Ifc.CommandGenerateTasksBySelection.DatabaseIfc = GGRhinoUtil.Instance.ActiveDatabase;
			Guid wall = RhinoDoc.ActiveDoc.Objects.First(x => x.Name == "Wall 1").Id;
			Run("prireVikGenerateTasksBySelection", wall.ToString(), "_Enter", "15957");
			Assert.NotEmpty(SolviFen.Ifc.CommandGenerateTasksBySelection.Tasks);
		}

		[Fact]
		public void ContourByPropertyAndQuantityColourTheProduct()
		{
			Run("ggImportIFC", TestModel.Write("contour.ifc"));
			DatabaseIfc db = GGRhinoUtil.Instance.ActiveDatabase;
			ggContourByProperty.Property = db.OfType<IfcPropertySingleValue>().Single();
			Run("prireVikContourByProperty");
			Rhino.DocObjects.RhinoObject wall = IfcElement.FindRhinoObject(RhinoDoc.ActiveDoc, "1D1vLaVnf2owS7S7b0_h2n");
			Assert.Equal(ObjectColorSource.ColorFromObject, wall.Attributes.ColorSource);
			wall.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
			ggContourByQuantity.Quantity = db.OfType<IfcQuantityLength>().Single();
			Run(ggContourByQuantity.EnglishName);
			Assert.Equal(ObjectColorSource.ColorFromObject, IfcElement.FindRhinoObject(RhinoDoc.ActiveDoc, "1D1vLaVnf2owS7S7b0_h2n").Attributes.ColorSource);
		}

		[Fact]
		public void NamedCPlaneIsAddedAtTheSurveyPoint()
		{
			Run("prireVikNamedCPlane", "Northing", "10", "Easting", "20", "Survey");
			ConstructionPlane plane = RhinoDoc.ActiveDoc.NamedConstructionPlanes[RhinoDoc.ActiveDoc.NamedConstructionPlanes.Find("Survey")];
			Assert.Equal(new Point3d(20, 10, 0), plane.Plane.Origin);
		}
	}
}
