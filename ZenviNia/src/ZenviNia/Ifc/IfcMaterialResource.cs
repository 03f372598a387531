/*
 * Models the IFC material resources: single materials, layers and layer sets with their usage,
 * profiles and profile sets with their plain and tapering usages, constituents and their set,
 * material lists, and material property sets. Each class has an empty constructor for parsing and
 * a duplicating constructor that copies fields and duplicates referenced entities into the target
 * database through db.Factory. Each also has public constructors that take the database from an
 * argument, a BuildStringSTEP/ParseStep pair that must handle the same fields in the same order
 * for a given release, and JSON and XML readers and writers. Sets keep back-links in their members
 * through addLayers, addProfiles and addConstituents, and the Material setter of
 * IfcMaterialProperties keeps the definition's HasProperties in step. Classes that are new with
 * IFC4 return null from BuildStringSTEP for earlier releases.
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
	/// Written in STEP by IfcMaterialLayerSetUsage as the member name between dots, e.g. .AXIS2.;
	/// with no explicit values AXIS1 is 0, which matters wherever Enum.TryParse fails.
	/// </summary>
	public enum IfcLayerSetDirectionEnum { AXIS1, AXIS2, AXIS3 };
	/// <summary>
	/// Written as .POSITIVE. or .NEGATIVE.; POSITIVE is 0 and so is the value a failed
	/// Enum.TryParse leaves.
	/// </summary>
	public enum IfcDirectionSenseEnum { POSITIVE, NEGATIVE };
	/// <summary>
	/// The cardinal point of a profile (an integer in IFC): 1 to 9 the corners, edge middles and
	/// middle of the bounding box, 10 the centroid, 11 to 15 points of the shear centre; DEFAULT
	/// (0) leaves it unset.
	/// </summary>
	public enum IfcCardinalPointReference { DEFAULT = 0, BOTTOMLEFT = 1, BOTTOMMID = 2, BOTTOMRIGHT = 3, MIDDEPTHLEFT = 4, MID = 5, MIDDEPTHRIGHT = 6, TOPLEFT = 7, TOPMID = 8, TOPRIGHT = 9, CENTROID = 10, BOTTOMSHEARCENTRE = 11, LEFTSHEARCENTRE = 12, RIGHTSHEARCENTRE = 13, TOPSHEARCENTRE = 14, SHEARCENTRE = 15 };

	/// <summary>
	/// Has no members; the shared Associate helper takes this type, so definitions and usages go
	/// through one code path.
	/// </summary>
	public interface IfcMaterialSelect : IBaseClassIfc { } // IfcMaterialDefinition, IfcMaterialList, IfcMaterialUsageDefinition

	/// <summary>
	/// A material, or a set of layers, profiles or constituents, or the usage of a set; the
	/// relationships associating it with objects are in AssociatedTo.
	/// </summary>
	[Serializable]
	public abstract partial class IfcMaterialDefinition : BaseClassIfc, IfcMaterialSelect, IfcObjectReferenceSelect, IfcResourceObjectSelect
	{
		/// <summary>
		/// Associate extends the first of these relationships rather than making a new one each
		/// time.
		/// </summary>
		internal SET<IfcRelAssociatesMaterial> mAssociatedTo = new SET<IfcRelAssociatesMaterial>();
		/// <summary>
		/// Kept in step by the Material setter of IfcMaterialProperties, which removes a property
		/// set from its old definition and adds it to the new one.
		/// </summary>
		internal SET<IfcMaterialProperties> mHasProperties = new SET<IfcMaterialProperties>();
		public SET<IfcRelAssociatesMaterial> AssociatedTo { get { return mAssociatedTo; } }
		public SET<IfcMaterialProperties> HasProperties { get { return mHasProperties; } }

		protected IfcMaterialDefinition() : base() { }
		protected IfcMaterialDefinition(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Each property set is duplicated into db, but the result is not stored here; the
		/// duplicate's own constructor assigns its Material through the setter, and that setter
		/// adds it to the HasProperties of whatever definition it receives.
		/// </summary>
		protected IfcMaterialDefinition(DatabaseIfc db, IfcMaterialDefinition m, DuplicateOptions options) : base(db, m)
		{
			foreach (IfcMaterialProperties properties in m.mHasProperties)
				db.Factory.Duplicate(properties, options);
		}

		/// <summary>
		/// The object takes this material, through the first relationship that associates it.
		/// </summary>
		public void Associate(IfcDefinitionSelect related) { Associate(this, mAssociatedTo, related); }
		/// <summary>
		/// The object takes the material (a definition or a usage), through the first of its
		/// relationships, or a new one.
		/// </summary>
		internal static void Associate(IfcMaterialSelect material, SET<IfcRelAssociatesMaterial> associatedTo, IfcDefinitionSelect related)
		{
			// Only the first relationship is ever extended; objects are never spread over several
			// relationships by this method.
			IfcRelAssociatesMaterial rel = associatedTo.FirstOrDefault();
			// With no relationship yet, a new one is built from the material and the object, and
			// it is not kept in a local here.
			if (rel == null)
				new IfcRelAssociatesMaterial(material, related);
			else if (!rel.mRelatedObjects.Contains(related))
				rel.RelatedObjects.Add(related);
		}
		/// <summary>
		/// Formats an optional STEP string: null or empty gives $ (unset), any other text is
		/// encoded and wrapped in single quotes. Used for every optional text attribute in this
		/// file.
		/// </summary>
		internal static string text(string s) { return string.IsNullOrEmpty(s) ? "$" : "'" + ParserSTEP.Encode(s) + "'"; }
	}

	[Serializable]
	public partial class IfcMaterial : IfcMaterialDefinition
	{
		/// <summary>
		/// All three default to empty, and the setters turn null into empty, so code reading them
		/// through the properties never sees null.
		/// </summary>
		internal string mName = "", mDescription = "", mCategory = "";
		internal IfcMaterialDefinitionRepresentation mHasRepresentation = null;
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Category { get { return mCategory; } set { mCategory = value == null ? "" : value; } }
		public IfcMaterialDefinitionRepresentation HasRepresentation { get { return mHasRepresentation; } set { mHasRepresentation = value; } }

		internal IfcMaterial() : base() { }
		/// <summary>
		/// Copies the texts and, when there is a representation, duplicates it and points its
		/// RepresentedMaterial at this copy so the link runs both ways in the target database.
		/// </summary>
		internal IfcMaterial(DatabaseIfc db, IfcMaterial m, DuplicateOptions options) : base(db, m, options)
		{
			mName = m.mName;
			mDescription = m.mDescription;
			mCategory = m.mCategory;
			if (m.mHasRepresentation != null)
				db.Factory.Duplicate(m.mHasRepresentation, options).RepresentedMaterial = this;
		}
		/// <summary>
		/// The name goes through the setter, so a null name is stored as empty text.
		/// </summary>
		public IfcMaterial(DatabaseIfc db, string name) : base(db) { Name = name; }
		/// <summary>
		/// The material's instance number is added to ids.
		/// </summary>
		public IfcMaterial(DatabaseIfc db, string name, List<int> ids) : this(db, name)
		{
			// ids may be null, in which case the instance number is simply not recorded.
			if (ids != null)
				ids.Add(StepId);
		}

		/// <summary>
		/// Description and Category came with IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Name is always quoted, so an empty name is written as '' rather than $. For a
			// material named Concrete with no description or category, IFC2x3 gives 'Concrete' and
			// IFC4 gives 'Concrete',$,$.
			return "'" + ParserSTEP.Encode(mName) + "'" + (release < ReleaseVersion.IFC4 ? "" : "," + text(mDescription) + "," + text(mCategory));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Fields are read in the order BuildStringSTEP writes them; pos advances past each
			// one, so the reads cannot be reordered.
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			if (release >= ReleaseVersion.IFC4)
			{
				mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mCategory = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			}
		}
		/// <summary>
		/// Adds exact, case-sensitive comparison of Name, Description and Category to the base
		/// equivalence; tol is only passed on to the base.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcMaterial o = other as IfcMaterial;
			return base.IsEquivalentTo(other, tol) && string.Compare(o.mName, mName) == 0 && string.Compare(o.mDescription, mDescription) == 0 && string.Compare(o.mCategory, mCategory) == 0;
		}
	}

	#region Layers
	[Serializable]
	public partial class IfcMaterialLayer : IfcMaterialDefinition
	{
		/// <summary>
		/// May be null; the layer then refers to no material.
		/// </summary>
		internal IfcMaterial mMaterial = null;
		/// <summary>
		/// Summed by IfcMaterialLayerSet.getThickness, so it is the value that counts toward the
		/// set's total.
		/// </summary>
		internal double mLayerThickness = 0;
		/// <summary>
		/// UNKNOWN is the unset state and is written as $.
		/// </summary>
		internal IfcLogicalEnum mIsVentilated = IfcLogicalEnum.UNKNOWN;
		internal string mName = "", mDescription = "", mCategory = "";
		/// <summary>
		/// int.MinValue marks an unset priority and is written as $, so that one integer cannot be
		/// stored as a real priority.
		/// </summary>
		internal int mPriority = int.MinValue; // unset
		/// <summary>
		/// Set only by the owning layer set's addLayers; there is no public setter.
		/// </summary>
		internal IfcMaterialLayerSet mToMaterialLayerSet = null;
		public IfcMaterial Material { get { return mMaterial; } set { mMaterial = value; } }
		public double LayerThickness { get { return mLayerThickness; } set { mLayerThickness = value; } }
		public IfcLogicalEnum IsVentilated { get { return mIsVentilated; } set { mIsVentilated = value; } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Category { get { return mCategory; } set { mCategory = value == null ? "" : value; } }
		public int Priority { get { return mPriority; } set { mPriority = value; } }
		/// <summary>
		/// Read-only; a layer joins a set only by being passed to a set constructor or parsed into
		/// one.
		/// </summary>
		public IfcMaterialLayerSet ToMaterialLayerSet { get { return mToMaterialLayerSet; } }

		internal IfcMaterialLayer() : base() { }
		/// <summary>
		/// The material is duplicated only when present; the back-link to a set is not copied here
		/// but set when the duplicated set adds its layers.
		/// </summary>
		internal IfcMaterialLayer(DatabaseIfc db, IfcMaterialLayer m, DuplicateOptions options) : base(db, m, options)
		{
			if (m.mMaterial != null)
				mMaterial = db.Factory.Duplicate(m.mMaterial, options);
			mLayerThickness = m.mLayerThickness;
			mIsVentilated = m.mIsVentilated;
			mName = m.mName;
			mDescription = m.mDescription;
			mCategory = m.mCategory;
			mPriority = m.mPriority;
		}
		/// <summary>
		/// The name goes through the setter, so null becomes empty text.
		/// </summary>
		public IfcMaterialLayer(DatabaseIfc db, double thickness, string name) : base(db) { mLayerThickness = thickness; Name = name; }
		/// <summary>
		/// The database is taken from the material, so material must not be null.
		/// </summary>
		public IfcMaterialLayer(IfcMaterial material, double thickness, string name) : this(material.Database, thickness, name) { mMaterial = material; }

		/// <summary>
		/// Name, Description, Category and Priority came with IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Material, thickness and ventilation: UNKNOWN is written as $, TRUE as .T. and FALSE
			// as .F.
			string result = IfcRelationship.writeLink(mMaterial) + "," + formatLength(mLayerThickness) + "," + (mIsVentilated == IfcLogicalEnum.UNKNOWN ? "$" : (mIsVentilated == IfcLogicalEnum.TRUE ? ".T." : ".F."));
			// IFC2x3 layers end after the ventilation flag.
			if (release < ReleaseVersion.IFC4)
				return result;
			// Priority is written as $ when unset, otherwise as a decimal integer; a priority of
			// 50 gives ,50 at the end.
			return result + "," + text(mName) + "," + text(mDescription) + "," + text(mCategory) + "," + (mPriority == int.MinValue ? "$" : mPriority.ToString());
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mMaterial = IfcRelationship.link<IfcMaterial>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mLayerThickness = ParserSTEP.StripDouble(str, ref pos, len);
			// The ventilation field is read as raw text because it can be .T., .F. or $.
			string ventilated = ParserSTEP.StripField(str, ref pos, len);
			// The comparison ignores case, so .t. counts as TRUE; $ or any other text gives
			// UNKNOWN.
			mIsVentilated = string.Compare(ventilated, ".T.", true) == 0 ? IfcLogicalEnum.TRUE : (string.Compare(ventilated, ".F.", true) == 0 ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN);
			// An IFC2x3 record holds only the first three fields, so reading stops here.
			if (release < ReleaseVersion.IFC4)
				return;
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mCategory = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			string priority = ParserSTEP.StripField(str, ref pos, len);
			// $ or an empty field means unset (int.MinValue); anything else goes to int.Parse,
			// which throws on text that is not an integer.
			mPriority = priority == "$" || priority.Length == 0 ? int.MinValue : int.Parse(priority);
		}
	}

	[Serializable]
	public partial class IfcMaterialLayerSet : IfcMaterialDefinition
	{
		/// <summary>
		/// Kept in order, because writeSet and the JSON and XML writers emit the layers in this
		/// order.
		/// </summary>
		internal List<IfcMaterialLayer> mMaterialLayers = new List<IfcMaterialLayer>();
		internal string mLayerSetName = "", mDescription = "";
		public List<IfcMaterialLayer> MaterialLayers { get { return mMaterialLayers; } }
		public string LayerSetName { get { return mLayerSetName; } set { mLayerSetName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }

		internal IfcMaterialLayerSet() : base() { }
		/// <summary>
		/// Each layer is duplicated, and addLayers points the copies' back-links at this new set.
		/// </summary>
		internal IfcMaterialLayerSet(DatabaseIfc db, IfcMaterialLayerSet m, DuplicateOptions options) : base(db, m, options)
		{
			addLayers(m.mMaterialLayers.Select(x => db.Factory.Duplicate(x, options)));
			mLayerSetName = m.mLayerSetName;
			mDescription = m.mDescription;
		}
		/// <summary>
		/// The database comes from the layer, so layer must not be null.
		/// </summary>
		public IfcMaterialLayerSet(IfcMaterialLayer layer, string name) : base(layer.Database) { addLayers(new IfcMaterialLayer[] { layer }); LayerSetName = name; }
		/// <summary>
		/// The database comes from the first layer; an empty sequence makes First throw. The
		/// sequence is enumerated twice, once by First and once by addLayers.
		/// </summary>
		public IfcMaterialLayerSet(IEnumerable<IfcMaterialLayer> layers, string name) : base(layers.First().Database) { addLayers(layers); LayerSetName = name; }
		/// <summary>
		/// Appends without clearing. A layer added to a second set has its back-link moved to that
		/// set while it stays in the first set's list.
		/// </summary>
		private void addLayers(IEnumerable<IfcMaterialLayer> layers)
		{
			foreach (IfcMaterialLayer layer in layers)
			{
				mMaterialLayers.Add(layer);
				layer.mToMaterialLayerSet = this;
			}
		}
		/// <summary>
		/// The sum of the layers' thicknesses.
		/// </summary>
		public double getThickness() { return mMaterialLayers.Sum(x => x.mLayerThickness); }
		/// <summary>
		/// Recomputed on each read: layers of 0.1, 0.2 and 0.05 give 0.35, and a set with no layers
		/// gives 0.
		/// </summary>
		public double TotalThickness { get { return getThickness(); } }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The set name goes through text, so an empty name is written as $, unlike
			// IfcMaterial's Name; Description is added only from IFC4.
			return IfcRelationship.writeSet(mMaterialLayers) + "," + text(mLayerSetName) + (release < ReleaseVersion.IFC4 ? "" : "," + text(mDescription));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// addLayers appends the parsed layers and sets their back-links to this set.
			addLayers(IfcRelationship.links<IfcMaterialLayer>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mLayerSetName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// For IFC2x3 the description stays empty.
			if (release >= ReleaseVersion.IFC4)
				mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// The usage of a material definition by an occurrence (IFC4; IFC2x3 has the usages only).
	/// </summary>
	[Serializable]
	public abstract partial class IfcMaterialUsageDefinition : BaseClassIfc, IfcMaterialSelect
	{
		/// <summary>
		/// The usage's own relationships; Associate treats them exactly as a definition's.
		/// </summary>
		internal SET<IfcRelAssociatesMaterial> mAssociatedTo = new SET<IfcRelAssociatesMaterial>();

		protected IfcMaterialUsageDefinition() : base() { }
		protected IfcMaterialUsageDefinition(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Nothing of the source is copied beyond what the base copies; mAssociatedTo starts empty.
		/// </summary>
		protected IfcMaterialUsageDefinition(DatabaseIfc db, IfcMaterialUsageDefinition m, DuplicateOptions options) : base(db, m) { }

		/// <summary>
		/// The object takes this usage, through the first relationship that associates it.
		/// </summary>
		public void Associate(IfcDefinitionSelect related) { IfcMaterialDefinition.Associate(this, mAssociatedTo, related); }
	}

	[Serializable]
	public partial class IfcMaterialLayerSetUsage : IfcMaterialUsageDefinition
	{
		internal IfcMaterialLayerSet mForLayerSet = null;
		/// <summary>
		/// Defaults: the layers run along AXIS2, in the positive sense.
		/// </summary>
		internal IfcLayerSetDirectionEnum mLayerSetDirection = IfcLayerSetDirectionEnum.AXIS2;
		internal IfcDirectionSenseEnum mDirectionSense = IfcDirectionSenseEnum.POSITIVE;
		/// <summary>
		/// Offset defaults to 0; ReferenceExtent uses NaN to mean unset.
		/// </summary>
		internal double mOffsetFromReferenceLine = 0, mReferenceExtent = double.NaN;
		public IfcMaterialLayerSet ForLayerSet { get { return mForLayerSet; } set { mForLayerSet = value; } }
		public IfcLayerSetDirectionEnum LayerSetDirection { get { return mLayerSetDirection; } set { mLayerSetDirection = value; } }
		public IfcDirectionSenseEnum DirectionSense { get { return mDirectionSense; } set { mDirectionSense = value; } }
		public double OffsetFromReferenceLine { get { return mOffsetFromReferenceLine; } set { mOffsetFromReferenceLine = value; } }
		public double ReferenceExtent { get { return mReferenceExtent; } set { mReferenceExtent = value; } }

		internal IfcMaterialLayerSetUsage() : base() { }
		/// <summary>
		/// The layer set is duplicated into db along with the usage, so the copy refers to a set in
		/// the target database.
		/// </summary>
		internal IfcMaterialLayerSetUsage(DatabaseIfc db, IfcMaterialLayerSetUsage m, DuplicateOptions options) : base(db, m, options)
		{
			mForLayerSet = db.Factory.Duplicate(m.mForLayerSet, options);
			mLayerSetDirection = m.mLayerSetDirection;
			mDirectionSense = m.mDirectionSense;
			mOffsetFromReferenceLine = m.mOffsetFromReferenceLine;
			mReferenceExtent = m.mReferenceExtent;
		}
		/// <summary>
		/// The database is taken from the layer set, so layerSet must not be null.
		/// </summary>
		public IfcMaterialLayerSetUsage(IfcMaterialLayerSet layerSet, IfcLayerSetDirectionEnum direction, IfcDirectionSenseEnum sense, double offset) : base(layerSet.Database)
		{
			mForLayerSet = layerSet;
			mLayerSetDirection = direction;
			mDirectionSense = sense;
			mOffsetFromReferenceLine = offset;
		}

		/// <summary>
		/// ReferenceExtent came with IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Enums are written by their names between dots: a usage of set #12 along AXIS2,
			// positive, gives #12,.AXIS2.,.POSITIVE., then the formatted offset. From IFC4 the
			// reference extent follows through DoubleOptionalToString, with NaN as the unset
			// value.
			return IfcRelationship.writeLink(mForLayerSet) + ",." + mLayerSetDirection.ToString() + ".,." + mDirectionSense.ToString() + ".," + formatLength(mOffsetFromReferenceLine) +
				(release < ReleaseVersion.IFC4 ? "" : "," + ParserSTEP.DoubleOptionalToString(mReferenceExtent));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mForLayerSet = IfcRelationship.link<IfcMaterialLayerSet>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// parseEnum is given AXIS2 as the value to fall back on.
			mLayerSetDirection = IfcProduct.parseEnum(str, ref pos, len, IfcLayerSetDirectionEnum.AXIS2);
			// parseEnum is given POSITIVE as the value to fall back on.
			mDirectionSense = IfcProduct.parseEnum(str, ref pos, len, IfcDirectionSenseEnum.POSITIVE);
			mOffsetFromReferenceLine = ParserSTEP.StripDouble(str, ref pos, len);
			// For IFC2x3 the extent is not in the record and stays NaN.
			if (release >= ReleaseVersion.IFC4)
				mReferenceExtent = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	#endregion

	#region Profiles (IFC4)
	[Serializable]
	public partial class IfcMaterialProfile : IfcMaterialDefinition
	{
		internal string mName = "", mDescription = "", mCategory = "";
		internal IfcMaterial mMaterial = null;
		internal IfcProfileDef mProfile = null;
		/// <summary>
		/// int.MinValue marks an unset priority, written as $ and left out of JSON and XML.
		/// </summary>
		internal int mPriority = int.MinValue; // unset
		/// <summary>
		/// Set only by the owning profile set's addProfiles.
		/// </summary>
		internal IfcMaterialProfileSet mToMaterialProfileSet = null;
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Category { get { return mCategory; } set { mCategory = value == null ? "" : value; } }
		public IfcMaterial Material { get { return mMaterial; } set { mMaterial = value; } }
		public IfcProfileDef Profile { get { return mProfile; } set { mProfile = value; } }
		public int Priority { get { return mPriority; } set { mPriority = value; } }
		public IfcMaterialProfileSet ToMaterialProfileSet { get { return mToMaterialProfileSet; } }

		internal IfcMaterialProfile() : base() { }
		/// <summary>
		/// The material is duplicated only when present, while the profile is always passed to the
		/// factory.
		/// </summary>
		internal IfcMaterialProfile(DatabaseIfc db, IfcMaterialProfile m, DuplicateOptions options) : base(db, m, options)
		{
			mName = m.mName;
			mDescription = m.mDescription;
			mCategory = m.mCategory;
			if (m.mMaterial != null)
				mMaterial = db.Factory.Duplicate(m.mMaterial, options);
			mProfile = db.Factory.Duplicate(m.mProfile, options);
			mPriority = m.mPriority;
		}
		/// <summary>
		/// The database is taken from the profile, so profile must not be null; the name goes
		/// through the setter.
		/// </summary>
		public IfcMaterialProfile(string name, IfcMaterial material, IfcProfileDef profile) : base(profile.Database)
		{
			Name = name;
			mMaterial = material;
			mProfile = profile;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Material profiles exist only from IFC4, so nothing is written for earlier releases.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Order: Name, Description, Material, Profile, Priority, Category. Category comes
			// last, unlike in IfcMaterialLayer, and ParseStep reads it last to match.
			return text(mName) + "," + text(mDescription) + "," + IfcRelationship.writeLink(mMaterial) + "," + IfcRelationship.writeLink(mProfile) + "," + (mPriority == int.MinValue ? "$" : mPriority.ToString()) + "," + text(mCategory);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mMaterial = IfcRelationship.link<IfcMaterial>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mProfile = IfcRelationship.link<IfcProfileDef>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			string priority = ParserSTEP.StripField(str, ref pos, len);
			// $ or an empty field gives int.MinValue; any other text must parse as an integer or
			// int.Parse throws.
			mPriority = priority == "$" || priority.Length == 0 ? int.MinValue : int.Parse(priority);
			mCategory = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcMaterialProfileSet : IfcMaterialDefinition
	{
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Ordered list, written in this order by writeSet and by the JSON and XML writers.
		/// </summary>
		internal List<IfcMaterialProfile> mMaterialProfiles = new List<IfcMaterialProfile>();
		/// <summary>
		/// Optional; written as a link after the profiles.
		/// </summary>
		internal IfcCompositeProfileDef mCompositeProfile = null;
		/// <summary>
		/// The set at the end of a tapered member (not an attribute of the schema): an element using this
		/// set takes a tapering usage from this set to the end set.
		/// </summary>
		internal IfcMaterialProfileSet mTaperEnd = null;
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public List<IfcMaterialProfile> MaterialProfiles { get { return mMaterialProfiles; } }
		public IfcCompositeProfileDef CompositeProfile { get { return mCompositeProfile; } set { mCompositeProfile = value; } }
		/// <summary>
		/// The first profile of the set.
		/// </summary>
		internal IfcMaterialProfile MaterialProfile() { return mMaterialProfiles.FirstOrDefault(); }

		internal IfcMaterialProfileSet() : base() { }
		/// <summary>
		/// Copies names and profiles (with back-links set by addProfiles), the composite profile
		/// when present, and the taper end set, which goes to the factory as is.
		/// </summary>
		internal IfcMaterialProfileSet(DatabaseIfc db, IfcMaterialProfileSet m, DuplicateOptions options) : base(db, m, options)
		{
			mName = m.mName;
			mDescription = m.mDescription;
			addProfiles(m.mMaterialProfiles.Select(x => db.Factory.Duplicate(x, options)));
			if (m.mCompositeProfile != null)
				mCompositeProfile = db.Factory.Duplicate(m.mCompositeProfile, options);
			mTaperEnd = db.Factory.Duplicate(m.mTaperEnd, options);
		}
		/// <summary>
		/// The database is taken from the profile, so profile must not be null.
		/// </summary>
		public IfcMaterialProfileSet(string name, IfcMaterialProfile profile) : base(profile.Database) { Name = name; addProfiles(new IfcMaterialProfile[] { profile }); }
		/// <summary>
		/// The database comes from the first profile; an empty sequence makes First throw.
		/// </summary>
		public IfcMaterialProfileSet(string name, IEnumerable<IfcMaterialProfile> profiles) : base(profiles.First().Database) { Name = name; addProfiles(profiles); }
		/// <summary>
		/// Appends without clearing and points each profile's back-link at this set; a profile
		/// already in another set moves its back-link here but stays in the other list.
		/// </summary>
		private void addProfiles(IEnumerable<IfcMaterialProfile> profiles)
		{
			foreach (IfcMaterialProfile profile in profiles)
			{
				mMaterialProfiles.Add(profile);
				profile.mToMaterialProfileSet = this;
			}
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The entity is new with IFC4, so nothing is written for earlier releases.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Order: Name, Description, profile list, composite profile; mTaperEnd is not part of
			// the record.
			return text(mName) + "," + text(mDescription) + "," + IfcRelationship.writeSet(mMaterialProfiles) + "," + IfcRelationship.writeLink(mCompositeProfile);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The parsed profiles are appended and get their back-links to this set.
			addProfiles(IfcRelationship.links<IfcMaterialProfile>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mCompositeProfile = IfcRelationship.link<IfcCompositeProfileDef>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcMaterialProfileSetUsage : IfcMaterialUsageDefinition
	{
		internal IfcMaterialProfileSet mForProfileSet = null;
		internal IfcCardinalPointReference mCardinalPoint = IfcCardinalPointReference.DEFAULT;
		/// <summary>
		/// NaN means unset.
		/// </summary>
		internal double mReferenceExtent = double.NaN;
		public IfcMaterialProfileSet ForProfileSet { get { return mForProfileSet; } set { mForProfileSet = value; } }
		public IfcCardinalPointReference CardinalPoint { get { return mCardinalPoint; } set { mCardinalPoint = value; } }
		public double ReferenceExtent { get { return mReferenceExtent; } set { mReferenceExtent = value; } }
		/// <summary>
		/// The material of the first profile of the set; null when it has none.
		/// </summary>
		public IfcMaterial PrimaryMaterial() { return mForProfileSet == null ? null : mForProfileSet.MaterialProfiles.Select(x => x.Material).FirstOrDefault(); }

		internal IfcMaterialProfileSetUsage() : base() { }
		internal IfcMaterialProfileSetUsage(DatabaseIfc db, IfcMaterialProfileSetUsage m, DuplicateOptions options) : base(db, m, options)
		{
			// The profile set is duplicated into db with the usage.
			mForProfileSet = db.Factory.Duplicate(m.mForProfileSet, options);
			mCardinalPoint = m.mCardinalPoint;
			mReferenceExtent = m.mReferenceExtent;
		}
		/// <summary>
		/// The database is taken from the profile set, so profileSet must not be null.
		/// </summary>
		public IfcMaterialProfileSetUsage(IfcMaterialProfileSet profileSet, IfcCardinalPointReference cardinalPoint) : base(profileSet.Database)
		{
			mForProfileSet = profileSet;
			mCardinalPoint = cardinalPoint;
		}
		/// <summary>
		/// DEFAULT is written as $, any other point as its integer: CENTROID gives 10 and MID gives
		/// 5.
		/// </summary>
		internal static string cardinal(IfcCardinalPointReference cp) { return cp == IfcCardinalPointReference.DEFAULT ? "$" : ((int)cp).ToString(); }
		/// <summary>
		/// Reads an integer field and casts it without a range check, so a number outside 0 to 15
		/// becomes an undeclared enum value.
		/// </summary>
		internal static IfcCardinalPointReference parseCardinal(string str, ref int pos, int len)
		{
			int cp = ParserSTEP.StripInt(str, ref pos, len);
			return (IfcCardinalPointReference)cp;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The usage is new with IFC4, so nothing is written for earlier releases.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Order: profile set link, cardinal point, reference extent (NaN meaning unset).
			return IfcRelationship.writeLink(mForProfileSet) + "," + cardinal(mCardinalPoint) + "," + ParserSTEP.DoubleOptionalToString(mReferenceExtent);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mForProfileSet = IfcRelationship.link<IfcMaterialProfileSet>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mCardinalPoint = parseCardinal(str, ref pos, len);
			// Read whatever the release, unlike the layer set usage, whose extent is read only
			// from IFC4.
			mReferenceExtent = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	[Serializable]
	public partial class IfcMaterialProfileSetUsageTapering : IfcMaterialProfileSetUsage
	{
		internal IfcMaterialProfileSet mForProfileEndSet = null;
		/// <summary>
		/// DEFAULT leaves the end cardinal point unset, written as $.
		/// </summary>
		internal IfcCardinalPointReference mCardinalEndPoint = IfcCardinalPointReference.DEFAULT;
		public IfcMaterialProfileSet ForProfileEndSet { get { return mForProfileEndSet; } set { mForProfileEndSet = value; } }
		public IfcCardinalPointReference CardinalEndPoint { get { return mCardinalEndPoint; } set { mCardinalEndPoint = value; } }

		internal IfcMaterialProfileSetUsageTapering() : base() { }
		/// <summary>
		/// The base duplicates the start set; the end set is duplicated here into the same
		/// database.
		/// </summary>
		internal IfcMaterialProfileSetUsageTapering(DatabaseIfc db, IfcMaterialProfileSetUsageTapering m, DuplicateOptions options) : base(db, m, options)
		{
			mForProfileEndSet = db.Factory.Duplicate(m.mForProfileEndSet, options);
			mCardinalEndPoint = m.mCardinalEndPoint;
		}
		/// <summary>
		/// The base sets the start set and point and takes the database from profileSet.
		/// </summary>
		public IfcMaterialProfileSetUsageTapering(IfcMaterialProfileSet profileSet, IfcCardinalPointReference cardinalPoint, IfcMaterialProfileSet endSet, IfcCardinalPointReference cardinalEndPoint) : base(profileSet, cardinalPoint)
		{
			mForProfileEndSet = endSet;
			mCardinalEndPoint = cardinalEndPoint;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The base returns null before IFC4 and that null is passed on; otherwise the end set
			// link and end cardinal point follow the base's three fields.
			string str = base.BuildStringSTEP(release);
			return str == null ? null : str + "," + IfcRelationship.writeLink(mForProfileEndSet) + "," + cardinal(mCardinalEndPoint);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base must read its three fields first, because pos moves forward through the
			// record and the end fields follow them.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mForProfileEndSet = IfcRelationship.link<IfcMaterialProfileSet>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mCardinalEndPoint = parseCardinal(str, ref pos, len);
		}
	}
	#endregion

	#region Constituents and lists
	[Serializable]
	public partial class IfcMaterialConstituent : IfcMaterialDefinition
	{
		internal string mName = "", mDescription = "", mCategory = "";
		internal IfcMaterial mMaterial = null;
		/// <summary>
		/// NaN means the fraction is unset.
		/// </summary>
		internal double mFraction = double.NaN;
		/// <summary>
		/// Set by the owning constituent set's addConstituents; it lets ParseStep rekey the set's
		/// dictionary.
		/// </summary>
		internal IfcMaterialConstituentSet mToMaterialConstituentSet = null;
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Category { get { return mCategory; } set { mCategory = value == null ? "" : value; } }
		public IfcMaterial Material { get { return mMaterial; } set { mMaterial = value; } }
		public double Fraction { get { return mFraction; } set { mFraction = value; } }

		internal IfcMaterialConstituent() : base() { }
		/// <summary>
		/// The material is always passed to the factory; the set back-link is restored when the
		/// copied set adds its constituents.
		/// </summary>
		internal IfcMaterialConstituent(DatabaseIfc db, IfcMaterialConstituent m, DuplicateOptions options) : base(db, m, options)
		{
			mName = m.mName;
			mDescription = m.mDescription;
			mCategory = m.mCategory;
			mMaterial = db.Factory.Duplicate(m.mMaterial, options);
			mFraction = m.mFraction;
		}
		/// <summary>
		/// The database is taken from the material, so material must not be null.
		/// </summary>
		public IfcMaterialConstituent(string name, IfcMaterial material) : base(material.Database) { Name = name; mMaterial = material; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Constituents are new with IFC4, so nothing is written for earlier releases.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Order: Name, Description, Material, Fraction, Category.
			return text(mName) + "," + text(mDescription) + "," + IfcRelationship.writeLink(mMaterial) + "," + ParserSTEP.DoubleOptionalToString(mFraction) + "," + text(mCategory);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mMaterial = IfcRelationship.link<IfcMaterial>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mFraction = ParserSTEP.StripDouble(str, ref pos, len);
			mCategory = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The set keys its dictionary by name when a constituent is added. If this constituent
			// was already added before its own fields were read, the key was built from the old
			// name, so ParserIfc.Rekey is given the set's dictionary, this constituent and the new
			// name.
			if (mToMaterialConstituentSet != null)
				ParserIfc.Rekey(mToMaterialConstituentSet.mMaterialConstituents, this, mName);
		}
	}

	/// <summary>
	/// Constituents by name.
	/// </summary>
	[Serializable]
	public partial class IfcMaterialConstituentSet : IfcMaterialDefinition
	{
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Keyed by ParserIfc.NameKey of each constituent's name; the values are what is written,
		/// in the dictionary's enumeration order.
		/// </summary>
		internal Dictionary<string, IfcMaterialConstituent> mMaterialConstituents = new Dictionary<string, IfcMaterialConstituent>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public Dictionary<string, IfcMaterialConstituent> MaterialConstituents { get { return mMaterialConstituents; } }

		internal IfcMaterialConstituentSet() : base() { }
		/// <summary>
		/// Each constituent is duplicated and keyed afresh by addConstituents in the copy.
		/// </summary>
		internal IfcMaterialConstituentSet(DatabaseIfc db, IfcMaterialConstituentSet m, DuplicateOptions options) : base(db, m, options)
		{
			mName = m.mName;
			mDescription = m.mDescription;
			addConstituents(m.mMaterialConstituents.Values.Select(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// The database comes from the first constituent; an empty sequence makes First throw.
		/// </summary>
		public IfcMaterialConstituentSet(string name, IEnumerable<IfcMaterialConstituent> constituents) : base(constituents.First().Database) { Name = name; addConstituents(constituents); }
		private void addConstituents(IEnumerable<IfcMaterialConstituent> constituents)
		{
			foreach (IfcMaterialConstituent constituent in constituents)
			{
				// The indexer assignment means a later constituent with the same key replaces the
				// earlier entry, although its back-link to this set is still set.
				mMaterialConstituents[ParserIfc.NameKey(constituent.Name, constituent)] = constituent;
				constituent.mToMaterialConstituentSet = this;
			}
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Constituent sets are new with IFC4, so nothing is written for earlier releases.
			if (release < ReleaseVersion.IFC4)
				return null;
			// An empty dictionary is written as $ rather than as an empty set.
			return text(mName) + "," + text(mDescription) + "," + (mMaterialConstituents.Count == 0 ? "$" : IfcRelationship.writeSet(mMaterialConstituents.Values));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Constituents parsed later than the set are still rekeyed by their own ParseStep once
			// they know their names.
			addConstituents(IfcRelationship.links<IfcMaterialConstituent>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	[Serializable]
	public partial class IfcMaterialList : BaseClassIfc, IfcMaterialSelect, IfcObjectReferenceSelect
	{
		/// <summary>
		/// Ordered materials; the list is written for every release.
		/// </summary>
		internal List<IfcMaterial> mMaterials = new List<IfcMaterial>();
		public List<IfcMaterial> Materials { get { return mMaterials; } }

		internal IfcMaterialList() : base() { }
		/// <summary>
		/// Each material is duplicated into db in the same order.
		/// </summary>
		internal IfcMaterialList(DatabaseIfc db, IfcMaterialList m, DuplicateOptions options) : base(db, m) { mMaterials.AddRange(m.mMaterials.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database comes from the first material; an empty sequence makes First throw.
		/// </summary>
		public IfcMaterialList(IEnumerable<IfcMaterial> materials) : base(materials.First().Database) { mMaterials.AddRange(materials); }

		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcRelationship.writeSet(mMaterials); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Appends the parsed materials to whatever the list already holds.
			mMaterials.AddRange(IfcRelationship.links<IfcMaterial>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}
	#endregion

	/// <summary>
	/// Properties of a material definition. IFC2x3 writes them as IfcExtendedMaterialProperties
	/// of a material (Material, ExtendedProperties, Description, Name); IFC4 as
	/// IfcMaterialProperties (Name, Description, Properties, Material).
	/// </summary>
	[Serializable]
	public partial class IfcMaterialProperties : IfcPropertyAbstraction
	{
		internal string mName = "", mDescription = "";
		internal List<IfcProperty> mProperties = new List<IfcProperty>();
		/// <summary>
		/// Set through the Material property so that the definition's HasProperties stays in step.
		/// </summary>
		internal IfcMaterialDefinition mMaterial = null;
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public List<IfcProperty> Properties { get { return mProperties; } }
		public IfcMaterialDefinition Material
		{
			get { return mMaterial; }
			// Detaches from the old definition first, then attaches to the new one unless it is
			// already there. Assigning null only detaches; moving from material A to B removes
			// this from A's HasProperties and adds it to B's.
			set { if (mMaterial != null) mMaterial.mHasProperties.Remove(this); mMaterial = value; if (value != null && !value.mHasProperties.Contains(this)) value.mHasProperties.Add(this); }
		}
		/// <summary>
		/// The name depends on the database's release: below IFC4 the record is written as
		/// IfcExtendedMaterialProperties; with no database the base name is used.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcExtendedMaterialProperties" : base.StepClassName; } }

		internal IfcMaterialProperties() : base() { }
		/// <summary>
		/// Material goes through the setter, so the duplicated definition's HasProperties gains
		/// this copy.
		/// </summary>
		internal IfcMaterialProperties(DatabaseIfc db, IfcMaterialProperties p, DuplicateOptions options) : base(db, p)
		{
			mName = p.mName;
			mDescription = p.mDescription;
			mProperties.AddRange(p.mProperties.Select(x => db.Factory.Duplicate(x, options)));
			Material = db.Factory.Duplicate(p.mMaterial, options);
		}
		/// <summary>
		/// The database is taken from material, so it must not be null; the setter registers this
		/// with the material.
		/// </summary>
		public IfcMaterialProperties(string name, IEnumerable<IfcProperty> properties, IfcMaterialDefinition material) : base(material.Database)
		{
			Name = name;
			mProperties.AddRange(properties);
			Material = material;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4 the record is written only when the material is an IfcMaterial, in the
			// order Material, Properties, Description, Name; otherwise null is returned. Name is
			// always quoted, even when empty.
			if (release < ReleaseVersion.IFC4)
				return mMaterial is IfcMaterial ? IfcRelationship.writeLink(mMaterial) + "," + IfcRelationship.writeSet(mProperties) + "," + IfcMaterialDefinition.text(mDescription) + ",'" + ParserSTEP.Encode(mName) + "'" : null;
			// From IFC4 the order is Name, Description, Properties, Material, with empty texts
			// written as $.
			return IfcMaterialDefinition.text(mName) + "," + IfcMaterialDefinition.text(mDescription) + "," + IfcRelationship.writeSet(mProperties) + "," + IfcRelationship.writeLink(mMaterial);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			if (release < ReleaseVersion.IFC4)
			{
				// The IFC2x3 record begins with the material link; using the setter registers this
				// with that material.
				Material = IfcRelationship.link<IfcMaterialDefinition>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
				mProperties.AddRange(IfcRelationship.links<IfcProperty>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
				mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				// The IFC2x3 record ends with the name, so the IFC4 reads below must not run.
				return;
			}
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mProperties.AddRange(IfcRelationship.links<IfcProperty>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			// The IFC4 record ends with the material; the setter keeps its HasProperties list in
			// step.
			Material = IfcRelationship.link<IfcMaterialDefinition>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}
	/// <summary>
	/// The IFC2x3 name of material properties, read into IfcMaterialProperties.
	/// </summary>
	[Serializable]
	public partial class IfcExtendedMaterialProperties : IfcMaterialProperties
	{
		internal IfcExtendedMaterialProperties() : base() { }
		internal IfcExtendedMaterialProperties(DatabaseIfc db, IfcExtendedMaterialProperties p, DuplicateOptions options) : base(db, p, options) { }
		public IfcExtendedMaterialProperties(string name, IEnumerable<IfcProperty> properties, IfcMaterialDefinition material) : base(name, properties, material) { }
		/// <summary>
		/// Unlike the base, which falls back on its own class name, this gives
		/// IfcMaterialProperties by name for IFC4 and later and when there is no database.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcExtendedMaterialProperties" : "IfcMaterialProperties"; } }
	}
	/// <summary>
	/// The general properties of a material in IFC2x3: Material, MolecularWeight, Porosity and
	/// MassDensity (unset where NaN). IFC4 has no such entity and it is not written there.
	/// </summary>
	[Serializable]
	public partial class IfcGeneralMaterialProperties : IfcMaterialProperties
	{
		/// <summary>
		/// NaN marks each value as unset.
		/// </summary>
		internal double mMolecularWeight = double.NaN, mPorosity = double.NaN, mMassDensity = double.NaN;
		public double MolecularWeight { get { return mMolecularWeight; } set { mMolecularWeight = value; } }
		public double Porosity { get { return mPorosity; } set { mPorosity = value; } }
		public double MassDensity { get { return mMassDensity; } set { mMassDensity = value; } }
		/// <summary>
		/// The same name for every release.
		/// </summary>
		public override string StepClassName { get { return "IfcGeneralMaterialProperties"; } }

		internal IfcGeneralMaterialProperties() : base() { }
		internal IfcGeneralMaterialProperties(DatabaseIfc db, IfcGeneralMaterialProperties p, DuplicateOptions options) : base(db, p, options) { mMolecularWeight = p.mMolecularWeight; mPorosity = p.mPorosity; mMassDensity = p.mMassDensity; }
		/// <summary>
		/// Starts with an empty name and no properties, registered with the material through the
		/// base's setter.
		/// </summary>
		public IfcGeneralMaterialProperties(IfcMaterial material) : base("", new IfcProperty[0], material) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Only IFC2x3 and earlier get a record; from IFC4 null is returned.
			if (release >= ReleaseVersion.IFC4)
				return null;
			// Order: Material, MolecularWeight, Porosity, MassDensity, each NaN written through
			// DoubleOptionalToString.
			return IfcRelationship.writeLink(mMaterial) + "," + ParserSTEP.DoubleOptionalToString(mMolecularWeight) + "," + ParserSTEP.DoubleOptionalToString(mPorosity) + "," + ParserSTEP.DoubleOptionalToString(mMassDensity);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The setter registers this with the parsed material.
			Material = IfcRelationship.link<IfcMaterialDefinition>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mMolecularWeight = ParserSTEP.StripDouble(str, ref pos, len);
			mPorosity = ParserSTEP.StripDouble(str, ref pos, len);
			mMassDensity = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	#region JSON and XML
	public partial class IfcMaterial
	{
		/// <summary>
		/// Empty texts are left out of the JSON rather than written as empty strings.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			if (!string.IsNullOrEmpty(mCategory))
				obj["Category"] = mCategory;
		}
		/// <summary>
		/// Going through the setters means a null from extractString ends up as empty text.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Name = extractString(obj["Name"]);
			Description = extractString(obj["Description"]);
			Category = extractString(obj["Category"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			if (!string.IsNullOrEmpty(mCategory))
				xml.SetAttribute("Category", mCategory);
		}
		/// <summary>
		/// An absent attribute leaves the current value untouched.
		/// </summary>
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
			if (xml.HasAttribute("Category"))
				Category = xml.GetAttribute("Category");
		}
	}
	public partial class IfcMaterialLayer
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The material is handed to GeometryStep.SetJson with this layer as the host.
			GeometryStep.SetJson(obj, "Material", mMaterial, this, options);
			// Thickness is always written, even when 0.
			obj["LayerThickness"] = mLayerThickness;
			// Written by enum name, e.g. TRUE or UNKNOWN.
			obj["IsVentilated"] = mIsVentilated.ToString();
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			if (!string.IsNullOrEmpty(mCategory))
				obj["Category"] = mCategory;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The as cast gives null when Material is missing or not a JSON object.
			mMaterial = mDatabase.ParseJsonObject<IfcMaterial>(obj["Material"] as JObject);
			// A missing LayerThickness keeps the current value.
			if (obj["LayerThickness"] != null)
				mLayerThickness = obj["LayerThickness"].Value<double>();
			// If the text does not parse, TryParse sets the field to the enum's zero value instead
			// of keeping the previous one.
			Enum.TryParse(extractString(obj["IsVentilated"]), true, out mIsVentilated);
			Name = extractString(obj["Name"]);
			Description = extractString(obj["Description"]);
			Category = extractString(obj["Category"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Material", mMaterial, this, processed);
			xml.SetAttribute("LayerThickness", ParserSTEP.DoubleToString(mLayerThickness));
			// Lower case, e.g. true or unknown; read back case-insensitively at the matching
			// ReadXml.
			xml.SetAttribute("IsVentilated", mIsVentilated.ToString().ToLower());
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			if (!string.IsNullOrEmpty(mCategory))
				xml.SetAttribute("Category", mCategory);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mMaterial = GeometryStep.ReadXml<IfcMaterial>(mDatabase, xml, "Material");
			if (xml.HasAttribute("LayerThickness"))
				mLayerThickness = ParserSTEP.ParseDouble(xml.GetAttribute("LayerThickness"));
			// GetAttribute returns empty text for an absent attribute, and TryParse then fails and
			// sets the enum's zero value.
			Enum.TryParse(xml.GetAttribute("IsVentilated"), true, out mIsVentilated);
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
			if (xml.HasAttribute("Category"))
				Category = xml.GetAttribute("Category");
		}
	}
	public partial class IfcMaterialLayerSet
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Layers go out in list order, with the set as host.
			GeometryStep.SetJson(obj, "MaterialLayers", mMaterialLayers, this, options);
			if (!string.IsNullOrEmpty(mLayerSetName))
				obj["LayerSetName"] = mLayerSetName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// addLayers appends the parsed layers and points their back-links at this set.
			addLayers(GeometryStep.ParseJson<IfcMaterialLayer>(mDatabase, obj["MaterialLayers"]));
			LayerSetName = extractString(obj["LayerSetName"]);
			Description = extractString(obj["Description"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "MaterialLayers", mMaterialLayers, this, processed);
			if (!string.IsNullOrEmpty(mLayerSetName))
				xml.SetAttribute("LayerSetName", mLayerSetName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Appends, so reading into a set that already has layers adds to them.
			addLayers(GeometryStep.ReadXmlList<IfcMaterialLayer>(mDatabase, xml, "MaterialLayers"));
			if (xml.HasAttribute("LayerSetName"))
				LayerSetName = xml.GetAttribute("LayerSetName");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
		}
	}
	public partial class IfcMaterialLayerSetUsage
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ForLayerSet", mForLayerSet, this, options);
			// Written by name, e.g. AXIS2 and POSITIVE.
			obj["LayerSetDirection"] = mLayerSetDirection.ToString();
			obj["DirectionSense"] = mDirectionSense.ToString();
			obj["OffsetFromReferenceLine"] = mOffsetFromReferenceLine;
			// An unset extent (NaN) is left out.
			if (!double.IsNaN(mReferenceExtent))
				obj["ReferenceExtent"] = mReferenceExtent;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mForLayerSet = mDatabase.ParseJsonObject<IfcMaterialLayerSet>(obj["ForLayerSet"] as JObject);
			// A missing or unreadable value gives AXIS1, the zero member, not the AXIS2 the field
			// starts with.
			Enum.TryParse(extractString(obj["LayerSetDirection"]), true, out mLayerSetDirection);
			// A missing or unreadable sense gives POSITIVE, the zero member.
			Enum.TryParse(extractString(obj["DirectionSense"]), true, out mDirectionSense);
			if (obj["OffsetFromReferenceLine"] != null)
				mOffsetFromReferenceLine = obj["OffsetFromReferenceLine"].Value<double>();
			if (obj["ReferenceExtent"] != null)
				mReferenceExtent = obj["ReferenceExtent"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ForLayerSet", mForLayerSet, this, processed);
			// Lower case, e.g. axis2; TryParse below ignores case when reading it back.
			xml.SetAttribute("LayerSetDirection", mLayerSetDirection.ToString().ToLower());
			xml.SetAttribute("DirectionSense", mDirectionSense.ToString().ToLower());
			xml.SetAttribute("OffsetFromReferenceLine", ParserSTEP.DoubleToString(mOffsetFromReferenceLine));
			if (!double.IsNaN(mReferenceExtent))
				xml.SetAttribute("ReferenceExtent", ParserSTEP.DoubleToString(mReferenceExtent));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mForLayerSet = GeometryStep.ReadXml<IfcMaterialLayerSet>(mDatabase, xml, "ForLayerSet");
			// An absent attribute reads as empty text, so TryParse fails and the direction becomes
			// AXIS1.
			Enum.TryParse(xml.GetAttribute("LayerSetDirection"), true, out mLayerSetDirection);
			Enum.TryParse(xml.GetAttribute("DirectionSense"), true, out mDirectionSense);
			if (xml.HasAttribute("OffsetFromReferenceLine"))
				mOffsetFromReferenceLine = ParserSTEP.ParseDouble(xml.GetAttribute("OffsetFromReferenceLine"));
			// Without the attribute the extent keeps its current value, NaN for a new usage.
			if (xml.HasAttribute("ReferenceExtent"))
				mReferenceExtent = ParserSTEP.ParseDouble(xml.GetAttribute("ReferenceExtent"));
		}
	}
	#endregion

	#region JSON and XML of the other classes
	public partial class IfcMaterialProfile
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			GeometryStep.SetJson(obj, "Material", mMaterial, this, options);
			GeometryStep.SetJson(obj, "Profile", mProfile, this, options);
			// An unset priority (int.MinValue) is left out.
			if (mPriority != int.MinValue)
				obj["Priority"] = mPriority;
			if (!string.IsNullOrEmpty(mCategory))
				obj["Category"] = mCategory;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The fields here are assigned directly rather than through the property setters that
			// turn null into empty text.
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			mMaterial = mDatabase.ParseJsonObject<IfcMaterial>(obj["Material"] as JObject);
			mProfile = mDatabase.ParseJsonObject<IfcProfileDef>(obj["Profile"] as JObject);
			// A missing Priority keeps the current value, int.MinValue for a new profile.
			if (obj["Priority"] != null)
				mPriority = obj["Priority"].Value<int>();
			mCategory = extractString(obj["Category"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "Material", mMaterial, this, processed);
			GeometryStep.AppendXml(xml, "Profile", mProfile, this, processed);
			if (mPriority != int.MinValue)
				xml.SetAttribute("Priority", mPriority.ToString());
			if (!string.IsNullOrEmpty(mCategory))
				xml.SetAttribute("Category", mCategory);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			mMaterial = GeometryStep.ReadXml<IfcMaterial>(mDatabase, xml, "Material");
			mProfile = GeometryStep.ReadXml<IfcProfileDef>(mDatabase, xml, "Profile");
			// int.Parse throws on text that is not an integer.
			if (xml.HasAttribute("Priority"))
				mPriority = int.Parse(xml.GetAttribute("Priority"));
			if (xml.HasAttribute("Category"))
				mCategory = xml.GetAttribute("Category");
		}
	}
	public partial class IfcMaterialProfileSet
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			// Profiles go out in list order.
			GeometryStep.SetJson(obj, "MaterialProfiles", mMaterialProfiles, this, options);
			GeometryStep.SetJson(obj, "CompositeProfile", mCompositeProfile, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			// addProfiles appends and sets each parsed profile's back-link to this set.
			addProfiles(GeometryStep.ParseJson<IfcMaterialProfile>(mDatabase, obj["MaterialProfiles"]));
			mCompositeProfile = mDatabase.ParseJsonObject<IfcCompositeProfileDef>(obj["CompositeProfile"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "MaterialProfiles", mMaterialProfiles, this, processed);
			GeometryStep.AppendXml(xml, "CompositeProfile", mCompositeProfile, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			addProfiles(GeometryStep.ReadXmlList<IfcMaterialProfile>(mDatabase, xml, "MaterialProfiles"));
			mCompositeProfile = GeometryStep.ReadXml<IfcCompositeProfileDef>(mDatabase, xml, "CompositeProfile");
		}
	}
	public partial class IfcMaterialProfileSetUsage
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ForProfileSet", mForProfileSet, this, options);
			// Written by name, so an unset point gives DEFAULT here, where STEP writes $.
			obj["CardinalPoint"] = mCardinalPoint.ToString();
			if (!double.IsNaN(mReferenceExtent))
				obj["ReferenceExtent"] = mReferenceExtent;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mForProfileSet = mDatabase.ParseJsonObject<IfcMaterialProfileSet>(obj["ForProfileSet"] as JObject);
			// Enum.TryParse also accepts a number such as 10 for CENTROID; unreadable text gives
			// DEFAULT, the zero member.
			Enum.TryParse(extractString(obj["CardinalPoint"]), true, out mCardinalPoint);
			if (obj["ReferenceExtent"] != null)
				mReferenceExtent = obj["ReferenceExtent"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ForProfileSet", mForProfileSet, this, processed);
			// Lower case, e.g. centroid.
			xml.SetAttribute("CardinalPoint", mCardinalPoint.ToString().ToLower());
			if (!double.IsNaN(mReferenceExtent))
				xml.SetAttribute("ReferenceExtent", ParserSTEP.DoubleToString(mReferenceExtent));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mForProfileSet = GeometryStep.ReadXml<IfcMaterialProfileSet>(mDatabase, xml, "ForProfileSet");
			// An absent attribute gives empty text, so the point becomes DEFAULT.
			Enum.TryParse(xml.GetAttribute("CardinalPoint"), true, out mCardinalPoint);
			if (xml.HasAttribute("ReferenceExtent"))
				mReferenceExtent = ParserSTEP.ParseDouble(xml.GetAttribute("ReferenceExtent"));
		}
	}
	public partial class IfcMaterialProfileSetUsageTapering
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ForProfileEndSet", mForProfileEndSet, this, options);
			// Written by name, DEFAULT when unset.
			obj["CardinalEndPoint"] = mCardinalEndPoint.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mForProfileEndSet = mDatabase.ParseJsonObject<IfcMaterialProfileSet>(obj["ForProfileEndSet"] as JObject);
			// Unreadable or missing text gives DEFAULT.
			Enum.TryParse(extractString(obj["CardinalEndPoint"]), true, out mCardinalEndPoint);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ForProfileEndSet", mForProfileEndSet, this, processed);
			xml.SetAttribute("CardinalEndPoint", mCardinalEndPoint.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mForProfileEndSet = GeometryStep.ReadXml<IfcMaterialProfileSet>(mDatabase, xml, "ForProfileEndSet");
			// An absent attribute reads as empty text and gives DEFAULT.
			Enum.TryParse(xml.GetAttribute("CardinalEndPoint"), true, out mCardinalEndPoint);
		}
	}
	public partial class IfcMaterialConstituent
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			GeometryStep.SetJson(obj, "Material", mMaterial, this, options);
			// An unset fraction (NaN) is left out.
			if (!double.IsNaN(mFraction))
				obj["Fraction"] = mFraction;
			if (!string.IsNullOrEmpty(mCategory))
				obj["Category"] = mCategory;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			mMaterial = mDatabase.ParseJsonObject<IfcMaterial>(obj["Material"] as JObject);
			// A missing Fraction keeps the current value, NaN for a new constituent.
			if (obj["Fraction"] != null)
				mFraction = obj["Fraction"].Value<double>();
			mCategory = extractString(obj["Category"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "Material", mMaterial, this, processed);
			if (!double.IsNaN(mFraction))
				xml.SetAttribute("Fraction", ParserSTEP.DoubleToString(mFraction));
			if (!string.IsNullOrEmpty(mCategory))
				xml.SetAttribute("Category", mCategory);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			mMaterial = GeometryStep.ReadXml<IfcMaterial>(mDatabase, xml, "Material");
			if (xml.HasAttribute("Fraction"))
				mFraction = ParserSTEP.ParseDouble(xml.GetAttribute("Fraction"));
			if (xml.HasAttribute("Category"))
				mCategory = xml.GetAttribute("Category");
		}
	}
	public partial class IfcMaterialConstituentSet
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			// The constituents go out in the dictionary's enumeration order.
			GeometryStep.SetJson(obj, "MaterialConstituents", mMaterialConstituents.Values, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			// Each constituent is parsed before it is added, so addConstituents keys it by the
			// name it just read.
			addConstituents(GeometryStep.ParseJson<IfcMaterialConstituent>(mDatabase, obj["MaterialConstituents"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "MaterialConstituents", mMaterialConstituents.Values, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			// Appends to the dictionary; constituents whose keys are already present replace the
			// earlier entries.
			addConstituents(GeometryStep.ReadXmlList<IfcMaterialConstituent>(mDatabase, xml, "MaterialConstituents"));
		}
	}
	public partial class IfcMaterialList
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The materials go out in list order with this list as host.
			GeometryStep.SetJson(obj, "Materials", mMaterials, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Appends to the materials already held.
			mMaterials.AddRange(GeometryStep.ParseJson<IfcMaterial>(mDatabase, obj["Materials"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Materials", mMaterials, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mMaterials.AddRange(GeometryStep.ReadXmlList<IfcMaterial>(mDatabase, xml, "Materials"));
		}
	}
	public partial class IfcMaterialProperties
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			GeometryStep.SetJson(obj, "Properties", mProperties, this, options);
			// The material follows the properties, as in the IFC4 STEP order.
			GeometryStep.SetJson(obj, "Material", mMaterial, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			mProperties.AddRange(GeometryStep.ParseJson<IfcProperty>(mDatabase, obj["Properties"]));
			// The setter registers this property set with the parsed definition, or only detaches
			// it when the result is null.
			Material = mDatabase.ParseJsonObject<IfcMaterialDefinition>(obj["Material"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "Properties", mProperties, this, processed);
			GeometryStep.AppendXml(xml, "Material", mMaterial, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			mProperties.AddRange(GeometryStep.ReadXmlList<IfcProperty>(mDatabase, xml, "Properties"));
			// The setter keeps the definition's HasProperties in step with the material just read.
			Material = GeometryStep.ReadXml<IfcMaterialDefinition>(mDatabase, xml, "Material");
		}
	}
	#endregion
}
