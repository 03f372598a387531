/*
 * Builds IFC models in code (a horizontal alignment, a structural analysis model and a work
 * schedule), writes each to a STEP file, reads it back and writes it again. WriteAndRead returns
 * the reread model and the DATA sections of both writes, so a test can require the rewrite to be
 * text-identical. The alignment test also checks geometry: points every 10 along the layout, from
 * its design parameters and from its generated curve, must agree with each other, with closed-form
 * segment ends and after the round trip. The same layout is also rebuilt in the IFC4X1 2D form and
 * compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino.Geometry;
using Xunit;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	/// <summary>Alignment, structural analysis and scheduling models, written and read back.</summary>
	public class ModelDomainTests
	{
		/// <summary>Writes the model, reads it back and writes that again; returns the read model and both DATA sections.</summary>
		static DatabaseIfc WriteAndRead(DatabaseIfc db, string name, out string written, out string rewritten)
		{
			string path = TestModel.PathOf(name), again = TestModel.PathOf("again-" + name);
			Assert.True(db.WriteFile(path));
			DatabaseIfc read = new DatabaseIfc(path);
			// mErrors holds what the reader reported; an empty list means the file read without
			// errors.
			Assert.Empty(read.mErrors);
			Assert.True(read.WriteFile(again));
			// The header is cut off because it names the file, which differs between the two
			// writes; a file without "DATA;" makes IndexOf give -1 and Substring throw.
			Func<string, string> data = p => { string text = File.ReadAllText(p); return text.Substring(text.IndexOf("DATA;")); };
			written = data(path);
			rewritten = data(again);
			return read;
		}

		/// <summary>The points of the horizontal layout every 10 along it: from its design parameters and from its curve.</summary>
		static List<Point3d>[] CurvePoints(IfcAlignment alignment)
		{
			IfcAlignmentHorizontal horizontal = alignment.Extract<IfcAlignmentHorizontal>().Single();
			// The length Align returns bounds the sampling below.
			double length = alignment.Align();
			Curve curve = alignment.Representation.Representations.SelectMany(x => x.Items).OfType<IfcCompositeCurve>().Single()
				.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(alignment.Database), new IfcProduct.GeometryCache());
			List<Point3d> design = new List<Point3d>(), drawn = new List<Point3d>();
			// The 1e-9 slack keeps the last station when the length sums to an exact multiple:
			// 100+60+80+60 = 300 gives d = 0, 10, ... 300, the 31 points asserted.
			for (double d = 0; d <= length + 1e-9; d += 10)
			{
				design.Add(horizontal.PlaneAt(d, alignment.Database.Tolerance).Origin);
				double t;
				// LengthParameter turns arc length d into the curve's parameter; false means d
				// lies beyond the curve.
				Assert.True(curve.LengthParameter(d, out t));
				drawn.Add(curve.PointAt(t));
			}
			return new[] { design, drawn };
		}

		[Fact]
		public void AlignmentOfLineClothoidAndArcYieldsTheSameCurvePointsWhenReadBack()
		{
			DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4X3NotAssigned);
			IfcAlignment alignment = new IfcAlignment(new IfcProject(db, "Road")) { Name = "Axis" };
			IfcAlignmentHorizontal horizontal = new IfcAlignmentHorizontal(alignment);
			// a clothoid of length L from a straight to radius R (A² = RL), by its series
			double L = 60, R = 200, A2 = R * L;
			// With A² = 12000, y ≈ 216000/72000 = 3.0 minus about 0.0048, so about 2.9952, and x ≈
			// 100 + 60 − 0.135 + 0.00014, so about 159.865.
			Point3d clothoidEnd = new Point3d(100 + L - Math.Pow(L, 5) / (40 * A2 * A2) + Math.Pow(L, 9) / (3456 * Math.Pow(A2, 4)), Math.Pow(L, 3) / (6 * A2) - Math.Pow(L, 7) / (336 * Math.Pow(A2, 3)) + Math.Pow(L, 11) / (42240 * Math.Pow(A2, 5)), 0);
			// The clothoid turns L/(2R) = 0.15 rad; the 80-long arc turns 80/200 = 0.4 more, so
			// endDirection is 0.55.
			double arcDirection = L / (2 * R), arcLength = 80, endDirection = arcDirection + arcLength / R;
			// The centre lies R to the left of the direction of travel, since the layout turns
			// towards positive y.
			Point3d arcCentre = new Point3d(clothoidEnd.X - R * Math.Sin(arcDirection), clothoidEnd.Y + R * Math.Cos(arcDirection), 0);
			Point3d arcEnd = arcCentre + R * new Vector3d(Math.Sin(endDirection), -Math.Cos(endDirection), 0);
			// back out to a straight: the same clothoid run backwards, mirrored
			double outDirection = endDirection + L / (2 * R), cx = clothoidEnd.X - 100, cy = -clothoidEnd.Y;
			Point3d end = arcEnd + new Vector3d(cx * Math.Cos(outDirection) - cy * Math.Sin(outDirection), cx * Math.Sin(outDirection) + cy * Math.Cos(outDirection), 0);
			IfcAlignmentHorizontalSegment[] segments = {
				new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 0, 0), 0, 0, 0, 100, IfcAlignmentHorizontalSegmentTypeEnum.LINE),
				new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 100, 0), 0, 0, R, L, IfcAlignmentHorizontalSegmentTypeEnum.CLOTHOID),
				new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, clothoidEnd.X, clothoidEnd.Y), arcDirection, R, R, arcLength, IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC),
				new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, arcEnd.X, arcEnd.Y), endDirection, R, 0, L, IfcAlignmentHorizontalSegmentTypeEnum.CLOTHOID) };
			double station = 0;
			foreach (IfcAlignmentHorizontalSegment segment in segments)
			{
				// Tags carry running stations: 0–100, 100–160, 160–240 and 240–300.
				segment.StartTag = station.ToString();
				station += segment.SegmentLength;
				segment.EndTag = station.ToString();
				new IfcAlignmentSegment(horizontal, segment);
			}
			// the zero-length closing segment, as the LandXML conversion ends a layout
			new IfcAlignmentSegment(horizontal, new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, end.X, end.Y), outDirection, 0, 0, 0, IfcAlignmentHorizontalSegmentTypeEnum.LINE) { StartTag = station.ToString(), EndTag = station.ToString() });
			// Runs after every segment is added, since CurvePoints reads the representation this
			// produces.
			horizontal.ComputeHorizontalGeometry(alignment);

			List<Point3d>[] before = CurvePoints(alignment);
			Assert.Equal(31, before[0].Count);
			// Indices are stations over 10: 16 is 160, the clothoid's end; 24 is 240, the arc's
			// end; 30 is 300, the layout's end.
			Assert.True(before[0][16].DistanceTo(clothoidEnd) < 1e-6); // the clothoid ends where its series puts it
			Assert.True(before[0][24].DistanceTo(arcEnd) < 1e-6);
			Assert.True(before[0][30].DistanceTo(end) < 1e-6);
			Assert.True(before[0].Zip(before[1], (a, b) => a.DistanceTo(b)).Max() < 1e-3); // its curve runs through the same points

			string written, rewritten;
			DatabaseIfc read = WriteAndRead(db, "alignment.ifc", out written, out rewritten);
			Assert.Equal(written, rewritten);
			List<Point3d>[] after = CurvePoints(read.OfType<IfcAlignment>().Single());
			for (int i = 0; i < 2; i++)
				Assert.True(before[i].Zip(after[i], (a, b) => a.DistanceTo(b)).Max() < db.Tolerance); // lengths are written to the tolerance

			// the same layout in the IFC4X1 form the conversion writes for earlier releases: an alignment curve of 2D segments
			DatabaseIfc db4x1 = new DatabaseIfc(ModelView.Ifc4X1NotAssigned);
			// A NaN radius marks the straight end of each transition; TangentialContinuity is
			// false for the two segments whose start direction is 0.
			IfcAlignment2DHorizontal horizontal2D = new IfcAlignment2DHorizontal(new IfcCurveSegment2D[] {
				new IfcLineSegment2D(new IfcCartesianPoint(db4x1, 0, 0), 0, 100),
				new IfcTransitionCurveSegment2D(new IfcCartesianPoint(db4x1, 100, 0), 0, L, double.NaN, R, true, true, IfcTransitionCurveType.CLOTHOIDCURVE),
				new IfcCircularArcSegment2D(new IfcCartesianPoint(db4x1, clothoidEnd.X, clothoidEnd.Y), arcDirection, arcLength, R, true),
				new IfcTransitionCurveSegment2D(new IfcCartesianPoint(db4x1, arcEnd.X, arcEnd.Y), endDirection, L, R, double.NaN, true, true, IfcTransitionCurveType.CLOTHOIDCURVE) }
				.Select(x => new IfcAlignment2DHorizontalSegment(x) { TangentialContinuity = x.StartDirection != 0 }).ToList());
			new IfcAlignment(new IfcProject(db4x1, "Road"), new IfcAlignmentCurve(horizontal2D)) { Name = "Axis" }; // not in a site: its containment line holds a hidden string
			// Samples the same 31 stations along the 2D alignment curve.
			Func<DatabaseIfc, List<Point3d>> points2D = d => Enumerable.Range(0, 31).Select(i => ((IfcAlignmentCurve)d.OfType<IfcAlignment>().Single().Axis).PointAt(i * 10, 1e-6)).ToList();
			List<Point3d> curve4x1 = points2D(db4x1);
			Assert.True(before[0].Zip(curve4x1, (a, b) => a.DistanceTo(b)).Max() < 1e-3);
			read = WriteAndRead(db4x1, "alignment4x1.ifc", out written, out rewritten);
			Assert.Equal(written, rewritten);
			// The tolerance is the IFC4X3 database's, the same bound used for the first layout's
			// round trip.
			Assert.True(curve4x1.Zip(points2D(read), (a, b) => a.DistanceTo(b)).Max() < db.Tolerance);
		}

		[Theory]
		[InlineData(ReleaseVersion.IFC2x3)]
		[InlineData(ReleaseVersion.IFC4)]
		[InlineData(ReleaseVersion.IFC4X3)]
		public void AnalysisModelAndWorkScheduleReadBackAsWritten(ReleaseVersion release)
		{
			DatabaseIfc db = new DatabaseIfc(release);
			IfcBuilding building = new IfcBuilding(new IfcSite(new IfcProject(db, "Frame"), "Site"), "Building");
			IfcStructuralAnalysisModel model = new IfcStructuralAnalysisModel(building, "Portal", IfcAnalysisModelTypeEnum.LOADING_3D);
			IfcGeometricRepresentationSubContext reference = db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference);
			// A portal: a column from the foot 4 up to the knee, and a beam 6 across to the end.
			IfcVertexPoint foot = new IfcVertexPoint(db, new Point3d(0, 0, 0)), knee = new IfcVertexPoint(db, new Point3d(0, 0, 4)), end = new IfcVertexPoint(db, new Point3d(6, 0, 4));
			IfcStructuralPointConnection support = new IfcStructuralPointConnection(model, new IfcBoundaryNodeCondition(db, "Fixed", true, true, true, true, true, true)) { Name = "Support" };
			support.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(reference, foot));
			foreach (IfcVertexPoint[] ends in new[] { new[] { foot, knee }, new[] { knee, end } })
			{
				IfcStructuralCurveMember member = new IfcStructuralCurveMember(model, IfcStructuralCurveMemberTypeEnum.RIGID_JOINED_MEMBER, new IfcDirection(db, 0, 1, 0)) { Name = "Member" };
				member.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(reference, new IfcEdge(ends[0], ends[1])));
				// Only the column's member is connected to the support.
				if (ends[0] == foot)
					new IfcRelConnectsStructuralMember(member, support);
			}
			IfcStructuralLoadCase loadCase = new IfcStructuralLoadCase(model, "Dead");
			new IfcStructuralPointAction(loadCase, support, new IfcStructuralLoadSingleForce(db) { Name = "Uplift", Force = new Vector3d(0, 0, 12.5) }, true);

			IfcWorkSchedule schedule = new IfcWorkSchedule(db) { Name = "Build" };
			IfcTask columns = new IfcTask(db) { Name = "Columns" }, beams = new IfcTask(db) { Name = "Beams" };
			new IfcRelAssignsToControl(schedule, new IfcObjectDefinition[] { columns, beams });
			new IfcRelSequence(columns, beams) { SequenceType = IfcSequenceEnum.FINISH_START };

			string written, rewritten;
			DatabaseIfc read = WriteAndRead(db, "analysis" + release + ".ifc", out written, out rewritten);
			Assert.Equal(written, rewritten);
			IfcStructuralAnalysisModel readModel = read.OfType<IfcStructuralAnalysisModel>().Single();
			// Three items: the support and the two members.
			Assert.Equal(3, readModel.StructuralItems.Count());
			Assert.Equal("Dead", readModel.LoadedBy.Single().Name);
			// Single requires exactly one sequence leaving the Columns task.
			IfcRelSequence sequence = read.OfType<IfcTask>().Single(x => x.Name == "Columns").IsPredecessorTo.Single();
			Assert.Equal("Beams", sequence.RelatedProcess.Name);
		}
	}
}
