/*
 * Drives the plug-in's Grasshopper components by handing positional inputs to GhHarness.Solve,
 * reading results with GhHarness.Out by output index, and checking the IFC, BCF or IDS objects the
 * components built. Each test starts with GhHarness.Load(true). Some tests work on the database
 * held by belvaFenPriority.Instance, which persists between tests. Others build a fresh
 * DatabaseIfc of a named release. Several write a model or file under TestModel and read it back.
 * A rejected input is recognised by a null output 0 together with messages from GhHarness.Errors.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Rhino.Geometry;
using Xunit;
using ZenviNia.BCF;
using ZenviNia.GH;
using ZenviNia.GH.BCF;
using ZenviNia.GH.IDS;
using ZenviNia.GH.IFC;
using ZenviNia.GH.Revit;
using ZenviNia.IDS;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	/// <summary>The Grasshopper plug-in's structural, alignment, scheduling, BCF, Revit and IDS components solved through the Grasshopper stand-in.</summary>
	public class GhDomainTests
	{
		[Fact]
		public void StructuralLoadCaseOfAnAnalysisModelActsOnARestraintPoint()
		{
			GhHarness.Load(true);
			// The database comes from belvaFenPriority.Instance rather than a new one, so anything
			// earlier tests added to it may still be present.
			DatabaseIfc db = belvaFenPriority.Instance.Database;
			IfcBuilding building = new IfcBuilding(db, "B");
			(db.Project ?? new IfcProject(db, "P")).AddAggregated(building);
			// Inputs are positional in the component's input order, and a null leaves that
			// optional input unset; the building goes last.
			IfcStructuralAnalysisModel model = (IfcStructuralAnalysisModel)GhHarness.Out(GhHarness.Solve(new ggCreateIFCStructuralAnalysisModel(), "Frame", null, null, new GH_IFCBuilding(building)), 0);
			IfcStructuralLoadCase loadCase = (IfcStructuralLoadCase)GhHarness.Out(GhHarness.Solve(new ggCreateIFCStructuralLoadCase(), new GH_IFCStructuralAnalysisModel(model), "Dead", null, 0, 0), 0);
			IfcStructuralPointConnection support = (IfcStructuralPointConnection)GhHarness.Out(GhHarness.Solve(new ggCreateRestraint(), new Point3d(1, 2, 0), true, true, true), 0);
			IfcStructuralPointAction action = (IfcStructuralPointAction)GhHarness.Out(GhHarness.Solve(new ggCreateIFCStructuralLoadPoint(), new GH_IFCStructuralLoadCase(loadCase), "P1", null, new GH_IFCStructuralPointConnection(support), new Vector3d(0, 0, -10)), 0);
			Assert.Equal(new object[] { "Frame", IfcActionTypeEnum.PERMANENT_G, IfcActionSourceTypeEnum.DEAD_LOAD_G }, new object[] { model.Name, loadCase.ActionType, loadCase.ActionSource });
			Assert.Contains(loadCase, model.LoadedBy);
			Assert.True(support.AppliedCondition is IfcBoundaryNodeCondition);
			Assert.Same(support, action.mAssignedToStructuralItem.RelatingElement);
			// The load vector's Z of -10 comes out as a force of -10000, a factor of 1000 applied
			// by the component, compared to 6 decimals.
			Assert.Equal(-10000, ((IfcStructuralLoadSingleForce)action.AppliedLoad).Force.Z, 6);
		}
		[Fact]
		public void EndReleaseIsMadeWithItsOptionalNameLeftUnset()
		{
			GhHarness.Load(true);
			// The component is solved with no inputs at all and must still output a boundary node
			// condition.
			Assert.True(GhHarness.Out(GhHarness.Solve(new ggCreateEndRelease()), 0) is IfcBoundaryNodeCondition);
		}
		[Fact]
		public void BoltTypeOfANewClassificationIsClassifiedByIt()
		{
			GhHarness.Load(true);
			IfcClassification classification = (IfcClassification)GhHarness.Out(GhHarness.Solve(new ggCreateIfcClassification(), "Bolts"), 0);
			// The classification is the third input; the bolt type must appear among the objects
			// of the classification's ClassificationForObjects relationships.
			IfcMechanicalFastenerType bolt = (IfcMechanicalFastenerType)GhHarness.Out(GhHarness.Solve(new ggCreateIFCBoltProperty(), null, null, new GH_IFCClassification(classification)), 0);
			Assert.Contains<IfcDefinitionSelect>(bolt, classification.ClassificationForObjects.SelectMany(r => r.RelatedObjects));
		}
		[Fact]
		public void WorkPlanIsDeclaredOnItsProjectAndASequenceLinksTwoTasks()
		{
			GhHarness.Load(true);
			// A fresh IFC4 database keeps this test clear of the shared one.
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			IfcProject project = new IfcProject(db, "P");
			IfcWorkPlan plan = (IfcWorkPlan)GhHarness.Out(GhHarness.Solve(new ggCreateIFCWorkPlan(), new GH_IFCProject(project), null, "Plan"), 0);
			Assert.Equal("Plan", plan.Name);
			Assert.Contains(plan, project.Declares.SelectMany(x => x.RelatedDefinitions));
			IfcTask dig = new IfcTask(db) { Name = "Dig" }, pour = new IfcTask(db) { Name = "Pour" };
			// The trailing 0 selects the first sequence type, checked below as START_START.
			IfcRelSequence sequence = (IfcRelSequence)GhHarness.Out(GhHarness.Solve(new ggCreateIFCRelSequence(), new GH_IFCTask(dig), new GH_IFCTask(pour), null, 0), 0);
			Assert.Equal(new object[] { dig, pour, IfcSequenceEnum.START_START }, new object[] { sequence.RelatingProcess, sequence.RelatedProcess, sequence.SequenceType });
			// The sequence is registered on both tasks: as a predecessor link on the first and a
			// successor link on the second.
			Assert.Contains(sequence, dig.IsPredecessorTo);
			Assert.Contains(sequence, pour.IsSuccessorFrom);
		}
		[Fact]
		public void AlignmentOnASiteNestsItsHorizontalLayoutOfSegmentsAndTakesItsCurve()
		{
			GhHarness.Load(true);
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			IfcSite site = new IfcSite(new IfcProject(db, "P"), "S");
			// The direction vector (0,2,0) is not unit length, yet StartDirection comes out as
			// π/2, so only its angle from the X axis counts; of the three numbers, 100.0 becomes
			// SegmentLength.
			IfcAlignmentHorizontalSegment segment = (IfcAlignmentHorizontalSegment)GhHarness.Out(GhHarness.Solve(new ggCreateIFCIfcAlignmentHorizontalSegment(), new GH_IFCSite(site), new Point3d(10, 5, 0), new Vector3d(0, 2, 0), 0.0, 100.0, 0.0, (int)IfcAlignmentHorizontalSegmentTypeEnum.LINE), 0);
			IfcAlignmentHorizontal horizontal = new IfcAlignmentHorizontal(db);
			// Constructing the IfcAlignmentSegment nests the horizontal segment into the layout;
			// the instance itself is not kept.
			new IfcAlignmentSegment(horizontal, segment);
			// The alignment's inputs are site, name, four unset inputs and the horizontal layout.
			IfcAlignment alignment = (IfcAlignment)GhHarness.Out(GhHarness.Solve(new ggCreateIFCIfcAlignment(), new GH_IFCSite(site), "Axis", null, null, null, null, new GH_IFCAlignmentHorizontal(horizontal)), 0);
			// Align() returns 100, the length of the single 100-long segment.
			Assert.Equal(new object[] { "Axis", Math.PI / 2, 100.0, 100.0 }, new object[] { alignment.Name, segment.StartDirection, segment.SegmentLength, alignment.Align() });
			Assert.Same(alignment, horizontal.Nests.RelatingObject);
			// The alignment's first representation item is a composite curve holding one segment
			// for the one line.
			IfcCompositeCurve curve = (IfcCompositeCurve)alignment.Representation.Representations[0].Items[0];
			Assert.Single(curve.Segments);
		}
		[Fact]
		public void AlignmentOfALineAnArcAndAClothoidAndAVerticalFromAPolylineNestsTheirSegmentsAndReadsBack()
		{
			GhHarness.Load(true);
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			IfcProject project = new IfcProject(db, "P");
			// A circular arc starts at (100,0), heading 0 with radius 200 at both ends, and is 50
			// long.
			IfcAlignmentHorizontalSegment arc = new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 100, 0), 0, 200, 200, 50, IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC);
			// The arc's end plane at length 50 supplies the clothoid's start point, so the third
			// segment starts where the arc ends.
			Plane arcEnd = arc.PlaneAtLength(50, db.Tolerance);
			object[] segments = { new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 0, 0), 0, 0, 0, 100, IfcAlignmentHorizontalSegmentTypeEnum.LINE), arc,
				new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, arcEnd.OriginX, arcEnd.OriginY), 0.25, 200, 0, 40, IfcAlignmentHorizontalSegmentTypeEnum.CLOTHOID) };
			// All three segments are fed as one list to the last input.
			IfcAlignmentHorizontal horizontal = (IfcAlignmentHorizontal)GhHarness.Out(GhHarness.Solve(new ggCreateIFCIfcAlignmentHorizontal(), "H", null, null, null, segments.Select(x => new GH_IFCAlignmentHorizontalSegment((IfcAlignmentHorizontalSegment)x)).ToArray<object>()), 0);
			// X is distance along and Y is height, giving gradients of (11.2-10)/120 = 0.01 and
			// (10.5-11.2)/70 = -0.01.
			PolylineCurve profile = new PolylineCurve(new[] { new Point3d(0, 10, 0), new Point3d(120, 11.2, 0), new Point3d(190, 10.5, 0) });
			ggCreateIFCIfcAlignmentVerticalCurveSegments steep = GhHarness.Solve(new ggCreateIFCIfcAlignmentVerticalCurveSegments(), new GH_IFCAlignmentHorizontal(horizontal), "V", null, null, null, profile, 0.001, 0.005);
			Assert.Equal(new object[] { null, true }, new object[] { GhHarness.Out(steep, 0), GhHarness.Errors(steep).Single().Contains("Run 1 from distance 0 to 120 is steeper") });
			// The same profile with a limit of 0.05 lets both runs through.
			IfcAlignmentVertical vertical = (IfcAlignmentVertical)GhHarness.Out(GhHarness.Solve(new ggCreateIFCIfcAlignmentVerticalCurveSegments(), new GH_IFCAlignmentHorizontal(horizontal), "V", null, null, null, profile, 0.001, 0.05), 0);
			IfcAlignment alignment = (IfcAlignment)GhHarness.Out(GhHarness.Solve(new ggCreateIFCIfcAlignment(), new GH_IFCProject(project), "Axis", null, null, null, null, new GH_IFCAlignmentHorizontal(horizontal), new GH_IFCAlignmentVertical(vertical)), 0);
			// Both layouts are nested by the alignment, and its length is 190 = 100 + 50 + 40,
			// which is also where the profile ends.
			Assert.Equal(new object[] { alignment, alignment, 190.0 }, new object[] { horizontal.Nests.RelatingObject, vertical.Nests.RelatingObject, alignment.Align() });
			IfcGradientCurve gradient = (IfcGradientCurve)alignment.Representation.Representations[0].Items[0];
			// The gradient curve's base curve lists four segments for the three given, the last
			// DISCONTINUOUS, and the vertical part changes from CONTINUOUS to DISCONTINUOUS.
			Assert.Equal("CONTSAMEGRADIENT CONTSAMEGRADIENT CONTSAMEGRADIENT DISCONTINUOUS / CONTINUOUS DISCONTINUOUS", string.Join(" ", ((IfcCompositeCurve)gradient.BaseCurve).Segments.Select(x => x.Transition)) + " / " + string.Join(" ", gradient.Segments.Select(x => x.Transition))); // the profile's kink
			string path = TestModel.PathOf("alignment-gh.ifc");
			Assert.True(db.WriteFile(path));
			DatabaseIfc read = new DatabaseIfc(path);
			// A clean read of the written file must leave mErrors empty.
			Assert.Empty(read.mErrors);
			IfcAlignment back = read.OfType<IfcAlignment>().Single();
			// Read back, the horizontal layout has a fourth segment, a LINE, after the three that
			// were given.
			Assert.Equal("LINE CIRCULARARC CLOTHOID LINE", string.Join(" ", back.Extract<IfcAlignmentHorizontal>().Single().HorizontalSegments.Select(x => x.PredefinedType)));
			// Values are rounded to 9 decimals so floating-point noise does not change the joined
			// strings; the second run starts at 120, spans 70, starts at height 11.2 and falls at
			// 0.01.
			Assert.Equal(new[] { "0 120 10 0.01", "120 70 11.2 -0.01" }, back.Extract<IfcAlignmentVertical>().Single().VerticalSegments.Select(x => string.Join(" ", new[] { x.StartDistAlong, x.HorizontalLength, x.StartHeight, x.StartGradient }.Select(v => Math.Round(v, 9)))));
		}
		[Fact]
		public void PointByDistanceExpressionLiesOnTheLayoutOfAnAlignmentWithCantAndOfOneReadFromAFile()
		{
			GhHarness.Load(true);
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			IfcAlignmentHorizontal horizontal = new IfcAlignmentHorizontal(db);
			// A 40-long line along X is followed by a 60-long arc from (40,0), so the horizontal
			// is 100 long and distance 50 lies 10 into the arc.
			new IfcAlignmentSegment(horizontal, new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 0, 0), 0, 0, 0, 40, IfcAlignmentHorizontalSegmentTypeEnum.LINE));
			new IfcAlignmentSegment(horizontal, new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 40, 0), 0, 100, 100, 60, IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC));
			IfcAlignmentVertical vertical = new IfcAlignmentVertical(db);
			new IfcAlignmentSegment(vertical, new IfcAlignmentVerticalSegment(db, 0, 100, 0, 0.01));
			// A cant layout is built with a value of 1.5 and one segment of length 100, so the
			// alignment gets all three layout kinds.
			IfcAlignmentCant cant = new IfcAlignmentCant(db, 1.5);
			new IfcAlignmentSegment(cant, new IfcAlignmentCantSegment(db, 0, 100, 0.05, -0.05));
			// Each call solves a fresh point-by-distance component for the given layout at
			// distance 50.
			Func<object, ggCreateIFCPointByDistanceExpression> at50 = layout => GhHarness.Solve(new ggCreateIFCPointByDistanceExpression(), layout, 50.0);
			ggCreateIFCPointByDistanceExpression unnested = at50(new GH_IFCAlignmentHorizontal(horizontal));
			// Before any alignment nests the horizontal, the component gives no output and no
			// error, but exactly one warning.
			Assert.Equal(new object[] { null, 0, 1 }, new object[] { GhHarness.Out(unnested, 0), GhHarness.Errors(unnested).Length, unnested.RuntimeMessages(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning).Count() });
			// Solving the alignment component nests all three layouts under a new site; only that
			// side effect is needed, so the output is not read.
			GhHarness.Solve(new ggCreateIFCIfcAlignment(), new GH_IFCSite(new IfcSite(new IfcProject(db, "P"), "S")), "Axis", null, null, null, null, new GH_IFCAlignmentHorizontal(horizontal), new GH_IFCAlignmentVertical(vertical), new GH_IFCAlignmentCant(cant));
			IfcPointByDistanceExpression onHorizontal = (IfcPointByDistanceExpression)GhHarness.Out(at50(new GH_IFCAlignmentHorizontal(horizontal)), 0);
			// The point must match the horizontal's own plane at 50 within 1e-3.
			Assert.True(onHorizontal.Location.DistanceTo(horizontal.PlaneAt(50, db.Tolerance).Origin) < 1e-3);
			// The point on the vertical layout is checked with a looser 0.01.
			Assert.True(((IfcPointByDistanceExpression)GhHarness.Out(at50(new GH_IFCAlignmentVertical(vertical)), 0)).Location.DistanceTo(vertical.PlaneAt(50, db.Tolerance).Origin) < 0.01);

			// read from a file: layouts without an axis, the horizontal drawn as a polyline with a kink
			DatabaseIfc file = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			// This alignment is built directly, with no representation, in a second database that
			// is written out.
			IfcAlignment drawn = new IfcAlignment(new IfcSite(new IfcProject(file, "P"), "S"));
			new IfcAlignmentSegment(new IfcAlignmentHorizontal(drawn), new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(file, 0, 0), 0, 0, 0, 40, IfcAlignmentHorizontalSegmentTypeEnum.LINE));
			new IfcAlignmentSegment(drawn.Extract<IfcAlignmentHorizontal>()[0], new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(file, 40, 0), Math.PI / 2, 0, 0, 30, IfcAlignmentHorizontalSegmentTypeEnum.LINE));
			new IfcAlignmentSegment(new IfcAlignmentVertical(drawn), new IfcAlignmentVerticalSegment(file, 0, 70, 0, 0));
			string path = TestModel.PathOf("alignment-layouts.ifc");
			Assert.True(file.WriteFile(path));
			// The read model must hold exactly one alignment.
			IfcAlignment read = new DatabaseIfc(path).OfType<IfcAlignment>().Single();
			IfcPointByDistanceExpression onRead = (IfcPointByDistanceExpression)GhHarness.Out(at50(new GH_IFCAlignmentHorizontal(read.Extract<IfcAlignmentHorizontal>()[0])), 0);
			Assert.True(onRead.Location.DistanceTo(new Point3d(40, 10, 0)) < 1e-6);
			Assert.Equal("CONTINUOUS DISCONTINUOUS", string.Join(" ", ((IfcCompositeCurve)onRead.BasisCurve).Segments.Select(x => x.Transition))); // the kink
		}
		[Fact]
		public void BcfTopicDeconstructsWhileItsXmlOfHiddenNamesStopsCreateWriteAndRead()
		{
			GhHarness.Load(true);
			// Two snapshots are defined with a null first argument, so neither has a name yet.
			DefineSnapshot[] snapshots = { new DefineSnapshot(null, "Top"), new DefineSnapshot(null, "Front") };
			// The topic title "Clash" and the author go in by position, and the two viewpoints
			// form the last input.
			ggCreateBCF_Topic create = GhHarness.Solve(new ggCreateBCF_Topic(), null, null, null, null, "Clash", null, null, null, null, "ann@site", null, null, null, null, null, null, null, null, null, snapshots.Select(s => (object)new GH_BCFViewpoint { Value = new BcfViewpoint(), snapshot = s }).ToArray());
			// Creation yields no topic and reports errors.
			Assert.Equal(new object[] { null, true }, new object[] { GhHarness.Out(create, 0), GhHarness.Errors(create).Any() });
			// two viewpoints of no index, their snapshots unnamed, each get a snapshot file of their own
			Assert.NotEqual(snapshots[0].SnapshotName, snapshots[1].SnapshotName);
			// A topic made directly, with status "Open", is used for the remaining steps.
			BcfTopic topic = new BcfTopic(Guid.NewGuid(), "Clash", DateTime.Now, "ann@site") { TopicStatus = "Open" };
			ggDeconstructBCF_Topic parts = GhHarness.Solve(new ggDeconstructBCF_Topic(), new GH_BCFTopic { Value = topic });
			// Outputs 0, 2, 4 and 9 carry the GUID as a string, the status, the title and the
			// author.
			Assert.Equal(new object[] { topic.Guid.ToString(), "Open", "Clash", "ann@site" }, new[] { 0, 2, 4, 9 }.Select(i => GhHarness.Out(parts, i)).ToArray());
			string file = Path.Combine(TestModel.Folder, "issues.bcf");
			ggWriteBCFFile write = GhHarness.Solve(new ggWriteBCFFile(), file, new GH_BCFMarkUp { Value = new BcfMarkUp(topic) });
			// Writing gives a null output and errors, yet the file still exists afterwards.
			Assert.Equal(new object[] { null, true, true }, new object[] { GhHarness.Out(write, 0), GhHarness.Errors(write).Any(), File.Exists(file) });
			string made = Path.Combine(TestModel.Folder, "made.bcf");
			// The archive holds only an empty folder entry named after the topic's GUID, with no
			// markup inside.
			using (ZipArchive zip = ZipFile.Open(made, ZipArchiveMode.Create))
				zip.CreateEntry(topic.Guid + "/");
			ggReadBCFFile read = GhHarness.Solve(new ggReadBCFFile(), made);
			// Reading it gives no output and reports errors.
			Assert.Equal(new object[] { null, true }, new object[] { GhHarness.Out(read, 0), GhHarness.Errors(read).Any() });
			// a project of an ID and a name, its extension schema left unconnected
			Assert.IsType<BcfProjectExtension>(GhHarness.Out(GhHarness.Solve(new ggCreateBCF_Project(), "P1", "Tower"), 0));
		}
		[Fact]
		public void RevitColumnTypeIsAnIfcColumnTypeOfItsProfileInItsMaterial()
		{
			GhHarness.Load(true);
			// The shared database is used again, so a project may already exist and is reused.
			DatabaseIfc db = belvaFenPriority.Instance.Database;
			IfcProject project = db.Project ?? new IfcProject(db, "P");
			// The raw first item of the profile's output 0 is kept, so the next component receives
			// the same item the profile component produced.
			object profile = GhHarness.Solve(new ggCreateIFCRectProfile(), "R300", null, null, 300.0).Params.Output[0].VolatileData.AllData(true).Cast<object>().First();
			IfcMaterial steel = (IfcMaterial)GhHarness.Out(GhHarness.Solve(new ggCreateIFCMaterial(), "Steel"), 0);
			IfcColumnType type = (IfcColumnType)GhHarness.Out(GhHarness.Solve(new ggCreateRevitColumnType(), "C1", profile, new GH_RvtMaterial(steel), null, null, false), 0);
			// The column type's material is a profile set with exactly one profile, pairing the
			// steel with the rectangle.
			IfcMaterialProfile layer = ((IfcMaterialProfileSet)type.MaterialSelect).MaterialProfiles.Single();
			Assert.Equal(new object[] { "C1", IfcColumnTypeEnum.COLUMN, steel, 300.0, 300.0 }, new object[] { type.Name, type.PredefinedType, layer.Material, ((IfcRectangleProfileDef)layer.Profile).XDim, ((IfcRectangleProfileDef)layer.Profile).YDim });
			Assert.False(type.HasPropertySets.OfType<Pset_ColumnCommon>().Single().LoadBearing);
			// The column type must be declared on the project.
			Assert.Contains(type, project.Declares.SelectMany(x => x.RelatedDefinitions));
		}
		[Fact]
		public void IdsApplicabilityOfAnEntityIsSavedInASpecificationElementOfHiddenNamesThatDoesNotReadBack()
		{
			GhHarness.Load(true);
			Entity entity = (Entity)GhHarness.Out(GhHarness.Solve(new ggIDS_Entity(), "IfcWall", "Shear"), 0);
			// The last input, 1, becomes the applicability's Minimum.
			Applicability applicability = (Applicability)GhHarness.Out(GhHarness.Solve(new ggIDS_Applicability(), new GH_IDSEntity(entity), null, null, null, null, null, 1), 0);
			IDSInformation info = (IDSInformation)GhHarness.Out(GhHarness.Solve(new ggIDS_Info(), "Walls", null, null, null, null, null, "Checks"), 0);
			Assert.Equal(new object[] { "IFCWALL", "SHEAR", entity, 1, "Walls", "Checks" }, new object[] { ((ValueString)entity.Name).Value, ((ValueString)entity.PredefinedType).Value, applicability.Entity, applicability.Minimum, info.Title, info.Purpose });
			string file = Path.Combine(TestModel.Folder, "walls.ids");
			ggIDS_IDS save = GhHarness.Solve(new ggIDS_IDS(), file, new GH_IDSInfo(info), new GH_IDSSpecification(new Specification(applicability, "Walls")));
			// Saving reports the path of the file it wrote.
			Assert.Equal(file, GhHarness.Out(save, 0));
			// The raw text must contain the title and the entity value, whatever else the file
			// holds.
			Assert.Equal(new[] { true, true }, new[] { "<title>Walls</title>", "<simpleValue>IFCWALL</simpleValue>" }.Select(File.ReadAllText(file).Contains));
			// An XmlDocument load must throw, so the saved text is not accepted as well-formed
			// XML.
			Assert.Throws<System.Xml.XmlException>(() => new System.Xml.XmlDocument().Load(file));
		}
	}
}
