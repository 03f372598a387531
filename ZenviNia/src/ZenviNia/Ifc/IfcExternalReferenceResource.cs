/*
 * Models references to information held outside the model, the external information they point to,
 * and the hatch and surface styles defined elsewhere, and reads and writes these entities as STEP,
 * JSON and XML. For each class, ParseStep consumes attributes in positional order from the STEP
 * text and BuildStringSTEP emits them in the same order, branching on the release so IFC2x3 keeps
 * its shorter or differently typed attribute lists. The reference setters ReferencedSource,
 * ReferencedDocument, ReferencedLibrary and RelatingReference keep an inverse set on their target
 * in step. Parsing, duplicating and JSON or XML reading all assign through those setters.
 * Duplicating constructors copy plain values and send linked entities through db.Factory.Duplicate
 * into the target database.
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
	/// Implemented by IfcClassification and IfcClassificationReference in this code, and both
	/// answer FindItem from their own HasReferences set, so either can be the root of a search.
	/// </summary>
	public interface IfcClassificationSelect : IBaseClassIfc // IfcClassification, IfcClassificationReference
	{
		/// <summary>
		/// The reference identified or named so among the references of this item (with recursive,
		/// among theirs too); null when there is none.
		/// </summary>
		IfcClassificationReference FindItem(string name, bool recursive);
	}
	/// <summary>
	/// These three interfaces add no members; they only let the listed entity types share one
	/// attribute type, as ReferencedSource does with the first.
	/// </summary>
	public interface IfcClassificationReferenceSelect : IBaseClassIfc { } // IfcClassification, IfcClassificationReference
	public interface IfcDocumentSelect : IBaseClassIfc { } // IfcDocumentInformation, IfcDocumentReference
	public interface IfcLibrarySelect : IBaseClassIfc { } // IfcLibraryInformation, IfcLibraryReference
	/// <summary>
	/// What an external reference relationship relates to the reference: resources such as
	/// materials, properties, quantities, units, roles.
	/// </summary>
	public interface IfcResourceObjectSelect : IBaseClassIfc { }

	/// <summary>
	/// A reference to information outside the model: its Location (URI), Identification (the
	/// ItemReference of IFC2x3) and Name.
	/// </summary>
	[Serializable]
	public abstract partial class IfcExternalReference : BaseClassIfc, IfcObjectReferenceSelect, IfcResourceObjectSelect
	{
		/// <summary>
		/// The strings start as "" and every setter turns null into "", so the JSON and XML writers
		/// can treat an empty string as unset.
		/// </summary>
		internal string mLocation = "", mIdentification = "", mName = "";
		/// <summary>
		/// Inverse set, filled and emptied by the RelatingReference setter of
		/// IfcExternalReferenceRelationship; this class writes it neither to STEP nor to JSON or
		/// XML.
		/// </summary>
		internal SET<IfcExternalReferenceRelationship> mHasExternalReferences = new SET<IfcExternalReferenceRelationship>();
		public string Location { get { return mLocation; } set { mLocation = value == null ? "" : value; } }
		public string Identification { get { return mIdentification; } set { mIdentification = value == null ? "" : value; } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		/// <summary>
		/// The relationships relating this reference to resources.
		/// </summary>
		public SET<IfcExternalReferenceRelationship> HasExternalReference { get { return mHasExternalReferences; } }

		/// <summary>
		/// The resource refers to this reference, through the first relationship that relates it.
		/// </summary>
		public void Relate(IfcResourceObjectSelect related)
		{
			// Only the first relationship is reused, so when there are several, Relate never
			// extends the later ones.
			IfcExternalReferenceRelationship rel = mHasExternalReferences.FirstOrDefault();
			// The new relationship's constructor sets RelatingReference, whose setter adds it to
			// mHasExternalReferences, so the created object needs no variable. A resource already
			// related through the first relationship is not added again, so repeated calls with
			// the same resource change nothing.
			if (rel == null)
				new IfcExternalReferenceRelationship(this, new IfcResourceObjectSelect[] { related });
			else if (!rel.mRelatedResourceObjects.Contains(related))
				rel.RelatedResourceObjects.Add(related);
		}

		protected IfcExternalReference() : base() { }
		protected IfcExternalReference(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies only the three strings; the relationships in mHasExternalReferences stay with the
		/// source object.
		/// </summary>
		protected IfcExternalReference(DatabaseIfc db, IfcExternalReference r) : base(db, r) { mLocation = r.mLocation; mIdentification = r.mIdentification; mName = r.mName; }

		/// <summary>
		/// Writes the shared attributes in STEP order Location, Identification, Name. Subclasses
		/// append their own attributes after this text, so this order must match ParseStep.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return IfcMaterialDefinition.text(mLocation) + "," + IfcMaterialDefinition.text(mIdentification) + "," + IfcMaterialDefinition.text(mName);
		}
		/// <summary>
		/// Reads the three fields in the order BuildStringSTEP writes them, moving pos past each
		/// one; subclasses call this first and go on reading from the updated pos.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mLocation = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			// Besides the base comparison, all three strings must match exactly (ordinal and
			// case-sensitive). tol is passed to the base only and plays no part in the string
			// checks.
			IfcExternalReference o = other as IfcExternalReference;
			return base.IsEquivalentTo(other, tol) && o.mLocation == mLocation && o.mIdentification == mIdentification && o.mName == mName;
		}
	}

	[Serializable]
	public partial class IfcExternallyDefinedHatchStyle : IfcExternalReference, IfcFillStyleSelect
	{
		/// <summary>
		/// Adds no attributes of its own: it writes and reads exactly the three strings of
		/// IfcExternalReference, and as an IfcFillStyleSelect it can serve as a fill style.
		/// </summary>
		internal IfcExternallyDefinedHatchStyle() : base() { }
		internal IfcExternallyDefinedHatchStyle(DatabaseIfc db, IfcExternallyDefinedHatchStyle s) : base(db, s) { }
		public IfcExternallyDefinedHatchStyle(DatabaseIfc db) : base(db) { }
	}
	[Serializable]
	public partial class IfcExternallyDefinedSurfaceStyle : IfcExternalReference, IfcSurfaceStyleElementSelect
	{
		/// <summary>
		/// Like the hatch style it adds nothing to the three base strings;
		/// IfcSurfaceStyleElementSelect lets it sit among the elements of a surface style.
		/// </summary>
		internal IfcExternallyDefinedSurfaceStyle() : base() { }
		internal IfcExternallyDefinedSurfaceStyle(DatabaseIfc db, IfcExternallyDefinedSurfaceStyle s) : base(db, s) { }
		public IfcExternallyDefinedSurfaceStyle(DatabaseIfc db) : base(db) { }
	}

	#region Classification
	/// <summary>
	/// A classification system: IFC4 writes Source, Edition, EditionDate, Name, Description,
	/// Specification (Location before IFC4X3) and ReferenceTokens; IFC2x3 Source, Edition,
	/// EditionDate (an entity, left unset) and Name.
	/// </summary>
	[Serializable]
	public partial class IfcClassification : IfcExternalInformation, IfcClassificationSelect, IfcClassificationReferenceSelect
	{
		/// <summary>
		/// mEditionDate holds the date as text (the IfcDate value string), not as a DateTime, so it
		/// can be written and read back unchanged.
		/// </summary>
		internal string mSource = "", mEdition = "", mEditionDate = "", mDescription = "", mSpecification = "";
		/// <summary>
		/// Reference tokens exist from IFC4 only; BuildStringSTEP writes an empty list as $.
		/// </summary>
		internal List<string> mReferenceTokens = new List<string>();
		internal SET<IfcRelAssociatesClassification> mClassificationForObjects = new SET<IfcRelAssociatesClassification>();
		/// <summary>
		/// Kept by the ReferencedSource setter of IfcClassificationReference, so it lists the
		/// references that name this classification as their source.
		/// </summary>
		internal SET<IfcClassificationReference> mHasReferences = new SET<IfcClassificationReference>();
		public string Source { get { return mSource; } set { mSource = value == null ? "" : value; } }
		public string Edition { get { return mEdition; } set { mEdition = value == null ? "" : value; } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Specification { get { return mSpecification; } set { mSpecification = value == null ? "" : value; } }
		/// <summary>
		/// The edition date (an IfcDate from IFC4); DateTime.MinValue when unset.
		/// </summary>
		public DateTime EditionDate
		{
			// Parses with the invariant culture so the result does not depend on the machine's
			// locale; empty or unparsable text gives DateTime.MinValue.
			get { DateTime date; return DateTime.TryParse(mEditionDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date) ? date : DateTime.MinValue; }
			// MinValue clears the text, which matches what the getter returns for an unset date,
			// so reading and writing back an unset date keeps it empty.
			set { mEditionDate = value == DateTime.MinValue ? "" : new IfcDate(value).ValueString; }
		}
		public SET<IfcClassificationReference> HasReferences { get { return mHasReferences; } }
		public SET<IfcRelAssociatesClassification> ClassificationForObjects { get { return mClassificationForObjects; } }
		/// <summary>
		/// Backs Name. IfcExternalInformation, shown below, declares no name field, so this class
		/// keeps its own.
		/// </summary>
		internal string mName = "";

		internal IfcClassification() : base() { }
		/// <summary>
		/// Copies values and tokens only; HasReferences and ClassificationForObjects stay empty
		/// here, and a duplicated IfcClassificationReference adds itself through its
		/// ReferencedSource setter.
		/// </summary>
		internal IfcClassification(DatabaseIfc db, IfcClassification c) : base(db, c)
		{
			mSource = c.mSource; mEdition = c.mEdition; mEditionDate = c.mEditionDate; mName = c.mName; mDescription = c.mDescription; mSpecification = c.mSpecification;
			mReferenceTokens.AddRange(c.mReferenceTokens);
		}
		public IfcClassification(DatabaseIfc db, string name) : base(db) { Name = name; }
		public void Associate(IfcDefinitionSelect related)
		{
			// Reuses the first associating relationship; a new IfcRelAssociatesClassification is
			// created only when there is none, and an object already in that relationship is not
			// added twice.
			IfcRelAssociatesClassification rel = mClassificationForObjects.FirstOrDefault();
			if (rel == null)
				new IfcRelAssociatesClassification(this, related);
			else if (!rel.mRelatedObjects.Contains(related))
				rel.RelatedObjects.Add(related);
		}
		/// <summary>
		/// Delegates to the search shared with IfcClassificationReference, starting from this
		/// classification's direct references.
		/// </summary>
		public IfcClassificationReference FindItem(string name, bool recursive) { return IfcClassificationReference.findItem(mHasReferences, name, recursive); }
		/// <summary>
		/// The Uniclass 2015 classification with its tables, read from Uniclass2015.ifc beside this
		/// assembly (none ships with it); null when there is no such file or classification.
		/// </summary>
		public static IfcClassification Uniclass2015()
		{
			// Looks in the directory of the loaded assembly file, not in the process's working
			// directory.
			string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(IfcClassification).Assembly.Location), "Uniclass2015.ifc");
			if (!System.IO.File.Exists(path))
				return null;
			// Opens the whole file as a new DatabaseIfc on every call, so the result belongs to
			// that database and not to the caller's. The match is the first classification whose
			// name starts with "Uniclass", ignoring case.
			return new DatabaseIfc(path).OfType<IfcClassification>().FirstOrDefault(x => x.Name.StartsWith("Uniclass", StringComparison.OrdinalIgnoreCase));
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Local shorthand for IfcMaterialDefinition.text, used for the attributes that are
			// optional in STEP.
			string text(string s) { return IfcMaterialDefinition.text(s); }
			// IFC2x3 writes Source, Edition, EditionDate and Name, each quoted directly.
			// EditionDate is an entity there and is always written as $, so a date held here is
			// not carried into such a file.
			if (release < ReleaseVersion.IFC4)
				return "'" + ParserSTEP.Encode(mSource) + "','" + ParserSTEP.Encode(mEdition) + "',$,'" + ParserSTEP.Encode(mName) + "'";
			// From IFC4 the order is Source, Edition, EditionDate, Name, Description,
			// Specification, ReferenceTokens. Name is quoted directly because it is required,
			// while the optional fields go through text. For example, tokens A and B are written
			// as ('A','B').
			return text(mSource) + "," + text(mEdition) + "," + text(mEditionDate) + ",'" + ParserSTEP.Encode(mName) + "'," + text(mDescription) + "," + text(mSpecification) + "," +
				(mReferenceTokens.Count == 0 ? "$" : "(" + string.Join(",", mReferenceTokens.Select(x => "'" + ParserSTEP.Encode(x) + "'")) + ")");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mSource = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mEdition = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The IFC2x3 EditionDate is an entity link; it is skipped whole so pos lands on Name.
			if (release < ReleaseVersion.IFC4)
				ParserSTEP.StripField(str, ref pos, len);
			else
				mEditionDate = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// IFC2x3 ends after Name, so Description, Specification and the tokens keep their
			// defaults.
			if (release < ReleaseVersion.IFC4)
				return;
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mSpecification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The list is split into items whose quotes are trimmed before decoding, so ('A','B')
			// gives the tokens A and B. AddRange appends, so tokens already held are kept.
			mReferenceTokens.AddRange(ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).Select(x => ParserSTEP.Decode(x.Trim('\''))));
		}
	}

	/// <summary>
	/// A notation of a classification (ReferencedSource, the classification or a reference
	/// above this one); Description and Sort came with IFC4.
	/// </summary>
	[Serializable]
	public partial class IfcClassificationReference : IfcExternalReference, IfcClassificationSelect, IfcClassificationReferenceSelect
	{
		/// <summary>
		/// Either an IfcClassification or a parent IfcClassificationReference; assign it through
		/// ReferencedSource so the parent's HasReferences stays in step.
		/// </summary>
		internal IfcClassificationReferenceSelect mReferencedSource = null;
		internal string mDescription = "", mSort = "";
		internal SET<IfcRelAssociatesClassification> mClassificationRefForObjects = new SET<IfcRelAssociatesClassification>();
		/// <summary>
		/// Children: references whose ReferencedSource is this one, kept by their setters and
		/// walked by FindItem and CreateMenuItem.
		/// </summary>
		internal SET<IfcClassificationReference> mHasReferences = new SET<IfcClassificationReference>();
		public IfcClassificationReferenceSelect ReferencedSource
		{
			get { return mReferencedSource; }
			set
			{
				// Detaches from the old parent before storing the new one, so a moved reference is
				// never listed under two parents. Setting the same parent again removes the
				// reference and adds it back.
				if (mReferencedSource is IfcClassification oldClassification) oldClassification.mHasReferences.Remove(this);
				else if (mReferencedSource is IfcClassificationReference oldReference) oldReference.mHasReferences.Remove(this);
				mReferencedSource = value;
				// Null only detaches. A value of any other type that implements the interface is
				// stored without an inverse entry.
				if (value is IfcClassification classification) classification.mHasReferences.Add(this);
				else if (value is IfcClassificationReference reference) reference.mHasReferences.Add(this);
			}
		}
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Sort { get { return mSort; } set { mSort = value == null ? "" : value; } }
		public SET<IfcRelAssociatesClassification> ClassificationRefForObjects { get { return mClassificationRefForObjects; } }
		public SET<IfcClassificationReference> HasReferences { get { return mHasReferences; } }

		internal IfcClassificationReference() : base() { }
		internal IfcClassificationReference(DatabaseIfc db, IfcClassificationReference r, DuplicateOptions options) : base(db, r)
		{
			// The source is duplicated into db and attached through the setter, which adds this
			// copy to the duplicated parent's HasReferences. The children of r are not copied by
			// this constructor.
			if (r.mReferencedSource != null)
				ReferencedSource = db.Factory.Duplicate(r.mReferencedSource, options);
			mDescription = r.mDescription;
			mSort = r.mSort;
		}
		public IfcClassificationReference(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// referencedSource must not be null, because its Database is read before anything else;
		/// the new reference is created in that database and attached through the setter.
		/// </summary>
		public IfcClassificationReference(IfcClassificationReferenceSelect referencedSource) : base(referencedSource.Database) { ReferencedSource = referencedSource; }
		public void Associate(IfcDefinitionSelect related)
		{
			// Same pattern as IfcClassification.Associate: reuse the first relationship, create
			// one only when there is none, and skip objects already related.
			IfcRelAssociatesClassification rel = mClassificationRefForObjects.FirstOrDefault();
			if (rel == null)
				new IfcRelAssociatesClassification(this, related);
			else if (!rel.mRelatedObjects.Contains(related))
				rel.RelatedObjects.Add(related);
		}
		/// <summary>
		/// Following the referenced sources up: the reference that the defining classification
		/// holds directly; null when the sources end without a classification.
		/// </summary>
		internal IfcClassificationReference findTrace()
		{
			// Walks up through parent references until the source is no longer a reference. For C
			// under B under A, with A under classification K, the walk stops at A and returns it.
			// If the topmost reference has no source, the result is null.
			IfcClassificationReference reference = this;
			// The parent != this test stops the walk when the chain leads back to the starting
			// reference.
			while (reference.mReferencedSource is IfcClassificationReference parent && parent != this)
				reference = parent;
			return reference.mReferencedSource is IfcClassification ? reference : null;
		}
		public IfcClassificationReference FindItem(string name, bool recursive) { return findItem(mHasReferences, name, recursive); }
		internal static IfcClassificationReference findItem(IEnumerable<IfcClassificationReference> references, string name, bool recursive)
		{
			// Every direct reference is tested against Identification and against Name (exact,
			// case-sensitive) before anything below them is searched. So a direct reference named
			// B1 wins over a deeper one.
			IfcClassificationReference result = references.FirstOrDefault(x => x.mIdentification == name || x.mName == name);
			// Only when no direct reference matches are the children searched, depth first, in set
			// order; the first hit ends the loop.
			if (result == null && recursive)
			{
				foreach (IfcClassificationReference reference in references)
				{
					// Passes true so each subtree is searched to its full depth.
					result = findItem(reference.mHasReferences, name, true);
					if (result != null)
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// A menu item of the reference (its identification and name) that holds the reference in
		/// its Tag, with an item for each reference below it.
		/// </summary>
		internal System.Windows.Forms.ToolStripMenuItem CreateMenuItem(EventHandler click)
		{
			// The label joins identification and name with a space and trims it, so a reference
			// with only one of them shows no stray space. Tag holds the reference so the click
			// handler can find it.
			System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem((mIdentification + " " + mName).Trim(), null, click) { Tag = this };
			// Builds the whole subtree at once, and every item at every depth shares the same
			// click handler.
			foreach (IfcClassificationReference reference in mHasReferences)
				item.DropDownItems.Add(reference.CreateMenuItem(click));
			return item;
		}

		/// <summary>
		/// IFC2x3 refers to a classification only.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 only allows an IfcClassification here. For a parent reference, the as cast
			// passes null to writeLink.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + "," + IfcRelationship.writeLink(mReferencedSource as IfcClassification);
			// IFC4 writes any source, then Description and Sort after the three base strings.
			return base.BuildStringSTEP(release) + "," + IfcRelationship.writeLink(mReferencedSource as BaseClassIfc) + "," + IfcMaterialDefinition.text(mDescription) + "," + IfcMaterialDefinition.text(mSort);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Assigned through the setter, so the parent's HasReferences is filled while the file
			// is parsed.
			ReferencedSource = IfcRelationship.link<IfcClassificationReferenceSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			if (release < ReleaseVersion.IFC4)
				return;
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mSort = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcClassificationReference o = other as IfcClassificationReference;
			// Beyond the base strings only Description and Sort are compared; ReferencedSource
			// plays no part in equivalence.
			return base.IsEquivalentTo(other, tol) && o.mDescription == mDescription && o.mSort == mSort;
		}
	}
	#endregion

	#region Documents and libraries
	/// <summary>
	/// Information held outside references: classifications, documents and libraries.
	/// </summary>
	[Serializable]
	public abstract partial class IfcExternalInformation : BaseClassIfc, IfcResourceObjectSelect
	{
		/// <summary>
		/// Adds no state; each subclass declares its own name and strings.
		/// </summary>
		protected IfcExternalInformation() : base() { }
		protected IfcExternalInformation(DatabaseIfc db) : base(db) { }
		protected IfcExternalInformation(DatabaseIfc db, IfcExternalInformation i) : base(db, i) { }
	}

	/// <summary>
	/// NOTDEFINED serves as unset: the STEP writer writes it as $, and STEP parsing falls back to
	/// it.
	/// </summary>
	public enum IfcDocumentConfidentialityEnum { PUBLIC, RESTRICTED, CONFIDENTIAL, PERSONAL, USERDEFINED, NOTDEFINED };
	public enum IfcDocumentStatusEnum { DRAFT, FINALDRAFT, FINAL, REVISION, NOTDEFINED };
	/// <summary>
	/// A document. IFC2x3 holds its references where IFC4 has its Location, and writes no dates
	/// or electronic format (entities there).
	/// </summary>
	[Serializable]
	public partial class IfcDocumentInformation : IfcExternalInformation, IfcDocumentSelect
	{
		/// <summary>
		/// Every string starts as "" and every setter turns null into "", so the writers treat an
		/// empty string as unset.
		/// </summary>
		internal string mIdentification = "", mName = "", mDescription = "", mLocation = "", mPurpose = "", mIntendedUse = "", mScope = "", mRevision = "", mElectronicFormat = "";
		internal IfcActorSelect mDocumentOwner = null;
		internal SET<IfcActorSelect> mEditors = new SET<IfcActorSelect>();
		/// <summary>
		/// DateTime.MinValue marks an unset time; the STEP writer gives $ for it, and JSON and XML
		/// leave it out.
		/// </summary>
		internal DateTime mCreationTime = DateTime.MinValue, mLastRevisionTime = DateTime.MinValue, mValidFrom = DateTime.MinValue, mValidUntil = DateTime.MinValue;
		internal IfcDocumentConfidentialityEnum mConfidentiality = IfcDocumentConfidentialityEnum.NOTDEFINED;
		internal IfcDocumentStatusEnum mStatus = IfcDocumentStatusEnum.NOTDEFINED;
		/// <summary>
		/// Inverse set of the document references that name this document, kept by the
		/// ReferencedDocument setter. For IFC2x3 it is written where IFC4 has Location.
		/// </summary>
		internal SET<IfcDocumentReference> mHasDocumentReferences = new SET<IfcDocumentReference>();
		public string Identification { get { return mIdentification; } set { mIdentification = value == null ? "" : value; } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Location { get { return mLocation; } set { mLocation = value == null ? "" : value; } }
		public string Purpose { get { return mPurpose; } set { mPurpose = value == null ? "" : value; } }
		public string IntendedUse { get { return mIntendedUse; } set { mIntendedUse = value == null ? "" : value; } }
		public string Scope { get { return mScope; } set { mScope = value == null ? "" : value; } }
		public string Revision { get { return mRevision; } set { mRevision = value == null ? "" : value; } }
		public IfcActorSelect DocumentOwner { get { return mDocumentOwner; } set { mDocumentOwner = value; } }
		public SET<IfcActorSelect> Editors { get { return mEditors; } }
		public DateTime CreationTime { get { return mCreationTime; } set { mCreationTime = value; } }
		public DateTime LastRevisionTime { get { return mLastRevisionTime; } set { mLastRevisionTime = value; } }
		public string ElectronicFormat { get { return mElectronicFormat; } set { mElectronicFormat = value == null ? "" : value; } }
		public DateTime ValidFrom { get { return mValidFrom; } set { mValidFrom = value; } }
		public DateTime ValidUntil { get { return mValidUntil; } set { mValidUntil = value; } }
		public IfcDocumentConfidentialityEnum Confidentiality { get { return mConfidentiality; } set { mConfidentiality = value; } }
		public IfcDocumentStatusEnum Status { get { return mStatus; } set { mStatus = value; } }

		internal IfcDocumentInformation() : base() { }
		internal IfcDocumentInformation(DatabaseIfc db, IfcDocumentInformation i, DuplicateOptions options) : base(db, i)
		{
			mIdentification = i.mIdentification; mName = i.mName; mDescription = i.mDescription; mLocation = i.mLocation;
			mPurpose = i.mPurpose; mIntendedUse = i.mIntendedUse; mScope = i.mScope; mRevision = i.mRevision; mElectronicFormat = i.mElectronicFormat;
			// The owner and each editor are duplicated into db; document references are not copied
			// here.
			if (i.mDocumentOwner != null)
				mDocumentOwner = db.Factory.Duplicate(i.mDocumentOwner, options);
			mEditors.AddRange(i.mEditors.Select(x => db.Factory.Duplicate(x, options)));
			mCreationTime = i.mCreationTime; mLastRevisionTime = i.mLastRevisionTime; mValidFrom = i.mValidFrom; mValidUntil = i.mValidUntil;
			mConfidentiality = i.mConfidentiality; mStatus = i.mStatus;
		}
		public IfcDocumentInformation(DatabaseIfc db, string identification, string name) : base(db) { Identification = identification; Name = name; }
		/// <summary>
		/// Full STEP date-time text in quotes, or $ when unset.
		/// </summary>
		private static string dateTime(DateTime d) { return d == DateTime.MinValue ? "$" : "'" + IfcDateTime.FormatSTEP(d) + "'"; }
		/// <summary>
		/// Date only, written as yyyy-MM-dd with the invariant culture; the time of day is dropped.
		/// </summary>
		private static string date(DateTime d) { return d == DateTime.MinValue ? "$" : "'" + d.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'"; }
		/// <summary>
		/// Null or empty text gives MinValue, the unset marker, without calling ParseSTEP.
		/// </summary>
		private static DateTime parseDate(string s) { return string.IsNullOrEmpty(s) ? DateTime.MinValue : IfcDateTime.ParseSTEP(s); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string text(string s) { return IfcMaterialDefinition.text(s); }
			// Identification and Name are always quoted because they are required; Description
			// goes through text.
			string result = "'" + ParserSTEP.Encode(mIdentification) + "','" + ParserSTEP.Encode(mName) + "'," + text(mDescription) + ",";
			// The fourth attribute depends on the release: IFC2x3 expects the set of document
			// references ($ when empty), IFC4 the Location text.
			result += release < ReleaseVersion.IFC4 ? (mHasDocumentReferences.Count == 0 ? "$" : IfcRelationship.writeSet(mHasDocumentReferences)) : text(mLocation);
			// Editors are written as a set, or as $ when there are none; only those that are
			// BaseClassIfc make it into the set.
			result += "," + text(mPurpose) + "," + text(mIntendedUse) + "," + text(mScope) + "," + text(mRevision) + "," + IfcRelationship.writeLink(mDocumentOwner as BaseClassIfc) + "," +
				(mEditors.Count == 0 ? "$" : IfcRelationship.writeSet(mEditors.OfType<BaseClassIfc>())) + ",";
			// IFC2x3 types these five attributes as entities, so they are all written as $, and
			// the times, format and validity held here are not carried into such a file.
			result += release < ReleaseVersion.IFC4 ? "$,$,$,$,$" : dateTime(mCreationTime) + "," + dateTime(mLastRevisionTime) + "," + text(mElectronicFormat) + "," + date(mValidFrom) + "," + date(mValidUntil);
			// NOTDEFINED is written as $; other values are written in STEP enum notation, for
			// example .FINAL.
			return result + "," + (mConfidentiality == IfcDocumentConfidentialityEnum.NOTDEFINED ? "$" : "." + mConfidentiality + ".") + "," + (mStatus == IfcDocumentStatusEnum.NOTDEFINED ? "$" : "." + mStatus + ".");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// In IFC2x3 the references come as a list. Setting ReferencedDocument on each one adds
			// it to this document's inverse set, so the set written later matches the one read.
			if (release < ReleaseVersion.IFC4)
			{
				foreach (IfcDocumentReference reference in IfcRelationship.links<IfcDocumentReference>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)))
					reference.ReferencedDocument = this;
			}
			else
				mLocation = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mPurpose = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mIntendedUse = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mScope = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mRevision = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDocumentOwner = IfcRelationship.link<IfcActorSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mEditors.AddRange(IfcRelationship.links<IfcActorSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			if (release < ReleaseVersion.IFC4)
			{
				// Skips the five IFC2x3 entity attributes so pos reaches Confidentiality.
				for (int i = 0; i < 5; i++)
					ParserSTEP.StripField(str, ref pos, len);
			}
			else
			{
				// The time texts are not decoded; parseDate turns empty text into MinValue.
				mCreationTime = parseDate(ParserSTEP.StripString(str, ref pos, len));
				mLastRevisionTime = parseDate(ParserSTEP.StripString(str, ref pos, len));
				mElectronicFormat = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mValidFrom = parseDate(ParserSTEP.StripString(str, ref pos, len));
				mValidUntil = parseDate(ParserSTEP.StripString(str, ref pos, len));
			}
			// NOTDEFINED is passed as the fallback for both enums.
			mConfidentiality = IfcProduct.parseEnum(str, ref pos, len, IfcDocumentConfidentialityEnum.NOTDEFINED);
			mStatus = IfcProduct.parseEnum(str, ref pos, len, IfcDocumentStatusEnum.NOTDEFINED);
		}
	}

	/// <summary>
	/// A reference to a document; Description and ReferencedDocument came with IFC4.
	/// </summary>
	[Serializable]
	public partial class IfcDocumentReference : IfcExternalReference, IfcDocumentSelect
	{
		internal string mDescription = "";
		/// <summary>
		/// Assign through ReferencedDocument so the document's inverse set stays in step.
		/// </summary>
		internal IfcDocumentInformation mReferencedDocument = null;
		internal SET<IfcRelAssociatesDocument> mDocumentRefForObjects = new SET<IfcRelAssociatesDocument>();
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public IfcDocumentInformation ReferencedDocument
		{
			get { return mReferencedDocument; }
			// Removes this reference from the old document's set before adding it to the new
			// one's; null only detaches.
			set { if (mReferencedDocument != null) mReferencedDocument.mHasDocumentReferences.Remove(this); mReferencedDocument = value; if (value != null) value.mHasDocumentReferences.Add(this); }
		}
		public SET<IfcRelAssociatesDocument> DocumentRefForObjects { get { return mDocumentRefForObjects; } }

		internal IfcDocumentReference() : base() { }
		internal IfcDocumentReference(DatabaseIfc db, IfcDocumentReference r, DuplicateOptions options) : base(db, r)
		{
			mDescription = r.mDescription;
			// The document is duplicated into db and attached through the setter.
			if (r.mReferencedDocument != null)
				ReferencedDocument = db.Factory.Duplicate(r.mReferencedDocument, options);
		}
		public IfcDocumentReference(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 has only the three base strings, so Description and ReferencedDocument are
			// not carried into such a file.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// IFC4 appends Description, then the link to the document.
			return base.BuildStringSTEP(release) + "," + IfcMaterialDefinition.text(mDescription) + "," + IfcRelationship.writeLink(mReferencedDocument);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
				return;
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Assigned through the setter, so the document's inverse set is filled while the file
			// is parsed.
			ReferencedDocument = IfcRelationship.link<IfcDocumentInformation>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// A library: Name, Version, Publisher, VersionDate (IFC4, text), Location and Description
	/// (IFC4); IFC2x3 writes Name, Version, Publisher (an organization), VersionDate (an entity,
	/// unset) and its references.
	/// </summary>
	[Serializable]
	public partial class IfcLibraryInformation : IfcExternalInformation, IfcLibrarySelect
	{
		/// <summary>
		/// mVersionDate is text, not a DateTime; it is written and read back as it stands.
		/// </summary>
		internal string mName = "", mVersion = "", mVersionDate = "", mLocation = "", mDescription = "";
		/// <summary>
		/// Any actor is held here, but the IFC2x3 writer accepts only an organization.
		/// </summary>
		internal IfcActorSelect mPublisher = null;
		/// <summary>
		/// Inverse set of library references, kept by IfcLibraryReference.ReferencedLibrary and
		/// written only for IFC2x3.
		/// </summary>
		internal SET<IfcLibraryReference> mHasLibraryReferences = new SET<IfcLibraryReference>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Version { get { return mVersion; } set { mVersion = value == null ? "" : value; } }
		public IfcActorSelect Publisher { get { return mPublisher; } set { mPublisher = value; } }
		public string VersionDate { get { return mVersionDate; } set { mVersionDate = value == null ? "" : value; } }
		public string Location { get { return mLocation; } set { mLocation = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }

		internal IfcLibraryInformation() : base() { }
		/// <summary>
		/// The publisher is duplicated into db; the library references are not copied here.
		/// </summary>
		internal IfcLibraryInformation(DatabaseIfc db, IfcLibraryInformation i, DuplicateOptions options) : base(db, i)
		{
			mName = i.mName; mVersion = i.mVersion; mVersionDate = i.mVersionDate; mLocation = i.mLocation; mDescription = i.mDescription;
			if (i.mPublisher != null)
				mPublisher = db.Factory.Duplicate(i.mPublisher, options);
		}
		public IfcLibraryInformation(DatabaseIfc db, string name) : base(db) { Name = name; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string text(string s) { return IfcMaterialDefinition.text(s); }
			// IFC2x3 writes Name, Version, Publisher, VersionDate and the references. A publisher
			// that is not an organization becomes null through the as cast, VersionDate is an
			// entity and is written as $, and an empty reference set is written as $.
			if (release < ReleaseVersion.IFC4)
				return "'" + ParserSTEP.Encode(mName) + "'," + text(mVersion) + "," + IfcRelationship.writeLink(mPublisher as IfcOrganization) + ",$," + (mHasLibraryReferences.Count == 0 ? "$" : IfcRelationship.writeSet(mHasLibraryReferences));
			// IFC4 writes Name, Version, Publisher, VersionDate, Location, Description, with no
			// reference set.
			return "'" + ParserSTEP.Encode(mName) + "'," + text(mVersion) + "," + IfcRelationship.writeLink(mPublisher as BaseClassIfc) + "," + text(mVersionDate) + "," + text(mLocation) + "," + text(mDescription);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mVersion = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Publisher is read before the release split because it is third in both releases.
			mPublisher = IfcRelationship.link<IfcActorSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			if (release < ReleaseVersion.IFC4)
			{
				// Skips the IFC2x3 VersionDate entity.
				ParserSTEP.StripField(str, ref pos, len);
				// Setting ReferencedLibrary adds each listed reference to this library's inverse
				// set.
				foreach (IfcLibraryReference reference in IfcRelationship.links<IfcLibraryReference>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)))
					reference.ReferencedLibrary = this;
				// IFC2x3 ends here, so VersionDate, Location and Description keep their defaults.
				return;
			}
			mVersionDate = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mLocation = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// A reference into a library; Description, Language and ReferencedLibrary came with IFC4.
	/// </summary>
	[Serializable]
	public partial class IfcLibraryReference : IfcExternalReference, IfcLibrarySelect
	{
		internal string mDescription = "", mLanguage = "";
		/// <summary>
		/// Assign through ReferencedLibrary so the library's inverse set stays in step.
		/// </summary>
		internal IfcLibraryInformation mReferencedLibrary = null;
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Language { get { return mLanguage; } set { mLanguage = value == null ? "" : value; } }
		public IfcLibraryInformation ReferencedLibrary
		{
			get { return mReferencedLibrary; }
			// Removes this reference from the old library's set before adding it to the new one's;
			// null only detaches.
			set { if (mReferencedLibrary != null) mReferencedLibrary.mHasLibraryReferences.Remove(this); mReferencedLibrary = value; if (value != null) value.mHasLibraryReferences.Add(this); }
		}

		internal IfcLibraryReference() : base() { }
		/// <summary>
		/// The library is duplicated into db and attached through the setter.
		/// </summary>
		internal IfcLibraryReference(DatabaseIfc db, IfcLibraryReference r, DuplicateOptions options) : base(db, r)
		{
			mDescription = r.mDescription;
			mLanguage = r.mLanguage;
			if (r.mReferencedLibrary != null)
				ReferencedLibrary = db.Factory.Duplicate(r.mReferencedLibrary, options);
		}
		public IfcLibraryReference(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 has only the three base strings, so Description, Language and
			// ReferencedLibrary are not carried into such a file.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcMaterialDefinition.text(mDescription) + "," + IfcMaterialDefinition.text(mLanguage) + "," + IfcRelationship.writeLink(mReferencedLibrary);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
				return;
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mLanguage = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Assigned through the setter, so the library's inverse set is filled while the file
			// is parsed.
			ReferencedLibrary = IfcRelationship.link<IfcLibraryInformation>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}
	#endregion

	/// <summary>
	/// An external reference of resources (IFC4): Name, Description, RelatingReference and
	/// RelatedResourceObjects.
	/// </summary>
	[Serializable]
	public partial class IfcExternalReferenceRelationship : BaseClassIfc
	{
		/// <summary>
		/// Strings default to "" and the setters turn null into "".
		/// </summary>
		internal string mName = "", mDescription = "";
		internal IfcExternalReference mRelatingReference = null;
		/// <summary>
		/// The resources related to the reference; every shown reader appends to it with AddRange.
		/// </summary>
		internal SET<IfcResourceObjectSelect> mRelatedResourceObjects = new SET<IfcResourceObjectSelect>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public IfcExternalReference RelatingReference
		{
			get { return mRelatingReference; }
			// Moves the relationship between references' HasExternalReference sets: it is removed
			// from the old one before being added to the new one; null only detaches.
			set { if (mRelatingReference != null) mRelatingReference.mHasExternalReferences.Remove(this); mRelatingReference = value; if (value != null) value.mHasExternalReferences.Add(this); }
		}
		public SET<IfcResourceObjectSelect> RelatedResourceObjects { get { return mRelatedResourceObjects; } }

		internal IfcExternalReferenceRelationship() : base() { }
		internal IfcExternalReferenceRelationship(DatabaseIfc db, IfcExternalReferenceRelationship r, DuplicateOptions options) : base(db, r)
		{
			mName = r.mName;
			mDescription = r.mDescription;
			// The relating reference is duplicated too and attached through the setter, so the
			// copy enters the duplicated reference's inverse set.
			RelatingReference = db.Factory.Duplicate(r.mRelatingReference, options);
			// Each related resource is duplicated into db as well.
			mRelatedResourceObjects.AddRange(r.mRelatedResourceObjects.Select(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// reference must not be null, because its Database is read first.
		/// IfcExternalReference.Relate creates relationships through this constructor.
		/// </summary>
		public IfcExternalReferenceRelationship(IfcExternalReference reference, IEnumerable<IfcResourceObjectSelect> related) : base(reference.Database)
		{
			RelatingReference = reference;
			mRelatedResourceObjects.AddRange(related);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null instead of text before IFC4 and when no resource is related.
			if (release < ReleaseVersion.IFC4 || mRelatedResourceObjects.Count == 0)
				return null;
			// Order: Name, Description, the reference link, then the related resources that are
			// BaseClassIfc.
			return IfcMaterialDefinition.text(mName) + "," + IfcMaterialDefinition.text(mDescription) + "," + IfcRelationship.writeLink(mRelatingReference) + "," + IfcRelationship.writeSet(mRelatedResourceObjects.OfType<BaseClassIfc>());
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Assigned through the setter, so the reference's HasExternalReference set gains this
			// relationship during parsing.
			RelatingReference = IfcRelationship.link<IfcExternalReference>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mRelatedResourceObjects.AddRange(IfcRelationship.links<IfcResourceObjectSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	#region JSON and XML
	public partial class IfcExternalReference
	{
		/// <summary>
		/// Each string is written only when non-empty, so unset values are left out rather than
		/// written as empty.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mLocation))
				obj["Location"] = mLocation;
			if (!string.IsNullOrEmpty(mIdentification))
				obj["Identification"] = mIdentification;
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
		}
		/// <summary>
		/// All three keys are assigned even when missing; going through the setters turns a null
		/// from extractString into "".
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Location = extractString(obj["Location"]);
			Identification = extractString(obj["Identification"]);
			Name = extractString(obj["Name"]);
		}
		/// <summary>
		/// Attributes are set only for non-empty values, like the JSON writer.
		/// </summary>
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mLocation))
				xml.SetAttribute("Location", mLocation);
			if (!string.IsNullOrEmpty(mIdentification))
				xml.SetAttribute("Identification", mIdentification);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
		}
		/// <summary>
		/// Only attributes that are present overwrite a value; absent ones keep what the object
		/// already holds.
		/// </summary>
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Location"))
				Location = xml.GetAttribute("Location");
			if (xml.HasAttribute("Identification"))
				Identification = xml.GetAttribute("Identification");
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
		}
	}
	public partial class IfcClassification
	{
		/// <summary>
		/// Writes the six string fields, each only when non-empty.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mSource))
				obj["Source"] = mSource;
			if (!string.IsNullOrEmpty(mEdition))
				obj["Edition"] = mEdition;
			if (!string.IsNullOrEmpty(mEditionDate))
				obj["EditionDate"] = mEditionDate;
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			if (!string.IsNullOrEmpty(mSpecification))
				obj["Specification"] = mSpecification;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Source = extractString(obj["Source"]);
			Edition = extractString(obj["Edition"]);
			// Assigned straight to the field, bypassing EditionDate, so the text is kept as given
			// and is not parsed.
			mEditionDate = extractString(obj["EditionDate"]);
			Name = extractString(obj["Name"]);
			Description = extractString(obj["Description"]);
			Specification = extractString(obj["Specification"]);
		}
		/// <summary>
		/// Writes the same six strings as setJSON, each only when non-empty.
		/// </summary>
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mSource))
				xml.SetAttribute("Source", mSource);
			if (!string.IsNullOrEmpty(mEdition))
				xml.SetAttribute("Edition", mEdition);
			if (!string.IsNullOrEmpty(mEditionDate))
				xml.SetAttribute("EditionDate", mEditionDate);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			if (!string.IsNullOrEmpty(mSpecification))
				xml.SetAttribute("Specification", mSpecification);
		}
		/// <summary>
		/// Only attributes that are present overwrite a value.
		/// </summary>
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Source"))
				Source = xml.GetAttribute("Source");
			if (xml.HasAttribute("Edition"))
				Edition = xml.GetAttribute("Edition");
			// Set straight to the field, as in parseJObject, so the date text is stored unparsed.
			if (xml.HasAttribute("EditionDate"))
				mEditionDate = xml.GetAttribute("EditionDate");
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
			if (xml.HasAttribute("Specification"))
				Specification = xml.GetAttribute("Specification");
		}
	}
	public partial class IfcClassificationReference
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The source is written through GeometryStep.SetJson with this reference as host.
			GeometryStep.SetJson(obj, "ReferencedSource", mReferencedSource, this, options);
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			if (!string.IsNullOrEmpty(mSort))
				obj["Sort"] = mSort;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Assigned through the setter so the parent's HasReferences gains this reference. The
			// as cast turns a missing or non-object token into null before ParseJsonObject sees
			// it.
			ReferencedSource = mDatabase.ParseJsonObject<IfcClassificationReferenceSelect>(obj["ReferencedSource"] as JObject);
			Description = extractString(obj["Description"]);
			Sort = extractString(obj["Sort"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The source is appended through GeometryStep.AppendXml with this reference as host
			// and the processed map.
			GeometryStep.AppendXml(xml, "ReferencedSource", mReferencedSource, this, processed);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			if (!string.IsNullOrEmpty(mSort))
				xml.SetAttribute("Sort", mSort);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Assigned through the setter, so the parent's inverse set is kept while reading XML.
			ReferencedSource = GeometryStep.ReadXml<IfcClassificationReferenceSelect>(mDatabase, xml, "ReferencedSource");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
			if (xml.HasAttribute("Sort"))
				Sort = xml.GetAttribute("Sort");
		}
	}
	#endregion

	#region JSON and XML of the other classes
	public partial class IfcDocumentInformation
	{
		/// <summary>
		/// Strings are written only when non-empty, and the linked owner and editors go through
		/// GeometryStep.SetJson.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mIdentification))
				obj["Identification"] = mIdentification;
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			if (!string.IsNullOrEmpty(mLocation))
				obj["Location"] = mLocation;
			if (!string.IsNullOrEmpty(mPurpose))
				obj["Purpose"] = mPurpose;
			if (!string.IsNullOrEmpty(mIntendedUse))
				obj["IntendedUse"] = mIntendedUse;
			if (!string.IsNullOrEmpty(mScope))
				obj["Scope"] = mScope;
			if (!string.IsNullOrEmpty(mRevision))
				obj["Revision"] = mRevision;
			GeometryStep.SetJson(obj, "DocumentOwner", mDocumentOwner, this, options);
			GeometryStep.SetJson(obj, "Editors", mEditors, this, options);
			if (!string.IsNullOrEmpty(mElectronicFormat))
				obj["ElectronicFormat"] = mElectronicFormat;
			// Times are written as STEP date-time text, and only when set (not MinValue).
			if (mCreationTime != DateTime.MinValue)
				obj["CreationTime"] = IfcDateTime.FormatSTEP(mCreationTime);
			if (mLastRevisionTime != DateTime.MinValue)
				obj["LastRevisionTime"] = IfcDateTime.FormatSTEP(mLastRevisionTime);
			if (mValidFrom != DateTime.MinValue)
				obj["ValidFrom"] = IfcDateTime.FormatSTEP(mValidFrom);
			if (mValidUntil != DateTime.MinValue)
				obj["ValidUntil"] = IfcDateTime.FormatSTEP(mValidUntil);
			// Both enums are always written as their names, NOTDEFINED included.
			obj["Confidentiality"] = mConfidentiality.ToString();
			obj["Status"] = mStatus.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The string fields are assigned directly, bypassing the setters that turn null into
			// "".
			mIdentification = extractString(obj["Identification"]);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			mLocation = extractString(obj["Location"]);
			mPurpose = extractString(obj["Purpose"]);
			mIntendedUse = extractString(obj["IntendedUse"]);
			mScope = extractString(obj["Scope"]);
			mRevision = extractString(obj["Revision"]);
			mDocumentOwner = mDatabase.ParseJsonObject<IfcActorSelect>(obj["DocumentOwner"] as JObject);
			// Editors are appended to any already held.
			mEditors.AddRange(GeometryStep.ParseJson<IfcActorSelect>(mDatabase, obj["Editors"]));
			mElectronicFormat = extractString(obj["ElectronicFormat"]);
			// A JSON reader that turns ISO text into dates gives a Date token, which is taken as
			// is; other tokens go through parseDate as text. A missing key keeps the current
			// value.
			if (obj["CreationTime"] != null)
				mCreationTime = obj["CreationTime"].Type == JTokenType.Date ? obj["CreationTime"].Value<DateTime>() : parseDate(extractString(obj["CreationTime"]));
			if (obj["LastRevisionTime"] != null)
				mLastRevisionTime = obj["LastRevisionTime"].Type == JTokenType.Date ? obj["LastRevisionTime"].Value<DateTime>() : parseDate(extractString(obj["LastRevisionTime"]));
			if (obj["ValidFrom"] != null)
				mValidFrom = obj["ValidFrom"].Type == JTokenType.Date ? obj["ValidFrom"].Value<DateTime>() : parseDate(extractString(obj["ValidFrom"]));
			if (obj["ValidUntil"] != null)
				mValidUntil = obj["ValidUntil"].Type == JTokenType.Date ? obj["ValidUntil"].Value<DateTime>() : parseDate(extractString(obj["ValidUntil"]));
			// Parses ignoring case, so the lowercase names written by WriteXml are read back too.
			Enum.TryParse(extractString(obj["Confidentiality"]), true, out mConfidentiality);
			Enum.TryParse(extractString(obj["Status"]), true, out mStatus);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mIdentification))
				xml.SetAttribute("Identification", mIdentification);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			if (!string.IsNullOrEmpty(mLocation))
				xml.SetAttribute("Location", mLocation);
			if (!string.IsNullOrEmpty(mPurpose))
				xml.SetAttribute("Purpose", mPurpose);
			if (!string.IsNullOrEmpty(mIntendedUse))
				xml.SetAttribute("IntendedUse", mIntendedUse);
			if (!string.IsNullOrEmpty(mScope))
				xml.SetAttribute("Scope", mScope);
			if (!string.IsNullOrEmpty(mRevision))
				xml.SetAttribute("Revision", mRevision);
			GeometryStep.AppendXml(xml, "DocumentOwner", mDocumentOwner, this, processed);
			// The editors element is added only when there are editors.
			if (mEditors.Count > 0)
				GeometryStep.AppendXml(xml, "Editors", mEditors, this, processed);
			if (!string.IsNullOrEmpty(mElectronicFormat))
				xml.SetAttribute("ElectronicFormat", mElectronicFormat);
			if (mCreationTime != DateTime.MinValue)
				xml.SetAttribute("CreationTime", IfcDateTime.FormatSTEP(mCreationTime));
			if (mLastRevisionTime != DateTime.MinValue)
				xml.SetAttribute("LastRevisionTime", IfcDateTime.FormatSTEP(mLastRevisionTime));
			if (mValidFrom != DateTime.MinValue)
				xml.SetAttribute("ValidFrom", IfcDateTime.FormatSTEP(mValidFrom));
			if (mValidUntil != DateTime.MinValue)
				xml.SetAttribute("ValidUntil", IfcDateTime.FormatSTEP(mValidUntil));
			// Enum names are written in lowercase; ReadXml parses them ignoring case.
			xml.SetAttribute("Confidentiality", mConfidentiality.ToString().ToLower());
			xml.SetAttribute("Status", mStatus.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Identification"))
				mIdentification = xml.GetAttribute("Identification");
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			if (xml.HasAttribute("Location"))
				mLocation = xml.GetAttribute("Location");
			if (xml.HasAttribute("Purpose"))
				mPurpose = xml.GetAttribute("Purpose");
			if (xml.HasAttribute("IntendedUse"))
				mIntendedUse = xml.GetAttribute("IntendedUse");
			if (xml.HasAttribute("Scope"))
				mScope = xml.GetAttribute("Scope");
			if (xml.HasAttribute("Revision"))
				mRevision = xml.GetAttribute("Revision");
			// Owner and editors are read through GeometryStep with this database; editors are
			// appended.
			mDocumentOwner = GeometryStep.ReadXml<IfcActorSelect>(mDatabase, xml, "DocumentOwner");
			mEditors.AddRange(GeometryStep.ReadXmlList<IfcActorSelect>(mDatabase, xml, "Editors"));
			if (xml.HasAttribute("ElectronicFormat"))
				mElectronicFormat = xml.GetAttribute("ElectronicFormat");
			// GetAttribute returns "" for a missing attribute, which parseDate turns into
			// MinValue, so an absent time clears the field rather than keeping it.
			mCreationTime = parseDate(xml.GetAttribute("CreationTime"));
			mLastRevisionTime = parseDate(xml.GetAttribute("LastRevisionTime"));
			mValidFrom = parseDate(xml.GetAttribute("ValidFrom"));
			mValidUntil = parseDate(xml.GetAttribute("ValidUntil"));
			// Parses ignoring case, matching the lowercase names WriteXml writes.
			Enum.TryParse(xml.GetAttribute("Confidentiality"), true, out mConfidentiality);
			Enum.TryParse(xml.GetAttribute("Status"), true, out mStatus);
		}
	}
	public partial class IfcDocumentReference
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			GeometryStep.SetJson(obj, "ReferencedDocument", mReferencedDocument, this, options);
		}
		/// <summary>
		/// Description is assigned directly, without the setter's null-to-"" mapping.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDescription = extractString(obj["Description"]);
			// Assigned through the setter so the document's inverse set gains this reference; the
			// as cast turns a missing or non-object token into null.
			ReferencedDocument = mDatabase.ParseJsonObject<IfcDocumentInformation>(obj["ReferencedDocument"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "ReferencedDocument", mReferencedDocument, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			// Assigned through the setter, so the document's inverse set is kept while reading
			// XML.
			ReferencedDocument = GeometryStep.ReadXml<IfcDocumentInformation>(mDatabase, xml, "ReferencedDocument");
		}
	}
	public partial class IfcLibraryInformation
	{
		/// <summary>
		/// Strings are written only when non-empty; Publisher goes through GeometryStep.SetJson.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mVersion))
				obj["Version"] = mVersion;
			GeometryStep.SetJson(obj, "Publisher", mPublisher, this, options);
			if (!string.IsNullOrEmpty(mVersionDate))
				obj["VersionDate"] = mVersionDate;
			if (!string.IsNullOrEmpty(mLocation))
				obj["Location"] = mLocation;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
		}
		/// <summary>
		/// Name, Version, Location and Description are assigned directly, bypassing the setters'
		/// null-to-"" mapping.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mVersion = extractString(obj["Version"]);
			mPublisher = mDatabase.ParseJsonObject<IfcActorSelect>(obj["Publisher"] as JObject);
			// A reader that takes ISO text for dates gives a date token.
			mVersionDate = obj["VersionDate"] != null && obj["VersionDate"].Type == JTokenType.Date ? IfcDateTime.FormatSTEP(obj["VersionDate"].Value<DateTime>()) : extractString(obj["VersionDate"]);
			mLocation = extractString(obj["Location"]);
			mDescription = extractString(obj["Description"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mVersion))
				xml.SetAttribute("Version", mVersion);
			// Publisher is appended through GeometryStep.AppendXml with this library as host.
			GeometryStep.AppendXml(xml, "Publisher", mPublisher, this, processed);
			if (!string.IsNullOrEmpty(mVersionDate))
				xml.SetAttribute("VersionDate", mVersionDate);
			if (!string.IsNullOrEmpty(mLocation))
				xml.SetAttribute("Location", mLocation);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Version"))
				mVersion = xml.GetAttribute("Version");
			// Publisher is replaced by whatever GeometryStep.ReadXml finds for the element name.
			mPublisher = GeometryStep.ReadXml<IfcActorSelect>(mDatabase, xml, "Publisher");
			if (xml.HasAttribute("VersionDate"))
				mVersionDate = xml.GetAttribute("VersionDate");
			if (xml.HasAttribute("Location"))
				mLocation = xml.GetAttribute("Location");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
		}
	}
	public partial class IfcLibraryReference
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			if (!string.IsNullOrEmpty(mLanguage))
				obj["Language"] = mLanguage;
			GeometryStep.SetJson(obj, "ReferencedLibrary", mReferencedLibrary, this, options);
		}
		/// <summary>
		/// Description and Language are assigned directly; ReferencedLibrary goes through its
		/// setter.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDescription = extractString(obj["Description"]);
			mLanguage = extractString(obj["Language"]);
			// Assigned through the setter so the library's inverse set gains this reference; the
			// as cast turns a missing or non-object token into null.
			ReferencedLibrary = mDatabase.ParseJsonObject<IfcLibraryInformation>(obj["ReferencedLibrary"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			if (!string.IsNullOrEmpty(mLanguage))
				xml.SetAttribute("Language", mLanguage);
			GeometryStep.AppendXml(xml, "ReferencedLibrary", mReferencedLibrary, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			if (xml.HasAttribute("Language"))
				mLanguage = xml.GetAttribute("Language");
			ReferencedLibrary = GeometryStep.ReadXml<IfcLibraryInformation>(mDatabase, xml, "ReferencedLibrary");
		}
	}
	public partial class IfcExternalReferenceRelationship
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			GeometryStep.SetJson(obj, "RelatingReference", mRelatingReference, this, options);
			GeometryStep.SetJson(obj, "RelatedResourceObjects", mRelatedResourceObjects, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			// Assigned through the setter so the reference's HasExternalReference set gains this
			// relationship.
			RelatingReference = mDatabase.ParseJsonObject<IfcExternalReference>(obj["RelatingReference"] as JObject);
			// Related resources are appended to any already held.
			mRelatedResourceObjects.AddRange(GeometryStep.ParseJson<IfcResourceObjectSelect>(mDatabase, obj["RelatedResourceObjects"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "RelatingReference", mRelatingReference, this, processed);
			GeometryStep.AppendXml(xml, "RelatedResourceObjects", mRelatedResourceObjects, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			// Assigned through the setter, so the inverse set is kept while reading XML.
			RelatingReference = GeometryStep.ReadXml<IfcExternalReference>(mDatabase, xml, "RelatingReference");
			// Resources read from XML are appended to any already held.
			mRelatedResourceObjects.AddRange(GeometryStep.ReadXmlList<IfcResourceObjectSelect>(mDatabase, xml, "RelatedResourceObjects"));
		}
	}
	#endregion
}
