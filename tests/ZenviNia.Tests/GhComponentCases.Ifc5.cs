using Rhino.Geometry;
using ZenviNia.GH.IFC;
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
			Inputs("ggFindClassification", null, "A1"),
			Inputs("ggFindClassification_OBSOLETE", null, "A1"),
			Inputs("ggFindClassificationReference_OBSOLETE", null, "A1"),
			Inputs("ggDuplicateProject", typeof(IfcProject), typeof(DuplicateOptions)),
			Inputs("ggFindIFCEntity", typeof(IfcSite), "A"),
			Inputs("ggFindIFCProperty", typeof(IfcPropertySet), "A"),
			Inputs("ggFindIFCPropertyTextValue", typeof(IfcPropertySet), "A"),
			Inputs("ggFindIFCQuantity", typeof(GH_IFCElementQuantity), "A"),
			Inputs("ggIFCIProfileDef", typeof(IfcIShapeProfileDef)),
			Inputs("ggReadClassification", ClassifiedModel()),
			Inputs("ggImportClassification_OBSOLETE", ClassifiedModel(), "A1"),
			Inputs("ggModifyIFCStyling", typeof(IfcExtrudedAreaSolid), typeof(IfcCurveStyle), "A"),
			Inputs("ggMorphElementType", typeof(IfcBuildingElementProxyType), "IfcWallType"),
			Inputs("ggNormalizeIFC", TestModel.Write("normalize.ifc"), TestModel.PathOf("normalized.ifc")),
			Inputs("ggReplaceStyleItemRepresentation", typeof(IfcStyledItem), typeof(IfcSurfaceStyle), "A"),
			Inputs("ggSplitHeightsIFC", typeof(IfcBuildingElementProxy), 0.5, 0.001),
			Inputs("ggSubstituteIFCRepresentation", typeof(IfcBuildingElementProxy), typeof(IfcExtrudedAreaSolid)),
			Inputs("ggTrimByPlanes", typeof(IfcWall), new Plane(new Point3d(0, 0, 0.5), Vector3d.ZAxis), TestModel.PathOf("trimmed.ifc")),
			Inputs("ggModifyIFCElement", typeof(IfcBeam), "1D1vLaVnf2owS7S7b0_h2n", null, null, null, null, "T1"),
			Inputs("ggFindIFCElementByTag", typeof(IfcBeam), "T1"),
			Inputs("ggFindIFCProduct", typeof(IfcBuildingStorey), "1D1vLaVnf2owS7S7b0_h2n"),
			Inputs("ggConnectDistribution", typeof(GH_IFCPipeSegment), typeof(GH_IFCPipeSegment)),
			Inputs("ggCreateIFCFittingElement", null, typeof(IfcPipeFittingType), typeof(GH_IFCPipeSegment), typeof(GH_IFCPipeSegment)),
			Inputs("prireVikDatabase", typeof(IfcSite)),
			Inputs("prireVikAssignMaterial", typeof(IfcMaterial), typeof(IfcColumn)),
			Inputs("prireVikAssociateMaterial", typeof(IfcMaterial), typeof(IfcWall)),
			Inputs("ggSplitDisjoint", typeof(IfcProject)),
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
			Cannot("ggGenerateIFCConstructionSpaces", "writes its zone files beside the saved Grasshopper document, a host file"),
			Cannot("prireVikAlignmentCant", "sets no output: the first commit reads the cant and stops there"),
			Cannot("ggUniclass2015Classification", "no Uniclass 2015 classification ships (README)"),
		};
		/// <summary>A file whose project is classified by a classification with the item A1.</summary>
		static string ClassifiedModel()
		{
			DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
			IfcClassification classification = new IfcClassification(db, "C");
			new IfcClassificationReference(classification) { Identification = "A1", Name = "A1" };
			new IfcRelAssociatesClassification(classification, new IfcProject(db, "P"));
			string path = TestModel.PathOf("classified.ifc");
			db.WriteFile(path);
			return path;
		}
	}
}
