/*
 * Models IFC distribution elements, such as segments, fittings, terminals and control devices, as
 * occurrence classes paired with type classes, plus enums listing each one's predefined kinds.
 * Each class keeps its kind in mPredefinedType. BuildStringSTEP and ParseStep let the base handle
 * the inherited attributes first, then write or read that kind as the last attribute. The release
 * decides whether that attribute is present: occurrences carry it only from IFC4 on, most types
 * carry it always, and the space heater and burner types also change their written class name
 * before IFC4. Pipe segments create a sink port and a source port, and a pipe fitting type can
 * place a fitting between two ports.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Every enum in the file starts with NOTDEFINED and USERDEFINED, so NOTDEFINED is the numeric
	/// zero. It is also the value each mPredefinedType field starts at and the last argument each
	/// ParseStep hands to IfcProduct.parseEnum.
	/// </summary>
	public enum IfcDuctSegmentTypeEnum { NOTDEFINED, USERDEFINED, FLEXIBLESEGMENT, RIGIDSEGMENT };
	public enum IfcPipeSegmentTypeEnum { NOTDEFINED, USERDEFINED, CULVERT, FLEXIBLESEGMENT, GUTTER, RIGIDSEGMENT, SPOOL };
	public enum IfcCableSegmentTypeEnum { NOTDEFINED, USERDEFINED, BUSBARSEGMENT, CABLESEGMENT, CONDUCTORSEGMENT, CONTACTWIRESEGMENT, CORESEGMENT, FIBERSEGMENT, FIBERTUBE, OPTICALCABLESEGMENT, STITCHWIRE, WIREPAIRSEGMENT };
	public enum IfcCableCarrierSegmentTypeEnum { NOTDEFINED, USERDEFINED, CABLEBRACKET, CABLELADDERSEGMENT, CABLETRAYSEGMENT, CABLETRUNKINGSEGMENT, CATENARYWIRE, CONDUITSEGMENT, DROPPER };
	/// <summary>
	/// Duct fittings and pipe fittings list the same members in the same order, but they are
	/// separate enum types, so a kind can't be moved from one to the other by plain assignment.
	/// </summary>
	public enum IfcDuctFittingTypeEnum { NOTDEFINED, USERDEFINED, BEND, CONNECTOR, ENTRY, EXIT, JUNCTION, OBSTRUCTION, TRANSITION };
	public enum IfcPipeFittingTypeEnum { NOTDEFINED, USERDEFINED, BEND, CONNECTOR, ENTRY, EXIT, JUNCTION, OBSTRUCTION, TRANSITION };
	public enum IfcAirTerminalTypeEnum { NOTDEFINED, USERDEFINED, DIFFUSER, GRILLE, LOUVRE, REGISTER };
	public enum IfcElectricApplianceTypeEnum { NOTDEFINED, USERDEFINED, DISHWASHER, ELECTRICCOOKER, FREESTANDINGELECTRICHEATER, FREESTANDINGFAN, FREESTANDINGWATERCOOLER, FREESTANDINGWATERHEATER, FREEZER, FRIDGE_FREEZER, HANDDRYER, KITCHENMACHINE, MICROWAVE, PHOTOCOPIER, REFRIGERATOR, TUMBLEDRYER, VENDINGMACHINE, WASHINGMACHINE };
	public enum IfcFireSuppressionTerminalTypeEnum { NOTDEFINED, USERDEFINED, BREECHINGINLET, FIREHYDRANT, FIREMONITOR, HOSEREEL, SPRINKLER, SPRINKLERDEFLECTOR };
	public enum IfcLampTypeEnum { NOTDEFINED, USERDEFINED, COMPACTFLUORESCENT, FLUORESCENT, HALOGEN, HIGHPRESSUREMERCURY, HIGHPRESSURESODIUM, LED, METALHALIDE, OLED, TUNGSTENFILAMENT };
	public enum IfcLightFixtureTypeEnum { NOTDEFINED, USERDEFINED, DIRECTIONSOURCE, POINTSOURCE, SECURITYLIGHTING };
	public enum IfcOutletTypeEnum { NOTDEFINED, USERDEFINED, AUDIOVISUALOUTLET, COMMUNICATIONSOUTLET, DATAOUTLET, POWEROUTLET, TELEPHONEOUTLET };
	public enum IfcSanitaryTerminalTypeEnum { NOTDEFINED, USERDEFINED, BATH, BIDET, CISTERN, SANITARYFOUNTAIN, SHOWER, SINK, TOILETPAN, URINAL, WASHHANDBASIN, WCSEAT };
	public enum IfcStackTerminalTypeEnum { NOTDEFINED, USERDEFINED, BIRDCAGE, COWL, RAINWATERHOPPER };
	public enum IfcWasteTerminalTypeEnum { NOTDEFINED, USERDEFINED, FLOORTRAP, FLOORWASTE, GULLYSUMP, GULLYTRAP, ROOFDRAIN, WASTEDISPOSALUNIT, WASTETRAP };
	public enum IfcSpaceHeaterTypeEnum { NOTDEFINED, USERDEFINED, CONVECTOR, RADIATOR };
	public enum IfcSwitchingDeviceTypeEnum { NOTDEFINED, USERDEFINED, CONTACTOR, DIMMERSWITCH, EMERGENCYSTOP, KEYPAD, MOMENTARYSWITCH, RELAY, SELECTORSWITCH, STARTER, START_AND_STOP_EQUIPMENT, SWITCHDISCONNECTOR, TOGGLESWITCH };
	public enum IfcPumpTypeEnum { NOTDEFINED, USERDEFINED, CIRCULATOR, ENDSUCTION, SPLITCASE, SUBMERSIBLEPUMP, SUMPPUMP, VERTICALINLINE, VERTICALTURBINE };
	/// <summary>
	/// The burner enum holds only the two generic members, so a burner's kind can be NOTDEFINED or
	/// USERDEFINED and nothing else. IfcGasTerminalType's IFC4 output writes the literal
	/// USERDEFINED token in that slot.
	/// </summary>
	public enum IfcBurnerTypeEnum { NOTDEFINED, USERDEFINED };
	public enum IfcActuatorTypeEnum { NOTDEFINED, USERDEFINED, ELECTRICACTUATOR, HANDOPERATEDACTUATOR, HYDRAULICACTUATOR, PNEUMATICACTUATOR, THERMOSTATICACTUATOR };
	public enum IfcAlarmTypeEnum { NOTDEFINED, USERDEFINED, BELL, BREAKGLASSBUTTON, LIGHT, MANUALPULLBOX, RAILWAYCROCODILE, RAILWAYDETONATOR, SIREN, WHISTLE };
	public enum IfcControllerTypeEnum { NOTDEFINED, USERDEFINED, FLOATING, MULTIPOSITION, PROGRAMMABLE, PROPORTIONAL, TWOPOSITION };
	public enum IfcSensorTypeEnum { NOTDEFINED, USERDEFINED, CO2SENSOR, CONDUCTANCESENSOR, CONTACTSENSOR, COSENSOR, EARTHQUAKESENSOR, FIRESENSOR, FLOWSENSOR, FOREIGNOBJECTDETECTIONSENSOR, FROSTSENSOR, GASSENSOR, HEATSENSOR, HUMIDITYSENSOR, IDENTIFIERSENSOR, IONCONCENTRATIONSENSOR, LEVELSENSOR, LIGHTSENSOR, MOISTURESENSOR, MOVEMENTSENSOR, OBSTACLESENSOR, PHSENSOR, PRESSURESENSOR, RADIATIONSENSOR, RADIOACTIVITYSENSOR, RAINSENSOR, SMOKESENSOR, SNOWDEPTHSENSOR, SOUNDSENSOR, TEMPERATURESENSOR, TRAINSENSOR, TURNOUTCLOSURESENSOR, WHEELSENSOR, WINDSENSOR };
	public enum IfcFlowInstrumentTypeEnum { NOTDEFINED, USERDEFINED, AMMETER, COMBINED, FREQUENCYMETER, PHASEANGLEMETER, POWERFACTORMETER, PRESSUREGAUGE, THERMOMETER, VOLTMETER };
	/// <summary>
	/// In this file only IfcGasTerminalType uses this enum; no occurrence class here carries it.
	/// </summary>
	public enum IfcGasTerminalTypeEnum { NOTDEFINED, USERDEFINED, GASAPPLIANCE, GASBOOSTER, GASBURNER };
	public enum IfcElectricHeaterTypeEnum { NOTDEFINED, USERDEFINED, ELECTRICPOINTHEATER, ELECTRICCABLEHEATER, ELECTRICMATHEATER };

	/// <summary>
	/// Duct Segment; IFC2x3 writes it as IfcFlowSegment.
	/// </summary>
	[Serializable]
	public partial class IfcDuctSegment : IfcFlowSegment
	{
		/// <summary>
		/// The segment's kind, written as the final STEP attribute. It starts at NOTDEFINED and
		/// stays there when a pre-IFC4 record is parsed, because ParseStep reads nothing for it in
		/// that case.
		/// </summary>
		internal IfcDuctSegmentTypeEnum mPredefinedType = IfcDuctSegmentTypeEnum.NOTDEFINED;
		/// <summary>
		/// The setter stores any value without a check. Whatever is stored reaches the output only
		/// for IFC4 and later, because BuildStringSTEP leaves it out before that.
		/// </summary>
		public IfcDuctSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		/// <summary>
		/// Leaves every field at its initializer, so a segment made this way has kind NOTDEFINED
		/// until PredefinedType is set or ParseStep fills it.
		/// </summary>
		internal IfcDuctSegment() : base() { }
		/// <summary>
		/// Copies e into db: the base copies the inherited data under options, then the kind is
		/// taken over directly, since it is a plain enum value with nothing to duplicate.
		/// </summary>
		internal IfcDuctSegment(DatabaseIfc db, IfcDuctSegment e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// None of the public constructors take a kind, so after any of them the segment stays
		/// NOTDEFINED until PredefinedType is assigned.
		/// </summary>
		public IfcDuctSegment(DatabaseIfc db) : base(db) { }
		public IfcDuctSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcDuctSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Along a line, an arc, a curve or a polyline: the profile of the type swept along it.
		/// </summary>
		public IfcDuctSegment(IfcProduct host, IfcDuctSegmentType type, Line line, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, Vector3d.Unset, cardinalPoint, clippings, genData) { }
		/// <summary>
		/// Works like the line form above but sweeps along an arc. All four sweep forms pass
		/// Vector3d.Unset in the base's vector slot and hand cardinal point, clippings and genData
		/// on unchanged.
		/// </summary>
		public IfcDuctSegment(IfcProduct host, IfcDuctSegmentType type, Arc arc, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, arc, Vector3d.Unset, cardinalPoint, clippings, genData) { }
		/// <summary>
		/// A free curve also needs ConvertCurveOptions built from host.Database, which the line and
		/// arc forms don't pass. host is read here, before the base runs, so a null host throws at
		/// once.
		/// </summary>
		public IfcDuctSegment(IfcProduct host, IfcDuctSegmentType type, Curve curve, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, curve, Vector3d.Unset, cardinalPoint, clippings, new IfcRepresentationItem.ConvertCurveOptions(host.Database), genData) { }
		/// <summary>
		/// The polyline is wrapped in a new PolylineCurve and taken down the curve path. There is
		/// no cardinal point parameter, so MID is always used for polylines.
		/// </summary>
		public IfcDuctSegment(IfcProduct host, IfcDuctSegmentType type, Polyline polyline, List<Plane> clippings, List<int> genData) : base(host, type, new PolylineCurve(polyline), Vector3d.Unset, IfcCardinalPointReference.MID, clippings, new IfcRepresentationItem.ConvertCurveOptions(host.Database), genData) { }

		/// <summary>
		/// Before IFC4 the base text is returned unchanged, so the record carries no
		/// PredefinedType. From IFC4 on, a comma and the enum's value follow the inherited
		/// attributes. A RIGIDSEGMENT duct therefore has one more attribute in IFC4 output than in
		/// IFC2X3 output.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base must consume its attributes first, because pos moves through the
			// comma-separated record in order and the kind comes last.
			base.ParseStep(str, ref pos, release, len, dictionary);
			// This release test must match the one in BuildStringSTEP. If only one side changes,
			// the written record and pos fall out of step for every duct segment.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDuctSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of ductsegment, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcDuctSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// Kind of the type. Unlike the occurrence's kind, it is written for every release.
		/// </summary>
		internal IfcDuctSegmentTypeEnum mPredefinedType = IfcDuctSegmentTypeEnum.NOTDEFINED;
		public IfcDuctSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDuctSegmentType() : base() { }
		/// <summary>
		/// The base copies the inherited data into db under options; the kind is then copied as it
		/// is.
		/// </summary>
		internal IfcDuctSegmentType(DatabaseIfc db, IfcDuctSegmentType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name through the inherited property and then the kind; only the database goes to
		/// the base.
		/// </summary>
		public IfcDuctSegmentType(DatabaseIfc db, string name, IfcDuctSegmentTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appends the kind with no release test, so IFC2X3 output of a duct segment type also
			// ends with the kind.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read for every release to match BuildStringSTEP, always as the attribute right after
			// those the base consumed.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDuctSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Pipe Segment; IFC2x3 writes it as IfcFlowSegment.
	/// </summary>
	[Serializable]
	public partial class IfcPipeSegment : IfcFlowSegment
	{
		/// <summary>
		/// Kind of the pipe segment. It follows the same release rule as the duct segment: stored
		/// always, written and read only from IFC4.
		/// </summary>
		internal IfcPipeSegmentTypeEnum mPredefinedType = IfcPipeSegmentTypeEnum.NOTDEFINED;
		public IfcPipeSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPipeSegment() : base() { }
		/// <summary>
		/// Only the base data and the kind are copied. setPorts isn't called here, so this
		/// constructor creates no new ports.
		/// </summary>
		internal IfcPipeSegment(DatabaseIfc db, IfcPipeSegment e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Makes no ports; only the sweep constructors below call setPorts.
		/// </summary>
		public IfcPipeSegment(DatabaseIfc db) : base(db) { }
		public IfcPipeSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcPipeSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Along a line, an arc, a curve or a polyline in the system: the profile of the type swept
		/// along it, with a sink port at its start and a source port at its end.
		/// </summary>
		public IfcPipeSegment(IfcProduct host, IfcPipeSegmentType type, IfcDistributionSystem system, Line line, IfcCardinalPointReference cardinalPoint, List<int> genData) : base(host, type, line, Vector3d.Unset, cardinalPoint, null, genData) { setPorts(system, line.To, genData); }
		/// <summary>
		/// Ports are made after the base constructor has set placement and representation, since
		/// setPorts reads PlacementTransform. The arc's EndPoint becomes the source port point. All
		/// four pipe forms pass null as clippings.
		/// </summary>
		public IfcPipeSegment(IfcProduct host, IfcPipeSegmentType type, IfcDistributionSystem system, Arc arc, IfcCardinalPointReference cardinalPoint, List<int> genData) : base(host, type, arc, Vector3d.Unset, cardinalPoint, null, genData) { setPorts(system, arc.EndPoint, genData); }
		/// <summary>
		/// The end point comes from curve.PointAtEnd. As with the duct, host.Database is read
		/// before the base runs, so host can't be null.
		/// </summary>
		public IfcPipeSegment(IfcProduct host, IfcPipeSegmentType type, IfcDistributionSystem system, Curve curve, IfcCardinalPointReference cardinalPoint, List<int> genData) : base(host, type, curve, Vector3d.Unset, cardinalPoint, null, new IfcRepresentationItem.ConvertCurveOptions(host.Database), genData) { setPorts(system, curve.PointAtEnd, genData); }
		/// <summary>
		/// The polyline goes down the curve path with MID as its cardinal point, and polyline.Last
		/// supplies the end point for the source port.
		/// </summary>
		public IfcPipeSegment(IfcProduct host, IfcPipeSegmentType type, IfcDistributionSystem system, Polyline polyline, List<int> genData) : base(host, type, new PolylineCurve(polyline), Vector3d.Unset, IfcCardinalPointReference.MID, null, new IfcRepresentationItem.ConvertCurveOptions(host.Database), genData) { setPorts(system, polyline.Last, genData); }
		/// <summary>
		/// Called last by each sweep constructor. It makes the segment's two PIPE ports, with the
		/// sink at the placement origin and the source at end, and both carry the same system kind.
		/// </summary>
		private void setPorts(IfcDistributionSystem system, Point3d end, List<int> genData)
		{
			// With no system, the ports are given NOTDEFINED as their system kind and the segment
			// joins no system.
			IfcDistributionSystemEnum systemType = IfcDistributionSystemEnum.NOTDEFINED;
			if (system != null)
			{
				// Assigns the segment to the system before the ports are built, and takes the
				// system's PredefinedType so that both ports share it.
				system.AssignObject(this);
				systemType = system.PredefinedType;
			}
			Transform toLocal;
			// end arrives in world coordinates, but port placements are relative to the segment's
			// placement, so end is mapped through the inverse transform. Example: a placement
			// moved by (10,0,0) and an end at (15,2,0) give a local end of (5,2,0).
			if (!PlacementTransform().TryGetInverse(out toLocal))
				toLocal = Transform.Identity;
			// Point3d is a struct and end is a by-value parameter, so Transform changes only this
			// local copy and not the caller's point.
			end.Transform(toLocal);
			// Sink port at the local origin with axes aligned to the world (Plane.WorldXY).
			mSinkPort = new IfcDistributionPort(IfcFlowDirectionEnum.SINK, IfcDistributionPortTypeEnum.PIPE, systemType, this, new IfcAxis2Placement3D(mDatabase, Plane.WorldXY, genData), genData);
			// Source port at the local end point. Its axes are the fixed X and Y vectors and are
			// not turned to the curve's direction there, so an arc's end port has the same
			// orientation as the sink.
			mSourcePort = new IfcDistributionPort(IfcFlowDirectionEnum.SOURCE, IfcDistributionPortTypeEnum.PIPE, systemType, this, new IfcAxis2Placement3D(mDatabase, new Plane(end, Vector3d.XAxis, Vector3d.YAxis), genData), genData);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Same release rule as the duct segment: a pre-IFC4 record ends after the inherited
			// attributes.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4 on. A pipe segment parsed from an IFC2X3 record keeps
			// NOTDEFINED, even if its type says SPOOL or CULVERT.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPipeSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of pipesegment, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcPipeSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// The type's kind, stored and written for every release.
		/// </summary>
		internal IfcPipeSegmentTypeEnum mPredefinedType = IfcPipeSegmentTypeEnum.NOTDEFINED;
		public IfcPipeSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPipeSegmentType() : base() { }
		/// <summary>
		/// The copy keeps the source type's kind; the base handles the rest under options.
		/// </summary>
		internal IfcPipeSegmentType(DatabaseIfc db, IfcPipeSegmentType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name is set through the inherited property before the kind; the base sees only db.
		/// </summary>
		public IfcPipeSegmentType(DatabaseIfc db, string name, IfcPipeSegmentTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test: an IFC2X3 pipe segment type ends with its kind, while its
			// occurrences don't.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read for every release, after the base attributes, mirroring BuildStringSTEP.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPipeSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Cable Segment; IFC2x3 writes it as IfcFlowSegment.
	/// </summary>
	[Serializable]
	public partial class IfcCableSegment : IfcFlowSegment
	{
		/// <summary>
		/// Cable segment kind, for example CONDUCTORSEGMENT or FIBERSEGMENT. It is written only for
		/// IFC4 and later.
		/// </summary>
		internal IfcCableSegmentTypeEnum mPredefinedType = IfcCableSegmentTypeEnum.NOTDEFINED;
		public IfcCableSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCableSegment() : base() { }
		/// <summary>
		/// The base copies the inherited data into db, then the kind is copied.
		/// </summary>
		internal IfcCableSegment(DatabaseIfc db, IfcCableSegment e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Leaves the kind at NOTDEFINED; none of the public forms here set it.
		/// </summary>
		public IfcCableSegment(DatabaseIfc db) : base(db) { }
		public IfcCableSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcCableSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 only the base text is returned. From IFC4 on, the kind follows a comma
			// as the last attribute.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4 on, matching BuildStringSTEP, so pos stays aligned for older
			// records.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCableSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of cablesegment, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcCableSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// Cable segment type kind, written for every release.
		/// </summary>
		internal IfcCableSegmentTypeEnum mPredefinedType = IfcCableSegmentTypeEnum.NOTDEFINED;
		public IfcCableSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCableSegmentType() : base() { }
		/// <summary>
		/// The kind is copied after the base has copied the rest into db.
		/// </summary>
		internal IfcCableSegmentType(DatabaseIfc db, IfcCableSegmentType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name and kind after the base has set up the database; the profile-set form below
		/// chains here.
		/// </summary>
		public IfcCableSegmentType(DatabaseIfc db, string name, IfcCableSegmentTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type with its profile set as material.
		/// </summary>
		public IfcCableSegmentType(DatabaseIfc db, string name, IfcMaterialProfileSet profileSet, IfcCableSegmentTypeEnum predefinedType) : this(db, name, predefinedType)
		{
			// SetMaterial runs only for a non-null profileSet. With null, the result equals the
			// name-and-kind constructor alone. Name and kind are already set when this runs.
			if (profileSet != null)
				SetMaterial(profileSet);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appends the kind for every release, with no version test.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read after the base attributes for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCableSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Cable Carrier Segment; IFC2x3 writes it as IfcFlowSegment.
	/// </summary>
	[Serializable]
	public partial class IfcCableCarrierSegment : IfcFlowSegment
	{
		/// <summary>
		/// Cable carrier kind, for example CABLETRAYSEGMENT or CONDUITSEGMENT. Present in the STEP
		/// record only from IFC4 on.
		/// </summary>
		internal IfcCableCarrierSegmentTypeEnum mPredefinedType = IfcCableCarrierSegmentTypeEnum.NOTDEFINED;
		public IfcCableCarrierSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCableCarrierSegment() : base() { }
		/// <summary>
		/// The base copies inherited data under options, then the kind is taken over as it is.
		/// </summary>
		internal IfcCableCarrierSegment(DatabaseIfc db, IfcCableCarrierSegment e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED here and in the placement forms below.
		/// </summary>
		public IfcCableCarrierSegment(DatabaseIfc db) : base(db) { }
		public IfcCableCarrierSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcCableCarrierSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The attribute is omitted before IFC4, so a CABLETRAYSEGMENT carrier exported as
			// IFC2X3 loses its kind in the output.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Same release test as BuildStringSTEP. Older records have no trailing kind to read.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCableCarrierSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of cablecarriersegment, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcCableCarrierSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// Type-level kind, written for every release.
		/// </summary>
		internal IfcCableCarrierSegmentTypeEnum mPredefinedType = IfcCableCarrierSegmentTypeEnum.NOTDEFINED;
		public IfcCableCarrierSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCableCarrierSegmentType() : base() { }
		/// <summary>
		/// Copies the kind after the base copy into db.
		/// </summary>
		internal IfcCableCarrierSegmentType(DatabaseIfc db, IfcCableCarrierSegmentType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name first, then kind; the base gets only the database.
		/// </summary>
		public IfcCableCarrierSegmentType(DatabaseIfc db, string name, IfcCableCarrierSegmentTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test, unlike the occurrence class.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Consumes the final attribute for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCableCarrierSegmentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Duct Fitting; IFC2x3 writes it as IfcFlowFitting.
	/// </summary>
	[Serializable]
	public partial class IfcDuctFitting : IfcFlowFitting
	{
		/// <summary>
		/// Duct fitting kind, for example BEND or TRANSITION. It is stored always but written only
		/// from IFC4 on.
		/// </summary>
		internal IfcDuctFittingTypeEnum mPredefinedType = IfcDuctFittingTypeEnum.NOTDEFINED;
		public IfcDuctFittingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDuctFitting() : base() { }
		/// <summary>
		/// Copies the kind after the base has duplicated the inherited data into db.
		/// </summary>
		internal IfcDuctFitting(DatabaseIfc db, IfcDuctFitting e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Kind stays NOTDEFINED; set PredefinedType afterwards if needed.
		/// </summary>
		public IfcDuctFitting(DatabaseIfc db) : base(db) { }
		public IfcDuctFitting(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcDuctFitting(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the kind is dropped from the record. From IFC4 on, it is appended after
			// a comma.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later, mirroring BuildStringSTEP so that the parse position
			// matches the record.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDuctFittingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of ductfitting, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcDuctFittingType : IfcFlowFittingType
	{
		/// <summary>
		/// Kind of the duct fitting type, written for every release.
		/// </summary>
		internal IfcDuctFittingTypeEnum mPredefinedType = IfcDuctFittingTypeEnum.NOTDEFINED;
		public IfcDuctFittingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDuctFittingType() : base() { }
		/// <summary>
		/// The base copies into db under options; the kind is copied directly.
		/// </summary>
		internal IfcDuctFittingType(DatabaseIfc db, IfcDuctFittingType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name through the inherited property, then the kind.
		/// </summary>
		public IfcDuctFittingType(DatabaseIfc db, string name, IfcDuctFittingTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appends the kind whatever the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally as the last attribute.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDuctFittingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Pipe Fitting; IFC2x3 writes it as IfcFlowFitting.
	/// </summary>
	[Serializable]
	public partial class IfcPipeFitting : IfcFlowFitting
	{
		/// <summary>
		/// Pipe fitting kind. Replicate in IfcPipeFittingType doesn't set it, so a replicated
		/// fitting keeps NOTDEFINED here and carries its kind only through its type.
		/// </summary>
		internal IfcPipeFittingTypeEnum mPredefinedType = IfcPipeFittingTypeEnum.NOTDEFINED;
		public IfcPipeFittingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPipeFitting() : base() { }
		/// <summary>
		/// Copies the kind after the base copy into db.
		/// </summary>
		internal IfcPipeFitting(DatabaseIfc db, IfcPipeFitting e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Used by Replicate when the sink port has no host element. The fitting then gets its
		/// placement and representation through property setters.
		/// </summary>
		public IfcPipeFitting(DatabaseIfc db) : base(db) { }
		public IfcPipeFitting(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcPipeFitting(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is written only from IFC4 on; earlier releases return the base text alone.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Mirrors the release test in BuildStringSTEP.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPipeFittingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of pipefitting, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcPipeFittingType : IfcFlowFittingType
	{
		/// <summary>
		/// Kind of the pipe fitting type. The bend constructor below sets it to BEND.
		/// </summary>
		internal IfcPipeFittingTypeEnum mPredefinedType = IfcPipeFittingTypeEnum.NOTDEFINED;
		public IfcPipeFittingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPipeFittingType() : base() { }
		/// <summary>
		/// The kind is copied after the base copy. Property sets attached to t are handled, if at
		/// all, by the base under options.
		/// </summary>
		internal IfcPipeFittingType(DatabaseIfc db, IfcPipeFittingType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name and kind set here; the bend constructor chains to this one.
		/// </summary>
		public IfcPipeFittingType(DatabaseIfc db, string name, IfcPipeFittingTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// An occurrence of the type between the two ports: a pipe fitting in the host of the first
		/// port's element, placed where that port is, in the system, with a port connected to each.
		/// </summary>
		internal IfcPipeFitting Replicate(IfcDistributionPort sinkPort, IfcDistributionPort sourcePort, IfcDistributionSystem system, List<int> genData)
		{
			// Finds the element that owns sinkPort, first through its containment relation and
			// otherwise through the relating object of its nesting relation. A relating object
			// that isn't an IfcProduct, or no relation at all, gives null.
			IfcProduct element = sinkPort.mContainedIn != null ? sinkPort.mContainedIn.mRelatedElement : (sinkPort.mNests == null ? null : sinkPort.mNests.RelatingObject as IfcProduct);
			// The fitting goes into the same host as that element; a null element means there is
			// no host.
			IfcProduct host = element == null ? null : element.getHost();
			IfcProductDefinitionShape shape = null;
			// Only the first representation map of this type is used. With none, shape stays null
			// and the fitting gets no representation.
			IfcRepresentationMap map = RepresentationMaps.FirstOrDefault();
			if (map != null)
			{
				// The occurrence's shape is a mapped item of that map, so it refers to the type's
				// geometry rather than holding its own copy.
				shape = new IfcProductDefinitionShape(new IfcShapeRepresentation(new IfcMappedItem(map, genData)));
				// Step ids are recorded in genData in creation order: the shape representation,
				// then the product shape, and later the fitting itself.
				genData.Add(shape.Representations.First().StepId);
				genData.Add(shape.StepId);
			}
			// Both branches reuse sinkPort's own placement object, so the fitting sits where that
			// port is. Without a host, it is made loose in this type's database. With a host, host
			// and system go to the placement constructor.
			IfcPipeFitting fitting = host == null ? new IfcPipeFitting(mDatabase) { ObjectPlacement = sinkPort.ObjectPlacement, Representation = shape } : new IfcPipeFitting(host, sinkPort.ObjectPlacement, shape, system);
			// The host branch already passed system to its constructor, so only the hostless
			// branch assigns it here. A null system leaves the fitting in no system.
			if (host == null && system != null)
				system.AssignObject(fitting);
			// Links the fitting to this type, so the mapped shape and the type's kind describe it.
			fitting.setRelatingType(this);
			// The fitting's id goes into genData only after it exists, following the two shape ids
			// added above.
			genData.Add(fitting.StepId);
			// One new port on the fitting for each given port, sink first and then source. The
			// fitting must already exist, since each port takes it as its element.
			new IfcDistributionPort(fitting, sinkPort, genData);
			new IfcDistributionPort(fitting, sourcePort, genData);
			return fitting;
		}
		/// <summary>
		/// A bend: its NominalDiameter in Pset_PipeFittingTypeCommon, its BendAngle in
		/// Pset_PipeFittingTypeBend.
		/// </summary>
		public IfcPipeFittingType(DatabaseIfc db, string name, double nominalDiameter, double bendAngle) : this(db, name, IfcPipeFittingTypeEnum.BEND)
		{
			// Runs after the chained constructor has set Name and BEND. The diameter is wrapped as
			// a positive length in Pset_PipeFittingTypeCommon, with no conversion done here.
			new IfcPropertySet(this, "Pset_PipeFittingTypeCommon", new IfcPropertySingleValue(db, "NominalDiameter", new IfcPositiveLengthMeasure(nominalDiameter)));
			// The angle goes into its own set, Pset_PipeFittingTypeBend, as a positive plane
			// angle. For example, nominalDiameter 0.05 and bendAngle 90 are stored as
			// NominalDiameter 0.05 and BendAngle 90.
			new IfcPropertySet(this, "Pset_PipeFittingTypeBend", new IfcPropertySingleValue(db, "BendAngle", new IfcPositivePlaneAngleMeasure(bendAngle)));
		}

		/// <summary>
		/// Appends the kind for every release, so a bend type made above writes BEND in IFC2X3 as
		/// well.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally after the base attributes.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPipeFittingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Air Terminal; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcAirTerminal : IfcFlowTerminal
	{
		/// <summary>
		/// Air terminal kind, for example DIFFUSER or GRILLE. It is present in output only from
		/// IFC4 on.
		/// </summary>
		internal IfcAirTerminalTypeEnum mPredefinedType = IfcAirTerminalTypeEnum.NOTDEFINED;
		public IfcAirTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAirTerminal() : base() { }
		/// <summary>
		/// The base copies into db under options, then the kind is copied.
		/// </summary>
		internal IfcAirTerminal(DatabaseIfc db, IfcAirTerminal e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Kind starts at NOTDEFINED, as in every constructor here except the copy.
		/// </summary>
		public IfcAirTerminal(DatabaseIfc db) : base(db) { }
		public IfcAirTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcAirTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Pre-IFC4 output stops at the inherited attributes. From IFC4 on, the kind follows a
			// comma.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later; an IFC2X3 air terminal keeps NOTDEFINED after parsing.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcAirTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of airterminal, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcAirTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Air terminal type kind, written for every release.
		/// </summary>
		internal IfcAirTerminalTypeEnum mPredefinedType = IfcAirTerminalTypeEnum.NOTDEFINED;
		public IfcAirTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAirTerminalType() : base() { }
		/// <summary>
		/// The copy keeps the kind after the base has copied the rest.
		/// </summary>
		internal IfcAirTerminalType(DatabaseIfc db, IfcAirTerminalType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name via the inherited property, then the kind.
		/// </summary>
		public IfcAirTerminalType(DatabaseIfc db, string name, IfcAirTerminalTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test, so the kind is in IFC2X3 output too.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read for every release, to stay in step with BuildStringSTEP.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcAirTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Electric Appliance; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcElectricAppliance : IfcFlowTerminal
	{
		/// <summary>
		/// Electric appliance kind, for example DISHWASHER or FREEZER. It is written only from IFC4
		/// on.
		/// </summary>
		internal IfcElectricApplianceTypeEnum mPredefinedType = IfcElectricApplianceTypeEnum.NOTDEFINED;
		public IfcElectricApplianceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcElectricAppliance() : base() { }
		/// <summary>
		/// Copies the kind after the base has copied the inherited data into db.
		/// </summary>
		internal IfcElectricAppliance(DatabaseIfc db, IfcElectricAppliance e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED until PredefinedType is set.
		/// </summary>
		public IfcElectricAppliance(DatabaseIfc db) : base(db) { }
		public IfcElectricAppliance(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcElectricAppliance(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the record ends after the inherited attributes. From IFC4 on, one
			// attribute with the kind follows.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Same release test as BuildStringSTEP, so older records are not read past their end.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcElectricApplianceTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of electricappliance, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcElectricApplianceType : IfcFlowTerminalType
	{
		/// <summary>
		/// Kind of the appliance type, stored and written for every release.
		/// </summary>
		internal IfcElectricApplianceTypeEnum mPredefinedType = IfcElectricApplianceTypeEnum.NOTDEFINED;
		public IfcElectricApplianceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcElectricApplianceType() : base() { }
		/// <summary>
		/// The base copies under options; the kind is copied directly.
		/// </summary>
		internal IfcElectricApplianceType(DatabaseIfc db, IfcElectricApplianceType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name first, then the kind.
		/// </summary>
		public IfcElectricApplianceType(DatabaseIfc db, string name, IfcElectricApplianceTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the kind with no version check.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the last attribute for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcElectricApplianceTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Fire Suppression Terminal; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcFireSuppressionTerminal : IfcFlowTerminal
	{
		/// <summary>
		/// Fire suppression terminal kind, for example SPRINKLER or HOSEREEL. It is written only
		/// from IFC4 on.
		/// </summary>
		internal IfcFireSuppressionTerminalTypeEnum mPredefinedType = IfcFireSuppressionTerminalTypeEnum.NOTDEFINED;
		public IfcFireSuppressionTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFireSuppressionTerminal() : base() { }
		/// <summary>
		/// The kind is carried over after the base copy into db.
		/// </summary>
		internal IfcFireSuppressionTerminal(DatabaseIfc db, IfcFireSuppressionTerminal e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind starts at NOTDEFINED in this and the placement forms.
		/// </summary>
		public IfcFireSuppressionTerminal(DatabaseIfc db) : base(db) { }
		public IfcFireSuppressionTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcFireSuppressionTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns the base text alone for releases before IFC4. Otherwise the kind is appended
			// after a comma.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only when the release wrote it, which is IFC4 or later.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFireSuppressionTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of firesuppressionterminal, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcFireSuppressionTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Type-level kind, written for every release.
		/// </summary>
		internal IfcFireSuppressionTerminalTypeEnum mPredefinedType = IfcFireSuppressionTerminalTypeEnum.NOTDEFINED;
		public IfcFireSuppressionTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFireSuppressionTerminalType() : base() { }
		/// <summary>
		/// Copies the kind after the base copy.
		/// </summary>
		internal IfcFireSuppressionTerminalType(DatabaseIfc db, IfcFireSuppressionTerminalType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name through the inherited property, then the kind.
		/// </summary>
		public IfcFireSuppressionTerminalType(DatabaseIfc db, string name, IfcFireSuppressionTerminalTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is appended regardless of the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Consumed for every release, after the base attributes.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFireSuppressionTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Lamp; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcLamp : IfcFlowTerminal
	{
		/// <summary>
		/// Lamp kind, for example LED or HALOGEN. It is omitted from output before IFC4.
		/// </summary>
		internal IfcLampTypeEnum mPredefinedType = IfcLampTypeEnum.NOTDEFINED;
		public IfcLampTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcLamp() : base() { }
		/// <summary>
		/// The base copies the inherited data into db, then the kind is copied.
		/// </summary>
		internal IfcLamp(DatabaseIfc db, IfcLamp e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED here and in the placement forms.
		/// </summary>
		public IfcLamp(DatabaseIfc db) : base(db) { }
		public IfcLamp(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcLamp(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For IFC2X3 an LED lamp is written without its kind; for IFC4 the kind is the final
			// attribute.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Mirrors BuildStringSTEP: only IFC4 and later records are read for a kind.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcLampTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of lamp, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcLampType : IfcFlowTerminalType
	{
		/// <summary>
		/// Lamp type kind, written for every release.
		/// </summary>
		internal IfcLampTypeEnum mPredefinedType = IfcLampTypeEnum.NOTDEFINED;
		public IfcLampTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcLampType() : base() { }
		/// <summary>
		/// The kind is copied after the base duplicates the rest into db.
		/// </summary>
		internal IfcLampType(DatabaseIfc db, IfcLampType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name, then kind.
		/// </summary>
		public IfcLampType(DatabaseIfc db, string name, IfcLampTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test for the type.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Always reads the trailing kind.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcLampTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Light Fixture; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcLightFixture : IfcFlowTerminal
	{
		/// <summary>
		/// Light fixture kind, for example POINTSOURCE or SECURITYLIGHTING. It is present only in
		/// IFC4 and later output.
		/// </summary>
		internal IfcLightFixtureTypeEnum mPredefinedType = IfcLightFixtureTypeEnum.NOTDEFINED;
		public IfcLightFixtureTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcLightFixture() : base() { }
		/// <summary>
		/// Copies the kind after the base copy.
		/// </summary>
		internal IfcLightFixture(DatabaseIfc db, IfcLightFixture e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED.
		/// </summary>
		public IfcLightFixture(DatabaseIfc db) : base(db) { }
		public IfcLightFixture(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcLightFixture(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Drops the kind before IFC4 and appends it as the last attribute from IFC4 on.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Same release rule as BuildStringSTEP, so the parse position matches the record.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcLightFixtureTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of lightfixture, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcLightFixtureType : IfcFlowTerminalType
	{
		/// <summary>
		/// Fixture type kind, written for every release.
		/// </summary>
		internal IfcLightFixtureTypeEnum mPredefinedType = IfcLightFixtureTypeEnum.NOTDEFINED;
		public IfcLightFixtureTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcLightFixtureType() : base() { }
		/// <summary>
		/// The base copies under options; the kind is copied after it.
		/// </summary>
		internal IfcLightFixtureType(DatabaseIfc db, IfcLightFixtureType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name via the inherited property, then kind.
		/// </summary>
		public IfcLightFixtureType(DatabaseIfc db, string name, IfcLightFixtureTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is appended whatever the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcLightFixtureTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Outlet; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcOutlet : IfcFlowTerminal
	{
		/// <summary>
		/// Outlet kind, for example POWEROUTLET or DATAOUTLET. It is written from IFC4 on only.
		/// </summary>
		internal IfcOutletTypeEnum mPredefinedType = IfcOutletTypeEnum.NOTDEFINED;
		public IfcOutletTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcOutlet() : base() { }
		/// <summary>
		/// Carries the kind over after the base copy into db.
		/// </summary>
		internal IfcOutlet(DatabaseIfc db, IfcOutlet e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Leaves the kind at NOTDEFINED.
		/// </summary>
		public IfcOutlet(DatabaseIfc db) : base(db) { }
		public IfcOutlet(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcOutlet(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 only the inherited attributes are written. From IFC4 on, the kind
			// follows.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Parsed only for IFC4 and later, in step with BuildStringSTEP.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcOutletTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of outlet, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcOutletType : IfcFlowTerminalType
	{
		/// <summary>
		/// Outlet type kind, written for every release.
		/// </summary>
		internal IfcOutletTypeEnum mPredefinedType = IfcOutletTypeEnum.NOTDEFINED;
		public IfcOutletTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcOutletType() : base() { }
		/// <summary>
		/// Copies the kind after the base copy.
		/// </summary>
		internal IfcOutletType(DatabaseIfc db, IfcOutletType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name first, then the kind.
		/// </summary>
		public IfcOutletType(DatabaseIfc db, string name, IfcOutletTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No version check; the kind is always the last attribute.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Always consumes the trailing kind.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcOutletTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Sanitary Terminal; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcSanitaryTerminal : IfcFlowTerminal
	{
		/// <summary>
		/// Sanitary terminal kind, for example SINK or TOILETPAN. It appears in output from IFC4
		/// on.
		/// </summary>
		internal IfcSanitaryTerminalTypeEnum mPredefinedType = IfcSanitaryTerminalTypeEnum.NOTDEFINED;
		public IfcSanitaryTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSanitaryTerminal() : base() { }
		/// <summary>
		/// The kind is copied after the base duplicates the inherited data.
		/// </summary>
		internal IfcSanitaryTerminal(DatabaseIfc db, IfcSanitaryTerminal e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED until set.
		/// </summary>
		public IfcSanitaryTerminal(DatabaseIfc db) : base(db) { }
		public IfcSanitaryTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcSanitaryTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Pre-IFC4 records end after the inherited attributes. From IFC4 on, the kind is
			// appended after a comma.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind only for IFC4 and later, matching the write side.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSanitaryTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of sanitaryterminal, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSanitaryTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Type kind, written for every release.
		/// </summary>
		internal IfcSanitaryTerminalTypeEnum mPredefinedType = IfcSanitaryTerminalTypeEnum.NOTDEFINED;
		public IfcSanitaryTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSanitaryTerminalType() : base() { }
		/// <summary>
		/// The base copies under options, then the kind.
		/// </summary>
		internal IfcSanitaryTerminalType(DatabaseIfc db, IfcSanitaryTerminalType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name via the inherited property, then the kind.
		/// </summary>
		public IfcSanitaryTerminalType(DatabaseIfc db, string name, IfcSanitaryTerminalTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appends the kind regardless of the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the final attribute for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSanitaryTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Stack Terminal; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcStackTerminal : IfcFlowTerminal
	{
		/// <summary>
		/// Stack terminal kind, for example COWL or RAINWATERHOPPER. It is written only from IFC4
		/// on.
		/// </summary>
		internal IfcStackTerminalTypeEnum mPredefinedType = IfcStackTerminalTypeEnum.NOTDEFINED;
		public IfcStackTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcStackTerminal() : base() { }
		/// <summary>
		/// Copies the kind after the base copy into db.
		/// </summary>
		internal IfcStackTerminal(DatabaseIfc db, IfcStackTerminal e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind starts at NOTDEFINED.
		/// </summary>
		public IfcStackTerminal(DatabaseIfc db) : base(db) { }
		public IfcStackTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcStackTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the base text alone is returned. From IFC4 on, the kind is added as the
			// last attribute.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Same release test as the write side, so older records are not over-read.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcStackTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of stackterminal, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcStackTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Stack terminal type kind, written for every release.
		/// </summary>
		internal IfcStackTerminalTypeEnum mPredefinedType = IfcStackTerminalTypeEnum.NOTDEFINED;
		public IfcStackTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcStackTerminalType() : base() { }
		/// <summary>
		/// The kind is copied after the base copy.
		/// </summary>
		internal IfcStackTerminalType(DatabaseIfc db, IfcStackTerminalType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name, then kind.
		/// </summary>
		public IfcStackTerminalType(DatabaseIfc db, string name, IfcStackTerminalTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is always appended.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read for every release after the base attributes.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcStackTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Waste Terminal; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcWasteTerminal : IfcFlowTerminal
	{
		/// <summary>
		/// Waste terminal kind, for example FLOORTRAP or ROOFDRAIN. It is omitted before IFC4.
		/// </summary>
		internal IfcWasteTerminalTypeEnum mPredefinedType = IfcWasteTerminalTypeEnum.NOTDEFINED;
		public IfcWasteTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWasteTerminal() : base() { }
		/// <summary>
		/// Copies the kind after the base has copied the rest into db.
		/// </summary>
		internal IfcWasteTerminal(DatabaseIfc db, IfcWasteTerminal e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Leaves the kind at NOTDEFINED.
		/// </summary>
		public IfcWasteTerminal(DatabaseIfc db) : base(db) { }
		public IfcWasteTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcWasteTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns only the inherited attributes before IFC4 and appends the kind from IFC4 on.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Mirrors the release test in BuildStringSTEP.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcWasteTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of wasteterminal, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcWasteTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Type kind, written for every release.
		/// </summary>
		internal IfcWasteTerminalTypeEnum mPredefinedType = IfcWasteTerminalTypeEnum.NOTDEFINED;
		public IfcWasteTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWasteTerminalType() : base() { }
		/// <summary>
		/// The base copy comes first, then the kind.
		/// </summary>
		internal IfcWasteTerminalType(DatabaseIfc db, IfcWasteTerminalType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name via the inherited property, then the kind.
		/// </summary>
		public IfcWasteTerminalType(DatabaseIfc db, string name, IfcWasteTerminalTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test; the kind ends every record.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the last attribute unconditionally.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcWasteTerminalTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Space Heater; IFC2x3 writes it as IfcFlowTerminal.
	/// </summary>
	[Serializable]
	public partial class IfcSpaceHeater : IfcFlowTerminal
	{
		/// <summary>
		/// Space heater kind, CONVECTOR or RADIATOR when set. It is written only from IFC4 on.
		/// </summary>
		internal IfcSpaceHeaterTypeEnum mPredefinedType = IfcSpaceHeaterTypeEnum.NOTDEFINED;
		public IfcSpaceHeaterTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSpaceHeater() : base() { }
		/// <summary>
		/// The kind is copied after the base copy into db.
		/// </summary>
		internal IfcSpaceHeater(DatabaseIfc db, IfcSpaceHeater e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED here.
		/// </summary>
		public IfcSpaceHeater(DatabaseIfc db) : base(db) { }
		public IfcSpaceHeater(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcSpaceHeater(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is left out before IFC4. From IFC4 on, it is the last attribute.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later, matching BuildStringSTEP.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSpaceHeaterTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of spaceheater, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSpaceHeaterType : IfcFlowTerminalType
	{
		/// <summary>
		/// The type's kind. Unlike most types in this file, it is written and read only from IFC4
		/// on.
		/// </summary>
		internal IfcSpaceHeaterTypeEnum mPredefinedType = IfcSpaceHeaterTypeEnum.NOTDEFINED;
		public IfcSpaceHeaterTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSpaceHeaterType() : base() { }
		/// <summary>
		/// Copies the kind after the base copy.
		/// </summary>
		internal IfcSpaceHeaterType(DatabaseIfc db, IfcSpaceHeaterType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name, then kind.
		/// </summary>
		public IfcSpaceHeaterType(DatabaseIfc db, string name, IfcSpaceHeaterTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Before IFC4 the written class name is IfcDistributionElementType. The release is taken
		/// from the attached database, and a type with no database is treated as IFC4X3, so it gets
		/// the base name.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcDistributionElementType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Like the occurrences, and unlike most types here, the kind is dropped before IFC4.
			// The more general class name written then gets no PredefinedType attribute.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4 on, matching the conditional write above.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSpaceHeaterTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Switching Device; IFC2x3 writes it as IfcFlowController.
	/// </summary>
	[Serializable]
	public partial class IfcSwitchingDevice : IfcFlowController
	{
		/// <summary>
		/// Switching device kind, for example TOGGLESWITCH or RELAY. It is present only in IFC4 and
		/// later output.
		/// </summary>
		internal IfcSwitchingDeviceTypeEnum mPredefinedType = IfcSwitchingDeviceTypeEnum.NOTDEFINED;
		public IfcSwitchingDeviceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSwitchingDevice() : base() { }
		/// <summary>
		/// Carries the kind over after the base copy into db.
		/// </summary>
		internal IfcSwitchingDevice(DatabaseIfc db, IfcSwitchingDevice e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind starts at NOTDEFINED.
		/// </summary>
		public IfcSwitchingDevice(DatabaseIfc db) : base(db) { }
		public IfcSwitchingDevice(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcSwitchingDevice(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 only the base text is written. From IFC4 on, the kind follows a comma.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Same release rule as the write side, so pos stays aligned.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSwitchingDeviceTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of switchingdevice, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSwitchingDeviceType : IfcFlowControllerType
	{
		/// <summary>
		/// Switching device type kind, written for every release.
		/// </summary>
		internal IfcSwitchingDeviceTypeEnum mPredefinedType = IfcSwitchingDeviceTypeEnum.NOTDEFINED;
		public IfcSwitchingDeviceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSwitchingDeviceType() : base() { }
		/// <summary>
		/// The base copies under options; the kind is copied directly.
		/// </summary>
		internal IfcSwitchingDeviceType(DatabaseIfc db, IfcSwitchingDeviceType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name via the inherited property, then the kind.
		/// </summary>
		public IfcSwitchingDeviceType(DatabaseIfc db, string name, IfcSwitchingDeviceTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appends the kind.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Always reads the kind after the base attributes.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSwitchingDeviceTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Pump; IFC2x3 writes it as IfcFlowMovingDevice.
	/// </summary>
	[Serializable]
	public partial class IfcPump : IfcFlowMovingDevice
	{
		/// <summary>
		/// Pump kind, for example CIRCULATOR or SUMPPUMP. It is written only from IFC4 on.
		/// </summary>
		internal IfcPumpTypeEnum mPredefinedType = IfcPumpTypeEnum.NOTDEFINED;
		public IfcPumpTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPump() : base() { }
		/// <summary>
		/// Copies the kind after the base copy.
		/// </summary>
		internal IfcPump(DatabaseIfc db, IfcPump e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED until set.
		/// </summary>
		public IfcPump(DatabaseIfc db) : base(db) { }
		public IfcPump(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcPump(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A SUMPPUMP pump is written with just its base text for IFC2X3; for IFC4 a comma and
			// the kind's value are added.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Only IFC4 and later records are read for a kind, so a pump parsed from IFC2X3 keeps
			// NOTDEFINED.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPumpTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of pump, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcPumpType : IfcFlowMovingDeviceType
	{
		/// <summary>
		/// Pump type kind, written for every release.
		/// </summary>
		internal IfcPumpTypeEnum mPredefinedType = IfcPumpTypeEnum.NOTDEFINED;
		public IfcPumpTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPumpType() : base() { }
		/// <summary>
		/// Copies the kind after the base copy into db.
		/// </summary>
		internal IfcPumpType(DatabaseIfc db, IfcPumpType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name first, then the kind.
		/// </summary>
		public IfcPumpType(DatabaseIfc db, string name, IfcPumpTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test for the type.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Consumes the trailing kind for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPumpTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Burner; IFC2x3 writes it as IfcEnergyConversionDevice.
	/// </summary>
	[Serializable]
	public partial class IfcBurner : IfcEnergyConversionDevice
	{
		/// <summary>
		/// Burner kind; only NOTDEFINED and USERDEFINED exist. It is written from IFC4 on.
		/// </summary>
		internal IfcBurnerTypeEnum mPredefinedType = IfcBurnerTypeEnum.NOTDEFINED;
		public IfcBurnerTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBurner() : base() { }
		/// <summary>
		/// The kind is copied after the base copy.
		/// </summary>
		internal IfcBurner(DatabaseIfc db, IfcBurner e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Leaves the kind at NOTDEFINED.
		/// </summary>
		public IfcBurner(DatabaseIfc db) : base(db) { }
		public IfcBurner(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcBurner(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns the base text alone before IFC4. From IFC4 on, the kind is appended.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Matches the write side's release test.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBurnerTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of burner, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcBurnerType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The burner type's kind, which is only written and read from IFC4 on.
		/// </summary>
		internal IfcBurnerTypeEnum mPredefinedType = IfcBurnerTypeEnum.NOTDEFINED;
		public IfcBurnerTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBurnerType() : base() { }
		/// <summary>
		/// The base copy comes first, then the kind.
		/// </summary>
		internal IfcBurnerType(DatabaseIfc db, IfcBurnerType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name via the inherited property, then the kind.
		/// </summary>
		public IfcBurnerType(DatabaseIfc db, string name, IfcBurnerTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Before IFC4 the written class name is IfcDistributionElementType. With no database
		/// attached, IFC4X3 is assumed and the base name is used.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcDistributionElementType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// As with the space heater type, the kind is dropped before IFC4 to go with the more
			// general class name written then.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4 on, matching BuildStringSTEP.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBurnerTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Actuator; IFC2x3 writes it as IfcDistributionControlElement.
	/// </summary>
	[Serializable]
	public partial class IfcActuator : IfcDistributionControlElement
	{
		/// <summary>
		/// Actuator kind, for example ELECTRICACTUATOR or PNEUMATICACTUATOR. It is written only
		/// from IFC4 on.
		/// </summary>
		internal IfcActuatorTypeEnum mPredefinedType = IfcActuatorTypeEnum.NOTDEFINED;
		public IfcActuatorTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcActuator() : base() { }
		/// <summary>
		/// Copies the kind after the base duplicates the rest into db.
		/// </summary>
		internal IfcActuator(DatabaseIfc db, IfcActuator e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind starts at NOTDEFINED.
		/// </summary>
		public IfcActuator(DatabaseIfc db) : base(db) { }
		public IfcActuator(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcActuator(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the record ends after the inherited attributes. From IFC4 on, the kind
			// is appended.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Same release test as BuildStringSTEP.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcActuatorTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of actuator, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcActuatorType : IfcDistributionControlElementType
	{
		/// <summary>
		/// Actuator type kind, written for every release.
		/// </summary>
		internal IfcActuatorTypeEnum mPredefinedType = IfcActuatorTypeEnum.NOTDEFINED;
		public IfcActuatorTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcActuatorType() : base() { }
		/// <summary>
		/// The kind is copied after the base copy.
		/// </summary>
		internal IfcActuatorType(DatabaseIfc db, IfcActuatorType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name, then kind.
		/// </summary>
		public IfcActuatorType(DatabaseIfc db, string name, IfcActuatorTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appends the kind.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Always reads the final attribute.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcActuatorTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Alarm; IFC2x3 writes it as IfcDistributionControlElement.
	/// </summary>
	[Serializable]
	public partial class IfcAlarm : IfcDistributionControlElement
	{
		/// <summary>
		/// Alarm kind, for example BELL or SIREN. It is present only in IFC4 and later output.
		/// </summary>
		internal IfcAlarmTypeEnum mPredefinedType = IfcAlarmTypeEnum.NOTDEFINED;
		public IfcAlarmTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlarm() : base() { }
		/// <summary>
		/// Copies the kind after the base copy into db.
		/// </summary>
		internal IfcAlarm(DatabaseIfc db, IfcAlarm e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED.
		/// </summary>
		public IfcAlarm(DatabaseIfc db) : base(db) { }
		public IfcAlarm(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcAlarm(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is omitted before IFC4 and appended as the last attribute from IFC4 on.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4 on, in step with the writer.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcAlarmTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of alarm, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcAlarmType : IfcDistributionControlElementType
	{
		/// <summary>
		/// Alarm type kind, written for every release.
		/// </summary>
		internal IfcAlarmTypeEnum mPredefinedType = IfcAlarmTypeEnum.NOTDEFINED;
		public IfcAlarmTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlarmType() : base() { }
		/// <summary>
		/// The base copies under options, then the kind.
		/// </summary>
		internal IfcAlarmType(DatabaseIfc db, IfcAlarmType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name via the inherited property, then the kind.
		/// </summary>
		public IfcAlarmType(DatabaseIfc db, string name, IfcAlarmTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test; the kind always ends the record.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcAlarmTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Controller; IFC2x3 writes it as IfcDistributionControlElement.
	/// </summary>
	[Serializable]
	public partial class IfcController : IfcDistributionControlElement
	{
		/// <summary>
		/// Controller kind, for example TWOPOSITION or PROGRAMMABLE. It is written from IFC4 on
		/// only.
		/// </summary>
		internal IfcControllerTypeEnum mPredefinedType = IfcControllerTypeEnum.NOTDEFINED;
		public IfcControllerTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcController() : base() { }
		/// <summary>
		/// The kind is copied after the base copy into db.
		/// </summary>
		internal IfcController(DatabaseIfc db, IfcController e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// Leaves the kind at NOTDEFINED.
		/// </summary>
		public IfcController(DatabaseIfc db) : base(db) { }
		public IfcController(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcController(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 only the base text is returned. From IFC4 on, the kind follows a comma.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Mirrors the release test on the write side.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcControllerTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of controller, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcControllerType : IfcDistributionControlElementType
	{
		/// <summary>
		/// Controller type kind, written for every release.
		/// </summary>
		internal IfcControllerTypeEnum mPredefinedType = IfcControllerTypeEnum.NOTDEFINED;
		public IfcControllerTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcControllerType() : base() { }
		/// <summary>
		/// Copies the kind after the base copy.
		/// </summary>
		internal IfcControllerType(DatabaseIfc db, IfcControllerType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name first, then kind.
		/// </summary>
		public IfcControllerType(DatabaseIfc db, string name, IfcControllerTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appends the kind regardless of the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the trailing kind for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcControllerTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Sensor; IFC2x3 writes it as IfcDistributionControlElement.
	/// </summary>
	[Serializable]
	public partial class IfcSensor : IfcDistributionControlElement
	{
		/// <summary>
		/// Sensor kind, drawn from a long list such as SMOKESENSOR or TEMPERATURESENSOR. It is
		/// written only from IFC4 on.
		/// </summary>
		internal IfcSensorTypeEnum mPredefinedType = IfcSensorTypeEnum.NOTDEFINED;
		public IfcSensorTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSensor() : base() { }
		/// <summary>
		/// Copies the kind after the base copy into db.
		/// </summary>
		internal IfcSensor(DatabaseIfc db, IfcSensor e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind starts at NOTDEFINED.
		/// </summary>
		public IfcSensor(DatabaseIfc db) : base(db) { }
		public IfcSensor(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcSensor(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Pre-IFC4 output stops after the inherited attributes. From IFC4 on, the kind is the
			// last attribute.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later, matching BuildStringSTEP.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSensorTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of sensor, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSensorType : IfcDistributionControlElementType
	{
		/// <summary>
		/// Sensor type kind, written for every release.
		/// </summary>
		internal IfcSensorTypeEnum mPredefinedType = IfcSensorTypeEnum.NOTDEFINED;
		public IfcSensorTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSensorType() : base() { }
		/// <summary>
		/// The base copy comes first, then the kind.
		/// </summary>
		internal IfcSensorType(DatabaseIfc db, IfcSensorType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name via the inherited property, then the kind.
		/// </summary>
		public IfcSensorType(DatabaseIfc db, string name, IfcSensorTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appends the kind.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Always consumes the final attribute.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSensorTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Flow Instrument; IFC2x3 writes it as IfcDistributionControlElement.
	/// </summary>
	[Serializable]
	public partial class IfcFlowInstrument : IfcDistributionControlElement
	{
		/// <summary>
		/// Flow instrument kind, for example THERMOMETER or PRESSUREGAUGE. It is present only from
		/// IFC4 on.
		/// </summary>
		internal IfcFlowInstrumentTypeEnum mPredefinedType = IfcFlowInstrumentTypeEnum.NOTDEFINED;
		public IfcFlowInstrumentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFlowInstrument() : base() { }
		/// <summary>
		/// The kind is copied after the base copy.
		/// </summary>
		internal IfcFlowInstrument(DatabaseIfc db, IfcFlowInstrument e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The kind stays NOTDEFINED.
		/// </summary>
		public IfcFlowInstrument(DatabaseIfc db) : base(db) { }
		public IfcFlowInstrument(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcFlowInstrument(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is dropped before IFC4 and appended after a comma from IFC4 on.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Same release test as the write side.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFlowInstrumentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of flowinstrument, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcFlowInstrumentType : IfcDistributionControlElementType
	{
		/// <summary>
		/// Instrument type kind, written for every release.
		/// </summary>
		internal IfcFlowInstrumentTypeEnum mPredefinedType = IfcFlowInstrumentTypeEnum.NOTDEFINED;
		public IfcFlowInstrumentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFlowInstrumentType() : base() { }
		/// <summary>
		/// Copies the kind after the base copy into db.
		/// </summary>
		internal IfcFlowInstrumentType(DatabaseIfc db, IfcFlowInstrumentType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name, then kind.
		/// </summary>
		public IfcFlowInstrumentType(DatabaseIfc db, string name, IfcFlowInstrumentTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No version check for the type.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind for every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFlowInstrumentTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC2x3 gas terminal type (IFC4 has burners); later releases write a burner type.
	/// </summary>
	[Serializable]
	public partial class IfcGasTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Gas terminal kind. It is written only for releases before IFC4; later releases write a
		/// fixed token in its place.
		/// </summary>
		internal IfcGasTerminalTypeEnum mPredefinedType = IfcGasTerminalTypeEnum.NOTDEFINED;
		public IfcGasTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcGasTerminalType() : base() { }
		/// <summary>
		/// The base copies under options, then the kind is copied.
		/// </summary>
		internal IfcGasTerminalType(DatabaseIfc db, IfcGasTerminalType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets Name via the inherited property, then the kind.
		/// </summary>
		public IfcGasTerminalType(DatabaseIfc db, string name, IfcGasTerminalTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Before IFC4 the type's own kind is written. From IFC4 on, the literal .USERDEFINED.
		/// token is written whatever mPredefinedType holds, so a GASBOOSTER type carries no trace
		/// of that kind in IFC4 output.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A burner type has none of the gas terminal kinds.
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "," + IfcProduct.enumValue(mPredefinedType) : ",.USERDEFINED.");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the final attribute as a gas terminal kind for every release, with no release
			// test.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcGasTerminalTypeEnum.NOTDEFINED);
		}
		/// <summary>
		/// From IFC4 on, with a database attached, the written name is IfcBurnerType. With no
		/// database the base name is used, whereas the space heater and burner types assume IFC4X3
		/// in that case.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release >= ReleaseVersion.IFC4 ? "IfcBurnerType" : base.StepClassName; } }
	}
}
