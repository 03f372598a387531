/*
 * Builds a batch of Grasshopper component cases for the partial test class. Each case names a
 * component and lists the values to feed its inputs in order. Where Then is attached, it adds a
 * check that runs on the solved component. The helpers before the array make inputs in the active
 * Rhino document or in the shared database held by belvaFenPriority.Instance. The checks read
 * inputs back by label through reflection, and compare them with what the component put into
 * output 0. A few checks also solve a second instance against a separate database through
 * Ifc4MadeAndClearedIn.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>A block of the active Rhino document (made once), by its name.</summary>
		static string Block()
		{
			// Find returns null until the definition exists, so only the first call adds it. Later
			// calls, including those made through BlockInstance, reuse that one definition, which
			// holds the Tetrahedron geometry with its base point at the origin.
			if (RhinoDoc.ActiveDoc.InstanceDefinitions.Find("Block A") == null)
				RhinoDoc.ActiveDoc.InstanceDefinitions.Add("Block A", "", Point3d.Origin, new GeometryBase[] { Tetrahedron() }, null);
			// Callers get the name, not the definition. The two RepresentationMapFromBlock checks
			// compare the component's second output (index 1) with this same string.
			return "Block A";
		}
		/// <summary>
		/// Calling Block inside Find makes sure the definition exists before Index is read. Each
		/// call adds another instance object with an identity transform to the document, and the
		/// object's id becomes the input.
		/// </summary>
		static object BlockInstance() { return RhinoDoc.ActiveDoc.Objects.AddInstanceObject(RhinoDoc.ActiveDoc.InstanceDefinitions.Find(Block()).Index, Transform.Identity); }
		/// <summary>
		/// The site is made in the shared database. The project cases pass this method as a
		/// delegate, so each gets a new site built when the delegate runs rather than when the
		/// array is initialised.
		/// </summary>
		static object Site() { return new GH_IFCSite(new IfcSite(belvaFenPriority.Instance.Database, "A")); }
		/// <summary>
		/// The options carry a tolerance of 0.001 and are bound to the shared database. They are
		/// passed as a delegate so each use gets a new options object.
		/// </summary>
		static object Options() { return new GH_GeometryToIfcOptions(new IfcRepresentationItem.GeometryToIfcOptions(0.001, belvaFenPriority.Instance.Database)); }
		/// <summary>The first item given to the input of that label, unwrapped from its goo; null when no input has that label.</summary>
		static object Ifc3In(GH_Component c, string label)
		{
			// Matches on the parameter's Name and takes the first non-null item across all
			// branches, because AllData(true) skips nulls. With several items, only the first in
			// tree order counts. A missing label gives null through the ?. chain.
			object item = c.Params.Input.FirstOrDefault(p => p.Name == label)?.VolatileData.AllData(true).Cast<object>().FirstOrDefault();
			// Unwrapping works by reflection: any item with a public Value property yields that
			// value, so checks can compare raw entities and numbers. Items without such a
			// property, or whose Value is null, come back as they are.
			return item?.GetType().GetProperty("Value")?.GetValue(item) ?? item;
		}
		/// <summary>
		/// True only when the product has a representation and some item of any of its
		/// representations equals the given item. A non-product, a missing representation or a null
		/// item gives false.
		/// </summary>
		static bool Ifc3Shapes(object product, object item) { return product is IfcProduct p && p.Representation != null && p.Representation.Representations.SelectMany(r => r.Items).Any(i => Equals(i, item)); }
		/// <summary>
		/// Output 0 must be an IfcSite, and each reference value must equal its input as a boxed
		/// object. So 12.5 given as a double only matches a double 12.5. A null latitude or
		/// longitude skips Angle() and fails unless that input is also empty.
		/// </summary>
		static bool Ifc3SiteLands(GH_Component c) { return GhHarness.Out(c, 0) is IfcSite s && Equals(s.RefElevation, Ifc3In(c, "Elevation")) && Equals(s.RefLatitude?.Angle(), Ifc3In(c, "Latitude")) && Equals(s.RefLongitude?.Angle(), Ifc3In(c, "Longitude")); }
		/// <summary>
		/// The array is built once at class initialisation, so inline curves, numbers and strings
		/// are shared across solves. Func entries are invoked later, and null fills a slot with
		/// nothing. Positions follow each component's input order, which is why variants shift the
		/// same values: 12.5, 3.0 and 7.0 start at the eighth input of ggCreateIFCSite but at the
		/// seventh of ggCreateIFCSiteSS3_OBSOLETE. The SiteSS2 case expects the integer 0 at its
		/// eighth input to give a COMPLEX site. Checks read inputs by label, so a renamed input
		/// makes them see null and fail.
		/// </summary>
		static readonly Case[] s_ifc3 = {
			Inputs("ggCreateIFCMember", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)).Then(c => (GhHarness.Out(c, 0) as IfcMember)?.Representation != null),
			Inputs("ggCreateIFCMemberStandardCase", typeof(IfcBuildingStorey), null, new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))).Then(c => GhHarness.Out(c, 0) is IfcProduct p && Equals(p.getHost(), Ifc3In(c, "Host"))),
			Inputs("ggCreateIFCMemberStandardCase_OBSOLETE", typeof(IfcBuildingStorey), null, null, new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))).Then(c => GhHarness.Out(c, 0) is IfcProduct p && Equals(p.getHost(), Ifc3In(c, "Host"))),
			Inputs("ggCreateIFCMemberType", null, typeof(IfcMaterialProfileSet), "Member", "Roof member", "Brace").Then(c => GhHarness.Out(c, 0) is IfcMemberType t && t.Name == "Member" && t.Description == "Roof member"),
			Inputs("ggCreateIFCNormalisedRatioMeasure", 0.5),
			Inputs("ggCreateIFCPile", typeof(IfcExtrudedAreaSolid), "P1", typeof(IfcBuildingStorey)).Then(c => Ifc3In(c, "Pile Name") as string == "P1" && Ifc3In(c, "Location") is IfcBuildingStorey && GhHarness.Out(c, 0) is IfcPile p && p.Name == "P1"),
			Inputs("ggCreateIFCPileType", null, typeof(IfcMaterialProfileSet)),
			Inputs("ggCreateIFCPileType_OBSOLETE", null, typeof(IfcMaterialProfileSet)),
			Inputs("ggCreateIFCPipeSegmentCommonPset", "A"),
			Inputs("ggCreateIFCPlate", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)).Then(c => c.Params.Input[2].Description.StartsWith("Spatial structure element") && (GhHarness.Out(c, 0) as IfcPlate)?.ContainedInStructure?.RelatingStructure is IfcBuildingStorey),
			Inputs("ggCreateIFCPlateCommonPset", "A"),
			Inputs("ggCreateIFCPlateType", null, typeof(IfcMaterialProfile)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCPointByDistanceExpression", typeof(IfcCircle)),
			Inputs("ggCreateIFCPresentationLayerWithStyle", null, null, typeof(IfcExtrudedAreaSolid), null, null, null, null, typeof(IfcPresentationStyle)),
			Inputs("ggCreateIFCProductByClassification", typeof(IfcBuildingStorey), (Func<object>)(() => new GH_IFCClassificationReference(new IfcClassificationReference(new IfcClassification(belvaFenPriority.Instance.Database, "A")) { Identification = "IfcWall" }))),
			Inputs("ggCreateIFCProfileDef", Rectangle()),
			Inputs("ggCreateIFCProfileDefSS", Rectangle()),
			InOwnDatabase("ggCreateIFCProject1_OBSOLETE"),
			InOwnDatabase("ggCreateIFCProject2_OBSOLETE", null, null, null, null, null, (Func<object>)Site),
			InOwnDatabase("ggCreateIFCProject3_OBSOLETE", null, null, null, null, null, (Func<object>)Site),
			InOwnDatabase("ggCreateIFCProject4_OBSOLETE", (Func<object>)Site),
			Inputs("ggCreateIFCPropertyBoundedValue", null, null, typeof(IfcPositiveLengthMeasure)),
			Inputs("ggCreateIFCPropertyEnumeratedValue", null, null, typeof(IfcPositiveLengthMeasure)),
			Inputs("ggCreateIFCPropertyListValue", null, null, typeof(IfcPositiveLengthMeasure)),
			Inputs("ggCreateIFCPropertySetSS", null, null, 1.5, null, null, null, typeof(IfcBuildingStorey)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCPset_Stationing", (Func<object>)(() => new GH_IFCReferent(new IfcReferent(belvaFenPriority.Instance.Database)))),
			Inputs("ggCreateIFCQto_RoofBaseQuantities", (Func<object>)(() => new GH_IFCRoof(new IfcRoof(belvaFenPriority.Instance.Database)))),
			Inputs("ggCreateIFCQto_SlabBaseQuantities", (Func<object>)(() => new GH_IFCSlab(new IfcSlab(belvaFenPriority.Instance.Database)))),
			Inputs("ggCreateIFCQto_SpaceBaseQuantities", typeof(IfcSpace)),
			Inputs("ggCreateIFCRailing", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)),
			Inputs("ggCreateIFCRailingType", null, typeof(IfcMaterialProfileSet)),
			Inputs("ggCreateIFCRectProfile", null, null, null, 2.0),
			Inputs("ggCreateIFCRepresentationMap", Tetrahedron()),
			Inputs("ggCreateIFCRepresentationMapFromBlock", (Func<object>)Block, (Func<object>)Options).Then(c => Equals(GhHarness.Out(c, 1), Block())),
			Inputs("ggCreateIFCRepresentationMapFromBlock2_OBSOLETE", (Func<object>)Block, (Func<object>)Options).Then(c => Equals(GhHarness.Out(c, 1), Block())),
			Inputs("ggCreateIFCRepresentationMapFromBlock_OBSOLETE", (Func<object>)BlockInstance),
			Inputs("ggCreateIFCRepresentationMapRhinoIds", (Func<object>)(() => RhinoDoc.ActiveDoc.Objects.AddMesh(Tetrahedron()))),
			Cannot("ggCreateIFCRoadPart_OBSOLETE", "retired: answers on every solve that IfcRoadPart is no IFC entity"),
			Inputs("ggCreateIFCRoof", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)).Then(c => GhHarness.Out(c, 0) is IfcProduct p && Equals(p.getHost(), Ifc3In(c, "Location")) && Ifc3Shapes(p, Ifc3In(c, "Representation"))),
			Inputs("ggCreateIFCRoofSS", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)),
			Inputs("ggCreateIFCRoofSS2", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)),
			Inputs("ggCreateIFCRoofType", null, typeof(IfcMaterialLayer)),
			Inputs("ggCreateIFCSectionedSpine", (Func<object>)(() => new object[] { new GH_IFCProfileDef(new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, "A", 1, 1)), new GH_IFCProfileDef(new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, "B", 1, 1)) }), new object[] { Plane.WorldXY, new Plane(new Point3d(0, 0, 5), Vector3d.ZAxis) }),
			Inputs("ggCreateIFCShadingDeviceType", null, null, null, null, "A"),
			Inputs("ggCreateIFCShape", Tetrahedron(), (Func<object>)Options).Then(c => Ifc4MadeAndClearedIn(new ggCreateIFCShape(), db => new object[] { Brep.CreateFromBox(UnitBox()), Options(), new GH_IFCStyledItem(new IfcStyledItem(new IfcSurfaceStyle(new IfcSurfaceStyleShading(new IfcColourRgb(db, System.Drawing.Color.Red))))) })),
			Inputs("ggCreateIFCSite", null, null, null, null, null, null, null, 12.5, 3.0, 7.0).Then(Ifc3SiteLands),
			Inputs("ggCreateIFCSiteSS3_OBSOLETE", null, null, null, null, null, null, 12.5, 3.0, 7.0).Then(Ifc3SiteLands),
			Inputs("ggCreateIFCSiteSS1_OBSOLETE", null, null, null, null, null, 12.5, 3.0, 7.0).Then(Ifc3SiteLands),
			Inputs("ggCreateIFCSiteSS_OBSOLETE", null, null, 12.5, 3.0, 7.0, null, typeof(IfcProject)).Then(Ifc3SiteLands),
			Inputs("ggCreateIFCSiteSS2_OBSOLETE", null, null, null, null, null, null, null, 0).Then(c => GhHarness.Out(c, 0) is IfcSite s && s.CompositionType == IfcElementCompositionEnum.COMPLEX),
			Inputs("ggCreateIFCSpace", typeof(IfcBuildingStorey)).Then(c => GhHarness.Out(c, 0) is IfcProduct p && Equals(p.getHost(), Ifc3In(c, "Parent"))),
			Inputs("ggCreateIFCStructuralLoadCase", null, "Wind", null, (int)IfcActionTypeEnum.EXTRAORDINARY_A).Then(c => GhHarness.Out(c, 0) is IfcStructuralLoadCase l && c.Params.Input[3].Name == "ActionType" && l.ActionType == IfcActionTypeEnum.EXTRAORDINARY_A),
			Inputs("ggCreateIFCTextLiteral", null, null, null, 2.0, 5.0).Then(c => GhHarness.Out(c, 0) is IfcTextLiteralWithExtent t && Equals(t.Extent.SizeInX, Ifc3In(c, "Width")) && Equals(t.Extent.SizeInY, Ifc3In(c, "Height"))),
			Inputs("ggCreateIFCTransportElement", typeof(IfcBuildingStorey), typeof(IfcExtrudedAreaSolid), "Lift A").Then(c => GhHarness.Out(c, 0) is IfcTransportElement t && Equals(t.Name, Ifc3In(c, "Name"))),
			Inputs("ggCreateIFCWindowType", null, null, null, null, null, null, null, "Window A", "0f7a9b6c-2d4e-4f10-8a3b-5c6d7e8f9a03").Then(c => GhHarness.Out(c, 0) is IfcWindowType t && Equals(t.Name, Ifc3In(c, "Name")) && t.Guid == new Guid("0f7a9b6c-2d4e-4f10-8a3b-5c6d7e8f9a03")),
			Inputs("ggCreateIFCPropertyTableValue", "Rate", "Per hour").Then(c => GhHarness.Out(c, 0) is IfcProperty p && Equals(p.Specification, Ifc3In(c, "Description"))),
			Inputs("ggCreateIFCFacetedSweptDiskSolid", null, 0.5, 0.2).Then(c => GhHarness.Out(c, 0) is IfcSweptDiskSolid s && Equals(s.InnerRadius, Ifc3In(c, "[Optional] Inner Radius"))),
			Inputs("ggCreateIfcAlignmentCantSegment", 10.0, 20.0, 0.03, null, 0.07).Then(c => GhHarness.Out(c, 0) is IfcAlignmentCantSegment s && Equals(s.EndCantLeft, Ifc3In(c, "End Cant Left")) && s.StartCantRight == 0),
			Inputs("ggCreateIFCWeldPrepB", typeof(IfcExtrudedAreaSolid), new object[] { Plane.WorldYZ }, null, 0.1, 0.2, 0.0, 0.3, 0.5).Then(c => GhHarness.Out(c, 1) is IfcHalfSpaceSolid),
			Inputs("ggCreateIFCReinforcingBarPropertySS_OBSOLETE", 0.02, 0.0004).Then(c => GhHarness.Out(c, 0) is IFCReinforcingBarProperty p && Equals(p.CrossSectionArea, Ifc3In(c, "NominalCrossSectionArea"))),
			Inputs("ggCreateIFCReinforcingBar", null, typeof(IFCReinforcingBarProperty), null, typeof(IfcBuildingStorey)).Then(c => GhHarness.Out(c, 0) is IfcProduct p && Equals(p.getHost(), Ifc3In(c, "IFCProduct"))),
			Inputs("ggCreateIFCRoad", null, null, null, null, null, typeof(IfcExtrudedAreaSolid)).Then(c => Ifc3Shapes(GhHarness.Out(c, 0), Ifc3In(c, "Representation"))),
			Inputs("ggCreateIFCRailway", null, null, null, null, null, typeof(IfcExtrudedAreaSolid)).Then(c => Ifc3Shapes(GhHarness.Out(c, 0), Ifc3In(c, "Representation"))),
			Inputs("ggCreateIFCTunnel", null, null, null, null, null, typeof(IfcExtrudedAreaSolid)).Then(c => Ifc3Shapes(GhHarness.Out(c, 0), Ifc3In(c, "Representation"))),
			Inputs("ggCreateIFCBridgePart", null, null, null, null, null, new ResultOf("ggCreateIFCBoundingBox")).Then(c => Ifc3Shapes(GhHarness.Out(c, 0), Ifc3In(c, "Representation")) && Ifc4MadeAndClearedIn(new ggCreateIFCBridgePart(), db => new object[] { Ifc4Site(db) })),
			Inputs("ggCreateIFCSimplePropertyTemplate", null, null, null, null, null, null, Ifc4InPlace(db => new GH_IFCEntity(new IfcPropertyEnumeration(db, "Colours", new IfcValue[] { new IfcLabel("Red") })))).Then(c => GhHarness.Out(c, 0) is IfcSimplePropertyTemplate t && t.Enumerators != null && Equals(t.Enumerators, Ifc3In(c, "Enumerators"))),
			Inputs("ggCreateSurfaceMembParameters", null, typeof(IfcBoundaryNodeCondition)).Then(c => GhHarness.Out(c, 0) is StructuralSurfaceMemberParams p && p.Edges.Count == 1 && Equals(p.Edges[0].BoundaryCondition, Ifc3In(c, "BoundaryCondition"))),
			Inputs("ggCreateIFCSanitaryTerminalElement", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)).Then(c => Ifc3Shapes(GhHarness.Out(c, 0), Ifc3In(c, "IFCRepresentationItem"))),
			Inputs("ggCreateIFCStackTerminalElement", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)).Then(c => Ifc3Shapes(GhHarness.Out(c, 0), Ifc3In(c, "IFCRepresentationItem"))),
			Inputs("ggCreateIFCWasteTerminalElement", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)).Then(c => Ifc3Shapes(GhHarness.Out(c, 0), Ifc3In(c, "IFCRepresentationItem"))),
			Inputs("prireVikAssociateClassification", new object[] { Ifc4ClassificationReference("A1"), typeof(IfcClassification) }, typeof(IfcBuildingStorey)).Then(c => GhHarness.Out(c, 0) is IfcRelAssociatesClassification r && Equals(r.RelatingClassification, Ifc3In(c, "Classification Reference"))),
		};
	}
}
