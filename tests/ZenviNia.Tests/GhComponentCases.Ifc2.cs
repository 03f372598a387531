/*
 * Test cases for the IFC-creating Grasshopper components, added to the partial GhComponentTests
 * class through the s_ifc2 table. Each Inputs entry names a component and lists its input values
 * in input order: a literal, a type, a ResultOf another component, or a Func called to build the
 * value. Then adds a check run on the solved component. The static helpers below serve those
 * checks: some solve a second component beside the case, reusing the case's first input value or
 * the shared belvaFenPriority.Instance.Database, and compare outputs, input labels or property
 * values. Ifc2BlockLayer also writes a layer, block definition and instance into the active Rhino
 * document.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>
		/// Cannot entries carry a reason instead of inputs, and some entries put a ReleaseVersion
		/// before the component name. A Then check often combines Ifc2Labels with output fields.
		/// For example, Ifc2Labels(c, 4, "End Cant Left", "Start Cant Right", "End Cant Right")
		/// requires inputs 4, 5 and 6 to carry those names in that order. The glazing case passes
		/// "TOP" once and requires it to land in WindowPanelPosition, not FrameOrientation, while
		/// Operation stays null.
		/// </summary>
		static readonly Case[] s_ifc2 = {
			Cannot("ggCreateIFCBridgePart_OBSOLETE", "deprecated stub: its code only reports the deprecation"),
			Cannot("ggCreateIFCFacilityPartCommon", "deprecated stub: its code only reports the deprecation"),
			Cannot("ggCreateIFCRailwayPart_OBSOLETE", "deprecated stub: its code only reports the deprecation"),
			Cannot("ggCreateIFCMarinePart", "its code only reports that the entity is not in the schema"),
			Inputs("ggCreateIFCConnectionSurfaceGeometry", typeof(IfcFaceBasedSurfaceModel)),
			Inputs("ggCreateIFCCostSchedule", null, s_ifc1GlobalId, "Tender 2024", "Priced tender", null, null, "Issued", new DateTime(2024, 1, 2))
				.Then(c => GhHarness.Out(c, 0) is IfcCostSchedule s && s.GlobalId == (string)Ifc1In(c, "GUID") && s.Name == (string)Ifc1In(c, "Name") && s.Description == (string)Ifc1In(c, "Description") && s.Status == (string)Ifc1In(c, "Status")),
			Inputs("ggCreateIFCCovering", null, null, typeof(IfcCoveringType)),
			Inputs("ggCreateIFCCoveringType", null, typeof(IfcMaterialLayerSet)),
			Inputs("ggCreateIFCCsgSolid", typeof(IfcBooleanResult)),
			Inputs("ggCreateIFCCurtainWallType", typeof(IfcMaterialLayerSet)),
			Inputs("ggCreateIFCCurtainWallStandardCaseAC", null, null, new ResultOf("ggCreateIFCCurtainWallType")),
			Inputs("ggCreateIFCCurtainWallCommonPset", "Reflective", "A", "2HR", true, "A", 1.5, false).Then(c => Ifc2Labels(c, 6, "IsExternal") && false.Equals(Ifc2Property(GhHarness.Out(c, 0), "IsExternal"))),
			Inputs("ggCreateIFCCurveBasedElement", null, null, typeof(GH_IFCBeamType)),
			Inputs("ggCreateIFCCurveSegment", null, null, typeof(IfcLengthMeasure), typeof(IfcLengthMeasure)),
			Inputs("ggCreateIFCDiscreteAccessoryType", null, null, null, "A", null, "Type", "Tag", "Element type").Then(c => GhHarness.Out(c, 0) is IfcDiscreteAccessoryType t && t.Tag == "Tag" && t.ElementType == "Element type"),
			Inputs("ggCreateIFCDistributionPort", typeof(GH_IFCDistributionElement)),
			Inputs("ggCreateIFCDoorCommonPset", "A", null, null, null, null, null, null, null, true, "Rw 32 dB", "EI 30").Then(c => true.Equals(Ifc2Property(GhHarness.Out(c, 0), "SmokeStop")) && "Rw 32 dB".Equals(Ifc2Property(GhHarness.Out(c, 0), "AcousticRating")) && "EI 30".Equals(Ifc2Property(GhHarness.Out(c, 0), "FireRating"))),
			Inputs("ggCreateIFCDoorTypeSS", null, null, null, null, null, null, "A"),
			Inputs("ggCreateIFCDoorWindowShadingTypePset", 0.5, 0.0, 0.4, 0.0).Then(c => GhHarness.Out(c, 0) is IfcPropertySet s && ((IfcPropertySingleValue)s.HasProperties["MaxSlatsAngle"]).NominalValue is IfcPlaneAngleMeasure && ((IfcPropertySingleValue)s.HasProperties["MaterialReflectionPercentage"]).NominalValue is IfcNormalisedRatioMeasure && ((IfcPropertySingleValue)s.HasProperties["SolarTransmittance"]).NominalValue is IfcNormalisedRatioMeasure),
			Inputs("ggCreateIFCEdge", (Func<object>)(() => Ifc2Vertex(0, 0)), (Func<object>)(() => Ifc2Vertex(5, 0))),
			Inputs("ggCreateIFCElementByMappedPart", null, new ResultOf("ggCreateIFCDoorTypeSS")),
			Inputs("ggCreateIFCExtrudedAreaSS", Rectangle(), new Vector3d(0, 0, 3)).Then(c => GhHarness.Out(c, 0) is IfcExtrudedAreaSolid e && e.SweptArea is IfcRectangleProfileDef r && r.XDim == 4 && r.YDim == 2),
			Inputs("ggCreateIFCExtrudedAreaSS3", Rectangle(), Plane.WorldXY, 3.0).Then(c => GhHarness.Out(c, 0) is IfcExtrudedAreaSolid && Ifc2BoxGivesNoProfile()),
			Inputs("ggCreateIFCFace", (Func<object>)(() => new[] { Ifc2Vertex(0, 0), Ifc2Vertex(4, 0), Ifc2Vertex(0, 2) })),
			Inputs("ggCreateIFCElementQuantitySS_OBSOLETE", null, "Quantities", 1.5, null, null, null, typeof(IfcElement)).Then(c => Ifc2Labels(c, 1, "Description") && GhHarness.Out(c, 0) is IfcElementQuantity q && q.Description == "Quantities"),
			Inputs("ggCreateIFCElementQuantity_OBSOLETE", null, "Quantities", "Measured", 1.5, null, null, null, null, typeof(IfcElement)).Then(c => Ifc2Labels(c, 1, "Description", "Method of Measurement") && GhHarness.Out(c, 0) is IfcElementQuantity q && q.Description == "Quantities" && q.MethodOfMeasurement == "Measured"),
			Inputs("ggCreateIFCElementsByLayerBlocks", typeof(IfcBuildingStorey), (Func<object>)Ifc2BlockLayer),
			Inputs("ggCreateIFCElementsByLayerBlocks_OBSOLETE", typeof(IfcBuildingStorey), (Func<object>)Ifc2BlockLayer),
			Inputs("ggCreateIFCExternalReferenceRelationship", null, null, null, typeof(IfcMaterial)),
			Inputs("ggCreateIFCExternallyDefinedHatchStyle", "hatch.pat", "Hatch", "ANSI31").Then(c => GhHarness.Out(c, 0) is IfcExternallyDefinedHatchStyle s && s.Location == "hatch.pat" && s.Name == "Hatch" && s.Identification == "ANSI31"),
			Inputs("ggCreateIFCFillAreaStyle", null, typeof(IfcExternallyDefinedHatchStyle)),
			Inputs("ggCreateIFCFlowSegment", typeof(IfcBuildingStorey), null, typeof(IfcFlowSegmentType), new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))).Then(Ifc2DuctAlongAnArc),
			Inputs("ggCreateIFCFooting", typeof(IfcExtrudedAreaSolid), "Pad", typeof(IfcBuildingStorey)).Then(c => Ifc2Labels(c, 1, "Footing Name", "Location") && GhHarness.Out(c, 0) is IfcFooting f && f.Name == "Pad"),
			Inputs("ggCreateIFCFlowElements", typeof(IfcBuildingStorey), new PolylineCurve(new[] { Point3d.Origin, new Point3d(5, 0, 0), new Point3d(5, 5, 0) }), typeof(IfcPipeSegmentType), typeof(IfcPipeFittingType)),
			Inputs("ggCreateIFCGeometricSet", typeof(IfcCurve)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentHorizontalSegment"),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentVertical", null, null, null, null, typeof(IfcAlignmentVerticalSegment)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentVerticalSegment", null, 10.0, 2.0, 50.0, 3.0, null, null, 2).Then(c => GhHarness.Out(c, 0) is IfcAlignmentVerticalSegment s && s.StartDistAlong == 10 && s.HorizontalLength == 50 && s.StartHeight == 2 && s.StartGradient == 0.02 && Ifc2ArcRisesToItsRadius(c)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentCantSegment", typeof(IfcAlignment), 10.0, 0.01, 50.0, 0.02, 0.03, 0.04).Then(c => Ifc2Labels(c, 4, "End Cant Left", "Start Cant Right", "End Cant Right") && GhHarness.Out(c, 0) is IfcAlignmentCantSegment s && s.StartDistAlong == 10 && s.HorizontalLength == 50 && s.StartCantLeft == 0.01 && s.EndCantLeft == 0.02 && s.StartCantRight == 0.03 && s.EndCantRight == 0.04),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentCant", null, null, null, null, new ResultOf("ggCreateIFCIfcAlignmentCantSegment"), 1.5).Then(c => Ifc2Labels(c, 5, "Rail Head Distance") && GhHarness.Out(c, 0) is IfcAlignmentCant a && a.RailHeadDistance == 1.5),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcReferent", typeof(IfcAlignment), null, "Referent", "At the start", "3f2504e0-4f89-11d3-9a0c-0305e82c3301").Then(c => Ifc2Labels(c, 0, "Alignment", "Object Placement", "Name", "Description", "GlobalId") && GhHarness.Out(c, 0) is IfcReferent r && r.Name == "Referent" && r.Description == "At the start" && r.Guid == new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301")),
			Inputs("ggCreateIFCMaterial").Then(c => Ifc2MaterialClearsFromItsPropertiesDatabase()),
			Inputs("ggCreateIFCMaterialCommonPset", null, 0.018),
			Inputs("ggCreateIFCMaterialDefinitionRepresentation", null, null, null, typeof(IfcStyledItem)),
			Inputs("ggCreateIFCMaterialLayerSet", typeof(IfcMaterialLayer)),
			Inputs("ggCreateIFCOpeningElementSS_OBSOLETE", typeof(IfcExtrudedAreaSolid)),
			Inputs("ggCreateIFCPlateStandardCaseCL_OBSOLETE", null, null, null, Rectangle()),
			Inputs("ggCreateIFCPlateStandardCase_OBSOLETE", null, null, null, null, null, Rectangle()),
			Inputs("ggCreateIFCDistributionSystem", null, null, null, "System", "Heating", "Heating system", "Loop").Then(c => Ifc2Labels(c, 3, "Name", "Description", "LongName", "ObjectType") && GhHarness.Out(c, 0) is IfcDistributionSystem s && s.Name == "System" && s.Description == "Heating" && s.LongName == "Heating system" && s.ObjectType == "Loop"),
			Inputs("ggCreateIFCDistributionSystem_OBSOLETE", null, null, null, "System", "Heating", "Heating system", null, "Loop").Then(c => Ifc2Labels(c, 3, "Name", "Description", "LongName", "PredefinedType", "ObjectType") && GhHarness.Out(c, 0) is IfcDistributionSystem s && s.Name == "System" && s.Description == "Heating" && s.LongName == "Heating system" && s.ObjectType == "Loop"),
			Inputs("ggCreateIFCDoorLiningProperties", null, null, null, null, null, null, null, null, 0.1, 0.2, 0.3).Then(c => GhHarness.Out(c, 0) is IfcDoorLiningProperties p && p.LiningOffset == 0.1 && p.ThresholdOffset == 0.2 && p.TransomOffset == 0.3),
			Inputs("ggCreateIFCDoorWindowGlazingTypePset", 0.07, null, null, null, null, "TOP", true, false, true, false, 50.0, null, null, null, -10.0, null, null, 30.0).Then(c => Ifc2Property(GhHarness.Out(c, 0), "FrameOrientation") is string f && f != "TOP"
				&& Ifc2Property(GhHarness.Out(c, 0), "Operation") == null && "TOP".Equals(Ifc2Property(GhHarness.Out(c, 0), "WindowPanelPosition")) && 0.07.Equals(Ifc2Property(GhHarness.Out(c, 0), "FrameDepth"))
				&& GhHarness.Out(c, 0) is IfcPropertySet s && ((IfcPropertySingleValue)s.HasProperties["LiningDepth"]).NominalValue is IfcPositiveLengthMeasure && ((IfcPropertySingleValue)s.HasProperties["LiningOffset"]).NominalValue is IfcLengthMeasure && ((IfcPropertySingleValue)s.HasProperties["ConstructionSymmetricalOperationAngle"]).NominalValue is IfcPlaneAngleMeasure && false.Equals(Ifc2Property(GhHarness.Out(c, 0), "HasSymmetricalSashOperation")) && true.Equals(Ifc2Property(GhHarness.Out(c, 0), "PlusMinusSashOperation")) && false.Equals(Ifc2Property(GhHarness.Out(c, 0), "LiningSwitchOn"))),
			Inputs("ggCreateIFCFacility", typeof(IfcSite), "Facility", "Port facility", "3f2504e0-4f89-11d3-9a0c-0305e82c3301", "Port", typeof(IfcExtrudedAreaSolid)).Then(c => GhHarness.Out(c, 0) is IfcSpatialStructureElement f && f.Name == "Facility" && f.Description == "Port facility" && f.Guid == new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301") && f.ObjectType == "Port" && f.Representation != null && Ifc2Labels(c, 0, "Host") && f.Decomposes?.RelatingObject is IfcSite && Ifc1MappedItemCleared(new ggCreateIFCFacility())),
			Inputs("ggCreateIFCFacilityPart", null, null, null, null, null, typeof(IfcExtrudedAreaSolid)).Then(c => (GhHarness.Out(c, 0) as IfcProduct)?.Representation != null),
			Inputs("ggCreateIFCMarineFacility", null, null, null, null, null, typeof(IfcExtrudedAreaSolid)).Then(c => (GhHarness.Out(c, 0) as IfcProduct)?.Representation != null),
			Inputs("ggCreateIFCFacilityPart_OBSOLETE", null, "Deck", "Part", "Deck part", "Upper deck", typeof(IfcExtrudedAreaSolid), "3f2504e0-4f89-11d3-9a0c-0305e82c3301", null, typeof(IfcBuildingStorey)).Then(c => GhHarness.Out(c, 0) is IfcSpatialStructureElement p && p.ObjectType == "Deck" && p.Name == "Part" && p.LongName == "Deck part" && p.Description == "Upper deck" && p.Guid == new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301") && p.Representation != null && p.Decomposes?.RelatingObject is IfcBuildingStorey
				&& Ifc4MadeAndClearedIn(new ggCreateIFCFacilityPart_OBSOLETE(), db => new object[] { null, null, null, null, null, null, null, null, Ifc4Site(db) })),
			Inputs("ggCreateIFCRailwayPart", null, "Track", "Part", "Track part", "Main track", typeof(IfcExtrudedAreaSolid), "3f2504e0-4f89-11d3-9a0c-0305e82c3301").Then(c => GhHarness.Out(c, 0) is IfcSpatialStructureElement p && p.ObjectType == "Track" && p.Name == "Part" && p.LongName == "Track part" && p.Description == "Main track" && p.Guid == new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301") && p.Representation != null
				&& Ifc4MadeAndClearedIn(new ggCreateIFCRailwayPart(), db => new object[] { Ifc4Site(db) })),
			Inputs("ggCreateIFCFootingType", null, typeof(IfcRepresentationMap), null, "Footing", "Pad footing", "Pad").Then(c => GhHarness.Out(c, 0) is IfcFootingType t && t.Name == "Footing" && t.Description == "Pad footing"),
			Inputs("ggCreateIFCOpening", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuilding)).Then(c => (GhHarness.Out(c, 0) as IfcOpeningElement)?.Representation != null),
			Inputs("ggCreateIFCDoor", typeof(IfcExtrudedAreaSolid), "Front door", typeof(IfcBuildingStorey)).Then(c => Ifc2Labels(c, 1, "Door Name", "Location") && GhHarness.Out(c, 0) is IfcDoor d && d.Name == "Front door"),
			Inputs("ggCreateIFCProduct", typeof(IfcBuildingStorey), "IfcBeam", null, null, null, null, typeof(IfcExtrudedAreaSolid), typeof(IfcMaterial)).Then(c => Ifc2Labels(c, 0, "Host") && Ifc2Labels(c, 5, "Object placement", "Representation", "Material") && GhHarness.Out(c, 0) is IfcElement e && e.Representation != null && e.MaterialSelect != null),
			Inputs("ggCreateIFCDoorPanelProperties", null, "Panel").Then(c => GhHarness.Out(c, 0) is IfcDoorPanelProperties p && p.Name == "Panel"),
			Inputs("ggCreateIFCElementAssembly", typeof(IfcBuildingStorey), null, (Func<object>)(() => new GH_IFCElementAssemblyType(new IfcElementAssemblyType(belvaFenPriority.Instance.Database, "Truss", IfcElementAssemblyTypeEnum.TRUSS))), 0).Then(c => GhHarness.Out(c, 0) is IfcElementAssembly a && a.AssemblyPlace == IfcAssemblyPlaceEnum.SITE && a.RelatingType() is IfcElementAssemblyType && Ifc2Labels(c, 0, "Host")),
			Inputs("ggCreateIFCDocumentInformation", null, null, null, null, null, null, null, typeof(IfcOrganization), new object[] { typeof(IfcOrganization) }).Then(c => GhHarness.Out(c, 0) is IfcDocumentInformation d && d.DocumentOwner is IfcOrganization && d.Editors.Count == 1),
			Inputs("ggCreateIFCPset_RoofCommon", null, null, null, null, null, null, true).Then(c => Ifc2Labels(c, 6, "IsExternal") && GhHarness.Out(c, 0) is Pset_RoofCommon p && p.IsExternal),
			Inputs("ggGeometryConvertOptions2_OBSOLETE", null, null, null, null, null, null, null, null, 25.0).Then(c => Ifc2Labels(c, 8, "Max Arc Radius") && GhHarness.Out(c, 0) is IfcRepresentationItem.GeometryToIfcOptions o && o.MaxArcRadius == 25 && double.IsNaN(o.TargetExtrusionDepth)),
		};
		/// <summary>Whether the inputs from the first given carry these labels.</summary>
		static bool Ifc2Labels(GH_Component c, int first, params string[] labels) { return labels.Select((l, i) => c.Params.Input[first + i].Name == l).All(x => x); }
		/// <summary>The value of the single-value property of this name in the property set.</summary>
		/// <summary>A circular arc segment solved beside the case, from the same alignment, whose End Height is its radius: it rises, so it is made.</summary>
		static bool Ifc2ArcRisesToItsRadius(GH_Component c)
		{
			// Solves a second vertical segment from the first value the case's first input
			// received, so both segments hang off the same alignment object. The inputs 10, 499,
			// 50 and 500 are followed by the CIRCULARARC member passed as an int, the form the
			// type input is given in the case itself.
			GH_Component arc = GhHarness.Solve(new ggCreateIFCIfcAlignmentVerticalSegment(), c.Params.Input[0].VolatileData.AllData(true).Cast<object>().First(), 10.0, 499.0, 50.0, 500.0, 500.0, 500.0, (int)IfcAlignmentVerticalSegmentTypeEnum.CIRCULARARC);
			// Passes only if the arc was actually produced and kept 499 as its start height; a
			// null output fails the pattern match.
			return GhHarness.Out(arc, 0) is IfcAlignmentVerticalSegment s && s.StartHeight == 499;
		}
		/// <summary>A duct segment type and an arc solved beside the case, in its container: a duct segment along the arc.</summary>
		static bool Ifc2DuctAlongAnArc(GH_Component c)
		{
			// The duct type is built in the shared database rather than a fresh one, so it lives
			// alongside the entities the harness made for the case.
			DatabaseIfc db = belvaFenPriority.Instance.Database;
			// A rigid duct segment type named "D", created before its material so that SetMaterial
			// can attach to it.
			IfcDuctSegmentType type = new IfcDuctSegmentType(db, "D", IfcDuctSegmentTypeEnum.RIGIDSEGMENT);
			// Gives the type a material profile set whose profile is a 0.3 by 0.2 rectangle in
			// steel, so the component has a cross-section to sweep along the curve.
			type.SetMaterial(new IfcMaterialProfileSet("D", new IfcMaterialProfile("D", new IfcMaterial(db, "Steel"), new IfcRectangleProfileDef(db, "D", 0.3, 0.2))));
			// Reuses the storey from the case's first input. The arc runs through (0,0), (5,5) and
			// (10,0): the circle through those points has centre (5,0) and radius 5, so the path
			// is a half circle rather than the straight line the case itself uses.
			GH_Component duct = GhHarness.Solve(new ggCreateIFCFlowSegment(), c.Params.Input[0].VolatileData.AllData(true).Cast<object>().First(), null, new GH_IFCDuctSegmentType(type), new ArcCurve(new Arc(Point3d.Origin, new Point3d(5, 5, 0), new Point3d(10, 0, 0))));
			// Requires both that no error message was raised and that the output is a duct
			// segment; a warning alone does not fail the check.
			return GhHarness.Errors(duct).Length == 0 && GhHarness.Out(duct, 0) is IfcDuctSegment;
		}
		/// <summary>A box (six faces, so no one planar profile) solved beside the case: a warning and no solid, not an error.</summary>
		static bool Ifc2BoxGivesNoProfile()
		{
			// The box Brep has six faces, so no single planar profile can be taken from it; the
			// plane and depth match the case's own inputs.
			GH_Component box = GhHarness.Solve(new ggCreateIFCExtrudedAreaSS3(), Brep.CreateFromBox(UnitBox()), Plane.WorldXY, 3.0);
			// The expected outcome is a warning with a null output. Any error message, or a
			// missing warning, or a produced solid fails the check.
			return GhHarness.Errors(box).Length == 0 && box.RuntimeMessages(GH_RuntimeMessageLevel.Warning).Any() && GhHarness.Out(box, 0) == null;
		}
		/// <summary>A material solved beside the case with properties of another database is made there, and cleared from there: the shared database keeps its entity of the same number.</summary>
		static bool Ifc2MaterialClearsFromItsPropertiesDatabase()
		{
			// A separate IFC4A1 database, distinct from the singleton the harness uses, so the
			// test can tell which database the component writes into.
			DatabaseIfc other = new DatabaseIfc(false, ReleaseVersion.IFC4A1), shared = belvaFenPriority.Instance.Database;
			// The properties wrap a material that belongs to the other database and carry an empty
			// property array; only their owning database matters here.
			GH_IFCEntity properties = new GH_IFCEntity(new IfcMaterialProperties("Properties", new IfcProperty[0], new IfcMaterial(other, "Concrete")));
			// The properties go in as the fourth input, after the name and two empty inputs.
			GH_Component material = GhHarness.Solve(new ggCreateIFCMaterial(), "Grout", null, null, properties);
			// Cast directly, so a missing or differently typed output throws instead of returning
			// false.
			IfcMaterial grout = (IfcMaterial)GhHarness.Out(material, 0);
			// Read before ClearData. That way the later comparison detects whether clearing
			// removed or replaced whatever the shared database holds under the same step number.
			BaseClassIfc sameNumber = shared[grout.StepId];
			// Clearing the component is what should remove the material it created.
			material.ClearData();
			// All three conditions must hold. The material was made in the other database, that
			// database no longer has its step number after clearing, and the shared database still
			// holds the entity it had before at that number.
			return grout.Database == other && other[grout.StepId] == null && shared[grout.StepId] == sameNumber;
		}
		/// <summary>
		/// Gets the result by casting the set to IfcPropertySet, looking the name up, and casting
		/// the entry to IfcPropertySingleValue. It returns the nominal value's underlying Value. If
		/// the set is not a property set, the name is absent, the entry is another property kind,
		/// or no nominal value exists, the result is null rather than an exception.
		/// </summary>
		static object Ifc2Property(object set, string name) { return ((set as IfcPropertySet)?[name] as IfcPropertySingleValue)?.NominalValue?.Value; }
		/// <summary>A vertex as the vertex component makes it from a point.</summary>
		static object Ifc2Vertex(double x, double y) { return GhHarness.Solve(new ggCreateIFCVertexPoint(), new Point3d(x, y, 0)).Params.Output[0].VolatileData.AllData(true).Cast<object>().First(); }
		/// <summary>A layer of the active document holding an instance of a block.</summary>
		static object Ifc2BlockLayer()
		{
			// Works on whatever document is active when the case's Func is called, not on a
			// document the test creates.
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			// FindByFullPath returns a negative index when no such layer exists. This guard makes
			// the layer, definition and instance get added only once per document, however many
			// cases call this.
			if (doc.Layers.FindByFullPath("Blocks", -1) < 0)
			{
				// The new layer's index is kept so the instance below can be placed on it.
				int layer = doc.Layers.Add(new Layer { Name = "Blocks" });
				// Defines a block named "Block" with its base point at the origin, holding the
				// Tetrahedron geometry.
				int block = doc.InstanceDefinitions.Add("Block", "", Point3d.Origin, new GeometryBase[] { Tetrahedron() }, null);
				// Places one instance of that block, moved 2 along x, on the new layer, so the
				// layer holds a block instance for the component to read.
				doc.Objects.AddInstanceObject(block, Transform.Translation(2, 0, 0), new ObjectAttributes { LayerIndex = layer });
			}
			// The layer's name, not its index, is the value handed to the component's input.
			return "Blocks";
		}
	}
}
