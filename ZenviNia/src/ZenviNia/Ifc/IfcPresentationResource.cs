/*
 * Holds the IFC presentation entities. Styled items attach styles to representation items;
 * presentation styles (surface, curve and fill area) refer to colours and surface style elements;
 * indexed colour maps colour tessellated face sets; and presentation layers group items and can be
 * turned into Rhino layers. Each class writes its attributes to a STEP attribute string and parses
 * them back in the same order, and release checks write or skip the attributes that differ between
 * IFC2x3 and IFC4. The partial class parts at the end read and write the same fields as JSON and
 * XML. Copy constructors duplicate referenced entities into a target database through its factory.
 * Two back references are kept in step: IfcStyledItem keeps an item's StyledByItem matching its
 * Item, and a layer's collection-change handler keeps each assigned item's layer matching
 * AssignedItems.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino;
using Rhino.DocObjects;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Tells which side of a surface a surface style applies to. BOTH is the default of a new style
	/// and the fallback when STEP parsing.
	/// </summary>
	public enum IfcSurfaceSide { POSITIVE, NEGATIVE, BOTH };
	/// <summary>
	/// IfcSurfaceStyleRendering writes this between dots, for example .PHONG. NOTDEFINED is the
	/// default value and the fallback when STEP parsing.
	/// </summary>
	public enum IfcReflectanceMethodEnum { BLINN, FLAT, GLASS, MATT, METAL, MIRROR, PHONG, PLASTIC, STRAUSS, NOTDEFINED };

	/// <summary>
	/// These select types have no members. They only let one field or set hold any of the entity
	/// types that implement them, and the code below casts them to BaseClassIfc to get a StepId or
	/// to compare them.
	/// </summary>
	public interface IfcLayeredItem : IBaseClassIfc { } // IfcRepresentation, IfcRepresentationItem
	public interface IfcStyleAssignmentSelect : IBaseClassIfc { } // IfcPresentationStyle, IfcPresentationStyleAssignment
	public interface IfcPresentationStyleSelect : IBaseClassIfc { } // IfcCurveStyle, IfcFillAreaStyle, IfcSurfaceStyle, IfcTextStyle (IfcNullStyle)
	public interface IfcSurfaceStyleElementSelect : IBaseClassIfc { } // IfcSurfaceStyleShading, Lighting, Refraction, WithTextures, IfcExternallyDefinedSurfaceStyle
	public interface IfcFillStyleSelect : IBaseClassIfc { } // IfcColour, IfcExternallyDefinedHatchStyle, IfcFillAreaStyleHatching, IfcFillAreaStyleTiles
	public interface IfcColour : IfcFillStyleSelect { } // IfcColourSpecification, IfcPreDefinedColour
	/// <summary>
	/// A colour (the entity) or a factor (a value), as the colours of a rendering take.
	/// </summary>
	public interface IfcColourOrFactor { }
	/// <summary>
	/// A size: a length or ratio value, as the width of a curve style takes.
	/// </summary>
	public interface IfcSizeSelect { }
	/// <summary>
	/// The two value classes below implement this. A specular highlight is therefore held as a
	/// number, not an entity, and IfcPresentationStyle.writeSelect writes it through its ToString.
	/// </summary>
	public interface IfcSpecularHighlightSelect { }
	[Serializable] public class IfcSpecularExponent : IfcMeasureValueBase, IfcSpecularHighlightSelect, IfcValue { public IfcSpecularExponent(double value) : base(value) { } }
	[Serializable] public class IfcSpecularRoughness : IfcMeasureValueBase, IfcSpecularHighlightSelect, IfcValue { public IfcSpecularRoughness(double value) : base(value) { } }

	#region Styled items and styles
	/// <summary>
	/// Styles applied to a representation item (Item, whose StyledByItem is this) or, without
	/// item, held by a styled representation. IFC2x3 takes presentation style assignments only:
	/// styles given in a database of that release are wrapped in one.
	/// </summary>
	[Serializable]
	public partial class IfcStyledItem : IfcRepresentationItem
	{
		/// <summary>
		/// The style context that geometry generation options carry.
		/// </summary>
		/// <summary>
		/// Which representation geometry is generated from: the one whose identifier or type
		/// matches the pattern.
		/// </summary>
		internal class StyleSettings { internal System.Text.RegularExpressions.Regex Pattern = null; }
		/// <summary>
		/// The styled representation item. The Item setter keeps this field and the item's
		/// mStyledByItem pointing at each other.
		/// </summary>
		internal IfcRepresentationItem mItem = null;
		/// <summary>
		/// Order matters: IsEquivalentTo compares styles position by position, and
		/// ReplaceOrAddStyle replaces the first entry of a matching type.
		/// </summary>
		internal List<IfcStyleAssignmentSelect> mStyles = new List<IfcStyleAssignmentSelect>();
		/// <summary>
		/// The Name setter turns null into an empty string. STEP parsing stores the decoded text
		/// directly.
		/// </summary>
		internal string mName = "";
		public IfcRepresentationItem Item
		{
			get { return mItem; }
			set
			{
				// The old item is released only if it still points back at this styled item. An
				// item that has since been given another style keeps that style.
				if (mItem != null && mItem.mStyledByItem == this)
					mItem.mStyledByItem = null;
				mItem = value;
				// Assigning null only detaches the old item.
				if (value == null)
					return;
				// The style the item had before lets it go.
				if (value.mStyledByItem != null && value.mStyledByItem != this && value.mStyledByItem.mItem == value)
					value.mStyledByItem.mItem = null;
				// The other styled item was cut loose above, so after this line the item and this
				// styled item refer to each other and to no third one.
				value.mStyledByItem = this;
			}
		}
		public List<IfcStyleAssignmentSelect> Styles { get { return mStyles; } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }

		internal IfcStyledItem() : base() { }
		/// <summary>
		/// Duplicated styles go through addStyles again. A copy into an IFC2x3 database therefore
		/// wraps bare presentation styles in assignments. This constructor does not set Item.
		/// </summary>
		internal IfcStyledItem(DatabaseIfc db, IfcStyledItem i, DuplicateOptions options) : base(db, i, options)
		{
			addStyles(i.mStyles.Select(x => db.Factory.Duplicate(x, options)), null);
			mName = i.mName;
		}
		/// <summary>
		/// Wraps the single style in an array and passes null ids, so no instance numbers are
		/// collected.
		/// </summary>
		public IfcStyledItem(IfcStyleAssignmentSelect style) : this(new IfcStyleAssignmentSelect[] { style }, null) { }
		/// <summary>
		/// The database comes from the first style, so an empty styles sequence makes First throw.
		/// This constructor does not set Item.
		/// </summary>
		public IfcStyledItem(IEnumerable<IfcStyleAssignmentSelect> styles, List<int> ids) : base(styles.First().Database)
		{
			addStyles(styles, ids);
			// The styled item's own number is added after those of any assignments that addStyles
			// created.
			if (ids != null)
				ids.Add(StepId);
		}
		public IfcStyledItem(IfcRepresentationItem item, IfcStyleAssignmentSelect style) : this(item, new IfcStyleAssignmentSelect[] { style }, null) { }
		public IfcStyledItem(IfcRepresentationItem item, IfcStyleAssignmentSelect style, List<int> ids) : this(item, new IfcStyleAssignmentSelect[] { style }, ids) { }
		public IfcStyledItem(IfcRepresentationItem item, IEnumerable<IfcStyleAssignmentSelect> styles) : this(item, styles, null) { }
		/// <summary>
		/// The style of item, which drops any style it had; the instance numbers made are added
		/// to ids.
		/// </summary>
		public IfcStyledItem(IfcRepresentationItem item, IEnumerable<IfcStyleAssignmentSelect> styles, List<int> ids) : base(item.Database)
		{
			// Styles are added before Item is set. ids therefore lists any new assignment numbers
			// first and this styled item's number last.
			addStyles(styles, ids);
			// Goes through the setter, so any styled item the item had before is detached from it.
			Item = item;
			if (ids != null)
				ids.Add(StepId);
		}
		/// <summary>
		/// The style takes the place of the style of its kind, or is added.
		/// </summary>
		public void ReplaceOrAddStyle(IfcStyleAssignmentSelect style)
		{
			// Matches on the exact runtime type, and FindIndex returns the first match, so only
			// that one entry is replaced. For example, in an IFC2x3 database the list holds
			// assignments, so an IfcSurfaceStyle passed there finds no entry of its own type and
			// is wrapped and added.
			int index = mStyles.FindIndex(x => x.GetType() == style.GetType());
			if (index < 0)
				addStyles(new IfcStyleAssignmentSelect[] { style }, null);
			else
				mStyles[index] = style;
		}
		/// <summary>
		/// Adds each style in order. A presentation style given to a database older than IFC4 is
		/// wrapped in a new IfcPresentationStyleAssignment, and that assignment's number goes to
		/// ids when ids is given. Every other style is added unchanged, and so is every style when
		/// the database is null or at IFC4 or later.
		/// </summary>
		private void addStyles(IEnumerable<IfcStyleAssignmentSelect> styles, List<int> ids)
		{
			foreach (IfcStyleAssignmentSelect style in styles)
			{
				// The release test needs a database; without one, nothing is wrapped.
				if (style is IfcPresentationStyleSelect presentationStyle && mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4)
				{
					IfcPresentationStyleAssignment assignment = new IfcPresentationStyleAssignment(presentationStyle);
					if (ids != null)
						ids.Add(assignment.StepId);
					mStyles.Add(assignment);
				}
				else
					mStyles.Add(style);
			}
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes three fields: the item link, the style set and the optional name. OfType
			// keeps only the styles that are entities.
			return IfcRelationship.writeLink(mItem) + "," + IfcRelationship.writeSet(mStyles.OfType<BaseClassIfc>()) + "," + IfcMaterialDefinition.text(mName);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The parsed item goes through the Item setter, so reading also sets the item's
			// StyledByItem back reference.
			Item = IfcRelationship.link<IfcRepresentationItem>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// Styles are taken as the file holds them, without the IFC2x3 wrapping of addStyles.
			mStyles.AddRange(IfcRelationship.links<IfcStyleAssignmentSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		/// <summary>
		/// The same styles in the same order (the items are compared by the caller).
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcStyledItem o = other as IfcStyledItem;
			// Names must match exactly, including case. The count check comes first so that the
			// loop below can index both lists.
			if (o == null || o.mStyles.Count != mStyles.Count || string.Compare(o.mName, mName) != 0)
				return false;
			// Two styles at the same position pass when they are the same object or equivalent
			// within tol. The same styles in a different order are not equivalent.
			for (int i = 0; i < mStyles.Count; i++)
			{
				if (mStyles[i] != o.mStyles[i] && !(mStyles[i] as BaseClassIfc).IsEquivalentTo(o.mStyles[i] as BaseClassIfc, tol))
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Presentation styles grouped for a styled item (IFC2x3; deprecated in IFC4).
	/// </summary>
	[Serializable]
	public partial class IfcPresentationStyleAssignment : BaseClassIfc, IfcStyleAssignmentSelect
	{
		/// <summary>
		/// Holds the grouped styles. The file gives no order for them, but IsEquivalentTo pairs
		/// them in enumeration order.
		/// </summary>
		internal SET<IfcPresentationStyleSelect> mStyles = new SET<IfcPresentationStyleSelect>();
		public SET<IfcPresentationStyleSelect> Styles { get { return mStyles; } }

		internal IfcPresentationStyleAssignment() : base() { }
		internal IfcPresentationStyleAssignment(DatabaseIfc db, IfcPresentationStyleAssignment s, DuplicateOptions options) : base(db, s) { mStyles.AddRange(s.mStyles.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcPresentationStyleAssignment(IfcPresentationStyleSelect style) : base(style.Database) { mStyles.Add(style); }
		/// <summary>
		/// Takes the database of the first style, so an empty sequence makes First throw.
		/// </summary>
		public IfcPresentationStyleAssignment(IEnumerable<IfcPresentationStyleSelect> styles) : base(styles.First().Database) { mStyles.AddRange(styles); }

		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcRelationship.writeSet(mStyles.OfType<BaseClassIfc>()); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mStyles.AddRange(IfcRelationship.links<IfcPresentationStyleSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcPresentationStyleAssignment o = other as IfcPresentationStyleAssignment;
			// Zip pairs the two sets in enumeration order. The counts are checked first, so no
			// style is left unpaired, and an other object of a different type fails the null
			// check.
			return o != null && o.mStyles.Count == mStyles.Count && mStyles.Zip(o.mStyles, (a, b) => a == b || (a as BaseClassIfc).IsEquivalentTo(b as BaseClassIfc, tol)).All(x => x);
		}
	}

	[Serializable]
	public abstract partial class IfcPresentationStyle : BaseClassIfc, IfcStyleAssignmentSelect, IfcPresentationStyleSelect
	{
		/// <summary>
		/// The Name setter turns null into an empty string.
		/// </summary>
		internal string mName = "";
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }

		protected IfcPresentationStyle() : base() { }
		protected IfcPresentationStyle(DatabaseIfc db) : base(db) { }
		protected IfcPresentationStyle(DatabaseIfc db, IfcPresentationStyle s) : base(db, s) { mName = s.mName; }

		/// <summary>
		/// Writes only the name. Each subclass appends its own fields after it.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcMaterialDefinition.text(mName); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		/// <summary>
		/// The cast of other runs only when base.IsEquivalentTo has returned true, because
		/// &amp;&amp; stops at a false base result. Names compare case-sensitively.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol) { return base.IsEquivalentTo(other, tol) && string.Compare(((IfcPresentationStyle)other).mName, mName) == 0; }
		/// <summary>
		/// Writes a select field: $ for null, #id for an entity, and the value's own ToString for
		/// anything else. This is how factors, sizes and specular values are written. For example,
		/// an entity numbered 25 gives #25.
		/// </summary>
		internal static string writeSelect(object select)
		{
			if (select == null)
				return "$";
			if (select is BaseClassIfc entity)
				return "#" + entity.StepId;
			return select.ToString();
		}
		/// <summary>
		/// If ParseLink reads the field as a positive instance number, the entity is looked up in
		/// dictionary. Any other field goes to ParserIfc.Parse. A result that is not a T comes back
		/// as null through the as cast.
		/// </summary>
		internal static T parseSelect<T>(string field, ConcurrentDictionary<int, BaseClassIfc> dictionary) where T : class
		{
			int id = ParserSTEP.ParseLink(field);
			if (id > 0)
				return IfcRelationship.link<T>(dictionary, id);
			return ParserIfc.Parse(field) as T;
		}
	}

	[Serializable]
	public partial class IfcSurfaceStyle : IfcPresentationStyle
	{
		/// <summary>
		/// Defaults to BOTH, and STEP parsing falls back to BOTH.
		/// </summary>
		internal IfcSurfaceSide mSide = IfcSurfaceSide.BOTH;
		/// <summary>
		/// The elements of the style: shading, lighting, refraction, textures or an external style.
		/// </summary>
		internal SET<IfcSurfaceStyleElementSelect> mStyles = new SET<IfcSurfaceStyleElementSelect>();
		public IfcSurfaceSide Side { get { return mSide; } set { mSide = value; } }
		public SET<IfcSurfaceStyleElementSelect> Styles { get { return mStyles; } }

		internal IfcSurfaceStyle() : base() { }
		internal IfcSurfaceStyle(DatabaseIfc db, IfcSurfaceStyle s, DuplicateOptions options) : base(db, s)
		{
			mSide = s.mSide;
			mStyles.AddRange(s.mStyles.Select(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// Takes the database of the shading, which must not be null.
		/// </summary>
		public IfcSurfaceStyle(IfcSurfaceStyleShading shading) : base(shading.Database) { mStyles.Add(shading); }
		/// <summary>
		/// Runs the shading constructor first, then sets the name through its setter and sets the
		/// side.
		/// </summary>
		public IfcSurfaceStyle(string name, IfcSurfaceSide side, IfcSurfaceStyleShading shading) : this(shading) { Name = name; mSide = side; }
		/// <summary>
		/// The style of the elements given (those not null).
		/// </summary>
		public IfcSurfaceStyle(string name, IfcSurfaceSide side, IfcSurfaceStyleShading shading, IfcSurfaceStyleLighting lighting, IfcSurfaceStyleRefraction refraction, IfcSurfaceStyleWithTextures textures, IfcExternallyDefinedSurfaceStyle external)
			: base(new IfcSurfaceStyleElementSelect[] { shading, lighting, refraction, textures, external }.First(x => x != null).Database)
		{
			// The database comes from the first element that is not null, so at least one element
			// must be given or First throws. Elements that are given are added in the fixed order
			// shading, lighting, refraction, textures, external.
			Name = name;
			mSide = side;
			mStyles.AddRange(new IfcSurfaceStyleElementSelect[] { shading, lighting, refraction, textures, external }.Where(x => x != null));
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the name, then the side between dots (for example .BOTH.), then the element
			// set.
			return base.BuildStringSTEP(release) + ",." + mSide.ToString() + ".," + IfcRelationship.writeSet(mStyles.OfType<BaseClassIfc>());
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// A side that cannot be read falls back to BOTH, the same as the field's default.
			mSide = IfcProduct.parseEnum(str, ref pos, len, IfcSurfaceSide.BOTH);
			mStyles.AddRange(IfcRelationship.links<IfcSurfaceStyleElementSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcSurfaceStyle o = other as IfcSurfaceStyle;
			// After the name check in the base, the side must match, the counts must match, and
			// the elements are paired in enumeration order. Each pair must be the same object or
			// equivalent within tol.
			return base.IsEquivalentTo(other, tol) && o.mSide == mSide && o.mStyles.Count == mStyles.Count && mStyles.Zip(o.mStyles, (a, b) => a == b || (a as BaseClassIfc).IsEquivalentTo(b as BaseClassIfc, tol)).All(x => x);
		}
	}

	[Serializable]
	public partial class IfcCurveStyle : IfcPresentationStyle
	{
		/// <summary>
		/// Duplicated on copy and written as an entity link before the width.
		/// </summary>
		internal BaseClassIfc mCurveFont = null; // IfcCurveFontOrScaledCurveFontSelect
		/// <summary>
		/// A value, not an entity. The copy constructor shares it with the source, and writeSelect
		/// writes it through its ToString.
		/// </summary>
		internal IfcSizeSelect mCurveWidth = null;
		internal IfcColour mCurveColour = null;
		/// <summary>
		/// Used only from IFC4 on. UNKNOWN stands for unset and is written as $.
		/// </summary>
		internal IfcLogicalEnum mModelOrDraughting = IfcLogicalEnum.UNKNOWN;
		public IfcSizeSelect CurveWidth { get { return mCurveWidth; } set { mCurveWidth = value; } }
		public IfcColour CurveColour { get { return mCurveColour; } set { mCurveColour = value; } }
		public IfcLogicalEnum ModelOrDraughting { get { return mModelOrDraughting; } set { mModelOrDraughting = value; } }

		internal IfcCurveStyle() : base() { }
		internal IfcCurveStyle(DatabaseIfc db, IfcCurveStyle s, DuplicateOptions options) : base(db, s)
		{
			// The font and colour are duplicated only when set. The width and the logical are
			// copied as they are.
			if (s.mCurveFont != null)
				mCurveFont = db.Factory.Duplicate(s.mCurveFont, options);
			mCurveWidth = s.mCurveWidth;
			if (s.mCurveColour != null)
				mCurveColour = db.Factory.Duplicate(s.mCurveColour, options);
			mModelOrDraughting = s.mModelOrDraughting;
		}
		public IfcCurveStyle(DatabaseIfc db) : base(db) { }

		/// <summary>
		/// ModelOrDraughting came with IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the name, font link, width and colour. From IFC4 on, the logical follows:
			// TRUE as .T., FALSE as .F., and UNKNOWN as $. For example, FALSE appends ,.F. in IFC4
			// and nothing in IFC2x3.
			return base.BuildStringSTEP(release) + "," + IfcRelationship.writeLink(mCurveFont) + "," + writeSelect(mCurveWidth) + "," + writeSelect(mCurveColour) +
				(release < ReleaseVersion.IFC4 ? "" : "," + (mModelOrDraughting == IfcLogicalEnum.UNKNOWN ? "$" : (mModelOrDraughting == IfcLogicalEnum.TRUE ? ".T." : ".F.")));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mCurveFont = IfcRelationship.link<BaseClassIfc>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// The width may be a value rather than a link, so it is read as a whole field through
			// parseSelect.
			mCurveWidth = parseSelect<IfcSizeSelect>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mCurveColour = IfcRelationship.link<IfcColour>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// The fourth field is read only from IFC4 on, matching BuildStringSTEP. Any field
			// other than .T. or .F., including $, gives UNKNOWN.
			if (release >= ReleaseVersion.IFC4)
			{
				string field = ParserSTEP.StripField(str, ref pos, len);
				mModelOrDraughting = field == ".T." ? IfcLogicalEnum.TRUE : (field == ".F." ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN);
			}
		}
	}

	[Serializable]
	public partial class IfcFillAreaStyle : IfcPresentationStyle
	{
		/// <summary>
		/// The fill styles: colours, hatchings, tiles or external hatch styles.
		/// </summary>
		internal SET<IfcFillStyleSelect> mFillStyles = new SET<IfcFillStyleSelect>();
		/// <summary>
		/// Used only from IFC4 on. UNKNOWN stands for unset and is written as $.
		/// </summary>
		internal IfcLogicalEnum mModelOrDraughting = IfcLogicalEnum.UNKNOWN;
		public SET<IfcFillStyleSelect> FillStyles { get { return mFillStyles; } }
		public IfcLogicalEnum ModelOrDraughting { get { return mModelOrDraughting; } set { mModelOrDraughting = value; } }

		internal IfcFillAreaStyle() : base() { }
		internal IfcFillAreaStyle(DatabaseIfc db, IfcFillAreaStyle s, DuplicateOptions options) : base(db, s)
		{
			mFillStyles.AddRange(s.mFillStyles.Select(x => db.Factory.Duplicate(x, options)));
			mModelOrDraughting = s.mModelOrDraughting;
		}
		public IfcFillAreaStyle(IfcFillStyleSelect style) : base(style.Database) { mFillStyles.Add(style); }
		/// <summary>
		/// Takes the database of the first style, so an empty sequence makes First throw.
		/// </summary>
		public IfcFillAreaStyle(IEnumerable<IfcFillStyleSelect> styles) : base(styles.First().Database) { mFillStyles.AddRange(styles); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the name and the fill style set. The logical is appended from IFC4 on, with
			// the same mapping as IfcCurveStyle: .T., .F., or $ for UNKNOWN.
			return base.BuildStringSTEP(release) + "," + IfcRelationship.writeSet(mFillStyles.OfType<BaseClassIfc>()) +
				(release < ReleaseVersion.IFC4 ? "" : "," + (mModelOrDraughting == IfcLogicalEnum.UNKNOWN ? "$" : (mModelOrDraughting == IfcLogicalEnum.TRUE ? ".T." : ".F.")));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mFillStyles.AddRange(IfcRelationship.links<IfcFillStyleSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			// The logical is read only from IFC4 on. Any field other than .T. or .F. gives
			// UNKNOWN.
			if (release >= ReleaseVersion.IFC4)
			{
				string field = ParserSTEP.StripField(str, ref pos, len);
				mModelOrDraughting = field == ".T." ? IfcLogicalEnum.TRUE : (field == ".F." ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN);
			}
		}
	}
	#endregion

	#region Presentation items
	/// <summary>
	/// Colours, surface style elements and indexed colour maps (IfcPresentationItem in IFC4).
	/// </summary>
	[Serializable]
	public abstract partial class IfcPresentationItem : BaseClassIfc
	{
		protected IfcPresentationItem() : base() { }
		protected IfcPresentationItem(DatabaseIfc db) : base(db) { }
		protected IfcPresentationItem(DatabaseIfc db, IfcPresentationItem i) : base(db, i) { }
	}

	[Serializable]
	public abstract partial class IfcColourSpecification : IfcPresentationItem, IfcColour
	{
		/// <summary>
		/// Optional name of the colour. The setter turns null into an empty string.
		/// </summary>
		internal string mName = "";
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		protected IfcColourSpecification() : base() { }
		protected IfcColourSpecification(DatabaseIfc db) : base(db) { }
		protected IfcColourSpecification(DatabaseIfc db, IfcColourSpecification c) : base(db, c) { mName = c.mName; }
		/// <summary>
		/// Writes only the name. IfcColourRgb appends its three components after it.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcMaterialDefinition.text(mName); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// Red, green and blue, each from 0 to 1.
	/// </summary>
	[Serializable]
	public partial class IfcColourRgb : IfcColourSpecification, IfcColourOrFactor
	{
		/// <summary>
		/// Each component is expected to lie in 0 to 1. Nothing here clamps it.
		/// </summary>
		internal double mRed = 0, mGreen = 0, mBlue = 0;
		public double Red { get { return mRed; } set { mRed = value; } }
		public double Green { get { return mGreen; } set { mGreen = value; } }
		public double Blue { get { return mBlue; } set { mBlue = value; } }
		/// <summary>
		/// Scales each component to 0–255 with Math.Round, whose default rounds a midpoint to the
		/// even integer: 0.5 × 255 = 127.5 gives 128. A component outside 0 to 1 gives an int that
		/// Color.FromArgb rejects by throwing.
		/// </summary>
		public Color Colour { get { return Color.FromArgb((int)Math.Round(mRed * 255), (int)Math.Round(mGreen * 255), (int)Math.Round(mBlue * 255)); } }

		internal IfcColourRgb() : base() { }
		internal IfcColourRgb(DatabaseIfc db, IfcColourRgb c) : base(db, c) { mRed = c.mRed; mGreen = c.mGreen; mBlue = c.mBlue; }
		/// <summary>
		/// Each byte is divided by 255.0. For example, R = 128 becomes about 0.50196, and Colour
		/// turns that back into 128.
		/// </summary>
		public IfcColourRgb(DatabaseIfc db, Color colour) : base(db) { mRed = colour.R / 255.0; mGreen = colour.G / 255.0; mBlue = colour.B / 255.0; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Rounds each component to four decimals before formatting. Byte colours survive the
			// round trip: 0.50196 is written from 0.502, and 0.502 × 255 = 128.01 rounds back to
			// 128.
			return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(Math.Round(mRed, 4)) + "," + ParserSTEP.DoubleToString(Math.Round(mGreen, 4)) + "," + ParserSTEP.DoubleToString(Math.Round(mBlue, 4));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reads red, green and blue after the name, in the order they are written.
			mRed = ParserSTEP.StripDouble(str, ref pos, len);
			mGreen = ParserSTEP.StripDouble(str, ref pos, len);
			mBlue = ParserSTEP.StripDouble(str, ref pos, len);
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcColourRgb o = other as IfcColourRgb;
			// Compares with a fixed 1e-3 per component, not with tol. Colours whose bytes differ
			// by one (1/255 ≈ 0.0039) are therefore not equivalent, while two readings of the same
			// four-decimal value are.
			return base.IsEquivalentTo(other, tol) && Math.Abs(o.mRed - mRed) < 1e-3 && Math.Abs(o.mGreen - mGreen) < 1e-3 && Math.Abs(o.mBlue - mBlue) < 1e-3;
		}
	}

	/// <summary>
	/// Colours of an indexed colour map (IFC4).
	/// </summary>
	[Serializable]
	public partial class IfcColourRgbList : IfcPresentationItem
	{
		/// <summary>
		/// One array per colour. The Color constructor makes three components; STEP and JSON
		/// parsing keep each inner list at whatever length it has.
		/// </summary>
		internal List<double[]> mColourList = new List<double[]>();
		public List<double[]> ColourList { get { return mColourList; } }

		internal IfcColourRgbList() : base() { }
		internal IfcColourRgbList(DatabaseIfc db, IfcColourRgbList l) : base(db, l) { mColourList.AddRange(l.mColourList); }
		/// <summary>
		/// Turns each Color into red, green and blue fractions by dividing by 255.0. Alpha is
		/// dropped.
		/// </summary>
		public IfcColourRgbList(DatabaseIfc db, IEnumerable<Color> colours) : base(db) { mColourList.AddRange(colours.Select(x => new double[] { x.R / 255.0, x.G / 255.0, x.B / 255.0 })); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null in place of an attribute string for releases before IFC4.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Writes a list of parenthesised lists, one per colour. Each component is rounded to
			// four decimals, as in IfcColourRgb.
			return "(" + string.Join(",", mColourList.Select(x => "(" + string.Join(",", x.Select(y => ParserSTEP.DoubleToString(Math.Round(y, 4)))) + ")")) + ")";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mColourList.AddRange(ParserSTEP.StripListListDouble(str, ref pos, len).Select(x => x.ToArray()));
		}
	}

	/// <summary>
	/// A colour for each face of a tessellated face set (IFC4): ColourIndex gives, face by face,
	/// the 1-based index of the colour in Colours.
	/// </summary>
	[Serializable]
	public partial class IfcIndexedColourMap : IfcPresentationItem
	{
		/// <summary>
		/// The face set whose faces are coloured. The copy constructor duplicates it along with the
		/// map.
		/// </summary>
		internal IfcTessellatedFaceSet mMappedTo = null;
		/// <summary>
		/// NaN means unset. The JSON and XML writers skip it when it is NaN.
		/// </summary>
		internal double mOpacity = double.NaN;
		internal IfcColourRgbList mColours = null;
		/// <summary>
		/// Holds one entry per face. Nothing here checks the entries against the number of faces or
		/// colours.
		/// </summary>
		internal List<int> mColourIndex = new List<int>();
		public IfcTessellatedFaceSet MappedTo { get { return mMappedTo; } set { mMappedTo = value; } }
		public double Opacity { get { return mOpacity; } set { mOpacity = value; } }
		public IfcColourRgbList Colours { get { return mColours; } set { mColours = value; } }
		public List<int> ColourIndex { get { return mColourIndex; } }

		internal IfcIndexedColourMap() : base() { }
		internal IfcIndexedColourMap(DatabaseIfc db, IfcIndexedColourMap m, DuplicateOptions options) : base(db, m)
		{
			mMappedTo = db.Factory.Duplicate(m.mMappedTo, options);
			mOpacity = m.mOpacity;
			mColours = db.Factory.Duplicate(m.mColours, options);
			mColourIndex.AddRange(m.mColourIndex);
		}
		/// <summary>
		/// Takes the face set's database, so faceSet must not be null. Opacity stays NaN (unset).
		/// </summary>
		public IfcIndexedColourMap(IfcTessellatedFaceSet faceSet, IfcColourRgbList colours, IEnumerable<int> colourIndex) : base(faceSet.Database)
		{
			mMappedTo = faceSet;
			mColours = colours;
			mColourIndex.AddRange(colourIndex);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null in place of an attribute string before IFC4, like IfcColourRgbList.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Writes the face set link, the optional opacity, the colour list link and the index
			// list. For example, ColourIndex 1, 2, 2, 1 is written as (1,2,2,1).
			return IfcRelationship.writeLink(mMappedTo) + "," + ParserSTEP.DoubleOptionalToString(mOpacity) + "," + IfcRelationship.writeLink(mColours) + ",(" + string.Join(",", mColourIndex) + ")";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mMappedTo = IfcRelationship.link<IfcTessellatedFaceSet>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mOpacity = ParserSTEP.StripDouble(str, ref pos, len);
			mColours = IfcRelationship.link<IfcColourRgbList>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mColourIndex.AddRange(ParserSTEP.StripListInt(str, ref pos, len));
		}
	}

	/// <summary>
	/// The colour of a surface; Transparency (0 opaque, 1 clear) is written from IFC4 on.
	/// </summary>
	[Serializable]
	public partial class IfcSurfaceStyleShading : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		/// <summary>
		/// The colour of the surface. IsEquivalentTo compares it through IfcColourRgb's component
		/// check.
		/// </summary>
		internal IfcColourRgb mSurfaceColour = null;
		/// <summary>
		/// NaN means unset. The JSON and XML writers skip it when it is NaN.
		/// </summary>
		internal double mTransparency = double.NaN;
		public IfcColourRgb SurfaceColour { get { return mSurfaceColour; } set { mSurfaceColour = value; } }
		public double Transparency { get { return mTransparency; } set { mTransparency = value; } }

		internal IfcSurfaceStyleShading() : base() { }
		internal IfcSurfaceStyleShading(DatabaseIfc db, IfcSurfaceStyleShading s, DuplicateOptions options) : base(db, s)
		{
			mSurfaceColour = db.Factory.Duplicate(s.mSurfaceColour, options);
			mTransparency = s.mTransparency;
		}
		/// <summary>
		/// Takes the colour's database, so colour must not be null. Transparency starts unset.
		/// </summary>
		public IfcSurfaceStyleShading(IfcColourRgb colour) : base(colour.Database) { mSurfaceColour = colour; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// An IFC2x3 record holds only the colour link. IFC4 adds the transparency as a second
			// field.
			return IfcRelationship.writeLink(mSurfaceColour) + (release < ReleaseVersion.IFC4 ? "" : "," + ParserSTEP.DoubleOptionalToString(mTransparency));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mSurfaceColour = IfcRelationship.link<IfcColourRgb>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// Transparency is read only from IFC4 on, matching BuildStringSTEP. Before that it
			// stays NaN.
			if (release >= ReleaseVersion.IFC4)
				mTransparency = ParserSTEP.StripDouble(str, ref pos, len);
		}
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcSurfaceStyleShading o = other as IfcSurfaceStyleShading;
			// The colours must be the same object or equivalent, so a null colour here against a
			// set one there gives false. The transparencies must both be NaN or differ by less
			// than 1e-3.
			return base.IsEquivalentTo(other, tol) && (o.mSurfaceColour == mSurfaceColour || (mSurfaceColour != null && mSurfaceColour.IsEquivalentTo(o.mSurfaceColour, tol))) &&
				(double.IsNaN(mTransparency) ? double.IsNaN(o.mTransparency) : Math.Abs(mTransparency - o.mTransparency) < 1e-3);
		}
	}

	/// <summary>
	/// Shading with the colours and reflectance a renderer takes (the same attributes in IFC2x3
	/// and IFC4).
	/// </summary>
	[Serializable]
	public partial class IfcSurfaceStyleRendering : IfcSurfaceStyleShading
	{
		/// <summary>
		/// Each of these holds either an IfcColourRgb entity or a factor value. writeSelect and
		/// parseSelect handle both forms, and the copy constructor duplicates only the entities.
		/// </summary>
		internal IfcColourOrFactor mDiffuseColour = null, mTransmissionColour = null, mDiffuseTransmissionColour = null, mReflectionColour = null, mSpecularColour = null;
		/// <summary>
		/// A specular exponent or roughness value. The copy constructor shares it with the source.
		/// </summary>
		internal IfcSpecularHighlightSelect mSpecularHighlight = null;
		/// <summary>
		/// Written between dots, with NOTDEFINED as the default and parse fallback.
		/// </summary>
		internal IfcReflectanceMethodEnum mReflectanceMethod = IfcReflectanceMethodEnum.NOTDEFINED;
		public IfcColourOrFactor DiffuseColour { get { return mDiffuseColour; } set { mDiffuseColour = value; } }
		public IfcColourOrFactor TransmissionColour { get { return mTransmissionColour; } set { mTransmissionColour = value; } }
		public IfcColourOrFactor DiffuseTransmissionColour { get { return mDiffuseTransmissionColour; } set { mDiffuseTransmissionColour = value; } }
		public IfcColourOrFactor ReflectionColour { get { return mReflectionColour; } set { mReflectionColour = value; } }
		public IfcColourOrFactor SpecularColour { get { return mSpecularColour; } set { mSpecularColour = value; } }
		public IfcSpecularHighlightSelect SpecularHighlight { get { return mSpecularHighlight; } set { mSpecularHighlight = value; } }
		public IfcReflectanceMethodEnum ReflectanceMethod { get { return mReflectanceMethod; } set { mReflectanceMethod = value; } }

		internal IfcSurfaceStyleRendering() : base() { }
		internal IfcSurfaceStyleRendering(DatabaseIfc db, IfcSurfaceStyleRendering s, DuplicateOptions options) : base(db, s, options)
		{
			mDiffuseColour = duplicate(db, s.mDiffuseColour, options);
			mTransmissionColour = duplicate(db, s.mTransmissionColour, options);
			mDiffuseTransmissionColour = duplicate(db, s.mDiffuseTransmissionColour, options);
			mReflectionColour = duplicate(db, s.mReflectionColour, options);
			mSpecularColour = duplicate(db, s.mSpecularColour, options);
			mSpecularHighlight = s.mSpecularHighlight;
			mReflectanceMethod = s.mReflectanceMethod;
		}
		/// <summary>
		/// Duplicates an IfcColourRgb into db. Any other value, such as a factor, is returned as it
		/// is and so shared with the source.
		/// </summary>
		private static IfcColourOrFactor duplicate(DatabaseIfc db, IfcColourOrFactor c, DuplicateOptions options) { return c is IfcColourRgb rgb ? db.Factory.Duplicate(rgb, options) : c; }
		public IfcSurfaceStyleRendering(IfcColourRgb colour) : base(colour) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes nine fields for every release, transparency included, whereas the shading
			// base leaves transparency out before IFC4. The order is surface colour, transparency,
			// five colour-or-factor selects, specular highlight, reflectance method.
			return IfcRelationship.writeLink(mSurfaceColour) + "," + ParserSTEP.DoubleOptionalToString(mTransparency) + "," + IfcPresentationStyle.writeSelect(mDiffuseColour) + "," +
				IfcPresentationStyle.writeSelect(mTransmissionColour) + "," + IfcPresentationStyle.writeSelect(mDiffuseTransmissionColour) + "," + IfcPresentationStyle.writeSelect(mReflectionColour) + "," +
				IfcPresentationStyle.writeSelect(mSpecularColour) + "," + IfcPresentationStyle.writeSelect(mSpecularHighlight) + ",." + mReflectanceMethod.ToString() + ".";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads transparency for every release, matching this class's writer rather than the
			// base's release check.
			mSurfaceColour = IfcRelationship.link<IfcColourRgb>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mTransparency = ParserSTEP.StripDouble(str, ref pos, len);
			// Each colour field may be a link or a factor, so each is read as a whole field and
			// resolved by parseSelect.
			mDiffuseColour = IfcPresentationStyle.parseSelect<IfcColourOrFactor>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mTransmissionColour = IfcPresentationStyle.parseSelect<IfcColourOrFactor>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mDiffuseTransmissionColour = IfcPresentationStyle.parseSelect<IfcColourOrFactor>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mReflectionColour = IfcPresentationStyle.parseSelect<IfcColourOrFactor>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mSpecularColour = IfcPresentationStyle.parseSelect<IfcColourOrFactor>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mSpecularHighlight = IfcPresentationStyle.parseSelect<IfcSpecularHighlightSelect>(ParserSTEP.StripField(str, ref pos, len), dictionary);
			// A method that cannot be read falls back to NOTDEFINED.
			mReflectanceMethod = IfcProduct.parseEnum(str, ref pos, len, IfcReflectanceMethodEnum.NOTDEFINED);
		}
	}

	[Serializable]
	public partial class IfcSurfaceStyleLighting : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		/// <summary>
		/// Four colours, all of them entities. The copy constructor duplicates each into the target
		/// database.
		/// </summary>
		internal IfcColourRgb mDiffuseTransmissionColour = null, mDiffuseReflectionColour = null, mTransmissionColour = null, mReflectanceColour = null;

		internal IfcSurfaceStyleLighting() : base() { }
		internal IfcSurfaceStyleLighting(DatabaseIfc db, IfcSurfaceStyleLighting s, DuplicateOptions options) : base(db, s)
		{
			mDiffuseTransmissionColour = db.Factory.Duplicate(s.mDiffuseTransmissionColour, options);
			mDiffuseReflectionColour = db.Factory.Duplicate(s.mDiffuseReflectionColour, options);
			mTransmissionColour = db.Factory.Duplicate(s.mTransmissionColour, options);
			mReflectanceColour = db.Factory.Duplicate(s.mReflectanceColour, options);
		}
		/// <summary>
		/// Takes the database of the diffuse transmission colour, so that argument must not be
		/// null. The colours are written in the order of the constructor's arguments.
		/// </summary>
		public IfcSurfaceStyleLighting(IfcColourRgb diffuseTransmission, IfcColourRgb diffuseReflection, IfcColourRgb transmission, IfcColourRgb reflectance) : base(diffuseTransmission.Database)
		{
			mDiffuseTransmissionColour = diffuseTransmission;
			mDiffuseReflectionColour = diffuseReflection;
			mTransmissionColour = transmission;
			mReflectanceColour = reflectance;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the four colours as links, in the same order ParseStep reads them.
			return IfcRelationship.writeLink(mDiffuseTransmissionColour) + "," + IfcRelationship.writeLink(mDiffuseReflectionColour) + "," + IfcRelationship.writeLink(mTransmissionColour) + "," + IfcRelationship.writeLink(mReflectanceColour);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDiffuseTransmissionColour = IfcRelationship.link<IfcColourRgb>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mDiffuseReflectionColour = IfcRelationship.link<IfcColourRgb>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mTransmissionColour = IfcRelationship.link<IfcColourRgb>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mReflectanceColour = IfcRelationship.link<IfcColourRgb>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcSurfaceStyleRefraction : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		/// <summary>
		/// NaN means unset, and both values start that way. The JSON and XML writers skip them
		/// while they are NaN.
		/// </summary>
		internal double mRefractionIndex = double.NaN, mDispersionFactor = double.NaN;

		internal IfcSurfaceStyleRefraction() : base() { }
		internal IfcSurfaceStyleRefraction(DatabaseIfc db, IfcSurfaceStyleRefraction s) : base(db, s) { mRefractionIndex = s.mRefractionIndex; mDispersionFactor = s.mDispersionFactor; }
		/// <summary>
		/// Leaves both values unset. They are set by parsing or by the JSON and XML readers.
		/// </summary>
		public IfcSurfaceStyleRefraction(DatabaseIfc db) : base(db) { }

		/// <summary>
		/// Writes the refraction index, then the dispersion factor, each as an optional number.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.DoubleOptionalToString(mRefractionIndex) + "," + ParserSTEP.DoubleOptionalToString(mDispersionFactor); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mRefractionIndex = ParserSTEP.StripDouble(str, ref pos, len);
			mDispersionFactor = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>
	/// Textures of a surface style; the textures (IfcSurfaceTexture) are held as their entities.
	/// </summary>
	[Serializable]
	public partial class IfcSurfaceStyleWithTextures : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		/// <summary>
		/// The textures are held as plain entities and duplicated one by one on copy.
		/// </summary>
		internal List<BaseClassIfc> mTextures = new List<BaseClassIfc>();

		internal IfcSurfaceStyleWithTextures() : base() { }
		internal IfcSurfaceStyleWithTextures(DatabaseIfc db, IfcSurfaceStyleWithTextures s, DuplicateOptions options) : base(db, s) { mTextures.AddRange(s.mTextures.Select(x => db.Factory.Duplicate(x, options))); }

		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcRelationship.writeSet(mTextures); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mTextures.AddRange(IfcRelationship.links<BaseClassIfc>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}
	#endregion

	#region Layers
	/// <summary>
	/// A layer of representations and items; an item added to AssignedItems has this as its
	/// LayerAssignment.
	/// </summary>
	[Serializable]
	public partial class IfcPresentationLayerAssignment : BaseClassIfc
	{
		/// <summary>
		/// The setters below turn null into an empty string for all three text fields.
		/// </summary>
		internal string mName = "", mDescription = "", mIdentifier = "";
		/// <summary>
		/// Adding an item to or removing one from this set updates the item's own layer reference
		/// through assignedItems_CollectionChanged, once initialize has attached that handler.
		/// </summary>
		internal SET<IfcLayeredItem> mAssignedItems = new SET<IfcLayeredItem>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public string Identifier { get { return mIdentifier; } set { mIdentifier = value == null ? "" : value; } }
		public SET<IfcLayeredItem> AssignedItems { get { return mAssignedItems; } }

		internal IfcPresentationLayerAssignment() : base() { }
		/// <summary>
		/// Items are copied only when options.DuplicateDownstream is set. Otherwise the copy starts
		/// empty, and BuildStringSTEP returns null for it.
		/// </summary>
		internal IfcPresentationLayerAssignment(DatabaseIfc db, IfcPresentationLayerAssignment l, DuplicateOptions options) : base(db, l)
		{
			mName = l.mName;
			mDescription = l.mDescription;
			mIdentifier = l.mIdentifier;
			if (options.DuplicateDownstream)
				mAssignedItems.AddRange(l.mAssignedItems.Select(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// The name goes through the setter, so a null name becomes empty. Such a layer is later
		/// skipped by GetLayer.
		/// </summary>
		public IfcPresentationLayerAssignment(DatabaseIfc db, string name) : base(db) { Name = name; }

		protected override void initialize()
		{
			base.initialize();
			// Attaches the handler that keeps each item's layer reference in step with
			// AssignedItems.
			mAssignedItems.CollectionChanged += assignedItems_CollectionChanged;
		}
		private void assignedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Items that are added get this layer. Items that are removed have their layer
			// cleared.
			if (e.NewItems != null)
				foreach (IfcLayeredItem item in e.NewItems)
					setLayer(item, this);
			if (e.OldItems != null)
				foreach (IfcLayeredItem item in e.OldItems)
					setLayer(item, null);
		}
		private void setLayer(IfcLayeredItem item, IfcPresentationLayerAssignment layer)
		{
			// A layer is set whenever one is given. It is cleared only when the item still points
			// at this layer, so removing an item that has moved to another layer leaves it there.
			// Only representation items and the two representation types below are handled; any
			// other item is left as it is.
			if (item is IfcRepresentationItem ri && (layer != null || ri.LayerAssignment == this))
				ri.LayerAssignment = layer;
			else if (item is IfcRepresentation<IfcRepresentationItem> shape && (layer != null || shape.mLayerAssignment == this))
				shape.mLayerAssignment = layer;
			else if (item is IfcRepresentation<IfcStyledItem> style && (layer != null || style.mLayerAssignment == this))
				style.mLayerAssignment = layer;
		}
		/// <summary>
		/// The Rhino layer of this presentation layer, below parent (a top layer without parent):
		/// found by name, or added with the colour and visibility of its style.
		/// </summary>
		internal Layer GetLayer(RhinoDoc doc, Layer parent)
		{
			// Without a document or a name, no layer is found or made, and the result is null.
			if (doc == null || string.IsNullOrEmpty(mName))
				return null;
			// Top-level Rhino layers have Guid.Empty as their parent id, so a null parent looks
			// among the top layers.
			Guid parentId = parent == null ? Guid.Empty : parent.Id;
			// Deleted layers are skipped and names compare without case. For example, a layer
			// named walls under the same parent is reused for a presentation layer named Walls.
			Layer layer = doc.Layers.FirstOrDefault(x => !x.IsDeleted && x.ParentLayerId == parentId && string.Compare(x.Name, mName, true) == 0);
			if (layer != null)
				return layer;
			layer = new Layer() { Name = mName, ParentLayerId = parentId };
			// The style is applied before Add, so the layer enters the document already coloured
			// and with its visibility set.
			setStyle(layer);
			int index = doc.Layers.Add(layer);
			// Returns the document's layer at the index Add reported, not the local object built
			// above.
			return doc.Layers[index];
		}
		/// <summary>
		/// Plain layers add no style. IfcPresentationLayerWithStyle overrides this to set
		/// visibility and colour.
		/// </summary>
		protected virtual void setStyle(Layer layer) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A layer with no assigned items returns null in place of an attribute string.
			if (mAssignedItems.Count == 0)
				return null;
			// The name is always written quoted, even when empty. The description and identifier
			// go through the optional-text writer, and the items are written in between.
			return "'" + ParserSTEP.Encode(mName) + "'," + IfcMaterialDefinition.text(mDescription) + "," + IfcRelationship.writeSet(mAssignedItems.OfType<BaseClassIfc>()) + "," + IfcMaterialDefinition.text(mIdentifier);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Items are added through the set, so parsing also sets each item's layer reference
			// when the handler is attached.
			mAssignedItems.AddRange(IfcRelationship.links<IfcLayeredItem>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment
	{
		/// <summary>
		/// All three start as UNKNOWN and are written as .T., .F. or .U.
		/// </summary>
		internal IfcLogicalEnum mLayerOn = IfcLogicalEnum.UNKNOWN, mLayerFrozen = IfcLogicalEnum.UNKNOWN, mLayerBlocked = IfcLogicalEnum.UNKNOWN;
		/// <summary>
		/// The layer's styles. setStyle takes the layer colour from the first of them that yields
		/// one.
		/// </summary>
		internal SET<IfcPresentationStyle> mLayerStyles = new SET<IfcPresentationStyle>();
		public IfcLogicalEnum LayerOn { get { return mLayerOn; } set { mLayerOn = value; } }
		public IfcLogicalEnum LayerFrozen { get { return mLayerFrozen; } set { mLayerFrozen = value; } }
		public IfcLogicalEnum LayerBlocked { get { return mLayerBlocked; } set { mLayerBlocked = value; } }
		public SET<IfcPresentationStyle> LayerStyles { get { return mLayerStyles; } }

		internal IfcPresentationLayerWithStyle() : base() { }
		internal IfcPresentationLayerWithStyle(DatabaseIfc db, IfcPresentationLayerWithStyle l, DuplicateOptions options) : base(db, l, options)
		{
			mLayerOn = l.mLayerOn;
			mLayerFrozen = l.mLayerFrozen;
			mLayerBlocked = l.mLayerBlocked;
			mLayerStyles.AddRange(l.mLayerStyles.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcPresentationLayerWithStyle(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>
		/// A layer switched off is hidden; the colour is that of the first curve or surface style.
		/// </summary>
		protected override void setStyle(Layer layer)
		{
			// Only FALSE hides the layer. TRUE and UNKNOWN leave Rhino's default visibility.
			if (mLayerOn == IfcLogicalEnum.FALSE)
				layer.IsVisible = false;
			// Styles are tried in set order. A curve style yields its colour when that colour is
			// an IfcColourRgb. A surface style yields the colour of its first shading element. Any
			// other style yields nothing.
			foreach (IfcPresentationStyle style in mLayerStyles)
			{
				IfcColourRgb colour = style is IfcCurveStyle curveStyle ? curveStyle.mCurveColour as IfcColourRgb :
					(style is IfcSurfaceStyle surfaceStyle ? surfaceStyle.mStyles.OfType<IfcSurfaceStyleShading>().Select(x => x.mSurfaceColour).FirstOrDefault() : null);
				// The first colour found is applied and the search stops. A style without a usable
				// colour is passed over.
				if (colour != null)
				{
					layer.Color = colour.Colour;
					return;
				}
			}
		}
		/// <summary>
		/// Writes UNKNOWN as .U. rather than the $ that curve and fill area styles write for it.
		/// </summary>
		private static string logical(IfcLogicalEnum l) { return l == IfcLogicalEnum.TRUE ? ".T." : (l == IfcLogicalEnum.FALSE ? ".F." : ".U."); }
		private static IfcLogicalEnum parseLogical(string str, ref int pos, int len)
		{
			string field = ParserSTEP.StripField(str, ref pos, len);
			// Anything other than .T. or .F., including .U. and $, reads as UNKNOWN.
			return field == ".T." ? IfcLogicalEnum.TRUE : (field == ".F." ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN);
		}

		/// <summary>
		/// IFC2x3 takes presentation style selects in LayerStyles, IFC4 presentation styles: the
		/// same entities here.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// A null result from the base means the layer has no items, and it stays null, so the
			// style fields are written only for a layer that is itself written.
			return str == null ? null : str + "," + logical(mLayerOn) + "," + logical(mLayerFrozen) + "," + logical(mLayerBlocked) + "," + IfcRelationship.writeSet(mLayerStyles);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The three logicals follow the base fields in the order on, frozen, blocked, and the
			// styles come last.
			mLayerOn = parseLogical(str, ref pos, len);
			mLayerFrozen = parseLogical(str, ref pos, len);
			mLayerBlocked = parseLogical(str, ref pos, len);
			mLayerStyles.AddRange(IfcRelationship.links<IfcPresentationStyle>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}
	#endregion

	#region JSON and XML
	public partial class IfcStyledItem
	{
		/// <summary>The object colour from the first surface style with a shading colour.</summary>
		internal void SetAtts(ObjectAttributes atts)
		{
			// Styles are tried in order. A surface style is used directly; an assignment gives the
			// first surface style it holds. The first shading element of that surface style must
			// have a colour, or the next style is tried. The first match colours the object and
			// ends the loop, and with no match the attributes are left unchanged.
			foreach (IfcStyleAssignmentSelect style in mStyles)
			{
				IfcSurfaceStyle surfaceStyle = style as IfcSurfaceStyle;
				IfcPresentationStyleAssignment assignment = style as IfcPresentationStyleAssignment;
				if (surfaceStyle == null && assignment != null)
					surfaceStyle = assignment.Styles.OfType<IfcSurfaceStyle>().FirstOrDefault();
				IfcSurfaceStyleShading shading = surfaceStyle == null ? null : surfaceStyle.Styles.OfType<IfcSurfaceStyleShading>().FirstOrDefault();
				if (shading == null || shading.SurfaceColour == null)
					continue;
				atts.ObjectColor = shading.SurfaceColour.Colour;
				// Makes Rhino use the object's own colour instead of its layer's colour.
				atts.ColorSource = ObjectColorSource.ColorFromObject;
				return;
			}
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Item", mItem, this, options);
			GeometryStep.SetJson(obj, "Styles", mStyles, this, options);
			// An empty name is left out of the JSON object.
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Goes through the Item setter, so reading also sets the item's back reference to this
			// styled item.
			Item = mDatabase.ParseJsonObject<IfcRepresentationItem>(obj["Item"] as JObject);
			mStyles.AddRange(GeometryStep.ParseJson<IfcStyleAssignmentSelect>(mDatabase, obj["Styles"]));
			// The Name setter turns a null result into an empty string.
			Name = extractString(obj["Name"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Item", mItem, this, processed);
			GeometryStep.AppendXml(xml, "Styles", mStyles, this, processed);
			// An empty name is not written as an attribute. ReadXml then leaves the name at its
			// empty default.
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Goes through the Item setter, so XML reading also sets the item's back reference.
			Item = GeometryStep.ReadXml<IfcRepresentationItem>(mDatabase, xml, "Item");
			mStyles.AddRange(GeometryStep.ReadXmlList<IfcStyleAssignmentSelect>(mDatabase, xml, "Styles"));
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
		}
	}
	public partial class IfcPresentationStyle
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty name is left out. Reading uses the Name setter, so a null result becomes an
			// empty string.
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Name = extractString(obj["Name"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// An empty name is not written. ReadXml sets the name only when the attribute is
			// present.
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
		}
	}
	public partial class IfcSurfaceStyle
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The side is written as its enum name, such as BOTH.
			obj["Side"] = mSide.ToString();
			GeometryStep.SetJson(obj, "Styles", mStyles, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Parses without regard to case. If the key is missing or unknown, TryParse writes the
			// enum's first value, POSITIVE, not the BOTH default.
			Enum.TryParse(extractString(obj["Side"]), true, out mSide);
			mStyles.AddRange(GeometryStep.ParseJson<IfcSurfaceStyleElementSelect>(mDatabase, obj["Styles"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// XML takes the lower-case name, such as both. ReadXml parses without regard to case,
			// so it reads this back.
			xml.SetAttribute("Side", mSide.ToString().ToLower());
			GeometryStep.AppendXml(xml, "Styles", mStyles, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing or unknown attribute makes TryParse write POSITIVE, the enum's first
			// value.
			Enum.TryParse(xml.GetAttribute("Side"), true, out mSide);
			mStyles.AddRange(GeometryStep.ReadXmlList<IfcSurfaceStyleElementSelect>(mDatabase, xml, "Styles"));
		}
	}
	public partial class IfcColourSpecification
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty name is left out. Reading uses the Name setter, so a null result becomes an
			// empty string.
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Name = extractString(obj["Name"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// An empty name is not written. ReadXml sets the name only when the attribute is
			// present.
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
		}
	}
	public partial class IfcColourRgb
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Components are written as raw doubles, without the four-decimal rounding of the STEP
			// writer.
			obj["Red"] = mRed;
			obj["Green"] = mGreen;
			obj["Blue"] = mBlue;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing key leaves that component at its current value, which is 0 for a new
			// colour.
			if (obj["Red"] != null)
				mRed = obj["Red"].Value<double>();
			if (obj["Green"] != null)
				mGreen = obj["Green"].Value<double>();
			if (obj["Blue"] != null)
				mBlue = obj["Blue"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Attributes hold the unrounded components in ParserSTEP's number format, and ReadXml
			// parses them with the same class.
			xml.SetAttribute("Red", ParserSTEP.DoubleToString(mRed));
			xml.SetAttribute("Green", ParserSTEP.DoubleToString(mGreen));
			xml.SetAttribute("Blue", ParserSTEP.DoubleToString(mBlue));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute leaves that component unchanged.
			if (xml.HasAttribute("Red"))
				mRed = ParserSTEP.ParseDouble(xml.GetAttribute("Red"));
			if (xml.HasAttribute("Green"))
				mGreen = ParserSTEP.ParseDouble(xml.GetAttribute("Green"));
			if (xml.HasAttribute("Blue"))
				mBlue = ParserSTEP.ParseDouble(xml.GetAttribute("Blue"));
		}
	}
	public partial class IfcSurfaceStyleShading
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "SurfaceColour", mSurfaceColour, this, options);
			// An unset (NaN) transparency is left out of the object, and parseJObject then leaves
			// it NaN.
			if (!double.IsNaN(mTransparency))
				obj["Transparency"] = mTransparency;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or non-object SurfaceColour is passed on as null by the as cast.
			mSurfaceColour = mDatabase.ParseJsonObject<IfcColourRgb>(obj["SurfaceColour"] as JObject);
			if (obj["Transparency"] != null)
				mTransparency = obj["Transparency"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "SurfaceColour", mSurfaceColour, this, processed);
			// NaN is not written. ReadXml sets transparency only when the attribute is present.
			if (!double.IsNaN(mTransparency))
				xml.SetAttribute("Transparency", ParserSTEP.DoubleToString(mTransparency));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mSurfaceColour = GeometryStep.ReadXml<IfcColourRgb>(mDatabase, xml, "SurfaceColour");
			if (xml.HasAttribute("Transparency"))
				mTransparency = ParserSTEP.ParseDouble(xml.GetAttribute("Transparency"));
		}
	}
	public partial class IfcPresentationLayerAssignment
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Empty texts are left out. parseJObject goes through the setters, so each missing
			// text becomes an empty string.
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			GeometryStep.SetJson(obj, "AssignedItems", mAssignedItems, this, options);
			if (!string.IsNullOrEmpty(mIdentifier))
				obj["Identifier"] = mIdentifier;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Name = extractString(obj["Name"]);
			Description = extractString(obj["Description"]);
			// Items are added through the set, so JSON reading also sets each item's layer
			// reference when the handler is attached.
			mAssignedItems.AddRange(GeometryStep.ParseJson<IfcLayeredItem>(mDatabase, obj["AssignedItems"]));
			Identifier = extractString(obj["Identifier"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Empty texts are not written as attributes. ReadXml sets each text only when its
			// attribute is present.
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "AssignedItems", mAssignedItems, this, processed);
			if (!string.IsNullOrEmpty(mIdentifier))
				xml.SetAttribute("Identifier", mIdentifier);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
			// Items are added through the set, so XML reading also sets each item's layer
			// reference when the handler is attached.
			mAssignedItems.AddRange(GeometryStep.ReadXmlList<IfcLayeredItem>(mDatabase, xml, "AssignedItems"));
			if (xml.HasAttribute("Identifier"))
				Identifier = xml.GetAttribute("Identifier");
		}
	}
	#endregion

	#region JSON and XML of the other classes
	public partial class IfcPresentationStyleAssignment
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Writes the grouped styles under Styles, as the STEP writer does.
			GeometryStep.SetJson(obj, "Styles", mStyles, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Parsed styles are added to the existing set.
			mStyles.AddRange(GeometryStep.ParseJson<IfcPresentationStyleSelect>(mDatabase, obj["Styles"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Writes the grouped styles as XML under Styles.
			GeometryStep.AppendXml(xml, "Styles", mStyles, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Styles read from XML are added to the existing set.
			mStyles.AddRange(GeometryStep.ReadXmlList<IfcPresentationStyleSelect>(mDatabase, xml, "Styles"));
		}
	}
	public partial class IfcCurveStyle
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The font is not written in JSON or XML. These parts carry only colour, logical and
			// width.
			GeometryStep.SetJson(obj, "CurveColour", mCurveColour, this, options);
			// Written as the enum name even when UNKNOWN, unlike STEP, which writes $ for it.
			obj["ModelOrDraughting"] = mModelOrDraughting.ToString();
			// A width is written only when set, as a JSON value through ParserIfc.
			if (mCurveWidth != null)
				obj["CurveWidth"] = ParserIfc.ValueJson(mCurveWidth as IfcValue);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mCurveColour = mDatabase.ParseJsonObject<IfcColour>(obj["CurveColour"] as JObject);
			// Parses without regard to case. A missing or unknown value makes TryParse write the
			// enum's default value.
			Enum.TryParse(extractString(obj["ModelOrDraughting"]), true, out mModelOrDraughting);
			// A width that does not come back as an IfcSizeSelect is stored as null.
			mCurveWidth = ParserIfc.ParseValueJson(obj["CurveWidth"]) as IfcSizeSelect;
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "CurveColour", mCurveColour, this, processed);
			// XML takes the lower-case name. The reader below parses without regard to case.
			xml.SetAttribute("ModelOrDraughting", mModelOrDraughting.ToString().ToLower());
			ParserIfc.AppendValueXml(xml, "CurveWidth", mCurveWidth as IfcValue);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mCurveColour = GeometryStep.ReadXml<IfcColour>(mDatabase, xml, "CurveColour");
			// A missing or unknown attribute makes TryParse write the enum's default value.
			Enum.TryParse(xml.GetAttribute("ModelOrDraughting"), true, out mModelOrDraughting);
			// The width is read as a value, and anything that is not an IfcSizeSelect becomes
			// null.
			mCurveWidth = ParserIfc.ReadValueXml(xml, "CurveWidth") as IfcSizeSelect;
		}
	}
	public partial class IfcFillAreaStyle
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "FillStyles", mFillStyles, this, options);
			// The logical is written as its enum name in every case, UNKNOWN included.
			obj["ModelOrDraughting"] = mModelOrDraughting.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mFillStyles.AddRange(GeometryStep.ParseJson<IfcFillStyleSelect>(mDatabase, obj["FillStyles"]));
			// Parses without regard to case. A missing or unknown value makes TryParse write the
			// enum's default value.
			Enum.TryParse(extractString(obj["ModelOrDraughting"]), true, out mModelOrDraughting);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "FillStyles", mFillStyles, this, processed);
			// XML takes the lower-case name, which ReadXml reads back without regard to case.
			xml.SetAttribute("ModelOrDraughting", mModelOrDraughting.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mFillStyles.AddRange(GeometryStep.ReadXmlList<IfcFillStyleSelect>(mDatabase, xml, "FillStyles"));
			// A missing or unknown attribute makes TryParse write the enum's default value.
			Enum.TryParse(xml.GetAttribute("ModelOrDraughting"), true, out mModelOrDraughting);
		}
	}
	public partial class IfcSurfaceStyleRendering
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The method is written as its enum name, such as PHONG.
			obj["ReflectanceMethod"] = mReflectanceMethod.ToString();
			// Each colour-or-factor is written as an entity object when it is an entity and as a
			// value when it is an IfcValue. When it is null it is left out.
			if (mDiffuseColour is BaseClassIfc)
				GeometryStep.SetJson(obj, "DiffuseColour", mDiffuseColour as IBaseClassIfc, this, options);
			else if (mDiffuseColour is IfcValue)
				obj["DiffuseColour"] = ParserIfc.ValueJson(mDiffuseColour as IfcValue);
			if (mTransmissionColour is BaseClassIfc)
				GeometryStep.SetJson(obj, "TransmissionColour", mTransmissionColour as IBaseClassIfc, this, options);
			else if (mTransmissionColour is IfcValue)
				obj["TransmissionColour"] = ParserIfc.ValueJson(mTransmissionColour as IfcValue);
			if (mDiffuseTransmissionColour is BaseClassIfc)
				GeometryStep.SetJson(obj, "DiffuseTransmissionColour", mDiffuseTransmissionColour as IBaseClassIfc, this, options);
			else if (mDiffuseTransmissionColour is IfcValue)
				obj["DiffuseTransmissionColour"] = ParserIfc.ValueJson(mDiffuseTransmissionColour as IfcValue);
			if (mReflectionColour is BaseClassIfc)
				GeometryStep.SetJson(obj, "ReflectionColour", mReflectionColour as IBaseClassIfc, this, options);
			else if (mReflectionColour is IfcValue)
				obj["ReflectionColour"] = ParserIfc.ValueJson(mReflectionColour as IfcValue);
			if (mSpecularColour is BaseClassIfc)
				GeometryStep.SetJson(obj, "SpecularColour", mSpecularColour as IBaseClassIfc, this, options);
			else if (mSpecularColour is IfcValue)
				obj["SpecularColour"] = ParserIfc.ValueJson(mSpecularColour as IfcValue);
			// The highlight is always a value, never an entity, so it is written through ValueJson
			// only.
			if (mSpecularHighlight != null)
				obj["SpecularHighlight"] = ParserIfc.ValueJson(mSpecularHighlight as IfcValue);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown method makes TryParse write the enum's first value, BLINN, not
			// NOTDEFINED.
			Enum.TryParse(extractString(obj["ReflectanceMethod"]), true, out mReflectanceMethod);
			// An object with a value key is read as a factor value; any other object is read as an
			// entity. A missing or non-object key leaves the field as it was, and a result that is
			// not an IfcColourOrFactor becomes null.
			if (obj["DiffuseColour"] is JObject diffusecolour)
				mDiffuseColour = (diffusecolour["value"] != null ? ParserIfc.ParseValueJson(diffusecolour) as object : mDatabase.ParseJsonObject<BaseClassIfc>(diffusecolour)) as IfcColourOrFactor;
			if (obj["TransmissionColour"] is JObject transmissioncolour)
				mTransmissionColour = (transmissioncolour["value"] != null ? ParserIfc.ParseValueJson(transmissioncolour) as object : mDatabase.ParseJsonObject<BaseClassIfc>(transmissioncolour)) as IfcColourOrFactor;
			if (obj["DiffuseTransmissionColour"] is JObject diffusetransmissioncolour)
				mDiffuseTransmissionColour = (diffusetransmissioncolour["value"] != null ? ParserIfc.ParseValueJson(diffusetransmissioncolour) as object : mDatabase.ParseJsonObject<BaseClassIfc>(diffusetransmissioncolour)) as IfcColourOrFactor;
			if (obj["ReflectionColour"] is JObject reflectioncolour)
				mReflectionColour = (reflectioncolour["value"] != null ? ParserIfc.ParseValueJson(reflectioncolour) as object : mDatabase.ParseJsonObject<BaseClassIfc>(reflectioncolour)) as IfcColourOrFactor;
			if (obj["SpecularColour"] is JObject specularcolour)
				mSpecularColour = (specularcolour["value"] != null ? ParserIfc.ParseValueJson(specularcolour) as object : mDatabase.ParseJsonObject<BaseClassIfc>(specularcolour)) as IfcColourOrFactor;
			// Read as a value. Anything that is not a specular exponent or roughness becomes null.
			mSpecularHighlight = ParserIfc.ParseValueJson(obj["SpecularHighlight"]) as IfcSpecularHighlightSelect;
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The method is written in lower case, and ReadXml parses it without regard to case.
			xml.SetAttribute("ReflectanceMethod", mReflectanceMethod.ToString().ToLower());
			// An entity is appended as an element. Anything else goes to AppendValueXml as an
			// IfcValue, which is null for a null field.
			if (mDiffuseColour is BaseClassIfc)
				GeometryStep.AppendXml(xml, "DiffuseColour", mDiffuseColour as IBaseClassIfc, this, processed);
			else
				ParserIfc.AppendValueXml(xml, "DiffuseColour", mDiffuseColour as IfcValue);
			if (mTransmissionColour is BaseClassIfc)
				GeometryStep.AppendXml(xml, "TransmissionColour", mTransmissionColour as IBaseClassIfc, this, processed);
			else
				ParserIfc.AppendValueXml(xml, "TransmissionColour", mTransmissionColour as IfcValue);
			if (mDiffuseTransmissionColour is BaseClassIfc)
				GeometryStep.AppendXml(xml, "DiffuseTransmissionColour", mDiffuseTransmissionColour as IBaseClassIfc, this, processed);
			else
				ParserIfc.AppendValueXml(xml, "DiffuseTransmissionColour", mDiffuseTransmissionColour as IfcValue);
			if (mReflectionColour is BaseClassIfc)
				GeometryStep.AppendXml(xml, "ReflectionColour", mReflectionColour as IBaseClassIfc, this, processed);
			else
				ParserIfc.AppendValueXml(xml, "ReflectionColour", mReflectionColour as IfcValue);
			if (mSpecularColour is BaseClassIfc)
				GeometryStep.AppendXml(xml, "SpecularColour", mSpecularColour as IBaseClassIfc, this, processed);
			else
				ParserIfc.AppendValueXml(xml, "SpecularColour", mSpecularColour as IfcValue);
			// The highlight is always written through the value writer.
			ParserIfc.AppendValueXml(xml, "SpecularHighlight", mSpecularHighlight as IfcValue);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing or unknown attribute makes TryParse write BLINN, the enum's first value.
			Enum.TryParse(xml.GetAttribute("ReflectanceMethod"), true, out mReflectanceMethod);
			// Takes the first direct child element with this local name.
			XmlElement diffusecolour = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "DiffuseColour");
			// A child is read as a value when it has an xsi type, no id or ref, and no child
			// elements. Any other child is read as an entity, inline or by reference. A missing
			// child leaves the field as it was.
			if (diffusecolour != null)
				mDiffuseColour = (diffusecolour.HasAttribute("type", BaseClassIfc.mXsiNamespace) && !diffusecolour.HasAttribute("id") && !diffusecolour.HasAttribute("ref") && diffusecolour.ChildNodes.OfType<XmlElement>().Count() == 0 ? ParserIfc.ReadValueXml(xml, diffusecolour) as object : GeometryStep.ReadXml<BaseClassIfc>(mDatabase, xml, "DiffuseColour")) as IfcColourOrFactor;
			XmlElement transmissioncolour = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "TransmissionColour");
			if (transmissioncolour != null)
				mTransmissionColour = (transmissioncolour.HasAttribute("type", BaseClassIfc.mXsiNamespace) && !transmissioncolour.HasAttribute("id") && !transmissioncolour.HasAttribute("ref") && transmissioncolour.ChildNodes.OfType<XmlElement>().Count() == 0 ? ParserIfc.ReadValueXml(xml, transmissioncolour) as object : GeometryStep.ReadXml<BaseClassIfc>(mDatabase, xml, "TransmissionColour")) as IfcColourOrFactor;
			XmlElement diffusetransmissioncolour = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "DiffuseTransmissionColour");
			if (diffusetransmissioncolour != null)
				mDiffuseTransmissionColour = (diffusetransmissioncolour.HasAttribute("type", BaseClassIfc.mXsiNamespace) && !diffusetransmissioncolour.HasAttribute("id") && !diffusetransmissioncolour.HasAttribute("ref") && diffusetransmissioncolour.ChildNodes.OfType<XmlElement>().Count() == 0 ? ParserIfc.ReadValueXml(xml, diffusetransmissioncolour) as object : GeometryStep.ReadXml<BaseClassIfc>(mDatabase, xml, "DiffuseTransmissionColour")) as IfcColourOrFactor;
			XmlElement reflectioncolour = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "ReflectionColour");
			if (reflectioncolour != null)
				mReflectionColour = (reflectioncolour.HasAttribute("type", BaseClassIfc.mXsiNamespace) && !reflectioncolour.HasAttribute("id") && !reflectioncolour.HasAttribute("ref") && reflectioncolour.ChildNodes.OfType<XmlElement>().Count() == 0 ? ParserIfc.ReadValueXml(xml, reflectioncolour) as object : GeometryStep.ReadXml<BaseClassIfc>(mDatabase, xml, "ReflectionColour")) as IfcColourOrFactor;
			XmlElement specularcolour = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "SpecularColour");
			if (specularcolour != null)
				mSpecularColour = (specularcolour.HasAttribute("type", BaseClassIfc.mXsiNamespace) && !specularcolour.HasAttribute("id") && !specularcolour.HasAttribute("ref") && specularcolour.ChildNodes.OfType<XmlElement>().Count() == 0 ? ParserIfc.ReadValueXml(xml, specularcolour) as object : GeometryStep.ReadXml<BaseClassIfc>(mDatabase, xml, "SpecularColour")) as IfcColourOrFactor;
			// Read as a value. Anything that is not a specular exponent or roughness becomes null.
			mSpecularHighlight = ParserIfc.ReadValueXml(xml, "SpecularHighlight") as IfcSpecularHighlightSelect;
		}
	}
	public partial class IfcSurfaceStyleRefraction
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Unset (NaN) values are left out, and parseJObject then leaves them NaN.
			if (!double.IsNaN(mRefractionIndex))
				obj["RefractionIndex"] = mRefractionIndex;
			if (!double.IsNaN(mDispersionFactor))
				obj["DispersionFactor"] = mDispersionFactor;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing key leaves the value unset (NaN) for a new instance.
			if (obj["RefractionIndex"] != null)
				mRefractionIndex = obj["RefractionIndex"].Value<double>();
			if (obj["DispersionFactor"] != null)
				mDispersionFactor = obj["DispersionFactor"].Value<double>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// NaN values are not written. ReadXml sets each value only when its attribute is
			// present.
			if (!double.IsNaN(mRefractionIndex))
				xml.SetAttribute("RefractionIndex", ParserSTEP.DoubleToString(mRefractionIndex));
			if (!double.IsNaN(mDispersionFactor))
				xml.SetAttribute("DispersionFactor", ParserSTEP.DoubleToString(mDispersionFactor));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("RefractionIndex"))
				mRefractionIndex = ParserSTEP.ParseDouble(xml.GetAttribute("RefractionIndex"));
			if (xml.HasAttribute("DispersionFactor"))
				mDispersionFactor = ParserSTEP.ParseDouble(xml.GetAttribute("DispersionFactor"));
		}
	}
	public partial class IfcPresentationLayerWithStyle
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The logicals are written as enum names, such as UNKNOWN, and not as .T., .F. or .U.
			obj["LayerOn"] = mLayerOn.ToString();
			obj["LayerFrozen"] = mLayerFrozen.ToString();
			obj["LayerBlocked"] = mLayerBlocked.ToString();
			GeometryStep.SetJson(obj, "LayerStyles", mLayerStyles, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown value makes TryParse write the enum's default value for that
			// logical.
			Enum.TryParse(extractString(obj["LayerOn"]), true, out mLayerOn);
			Enum.TryParse(extractString(obj["LayerFrozen"]), true, out mLayerFrozen);
			Enum.TryParse(extractString(obj["LayerBlocked"]), true, out mLayerBlocked);
			mLayerStyles.AddRange(GeometryStep.ParseJson<IfcPresentationStyle>(mDatabase, obj["LayerStyles"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// XML takes lower-case names, which ReadXml parses without regard to case.
			xml.SetAttribute("LayerOn", mLayerOn.ToString().ToLower());
			xml.SetAttribute("LayerFrozen", mLayerFrozen.ToString().ToLower());
			xml.SetAttribute("LayerBlocked", mLayerBlocked.ToString().ToLower());
			GeometryStep.AppendXml(xml, "LayerStyles", mLayerStyles, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing or unknown attribute makes TryParse write the enum's default value.
			Enum.TryParse(xml.GetAttribute("LayerOn"), true, out mLayerOn);
			Enum.TryParse(xml.GetAttribute("LayerFrozen"), true, out mLayerFrozen);
			Enum.TryParse(xml.GetAttribute("LayerBlocked"), true, out mLayerBlocked);
			mLayerStyles.AddRange(GeometryStep.ReadXmlList<IfcPresentationStyle>(mDatabase, xml, "LayerStyles"));
		}
	}
	#endregion

	#region JSON and XML of lists, selects and predefined sets
	public partial class IfcColourRgbList
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty list is left out. parseJObject then adds nothing.
			if (mColourList.Count > 0)
				obj["ColourList"] = new JArray(mColourList.Select(x => GeometryStep.Json(x)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Each inner array becomes one colour array, whatever its length.
			if (obj["ColourList"] is JArray colourList)
				mColourList.AddRange(colourList.Select(x => GeometryStep.ParseJson(x).ToArray()));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (mColourList.Count > 0)
				xml.SetAttribute("ColourList", string.Join(" ", mColourList.Select(x => GeometryStep.Xml(x))));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("ColourList"))
			{
				List<double> values = GeometryStep.ParseXml(xml.GetAttribute("ColourList"));
				// Values are taken three at a time, and a trailing one or two that do not make a
				// full colour are dropped. For example, 7 values give two colours and leave one
				// out.
				for (int i = 0; i + 2 < values.Count; i += 3)
					mColourList.Add(new double[] { values[i], values[i + 1], values[i + 2] });
			}
		}
	}
	public partial class IfcIndexedColourMap
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "MappedTo", mMappedTo, this, options);
			// An unset (NaN) opacity is left out, and parseJObject then leaves it NaN.
			if (!double.IsNaN(mOpacity))
				obj["Opacity"] = mOpacity;
			GeometryStep.SetJson(obj, "Colours", mColours, this, options);
			// The index list is always written, as an empty array when there are no entries.
			obj["ColourIndex"] = new JArray(mColourIndex);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mMappedTo = mDatabase.ParseJsonObject<IfcTessellatedFaceSet>(obj["MappedTo"] as JObject);
			if (obj["Opacity"] != null)
				mOpacity = obj["Opacity"].Value<double>();
			mColours = mDatabase.ParseJsonObject<IfcColourRgbList>(obj["Colours"] as JObject);
			// A missing or non-array key adds no indices.
			if (obj["ColourIndex"] is JArray colourIndex)
				mColourIndex.AddRange(colourIndex.Select(x => x.Value<int>()));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "MappedTo", mMappedTo, this, processed);
			if (!double.IsNaN(mOpacity))
				xml.SetAttribute("Opacity", ParserSTEP.DoubleToString(mOpacity));
			GeometryStep.AppendXml(xml, "Colours", mColours, this, processed);
			// Always written, as an empty attribute when there are no entries. For example,
			// indices 1, 2, 2 give 1 2 2.
			xml.SetAttribute("ColourIndex", string.Join(" ", mColourIndex));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mMappedTo = GeometryStep.ReadXml<IfcTessellatedFaceSet>(mDatabase, xml, "MappedTo");
			if (xml.HasAttribute("Opacity"))
				mOpacity = ParserSTEP.ParseDouble(xml.GetAttribute("Opacity"));
			mColours = GeometryStep.ReadXml<IfcColourRgbList>(mDatabase, xml, "Colours");
			if (xml.HasAttribute("ColourIndex"))
				mColourIndex.AddRange(xml.GetAttribute("ColourIndex").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)));
		}
	}
	public partial class IfcSurfaceStyleLighting
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The four colours are written as entities in the same order as the STEP record.
			GeometryStep.SetJson(obj, "DiffuseTransmissionColour", mDiffuseTransmissionColour, this, options);
			GeometryStep.SetJson(obj, "DiffuseReflectionColour", mDiffuseReflectionColour, this, options);
			GeometryStep.SetJson(obj, "TransmissionColour", mTransmissionColour, this, options);
			GeometryStep.SetJson(obj, "ReflectanceColour", mReflectanceColour, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or non-object key is passed on as null by the as cast, which clears that
			// colour.
			mDiffuseTransmissionColour = mDatabase.ParseJsonObject<IfcColourRgb>(obj["DiffuseTransmissionColour"] as JObject);
			mDiffuseReflectionColour = mDatabase.ParseJsonObject<IfcColourRgb>(obj["DiffuseReflectionColour"] as JObject);
			mTransmissionColour = mDatabase.ParseJsonObject<IfcColourRgb>(obj["TransmissionColour"] as JObject);
			mReflectanceColour = mDatabase.ParseJsonObject<IfcColourRgb>(obj["ReflectanceColour"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Each colour is appended as a child element under its attribute name.
			GeometryStep.AppendXml(xml, "DiffuseTransmissionColour", mDiffuseTransmissionColour, this, processed);
			GeometryStep.AppendXml(xml, "DiffuseReflectionColour", mDiffuseReflectionColour, this, processed);
			GeometryStep.AppendXml(xml, "TransmissionColour", mTransmissionColour, this, processed);
			GeometryStep.AppendXml(xml, "ReflectanceColour", mReflectanceColour, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Each colour is read back by its element name. The result replaces the current value.
			mDiffuseTransmissionColour = GeometryStep.ReadXml<IfcColourRgb>(mDatabase, xml, "DiffuseTransmissionColour");
			mDiffuseReflectionColour = GeometryStep.ReadXml<IfcColourRgb>(mDatabase, xml, "DiffuseReflectionColour");
			mTransmissionColour = GeometryStep.ReadXml<IfcColourRgb>(mDatabase, xml, "TransmissionColour");
			mReflectanceColour = GeometryStep.ReadXml<IfcColourRgb>(mDatabase, xml, "ReflectanceColour");
		}
	}
	#endregion
}
