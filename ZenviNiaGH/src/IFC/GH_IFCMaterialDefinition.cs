/*
 * Wraps IFC entity objects from ZenviNia.Ifc in Grasshopper data types derived from GH_IFCEntity,
 * one wrapper class per entity kind, so the objects can travel through Grasshopper parameters.
 * Each wrapper pairs a public parameterless constructor for Grasshopper with internal constructors
 * that hand the base class either an IFC object or another wrapper's Value cast with as. Static
 * Convert methods pick the most specific wrapper by testing the runtime type of an IFC object.
 * GH_IFCMaterial.Convert routes a material select to the definition and usage factories. Interface
 * properties expose Value re-cast to select types and give null when the cast fails.
 */
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

using System;

namespace ZenviNia.GH.IFC {
    /// <summary> Data container </summary>
    public class GH_IFCMaterialDefinition : GH_IFCEntity, IGH_IFCResourceObjectSelect, GH_IFCMaterialSelect {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialDefinition() { }
        #endregion

        #region Casting
        /// <summary>
        /// Passes the IFC object to GH_IFCEntity unchanged. GH_IFCMaterialDefinition.Convert calls
        /// this only when none of its subtype casts match.
        /// </summary>
        internal GH_IFCMaterialDefinition(IfcMaterialDefinition a) : base(a) { }
        /// <summary>
        /// Copy constructor: passes the source wrapper's Value reference on, cast with as. A source
        /// whose Value is not an IfcMaterialDefinition therefore produces a wrapper built from
        /// null.
        /// </summary>
        internal GH_IFCMaterialDefinition(GH_IFCMaterialDefinition a) : this(a.Value as IfcMaterialDefinition) { }
        /// <summary>
        /// Factory that returns the most specific wrapper for a material definition by trying casts
        /// in order. The first cast that succeeds wins, so a type that derives from another listed
        /// type must be tested above it. For example, an IfcMaterialLayerSet fails the IfcMaterial
        /// and IfcMaterialLayer casts and returns a GH_IFCMaterialLayerSet. A null argument fails
        /// every cast and reaches the last line, giving a GH_IFCMaterialDefinition around null.
        /// </summary>
        internal static GH_IFCEntity Convert(IfcMaterialDefinition a) {
            IfcMaterial im = a as IfcMaterial;
            if (im != null)
                return new GH_IFCMaterial(im);
            IfcMaterialLayer iml = a as IfcMaterialLayer;
            if (iml != null)
                return new GH_IFCMaterialLayer(iml);
            IfcMaterialLayerSet imls = a as IfcMaterialLayerSet;
            if (imls != null)
                return new GH_IFCMaterialLayerSet(imls);
            IfcMaterialProfile imp = a as IfcMaterialProfile;
            if (imp != null)
                return new GH_IFCMaterialProfile(imp);
            IfcMaterialConstituentSet imcs = a as IfcMaterialConstituentSet;
            if (imcs != null)
                return new GH_IFCMaterialConstituentSet(imcs);
            IfcMaterialConstituent imc = a as IfcMaterialConstituent;
            if (imc != null)
                return new GH_IFCMaterialConstituent(imc);
            // Fallback for any definition that matches none of the six casts above.
            return new GH_IFCMaterialDefinition(a);
        }
        /// <summary>
        /// Explicit implementation, reachable only through an IGH_IFCResourceObjectSelect
        /// reference; it yields null when Value does not implement IfcResourceObjectSelect.
        /// </summary>
        IfcResourceObjectSelect IGH_IFCResourceObjectSelect.ResourceObject { get { return Value as IfcResourceObjectSelect; } }
        /// <summary> Returns underlying Value if it is IfcMaterialSelect </summary>
        public IfcMaterialSelect IfcMaterialSelect { get { return Value as IfcMaterialSelect; } }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterial and inherits both select properties from GH_IFCMaterialDefinition,
    /// whose Convert returns this type when its first cast succeeds.
    /// </summary>
    public class GH_IFCMaterial : GH_IFCMaterialDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterial() { }
        #endregion

        #region Casting
        internal GH_IFCMaterial(IfcMaterial a) : base(a) { }
        internal GH_IFCMaterial(GH_IFCMaterial a) : this(a.Value as IfcMaterial) { }
        /// <summary>
        /// Entry point for any IfcMaterialSelect. Material definitions go to
        /// GH_IFCMaterialDefinition.Convert, usage definitions go to
        /// GH_IFCMaterialUsageDefinition.Convert, and a material list gets a GH_IFCMaterialList
        /// directly. Definitions are tested first, so an object that were both a definition and a
        /// usage would take the definition path. Unlike the other factories there is no generic
        /// fallback: null input, or a select of none of these three kinds, returns null, so callers
        /// must handle a null result.
        /// </summary>
        internal static GH_IFCEntity Convert(IfcMaterialSelect a) {
            IfcMaterialDefinition imd = a as IfcMaterialDefinition;
            if (imd != null)
                return GH_IFCMaterialDefinition.Convert(imd);
            IfcMaterialUsageDefinition imd2 = a as IfcMaterialUsageDefinition;
            if (imd2 != null)
                return GH_IFCMaterialUsageDefinition.Convert(imd2);
            IfcMaterialList iml = a as IfcMaterialList;
            if (iml != null)
                return new GH_IFCMaterialList(iml);
            return null;
        }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcOrientationExpression with only the construction and copy pattern; it implements
    /// no select interface.
    /// </summary>
    public class GH_IFCOrientationExpression : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCOrientationExpression() { }
        #endregion

        #region Casting
        internal GH_IFCOrientationExpression(IfcOrientationExpression a) : base(a) { }
        internal GH_IFCOrientationExpression(GH_IFCOrientationExpression a) : this(a.Value as IfcOrientationExpression) { }
        #endregion
    }
    /// <summary>
    /// Wraps any IfcColourSpecification; the Convert below upgrades RGB colours to GH_IFCColourRGB.
    /// </summary>
    public class GH_IFCColourSpecification : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCColourSpecification() { }
        #endregion
        #region Casting
        internal GH_IFCColourSpecification(IfcColourSpecification a) : base(a) { }
        internal GH_IFCColourSpecification(GH_IFCColourSpecification a) : this(a.Value as IfcColourSpecification) { }
        /// <summary>
        /// Returns GH_IFCColourRGB when the object is an IfcColourRgb, and a plain
        /// GH_IFCColourSpecification otherwise. Null input reaches the fallback and yields a
        /// wrapper around null.
        /// </summary>
        internal static GH_IFCEntity Convert(IfcColourSpecification a) {
            IfcColourRgb crgb = a as IfcColourRgb;
            if (crgb != null)
                return new GH_IFCColourRGB(crgb);
            return new GH_IFCColourSpecification(a);
        }
        #endregion
    }
    /// <summary>
    /// RGB colour wrapper that, through its two interfaces, can also be handed on where a fill
    /// style select or a colour-or-factor value is expected.
    /// </summary>
    public class GH_IFCColourRGB : GH_IFCColourSpecification, GH_IFCFillStyleSelect, GH_IFCColourOrFactor {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCColourRGB() { }
        #endregion

        #region Casting
        /// <summary>
        /// Passes the colour up through GH_IFCColourSpecification to GH_IFCEntity. The base
        /// constructor accepts it because IfcColourRgb is an IfcColourSpecification.
        /// </summary>
        internal GH_IFCColourRGB(IfcColourRgb a) : base(a) { }
        internal GH_IFCColourRGB(GH_IFCColourRGB a) : this(a.Value as IfcColourRgb) { }
        /// <summary>
        /// Reached only through GH_IFCFillStyleSelect; null when Value is not an IfcColourRgb.
        /// </summary>
        IfcFillStyleSelect GH_IFCFillStyleSelect.IfcFillStyleSelect { get { return Value as IfcColourRgb; } }
        /// <summary>
        /// Public getter that re-casts Value to IfcColourRgb, which the compiler accepts as an
        /// IfcColourOrFactor. It returns null when Value holds another type, and unlike the
        /// explicit fill-style member above it is callable on the class itself.
        /// </summary>
        public IfcColourOrFactor ColourOrFactor { get { return Value as IfcColourRgb; } }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterialConstituent, the sixth and last subtype tested by
    /// GH_IFCMaterialDefinition.Convert.
    /// </summary>
    public class GH_IFCMaterialConstituent : GH_IFCMaterialDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialConstituent() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialConstituent(IfcMaterialConstituent a) : base(a) { }
        internal GH_IFCMaterialConstituent(GH_IFCMaterialConstituent a) : this(a.Value as IfcMaterialConstituent) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterialConstituentSet. GH_IFCMaterialDefinition.Convert returns it when the
    /// material, layer, layer set and profile casts fail and the constituent-set cast succeeds.
    /// </summary>
    public class GH_IFCMaterialConstituentSet : GH_IFCMaterialDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialConstituentSet() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialConstituentSet(IfcMaterialConstituentSet a) : base(a) { }
        internal GH_IFCMaterialConstituentSet(GH_IFCMaterialConstituentSet a) : this(a.Value as IfcMaterialConstituentSet) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterialLayer, chosen by GH_IFCMaterialDefinition.Convert right after the
    /// IfcMaterial cast fails.
    /// </summary>
    public class GH_IFCMaterialLayer : GH_IFCMaterialDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialLayer() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialLayer(IfcMaterialLayer a) : base(a) { }
        internal GH_IFCMaterialLayer(GH_IFCMaterialLayer a) : this(a.Value as IfcMaterialLayer) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterialLayerSet. As a GH_IFCMaterialDefinition subclass it also exposes
    /// IfcMaterialSelect and the resource-object select of its base.
    /// </summary>
    public class GH_IFCMaterialLayerSet : GH_IFCMaterialDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialLayerSet() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialLayerSet(IfcMaterialLayerSet a) : base(a) { }
        internal GH_IFCMaterialLayerSet(GH_IFCMaterialLayerSet a) : this(a.Value as IfcMaterialLayerSet) { }
        #endregion
    }
    /// <summary>
    /// A material list is not a material definition, so it implements GH_IFCMaterialSelect itself
    /// instead of inheriting it.
    /// </summary>
    public class GH_IFCMaterialList : GH_IFCEntity, GH_IFCMaterialSelect {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialList() { }
        #endregion

        #region Casting
        /// <summary>
        /// Built by GH_IFCMaterial.Convert when the select is an IfcMaterialList. Because it
        /// inherits from GH_IFCEntity directly, it lacks the resource-object select that material
        /// definitions expose.
        /// </summary>
        internal GH_IFCMaterialList(IfcMaterialList a) : base(a) { }
        internal GH_IFCMaterialList(GH_IFCMaterialList a) : this(a.Value as IfcMaterialList) { }
        /// <summary> Returns underlying Value if it is IfcMaterialSelect </summary>
        public IfcMaterialSelect IfcMaterialSelect { get { return Value as IfcMaterialSelect; } }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterialLayerSetUsage under GH_IFCMaterialUsageDefinition rather than
    /// GH_IFCMaterialDefinition, so it has no IfcMaterialSelect property.
    /// </summary>
    public class GH_IFCMaterialLayerSetUsage : GH_IFCMaterialUsageDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialLayerSetUsage() { }
        #endregion

        #region Casting
        /// <summary>
        /// GH_IFCMaterialUsageDefinition.Convert creates it through this constructor when the
        /// second of its two casts succeeds.
        /// </summary>
        internal GH_IFCMaterialLayerSetUsage(IfcMaterialLayerSetUsage a) : base(a) { }
        internal GH_IFCMaterialLayerSetUsage(GH_IFCMaterialLayerSetUsage a) : this(a.Value as IfcMaterialLayerSetUsage) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterialProfile and overrides ToString so that a profile with a Value never
    /// displays as blank.
    /// </summary>
    public class GH_IFCMaterialProfile : GH_IFCMaterialDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialProfile() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialProfile(IfcMaterialProfile a) : base(a) { }
        internal GH_IFCMaterialProfile(GH_IFCMaterialProfile a) : this(a.Value as IfcMaterialProfile) { }
        #endregion

        /// <summary>
        /// Uses the base text when it has any. Only when that text is null or empty and Value is
        /// set does it substitute the fixed label. For example, an empty base string with a
        /// non-null Value returns IfcMaterialProfile, while an empty base string with a null Value
        /// is returned as is.
        /// </summary>
        public override string ToString() {
            string txt = base.ToString();
            if (string.IsNullOrEmpty(txt))
                if (Value != null)
                    txt = "IfcMaterialProfile";
            return txt;
        }
    }
    /// <summary>
    /// Wraps an IfcMaterialProfileSet. The base constructor accepts it as an IfcMaterialDefinition,
    /// so it inherits both select properties.
    /// </summary>
    public class GH_IFCMaterialProfileSet : GH_IFCMaterialDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialProfileSet() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialProfileSet(IfcMaterialProfileSet a) : base(a) { }
        internal GH_IFCMaterialProfileSet(GH_IFCMaterialProfileSet a) : this(a.Value as IfcMaterialProfileSet) { }
        #endregion
    }
    /// <summary>
    /// Root wrapper for material usage definitions, parallel to GH_IFCMaterialDefinition but
    /// implementing no select interface itself.
    /// </summary>
    public class GH_IFCMaterialUsageDefinition : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialUsageDefinition() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialUsageDefinition(IfcMaterialUsageDefinition a) : base(a) { }
        internal GH_IFCMaterialUsageDefinition(GH_IFCMaterialUsageDefinition a) : this(a.Value as IfcMaterialUsageDefinition) { }
        /// <summary>
        /// Tests the profile-set usage cast before the layer-set usage cast, then falls back to
        /// this base wrapper. Null input fails both casts and returns a
        /// GH_IFCMaterialUsageDefinition around null. GH_IFCMaterial.Convert reaches this method
        /// for usage selects.
        /// </summary>
        internal static GH_IFCMaterialUsageDefinition Convert(IfcMaterialUsageDefinition a) {
            IfcMaterialProfileSetUsage ipsu = a as IfcMaterialProfileSetUsage;
            if (ipsu != null)
                return new GH_IFCMaterialProfileSetUsage(ipsu);
            IfcMaterialLayerSetUsage ilsu = a as IfcMaterialLayerSetUsage;
            if (ilsu != null)
                return new GH_IFCMaterialLayerSetUsage(ilsu);
            return new GH_IFCMaterialUsageDefinition(a);
        }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMaterialProfileSetUsage, the first subtype GH_IFCMaterialUsageDefinition.Convert
    /// tries.
    /// </summary>
    public class GH_IFCMaterialProfileSetUsage : GH_IFCMaterialUsageDefinition {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMaterialProfileSetUsage() { }
        #endregion

        #region Casting
        internal GH_IFCMaterialProfileSetUsage(IfcMaterialProfileSetUsage a) : base(a) { }
        internal GH_IFCMaterialProfileSetUsage(GH_IFCMaterialProfileSetUsage a) : this(a.Value as IfcMaterialProfileSetUsage) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcMeasureWithUnit; the copy constructor yields a wrapper around null when the
    /// source's Value is some other type.
    /// </summary>
    public class GH_IFCMeasureWithUnit : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCMeasureWithUnit() { }
        #endregion

        #region Casting
        internal GH_IFCMeasureWithUnit(IfcMeasureWithUnit a) : base(a) { }
        internal GH_IFCMeasureWithUnit(GH_IFCMeasureWithUnit a) : this(a.Value as IfcMeasureWithUnit) { }
        #endregion
    }
    /// <summary>
    /// Named units and derived units both implement GH_IFCUnit without sharing a wrapper base
    /// class.
    /// </summary>
    public class GH_IFCNamedUnit : GH_IFCEntity, GH_IFCUnit{
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCNamedUnit() { }
        #endregion

        #region Casting
        internal GH_IFCNamedUnit(IfcNamedUnit a) : base(a) { }
        internal GH_IFCNamedUnit(GH_IFCNamedUnit a) : this(a.Value as IfcNamedUnit) { }
        /// <summary> Returns underlying Value if it is IfcUnit</summary>
        public IfcUnit IfcUnit { get { return Value as IfcUnit; } }
        /// <summary>
        /// Returns GH_IFCSIUnit when the named unit is an IfcSIUnit, and a plain GH_IFCNamedUnit
        /// otherwise. The return type stays GH_IFCNamedUnit, so callers keep the IfcUnit property
        /// either way.
        /// </summary>
        internal static GH_IFCNamedUnit Convert(IfcNamedUnit a) {
            IfcSIUnit si = a as IfcSIUnit;
            if (si != null)
                return new GH_IFCSIUnit(si);
            return new GH_IFCNamedUnit(a);
        }
        #endregion
    }
    /// <summary>
    /// SI unit wrapper that inherits GH_IFCUnit and the IfcUnit property from GH_IFCNamedUnit.
    /// </summary>
    public class GH_IFCSIUnit : GH_IFCNamedUnit {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCSIUnit() { }
        #endregion

        #region Casting
        internal GH_IFCSIUnit(IfcSIUnit a) : base(a) { }
        internal GH_IFCSIUnit(GH_IFCSIUnit a) : this(a.Value as IfcSIUnit) { }
        #endregion
    }
    /// <summary>
    /// Derived unit wrapper that implements GH_IFCUnit directly, with its own copy of the IfcUnit
    /// property.
    /// </summary>
    public class GH_IFCDerivedUnit : GH_IFCEntity, GH_IFCUnit {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCDerivedUnit() { }
        #endregion

        #region Casting
        internal GH_IFCDerivedUnit(IfcDerivedUnit a) : base(a) { }
        internal GH_IFCDerivedUnit(GH_IFCDerivedUnit a) : this(a.Value as IfcDerivedUnit) { }
        /// <summary> Returns underlying Value if it is IfcUnit</summary>
        public IfcUnit IfcUnit { get { return Value as IfcUnit; } }
        #endregion
    }
    /// <summary>
    /// Wraps one IfcDerivedUnitElement. It implements no unit interface, so it cannot stand where a
    /// GH_IFCUnit is expected.
    /// </summary>
    public class GH_IFCDerivedUnitElement : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCDerivedUnitElement() { }
        #endregion

        #region Casting
        internal GH_IFCDerivedUnitElement(IfcDerivedUnitElement a) : base(a) { }
        internal GH_IFCDerivedUnitElement(GH_IFCDerivedUnitElement a) : this(a.Value as IfcDerivedUnitElement) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcApplication with only the construction and copy pattern shared by every wrapper
    /// here.
    /// </summary>
    public class GH_IFCApplication : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCApplication() { }
        #endregion

        #region Casting
        internal GH_IFCApplication(IfcApplication a) : base(a) { }
        internal GH_IFCApplication(GH_IFCApplication a) : this(a.Value as IfcApplication) { }
        #endregion
    }
    public class GH_IFCOrganization : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCOrganization() { }
        #endregion

        #region Casting
        internal GH_IFCOrganization(IfcOrganization a) : base(a) { }
        internal GH_IFCOrganization(GH_IFCOrganization a) : this(a.Value as IfcOrganization) { }
        #endregion
    }
    public class GH_IFCPerson : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCPerson() { }
        #endregion

        #region Casting
        internal GH_IFCPerson(IfcPerson a) : base(a) { }
        internal GH_IFCPerson(GH_IFCPerson a) : this(a.Value as IfcPerson) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcPersonAndOrganization, kept separate from GH_IFCPerson and GH_IFCOrganization
    /// with no shared wrapper base.
    /// </summary>
    public class GH_IFCPersonAndOrganization : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCPersonAndOrganization() { }
        #endregion

        #region Casting
        internal GH_IFCPersonAndOrganization(IfcPersonAndOrganization a) : base(a) { }
        internal GH_IFCPersonAndOrganization(GH_IFCPersonAndOrganization a) : this(a.Value as IfcPersonAndOrganization) { }
        #endregion
    }
    public class GH_IFCAddress : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCAddress() { }
        #endregion

        #region Casting
        internal GH_IFCAddress(IfcAddress a) : base(a) { }
        internal GH_IFCAddress(GH_IFCAddress a) : this(a.Value as IfcAddress) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcColourRgbList. It derives from GH_IFCEntity, not GH_IFCColourSpecification, so
    /// GH_IFCColourSpecification.Convert never returns it.
    /// </summary>
    public class GH_IFCColourRgbList : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCColourRgbList() { }
        #endregion

        #region Casting
        internal GH_IFCColourRgbList(IfcColourRgbList a) : base(a) { }
        internal GH_IFCColourRgbList(GH_IFCColourRgbList a) : this(a.Value as IfcColourRgbList) { }
        #endregion
    }
    /// <summary>
    /// Style assignment wrapper; it shares GH_IFCStyle with GH_IFCPresentationStyle but not a
    /// wrapper base class.
    /// </summary>
    public class GH_IFCPresentationStyleAssignment : GH_IFCEntity, GH_IFCStyle {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCPresentationStyleAssignment() { }
        #endregion

        #region Casting
        internal GH_IFCPresentationStyleAssignment(IfcPresentationStyleAssignment a) : base(a) { }
        internal GH_IFCPresentationStyleAssignment(GH_IFCPresentationStyleAssignment a) : this(a.Value as IfcPresentationStyleAssignment) { }
        /// <summary>
        /// Re-casts Value to IfcStyleAssignmentSelect on each read; it returns null when Value does
        /// not implement it.
        /// </summary>
        public IfcStyleAssignmentSelect IfcStyleAssignment { get { return Value as IfcStyleAssignmentSelect; } }
        #endregion
    }
    public class GH_IFCPresentationStyle : GH_IFCEntity, GH_IFCStyle {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCPresentationStyle() { }
        #endregion

        #region Casting
        internal GH_IFCPresentationStyle(IfcPresentationStyle a) : base(a) { }
        internal GH_IFCPresentationStyle(GH_IFCPresentationStyle a) : this(a.Value as IfcPresentationStyle) { }
        public IfcStyleAssignmentSelect IfcStyleAssignment { get { return Value as IfcStyleAssignmentSelect; } }
        /// <summary>
        /// Returns GH_IFCSurfaceStyle for an IfcSurfaceStyle and a plain GH_IFCPresentationStyle
        /// otherwise, including for null input.
        /// </summary>
        internal static GH_IFCPresentationStyle Convert(IfcPresentationStyle a) {
            IfcSurfaceStyle iss = a as IfcSurfaceStyle;
            if (iss != null)
                return new GH_IFCSurfaceStyle(iss);
            return new GH_IFCPresentationStyle(a);
        }
        #endregion
    }
    /// <summary>
    /// Surface style wrapper that inherits GH_IFCStyle and the IfcStyleAssignment property from
    /// GH_IFCPresentationStyle.
    /// </summary>
    public class GH_IFCSurfaceStyle : GH_IFCPresentationStyle {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCSurfaceStyle() { }
        #endregion

        #region Casting
        internal GH_IFCSurfaceStyle(IfcSurfaceStyle a) : base(a) { }
        internal GH_IFCSurfaceStyle(GH_IFCSurfaceStyle a) : this(a.Value as IfcSurfaceStyle) { }
        #endregion
    }
    public class GH_IFCPresentationLayerAssignment : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCPresentationLayerAssignment() { }
        #endregion

        #region Casting
        internal GH_IFCPresentationLayerAssignment(IfcPresentationLayerAssignment a) : base(a) { }
        internal GH_IFCPresentationLayerAssignment(GH_IFCPresentationLayerAssignment a) : this(a.Value as IfcPresentationLayerAssignment) { }
        #endregion
    }
    public class GH_IFCSurfaceStyleShading : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCSurfaceStyleShading() { }
        /// <summary> Grasshopper Constructor </summary>
        /// <param name="r"> IfcSurfaceStyleShading object</param>
        public GH_IFCSurfaceStyleShading(IfcSurfaceStyleShading r) : base(r) { }
        #endregion

        #region Casting
        /// <summary>
        /// Copy constructor that chains to the IfcSurfaceStyleShading constructor above. That
        /// constructor is the one wrapping constructor in this file declared public rather than
        /// internal.
        /// </summary>
        internal GH_IFCSurfaceStyleShading(GH_IFCSurfaceStyleShading a) : this(a.Value as IfcSurfaceStyleShading) { }
        #endregion
    }
    public class GH_IFCSurfaceStyleRefraction : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCSurfaceStyleRefraction() { }
        #endregion

        #region Casting
        internal GH_IFCSurfaceStyleRefraction(IfcSurfaceStyleRefraction a) : base(a) { }
        internal GH_IFCSurfaceStyleRefraction(GH_IFCSurfaceStyleRefraction a) : this(a.Value as IfcSurfaceStyleRefraction) { }
        #endregion
    }
    /// <summary>
    /// Hatch style wrapper that, like GH_IFCColourRGB, can be passed where a GH_IFCFillStyleSelect
    /// is expected.
    /// </summary>
    public class GH_IFCExternallyDefinedHatchStyle : GH_IFCEntity, GH_IFCFillStyleSelect {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCExternallyDefinedHatchStyle() { }
        #endregion

        #region Casting
        internal GH_IFCExternallyDefinedHatchStyle(IfcExternallyDefinedHatchStyle a) : base(a) { }
        internal GH_IFCExternallyDefinedHatchStyle(GH_IFCExternallyDefinedHatchStyle a) : this(a.Value as IfcExternallyDefinedHatchStyle) { }
        /// <summary>
        /// Reached only through GH_IFCFillStyleSelect; null when Value is not a fill style select.
        /// </summary>
        IfcFillStyleSelect GH_IFCFillStyleSelect.IfcFillStyleSelect { get { return Value as IfcFillStyleSelect; } }
        #endregion
    }
    public class GH_IFCLagTime : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCLagTime() { }
        #endregion

        #region Casting
        internal GH_IFCLagTime(IfcLagTime a) : base(a) { }
        internal GH_IFCLagTime(GH_IFCLagTime a) : this(a.Value as IfcLagTime) { }
        #endregion
    }
    public class GH_IFCTaskTime : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCTaskTime() { }
        #endregion

        #region Casting
        internal GH_IFCTaskTime(IfcTaskTime a) : base(a) { }
        internal GH_IFCTaskTime(GH_IFCTaskTime a) : this(a.Value as IfcTaskTime) { }
        /// <summary>
        /// Compile-time constant equal to the text IfcTaskTime; nameof keeps it in step if that
        /// type is renamed.
        /// </summary>
        internal const string sTypeName = nameof(IfcTaskTime);
        #endregion
    }
    public class GH_IFCWorkTime : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCWorkTime() { }
        #endregion

        #region Casting
        internal GH_IFCWorkTime(IfcWorkTime a) : base(a) { }
        internal GH_IFCWorkTime(GH_IFCWorkTime a) : this(a.Value as IfcWorkTime) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcRecurrencePattern; like the other scheduling wrappers, it adds no members beyond
    /// its constructors.
    /// </summary>
    public class GH_IFCRecurrencePattern : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCRecurrencePattern() { }
        #endregion

        #region Casting
        internal GH_IFCRecurrencePattern(IfcRecurrencePattern a) : base(a) { }
        internal GH_IFCRecurrencePattern(GH_IFCRecurrencePattern a) : this(a.Value as IfcRecurrencePattern) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcRelSpaceBoundary. Its two internal constructors are declared in reverse order,
    /// which has no effect on overload resolution.
    /// </summary>
    public class GH_IFCRelSpaceBoundary : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCRelSpaceBoundary() { }
        #endregion

        #region Casting
        internal GH_IFCRelSpaceBoundary(GH_IFCRelSpaceBoundary a) : this(a.Value as IfcRelSpaceBoundary) { }
        internal GH_IFCRelSpaceBoundary(IfcRelSpaceBoundary a) : base(a) { }
        #endregion
    }
    /// <summary>
    /// Wraps an IfcTimePeriod, following the same pattern of parameterless, direct and copy
    /// constructors.
    /// </summary>
    public class GH_IFCTimePeriod : GH_IFCEntity {
        #region construction
        /// <summary> Grasshopper Constructor </summary>
        public GH_IFCTimePeriod() { }
        #endregion

        #region Casting
        internal GH_IFCTimePeriod(IfcTimePeriod a) : base(a) { }
        internal GH_IFCTimePeriod(GH_IFCTimePeriod a) : this(a.Value as IfcTimePeriod) { }
        #endregion
    }
}
