/*
 * Gives the Resources class its bitmap and string properties, and supplies a resource manager
 * whose object lookup ignores the name and culture asked for and returns a new 24 by 24 bitmap.
 * Each Bitmap property passes its own identifier, through nameof, and resourceCulture to the
 * class's ResourceManager, then casts the result. What a property returns therefore depends on
 * which manager that static holds: when it is a BlankResourceManager, every image is a fresh
 * bitmap of the same size. The string properties never touch the manager and return their own
 * identifier as text. Nothing is cached, so every property read repeats its lookup.
 */
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ZenviNia.Properties
{
    /// <summary>
    /// The plug-in's images are not part of this source: every image asked for is a blank placeholder.
    /// </summary>
    internal class BlankResourceManager : ResourceManager
    {
        /// <summary>
        /// The base constructor records the base name and assembly that the normal resource lookup
        /// uses, and it throws ArgumentNullException if either is null. Because only the
        /// two-argument GetObject is overridden, other inherited members such as GetString still
        /// search the assembly's resources under this base name.
        /// </summary>
        internal BlankResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) { }
        /// <summary>
        /// Returns a new Bitmap for every call, so two reads of the same name give two separate
        /// objects, each holding its own GDI+ handle until disposed. Neither argument is read, so
        /// the result never varies with name or culture, is never null, and no missing-resource
        /// exception can arise here. The bitmap uses the Bitmap(int, int) default 32-bit ARGB pixel
        /// format and is 24 by 24 pixels. For example, GetObject("wall", null) and
        /// GetObject("anything", CultureInfo.InvariantCulture) both return a distinct 24 by 24
        /// image.
        /// </summary>
        public override object GetObject(string name, CultureInfo culture) { return new Bitmap(24, 24); }
    }
    /// <summary>
    /// Images the plug-in's classes use that the resource class above does not list.
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// Every Bitmap property in this class follows the pattern shown here. nameof turns the
        /// property name into the lookup key at compile time, so renaming the property also renames
        /// the key. The cast throws InvalidCastException if the manager returns an object that is
        /// not a Bitmap, and a null result passes through as null. When ResourceManager is a
        /// BlankResourceManager, both the key and resourceCulture are ignored, and each read
        /// allocates a new 24 by 24 bitmap.
        /// </summary>
        internal static Bitmap vdx { get { return (Bitmap)ResourceManager.GetObject(nameof(vdx), resourceCulture); } }
        internal static Bitmap ggGuid { get { return (Bitmap)ResourceManager.GetObject(nameof(ggGuid), resourceCulture); } }
        internal static Bitmap AProducts { get { return (Bitmap)ResourceManager.GetObject(nameof(AProducts), resourceCulture); } }
        internal static Bitmap AddGHComponentBldg { get { return (Bitmap)ResourceManager.GetObject(nameof(AddGHComponentBldg), resourceCulture); } }
        internal static Bitmap AddGHComponentColumn { get { return (Bitmap)ResourceManager.GetObject(nameof(AddGHComponentColumn), resourceCulture); } }
        internal static Bitmap AddToGroup { get { return (Bitmap)ResourceManager.GetObject(nameof(AddToGroup), resourceCulture); } }
        internal static Bitmap Arch { get { return (Bitmap)ResourceManager.GetObject(nameof(Arch), resourceCulture); } }
        internal static Bitmap BCFBIM { get { return (Bitmap)ResourceManager.GetObject(nameof(BCFBIM), resourceCulture); } }
        internal static Bitmap BRevitBrep { get { return (Bitmap)ResourceManager.GetObject(nameof(BRevitBrep), resourceCulture); } }
        internal static Bitmap BRevitSweep { get { return (Bitmap)ResourceManager.GetObject(nameof(BRevitSweep), resourceCulture); } }
        internal static Bitmap BoundaryNodeCondition { get { return (Bitmap)ResourceManager.GetObject(nameof(BoundaryNodeCondition), resourceCulture); } }
        /// <summary>
        /// ComponentIcon and IfcComponentIcon use the different keys "ComponentIcon" and
        /// "IfcComponentIcon", so a manager that looks names up would resolve them separately even
        /// though both names end the same way.
        /// </summary>
        internal static Bitmap ComponentIcon { get { return (Bitmap)ResourceManager.GetObject(nameof(ComponentIcon), resourceCulture); } }
        internal static Bitmap CoveringType { get { return (Bitmap)ResourceManager.GetObject(nameof(CoveringType), resourceCulture); } }
        internal static Bitmap CreateIFCMaterialLayerSet { get { return (Bitmap)ResourceManager.GetObject(nameof(CreateIFCMaterialLayerSet), resourceCulture); } }
        internal static Bitmap CreateIFCProject { get { return (Bitmap)ResourceManager.GetObject(nameof(CreateIFCProject), resourceCulture); } }
        internal static Bitmap CreateIfcAlignment { get { return (Bitmap)ResourceManager.GetObject(nameof(CreateIfcAlignment), resourceCulture); } }
        internal static Bitmap CreateIfcMatProfile { get { return (Bitmap)ResourceManager.GetObject(nameof(CreateIfcMatProfile), resourceCulture); } }
        internal static Bitmap CreateIfcMembToFinElem { get { return (Bitmap)ResourceManager.GetObject(nameof(CreateIfcMembToFinElem), resourceCulture); } }
        internal static Bitmap Create_Beam { get { return (Bitmap)ResourceManager.GetObject(nameof(Create_Beam), resourceCulture); } }
        internal static Bitmap CurtainWallType { get { return (Bitmap)ResourceManager.GetObject(nameof(CurtainWallType), resourceCulture); } }
        internal static Bitmap DBE { get { return (Bitmap)ResourceManager.GetObject(nameof(DBE), resourceCulture); } }
        internal static Bitmap DCT { get { return (Bitmap)ResourceManager.GetObject(nameof(DCT), resourceCulture); } }
        internal static Bitmap DefineSurfaceMemb { get { return (Bitmap)ResourceManager.GetObject(nameof(DefineSurfaceMemb), resourceCulture); } }
        internal static Bitmap Door { get { return (Bitmap)ResourceManager.GetObject(nameof(Door), resourceCulture); } }
        internal static Bitmap Duplicate_Icon { get { return (Bitmap)ResourceManager.GetObject(nameof(Duplicate_Icon), resourceCulture); } }
        /// <summary>
        /// The key keeps the whole identifier, including its "_27_24x24" suffix. Under the
        /// BlankResourceManager the size comes from GetObject and not from the name, so this bitmap
        /// and IfcPile_16 below are both 24 by 24.
        /// </summary>
        internal static Bitmap FASt_27_24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(FASt_27_24x24), resourceCulture); } }
        internal static Bitmap FVG_iReplace { get { return (Bitmap)ResourceManager.GetObject(nameof(FVG_iReplace), resourceCulture); } }
        internal static Bitmap Falconer { get { return (Bitmap)ResourceManager.GetObject(nameof(Falconer), resourceCulture); } }
        internal static Bitmap FixedReferenceSweptAreaSolid { get { return (Bitmap)ResourceManager.GetObject(nameof(FixedReferenceSweptAreaSolid), resourceCulture); } }
        internal static Bitmap Footing { get { return (Bitmap)ResourceManager.GetObject(nameof(Footing), resourceCulture); } }
        internal static Bitmap GHIFC_ElementProxy { get { return (Bitmap)ResourceManager.GetObject(nameof(GHIFC_ElementProxy), resourceCulture); } }
        internal static Bitmap IFCBuildingElementPartType { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCBuildingElementPartType), resourceCulture); } }
        internal static Bitmap IFCConstructionResource { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCConstructionResource), resourceCulture); } }
        internal static Bitmap IFCFootingType { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCFootingType), resourceCulture); } }
        internal static Bitmap IFCLAMP { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCLAMP), resourceCulture); } }
        internal static Bitmap IFCLIGHTFIXTURETYPE { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCLIGHTFIXTURETYPE), resourceCulture); } }
        internal static Bitmap IFCMemberType { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCMemberType), resourceCulture); } }
        internal static Bitmap IFCOUTLET { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCOUTLET), resourceCulture); } }
        internal static Bitmap IFCProduct { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCProduct), resourceCulture); } }
        internal static Bitmap IFCRecurrencePattern { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCRecurrencePattern), resourceCulture); } }
        internal static Bitmap IFCWallType { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCWallType), resourceCulture); } }
        internal static Bitmap IFCWindow { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCWindow), resourceCulture); } }
        internal static Bitmap IFCWindowType { get { return (Bitmap)ResourceManager.GetObject(nameof(IFCWindowType), resourceCulture); } }
        internal static Bitmap IFC_HALFSPACESOLID { get { return (Bitmap)ResourceManager.GetObject(nameof(IFC_HALFSPACESOLID), resourceCulture); } }
        internal static Bitmap IFC_REVOLVEDAREASOLID { get { return (Bitmap)ResourceManager.GetObject(nameof(IFC_REVOLVEDAREASOLID), resourceCulture); } }
        internal static Bitmap I_CreateRevitFraming { get { return (Bitmap)ResourceManager.GetObject(nameof(I_CreateRevitFraming), resourceCulture); } }
        internal static Bitmap IcoPrjLib_24 { get { return (Bitmap)ResourceManager.GetObject(nameof(IcoPrjLib_24), resourceCulture); } }
        internal static Bitmap Icon_IFC { get { return (Bitmap)ResourceManager.GetObject(nameof(Icon_IFC), resourceCulture); } }
        internal static Bitmap IfcAlignmentCurve { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcAlignmentCurve), resourceCulture); } }
        internal static Bitmap IfcB3Curve { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcB3Curve), resourceCulture); } }
        /// <summary>
        /// IfcColumn, ifc_column and AddGHComponentColumn produce three distinct keys. A base
        /// ResourceManager matches names case-sensitively unless IgnoreCase is set, so "IfcColumn"
        /// would not find an entry stored as "ifccolumn".
        /// </summary>
        internal static Bitmap IfcColumn { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcColumn), resourceCulture); } }
        internal static Bitmap IfcComponentIcon { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcComponentIcon), resourceCulture); } }
        internal static Bitmap IfcCurtainWallStandardCase { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcCurtainWallStandardCase), resourceCulture); } }
        internal static Bitmap IfcDistribution { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcDistribution), resourceCulture); } }
        internal static Bitmap IfcDoorTypeP { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcDoorTypeP), resourceCulture); } }
        internal static Bitmap IfcEntityGeometryEntity { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcEntityGeometryEntity), resourceCulture); } }
        internal static Bitmap IfcLoadCaseParams { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcLoadCaseParams), resourceCulture); } }
        internal static Bitmap IfcMaterialColour { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcMaterialColour), resourceCulture); } }
        internal static Bitmap IfcMechanicalFastenerType { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcMechanicalFastenerType), resourceCulture); } }
        internal static Bitmap IfcMemberStandardCase { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcMemberStandardCase), resourceCulture); } }
        /// <summary>
        /// The suffix is part of the key "IfcPile_16". With the BlankResourceManager the returned
        /// bitmap is 24 by 24 whatever digits the name carries, and the same holds for IfcWall_16
        /// and RevitColumnMat16.
        /// </summary>
        internal static Bitmap IfcPile_16 { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcPile_16), resourceCulture); } }
        internal static Bitmap IfcPresentationLayer { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcPresentationLayer), resourceCulture); } }
        internal static Bitmap IfcRCylinder { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcRCylinder), resourceCulture); } }
        internal static Bitmap IfcRelPositions { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcRelPositions), resourceCulture); } }
        internal static Bitmap IfcSlabTypePlaceholder { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcSlabTypePlaceholder), resourceCulture); } }
        internal static Bitmap IfcSolid { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcSolid), resourceCulture); } }
        internal static Bitmap IfcStructAnalysisModel { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcStructAnalysisModel), resourceCulture); } }
        internal static Bitmap IfcWallTypePlaceholder { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcWallTypePlaceholder), resourceCulture); } }
        internal static Bitmap IfcWall_16 { get { return (Bitmap)ResourceManager.GetObject(nameof(IfcWall_16), resourceCulture); } }
        internal static Bitmap Json_Icon { get { return (Bitmap)ResourceManager.GetObject(nameof(Json_Icon), resourceCulture); } }
        internal static Bitmap LandXML { get { return (Bitmap)ResourceManager.GetObject(nameof(LandXML), resourceCulture); } }
        internal static Bitmap Member { get { return (Bitmap)ResourceManager.GetObject(nameof(Member), resourceCulture); } }
        /// <summary>
        /// Inside Resources, an unqualified Mesh or Member binds to these properties before any
        /// type of the same name imported from another namespace. Code added to this class that
        /// needs such a type must qualify it.
        /// </summary>
        internal static Bitmap Mesh { get { return (Bitmap)ResourceManager.GetObject(nameof(Mesh), resourceCulture); } }
        internal static Bitmap ModelCurve { get { return (Bitmap)ResourceManager.GetObject(nameof(ModelCurve), resourceCulture); } }
        internal static Bitmap Obsolete24 { get { return (Bitmap)ResourceManager.GetObject(nameof(Obsolete24), resourceCulture); } }
        internal static Bitmap Opening { get { return (Bitmap)ResourceManager.GetObject(nameof(Opening), resourceCulture); } }
        internal static Bitmap Pile { get { return (Bitmap)ResourceManager.GetObject(nameof(Pile), resourceCulture); } }
        internal static Bitmap PlateStandardCase { get { return (Bitmap)ResourceManager.GetObject(nameof(PlateStandardCase), resourceCulture); } }
        internal static Bitmap PresentationStyle2b_27_24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(PresentationStyle2b_27_24x24), resourceCulture); } }
        internal static Bitmap PropertySetIcon { get { return (Bitmap)ResourceManager.GetObject(nameof(PropertySetIcon), resourceCulture); } }
        internal static Bitmap RailingType { get { return (Bitmap)ResourceManager.GetObject(nameof(RailingType), resourceCulture); } }
        internal static Bitmap ReferentSegments { get { return (Bitmap)ResourceManager.GetObject(nameof(ReferentSegments), resourceCulture); } }
        internal static Bitmap Rel { get { return (Bitmap)ResourceManager.GetObject(nameof(Rel), resourceCulture); } }
        internal static Bitmap RevitColumnMat16 { get { return (Bitmap)ResourceManager.GetObject(nameof(RevitColumnMat16), resourceCulture); } }
        internal static Bitmap RevitCreateExtrudedVoid16 { get { return (Bitmap)ResourceManager.GetObject(nameof(RevitCreateExtrudedVoid16), resourceCulture); } }
        internal static Bitmap RevitCut { get { return (Bitmap)ResourceManager.GetObject(nameof(RevitCut), resourceCulture); } }
        internal static Bitmap RevitFloor { get { return (Bitmap)ResourceManager.GetObject(nameof(RevitFloor), resourceCulture); } }
        internal static Bitmap RevitFramingType { get { return (Bitmap)ResourceManager.GetObject(nameof(RevitFramingType), resourceCulture); } }
        internal static Bitmap RevitGenericObject { get { return (Bitmap)ResourceManager.GetObject(nameof(RevitGenericObject), resourceCulture); } }
        internal static Bitmap RevitRoof { get { return (Bitmap)ResourceManager.GetObject(nameof(RevitRoof), resourceCulture); } }
        internal static Bitmap ShapeRep_27_24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(ShapeRep_27_24x24), resourceCulture); } }
        internal static Bitmap T_ggRemoveExtraPolylines { get { return (Bitmap)ResourceManager.GetObject(nameof(T_ggRemoveExtraPolylines), resourceCulture); } }
        internal static Bitmap T_ggwakenext { get { return (Bitmap)ResourceManager.GetObject(nameof(T_ggwakenext), resourceCulture); } }
        /// <summary>
        /// nameof keeps the leading underscore, so the key here is "_10_GetIfcFlowSegment". A
        /// resource entry named without the underscore would not be matched by a manager that looks
        /// names up.
        /// </summary>
        internal static Bitmap _10_GetIfcFlowSegment { get { return (Bitmap)ResourceManager.GetObject(nameof(_10_GetIfcFlowSegment), resourceCulture); } }
        internal static Bitmap _12_GetIfcTypeProduct { get { return (Bitmap)ResourceManager.GetObject(nameof(_12_GetIfcTypeProduct), resourceCulture); } }
        internal static Bitmap _14_GetIfcOpeningElement { get { return (Bitmap)ResourceManager.GetObject(nameof(_14_GetIfcOpeningElement), resourceCulture); } }
        /// <summary>
        /// The keys for these members are "_28", "_29" and so on, underscore included. Each is a
        /// separate lookup, and with the BlankResourceManager each read allocates its own bitmap.
        /// </summary>
        internal static Bitmap _28 { get { return (Bitmap)ResourceManager.GetObject(nameof(_28), resourceCulture); } }
        internal static Bitmap _29 { get { return (Bitmap)ResourceManager.GetObject(nameof(_29), resourceCulture); } }
        internal static Bitmap _347 { get { return (Bitmap)ResourceManager.GetObject(nameof(_347), resourceCulture); } }
        internal static Bitmap _374 { get { return (Bitmap)ResourceManager.GetObject(nameof(_374), resourceCulture); } }
        internal static Bitmap _375 { get { return (Bitmap)ResourceManager.GetObject(nameof(_375), resourceCulture); } }
        internal static Bitmap _376 { get { return (Bitmap)ResourceManager.GetObject(nameof(_376), resourceCulture); } }
        internal static Bitmap _388 { get { return (Bitmap)ResourceManager.GetObject(nameof(_388), resourceCulture); } }
        internal static Bitmap _574 { get { return (Bitmap)ResourceManager.GetObject(nameof(_574), resourceCulture); } }
        internal static Bitmap _815 { get { return (Bitmap)ResourceManager.GetObject(nameof(_815), resourceCulture); } }
        internal static Bitmap airterminal { get { return (Bitmap)ResourceManager.GetObject(nameof(airterminal), resourceCulture); } }
        internal static Bitmap bcfmarkup { get { return (Bitmap)ResourceManager.GetObject(nameof(bcfmarkup), resourceCulture); } }
        internal static Bitmap circle { get { return (Bitmap)ResourceManager.GetObject(nameof(circle), resourceCulture); } }
        internal static Bitmap com { get { return (Bitmap)ResourceManager.GetObject(nameof(com), resourceCulture); } }
        internal static Bitmap cost_value { get { return (Bitmap)ResourceManager.GetObject(nameof(cost_value), resourceCulture); } }
        /// <summary>
        /// C# allows members that differ only in case, so this property sits beside the string
        /// property CreateFloorType. This one looks up the key "createfloortype" and yields a
        /// Bitmap, while the other returns the text "CreateFloorType". A rename that merges the two
        /// spellings would break compilation.
        /// </summary>
        internal static Bitmap createfloortype { get { return (Bitmap)ResourceManager.GetObject(nameof(createfloortype), resourceCulture); } }
        /// <summary>
        /// Same case-only pairing as createfloortype: this Bitmap property uses the key
        /// "createrooftype", alongside the string properties CreateRoofType and CreateRoofTypeSS.
        /// </summary>
        internal static Bitmap createrooftype { get { return (Bitmap)ResourceManager.GetObject(nameof(createrooftype), resourceCulture); } }
        internal static Bitmap dot_net { get { return (Bitmap)ResourceManager.GetObject(nameof(dot_net), resourceCulture); } }
        internal static Bitmap element_geographic { get { return (Bitmap)ResourceManager.GetObject(nameof(element_geographic), resourceCulture); } }
        internal static Bitmap gabb { get { return (Bitmap)ResourceManager.GetObject(nameof(gabb), resourceCulture); } }
        internal static Bitmap gabn { get { return (Bitmap)ResourceManager.GetObject(nameof(gabn), resourceCulture); } }
        internal static Bitmap gabr { get { return (Bitmap)ResourceManager.GetObject(nameof(gabr), resourceCulture); } }
        internal static Bitmap gagz { get { return (Bitmap)ResourceManager.GetObject(nameof(gagz), resourceCulture); } }
        internal static Bitmap geoIFC_file { get { return (Bitmap)ResourceManager.GetObject(nameof(geoIFC_file), resourceCulture); } }
        /// <summary>
        /// The key is exactly "gg". Resource lookups match whole names, so this entry stays
        /// separate from ggBCF, ggRoof and the other keys that begin with the same letters.
        /// </summary>
        internal static Bitmap gg { get { return (Bitmap)ResourceManager.GetObject(nameof(gg), resourceCulture); } }
        internal static Bitmap ggBCF { get { return (Bitmap)ResourceManager.GetObject(nameof(ggBCF), resourceCulture); } }
        internal static Bitmap ggCreateIFCMaterial { get { return (Bitmap)ResourceManager.GetObject(nameof(ggCreateIFCMaterial), resourceCulture); } }
        internal static Bitmap ggCreateIFCProfileProperties { get { return (Bitmap)ResourceManager.GetObject(nameof(ggCreateIFCProfileProperties), resourceCulture); } }
        internal static Bitmap ggCreateIFCPset_SlabCommon { get { return (Bitmap)ResourceManager.GetObject(nameof(ggCreateIFCPset_SlabCommon), resourceCulture); } }
        internal static Bitmap ggDIctFittingType { get { return (Bitmap)ResourceManager.GetObject(nameof(ggDIctFittingType), resourceCulture); } }
        internal static Bitmap ggGenerateIFCConstructionSpaces { get { return (Bitmap)ResourceManager.GetObject(nameof(ggGenerateIFCConstructionSpaces), resourceCulture); } }
        internal static Bitmap ggPlate { get { return (Bitmap)ResourceManager.GetObject(nameof(ggPlate), resourceCulture); } }
        internal static Bitmap ggPset_M_StlGen { get { return (Bitmap)ResourceManager.GetObject(nameof(ggPset_M_StlGen), resourceCulture); } }
        internal static Bitmap ggRoof { get { return (Bitmap)ResourceManager.GetObject(nameof(ggRoof), resourceCulture); } }
        internal static Bitmap ggparameters2 { get { return (Bitmap)ResourceManager.GetObject(nameof(ggparameters2), resourceCulture); } }
        internal static Bitmap ggswr { get { return (Bitmap)ResourceManager.GetObject(nameof(ggswr), resourceCulture); } }
        internal static Bitmap host { get { return (Bitmap)ResourceManager.GetObject(nameof(host), resourceCulture); } }
        internal static Bitmap ico_openingelement { get { return (Bitmap)ResourceManager.GetObject(nameof(ico_openingelement), resourceCulture); } }
        internal static Bitmap iconvert { get { return (Bitmap)ResourceManager.GetObject(nameof(iconvert), resourceCulture); } }
        internal static Bitmap ifcCovering { get { return (Bitmap)ResourceManager.GetObject(nameof(ifcCovering), resourceCulture); } }
        internal static Bitmap ifcCurtainWall { get { return (Bitmap)ResourceManager.GetObject(nameof(ifcCurtainWall), resourceCulture); } }
        internal static Bitmap ifcRailing { get { return (Bitmap)ResourceManager.GetObject(nameof(ifcRailing), resourceCulture); } }
        internal static Bitmap ifcRoof { get { return (Bitmap)ResourceManager.GetObject(nameof(ifcRoof), resourceCulture); } }
        internal static Bitmap ifc_beam { get { return (Bitmap)ResourceManager.GetObject(nameof(ifc_beam), resourceCulture); } }
        internal static Bitmap ifc_column { get { return (Bitmap)ResourceManager.GetObject(nameof(ifc_column), resourceCulture); } }
        internal static Bitmap ifc_curvesegment { get { return (Bitmap)ResourceManager.GetObject(nameof(ifc_curvesegment), resourceCulture); } }
        internal static Bitmap ifc_distanceexpression { get { return (Bitmap)ResourceManager.GetObject(nameof(ifc_distanceexpression), resourceCulture); } }
        internal static Bitmap ifc_mappeditem { get { return (Bitmap)ResourceManager.GetObject(nameof(ifc_mappeditem), resourceCulture); } }
        internal static Bitmap ifc_offsetcurvebydistances { get { return (Bitmap)ResourceManager.GetObject(nameof(ifc_offsetcurvebydistances), resourceCulture); } }
        internal static Bitmap ifc_quantities { get { return (Bitmap)ResourceManager.GetObject(nameof(ifc_quantities), resourceCulture); } }
        internal static Bitmap ifcqtobasequantities { get { return (Bitmap)ResourceManager.GetObject(nameof(ifcqtobasequantities), resourceCulture); } }
        internal static Bitmap ifcslab { get { return (Bitmap)ResourceManager.GetObject(nameof(ifcslab), resourceCulture); } }
        internal static Bitmap lc { get { return (Bitmap)ResourceManager.GetObject(nameof(lc), resourceCulture); } }
        internal static Bitmap north { get { return (Bitmap)ResourceManager.GetObject(nameof(north), resourceCulture); } }
        internal static Bitmap override_comp { get { return (Bitmap)ResourceManager.GetObject(nameof(override_comp), resourceCulture); } }
        internal static Bitmap pipe { get { return (Bitmap)ResourceManager.GetObject(nameof(pipe), resourceCulture); } }
        internal static Bitmap point_on_curve { get { return (Bitmap)ResourceManager.GetObject(nameof(point_on_curve), resourceCulture); } }
        /// <summary>
        /// The prireVik properties share a prefix but each passes its full identifier as the key,
        /// for example "prireVikBuilding" versus "prireVikBuildingSystem", so no entry can satisfy
        /// two of them.
        /// </summary>
        internal static Bitmap prireVik { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVik), resourceCulture); } }
        internal static Bitmap prireVikAssociateMaterial { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikAssociateMaterial), resourceCulture); } }
        internal static Bitmap prireVikBuilding { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikBuilding), resourceCulture); } }
        internal static Bitmap prireVikBuildingSystem { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikBuildingSystem), resourceCulture); } }
        internal static Bitmap prireVikCurveMembEndParams { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikCurveMembEndParams), resourceCulture); } }
        internal static Bitmap prireVikPipeFitting { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikPipeFitting), resourceCulture); } }
        internal static Bitmap prireVikPresentationLayerWithStyle { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikPresentationLayerWithStyle), resourceCulture); } }
        internal static Bitmap prireVikProjectedCRS { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikProjectedCRS), resourceCulture); } }
        internal static Bitmap prireVikPropertySet { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVikPropertySet), resourceCulture); } }
        internal static Bitmap prireVik_WindowMaterialConstituentSet { get { return (Bitmap)ResourceManager.GetObject(nameof(prireVik_WindowMaterialConstituentSet), resourceCulture); } }
        internal static Bitmap pset { get { return (Bitmap)ResourceManager.GetObject(nameof(pset), resourceCulture); } }
        /// <summary>
        /// The keys keep each identifier's exact spelling and case, for example
        /// "sGHIFPilllBeam24x24" here and "sGHIfPill24x24" four members below. A name-matching
        /// manager finds an entry only if it matches character for character.
        /// </summary>
        internal static Bitmap sGHIFPilllBeam24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(sGHIFPilllBeam24x24), resourceCulture); } }
        internal static Bitmap sGHIFPilllColumn24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(sGHIFPilllColumn24x24), resourceCulture); } }
        internal static Bitmap sGHIFPilllSlab24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(sGHIFPilllSlab24x24), resourceCulture); } }
        internal static Bitmap sGHIFPilllWall24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(sGHIFPilllWall24x24), resourceCulture); } }
        internal static Bitmap sGHIfPill24x24 { get { return (Bitmap)ResourceManager.GetObject(nameof(sGHIfPill24x24), resourceCulture); } }
        internal static Bitmap slab { get { return (Bitmap)ResourceManager.GetObject(nameof(slab), resourceCulture); } }
        internal static Bitmap stair { get { return (Bitmap)ResourceManager.GetObject(nameof(stair), resourceCulture); } }
        internal static Bitmap structuralanalysismodelb { get { return (Bitmap)ResourceManager.GetObject(nameof(structuralanalysismodelb), resourceCulture); } }
        internal static Bitmap structuralloadplanar { get { return (Bitmap)ResourceManager.GetObject(nameof(structuralloadplanar), resourceCulture); } }
        internal static Bitmap transform { get { return (Bitmap)ResourceManager.GetObject(nameof(transform), resourceCulture); } }
        /// <summary>
        /// The keys are the identifiers as written, "u100", "u101", "u122" and "u130". Nothing here
        /// interprets the digits.
        /// </summary>
        internal static Bitmap u100 { get { return (Bitmap)ResourceManager.GetObject(nameof(u100), resourceCulture); } }
        internal static Bitmap u101 { get { return (Bitmap)ResourceManager.GetObject(nameof(u101), resourceCulture); } }
        internal static Bitmap u122 { get { return (Bitmap)ResourceManager.GetObject(nameof(u122), resourceCulture); } }
        internal static Bitmap u130 { get { return (Bitmap)ResourceManager.GetObject(nameof(u130), resourceCulture); } }
        /// <summary>
        /// From here to vgj, each three-letter property is an independent getter with its own key.
        /// Reading several of them under the BlankResourceManager allocates one new bitmap per
        /// read, and callers that keep them should dispose them.
        /// </summary>
        internal static Bitmap vdc { get { return (Bitmap)ResourceManager.GetObject(nameof(vdc), resourceCulture); } }
        internal static Bitmap vdd { get { return (Bitmap)ResourceManager.GetObject(nameof(vdd), resourceCulture); } }
        internal static Bitmap vde { get { return (Bitmap)ResourceManager.GetObject(nameof(vde), resourceCulture); } }
        internal static Bitmap vdf { get { return (Bitmap)ResourceManager.GetObject(nameof(vdf), resourceCulture); } }
        internal static Bitmap vdg { get { return (Bitmap)ResourceManager.GetObject(nameof(vdg), resourceCulture); } }
        internal static Bitmap vdh { get { return (Bitmap)ResourceManager.GetObject(nameof(vdh), resourceCulture); } }
        internal static Bitmap vdi { get { return (Bitmap)ResourceManager.GetObject(nameof(vdi), resourceCulture); } }
        internal static Bitmap vdj { get { return (Bitmap)ResourceManager.GetObject(nameof(vdj), resourceCulture); } }
        internal static Bitmap vdn { get { return (Bitmap)ResourceManager.GetObject(nameof(vdn), resourceCulture); } }
        internal static Bitmap vdr { get { return (Bitmap)ResourceManager.GetObject(nameof(vdr), resourceCulture); } }
        internal static Bitmap vdu { get { return (Bitmap)ResourceManager.GetObject(nameof(vdu), resourceCulture); } }
        internal static Bitmap vdv { get { return (Bitmap)ResourceManager.GetObject(nameof(vdv), resourceCulture); } }
        internal static Bitmap vdz { get { return (Bitmap)ResourceManager.GetObject(nameof(vdz), resourceCulture); } }
        internal static Bitmap vea { get { return (Bitmap)ResourceManager.GetObject(nameof(vea), resourceCulture); } }
        internal static Bitmap ved { get { return (Bitmap)ResourceManager.GetObject(nameof(ved), resourceCulture); } }
        internal static Bitmap vee { get { return (Bitmap)ResourceManager.GetObject(nameof(vee), resourceCulture); } }
        internal static Bitmap vef { get { return (Bitmap)ResourceManager.GetObject(nameof(vef), resourceCulture); } }
        internal static Bitmap veg { get { return (Bitmap)ResourceManager.GetObject(nameof(veg), resourceCulture); } }
        internal static Bitmap veh { get { return (Bitmap)ResourceManager.GetObject(nameof(veh), resourceCulture); } }
        internal static Bitmap vei { get { return (Bitmap)ResourceManager.GetObject(nameof(vei), resourceCulture); } }
        internal static Bitmap vej { get { return (Bitmap)ResourceManager.GetObject(nameof(vej), resourceCulture); } }
        internal static Bitmap vek { get { return (Bitmap)ResourceManager.GetObject(nameof(vek), resourceCulture); } }
        internal static Bitmap vel { get { return (Bitmap)ResourceManager.GetObject(nameof(vel), resourceCulture); } }
        internal static Bitmap ven { get { return (Bitmap)ResourceManager.GetObject(nameof(ven), resourceCulture); } }
        internal static Bitmap veo { get { return (Bitmap)ResourceManager.GetObject(nameof(veo), resourceCulture); } }
        internal static Bitmap vep { get { return (Bitmap)ResourceManager.GetObject(nameof(vep), resourceCulture); } }
        internal static Bitmap ver { get { return (Bitmap)ResourceManager.GetObject(nameof(ver), resourceCulture); } }
        internal static Bitmap ves { get { return (Bitmap)ResourceManager.GetObject(nameof(ves), resourceCulture); } }
        internal static Bitmap vet { get { return (Bitmap)ResourceManager.GetObject(nameof(vet), resourceCulture); } }
        internal static Bitmap vew { get { return (Bitmap)ResourceManager.GetObject(nameof(vew), resourceCulture); } }
        internal static Bitmap vey { get { return (Bitmap)ResourceManager.GetObject(nameof(vey), resourceCulture); } }
        internal static Bitmap vez { get { return (Bitmap)ResourceManager.GetObject(nameof(vez), resourceCulture); } }
        internal static Bitmap vfb { get { return (Bitmap)ResourceManager.GetObject(nameof(vfb), resourceCulture); } }
        internal static Bitmap vfc { get { return (Bitmap)ResourceManager.GetObject(nameof(vfc), resourceCulture); } }
        internal static Bitmap vfd { get { return (Bitmap)ResourceManager.GetObject(nameof(vfd), resourceCulture); } }
        internal static Bitmap vff { get { return (Bitmap)ResourceManager.GetObject(nameof(vff), resourceCulture); } }
        internal static Bitmap vfg { get { return (Bitmap)ResourceManager.GetObject(nameof(vfg), resourceCulture); } }
        internal static Bitmap vfh { get { return (Bitmap)ResourceManager.GetObject(nameof(vfh), resourceCulture); } }
        internal static Bitmap vfi { get { return (Bitmap)ResourceManager.GetObject(nameof(vfi), resourceCulture); } }
        internal static Bitmap vfj { get { return (Bitmap)ResourceManager.GetObject(nameof(vfj), resourceCulture); } }
        internal static Bitmap vfk { get { return (Bitmap)ResourceManager.GetObject(nameof(vfk), resourceCulture); } }
        internal static Bitmap vfl { get { return (Bitmap)ResourceManager.GetObject(nameof(vfl), resourceCulture); } }
        internal static Bitmap vfm { get { return (Bitmap)ResourceManager.GetObject(nameof(vfm), resourceCulture); } }
        internal static Bitmap vfo { get { return (Bitmap)ResourceManager.GetObject(nameof(vfo), resourceCulture); } }
        internal static Bitmap vfq { get { return (Bitmap)ResourceManager.GetObject(nameof(vfq), resourceCulture); } }
        internal static Bitmap vfs { get { return (Bitmap)ResourceManager.GetObject(nameof(vfs), resourceCulture); } }
        internal static Bitmap vft { get { return (Bitmap)ResourceManager.GetObject(nameof(vft), resourceCulture); } }
        internal static Bitmap vfu { get { return (Bitmap)ResourceManager.GetObject(nameof(vfu), resourceCulture); } }
        internal static Bitmap vfw { get { return (Bitmap)ResourceManager.GetObject(nameof(vfw), resourceCulture); } }
        internal static Bitmap vfx { get { return (Bitmap)ResourceManager.GetObject(nameof(vfx), resourceCulture); } }
        internal static Bitmap vfy { get { return (Bitmap)ResourceManager.GetObject(nameof(vfy), resourceCulture); } }
        internal static Bitmap vga { get { return (Bitmap)ResourceManager.GetObject(nameof(vga), resourceCulture); } }
        internal static Bitmap vgb { get { return (Bitmap)ResourceManager.GetObject(nameof(vgb), resourceCulture); } }
        internal static Bitmap vgc { get { return (Bitmap)ResourceManager.GetObject(nameof(vgc), resourceCulture); } }
        internal static Bitmap vgd { get { return (Bitmap)ResourceManager.GetObject(nameof(vgd), resourceCulture); } }
        internal static Bitmap vge { get { return (Bitmap)ResourceManager.GetObject(nameof(vge), resourceCulture); } }
        internal static Bitmap vgf { get { return (Bitmap)ResourceManager.GetObject(nameof(vgf), resourceCulture); } }
        internal static Bitmap vgg { get { return (Bitmap)ResourceManager.GetObject(nameof(vgg), resourceCulture); } }
        internal static Bitmap vgh { get { return (Bitmap)ResourceManager.GetObject(nameof(vgh), resourceCulture); } }
        internal static Bitmap vgj { get { return (Bitmap)ResourceManager.GetObject(nameof(vgj), resourceCulture); } }
        /// <summary>
        /// The key "wall" differs from "IfcWall_16" and "IfcWallTypePlaceholder", so these are
        /// three separate lookups. As with every property above, a second read of wall returns a
        /// new object rather than the first one.
        /// </summary>
        internal static Bitmap wall { get { return (Bitmap)ResourceManager.GetObject(nameof(wall), resourceCulture); } }
    }
    /// <summary>
    /// The names and panels some components read from the resources: their text is not part of this
    /// source, so each stands for its own name.
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// Unlike the Bitmap properties, these getters call neither ResourceManager nor
        /// resourceCulture. Each returns its identifier as a compile-time constant string, so
        /// Resources.category is "category" under every culture and is never null or empty. This
        /// differs from ObjectGenerator, whose mCategory1 holds "ZenviNia".
        /// </summary>
        internal static string category { get { return nameof(category); } }
        internal static string categoryRevit { get { return nameof(categoryRevit); } }
        internal static string subCategory { get { return nameof(subCategory); } }
        internal static string subCategoryRevit { get { return nameof(subCategoryRevit); } }
        /// <summary>
        /// Returns "NamePrefix", so a caller that joins it with a name, such as NamePrefix +
        /// "Wall", receives "NamePrefixWall".
        /// </summary>
        internal static string NamePrefix { get { return nameof(NamePrefix); } }
        internal static string ShortCode { get { return nameof(ShortCode); } }
        internal static string SubCategoryPrefix { get { return nameof(SubCategoryPrefix); } }
        internal static string CompositeType { get { return nameof(CompositeType); } }
        internal static string CompositeTypeObj { get { return nameof(CompositeTypeObj); } }
        /// <summary>
        /// Returns "CreateFloorType", unlike the createfloortype property above, which returns a
        /// Bitmap looked up under the key "createfloortype".
        /// </summary>
        internal static string CreateFloorType { get { return nameof(CreateFloorType); } }
        internal static string CreateRoofType { get { return nameof(CreateRoofType); } }
        /// <summary>
        /// Returns "CreateRoofTypeSS", which is distinct from both CreateRoofType and the Bitmap
        /// property createrooftype.
        /// </summary>
        internal static string CreateRoofTypeSS { get { return nameof(CreateRoofTypeSS); } }
        internal static string ECLNN { get { return nameof(ECLNN); } }
        /// <summary>
        /// Returns the five characters "Error", so a check such as string.IsNullOrEmpty on this
        /// value is always false.
        /// </summary>
        internal static string Error { get { return nameof(Error); } }
        internal static string ExteriorCoreLayers { get { return nameof(ExteriorCoreLayers); } }
        internal static string HostParameter { get { return nameof(HostParameter); } }
        internal static string ICLNN { get { return nameof(ICLNN); } }
        internal static string InteriorCoreLayers { get { return nameof(InteriorCoreLayers); } }
        internal static string InvalidLayerSet { get { return nameof(InvalidLayerSet); } }
        internal static string IsExternal { get { return nameof(IsExternal); } }
        /// <summary>
        /// Returns "LS", and LSTT below returns "LSTT". The two values share a prefix but are
        /// separate constants.
        /// </summary>
        internal static string LS { get { return nameof(LS); } }
        internal static string LSTT { get { return nameof(LSTT); } }
        internal static string LayerSet { get { return nameof(LayerSet); } }
        /// <summary>
        /// Inside Resources, an unqualified Name refers to this string property, whose value is
        /// "Name".
        /// </summary>
        internal static string Name { get { return nameof(Name); } }
        internal static string OBSOLETE { get { return nameof(OBSOLETE); } }
        internal static string Parameter { get { return nameof(Parameter); } }
        internal static string SCLNN { get { return nameof(SCLNN); } }
        internal static string StructuralCoreLayers { get { return nameof(StructuralCoreLayers); } }
        /// <summary>
        /// Each TT-prefixed property returns only its own identifier. For example, TTHostParam
        /// yields "TTHostParam", and its length is 11 characters whatever text a caller expects
        /// there.
        /// </summary>
        internal static string TTAttributes { get { return nameof(TTAttributes); } }
        internal static string TTECL { get { return nameof(TTECL); } }
        internal static string TTGuid { get { return nameof(TTGuid); } }
        internal static string TTHostParam { get { return nameof(TTHostParam); } }
        internal static string TTICL { get { return nameof(TTICL); } }
        internal static string TTIsExternal { get { return nameof(TTIsExternal); } }
        internal static string TTRvtCompType { get { return nameof(TTRvtCompType); } }
        internal static string TTSCL { get { return nameof(TTSCL); } }
        internal static string Tag { get { return nameof(Tag); } }
        /// <summary>
        /// TypeAttributes returns "TypeAttributes", while xyTypeAttributes below returns
        /// "xyTypeAttributes". Comparing the two values finds them unequal.
        /// </summary>
        internal static string TypeAttributes { get { return nameof(TypeAttributes); } }
        /// <summary>
        /// Returns "WarningGlobalUnit" unchanged, and the result does not vary with the current UI
        /// culture.
        /// </summary>
        internal static string WarningGlobalUnit { get { return nameof(WarningGlobalUnit); } }
        /// <summary>
        /// Returns "qsType", with the lowercase prefix kept exactly as written in the identifier.
        /// </summary>
        internal static string qsType { get { return nameof(qsType); } }
        internal static string ttName { get { return nameof(ttName); } }
        internal static string ttOmniClass { get { return nameof(ttOmniClass); } }
        /// <summary>
        /// Returns "xyHP", which is distinct from the "HostParameter" returned by HostParameter
        /// above.
        /// </summary>
        internal static string xyHP { get { return nameof(xyHP); } }
        internal static string xyTypeAttributes { get { return nameof(xyTypeAttributes); } }
    }
}
