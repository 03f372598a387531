using System;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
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
			Inputs("ggCreateIFCCurtainWallCommonPset", "Reflective", "A", "2HR", true, "A", 1.5, true),
			Inputs("ggCreateIFCCurveBasedElement", null, null, typeof(GH_IFCBeamType)),
			Inputs("ggCreateIFCCurveSegment", null, null, typeof(IfcLengthMeasure), typeof(IfcLengthMeasure)),
			Inputs("ggCreateIFCDiscreteAccessoryType", null, null, null, "A"),
			Inputs("ggCreateIFCDistributionPort", typeof(GH_IFCDistributionElement)),
			Inputs("ggCreateIFCDoorCommonPset", "A"),
			Inputs("ggCreateIFCDoorTypeSS", null, null, null, null, null, null, "A"),
			Inputs("ggCreateIFCDoorWindowShadingTypePset", 0.5),
			Inputs("ggCreateIFCEdge", (Func<object>)(() => Ifc2Vertex(0, 0)), (Func<object>)(() => Ifc2Vertex(5, 0))),
			Inputs("ggCreateIFCElementByMappedPart", null, new ResultOf("ggCreateIFCDoorTypeSS")),
			Inputs("ggCreateIFCFace", (Func<object>)(() => new[] { Ifc2Vertex(0, 0), Ifc2Vertex(4, 0), Ifc2Vertex(0, 2) })),
			Inputs("ggCreateIFCElementQuantitySS_OBSOLETE", null, null, 1.5, null, null, null, typeof(IfcElement)),
			Inputs("ggCreateIFCElementQuantity_OBSOLETE", null, null, null, 1.5, null, null, null, null, typeof(IfcElement)),
			Inputs("ggCreateIFCElementsByLayerBlocks", typeof(IfcBuildingStorey), (Func<object>)Ifc2BlockLayer),
			Inputs("ggCreateIFCElementsByLayerBlocks_OBSOLETE", typeof(IfcBuildingStorey), (Func<object>)Ifc2BlockLayer),
			Inputs("ggCreateIFCExternalReferenceRelationship", null, null, null, typeof(IfcMaterial)),
			Inputs("ggCreateIFCExternallyDefinedHatchStyle", "hatch.pat", "A", "ANSI31"),
			Inputs("ggCreateIFCFillAreaStyle", null, typeof(IfcExternallyDefinedHatchStyle)),
			Inputs("ggCreateIFCFlowSegment", typeof(IfcBuildingStorey), null, typeof(IfcFlowSegmentType), new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))),
			Inputs("ggCreateIFCFlowElements", typeof(IfcBuildingStorey), new PolylineCurve(new[] { Point3d.Origin, new Point3d(5, 0, 0), new Point3d(5, 5, 0) }), typeof(IfcPipeSegmentType), typeof(IfcPipeFittingType)),
			Inputs("ggCreateIFCGeometricSet", typeof(IfcCurve)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentHorizontalSegment"),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentVertical", null, null, null, null, typeof(IfcAlignmentVerticalSegment)),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcAlignmentVerticalSegment", null, null, null, null, null, null, null, 2),
			Inputs(ReleaseVersion.IFC4X3_ADD2, "ggCreateIFCIfcReferent", typeof(IfcAlignment)),
			Inputs("ggCreateIFCMaterialCommonPset", null, 0.018),
			Inputs("ggCreateIFCMaterialDefinitionRepresentation", null, null, null, typeof(IfcStyledItem)),
			Inputs("ggCreateIFCMaterialLayerSet", typeof(IfcMaterialLayer)),
			Inputs("ggCreateIFCOpeningElementSS_OBSOLETE", typeof(IfcExtrudedAreaSolid)),
			Inputs("ggCreateIFCPlateStandardCaseCL_OBSOLETE", null, null, null, Rectangle()),
			Inputs("ggCreateIFCPlateStandardCase_OBSOLETE", null, null, null, null, null, Rectangle()),
		};
		/// <summary>A vertex as the vertex component makes it from a point.</summary>
		static object Ifc2Vertex(double x, double y) { return GhHarness.Solve(new ggCreateIFCVertexPoint(), new Point3d(x, y, 0)).Params.Output[0].VolatileData.AllData(true).Cast<object>().First(); }
		/// <summary>A layer of the active document holding an instance of a block.</summary>
		static object Ifc2BlockLayer()
		{
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			if (doc.Layers.FindByFullPath("Blocks", -1) < 0)
			{
				int layer = doc.Layers.Add(new Layer { Name = "Blocks" });
				int block = doc.InstanceDefinitions.Add("Block", "", Point3d.Origin, new GeometryBase[] { Tetrahedron() }, null);
				doc.Objects.AddInstanceObject(block, Transform.Translation(2, 0, 0), new ObjectAttributes { LayerIndex = layer });
			}
			return "Blocks";
		}
	}
}
