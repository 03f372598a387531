using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	public interface IBaseClassIfc : ISTEPEntity
	{
		string StepClassName { get; }
		DatabaseIfc Database { get; }
	}
	/// <summary>
	/// Every IFC entity. A class plugs into reading and writing by overriding BuildStringSTEP
	/// (its attributes after those of its base, in schema order) and ParseStep (reading them back
	/// in the same order), and by having a parameterless constructor for the reader.
	/// </summary>
	[Serializable]
	public abstract partial class BaseClassIfc : STEPEntity, IBaseClassIfc
	{
		internal DatabaseIfc mDatabase = null;
		public DatabaseIfc Database { get { return mDatabase; } }
		/// <summary>
		/// The entity name written to file; a class written under another entity name overrides it.
		/// </summary>
		public virtual string StepClassName { get { return GetType().Name; } }

		#region Constructors
		protected BaseClassIfc() : base() { initialize(); }
		/// <summary>
		/// Adds the new entity to db under the next instance number.
		/// </summary>
		protected BaseClassIfc(DatabaseIfc db) : base()
		{
			initialize();
			if (db != null)
				db.AddEntity(this);
		}
		/// <summary>
		/// The duplicate of e made in db; e is mapped to it so that later duplicates of e in db
		/// give this entity.
		/// </summary>
		protected BaseClassIfc(DatabaseIfc db, BaseClassIfc e) : this(db)
		{
			db.Factory.mDuplicateMapping.AddMapping(e, StepId);
		}
		#endregion

		/// <summary>
		/// Run by every constructor, before the entity joins a database: where a class attaches
		/// the handlers of its aggregates.
		/// </summary>
		protected virtual void initialize() { }

		#region STEP
		protected virtual string BuildStringSTEP(ReleaseVersion release) { return ""; }
		/// <summary>
		/// The instance as a line of the DATA section; empty when the entity has no form in the
		/// release (BuildStringSTEP gives null) or nothing to write (it gives "").
		/// </summary>
		internal string StringSTEP(ReleaseVersion release)
		{
			string str = BuildStringSTEP(release);
			if (string.IsNullOrEmpty(str))
				return "";
			return "#" + StepId + "= " + StepClassName.ToUpper() + "(" + str + ");";
		}
		/// <summary>
		/// Reads the attributes of an instance from str (the text between its parentheses) at pos.
		/// Every instance of the file is in dictionary by its number when this is called.
		/// </summary>
		internal virtual void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { }
		internal static string STEPnumber(double d) { return ParserSTEP.DoubleToString(d); }
		/// <summary>
		/// The IFC class named (in any case); null when there is none.
		/// </summary>
		public static Type GetType(string className) { return STEPEntity.FindType(className, typeof(BaseClassIfc).Namespace); }
		/// <summary>
		/// A length rounded to the digits that the database tolerance resolves.
		/// </summary>
		internal string formatLength(double d) { return ParserSTEP.DoubleToString(Math.Round(d, mDatabase == null ? 9 : mDatabase.mLengthDigits)); }
		#endregion

		public override string ToString()
		{
			if (mDatabase != null)
			{
				if (mDatabase.Format == FormatIfcSerialization.JSON)
					return getJson(null, new SetJsonOptions()).ToString();
				if (mDatabase.Format == FormatIfcSerialization.XML)
					return toXmlElement(new XmlDocument(), "", null, new Dictionary<string, XmlElement>()).OuterXml;
			}
			return StringSTEP(mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release);
		}

		#region JSON
		[Serializable]
		public class SetJsonOptions
		{
			public enum JsonStyle { Default, Repository };
			public JsonStyle Style = JsonStyle.Default;
			public bool SerializeAllGlobalIds = true, SerializeOwnerHistory = true;
			internal HashSet<int> mEncountered = new HashSet<int>();
		}
		/// <summary>
		/// The entity as a JSON object: "type", "id" and its attributes; an entity already written
		/// by the same options is given as a reference ("href").
		/// </summary>
		public JObject getJson(BaseClassIfc host, SetJsonOptions options)
		{
			JObject obj = new JObject();
			if (!options.mEncountered.Add(StepId))
			{
				obj["href"] = StepId;
				return obj;
			}
			obj["type"] = StepClassName;
			obj["id"] = StepId;
			setJSON(obj, host, options);
			return obj;
		}
		protected virtual void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options) { }
		internal virtual void parseJObject(JObject obj) { }
		internal static double extractDouble(JToken token) { return token == null ? double.NaN : token.Value<double>(); }
		internal static string extractString(JToken token) { return token == null ? "" : token.Value<string>(); }
		#endregion

		#region XML
		internal const string mXsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
		/// <summary>
		/// The entity as an element called name (its class name when empty); an entity already in
		/// processed is given as a reference ("ref").
		/// </summary>
		internal XmlElement toXmlElement(XmlDocument doc, string name, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			string elementName = string.IsNullOrEmpty(name) ? StepClassName : name;
			XmlElement element = doc.CreateElement(elementName, mDatabase == null ? DatabaseIfc.mDefaultXmlNamespace : mDatabase.mXmlNamespace);
			if (elementName != StepClassName)
				element.SetAttribute("type", mXsiNamespace, StepClassName);
			string id = "i" + StepId;
			if (processed.ContainsKey(id))
			{
				element.SetAttribute("ref", id);
				return element;
			}
			element.SetAttribute("id", id);
			processed[id] = element;
			WriteXml(element, host, processed);
			return element;
		}
		internal virtual void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed) { }
		internal virtual void ReadXml(XmlElement xml) { }
		#endregion

		#region Comparison and editing
		internal virtual bool IsEquivalentTo(BaseClassIfc other, double tol) { return other != null && other.GetType() == GetType(); }
		internal virtual bool IsGeometricallyEqual(BaseClassIfc other, double tol) { return other != null && other.GetType() == GetType(); }
		/// <summary>
		/// A scale applied to the entity's dimensions: Numerator / Denominator.
		/// </summary>
		public class UnitScale
		{
			public double Numerator = 1, Denominator = 1;
		}
		internal virtual void ApplyUnitScale(UnitScale scale) { }
		public virtual void roundDimensions(int digits) { }
		public List<T> Extract<T>() where T : IBaseClassIfc { return Extract<T>(typeof(T)); }
		/// <summary>
		/// This entity if it is a T, with what each override adds from the entities it holds.
		/// </summary>
		protected virtual List<T> Extract<T>(Type type) where T : IBaseClassIfc
		{
			List<T> result = new List<T>();
			if (type.IsAssignableFrom(GetType()))
				result.Add((T)(object)this);
			return result;
		}
		/// <summary>
		/// Removes the entity from its database; false when an override refuses (DisposeWorker).
		/// With children, what only this entity held is disposed too.
		/// </summary>
		public bool Dispose(bool children)
		{
			if (!DisposeWorker(children))
				return false;
			if (mDatabase != null && mDatabase[StepId] == this)
				mDatabase[StepId] = null;
			return true;
		}
		protected virtual bool DisposeWorker(bool children) { return true; }
		/// <summary>
		/// The replacement takes this entity's instance number and place in the database, so the
		/// entities that reference this one refer to the replacement in a file written after.
		/// </summary>
		internal void ReplaceDatabase(BaseClassIfc replacement)
		{
			if (mDatabase == null || replacement == null || replacement == this)
				return;
			if (replacement.mDatabase == mDatabase && mDatabase[replacement.StepId] == replacement)
				mDatabase[replacement.StepId] = null;
			mDatabase[StepId] = replacement;
		}
		#endregion
	}
}
