/*
 * Holds the resource entities of construction management and converts them to and from STEP text
 * for IFC2x3 and IFC4. Each BuildStringSTEP appends its attributes to the text of its base class.
 * Each ParseStep reads them back from the same shared position in the same order, so the writer
 * and reader of each class must stay in step. IfcResource writes identification and long
 * description only from IFC4 on. For IFC2x3, IfcConstructionResource writes and reads the
 * identification itself, in its own place among that schema's fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	public enum IfcResourceConsumptionEnum { CONSUMED, PARTIALLYCONSUMED, NOTCONSUMED, OCCUPIED, PARTIALLYOCCUPIED, NOTOCCUPIED, USERDEFINED, NOTDEFINED };

	/// <summary>
	/// What is used for work: declared in the project or nested in another resource. IFC4 gives
	/// it an identification and long description.
	/// </summary>
	[Serializable]
	public abstract partial class IfcResource : IfcObject, IfcResourceSelect
	{
		/// <summary>
		/// Both strings start empty and their setters turn null into empty, so the STEP writers
		/// never get null from them.
		/// </summary>
		internal string mIdentification = "", mLongDescription = "";
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public string LongDescription { get { return mLongDescription; } set { mLongDescription = value ?? ""; } }

		protected IfcResource() : base() { }
		protected IfcResource(DatabaseIfc db) : base(db) { }
		protected IfcResource(DatabaseIfc db, IfcResource r, DuplicateOptions options) : base(db, r, options) { mIdentification = r.mIdentification; mLongDescription = r.mLongDescription; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : IfcTypeProcess.optionalString(mIdentification) + IfcTypeProcess.optionalString(mLongDescription));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Before IFC4 nothing is read here and pos stays on the next field, which
			// IfcConstructionResource then reads as the identification.
			if (release < ReleaseVersion.IFC4)
				return;
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mLongDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// A resource of construction. IFC2x3 writes its identifier, group, consumption and base
	/// quantity as a measure with unit; IFC4 its usage time, base costs and base quantity.
	/// </summary>
	[Serializable]
	public abstract partial class IfcConstructionResource : IfcResource
	{
		/// <summary>
		/// mUsage, mBaseCosts and mBaseQuantity are written only for IFC4; mResourceGroup,
		/// mResourceConsumption and mBaseQuantity2x3 only before IFC4. A value set for one schema
		/// is therefore dropped when writing the other.
		/// </summary>
		internal IfcSchedulingTime mUsage = null;
		internal LIST<IfcAppliedValue> mBaseCosts = new LIST<IfcAppliedValue>();
		internal IfcPhysicalQuantity mBaseQuantity = null;
		internal string mResourceGroup = "";
		internal IfcResourceConsumptionEnum mResourceConsumption = IfcResourceConsumptionEnum.NOTDEFINED;
		internal IfcMeasureWithUnit mBaseQuantity2x3 = null;
		public IfcPhysicalQuantity BaseQuantity { get { return mBaseQuantity; } set { mBaseQuantity = value; } }

		protected IfcConstructionResource() : base() { }
		protected IfcConstructionResource(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Referenced entities are duplicated into db through its factory, each only when present;
		/// the group string and consumption enum are assigned directly.
		/// </summary>
		protected IfcConstructionResource(DatabaseIfc db, IfcConstructionResource r, DuplicateOptions options) : base(db, r, options)
		{
			if (r.mUsage != null)
				mUsage = db.Factory.Duplicate(r.mUsage, options);
			mBaseCosts.AddRange(r.mBaseCosts.Select(x => db.Factory.Duplicate(x, options)));
			if (r.mBaseQuantity != null)
				mBaseQuantity = db.Factory.Duplicate(r.mBaseQuantity, options);
			mResourceGroup = r.mResourceGroup;
			mResourceConsumption = r.mResourceConsumption;
			if (r.mBaseQuantity2x3 != null)
				mBaseQuantity2x3 = db.Factory.Duplicate(r.mBaseQuantity2x3, options);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For IFC2x3 the identification kept by IfcResource is written here, then group,
			// consumption and the measure with unit. Consumption NOTDEFINED is written as "$",
			// which the NOTDEFINED default given to ParseEnum reads back as NOTDEFINED.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mIdentification) + IfcTypeProcess.optionalString(mResourceGroup) + "," +
					(mResourceConsumption == IfcResourceConsumptionEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mResourceConsumption)) + "," + GeometryStep.Link(mBaseQuantity2x3);
			// The IFC4 usage time, list of base costs and base quantity follow the attributes that
			// IfcResource already wrote.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mUsage) + "," + GeometryStep.OptionalLinks(mBaseCosts) + "," + GeometryStep.Link(mBaseQuantity);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
			{
				// The IFC2x3 fields are read in the order BuildStringSTEP writes them, and the
				// return skips the IFC4 reads.
				mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mResourceGroup = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mResourceConsumption = GeometryStep.ParseEnum(str, ref pos, len, IfcResourceConsumptionEnum.NOTDEFINED);
				mBaseQuantity2x3 = GeometryStep.Link<IfcMeasureWithUnit>(str, ref pos, len, dictionary);
				return;
			}
			mUsage = GeometryStep.Link<IfcSchedulingTime>(str, ref pos, len, dictionary);
			// Parsed base costs are appended, so any entries already in the list stay ahead of
			// them.
			mBaseCosts.AddRange(GeometryStep.Links<IfcAppliedValue>(str, ref pos, len, dictionary));
			mBaseQuantity = GeometryStep.Link<IfcPhysicalQuantity>(str, ref pos, len, dictionary);
		}
	}
}
