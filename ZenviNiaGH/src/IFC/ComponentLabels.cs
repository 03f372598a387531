/*
 * Supplies the fixed texts and ids that components and parameters read for names, nicknames,
 * descriptions, tabs, categories and messages, grouped into static classes across ZenviNia.GH,
 * ZenviNia.GH.IFC, ZenviNia.GH.Revit, ZenviNia.Forms and the global namespace. Most members are
 * const strings, fixed at compile time and copied into each place that reads them. Other members
 * are static readonly strings or methods that pass a "Class.Member" key to LabelGuid.Of, which
 * turns an MD5 hash of that key into Guid text; these are computed at run time but come out the
 * same in every run. The rest are two enums, one GH_Exposure constant, and methods that return a
 * name or echo their argument.
 */
using System;

// The components' names, nicknames, descriptions, categories and parameter labels. They are the program's own
// texts and are not part of this source: each stands for its own member name (a method for its class or member
// name), so that names stay distinct. Ids that a component parses as a Guid are made from the member's name.
namespace ZenviNia.GH
{
    /// <summary>
    /// Derives an id from a name instead of storing one. The same key gives the same id in every
    /// run and on every machine, while changing a single character of the key gives an unrelated
    /// id.
    /// </summary>
    internal static class LabelGuid
    {
        /// <summary>
        /// The MD5 digest is 16 bytes, exactly what the Guid(byte[]) constructor accepts, and
        /// ToString gives the 36-character lowercase "D" form. The constructor reads the first four
        /// bytes as a little-endian int and the next two pairs as little-endian shorts, so hash
        /// bytes h0..h15 print as h3h2h1h0-h5h4-h7h6-h8h9-h10..h15. The text is therefore not the
        /// plain hex of the hash. A null name makes GetBytes throw ArgumentNullException.
        /// </summary>
        internal static string Of(string name)
        {
            // Each call creates and disposes its own MD5 object, so calls share no state. On .NET
            // Framework with the Windows FIPS policy enforced, MD5.Create throws
            // InvalidOperationException. Inside a static readonly initializer, that surfaces as a
            // TypeInitializationException for the whole declaring class.
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(name))).ToString();
        }
    }
    /// <summary>
    /// Mixes const texts, which the compiler copies into callers, with eight static readonly Guid
    /// members keyed "ID.&lt;member&gt;", for example
    /// "ID.COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASE". Reading only a const never runs the class
    /// initializer. The initializer runs all eight LabelGuid.Of calls, in textual order, no later
    /// than the first read of a readonly member.
    /// </summary>
    internal static class ID
    {
        /// <summary>
        /// B1 and B2 compile to the literals "B1" and "B2" wherever they are used and take no part
        /// in any Guid key.
        /// </summary>
        internal const string B1 = nameof(B1);
        internal const string B2 = nameof(B2);
        /// <summary>
        /// COMPONENTFOLDER_PREFIX has no underscore between COMPONENT and FOLDER, and its text
        /// follows the member name letter for letter.
        /// </summary>
        internal const string COMPONENT_CATEGORY = nameof(COMPONENT_CATEGORY);
        internal const string COMPONENT_NAME = nameof(COMPONENT_NAME);
        internal const string COMPONENTFOLDER_PREFIX = nameof(COMPONENTFOLDER_PREFIX);
        /// <summary>
        /// The four STANDARDCASE members differ only by suffix, but each key is hashed whole, so
        /// their ids share no visible pattern. Renaming a member or the class ID changes its id,
        /// and text saved from an earlier run then no longer compares equal.
        /// </summary>
        internal static readonly string COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASE = LabelGuid.Of(nameof(ID) + "." + nameof(COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASE));
        internal static readonly string COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASET = LabelGuid.Of(nameof(ID) + "." + nameof(COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASET));
        internal static readonly string COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASETHG = LabelGuid.Of(nameof(ID) + "." + nameof(COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASETHG));
        internal static readonly string COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASETHING = LabelGuid.Of(nameof(ID) + "." + nameof(COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASETHING));
        /// <summary>
        /// The GUID_ prefix of the member name is part of the hashed key, as in
        /// "ID.GUID_COMPONENT_PAGE_STAGEVIEWPORT".
        /// </summary>
        internal static readonly string GUID_COMPONENT_PAGE_CREATEPAGEVIEWPARTS = LabelGuid.Of(nameof(ID) + "." + nameof(GUID_COMPONENT_PAGE_CREATEPAGEVIEWPARTS));
        internal static readonly string GUID_COMPONENT_PAGE_CREATEPAGEVIEWS = LabelGuid.Of(nameof(ID) + "." + nameof(GUID_COMPONENT_PAGE_CREATEPAGEVIEWS));
        internal static readonly string GUID_COMPONENT_PAGE_STAGEDISPLAY = LabelGuid.Of(nameof(ID) + "." + nameof(GUID_COMPONENT_PAGE_STAGEDISPLAY));
        internal static readonly string GUID_COMPONENT_PAGE_STAGEVIEWPORT = LabelGuid.Of(nameof(ID) + "." + nameof(GUID_COMPONENT_PAGE_STAGEVIEWPORT));
        /// <summary>
        /// Unlike the Guid members above, these two warnings are const. They can therefore appear
        /// in attribute arguments, switch labels and default parameter values.
        /// </summary>
        internal const string WARNING_PAGEVIEWMANIPULATION = nameof(WARNING_PAGEVIEWMANIPULATION);
        internal const string WARNING_PAGEVIEWNOTFOUND = nameof(WARNING_PAGEVIEWNOTFOUND);
    }
    /// <summary>
    /// Holds a key enum beside two category and two subcategory texts. GH_Item turns a key into
    /// text without any lookup table.
    /// </summary>
    internal static class ggDBHifc
    {
        /// <summary>
        /// Underlying values run from 0 for SITE to 5 for BRIDGE_PART in declaration order.
        /// Inserting a member in the middle shifts every later number, which matters wherever a key
        /// is kept as an integer.
        /// </summary>
        internal enum ComponentKey { SITE, SITEB, SITEB_SS, FACILITY_PART_COMMON, RAILWAY_PART, BRIDGE_PART }
        internal const string CATEGORY_BASIC = nameof(CATEGORY_BASIC);
        internal const string CATEGORY_CONSTRUCTION = nameof(CATEGORY_CONSTRUCTION);
        internal const string SUBCATEGORY_ARCHITECTURE = nameof(SUBCATEGORY_ARCHITECTURE);
        internal const string SUBCATEGORY_ELEMENT = nameof(SUBCATEGORY_ELEMENT);
        /// <summary>
        /// Enum ToString gives the member name for a defined value, so SITEB_SS yields "SITEB_SS".
        /// A cast out-of-range number such as (ComponentKey)9 yields the digits "9" instead of
        /// throwing.
        /// </summary>
        internal static string GH_Item(ComponentKey key) { return key.ToString(); }
    }
    /// <summary>
    /// Two label consts and a label method that passes text through unchanged:
    /// ggLabel(MaterialLayerIfc) returns "MaterialLayerIfc".
    /// </summary>
    internal static class GH_IFC_Commands
    {
        internal const string MaterialLayerIfc = nameof(MaterialLayerIfc);
        internal const string RevitWallTypeIfc = nameof(RevitWallTypeIfc);
        /// <summary>
        /// Returns its argument as given, null included, so callers get back exactly the key they
        /// pass.
        /// </summary>
        internal static string ggLabel(string name) { return name; }
    }
    /// <summary>
    /// Despite the Enum suffix, this is a static class of string constants. Its values compare as
    /// text, have no numeric order and cannot be listed with Enum.GetValues.
    /// </summary>
    internal static class AmbitSubCategoryEnum
    {
        internal const string Core = nameof(Core);
        internal const string RelateAssociates = nameof(RelateAssociates);
        internal const string RelateDefine = nameof(RelateDefine);
        internal const string RelateStructure = nameof(RelateStructure);
    }
    /// <summary>
    /// Cat1 to Cat3 hold "Cat1", "Cat2" and "Cat3". SubCategoryName.Cat2() and Cat3() return the
    /// same texts from methods, so the two sources compare equal.
    /// </summary>
    internal static class AssemblyInfo
    {
        internal const string Cat1 = nameof(Cat1);
        internal const string Cat2 = nameof(Cat2);
        internal const string Cat3 = nameof(Cat3);
        internal const string Comp = nameof(Comp);
        internal const string PresentationSubCategoryName = nameof(PresentationSubCategoryName);
        internal const string ToolsSubCategoryName = nameof(ToolsSubCategoryName);
    }
    /// <summary>
    /// A version label kept as const text. Unlike prireVikVersion.Addendum(), which returns its
    /// text from a method, it can be used inside attribute arguments.
    /// </summary>
    internal static class AssemblyInfoZenviNia
    {
        internal const string ggiVersion = nameof(ggiVersion);
    }
    /// <summary>
    /// All four members are text. SubCategoryPriority holds "SubCategoryPriority", not a number, so
    /// int.Parse on it throws FormatException.
    /// </summary>
    internal static class belvaFenInfo
    {
        internal const string Category = nameof(Category);
        internal const string ComponentPrefix = nameof(ComponentPrefix);
        internal const string SubCategory = nameof(SubCategory);
        internal const string SubCategoryPriority = nameof(SubCategoryPriority);
    }
    /// <summary>
    /// CategoryIFC and CategoryIfc are separate classes because C# names are case-sensitive. A
    /// reference must match the casing exactly, and each class has its own members.
    /// </summary>
    internal static class CategoryIFC
    {
        /// <summary>
        /// This Category holds "Category", the same text as the Category members of ComponentId,
        /// ComponentInfo, ComponentNaming, ComponentSettings, ComponentStrings, ggGH, ggMeta, Lab
        /// and others. As strings they are indistinguishable.
        /// </summary>
        internal const string Category = nameof(Category);
        internal const string Distribution = nameof(Distribution);
        internal const string ggAddPset = nameof(ggAddPset);
        internal const string NamePrefix = nameof(NamePrefix);
        internal const string SubCategoryPrefix = nameof(SubCategoryPrefix);
    }
    /// <summary>
    /// Holds only the duct and MEP assembler texts; none of its member names appear in CategoryIFC.
    /// </summary>
    internal static class CategoryIfc
    {
        internal const string DUCTING = nameof(DUCTING);
        internal const string IFCAssemblerMEP = nameof(IFCAssemblerMEP);
    }
    /// <summary>
    /// Mixes consts with methods. Name() returns "CategoryName", the class's own name, not "Name",
    /// while IGH() and Prefix() return their method names.
    /// </summary>
    internal static class CategoryName
    {
        internal const string Geometry = nameof(Geometry);
        internal const string IFC = nameof(IFC);
        internal const string IFCTYPE = nameof(IFCTYPE);
        /// <summary>
        /// Method members are evaluated at each call and cannot be used where a constant expression
        /// is required, unlike Geometry, IFC and IFCTYPE.
        /// </summary>
        internal static string IGH() { return nameof(IGH); }
        internal static string Name() { return nameof(CategoryName); }
        internal static string Prefix() { return nameof(Prefix); }
    }
    /// <summary>
    /// Mixes three const texts with six readonly Guid ids keyed "ComponentId.&lt;member&gt;", for
    /// example "ComponentId.MaterialProfileSetUsageTapering". The four MaterialProfile keys share a
    /// prefix, but their hashed results share nothing.
    /// </summary>
    internal static class ComponentId
    {
        internal const string Category = nameof(Category);
        /// <summary>
        /// Static field initializers run in textual order. Among the interleaved members only the
        /// six readonly ones do any work, starting with this one.
        /// </summary>
        internal static readonly string ClassificationReference = LabelGuid.Of(nameof(ComponentId) + "." + nameof(ClassificationReference));
        internal static readonly string MaterialProfile = LabelGuid.Of(nameof(ComponentId) + "." + nameof(MaterialProfile));
        internal static readonly string MaterialProfileSet = LabelGuid.Of(nameof(ComponentId) + "." + nameof(MaterialProfileSet));
        internal static readonly string MaterialProfileSetUsage = LabelGuid.Of(nameof(ComponentId) + "." + nameof(MaterialProfileSetUsage));
        internal static readonly string MaterialProfileSetUsageTapering = LabelGuid.Of(nameof(ComponentId) + "." + nameof(MaterialProfileSetUsageTapering));
        internal const string Prefix = nameof(Prefix);
        /// <summary>
        /// prireVikVersion4 is const text here and is separate from the prireVikVersion class,
        /// which has its own VERSION const and Addendum method.
        /// </summary>
        internal const string prireVikVersion4 = nameof(prireVikVersion4);
        /// <summary>
        /// PropertyBoundedValue is the last of the six readonly ids, so it is computed after the
        /// five above it in the same initializer run.
        /// </summary>
        internal static readonly string PropertyBoundedValue = LabelGuid.Of(nameof(ComponentId) + "." + nameof(PropertyBoundedValue));
    }
    internal static class ComponentInfo
    {
        internal const string Category = nameof(Category);
        internal const string NamePrefix = nameof(NamePrefix);
        internal const string SubCategory = nameof(SubCategory);
        internal const string SubCategoryPrefix = nameof(SubCategoryPrefix);
    }
    /// <summary>
    /// RevitPrefix and RevitSubCategoryPrefix are plain texts with no separator, so concatenation
    /// joins directly: RevitPrefix + "Wall" gives "RevitPrefixWall".
    /// </summary>
    internal static class ComponentNaming
    {
        internal const string Category = nameof(Category);
        internal const string RevitPrefix = nameof(RevitPrefix);
        internal const string RevitSubCategoryPrefix = nameof(RevitSubCategoryPrefix);
    }
    /// <summary>
    /// The only class whose Guid member is shortened: GuidPrefix keeps the first 32 of the 36
    /// characters, while Category, NamePrefix and SubCategoryPrefix are const texts.
    /// </summary>
    internal static class ComponentSettings
    {
        internal const string Category = nameof(Category);
        /// <summary>
        /// Substring(0, 32) of the "D" form keeps h3h2h1h0-h5h4-h7h6-h8h9-h10h11h12h13, that is
        /// 8+1+4+1+4+1+4+1+8 characters. It drops the four hex digits of the last two bytes, so
        /// appending exactly four hex digits gives text in full Guid shape again. The value is
        /// computed once, during type initialization.
        /// </summary>
        internal static readonly string GuidPrefix = LabelGuid.Of(nameof(ComponentSettings) + "." + nameof(GuidPrefix)).Substring(0, 32);
        internal const string NamePrefix = nameof(NamePrefix);
        internal const string SubCategoryPrefix = nameof(SubCategoryPrefix);
    }
    /// <summary>
    /// HelpUrlPrefix holds the text "HelpUrlPrefix" itself, with no scheme or host.
    /// </summary>
    internal static class ComponentStrings
    {
        internal const string Category = nameof(Category);
        internal const string HelpUrlPrefix = nameof(HelpUrlPrefix);
        internal const string NamePrefix = nameof(NamePrefix);
        internal const string SubCategoryPrefix = nameof(SubCategoryPrefix);
    }
    /// <summary>
    /// Constant and Constants differ by one letter and are unrelated classes. ksGHCategoryName and
    /// ksGHCategoryName2 are distinct texts.
    /// </summary>
    internal static class Constant
    {
        internal const string ksGHCategoryName = nameof(ksGHCategoryName);
        internal const string ksGHCategoryName2 = nameof(ksGHCategoryName2);
        internal const string ksGHDescriptionPrefix = nameof(ksGHDescriptionPrefix);
    }
    internal static class Constants
    {
        /// <summary>
        /// ALT_CS_, ALT_REP_, DESCRIPTION_, ELEM_PARAMS_ and NAME_ each come as a _NAME, _NICK and
        /// _DESC set. The Duplicate members instead mostly use Name, Nickname and Description
        /// suffixes.
        /// </summary>
        internal const string ALT_CS_DESC = nameof(ALT_CS_DESC);
        internal const string ALT_CS_NAME = nameof(ALT_CS_NAME);
        internal const string ALT_CS_NICK = nameof(ALT_CS_NICK);
        internal const string ALT_REP_DESC = nameof(ALT_REP_DESC);
        internal const string ALT_REP_NAME = nameof(ALT_REP_NAME);
        internal const string ALT_REP_NICK = nameof(ALT_REP_NICK);
        internal const string DESCRIPTION_DESC = nameof(DESCRIPTION_DESC);
        internal const string DESCRIPTION_NAME = nameof(DESCRIPTION_NAME);
        internal const string DESCRIPTION_NICK = nameof(DESCRIPTION_NICK);
        /// <summary>
        /// The Duplicate sets cover associations, downstream, host, properties, representation and
        /// tolerance, plus a bare DuplicateName, DuplicateNickname and DuplicateDescription. The
        /// tolerance set has Name and Description only.
        /// </summary>
        internal const string DuplicateAssociationsDescription = nameof(DuplicateAssociationsDescription);
        internal const string DuplicateAssociationsName = nameof(DuplicateAssociationsName);
        internal const string DuplicateAssociationsNickname = nameof(DuplicateAssociationsNickname);
        internal const string DuplicateDescription = nameof(DuplicateDescription);
        internal const string DuplicateDownstreamDescription = nameof(DuplicateDownstreamDescription);
        internal const string DuplicateDownstreamName = nameof(DuplicateDownstreamName);
        internal const string DuplicateDownstreamNickname = nameof(DuplicateDownstreamNickname);
        internal const string DuplicateHostDescription = nameof(DuplicateHostDescription);
        internal const string DuplicateHostName = nameof(DuplicateHostName);
        internal const string DuplicateHostNickname = nameof(DuplicateHostNickname);
        internal const string DuplicateName = nameof(DuplicateName);
        internal const string DuplicateNickname = nameof(DuplicateNickname);
        internal const string DuplicatePropertiesDescription = nameof(DuplicatePropertiesDescription);
        internal const string DuplicatePropertiesName = nameof(DuplicatePropertiesName);
        internal const string DuplicatePropertiesNickname = nameof(DuplicatePropertiesNickname);
        internal const string DuplicateRepresentationDescription = nameof(DuplicateRepresentationDescription);
        internal const string DuplicateRepresentationName = nameof(DuplicateRepresentationName);
        internal const string DuplicateRepresentationNickname = nameof(DuplicateRepresentationNickname);
        internal const string DuplicateToleranceDescription = nameof(DuplicateToleranceDescription);
        internal const string DuplicateToleranceName = nameof(DuplicateToleranceName);
        /// <summary>
        /// ELEM_DESC and ELEMENT_NAME/ELEMENT_NICK use different stems, so a search on one prefix
        /// finds only part of them.
        /// </summary>
        internal const string ELEM_DESC = nameof(ELEM_DESC);
        internal const string ELEM_PARAMS_DESC = nameof(ELEM_PARAMS_DESC);
        internal const string ELEM_PARAMS_NAME = nameof(ELEM_PARAMS_NAME);
        internal const string ELEM_PARAMS_NICK = nameof(ELEM_PARAMS_NICK);
        internal const string ELEMENT_NAME = nameof(ELEMENT_NAME);
        internal const string ELEMENT_NICK = nameof(ELEMENT_NICK);
        /// <summary>
        /// Texts keep the mixed casing of their names, for example "IfcToJsonJSONNickname"; an
        /// ordinal comparison with any other casing fails.
        /// </summary>
        internal const string IfcToJsonEntityName = nameof(IfcToJsonEntityName);
        internal const string IfcToJsonEntityNickname = nameof(IfcToJsonEntityNickname);
        internal const string IfcToJsonJSONName = nameof(IfcToJsonJSONName);
        internal const string IfcToJsonJSONNickname = nameof(IfcToJsonJSONNickname);
        internal const string IfcToJsonOwnerHistoryDescription = nameof(IfcToJsonOwnerHistoryDescription);
        internal const string IfcToJsonOwnerHistoryName = nameof(IfcToJsonOwnerHistoryName);
        internal const string IfcToJsonOwnerHistoryNickname = nameof(IfcToJsonOwnerHistoryNickname);
        internal const string NAME_DESC = nameof(NAME_DESC);
        internal const string NAME_NAME = nameof(NAME_NAME);
        internal const string NAME_NICK = nameof(NAME_NICK);
        /// <summary>
        /// Casing differs inside one stem: ParseJsonText1Description sits beside ParseJSONText1Name
        /// and ParseJSONText1Nickname. Each member must be referenced with its own exact casing.
        /// </summary>
        internal const string ParseJSONEntitiesDescription = nameof(ParseJSONEntitiesDescription);
        internal const string ParseJSONEntitiesName = nameof(ParseJSONEntitiesName);
        internal const string ParseJSONEntitiesNickname = nameof(ParseJSONEntitiesNickname);
        internal const string ParseJsonText1Description = nameof(ParseJsonText1Description);
        internal const string ParseJSONText1Name = nameof(ParseJSONText1Name);
        internal const string ParseJSONText1Nickname = nameof(ParseJSONText1Nickname);
        /// <summary>
        /// The two plate texts differ only by the _CL part, so a prefix match on
        /// "PLATE_STANDARD_CASE_" finds both.
        /// </summary>
        internal const string PLATE_STANDARD_CASE_CL_STRING = nameof(PLATE_STANDARD_CASE_CL_STRING);
        internal const string PLATE_STANDARD_CASE_STRING = nameof(PLATE_STANDARD_CASE_STRING);
        /// <summary>
        /// STEP_DELIMITER holds the 14-character text "STEP_DELIMITER" itself. Splitting or joining
        /// with it uses that whole word, not a punctuation mark.
        /// </summary>
        internal const string STEP_DELIMITER = nameof(STEP_DELIMITER);
    }
    /// <summary>
    /// ConstantsGG and ConstantsGH share five member names. ConstantsGG's are const text such as
    /// "IFCREPRESENTATION", while ConstantsGH's are readonly Guid text, so the class in a reference
    /// decides which kind it gets. IFC and PLUGIN exist only here.
    /// </summary>
    internal static class ConstantsGG
    {
        internal const string IFC = nameof(IFC);
        internal const string IFCPRODUCTREPRESENTATION = nameof(IFCPRODUCTREPRESENTATION);
        internal const string IFCRELASSOCIATES = nameof(IFCRELASSOCIATES);
        internal const string IFCREPRESENTATION = nameof(IFCREPRESENTATION);
        internal const string IFCREPRESENTATIONITEM = nameof(IFCREPRESENTATIONITEM);
        internal const string IFCREPRESENTATIONMAP = nameof(IFCREPRESENTATIONMAP);
        internal const string PLUGIN = nameof(PLUGIN);
    }
    /// <summary>
    /// Holds only readonly members, so any read of the class triggers hashing of all five keys.
    /// </summary>
    internal static class ConstantsGH
    {
        /// <summary>
        /// Each key joins the class name, a dot and the member name.
        /// "ConstantsGH.IFCREPRESENTATION" therefore never hashes the same text as a key from
        /// another class, even where member names match.
        /// </summary>
        internal static readonly string IFCPRODUCTREPRESENTATION = LabelGuid.Of(nameof(ConstantsGH) + "." + nameof(IFCPRODUCTREPRESENTATION));
        internal static readonly string IFCRELASSOCIATES = LabelGuid.Of(nameof(ConstantsGH) + "." + nameof(IFCRELASSOCIATES));
        internal static readonly string IFCREPRESENTATION = LabelGuid.Of(nameof(ConstantsGH) + "." + nameof(IFCREPRESENTATION));
        internal static readonly string IFCREPRESENTATIONITEM = LabelGuid.Of(nameof(ConstantsGH) + "." + nameof(IFCREPRESENTATIONITEM));
        internal static readonly string IFCREPRESENTATIONMAP = LabelGuid.Of(nameof(ConstantsGH) + "." + nameof(IFCREPRESENTATIONMAP));
    }
    /// <summary>
    /// Two readonly Guid members and one const. The keys "ConstStrings.GuidCreateIFCSpace" and
    /// "ConstStrings.GuidCreateIFCSpaceBoundary" share a prefix, yet their hashes are unrelated.
    /// </summary>
    internal static class ConstStrings
    {
        internal static readonly string GuidCreateIFCSpace = LabelGuid.Of(nameof(ConstStrings) + "." + nameof(GuidCreateIFCSpace));
        internal static readonly string GuidCreateIFCSpaceBoundary = LabelGuid.Of(nameof(ConstStrings) + "." + nameof(GuidCreateIFCSpaceBoundary));
        /// <summary>
        /// NameRelSpaceBoundary is const, so reading it alone does not compute the two Guid members
        /// above.
        /// </summary>
        internal const string NameRelSpaceBoundary = nameof(NameRelSpaceBoundary);
    }
    /// <summary>
    /// A string-constant class despite its Enum suffix. Its Geometry holds "Geometry", the same
    /// text as CategoryName.Geometry, so the two compare equal.
    /// </summary>
    internal static class DiscplineSubCategoryEnum
    {
        internal const string Assignment = nameof(Assignment);
        internal const string Context = nameof(Context);
        internal const string Geometry = nameof(Geometry);
        internal const string Spatial = nameof(Spatial);
    }
    /// <summary>
    /// Nesting gives the path DocumentObjects.GH_ParameterUtil.RevitPropertySetName. The nested
    /// class shares only a name with anything in Grasshopper.
    /// </summary>
    internal static class DocumentObjects
    {
        internal static class GH_ParameterUtil
        {
            internal const string RevitPropertySetName = nameof(RevitPropertySetName);
        }
    }
    /// <summary>
    /// Three nested classes give egg.Category.IFC, egg.Insert.IFC and egg.SubCategory.Prefix. The
    /// first two both hold "IFC" and differ only in the path used to reach them.
    /// </summary>
    internal static class egg
    {
        internal static class Category
        {
            internal const string IFC = nameof(IFC);
        }
        internal static class Insert
        {
            internal const string IFC = nameof(IFC);
        }
        internal static class SubCategory
        {
            internal const string Prefix = nameof(Prefix);
        }
    }
    /// <summary>
    /// In each of these one-member classes, uzl is built from the class name rather than its own.
    /// So gcb.uzl is "gcb", gcc.uzl is "gcc", and so on, which keeps the many same-named uzl
    /// members apart by value.
    /// </summary>
    internal static class gcb
    {
        internal const string uzl = nameof(gcb);
    }
    internal static class gcc
    {
        internal const string uzl = nameof(gcc);
    }
    internal static class gcd
    {
        internal const string uzl = nameof(gcd);
    }
    internal static class gce
    {
        internal const string uzl = nameof(gce);
    }
    internal static class gcf
    {
        internal const string uzl = nameof(gcf);
    }
    /// <summary>
    /// gcg breaks the pattern: its uzl is readonly Guid text hashed from "gcg.uzl". It cannot
    /// appear where a constant is required and is computed when the class initializes.
    /// </summary>
    internal static class gcg
    {
        internal static readonly string uzl = LabelGuid.Of(nameof(gcg) + "." + nameof(uzl));
    }
    internal static class gch
    {
        internal const string uzl = nameof(gch);
    }
    internal static class gci
    {
        internal const string uzl = nameof(gci);
    }
    internal static class gcj
    {
        internal const string uzl = nameof(gcj);
    }
    internal static class gcn
    {
        internal const string uzl = nameof(gcn);
    }
    internal static class gcp
    {
        internal const string uzl = nameof(gcp);
    }
    internal static class gcq
    {
        internal const string uzl = nameof(gcq);
    }
    internal static class gcr
    {
        internal const string uzl = nameof(gcr);
    }
    internal static class gcs
    {
        internal const string uzl = nameof(gcs);
    }
    internal static class gct
    {
        internal const string uzl = nameof(gct);
    }
    internal static class gcu
    {
        internal const string uzl = nameof(gcu);
    }
    internal static class gcv
    {
        internal const string uzl = nameof(gcv);
    }
    /// <summary>
    /// Like gcg, gcw hashes "gcw.uzl". Because the key includes the class name, gcg.uzl and gcw.uzl
    /// differ even though the member name is the same.
    /// </summary>
    internal static class gcw
    {
        internal static readonly string uzl = LabelGuid.Of(nameof(gcw) + "." + nameof(uzl));
    }
    internal static class gdb
    {
        internal const string uzl = nameof(gdb);
    }
    internal static class gdc
    {
        internal const string uzl = nameof(gdc);
    }
    /// <summary>
    /// gdd.uzl hashes "gdd.uzl". The const strings.cs.gdd in the global namespace holds the text
    /// "gdd" and is an unrelated member.
    /// </summary>
    internal static class gdd
    {
        internal static readonly string uzl = LabelGuid.Of(nameof(gdd) + "." + nameof(uzl));
    }
    internal static class gdf
    {
        internal const string uzl = nameof(gdf);
    }
    internal static class gdg
    {
        internal const string uzl = nameof(gdg);
    }
    /// <summary>
    /// Category and ComponentPrefix repeat texts found in several other classes; subCreate keeps
    /// its lowercase first letter in its value.
    /// </summary>
    internal static class ggAssemblyPriority
    {
        internal const string Category = nameof(Category);
        internal const string ComponentPrefix = nameof(ComponentPrefix);
        internal const string subCreate = nameof(subCreate);
    }
    /// <summary>
    /// groupName and roomSolid are camel-case texts and SubCategory8 carries a digit; all three are
    /// const.
    /// </summary>
    internal static class ggAssinfo
    {
        internal const string groupName = nameof(groupName);
        internal const string roomSolid = nameof(roomSolid);
        internal const string SubCategory8 = nameof(SubCategory8);
    }
    /// <summary>
    /// BaseCategory and BaseSubCategory hold those words as text; they are not derived from any
    /// other member here.
    /// </summary>
    internal static class ggBase
    {
        internal const string BaseCategory = nameof(BaseCategory);
        internal const string BaseSubCategory = nameof(BaseSubCategory);
    }
    internal static class ggBasicAssembly
    {
        internal const string tab = nameof(tab);
    }
    /// <summary>
    /// Tab and panel labels; TabName here and ggRhinoIFC.TabPriority.TabName hold the same text
    /// "TabName".
    /// </summary>
    internal static class ggBuildingElementsTab
    {
        internal const string ElementsPanel = nameof(ElementsPanel);
        internal const string TabName = nameof(TabName);
    }
    /// <summary>
    /// ggCategory.IFC, ggCategoryName.IFC, CategoryName.IFC and ConstantsGG.IFC all hold "IFC", so
    /// any of them compares equal to the others.
    /// </summary>
    internal static class ggCategory
    {
        internal const string Add = nameof(Add);
        internal const string IFC = nameof(IFC);
    }
    internal static class ggCategoryName
    {
        internal const string IFC = nameof(IFC);
    }
    /// <summary>
    /// prireVik here is const text "prireVik" and is unrelated to the ZenviNia.GH.IFC.prireVik
    /// class.
    /// </summary>
    internal static class ggCommonText
    {
        internal const string ggHelp_description = nameof(ggHelp_description);
        internal const string ggIFCALIGN = nameof(ggIFCALIGN);
        internal const string prireVik = nameof(prireVik);
    }
    internal static class ggComponentCategories
    {
        internal const string ROOT_PATH = nameof(ROOT_PATH);
    }
    /// <summary>
    /// Unlike the readonly fields elsewhere, these ids are methods. Each call creates a new MD5
    /// object and hashes again instead of reading a cached value, yet results are equal from call
    /// to call.
    /// </summary>
    internal static class ggComponentGuids
    {
        /// <summary>
        /// The key is "ggComponentGuids.BeamStandardCase"; BuiltSystem() hashes
        /// "ggComponentGuids.BuiltSystem".
        /// </summary>
        internal static string BeamStandardCase() { return LabelGuid.Of(nameof(ggComponentGuids) + "." + nameof(BeamStandardCase)); }
        internal static string BuiltSystem() { return LabelGuid.Of(nameof(ggComponentGuids) + "." + nameof(BuiltSystem)); }
    }
    /// <summary>
    /// SubMenu_IFCStyling keeps its underscore and casing in the text; PluginName holds
    /// "PluginName", not a product name.
    /// </summary>
    internal static class ggConstants
    {
        internal const string Category = nameof(Category);
        internal const string ComponentPrefix = nameof(ComponentPrefix);
        internal const string PluginName = nameof(PluginName);
        internal const string SubCategory = nameof(SubCategory);
        internal const string SubMenu_IFCStyling = nameof(SubMenu_IFCStyling);
    }
    internal static class ggContext
    {
        internal const string ifcPrefix = nameof(ifcPrefix);
    }
    /// <summary>
    /// CATEGORY and SUBCATMATERIAL are upper-case texts; ggResources.CATEGORY and
    /// ggEntityIFC.CATEGORY hold the same "CATEGORY".
    /// </summary>
    internal static class ggCPython
    {
        internal const string CATEGORY = nameof(CATEGORY);
        internal const string SUBCATMATERIAL = nameof(SUBCATMATERIAL);
    }
    internal static class ggDescOld
    {
        internal const string strIFC = nameof(strIFC);
    }
    internal static class ggEntityIFC
    {
        internal const string CATEGORY = nameof(CATEGORY);
        internal const string SUBCATEGORY_TYPE = nameof(SUBCATEGORY_TYPE);
    }
    /// <summary>
    /// Groups wall and window labels by stems such as WallSS, WallSS2, WallSS3 and Window. The
    /// lowercase wallSS, wallSS2, wallSS3 and windowSS2 are separate members, since C# names are
    /// case-sensitive.
    /// </summary>
    internal static class ggEnumNames
    {
        internal const string wallSS = nameof(wallSS);
        internal const string wallSS2 = nameof(wallSS2);
        internal const string WallSS2Description = nameof(WallSS2Description);
        internal const string WallSS2HostDescription = nameof(WallSS2HostDescription);
        internal const string WallSS2HostName = nameof(WallSS2HostName);
        internal const string WallSS2HostNick = nameof(WallSS2HostNick);
        internal const string WallSS2MaterialName = nameof(WallSS2MaterialName);
        internal const string WallSS2MaterialNick = nameof(WallSS2MaterialNick);
        internal const string WallSS2NameDescription = nameof(WallSS2NameDescription);
        internal const string WallSS2NameNick = nameof(WallSS2NameNick);
        /// <summary>
        /// WallSS2NameParam and WallSSNameParam end in Param rather than Name, so they sit apart
        /// from the WallSS2NameDescription and WallSS2NameNick pairs when matched by suffix.
        /// </summary>
        internal const string WallSS2NameParam = nameof(WallSS2NameParam);
        internal const string WallSS2OutputName = nameof(WallSS2OutputName);
        internal const string WallSS2OutputNick = nameof(WallSS2OutputNick);
        internal const string WallSS2PropertySetsDescription = nameof(WallSS2PropertySetsDescription);
        internal const string WallSS2PropertySetsName = nameof(WallSS2PropertySetsName);
        internal const string WallSS2PropertySetsNick = nameof(WallSS2PropertySetsNick);
        internal const string WallSS2ShapeDescription = nameof(WallSS2ShapeDescription);
        internal const string WallSS2ShapeName = nameof(WallSS2ShapeName);
        internal const string WallSS2ShapeNick = nameof(WallSS2ShapeNick);
        internal const string WallSS2SubCategory = nameof(WallSS2SubCategory);
        internal const string WallSS2TypeName = nameof(WallSS2TypeName);
        internal const string WallSS2TypeNick = nameof(WallSS2TypeNick);
        internal const string wallSS3 = nameof(wallSS3);
        internal const string WallSS3Description = nameof(WallSS3Description);
        internal const string WallSS3HostDescription = nameof(WallSS3HostDescription);
        internal const string WallSS3HostName = nameof(WallSS3HostName);
        internal const string WallSS3HostNick = nameof(WallSS3HostNick);
        internal const string WallSS3ParamsDescription = nameof(WallSS3ParamsDescription);
        internal const string WallSS3ParamsName = nameof(WallSS3ParamsName);
        internal const string WallSS3ParamsNick = nameof(WallSS3ParamsNick);
        internal const string WallSS3ShapeName = nameof(WallSS3ShapeName);
        internal const string WallSS3ShapeNick = nameof(WallSS3ShapeNick);
        internal const string WallSS3SubCategory = nameof(WallSS3SubCategory);
        internal const string WallSS3TypeName = nameof(WallSS3TypeName);
        internal const string WallSS3TypeNick = nameof(WallSS3TypeNick);
        internal const string WallSSDescription = nameof(WallSSDescription);
        internal const string WallSSHostDescription = nameof(WallSSHostDescription);
        internal const string WallSSHostName = nameof(WallSSHostName);
        internal const string WallSSHostNick = nameof(WallSSHostNick);
        internal const string WallSSNameDescription = nameof(WallSSNameDescription);
        internal const string WallSSNameNick = nameof(WallSSNameNick);
        internal const string WallSSNameParam = nameof(WallSSNameParam);
        internal const string WallSSOutputName = nameof(WallSSOutputName);
        internal const string WallSSOutputNick = nameof(WallSSOutputNick);
        internal const string WallSSShapeDescription = nameof(WallSSShapeDescription);
        internal const string WallSSShapeName = nameof(WallSSShapeName);
        internal const string WallSSShapeNick = nameof(WallSSShapeNick);
        internal const string WallSSSubCategory = nameof(WallSSSubCategory);
        internal const string WallSSTypeName = nameof(WallSSTypeName);
        internal const string WallSSTypeNick = nameof(WallSSTypeNick);
        internal const string WindowDescription = nameof(WindowDescription);
        internal const string WindowHostDescription = nameof(WindowHostDescription);
        internal const string WindowHostName = nameof(WindowHostName);
        internal const string WindowHostNick = nameof(WindowHostNick);
        internal const string WindowNameDescription = nameof(WindowNameDescription);
        internal const string WindowNameNick = nameof(WindowNameNick);
        internal const string WindowNameParam = nameof(WindowNameParam);
        internal const string WindowOutputName = nameof(WindowOutputName);
        internal const string WindowOutputNick = nameof(WindowOutputNick);
        internal const string WindowShapeDescription = nameof(WindowShapeDescription);
        internal const string WindowShapeName = nameof(WindowShapeName);
        internal const string WindowShapeNick = nameof(WindowShapeNick);
        internal const string windowSS2 = nameof(windowSS2);
        internal const string WindowSubCategory = nameof(WindowSubCategory);
    }
    /// <summary>
    /// objecttype and objecttypedesc are lowercase texts; CategoryIfcElement and IfcSubCategory are
    /// separate from the Category and Prefix labels beside them.
    /// </summary>
    internal static class ggGH
    {
        internal const string Category = nameof(Category);
        internal const string CategoryIfcElement = nameof(CategoryIfcElement);
        internal const string GROUPRHINO = nameof(GROUPRHINO);
        internal const string IfcSubCategory = nameof(IfcSubCategory);
        internal const string objecttype = nameof(objecttype);
        internal const string objecttypedesc = nameof(objecttypedesc);
        internal const string Prefix = nameof(Prefix);
    }
    internal static class ggGHAttributes
    {
        internal const string IFCSUBCATEGORY = nameof(IFCSUBCATEGORY);
    }
    internal static class ggGHCategories
    {
        internal const string CATEGORY1 = nameof(CATEGORY1);
        internal const string PREFIX = nameof(PREFIX);
        internal const string SUBCATEGORY = nameof(SUBCATEGORY);
    }
    /// <summary>
    /// DEPRECATED_PREFIX holds "DEPRECATED_PREFIX", so prepending it to a name adds that whole
    /// word.
    /// </summary>
    internal static class ggGHCategoryPriority
    {
        internal const string ASSEMBLY_GENERAL = nameof(ASSEMBLY_GENERAL);
        internal const string ASSEMBLY_ROOT = nameof(ASSEMBLY_ROOT);
        internal const string DEPRECATED_PREFIX = nameof(DEPRECATED_PREFIX);
    }
    internal static class ggGHCommon
    {
        internal const string IfcTabName = nameof(IfcTabName);
    }
    internal static class ggGHComponentText
    {
        internal const string CategoryPrefix = nameof(CategoryPrefix);
        internal const string DescriptionPrefix = nameof(DescriptionPrefix);
        internal const string SubCategory = nameof(SubCategory);
    }
    internal static class ggGHMenuTab
    {
        internal const string ggMenuIFC = nameof(ggMenuIFC);
    }
    /// <summary>
    /// Covers context, curve, parent, placement and plane labels. InvalidPlacementMessage is plain
    /// text with no format placeholders, so string.Format returns it unchanged.
    /// </summary>
    internal static class ggGHStrings
    {
        internal const string Category = nameof(Category);
        internal const string CategoryPrefix = nameof(CategoryPrefix);
        internal const string ContextDescription = nameof(ContextDescription);
        internal const string ContextName = nameof(ContextName);
        internal const string ContextNickname = nameof(ContextNickname);
        internal const string CurveName = nameof(CurveName);
        internal const string DocumentationUrl = nameof(DocumentationUrl);
        internal const string InvalidPlacementMessage = nameof(InvalidPlacementMessage);
        internal const string LocalPlacementName = nameof(LocalPlacementName);
        internal const string LocalPlacementNickname = nameof(LocalPlacementNickname);
        internal const string NamePrefix = nameof(NamePrefix);
        internal const string ParentDescription = nameof(ParentDescription);
        internal const string ParentName = nameof(ParentName);
        internal const string ParentNickname = nameof(ParentNickname);
        internal const string PlacementName = nameof(PlacementName);
        internal const string PlaneName = nameof(PlaneName);
        internal const string PlaneNickname = nameof(PlaneNickname);
        internal const string SubCategory = nameof(SubCategory);
        internal const string SubcategoryPrefix = nameof(SubcategoryPrefix);
    }
    internal static class ggGHSubClass
    {
        internal const string IfcBuildingElement = nameof(IfcBuildingElement);
    }
    internal static class ggHelperGH
    {
        internal const string kTabIFC = nameof(kTabIFC);
        internal const string kVersion = nameof(kVersion);
    }
    internal static class ggGHPanel
    {
        internal const string category = nameof(category);
        internal const string subCategoryIO = nameof(subCategoryIO);
    }
    internal static class ggHIfc
    {
        internal const string CAT1 = nameof(CAT1);
        internal const string CAT2 = nameof(CAT2);
    }
    internal static class ggHIFCAssembly
    {
        internal const string ModuleName = nameof(ModuleName);
        internal const string SubCategoryCompositeTypes = nameof(SubCategoryCompositeTypes);
        internal const string SubCategoryRevit = nameof(SubCategoryRevit);
    }
    internal static class ggHiveIFC
    {
        internal const string ModelTab = nameof(ModelTab);
        internal const string QTOS = nameof(QTOS);
    }
    /// <summary>
    /// ggIdent.WallSS holds "WallSS" while ggEnumNames.wallSS holds "wallSS". An ordinal comparison
    /// treats them as different, a case-insensitive one as equal.
    /// </summary>
    internal static class ggIdent
    {
        internal const string WallSS = nameof(WallSS);
        internal const string WallSS2 = nameof(WallSS2);
        internal const string WallSS3 = nameof(WallSS3);
        internal const string Window = nameof(Window);
    }
    internal static class ggInfo
    {
        internal const string Project = nameof(Project);
    }
    /// <summary>
    /// Labels for representation, shape aspect, block and type components. The OBSOLETE and
    /// _OBSOLETE variants are separate consts whose texts include those suffixes, so a search for
    /// one spelling misses the other.
    /// </summary>
    internal static class ggLanguage
    {
        internal const string ErrorNoInput = nameof(ErrorNoInput);
        internal const string IFCBaseClassRoot = nameof(IFCBaseClassRoot);
        internal const string IFCBlock = nameof(IFCBlock);
        internal const string IFCCategory2IFCResource = nameof(IFCCategory2IFCResource);
        internal const string IFCClickGetIFCGeometry = nameof(IFCClickGetIFCGeometry);
        internal const string IFCConverter2 = nameof(IFCConverter2);
        internal const string IFCConverter2NickName = nameof(IFCConverter2NickName);
        internal const string IFCCreateIFCRepresentationMap = nameof(IFCCreateIFCRepresentationMap);
        internal const string IFCCreateIFCShapeAspect = nameof(IFCCreateIFCShapeAspect);
        internal const string IFCCreateIFCShapeAspectOBSOLETE = nameof(IFCCreateIFCShapeAspectOBSOLETE);
        internal const string IFCCreateIFCShapeAspectsubCategory = nameof(IFCCreateIFCShapeAspectsubCategory);
        internal const string IFCCreateRepMap = nameof(IFCCreateRepMap);
        internal const string IFCdataSource = nameof(IFCdataSource);
        internal const string IFCDescription = nameof(IFCDescription);
        internal const string IFCDescriptionAdd = nameof(IFCDescriptionAdd);
        internal const string IFCErrorConvertRepMap = nameof(IFCErrorConvertRepMap);
        internal const string IFCErrorNoRepMap = nameof(IFCErrorNoRepMap);
        internal const string IFCInput = nameof(IFCInput);
        internal const string IFCLabel = nameof(IFCLabel);
        internal const string IFCLabelAdd = nameof(IFCLabelAdd);
        internal const string IFCList = nameof(IFCList);
        internal const string IFCListAdd = nameof(IFCListAdd);
        internal const string IFCMappedRepresentation = nameof(IFCMappedRepresentation);
        internal const string IFCModule = nameof(IFCModule);
        internal const string IFCName = nameof(IFCName);
        internal const string IFCNickName = nameof(IFCNickName);
        internal const string IFCNickNameAdd = nameof(IFCNickNameAdd);
        internal const string IFCoptions = nameof(IFCoptions);
        internal const string IFCProductDefinitionLabel = nameof(IFCProductDefinitionLabel);
        internal const string IFCProductRepresentation = nameof(IFCProductRepresentation);
        internal const string IFCProductRepresentationSelect = nameof(IFCProductRepresentationSelect);
        internal const string IFCReference = nameof(IFCReference);
        internal const string IFCReferenceAdd = nameof(IFCReferenceAdd);
        internal const string IFCRelateType = nameof(IFCRelateType);
        internal const string IFCRelateTypesubCategory = nameof(IFCRelateTypesubCategory);
        internal const string IFCRelationship = nameof(IFCRelationship);
        internal const string IFCrepMap = nameof(IFCrepMap);
        internal const string IFCRepresentationMaps = nameof(IFCRepresentationMaps);
        internal const string IFCResourceIFCRepresentationMapFromBlock = nameof(IFCResourceIFCRepresentationMapFromBlock);
        internal const string IFCResourceIFCRepresentationMapFromBlock2 = nameof(IFCResourceIFCRepresentationMapFromBlock2);
        internal const string IFCResourceIFCRepresentationMapFromBlock2_OBSOLETE = nameof(IFCResourceIFCRepresentationMapFromBlock2_OBSOLETE);
        internal const string IFCResourceIFCRepresentationMapFromBlockOBSOLETE = nameof(IFCResourceIFCRepresentationMapFromBlockOBSOLETE);
        internal const string IFCRoot = nameof(IFCRoot);
        internal const string IFCShapeAspect = nameof(IFCShapeAspect);
        internal const string IFCShapeModel = nameof(IFCShapeModel);
        internal const string IFCShapesDescription = nameof(IFCShapesDescription);
        internal const string IFCShapesLabel = nameof(IFCShapesLabel);
        internal const string IFCShapesNickName = nameof(IFCShapesNickName);
        internal const string IFCStore = nameof(IFCStore);
        internal const string IFCstvSubCategory = nameof(IFCstvSubCategory);
        internal const string IFCTypeObject = nameof(IFCTypeObject);
        internal const string IFCURL = nameof(IFCURL);
        internal const string IFCURLdataSource = nameof(IFCURLdataSource);
        internal const string Nestle = nameof(Nestle);
        internal const string RhinoGeometry = nameof(RhinoGeometry);
        internal const string RhinoInstanceDefinition = nameof(RhinoInstanceDefinition);
        internal const string TypeIncompatible = nameof(TypeIncompatible);
    }
    /// <summary>
    /// ElementQuantity, PropertySet and RelatedObject each repeat description, name and symbol.
    /// ggLibGH.PropertySet.name holds "name", the same text as the other two name members, so only
    /// the path tells them apart.
    /// </summary>
    internal static class ggLibGH
    {
        internal const string IFCAdditionsName = nameof(IFCAdditionsName);
        internal const string IFCAdditionsSubName = nameof(IFCAdditionsSubName);
        internal static class ElementQuantity
        {
            internal const string description = nameof(description);
            internal const string name = nameof(name);
            internal const string symbol = nameof(symbol);
        }
        internal static class PropertySet
        {
            internal const string description = nameof(description);
            internal const string name = nameof(name);
            internal const string symbol = nameof(symbol);
        }
        internal static class RelatedObject
        {
            internal const string description = nameof(description);
            internal const string name = nameof(name);
            internal const string symbol = nameof(symbol);
        }
    }
    /// <summary>
    /// Library, panel and tab names kept as const text; TAB_NAME holds "TAB_NAME".
    /// </summary>
    internal static class ggLibraryGHInfo
    {
        internal const string LIBRARY_NAME = nameof(LIBRARY_NAME);
        internal const string PANEL_NAME_CONSTRUCTION = nameof(PANEL_NAME_CONSTRUCTION);
        internal const string PANEL_NAME_UTILITIES = nameof(PANEL_NAME_UTILITIES);
        internal const string TAB_NAME = nameof(TAB_NAME);
    }
    internal static class ggLibraryInfo
    {
        internal const string kT = nameof(kT);
    }
    internal static class ggMeta
    {
        internal const string Category = nameof(Category);
        internal const string SubCategory = nameof(SubCategory);
        internal const string Tab = nameof(Tab);
    }
    /// <summary>
    /// ggNums.yfl and ggT.yfl both hold "yfl"; despite the class name, all four members are text,
    /// not numbers.
    /// </summary>
    internal static class ggNums
    {
        internal const string xfk = nameof(xfk);
        internal const string xxu = nameof(xxu);
        internal const string yab = nameof(yab);
        internal const string yfl = nameof(yfl);
    }
    internal static class ggResources
    {
        internal const string CATEGORY = nameof(CATEGORY);
        internal const string SUBCATEGORYINFORMATION = nameof(SUBCATEGORYINFORMATION);
    }
    /// <summary>
    /// IconPath holds "IconPath" itself, not a location on disk.
    /// </summary>
    internal static class ggRevit
    {
        internal const string category = nameof(category);
        internal const string doorwindow = nameof(doorwindow);
        internal const string expName = nameof(expName);
        internal const string IconPath = nameof(IconPath);
        internal const string ribbonPanelName = nameof(ribbonPanelName);
        internal const string TabComp = nameof(TabComp);
    }
    internal static class ggRevitAssembly
    {
        internal const string subtab = nameof(subtab);
    }
    /// <summary>
    /// A one-member enum: GenericModel is 0, which is also default(ElementType), so an unset field
    /// of this type reads as GenericModel.
    /// </summary>
    internal static class ggRevitLib
    {
        internal enum ElementType { GenericModel }
    }
    internal static class ggRevitSettings
    {
        internal const string SubCategoryRevitDoor = nameof(SubCategoryRevitDoor);
    }
    internal static class ggRevitTab
    {
        internal const string tabName = nameof(tabName);
    }
    /// <summary>
    /// Five const texts plus the nested classes ggPriNo, LicenseInfo, Priority, TabPriority and
    /// Version, each holding one or two consts.
    /// </summary>
    internal static class ggRhinoIFC
    {
        internal const string CATEGORY_SCHEMA_PRODUCT = nameof(CATEGORY_SCHEMA_PRODUCT);
        internal const string SUBCATEGORY_ELEMENT = nameof(SUBCATEGORY_ELEMENT);
        internal const string SUBCATEGORY_TYPE = nameof(SUBCATEGORY_TYPE);
        internal const string SUBCATEGORY_TYPE_PRODUCT = nameof(SUBCATEGORY_TYPE_PRODUCT);
        internal const string TOPIC_COMPOSITIONTOOLS = nameof(TOPIC_COMPOSITIONTOOLS);
        internal static class ggPriNo
        {
            internal const string NewBuildingElement = nameof(NewBuildingElement);
        }
        internal static class LicenseInfo
        {
            internal const string ComponentCategory = nameof(ComponentCategory);
            internal const string ProductName = nameof(ProductName);
        }
        internal static class Priority
        {
            internal const string IfcModelCompSubCat = nameof(IfcModelCompSubCat);
        }
        internal static class TabPriority
        {
            internal const string TabName = nameof(TabName);
        }
        /// <summary>
        /// Inside ggRhinoIFC and its nested classes, the simple name Version binds to this nested
        /// class, not to System.Version, because members of the containing class are searched
        /// before the namespaces brought in by using.
        /// </summary>
        internal static class Version
        {
            internal const string LATEST = nameof(LATEST);
        }
    }
    internal static class ggRhinoIFCPlugin
    {
        internal const string VERSION = nameof(VERSION);
    }
    internal static class ggRhinoInfo
    {
        internal const string cNameIFC = nameof(cNameIFC);
        internal const string cSubGroupIFC_PROC = nameof(cSubGroupIFC_PROC);
        internal const string cSubGroupIFC_SPATIAL = nameof(cSubGroupIFC_SPATIAL);
    }
    /// <summary>
    /// ggObjectsSubDir and ggTypeProductsSubDir hold their own names, not directory paths.
    /// </summary>
    internal static class ggRhinoPlugIn
    {
        internal const string ggObjectsSubDir = nameof(ggObjectsSubDir);
        internal const string ggTypeProductsSubDir = nameof(ggTypeProductsSubDir);
        internal const string PlugIn = nameof(PlugIn);
        internal const string prireVikCategory = nameof(prireVikCategory);
    }
    internal static class ggStat
    {
        internal const string stm_Write_DESCRIPTION = nameof(stm_Write_DESCRIPTION);
        internal const string stm_Write_NAME = nameof(stm_Write_NAME);
    }
    internal static class ggString
    {
        internal const string IfcBeamCurve = nameof(IfcBeamCurve);
    }
    internal static class ggSubCategoryName
    {
        internal const string Curve = nameof(Curve);
    }
    /// <summary>
    /// Mostly const texts; xyq, yba, ydg and yxd are the four readonly Guid members, keyed
    /// "ggT.xyq", "ggT.yba", "ggT.ydg" and "ggT.yxd".
    /// </summary>
    internal static class ggT
    {
        internal const string xgv = nameof(xgv);
        internal const string xou = nameof(xou);
        internal const string xow = nameof(xow);
        internal const string xox = nameof(xox);
        internal const string xoy = nameof(xoy);
        internal const string xpm = nameof(xpm);
        internal const string xpn = nameof(xpn);
        internal const string xpo = nameof(xpo);
        internal const string xsi = nameof(xsi);
        internal const string xsv = nameof(xsv);
        internal const string xsw = nameof(xsw);
        internal const string xsz = nameof(xsz);
        internal const string xxv = nameof(xxv);
        internal const string xxw = nameof(xxw);
        internal const string xxx = nameof(xxx);
        internal const string xxy = nameof(xxy);
        internal const string xxz = nameof(xxz);
        internal const string xya = nameof(xya);
        internal const string xyb = nameof(xyb);
        internal const string xyc = nameof(xyc);
        /// <summary>
        /// No later than the first read of a readonly member of ggT, the initializer computes all
        /// four of its hashes in textual order. Reading only const members never runs it.
        /// </summary>
        internal static readonly string xyq = LabelGuid.Of(nameof(ggT) + "." + nameof(xyq));
        internal const string xyu = nameof(xyu);
        internal const string xyv = nameof(xyv);
        internal const string xyy = nameof(xyy);
        internal const string xzb = nameof(xzb);
        internal const string xzc = nameof(xzc);
        internal const string xzd = nameof(xzd);
        internal const string xze = nameof(xze);
        internal const string xzf = nameof(xzf);
        internal const string yad = nameof(yad);
        internal const string yae = nameof(yae);
        internal const string yaf = nameof(yaf);
        internal const string yag = nameof(yag);
        internal const string yah = nameof(yah);
        internal const string yao = nameof(yao);
        internal const string yap = nameof(yap);
        internal const string yaq = nameof(yaq);
        internal const string yar = nameof(yar);
        internal const string yas = nameof(yas);
        internal const string yat = nameof(yat);
        internal const string yau = nameof(yau);
        internal const string yav = nameof(yav);
        internal const string yaw = nameof(yaw);
        internal const string yax = nameof(yax);
        internal const string yay = nameof(yay);
        internal const string yaz = nameof(yaz);
        internal static readonly string yba = LabelGuid.Of(nameof(ggT) + "." + nameof(yba));
        internal static readonly string ydg = LabelGuid.Of(nameof(ggT) + "." + nameof(ydg));
        internal const string ydh = nameof(ydh);
        internal const string ydi = nameof(ydi);
        internal const string ydj = nameof(ydj);
        internal const string ydp = nameof(ydp);
        internal const string ydr = nameof(ydr);
        internal const string ydt = nameof(ydt);
        internal const string ydu = nameof(ydu);
        internal const string ydv = nameof(ydv);
        internal const string ydw = nameof(ydw);
        internal const string yfe = nameof(yfe);
        internal const string yfi = nameof(yfi);
        internal const string yfj = nameof(yfj);
        internal const string yfk = nameof(yfk);
        internal const string yfl = nameof(yfl);
        internal const string yfm = nameof(yfm);
        internal const string yfn = nameof(yfn);
        internal const string yfo = nameof(yfo);
        internal const string yfp = nameof(yfp);
        internal const string yfq = nameof(yfq);
        internal const string yfr = nameof(yfr);
        internal const string yij = nameof(yij);
        internal const string ynv = nameof(ynv);
        internal static readonly string yxd = LabelGuid.Of(nameof(ggT) + "." + nameof(yxd));
    }
    /// <summary>
    /// UNSET is const, so it can serve as a default parameter value or a switch label, and
    /// comparisons with it are by text.
    /// </summary>
    internal static class ggUtils
    {
        // "Not given": the model leaves an unset text attribute empty.
        internal const string UNSET = "";
    }
    internal static class GH_CompRibbonTab
    {
        internal const string tabSem = nameof(tabSem);
    }
    internal static class GH_CompSubCategory
    {
        internal const string bimSem = nameof(bimSem);
    }
    /// <summary>
    /// exposure1 and exposure2 are text, not GH_Exposure values; the only GH_Exposure constant in
    /// these classes is Environment.tom.
    /// </summary>
    internal static class GH_ggHIFC
    {
        internal const string exposure1 = nameof(exposure1);
        internal const string exposure2 = nameof(exposure2);
        internal const string main = nameof(main);
        internal const string subject = nameof(subject);
    }
    internal static class GH_IFC
    {
        internal const string BuildingElement = nameof(BuildingElement);
        internal const string Spaces = nameof(Spaces);
    }
    internal static class GH_IFCStructure
    {
        internal const string GROUPSTRUREDIT = nameof(GROUPSTRUREDIT);
    }
    internal static class GH_ParamDescription
    {
        internal const string property = nameof(property);
    }
    /// <summary>
    /// ggBCF and ggSchema keep their gg prefix in their texts.
    /// </summary>
    internal static class ghn
    {
        internal const string ggBCF = nameof(ggBCF);
        internal const string ggSchema = nameof(ggSchema);
    }
    internal static class Global
    {
        internal const string BasicPanelName = nameof(BasicPanelName);
        internal const string TabNameLowlevel = nameof(TabNameLowlevel);
    }
    internal static class Global_Proc
    {
        internal const string IfcPrefix = nameof(IfcPrefix);
        internal const string ProductName = nameof(ProductName);
        internal const string SubSectionPrefix = nameof(SubSectionPrefix);
        internal const string UNICODE_ELEMENTOF = nameof(UNICODE_ELEMENTOF);
    }
    internal static class Globals
    {
        internal const string ggCompExperimental = nameof(ggCompExperimental);
        internal const string ggCompSubCatTopic = nameof(ggCompSubCatTopic);
        internal const string ggCompTabNameBCF = nameof(ggCompTabNameBCF);
    }
    internal static class GlobalVariables
    {
        internal const string PROPERTYPOSTFIX = nameof(PROPERTYPOSTFIX);
    }
    /// <summary>
    /// gna follows the gc pattern, so gna.uzl is "gna".
    /// </summary>
    internal static class gna
    {
        internal const string uzl = nameof(gna);
    }
    /// <summary>
    /// Three component ids keyed "Ids.Comp_cpsl", "Ids.Comp_cpwa" and "Ids.Comp_ifcsc". The class
    /// has only readonly members, so any read of it runs all three hashes.
    /// </summary>
    internal static class Ids
    {
        internal static readonly string Comp_cpsl = LabelGuid.Of(nameof(Ids) + "." + nameof(Comp_cpsl));
        internal static readonly string Comp_cpwa = LabelGuid.Of(nameof(Ids) + "." + nameof(Comp_cpwa));
        internal static readonly string Comp_ifcsc = LabelGuid.Of(nameof(Ids) + "." + nameof(Comp_ifcsc));
    }
    internal static class IfcIfc4
    {
        internal const string Beam = nameof(Beam);
        internal const string Product = nameof(Product);
    }
    /// <summary>
    /// This IFCPropertyGoo is a static class of two label texts and has no Grasshopper goo
    /// behaviour.
    /// </summary>
    internal static class IFCPropertyGoo
    {
        internal const string Name = nameof(Name);
        internal const string NickName = nameof(NickName);
    }
    internal static class KeyWords
    {
        internal const string Name = nameof(Name);
        internal const string Subcategory = nameof(Subcategory);
    }
    internal static class Lab
    {
        internal const string Category = nameof(Category);
        internal const string Prefix = nameof(Prefix);
        internal const string SubCategoryPrefix = nameof(SubCategoryPrefix);
    }
    internal static class LocalisationResources
    {
        internal const string Category_SIG = nameof(Category_SIG);
        internal const string Subcategory_Instance = nameof(Subcategory_Instance);
    }
    /// <summary>
    /// Labels for the horizontal and vertical alignment components, mostly as Name and Description
    /// pairs sharing a stem, plus two error texts.
    /// </summary>
    internal static class Messages
    {
        internal const string AlignmentHorzDescriptionDescription = nameof(AlignmentHorzDescriptionDescription);
        internal const string AlignmentHorzDescriptionName = nameof(AlignmentHorzDescriptionName);
        internal const string AlignmentHorzFromCurveAlignmentDescription = nameof(AlignmentHorzFromCurveAlignmentDescription);
        internal const string AlignmentHorzFromCurveAlignmentName = nameof(AlignmentHorzFromCurveAlignmentName);
        internal const string AlignmentHorzFromCurveCurveDescription = nameof(AlignmentHorzFromCurveCurveDescription);
        internal const string AlignmentHorzFromCurveCurveName = nameof(AlignmentHorzFromCurveCurveName);
        internal const string AlignmentHorzFromCurveDescriptionDescription = nameof(AlignmentHorzFromCurveDescriptionDescription);
        internal const string AlignmentHorzFromCurveDescriptionName = nameof(AlignmentHorzFromCurveDescriptionName);
        internal const string AlignmentHorzFromCurveGuidDescription = nameof(AlignmentHorzFromCurveGuidDescription);
        internal const string AlignmentHorzFromCurveGuidName = nameof(AlignmentHorzFromCurveGuidName);
        internal const string AlignmentHorzFromCurveNameDescription = nameof(AlignmentHorzFromCurveNameDescription);
        internal const string AlignmentHorzFromCurveNameName = nameof(AlignmentHorzFromCurveNameName);
        internal const string AlignmentHorzFromCurveObjecttypeDescription = nameof(AlignmentHorzFromCurveObjecttypeDescription);
        internal const string AlignmentHorzFromCurveObjecttypeName = nameof(AlignmentHorzFromCurveObjecttypeName);
        internal const string AlignmentHorzFromCurveReferentDescription = nameof(AlignmentHorzFromCurveReferentDescription);
        internal const string AlignmentHorzFromCurveReferentName = nameof(AlignmentHorzFromCurveReferentName);
        internal const string AlignmentHorzFromCurveSegmentsDescription = nameof(AlignmentHorzFromCurveSegmentsDescription);
        internal const string AlignmentHorzFromCurveSegmentsName = nameof(AlignmentHorzFromCurveSegmentsName);
        internal const string AlignmentHorzGuidDescription = nameof(AlignmentHorzGuidDescription);
        internal const string AlignmentHorzGuidName = nameof(AlignmentHorzGuidName);
        internal const string AlignmentHorzNameDescription = nameof(AlignmentHorzNameDescription);
        internal const string AlignmentHorzNameName = nameof(AlignmentHorzNameName);
        internal const string AlignmentHorzNameSegmentsName = nameof(AlignmentHorzNameSegmentsName);
        internal const string AlignmentHorzObjecttypeDescription = nameof(AlignmentHorzObjecttypeDescription);
        internal const string AlignmentHorzObjecttypeName = nameof(AlignmentHorzObjecttypeName);
        internal const string AlignmentHorzParameterSegmentsDescription = nameof(AlignmentHorzParameterSegmentsDescription);
        internal const string AlignmentHorzParameterSegmentsName = nameof(AlignmentHorzParameterSegmentsName);
        internal const string AlignmentsDescription = nameof(AlignmentsDescription);
        internal const string AlignmentSegmentsDescription = nameof(AlignmentSegmentsDescription);
        internal const string AlignmentSegmentsName = nameof(AlignmentSegmentsName);
        internal const string AlignmentsName = nameof(AlignmentsName);
        internal const string AlignmentVertFromCurveAlignmentDescription = nameof(AlignmentVertFromCurveAlignmentDescription);
        internal const string AlignmentVertFromCurveAlignmentName = nameof(AlignmentVertFromCurveAlignmentName);
        internal const string AlignmentVertFromCurveCurveDescription = nameof(AlignmentVertFromCurveCurveDescription);
        internal const string AlignmentVertFromCurveCurveName = nameof(AlignmentVertFromCurveCurveName);
        internal const string AlignmentVertFromCurveDescriptionDescription = nameof(AlignmentVertFromCurveDescriptionDescription);
        internal const string AlignmentVertFromCurveDescriptionName = nameof(AlignmentVertFromCurveDescriptionName);
        /// <summary>
        /// The two error texts hold their own names and carry no format placeholders, so
        /// string.Format leaves them unchanged.
        /// </summary>
        internal const string AlignmentVertFromCurveErrorFail = nameof(AlignmentVertFromCurveErrorFail);
        internal const string AlignmentVertFromCurveErrorPolyline = nameof(AlignmentVertFromCurveErrorPolyline);
        internal const string AlignmentVertFromCurveGuidDescription = nameof(AlignmentVertFromCurveGuidDescription);
        internal const string AlignmentVertFromCurveGuidName = nameof(AlignmentVertFromCurveGuidName);
        internal const string AlignmentVertFromCurveMaxCantDescription = nameof(AlignmentVertFromCurveMaxCantDescription);
        internal const string AlignmentVertFromCurveMaxCantName = nameof(AlignmentVertFromCurveMaxCantName);
        internal const string AlignmentVertFromCurveMaxSlopeDescription = nameof(AlignmentVertFromCurveMaxSlopeDescription);
        internal const string AlignmentVertFromCurveMaxSlopeName = nameof(AlignmentVertFromCurveMaxSlopeName);
        internal const string AlignmentVertFromCurveNameDescription = nameof(AlignmentVertFromCurveNameDescription);
        internal const string AlignmentVertFromCurveNameName = nameof(AlignmentVertFromCurveNameName);
        internal const string AlignmentVertFromCurveObjecttypeDescription = nameof(AlignmentVertFromCurveObjecttypeDescription);
        internal const string AlignmentVertFromCurveObjecttypeName = nameof(AlignmentVertFromCurveObjecttypeName);
        internal const string AlignmentVertFromCurveReferentDescription = nameof(AlignmentVertFromCurveReferentDescription);
        internal const string AlignmentVertFromCurveReferentName = nameof(AlignmentVertFromCurveReferentName);
        internal const string AlignmentVertFromCurveSegmentsDescription = nameof(AlignmentVertFromCurveSegmentsDescription);
        internal const string AlignmentVertFromCurveSegmentsName = nameof(AlignmentVertFromCurveSegmentsName);
        /// <summary>
        /// ErrorPrefix and ErrorVersion are plain texts; concatenating ErrorPrefix with a message
        /// gives a result that starts with "ErrorPrefix".
        /// </summary>
        internal const string ErrorPrefix = nameof(ErrorPrefix);
        internal const string ErrorVersion = nameof(ErrorVersion);
    }
    /// <summary>
    /// Inside ZenviNia.GH.IFC.prireVik, the simple name MODEL means the nested prireVik.MODEL, so
    /// code there must write ZenviNia.GH.MODEL to reach PROFILE_ATTRIBUTES or TEKLA_ATTRIBUTES.
    /// </summary>
    internal static class MODEL
    {
        internal const string PROFILE_ATTRIBUTES = nameof(PROFILE_ATTRIBUTES);
        internal const string TEKLA_ATTRIBUTES = nameof(TEKLA_ATTRIBUTES);
    }
    internal static class ModelAssets
    {
        internal const string _EntityCategory = nameof(_EntityCategory);
    }
    internal static class ModelValidationSettings
    {
        internal const string Description = nameof(Description);
    }
    internal static class ModuleProperties
    {
        internal const string ComponentPrefix = nameof(ComponentPrefix);
        internal const string SubCategoryPrefix = nameof(SubCategoryPrefix);
        internal const string TabName = nameof(TabName);
    }
    /// <summary>
    /// Names with a leading underscore keep it in the text, so _COMPONENTTITLE holds
    /// "_COMPONENTTITLE".
    /// </summary>
    internal static class norteVio
    {
        internal const string _COMPONENTTAB1NAME = nameof(_COMPONENTTAB1NAME);
        internal const string _COMPONENTTABNAME = nameof(_COMPONENTTABNAME);
        internal const string _COMPONENTTITLE = nameof(_COMPONENTTITLE);
        internal const string categoryIFC = nameof(categoryIFC);
    }
    internal static class norteVioAttributes
    {
        internal const string IFCDescription = nameof(IFCDescription);
        internal const string IFCDescriptionShort = nameof(IFCDescriptionShort);
    }
    /// <summary>
    /// Each Param_ class repeats DESCRIPTION, NAME and NICKNAME, so Param_IFCLabel.NAME and
    /// Param_IFCProduct.NAME both hold "NAME"; only the class path differs.
    /// </summary>
    internal static class Param_IFCDescription
    {
        internal const string DESCRIPTION = nameof(DESCRIPTION);
        internal const string NAME = nameof(NAME);
        internal const string NICKNAME = nameof(NICKNAME);
    }
    internal static class Param_IFCLabel
    {
        internal const string DESCRIPTION = nameof(DESCRIPTION);
        internal const string NAME = nameof(NAME);
        internal const string NICKNAME = nameof(NICKNAME);
    }
    internal static class Param_IFCLoadGroup
    {
        internal const string DESCRIPTION = nameof(DESCRIPTION);
        internal const string NAME = nameof(NAME);
        internal const string NICKNAME = nameof(NICKNAME);
    }
    internal static class Param_IFCProduct
    {
        internal const string DESCRIPTION = nameof(DESCRIPTION);
        internal const string NAME = nameof(NAME);
        internal const string NICKNAME = nameof(NICKNAME);
    }
    internal static class Param_IFCRelAssociates
    {
        internal const string DESCRIPTION = nameof(DESCRIPTION);
        internal const string NAME = nameof(NAME);
        internal const string NICKNAME = nameof(NICKNAME);
    }
    internal static class pelleToInfo
    {
        internal const string LIB_CAPTION = nameof(LIB_CAPTION);
        internal const string VERSION = nameof(VERSION);
    }
    internal static class prireVikCategories
    {
        internal const string LINEARELEMENT = nameof(LINEARELEMENT);
    }
    internal static class prireVikProgressCategories
    {
        internal const string ROOT = nameof(ROOT);
    }
    internal static class prireVikSubProgressCategories
    {
        internal const string FACILITY = nameof(FACILITY);
    }
    /// <summary>
    /// VERSION is const, while Addendum() is a method returning "Addendum", so only VERSION can
    /// appear in a constant expression.
    /// </summary>
    internal static class prireVikVersion
    {
        internal static string Addendum() { return nameof(Addendum); }
        internal const string VERSION = nameof(VERSION);
    }
    /// <summary>
    /// Texts such as IFCCENTERX and IFCVIEWPORT hold their upper-case names; ArchiCADPset and
    /// PsetShared keep mixed case.
    /// </summary>
    internal static class Result
    {
        internal const string ArchiCADPset = nameof(ArchiCADPset);
        internal const string IFCCENTERX = nameof(IFCCENTERX);
        internal const string IFCCENTERY = nameof(IFCCENTERY);
        internal const string IFCDESCRIPTION = nameof(IFCDESCRIPTION);
        internal const string IFCDETAIL_GROUP = nameof(IFCDETAIL_GROUP);
        internal const string IFCLAYOUT = nameof(IFCLAYOUT);
        internal const string IFCVIEW = nameof(IFCVIEW);
        internal const string IFCVIEWPORT = nameof(IFCVIEWPORT);
        internal const string PsetShared = nameof(PsetShared);
    }
    internal static class RevitToolson
    {
        internal const string Bit = nameof(Bit);
        internal const string Bit2 = nameof(Bit2);
    }
    internal static class Ribbon
    {
        internal const string RibbonPanel_Revit = nameof(RibbonPanel_Revit);
    }
    /// <summary>
    /// Strings here and the lowercase strings class in the global namespace are unrelated types;
    /// the casing of a reference picks one.
    /// </summary>
    internal static class Strings
    {
        internal const string A = nameof(A);
        internal const string Association_Category_Alt = nameof(Association_Category_Alt);
        internal const string CSV = nameof(CSV);
        internal const string csvInvalidFilePathDesc = nameof(csvInvalidFilePathDesc);
        internal const string DeviationTolerance = nameof(DeviationTolerance);
        internal const string DeviationToleranceAbbr = nameof(DeviationToleranceAbbr);
        internal const string DeviationToleranceDesc = nameof(DeviationToleranceDesc);
        internal const string FileCat = nameof(FileCat);
        internal const string FilePath = nameof(FilePath);
        internal const string ForceCubicHTrans = nameof(ForceCubicHTrans);
        internal const string ForceCubicHTransAbbr = nameof(ForceCubicHTransAbbr);
        internal const string ForceCubicHTransDesc = nameof(ForceCubicHTransDesc);
        internal const string General_Category = nameof(General_Category);
        internal const string General_Object = nameof(General_Object);
        internal const string ggCreateIFCMaterial_Obsolete = nameof(ggCreateIFCMaterial_Obsolete);
        internal const string Helper_Category_Alt = nameof(Helper_Category_Alt);
        /// <summary>
        /// IFC_Tab and IFC_FileOptions_Name keep their underscores; IFCDescription here holds the
        /// same "IFCDescription" text as ggLanguage.IFCDescription and
        /// norteVioAttributes.IFCDescription.
        /// </summary>
        internal const string IFC_FileOptions_Name = nameof(IFC_FileOptions_Name);
        internal const string IFC_Tab = nameof(IFC_Tab);
        internal const string IFCColourRgb_Colour = nameof(IFCColourRgb_Colour);
        internal const string IFCColourRgb_Description = nameof(IFCColourRgb_Description);
        internal const string IFCColourRgb_Name = nameof(IFCColourRgb_Name);
        internal const string IFCColourRgb_Rgb = nameof(IFCColourRgb_Rgb);
        internal const string IFCDescription = nameof(IFCDescription);
        internal const string IFCMaterial_Category = nameof(IFCMaterial_Category);
        internal const string IFCMaterial_CategoryDescription = nameof(IFCMaterial_CategoryDescription);
        internal const string IFCMaterial_Description = nameof(IFCMaterial_Description);
        internal const string IFCMaterial_Name = nameof(IFCMaterial_Name);
        internal const string IFCMaterial_NameDescription = nameof(IFCMaterial_NameDescription);
        internal const string IFCMaterialProperties_Description = nameof(IFCMaterialProperties_Description);
        internal const string IFCMaterialProperties_Header = nameof(IFCMaterialProperties_Header);
        internal const string IFCProfileDef_Description = nameof(IFCProfileDef_Description);
        internal const string IFCProfileDef_Name = nameof(IFCProfileDef_Name);
        internal const string IFCProfileDef_ProfileInputs = nameof(IFCProfileDef_ProfileInputs);
        internal const string IFCProfileDef_ProfileName = nameof(IFCProfileDef_ProfileName);
        internal const string IFCProfileDef_ProfileNameDescription = nameof(IFCProfileDef_ProfileNameDescription);
        internal const string IFCProfileDef_ProfileTypeDescription = nameof(IFCProfileDef_ProfileTypeDescription);
        internal const string IFCProfileDef_ProfileTypeName = nameof(IFCProfileDef_ProfileTypeName);
        internal const string IFCRelAssociatesMaterial_Definition = nameof(IFCRelAssociatesMaterial_Definition);
        internal const string IFCRelAssociatesMaterial_Description = nameof(IFCRelAssociatesMaterial_Description);
        internal const string IFCRelAssociatesMaterial_Material = nameof(IFCRelAssociatesMaterial_Material);
        internal const string IFCRelAssociatesMaterial_Name = nameof(IFCRelAssociatesMaterial_Name);
        internal const string IFCRelDefinesByProperties_RelatedObjects = nameof(IFCRelDefinesByProperties_RelatedObjects);
        internal const string IFCRootDescriptionDescription = nameof(IFCRootDescriptionDescription);
        internal const string LandXML = nameof(LandXML);
        internal const string LandXMLFilePathDesc = nameof(LandXMLFilePathDesc);
        internal const string LandXMLInvalidFilePathDesc = nameof(LandXMLInvalidFilePathDesc);
        internal const string Material_Category_Alt = nameof(Material_Category_Alt);
        internal const string OBSOLETE_Category_Alt = nameof(OBSOLETE_Category_Alt);
        internal const string panEML = nameof(panEML);
        internal const string panObsML = nameof(panObsML);
        internal const string prireVikAssignMaterial_AssociateInvalidMaterial = nameof(prireVikAssignMaterial_AssociateInvalidMaterial);
        internal const string prireVikAssignMaterial_MaterialNotFound = nameof(prireVikAssignMaterial_MaterialNotFound);
        internal const string prireVikSpatialStrucDesc = nameof(prireVikSpatialStrucDesc);
        internal const string Project = nameof(Project);
        internal const string RuntimeErrorGeometryProcessing = nameof(RuntimeErrorGeometryProcessing);
        internal const string SpatialStructure = nameof(SpatialStructure);
        internal const string tabML = nameof(tabML);
        internal const string Tesselation_Category_Alt = nameof(Tesselation_Category_Alt);
    }
    internal static class SubCategoryGGGH
    {
        internal const string I = nameof(I);
    }
    internal static class SubCategoryIfc
    {
        internal const string AssemblerPropertySets = nameof(AssemblerPropertySets);
        internal const string AssemblerRelationships = nameof(AssemblerRelationships);
        internal const string IfcDuctElement = nameof(IfcDuctElement);
        internal const string IfcDuctElementType = nameof(IfcDuctElementType);
        internal const string IfcPipeElementType = nameof(IfcPipeElementType);
    }
    /// <summary>
    /// Most members are methods returning their own names, so SubCategoryName.Cat5a() gives
    /// "Cat5a". Create is the only const, and Name() returns the class name "SubCategoryName".
    /// </summary>
    internal static class SubCategoryName
    {
        internal static string Cat2() { return nameof(Cat2); }
        internal static string Cat3() { return nameof(Cat3); }
        internal static string Cat4() { return nameof(Cat4); }
        internal static string Cat5() { return nameof(Cat5); }
        internal static string Cat5a() { return nameof(Cat5a); }
        internal static string Cat5b() { return nameof(Cat5b); }
        internal static string Cat8() { return nameof(Cat8); }
        internal const string Create = nameof(Create);
        internal static string Element() { return nameof(Element); }
        internal static string Name() { return nameof(SubCategoryName); }
        internal static string Revit() { return nameof(Revit); }
        internal static string Sheet() { return nameof(Sheet); }
    }
    internal static class SubCategoryValidation
    {
        internal const string Specification = nameof(Specification);
    }
    internal static class valroLixEntity
    {
        internal const string Category = nameof(Category);
        internal const string GeometryShape = nameof(GeometryShape);
        internal const string Tab2 = nameof(Tab2);
    }
    internal static class valroLixVersion
    {
        internal const string descriptionPrefix = nameof(descriptionPrefix);
        internal const string structuralCategory = nameof(structuralCategory);
        internal const string sv = nameof(sv);
    }
    internal static class Versioning
    {
        internal const string ggPrefix = nameof(ggPrefix);
    }
    internal static class Versions
    {
        internal const string comp = nameof(comp);
    }
    /// <summary>
    /// Nested static classes give the path ThisAssembly.Documentation; Summary reads nothing from
    /// documentation comments.
    /// </summary>
    internal static class ThisAssembly
    {
        internal static class Documentation
        {
            /// <summary>
            /// Returns the short type name with no namespace: typeof(GH_IDSInfo) gives
            /// "GH_IDSInfo", and a generic definition such as GH_IDSGoo&lt;&gt; gives
            /// "GH_IDSGoo`1". A null type throws NullReferenceException.
            /// </summary>
            internal static string Summary(Type type) { return type.Name; }
        }
    }
    /// <summary>
    /// Alignment menu names as consts; the leading underscore stays in each text, so
    /// _NAME_ALIGNMENT holds "_NAME_ALIGNMENT".
    /// </summary>
    internal static class XMLmenus
    {
        internal const string _NAME_ABSTRACTBASE = nameof(_NAME_ABSTRACTBASE);
        internal const string _NAME_ALIGNMENT = nameof(_NAME_ALIGNMENT);
        internal const string _NAME_ALIGNMENTCANT = nameof(_NAME_ALIGNMENTCANT);
        internal const string _NAME_ALIGNMENTHORIZONTAL = nameof(_NAME_ALIGNMENTHORIZONTAL);
        internal const string _NAME_ALIGNMENTSEGMENT = nameof(_NAME_ALIGNMENTSEGMENT);
        internal const string _NAME_ALIGNMENTVERTICAL = nameof(_NAME_ALIGNMENTVERTICAL);
    }
}
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Inside ZenviNia.GH.IFC, the name Environment binds to this class, not System.Environment,
    /// because the enclosing namespace is searched before the top-level using System. Code there
    /// must write System.Environment for the runtime's members.
    /// </summary>
    internal static class Environment
    {
        internal const string aaa = nameof(aaa);
        internal const string ab = nameof(ab);
        /// <summary>
        /// The @ lets the keyword as serve as a member name; nameof drops the @, so the value is
        /// "as".
        /// </summary>
        internal const string @as = nameof(@as);
        internal const string at = nameof(at);
        internal const string ba = nameof(ba);
        internal const string bp = nameof(bp);
        internal const string bq = nameof(bq);
        internal const string bs = nameof(bs);
        internal const string bt = nameof(bt);
        internal const string bu = nameof(bu);
        /// <summary>
        /// Five readonly ids keyed "Environment.c_Ccpsv" and so on. Initializing the class computes
        /// all five hashes at once, while reading only const members does not.
        /// </summary>
        internal static readonly string c_Ccpsv = LabelGuid.Of(nameof(Environment) + "." + nameof(c_Ccpsv));
        internal static readonly string c_Cpbv = LabelGuid.Of(nameof(Environment) + "." + nameof(c_Cpbv));
        internal static readonly string c_Icpev = LabelGuid.Of(nameof(Environment) + "." + nameof(c_Icpev));
        internal static readonly string c_Icplv = LabelGuid.Of(nameof(Environment) + "." + nameof(c_Icplv));
        internal static readonly string c_Mpsv = LabelGuid.Of(nameof(Environment) + "." + nameof(c_Mpsv));
        internal const string cy = nameof(cy);
        internal const string cz = nameof(cz);
        internal const string da = nameof(da);
        internal const string EmeraldsPropertySet = nameof(EmeraldsPropertySet);
        internal const string fba = nameof(fba);
        internal const string fbb = nameof(fbb);
        internal const string fbc = nameof(fbc);
        internal const string fca = nameof(fca);
        internal const string fcb = nameof(fcb);
        internal const string fcc = nameof(fcc);
        internal const string fgn = nameof(fgn);
        internal const string fgo = nameof(fgo);
        internal const string fgp = nameof(fgp);
        internal const string fgr = nameof(fgr);
        internal const string fgs = nameof(fgs);
        internal const string fgt = nameof(fgt);
        internal const string fgu = nameof(fgu);
        internal const string fmt = nameof(fmt);
        internal const string fmu = nameof(fmu);
        internal const string fmz = nameof(fmz);
        internal const string gep = nameof(gep);
        internal const string jbt = nameof(jbt);
        internal const string jjl = nameof(jjl);
        internal const string jjn = nameof(jjn);
        internal const string tap = nameof(tap);
        internal const string taq = nameof(taq);
        /// <summary>
        /// The only member here that is not text: a GH_Exposure constant fixed to primary, usable
        /// as a compile-time value, for example as the result of a component's Exposure property.
        /// </summary>
        internal const Grasshopper.Kernel.GH_Exposure tom = Grasshopper.Kernel.GH_Exposure.primary;
        internal const string tpr = nameof(tpr);
        internal const string tps = nameof(tps);
        internal const string tqo = nameof(tqo);
        internal const string trh = nameof(trh);
        internal const string trj = nameof(trj);
        internal const string trk = nameof(trk);
        internal const string trv = nameof(trv);
        internal const string tsd = nameof(tsd);
        internal const string tsj = nameof(tsj);
        internal const string tsk = nameof(tsk);
        internal const string ttf = nameof(ttf);
        internal const string ttr = nameof(ttr);
        internal const string tts = nameof(tts);
        internal const string ttt = nameof(ttt);
        internal const string tue = nameof(tue);
        internal const string tuf = nameof(tuf);
        internal const string tur = nameof(tur);
        internal const string uad = nameof(uad);
        internal const string uaf = nameof(uaf);
        internal const string uah = nameof(uah);
        internal const string uaj = nameof(uaj);
        internal const string uak = nameof(uak);
        internal const string ubb = nameof(ubb);
        internal const string ube = nameof(ube);
        internal const string ubp = nameof(ubp);
        internal const string ubz = nameof(ubz);
        internal const string ucf = nameof(ucf);
        internal const string ucg = nameof(ucg);
        internal const string uch = nameof(uch);
        internal const string uck = nameof(uck);
        internal const string ucl = nameof(ucl);
        internal const string ucm = nameof(ucm);
        internal const string udb = nameof(udb);
        internal const string udh = nameof(udh);
        internal const string uds = nameof(uds);
        internal const string ufa = nameof(ufa);
        internal const string ufb = nameof(ufb);
        internal const string ufh = nameof(ufh);
        internal const string ufy = nameof(ufy);
        internal const string ugb = nameof(ugb);
        internal const string ugc = nameof(ugc);
        internal const string ugn = nameof(ugn);
        internal const string uij = nameof(uij);
        internal const string uio = nameof(uio);
        internal const string uip = nameof(uip);
        internal const string uiy = nameof(uiy);
        internal const string uiz = nameof(uiz);
        internal const string uja = nameof(uja);
        internal const string ujc = nameof(ujc);
        internal const string ujd = nameof(ujd);
        internal const string uje = nameof(uje);
        internal const string ujf = nameof(ujf);
        internal const string ujh = nameof(ujh);
        internal const string ujj = nameof(ujj);
        internal const string ujp = nameof(ujp);
        internal const string ujq = nameof(ujq);
        internal const string ujy = nameof(ujy);
        internal const string uka = nameof(uka);
        internal const string unt = nameof(unt);
        internal const string uol = nameof(uol);
        internal const string uom = nameof(uom);
        internal const string w = nameof(w);
        internal const string what = nameof(what);
        internal const string wht = nameof(wht);
        internal const string x = nameof(x);
    }
    /// <summary>
    /// ComponentGuid here is const text "ComponentGuid", not a LabelGuid.Of hash, and parsing it as
    /// a Guid fails.
    /// </summary>
    internal static class prireVik
    {
        internal const string _ribbon = nameof(_ribbon);
        internal const string ComponentGuid = nameof(ComponentGuid);
        internal const string ComponentPrefix = nameof(ComponentPrefix);
        internal const string IFCTab = nameof(IFCTab);
        internal const string ModelIfc = nameof(ModelIfc);
        internal const string ModelSetup = nameof(ModelSetup);
        internal const string PlumbingTubCategory = nameof(PlumbingTubCategory);
        internal const string SubCategoryPrefix = nameof(SubCategoryPrefix);
        internal const string subPanelExample = nameof(subPanelExample);
        internal const string subPanelGeometricModel = nameof(subPanelGeometricModel);
        /// <summary>
        /// Nesting gives prireVik.MODEL.ELEMENT_ATTRIBUTES. Inside prireVik it hides
        /// ZenviNia.GH.MODEL, with which it shares only its name.
        /// </summary>
        internal static class MODEL
        {
            internal const string ELEMENT_ATTRIBUTES = nameof(ELEMENT_ATTRIBUTES);
        }
    }
}
namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Lives in ZenviNia.GH.Revit, so code outside that namespace reaches it as
    /// ZenviNia.GH.Revit.Utilities or through a using; all three members are const text.
    /// </summary>
    internal static class Utilities
    {
        internal const string AssemblyPriority_Name = nameof(AssemblyPriority_Name);
        internal const string Category_Revit_Layouts = nameof(Category_Revit_Layouts);
        internal const string SUBEX = nameof(SUBEX);
    }
}
namespace ZenviNia.Forms
{
    /// <summary>
    /// App, Brand and Product in ZenviNia.Forms are internal, so they are visible only inside this
    /// assembly unless it grants another access.
    /// </summary>
    internal static class DalmeLio
    {
        internal const string App = nameof(App);
        internal const string Brand = nameof(Brand);
        internal const string Product = nameof(Product);
    }
}
/// <summary>
/// Declared outside any namespace, so it is reachable as strings, or as global::strings where a
/// nearer name hides it. No using brings in ZenviNia.GH here, so its Guid members name
/// ZenviNia.GH.LabelGuid in full.
/// </summary>
internal static class strings
{
    internal const string cbu = nameof(cbu);
    internal const string cnq = nameof(cnq);
    internal const string cnr = nameof(cnr);
    internal static class cd
    {
        internal const string crl = nameof(crl);
    }
    /// <summary>
    /// Mixes const texts with five readonly ids whose keys have three parts, such as
    /// "strings.cs.cnj", built from the outer class, the nested class and the member.
    /// </summary>
    internal static class cs
    {
        internal const string bhn = nameof(bhn);
        internal const string bqf = nameof(bqf);
        internal const string bqg = nameof(bqg);
        internal const string bqh = nameof(bqh);
        internal const string bqi = nameof(bqi);
        internal const string bqj = nameof(bqj);
        internal const string cbt = nameof(cbt);
        /// <summary>
        /// The key "strings.cs.cnj" holds two dots; the nested class name keeps it apart from a key
        /// "strings.cnj".
        /// </summary>
        internal static readonly string cnj = ZenviNia.GH.LabelGuid.Of(nameof(strings) + "." + nameof(cs) + "." + nameof(cnj));
        /// <summary>
        /// Holds the same text "cnr" as strings.cnr. Inside cs the simple name cnr means this
        /// member; outside it, the outer one.
        /// </summary>
        internal const string cnr = nameof(cnr);
        internal const string cop = nameof(cop);
        internal const string copx = nameof(copx);
        internal const string crk = nameof(crk);
        internal const string cvi = nameof(cvi);
        internal const string cvj = nameof(cvj);
        internal const string cvk = nameof(cvk);
        internal const string cvl = nameof(cvl);
        internal const string cvn = nameof(cvn);
        internal const string cvo = nameof(cvo);
        internal const string cvp = nameof(cvp);
        internal const string cvr = nameof(cvr);
        internal const string cvs = nameof(cvs);
        internal const string cvt = nameof(cvt);
        internal const string cvu = nameof(cvu);
        internal const string cvv = nameof(cvv);
        internal const string cvw = nameof(cvw);
        internal const string cvx = nameof(cvx);
        internal const string cvy = nameof(cvy);
        internal const string cvz = nameof(cvz);
        internal const string cwa = nameof(cwa);
        internal const string cwb = nameof(cwb);
        internal const string cwe = nameof(cwe);
        internal const string cwf = nameof(cwf);
        internal const string cwg = nameof(cwg);
        internal const string dff = nameof(dff);
        internal const string dfg = nameof(dfg);
        internal const string dfh = nameof(dfh);
        internal const string dfm = nameof(dfm);
        internal const string dfo = nameof(dfo);
        /// <summary>
        /// dgk hashes "strings.cs.dgk" and is computed second, after cnj, during the same
        /// initializer run.
        /// </summary>
        internal static readonly string dgk = ZenviNia.GH.LabelGuid.Of(nameof(strings) + "." + nameof(cs) + "." + nameof(dgk));
        internal const string dgl = nameof(dgl);
        internal const string dgn = nameof(dgn);
        internal const string dgp = nameof(dgp);
        internal const string dhc = nameof(dhc);
        internal const string dhe = nameof(dhe);
        internal const string dhf = nameof(dhf);
        internal const string dhg = nameof(dhg);
        internal const string dto = nameof(dto);
        internal const string dtu = nameof(dtu);
        internal const string dtv = nameof(dtv);
        internal static readonly string dzq = ZenviNia.GH.LabelGuid.Of(nameof(strings) + "." + nameof(cs) + "." + nameof(dzq));
        internal const string dzt = nameof(dzt);
        internal const string dzu = nameof(dzu);
        internal const string dzv = nameof(dzv);
        internal const string dzw = nameof(dzw);
        /// <summary>
        /// gdd here is const "gdd", while ZenviNia.GH.gdd holds a Guid in uzl; the two share only
        /// the name.
        /// </summary>
        internal const string gdd = nameof(gdd);
        internal const string gde = nameof(gde);
        /// <summary>
        /// gdf here is readonly Guid text from "strings.cs.gdf", while ZenviNia.GH.gdf.uzl is const
        /// "gdf", the reverse of the gdd pair.
        /// </summary>
        internal static readonly string gdf = ZenviNia.GH.LabelGuid.Of(nameof(strings) + "." + nameof(cs) + "." + nameof(gdf));
        internal const string gdj = nameof(gdj);
        internal const string hth = nameof(hth);
        internal const string hto = nameof(hto);
        internal const string htp = nameof(htp);
        internal const string htq = nameof(htq);
        internal const string htr = nameof(htr);
        internal const string jan = nameof(jan);
        internal const string lms = nameof(lms);
        internal const string myu = nameof(myu);
        internal const string myv = nameof(myv);
        internal const string myw = nameof(myw);
        internal const string myx = nameof(myx);
        internal const string tba = nameof(tba);
        internal const string tbg = nameof(tbg);
        internal const string tbh = nameof(tbh);
        internal const string tbi = nameof(tbi);
        internal const string tbj = nameof(tbj);
        internal const string tbk = nameof(tbk);
        internal const string tbl = nameof(tbl);
        internal const string tbq = nameof(tbq);
        internal const string tbs = nameof(tbs);
        internal const string tbw = nameof(tbw);
        internal const string tbx = nameof(tbx);
        internal const string tby = nameof(tby);
        internal const string tbz = nameof(tbz);
        internal const string tcd = nameof(tcd);
        internal const string tjl = nameof(tjl);
        internal const string tjp = nameof(tjp);
        internal const string tjq = nameof(tjq);
        internal const string tjr = nameof(tjr);
        /// <summary>
        /// tkk is the last of the five readonly ids in cs, keyed "strings.cs.tkk"; the const
        /// members after it take no part in initialization.
        /// </summary>
        internal static readonly string tkk = ZenviNia.GH.LabelGuid.Of(nameof(strings) + "." + nameof(cs) + "." + nameof(tkk));
        internal const string tkl = nameof(tkl);
        internal const string tko = nameof(tko);
        internal const string vbo = nameof(vbo);
        /// <summary>
        /// Like every const here, renaming vgc changes its text, because nameof makes the value
        /// from the member name.
        /// </summary>
        internal const string vgc = nameof(vgc);
    }
}
