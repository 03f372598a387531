using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		static readonly Case[] s_ifc5 = {
			Inputs("ggCreateIFCAirTerminalElement", typeof(IfcRepresentationItem)),
			Inputs("ggCreateIFCBoundaryNodeCondition", "A"),
			Inputs("ggCreateIFCDuctSegmentType", null, typeof(IfcMaterialProfileSet)),
			Inputs("ggCreateIFCPipeSegmentType", null, typeof(IfcMaterialProfileSet)),
			Inputs("ggCreateIFCElementAssemblyType", null, null, "A"),
			Inputs("ggCreateIFCFacetedBrep", Rhino.Geometry.Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateIFCMechanicalFastenerBoltPset", 0.02),
			Inputs("ggCreateIFCMechanicalFastenerType", null, 0.02, 0.1, typeof(IfcMaterialLayer), null, "A"),
			Inputs("ggCreateIFCReinforcingBarType", null, null, null, null, null, null, null, "A"),
			Inputs("ggCreateIFCSlabCommonPset", "A"),
			Inputs("ggCreateIFCWallCommonPset", "A"),
			Inputs("ggCreateIFCTask", typeof(IfcWorkControl)),
			Inputs("ggCreateIFCTaskSS_OBSOLETE", typeof(IfcWorkControl)),
			Inputs("ggCreateIfcClassificationReference", "", "A1", "A1", typeof(IfcClassification)),
			Inputs("ggDispatchDefinition", UnitBox()),
			Inputs("ggDispatchByDefinitions", typeof(IfcWall), typeof(ZenviNia.Ifc.Utilities.Dispatch.DispatchDefinition)),
			Inputs("ggDuplicateProject", typeof(IfcProject)),
			Inputs("ggFindClassification", null, "A1"),
			Inputs("ggFindClassification_OBSOLETE", null, "A1"),
			Inputs("ggFindClassificationReference_OBSOLETE", null, "A1"),
			Cannot("ggCreatePageViews", "Rhino page views: a host-only action"),
			Cannot("ggCreatePageViewsParts", "Rhino page views: a host-only action"),
			Cannot("prireVikConvertCSV", "the CSV alignment reader refuses here"),
			Cannot("prireVikConvertXTR", "the XTR reader refuses here"),
			Cannot("prireVikConvertLandXML", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML2_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML3_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML4_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("prireVikConvertLandXML5_OBSOLETE", "LandXML element names are hidden strings"),
			Cannot("ggUniclass2015Classification", "no Uniclass 2015 classification ships (README)"),
		};
	}
}
