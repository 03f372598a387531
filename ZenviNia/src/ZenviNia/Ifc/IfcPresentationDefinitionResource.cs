/*
 * Defines the representation items for placed text and annotation fill areas: a text literal with
 * its placement and writing path, a literal that also has a planar extent and a box alignment, the
 * extent itself, and an area bounded by an outer curve and inner curves. Each type writes its
 * attributes as a STEP attribute string in BuildStringSTEP and reads them back in the same order
 * in ParseStep. A subclass first lets its base handle the leading fields and then adds its own
 * fields after them. The internal copy constructors duplicate referenced entities into the target
 * database through that database's factory and copy plain values as they are.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Directions along which a text literal is written. RIGHT is the value a new IfcTextLiteral
	/// starts with.
	/// </summary>
	public enum IfcTextPath { LEFT, RIGHT, UP, DOWN };
	/// <summary>
	/// The values an IfcBoxAlignment label may take, in the schema's order; written in lower case with hyphens.
	/// </summary>
	public enum IfcBoxAlignment { TOP_LEFT, TOP_MIDDLE, TOP_RIGHT, MIDDLE_LEFT, CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_MIDDLE, BOTTOM_RIGHT };
	/// <summary>
	/// A text placed in a model, written along its path.
	/// </summary>
	[Serializable]
	public class IfcTextLiteral : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// The Literal setter turns null into an empty string. ParseStep stores whatever Decode
		/// returns.
		/// </summary>
		internal string mLiteral = "";
		/// <summary>
		/// BuildStringSTEP reads this placement's StepId, so it must be set before the literal is
		/// written. The public constructor also takes the literal's database from it.
		/// </summary>
		internal IfcAxis2Placement mPlacement = null;
		internal IfcTextPath mPath = IfcTextPath.RIGHT;
		public string Literal { get { return mLiteral; } set { mLiteral = value ?? ""; } }
		public IfcAxis2Placement Placement { get { return mPlacement; } set { mPlacement = value; } }
		public IfcTextPath Path { get { return mPath; } set { mPath = value; } }

		internal IfcTextLiteral() : base() { }
		/// <summary>
		/// Copies the text and path and duplicates the placement into db, so the copy refers to a
		/// placement in the target database rather than the source one.
		/// </summary>
		internal IfcTextLiteral(DatabaseIfc db, IfcTextLiteral l, DuplicateOptions options) : base(db, l, options) { mLiteral = l.mLiteral; mPlacement = db.Factory.Duplicate(l.mPlacement, options); mPath = l.mPath; }
		/// <summary>
		/// The literal joins the placement's database. Reading placement.Database happens before
		/// anything else, so a null placement throws here. The text goes through the Literal
		/// setter, so a null text is stored as an empty string.
		/// </summary>
		public IfcTextLiteral(string text, IfcAxis2Placement placement, IfcTextPath path) : base(placement.Database) { Literal = text; mPlacement = placement; mPath = path; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes three fields: the encoded text in quotes, the placement as #id, and then the
			// path as GeometryStep.Enum formats it. For example, text A with a placement numbered
			// 12 starts 'A',#12, and the path follows.
			return "'" + ParserSTEP.Encode(mLiteral) + "',#" + mPlacement.StepId + "," + GeometryStep.Enum(mPath);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Fields are read in the order BuildStringSTEP writes them: text, placement link,
			// path.
			mLiteral = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mPlacement = GeometryStep.Link<IfcAxis2Placement>(str, ref pos, len, dictionary);
			// Dots are removed and the name is parsed without regard to case. If parsing fails,
			// TryParse writes the enum's default, LEFT, not the RIGHT default of a new literal.
			Enum.TryParse(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out mPath);
		}
	}
	/// <summary>
	/// A text in a box of its extent, aligned in it as BoxAlignment names.
	/// </summary>
	[Serializable]
	public class IfcTextLiteralWithExtent : IfcTextLiteral
	{
		/// <summary>
		/// Written as #id after the base fields, so it must be set before writing.
		/// </summary>
		internal IfcPlanarExtent mExtent = null;
		/// <summary>
		/// Kept as text in the form the schema uses, such as bottom-left, rather than as the
		/// IfcBoxAlignment enum.
		/// </summary>
		internal string mBoxAlignment = "bottom-left";
		public IfcPlanarExtent Extent { get { return mExtent; } set { mExtent = value; } }
		/// <summary>
		/// A null value falls back to bottom-left rather than to an empty string.
		/// </summary>
		public string BoxAlignment { get { return mBoxAlignment; } set { mBoxAlignment = value ?? "bottom-left"; } }

		internal IfcTextLiteralWithExtent() : base() { }
		/// <summary>
		/// The base constructor copies text, placement and path. This constructor duplicates the
		/// extent into db and copies the alignment text.
		/// </summary>
		internal IfcTextLiteralWithExtent(DatabaseIfc db, IfcTextLiteralWithExtent l, DuplicateOptions options) : base(db, l, options) { mExtent = db.Factory.Duplicate(l.mExtent, options); mBoxAlignment = l.mBoxAlignment; }
		/// <summary>
		/// Passes the alignment through the BoxAlignment setter, so a null alignment becomes
		/// bottom-left.
		/// </summary>
		public IfcTextLiteralWithExtent(string text, IfcAxis2Placement placement, IfcTextPath path, IfcPlanarExtent extent, string boxAlignment) : base(text, placement, path) { mExtent = extent; BoxAlignment = boxAlignment; }
		/// <summary>
		/// Turns the enum into schema text: BOTTOM_LEFT is lower-cased to bottom_left and
		/// underscores become hyphens, giving bottom-left. The result is then passed to the string
		/// constructor.
		/// </summary>
		public IfcTextLiteralWithExtent(string text, IfcAxis2Placement placement, IfcTextPath path, IfcPlanarExtent extent, IfcBoxAlignment boxAlignment) : this(text, placement, path, extent, boxAlignment.ToString().ToLower().Replace('_', '-')) { }
		/// <summary>
		/// Appends the extent link and the quoted, encoded alignment after the three base fields,
		/// making five fields in all.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mExtent.StepId + ",'" + ParserSTEP.Encode(mBoxAlignment) + "'"; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base reads the first three fields and moves pos past them, so this call must
			// come before the extent and alignment are read.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mExtent = GeometryStep.Link<IfcPlanarExtent>(str, ref pos, len, dictionary);
			mBoxAlignment = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// The size of a box in a plane.
	/// </summary>
	[Serializable]
	public class IfcPlanarExtent : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Both sizes start at zero and are not checked for sign.
		/// </summary>
		internal double mSizeInX = 0, mSizeInY = 0;
		public double SizeInX { get { return mSizeInX; } set { mSizeInX = value; } }
		public double SizeInY { get { return mSizeInY; } set { mSizeInY = value; } }

		internal IfcPlanarExtent() : base() { }
		internal IfcPlanarExtent(DatabaseIfc db, IfcPlanarExtent e, DuplicateOptions options) : base(db, e, options) { mSizeInX = e.mSizeInX; mSizeInY = e.mSizeInY; }
		public IfcPlanarExtent(DatabaseIfc db, double sizeInX, double sizeInY) : base(db) { mSizeInX = sizeInX; mSizeInY = sizeInY; }
		/// <summary>
		/// Writes X and then Y, each formatted by formatLength.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return formatLength(mSizeInX) + "," + formatLength(mSizeInY); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads X before Y, in the order BuildStringSTEP writes them.
			mSizeInX = ParserSTEP.StripDouble(str, ref pos, len);
			mSizeInY = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// An area of an annotation, bounded by its outer curve less its inner ones.
	/// </summary>
	[Serializable]
	public class IfcAnnotationFillArea : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Written as #id, so it must be set before writing. The single-argument constructor takes
		/// the area's database from it.
		/// </summary>
		internal IfcCurve mOuterBoundary = null;
		/// <summary>
		/// Starts empty. An area without inner boundaries is written with $ in this field.
		/// </summary>
		internal SET<IfcCurve> mInnerBoundaries = new SET<IfcCurve>();
		public IfcCurve OuterBoundary { get { return mOuterBoundary; } set { mOuterBoundary = value; } }
		public SET<IfcCurve> InnerBoundaries { get { return mInnerBoundaries; } }

		internal IfcAnnotationFillArea() : base() { }
		/// <summary>
		/// Duplicates the outer curve and every inner curve into db, keeping the order in which the
		/// source set enumerates them.
		/// </summary>
		internal IfcAnnotationFillArea(DatabaseIfc db, IfcAnnotationFillArea a, DuplicateOptions options) : base(db, a, options) { mOuterBoundary = db.Factory.Duplicate(a.mOuterBoundary, options); mInnerBoundaries.AddRange(a.mInnerBoundaries.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcAnnotationFillArea(IfcCurve outerBoundary) : base(outerBoundary.Database) { mOuterBoundary = outerBoundary; }
		/// <summary>
		/// Sets the outer boundary through the other constructor, then adds the inner curves.
		/// </summary>
		public IfcAnnotationFillArea(IfcCurve outerBoundary, IEnumerable<IfcCurve> innerBoundaries) : this(outerBoundary) { mInnerBoundaries.AddRange(innerBoundaries); }
		/// <summary>
		/// An empty inner set is written as $ (unset); otherwise the inner set is written as a list
		/// of links. For example, outer curve #4 with no holes gives #4,$.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mOuterBoundary.StepId + "," + (mInnerBoundaries.Count == 0 ? "$" : GeometryStep.Links(mInnerBoundaries)); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mOuterBoundary = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			// Adds to whatever the inner set already holds rather than replacing it.
			mInnerBoundaries.AddRange(GeometryStep.Links<IfcCurve>(str, ref pos, len, dictionary));
		}
	}
}
