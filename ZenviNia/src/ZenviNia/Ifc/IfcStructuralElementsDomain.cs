/*
 * Defines the structural and earthworks entities: footings, piles, reinforcing elements and bars
 * with their types, geotechnical elements and earthworks cuts. Each class writes STEP by appending
 * its own fields after base.BuildStringSTEP, and ParseStep reads them back in the same order after
 * base.ParseStep, so the two must change together. Where the target release is older than an
 * entity, StepClassName returns a proxy type, proxy or opening name instead, and BuildStringSTEP
 * writes the fields that name expects. Duplicate constructors copy the fields across databases,
 * and the JSON and XML region carries the same attributes by schema name, skipping NaN and empty
 * values.
 */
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
	public enum IfcFootingTypeEnum { NOTDEFINED, USERDEFINED, CAISSON_FOUNDATION, FOOTING_BEAM, PAD_FOOTING, PILE_CAP, STRIP_FOOTING };
	public enum IfcPileTypeEnum { NOTDEFINED, USERDEFINED, BORED, COHESION, DRIVEN, FRICTION, JETGROUTING, SUPPORT };
	public enum IfcPileConstructionEnum { NOTDEFINED, USERDEFINED, CAST_IN_PLACE, COMPOSITE, PRECAST_CONCRETE, PREFAB_STEEL };
	/// <summary>
	/// Members that share a name with IfcReinforcingBarRoleEnum are converted by name in
	/// IfcReinforcingBar.BuildStringSTEP; ANCHORING and SPACEBAR have no role of that name.
	/// </summary>
	public enum IfcReinforcingBarTypeEnum { NOTDEFINED, USERDEFINED, ANCHORING, EDGE, LIGATURE, MAIN, PUNCHING, RING, SHEAR, SPACEBAR, STUD };
	/// <summary>
	/// Converted to and from IfcReinforcingBarTypeEnum by member name, so renaming a member changes
	/// what older or newer releases receive.
	/// </summary>
	public enum IfcReinforcingBarRoleEnum { NOTDEFINED, USERDEFINED, MAIN, SHEAR, LIGATURE, STUD, PUNCHING, EDGE, RING };
	public enum IfcTendonTypeEnum { NOTDEFINED, USERDEFINED, BAR, COATED, STRAND, WIRE };
	public enum IfcEarthworksCutTypeEnum { NOTDEFINED, USERDEFINED, BASE_EXCAVATION, CUT, DREDGING, EXCAVATION, OVEREXCAVATION, PAVEMENTMILLING, STEPEXCAVATION, TOPSOILREMOVAL, TRENCH };
	/// <summary>
	/// There is no NOTDEFINED member here, so the classes that use this enum track whether a
	/// surface was given in a separate bool.
	/// </summary>
	public enum IfcReinforcingBarSurfaceEnum { PLAIN, TEXTURED };

	/// <summary>
	/// Footing; its kind is PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcFooting : IfcBuiltElement
	{
		/// <summary>
		/// NOTDEFINED is the default kind until a constructor, the setter or ParseStep changes it.
		/// </summary>
		internal IfcFootingTypeEnum mPredefinedType = IfcFootingTypeEnum.NOTDEFINED;
		public IfcFootingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFooting() : base() { }
		/// <summary>
		/// The base duplicate constructor copies the inherited attributes; only the kind is copied
		/// here.
		/// </summary>
		internal IfcFooting(DatabaseIfc db, IfcFooting e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcFooting(DatabaseIfc db) : base(db) { }
		public IfcFooting(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// A strip footing along the line: the profile of its type swept along it (see IfcElement).
		/// </summary>
		public IfcFooting(IfcObjectDefinition host, IfcFootingType type, Line line, Vector3d orient, IfcCardinalPointReference cardinalPoint, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinalPoint, clippings, genData) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The kind is the last field, after every inherited attribute; ParseStep reads it in
			// the same position.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads the field that BuildStringSTEP appended, once the base class has consumed its
			// own fields.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFootingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of footing, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcFootingType : IfcBuiltElementType
	{
		internal IfcFootingTypeEnum mPredefinedType = IfcFootingTypeEnum.NOTDEFINED;
		public IfcFootingTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcFootingType() : base() { }
		internal IfcFootingType(DatabaseIfc db, IfcFootingType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Only sets the name and kind; no material is associated.
		/// </summary>
		public IfcFootingType(DatabaseIfc db, string name, IfcFootingTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcFootingType(string name, IfcMaterialSelect material, IfcFootingTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		/// <summary>
		/// With no database, IFC4X3 is assumed. For a database below IFC4, for example IFC2x3, the
		/// entity is named IfcBuildingElementProxyType.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4 the proxy type's kind is always written as USERDEFINED, so
			// mPredefinedType does not reach the output.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Matches the write: the kind is read only for IFC4 and later, and for older files it
			// stays NOTDEFINED.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcFootingTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Pile: its kind and how it is constructed.
	/// </summary>
	[Serializable]
	public partial class IfcPile : IfcBuiltElement
	{
		internal IfcPileTypeEnum mPredefinedType = IfcPileTypeEnum.NOTDEFINED;
		public IfcPileTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPile() : base() { }
		/// <summary>
		/// Copies both the kind and the construction type, which the base duplicate does not.
		/// </summary>
		internal IfcPile(DatabaseIfc db, IfcPile e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; mConstructionType = e.mConstructionType; }
		public IfcPile(DatabaseIfc db) : base(db) { }
		public IfcPile(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// A pile along the line, the profile of its type at the centre of the line.
		/// </summary>
		public IfcPile(IfcObjectDefinition host, IfcPileType type, Line axis, Vector3d orient, List<int> genData) : base(host, type, axis, orient, IfcCardinalPointReference.MID, null, genData) { }

		/// <summary>
		/// NOTDEFINED here means no construction type; BuildStringSTEP writes it as $ rather than
		/// as an enum value.
		/// </summary>
		internal IfcPileConstructionEnum mConstructionType = IfcPileConstructionEnum.NOTDEFINED;
		public IfcPileConstructionEnum ConstructionType { get { return mConstructionType; } set { mConstructionType = value; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For example, PredefinedType DRIVEN with ConstructionType NOTDEFINED gives the base
			// fields, then DRIVEN, then $.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType) + (mConstructionType == IfcPileConstructionEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(mConstructionType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPileTypeEnum.NOTDEFINED);
			// Reads the construction type right after the kind, in the order BuildStringSTEP
			// writes them.
			mConstructionType = IfcProduct.parseEnum(str, ref pos, len, IfcPileConstructionEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of pile, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcPileType : IfcBuiltElementType
	{
		internal IfcPileTypeEnum mPredefinedType = IfcPileTypeEnum.NOTDEFINED;
		public IfcPileTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcPileType() : base() { }
		internal IfcPileType(DatabaseIfc db, IfcPileType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcPileType(DatabaseIfc db, string name, IfcPileTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }
		/// <summary>
		/// The type in the database of its material, which is associated with it.
		/// </summary>
		public IfcPileType(string name, IfcMaterialSelect material, IfcPileTypeEnum predefinedType) : base(material.Database) { Name = name; mPredefinedType = predefinedType; SetMaterial(material); }

		/// <summary>
		/// Same naming rule as IfcFootingType: no database means IFC4X3, and below IFC4 the name is
		/// IfcBuildingElementProxyType.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// As for footing types, the pile kind is replaced by USERDEFINED below IFC4.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// For releases before IFC4 the kind is not read and keeps its default.
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcPileTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Reinforcement of concrete, with its steel grade.
	/// </summary>
	[Serializable]
	public abstract partial class IfcReinforcingElement : IfcElementComponent
	{
		protected IfcReinforcingElement() : base() { }
		protected IfcReinforcingElement(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// The steel grade is the only field this level adds, so it is the only one copied.
		/// </summary>
		protected IfcReinforcingElement(DatabaseIfc db, IfcReinforcingElement e, DuplicateOptions options) : base(db, e, options) { mSteelGrade = e.mSteelGrade; }
		protected IfcReinforcingElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// An empty string means no grade. The setter turns null into "", so the field never holds
		/// null.
		/// </summary>
		internal string mSteelGrade = "";
		public string SteelGrade { get { return mSteelGrade; } set { mSteelGrade = value ?? ""; } }
		/// <summary>
		/// Unlike the other fields, no comma is concatenated here, so the separator must come from
		/// IfcTypeProcess.optionalString's result.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mSteelGrade); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Strips the quoted string field and decodes it back to plain text.
			mSteelGrade = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// Type of reinforcement.
	/// </summary>
	[Serializable]
	public abstract partial class IfcReinforcingElementType : IfcElementComponentType
	{
		protected IfcReinforcingElementType() : base() { }
		protected IfcReinforcingElementType(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// This level has no attributes of its own; it only passes construction on to the base.
		/// </summary>
		protected IfcReinforcingElementType(DatabaseIfc db, IfcReinforcingElementType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Reinforcing bar: its sizes, role (IFC4: PredefinedType) and surface.
	/// </summary>
	[Serializable]
	public partial class IfcReinforcingBar : IfcReinforcingElement
	{
		internal IfcReinforcingBarTypeEnum mPredefinedType = IfcReinforcingBarTypeEnum.NOTDEFINED;
		public IfcReinforcingBarTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcReinforcingBar() : base() { }
		internal IfcReinforcingBar(DatabaseIfc db, IfcReinforcingBar e, DuplicateOptions options) : base(db, e, options)
		{
			// mBarSurfaceSet is copied along with mBarSurface, so the duplicate writes the
			// surface, or $, exactly as the source does.
			mPredefinedType = e.mPredefinedType; mNominalDiameter = e.mNominalDiameter; mCrossSectionArea = e.mCrossSectionArea; mBarLength = e.mBarLength; mBarRole = e.mBarRole; mBarSurface = e.mBarSurface; mBarSurfaceSet = e.mBarSurfaceSet;
		}
		public IfcReinforcingBar(DatabaseIfc db) : base(db) { }
		public IfcReinforcingBar(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Bars along the curves (world coordinates), each a disk of the nominal diameter swept
		/// along its curve, placed at the host's origin.
		/// </summary>
		public IfcReinforcingBar(IfcProduct host, double nominalDiameter, double crossSectionArea, double barLength, IEnumerable<Curve> curves, IfcReinforcingBarRoleEnum barRole, IfcReinforcingBarSurfaceEnum barSurface, List<int> genData) : base(host, null, null)
		{
			// The sizes are stored as given. The cross-section area is not derived from the
			// diameter, so the two can disagree.
			mNominalDiameter = nominalDiameter;
			mCrossSectionArea = crossSectionArea;
			mBarLength = barLength;
			mBarRole = barRole;
			// Set through the property rather than the field, which marks the surface as given;
			// bars built here always write their surface.
			BarSurface = barSurface;
			Transform toLocal;
			// The curves come in world coordinates and are moved into the bar's placement frame.
			// If the placement transform cannot be inverted, the identity is used and the curves
			// stay where they are.
			if (!PlacementTransform().TryGetInverse(out toLocal))
				toLocal = Transform.Identity;
			List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
			foreach (Curve curve in curves)
			{
				// Each curve is transformed as a copy, so the caller's curves are left unchanged.
				Curve local = curve.DuplicateCurve();
				local.Transform(toLocal);
				// The radius is half the nominal diameter, for example 0.016 gives 0.008. The 0 is
				// the inner radius, which makes a full solid bar.
				IfcSweptDiskSolid solid = new IfcSweptDiskSolid(mDatabase, local, nominalDiameter / 2, 0, genData);
				// genData must not be null. It collects the new StepIds in creation order: each
				// swept solid, then the shape representation, then the product shape.
				genData.Add(solid.StepId);
				items.Add(solid);
			}
			// One representation holds a solid for every curve. An empty sequence of curves gives
			// a representation with no items.
			IfcShapeRepresentation sr = new IfcShapeRepresentation(items);
			genData.Add(sr.StepId);
			Representation = new IfcProductDefinitionShape(sr);
			genData.Add(Representation.StepId);
		}

		/// <summary>
		/// NaN marks a size as unset: STEP writes $, and JSON and XML omit the attribute.
		/// </summary>
		internal double mNominalDiameter = double.NaN, mCrossSectionArea = double.NaN, mBarLength = double.NaN;
		internal IfcReinforcingBarRoleEnum mBarRole = IfcReinforcingBarRoleEnum.NOTDEFINED;
		internal IfcReinforcingBarSurfaceEnum mBarSurface = IfcReinforcingBarSurfaceEnum.PLAIN;
		/// <summary>
		/// Needed because the surface enum has no unset value, so a default PLAIN could not
		/// otherwise be told apart from an explicit PLAIN.
		/// </summary>
		internal bool mBarSurfaceSet = false;
		public double NominalDiameter { get { return mNominalDiameter; } set { mNominalDiameter = value; } }
		public double CrossSectionArea { get { return mCrossSectionArea; } set { mCrossSectionArea = value; } }
		public double BarLength { get { return mBarLength; } set { mBarLength = value; } }
		/// <summary>
		/// The IFC2x3 role of the bar; IFC4 writes the role as PredefinedType.
		/// </summary>
		public IfcReinforcingBarRoleEnum BarRole { get { return mBarRole; } set { mBarRole = value; } }
		/// <summary>
		/// Any assignment, even of PLAIN, marks the surface as given.
		/// </summary>
		public IfcReinforcingBarSurfaceEnum BarSurface { get { return mBarSurface; } set { mBarSurface = value; mBarSurfaceSet = true; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Diameter and length go through formatLength, while the area goes through STEPnumber,
			// since it is not a length.
			string str = base.BuildStringSTEP(release) + (double.IsNaN(mNominalDiameter) ? ",$" : "," + formatLength(mNominalDiameter)) + (double.IsNaN(mCrossSectionArea) ? ",$" : "," + STEPnumber(mCrossSectionArea)) +
				(double.IsNaN(mBarLength) ? ",$" : "," + formatLength(mBarLength));
			if (release < ReleaseVersion.IFC4)
			{
				// Below IFC4 the role is written. If no role was set, the kind is converted by
				// name. For example, SHEAR becomes SHEAR, but ANCHORING fails the TryParse, which
				// then leaves the role NOTDEFINED, its zero value.
				IfcReinforcingBarRoleEnum role = mBarRole;
				if (role == IfcReinforcingBarRoleEnum.NOTDEFINED && mPredefinedType != IfcReinforcingBarTypeEnum.NOTDEFINED)
					Enum.TryParse<IfcReinforcingBarRoleEnum>(mPredefinedType.ToString(), out role);
				str += "," + IfcProduct.enumValue(role);
			}
			else
			{
				// The same conversion in the other direction for IFC4 and later: an unset kind
				// takes the role's name. Every role name except NOTDEFINED exists as a kind, so
				// the conversion only fails when the role is also unset.
				IfcReinforcingBarTypeEnum type = mPredefinedType;
				if (type == IfcReinforcingBarTypeEnum.NOTDEFINED && mBarRole != IfcReinforcingBarRoleEnum.NOTDEFINED)
					Enum.TryParse<IfcReinforcingBarTypeEnum>(mBarRole.ToString(), out type);
				str += "," + IfcProduct.enumValue(type);
			}
			// The surface is written only when it was set; otherwise it is $.
			return str + (mBarSurfaceSet ? "," + IfcProduct.enumValue(mBarSurface) : ",$");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mNominalDiameter = ParserSTEP.StripDouble(str, ref pos, len);
			mCrossSectionArea = ParserSTEP.StripDouble(str, ref pos, len);
			mBarLength = ParserSTEP.StripDouble(str, ref pos, len);
			// The release decides which field receives the enum: mBarRole for IFC2x3 and
			// mPredefinedType otherwise. The other one is not filled in on reading, and conversion
			// happens again only on writing.
			if (release < ReleaseVersion.IFC4)
				mBarRole = IfcProduct.parseEnum(str, ref pos, len, IfcReinforcingBarRoleEnum.NOTDEFINED);
			else
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcReinforcingBarTypeEnum.NOTDEFINED);
			// The dots around an enum value are removed, so .TEXTURED. becomes TEXTURED. A $ field
			// fails the TryParse, which leaves the flag false and the surface at PLAIN.
			string surface = ParserSTEP.StripField(str, ref pos, len).Replace(".", "");
			mBarSurfaceSet = Enum.TryParse<IfcReinforcingBarSurfaceEnum>(surface, out mBarSurface);
		}
	}
	/// <summary>
	/// Type of reinforcing bar: kind, sizes, surface and bending shape.
	/// </summary>
	[Serializable]
	public partial class IfcReinforcingBarType : IfcReinforcingElementType
	{
		internal IfcReinforcingBarTypeEnum mPredefinedType = IfcReinforcingBarTypeEnum.NOTDEFINED;
		public IfcReinforcingBarTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcReinforcingBarType() : base() { }
		internal IfcReinforcingBarType(DatabaseIfc db, IfcReinforcingBarType t, DuplicateOptions options) : base(db, t, options)
		{
			// Copies every own attribute, including the flag that says whether the surface was
			// given.
			mPredefinedType = t.mPredefinedType; mNominalDiameter = t.mNominalDiameter; mCrossSectionArea = t.mCrossSectionArea; mBarLength = t.mBarLength; mBarSurface = t.mBarSurface; mBarSurfaceSet = t.mBarSurfaceSet; mBendingShapeCode = t.mBendingShapeCode;
		}
		public IfcReinforcingBarType(DatabaseIfc db, string name, IfcReinforcingBarTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		internal double mNominalDiameter = double.NaN, mCrossSectionArea = double.NaN, mBarLength = double.NaN;
		internal IfcReinforcingBarSurfaceEnum mBarSurface = IfcReinforcingBarSurfaceEnum.PLAIN;
		internal bool mBarSurfaceSet = false;
		/// <summary>
		/// An empty string means no bending shape code. The setter maps null to "".
		/// </summary>
		internal string mBendingShapeCode = "";
		public double NominalDiameter { get { return mNominalDiameter; } set { mNominalDiameter = value; } }
		public double CrossSectionArea { get { return mCrossSectionArea; } set { mCrossSectionArea = value; } }
		public double BarLength { get { return mBarLength; } set { mBarLength = value; } }
		public IfcReinforcingBarSurfaceEnum BarSurface { get { return mBarSurface; } set { mBarSurface = value; mBarSurfaceSet = true; } }
		public string BendingShapeCode { get { return mBendingShapeCode; } set { mBendingShapeCode = value ?? ""; } }

		/// <summary>
		/// Unlike the footing and pile types, a missing database keeps the base name. Only a
		/// database below IFC4 switches to IfcBuildingElementProxyType.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcBuildingElementProxyType" : base.StepClassName; } }
		/// <summary>
		/// IFC2x3 has no reinforcing bar type and writes a proxy type. The bending parameters are
		/// written unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Below IFC4 none of the bar sizes, the surface or the bending shape code is written.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			// The order is kind, diameter, area, length, surface, bending shape code, then a final
			// $ for the bending parameters. NaN sizes and an unset surface become $.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType) + (double.IsNaN(mNominalDiameter) ? ",$" : "," + formatLength(mNominalDiameter)) +
				(double.IsNaN(mCrossSectionArea) ? ",$" : "," + STEPnumber(mCrossSectionArea)) + (double.IsNaN(mBarLength) ? ",$" : "," + formatLength(mBarLength)) +
				(mBarSurfaceSet ? "," + IfcProduct.enumValue(mBarSurface) : ",$") + IfcTypeProcess.optionalString(mBendingShapeCode) + ",$";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The kind is read without checking the release, unlike the write.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcReinforcingBarTypeEnum.NOTDEFINED);
			mNominalDiameter = ParserSTEP.StripDouble(str, ref pos, len);
			mCrossSectionArea = ParserSTEP.StripDouble(str, ref pos, len);
			mBarLength = ParserSTEP.StripDouble(str, ref pos, len);
			string surface = ParserSTEP.StripField(str, ref pos, len).Replace(".", "");
			// Same surface handling as the bar: dots are removed and the flag records whether the
			// value parsed.
			mBarSurfaceSet = Enum.TryParse<IfcReinforcingBarSurfaceEnum>(surface, out mBarSurface);
			mBendingShapeCode = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The bending parameters field is consumed and dropped, which keeps pos in step with
			// the next entity.
			ParserSTEP.StripField(str, ref pos, len);
		}
	}
	/// <summary>
	/// IFC4X3 geotechnical element (strata, geomodels).
	/// </summary>
	[Serializable]
	public abstract partial class IfcGeotechnicalElement : IfcElement
	{
		protected IfcGeotechnicalElement() : base() { }
		protected IfcGeotechnicalElement(DatabaseIfc db) : base(db) { }
		protected IfcGeotechnicalElement(DatabaseIfc db, IfcGeotechnicalElement e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcGeotechnicalElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Before IFC4X3 the entity is written as IfcBuildingElementProxy. Without a database, the
		/// base name is kept.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcBuildingElementProxy" : base.StepClassName; } }
		/// <summary>
		/// Before IFC4X3 a geotechnical element is written as a proxy, with its composition
		/// (IFC2x3) unset or its kind (IFC4) NOTDEFINED.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4X3 ? (release < ReleaseVersion.IFC4 ? ",$" : ",.NOTDEFINED.") : ""); }
	}
	/// <summary>
	/// IFC4X3 assembly of geotechnical elements.
	/// </summary>
	[Serializable]
	public abstract partial class IfcGeotechnicalAssembly : IfcGeotechnicalElement
	{
		protected IfcGeotechnicalAssembly() : base() { }
		protected IfcGeotechnicalAssembly(DatabaseIfc db) : base(db) { }
		protected IfcGeotechnicalAssembly(DatabaseIfc db, IfcGeotechnicalAssembly e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcGeotechnicalAssembly(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}
	/// <summary>
	/// IFC4X3 earthworks cut; earlier releases write an opening.
	/// </summary>
	[Serializable]
	public partial class IfcEarthworksCut : IfcFeatureElementSubtraction
	{
		internal IfcEarthworksCutTypeEnum mPredefinedType = IfcEarthworksCutTypeEnum.NOTDEFINED;
		public IfcEarthworksCutTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcEarthworksCut() : base() { }
		internal IfcEarthworksCut(DatabaseIfc db, IfcEarthworksCut e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcEarthworksCut(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Before IFC4X3 the cut is written as IfcOpeningElement. Without a database, the base name
		/// is kept.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcOpeningElement" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// As an opening, IFC2x3 takes no extra field and IFC4 takes $ for the opening's kind.
			// Only IFC4X3 writes the cut's own kind.
			if (release < ReleaseVersion.IFC4X3)
				return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : ",$");
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The kind is read whatever the release, one field past the base attributes.
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcEarthworksCutTypeEnum.NOTDEFINED);
		}
	}

	#region JSON and XML
	// Attributes by their schema names: ifcJSON values and objects, ifcXML attributes and elements.
	public partial class IfcPile
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The construction type is always written, including NOTDEFINED.
			obj["ConstructionType"] = mConstructionType.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A value that names no member makes TryParse fail, which sets the field to
			// NOTDEFINED, its zero value.
			Enum.TryParse(extractString(obj["ConstructionType"]), out mConstructionType);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Always set, like the JSON value, even when it is NOTDEFINED.
			xml.SetAttribute("ConstructionType", mConstructionType.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// GetAttribute returns "" for a missing attribute, so a missing ConstructionType fails
			// the TryParse and becomes NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("ConstructionType"), out mConstructionType);
		}
	}
	public partial class IfcReinforcingBar
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// NaN sizes are left out, so a reader can tell an unset size from a number.
			if (!double.IsNaN(mNominalDiameter))
				obj["NominalDiameter"] = mNominalDiameter;
			if (!double.IsNaN(mCrossSectionArea))
				obj["CrossSectionArea"] = mCrossSectionArea;
			if (!double.IsNaN(mBarLength))
				obj["BarLength"] = mBarLength;
			// Only the IFC2x3 role is added at this level; the surface is not written here.
			obj["BarRole"] = mBarRole.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mNominalDiameter = extractDouble(obj["NominalDiameter"]);
			mCrossSectionArea = extractDouble(obj["CrossSectionArea"]);
			mBarLength = extractDouble(obj["BarLength"]);
			// As for the pile, an unknown or missing role becomes NOTDEFINED.
			Enum.TryParse(extractString(obj["BarRole"]), out mBarRole);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mNominalDiameter))
				xml.SetAttribute("NominalDiameter", ParserSTEP.DoubleToString(mNominalDiameter));
			if (!double.IsNaN(mCrossSectionArea))
				xml.SetAttribute("CrossSectionArea", ParserSTEP.DoubleToString(mCrossSectionArea));
			if (!double.IsNaN(mBarLength))
				xml.SetAttribute("BarLength", ParserSTEP.DoubleToString(mBarLength));
			xml.SetAttribute("BarRole", mBarRole.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A size is overwritten only when its attribute is present; otherwise it keeps its
			// current value, NaN for a new bar.
			if (xml.HasAttribute("NominalDiameter"))
				mNominalDiameter = ParserSTEP.ParseDouble(xml.GetAttribute("NominalDiameter"));
			if (xml.HasAttribute("CrossSectionArea"))
				mCrossSectionArea = ParserSTEP.ParseDouble(xml.GetAttribute("CrossSectionArea"));
			if (xml.HasAttribute("BarLength"))
				mBarLength = ParserSTEP.ParseDouble(xml.GetAttribute("BarLength"));
			// A missing BarRole gives "", which fails the TryParse and leaves NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("BarRole"), out mBarRole);
		}
	}
	public partial class IfcReinforcingBarType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mNominalDiameter))
				obj["NominalDiameter"] = mNominalDiameter;
			if (!double.IsNaN(mCrossSectionArea))
				obj["CrossSectionArea"] = mCrossSectionArea;
			if (!double.IsNaN(mBarLength))
				obj["BarLength"] = mBarLength;
			// An empty bending shape code is omitted, matching how STEP treats it as absent.
			if (!string.IsNullOrEmpty(BendingShapeCode))
				obj["BendingShapeCode"] = BendingShapeCode;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mNominalDiameter = extractDouble(obj["NominalDiameter"]);
			mCrossSectionArea = extractDouble(obj["CrossSectionArea"]);
			mBarLength = extractDouble(obj["BarLength"]);
			// Assigned through the property, so a null result is stored as "".
			BendingShapeCode = extractString(obj["BendingShapeCode"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mNominalDiameter))
				xml.SetAttribute("NominalDiameter", ParserSTEP.DoubleToString(mNominalDiameter));
			if (!double.IsNaN(mCrossSectionArea))
				xml.SetAttribute("CrossSectionArea", ParserSTEP.DoubleToString(mCrossSectionArea));
			if (!double.IsNaN(mBarLength))
				xml.SetAttribute("BarLength", ParserSTEP.DoubleToString(mBarLength));
			if (!string.IsNullOrEmpty(BendingShapeCode))
				xml.SetAttribute("BendingShapeCode", BendingShapeCode);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("NominalDiameter"))
				mNominalDiameter = ParserSTEP.ParseDouble(xml.GetAttribute("NominalDiameter"));
			if (xml.HasAttribute("CrossSectionArea"))
				mCrossSectionArea = ParserSTEP.ParseDouble(xml.GetAttribute("CrossSectionArea"));
			if (xml.HasAttribute("BarLength"))
				mBarLength = ParserSTEP.ParseDouble(xml.GetAttribute("BarLength"));
			// The bending shape code changes only when the attribute exists, unlike parseJObject,
			// which always assigns it.
			if (xml.HasAttribute("BendingShapeCode"))
				BendingShapeCode = xml.GetAttribute("BendingShapeCode");
		}
	}
	public partial class IfcReinforcingElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty grade is omitted, the same absent meaning it has in STEP.
			if (!string.IsNullOrEmpty(SteelGrade))
				obj["SteelGrade"] = SteelGrade;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The property turns a null result into "", so a missing value clears the grade.
			SteelGrade = extractString(obj["SteelGrade"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(SteelGrade))
				xml.SetAttribute("SteelGrade", SteelGrade);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Without the attribute, the grade keeps its current value.
			if (xml.HasAttribute("SteelGrade"))
				SteelGrade = xml.GetAttribute("SteelGrade");
		}
	}
	#endregion
}
