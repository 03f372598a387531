/*
 * Runs the plug-in's commands end to end inside Rhino and checks what they leave behind: objects
 * in the document, files on disk, console text, the clipboard or static command fields. Each test
 * writes a small IFC model through TestModel, often patching its STEP text with string
 * replacements. It then runs a command through Script with the answers quoted after the name, and
 * reads the output back with DatabaseIfc to check counts, names, ids and geometry. The constructor
 * loads the plug-in and opens a document before every test. Script sets the licence to valid
 * before each run. Static state such as GGRhinoUtil.Instance.ActiveDatabase, the plug-in's
 * settings and the commands' public static fields outlives a single test, so tests set what they
 * rely on before running.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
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
		/// <summary>Every test begins behind the date check of GGRhinoUtil.init through the tests' own call,
		/// so the plug-in loads (once) and its commands are offered; then the host opens its document, as Rhino does.</summary>
		public RhinoPlugInTests()
		{
			ay.SetDateForTest(DateTime.Today);
			Guid id;
			PlugIn.LoadPlugIn(typeof(GGRhinoUtil).Assembly.Location, out id);
			RhinoDoc.Create(null);
		}
		/// <summary>
		/// Script calls this with true before every run. Tests that need a refused licence call it
		/// with false and then call RhinoApp.RunScript themselves, because going through Run would
		/// set the licence back to valid.
		/// </summary>
		static void Licensed(bool valid) { FileValidator.Validator.SetStatusForTest(valid ? FileValidator.VALIDATE.VALID : FileValidator.VALIDATE.NOTLICENSED); }
		/// <summary>
		/// The leading hyphen asks Rhino for the command-line form of a command and the underscore
		/// for its English name, so prompts are answered from the script instead of dialogs.
		/// </summary>
		static bool Run(params string[] words) { return Script("-_", words); }
		/// <summary>
		/// Without the hyphen Rhino runs the command in its normal form, so it may show its own
		/// dialogs instead of reading every answer from the script.
		/// </summary>
		static bool RunInteractive(params string[] words) { return Script("_", words); }
		static bool Script(string prefix, string[] words)
		{
			Licensed(true);
			// Each answer is quoted so a path with spaces stays one token. For example,
			// Run("ggImportIFC", "C:\\a b.ifc") sends -_ggImportIFC "C:\\a b.ifc". Control words
			// such as _Enter are quoted too. An empty words array throws here, since words[0] is
			// read first. The false argument turns off echoing the script, and the result is
			// whatever RunScript returns.
			return RhinoApp.RunScript(prefix + words[0] + string.Concat(words.Skip(1).Select(w => " \"" + w + "\"")), false);
		}
		/// <summary>Runs the command while a WinForms timer accepts its folder dialog with OK, as a user
		/// taking the folder the dialog offers.</summary>
		static bool RunAcceptingFolder(params string[] words)
		{
			// 100 ms per tick, so the limit of 50 ticks is reached after about 50 × 100 = 5000 ms.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			int ticks = 0;
			// A form that OK doesn't close within five seconds is closed (a cancel), so no run hangs.
			timer.Tick += (s, e) =>
			{
				// OpenForms is copied with ToArray because clicking OK or closing a form removes
				// it from the collection while it is being enumerated. A form with no AcceptButton
				// is closed on the first tick that sees it.
				foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
					if (form.AcceptButton != null && ticks < 50) form.AcceptButton.PerformClick(); else form.Close();
				ticks++;
			};
			// A WinForms timer ticks through the message loop of the thread that started it, so
			// the ticks arrive only while the command on this same thread pumps messages, as a
			// modal dialog does.
			timer.Start();
			// Disposing the timer in finally stops it, so no dialog opened by a later test is
			// clicked or closed by this one.
			try { return Run(words); }
			finally { timer.Dispose(); }
		}
		/// <summary>The test model with a second wall, 'Wall 2', contained in the storey where the first stands.</summary>
		static string TwoWalls(string name, string secondId = "2D1vLaVnf2owS7S7b0_h2n")
		{
			string path = TestModel.Write(name);
			// The first Replace adds #36 to the element list of the containment whose structure is
			// #19, next to the first wall #28. The second inserts #36 just before the end of the
			// data section, reusing the placement #24 and shape #27 of the first wall. Both rely
			// on the exact text TestModel writes, including "\n" line ends; text that doesn't
			// match is left unchanged without error.
			File.WriteAllText(path, File.ReadAllText(path).Replace("(#28),#19", "(#28,#36),#19").Replace("ENDSEC;\nEND", "#36= IFCWALL('" + secondId + "',$,'Wall 2',$,$,#24,#27,$,.NOTDEFINED.);\nENDSEC;\nEND"));
			return path;
		}
		/// <summary>The model with a slab whose body is mapped in place, a column, a beam and a proxy
		/// whose face set is two closed pieces, all in the storey.</summary>
		static string Elements(string name)
		{
			string path = TestModel.Write(name);
			// The same pattern contains #40, #50, #60 and #70 with the first wall. The slab is a 5
			// × 5 profile extruded 0.2 through a mapped item, with an operator at #1. The column
			// is 0.3 × 0.3 and extruded 3. The beam is 0.2 × 0.4 and extruded 5, from a placement
			// at z = 3 whose own z axis is (1,0,0), so it runs along x. The proxy's eight points
			// form two tetrahedra, points 1–4 and 5–8, each closed by four triangles with 1-based
			// indices.
			File.WriteAllText(path, File.ReadAllText(path).Replace("(#28),#19", "(#28,#40,#50,#60,#70),#19").Replace("ENDSEC;\nEND", "#40= IFCSLAB('2D1vLaVnf2owS7S7b0_h21',$,'Slab',$,$,#24,#41,$,.FLOOR.);\n" +
				"#41= IFCPRODUCTDEFINITIONSHAPE($,$,(#42));\n#42= IFCSHAPEREPRESENTATION(#25,'Body','MappedRepresentation',(#43));\n#43= IFCMAPPEDITEM(#44,#47);\n#44= IFCREPRESENTATIONMAP(#2,#45);\n" +
				"#45= IFCSHAPEREPRESENTATION(#25,'Body','SweptSolid',(#46));\n#46= IFCEXTRUDEDAREASOLID(#48,#2,#22,0.2);\n#47= IFCCARTESIANTRANSFORMATIONOPERATOR3D($,$,#1,$,$);\n#48= IFCRECTANGLEPROFILEDEF(.AREA.,'Slab',$,5.,5.);\n" +
				"#50= IFCCOLUMN('2D1vLaVnf2owS7S7b0_h22',$,'Column',$,$,#24,#51,$,.COLUMN.);\n#51= IFCPRODUCTDEFINITIONSHAPE($,$,(#52));\n#52= IFCSHAPEREPRESENTATION(#25,'Body','SweptSolid',(#53));\n" +
				"#53= IFCEXTRUDEDAREASOLID(#54,#2,#22,3.);\n#54= IFCRECTANGLEPROFILEDEF(.AREA.,'Column',$,0.3,0.3);\n" +
				"#60= IFCBEAM('2D1vLaVnf2owS7S7b0_h23',$,'Beam',$,$,#24,#61,$,.BEAM.);\n#61= IFCPRODUCTDEFINITIONSHAPE($,$,(#62));\n#62= IFCSHAPEREPRESENTATION(#25,'Body','SweptSolid',(#63));\n" +
				"#63= IFCEXTRUDEDAREASOLID(#64,#65,#22,5.);\n#64= IFCRECTANGLEPROFILEDEF(.AREA.,'Beam',$,0.2,0.4);\n#65= IFCAXIS2PLACEMENT3D(#66,#67,#68);\n#66= IFCCARTESIANPOINT((0.,0.,3.));\n#67= IFCDIRECTION((1.,0.,0.));\n#68= IFCDIRECTION((0.,1.,0.));\n" +
				"#70= IFCBUILDINGELEMENTPROXY('2D1vLaVnf2owS7S7b0_h24',$,'Proxy',$,$,#24,#71,$,$);\n#71= IFCPRODUCTDEFINITIONSHAPE($,$,(#72));\n#72= IFCSHAPEREPRESENTATION(#25,'Body','Tessellation',(#73));\n" +
				"#73= IFCTRIANGULATEDFACESET(#74,$,.T.,((1,3,2),(1,2,4),(2,3,4),(3,1,4),(5,7,6),(5,6,8),(6,7,8),(7,5,8)),$);\n#74= IFCCARTESIANPOINTLIST3D(((0.,0.,0.),(1.,0.,0.),(0.,1.,0.),(0.,0.,1.),(3.,0.,0.),(4.,0.,0.),(3.,1.,0.),(3.,0.,1.)));\nENDSEC;\nEND"));
			return path;
		}
		/// <summary>
		/// The second wall takes the first wall's GlobalId, so the file holds two products with one
		/// id.
		/// </summary>
		static string DuplicateIds(string name) { return TwoWalls(name, "1D1vLaVnf2owS7S7b0_h2n"); }
		/// <summary>
		/// The sort is ordinal because GlobalIds are case-sensitive, and the order then doesn't
		/// depend on the machine's culture.
		/// </summary>
		static string[] RootIds(string path) { return new DatabaseIfc(path).OfType<IfcRoot>().Select(x => x.GlobalId).OrderBy(x => x, StringComparer.Ordinal).ToArray(); }
		static int Walls(string path) { return new DatabaseIfc(path).OfType<IfcWall>().Count(); }
		static string Output(Action run)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			// The writer is synchronized because some commands keep writing from other threads.
			// Only text sent through Console.Out is captured.
			Console.SetOut(TextWriter.Synchronized(output));
			// The original writer is put back even when run throws, so later tests don't print
			// into this buffer.
			try { run(); }
			finally { Console.SetOut(console); }
			return output.ToString();
		}
		static RhinoObject SelectOnly(RhinoObject o)
		{
			// Unselecting first makes the selection exactly this one object, whatever an earlier
			// import or test left selected.
			RhinoDoc.ActiveDoc.Objects.UnselectAll();
			RhinoDoc.ActiveDoc.Objects.Select(o.Id, true);
			return o;
		}
		static RhinoObject ImportedWall(string name)
		{
			Run("ggImportIFC", TestModel.Write(name));
			// The id is the GlobalId of the wall in TestModel's file. The object is looked up by
			// that id rather than by its name.
			return IfcElement.FindRhinoObject(RhinoDoc.ActiveDoc, "1D1vLaVnf2owS7S7b0_h2n");
		}

		[Fact]
		public void LoadStopsAtTheDateCheckAndImportAtTheLicenceCheck()
		{
			// Without the tests' own call (in a domain of its own, where the plug-in is not yet loaded) the load
			// fails at the date check, and its commands are not offered even past the licence check.
			AppDomain domain = AppDomain.CreateDomain("without the date call", null, AppDomain.CurrentDomain.SetupInformation);
			// The new domain copies this domain's setup so it resolves the same assemblies.
			// Results come back through SetData and GetData, since the callback runs in the other
			// domain.
			try
			{
				// DoCallBack needs a static method with no captured state, which is why the work
				// sits in LoadAndImportWithoutTheDateCall.
				domain.DoCallBack(LoadAndImportWithoutTheDateCall);
				Assert.Equal(LoadPlugInResult.ErrorUnknown, domain.GetData("load"));
				Assert.Equal(0, domain.GetData("objects"));
			}
			finally { AppDomain.Unload(domain); }
			// The unlicensed import calls RunScript directly because Run would set the licence
			// back to valid. An unchanged object count shows the import was refused.
			Licensed(false);
			int before = RhinoDoc.ActiveDoc.Objects.Count;
			RhinoApp.RunScript("-_ggImportIFC \"" + TestModel.Write("unlicensed.ifc") + "\"", false);
			Assert.Equal(before, RhinoDoc.ActiveDoc.Objects.Count);
		}

		static void LoadAndImportWithoutTheDateCall()
		{
			Guid id;
			// Run below calls Licensed(true), so the zero object count comes from the failed load
			// and not from the licence check.
			AppDomain.CurrentDomain.SetData("load", PlugIn.LoadPlugIn(typeof(GGRhinoUtil).Assembly.Location, out id));
			Run("ggImportIFC", TestModel.Write("not-loaded.ifc"));
			AppDomain.CurrentDomain.SetData("objects", RhinoDoc.ActiveDoc.Objects.Count);
		}

		[Fact]
		public void ImportAddsTheWallToTheDocument()
		{
			int before = RhinoDoc.ActiveDoc.Objects.Count;
			Assert.True(Run("ggImportIFC", TestModel.Write("import.ifc")));
			Assert.Contains(RhinoDoc.ActiveDoc.Objects, x => x.Name == "Wall 1");
			Assert.Equal(before + 1, RhinoDoc.ActiveDoc.Objects.Count);
			before = RhinoDoc.ActiveDoc.Objects.Count;
			// ggImportIFCMultiple takes any number of paths until _Enter ends the list. Each of
			// the two files adds its one wall, hence before + 2.
			Run("ggImportIFCMultiple", TestModel.Write("multiple.ifc"), TestModel.Write("multiple-2.ifc"), "_Enter");
			Assert.Equal(before + 2, RhinoDoc.ActiveDoc.Objects.Count);
		}

		[Fact]
		public void FileImportReadsTheModelThenStopsAtTheEtoImportOptionsScreen()
		{
			// Rhino's File > Import calls the plug-in's ReadFile, which always shows the import options.
			Licensed(true);
			int before = RhinoDoc.ActiveDoc.Objects.Count;
			string path = TestModel.Write("file-import.ifc");
			// ReadFile is a non-public instance method, so it is reached by reflection on the
			// plug-in instance valtaFen.mPlugin. It is called with index 0 and default read
			// options, as Rhino's File > Import would call it.
			System.Reflection.MethodInfo readFile = typeof(valtaFen).GetMethod("ReadFile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			string output = Output(() => Assert.False((bool)readFile.Invoke(valtaFen.mPlugin, new object[] { path, 0, RhinoDoc.ActiveDoc, new Rhino.FileIO.FileReadOptions() })));
			// The captured console text names the options dialog's constructor. The active
			// database has already been read from the path, yet no object has been added.
			Assert.Contains("RhinoGenerateOptionsDialog..ctor", output);
			Assert.Equal(path, GGRhinoUtil.Instance.ActiveDatabase.FileName);
			Assert.Equal(before, RhinoDoc.ActiveDoc.Objects.Count);
		}

		[Fact]
		public void ExportWritesTheObjectsOfTheProjectLayer()
		{
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			Layer project = doc.Layers.CurrentLayer;
			// The current layer gets a user string whose key and value both come from StringTable.
			// Its name is then expected as the exported project's name below.
			project.SetUserString(StringTable.DecodeString(6278), StringTable.DecodeString(6435));
			int walls = doc.Layers.Add(new Layer { Name = "Walls", ParentLayerId = project.Id });
			// A box 5 long, 0.2 thick and 3 high on the child layer gives the export a product
			// with a body to write.
			doc.Objects.AddBrep(Brep.CreateFromBox(new Box(new BoundingBox(0, 0, 0, 5, 0.2, 3))), new ObjectAttributes { LayerIndex = walls });
			string output = TestModel.PathOf("export.ifc");
			Run("prireVikExport", output, "_Enter");
			// The export writes beside the chosen path rather than to it: the extension is dropped
			// and a suffix from StringTable is added, so "export.ifc" becomes "export" followed by
			// that suffix.
			DatabaseIfc db = new DatabaseIfc(Path.ChangeExtension(output, null) + StringTable.DecodeString(15972));
			Assert.Equal(project.Name, db.Project.Name);
			Assert.Contains(db.OfType<IfcProduct>(), x => x.Representation != null);
		}

		[Fact]
		public void MergeWritesBothModelsIntoOne()
		{
			// The second model is in millimetres: its wall comes in metres.
			string output = TestModel.PathOf("merged.ifc"), other = TestModel.Write("merge-b.ifc", "Wall 2");
			// The second wall gets its own GlobalId, so the merge doesn't meet two walls with one
			// id. The unit gains the MILLI prefix, and the profile 5 × 0.2 and depth 3 become 5000
			// × 200 and 3000.
			File.WriteAllText(other, File.ReadAllText(other).Replace("1D1vLaVnf2owS7S7b0_h2n", "2D1vLaVnf2owS7S7b0_h2n").Replace("$,.METRE.", ".MILLI.,.METRE.").Replace("5.,0.2)", "5000.,200.)").Replace("#22,3.)", "#22,3000.)"));
			Run("prireVikMerge", TestModel.Write("merge-a.ifc"), other, output);
			// Both walls come through into one storey. Each extrusion is 3 deep: 3000 mm × 0.001 =
			// 3 m for the converted wall, and 3 for the wall already in metres.
			Assert.Equal(2, Walls(output));
			Assert.Single(new DatabaseIfc(output).OfType<IfcBuildingStorey>());
			Assert.All(new DatabaseIfc(output).OfType<IfcExtrudedAreaSolid>(), x => Assert.Equal(3, x.Depth, 9));
		}

		[Fact]
		public void ChangeReleaseWritesIfc2x3()
		{
			string output = TestModel.PathOf("release.ifc");
			// The answers after the two paths are the command's options. The IFC2X3 text comes
			// from the schema named in the written file's header.
			Run("prireVikChangeRelease", TestModel.Write("release-source.ifc"), output, "6140", "Ifc2x3Coordination", "_Enter");
			Assert.Contains("IFC2X3", File.ReadAllText(output));
			Assert.Equal(1, Walls(output));
		}

		[Fact]
		public void FilterIncludeKeepsOnlyTheNamedClasses()
		{
			string included = TestModel.PathOf("included.ifc"), excluded = TestModel.PathOf("excluded.ifc");
			// The two commands read the same source file. Include keeps the one wall, while
			// exclude drops it and leaves zero walls.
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
		public void DiffPutsTheChangedWallOnTheModifiedLayerAndTheDeletedOneOnTheDeletedLayer()
		{
			// The revision renames and moves the first wall 10 m along x and deletes the second.
			string revised = TestModel.Write("revised.ifc", "Wall 1 moved");
			// The second argument to TestModel.Write renames the wall, as at the merge. Placement
			// #24 gets a new axis placement #38 at (10,0,0) instead of #2, and the revision has no
			// second wall, so 'Wall 2' counts as deleted.
			File.WriteAllText(revised, File.ReadAllText(revised).Replace("#24= IFCLOCALPLACEMENT(#18,#2);", "#24= IFCLOCALPLACEMENT(#18,#38);\n#37= IFCCARTESIANPOINT((10.,0.,0.));\n#38= IFCAXIS2PLACEMENT3D(#37,$,$);"));
			Run("prireVikDiff", TwoWalls("original.ifc"), revised);
			// Drawn finds the layer whose name is the StringTable entry and takes the one object
			// on it. Single throws if the diff put no object, or more than one, on that layer.
			RhinoObject Drawn(int layerName) { return RhinoDoc.ActiveDoc.Objects.FindByLayer(RhinoDoc.ActiveDoc.Layers.First(x => x.Name == StringTable.DecodeString(layerName))).Single(); }
			RhinoObject modified = Drawn(18536);
			Assert.Equal(System.Drawing.Color.Orange.ToArgb(), modified.Attributes.ObjectColor.ToArgb());
			Assert.Equal("Wall 1 moved", modified.Name);
			// The document is in millimetres and the profile is centred on its placement, so the
			// minimum x is 10 m − 5 m / 2 = 7.5 m, which is 7500 mm.
			Assert.Equal(7500, modified.Geometry.GetBoundingBox(true).Min.X, 6); // a profile 5 m long centred 10 m along x
			Assert.Equal("Wall 2", Drawn(18545).Name);
		}

		[Fact]
		public void ChangeLengthUnitsScalesTheModel()
		{
			string path = TwoWalls("units.ifc");
			// The quantities take ids #37 and #38 because TwoWalls already used #36. They are
			// added to the list that held only #33.
			File.WriteAllText(path, File.ReadAllText(path).Replace("(#33)", "(#33,#37,#38)").Replace("ENDSEC;\nEND", "#37= IFCQUANTITYAREA('Area',$,$,15.,$);\n#38= IFCQUANTITYVOLUME('Volume',$,$,3.,$);\nENDSEC;\nEND"));
			// The command changes the file in place; "Millimetre" is the new length unit. After
			// it, ScaleSI is 0.001 and a depth of 3 m reads as 3000.
			Run("prireVikChangeLengthUnits", path, StringTable.DecodeString(16977), "Millimetre", "_Enter");
			DatabaseIfc db = new DatabaseIfc(path);
			Assert.Equal(0.001, db.ScaleSI, 9);
			Assert.Equal(3000, db.OfType<IfcExtrudedAreaSolid>().Single().Depth, 6);
			// Areas and volumes stay in square and cubic metres.
			Assert.Equal(15, db.OfType<IfcQuantityArea>().Single().AreaValue, 9);
			Assert.Equal(3, db.OfType<IfcQuantityVolume>().Single().VolumeValue, 9);
		}

		[Fact]
		public void LoadMakesTheFileTheActiveModel()
		{
			string path = TestModel.Write("load.ifc");
			// The project name is changed, so the check below shows that this file, not one loaded
			// by an earlier test, became the active model.
			File.WriteAllText(path, File.ReadAllText(path).Replace("'Project'", "'Loaded'"));
			Run("prireVikLoad", path);
			Assert.Equal("Loaded", GGRhinoUtil.Instance.ActiveDatabase.Project.Name);
		}

		[Fact]
		public void TreeViewShowsProjectBuildingStoreyAndWall()
		{
			Licensed(true);
			// LoadIFC is called directly instead of through Run, so the licence is set here first.
			Assert.True(GGRhinoUtil.Instance.LoadIFC(TestModel.Write("tree.ifc")));
			ZenviNia.Forms.TreeNodeBaseIfc Child(ZenviNia.Forms.TreeNodeBaseIfc node, string name)
			{
				// Count is what the grid reads to expand a node; group nodes are looked through.
				if (node == null || node.Count == 0)
					return null;
				// For each child, a node whose IfcRoot has the name is returned; a TreeGroup node
				// is searched recursively; anything else gives null. The first non-null result
				// wins, so the lookup passes through groups at any depth.
				return node.Children.OfType<ZenviNia.Forms.TreeNodeBaseIfc>().Select(x => x.DataItem is IfcRoot r && r.Name == name ? x : x.DataItem is TreeGroup ? Child(x, name) : null).FirstOrDefault(x => x != null);
			}
			ZenviNia.Forms.TreeNodeBaseIfc project = GGRhinoUtil.Instance.ActiveDatabase.Context.RequestRootNode(null, false, "");
			Assert.Equal("Project", ((IfcRoot)project.DataItem).Name);
			Assert.NotNull(Child(Child(Child(project, "Building"), "Level 1"), "Wall 1"));
		}

		[Fact]
		public void BcfZipAndUnzipRoundTheFolder()
		{
			// The folder holds topic/markup.bcf. It is deleted after zipping, so only the unzip
			// can bring the file back.
			string folder = Path.Combine(TestModel.Folder, "issues");
			Directory.CreateDirectory(Path.Combine(folder, "topic"));
			File.WriteAllText(Path.Combine(folder, "topic", "markup.bcf"), "<Markup />");
			string archive = TestModel.PathOf("issues.bcfzip");
			Assert.True(RunInteractive("ggBcfZip", archive));
			Directory.Delete(folder, true);
			// The unzip is given a StringTable option, the destination folder and the archive. The
			// markup file must come back under issues/topic with its text unchanged.
			Assert.True(Run("ggBcfUnzip", StringTable.DecodeString(18837), TestModel.Folder, archive));
			Assert.Equal("<Markup />", File.ReadAllText(Path.Combine(folder, "topic", "markup.bcf")));
			Assert.True(Run("ggBcfOpen", archive));
		}

		[Fact]
		public void TasksAreGeneratedRenamedAndModified()
		{
			// The generated tasks and their database are read from the command's static fields
			// after the run.
			Run("prireVikGenerateTasks", StringTable.DecodeString(5660), "3", "_Enter");
			Assert.Equal(3, SolviFen.Ifc.CommandGenerateTasks.Tasks.Count);
			IfcTask parent = new IfcTask(SolviFen.Ifc.CommandGenerateTasks.DatabaseIfc);
			// The three tasks are nested under a new parent, which the rename command reads from
			// its static TaskParent.
			SolviFen.Ifc.CommandGenerateTasks.Tasks.ForEach(x => parent.AddNested(x));
			SolviFen.Ifc.CommandRenameNestedTasks.TaskParent = parent;
			// Padding 3 writes each number with three digits, so task 1 becomes "Stage001".
			Run("prireVikRenameNestedTasks", "Padding", "3", "Stage");
			Assert.Equal(new[] { "Stage001", "Stage002", "Stage003" }, SolviFen.Ifc.CommandGenerateTasks.Tasks.Select(x => x.Name));
			// The command edits whatever root is in its static Object field. The StringTable
			// answer selects the attribute that "Works" is written to.
			SolviFen.Ifc.CommandModifyIfcRoot.Object = parent;
			Run("prireVikModifyRoot", StringTable.DecodeString(7321), "Works", "_Enter");
			Assert.Equal("Works", parent.Name);
		}

		[Fact]
		public void TasksBySelectionTakeTheSelectedProducts()
		{
			Guid wall = ImportedWall("tasks.ifc").Id;
			SolviFen.Ifc.CommandGenerateTasksBySelection.DatabaseIfc = GGRhinoUtil.Instance.ActiveDatabase;
			// The answers are the wall's object id, _Enter to end the selection, then one more
			// option answer.
			Run("prireVikGenerateTasksBySelection", wall.ToString(), "_Enter", "15957");
			IfcTask task = Assert.Single(SolviFen.Ifc.CommandGenerateTasksBySelection.Tasks);
			// The task is linked to the wall through a relation in the wall's ReferencedBy whose
			// RelatedObjects holds the task.
			Assert.Contains(GGRhinoUtil.Instance.ActiveDatabase.OfType<IfcWall>().Single().ReferencedBy, x => x.RelatedObjects.Contains(task));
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
			// A single value gives a range whose low and high ends are the same, and the low end
			// maps to blue.
			Assert.Equal(System.Drawing.Color.Blue.ToArgb(), wall.Attributes.ObjectColor.ToArgb()); // a single value is the low end of the range
			// The colour source is set back to the layer, so the colouring by quantity below has a
			// change to show.
			wall.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
			ggContourByQuantity.Quantity = db.OfType<IfcQuantityLength>().Single();
			Run(ggContourByQuantity.EnglishName);
			Assert.Equal(ObjectColorSource.ColorFromObject, IfcElement.FindRhinoObject(RhinoDoc.ActiveDoc, "1D1vLaVnf2owS7S7b0_h2n").Attributes.ColorSource);
		}

		[Fact]
		public void ContourByATextPropertyColoursNothing()
		{
			string path = TestModel.Write("contour-text.ifc");
			// IFCREAL(5.) becomes the label 'Steel', so the one property has a text value and no
			// number to place on a range.
			File.WriteAllText(path, File.ReadAllText(path).Replace("IFCREAL(5.)", "IFCLABEL('Steel')"));
			Run("ggImportIFC", path);
			ggContourByProperty.Property = GGRhinoUtil.Instance.ActiveDatabase.OfType<IfcPropertySingleValue>().Single();
			Rhino.DocObjects.RhinoObject wall = IfcElement.FindRhinoObject(RhinoDoc.ActiveDoc, "1D1vLaVnf2owS7S7b0_h2n");
			wall.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
			Run("prireVikContourByProperty");
			Assert.Equal(ObjectColorSource.ColorFromLayer, wall.Attributes.ColorSource);
		}

		[Fact]
		public void NamedCPlaneIsAddedAtTheSurveyPoint()
		{
			// Easting is taken as x and northing as y, hence an origin of (20,10,0).
			Run("prireVikNamedCPlane", "Northing", "10", "Easting", "20", "Survey");
			ConstructionPlane plane = RhinoDoc.ActiveDoc.NamedConstructionPlanes[RhinoDoc.ActiveDoc.NamedConstructionPlanes.Find("Survey")];
			Assert.Equal(new Point3d(20, 10, 0), plane.Plane.Origin);
		}

		[Fact]
		public void ExportSelectedAndExcludingSelectedSplitTheModel()
		{
			Run("ggImportIFC", TwoWalls("selection.ifc"));
			// Only the first wall is selected, so ExportSelected writes it and
			// ExportExcludeSelected writes the second.
			SelectOnly(IfcElement.FindRhinoObject(RhinoDoc.ActiveDoc, "1D1vLaVnf2owS7S7b0_h2n"));
			string selected = TestModel.PathOf("selected.ifc"), rest = TestModel.PathOf("rest.ifc");
			Run("prireVikExportSelected", selected);
			Run("prireVikExportExcludeSelected", rest);
			Assert.Equal(1, Walls(selected));
			// The other wall comes with its project, units and storey, contained there (the
			// containment is checked in the text: it doesn't read back, see the README).
			DatabaseIfc db = new DatabaseIfc(rest);
			Assert.Equal("Wall 2", db.OfType<IfcWall>().Single().Name);
			Assert.Equal("Project", db.Project.Name);
			Assert.NotNull(db.Project.UnitsInContext[IfcUnitEnum.LENGTHUNIT]);
			// The pattern matches a containment line whose list ends with the remaining wall's
			// step id and whose structure is the storey's step id.
			Assert.Matches(@"IFCRELCONTAINEDINSPATIALSTRUCTURE\(.*" + db.OfType<IfcWall>().Single().StepId + @"\),#" + db.OfType<IfcBuildingStorey>().Single().StepId + @"\);", File.ReadAllText(rest));
		}

		[Fact]
		public void ConvertIdPrintsTheGlobalIdOfTheObject()
		{
			RhinoDoc.ActiveDoc.Objects.UnselectAll();
			Guid id = RhinoDoc.ActiveDoc.Objects.AddPoint(new Point3d(1, 2, 3));
			// EncodeGuid gives the 22-character GlobalId form of the object's Rhino id. That form
			// must appear in the printed text.
			Assert.Contains(ParserIfc.EncodeGuid(id), Output(() => Run("prireVikConvertId", id.ToString())));
		}

		[Fact]
		public void ExtractIdsPutsTheGlobalIdsOnTheClipboard()
		{
			RhinoDoc.ActiveDoc.Objects.UnselectAll();
			Guid a = RhinoDoc.ActiveDoc.Objects.AddPoint(new Point3d(0, 0, 0)), b = RhinoDoc.ActiveDoc.Objects.AddPoint(new Point3d(1, 0, 0));
			string text = null;
			Exception error = null;
			// The clipboard of WinForms needs a single-threaded apartment.
			Thread sta = new Thread(() =>
			{
				try { Run("prireVikExtractIDs", a.ToString(), b.ToString(), "_Enter"); text = System.Windows.Forms.Clipboard.GetText(); }
				catch (Exception x) { error = x; }
			});
			// The clipboard is read inside the same thread, since the STA thread is the one that
			// can use it. Errors are stored rather than thrown, so the test thread can assert on
			// them.
			sta.SetApartmentState(ApartmentState.STA);
			sta.Start();
			// Join returns false if the thread is still running after 30 s, which fails the test
			// instead of hanging it.
			Assert.True(sta.Join(30000));
			Assert.Null(error);
			Assert.Equal(ParserIfc.EncodeGuid(a) + ";" + ParserIfc.EncodeGuid(b), text);
		}

		[Fact]
		public void FileSizeSummaryPrintsTheSizesFromItsTask()
		{
			string path = TestModel.Write("size.ifc"), output = "";
			StringWriter writer = new StringWriter();
			TextWriter console = Console.Out;
			TextWriter synced = TextWriter.Synchronized(writer);
			Console.SetOut(synced);
			try
			{
				// Run returns before the summary is done, so the text is polled for up to 20 s
				// until the storey name "Level 1" appears.
				Run("prireVikFileSizeSummary", path);
				// The task writes on while the text is read: read it under the writer's own lock.
				Assert.True(SpinWait.SpinUntil(() => { lock (synced) return (output = writer.ToString()).Contains("Level 1"); }, 20000));
			}
			finally { Console.SetOut(console); }
			// The size is bytes / 1024 with one decimal in the invariant culture; for example,
			// 2048 bytes prints as "2.0 kB".
			Assert.Contains(path + " " + (new FileInfo(path).Length / 1024.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " kB", output);
		}

		[Fact]
		public void OptimizeWritesTheModelWhereChosen()
		{
			string output = TestModel.PathOf("optimized.ifc");
			// The answers are the source path, _Enter to accept the options, then the output path.
			Run("prireVikOptimize", Elements("optimize.ifc"), "_Enter", output);
			Assert.Equal(1, Walls(output));
			// The slab's mapped body is inlined: its extrusion alone, once.
			Assert.IsType<IfcExtrudedAreaSolid>(new DatabaseIfc(output).OfType<IfcSlab>().Single().Representation.Representations.Single().Items.Single());
		}

		[Fact]
		public void OptimizeFolderStoresItsOptionsThenStopsAtTheEtoFolderScreen()
		{
			// The command stores its options before opening the folder dialog, so they are in the
			// settings even though the dialog throws.
			Exception x = Assert.ThrowsAny<Exception>(() => Run("prireVikOptimizeFolder", StringTable.DecodeString(26119), "0.01", "_Enter"));
			Assert.Contains("SelectFolderDialog", x.ToString());
			PersistentSettings settings = valtaFen.mPlugin.Settings.AddChild("prireVikOptimizeFolder");
			// The stored tolerance is the answer 0.01 times GGRhino.mScaleFromCAD, not the answer
			// itself.
			Assert.Equal(0.01 * SolviFen.GGRhino.mScaleFromCAD, settings.GetDouble(StringTable.DecodeString(26325), 0), 9);
		}

		[Fact]
		public void ImproveDropsTheStraightRunPointOfTheProfile()
		{
			string path = TestModel.Write("improve.ifc"), output = TestModel.PathOf("improved.ifc");
			// Point #42 at (2.5,0) lies on the straight run from (0,0) to (5,0). The polyline
			// repeats #41 to close, so it has six points, and dropping #42 leaves five.
			File.WriteAllText(path, File.ReadAllText(path).Replace("IFCRECTANGLEPROFILEDEF(.AREA.,'Wall',$,5.,0.2);", "IFCARBITRARYCLOSEDPROFILEDEF(.AREA.,'Wall',#40);\r\n#40= IFCPOLYLINE((#41,#42,#43,#44,#45,#41));\r\n" +
				"#41= IFCCARTESIANPOINT((0.,0.));\r\n#42= IFCCARTESIANPOINT((2.5,0.));\r\n#43= IFCCARTESIANPOINT((5.,0.));\r\n#44= IFCCARTESIANPOINT((5.,0.2));\r\n#45= IFCCARTESIANPOINT((0.,0.2));"));
			// 0.001 is the tolerance answer, given between the source and output paths.
			Run("prireVikImprove", path, "0.001", output);
			IfcPolyline outline = new DatabaseIfc(output).OfType<IfcPolyline>().Single();
			Assert.Equal(5, outline.Points.Count);
			Assert.DoesNotContain(outline.Points, x => x.Location.X == 2.5);
		}

		[Fact]
		public void DecimateAndRemoveCoincidentFacesWriteTheFolderModels()
		{
			string folder = Path.Combine(TestModel.Folder, "decimate");
			// The folder is emptied so that outputs from an earlier run can't pass the checks
			// below.
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			File.Copy(Elements("decimate.ifc"), Path.Combine(folder, "model.ifc"));
			// The folder chosen on an earlier run, as the commands keep it in their settings.
			foreach (string command in new[] { "prireVikDecimate", "prireVikRemoveCoincidentTriangulatedFaces" })
				valtaFen.mPlugin.Settings.AddChild(command).SetString("FileSourcePath", folder);
			// The settings seeded above give both commands the folder, so the answers here are
			// only options and _Enter.
			Run("prireVikDecimate", "SplitDisjointMesh", "Disabled", "_Enter");
			Run("prireVikRemoveCoincidentTriangulatedFaces", "_Enter");
			// Each command writes model.ifc into a subfolder of its own; the second command's
			// subfolder name comes from StringTable.
			Assert.Equal(1, Walls(Path.Combine(folder, "Decimated", "model.ifc")));
			// With SplitDisjointMesh off, the proxy's face set of two pieces stays one.
			Assert.Single(new DatabaseIfc(Path.Combine(folder, "Decimated", "model.ifc")).OfType<IfcTriangulatedFaceSet>());
			Assert.Equal(1, Walls(Path.Combine(folder, StringTable.DecodeString(99367), "model.ifc")));
		}

		[Fact]
		public void ChangeFormatRewritesTheModelInItsFile()
		{
			string path = TestModel.Write("format.ifc");
			Run("prireVikChangeFormat", path);
			// The rewritten header names the DatabaseIfc assembly, quoted and followed by a space,
			// which shows this library wrote the file.
			Assert.Contains("'" + typeof(DatabaseIfc).Assembly.GetName().Name + " ", File.ReadAllText(path));
			Assert.Equal(1, Walls(path));
		}

		[Fact]
		public void FilterBoundingBoxKeepsWhatLiesInTheBox()
		{
			// The box is drawn in the millimetre document the host opened, the model is in metres (a wall 5 m long).
			string inside = TestModel.PathOf("boxed.ifc"), outside = TestModel.PathOf("unboxed.ifc");
			// Corners of ±10000 mm are ±10 m, a box that holds both 5 m walls.
			Run("prireVikFilterBoundingBox", TwoWalls("box.ifc"), "-10000,-10000,-10000", "10000,10000,10000", inside);
			// Neither 5 m wall fits in a box of ±10 mm.
			Run("prireVikFilterBoundingBox", TwoWalls("box.ifc"), "-10,-10,-10", "10,10,10", outside);
			Assert.Equal(2, Walls(inside));
			// When nothing lies in the box, no output file is written at all.
			Assert.False(File.Exists(outside));
		}

		[Fact]
		public void Print3dAndLandXmlImportStopAtTheEtoImportOptionsScreen()
		{
			int before = RhinoDoc.ActiveDoc.Objects.Count;
			// The 3D print command takes _Enter and then the model path, and stops at the options
			// dialog.
			Exception x = Assert.ThrowsAny<Exception>(() => Run("prireVik3dPrint", "_Enter", TestModel.Write("print.ifc")));
			Assert.Contains("RhinoGenerateOptionsDialog", x.ToString());
			// Both commands throw from the same options dialog, and neither adds an object before
			// it.
			x = Assert.ThrowsAny<Exception>(() => Run("ggImportLandXML", LandXml()));
			Assert.Contains("RhinoGenerateOptionsDialog", x.ToString());
			Assert.Equal(before, RhinoDoc.ActiveDoc.Objects.Count);
		}

		[Fact]
		public void MergeCoplanarWritesTheModelWhereChosen()
		{
			string output = TestModel.PathOf("coplanar.ifc");
			Run("prireVikMergeCoPlanarFaces", TestModel.Write("coplanar-source.ifc"), output);
			Assert.Equal(1, Walls(output));
		}

		[Fact]
		public void DetectStructureAnalysisAddsMembersForTheColumnAndBeamOnly()
		{
			string source = Elements("analysis-source.ifc"), output = TestModel.PathOf("analysis.ifc");
			// The column's body is mapped from a representation map, moved 2 along X.
			File.WriteAllText(source, File.ReadAllText(source).Replace("(#25,'Body','SweptSolid',(#53))", "(#25,'Body','MappedRepresentation',(#55));\n#55= IFCMAPPEDITEM(#56,#58);\n" +
				"#56= IFCREPRESENTATIONMAP(#2,#57);\n#57= IFCSHAPEREPRESENTATION(#25,'Body','SweptSolid',(#53));\n#58= IFCCARTESIANTRANSFORMATIONOPERATOR3D($,$,#59,$,$);\n#59= IFCCARTESIANPOINT((2.,0.,0.))"));
			// The column's mapped body is placed through the operator at (2,0,0), while the slab,
			// wall and proxy give no analysis members.
			Run("prireVikDetectStructureAnalysis", source, output);
			DatabaseIfc db = new DatabaseIfc(output);
			Assert.Single(db.OfType<IfcStructuralAnalysisModel>());
			Assert.Equal(new[] { "Beam", "Column" }, db.OfType<IfcStructuralCurveMember>().Select(x => x.Name).OrderBy(x => x));
			IfcEdge column = db.OfType<IfcStructuralCurveMember>().Single(x => x.Name == "Column").Representation.Representations.Single().Items.OfType<IfcEdge>().Single();
			// The column member is an edge from the offset (2,0,0) to the top of its 3 m extrusion
			// at (2,0,3).
			Assert.Equal(new[] { new Point3d(2, 0, 0), new Point3d(2, 0, 3) }, new[] { column.EdgeStart.Location, column.EdgeEnd.Location });
		}

		static string LandXml()
		{
			string path = Path.Combine(TestModel.Folder, "alignment.xml");
			// One straight alignment 10 long, in metres. The expected project name below is this
			// file's name without its extension.
			File.WriteAllText(path, "<?xml version=\"1.0\"?><LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\" version=\"1.2\"><Units><Metric linearUnit=\"meter\" areaUnit=\"squareMeter\" volumeUnit=\"cubicMeter\" angularUnit=\"radians\" /></Units>" +
				"<Alignments><Alignment name=\"A\" length=\"10\" staStart=\"0\"><CoordGeom><Line length=\"10\"><Start>0 0</Start><End>0 10</End></Line></CoordGeom></Alignment></Alignments></LandXML>");
			return path;
		}

		[Fact]
		public void ConvertFromLandXmlWritesAnIfc4x3ProjectWhereChosen()
		{
			// The LandXML element names are hidden strings, so nothing in the file is recognised:
			// the project comes out without alignments.
			string output = TestModel.PathOf("landxml.ifc");
			Run("prireVikConvertFromLandXML", LandXml(), output);
			DatabaseIfc db = new DatabaseIfc(output);
			Assert.Equal(ReleaseVersion.IFC4X3_ADD2, db.Release);
			// The project is named "alignment", after the input file, since nothing inside the
			// file is read into it.
			Assert.Equal("alignment", db.Project.Name);
		}

		[Fact]
		public void PanelsOpenTheRegisteredEtoPanels()
		{
			// Each command opens a registered panel, and the panel's constructor throws, so the
			// stack names the panel class.
			Exception x = Assert.ThrowsAny<Exception>(() => Run("prireVikTreeView"));
			Assert.Contains("IFCTreeView..ctor", x.ToString());
			x = Assert.ThrowsAny<Exception>(() => Run("prireVikPanelLayer"));
			Assert.Contains("LayerIFCAttributes..ctor", x.ToString());
		}

		[Fact]
		public void LicenceRequestUpdateAndSupportLeaveTheLicenceRefused()
		{
			Licensed(false);
			// Commands are run directly with the licence refused, since Run would set it back to
			// valid.
			Assert.Contains("did not grant", Output(() => RhinoApp.RunScript("-_prireVikZZLicenseUpdate", false)));
			Exception x = Assert.ThrowsAny<Exception>(() => RhinoApp.RunScript("-_prireVikZZLicenseRequest", false));
			Assert.Contains("requestLicense..ctor", x.ToString());
			// The support mail link is a hidden string here, so no program takes it.
			Assert.Throws<System.ComponentModel.Win32Exception>(() => RhinoApp.RunScript("-_prireVikZZSupportRequest", false));
			// None of the three commands changes the refused status.
			Assert.Equal(FileValidator.VALIDATE.NOTLICENSED, FileValidator.Validator.Validate());
		}

		[Fact]
		public void VersionPrintsTheAssemblyVersion()
		{
			// The printed text includes " Version " followed by the plug-in assembly's version.
			Assert.Contains(" Version " + typeof(GGRhinoUtil).Assembly.GetName().Version, Output(() => Run("prireVikVersion")));
		}

		[Fact]
		public void GlobalIdRulesOfReviseAndEnforce()
		{
			// Revise: the new id hashes the old one with the file name, the same on each run.
			string revised = ParserIfc.HashGlobalID("1D1vLaVnf2owS7S7b0_h2n" + "model");
			// The hash is deterministic, changes when the suffix changes, and decodes and
			// re-encodes to itself, so it is a well-formed GlobalId.
			Assert.Equal(revised, ParserIfc.HashGlobalID("1D1vLaVnf2owS7S7b0_h2n" + "model"));
			Assert.NotEqual(revised, ParserIfc.HashGlobalID("1D1vLaVnf2owS7S7b0_h2n" + "other"));
			Assert.Equal(revised, ParserIfc.EncodeGuid(ParserIfc.DecodeGlobalID(revised)));
			// Enforce: of two products with one id, the second is given a new one.
			DatabaseIfc db = new DatabaseIfc(DuplicateIds("duplicate-ids.ifc"));
			// One set is shared by every product. The first wall adds its id, and the second finds
			// that id already taken and is given a new one.
			System.Collections.Generic.HashSet<string> ids = new System.Collections.Generic.HashSet<string>();
			foreach (IfcProduct product in db.Context.Extract<IfcProduct>())
				product.MakeGlobalIdUnique(ids, db.Context);
			// The new id hashes the old id with the database context's GlobalId; the first wall
			// keeps its own id.
			Assert.Equal(new[] { "1D1vLaVnf2owS7S7b0_h2n", ParserIfc.HashGlobalID("1D1vLaVnf2owS7S7b0_h2n" + db.Context.GlobalId) }, db.OfType<IfcWall>().Select(x => x.GlobalId));
		}

		[Fact]
		public void ReviseEnforceAndRandomGlobalIdsWriteIntoTheOfferedFolder()
		{
			// The folder dialog offers the input's folder, so each output replaces its input.
			string[] ids = RootIds(TestModel.Write("revise.ifc"));
			// Two runs on freshly written copies give the same ids, since the new id depends only
			// on the old id and the file name "revise".
			for (int run = 0; run < 2; run++)
			{
				string revised = TestModel.Write("revise.ifc");
				Assert.True(RunAcceptingFolder("prireVikReviseGlobalIds", revised));
				Assert.Equal(ids.Select(x => ParserIfc.HashGlobalID(x + "revise")).OrderBy(x => x, StringComparer.Ordinal), RootIds(revised));
			}
			string duplicates = DuplicateIds("enforce.ifc");
			Assert.True(RunAcceptingFolder("prireVikEnforceUniqueGlobalIds", duplicates));
			// After enforcing, the two walls that shared one id have two distinct ids.
			Assert.Equal(2, new DatabaseIfc(duplicates).OfType<IfcWall>().Select(x => x.GlobalId).Distinct().Count());
			string random = TestModel.Write("random.ifc"), random2 = TestModel.Write("random-2.ifc");
			Assert.True(RunAcceptingFolder("prireVikRandomGlobalIds", random, random2));
			// Ids made at random match none of the ids TestModel writes.
			Assert.Empty(RootIds(random).Concat(RootIds(random2)).Intersect(ids));
		}

		[Fact]
		public void CatalogueExportWritesTheRegionsIntoTheOfferedFolder()
		{
			// The offered folder is a hidden string, so it is taken as a folder name in the current folder.
			string region = Path.Combine(ZenviNia.SectionCatalogue.StructCatalogueCollection.CatalogueFolder, "command-region.xml"), current = Environment.CurrentDirectory;
			// The region file is written into the catalogue folder so that a new collection reads
			// it.
			Directory.CreateDirectory(Path.GetDirectoryName(region));
			File.WriteAllText(region, "<Region Title=\"US\"><Collection Title=\"W\"><Section Title=\"W 8x10\" Shape=\"I\" Depth=\"0.2\" Width=\"0.1\" WebThickness=\"0.004\" FlangeThickness=\"0.005\" FilletRadius=\"0.01\" /></Collection></Region>");
			try
			{
				// A new collection is made after the file exists, so the export sees the "US"
				// region.
				ZenviNia.Structure.StructureModel.mCatalogue = new ZenviNia.SectionCatalogue.StructCatalogueCollection();
				// The offered folder is relative, so the current folder decides where the export
				// lands.
				Environment.CurrentDirectory = TestModel.Folder;
				Assert.True(RunAcceptingFolder("ggExportCat"));
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				// Each region is written as an XML file named after its Title.
				doc.Load(Path.Combine(TestModel.Folder, StringTable.DecodeString(20665), "US.xml"));
				Assert.Equal("W 8x10", doc.SelectSingleNode("/Region/Collection/Section/@Title").Value);
			}
			finally
			{
				// The current folder, the region file and the catalogue are all restored, so later
				// tests don't see the "US" region.
				Environment.CurrentDirectory = current;
				File.Delete(region);
				ZenviNia.Structure.StructureModel.mCatalogue = new ZenviNia.SectionCatalogue.StructCatalogueCollection();
			}
		}
	}
}
