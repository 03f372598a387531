using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;

using Newtonsoft.Json.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// The root of every object, relationship and property definition: GlobalId, OwnerHistory,
	/// Name and Description.
	/// </summary>
	/// <summary>
	/// An entity known by its name.
	/// </summary>
	public interface NamedObjectIfc : IBaseClassIfc
	{
		string Name { get; set; }
	}
	[Serializable]
	public abstract partial class IfcRoot : BaseClassIfc, NamedObjectIfc
	{
		internal string mGlobalId = "";
		internal BaseClassIfc mOwnerHistory = null;// IfcOwnerHistory
		internal string mName = "", mDescription = "";

		/// <summary>
		/// The GUID in its 22-character IFC form.
		/// </summary>
		public string GlobalId { get { return mGlobalId; } set { mGlobalId = value; } }
		public Guid Guid { get { return ParserIfc.DecodeGlobalID(mGlobalId); } set { mGlobalId = ParserIfc.EncodeGuid(value); } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }

		protected IfcRoot() : base() { }
		/// <summary>
		/// A new object takes the owner history of its addition where the database's factory
		/// generates owner histories.
		/// </summary>
		protected IfcRoot(DatabaseIfc db) : base(db)
		{
			mGlobalId = ParserIfc.EncodeGuid(Guid.NewGuid());
			if (db != null && db.Factory.Options.GenerateOwnerHistory)
				mOwnerHistory = db.Factory.OwnerHistoryAdded;
		}
		/// <summary>
		/// The duplicate keeps the GlobalId and, unless the options give another, the owner
		/// history (without one, it takes the factory's as a new object does): it is the same
		/// object in another model.
		/// </summary>
		protected IfcRoot(DatabaseIfc db, IfcRoot r, DuplicateOptions options) : base(db, r)
		{
			mGlobalId = r.mGlobalId;
			mName = r.mName;
			mDescription = r.mDescription;
			if (options.mOwnerHistory != null)
				mOwnerHistory = options.mOwnerHistory;
			else if (r.mOwnerHistory != null)
				mOwnerHistory = db.Factory.Duplicate(r.mOwnerHistory, options);
			else if (db.Factory.Options.GenerateOwnerHistory)
				mOwnerHistory = db.Factory.OwnerHistoryAdded;
		}
		/// <summary>
		/// An entity of the class named (in any case, as IfcWall) in this one's place: it takes its
		/// instance number in the database (so what refers to this one refers to it in a file written
		/// after) and the attributes and relationships of the classes the two share. Null when the
		/// name is no concrete class of the kind T.
		/// </summary>
		internal T changeClass<T>(string className) where T : IfcRoot
		{
			T result = string.IsNullOrEmpty(className) ? null : DatabaseIfc.Construct(className) as T;
			if (result == null)
				return null;
			Type common = GetType();
			while (!common.IsAssignableFrom(result.GetType()))
				common = common.BaseType;
			for (Type type = common; type != typeof(BaseClassIfc); type = type.BaseType)
			{
				foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					field.SetValue(result, field.GetValue(this));
			}
			ReplaceDatabase(result);
			return result;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return "'" + mGlobalId + "'," + (mOwnerHistory == null ? "$" : "#" + mOwnerHistory.StepId) + "," +
				(string.IsNullOrEmpty(mName) ? "$" : "'" + ParserSTEP.Encode(mName) + "'") + "," +
				(string.IsNullOrEmpty(mDescription) ? "$" : "'" + ParserSTEP.Encode(mDescription) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mGlobalId = ParserSTEP.StripString(str, ref pos, len);
			int ownerHistory = ParserSTEP.StripLink(str, ref pos, len);
			if (ownerHistory > 0)
				dictionary.TryGetValue(ownerHistory, out mOwnerHistory);
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["GlobalId"] = mGlobalId;
			if (options.SerializeOwnerHistory && mOwnerHistory != null)
				obj["OwnerHistory"] = mOwnerHistory.getJson(this, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["GlobalId"];
			if (token != null)
				mGlobalId = token.Value<string>();
			Name = extractString(obj["Name"]);
			Description = extractString(obj["Description"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("GlobalId", mGlobalId);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("GlobalId"))
				mGlobalId = xml.Attributes["GlobalId"].Value;
			if (xml.HasAttribute("Name"))
				mName = xml.Attributes["Name"].Value;
			if (xml.HasAttribute("Description"))
				mDescription = xml.Attributes["Description"].Value;
		}
	}
}
