/*
 * Defines the IFC facility entities (bridge, road, railway, marine facility, tunnel) and
 * facility-part entities (bridge, road, railway, marine and common parts). Each adds one
 * PredefinedType enum to what its base class holds. When written to STEP, that enum follows the
 * base attributes, but only from the release in which the entity exists. Below that release,
 * facilities are named IfcBuilding and padded with three unset values, while parts write only the
 * base attributes. Reading calls the base parser first and then takes the enum from the same
 * position. Copies come from the database-duplicating constructor, which carries the enum over, or
 * from MapToCopy, which builds a fresh element under a new host with the same Name and type.
 */
using System;
using System.Collections.Concurrent;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Enum members are written and read by name through IfcProduct.enumValue and
	/// IfcProduct.parseEnum. Every class below starts its field at NOTDEFINED and passes NOTDEFINED
	/// to parseEnum as its default argument.
	/// </summary>
	public enum IfcBridgeTypeEnum { NOTDEFINED, USERDEFINED, ARCHED, CABLE_STAYED, CANTILEVER, CULVERT, FRAMEWORK, GIRDER, SUSPENSION, TRUSS };
	/// <summary>
	/// Road, railway and tunnel types have only NOTDEFINED and USERDEFINED, so no specific kind can
	/// be picked from the enum beyond USERDEFINED.
	/// </summary>
	public enum IfcRoadTypeEnum { NOTDEFINED, USERDEFINED };
	public enum IfcRailwayTypeEnum { NOTDEFINED, USERDEFINED };
	/// <summary>
	/// The marine facility type starts with the same two general members as the others, followed by
	/// its specific kinds from BARRIERBEACH to WATERWAYSHIPLIFT.
	/// </summary>
	public enum IfcMarineFacilityTypeEnum { NOTDEFINED, USERDEFINED, BARRIERBEACH, BREAKWATER, CANAL, DRYDOCK, FLOATINGDOCK, HYDROLIFT, JETTY, LAUNCHRECOVERY, MARINEDEFENCE, NAVIGATIONALCHANNEL, PORT, QUAY, REVETMENT, SHIPLIFT, SHIPLOCK, SHIPYARD, SLIPWAY, WATERWAY, WATERWAYSHIPLIFT };
	public enum IfcTunnelTypeEnum { NOTDEFINED, USERDEFINED };
	public enum IfcBridgePartTypeEnum { NOTDEFINED, USERDEFINED, ABUTMENT, DECK, DECK_SEGMENT, FOUNDATION, PIER, PIER_SEGMENT, PYLON, SUBSTRUCTURE, SUPERSTRUCTURE, SURFACESTRUCTURE };
	public enum IfcRoadPartTypeEnum { NOTDEFINED, USERDEFINED, BICYCLECROSSING, BUS_STOP, CARRIAGEWAY, CENTRALISLAND, CENTRALRESERVE, HARDSHOULDER, INTERSECTION, LAYBY, PARKINGBAY, PASSINGBAY, PEDESTRIAN_CROSSING, RAILWAYCROSSING, REFUGEISLAND, ROADSEGMENT, ROADSIDE, ROADSIDEPART, ROADWAYPLATEAU, ROUNDABOUT, SHOULDER, SIDEWALK, SOFTSHOULDER, TOLLPLAZA, TRAFFICISLAND, TRAFFICLANE };
	/// <summary>
	/// The part enums share some member names but are separate types with their own ordering.
	/// SUPERSTRUCTURE, for example, is 10 in IfcBridgePartTypeEnum and 6 in IfcRailwayPartTypeEnum,
	/// so the numeric value of one never identifies a member of another.
	/// </summary>
	public enum IfcRailwayPartTypeEnum { NOTDEFINED, USERDEFINED, DILATATIONSUPERSTRUCTURE, LINESIDESTRUCTURE, LINESIDESTRUCTUREPART, PLAINTRACKSUPERSTRUCTURE, SUPERSTRUCTURE, TRACKSTRUCTURE, TRACKSTRUCTUREPART, TURNOUTSUPERSTRUCTURE };
	public enum IfcMarinePartTypeEnum { NOTDEFINED, USERDEFINED, ABOVEWATERLINE, ANCHORAGE, APPROACHCHANNEL, BELOWWATERLINE, BERTHINGSTRUCTURE, CHAMBER, CILL_LEVEL, COPELEVEL, CORE, CREST, GATEHEAD, GUDINGSTRUCTURE, HIGHWATERLINE, LANDFIELD, LEEWARDSIDE, LOWWATERLINE, MANUFACTURING, NAVIGATIONALAREA, PROTECTION, SHIPTRANSFER, STORAGEAREA, VEHICLESERVICING, WATERFIELD, WEATHERSIDE };
	/// <summary>
	/// The common part type covers parts not tied to one kind of facility; its members overlap by
	/// name with the bridge and railway part enums.
	/// </summary>
	public enum IfcFacilityPartCommonTypeEnum { NOTDEFINED, USERDEFINED, ABOVEGROUND, BELOWGROUND, JUNCTION, LEVELCROSSING, SEGMENT, SUBSTRUCTURE, SUPERSTRUCTURE, TERMINAL };

	/// <summary>
	/// IFC4X3 facility; earlier releases have no such entity and write it as a building.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcBridge : IfcFacility
	{
		/// <summary>
		/// Assigned by the property, the copy constructor, MapToCopy and ParseStep; if none of
		/// these runs, it stays NOTDEFINED.
		/// </summary>
		internal IfcBridgeTypeEnum mPredefinedType = IfcBridgeTypeEnum.NOTDEFINED;
		public IfcBridgeTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBridge() : base() { }
		public IfcBridge(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies into db: the base constructor handles the inherited attributes under the given
		/// options, and only the bridge type is copied here.
		/// </summary>
		internal IfcBridge(DatabaseIfc db, IfcBridge f, DuplicateOptions options) : base(db, f, options) { mPredefinedType = f.mPredefinedType; }
		public IfcBridge(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Rebuilds the element under another host through the (host, name) constructor; only Name
		/// and PredefinedType are passed from this element to the new one.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcBridge(host, Name) { PredefinedType = mPredefinedType }; }

		/// <summary>
		/// The class name follows the database's release, not the release passed to
		/// BuildStringSTEP. Without a database, the entity keeps its own class name.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcBuilding" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For a release below IFC4X3 the enum is dropped and three unset values fill the
			// trailing slots of the IfcBuilding record that stands in for the bridge.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + ",$,$,$";
			// From IFC4X3 on, the enum is appended after the base attributes as the entity's last
			// attribute.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base parser has to run first: it consumes the inherited attributes and leaves
			// pos at the start of the predefined type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The enum is read from the current pos, with NOTDEFINED as the default argument.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBridgeTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility; earlier releases have no such entity and write it as a building.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcRoad : IfcFacility
	{
		internal IfcRoadTypeEnum mPredefinedType = IfcRoadTypeEnum.NOTDEFINED;
		public IfcRoadTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRoad() : base() { }
		public IfcRoad(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Same copy rule as the bridge: inherited attributes through the base constructor, then
		/// the road type.
		/// </summary>
		internal IfcRoad(DatabaseIfc db, IfcRoad f, DuplicateOptions options) : base(db, f, options) { mPredefinedType = f.mPredefinedType; }
		public IfcRoad(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// A mapped road receives this Name and PredefinedType under the new host.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcRoad(host, Name) { PredefinedType = mPredefinedType }; }

		/// <summary>
		/// A database older than IFC4X3 names the record IfcBuilding.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcBuilding" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// In the building form the road type is lost. A USERDEFINED road written for a release
			// below IFC4X3 ends with ",$,$,$" instead of ",.USERDEFINED." style output from
			// enumValue.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + ",$,$,$";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Inherited attributes come first in the record, so they are parsed before the road
			// type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRoadTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility; earlier releases have no such entity and write it as a building.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcRailway : IfcFacility
	{
		internal IfcRailwayTypeEnum mPredefinedType = IfcRailwayTypeEnum.NOTDEFINED;
		public IfcRailwayTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRailway() : base() { }
		public IfcRailway(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the railway type after the base constructor has copied the inherited attributes.
		/// </summary>
		internal IfcRailway(DatabaseIfc db, IfcRailway f, DuplicateOptions options) : base(db, f, options) { mPredefinedType = f.mPredefinedType; }
		public IfcRailway(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Mapping keeps Name and railway type only.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcRailway(host, Name) { PredefinedType = mPredefinedType }; }

		/// <summary>
		/// Same release test as the road and bridge: below IFC4X3 the record becomes an
		/// IfcBuilding.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcBuilding" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The building padding replaces the railway type for older releases.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + ",$,$,$";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base attributes first, then the railway type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRailwayTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility; earlier releases have no such entity and write it as a building.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcMarineFacility : IfcFacility
	{
		internal IfcMarineFacilityTypeEnum mPredefinedType = IfcMarineFacilityTypeEnum.NOTDEFINED;
		public IfcMarineFacilityTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcMarineFacility() : base() { }
		public IfcMarineFacility(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the marine facility type after the inherited attributes.
		/// </summary>
		internal IfcMarineFacility(DatabaseIfc db, IfcMarineFacility f, DuplicateOptions options) : base(db, f, options) { mPredefinedType = f.mPredefinedType; }
		public IfcMarineFacility(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Mapping keeps Name and marine facility type only.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcMarineFacility(host, Name) { PredefinedType = mPredefinedType }; }

		/// <summary>
		/// Below IFC4X3 the class name is IfcBuilding, matching the padding BuildStringSTEP adds.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcBuilding" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Older releases get the three unset trailing values in place of the marine facility
			// type.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + ",$,$,$";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base parser advances pos past the inherited attributes before the type is read.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcMarineFacilityTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X4_DRAFT facility; earlier releases have no such entity and write it as a building.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X4_DRAFT)]
	public partial class IfcTunnel : IfcFacility
	{
		internal IfcTunnelTypeEnum mPredefinedType = IfcTunnelTypeEnum.NOTDEFINED;
		public IfcTunnelTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcTunnel() : base() { }
		public IfcTunnel(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the tunnel type after the inherited attributes.
		/// </summary>
		internal IfcTunnel(DatabaseIfc db, IfcTunnel f, DuplicateOptions options) : base(db, f, options) { mPredefinedType = f.mPredefinedType; }
		public IfcTunnel(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Mapping keeps Name and tunnel type only.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcTunnel(host, Name) { PredefinedType = mPredefinedType }; }

		/// <summary>
		/// Unlike the other facilities, the cut-off here is IFC4X4_DRAFT, used in both the class
		/// name and BuildStringSTEP.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X4_DRAFT ? "IfcBuilding" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4X4_DRAFT the tunnel is written in the building form with three unset
			// trailing values.
			if (release < ReleaseVersion.IFC4X4_DRAFT)
				return base.BuildStringSTEP(release) + ",$,$,$";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base attributes first, then the tunnel type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcTunnelTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility part; earlier releases write it as a building storey.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcBridgePart : IfcFacilityPart
	{
		/// <summary>
		/// A part keeps its own predefined type alongside UsageType.
		/// </summary>
		internal IfcBridgePartTypeEnum mPredefinedType = IfcBridgePartTypeEnum.NOTDEFINED;
		public IfcBridgePartTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBridgePart() : base() { }
		public IfcBridgePart(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the part type; everything else is left to the base copy constructor.
		/// </summary>
		internal IfcBridgePart(DatabaseIfc db, IfcBridgePart p, DuplicateOptions options) : base(db, p, options) { mPredefinedType = p.mPredefinedType; }
		public IfcBridgePart(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Unlike the facilities, mapping a part also carries UsageType over to the new element.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcBridgePart(host, Name) { PredefinedType = mPredefinedType, UsageType = UsageType }; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4X3 nothing is appended, so the record holds only the base attributes; no
			// padding is added for parts.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release);
			// From IFC4X3 on, the part type follows the base attributes.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base parser consumes the inherited attributes, including whatever UsageType is
			// read from, before the part type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBridgePartTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility part; earlier releases write it as a building storey.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcRoadPart : IfcFacilityPart
	{
		internal IfcRoadPartTypeEnum mPredefinedType = IfcRoadPartTypeEnum.NOTDEFINED;
		public IfcRoadPartTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRoadPart() : base() { }
		public IfcRoadPart(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the road part type; inherited attributes go through the base constructor.
		/// </summary>
		internal IfcRoadPart(DatabaseIfc db, IfcRoadPart p, DuplicateOptions options) : base(db, p, options) { mPredefinedType = p.mPredefinedType; }
		public IfcRoadPart(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Mapping keeps Name, road part type and UsageType.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcRoadPart(host, Name) { PredefinedType = mPredefinedType, UsageType = UsageType }; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Older releases write only the base attributes, so the road part type is not stored
			// in the file.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base attributes first, then the road part type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRoadPartTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility part; earlier releases write it as a building storey.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcRailwayPart : IfcFacilityPart
	{
		internal IfcRailwayPartTypeEnum mPredefinedType = IfcRailwayPartTypeEnum.NOTDEFINED;
		public IfcRailwayPartTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRailwayPart() : base() { }
		public IfcRailwayPart(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the railway part type after the inherited attributes.
		/// </summary>
		internal IfcRailwayPart(DatabaseIfc db, IfcRailwayPart p, DuplicateOptions options) : base(db, p, options) { mPredefinedType = p.mPredefinedType; }
		public IfcRailwayPart(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Mapping keeps Name, railway part type and UsageType.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcRailwayPart(host, Name) { PredefinedType = mPredefinedType, UsageType = UsageType }; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4X3 the railway part type is left out of the record.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base attributes first, then the railway part type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRailwayPartTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility part; earlier releases write it as a building storey.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcMarinePart : IfcFacilityPart
	{
		internal IfcMarinePartTypeEnum mPredefinedType = IfcMarinePartTypeEnum.NOTDEFINED;
		public IfcMarinePartTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcMarinePart() : base() { }
		public IfcMarinePart(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the marine part type after the inherited attributes.
		/// </summary>
		internal IfcMarinePart(DatabaseIfc db, IfcMarinePart p, DuplicateOptions options) : base(db, p, options) { mPredefinedType = p.mPredefinedType; }
		public IfcMarinePart(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Mapping keeps Name, marine part type and UsageType.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcMarinePart(host, Name) { PredefinedType = mPredefinedType, UsageType = UsageType }; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4X3 the marine part type is left out of the record.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base attributes first, then the marine part type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcMarinePartTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4X3 facility part; earlier releases write it as a building storey.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcFacilityPartCommon : IfcFacilityPart
	{
		internal IfcFacilityPartCommonTypeEnum mPredefinedType = IfcFacilityPartCommonTypeEnum.NOTDEFINED;
		public IfcFacilityPartCommonTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFacilityPartCommon() : base() { }
		public IfcFacilityPartCommon(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the common part type after the inherited attributes.
		/// </summary>
		internal IfcFacilityPartCommon(DatabaseIfc db, IfcFacilityPartCommon p, DuplicateOptions options) : base(db, p, options) { mPredefinedType = p.mPredefinedType; }
		public IfcFacilityPartCommon(IfcSpatialElement host, string name) : base(host, name) { }
		/// <summary>
		/// Mapping keeps Name, common part type and UsageType.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcFacilityPartCommon(host, Name) { PredefinedType = mPredefinedType, UsageType = UsageType }; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4X3 the common part type is left out of the record.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Base attributes first, then the common part type.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFacilityPartCommonTypeEnum.NOTDEFINED);
		}
	}
}
