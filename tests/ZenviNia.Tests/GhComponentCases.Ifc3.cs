using System;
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
			if (RhinoDoc.ActiveDoc.InstanceDefinitions.Find("Block A") == null)
				RhinoDoc.ActiveDoc.InstanceDefinitions.Add("Block A", "", Point3d.Origin, new GeometryBase[] { Tetrahedron() }, null);
			return "Block A";
		}
		static object BlockInstance() { return RhinoDoc.ActiveDoc.Objects.AddInstanceObject(RhinoDoc.ActiveDoc.InstanceDefinitions.Find(Block()).Index, Transform.Identity); }
		static object Site() { return new GH_IFCSite(new IfcSite(belvaFenPriority.Instance.Database, "A")); }
		static object Options() { return new GH_GeometryToIfcOptions(new IfcRepresentationItem.GeometryToIfcOptions(0.001, belvaFenPriority.Instance.Database)); }
		static readonly Case[] s_ifc3 = {
			Inputs("ggCreateIFCMember", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)).Then(c => (GhHarness.Out(c, 0) as IfcMember)?.Representation != null),
			Inputs("ggCreateIFCMemberStandardCase", typeof(IfcBuildingStorey), null, new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))),
			Inputs("ggCreateIFCMemberStandardCase_OBSOLETE", typeof(IfcBuildingStorey), null, null, new LineCurve(Point3d.Origin, new Point3d(5, 0, 0))),
			Inputs("ggCreateIFCMemberType", null, typeof(IfcMaterialProfileSet), "Member", "Roof member", "Brace").Then(c => GhHarness.Out(c, 0) is IfcMemberType t && t.Name == "Member" && t.Description == "Roof member"),
			Inputs("ggCreateIFCNormalisedRatioMeasure", 0.5),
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
			Inputs("ggCreateIFCRepresentationMapFromBlock", (Func<object>)Block, (Func<object>)Options),
			Inputs("ggCreateIFCRepresentationMapFromBlock2_OBSOLETE", (Func<object>)Block, (Func<object>)Options),
			Inputs("ggCreateIFCRepresentationMapFromBlock_OBSOLETE", (Func<object>)BlockInstance),
			Inputs("ggCreateIFCRepresentationMapRhinoIds", (Func<object>)(() => RhinoDoc.ActiveDoc.Objects.AddMesh(Tetrahedron()))),
			Cannot("ggCreateIFCRoadPart_OBSOLETE", "retired: answers on every solve that IfcRoadPart is no IFC entity"),
			Inputs("ggCreateIFCRoof", typeof(IfcBuildingStorey), null, typeof(IfcExtrudedAreaSolid)),
			Inputs("ggCreateIFCRoofSS", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)),
			Inputs("ggCreateIFCRoofSS2", typeof(IfcExtrudedAreaSolid), null, typeof(IfcBuildingStorey)),
			Inputs("ggCreateIFCRoofType", null, typeof(IfcMaterialLayer)),
			Inputs("ggCreateIFCSectionedSpine", (Func<object>)(() => new object[] { new GH_IFCProfileDef(new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, "A", 1, 1)), new GH_IFCProfileDef(new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, "B", 1, 1)) }), new object[] { Plane.WorldXY, new Plane(new Point3d(0, 0, 5), Vector3d.ZAxis) }),
			Inputs("ggCreateIFCShadingDeviceType", null, null, null, null, "A"),
			Inputs("ggCreateIFCShape", Tetrahedron(), (Func<object>)Options),
		};
	}
}
