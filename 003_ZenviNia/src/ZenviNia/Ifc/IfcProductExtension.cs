using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	public enum IfcElementCompositionEnum { NOTDEFINED, COMPLEX, ELEMENT, PARTIAL };
	public enum IfcInternalOrExternalEnum { NOTDEFINED, INTERNAL, EXTERNAL, EXTERNAL_EARTH, EXTERNAL_WATER, EXTERNAL_FIRE };
	public enum IfcPhysicalOrVirtualEnum { NOTDEFINED, PHYSICAL, VIRTUAL };
	public enum IfcConnectionTypeEnum { NOTDEFINED, ATPATH, ATSTART, ATEND };
	public enum IfcSpaceTypeEnum { NOTDEFINED, USERDEFINED, SPACE, PARKING, GFA, INTERNAL, EXTERNAL, BERTH };
	public enum IfcSpatialZoneTypeEnum { NOTDEFINED, USERDEFINED, CONSTRUCTION, FIRESAFETY, LIGHTING, OCCUPANCY, SECURITY, THERMAL, TRANSPORT, VENTILATION, INTERFERENCE, RESERVATION };
	public enum IfcExternalSpatialElementTypeEnum { NOTDEFINED, USERDEFINED, EXTERNAL, EXTERNAL_EARTH, EXTERNAL_WATER, EXTERNAL_FIRE };
	public enum IfcOpeningElementTypeEnum { NOTDEFINED, USERDEFINED, OPENING, RECESS };
	public enum IfcProjectionElementTypeEnum { NOTDEFINED, USERDEFINED, BLISTER, DEVIATOR };
	public enum IfcVoidingFeatureTypeEnum { NOTDEFINED, USERDEFINED, CUTOUT, NOTCH, HOLE, MITER, CHAMFER, EDGE };
	public enum IfcBuiltSystemTypeEnum { NOTDEFINED, USERDEFINED, EROSIONPREVENTION, FENESTRATION, FOUNDATION, LOADBEARING, OUTERSHELL, PRESTRESSING, REINFORCING, SHADING, TRANSPORT };
	public enum IfcDistributionSystemEnum { NOTDEFINED, USERDEFINED, AIRCONDITIONING, AUDIOVISUAL, CHEMICAL, CHILLEDWATER, COMMUNICATION, COMPRESSEDAIR, CONDENSERWATER, CONTROL, CONVEYING, DATA, DISPOSAL, DOMESTICCOLDWATER, DOMESTICHOTWATER, DRAINAGE, EARTHING, ELECTRICAL, ELECTROACOUSTIC, EXHAUST, FIREPROTECTION, FUEL, GAS, HAZARDOUS, HEATING, LIGHTING, LIGHTNINGPROTECTION, MUNICIPALSOLIDWASTE, OIL, OPERATIONAL, POWERGENERATION, RAINWATER, REFRIGERATION, SECURITY, SEWAGE, SIGNAL, STORMWATER, TELEPHONE, TV, VACUUM, VENT, VENTILATION, WASTEWATER, WATERSUPPLY, CATENARY_SYSTEM, FIXEDTRANSMISSIONNETWORK, MOBILENETWORK, OVERHEAD_CONTACTLINE_SYSTEM, RAILWAYDETECTION, RAILWAYSIGNALLING, RETURN_CIRCUIT, MONITORINGSYSTEM, OPERATIONALTELEPHONYSYSTEM, ELECTRICAL_TRAIN_CONTROL };
	public enum IfcDistributionPortTypeEnum { NOTDEFINED, USERDEFINED, CABLE, CABLECARRIER, DUCT, PIPE, WIRELESS };
	public enum IfcFlowDirectionEnum { NOTDEFINED, SOURCE, SINK, SOURCEANDSINK };
	public enum IfcFacilityUsageEnum { NOTDEFINED, USERDEFINED, LATERAL, REGION, VERTICAL, LONGITUDINAL };
	public enum IfcSequenceEnum { NOTDEFINED, USERDEFINED, START_START, START_FINISH, FINISH_START, FINISH_FINISH };
	public enum IfcSpatialStructureElementTypeEnum { NOTDEFINED, USERDEFINED };

	#region Product
	/// <summary>
	/// A product: an object with a placement and a shape. The placement lists the product in
	/// PlacesObject and the shape in ShapeOfProduct.
	/// </summary>
	[Serializable]
	public abstract partial class IfcProduct : IfcObject, IfcProductSelect, IfcSpatialReferenceSelect
	{
		private IfcObjectPlacement mObjectPlacement = null;
		private IfcProductDefinitionShape mRepresentation = null;
		internal SET<IfcRelAssignsToProduct> mReferencedBy = new SET<IfcRelAssignsToProduct>();
		internal SET<IfcRelPositions> mPositionedRelativeTo = new SET<IfcRelPositions>();
		internal SET<IfcRelReferencedInSpatialStructure> mReferencedInStructures = new SET<IfcRelReferencedInSpatialStructure>();
		private IfcRelContainedInSpatialStructure mContainedInStructure = null;

		public IfcObjectPlacement ObjectPlacement
		{
			get { return mObjectPlacement; }
			set
			{
				if (mObjectPlacement == value)
					return;
				if (mObjectPlacement != null)
					mObjectPlacement.mPlacesObject.Remove(this);
				mObjectPlacement = value;
				if (value != null && !value.mPlacesObject.Contains(this))
					value.mPlacesObject.Add(this);
			}
		}
		public IfcProductDefinitionShape Representation
		{
			get { return mRepresentation; }
			set
			{
				if (mRepresentation == value)
					return;
				if (mRepresentation != null)
					mRepresentation.mShapeOfProduct.Remove(this);
				mRepresentation = value;
				if (value != null && !value.mShapeOfProduct.Contains(this))
					value.mShapeOfProduct.Add(this);
			}
		}
		public SET<IfcRelAssignsToProduct> ReferencedBy { get { return mReferencedBy; } }
		public SET<IfcRelPositions> PositionedRelativeTo { get { return mPositionedRelativeTo; } }
		public SET<IfcRelReferencedInSpatialStructure> ReferencedInStructures { get { return mReferencedInStructures; } }
		/// <summary>
		/// The containing relationship; IfcRelContainedInSpatialStructure keeps it when products
		/// join or leave its RelatedElements.
		/// </summary>
		public IfcRelContainedInSpatialStructure ContainedInStructure { get { return mContainedInStructure; } set { mContainedInStructure = value; } }

		protected IfcProduct() : base() { }
		protected IfcProduct(DatabaseIfc db) : base(db) { }
		protected IfcProduct(DatabaseIfc db, IfcProduct p, DuplicateOptions options) : base(db, p, options)
		{
			if (p.mObjectPlacement != null)
				ObjectPlacement = db.Factory.Duplicate(p.mObjectPlacement, options);
			if (p.mRepresentation != null)
				Representation = db.Factory.Duplicate(p.mRepresentation, options);
			if (options.DuplicateHost && p.mContainedInStructure != null)
			{
				IfcSpatialElement host = db.Factory.Duplicate(p.mContainedInStructure.RelatingStructure, new DuplicateOptions(options) { DuplicateDownstream = false });
				host.AddElement(this);
			}
		}
		protected IfcProduct(IfcObjectPlacement placement) : base(placement.Database) { ObjectPlacement = placement; }
		/// <summary>
		/// A spatial host contains the product; any other host aggregates it. Without a placement
		/// the product is placed at its host's origin.
		/// </summary>
		protected IfcProduct(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host.Database)
		{
			if (host is IfcSpatialElement spatial)
				spatial.AddElement(this);
			else
				host.AddAggregated(this);
			if (placement == null && host is IfcProduct hostProduct && hostProduct.ObjectPlacement != null)
				placement = new IfcLocalPlacement(hostProduct.ObjectPlacement, mDatabase.Factory.XYPlanePlacement);
			ObjectPlacement = placement;
			Representation = representation;
		}

		/// <summary>
		/// The host holding this product: its spatial container, else its aggregating product.
		/// </summary>
		internal IfcProduct getHost()
		{
			if (mContainedInStructure != null)
				return mContainedInStructure.RelatingStructure;
			return mDecomposes == null ? null : mDecomposes.RelatingObject as IfcProduct;
		}
		/// <summary>
		/// Adds a product below this one: contained by a spatial element, aggregated otherwise.
		/// </summary>
		public virtual bool AddElement(IfcProduct product)
		{
			return AddAggregated(product);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (mObjectPlacement == null ? ",$" : ",#" + mObjectPlacement.StepId) + (mRepresentation == null ? ",$" : ",#" + mRepresentation.StepId);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			ObjectPlacement = IfcRelationship.link<IfcObjectPlacement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			Representation = IfcRelationship.link<IfcProductDefinitionShape>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
		/// <summary>
		/// Writes an enumeration value as STEP text, e.g. ".NOTDEFINED.".
		/// </summary>
		internal static string enumValue<T>(T value) where T : struct { return "." + value.ToString() + "."; }
		/// <summary>
		/// Reads an enumeration value; an unset or unknown value gives the default.
		/// </summary>
		internal static T parseEnum<T>(string str, ref int pos, int len, T defaultValue) where T : struct
		{
			string s = ParserSTEP.StripField(str, ref pos, len).Trim().Replace(".", "");
			T result;
			if (Enum.TryParse<T>(s, true, out result))
				return result;
			return defaultValue;
		}
	}

	public abstract partial class IfcSpatialElement
	{
		/// <summary>
		/// Elements are contained, spatial elements aggregated. All contained products share the
		/// first containment relationship.
		/// </summary>
		public override bool AddElement(IfcProduct product)
		{
			if (product == null || product == this)
				return false;
			if (product is IfcSpatialElement && !(product is IfcSpatialZone) && !(product is IfcExternalSpatialElement))
				return AddAggregated(product);
			if (mContainsElements.Count == 0)
			{
				new IfcRelContainedInSpatialStructure(product, this);
				return true;
			}
			IfcRelContainedInSpatialStructure rel = mContainsElements.First();
			if (rel.mRelatedElements.Contains(product))
				return false;
			rel.RelatedElements.Add(product);
			return true;
		}
	}
	#endregion

	#region Spatial structure
	/// <summary>
	/// A spatial structure element: IFC2x3 makes CompositionType mandatory; IFC4 has it optional.
	/// </summary>
	[Serializable]
	public abstract partial class IfcSpatialStructureElement : IfcSpatialElement
	{
		private IfcElementCompositionEnum mCompositionType = IfcElementCompositionEnum.ELEMENT;
		public IfcElementCompositionEnum CompositionType { get { return mCompositionType; } set { mCompositionType = value; } }

		protected IfcSpatialStructureElement() : base() { }
		protected IfcSpatialStructureElement(DatabaseIfc db) : base(db) { }
		protected IfcSpatialStructureElement(DatabaseIfc db, IfcSpatialStructureElement e, DuplicateOptions options) : base(db, e, options) { mCompositionType = e.mCompositionType; }
		protected IfcSpatialStructureElement(IfcSpatialElement host, string name) : base(host, name) { }
		protected IfcSpatialStructureElement(IfcObjectPlacement placement) : base(placement) { }
		protected IfcSpatialStructureElement(IfcProject host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		protected IfcSpatialStructureElement(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mCompositionType == IfcElementCompositionEnum.NOTDEFINED)
				return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? ",.ELEMENT." : ",$");
			return base.BuildStringSTEP(release) + "," + enumValue(mCompositionType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mCompositionType = parseEnum(str, ref pos, len, IfcElementCompositionEnum.NOTDEFINED);
		}
	}

	[Serializable]
	public partial class IfcSite : IfcSpatialStructureElement
	{
		internal List<int> mRefLatitude = null, mRefLongitude = null;
		internal double mRefElevation = double.NaN;
		private string mLandTitleNumber = "";
		private IfcPostalAddress mSiteAddress = null;

		/// <summary>
		/// Degrees, minutes, seconds, millionths of seconds (IfcCompoundPlaneAngleMeasure).
		/// </summary>
		public IfcCompoundPlaneAngleMeasure RefLatitude { get { return mRefLatitude == null ? null : new IfcCompoundPlaneAngleMeasure(mRefLatitude); } set { mRefLatitude = value == null ? null : value.ToSTEPList(); } }
		public IfcCompoundPlaneAngleMeasure RefLongitude { get { return mRefLongitude == null ? null : new IfcCompoundPlaneAngleMeasure(mRefLongitude); } set { mRefLongitude = value == null ? null : value.ToSTEPList(); } }
		public double RefElevation { get { return mRefElevation; } set { mRefElevation = value; } }
		public string LandTitleNumber { get { return mLandTitleNumber; } set { mLandTitleNumber = value ?? ""; } }
		public IfcPostalAddress SiteAddress { get { return mSiteAddress; } set { mSiteAddress = value; } }

		public IfcSite() : base() { }
		internal IfcSite(DatabaseIfc db, IfcSite s, DuplicateOptions options) : base(db, s, options)
		{
			mRefLatitude = s.mRefLatitude == null ? null : new List<int>(s.mRefLatitude);
			mRefLongitude = s.mRefLongitude == null ? null : new List<int>(s.mRefLongitude);
			mRefElevation = s.mRefElevation;
			mLandTitleNumber = s.mLandTitleNumber;
			if (s.mSiteAddress != null)
				SiteAddress = db.Factory.Duplicate(s.mSiteAddress, options);
		}
		public IfcSite(DatabaseIfc db, string name) : base(db.Factory.RootPlacement) { Name = name; }
		public IfcSite(IfcProject host, string name) : base(host, name, null, null) { }
		public IfcSite(IfcSite host, string name) : base(host, name) { }
		public IfcSite(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return host is IfcSite site ? new IfcSite(site, Name) : new IfcSite(host.Database, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (mRefLatitude == null ? ",$" : ",(" + string.Join(",", mRefLatitude) + ")") + (mRefLongitude == null ? ",$" : ",(" + string.Join(",", mRefLongitude) + ")") +
				(double.IsNaN(mRefElevation) ? ",$" : "," + formatLength(mRefElevation)) + IfcTypeProcess.optionalString(mLandTitleNumber) + (mSiteAddress == null ? ",$" : ",#" + mSiteAddress.StepId);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			List<int> latitude = ParserSTEP.StripListInt(str, ref pos, len);
			mRefLatitude = latitude.Count == 0 ? null : latitude;
			List<int> longitude = ParserSTEP.StripListInt(str, ref pos, len);
			mRefLongitude = longitude.Count == 0 ? null : longitude;
			mRefElevation = ParserSTEP.StripDouble(str, ref pos, len);
			mLandTitleNumber = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mSiteAddress = IfcRelationship.link<IfcPostalAddress>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcBuilding : IfcFacility
	{
		internal double mElevationOfRefHeight = double.NaN, mElevationOfTerrain = double.NaN;
		private IfcPostalAddress mBuildingAddress = null;

		public double ElevationOfRefHeight { get { return mElevationOfRefHeight; } set { mElevationOfRefHeight = value; } }
		public double ElevationOfTerrain { get { return mElevationOfTerrain; } set { mElevationOfTerrain = value; } }
		public IfcPostalAddress BuildingAddress { get { return mBuildingAddress; } set { mBuildingAddress = value; } }

		internal IfcBuilding() : base() { }
		internal IfcBuilding(DatabaseIfc db, IfcBuilding b, DuplicateOptions options) : base(db, b, options)
		{
			mElevationOfRefHeight = b.mElevationOfRefHeight;
			mElevationOfTerrain = b.mElevationOfTerrain;
			if (b.mBuildingAddress != null)
				BuildingAddress = db.Factory.Duplicate(b.mBuildingAddress, options);
		}
		public IfcBuilding(DatabaseIfc db, string name) : base(db.Factory.RootPlacement) { Name = name; }
		public IfcBuilding(IfcSpatialElement host, string name) : base(host, name) { }
		public IfcBuilding(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcBuilding(host, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (double.IsNaN(mElevationOfRefHeight) ? ",$" : "," + formatLength(mElevationOfRefHeight)) +
				(double.IsNaN(mElevationOfTerrain) ? ",$" : "," + formatLength(mElevationOfTerrain)) + (mBuildingAddress == null ? ",$" : ",#" + mBuildingAddress.StepId);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mElevationOfRefHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mElevationOfTerrain = ParserSTEP.StripDouble(str, ref pos, len);
			mBuildingAddress = IfcRelationship.link<IfcPostalAddress>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcBuildingStorey : IfcSpatialStructureElement
	{
		internal double mElevation = double.NaN;
		public double Elevation { get { return mElevation; } set { mElevation = value; } }

		internal IfcBuildingStorey() : base() { }
		internal IfcBuildingStorey(DatabaseIfc db, IfcBuildingStorey s, DuplicateOptions options) : base(db, s, options) { mElevation = s.mElevation; }
		/// <summary>
		/// The storey is aggregated under the host and placed at its elevation above the host.
		/// </summary>
		public IfcBuildingStorey(IfcSpatialElement host, string name, double elevation) : base(host, name)
		{
			mElevation = elevation;
			if (Math.Abs(elevation) > mDatabase.Tolerance)
				ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, 0, 0, elevation)));
		}
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcBuildingStorey(host, Name, mElevation); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (double.IsNaN(mElevation) ? ",$" : "," + formatLength(mElevation));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mElevation = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>
	/// A space: IFC2x3 writes InteriorOrExteriorSpace where IFC4 writes PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSpace : IfcSpatialStructureElement
	{
		private IfcSpaceTypeEnum mPredefinedType = IfcSpaceTypeEnum.NOTDEFINED;
		private IfcInternalOrExternalEnum mInteriorOrExteriorSpace = IfcInternalOrExternalEnum.NOTDEFINED;
		internal double mElevationWithFlooring = double.NaN;
		internal SET<IfcRelSpaceBoundary> mBoundedBy = new SET<IfcRelSpaceBoundary>();
		internal SET<IfcRelCoversSpaces> mHasCoverings = new SET<IfcRelCoversSpaces>();

		public IfcSpaceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcInternalOrExternalEnum InteriorOrExteriorSpace { get { return mInteriorOrExteriorSpace; } set { mInteriorOrExteriorSpace = value; } }
		public double ElevationWithFlooring { get { return mElevationWithFlooring; } set { mElevationWithFlooring = value; } }
		public SET<IfcRelSpaceBoundary> BoundedBy { get { return mBoundedBy; } }
		public SET<IfcRelCoversSpaces> HasCoverings { get { return mHasCoverings; } }

		internal IfcSpace() : base() { }
		internal IfcSpace(DatabaseIfc db, IfcSpace s, DuplicateOptions options) : base(db, s, options) { mPredefinedType = s.mPredefinedType; mInteriorOrExteriorSpace = s.mInteriorOrExteriorSpace; mElevationWithFlooring = s.mElevationWithFlooring; }
		public IfcSpace(IfcSpatialElement host, string name) : base(host, name) { }
		public IfcSpace(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcSpace(host, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string elevation = double.IsNaN(mElevationWithFlooring) ? ",$" : "," + formatLength(mElevationWithFlooring);
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + "," + enumValue(mInteriorOrExteriorSpace == IfcInternalOrExternalEnum.NOTDEFINED ? IfcInternalOrExternalEnum.INTERNAL : mInteriorOrExteriorSpace) + elevation;
			return base.BuildStringSTEP(release) + (mPredefinedType == IfcSpaceTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType)) + elevation;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
				mInteriorOrExteriorSpace = parseEnum(str, ref pos, len, IfcInternalOrExternalEnum.NOTDEFINED);
			else
				mPredefinedType = parseEnum(str, ref pos, len, IfcSpaceTypeEnum.NOTDEFINED);
			mElevationWithFlooring = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcSpatialZone : IfcSpatialElement
	{
		private IfcSpatialZoneTypeEnum mPredefinedType = IfcSpatialZoneTypeEnum.NOTDEFINED;
		public IfcSpatialZoneTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSpatialZone() : base() { }
		internal IfcSpatialZone(DatabaseIfc db, IfcSpatialZone z, DuplicateOptions options) : base(db, z, options) { mPredefinedType = z.mPredefinedType; }
		public IfcSpatialZone(IfcSpatialElement host, string name) : base(host, name, null, null) { }
		public IfcSpatialZone(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcSpatialZone(host, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return "";
			return base.BuildStringSTEP(release) + (mPredefinedType == IfcSpatialZoneTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = parseEnum(str, ref pos, len, IfcSpatialZoneTypeEnum.NOTDEFINED);
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcExternalSpatialElement : IfcSpatialElement
	{
		private IfcExternalSpatialElementTypeEnum mPredefinedType = IfcExternalSpatialElementTypeEnum.NOTDEFINED;
		internal SET<IfcRelSpaceBoundary> mBoundedBy = new SET<IfcRelSpaceBoundary>();
		public IfcExternalSpatialElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public SET<IfcRelSpaceBoundary> BoundedBy { get { return mBoundedBy; } }

		internal IfcExternalSpatialElement() : base() { }
		internal IfcExternalSpatialElement(DatabaseIfc db, IfcExternalSpatialElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcExternalSpatialElement(IfcSpatialElement host, string name) : base(host, name) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcExternalSpatialElement(host, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return "";
			return base.BuildStringSTEP(release) + (mPredefinedType == IfcExternalSpatialElementTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = parseEnum(str, ref pos, len, IfcExternalSpatialElementTypeEnum.NOTDEFINED);
		}
	}

	/// <summary>
	/// IFC4X3 facility: a building, bridge, road, railway or marine facility. Releases before
	/// IFC4X3 know only the building, which then writes directly below the spatial structure.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcFacility : IfcSpatialStructureElement
	{
		internal IfcFacility() : base() { }
		public IfcFacility(DatabaseIfc db) : base(db.Factory.RootPlacement) { }
		internal IfcFacility(DatabaseIfc db, IfcFacility f, DuplicateOptions options) : base(db, f, options) { }
		protected IfcFacility(IfcObjectPlacement placement) : base(placement) { }
		public IfcFacility(IfcSpatialElement host, string name) : base(host, name) { }
		public IfcFacility(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcFacility(host, Name); }
	}

	/// <summary>
	/// IFC4X3 facility part, with the usage of the part; the kind of part is the subtype's
	/// PredefinedType. Earlier releases write it as a building storey.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public abstract partial class IfcFacilityPart : IfcSpatialStructureElement
	{
		private IfcFacilityUsageEnum mUsageType = IfcFacilityUsageEnum.NOTDEFINED;
		public IfcFacilityUsageEnum UsageType { get { return mUsageType; } set { mUsageType = value; } }

		protected IfcFacilityPart() : base() { }
		protected IfcFacilityPart(DatabaseIfc db) : base(db.Factory.RootPlacement) { }
		protected IfcFacilityPart(DatabaseIfc db, IfcFacilityPart p, DuplicateOptions options) : base(db, p, options) { mUsageType = p.mUsageType; }
		protected IfcFacilityPart(IfcSpatialElement host, string name) : base(host, name) { }

		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcBuildingStorey" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Earlier releases write the part as a storey without elevation.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + ",$";
			return base.BuildStringSTEP(release) + "," + enumValue(mUsageType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUsageType = parseEnum(str, ref pos, len, IfcFacilityUsageEnum.NOTDEFINED);
		}
	}

	[Serializable]
	public abstract partial class IfcSpatialElementType : IfcTypeProduct
	{
		private string mElementType = "";
		public string ElementType { get { return mElementType; } set { mElementType = value ?? ""; } }

		protected IfcSpatialElementType() : base() { }
		protected IfcSpatialElementType(DatabaseIfc db) : base(db) { }
		protected IfcSpatialElementType(DatabaseIfc db, IfcSpatialElementType t, DuplicateOptions options) : base(db, t, options) { mElementType = t.mElementType; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mElementType); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mElementType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public abstract partial class IfcSpatialStructureElementType : IfcSpatialElementType
	{
		protected IfcSpatialStructureElementType() : base() { }
		protected IfcSpatialStructureElementType(DatabaseIfc db) : base(db) { }
		protected IfcSpatialStructureElementType(DatabaseIfc db, IfcSpatialStructureElementType t, DuplicateOptions options) : base(db, t, options) { }
	}

	/// <summary>
	/// Space type: IFC4 adds LongName after PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSpaceType : IfcSpatialStructureElementType
	{
		private IfcSpaceTypeEnum mPredefinedType = IfcSpaceTypeEnum.NOTDEFINED;
		private string mLongName = "";
		public IfcSpaceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }

		internal IfcSpaceType() : base() { }
		internal IfcSpaceType(DatabaseIfc db, IfcSpaceType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mLongName = t.mLongName; }
		public IfcSpaceType(DatabaseIfc db, string name, IfcSpaceTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			IfcSpaceTypeEnum type = release < ReleaseVersion.IFC4 && mPredefinedType > IfcSpaceTypeEnum.SPACE ? IfcSpaceTypeEnum.USERDEFINED : mPredefinedType;
			return base.BuildStringSTEP(release) + "," + enumValue(type) + (release < ReleaseVersion.IFC4 ? "" : IfcTypeProcess.optionalString(mLongName));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = parseEnum(str, ref pos, len, IfcSpaceTypeEnum.NOTDEFINED);
			if (release >= ReleaseVersion.IFC4)
				mLongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	#endregion

	#region Elements
	/// <summary>
	/// A physical element: its tag, and the inverse lists of openings, fillings, projections,
	/// connections and coverings.
	/// </summary>
	[Serializable]
	public abstract partial class IfcElement : IfcProduct, IfcInterferenceSelect, IfcStructuralActivityAssignmentSelect
	{
		private string mTag = "";
		internal SET<IfcRelFillsElement> mFillsVoids = new SET<IfcRelFillsElement>();
		internal SET<IfcRelConnectsElements> mConnectedTo = new SET<IfcRelConnectsElements>();
		internal SET<IfcRelInterferesElements> mIsInterferedByElements = new SET<IfcRelInterferesElements>();
		internal SET<IfcRelInterferesElements> mInterferesElements = new SET<IfcRelInterferesElements>();
		internal SET<IfcRelProjectsElement> mHasProjections = new SET<IfcRelProjectsElement>();
		internal SET<IfcRelVoidsElement> mHasOpenings = new SET<IfcRelVoidsElement>();
		internal SET<IfcRelConnectsWithRealizingElements> mIsConnectionRealization = new SET<IfcRelConnectsWithRealizingElements>();
		internal SET<IfcRelSpaceBoundary> mProvidesBoundaries = new SET<IfcRelSpaceBoundary>();
		internal SET<IfcRelConnectsElements> mConnectedFrom = new SET<IfcRelConnectsElements>();
		internal SET<IfcRelCoversBldgElements> mHasCoverings = new SET<IfcRelCoversBldgElements>();
		internal SET<IfcRelConnectsPortToElement> mHasPorts = new SET<IfcRelConnectsPortToElement>();

		public string Tag { get { return mTag; } set { mTag = value ?? ""; } }
		public SET<IfcRelFillsElement> FillsVoids { get { return mFillsVoids; } }
		public SET<IfcRelConnectsElements> ConnectedTo { get { return mConnectedTo; } }
		public SET<IfcRelInterferesElements> IsInterferedByElements { get { return mIsInterferedByElements; } }
		public SET<IfcRelInterferesElements> InterferesElements { get { return mInterferesElements; } }
		public SET<IfcRelProjectsElement> HasProjections { get { return mHasProjections; } }
		public SET<IfcRelVoidsElement> HasOpenings { get { return mHasOpenings; } }
		public SET<IfcRelConnectsWithRealizingElements> IsConnectionRealization { get { return mIsConnectionRealization; } }
		public SET<IfcRelSpaceBoundary> ProvidesBoundaries { get { return mProvidesBoundaries; } }
		public SET<IfcRelConnectsElements> ConnectedFrom { get { return mConnectedFrom; } }
		public SET<IfcRelCoversBldgElements> HasCoverings { get { return mHasCoverings; } }
		public SET<IfcRelConnectsPortToElement> HasPorts { get { return mHasPorts; } }

		protected IfcElement() : base() { }
		protected IfcElement(DatabaseIfc db) : base(db) { }
		protected IfcElement(DatabaseIfc db, IfcElement e, DuplicateOptions options) : base(db, e, options)
		{
			mTag = e.mTag;
			if (!options.DuplicateDownstream)
				return;
			foreach (IfcRelVoidsElement voids in e.mHasOpenings)
			{
				IfcFeatureElementSubtraction opening = db.Factory.Duplicate(voids.RelatedOpeningElement, new DuplicateOptions(options) { DuplicateHost = false });
				new IfcRelVoidsElement(this, opening);
			}
		}
		protected IfcElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcElement(IfcObjectPlacement placement) : base(placement) { }

		/// <summary>
		/// Voids this element by the opening; the opening is placed relative to this element when it
		/// has no placement.
		/// </summary>
		public IfcRelVoidsElement AddOpening(IfcFeatureElementSubtraction opening)
		{
			foreach (IfcRelVoidsElement voids in mHasOpenings)
				if (voids.RelatedOpeningElement == opening)
					return voids;
			return new IfcRelVoidsElement(this, opening);
		}

		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mTag); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public abstract partial class IfcElementType : IfcTypeProduct
	{
		private string mElementType = "";
		public string ElementType { get { return mElementType; } set { mElementType = value ?? ""; } }

		protected IfcElementType() : base() { }
		protected IfcElementType(DatabaseIfc db) : base(db) { }
		protected IfcElementType(DatabaseIfc db, IfcElementType t, DuplicateOptions options) : base(db, t, options) { mElementType = t.mElementType; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mElementType); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mElementType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public abstract partial class IfcFeatureElement : IfcElement
	{
		protected IfcFeatureElement() : base() { }
		protected IfcFeatureElement(DatabaseIfc db) : base(db) { }
		protected IfcFeatureElement(DatabaseIfc db, IfcFeatureElement e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcFeatureElement(IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(placement) { Representation = representation; }
	}

	/// <summary>
	/// A feature that subtracts from an element; the element lists the voiding relationship in
	/// HasOpenings.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFeatureElementSubtraction : IfcFeatureElement
	{
		internal IfcRelVoidsElement mVoidsElement = null;
		public IfcRelVoidsElement VoidsElements { get { return mVoidsElement; } }

		protected IfcFeatureElementSubtraction() : base() { }
		protected IfcFeatureElementSubtraction(DatabaseIfc db) : base(db) { }
		protected IfcFeatureElementSubtraction(DatabaseIfc db, IfcFeatureElementSubtraction e, DuplicateOptions options) : base(db, e, options) { }
		/// <summary>
		/// The feature voids the host and is placed relative to it.
		/// </summary>
		protected IfcFeatureElementSubtraction(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation)
			: base(placement ?? (host.ObjectPlacement == null ? null : new IfcLocalPlacement(host.ObjectPlacement, host.Database.Factory.XYPlanePlacement)), representation)
		{
			new IfcRelVoidsElement(host, this);
		}
	}

	[Serializable]
	public abstract partial class IfcFeatureElementAddition : IfcFeatureElement
	{
		internal IfcRelProjectsElement mProjectsElements = null;
		public IfcRelProjectsElement ProjectsElements { get { return mProjectsElements; } }

		protected IfcFeatureElementAddition() : base() { }
		protected IfcFeatureElementAddition(DatabaseIfc db) : base(db) { }
		protected IfcFeatureElementAddition(DatabaseIfc db, IfcFeatureElementAddition e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcFeatureElementAddition(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(placement, representation) { new IfcRelProjectsElement(host, this); }
	}

	/// <summary>
	/// An opening; the element filling it (door, window) lists the filling relationship in
	/// FillsVoids, the opening in HasFillings. IFC4 adds PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcOpeningElement : IfcFeatureElementSubtraction
	{
		private IfcOpeningElementTypeEnum mPredefinedType = IfcOpeningElementTypeEnum.NOTDEFINED;
		internal SET<IfcRelFillsElement> mHasFillings = new SET<IfcRelFillsElement>();
		public IfcOpeningElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public SET<IfcRelFillsElement> HasFillings { get { return mHasFillings; } }

		internal IfcOpeningElement() : base() { }
		internal IfcOpeningElement(DatabaseIfc db, IfcOpeningElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcOpeningElement(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : (mPredefinedType == IfcOpeningElementTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = parseEnum(str, ref pos, len, IfcOpeningElementTypeEnum.NOTDEFINED);
		}
	}

	/// <summary>
	/// IFC4 standard case of an opening, written as a plain opening by IFC2x3 and IFC4X3.
	/// </summary>
	[Serializable]
	public partial class IfcOpeningStandardCase : IfcOpeningElement
	{
		internal IfcOpeningStandardCase() : base() { }
		internal IfcOpeningStandardCase(DatabaseIfc db, IfcOpeningStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcOpeningStandardCase(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release > ReleaseVersion.IFC2x3 && mDatabase.Release < ReleaseVersion.IFC4X1 ? base.StepClassName : "IfcOpeningElement"; } }
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcProjectionElement : IfcFeatureElementAddition
	{
		private IfcProjectionElementTypeEnum mPredefinedType = IfcProjectionElementTypeEnum.NOTDEFINED;
		public IfcProjectionElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcProjectionElement() : base() { }
		internal IfcProjectionElement(DatabaseIfc db, IfcProjectionElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcProjectionElement(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : (mPredefinedType == IfcProjectionElementTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = parseEnum(str, ref pos, len, IfcProjectionElementTypeEnum.NOTDEFINED);
		}
	}

	/// <summary>
	/// IFC4 voiding feature (cut-out, notch, hole...). IFC2x3 has none and writes an opening.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcVoidingFeature : IfcFeatureElementSubtraction
	{
		private IfcVoidingFeatureTypeEnum mPredefinedType = IfcVoidingFeatureTypeEnum.NOTDEFINED;
		public IfcVoidingFeatureTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcVoidingFeature() : base() { }
		internal IfcVoidingFeature(DatabaseIfc db, IfcVoidingFeature e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcVoidingFeature(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcOpeningElement" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : (mPredefinedType == IfcVoidingFeatureTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = parseEnum(str, ref pos, len, IfcVoidingFeatureTypeEnum.NOTDEFINED);
		}
	}
	#endregion

	#region Groups and systems
	/// <summary>
	/// A group of objects, assigned through IfcRelAssignsToGroup (IsGroupedBy).
	/// </summary>
	[Serializable]
	public partial class IfcGroup : IfcObject
	{
		internal SET<IfcRelAssignsToGroup> mIsGroupedBy = new SET<IfcRelAssignsToGroup>();
		public SET<IfcRelAssignsToGroup> IsGroupedBy { get { return mIsGroupedBy; } }

		internal IfcGroup() : base() { }
		internal IfcGroup(DatabaseIfc db, IfcGroup g, DuplicateOptions options) : base(db, g, options)
		{
			if (!options.DuplicateDownstream)
				return;
			foreach (IfcRelAssignsToGroup rel in g.mIsGroupedBy)
				db.Factory.Duplicate(rel, options).RelatingGroup = this;
		}
		public IfcGroup(DatabaseIfc db, string name) : base(db) { Name = name; }
		public IfcGroup(IEnumerable<IfcObjectDefinition> ods, string name) : base(ods.First().Database)
		{
			Name = name;
			new IfcRelAssignsToGroup(ods, this);
		}
		/// <summary>
		/// Objects join the first grouping relationship, created when there is none.
		/// </summary>
		public void AssignObject(IfcObjectDefinition o)
		{
			if (mIsGroupedBy.Count == 0)
				new IfcRelAssignsToGroup(o, this);
			else if (!mIsGroupedBy.First().mRelatedObjects.Contains(o))
				mIsGroupedBy.First().RelatedObjects.Add(o);
		}
	}

	[Serializable]
	public partial class IfcSystem : IfcGroup
	{
		internal IfcRelServicesBuildings mServicesBuildings = null;
		internal SET<IfcRelServicesBuildings> mServicesFacilities = new SET<IfcRelServicesBuildings>();
		public IfcRelServicesBuildings ServicesBuildings { get { return mServicesBuildings; } }
		public SET<IfcRelServicesBuildings> ServicesFacilities { get { return mServicesFacilities; } }

		internal IfcSystem() : base() { }
		internal IfcSystem(DatabaseIfc db, IfcSystem s, DuplicateOptions options) : base(db, s, options) { }
		public IfcSystem(DatabaseIfc db, string name) : base(db, name) { }
		public IfcSystem(IfcSpatialElement e, string name) : base(e.Database, name) { new IfcRelServicesBuildings(this, e); }
		public IfcSystem(IEnumerable<IfcObjectDefinition> ods, string name) : base(ods, name) { }
	}

	/// <summary>
	/// IFC4X3 built system (IFC4: IfcBuildingSystem, same attributes).
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcBuiltSystem : IfcSystem
	{
		private IfcBuiltSystemTypeEnum mPredefinedType = IfcBuiltSystemTypeEnum.NOTDEFINED;
		private string mLongName = "";
		public IfcBuiltSystemTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }

		internal IfcBuiltSystem() : base() { }
		internal IfcBuiltSystem(DatabaseIfc db, IfcBuiltSystem s, DuplicateOptions options) : base(db, s, options) { mPredefinedType = s.mPredefinedType; mLongName = s.mLongName; }
		public IfcBuiltSystem(DatabaseIfc db, string name) : base(db, name) { }
		public IfcBuiltSystem(IfcSpatialElement e, string name) : base(e, name) { }
		public IfcBuiltSystem(IfcSpatialElement e, string name, IfcBuiltSystemTypeEnum type) : base(e, name) { mPredefinedType = type; }

		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? (mDatabase.Release < ReleaseVersion.IFC4 ? "IfcSystem" : "IfcBuildingSystem") : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			IfcBuiltSystemTypeEnum type = mPredefinedType;
			// IFC4 building systems know only part of the kinds.
			if (release < ReleaseVersion.IFC4X3 && (type == IfcBuiltSystemTypeEnum.EROSIONPREVENTION || type == IfcBuiltSystemTypeEnum.REINFORCING))
				type = IfcBuiltSystemTypeEnum.USERDEFINED;
			return base.BuildStringSTEP(release) + (type == IfcBuiltSystemTypeEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(type)) + IfcTypeProcess.optionalString(mLongName);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
				return;
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBuiltSystemTypeEnum.NOTDEFINED);
			mLongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcDistributionSystem : IfcSystem
	{
		private string mLongName = "";
		private IfcDistributionSystemEnum mPredefinedType = IfcDistributionSystemEnum.NOTDEFINED;
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }
		public IfcDistributionSystemEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDistributionSystem() : base() { }
		internal IfcDistributionSystem(DatabaseIfc db, IfcDistributionSystem s, DuplicateOptions options) : base(db, s, options) { mLongName = s.mLongName; mPredefinedType = s.mPredefinedType; }
		public IfcDistributionSystem(DatabaseIfc db, string name, IfcDistributionSystemEnum type) : base(db, name) { mPredefinedType = type; }
		public IfcDistributionSystem(IfcSpatialElement e, string name, IfcDistributionSystemEnum type) : base(e, name) { mPredefinedType = type; }

		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcSystem" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			IfcDistributionSystemEnum type = mPredefinedType;
			if (release < ReleaseVersion.IFC4X3 && type > IfcDistributionSystemEnum.WATERSUPPLY)
				type = IfcDistributionSystemEnum.USERDEFINED;
			return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mLongName) + (type == IfcDistributionSystemEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(type));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
				return;
			mLongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDistributionSystemEnum.NOTDEFINED);
		}
	}

	/// <summary>
	/// A zone groups spaces (and, from IFC4, other zones and spatial zones); IFC4 adds LongName.
	/// </summary>
	[Serializable]
	public partial class IfcZone : IfcSystem
	{
		private string mLongName = "";
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }

		internal IfcZone() : base() { }
		internal IfcZone(DatabaseIfc db, IfcZone z, DuplicateOptions options) : base(db, z, options) { mLongName = z.mLongName; }
		public IfcZone(DatabaseIfc db, string name) : base(db, name) { }
		public IfcZone(IEnumerable<IfcObjectDefinition> spaces, string name) : base(spaces, name) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : IfcTypeProcess.optionalString(mLongName));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mLongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	#endregion

	#region Ports
	/// <summary>
	/// A port of an element (IfcRelConnectsPortToElement in IFC2x3, nested in IFC4) connected to
	/// other ports by IfcRelConnectsPorts.
	/// </summary>
	[Serializable]
	public abstract partial class IfcPort : IfcProduct
	{
		internal IfcRelConnectsPortToElement mContainedIn = null;
		internal SET<IfcRelConnectsPorts> mConnectedFrom = new SET<IfcRelConnectsPorts>();
		internal SET<IfcRelConnectsPorts> mConnectedTo = new SET<IfcRelConnectsPorts>();
		public IfcRelConnectsPortToElement ContainedIn { get { return mContainedIn; } }
		public SET<IfcRelConnectsPorts> ConnectedFrom { get { return mConnectedFrom; } }
		public SET<IfcRelConnectsPorts> ConnectedTo { get { return mConnectedTo; } }

		protected IfcPort() : base() { }
		protected IfcPort(DatabaseIfc db) : base(db) { }
		protected IfcPort(DatabaseIfc db, IfcPort p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// The port is nested under its element (IFC4) or connected to it (IFC2x3), placed relative
		/// to the element.
		/// </summary>
		protected IfcPort(IfcElement host) : base(host.Database)
		{
			if (mDatabase.Release < ReleaseVersion.IFC4)
				new IfcRelConnectsPortToElement(this, host);
			else
				host.AddNested(this);
			if (host.ObjectPlacement != null)
				ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, mDatabase.Factory.XYPlanePlacement);
		}
	}

	[Serializable]
	public partial class IfcDistributionPort : IfcPort
	{
		private IfcFlowDirectionEnum mFlowDirection = IfcFlowDirectionEnum.NOTDEFINED;
		private IfcDistributionPortTypeEnum mPredefinedType = IfcDistributionPortTypeEnum.NOTDEFINED;
		private IfcDistributionSystemEnum mSystemType = IfcDistributionSystemEnum.NOTDEFINED;
		public IfcFlowDirectionEnum FlowDirection { get { return mFlowDirection; } set { mFlowDirection = value; } }
		public IfcDistributionPortTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcDistributionSystemEnum SystemType { get { return mSystemType; } set { mSystemType = value; } }

		internal IfcDistributionPort() : base() { }
		internal IfcDistributionPort(DatabaseIfc db, IfcDistributionPort p, DuplicateOptions options) : base(db, p, options) { mFlowDirection = p.mFlowDirection; mPredefinedType = p.mPredefinedType; mSystemType = p.mSystemType; }
		public IfcDistributionPort(IfcElement host) : base(host) { }
		public IfcDistributionPort(IfcElement host, IfcFlowDirectionEnum flowDirection) : base(host) { mFlowDirection = flowDirection; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mFlowDirection);
			if (release < ReleaseVersion.IFC4)
				return str;
			IfcDistributionSystemEnum system = release < ReleaseVersion.IFC4X3 && mSystemType > IfcDistributionSystemEnum.WATERSUPPLY ? IfcDistributionSystemEnum.USERDEFINED : mSystemType;
			return str + (mPredefinedType == IfcDistributionPortTypeEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(mPredefinedType)) + (system == IfcDistributionSystemEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(system));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mFlowDirection = IfcProduct.parseEnum(str, ref pos, len, IfcFlowDirectionEnum.NOTDEFINED);
			if (release < ReleaseVersion.IFC4)
				return;
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDistributionPortTypeEnum.NOTDEFINED);
			mSystemType = IfcProduct.parseEnum(str, ref pos, len, IfcDistributionSystemEnum.NOTDEFINED);
		}
	}
	#endregion
}
