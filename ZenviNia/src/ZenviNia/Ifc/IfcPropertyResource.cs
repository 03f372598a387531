/*
 * Models IFC properties, property sets, predefined door and window sets and property templates,
 * and reads and writes them as STEP records, JSON objects and XML elements. Each class writes its
 * attributes in BuildStringSTEP and reads them back in ParseStep in the same order, each Strip
 * call advancing a shared position through the record text. Release checks add or drop attributes
 * that exist only from IFC4 on. Property sets, complex properties and both kinds of template key
 * their members by name in dictionaries and record themselves in each member's back-reference set,
 * and a member's ParseStep rekeys those dictionaries once its name is read. Typed Pset classes map
 * named accessors onto single and enumerated value properties of one set through shared get and
 * set helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Every parseEnum call here passes the NOTDEFINED member as its fallback. The table and
	/// template writers turn NOTDEFINED into '$', while the door and window panel writers emit it
	/// as '.NOTDEFINED.'. Member order also matters: when Enum.TryParse fails in the JSON and XML
	/// readers, it leaves the zero member, READWRITE for this enum.
	/// </summary>
	public enum IfcStateEnum { READWRITE, READONLY, LOCKED, READWRITELOCKED, READONLYLOCKED, NOTDEFINED }; // NOTDEFINED: unset
	/// <summary>
	/// The zero member, P_SINGLEVALUE, is what a failed Enum.TryParse leaves in the template's JSON
	/// and XML readers. The writers emit NOTDEFINED as '$' in STEP and by name in JSON and XML.
	/// </summary>
	public enum IfcSimplePropertyTemplateTypeEnum { P_SINGLEVALUE, P_ENUMERATEDVALUE, P_BOUNDEDVALUE, P_LISTVALUE, P_TABLEVALUE, P_REFERENCEVALUE, Q_LENGTH, Q_AREA, Q_VOLUME, Q_COUNT, Q_WEIGHT, Q_TIME, Q_NUMBER, NOTDEFINED };
	/// <summary>
	/// Written as '$' in STEP when NOTDEFINED, otherwise as '.NAME.', e.g.
	/// '.PSET_OCCURRENCEDRIVEN.'. A failed read in JSON or XML leaves PSET_TYPEDRIVENONLY, the zero
	/// member.
	/// </summary>
	public enum IfcPropertySetTemplateTypeEnum { PSET_TYPEDRIVENONLY, PSET_TYPEDRIVENOVERRIDE, PSET_OCCURRENCEDRIVEN, PSET_PERFORMANCEDRIVEN, QTO_TYPEDRIVENONLY, QTO_TYPEDRIVENOVERRIDE, QTO_OCCURRENCEDRIVEN, NOTDEFINED };
	public enum IfcComplexPropertyTemplateTypeEnum { P_COMPLEX, Q_COMPLEX, NOTDEFINED };
	/// <summary>
	/// The table value writes this only from IFC4 on, as '$' for NOTDEFINED or '.LOG_LOG.' style
	/// otherwise. A failed TryParse in its JSON or XML reader leaves LINEAR, the zero member.
	/// </summary>
	public enum IfcCurveInterpolationEnum { LINEAR, LOG_LINEAR, LOG_LOG, NOTDEFINED };
	/// <summary>
	/// Door panel records always carry this as '.NAME.', NOTDEFINED included. A failed TryParse in
	/// JSON or XML reading leaves SWINGING.
	/// </summary>
	public enum IfcDoorPanelOperationEnum { SWINGING, DOUBLE_ACTING, SLIDING, FOLDING, REVOLVING, ROLLINGUP, FIXEDPANEL, USERDEFINED, NOTDEFINED };
	public enum IfcDoorPanelPositionEnum { LEFT, MIDDLE, RIGHT, NOTDEFINED };
	/// <summary>
	/// Window panel records always write this as '.NAME.', NOTDEFINED included. A failed TryParse
	/// in JSON or XML reading leaves SIDEHUNGRIGHTHAND.
	/// </summary>
	public enum IfcWindowPanelOperationEnum { SIDEHUNGRIGHTHAND, SIDEHUNGLEFTHAND, TILTANDTURNRIGHTHAND, TILTANDTURNLEFTHAND, TOPHUNG, BOTTOMHUNG, PIVOTHORIZONTAL, PIVOTVERTICAL, SLIDINGHORIZONTAL, SLIDINGVERTICAL, REMOVABLECASEMENT, FIXEDCASEMENT, OTHEROPERATION, NOTDEFINED };
	public enum IfcWindowPanelPositionEnum { LEFT, MIDDLE, RIGHT, BOTTOM, TOP, NOTDEFINED };

	/// <summary>
	/// What a property reference value refers to (IfcObjectReferenceSelect): a material, person,
	/// address, table, classification reference... held as the entity.
	/// </summary>
	public interface IfcObjectReferenceSelect : IBaseClassIfc { }

	#region Properties
	/// <summary>
	/// The common base of properties, enumerations and predefined and extended properties (IFC4).
	/// </summary>
	[Serializable]
	public abstract partial class IfcPropertyAbstraction : BaseClassIfc, IfcResourceObjectSelect
	{
		protected IfcPropertyAbstraction() : base() { }
		protected IfcPropertyAbstraction(DatabaseIfc db) : base(db) { }
		protected IfcPropertyAbstraction(DatabaseIfc db, IfcPropertyAbstraction p) : base(db, p) { }
	}

	/// <summary>
	/// A property: its Name and Specification (the Description of IFC2x3 and IFC4). The sets and
	/// complex properties holding it are in PartOfPset and PartOfComplex.
	/// </summary>
	[Serializable]
	public abstract partial class IfcProperty : IfcPropertyAbstraction
	{
		/// <summary>
		/// Both strings start empty, and the setters turn null into empty, so the writers test
		/// IsNullOrEmpty. Name is always quoted in STEP, while an empty Specification becomes '$'.
		/// </summary>
		internal string mName = "", mSpecification = "";
		/// <summary>
		/// AddProperty of IfcPropertySet fills this set, and ReplaceOrAddProperty and setValue
		/// remove from it. ParseStep walks it to rekey each holding set once the name is known.
		/// </summary>
		internal SET<IfcPropertySet> mPartOfPset = new SET<IfcPropertySet>();
		/// <summary>
		/// Only IfcComplexProperty.AddProperty adds to this, and no public accessor exposes it.
		/// ParseStep reads it to rekey complex properties the same way as sets.
		/// </summary>
		internal SET<IfcComplexProperty> mPartOfComplex = new SET<IfcComplexProperty>();
		/// <summary>
		/// Renaming only changes mName. Sets and complex properties already holding the property
		/// keep the key they stored it under, so FindProperty with the new name misses it until it
		/// is added again.
		/// </summary>
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Specification { get { return mSpecification; } set { mSpecification = value == null ? "" : value; } }
		public SET<IfcPropertySet> PartOfPset { get { return mPartOfPset; } }

		protected IfcProperty() : base() { }
		protected IfcProperty(DatabaseIfc db, string name) : base(db) { Name = name; }
		/// <summary>
		/// Only the two strings are copied. The back-reference sets of the new property start empty
		/// and fill when a container adds it.
		/// </summary>
		protected IfcProperty(DatabaseIfc db, IfcProperty p, DuplicateOptions options) : base(db, p) { mName = p.mName; mSpecification = p.mSpecification; }

		/// <summary>
		/// The two leading attributes of every property record. For Name 'Width' with no
		/// Specification this gives 'Width',$ and subclasses append their own attributes after a
		/// further comma. An empty Name is still written as two quotes, never '$'.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return "'" + ParserSTEP.Encode(mName) + "'," + (string.IsNullOrEmpty(mSpecification) ? "$" : "'" + ParserSTEP.Encode(mSpecification) + "'");
		}
		/// <summary>
		/// A set read before this property holds it under its instance number until its name is
		/// read.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Name and Specification come first in every property record, so subclasses call this
			// before stripping their own attributes. Changing the read order would misalign every
			// later Strip call.
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mSpecification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// These loops must follow the two reads so that Rekey receives the decoded name.
			// Complex properties are rekeyed through mPartOfComplex in the same way as sets
			// through mPartOfPset.
			foreach (IfcPropertySet pset in mPartOfPset)
				ParserIfc.Rekey(pset.mHasProperties, this, mName);
			foreach (IfcComplexProperty complex in mPartOfComplex)
				ParserIfc.Rekey(complex.mHasProperties, this, mName);
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			// Adds equality of name and specification to the base test, using string.Compare,
			// which is case-sensitive and culture-aware. Two properties differing only in letter
			// case do not match.
			return base.IsEquivalentTo(other, tol) && string.Compare(((IfcProperty)other).mName, mName) == 0 && string.Compare(((IfcProperty)other).mSpecification, mSpecification) == 0;
		}
	}

	[Serializable]
	public abstract partial class IfcSimpleProperty : IfcProperty
	{
		protected IfcSimpleProperty() : base() { }
		protected IfcSimpleProperty(DatabaseIfc db, string name) : base(db, name) { }
		protected IfcSimpleProperty(DatabaseIfc db, IfcSimpleProperty p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Shared by the property, enumeration and template writers. A unit with StepId 12 becomes
		/// '#12', and no unit becomes '$'.
		/// </summary>
		internal static string writeUnit(IfcUnit unit) { return unit == null ? "$" : "#" + unit.StepId; }
	}

	[Serializable]
	public partial class IfcPropertySingleValue : IfcSimpleProperty
	{
		internal IfcValue mNominalValue = null;
		/// <summary>
		/// A null unit is written as '$' through writeUnit.
		/// </summary>
		internal IfcUnit mUnit = null;
		public IfcValue NominalValue { get { return mNominalValue; } set { mNominalValue = value; } }
		public IfcUnit Unit { get { return mUnit; } set { mUnit = value; } }

		internal IfcPropertySingleValue() : base() { }
		/// <summary>
		/// The nominal value is assigned as held. The unit goes through the factory's Duplicate for
		/// db, and a null unit stays null without a Duplicate call.
		/// </summary>
		internal IfcPropertySingleValue(DatabaseIfc db, IfcPropertySingleValue p, DuplicateOptions options) : base(db, p, options)
		{
			mNominalValue = p.mNominalValue;
			if (p.mUnit != null)
				mUnit = db.Factory.Duplicate(p.mUnit, options);
		}
		public IfcPropertySingleValue(DatabaseIfc db, string name, IfcValue value) : base(db, name) { mNominalValue = value; }
		public IfcPropertySingleValue(DatabaseIfc db, string name, IfcValue value, IfcUnit unit) : this(db, name, value) { mUnit = unit; }
		/// <summary>
		/// Appends the new instance number to ids once construction has finished, so ids must be
		/// non-null. The set constructor taking ids tests for null, but this one does not.
		/// </summary>
		public IfcPropertySingleValue(DatabaseIfc db, string name, IfcValue value, List<int> ids) : this(db, name, value) { ids.Add(StepId); }

		/// <summary>
		/// Record order is name, specification, nominal value, unit. With Name 'Span', no
		/// specification and no unit this reads 'Span',$,&lt;value&gt;,$ where &lt;value&gt; is the
		/// text ParserIfc.ValueToString gives.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + ParserIfc.ValueToString(mNominalValue) + "," + writeUnit(mUnit);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The value is stripped before the unit link, mirroring BuildStringSTEP. Swapping
			// these reads would hand the unit link to StripValue.
			mNominalValue = ParserIfc.StripValue(str, ref pos, len);
			// The unit link's instance number is resolved through the dictionary of instances
			// parsed so far.
			mUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			if (!base.IsEquivalentTo(other, tol))
				return false;
			IfcPropertySingleValue o = other as IfcPropertySingleValue;
			// Values compare by the text ValueToString produces for each, so two value objects
			// with the same text are equal. Units compare by reference: two distinct unit
			// instances never match here, even when alike.
			return string.Compare(ParserIfc.ValueToString(o.mNominalValue), ParserIfc.ValueToString(mNominalValue)) == 0 && o.mUnit == mUnit;
		}
	}

	[Serializable]
	public partial class IfcPropertyEnumeratedValue : IfcSimpleProperty
	{
		/// <summary>
		/// Starts empty. BuildStringSTEP writes an empty list as '$', and ParseStep appends to
		/// whatever is already here.
		/// </summary>
		internal List<IfcValue> mEnumerationValues = new List<IfcValue>();
		internal IfcPropertyEnumeration mEnumerationReference = null;
		public List<IfcValue> EnumerationValues { get { return mEnumerationValues; } }
		public IfcPropertyEnumeration EnumerationReference { get { return mEnumerationReference; } set { mEnumerationReference = value; } }

		internal IfcPropertyEnumeratedValue() : base() { }
		internal IfcPropertyEnumeratedValue(DatabaseIfc db, IfcPropertyEnumeratedValue p, DuplicateOptions options) : base(db, p, options)
		{
			// AddRange gives this copy its own list, so adding or removing values later does not
			// touch the source's list. The enumeration reference is duplicated into db only when
			// present.
			mEnumerationValues.AddRange(p.mEnumerationValues);
			if (p.mEnumerationReference != null)
				mEnumerationReference = db.Factory.Duplicate(p.mEnumerationReference, options);
		}
		public IfcPropertyEnumeratedValue(DatabaseIfc db, string name, IEnumerable<IfcValue> values) : base(db, name) { mEnumerationValues.AddRange(values); }

		/// <summary>
		/// Record order is name, specification, value list, enumeration reference link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The values are optional in IFC4, one at least in IFC2x3.
			return base.BuildStringSTEP(release) + "," + (mEnumerationValues.Count == 0 ? "$" : ParserIfc.ValuesToString(mEnumerationValues)) + "," + IfcRelationship.writeLink(mEnumerationReference);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Stripped values are appended rather than replacing the list, so parsing into an
			// instance that already holds values accumulates them.
			mEnumerationValues.AddRange(ParserIfc.StripListValue(str, ref pos, len));
			mEnumerationReference = IfcRelationship.link<IfcPropertyEnumeration>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcPropertyEnumeration : IfcPropertyAbstraction
	{
		internal string mName = "";
		internal List<IfcValue> mEnumerationValues = new List<IfcValue>();
		internal IfcUnit mUnit = null;
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public List<IfcValue> EnumerationValues { get { return mEnumerationValues; } }
		public IfcUnit Unit { get { return mUnit; } set { mUnit = value; } }

		internal IfcPropertyEnumeration() : base() { }
		/// <summary>
		/// Copies the name and values into a new list. The unit is duplicated into db only when
		/// present.
		/// </summary>
		internal IfcPropertyEnumeration(DatabaseIfc db, IfcPropertyEnumeration p, DuplicateOptions options) : base(db, p)
		{
			mName = p.mName;
			mEnumerationValues.AddRange(p.mEnumerationValues);
			if (p.mUnit != null)
				mUnit = db.Factory.Duplicate(p.mUnit, options);
		}
		public IfcPropertyEnumeration(DatabaseIfc db, string name, IEnumerable<IfcValue> values) : base(db) { Name = name; mEnumerationValues.AddRange(values); }

		/// <summary>
		/// Unlike IfcPropertyEnumeratedValue, this writer hands even an empty value list to
		/// ValuesToString without a '$' check. The name is quoted even when empty, while a missing
		/// unit becomes '$'.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return "'" + ParserSTEP.Encode(mName) + "'," + ParserIfc.ValuesToString(mEnumerationValues) + "," + IfcSimpleProperty.writeUnit(mUnit);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Name, values and unit are read in the order BuildStringSTEP writes them. Values are
			// appended to the existing list.
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mEnumerationValues.AddRange(ParserIfc.StripListValue(str, ref pos, len));
			mUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcPropertyBoundedValue : IfcSimpleProperty
	{
		/// <summary>
		/// Any of the three may stay null. They are passed to ValueToString as held, and the JSON
		/// writer skips nulls.
		/// </summary>
		internal IfcValue mUpperBoundValue = null, mLowerBoundValue = null, mSetPointValue = null;
		internal IfcUnit mUnit = null;
		public IfcValue UpperBoundValue { get { return mUpperBoundValue; } set { mUpperBoundValue = value; } }
		public IfcValue LowerBoundValue { get { return mLowerBoundValue; } set { mLowerBoundValue = value; } }
		public IfcValue SetPointValue { get { return mSetPointValue; } set { mSetPointValue = value; } }
		public IfcUnit Unit { get { return mUnit; } set { mUnit = value; } }

		internal IfcPropertyBoundedValue() : base() { }
		internal IfcPropertyBoundedValue(DatabaseIfc db, IfcPropertyBoundedValue p, DuplicateOptions options) : base(db, p, options)
		{
			mUpperBoundValue = p.mUpperBoundValue;
			mLowerBoundValue = p.mLowerBoundValue;
			mSetPointValue = p.mSetPointValue;
			if (p.mUnit != null)
				mUnit = db.Factory.Duplicate(p.mUnit, options);
		}
		/// <summary>
		/// Starts with no bounds, set point or unit. Callers fill them through the properties.
		/// </summary>
		public IfcPropertyBoundedValue(DatabaseIfc db, string name) : base(db, name) { }

		/// <summary>
		/// SetPointValue came with IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The upper bound is written before the lower. Before IFC4 the record ends after the
			// unit, e.g. 'Range',$,<upper>,<lower>,$ ; from IFC4 a set point follows as
			// ...,$,<setpoint>.
			return base.BuildStringSTEP(release) + "," + ParserIfc.ValueToString(mUpperBoundValue) + "," + ParserIfc.ValueToString(mLowerBoundValue) + "," + writeUnit(mUnit) +
				(release < ReleaseVersion.IFC4 ? "" : "," + ParserIfc.ValueToString(mSetPointValue));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUpperBoundValue = ParserIfc.StripValue(str, ref pos, len);
			mLowerBoundValue = ParserIfc.StripValue(str, ref pos, len);
			mUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// Only IFC4 records carry a set point, so the release decides whether one more value
			// is stripped after the unit link.
			if (release >= ReleaseVersion.IFC4)
				mSetPointValue = ParserIfc.StripValue(str, ref pos, len);
		}
	}

	[Serializable]
	public partial class IfcPropertyListValue : IfcSimpleProperty
	{
		internal List<IfcValue> mListValues = new List<IfcValue>();
		internal IfcUnit mUnit = null;
		public List<IfcValue> ListValues { get { return mListValues; } }
		public IfcUnit Unit { get { return mUnit; } set { mUnit = value; } }

		internal IfcPropertyListValue() : base() { }
		internal IfcPropertyListValue(DatabaseIfc db, IfcPropertyListValue p, DuplicateOptions options) : base(db, p, options)
		{
			// The list is copied into this instance's own list, and the unit is duplicated into db
			// only when present.
			mListValues.AddRange(p.mListValues);
			if (p.mUnit != null)
				mUnit = db.Factory.Duplicate(p.mUnit, options);
		}
		public IfcPropertyListValue(DatabaseIfc db, string name, IEnumerable<IfcValue> values) : base(db, name) { mListValues.AddRange(values); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// An empty list is written as '$' for every release, and the unit link follows.
			return base.BuildStringSTEP(release) + "," + (mListValues.Count == 0 ? "$" : ParserIfc.ValuesToString(mListValues)) + "," + writeUnit(mUnit);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Values are appended after base parsing, then the unit link is resolved.
			mListValues.AddRange(ParserIfc.StripListValue(str, ref pos, len));
			mUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcPropertyTableValue : IfcSimpleProperty
	{
		/// <summary>
		/// Both lists start empty. Their '$' handling in STEP depends on the release, see
		/// BuildStringSTEP.
		/// </summary>
		internal List<IfcValue> mDefiningValues = new List<IfcValue>(), mDefinedValues = new List<IfcValue>();
		internal string mExpression = "";
		internal IfcUnit mDefiningUnit = null, mDefinedUnit = null;
		/// <summary>
		/// NOTDEFINED stands for no interpolation. From IFC4 it is written as '$', and before IFC4
		/// the attribute is left out entirely.
		/// </summary>
		internal IfcCurveInterpolationEnum mCurveInterpolation = IfcCurveInterpolationEnum.NOTDEFINED;
		public List<IfcValue> DefiningValues { get { return mDefiningValues; } }
		public List<IfcValue> DefinedValues { get { return mDefinedValues; } }
		public string Expression { get { return mExpression; } set { mExpression = value == null ? "" : value; } }
		public IfcUnit DefiningUnit { get { return mDefiningUnit; } set { mDefiningUnit = value; } }
		public IfcUnit DefinedUnit { get { return mDefinedUnit; } set { mDefinedUnit = value; } }
		public IfcCurveInterpolationEnum CurveInterpolation { get { return mCurveInterpolation; } set { mCurveInterpolation = value; } }

		internal IfcPropertyTableValue() : base() { }
		/// <summary>
		/// Lists are copied into new lists and both units are duplicated into db only when present.
		/// Expression and interpolation are copied as held.
		/// </summary>
		internal IfcPropertyTableValue(DatabaseIfc db, IfcPropertyTableValue p, DuplicateOptions options) : base(db, p, options)
		{
			mDefiningValues.AddRange(p.mDefiningValues);
			mDefinedValues.AddRange(p.mDefinedValues);
			mExpression = p.mExpression;
			if (p.mDefiningUnit != null)
				mDefiningUnit = db.Factory.Duplicate(p.mDefiningUnit, options);
			if (p.mDefinedUnit != null)
				mDefinedUnit = db.Factory.Duplicate(p.mDefinedUnit, options);
			mCurveInterpolation = p.mCurveInterpolation;
		}
		public IfcPropertyTableValue(DatabaseIfc db, string name) : base(db, name) { }

		/// <summary>
		/// The values are optional and CurveInterpolation exists from IFC4 on.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 an empty list still goes to ValuesToString; from IFC4 it becomes '$'.
			// Example for IFC4 with name 'T', no values, no expression, no units and LINEAR:
			// 'T',$,$,$,$,$,$,.LINEAR.
			string result = base.BuildStringSTEP(release) + "," + (mDefiningValues.Count == 0 && release >= ReleaseVersion.IFC4 ? "$" : ParserIfc.ValuesToString(mDefiningValues)) + "," +
				(mDefinedValues.Count == 0 && release >= ReleaseVersion.IFC4 ? "$" : ParserIfc.ValuesToString(mDefinedValues)) + "," +
				(string.IsNullOrEmpty(mExpression) ? "$" : "'" + ParserSTEP.Encode(mExpression) + "'") + "," + writeUnit(mDefiningUnit) + "," + writeUnit(mDefinedUnit);
			// The interpolation attribute exists only from IFC4, so earlier releases end the
			// record after the defined unit.
			return release < ReleaseVersion.IFC4 ? result : result + "," + (mCurveInterpolation == IfcCurveInterpolationEnum.NOTDEFINED ? "$" : "." + mCurveInterpolation.ToString() + ".");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read order is defining values, defined values, expression, defining unit and defined
			// unit, then interpolation for IFC4. Both lists are appended to.
			mDefiningValues.AddRange(ParserIfc.StripListValue(str, ref pos, len));
			mDefinedValues.AddRange(ParserIfc.StripListValue(str, ref pos, len));
			mExpression = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDefiningUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mDefinedUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			if (release >= ReleaseVersion.IFC4)
				mCurveInterpolation = IfcProduct.parseEnum(str, ref pos, len, IfcCurveInterpolationEnum.NOTDEFINED);
		}
	}

	[Serializable]
	public partial class IfcPropertyReferenceValue : IfcSimpleProperty
	{
		internal string mUsageName = "";
		/// <summary>
		/// May be null. The writer refuses to write a record without it before IFC4.
		/// </summary>
		internal IfcObjectReferenceSelect mPropertyReference = null;
		public string UsageName { get { return mUsageName; } set { mUsageName = value == null ? "" : value; } }
		public IfcObjectReferenceSelect PropertyReference { get { return mPropertyReference; } set { mPropertyReference = value; } }

		internal IfcPropertyReferenceValue() : base() { }
		internal IfcPropertyReferenceValue(DatabaseIfc db, IfcPropertyReferenceValue p, DuplicateOptions options) : base(db, p, options)
		{
			mUsageName = p.mUsageName;
			// The reference is duplicated through the factory as the select interface, and only
			// when present.
			if (p.mPropertyReference != null)
				mPropertyReference = db.Factory.Duplicate(p.mPropertyReference, options);
		}
		public IfcPropertyReferenceValue(DatabaseIfc db, string name, IfcObjectReferenceSelect reference) : base(db, name) { mPropertyReference = reference; }

		/// <summary>
		/// The reference is mandatory before IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4 && mPropertyReference == null)
				return null;
			// The select is written through its BaseClassIfc form, and an empty UsageName becomes
			// '$'. Example with usage 'Owner' and a referenced instance #5:
			// <name>,<spec>,'Owner',#5 assuming writeLink's '#' form.
			return base.BuildStringSTEP(release) + "," + (string.IsNullOrEmpty(mUsageName) ? "$" : "'" + ParserSTEP.Encode(mUsageName) + "'") + "," + IfcRelationship.writeLink(mPropertyReference as BaseClassIfc);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUsageName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The link is resolved as the select interface, so any parsed entity implementing it
			// is accepted.
			mPropertyReference = IfcRelationship.link<IfcObjectReferenceSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// Properties held together under a usage name; each property knows it in PartOfComplex.
	/// </summary>
	[Serializable]
	public partial class IfcComplexProperty : IfcProperty
	{
		internal string mUsageName = "";
		/// <summary>
		/// Keyed by ParserIfc.NameKey of each property's name. Assigning through the indexer means
		/// a later property with the same key replaces the earlier dictionary entry.
		/// </summary>
		internal Dictionary<string, IfcProperty> mHasProperties = new Dictionary<string, IfcProperty>();
		public string UsageName { get { return mUsageName; } set { mUsageName = value == null ? "" : value; } }
		public Dictionary<string, IfcProperty> HasProperties { get { return mHasProperties; } }

		internal IfcComplexProperty() : base() { }
		/// <summary>
		/// Each member is duplicated into db, then added through AddProperty, so the copies record
		/// the new complex in their PartOfComplex.
		/// </summary>
		internal IfcComplexProperty(DatabaseIfc db, IfcComplexProperty p, DuplicateOptions options) : base(db, p, options)
		{
			mUsageName = p.mUsageName;
			foreach (IfcProperty property in p.mHasProperties.Values)
				AddProperty(db.Factory.Duplicate(property, options));
		}
		public IfcComplexProperty(DatabaseIfc db, string name, string usageName, IEnumerable<IfcProperty> properties) : base(db, name)
		{
			// The UsageName setter turns null into empty. The properties are then added in
			// sequence order.
			UsageName = usageName;
			foreach (IfcProperty property in properties)
				AddProperty(property);
		}
		/// <summary>
		/// property must be non-null, since its Name is read at once. The Contains check keeps one
		/// back-reference per complex even when the same property is added twice.
		/// </summary>
		public void AddProperty(IfcProperty property)
		{
			mHasProperties[ParserIfc.NameKey(property.Name, property)] = property;
			if (!property.mPartOfComplex.Contains(this))
				property.mPartOfComplex.Add(this);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// UsageName is always quoted, even when empty, unlike the template writers. The
			// members follow as a STEP set of links taken from the dictionary values.
			return base.BuildStringSTEP(release) + ",'" + ParserSTEP.Encode(mUsageName) + "'," + IfcRelationship.writeSet(mHasProperties.Values);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUsageName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Members go through AddProperty, so each records this complex. Their own ParseStep
			// later rekeys this dictionary by name if they had no name yet.
			foreach (IfcProperty property in IfcRelationship.links<IfcProperty>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)))
				AddProperty(property);
		}
	}
	#endregion

	#region Property definitions
	/// <summary>
	/// Property sets and templates: the library or project declaring them (HasContext) and what is
	/// associated with them (HasAssociations).
	/// </summary>
	[Serializable]
	public abstract partial class IfcPropertyDefinition : IfcRoot, IfcDefinitionSelect
	{
		internal IfcRelDeclares mHasContext = null;
		/// <summary>
		/// Association relationships are kept here. The duplicate constructor walks this set to
		/// attach the copy to duplicated associations.
		/// </summary>
		internal SET<IfcRelAssociates> mHasAssociations = new SET<IfcRelAssociates>();
		public IfcRelDeclares HasContext { get { return mHasContext; } }
		public SET<IfcRelAssociates> HasAssociations { get { return mHasAssociations; } }

		protected IfcPropertyDefinition() : base() { }
		protected IfcPropertyDefinition(DatabaseIfc db) : base(db) { }
		protected IfcPropertyDefinition(DatabaseIfc db, IfcPropertyDefinition p, DuplicateOptions options) : base(db, p, options)
		{
			// Each association is duplicated with a fresh copy of the options whose
			// DuplicateDownstream is false, so the caller's options object is left unchanged. The
			// new definition is then added to the duplicate's RelatedObjects.
			foreach (IfcRelAssociates associates in p.mHasAssociations)
				db.Factory.Duplicate(associates, new DuplicateOptions(options) { DuplicateDownstream = false }).RelatedObjects.Add(this);
		}
	}

	/// <summary>
	/// A set of properties or quantities; the relationships relating it to objects are in
	/// DefinesOccurrence.
	/// </summary>
	[Serializable]
	public abstract partial class IfcPropertySetDefinition : IfcPropertyDefinition
	{
		/// <summary>
		/// Relationships defining objects by this set. RelateObjectDefinition searches here for one
		/// to reuse.
		/// </summary>
		internal SET<IfcRelDefinesByProperties> mDefinesOccurrence = new SET<IfcRelDefinesByProperties>();
		public SET<IfcRelDefinesByProperties> DefinesOccurrence { get { return mDefinesOccurrence; } }
		/// <summary>
		/// The types holding this set in HasPropertySets.
		/// </summary>
		public IEnumerable<IfcTypeObject> DefinesType { get { return mDatabase == null ? Enumerable.Empty<IfcTypeObject>() : mDatabase.OfType<IfcTypeObject>().Where(x => x.mHasPropertySets.Contains(this)); } }

		protected IfcPropertySetDefinition() : base() { }
		/// <summary>
		/// The name is assigned through the IfcRoot Name property after the base constructor has
		/// run.
		/// </summary>
		protected IfcPropertySetDefinition(DatabaseIfc db, string name) : base(db) { Name = name; }
		protected IfcPropertySetDefinition(DatabaseIfc db, IfcPropertySetDefinition p, DuplicateOptions options) : base(db, p, options) { }

		/// <summary>
		/// The object is defined by this set: added to the set's relationship, made when there is
		/// none.
		/// </summary>
		public void RelateObjectDefinition(IfcObjectDefinition obj)
		{
			// A null object is ignored without error.
			if (obj == null)
				return;
			// Type objects hold their sets directly, so AddPropertySet takes the set and no
			// relationship is created or changed.
			if (obj is IfcTypeObject type)
			{
				type.AddPropertySet(this);
				return;
			}
			// Only a relationship whose relating definitions number exactly one is reused. One
			// relating several sets is skipped, so an object meant for this set alone does not
			// join a grouped relationship.
			IfcRelDefinesByProperties rel = mDefinesOccurrence.FirstOrDefault(x => x.mRelatingPropertyDefinition.Count == 1);
			// With no reusable relationship a new one relating obj and this set is built. An
			// object already in the reused relationship is not added a second time.
			if (rel == null)
				new IfcRelDefinesByProperties(obj, this);
			else if (!rel.mRelatedObjects.Contains(obj))
				rel.RelatedObjects.Add(obj);
		}
	}

	/// <summary>
	/// Properties by name; each property knows the set in PartOfPset.
	/// </summary>
	[Serializable]
	public partial class IfcPropertySet : IfcPropertySetDefinition
	{
		/// <summary>
		/// Keys come from ParserIfc.NameKey of each property's name. ParserIfc.Rekey moves an entry
		/// to the property's name once it is parsed.
		/// </summary>
		internal Dictionary<string, IfcProperty> mHasProperties = new Dictionary<string, IfcProperty>();
		public Dictionary<string, IfcProperty> HasProperties { get { return mHasProperties; } }

		internal IfcPropertySet() : base() { }
		internal IfcPropertySet(DatabaseIfc db, IfcPropertySet s, DuplicateOptions options) : base(db, s, options)
		{
			// Each property is duplicated into db and added, so the copies carry the new set, not
			// the source, in their PartOfPset.
			foreach (IfcProperty property in s.mHasProperties.Values)
				AddProperty(db.Factory.Duplicate(property, options));
		}
		/// <summary>
		/// Creates an empty set, which writes no STEP record until a property is added.
		/// </summary>
		public IfcPropertySet(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>
		/// A new set of the name defining the object (held by it when a type).
		/// </summary>
		public IfcPropertySet(IfcObjectDefinition obj, string name) : base(obj.Database, name) { RelateObjectDefinition(obj); }
		/// <summary>
		/// The property of the name; one set takes the place of the property of its name.
		/// </summary>
		public IfcProperty this[string name] { get { return FindProperty(name); } set { ReplaceOrAddProperty(value); } }
		/// <summary>
		/// The database is taken from the property, so property must be non-null.
		/// </summary>
		public IfcPropertySet(string name, IfcProperty property) : base(property.Database, name) { AddProperty(property); }
		/// <summary>
		/// The set is built and given the property before it is related, so a type object receives
		/// a set that already holds it.
		/// </summary>
		public IfcPropertySet(IfcObjectDefinition relatedObject, string name, IfcProperty property) : this(name, property) { RelateObjectDefinition(relatedObject); }
		/// <summary>
		/// The database comes from the first property, and an empty sequence makes First throw
		/// InvalidOperationException. The sequence is enumerated twice, once by First and once by
		/// the loop.
		/// </summary>
		public IfcPropertySet(string name, IEnumerable<IfcProperty> properties) : base(properties.First().Database, name)
		{
			foreach (IfcProperty property in properties)
				AddProperty(property);
		}
		/// <summary>
		/// The set with its properties; the instance number of the set is added to ids.
		/// </summary>
		public IfcPropertySet(string name, IEnumerable<IfcProperty> properties, List<int> ids) : this(name, properties)
		{
			// A null ids is allowed and skipped. Otherwise the new instance number is appended
			// after all properties are added.
			if (ids != null)
				ids.Add(StepId);
		}
		/// <summary>
		/// The set with its properties, defining the object.
		/// </summary>
		public IfcPropertySet(IfcObjectDefinition relatedObject, string name, IEnumerable<IfcProperty> properties) : base(relatedObject.Database, name)
		{
			// Properties are added before relating, so a type object takes a set already holding
			// them.
			foreach (IfcProperty property in properties)
				AddProperty(property);
			RelateObjectDefinition(relatedObject);
		}

		public void AddProperty(IfcProperty property)
		{
			// A null property is ignored, so callers may pass the result of a lookup that found
			// nothing.
			if (property == null)
				return;
			// A property whose key matches an existing entry replaces it in the dictionary. The
			// Contains test keeps one back-reference per set.
			mHasProperties[ParserIfc.NameKey(property.Name, property)] = property;
			if (!property.mPartOfPset.Contains(this))
				property.mPartOfPset.Add(this);
		}
		/// <summary>
		/// The property takes the place of the one of its name, which leaves the set.
		/// </summary>
		public void ReplaceOrAddProperty(IfcProperty property)
		{
			// The displaced property loses this set from its back-references only when it is a
			// different object. Re-adding the same property just rewrites its entry. Example: with
			// A named 'Span' held, adding B named 'Span' drops the set from A's PartOfPset, then
			// stores B.
			IfcProperty existing = FindProperty(property.Name);
			if (existing != null && existing != property)
				existing.mPartOfPset.Remove(this);
			AddProperty(property);
		}
		public IfcProperty FindProperty(string name)
		{
			IfcProperty result = null;
			// A plain dictionary lookup that returns null when absent. A null name makes
			// TryGetValue throw ArgumentNullException.
			return mHasProperties.TryGetValue(name, out result) ? result : null;
		}

		/// <summary>
		/// A set without properties gives null instead of a record. Otherwise the IfcRoot
		/// attributes are followed by the property links written as a STEP set.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mHasProperties.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + "," + IfcRelationship.writeSet(mHasProperties.Values);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Linked properties are added through AddProperty, which records this set in each.
			// Properties not yet named are rekeyed later by their own ParseStep.
			foreach (IfcProperty property in IfcRelationship.links<IfcProperty>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)))
				AddProperty(property);
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcPropertySet o = other as IfcPropertySet;
			// Requires the base test, equal names and equal counts before any per-property check,
			// so sets of different sizes fail early.
			if (!base.IsEquivalentTo(other, tol) || string.Compare(o.Name, Name) != 0 || o.mHasProperties.Count != mHasProperties.Count)
				return false;
			// Each property needs an equivalent partner of the same name in other, so the order of
			// entries does not matter. Example: {A, B} against {B, A} with equivalent members
			// matches, while {A, B} against {A, C} fails at B's lookup.
			foreach (IfcProperty property in mHasProperties.Values)
			{
				IfcProperty match = o.FindProperty(property.Name);
				if (match == null || !property.IsEquivalentTo(match, tol))
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Property sets whose properties are attributes (IFC4; IFC2x3 has them as property set
	/// definitions).
	/// </summary>
	[Serializable]
	public abstract partial class IfcPreDefinedPropertySet : IfcPropertySetDefinition
	{
		protected IfcPreDefinedPropertySet() : base() { }
		protected IfcPreDefinedPropertySet(DatabaseIfc db, string name) : base(db, name) { }
		protected IfcPreDefinedPropertySet(DatabaseIfc db, IfcPreDefinedPropertySet p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Every double attribute of the predefined sets is written through this helper. Those sets
		/// keep NaN in a field that is unset.
		/// </summary>
		internal static string optional(double d) { return ParserSTEP.DoubleOptionalToString(d); }
	}

	[Serializable]
	public partial class IfcDoorLiningProperties : IfcPreDefinedPropertySet
	{
		/// <summary>
		/// NaN marks an unset dimension. The JSON and XML writers skip NaN values, and the readers
		/// only overwrite keys that are present.
		/// </summary>
		internal double mLiningDepth = double.NaN, mLiningThickness = double.NaN, mThresholdDepth = double.NaN, mThresholdThickness = double.NaN, mTransomThickness = double.NaN, mTransomOffset = double.NaN;
		internal double mLiningOffset = double.NaN, mThresholdOffset = double.NaN, mCasingThickness = double.NaN, mCasingDepth = double.NaN, mLiningToPanelOffsetX = double.NaN, mLiningToPanelOffsetY = double.NaN;
		/// <summary>
		/// Typed as BaseClassIfc, so the parser accepts any linked entity here. It is written as a
		/// link after the ten dimensions.
		/// </summary>
		internal BaseClassIfc mShapeAspectStyle = null; // IfcShapeAspect
		public double LiningDepth { get { return mLiningDepth; } set { mLiningDepth = value; } }
		public double LiningThickness { get { return mLiningThickness; } set { mLiningThickness = value; } }
		public double ThresholdDepth { get { return mThresholdDepth; } set { mThresholdDepth = value; } }
		public double ThresholdThickness { get { return mThresholdThickness; } set { mThresholdThickness = value; } }
		public double TransomThickness { get { return mTransomThickness; } set { mTransomThickness = value; } }
		public double TransomOffset { get { return mTransomOffset; } set { mTransomOffset = value; } }
		public double LiningOffset { get { return mLiningOffset; } set { mLiningOffset = value; } }
		public double ThresholdOffset { get { return mThresholdOffset; } set { mThresholdOffset = value; } }
		public double CasingThickness { get { return mCasingThickness; } set { mCasingThickness = value; } }
		public double CasingDepth { get { return mCasingDepth; } set { mCasingDepth = value; } }
		public double LiningToPanelOffsetX { get { return mLiningToPanelOffsetX; } set { mLiningToPanelOffsetX = value; } }
		public double LiningToPanelOffsetY { get { return mLiningToPanelOffsetY; } set { mLiningToPanelOffsetY = value; } }

		internal IfcDoorLiningProperties() : base() { }
		internal IfcDoorLiningProperties(DatabaseIfc db, IfcDoorLiningProperties p, DuplicateOptions options) : base(db, p, options)
		{
			// All twelve dimensions are copied as held, NaN included. The shape aspect goes
			// through the factory's Duplicate for db.
			mLiningDepth = p.mLiningDepth; mLiningThickness = p.mLiningThickness; mThresholdDepth = p.mThresholdDepth; mThresholdThickness = p.mThresholdThickness;
			mTransomThickness = p.mTransomThickness; mTransomOffset = p.mTransomOffset; mLiningOffset = p.mLiningOffset; mThresholdOffset = p.mThresholdOffset;
			mCasingThickness = p.mCasingThickness; mCasingDepth = p.mCasingDepth; mLiningToPanelOffsetX = p.mLiningToPanelOffsetX; mLiningToPanelOffsetY = p.mLiningToPanelOffsetY;
			mShapeAspectStyle = db.Factory.Duplicate(p.mShapeAspectStyle, options);
		}
		/// <summary>
		/// Predefined sets are created with an empty name, and values are set through the
		/// properties afterwards.
		/// </summary>
		public IfcDoorLiningProperties(DatabaseIfc db) : base(db, "") { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Ten dimensions and the shape aspect link make the record before IFC4. From IFC4 the
			// two panel offsets follow the link, in the same order ParseStep reads them.
			string result = base.BuildStringSTEP(release) + "," + optional(mLiningDepth) + "," + optional(mLiningThickness) + "," + optional(mThresholdDepth) + "," + optional(mThresholdThickness) + "," +
				optional(mTransomThickness) + "," + optional(mTransomOffset) + "," + optional(mLiningOffset) + "," + optional(mThresholdOffset) + "," + optional(mCasingThickness) + "," + optional(mCasingDepth) + "," +
				IfcRelationship.writeLink(mShapeAspectStyle);
			return release < ReleaseVersion.IFC4 ? result : result + "," + optional(mLiningToPanelOffsetX) + "," + optional(mLiningToPanelOffsetY);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Fields are stripped strictly in record order. The shape aspect link sits between
			// CasingDepth and the IFC4 offsets, so inserting a field anywhere shifts every later
			// read.
			mLiningDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mLiningThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mThresholdDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mThresholdThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mTransomThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mTransomOffset = ParserSTEP.StripDouble(str, ref pos, len);
			mLiningOffset = ParserSTEP.StripDouble(str, ref pos, len);
			mThresholdOffset = ParserSTEP.StripDouble(str, ref pos, len);
			mCasingThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mCasingDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mShapeAspectStyle = IfcRelationship.link<BaseClassIfc>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// The panel offsets exist only in IFC4 records. Earlier records leave them NaN.
			if (release >= ReleaseVersion.IFC4)
			{
				mLiningToPanelOffsetX = ParserSTEP.StripDouble(str, ref pos, len);
				mLiningToPanelOffsetY = ParserSTEP.StripDouble(str, ref pos, len);
			}
		}
	}

	[Serializable]
	public partial class IfcDoorPanelProperties : IfcPreDefinedPropertySet
	{
		/// <summary>
		/// Depth and width stay NaN when unset. The two enums start at NOTDEFINED.
		/// </summary>
		internal double mPanelDepth = double.NaN, mPanelWidth = double.NaN;
		internal IfcDoorPanelOperationEnum mPanelOperation = IfcDoorPanelOperationEnum.NOTDEFINED;
		internal IfcDoorPanelPositionEnum mPanelPosition = IfcDoorPanelPositionEnum.NOTDEFINED;
		internal BaseClassIfc mShapeAspectStyle = null; // IfcShapeAspect
		public double PanelDepth { get { return mPanelDepth; } set { mPanelDepth = value; } }
		public double PanelWidth { get { return mPanelWidth; } set { mPanelWidth = value; } }
		public IfcDoorPanelOperationEnum OperationType { get { return mPanelOperation; } set { mPanelOperation = value; } }
		public IfcDoorPanelPositionEnum PanelPosition { get { return mPanelPosition; } set { mPanelPosition = value; } }

		internal IfcDoorPanelProperties() : base() { }
		internal IfcDoorPanelProperties(DatabaseIfc db, IfcDoorPanelProperties p, DuplicateOptions options) : base(db, p, options)
		{
			mPanelDepth = p.mPanelDepth; mPanelWidth = p.mPanelWidth; mPanelOperation = p.mPanelOperation; mPanelPosition = p.mPanelPosition;
			mShapeAspectStyle = db.Factory.Duplicate(p.mShapeAspectStyle, options);
		}
		public IfcDoorPanelProperties(DatabaseIfc db) : base(db, "") { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Attribute order is depth, operation, width, position, shape aspect, so doubles and
			// enums alternate. Example: <depth>,.SWINGING.,<width>,.LEFT.,<link>, with NOTDEFINED
			// written as '.NOTDEFINED.' rather than '$'.
			return base.BuildStringSTEP(release) + "," + optional(mPanelDepth) + ",." + mPanelOperation.ToString() + ".," + optional(mPanelWidth) + ",." + mPanelPosition.ToString() + ".," + IfcRelationship.writeLink(mShapeAspectStyle);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads alternate double and enum exactly as BuildStringSTEP writes them, each enum
			// falling back to NOTDEFINED.
			mPanelDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mPanelOperation = IfcProduct.parseEnum(str, ref pos, len, IfcDoorPanelOperationEnum.NOTDEFINED);
			mPanelWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mPanelPosition = IfcProduct.parseEnum(str, ref pos, len, IfcDoorPanelPositionEnum.NOTDEFINED);
			mShapeAspectStyle = IfcRelationship.link<BaseClassIfc>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcWindowLiningProperties : IfcPreDefinedPropertySet
	{
		/// <summary>
		/// All eleven dimensions stay NaN until set. LiningOffset and the two panel offsets are
		/// written only from IFC4.
		/// </summary>
		internal double mLiningDepth = double.NaN, mLiningThickness = double.NaN, mTransomThickness = double.NaN, mMullionThickness = double.NaN, mFirstTransomOffset = double.NaN, mSecondTransomOffset = double.NaN;
		internal double mFirstMullionOffset = double.NaN, mSecondMullionOffset = double.NaN, mLiningOffset = double.NaN, mLiningToPanelOffsetX = double.NaN, mLiningToPanelOffsetY = double.NaN;
		internal BaseClassIfc mShapeAspectStyle = null; // IfcShapeAspect
		public double LiningDepth { get { return mLiningDepth; } set { mLiningDepth = value; } }
		public double LiningThickness { get { return mLiningThickness; } set { mLiningThickness = value; } }
		public double TransomThickness { get { return mTransomThickness; } set { mTransomThickness = value; } }
		public double MullionThickness { get { return mMullionThickness; } set { mMullionThickness = value; } }
		public double FirstTransomOffset { get { return mFirstTransomOffset; } set { mFirstTransomOffset = value; } }
		public double SecondTransomOffset { get { return mSecondTransomOffset; } set { mSecondTransomOffset = value; } }
		public double FirstMullionOffset { get { return mFirstMullionOffset; } set { mFirstMullionOffset = value; } }
		public double SecondMullionOffset { get { return mSecondMullionOffset; } set { mSecondMullionOffset = value; } }
		public double LiningOffset { get { return mLiningOffset; } set { mLiningOffset = value; } }
		public double LiningToPanelOffsetX { get { return mLiningToPanelOffsetX; } set { mLiningToPanelOffsetX = value; } }
		public double LiningToPanelOffsetY { get { return mLiningToPanelOffsetY; } set { mLiningToPanelOffsetY = value; } }

		internal IfcWindowLiningProperties() : base() { }
		internal IfcWindowLiningProperties(DatabaseIfc db, IfcWindowLiningProperties p, DuplicateOptions options) : base(db, p, options)
		{
			// The dimensions and enums are copied as held, and the shape aspect is duplicated for
			// db.
			mLiningDepth = p.mLiningDepth; mLiningThickness = p.mLiningThickness; mTransomThickness = p.mTransomThickness; mMullionThickness = p.mMullionThickness;
			mFirstTransomOffset = p.mFirstTransomOffset; mSecondTransomOffset = p.mSecondTransomOffset; mFirstMullionOffset = p.mFirstMullionOffset; mSecondMullionOffset = p.mSecondMullionOffset;
			mLiningOffset = p.mLiningOffset; mLiningToPanelOffsetX = p.mLiningToPanelOffsetX; mLiningToPanelOffsetY = p.mLiningToPanelOffsetY;
			mShapeAspectStyle = db.Factory.Duplicate(p.mShapeAspectStyle, options);
		}
		public IfcWindowLiningProperties(DatabaseIfc db) : base(db, "") { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Eight dimensions and then the link make the record before IFC4. From IFC4,
			// LiningOffset and the two panel offsets follow the link. LiningOffset is held for
			// every release, but only written from IFC4.
			string result = base.BuildStringSTEP(release) + "," + optional(mLiningDepth) + "," + optional(mLiningThickness) + "," + optional(mTransomThickness) + "," + optional(mMullionThickness) + "," +
				optional(mFirstTransomOffset) + "," + optional(mSecondTransomOffset) + "," + optional(mFirstMullionOffset) + "," + optional(mSecondMullionOffset) + "," + IfcRelationship.writeLink(mShapeAspectStyle);
			return release < ReleaseVersion.IFC4 ? result : result + "," + optional(mLiningOffset) + "," + optional(mLiningToPanelOffsetX) + "," + optional(mLiningToPanelOffsetY);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mLiningDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mLiningThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mTransomThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mMullionThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFirstTransomOffset = ParserSTEP.StripDouble(str, ref pos, len);
			mSecondTransomOffset = ParserSTEP.StripDouble(str, ref pos, len);
			mFirstMullionOffset = ParserSTEP.StripDouble(str, ref pos, len);
			mSecondMullionOffset = ParserSTEP.StripDouble(str, ref pos, len);
			mShapeAspectStyle = IfcRelationship.link<BaseClassIfc>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// IFC4 records carry three more doubles after the link. Earlier records leave these
			// fields NaN.
			if (release >= ReleaseVersion.IFC4)
			{
				mLiningOffset = ParserSTEP.StripDouble(str, ref pos, len);
				mLiningToPanelOffsetX = ParserSTEP.StripDouble(str, ref pos, len);
				mLiningToPanelOffsetY = ParserSTEP.StripDouble(str, ref pos, len);
			}
		}
	}

	[Serializable]
	public partial class IfcWindowPanelProperties : IfcPreDefinedPropertySet
	{
		/// <summary>
		/// Both enums start at NOTDEFINED and are always written in STEP as '.NAME.'.
		/// </summary>
		internal IfcWindowPanelOperationEnum mOperationType = IfcWindowPanelOperationEnum.NOTDEFINED;
		internal IfcWindowPanelPositionEnum mPanelPosition = IfcWindowPanelPositionEnum.NOTDEFINED;
		internal double mFrameDepth = double.NaN, mFrameThickness = double.NaN;
		internal BaseClassIfc mShapeAspectStyle = null; // IfcShapeAspect
		public double FrameDepth { get { return mFrameDepth; } set { mFrameDepth = value; } }
		public double FrameThickness { get { return mFrameThickness; } set { mFrameThickness = value; } }
		public IfcWindowPanelOperationEnum OperationType { get { return mOperationType; } set { mOperationType = value; } }
		public IfcWindowPanelPositionEnum PanelPosition { get { return mPanelPosition; } set { mPanelPosition = value; } }

		internal IfcWindowPanelProperties() : base() { }
		internal IfcWindowPanelProperties(DatabaseIfc db, IfcWindowPanelProperties p, DuplicateOptions options) : base(db, p, options)
		{
			mOperationType = p.mOperationType; mPanelPosition = p.mPanelPosition; mFrameDepth = p.mFrameDepth; mFrameThickness = p.mFrameThickness;
			mShapeAspectStyle = db.Factory.Duplicate(p.mShapeAspectStyle, options);
		}
		public IfcWindowPanelProperties(DatabaseIfc db) : base(db, "") { }
		/// <summary>
		/// Sets both enums at creation, leaving the frame dimensions NaN.
		/// </summary>
		public IfcWindowPanelProperties(DatabaseIfc db, IfcWindowPanelOperationEnum operationType, IfcWindowPanelPositionEnum panelPosition) : base(db, "") { mOperationType = operationType; mPanelPosition = panelPosition; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The window panel writes both enums before the doubles, the opposite of the door
			// panel's alternating order. Example: .TOPHUNG.,.MIDDLE.,<depth>,<thickness>,<link>.
			return base.BuildStringSTEP(release) + ",." + mOperationType.ToString() + ".,." + mPanelPosition.ToString() + ".," + optional(mFrameDepth) + "," + optional(mFrameThickness) + "," + IfcRelationship.writeLink(mShapeAspectStyle);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read order follows the writer: operation, position, depth, thickness, shape aspect
			// link.
			mOperationType = IfcProduct.parseEnum(str, ref pos, len, IfcWindowPanelOperationEnum.NOTDEFINED);
			mPanelPosition = IfcProduct.parseEnum(str, ref pos, len, IfcWindowPanelPositionEnum.NOTDEFINED);
			mFrameDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mFrameThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mShapeAspectStyle = IfcRelationship.link<BaseClassIfc>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}
	#endregion

	#region Templates
	[Serializable]
	public abstract partial class IfcPropertyTemplateDefinition : IfcPropertyDefinition
	{
		protected IfcPropertyTemplateDefinition() : base() { }
		/// <summary>
		/// Templates are named through the IfcRoot Name property after the base constructor.
		/// </summary>
		protected IfcPropertyTemplateDefinition(DatabaseIfc db, string name) : base(db) { Name = name; }
		protected IfcPropertyTemplateDefinition(DatabaseIfc db, IfcPropertyTemplateDefinition p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Templates exist from IFC4 on.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4 ? null : base.BuildStringSTEP(release); }
	}

	[Serializable]
	public partial class IfcPropertySetTemplate : IfcPropertyTemplateDefinition
	{
		/// <summary>
		/// NOTDEFINED is written as '$' in STEP. JSON and XML always write the member by name.
		/// </summary>
		internal IfcPropertySetTemplateTypeEnum mTemplateType = IfcPropertySetTemplateTypeEnum.NOTDEFINED;
		internal string mApplicableEntity = "";
		/// <summary>
		/// Keyed by ParserIfc.NameKey of each template's name. IfcPropertyTemplate.ParseStep rekeys
		/// entries here once a template's name is read.
		/// </summary>
		internal Dictionary<string, IfcPropertyTemplate> mHasPropertyTemplates = new Dictionary<string, IfcPropertyTemplate>();
		public IfcPropertySetTemplateTypeEnum TemplateType { get { return mTemplateType; } set { mTemplateType = value; } }
		public string ApplicableEntity { get { return mApplicableEntity; } set { mApplicableEntity = value == null ? "" : value; } }
		public Dictionary<string, IfcPropertyTemplate> HasPropertyTemplates { get { return mHasPropertyTemplates; } }

		internal IfcPropertySetTemplate() : base() { }
		internal IfcPropertySetTemplate(DatabaseIfc db, IfcPropertySetTemplate p, DuplicateOptions options) : base(db, p, options)
		{
			// Type and entity are copied. Each member template is duplicated for db and added
			// through AddPropertyTemplate, which records the new set template in it.
			mTemplateType = p.mTemplateType;
			mApplicableEntity = p.mApplicableEntity;
			foreach (IfcPropertyTemplate template in p.mHasPropertyTemplates.Values)
				AddPropertyTemplate(db.Factory.Duplicate(template, options));
		}
		public IfcPropertySetTemplate(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>
		/// Takes the database from the first template, so an empty sequence makes First throw
		/// InvalidOperationException.
		/// </summary>
		public IfcPropertySetTemplate(string name, IEnumerable<IfcPropertyTemplate> templates) : base(templates.First().Database, name)
		{
			foreach (IfcPropertyTemplate template in templates)
				AddPropertyTemplate(template);
		}
		public void AddPropertyTemplate(IfcPropertyTemplate template)
		{
			// template must be non-null. A template with the same key replaces the earlier entry,
			// and the Contains check keeps one back-reference per set template.
			mHasPropertyTemplates[ParserIfc.NameKey(template.Name, template)] = template;
			if (!template.mPartOfPsetTemplate.Contains(this))
				template.mPartOfPsetTemplate.Add(this);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The base returns null before IFC4, and that null is passed on here.
			string str = base.BuildStringSTEP(release);
			// An empty template dictionary also gives null, so a set template without members
			// writes no record in any release.
			if (str == null || mHasPropertyTemplates.Count == 0)
				return null;
			// TemplateType is '$' for NOTDEFINED or '.NAME.' otherwise, and ApplicableEntity is
			// quoted only when non-empty. The member templates follow as a STEP set of links.
			return str + "," + (mTemplateType == IfcPropertySetTemplateTypeEnum.NOTDEFINED ? "$" : "." + mTemplateType.ToString() + ".") + "," +
				(string.IsNullOrEmpty(mApplicableEntity) ? "$" : "'" + ParserSTEP.Encode(mApplicableEntity) + "'") + "," + IfcRelationship.writeSet(mHasPropertyTemplates.Values);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read order is template type, applicable entity, then member links. Members are added
			// through AddPropertyTemplate.
			mTemplateType = IfcProduct.parseEnum(str, ref pos, len, IfcPropertySetTemplateTypeEnum.NOTDEFINED);
			mApplicableEntity = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			foreach (IfcPropertyTemplate template in IfcRelationship.links<IfcPropertyTemplate>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)))
				AddPropertyTemplate(template);
		}
	}

	[Serializable]
	public abstract partial class IfcPropertyTemplate : IfcPropertyTemplateDefinition
	{
		/// <summary>
		/// AddPropertyTemplate of a set template fills this. ParseStep walks it to rekey those
		/// dictionaries under the parsed name.
		/// </summary>
		internal SET<IfcPropertySetTemplate> mPartOfPsetTemplate = new SET<IfcPropertySetTemplate>();
		public SET<IfcPropertySetTemplate> PartOfPsetTemplate { get { return mPartOfPsetTemplate; } }
		/// <summary>
		/// No public accessor exposes this. The complex template's ParseStep adds to it, and this
		/// class's ParseStep reads it.
		/// </summary>
		internal SET<IfcComplexPropertyTemplate> mPartOfComplexTemplate = new SET<IfcComplexPropertyTemplate>();
		/// <summary>
		/// The base parse reads the IfcRoot attributes, including Name, so the rekey loops must
		/// follow it to use the parsed name.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			foreach (IfcPropertySetTemplate template in mPartOfPsetTemplate)
				ParserIfc.Rekey(template.mHasPropertyTemplates, this, Name);
			foreach (IfcComplexPropertyTemplate template in mPartOfComplexTemplate)
				ParserIfc.Rekey(template.mHasPropertyTemplates, this, Name);
		}

		protected IfcPropertyTemplate() : base() { }
		protected IfcPropertyTemplate(DatabaseIfc db, string name) : base(db, name) { }
		protected IfcPropertyTemplate(DatabaseIfc db, IfcPropertyTemplate p, DuplicateOptions options) : base(db, p, options) { }
	}

	[Serializable]
	public partial class IfcSimplePropertyTemplate : IfcPropertyTemplate
	{
		/// <summary>
		/// All string fields start empty and the enums start at NOTDEFINED, so an untouched
		/// template writes '$' for each.
		/// </summary>
		internal IfcSimplePropertyTemplateTypeEnum mTemplateType = IfcSimplePropertyTemplateTypeEnum.NOTDEFINED;
		internal string mPrimaryMeasureType = "", mSecondaryMeasureType = "", mExpression = "";
		internal IfcPropertyEnumeration mEnumerators = null;
		internal IfcUnit mPrimaryUnit = null, mSecondaryUnit = null;
		internal IfcStateEnum mAccessState = IfcStateEnum.NOTDEFINED;
		public IfcSimplePropertyTemplateTypeEnum TemplateType { get { return mTemplateType; } set { mTemplateType = value; } }
		public string PrimaryMeasureType { get { return mPrimaryMeasureType; } set { mPrimaryMeasureType = value == null ? "" : value; } }
		public string SecondaryMeasureType { get { return mSecondaryMeasureType; } set { mSecondaryMeasureType = value == null ? "" : value; } }
		public IfcPropertyEnumeration Enumerators { get { return mEnumerators; } set { mEnumerators = value; } }
		public IfcUnit PrimaryUnit { get { return mPrimaryUnit; } set { mPrimaryUnit = value; } }
		public IfcUnit SecondaryUnit { get { return mSecondaryUnit; } set { mSecondaryUnit = value; } }
		public string Expression { get { return mExpression; } set { mExpression = value == null ? "" : value; } }
		public IfcStateEnum AccessState { get { return mAccessState; } set { mAccessState = value; } }

		internal IfcSimplePropertyTemplate() : base() { }
		internal IfcSimplePropertyTemplate(DatabaseIfc db, IfcSimplePropertyTemplate p, DuplicateOptions options) : base(db, p, options)
		{
			// Strings and enums are copied as held. The enumeration and both units are duplicated
			// into db only when present.
			mTemplateType = p.mTemplateType; mPrimaryMeasureType = p.mPrimaryMeasureType; mSecondaryMeasureType = p.mSecondaryMeasureType; mExpression = p.mExpression; mAccessState = p.mAccessState;
			if (p.mEnumerators != null)
				mEnumerators = db.Factory.Duplicate(p.mEnumerators, options);
			if (p.mPrimaryUnit != null)
				mPrimaryUnit = db.Factory.Duplicate(p.mPrimaryUnit, options);
			if (p.mSecondaryUnit != null)
				mSecondaryUnit = db.Factory.Duplicate(p.mSecondaryUnit, options);
		}
		public IfcSimplePropertyTemplate(DatabaseIfc db, string name) : base(db, name) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Null from the base means a release before IFC4, so no record is written.
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			// Eight attributes follow the IfcRoot ones: template type, primary and secondary
			// measure types, enumerators link, primary and secondary unit links, expression and
			// access state. Each empty string and each NOTDEFINED becomes '$'.
			return str + "," + (mTemplateType == IfcSimplePropertyTemplateTypeEnum.NOTDEFINED ? "$" : "." + mTemplateType.ToString() + ".") + "," +
				(string.IsNullOrEmpty(mPrimaryMeasureType) ? "$" : "'" + ParserSTEP.Encode(mPrimaryMeasureType) + "'") + "," +
				(string.IsNullOrEmpty(mSecondaryMeasureType) ? "$" : "'" + ParserSTEP.Encode(mSecondaryMeasureType) + "'") + "," +
				IfcRelationship.writeLink(mEnumerators) + "," + IfcSimpleProperty.writeUnit(mPrimaryUnit) + "," + IfcSimpleProperty.writeUnit(mSecondaryUnit) + "," +
				(string.IsNullOrEmpty(mExpression) ? "$" : "'" + ParserSTEP.Encode(mExpression) + "'") + "," + (mAccessState == IfcStateEnum.NOTDEFINED ? "$" : "." + mAccessState.ToString() + ".");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the eight attributes in the writer's order. Missing strings decode to whatever
			// StripString yields for '$'.
			mTemplateType = IfcProduct.parseEnum(str, ref pos, len, IfcSimplePropertyTemplateTypeEnum.NOTDEFINED);
			mPrimaryMeasureType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mSecondaryMeasureType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mEnumerators = IfcRelationship.link<IfcPropertyEnumeration>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mPrimaryUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mSecondaryUnit = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mExpression = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mAccessState = IfcProduct.parseEnum(str, ref pos, len, IfcStateEnum.NOTDEFINED);
		}
	}

	[Serializable]
	public partial class IfcComplexPropertyTemplate : IfcPropertyTemplate
	{
		internal string mUsageName = "";
		/// <summary>
		/// NOTDEFINED is written as '$' in STEP.
		/// </summary>
		internal IfcComplexPropertyTemplateTypeEnum mTemplateType = IfcComplexPropertyTemplateTypeEnum.NOTDEFINED;
		internal Dictionary<string, IfcPropertyTemplate> mHasPropertyTemplates = new Dictionary<string, IfcPropertyTemplate>();
		public string UsageName { get { return mUsageName; } set { mUsageName = value == null ? "" : value; } }
		public IfcComplexPropertyTemplateTypeEnum TemplateType { get { return mTemplateType; } set { mTemplateType = value; } }
		public Dictionary<string, IfcPropertyTemplate> HasPropertyTemplates { get { return mHasPropertyTemplates; } }

		internal IfcComplexPropertyTemplate() : base() { }
		internal IfcComplexPropertyTemplate(DatabaseIfc db, IfcComplexPropertyTemplate p, DuplicateOptions options) : base(db, p, options)
		{
			mUsageName = p.mUsageName;
			mTemplateType = p.mTemplateType;
			foreach (IfcPropertyTemplate template in p.mHasPropertyTemplates.Values)
				mHasPropertyTemplates[template.Name] = db.Factory.Duplicate(template, options);
		}
		public IfcComplexPropertyTemplate(DatabaseIfc db, string name) : base(db, name) { }

		/// <summary>
		/// Null from the base, before IFC4, passes through. Unlike IfcPropertySetTemplate, an empty
		/// member dictionary is written as '$' rather than suppressing the record.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			// UsageName is '$' when empty, and TemplateType is '$' for NOTDEFINED or '.NAME.'
			// otherwise.
			return str + "," + (string.IsNullOrEmpty(mUsageName) ? "$" : "'" + ParserSTEP.Encode(mUsageName) + "'") + "," +
				(mTemplateType == IfcComplexPropertyTemplateTypeEnum.NOTDEFINED ? "$" : "." + mTemplateType.ToString() + ".") + "," +
				(mHasPropertyTemplates.Count == 0 ? "$" : IfcRelationship.writeSet(mHasPropertyTemplates.Values));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUsageName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mTemplateType = IfcProduct.parseEnum(str, ref pos, len, IfcComplexPropertyTemplateTypeEnum.NOTDEFINED);
			foreach (IfcPropertyTemplate template in IfcRelationship.links<IfcPropertyTemplate>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)))
			{
				// Each linked template is keyed with NameKey and told of this complex template.
				// Its own ParseStep then rekeys this dictionary once its name is known.
				mHasPropertyTemplates[ParserIfc.NameKey(template.Name, template)] = template;
				template.mPartOfComplexTemplate.Add(this);
			}
		}
	}
	#endregion

	#region JSON and XML
	public partial class IfcProperty
	{
		/// <summary>
		/// Empty strings are left out of the JSON object rather than written as empty values.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mSpecification))
				obj["Specification"] = mSpecification;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The setters turn a null from extractString into an empty string, so a missing key
			// leaves the field empty.
			Name = extractString(obj["Name"]);
			Specification = extractString(obj["Specification"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Name and Specification become attributes only when non-empty.
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mSpecification))
				xml.SetAttribute("Specification", mSpecification);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Each attribute is read only when present, so absent ones leave the current value,
			// empty by default.
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
			if (xml.HasAttribute("Specification"))
				Specification = xml.GetAttribute("Specification");
		}
	}
	public partial class IfcPropertySingleValue
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// A null value adds no NominalValue key, and the unit is written through the shared
			// SetJson helper.
			if (mNominalValue != null)
				obj["NominalValue"] = ParserIfc.ValueJson(mNominalValue);
			GeometryStep.SetJson(obj, "Unit", mUnit, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Both fields are assigned even when their keys are missing, taking whatever
			// ParseValueJson and ParseJsonObject return for an absent token.
			mNominalValue = ParserIfc.ParseValueJson(obj["NominalValue"]);
			mUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["Unit"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Writer and reader use the same element name, NominalValue, for the value.
			ParserIfc.AppendValueXml(xml, "NominalValue", mNominalValue);
			GeometryStep.AppendXml(xml, "Unit", mUnit, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mNominalValue = ParserIfc.ReadValueXml(xml, "NominalValue");
			mUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "Unit");
		}
	}
	public partial class IfcPropertySet
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Properties are written through the shared collection helper from the dictionary
			// values.
			GeometryStep.SetJson(obj, "HasProperties", mHasProperties.Values, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Parsed properties go through AddProperty, so each is keyed by NameKey and records
			// this set in PartOfPset. Nulls are ignored there.
			addProperties(GeometryStep.ParseJson<IfcProperty>(mDatabase, obj["HasProperties"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "HasProperties", mHasProperties.Values, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// XML members take the same path as JSON members through addProperties.
			addProperties(GeometryStep.ReadXmlList<IfcProperty>(mDatabase, xml, "HasProperties"));
		}
	}
	public partial class IfcPropertySet
	{
		/// <summary>
		/// Shared by the JSON and XML readers. Order follows the input, and a later duplicate key
		/// replaces an earlier one.
		/// </summary>
		private void addProperties(IEnumerable<IfcProperty> properties)
		{
			foreach (IfcProperty property in properties)
				AddProperty(property);
		}
	}
	#endregion

	#region Property sets of the specification
	/// <summary>
	/// The typed Status accessors never store UNSET. setEnumeration removes the property for it,
	/// and getEnumeration returns it when no property or an unknown label is found.
	/// </summary>
	public enum PEnum_Status { NEW, EXISTING, DEMOLISH, TEMPORARY, OTHER, NOTKNOWN, UNSET };
	/// <summary>
	/// UNSET plays the same part here as in PEnum_Status for the AssemblyPlace accessor.
	/// </summary>
	public enum PEnum_AssemblyPlace { FACTORY, OFFSITE, SITE, OTHER, NOTKNOWN, UNSET };
	public partial class IfcPropertySet
	{
		/// <summary>
		/// The value of the single value (or first enumerated value) property of the name; null
		/// when there is none.
		/// </summary>
		internal IfcValue getValue(string name)
		{
			// Only single and enumerated value properties carry a value these helpers can read.
			IfcProperty property = FindProperty(name);
			if (property is IfcPropertySingleValue single)
				return single.mNominalValue;
			// For an enumerated value property only the first value is returned, and an empty list
			// gives null.
			if (property is IfcPropertyEnumeratedValue enumerated)
				return enumerated.mEnumerationValues.FirstOrDefault();
			// Bounded, list, table, reference and complex properties, or a missing name, all give
			// null.
			return null;
		}
		/// <summary>
		/// A single value property of the name takes the value; without value (null, empty text,
		/// NaN) the property leaves the set.
		/// </summary>
		internal void setValue(string name, IfcValue value)
		{
			// A null value, a text value with null or empty mValue, or a measure value with NaN
			// mValue counts as no value and removes the named property instead of storing it.
			if (value == null || (value is IfcTextValueBase text && string.IsNullOrEmpty(text.mValue)) || (value is IfcMeasureValueBase measure && double.IsNaN(measure.mValue)))
			{
				IfcProperty existing = FindProperty(name);
				if (existing != null)
				{
					// Removal is by the plain name and also takes this set out of the property's
					// back-references. A name that is not present is a no-op.
					mHasProperties.Remove(name);
					existing.mPartOfPset.Remove(this);
				}
				return;
			}
			// Each call builds a new single value property, even when the value is unchanged.
			// ReplaceOrAddProperty then detaches the one it displaces.
			ReplaceOrAddProperty(new IfcPropertySingleValue(mDatabase, name, value));
		}
		/// <summary>
		/// An enumerated value property of the name with the value; UNSET removes it.
		/// </summary>
		internal void setEnumeration(string name, string value)
		{
			// Example: Status = PEnum_Status.UNSET passes 'UNSET' and removes the entry. Status =
			// PEnum_Status.NEW stores an enumerated value property holding the single label 'NEW'.
			if (value == "UNSET")
				setValue(name, null);
			else
				ReplaceOrAddProperty(new IfcPropertyEnumeratedValue(mDatabase, name, new IfcValue[] { new IfcLabel(value) }));
		}
		/// <summary>
		/// A missing property, or one whose value is null, gives an empty string. Otherwise the
		/// value's ValueString is returned.
		/// </summary>
		internal string getText(string name) { IfcValue value = getValue(name); return value == null ? "" : value.ValueString; }
		/// <summary>
		/// Returns false when the property is missing, holds a non-IfcBoolean value or holds false,
		/// so callers cannot tell absence from false.
		/// </summary>
		internal bool getBoolean(string name) { IfcBoolean value = getValue(name) as IfcBoolean; return value != null && value.mValue; }
		/// <summary>
		/// Returns NaN when the property is missing or its value is not an IfcMeasureValueBase,
		/// matching the NaN that setValue treats as no value.
		/// </summary>
		internal double getMeasure(string name) { IfcMeasureValueBase value = getValue(name) as IfcMeasureValueBase; return value == null ? double.NaN : value.mValue; }
		/// <summary>
		/// Parsing ignores case: a stored 'existing' gives EXISTING, and empty or unknown text
		/// gives unset. Enum.TryParse also accepts numeric text, so '1' gives the member at index
		/// 1, EXISTING for PEnum_Status.
		/// </summary>
		internal T getEnumeration<T>(string name, T unset) where T : struct { T result; return Enum.TryParse(getText(name), true, out result) ? result : unset; }
	}
	/// <summary>
	/// Pset_BeamCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_BeamCommon : IfcPropertySet
	{
		/// <summary>
		/// Each accessor reads and writes the set entry of the same name. Reference is stored as an
		/// IfcIdentifier and Status as an enumerated label.
		/// </summary>
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public PEnum_Status Status { get { return getEnumeration("Status", PEnum_Status.UNSET); } set { setEnumeration("Status", value.ToString()); } }
		/// <summary>
		/// The angle and length getters give NaN when the entry is absent. Assigning a value always
		/// builds a fresh single value property.
		/// </summary>
		public double Span { get { return getMeasure("Span"); } set { setValue("Span", new IfcPositiveLengthMeasure(value)); } }
		public double Slope { get { return getMeasure("Slope"); } set { setValue("Slope", new IfcPlaneAngleMeasure(value)); } }
		public double Roll { get { return getMeasure("Roll"); } set { setValue("Roll", new IfcPlaneAngleMeasure(value)); } }
		/// <summary>
		/// Assigning false stores an IfcBoolean false rather than removing the entry.
		/// </summary>
		public bool IsExternal { get { return getBoolean("IsExternal"); } set { setValue("IsExternal", new IfcBoolean(value)); } }
		public double ThermalTransmittance { get { return getMeasure("ThermalTransmittance"); } set { setValue("ThermalTransmittance", new IfcThermalTransmittanceMeasure(value)); } }
		public bool LoadBearing { get { return getBoolean("LoadBearing"); } set { setValue("LoadBearing", new IfcBoolean(value)); } }
		public string FireRating { get { return getText("FireRating"); } set { setValue("FireRating", new IfcLabel(value)); } }
		/// <summary>
		/// STEP output uses IfcPropertySet as the entity name, so the typed class never appears in
		/// the written record.
		/// </summary>
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_BeamCommon() : base() { }
		internal Pset_BeamCommon(DatabaseIfc db, Pset_BeamCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Names the set after the class and relates it to the object. Entries appear only as
		/// accessors are assigned.
		/// </summary>
		public Pset_BeamCommon(IfcObjectDefinition related) : base(related.Database, "Pset_BeamCommon") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_ColumnCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_ColumnCommon : IfcPropertySet
	{
		/// <summary>
		/// Same accessor pattern as Pset_BeamCommon, minus Span.
		/// </summary>
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public PEnum_Status Status { get { return getEnumeration("Status", PEnum_Status.UNSET); } set { setEnumeration("Status", value.ToString()); } }
		public double Slope { get { return getMeasure("Slope"); } set { setValue("Slope", new IfcPlaneAngleMeasure(value)); } }
		public double Roll { get { return getMeasure("Roll"); } set { setValue("Roll", new IfcPlaneAngleMeasure(value)); } }
		public bool IsExternal { get { return getBoolean("IsExternal"); } set { setValue("IsExternal", new IfcBoolean(value)); } }
		public double ThermalTransmittance { get { return getMeasure("ThermalTransmittance"); } set { setValue("ThermalTransmittance", new IfcThermalTransmittanceMeasure(value)); } }
		public bool LoadBearing { get { return getBoolean("LoadBearing"); } set { setValue("LoadBearing", new IfcBoolean(value)); } }
		public string FireRating { get { return getText("FireRating"); } set { setValue("FireRating", new IfcLabel(value)); } }
		/// <summary>
		/// Written under the IfcPropertySet entity name like the other typed sets.
		/// </summary>
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_ColumnCommon() : base() { }
		internal Pset_ColumnCommon(DatabaseIfc db, Pset_ColumnCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Relates the new set to the object through RelateObjectDefinition, so a type object holds
		/// it directly.
		/// </summary>
		public Pset_ColumnCommon(IfcObjectDefinition related) : base(related.Database, "Pset_ColumnCommon") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_ManufacturerTypeInformation of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_ManufacturerTypeInformation : IfcPropertySet
	{
		/// <summary>
		/// Six of the seven accessors are text, and AssemblyPlace is an enumerated label.
		/// GlobalTradeItemNumber and ArticleNumber are stored as identifiers, the rest as labels.
		/// </summary>
		public string GlobalTradeItemNumber { get { return getText("GlobalTradeItemNumber"); } set { setValue("GlobalTradeItemNumber", new IfcIdentifier(value)); } }
		public string ArticleNumber { get { return getText("ArticleNumber"); } set { setValue("ArticleNumber", new IfcIdentifier(value)); } }
		public string ModelReference { get { return getText("ModelReference"); } set { setValue("ModelReference", new IfcLabel(value)); } }
		public string ModelLabel { get { return getText("ModelLabel"); } set { setValue("ModelLabel", new IfcLabel(value)); } }
		public string Manufacturer { get { return getText("Manufacturer"); } set { setValue("Manufacturer", new IfcLabel(value)); } }
		/// <summary>
		/// ProductionYear is kept as a label string, not a number, so getText returns it as stored.
		/// </summary>
		public string ProductionYear { get { return getText("ProductionYear"); } set { setValue("ProductionYear", new IfcLabel(value)); } }
		/// <summary>
		/// Assigning UNSET removes the AssemblyPlace entry, and a missing or unknown label reads
		/// back as UNSET.
		/// </summary>
		public PEnum_AssemblyPlace AssemblyPlace { get { return getEnumeration("AssemblyPlace", PEnum_AssemblyPlace.UNSET); } set { setEnumeration("AssemblyPlace", value.ToString()); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_ManufacturerTypeInformation() : base() { }
		internal Pset_ManufacturerTypeInformation(DatabaseIfc db, Pset_ManufacturerTypeInformation p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// The set is named after the class and related to the object at once.
		/// </summary>
		public Pset_ManufacturerTypeInformation(IfcObjectDefinition related) : base(related.Database, "Pset_ManufacturerTypeInformation") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_PileCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_PileCommon : IfcPropertySet
	{
		/// <summary>
		/// Only three entries: the Reference identifier, the Status label and the LoadBearing
		/// boolean.
		/// </summary>
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public PEnum_Status Status { get { return getEnumeration("Status", PEnum_Status.UNSET); } set { setEnumeration("Status", value.ToString()); } }
		public bool LoadBearing { get { return getBoolean("LoadBearing"); } set { setValue("LoadBearing", new IfcBoolean(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_PileCommon() : base() { }
		internal Pset_PileCommon(DatabaseIfc db, Pset_PileCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// The set is named Pset_PileCommon and related to the given object.
		/// </summary>
		public Pset_PileCommon(IfcObjectDefinition related) : base(related.Database, "Pset_PileCommon") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_RoofCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_RoofCommon : IfcPropertySet
	{
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public PEnum_Status Status { get { return getEnumeration("Status", PEnum_Status.UNSET); } set { setEnumeration("Status", value.ToString()); } }
		/// <summary>
		/// AcousticRating and FireRating are free labels. An empty or null value removes the entry.
		/// </summary>
		public string AcousticRating { get { return getText("AcousticRating"); } set { setValue("AcousticRating", new IfcLabel(value)); } }
		public string FireRating { get { return getText("FireRating"); } set { setValue("FireRating", new IfcLabel(value)); } }
		public bool IsExternal { get { return getBoolean("IsExternal"); } set { setValue("IsExternal", new IfcBoolean(value)); } }
		public double ThermalTransmittance { get { return getMeasure("ThermalTransmittance"); } set { setValue("ThermalTransmittance", new IfcThermalTransmittanceMeasure(value)); } }
		public bool LoadBearing { get { return getBoolean("LoadBearing"); } set { setValue("LoadBearing", new IfcBoolean(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_RoofCommon() : base() { }
		internal Pset_RoofCommon(DatabaseIfc db, Pset_RoofCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Creating the set relates it at once, and no entries exist until assigned.
		/// </summary>
		public Pset_RoofCommon(IfcObjectDefinition related) : base(related.Database, "Pset_RoofCommon") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_SlabCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_SlabCommon : IfcPropertySet
	{
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public PEnum_Status Status { get { return getEnumeration("Status", PEnum_Status.UNSET); } set { setEnumeration("Status", value.ToString()); } }
		public string AcousticRating { get { return getText("AcousticRating"); } set { setValue("AcousticRating", new IfcLabel(value)); } }
		public string FireRating { get { return getText("FireRating"); } set { setValue("FireRating", new IfcLabel(value)); } }
		/// <summary>
		/// PitchAngle is stored as a plane angle measure and reads NaN when absent.
		/// </summary>
		public double PitchAngle { get { return getMeasure("PitchAngle"); } set { setValue("PitchAngle", new IfcPlaneAngleMeasure(value)); } }
		/// <summary>
		/// Combustible and Compartmentation read false both when false and when missing.
		/// </summary>
		public bool Combustible { get { return getBoolean("Combustible"); } set { setValue("Combustible", new IfcBoolean(value)); } }
		public string SurfaceSpreadOfFlame { get { return getText("SurfaceSpreadOfFlame"); } set { setValue("SurfaceSpreadOfFlame", new IfcLabel(value)); } }
		public bool Compartmentation { get { return getBoolean("Compartmentation"); } set { setValue("Compartmentation", new IfcBoolean(value)); } }
		public bool IsExternal { get { return getBoolean("IsExternal"); } set { setValue("IsExternal", new IfcBoolean(value)); } }
		public double ThermalTransmittance { get { return getMeasure("ThermalTransmittance"); } set { setValue("ThermalTransmittance", new IfcThermalTransmittanceMeasure(value)); } }
		public bool LoadBearing { get { return getBoolean("LoadBearing"); } set { setValue("LoadBearing", new IfcBoolean(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_SlabCommon() : base() { }
		internal Pset_SlabCommon(DatabaseIfc db, Pset_SlabCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Names and relates the set like the other typed sets.
		/// </summary>
		public Pset_SlabCommon(IfcObjectDefinition related) : base(related.Database, "Pset_SlabCommon") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_SpaceCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_SpaceCommon : IfcPropertySet
	{
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public bool IsExternal { get { return getBoolean("IsExternal"); } set { setValue("IsExternal", new IfcBoolean(value)); } }
		/// <summary>
		/// Both planned areas are area measures. Assigning NaN removes the entry when the measure
		/// is an IfcMeasureValueBase.
		/// </summary>
		public double GrossPlannedArea { get { return getMeasure("GrossPlannedArea"); } set { setValue("GrossPlannedArea", new IfcAreaMeasure(value)); } }
		public double NetPlannedArea { get { return getMeasure("NetPlannedArea"); } set { setValue("NetPlannedArea", new IfcAreaMeasure(value)); } }
		public bool PubliclyAccessible { get { return getBoolean("PubliclyAccessible"); } set { setValue("PubliclyAccessible", new IfcBoolean(value)); } }
		public bool HandicapAccessible { get { return getBoolean("HandicapAccessible"); } set { setValue("HandicapAccessible", new IfcBoolean(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_SpaceCommon() : base() { }
		internal Pset_SpaceCommon(DatabaseIfc db, Pset_SpaceCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// The set is related to the space or space type on creation.
		/// </summary>
		public Pset_SpaceCommon(IfcObjectDefinition related) : base(related.Database, "Pset_SpaceCommon") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_SpaceThermalRequirements of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_SpaceThermalRequirements : IfcPropertySet
	{
		/// <summary>
		/// The seven temperatures share one measure type. Each reads NaN when its entry is absent.
		/// </summary>
		public double SpaceTemperature { get { return getMeasure("SpaceTemperature"); } set { setValue("SpaceTemperature", new IfcThermodynamicTemperatureMeasure(value)); } }
		public double SpaceTemperatureMax { get { return getMeasure("SpaceTemperatureMax"); } set { setValue("SpaceTemperatureMax", new IfcThermodynamicTemperatureMeasure(value)); } }
		public double SpaceTemperatureMin { get { return getMeasure("SpaceTemperatureMin"); } set { setValue("SpaceTemperatureMin", new IfcThermodynamicTemperatureMeasure(value)); } }
		public double SpaceTemperatureSummerMax { get { return getMeasure("SpaceTemperatureSummerMax"); } set { setValue("SpaceTemperatureSummerMax", new IfcThermodynamicTemperatureMeasure(value)); } }
		public double SpaceTemperatureSummerMin { get { return getMeasure("SpaceTemperatureSummerMin"); } set { setValue("SpaceTemperatureSummerMin", new IfcThermodynamicTemperatureMeasure(value)); } }
		public double SpaceTemperatureWinterMax { get { return getMeasure("SpaceTemperatureWinterMax"); } set { setValue("SpaceTemperatureWinterMax", new IfcThermodynamicTemperatureMeasure(value)); } }
		public double SpaceTemperatureWinterMin { get { return getMeasure("SpaceTemperatureWinterMin"); } set { setValue("SpaceTemperatureWinterMin", new IfcThermodynamicTemperatureMeasure(value)); } }
		/// <summary>
		/// Humidity values are stored as ratio measures.
		/// </summary>
		public double SpaceHumidity { get { return getMeasure("SpaceHumidity"); } set { setValue("SpaceHumidity", new IfcRatioMeasure(value)); } }
		public double SpaceHumidityMax { get { return getMeasure("SpaceHumidityMax"); } set { setValue("SpaceHumidityMax", new IfcRatioMeasure(value)); } }
		public double SpaceHumidityMin { get { return getMeasure("SpaceHumidityMin"); } set { setValue("SpaceHumidityMin", new IfcRatioMeasure(value)); } }
		public double SpaceHumiditySummer { get { return getMeasure("SpaceHumiditySummer"); } set { setValue("SpaceHumiditySummer", new IfcRatioMeasure(value)); } }
		public double SpaceHumidityWinter { get { return getMeasure("SpaceHumidityWinter"); } set { setValue("SpaceHumidityWinter", new IfcRatioMeasure(value)); } }
		public bool DiscontinuedHeating { get { return getBoolean("DiscontinuedHeating"); } set { setValue("DiscontinuedHeating", new IfcBoolean(value)); } }
		public bool NaturalVentilation { get { return getBoolean("NaturalVentilation"); } set { setValue("NaturalVentilation", new IfcBoolean(value)); } }
		/// <summary>
		/// Both ventilation rates are plain numeric measures, with no unit attached to the
		/// property.
		/// </summary>
		public double NaturalVentilationRate { get { return getMeasure("NaturalVentilationRate"); } set { setValue("NaturalVentilationRate", new IfcNumericMeasure(value)); } }
		public double MechanicalVentilationRate { get { return getMeasure("MechanicalVentilationRate"); } set { setValue("MechanicalVentilationRate", new IfcNumericMeasure(value)); } }
		public bool AirConditioning { get { return getBoolean("AirConditioning"); } set { setValue("AirConditioning", new IfcBoolean(value)); } }
		public bool AirConditioningCentral { get { return getBoolean("AirConditioningCentral"); } set { setValue("AirConditioningCentral", new IfcBoolean(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_SpaceThermalRequirements() : base() { }
		internal Pset_SpaceThermalRequirements(DatabaseIfc db, Pset_SpaceThermalRequirements p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Names the set after the class and relates it to the object.
		/// </summary>
		public Pset_SpaceThermalRequirements(IfcObjectDefinition related) : base(related.Database, "Pset_SpaceThermalRequirements") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_Stationing of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_Stationing : IfcPropertySet
	{
		/// <summary>
		/// Station and IncomingStation are length measures, and HasIncreasingStation reads false
		/// when missing.
		/// </summary>
		public double Station { get { return getMeasure("Station"); } set { setValue("Station", new IfcLengthMeasure(value)); } }
		public double IncomingStation { get { return getMeasure("IncomingStation"); } set { setValue("IncomingStation", new IfcLengthMeasure(value)); } }
		public bool HasIncreasingStation { get { return getBoolean("HasIncreasingStation"); } set { setValue("HasIncreasingStation", new IfcBoolean(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_Stationing() : base() { }
		internal Pset_Stationing(DatabaseIfc db, Pset_Stationing p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// The set is related to the object on creation.
		/// </summary>
		public Pset_Stationing(IfcObjectDefinition related) : base(related.Database, "Pset_Stationing") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_WallCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_WallCommon : IfcPropertySet
	{
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public PEnum_Status Status { get { return getEnumeration("Status", PEnum_Status.UNSET); } set { setEnumeration("Status", value.ToString()); } }
		public string AcousticRating { get { return getText("AcousticRating"); } set { setValue("AcousticRating", new IfcLabel(value)); } }
		public string FireRating { get { return getText("FireRating"); } set { setValue("FireRating", new IfcLabel(value)); } }
		public bool Combustible { get { return getBoolean("Combustible"); } set { setValue("Combustible", new IfcBoolean(value)); } }
		public string SurfaceSpreadOfFlame { get { return getText("SurfaceSpreadOfFlame"); } set { setValue("SurfaceSpreadOfFlame", new IfcLabel(value)); } }
		public double ThermalTransmittance { get { return getMeasure("ThermalTransmittance"); } set { setValue("ThermalTransmittance", new IfcThermalTransmittanceMeasure(value)); } }
		public bool IsExternal { get { return getBoolean("IsExternal"); } set { setValue("IsExternal", new IfcBoolean(value)); } }
		/// <summary>
		/// ExtendToStructure, like each boolean here, reads false when the entry is absent.
		/// </summary>
		public bool ExtendToStructure { get { return getBoolean("ExtendToStructure"); } set { setValue("ExtendToStructure", new IfcBoolean(value)); } }
		public bool LoadBearing { get { return getBoolean("LoadBearing"); } set { setValue("LoadBearing", new IfcBoolean(value)); } }
		public bool Compartmentation { get { return getBoolean("Compartmentation"); } set { setValue("Compartmentation", new IfcBoolean(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_WallCommon() : base() { }
		internal Pset_WallCommon(DatabaseIfc db, Pset_WallCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Names and relates the set like the other typed sets.
		/// </summary>
		public Pset_WallCommon(IfcObjectDefinition related) : base(related.Database, "Pset_WallCommon") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Pset_WindowCommon of the IFC property set specification, written as an IfcPropertySet of that name.
	/// </summary>
	[Serializable]
	public partial class Pset_WindowCommon : IfcPropertySet
	{
		public string Reference { get { return getText("Reference"); } set { setValue("Reference", new IfcIdentifier(value)); } }
		public PEnum_Status Status { get { return getEnumeration("Status", PEnum_Status.UNSET); } set { setEnumeration("Status", value.ToString()); } }
		public string AcousticRating { get { return getText("AcousticRating"); } set { setValue("AcousticRating", new IfcLabel(value)); } }
		public string FireRating { get { return getText("FireRating"); } set { setValue("FireRating", new IfcLabel(value)); } }
		public string SecurityRating { get { return getText("SecurityRating"); } set { setValue("SecurityRating", new IfcLabel(value)); } }
		public bool IsExternal { get { return getBoolean("IsExternal"); } set { setValue("IsExternal", new IfcBoolean(value)); } }
		/// <summary>
		/// Infiltration is a volumetric flow rate measure, and absence reads NaN.
		/// </summary>
		public double Infiltration { get { return getMeasure("Infiltration"); } set { setValue("Infiltration", new IfcVolumetricFlowRateMeasure(value)); } }
		public double ThermalTransmittance { get { return getMeasure("ThermalTransmittance"); } set { setValue("ThermalTransmittance", new IfcThermalTransmittanceMeasure(value)); } }
		/// <summary>
		/// GlazingAreaFraction is stored as a positive ratio measure.
		/// </summary>
		public double GlazingAreaFraction { get { return getMeasure("GlazingAreaFraction"); } set { setValue("GlazingAreaFraction", new IfcPositiveRatioMeasure(value)); } }
		public bool HasSillExternal { get { return getBoolean("HasSillExternal"); } set { setValue("HasSillExternal", new IfcBoolean(value)); } }
		public bool HasSillInternal { get { return getBoolean("HasSillInternal"); } set { setValue("HasSillInternal", new IfcBoolean(value)); } }
		public bool HasDrive { get { return getBoolean("HasDrive"); } set { setValue("HasDrive", new IfcBoolean(value)); } }
		public bool SmokeStop { get { return getBoolean("SmokeStop"); } set { setValue("SmokeStop", new IfcBoolean(value)); } }
		public bool FireExit { get { return getBoolean("FireExit"); } set { setValue("FireExit", new IfcBoolean(value)); } }
		/// <summary>
		/// The three load and tightness ratings are free labels. Empty text removes the entry.
		/// </summary>
		public string WaterTightnessRating { get { return getText("WaterTightnessRating"); } set { setValue("WaterTightnessRating", new IfcLabel(value)); } }
		public string MechanicalLoadRating { get { return getText("MechanicalLoadRating"); } set { setValue("MechanicalLoadRating", new IfcLabel(value)); } }
		public string WindLoadRating { get { return getText("WindLoadRating"); } set { setValue("WindLoadRating", new IfcLabel(value)); } }
		public override string StepClassName { get { return "IfcPropertySet"; } }

		internal Pset_WindowCommon() : base() { }
		internal Pset_WindowCommon(DatabaseIfc db, Pset_WindowCommon p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// The set is named Pset_WindowCommon and related to the window or window type.
		/// </summary>
		public Pset_WindowCommon(IfcObjectDefinition related) : base(related.Database, "Pset_WindowCommon") { RelateObjectDefinition(related); }
	}
	#endregion

	#region JSON and XML of the other classes
	public partial class IfcPropertyEnumeratedValue
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The key is left out for an empty list. Otherwise each value becomes an element of a
			// JSON array through ValueJson.
			if (mEnumerationValues.Count > 0)
				obj["EnumerationValues"] = new JArray(mEnumerationValues.Select(x => ParserIfc.ValueJson(x)));
			GeometryStep.SetJson(obj, "EnumerationReference", mEnumerationReference, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Only a JSON array is read: any other token leaves the list as it is, and entries
			// that parse to null are dropped. Values are appended to the existing list.
			if (obj["EnumerationValues"] is JArray enumerationvalues)
				mEnumerationValues.AddRange(enumerationvalues.Select(x => ParserIfc.ParseValueJson(x)).Where(x => x != null));
			// A reference that is not a JSON object reaches ParseJsonObject as null through the as
			// cast.
			mEnumerationReference = mDatabase.ParseJsonObject<IfcPropertyEnumeration>(obj["EnumerationReference"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (mEnumerationValues.Count > 0)
			{
				// Values go into one EnumerationValues child, created in the parent's namespace.
				// Each value is passed with its runtime type name, e.g. IfcLabel, as its element
				// name.
				XmlElement enumerationvalues = xml.OwnerDocument.CreateElement("EnumerationValues", xml.NamespaceURI);
				xml.AppendChild(enumerationvalues);
				foreach (IfcValue value in mEnumerationValues)
					ParserIfc.AppendValueXml(enumerationvalues, value.GetType().Name, value);
			}
			GeometryStep.AppendXml(xml, "EnumerationReference", mEnumerationReference, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Finds the first EnumerationValues child by local name alone. Each of its element
			// children is read with the container as context, and null results are dropped.
			XmlElement enumerationvalues = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "EnumerationValues");
			if (enumerationvalues != null)
				mEnumerationValues.AddRange(enumerationvalues.ChildNodes.OfType<XmlElement>().Select(x => ParserIfc.ReadValueXml(enumerationvalues, x)).Where(x => x != null));
			mEnumerationReference = GeometryStep.ReadXml<IfcPropertyEnumeration>(mDatabase, xml, "EnumerationReference");
		}
	}
	public partial class IfcPropertyEnumeration
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The name is left out when empty, and the values follow the same array pattern as the
			// enumerated value property.
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (mEnumerationValues.Count > 0)
				obj["EnumerationValues"] = new JArray(mEnumerationValues.Select(x => ParserIfc.ValueJson(x)));
			GeometryStep.SetJson(obj, "Unit", mUnit, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The name is assigned to the field directly rather than through the Name setter.
			mName = extractString(obj["Name"]);
			if (obj["EnumerationValues"] is JArray enumerationvalues)
				mEnumerationValues.AddRange(enumerationvalues.Select(x => ParserIfc.ParseValueJson(x)).Where(x => x != null));
			mUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["Unit"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			// The XML layout matches IfcPropertyEnumeratedValue: one container with one element
			// per value.
			if (mEnumerationValues.Count > 0)
			{
				XmlElement enumerationvalues = xml.OwnerDocument.CreateElement("EnumerationValues", xml.NamespaceURI);
				xml.AppendChild(enumerationvalues);
				foreach (IfcValue value in mEnumerationValues)
					ParserIfc.AppendValueXml(enumerationvalues, value.GetType().Name, value);
			}
			GeometryStep.AppendXml(xml, "Unit", mUnit, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The name attribute is read only when present.
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			XmlElement enumerationvalues = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "EnumerationValues");
			if (enumerationvalues != null)
				mEnumerationValues.AddRange(enumerationvalues.ChildNodes.OfType<XmlElement>().Select(x => ParserIfc.ReadValueXml(enumerationvalues, x)).Where(x => x != null));
			mUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "Unit");
		}
	}
	public partial class IfcPropertyBoundedValue
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each bound is written only when non-null. JSON carries SetPointValue regardless of
			// release, unlike STEP.
			if (mUpperBoundValue != null)
				obj["UpperBoundValue"] = ParserIfc.ValueJson(mUpperBoundValue);
			if (mLowerBoundValue != null)
				obj["LowerBoundValue"] = ParserIfc.ValueJson(mLowerBoundValue);
			GeometryStep.SetJson(obj, "Unit", mUnit, this, options);
			if (mSetPointValue != null)
				obj["SetPointValue"] = ParserIfc.ValueJson(mSetPointValue);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// All four fields are assigned even when keys are missing, taking what the parsers
			// return for absent tokens.
			mUpperBoundValue = ParserIfc.ParseValueJson(obj["UpperBoundValue"]);
			mLowerBoundValue = ParserIfc.ParseValueJson(obj["LowerBoundValue"]);
			mUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["Unit"] as JObject);
			mSetPointValue = ParserIfc.ParseValueJson(obj["SetPointValue"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Writes all three values and the unit through the shared helpers, again without the
			// release check STEP applies.
			ParserIfc.AppendValueXml(xml, "UpperBoundValue", mUpperBoundValue);
			ParserIfc.AppendValueXml(xml, "LowerBoundValue", mLowerBoundValue);
			GeometryStep.AppendXml(xml, "Unit", mUnit, this, processed);
			ParserIfc.AppendValueXml(xml, "SetPointValue", mSetPointValue);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mUpperBoundValue = ParserIfc.ReadValueXml(xml, "UpperBoundValue");
			mLowerBoundValue = ParserIfc.ReadValueXml(xml, "LowerBoundValue");
			mUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "Unit");
			mSetPointValue = ParserIfc.ReadValueXml(xml, "SetPointValue");
		}
	}
	public partial class IfcPropertyListValue
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The list is left out when empty.
			if (mListValues.Count > 0)
				obj["ListValues"] = new JArray(mListValues.Select(x => ParserIfc.ValueJson(x)));
			GeometryStep.SetJson(obj, "Unit", mUnit, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Only an array token is read, and values are appended with nulls dropped.
			if (obj["ListValues"] is JArray listvalues)
				mListValues.AddRange(listvalues.Select(x => ParserIfc.ParseValueJson(x)).Where(x => x != null));
			mUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["Unit"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (mListValues.Count > 0)
			{
				// One ListValues container holds an element per value, named by the value's
				// runtime type.
				XmlElement listvalues = xml.OwnerDocument.CreateElement("ListValues", xml.NamespaceURI);
				xml.AppendChild(listvalues);
				foreach (IfcValue value in mListValues)
					ParserIfc.AppendValueXml(listvalues, value.GetType().Name, value);
			}
			GeometryStep.AppendXml(xml, "Unit", mUnit, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Only the first ListValues child counts. Its element children are read in document
			// order.
			XmlElement listvalues = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "ListValues");
			if (listvalues != null)
				mListValues.AddRange(listvalues.ChildNodes.OfType<XmlElement>().Select(x => ParserIfc.ReadValueXml(listvalues, x)).Where(x => x != null));
			mUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "Unit");
		}
	}
	public partial class IfcPropertyTableValue
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each list is written only when non-empty, and each unit through SetJson.
			if (mDefiningValues.Count > 0)
				obj["DefiningValues"] = new JArray(mDefiningValues.Select(x => ParserIfc.ValueJson(x)));
			if (mDefinedValues.Count > 0)
				obj["DefinedValues"] = new JArray(mDefinedValues.Select(x => ParserIfc.ValueJson(x)));
			if (!string.IsNullOrEmpty(mExpression))
				obj["Expression"] = mExpression;
			GeometryStep.SetJson(obj, "DefiningUnit", mDefiningUnit, this, options);
			GeometryStep.SetJson(obj, "DefinedUnit", mDefinedUnit, this, options);
			// CurveInterpolation is always written, NOTDEFINED included, so output from this
			// writer reads back unchanged.
			obj["CurveInterpolation"] = mCurveInterpolation.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["DefiningValues"] is JArray definingvalues)
				mDefiningValues.AddRange(definingvalues.Select(x => ParserIfc.ParseValueJson(x)).Where(x => x != null));
			if (obj["DefinedValues"] is JArray definedvalues)
				mDefinedValues.AddRange(definedvalues.Select(x => ParserIfc.ParseValueJson(x)).Where(x => x != null));
			mExpression = extractString(obj["Expression"]);
			mDefiningUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["DefiningUnit"] as JObject);
			mDefinedUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["DefinedUnit"] as JObject);
			// When the key is missing or unrecognised, TryParse fails and leaves the zero member,
			// LINEAR, in the field.
			Enum.TryParse(extractString(obj["CurveInterpolation"]), true, out mCurveInterpolation);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (mDefiningValues.Count > 0)
			{
				// DefiningValues and DefinedValues get separate containers, each holding one
				// element per value.
				XmlElement definingvalues = xml.OwnerDocument.CreateElement("DefiningValues", xml.NamespaceURI);
				xml.AppendChild(definingvalues);
				foreach (IfcValue value in mDefiningValues)
					ParserIfc.AppendValueXml(definingvalues, value.GetType().Name, value);
			}
			if (mDefinedValues.Count > 0)
			{
				XmlElement definedvalues = xml.OwnerDocument.CreateElement("DefinedValues", xml.NamespaceURI);
				xml.AppendChild(definedvalues);
				foreach (IfcValue value in mDefinedValues)
					ParserIfc.AppendValueXml(definedvalues, value.GetType().Name, value);
			}
			if (!string.IsNullOrEmpty(mExpression))
				xml.SetAttribute("Expression", mExpression);
			GeometryStep.AppendXml(xml, "DefiningUnit", mDefiningUnit, this, processed);
			GeometryStep.AppendXml(xml, "DefinedUnit", mDefinedUnit, this, processed);
			// Written in lower case, e.g. 'log_linear'. The reader's ignoreCase parse restores
			// LOG_LINEAR.
			xml.SetAttribute("CurveInterpolation", mCurveInterpolation.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			XmlElement definingvalues = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "DefiningValues");
			if (definingvalues != null)
				mDefiningValues.AddRange(definingvalues.ChildNodes.OfType<XmlElement>().Select(x => ParserIfc.ReadValueXml(definingvalues, x)).Where(x => x != null));
			XmlElement definedvalues = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "DefinedValues");
			if (definedvalues != null)
				mDefinedValues.AddRange(definedvalues.ChildNodes.OfType<XmlElement>().Select(x => ParserIfc.ReadValueXml(definedvalues, x)).Where(x => x != null));
			if (xml.HasAttribute("Expression"))
				mExpression = xml.GetAttribute("Expression");
			mDefiningUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "DefiningUnit");
			mDefinedUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "DefinedUnit");
			// GetAttribute returns an empty string for a missing attribute, so TryParse fails and
			// leaves LINEAR, the zero member.
			Enum.TryParse(xml.GetAttribute("CurveInterpolation"), true, out mCurveInterpolation);
		}
	}
	public partial class IfcComplexProperty
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mUsageName))
				obj["UsageName"] = mUsageName;
			// Members are written from the dictionary values. UsageName is written only when
			// non-empty.
			GeometryStep.SetJson(obj, "HasProperties", mHasProperties.Values, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mUsageName = extractString(obj["UsageName"]);
			// Members go through AddProperty, so each records this complex in PartOfComplex.
			addProperties(GeometryStep.ParseJson<IfcProperty>(mDatabase, obj["HasProperties"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mUsageName))
				xml.SetAttribute("UsageName", mUsageName);
			GeometryStep.AppendXml(xml, "HasProperties", mHasProperties.Values, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("UsageName"))
				mUsageName = xml.GetAttribute("UsageName");
			// XML members take the same addProperties path as JSON.
			addProperties(GeometryStep.ReadXmlList<IfcProperty>(mDatabase, xml, "HasProperties"));
		}
	}
	public partial class IfcComplexProperty
	{
		/// <summary>
		/// Shared by both readers. A member with a null Name makes AddProperty throw, since the key
		/// is built from it.
		/// </summary>
		private void addProperties(IEnumerable<IfcProperty> properties)
		{
			foreach (IfcProperty property in properties)
				AddProperty(property);
		}
	}
	public partial class IfcPropertySetTemplate
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// TemplateType is always written by name, NOTDEFINED included.
			obj["TemplateType"] = mTemplateType.ToString();
			if (!string.IsNullOrEmpty(mApplicableEntity))
				obj["ApplicableEntity"] = mApplicableEntity;
			GeometryStep.SetJson(obj, "HasPropertyTemplates", mHasPropertyTemplates.Values, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown type leaves PSET_TYPEDRIVENONLY, the zero member, after the
			// failed parse.
			Enum.TryParse(extractString(obj["TemplateType"]), true, out mTemplateType);
			mApplicableEntity = extractString(obj["ApplicableEntity"]);
			addTemplates(GeometryStep.ParseJson<IfcPropertyTemplate>(mDatabase, obj["HasPropertyTemplates"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Lower-case names are restored by the reader's case-insensitive parse.
			xml.SetAttribute("TemplateType", mTemplateType.ToString().ToLower());
			if (!string.IsNullOrEmpty(mApplicableEntity))
				xml.SetAttribute("ApplicableEntity", mApplicableEntity);
			GeometryStep.AppendXml(xml, "HasPropertyTemplates", mHasPropertyTemplates.Values, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute gives an empty string, so the failed parse leaves the zero
			// member.
			Enum.TryParse(xml.GetAttribute("TemplateType"), true, out mTemplateType);
			if (xml.HasAttribute("ApplicableEntity"))
				mApplicableEntity = xml.GetAttribute("ApplicableEntity");
			addTemplates(GeometryStep.ReadXmlList<IfcPropertyTemplate>(mDatabase, xml, "HasPropertyTemplates"));
		}
	}
	public partial class IfcPropertySetTemplate
	{
		/// <summary>
		/// Members are added through AddPropertyTemplate, which records this set template in each.
		/// </summary>
		private void addTemplates(IEnumerable<IfcPropertyTemplate> templates)
		{
			foreach (IfcPropertyTemplate template in templates)
				AddPropertyTemplate(template);
		}
	}
	public partial class IfcSimplePropertyTemplate
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// TemplateType and AccessState are always written by name, while empty strings are
			// left out.
			obj["TemplateType"] = mTemplateType.ToString();
			if (!string.IsNullOrEmpty(mPrimaryMeasureType))
				obj["PrimaryMeasureType"] = mPrimaryMeasureType;
			if (!string.IsNullOrEmpty(mSecondaryMeasureType))
				obj["SecondaryMeasureType"] = mSecondaryMeasureType;
			GeometryStep.SetJson(obj, "Enumerators", mEnumerators, this, options);
			GeometryStep.SetJson(obj, "PrimaryUnit", mPrimaryUnit, this, options);
			GeometryStep.SetJson(obj, "SecondaryUnit", mSecondaryUnit, this, options);
			if (!string.IsNullOrEmpty(mExpression))
				obj["Expression"] = mExpression;
			// NOTDEFINED is written as such, so a round trip keeps it.
			obj["AccessState"] = mAccessState.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Failed parses of either enum leave the zero members, P_SINGLEVALUE and READWRITE.
			Enum.TryParse(extractString(obj["TemplateType"]), true, out mTemplateType);
			mPrimaryMeasureType = extractString(obj["PrimaryMeasureType"]);
			mSecondaryMeasureType = extractString(obj["SecondaryMeasureType"]);
			mEnumerators = mDatabase.ParseJsonObject<IfcPropertyEnumeration>(obj["Enumerators"] as JObject);
			mPrimaryUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["PrimaryUnit"] as JObject);
			mSecondaryUnit = mDatabase.ParseJsonObject<IfcUnit>(obj["SecondaryUnit"] as JObject);
			mExpression = extractString(obj["Expression"]);
			// Reading AccessState relies on the exact names written by setJSON, ignoring case.
			Enum.TryParse(extractString(obj["AccessState"]), true, out mAccessState);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Both enums are written lower-cased and read back through TryParse with ignoreCase.
			xml.SetAttribute("TemplateType", mTemplateType.ToString().ToLower());
			if (!string.IsNullOrEmpty(mPrimaryMeasureType))
				xml.SetAttribute("PrimaryMeasureType", mPrimaryMeasureType);
			if (!string.IsNullOrEmpty(mSecondaryMeasureType))
				xml.SetAttribute("SecondaryMeasureType", mSecondaryMeasureType);
			GeometryStep.AppendXml(xml, "Enumerators", mEnumerators, this, processed);
			GeometryStep.AppendXml(xml, "PrimaryUnit", mPrimaryUnit, this, processed);
			GeometryStep.AppendXml(xml, "SecondaryUnit", mSecondaryUnit, this, processed);
			if (!string.IsNullOrEmpty(mExpression))
				xml.SetAttribute("Expression", mExpression);
			// AccessState is always written, so elements produced here always carry it.
			xml.SetAttribute("AccessState", mAccessState.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing TemplateType attribute yields an empty string and leaves P_SINGLEVALUE.
			Enum.TryParse(xml.GetAttribute("TemplateType"), true, out mTemplateType);
			if (xml.HasAttribute("PrimaryMeasureType"))
				mPrimaryMeasureType = xml.GetAttribute("PrimaryMeasureType");
			if (xml.HasAttribute("SecondaryMeasureType"))
				mSecondaryMeasureType = xml.GetAttribute("SecondaryMeasureType");
			mEnumerators = GeometryStep.ReadXml<IfcPropertyEnumeration>(mDatabase, xml, "Enumerators");
			mPrimaryUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "PrimaryUnit");
			mSecondaryUnit = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "SecondaryUnit");
			if (xml.HasAttribute("Expression"))
				mExpression = xml.GetAttribute("Expression");
			// A missing AccessState attribute leaves READWRITE after the failed parse.
			Enum.TryParse(xml.GetAttribute("AccessState"), true, out mAccessState);
		}
	}
	#endregion

	#region JSON and XML of lists, selects and predefined sets
	public partial class IfcPropertyReferenceValue
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mUsageName))
				obj["UsageName"] = mUsageName;
			// The reference is written through SetJson as the select interface.
			GeometryStep.SetJson(obj, "PropertyReference", mPropertyReference, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mUsageName = extractString(obj["UsageName"]);
			// A token that is not a JSON object reaches ParseJsonObject as null through the as
			// cast.
			mPropertyReference = mDatabase.ParseJsonObject<IfcObjectReferenceSelect>(obj["PropertyReference"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mUsageName))
				xml.SetAttribute("UsageName", mUsageName);
			// UsageName becomes an attribute only when non-empty, and the reference a child
			// through AppendXml.
			GeometryStep.AppendXml(xml, "PropertyReference", mPropertyReference, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("UsageName"))
				mUsageName = xml.GetAttribute("UsageName");
			// The reference is read back as the select interface from the named child.
			mPropertyReference = GeometryStep.ReadXml<IfcObjectReferenceSelect>(mDatabase, xml, "PropertyReference");
		}
	}
	public partial class IfcDoorLiningProperties
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// NaN fields are skipped, so only dimensions that were set appear in the object.
			if (!double.IsNaN(mLiningDepth))
				obj["LiningDepth"] = mLiningDepth;
			if (!double.IsNaN(mLiningThickness))
				obj["LiningThickness"] = mLiningThickness;
			if (!double.IsNaN(mThresholdDepth))
				obj["ThresholdDepth"] = mThresholdDepth;
			if (!double.IsNaN(mThresholdThickness))
				obj["ThresholdThickness"] = mThresholdThickness;
			if (!double.IsNaN(mTransomThickness))
				obj["TransomThickness"] = mTransomThickness;
			if (!double.IsNaN(mTransomOffset))
				obj["TransomOffset"] = mTransomOffset;
			if (!double.IsNaN(mLiningOffset))
				obj["LiningOffset"] = mLiningOffset;
			if (!double.IsNaN(mThresholdOffset))
				obj["ThresholdOffset"] = mThresholdOffset;
			if (!double.IsNaN(mCasingThickness))
				obj["CasingThickness"] = mCasingThickness;
			if (!double.IsNaN(mCasingDepth))
				obj["CasingDepth"] = mCasingDepth;
			if (!double.IsNaN(mLiningToPanelOffsetX))
				obj["LiningToPanelOffsetX"] = mLiningToPanelOffsetX;
			if (!double.IsNaN(mLiningToPanelOffsetY))
				obj["LiningToPanelOffsetY"] = mLiningToPanelOffsetY;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Only keys that are present overwrite fields, so absent dimensions keep their NaN
			// default.
			if (obj["LiningDepth"] != null)
				mLiningDepth = obj["LiningDepth"].Value<double>();
			if (obj["LiningThickness"] != null)
				mLiningThickness = obj["LiningThickness"].Value<double>();
			if (obj["ThresholdDepth"] != null)
				mThresholdDepth = obj["ThresholdDepth"].Value<double>();
			if (obj["ThresholdThickness"] != null)
				mThresholdThickness = obj["ThresholdThickness"].Value<double>();
			if (obj["TransomThickness"] != null)
				mTransomThickness = obj["TransomThickness"].Value<double>();
			if (obj["TransomOffset"] != null)
				mTransomOffset = obj["TransomOffset"].Value<double>();
			if (obj["LiningOffset"] != null)
				mLiningOffset = obj["LiningOffset"].Value<double>();
			if (obj["ThresholdOffset"] != null)
				mThresholdOffset = obj["ThresholdOffset"].Value<double>();
			if (obj["CasingThickness"] != null)
				mCasingThickness = obj["CasingThickness"].Value<double>();
			if (obj["CasingDepth"] != null)
				mCasingDepth = obj["CasingDepth"].Value<double>();
			if (obj["LiningToPanelOffsetX"] != null)
				mLiningToPanelOffsetX = obj["LiningToPanelOffsetX"].Value<double>();
			if (obj["LiningToPanelOffsetY"] != null)
				mLiningToPanelOffsetY = obj["LiningToPanelOffsetY"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Doubles are formatted through ParserSTEP.DoubleToString, and ReadXml parses them
			// back with ParserSTEP.ParseDouble.
			if (!double.IsNaN(mLiningDepth))
				xml.SetAttribute("LiningDepth", ParserSTEP.DoubleToString(mLiningDepth));
			if (!double.IsNaN(mLiningThickness))
				xml.SetAttribute("LiningThickness", ParserSTEP.DoubleToString(mLiningThickness));
			if (!double.IsNaN(mThresholdDepth))
				xml.SetAttribute("ThresholdDepth", ParserSTEP.DoubleToString(mThresholdDepth));
			if (!double.IsNaN(mThresholdThickness))
				xml.SetAttribute("ThresholdThickness", ParserSTEP.DoubleToString(mThresholdThickness));
			if (!double.IsNaN(mTransomThickness))
				xml.SetAttribute("TransomThickness", ParserSTEP.DoubleToString(mTransomThickness));
			if (!double.IsNaN(mTransomOffset))
				xml.SetAttribute("TransomOffset", ParserSTEP.DoubleToString(mTransomOffset));
			if (!double.IsNaN(mLiningOffset))
				xml.SetAttribute("LiningOffset", ParserSTEP.DoubleToString(mLiningOffset));
			if (!double.IsNaN(mThresholdOffset))
				xml.SetAttribute("ThresholdOffset", ParserSTEP.DoubleToString(mThresholdOffset));
			if (!double.IsNaN(mCasingThickness))
				xml.SetAttribute("CasingThickness", ParserSTEP.DoubleToString(mCasingThickness));
			if (!double.IsNaN(mCasingDepth))
				xml.SetAttribute("CasingDepth", ParserSTEP.DoubleToString(mCasingDepth));
			if (!double.IsNaN(mLiningToPanelOffsetX))
				xml.SetAttribute("LiningToPanelOffsetX", ParserSTEP.DoubleToString(mLiningToPanelOffsetX));
			if (!double.IsNaN(mLiningToPanelOffsetY))
				xml.SetAttribute("LiningToPanelOffsetY", ParserSTEP.DoubleToString(mLiningToPanelOffsetY));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Attributes are read only when present, leaving the rest NaN.
			if (xml.HasAttribute("LiningDepth"))
				mLiningDepth = ParserSTEP.ParseDouble(xml.GetAttribute("LiningDepth"));
			if (xml.HasAttribute("LiningThickness"))
				mLiningThickness = ParserSTEP.ParseDouble(xml.GetAttribute("LiningThickness"));
			if (xml.HasAttribute("ThresholdDepth"))
				mThresholdDepth = ParserSTEP.ParseDouble(xml.GetAttribute("ThresholdDepth"));
			if (xml.HasAttribute("ThresholdThickness"))
				mThresholdThickness = ParserSTEP.ParseDouble(xml.GetAttribute("ThresholdThickness"));
			if (xml.HasAttribute("TransomThickness"))
				mTransomThickness = ParserSTEP.ParseDouble(xml.GetAttribute("TransomThickness"));
			if (xml.HasAttribute("TransomOffset"))
				mTransomOffset = ParserSTEP.ParseDouble(xml.GetAttribute("TransomOffset"));
			if (xml.HasAttribute("LiningOffset"))
				mLiningOffset = ParserSTEP.ParseDouble(xml.GetAttribute("LiningOffset"));
			if (xml.HasAttribute("ThresholdOffset"))
				mThresholdOffset = ParserSTEP.ParseDouble(xml.GetAttribute("ThresholdOffset"));
			if (xml.HasAttribute("CasingThickness"))
				mCasingThickness = ParserSTEP.ParseDouble(xml.GetAttribute("CasingThickness"));
			if (xml.HasAttribute("CasingDepth"))
				mCasingDepth = ParserSTEP.ParseDouble(xml.GetAttribute("CasingDepth"));
			if (xml.HasAttribute("LiningToPanelOffsetX"))
				mLiningToPanelOffsetX = ParserSTEP.ParseDouble(xml.GetAttribute("LiningToPanelOffsetX"));
			if (xml.HasAttribute("LiningToPanelOffsetY"))
				mLiningToPanelOffsetY = ParserSTEP.ParseDouble(xml.GetAttribute("LiningToPanelOffsetY"));
		}
	}
	public partial class IfcDoorPanelProperties
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Depth and width follow the NaN skip rule, while both enums are always written by
			// name.
			if (!double.IsNaN(mPanelDepth))
				obj["PanelDepth"] = mPanelDepth;
			obj["PanelOperation"] = mPanelOperation.ToString();
			if (!double.IsNaN(mPanelWidth))
				obj["PanelWidth"] = mPanelWidth;
			obj["PanelPosition"] = mPanelPosition.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["PanelDepth"] != null)
				mPanelDepth = obj["PanelDepth"].Value<double>();
			// A missing or unknown operation leaves SWINGING, and a missing position below leaves
			// LEFT.
			Enum.TryParse(extractString(obj["PanelOperation"]), true, out mPanelOperation);
			if (obj["PanelWidth"] != null)
				mPanelWidth = obj["PanelWidth"].Value<double>();
			Enum.TryParse(extractString(obj["PanelPosition"]), true, out mPanelPosition);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mPanelDepth))
				xml.SetAttribute("PanelDepth", ParserSTEP.DoubleToString(mPanelDepth));
			// Enums are lower-cased in XML and read back ignoring case.
			xml.SetAttribute("PanelOperation", mPanelOperation.ToString().ToLower());
			if (!double.IsNaN(mPanelWidth))
				xml.SetAttribute("PanelWidth", ParserSTEP.DoubleToString(mPanelWidth));
			xml.SetAttribute("PanelPosition", mPanelPosition.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("PanelDepth"))
				mPanelDepth = ParserSTEP.ParseDouble(xml.GetAttribute("PanelDepth"));
			// GetAttribute gives an empty string when absent, so the failed parse leaves the zero
			// member.
			Enum.TryParse(xml.GetAttribute("PanelOperation"), true, out mPanelOperation);
			if (xml.HasAttribute("PanelWidth"))
				mPanelWidth = ParserSTEP.ParseDouble(xml.GetAttribute("PanelWidth"));
			Enum.TryParse(xml.GetAttribute("PanelPosition"), true, out mPanelPosition);
		}
	}
	public partial class IfcWindowLiningProperties
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The same NaN skip rule as the door lining, over the window lining's eleven
			// dimensions.
			if (!double.IsNaN(mLiningDepth))
				obj["LiningDepth"] = mLiningDepth;
			if (!double.IsNaN(mLiningThickness))
				obj["LiningThickness"] = mLiningThickness;
			if (!double.IsNaN(mTransomThickness))
				obj["TransomThickness"] = mTransomThickness;
			if (!double.IsNaN(mMullionThickness))
				obj["MullionThickness"] = mMullionThickness;
			if (!double.IsNaN(mFirstTransomOffset))
				obj["FirstTransomOffset"] = mFirstTransomOffset;
			if (!double.IsNaN(mSecondTransomOffset))
				obj["SecondTransomOffset"] = mSecondTransomOffset;
			if (!double.IsNaN(mFirstMullionOffset))
				obj["FirstMullionOffset"] = mFirstMullionOffset;
			if (!double.IsNaN(mSecondMullionOffset))
				obj["SecondMullionOffset"] = mSecondMullionOffset;
			if (!double.IsNaN(mLiningOffset))
				obj["LiningOffset"] = mLiningOffset;
			if (!double.IsNaN(mLiningToPanelOffsetX))
				obj["LiningToPanelOffsetX"] = mLiningToPanelOffsetX;
			if (!double.IsNaN(mLiningToPanelOffsetY))
				obj["LiningToPanelOffsetY"] = mLiningToPanelOffsetY;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Present keys overwrite, and absent ones keep NaN.
			if (obj["LiningDepth"] != null)
				mLiningDepth = obj["LiningDepth"].Value<double>();
			if (obj["LiningThickness"] != null)
				mLiningThickness = obj["LiningThickness"].Value<double>();
			if (obj["TransomThickness"] != null)
				mTransomThickness = obj["TransomThickness"].Value<double>();
			if (obj["MullionThickness"] != null)
				mMullionThickness = obj["MullionThickness"].Value<double>();
			if (obj["FirstTransomOffset"] != null)
				mFirstTransomOffset = obj["FirstTransomOffset"].Value<double>();
			if (obj["SecondTransomOffset"] != null)
				mSecondTransomOffset = obj["SecondTransomOffset"].Value<double>();
			if (obj["FirstMullionOffset"] != null)
				mFirstMullionOffset = obj["FirstMullionOffset"].Value<double>();
			if (obj["SecondMullionOffset"] != null)
				mSecondMullionOffset = obj["SecondMullionOffset"].Value<double>();
			if (obj["LiningOffset"] != null)
				mLiningOffset = obj["LiningOffset"].Value<double>();
			if (obj["LiningToPanelOffsetX"] != null)
				mLiningToPanelOffsetX = obj["LiningToPanelOffsetX"].Value<double>();
			if (obj["LiningToPanelOffsetY"] != null)
				mLiningToPanelOffsetY = obj["LiningToPanelOffsetY"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Each set dimension becomes an attribute formatted by DoubleToString.
			if (!double.IsNaN(mLiningDepth))
				xml.SetAttribute("LiningDepth", ParserSTEP.DoubleToString(mLiningDepth));
			if (!double.IsNaN(mLiningThickness))
				xml.SetAttribute("LiningThickness", ParserSTEP.DoubleToString(mLiningThickness));
			if (!double.IsNaN(mTransomThickness))
				xml.SetAttribute("TransomThickness", ParserSTEP.DoubleToString(mTransomThickness));
			if (!double.IsNaN(mMullionThickness))
				xml.SetAttribute("MullionThickness", ParserSTEP.DoubleToString(mMullionThickness));
			if (!double.IsNaN(mFirstTransomOffset))
				xml.SetAttribute("FirstTransomOffset", ParserSTEP.DoubleToString(mFirstTransomOffset));
			if (!double.IsNaN(mSecondTransomOffset))
				xml.SetAttribute("SecondTransomOffset", ParserSTEP.DoubleToString(mSecondTransomOffset));
			if (!double.IsNaN(mFirstMullionOffset))
				xml.SetAttribute("FirstMullionOffset", ParserSTEP.DoubleToString(mFirstMullionOffset));
			if (!double.IsNaN(mSecondMullionOffset))
				xml.SetAttribute("SecondMullionOffset", ParserSTEP.DoubleToString(mSecondMullionOffset));
			if (!double.IsNaN(mLiningOffset))
				xml.SetAttribute("LiningOffset", ParserSTEP.DoubleToString(mLiningOffset));
			if (!double.IsNaN(mLiningToPanelOffsetX))
				xml.SetAttribute("LiningToPanelOffsetX", ParserSTEP.DoubleToString(mLiningToPanelOffsetX));
			if (!double.IsNaN(mLiningToPanelOffsetY))
				xml.SetAttribute("LiningToPanelOffsetY", ParserSTEP.DoubleToString(mLiningToPanelOffsetY));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Missing attributes leave their fields NaN.
			if (xml.HasAttribute("LiningDepth"))
				mLiningDepth = ParserSTEP.ParseDouble(xml.GetAttribute("LiningDepth"));
			if (xml.HasAttribute("LiningThickness"))
				mLiningThickness = ParserSTEP.ParseDouble(xml.GetAttribute("LiningThickness"));
			if (xml.HasAttribute("TransomThickness"))
				mTransomThickness = ParserSTEP.ParseDouble(xml.GetAttribute("TransomThickness"));
			if (xml.HasAttribute("MullionThickness"))
				mMullionThickness = ParserSTEP.ParseDouble(xml.GetAttribute("MullionThickness"));
			if (xml.HasAttribute("FirstTransomOffset"))
				mFirstTransomOffset = ParserSTEP.ParseDouble(xml.GetAttribute("FirstTransomOffset"));
			if (xml.HasAttribute("SecondTransomOffset"))
				mSecondTransomOffset = ParserSTEP.ParseDouble(xml.GetAttribute("SecondTransomOffset"));
			if (xml.HasAttribute("FirstMullionOffset"))
				mFirstMullionOffset = ParserSTEP.ParseDouble(xml.GetAttribute("FirstMullionOffset"));
			if (xml.HasAttribute("SecondMullionOffset"))
				mSecondMullionOffset = ParserSTEP.ParseDouble(xml.GetAttribute("SecondMullionOffset"));
			if (xml.HasAttribute("LiningOffset"))
				mLiningOffset = ParserSTEP.ParseDouble(xml.GetAttribute("LiningOffset"));
			if (xml.HasAttribute("LiningToPanelOffsetX"))
				mLiningToPanelOffsetX = ParserSTEP.ParseDouble(xml.GetAttribute("LiningToPanelOffsetX"));
			if (xml.HasAttribute("LiningToPanelOffsetY"))
				mLiningToPanelOffsetY = ParserSTEP.ParseDouble(xml.GetAttribute("LiningToPanelOffsetY"));
		}
	}
	public partial class IfcWindowPanelProperties
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Both enums are always written by name, and the frame dimensions only when not NaN.
			obj["OperationType"] = mOperationType.ToString();
			obj["PanelPosition"] = mPanelPosition.ToString();
			if (!double.IsNaN(mFrameDepth))
				obj["FrameDepth"] = mFrameDepth;
			if (!double.IsNaN(mFrameThickness))
				obj["FrameThickness"] = mFrameThickness;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Failed parses leave SIDEHUNGRIGHTHAND and LEFT, the zero members.
			Enum.TryParse(extractString(obj["OperationType"]), true, out mOperationType);
			Enum.TryParse(extractString(obj["PanelPosition"]), true, out mPanelPosition);
			if (obj["FrameDepth"] != null)
				mFrameDepth = obj["FrameDepth"].Value<double>();
			if (obj["FrameThickness"] != null)
				mFrameThickness = obj["FrameThickness"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Lower-cased enum names read back through the case-insensitive parse.
			xml.SetAttribute("OperationType", mOperationType.ToString().ToLower());
			xml.SetAttribute("PanelPosition", mPanelPosition.ToString().ToLower());
			if (!double.IsNaN(mFrameDepth))
				xml.SetAttribute("FrameDepth", ParserSTEP.DoubleToString(mFrameDepth));
			if (!double.IsNaN(mFrameThickness))
				xml.SetAttribute("FrameThickness", ParserSTEP.DoubleToString(mFrameThickness));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Missing enum attributes give empty strings and so leave the zero members.
			Enum.TryParse(xml.GetAttribute("OperationType"), true, out mOperationType);
			Enum.TryParse(xml.GetAttribute("PanelPosition"), true, out mPanelPosition);
			// Frame dimensions are read only when their attributes exist, keeping NaN otherwise.
			if (xml.HasAttribute("FrameDepth"))
				mFrameDepth = ParserSTEP.ParseDouble(xml.GetAttribute("FrameDepth"));
			if (xml.HasAttribute("FrameThickness"))
				mFrameThickness = ParserSTEP.ParseDouble(xml.GetAttribute("FrameThickness"));
		}
	}
	#endregion
}
