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
		internal string mMethodOfMeasurement = "";
		internal Dictionary<string, IfcPhysicalQuantity> mQuantities = new Dictionary<string, IfcPhysicalQuantity>();
		public string MethodOfMeasurement { get { return mMethodOfMeasurement; } set { mMethodOfMeasurement = value == null ? "" : value; } }
		public Dictionary<string, IfcPhysicalQuantity> Quantities { get { return mQuantities; } }

		internal IfcElementQuantity() : base() { }
		internal IfcElementQuantity(DatabaseIfc db, IfcElementQuantity q, DuplicateOptions options) : base(db, q, options)
		{
			mMethodOfMeasurement = q.mMethodOfMeasurement;
			foreach (IfcPhysicalQuantity quantity in q.mQuantities.Values)
				AddQuantity(db.Factory.Duplicate(quantity, options));
		}
		public IfcElementQuantity(string name, IEnumerable<IfcPhysicalQuantity> quantities) : base(quantities.First().Database, name)
		{
			foreach (IfcPhysicalQuantity quantity in quantities)
				AddQuantity(quantity);
		}
		internal void AddQuantity(IfcPhysicalQuantity quantity)
		{
			mQuantities[quantity.Name] = quantity;
			if (!quantity.mPartOfSet.Contains(this))
				quantity.mPartOfSet.Add(this);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mQuantities.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + "," + (string.IsNullOrEmpty(mMethodOfMeasurement) ? "$" : "'" + ParserSTEP.Encode(mMethodOfMeasurement) + "'") + "," + IfcRelationship.writeSet(mQuantities.Values);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mMethodOfMeasurement = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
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
		internal string mName = "", mDescription = "";
		internal SET<IfcElementQuantity> mPartOfSet = new SET<IfcElementQuantity>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }

		protected IfcPhysicalQuantity() : base() { }
		protected IfcPhysicalQuantity(DatabaseIfc db, string name) : base(db) { Name = name; }
		protected IfcPhysicalQuantity(DatabaseIfc db, IfcPhysicalQuantity q, DuplicateOptions options) : base(db, q) { mName = q.mName; mDescription = q.mDescription; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return "'" + ParserSTEP.Encode(mName) + "'," + (string.IsNullOrEmpty(mDescription) ? "$" : "'" + ParserSTEP.Encode(mDescription) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// A quantity of one value, in its Unit (the project's unit of the kind when unset), with the
	/// Formula that gave it (IFC4).
	/// </summary>
	[Serializable]
	public abstract partial class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
	{
		internal IfcNamedUnit mUnit = null;
		internal double mValue = 0;
		internal string mFormula = "";
		public IfcNamedUnit Unit { get { return mUnit; } set { mUnit = value; } }
		public string Formula { get { return mFormula; } set { mFormula = value == null ? "" : value; } }

		protected IfcPhysicalSimpleQuantity() : base() { }
		protected IfcPhysicalSimpleQuantity(DatabaseIfc db, string name, double value) : base(db, name) { mValue = value; }
		protected IfcPhysicalSimpleQuantity(DatabaseIfc db, IfcPhysicalSimpleQuantity q, DuplicateOptions options) : base(db, q, options)
		{
			mValue = q.mValue;
			mFormula = q.mFormula;
			if (q.mUnit != null)
				mUnit = db.Factory.Duplicate(q.mUnit, options);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string result = base.BuildStringSTEP(release) + "," + IfcRelationship.writeLink(mUnit) + "," + ParserSTEP.DoubleToString(mValue);
			return release < ReleaseVersion.IFC4 ? result : result + "," + (string.IsNullOrEmpty(mFormula) ? "$" : "'" + ParserSTEP.Encode(mFormula) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUnit = IfcRelationship.link<IfcNamedUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mValue = ParserSTEP.StripDouble(str, ref pos, len);
			if (release >= ReleaseVersion.IFC4)
				mFormula = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcPhysicalSimpleQuantity o = other as IfcPhysicalSimpleQuantity;
			return base.IsEquivalentTo(other, tol) && string.Compare(o.mName, mName) == 0 && Math.Abs(o.mValue - mValue) <= tol && o.mUnit == mUnit;
		}
	}

	[Serializable]
	public partial class IfcQuantityLength : IfcPhysicalSimpleQuantity
	{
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
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4X3 ? null : base.BuildStringSTEP(release); }
	}

	#region JSON and XML
	public partial class IfcElementQuantity
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mMethodOfMeasurement))
				obj["MethodOfMeasurement"] = mMethodOfMeasurement;
			GeometryStep.SetJson(obj, "Quantities", mQuantities.Values, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			MethodOfMeasurement = extractString(obj["MethodOfMeasurement"]);
			addQuantities(GeometryStep.ParseJson<IfcPhysicalQuantity>(mDatabase, obj["Quantities"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mMethodOfMeasurement))
				xml.SetAttribute("MethodOfMeasurement", mMethodOfMeasurement);
			GeometryStep.AppendXml(xml, "Quantities", mQuantities.Values, this, processed);
		}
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
		private void addQuantities(IEnumerable<IfcPhysicalQuantity> quantities)
		{
			foreach (IfcPhysicalQuantity quantity in quantities)
				AddQuantity(quantity);
		}
	}
	public partial class IfcPhysicalQuantity
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
		}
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
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Unit", mUnit, this, options);
			obj["Value"] = mValue;
			if (!string.IsNullOrEmpty(mFormula))
				obj["Formula"] = mFormula;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mUnit = mDatabase.ParseJsonObject<IfcNamedUnit>(obj["Unit"] as JObject);
			if (obj["Value"] != null)
				mValue = obj["Value"].Value<double>();
			Formula = extractString(obj["Formula"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Unit", mUnit, this, processed);
			xml.SetAttribute("Value", ParserSTEP.DoubleToString(mValue));
			if (!string.IsNullOrEmpty(mFormula))
				xml.SetAttribute("Formula", mFormula);
		}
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
}
