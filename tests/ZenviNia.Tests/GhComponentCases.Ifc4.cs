using System;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		static readonly Case[] s_ifc4 = {
			Inputs("ggCreateIFCShape_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCShape2_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSlabType", null, typeof(IfcMaterialLayer)),
			Inputs("ggCreateIFCSlabStandardCase", typeof(IfcBuildingStorey), null, null, null, Rectangle()),
			Inputs("ggCreateIFCSlabStandardCaseSS2_OBSOLETE", typeof(IfcBuildingStorey), null, null, null, null, Rectangle()),
			Inputs("ggCreateIFCSlabStandardCaseSS_OBSOLETE", typeof(IfcBuildingStorey), null, null, null, null, Rectangle()),
			Inputs("ggCreateIFCSolidModel", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelMesh", Tetrahedron()),
			Inputs("ggCreateIFCSolidModelSS2_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS3_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS4_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS5_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModelSS_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSolidModel_OBSOLETE", Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCSpaceCommonPset", "S01", false, 20.0, 18.0, true, true),
			Inputs("ggCreateIFCSpaceOccupancyRequirementsPset", "Office", 4, 4, 2.0, 0.5, 8.0, false),
			Inputs("ggCreateIFCSpaceThermalRequirementsPset", 24.0, 20.0),
			Inputs("ggCreateIFCStructuralLoadPlanar", typeof(IfcStructuralLoadCase), null, null, typeof(IfcStructuralSurfaceMember)),
			Inputs("ggCreateIFCSurfaceOfRevolution", new PolylineCurve(new[] { new Point3d(2, 0, 0), new Point3d(3, 0, 0), new Point3d(3, 0, 1) }), new Line(Point3d.Origin, new Point3d(0, 0, 5))),
			Inputs("ggCreateIFCSurfaceStyleRefraction", 1.5, 60.0),
			Inputs("ggCreateIFCTrimmedCurve", null, 0.0, 2.0),
			Inputs("ggCreateIFCWallSS3", typeof(IfcBuildingStorey), null, null, typeof(IfcExtrudedAreaSolid)),
			Inputs("ggCreateIFCWindowMaterialProperties", typeof(IfcMaterial), typeof(IfcMaterial)),
			Inputs("ggCreateIFCWorkPlan", typeof(IfcProject)),
			Inputs("ggCreateIFCWorkSchedule", typeof(IfcProject), null, null, null, null, null, null, null, null, new DateTime(2024, 1, 2)),
			Inputs("ggFacetedBrep", Brep.CreateFromBox(UnitBox())),
		};
	}
}
