/*
 * Defines the IFC representation resource: contexts that representations are placed in,
 * representations that group geometric or styled items, product representations that group
 * representations, and shape aspects that name parts of a shape. Each entity writes itself to
 * JSON, XML and STEP and reads itself back through matched method pairs. In STEP, each pair must
 * keep the same attribute order. Setters and collection-changed handlers keep the inverse sets in
 * step: RepresentationsInContext, HasSubContexts, Represents, OfProductRepresentation,
 * OfShapeAspect, HasShapeAspects and HasRepresentation. Because of this, links should be set
 * through the properties rather than the fields. The factory builds one context and one subcontext
 * per identifier and reuses them, and the convenience constructors rely on this.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Marks the types a shape aspect can belong to. The PartOfProductDefinitionShape setter
	/// registers the aspect only with IfcProductDefinitionShape and IfcRepresentationMap.
	/// </summary>
	public interface IfcProductRepresentationSelect : IBaseClassIfc { } // IfcProductDefinitionShape, IfcRepresentationMap
	/// <summary>
	/// The target view of a subcontext. When parsing STEP, NOTDEFINED is passed as the default
	/// value.
	/// </summary>
	public enum IfcGeometricProjectionEnum { GRAPH_VIEW, SKETCH_VIEW, MODEL_VIEW, PLAN_VIEW, REFLECTED_PLAN_VIEW, SECTION_VIEW, ELEVATION_VIEW, USERDEFINED, NOTDEFINED };
	/// <summary>
	/// The representation types of a shape representation (RepresentationType).
	/// </summary>
	public enum ShapeRepresentationType { Point, PointCloud, Curve, Curve2D, Curve3D, Segment, Surface, Surface2D, Surface3D, FillArea, Text, AdvancedSurface, GeometricSet, GeometricCurveSet, Annotation2D, SurfaceModel, Tessellation, Brep, AdvancedBrep, SweptSolid, AdvancedSweptSolid, CSG, Clipping, SolidModel, MappedRepresentation, BoundingBox, SectionedSpine, LightSource };

	/// <summary>
	/// Base of all representation contexts. It holds an identifier and a type string, plus the
	/// inverse set of representations that name this context.
	/// </summary>
	[Serializable]
	public abstract class IfcRepresentationContext : BaseClassIfc
	{
		/// <summary>
		/// Both strings are kept non-null because the setters turn null into an empty string. Empty
		/// values are left out of JSON and XML.
		/// </summary>
		internal string mContextIdentifier = "", mContextType = "";
		/// <summary>
		/// Entries are added and removed only by the ContextOfItems setter of a representation. The
		/// set is not written by any serializer here.
		/// </summary>
		internal SET<IfcRepresentation<IfcRepresentationItem>> mRepresentationsInContext = new SET<IfcRepresentation<IfcRepresentationItem>>();
		public string ContextIdentifier { get { return mContextIdentifier; } set { mContextIdentifier = value == null ? "" : value; } }
		public string ContextType { get { return mContextType; } set { mContextType = value == null ? "" : value; } }
		public SET<IfcRepresentation<IfcRepresentationItem>> RepresentationsInContext { get { return mRepresentationsInContext; } }

		protected IfcRepresentationContext() : base() { }
		protected IfcRepresentationContext(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Only the two strings are copied. Representations are not duplicated from here; a
		/// duplicated representation adds itself to this set when its ContextOfItems is assigned.
		/// </summary>
		protected IfcRepresentationContext(DatabaseIfc db, IfcRepresentationContext c, DuplicateOptions options) : base(db, c) { mContextIdentifier = c.mContextIdentifier; mContextType = c.mContextType; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			// Empty strings are skipped, so a context with neither string set adds nothing beyond
			// what the base writes.
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mContextIdentifier))
				obj["ContextIdentifier"] = mContextIdentifier;
			if (!string.IsNullOrEmpty(mContextType))
				obj["ContextType"] = mContextType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Both strings are overwritten whether or not the keys exist, unlike ReadXml, which
			// keeps the current value when an attribute is missing.
			mContextIdentifier = extractString(obj["ContextIdentifier"]);
			mContextType = extractString(obj["ContextType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mContextIdentifier))
				xml.SetAttribute("ContextIdentifier", mContextIdentifier);
			if (!string.IsNullOrEmpty(mContextType))
				xml.SetAttribute("ContextType", mContextType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("ContextIdentifier"))
				mContextIdentifier = xml.GetAttribute("ContextIdentifier");
			if (xml.HasAttribute("ContextType"))
				mContextType = xml.GetAttribute("ContextType");
		}
		/// <summary>
		/// STEP attribute order starts with the identifier and then the type. Subclasses append
		/// their attributes after these two, and ParseStep reads them in the same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Text(mContextIdentifier) + "," + GeometryStep.Text(mContextType); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// pos must point at the first attribute. Each Strip call advances pos past one field,
			// so the order of these two lines matters.
			mContextIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mContextType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// A geometric context adds a coordinate dimension, a precision, a world coordinate system and
	/// a true north direction. It can also be a parent of subcontexts.
	/// </summary>
	[Serializable]
	public class IfcGeometricRepresentationContext : IfcRepresentationContext, IfcCoordinateReferenceSystemSelect
	{
		public enum GeometricContextIdentifier { Model, Plan, NotDefined };
		/// <summary>
		/// The dimension defaults to 3. NaN in mPrecision means unset: it is left out of JSON and
		/// XML and written as an optional value in STEP.
		/// </summary>
		internal int mCoordinateSpaceDimension = 3;
		internal double mPrecision = double.NaN;
		internal IfcAxis2Placement mWorldCoordinateSystem = null;
		internal IfcDirection mTrueNorth = null;
		/// <summary>
		/// Entries are added and removed by the ParentContext setter of
		/// IfcGeometricRepresentationSubContext.
		/// </summary>
		internal SET<IfcGeometricRepresentationSubContext> mHasSubContexts = new SET<IfcGeometricRepresentationSubContext>();
		internal IfcCoordinateOperation mHasCoordinateOperation = null;
		public IfcCoordinateOperation HasCoordinateOperation { get { return mHasCoordinateOperation; } }
		public int CoordinateSpaceDimension { get { return mCoordinateSpaceDimension; } set { mCoordinateSpaceDimension = value; } }
		public double Precision { get { return mPrecision; } set { mPrecision = value; } }
		public IfcAxis2Placement WorldCoordinateSystem { get { return mWorldCoordinateSystem; } set { mWorldCoordinateSystem = value; } }
		public IfcDirection TrueNorth { get { return mTrueNorth; } set { mTrueNorth = value; } }
		public SET<IfcGeometricRepresentationSubContext> HasSubContexts { get { return mHasSubContexts; } }

		internal IfcGeometricRepresentationContext() : base() { }
		protected IfcGeometricRepresentationContext(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// The placement and true north are duplicated into db through its factory only when
		/// present. A null source leaves the copy's field null.
		/// </summary>
		internal IfcGeometricRepresentationContext(DatabaseIfc db, IfcGeometricRepresentationContext c, DuplicateOptions options) : base(db, c, options)
		{
			mCoordinateSpaceDimension = c.mCoordinateSpaceDimension;
			mPrecision = c.mPrecision;
			if (c.mWorldCoordinateSystem != null)
				mWorldCoordinateSystem = db.Factory.Duplicate(c.mWorldCoordinateSystem, options);
			if (c.mTrueNorth != null)
				mTrueNorth = db.Factory.Duplicate(c.mTrueNorth, options);
			db.Factory.Duplicate(c.mHasCoordinateOperation, options);
		}
		/// <summary>
		/// The world coordinate system is set to the factory's XYPlanePlacement, and true north is
		/// left unset. For example, FactoryIfc.GeometricRepresentationContext(Plan) calls this
		/// constructor with dimension 2 and the database tolerance.
		/// </summary>
		public IfcGeometricRepresentationContext(DatabaseIfc db, int dimension, double precision) : base(db)
		{
			mCoordinateSpaceDimension = dimension;
			mPrecision = precision;
			mWorldCoordinateSystem = db.Factory.XYPlanePlacement;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The dimension is always written, even at its default of 3, while precision is
			// written only when it is not NaN.
			obj["CoordinateSpaceDimension"] = mCoordinateSpaceDimension;
			if (!double.IsNaN(mPrecision))
				obj["Precision"] = mPrecision;
			GeometryStep.SetJson(obj, "WorldCoordinateSystem", mWorldCoordinateSystem, this, options);
			GeometryStep.SetJson(obj, "TrueNorth", mTrueNorth, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing dimension key keeps the current value, which is 3 on a new object.
			if (obj["CoordinateSpaceDimension"] != null)
				mCoordinateSpaceDimension = obj["CoordinateSpaceDimension"].Value<int>();
			mPrecision = extractDouble(obj["Precision"]);
			mWorldCoordinateSystem = mDatabase.ParseJsonObject<IfcAxis2Placement>(obj["WorldCoordinateSystem"] as JObject);
			mTrueNorth = mDatabase.ParseJsonObject<IfcDirection>(obj["TrueNorth"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The dimension attribute is always written, and precision uses ParserSTEP's number
			// format so that ReadXml can parse it back.
			xml.SetAttribute("CoordinateSpaceDimension", mCoordinateSpaceDimension.ToString().ToLower());
			if (!double.IsNaN(mPrecision))
				xml.SetAttribute("Precision", ParserSTEP.DoubleToString(mPrecision));
			GeometryStep.AppendXml(xml, "WorldCoordinateSystem", mWorldCoordinateSystem, this, processed);
			GeometryStep.AppendXml(xml, "TrueNorth", mTrueNorth, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("CoordinateSpaceDimension"))
				mCoordinateSpaceDimension = int.Parse(xml.GetAttribute("CoordinateSpaceDimension"));
			if (xml.HasAttribute("Precision"))
				mPrecision = ParserSTEP.ParseDouble(xml.GetAttribute("Precision"));
			// The placement and direction are read as nested elements through
			// GeometryStep.ReadXml, in the order WriteXml appends them.
			mWorldCoordinateSystem = GeometryStep.ReadXml<IfcAxis2Placement>(mDatabase, xml, "WorldCoordinateSystem");
			mTrueNorth = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "TrueNorth");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Six attributes in order: identifier, type, dimension, optional precision, then links
			// to the world coordinate system and to true north.
			return base.BuildStringSTEP(release) + "," + mCoordinateSpaceDimension + "," + ParserSTEP.DoubleOptionalToString(mPrecision) + "," + GeometryStep.Link(mWorldCoordinateSystem) + "," + GeometryStep.Link(mTrueNorth);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base call consumes the identifier and type first, so pos reaches the dimension
			// field next.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mCoordinateSpaceDimension = ParserSTEP.StripInt(str, ref pos, len);
			mPrecision = ParserSTEP.StripDouble(str, ref pos, len);
			// References are resolved by GeometryStep.Link against the dictionary of parsed
			// entities, keyed by STEP id.
			mWorldCoordinateSystem = GeometryStep.Link<IfcAxis2Placement>(str, ref pos, len, dictionary);
			mTrueNorth = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A subcontext refines a parent context by target scale and view. In STEP, its four inherited
	/// geometric attributes are written as derived.
	/// </summary>
	[Serializable]
	public class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
	{
		public enum SubContextIdentifier { Axis, Body, BoundingBox, Box, Clearance, CoG, FootPrint, Lighting, Profile, Reference, SurveyPoints, Annotation };
		/// <summary>
		/// Set this through ParentContext so that the parent's HasSubContexts stays in step.
		/// </summary>
		internal IfcGeometricRepresentationContext mParentContext = null;
		/// <summary>
		/// NaN means no target scale. It is then omitted from JSON and XML and written as an
		/// optional value in STEP.
		/// </summary>
		internal double mTargetScale = double.NaN;
		/// <summary>
		/// New objects default to MODEL_VIEW. ParseStep passes NOTDEFINED as its default instead.
		/// </summary>
		internal IfcGeometricProjectionEnum mTargetView = IfcGeometricProjectionEnum.MODEL_VIEW;
		internal string mUserDefinedTargetView = "";
		public IfcGeometricRepresentationContext ParentContext
		{
			get { return mParentContext; }
			set
			{
				// The subcontext is removed from the old parent before being added to the new one,
				// so moving it never leaves it listed under two parents. Assigning null only
				// detaches it.
				if (mParentContext != null)
					mParentContext.mHasSubContexts.Remove(this);
				mParentContext = value;
				if (value != null)
					value.mHasSubContexts.Add(this);
			}
		}
		public double TargetScale { get { return mTargetScale; } set { mTargetScale = value; } }
		public IfcGeometricProjectionEnum TargetView { get { return mTargetView; } set { mTargetView = value; } }
		public string UserDefinedTargetView { get { return mUserDefinedTargetView; } set { mUserDefinedTargetView = value == null ? "" : value; } }

		internal IfcGeometricRepresentationSubContext() : base() { }
		internal IfcGeometricRepresentationSubContext(DatabaseIfc db, IfcGeometricRepresentationSubContext c, DuplicateOptions options) : base(db, c, options)
		{
			// The parent is duplicated through the factory and assigned through the setter, so the
			// duplicated parent lists this copy in its HasSubContexts.
			ParentContext = db.Factory.Duplicate(c.mParentContext, options);
			mTargetScale = c.mTargetScale;
			mTargetView = c.mTargetView;
			mUserDefinedTargetView = c.mUserDefinedTargetView;
		}
		/// <summary>
		/// The base constructor taking only a database leaves the world coordinate system null and
		/// precision NaN. The context type is copied from the parent once, at construction, and
		/// does not follow later changes to the parent.
		/// </summary>
		public IfcGeometricRepresentationSubContext(IfcGeometricRepresentationContext parent, string identifier, IfcGeometricProjectionEnum view) : base(parent.Database)
		{
			ParentContext = parent;
			mContextIdentifier = identifier;
			mContextType = parent.mContextType;
			mTargetView = view;
		}
		/// <summary>
		/// The enum name becomes the identifier. For example, SubContextIdentifier.Body gives the
		/// identifier "Body" with view MODEL_VIEW.
		/// </summary>
		public IfcGeometricRepresentationSubContext(IfcGeometricRepresentationContext parent, SubContextIdentifier identifier) : this(parent, identifier.ToString(), IfcGeometricProjectionEnum.MODEL_VIEW) { }

		/// <summary>
		/// The attributes of the context it refines are derived from the parent.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			// The base call still writes the inherited dimension, precision, placement and true
			// north to JSON. Only the STEP form writes them as derived.
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ParentContext", ParentContext, this, options);
			if (!double.IsNaN(mTargetScale))
				obj["TargetScale"] = mTargetScale;
			// TargetView is always written, by its enum name.
			obj["TargetView"] = mTargetView.ToString();
			if (!string.IsNullOrEmpty(mUserDefinedTargetView))
				obj["UserDefinedTargetView"] = mUserDefinedTargetView;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The parent is assigned through the property, so the parsed parent gets this
			// subcontext in its HasSubContexts.
			ParentContext = mDatabase.ParseJsonObject<IfcGeometricRepresentationContext>(obj["ParentContext"] as JObject);
			mTargetScale = extractDouble(obj["TargetScale"]);
			if (obj["TargetView"] != null)
				Enum.TryParse(obj["TargetView"].Value<string>(), true, out mTargetView);
			mUserDefinedTargetView = extractString(obj["UserDefinedTargetView"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ParentContext", ParentContext, this, processed);
			if (!double.IsNaN(mTargetScale))
				xml.SetAttribute("TargetScale", ParserSTEP.DoubleToString(mTargetScale));
			// The view is written in lower case. ReadXml parses it ignoring case, so the value
			// reads back.
			xml.SetAttribute("TargetView", mTargetView.ToString().ToLower());
			if (!string.IsNullOrEmpty(mUserDefinedTargetView))
				xml.SetAttribute("UserDefinedTargetView", mUserDefinedTargetView);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The parent is read as a nested element and assigned through the property, which
			// registers this subcontext with it.
			ParentContext = GeometryStep.ReadXml<IfcGeometricRepresentationContext>(mDatabase, xml, "ParentContext");
			if (xml.HasAttribute("TargetScale"))
				mTargetScale = ParserSTEP.ParseDouble(xml.GetAttribute("TargetScale"));
			if (xml.HasAttribute("TargetView"))
				Enum.TryParse(xml.GetAttribute("TargetView"), true, out mTargetView);
			if (xml.HasAttribute("UserDefinedTargetView"))
				mUserDefinedTargetView = xml.GetAttribute("UserDefinedTargetView");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Attribute order: identifier and type, four '*' for the derived dimension, precision,
			// placement and true north, then a '#' link to the parent, the optional scale, the
			// view and the user-defined view. The parent must be set, because its StepId is read
			// directly.
			return GeometryStep.Text(mContextIdentifier) + "," + GeometryStep.Text(mContextType) + ",*,*,*,*,#" + mParentContext.StepId + "," + ParserSTEP.DoubleOptionalToString(mTargetScale) + "," +
				GeometryStep.Enum(mTargetView) + "," + GeometryStep.Text(mUserDefinedTargetView);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// base.ParseStep is not called because it would read the four derived fields as
			// values. The loop below skips them instead.
			mContextIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mContextType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Skips the four derived attributes that BuildStringSTEP writes as '*'.
			for (int i = 0; i < 4; i++)
				ParserSTEP.StripField(str, ref pos, len);
			ParentContext = GeometryStep.Link<IfcGeometricRepresentationContext>(str, ref pos, len, dictionary);
			mTargetScale = ParserSTEP.StripDouble(str, ref pos, len);
			// A view field that does not parse becomes NOTDEFINED.
			mTargetView = GeometryStep.ParseEnum(str, ref pos, len, IfcGeometricProjectionEnum.NOTDEFINED);
			mUserDefinedTargetView = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// Base of all representations: a context, an identifier, a type string and a set of items. The
	/// type parameter fixes the item kind: shape models hold IfcRepresentationItem, and style
	/// models hold IfcStyledItem.
	/// </summary>
	[Serializable]
	public abstract class IfcRepresentation<RepresentationItem> : BaseClassIfc, IfcLayeredItem where RepresentationItem : IfcRepresentationItem
	{
		/// <summary>
		/// Set this through ContextOfItems so that the context's RepresentationsInContext stays in
		/// step.
		/// </summary>
		internal IfcRepresentationContext mContextOfItems = null;
		internal string mRepresentationIdentifier = "", mRepresentationType = "";
		internal SET<RepresentationItem> mItems = new SET<RepresentationItem>();
		internal IfcRepresentationMap mRepresentationMap = null;
		/// <summary>
		/// Used here only by the duplicating constructor, which copies it when
		/// DuplicatePresentationStyling is set.
		/// </summary>
		internal IfcPresentationLayerAssignment mLayerAssignment = null;
		public IfcRepresentationContext ContextOfItems
		{
			get { return mContextOfItems; }
			set
			{
				// Generic classes are invariant. Because of this, the cast and the pattern test
				// succeed only when the item type is IfcRepresentationItem itself. A style model,
				// with IfcStyledItem items, is therefore never added to the context's set.
				if (mContextOfItems != null)
					mContextOfItems.mRepresentationsInContext.Remove(this as IfcRepresentation<IfcRepresentationItem>);
				mContextOfItems = value;
				if (value != null && this is IfcRepresentation<IfcRepresentationItem> r)
					value.mRepresentationsInContext.Add(r);
			}
		}
		public string RepresentationIdentifier { get { return mRepresentationIdentifier; } set { mRepresentationIdentifier = value == null ? "" : value; } }
		public string RepresentationType { get { return mRepresentationType; } set { mRepresentationType = value == null ? "" : value; } }
		public SET<RepresentationItem> Items { get { return mItems; } }
		public IfcRepresentationMap RepresentationMap { get { return mRepresentationMap; } }

		/// <summary>
		/// Every constructor attaches itemsChanged before any item is added, so Represents is
		/// filled for items added at construction as well as for those added later.
		/// </summary>
		protected IfcRepresentation() : base() { mItems.CollectionChanged += itemsChanged; }
		protected IfcRepresentation(IfcRepresentationContext context) : base(context.Database) { mItems.CollectionChanged += itemsChanged; ContextOfItems = context; }
		/// <summary>
		/// Items are added after the context is set by this(context). Adding them raises
		/// itemsChanged for each batch.
		/// </summary>
		protected IfcRepresentation(IfcRepresentationContext context, IEnumerable<RepresentationItem> items) : this(context) { mItems.AddRange(items); }
		protected IfcRepresentation(DatabaseIfc db, IfcRepresentation<RepresentationItem> r, DuplicateOptions options) : base(db, r)
		{
			// The handler is attached before AddRange, so duplicated items get this representation
			// in their Represents.
			mItems.CollectionChanged += itemsChanged;
			// The context is duplicated through the factory and assigned through the property, so
			// the duplicated context lists the copy when the pattern test passes.
			ContextOfItems = db.Factory.Duplicate(r.mContextOfItems, options);
			mRepresentationIdentifier = r.mRepresentationIdentifier;
			mRepresentationType = r.mRepresentationType;
			// Each item is duplicated by its own DuplicateItem and cast to the item type of this
			// representation.
			mItems.AddRange(r.mItems.Select(x => x.DuplicateItem(db, options) as RepresentationItem));
			if (options.DuplicatePresentationStyling && r.mLayerAssignment != null)
				db.Factory.Duplicate(r.mLayerAssignment, new DuplicateOptions(options) { DuplicateDownstream = false }).AssignedItems.Add(this);
		}
		/// <summary>
		/// Keeps Represents of the items in step with the representations that hold them.
		/// </summary>
		private void itemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Only shape models are recorded in Represents, and other representations return here.
			// For example, adding a solid to an IfcShapeRepresentation adds that representation to
			// the solid's Represents, and removing the solid takes it out again.
			IfcShapeModel model = this as IfcShapeModel;
			if (model == null)
				return;
			if (e.NewItems != null)
				foreach (IfcRepresentationItem item in e.NewItems)
					item.Represents.Add(model);
			if (e.OldItems != null)
				foreach (IfcRepresentationItem item in e.OldItems)
					item.Represents.Remove(model);
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The context and the items are written through GeometryStep.SetJson with this as
			// host. Empty identifier and type are skipped.
			GeometryStep.SetJson(obj, "ContextOfItems", ContextOfItems, this, options);
			if (!string.IsNullOrEmpty(mRepresentationIdentifier))
				obj["RepresentationIdentifier"] = mRepresentationIdentifier;
			if (!string.IsNullOrEmpty(mRepresentationType))
				obj["RepresentationType"] = mRepresentationType;
			GeometryStep.SetJson(obj, "Items", mItems.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The context is assigned through the property, so the parsed context records this
			// representation when the pattern test passes.
			ContextOfItems = mDatabase.ParseJsonObject<IfcRepresentationContext>(obj["ContextOfItems"] as JObject);
			mRepresentationIdentifier = extractString(obj["RepresentationIdentifier"]);
			mRepresentationType = extractString(obj["RepresentationType"]);
			// Items are appended to any items already present, and itemsChanged sets their
			// Represents.
			mItems.AddRange(GeometryStep.ParseJson<RepresentationItem>(mDatabase, obj["Items"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ContextOfItems", ContextOfItems, this, processed);
			if (!string.IsNullOrEmpty(mRepresentationIdentifier))
				xml.SetAttribute("RepresentationIdentifier", mRepresentationIdentifier);
			if (!string.IsNullOrEmpty(mRepresentationType))
				xml.SetAttribute("RepresentationType", mRepresentationType);
			GeometryStep.AppendXml(xml, "Items", mItems.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			ContextOfItems = GeometryStep.ReadXml<IfcRepresentationContext>(mDatabase, xml, "ContextOfItems");
			if (xml.HasAttribute("RepresentationIdentifier"))
				mRepresentationIdentifier = xml.GetAttribute("RepresentationIdentifier");
			if (xml.HasAttribute("RepresentationType"))
				mRepresentationType = xml.GetAttribute("RepresentationType");
			// Items are read from the nested "Items" element and appended, which fires
			// itemsChanged.
			mItems.AddRange(GeometryStep.ReadXmlList<RepresentationItem>(mDatabase, xml, "Items"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Attribute order: a '#' link to the context, the identifier, the type, then the item
			// links. ContextOfItems must be set, because its StepId is read directly.
			return "#" + mContextOfItems.StepId + "," + GeometryStep.Text(mRepresentationIdentifier) + "," + GeometryStep.Text(mRepresentationType) + "," + GeometryStep.Links(mItems.Cast<IBaseClassIfc>());
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The context is assigned through the property so the context's inverse set is updated
			// during parsing.
			ContextOfItems = GeometryStep.Link<IfcRepresentationContext>(str, ref pos, len, dictionary);
			mRepresentationIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mRepresentationType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mItems.AddRange(GeometryStep.Links<RepresentationItem>(str, ref pos, len, dictionary));
		}
		protected override List<T> Extract<T>(Type type)
		{
			// The base results come first, followed by each item's results in the set's order.
			List<T> result = base.Extract<T>(type);
			foreach (RepresentationItem item in mItems)
				result.AddRange(item.Extract<T>());
			return result;
		}
	}
	/// <summary>
	/// Base of shape and topology representations. Its two inverse sets are kept by IfcShapeAspect
	/// and IfcProductRepresentation, not by this class.
	/// </summary>
	[Serializable]
	public abstract class IfcShapeModel : IfcRepresentation<IfcRepresentationItem>
	{
		/// <summary>
		/// Entries are added by IfcShapeAspect.addRepresentations whenever an aspect takes this
		/// model.
		/// </summary>
		internal SET<IfcShapeAspect> mOfShapeAspect = new SET<IfcShapeAspect>();
		/// <summary>
		/// Entries are added and removed by the representationsChanged handler of
		/// IfcProductDefinitionShape.
		/// </summary>
		internal SET<IfcProductDefinitionShape> mOfProductRepresentation = new SET<IfcProductDefinitionShape>();
		public SET<IfcShapeAspect> OfShapeAspect { get { return mOfShapeAspect; } }
		public SET<IfcProductDefinitionShape> OfProductRepresentation { get { return mOfProductRepresentation; } }

		protected IfcShapeModel() : base() { }
		protected IfcShapeModel(IfcRepresentationContext context) : base(context) { }
		protected IfcShapeModel(IfcRepresentationContext context, IEnumerable<IfcRepresentationItem> items) : base(context, items) { }
		protected IfcShapeModel(DatabaseIfc db, IfcShapeModel m, DuplicateOptions options) : base(db, m, options) { }
		/// <summary>
		/// Finds the swept solid the items are made of (through booleans of differences and mapped
		/// items) with the plane of its profile, and adds the operands cut from it to operands.
		/// </summary>
		internal void AppendBooleanOperands(ref Plane plane, ref IfcSweptAreaSolid sweptAreaSolid, List<IfcBooleanOperand> operands, Transform transform, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			foreach (IfcRepresentationItem item in mItems)
			{
				// A mapped item is not examined itself. Instead, its source representation is
				// searched, with the transform composed as transform * MappingTarget.Transform()
				// so the plane comes out in the outer coordinates. A mapped source that is not a
				// shape model is skipped.
				IfcMappedItem mappedItem = item as IfcMappedItem;
				if (mappedItem != null)
				{
					IfcShapeModel mapped = mappedItem.MappingSource.MappedRepresentation as IfcShapeModel;
					if (mapped != null)
						mapped.AppendBooleanOperands(ref plane, ref sweptAreaSolid, operands, transform * mappedItem.MappingTarget.Transform(), options, cache);
					continue;
				}
				IfcBooleanResult booleanResult = item as IfcBooleanResult;
				// A boolean result is asked for its swept solid through FindSweptAreaSolid, which
				// also receives operands. Any other item counts only if it is a swept area solid
				// itself.
				IfcSweptAreaSolid solid = booleanResult == null ? item as IfcSweptAreaSolid : booleanResult.FindSweptAreaSolid(operands);
				// Only the first solid found is kept, and its plane is computed with the transform
				// accumulated so far. A caller that passes a non-null sweptAreaSolid leaves the
				// solid and plane unchanged.
				if (solid != null && sweptAreaSolid == null)
				{
					sweptAreaSolid = solid;
					plane = solid.GetSweptPlane(transform, options, cache);
				}
			}
		}

		/// <summary>
		/// Both overloads drop items that give no mesh, so the result can be shorter than Items.
		/// The first uses the given meshing parameters, and the second asks each item for its
		/// adjusted mesh.
		/// </summary>
		internal List<Mesh> GetMesh(MeshingParameters mp) { return mItems.Select(x => x.CreateMesh(mp)).Where(x => x != null).ToList(); }
		internal List<Mesh> GetMesh(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return mItems.Select(x => x.GetAdjustedMesh(options, cache)).Where(x => x != null).ToList(); }
		/// <summary>
		/// The geometry of every item; failures counts the items that gave none.
		/// </summary>
		internal List<GeometryBase> GetRhinoGeometry(IfcProduct product, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref int failures)
		{
			List<GeometryBase> result = new List<GeometryBase>();
			foreach (IfcRepresentationItem item in mItems)
			{
				// Each item gets a fresh ignored list, which is then discarded. For example, with
				// three items where one returns an empty list, the result holds the geometry of
				// two and failures rises by 1. failures is not reset here, so counts can build up
				// across calls.
				List<IfcRepresentationItem> ignored = new List<IfcRepresentationItem>();
				List<GeometryBase> geometry = item.GenerateGeometry(options, cache, ref ignored);
				if (geometry == null || geometry.Count == 0)
					failures++;
				else
					result.AddRange(geometry);
			}
			return result;
		}
		/// <summary>
		/// The breps of the items in one brep; null when no item gives one.
		/// </summary>
		internal Rhino.Geometry.Brep Brep(IfcProduct product, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Rhino.Geometry.Brep result = null;
			foreach (IfcRepresentationItem item in mItems)
			{
				// Items without a brep are skipped. An empty Items set or all-null results return
				// null.
				Rhino.Geometry.Brep b = item.getBrep(options, cache);
				if (b == null)
					continue;
				// The first brep found becomes the result, and later ones are appended to it with
				// Brep.Append, which changes that first brep in place.
				if (result == null)
					result = b;
				else
					result.Append(b);
			}
			return result;
		}
		internal BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			// Starts from BoundingBox.Empty, so a model without items returns an empty box. Each
			// item's box is merged into the local struct.
			BoundingBox bb = BoundingBox.Empty;
			foreach (IfcRepresentationItem item in mItems)
				bb.Union(item.GetBoundingBox(accurate, tol));
			return bb;
		}
		/// <summary>
		/// Appends to the given list without clearing it, so callers can gather items from several
		/// models.
		/// </summary>
		internal void CollectItems(List<IfcRepresentationItem> items) { items.AddRange(mItems); }
		/// <summary>
		/// A topology representation in the body context for a topological item that a shape
		/// representation can't hold (a vertex, edge, face or face set that is not the point,
		/// curve or surface kind); null for other items. Its id is added to activeIds.
		/// </summary>
		internal static IfcShapeModel GetShapeModel(IfcRepresentationItem item, List<int> activeIds)
		{
			// Vertex points, edge curves and face surfaces are excluded here. A topological item
			// that matches none of the four kinds below also gives null.
			if (!(item is IfcTopologicalRepresentationItem) || item is IfcVertexPoint || item is IfcEdgeCurve || item is IfcFaceSurface)
				return null;
			// The shared Body subcontext of the item's database factory is created on first use.
			IfcGeometricRepresentationSubContext context = item.Database.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body);
			IfcTopologyRepresentation result = null;
			// IfcConnectedFaceSet is tested first, then edge, face and vertex. Each case creates a
			// one-item topology representation whose type string names the kind.
			if (item is IfcConnectedFaceSet cfs)
				result = new IfcTopologyRepresentation(context, cfs);
			else if (item is IfcEdge edge)
				result = new IfcTopologyRepresentation(context, edge);
			else if (item is IfcFace face)
				result = new IfcTopologyRepresentation(context, face);
			else if (item is IfcVertex vertex)
				result = new IfcTopologyRepresentation(context, vertex);
			// Only a created representation adds its STEP id to activeIds.
			if (result != null)
				activeIds.Add(result.StepId);
			return result;
		}
		/// <summary>
		/// Each item is styled with the styles; the last styled item is returned.
		/// </summary>
		internal IfcStyledItem PushStyleToRepresentationItems(List<IfcStyleAssignmentSelect> styles, List<int> activeIds)
		{
			IfcStyledItem result = null;
			// A new styled item is created for every item, but only the last one is returned. An
			// empty Items set returns null.
			foreach (IfcRepresentationItem item in mItems)
				result = new IfcStyledItem(item, styles, activeIds);
			return result;
		}
		/// <summary>
		/// Each item is replaced by the item it resolves to in the context.
		/// </summary>
		internal void ResolveItems(IfcRoot.GeometryContext context)
		{
			// The loop walks a copy because it changes mItems. Each Remove and Add raises
			// itemsChanged, which moves Represents from the old item to the resolved one.
			foreach (IfcRepresentationItem item in mItems.ToList())
			{
				IfcRepresentationItem resolved = item.ResolveItem(context);
				// Items that resolve to null or to themselves stay as they are.
				if (resolved == null || resolved == item)
					continue;
				mItems.Remove(item);
				mItems.Add(resolved);
			}
		}
		/// <summary>
		/// The objects baked for the items; items baked otherwise are added to ignored.
		/// </summary>
		internal List<Guid> BakeGeometry(IfcObjectDefinition.RhinoFactory factory, Transform transform, double scale, Rhino.DocObjects.ObjectAttributes attributes, IfcObjectDefinition.RhinoGenerateOptions options, ref List<IfcRepresentationItem> ignored)
		{
			List<Guid> result = new List<Guid>();
			// Results are gathered in item order. ignored is shared by reference across all items,
			// so each item can add to the same list.
			foreach (IfcRepresentationItem item in mItems)
				result.AddRange(item.BakeGeometryItems(factory, attributes, transform, scale, options, ref ignored));
			return result;
		}
		/// <summary>
		/// Each item with an optimized form is replaced by it.
		/// </summary>
		internal void OptimizeGeometry(IfcRepresentationItem.GeometryOptimizeOptions options)
		{
			// The loop walks a copy because items are replaced while iterating.
			foreach (IfcRepresentationItem item in mItems.ToList())
			{
				List<IfcRepresentationItem> optimized = item.GetOptimizedGeometry(options);
				// A null result keeps the item. Otherwise the item is removed and every item of
				// the list is added, so an empty list removes the item with no replacement.
				if (optimized == null)
					continue;
				mItems.Remove(item);
				mItems.AddRange(optimized);
			}
		}
	}
	/// <summary>
	/// A shape representation whose convenience constructors pick the context from the first item's
	/// kind and the type from an item's kind.
	/// </summary>
	[Serializable]
	public class IfcShapeRepresentation : IfcShapeModel
	{
		internal IfcShapeRepresentation() : base() { }
		internal IfcShapeRepresentation(DatabaseIfc db, IfcShapeRepresentation r, DuplicateOptions options) : base(db, r, options) { }
		/// <summary>
		/// The type is stored as the enum name, and the identifier copies the context identifier.
		/// For example, the Body subcontext gives the identifier "Body".
		/// </summary>
		public IfcShapeRepresentation(IfcGeometricRepresentationContext context, IEnumerable<IfcRepresentationItem> items, ShapeRepresentationType type) : base(context, items) { mRepresentationType = type.ToString(); mRepresentationIdentifier = context.mContextIdentifier; }
		public IfcShapeRepresentation(IfcGeometricRepresentationContext context, IfcRepresentationItem item, ShapeRepresentationType type) : this(context, new IfcRepresentationItem[] { item }, type) { }
		/// <summary>
		/// The type is taken from the first item only. An empty sequence makes First throw.
		/// </summary>
		public IfcShapeRepresentation(IfcGeometricRepresentationContext context, IEnumerable<IfcRepresentationItem> items) : this(context, items, RepresentationTypeOf(items.First())) { }
		public IfcShapeRepresentation(IfcGeometricRepresentationContext context, IfcRepresentationItem item) : this(context, item, RepresentationTypeOf(item)) { }
		/// <summary>
		/// In the subcontext that suits the item: Axis for curves, Box for a bounding box,
		/// Annotation for text, else Body.
		/// </summary>
		public IfcShapeRepresentation(IfcRepresentationItem item) : this(item.Database.Factory.SubContext(SubContextOf(item)), item) { }
		/// <summary>
		/// Both the database and the subcontext come from the first item. For example, a curve
		/// first picks Axis even when later items are solids.
		/// </summary>
		public IfcShapeRepresentation(IEnumerable<IfcRepresentationItem> items) : this(items.First().Database.Factory.SubContext(SubContextOf(items.First())), items) { }
		public IfcShapeRepresentation(IfcRepresentationItem item, ShapeRepresentationType type) : this(item.Database.Factory.SubContext(SubContextOf(item)), item, type) { }
		/// <summary>
		/// The body representation of the item, in the Body subcontext.
		/// </summary>
		internal static IfcShapeRepresentation constructBody(IfcRepresentationItem item) { return new IfcShapeRepresentation(item.Database.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body), item); }
		/// <summary>
		/// The identifier of the subcontext that suits the item.
		/// </summary>
		internal void setIdentifier(IfcRepresentationItem item) { mRepresentationIdentifier = mDatabase.Factory.SubContext(SubContextOf(item)).mContextIdentifier; }
		/// <summary>
		/// A representation that holds no mapped item (any more) takes the type of the item put
		/// in it.
		/// </summary>
		internal void replaceIfc2D(IfcRepresentationItem item)
		{
			// The type changes only when no IfcMappedItem remains in Items. A representation that
			// still holds one keeps its current type, such as MappedRepresentation.
			if (!mItems.OfType<IfcMappedItem>().Any())
				mRepresentationType = RepresentationTypeOf(item).ToString();
		}
		/// <summary>
		/// Booleans cut by polygonal bounded half spaces are replaced by a solid or shell model;
		/// the other items are optimized in place. True when an item changed.
		/// </summary>
		internal bool improve(IfcRepresentationItem.GeometryGenerateOptions options)
		{
			bool changed = false;
			// One set of optimize options, built from the generate options, is shared by all items
			// in the loop.
			IfcRepresentationItem.GeometryOptimizeOptions optimizeOptions = new IfcRepresentationItem.GeometryOptimizeOptions(options);
			// The loop walks a copy because a boolean result may be removed and replaced while
			// iterating.
			foreach (IfcRepresentationItem item in mItems.ToList())
			{
				IfcBooleanResult booleanResult = item as IfcBooleanResult;
				// Only boolean results are tried. A null from MakeReliableIfPolygonal means no
				// replacement was made, and the item then falls through to optimizeGeometry.
				IfcGeometricRepresentationItem reliable = booleanResult == null ? null : booleanResult.MakeReliableIfPolygonal();
				if (reliable != null)
				{
					mItems.Remove(item);
					mItems.Add(reliable);
					changed = true;
				}
				else
					changed = item.optimizeGeometry(optimizeOptions) || changed;
			}
			return changed;
		}

		internal static IfcGeometricRepresentationSubContext.SubContextIdentifier SubContextOf(IfcRepresentationItem item)
		{
			// The first match wins: curves and curve sets go to Axis, bounding boxes to Box, text
			// literals to Annotation, and anything else to Body.
			if (item is IfcCurve || item is IfcGeometricCurveSet)
				return IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis;
			if (item is IfcBoundingBox)
				return IfcGeometricRepresentationSubContext.SubContextIdentifier.Box;
			if (item is IfcTextLiteral)
				return IfcGeometricRepresentationSubContext.SubContextIdentifier.Annotation;
			return IfcGeometricRepresentationSubContext.SubContextIdentifier.Body;
		}
		internal static ShapeRepresentationType RepresentationTypeOf(IfcRepresentationItem item)
		{
			// Checks run in order and the first match wins. Clipping results are tested before
			// boolean results so they get Clipping, not CSG.
			if (item is IfcMappedItem)
				return ShapeRepresentationType.MappedRepresentation;
			if (item is IfcBoundingBox)
				return ShapeRepresentationType.BoundingBox;
			if (item is IfcBooleanClippingResult)
				return ShapeRepresentationType.Clipping;
			if (item is IfcBooleanResult || item is IfcCsgSolid)
				return ShapeRepresentationType.CSG;
			if (item is IfcAdvancedBrep)
				return ShapeRepresentationType.AdvancedBrep;
			if (item is IfcFacetedBrep)
				return ShapeRepresentationType.Brep;
			if (item is IfcTessellatedItem)
				return ShapeRepresentationType.Tessellation;
			if (item is IfcShellBasedSurfaceModel || item is IfcFaceBasedSurfaceModel)
				return ShapeRepresentationType.SurfaceModel;
			// Extruded and revolved solids are tested before the general swept area check, so they
			// get SweptSolid, while other swept area solids get AdvancedSweptSolid.
			if (item is IfcExtrudedAreaSolid || item is IfcRevolvedAreaSolid)
				return ShapeRepresentationType.SweptSolid;
			if (item is IfcSweptAreaSolid || item is IfcSweptDiskSolid)
				return ShapeRepresentationType.AdvancedSweptSolid;
			if (item is IfcSectionedSpine)
				return ShapeRepresentationType.SectionedSpine;
			// IfcGeometricCurveSet is tested before IfcGeometricSet, so a curve set gets the
			// narrower type.
			if (item is IfcGeometricCurveSet)
				return ShapeRepresentationType.GeometricCurveSet;
			if (item is IfcGeometricSet)
				return ShapeRepresentationType.GeometricSet;
			if (item is IfcCurve || item is IfcEdgeCurve)
				return ShapeRepresentationType.Curve3D;
			if (item is IfcVertexPoint)
				return ShapeRepresentationType.Point;
			if (item is IfcFaceSurface)
				return ShapeRepresentationType.Surface3D;
			if (item is IfcPoint)
				return ShapeRepresentationType.Point;
			if (item is IfcSurface)
				return ShapeRepresentationType.Surface3D;
			if (item is IfcTextLiteral)
				return ShapeRepresentationType.Text;
			// Items that match none of the checks above get SolidModel.
			return ShapeRepresentationType.SolidModel;
		}
	}
	/// <summary>
	/// A topology representation holding exactly one item. Its type string is fixed by the
	/// constructor overload: FaceSet, Edge, Face or Vertex.
	/// </summary>
	[Serializable]
	public class IfcTopologyRepresentation : IfcShapeModel
	{
		internal IfcTopologyRepresentation() : base() { }
		internal IfcTopologyRepresentation(DatabaseIfc db, IfcTopologyRepresentation r, DuplicateOptions options) : base(db, r, options) { }
		public IfcTopologyRepresentation(IfcGeometricRepresentationContext context, IfcConnectedFaceSet item) : base(context, new IfcRepresentationItem[] { item }) { mRepresentationType = "FaceSet"; }
		public IfcTopologyRepresentation(IfcGeometricRepresentationContext context, IfcEdge item) : base(context, new IfcRepresentationItem[] { item }) { mRepresentationType = "Edge"; }
		public IfcTopologyRepresentation(IfcGeometricRepresentationContext context, IfcFace item) : base(context, new IfcRepresentationItem[] { item }) { mRepresentationType = "Face"; }
		public IfcTopologyRepresentation(IfcGeometricRepresentationContext context, IfcVertex item) : base(context, new IfcRepresentationItem[] { item }) { mRepresentationType = "Vertex"; }
	}
	/// <summary>
	/// Base of style representations, whose items are styled items. Its representations never enter
	/// a context's RepresentationsInContext.
	/// </summary>
	[Serializable]
	public abstract class IfcStyleModel : IfcRepresentation<IfcStyledItem>
	{
		protected IfcStyleModel() : base() { }
		protected IfcStyleModel(IfcRepresentationContext context, IEnumerable<IfcStyledItem> items) : base(context, items) { }
		protected IfcStyleModel(DatabaseIfc db, IfcStyleModel m, DuplicateOptions options) : base(db, m, options) { }
	}
	/// <summary>
	/// Styled representation as held by a material definition representation.
	/// </summary>
	[Serializable]
	public class IfcStyledRepresentation : IfcStyleModel
	{
		internal IfcStyledRepresentation() : base() { }
		internal IfcStyledRepresentation(DatabaseIfc db, IfcStyledRepresentation r, DuplicateOptions options) : base(db, r, options) { }
		/// <summary>
		/// In the model context of the database.
		/// </summary>
		public IfcStyledRepresentation(IfcStyledItem item) : base(item.Database.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model), new IfcStyledItem[] { item }) { }
		/// <summary>
		/// The database is taken from the first item, and an empty sequence makes First throw. Like
		/// the single-item constructor, it uses the Model context.
		/// </summary>
		public IfcStyledRepresentation(IEnumerable<IfcStyledItem> items) : base(items.First().Database.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model), items) { }
	}

	/// <summary>
	/// Base of product representations: a name, a description and an ordered list of
	/// representations. The representation and item types are fixed by the type parameters.
	/// </summary>
	[Serializable]
	public abstract class IfcProductRepresentation<Representation, RepresentationItem> : BaseClassIfc where Representation : IfcRepresentation<RepresentationItem> where RepresentationItem : IfcRepresentationItem
	{
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Representations go in this ordered LIST. When the object is an
		/// IfcProductDefinitionShape, changes also update each shape model's
		/// OfProductRepresentation.
		/// </summary>
		internal LIST<Representation> mRepresentations = new LIST<Representation>();
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public LIST<Representation> Representations { get { return mRepresentations; } }

		/// <summary>
		/// The handler is attached before any representation is added, in every constructor.
		/// </summary>
		protected IfcProductRepresentation() : base() { mRepresentations.CollectionChanged += representationsChanged; }
		protected IfcProductRepresentation(Representation representation) : this(new Representation[] { representation }) { }
		/// <summary>
		/// The database comes from the first representation, so an empty sequence makes First
		/// throw.
		/// </summary>
		protected IfcProductRepresentation(IEnumerable<Representation> representations) : base(representations.First().Database)
		{
			mRepresentations.CollectionChanged += representationsChanged;
			mRepresentations.AddRange(representations);
		}
		protected IfcProductRepresentation(DatabaseIfc db, IfcProductRepresentation<Representation, RepresentationItem> r, DuplicateOptions options) : base(db, r)
		{
			mRepresentations.CollectionChanged += representationsChanged;
			mName = r.mName;
			mDescription = r.mDescription;
			// A representation whose identifier equals "Axis", compared ignoring case, is skipped
			// unless DuplicateAxisRepresentations is set. For example, a shape with Body and Axis
			// representations duplicated with the option off keeps only Body.
			mRepresentations.AddRange(r.mRepresentations.Where(x => options.DuplicateAxisRepresentations || string.Compare(x.RepresentationIdentifier, "Axis", true) != 0).Select(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// Keeps OfProductRepresentation of the shape models in step.
		/// </summary>
		private void representationsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Only product definition shapes are recorded, and other product representations
			// return here. Representations that are not shape models are filtered out by OfType.
			IfcProductDefinitionShape shape = this as IfcProductDefinitionShape;
			if (shape == null)
				return;
			if (e.NewItems != null)
				foreach (IfcShapeModel m in e.NewItems.OfType<IfcShapeModel>())
					m.mOfProductRepresentation.Add(shape);
			if (e.OldItems != null)
				foreach (IfcShapeModel m in e.OldItems.OfType<IfcShapeModel>())
					m.mOfProductRepresentation.Remove(shape);
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			// Name and description are skipped when empty. The representations are written in list
			// order.
			GeometryStep.SetJson(obj, "Representations", mRepresentations.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			// Parsed representations are appended to any already present, and the handler updates
			// their inverse sets.
			mRepresentations.AddRange(GeometryStep.ParseJson<Representation>(mDatabase, obj["Representations"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			GeometryStep.AppendXml(xml, "Representations", mRepresentations.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			mRepresentations.AddRange(GeometryStep.ReadXmlList<Representation>(mDatabase, xml, "Representations"));
		}
		/// <summary>
		/// Attribute order: name, description, then the representation links in list order.
		/// Subclasses append after these three.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Text(mName) + "," + GeometryStep.Text(mDescription) + "," + GeometryStep.Links(mRepresentations.Cast<IBaseClassIfc>()); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Appending raises the handler, so parsed shape models record this shape.
			mRepresentations.AddRange(GeometryStep.Links<Representation>(str, ref pos, len, dictionary));
		}
		protected override List<T> Extract<T>(Type type)
		{
			// The base results come first, followed by each representation's results in list
			// order.
			List<T> result = base.Extract<T>(type);
			foreach (Representation r in mRepresentations)
				result.AddRange(r.Extract<T>());
			return result;
		}
	}
	/// <summary>
	/// A product representation that links styled representations to a material.
	/// </summary>
	[Serializable]
	public class IfcMaterialDefinitionRepresentation : IfcProductRepresentation<IfcStyledRepresentation, IfcStyledItem>
	{
		internal IfcMaterial mRepresentedMaterial = null;
		/// <summary>
		/// The setter points the new material's HasRepresentation back at this representation.
		/// </summary>
		public IfcMaterial RepresentedMaterial { get { return mRepresentedMaterial; } set { mRepresentedMaterial = value; if (value != null) value.HasRepresentation = this; } }

		internal IfcMaterialDefinitionRepresentation() : base() { }
		/// <summary>
		/// The material is duplicated through the factory and assigned through the property, so the
		/// copy is linked back.
		/// </summary>
		internal IfcMaterialDefinitionRepresentation(DatabaseIfc db, IfcMaterialDefinitionRepresentation r, DuplicateOptions options) : base(db, r, options) { RepresentedMaterial = db.Factory.Duplicate(r.mRepresentedMaterial, options); }
		public IfcMaterialDefinitionRepresentation(IfcStyledRepresentation representation, IfcMaterial material) : base(representation) { RepresentedMaterial = material; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RepresentedMaterial", RepresentedMaterial, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			RepresentedMaterial = mDatabase.ParseJsonObject<IfcMaterial>(obj["RepresentedMaterial"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RepresentedMaterial", RepresentedMaterial, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RepresentedMaterial = GeometryStep.ReadXml<IfcMaterial>(mDatabase, xml, "RepresentedMaterial");
		}
		/// <summary>
		/// Appends a '#' link to the material after the three base attributes. A material must be
		/// set, because its StepId is read directly.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mRepresentedMaterial.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base reads name, description and representations first, so pos then reaches the
			// material link.
			base.ParseStep(str, ref pos, release, len, dictionary);
			RepresentedMaterial = GeometryStep.Link<IfcMaterial>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// Names a part of a product shape or a representation map, made of one or more shape models.
	/// </summary>
	[Serializable]
	public class IfcShapeAspect : BaseClassIfc, IfcResourceObjectSelect
	{
		/// <summary>
		/// Models are added only through addRepresentations, which also records this aspect in each
		/// model's OfShapeAspect.
		/// </summary>
		internal LIST<IfcShapeModel> mShapeRepresentations = new LIST<IfcShapeModel>();
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Defaults to FALSE and is always written in JSON, XML and STEP.
		/// </summary>
		internal IfcLogicalEnum mProductDefinitional = IfcLogicalEnum.FALSE;
		internal IfcProductRepresentationSelect mPartOfProductDefinitionShape = null;
		public LIST<IfcShapeModel> ShapeRepresentations { get { return mShapeRepresentations; } }
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public string Description { get { return mDescription; } set { mDescription = value == null ? "" : value; } }
		public IfcLogicalEnum ProductDefinitional { get { return mProductDefinitional; } set { mProductDefinitional = value; } }
		/// <summary>
		/// The shape or map the aspect is part of; setting it adds the aspect to its HasShapeAspects.
		/// </summary>
		public IfcProductRepresentationSelect PartOfProductDefinitionShape
		{
			get { return mPartOfProductDefinitionShape; }
			set
			{
				// The aspect is removed from its current owner before the new owner is stored, so
				// it is listed by only one owner. An implementation other than the two handled
				// here is stored but not registered.
				removeFromShape();
				mPartOfProductDefinitionShape = value;
				if (value is IfcProductDefinitionShape shape)
					shape.mHasShapeAspects.Add(this);
				else if (value is IfcRepresentationMap map)
					map.mHasShapeAspects.Add(this);
			}
		}
		/// <summary>
		/// Removes this aspect from the HasShapeAspects of whichever of the two owner kinds
		/// currently holds it.
		/// </summary>
		private void removeFromShape()
		{
			if (mPartOfProductDefinitionShape is IfcProductDefinitionShape shape)
				shape.mHasShapeAspects.Remove(this);
			else if (mPartOfProductDefinitionShape is IfcRepresentationMap map)
				map.mHasShapeAspects.Remove(this);
		}

		internal IfcShapeAspect() : base() { }
		internal IfcShapeAspect(DatabaseIfc db, IfcShapeAspect a, DuplicateOptions options) : base(db, a)
		{
			// Each shape model is duplicated through the factory and registered both ways by
			// addRepresentations.
			addRepresentations(a.mShapeRepresentations.Select(x => db.Factory.Duplicate(x, options)));
			mName = a.mName;
			mDescription = a.mDescription;
			mProductDefinitional = a.mProductDefinitional;
			// The owner is duplicated through a cast to BaseClassIfc and back, then assigned
			// through the property, which registers the copy.
			PartOfProductDefinitionShape = db.Factory.Duplicate(a.mPartOfProductDefinitionShape as BaseClassIfc, options) as IfcProductRepresentationSelect;
		}
		public IfcShapeAspect(IfcShapeModel representation) : base(representation.Database) { addRepresentations(new IfcShapeModel[] { representation }); }
		public IfcShapeAspect(IEnumerable<IfcShapeModel> representations) : base(representations.First().Database) { addRepresentations(representations); }
		/// <summary>
		/// Adds each model to this aspect and this aspect to the model's OfShapeAspect. Every
		/// constructor and reader uses it, so both sides stay in step.
		/// </summary>
		private void addRepresentations(IEnumerable<IfcShapeModel> representations)
		{
			foreach (IfcShapeModel m in representations)
			{
				mShapeRepresentations.Add(m);
				m.mOfShapeAspect.Add(this);
			}
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ShapeRepresentations", mShapeRepresentations.Cast<IBaseClassIfc>(), this, options);
			if (!string.IsNullOrEmpty(mName))
				obj["Name"] = mName;
			if (!string.IsNullOrEmpty(mDescription))
				obj["Description"] = mDescription;
			// Written by enum name. ReadXml and parseJObject parse it ignoring case, so the
			// lower-case XML form also reads back.
			obj["ProductDefinitional"] = mProductDefinitional.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			addRepresentations(GeometryStep.ParseJson<IfcShapeModel>(mDatabase, obj["ShapeRepresentations"]));
			mName = extractString(obj["Name"]);
			mDescription = extractString(obj["Description"]);
			if (obj["ProductDefinitional"] != null)
				Enum.TryParse(obj["ProductDefinitional"].Value<string>(), true, out mProductDefinitional);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ShapeRepresentations", mShapeRepresentations.Cast<IBaseClassIfc>(), this, processed);
			if (!string.IsNullOrEmpty(mName))
				xml.SetAttribute("Name", mName);
			if (!string.IsNullOrEmpty(mDescription))
				xml.SetAttribute("Description", mDescription);
			xml.SetAttribute("ProductDefinitional", mProductDefinitional.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			addRepresentations(GeometryStep.ReadXmlList<IfcShapeModel>(mDatabase, xml, "ShapeRepresentations"));
			if (xml.HasAttribute("Name"))
				mName = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				mDescription = xml.GetAttribute("Description");
			if (xml.HasAttribute("ProductDefinitional"))
				Enum.TryParse(xml.GetAttribute("ProductDefinitional"), true, out mProductDefinitional);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Attribute order: representation links, name, description, the logical value, then
			// the owner link.
			return GeometryStep.Links(mShapeRepresentations) + "," + GeometryStep.Text(mName) + "," + GeometryStep.Text(mDescription) + "," + GeometryStep.Logical(mProductDefinitional) + "," + GeometryStep.Link(mPartOfProductDefinitionShape);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Representations are registered through addRepresentations, and the owner is assigned
			// through the property, matching the order of BuildStringSTEP.
			addRepresentations(GeometryStep.Links<IfcShapeModel>(str, ref pos, len, dictionary));
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mProductDefinitional = GeometryStep.ParseLogical(str, ref pos, len);
			PartOfProductDefinitionShape = GeometryStep.Link<IfcProductRepresentationSelect>(str, ref pos, len, dictionary);
		}
		protected override List<T> Extract<T>(Type type)
		{
			// The base results come first, followed by each shape model's results in list order.
			List<T> result = base.Extract<T>(type);
			foreach (IfcShapeModel m in mShapeRepresentations)
				result.AddRange(m.Extract<T>());
			return result;
		}
	}

	public partial class FactoryIfc
	{
		/// <summary>
		/// Caches one geometric context per identifier for this factory, so repeated requests
		/// return the same object.
		/// </summary>
		private Dictionary<IfcGeometricRepresentationContext.GeometricContextIdentifier, IfcGeometricRepresentationContext> mContexts = new Dictionary<IfcGeometricRepresentationContext.GeometricContextIdentifier, IfcGeometricRepresentationContext>();
		/// <summary>
		/// Caches one subcontext per identifier. Each subcontext is a child of the cached Model
		/// context.
		/// </summary>
		private Dictionary<IfcGeometricRepresentationSubContext.SubContextIdentifier, IfcGeometricRepresentationSubContext> mSubContexts = new Dictionary<IfcGeometricRepresentationSubContext.SubContextIdentifier, IfcGeometricRepresentationSubContext>();
		/// <summary>
		/// The 3D model context of the database (2D for the plan), made once.
		/// </summary>
		public IfcGeometricRepresentationContext GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier identifier)
		{
			IfcGeometricRepresentationContext result = null;
			// On a cache miss, Plan gives a 2D context and Model or NotDefined gives a 3D one.
			// Precision comes from the database tolerance, and ContextType is set to the
			// identifier name, such as "Model".
			if (!mContexts.TryGetValue(identifier, out result))
			{
				result = new IfcGeometricRepresentationContext(mDatabase, identifier == IfcGeometricRepresentationContext.GeometricContextIdentifier.Plan ? 2 : 3, mDatabase.Tolerance) { ContextType = identifier.ToString() };
				mContexts[identifier] = result;
			}
			return result;
		}
		/// <summary>
		/// The subcontext of the model context with the given identifier, made once.
		/// </summary>
		public IfcGeometricRepresentationSubContext SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier identifier)
		{
			IfcGeometricRepresentationSubContext result = null;
			if (!mSubContexts.TryGetValue(identifier, out result))
			{
				// The parent is always the Model context, created first if needed. For example,
				// the first call with Axis creates the 3D Model context and then a subcontext with
				// identifier "Axis", view MODEL_VIEW and type "Model" copied from the parent.
				result = new IfcGeometricRepresentationSubContext(GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model), identifier);
				mSubContexts[identifier] = result;
			}
			return result;
		}
	}
}
