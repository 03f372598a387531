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
		/// <summary>Each test solves in the IFC4 schema, as chosen on the plug-in's menu; the default (IFC2x3) is put back after.</summary>
		public GhGeometryTests()
		{
			GhHarness.Load(true);
			belvaFenPriority.Instance.Database.mRelease = ReleaseVersion.IFC4A1;
		}
		public void Dispose() { belvaFenPriority.Instance.Database.mRelease = ReleaseVersion.IFC2x3; }
		static PolylineCurve Rectangle(double x, double y)
		{
			return new PolylineCurve(new Point3d[] { new Point3d(0, 0, 0), new Point3d(x, 0, 0), new Point3d(x, y, 0), new Point3d(0, y, 0), new Point3d(0, 0, 0) });
		}
		static object Run(Grasshopper.Kernel.GH_Component component, params object[] inputs)
		{
			GhHarness.Solve(component, inputs);
			Assert.Equal(new string[0], GhHarness.Errors(component).Concat(component.RuntimeMessages(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning)));
			return component.Params.Output[0].VolatileData.AllData(true).Cast<object>().FirstOrDefault();
		}
		/// <summary>The IFC object held by a goo.</summary>
		static T Ifc<T>(object goo) { return (T)goo.GetType().GetProperty("Value").GetValue(goo); }
		static object Profile(string name)
		{
			return Run(new ggCreateIFCProfileDef(), Rectangle(0.4, 0.2), name);
		}
		static object Extrusion(double depth)
		{
			return Run(new ggCreateIFCExtrudedArea(), Profile("P"), Plane.WorldXY, depth);
		}

		[Fact]
		public void ProfileFromACurve()
		{
			IfcProfileDef profile = Ifc<IfcProfileDef>(Profile("Beam"));
			Assert.Equal("Beam", profile.ProfileName);
			Assert.Equal(IfcProfileTypeEnum.AREA, profile.ProfileType);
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
			var sweep = Ifc<IfcFixedReferenceSweptAreaSolid>(Run(new ggCreateIFCFixedReferenceSweptAreaSolid(), Profile("S"), path, Vector3d.ZAxis));
			Assert.Equal("S", sweep.SweptArea.ProfileName);
			Assert.Equal(new double[] { 0, 0, 1 }, new double[] { sweep.FixedReference.DirectionRatioX, sweep.FixedReference.DirectionRatioY, sweep.FixedReference.DirectionRatioZ });
			Assert.NotNull(sweep.Directrix);
		}
		[Fact]
		public void AdvancedBrepFromABoxBrep()
		{
			Brep box = Brep.CreateFromBox(new Box(new BoundingBox(new Point3d(0, 0, 0), new Point3d(1, 2, 3))));
			var brep = Ifc<IfcAdvancedBrep>(Run(new ggCreateIFCAdvancedBrep(), box));
			Assert.Equal(6, brep.Outer.CfsFaces.Count);
		}
		[Fact]
		public void TriangulatedFaceSetFromAMesh()
		{
			Mesh mesh = new Mesh();
			mesh.Vertices.Add(0, 0, 0); mesh.Vertices.Add(1, 0, 0); mesh.Vertices.Add(0, 1, 0); mesh.Vertices.Add(0, 0, 1);
			mesh.Faces.AddFace(0, 2, 1); mesh.Faces.AddFace(0, 1, 3); mesh.Faces.AddFace(0, 3, 2); mesh.Faces.AddFace(1, 2, 3);
			var faces = Ifc<IfcTriangulatedFaceSet>(Run(new ggCreateIFCTessellatedFaceSet(), mesh));
			Assert.Equal(4, faces.CoordIndex.Count);
			Assert.Equal(4, faces.Coordinates.CoordList.Count);
		}
		[Fact]
		public void BooleanDifferenceOfTwoSolids()
		{
			object first = Extrusion(3), second = Extrusion(1);
			var result = Ifc<IfcBooleanResult>(Run(new ggCreateIFCBooleanDiff(), first, second));
			Assert.Equal(IfcBooleanOperator.DIFFERENCE, result.Operator);
			Assert.Same(Ifc<IfcExtrudedAreaSolid>(first), result.FirstOperand);
			Assert.Same(Ifc<IfcExtrudedAreaSolid>(second), result.SecondOperand);
		}
		[Fact]
		public void MappedItemOfARepresentationMap()
		{
			object solid = Extrusion(2);
			object map = Run(new ggCreateIFCRepresentationMap(), solid);
			Assert.Same(Ifc<IfcExtrudedAreaSolid>(solid), Ifc<IfcRepresentationMap>(map).MappedRepresentation.Items.Single());
			var item = Ifc<IfcMappedItem>(Run(new ggCreateIFCMappedItem(), map, new Plane(new Point3d(5, 0, 0), Vector3d.ZAxis)));
			Assert.Same(Ifc<IfcRepresentationMap>(map), item.MappingSource);
			Assert.Equal(5, item.MappingTarget.LocalOrigin.CoordinateX, 6);
		}
	}
}
