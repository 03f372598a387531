using System;
using System.Collections.Generic;
using System.Linq;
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
			belvaFenPriority.Instance.Database = new DatabaseIfc(false, view);
			object project = Goo(Solve(new ggCreateIFCProject(), null, "Project", null, null, null, null, (int)view));
			return (IfcSite)Out(Solve(new ggCreateIFCSite(), project, null, "Site"), 0);
		}
		/// <summary>A wall of a wall type, extruded 3 high from a 5 x 0.2 outline, contained in the site.</summary>
		static IfcWall Wall(IfcSite site)
		{
			object layer = Goo(Solve(new ggCreateIFCMaterialLayer(), Goo(Solve(new ggCreateIFCMaterial(), "Concrete")), 0.2));
			object type = Goo(Solve(new ggCreateIFCWallType(), 7, layer, "WT200", "Concrete wall"));
			PolylineCurve outline = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(5, 0, 0), new Point3d(5, 0.2, 0), new Point3d(0, 0.2, 0), new Point3d(0, 0, 0) });
			object solid = Goo(Solve(new ggCreateIFCExtrudedAreaCL(), outline, 3.0));
			return (IfcWall)Out(Solve(new ggCreateIFCWall(), new GH_IFCSite(site), null, solid, type), 0);
		}

		[Fact]
		public void SpatialStructureIsAggregatedFromProjectToFacilityPart()
		{
			IfcSite site = Site(ModelView.Ifc4X3NotAssigned);
			object building = Goo(Solve(new ggCreateIFCBuilding(), new GH_IFCSite(site), null, "Building"));
			IfcBuildingStorey storey = (IfcBuildingStorey)Out(Solve(new ggCreateIFCBuildingStorey(), building, "Level 1", null, 3.0), 0);
			IfcFacilityPartCommon part = (IfcFacilityPartCommon)Out(Solve(new ggCreateIFCFacilityPart(), building, null, "Wing"), 0);
			Assert.Same(site.Database.Project, site.Decomposes.RelatingObject);
			Assert.Same(site, storey.Decomposes.RelatingObject.Decomposes.RelatingObject);
			Assert.Equal(new object[] { storey, part }, storey.Decomposes.RelatingObject.IsDecomposedBy.SelectMany(r => r.RelatedObjects));
			Assert.Equal(("Level 1", 3.0, "Wing"), (storey.Name, storey.Elevation, part.Name));
		}

		[Fact]
		public void WallOfAWallTypeIsExtrudedAndContained()
		{
			IfcSite site = Site(ModelView.Ifc4NotAssigned);
			IfcWall wall = Wall(site);
			IfcWallType type = (IfcWallType)wall.IsTypedBy.RelatingType;
			Assert.Equal(("WT200", IfcWallTypeEnum.SHEAR), (type.Name, type.PredefinedType));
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
			ggDuplicateBake bake = Solve(new ggDuplicateBake(), new GH_IFCProject((IfcProject)site.Database.Project), path, true);
			Assert.Equal(path, Out(bake, 0)?.ToString());
			DatabaseIfc read = new DatabaseIfc(path);
			IfcWall wall = read.OfType<IfcWall>().Single();
			Assert.Equal("WT200", wall.IsTypedBy.RelatingType.Name);
			Assert.IsType<IfcExtrudedAreaSolid>(wall.Representation.Representations[0].Items[0]);
		}

		[Fact]
		public void ReadFileIsDeconstructedToStoreyAndWall()
		{
			Load(true);
			IfcProject project = (IfcProject)Out(Solve(new prireVikReadFile(), TestModel.Write("read.ifc")), 0);
			IfcBuilding building = (IfcBuilding)project.IsDecomposedBy.SelectMany(r => r.RelatedObjects).Single();
			prireVikBuilding ghBuilding = Solve(new prireVikBuilding(), new GH_IFCBuilding(building));
			Assert.Equal("Building", Out(ghBuilding, 0).ToString());
			prireVikBuildingStorey storey = Solve(new prireVikBuildingStorey(), ghBuilding.Params.Output[1].VolatileData.AllData(true).Cast<object>().First());
			Assert.Equal("Level 1", Out(storey, 0).ToString());
			Assert.Equal("Wall 1", ((IfcWall)Out(storey, 3)).Name);
		}

		[Fact]
		public void WallIsBakedToTheRhinoDocument()
		{
			IfcSite site = Site(ModelView.Ifc4NotAssigned);
			ggCreateIFCWall wall = Solve(new ggCreateIFCWall(), new GH_IFCSite(site), null, Goo(Solve(new ggCreateIFCExtrudedAreaCL(), new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 0.3, 0), new Point3d(0, 0.3, 0), new Point3d(0, 0, 0) }), 2.5)));
			List<Guid> ids = new List<Guid>();
			wall.BakeGeometry(RhinoDoc.ActiveDoc, RhinoDoc.ActiveDoc.CreateDefaultAttributes(), ids);
			Assert.NotEmpty(ids);
			Assert.IsType<Extrusion>(RhinoDoc.ActiveDoc.Objects.FindId(ids[0]).Geometry);
		}

		[Fact]
		public void SettingsGiveTheProjectUnitsAndTheBannerNamesThePlugIn()
		{
			Load(true);
			UnitSystem units = RhinoDoc.ActiveDoc.ModelUnitSystem;
			RhinoDoc.ActiveDoc.ModelUnitSystem = UnitSystem.Centimeters;
			belvaFenPriority.Instance.Database = new DatabaseIfc(false, ModelView.Ifc4NotAssigned);
			ggCreateIFCProject component = Solve(new ggCreateIFCProject(), null, "Project");
			IfcProject project = (IfcProject)Out(component, 0);
			RhinoDoc.ActiveDoc.ModelUnitSystem = units;
			Assert.NotNull(ggGHSettingsDocObject.FindSettings(component.OnPingDocument()));
			IfcSIUnit length = project.UnitsInContext.Units.OfType<IfcSIUnit>().First(u => u.UnitType == IfcUnitEnum.LENGTHUNIT);
			Assert.Equal(IfcSIPrefix.CENTI, length.Prefix);
			GH_AssemblyInfo banner = (GH_AssemblyInfo)Activator.CreateInstance(typeof(belvaFenPriority).Assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))));
			Assert.Equal(("ZenviNia", "Plugin for integrating Rhino3d and Grasshopper"), (banner.AuthorName, banner.Description));
			Assert.False(string.IsNullOrEmpty(banner.Name + banner.Version));
			Assert.NotNull(banner.Icon);
		}
	}
}
