/*
 * Models the IFC resources for actors, addresses, applications, owner history, dates and times,
 * and applied values, and converts each to and from STEP text, JSON and XML. Each entity class
 * keeps its attributes in internal fields. Its properties turn null into empty text. It copies
 * itself into another database through db.Factory.Duplicate, writes its attribute list in
 * BuildStringSTEP, and reads the same list back in ParseStep, which moves a shared pos cursor one
 * field at a time. Every ParseStep must strip fields in the order its writer emits them, and
 * subclasses handle the base part first. Some writers depend on the release: IFC4-only entities
 * yield null before IFC4, and IFC2x3-only ones yield null from IFC4 on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Members are written to STEP as .NAME. using ToString and read back by name, so renaming one
	/// changes file content. When Enum.TryParse fails in the JSON and XML readers, it yields the
	/// zero member, SUPPLIER.
	/// </summary>
	public enum IfcRoleEnum { SUPPLIER, MANUFACTURER, CONTRACTOR, SUBCONTRACTOR, ARCHITECT, STRUCTURALENGINEER, COSTENGINEER, CLIENT, BUILDINGOWNER, BUILDINGOPERATOR, MECHANICALENGINEER, ELECTRICALENGINEER, PROJECTMANAGER, FACILITIESMANAGER, CIVILENGINEER, COMMISSIONINGENGINEER, ENGINEER, OWNER, CONSULTANT, CONSTRUCTIONMANAGER, FIELDCONSTRUCTIONMANAGER, RESELLER, USERDEFINED };
	/// <summary>
	/// IfcAddress writes NOTDEFINED as $. A failed Enum.TryParse in the readers leaves OFFICE, the
	/// zero member.
	/// </summary>
	public enum IfcAddressTypeEnum { OFFICE, SITE, HOME, DISTRIBUTIONPOINT, USERDEFINED, NOTDEFINED };
	/// <summary>
	/// Before IFC4, IfcOwnerHistory writes NOTDEFINED as NOCHANGE; from IFC4 on it is written as $.
	/// NOCHANGE is also the zero member, which a failed Enum.TryParse leaves behind.
	/// </summary>
	public enum IfcChangeActionEnum { NOCHANGE, MODIFIED, ADDED, DELETED, NOTDEFINED };
	/// <summary>
	/// How the components of an applied value combine; NONE leaves it unset.
	/// </summary>
	public enum IfcArithmeticOperatorEnum { NONE, ADD, DIVIDE, MULTIPLY, SUBTRACT };
	/// <summary>
	/// Marker for whatever IfcAppliedValue.AppliedValue holds. IfcAppliedValue duplicates an
	/// IfcMeasureWithUnit held here and assigns a value of any other kind as the same reference.
	/// </summary>
	public interface IfcAppliedValueSelect { } // IfcMeasureWithUnit, IfcReference, IfcValue

	/// <summary>
	/// Deriving from IBaseClassIfc lets any of the three actor kinds be handled as a database
	/// entity.
	/// </summary>
	public interface IfcActorSelect : IBaseClassIfc { } // IfcOrganization, IfcPerson, IfcPersonAndOrganization

	#region Actors
	/// <summary>
	/// Reads and writes the lists of text of the actor resource.
	/// </summary>
	internal static class ActorStep
	{
		/// <summary>
		/// Null and empty both become $, and any other text is encoded and quoted. An empty string
		/// and an unset attribute therefore look the same in the file.
		/// </summary>
		internal static string Text(string s) { return string.IsNullOrEmpty(s) ? "$" : "'" + ParserSTEP.Encode(s) + "'"; }
		/// <summary>
		/// An empty list becomes $. Otherwise each item is encoded, quoted and joined into a
		/// parenthesised list; for items Encode leaves unchanged, ["A","B"] gives ('A','B').
		/// </summary>
		internal static string Texts(List<string> list) { return list.Count == 0 ? "$" : "(" + string.Join(",", list.Select(x => "'" + ParserSTEP.Encode(x) + "'")) + ")"; }
		/// <summary>
		/// Takes the whole next field at pos, splits it into items, trims each of spaces and then
		/// of single quotes, and decodes it. pos moves past the field, so the call must come
		/// exactly where the writer put the list.
		/// </summary>
		internal static List<string> ParseTexts(string str, ref int pos, int len) { return ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).Select(x => ParserSTEP.Decode(x.Trim().Trim('\''))).ToList(); }
		/// <summary>
		/// Used for optional entity aggregates: an empty list gives $, and any other list gives the
		/// set text from writeSet.
		/// </summary>
		internal static string Optional(IEnumerable<BaseClassIfc> list) { return list.Any() ? IfcRelationship.writeSet(list) : "$"; }
	}

	[Serializable]
	public partial class IfcActorRole : BaseClassIfc, IfcResourceObjectSelect
	{
		/// <summary>
		/// USERDEFINED is the field default and also the fallback handed to parseEnum when reading
		/// STEP.
		/// </summary>
		internal IfcRoleEnum mRole = IfcRoleEnum.USERDEFINED;
		internal string mUserDefinedRole = "", mDescription = "";
		public IfcRoleEnum Role { get { return mRole; } set { mRole = value; } }
		/// <summary>
		/// These setters, like the field initialisers, turn null into empty, so the text fields are
		/// never null and the writers only need to test for empty.
		/// </summary>
		public string UserDefinedRole { get { return mUserDefinedRole; } set { mUserDefinedRole = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }

		internal IfcActorRole() : base() { }
		/// <summary>
		/// Copies the enum and both texts. A role holds no entity references, so nothing goes
		/// through the factory.
		/// </summary>
		internal IfcActorRole(DatabaseIfc db, IfcActorRole r) : base(db, r) { mRole = r.mRole; mUserDefinedRole = r.mUserDefinedRole; mDescription = r.mDescription; }
		public IfcActorRole(DatabaseIfc db) : base(db) { }

		/// <summary>
		/// The role is always written as an enum, never as $, followed by the user-defined role and
		/// the description as optional texts.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "." + mRole.ToString() + ".," + ActorStep.Text(mUserDefinedRole) + "," + ActorStep.Text(mDescription); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Fields are read in the order BuildStringSTEP writes them, and each Strip call
			// advances pos past one field.
			mRole = IfcProduct.parseEnum(str, ref pos, len, IfcRoleEnum.USERDEFINED);
			// StripString followed by Decode reverses the Encode that ActorStep.Text applied on
			// writing.
			mUserDefinedRole = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// A person: Identification (the Id of IFC2x3), names, titles, roles and addresses.
	/// </summary>
	[Serializable]
	public partial class IfcPerson : BaseClassIfc, IfcActorSelect, IfcObjectReferenceSelect, IfcResourceObjectSelect
	{
		/// <summary>
		/// Identification is the first attribute written. All three strings start empty and stay
		/// non-null through their setters.
		/// </summary>
		internal string mIdentification = "", mFamilyName = "", mGivenName = "";
		/// <summary>
		/// The name and title lists have getters only: callers edit them in place, and every reader
		/// appends to them.
		/// </summary>
		internal List<string> mMiddleNames = new List<string>(), mPrefixTitles = new List<string>(), mSuffixTitles = new List<string>();
		internal List<IfcActorRole> mRoles = new List<IfcActorRole>();
		internal List<IfcAddress> mAddresses = new List<IfcAddress>();
		public string Identification { get { return mIdentification; } set { mIdentification = value == null ? "" : value; } }
		public string FamilyName { get { return mFamilyName; } set { mFamilyName = value == null ? "" : value; } }
		public string GivenName { get { return mGivenName; } set { mGivenName = value == null ? "" : value; } }
		public List<string> MiddleNames { get { return mMiddleNames; } }
		public List<string> PrefixTitles { get { return mPrefixTitles; } }
		public List<string> SuffixTitles { get { return mSuffixTitles; } }
		public List<IfcActorRole> Roles { get { return mRoles; } }
		public List<IfcAddress> Addresses { get { return mAddresses; } }

		internal IfcPerson() : base() { }
		/// <summary>
		/// Copies the strings and name lists by value and runs each role and address through
		/// db.Factory.Duplicate with the same options. The copy therefore refers to entities in db
		/// rather than in the source database.
		/// </summary>
		internal IfcPerson(DatabaseIfc db, IfcPerson p, DuplicateOptions options) : base(db, p)
		{
			mIdentification = p.mIdentification; mFamilyName = p.mFamilyName; mGivenName = p.mGivenName;
			mMiddleNames.AddRange(p.mMiddleNames); mPrefixTitles.AddRange(p.mPrefixTitles); mSuffixTitles.AddRange(p.mSuffixTitles);
			mRoles.AddRange(p.mRoles.Select(x => db.Factory.Duplicate(x, options)));
			mAddresses.AddRange(p.mAddresses.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcPerson(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the eight attributes in schema order. Empty strings and empty lists become $
			// through the ActorStep helpers.
			return ActorStep.Text(mIdentification) + "," + ActorStep.Text(mFamilyName) + "," + ActorStep.Text(mGivenName) + "," + ActorStep.Texts(mMiddleNames) + "," +
				ActorStep.Texts(mPrefixTitles) + "," + ActorStep.Texts(mSuffixTitles) + "," + ActorStep.Optional(mRoles) + "," + ActorStep.Optional(mAddresses);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mFamilyName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mGivenName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The lists are filled with AddRange, so parsing into a person that already has
			// entries adds to them instead of replacing them.
			mMiddleNames.AddRange(ActorStep.ParseTexts(str, ref pos, len));
			mPrefixTitles.AddRange(ActorStep.ParseTexts(str, ref pos, len));
			mSuffixTitles.AddRange(ActorStep.ParseTexts(str, ref pos, len));
			// StripListLink returns the ids of the list at pos, and IfcRelationship.links resolves
			// them against dictionary, which holds the instances already read.
			mRoles.AddRange(IfcRelationship.links<IfcActorRole>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mAddresses.AddRange(IfcRelationship.links<IfcAddress>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	[Serializable]
	public partial class IfcOrganization : BaseClassIfc, IfcActorSelect, IfcObjectReferenceSelect, IfcResourceObjectSelect
	{
		/// <summary>
		/// Of these three strings, only Identification and Description are optional in the STEP
		/// text; Name is always written quoted.
		/// </summary>
		internal string mIdentification = "", mName = "", mDescription = "";
		internal List<IfcActorRole> mRoles = new List<IfcActorRole>();
		internal List<IfcAddress> mAddresses = new List<IfcAddress>();
		public string Identification { get { return mIdentification; } set { mIdentification = value == null ? "" : value; } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public List<IfcActorRole> Roles { get { return mRoles; } }
		public List<IfcAddress> Addresses { get { return mAddresses; } }

		internal IfcOrganization() : base() { }
		internal IfcOrganization(DatabaseIfc db, IfcOrganization o, DuplicateOptions options) : base(db, o)
		{
			mIdentification = o.mIdentification; mName = o.mName; mDescription = o.mDescription;
			mRoles.AddRange(o.mRoles.Select(x => db.Factory.Duplicate(x, options)));
			mAddresses.AddRange(o.mAddresses.Select(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// The name passes through the Name setter, so a null name is stored as empty.
		/// </summary>
		public IfcOrganization(DatabaseIfc db, string name) : base(db) { Name = name; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Name is quoted directly rather than through ActorStep.Text, so an empty name is
			// written as '' instead of $.
			return ActorStep.Text(mIdentification) + ",'" + ParserSTEP.Encode(mName) + "'," + ActorStep.Text(mDescription) + "," + ActorStep.Optional(mRoles) + "," + ActorStep.Optional(mAddresses);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mRoles.AddRange(IfcRelationship.links<IfcActorRole>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mAddresses.AddRange(IfcRelationship.links<IfcAddress>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	[Serializable]
	public partial class IfcPersonAndOrganization : BaseClassIfc, IfcActorSelect, IfcObjectReferenceSelect, IfcResourceObjectSelect
	{
		/// <summary>
		/// Both links start null. The public constructor sets them and takes its database from the
		/// person.
		/// </summary>
		internal IfcPerson mThePerson = null;
		internal IfcOrganization mTheOrganization = null;
		internal List<IfcActorRole> mRoles = new List<IfcActorRole>();
		public IfcPerson ThePerson { get { return mThePerson; } set { mThePerson = value; } }
		public IfcOrganization TheOrganization { get { return mTheOrganization; } set { mTheOrganization = value; } }
		public List<IfcActorRole> Roles { get { return mRoles; } }

		internal IfcPersonAndOrganization() : base() { }
		internal IfcPersonAndOrganization(DatabaseIfc db, IfcPersonAndOrganization p, DuplicateOptions options) : base(db, p)
		{
			// The person and organization also pass through the factory, so the copy links to
			// copies in db together with its roles.
			mThePerson = db.Factory.Duplicate(p.mThePerson, options);
			mTheOrganization = db.Factory.Duplicate(p.mTheOrganization, options);
			mRoles.AddRange(p.mRoles.Select(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// The database is read from person, so person must not be null; organization is stored as
		/// given.
		/// </summary>
		public IfcPersonAndOrganization(IfcPerson person, IfcOrganization organization) : base(person.Database) { mThePerson = person; mTheOrganization = organization; }

		/// <summary>
		/// Writes the person link, then the organization link, then the optional roles.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcRelationship.writeLink(mThePerson) + "," + IfcRelationship.writeLink(mTheOrganization) + "," + ActorStep.Optional(mRoles); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Links are read in the order written: person, organization, roles.
			mThePerson = IfcRelationship.link<IfcPerson>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mTheOrganization = IfcRelationship.link<IfcOrganization>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mRoles.AddRange(IfcRelationship.links<IfcActorRole>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}
	#endregion

	#region Addresses
	[Serializable]
	public abstract partial class IfcAddress : BaseClassIfc, IfcObjectReferenceSelect
	{
		/// <summary>
		/// NOTDEFINED means unset: it is written as $ and is the fallback when reading STEP.
		/// </summary>
		internal IfcAddressTypeEnum mPurpose = IfcAddressTypeEnum.NOTDEFINED;
		internal string mDescription = "", mUserDefinedPurpose = "";
		public IfcAddressTypeEnum Purpose { get { return mPurpose; } set { mPurpose = value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string UserDefinedPurpose { get { return mUserDefinedPurpose; } set { mUserDefinedPurpose = value == null ? "" : value; } }

		protected IfcAddress() : base() { }
		protected IfcAddress(DatabaseIfc db) : base(db) { }
		protected IfcAddress(DatabaseIfc db, IfcAddress a) : base(db, a) { mPurpose = a.mPurpose; mDescription = a.mDescription; mUserDefinedPurpose = a.mUserDefinedPurpose; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the three attributes every address shares. Subclasses put this text in front
			// of their own fields.
			return (mPurpose == IfcAddressTypeEnum.NOTDEFINED ? "$" : "." + mPurpose.ToString() + ".") + "," + ActorStep.Text(mDescription) + "," + ActorStep.Text(mUserDefinedPurpose);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Subclasses call this first, so pos is already past the three shared fields when
			// their own reading starts.
			mPurpose = IfcProduct.parseEnum(str, ref pos, len, IfcAddressTypeEnum.NOTDEFINED);
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mUserDefinedPurpose = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcPostalAddress : IfcAddress
	{
		/// <summary>
		/// All optional texts; each empty one is written as $.
		/// </summary>
		internal string mInternalLocation = "", mPostalBox = "", mTown = "", mRegion = "", mPostalCode = "", mCountry = "";
		internal List<string> mAddressLines = new List<string>();
		public string InternalLocation { get { return mInternalLocation; } set { mInternalLocation = value == null ? "" : value; } }
		public List<string> AddressLines { get { return mAddressLines; } }
		public string PostalBox { get { return mPostalBox; } set { mPostalBox = value == null ? "" : value; } }
		public string Town { get { return mTown; } set { mTown = value == null ? "" : value; } }
		public string Region { get { return mRegion; } set { mRegion = value == null ? "" : value; } }
		public string PostalCode { get { return mPostalCode; } set { mPostalCode = value == null ? "" : value; } }
		public string Country { get { return mCountry; } set { mCountry = value == null ? "" : value; } }

		internal IfcPostalAddress() : base() { }
		/// <summary>
		/// Copies every value, including the address lines, with no factory calls, since nothing
		/// here is an entity.
		/// </summary>
		internal IfcPostalAddress(DatabaseIfc db, IfcPostalAddress a) : base(db, a)
		{
			mInternalLocation = a.mInternalLocation; mAddressLines.AddRange(a.mAddressLines); mPostalBox = a.mPostalBox;
			mTown = a.mTown; mRegion = a.mRegion; mPostalCode = a.mPostalCode; mCountry = a.mCountry;
		}
		public IfcPostalAddress(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Base text comes first, then the internal location, the address lines and the five
			// place fields, in the same order ParseStep reads them.
			return base.BuildStringSTEP(release) + "," + ActorStep.Text(mInternalLocation) + "," + ActorStep.Texts(mAddressLines) + "," + ActorStep.Text(mPostalBox) + "," +
				ActorStep.Text(mTown) + "," + ActorStep.Text(mRegion) + "," + ActorStep.Text(mPostalCode) + "," + ActorStep.Text(mCountry);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base fields are read first. Without this call, every later field would be taken
			// three fields too early.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mInternalLocation = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The address lines are the second subclass field and are read as a list, not as a
			// single string.
			mAddressLines.AddRange(ActorStep.ParseTexts(str, ref pos, len));
			mPostalBox = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mTown = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mRegion = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mPostalCode = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mCountry = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// Telephone, fax, pager, e-mail, home page and (IFC4) messaging ids.
	/// </summary>
	[Serializable]
	public partial class IfcTelecomAddress : IfcAddress
	{
		/// <summary>
		/// Four string lists; MessagingIDs belongs only to IFC4 and later.
		/// </summary>
		internal List<string> mTelephoneNumbers = new List<string>(), mFacsimileNumbers = new List<string>(), mElectronicMailAddresses = new List<string>(), mMessagingIDs = new List<string>();
		internal string mPagerNumber = "", mWWWHomePageURL = "";
		public List<string> TelephoneNumbers { get { return mTelephoneNumbers; } }
		public List<string> FacsimileNumbers { get { return mFacsimileNumbers; } }
		public string PagerNumber { get { return mPagerNumber; } set { mPagerNumber = value == null ? "" : value; } }
		public List<string> ElectronicMailAddresses { get { return mElectronicMailAddresses; } }
		public string WWWHomePageURL { get { return mWWWHomePageURL; } set { mWWWHomePageURL = value == null ? "" : value; } }
		public List<string> MessagingIDs { get { return mMessagingIDs; } }

		internal IfcTelecomAddress() : base() { }
		internal IfcTelecomAddress(DatabaseIfc db, IfcTelecomAddress a) : base(db, a)
		{
			mTelephoneNumbers.AddRange(a.mTelephoneNumbers); mFacsimileNumbers.AddRange(a.mFacsimileNumbers); mPagerNumber = a.mPagerNumber;
			mElectronicMailAddresses.AddRange(a.mElectronicMailAddresses); mWWWHomePageURL = a.mWWWHomePageURL; mMessagingIDs.AddRange(a.mMessagingIDs);
		}
		public IfcTelecomAddress(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Telephone numbers, fax numbers, pager, e-mail addresses and home page follow the
			// base text in every release.
			string result = base.BuildStringSTEP(release) + "," + ActorStep.Texts(mTelephoneNumbers) + "," + ActorStep.Texts(mFacsimileNumbers) + "," + ActorStep.Text(mPagerNumber) + "," +
				ActorStep.Texts(mElectronicMailAddresses) + "," + ActorStep.Text(mWWWHomePageURL);
			// Before IFC4 the messaging ids field is left out entirely, so ids held in the list
			// are not written. From IFC4 on, an empty list still adds $.
			return release < ReleaseVersion.IFC4 ? result : result + "," + ActorStep.Texts(mMessagingIDs);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mTelephoneNumbers.AddRange(ActorStep.ParseTexts(str, ref pos, len));
			mFacsimileNumbers.AddRange(ActorStep.ParseTexts(str, ref pos, len));
			mPagerNumber = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mElectronicMailAddresses.AddRange(ActorStep.ParseTexts(str, ref pos, len));
			mWWWHomePageURL = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The messaging ids field is read only where the writer puts it. The release passed
			// here must match the file's release, or pos ends up one field off.
			if (release >= ReleaseVersion.IFC4)
				mMessagingIDs.AddRange(ActorStep.ParseTexts(str, ref pos, len));
		}
	}
	#endregion

	#region Applications and owner history
	[Serializable]
	public partial class IfcApplication : BaseClassIfc
	{
		internal IfcOrganization mApplicationDeveloper = null;
		internal string mVersion = "", mApplicationFullName = "", mApplicationIdentifier = "";
		public IfcOrganization ApplicationDeveloper { get { return mApplicationDeveloper; } set { mApplicationDeveloper = value; } }
		public string Version { get { return mVersion; } set { mVersion = value == null ? "" : value; } }
		public string ApplicationFullName { get { return mApplicationFullName; } set { mApplicationFullName = value == null ? "" : value; } }
		public string ApplicationIdentifier { get { return mApplicationIdentifier; } set { mApplicationIdentifier = value == null ? "" : value; } }

		internal IfcApplication() : base() { }
		internal IfcApplication(DatabaseIfc db, IfcApplication a, DuplicateOptions options) : base(db, a)
		{
			// The developer organization is duplicated into db with the same options, and the
			// three texts are copied.
			mApplicationDeveloper = db.Factory.Duplicate(a.mApplicationDeveloper, options);
			mVersion = a.mVersion; mApplicationFullName = a.mApplicationFullName; mApplicationIdentifier = a.mApplicationIdentifier;
		}
		/// <summary>
		/// An application of the developer, in the developer's database.
		/// </summary>
		public static IfcApplication Construct(IfcOrganization developer, string name, string identifier, string version)
		{
			// The object initializer fills the fields through the setters, so null texts become
			// empty, before added registers the instance in the developer's database. developer
			// must not be null, because its Database is read.
			return new IfcApplication() { mApplicationDeveloper = developer, ApplicationFullName = name, ApplicationIdentifier = identifier, Version = version }.added(developer.Database);
		}
		/// <summary>
		/// Adds this instance to db with AddEntity and returns it, so construction and registration
		/// fit into one expression.
		/// </summary>
		private IfcApplication added(DatabaseIfc db)
		{
			db.AddEntity(this);
			return this;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The three texts are always quoted, never $, so empty values are written as ''.
			return IfcRelationship.writeLink(mApplicationDeveloper) + ",'" + ParserSTEP.Encode(mVersion) + "','" + ParserSTEP.Encode(mApplicationFullName) + "','" + ParserSTEP.Encode(mApplicationIdentifier) + "'";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads the developer link first, then the version, full name and identifier, in
			// written order.
			mApplicationDeveloper = IfcRelationship.link<IfcOrganization>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mVersion = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mApplicationFullName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mApplicationIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// Who made and last changed an object, with which application, and when (seconds since
	/// 1970). IFC2x3 needs a change action: unset is written NOCHANGE there.
	/// </summary>
	[Serializable]
	public partial class IfcOwnerHistory : BaseClassIfc
	{
		internal IfcPersonAndOrganization mOwningUser = null, mLastModifyingUser = null;
		internal IfcApplication mOwningApplication = null, mLastModifyingApplication = null;
		internal IfcStateEnum mState = IfcStateEnum.NOTDEFINED;
		internal IfcChangeActionEnum mChangeAction = IfcChangeActionEnum.NOTDEFINED;
		/// <summary>
		/// Both dates are whole seconds since the Unix epoch in UTC. A last-modified date of 0
		/// counts as unset and is written as $.
		/// </summary>
		internal int mLastModifiedDate = 0, mCreationDate = 0;
		public IfcPersonAndOrganization OwningUser { get { return mOwningUser; } set { mOwningUser = value; } }
		public IfcApplication OwningApplication { get { return mOwningApplication; } set { mOwningApplication = value; } }
		public IfcChangeActionEnum ChangeAction { get { return mChangeAction; } set { mChangeAction = value; } }
		public IfcPersonAndOrganization LastModifyingUser { get { return mLastModifyingUser; } set { mLastModifyingUser = value; } }
		public IfcApplication LastModifyingApplication { get { return mLastModifyingApplication; } set { mLastModifyingApplication = value; } }
		/// <summary>
		/// The getter reads the stored seconds as a UTC DateTime. The setter converts to UTC first,
		/// treating Local and Unspecified kinds as local time, then truncates to whole seconds in
		/// an int. For example, a UTC value one day and 90 seconds after the epoch stores 86490.
		/// </summary>
		public DateTime CreationDate { get { return DateTimeOffset.FromUnixTimeSeconds(mCreationDate).UtcDateTime; } set { mCreationDate = (int)new DateTimeOffset(value.ToUniversalTime()).ToUnixTimeSeconds(); } }

		internal IfcOwnerHistory() : base() { }
		internal IfcOwnerHistory(DatabaseIfc db, IfcOwnerHistory o, DuplicateOptions options) : base(db, o)
		{
			// The owning user and application are always passed to the factory. The last-modifying
			// pair is duplicated only when set, and otherwise stays null.
			mOwningUser = db.Factory.Duplicate(o.mOwningUser, options);
			mOwningApplication = db.Factory.Duplicate(o.mOwningApplication, options);
			mState = o.mState;
			mChangeAction = o.mChangeAction;
			mLastModifiedDate = o.mLastModifiedDate;
			if (o.mLastModifyingUser != null)
				mLastModifyingUser = db.Factory.Duplicate(o.mLastModifyingUser, options);
			if (o.mLastModifyingApplication != null)
				mLastModifyingApplication = db.Factory.Duplicate(o.mLastModifyingApplication, options);
			mCreationDate = o.mCreationDate;
		}
		/// <summary>
		/// owningUser supplies the database and must not be null.
		/// </summary>
		public IfcOwnerHistory(IfcPersonAndOrganization owningUser, IfcApplication owningApplication, IfcChangeActionEnum changeAction) : base(owningUser.Database)
		{
			mOwningUser = owningUser;
			mOwningApplication = owningApplication;
			mChangeAction = changeAction;
			// Goes through the CreationDate setter, so the current local time is stored as UTC
			// seconds.
			CreationDate = DateTime.Now;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 gets NOCHANGE in place of NOTDEFINED. A history left at NOTDEFINED is
			// therefore written as .NOCHANGE. before IFC4 and as $ from IFC4 on.
			IfcChangeActionEnum action = release < ReleaseVersion.IFC4 && mChangeAction == IfcChangeActionEnum.NOTDEFINED ? IfcChangeActionEnum.NOCHANGE : mChangeAction;
			// State and change action are written as $ when NOTDEFINED, and the last-modified date
			// as $ when 0. The creation date is always written as its integer.
			return IfcRelationship.writeLink(mOwningUser) + "," + IfcRelationship.writeLink(mOwningApplication) + "," + (mState == IfcStateEnum.NOTDEFINED ? "$" : "." + mState.ToString() + ".") + "," +
				(action == IfcChangeActionEnum.NOTDEFINED ? "$" : "." + action.ToString() + ".") + "," + (mLastModifiedDate == 0 ? "$" : mLastModifiedDate.ToString()) + "," +
				IfcRelationship.writeLink(mLastModifyingUser) + "," + IfcRelationship.writeLink(mLastModifyingApplication) + "," + mCreationDate;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mOwningUser = IfcRelationship.link<IfcPersonAndOrganization>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mOwningApplication = IfcRelationship.link<IfcApplication>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// State and change action fall back to NOTDEFINED when the field gives no member.
			mState = IfcProduct.parseEnum(str, ref pos, len, IfcStateEnum.NOTDEFINED);
			mChangeAction = IfcProduct.parseEnum(str, ref pos, len, IfcChangeActionEnum.NOTDEFINED);
			mLastModifiedDate = ParserSTEP.StripInt(str, ref pos, len);
			mLastModifyingUser = IfcRelationship.link<IfcPersonAndOrganization>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mLastModifyingApplication = IfcRelationship.link<IfcApplication>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mCreationDate = ParserSTEP.StripInt(str, ref pos, len);
		}
	}
	#endregion

	#region Dates and times
	/// <summary>
	/// A date as text YYYY-MM-DD (IFC4).
	/// </summary>
	[Serializable]
	public class IfcDate : IfcTextValueBase
	{
		/// <summary>
		/// Invariant culture keeps the digits and separators independent of the current culture,
		/// and the time of day is dropped.
		/// </summary>
		public IfcDate(DateTime date) : base(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) { }
		public IfcDate(string date) : base(date) { }
	}
	/// <summary>
	/// A point in time: an IfcDateTime text from IFC4 on, an IfcCalendarDate, IfcLocalTime or
	/// IfcDateAndTime entity in IFC2x3.
	/// </summary>
	public interface IfcDateTimeSelect { }
	/// <summary>
	/// A date and time as text YYYY-MM-DDThh:mm:ss (IFC4).
	/// </summary>
	[Serializable]
	public class IfcDateTime : IfcTextValueBase, IfcDateTimeSelect
	{
		/// <summary>
		/// The date and time in the form of the database's release: an IfcDateAndTime entity
		/// before IFC4 (its instance numbers added to ids), else the text.
		/// </summary>
		public static IfcDateTimeSelect CreateDateTimeSelect(DatabaseIfc db, DateTime dateTime, List<int> ids)
		{
			// From IFC4 on, a plain text value is returned, and nothing is added to the database
			// or to ids.
			if (db.Release >= ReleaseVersion.IFC4)
				return new IfcDateTime(dateTime);
			// Before IFC4, three entities are created in db: a calendar date, a local time, and
			// the composite, which takes its database from the date.
			IfcDateAndTime result = new IfcDateAndTime(new IfcCalendarDate(db, dateTime), new IfcLocalTime(db, dateTime));
			// When ids is given, it receives the step ids of the date, the time and the composite,
			// in that order, so the caller can find every instance this call created.
			if (ids != null)
				ids.AddRange(new int[] { result.mDateComponent.StepId, result.mTimeComponent.StepId, result.StepId });
			return result;
		}
		public IfcDateTime(DateTime dateTime) : base(FormatSTEP(dateTime)) { }
		public IfcDateTime(string dateTime) : base(dateTime) { }
		/// <summary>
		/// T is copied literally between date and time. HH gives 24-hour hours, fractions of a
		/// second are dropped, and invariant culture fixes the separators.
		/// </summary>
		public static string FormatSTEP(DateTime dateTime) { return dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture); }
		/// <summary>
		/// Surrounding single quotes are trimmed. Text without a zone is taken as UTC and the
		/// result is returned as UTC, so text written by FormatSTEP from a UTC value reads back
		/// unchanged to the second.
		/// </summary>
		public static DateTime ParseSTEP(string str) { return DateTime.Parse(str.Trim('\''), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); }
		/// <summary>
		/// The date and time the select holds (a date alone at midnight); DateTime.MinValue for none.
		/// </summary>
		public static DateTime ToDateTime(IfcDateTimeSelect select)
		{
			// Text values are parsed directly; the IFC2x3 entity forms are handled below.
			if (select is IfcDateTime text)
				return ParseSTEP(text.ValueString);
			// Takes a bare calendar date, or the date part of a date-and-time. Any other select,
			// null included, has no date and gives DateTime.MinValue.
			IfcCalendarDate date = select as IfcCalendarDate ?? (select as IfcDateAndTime)?.mDateComponent;
			if (date == null)
				return DateTime.MinValue;
			// Only a date-and-time carries a time, so a bare calendar date yields midnight.
			IfcLocalTime time = (select as IfcDateAndTime)?.mTimeComponent;
			DateTime result = new DateTime(date.mYearComponent, date.mMonthComponent, date.mDayComponent);
			// The date parts must form a valid date, or the DateTime constructor throws. For
			// example, a time of 14, 30 and 15.5 adds 14 hours, 30 minutes and 15.5 seconds to the
			// date's midnight.
			return time == null ? result : result.AddHours(time.mHourComponent).AddMinutes(time.mMinuteComponent).AddSeconds(time.mSecondComponent);
		}
	}
	/// <summary>
	/// A time of day as text hh:mm:ss (IFC4).
	/// </summary>
	[Serializable]
	public class IfcTime : IfcTextValueBase
	{
		public IfcTime(DateTime time) : base(FormatSTEP(time)) { }
		public IfcTime(string time) : base(time) { }
		/// <summary>
		/// 24-hour time of day with whole seconds; the date part of the value is dropped.
		/// IfcTimePeriod formats both of its ends with this.
		/// </summary>
		public static string FormatSTEP(DateTime time) { return time.ToString("HH:mm:ss", CultureInfo.InvariantCulture); }
	}
	/// <summary>
	/// A duration, written as ISO 8601 text such as P1Y2M3DT4H5M6S; Value is its length in seconds
	/// (a year of 365 days, a month of 30).
	/// </summary>
	[Serializable]
	public class IfcDuration : IfcSimpleValue
	{
		/// <summary>
		/// The counts are whole numbers, and only Seconds keeps a fraction. Weeks are not stored
		/// separately but added to Days.
		/// </summary>
		public int Years = 0, Months = 0, Days = 0, Hours = 0, Minutes = 0;
		public double Seconds = 0;
		public IfcDuration() { }
		public IfcDuration(string str)
		{
			// time becomes true at T and stays true; it decides whether M means months or minutes.
			bool time = false;
			string number = "";
			// Quotes are trimmed and letters upper-cased, so 'p1d' parses the same as P1D.
			foreach (char c in str.Trim('\'').ToUpper())
			{
				// Digits and the decimal point build the number that the next designator letter
				// applies to.
				if (char.IsDigit(c) || c == '.')
				{
					number += c;
					continue;
				}
				if (c == 'T')
					time = true;
				else if (number.Length > 0)
				{
					// Example: P1Y2M3DT4H5M6S sets Years 1, Months 2, Days 3, Hours 4, Minutes 5
					// and Seconds 6, and P2W adds 14 to Days. The int casts truncate, so a
					// fractional count in any part except seconds loses its fraction.
					double value = ParserSTEP.ParseDouble(number);
					if (c == 'Y') Years = (int)value;
					else if (c == 'M' && !time) Months = (int)value;
					else if (c == 'W') Days += (int)value * 7;
					else if (c == 'D') Days += (int)value;
					else if (c == 'H') Hours = (int)value;
					else if (c == 'M') Minutes = (int)value;
					else if (c == 'S') Seconds = value;
				}
				// number is cleared after every non-digit. A letter with no digits before it, such
				// as P or T, assigns nothing, and an unknown letter discards its number.
				number = "";
			}
		}
		/// <summary>
		/// Length in seconds, using fixed year and month lengths. Example: P1Y2M3DT4H5M6S gives
		/// ((((365 + 60 + 3) × 24 + 4) × 60 + 5) × 60) + 6 = 36993906.
		/// </summary>
		public double Value { get { return (((Years * 365.0 + Months * 30.0 + Days) * 24 + Hours) * 60 + Minutes) * 60 + Seconds; } }
		/// <summary>
		/// The explicit interface member returns the same seconds as a boxed double.
		/// </summary>
		object IfcValue.Value { get { return Value; } }
		public string ValueString
		{
			get
			{
				// Parts that are zero are left out. Weeks read earlier come out as days, so P2W is
				// written as P14D.
				string result = "P" + (Years != 0 ? Years + "Y" : "") + (Months != 0 ? Months + "M" : "") + (Days != 0 ? Days + "D" : "");
				// The T section appears only when some time part is non-zero. Seconds keeps its
				// fraction in invariant form, for example 1.5S.
				if (Hours != 0 || Minutes != 0 || Seconds != 0)
					result += "T" + (Hours != 0 ? Hours + "H" : "") + (Minutes != 0 ? Minutes + "M" : "") + (Seconds != 0 ? Seconds.ToString(CultureInfo.InvariantCulture) + "S" : "");
				// With every part zero only P would remain, so P0D is written instead.
				return result == "P" ? "P0D" : result;
			}
		}
		/// <summary>
		/// STEP typed-value form, for example IFCDURATION('PT5M') for five minutes.
		/// </summary>
		public override string ToString() { return "IFCDURATION('" + ValueString + "')"; }
	}

	/// <summary>
	/// A date (IFC2x3).
	/// </summary>
	[Serializable]
	public partial class IfcCalendarDate : BaseClassIfc, IfcDateTimeSelect
	{
		/// <summary>
		/// ToDateTime passes these three straight to the DateTime constructor, which needs them to
		/// form a real date; the defaults of 1 satisfy that.
		/// </summary>
		internal int mDayComponent = 1, mMonthComponent = 1, mYearComponent = 1;
		internal IfcCalendarDate() : base() { }
		internal IfcCalendarDate(DatabaseIfc db, IfcCalendarDate d) : base(db, d) { mDayComponent = d.mDayComponent; mMonthComponent = d.mMonthComponent; mYearComponent = d.mYearComponent; }
		/// <summary>
		/// Takes the day, month and year of the value; its time of day is ignored.
		/// </summary>
		public IfcCalendarDate(DatabaseIfc db, DateTime date) : base(db) { mDayComponent = date.Day; mMonthComponent = date.Month; mYearComponent = date.Year; }
		/// <summary>
		/// IFC2x3 only: from IFC4 on it yields null instead of attribute text. Otherwise day, month
		/// and year are written as plain integers, in that order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release >= ReleaseVersion.IFC4 ? null : mDayComponent + "," + mMonthComponent + "," + mYearComponent; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDayComponent = ParserSTEP.StripInt(str, ref pos, len);
			mMonthComponent = ParserSTEP.StripInt(str, ref pos, len);
			mYearComponent = ParserSTEP.StripInt(str, ref pos, len);
		}
	}
	/// <summary>
	/// A time of day (IFC2x3): hour, minute and second; its zone is left unset.
	/// </summary>
	[Serializable]
	public partial class IfcLocalTime : BaseClassIfc, IfcDateTimeSelect
	{
		internal int mHourComponent = 0, mMinuteComponent = 0;
		internal double mSecondComponent = 0;
		internal IfcLocalTime() : base() { }
		internal IfcLocalTime(DatabaseIfc db, IfcLocalTime t) : base(db, t) { mHourComponent = t.mHourComponent; mMinuteComponent = t.mMinuteComponent; mSecondComponent = t.mSecondComponent; }
		/// <summary>
		/// Seconds come from DateTime.Second, so milliseconds are dropped even though the field is
		/// a double.
		/// </summary>
		public IfcLocalTime(DatabaseIfc db, DateTime time) : base(db) { mHourComponent = time.Hour; mMinuteComponent = time.Minute; mSecondComponent = time.Second; }
		/// <summary>
		/// From IFC4 on it yields null. Otherwise hour, minute and second are written, followed by
		/// two attributes written as $.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release >= ReleaseVersion.IFC4 ? null : mHourComponent + "," + mMinuteComponent + "," + ParserSTEP.DoubleToString(mSecondComponent) + ",$,$"; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mHourComponent = ParserSTEP.StripInt(str, ref pos, len);
			mMinuteComponent = ParserSTEP.StripInt(str, ref pos, len);
			double second = ParserSTEP.StripDouble(str, ref pos, len);
			// A NaN from StripDouble becomes 0 seconds, so ToDateTime always has a number to add.
			mSecondComponent = double.IsNaN(second) ? 0 : second;
		}
	}
	/// <summary>
	/// A date with a time of day (IFC2x3).
	/// </summary>
	[Serializable]
	public partial class IfcDateAndTime : BaseClassIfc, IfcDateTimeSelect
	{
		internal IfcCalendarDate mDateComponent = null;
		internal IfcLocalTime mTimeComponent = null;
		internal IfcDateAndTime() : base() { }
		/// <summary>
		/// Both parts pass through the factory with the same options, together with the composite
		/// itself.
		/// </summary>
		internal IfcDateAndTime(DatabaseIfc db, IfcDateAndTime d, DuplicateOptions options) : base(db, d) { mDateComponent = db.Factory.Duplicate(d.mDateComponent, options); mTimeComponent = db.Factory.Duplicate(d.mTimeComponent, options); }
		/// <summary>
		/// Takes its database from date, which must not be null; time is stored as given.
		/// </summary>
		public IfcDateAndTime(IfcCalendarDate date, IfcLocalTime time) : base(date.Database) { mDateComponent = date; mTimeComponent = time; }
		/// <summary>
		/// The date and time in the form of the database's release (IfcDateTime.CreateDateTimeSelect).
		/// </summary>
		public static IfcDateTimeSelect create(DatabaseIfc db, DateTime dateTime, List<int> ids) { return IfcDateTime.CreateDateTimeSelect(db, dateTime, ids); }
		/// <summary>
		/// IFC2x3 only: writes the date link and the time link, and yields null from IFC4 on.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release >= ReleaseVersion.IFC4 ? null : IfcRelationship.writeLink(mDateComponent) + "," + IfcRelationship.writeLink(mTimeComponent); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDateComponent = IfcRelationship.link<IfcCalendarDate>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mTimeComponent = IfcRelationship.link<IfcLocalTime>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// A period of the day from StartTime to EndTime (IFC4).
	/// </summary>
	[Serializable]
	public partial class IfcTimePeriod : BaseClassIfc
	{
		/// <summary>
		/// Times of day as hh:mm:ss text, empty until set.
		/// </summary>
		internal string mStartTime = "", mEndTime = "";
		public string StartTime { get { return mStartTime; } set { mStartTime = value == null ? "" : value; } }
		public string EndTime { get { return mEndTime; } set { mEndTime = value == null ? "" : value; } }

		internal IfcTimePeriod() : base() { }
		internal IfcTimePeriod(DatabaseIfc db, IfcTimePeriod p) : base(db, p) { mStartTime = p.mStartTime; mEndTime = p.mEndTime; }
		/// <summary>
		/// Only the time of day of start and end is kept, formatted by IfcTime.FormatSTEP; their
		/// dates are dropped.
		/// </summary>
		public IfcTimePeriod(DatabaseIfc db, DateTime start, DateTime end) : base(db) { mStartTime = IfcTime.FormatSTEP(start); mEndTime = IfcTime.FormatSTEP(end); }

		/// <summary>
		/// IFC4 only: yields null before IFC4. Both times are written quoted, as stored, without
		/// Encode.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4 ? null : "'" + mStartTime + "','" + mEndTime + "'"; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Read with StripString and no Decode, which mirrors how the writer emits them.
			mStartTime = ParserSTEP.StripString(str, ref pos, len);
			mEndTime = ParserSTEP.StripString(str, ref pos, len);
		}
	}
	#endregion

	#region Costs
	/// <summary>
	/// A value applied (a cost, a rate...) with the basis of its unit, the dates it applies from
	/// and until, and its components combined by ArithmeticOperator (IFC4).
	/// </summary>
	[Serializable]
	public partial class IfcAppliedValue : BaseClassIfc, IfcResourceObjectSelect
	{
		/// <summary>
		/// Optional texts, each written as $ when empty.
		/// </summary>
		internal string mName = "", mDescription = "", mCategory = "", mCondition = "";
		internal IfcAppliedValueSelect mAppliedValue = null;
		internal IfcMeasureWithUnit mUnitBasis = null;
		/// <summary>
		/// DateTime.MinValue marks a date as unset. It is written as $, and an empty date reads
		/// back as it.
		/// </summary>
		internal DateTime mApplicableDate = DateTime.MinValue, mFixedUntilDate = DateTime.MinValue;
		/// <summary>
		/// NONE is the unset operator: it is written as $ and is the fallback when reading STEP.
		/// </summary>
		internal IfcArithmeticOperatorEnum mArithmeticOperator = IfcArithmeticOperatorEnum.NONE;
		/// <summary>
		/// Components nest applied values inside one another, and duplication and every writer
		/// recurse through them.
		/// </summary>
		internal List<IfcAppliedValue> mComponents = new List<IfcAppliedValue>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public IfcAppliedValueSelect AppliedValue { get { return mAppliedValue; } set { mAppliedValue = value; } }
		public IfcMeasureWithUnit UnitBasis { get { return mUnitBasis; } set { mUnitBasis = value; } }
		public DateTime ApplicableDate { get { return mApplicableDate; } set { mApplicableDate = value; } }
		public DateTime FixedUntilDate { get { return mFixedUntilDate; } set { mFixedUntilDate = value; } }
		public string Category { get { return mCategory; } set { mCategory = value == null ? "" : value; } }
		public string Condition { get { return mCondition; } set { mCondition = value == null ? "" : value; } }
		public IfcArithmeticOperatorEnum ArithmeticOperator { get { return mArithmeticOperator; } set { mArithmeticOperator = value; } }
		public List<IfcAppliedValue> Components { get { return mComponents; } }

		internal IfcAppliedValue() : base() { }
		internal IfcAppliedValue(DatabaseIfc db, IfcAppliedValue v, DuplicateOptions options) : base(db, v)
		{
			mName = v.mName; mDescription = v.mDescription; mCategory = v.mCategory; mCondition = v.mCondition;
			// Only a measure with unit is an entity that needs a copy in db. A value of any other
			// kind is assigned as the same reference.
			mAppliedValue = v.mAppliedValue is IfcMeasureWithUnit measure ? db.Factory.Duplicate(measure, options) : v.mAppliedValue;
			// UnitBasis is duplicated only when it is set, and otherwise stays null.
			if (v.mUnitBasis != null)
				mUnitBasis = db.Factory.Duplicate(v.mUnitBasis, options);
			mApplicableDate = v.mApplicableDate; mFixedUntilDate = v.mFixedUntilDate; mArithmeticOperator = v.mArithmeticOperator;
			// Each component passes through the factory with the same options, so the whole
			// nesting of components is copied into db.
			mComponents.AddRange(v.mComponents.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcAppliedValue(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Writes an unset date as $ and any other date as quoted yyyy-MM-dd, dropping the time of
		/// day. The JSON and XML writers trim the quotes from this result.
		/// </summary>
		private static string date(DateTime d) { return d == DateTime.MinValue ? "$" : "'" + d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'"; }
		/// <summary>
		/// Null or empty text means an unset date, DateTime.MinValue. Other text is parsed with
		/// invariant culture, and DateTime.Parse throws a FormatException when the text is not a
		/// date.
		/// </summary>
		private static DateTime parseDate(string str) { return string.IsNullOrEmpty(str) ? DateTime.MinValue : DateTime.Parse(str, CultureInfo.InvariantCulture); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// This entity has an IFC4 form only; before IFC4 it yields null.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Ten attributes in schema order. The applied value goes through writeSelect, since it
			// can be an entity link or a typed value.
			return ActorStep.Text(mName) + "," + ActorStep.Text(mDescription) + "," + IfcPresentationStyle.writeSelect(mAppliedValue) + "," + IfcRelationship.writeLink(mUnitBasis) + "," +
				date(mApplicableDate) + "," + date(mFixedUntilDate) + "," + ActorStep.Text(mCategory) + "," + ActorStep.Text(mCondition) + "," +
				(mArithmeticOperator == IfcArithmeticOperatorEnum.NONE ? "$" : "." + mArithmeticOperator.ToString() + ".") + "," + ActorStep.Optional(mComponents);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The field at pos is taken whole, and parseSelect turns it into an entity from
			// dictionary or into a value.
			mAppliedValue = IfcPresentationStyle.parseSelect<IfcAppliedValueSelect>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mUnitBasis = IfcRelationship.link<IfcMeasureWithUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// Dates go through parseDate, so an empty string from StripString reads as
			// DateTime.MinValue.
			mApplicableDate = parseDate(ParserSTEP.StripString(str, ref pos, len));
			mFixedUntilDate = parseDate(ParserSTEP.StripString(str, ref pos, len));
			mCategory = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mCondition = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mArithmeticOperator = IfcProduct.parseEnum(str, ref pos, len, IfcArithmeticOperatorEnum.NONE);
			mComponents.AddRange(IfcRelationship.links<IfcAppliedValue>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	[Serializable]
	public partial class IfcCostValue : IfcAppliedValue
	{
		internal IfcCostValue() : base() { }
		/// <summary>
		/// Adds no attributes: copying, writing and reading are all done by IfcAppliedValue.
		/// </summary>
		internal IfcCostValue(DatabaseIfc db, IfcCostValue v, DuplicateOptions options) : base(db, v, options) { }
		public IfcCostValue(DatabaseIfc db) : base(db) { }
	}
	#endregion

	#region JSON and XML of the other classes
	public partial class IfcActorRole
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Role is always written by its enum name; the two texts are written only when
			// non-empty.
			obj["Role"] = mRole.ToString();
			if (!string.IsNullOrEmpty(mUserDefinedRole))
				obj["UserDefinedRole"] = mUserDefinedRole;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Parsing ignores case. When Role is missing or unknown, TryParse sets mRole to
			// SUPPLIER, the zero member, rather than keeping the USERDEFINED default.
			Enum.TryParse(extractString(obj["Role"]), true, out mRole);
			mUserDefinedRole = extractString(obj["UserDefinedRole"]);
			mDescription = extractString(obj["Description"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// XML stores the lower-case name, which ReadXml accepts because it parses ignoring
			// case.
			xml.SetAttribute("Role", mRole.ToString().ToLower());
			if (!string.IsNullOrEmpty(mUserDefinedRole))
				xml.SetAttribute("UserDefinedRole", mUserDefinedRole);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// GetAttribute returns an empty string for a missing attribute, so TryParse fails and
			// mRole becomes SUPPLIER.
			Enum.TryParse(xml.GetAttribute("Role"), true, out mRole);
			// A text is replaced only when its attribute is present, so a missing attribute keeps
			// the current value.
			if (xml.HasAttribute("UserDefinedRole"))
				mUserDefinedRole = xml.GetAttribute("UserDefinedRole");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
		}
	}
	public partial class IfcPerson
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Empty strings are left out of the JSON object instead of being written as empty.
			if (!string.IsNullOrEmpty(mIdentification))
				obj["Identification"] = mIdentification;
			if (!string.IsNullOrEmpty(mFamilyName))
				obj["FamilyName"] = mFamilyName;
			if (!string.IsNullOrEmpty(mGivenName))
				obj["GivenName"] = mGivenName;
			// Roles and addresses are nested through GeometryStep.SetJson, with this person as
			// host.
			GeometryStep.SetJson(obj, "Roles", mRoles, this, options);
			GeometryStep.SetJson(obj, "Addresses", mAddresses, this, options);
			if (mMiddleNames.Count > 0)
				obj["MiddleNames"] = new JArray(mMiddleNames);
			if (mPrefixTitles.Count > 0)
				obj["PrefixTitles"] = new JArray(mPrefixTitles);
			if (mSuffixTitles.Count > 0)
				obj["SuffixTitles"] = new JArray(mSuffixTitles);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mIdentification = extractString(obj["Identification"]);
			mFamilyName = extractString(obj["FamilyName"]);
			mGivenName = extractString(obj["GivenName"]);
			// Parsed roles and addresses are appended to the lists, as ParseStep does.
			mRoles.AddRange(GeometryStep.ParseJson<IfcActorRole>(mDatabase, obj["Roles"]));
			mAddresses.AddRange(GeometryStep.ParseJson<IfcAddress>(mDatabase, obj["Addresses"]));
			// Each name list is read only when its key holds a JSON array, and each item's
			// ToString becomes one entry.
			if (obj["MiddleNames"] is JArray middlenames)
				mMiddleNames.AddRange(middlenames.Select(x => x.ToString()));
			if (obj["PrefixTitles"] is JArray prefixtitles)
				mPrefixTitles.AddRange(prefixtitles.Select(x => x.ToString()));
			if (obj["SuffixTitles"] is JArray suffixtitles)
				mSuffixTitles.AddRange(suffixtitles.Select(x => x.ToString()));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mIdentification))
				xml.SetAttribute("Identification", mIdentification);
			if (!string.IsNullOrEmpty(mFamilyName))
				xml.SetAttribute("FamilyName", mFamilyName);
			if (!string.IsNullOrEmpty(mGivenName))
				xml.SetAttribute("GivenName", mGivenName);
			GeometryStep.AppendXml(xml, "Roles", mRoles, this, processed);
			GeometryStep.AppendXml(xml, "Addresses", mAddresses, this, processed);
			// Each list goes into one space-separated attribute, with spaces inside an item
			// replaced by %20; for example, ["a b","c"] gives a%20b c.
			if (mMiddleNames.Count > 0)
				xml.SetAttribute("MiddleNames", string.Join(" ", mMiddleNames.Select(x => x.Replace(" ", "%20"))));
			if (mPrefixTitles.Count > 0)
				xml.SetAttribute("PrefixTitles", string.Join(" ", mPrefixTitles.Select(x => x.Replace(" ", "%20"))));
			if (mSuffixTitles.Count > 0)
				xml.SetAttribute("SuffixTitles", string.Join(" ", mSuffixTitles.Select(x => x.Replace(" ", "%20"))));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Identification"))
				mIdentification = xml.GetAttribute("Identification");
			if (xml.HasAttribute("FamilyName"))
				mFamilyName = xml.GetAttribute("FamilyName");
			if (xml.HasAttribute("GivenName"))
				mGivenName = xml.GetAttribute("GivenName");
			mRoles.AddRange(GeometryStep.ReadXmlList<IfcActorRole>(mDatabase, xml, "Roles"));
			mAddresses.AddRange(GeometryStep.ReadXmlList<IfcAddress>(mDatabase, xml, "Addresses"));
			// Splits on spaces, dropping empty entries, and turns %20 back into a space, reversing
			// WriteXml.
			if (xml.HasAttribute("MiddleNames"))
				mMiddleNames.AddRange(xml.GetAttribute("MiddleNames").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
			if (xml.HasAttribute("PrefixTitles"))
				mPrefixTitles.AddRange(xml.GetAttribute("PrefixTitles").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
			if (xml.HasAttribute("SuffixTitles"))
				mSuffixTitles.AddRange(xml.GetAttribute("SuffixTitles").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
		}
	}
	public partial class IfcOrganization
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Same pattern as IfcPerson: only non-empty texts are written, then roles and
			// addresses are nested with this organization as host.
			if (!string.IsNullOrEmpty(mIdentification))
				obj["Identification"] = mIdentification;
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			GeometryStep.SetJson(obj, "Roles", mRoles, this, options);
			GeometryStep.SetJson(obj, "Addresses", mAddresses, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mIdentification = extractString(obj["Identification"]);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			mRoles.AddRange(GeometryStep.ParseJson<IfcActorRole>(mDatabase, obj["Roles"]));
			mAddresses.AddRange(GeometryStep.ParseJson<IfcAddress>(mDatabase, obj["Addresses"]));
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
			GeometryStep.AppendXml(xml, "Roles", mRoles, this, processed);
			GeometryStep.AppendXml(xml, "Addresses", mAddresses, this, processed);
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
			mRoles.AddRange(GeometryStep.ReadXmlList<IfcActorRole>(mDatabase, xml, "Roles"));
			mAddresses.AddRange(GeometryStep.ReadXmlList<IfcAddress>(mDatabase, xml, "Addresses"));
		}
	}
	public partial class IfcPersonAndOrganization
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Person and organization are nested as single objects, and roles as a list.
			GeometryStep.SetJson(obj, "ThePerson", mThePerson, this, options);
			GeometryStep.SetJson(obj, "TheOrganization", mTheOrganization, this, options);
			GeometryStep.SetJson(obj, "Roles", mRoles, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A token that is not a JSON object becomes null through the as cast before it reaches
			// ParseJsonObject.
			mThePerson = mDatabase.ParseJsonObject<IfcPerson>(obj["ThePerson"] as JObject);
			mTheOrganization = mDatabase.ParseJsonObject<IfcOrganization>(obj["TheOrganization"] as JObject);
			mRoles.AddRange(GeometryStep.ParseJson<IfcActorRole>(mDatabase, obj["Roles"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ThePerson", mThePerson, this, processed);
			GeometryStep.AppendXml(xml, "TheOrganization", mTheOrganization, this, processed);
			GeometryStep.AppendXml(xml, "Roles", mRoles, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mThePerson = GeometryStep.ReadXml<IfcPerson>(mDatabase, xml, "ThePerson");
			mTheOrganization = GeometryStep.ReadXml<IfcOrganization>(mDatabase, xml, "TheOrganization");
			mRoles.AddRange(GeometryStep.ReadXmlList<IfcActorRole>(mDatabase, xml, "Roles"));
		}
	}
	public partial class IfcAddress
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Purpose is always written, NOTDEFINED included.
			obj["Purpose"] = mPurpose.ToString();
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			if (!string.IsNullOrEmpty(mUserDefinedPurpose))
				obj["UserDefinedPurpose"] = mUserDefinedPurpose;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown purpose makes TryParse set OFFICE, the zero member.
			Enum.TryParse(extractString(obj["Purpose"]), true, out mPurpose);
			mDescription = extractString(obj["Description"]);
			mUserDefinedPurpose = extractString(obj["UserDefinedPurpose"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Lower-case name; ReadXml parses it ignoring case.
			xml.SetAttribute("Purpose", mPurpose.ToString().ToLower());
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			if (!string.IsNullOrEmpty(mUserDefinedPurpose))
				xml.SetAttribute("UserDefinedPurpose", mUserDefinedPurpose);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			Enum.TryParse(xml.GetAttribute("Purpose"), true, out mPurpose);
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			if (xml.HasAttribute("UserDefinedPurpose"))
				mUserDefinedPurpose = xml.GetAttribute("UserDefinedPurpose");
		}
	}
	public partial class IfcPostalAddress
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mInternalLocation))
				obj["InternalLocation"] = mInternalLocation;
			if (!string.IsNullOrEmpty(mPostalBox))
				obj["PostalBox"] = mPostalBox;
			if (!string.IsNullOrEmpty(mTown))
				obj["Town"] = mTown;
			if (!string.IsNullOrEmpty(mRegion))
				obj["Region"] = mRegion;
			if (!string.IsNullOrEmpty(mPostalCode))
				obj["PostalCode"] = mPostalCode;
			if (!string.IsNullOrEmpty(mCountry))
				obj["Country"] = mCountry;
			// Address lines are written as a JSON array only when there are any.
			if (mAddressLines.Count > 0)
				obj["AddressLines"] = new JArray(mAddressLines);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mInternalLocation = extractString(obj["InternalLocation"]);
			mPostalBox = extractString(obj["PostalBox"]);
			mTown = extractString(obj["Town"]);
			mRegion = extractString(obj["Region"]);
			mPostalCode = extractString(obj["PostalCode"]);
			mCountry = extractString(obj["Country"]);
			// Lines are appended only when the key holds a JSON array.
			if (obj["AddressLines"] is JArray addresslines)
				mAddressLines.AddRange(addresslines.Select(x => x.ToString()));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mInternalLocation))
				xml.SetAttribute("InternalLocation", mInternalLocation);
			if (!string.IsNullOrEmpty(mPostalBox))
				xml.SetAttribute("PostalBox", mPostalBox);
			if (!string.IsNullOrEmpty(mTown))
				xml.SetAttribute("Town", mTown);
			if (!string.IsNullOrEmpty(mRegion))
				xml.SetAttribute("Region", mRegion);
			if (!string.IsNullOrEmpty(mPostalCode))
				xml.SetAttribute("PostalCode", mPostalCode);
			if (!string.IsNullOrEmpty(mCountry))
				xml.SetAttribute("Country", mCountry);
			// Uses the same space and %20 scheme as the name lists of IfcPerson.
			if (mAddressLines.Count > 0)
				xml.SetAttribute("AddressLines", string.Join(" ", mAddressLines.Select(x => x.Replace(" ", "%20"))));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("InternalLocation"))
				mInternalLocation = xml.GetAttribute("InternalLocation");
			if (xml.HasAttribute("PostalBox"))
				mPostalBox = xml.GetAttribute("PostalBox");
			if (xml.HasAttribute("Town"))
				mTown = xml.GetAttribute("Town");
			if (xml.HasAttribute("Region"))
				mRegion = xml.GetAttribute("Region");
			if (xml.HasAttribute("PostalCode"))
				mPostalCode = xml.GetAttribute("PostalCode");
			if (xml.HasAttribute("Country"))
				mCountry = xml.GetAttribute("Country");
			// Reverses the space and %20 scheme used by WriteXml.
			if (xml.HasAttribute("AddressLines"))
				mAddressLines.AddRange(xml.GetAttribute("AddressLines").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
		}
	}
	public partial class IfcTelecomAddress
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The messaging ids are written here in every release, while BuildStringSTEP leaves
			// them out before IFC4.
			if (!string.IsNullOrEmpty(mPagerNumber))
				obj["PagerNumber"] = mPagerNumber;
			if (!string.IsNullOrEmpty(mWWWHomePageURL))
				obj["WWWHomePageURL"] = mWWWHomePageURL;
			if (mTelephoneNumbers.Count > 0)
				obj["TelephoneNumbers"] = new JArray(mTelephoneNumbers);
			if (mFacsimileNumbers.Count > 0)
				obj["FacsimileNumbers"] = new JArray(mFacsimileNumbers);
			if (mElectronicMailAddresses.Count > 0)
				obj["ElectronicMailAddresses"] = new JArray(mElectronicMailAddresses);
			if (mMessagingIDs.Count > 0)
				obj["MessagingIDs"] = new JArray(mMessagingIDs);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPagerNumber = extractString(obj["PagerNumber"]);
			mWWWHomePageURL = extractString(obj["WWWHomePageURL"]);
			if (obj["TelephoneNumbers"] is JArray telephonenumbers)
				mTelephoneNumbers.AddRange(telephonenumbers.Select(x => x.ToString()));
			if (obj["FacsimileNumbers"] is JArray facsimilenumbers)
				mFacsimileNumbers.AddRange(facsimilenumbers.Select(x => x.ToString()));
			if (obj["ElectronicMailAddresses"] is JArray electronicmailaddresses)
				mElectronicMailAddresses.AddRange(electronicmailaddresses.Select(x => x.ToString()));
			if (obj["MessagingIDs"] is JArray messagingids)
				mMessagingIDs.AddRange(messagingids.Select(x => x.ToString()));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mPagerNumber))
				xml.SetAttribute("PagerNumber", mPagerNumber);
			if (!string.IsNullOrEmpty(mWWWHomePageURL))
				xml.SetAttribute("WWWHomePageURL", mWWWHomePageURL);
			// Each list is joined into one space-separated attribute, with inner spaces as %20;
			// for example, ["12 34"] gives 12%2034.
			if (mTelephoneNumbers.Count > 0)
				xml.SetAttribute("TelephoneNumbers", string.Join(" ", mTelephoneNumbers.Select(x => x.Replace(" ", "%20"))));
			if (mFacsimileNumbers.Count > 0)
				xml.SetAttribute("FacsimileNumbers", string.Join(" ", mFacsimileNumbers.Select(x => x.Replace(" ", "%20"))));
			if (mElectronicMailAddresses.Count > 0)
				xml.SetAttribute("ElectronicMailAddresses", string.Join(" ", mElectronicMailAddresses.Select(x => x.Replace(" ", "%20"))));
			if (mMessagingIDs.Count > 0)
				xml.SetAttribute("MessagingIDs", string.Join(" ", mMessagingIDs.Select(x => x.Replace(" ", "%20"))));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("PagerNumber"))
				mPagerNumber = xml.GetAttribute("PagerNumber");
			if (xml.HasAttribute("WWWHomePageURL"))
				mWWWHomePageURL = xml.GetAttribute("WWWHomePageURL");
			// Each list is split on spaces and %20 turned back into a space; the entries are
			// appended to what the list already holds.
			if (xml.HasAttribute("TelephoneNumbers"))
				mTelephoneNumbers.AddRange(xml.GetAttribute("TelephoneNumbers").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
			if (xml.HasAttribute("FacsimileNumbers"))
				mFacsimileNumbers.AddRange(xml.GetAttribute("FacsimileNumbers").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
			if (xml.HasAttribute("ElectronicMailAddresses"))
				mElectronicMailAddresses.AddRange(xml.GetAttribute("ElectronicMailAddresses").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
			if (xml.HasAttribute("MessagingIDs"))
				mMessagingIDs.AddRange(xml.GetAttribute("MessagingIDs").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace("%20", " ")));
		}
	}
	public partial class IfcApplication
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The developer is nested as an object, with this application as host.
			GeometryStep.SetJson(obj, "ApplicationDeveloper", mApplicationDeveloper, this, options);
			if (!string.IsNullOrEmpty(mVersion))
				obj["Version"] = mVersion;
			if (!string.IsNullOrEmpty(mApplicationFullName))
				obj["ApplicationFullName"] = mApplicationFullName;
			if (!string.IsNullOrEmpty(mApplicationIdentifier))
				obj["ApplicationIdentifier"] = mApplicationIdentifier;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A token that is not a JSON object becomes null through the as cast.
			mApplicationDeveloper = mDatabase.ParseJsonObject<IfcOrganization>(obj["ApplicationDeveloper"] as JObject);
			mVersion = extractString(obj["Version"]);
			mApplicationFullName = extractString(obj["ApplicationFullName"]);
			mApplicationIdentifier = extractString(obj["ApplicationIdentifier"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ApplicationDeveloper", mApplicationDeveloper, this, processed);
			if (!string.IsNullOrEmpty(mVersion))
				xml.SetAttribute("Version", mVersion);
			if (!string.IsNullOrEmpty(mApplicationFullName))
				xml.SetAttribute("ApplicationFullName", mApplicationFullName);
			if (!string.IsNullOrEmpty(mApplicationIdentifier))
				xml.SetAttribute("ApplicationIdentifier", mApplicationIdentifier);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mApplicationDeveloper = GeometryStep.ReadXml<IfcOrganization>(mDatabase, xml, "ApplicationDeveloper");
			if (xml.HasAttribute("Version"))
				mVersion = xml.GetAttribute("Version");
			if (xml.HasAttribute("ApplicationFullName"))
				mApplicationFullName = xml.GetAttribute("ApplicationFullName");
			if (xml.HasAttribute("ApplicationIdentifier"))
				mApplicationIdentifier = xml.GetAttribute("ApplicationIdentifier");
		}
	}
	public partial class IfcOwnerHistory
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "OwningUser", mOwningUser, this, options);
			GeometryStep.SetJson(obj, "OwningApplication", mOwningApplication, this, options);
			// The change action is always written by name, and the creation date as its integer
			// seconds unless it equals int.MinValue. State, last-modified date and the
			// last-modifying pair are not written in this form.
			obj["ChangeAction"] = mChangeAction.ToString();
			if (mCreationDate != int.MinValue)
				obj["CreationDate"] = mCreationDate;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mOwningUser = mDatabase.ParseJsonObject<IfcPersonAndOrganization>(obj["OwningUser"] as JObject);
			mOwningApplication = mDatabase.ParseJsonObject<IfcApplication>(obj["OwningApplication"] as JObject);
			// A missing or unknown change action leaves NOCHANGE, the zero member.
			Enum.TryParse(extractString(obj["ChangeAction"]), true, out mChangeAction);
			// The creation date is read only when the key exists, and Value<int> converts the
			// token to seconds.
			if (obj["CreationDate"] != null)
				mCreationDate = obj["CreationDate"].Value<int>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "OwningUser", mOwningUser, this, processed);
			GeometryStep.AppendXml(xml, "OwningApplication", mOwningApplication, this, processed);
			// Lower-case name; ReadXml parses it ignoring case.
			xml.SetAttribute("ChangeAction", mChangeAction.ToString().ToLower());
			if (mCreationDate != int.MinValue)
				xml.SetAttribute("CreationDate", mCreationDate.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mOwningUser = GeometryStep.ReadXml<IfcPersonAndOrganization>(mDatabase, xml, "OwningUser");
			mOwningApplication = GeometryStep.ReadXml<IfcApplication>(mDatabase, xml, "OwningApplication");
			Enum.TryParse(xml.GetAttribute("ChangeAction"), true, out mChangeAction);
			// int.Parse throws a FormatException when the attribute text is not an integer.
			if (xml.HasAttribute("CreationDate"))
				mCreationDate = int.Parse(xml.GetAttribute("CreationDate"));
		}
	}
	#endregion

	#region JSON and XML of lists, selects and predefined sets
	public partial class IfcTimePeriod
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each time is written only when non-empty.
			if (!string.IsNullOrEmpty(mStartTime))
				obj["StartTime"] = mStartTime;
			if (!string.IsNullOrEmpty(mEndTime))
				obj["EndTime"] = mEndTime;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mStartTime = extractString(obj["StartTime"]);
			mEndTime = extractString(obj["EndTime"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mStartTime))
				xml.SetAttribute("StartTime", mStartTime);
			if (!string.IsNullOrEmpty(mEndTime))
				xml.SetAttribute("EndTime", mEndTime);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute keeps the current value.
			if (xml.HasAttribute("StartTime"))
				mStartTime = xml.GetAttribute("StartTime");
			if (xml.HasAttribute("EndTime"))
				mEndTime = xml.GetAttribute("EndTime");
		}
	}
	public partial class IfcAppliedValue
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			// An entity value is nested as an object, and a plain IfcValue goes through
			// ParserIfc.ValueJson. When the value is neither, nothing is written.
			if (mAppliedValue is BaseClassIfc)
				GeometryStep.SetJson(obj, "AppliedValue", mAppliedValue as IBaseClassIfc, this, options);
			else if (mAppliedValue is IfcValue)
				obj["AppliedValue"] = ParserIfc.ValueJson(mAppliedValue as IfcValue);
			GeometryStep.SetJson(obj, "UnitBasis", mUnitBasis, this, options);
			// Unset dates are left out. Set ones use the STEP date text without quotes,
			// yyyy-MM-dd.
			if (mApplicableDate != DateTime.MinValue)
				obj["ApplicableDate"] = date(mApplicableDate).Trim('\'');
			if (mFixedUntilDate != DateTime.MinValue)
				obj["FixedUntilDate"] = date(mFixedUntilDate).Trim('\'');
			if (!string.IsNullOrEmpty(mCategory))
				obj["Category"] = mCategory;
			if (!string.IsNullOrEmpty(mCondition))
				obj["Condition"] = mCondition;
			// The operator is always written, NONE included.
			obj["ArithmeticOperator"] = mArithmeticOperator.ToString();
			GeometryStep.SetJson(obj, "Components", mComponents, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			// A JSON object with a value key is read as a simple value, and any other object as an
			// entity. The result is cast to the select and becomes null if it is neither.
			if (obj["AppliedValue"] is JObject appliedvalue)
				mAppliedValue = (appliedvalue["value"] != null ? ParserIfc.ParseValueJson(appliedvalue) as object : mDatabase.ParseJsonObject<BaseClassIfc>(appliedvalue)) as IfcAppliedValueSelect;
			mUnitBasis = mDatabase.ParseJsonObject<IfcMeasureWithUnit>(obj["UnitBasis"] as JObject);
			// parseDate maps null or empty text to DateTime.MinValue.
			mApplicableDate = parseDate(extractString(obj["ApplicableDate"]));
			mFixedUntilDate = parseDate(extractString(obj["FixedUntilDate"]));
			mCategory = extractString(obj["Category"]);
			mCondition = extractString(obj["Condition"]);
			// NONE is the zero member, so a failed parse also gives NONE.
			Enum.TryParse(extractString(obj["ArithmeticOperator"]), true, out mArithmeticOperator);
			mComponents.AddRange(GeometryStep.ParseJson<IfcAppliedValue>(mDatabase, obj["Components"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			// Entities are appended as child elements. Anything else is handed to
			// ParserIfc.AppendValueXml as an IfcValue.
			if (mAppliedValue is BaseClassIfc)
				GeometryStep.AppendXml(xml, "AppliedValue", mAppliedValue as IBaseClassIfc, this, processed);
			else
				ParserIfc.AppendValueXml(xml, "AppliedValue", mAppliedValue as IfcValue);
			GeometryStep.AppendXml(xml, "UnitBasis", mUnitBasis, this, processed);
			if (mApplicableDate != DateTime.MinValue)
				xml.SetAttribute("ApplicableDate", date(mApplicableDate).Trim('\''));
			if (mFixedUntilDate != DateTime.MinValue)
				xml.SetAttribute("FixedUntilDate", date(mFixedUntilDate).Trim('\''));
			if (!string.IsNullOrEmpty(mCategory))
				xml.SetAttribute("Category", mCategory);
			if (!string.IsNullOrEmpty(mCondition))
				xml.SetAttribute("Condition", mCondition);
			xml.SetAttribute("ArithmeticOperator", mArithmeticOperator.ToString().ToLower());
			GeometryStep.AppendXml(xml, "Components", mComponents, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			// The first child element named AppliedValue decides which kind of value is read.
			XmlElement appliedvalue = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "AppliedValue");
			// A child with an xsi type but no id, no ref and no child elements is read as a simple
			// value. Otherwise it is read as an entity by name, and either result is cast to the
			// select.
			if (appliedvalue != null)
				mAppliedValue = (appliedvalue.HasAttribute("type", BaseClassIfc.mXsiNamespace) && !appliedvalue.HasAttribute("id") && !appliedvalue.HasAttribute("ref") && appliedvalue.ChildNodes.OfType<XmlElement>().Count() == 0 ? ParserIfc.ReadValueXml(xml, appliedvalue) as object : GeometryStep.ReadXml<BaseClassIfc>(mDatabase, xml, "AppliedValue")) as IfcAppliedValueSelect;
			mUnitBasis = GeometryStep.ReadXml<IfcMeasureWithUnit>(mDatabase, xml, "UnitBasis");
			// GetAttribute returns an empty string for a missing attribute, which parseDate turns
			// into DateTime.MinValue.
			mApplicableDate = parseDate(xml.GetAttribute("ApplicableDate"));
			mFixedUntilDate = parseDate(xml.GetAttribute("FixedUntilDate"));
			if (xml.HasAttribute("Category"))
				mCategory = xml.GetAttribute("Category");
			if (xml.HasAttribute("Condition"))
				mCondition = xml.GetAttribute("Condition");
			// A missing operator parses as NONE, the zero member.
			Enum.TryParse(xml.GetAttribute("ArithmeticOperator"), true, out mArithmeticOperator);
			// Components read from XML are appended to any already held.
			mComponents.AddRange(GeometryStep.ReadXmlList<IfcAppliedValue>(mDatabase, xml, "Components"));
		}
	}
	#endregion
}
