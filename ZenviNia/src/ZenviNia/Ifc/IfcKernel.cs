using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// The release in which an IFC class first appears.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class VersionAddedAttribute : Attribute
	{
		public ReleaseVersion Release { get; }
		/// <summary>
		/// The release is fixed when the attribute is built and has no setter, so each class
		/// carries exactly the one release it is tagged with, as IfcProjectLibrary and
		/// IfcRelDeclares are tagged IFC4 below.
		/// </summary>
		public VersionAddedAttribute(ReleaseVersion release) { Release = release; }
	}
	/// <summary>
	/// The text of an include or exclude filter of the import options, as it was given.
	/// </summary>
	public class ApplicableFilter
	{
		/// <summary>
		/// Starts as an empty string, but the constructor stores the filter text exactly as given,
		/// null included, with no trimming or parsing.
		/// </summary>
		internal string mName = "";
		public string Name { get { return mName; } }
		/// <summary>
		/// Returns the same stored text as Name; both getters read the one field.
		/// </summary>
		public string ubo { get { return mName; } }
		public ApplicableFilter(string filter) { mName = filter; }
	}
	/// <summary>
	/// The names of attributes as they are written to XML and shown in the tree.
	/// </summary>
	internal static class labels
	{
		/// <summary>
		/// Each constant's text is the same as its identifier, so the names used in code and the
		/// names written out cannot drift apart.
		/// </summary>
		internal const string Directrix = "Directrix", Radius = "Radius", InnerRadius = "InnerRadius", StartParam = "StartParam", EndParam = "EndParam", EndSweptArea = "EndSweptArea";
	}
	internal static class StandardHelper
	{
		/// <summary>
		/// The representation identifier of a body shape, kept as a single constant.
		/// </summary>
		internal const string gcRepresentationBody = "Body";
	}
	public interface IfcDefinitionSelect : IBaseClassIfc { } // IfcObjectDefinition, IfcPropertyDefinition
	/// <summary>
	/// Only this select asks for GlobalId, so code holding an IfcProductSelect can read the
	/// identifier without knowing whether it has a product or a type product.
	/// </summary>
	public interface IfcProductSelect : IBaseClassIfc { string GlobalId { get; } } // IfcProduct, IfcTypeProduct
	public interface IfcProcessSelect : IBaseClassIfc { } // IfcProcess, IfcTypeProcess
	public interface IfcResourceSelect : IBaseClassIfc { } // IfcResource, IfcTypeResource

	/// <summary>
	/// The kernel schema: object definitions, objects, contexts, type objects and the relationships
	/// that tie them together. Each relationship keeps the inverse lists of the objects it relates.
	/// </summary>
	[Serializable]
	public abstract partial class IfcObjectDefinition : IfcRoot, IfcDefinitionSelect
	{
		/// <summary>
		/// The inverse lists and links below are mostly filled by the relationship classes, through
		/// their setters and collection-changed handlers; this class reads them and removes itself
		/// from them when disposed.
		/// </summary>
		internal SET<IfcRelAssigns> mHasAssignments = new SET<IfcRelAssigns>();
		/// <summary>
		/// At most one nesting relationship holds this object; joining another one takes the object
		/// out of the previous list through the IfcRelNests handler.
		/// </summary>
		internal IfcRelNests mNests = null;
		internal SET<IfcRelNests> mIsNestedBy = new SET<IfcRelNests>();
		/// <summary>
		/// Pointed at a declaration by the IfcRelDeclares handler when this definition joins its
		/// RelatedDefinitions, and cleared when it leaves, if it still points there.
		/// </summary>
		internal IfcRelDeclares mHasContext = null;
		internal SET<IfcRelAggregates> mIsDecomposedBy = new SET<IfcRelAggregates>();
		/// <summary>
		/// At most one aggregation holds this object as a part; the IfcRelAggregates handler moves
		/// the object out of any earlier whole before pointing this field at the new one.
		/// </summary>
		internal IfcRelAggregates mDecomposes = null;
		internal SET<IfcRelAssociates> mHasAssociations = new SET<IfcRelAssociates>();

		public SET<IfcRelAssigns> HasAssignments { get { return mHasAssignments; } }
		/// <summary>
		/// The systems the object is assigned to, in the order of its assignments.
		/// </summary>
		internal IEnumerable<IfcSystem> AssignedSystems() { return mHasAssignments.OfType<IfcRelAssignsToGroup>().Select(x => x.RelatingGroup).OfType<IfcSystem>(); }
		/// <summary>
		/// Removing the object from the old relationship first lets that relationship's handler
		/// clear mNests; when the object is then added to the new list, the handler finds mNests
		/// already pointing there and leaves it. Null only detaches.
		/// </summary>
		public IfcRelNests Nests { get { return mNests; } set { if (mNests != null) mNests.mRelatedObjects.Remove(this); mNests = value; if (value != null && !value.mRelatedObjects.Contains(this)) value.mRelatedObjects.Add(this); } }
		public SET<IfcRelNests> IsNestedBy { get { return mIsNestedBy; } }
		public IfcRelDeclares HasContext { get { return mHasContext; } }
		public SET<IfcRelAggregates> IsDecomposedBy { get { return mIsDecomposedBy; } }
		/// <summary>
		/// Works as Nests does: the old whole loses this part before the field changes, and the
		/// Contains check stops the part from being listed twice in the new aggregation.
		/// </summary>
		public IfcRelAggregates Decomposes { get { return mDecomposes; } set { if (mDecomposes != null) mDecomposes.mRelatedObjects.Remove(this); mDecomposes = value; if (value != null && !value.mRelatedObjects.Contains(this)) value.mRelatedObjects.Add(this); } }
		/// <summary>
		/// Reads the same field as Decomposes without offering the setter's relinking.
		/// </summary>
		internal IfcRelAggregates ParentAggregation { get { return mDecomposes; } }
		public SET<IfcRelAssociates> HasAssociations { get { return mHasAssociations; } }
		public override ZenviNia.Forms.TreeNodeBaseIfc RequestRootNode(ZenviNia.Forms.TreeNodeBaseIfc node, bool expand, string prefix)
		{
			// A definition that has aggregated or nested children is expanded whatever the caller
			// asks; otherwise the caller's flag passes through.
			return base.RequestRootNode(node, expand || mIsNestedBy.Count > 0 || mIsDecomposedBy.Count > 0, prefix);
		}
		/// <summary>
		/// The objects this one is decomposed into are shown under it, the objects nested in it under
		/// a node of their own.
		/// </summary>
		public override void RequestNodes(Eto.Forms.TreeGridView treeView, ZenviNia.Forms.TreeNodeBaseIfc node)
		{
			base.RequestNodes(treeView, node);
			// Parts of every aggregation of this object become direct children of the node, with
			// an empty prefix.
			addNodes(mIsDecomposedBy.SelectMany(x => x.RelatedObjects), "", node);
			// Nested objects are gathered across all nesting relationships into one list so they
			// can share one group node; with none, no group node is added.
			List<BaseClassIfc> nested = mIsNestedBy.SelectMany(x => x.RelatedObjects).OfType<BaseClassIfc>().ToList();
			if (nested.Count > 0)
				addGroupNode(new NestedReference(nested), node);
		}
		/// <summary>
		/// Selects in tree the node of the product with the GlobalId filter, expanding the nodes
		/// of the definitions that hold it on the way down from this definition's node.
		/// </summary>
		internal void SelectInTree(ZenviNia.Forms.TreeViewStrategyIfc tree, string filter)
		{
			// The walk starts only at a root item of the tree whose data is this definition; if
			// none matches, node stays null and nothing is selected.
			ZenviNia.Forms.TreeNodeBaseIfc node = tree.RootItems.OfType<ZenviNia.Forms.TreeNodeBaseIfc>().FirstOrDefault(x => x.DataItem == this);
			// Each pass either selects the product and stops, or expands the node and steps down
			// to the first child whose definition holds the product; the walk ends when no child
			// holds it.
			while (node != null)
			{
				// The GlobalId comparison is case-sensitive; a product node whose id differs is
				// treated as a container on the way down.
				if (node.DataItem is IfcProduct product && string.Compare(product.GlobalId, filter) == 0)
				{
					tree.SelectedNode = node;
					return;
				}
				// The node is expanded before its children are searched, so the branch leading to
				// the product is opened level by level.
				node.ExpandNode();
				// FindProduct searches aggregated, nested and contained objects recursively below
				// each child, so each step may walk a whole subtree before a match is found.
				node = node.Children.OfType<ZenviNia.Forms.TreeNodeBaseIfc>().FirstOrDefault(x => x.DataItem is IfcObjectDefinition o && o.FindProduct(filter) != null);
			}
		}
		/// <summary>
		/// Writes a copy of the definition in a new database to path: on its own where single,
		/// else with what it holds.
		/// </summary>
		internal bool WriteToFile(string path, bool single)
		{
			// The new database is made from this definition's database; the copy is built there by
			// that database's factory.
			DatabaseIfc db = new DatabaseIfc(mDatabase);
			// With single, DuplicateDownstream is false and the aggregated and nested objects
			// below stay behind; otherwise they are copied too, as the duplicating constructor
			// below handles.
			db.Factory.Duplicate(this, new DuplicateOptions(db.Tolerance) { DuplicateDownstream = !single });
			// The result is whatever WriteFile reports for the path.
			return db.WriteFile(path);
		}
		/// <summary>
		/// The elements below the definition that dispatch accepts, each copied (with its hosts) into
		/// a new database for the key that value gives it: the models as STEP text, one for each key
		/// in the order the keys first come.
		/// </summary>
		internal List<string> DispatchElements(Func<IfcElement, string> value, Func<IfcElement, bool> dispatch)
		{
			// One database per key, made the first time a key is met.
			Dictionary<string, DatabaseIfc> models = new Dictionary<string, DatabaseIfc>();
			List<string> keys = new List<string>();
			// Extract follows aggregation down (and, for objects, their property sets), so
			// elements at any depth below this definition are visited.
			foreach (IfcElement element in Extract<IfcElement>())
			{
				if (!dispatch(element))
					continue;
				// value is called only for elements that dispatch accepts. E.g. accepted elements
				// giving keys A, B, A yield two databases: A holding the first and third element,
				// B the second, and the result lists A then B.
				string key = value(element);
				if (!models.TryGetValue(key, out DatabaseIfc db))
				{
					db = new DatabaseIfc(mDatabase);
					models.Add(key, db);
					keys.Add(key);
				}
				// DuplicateDownstream false keeps each copy free of what is aggregated or nested
				// below the element.
				db.Factory.Duplicate(element, new DuplicateOptions(db.Tolerance) { DuplicateDownstream = false });
			}
			// The keys list, not the dictionary, fixes the order of the result; each database is
			// serialised to STEP text.
			return keys.ConvertAll(x => models[x].ToString(FormatIfcSerialization.STEP));
		}

		protected IfcObjectDefinition() : base() { }
		protected IfcObjectDefinition(DatabaseIfc db) : base(db) { }
		protected IfcObjectDefinition(DatabaseIfc db, IfcObjectDefinition o, DuplicateOptions options) : base(db, o, options)
		{
			// Associations (materials, classifications, documents) follow the copy; the
			// relationship is shared when the associated resource is already mapped.
			foreach (IfcRelAssociates associates in o.mHasAssociations)
			{
				// DuplicateDownstream false keeps the association's other related objects out of
				// the new database; adding this copy to RelatedObjects sets its HasAssociations
				// through the relationship's handler.
				IfcRelAssociates dup = db.Factory.Duplicate(associates, new DuplicateOptions(options) { DuplicateDownstream = false });
				dup.RelatedObjects.Add(this);
			}
			// With its host, the object is aggregated by (or nested in) the copy of the object it is part of.
			if (options.DuplicateHost && o.mDecomposes != null && o.mDecomposes.RelatingObject != null)
				db.Factory.Duplicate(o.mDecomposes.RelatingObject, new DuplicateOptions(options) { DuplicateDownstream = false }).AddAggregated(this);
			// For nesting the relationship itself is duplicated without downstream, which brings
			// its relating object but none of the other nested objects; this copy then joins its
			// list.
			if (options.DuplicateHost && o.mNests != null)
				db.Factory.Duplicate(o.mNests, new DuplicateOptions(options) { DuplicateDownstream = false }).RelatedObjects.Add(this);
			// Downstream, the objects aggregated and nested below come with the copy.
			if (options.DuplicateDownstream)
			{
				// Duplicating each relationship brings its parts, each made with DuplicateHost
				// false (see the relationship constructors), so a part does not try to duplicate
				// this object again as its host.
				foreach (IfcRelAggregates aggregates in o.mIsDecomposedBy)
					db.Factory.Duplicate(aggregates, options);
				foreach (IfcRelNests nests in o.mIsNestedBy)
					db.Factory.Duplicate(nests, options);
			}
		}

		/// <summary>
		/// The object leaves the relationships that hold it; those of the objects aggregated and
		/// nested below it are disposed (with those objects when children).
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// Leaving through mRelatedObjects fires each relationship's handler, which clears the
			// matching link on this object.
			if (mDecomposes != null)
				mDecomposes.mRelatedObjects.Remove(this);
			if (mNests != null)
				mNests.mRelatedObjects.Remove(this);
			// ToList takes a snapshot because each Remove fires a handler that removes the
			// relationship from mHasAssociations while it is being walked; the same holds for the
			// assignments below.
			foreach (IfcRelAssociates associates in mHasAssociations.ToList())
				associates.mRelatedObjects.Remove(this);
			foreach (IfcRelAssigns assigns in mHasAssignments.ToList())
				assigns.mRelatedObjects.Remove(this);
			// The relationships below are disposed rather than left: with children the parts are
			// disposed too, without it they are only detached (see
			// IfcRelAggregates.DisposeWorker).
			foreach (IfcRelAggregates aggregates in mIsDecomposedBy.ToList())
				aggregates.Dispose(children);
			foreach (IfcRelNests nests in mIsNestedBy.ToList())
				nests.Dispose(children);
			// Base cleanup runs last, after every relationship link of this object has been
			// undone.
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// The kind (PredefinedType) of the objects and types that have one, in ifcJSON and ifcXML.
		/// </summary>
		private System.Reflection.FieldInfo predefinedType() { return GetType().GetField("mPredefinedType", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic); }
		/// <summary>
		/// The field is found by reflection on the runtime class, public or not, so any subclass
		/// with a field named mPredefinedType takes part; classes without it get null and every
		/// caller here checks for that.
		/// </summary>
		private void setPredefinedType(System.Reflection.FieldInfo field, string value)
		{
			// The enum name is matched ignoring case, so "solidwall" sets SOLIDWALL; text naming
			// no value, null included, leaves the field as it was instead of letting Enum.Parse
			// throw.
			string name = Enum.GetNames(field.FieldType).FirstOrDefault(x => string.Compare(x, value, true) == 0);
			if (name != null)
				field.SetValue(this, Enum.Parse(field.FieldType, name));
		}
		/// <summary>
		/// The kind (PredefinedType) as text, the ObjectType when it is USERDEFINED. With fromType,
		/// an object whose own kind is NOTDEFINED (or that has none) gives that of its type.
		/// </summary>
		internal string GetPredefinedType(bool fromType)
		{
			System.Reflection.FieldInfo field = predefinedType();
			// The enum value's name is the starting result; classes without the field start from
			// the empty string.
			string result = field == null ? "" : field.GetValue(this).ToString();
			IfcObject obj = this as IfcObject;
			// E.g. an object whose kind is USERDEFINED and whose ObjectType is "Ramp" gives
			// "Ramp"; with an empty ObjectType it gives "USERDEFINED".
			if (obj != null && string.Compare(result, "USERDEFINED") == 0 && !string.IsNullOrEmpty(obj.ObjectType))
				return obj.ObjectType;
			// E.g. an occurrence with NOTDEFINED, typed by a type whose kind is SOLIDWALL, gives
			// SOLIDWALL when fromType is true and NOTDEFINED when it is false. Type objects are
			// not IfcObject, so this branch never applies to them.
			if (fromType && obj != null && (field == null || string.Compare(result, "NOTDEFINED") == 0) && obj.RelatingType() != null)
			{
				// The type is asked without fromType; a type's USERDEFINED kind is returned as the
				// text USERDEFINED.
				string typeResult = obj.RelatingType().GetPredefinedType(false);
				if (!string.IsNullOrEmpty(typeResult))
					return typeResult;
			}
			return result;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Written whenever the class has the field, NOTDEFINED included.
			System.Reflection.FieldInfo field = predefinedType();
			if (field != null)
				obj["PredefinedType"] = field.GetValue(this).ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The text from extractString goes through the case-insensitive match; text that
			// matches no name keeps the current value.
			System.Reflection.FieldInfo field = predefinedType();
			if (field != null)
				setPredefinedType(field, extractString(obj["PredefinedType"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Written as the enum name, the same text the JSON writer uses.
			System.Reflection.FieldInfo field = predefinedType();
			if (field != null)
				xml.SetAttribute("PredefinedType", field.GetValue(this).ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Without the attribute the field keeps the value it was constructed with.
			System.Reflection.FieldInfo field = predefinedType();
			if (field != null && xml.HasAttribute("PredefinedType"))
				setPredefinedType(field, xml.GetAttribute("PredefinedType"));
		}
		/// <summary>
		/// With what the objects aggregated below this one hold.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			// The base results come first, then each aggregated part's own results, recursively,
			// so deeper parts follow their whole; nested objects are not walked here.
			List<T> result = base.Extract<T>(type);
			foreach (IfcObjectDefinition o in mIsDecomposedBy.SelectMany(x => x.RelatedObjects))
				result.AddRange(o.Extract<T>());
			return result;
		}
		/// <summary>
		/// The first aggregation of this object takes every aggregated child; one is created when
		/// there is none. A child already aggregated elsewhere is moved here.
		/// </summary>
		public bool AddAggregated(IfcObjectDefinition child)
		{
			// Null and the object itself are refused with false, as a whole cannot be its own
			// part.
			if (child == null || child == this)
				return false;
			// Only the first aggregation of this object ever grows; any further aggregations are
			// left as they are.
			if (mIsDecomposedBy.Count == 0)
			{
				// The constructor sets RelatingObject, which lists the relationship in
				// mIsDecomposedBy, and adds the child, whose handler takes it out of any earlier
				// whole.
				new IfcRelAggregates(this, child);
				return true;
			}
			IfcRelAggregates rel = mIsDecomposedBy.First();
			// Only the first aggregation is checked; a child already there returns false and
			// nothing changes.
			if (rel.mRelatedObjects.Contains(child))
				return false;
			rel.RelatedObjects.Add(child);
			return true;
		}
		/// <summary>
		/// Same rules as AddAggregated, for nesting: null or self is refused, the first nesting
		/// grows, and a new child goes to the end of its ordered list.
		/// </summary>
		public bool AddNested(IfcObjectDefinition child)
		{
			if (child == null || child == this)
				return false;
			if (mIsNestedBy.Count == 0)
			{
				new IfcRelNests(this, child);
				return true;
			}
			IfcRelNests rel = mIsNestedBy.First();
			if (rel.mRelatedObjects.Contains(child))
				return false;
			rel.RelatedObjects.Add(child);
			return true;
		}
		/// <summary>
		/// The material association is shared with other objects of the same material; the
		/// previous material association of this object is dropped.
		/// </summary>
		public void SetMaterial(IfcMaterialSelect material)
		{
			// Every material association of this object is left, not just the first; the snapshot
			// is needed because each Remove updates mHasAssociations through the handler. The
			// relationships stay, with their other objects.
			foreach (IfcRelAssociatesMaterial rel in mHasAssociations.OfType<IfcRelAssociatesMaterial>().ToList())
				rel.RelatedObjects.Remove(this);
			// A new material association is made for this object alone; null only clears.
			if (material != null)
				new IfcRelAssociatesMaterial(material, this);
		}
		public IfcMaterialSelect MaterialSelect
		{
			// With several material associations, only the first one's material is returned.
			get { IfcRelAssociatesMaterial rel = mHasAssociations.OfType<IfcRelAssociatesMaterial>().FirstOrDefault(); return rel == null ? null : rel.RelatingMaterial; }
			set { SetMaterial(value); }
		}
		public void AddMaterial(IfcMaterialSelect material)
		{
			// Unlike SetMaterial this keeps existing material associations, so an object can hold
			// several, of which MaterialSelect reports only the first.
			new IfcRelAssociatesMaterial(material, this);
		}
		/// <summary>
		/// The body of each product of this object (itself and what decomposes it) is clipped by
		/// the planes (as half spaces, in the coordinates of its placement): each takes away what
		/// lies on the side its normal points to. Null where there is no body to clip, else this
		/// object.
		/// </summary>
		internal IfcObjectDefinition trimByHalfSpaces(List<Plane> planes, double tol)
		{
			// Becomes true as soon as any item of any product is replaced.
			bool trimmed = false;
			foreach (IfcProduct product in Extract<IfcProduct>())
			{
				// Products without a representation, or whose representation gives no body shape,
				// are skipped.
				IfcShapeModel body = product.Representation == null ? null : product.Representation.bodyShape();
				Transform inverse;
				// The planes come in world coordinates; the inverse of the placement brings them
				// into the product's own frame. A placement that cannot be inverted skips the
				// product.
				if (body == null || !product.PlacementTransform().TryGetInverse(out inverse))
					continue;
				// Only items that can be Boolean operands are trimmed; ToList is needed because
				// the body's items are replaced while they are walked.
				foreach (IfcBooleanOperand item in body.Items.OfType<IfcBooleanOperand>().ToList())
				{
					IfcBooleanOperand operand = item;
					// Planes are applied in turn, each result wrapping the previous one: with two
					// planes a swept solid becomes a clipping result of a clipping result.
					foreach (Plane plane in planes)
					{
						// Plane is a value type, so transforming local leaves the caller's plane
						// untouched for the next product.
						Plane local = plane;
						local.Transform(inverse);
						IfcHalfSpaceSolid halfSpace = new IfcHalfSpaceSolid(mDatabase, local, false);
						// A clipping result takes a swept solid or a clipping result as its first operand.
						if (operand is IfcSweptAreaSolid || operand is IfcSweptDiskSolid || operand is IfcBooleanClippingResult)
							operand = new IfcBooleanClippingResult(operand, halfSpace);
						else
							operand = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, operand, halfSpace);
					}
					// The original item is taken out of the body and the trimmed result put in its
					// place in the item collection.
					body.Items.Remove(item as IfcRepresentationItem);
					body.Items.Add(operand as IfcRepresentationItem);
					trimmed = true;
				}
			}
			// Null tells the caller nothing was trimmed; one trimmed item anywhere below makes the
			// call return this object.
			return trimmed ? this : null;
		}

		#region Rhino generation
		/// <summary>
		/// What is made in a Rhino document from IFC objects: the document and layer that receive
		/// the objects, and the geometry already generated, shared between objects.
		/// </summary>
		public class RhinoFactory
		{
			internal RhinoDoc mDoc = null;
			internal Layer mLayer = null;
			/// <summary>
			/// Shared by everything made through this factory; getIndex passes it to each item's
			/// geometry generation.
			/// </summary>
			internal IfcProduct.GeometryCache mGeometryCache = new IfcProduct.GeometryCache();
			public IfcProduct.GeometryCache GeometryCache { get { return mGeometryCache; } }
			public RhinoFactory(RhinoDoc doc, Layer layer) { mDoc = doc; mLayer = layer; }
			/// <summary>
			/// The material of the surface style of the style assignment (a document material of
			/// the style's name and colour, made once) is given to the attributes.
			/// </summary>
			internal void setStyle(IfcStyleAssignmentSelect style, ObjectAttributes attributes)
			{
				// Accepts a surface style directly or a presentation style assignment, whose first
				// surface style is used; any other kind of style leaves the attributes unchanged.
				IfcSurfaceStyle surfaceStyle = style as IfcSurfaceStyle;
				IfcPresentationStyleAssignment assignment = style as IfcPresentationStyleAssignment;
				if (surfaceStyle == null && assignment != null)
					surfaceStyle = assignment.Styles.OfType<IfcSurfaceStyle>().FirstOrDefault();
				// Only the first shading style counts; without shading or a surface colour nothing
				// is set.
				IfcSurfaceStyleShading shading = surfaceStyle == null ? null : surfaceStyle.Styles.OfType<IfcSurfaceStyleShading>().FirstOrDefault();
				if (shading == null || shading.SurfaceColour == null)
					return;
				// An unnamed style is named from its class and step id, e.g. "IfcSurfaceStyle 42",
				// so unnamed styles do not share a material.
				string name = string.IsNullOrEmpty(surfaceStyle.Name) ? surfaceStyle.StepClassName + " " + surfaceStyle.StepId : surfaceStyle.Name;
				// The material is looked up by name; a material found is reused as it is, so the
				// first style of a given name fixes the colour for all later ones.
				int index = mDoc.Materials.Find(name, true);
				if (index < 0)
				{
					Material material = new Material() { Name = name, DiffuseColor = shading.SurfaceColour.Colour };
					// Transparency is copied only when the style gives one; NaN marks it unset.
					if (!double.IsNaN(shading.Transparency))
						material.Transparency = shading.Transparency;
					index = mDoc.Materials.Add(material);
				}
				attributes.MaterialIndex = index;
				// MaterialFromObject makes the object use the material index set here.
				attributes.MaterialSource = ObjectMaterialSource.MaterialFromObject;
			}
			/// <summary>
			/// Keyed by the map's StepId and holding the document's block index, or -1 for a map
			/// that gave no geometry, so a failing map is not generated again.
			/// </summary>
			private Dictionary<int, int> mMapDefinitions = new Dictionary<int, int>();
			/// <summary>
			/// The index of the block definition of the representation map in the document, made
			/// from its items the first time; -1 when the map gives no geometry.
			/// </summary>
			internal int getIndex(IfcRepresentationMap map, RhinoGenerateOptions options)
			{
				int index;
				// A cached -1 is returned at once, like a real index.
				if (mMapDefinitions.TryGetValue(map.StepId, out index))
					return index;
				List<GeometryBase> geometry = new List<GeometryBase>();
				List<IfcRepresentationItem> failed = new List<IfcRepresentationItem>();
				IfcShapeModel representation = map.MappedRepresentation;
				if (representation != null)
				{
					foreach (IfcRepresentationItem item in representation.Items)
					{
						// Items that give null add nothing; the block is made from whatever the
						// other items give.
						List<GeometryBase> itemGeometry = item.GenerateGeometry(options.GeometryOptions, mGeometryCache, ref failed);
						if (itemGeometry != null)
							geometry.AddRange(itemGeometry);
					}
				}
				// The block is named from the map's class and step id, e.g. "IfcRepresentationMap
				// 17", and based at the origin, each geometry with default attributes; with no
				// geometry no block is made and -1 is used.
				index = geometry.Count == 0 ? -1 : mDoc.InstanceDefinitions.Add(map.StepClassName + " " + map.StepId, "", Point3d.Origin, geometry, geometry.Select(x => new ObjectAttributes()));
				// Stored before returning, so the next call for the same map is answered from the
				// cache.
				mMapDefinitions[map.StepId] = index;
				return index;
			}
		}
		/// <summary>
		/// How IFC objects become Rhino objects: the geometry options, layers, blocks, assemblies,
		/// user text and the filters of the classes taken or left out.
		/// </summary>
		public class RhinoGenerateOptions
		{
			public enum LayerGeneration { HierarchyIfc, PresentationLayers };
			public enum RepMapsAsBlocks { Never, MultipleUses, Always };
			/// <summary>
			/// Default is the only mode, so AssemblyCreationMode has one possible value.
			/// </summary>
			public enum AssemblyMode { Default };

			/// <summary>
			/// Null until a constructor sets it; both main constructors take the geometry options
			/// first.
			/// </summary>
			public IfcRepresentationItem.GeometryGenerateOptions GeometryOptions = null;
			public IFormatProvider FormatProvider = null;
			public LayerGeneration LayerMode = LayerGeneration.HierarchyIfc;
			public RepMapsAsBlocks RepresentationMapsAsBlocks = RepMapsAsBlocks.MultipleUses;
			public AssemblyMode AssemblyCreationMode = AssemblyMode.Default;
			/// <summary>
			/// SaveGlobalIdToLayer starts true, the other three flags on this line false.
			/// </summary>
			public bool MaterialsFromPresentationStyle = false, LocalCoordinatesProjectedOrSite = false, LayersForSpaces = false, SaveGlobalIdToLayer = true;
			/// <summary>
			/// PrefixUserTextPropertySetName starts true, the other three flags on this line false.
			/// </summary>
			public bool UserTextFromProperties = false, PrefixUserTextPropertySetName = true, GroupAggregatedElements = false, MechanicalFastenersAsPoints = false;
			/// <summary>
			/// Both filters start null; an ApplicableFilter holds only the filter text as given.
			/// </summary>
			public ApplicableFilter IncludedFilter = null, ExcludedFilter = null;
			/// <summary>
			/// The name of the file the objects come from, given to the layer they are made on.
			/// </summary>
			public string SourceFileName = "";

			public RhinoGenerateOptions(IfcRepresentationItem.GeometryGenerateOptions geometryOptions) { GeometryOptions = geometryOptions; }
			public RhinoGenerateOptions(IfcRepresentationItem.GeometryGenerateOptions geometryOptions, IFormatProvider formatProvider) : this(geometryOptions) { FormatProvider = formatProvider; }
			/// <summary>
			/// Copies every field one by one, so a field added to the class must be added here too
			/// or copies will lose it. Reference fields (geometry options, format provider,
			/// filters) are shared with the source, not cloned.
			/// </summary>
			public RhinoGenerateOptions(RhinoGenerateOptions options)
			{
				GeometryOptions = options.GeometryOptions;
				FormatProvider = options.FormatProvider;
				LayerMode = options.LayerMode;
				RepresentationMapsAsBlocks = options.RepresentationMapsAsBlocks;
				AssemblyCreationMode = options.AssemblyCreationMode;
				MaterialsFromPresentationStyle = options.MaterialsFromPresentationStyle;
				LocalCoordinatesProjectedOrSite = options.LocalCoordinatesProjectedOrSite;
				LayersForSpaces = options.LayersForSpaces;
				SaveGlobalIdToLayer = options.SaveGlobalIdToLayer;
				UserTextFromProperties = options.UserTextFromProperties;
				PrefixUserTextPropertySetName = options.PrefixUserTextPropertySetName;
				GroupAggregatedElements = options.GroupAggregatedElements;
				MechanicalFastenersAsPoints = options.MechanicalFastenersAsPoints;
				IncludedFilter = options.IncludedFilter;
				ExcludedFilter = options.ExcludedFilter;
				SourceFileName = options.SourceFileName;
			}
		}
		#endregion

		#region Comparison and editing
		/// <summary>
		/// How two objects are compared: the tolerance of their dimensions and whether what they
		/// contain is compared too.
		/// </summary>
		internal class ComparisonOptions
		{
			internal double Tolerance = 0.0001;
			internal bool CompareContents = false;
			/// <summary>
			/// The only constructor sets both fields, replacing the initial tolerance and flag.
			/// </summary>
			internal ComparisonOptions(double tolerance, bool compareContents) { Tolerance = tolerance; CompareContents = compareContents; }
		}
		/// <summary>
		/// The same class, name, description and tolerance-equivalent attributes.
		/// </summary>
		internal virtual bool IsEquivalentTo(BaseClassIfc obj, ComparisonOptions op)
		{
			IfcObjectDefinition o = obj as IfcObjectDefinition;
			// Anything that is not an object definition is never equivalent; the tolerance
			// overload is asked first, and names only matter once it agrees.
			if (o == null || !IsEquivalentTo(obj, op.Tolerance))
				return false;
			// Name and Description are compared case-sensitively; two null names count as equal.
			return string.Compare(Name, o.Name) == 0 && string.Compare(Description, o.Description) == 0;
		}
		/// <summary>
		/// Takes the names of another object (a merge of objects that stand for the same thing).
		/// </summary>
		internal virtual void CopyProperties(IfcObjectDefinition obj)
		{
			// Only the two texts are taken here; subclasses that override the method decide what
			// else is copied.
			Name = obj.Name;
			Description = obj.Description;
		}
		/// <summary>
		/// The objects aggregated and nested below this one, and theirs, counted.
		/// </summary>
		internal virtual int CountContainedItems()
		{
			int count = 0;
			// Aggregated and nested objects are counted, each with everything below it; this
			// object itself is not counted and contained elements of spatial elements are not
			// walked. E.g. a whole with two parts, one of which has three nested objects, counts 2
			// + 3 = 5.
			foreach (IfcObjectDefinition o in mIsDecomposedBy.SelectMany(x => x.RelatedObjects).Concat(mIsNestedBy.SelectMany(x => x.RelatedObjects)))
				count += 1 + o.CountContainedItems();
			return count;
		}
		/// <summary>
		/// The product with this GlobalId: this object or one aggregated, nested or contained below.
		/// </summary>
		internal virtual IfcProduct FindProduct(string globalId)
		{
			// A product with the GlobalId is returned before anything below is searched; the
			// comparison is exact and case-sensitive.
			if (this is IfcProduct product && string.Compare(GlobalId, globalId) == 0)
				return product;
			// Only spatial elements add their contained elements; for other definitions the search
			// covers aggregation and nesting only.
			IEnumerable<IfcObjectDefinition> contained = this is IfcSpatialElement spatial ? spatial.mContainsElements.SelectMany(x => x.RelatedElements) : Enumerable.Empty<IfcObjectDefinition>();
			// Depth first, in the order aggregated, nested, contained; the first match found ends
			// the search.
			foreach (IfcObjectDefinition o in mIsDecomposedBy.SelectMany(x => x.RelatedObjects).Concat(mIsNestedBy.SelectMany(x => x.RelatedObjects)).Concat(contained))
			{
				IfcProduct result = o.FindProduct(globalId);
				if (result != null)
					return result;
			}
			return null;
		}
		/// <summary>
		/// Duplicates into db, with their hosts, the products below this one (and this one) whose
		/// body (else placement origin) lies inside the box (in the document's units) grown by tol;
		/// true when any does.
		/// </summary>
		internal bool DuplicateInsideBox(DatabaseIfc db, BoundingBox box, double tol)
		{
			bool found = false;
			// Everything below is tested first, recursively, so products inside are copied even
			// when this one is not.
			foreach (IfcObjectDefinition o in DecomposedIfcProducts())
				found = o.DuplicateInsideBox(db, box, tol) | found;
			IfcProduct product = this as IfcProduct;
			// Spatial elements are never copied on their own account, only the products inside
			// them.
			if (product == null || product is IfcSpatialElement)
				return found;
			// The box is in the document's units, the product in the database's.
			BoundingBox inflated = box;
			// Scaling by mScaleFromCAD divided by the database's ScaleSI brings the box into the
			// database's units before it is compared with the product.
			inflated.Transform(Transform.Scale(Point3d.Origin, ZenviNia.SolviFen.GGRhino.mScaleFromCAD / mDatabase.ScaleSI));
			// Inflated after scaling, so tol is taken in the database's units.
			inflated.Inflate(tol);
			// A null Brep (no body to make) falls back to testing the placement origin instead.
			Brep brep = product.GenerateBrep(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase), null);
			Point3d origin = Point3d.Origin;
			// The origin of the product's own frame, moved into world coordinates by its
			// placement.
			origin.Transform(product.PlacementTransform());
			// With a body, its whole bounding box must lie inside the grown box; a body reaching
			// beyond it leaves the product out.
			if (brep == null ? !inflated.Contains(origin) : !inflated.Contains(brep.GetBoundingBox(true)))
				return found;
			// DuplicateHost true brings the objects the product is part of along with it.
			db.Factory.Duplicate(product, new DuplicateOptions(db.Tolerance) { DuplicateHost = true });
			return true;
		}
		/// <summary>
		/// The property set of the name that defines this object; null when there is none.
		/// </summary>
		public virtual IfcPropertySetDefinition FindPropertySet(string name) { return null; }
		/// <summary>
		/// The property of the name in the property sets that define this object; null when there is
		/// none.
		/// </summary>
		public IfcProperty FindProperty(string name)
		{
			// The order of propertySets decides which set wins: for objects their own sets come
			// before their type's, so an occurrence's property hides the type's property of the
			// same name.
			foreach (IfcPropertySet pset in propertySets().OfType<IfcPropertySet>())
			{
				IfcProperty property = pset.FindProperty(name);
				if (property != null)
					return property;
			}
			return null;
		}
		/// <summary>
		/// The quantity of the name in the quantity sets that define this object; null when there is
		/// none.
		/// </summary>
		public IfcPhysicalQuantity FindQuantity(string name)
		{
			foreach (IfcElementQuantity quantities in propertySets().OfType<IfcElementQuantity>())
			{
				// The quantity set's indexer looks the name up; null moves on to the next set.
				IfcPhysicalQuantity quantity = quantities[name];
				if (quantity != null)
					return quantity;
			}
			return null;
		}
		/// <summary>
		/// The base gives an empty list; IfcObject and IfcTypeObject give their own sets.
		/// </summary>
		internal virtual IEnumerable<IfcPropertySetDefinition> propertySets() { return new List<IfcPropertySetDefinition>(); }
		/// <summary>
		/// The products directly below this object: aggregated and nested, and those contained in
		/// it when it is a spatial element.
		/// </summary>
		public List<IfcProduct> DecomposedIfcProducts()
		{
			// Aggregated before nested; non-products among them are dropped.
			List<IfcProduct> products = mIsDecomposedBy.SelectMany(x => x.RelatedObjects).Concat(mIsNestedBy.SelectMany(x => x.RelatedObjects)).OfType<IfcProduct>().ToList();
			// Spatial elements add their contained elements after the aggregated and nested
			// products.
			if (this is IfcSpatialElement spatial)
				products.AddRange(spatial.ContainsElements.SelectMany(x => x.RelatedElements));
			return products;
		}
		/// <summary>
		/// The box in world coordinates of the shape of this object (when it is a product) and of
		/// the products below it; Empty when none has a shape.
		/// </summary>
		public BoundingBox GetBoundingBox(bool accurate)
		{
			// Starts Empty, so the first box united in sets the result.
			BoundingBox result = BoundingBox.Empty;
			IfcProduct product = this as IfcProduct;
			if (product != null && product.Representation != null)
			{
				// The representation's box is computed in the product's frame with the database
				// tolerance and then moved by the placement; if that transform fails the box is
				// left out.
				BoundingBox box = product.Representation.ComputeBoundingBox(accurate, mDatabase.Tolerance);
				if (box.IsValid && box.Transform(product.PlacementTransform()))
					result.Union(box);
			}
			// Calling GetBoundingBox on each part reaches parts at any depth.
			foreach (IfcProduct part in DecomposedIfcProducts())
				result.Union(part.GetBoundingBox(accurate));
			return result;
		}
		/// <summary>
		/// Drops the shapes of the objects below this one.
		/// </summary>
		internal virtual void ClearRepresentations()
		{
			// This level only recurses into aggregated parts; overrides clear their own shapes.
			// ToList takes the aggregations as they stand before any part is cleared.
			foreach (IfcObjectDefinition o in mIsDecomposedBy.ToList().SelectMany(x => x.RelatedObjects))
				o.ClearRepresentations();
		}
		/// <summary>
		/// The analysis model serving this object or the object it is part of; null when there is
		/// none.
		/// </summary>
		public virtual IfcStructuralAnalysisModel FindStructAnalysisModel(bool strict)
		{
			// strict stops the search at this object; otherwise the search climbs to the whole
			// this object is aggregated in and asks it without strict.
			if (strict || mDecomposes == null || mDecomposes.RelatingObject == null)
				return null;
			// In this class the climb itself finds nothing; a model is found only where a class
			// higher up overrides the method.
			return mDecomposes.RelatingObject.FindStructAnalysisModel(false);
		}
		/// <summary>
		/// The analysis model found for this object, else one made on the object it is part of.
		/// </summary>
		public virtual IfcStructuralAnalysisModel CreateOrFindStructAnalysisModel()
		{
			IfcStructuralAnalysisModel model = FindStructAnalysisModel(false);
			// A model found, or no whole to climb to, ends the search here.
			if (model != null || mDecomposes == null || mDecomposes.RelatingObject == null)
				return model;
			// Creation is left to an override further up; a chain of objects using only this
			// method ends with null.
			return mDecomposes.RelatingObject.CreateOrFindStructAnalysisModel();
		}
		/// <summary>
		/// The objects aggregated below an object merged from two versions (a, b); the spatial
		/// elements merge their contents.
		/// </summary>
		internal virtual void UpdateChildren(BaseClassIfc a, BaseClassIfc b) { }
		#endregion
	}

	[Serializable]
	public abstract partial class IfcObject : IfcObjectDefinition
	{
		/// <summary>
		/// Never null: the setter turns null into an empty string, and STEP writes an empty one as
		/// $.
		/// </summary>
		internal string mObjectType = "";
		/// <summary>
		/// At most one typing relationship; the IfcRelDefinesByType handler keeps it in step.
		/// </summary>
		internal IfcRelDefinesByType mIsTypedBy = null;
		internal SET<IfcRelDefinesByProperties> mIsDefinedBy = new SET<IfcRelDefinesByProperties>();

		public string ObjectType { get { return mObjectType; } set { mObjectType = value ?? ""; } }
		/// <summary>
		/// Same relinking as Nests: leaving the old relationship clears the field through its
		/// handler, and joining the new one finds it already set.
		/// </summary>
		public IfcRelDefinesByType IsTypedBy { get { return mIsTypedBy; } set { if (mIsTypedBy != null) mIsTypedBy.mRelatedObjects.Remove(this); mIsTypedBy = value; if (value != null && !value.mRelatedObjects.Contains(this)) value.mRelatedObjects.Add(this); } }
		public SET<IfcRelDefinesByProperties> IsDefinedBy { get { return mIsDefinedBy; } }
		/// <summary>
		/// Null when the object is untyped or its relationship has no type.
		/// </summary>
		public IfcTypeObject RelatingType() { return mIsTypedBy == null ? null : mIsTypedBy.RelatingType; }
		/// <summary>
		/// Prints the objects aggregated below this one on the command line, indented by level.
		/// </summary>
		internal void ShowDecomposition() { showDecomposition(this, ""); }
		private static void showDecomposition(IfcObjectDefinition o, string indent)
		{
			// Each level of aggregation adds two spaces to the indent; nesting is not followed.
			ggBasic.printMessage(indent + o.ToString());
			foreach (IfcObjectDefinition part in o.IsDecomposedBy.SelectMany(x => x.RelatedObjects))
				showDecomposition(part, indent + "  ");
		}

		protected IfcObject() : base() { }
		protected IfcObject(DatabaseIfc db) : base(db) { }
		protected IfcObject(DatabaseIfc db, IfcObject o, DuplicateOptions options) : base(db, o, options)
		{
			// ObjectType is copied as text.
			mObjectType = o.mObjectType;
			// The type comes with what it holds (as the object does); its typing relationship brings no
			// other occurrences.
			if (o.mIsTypedBy != null)
			{
				// The type is duplicated first, with the full options, so it brings what it holds.
				db.Factory.Duplicate(o.mIsTypedBy.RelatingType, options);
				// The typing relationship is duplicated without downstream, keeping the type's
				// other occurrences out; this copy joins it and the handler sets its IsTypedBy.
				db.Factory.Duplicate(o.mIsTypedBy, new DuplicateOptions(options) { DuplicateDownstream = false }).RelatedObjects.Add(this);
			}
			foreach (IfcRelDefinesByProperties rdp in o.mIsDefinedBy)
			{
				// Each property relationship comes without its other objects; its property sets
				// are duplicated with it (see its duplicating constructor), and this copy joins
				// it.
				IfcRelDefinesByProperties dup = db.Factory.Duplicate(rdp, new DuplicateOptions(options) { DuplicateDownstream = false });
				dup.RelatedObjects.Add(this);
			}
		}
		/// <summary>
		/// The object leaves its type and the property definitions of it.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// Setting IsTypedBy to null takes the object out of its typing relationship; the
			// relationship stays with the type.
			IsTypedBy = null;
			// Snapshot because each Remove fires a handler that edits mIsDefinedBy.
			foreach (IfcRelDefinesByProperties definesByProperties in mIsDefinedBy.ToList())
				definesByProperties.mRelatedObjects.Remove(this);
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// With what the property sets defining this object hold.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			// The property sets' own results follow those of the base class.
			foreach (IfcPropertySetDefinition pset in mIsDefinedBy.SelectMany(x => x.RelatingPropertyDefinition))
				result.AddRange(pset.Extract<T>());
			return result;
		}
		/// <summary>
		/// A type shares one typing relationship with all its occurrences; this object leaves its
		/// previous type first.
		/// </summary>
		public void setRelatingType(IfcTypeObject type)
		{
			if (type == null)
			{
				// Null unlinks the object from any type.
				IsTypedBy = null;
				return;
			}
			// Already typed by this same type: nothing changes.
			if (mIsTypedBy != null && mIsTypedBy.RelatingType == type)
				return;
			// The type's own relationship is reused, so all occurrences of a type share one; only
			// the first occurrence makes a new one, whose RelatingType setter stores it in the
			// type's mTypes for the next occurrence to find.
			if (type.mTypes != null)
				IsTypedBy = type.mTypes;
			else
				IsTypedBy = new IfcRelDefinesByType(this, type);
		}
		/// <summary>
		/// Property sets are shared through their defining relationship; one is created for a set
		/// not yet defining anything.
		/// </summary>
		public void AddPropertySet(IfcPropertySetDefinition pset)
		{
			// A relationship of this object that already holds the set ends the call, so the set
			// is not added twice.
			foreach (IfcRelDefinesByProperties rel in mIsDefinedBy)
				if (rel.RelatingPropertyDefinition.Contains(pset))
					return;
			// Otherwise a new relationship is made for this object, even when another object's
			// relationship already holds the set.
			new IfcRelDefinesByProperties(this, pset);
		}
		/// <summary>
		/// A copy of this object in a new database with the settings of this one (with what it
		/// holds when downstream), e.g. to measure its size.
		/// </summary>
		internal IfcObject CloneToNewDatabase(bool downstream)
		{
			DatabaseIfc db = new DatabaseIfc(mDatabase);
			// The downstream flag decides whether aggregated and nested objects below are copied
			// too.
			return db.Factory.Duplicate(this, new DuplicateOptions(db.Tolerance) { DuplicateDownstream = downstream });
		}
		/// <summary>
		/// The object's class and name with a size in kilobytes, for size summaries.
		/// </summary>
		internal string SizeSummary(int length) { return StepClassName + " " + Name + " " + (length / 1024.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " kB "; }
		/// <summary>
		/// The property set of the name defining this object, else (when inherited) its type's.
		/// </summary>
		public IfcPropertySetDefinition FindPropertySet(string name, bool inherited)
		{
			// The object's own sets are searched by exact, case-sensitive name; the first match in
			// relationship order wins.
			IfcPropertySetDefinition pset = mIsDefinedBy.SelectMany(x => x.RelatingPropertyDefinition).FirstOrDefault(x => string.Compare(x.Name, name) == 0);
			// Falls back to the type's sets only when nothing matched, inherited is true and a
			// type exists.
			if (pset != null || !inherited || mIsTypedBy == null || mIsTypedBy.RelatingType == null)
				return pset;
			return mIsTypedBy.RelatingType.FindPropertySet(name);
		}
		/// <summary>
		/// The one-argument form always looks at the type as well.
		/// </summary>
		public override IfcPropertySetDefinition FindPropertySet(string name) { return FindPropertySet(name, true); }
		/// <summary>
		/// The property sets defining this object, then those of its type.
		/// </summary>
		internal override IEnumerable<IfcPropertySetDefinition> propertySets()
		{
			IEnumerable<IfcPropertySetDefinition> psets = mIsDefinedBy.SelectMany(x => x.RelatingPropertyDefinition);
			// Evaluated lazily: own sets first, then the type's sets, read when enumerated.
			return mIsTypedBy == null || mIsTypedBy.RelatingType == null ? psets : psets.Concat(mIsTypedBy.RelatingType.propertySets());
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// ObjectType follows the attributes of the base class; empty becomes $, and "Ramp"
			// becomes ,'Ramp' after encoding.
			return base.BuildStringSTEP(release) + (string.IsNullOrEmpty(mObjectType) ? ",$" : ",'" + ParserSTEP.Encode(mObjectType) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read at the same position BuildStringSTEP writes it, so both must keep the same
			// order.
			mObjectType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// IFC4 context of a project or project library. IFC2x3 writes the project with the same
	/// attributes, directly below IfcObject.
	/// </summary>
	[Serializable]
	public abstract partial class IfcContext : IfcObject
	{
		internal string mLongName = "";
		internal string mPhase = "";
		/// <summary>
		/// Written as a list of step ids; an empty set is written as $.
		/// </summary>
		internal SET<IfcRepresentationContext> mRepresentationContexts = new SET<IfcRepresentationContext>();
		internal IfcUnitAssignment mUnitsInContext = null;
		/// <summary>
		/// Filled by the IfcRelDeclares RelatingContext setter.
		/// </summary>
		internal SET<IfcRelDeclares> mDeclares = new SET<IfcRelDeclares>();

		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }
		public string Phase { get { return mPhase; } set { mPhase = value ?? ""; } }
		public SET<IfcRepresentationContext> RepresentationContexts { get { return mRepresentationContexts; } }
		public IfcUnitAssignment UnitsInContext { get { return mUnitsInContext; } set { mUnitsInContext = value; } }
		public SET<IfcRelDeclares> Declares { get { return mDeclares; } }
		/// <summary>
		/// Reads the typed STEP entity instances (the last may lack its semicolon) into the database
		/// of the context; they refer to each other only.
		/// </summary>
		internal void ProcessInput(string text) { mDatabase.ReadSTEP(text.TrimEnd().EndsWith(";") ? text : text + ";"); }

		protected IfcContext() : base() { }
		protected IfcContext(DatabaseIfc db) : base(db) { }
		protected IfcContext(DatabaseIfc db, IfcContext c, DuplicateOptions options) : base(db, c, options)
		{
			// LongName and Phase are copied as text.
			mLongName = c.mLongName;
			mPhase = c.mPhase;
			// Each representation context is duplicated with the same options and the copy
			// returned by the factory is kept.
			foreach (IfcRepresentationContext context in c.mRepresentationContexts)
				mRepresentationContexts.Add(db.Factory.Duplicate(context, options));
			if (c.mUnitsInContext != null)
				mUnitsInContext = db.Factory.Duplicate(c.mUnitsInContext, options);
			// Declared definitions come only with downstream, through their declaring
			// relationships.
			if (options.DuplicateDownstream)
				foreach (IfcRelDeclares declares in c.mDeclares)
					db.Factory.Duplicate(declares, options);
		}
		/// <summary>
		/// The sizes of the spatial elements below the context that pass the filter, as text
		/// indented by level.
		/// </summary>
		public string SpatialSizeSummary(Func<IfcSpatialElement, bool> filter)
		{
			string str = "";
			// Only spatial elements aggregated directly under the context start the text, each at
			// level 0; BuildTreeText decides what lies below.
			foreach (IfcSpatialElement element in IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>())
				str += element.BuildTreeText(0, filter);
			return str;
		}
		/// <summary>
		/// A copy of the context and all that is aggregated below it in db, or (when null) in a new
		/// database of the model view with this one's tolerance and scale.
		/// </summary>
		internal IfcContext DuplicateContext(ModelView view, DuplicateOptions options, DatabaseIfc db)
		{
			// A new database is made from the model view and then takes this database's tolerance
			// and scale.
			if (db == null)
				db = new DatabaseIfc(view) { Tolerance = mDatabase.Tolerance, ScaleSI = mDatabase.ScaleSI };
			// Downstream is forced on whatever the given options say, so everything aggregated
			// below the context is copied.
			IfcContext context = db.Factory.Duplicate(this, new DuplicateOptions(options) { DuplicateDownstream = true });
			// Set after the copy is made, so the database's context is the duplicate whether or
			// not a constructor set it already.
			db.mContext = context;
			return context;
		}
		/// <summary>
		/// Declares a definition within this context, sharing the first declaring relationship.
		/// </summary>
		public void AddDeclared(IfcDefinitionSelect definition)
		{
			// The first declaration grows; other declaring relationships are left alone, and a
			// definition already in the first is not added twice.
			if (mDeclares.Count == 0)
				new IfcRelDeclares(this, definition);
			else if (!mDeclares.First().mRelatedDefinitions.Contains(definition))
				mDeclares.First().RelatedDefinitions.Add(definition);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Attributes follow those of IfcObject in the order LongName, Phase,
			// RepresentationContexts, UnitsInContext, each missing one as $. E.g. no long name,
			// phase "P1", contexts #5 and #6 and units #9 give ,$,'P1',(#5,#6),#9.
			return base.BuildStringSTEP(release) + (string.IsNullOrEmpty(mLongName) ? ",$" : ",'" + ParserSTEP.Encode(mLongName) + "'") +
				(string.IsNullOrEmpty(mPhase) ? ",$" : ",'" + ParserSTEP.Encode(mPhase) + "'") +
				(mRepresentationContexts.Count == 0 ? ",$" : ",(" + string.Join(",", mRepresentationContexts.Select(x => "#" + x.StepId)) + ")") +
				(mUnitsInContext == null ? ",$" : ",#" + mUnitsInContext.StepId);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mLongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mPhase = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Ids that are not read or not representation contexts are skipped without error.
			foreach (int id in ParserSTEP.StripListLink(str, ref pos, len))
				if (dictionary.TryGetValue(id, out BaseClassIfc context) && context is IfcRepresentationContext rc)
					mRepresentationContexts.Add(rc);
			// A link of zero or less means the attribute is unset.
			int units = ParserSTEP.StripLink(str, ref pos, len);
			// A linked object that is not a unit assignment leaves the units null through the as
			// cast.
			if (units > 0 && dictionary.TryGetValue(units, out BaseClassIfc ua))
				mUnitsInContext = ua as IfcUnitAssignment;
		}
	}

	[Serializable]
	public partial class IfcProject : IfcContext, IfcSpatialReferenceSelect
	{
		internal IfcProject() : base() { }
		/// <summary>
		/// The copy becomes the project of a database that has none.
		/// </summary>
		internal IfcProject(DatabaseIfc db, IfcProject p, DuplicateOptions options) : base(db, p, options) { if (db.mContext == null) db.mContext = this; }
		/// <summary>
		/// The products of the project's model by their GlobalId.
		/// </summary>
		internal Dictionary<string, IfcProduct> AllObjectDictionary()
		{
			Dictionary<string, IfcProduct> result = new Dictionary<string, IfcProduct>();
			// Later products with the same GlobalId overwrite earlier ones, so each key holds the
			// last product met in the database's order.
			foreach (IfcProduct product in mDatabase.OfType<IfcProduct>())
				result[product.GlobalId] = product;
			return result;
		}
		/// <summary>
		/// The products the project aggregates (its sites and the like), with all placed relative to
		/// them, moved by the vector from the origin to point.
		/// </summary>
		internal void ggTranslate(Point3d point)
		{
			// Records the placements already moved, so a placement shared by several products
			// moves once.
			HashSet<IfcLocalPlacement> moved = new HashSet<IfcLocalPlacement>();
			foreach (IfcProduct product in IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
			{
				IfcLocalPlacement placement = product.ObjectPlacement as IfcLocalPlacement;
				// A product without a local placement gets a new one based on the factory's XY
				// plane placement before it is moved.
				if (placement == null)
					product.ObjectPlacement = placement = new IfcLocalPlacement(mDatabase.Factory.XYPlanePlacement);
				// A placement already moved is skipped.
				if (!moved.Add(placement))
					continue;
				// The plane is read, translated by point taken as a vector from the origin, and
				// written back as a new axis placement, leaving the old placement object
				// untouched. E.g. a site at (10,0,0) moved by (5,5,0) ends at (15,5,0).
				Plane plane = placement.RelativePlacement.Plane();
				plane.Translate(new Vector3d(point));
				placement.RelativePlacement = new IfcAxis2Placement3D(mDatabase, plane);
			}
		}
		/// <summary>
		/// The project, with all below it, duplicated into a new database of the model view; where
		/// remap is given, it names each element duplicated.
		/// </summary>
		internal BaseClassIfc duplicate(ModelView view, DuplicateOptions options, Func<IfcElement, string> remap)
		{
			DatabaseIfc db = new DatabaseIfc(view);
			// The caller's options object is changed in place, so its DuplicateDownstream stays
			// true after the call.
			options.DuplicateDownstream = true;
			IfcProject project = db.Factory.Duplicate(this, options);
			// remap renames elements of the copy; this project's elements keep their names.
			if (remap != null)
			{
				foreach (IfcElement element in project.Extract<IfcElement>())
					element.Name = remap(element);
			}
			return project;
		}
		/// <summary>
		/// A project in a database becomes that database's project; it is declared with the units
		/// of the database and a model context.
		/// </summary>
		public IfcProject(DatabaseIfc db, string name) : base(db)
		{
			Name = name;
			// Millimetre is the default length unit of this constructor.
			initProject(IfcUnitAssignment.Length.Millimetre);
		}
		public IfcProject(DatabaseIfc db, string name, IfcUnitAssignment.Length length) : base(db)
		{
			Name = name;
			initProject(length);
		}
		/// <summary>
		/// The project is made in the database of the spatial element, which is aggregated under it.
		/// </summary>
		public IfcProject(IfcSpatialElement facility, string name, IfcUnitAssignment.Length length) : base(facility.Database)
		{
			Name = name;
			initProject(length);
			// The facility is aggregated after initProject, so the project is already its
			// database's project when it receives the facility.
			AddAggregated(facility);
		}
		public IfcProject(IfcSpatialElement facility, string name) : this(facility, name, IfcUnitAssignment.Length.Millimetre) { }
		private void initProject(IfcUnitAssignment.Length length)
		{
			// The database's project is set first, before units and context are made.
			mDatabase.Project = this;
			IfcUnitAssignment units = new IfcUnitAssignment(mDatabase);
			units.SetUnits(length);
			UnitsInContext = units;
			// The model context comes from the factory; a null result leaves the project without
			// representation contexts.
			IfcGeometricRepresentationContext context = mDatabase.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model);
			if (context != null)
				mRepresentationContexts.Add(context);
		}
		/// <summary>
		/// The building reached first through the aggregation tree, site by site.
		/// </summary>
		public IfcBuilding UppermostBuilding()
		{
			// Two levels deep: a building aggregated directly under the project wins; otherwise
			// the first building one level below each top-level object, taken in order. A building
			// further down is not found.
			foreach (IfcObjectDefinition o in IsDecomposedBy.SelectMany(x => x.RelatedObjects))
			{
				if (o is IfcBuilding building)
					return building;
				foreach (IfcObjectDefinition c in o.IsDecomposedBy.SelectMany(x => x.RelatedObjects))
					if (c is IfcBuilding b)
						return b;
			}
			return null;
		}
		/// <summary>
		/// A copy of the project and all it holds in a new database with the settings of this one.
		/// </summary>
		public IfcProject DuplicateProject(DuplicateOptions options) { return DuplicateContext(mDatabase.ModelView, options, new DatabaseIfc(mDatabase)) as IfcProject; }
		/// <summary>
		/// A project read from file (STEP, ifcJSON or ifcXML) becomes its database's project.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Each reading path registers this project with its database after the base has read
			// the attributes; when several projects are read, the last one is kept.
			mDatabase.Project = this;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDatabase.Project = this;
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mDatabase.Project = this;
		}
		/// <summary>
		/// The first site aggregated directly under the project, or null.
		/// </summary>
		public IfcSite UppermostSite() { return IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSite>().FirstOrDefault(); }
		/// <summary>
		/// A product keeps its GlobalId unless a file processed before used it (done holds the
		/// GlobalIds of those); it then takes one hashed from its GlobalId and the file name.
		/// </summary>
		internal void markProcessed(string file, HashSet<string> done)
		{
			foreach (IfcProduct product in Extract<IfcProduct>())
			{
				// A GlobalId already in done, from an earlier file or earlier in this one, is
				// replaced by a hash of itself joined with the file name, and the new id is
				// recorded too. E.g. id G seen before and met again while processing file b
				// becomes HashGlobalID(G + "b").
				if (!done.Add(product.GlobalId))
				{
					product.GlobalId = ParserIfc.HashGlobalID(product.GlobalId + file);
					done.Add(product.GlobalId);
				}
			}
		}
		/// <summary>
		/// Products left with no shape and nothing below them leave the tree, from the leaves up.
		/// </summary>
		internal void Simplify()
		{
			void prune(IfcProduct product)
			{
				// Children are pruned before their parent is tested, so a parent whose children
				// all went can go as well.
				foreach (IfcProduct part in product.DecomposedIfcProducts())
					prune(part);
				// DecomposedIfcProducts is asked again after pruning, so the count reflects what
				// the recursive calls left.
				if (product.Representation == null && product.DecomposedIfcProducts().Count == 0)
					product.cleanReferences();
			}
			// The products directly below the project are the roots; the project itself is never
			// removed.
			foreach (IfcProduct product in DecomposedIfcProducts())
				prune(product);
		}
		/// <summary>
		/// The items of the products' shapes are replaced by what they resolve to in the context
		/// (the forms its release and view allow), and each representation is typed anew.
		/// </summary>
		internal void updateReps(GeometryContext context)
		{
			foreach (IfcProduct product in Extract<IfcProduct>().Where(x => x.Representation != null))
			{
				foreach (IfcShapeModel model in product.Representation.Representations)
				{
					// The model's items are first resolved for the context.
					model.ResolveItems(context);
					IfcShapeRepresentation shape = model as IfcShapeRepresentation;
					// The first item of each shape representation with items is then passed to
					// replaceIfc2D.
					if (shape != null && shape.Items.Count > 0)
						shape.replaceIfc2D(shape.Items.First());
				}
			}
		}
		/// <summary>
		/// The first spatial element aggregated directly under the project, or null.
		/// </summary>
		public IfcSpatialElement RootElement() { return IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>().FirstOrDefault(); }
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcProjectLibrary : IfcContext
	{
		internal IfcProjectLibrary() : base() { }
		internal IfcProjectLibrary(DatabaseIfc db, IfcProjectLibrary l, DuplicateOptions options) : base(db, l, options) { }
		public IfcProjectLibrary(DatabaseIfc db, string name) : base(db) { Name = name; }
		public IfcProjectLibrary(DatabaseIfc db, string name, IfcUnitAssignment.Length length) : base(db)
		{
			Name = name;
			IfcUnitAssignment units = new IfcUnitAssignment(db);
			units.SetUnits(length);
			UnitsInContext = units;
		}
		/// <summary>
		/// Made in the project's database and declared by the project, so the library appears in
		/// the project's Declares.
		/// </summary>
		public IfcProjectLibrary(IfcProject project, string name) : base(project.Database)
		{
			Name = name;
			new IfcRelDeclares(project, this);
		}
		/// <summary>
		/// Null before IFC4, which has no such class.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4 ? null : base.BuildStringSTEP(release); }
	}

	#region Type objects
	[Serializable]
	public partial class IfcTypeObject : IfcObjectDefinition
	{
		internal string mApplicableOccurrence = "";
		internal SET<IfcPropertySetDefinition> mHasPropertySets = new SET<IfcPropertySetDefinition>();
		/// <summary>
		/// The one typing relationship shared by all occurrences; set by the IfcRelDefinesByType
		/// RelatingType setter.
		/// </summary>
		internal IfcRelDefinesByType mTypes = null;

		public string ApplicableOccurrence { get { return mApplicableOccurrence; } set { mApplicableOccurrence = value ?? ""; } }
		public SET<IfcPropertySetDefinition> HasPropertySets { get { return mHasPropertySets; } }
		public IfcRelDefinesByType Types { get { return mTypes; } }
		/// <summary>
		/// Returns the same relationship as Types.
		/// </summary>
		public IfcRelDefinesByType ObjectTypeOf { get { return mTypes; } }

		internal IfcTypeObject() : base() { }
		public IfcTypeObject(DatabaseIfc db) : base(db) { }
		internal IfcTypeObject(DatabaseIfc db, IfcTypeObject t, DuplicateOptions options) : base(db, t, options)
		{
			mApplicableOccurrence = t.mApplicableOccurrence;
			// Property sets are duplicated with the type's own options.
			foreach (IfcPropertySetDefinition pset in t.mHasPropertySets)
				mHasPropertySets.Add(db.Factory.Duplicate(pset, options));
		}
		/// <summary>
		/// A set already held is ignored; the type holds its sets directly, with no relationship.
		/// </summary>
		public void AddPropertySet(IfcPropertySetDefinition pset) { if (!mHasPropertySets.Contains(pset)) mHasPropertySets.Add(pset); }
		/// <summary>
		/// The first set whose name matches exactly and case-sensitively, or null.
		/// </summary>
		public override IfcPropertySetDefinition FindPropertySet(string name) { return mHasPropertySets.FirstOrDefault(x => string.Compare(x.Name, name) == 0); }
		/// <summary>
		/// Only the type's own sets; a type has no further type to add.
		/// </summary>
		internal override IEnumerable<IfcPropertySetDefinition> propertySets() { return mHasPropertySets; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// ApplicableOccurrence then HasPropertySets, as a list of step ids or $ when empty.
			return base.BuildStringSTEP(release) + (string.IsNullOrEmpty(mApplicableOccurrence) ? ",$" : ",'" + ParserSTEP.Encode(mApplicableOccurrence) + "'") +
				(mHasPropertySets.Count == 0 ? ",$" : ",(" + string.Join(",", mHasPropertySets.Select(x => "#" + x.StepId)) + ")");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mApplicableOccurrence = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Unresolved ids and objects that are not property set definitions are skipped.
			foreach (int id in ParserSTEP.StripListLink(str, ref pos, len))
				if (dictionary.TryGetValue(id, out BaseClassIfc pset) && pset is IfcPropertySetDefinition psd)
					mHasPropertySets.Add(psd);
		}
	}

	[Serializable]
	public partial class IfcTypeProduct : IfcTypeObject, IfcProductSelect
	{
		/// <summary>
		/// An ordered list; the element creators map each entry into the element's shape.
		/// </summary>
		internal LIST<IfcRepresentationMap> mRepresentationMaps = new LIST<IfcRepresentationMap>();
		internal string mTag = "";
		/// <summary>
		/// Filled by IfcRelAssignsToProduct when this type is the relating product.
		/// </summary>
		internal SET<IfcRelAssignsToProduct> mReferencedBy = new SET<IfcRelAssignsToProduct>();

		public LIST<IfcRepresentationMap> RepresentationMaps { get { return mRepresentationMaps; } }
		public string Tag { get { return mTag; } set { mTag = value ?? ""; } }
		public SET<IfcRelAssignsToProduct> ReferencedBy { get { return mReferencedBy; } }
		/// <summary>
		/// An element of this type in the host at the placement: of the element class named as this
		/// class less "Type" (a building element proxy where there is none), its shape the type's
		/// representation maps, mapped.
		/// </summary>
		internal IfcElement CreateElement(IfcObjectDefinition host, IfcAxis2Placement3D placement, List<int> genData)
		{
			// One shape representation holding a mapped item for each map; genData goes to each
			// mapped item so the ids it makes are recorded.
			IfcShapeRepresentation representation = new IfcShapeRepresentation(mRepresentationMaps.Select(x => new IfcMappedItem(x, genData)).ToList());
			// genData collects the step ids of everything made, in order of creation.
			genData.Add(representation.StepId);
			IfcProductDefinitionShape shape = new IfcProductDefinitionShape(representation);
			genData.Add(shape.StepId);
			// This placement is not relative to the host's, unlike the overload taking a product
			// host.
			IfcLocalPlacement localPlacement = new IfcLocalPlacement(placement, genData);
			string name = GetType().Name;
			// The element class is this .NET class's name less "Type": IfcWallType looks for
			// IfcWall in the element namespace, and a name not ending in "Type" gives no class,
			// hence a proxy.
			Type elementType = name.EndsWith("Type") ? STEPEntity.FindType(name.Substring(0, name.Length - 4), typeof(IfcElement).Namespace) : null;
			// Only a concrete IfcElement subclass with a constructor taking host, placement and
			// shape is used; anything else falls back to IfcBuildingElementProxy.
			System.Reflection.ConstructorInfo constructor = elementType == null || elementType.IsAbstract || !typeof(IfcElement).IsAssignableFrom(elementType) ? null :
				elementType.GetConstructor(new Type[] { typeof(IfcObjectDefinition), typeof(IfcObjectPlacement), typeof(IfcProductDefinitionShape) });
			IfcElement element = constructor == null ? new IfcBuildingElementProxy(host, localPlacement, shape) : (IfcElement)constructor.Invoke(new object[] { host, localPlacement, shape });
			genData.Add(element.StepId);
			// The element is typed last, after it exists, so it joins this type's shared
			// relationship.
			element.setRelatingType(this);
			return element;
		}

		internal IfcTypeProduct() : base() { }
		public IfcTypeProduct(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// An occurrence of the type: an element of the class the type is named for (a building
		/// element proxy where there is none) in the host, placed relative to it, its shape the
		/// type's representation maps mapped in place. The instance numbers created are added to ids.
		/// </summary>
		internal IfcElement CreateElement(IfcProduct host, IfcAxis2Placement3D placement, List<int> ids)
		{
			// Relative to the host's placement when the host has one, else a placement of its own.
			IfcLocalPlacement localPlacement = host.ObjectPlacement == null ? new IfcLocalPlacement(placement, ids) : new IfcLocalPlacement(host.ObjectPlacement, placement, ids);
			List<IfcShapeModel> representations = new List<IfcShapeModel>();
			foreach (IfcRepresentationMap map in mRepresentationMaps)
			{
				// Unlike the other overload, each map gets a representation of its own.
				IfcShapeRepresentation representation = new IfcShapeRepresentation(new IfcMappedItem(map, ids));
				ids.Add(representation.StepId);
				representations.Add(representation);
			}
			IfcProductDefinitionShape shape = new IfcProductDefinitionShape(representations);
			ids.Add(shape.StepId);
			// construct picks the class, types the element and records its id.
			return construct(host, localPlacement, shape, ids);
		}
		/// <summary>
		/// An element of the class the type is named for (a building element proxy where there is
		/// none) in the host, of the type, with the placement and shape; its instance number is
		/// added to ids.
		/// </summary>
		internal IfcElement construct(IfcProduct host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, List<int> ids)
		{
			string className = StepClassName;
			// The class name drops "Type" or else "Style": IfcWallType gives IfcWall and
			// IfcDoorStyle gives IfcDoor; other names stay as they are.
			className = className.EndsWith("Type") ? className.Substring(0, className.Length - 4) : (className.EndsWith("Style") ? className.Substring(0, className.Length - 5) : className);
			// The factory builds the product by class name; a null or non-element result falls
			// back to a proxy.
			IfcElement element = mDatabase.Factory.ConstructProduct(className, host, placement, representation) as IfcElement;
			if (element == null)
				element = new IfcBuildingElementProxy(host, placement, representation);
			// Typing joins this type's shared relationship before the id is recorded.
			element.setRelatingType(this);
			ids.Add(element.StepId);
			return element;
		}
		/// <summary>
		/// A type made from text naming its class and kind, e.g. "IfcWallType.NOTDEFINED.SOLIDWALL":
		/// the class named (in any case) with the last part as its predefined type, or USERDEFINED
		/// with that part as element type when it is none of its kinds. Null when there is no such
		/// type class.
		/// </summary>
		public static IfcTypeProduct NamedI(DatabaseIfc db, string text, string name, List<int> genData)
		{
			// E.g. "IfcWallType.NOTDEFINED.SOLIDWALL" splits into three parts: the first names the
			// class and the last gives the kind, while the middle parts are not read.
			string[] parts = text.Split('.');
			Type type = STEPEntity.FindType(parts[0], typeof(IfcTypeProduct).Namespace);
			// Unknown, abstract or non-type-product classes give null.
			if (type == null || type.IsAbstract || !typeof(IfcTypeProduct).IsAssignableFrom(type))
				return null;
			// The constructor chosen takes a database, a string and an enum; the enum parameter's
			// type supplies the kinds.
			System.Reflection.ConstructorInfo constructor = type.GetConstructors().FirstOrDefault(x => x.GetParameters().Length == 3 && x.GetParameters()[0].ParameterType == typeof(DatabaseIfc) &&
				x.GetParameters()[1].ParameterType == typeof(string) && x.GetParameters()[2].ParameterType.IsEnum);
			if (constructor == null)
				return null;
			Type enumType = constructor.GetParameters()[2].ParameterType;
			string kind = parts.Length > 1 ? parts[parts.Length - 1] : "";
			// The kind is matched ignoring case against the enum names.
			string value = Enum.GetNames(enumType).FirstOrDefault(x => string.Compare(x, kind, true) == 0);
			string elementType = value == null ? kind : "";
			// No match makes USERDEFINED with the text kept for ElementType, e.g.
			// "IfcWallType.Custom" when Custom is no kind; no kind part at all gives NOTDEFINED.
			object predefined = Enum.Parse(enumType, value ?? (string.IsNullOrEmpty(kind) ? "NOTDEFINED" : "USERDEFINED"));
			// name goes to the constructor's string parameter.
			IfcTypeProduct result = constructor.Invoke(new object[] { db, name, predefined }) as IfcTypeProduct;
			// ElementType is set only on element types; other type products do not store the text.
			if (!string.IsNullOrEmpty(elementType) && result is IfcElementType et)
				et.ElementType = elementType;
			// Only the type's own step id is recorded.
			genData.Add(result.StepId);
			return result;
		}
		internal IfcTypeProduct(DatabaseIfc db, IfcTypeProduct t, DuplicateOptions options) : base(db, t, options)
		{
			// Maps are duplicated in order with the type's options.
			foreach (IfcRepresentationMap map in t.mRepresentationMaps)
				mRepresentationMaps.Add(db.Factory.Duplicate(map, options));
			mTag = t.mTag;
			// Product assignments to this type come only with downstream.
			if (options.DuplicateDownstream)
				foreach (IfcRelAssignsToProduct assigns in t.mReferencedBy)
					db.Factory.Duplicate(assigns, options);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// RepresentationMaps as a list of step ids, or $ when empty, then Tag.
			return base.BuildStringSTEP(release) + (mRepresentationMaps.Count == 0 ? ",$" : ",(" + string.Join(",", mRepresentationMaps.Select(x => "#" + x.StepId)) + ")") +
				(string.IsNullOrEmpty(mTag) ? ",$" : ",'" + ParserSTEP.Encode(mTag) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			foreach (int id in ParserSTEP.StripListLink(str, ref pos, len))
				if (dictionary.TryGetValue(id, out BaseClassIfc map) && map is IfcRepresentationMap rm)
					mRepresentationMaps.Add(rm);
			// Tag is read after the maps, in the order it is written.
			mTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public abstract partial class IfcTypeProcess : IfcTypeObject, IfcProcessSelect
	{
		internal string mIdentification = "", mLongDescription = "", mProcessType = "";
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public string LongDescription { get { return mLongDescription; } set { mLongDescription = value ?? ""; } }
		public string ProcessType { get { return mProcessType; } set { mProcessType = value ?? ""; } }

		protected IfcTypeProcess() : base() { }
		protected IfcTypeProcess(DatabaseIfc db) : base(db) { }
		protected IfcTypeProcess(DatabaseIfc db, IfcTypeProcess t, DuplicateOptions options) : base(db, t, options) { mIdentification = t.mIdentification; mLongDescription = t.mLongDescription; mProcessType = t.mProcessType; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Three optional texts follow the type object's attributes, each $ when empty.
			return base.BuildStringSTEP(release) + optionalString(mIdentification) + optionalString(mLongDescription) + optionalString(mProcessType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the order written; nothing is read for the three before the base attributes
			// end.
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mLongDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mProcessType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		/// <summary>
		/// Empty or null gives ",$"; otherwise the encoded text quoted after a comma, e.g. "A1"
		/// gives ",'A1'". Other classes in this file use it for their optional texts.
		/// </summary>
		internal static string optionalString(string s) { return string.IsNullOrEmpty(s) ? ",$" : ",'" + ParserSTEP.Encode(s) + "'"; }
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public abstract partial class IfcTypeResource : IfcTypeObject, IfcResourceSelect
	{
		internal string mIdentification = "", mLongDescription = "", mResourceType = "";
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public string LongDescription { get { return mLongDescription; } set { mLongDescription = value ?? ""; } }
		public string ResourceType { get { return mResourceType; } set { mResourceType = value ?? ""; } }

		protected IfcTypeResource() : base() { }
		protected IfcTypeResource(DatabaseIfc db) : base(db) { }
		protected IfcTypeResource(DatabaseIfc db, IfcTypeResource t, DuplicateOptions options) : base(db, t, options) { mIdentification = t.mIdentification; mLongDescription = t.mLongDescription; mResourceType = t.mResourceType; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Same layout as the process type, with ResourceType last.
			return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mIdentification) + IfcTypeProcess.optionalString(mLongDescription) + IfcTypeProcess.optionalString(mResourceType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the same order they are written.
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mLongDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mResourceType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	#endregion

	#region Relationships
	[Serializable]
	public abstract partial class IfcRelationship : IfcRoot
	{
		protected IfcRelationship() : base() { }
		protected IfcRelationship(DatabaseIfc db) : base(db) { }
		protected IfcRelationship(DatabaseIfc db, IfcRelationship r, DuplicateOptions options) : base(db, r, options) { }
		/// <summary>
		/// The elements the relationship holds, with their parts; none unless a relationship counts
		/// its own.
		/// </summary>
		internal virtual int CountElements() { return 0; }
		/// <summary>
		/// Gives the same count as CountElements.
		/// </summary>
		internal int CountTotal() { return CountElements(); }
		/// <summary>
		/// Null entries are dropped: #3, null and #7 give "(#3,#7)", and an empty set gives "()".
		/// </summary>
		internal static string writeSet(IEnumerable<BaseClassIfc> items) { return "(" + string.Join(",", items.Where(x => x != null).Select(x => "#" + x.StepId)) + ")"; }
		/// <summary>
		/// $ for null, otherwise the # form of the step id.
		/// </summary>
		internal static string writeLink(BaseClassIfc item) { return item == null ? "$" : "#" + item.StepId; }
		/// <summary>
		/// Ids of zero or less, ids not in the dictionary and objects of another type all give
		/// null, so callers get null rather than an exception.
		/// </summary>
		internal static T link<T>(ConcurrentDictionary<int, BaseClassIfc> dictionary, int id) where T : class
		{
			BaseClassIfc result = null;
			if (id > 0 && dictionary.TryGetValue(id, out result))
				return result as T;
			return null;
		}
		/// <summary>
		/// The order of ids is kept and unresolved ids are dropped, so the result may be shorter
		/// than ids.
		/// </summary>
		internal static List<T> links<T>(ConcurrentDictionary<int, BaseClassIfc> dictionary, List<int> ids) where T : class
		{
			List<T> result = new List<T>();
			foreach (int id in ids)
			{
				T t = link<T>(dictionary, id);
				if (t != null)
					result.Add(t);
			}
			return result;
		}
	}

	[Serializable]
	public abstract partial class IfcRelDecomposes : IfcRelationship
	{
		protected IfcRelDecomposes() : base() { }
		protected IfcRelDecomposes(DatabaseIfc db) : base(db) { }
		protected IfcRelDecomposes(DatabaseIfc db, IfcRelDecomposes r, DuplicateOptions options) : base(db, r, options) { }
	}

	/// <summary>
	/// Whole and parts: the relating object lists this relationship in IsDecomposedBy, each part
	/// in Decomposes.
	/// </summary>
	[Serializable]
	public partial class IfcRelAggregates : IfcRelDecomposes
	{
		/// <summary>
		/// Set only through RelatingObject, whose setter keeps the whole's IsDecomposedBy in step.
		/// </summary>
		internal IfcObjectDefinition mRelatingObject = null;
		/// <summary>
		/// Changes to this set fire the handler that keeps each part's Decomposes in step.
		/// </summary>
		internal SET<IfcObjectDefinition> mRelatedObjects = new SET<IfcObjectDefinition>();

		public IfcObjectDefinition RelatingObject
		{
			get { return mRelatingObject; }
			set
			{
				// Assigning the same whole does nothing, so the relationship is not taken out of
				// the list and put back.
				if (mRelatingObject == value)
					return;
				// The old whole forgets the relationship before the new one lists it; null only
				// detaches.
				if (mRelatingObject != null)
					mRelatingObject.mIsDecomposedBy.Remove(this);
				mRelatingObject = value;
				if (value != null && !value.mIsDecomposedBy.Contains(this))
					value.mIsDecomposedBy.Add(this);
			}
		}
		public SET<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }

		internal IfcRelAggregates() : base() { }
		internal IfcRelAggregates(DatabaseIfc db, IfcRelAggregates r, DuplicateOptions options) : base(db, r, options)
		{
			// The whole is duplicated without downstream, so its other aggregations are not pulled
			// in.
			RelatingObject = db.Factory.Duplicate(r.mRelatingObject, new DuplicateOptions(options) { DuplicateDownstream = false });
			// With downstream each part is duplicated with DuplicateHost false, so a part does not
			// duplicate its whole again through this relationship.
			if (options.DuplicateDownstream)
				mRelatedObjects.AddRange(r.mRelatedObjects.Select(x => db.Factory.Duplicate(x, new DuplicateOptions(options) { DuplicateHost = false })));
		}
		/// <summary>
		/// Made with the whole only; parts join later through RelatedObjects.
		/// </summary>
		public IfcRelAggregates(IfcObjectDefinition relatingObject) : base(relatingObject.Database) { RelatingObject = relatingObject; }
		/// <summary>
		/// The parts leave the whole (and are disposed with children).
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// A snapshot, since each Remove fires the handler while the set is walked.
			foreach (IfcObjectDefinition o in mRelatedObjects.ToList())
			{
				// Removing a part clears its Decomposes through the handler; with children it is
				// then disposed.
				mRelatedObjects.Remove(o);
				if (children)
					o.Dispose(true);
			}
			// The whole is released last, taking the relationship out of its IsDecomposedBy.
			RelatingObject = null;
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// The part is added after the whole is set, so the handler finds a complete relationship.
		/// </summary>
		public IfcRelAggregates(IfcObjectDefinition relatingObject, IfcObjectDefinition relatedObject) : this(relatingObject) { mRelatedObjects.Add(relatedObject); }
		// The relating object is never one of its own parts (IFC rule NoSelfReference), as in AddAggregated.
		public IfcRelAggregates(IfcObjectDefinition relatingObject, IEnumerable<IfcObjectDefinition> relatedObjects) : this(relatingObject) { mRelatedObjects.AddRange(relatedObjects.Where(x => x != relatingObject)); }

		protected override void initialize()
		{
			base.initialize();
			// This subscription is what keeps each part's Decomposes in step with the set.
			mRelatedObjects.CollectionChanged += relatedObjects_CollectionChanged;
		}
		private void relatedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A joining part is taken out of any other aggregation first, so an object is part of
			// at most one whole; rejoining the same one changes nothing.
			if (e.NewItems != null)
				foreach (IfcObjectDefinition o in e.NewItems)
					if (o != null && o.mDecomposes != this)
					{
						if (o.mDecomposes != null)
							o.mDecomposes.mRelatedObjects.Remove(o);
						o.mDecomposes = this;
					}
			// A leaving part's link is cleared only if it still points here, so a part already
			// moved elsewhere keeps its new whole.
			if (e.OldItems != null)
				foreach (IfcObjectDefinition o in e.OldItems)
					if (o != null && o.mDecomposes == this)
						o.mDecomposes = null;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A relationship without a whole or without parts is not written.
			if (mRelatingObject == null || mRelatedObjects.Count == 0)
				return null;
			// E.g. whole #10 with parts #11 and #12 gives ,#10,(#11,#12) after the root
			// attributes.
			return base.BuildStringSTEP(release) + ",#" + mRelatingObject.StepId + "," + writeSet(mRelatedObjects);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The whole goes through the setter, so its IsDecomposedBy lists this relationship.
			RelatingObject = link<IfcObjectDefinition>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// Parts go through AddRange, whose handler sets each part's Decomposes; unresolved ids
			// are dropped.
			mRelatedObjects.AddRange(links<IfcObjectDefinition>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	/// <summary>
	/// Ordered nesting: the relating object lists this relationship in IsNestedBy, each nested
	/// object in Nests.
	/// </summary>
	[Serializable]
	public partial class IfcRelNests : IfcRelDecomposes
	{
		internal IfcObjectDefinition mRelatingObject = null;
		/// <summary>
		/// An ordered list, unlike aggregation's set, so nesting order is kept and written in that
		/// order.
		/// </summary>
		internal LIST<IfcObjectDefinition> mRelatedObjects = new LIST<IfcObjectDefinition>();

		public IfcObjectDefinition RelatingObject
		{
			get { return mRelatingObject; }
			set
			{
				// Assigning the same relating object does nothing.
				if (mRelatingObject == value)
					return;
				// The old relating object forgets the relationship before the new one lists it.
				if (mRelatingObject != null)
					mRelatingObject.mIsNestedBy.Remove(this);
				mRelatingObject = value;
				if (value != null && !value.mIsNestedBy.Contains(this))
					value.mIsNestedBy.Add(this);
			}
		}
		public LIST<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }

		internal IfcRelNests() : base() { }
		internal IfcRelNests(DatabaseIfc db, IfcRelNests r, DuplicateOptions options) : base(db, r, options)
		{
			// The relating object is duplicated without downstream, bringing none of its other
			// nestings.
			RelatingObject = db.Factory.Duplicate(r.mRelatingObject, new DuplicateOptions(options) { DuplicateDownstream = false });
			// With downstream each nested object comes with DuplicateHost false, keeping its order
			// in the list.
			if (options.DuplicateDownstream)
				mRelatedObjects.AddRange(r.mRelatedObjects.Select(x => db.Factory.Duplicate(x, new DuplicateOptions(options) { DuplicateHost = false })));
		}
		public IfcRelNests(IfcObjectDefinition relatingObject) : base(relatingObject.Database) { RelatingObject = relatingObject; }
		/// <summary>
		/// The nested objects leave the relating one (and are disposed with children).
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// Snapshot because each Remove fires the handler while the list is walked; with
			// children each nested object is disposed after leaving.
			foreach (IfcObjectDefinition o in mRelatedObjects.ToList())
			{
				mRelatedObjects.Remove(o);
				if (children)
					o.Dispose(true);
			}
			// The relating object is released last.
			RelatingObject = null;
			return base.DisposeWorker(children);
		}
		public IfcRelNests(IfcObjectDefinition relatingObject, IfcObjectDefinition relatedObject) : this(relatingObject) { mRelatedObjects.Add(relatedObject); }
		/// <summary>
		/// The relating object is filtered out of its own nested list.
		/// </summary>
		public IfcRelNests(IfcObjectDefinition relatingObject, IEnumerable<IfcObjectDefinition> relatedObjects) : this(relatingObject) { mRelatedObjects.AddRange(relatedObjects.Where(x => x != relatingObject)); }

		protected override void initialize()
		{
			base.initialize();
			// This subscription keeps each nested object's Nests in step with the list.
			mRelatedObjects.CollectionChanged += relatedObjects_CollectionChanged;
		}
		private void relatedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A joining object is taken out of any earlier nesting first, so it is nested in at
			// most one relating object.
			if (e.NewItems != null)
				foreach (IfcObjectDefinition o in e.NewItems)
					if (o != null && o.mNests != this)
					{
						if (o.mNests != null)
							o.mNests.mRelatedObjects.Remove(o);
						o.mNests = this;
					}
			// A leaving object's link is cleared only if it still points here.
			if (e.OldItems != null)
				foreach (IfcObjectDefinition o in e.OldItems)
					if (o != null && o.mNests == this)
						o.mNests = null;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a relating object and at least one nested object.
			if (mRelatingObject == null || mRelatedObjects.Count == 0)
				return null;
			// Nested objects are written in list order.
			return base.BuildStringSTEP(release) + ",#" + mRelatingObject.StepId + "," + writeSet(mRelatedObjects);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingObject = link<IfcObjectDefinition>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// Nested objects are added in the order of the ids read.
			mRelatedObjects.AddRange(links<IfcObjectDefinition>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	/// <summary>
	/// IFC4: the opening voids the element; IFC2x3 writes the same attributes below IfcRelConnects.
	/// </summary>
	[Serializable]
	public partial class IfcRelVoidsElement : IfcRelDecomposes
	{
		internal IfcElement mRelatingBuildingElement = null;
		internal IfcFeatureElementSubtraction mRelatedOpeningElement = null;

		public IfcElement RelatingBuildingElement
		{
			get { return mRelatingBuildingElement; }
			// The old host forgets this relationship before the new host lists it; null only
			// detaches.
			set { if (mRelatingBuildingElement != null) mRelatingBuildingElement.mHasOpenings.Remove(this); mRelatingBuildingElement = value; if (value != null && !value.mHasOpenings.Contains(this)) value.mHasOpenings.Add(this); }
		}
		public IfcFeatureElementSubtraction RelatedOpeningElement
		{
			get { return mRelatedOpeningElement; }
			// An opening voids one element: its link is overwritten with this relationship.
			set { if (mRelatedOpeningElement != null) mRelatedOpeningElement.mVoidsElement = null; mRelatedOpeningElement = value; if (value != null) value.mVoidsElement = this; }
		}

		internal IfcRelVoidsElement() : base() { }
		internal IfcRelVoidsElement(DatabaseIfc db, IfcRelVoidsElement r, DuplicateOptions options) : base(db, r, options)
		{
			// The host is copied without downstream, so its other openings and parts stay behind.
			RelatingBuildingElement = db.Factory.Duplicate(r.mRelatingBuildingElement, new DuplicateOptions(options) { DuplicateDownstream = false });
			// The opening is copied with the full options.
			RelatedOpeningElement = db.Factory.Duplicate(r.mRelatedOpeningElement, options);
		}
		public IfcRelVoidsElement(IfcElement host, IfcFeatureElementSubtraction opening) : base(host.Database)
		{
			RelatingBuildingElement = host;
			RelatedOpeningElement = opening;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Both ends are released so neither keeps a link to a disposed relationship.
			RelatingBuildingElement = null;
			RelatedOpeningElement = null;
			return base.DisposeWorker(children);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Both ends are needed for the text.
			if (mRelatingBuildingElement == null || mRelatedOpeningElement == null)
				return null;
			// E.g. host #8 voided by opening #9 gives ,#8,#9 after the root attributes.
			return base.BuildStringSTEP(release) + ",#" + mRelatingBuildingElement.StepId + ",#" + mRelatedOpeningElement.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Both ends go through their setters so the inverse links are set on reading.
			RelatingBuildingElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedOpeningElement = link<IfcFeatureElementSubtraction>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelProjectsElement : IfcRelDecomposes
	{
		internal IfcElement mRelatingElement = null;
		internal IfcFeatureElementAddition mRelatedFeatureElement = null;

		public IfcElement RelatingElement
		{
			get { return mRelatingElement; }
			// The old element forgets this relationship before the new element lists it.
			set { if (mRelatingElement != null) mRelatingElement.mHasProjections.Remove(this); mRelatingElement = value; if (value != null && !value.mHasProjections.Contains(this)) value.mHasProjections.Add(this); }
		}
		public IfcFeatureElementAddition RelatedFeatureElement
		{
			get { return mRelatedFeatureElement; }
			// A feature projects one element: its link is overwritten with this relationship.
			set { if (mRelatedFeatureElement != null) mRelatedFeatureElement.mProjectsElements = null; mRelatedFeatureElement = value; if (value != null) value.mProjectsElements = this; }
		}

		internal IfcRelProjectsElement() : base() { }
		internal IfcRelProjectsElement(DatabaseIfc db, IfcRelProjectsElement r, DuplicateOptions options) : base(db, r, options)
		{
			// The element is copied without downstream; the feature with the full options.
			RelatingElement = db.Factory.Duplicate(r.mRelatingElement, new DuplicateOptions(options) { DuplicateDownstream = false });
			RelatedFeatureElement = db.Factory.Duplicate(r.mRelatedFeatureElement, options);
		}
		public IfcRelProjectsElement(IfcElement host, IfcFeatureElementAddition projection) : base(host.Database)
		{
			RelatingElement = host;
			RelatedFeatureElement = projection;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Both ends are needed for the text.
			if (mRelatingElement == null || mRelatedFeatureElement == null)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingElement.StepId + ",#" + mRelatedFeatureElement.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Both ends go through their setters so the inverse links are set on reading.
			RelatingElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedFeatureElement = link<IfcFeatureElementAddition>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcRelDeclares : IfcRelationship
	{
		internal IfcContext mRelatingContext = null;
		internal SET<IfcDefinitionSelect> mRelatedDefinitions = new SET<IfcDefinitionSelect>();

		public IfcContext RelatingContext
		{
			get { return mRelatingContext; }
			// The old context drops this declaration before the new one lists it.
			set { if (mRelatingContext != null) mRelatingContext.mDeclares.Remove(this); mRelatingContext = value; if (value != null && !value.mDeclares.Contains(this)) value.mDeclares.Add(this); }
		}
		public SET<IfcDefinitionSelect> RelatedDefinitions { get { return mRelatedDefinitions; } }

		internal IfcRelDeclares() : base() { }
		internal IfcRelDeclares(DatabaseIfc db, IfcRelDeclares r, DuplicateOptions options) : base(db, r, options)
		{
			// The context copy is made without downstream.
			RelatingContext = db.Factory.Duplicate(r.mRelatingContext, new DuplicateOptions(options) { DuplicateDownstream = false });
			// Declared definitions come only with downstream, each duplicated with the full
			// options.
			if (options.DuplicateDownstream)
				mRelatedDefinitions.AddRange(r.mRelatedDefinitions.Select(x => db.Factory.Duplicate(x as BaseClassIfc, options) as IfcDefinitionSelect));
		}
		public IfcRelDeclares(IfcContext context) : base(context.Database) { RelatingContext = context; }
		public IfcRelDeclares(IfcContext context, IfcDefinitionSelect definition) : this(context) { mRelatedDefinitions.Add(definition); }
		/// <summary>
		/// Every definition given joins, each getting HasContext through the handler.
		/// </summary>
		public IfcRelDeclares(IfcContext context, IEnumerable<IfcDefinitionSelect> definitions) : this(context) { mRelatedDefinitions.AddRange(definitions); }

		protected override void initialize()
		{
			base.initialize();
			// This subscription keeps each definition's HasContext in step with the set.
			mRelatedDefinitions.CollectionChanged += relatedDefinitions_CollectionChanged;
		}
		private void relatedDefinitions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Each joining object or property definition points its HasContext here; an earlier
			// declaration's list is left as it is.
			if (e.NewItems != null)
				foreach (IfcDefinitionSelect d in e.NewItems)
				{
					if (d is IfcObjectDefinition od)
						od.mHasContext = this;
					else if (d is IfcPropertyDefinition pd)
						pd.mHasContext = this;
				}
			// HasContext is cleared only when it still points here.
			if (e.OldItems != null)
				foreach (IfcDefinitionSelect d in e.OldItems)
				{
					if (d is IfcObjectDefinition od && od.mHasContext == this)
						od.mHasContext = null;
					else if (d is IfcPropertyDefinition pd && pd.mHasContext == this)
						pd.mHasContext = null;
				}
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Null before IFC4, which has no such relationship, and when either side is missing.
			if (release < ReleaseVersion.IFC4 || mRelatingContext == null || mRelatedDefinitions.Count == 0)
				return null;
			// Only definitions that are BaseClassIfc are written.
			return base.BuildStringSTEP(release) + ",#" + mRelatingContext.StepId + "," + writeSet(mRelatedDefinitions.OfType<BaseClassIfc>());
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The context goes through the setter, so it lists this declaration.
			RelatingContext = link<IfcContext>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// Definitions go through AddRange, whose handler sets HasContext.
			mRelatedDefinitions.AddRange(links<IfcDefinitionSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	[Serializable]
	public abstract partial class IfcRelDefines : IfcRelationship
	{
		protected IfcRelDefines() : base() { }
		protected IfcRelDefines(DatabaseIfc db) : base(db) { }
		protected IfcRelDefines(DatabaseIfc db, IfcRelDefines r, DuplicateOptions options) : base(db, r, options) { }
	}

	/// <summary>
	/// Property sets of objects: each object lists this relationship in IsDefinedBy and each set
	/// in DefinesOccurrence. IFC4 allows several sets (IfcPropertySetDefinitionSet); IFC2x3 writes
	/// the first.
	/// </summary>
	[Serializable]
	public partial class IfcRelDefinesByProperties : IfcRelDefines
	{
		/// <summary>
		/// Changes fire the handler that keeps each object's IsDefinedBy in step.
		/// </summary>
		internal SET<IfcObjectDefinition> mRelatedObjects = new SET<IfcObjectDefinition>();
		/// <summary>
		/// A set because IFC4 lets one relationship carry several property sets.
		/// </summary>
		internal SET<IfcPropertySetDefinition> mRelatingPropertyDefinition = new SET<IfcPropertySetDefinition>();

		public SET<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }
		public SET<IfcPropertySetDefinition> RelatingPropertyDefinition { get { return mRelatingPropertyDefinition; } }

		internal IfcRelDefinesByProperties() : base() { }
		internal IfcRelDefinesByProperties(DatabaseIfc db, IfcRelDefinesByProperties r, DuplicateOptions options) : base(db, r, options)
		{
			// Property sets are always duplicated; related objects only with downstream, each
			// without its host.
			mRelatingPropertyDefinition.AddRange(r.mRelatingPropertyDefinition.Select(x => db.Factory.Duplicate(x, options)));
			if (options.DuplicateDownstream)
				mRelatedObjects.AddRange(r.mRelatedObjects.Select(x => db.Factory.Duplicate(x, new DuplicateOptions(options) { DuplicateHost = false })));
		}
		/// <summary>
		/// Made with the set only; objects join later.
		/// </summary>
		public IfcRelDefinesByProperties(IfcPropertySetDefinition pset) : base(pset.Database) { mRelatingPropertyDefinition.Add(pset); }
		/// <summary>
		/// The objects and property sets leave the relationship; with children, property sets that
		/// define nothing else are disposed.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// Objects leave first, their IsDefinedBy updated by the handler.
			foreach (IfcObjectDefinition o in mRelatedObjects.ToList())
				mRelatedObjects.Remove(o);
			foreach (IfcPropertySetDefinition pset in mRelatingPropertyDefinition.ToList())
			{
				mRelatingPropertyDefinition.Remove(pset);
				// With children a set that no longer defines anything is disposed, while a set
				// still used by another relationship survives.
				if (children && pset.mDefinesOccurrence.Count == 0)
					pset.Dispose(true);
			}
			return base.DisposeWorker(children);
		}
		public IfcRelDefinesByProperties(IfcObjectDefinition related, IfcPropertySetDefinition pset) : this(pset) { mRelatedObjects.Add(related); }
		/// <summary>
		/// All objects given join, each getting IsDefinedBy through the handler.
		/// </summary>
		public IfcRelDefinesByProperties(IEnumerable<IfcObjectDefinition> related, IfcPropertySetDefinition pset) : this(pset) { mRelatedObjects.AddRange(related); }

		protected override void initialize()
		{
			base.initialize();
			mRelatedObjects.CollectionChanged += relatedObjects_CollectionChanged;
			// Both handlers are needed: one for the objects, one for the sets' DefinesOccurrence.
			mRelatingPropertyDefinition.CollectionChanged += relatingPropertyDefinition_CollectionChanged;
		}
		private void relatedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
				foreach (IfcObjectDefinition o in e.NewItems)
				{
					// A joining object lists this relationship in IsDefinedBy once.
					if (o is IfcObject obj && !obj.mIsDefinedBy.Contains(this))
						obj.mIsDefinedBy.Add(this);
					else if (o is IfcContext context && !context.mIsDefinedBy.Contains(this))
						context.mIsDefinedBy.Add(this);
				}
			// A leaving object drops this relationship from IsDefinedBy.
			if (e.OldItems != null)
				foreach (IfcObjectDefinition o in e.OldItems)
					if (o is IfcObject obj)
						obj.mIsDefinedBy.Remove(this);
		}
		private void relatingPropertyDefinition_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Each set lists this relationship in DefinesOccurrence, which DisposeWorker reads to
			// decide whether the set is still in use.
			if (e.NewItems != null)
				foreach (IfcPropertySetDefinition pset in e.NewItems)
					if (pset != null && !pset.mDefinesOccurrence.Contains(this))
						pset.mDefinesOccurrence.Add(this);
			// A leaving set drops this relationship from DefinesOccurrence.
			if (e.OldItems != null)
				foreach (IfcPropertySetDefinition pset in e.OldItems)
					if (pset != null)
						pset.mDefinesOccurrence.Remove(this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 defines objects only (types hold their property sets).
			List<IfcObjectDefinition> related = mRelatedObjects.Where(x => release >= ReleaseVersion.IFC4 || x is IfcObject).ToList();
			// Nothing is written when no object is left for the release or there is no set.
			if (related.Count == 0 || mRelatingPropertyDefinition.Count == 0)
				return null;
			// One set, or any release before IFC4, is written as a single link to the first set;
			// otherwise as a list. E.g. sets #4 and #5 give (#4,#5) in IFC4 and #4 in IFC2x3.
			string psets = mRelatingPropertyDefinition.Count == 1 || release < ReleaseVersion.IFC4 ? "#" + mRelatingPropertyDefinition.First().StepId : writeSet(mRelatingPropertyDefinition);
			return base.BuildStringSTEP(release) + "," + writeSet(related) + "," + psets;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Objects are read first, matching the order written.
			mRelatedObjects.AddRange(links<IfcObjectDefinition>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			// A single set is a link; a set of sets (IFC4) is a list of links.
			while (pos < len && str[pos] == ' ')
				pos++;
			// After the spaces, an opening bracket marks a list of sets; anything else is read as
			// one link.
			if (pos < len && str[pos] == '(')
				mRelatingPropertyDefinition.AddRange(links<IfcPropertySetDefinition>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			else
			{
				// A null link adds nothing.
				IfcPropertySetDefinition pset = link<IfcPropertySetDefinition>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
				if (pset != null)
					mRelatingPropertyDefinition.Add(pset);
			}
		}
	}

	/// <summary>
	/// Typing of occurrences: the type holds this relationship in Types, each occurrence in
	/// IsTypedBy.
	/// </summary>
	[Serializable]
	public partial class IfcRelDefinesByType : IfcRelDefines
	{
		/// <summary>
		/// Changes fire the handler that keeps each object's IsTypedBy in step.
		/// </summary>
		internal SET<IfcObject> mRelatedObjects = new SET<IfcObject>();
		internal IfcTypeObject mRelatingType = null;

		public SET<IfcObject> RelatedObjects { get { return mRelatedObjects; } }
		public IfcTypeObject RelatingType
		{
			get { return mRelatingType; }
			// The old type's mTypes is cleared only if it still points here; the new type's mTypes
			// is then pointed at this relationship.
			set { if (mRelatingType != null && mRelatingType.mTypes == this) mRelatingType.mTypes = null; mRelatingType = value; if (value != null) value.mTypes = this; }
		}

		internal IfcRelDefinesByType() : base() { }
		internal IfcRelDefinesByType(DatabaseIfc db, IfcRelDefinesByType r, DuplicateOptions options) : base(db, r, options)
		{
			// The type copy is made without downstream.
			RelatingType = db.Factory.Duplicate(r.mRelatingType, new DuplicateOptions(options) { DuplicateDownstream = false });
			// Occurrences come only with downstream, each without its host.
			if (options.DuplicateDownstream)
				mRelatedObjects.AddRange(r.mRelatedObjects.Select(x => db.Factory.Duplicate(x, new DuplicateOptions(options) { DuplicateHost = false })));
		}
		/// <summary>
		/// Made with the type only; occurrences join later.
		/// </summary>
		public IfcRelDefinesByType(IfcTypeObject type) : base(type.Database) { RelatingType = type; }
		protected override bool DisposeWorker(bool children)
		{
			// Occurrences leave first, their IsTypedBy cleared by the handler.
			foreach (IfcObject o in mRelatedObjects.ToList())
				mRelatedObjects.Remove(o);
			// The type is released last.
			RelatingType = null;
			return base.DisposeWorker(children);
		}
		public IfcRelDefinesByType(IfcObject related, IfcTypeObject type) : this(type) { mRelatedObjects.Add(related); }
		/// <summary>
		/// All objects given join, each getting IsTypedBy through the handler.
		/// </summary>
		public IfcRelDefinesByType(IEnumerable<IfcObject> related, IfcTypeObject type) : this(type) { mRelatedObjects.AddRange(related); }

		protected override void initialize()
		{
			base.initialize();
			mRelatedObjects.CollectionChanged += relatedObjects_CollectionChanged;
		}
		private void relatedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A joining occurrence is taken out of its earlier typing first, so an object has at
			// most one type.
			if (e.NewItems != null)
				foreach (IfcObject o in e.NewItems)
					if (o != null && o.mIsTypedBy != this)
					{
						if (o.mIsTypedBy != null)
							o.mIsTypedBy.mRelatedObjects.Remove(o);
						o.mIsTypedBy = this;
					}
			// A leaving occurrence's link is cleared only if it still points here.
			if (e.OldItems != null)
				foreach (IfcObject o in e.OldItems)
					if (o != null && o.mIsTypedBy == this)
						o.mIsTypedBy = null;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a type or without occurrences.
			if (mRelatingType == null || mRelatedObjects.Count == 0)
				return null;
			// Occurrences then type, e.g. objects #20 and #21 typed by #30 give ,(#20,#21),#30
			// after the root attributes.
			return base.BuildStringSTEP(release) + "," + writeSet(mRelatedObjects) + ",#" + mRelatingType.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Occurrences are read first, in the order written.
			List<IfcObject> related = links<IfcObject>(dictionary, ParserSTEP.StripListLink(str, ref pos, len));
			RelatingType = link<IfcTypeObject>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// They are added after the type is set.
			mRelatedObjects.AddRange(related);
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcRelDefinesByTemplate : IfcRelDefines
	{
		internal SET<IfcPropertySetDefinition> mRelatedPropertySets = new SET<IfcPropertySetDefinition>();
		internal IfcPropertySetTemplate mRelatingTemplate = null;

		public SET<IfcPropertySetDefinition> RelatedPropertySets { get { return mRelatedPropertySets; } }
		/// <summary>
		/// A plain setter: the template keeps no inverse link.
		/// </summary>
		public IfcPropertySetTemplate RelatingTemplate { get { return mRelatingTemplate; } set { mRelatingTemplate = value; } }

		internal IfcRelDefinesByTemplate() : base() { }
		internal IfcRelDefinesByTemplate(DatabaseIfc db, IfcRelDefinesByTemplate r, DuplicateOptions options) : base(db, r, options)
		{
			// The template and the property sets are both duplicated with the full options.
			RelatingTemplate = db.Factory.Duplicate(r.mRelatingTemplate, options);
			mRelatedPropertySets.AddRange(r.mRelatedPropertySets.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcRelDefinesByTemplate(IEnumerable<IfcPropertySetDefinition> related, IfcPropertySetTemplate template) : base(template.Database)
		{
			// The field is set directly, with no inverse on the template.
			mRelatingTemplate = template;
			mRelatedPropertySets.AddRange(related);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Null before IFC4, which has no such relationship, and when either side is missing.
			if (release < ReleaseVersion.IFC4 || mRelatingTemplate == null || mRelatedPropertySets.Count == 0)
				return null;
			// Property sets as a list, then the template link.
			return base.BuildStringSTEP(release) + "," + writeSet(mRelatedPropertySets) + ",#" + mRelatingTemplate.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRelatedPropertySets.AddRange(links<IfcPropertySetDefinition>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			// Sets are read first, matching the order written.
			mRelatingTemplate = link<IfcPropertySetTemplate>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	#region Assignments
	/// <summary>
	/// Assignment of objects: each related object lists this relationship in HasAssignments.
	/// RelatedObjectsType is written unset; IFC2x3 assigns objects only.
	/// </summary>
	[Serializable]
	public abstract partial class IfcRelAssigns : IfcRelationship
	{
		/// <summary>
		/// Changes fire the handler that keeps each object's HasAssignments in step.
		/// </summary>
		internal SET<IfcObjectDefinition> mRelatedObjects = new SET<IfcObjectDefinition>();
		public SET<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }
		/// <summary>
		/// What the objects are assigned to: the group, product, process or control.
		/// </summary>
		public abstract IBaseClassIfc Relating();

		protected IfcRelAssigns() : base() { }
		protected IfcRelAssigns(DatabaseIfc db) : base(db) { }
		protected IfcRelAssigns(DatabaseIfc db, IfcRelAssigns r, DuplicateOptions options) : base(db, r, options)
		{
			// Related objects come only with downstream, each without its host.
			if (options.DuplicateDownstream)
				mRelatedObjects.AddRange(r.mRelatedObjects.Select(x => db.Factory.Duplicate(x, new DuplicateOptions(options) { DuplicateHost = false })));
		}
		/// <summary>
		/// Made with one related object.
		/// </summary>
		protected IfcRelAssigns(IfcObjectDefinition related) : base(related.Database) { mRelatedObjects.Add(related); }
		protected override bool DisposeWorker(bool children)
		{
			// Snapshot because each Remove fires the handler while the set is walked.
			foreach (IfcObjectDefinition o in mRelatedObjects.ToList())
				mRelatedObjects.Remove(o);
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// Null entries are dropped before joining.
		/// </summary>
		protected IfcRelAssigns(IEnumerable<IfcObjectDefinition> related, DatabaseIfc db) : base(db) { mRelatedObjects.AddRange(related.Where(x => x != null)); }

		protected override void initialize()
		{
			base.initialize();
			// This subscription keeps each object's HasAssignments in step with the set.
			mRelatedObjects.CollectionChanged += relatedObjects_CollectionChanged;
		}
		private void relatedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A joining object lists this assignment once.
			if (e.NewItems != null)
				foreach (IfcObjectDefinition o in e.NewItems)
					if (o != null && !o.mHasAssignments.Contains(this))
						o.mHasAssignments.Add(this);
			// A leaving object drops this assignment.
			if (e.OldItems != null)
				foreach (IfcObjectDefinition o in e.OldItems)
					if (o != null)
						o.mHasAssignments.Remove(this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// E.g. related #3 (an object) and #4 (a type) are written (#3) for IFC2x3 and (#3,#4)
			// for IFC4.
			IEnumerable<IfcObjectDefinition> related = release < ReleaseVersion.IFC4 ? mRelatedObjects.Where(x => x is IfcObject) : mRelatedObjects;
			return base.BuildStringSTEP(release) + "," + writeSet(related) + ",$";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRelatedObjects.AddRange(links<IfcObjectDefinition>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			// The RelatedObjectsType field is read past and not kept.
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	[Serializable]
	public partial class IfcRelAssignsToGroup : IfcRelAssigns
	{
		internal IfcGroup mRelatingGroup = null;
		public IfcGroup RelatingGroup
		{
			get { return mRelatingGroup; }
			// The old group drops this assignment before the new group lists it in IsGroupedBy.
			set { if (mRelatingGroup != null) mRelatingGroup.mIsGroupedBy.Remove(this); mRelatingGroup = value; if (value != null && !value.mIsGroupedBy.Contains(this)) value.mIsGroupedBy.Add(this); }
		}

		public override IBaseClassIfc Relating() { return mRelatingGroup; }

		internal IfcRelAssignsToGroup() : base() { }
		/// <summary>
		/// The group copy is made without downstream, so the group's other assignments stay behind.
		/// </summary>
		internal IfcRelAssignsToGroup(DatabaseIfc db, IfcRelAssignsToGroup r, DuplicateOptions options) : base(db, r, options) { RelatingGroup = db.Factory.Duplicate(r.mRelatingGroup, new DuplicateOptions(options) { DuplicateDownstream = false }); }
		public IfcRelAssignsToGroup(IfcGroup group) : base(group.Database) { RelatingGroup = group; }
		/// <summary>
		/// The related object joins in the base constructor, before the group is set.
		/// </summary>
		public IfcRelAssignsToGroup(IfcObjectDefinition related, IfcGroup group) : base(related) { RelatingGroup = group; }
		public IfcRelAssignsToGroup(IEnumerable<IfcObjectDefinition> related, IfcGroup group) : base(related, group.Database) { RelatingGroup = group; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a group or without related objects.
			if (mRelatingGroup == null || mRelatedObjects.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingGroup.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The group goes through the setter so it lists this assignment.
			RelatingGroup = link<IfcGroup>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelAssignsToProduct : IfcRelAssigns
	{
		internal IfcProductSelect mRelatingProduct = null;
		public IfcProductSelect RelatingProduct
		{
			get { return mRelatingProduct; }
			set
			{
				// The inverse lives on whichever kind the relating product is, a product or a type
				// product; other kinds get none.
				if (mRelatingProduct is IfcProduct oldProduct) oldProduct.mReferencedBy.Remove(this);
				else if (mRelatingProduct is IfcTypeProduct oldType) oldType.mReferencedBy.Remove(this);
				mRelatingProduct = value;
				if (value is IfcProduct product && !product.mReferencedBy.Contains(this)) product.mReferencedBy.Add(this);
				else if (value is IfcTypeProduct type && !type.mReferencedBy.Contains(this)) type.mReferencedBy.Add(this);
			}
		}

		public override IBaseClassIfc Relating() { return mRelatingProduct; }

		internal IfcRelAssignsToProduct() : base() { }
		/// <summary>
		/// The relating product is duplicated without downstream and cast back to the select.
		/// </summary>
		internal IfcRelAssignsToProduct(DatabaseIfc db, IfcRelAssignsToProduct r, DuplicateOptions options) : base(db, r, options) { RelatingProduct = db.Factory.Duplicate(r.mRelatingProduct as BaseClassIfc, new DuplicateOptions(options) { DuplicateDownstream = false }) as IfcProductSelect; }
		public IfcRelAssignsToProduct(IfcObjectDefinition related, IfcProductSelect relating) : base(related) { RelatingProduct = relating; }
		/// <summary>
		/// Made in the relating product's database.
		/// </summary>
		public IfcRelAssignsToProduct(IEnumerable<IfcObjectDefinition> related, IfcProductSelect relating) : base(related, (relating as BaseClassIfc).Database) { RelatingProduct = relating; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 only a product may be relating; a type product makes the relationship
			// unwritable there.
			if (mRelatingProduct == null || mRelatedObjects.Count == 0 || (release < ReleaseVersion.IFC4 && !(mRelatingProduct is IfcProduct)))
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingProduct.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The relating product goes through the setter so it lists this assignment.
			RelatingProduct = link<IfcProductSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// An action or event in time; IFC4 adds its Identification and LongDescription.
	/// </summary>
	[Serializable]
	public abstract partial class IfcProcess : IfcObject, IfcProcessSelect
	{
		internal string mIdentification = "", mLongDescription = "";
		internal SET<IfcRelAssignsToProcess> mOperatesOn = new SET<IfcRelAssignsToProcess>();
		/// <summary>
		/// Filled by IfcRelSequence setters: predecessors where this process is relating,
		/// successors where it is related.
		/// </summary>
		internal SET<IfcRelSequence> mIsPredecessorTo = new SET<IfcRelSequence>(), mIsSuccessorFrom = new SET<IfcRelSequence>();
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public string LongDescription { get { return mLongDescription; } set { mLongDescription = value ?? ""; } }
		public SET<IfcRelAssignsToProcess> OperatesOn { get { return mOperatesOn; } }
		public SET<IfcRelSequence> IsPredecessorTo { get { return mIsPredecessorTo; } }
		public SET<IfcRelSequence> IsSuccessorFrom { get { return mIsSuccessorFrom; } }

		protected IfcProcess() : base() { }
		protected IfcProcess(DatabaseIfc db) : base(db) { }
		protected IfcProcess(DatabaseIfc db, IfcProcess p, DuplicateOptions options) : base(db, p, options)
		{
			mIdentification = p.mIdentification;
			mLongDescription = p.mLongDescription;
			// Without downstream only the two texts come.
			if (!options.DuplicateDownstream)
				return;
			// Assignments to this process come with it.
			foreach (IfcRelAssignsToProcess assigns in p.mOperatesOn)
				db.Factory.Duplicate(assigns, options);
			// Only IsPredecessorTo is walked, so each sequence is duplicated from its relating
			// side.
			foreach (IfcRelSequence sequence in p.mIsPredecessorTo)
				db.Factory.Duplicate(sequence, options);
		}
		/// <summary>
		/// This process is nested in the parent, directly or through other processes.
		/// </summary>
		internal bool IsChildOf(IfcProcess parent)
		{
			// Climbs the chain of nesting: a task C nested in B, nested in A, is a child of both B
			// and A.
			for (IfcObjectDefinition o = mNests == null ? null : mNests.RelatingObject; o != null; o = o.mNests == null ? null : o.mNests.RelatingObject)
			{
				if (o == parent)
					return true;
			}
			return false;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the two attributes are neither written nor read.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + (string.IsNullOrEmpty(mIdentification) ? ",$" : ",'" + ParserSTEP.Encode(mIdentification) + "'") +
				(string.IsNullOrEmpty(mLongDescription) ? ",$" : ",'" + ParserSTEP.Encode(mLongDescription) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Reading mirrors writing: before IFC4 nothing more is read.
			if (release < ReleaseVersion.IFC4)
				return;
			mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mLongDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// What controls or constrains other objects; IFC4 adds its Identification.
	/// </summary>
	[Serializable]
	public abstract partial class IfcControl : IfcObject
	{
		internal string mIdentification = "";
		/// <summary>
		/// Filled by the RelatingControl setter of control assignments.
		/// </summary>
		internal SET<IfcRelAssignsToControl> mControls = new SET<IfcRelAssignsToControl>();
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public SET<IfcRelAssignsToControl> Controls { get { return mControls; } }
		/// <summary>
		/// The object is controlled by this control (through a control assignment).
		/// </summary>
		public void Assign(IfcObjectDefinition related) { new IfcRelAssignsToControl(this, related); }

		protected IfcControl() : base() { }
		protected IfcControl(DatabaseIfc db) : base(db) { }
		protected IfcControl(DatabaseIfc db, IfcControl c, DuplicateOptions options) : base(db, c, options)
		{
			mIdentification = c.mIdentification;
			// Control assignments come only with downstream.
			if (options.DuplicateDownstream)
				foreach (IfcRelAssignsToControl assigns in c.mControls)
					db.Factory.Duplicate(assigns, options);
		}
		/// <summary>
		/// Bakes the products this control controls on the layer; while level + 1 is below levels,
		/// those of the controls nested in it too.
		/// </summary>
		internal void HighlightProduct(RhinoDoc doc, Layer layer, int level, int levels)
		{
			// A new factory and new default options are made on each call, so nested calls share
			// neither cache nor settings.
			IfcObjectDefinition.RhinoFactory factory = new IfcObjectDefinition.RhinoFactory(doc, layer);
			IfcObjectDefinition.RhinoGenerateOptions options = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase));
			// mScaleToCAD multiplied by the database's ScaleSI, passed to each product's bake.
			double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * mDatabase.ScaleSI;
			// Shared by reference across the products baked in this call, starting at zero on each
			// call.
			int count = 0;
			foreach (IfcProduct product in mControls.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
				product.BakeGeometry(factory, layer, new IfcProduct.TransformAndScale(Transform.Identity, scale, doc.CreateDefaultAttributes()), options, ref count);
			// E.g. level 0 with levels 2 bakes the controls nested one step down, at level 1; for
			// them 1 + 1 is not below 2, so their nested controls are not baked.
			if (level + 1 < levels)
			{
				foreach (IfcControl control in IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcControl>())
					control.HighlightProduct(doc, layer, level + 1, levels);
			}
			// Redraw runs at the end of every call, nested ones included.
			doc.Views.Redraw();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// Identification is written only from IFC4.
			return base.BuildStringSTEP(release) + (string.IsNullOrEmpty(mIdentification) ? ",$" : ",'" + ParserSTEP.Encode(mIdentification) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read only from IFC4, mirroring the writer.
			if (release >= ReleaseVersion.IFC4)
				mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	[Serializable]
	public partial class IfcRelAssignsToProcess : IfcRelAssigns
	{
		internal IfcProcessSelect mRelatingProcess = null;
		internal IfcMeasureWithUnit mQuantityInProcess = null;
		public IfcProcessSelect RelatingProcess
		{
			get { return mRelatingProcess; }
			set
			{
				// Only processes record the assignment in OperatesOn; a process type gets no
				// inverse.
				if (mRelatingProcess is IfcProcess oldProcess) oldProcess.mOperatesOn.Remove(this);
				mRelatingProcess = value;
				if (value is IfcProcess process && !process.mOperatesOn.Contains(this)) process.mOperatesOn.Add(this);
			}
		}
		public IfcMeasureWithUnit QuantityInProcess { get { return mQuantityInProcess; } set { mQuantityInProcess = value; } }

		public override IBaseClassIfc Relating() { return mRelatingProcess; }

		internal IfcRelAssignsToProcess() : base() { }
		internal IfcRelAssignsToProcess(DatabaseIfc db, IfcRelAssignsToProcess r, DuplicateOptions options) : base(db, r, options)
		{
			// The relating process is duplicated without downstream and cast back to the select.
			RelatingProcess = db.Factory.Duplicate(r.mRelatingProcess as BaseClassIfc, new DuplicateOptions(options) { DuplicateDownstream = false }) as IfcProcessSelect;
			// The quantity is duplicated with the full options.
			mQuantityInProcess = db.Factory.Duplicate(r.mQuantityInProcess, options);
		}
		public IfcRelAssignsToProcess(IfcProcessSelect relating, IfcObjectDefinition related) : base(related) { RelatingProcess = relating; }
		public IfcRelAssignsToProcess(IfcProcessSelect relating, IEnumerable<IfcObjectDefinition> related) : base(related, (relating as BaseClassIfc).Database) { RelatingProcess = relating; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatingProcess == null || mRelatedObjects.Count == 0)
				return null;
			// QuantityInProcess is written as $ when unset.
			return base.BuildStringSTEP(release) + ",#" + mRelatingProcess.StepId + "," + writeLink(mQuantityInProcess);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingProcess = link<IfcProcessSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// The quantity is read after the process, in the order written.
			mQuantityInProcess = link<IfcMeasureWithUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelAssignsToControl : IfcRelAssigns
	{
		internal IfcControl mRelatingControl = null;
		public IfcControl RelatingControl
		{
			get { return mRelatingControl; }
			// The old control drops this assignment before the new one lists it in Controls.
			set { if (mRelatingControl != null) mRelatingControl.mControls.Remove(this); mRelatingControl = value; if (value != null && !value.mControls.Contains(this)) value.mControls.Add(this); }
		}

		public override IBaseClassIfc Relating() { return mRelatingControl; }

		internal IfcRelAssignsToControl() : base() { }
		/// <summary>
		/// The control copy is made without downstream.
		/// </summary>
		internal IfcRelAssignsToControl(DatabaseIfc db, IfcRelAssignsToControl r, DuplicateOptions options) : base(db, r, options) { RelatingControl = db.Factory.Duplicate(r.mRelatingControl, new DuplicateOptions(options) { DuplicateDownstream = false }); }
		public IfcRelAssignsToControl(IfcControl relating, IfcObjectDefinition related) : base(related) { RelatingControl = relating; }
		public IfcRelAssignsToControl(IfcControl relating, IEnumerable<IfcObjectDefinition> related) : base(related, relating.Database) { RelatingControl = relating; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a control or without related objects.
			if (mRelatingControl == null || mRelatedObjects.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingControl.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingControl = link<IfcControl>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// IFC2x3 only: tasks assigned to a work control with their schedule time. IFC4 writes the
	/// plain control assignment (the time is held by the task there).
	/// </summary>
	[Serializable]
	public partial class IfcRelAssignsTasks : IfcRelAssignsToControl
	{
		internal IfcScheduleTimeControl mTimeForTask = null;
		public IfcScheduleTimeControl TimeForTask { get { return mTimeForTask; } set { mTimeForTask = value; } }

		internal IfcRelAssignsTasks() : base() { }
		/// <summary>
		/// The schedule time is duplicated with the full options.
		/// </summary>
		internal IfcRelAssignsTasks(DatabaseIfc db, IfcRelAssignsTasks r, DuplicateOptions options) : base(db, r, options) { mTimeForTask = db.Factory.Duplicate(r.mTimeForTask, options); }
		public IfcRelAssignsTasks(IfcWorkControl relating, IfcTask related) : base(relating, related) { }

		/// <summary>
		/// From IFC4 the class is written under its parent's name, matching the text
		/// BuildStringSTEP writes there.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release >= ReleaseVersion.IFC4 ? "IfcRelAssignsToControl" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// An empty base text is passed on as it is; from IFC4 the time is left off.
			if (string.IsNullOrEmpty(str) || release >= ReleaseVersion.IFC4)
				return str;
			// Before IFC4 the time link follows, $ when unset.
			return str + "," + writeLink(mTimeForTask);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The time is read only before IFC4, mirroring the writer.
			if (release < ReleaseVersion.IFC4)
				mTimeForTask = link<IfcScheduleTimeControl>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}
	#endregion

	#region Associations
	/// <summary>
	/// Association of external information: each related definition lists this relationship in
	/// HasAssociations.
	/// </summary>
	[Serializable]
	public abstract partial class IfcRelAssociates : IfcRelationship
	{
		/// <summary>
		/// Changes fire the handler that keeps each definition's HasAssociations in step.
		/// </summary>
		internal SET<IfcDefinitionSelect> mRelatedObjects = new SET<IfcDefinitionSelect>();
		public SET<IfcDefinitionSelect> RelatedObjects { get { return mRelatedObjects; } }
		/// <summary>
		/// What is associated: the material, classification, document or library.
		/// </summary>
		public abstract IBaseClassIfc Relating();

		protected IfcRelAssociates() : base() { }
		protected IfcRelAssociates(DatabaseIfc db) : base(db) { }
		protected override bool DisposeWorker(bool children)
		{
			// Snapshot because each Remove fires the handler while the set is walked.
			foreach (IfcDefinitionSelect d in mRelatedObjects.ToList())
				mRelatedObjects.Remove(d);
			return base.DisposeWorker(children);
		}
		protected IfcRelAssociates(DatabaseIfc db, IfcRelAssociates r, DuplicateOptions options) : base(db, r, options)
		{
			// Related definitions come only with downstream, each without its host.
			if (options.DuplicateDownstream)
				mRelatedObjects.AddRange(r.mRelatedObjects.Select(x => db.Factory.Duplicate(x as BaseClassIfc, new DuplicateOptions(options) { DuplicateHost = false }) as IfcDefinitionSelect));
		}

		protected override void initialize()
		{
			base.initialize();
			// This subscription keeps each definition's HasAssociations in step with the set.
			mRelatedObjects.CollectionChanged += relatedObjects_CollectionChanged;
		}
		private void relatedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
				foreach (IfcDefinitionSelect d in e.NewItems)
				{
					// Object definitions and property definitions keep separate lists; a
					// definition of any other kind joins without an inverse.
					if (d is IfcObjectDefinition od && !od.mHasAssociations.Contains(this))
						od.mHasAssociations.Add(this);
					else if (d is IfcPropertyDefinition pd && !pd.mHasAssociations.Contains(this))
						pd.mHasAssociations.Add(this);
				}
			if (e.OldItems != null)
				foreach (IfcDefinitionSelect d in e.OldItems)
				{
					// A leaving definition drops this association from its list.
					if (d is IfcObjectDefinition od)
						od.mHasAssociations.Remove(this);
					else if (d is IfcPropertyDefinition pd)
						pd.mHasAssociations.Remove(this);
				}
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Only related definitions that are BaseClassIfc are written.
			return base.BuildStringSTEP(release) + "," + writeSet(mRelatedObjects.OfType<BaseClassIfc>());
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Unresolved ids are dropped on reading.
			mRelatedObjects.AddRange(links<IfcDefinitionSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	[Serializable]
	public partial class IfcRelAssociatesMaterial : IfcRelAssociates
	{
		internal IfcMaterialSelect mRelatingMaterial = null;
		public IfcMaterialSelect RelatingMaterial
		{
			get { return mRelatingMaterial; }
			set
			{
				// Material definitions and usage definitions each keep an AssociatedTo list; other
				// material selects get no inverse.
				if (mRelatingMaterial is IfcMaterialDefinition oldDefinition) oldDefinition.mAssociatedTo.Remove(this);
				else if (mRelatingMaterial is IfcMaterialUsageDefinition oldUsage) oldUsage.mAssociatedTo.Remove(this);
				mRelatingMaterial = value;
				if (value is IfcMaterialDefinition definition && !definition.mAssociatedTo.Contains(this)) definition.mAssociatedTo.Add(this);
				else if (value is IfcMaterialUsageDefinition usage && !usage.mAssociatedTo.Contains(this)) usage.mAssociatedTo.Add(this);
			}
		}

		public override IBaseClassIfc Relating() { return mRelatingMaterial; }

		internal IfcRelAssociatesMaterial() : base() { }
		/// <summary>
		/// The material is duplicated with the full options and cast back to the select.
		/// </summary>
		internal IfcRelAssociatesMaterial(DatabaseIfc db, IfcRelAssociatesMaterial r, DuplicateOptions options) : base(db, r, options) { RelatingMaterial = db.Factory.Duplicate(r.mRelatingMaterial as BaseClassIfc, options) as IfcMaterialSelect; }
		public IfcRelAssociatesMaterial(IfcMaterialSelect material) : base((material as BaseClassIfc).Database) { RelatingMaterial = material; }
		/// <summary>
		/// The related definition joins after the material is set.
		/// </summary>
		public IfcRelAssociatesMaterial(IfcMaterialSelect material, IfcDefinitionSelect related) : this(material) { mRelatedObjects.Add(related); }
		public IfcRelAssociatesMaterial(IfcMaterialSelect material, IEnumerable<IfcDefinitionSelect> related) : this(material) { mRelatedObjects.AddRange(related); }
		// WHERE rules AllowedElements and NoVoidElement: elements (not openings), element types, structural members and ports
		public static bool valid(IfcDefinitionSelect related) { return (related is IfcElement && !(related is IfcFeatureElementSubtraction)) || related is IfcElementType || related is IfcStructuralMember || related is IfcPort; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a material or without related definitions.
			if (mRelatingMaterial == null || mRelatedObjects.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingMaterial.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The material goes through the setter so its AssociatedTo is updated.
			RelatingMaterial = link<IfcMaterialSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelAssociatesClassification : IfcRelAssociates
	{
		internal IfcClassificationSelect mRelatingClassification = null;
		public IfcClassificationSelect RelatingClassification
		{
			get { return mRelatingClassification; }
			set
			{
				// References and classifications keep different inverse lists.
				if (mRelatingClassification is IfcClassificationReference oldReference) oldReference.mClassificationRefForObjects.Remove(this);
				else if (mRelatingClassification is IfcClassification oldClassification) oldClassification.mClassificationForObjects.Remove(this);
				mRelatingClassification = value;
				if (value is IfcClassificationReference reference && !reference.mClassificationRefForObjects.Contains(this)) reference.mClassificationRefForObjects.Add(this);
				else if (value is IfcClassification classification && !classification.mClassificationForObjects.Contains(this)) classification.mClassificationForObjects.Add(this);
			}
		}

		public override IBaseClassIfc Relating() { return mRelatingClassification; }

		internal IfcRelAssociatesClassification() : base() { }
		/// <summary>
		/// The classification is duplicated with the full options and cast back to the select.
		/// </summary>
		internal IfcRelAssociatesClassification(DatabaseIfc db, IfcRelAssociatesClassification r, DuplicateOptions options) : base(db, r, options) { RelatingClassification = db.Factory.Duplicate(r.mRelatingClassification as BaseClassIfc, options) as IfcClassificationSelect; }
		public IfcRelAssociatesClassification(IfcClassificationSelect classification) : base((classification as BaseClassIfc).Database) { RelatingClassification = classification; }
		public IfcRelAssociatesClassification(IfcClassificationSelect classification, IfcDefinitionSelect related) : this(classification) { mRelatedObjects.Add(related); }
		public IfcRelAssociatesClassification(IfcClassificationSelect classification, IEnumerable<IfcDefinitionSelect> related) : this(classification) { mRelatedObjects.AddRange(related); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a classification or without related definitions.
			if (mRelatingClassification == null || mRelatedObjects.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingClassification.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingClassification = link<IfcClassificationSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelAssociatesDocument : IfcRelAssociates
	{
		internal IfcDocumentSelect mRelatingDocument = null;
		public IfcDocumentSelect RelatingDocument
		{
			get { return mRelatingDocument; }
			set
			{
				// Only document references record the association; other document selects get no
				// inverse.
				if (mRelatingDocument is IfcDocumentReference oldReference) oldReference.mDocumentRefForObjects.Remove(this);
				mRelatingDocument = value;
				if (value is IfcDocumentReference reference && !reference.mDocumentRefForObjects.Contains(this)) reference.mDocumentRefForObjects.Add(this);
			}
		}

		public override IBaseClassIfc Relating() { return mRelatingDocument; }

		internal IfcRelAssociatesDocument() : base() { }
		/// <summary>
		/// The document is duplicated with the full options and cast back to the select.
		/// </summary>
		internal IfcRelAssociatesDocument(DatabaseIfc db, IfcRelAssociatesDocument r, DuplicateOptions options) : base(db, r, options) { RelatingDocument = db.Factory.Duplicate(r.mRelatingDocument as BaseClassIfc, options) as IfcDocumentSelect; }
		public IfcRelAssociatesDocument(IfcDocumentSelect document) : base((document as BaseClassIfc).Database) { RelatingDocument = document; }
		public IfcRelAssociatesDocument(IfcDocumentSelect document, IfcDefinitionSelect related) : this(document) { mRelatedObjects.Add(related); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a document or without related definitions.
			if (mRelatingDocument == null || mRelatedObjects.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingDocument.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingDocument = link<IfcDocumentSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelAssociatesLibrary : IfcRelAssociates
	{
		internal IfcLibrarySelect mRelatingLibrary = null;
		/// <summary>
		/// A plain setter: the library keeps no inverse link.
		/// </summary>
		public IfcLibrarySelect RelatingLibrary { get { return mRelatingLibrary; } set { mRelatingLibrary = value; } }

		public override IBaseClassIfc Relating() { return mRelatingLibrary; }

		internal IfcRelAssociatesLibrary() : base() { }
		internal IfcRelAssociatesLibrary(DatabaseIfc db, IfcRelAssociatesLibrary r, DuplicateOptions options) : base(db, r, options) { RelatingLibrary = db.Factory.Duplicate(r.mRelatingLibrary as BaseClassIfc, options) as IfcLibrarySelect; }
		public IfcRelAssociatesLibrary(IfcLibrarySelect library) : base((library as BaseClassIfc).Database) { RelatingLibrary = library; }
		public IfcRelAssociatesLibrary(IfcLibrarySelect library, IfcDefinitionSelect related) : this(library) { mRelatedObjects.Add(related); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written without a library or without related definitions.
			if (mRelatingLibrary == null || mRelatedObjects.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingLibrary.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingLibrary = link<IfcLibrarySelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}
	#endregion
	[Serializable]
	public abstract partial class IfcRelConnects : IfcRelationship
	{
		protected IfcRelConnects() : base() { }
		protected IfcRelConnects(DatabaseIfc db) : base(db) { }
		protected IfcRelConnects(DatabaseIfc db, IfcRelConnects r, DuplicateOptions options) : base(db, r, options) { }
	}

	/// <summary>
	/// Precedence of two processes: the relating process lists it in IsPredecessorTo, the related
	/// one in IsSuccessorFrom. IFC2x3 writes the lag as a time measure, IFC4 as an IfcLagTime.
	/// </summary>
	[Serializable]
	public partial class IfcRelSequence : IfcRelConnects
	{
		internal IfcProcess mRelatingProcess = null, mRelatedProcess = null;
		internal IfcLagTime mTimeLag = null;
		/// <summary>
		/// A public field as well as a property, so it can be passed by reference to Enum.TryParse
		/// in the readers.
		/// </summary>
		public IfcSequenceEnum mSequenceType = IfcSequenceEnum.NOTDEFINED;
		/// <summary>
		/// Never null: the setter turns null into an empty string.
		/// </summary>
		internal string mUserDefinedSequenceType = "";

		public IfcProcess RelatingProcess
		{
			get { return mRelatingProcess; }
			// The old relating process drops this sequence from IsPredecessorTo before the new one
			// lists it.
			set { if (mRelatingProcess != null) mRelatingProcess.mIsPredecessorTo.Remove(this); mRelatingProcess = value; if (value != null && !value.mIsPredecessorTo.Contains(this)) value.mIsPredecessorTo.Add(this); }
		}
		public IfcProcess RelatedProcess
		{
			get { return mRelatedProcess; }
			// The old related process drops this sequence from IsSuccessorFrom before the new one
			// lists it.
			set { if (mRelatedProcess != null) mRelatedProcess.mIsSuccessorFrom.Remove(this); mRelatedProcess = value; if (value != null && !value.mIsSuccessorFrom.Contains(this)) value.mIsSuccessorFrom.Add(this); }
		}
		public IfcLagTime TimeLag { get { return mTimeLag; } set { mTimeLag = value; } }
		public IfcSequenceEnum SequenceType { get { return mSequenceType; } set { mSequenceType = value; } }
		public string UserDefinedSequenceType { get { return mUserDefinedSequenceType; } set { mUserDefinedSequenceType = value ?? ""; } }

		internal IfcRelSequence() : base() { }
		internal IfcRelSequence(DatabaseIfc db, IfcRelSequence r, DuplicateOptions options) : base(db, r, options)
		{
			// Both processes are duplicated with the full options.
			RelatingProcess = db.Factory.Duplicate(r.mRelatingProcess, options);
			RelatedProcess = db.Factory.Duplicate(r.mRelatedProcess, options);
			// The lag is duplicated only when set.
			if (r.mTimeLag != null)
				mTimeLag = db.Factory.Duplicate(r.mTimeLag, options);
			mSequenceType = r.mSequenceType;
			mUserDefinedSequenceType = r.mUserDefinedSequenceType;
		}
		public IfcRelSequence(IfcProcess relating, IfcProcess related) : base(relating.Database)
		{
			RelatingProcess = relating;
			RelatedProcess = related;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Both processes are needed for the text.
			if (mRelatingProcess == null || mRelatedProcess == null)
				return null;
			string str = base.BuildStringSTEP(release) + ",#" + mRelatingProcess.StepId + ",#" + mRelatedProcess.StepId;
			if (release < ReleaseVersion.IFC4)
			{
				// IFC2x3: TimeLag is a mandatory time measure and SequenceType is mandatory.
				IfcSequenceEnum type = mSequenceType == IfcSequenceEnum.USERDEFINED ? IfcSequenceEnum.NOTDEFINED : mSequenceType;
				// USERDEFINED is written as NOTDEFINED, and the lag as the number 0. whatever
				// TimeLag holds.
				return str + ",0.," + IfcProduct.enumValue(type);
			}
			// IFC4 writes the lag link, the type ($ when NOTDEFINED) and the user-defined text.
			return str + "," + writeLink(mTimeLag) + (mSequenceType == IfcSequenceEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(mSequenceType)) + IfcTypeProcess.optionalString(mUserDefinedSequenceType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingProcess = link<IfcProcess>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedProcess = link<IfcProcess>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			if (release < ReleaseVersion.IFC4)
			{
				// The IFC2x3 time measure is read past and not kept; no IfcLagTime is made from
				// it.
				ParserSTEP.StripField(str, ref pos, len);
				mSequenceType = IfcProduct.parseEnum(str, ref pos, len, IfcSequenceEnum.NOTDEFINED);
				return;
			}
			// From IFC4 the lag, type and user-defined text are read in the order written.
			mTimeLag = link<IfcLagTime>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mSequenceType = IfcProduct.parseEnum(str, ref pos, len, IfcSequenceEnum.NOTDEFINED);
			mUserDefinedSequenceType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	#endregion

	#region Coordinate reference systems and operations
	public interface IfcCoordinateReferenceSystemSelect : IBaseClassIfc { } // IfcCoordinateReferenceSystem, IfcGeometricRepresentationContext

	/// <summary>
	/// IFC4 coordinate reference system: its name, description and datums. The operation taking
	/// coordinates from it is HasCoordinateOperation.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public abstract partial class IfcCoordinateReferenceSystem : BaseClassIfc, IfcCoordinateReferenceSystemSelect
	{
		/// <summary>
		/// Never null: the setters turn null into empty strings.
		/// </summary>
		internal string mName = "", mDescription = "", mGeodeticDatum = "", mVerticalDatum = "";
		/// <summary>
		/// Set by the IfcCoordinateOperation SourceCRS setter; this class offers no setter for it.
		/// </summary>
		internal IfcCoordinateOperation mHasCoordinateOperation = null;

		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public string GeodeticDatum { get { return mGeodeticDatum; } set { mGeodeticDatum = value ?? ""; } }
		public string VerticalDatum { get { return mVerticalDatum; } set { mVerticalDatum = value ?? ""; } }
		public IfcCoordinateOperation HasCoordinateOperation { get { return mHasCoordinateOperation; } }

		protected IfcCoordinateReferenceSystem() : base() { }
		protected IfcCoordinateReferenceSystem(DatabaseIfc db, string name) : base(db) { Name = name; }
		protected IfcCoordinateReferenceSystem(DatabaseIfc db, IfcCoordinateReferenceSystem c, DuplicateOptions options) : base(db, c)
		{
			mName = c.mName;
			mDescription = c.mDescription;
			mGeodeticDatum = c.mGeodeticDatum;
			mVerticalDatum = c.mVerticalDatum;
			// Duplicating the operation runs its SourceCRS setter on the copy, which points the
			// copied source's HasCoordinateOperation at it; the returned copy is not kept.
			db.Factory.Duplicate(c.mHasCoordinateOperation, options);
		}
		/// <summary>
		/// IFC4 requires the geodetic datum; IFC4X3 has it optional.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Null before IFC4, which has no such class.
			if (release < ReleaseVersion.IFC4)
				return null;
			// Before IFC4X3 an empty datum is written as '' because it is required there; from
			// IFC4X3 it is $.
			string datum = string.IsNullOrEmpty(mGeodeticDatum) && release < ReleaseVersion.IFC4X3 ? ",''" : IfcTypeProcess.optionalString(mGeodeticDatum);
			// No root attributes precede these, so the text starts with Name, which is always
			// quoted, even when empty.
			return "'" + ParserSTEP.Encode(mName) + "'" + IfcTypeProcess.optionalString(mDescription) + datum + IfcTypeProcess.optionalString(mVerticalDatum);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reading starts at Name for the same reason.
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mGeodeticDatum = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mVerticalDatum = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcProjectedCRS : IfcCoordinateReferenceSystem
	{
		internal string mMapProjection = "", mMapZone = "";
		internal IfcNamedUnit mMapUnit = null;

		public string MapProjection { get { return mMapProjection; } set { mMapProjection = value ?? ""; } }
		public string MapZone { get { return mMapZone; } set { mMapZone = value ?? ""; } }
		public IfcNamedUnit MapUnit { get { return mMapUnit; } set { mMapUnit = value; } }

		internal IfcProjectedCRS() : base() { }
		internal IfcProjectedCRS(DatabaseIfc db, IfcProjectedCRS c, DuplicateOptions options) : base(db, c, options)
		{
			mMapProjection = c.mMapProjection;
			mMapZone = c.mMapZone;
			// The map unit is duplicated only when set.
			if (c.mMapUnit != null)
				mMapUnit = db.Factory.Duplicate(c.mMapUnit, options);
		}
		public IfcProjectedCRS(DatabaseIfc db, string name) : base(db, name) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// A null base, before IFC4, stays null.
			if (str == null)
				return null;
			// Projection and zone as optional texts, then the unit link, $ when unset.
			return str + IfcTypeProcess.optionalString(mMapProjection) + IfcTypeProcess.optionalString(mMapZone) + "," + IfcRelationship.writeLink(mMapUnit);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mMapProjection = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mMapZone = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The unit is resolved through the shared link helper, null when unknown.
			mMapUnit = IfcRelationship.link<IfcNamedUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// IFC4 operation taking coordinates from the source (a representation context or a
	/// reference system) to the target system; the source holds it in HasCoordinateOperation.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public abstract partial class IfcCoordinateOperation : BaseClassIfc
	{
		internal IfcCoordinateReferenceSystemSelect mSourceCRS = null;
		internal IfcCoordinateReferenceSystem mTargetCRS = null;

		public IfcCoordinateReferenceSystemSelect SourceCRS
		{
			get { return mSourceCRS; }
			set
			{
				// Either kind of source holds one operation; the old source forgets it only if it
				// still points here.
				if (mSourceCRS is IfcGeometricRepresentationContext oldContext && oldContext.mHasCoordinateOperation == this) oldContext.mHasCoordinateOperation = null;
				else if (mSourceCRS is IfcCoordinateReferenceSystem oldSystem && oldSystem.mHasCoordinateOperation == this) oldSystem.mHasCoordinateOperation = null;
				mSourceCRS = value;
				// The new source is pointed at this operation; other kinds of source get no link.
				if (value is IfcGeometricRepresentationContext context) context.mHasCoordinateOperation = this;
				else if (value is IfcCoordinateReferenceSystem system) system.mHasCoordinateOperation = this;
			}
		}
		public IfcCoordinateReferenceSystem TargetCRS { get { return mTargetCRS; } set { mTargetCRS = value; } }

		protected IfcCoordinateOperation() : base() { }
		/// <summary>
		/// Made in the target's database; the source goes through its setter, the target is stored
		/// directly.
		/// </summary>
		protected IfcCoordinateOperation(IfcCoordinateReferenceSystemSelect source, IfcCoordinateReferenceSystem target) : base(target.Database)
		{
			SourceCRS = source;
			mTargetCRS = target;
		}
		protected IfcCoordinateOperation(DatabaseIfc db, IfcCoordinateOperation o, DuplicateOptions options) : base(db, o)
		{
			// Both ends are duplicated with the full options.
			SourceCRS = db.Factory.Duplicate(o.mSourceCRS, options);
			mTargetCRS = db.Factory.Duplicate(o.mTargetCRS, options);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Null before IFC4 and when either end is missing.
			if (release < ReleaseVersion.IFC4 || mSourceCRS == null || mTargetCRS == null)
				return null;
			// The text starts with the source link, since no root attributes precede it.
			return "#" + mSourceCRS.StepId + ",#" + mTargetCRS.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The source goes through its setter so its HasCoordinateOperation is set on reading.
			SourceCRS = IfcRelationship.link<IfcCoordinateReferenceSystemSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mTargetCRS = IfcRelationship.link<IfcCoordinateReferenceSystem>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// A conversion to map coordinates: the map position of the source origin, the direction of
	/// its X axis on the map and the scale.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcMapConversion : IfcCoordinateOperation
	{
		/// <summary>
		/// Eastings, northings and height start at 0.
		/// </summary>
		internal double mEastings = 0, mNorthings = 0, mOrthogonalHeight = 0;
		/// <summary>
		/// The three optional values start as NaN, meaning unset.
		/// </summary>
		internal double mXAxisAbscissa = double.NaN, mXAxisOrdinate = double.NaN, mScale = double.NaN;

		public double Eastings { get { return mEastings; } set { mEastings = value; } }
		public double Northings { get { return mNorthings; } set { mNorthings = value; } }
		public double OrthogonalHeight { get { return mOrthogonalHeight; } set { mOrthogonalHeight = value; } }
		public double XAxisAbscissa { get { return mXAxisAbscissa; } set { mXAxisAbscissa = value; } }
		public double XAxisOrdinate { get { return mXAxisOrdinate; } set { mXAxisOrdinate = value; } }
		public double Scale { get { return mScale; } set { mScale = value; } }

		internal IfcMapConversion() : base() { }
		internal IfcMapConversion(DatabaseIfc db, IfcMapConversion m, DuplicateOptions options) : base(db, m, options)
		{
			mEastings = m.mEastings;
			mNorthings = m.mNorthings;
			mOrthogonalHeight = m.mOrthogonalHeight;
			mXAxisAbscissa = m.mXAxisAbscissa;
			mXAxisOrdinate = m.mXAxisOrdinate;
			mScale = m.mScale;
		}
		/// <summary>
		/// The three optional values stay NaN.
		/// </summary>
		public IfcMapConversion(IfcCoordinateReferenceSystemSelect source, IfcCoordinateReferenceSystem target, double eastings, double northings, double orthogonalHeight) : base(source, target)
		{
			mEastings = eastings;
			mNorthings = northings;
			mOrthogonalHeight = orthogonalHeight;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// A null base stays null.
			if (str == null)
				return null;
			// Lengths pass through formatLength and the three optional values through
			// DoubleOptionalToString, in schema order.
			return str + "," + formatLength(mEastings) + "," + formatLength(mNorthings) + "," + formatLength(mOrthogonalHeight) + "," + ParserSTEP.DoubleOptionalToString(mXAxisAbscissa) + "," +
				ParserSTEP.DoubleOptionalToString(mXAxisOrdinate) + "," + ParserSTEP.DoubleOptionalToString(mScale);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the order written.
			mEastings = ParserSTEP.StripDouble(str, ref pos, len);
			mNorthings = ParserSTEP.StripDouble(str, ref pos, len);
			mOrthogonalHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mXAxisAbscissa = ParserSTEP.StripDouble(str, ref pos, len);
			mXAxisOrdinate = ParserSTEP.StripDouble(str, ref pos, len);
			mScale = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>
	/// IFC4X3 rigid operation: the source origin at the two coordinates (lengths or angles) and
	/// the height in the target system. Earlier releases write a map conversion of lengths.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcRigidOperation : IfcCoordinateOperation
	{
		/// <summary>
		/// Measure values of either kind, a length or a plane angle.
		/// </summary>
		internal IfcMeasureValue mFirstCoordinate = null, mSecondCoordinate = null;
		/// <summary>
		/// NaN means no height.
		/// </summary>
		internal double mHeight = double.NaN;

		public IfcMeasureValue FirstCoordinate { get { return mFirstCoordinate; } set { mFirstCoordinate = value; } }
		public IfcMeasureValue SecondCoordinate { get { return mSecondCoordinate; } set { mSecondCoordinate = value; } }
		public double Height { get { return mHeight; } set { mHeight = value; } }

		internal IfcRigidOperation() : base() { }
		internal IfcRigidOperation(DatabaseIfc db, IfcRigidOperation r, DuplicateOptions options) : base(db, r, options)
		{
			// Measure values are shared with the source, not duplicated.
			mFirstCoordinate = r.mFirstCoordinate;
			mSecondCoordinate = r.mSecondCoordinate;
			mHeight = r.mHeight;
		}
		public IfcRigidOperation(IfcCoordinateReferenceSystemSelect source, IfcCoordinateReferenceSystem target, IfcMeasureValue firstCoordinate, IfcMeasureValue secondCoordinate, double height) : base(source, target)
		{
			mFirstCoordinate = firstCoordinate;
			mSecondCoordinate = secondCoordinate;
			mHeight = height;
		}

		/// <summary>
		/// Before IFC4X3 the class is written as a map conversion, matching the text
		/// BuildStringSTEP writes there.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3 ? "IfcMapConversion" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			// Before IFC4X3 each coordinate is written as a length whatever its kind, a NaN height
			// as 0, and the three optional map conversion values as $.
			if (release < ReleaseVersion.IFC4X3)
				return str + "," + formatLength(measure(mFirstCoordinate)) + "," + formatLength(measure(mSecondCoordinate)) + "," + formatLength(double.IsNaN(mHeight) ? 0 : mHeight) + ",$,$,$";
			// From IFC4X3 the coordinates are written as typed values and the height as an
			// optional number.
			return str + "," + writeMeasure(mFirstCoordinate) + "," + writeMeasure(mSecondCoordinate) + "," + ParserSTEP.DoubleOptionalToString(mHeight);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Each coordinate field is read whole and turned into a typed value by parseMeasure.
			mFirstCoordinate = parseMeasure(ParserSTEP.StripField(str, ref pos, len));
			mSecondCoordinate = parseMeasure(ParserSTEP.StripField(str, ref pos, len));
			mHeight = ParserSTEP.StripDouble(str, ref pos, len);
		}
		private static double measure(IfcMeasureValue value)
		{
			// A length gives its number.
			if (value is IfcLengthMeasure length)
				return length.Measure;
			// An angle gives its number unchanged.
			if (value is IfcPlaneAngleMeasure angle)
				return angle.Measure;
			// Anything else, null included, gives 0.
			return 0;
		}
		private string writeMeasure(IfcMeasureValue value)
		{
			// An angle is written with its number as it is.
			if (value is IfcPlaneAngleMeasure angle)
				return "IFCPLANEANGLEMEASURE(" + ParserSTEP.DoubleToString(angle.Measure) + ")";
			// Anything else is written as a length through formatLength.
			return "IFCLENGTHMEASURE(" + formatLength(measure(value)) + ")";
		}
		private static IfcMeasureValue parseMeasure(string field)
		{
			// The number is taken after the first '(' with the closing ')' trimmed. A field
			// without '(' is parsed whole, as IndexOf gives -1 and Substring(0) keeps everything.
			double value = ParserSTEP.ParseDouble(field.Substring(field.IndexOf('(') + 1).TrimEnd(')'));
			// E.g. IFCPLANEANGLEMEASURE(0.5) gives an angle of 0.5, in any letter case; any other
			// prefix gives a length.
			if (field.StartsWith("IFCPLANEANGLEMEASURE", StringComparison.OrdinalIgnoreCase))
				return new IfcPlaneAngleMeasure(value);
			return new IfcLengthMeasure(value);
		}
	}
	#endregion

	#region JSON and XML
	// Attributes by their schema names: ifcJSON values and objects, ifcXML attributes and elements.
	public partial class IfcObject
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Only a non-empty ObjectType is written.
			if (!string.IsNullOrEmpty(ObjectType))
				obj["ObjectType"] = ObjectType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Read whether or not the key is present; the setter turns null into an empty string.
			ObjectType = extractString(obj["ObjectType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(ObjectType))
				xml.SetAttribute("ObjectType", ObjectType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Without the attribute the current value stays.
			if (xml.HasAttribute("ObjectType"))
				ObjectType = xml.GetAttribute("ObjectType");
		}
	}
	public partial class IfcContext
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Empty texts are left out of the JSON.
			if (!string.IsNullOrEmpty(LongName))
				obj["LongName"] = LongName;
			if (!string.IsNullOrEmpty(Phase))
				obj["Phase"] = Phase;
			// Contexts and units go through GeometryStep with this context as host.
			GeometryStep.SetJson(obj, "RepresentationContexts", mRepresentationContexts, this, options);
			GeometryStep.SetJson(obj, "UnitsInContext", UnitsInContext, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			LongName = extractString(obj["LongName"]);
			Phase = extractString(obj["Phase"]);
			// AddRange appends to the contexts already held rather than replacing them.
			mRepresentationContexts.AddRange(GeometryStep.ParseJson<IfcRepresentationContext>(mDatabase, obj["RepresentationContexts"]));
			// A missing or non-object entry gives null through the as cast.
			UnitsInContext = mDatabase.ParseJsonObject<IfcUnitAssignment>(obj["UnitsInContext"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(LongName))
				xml.SetAttribute("LongName", LongName);
			if (!string.IsNullOrEmpty(Phase))
				xml.SetAttribute("Phase", Phase);
			// Contexts are written only when present.
			if (mRepresentationContexts.Count > 0)
				GeometryStep.AppendXml(xml, "RepresentationContexts", mRepresentationContexts, this, processed);
			// UnitsInContext is passed to AppendXml even when null.
			GeometryStep.AppendXml(xml, "UnitsInContext", UnitsInContext, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("LongName"))
				LongName = xml.GetAttribute("LongName");
			if (xml.HasAttribute("Phase"))
				Phase = xml.GetAttribute("Phase");
			// Read contexts are appended to those already held.
			mRepresentationContexts.AddRange(GeometryStep.ReadXmlList<IfcRepresentationContext>(mDatabase, xml, "RepresentationContexts"));
			UnitsInContext = GeometryStep.ReadXml<IfcUnitAssignment>(mDatabase, xml, "UnitsInContext");
		}
	}
	public partial class IfcTypeObject
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Empty texts are left out of the JSON.
			if (!string.IsNullOrEmpty(ApplicableOccurrence))
				obj["ApplicableOccurrence"] = ApplicableOccurrence;
			// The type's own sets go through GeometryStep with this type as host.
			GeometryStep.SetJson(obj, "HasPropertySets", mHasPropertySets, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			ApplicableOccurrence = extractString(obj["ApplicableOccurrence"]);
			// Read sets are appended to those already held.
			mHasPropertySets.AddRange(GeometryStep.ParseJson<IfcPropertySetDefinition>(mDatabase, obj["HasPropertySets"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(ApplicableOccurrence))
				xml.SetAttribute("ApplicableOccurrence", ApplicableOccurrence);
			// Sets are written only when present.
			if (mHasPropertySets.Count > 0)
				GeometryStep.AppendXml(xml, "HasPropertySets", mHasPropertySets, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("ApplicableOccurrence"))
				ApplicableOccurrence = xml.GetAttribute("ApplicableOccurrence");
			// Read sets are appended to those already held.
			mHasPropertySets.AddRange(GeometryStep.ReadXmlList<IfcPropertySetDefinition>(mDatabase, xml, "HasPropertySets"));
		}
	}
	public partial class IfcTypeProduct
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Maps go through GeometryStep with this type as host.
			GeometryStep.SetJson(obj, "RepresentationMaps", mRepresentationMaps, this, options);
			if (!string.IsNullOrEmpty(Tag))
				obj["Tag"] = Tag;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Read maps are appended after any already held, keeping their order.
			mRepresentationMaps.AddRange(GeometryStep.ParseJson<IfcRepresentationMap>(mDatabase, obj["RepresentationMaps"]));
			Tag = extractString(obj["Tag"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Maps are written only when present.
			if (mRepresentationMaps.Count > 0)
				GeometryStep.AppendXml(xml, "RepresentationMaps", mRepresentationMaps, this, processed);
			if (!string.IsNullOrEmpty(Tag))
				xml.SetAttribute("Tag", Tag);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Read maps are appended after any already held.
			mRepresentationMaps.AddRange(GeometryStep.ReadXmlList<IfcRepresentationMap>(mDatabase, xml, "RepresentationMaps"));
			if (xml.HasAttribute("Tag"))
				Tag = xml.GetAttribute("Tag");
		}
	}
	public partial class IfcTypeProcess
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each text is written only when non-empty.
			if (!string.IsNullOrEmpty(Identification))
				obj["Identification"] = Identification;
			if (!string.IsNullOrEmpty(LongDescription))
				obj["LongDescription"] = LongDescription;
			if (!string.IsNullOrEmpty(ProcessType))
				obj["ProcessType"] = ProcessType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Each key is read whether present or not; the setters turn null into empty.
			Identification = extractString(obj["Identification"]);
			LongDescription = extractString(obj["LongDescription"]);
			ProcessType = extractString(obj["ProcessType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Each text is written as an attribute only when non-empty.
			if (!string.IsNullOrEmpty(Identification))
				xml.SetAttribute("Identification", Identification);
			if (!string.IsNullOrEmpty(LongDescription))
				xml.SetAttribute("LongDescription", LongDescription);
			if (!string.IsNullOrEmpty(ProcessType))
				xml.SetAttribute("ProcessType", ProcessType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Each attribute is read only when present; absent ones keep their current values.
			if (xml.HasAttribute("Identification"))
				Identification = xml.GetAttribute("Identification");
			if (xml.HasAttribute("LongDescription"))
				LongDescription = xml.GetAttribute("LongDescription");
			if (xml.HasAttribute("ProcessType"))
				ProcessType = xml.GetAttribute("ProcessType");
		}
	}
	public partial class IfcTypeResource
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each text is written only when non-empty.
			if (!string.IsNullOrEmpty(Identification))
				obj["Identification"] = Identification;
			if (!string.IsNullOrEmpty(LongDescription))
				obj["LongDescription"] = LongDescription;
			if (!string.IsNullOrEmpty(ResourceType))
				obj["ResourceType"] = ResourceType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Each key is read whether present or not; the setters turn null into empty.
			Identification = extractString(obj["Identification"]);
			LongDescription = extractString(obj["LongDescription"]);
			ResourceType = extractString(obj["ResourceType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Each text is written as an attribute only when non-empty.
			if (!string.IsNullOrEmpty(Identification))
				xml.SetAttribute("Identification", Identification);
			if (!string.IsNullOrEmpty(LongDescription))
				xml.SetAttribute("LongDescription", LongDescription);
			if (!string.IsNullOrEmpty(ResourceType))
				xml.SetAttribute("ResourceType", ResourceType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Each attribute is read only when present.
			if (xml.HasAttribute("Identification"))
				Identification = xml.GetAttribute("Identification");
			if (xml.HasAttribute("LongDescription"))
				LongDescription = xml.GetAttribute("LongDescription");
			if (xml.HasAttribute("ResourceType"))
				ResourceType = xml.GetAttribute("ResourceType");
		}
	}
	public partial class IfcRelAggregates
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The whole is written through the property, the parts from the set.
			GeometryStep.SetJson(obj, "RelatingObject", RelatingObject, this, options);
			GeometryStep.SetJson(obj, "RelatedObjects", mRelatedObjects, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The whole goes through its setter so its IsDecomposedBy lists this relationship.
			RelatingObject = mDatabase.ParseJsonObject<IfcObjectDefinition>(obj["RelatingObject"] as JObject);
			// Parts go through AddRange, whose handler sets each part's Decomposes.
			mRelatedObjects.AddRange(GeometryStep.ParseJson<IfcObjectDefinition>(mDatabase, obj["RelatedObjects"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingObject", RelatingObject, this, processed);
			// Parts are written only when present.
			if (mRelatedObjects.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedObjects", mRelatedObjects, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The whole goes through its setter, as in JSON.
			RelatingObject = GeometryStep.ReadXml<IfcObjectDefinition>(mDatabase, xml, "RelatingObject");
			// Parts join through the handler, as in JSON.
			mRelatedObjects.AddRange(GeometryStep.ReadXmlList<IfcObjectDefinition>(mDatabase, xml, "RelatedObjects"));
		}
	}
	public partial class IfcRelNests
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The relating object and the ordered nested objects go through GeometryStep.
			GeometryStep.SetJson(obj, "RelatingObject", RelatingObject, this, options);
			GeometryStep.SetJson(obj, "RelatedObjects", mRelatedObjects, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The relating object goes through its setter so its IsNestedBy lists this
			// relationship.
			RelatingObject = mDatabase.ParseJsonObject<IfcObjectDefinition>(obj["RelatingObject"] as JObject);
			// Nested objects are appended in order, each getting Nests through the handler.
			mRelatedObjects.AddRange(GeometryStep.ParseJson<IfcObjectDefinition>(mDatabase, obj["RelatedObjects"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingObject", RelatingObject, this, processed);
			// Nested objects are written only when present.
			if (mRelatedObjects.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedObjects", mRelatedObjects, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The relating object goes through its setter, as in JSON.
			RelatingObject = GeometryStep.ReadXml<IfcObjectDefinition>(mDatabase, xml, "RelatingObject");
			// Nested objects join in order through the handler.
			mRelatedObjects.AddRange(GeometryStep.ReadXmlList<IfcObjectDefinition>(mDatabase, xml, "RelatedObjects"));
		}
	}
	public partial class IfcRelVoidsElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Host and opening go through GeometryStep with this relationship as host.
			GeometryStep.SetJson(obj, "RelatingBuildingElement", RelatingBuildingElement, this, options);
			GeometryStep.SetJson(obj, "RelatedOpeningElement", RelatedOpeningElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Both ends go through their setters so the host lists this relationship and the
			// opening points at it.
			RelatingBuildingElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatingBuildingElement"] as JObject);
			RelatedOpeningElement = mDatabase.ParseJsonObject<IfcFeatureElementSubtraction>(obj["RelatedOpeningElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingBuildingElement", RelatingBuildingElement, this, processed);
			GeometryStep.AppendXml(xml, "RelatedOpeningElement", RelatedOpeningElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Both ends go through their setters, as in JSON.
			RelatingBuildingElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatingBuildingElement");
			RelatedOpeningElement = GeometryStep.ReadXml<IfcFeatureElementSubtraction>(mDatabase, xml, "RelatedOpeningElement");
		}
	}
	public partial class IfcRelProjectsElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Element and feature go through GeometryStep with this relationship as host.
			GeometryStep.SetJson(obj, "RelatingElement", RelatingElement, this, options);
			GeometryStep.SetJson(obj, "RelatedFeatureElement", RelatedFeatureElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Both ends go through their setters so the inverse links are set.
			RelatingElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatingElement"] as JObject);
			RelatedFeatureElement = mDatabase.ParseJsonObject<IfcFeatureElementAddition>(obj["RelatedFeatureElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingElement", RelatingElement, this, processed);
			GeometryStep.AppendXml(xml, "RelatedFeatureElement", RelatedFeatureElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Both ends go through their setters, as in JSON.
			RelatingElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatingElement");
			RelatedFeatureElement = GeometryStep.ReadXml<IfcFeatureElementAddition>(mDatabase, xml, "RelatedFeatureElement");
		}
	}
	public partial class IfcRelDeclares
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Context and definitions go through GeometryStep with this declaration as host.
			GeometryStep.SetJson(obj, "RelatingContext", RelatingContext, this, options);
			GeometryStep.SetJson(obj, "RelatedDefinitions", mRelatedDefinitions, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The context goes through its setter so it lists this declaration.
			RelatingContext = mDatabase.ParseJsonObject<IfcContext>(obj["RelatingContext"] as JObject);
			// Definitions join through the handler, which sets HasContext.
			mRelatedDefinitions.AddRange(GeometryStep.ParseJson<IfcDefinitionSelect>(mDatabase, obj["RelatedDefinitions"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingContext", RelatingContext, this, processed);
			// Definitions are written only when present.
			if (mRelatedDefinitions.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedDefinitions", mRelatedDefinitions, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingContext = GeometryStep.ReadXml<IfcContext>(mDatabase, xml, "RelatingContext");
			// Definitions join through the handler, as in JSON.
			mRelatedDefinitions.AddRange(GeometryStep.ReadXmlList<IfcDefinitionSelect>(mDatabase, xml, "RelatedDefinitions"));
		}
	}
	public partial class IfcRelDefinesByProperties
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Objects and sets go through GeometryStep with this relationship as host.
			GeometryStep.SetJson(obj, "RelatedObjects", mRelatedObjects, this, options);
			GeometryStep.SetJson(obj, "RelatingPropertyDefinition", mRelatingPropertyDefinition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Both AddRange calls fire their handlers, which update IsDefinedBy and
			// DefinesOccurrence.
			mRelatedObjects.AddRange(GeometryStep.ParseJson<IfcObjectDefinition>(mDatabase, obj["RelatedObjects"]));
			mRelatingPropertyDefinition.AddRange(GeometryStep.ParseJson<IfcPropertySetDefinition>(mDatabase, obj["RelatingPropertyDefinition"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Objects are written only when present.
			if (mRelatedObjects.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedObjects", mRelatedObjects, this, processed);
			// Sets are written only when present.
			if (mRelatingPropertyDefinition.Count > 0)
				GeometryStep.AppendXml(xml, "RelatingPropertyDefinition", mRelatingPropertyDefinition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mRelatedObjects.AddRange(GeometryStep.ReadXmlList<IfcObjectDefinition>(mDatabase, xml, "RelatedObjects"));
			// Both lists join through their handlers, as in JSON.
			mRelatingPropertyDefinition.AddRange(GeometryStep.ReadXmlList<IfcPropertySetDefinition>(mDatabase, xml, "RelatingPropertyDefinition"));
		}
	}
	public partial class IfcRelDefinesByType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Occurrences and type go through GeometryStep with this relationship as host.
			GeometryStep.SetJson(obj, "RelatedObjects", mRelatedObjects, this, options);
			GeometryStep.SetJson(obj, "RelatingType", RelatingType, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Occurrences are added before the type is set; the handler sets only each object's
			// IsTypedBy, so the order does not change the links.
			mRelatedObjects.AddRange(GeometryStep.ParseJson<IfcObject>(mDatabase, obj["RelatedObjects"]));
			// The type goes through its setter so its mTypes points here.
			RelatingType = mDatabase.ParseJsonObject<IfcTypeObject>(obj["RelatingType"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Occurrences are written only when present.
			if (mRelatedObjects.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedObjects", mRelatedObjects, this, processed);
			GeometryStep.AppendXml(xml, "RelatingType", RelatingType, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mRelatedObjects.AddRange(GeometryStep.ReadXmlList<IfcObject>(mDatabase, xml, "RelatedObjects"));
			// The type goes through its setter, as in JSON.
			RelatingType = GeometryStep.ReadXml<IfcTypeObject>(mDatabase, xml, "RelatingType");
		}
	}
	public partial class IfcRelDefinesByTemplate
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Sets and template go through GeometryStep with this relationship as host.
			GeometryStep.SetJson(obj, "RelatedPropertySets", mRelatedPropertySets, this, options);
			GeometryStep.SetJson(obj, "RelatingTemplate", RelatingTemplate, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRelatedPropertySets.AddRange(GeometryStep.ParseJson<IfcPropertySetDefinition>(mDatabase, obj["RelatedPropertySets"]));
			// RelatingTemplate has a plain setter, so the template gets no inverse link.
			RelatingTemplate = mDatabase.ParseJsonObject<IfcPropertySetTemplate>(obj["RelatingTemplate"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Sets are written only when present.
			if (mRelatedPropertySets.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedPropertySets", mRelatedPropertySets, this, processed);
			GeometryStep.AppendXml(xml, "RelatingTemplate", RelatingTemplate, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mRelatedPropertySets.AddRange(GeometryStep.ReadXmlList<IfcPropertySetDefinition>(mDatabase, xml, "RelatedPropertySets"));
			// The template is set plainly, as in JSON.
			RelatingTemplate = GeometryStep.ReadXml<IfcPropertySetTemplate>(mDatabase, xml, "RelatingTemplate");
		}
	}
	public partial class IfcRelAssigns
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Related objects go through GeometryStep with this assignment as host.
			GeometryStep.SetJson(obj, "RelatedObjects", mRelatedObjects, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Read objects join through the handler, which updates HasAssignments.
			mRelatedObjects.AddRange(GeometryStep.ParseJson<IfcObjectDefinition>(mDatabase, obj["RelatedObjects"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Objects are written only when present.
			if (mRelatedObjects.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedObjects", mRelatedObjects, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Read objects join through the handler, as in JSON.
			mRelatedObjects.AddRange(GeometryStep.ReadXmlList<IfcObjectDefinition>(mDatabase, xml, "RelatedObjects"));
		}
	}
	public partial class IfcRelAssignsToGroup
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The group goes through GeometryStep with this assignment as host.
			GeometryStep.SetJson(obj, "RelatingGroup", RelatingGroup, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The group goes through its setter so it lists this assignment.
			RelatingGroup = mDatabase.ParseJsonObject<IfcGroup>(obj["RelatingGroup"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingGroup", RelatingGroup, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The group goes through its setter, as in JSON.
			RelatingGroup = GeometryStep.ReadXml<IfcGroup>(mDatabase, xml, "RelatingGroup");
		}
	}
	public partial class IfcRelAssignsToProduct
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The relating product goes through GeometryStep with this assignment as host.
			GeometryStep.SetJson(obj, "RelatingProduct", RelatingProduct, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The product goes through its setter so the product or type product lists this
			// assignment.
			RelatingProduct = mDatabase.ParseJsonObject<IfcProductSelect>(obj["RelatingProduct"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingProduct", RelatingProduct, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The product goes through its setter, as in JSON.
			RelatingProduct = GeometryStep.ReadXml<IfcProductSelect>(mDatabase, xml, "RelatingProduct");
		}
	}
	public partial class IfcRelAssignsToProcess
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Process and quantity go through GeometryStep with this assignment as host.
			GeometryStep.SetJson(obj, "RelatingProcess", RelatingProcess, this, options);
			GeometryStep.SetJson(obj, "QuantityInProcess", QuantityInProcess, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The process goes through its setter so a process lists this assignment in
			// OperatesOn.
			RelatingProcess = mDatabase.ParseJsonObject<IfcProcessSelect>(obj["RelatingProcess"] as JObject);
			// The quantity is set plainly.
			QuantityInProcess = mDatabase.ParseJsonObject<IfcMeasureWithUnit>(obj["QuantityInProcess"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingProcess", RelatingProcess, this, processed);
			GeometryStep.AppendXml(xml, "QuantityInProcess", QuantityInProcess, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The process goes through its setter, as in JSON.
			RelatingProcess = GeometryStep.ReadXml<IfcProcessSelect>(mDatabase, xml, "RelatingProcess");
			QuantityInProcess = GeometryStep.ReadXml<IfcMeasureWithUnit>(mDatabase, xml, "QuantityInProcess");
		}
	}
	public partial class IfcRelAssignsToControl
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The control goes through GeometryStep with this assignment as host.
			GeometryStep.SetJson(obj, "RelatingControl", RelatingControl, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The control goes through its setter so it lists this assignment.
			RelatingControl = mDatabase.ParseJsonObject<IfcControl>(obj["RelatingControl"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingControl", RelatingControl, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The control goes through its setter, as in JSON.
			RelatingControl = GeometryStep.ReadXml<IfcControl>(mDatabase, xml, "RelatingControl");
		}
	}
	public partial class IfcRelAssignsTasks
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// TimeForTask is written in ifcJSON whatever the release, unlike STEP, which writes it
			// only before IFC4.
			GeometryStep.SetJson(obj, "TimeForTask", TimeForTask, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Set plainly; the schedule time keeps no inverse link.
			TimeForTask = mDatabase.ParseJsonObject<IfcScheduleTimeControl>(obj["TimeForTask"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Written in ifcXML whatever the release as well.
			GeometryStep.AppendXml(xml, "TimeForTask", TimeForTask, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Set plainly, as in JSON.
			TimeForTask = GeometryStep.ReadXml<IfcScheduleTimeControl>(mDatabase, xml, "TimeForTask");
		}
	}
	public partial class IfcRelAssociates
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Related definitions go through GeometryStep with this association as host.
			GeometryStep.SetJson(obj, "RelatedObjects", mRelatedObjects, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Read definitions join through the handler, which updates HasAssociations.
			mRelatedObjects.AddRange(GeometryStep.ParseJson<IfcDefinitionSelect>(mDatabase, obj["RelatedObjects"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Definitions are written only when present.
			if (mRelatedObjects.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedObjects", mRelatedObjects, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Read definitions join through the handler, as in JSON.
			mRelatedObjects.AddRange(GeometryStep.ReadXmlList<IfcDefinitionSelect>(mDatabase, xml, "RelatedObjects"));
		}
	}
	public partial class IfcRelAssociatesMaterial
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The material goes through GeometryStep with this association as host.
			GeometryStep.SetJson(obj, "RelatingMaterial", RelatingMaterial, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The material goes through its setter so it lists this association.
			RelatingMaterial = mDatabase.ParseJsonObject<IfcMaterialSelect>(obj["RelatingMaterial"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingMaterial", RelatingMaterial, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The material goes through its setter, as in JSON.
			RelatingMaterial = GeometryStep.ReadXml<IfcMaterialSelect>(mDatabase, xml, "RelatingMaterial");
		}
	}
	public partial class IfcRelAssociatesClassification
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The classification goes through GeometryStep with this association as host.
			GeometryStep.SetJson(obj, "RelatingClassification", RelatingClassification, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The classification goes through its setter so a reference or classification lists
			// this association.
			RelatingClassification = mDatabase.ParseJsonObject<IfcClassificationSelect>(obj["RelatingClassification"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingClassification", RelatingClassification, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The classification goes through its setter, as in JSON.
			RelatingClassification = GeometryStep.ReadXml<IfcClassificationSelect>(mDatabase, xml, "RelatingClassification");
		}
	}
	public partial class IfcRelAssociatesDocument
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The document goes through GeometryStep with this association as host.
			GeometryStep.SetJson(obj, "RelatingDocument", RelatingDocument, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The document goes through its setter so a document reference lists this association.
			RelatingDocument = mDatabase.ParseJsonObject<IfcDocumentSelect>(obj["RelatingDocument"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingDocument", RelatingDocument, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The document goes through its setter, as in JSON.
			RelatingDocument = GeometryStep.ReadXml<IfcDocumentSelect>(mDatabase, xml, "RelatingDocument");
		}
	}
	public partial class IfcRelAssociatesLibrary
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The library goes through GeometryStep with this association as host.
			GeometryStep.SetJson(obj, "RelatingLibrary", RelatingLibrary, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Set through a plain setter, so the library gets no inverse link.
			RelatingLibrary = mDatabase.ParseJsonObject<IfcLibrarySelect>(obj["RelatingLibrary"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingLibrary", RelatingLibrary, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Set plainly, as in JSON.
			RelatingLibrary = GeometryStep.ReadXml<IfcLibrarySelect>(mDatabase, xml, "RelatingLibrary");
		}
	}
	public partial class IfcRelSequence
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingProcess", RelatingProcess, this, options);
			GeometryStep.SetJson(obj, "RelatedProcess", RelatedProcess, this, options);
			// The lag goes through GeometryStep even when null.
			GeometryStep.SetJson(obj, "TimeLag", TimeLag, this, options);
			// SequenceType is always written by its enum name, NOTDEFINED included.
			obj["SequenceType"] = mSequenceType.ToString();
			if (!string.IsNullOrEmpty(UserDefinedSequenceType))
				obj["UserDefinedSequenceType"] = UserDefinedSequenceType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Both processes go through their setters so their predecessor and successor lists
			// include this sequence.
			RelatingProcess = mDatabase.ParseJsonObject<IfcProcess>(obj["RelatingProcess"] as JObject);
			RelatedProcess = mDatabase.ParseJsonObject<IfcProcess>(obj["RelatedProcess"] as JObject);
			TimeLag = mDatabase.ParseJsonObject<IfcLagTime>(obj["TimeLag"] as JObject);
			// Enum.TryParse is case-sensitive here and on failure, a missing key included, sets
			// the field to the enum's zero value.
			Enum.TryParse(extractString(obj["SequenceType"]), out mSequenceType);
			// The setter turns null into an empty string.
			UserDefinedSequenceType = extractString(obj["UserDefinedSequenceType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingProcess", RelatingProcess, this, processed);
			GeometryStep.AppendXml(xml, "RelatedProcess", RelatedProcess, this, processed);
			GeometryStep.AppendXml(xml, "TimeLag", TimeLag, this, processed);
			// SequenceType is always written as an attribute by its enum name.
			xml.SetAttribute("SequenceType", mSequenceType.ToString());
			if (!string.IsNullOrEmpty(UserDefinedSequenceType))
				xml.SetAttribute("UserDefinedSequenceType", UserDefinedSequenceType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingProcess = GeometryStep.ReadXml<IfcProcess>(mDatabase, xml, "RelatingProcess");
			// Both processes go through their setters, as in JSON.
			RelatedProcess = GeometryStep.ReadXml<IfcProcess>(mDatabase, xml, "RelatedProcess");
			TimeLag = GeometryStep.ReadXml<IfcLagTime>(mDatabase, xml, "TimeLag");
			// An absent attribute gives an empty string, so TryParse fails and the field takes the
			// enum's zero value.
			Enum.TryParse(xml.GetAttribute("SequenceType"), out mSequenceType);
			if (xml.HasAttribute("UserDefinedSequenceType"))
				UserDefinedSequenceType = xml.GetAttribute("UserDefinedSequenceType");
		}
	}
	public partial class IfcCoordinateReferenceSystem
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Name is written only when non-empty here, unlike STEP, where it is always quoted.
			if (!string.IsNullOrEmpty(Name))
				obj["Name"] = Name;
			if (!string.IsNullOrEmpty(Description))
				obj["Description"] = Description;
			if (!string.IsNullOrEmpty(GeodeticDatum))
				obj["GeodeticDatum"] = GeodeticDatum;
			if (!string.IsNullOrEmpty(VerticalDatum))
				obj["VerticalDatum"] = VerticalDatum;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Each key is read whether present or not; the setters turn null into empty.
			Name = extractString(obj["Name"]);
			Description = extractString(obj["Description"]);
			GeodeticDatum = extractString(obj["GeodeticDatum"]);
			VerticalDatum = extractString(obj["VerticalDatum"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Each text is written as an attribute only when non-empty.
			if (!string.IsNullOrEmpty(Name))
				xml.SetAttribute("Name", Name);
			if (!string.IsNullOrEmpty(Description))
				xml.SetAttribute("Description", Description);
			if (!string.IsNullOrEmpty(GeodeticDatum))
				xml.SetAttribute("GeodeticDatum", GeodeticDatum);
			if (!string.IsNullOrEmpty(VerticalDatum))
				xml.SetAttribute("VerticalDatum", VerticalDatum);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Each attribute is read only when present.
			if (xml.HasAttribute("Name"))
				Name = xml.GetAttribute("Name");
			if (xml.HasAttribute("Description"))
				Description = xml.GetAttribute("Description");
			if (xml.HasAttribute("GeodeticDatum"))
				GeodeticDatum = xml.GetAttribute("GeodeticDatum");
			if (xml.HasAttribute("VerticalDatum"))
				VerticalDatum = xml.GetAttribute("VerticalDatum");
		}
	}
	public partial class IfcProjectedCRS
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Empty texts are left out of the JSON.
			if (!string.IsNullOrEmpty(MapProjection))
				obj["MapProjection"] = MapProjection;
			if (!string.IsNullOrEmpty(MapZone))
				obj["MapZone"] = MapZone;
			// The unit goes through GeometryStep even when null.
			GeometryStep.SetJson(obj, "MapUnit", MapUnit, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			MapProjection = extractString(obj["MapProjection"]);
			MapZone = extractString(obj["MapZone"]);
			// A missing or non-object entry gives null through the as cast.
			MapUnit = mDatabase.ParseJsonObject<IfcNamedUnit>(obj["MapUnit"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(MapProjection))
				xml.SetAttribute("MapProjection", MapProjection);
			if (!string.IsNullOrEmpty(MapZone))
				xml.SetAttribute("MapZone", MapZone);
			GeometryStep.AppendXml(xml, "MapUnit", MapUnit, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("MapProjection"))
				MapProjection = xml.GetAttribute("MapProjection");
			if (xml.HasAttribute("MapZone"))
				MapZone = xml.GetAttribute("MapZone");
			// The unit is read through GeometryStep, null when absent.
			MapUnit = GeometryStep.ReadXml<IfcNamedUnit>(mDatabase, xml, "MapUnit");
		}
	}
	public partial class IfcCoordinateOperation
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Source and target go through GeometryStep with this operation as host.
			GeometryStep.SetJson(obj, "SourceCRS", SourceCRS, this, options);
			GeometryStep.SetJson(obj, "TargetCRS", TargetCRS, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// SourceCRS goes through its setter so the source's HasCoordinateOperation points
			// here; TargetCRS is set plainly.
			SourceCRS = mDatabase.ParseJsonObject<IfcCoordinateReferenceSystemSelect>(obj["SourceCRS"] as JObject);
			TargetCRS = mDatabase.ParseJsonObject<IfcCoordinateReferenceSystem>(obj["TargetCRS"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "SourceCRS", SourceCRS, this, processed);
			// Both ends are passed to AppendXml even when null.
			GeometryStep.AppendXml(xml, "TargetCRS", TargetCRS, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// SourceCRS goes through its setter, as in JSON.
			SourceCRS = GeometryStep.ReadXml<IfcCoordinateReferenceSystemSelect>(mDatabase, xml, "SourceCRS");
			TargetCRS = GeometryStep.ReadXml<IfcCoordinateReferenceSystem>(mDatabase, xml, "TargetCRS");
		}
	}
	public partial class IfcMapConversion
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Eastings, northings and height start at 0, so their NaN checks let them through; the
			// optional three are left out while NaN.
			if (!double.IsNaN(mEastings))
				obj["Eastings"] = mEastings;
			if (!double.IsNaN(mNorthings))
				obj["Northings"] = mNorthings;
			if (!double.IsNaN(mOrthogonalHeight))
				obj["OrthogonalHeight"] = mOrthogonalHeight;
			if (!double.IsNaN(mXAxisAbscissa))
				obj["XAxisAbscissa"] = mXAxisAbscissa;
			if (!double.IsNaN(mXAxisOrdinate))
				obj["XAxisOrdinate"] = mXAxisOrdinate;
			if (!double.IsNaN(mScale))
				obj["Scale"] = mScale;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Each key is read with extractDouble whether present or not.
			mEastings = extractDouble(obj["Eastings"]);
			mNorthings = extractDouble(obj["Northings"]);
			mOrthogonalHeight = extractDouble(obj["OrthogonalHeight"]);
			mXAxisAbscissa = extractDouble(obj["XAxisAbscissa"]);
			mXAxisOrdinate = extractDouble(obj["XAxisOrdinate"]);
			mScale = extractDouble(obj["Scale"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// DoubleToString gives the attribute text that ParseDouble reads back in ReadXml.
			if (!double.IsNaN(mEastings))
				xml.SetAttribute("Eastings", ParserSTEP.DoubleToString(mEastings));
			if (!double.IsNaN(mNorthings))
				xml.SetAttribute("Northings", ParserSTEP.DoubleToString(mNorthings));
			if (!double.IsNaN(mOrthogonalHeight))
				xml.SetAttribute("OrthogonalHeight", ParserSTEP.DoubleToString(mOrthogonalHeight));
			if (!double.IsNaN(mXAxisAbscissa))
				xml.SetAttribute("XAxisAbscissa", ParserSTEP.DoubleToString(mXAxisAbscissa));
			if (!double.IsNaN(mXAxisOrdinate))
				xml.SetAttribute("XAxisOrdinate", ParserSTEP.DoubleToString(mXAxisOrdinate));
			if (!double.IsNaN(mScale))
				xml.SetAttribute("Scale", ParserSTEP.DoubleToString(mScale));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Each value is read only when its attribute is present; absent ones keep their
			// current values.
			if (xml.HasAttribute("Eastings"))
				mEastings = ParserSTEP.ParseDouble(xml.GetAttribute("Eastings"));
			if (xml.HasAttribute("Northings"))
				mNorthings = ParserSTEP.ParseDouble(xml.GetAttribute("Northings"));
			if (xml.HasAttribute("OrthogonalHeight"))
				mOrthogonalHeight = ParserSTEP.ParseDouble(xml.GetAttribute("OrthogonalHeight"));
			if (xml.HasAttribute("XAxisAbscissa"))
				mXAxisAbscissa = ParserSTEP.ParseDouble(xml.GetAttribute("XAxisAbscissa"));
			if (xml.HasAttribute("XAxisOrdinate"))
				mXAxisOrdinate = ParserSTEP.ParseDouble(xml.GetAttribute("XAxisOrdinate"));
			if (xml.HasAttribute("Scale"))
				mScale = ParserSTEP.ParseDouble(xml.GetAttribute("Scale"));
		}
	}
	public partial class IfcRigidOperation
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// This override adds only Height, left out while NaN; the two coordinates are not
			// written here.
			if (!double.IsNaN(mHeight))
				obj["Height"] = mHeight;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Height is read with extractDouble whether present or not.
			mHeight = extractDouble(obj["Height"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Height is written as an attribute only when set.
			if (!double.IsNaN(mHeight))
				xml.SetAttribute("Height", ParserSTEP.DoubleToString(mHeight));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Height is read only when the attribute is present.
			if (xml.HasAttribute("Height"))
				mHeight = ParserSTEP.ParseDouble(xml.GetAttribute("Height"));
		}
	}
	#endregion
}
