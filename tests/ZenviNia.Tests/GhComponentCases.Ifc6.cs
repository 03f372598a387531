using System;
using System.Linq;
using ZenviNia.GH;
using Rhino.Geometry;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		static readonly Case[] s_ifc6 = {
			Inputs("ggCreateIFCDoorWindowMaterialConstituentSet", typeof(IfcMaterial)),
			Inputs("ggCreateIFCMaterialSteelCommonPset", 355.0, 490.0, 0.3, 1.2e-5, 355.0, 490.0, 0.15),
			Inputs("ggCreateIFCQuantitivePropertySet", "A", null, 10.0, 4.0, 2.5, 25.0, null, typeof(IfcProduct)),
			Inputs("ggCreateIFCStructuralLoadLinear", typeof(IfcStructuralLoadCase), null, null, typeof(IfcStructuralCurveMember), new Vector3d(0, 0, -5)),
			Inputs("ggCreateIFCStructuralLoadPoint", typeof(IfcStructuralLoadCase), null, null, typeof(IfcStructuralPointConnection), new Vector3d(0, 0, -5)),
			Inputs("ggDelta", typeof(IfcProject), (Func<object>)(() => new GH_IFCProject(new DatabaseIfc(TestModel.Write("delta.ifc")).Context as IfcProject))),
			Inputs("prireVikDispatch", typeof(IfcWall), new GH_IFCDelegate<IfcElement, bool>("walls", x => x is IfcWall)),
			Inputs("prireVikExtract", typeof(IfcProject), "IfcProduct"),
			Inputs("prireVikExternalReferenceRelationship", null, null, typeof(IfcExternalReference), typeof(IfcMaterial)),
			Inputs("prireVikParseJSON", "{\"type\":\"IfcMaterial\",\"Name\":\"Steel\"}"),
			Inputs("prireVikReadFile", TestModel.Write("component.ifc")),
			Inputs("prireVikToJSON", typeof(IfcMaterial)),
			Inputs("prireVikToJSON_OBSOLETE", typeof(IfcMaterial)),
			Inputs("prireVikToXML", typeof(IfcMaterial)),
			Inputs("prireVikExtractElements", typeof(IfcBuildingStorey), new object[] { new GH_IFCDelegate<IfcElement, bool>("walls", x => x is IfcWall) }),
			Inputs("prireVikInsertSpatial", typeof(IfcBuilding), new object[] { typeof(IfcSpace) }, new GH_IFCDelegate<IfcProduct, IfcSpatialElement.SpatialHostDetectRequirement>("contained", x => IfcSpatialElement.SpatialHostDetectRequirement.Contained), false),
			Inputs("prireVikProductAttributes", (Func<object>)(() => Rhino.RhinoDoc.ActiveDoc.Objects.AddPoint(Point3d.Origin, new Rhino.DocObjects.ObjectAttributes { Name = "Column C1" }))),
			Inputs("prireVikStructuralAnalysisModelSS", typeof(IfcStructuralAnalysisModel)),
			Inputs("prireVikElementQuantity", typeof(GH_IFCElementQuantity)),
			Inputs("prireVikReferencedInSpatialStructure", typeof(IfcBuildingStorey), typeof(GH_IFCSystem)),
			Inputs("prireVikSpatialReferenceSelect", typeof(GH_IFCSystem)),
			Inputs("prireVikGetElementMaterial", (Func<object>)(() => GH_IFCElement.Convert(belvaFenPriority.Instance.Database.OfType<IfcElement>().FirstOrDefault(x => x.MaterialSelect is IfcMaterial)))),
			Inputs("prireVikRepresentationItem", (Func<object>)(() => GH_IFCRepresentationItem.makeGoo(belvaFenPriority.Instance.Database.OfType<IfcRepresentationItem>().FirstOrDefault(x => x.LayerAssignment != null || x.StyledByItem != null)))),
			Inputs("prireVikPlaneAt", (Func<object>)(() => GhHarness.Solve(new ggCreateIFCFixedReferenceSweptAreaSolid(), GH_IFCProfileDef.makeGoo(new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, "R", 0.3, 0.2)), NurbsCurve.Create(false, 3, new[] { new Point3d(0, 0, 0), new Point3d(2, 1, 0), new Point3d(4, -1, 0), new Point3d(6, 0, 0) }), Vector3d.ZAxis).Params.Output[0].VolatileData.AllData(true).Cast<object>().First()), 1.0),
			Inputs("prireVikDuplicate", typeof(IfcWall), typeof(IfcWall), typeof(DuplicateOptions)),
		};
	}
}
