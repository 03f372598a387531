using System;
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
			Inputs("prireVikExtract", typeof(IfcProject), "IfcWall"),
			Inputs("prireVikExternalReferenceRelationship", null, null, typeof(IfcExternalReference), typeof(IfcMaterial)),
			Inputs("prireVikParseJSON", "{\"type\":\"IfcMaterial\",\"Name\":\"Steel\"}"),
			Inputs("prireVikReadFile", TestModel.Write("component.ifc")),
			Inputs("prireVikToJSON", typeof(IfcMaterial)),
			Inputs("prireVikToJSON_OBSOLETE", typeof(IfcMaterial)),
			Inputs("prireVikToXML", typeof(IfcMaterial)),
			Inputs("prireVikDuplicate", typeof(IfcWall), typeof(IfcWall), typeof(DuplicateOptions)),
		};
	}
}
