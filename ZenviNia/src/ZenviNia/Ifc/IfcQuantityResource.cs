/*
 * Models IFC quantity sets. An IfcElementQuantity holds physical quantities in a dictionary keyed
 * by name, and each quantity keeps a PartOfSet list of the sets that hold it. Every path in this
 * code that adds to a set goes through AddQuantity: construction, duplication, STEP, JSON and XML
 * reading, and the typed setters. That keeps both sides of the link in step. STEP output depends
 * on the release: Formula is written from IFC4 on, IfcQuantityNumber only from IFC4X3, and a set
 * left with no writable quantity yields null. The Qto_ classes expose named quantities as doubles
 * that read NaN when absent and replace the quantity object when set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Quantities held by name, with the method of measurement used.
	/// </summary>
	[Serializable]
	public partial class IfcElementQuantity : IfcPropertySetDefinition
	{
		/// <summary>
		/// Kept non-null by the property setter; an empty value is written to STEP as $ and left
		/// out of JSON and XML.
		/// </summary>
		internal string mMethodOfMeasurement = "";
		/// <summary>
		/// Keys come from ParserIfc.NameKey, which receives both the quantity's name and the
		/// quantity itself. Adding under a key already present replaces that entry.
		/// </summary>
		internal Dictionary<string, IfcPhysicalQuantity> mQuantities = new Dictionary<string, IfcPhysicalQuantity>();
		public string MethodOfMeasurement { get { return mMethodOfMeasurement; } set { mMethodOfMeasurement = value == null ? "" : value; } }
		/// <summary>
		/// Hands out the live dictionary, not a copy; entries changed through it skip the PartOfSet
		/// bookkeeping that AddQuantity does.
		/// </summary>
		public Dictionary<string, IfcPhysicalQuantity> Quantities { get { return mQuantities; } }
		/// <summary>
		/// The quantity of the name; null when there is none.
		/// </summary>
		public IfcPhysicalQuantity this[string name] { get { IfcPhysicalQuantity quantity; return mQuantities.TryGetValue(name, out quantity) ? quantity : null; } }

		/// <summary>
		/// Starts with no quantities; the readers below fill it through AddQuantity.
		/// </summary>
		internal IfcElementQuantity() : base() { }
		/// <summary>
		/// Each source quantity is duplicated into db and added through AddQuantity, so the copies
		/// list this new set in their PartOfSet rather than the source set.
		/// </summary>
		internal IfcElementQuantity(DatabaseIfc db, IfcElementQuantity q, DuplicateOptions options) : base(db, q, options)
		{
			// Copied straight from the field, since the source value is already non-null.
			mMethodOfMeasurement = q.mMethodOfMeasurement;
			foreach (IfcPhysicalQuantity quantity in q.mQuantities.Values)
				AddQuantity(db.Factory.Duplicate(quantity, options));
		}
		/// <summary>
		/// Used by the Qto_ classes, which start empty and gain quantities through setQuantity.
		/// </summary>
		protected IfcElementQuantity(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>
		/// The database comes from the first quantity, so an empty sequence throws from First().
		/// The sequence is enumerated twice, once for First and once for the loop.
		/// </summary>
		public IfcElementQuantity(string name, IEnumerable<IfcPhysicalQuantity> quantities) : base(quantities.First().Database, name)
		{
			foreach (IfcPhysicalQuantity quantity in quantities)
				AddQuantity(quantity);
		}
		/// <summary>
		/// Stores the quantity and records this set in the quantity's PartOfSet. A quantity
		/// replaced under the same key keeps this set in its own PartOfSet; only setQuantity
		/// removes that back-reference.
		/// </summary>
		internal void AddQuantity(IfcPhysicalQuantity quantity)
		{
			mQuantities[ParserIfc.NameKey(quantity.Name, quantity)] = quantity;
			// The Contains check keeps PartOfSet free of duplicates, so adding the same quantity
			// twice leaves one back-reference.
			if (!quantity.mPartOfSet.Contains(this))
				quantity.mPartOfSet.Add(this);
		}

		/// <summary>
		/// Writes the base attributes, then MethodOfMeasurement, then the set of quantity
		/// references.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IfcQuantityNumber came with IFC4X3: earlier releases leave it out.
			List<IfcPhysicalQuantity> quantities = mQuantities.Values.Where(x => release >= ReleaseVersion.IFC4X3 || !(x is IfcQuantityNumber)).ToList();
			// With no writable quantity the method returns null instead of a record. For example,
			// a set holding only an IfcQuantityNumber, written for IFC4, filters to an empty list
			// and gives null.
			if (quantities.Count == 0)
				return null;
			// MethodOfMeasurement becomes $ when empty, otherwise a quoted string encoded by
			// ParserSTEP.Encode.
			return base.BuildStringSTEP(release) + "," + (string.IsNullOrEmpty(mMethodOfMeasurement) ? "$" : "'" + ParserSTEP.Encode(mMethodOfMeasurement) + "'") + "," + IfcRelationship.writeSet(quantities);
		}
		/// <summary>
		/// Reads in the order BuildStringSTEP writes: the base attributes, the method string, then
		/// the list of links resolved through the id dictionary.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mMethodOfMeasurement = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// A quantity can be linked here before its own ParseStep has read its name. Its key is
			// then corrected by the Rekey call in IfcPhysicalQuantity.ParseStep, which walks
			// PartOfSet.
			foreach (IfcPhysicalQuantity quantity in IfcRelationship.links<IfcPhysicalQuantity>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)))
				AddQuantity(quantity);
		}
	}

	/// <summary>
	/// A quantity: its Name and Description; the quantity sets holding it are in PartOfSet.
	/// </summary>
	[Serializable]
	public abstract partial class IfcPhysicalQuantity : BaseClassIfc, IfcResourceObjectSelect
	{
		/// <summary>
		/// Both are kept non-null by their setters; an empty Description is written as $.
		/// </summary>
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Inverse of IfcElementQuantity.mQuantities, kept up by AddQuantity and setQuantity.
		/// </summary>
		internal SET<IfcElementQuantity> mPartOfSet = new SET<IfcElementQuantity>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }

		protected IfcPhysicalQuantity() : base() { }
		/// <summary>
		/// Goes through the Name setter, so a null name becomes an empty string.
		/// </summary>
		protected IfcPhysicalQuantity(DatabaseIfc db, string name) : base(db) { Name = name; }
		/// <summary>
		/// Only Name and Description are copied. PartOfSet starts empty and is filled when the copy
		/// is added to a set.
		/// </summary>
		protected IfcPhysicalQuantity(DatabaseIfc db, IfcPhysicalQuantity q, DuplicateOptions options) : base(db, q) { mName = q.mName; mDescription = q.mDescription; }

		/// <summary>
		/// Name is always quoted, even when empty, while an empty Description becomes $. For
		/// example, name Length with no description gives 'Length',$.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return "'" + ParserSTEP.Encode(mName) + "'," + (string.IsNullOrEmpty(mDescription) ? "$" : "'" + ParserSTEP.Encode(mDescription) + "'");
		}
		/// <summary>
		/// Reads Name then Description from the current position, matching the order
		/// BuildStringSTEP writes them.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Any set that already holds this quantity stored it before the name was known, so its
			// dictionary entry is moved to a key built from the name just read.
			foreach (IfcElementQuantity set in mPartOfSet)
				ParserIfc.Rekey(set.mQuantities, this, mName);
		}
	}

	/// <summary>
	/// A quantity of one value, in its Unit (the project's unit of the kind when unset), with the
	/// Formula that gave it (IFC4).
	/// </summary>
	[Serializable]
	public abstract partial class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
	{
		/// <summary>
		/// Null when no unit is linked.
		/// </summary>
		internal IfcNamedUnit mUnit = null;
		/// <summary>
		/// One storage field for every subclass: LengthValue, AreaValue, CountValue and the others
		/// all read and write it.
		/// </summary>
		internal double mValue = 0;
		internal string mFormula = "";
		public IfcNamedUnit Unit { get { return mUnit; } set { mUnit = value; } }
		public string Formula { get { return mFormula; } set { mFormula = value == null ? "" : value; } }

		protected IfcPhysicalSimpleQuantity() : base() { }
		protected IfcPhysicalSimpleQuantity(DatabaseIfc db, string name, double value) : base(db, name) { mValue = value; }
		/// <summary>
		/// The value and formula are copied as they are; the unit is duplicated into db only when
		/// the source has one.
		/// </summary>
		protected IfcPhysicalSimpleQuantity(DatabaseIfc db, IfcPhysicalSimpleQuantity q, DuplicateOptions options) : base(db, q, options)
		{
			mValue = q.mValue;
			mFormula = q.mFormula;
			if (q.mUnit != null)
				mUnit = db.Factory.Duplicate(q.mUnit, options);
		}

		/// <summary>
		/// Appends Unit and Value to Name and Description, then Formula only from IFC4 on. For
		/// example, a Length quantity with no description, unit or formula ends after its value for
		/// IFC2X3, and gains a trailing ,$ for IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string result = base.BuildStringSTEP(release) + "," + IfcRelationship.writeLink(mUnit) + "," + ParserSTEP.DoubleToString(mValue);
			return release < ReleaseVersion.IFC4 ? result : result + "," + (string.IsNullOrEmpty(mFormula) ? "$" : "'" + ParserSTEP.Encode(mFormula) + "'");
		}
		/// <summary>
		/// Formula is read only when release is IFC4 or later, mirroring BuildStringSTEP, so older
		/// records with one fewer attribute parse without shifting the position.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUnit = IfcRelationship.link<IfcNamedUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mValue = ParserSTEP.StripDouble(str, ref pos, len);
			if (release >= ReleaseVersion.IFC4)
				mFormula = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		/// <summary>
		/// Equivalent when the base check passes, the names match, the values differ by at most tol
		/// and the units compare equal with ==. Description and Formula are not compared. For
		/// example, with tol 0.001, values 2.0 and 2.0005 match, while 2.0 and 2.002 do not.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcPhysicalSimpleQuantity o = other as IfcPhysicalSimpleQuantity;
			// string.Compare without options is case-sensitive and uses the current culture.
			return base.IsEquivalentTo(other, tol) && string.Compare(o.mName, mName) == 0 && Math.Abs(o.mValue - mValue) <= tol && o.mUnit == mUnit;
		}
	}

	[Serializable]
	public partial class IfcQuantityLength : IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// LengthValue is another view of the shared mValue; the public constructor passes the
		/// length to the base as that value.
		/// </summary>
		public double LengthValue { get { return mValue; } set { mValue = value; } }
		internal IfcQuantityLength() : base() { }
		internal IfcQuantityLength(DatabaseIfc db, IfcQuantityLength q, DuplicateOptions options) : base(db, q, options) { }
		public IfcQuantityLength(DatabaseIfc db, string name, double length) : base(db, name, length) { }
	}
	[Serializable]
	public partial class IfcQuantityArea : IfcPhysicalSimpleQuantity
	{
		public double AreaValue { get { return mValue; } set { mValue = value; } }
		internal IfcQuantityArea() : base() { }
		internal IfcQuantityArea(DatabaseIfc db, IfcQuantityArea q, DuplicateOptions options) : base(db, q, options) { }
		public IfcQuantityArea(DatabaseIfc db, string name, double area) : base(db, name, area) { }
	}
	[Serializable]
	public partial class IfcQuantityVolume : IfcPhysicalSimpleQuantity
	{
		public double VolumeValue { get { return mValue; } set { mValue = value; } }
		internal IfcQuantityVolume() : base() { }
		internal IfcQuantityVolume(DatabaseIfc db, IfcQuantityVolume q, DuplicateOptions options) : base(db, q, options) { }
		public IfcQuantityVolume(DatabaseIfc db, string name, double volume) : base(db, name, volume) { }
	}
	[Serializable]
	public partial class IfcQuantityCount : IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// Stored as a double, so a fractional count is kept as given.
		/// </summary>
		public double CountValue { get { return mValue; } set { mValue = value; } }
		internal IfcQuantityCount() : base() { }
		internal IfcQuantityCount(DatabaseIfc db, IfcQuantityCount q, DuplicateOptions options) : base(db, q, options) { }
		public IfcQuantityCount(DatabaseIfc db, string name, double count) : base(db, name, count) { }
	}
	[Serializable]
	public partial class IfcQuantityWeight : IfcPhysicalSimpleQuantity
	{
		public double WeightValue { get { return mValue; } set { mValue = value; } }
		internal IfcQuantityWeight() : base() { }
		internal IfcQuantityWeight(DatabaseIfc db, IfcQuantityWeight q, DuplicateOptions options) : base(db, q, options) { }
		public IfcQuantityWeight(DatabaseIfc db, string name, double weight) : base(db, name, weight) { }
	}
	[Serializable]
	public partial class IfcQuantityTime : IfcPhysicalSimpleQuantity
	{
		public double TimeValue { get { return mValue; } set { mValue = value; } }
		internal IfcQuantityTime() : base() { }
		internal IfcQuantityTime(DatabaseIfc db, IfcQuantityTime q, DuplicateOptions options) : base(db, q, options) { }
		public IfcQuantityTime(DatabaseIfc db, string name, double time) : base(db, name, time) { }
	}
	/// <summary>
	/// A number without unit kind (IFC4X3); not written in earlier releases.
	/// </summary>
	[Serializable]
	public partial class IfcQuantityNumber : IfcPhysicalSimpleQuantity
	{
		public double NumberValue { get { return mValue; } set { mValue = value; } }
		internal IfcQuantityNumber() : base() { }
		internal IfcQuantityNumber(DatabaseIfc db, IfcQuantityNumber q, DuplicateOptions options) : base(db, q, options) { }
		public IfcQuantityNumber(DatabaseIfc db, string name, double number) : base(db, name, number) { }
		/// <summary>
		/// Returns null before IFC4X3, the same rule IfcElementQuantity.BuildStringSTEP uses to
		/// leave this quantity out of its reference list.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4X3 ? null : base.BuildStringSTEP(release); }
	}

	#region JSON and XML
	public partial class IfcElementQuantity
	{
		/// <summary>
		/// MethodOfMeasurement is written only when non-empty; the quantities are written as a list
		/// under Quantities, with this set as host.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mMethodOfMeasurement))
				obj["MethodOfMeasurement"] = mMethodOfMeasurement;
			GeometryStep.SetJson(obj, "Quantities", mQuantities.Values, this, options);
		}
		/// <summary>
		/// MethodOfMeasurement goes through its setter, so a null result becomes empty. Parsed
		/// quantities are added through AddQuantity so their PartOfSet includes this set.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			MethodOfMeasurement = extractString(obj["MethodOfMeasurement"]);
			addQuantities(GeometryStep.ParseJson<IfcPhysicalQuantity>(mDatabase, obj["Quantities"]));
		}
		/// <summary>
		/// Mirrors setJSON: an attribute for a non-empty method, and a Quantities list of child
		/// elements.
		/// </summary>
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mMethodOfMeasurement))
				xml.SetAttribute("MethodOfMeasurement", mMethodOfMeasurement);
			GeometryStep.AppendXml(xml, "Quantities", mQuantities.Values, this, processed);
		}
		/// <summary>
		/// A missing MethodOfMeasurement attribute leaves the current value unchanged.
		/// </summary>
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("MethodOfMeasurement"))
				MethodOfMeasurement = xml.GetAttribute("MethodOfMeasurement");
			addQuantities(GeometryStep.ReadXmlList<IfcPhysicalQuantity>(mDatabase, xml, "Quantities"));
		}
	}
	public partial class IfcElementQuantity
	{
		/// <summary>
		/// Shared by the JSON and XML readers, so both set the PartOfSet back-references the same
		/// way.
		/// </summary>
		private void addQuantities(IEnumerable<IfcPhysicalQuantity> quantities)
		{
			foreach (IfcPhysicalQuantity quantity in quantities)
				AddQuantity(quantity);
		}
	}
	public partial class IfcPhysicalQuantity
	{
		/// <summary>
		/// Empty Name and Description are left out of the JSON object rather than written as empty
		/// strings.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
		}
		/// <summary>
		/// Both go through their setters, so a missing or null value becomes an empty string.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Name = extractString(obj["Name"]);
			Description = extractString(obj["Description"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
		}
		/// <summary>
		/// Attributes that are absent leave the current values unchanged.
		/// </summary>
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
		}
	}
	public partial class IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// Value is always written, even when it is 0; Formula only when non-empty.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Unit", mUnit, this, options);
			obj["Value"] = mValue;
			if (!string.IsNullOrEmpty(mFormula))
				obj["Formula"] = mFormula;
		}
		/// <summary>
		/// A missing Value key keeps the current value; Formula goes through its setter, so null
		/// becomes empty.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The unit is assigned to the field directly, so a missing unit can leave it null.
			mUnit = mDatabase.ParseJsonObject<IfcNamedUnit>(obj["Unit"] as JObject);
			if (obj["Value"] != null)
				mValue = obj["Value"].Value<double>();
			Formula = extractString(obj["Formula"]);
		}
		/// <summary>
		/// Value is formatted with ParserSTEP.DoubleToString and read back in ReadXml with
		/// ParserSTEP.ParseDouble, so both sides use the STEP number format.
		/// </summary>
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Unit", mUnit, this, processed);
			xml.SetAttribute("Value", ParserSTEP.DoubleToString(mValue));
			if (!string.IsNullOrEmpty(mFormula))
				xml.SetAttribute("Formula", mFormula);
		}
		/// <summary>
		/// A missing Value attribute keeps the current value; the unit is read from a Unit child
		/// element.
		/// </summary>
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mUnit = GeometryStep.ReadXml<IfcNamedUnit>(mDatabase, xml, "Unit");
			if (xml.HasAttribute("Value"))
				mValue = ParserSTEP.ParseDouble(xml.GetAttribute("Value"));
			if (xml.HasAttribute("Formula"))
				Formula = xml.GetAttribute("Formula");
		}
	}
	#endregion

	#region Quantity sets of the specification
	public partial class IfcElementQuantity
	{
		/// <summary>
		/// Looks the name up directly and returns NaN when it is absent or is not a simple
		/// quantity. For example, a new Qto_WallBaseQuantities reads Height as NaN until Height is
		/// set, so callers test with double.IsNaN rather than comparing with 0.
		/// </summary>
		internal double getQuantity(string name) { IfcPhysicalQuantity quantity; return mQuantities.TryGetValue(name, out quantity) && quantity is IfcPhysicalSimpleQuantity simple ? simple.mValue : double.NaN; }
		/// <summary>
		/// The quantity of the name takes the value; the quantity it replaces leaves the set.
		/// </summary>
		internal void setQuantity(IfcPhysicalSimpleQuantity quantity)
		{
			// Receives the quantity currently stored under the name, if there is one.
			IfcPhysicalQuantity existing;
			// The quantity being replaced loses its back-reference to this set. The check against
			// the same object stops a quantity from being unlinked from a set it is about to
			// rejoin.
			if (mQuantities.TryGetValue(quantity.Name, out existing) && existing != quantity)
				existing.mPartOfSet.Remove(this);
			// Overwrites the dictionary slot and adds this set to the new quantity's PartOfSet.
			AddQuantity(quantity);
		}
	}
	/// <summary>
	/// Qto_BeamBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_BeamBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// Each setter builds a new quantity with no unit and no formula, rather than changing the
		/// stored one. For example, setting Length to 6 and then to 7 leaves two IfcQuantityLength
		/// objects, and only the second stays in the set.
		/// </summary>
		public double Length { get { return getQuantity("Length"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Length", value)); } }
		public double CrossSectionArea { get { return getQuantity("CrossSectionArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "CrossSectionArea", value)); } }
		public double OuterSurfaceArea { get { return getQuantity("OuterSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "OuterSurfaceArea", value)); } }
		public double GrossSurfaceArea { get { return getQuantity("GrossSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossSurfaceArea", value)); } }
		public double NetSurfaceArea { get { return getQuantity("NetSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetSurfaceArea", value)); } }
		public double GrossVolume { get { return getQuantity("GrossVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "GrossVolume", value)); } }
		public double NetVolume { get { return getQuantity("NetVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "NetVolume", value)); } }
		public double GrossWeight { get { return getQuantity("GrossWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "GrossWeight", value)); } }
		public double NetWeight { get { return getQuantity("NetWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "NetWeight", value)); } }
		/// <summary>
		/// Written under the STEP class name IfcElementQuantity; the set's Name string, set by the
		/// public constructor, is what distinguishes the kind of set.
		/// </summary>
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_BeamBaseQuantities() : base() { }
		internal Qto_BeamBaseQuantities(DatabaseIfc db, Qto_BeamBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Names the set after this class and links it to related through RelateObjectDefinition;
		/// no quantities exist until a property is set.
		/// </summary>
		public Qto_BeamBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_BeamBaseQuantities") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Qto_ColumnBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_ColumnBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// Same nine quantities, kinds and behaviour as Qto_BeamBaseQuantities.
		/// </summary>
		public double Length { get { return getQuantity("Length"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Length", value)); } }
		public double CrossSectionArea { get { return getQuantity("CrossSectionArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "CrossSectionArea", value)); } }
		public double OuterSurfaceArea { get { return getQuantity("OuterSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "OuterSurfaceArea", value)); } }
		public double GrossSurfaceArea { get { return getQuantity("GrossSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossSurfaceArea", value)); } }
		public double NetSurfaceArea { get { return getQuantity("NetSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetSurfaceArea", value)); } }
		public double GrossVolume { get { return getQuantity("GrossVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "GrossVolume", value)); } }
		public double NetVolume { get { return getQuantity("NetVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "NetVolume", value)); } }
		public double GrossWeight { get { return getQuantity("GrossWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "GrossWeight", value)); } }
		public double NetWeight { get { return getQuantity("NetWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "NetWeight", value)); } }
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_ColumnBaseQuantities() : base() { }
		internal Qto_ColumnBaseQuantities(DatabaseIfc db, Qto_ColumnBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Named Qto_ColumnBaseQuantities and linked to related on creation.
		/// </summary>
		public Qto_ColumnBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_ColumnBaseQuantities") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Qto_PileBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_PileBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// Like the beam set but without NetSurfaceArea; lengths use IfcQuantityLength, areas
		/// IfcQuantityArea, volumes IfcQuantityVolume, weights IfcQuantityWeight.
		/// </summary>
		public double Length { get { return getQuantity("Length"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Length", value)); } }
		public double CrossSectionArea { get { return getQuantity("CrossSectionArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "CrossSectionArea", value)); } }
		public double OuterSurfaceArea { get { return getQuantity("OuterSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "OuterSurfaceArea", value)); } }
		public double GrossSurfaceArea { get { return getQuantity("GrossSurfaceArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossSurfaceArea", value)); } }
		public double GrossVolume { get { return getQuantity("GrossVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "GrossVolume", value)); } }
		public double NetVolume { get { return getQuantity("NetVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "NetVolume", value)); } }
		public double GrossWeight { get { return getQuantity("GrossWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "GrossWeight", value)); } }
		public double NetWeight { get { return getQuantity("NetWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "NetWeight", value)); } }
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_PileBaseQuantities() : base() { }
		internal Qto_PileBaseQuantities(DatabaseIfc db, Qto_PileBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Named Qto_PileBaseQuantities and linked to related on creation.
		/// </summary>
		public Qto_PileBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_PileBaseQuantities") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Qto_RoofBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_RoofBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// Holds only three area quantities, each an IfcQuantityArea created anew on every
		/// assignment.
		/// </summary>
		public double GrossArea { get { return getQuantity("GrossArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossArea", value)); } }
		public double NetArea { get { return getQuantity("NetArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetArea", value)); } }
		public double ProjectedArea { get { return getQuantity("ProjectedArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "ProjectedArea", value)); } }
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_RoofBaseQuantities() : base() { }
		internal Qto_RoofBaseQuantities(DatabaseIfc db, Qto_RoofBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Named Qto_RoofBaseQuantities and linked to related on creation.
		/// </summary>
		public Qto_RoofBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_RoofBaseQuantities") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Qto_SlabBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_SlabBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// Width, Length, Depth and Perimeter are lengths; the remaining six are area, volume and
		/// weight quantities.
		/// </summary>
		public double Width { get { return getQuantity("Width"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Width", value)); } }
		public double Length { get { return getQuantity("Length"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Length", value)); } }
		public double Depth { get { return getQuantity("Depth"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Depth", value)); } }
		public double Perimeter { get { return getQuantity("Perimeter"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Perimeter", value)); } }
		public double GrossArea { get { return getQuantity("GrossArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossArea", value)); } }
		public double NetArea { get { return getQuantity("NetArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetArea", value)); } }
		public double GrossVolume { get { return getQuantity("GrossVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "GrossVolume", value)); } }
		public double NetVolume { get { return getQuantity("NetVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "NetVolume", value)); } }
		public double GrossWeight { get { return getQuantity("GrossWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "GrossWeight", value)); } }
		public double NetWeight { get { return getQuantity("NetWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "NetWeight", value)); } }
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_SlabBaseQuantities() : base() { }
		internal Qto_SlabBaseQuantities(DatabaseIfc db, Qto_SlabBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Named Qto_SlabBaseQuantities and linked to related on creation.
		/// </summary>
		public Qto_SlabBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_SlabBaseQuantities") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Qto_SpaceBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_SpaceBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// The five height and perimeter values are lengths, six are areas and two are volumes;
		/// this set has no weights.
		/// </summary>
		public double Height { get { return getQuantity("Height"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Height", value)); } }
		public double FinishCeilingHeight { get { return getQuantity("FinishCeilingHeight"); } set { setQuantity(new IfcQuantityLength(mDatabase, "FinishCeilingHeight", value)); } }
		public double FinishFloorHeight { get { return getQuantity("FinishFloorHeight"); } set { setQuantity(new IfcQuantityLength(mDatabase, "FinishFloorHeight", value)); } }
		public double GrossPerimeter { get { return getQuantity("GrossPerimeter"); } set { setQuantity(new IfcQuantityLength(mDatabase, "GrossPerimeter", value)); } }
		public double NetPerimeter { get { return getQuantity("NetPerimeter"); } set { setQuantity(new IfcQuantityLength(mDatabase, "NetPerimeter", value)); } }
		public double GrossFloorArea { get { return getQuantity("GrossFloorArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossFloorArea", value)); } }
		public double NetFloorArea { get { return getQuantity("NetFloorArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetFloorArea", value)); } }
		public double GrossWallArea { get { return getQuantity("GrossWallArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossWallArea", value)); } }
		public double NetWallArea { get { return getQuantity("NetWallArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetWallArea", value)); } }
		public double GrossCeilingArea { get { return getQuantity("GrossCeilingArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossCeilingArea", value)); } }
		public double NetCeilingArea { get { return getQuantity("NetCeilingArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetCeilingArea", value)); } }
		public double GrossVolume { get { return getQuantity("GrossVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "GrossVolume", value)); } }
		public double NetVolume { get { return getQuantity("NetVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "NetVolume", value)); } }
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_SpaceBaseQuantities() : base() { }
		internal Qto_SpaceBaseQuantities(DatabaseIfc db, Qto_SpaceBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Named Qto_SpaceBaseQuantities and linked to related on creation.
		/// </summary>
		public Qto_SpaceBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_SpaceBaseQuantities") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Qto_WallBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_WallBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// Three lengths, four areas, two volumes and two weights; reading any that was never set
		/// gives NaN.
		/// </summary>
		public double Length { get { return getQuantity("Length"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Length", value)); } }
		public double Width { get { return getQuantity("Width"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Width", value)); } }
		public double Height { get { return getQuantity("Height"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Height", value)); } }
		public double GrossFootprintArea { get { return getQuantity("GrossFootprintArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossFootprintArea", value)); } }
		public double NetFootprintArea { get { return getQuantity("NetFootprintArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetFootprintArea", value)); } }
		public double GrossSideArea { get { return getQuantity("GrossSideArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "GrossSideArea", value)); } }
		public double NetSideArea { get { return getQuantity("NetSideArea"); } set { setQuantity(new IfcQuantityArea(mDatabase, "NetSideArea", value)); } }
		public double GrossVolume { get { return getQuantity("GrossVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "GrossVolume", value)); } }
		public double NetVolume { get { return getQuantity("NetVolume"); } set { setQuantity(new IfcQuantityVolume(mDatabase, "NetVolume", value)); } }
		public double GrossWeight { get { return getQuantity("GrossWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "GrossWeight", value)); } }
		public double NetWeight { get { return getQuantity("NetWeight"); } set { setQuantity(new IfcQuantityWeight(mDatabase, "NetWeight", value)); } }
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_WallBaseQuantities() : base() { }
		internal Qto_WallBaseQuantities(DatabaseIfc db, Qto_WallBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Named Qto_WallBaseQuantities and linked to related on creation.
		/// </summary>
		public Qto_WallBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_WallBaseQuantities") { RelateObjectDefinition(related); }
	}
	/// <summary>
	/// Qto_WindowBaseQuantities of the IFC quantity set specification, written as an IfcElementQuantity of that name.
	/// </summary>
	[Serializable]
	public partial class Qto_WindowBaseQuantities : IfcElementQuantity
	{
		/// <summary>
		/// Three length quantities and one area; each assignment swaps in a new quantity and
		/// unlinks the old one from this set.
		/// </summary>
		public double Width { get { return getQuantity("Width"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Width", value)); } }
		public double Height { get { return getQuantity("Height"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Height", value)); } }
		public double Perimeter { get { return getQuantity("Perimeter"); } set { setQuantity(new IfcQuantityLength(mDatabase, "Perimeter", value)); } }
		public double Area { get { return getQuantity("Area"); } set { setQuantity(new IfcQuantityArea(mDatabase, "Area", value)); } }
		public override string StepClassName { get { return "IfcElementQuantity"; } }

		internal Qto_WindowBaseQuantities() : base() { }
		internal Qto_WindowBaseQuantities(DatabaseIfc db, Qto_WindowBaseQuantities q, DuplicateOptions options) : base(db, q, options) { }
		/// <summary>
		/// Named Qto_WindowBaseQuantities and linked to related on creation.
		/// </summary>
		public Qto_WindowBaseQuantities(IfcObjectDefinition related) : base(related.Database, "Qto_WindowBaseQuantities") { RelateObjectDefinition(related); }
	}
	#endregion
}
