/*
 * Adds the last batch of cases. Many read models back from files written through TestModel, or
 * build IFC4X3, IFC4X1 or Ifc4NotAssigned databases of their own rather than the shared one.
 * Builders called directly in the array run once at class initialisation; only the ones wrapped in
 * a Func wait until the harness uses them. Two checks reach outside the case: one solves a second
 * ggCreateRevitModelCurve and counts curve styles around ClearData, and the construction-spaces
 * check opens the file that component wrote.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.GH.Revit;
using ZenviNia.Ifc;
using ZenviNia.Ifc.Utilities.Dispatch;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>
		/// Cannot entries carry only a component name and a reason text; the rest keep the Inputs
		/// and Then form. The construction-spaces check needs the written zone file to name its
		/// project Project and to hold a face set with a point beyond x = 4. Only the second
		/// tetrahedron, which starts at x = 5, has such a point. prireVikWall expects output 6 to
		/// be 3 and output 7 to be 0.2 within 1e-9, the values given to the wall constructor.
		/// </summary>
		static readonly Case[] s_ifc5 = {
			Inputs("ggCreateIFCAirTerminalElement", typeof(IfcRepresentationItem)),
			Inputs("ggCreateIFCBoundaryNodeCondition", "A"),
			Inputs("ggCreateIFCDuctSegmentType", null, typeof(IfcMaterialProfileSet)),
			Inputs("ggCreateIFCPipeSegmentType", null, typeof(IfcMaterialProfileSet)),
			Inputs("ggCreateIFCElementAssemblyType", null, null, "A"),
			Inputs("ggCreateIFCFacetedBrep", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCMechanicalFastenerBoltPset", 0.02),
			Inputs("ggCreateIFCMechanicalFastenerType", null, 0.02, 0.1, typeof(IfcMaterialLayer), null, "A"),
			Inputs("ggCreateIFCReinforcingBarType", null, null, null, null, null, null, null, "A"),
			Inputs("ggCreateIFCSlabCommonPset", "A"),
			Inputs("ggCreateIFCWallCommonPset", "A"),
			Inputs("ggCreateIfcClassificationReference", "", "A1", "A1", typeof(IfcClassification)),
			Inputs("ggDispatchDefinition", UnitBox()),
			Inputs("ggDispatchByDefinitions", typeof(IfcWall), typeof(DispatchDefinition)),
			Inputs("ggFindClassification", null, "A1"),
			Inputs("ggFindClassification_OBSOLETE", null, "A1"),
			Inputs("ggFindClassificationReference_OBSOLETE", null, "A1"),
			Inputs("ggDuplicateProject", typeof(IfcProject), typeof(DuplicateOptions)),
			Inputs("ggFindIFCEntity", typeof(IfcSite), "A"),
			Inputs("ggFindIFCProperty", Ifc5Wall("ifc5-property.ifc"), "Load"),
			Inputs("ggFindIFCPropertyTextValue", Ifc5Wall("ifc5-property.ifc"), "Load"),
			Inputs("ggFindIFCQuantity", Ifc5Wall("ifc5-quantity.ifc"), "Length"),
			Inputs("ggIFCIProfileDef", typeof(IfcIShapeProfileDef)),
			Inputs("ggReadClassification", Ifc5ClassifiedModel()),
			Inputs("ggImportClassification_OBSOLETE", Ifc5ClassifiedModel(), "A1"),
			Inputs("ggModifyIFCStyling", typeof(IfcExtrudedAreaSolid), typeof(IfcCurveStyle), "A"),
			Inputs("ggMorphElementType", typeof(IfcBuildingElementProxyType), "IfcWallType"),
			Inputs("ggNormalizeIFC", TestModel.Write("ifc5-normalize.ifc"), TestModel.PathOf("ifc5-normalized.ifc")),
			Inputs("ggSplitHeightsIFC", Ifc5Wall("ifc5-heights.ifc"), 1.0, 0.001),
			Inputs("ggSubstituteIFCRepresentation", typeof(IfcBuildingElementProxy), typeof(IfcExtrudedAreaSolid)),
			Inputs("ggTrimByPlanes", Ifc5Wall("ifc5-trim.ifc"), new Plane(new Point3d(0, 0, 1.5), Vector3d.ZAxis), TestModel.PathOf("ifc5-trimmed.ifc")),
			Inputs("ggSplitIFCRepresentations", Ifc5MeshProduct(2)),
			Inputs("ggModifyIFCElement", typeof(IfcBeam), null, null, null, null, null, "T1"),
			Inputs("ggFindIFCElementByTag", typeof(IfcBeam), "T1"),
			Inputs("ggFindIFCProduct", new GH_IFCBuildingStorey(Ifc5Model("ifc5-find.ifc").Project.Extract<IfcBuildingStorey>()[0]), "1D1vLaVnf2owS7S7b0_h2n"),
			Inputs("ggConnectDistribution", typeof(GH_IFCPipeSegment), new ResultOf("ggCreateIFCPipeSegmentSS")),
			Inputs("ggCreateIFCFittingElement", (System.Func<object>)(() => new GH_IFCElemParams(new ElementParams(System.Guid.Empty, "F-1", "", "", ""))), typeof(IfcPipeFittingType), typeof(GH_IFCPipeSegment), new ResultOf("ggCreateIFCPipeSegmentSS"))
				.Then(c => GhHarness.Out(c, 0) is IfcPipeFitting f && f.Name == "F-1"),
			Inputs("prireVikDatabase", typeof(IfcSite)),
			Inputs("prireVikDecomposes", typeof(IfcBuildingStorey)),
			Inputs("prireVikAssignMaterial", typeof(IfcMaterial), typeof(IfcColumn)),
			Inputs("prireVikAssociateMaterial", typeof(IfcMaterial), typeof(IfcWall)),
			Inputs("ggSplitDisjoint", new GH_IFCProject(Ifc5Model("ifc5-disjoint.ifc").Project)),
			Inputs("ggFindIFCDuplicates", Ifc5Twice(Ifc5Wall("ifc5-duplicates.ifc")), 0.001),
			Inputs("prireVikElementRemoveOverlaps", new object[] { Ifc5MeshProduct(1) }, 0.001),
			Inputs("ggCreateIFCShape3_OBSOLETE", Brep.CreateFromBox(UnitBox()), 0.001, null, 0.001, false, false, true, true, null, false)
				.Then(c => Ifc4MadeAndClearedIn(new ggCreateIFCShape3_OBSOLETE(), db => new object[] { Brep.CreateFromBox(UnitBox()), 0.001, null, 0.001, false, false, true, true, null, false, new GH_IFCEntity(new IfcSite(db, "S")) })),
			Inputs("prireVikCartesianPointList3D", new GH_IFCCartesianPointList3D(new IfcCartesianPointList3D(new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2), new[] { Point3d.Origin, new Point3d(1, 0, 0) }))),
			Inputs("prireVikComplexProperty", new GH_IFCComplexProperty(Ifc5ComplexProperty())),
			Inputs("prireVikCompositeCurve", new GH_IFCCompositeCurve(new IfcCompositeCurve(new IfcSegment[] { new IfcCompositeCurveSegment(IfcTransitionCode.CONTINUOUS, true, Ifc5Line()) }))),
			Inputs("prireVikCurveSegment", new GH_IFCCurveSegment(Ifc5CurveSegment())).Then(c => c.Params.Output[0].Name == "Placement" && GhHarness.Out(c, 0) is IfcPlacement),
			Inputs("prireVikOpenCrossProfileDef", new GH_IFCOpenCrossProfileDef(Ifc5OpenCrossProfile())),
			Inputs("ggCreateIFCTask", Ifc5WorkPlan()),
			Inputs("ggCreateIFCTaskSS_OBSOLETE", Ifc5WorkPlan()),
			Inputs("prireVikWorkControl", Ifc5WorkPlan()),
			Inputs("ggReplaceStyleItemRepresentation", Ifc5StyledItemAndStyle()),
			Inputs("ggCreateIFCFireSuppressionTerminalType", null, typeof(IfcRepresentationMap)),
			Inputs("ggCreateIFCFurnitureType", null, typeof(IfcRepresentationMap), null, null, "A"),
			Inputs("ggCreateIFCGeographicElementType", typeof(IfcRepresentationMap)),
			Inputs("ggCreateIFCGeographicElementTypeSS", null, typeof(IfcRepresentationMap), null, "A"),
			Inputs("ggRedefineIFCRepresentationMap", Ifc5MapAndItem()),
			Inputs("prireVikAlignmentHorizontal", new GH_IFCAlignmentHorizontal(Ifc5Alignment().Extract<IfcAlignmentHorizontal>()[0])),
			Inputs("prireVikAlignmentHorizontalSegment", new GH_IFCAlignmentHorizontalSegment(Ifc5Alignment().Extract<IfcAlignmentHorizontal>()[0].HorizontalSegments.First())),
			Inputs("prireVikAlignmentVertical", new GH_IFCAlignmentVertical(Ifc5Alignment().Extract<IfcAlignmentVertical>()[0])),
			Inputs("prireVikAlignmentVerticalSegment", new GH_IFCAlignmentVerticalSegment(Ifc5Alignment().Extract<IfcAlignmentVertical>()[0].VerticalSegments.First())),
			Inputs("prireVikAlignmentPlaneAt", new GH_IFCAlignment(Ifc5Alignment()), 50.0),
			Inputs("prireVikAlignmentPointAt_OBSOLETE", typeof(IfcAlignment2DHorizontal)),
			Inputs("prireVikAlignmentCurve_OBSOLETE", new GH_IFCAlignmentCurve(Ifc5AlignmentCurve())),
			Inputs("ggChangeHost_OBSOLETE", typeof(IfcBuildingStorey), typeof(IfcColumn)),
			Inputs("ggRemoveRepresentation", Ifc5Wall("ifc5-representation.ifc")),
			Inputs("ggUnassignPropertySet", Ifc5Wall("ifc5-unassign.ifc"), "Pset_Test"),
			Inputs("ggTransformElement", Ifc5Wall("ifc5-transform.ifc"), Transform.Translation(new Vector3d(1, 0, 0))),
			Inputs("ggTransformRepresentation", Ifc5Wall("ifc5-transform.ifc"), Transform.Translation(new Vector3d(1, 0, 0))),
			Inputs("ggCreateIFCSystem", typeof(IfcSite), "Services", null, null, new object[] { typeof(IfcWall) }).Then(c => GhHarness.Out(c, 0) is IfcSystem s && s.ServicesBuildings.RelatedBuildings.Contains(Labelled(c.Params.Input, "Host")) && s.IsGroupedBy.First().RelatedObjects.Contains(Labelled(c.Params.Input, "Related"))),
			Inputs("prireVikWall", (System.Func<object>)(() => new GH_IFCWall(new IfcWall(new IfcSite(new DatabaseIfc(ModelView.Ifc4NotAssigned), "S"), null, new LineCurve(Point3d.Origin, new Point3d(6, 0, 0)), 0.2, 3, false, null, new List<int>())))).Then(c => GhHarness.Out(c, 6) is double elevation && System.Math.Abs(elevation - 3) < 1e-9 && GhHarness.Out(c, 7) is double thickness && System.Math.Abs(thickness - 0.2) < 1e-9),
			Inputs("prireVikProductRepresentation_OBSOLETE", (System.Func<object>)(() => new GH_IFCProductDefinitionShape(new IfcProductDefinitionShape(new IfcShapeRepresentation(Ifc5Line())) { Name = "N", Description = "D" }))).Then(c => Equals(Labelled(c.Params.Output, "Name"), "N") && Equals(Labelled(c.Params.Output, "Description"), "D")),
			Inputs("prireVikSlab_OBSOLETE", typeof(GH_IFCSlab)).Then(c => Equals(Labelled(c.Params.Output, "Predefined Type"), ((IfcSlab)Labelled(c.Params.Input, "IFCSlab")).PredefinedType.ToString())),
			Inputs("ggCreateIFCTaskTime", null, null, (int)ggCreateIFCTaskTime.TaskDurationEnum.ELAPSEDTIME).Then(c => GhHarness.Out(c, 0) is IfcTaskTime t && t.DurationType == IfcTaskDurationEnum.ELAPSEDTIME),
			Inputs("ggSignDocument", false).Then(c => GhHarness.Out(c, 0) is string current && current.Length > 0 && GhHarness.Out(c, 1) == null),
			Cannot("ggCreatePageViews", "Rhino page views: a host-only action"),
			Cannot("ggCreatePageViewsParts", "Rhino page views: a host-only action"),
			Cannot("prireVikConvertCSV", "the CSV alignment reader refuses here"),
			Cannot("prireVikConvertXTR", "the XTR reader refuses here"),
			Cannot("prireVikConvertLandXML", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML2_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML3_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML4_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML5_OBSOLETE", "LandXML element names are hidden strings"),
			Inputs("ggGenerateIFCConstructionSpaces", new object[] { (System.Func<object>)(() => new GH_IFCSpatialElement(Ifc5Zone())) }, Ifc5TwoPartModel("ifc5-spaces.ifc"), null, "Zone", new GH_IFCDelegate<IfcElement, bool>("all", e => true), false)
				.Then(c => { string zone = System.IO.Path.Combine(TestModel.Folder, "Zone", "ifc5-spaces - Zone.ifc"); return System.IO.File.Exists(zone) && new DatabaseIfc(zone).Project.Name == "Project"
					&& new DatabaseIfc(zone).OfType<IfcPolygonalFaceSet>().Any(f => f.Coordinates.Points().Any(p => p.X > 4)); }), // the zone's file, with its project and the second part's own faces
			Cannot("prireVikAlignmentCant", "sets no output: the first commit reads the cant and stops there"),
			Cannot("ggUniclass2015Classification", "no Uniclass 2015 classification ships (README)"),
			Inputs("ggCreateRevitModelCurve", Rectangle(), "Dashed").Then(Ifc5ModelCurveCleared),
		};
		/// <summary>The model curve made again from the case's inputs takes its annotation and its curve style with it when its data is cleared, as before each solution.</summary>
		static bool Ifc5ModelCurveCleared(Grasshopper.Kernel.GH_Component c)
		{
			// New annotations and styles land in the shared database, so that is where the counts
			// are taken.
			DatabaseIfc db = belvaFenPriority.Instance.Database;
			// Counts only curve styles named Dashed, taken before the extra solve, so the check
			// holds whatever earlier cases left there.
			int styles = db.OfType<IfcCurveStyle>().Count(s => s.Name == "Dashed");
			// A separate instance from the case's own component, so clearing it leaves the case's
			// result alone.
			Grasshopper.Kernel.GH_Component again = GhHarness.Solve(new ggCreateRevitModelCurve(), Rectangle(), "Dashed");
			// A direct cast, so an output that is not an annotation throws instead of giving
			// false.
			IfcAnnotation annotation = (IfcAnnotation)GhHarness.Out(again, 0);
			// Before clearing, the annotation must sit at its step id and exactly one Dashed style
			// must have been added. For example, 2 styles before means 3 now.
			bool made = db[annotation.StepId] == annotation && db.OfType<IfcCurveStyle>().Count(s => s.Name == "Dashed") == styles + 1;
			again.ClearData();
			// After clearing, the annotation's slot is empty and the count is back to its first
			// value, 2 in that example.
			return made && db[annotation.StepId] == null && db.OfType<IfcCurveStyle>().Count(s => s.Name == "Dashed") == styles;
		}
		/// <summary>The first item given to (or set on) the parameter labelled so, unwrapped from its goo; null when none is labelled so.</summary>
		static object Labelled(IEnumerable<Grasshopper.Kernel.IGH_Param> parameters, string label)
		{
			// The same lookup as Ifc3In, but over any parameter collection, so it also reads
			// outputs. It takes the first non-null item in tree order.
			object item = parameters.FirstOrDefault(p => p.Name == label)?.VolatileData.AllData(true).Cast<object>().FirstOrDefault();
			// Falls back to the raw item whenever Value returns null.
			return Value(item) ?? item;
		}
		/// <summary>The test model read back from its file.</summary>
		static DatabaseIfc Ifc5Model(string name) { return new DatabaseIfc(TestModel.Write(name)); }
		/// <summary>The test model with a proxy in the storey whose body is two tetrahedra as polygonal face sets, the second 5 along X, written under the name.</summary>
		static string Ifc5TwoPartModel(string name)
		{
			// The added numbers #36 to #50 must not clash with entities already in the written
			// model, and #25 and #24 must exist there. The second point list is the first shifted
			// 5 along X, which is what puts a point beyond x = 4.
			const string parts = @"#36= IFCCARTESIANPOINTLIST3D(((0.,0.,0.),(1.,0.,0.),(0.,1.,0.),(0.,0.,1.)));
#37= IFCINDEXEDPOLYGONALFACE((1,3,2));
#38= IFCINDEXEDPOLYGONALFACE((1,2,4));
#39= IFCINDEXEDPOLYGONALFACE((1,4,3));
#40= IFCINDEXEDPOLYGONALFACE((2,3,4));
#41= IFCPOLYGONALFACESET(#36,$,(#37,#38,#39,#40),$);
#42= IFCCARTESIANPOINTLIST3D(((5.,0.,0.),(6.,0.,0.),(5.,1.,0.),(5.,0.,1.)));
#43= IFCINDEXEDPOLYGONALFACE((1,3,2));
#44= IFCINDEXEDPOLYGONALFACE((1,2,4));
#45= IFCINDEXEDPOLYGONALFACE((1,4,3));
#46= IFCINDEXEDPOLYGONALFACE((2,3,4));
#47= IFCPOLYGONALFACESET(#42,$,(#43,#44,#45,#46),$);
#48= IFCSHAPEREPRESENTATION(#25,'Body','Tessellation',(#41,#47));
#49= IFCPRODUCTDEFINITIONSHAPE($,$,(#48));
#50= IFCBUILDINGELEMENTPROXY('2Xq0Vs5Kb1Fx8Ue3Rt7Yh9',$,'Parts',$,$,#24,#49,$,.NOTDEFINED.);
";
			// Writes the base test model first; both edits below then rewrite that same file in
			// place.
			string path = TestModel.Write(name);
			// The first replacement adds #50 to the list that ends in #28 before #19, so the proxy
			// joins the entity already listed there. The second inserts the new entities just
			// before the data section ends. Both depend on the file containing exactly these
			// substrings, including the \n line break, because Replace changes nothing when a
			// substring is absent.
			System.IO.File.WriteAllText(path, System.IO.File.ReadAllText(path).Replace("(#28),#19)", "(#28,#50),#19)").Replace("ENDSEC;\nEND-ISO", parts + "ENDSEC;\nEND-ISO"));
			return path;
		}
		/// <summary>A zone along a curve segment, with the property set its drawn layer names.</summary>
		static IfcSpatialZone Ifc5Zone()
		{
			// Built in Ifc6Db, hosted by a new building named Zoned, and shaped by the single
			// segment Ifc6Segment returns.
			IfcSpatialZone zone = new IfcSpatialZone(new IfcBuilding(Ifc6Db, "Zoned"), "Zone", null, new IfcProductDefinitionShape(new IfcShapeRepresentation(Ifc6Segment())));
			// The property set's Layer value Zone matches the fourth case input, Zone, and the
			// Zone folder that the check looks in.
			new IfcPropertySet(zone, "Zone", new IfcPropertySingleValue(Ifc6Db, "Layer", new IfcLabel("Zone")));
			return zone;
		}
		/// <summary>The wall of the test model (with its property Load and quantity Length) read back from its file.</summary>
		static GH_IFCElement Ifc5Wall(string name) { return new GH_IFCElement(Ifc5Model(name).Project.Extract<IfcWall>()[0]); }
		/// <summary>
		/// Returns the same goo twice, so ggFindIFCDuplicates receives one wall as two items.
		/// </summary>
		static object[] Ifc5Twice(object item) { return new[] { item, item }; }
		/// <summary>A proxy whose body is the tetrahedron as triangulated face sets, one for each piece.</summary>
		static GH_IFCElement Ifc5MeshProduct(int pieces)
		{
			// Each call gets a fresh Ifc4NotAssigned database, so its face sets never mix with the
			// shared one.
			DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
			List<IfcRepresentationItem> body = new List<IfcRepresentationItem>();
			// pieces = 2 gives two identical face sets for ggSplitIFCRepresentations, and pieces =
			// 1 gives one for prireVikElementRemoveOverlaps. Zero would leave the body empty.
			for (int i = 0; i < pieces; i++)
				body.Add(IfcTessellatedFaceSet.convertToIfc(db, Tetrahedron(), new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db), new List<int>()));
			// The body subcontext comes from this database's factory, so the shape refers to a
			// context in the same model.
			IfcShapeRepresentation shape = new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body), body);
			return new GH_IFCElement(new IfcBuildingElementProxy(new IfcBuilding(db, "B"), null, new IfcProductDefinitionShape(shape)));
		}
		/// <summary>Entities as read from an IFC4X3 file: a straight polyline 5 long, a curve segment along one, a complex property, an open cross profile.</summary>
		static IfcPolyline Ifc5Line() { return new IfcPolyline(new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2), new[] { Point3d.Origin, new Point3d(5, 0, 0) }); }
		static IfcCurveSegment Ifc5CurveSegment()
		{
			IfcPolyline line = Ifc5Line();
			// The segment covers parameters 0 to 5 of the 5-long polyline, from a 2D placement at
			// the origin facing X. prireVikCurveSegment expects its first output to be named
			// Placement.
			return new IfcCurveSegment(IfcTransitionCode.CONTINUOUS, new IfcAxis2Placement2D(line.Database, Point2d.Origin, Vector2d.XAxis), 0, 5, line);
		}
		static IfcComplexProperty Ifc5ComplexProperty()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			// The complex property Loads, with the usage text Usage, holds one single value, Load
			// = 5, in its own IFC4X3_ADD2 database.
			return new IfcComplexProperty(db, "Loads", "Usage", new IfcProperty[] { new IfcPropertySingleValue(db, "Load", new IfcReal(5)) });
		}
		static IfcOpenCrossProfileDef Ifc5OpenCrossProfile()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			// The profile Ditch takes the flag true, the arrays {1.0, 2.0} and {0.1, -0.1}, and an
			// origin point, all made in one fresh database.
			return new IfcOpenCrossProfileDef(db, "Ditch", true, new[] { 1.0, 2.0 }, new[] { 0.1, -0.1 }, new IfcCartesianPoint(db, 0, 0));
		}
		/// <summary>An alignment as read from an IFC4X3 file: a straight horizontal and a level vertical, 100 long.</summary>
		static IfcAlignment Ifc5Alignment()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3_ADD2);
			IfcAlignment alignment = new IfcAlignment(new IfcSite(db, "S"));
			// The IfcAlignmentSegment results are not kept. The alignment reaches its parts
			// through its own structure, which the cases walk with Extract and with
			// HorizontalSegments or VerticalSegments.
			new IfcAlignmentSegment(new IfcAlignmentHorizontal(alignment), new IfcAlignmentHorizontalSegment(new IfcCartesianPoint(db, 0, 0), 0, 0, 0, 100, IfcAlignmentHorizontalSegmentTypeEnum.LINE));
			new IfcAlignmentSegment(new IfcAlignmentVertical(alignment), new IfcAlignmentVerticalSegment(db, 0, 100, 0, 0));
			return alignment;
		}
		/// <summary>An alignment curve as read from an IFC4X1 file: a straight horizontal and a level vertical, 100 long.</summary>
		static IfcAlignmentCurve Ifc5AlignmentCurve()
		{
			// IFC4X1 is the release whose schema has IfcAlignmentCurve with 2D horizontal and
			// vertical parts. prireVikAlignmentPointAt_OBSOLETE and
			// prireVikAlignmentCurve_OBSOLETE work on that model.
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X1);
			IfcAlignment2DHorizontal horizontal = new IfcAlignment2DHorizontal(new[] { new IfcAlignment2DHorizontalSegment(new IfcLineSegment2D(new IfcCartesianPoint(db, 0, 0), 0, 100)) });
			return new IfcAlignmentCurve(horizontal, new IfcAlignment2DVertical(new[] { new IfcAlignment2DVerSegLine(db, 0, 100, 0, 0) }));
		}
		/// <summary>A representation map of a polyline, and another polyline of its model to redefine it with.</summary>
		static object[] Ifc5MapAndItem()
		{
			DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
			// Both polylines share one database, so the redefinition never crosses models. The
			// map's line runs 5 along X and the replacement runs 5 along Y.
			IfcRepresentationMap map = new IfcRepresentationMap(new IfcPolyline(db, new[] { Point3d.Origin, new Point3d(5, 0, 0) }));
			return new object[] { new GH_IFCRepresentationMap(map), new GH_IFCRepresentationItem(new IfcPolyline(db, new[] { Point3d.Origin, new Point3d(0, 5, 0) })) };
		}
		/// <summary>
		/// Each call makes a new plan named Plan in its own database. Three cases take it.
		/// </summary>
		static GH_IFCWorkPlan Ifc5WorkPlan() { return new GH_IFCWorkPlan(new IfcWorkPlan(new DatabaseIfc(ModelView.Ifc4NotAssigned)) { Name = "Plan" }); }
		/// <summary>A styled item of a red surface style, a blue surface style to replace it, and a name.</summary>
		static object[] Ifc5StyledItemAndStyle()
		{
			DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
			// The item and both styles share one database. Red is the style attached now, blue is
			// the replacement, and A fills the third input.
			IfcStyledItem item = new IfcStyledItem(new IfcSurfaceStyle(new IfcSurfaceStyleShading(new IfcColourRgb(db, System.Drawing.Color.Red))));
			return new object[] { new GH_IFCStyledItem(item), new GH_IFCSurfaceStyle(new IfcSurfaceStyle(new IfcSurfaceStyleShading(new IfcColourRgb(db, System.Drawing.Color.Blue)))), "A" };
		}
		/// <summary>A file whose project is classified by a classification with the item A1.</summary>
		static string Ifc5ClassifiedModel()
		{
			DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
			IfcClassification classification = new IfcClassification(db, "C");
			// The reference reaches the classification only through its constructor. The
			// relationship below ties the classification itself to a new project named P.
			new IfcClassificationReference(classification) { Identification = "A1", Name = "A1" };
			new IfcRelAssociatesClassification(classification, new IfcProject(db, "P"));
			string path = TestModel.PathOf("ifc5-classified.ifc");
			// The path comes from TestModel.PathOf and the database writes the file itself. That
			// path is the input ggReadClassification and ggImportClassification_OBSOLETE take.
			db.WriteFile(path);
			return path;
		}
	}
}
