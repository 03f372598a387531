/*
 * Supplies another batch of component cases, along with input builders that make entities only
 * when their delegate runs. Through Ifc4InPlace, those builders use whatever database
 * belvaFenPriority.Instance holds at that moment. Two helpers solve an extra component against a
 * second DatabaseIfc, and case checks call them after the case itself has been solved. One of them
 * also clears that extra component. Its verdict depends on a fixed order: read the shared
 * database, clear, then inspect both databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Rhino.Geometry;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>An input made in the active database when the component is solved.</summary>
		static Func<object> Ifc4InPlace(Func<DatabaseIfc, object> make) { return () => make(belvaFenPriority.Instance.Database); }
		/// <summary>
		/// The classification is always named IFC, and Identification carries the given text, for
		/// example IfcWall or IfcDistributionSystem. The by-classification components receive it.
		/// </summary>
		static Func<object> Ifc4ClassificationReference(string identification) { return Ifc4InPlace(db => new GH_IFCClassificationReference(new IfcClassificationReference(new IfcClassification(db, "IFC")) { Identification = identification })); }
		/// <summary>
		/// A map of one extruded 1 by 1 rectangle of depth 1 on world XY, built with a fresh empty
		/// id list. The mapped-item, stair and window type cases all take it.
		/// </summary>
		static Func<object> Ifc4RepresentationMap() { return Ifc4InPlace(db => new GH_IFCRepresentationMap(new IfcRepresentationMap(new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "R", 1, 1), Plane.WorldXY, 1, new List<int>())))); }
		/// <summary>
		/// A task named T. ggCreateIFCProcessPrecedence and ggCreateIFCRelAssignsToProcess take it
		/// as their first input.
		/// </summary>
		static Func<object> Ifc4Task() { return Ifc4InPlace(db => new GH_IFCTask(new IfcTask(db) { Name = "T" })); }
		static Func<object> Ifc4PipeSegmentType()
		{
			return Ifc4InPlace(db =>
			{
				// A rigid pipe segment type named P, made in the database current when the
				// delegate runs.
				IfcPipeSegmentType type = new IfcPipeSegmentType(db, "P", IfcPipeSegmentTypeEnum.RIGIDSEGMENT);
				// Gives the type a material profile set with one steel circular hollow profile
				// built from 0.05 and 0.005. This way, ggCreateIFCPipeSegmentSS receives a type
				// that already carries a profile.
				type.SetMaterial(new IfcMaterialProfileSet("P", new IfcMaterialProfile("P", new IfcMaterial(db, "Steel"), new IfcCircleHollowProfileDef(db, "P", 0.05, 0.005))));
				return new GH_IFCPipeSegmentType(type);
			});
		}
		/// <summary>A proxy whose body maps two 1 x 1 x 0.02 plates.</summary>
		static Func<object> Ifc4Plates()
		{
			return Ifc4InPlace(db =>
			{
				// One list gathers ids across both solids, the mapped item's operator and the
				// product shape, so every constructor below receives the same list.
				List<int> ids = new List<int>();
				// The same 1 by 1 profile is used twice, each 0.02 thick. The first sits on world
				// XY and the second is lifted to z = 1, leaving a 0.98 gap between the top of one
				// and the bottom of the other.
				IfcRepresentationItem[] plates = { new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "P", 1, 1), Plane.WorldXY, 0.02, ids), new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "P", 1, 1), new Plane(new Point3d(0, 0, 1), Vector3d.ZAxis), 0.02, ids) };
				// Both solids go into one shape representation used as a map. The mapped item
				// places it with an identity operator, so the plates keep their own positions.
				IfcMappedItem item = new IfcMappedItem(IfcRepresentationMap.createShapeRepresentation(plates, ids), IfcCartesianTransformationOperator3D.construct(db, Transform.Identity, ids));
				// The proxy is hosted by a new site named S. ggDeleteIFCProduct and ggDetectPlates
				// both take this product.
				return new GH_IFCBuildingElement(new IfcBuildingElementProxy(new IfcSite(db, "S"), null, IfcProductDefinitionShape.CreateFromItem(item, ids)));
			});
		}
		/// <summary>The component solved beside the case with inputs of another database: its result is made there and cleared from there, and the shared database keeps its entity of the same number.</summary>
		static bool Ifc4MadeAndClearedIn(Grasshopper.Kernel.GH_Component component, Func<DatabaseIfc, object[]> inputs)
		{
			// other always uses IFC4A1, whatever release the shared database has. shared is
			// captured once, so every comparison below uses the same instance.
			DatabaseIfc other = new DatabaseIfc(false, ReleaseVersion.IFC4A1), shared = belvaFenPriority.Instance.Database;
			// Inputs built in other should make output 0 an entity of other. A missing or
			// non-BaseClassIfc output gives null, and the method then returns false.
			BaseClassIfc made = GhHarness.Out(GhHarness.Solve(component, inputs(other)), 0) as BaseClassIfc;
			// Records what the shared database holds at the same step number before clearing. This
			// may be null or an unrelated entity; only its sameness afterwards matters. For
			// example, if made.StepId is 12, whatever shared[12] holds now must still be there
			// after ClearData.
			BaseClassIfc sameNumber = made == null ? null : shared[made.StepId];
			// Must run after sameNumber is read and before the checks below, since the checks
			// measure what clearing changed.
			component.ClearData();
			// All four conditions must hold: a result was made, it belongs to other, its slot in
			// other is now empty, and the shared slot of the same number is unchanged. Together
			// they show that clearing went by step id into the right database only.
			return made != null && made.Database == other && other[made.StepId] == null && shared[made.StepId] == sameNumber;
		}
		/// <summary>A style of the shared database given to an item of another database of the same release is copied there.</summary>
		static bool Ifc4StyleCopiedToTheItemsDatabase()
		{
			// Taking the shared database's release is what makes the copy case apply. A different
			// release would not test the copying path.
			DatabaseIfc other = new DatabaseIfc(false, belvaFenPriority.Instance.Database.Release);
			// makeGoo wraps the solid in a goo suited to it, so the item input carries an entity
			// that lives in other.
			object item = GH_IFCRepresentationItem.makeGoo(new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(other, "R", 1, 1), Plane.WorldXY, 1, new List<int>()));
			// The red style is made in the shared database. The check passes only if output 0 is
			// an IfcStyledItem whose every style sits in other. TrueForAll is also true when
			// Styles is empty.
			return GhHarness.Out(GhHarness.Solve(new ggCreateIFCStyledItem(), item, Ifc4Red(belvaFenPriority.Instance.Database)), 0) is IfcStyledItem s && s.Styles.TrueForAll(x => x.Database == other);
		}
		/// <summary>
		/// The site is made in whichever database is passed, so MadeAndCleared lambdas call it with
		/// the other database.
		/// </summary>
		static object Ifc4Site(DatabaseIfc db) { return new GH_IFCSite(new IfcSite(db, "S")); }
		/// <summary>
		/// Called with the other database inside lambdas, or through Ifc4InPlace(Ifc4Red) to make
		/// the style in the shared database when the case is solved.
		/// </summary>
		static object Ifc4Red(DatabaseIfc db) { return new GH_IFCSurfaceStyle(new IfcSurfaceStyle(new IfcSurfaceStyleShading(new IfcColourRgb(db, Color.Red)))); }
		/// <summary>A connection condition of no particular kind (the model holds none of the schema's kinds).</summary>
		sealed class Ifc4ConnectionCondition : IfcStructuralConnectionCondition { }
		/// <summary>
		/// Some checks go well past output 0. ggDeleteIFCProduct solves a second instance on the
		/// same item with true. It then expects no errors, the product still at its step id and its
		/// owner history marked DELETED. ggMorphToIFCBuildingElementProxy expects the wall's step
		/// id to now hold the proxy. The revolved solid turns π/2 about the line from (1,5,0) to
		/// (1,10,0), and its arc must run from the origin to (1,0,1) within 1e-9.
		/// ggCreateIFCSpaceCommonPset passes 20.0 and 18.0, so the gross planned area must exceed
		/// the net.
		/// </summary>
		static readonly Case[] s_ifc4 = {
			Inputs("ggAlignmentCantSegmentNonProjectedPlane", null, 0.5),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentHorizontal", "H", null, null, null, new object[] { typeof(IfcAlignmentHorizontalSegment) }).Then(c => ((IfcAlignmentHorizontal)GhHarness.Out(c, 0)).Name == "H"),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentHorizontalCurve"),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentVerticalCurveSegments", typeof(IfcAlignmentHorizontal), null, null, null, null, new PolylineCurve(new[] { new Point3d(0, 10, 0), new Point3d(50, 10.5, 0), new Point3d(100, 10, 0) })),
			Inputs("ggCreateCurveMembEndParameters", null, (Func<object>)(() => new GH_IFCEntity(new Ifc4ConnectionCondition())))
				.Then(c => (GhHarness.Out(c, 0) as IfcStructuralCurveMember.ExtremityAttributes)?.StructuralConnectionCondition is Ifc4ConnectionCondition),
			Inputs("ggCreateIFCBuildingStorey", typeof(IfcSite), null, "Level One", 3.0, "0f7a9b6c-2d4e-4f10-8a3b-5c6d7e8f9a01")
				.Then(c => c.Params.Input[4].Name == "Guid" && GhHarness.Out(c, 0) is IfcBuildingStorey s && s.LongName == "Level One" && s.Guid == new Guid("0f7a9b6c-2d4e-4f10-8a3b-5c6d7e8f9a01") && s.Decomposes.RelatingObject is IfcSite),
			Inputs("ggCreateIFCDuctSegmentSS", typeof(IfcBuildingStorey), (Func<object>)(() => new GH_IFCElemParams(new ElementParams(Guid.Empty, "D-1", "", "", ""))), new ResultOf("ggCreateIFCDuctSegmentType"), new LineCurve(Point3d.Origin, new Point3d(5, 0, 0)))
				.Then(c => c.Params.Input[0].Name == "Host" && c.Params.Input[1].Name == "Parameters" && GhHarness.Out(c, 0) is IfcDuctSegment d && d.Name == "D-1"),
			Inputs("ggCreateIfcRigidOperation", null, null, 1.5, 2.5, 7.25).Then(c => c.Params.Input[4].Name == "Height" && GhHarness.Out(c, 0) is IfcRigidOperation r && r.Height == 7.25),
			Inputs("ggCreateIFCMappedItem", Ifc4RepresentationMap()),
			Inputs("ggCreateIFCMappedItemCTO", Ifc4RepresentationMap()),
			Inputs("ggCreateIFCPipeSegmentSS", typeof(IfcBuildingStorey), null, Ifc4PipeSegmentType(), new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))).Then(c => GhHarness.Out(c, 0) is IfcProduct p && Equals(p.getHost(), Ifc3In(c, "Container"))),
			Inputs("ggCreateIFCProcessPrecedence", Ifc4Task()),
			Inputs("ggCreateIFCRelAssignsToProcess", Ifc4Task(), typeof(IfcWall)),
			Inputs("ggCreateIFCRoadPart", null, null, null, null, null, Ifc4InPlace(db => GH_IFCRepresentationItem.makeGoo(new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "R", 1, 1), Plane.WorldXY, 1, new List<int>()))))
				.Then(c => GhHarness.Out(c, 0) is IfcProduct p && p.Representation != null && Ifc4MadeAndClearedIn(new ggCreateIFCRoadPart(), db => new object[] { Ifc4Site(db), null, "Part" })),
			Inputs("ggCreateIFCShape2_OBSOLETE", Brep.CreateFromBox(UnitBox())).Then(c => Ifc4MadeAndClearedIn(new ggCreateIFCShape2_OBSOLETE(), db => new object[] { Brep.CreateFromBox(UnitBox()), null, null, null, null, null, null, null, null, new GH_IFCEntity(new IfcSite(db, "S")) })),
			Inputs("ggCreateIFCShape_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSlabStandardCase", typeof(IfcBuildingStorey), null, null, null, Rectangle()),
			Inputs("ggCreateIFCSlabStandardCaseSS2_OBSOLETE", typeof(IfcBuildingStorey), null, null, null, null, Rectangle()),
			Inputs("ggCreateIFCSlabStandardCaseSS_OBSOLETE", typeof(IfcBuildingStorey), null, null, null, null, Rectangle()),
			Inputs("ggCreateIFCSlabType", null, typeof(IfcMaterialLayer)),
			Inputs("ggCreateIFCSolidModel", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelMesh", Tetrahedron()),
			Inputs("ggCreateIFCSolidModelSS2_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS3_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS4_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS5_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModel_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSpaceCommonPset", "S01", false, 20.0, 18.0, true, true).Then(c => GhHarness.Out(c, 0) is IfcPropertySet s && ((IfcPropertySingleValue)s.HasProperties["GrossPlannedArea"]).NominalValue is IfcMeasureValue gross && ((IfcPropertySingleValue)s.HasProperties["NetPlannedArea"]).NominalValue is IfcMeasureValue net && gross.Measure > net.Measure),
			Inputs("ggCreateIFCSpaceOccupancyRequirementsPset", "Office", 4, 4, 2.0, 0.5, 8.0, false).Then(c => GhHarness.Out(c, 0) is IfcPropertySet s && ((IfcPropertySingleValue)s.HasProperties["MaximumPersonSeats"]).NominalValue is IfcCountMeasure),
			Inputs("ggCreateIFCSpaceThermalRequirementsPset", 24.0, 20.0, null, null, null, 1.5, 2.5).Then(c => GhHarness.Out(c, 0) is IfcPropertySet s && ((IfcPropertySingleValue)s.HasProperties["MechanicalHeatingDesignAirflowRate"]).NominalValue is IfcVolumetricFlowRateMeasure && ((IfcPropertySingleValue)s.HasProperties["MechanicalHeatingDesignCapacityPower"]).NominalValue is IfcPowerMeasure),
			Inputs("ggCreateIFCStairFlightType", null, Ifc4RepresentationMap(), null, null, "A"),
			Inputs("ggCreateIFCStairType", null, Ifc4RepresentationMap(), null, null, "A"),
			Inputs("ggCreateIFCStructuralLoadPlanar", typeof(IfcStructuralLoadCase), null, null, Ifc4InPlace(db => new GH_IFCStructuralSurfaceMember(new IfcStructuralSurfaceMember(new IfcStructuralAnalysisModel(new IfcSite(db, "S"), "M", IfcAnalysisModelTypeEnum.LOADING_3D), IfcStructuralSurfaceMemberTypeEnum.SHELL, 0.2)))),
			Inputs("ggCreateIFCStructuralPointConnection", typeof(IfcStructuralAnalysisModel), null, null, null, null, null, "0f7a9b6c-2d4e-4f10-8a3b-5c6d7e8f9a02")
				.Then(c => GhHarness.Out(c, 0) is IfcStructuralPointConnection p && p.Guid == new Guid("0f7a9b6c-2d4e-4f10-8a3b-5c6d7e8f9a02")),
			Inputs("ggCreateIFCStyledItem", null, Ifc4InPlace(Ifc4Red))
				.Then(c => Ifc4MadeAndClearedIn(new ggCreateIFCStyledItem(), db => new object[] { new GH_IFCBuildingElement(new IfcBuildingElementProxy(new IfcSite(db, "S"), null, IfcProductDefinitionShape.CreateFromItem(new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "R", 1, 1), Plane.WorldXY, 1, new List<int>()), new List<int>()))), Ifc4Red(db) }) && Ifc4StyleCopiedToTheItemsDatabase()),
			Inputs("ggCreateIFCSurfaceOfRevolution", new PolylineCurve(new[] { new Point3d(2, 0, 0), new Point3d(3, 0, 0), new Point3d(3, 0, 1) }), new Line(Point3d.Origin, new Point3d(0, 0, 5))),
			Inputs("ggCreateIFCSurfaceStyleRefraction", 1.5, 60.0),
			Inputs("ggCreateIFCSystemByClassification", null, Ifc4ClassificationReference("IfcDistributionSystem")),
			Inputs("ggCreateIFCTessellatedFaceSet", Tetrahedron()),
			Inputs("ggCreateIFCTrimmedCurve", null, 0.0, 2.0).Then(c => GhHarness.Out(c, 0) is IfcTrimmedCurve t && Equals(t.Trim2?.ParameterValue, Ifc3In(c, "Trim2"))),
			Inputs("ggCreateIFCTypeObjectByClassification", Ifc4ClassificationReference("IfcWall")),
			Inputs("ggCreateIFCWallSS3", typeof(IfcBuildingStorey), null, null, typeof(IfcExtrudedAreaSolid)),
			Inputs("ggCreateIFCWallStandardCase", typeof(IfcBuildingStorey), typeof(IfcWallType), 3.0, null, new LineCurve(Point3d.Origin, new Point3d(5, 0, 0)), 0.2),
			Inputs("ggCreateIFCWallStandardCase_OBSOLETE", typeof(IfcBuildingStorey), null, typeof(IfcWallType), 3.0, null, new LineCurve(Point3d.Origin, new Point3d(5, 0, 0)), 0.2),
			Inputs("ggCreateIFCWallType", null, typeof(IfcMaterialLayer)),
			Inputs("ggCreateIFCWallTypeSS", null, typeof(IfcMaterialLayer), "Wall A", "Cavity wall").Then(c => GhHarness.Out(c, 0) is IfcWallType t && Equals(t.Name, Ifc3In(c, "Name")) && Equals(t.Description, Ifc3In(c, "Description"))),
			Inputs("ggCreateIFCWindowMaterialProperties", typeof(IfcMaterial), typeof(IfcMaterial)),
			Inputs("ggCreateIFCWindowTypeRep", null, Ifc4RepresentationMap()),
			Inputs("ggCreateIFCWorkPlan", typeof(IfcProject)),
			Inputs("ggCreateIFCWorkSchedule", typeof(IfcProject), null, null, null, null, null, null, null, null, new DateTime(2024, 1, 2)),
			Inputs("ggCreateIfcTransitionCurveSegment2D_OBSOLETE", null, null, null, null, null, null, (int)IfcTransitionCurveType.CLOTHOIDCURVE),
			Inputs("ggDeleteIFCProduct", Ifc4Plates(), false).Then(c => Ifc3In(c, "IFC") is IfcProduct p && p.Database[p.StepId] == p
				&& GhHarness.Errors(GhHarness.Solve(new ggDeleteIFCProduct(), c.Params.Input[0].VolatileData.AllData(true).Cast<object>().First(), true)).Length == 0 && p.Database[p.StepId] == p && p.OwnerHistory.ChangeAction == IfcChangeActionEnum.DELETED),
			Inputs("ggDetectPlates", Ifc4Plates()),
			Inputs("ggDimensionStyle", "Default"),
			Inputs("ggDispatchElementsToModels", typeof(IfcBuildingStorey), new GH_IFCDelegate<IfcElement, string>("class", e => e.StepClassName), new GH_IFCDelegate<IfcElement, bool>("all", e => true)),
			Inputs("ggFacetedBrep", Brep.CreateFromBox(UnitBox()), 0.001),
			Inputs("ggMorphToIFCBuildingElementProxy", Ifc4InPlace(db => new GH_IFCBuildingElement(new IfcWall(db) { Name = "W" })))
				.Then(c => Ifc3In(c, "Building Element") is IfcWall w && GhHarness.Out(c, 0) is IfcBuildingElementProxy p && p.Name == "W" && w.Database[w.StepId] == p),
			Inputs("ggReplaceOrAddProperty").Then(c => c.Params.Output[0].Name == "Property Set" && GhHarness.Out(c, 0) is IfcPropertySet),
			Inputs("prireVikElement_OBSOLETE", Ifc4InPlace(db => { IfcBuildingElementProxy a = new IfcBuildingElementProxy(db) { Tag = "T-7" }; new IfcRelConnectsElements(a, new IfcBuildingElementProxy(db) { Name = "B" }); return GH_IFCElement.Convert(a); }))
				.Then(c => Equals(GhHarness.Out(c, 7), "T-7") && GhHarness.Out(c, 12) is IfcBuildingElementProxy b && b.Name == "B"),
			Inputs("prireVikElement2_OBSOLETE", Ifc4InPlace(db => { IfcBuildingElementProxy a = new IfcBuildingElementProxy(db); new IfcRelCoversBldgElements(a, new IfcCovering(db) { Name = "C" }); return GH_IFCElement.Convert(a); }))
				.Then(c => Labelled(c.Params.Output, "HasCoverings") is IfcCovering covering && covering.Name == "C"),
			Inputs("ggCreateIFCRevolvedAreaSolid", typeof(IfcProfileDef), new Line(new Point3d(1, 5, 0), new Point3d(1, 10, 0)), Math.PI / 2)
				.Then(c => GhHarness.Out(c, 0) is IfcRevolvedAreaSolid s && s.GetTransformedArc(Transform.Identity) is Arc arc && arc.StartPoint.DistanceTo(Point3d.Origin) < 1e-9 && arc.EndPoint.DistanceTo(new Point3d(1, 0, 1)) < 1e-9),
		};
	}
}
