/*
 * Defines IFC element components (building element parts, discrete accessories and mechanical
 * fasteners) and their types. Each one holds a PredefinedType enum, and fasteners and fastener
 * types also hold a nominal diameter and length. Each class writes STEP by appending its own
 * fields after the string its base class builds, and ParseStep reads them back in the same order,
 * so a class's writer and parser must change together. The release passed in decides which fields
 * exist: before IFC4 the stored PredefinedType is neither written nor read. Unset nominal sizes
 * are NaN, which becomes "$" in STEP and is left out of JSON and XML.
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
	/// Every class below starts its PredefinedType at NOTDEFINED of its enum, and its ParseStep
	/// passes NOTDEFINED to parseEnum as the fallback value.
	/// </summary>
	public enum IfcBuildingElementPartTypeEnum { NOTDEFINED, USERDEFINED, APRON, ARMOURUNIT, INSULATION, PRECASTPANEL, SAFETYCAGE };
	public enum IfcDiscreteAccessoryTypeEnum { NOTDEFINED, USERDEFINED, ANCHORPLATE, BIRDPROTECTION, BRACKET, CABLEARRANGER, ELASTIC_CUSHION, EXPANSION_JOINT_DEVICE, FILLER, FLASHING, INSULATOR, LOCK, PANEL_STRENGTHENING, POINTMACHINEMOUNTINGDEVICE, POINT_MACHINE_LOCKING_DEVICE, RAILBRACE, RAILPAD, RAIL_LUBRICATION, RAIL_MECHANICAL_EQUIPMENT, SHOE, SLIDINGCHAIR, SOUNDABSORPTION, TENSIONINGEQUIPMENT };
	public enum IfcMechanicalFastenerTypeEnum { NOTDEFINED, USERDEFINED, ANCHORBOLT, BOLT, CHAIN, COUPLER, DOWEL, NAIL, NAILPLATE, RAILFASTENING, RAILJOINT, RIVET, SCREW, SHEARCONNECTOR, STAPLE, STUDSHEARCONNECTOR };

	/// <summary>
	/// Component of an element: parts, accessories, fasteners and reinforcement.
	/// </summary>
	[Serializable]
	public abstract partial class IfcElementComponent : IfcElement
	{
		/// <summary>
		/// These constructors only forward to IfcElement; the abstract class adds no fields, so
		/// each subclass supplies its own STEP attributes.
		/// </summary>
		protected IfcElementComponent() : base() { }
		protected IfcElementComponent(DatabaseIfc db) : base(db) { }
		protected IfcElementComponent(DatabaseIfc db, IfcElementComponent e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcElementComponent(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}
	/// <summary>
	/// Type of an element component.
	/// </summary>
	[Serializable]
	public abstract partial class IfcElementComponentType : IfcElementType
	{
		/// <summary>
		/// Like IfcElementComponent, this abstract type adds no state and only forwards each
		/// constructor to IfcElementType.
		/// </summary>
		protected IfcElementComponentType() : base() { }
		protected IfcElementComponentType(DatabaseIfc db) : base(db) { }
		protected IfcElementComponentType(DatabaseIfc db, IfcElementComponentType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// BuildingElementPart; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcBuildingElementPart : IfcElementComponent
	{
		/// <summary>
		/// Stays NOTDEFINED for releases below IFC4, because nothing in this class reads it from
		/// those files.
		/// </summary>
		internal IfcBuildingElementPartTypeEnum mPredefinedType = IfcBuildingElementPartTypeEnum.NOTDEFINED;
		public IfcBuildingElementPartTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBuildingElementPart() : base() { }
		/// <summary>
		/// Duplicating into db lets the base copy the shared attributes, then copies the kind from
		/// the source part.
		/// </summary>
		internal IfcBuildingElementPart(DatabaseIfc db, IfcBuildingElementPart e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcBuildingElementPart(DatabaseIfc db) : base(db) { }
		public IfcBuildingElementPart(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Before IFC4 the record ends with the inherited attributes; from IFC4 one more
		/// comma-separated field, the predefined type, is appended.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base attributes are parsed first so that pos stands at this class's own field; the
			// release check matches BuildStringSTEP so reading and writing stay aligned.
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBuildingElementPartTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of buildingelementpart, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcBuildingElementPartType : IfcElementComponentType
	{
		internal IfcBuildingElementPartTypeEnum mPredefinedType = IfcBuildingElementPartTypeEnum.NOTDEFINED;
		public IfcBuildingElementPartTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBuildingElementPartType() : base() { }
		/// <summary>
		/// Copies the kind after the base type has duplicated the shared attributes into db.
		/// </summary>
		internal IfcBuildingElementPartType(DatabaseIfc db, IfcBuildingElementPartType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcBuildingElementPartType(DatabaseIfc db, string name, IfcBuildingElementPartTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// With no database the release is taken as IFC4X3, so the normal class name is used; in a
		/// database below IFC4 the entity is written under the proxy type name.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The pre-IFC4 proxy record gets a fixed USERDEFINED literal in place of the stored
			// kind, so a part type of kind INSULATION still writes .USERDEFINED. there, while
			// ParseStep reads no extra field for those releases.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Only IFC4 and later records carry the kind after the base attributes, so for older
			// releases pos is left where the base stopped.
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBuildingElementPartTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// DiscreteAccessory; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcDiscreteAccessory : IfcElementComponent
	{
		/// <summary>
		/// Stays NOTDEFINED when the record comes from a release below IFC4, since the parser skips
		/// it there.
		/// </summary>
		internal IfcDiscreteAccessoryTypeEnum mPredefinedType = IfcDiscreteAccessoryTypeEnum.NOTDEFINED;
		public IfcDiscreteAccessoryTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDiscreteAccessory() : base() { }
		/// <summary>
		/// The duplicate keeps the source accessory's kind on top of what the base copies.
		/// </summary>
		internal IfcDiscreteAccessory(DatabaseIfc db, IfcDiscreteAccessory e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcDiscreteAccessory(DatabaseIfc db) : base(db) { }
		public IfcDiscreteAccessory(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Before IFC4 the inherited attributes end the record; from IFC4 the predefined type is
		/// appended as the final field.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Parses the base fields first, then the kind only for IFC4 and later, mirroring
			// BuildStringSTEP.
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDiscreteAccessoryTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of discreteaccessory, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcDiscreteAccessoryType : IfcElementComponentType
	{
		internal IfcDiscreteAccessoryTypeEnum mPredefinedType = IfcDiscreteAccessoryTypeEnum.NOTDEFINED;
		public IfcDiscreteAccessoryTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDiscreteAccessoryType() : base() { }
		/// <summary>
		/// Duplicating into db copies the kind after the base type's copy.
		/// </summary>
		internal IfcDiscreteAccessoryType(DatabaseIfc db, IfcDiscreteAccessoryType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcDiscreteAccessoryType(DatabaseIfc db, string name, IfcDiscreteAccessoryTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Unlike the part type, the accessory type keeps its own class name before IFC4 and
			// simply writes no kind.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The release check must stay identical to the one in BuildStringSTEP, or the fields
			// after the base would be read at the wrong positions.
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDiscreteAccessoryTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Mechanical fastener (bolt, anchor...): its nominal sizes and, from IFC4, its kind.
	/// </summary>
	[Serializable]
	public partial class IfcMechanicalFastener : IfcElementComponent
	{
		/// <summary>
		/// Unlike the nominal sizes, the kind exists in STEP only from IFC4 on.
		/// </summary>
		internal IfcMechanicalFastenerTypeEnum mPredefinedType = IfcMechanicalFastenerTypeEnum.NOTDEFINED;
		public IfcMechanicalFastenerTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcMechanicalFastener() : base() { }
		/// <summary>
		/// The duplicate copies the kind and both nominal sizes, so an unset (NaN) size stays unset
		/// in the copy.
		/// </summary>
		internal IfcMechanicalFastener(DatabaseIfc db, IfcMechanicalFastener e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; mNominalDiameter = e.mNominalDiameter; mNominalLength = e.mNominalLength; }
		public IfcMechanicalFastener(DatabaseIfc db) : base(db) { }
		public IfcMechanicalFastener(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// NaN marks a size as unset; the writers check it to emit "$" in STEP or to skip the JSON
		/// key and XML attribute.
		/// </summary>
		internal double mNominalDiameter = double.NaN, mNominalLength = double.NaN;
		public double NominalDiameter { get { return mNominalDiameter; } set { mNominalDiameter = value; } }
		public double NominalLength { get { return mNominalLength; } set { mNominalLength = value; } }
		/// <summary>
		/// The fastener takes the type's sizes and kind.
		/// </summary>
		public IfcMechanicalFastener(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcMechanicalFastenerType type, List<int> genData) : base(host, placement, representation)
		{
			// With a null type the fastener is left untyped, with kind NOTDEFINED and both sizes
			// NaN.
			if (type == null)
				return;
			// setRelatingType links the fastener to its type; after it only the kind is copied
			// here, so the fastener's own sizes keep their NaN defaults.
			setRelatingType(type);
			mPredefinedType = type.PredefinedType;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The sizes come before the kind. For example, diameter 0.016 and an unset length give
			// the base string, then "," plus formatLength(0.016), then ",$"; from IFC4 the enum
			// value follows as a third field.
			string str = base.BuildStringSTEP(release) + (double.IsNaN(mNominalDiameter) ? ",$" : "," + formatLength(mNominalDiameter)) + (double.IsNaN(mNominalLength) ? ",$" : "," + formatLength(mNominalLength));
			return release < ReleaseVersion.IFC4 ? str : str + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Both sizes are read for every release, matching the writer, which always emits them;
			// the kind is read only from IFC4.
			mNominalDiameter = ParserSTEP.StripDouble(str, ref pos, len);
			mNominalLength = ParserSTEP.StripDouble(str, ref pos, len);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcMechanicalFastenerTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of mechanical fastener: from IFC4, its kind and nominal sizes.
	/// </summary>
	[Serializable]
	public partial class IfcMechanicalFastenerType : IfcElementComponentType
	{
		internal IfcMechanicalFastenerTypeEnum mPredefinedType = IfcMechanicalFastenerTypeEnum.NOTDEFINED;
		public IfcMechanicalFastenerTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcMechanicalFastenerType() : base() { }
		/// <summary>
		/// Duplicating copies the kind and both sizes from the source type after the base copy into
		/// db.
		/// </summary>
		internal IfcMechanicalFastenerType(DatabaseIfc db, IfcMechanicalFastenerType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mNominalDiameter = t.mNominalDiameter; mNominalLength = t.mNominalLength; }
		public IfcMechanicalFastenerType(DatabaseIfc db, string name, IfcMechanicalFastenerTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Unset sizes are NaN, written as "$" in STEP and omitted from JSON and XML.
		/// </summary>
		internal double mNominalDiameter = double.NaN, mNominalLength = double.NaN;
		public double NominalDiameter { get { return mNominalDiameter; } set { mNominalDiameter = value; } }
		public double NominalLength { get { return mNominalLength; } set { mNominalLength = value; } }
		/// <summary>
		/// Chains to the name-and-kind constructor, then sets the two sizes, which may be NaN to
		/// leave them unset.
		/// </summary>
		public IfcMechanicalFastenerType(DatabaseIfc db, string name, double nominalDiameter, double nominalLength, IfcMechanicalFastenerTypeEnum predefinedType) : this(db, name, predefinedType)
		{
			mNominalDiameter = nominalDiameter;
			mNominalLength = nominalLength;
		}
		/// <summary>
		/// Builds the type exactly as the constructor above does, then appends its StepId to
		/// genData.
		/// </summary>
		public IfcMechanicalFastenerType(DatabaseIfc db, string name, double nominalDiameter, double nominalLength, IfcMechanicalFastenerTypeEnum predefinedType, List<int> genData) : this(db, name, nominalDiameter, nominalLength, predefinedType) { genData.Add(StepId); }
		/// <summary>
		/// IFC2x3 fastener types have neither kind nor sizes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// Field order here is kind, then diameter, then length, which differs from
			// IfcMechanicalFastener, where the sizes come before the kind; ParseStep below reads
			// in this same order.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType) + (double.IsNaN(mNominalDiameter) ? ",$" : "," + formatLength(mNominalDiameter)) + (double.IsNaN(mNominalLength) ? ",$" : "," + formatLength(mNominalLength));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Pre-IFC4 records have nothing after the base fields, so a parsed type keeps kind
			// NOTDEFINED and NaN sizes.
			if (release < ReleaseVersion.IFC4)
				return;
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcMechanicalFastenerTypeEnum.NOTDEFINED);
			mNominalDiameter = ParserSTEP.StripDouble(str, ref pos, len);
			mNominalLength = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	#region JSON and XML
	// Attributes by their schema names: ifcJSON values and objects, ifcXML attributes and elements.
	public partial class IfcMechanicalFastener
	{
		/// <summary>
		/// A NaN size produces no key, so an unset diameter or length is simply absent from the
		/// ifcJSON object.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mNominalDiameter))
				obj["NominalDiameter"] = mNominalDiameter;
			if (!double.IsNaN(mNominalLength))
				obj["NominalLength"] = mNominalLength;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Both sizes are assigned from extractDouble whether or not the key is present, so its
			// result for a missing key decides the stored value.
			mNominalDiameter = extractDouble(obj["NominalDiameter"]);
			mNominalLength = extractDouble(obj["NominalLength"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			// Sizes become attributes through ParserSTEP.DoubleToString, and a NaN size gets no
			// attribute.
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mNominalDiameter))
				xml.SetAttribute("NominalDiameter", ParserSTEP.DoubleToString(mNominalDiameter));
			if (!double.IsNaN(mNominalLength))
				xml.SetAttribute("NominalLength", ParserSTEP.DoubleToString(mNominalLength));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Only attributes that are present overwrite a field; a missing one leaves the NaN
			// default of a new fastener.
			if (xml.HasAttribute("NominalDiameter"))
				mNominalDiameter = ParserSTEP.ParseDouble(xml.GetAttribute("NominalDiameter"));
			if (xml.HasAttribute("NominalLength"))
				mNominalLength = ParserSTEP.ParseDouble(xml.GetAttribute("NominalLength"));
		}
	}
	public partial class IfcMechanicalFastenerType
	{
		/// <summary>
		/// Mirrors the fastener's JSON output: only sizes that are not NaN are written.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mNominalDiameter))
				obj["NominalDiameter"] = mNominalDiameter;
			if (!double.IsNaN(mNominalLength))
				obj["NominalLength"] = mNominalLength;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// As in the fastener, both sizes are taken from extractDouble even when their keys are
			// absent.
			mNominalDiameter = extractDouble(obj["NominalDiameter"]);
			mNominalLength = extractDouble(obj["NominalLength"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			// Sizes that are not NaN become XML attributes; NaN sizes are left out.
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mNominalDiameter))
				xml.SetAttribute("NominalDiameter", ParserSTEP.DoubleToString(mNominalDiameter));
			if (!double.IsNaN(mNominalLength))
				xml.SetAttribute("NominalLength", ParserSTEP.DoubleToString(mNominalLength));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Only attributes that are present replace the current sizes, so missing ones keep
			// their NaN defaults.
			if (xml.HasAttribute("NominalDiameter"))
				mNominalDiameter = ParserSTEP.ParseDouble(xml.GetAttribute("NominalDiameter"));
			if (xml.HasAttribute("NominalLength"))
				mNominalLength = ParserSTEP.ParseDouble(xml.GetAttribute("NominalLength"));
		}
	}
	#endregion
}
