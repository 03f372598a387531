/*
 * Supplies the first table of component cases for the Grasshopper component tests, together with
 * builders for the IFC objects, files and Rhino content that those cases feed in. Most fixtures
 * build a model of their own, while objects that must work together, such as a wall and the door
 * placed in it, are built in one of the shared static databases. Ifc1In, Ifc1Out and Ifc1First
 * read back what a solved component received or produced, unwrapped from its goo, and the checks
 * attached to the cases use them to compare outputs with inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>
		/// The first corner is repeated at the end, so the four corners make a closed quadrilateral
		/// section.
		/// </summary>
		static PolylineCurve Ifc1Section(Point3d a, Point3d b, Point3d c, Point3d d) { return new PolylineCurve(new[] { a, b, c, d, a }); }
		/// <summary>A model before: a project with one proxy that has a representation.</summary>
		static GH_IFCProject Ifc1ProjectOfAProxy()
		{
			// Each call makes a new IFC4A1 database, so every before model is independent of the
			// others.
			IfcSite site = new IfcSite(new DatabaseIfc(false, ReleaseVersion.IFC4A1), "Before");
			// The project is built on the site's database with metre length units.
			IfcProject project = new IfcProject(site, "Before", IfcUnitAssignment.Length.Metre);
			// The proxy's body is a single point at the origin wrapped in a shape representation.
			// Its reference is not kept: the compare case expects to find it again as the product
			// that is missing from the after model.
			new IfcBuildingElementProxy(site, null, new IfcProductDefinitionShape(new IfcShapeRepresentation(new IfcCartesianPoint(site.Database, 0, 0, 0))));
			return new GH_IFCProject(project);
		}
		/// <summary>
		/// These databases are static, so they last for the whole test run and objects from every
		/// call pile up in the same model. s_ifc1Library holds the project library and type product
		/// used by the declares case, and s_ifc1Alignment holds the IFC4X1 alignment segments.
		/// </summary>
		static readonly DatabaseIfc s_ifc1Library = new DatabaseIfc(false, ReleaseVersion.IFC4A1), s_ifc1Alignment = new DatabaseIfc(false, ReleaseVersion.IFC4X1);
		/// <summary>
		/// s_ifc1Openings gathers the walls, door and window types, the colour-map face set and the
		/// space-boundary site, so hosts and the things placed in them share one model.
		/// s_ifc1Schedule holds the tasks for the task and sequence cases.
		/// </summary>
		static readonly DatabaseIfc s_ifc1Openings = new DatabaseIfc(false, ReleaseVersion.IFC4A1), s_ifc1Schedule = new DatabaseIfc(false, ReleaseVersion.IFC4A1);
		/// <summary>A straight wall 6 long, 0.2 thick and 3 high on a site, in a model of its own.</summary>
		static GH_IFCWall Ifc1Wall() { return new GH_IFCWall(new IfcWall(new IfcSite(s_ifc1Openings, "Site"), null, new LineCurve(Point3d.Origin, new Point3d(6, 0, 0)), 0.2, 3, false, null, new List<int>())); }
		/// <summary>
		/// The door type is built in s_ifc1Openings, the same database as the wall from Ifc1Wall,
		/// so a door case gets its wall and its type from one model.
		/// </summary>
		static GH_IFCDoorType Ifc1DoorType() { return new GH_IFCDoorType(new IfcDoorType(s_ifc1Openings, "Door", IfcDoorTypeEnum.DOOR), 0.9, 2.1); }
		/// <summary>
		/// The window type uses the same shared database as the door type, for the same reason.
		/// </summary>
		static GH_IFCWindowType Ifc1WindowType() { return new GH_IFCWindowType(new IfcWindowType(s_ifc1Openings, "Window", IfcWindowTypeEnum.WINDOW), 1.2, 1.0); }
		/// <summary>
		/// The plane sits 2 along the wall's axis, which runs from 0 to 6 on X. Its X axis follows
		/// the wall and its Y axis points up, so a door or window placed on it lies in the vertical
		/// plane of the wall's axis.
		/// </summary>
		static readonly Plane s_ifc1InWall = new Plane(new Point3d(2, 0, 0), Vector3d.XAxis, Vector3d.ZAxis);
		/// <summary>
		/// The curve segments, the edge curve and its points share this IFC4X3_ADD2 database.
		/// </summary>
		static readonly DatabaseIfc s_ifc1Curves = new DatabaseIfc(false, ReleaseVersion.IFC4X3_ADD2);
		/// <summary>A straight curve segment 10 long starting at x.</summary>
		static GH_IFCSegment Ifc1Segment(double x) { return new GH_IFCSegment(new IfcCurveSegment(IfcTransitionCode.CONTINUOUS, new IfcAxis2Placement2D(s_ifc1Curves, new Point2d(x, 0), Vector2d.XAxis), 0, 10, new IfcPolyline(new IfcCartesianPoint(s_ifc1Curves, 0, 0), new IfcCartesianPoint(s_ifc1Curves, 10, 0)))); }
		/// <summary>A proxy whose body is a faceted brep (a tetrahedron), in a model of its own.</summary>
		static GH_IFCProduct Ifc1ProxyOfAFacetedBrep()
		{
			// A fresh IFC4A1 database is made for each call, so the proxy and its brep are alone
			// in their model.
			IfcSite site = new IfcSite(new DatabaseIfc(false, ReleaseVersion.IFC4A1), "Site");
			// The tetrahedron is turned into a faceted brep with a tolerance of 0.001.
			IfcFacetedBrep brep = new IfcFacetedBrep(site.Database, Tetrahedron(), new IfcRepresentationItem.GeometryToIfcOptions(0.001, site.Database));
			// The faceted brep is the only item of the proxy's representation.
			return new GH_IFCProduct(new IfcBuildingElementProxy(site, null, new IfcProductDefinitionShape(new IfcShapeRepresentation(brep))));
		}
		/// <summary>A temporary file path.</summary>
		static string Ifc1TempPath(string name) { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zenvinia-ifc1-" + name); }
		/// <summary>The before model written to an IFC file.</summary>
		static string Ifc1File(string name)
		{
			// The file name is put under the system temp folder with a fixed prefix, so a later
			// run writes to the same path.
			string path = Ifc1TempPath(name);
			// Each call builds a new before model, so the two merge inputs are separate files with
			// models of the same shape.
			Ifc1ProjectOfAProxy().Value.Database.WriteFile(path);
			// The path is returned so a case can pass the written file to a component that reads
			// files.
			return path;
		}
		/// <summary>A layer of the Rhino document with an instance of a block on it.</summary>
		static string Ifc1LayerWithBlock()
		{
			// Everything here is added to the active Rhino document, so the case needs a running
			// Rhino, and the document stays changed after the test.
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			// The new layer's index is kept so the instance can be put on it.
			int layer = doc.Layers.Add("Ifc1 Blocks", System.Drawing.Color.Black);
			// The block definition holds the tetrahedron from Tetrahedron, with its base point at
			// the origin.
			int block = doc.InstanceDefinitions.Add("Ifc1 Block", "", Point3d.Origin, new GeometryBase[] { Tetrahedron() }, null);
			// The instance is moved 2 along X and placed on the new layer through its attributes.
			doc.Objects.AddInstanceObject(block, Transform.Translation(2, 0, 0), new ObjectAttributes { LayerIndex = layer });
			// The layer is returned by name, not by index, because the export case feeds this name
			// in as its first input.
			return "Ifc1 Blocks";
		}
		/// <summary>The first item given to the input labelled so, or shown by the output labelled so, unwrapped from its goo (null when no parameter is labelled so).</summary>
		static object Ifc1In(GH_Component c, string label) { return Ifc1First(c.Params.Input.FirstOrDefault(p => p.Name == label)); }
		/// <summary>
		/// Parameters are matched by Name, not by NickName, and the first match wins.
		/// </summary>
		static object Ifc1Out(GH_Component c, string label) { return Ifc1First(c.Params.Output.FirstOrDefault(p => p.Name == label)); }
		/// <summary>
		/// Serves both Ifc1In and Ifc1Out: for a missing parameter, or one holding no data, it
		/// returns null.
		/// </summary>
		static object Ifc1First(IGH_Param param)
		{
			// AllData(true) skips null entries, so the item returned is the first non-null one
			// across all branches.
			object item = param?.VolatileData.AllData(true).Cast<object>().FirstOrDefault();
			// Goo types expose their content through a Value property, read here by reflection,
			// and an item without one is returned as it is. For example, text goo yields its
			// string, so Ifc1Out(c, "Name") can be cast straight to string.
			return item?.GetType().GetProperty("Value")?.GetValue(item) ?? item;
		}
		/// <summary>
		/// One encoded GlobalId is shared by several cases, each of which checks that the object it
		/// makes carries exactly the value fed to its GlobalId or GUID input.
		/// </summary>
		static readonly string s_ifc1GlobalId = ParserIfc.EncodeGuid(new Guid("6f1c5e2a-3b4d-4e5f-8a9b-0c1d2e3f4a5b"));
		/// <summary>A proxy named, described and typed apart, placed on its site.</summary>
		static GH_IFCProduct Ifc1NamedProxy()
		{
			// The proxy gets a model of its own.
			IfcSite site = new IfcSite(new DatabaseIfc(false, ReleaseVersion.IFC4A1), "Site");
			// The placement is relative to the site's placement through the factory's XY plane
			// placement, and the proxy has no representation. Name, Description and ObjectType all
			// differ, so a component that mixed two of them up would not pass Ifc1ProductOutputs.
			return new GH_IFCProduct(new IfcBuildingElementProxy(site, new IfcLocalPlacement(site.ObjectPlacement, site.Database.Factory.XYPlanePlacement), null) { Name = "Column C1", Description = "Precast", ObjectType = "Pier" });
		}
		/// <summary>
		/// The placement output is chosen by label because the two product cases name it
		/// differently, "Object Placement" and "ObjectPlacement". The check only requires an
		/// IfcObjectPlacement there, not the proxy's own placement.
		/// </summary>
		static bool Ifc1ProductOutputs(GH_Component c, string placement) { return (string)Ifc1Out(c, "Name") == "Column C1" && (string)Ifc1Out(c, "Description") == "Precast" && (string)Ifc1Out(c, "ObjectType") == "Pier" && Ifc1Out(c, placement) is IfcObjectPlacement; }
		/// <summary>Whether the mapped item the component (solved again, a representation map on its Representation input at 5) puts on what it makes leaves the model with it when its data is cleared, as before each solution.</summary>
		static bool Ifc1MappedItemCleared(GH_Component component)
		{
			// A representation map is made from the tetrahedron by its own component, and its
			// first output item is taken still wrapped in goo.
			object map = GhHarness.Solve(new ggCreateIFCRepresentationMap(), Tetrahedron()).Params.Output[0].VolatileData.AllData(true).Cast<object>().First();
			// The map goes to input 5 while inputs 0 to 4 are given null. The first item across
			// all representations of the product is taken, and the null-conditional chain yields
			// null when the output is not an IfcProduct.
			IfcRepresentationItem item = (GhHarness.Out(GhHarness.Solve(component, null, null, null, null, null, map), 0) as IfcProduct)?.Representation?.Representations.SelectMany(r => r.Items).FirstOrDefault();
			// Clearing the data, as Grasshopper does before each solution, is the step under test.
			component.ClearData();
			// The check passes only when the item was a mapped item and looking up its StepId in
			// its own database now finds nothing.
			return item is IfcMappedItem mapped && mapped.Database[mapped.StepId] == null;
		}
		/// <summary>
		/// Each entry names a component by its class name and lists input values in input order.
		/// Nested arrays give lists, ResultOf names another component whose result is used, and a
		/// Func builds its value only when called. Then attaches a check that reads the solved
		/// component through GhHarness.Out, Ifc1In and Ifc1Out. For example, the hollow-circle case
		/// gives 0.3 to the input labelled Diameter and expects Radius 0.15. The beam-type case
		/// lists two items and expects exactly two outputs carrying its element type. The bridge
		/// case checks name, description, GlobalId, host, placement and representation against
		/// their inputs.
		/// </summary>
		static readonly Case[] s_ifc1 = {
			InOwnDatabase("ggAssembleTask", new GH_IFCTask(new IfcTask(s_ifc1Schedule) { Name = "Excavate" })),
			InOwnDatabase("ggCompareIFCProducts", Ifc1ProjectOfAProxy(), new GH_IFCProject(new IfcProject(new DatabaseIfc(false, ReleaseVersion.IFC4A1), "After")))
				.Then(c => Ifc1Out(c, "DeletedProduct") is IfcBuildingElementProxy && Ifc1Out(c, "NewProduct") == null),
			Inputs("ggCreateBCF_DefineSnapshot", null, null, null, true, false).Then(c => ((ZenviNia.BCF.DefineSnapshot)GhHarness.Out(c, 0)).Delete),
			Cannot("ggCreateCurveMemb", "deprecated: its solve only reports that"),
			Inputs("ggCreateIFCBeam", new ResultOf("ggCreateIFCExtrudedArea"), new GH_IFCElemParams(new ElementParams { Name = "Beam B1" }), new ResultOf("ggCreateIFCBuildingStorey"), null, new ResultOf("ggCreateIFCMaterial"))
				.Then(c => GhHarness.Out(c, 0) is IfcBeam b && b.Name == (Ifc1In(c, "ElementData") as ElementParams)?.Name && b.ContainedInStructure.RelatingStructure == Ifc1In(c, "Location") && b.MaterialSelect == Ifc1In(c, "Material")),
			Inputs("ggCreateIFCBeamCommonPset", "NEW", null, 0.4).Then(c => ((GhHarness.Out(c, 0) as IfcPropertySet)?["Height"] as IfcPropertySingleValue)?.NominalValue is IfcPositiveLengthMeasure),
			Inputs("ggCreateIFCBeamSS2", new ResultOf("ggCreateIFCExtrudedArea"), "Beam B2", new ResultOf("ggCreateIFCBuildingStorey"), null, new ResultOf("ggCreateIFCMaterial"))
				.Then(c => GhHarness.Out(c, 0) is IfcBeam b && b.MaterialSelect == Ifc1In(c, "Material")),
			Inputs("ggCreateIFCBeamStandardCase", new ResultOf("ggCreateIFCBuildingStorey"), new ResultOf("ggCreateIFCBeamType"), new LineCurve(Point3d.Origin, new Point3d(5, 0, 0)), null, null, null, "Beam B3")
				.Then(c => GhHarness.Out(c, 0) is IfcBeam b && b.Name == (string)Ifc1In(c, "Name")),
			Inputs("ggCreateIFCBeamStandardCase_OBSOLETE", new ResultOf("ggCreateIFCBuildingStorey"), null, new ResultOf("ggCreateIFCBeamType"), new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))),
			Inputs("ggCreateIFCBeamType", null, new object[] { new ResultOf("ggCreateIFCMaterialProfileSet"), new ResultOf("ggCreateIFCRepresentationMap") }, null, "Beam type", null, null, "Glulam")
				.Then(c => c.Params.Output[0].VolatileData.AllData(true).Cast<GH_IFCBeamType>().Count(t => ((IfcBeamType)t.Value).ElementType == (string)Ifc1In(c, "Element Type")) == 2),
			Inputs("ggCreateIFCBoltProperty", null, null, new ResultOf("ggCreateIfcClassification"), null, null, null, 0.003, 0.002)
				.Then(c => GhHarness.Out(c, 0) is IfcMechanicalFastenerType t && 0.003.Equals(Ifc2Property(t.HasPropertySets.First(), "StartRadius")) && 0.002.Equals(Ifc2Property(t.HasPropertySets.First(), "EndRadius"))),
			Inputs("ggCreateIFCBoltXY", Plane.WorldXY, new object[] { Point3d.Origin, new Point3d(0.1, 0, 0) }, new ResultOf("ggCreateIFCBoltProperty"), new ResultOf("ggCreateIFCBeam"))
				.Then(c => GhHarness.Out(c, 0) is IfcMechanicalFastener f && f.ConnectedFrom.Any(r => r.RelatingElement == Ifc1In(c, "Element"))),
			Inputs("ggCreateIFCBooleanUnion", new object[] { new object[] { new ResultOf("ggCreateIFCExtrudedArea"), new ResultOf("ggCreateIFCCsgSolid") } }),
			Inputs("ggCreateIFCBridge", new ResultOf("ggCreateIFCSite"), s_ifc1GlobalId, "River bridge", "Over the river", null, new ResultOf("ggCreateIFCExtrudedArea"), (Func<object>)(() => new GH_IFCLocalPlacement(new IfcLocalPlacement(ZenviNia.GH.belvaFenPriority.Instance.Database.Factory.XYPlanePlacement))))
				.Then(c => GhHarness.Out(c, 0) is IfcSpatialStructureElement b && b.Name == (string)Ifc1In(c, "Name") && b.Description == (string)Ifc1In(c, "Description") && b.GlobalId == (string)Ifc1In(c, "GlobalId")
					&& b.Decomposes.RelatingObject == Ifc1In(c, "Host") && b.ObjectPlacement == Ifc1In(c, "Placement") && b.Representation.Representations.SelectMany(r => r.Items).Any(i => i == Ifc1In(c, "Representation"))),
			Inputs("ggCreateIFCBridge_OBSOLETE", new ResultOf("ggCreateIFCSite"), s_ifc1GlobalId, "River bridge", "Over the river", null, new ResultOf("ggCreateIFCExtrudedArea"))
				.Then(c => GhHarness.Out(c, 0) is IfcSpatialStructureElement b && b.Name == (string)Ifc1In(c, "Name") && b.Description == (string)Ifc1In(c, "Description") && b.GlobalId == (string)Ifc1In(c, "GlobalId") && Ifc3Shapes(b, Ifc1In(c, "Representation"))
					&& b.Decomposes.RelatingObject == Ifc1In(c, "Host") && Ifc1MappedItemCleared(new ggCreateIFCBridge_OBSOLETE())),
			Inputs("ggCreateIFCBSplineSurface", Brep.CreateFromCornerPoints(Point3d.Origin, new Point3d(4, 0, 0), new Point3d(4, 2, 1), new Point3d(0, 2, 0), 0.01)),
			Inputs("ggCreateIFCBuildingCommonPset", "A"),
			Inputs("ggCreateIFCBuildingElementPartType", null, new ResultOf("ggCreateIFCRepresentationMap"), "Insulation board", s_ifc1GlobalId)
				.Then(c => GhHarness.Out(c, 0) is IfcBuildingElementPartType t && t.Name == (string)Ifc1In(c, "Name") && t.GlobalId == (string)Ifc1In(c, "GUID")),
			Inputs("ggCreateIFCBuildingElementProxy", new ResultOf("ggCreateIFCExtrudedArea"), null, new ResultOf("ggCreateIFCBuildingStorey"))
				.Then(c => GhHarness.Out(c, 0) is IfcBuildingElementProxy p && p.Representation.Representations.SelectMany(r => r.Items).Any(i => i == Ifc1In(c, "Representation"))),
			Inputs("ggCreateIFCBuildingSS2_OBSOLETE", "Main", null, s_ifc1GlobalId, new ResultOf("ggCreateIFCSite"))
				.Then(c => GhHarness.Out(c, 0) is IfcBuilding b && b.Name == (string)Ifc1In(c, "Name") && b.GlobalId == (string)Ifc1In(c, "Guid")),
			Inputs("ggCreateIFCBuildingSS3_OBSOLETE", new ResultOf("ggCreateIFCExtrudedArea"), "Main", "Offices", "Block A")
				.Then(c => GhHarness.Out(c, 0) is IfcBuilding b && b.Name == (string)Ifc1In(c, "Name") && b.Description == (string)Ifc1In(c, "Description") && b.LongName == (string)Ifc1In(c, "LongName") && Ifc3Shapes(b, Ifc1In(c, "Representation"))),
			Inputs("ggCreateIFCBuildingSS4_OBSOLETE", new ResultOf("ggCreateIFCExtrudedArea"), null, "Main", "Offices", "Block A", null, "B-01")
				.Then(c => GhHarness.Out(c, 0) is IfcBuilding b && b.Name == (string)Ifc1In(c, "Name") && b.LongName == (string)Ifc1In(c, "LongName") && b.ObjectType == (string)Ifc1In(c, "Tag") && Ifc3Shapes(b, Ifc1In(c, "Representation"))),
			Inputs("ggCreateIFCBuildingSystem", new ResultOf("ggCreateIFCBuildingStorey"), null, null, null, null, null, "Ductwork")
				.Then(c => GhHarness.Out(c, 0) is IfcBuiltSystem s && s.ObjectType == (string)Ifc1In(c, "ObjectType")),
			Inputs("ggCreateIFCCableCarrierSegmentType", null, new ResultOf("ggCreateIFCMaterialProfileSet")),
			Inputs("ggCreateIFCCableSegmentType", null, new ResultOf("ggCreateIFCMaterialProfileSet")),
			Inputs("ggCreateIFCCircleHollowProfileDef", "CHS", 0.3, 0.01).Then(c => c.Params.Input[1].Name == "Diameter" && GhHarness.Out(c, 0) is IfcCircleHollowProfileDef p && p.Radius == 0.15 && p.WallThickness == 0.01),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCClothoid"),
			Inputs("ggCreateIFCColumn", typeof(IfcExtrudedAreaSolid), s_ifc1GlobalId, new ResultOf("ggCreateIFCBuildingStorey"))
				.Then(c => GhHarness.Out(c, 0) is IfcColumn col && col.GlobalId == (string)Ifc1In(c, "GlobalId")),
			Inputs("ggCreateIFCColumnStandardCase", new ResultOf("ggCreateIFCBuildingStorey"), new ResultOf("ggCreateIFCColumnType"))
				.Then(c => GhHarness.Out(c, 0) is IfcColumn col && col.IsTypedBy?.RelatingType == Ifc1In(c, "ColumnType") && Equals(col.getHost(), Ifc1In(c, "Host"))),
			Inputs("ggCreateIFCColumnStandardCase_OBSOLETE", new ResultOf("ggCreateIFCBuildingStorey"), null, new ResultOf("ggCreateIFCColumnType"))
				.Then(c => GhHarness.Out(c, 0) is IfcColumn col && Equals(col.getHost(), Ifc1In(c, "Host"))),
			InOwnDatabase("ggCreateIFCCompositeCurveFromSegments", new object[] { new object[] { Ifc1Segment(0), Ifc1Segment(10) } }),
			Inputs("ggCreateIFCCostValue", "Labour", "Night work", null, null, null, null, "NetVolume", "Concrete volume")
				.Then(c => GhHarness.Out(c, 0) is IfcCostValue v && v.Category == (string)Ifc1In(c, "CategoryString") && v.Condition == (string)Ifc1In(c, "Condition") && v.Name == (string)Ifc1In(c, "BasisQuantityName") && v.Description == (string)Ifc1In(c, "BasisQuantityDescription")
					&& GhHarness.Out(GhHarness.Solve(new ggCreateIFCCostValue(), "Labour", "Night work"), 0) is IfcCostValue),
			InOwnDatabase("ggCreateIFCDoorStandardCase", Ifc1Wall(), Ifc1DoorType(), s_ifc1InWall),
			InOwnDatabase("ggCreateIFCDoorStandardCase_OBSOLETE", Ifc1Wall(), null, Ifc1DoorType(), s_ifc1InWall),
			Inputs("ggCreateIFCFastenerWeldPset", "A"),
			InOwnDatabase("ggCreateIFCIndexedColourMap", new GH_IFCTessellatedFaceSet(new IfcTriangulatedFaceSet(new IfcCartesianPointList3D(s_ifc1Openings, new[] { Point3d.Origin, new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(0, 0, 1) }), new[] { Tuple.Create(1, 3, 2), Tuple.Create(1, 2, 4), Tuple.Create(1, 4, 3), Tuple.Create(2, 3, 4) })),
				null, new GH_IFCColourRgbList(new IfcColourRgbList(s_ifc1Openings, new[] { System.Drawing.Color.Red, System.Drawing.Color.Blue })), new object[] { 1, 1, 2, 2 }),
			Inputs("ggCreateIFCLine", new ResultOf("ggCreateIFCPoint"), new ResultOf("ggCreateIFCDirection")),
			Inputs("ggCreateIFCLine_OBSOLETE", new ResultOf("ggCreateIFCPoint"), new ResultOf("ggCreateIFCPoint")),
			Inputs("ggCreateIFCMeasureWithUnit", new ResultOf("ggCreateIFCLengthMeasure"), new ResultOf("ggCreateIFCSIUnit")),
			Inputs("ggCreateIFCPointOnCurve", new GH_IFCEdgeCurve(new IfcEdgeCurve(new IfcVertexPoint(s_ifc1Curves, Point3d.Origin), new IfcVertexPoint(s_ifc1Curves, new Point3d(10, 0, 0)), new IfcLine(new IfcCartesianPoint(s_ifc1Curves, 0, 0, 0), new IfcVector(s_ifc1Curves, Vector3d.XAxis)), true)), 2.0)
				.Then(c => GhHarness.Out(c, 0) is IfcPointOnCurve p && p.BasisCurve is IfcLine),
			InOwnDatabase("ggCreateIFCProject"),
			InOwnDatabase("ggCreateIFCProjectLibrary"),
			InOwnDatabase("ggCreateIFCProjectLibrary_OBSOLETE"),
			InOwnDatabase("ggCreateIFCRelSequence", new GH_IFCTask(new IfcTask(s_ifc1Schedule) { Name = "Excavate" }), new GH_IFCTask(new IfcTask(s_ifc1Schedule) { Name = "Pour" })),
			Inputs("ggCreateIFCSectionedSpine2", new object[] { Ifc1Section(Point3d.Origin, new Point3d(4, 0, 0), new Point3d(4, 2, 0), new Point3d(0, 2, 0)), Ifc1Section(new Point3d(0, 0, 5), new Point3d(4, 0, 5), new Point3d(4, 2, 5), new Point3d(0, 2, 5)) }, true, false),
			Inputs("ggCreateIFCSectionedSpine2SS_OBSOLETE", new object[] { new object[] { Ifc1Section(Point3d.Origin, new Point3d(4, 0, 0), new Point3d(4, 2, 0), new Point3d(0, 2, 0)), Ifc1Section(Point3d.Origin, new Point3d(0, 0, 3), new Point3d(0, 2, 3), new Point3d(0, 2, 0)) } }),
			Inputs("ggCreateIFCSIUnit", 15, 16, 15),
			Inputs("ggCreateIFCStructuralAnalysisModel", null, "Frame analysis", "LOADING_3D", new ResultOf("ggCreateIFCBuilding"))
				.Then(c => GhHarness.Out(c, 0) is IfcStructuralAnalysisModel m && m.Description == (string)Ifc1In(c, "Description")),
			Inputs("ggCreateIFCSurfaceStyle", null, null, null, new ResultOf("ggCreateIFCSurfaceStyleRendering")),
			Inputs("ggCreateIFCSurfaceStyleSS_OBSOLETE", null, new ResultOf("ggCreateIFCSurfaceStyleRendering")),
			Inputs("ggCreateIFCTimePeriod", new DateTime(2024, 1, 2), new DateTime(2024, 3, 1)),
			Inputs("ggCreateIFCTypeProduct", null, null, "A"),
			InOwnDatabase("ggCreateIFCWindowStandardCase", Ifc1Wall(), Ifc1WindowType(), s_ifc1InWall),
			InOwnDatabase("ggCreateIFCWindowStandardCase_OBSOLETE", Ifc1Wall(), null, Ifc1WindowType(), s_ifc1InWall),
			Inputs("prireVikAlignment2DVertical_OBSOLETE", new GH_IFCAlignment2DVertical(new IfcAlignment2DVertical(new IfcAlignment2DVerticalSegment[] { new IfcAlignment2DVerSegLine(s_ifc1Alignment, 0, 100, 5, 0.01) }))),
			Inputs("prireVikAlignment2DVerticalSegment_OBSOLETE", new GH_IFCAlignment2DVerticalSegment(new IfcAlignment2DVerSegLine(s_ifc1Alignment, 0, 100, 5, 0.01))),
			Inputs("prireVikClassName", typeof(IfcWall)),
			Inputs("prireVikExportRhinoLayer", Ifc1LayerWithBlock(), new ResultOf("ggCreateIFCBuildingStorey")),
			Cannot("prireVikExportRhinoLayerProject", "the host layer is known by a user string whose key and value are hidden strings (real text needed)"),
			Inputs("prireVikMergeFiles", Ifc1File("merge1.ifc"), new object[] { Ifc1File("merge2.ifc") }, Ifc1TempPath("merged.ifc")),
			Inputs("prireVikProduct", Ifc1NamedProxy()).Then(c => Ifc1ProductOutputs(c, "Object Placement")),
			Inputs("prireVikProductDetectSweep", new ResultOf("ggCreateIFCBeam")),
			Inputs("prireVikProductGeometry", new ResultOf("ggCreateIFCBeam"), 0.001, 0.001, 0.0017),
			Inputs("prireVikProductGeometry_OBSOLETE", new ResultOf("ggCreateIFCBeam")),
			Inputs("prireVikProductGeometry1_OBSOLETE", new ResultOf("ggCreateIFCBeam")),
			Inputs("prireVikProductGeometry2_OBSOLETE", new ResultOf("ggCreateIFCBeam"), 0.001, 0.0017),
			InOwnDatabase("prireVikProductManifoldSolid", Ifc1ProxyOfAFacetedBrep(), 0.001, 0.001, 0.0017),
			Inputs("prireVikProductRepresentationByIdentifier", "Body", new ResultOf("ggCreateIFCBeam")),
			Inputs("prireVikProductSS2", Ifc1NamedProxy()).Then(c => Ifc1ProductOutputs(c, "ObjectPlacement")),
			InOwnDatabase("prireVikRelDeclares", null, null, new GH_IFCContext(new IfcProjectLibrary(s_ifc1Library, "Library")), new object[] { new GH_IFCTypeProduct(new IfcTypeProduct(s_ifc1Library) { Name = "Type" }) }),
			Inputs("prireVikSetByName", new object[] { new object[] { typeof(IfcWall), new ResultOf("ggCreateIFCBeam") } }),
			Inputs("prireVikTransitionCurveSegment2D_OBSOLETE", new GH_IFCTransitionCurveSegment2D(new IfcTransitionCurveSegment2D(new IfcCartesianPoint(s_ifc1Alignment, 0, 0), 0, 50, double.PositiveInfinity, 200, true, true, IfcTransitionCurveType.CLOTHOIDCURVE))),
			Inputs("prireVikTranslateProject", Ifc1File("translate.ifc"), Ifc1TempPath("translated.ifc"), new Point3d(10, 0, 0)),
			Inputs("prireVikSpaceBoundary", (Func<object>)(() => { IfcSite site = new IfcSite(s_ifc1Openings, "Bounded"); return new GH_IFCRelSpaceBoundary(new IfcRelSpaceBoundary(new IfcSpace(site, "Room"), new IfcWall(site, null, new LineCurve(Point3d.Origin, new Point3d(6, 0, 0)), 0.2, 3, false, null, new List<int>()), IfcPhysicalOrVirtualEnum.PHYSICAL, IfcInternalOrExternalEnum.INTERNAL)); }))
				.Then(c => GhHarness.Out(c, 3) is IfcSpace && GhHarness.Out(c, 4) is IfcWall),
		};
	}
}
