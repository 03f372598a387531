/*
 * Builds IFC models in memory with the library's own classes, writes them out, reads them back and
 * compares the STEP text of every instance, so each test shows that a feature survives a round
 * trip in the releases it names. WriteAndRead is the shared step: it also checks that the file
 * defines every instance it references and that reading logged no error. Lines gives the
 * per-instance text the comparisons use. Other tests cover duplication between databases, unit
 * scales, placement chains, LandXML import, BCF cameras, IDS XML and how reading fails on bad
 * input. Tests that change Rhino view or scale state restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;
using ZenviNia.BCF;
using ZenviNia.IDS;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;

namespace ZenviNia.Tests
{
	/// <summary>The rules the jobs rest on, through the model's own code.</summary>
	public class ModelRuleTests
	{
		/// <summary>
		/// Mixes single quotes, accented letters, a backslash and a character outside the Basic
		/// Multilingual Plane, so the STEP writer's escaping of each must be undone exactly on
		/// reading.
		/// </summary>
		const string Text = "'Bâtiment' (ü), \\ 😀 'A'";
		/// <summary>
		/// Every round trip in this class passes through here, so a file with a dangling reference
		/// or any read error fails the calling test.
		/// </summary>
		static DatabaseIfc WriteAndRead(DatabaseIfc db, string name)
		{
			string path = TestModel.PathOf(name);
			Assert.True(db.WriteFile(path));
			// every instance referenced is written
			string text = File.ReadAllText(path);
			// The first pattern finds references (#n not followed by another digit or '='), and
			// the second finds definitions (#n followed by '=' at a line start); the difference is
			// references with no definition. In "#5= IFCWALL(#7)" the reference set is {#7} and
			// the definition set is {#5}, so #7 is reported unless another line defines it. The \d
			// in the lookahead stops "#12=" from matching as the reference "#1".
			Assert.Empty(Regex.Matches(text, @"#(\d+)(?!\d|=)").Cast<Match>().Select(x => x.Value).Except(Regex.Matches(text, @"^#\d+(?==)", RegexOptions.Multiline).Cast<Match>().Select(x => x.Value)));
			DatabaseIfc read = new DatabaseIfc(path);
			Assert.Empty(read.mErrors);
			return read;
		}
		/// <summary>
		/// Instances that write an empty string in the database's release are dropped, so the
		/// arrays from the written and the read databases line up one to one in enumeration order.
		/// </summary>
		static string[] Lines(DatabaseIfc db) { return db.Select(x => x.StringSTEP(db.Release)).Where(x => x != "").ToArray(); }

		[Theory]
		[InlineData(ReleaseVersion.IFC2x3)]
		[InlineData(ReleaseVersion.IFC4)]
		[InlineData(ReleaseVersion.IFC4X3)]
		public void ModelReadsBackAsWrittenInEachRelease(ReleaseVersion release)
		{
			DatabaseIfc db = new DatabaseIfc(release);
			// Using Text as the project name lets a later assert check the escaping on a root
			// entity.
			IfcProject project = new IfcProject(db, Text, IfcUnitAssignment.Length.Millimetre);
			// Setting the latitude to -33.5 sets up the check further down that Angle() gives the
			// value back to 9 decimal places after the round trip.
			IfcSite site = new IfcSite(project, "Site") { RefLatitude = new IfcCompoundPlaneAngleMeasure(-33.5) };
			IfcBuildingStorey storey = new IfcBuildingStorey(new IfcBuilding(site, "Building"), "Level 1", 3000);
			// The polyline's first and last points are equal, which closes the outline the profile
			// needs.
			IfcExtrudedAreaSolid solid = new IfcExtrudedAreaSolid(new IfcArbitraryClosedProfileDef("Outline", new IfcPolyline(db, new[] { Tuple.Create(0.0, 0.0), Tuple.Create(5000.0, 0.0), Tuple.Create(5000.0, 200.0), Tuple.Create(0.0, 0.0) })), db.Factory.XYPlanePlacement, new IfcDirection(db, 0, 0, 1), 3000);
			new IfcStyledItem(solid, new IfcSurfaceStyle("Red", IfcSurfaceSide.BOTH, new IfcSurfaceStyleRendering(new IfcColourRgb(db, System.Drawing.Color.Red))));
			IfcWall wall = new IfcWall(db) { Name = "Wall", PredefinedType = IfcWallTypeEnum.SHEAR, ObjectPlacement = new IfcLocalPlacement(storey.ObjectPlacement, db.Factory.XYPlanePlacement), Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(solid)) };
			// The properties cover a label carrying Text, a typed length, a list mixing a boolean,
			// a negative integer and a small real in exponent form, and an enumerated value with
			// its enumeration, so each value kind's STEP form is compared.
			new IfcPropertySet(wall, "Pset_Test", new IfcProperty[] {
				new IfcPropertySingleValue(db, "Label", new IfcLabel(Text)),
				new IfcPropertySingleValue(db, "Length", new IfcLengthMeasure(2.5)),
				new IfcPropertyListValue(db, "List", new IfcValue[] { new IfcBoolean(true), new IfcInteger(-3), new IfcReal(1.5e-7) }),
				new IfcPropertyEnumeratedValue(db, "Enum", new IfcValue[] { new IfcLabel("B") }) { EnumerationReference = new IfcPropertyEnumeration(db, "AB", new IfcValue[] { new IfcLabel("A"), new IfcLabel("B") }) } });

			DatabaseIfc read = WriteAndRead(db, release + ".ifc");
			Assert.Equal(release, read.Release);
			// Compares instance by instance in the same order, so a changed id, attribute or
			// format shows as the first differing line.
			Assert.Equal(Lines(db), Lines(read));
			Assert.Equal(Text, read.Project.Name);
			IfcPropertySet pset = read.OfType<IfcPropertySet>().Single();
			Assert.Equal(Text, ((IfcPropertySingleValue)pset["Label"]).NominalValue.Value);
			// Checks that the read value keeps its measure type instead of becoming a plain
			// number.
			Assert.IsType<IfcLengthMeasure>(((IfcPropertySingleValue)pset["Length"]).NominalValue);
			Assert.Equal(-33.5, read.OfType<IfcSite>().Single().RefLatitude.Angle(), 9);
			// IFC2x3's IfcWall has no PredefinedType attribute, so SHEAR is not written there and
			// the read wall reports NOTDEFINED.
			Assert.Equal(release < ReleaseVersion.IFC4 ? IfcWallTypeEnum.NOTDEFINED : IfcWallTypeEnum.SHEAR, read.OfType<IfcWall>().Single().PredefinedType);
		}

		[Fact]
		public void Ifc4ElementDuplicatedIntoIfc2x3TakesItsIfc2x3Forms()
		{
			DatabaseIfc db = new DatabaseIfc(false, ReleaseVersion.IFC4);
			IfcExtrudedAreaSolid solid = new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "Grille", 600, 600), db.Factory.XYPlanePlacement, new IfcDirection(db, 0, 0, 1), 50);
			new IfcStyledItem(solid, new IfcSurfaceStyle("Grey", IfcSurfaceSide.BOTH, new IfcSurfaceStyleRendering(new IfcColourRgb(db, System.Drawing.Color.Gray))));
			IfcAirTerminal terminal = new IfcAirTerminal(db) { Name = "Grille", PredefinedType = IfcAirTerminalTypeEnum.GRILLE, Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(solid)) };
			DatabaseIfc ifc2x3 = new DatabaseIfc(ModelView.Ifc2x3Coordination);
			// Duplicating into the IFC2x3 database converts the IFC4 entities into the target's
			// release as they are copied.
			ifc2x3.Factory.Duplicate(terminal, new DuplicateOptions(db.Tolerance));

			DatabaseIfc read = WriteAndRead(ifc2x3, "ifc2x3.ifc");
			// IFC2x3 has no IfcAirTerminal occurrence entity, so the terminal must come back as
			// its IFC2x3 supertype.
			IfcFlowTerminal flowTerminal = read.OfType<IfcFlowTerminal>().Single();
			// OfType also matches subclasses, so the exact runtime type is checked separately.
			Assert.Equal(typeof(IfcFlowTerminal), flowTerminal.GetType());
			// The GlobalId is carried over unchanged by the duplicate.
			Assert.Equal(terminal.GlobalId, flowTerminal.GlobalId);
			Assert.NotNull(flowTerminal.OwnerHistory); // required by IFC2x3
			// In IFC2x3 a styled item's styles are wrapped in IfcPresentationStyleAssignment, so
			// the single style must come back in that wrapper.
			Assert.IsType<IfcPresentationStyleAssignment>(read.OfType<IfcStyledItem>().Single().Styles.Single());
		}

		[Fact]
		public void SweptDiskSolidReadsBackFromJsonWithItsParameters()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			// Non-default StartParam and EndParam are set, so the read-back shows they were
			// written rather than defaulted.
			new IfcSweptDiskSolid(new IfcPolyline(new IfcCartesianPoint(db, 0, 0, 0), new IfcCartesianPoint(db, 0, 0, 3)), 0.1, 0.05) { StartParam = 0.5, EndParam = 1 };
			string path = TestModel.PathOf("disk.ifcjson");
			Assert.True(db.WriteFile(path));
			IfcSweptDiskSolid read = new DatabaseIfc(path).OfType<IfcSweptDiskSolid>().Single();
			// Exact double equality: the JSON text must reproduce each of the four values exactly.
			Assert.Equal(new[] { 0.1, 0.05, 0.5, 1 }, new[] { read.Radius, read.InnerRadius, read.StartParam, read.EndParam });
		}

		[Fact]
		public void ShellBasedSurfaceModelOfAPolyLoopAndAnEdgeLoopFaceMovesItsPolygonPoints()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			IfcCartesianPoint corner = new IfcCartesianPoint(db, 1, 0, 0);
			// corner is kept so the test can look at a point object that the transform should move
			// in place.
			IfcFace polygon = new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(new IfcCartesianPoint(db, 0, 0, 0), corner, new IfcCartesianPoint(db, 0, 1, 0))));
			// This face is built from vertex points rather than a poly-loop, giving the shell one
			// face of each bound kind.
			IfcFace edges = new IfcFace(new[] { new IfcVertexPoint(db, new Point3d(0, 0, 1)), new IfcVertexPoint(db, new Point3d(1, 0, 1)), new IfcVertexPoint(db, new Point3d(0, 1, 1)) }, new List<int>());
			// Translating by 5 along z takes corner from (1, 0, 0) to (1, 0, 5); the assert reads
			// the original object, so a transform that only built new points would fail.
			new IfcShellBasedSurfaceModel(new IfcOpenShell(new[] { polygon, edges })).TransformBoundaryPoints(Transform.Translation(0, 0, 5));
			Assert.Equal(new Point3d(1, 0, 5), corner.Location);
		}

		// IFC2x3's instantiable elements (its schema), and the element classes here that IFC4 lacks
		const string Ifc2x3Elements = "IfcBeam IfcBuildingElementPart IfcReinforcingBar IfcReinforcingMesh IfcTendon IfcTendonAnchor IfcBuildingElementProxy IfcColumn IfcCovering IfcCurtainWall IfcDoor IfcFooting IfcMember IfcPile IfcPlate IfcRailing IfcRamp IfcRampFlight IfcRoof IfcSlab IfcStair IfcStairFlight IfcWall IfcWallStandardCase IfcWindow IfcDistributionElement IfcDistributionControlElement IfcDistributionFlowElement IfcDistributionChamberElement IfcEnergyConversionDevice IfcFlowController IfcElectricDistributionPoint IfcFlowFitting IfcFlowMovingDevice IfcFlowSegment IfcFlowStorageDevice IfcFlowTerminal IfcFlowTreatmentDevice IfcElectricalElement IfcElementAssembly IfcDiscreteAccessory IfcFastener IfcMechanicalFastener IfcEquipmentElement IfcProjectionElement IfcEdgeFeature IfcChamferEdgeFeature IfcRoundedEdgeFeature IfcOpeningElement IfcFurnishingElement IfcTransportElement IfcVirtualElement";
		/// <summary>
		/// These concrete classes are rejected by the IFC4 branch of inRelease, so elements of
		/// these kinds fall back to an ancestor.
		/// </summary>
		const string NotInIfc4 = "IfcBuiltElement IfcElectricalElement IfcEquipmentElement IfcGeomodel IfcEarthworksCut";
		[Theory]
		[InlineData(ReleaseVersion.IFC2x3)]
		[InlineData(ReleaseVersion.IFC4)]
		public void ElementOfEachKindReadsBackAsItsKindOrTheNearestTheReleaseHas(ReleaseVersion release)
		{
			// IFC2x3 admits only the listed names; IFC4 admits any concrete class not in
			// NotInIfc4, so abstract classes are always skipped when finding the nearest kind.
			Func<Type, bool> inRelease = x => release < ReleaseVersion.IFC4 ? Ifc2x3Elements.Split(' ').Contains(x.Name) : !x.IsAbstract && !NotInIfc4.Split(' ').Contains(x.Name);
			DatabaseIfc db = new DatabaseIfc(release);
			// Elements with no DatabaseIfc constructor are built on this proxy through their
			// (host, placement, shape) constructor; the proxy is left out of the final comparison.
			IfcBuildingElementProxy host = new IfcBuildingElementProxy(db); // features void it
			Dictionary<string, string> expected = new Dictionary<string, string>();
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (Type kind in typeof(IfcElement).Assembly.GetTypes().Where(x => typeof(IfcElement).IsAssignableFrom(x) && !x.IsAbstract))
			{
				// Looked up with NonPublic too, so a non-public constructor still counts; if
				// neither constructor exists, the Invoke on null fails the test.
				ConstructorInfo constructor = kind.GetConstructor(flags, null, new[] { typeof(DatabaseIfc) }, null);
				IfcElement element = (IfcElement)(constructor != null ? constructor.Invoke(new object[] { db }) : kind.GetConstructor(flags, null, new[] { typeof(IfcElement), typeof(IfcObjectPlacement), typeof(IfcProductDefinitionShape) }, null).Invoke(new object[] { host, new IfcLocalPlacement(db.Factory.XYPlanePlacement), null }));
				PropertyInfo predefined = kind.GetProperty("PredefinedType");
				// Kinds without an enum-typed PredefinedType keep their default.
				if (predefined != null && predefined.PropertyType.IsEnum)
					predefined.SetValue(element, Enum.GetValues(predefined.PropertyType).Cast<object>().Last()); // not NOTDEFINED
				// Walks up the base types until one exists in the release, so a kind absent from
				// the release is expected under its first ancestor that is present.
				Type nearest = kind;
				while (nearest != typeof(IfcElement) && !inRelease(nearest))
					nearest = nearest.BaseType;
				// Reaching IfcElement means no ancestor is in the release: subtraction features
				// are then expected to read back as IfcOpeningElement, and everything else as
				// IfcBuildingElementProxy.
				expected[element.GlobalId] = nearest != typeof(IfcElement) ? nearest.Name : typeof(IfcFeatureElementSubtraction).IsAssignableFrom(kind) ? "IfcOpeningElement" : "IfcBuildingElementProxy";
			}
			// Guards against the reflection query finding few or no kinds, which would let the
			// comparison pass trivially.
			Assert.True(expected.Count > 70);
			// and a type of each kind, whose STEP lines below read back as written
			foreach (ConstructorInfo constructor in typeof(IfcElementType).Assembly.GetTypes().Where(x => typeof(IfcElementType).IsAssignableFrom(x) && !x.IsAbstract)
				.SelectMany(x => x.GetConstructors().Where(c => c.GetParameters().Length == 3 && c.GetParameters()[0].ParameterType == typeof(DatabaseIfc) && c.GetParameters()[1].ParameterType == typeof(string) && c.GetParameters()[2].ParameterType.IsEnum)))
				constructor.Invoke(new object[] { db, constructor.DeclaringType.Name, Enum.GetValues(constructor.GetParameters()[2].ParameterType).Cast<object>().Last() });
			// The same guard, for the element types built by reflection above.
			Assert.True(db.OfType<IfcElementType>().Count() > 50);
			DatabaseIfc read = WriteAndRead(db, "elements" + release + ".ifc");
			// Keyed by GlobalId and sorted, so the comparison ignores file order; the host is
			// excluded by its step id in the read model.
			Assert.Equal(expected.OrderBy(x => x.Key), read.OfType<IfcElement>().Where(x => x != read[host.StepId]).ToDictionary(x => x.GlobalId, x => x.GetType().Name).OrderBy(x => x.Key));
			// Adds the element types' STEP lines to the check, since they are not in the
			// dictionary.
			Assert.Equal(Lines(db), Lines(read));
		}

		[Theory]
		[InlineData(ReleaseVersion.IFC2x3)]
		[InlineData(ReleaseVersion.IFC4)]
		public void ElementWithPropertiesQuantitiesLayersStyleAndClassificationReadsBackEqual(ReleaseVersion release)
		{
			DatabaseIfc db = new DatabaseIfc(release);
			IfcExtrudedAreaSolid solid = new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "Slab", 1000, 500), db.Factory.XYPlanePlacement, new IfcDirection(db, 0, 0, 1), 200);
			IfcColourRgb colour = new IfcColourRgb(db, System.Drawing.Color.Teal);
			// The POSITIVE side, half-transparent shading, a lighting entry and a refraction entry
			// put more surface-style attributes through the round trip.
			new IfcStyledItem(solid, new IfcSurfaceStyle("Glass", IfcSurfaceSide.POSITIVE, new IfcSurfaceStyleShading(colour) { Transparency = 0.5 }, new IfcSurfaceStyleLighting(colour, colour, colour, colour), new IfcSurfaceStyleRefraction(db), null, null));
			IfcSlab slab = new IfcSlab(db) { Name = "Slab", Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(solid)) };
			IfcMaterial concrete = new IfcMaterial(db, "Concrete");
			// Two layers of 150 and 50 make up the 200 in the set's name; the usage with offset 0
			// along AXIS3 is written with them.
			slab.MaterialSelect = new IfcMaterialLayerSetUsage(new IfcMaterialLayerSet(new[] { new IfcMaterialLayer(concrete, 150, "Core"), new IfcMaterialLayer(new IfcMaterial(db, "Screed"), 50, "Finish") }, "Slab 200"), IfcLayerSetDirectionEnum.AXIS3, IfcDirectionSenseEnum.POSITIVE, 0);
			new IfcClassificationReference(new IfcClassification(db, "Uniclass") { Source = "NBS", Edition = "2015" }) { Identification = "Pr_20_85", Name = "Slabs", Location = "https://example.org/Pr_20_85" }.Associate(slab);

			// a single value of each kind of value the schema has in this release, and each kind of property
			string[] notIfcValue = { "IfcURIReference", "IfcSpecularExponent", "IfcSpecularRoughness" }, ifc4Only = { "IfcNonNegativeLengthMeasure", "IfcDate", "IfcDateTime", "IfcTime", "IfcDuration" };
			// value picks the first of these arguments, in this order, for which the value type
			// has a one-argument constructor. A type that takes both a double and an int gets
			// 0.25, and a type that takes none of them makes First throw.
			object[] arguments = { new DateTime(2024, 5, 1, 13, 45, 30), 0.25, -3, true, Text };
			// IfcDuration is special-cased with the ISO 8601 duration P1Y2M3DT4H5M6S rather than
			// taken from arguments.
			Func<Type, IfcValue> value = x => x == typeof(IfcDuration) ? new IfcDuration("P1Y2M3DT4H5M6S") : (IfcValue)arguments.Where(a => x.GetConstructor(new[] { a.GetType() }) != null).Select(a => x.GetConstructor(new[] { a.GetType() }).Invoke(new[] { a })).First();
			// Every concrete IfcValue class becomes a property named after the class, except those
			// in notIfcValue, and before IFC4 also except those in ifc4Only.
			List<IfcProperty> properties = typeof(IfcValue).Assembly.GetTypes().Where(x => typeof(IfcValue).IsAssignableFrom(x) && x.IsClass && !x.IsAbstract && !notIfcValue.Contains(x.Name) && (release >= ReleaseVersion.IFC4 || !ifc4Only.Contains(x.Name)))
				.Select(x => (IfcProperty)new IfcPropertySingleValue(db, x.Name, value(x))).ToList();
			// Guards against the reflection query finding too few value kinds.
			Assert.True(properties.Count > 30);
			// One kilopascal unit is shared by the bounded, table and enumeration properties.
			IfcSIUnit pascal = new IfcSIUnit(db, IfcUnitEnum.PRESSUREUNIT, IfcSIPrefix.KILO, IfcSIUnitName.PASCAL);
			properties.Add(new IfcPropertyBoundedValue(db, "Bounded") { UpperBoundValue = new IfcPressureMeasure(30), LowerBoundValue = new IfcPressureMeasure(-5), SetPointValue = new IfcPressureMeasure(20), Unit = pascal });
			// The table's two lists, filled after construction, pair 1 with 2 and 2 with 4,
			// matching its y = 2x expression.
			properties.Add(new IfcPropertyTableValue(db, "Table") { Expression = "y = 2x", DefiningUnit = pascal, CurveInterpolation = IfcCurveInterpolationEnum.LINEAR });
			((IfcPropertyTableValue)properties.Last()).DefiningValues.AddRange(new[] { new IfcPressureMeasure(1), new IfcPressureMeasure(2) });
			((IfcPropertyTableValue)properties.Last()).DefinedValues.AddRange(new[] { new IfcReal(2), new IfcReal(4) });
			// Points at the concrete material already used by the core layer, so the reference is
			// to an instance in the model.
			properties.Add(new IfcPropertyReferenceValue(db, "Reference", concrete) { UsageName = "Core" });
			properties.Add(new IfcPropertyListValue(db, "List", new IfcValue[] { new IfcLabel("A"), new IfcLabel("B") }));
			properties.Add(new IfcPropertyEnumeratedValue(db, "Enumerated", new IfcValue[] { new IfcLabel("B") }) { EnumerationReference = new IfcPropertyEnumeration(db, "AB", new IfcValue[] { new IfcLabel("A"), new IfcLabel("B") }) { Unit = pascal } });
			new IfcPropertySet(slab, "Pset_Kinds", properties);
			// Each concrete simple quantity is made through a (DatabaseIfc, string, double)
			// constructor with the value 2.5, so a class without that constructor fails the test.
			new IfcElementQuantity("Qto_Kinds", typeof(IfcPhysicalQuantity).Assembly.GetTypes().Where(x => typeof(IfcPhysicalSimpleQuantity).IsAssignableFrom(x) && !x.IsAbstract)
				.Select(x => (IfcPhysicalQuantity)Activator.CreateInstance(x, db, x.Name, 2.5)).ToList()).RelateObjectDefinition(slab);

			DatabaseIfc read = WriteAndRead(db, "kinds" + release + ".ifc");
			// Any attribute of any value, property or quantity kind that changes on the round trip
			// shows up as a differing line.
			Assert.Equal(Lines(db), Lines(read));
		}

		[Fact]
		public void ForcedDuplicateTakesAGlobalIdHashedStablyOrANewOne()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			IfcBuildingElementProxy proxy = new IfcBuildingElementProxy(db);
			// Each call duplicates the same proxy with the given suffix and returns only the
			// copy's GlobalId.
			Func<string, string> copy = suffix => ((IfcRoot)db.Factory.ForcedDuplicate(proxy, new DuplicateOptions(db.Tolerance), suffix)).GlobalId;
			string hashed = copy("-1");
			// The same suffix gives the same id twice, so the id is derived from the source and
			// the suffix rather than drawn at random.
			Assert.Equal(hashed, copy("-1"));
			// The original, the "-1" copy, the "-2" copy and the empty-suffix copy all differ,
			// giving 4 distinct ids.
			Assert.Equal(4, new[] { proxy.GlobalId, hashed, copy("-2"), copy("") }.Distinct().Count());
		}

		[Fact]
		public void UnitsReadBackGiveTheModelScale()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			// Set before the project is created so that its angle unit is degrees, which gives the
			// ScaleAngle of π/180 checked below.
			db.Factory.Options.AngleUnitsInRadians = false;
			new IfcProject(db, "Feet", IfcUnitAssignment.Length.Foot);
			DatabaseIfc read = WriteAndRead(db, "feet.ifc");
			// One foot is 0.3048 metres, the SI scale expected from the read unit assignment.
			Assert.Equal(0.3048, read.ScaleSI, 12);
			Assert.Equal(Math.PI / 180, read.ScaleAngle(), 12);

			// Adding the MILLI prefix to the written metre unit makes the length unit millimetres;
			// the replacement only has an effect if the writer produced that exact text.
			read = DatabaseIfc.ParseString(File.ReadAllText(TestModel.Write("mm.ifc")).Replace("IFCSIUNIT(*,.LENGTHUNIT.,$,.METRE.)", "IFCSIUNIT(*,.LENGTHUNIT.,.MILLI.,.METRE.)"));
			Assert.Equal(0.001, read.ScaleSI, 12);
		}

		[Fact]
		public void PlacementChainGivesTheWorldPlane()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			// Origin (10, 0, 0), with its x axis along world Y and its y axis along world -X: a
			// quarter turn about z.
			Plane turned = new Plane(new Point3d(10, 0, 0), Vector3d.YAxis, -Vector3d.XAxis);
			IfcLocalPlacement building = new IfcLocalPlacement(new IfcAxis2Placement3D(db, turned));
			// The storey's local point (1, 0, 3) maps to origin + 1·(0, 1, 0) + 3·(0, 0, 1) = (10,
			// 1, 3), since the turned plane's z axis is still world z.
			IfcLocalPlacement storey = new IfcLocalPlacement(building, new IfcAxis2Placement3D(new IfcCartesianPoint(db, 1, 0, 3)));
			DatabaseIfc read = WriteAndRead(db, "placement.ifc");
			// Both the in-memory placement and the one read back by step id must give the same
			// world plane.
			foreach (IfcLocalPlacement placement in new[] { storey, (IfcLocalPlacement)read[storey.StepId] })
			{
				Plane plane = placement.PlacementPlane();
				Assert.True(plane.Origin.DistanceTo(new Point3d(10, 1, 3)) < 1e-9);
				Assert.True((plane.XAxis - Vector3d.YAxis).Length < 1e-9);
				Assert.True((plane.YAxis + Vector3d.XAxis).Length < 1e-9);
			}
		}

		[Fact]
		public void DuplicateBringsWhatItHoldsOnlyDownstreamAndItsHostsOnlyWithThem()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			IfcProject project = new IfcProject(db, "Project");
			IfcBuilding building = new IfcBuilding(new IfcSite(project, "Site"), "Building");
			IfcBuildingStorey storey = new IfcBuildingStorey(building, "Level 1", 0);
			// A MODIFIED owner history is set so the copy can be checked for keeping the change
			// action.
			building.OwnerHistory = db.Factory.OwnerHistory(IfcChangeActionEnum.MODIFIED);
			foreach (bool downstream in new[] { false, true })
			{
				// A fresh target on each pass keeps the two option sets from seeing each other's
				// copies.
				DatabaseIfc target = new DatabaseIfc(db);
				// DuplicateHost false leaves out the site and project above the building;
				// DuplicateDownstream decides whether the storey comes along.
				IfcBuilding copy = target.Factory.Duplicate(building, new DuplicateOptions(db.Tolerance) { DuplicateDownstream = downstream, DuplicateHost = false });
				// A second Duplicate of the same source returns the copy already made, even with
				// default options.
				Assert.Same(copy, target.Factory.Duplicate(building));
				Assert.Equal(building.GlobalId, copy.GlobalId);
				Assert.Equal(IfcChangeActionEnum.MODIFIED, copy.OwnerHistory.ChangeAction);
				// Copying downstream brings the storey as the one decomposing object; without it
				// the copy has no decomposition.
				Assert.Equal(downstream ? new[] { storey.GlobalId } : new string[0], copy.IsDecomposedBy.SelectMany(x => x.RelatedObjects).Select(x => x.GlobalId));
				// The site above the building is absent from the target in both passes.
				Assert.Empty(target.OfType<IfcSite>());
				Assert.Equal(Lines(target), Lines(WriteAndRead(target, "duplicate.ifc")));
			}
			// By default the hosts come.
			DatabaseIfc withHost = new DatabaseIfc(db);
			List<string> hosts = new List<string>();
			// Walks up the Decomposes chain from the copied storey; each step adds the name of a
			// host that was duplicated along with it.
			for (IfcObjectDefinition o = withHost.Factory.Duplicate(storey, new DuplicateOptions(db.Tolerance)); o.Decomposes != null; o = o.Decomposes.RelatingObject)
				hosts.Add(o.Decomposes.RelatingObject.Name);
			Assert.Equal(new[] { "Building", "Site", "Project" }, hosts);
			// The project's GlobalId survives both the duplication and the file round trip.
			Assert.Equal(project.GlobalId, WriteAndRead(withHost, "host.ifc").Project.GlobalId);
		}

		[Fact]
		public void StoreyWritesEachElementItContainsAsALink()
		{
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4);
			IfcBuildingStorey storey = new IfcBuildingStorey(new IfcBuilding(db, "Building"), "Level 1", 0);
			IfcBuildingElementProxy first = new IfcBuildingElementProxy(db), second = new IfcBuildingElementProxy(db);
			// The products are given second first, yet the written list is expected to end with
			// first's id, then second's, then the storey.
			IfcRelContainedInSpatialStructure contained = new IfcRelContainedInSpatialStructure(new IfcProduct[] { second, first }, storey);
			// the first id follows the hidden separator that opens the list
			Assert.EndsWith(first.StepId + ",#" + second.StepId + "),#" + storey.StepId + ");", contained.StringSTEP(db.Release));
		}

		[Fact]
		public void LandXmlUnitsAndBasePointSetTheProject()
		{
			XmlDocument doc = new XmlDocument();
			// The two unit elements are parsed separately: kilometres give a length scale of 1000,
			// and US survey feet give 1200/3937 m each.
			doc.LoadXml("<Units><Metric linearUnit=\"kilometer\"/><Imperial linearUnit=\"USSurveyFoot\"/></Units>");
			DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4X3);
			Assert.Equal(1000, MetricUnitSettings.Parse(doc.DocumentElement.ChildNodes[0]).CreateUnitAssignment(db).ScaleSI(IfcUnitEnum.LENGTHUNIT));
			Assert.Equal(1200.0 / 3937, ImperialUnitSettings.Parse(doc.DocumentElement.ChildNodes[1]).CreateUnitAssignment(db).ScaleSI(IfcUnitEnum.LENGTHUNIT), 9);
			// One grad is π/200 radians, whereas the radians angular unit alone would give a
			// factor of 1.
			doc.LoadXml("<Units><Metric linearUnit=\"meter\" angularUnit=\"radians\" directionUnit=\"grads\"/></Units>");
			Assert.Equal(Math.PI / 200, UnitSettings.Parse(doc.DocumentElement).GetAngleFactor(), 12); // directions follow directionUnit

			string path = TestModel.PathOf("road.xml");
			// An empty LandXML root is enough to create a project with a site and a placement.
			File.WriteAllText(path, "<LandXML/>");
			List<string> messages = new List<string>();
			IfcProject project = LandXmlDocument.LoadFromFile(path).CreateProject(new ZenviNia.LandXML.ConfigLandXMLToIfc() { BasePoint = new Point3d(100, 200, 0) }, ref messages, new List<BaseClassIfc>());
			// The project's GlobalId is hashed from the file name without its extension, so
			// importing the same file again gives the same id.
			Assert.Equal(ParserIfc.HashGlobalID("road"), project.GlobalId);
			IfcSite site = WriteAndRead(project.Database, "road.ifc").OfType<IfcSite>().Single();
			// The site's id hashes the same key with a fixed suffix, so it is stable too.
			Assert.Equal(ParserIfc.HashGlobalID("road.Site_"), site.GlobalId);
			// The configured base point becomes the site placement's origin unchanged.
			Assert.Equal(new Point3d(100, 200, 0), site.ObjectPlacement.PlacementPlane().Origin);
		}

		[Fact]
		public void LandXmlSpiralRunsFromItsStartRadiusToItsEndRadius()
		{
			// Starts straight, with an infinite radius, and curves counter-clockwise to radius 250
			// over a length of 50.
			AlignmentSpiral spiral = new AlignmentSpiral() { StartPoint = new SpiralPoint(new Point2d(0, 0)), Station = 0, Length = 50, StartRadius = double.PositiveInfinity, EndRadius = 250, Clockwise = ZenviNia.LandXML.clockwise.ccw };
			IfcAlignmentHorizontalSegment segment = spiral.CreateSegment(new DatabaseIfc(ReleaseVersion.IFC4X3), null, null, Vector2d.Zero, new ConversionTolerances(), out bool joined);
			// The infinite start radius is expected as 0 on the IFC segment, and the end radius
			// stays 250.
			Assert.Equal(new[] { 0.0, 250.0 }, new[] { segment.StartRadiusOfCurvature, segment.EndRadiusOfCurvature });
		}

		[Fact]
		public void BcfCameraCarriesTheViewInMetres()
		{
			// The active Rhino viewport is shared state, so its camera is saved here and restored
			// in finally.
			RhinoViewport viewport = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport;
			Point3d location = viewport.CameraLocation, target = viewport.CameraTarget;
			GGRhino.mScaleToCAD = 1000; // a document in millimetres
			GGRhino.mScaleFromCAD = 0.001;
			try
			{
				// RhinoCommon takes the target first, so the camera stands at (1000, 2000, 3000)
				// mm looking at (0, 0, 500).
				viewport.SetCameraLocations(new Point3d(0, 0, 500), new Point3d(1000, 2000, 3000));
				BcfPerspectiveCamera camera = new BcfPerspectiveCamera(viewport);
				// 1000, 2000 and 3000 mm times mScaleFromCAD 0.001 give 1, 2 and 3 m.
				Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { camera.CameraViewPoint.X, camera.CameraViewPoint.Y, camera.CameraViewPoint.Z });
				// Moves the camera elsewhere so that ApplyToViewport has to put it back.
				viewport.SetCameraLocations(location, target);
				camera.ApplyToViewport(viewport);
				Assert.Equal(new Point3d(1000, 2000, 3000), viewport.CameraLocation);
				Assert.True(viewport.CameraTarget.DistanceTo(new Point3d(0, 0, 500)) < 1e-9);
			}
			finally
			{
				// Both scales are set back to 1, and the saved camera is restored with the target
				// first.
				GGRhino.mScaleToCAD = GGRhino.mScaleFromCAD = 1;
				viewport.SetCameraLocations(target, location);
			}
		}

		[Fact]
		public void IdsApplicabilityAndInformationReadBackAsWritten()
		{
			// Applicability for walls, with cardinality 1 to 3, a predefined type and an attribute
			// carrying Text.
			Applicability applicability = new Applicability(typeof(IfcWall)) { Minimum = 1, Maximum = 3 };
			applicability.Entity.PredefinedType = new ValueString("SHEAR");
			applicability.Attributes.Add(new ZenviNia.IDS.Attribute() { Name = new ValueString("Name"), Value = new ValueString(Text) });
			// Written to an XML element for version 1.0 and parsed straight back, without a file.
			Applicability read = Applicability.Parse(applicability.ToXmlElement(new XmlDocument(), 1.0));
			// The entity name comes back upper-cased as IFCWALL, not as the class name.
			Assert.Equal("IFCWALL", ((ValueString)read.Entity.Name).Value);
			Assert.Equal("SHEAR", ((ValueString)read.Entity.PredefinedType).Value);
			Assert.Equal(Text, ((ValueString)read.Attributes.Single().Value).Value);
			Assert.Equal(new[] { 1, 3 }, new[] { read.Minimum, read.Maximum });

			// Title carries Text, so the same escaping is checked in the information block.
			IDSInformation info = IDSInformation.Parse(new IDSInformation() { Title = Text, Date = new DateTime(2024, 5, 1), Milestone = "Design" }.ToXmlElement(new XmlDocument()));
			Assert.Equal(new[] { Text, "Design" }, new[] { info.Title, info.Milestone });
			Assert.Equal(new DateTime(2024, 5, 1), info.Date);
		}

		[Fact]
		public void ReadingReportsWhatItCannotRead()
		{
			// A missing path throws rather than giving an empty model.
			Assert.Throws<FileNotFoundException>(() => new DatabaseIfc(TestModel.PathOf("missing.ifc")));
			string zip = TestModel.PathOf("empty.ifczip");
			using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
				archive.CreateEntry("readme.txt");
			// A zip whose only entry is a text file has nothing to read, so the constructor throws
			// InvalidDataException.
			Assert.Throws<InvalidDataException>(() => new DatabaseIfc(zip));
			// An empty string gives a model with no instances and no project, without an
			// exception.
			DatabaseIfc empty = DatabaseIfc.ParseString("");
			Assert.Empty(empty);
			Assert.Null(empty.Project);
			// Damages three lines of a written model: a non-numeric profile dimension, an unknown
			// entity name, and a malformed complex instance added before END. Each replacement
			// depends on the writer's exact text.
			DatabaseIfc db = DatabaseIfc.ParseString(File.ReadAllText(TestModel.Write("broken.ifc"))
				.Replace("#21= IFCRECTANGLEPROFILEDEF(.AREA.,'Wall',$,5.,0.2);", "#21= IFCRECTANGLEPROFILEDEF(.AREA.,'Wall',$,five,0.2);")
				.Replace("#33= IFCQUANTITYLENGTH", "#33= IFCNOSUCHENTITY")
				.Replace("ENDSEC;\nEND", "#36=(IFCNAMEDUNIT(*,.LENGTHUNIT.)IFCSIUNIT(.MILLI.,.METRE.));ENDSEC;\nEND"));
			// Each error message starts with the id of the bad line; the sorted three-character
			// prefixes must be exactly #21, #33 and #36, so any other error fails too.
			Assert.Equal(new[] { "#21", "#33", "#36" }, db.mErrors.Select(x => x.Substring(0, 3)).OrderBy(x => x));
			// The rest of the file is still read, so the wall is there despite the damaged lines.
			Assert.NotNull(db.OfType<IfcWall>().Single());
		}
	}
}
