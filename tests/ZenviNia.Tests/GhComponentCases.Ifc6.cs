/*
 * Builds the IFC-side test cases of the partial GhComponentTests class. Each entry names a
 * component and the input values for it, and a Then predicate, where present, checks the component
 * afterwards. The static helpers create IFC entities in the one database reached through
 * belvaFenPriority.Instance, so every case shares that model and adds to it. Inputs given as
 * Func<object> delay building an entity until the delegate is invoked, instead of building it when
 * s_ifc6 is initialised. The named predicates hold checks the cases reuse: angle and quantity unit
 * conversion, and reading a file that has no context.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.GH;
using Rhino.Geometry;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>
		/// Re-read on every access, so each helper and case puts its entities into whatever
		/// database the singleton holds at that moment. The prireVikDuplicate check compares its
		/// output's database against this one.
		/// </summary>
		static DatabaseIfc Ifc6Db => belvaFenPriority.Instance.Database;
		/// <summary>
		/// Each call makes a new set holding a single 0.2-thick layer named Core, made of a new
		/// Brick material, with the set named Wall 200. Both layer-set cases call it, so each gets
		/// its own entities.
		/// </summary>
		static IfcMaterialLayerSet Ifc6LayerSet() { return new IfcMaterialLayerSet(new IfcMaterialLayer(new IfcMaterial(Ifc6Db, "Brick"), 0.2, "Core"), "Wall 200"); }
		/// <summary>
		/// Holds one profile, a 0.3 by 0.2 rectangle of S355. The tapering case calls this twice,
		/// so its start set and end set are separate objects.
		/// </summary>
		static IfcMaterialProfileSet Ifc6ProfileSet() { return new IfcMaterialProfileSet("Beam", new IfcMaterialProfile("Steel", new IfcMaterial(Ifc6Db, "S355"), new IfcRectangleProfileDef(Ifc6Db, "R", 0.3, 0.2))); }
		/// <summary>
		/// A straight two-point polyline, 10 long along the X axis, used as the base path of the
		/// alignment-style curve and surface cases.
		/// </summary>
		static IfcPolyline Ifc6Path() { return new IfcPolyline(Ifc6Db, new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0) }); }
		/// <summary>
		/// A continuous segment placed at the origin facing X, running from 0 to 10, which is the
		/// full length of its own new polyline. Its parent curve is therefore a different path from
		/// the one the gradient or reference curve is built on.
		/// </summary>
		static IfcCurveSegment Ifc6Segment() { return new IfcCurveSegment(IfcTransitionCode.CONTINUOUS, new IfcAxis2Placement2D(Ifc6Db, Point2d.Origin, Vector2d.XAxis), 0, 10, Ifc6Path()); }
		/// <summary>
		/// Two points at distances 0 and 10, the two ends of the 10-long path. They must refer to
		/// the same polyline as the curve or surface built with them, which is why the callers
		/// create the path once in a local and pass it to both.
		/// </summary>
		static IfcPointByDistanceExpression[] Ifc6Along(IfcCurve path) { return new[] { new IfcPointByDistanceExpression(0, path), new IfcPointByDistanceExpression(10, path) }; }
		/// <summary>
		/// A closed tetrahedron: four corner points and four triangles whose indices are 1-based (1
		/// to 4 for the four points). Each of the six edges is shared by exactly two faces, for
		/// example edge 1-2 by the first and second face.
		/// </summary>
		static IfcPolygonalFaceSet Ifc6FaceSet() { return new IfcPolygonalFaceSet(new IfcCartesianPointList3D(Ifc6Db, new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(0, 0, 1) }), new[] { new IfcIndexedPolygonalFace(Ifc6Db, 1, 3, 2), new IfcIndexedPolygonalFace(Ifc6Db, 1, 2, 4), new IfcIndexedPolygonalFace(Ifc6Db, 1, 4, 3), new IfcIndexedPolygonalFace(Ifc6Db, 2, 3, 4) }); }
		/// <summary>The angle tolerance given in degrees, as the input's description asks, reaches the options in radians.</summary>
		static bool Ifc6AngleInDegrees(GH_Component c) { return GhHarness.Out(c, 0) is IfcRepresentationItem.GeometryToIfcOptions o && Math.Abs(o.AngleTolerance - 2 * Math.PI / 180) < 1e-12; }
		/// <summary>The reader solved again on a file that holds no project or library (not merged) ends without an error.</summary>
		static bool Ifc6ReadsAFileWithoutContext(GH_Component reader)
		{
			// The name is fixed, so each reader component that calls this overwrites the same
			// file.
			string path = TestModel.PathOf("no-context.ifc");
			// A minimal IFC4 STEP exchange file whose data section holds a single cartesian point,
			// so there is no IfcProject or project library for the reader to take as the model's
			// context.
			System.IO.File.WriteAllText(path, "ISO-10303-21;\nHEADER;\nFILE_DESCRIPTION(('ViewDefinition [NotAssigned]'),'2;1');\nFILE_NAME('no-context.ifc','2026-12-13T00:00:00',(''),(''),'','','');\nFILE_SCHEMA(('IFC4'));\nENDSEC;\nDATA;\n#1= IFCCARTESIANPOINT((0.,0.,0.));\nENDSEC;\nEND-ISO-10303-21;\n");
			// The false third input is the not-merged choice of the summary. The check passes only
			// if the solve reports no error.
			return GhHarness.Errors(GhHarness.Solve(reader, path, false)).Length == 0;
		}
		/// <summary>Each quantity read in the unit attached to it (millimetres chosen) is the value given in model units: area, two lengths, volume.</summary>
		static bool Ifc6QuantitiesInTheirUnits(GH_Component c)
		{
			// Scale applied to model-unit values: in the expected values below, lengths scale by
			// s, the area by s squared and the volume by s cubed.
			double s = ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
			// Zip pairs the properties with the expectations in order, so the set must list the
			// area, the two lengths and the volume in that order, with at least four single
			// values. Each measure times its unit's SI factor must match within a relative 1e-9.
			// Were s 1, an area stored in square millimetres (SI factor 1e-6) would read
			// 10,000,000, and 10,000,000 times 1e-6 gives back 10.
			return GhHarness.Out(c, 0) is IfcPropertySet set && set.HasProperties.Values.Cast<IfcPropertySingleValue>().Zip(new[] { 10 * s * s, 4 * s, 2.5 * s, 25 * s * s * s }, (p, given) => Math.Abs(((IfcMeasureValueBase)p.NominalValue).Measure * ((IfcNamedUnit)p.Unit).SIFactor() - given) < 1e-9 * given).Count(x => x) == 4;
		}
		/// <summary>
		/// Cases whose first argument is IFC4X3_ADD2 cover the alignment curves, the sectioned
		/// surface and the referent. In the checks, an angle tolerance of 2 degrees must reach the
		/// options as 2π/180 radians. Stresses of 355 and 490 kPa must be stored as 355000 and
		/// 490000 Pa. Asking for IFC4X3_RC2 must leave the project at IFC4X3. The duplicated wall
		/// must be in a database other than Ifc6Db, while the material given is made in a new
		/// database of the same release.
		/// </summary>
		static readonly Case[] s_ifc6 = {
			Inputs("ggCreateIFCDoorWindowMaterialConstituentSet", typeof(IfcMaterial)),
			// a constituent as the reading components give it (converted from the model)
			Inputs("ggCreateIFCMaterialConstituentSet", "Door", null, new object[] { (Func<object>)(() => GH_IFCMaterial.Convert(new IfcMaterialConstituent("Frame", new IfcMaterial(Ifc6Db, "Oak")))) })
				.Then(c => GhHarness.Out(c, 0) is IfcMaterialConstituentSet s && s.MaterialConstituents.Values.Single().Name == "Frame"),
			Inputs("ggGeometryConvertOptions3_OBSOLETE", null, null, null, 2.0).Then(Ifc6AngleInDegrees),
			Inputs("ggGeometryConvertOptions4_OBSOLETE", null, null, null, 2.0).Then(Ifc6AngleInDegrees),
			Inputs("ggGeometryConvertOptions5_OBSOLETE", null, null, null, 2.0).Then(Ifc6AngleInDegrees),
			// the stresses in kPa (the default unit), the ultimate one stored as a pressure in Pa as the yield one is
			Inputs("ggCreateIFCMaterialSteelCommonPset", 355.0, 490.0, 0.3, 1.2e-5, 355.0, 490.0, 0.15)
				.Then(c => GhHarness.Out(c, 0) is IfcPropertySet s && ((IfcPropertySingleValue)s.HasProperties["YieldStress"]).NominalValue is IfcPressureMeasure yield && yield.Measure == 355000 && ((IfcPropertySingleValue)s.HasProperties["UltimateStress"]).NominalValue is IfcPressureMeasure ultimate && ultimate.Measure == 490000 && ((IfcPropertySingleValue)s.HasProperties["ThermalExpansionCoefficient"]).NominalValue is IfcThermalExpansionCoefficientMeasure),
			Inputs("ggCreateIFCQuantitivePropertySet", "A", null, 10.0, 4.0, 2.5, 25.0, (int)Units.Length.mm, typeof(IfcProduct)).Then(Ifc6QuantitiesInTheirUnits),
			Inputs("ggCreateIFCStructuralLoadLinear", typeof(IfcStructuralLoadCase), null, null, typeof(IfcStructuralCurveMember), new Vector3d(0, 0, -5)),
			Inputs("ggCreateIFCStructuralLoadPoint", typeof(IfcStructuralLoadCase), null, null, typeof(IfcStructuralPointConnection), new Vector3d(0, 0, -5)),
			Inputs("ggDelta", typeof(IfcProject), (Func<object>)(() => new GH_IFCProject(new DatabaseIfc(TestModel.Write("delta.ifc")).Context as IfcProject))),
			Inputs("prireVikDispatch", typeof(IfcWall), new GH_IFCDelegate<IfcElement, bool>("walls", x => x is IfcWall)),
			Inputs("prireVikExtract", typeof(IfcProject), "IfcProduct"),
			Inputs("prireVikExternalReferenceRelationship", null, null, typeof(IfcExternalReference), typeof(IfcMaterial)),
			Inputs("prireVikParseJSON", "{\"type\":\"IfcMaterial\",\"Name\":\"Steel\"}"),
			Inputs("prireVikReadFile", TestModel.Write("component.ifc")),
			Inputs("prireVikReadFile_OBSOLETE", TestModel.Write("component-obsolete.ifc")).Then(c => Ifc6ReadsAFileWithoutContext(new prireVikReadFile_OBSOLETE())),
			Inputs("prireVikReadFileSS2_OBSOLETE", TestModel.Write("component-ss2.ifc")).Then(c => Ifc6ReadsAFileWithoutContext(new prireVikReadFileSS2_OBSOLETE())),
			Inputs("prireVikReadFileSS3_OBSOLETE", TestModel.Write("component-ss3.ifc")).Then(c => Ifc6ReadsAFileWithoutContext(new prireVikReadFileSS3_OBSOLETE())),
			Inputs("prireVikChangeRelease", TestModel.Write("release.ifc"), (int)ReleaseVersion.IFC4X3_RC2).Then(c => (GhHarness.Out(c, 0) as IfcProject)?.Database.Release == ReleaseVersion.IFC4X3),
			Inputs("prireVikChangeRelease_OBSOLETE", TestModel.Write("release-obsolete.ifc")),
			Inputs("prireVikToJSON", typeof(IfcMaterial)),
			Inputs("prireVikToJSON_OBSOLETE", typeof(IfcMaterial)),
			Inputs("prireVikToXML", typeof(IfcMaterial)),
			Inputs("prireVikExtractElements", typeof(IfcBuildingStorey), new object[] { new GH_IFCDelegate<IfcElement, bool>("walls", x => x is IfcWall) }),
			Inputs("prireVikInsertSpatial", typeof(IfcBuilding), new object[] { typeof(IfcSpace) }, new GH_IFCDelegate<IfcProduct, IfcSpatialElement.SpatialHostDetectRequirement>("contained", x => IfcSpatialElement.SpatialHostDetectRequirement.Contained), false),
			Inputs("prireVikProductAttributes", (Func<object>)(() => Rhino.RhinoDoc.ActiveDoc.Objects.AddPoint(Point3d.Origin, new Rhino.DocObjects.ObjectAttributes { Name = "Column C1" }))),
			Inputs("prireVikStructuralAnalysisModelSS", typeof(IfcStructuralAnalysisModel)),
			Inputs("prireVikElementQuantity", typeof(GH_IFCElementQuantity)),
			Inputs("prireVikReferencedInSpatialStructure", typeof(IfcBuildingStorey), typeof(GH_IFCSystem)),
			Inputs("prireVikSpatialReferenceSelect", typeof(GH_IFCSystem)),
			Inputs("prireVikGetElementMaterial", (Func<object>)(() => GH_IFCElement.Convert(new IfcBuildingElementProxy(Ifc6Db) { Name = "Block", MaterialSelect = new IfcMaterial(Ifc6Db, "Concrete") }))),
			Inputs("prireVikRepresentationItem", (Func<object>)(() => GH_IFCRepresentationItem.makeGoo(new IfcStyledItem(Ifc6FaceSet(), new IfcSurfaceStyle("Red", IfcSurfaceSide.BOTH, new IfcSurfaceStyleShading(new IfcColourRgb(Ifc6Db, System.Drawing.Color.Red)))).Item))),
			Inputs("prireVikPlaneAt", (Func<object>)(() => GhHarness.Solve(new ggCreateIFCFixedReferenceSweptAreaSolid(), GH_IFCProfileDef.makeGoo(new IfcRectangleProfileDef(Ifc6Db, "R", 0.3, 0.2)), NurbsCurve.Create(false, 3, new[] { new Point3d(0, 0, 0), new Point3d(2, 1, 0), new Point3d(4, -1, 0), new Point3d(6, 0, 0) }), Vector3d.ZAxis).Params.Output[0].VolatileData.AllData(true).Cast<object>().First()), 1.0),
			Inputs("prireVikMaterialLayerSet", (Func<object>)(() => GH_IFCMaterial.Convert(Ifc6LayerSet()))),
			Inputs("prireVikMaterialLayerSetUsage", (Func<object>)(() => GH_IFCMaterialUsageDefinition.Convert(new IfcMaterialLayerSetUsage(Ifc6LayerSet(), IfcLayerSetDirectionEnum.AXIS2, IfcDirectionSenseEnum.POSITIVE, -0.1))))
				.Then(c => c.Params.Input[0].Name == "IfcMaterialLayerSetUsage" && GhHarness.Out(c, 0) is IfcMaterialLayerSet),
			Inputs("prireVikMaterialList", (Func<object>)(() => GH_IFCMaterial.Convert(new IfcMaterialList(new[] { new IfcMaterial(Ifc6Db, "Glass"), new IfcMaterial(Ifc6Db, "Aluminium") })))),
			Inputs("prireVikMaterialProfileSetUsage", (Func<object>)(() => GH_IFCMaterialUsageDefinition.Convert(new IfcMaterialProfileSetUsage(Ifc6ProfileSet(), IfcCardinalPointReference.MID)))),
			Inputs("prireVikMaterialProfileSetUsageTapering", (Func<object>)(() => GH_IFCMaterialUsageDefinition.Convert(new IfcMaterialProfileSetUsageTapering(Ifc6ProfileSet(), IfcCardinalPointReference.MID, Ifc6ProfileSet(), IfcCardinalPointReference.TOPMID)))),
			Inputs("prireVikGeometricSet", (Func<object>)(() => GH_IFCRepresentationItem.makeGoo(new IfcGeometricSet(new IfcGeometricSetSelect[] { new IfcCartesianPoint(Ifc6Db, new Point3d(1, 2, 0)), new IfcCartesianPoint(Ifc6Db, new Point3d(3, 2, 0)) })))),
			Inputs("prireVikPolygonalFaceSet", (Func<object>)(() => GH_IFCRepresentationItem.makeGoo(Ifc6FaceSet()))),
			Inputs("prireVikMappedItem", (Func<object>)(() => GH_IFCRepresentationItem.makeGoo(new IfcMappedItem(new IfcRepresentationMap(Ifc6FaceSet()), new IfcCartesianTransformationOperator3D(Ifc6Db))))),
			Inputs("prireVikStructuralLoadGroup", typeof(IfcStructuralLoadCase)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "prireVikGradientCurve", (Func<object>)(() => GH_IFCCurve.convert(new IfcGradientCurve(Ifc6Path(), new IfcSegment[] { Ifc6Segment() })))),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "prireVikSegmentedReferenceCurve", (Func<object>)(() => GH_IFCCurve.convert(new IfcSegmentedReferenceCurve(Ifc6Path(), new IfcSegment[] { Ifc6Segment() })))),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "prireVikOffsetCurveByDistances", (Func<object>)(() => { IfcPolyline path = Ifc6Path(); return GH_IFCCurve.convert(new IfcOffsetCurveByDistances(path, Ifc6Along(path))); })),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "prireVikIfcSectionedSurface", (Func<object>)(() => { IfcPolyline path = Ifc6Path(); return GH_IFCSurface.CastAs(new IfcSectionedSurface(path, Ifc6Along(path), new IfcProfileDef[] { new IfcRectangleProfileDef(Ifc6Db, "Deck", 8, 0.3), new IfcRectangleProfileDef(Ifc6Db, "Deck", 8, 0.3) }, true)); })),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "prireVikPositions", (Func<object>)(() => new GH_IFCReferent(new IfcReferent(Ifc6Db) { Name = "KM 0+100" }))),
			Inputs("prireVikPort", (Func<object>)(() => new GH_IFCPort(new IfcDistributionPort(IfcFlowDirectionEnum.SOURCE, IfcDistributionPortTypeEnum.PIPE, IfcDistributionSystemEnum.DOMESTICCOLDWATER, new IfcPipeSegment(Ifc6Db) { Name = "Pipe" }, new IfcAxis2Placement3D(Ifc6Db, Plane.WorldXY), new System.Collections.Generic.List<int>()) { Name = "Outlet" }))),
			Inputs("prireVikObjectTypeOf", (Func<object>)(() => Ifc6Db.OfType<IfcTypeObject>().Where(x => x.Types != null && x.Types.RelatedObjects.Count > 0).Select(GH_IFCEntity.Convert).FirstOrDefault())),
			Inputs("prireVikDuplicate", typeof(IfcWall), (Func<object>)(() => new GH_IFCEntity(new IfcMaterial(new DatabaseIfc(false, Ifc6Db.Release), "Owner"))), typeof(DuplicateOptions))
				.Then(c => GhHarness.Out(c, 0) is IfcWall w && w.Database != Ifc6Db),
		};
	}
}
