/*
 * Drives the plug-in's Grasshopper components one at a time through the harness, wiring each
 * result's goo into the next component's inputs as a definition's wires would. Site and Wall build
 * a chain (project, site, material, layer, wall type, extrusion, wall) that several facts reuse.
 * The write facts bake to files in the tests' folder, then read them back or compare them entity
 * by entity. A fact that builds a model first replaces the plug-in's shared database, and Load
 * runs first so the plug-in is loaded and its licence status reads valid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;
using static ZenviNia.Tests.GhHarness;

namespace ZenviNia.Tests
{
	/// <summary>The Grasshopper plug-in's jobs of the spatial structure, elements and types, write, read, bake and
	/// settings, each through its real components.</summary>
	public class GhStructureTests
	{
		/// <summary>The first output item as the component wraps it, to wire into the next component.</summary>
		static object Goo(GH_Component component) { return component.Params.Output[0].VolatileData.AllData(true).Cast<object>().First(); }
		/// <summary>A project made by the project component in a fresh model of the view, and a site under it.</summary>
		static IfcSite Site(ModelView view)
		{
			Load(true);
			// A new shared database on each call keeps entities from earlier facts out of this
			// model; the project below lands in it, as the assertion on site.Database.Project
			// later relies on.
			belvaFenPriority.Instance.Database = new DatabaseIfc(false, view);
			// Inputs are positional: index 1 is the name and index 6 the view as its integer enum
			// value; the harness skips null inputs, so they stay unset.
			object project = Goo(Solve(new ggCreateIFCProject(), null, "Project", null, null, null, null, (int)view));
			// The project's goo is wired into the site's first input; Out unwraps the first item
			// of output 0 from its goo to the IfcSite itself.
			return (IfcSite)Out(Solve(new ggCreateIFCSite(), project, null, "Site"), 0);
		}
		/// <summary>A wall of a wall type, extruded 3 high from a 5 x 0.2 outline, contained in the site.</summary>
		static IfcWall Wall(IfcSite site)
		{
			// The material's goo feeds the layer with thickness 0.2, which
			// WallOfAWallTypeIsExtrudedAndContained reads back as
			// MaterialLayers[0].LayerThickness.
			object layer = Goo(Solve(new ggCreateIFCMaterialLayer(), Goo(Solve(new ggCreateIFCMaterial(), "Concrete")), 0.2));
			// That fact expects this type's PredefinedType to come out as SHEAR and its name as
			// WT200.
			object type = Goo(Solve(new ggCreateIFCWallType(), 7, layer, "WT200", "Concrete wall"));
			// Closed by repeating the first point, so the 5 by 0.2 outline is a closed profile to
			// extrude.
			PolylineCurve outline = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(5, 0, 0), new Point3d(5, 0.2, 0), new Point3d(0, 0.2, 0), new Point3d(0, 0, 0) });
			object solid = Goo(Solve(new ggCreateIFCExtrudedAreaCL(), outline, 3.0));
			// The site is wrapped in GH_IFCSite because inputs take goo; index 1 stays unset, the
			// solid goes to index 2 and the wall type to index 3.
			return (IfcWall)Out(Solve(new ggCreateIFCWall(), new GH_IFCSite(site), null, solid, type), 0);
		}

		[Fact]
		public void SpatialStructureIsAggregatedFromProjectToFacilityPart()
		{
			// The IFC4X3 view is used because facility parts belong to that release of the schema.
			IfcSite site = Site(ModelView.Ifc4X3NotAssigned);
			object building = Goo(Solve(new ggCreateIFCBuilding(), new GH_IFCSite(site), null, "Building"));
			IfcBuildingStorey storey = (IfcBuildingStorey)Out(Solve(new ggCreateIFCBuildingStorey(), building, "Level 1", null, 3.0), 0);
			IfcFacilityPartCommon part = (IfcFacilityPartCommon)Out(Solve(new ggCreateIFCFacilityPart(), building, null, "Wing"), 0);
			Assert.Same(site.Database.Project, site.Decomposes.RelatingObject);
			Assert.Same(site, storey.Decomposes.RelatingObject.Decomposes.RelatingObject);
			// Assert.Equal compares sequences in order, so the storey must be aggregated before
			// the part, the order in which they were solved.
			Assert.Equal(new object[] { storey, part }, storey.Decomposes.RelatingObject.IsDecomposedBy.SelectMany(r => r.RelatedObjects));
			Assert.Equal(("Level 1", 3.0, "Wing"), (storey.Name, storey.Elevation, part.Name));
		}

		[Fact]
		public void MechanicalFastenerTypeIsMadeWithoutAMaterial()
		{
			Load(true);
			// The first input is left unset, so the type has no material; the "as" cast turns a
			// wrong result into null, failing on the name rather than throwing.
			IfcMechanicalFastenerType type = Out(Solve(new ggCreateIFCMechanicalFastenerType(), null, 0.02, 0.1, null, null, "M20"), 0) as IfcMechanicalFastenerType;
			Assert.Equal("M20", type?.Name);
		}

		[Fact]
		public void WallOfAWallTypeIsExtrudedAndContained()
		{
			IfcSite site = Site(ModelView.Ifc4NotAssigned);
			IfcWall wall = Wall(site);
			IfcWallType type = (IfcWallType)wall.IsTypedBy.RelatingType;
			Assert.Equal(("WT200", IfcWallTypeEnum.SHEAR), (type.Name, type.PredefinedType));
			// The layer given to the wall type is expected to become a layer set on the type, its
			// first layer keeping the 0.2 thickness.
			Assert.Equal(0.2, ((IfcMaterialLayerSet)type.MaterialSelect).MaterialLayers[0].LayerThickness);
			IfcExtrudedAreaSolid solid = (IfcExtrudedAreaSolid)wall.Representation.Representations[0].Items[0];
			Assert.Equal(3.0, solid.Depth);
			Assert.Same(site, wall.ContainedInStructure.RelatingStructure);
		}

		[Fact]
		public void DuplicateBakeWritesAFileThatReadsBack()
		{
			IfcSite site = Site(ModelView.Ifc4NotAssigned);
			Wall(site);
			string path = TestModel.PathOf("written.ifc");
			// The project is wrapped as goo from the site's database, so all the entities made by
			// Site and Wall are written; output 0 should hold the path written.
			ggDuplicateBake bake = Solve(new ggDuplicateBake(), new GH_IFCProject((IfcProject)site.Database.Project), path, true);
			Assert.Equal(path, Out(bake, 0)?.ToString());
			// Reading the file through a separate DatabaseIfc checks the written text itself;
			// Single also requires exactly one wall in it.
			DatabaseIfc read = new DatabaseIfc(path);
			IfcWall wall = read.OfType<IfcWall>().Single();
			Assert.Equal("WT200", wall.IsTypedBy.RelatingType.Name);
			Assert.IsType<IfcExtrudedAreaSolid>(wall.Representation.Representations[0].Items[0]);
		}

		/// <summary>Each entity of a STEP file, each reference replaced by the class and a hash of what it refers to, sorted; the
		/// elements of a containment, the first written onto its hidden separator (README), are only counted.</summary>
		static List<string> Entities(string path)
		{
			// Keeps only lines of the form "#12=BODY;", mapping each id to its body; a line not
			// ending in ";" on the same line is not matched and so is dropped.
			Dictionary<string, string> lines = File.ReadLines(path).Select(l => Regex.Match(l, @"^(#\d+)\s*=\s*(.*);$")).Where(m => m.Success).ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value), done = new Dictionary<string, string>();
			// Memoised in done: quoted strings stay as they are, each reference such as #5 becomes
			// the class before its "(" plus a hex hash of its own rewritten body, so numbering
			// drops out. string.GetHashCode only has to agree within one run, since both files are
			// hashed in the same process. The third branch turns a run of digits, commas and
			// hashes between a quote and ")" into its count, so "'n'12,#4,#5)" becomes "'n'3)".
			string of(string id) => done.TryGetValue(id, out string s) ? s : done[id] = Regex.Replace(lines[id], @"'(?:[^']|'')*'|#\d+|(?<=')\d[\d,#]*(?=\))",
				m => m.Value[0] == '#' ? lines[m.Value].Split('(')[0] + of(m.Value).GetHashCode().ToString("x") : m.Value[0] == '\'' ? m.Value : m.Value.Split(',').Length.ToString());
			// Sorting makes the order of writing irrelevant; a list rather than a set keeps
			// duplicate entities counted.
			return lines.Keys.Select(of).OrderBy(x => x).ToList();
		}
		[Fact]
		public void DuplicateBakeWritesTheEntitiesAndValuesThatStreamBakeWrites()
		{
			Load(true);
			// The stream bake below takes no project input, so the model is built in the plug-in's
			// shared database.
			DatabaseIfc db = belvaFenPriority.Instance.Database = new DatabaseIfc(false, ModelView.Ifc4X3NotAssigned);
			IfcProject project = new IfcProject(db, "P");
			IfcSite site = new IfcSite(project, "S");
			IfcBuilding building = new IfcBuilding(site, "B");
			IfcBuildingStorey storey = new IfcBuildingStorey(building, "L1", 0);
			// Every element and type class, each settable value of its own changed, the types declared on the project.
			Dictionary<Type, IfcObjectDefinition> made = new Dictionary<Type, IfcObjectDefinition>();
			// Each concrete subclass of IfcElement or IfcElementType in the IFC assembly is made
			// by name through the factory.
			foreach (Type t in typeof(IfcRoot).Assembly.GetTypes().Where(t => !t.IsAbstract && (t.IsSubclassOf(typeof(IfcElement)) || t.IsSubclassOf(typeof(IfcElementType)))))
			{
				IfcObjectDefinition o = made[t] = (IfcObjectDefinition)db.Factory.Construct(t.Name);
				// A string is set to the property's own name, a double to 2.5, a bool flipped, an
				// enum to its first other value, and anything else to its current value. A setter
				// that throws, or an enum with a single value (First then throws), is skipped by
				// the empty catch.
				foreach (PropertyInfo p in t.GetProperties().Where(p => p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(IfcRoot)))
					try { p.SetValue(o, p.PropertyType == typeof(string) ? p.Name : p.PropertyType == typeof(double) ? 2.5 : p.PropertyType == typeof(bool) ? !(bool)p.GetValue(o) : p.PropertyType.IsEnum ? Enum.GetValues(p.PropertyType).Cast<object>().First(v => !v.Equals(p.GetValue(o))) : p.GetValue(o)); } catch (Exception) { }
				// Elements go into the storey and types onto the project, so every made object can
				// be reached from the project.
				if (o is IfcElement element)
					storey.AddElement(element);
				else
					project.AddDeclared(o);
			}
			// The cast through "as" gives null when the class was never made.
			T M<T>() where T : class { return made[typeof(T)] as T; }
			IfcWall wall = M<IfcWall>();
			// A 1 by 2 rectangle extruded 3 along Z; its swept area is reused for both column
			// profiles below.
			IfcExtrudedAreaSolid solid = new IfcExtrudedAreaSolid(new IfcRectangleProfileDef(db, "R", 1, 2), db.Factory.XYPlanePlacement, new IfcDirection(db, 0, 0, 1), 3);
			IfcSurfaceStyle red = new IfcSurfaceStyle("Red", IfcSurfaceSide.BOTH, new IfcSurfaceStyleRendering(new IfcColourRgb(db, System.Drawing.Color.Red)));
			new IfcStyledItem(solid, red);
			wall.Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(solid));
			// The wall is placed relative to the storey's placement.
			wall.ObjectPlacement = new IfcLocalPlacement(storey.ObjectPlacement, db.Factory.XYPlanePlacement);
			new IfcPresentationLayerAssignment(db, "Walls").AssignedItems.Add(wall.Representation.Representations[0]);
			IfcMaterial concrete = new IfcMaterial(db, "Concrete");
			new IfcMaterialDefinitionRepresentation(new IfcStyledRepresentation(new IfcStyledItem(red)), concrete);
			new IfcMaterialProperties("Pset_MaterialCommon", new[] { new IfcPropertySingleValue(db, "MassDensity", new IfcReal(2400)) }, concrete);
			M<IfcWallType>().MaterialSelect = new IfcMaterialLayerSet(new IfcMaterialLayer(concrete, 0.2, "Core"), "Wall");
			M<IfcColumnType>().MaterialSelect = new IfcMaterialProfileSet("Base", new IfcMaterialProfile("P", concrete, solid.SweptArea)) { mTaperEnd = new IfcMaterialProfileSet("Top", new IfcMaterialProfile("P", concrete, solid.SweptArea)) };
			// The shape aspect is shared by the lining and panel properties of the door and window
			// types.
			IfcShapeAspect aspect = new IfcShapeAspect(wall.Representation.Representations[0]) { PartOfProductDefinitionShape = wall.Representation };
			M<IfcDoorType>().HasPropertySets.AddRange(new IfcPreDefinedPropertySet[] { new IfcDoorLiningProperties(db) { LiningDepth = 0.1, mShapeAspectStyle = aspect }, new IfcDoorPanelProperties(db) { mShapeAspectStyle = aspect } });
			M<IfcWindowType>().HasPropertySets.AddRange(new IfcPreDefinedPropertySet[] { new IfcWindowLiningProperties(db) { mShapeAspectStyle = aspect }, new IfcWindowPanelProperties(db) { mShapeAspectStyle = aspect } });
			wall.setRelatingType(M<IfcWallType>());
			new IfcRelAssociatesClassification(new IfcClassification(db, "Uniclass"), new IfcPropertySet(wall, "Pset_WallCommon", new IfcPropertySingleValue(db, "LoadBearing", new IfcBoolean(true))));
			IfcProjectedCRS crs = new IfcProjectedCRS(db, "EPSG:3857");
			// Two map conversions chain the model context to one projected CRS and that CRS to
			// another.
			new IfcMapConversion(db.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model), crs, 1, 2, 3);
			new IfcMapConversion(crs, new IfcProjectedCRS(db, "EPSG:4326"), 4, 5, 6);
			// Openings with fillings, a projection, a covering, connections and ports of elements, space boundaries, positions.
			new IfcRelFillsElement(new IfcOpeningElement(wall, null, new IfcProductDefinitionShape(new IfcShapeRepresentation(solid))), M<IfcDoor>());
			new IfcRelFillsElement(new IfcOpeningElement(wall, null, null), M<IfcWindow>());
			new IfcRelProjectsElement(wall, M<IfcProjectionElement>());
			new IfcRelCoversBldgElements(wall, M<IfcCovering>());
			new IfcRelConnectsPathElements(wall, IfcConnectionTypeEnum.ATEND, M<IfcSlab>(), IfcConnectionTypeEnum.ATSTART);
			new IfcRelInterferesElements(wall, M<IfcSlab>());
			// A source port on the pipe segment; the next line nests a port on the fitting to it,
			// and 403 connects a sink port to the wall.
			IfcDistributionPort port = new IfcDistributionPort(IfcFlowDirectionEnum.SOURCE, IfcDistributionPortTypeEnum.PIPE, IfcDistributionSystemEnum.WATERSUPPLY, M<IfcPipeSegment>(), db.Factory.XYPlanePlacement, new List<int>());
			new IfcDistributionPort(M<IfcPipeFitting>(), port, new List<int>());
			new IfcRelConnectsPortToElement(new IfcDistributionPort(IfcFlowDirectionEnum.SINK, IfcDistributionPortTypeEnum.PIPE, IfcDistributionSystemEnum.WATERSUPPLY, M<IfcPipeSegment>(), db.Factory.XYPlanePlacement, new List<int>()), wall);
			new IfcRelSpaceBoundary(new IfcSpace(storey, "Room"), wall, IfcPhysicalOrVirtualEnum.PHYSICAL, IfcInternalOrExternalEnum.INTERNAL);
			new IfcRelSpaceBoundary(new IfcExternalSpatialElement(site, "Outside"), wall, IfcPhysicalOrVirtualEnum.PHYSICAL, IfcInternalOrExternalEnum.EXTERNAL);
			new IfcRelPositions(new IfcReferent(new IfcAlignment(site)), new IfcProduct[] { wall });
			// A work plan controlling a task on the wall, followed by another assigned to the wall type.
			IfcWorkPlan plan = new IfcWorkPlan(db) { Name = "Plan" };
			project.AddDeclared(plan);
			IfcTask dig = new IfcTask(db) { Name = "Dig" }, pour = new IfcTask(db) { Name = "Pour" };
			new IfcRelAssignsToControl(plan, dig);
			// The quantity's unit is the first SI unit among the project's units.
			new IfcRelAssignsToProcess(dig, wall) { QuantityInProcess = new IfcMeasureWithUnit(new IfcReal(2), project.UnitsInContext.Units.OfType<IfcSIUnit>().First()) };
			new IfcRelSequence(dig, pour);
			new IfcRelAssignsToProduct(pour, M<IfcWallType>());
			// An analysis model of the building: a member of the column connected at two points, a load case acting on both.
			IfcStructuralAnalysisModel model = new IfcStructuralAnalysisModel(building, "Frame", IfcAnalysisModelTypeEnum.LOADING_3D);
			IfcStructuralCurveMember member = new IfcStructuralCurveMember(model, IfcStructuralCurveMemberTypeEnum.RIGID_JOINED_MEMBER, new IfcDirection(db, 0, 0, 1));
			new IfcRelAssignsToProduct(member, M<IfcColumn>());
			// Two point connections at z 0 and 3, each with every one of the six boundary
			// conditions true.
			List<IfcStructuralPointConnection> ends = new[] { 0.0, 3.0 }.Select(z => model.CreatePointConnection(new Point3d(0, 0, z), new IfcBoundaryNodeCondition(db, "Fixed", true, true, true, true, true, true), 0.001, 0, null, new List<int>())).ToList();
			ends.ForEach(c => new IfcRelConnectsStructuralMember(member, c));
			IfcStructuralLoadCase dead = new IfcStructuralLoadCase(model, "Dead");
			new IfcStructuralPointAction(dead, ends[1], new IfcStructuralLoadSingleForce(db) { Force = new Vector3d(0, 0, -10) }, true);
			new IfcStructuralLinearAction(dead, member, new IfcStructuralLoadLinearForce(db) { LinearForce = new Vector3d(0, 0, -2) }, true, false);
			string stream = TestModel.PathOf("stream.ifc"), duplicate = TestModel.PathOf("duplicate.ifc");
			// Both bakes must return the path they wrote; the stream bake writes the shared
			// database and the duplicate bake copies from the project.
			Assert.Equal(stream, Out(Solve(new ggStreamBake(), stream, true), 0));
			Assert.Equal(duplicate, Out(Solve(new ggDuplicateBake(), new GH_IFCProject(project), duplicate, true), 0));
			// Equal sorted lists mean both files hold the same entities with the same values and
			// structure, whatever their numbering.
			Assert.Equal(Entities(stream), Entities(duplicate));
			// With its host, a filling (through its opening), a projection and a nested port come in the copy of the element hosting them.
			foreach ((IfcProduct hosted, IfcElement host) in new (IfcProduct, IfcElement)[] { (M<IfcDoor>(), wall), (M<IfcProjectionElement>(), wall), (port, M<IfcPipeSegment>()) })
				Assert.Contains(host.GlobalId, new DatabaseIfc(db).Factory.Duplicate(hosted, new DuplicateOptions(db.Tolerance) { DuplicateHost = true }).Database.OfType<IfcElement>().Select(x => x.GlobalId));
		}

		[Fact]
		public void ReadFileIsDeconstructedToStoreyAndWall()
		{
			Load(true);
			IfcProject project = (IfcProject)Out(Solve(new prireVikReadFile(), TestModel.Write("read.ifc")), 0);
			// Single requires the read project to aggregate exactly one building.
			IfcBuilding building = (IfcBuilding)project.IsDecomposedBy.SelectMany(r => r.RelatedObjects).Single();
			prireVikBuilding ghBuilding = Solve(new prireVikBuilding(), new GH_IFCBuilding(building));
			Assert.Equal("Building", Out(ghBuilding, 0).ToString());
			// Output 1 holds the building's storeys as goo, fed straight into the storey component
			// without unwrapping.
			prireVikBuildingStorey storey = Solve(new prireVikBuildingStorey(), ghBuilding.Params.Output[1].VolatileData.AllData(true).Cast<object>().First());
			Assert.Equal("Level 1", Out(storey, 0).ToString());
			// Output 3 of the storey component holds the contained wall.
			Assert.Equal("Wall 1", ((IfcWall)Out(storey, 3)).Name);
		}

		[Fact]
		public void WallIsBakedToTheRhinoDocument()
		{
			IfcSite site = Site(ModelView.Ifc4NotAssigned);
			// Only three inputs are given, so this wall has no wall type; its outline is 4 by 0.3,
			// extruded 2.5.
			ggCreateIFCWall wall = Solve(new ggCreateIFCWall(), new GH_IFCSite(site), null, Goo(Solve(new ggCreateIFCExtrudedAreaCL(), new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 0.3, 0), new Point3d(0, 0.3, 0), new Point3d(0, 0, 0) }), 2.5)));
			List<Guid> ids = new List<Guid>();
			// BakeGeometry fills ids with the objects it adds to the active Rhino document.
			wall.BakeGeometry(RhinoDoc.ActiveDoc, RhinoDoc.ActiveDoc.CreateDefaultAttributes(), ids);
			Assert.NotEmpty(ids);
			Assert.IsType<Extrusion>(RhinoDoc.ActiveDoc.Objects.FindId(ids[0]).Geometry);
		}

		[Fact]
		public void SettingsGiveTheProjectUnitsAndTheBannerNamesThePlugIn()
		{
			Load(true);
			UnitSystem units = RhinoDoc.ActiveDoc.ModelUnitSystem;
			// The project reads the document's units when solved; they are restored before any
			// assertion, so a failing one doesn't leave centimetres set for later tests.
			RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Centimeters;
			belvaFenPriority.Instance.Database = new DatabaseIfc(false, ModelView.Ifc4NotAssigned);
			ggCreateIFCProject component = Solve(new ggCreateIFCProject(), null, "Project");
			IfcProject project = (IfcProject)Out(component, 0);
			RhinoDoc.ActiveDoc.ModelUnitSystem = units;
			Assert.NotNull(ggGHSettingsDocObject.FindSettings(component.OnPingDocument()));
			IfcSIUnit length = project.UnitsInContext.Units.OfType<IfcSIUnit>().First(u => u.UnitType == IfcUnitEnum.LENGTHUNIT);
			// Centimetres become the CENTI prefix on the project's length unit.
			Assert.Equal(IfcSIPrefix.CENTI, length.Prefix);
			// Single requires exactly one GH_AssemblyInfo subclass in the plug-in assembly.
			GH_AssemblyInfo banner = (GH_AssemblyInfo)Activator.CreateInstance(typeof(belvaFenPriority).Assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))));
			Assert.Equal(("ZenviNia", "Plugin for integrating Rhino3d and Grasshopper"), (banner.AuthorName, banner.Description));
			// The concatenation is empty only if both Name and Version are empty.
			Assert.False(string.IsNullOrEmpty(banner.Name + banner.Version));
			Assert.NotNull(banner.Icon);
		}
	}
}
