/*
 * Solves the plug-in's geometry, property, material, style and reference components, mostly
 * through Run, which fails the test on any error or warning and returns the first output item. The
 * constructor switches the shared belvaFenPriority database to IFC4A1, and Dispose restores IFC2x3
 * and replaces the section catalogue, so each test starts from the same release and catalogue
 * state. Rectangle, Profile and Extrusion chain a closed polyline into a profile and then an
 * extruded solid. Ifc<T> pulls the IFC object out of an output item by reading its Value property
 * through reflection. Placement tests build their own DatabaseIfc of a chosen release and
 * round-trip it through WrittenAndRead.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	/// <summary>The Grasshopper plug-in's geometry, property, material, style and reference components solved behind the licence check.</summary>
	public class GhGeometryTests : System.IDisposable
	{
		/// <summary>Each test solves in the IFC4 schema, as chosen on the plug-in's menu; the default (IFC2x3) is put back after,
		/// and the section catalogue (loaded once, when the profile component looks its input up) is left unloaded again.</summary>
		public GhGeometryTests()
		{
			// xUnit constructs the class anew for each test, so this runs before every test.
			GhHarness.Load(true);
			// The release is set directly on the shared database instance.
			belvaFenPriority.Instance.Database.mRelease = ReleaseVersion.IFC4A1;
		}
		public void Dispose()
		{
			belvaFenPriority.Instance.Database.mRelease = ReleaseVersion.IFC2x3;
			// A new catalogue collection drops any sections a test loaded, including those from a
			// region file written by a test.
			ZenviNia.Structure.StructureModel.mCatalogue = new ZenviNia.SectionCatalogue.StructCatalogueCollection();
		}
		static PolylineCurve Rectangle(double x, double y)
		{
			// The fifth point repeats the first, so the polyline is closed.
			return new PolylineCurve(new Point3d[] { new Point3d(0, 0, 0), new Point3d(x, 0, 0), new Point3d(x, y, 0), new Point3d(0, y, 0), new Point3d(0, 0, 0) });
		}
		static object Run(Grasshopper.Kernel.GH_Component component, params object[] inputs)
		{
			GhHarness.Solve(component, inputs);
			// Errors and warnings together must equal an empty array; any message fails the test
			// and shows its text.
			Assert.Equal(new string[0], GhHarness.Errors(component).Concat(component.RuntimeMessages(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning)));
			// FirstOrDefault returns null when the component produced nothing.
			return component.Params.Output[0].VolatileData.AllData(true).Cast<object>().FirstOrDefault();
		}
		/// <summary>The IFC object held by a goo.</summary>
		static T Ifc<T>(object goo) { return (T)goo.GetType().GetProperty("Value").GetValue(goo); }
		static object Profile(string name)
		{
			// The rectangle is 0.4 by 0.2.
			return Run(new ggCreateIFCProfileDef(), Rectangle(0.4, 0.2), name);
		}
		static object Extrusion(double depth)
		{
			// The profile is extruded from the world XY plane by the given depth.
			return Run(new ggCreateIFCExtrudedArea(), Profile("P"), Plane.WorldXY, depth);
		}

		[Fact]
		public void ProfileFromACurve()
		{
			var profile = Ifc<IfcArbitraryClosedProfileDef>(Profile("Beam"));
			// Distinct X coordinates of {0, 0.4} show the polyline's corners were carried into the
			// profile.
			Assert.Equal(new[] { 0, 0.4 }, ((IfcPolyline)profile.OuterCurve).Points.Select(x => x.CoordinateX).Distinct());
			Assert.Equal("Beam", profile.ProfileName);
			Assert.Equal(IfcProfileTypeEnum.AREA, profile.ProfileType);
		}
		[Fact]
		public void ProfileFromACatalogueSectionTakesTheGivenName()
		{
			// The region file goes into the catalogue folder, which is created if missing.
			string region = System.IO.Path.Combine(ZenviNia.SectionCatalogue.StructCatalogueCollection.CatalogueFolder, "profile-region.xml");
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(region));
			System.IO.File.WriteAllText(region, "<Region Title=\"EU\"><Collection Title=\"IPE\"><Section Title=\"IPE 200\" Shape=\"I\" Depth=\"0.2\" Width=\"0.1\" WebThickness=\"0.0056\" FlangeThickness=\"0.0085\" FilletRadius=\"0.012\" /></Collection></Region>");
			try
			{
				// Replacing the catalogue after the file exists makes the component's lookup read
				// the new region.
				ZenviNia.Structure.StructureModel.mCatalogue = new ZenviNia.SectionCatalogue.StructCatalogueCollection();
				// The given name "Beam B1" replaces the section title "IPE 200" as the profile
				// name.
				Assert.Equal("Beam B1", Ifc<IfcIShapeProfileDef>(Run(new ggCreateIFCProfileDefSS(), "IPE 200", "Beam B1", true, (int)IfcCardinalPointReference.MID)).ProfileName);
			}
			finally { System.IO.File.Delete(region); }
		}
		[Fact]
		public void ExtrudedAreaSolidFromAProfile()
		{
			IfcExtrudedAreaSolid solid = Ifc<IfcExtrudedAreaSolid>(Extrusion(3));
			Assert.Equal(3, solid.Depth, 6);
			Assert.Equal("P", solid.SweptArea.ProfileName);
		}
		[Fact]
		public void FixedReferenceSweepAlongACurve()
		{
			Curve path = new PolylineCurve(new Point3d[] { new Point3d(0, 0, 0), new Point3d(5, 0, 0), new Point3d(5, 5, 0) });
			// The sweep follows the three-point path with Z as the fixed reference.
			var sweep = Ifc<IfcFixedReferenceSweptAreaSolid>(Run(new ggCreateIFCFixedReferenceSweptAreaSolid(), Profile("S"), path, Vector3d.ZAxis));
			Assert.Equal("S", sweep.SweptArea.ProfileName);
			Assert.Equal(new double[] { 0, 0, 1 }, new double[] { sweep.FixedReference.DirectionRatioX, sweep.FixedReference.DirectionRatioY, sweep.FixedReference.DirectionRatioZ });
			Assert.Equal(3, ((IfcPolyline)sweep.Directrix).Points.Count);
			// simplified along one straight segment: the profile's x axis follows the fixed reference
			var simplified = Ifc<IfcExtrudedAreaSolid>(Run(new ggCreateIFCFixedReferenceSweptAreaSolid(), Profile("S"), new LineCurve(Point3d.Origin, new Point3d(5, 0, 0)), Vector3d.YAxis, true));
			// The extrusion's X axis equals the fixed reference, (0,1,0) here.
			Assert.Equal(new double[] { 0, 1, 0 }, new double[] { simplified.Position.RefDirection.DirectionRatioX, simplified.Position.RefDirection.DirectionRatioY, simplified.Position.RefDirection.DirectionRatioZ });
		}
		[Fact]
		public void RevitRectangleAndIProfilesFeedTheRevitSweep()
		{
			// Rectangle inputs are name, X and Y; I-shape inputs are name, depth, width and two
			// thicknesses.
			object rectangle = Run(new ZenviNia.GH.Revit.GH_RvtRectProfile(), "R", 300.0, 200.0), section = Run(new ZenviNia.GH.Revit.GH_RvtIProfileDef(), "I", 400.0, 200.0, 10.0, 15.0);
			Assert.Equal(new[] { 300.0, 200.0, 400.0, 200.0 }, new[] { Ifc<IfcRectangleProfileDef>(rectangle).XDim, Ifc<IfcRectangleProfileDef>(rectangle).YDim, Ifc<IfcIShapeProfileDef>(section).OverallDepth, Ifc<IfcIShapeProfileDef>(section).OverallWidth });
			Curve path = new LineCurve(Point3d.Origin, new Point3d(0, 0, 3000));
			// The sweep must reuse the exact profile object passed in, not a copy.
			foreach (object profile in new[] { rectangle, section })
				Assert.Same(Ifc<IfcProfileDef>(profile), Ifc<IfcFixedReferenceSweptAreaSolid>(Run(new ZenviNia.GH.Revit.ggCreateRvtSweep(), profile, path, Vector3d.XAxis)).SweptArea);
			// a catalogue profile the model's release holds no form of is reported when it joins a document
			ZenviNia.GH.Revit.GH_RvtCatalogueProfile catalogue = new ZenviNia.GH.Revit.GH_RvtCatalogueProfile { mProfileDef = new ZenviNia.GH.Revit.GH_RvtProfileDef(new IfcOpenCrossProfileDef(belvaFenPriority.Instance.Database, "O", true, new[] { 1.0 }, new[] { 0.0 }, null)) };
			// Joining a document triggers the check that reports the release.
			catalogue.AddedToDocument(new Grasshopper.Kernel.GH_Document());
			// The error output is exactly the one message "ErrorVersion".
			Assert.Equal(new[] { "ErrorVersion" }, catalogue.RuntimeMessages(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error));
		}
		[Fact]
		public void LocalPlacementRelativeToAnotherAndLinearPlacementAlongAnAlignmentCurve()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			// The parent placement sits at (10,0,0).
			IfcLocalPlacement parent = new IfcLocalPlacement(new IfcAxis2Placement3D(db, new Plane(new Point3d(10, 0, 0), Vector3d.XAxis, Vector3d.YAxis)));
			// The child's plane at (0,5,0) is relative to the parent, so its world origin is
			// (10,5,0).
			IfcLocalPlacement local = Ifc<IfcLocalPlacement>(Run(new ggCreateIfcLocalPlacement(), new GH_IFCLocalPlacement(parent), new Plane(new Point3d(0, 5, 0), Vector3d.XAxis, Vector3d.YAxis)));
			Assert.Same(parent, local.PlacementRelTo);
			Assert.Equal(new Point3d(10, 5, 0), local.PlacementPlane().Origin);
			IfcAlignment alignment = new IfcAlignment(new IfcProject(db, "P"));
			// A 100-long line heading π/2 runs along +Y from the origin.
			new IfcAlignmentSegment(new IfcAlignmentHorizontal(alignment), new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 0, 0), System.Math.PI / 2, 0, 0, 100, IfcAlignmentHorizontalSegmentTypeEnum.LINE));
			// The point lies 30 along the alignment's horizontal geometry.
			IfcAxis2PlacementLinear along = new IfcAxis2PlacementLinear(new IfcPointByDistanceExpression(30, alignment.Extract<IfcAlignmentHorizontal>()[0].ComputeHorizontalGeometry(alignment)));
			GH_IFCObjectPlacement linear = (GH_IFCObjectPlacement)Run(new ggCreateIfcLinearPlacement(), new GH_IFCLocalPlacement(parent), new GH_IFCAxis2PlacementLinear(along));
			Assert.Equal(new object[] { parent, along }, new object[] { Ifc<IfcLinearPlacement>(linear).PlacementRelTo, Ifc<IfcLinearPlacement>(linear).RelativePlacement });
			// The world origin (10,30,0) combines the parent's X offset with 30 along +Y.
			Assert.True(Ifc<IfcLinearPlacement>(linear).PlacementPlane().Origin.DistanceTo(new Point3d(10, 30, 0)) < 1e-6);
		}
		/// <summary>The model written to a file of its release and read back.</summary>
		static DatabaseIfc WrittenAndRead(DatabaseIfc db, string name)
		{
			// The file is written in the database's own release.
			string path = TestModel.PathOf(name);
			Assert.True(db.WriteFile(path));
			DatabaseIfc read = new DatabaseIfc(path);
			// A clean read must leave mErrors empty.
			Assert.Empty(read.mErrors);
			return read;
		}
		[Fact]
		public void Ifc4x1LinearPlacementAlongACurveReadsBackAndASpanPlacementIsWrittenAsTheReleasesOwn()
		{
			// IFC4X1 has its own form of linear placement, measured along a curve.
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X1);
			IfcPolyline curve = new IfcPolyline(new IfcCartesianPoint(db, 0, 0), new IfcCartesianPoint(db, 0, 100));
			// The trailing true is the last input of the obsolete component; the point is 30 along
			// a curve from (0,0) to (0,100).
			IfcLinearPlacement placement = Ifc<IfcLinearPlacement>(Run(new ggCreateIfcLinearPlacement_OBSOLETE(), new GH_IFCCurve(curve), new GH_IFCPointByDistanceExpression(new IfcPointByDistanceExpression(db, 30)), null, true));
			Assert.Equal(new Point3d(0, 30, 0), placement.CartesianPosition.Plane().Origin);
			IfcLinearPlacement read = WrittenAndRead(db, "linear-ifc4x1.ifc").OfType<IfcLinearPlacement>().Single();
			// Read back, the curve keeps its 2 points, the distance is 30, and the position is
			// again (0,30,0).
			Assert.Equal(new object[] { 2, 30.0, new Point3d(0, 30, 0) }, new object[] { ((IfcPolyline)read.mPlacementMeasuredAlong).Points.Count, read.mDistance.DistanceAlong, read.CartesianPosition.Plane().Origin });

			db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			curve = new IfcPolyline(new IfcCartesianPoint(db, 0, 0), new IfcCartesianPoint(db, 0, 100));
			// In IFC4X3_ADD2 the obsolete span component still outputs an IfcLinearSpanPlacement,
			// given false and 5.0 as its last inputs.
			Assert.IsType<IfcLinearSpanPlacement>(Ifc<IfcLinearPlacement>(Run(new ggCreateIfcLinearSpanPlacement_OBSOLETE(), new GH_IFCCurve(curve), new GH_IFCPointByDistanceExpression(new IfcPointByDistanceExpression(db, 30)), null, false, 5.0)));
			read = WrittenAndRead(db, "linear-span-ifc4x3.ifc").OfType<IfcLinearPlacement>().Single();
			// Read back, the placement comes out as a plain IfcLinearPlacement whose relative
			// placement holds the distance 30 and the 2-point curve.
			Assert.Equal(new object[] { typeof(IfcLinearPlacement), 30.0, 2 }, new object[] { read.GetType(), read.RelativePlacement.Location.DistanceAlong, ((IfcPolyline)read.RelativePlacement.Location.BasisCurve).Points.Count });
		}
		[Fact]
		public void FacetedBrepFromABoxBrep()
		{
			// The box spans 1 by 2 by 3 from the origin.
			Brep box = Brep.CreateFromBox(new Box(new BoundingBox(new Point3d(0, 0, 0), new Point3d(1, 2, 3))));
			var brep = Ifc<IfcFacetedBrep>(Run(new ggCreateIFCSolidModelMesh(), box));
			// A box gives six faces, each bounded by one loop of four corners.
			Assert.Equal(6, brep.Outer.CfsFaces.Count);
			Assert.All(brep.Outer.CfsFaces, face => Assert.Equal(4, ((IfcPolyLoop)face.Bounds.Single().Bound).Polygon.Count));
		}
		[Fact]
		public void PolygonFacesOfABoxBrepRunAlongTheEdgesOfEachFace()
		{
			// Each face uses half of its edges reversed; its polygon still goes corner to corner along them.
			Brep box = Brep.CreateFromBox(new Box(new BoundingBox(new Point3d(0, 0, 0), new Point3d(1, 2, 3))));
			// The empty list is passed as the last argument of BuildFacesFromBrep.
			List<IfcFace> faces = IfcConnectedFaceSet.BuildFacesFromBrep(new DatabaseIfc(ReleaseVersion.IFC4A1), box, new List<int>());
			Assert.Equal(6, faces.Count);
			// For each loop, the side from each corner to the next, wrapping from the last back to
			// the first, must change exactly one coordinate, so no side cuts diagonally across a
			// face.
			Assert.All(faces.Select(face => ((IfcPolyLoop)face.Bounds.Single().Bound).Polygon.Select(x => x.Location).ToList()), corners =>
				Assert.All(corners.Select((p, i) => p - corners[(i + 1) % corners.Count]), side => Assert.Equal(1, new[] { side.X, side.Y, side.Z }.Count(d => d != 0))));
		}
		[Fact]
		public void TriangulatedFaceSetFromAMesh()
		{
			Mesh mesh = new Mesh();
			// Four vertices and four triangles form a closed tetrahedron.
			mesh.Vertices.Add(0, 0, 0); mesh.Vertices.Add(1, 0, 0); mesh.Vertices.Add(0, 1, 0); mesh.Vertices.Add(0, 0, 1);
			mesh.Faces.AddFace(0, 2, 1); mesh.Faces.AddFace(0, 1, 3); mesh.Faces.AddFace(0, 3, 2); mesh.Faces.AddFace(1, 2, 3);
			var faces = Ifc<IfcTriangulatedFaceSet>(Run(new ggCreateIFCTessellatedFaceSet(), mesh));
			// Each triangle gives one index triple and each vertex one coordinate.
			Assert.Equal(4, faces.CoordIndex.Count);
			Assert.Equal(4, faces.Coordinates.CoordList.Count);
		}
		[Fact]
		public void BooleanDifferenceOfTwoSolids()
		{
			// The first solid is 3 deep and the second 1 deep, both from the same 0.4 by 0.2
			// profile.
			object first = Extrusion(3), second = Extrusion(1);
			// The operands are the exact extrusion objects, in input order.
			var result = Ifc<IfcBooleanResult>(Run(new ggCreateIFCBooleanDiff(), first, second));
			Assert.Equal(IfcBooleanOperator.DIFFERENCE, result.Operator);
			Assert.Same(Ifc<IfcExtrudedAreaSolid>(first), result.FirstOperand);
			Assert.Same(Ifc<IfcExtrudedAreaSolid>(second), result.SecondOperand);
		}
		[Fact]
		public void DispatchDefinitionOfASpaceWithoutGeometryGivesNoneAlsoWithATest()
		{
			// The space has no representation at all.
			IfcSpace space = new IfcSpace(new IfcBuilding(new DatabaseIfc(ReleaseVersion.IFC4A1), "B"), "Empty");
			// A test that accepts every element still yields nothing when there is no geometry.
			ggDispatchDefinition dispatch = GhHarness.Solve(new ggDispatchDefinition(), new GH_IFCSpace(space), null, new GH_IFCDelegate<IfcElement, bool>("all", e => true));
			// The single error names the space by its string form.
			Assert.Equal(new[] { "No valid geometry found in Space " + space }, GhHarness.Errors(dispatch));
			Assert.Empty(dispatch.Params.Output[0].VolatileData.AllData(true));
		}
		[Fact]
		public void MappedItemOfARepresentationMap()
		{
			object solid = Extrusion(2);
			// The map wraps the solid itself as its only mapped item.
			object map = Run(new ggCreateIFCRepresentationMap(), solid);
			Assert.Same(Ifc<IfcExtrudedAreaSolid>(solid), Ifc<IfcRepresentationMap>(map).MappedRepresentation.Items.Single());
			// The mapping target comes from a plane at (5,0,0) with its normal along Z.
			var item = Ifc<IfcMappedItem>(Run(new ggCreateIFCMappedItem(), map, new Plane(new Point3d(5, 0, 0), Vector3d.ZAxis)));
			Assert.Same(Ifc<IfcRepresentationMap>(map), item.MappingSource);
			Assert.Equal(5, item.MappingTarget.LocalOrigin.CoordinateX, 6);
		}
		[Fact]
		public void PropertySingleValueInAPropertySet()
		{
			// The null input leaves the property's description unset; the value is an IfcReal of
			// 5.5.
			object property = Run(new ggCreateIFCPropertySingleValue(), "Load", null, Run(new ggCreateIFCReal(), 5.5));
			var pset = Ifc<IfcPropertySet>(Run(new ggCreateIFCPropertySet(), "Pset_Test", null, null, property));
			// Properties are looked up by name in HasProperties.
			var value = (IfcPropertySingleValue)pset.HasProperties["Load"];
			Assert.Equal("Pset_Test", pset.Name);
			Assert.Equal(5.5, ((IfcReal)value.NominalValue).Measure);
		}
		[Fact]
		public void VolumeQuantityInAnElementQuantity()
		{
			// Two nulls leave optional inputs unset; the volume measure becomes the quantity's
			// value.
			object quantity = Run(new ggCreateIFCPhysicalQuantity(), "NetVolume", null, null, Run(new ggCreateIFCVolumeMeasure(), 1.5));
			var set = Ifc<IfcElementQuantity>(Run(new ggCreateIFCElementQuantity(), "Qto_Test", null, null, quantity));
			// Quantities are looked up by name.
			var volume = (IfcQuantityVolume)set.Quantities["NetVolume"];
			Assert.Equal("Qto_Test", set.Name);
			Assert.Equal(1.5, volume.VolumeValue);
		}
		[Fact]
		public void MaterialLayerSetOfMaterialLayers()
		{
			// The two materials are made separately so each layer refers to its own.
			object concrete = Run(new ggCreateIFCMaterial(), "Concrete"), insulation = Run(new ggCreateIFCMaterial(), "Insulation");
			object[] layers = { Run(new ggCreateIFCMaterialLayer(), concrete, 0.2), Run(new ggCreateIFCMaterialLayer(), insulation, 0.1) };
			// This component is wired by hand instead of through Run, so both layers go in as one
			// list on path {0} and the name as item 0 of input 1.
			var component = new ggCreateIFCMaterialLayerSet();
			new Grasshopper.Kernel.GH_Document().AddObject(component, false);
			component.Params.Input[0].AddVolatileDataList(new Grasshopper.Kernel.Data.GH_Path(0), layers);
			component.Params.Input[1].AddVolatileData(new Grasshopper.Kernel.Data.GH_Path(0), 0, "Wall");
			// A new solution of the document solves the component on those inputs.
			component.OnPingDocument().NewSolution(false);
			object setGoo = component.Params.Output[0].VolatileData.AllData(true).Cast<object>().First();
			var set = Ifc<IfcMaterialLayerSet>(setGoo);
			Assert.Equal(new[] { "Concrete", "Insulation" }, set.MaterialLayers.Select(x => x.Material.Name));
			// The total is 0.2 + 0.1 = 0.3, compared to 6 decimals.
			Assert.Equal(0.3, set.TotalThickness, 6);
			// The wall type must hold the very set produced above as its material.
			Assert.Same(set, Ifc<IfcWallType>(Run(new ggCreateIFCWallType(), null, setGoo, "Cavity wall", "Brick and block")).MaterialSelect);
		}
		[Fact]
		public void SurfaceStyleOnAStyledItem()
		{
			object rendering = Run(new ggCreateIFCSurfaceStyleRendering(), System.Drawing.Color.Red);
			object style = Run(new ggCreateIFCSurfaceStyle(), "Red", null, null, rendering);
			// A fresh 1-deep extrusion is styled.
			var styled = Ifc<IfcStyledItem>(Run(new ggCreateIFCStyledItem(), Extrusion(1), style, "Styled"));
			var surface = (IfcSurfaceStyle)styled.Styles.Single();
			Assert.Equal("Red", surface.Name);
			Assert.Equal(1, ((IfcSurfaceStyleShading)surface.Styles.Single()).SurfaceColour.Red, 6);
			// The styled item is linked back from the item it styles.
			Assert.Same(styled, ((IfcRepresentationItem)styled.Item).StyledByItem);
		}
		[Fact]
		public void ClassificationReferenceFoundInAFileAndAssociated()
		{
			string path = System.IO.Path.Combine(TestModel.Folder, "classification.ifc");
			// A minimal IFC4 file holds a project, a classification, a reference EF under it and a
			// reference EF_25 under EF, with the classification associated to the project.
			System.IO.File.WriteAllText(path, "ISO-10303-21;\nHEADER;\nFILE_DESCRIPTION((''),'2;1');\nFILE_NAME('','',(''),(''),'','','');\nFILE_SCHEMA(('IFC4'));\nENDSEC;\nDATA;\n" +
				"#1= IFCPROJECT('0MAi9baYr5GuSHZnOElhbh',$,'Project',$,$,$,$,$,$);\n#2= IFCCLASSIFICATION('NBS',$,$,'Uniclass',$,$,$);\n#3= IFCCLASSIFICATIONREFERENCE($,'EF','Elements',#2,$,$);\n" +
				"#4= IFCCLASSIFICATIONREFERENCE($,'EF_25','Walls',#3,$,$);\n#5= IFCRELASSOCIATESCLASSIFICATION('1YL0GxM9zEU88CZphCpaC1',$,$,$,(#1),#2);\nENDSEC;\nEND-ISO-10303-21;\n");
			// Reading the file returns its classification.
			object classification = Run(new ggReadClassification(), path);
			Assert.Equal("Uniclass", Ifc<IfcClassification>(classification).Name);
			object pset = Run(new ggCreateIFCPropertySet(), "Pset_Classified", null, null, Run(new ggCreateIFCPropertySingleValue(), "A", null, Run(new ggCreateIFCReal(), 1.0)));
			// The nested EF_25 reference is found by its identification and associated with the
			// property set passed in.
			var found = Ifc<IfcClassificationReference>(Run(new ggFindClassification(), classification, "EF_25", null, pset));
			Assert.Equal("Walls", found.Name);
			// The association relates only that property set.
			Assert.Same(Ifc<IfcPropertySet>(pset), found.ClassificationRefForObjects.Single().RelatedObjects.Single());
		}
		[Fact]
		public void LibraryReferenceToLibraryInformation()
		{
			// The library information takes a name and a version.
			object library = Run(new ggCreateIFCLibraryInformation(), "Catalogue", "2.1");
			// The library information goes in last; the two nulls leave optional inputs unset.
			var reference = Ifc<IfcLibraryReference>(Run(new ggCreateIFCLibraryReference(), "https://example.org/lib", "C-12", "Brick", null, null, library));
			Assert.Equal("Brick", reference.Name);
			Assert.Equal("Catalogue", reference.ReferencedLibrary.Name);
			Assert.Equal("2.1", reference.ReferencedLibrary.Version);
		}
	}
}
