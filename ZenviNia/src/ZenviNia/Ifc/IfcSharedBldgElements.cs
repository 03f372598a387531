using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// NOTDEFINED is the first member of every enum here, so it is value 0. That makes it the
	/// starting value of each mPredefinedType field, the default passed to IfcProduct.parseEnum
	/// when reading, and what Enum.TryParse leaves in its out argument when the text names no
	/// member.
	/// </summary>
	public enum IfcBeamTypeEnum { NOTDEFINED, USERDEFINED, BEAM, CORNICE, DIAPHRAGM, EDGEBEAM, GIRDER_SEGMENT, HATSTONE, HOLLOWCORE, JOIST, LINTEL, PIERCAP, SPANDREL, T_BEAM };
	public enum IfcColumnTypeEnum { NOTDEFINED, USERDEFINED, COLUMN, PIERSTEM, PIERSTEM_SEGMENT, PILASTER, STANDCOLUMN };
	public enum IfcSlabTypeEnum { NOTDEFINED, USERDEFINED, APPROACH_SLAB, BASESLAB, FLOOR, LANDING, PAVING, ROOF, SIDEWALK, TRACKSLAB, WEARING };
	public enum IfcWallTypeEnum { NOTDEFINED, USERDEFINED, ELEMENTEDWALL, MOVABLE, PARAPET, PARTITIONING, PLUMBINGWALL, POLYGONAL, RETAININGWALL, SHEAR, SOLIDWALL, STANDARD, WAVEWALL };
	/// <summary>
	/// No door kind is written or read before IFC4 (see IfcDoor.BuildStringSTEP), so a door's kind
	/// is lost when it is written to IFC2x3.
	/// </summary>
	public enum IfcDoorTypeEnum { NOTDEFINED, USERDEFINED, BOOM_BARRIER, DOOR, GATE, TRAPDOOR, TURNSTILE };
	/// <summary>
	/// IfcDoorType.BuildStringSTEP picks some IFC2x3 operations by their position in this list
	/// (LIFTING_HORIZONTAL through LIFTING_VERTICAL_RIGHT, and SWING_FIXED_LEFT to the end).
	/// Inserting or reordering members changes which operations an IFC2x3 door style writes as
	/// USERDEFINED.
	/// </summary>
	public enum IfcDoorTypeOperationEnum { NOTDEFINED, USERDEFINED, DOUBLE_DOOR_DOUBLE_SWING, DOUBLE_DOOR_FOLDING, DOUBLE_DOOR_LIFTING_VERTICAL, DOUBLE_DOOR_SINGLE_SWING, DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT, DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT, DOUBLE_DOOR_SLIDING, DOUBLE_SWING_LEFT, DOUBLE_SWING_RIGHT, FOLDING_TO_LEFT, FOLDING_TO_RIGHT, LIFTING_HORIZONTAL, LIFTING_VERTICAL_LEFT, LIFTING_VERTICAL_RIGHT, REVOLVING, REVOLVING_VERTICAL, ROLLINGUP, SINGLE_SWING_LEFT, SINGLE_SWING_RIGHT, SLIDING_TO_LEFT, SLIDING_TO_RIGHT, SWING_FIXED_LEFT, SWING_FIXED_RIGHT };
	public enum IfcWindowTypeEnum { NOTDEFINED, USERDEFINED, LIGHTDOME, SKYLIGHT, WINDOW };
	/// <summary>
	/// Before IFC4, IfcWindowType writes this value in the window style's operation place, after a
	/// construction type that is left unset.
	/// </summary>
	public enum IfcWindowTypePartitioningEnum { NOTDEFINED, USERDEFINED, DOUBLE_PANEL_HORIZONTAL, DOUBLE_PANEL_VERTICAL, SINGLE_PANEL, TRIPLE_PANEL_BOTTOM, TRIPLE_PANEL_HORIZONTAL, TRIPLE_PANEL_LEFT, TRIPLE_PANEL_RIGHT, TRIPLE_PANEL_TOP, TRIPLE_PANEL_VERTICAL };
	public enum IfcPlateTypeEnum { NOTDEFINED, USERDEFINED, BASE_PLATE, COVER_PLATE, CURTAIN_PANEL, FLANGE_PLATE, GUSSET_PLATE, SHEET, SPLICE_PLATE, STIFFENER_PLATE, WEB_PLATE };
	public enum IfcMemberTypeEnum { NOTDEFINED, USERDEFINED, ARCH_SEGMENT, BRACE, CHORD, COLLAR, MEMBER, MULLION, PLATE, POST, PURLIN, RAFTER, STAY_CABLE, STIFFENING_RIB, STRINGER, STRUCTURALCABLE, STRUT, STUD, SUSPENDER, SUSPENSION_CABLE, TIEBAR };
	public enum IfcRailingTypeEnum { NOTDEFINED, USERDEFINED, BALUSTRADE, FENCE, GUARDRAIL, HANDRAIL };
	public enum IfcRampTypeEnum { NOTDEFINED, USERDEFINED, HALF_TURN_RAMP, QUARTER_TURN_RAMP, SPIRAL_RAMP, STRAIGHT_RUN_RAMP, TWO_QUARTER_TURN_RAMP, TWO_STRAIGHT_RUN_RAMP };
	public enum IfcRampFlightTypeEnum { NOTDEFINED, USERDEFINED, SPIRAL, STRAIGHT };
	public enum IfcRoofTypeEnum { NOTDEFINED, USERDEFINED, BARREL_ROOF, BUTTERFLY_ROOF, DOME_ROOF, FLAT_ROOF, FREEFORM, GABLE_ROOF, GAMBREL_ROOF, HIPPED_GABLE_ROOF, HIP_ROOF, MANSARD_ROOF, PAVILION_ROOF, RAINBOW_ROOF, SHED_ROOF };
	public enum IfcStairTypeEnum { NOTDEFINED, USERDEFINED, CURVED_RUN_STAIR, DOUBLE_RETURN_STAIR, HALF_TURN_STAIR, HALF_WINDING_STAIR, LADDER, QUARTER_TURN_STAIR, QUARTER_WINDING_STAIR, SPIRAL_STAIR, STRAIGHT_RUN_STAIR, THREE_QUARTER_TURN_STAIR, THREE_QUARTER_WINDING_STAIR, TWO_CURVED_RUN_STAIR, TWO_QUARTER_TURN_STAIR, TWO_QUARTER_WINDING_STAIR, TWO_STRAIGHT_RUN_STAIR };
	public enum IfcStairFlightTypeEnum { NOTDEFINED, USERDEFINED, CURVED, FREEFORM, SPIRAL, STRAIGHT, WINDER };
	public enum IfcCoveringTypeEnum { NOTDEFINED, USERDEFINED, CEILING, CLADDING, COPING, FLOORING, INSULATION, MEMBRANE, MOLDING, ROOFING, SKIRTINGBOARD, SLEEVING, TOPPING, WRAPPING };
	/// <summary>
	/// It has only the two generic members, so a curtain wall's kind is either unset or user
	/// defined.
	/// </summary>
	public enum IfcCurtainWallTypeEnum { NOTDEFINED, USERDEFINED };
	public enum IfcShadingDeviceTypeEnum { NOTDEFINED, USERDEFINED, AWNING, JALOUSIE, LOUVER, SHUTTER, SUNSHADE };
	/// <summary>
	/// An IfcBuildingElementProxy written for IFC2x3 writes "$" where this kind would go, and one
	/// read from IFC2x3 skips that field.
	/// </summary>
	public enum IfcBuildingElementProxyTypeEnum { NOTDEFINED, USERDEFINED, COMPLEX, ELEMENT, PARTIAL, PROVISIONFORSPACE, PROVISIONFORVOID };
	public enum IfcElementAssemblyTypeEnum { NOTDEFINED, USERDEFINED, ABUTMENT, ACCESSORY_ASSEMBLY, ARCH, BEAM_GRID, BRACED_FRAME, CROSS_BRACING, DECK, DILATATIONPANEL, ENTRANCEWORKS, GIRDER, GRID, MAST, PIER, PYLON, RAIL_MECHANICAL_EQUIPMENT_ASSEMBLY, REINFORCEMENT_UNIT, RIGID_FRAME, SHELTER, SIGNALASSEMBLY, SLAB_FIELD, SUMPBUSTER, SUPPORTINGASSEMBLY, SUSPENSIONASSEMBLY, TRACKPANEL, TRACTION_SWITCHING_ASSEMBLY, TRAFFIC_CALMING_DEVICE, TRUSS, TURNOUTPANEL };
	public enum IfcFurnitureTypeEnum { NOTDEFINED, USERDEFINED, BED, CHAIR, DESK, FILECABINET, SHELF, SOFA, TABLE, TECHNICALCABINET };
	public enum IfcSystemFurnitureElementTypeEnum { NOTDEFINED, USERDEFINED, PANEL, SUBRACK, WORKSURFACE };
	public enum IfcGeographicElementTypeEnum { NOTDEFINED, USERDEFINED, SOIL_BORING_POINT, TERRAIN, VEGETATION };
	public enum IfcTransportElementTypeEnum { NOTDEFINED, USERDEFINED, CRANEWAY, ELEVATOR, ESCALATOR, HAULINGGEAR, LIFTINGGEAR, MOVINGWALKWAY };
	/// <summary>
	/// Unlike the kind enums, this one has no USERDEFINED member. IfcElementAssembly writes it in
	/// every release, and so does IfcFurnitureType.
	/// </summary>
	public enum IfcAssemblyPlaceEnum { NOTDEFINED, SITE, FACTORY };

	#region Built elements
	/// <summary>
	/// Type of a built element (IFC4: IfcBuildingElementType).
	/// </summary>
	[Serializable]
	public abstract partial class IfcBuiltElementType : IfcElementType
	{
		protected IfcBuiltElementType() : base() { }
		protected IfcBuiltElementType(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Adds nothing to the duplicate of its own. Everything comes from the IfcElementType
		/// constructor with the same options.
		/// </summary>
		protected IfcBuiltElementType(DatabaseIfc db, IfcBuiltElementType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Beam; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcBeam : IfcBuiltElement
	{
		/// <summary>
		/// Starts as NOTDEFINED and stays so after ParseStep reads an IFC2x3 record, which holds no
		/// beam kind.
		/// </summary>
		internal IfcBeamTypeEnum mPredefinedType = IfcBeamTypeEnum.NOTDEFINED;
		public IfcBeamTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBeam() : base() { }
		/// <summary>
		/// The base constructors copy the shared attributes (the IfcRoot part keeps GlobalId, Name
		/// and Description). Only the kind is copied here, once they are done.
		/// </summary>
		internal IfcBeam(DatabaseIfc db, IfcBeam e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcBeam(DatabaseIfc db) : base(db) { }
		public IfcBeam(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Along a line, an arc or a curve: the profile of the type swept along it (see IfcElement).
		/// </summary>
		public IfcBeam(IfcObjectDefinition host, IfcBeamType type, Line line, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinalPoint, clippings, genData) { }
		/// <summary>
		/// Only the curve form takes ConvertCurveOptions; the line and arc forms go to the base
		/// class without conversion options.
		/// </summary>
		public IfcBeam(IfcObjectDefinition host, IfcBeamType type, Arc arc, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, arc, orient, cardinalPoint, clippings, genData) { }
		public IfcBeam(IfcObjectDefinition host, IfcBeamType type, Curve curve, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, curve, orient, cardinalPoint, clippings, options, genData) { }

		/// <summary>
		/// An IFC2x3 IfcBeam has no kind, so its record ends with the base attributes. From IFC4
		/// the kind follows as the last attribute, written by IfcProduct.enumValue.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind only where BuildStringSTEP writes it. Reading it for IFC2x3 would
			// take a field beyond the base attributes that such a record does not hold.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBeamTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4 standard case of beam (extruded along its material usage); IFC4X3 writes it as IfcBeam.
	/// </summary>
	[Serializable]
	public partial class IfcBeamStandardCase : IfcBeam
	{
		internal IfcBeamStandardCase() : base() { }
		internal IfcBeamStandardCase(DatabaseIfc db, IfcBeamStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcBeamStandardCase(DatabaseIfc db) : base(db) { }
		public IfcBeamStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Along a line, an arc or a curve: the profile of the type swept along it (see IfcElement).
		/// </summary>
		public IfcBeamStandardCase(IfcObjectDefinition host, IfcBeamType type, Line line, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinalPoint, clippings, genData) { }
		public IfcBeamStandardCase(IfcObjectDefinition host, IfcBeamType type, Arc arc, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, arc, orient, cardinalPoint, clippings, genData) { }
		public IfcBeamStandardCase(IfcObjectDefinition host, IfcBeamType type, Curve curve, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, curve, orient, cardinalPoint, clippings, options, genData) { }

		/// <summary>
		/// The release is the database's, or IFC4X3 when the entity has no database. Before IFC4
		/// and from IFC4X3_RC1 on, the standard case is written under the plain name IfcBeam; its
		/// attributes stay the same because BuildStringSTEP is inherited. Releases from IFC4 below
		/// IFC4X3_RC1 keep the base property's name. Example: a database at IFC2x3 gives "IfcBeam",
		/// and an entity without a database gives "IfcBeam" as well.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 || release >= ReleaseVersion.IFC4X3_RC1 ? "IfcBeam" : base.StepClassName; } }
	}
	/// <summary>
	/// Column; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcColumn : IfcBuiltElement
	{
		/// <summary>
		/// The kind has the same place in the record as a beam's: after the base attributes, from
		/// IFC4 only.
		/// </summary>
		internal IfcColumnTypeEnum mPredefinedType = IfcColumnTypeEnum.NOTDEFINED;
		public IfcColumnTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcColumn() : base() { }
		/// <summary>
		/// The duplicate keeps the source's kind; the rest is copied by the base constructors.
		/// </summary>
		internal IfcColumn(DatabaseIfc db, IfcColumn e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcColumn(DatabaseIfc db) : base(db) { }
		public IfcColumn(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Along a line, an arc or a curve: the profile of the type swept along it (see IfcElement).
		/// </summary>
		public IfcColumn(IfcObjectDefinition host, IfcColumnType type, Line line, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinalPoint, clippings, genData) { }
		public IfcColumn(IfcObjectDefinition host, IfcColumnType type, Arc arc, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, arc, orient, cardinalPoint, clippings, genData) { }
		/// <summary>
		/// The curve form converts the curve with the given options; the line and arc forms take
		/// none.
		/// </summary>
		public IfcColumn(IfcObjectDefinition host, IfcColumnType type, Curve curve, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, curve, orient, cardinalPoint, clippings, options, genData) { }

		/// <summary>
		/// Before IFC4 the column record is the base attributes alone; from IFC4 the kind is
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
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind under the same release test as the writer, so records written by this
			// class read back field for field.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcColumnTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4 standard case of column (extruded along its material usage); IFC4X3 writes it as IfcColumn.
	/// </summary>
	[Serializable]
	public partial class IfcColumnStandardCase : IfcColumn
	{
		internal IfcColumnStandardCase() : base() { }
		internal IfcColumnStandardCase(DatabaseIfc db, IfcColumnStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcColumnStandardCase(DatabaseIfc db) : base(db) { }
		public IfcColumnStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Along a line, an arc or a curve: the profile of the type swept along it (see IfcElement).
		/// </summary>
		public IfcColumnStandardCase(IfcObjectDefinition host, IfcColumnType type, Line line, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinalPoint, clippings, genData) { }
		public IfcColumnStandardCase(IfcObjectDefinition host, IfcColumnType type, Arc arc, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, arc, orient, cardinalPoint, clippings, genData) { }
		public IfcColumnStandardCase(IfcObjectDefinition host, IfcColumnType type, Curve curve, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, curve, orient, cardinalPoint, clippings, options, genData) { }

		/// <summary>
		/// Writes the plain IfcColumn name before IFC4 and from IFC4X3_RC1; in between the standard
		/// case keeps its own name from the base property. An entity without a database is treated
		/// as IFC4X3 and so writes "IfcColumn".
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 || release >= ReleaseVersion.IFC4X3_RC1 ? "IfcColumn" : base.StepClassName; } }
	}
	/// <summary>
	/// Member; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcMember : IfcBuiltElement
	{
		/// <summary>
		/// NOTDEFINED until set, and it stays NOTDEFINED for a member read from IFC2x3.
		/// </summary>
		internal IfcMemberTypeEnum mPredefinedType = IfcMemberTypeEnum.NOTDEFINED;
		public IfcMemberTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcMember() : base() { }
		/// <summary>
		/// Only the kind is added to what the base constructors copy.
		/// </summary>
		internal IfcMember(DatabaseIfc db, IfcMember e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcMember(DatabaseIfc db) : base(db) { }
		public IfcMember(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Along a line, an arc or a curve: the profile of the type swept along it (see IfcElement).
		/// </summary>
		public IfcMember(IfcObjectDefinition host, IfcMemberType type, Line line, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinalPoint, clippings, genData) { }
		public IfcMember(IfcObjectDefinition host, IfcMemberType type, Arc arc, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, arc, orient, cardinalPoint, clippings, genData) { }
		/// <summary>
		/// Of the three sweep forms, only this one needs curve conversion options, because an
		/// arbitrary curve has to be turned into an IFC curve.
		/// </summary>
		public IfcMember(IfcObjectDefinition host, IfcMemberType type, Curve curve, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, curve, orient, cardinalPoint, clippings, options, genData) { }

		/// <summary>
		/// IFC2x3 IfcMember records stop after the base attributes; IFC4 and later add the kind.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Release test mirrors BuildStringSTEP; changing one without the other shifts every
			// following field when a file is read.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcMemberTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4 standard case of member (extruded along its material usage); IFC4X3 writes it as IfcMember.
	/// </summary>
	[Serializable]
	public partial class IfcMemberStandardCase : IfcMember
	{
		internal IfcMemberStandardCase() : base() { }
		internal IfcMemberStandardCase(DatabaseIfc db, IfcMemberStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcMemberStandardCase(DatabaseIfc db) : base(db) { }
		public IfcMemberStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Along a line, an arc or a curve: the profile of the type swept along it (see IfcElement).
		/// </summary>
		public IfcMemberStandardCase(IfcObjectDefinition host, IfcMemberType type, Line line, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinalPoint, clippings, genData) { }
		public IfcMemberStandardCase(IfcObjectDefinition host, IfcMemberType type, Arc arc, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, arc, orient, cardinalPoint, clippings, genData) { }
		public IfcMemberStandardCase(IfcObjectDefinition host, IfcMemberType type, Curve curve, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, curve, orient, cardinalPoint, clippings, options, genData) { }

		/// <summary>
		/// Same mapping as the other standard cases: "IfcMember" before IFC4 and from IFC4X3_RC1,
		/// the standard-case name between them, and IFC4X3 assumed when there is no database.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 || release >= ReleaseVersion.IFC4X3_RC1 ? "IfcMember" : base.StepClassName; } }
	}
	/// <summary>
	/// Plate; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcPlate : IfcBuiltElement
	{
		/// <summary>
		/// A plate's kind, written after the base attributes from IFC4 only.
		/// </summary>
		internal IfcPlateTypeEnum mPredefinedType = IfcPlateTypeEnum.NOTDEFINED;
		public IfcPlateTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPlate() : base() { }
		/// <summary>
		/// The base constructors copy placement, shape and the rest; here only the kind is copied
		/// over.
		/// </summary>
		internal IfcPlate(DatabaseIfc db, IfcPlate e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcPlate(DatabaseIfc db) : base(db) { }
		public IfcPlate(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// A plate of a type that gives no thickness: its boundary (a planar closed curve) as a
		/// bounded plane, drawn in the plate's placement at its host.
		/// </summary>
		public IfcPlate(IfcObjectDefinition host, IfcPlateType type, Curve boundary, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			// Works on a copy so that the caller's curve keeps its world coordinates.
			Curve local = boundary.DuplicateCurve();
			// Brings the copy into the plate's placement, since the shape is stored relative to
			// it. When the placement transform cannot be inverted, toLocal gives the identity and
			// the copy stays in world coordinates.
			local.Transform(toLocal());
			// The bounded plane is made from the single local curve. setBoundedPlane then relates
			// the type and, when the plane exists, wraps it in the plate's shape.
			setBoundedPlane(type, IfcCurveBoundedPlane.create(mDatabase, new List<Curve>() { local }, options, genData), genData);
		}
		/// <summary>
		/// A plate of a type that gives no thickness: its planar face as a bounded plane; the plane
		/// is added to the generated objects.
		/// </summary>
		public IfcPlate(IfcObjectDefinition host, IfcPlateType type, Brep face, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData, List<BaseClassIfc> generated) : base(host, null, null)
		{
			// The face is copied so that the caller's brep is not transformed.
			Brep local = face.DuplicateBrep();
			local.Transform(toLocal());
			// Only the brep's first face is used. A null plane is left out of generated and gets
			// no shape, but the type is still related.
			IfcCurveBoundedPlane plane = IfcCurveBoundedPlane.construct(mDatabase, local.Faces[0], options, genData);
			if (plane != null)
				generated.Add(plane);
			setBoundedPlane(type, plane, genData);
		}
		/// <summary>
		/// Inverse of the plate's placement transform, mapping world coordinates into the
		/// placement. Falls back to Transform.Identity when TryGetInverse fails, as it does for a
		/// singular transform.
		/// </summary>
		private Transform toLocal()
		{
			Transform result;
			return PlacementTransform().TryGetInverse(out result) ? result : Transform.Identity;
		}
		/// <summary>
		/// Relates the type first, so a plate whose plane could not be built still has its type.
		/// With a plane, it wraps the plane in a shape representation and then in a product
		/// definition shape that becomes Representation, recording both ids in genData in that
		/// order.
		/// </summary>
		private void setBoundedPlane(IfcPlateType type, IfcCurveBoundedPlane plane, List<int> genData)
		{
			setRelatingType(type);
			if (plane == null)
				return;
			IfcShapeRepresentation representation = new IfcShapeRepresentation(plane);
			genData.Add(representation.StepId);
			Representation = new IfcProductDefinitionShape(representation);
			genData.Add(Representation.StepId);
		}

		/// <summary>
		/// The kind follows the base attributes from IFC4; an IFC2x3 plate record has no such
		/// field.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Only IFC4 and later records carry the kind, matching the writer.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPlateTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4 standard case of plate (extruded along its material usage); IFC4X3 writes it as IfcPlate.
	/// </summary>
	[Serializable]
	public partial class IfcPlateStandardCase : IfcPlate
	{
		internal IfcPlateStandardCase() : base() { }
		internal IfcPlateStandardCase(DatabaseIfc db, IfcPlateStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcPlateStandardCase(DatabaseIfc db) : base(db) { }
		public IfcPlateStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// From a planar boundary (a closed curve or a face, its normal towards guidance when set):
		/// the boundary extruded by the thickness of the type's layers on the side of its normal,
		/// moved back by half the thickness given when aligned on the centre. Each plane clips it.
		/// </summary>
		public IfcPlateStandardCase(IfcObjectDefinition host, IfcPlateType type, Curve boundary, double thickness, bool alignCentre, Vector3d guidance, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// getAreaProfile returns the profile and sets pln through ref. The offset moves the
			// profile back by half the thickness when the plate is aligned on its centre. Example:
			// thickness 20 with alignCentre true gives an offset of -10; with false the offset is
			// 0.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, boundary, alignCentre ? -thickness / 2 : 0, "Plate", options, genData, ref pln);
			// The profile, the type and the plane getAreaProfile chose go to setStandardCase with
			// true for the side of the normal, together with the clipping planes.
			setStandardCase(profile, type, 0, true, pln, clippings, genData);
		}
		public IfcPlateStandardCase(IfcObjectDefinition host, IfcPlateType type, Brep face, double thickness, bool alignCentre, Vector3d guidance, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// Unlike the curve form, the face form passes guidance on to getAreaProfile, along
			// with the face itself.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, face, alignCentre ? -thickness / 2 : 0, "Plate", options, guidance, genData, ref pln);
			setStandardCase(profile, type, 0, true, pln, clippings, genData);
		}
		/// <summary>
		/// Thickness 0, no centre alignment and an unset guidance, so the offset is 0 and the
		/// profile is used as getAreaProfile gives it.
		/// </summary>
		public IfcPlateStandardCase(IfcObjectDefinition host, IfcPlateType type, Curve boundary, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : this(host, type, boundary, 0, false, Vector3d.Unset, clippings, options, genData) { }
		public IfcPlateStandardCase(IfcObjectDefinition host, IfcPlateType type, Brep face, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : this(host, type, face, 0, false, Vector3d.Unset, clippings, options, genData) { }

		/// <summary>
		/// "IfcPlate" before IFC4 and from IFC4X3_RC1, otherwise the standard-case name; an entity
		/// without a database is taken as IFC4X3.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 || release >= ReleaseVersion.IFC4X3_RC1 ? "IfcPlate" : base.StepClassName; } }
	}
	/// <summary>
	/// Wall; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcWall : IfcBuiltElement
	{
		/// <summary>
		/// The wall's kind. It is written and read only from IFC4, like that of the other
		/// structural elements.
		/// </summary>
		internal IfcWallTypeEnum mPredefinedType = IfcWallTypeEnum.NOTDEFINED;
		public IfcWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWall() : base() { }
		/// <summary>
		/// The duplicate copies only the kind here; all other attributes come through the base
		/// constructors.
		/// </summary>
		internal IfcWall(DatabaseIfc db, IfcWall e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcWall(DatabaseIfc db) : base(db) { }
		public IfcWall(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// The outline of the top of a wall extruded from a profile, in world coordinates, its
		/// elevation, and the least and greatest thickness across the axis (the X axis of the
		/// profile) at the profile's vertices, unified where they agree; null for any other shape.
		/// </summary>
		public Curve GetTopOutline(ref double minThickness, ref double maxThickness, ref double elevation, ref bool unifiedThickness, double tol)
		{
			IfcExtrudedAreaSolid extrusion;
			// topOutline supplies the outline in world coordinates and the extrusion it came from.
			// A null outline means the wall has a shape not handled here, and the ref values are
			// then left as the caller passed them.
			Curve outline = topOutline(tol, out extrusion);
			if (outline == null)
				return null;
			// The elevation is the greatest Z of the outline's tight bounding box
			// (GetBoundingBox(true)), so a sloping top reports its highest point.
			elevation = outline.GetBoundingBox(true).Max.Z;
			// The swept profile becomes a Rhino curve, using tol for both distance tolerances and
			// the database's angle tolerance. Its coordinates are those of the profile, not of the
			// world.
			Curve profile = extrusion.SweptArea.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, mDatabase.ToleranceAngleRadians), null);
			Polyline polyline;
			// A profile with curved edges gives no polyline. Its bounding box then stands in as a
			// single segment at the least X, from the least to the greatest Y, so the only
			// thickness measured is the box's depth in Y. Example: a box from (0, -150) to (4000,
			// 150) gives 300.
			if (!profile.TryGetPolyline(out polyline))
			{
				BoundingBox box = profile.GetBoundingBox(true);
				polyline = new Polyline(new Point3d[] { box.Min, new Point3d(box.Min.X, box.Max.Y, 0) });
			}
			List<double> thicknesses = new List<double>();
			// For each vertex, gathers the Y values where the profile's segments meet the vertical
			// line x = p.X. Their spread is the thickness across the axis at that vertex.
			foreach (Point3d p in polyline)
			{
				List<double> ys = new List<double>();
				// Example, a rectangle through (0,-150), (4000,-150), (4000,150), (0,150),
				// (0,-150). At the vertex (0,-150) the bottom edge meets x = 0 at Y -150 (the
				// product (p.X - a.X)(p.X - b.X) is 0, so an end point counts). The left edge adds
				// -150 and 150, the top edge adds 150, and the right edge lies elsewhere. The
				// spread is 300; every vertex gives 300, so the thickness is unified.
				for (int i = 1; i < polyline.Count; i++)
				{
					Point3d a = polyline[i - 1], b = polyline[i];
					// A segment whose ends differ in X by less than tol has no single crossing. If
					// it lies on the line both of its ends count; otherwise it is passed over.
					if (Math.Abs(b.X - a.X) < tol)
					{
						if (Math.Abs(a.X - p.X) < tol)
							ys.AddRange(new double[] { a.Y, b.Y });
					}
					else if ((p.X - a.X) * (p.X - b.X) <= 0)
						ys.Add(a.Y + (b.Y - a.Y) * (p.X - a.X) / (b.X - a.X));
				}
				// Vertices whose line meets no segment add nothing, rather than counting as a zero
				// thickness.
				if (ys.Count > 0)
					thicknesses.Add(ys.Max() - ys.Min());
			}
			// With no thickness found, the three thickness outputs keep the caller's values, while
			// the outline and elevation are still returned.
			if (thicknesses.Count > 0)
			{
				minThickness = thicknesses.Min();
				maxThickness = thicknesses.Max();
				// Thicknesses that differ by less than tol count as one. Example: with tol 0.001,
				// 300 and 300.0004 are unified; a wall tapering from 300 to 200 is not.
				unifiedThickness = maxThickness - minThickness < tol;
			}
			return outline;
		}
		/// <summary>
		/// For a wall extruded from a rectangle: its width (the rectangle across the axis), its
		/// height (the depth of the extrusion) and the offset of the rectangle's centre from the
		/// axis. Null for any other shape.
		/// </summary>
		public IfcExtrudedAreaSolid widthOrthogonalExtrusion(out double width, out double height, out double offsetFromReferenceLine, out bool success, double tol)
		{
			// The outputs are cleared first, so every early null return leaves width, height and
			// offset at 0 and success false.
			width = height = offsetFromReferenceLine = 0;
			success = false;
			IfcShapeModel body = Representation == null ? null : Representation.bodyShape();
			// Only the first extruded solid among the body's items is examined. A body of other
			// items, or a wall without a body representation, gives null.
			IfcExtrudedAreaSolid extrusion = body == null ? null : body.Items.OfType<IfcExtrudedAreaSolid>().FirstOrDefault();
			IfcRectangleProfileDef rectangle = extrusion == null ? null : extrusion.SweptArea as IfcRectangleProfileDef;
			if (rectangle == null)
				return null;
			// YDim is the rectangle's size across the axis and Depth the length of the extrusion,
			// here the wall's height. The offset is the Y of the extrusion's position: how far the
			// rectangle's centre lies off the reference line.
			width = rectangle.YDim;
			height = extrusion.Depth;
			if (extrusion.Position != null)
				offsetFromReferenceLine = extrusion.Position.LocationPoint.Y;
			// The extrusion is returned even when success is false. Example: YDim 300 and Depth
			// 3000 with tol 0.001 give success true; a rectangle of zero width still returns its
			// extrusion, with success false.
			success = width > tol && height > tol;
			return extrusion;
		}
		/// <summary>
		/// The wall's location in plan: x and y of its placement's origin and the angle of its X axis,
		/// assumed (from the placement) when the wall has no axis representation. Null when the wall
		/// has no placement or its X axis is not level within the tolerance.
		/// </summary>
		internal IfcObjectPlacement GetLocation(ref double x, ref double y, ref double angle, ref bool assumed, double tol)
		{
			if (ObjectPlacement == null)
				return null;
			// The placement's transform maps its local origin and X axis into model coordinates;
			// only those two are read.
			Transform transform = ObjectPlacement.Transform();
			Point3d origin = Point3d.Origin;
			origin.Transform(transform);
			Vector3d xAxis = Vector3d.XAxis;
			xAxis.Transform(transform);
			// An X axis with a Z component beyond tol tilts out of plan. No plan angle is given
			// then, and the ref values are left unchanged.
			if (Math.Abs(xAxis.Z) > tol)
				return null;
			x = origin.X;
			y = origin.Y;
			// Atan2 gives radians in (-π, π], measured anticlockwise from world X. Example: an X
			// axis transformed to (0, 1, 0) gives π/2, and (-1, 0, 0) gives π.
			angle = Math.Atan2(xAxis.Y, xAxis.X);
			// The location counts as assumed unless one of the representations is identified as
			// Axis, compared without regard to case, so "axis" also counts. A wall with no
			// Representation is always assumed.
			assumed = Representation == null || !Representation.Representations.Any(r => string.Compare(r.RepresentationIdentifier, "Axis", true) == 0);
			return ObjectPlacement;
		}
		/// <summary>
		/// A wall from its planar outline (a closed curve in a vertical plane): the outline extruded
		/// by the thickness of the type's layers, on the side of its normal. Sloped, its top follows
		/// the outline; else, given a height, the top is cut level at the height above the outline's
		/// lowest point.
		/// </summary>
		public IfcWall(IfcProduct host, IfcWallType type, Curve boundary, double height, bool sloped, double tolerance, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// Both distance tolerances take the given tolerance and the angle tolerance comes from
			// the database; getAreaProfile converts the outline with these options.
			IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(tolerance, tolerance, mDatabase.ToleranceAngleRadians);
			// Offset 0: the profile lies in the outline's own plane, which getAreaProfile returns
			// in pln.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, boundary, 0, "Wall", options, genData, ref pln);
			// The level top is a horizontal plane (normal +Z) at the outline's lowest Z plus
			// height. There is none for a sloped wall or for a height not above tolerance.
			// Example: an outline from Z 1000 to 5000 with height 3000 gives a plane at Z 4000.
			List<Plane> top = sloped || height <= tolerance ? null : new List<Plane>() { new Plane(new Point3d(0, 0, boundary.GetBoundingBox(true).Min.Z + height), Vector3d.ZAxis) };
			// The top plane, if any, is the only clipping passed to setStandardCase; without one
			// the list is null.
			setStandardCase(profile, type, 0, true, pln, top, genData);
		}
		/// <summary>
		/// A straight wall along the axis, the height up from it, across the axis the layers of the
		/// type centred on the axis. Sloped, its top follows the axis; else the top rises at the slope
		/// (in degrees) along the wall from the height at the axis' start. Each plane clips the wall
		/// (the side its normal points to is removed).
		/// </summary>
		public IfcWall(IfcProduct host, IfcWallType type, Line axis, double slope, double height, bool sloped, List<Plane> clippings, List<int> genData) : base(host, null, null)
		{
			// The extrusion is made tall enough to hold the rising top, and topClipped adds the
			// inclined plane that trims it back. Example: an axis 5000 long, slope 10 and height
			// 3000, not sloped: rise is 5000 × tan 10° ≈ 881.6, so the body is extruded to about
			// 3881.6 and cut by a plane rising from 3000 at the start. Width 0 is passed, so the
			// thickness comes from the type's layer set.
			setStraight(type, axis, 0, height + rise(axis.Length, slope, sloped), false, topClipped(clippings, axis.From, axis.Direction, slope, height, sloped), genData);
		}
		/// <summary>
		/// A wall along an arc, the height up from it, across the arc the layers of the type centred
		/// on it. Sloped, its top follows the arc; else the top rises at the slope (in degrees) from
		/// the height at the arc's start towards its end. Each plane clips the wall (the side its
		/// normal points to is removed).
		/// </summary>
		public IfcWall(IfcProduct host, IfcWallType type, Arc axis, double slope, double height, bool sloped, List<Plane> clippings, List<int> genData) : base(host, null, null)
		{
			// The rise uses the arc's length, while topClipped runs the top plane along the chord
			// from start point to end point, made level in plan. Example: a quarter arc of radius
			// 4000 is about 6283 long, so at slope 5 the body is extruded about 549.7 above the
			// height.
			setArc(type, axis, 0, height + rise(axis.Length, slope, sloped), false, topClipped(clippings, axis.StartPoint, axis.EndPoint - axis.StartPoint, slope, height, sloped), genData);
		}
		/// <summary>
		/// How far the top of a wall that is not sloped rises above its height along the run.
		/// </summary>
		static double rise(double run, double slope, bool sloped) { return sloped || slope <= 0 ? 0 : run * Math.Tan(slope * Math.PI / 180); }
		/// <summary>
		/// The clipping planes with, for a wall that is not sloped, its top: the height above the
		/// start, rising at the slope (in degrees) along the run in plan.
		/// </summary>
		static List<Plane> topClipped(List<Plane> clippings, Point3d start, Vector3d run, double slope, double height, bool sloped)
		{
			// A sloped wall or a zero slope adds nothing: the caller's list is returned as it is,
			// null or not. A negative slope still adds a plane, one falling along the run, while
			// rise gives such a wall no extra height.
			if (sloped || slope == 0)
				return clippings;
			// Only the run's direction in plan counts: its Z is dropped, then it is scaled to unit
			// length.
			run.Z = 0;
			run.Unitize();
			double angle = slope * Math.PI / 180;
			// A copy is extended, so the caller's clipping list is not changed.
			List<Plane> planes = clippings == null ? new List<Plane>() : new List<Plane>(clippings);
			// The plane passes through the point height above start, its X running up the slope
			// and its Y level across the run, so its normal is X × Y. Example: a run along world X
			// at slope 10 gives X = (0.985, 0, 0.174), Y = (0, 1, 0) and normal (-0.174, 0,
			// 0.985), which points up from the top, the side that is removed.
			planes.Add(new Plane(start + Vector3d.ZAxis * height, run * Math.Cos(angle) + Vector3d.ZAxis * Math.Sin(angle), Vector3d.CrossProduct(Vector3d.ZAxis, run)));
			return planes;
		}
		/// <summary>
		/// The body of a straight wall along the axis, the height of the extrusion up from it: across
		/// the axis the layers of the type (or the width when it has no layer set), centred on the
		/// axis and running to its other side when reversed, clipped by the planes.
		/// </summary>
		void setStraight(IfcWallType type, Line axis, double width, double height, bool reverse, List<Plane> clippings, List<int> genData)
		{
			DatabaseIfc db = mDatabase;
			IfcMaterialLayerSet layerSet = null;
			// A null type leaves the wall without a relating type and without a layer set, so the
			// width argument gives the thickness.
			if (type != null)
			{
				setRelatingType(type);
				layerSet = type.MaterialSelect as IfcMaterialLayerSet;
			}
			// The layer set's thickness is used whenever there is one, whatever width was passed.
			// Example: a layer set whose getThickness is 300 gives 300 even with width 200.
			double thickness = layerSet == null ? width : layerSet.getThickness();
			Vector3d x = axis.Direction;
			x.Unitize();
			// The body's plane starts at the axis start, with X along the axis and Y = Z × X,
			// which lies level and to the left seen from above. Example: an axis along world X
			// gives a Y along world Y.
			Plane pln = new Plane(axis.From, x, Vector3d.CrossProduct(Vector3d.ZAxis, x));
			double length = axis.Length;
			// The rectangle is as long as the axis in X and as thick as the layers in Y;
			// widthOrthogonalExtrusion reads that YDim back as the width.
			IfcRectangleProfileDef profile = new IfcRectangleProfileDef(db, "", length, thickness);
			genData.Add(profile.StepId);
			// The rectangle is centred on its position: halfway along the axis, on the axis.
			IfcExtrudedAreaSolid extrusion = new IfcExtrudedAreaSolid(profile, new Plane(new Point3d(length / 2, 0, 0), Vector3d.XAxis, Vector3d.YAxis), height, genData);
			// Example: a length of 5000 puts the rectangle's centre at (2500, 0, 0), so it spans 0
			// to 5000 along the axis and ±thickness/2 across it, extruded by height.
			genData.Add(extrusion.StepId);
			// The extrusion is passed to setLinearBody with the plane built above and the clipping
			// planes, after the ids of the profile and the extrusion have been recorded.
			setLinearBody(extrusion, pln, clippings, genData);
			if (layerSet != null)
			{
				// The layers run along the section's second axis (AXIS2), across the wall. Offset
				// -thickness/2 with POSITIVE sense and +thickness/2 with NEGATIVE sense cover the
				// same band centred on the axis, from opposite faces: with 300, -150 up to 150 or
				// 150 down to -150. reverse changes only the usage; the solid is the same.
				IfcMaterialLayerSetUsage usage = new IfcMaterialLayerSetUsage(layerSet, IfcLayerSetDirectionEnum.AXIS2, reverse ? IfcDirectionSenseEnum.NEGATIVE : IfcDirectionSenseEnum.POSITIVE, reverse ? thickness / 2 : -thickness / 2);
				genData.Add(usage.StepId);
				usage.Associate(this);
			}
		}
		/// <summary>
		/// The body of a wall along an arc: its section across the arc (the layers of the type, or
		/// the width when it has no layer set, by the height up from the arc) revolved about the
		/// arc's centre through the arc's angle, clipped by the planes.
		/// </summary>
		void setArc(IfcWallType type, Arc axis, double width, double height, bool reverse, List<Plane> clippings, List<int> genData)
		{
			IfcMaterialLayerSet layerSet = null;
			if (type != null)
			{
				// As for a straight wall, the type is related, and its material is taken only when
				// it is a layer set.
				setRelatingType(type);
				layerSet = type.MaterialSelect as IfcMaterialLayerSet;
			}
			double thickness = layerSet == null ? width : layerSet.getThickness();
			// The arc runs anticlockwise seen from above, so the section revolves about world Z.
			if (axis.Plane.ZAxis.Z < 0)
				axis.Reverse();
			// The section's plane has its origin at the arc's start, X pointing outward from the
			// centre and Y along the arc's normal, which is up after the reversal above.
			Vector3d radial = axis.StartPoint - axis.Center;
			radial.Unitize();
			Plane pln = new Plane(axis.StartPoint, radial, axis.Plane.ZAxis);
			// Here the rectangle is thickness wide (X, radial) and height tall (Y, up), the other
			// way round from the straight wall's plan rectangle.
			IfcRectangleProfileDef profile = new IfcRectangleProfileDef(mDatabase, "", thickness, height);
			genData.Add(profile.StepId);
			// The section is centred halfway up the wall, on the arc; the axis of revolution is the
			// vertical through the arc's centre.
			IfcRevolvedAreaSolid revolved = new IfcRevolvedAreaSolid(profile, new Plane(new Point3d(0, height / 2, 0), Vector3d.XAxis, Vector3d.YAxis), new Line(new Point3d(-axis.Radius, 0, 0), new Point3d(-axis.Radius, 1, 0)), axis.Angle, genData);
			// Example: radius 4000 and thickness 300. The section spans X -150 to 150 about the
			// start, and the axis of revolution lies at X -4000, so the wall runs from radius 3850
			// to 4150 and from 0 to height, through the arc's angle in radians.
			genData.Add(revolved.StepId);
			setLinearBody(revolved, pln, clippings, genData);
			if (layerSet != null)
			{
				// The usage is set up as for a straight wall, so reverse again changes only the
				// face the layers start from.
				IfcMaterialLayerSetUsage usage = new IfcMaterialLayerSetUsage(layerSet, IfcLayerSetDirectionEnum.AXIS2, reverse ? IfcDirectionSenseEnum.NEGATIVE : IfcDirectionSenseEnum.POSITIVE, reverse ? thickness / 2 : -thickness / 2);
				genData.Add(usage.StepId);
				usage.Associate(this);
			}
		}
		/// <summary>
		/// A wall along a curve in plan, the height up from it: across the curve the layers of the
		/// type (or the width when it has no layer set), centred on it and running to its other
		/// side when reversed. Along a line it is extruded, along an arc revolved, along any other
		/// curve its section is swept along the curve, kept upright. Each plane clips the wall (the
		/// side its normal points to is removed).
		/// </summary>
		public IfcWall(IfcProduct host, IfcWallType type, Curve axis, double width, double height, bool reverse, List<Plane> clippings, List<int> genData) : base(host, null, null)
		{
			// Lines and arcs go to their own builders, which make an extrusion or a revolution and
			// return; only other curves reach the sweep below.
			if (axis is LineCurve line)
			{
				setStraight(type, line.Line, width, height, reverse, clippings, genData);
				return;
			}
			if (axis is ArcCurve arc)
			{
				setArc(type, arc.Arc, width, height, reverse, clippings, genData);
				return;
			}
			DatabaseIfc db = mDatabase;
			IfcMaterialLayerSet layerSet = null;
			if (type != null)
			{
				setRelatingType(type);
				layerSet = type.MaterialSelect as IfcMaterialLayerSet;
			}
			double thickness = layerSet == null ? width : layerSet.getThickness();
			// pln keeps world X and Y and only moves to the curve's start, so placing the sweep
			// needs no rotation.
			Plane pln = new Plane(axis.PointAtStart, Vector3d.XAxis, Vector3d.YAxis);
			Curve local = axis.DuplicateCurve();
			// The copy is re-expressed in pln's coordinates, which here only shifts it so that it
			// starts at pln's origin; the caller's curve is untouched.
			local.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
			// The converted curve is cast to IfcBoundedCurve, which gives null for a converted
			// curve of any other kind.
			IfcBoundedCurve directrix = IfcBoundedCurve.convertToIFCCurve(db, local, new IfcRepresentationItem.ConvertCurveOptions(db), genData) as IfcBoundedCurve;
			// The section's X runs up (the fixed reference), its Y across the curve; it is centred
			// halfway up the wall, on the curve.
			IfcRectangleProfileDef profile = new IfcRectangleProfileDef(db, "", height, thickness) { Position = new IfcAxis2Placement2D(db, new Point2d(height / 2, 0), Vector2d.XAxis) };
			// Example: height 3000 and thickness 200. The rectangle's centre at (1500, 0) makes it
			// span 0 to 3000 up and -100 to 100 across the curve.
			genData.Add(profile.StepId);
			// World Z is the fixed reference, so the section's X stays upright at every point of
			// the directrix.
			IfcFixedReferenceSweptAreaSolid swept = new IfcFixedReferenceSweptAreaSolid(profile, directrix, Vector3d.ZAxis, genData);
			genData.Add(swept.StepId);
			setLinearBody(swept, pln, clippings, genData);
			if (layerSet != null)
			{
				// The layer usage is the same as for straight and arc walls, offset by half the
				// thickness so that it is centred on the curve.
				IfcMaterialLayerSetUsage usage = new IfcMaterialLayerSetUsage(layerSet, IfcLayerSetDirectionEnum.AXIS2, reverse ? IfcDirectionSenseEnum.NEGATIVE : IfcDirectionSenseEnum.POSITIVE, reverse ? thickness / 2 : -thickness / 2);
				genData.Add(usage.StepId);
				usage.Associate(this);
			}
		}

		/// <summary>
		/// An IFC2x3 wall record ends with the base attributes; from IFC4 the kind is the last
		/// field.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind for IFC4 and later only, as the writer writes it.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcWallTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4 standard case of wall (extruded along its material usage); IFC4X3 writes it as IfcWall.
	/// </summary>
	[Serializable]
	public partial class IfcWallStandardCase : IfcWall
	{
		internal IfcWallStandardCase() : base() { }
		internal IfcWallStandardCase(DatabaseIfc db, IfcWallStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcWallStandardCase(DatabaseIfc db) : base(db) { }
		public IfcWallStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Unlike the other standard cases, a release before IFC4 keeps the base name here; only
		/// IFC4X3_RC1 and later, or an entity without a database, write "IfcWall".
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release >= ReleaseVersion.IFC4X3_RC1 ? "IfcWall" : base.StepClassName; } }
	}
	/// <summary>
	/// Slab; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSlab : IfcBuiltElement
	{
		/// <summary>
		/// Unlike the beam's, this kind is written and read in every release.
		/// </summary>
		internal IfcSlabTypeEnum mPredefinedType = IfcSlabTypeEnum.NOTDEFINED;
		public IfcSlabTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSlab() : base() { }
		/// <summary>
		/// The duplicate keeps the source slab's kind; the base constructors copy the rest.
		/// </summary>
		internal IfcSlab(DatabaseIfc db, IfcSlab e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		/// <summary>
		/// The outline of the top of a slab extruded from a profile, in world coordinates, and the
		/// depth of the extrusion; null for any other shape.
		/// </summary>
		public Curve GetTopPerimeter(ref double depth, double tol)
		{
			IfcExtrudedAreaSolid extrusion;
			// Uses the same outline search as the wall's GetTopOutline. depth is set only when an
			// outline is found; otherwise the caller's value stays.
			Curve outline = topOutline(tol, out extrusion);
			if (outline != null)
				depth = extrusion.Depth;
			return outline;
		}
		/// <summary>
		/// Extrusions thinner than the minimum thickness of the scale (Numerator / Denominator) are
		/// moved back along their direction by what they grow when the scale is applied, so the slab
		/// keeps its top.
		/// </summary>
		internal void KeepTopAtMinimumThickness(BaseClassIfc.UnitScale scale)
		{
			// The minimum is the scale's ratio. Example: Numerator 50 and Denominator 1000 give
			// 0.05.
			double minimum = scale.Numerator / scale.Denominator;
			foreach (IfcExtrudedAreaSolid extrusion in Extract<IfcExtrudedAreaSolid>())
			{
				// Extrusions at least as deep as the minimum are left alone.
				if (extrusion.Depth >= minimum)
					continue;
				// Without a position the extrusion is taken as placed at world XY.
				Plane plane = extrusion.Position == null ? Plane.WorldXY : extrusion.Position.Plane();
				Vector3d direction = extrusion.ExtrudedDirection.Vector3d;
				// The extrusion direction is stored relative to its position, so it is turned into
				// the position's parent coordinates and made unit length before use.
				direction.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
				direction.Unitize();
				// The origin moves back by the shortfall, and Depth stays as it is. Example:
				// minimum 0.05 and depth 0.02 move the origin 0.03 against the direction.
				plane.Origin -= direction * (minimum - extrusion.Depth);
				// A new placement entity replaces the extrusion's position rather than changing
				// the old one.
				extrusion.Position = new IfcAxis2Placement3D(mDatabase, plane);
			}
		}
		public IfcSlab(DatabaseIfc db) : base(db) { }
		public IfcSlab(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// From a planar boundary (a closed curve or a face), moved by the offset along its normal: the
		/// boundary extruded by the thickness of the type's layer set, on the side of the normal when
		/// positive.
		/// </summary>
		public IfcSlab(IfcProduct host, IfcSlabType type, Curve boundary, double offset, bool positive, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// offset moves the profile along the boundary's normal; getAreaProfile also returns
			// the plane it chose, through pln.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, boundary, offset, "Slab", options, genData, ref pln);
			// positive picks the side of the normal the layers extend to; the caller's clippings
			// are passed through.
			setStandardCase(profile, type, 0, positive, pln, clippings, genData);
		}
		public IfcSlab(IfcProduct host, IfcSlabType type, Brep face, double offset, bool positive, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// The face form gives world Z as the guidance for the face's normal; the curve form
			// passes none.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, face, offset, "Slab", options, Vector3d.ZAxis, genData, ref pln);
			setStandardCase(profile, type, 0, positive, pln, clippings, genData);
		}

		/// <summary>
		/// An IfcSlab record carries its kind in every release, so it is always appended.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read without a release test, mirroring BuildStringSTEP.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSlabTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC4 standard case of slab (extruded along its material usage); IFC4X3 writes it as IfcSlab.
	/// </summary>
	[Serializable]
	public partial class IfcSlabStandardCase : IfcSlab
	{
		internal IfcSlabStandardCase() : base() { }
		internal IfcSlabStandardCase(DatabaseIfc db, IfcSlabStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcSlabStandardCase(DatabaseIfc db) : base(db) { }
		public IfcSlabStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// "IfcSlab" before IFC4 and from IFC4X3_RC1, the standard-case name for releases between,
		/// and IFC4X3 assumed without a database.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 || release >= ReleaseVersion.IFC4X3_RC1 ? "IfcSlab" : base.StepClassName; } }
	}
	/// <summary>
	/// Railing; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcRailing : IfcBuiltElement
	{
		/// <summary>
		/// The railing's kind is written in every release.
		/// </summary>
		internal IfcRailingTypeEnum mPredefinedType = IfcRailingTypeEnum.NOTDEFINED;
		public IfcRailingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRailing() : base() { }
		/// <summary>
		/// Only the kind is copied here; the base constructors copy the rest.
		/// </summary>
		internal IfcRailing(DatabaseIfc db, IfcRailing e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcRailing(DatabaseIfc db) : base(db) { }
		public IfcRailing(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// A railing is only swept along a general curve, converted with the given options; there
		/// is no line or arc form.
		/// </summary>
		public IfcRailing(IfcObjectDefinition host, IfcRailingType type, Curve curve, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, curve, orient, cardinalPoint, clippings, options, genData) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appends the kind, with no release test.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally, matching the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRailingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Covering; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcCovering : IfcBuiltElement
	{
		/// <summary>
		/// The kind is always written and read, whatever the release.
		/// </summary>
		internal IfcCoveringTypeEnum mPredefinedType = IfcCoveringTypeEnum.NOTDEFINED;
		public IfcCoveringTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCovering() : base() { }
		/// <summary>
		/// Duplicating copies the kind but not mCoversElements.
		/// </summary>
		internal IfcCovering(DatabaseIfc db, IfcCovering e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcCovering(DatabaseIfc db) : base(db) { }
		public IfcCovering(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// From a planar boundary (a closed curve or a face), moved by the offset along its normal: the
		/// boundary extruded by the thickness of the type's layer set, on the side of the normal when
		/// positive.
		/// </summary>
		public IfcCovering(IfcProduct host, IfcCoveringType type, Curve boundary, double offset, bool positive, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// Built like a slab's shape, but with no clipping planes: null goes to
			// setStandardCase.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, boundary, offset, "Covering", options, genData, ref pln);
			setStandardCase(profile, type, 0, positive, pln, null, genData);
		}
		public IfcCovering(IfcProduct host, IfcCoveringType type, Brep face, double offset, bool positive, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// Like the slab's face form, it gives world Z as the guidance.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, face, offset, "Covering", options, Vector3d.ZAxis, genData, ref pln);
			setStandardCase(profile, type, 0, positive, pln, null, genData);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always written: IfcCovering has its kind in every release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release, like the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCoveringTypeEnum.NOTDEFINED);
		}
		/// <summary>
		/// Has no setter; the property only reads what was assigned to the field.
		/// </summary>
		internal IfcRelCoversBldgElements mCoversElements = null;
		public IfcRelCoversBldgElements CoversElements { get { return mCoversElements; } }
	}
	/// <summary>
	/// Ramp; its kind is PredefinedType (IFC2x3: ShapeType).
	/// </summary>
	[Serializable]
	public partial class IfcRamp : IfcBuiltElement
	{
		/// <summary>
		/// Written and read in every release, in the place IFC2x3 gives ShapeType.
		/// </summary>
		internal IfcRampTypeEnum mPredefinedType = IfcRampTypeEnum.NOTDEFINED;
		public IfcRampTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRamp() : base() { }
		/// <summary>
		/// Only the kind is copied after the base constructors.
		/// </summary>
		internal IfcRamp(DatabaseIfc db, IfcRamp e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcRamp(DatabaseIfc db) : base(db) { }
		public IfcRamp(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test: the kind takes the same place in IFC2x3 and later records.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally, matching BuildStringSTEP.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRampTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// RampFlight; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcRampFlight : IfcBuiltElement
	{
		/// <summary>
		/// A ramp flight's kind exists only from IFC4, and it stays NOTDEFINED for IFC2x3 records.
		/// </summary>
		internal IfcRampFlightTypeEnum mPredefinedType = IfcRampFlightTypeEnum.NOTDEFINED;
		public IfcRampFlightTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRampFlight() : base() { }
		internal IfcRampFlight(DatabaseIfc db, IfcRampFlight e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcRampFlight(DatabaseIfc db) : base(db) { }
		public IfcRampFlight(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// An IFC2x3 ramp flight record ends after the base attributes.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind only where the writer puts it.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRampFlightTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Roof; its kind is PredefinedType (IFC2x3: ShapeType).
	/// </summary>
	[Serializable]
	public partial class IfcRoof : IfcBuiltElement
	{
		/// <summary>
		/// Written in every release, in the place IFC2x3 gives ShapeType.
		/// </summary>
		internal IfcRoofTypeEnum mPredefinedType = IfcRoofTypeEnum.NOTDEFINED;
		public IfcRoofTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRoof() : base() { }
		/// <summary>
		/// The duplicate copies the kind; the rest comes from the base constructors.
		/// </summary>
		internal IfcRoof(DatabaseIfc db, IfcRoof e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcRoof(DatabaseIfc db) : base(db) { }
		public IfcRoof(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// From a planar boundary (a closed curve or a face), moved by the offset along its normal: the
		/// boundary extruded by the thickness of the type's layer set, on the side of the normal when
		/// positive.
		/// </summary>
		public IfcRoof(IfcProduct host, IfcRoofType type, Curve boundary, double offset, bool positive, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// The boundary form converts the curve with the given options and offsets the profile
			// before setStandardCase extrudes it.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, boundary, offset, "Roof", options, genData, ref pln);
			setStandardCase(profile, type, 0, positive, pln, clippings, genData);
		}
		public IfcRoof(IfcProduct host, IfcRoofType type, Brep face, double offset, bool positive, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// The face form uses world Z as the guidance for the face's normal.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, face, offset, "Roof", options, Vector3d.ZAxis, genData, ref pln);
			setStandardCase(profile, type, 0, positive, pln, clippings, genData);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appended, whatever the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release, mirroring the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRoofTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Stair; its kind is PredefinedType (IFC2x3: ShapeType).
	/// </summary>
	[Serializable]
	public partial class IfcStair : IfcBuiltElement
	{
		/// <summary>
		/// Written and read in every release, in the place IFC2x3 gives ShapeType.
		/// </summary>
		internal IfcStairTypeEnum mPredefinedType = IfcStairTypeEnum.NOTDEFINED;
		public IfcStairTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcStair() : base() { }
		/// <summary>
		/// Only the kind is added to what the base constructors copy.
		/// </summary>
		internal IfcStair(DatabaseIfc db, IfcStair e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcStair(DatabaseIfc db) : base(db) { }
		public IfcStair(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The stair's record always ends with the kind.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read without a release test, like the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcStairTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// CurtainWall; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcCurtainWall : IfcBuiltElement
	{
		/// <summary>
		/// With only NOTDEFINED and USERDEFINED, this field can be nothing else.
		/// </summary>
		internal IfcCurtainWallTypeEnum mPredefinedType = IfcCurtainWallTypeEnum.NOTDEFINED;
		public IfcCurtainWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCurtainWall() : base() { }
		/// <summary>
		/// The duplicate copies the kind; the rest comes from the base constructors.
		/// </summary>
		internal IfcCurtainWall(DatabaseIfc db, IfcCurtainWall e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcCurtainWall(DatabaseIfc db) : base(db) { }
		public IfcCurtainWall(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// A curtain wall from its planar outline: the outline extruded by the thickness of the
		/// type's layers on the side of its normal.
		/// </summary>
		public IfcCurtainWall(IfcProduct host, IfcCurtainWallType type, Polyline outline, List<int> genData) : base(host, null, null)
		{
			Plane pln = Plane.Unset;
			// A Polyline outline uses another overload of getAreaProfile, given 0, false and an
			// unset vector, which also returns the plane in pln.
			IfcProfileDef profile = getAreaProfile(mDatabase, type.Name, outline, 0, false, Vector3d.Unset, genData, ref pln);
			// Extruded on the side of the normal, with no clipping planes.
			setStandardCase(profile, type, 0, true, pln, null, genData);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// IFC2x3 curtain walls have no kind field, so it is added only from IFC4.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Only read from IFC4, matching what the writer writes.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCurtainWallTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Shading device; IFC2x3 has none and writes a proxy.
	/// </summary>
	[Serializable]
	public partial class IfcShadingDevice : IfcBuiltElement
	{
		/// <summary>
		/// The kind exists only from IFC4; an IFC2x3 file receives a proxy instead.
		/// </summary>
		internal IfcShadingDeviceTypeEnum mPredefinedType = IfcShadingDeviceTypeEnum.NOTDEFINED;
		public IfcShadingDeviceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcShadingDevice() : base() { }
		/// <summary>
		/// Only the kind is copied here.
		/// </summary>
		internal IfcShadingDevice(DatabaseIfc db, IfcShadingDevice e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcShadingDevice(DatabaseIfc db) : base(db) { }
		public IfcShadingDevice(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Before IFC4 the shading device is written as IfcBuildingElementProxy; an entity without
		/// a database is taken as IFC4X3 and keeps its own name.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxy" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The IFC2x3 proxy ends with an optional field, written as "$" so that the record has
			// the proxy's attribute count.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",$";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the kind only from IFC4, as only those records carry it.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcShadingDeviceTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Stair flight: risers, treads and, from IFC4, its kind.
	/// </summary>
	[Serializable]
	public partial class IfcStairFlight : IfcBuiltElement
	{
		/// <summary>
		/// The flight's kind exists from IFC4; the risers and treads come before it in every
		/// release.
		/// </summary>
		internal IfcStairFlightTypeEnum mPredefinedType = IfcStairFlightTypeEnum.NOTDEFINED;
		public IfcStairFlightTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcStairFlight() : base() { }
		/// <summary>
		/// The duplicate copies the kind, both counts and both lengths.
		/// </summary>
		internal IfcStairFlight(DatabaseIfc db, IfcStairFlight e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; mNumberOfRisers = e.mNumberOfRisers; mNumberOfTreads = e.mNumberOfTreads; mRiserHeight = e.mRiserHeight; mTreadLength = e.mTreadLength; }
		public IfcStairFlight(DatabaseIfc db) : base(db) { }
		public IfcStairFlight(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// 0 and NaN stand for unset: BuildStringSTEP writes "$" for a count not above 0 and for a
		/// NaN length.
		/// </summary>
		internal int mNumberOfRisers = 0, mNumberOfTreads = 0;
		internal double mRiserHeight = double.NaN, mTreadLength = double.NaN;
		public int NumberOfRisers { get { return mNumberOfRisers; } set { mNumberOfRisers = value; } }
		public int NumberOfTreads { get { return mNumberOfTreads; } set { mNumberOfTreads = value; } }
		public double RiserHeight { get { return mRiserHeight; } set { mRiserHeight = value; } }
		public double TreadLength { get { return mTreadLength; } set { mTreadLength = value; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Example: 12 risers, 11 treads, a riser height of 175 and an unset tread length give
			// ",12,11," followed by formatLength(175), then ",$".
			string str = base.BuildStringSTEP(release) + (mNumberOfRisers > 0 ? "," + mNumberOfRisers : ",$") + (mNumberOfTreads > 0 ? "," + mNumberOfTreads : ",$") +
				(double.IsNaN(mRiserHeight) ? ",$" : "," + formatLength(mRiserHeight)) + (double.IsNaN(mTreadLength) ? ",$" : "," + formatLength(mTreadLength));
			// From IFC4 the kind follows the four counts and lengths.
			return release < ReleaseVersion.IFC4 ? str : str + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The four fields are read in the order they are written; for IFC2x3 the record ends
			// there.
			mNumberOfRisers = ParserSTEP.StripInt(str, ref pos, len);
			mNumberOfTreads = ParserSTEP.StripInt(str, ref pos, len);
			mRiserHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mTreadLength = ParserSTEP.StripDouble(str, ref pos, len);
			// The kind is read only for IFC4 and later, as the writer adds it only there.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcStairFlightTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Door: its overall size and, from IFC4, its kind and operation.
	/// </summary>
	[Serializable]
	public partial class IfcDoor : IfcBuiltElement
	{
		/// <summary>
		/// The door's kind, written and read only from IFC4.
		/// </summary>
		internal IfcDoorTypeEnum mPredefinedType = IfcDoorTypeEnum.NOTDEFINED;
		public IfcDoorTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDoor() : base() { }
		/// <summary>
		/// The duplicate copies the kind, both sizes, the operation and the user-defined operation
		/// text.
		/// </summary>
		internal IfcDoor(DatabaseIfc db, IfcDoor e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; mOverallHeight = e.mOverallHeight; mOverallWidth = e.mOverallWidth; mOperationType = e.mOperationType; mUserDefinedOperationType = e.mUserDefinedOperationType; }
		public IfcDoor(DatabaseIfc db) : base(db) { }
		public IfcDoor(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// NaN means unset; it is written as "$" and is left out of JSON and XML.
		/// </summary>
		internal double mOverallHeight = double.NaN, mOverallWidth = double.NaN;
		internal IfcDoorTypeOperationEnum mOperationType = IfcDoorTypeOperationEnum.NOTDEFINED;
		internal string mUserDefinedOperationType = "";
		public double OverallHeight { get { return mOverallHeight; } set { mOverallHeight = value; } }
		public double OverallWidth { get { return mOverallWidth; } set { mOverallWidth = value; } }
		public IfcDoorTypeOperationEnum OperationType { get { return mOperationType; } set { mOperationType = value; } }
		/// <summary>
		/// A null operation text becomes an empty string.
		/// </summary>
		public string UserDefinedOperationType { get { return mUserDefinedOperationType; } set { mUserDefinedOperationType = value ?? ""; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The two sizes are written in every release, "$" when NaN.
			string str = base.BuildStringSTEP(release) + (double.IsNaN(mOverallHeight) ? ",$" : "," + formatLength(mOverallHeight)) + (double.IsNaN(mOverallWidth) ? ",$" : "," + formatLength(mOverallWidth));
			if (release < ReleaseVersion.IFC4)
				return str;
			// From IFC4 the kind and the operation follow; optionalString's result is appended
			// directly after the operation for the user-defined text.
			return str + "," + IfcProduct.enumValue(mPredefinedType) + "," + IfcProduct.enumValue(mOperationType) + IfcTypeProcess.optionalString(mUserDefinedOperationType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The sizes are read in every release, before the release test.
			mOverallHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mOverallWidth = ParserSTEP.StripDouble(str, ref pos, len);
			// An IFC2x3 door record ends after the sizes.
			if (release < ReleaseVersion.IFC4)
				return;
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDoorTypeEnum.NOTDEFINED);
			mOperationType = IfcProduct.parseEnum(str, ref pos, len, IfcDoorTypeOperationEnum.NOTDEFINED);
			// The user-defined operation is decoded from the STEP string form.
			mUserDefinedOperationType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// IFC4 standard case of door (extruded along its material usage); IFC4X3 writes it as IfcDoor.
	/// </summary>
	[Serializable]
	public partial class IfcDoorStandardCase : IfcDoor
	{
		internal IfcDoorStandardCase() : base() { }
		internal IfcDoorStandardCase(DatabaseIfc db, IfcDoorStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcDoorStandardCase(DatabaseIfc db) : base(db) { }
		public IfcDoorStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// In an opening of the host (a wall) at the location (its bottom centre on the host's middle,
		/// X along the host, Z up): the opening, as wide and high as this and through the host's
		/// thickness, is filled by this, placed at the location in the host's container.
		/// </summary>
		public IfcDoorStandardCase(IfcElement host, IfcDoorType type, double overallHeight, double overallWidth, Plane location, List<int> genData) : base(host.getHost() ?? (IfcObjectDefinition)host, null, null)
		{
			// The type is optional; without one no type relationship is made.
			if (type != null)
				setRelatingType(type);
			// The sizes are stored before fillOpening runs, through the properties.
			OverallHeight = overallHeight;
			OverallWidth = overallWidth;
			// The opening is made as wide and high as the door, at the location in the host.
			IfcOpeningElement opening = fillOpening(host, location, overallWidth, overallHeight, genData);
			// The fill relationship ties this door to the opening; its id is recorded after
			// whatever fillOpening added.
			genData.Add(new IfcRelFillsElement(opening, this).StepId);
		}

		/// <summary>
		/// "IfcDoor" before IFC4 and from IFC4X3_RC1, the standard-case name for releases between,
		/// and IFC4X3 assumed without a database.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 || release >= ReleaseVersion.IFC4X3_RC1 ? "IfcDoor" : base.StepClassName; } }
	}
	/// <summary>
	/// Window: its overall size and, from IFC4, its kind and partitioning.
	/// </summary>
	[Serializable]
	public partial class IfcWindow : IfcBuiltElement
	{
		/// <summary>
		/// The window's kind, written and read only from IFC4.
		/// </summary>
		internal IfcWindowTypeEnum mPredefinedType = IfcWindowTypeEnum.NOTDEFINED;
		public IfcWindowTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWindow() : base() { }
		/// <summary>
		/// The duplicate copies the kind, both sizes, the partitioning and the user-defined
		/// partitioning text.
		/// </summary>
		internal IfcWindow(DatabaseIfc db, IfcWindow e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; mOverallHeight = e.mOverallHeight; mOverallWidth = e.mOverallWidth; mPartitioningType = e.mPartitioningType; mUserDefinedPartitioningType = e.mUserDefinedPartitioningType; }
		public IfcWindow(DatabaseIfc db) : base(db) { }
		public IfcWindow(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// NaN sizes are written as "$" in STEP and left out of JSON and XML.
		/// </summary>
		internal double mOverallHeight = double.NaN, mOverallWidth = double.NaN;
		internal IfcWindowTypePartitioningEnum mPartitioningType = IfcWindowTypePartitioningEnum.NOTDEFINED;
		internal string mUserDefinedPartitioningType = "";
		public double OverallHeight { get { return mOverallHeight; } set { mOverallHeight = value; } }
		public double OverallWidth { get { return mOverallWidth; } set { mOverallWidth = value; } }
		public IfcWindowTypePartitioningEnum PartitioningType { get { return mPartitioningType; } set { mPartitioningType = value; } }
		/// <summary>
		/// A null partitioning text is stored as an empty string.
		/// </summary>
		public string UserDefinedPartitioningType { get { return mUserDefinedPartitioningType; } set { mUserDefinedPartitioningType = value ?? ""; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The sizes take the same place in every release.
			string str = base.BuildStringSTEP(release) + (double.IsNaN(mOverallHeight) ? ",$" : "," + formatLength(mOverallHeight)) + (double.IsNaN(mOverallWidth) ? ",$" : "," + formatLength(mOverallWidth));
			if (release < ReleaseVersion.IFC4)
				return str;
			// From IFC4 the kind, the partitioning and the optional user-defined partitioning
			// follow the sizes.
			return str + "," + IfcProduct.enumValue(mPredefinedType) + "," + IfcProduct.enumValue(mPartitioningType) + IfcTypeProcess.optionalString(mUserDefinedPartitioningType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release, mirroring the writer.
			mOverallHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mOverallWidth = ParserSTEP.StripDouble(str, ref pos, len);
			// An IFC2x3 window record has nothing after the sizes.
			if (release < ReleaseVersion.IFC4)
				return;
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcWindowTypeEnum.NOTDEFINED);
			mPartitioningType = IfcProduct.parseEnum(str, ref pos, len, IfcWindowTypePartitioningEnum.NOTDEFINED);
			// The user-defined partitioning is decoded from its STEP string.
			mUserDefinedPartitioningType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// IFC4 standard case of window (extruded along its material usage); IFC4X3 writes it as IfcWindow.
	/// </summary>
	[Serializable]
	public partial class IfcWindowStandardCase : IfcWindow
	{
		internal IfcWindowStandardCase() : base() { }
		internal IfcWindowStandardCase(DatabaseIfc db, IfcWindowStandardCase e, DuplicateOptions options) : base(db, e, options) { }
		public IfcWindowStandardCase(DatabaseIfc db) : base(db) { }
		public IfcWindowStandardCase(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// In an opening of the host (a wall) at the location (its bottom centre on the host's middle,
		/// X along the host, Z up): the opening, as wide and high as this and through the host's
		/// thickness, is filled by this, placed at the location in the host's container.
		/// </summary>
		public IfcWindowStandardCase(IfcElement host, IfcWindowType type, double overallHeight, double overallWidth, Plane location, List<int> genData) : base(host.getHost() ?? (IfcObjectDefinition)host, null, null)
		{
			// A null type leaves the window without a type relationship.
			if (type != null)
				setRelatingType(type);
			OverallHeight = overallHeight;
			OverallWidth = overallWidth;
			// The opening takes the window's width and height and goes through the host.
			IfcOpeningElement opening = fillOpening(host, location, overallWidth, overallHeight, genData);
			// The window fills the opening it was given; the relationship's id goes to genData
			// last.
			genData.Add(new IfcRelFillsElement(opening, this).StepId);
		}

		/// <summary>
		/// Written as "IfcWindow" before IFC4 and from IFC4X3_RC1, and as the standard-case name
		/// between them.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 || release >= ReleaseVersion.IFC4X3_RC1 ? "IfcWindow" : base.StepClassName; } }
	}
	/// <summary>
	/// Proxy of a built element; IFC2x3 writes CompositionType where IFC4 writes PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcBuildingElementProxy : IfcBuiltElement
	{
		/// <summary>
		/// The proxy's kind, written only from IFC4.
		/// </summary>
		internal IfcBuildingElementProxyTypeEnum mPredefinedType = IfcBuildingElementProxyTypeEnum.NOTDEFINED;
		public IfcBuildingElementProxyTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBuildingElementProxy() : base() { }
		/// <summary>
		/// Only the kind is copied on top of what the base constructors copy.
		/// </summary>
		internal IfcBuildingElementProxy(DatabaseIfc db, IfcBuildingElementProxy e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcBuildingElementProxy(DatabaseIfc db) : base(db) { }
		public IfcBuildingElementProxy(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// A proxy in the database standing for the built element: its names, placement, shape, type
		/// and associations.
		/// </summary>
		public IfcBuildingElementProxy(DatabaseIfc db, IfcBuiltElement element) : base(db, element, new DuplicateOptions(db.Tolerance)) { }

		/// <summary>
		/// An IFC2x3 proxy has an optional composition type in the kind's place, written unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 writes the optional CompositionType in this place.
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? ",$" : "," + IfcProduct.enumValue(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// For IFC2x3 the composition-type field is stepped over without being read, keeping
			// pos in line with the rest of the record.
			if (release < ReleaseVersion.IFC4)
				ParserSTEP.StripField(str, ref pos, len);
			else
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBuildingElementProxyTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of beam, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcBeamType : IfcBuiltElementType
	{
		/// <summary>
		/// A beam type carries its kind in every release.
		/// </summary>
		internal IfcBeamTypeEnum mPredefinedType = IfcBeamTypeEnum.NOTDEFINED;
		public IfcBeamTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBeamType() : base() { }
		/// <summary>
		/// The duplicate keeps the source type's kind.
		/// </summary>
		internal IfcBeamType(DatabaseIfc db, IfcBeamType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Name goes through the IfcRoot setter, so null becomes an empty string.
		/// </summary>
		public IfcBeamType(DatabaseIfc db, string name, IfcBeamTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcBeamType(string name, IfcMaterialSelect material, IfcBeamTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is appended for every release, IFC2x3 included.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read without a release test, mirroring the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBeamTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of column, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcColumnType : IfcBuiltElementType
	{
		/// <summary>
		/// A column type's kind is written and read in every release.
		/// </summary>
		internal IfcColumnTypeEnum mPredefinedType = IfcColumnTypeEnum.NOTDEFINED;
		public IfcColumnTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcColumnType() : base() { }
		/// <summary>
		/// Only the kind is copied here.
		/// </summary>
		internal IfcColumnType(DatabaseIfc db, IfcColumnType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// The name is stored empty when null.
		/// </summary>
		public IfcColumnType(DatabaseIfc db, string name, IfcColumnTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcColumnType(string name, IfcMaterialSelect material, IfcColumnTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always ends the record with the kind.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release, as written.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcColumnTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of member, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcMemberType : IfcBuiltElementType
	{
		/// <summary>
		/// A member type's kind, present in every release.
		/// </summary>
		internal IfcMemberTypeEnum mPredefinedType = IfcMemberTypeEnum.NOTDEFINED;
		public IfcMemberTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcMemberType() : base() { }
		/// <summary>
		/// The duplicate copies the kind after the base constructors.
		/// </summary>
		internal IfcMemberType(DatabaseIfc db, IfcMemberType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// The name is set through the property, so null becomes empty.
		/// </summary>
		public IfcMemberType(DatabaseIfc db, string name, IfcMemberTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcMemberType(string name, IfcMaterialSelect material, IfcMemberTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appended whatever the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally, like the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcMemberTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of plate, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcPlateType : IfcBuiltElementType
	{
		/// <summary>
		/// A plate type's kind is written and read in every release.
		/// </summary>
		internal IfcPlateTypeEnum mPredefinedType = IfcPlateTypeEnum.NOTDEFINED;
		public IfcPlateTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPlateType() : base() { }
		/// <summary>
		/// Only the kind is copied here.
		/// </summary>
		internal IfcPlateType(DatabaseIfc db, IfcPlateType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcPlateType(DatabaseIfc db, string name, IfcPlateTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcPlateType(string name, IfcMaterialSelect material, IfcPlateTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No release test: the kind is always the last field.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release, mirroring BuildStringSTEP.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPlateTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of wall, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcWallType : IfcBuiltElementType
	{
		/// <summary>
		/// A wall type's kind is written and read in every release.
		/// </summary>
		internal IfcWallTypeEnum mPredefinedType = IfcWallTypeEnum.NOTDEFINED;
		public IfcWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWallType() : base() { }
		/// <summary>
		/// Copies the kind once the base constructors have copied the rest.
		/// </summary>
		internal IfcWallType(DatabaseIfc db, IfcWallType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcWallType(DatabaseIfc db, string name, IfcWallTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcWallType(string name, IfcMaterialSelect material, IfcWallTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appended after the base attributes.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read without a release test, as written.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcWallTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of slab, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSlabType : IfcBuiltElementType
	{
		/// <summary>
		/// A slab type's kind, present in every release.
		/// </summary>
		internal IfcSlabTypeEnum mPredefinedType = IfcSlabTypeEnum.NOTDEFINED;
		public IfcSlabTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSlabType() : base() { }
		/// <summary>
		/// The duplicate copies the kind after the base constructors.
		/// </summary>
		internal IfcSlabType(DatabaseIfc db, IfcSlabType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcSlabType(DatabaseIfc db, string name, IfcSlabTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcSlabType(string name, IfcMaterialSelect material, IfcSlabTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is appended for every release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSlabTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of railing, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcRailingType : IfcBuiltElementType
	{
		/// <summary>
		/// A railing type's kind, written and read in every release.
		/// </summary>
		internal IfcRailingTypeEnum mPredefinedType = IfcRailingTypeEnum.NOTDEFINED;
		public IfcRailingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRailingType() : base() { }
		internal IfcRailingType(DatabaseIfc db, IfcRailingType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Unlike the beam, column, member, plate, wall and slab types, there is no constructor
		/// that takes a material.
		/// </summary>
		public IfcRailingType(DatabaseIfc db, string name, IfcRailingTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appended.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally, mirroring the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRailingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of covering, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcCoveringType : IfcBuiltElementType
	{
		/// <summary>
		/// A covering type's kind, present in every release.
		/// </summary>
		internal IfcCoveringTypeEnum mPredefinedType = IfcCoveringTypeEnum.NOTDEFINED;
		public IfcCoveringTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCoveringType() : base() { }
		internal IfcCoveringType(DatabaseIfc db, IfcCoveringType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcCoveringType(DatabaseIfc db, string name, IfcCoveringTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appended, whatever the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCoveringTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of curtainwall, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcCurtainWallType : IfcBuiltElementType
	{
		/// <summary>
		/// Written in every release, though the enum offers only NOTDEFINED and USERDEFINED.
		/// </summary>
		internal IfcCurtainWallTypeEnum mPredefinedType = IfcCurtainWallTypeEnum.NOTDEFINED;
		public IfcCurtainWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcCurtainWallType() : base() { }
		internal IfcCurtainWallType(DatabaseIfc db, IfcCurtainWallType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcCurtainWallType(DatabaseIfc db, string name, IfcCurtainWallTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appended with no release test.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcCurtainWallTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of stairflight, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcStairFlightType : IfcBuiltElementType
	{
		/// <summary>
		/// A stair flight type's kind, written and read in every release.
		/// </summary>
		internal IfcStairFlightTypeEnum mPredefinedType = IfcStairFlightTypeEnum.NOTDEFINED;
		public IfcStairFlightTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcStairFlightType() : base() { }
		internal IfcStairFlightType(DatabaseIfc db, IfcStairFlightType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcStairFlightType(DatabaseIfc db, string name, IfcStairFlightTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Always appended.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in every release, like the writer.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcStairFlightTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of buildingelementproxy, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcBuildingElementProxyType : IfcBuiltElementType
	{
		/// <summary>
		/// A proxy type's kind, written and read in every release.
		/// </summary>
		internal IfcBuildingElementProxyTypeEnum mPredefinedType = IfcBuildingElementProxyTypeEnum.NOTDEFINED;
		public IfcBuildingElementProxyTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcBuildingElementProxyType() : base() { }
		internal IfcBuildingElementProxyType(DatabaseIfc db, IfcBuildingElementProxyType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcBuildingElementProxyType(DatabaseIfc db, string name, IfcBuildingElementProxyTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appended whatever the release.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBuildingElementProxyTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of roof, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcRoofType : IfcBuiltElementType
	{
		/// <summary>
		/// Stays NOTDEFINED for a roof type read from IFC2x3, where the kind is not read.
		/// </summary>
		internal IfcRoofTypeEnum mPredefinedType = IfcRoofTypeEnum.NOTDEFINED;
		public IfcRoofTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcRoofType() : base() { }
		internal IfcRoofType(DatabaseIfc db, IfcRoofType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcRoofType(DatabaseIfc db, string name, IfcRoofTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Before IFC4 the roof type is written as IfcBuildingElementProxyType; an entity without a
		/// database is taken as IFC4X3 and keeps its own name.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The IFC2x3 proxy type gets USERDEFINED as its kind, whatever the roof type's kind
			// is.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Only IFC4 and later records are read for the kind.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcRoofTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of stair, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcStairType : IfcBuiltElementType
	{
		/// <summary>
		/// Left NOTDEFINED for IFC2x3, where stair types are written as proxy types.
		/// </summary>
		internal IfcStairTypeEnum mPredefinedType = IfcStairTypeEnum.NOTDEFINED;
		public IfcStairTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcStairType() : base() { }
		internal IfcStairType(DatabaseIfc db, IfcStairType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcStairType(DatabaseIfc db, string name, IfcStairTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// IFC2x3 receives IfcBuildingElementProxyType in its place.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The proxy type's kind is written as USERDEFINED for IFC2x3.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The kind is read only from IFC4.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcStairTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of shadingdevice, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcShadingDeviceType : IfcBuiltElementType
	{
		/// <summary>
		/// Left NOTDEFINED for IFC2x3, where shading device types are written as proxy types.
		/// </summary>
		internal IfcShadingDeviceTypeEnum mPredefinedType = IfcShadingDeviceTypeEnum.NOTDEFINED;
		public IfcShadingDeviceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcShadingDeviceType() : base() { }
		internal IfcShadingDeviceType(DatabaseIfc db, IfcShadingDeviceType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcShadingDeviceType(DatabaseIfc db, string name, IfcShadingDeviceTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Before IFC4 the proxy type's name is written instead.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// As for roof and stair types, the IFC2x3 proxy type is given USERDEFINED.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The kind is read only where the writer puts it.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcShadingDeviceTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Door type (IFC2x3: door style).
	/// </summary>
	[Serializable]
	public partial class IfcDoorType : IfcBuiltElementType
	{
		internal IfcDoorTypeEnum mPredefinedType = IfcDoorTypeEnum.NOTDEFINED;
		public IfcDoorTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDoorType() : base() { }
		/// <summary>
		/// The duplicate copies the kind, the operation, ParameterTakesPrecedence and the
		/// user-defined operation.
		/// </summary>
		internal IfcDoorType(DatabaseIfc db, IfcDoorType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mOperationType = t.mOperationType; mParameterTakesPrecedence = t.mParameterTakesPrecedence; mUserDefinedOperationType = t.mUserDefinedOperationType; }
		public IfcDoorType(DatabaseIfc db, string name, IfcDoorTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		internal IfcDoorTypeOperationEnum mOperationType = IfcDoorTypeOperationEnum.NOTDEFINED;
		/// <summary>
		/// False unless the five-argument constructor sets it.
		/// </summary>
		internal bool mParameterTakesPrecedence = false;
		internal string mUserDefinedOperationType = "";
		public IfcDoorTypeOperationEnum OperationType { get { return mOperationType; } set { mOperationType = value; } }
		public bool ParameterTakesPrecedence { get { return mParameterTakesPrecedence; } set { mParameterTakesPrecedence = value; } }
		/// <summary>
		/// A null operation text becomes an empty string.
		/// </summary>
		public string UserDefinedOperationType { get { return mUserDefinedOperationType; } set { mUserDefinedOperationType = value ?? ""; } }
		/// <summary>
		/// The only constructor that sets ParameterTakesPrecedence; the three-argument one leaves
		/// it false.
		/// </summary>
		public IfcDoorType(DatabaseIfc db, string name, IfcDoorTypeEnum predefinedType, IfcDoorTypeOperationEnum operationType, bool parameterTakesPrecedence) : base(db)
		{
			Name = name;
			mPredefinedType = predefinedType;
			mOperationType = operationType;
			mParameterTakesPrecedence = parameterTakesPrecedence;
		}

		/// <summary>
		/// The lining and panel properties become property sets of the type.
		/// </summary>
		public IfcDoorType(DatabaseIfc db, string name, IfcDoorTypeEnum predefinedType, IfcDoorTypeOperationEnum operationType, IfcDoorLiningProperties lining, IEnumerable<IfcDoorPanelProperties> panels) : this(db, name, predefinedType, operationType, false)
		{
			// The lining is added first, then each panel in the order given; a null lining or a
			// null panel list is skipped.
			if (lining != null)
				AddPropertySet(lining);
			if (panels != null)
				foreach (IfcDoorPanelProperties panel in panels)
					AddPropertySet(panel);
		}

		/// <summary>
		/// IFC2x3 has no door type: it writes a door style, which has no ElementType and no
		/// PredefinedType.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcDoorStyle" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For IFC2x3 the style's attributes follow the base ones, in place of the type's.
			string str = base.BuildStringSTEP(release);
			if (release < ReleaseVersion.IFC4)
			{
				// && binds tighter than ||, so the test covers DOUBLE_DOOR_LIFTING_VERTICAL, the
				// range LIFTING_HORIZONTAL to LIFTING_VERTICAL_RIGHT, REVOLVING_VERTICAL, and
				// SWING_FIXED_LEFT with all later members. Those become USERDEFINED; any other
				// value is kept. Example: ROLLINGUP is kept, while LIFTING_VERTICAL_LEFT and
				// SWING_FIXED_RIGHT become USERDEFINED.
				IfcDoorTypeOperationEnum operation = mOperationType == IfcDoorTypeOperationEnum.DOUBLE_DOOR_LIFTING_VERTICAL || mOperationType >= IfcDoorTypeOperationEnum.LIFTING_HORIZONTAL && mOperationType <= IfcDoorTypeOperationEnum.LIFTING_VERTICAL_RIGHT ||
					mOperationType == IfcDoorTypeOperationEnum.REVOLVING_VERTICAL || mOperationType >= IfcDoorTypeOperationEnum.SWING_FIXED_LEFT ? IfcDoorTypeOperationEnum.USERDEFINED : mOperationType;
				// After the operation come an unset construction type, ParameterTakesPrecedence,
				// and ".F." for the style's fourth attribute; the kind and the user-defined
				// operation are not written.
				return str + "," + IfcProduct.enumValue(operation) + ",.NOTDEFINED.," + ParserSTEP.BoolToString(mParameterTakesPrecedence) + ",.F.";
			}
			// From IFC4 the order is kind, operation, ParameterTakesPrecedence, then the optional
			// user-defined text.
			return str + "," + IfcProduct.enumValue(mPredefinedType) + "," + IfcProduct.enumValue(mOperationType) + "," + ParserSTEP.BoolToString(mParameterTakesPrecedence) + IfcTypeProcess.optionalString(mUserDefinedOperationType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
			{
				// The IFC2x3 style is read in its own order: the operation, the construction type
				// (skipped), ParameterTakesPrecedence, then the last field (skipped).
				mOperationType = IfcProduct.parseEnum(str, ref pos, len, IfcDoorTypeOperationEnum.NOTDEFINED);
				ParserSTEP.StripField(str, ref pos, len);
				mParameterTakesPrecedence = ParserSTEP.StripBool(str, ref pos, len);
				ParserSTEP.StripField(str, ref pos, len);
				return;
			}
			// IFC4 and later read the four attributes in the order BuildStringSTEP writes them.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDoorTypeEnum.NOTDEFINED);
			mOperationType = IfcProduct.parseEnum(str, ref pos, len, IfcDoorTypeOperationEnum.NOTDEFINED);
			mParameterTakesPrecedence = ParserSTEP.StripBool(str, ref pos, len);
			mUserDefinedOperationType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// Window type (IFC2x3: window style).
	/// </summary>
	[Serializable]
	public partial class IfcWindowType : IfcBuiltElementType
	{
		/// <summary>
		/// The window type's kind; IFC2x3 window styles have no kind.
		/// </summary>
		internal IfcWindowTypeEnum mPredefinedType = IfcWindowTypeEnum.NOTDEFINED;
		public IfcWindowTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWindowType() : base() { }
		/// <summary>
		/// The duplicate copies the kind, the partitioning, ParameterTakesPrecedence and the
		/// user-defined partitioning.
		/// </summary>
		internal IfcWindowType(DatabaseIfc db, IfcWindowType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mPartitioningType = t.mPartitioningType; mParameterTakesPrecedence = t.mParameterTakesPrecedence; mUserDefinedPartitioningType = t.mUserDefinedPartitioningType; }
		public IfcWindowType(DatabaseIfc db, string name, IfcWindowTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The base quantities of the type (Qto_WindowBaseQuantities: Width, Height, Area and
		/// Perimeter), defining it; the ids of the new entities are added to entities.
		/// </summary>
		internal IfcElementQuantity CreateQuantities(double width, double height, double area, double perimeter, List<int> entities)
		{
			// Three lengths and one area, in the order Width, Height, Area, Perimeter, all in this
			// type's database.
			List<IfcPhysicalQuantity> quantities = new List<IfcPhysicalQuantity>() { new IfcQuantityLength(mDatabase, "Width", width), new IfcQuantityLength(mDatabase, "Height", height), new IfcQuantityArea(mDatabase, "Area", area), new IfcQuantityLength(mDatabase, "Perimeter", perimeter) };
			IfcElementQuantity elementQuantity = new IfcElementQuantity("Qto_WindowBaseQuantities", quantities);
			// Added to the type as one of its property sets.
			AddPropertySet(elementQuantity);
			// The ids of the four quantities are recorded first, then that of the element
			// quantity.
			entities.AddRange(quantities.Select(x => x.StepId));
			entities.Add(elementQuantity.StepId);
			return elementQuantity;
		}

		internal IfcWindowTypePartitioningEnum mPartitioningType = IfcWindowTypePartitioningEnum.NOTDEFINED;
		/// <summary>
		/// False unless the five-argument constructor sets it.
		/// </summary>
		internal bool mParameterTakesPrecedence = false;
		internal string mUserDefinedPartitioningType = "";
		public IfcWindowTypePartitioningEnum PartitioningType { get { return mPartitioningType; } set { mPartitioningType = value; } }
		public bool ParameterTakesPrecedence { get { return mParameterTakesPrecedence; } set { mParameterTakesPrecedence = value; } }
		/// <summary>
		/// A null partitioning text becomes an empty string.
		/// </summary>
		public string UserDefinedPartitioningType { get { return mUserDefinedPartitioningType; } set { mUserDefinedPartitioningType = value ?? ""; } }
		/// <summary>
		/// The only constructor that sets ParameterTakesPrecedence.
		/// </summary>
		public IfcWindowType(DatabaseIfc db, string name, IfcWindowTypeEnum predefinedType, IfcWindowTypePartitioningEnum partitioningType, bool parameterTakesPrecedence) : base(db)
		{
			Name = name;
			mPredefinedType = predefinedType;
			mPartitioningType = partitioningType;
			mParameterTakesPrecedence = parameterTakesPrecedence;
		}

		/// <summary>
		/// IFC2x3 has no window type: it writes a window style (construction type unset, the
		/// partitioning as its operation), which has no ElementType and no PredefinedType.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcWindowStyle" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For IFC2x3 the style's attributes follow the base ones.
			string str = base.BuildStringSTEP(release);
			if (release < ReleaseVersion.IFC4)
				return str + ",.NOTDEFINED.," + IfcProduct.enumValue(mPartitioningType) + "," + ParserSTEP.BoolToString(mParameterTakesPrecedence) + ",.F.";
			// From IFC4: kind, partitioning, ParameterTakesPrecedence, then the optional
			// user-defined partitioning.
			return str + "," + IfcProduct.enumValue(mPredefinedType) + "," + IfcProduct.enumValue(mPartitioningType) + "," + ParserSTEP.BoolToString(mParameterTakesPrecedence) + IfcTypeProcess.optionalString(mUserDefinedPartitioningType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
			{
				// IFC2x3 reading skips the construction type, reads the partitioning and
				// ParameterTakesPrecedence, then skips the last field.
				ParserSTEP.StripField(str, ref pos, len);
				mPartitioningType = IfcProduct.parseEnum(str, ref pos, len, IfcWindowTypePartitioningEnum.NOTDEFINED);
				mParameterTakesPrecedence = ParserSTEP.StripBool(str, ref pos, len);
				ParserSTEP.StripField(str, ref pos, len);
				return;
			}
			// IFC4 and later records are read in the writer's order.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcWindowTypeEnum.NOTDEFINED);
			mPartitioningType = IfcProduct.parseEnum(str, ref pos, len, IfcWindowTypePartitioningEnum.NOTDEFINED);
			mParameterTakesPrecedence = ParserSTEP.StripBool(str, ref pos, len);
			mUserDefinedPartitioningType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// The IFC2x3 door style read from file: a door type.
	/// </summary>
	[Serializable]
	public partial class IfcDoorStyle : IfcDoorType
	{
		/// <summary>
		/// Adds nothing to IfcDoorType; it reads and writes through the door type's code.
		/// </summary>
		internal IfcDoorStyle() : base() { }
		internal IfcDoorStyle(DatabaseIfc db, IfcDoorStyle t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// The IFC2x3 window style read from file: a window type.
	/// </summary>
	[Serializable]
	public partial class IfcWindowStyle : IfcWindowType
	{
		/// <summary>
		/// Adds nothing to IfcWindowType; the window type's attributes and release handling apply.
		/// </summary>
		internal IfcWindowStyle() : base() { }
		internal IfcWindowStyle(DatabaseIfc db, IfcWindowStyle t, DuplicateOptions options) : base(db, t, options) { }
	}
	#endregion

	#region Other elements
	/// <summary>
	/// Assembly of elements, aggregated under it; where it is assembled and its kind.
	/// </summary>
	[Serializable]
	public partial class IfcElementAssembly : IfcElement
	{
		/// <summary>
		/// The assembly's kind, written in every release after the assembly place.
		/// </summary>
		internal IfcElementAssemblyTypeEnum mPredefinedType = IfcElementAssemblyTypeEnum.NOTDEFINED;
		public IfcElementAssemblyTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcElementAssembly() : base() { }
		/// <summary>
		/// The duplicate keeps both the kind and the assembly place.
		/// </summary>
		internal IfcElementAssembly(DatabaseIfc db, IfcElementAssembly e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; mAssemblyPlace = e.mAssemblyPlace; }
		public IfcElementAssembly(DatabaseIfc db) : base(db) { }
		public IfcElementAssembly(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Starts as NOTDEFINED, which is also the parse default.
		/// </summary>
		internal IfcAssemblyPlaceEnum mAssemblyPlace = IfcAssemblyPlaceEnum.NOTDEFINED;
		public IfcAssemblyPlaceEnum AssemblyPlace { get { return mAssemblyPlace; } set { mAssemblyPlace = value; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// AssemblyPlace comes before the kind, with no release test for either.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mAssemblyPlace) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the written order: the place first, then the kind.
			mAssemblyPlace = IfcProduct.parseEnum(str, ref pos, len, IfcAssemblyPlaceEnum.NOTDEFINED);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcElementAssemblyTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of elementassembly, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcElementAssemblyType : IfcElementType
	{
		/// <summary>
		/// The assembly type's kind; IFC2x3 writes a proxy type instead.
		/// </summary>
		internal IfcElementAssemblyTypeEnum mPredefinedType = IfcElementAssemblyTypeEnum.NOTDEFINED;
		public IfcElementAssemblyTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcElementAssemblyType() : base() { }
		internal IfcElementAssemblyType(DatabaseIfc db, IfcElementAssemblyType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcElementAssemblyType(DatabaseIfc db, string name, IfcElementAssemblyTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Before IFC4 the proxy type's name is written; without a database, IFC4X3 is assumed.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The IFC2x3 proxy type takes USERDEFINED as its kind.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The kind is read only from IFC4.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcElementAssemblyTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Furnishing element: furniture and system furniture; IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcFurnishingElement : IfcElement
	{
		internal IfcFurnishingElement() : base() { }
		/// <summary>
		/// Only subclasses create a new furnishing element from a database alone; from outside, one
		/// is made at a host with a placement and a shape.
		/// </summary>
		protected IfcFurnishingElement(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Adds nothing of its own to the duplicate.
		/// </summary>
		protected IfcFurnishingElement(DatabaseIfc db, IfcFurnishingElement e, DuplicateOptions options) : base(db, e, options) { }
		public IfcFurnishingElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}
	/// <summary>
	/// Type of a furnishing element.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFurnishingElementType : IfcElementType
	{
		protected IfcFurnishingElementType() : base() { }
		/// <summary>
		/// Protected: only the concrete furnishing types build on it.
		/// </summary>
		protected IfcFurnishingElementType(DatabaseIfc db) : base(db) { }
		protected IfcFurnishingElementType(DatabaseIfc db, IfcFurnishingElementType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Furniture; IFC2x3 writes a furnishing element.
	/// </summary>
	[Serializable]
	public partial class IfcFurniture : IfcFurnishingElement
	{
		/// <summary>
		/// Furniture's kind, written only from IFC4.
		/// </summary>
		internal IfcFurnitureTypeEnum mPredefinedType = IfcFurnitureTypeEnum.NOTDEFINED;
		public IfcFurnitureTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFurniture() : base() { }
		/// <summary>
		/// Only the kind is copied here.
		/// </summary>
		internal IfcFurniture(DatabaseIfc db, IfcFurniture e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcFurniture(DatabaseIfc db) : base(db) { }
		public IfcFurniture(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// IFC2x3 receives the plain furnishing element name; an entity without a database is taken
		/// as IFC4X3.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcFurnishingElement" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The IFC2x3 furnishing element has no kind, so the record ends with the base
			// attributes.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4, matching the writer.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFurnitureTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// System furniture; IFC2x3 writes a furnishing element.
	/// </summary>
	[Serializable]
	public partial class IfcSystemFurnitureElement : IfcFurnishingElement
	{
		/// <summary>
		/// System furniture's kind, written only from IFC4.
		/// </summary>
		internal IfcSystemFurnitureElementTypeEnum mPredefinedType = IfcSystemFurnitureElementTypeEnum.NOTDEFINED;
		public IfcSystemFurnitureElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSystemFurnitureElement() : base() { }
		/// <summary>
		/// The duplicate copies the kind.
		/// </summary>
		internal IfcSystemFurnitureElement(DatabaseIfc db, IfcSystemFurnitureElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcSystemFurnitureElement(DatabaseIfc db) : base(db) { }
		public IfcSystemFurnitureElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Written as the plain furnishing element before IFC4.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcFurnishingElement" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 records end without the kind.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The kind is read only where it was written.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSystemFurnitureElementTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Furniture type: where it is assembled and, from IFC4, its kind.
	/// </summary>
	[Serializable]
	public partial class IfcFurnitureType : IfcFurnishingElementType
	{
		/// <summary>
		/// Furniture type's kind, written only from IFC4, after the assembly place.
		/// </summary>
		internal IfcFurnitureTypeEnum mPredefinedType = IfcFurnitureTypeEnum.NOTDEFINED;
		public IfcFurnitureTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFurnitureType() : base() { }
		/// <summary>
		/// The duplicate copies the kind and the assembly place.
		/// </summary>
		internal IfcFurnitureType(DatabaseIfc db, IfcFurnitureType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mAssemblyPlace = t.mAssemblyPlace; }
		public IfcFurnitureType(DatabaseIfc db, string name, IfcFurnitureTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Written in every release, before the kind.
		/// </summary>
		internal IfcAssemblyPlaceEnum mAssemblyPlace = IfcAssemblyPlaceEnum.NOTDEFINED;
		public IfcAssemblyPlaceEnum AssemblyPlace { get { return mAssemblyPlace; } set { mAssemblyPlace = value; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// AssemblyPlace is always written; the kind follows only from IFC4.
			string str = base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mAssemblyPlace);
			return release < ReleaseVersion.IFC4 ? str : str + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The place is read in every release; the kind is read only from IFC4.
			mAssemblyPlace = IfcProduct.parseEnum(str, ref pos, len, IfcAssemblyPlaceEnum.NOTDEFINED);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFurnitureTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of systemfurnitureelement, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcSystemFurnitureElementType : IfcFurnishingElementType
	{
		/// <summary>
		/// Written and read only from IFC4.
		/// </summary>
		internal IfcSystemFurnitureElementTypeEnum mPredefinedType = IfcSystemFurnitureElementTypeEnum.NOTDEFINED;
		public IfcSystemFurnitureElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSystemFurnitureElementType() : base() { }
		/// <summary>
		/// The duplicate copies the kind.
		/// </summary>
		internal IfcSystemFurnitureElementType(DatabaseIfc db, IfcSystemFurnitureElementType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcSystemFurnitureElementType(DatabaseIfc db, string name, IfcSystemFurnitureElementTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 records end with the base attributes.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4, like the writer.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSystemFurnitureElementTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Geographic element (terrain, vegetation); IFC2x3 writes a proxy.
	/// </summary>
	[Serializable]
	public partial class IfcGeographicElement : IfcElement
	{
		/// <summary>
		/// The geographic element's kind; IFC2x3 receives a proxy instead.
		/// </summary>
		internal IfcGeographicElementTypeEnum mPredefinedType = IfcGeographicElementTypeEnum.NOTDEFINED;
		public IfcGeographicElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcGeographicElement() : base() { }
		/// <summary>
		/// Only the kind is copied here.
		/// </summary>
		internal IfcGeographicElement(DatabaseIfc db, IfcGeographicElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcGeographicElement(DatabaseIfc db) : base(db) { }
		public IfcGeographicElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Before IFC4 it is written as IfcBuildingElementProxy; an entity without a database keeps
		/// its own name.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxy" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// "$" fills the IFC2x3 proxy's optional last attribute.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",$";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The kind is read only from IFC4.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcGeographicElementTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of geographicelement, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcGeographicElementType : IfcElementType
	{
		/// <summary>
		/// The geographic element type's kind; IFC2x3 receives a proxy type.
		/// </summary>
		internal IfcGeographicElementTypeEnum mPredefinedType = IfcGeographicElementTypeEnum.NOTDEFINED;
		public IfcGeographicElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcGeographicElementType() : base() { }
		internal IfcGeographicElementType(DatabaseIfc db, IfcGeographicElementType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcGeographicElementType(DatabaseIfc db, string name, IfcGeographicElementTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// IfcBuildingElementProxyType is written before IFC4.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The proxy type's kind is written as USERDEFINED for IFC2x3.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcGeographicElementTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Transport element (lift, escalator...).
	/// </summary>
	[Serializable]
	public partial class IfcTransportElement : IfcElement
	{
		/// <summary>
		/// Written in every release; in IFC2x3 it takes the operation type's place.
		/// </summary>
		internal IfcTransportElementTypeEnum mPredefinedType = IfcTransportElementTypeEnum.NOTDEFINED;
		public IfcTransportElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcTransportElement() : base() { }
		/// <summary>
		/// The duplicate keeps the source's kind.
		/// </summary>
		internal IfcTransportElement(DatabaseIfc db, IfcTransportElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcTransportElement(DatabaseIfc db) : base(db) { }
		public IfcTransportElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 writes the kind as OperationType, then the capacities (unset).
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType) + (release < ReleaseVersion.IFC4 ? ",$,$" : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Only the kind is read; for IFC2x3 the two capacity fields after it are not read.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcTransportElementTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of transportelement, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcTransportElementType : IfcElementType
	{
		/// <summary>
		/// The transport element type's kind is written and read in every release.
		/// </summary>
		internal IfcTransportElementTypeEnum mPredefinedType = IfcTransportElementTypeEnum.NOTDEFINED;
		public IfcTransportElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcTransportElementType() : base() { }
		internal IfcTransportElementType(DatabaseIfc db, IfcTransportElementType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcTransportElementType(DatabaseIfc db, string name, IfcTransportElementTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appended with no release test.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read unconditionally.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcTransportElementTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC2x3 electrical element, read from IFC2x3 files; later releases write a proxy.
	/// </summary>
	[Serializable]
	public partial class IfcElectricalElement : IfcElement
	{
		internal IfcElectricalElement() : base() { }
		internal IfcElectricalElement(DatabaseIfc db, IfcElectricalElement e, DuplicateOptions options) : base(db, e, options) { }
		public IfcElectricalElement(DatabaseIfc db) : base(db) { }
		public IfcElectricalElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// From IFC4 the electrical element is written as IfcBuildingElementProxy; without a
		/// database it keeps its own name.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release >= ReleaseVersion.IFC4 ? "IfcBuildingElementProxy" : base.StepClassName; } }
		/// <summary>
		/// The IFC4 proxy gets a NOTDEFINED kind; IFC2x3 records end with the base attributes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : ",.NOTDEFINED."); }
	}
	/// <summary>
	/// IFC2x3 equipment element, read from IFC2x3 files; later releases write a proxy.
	/// </summary>
	[Serializable]
	public partial class IfcEquipmentElement : IfcElement
	{
		internal IfcEquipmentElement() : base() { }
		internal IfcEquipmentElement(DatabaseIfc db, IfcEquipmentElement e, DuplicateOptions options) : base(db, e, options) { }
		public IfcEquipmentElement(DatabaseIfc db) : base(db) { }
		public IfcEquipmentElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// From IFC4 the equipment element is written as IfcBuildingElementProxy; without a
		/// database it keeps its own name.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release >= ReleaseVersion.IFC4 ? "IfcBuildingElementProxy" : base.StepClassName; } }
		/// <summary>
		/// Appends a NOTDEFINED kind for the proxy from IFC4 and nothing for IFC2x3.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : ",.NOTDEFINED."); }
	}
	#endregion

	#region JSON and XML
	// Attributes by their schema names: ifcJSON values and objects, ifcXML attributes and elements.
	public partial class IfcStairFlight
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Both counts are written even when 0, though STEP writes 0 as unset; the lengths are
			// written only when not NaN.
			obj["NumberOfRisers"] = mNumberOfRisers;
			obj["NumberOfTreads"] = mNumberOfTreads;
			if (!double.IsNaN(mRiserHeight))
				obj["RiserHeight"] = mRiserHeight;
			if (!double.IsNaN(mTreadLength))
				obj["TreadLength"] = mTreadLength;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing count keeps its current value; Value<int>() converts the token and throws
			// on text that is no number.
			if (obj["NumberOfRisers"] != null)
				mNumberOfRisers = obj["NumberOfRisers"].Value<int>();
			if (obj["NumberOfTreads"] != null)
				mNumberOfTreads = obj["NumberOfTreads"].Value<int>();
			// The lengths are assigned from extractDouble whether or not the key is present,
			// unlike the counts.
			mRiserHeight = extractDouble(obj["RiserHeight"]);
			mTreadLength = extractDouble(obj["TreadLength"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The counts always go out, even 0; the lengths go out only when not NaN, through
			// ParserSTEP.DoubleToString.
			xml.SetAttribute("NumberOfRisers", mNumberOfRisers.ToString());
			xml.SetAttribute("NumberOfTreads", mNumberOfTreads.ToString());
			if (!double.IsNaN(mRiserHeight))
				xml.SetAttribute("RiserHeight", ParserSTEP.DoubleToString(mRiserHeight));
			if (!double.IsNaN(mTreadLength))
				xml.SetAttribute("TreadLength", ParserSTEP.DoubleToString(mTreadLength));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// int.Parse reads with the current culture and throws a FormatException on an
			// attribute that holds anything but an integer.
			if (xml.HasAttribute("NumberOfRisers"))
				mNumberOfRisers = int.Parse(xml.GetAttribute("NumberOfRisers"));
			if (xml.HasAttribute("NumberOfTreads"))
				mNumberOfTreads = int.Parse(xml.GetAttribute("NumberOfTreads"));
			if (xml.HasAttribute("RiserHeight"))
				mRiserHeight = ParserSTEP.ParseDouble(xml.GetAttribute("RiserHeight"));
			if (xml.HasAttribute("TreadLength"))
				mTreadLength = ParserSTEP.ParseDouble(xml.GetAttribute("TreadLength"));
		}
	}
	public partial class IfcDoor
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// NaN sizes are left out of the JSON object.
			if (!double.IsNaN(mOverallHeight))
				obj["OverallHeight"] = mOverallHeight;
			if (!double.IsNaN(mOverallWidth))
				obj["OverallWidth"] = mOverallWidth;
			// The operation is written by member name in every case, NOTDEFINED included.
			obj["OperationType"] = mOperationType.ToString();
			if (!string.IsNullOrEmpty(UserDefinedOperationType))
				obj["UserDefinedOperationType"] = UserDefinedOperationType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mOverallHeight = extractDouble(obj["OverallHeight"]);
			mOverallWidth = extractDouble(obj["OverallWidth"]);
			// Enum.TryParse here is case-sensitive and also accepts numeric text. Text that names
			// no member sets NOTDEFINED, overwriting the value held before.
			Enum.TryParse(extractString(obj["OperationType"]), out mOperationType);
			// Set through the property, so a null from extractString is stored as an empty string.
			UserDefinedOperationType = extractString(obj["UserDefinedOperationType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The sizes become attributes only when not NaN.
			if (!double.IsNaN(mOverallHeight))
				xml.SetAttribute("OverallHeight", ParserSTEP.DoubleToString(mOverallHeight));
			if (!double.IsNaN(mOverallWidth))
				xml.SetAttribute("OverallWidth", ParserSTEP.DoubleToString(mOverallWidth));
			// Always written, even as NOTDEFINED.
			xml.SetAttribute("OperationType", mOperationType.ToString());
			if (!string.IsNullOrEmpty(UserDefinedOperationType))
				xml.SetAttribute("UserDefinedOperationType", UserDefinedOperationType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("OverallHeight"))
				mOverallHeight = ParserSTEP.ParseDouble(xml.GetAttribute("OverallHeight"));
			if (xml.HasAttribute("OverallWidth"))
				mOverallWidth = ParserSTEP.ParseDouble(xml.GetAttribute("OverallWidth"));
			// GetAttribute returns an empty string for an absent attribute, which TryParse
			// rejects, so a missing OperationType resets the field to NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("OperationType"), out mOperationType);
			if (xml.HasAttribute("UserDefinedOperationType"))
				UserDefinedOperationType = xml.GetAttribute("UserDefinedOperationType");
		}
	}
	public partial class IfcWindow
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Sizes are included only when set.
			if (!double.IsNaN(mOverallHeight))
				obj["OverallHeight"] = mOverallHeight;
			if (!double.IsNaN(mOverallWidth))
				obj["OverallWidth"] = mOverallWidth;
			// The partitioning is written by name in every case.
			obj["PartitioningType"] = mPartitioningType.ToString();
			if (!string.IsNullOrEmpty(UserDefinedPartitioningType))
				obj["UserDefinedPartitioningType"] = UserDefinedPartitioningType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mOverallHeight = extractDouble(obj["OverallHeight"]);
			mOverallWidth = extractDouble(obj["OverallWidth"]);
			// Case-sensitive parse; text that names no member, or a missing key, leaves
			// NOTDEFINED.
			Enum.TryParse(extractString(obj["PartitioningType"]), out mPartitioningType);
			// Null becomes an empty string through the property setter.
			UserDefinedPartitioningType = extractString(obj["UserDefinedPartitioningType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mOverallHeight))
				xml.SetAttribute("OverallHeight", ParserSTEP.DoubleToString(mOverallHeight));
			if (!double.IsNaN(mOverallWidth))
				xml.SetAttribute("OverallWidth", ParserSTEP.DoubleToString(mOverallWidth));
			// Always written, NOTDEFINED included.
			xml.SetAttribute("PartitioningType", mPartitioningType.ToString());
			if (!string.IsNullOrEmpty(UserDefinedPartitioningType))
				xml.SetAttribute("UserDefinedPartitioningType", UserDefinedPartitioningType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("OverallHeight"))
				mOverallHeight = ParserSTEP.ParseDouble(xml.GetAttribute("OverallHeight"));
			if (xml.HasAttribute("OverallWidth"))
				mOverallWidth = ParserSTEP.ParseDouble(xml.GetAttribute("OverallWidth"));
			// A missing attribute reads as an empty string and resets the partitioning to
			// NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("PartitioningType"), out mPartitioningType);
			if (xml.HasAttribute("UserDefinedPartitioningType"))
				UserDefinedPartitioningType = xml.GetAttribute("UserDefinedPartitioningType");
		}
	}
	public partial class IfcDoorType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The operation is written by name and the flag as a JSON boolean.
			obj["OperationType"] = mOperationType.ToString();
			obj["ParameterTakesPrecedence"] = mParameterTakesPrecedence;
			if (!string.IsNullOrEmpty(UserDefinedOperationType))
				obj["UserDefinedOperationType"] = UserDefinedOperationType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown operation sets NOTDEFINED.
			Enum.TryParse(extractString(obj["OperationType"]), out mOperationType);
			// The flag changes only when the key is present; Value<bool>() converts the token.
			if (obj["ParameterTakesPrecedence"] != null)
				mParameterTakesPrecedence = obj["ParameterTakesPrecedence"].Value<bool>();
			UserDefinedOperationType = extractString(obj["UserDefinedOperationType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("OperationType", mOperationType.ToString());
			// Written in lower case as "true" or "false".
			xml.SetAttribute("ParameterTakesPrecedence", mParameterTakesPrecedence ? "true" : "false");
			if (!string.IsNullOrEmpty(UserDefinedOperationType))
				xml.SetAttribute("UserDefinedOperationType", UserDefinedOperationType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			Enum.TryParse(xml.GetAttribute("OperationType"), out mOperationType);
			// Exact comparison: only "true" gives true, so "True" or "1" read as false.
			if (xml.HasAttribute("ParameterTakesPrecedence"))
				mParameterTakesPrecedence = xml.GetAttribute("ParameterTakesPrecedence") == "true";
			if (xml.HasAttribute("UserDefinedOperationType"))
				UserDefinedOperationType = xml.GetAttribute("UserDefinedOperationType");
		}
	}
	public partial class IfcWindowType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The partitioning is written by name, the flag as a JSON boolean.
			obj["PartitioningType"] = mPartitioningType.ToString();
			obj["ParameterTakesPrecedence"] = mParameterTakesPrecedence;
			if (!string.IsNullOrEmpty(UserDefinedPartitioningType))
				obj["UserDefinedPartitioningType"] = UserDefinedPartitioningType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Text that is no member name sets NOTDEFINED.
			Enum.TryParse(extractString(obj["PartitioningType"]), out mPartitioningType);
			// The flag is kept unless the key is present.
			if (obj["ParameterTakesPrecedence"] != null)
				mParameterTakesPrecedence = obj["ParameterTakesPrecedence"].Value<bool>();
			UserDefinedPartitioningType = extractString(obj["UserDefinedPartitioningType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("PartitioningType", mPartitioningType.ToString());
			// The flag is written as lower-case "true" or "false".
			xml.SetAttribute("ParameterTakesPrecedence", mParameterTakesPrecedence ? "true" : "false");
			if (!string.IsNullOrEmpty(UserDefinedPartitioningType))
				xml.SetAttribute("UserDefinedPartitioningType", UserDefinedPartitioningType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// An absent attribute reads as empty and resets the partitioning to NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("PartitioningType"), out mPartitioningType);
			// Only the exact text "true" sets the flag; any other present value clears it.
			if (xml.HasAttribute("ParameterTakesPrecedence"))
				mParameterTakesPrecedence = xml.GetAttribute("ParameterTakesPrecedence") == "true";
			if (xml.HasAttribute("UserDefinedPartitioningType"))
				UserDefinedPartitioningType = xml.GetAttribute("UserDefinedPartitioningType");
		}
	}
	public partial class IfcElementAssembly
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Always written by name, NOTDEFINED included.
			obj["AssemblyPlace"] = mAssemblyPlace.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown place sets NOTDEFINED.
			Enum.TryParse(extractString(obj["AssemblyPlace"]), out mAssemblyPlace);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Written whatever its value.
			xml.SetAttribute("AssemblyPlace", mAssemblyPlace.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// An absent attribute reads as an empty string, which resets the place to NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("AssemblyPlace"), out mAssemblyPlace);
		}
	}
	public partial class IfcFurnitureType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The furniture type's place is written by name in every case.
			obj["AssemblyPlace"] = mAssemblyPlace.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Text that names no member, including a missing key, sets NOTDEFINED.
			Enum.TryParse(extractString(obj["AssemblyPlace"]), out mAssemblyPlace);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Always written.
			xml.SetAttribute("AssemblyPlace", mAssemblyPlace.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute resets the place to NOTDEFINED, as GetAttribute then gives an
			// empty string.
			Enum.TryParse(xml.GetAttribute("AssemblyPlace"), out mAssemblyPlace);
		}
	}
	#endregion
}
