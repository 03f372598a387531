/*
 * Models the product part of an IFC schema on top of Rhino geometry: products with a placement and
 * a shape, the spatial structure (sites, buildings, storeys, spaces, zones, facilities), physical
 * elements with their openings and projections, groups and systems, ports, grids, annotations and
 * the relationships that join them. Relationship setters and CollectionChanged handlers keep the
 * inverse sets on both sides in step, so a change made through them is seen from either end. Each
 * class writes its attributes after its base's in BuildStringSTEP and reads them back in the same
 * order in ParseStep, choosing entity names, attributes and enum values by the target release.
 * Products also turn their shapes into Rhino geometry in world coordinates, bake into the active
 * document, split or merge shapes, build structural analysis members, and read and write ifcJSON
 * and ifcXML.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino.DocObjects;
using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Enumeration members are written to STEP by name between dots through IfcProduct.enumValue
	/// and read back case-insensitively by parseEnum, so renaming a member changes the file text.
	/// </summary>
	public enum IfcElementCompositionEnum { NOTDEFINED, COMPLEX, ELEMENT, PARTIAL };
	/// <summary>
	/// IfcRelSpaceBoundary compares against EXTERNAL by order, so the three members after it are
	/// written as EXTERNAL before IFC4; their position in this list matters.
	/// </summary>
	public enum IfcInternalOrExternalEnum { NOTDEFINED, INTERNAL, EXTERNAL, EXTERNAL_EARTH, EXTERNAL_WATER, EXTERNAL_FIRE };
	public enum IfcPhysicalOrVirtualEnum { NOTDEFINED, PHYSICAL, VIRTUAL };
	public enum IfcConnectionTypeEnum { NOTDEFINED, ATPATH, ATSTART, ATEND };
	/// <summary>
	/// IfcSpaceType writes the members after SPACE (PARKING onwards) as USERDEFINED for releases
	/// before IFC4, so the order of this list decides what older files get.
	/// </summary>
	public enum IfcSpaceTypeEnum { NOTDEFINED, USERDEFINED, SPACE, PARKING, GFA, INTERNAL, EXTERNAL, BERTH };
	public enum IfcSpatialZoneTypeEnum { NOTDEFINED, USERDEFINED, CONSTRUCTION, FIRESAFETY, LIGHTING, OCCUPANCY, SECURITY, THERMAL, TRANSPORT, VENTILATION, INTERFERENCE, RESERVATION };
	public enum IfcExternalSpatialElementTypeEnum { NOTDEFINED, USERDEFINED, EXTERNAL, EXTERNAL_EARTH, EXTERNAL_WATER, EXTERNAL_FIRE };
	public enum IfcOpeningElementTypeEnum { NOTDEFINED, USERDEFINED, OPENING, RECESS };
	public enum IfcProjectionElementTypeEnum { NOTDEFINED, USERDEFINED, BLISTER, DEVIATOR };
	public enum IfcVoidingFeatureTypeEnum { NOTDEFINED, USERDEFINED, CUTOUT, NOTCH, HOLE, MITER, CHAMFER, EDGE };
	/// <summary>
	/// IfcBuiltSystem writes EROSIONPREVENTION and REINFORCING as USERDEFINED for releases before
	/// IFC4X3.
	/// </summary>
	public enum IfcBuiltSystemTypeEnum { NOTDEFINED, USERDEFINED, EROSIONPREVENTION, FENESTRATION, FOUNDATION, LOADBEARING, OUTERSHELL, PRESTRESSING, REINFORCING, SHADING, TRANSPORT };
	/// <summary>
	/// IfcDistributionSystem and IfcDistributionPort write every member after WATERSUPPLY as
	/// USERDEFINED before IFC4X3, so a member's position relative to WATERSUPPLY decides whether
	/// older releases see it.
	/// </summary>
	public enum IfcDistributionSystemEnum { NOTDEFINED, USERDEFINED, AIRCONDITIONING, AUDIOVISUAL, CHEMICAL, CHILLEDWATER, COMMUNICATION, COMPRESSEDAIR, CONDENSERWATER, CONTROL, CONVEYING, DATA, DISPOSAL, DOMESTICCOLDWATER, DOMESTICHOTWATER, DRAINAGE, EARTHING, ELECTRICAL, ELECTROACOUSTIC, EXHAUST, FIREPROTECTION, FUEL, GAS, HAZARDOUS, HEATING, LIGHTING, LIGHTNINGPROTECTION, MUNICIPALSOLIDWASTE, OIL, OPERATIONAL, POWERGENERATION, RAINWATER, REFRIGERATION, SECURITY, SEWAGE, SIGNAL, STORMWATER, TELEPHONE, TV, VACUUM, VENT, VENTILATION, WASTEWATER, WATERSUPPLY, CATENARY_SYSTEM, FIXEDTRANSMISSIONNETWORK, MOBILENETWORK, OVERHEAD_CONTACTLINE_SYSTEM, RAILWAYDETECTION, RAILWAYSIGNALLING, RETURN_CIRCUIT, MONITORINGSYSTEM, OPERATIONALTELEPHONYSYSTEM, ELECTRICAL_TRAIN_CONTROL };
	public enum IfcDistributionPortTypeEnum { NOTDEFINED, USERDEFINED, CABLE, CABLECARRIER, DUCT, PIPE, WIRELESS };
	public enum IfcFlowDirectionEnum { NOTDEFINED, SOURCE, SINK, SOURCEANDSINK };
	public enum IfcFacilityUsageEnum { NOTDEFINED, USERDEFINED, LATERAL, REGION, VERTICAL, LONGITUDINAL };
	public enum IfcSequenceEnum { NOTDEFINED, USERDEFINED, START_START, START_FINISH, FINISH_START, FINISH_FINISH };

	#region Product
	/// <summary>
	/// A product: an object with a placement and a shape. The placement lists the product in
	/// PlacesObject and the shape in ShapeOfProduct.
	/// </summary>
	[Serializable]
	public abstract partial class IfcProduct : IfcObject, IfcProductSelect, IfcSpatialReferenceSelect
	{
		/// <summary>
		/// Change it through ObjectPlacement so the placement's mPlacesObject list follows; several
		/// methods count that list to tell whether a placement they drop is still used by another
		/// product.
		/// </summary>
		internal IfcObjectPlacement mObjectPlacement = null;
		/// <summary>
		/// Change it through Representation so the shape's mShapeOfProduct list follows.
		/// </summary>
		internal IfcProductDefinitionShape mRepresentation = null;
		/// <summary>
		/// Relationships that assign objects to this product; the copy constructor duplicates them
		/// when copying downstream.
		/// </summary>
		internal SET<IfcRelAssignsToProduct> mReferencedBy = new SET<IfcRelAssignsToProduct>();
		internal SET<IfcRelPositions> mPositionedRelativeTo = new SET<IfcRelPositions>();
		internal SET<IfcRelReferencedInSpatialStructure> mReferencedInStructures = new SET<IfcRelReferencedInSpatialStructure>();
		/// <summary>
		/// Read by getHost, DisposeWorker, cleanReferences and DetectSpatialHost to find the
		/// containing spatial element; the ContainedInStructure setter stores it without touching
		/// the relationship's lists.
		/// </summary>
		internal IfcRelContainedInSpatialStructure mContainedInStructure = null;

		public IfcObjectPlacement ObjectPlacement
		{
			get { return mObjectPlacement; }
			// Leaving the old placement before storing the new one keeps a product in one
			// placement's list at a time; the early return for the same value avoids a needless
			// remove and re-add, and the Contains test avoids a second entry when the list already
			// holds this product.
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
			// Same order as ObjectPlacement: the old shape drops this product, then the new shape
			// lists it once.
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
		/// <summary>
		/// Copies into db: the placement and shape go through the factory's Duplicate, the spatial
		/// host is brought along only when DuplicateHost is set, and assignments to this product
		/// only when DuplicateDownstream is set.
		/// </summary>
		protected IfcProduct(DatabaseIfc db, IfcProduct p, DuplicateOptions options) : base(db, p, options)
		{
			if (p.mObjectPlacement != null)
				ObjectPlacement = db.Factory.Duplicate(p.mObjectPlacement, options);
			if (p.mRepresentation != null)
				Representation = db.Factory.Duplicate(p.mRepresentation, options);
			if (options.DuplicateHost && p.mContainedInStructure != null)
			{
				// The host is duplicated with DuplicateDownstream off so that its other contents
				// stay behind; AddElement then contains or aggregates this copy in it.
				IfcSpatialElement host = db.Factory.Duplicate(p.mContainedInStructure.RelatingStructure, new DuplicateOptions(options) { DuplicateDownstream = false });
				host.AddElement(this);
			}
			// Each relationship assigning to the source product is duplicated as well; the results
			// are not stored in this constructor.
			if (options.DuplicateDownstream)
				foreach (IfcRelAssignsToProduct assigns in p.mReferencedBy)
					db.Factory.Duplicate(assigns, options);
		}
		/// <summary>
		/// The database comes from the placement, so placement must not be null; the product joins
		/// no host.
		/// </summary>
		protected IfcProduct(IfcObjectPlacement placement) : base(placement.Database) { ObjectPlacement = placement; }
		/// <summary>
		/// A spatial host contains the product; any other host aggregates it. Without a placement
		/// the product is placed at its host's origin.
		/// </summary>
		protected IfcProduct(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host.Database)
		{
			// The host's type picks the relationship: a spatial element decides between
			// containment and aggregation in its own AddElement, any other host aggregates.
			if (host is IfcSpatialElement spatial)
				spatial.AddElement(this);
			else
				host.AddAggregated(this);
			// The default placement refers to the host's placement with the factory's XY plane
			// placement, so the product sits at the host's origin and axes; without a host product
			// or host placement it stays null and the product is unplaced.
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
			// An aggregating object that is no product, or no aggregation at all, gives null.
			return mDecomposes == null ? null : mDecomposes.RelatingObject as IfcProduct;
		}
		/// <summary>
		/// The product leaves its container, placement and shape; with children the placement and
		/// shape are disposed unless other products use them.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// Removing this product from the containment's mRelatedElements takes it out of what
			// the spatial element contains.
			if (mContainedInStructure != null)
				mContainedInStructure.mRelatedElements.Remove(this);
			// The list copy is needed because removing from a reference relationship raises its
			// CollectionChanged handler, which removes that relationship from
			// mReferencedInStructures while the loop would still be running over it.
			foreach (IfcRelReferencedInSpatialStructure referenced in mReferencedInStructures.ToList())
				referenced.mRelatedElements.Remove(this);
			// The placement and shape are caught before the setters clear the fields, so they can
			// still be disposed after this product has left their lists.
			IfcObjectPlacement placement = mObjectPlacement;
			IfcProductDefinitionShape shape = mRepresentation;
			ObjectPlacement = null;
			Representation = null;
			if (children)
			{
				// Once this product has left, an empty mPlacesObject means no other product uses
				// the placement, so it can be disposed with its children.
				if (placement != null && placement.mPlacesObject.Count == 0)
					placement.Dispose(true);
				if (shape != null)
					shape.Dispose(true);
			}
			// The base runs last, after the links held at this level are undone.
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// With what the product's shape holds.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			// What the shape holds is added after what the base finds on the object itself.
			List<T> result = base.Extract<T>(type);
			if (mRepresentation != null)
				result.AddRange(mRepresentation.Extract<T>());
			return result;
		}
		/// <summary>
		/// The transform of the product's placement into world coordinates; identity without one.
		/// </summary>
		public Transform PlacementTransform() { return mObjectPlacement == null ? Transform.Identity : mObjectPlacement.Transform(); }
		/// <summary>
		/// The product's representation in the context becomes one of the item alone; its other
		/// representations are kept only with keepOthers. A product without a shape takes one.
		/// </summary>
		public void SubstituteRepresentation(IfcGeometricRepresentationContext context, IfcRepresentationItem item, bool keepOthers)
		{
			// The new representation is made before the shape is checked, so both branches add the
			// same object.
			IfcShapeRepresentation representation = new IfcShapeRepresentation(context, item);
			if (mRepresentation == null)
			{
				// Without a shape the product takes a new one holding just this representation,
				// and keepOthers makes no difference.
				Representation = new IfcProductDefinitionShape(representation);
				return;
			}
			// The list copy lets the loop remove from Representations; with keepOthers false every
			// representation goes, with it true only those of the same context, so a Body
			// replacement keeps representations of other contexts.
			foreach (IfcShapeModel model in mRepresentation.Representations.ToList())
			{
				if (!keepOthers || model.ContextOfItems == context)
					mRepresentation.Representations.Remove(model);
			}
			// The new representation is added after the removals, so it ends last in the list.
			mRepresentation.Representations.Add(representation);
		}
		/// <summary>
		/// Uses the Body sub-context the factory gives, so the item replaces what the body context
		/// held.
		/// </summary>
		public void SubstituteBodyRepresentation(IfcGeometricRepresentationItem item, bool keepOthers) { SubstituteRepresentation(mDatabase.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body), item, keepOthers); }
		/// <summary>
		/// A placement of the world plane relative to this product's placement.
		/// </summary>
		internal IfcLocalPlacement RelativePlacement(Plane plane, List<int> genData)
		{
			// Without a placement of its own the product gives an absolute placement at the plane.
			if (mObjectPlacement == null)
				return new IfcLocalPlacement(new IfcAxis2Placement3D(mDatabase, plane, genData), genData);
			// Otherwise the plane is moved into this product's frame by the inverse of its world
			// transform: a product placed at (10,0,0) without rotation and a plane at (12,3,0)
			// give a relative origin of (2,3,0).
			Plane local = plane;
			Transform toLocal;
			// A transform without inverse leaves the plane as given, in world coordinates.
			if (!PlacementTransform().TryGetInverse(out toLocal))
				toLocal = Transform.Identity;
			local.Transform(toLocal);
			return new IfcLocalPlacement(mObjectPlacement, new IfcAxis2Placement3D(mDatabase, local, genData), genData);
		}
		/// <summary>
		/// The element of the tag, this product or one below it; null when there is none.
		/// </summary>
		internal IfcElement findElement(string tag)
		{
			// Depth-first: this product's tag is tested before the products below, and the first
			// match in that order wins.
			if (this is IfcElement element && element.Tag == tag)
				return element;
			foreach (IfcProduct product in DecomposedIfcProducts())
			{
				IfcElement found = product.findElement(tag);
				if (found != null)
					return found;
			}
			return null;
		}
		/// <summary>
		/// The solid of the product's body in world coordinates: its items' solids joined; null
		/// without a body or when they do not join into one.
		/// </summary>
		internal Brep GenerateBrep(IfcRepresentationItem.GeometryGenerateOptions options, GeometryCache cache)
		{
			// Only the body representation gives solids here; a product without one returns null
			// at once.
			IfcShapeModel body = mRepresentation == null ? null : mRepresentation.bodyShape();
			if (body == null)
				return null;
			List<Brep> breps = new List<Brep>();
			// Items that give no solid are skipped rather than failing the product.
			foreach (IfcRepresentationItem item in body.Items)
			{
				Brep b = item.getBrep(options, cache);
				if (b != null)
					breps.Add(b);
			}
			Brep result = null;
			// A single solid needs no joining; several are joined at the database tolerance and
			// count only when they become exactly one brep, so pieces that stay apart give null.
			if (breps.Count == 1)
				result = breps[0];
			else if (breps.Count > 1)
			{
				Brep[] joined = Brep.JoinBreps(breps, mDatabase.Tolerance);
				if (joined != null && joined.Length == 1)
					result = joined[0];
			}
			// The solids are built in the product's own coordinates and moved to the world last.
			if (result != null)
				result.Transform(PlacementTransform());
			return result;
		}
		/// <summary>
		/// The mesh of the product's representations in world coordinates; null when they give
		/// not exactly one.
		/// </summary>
		internal Mesh GenerateMesh(IfcRepresentationItem.GeometryGenerateOptions options, GeometryCache cache)
		{
			// The mesh comes from the shape as a whole, built in local coordinates and moved to
			// the world here.
			Mesh result = mRepresentation == null ? null : mRepresentation.CreateMesh(options);
			if (result != null)
				result.Transform(PlacementTransform());
			return result;
		}
		/// <summary>
		/// The geometry of the product's primary representation in world coordinates.
		/// </summary>
		internal List<GeometryBase> GenerateGeometry(IfcRepresentationItem.GeometryGenerateOptions options, GeometryCache cache)
		{
			if (mRepresentation == null)
				return new List<GeometryBase>();
			// BuildGeometries gets this product, and the list it returns may hold null entries,
			// which the null-conditional call passes over.
			List<GeometryBase> result = mRepresentation.BuildGeometries(this, options, cache);
			Transform transform = PlacementTransform();
			foreach (GeometryBase geometry in result)
				geometry?.Transform(transform);
			return result;
		}
		/// <summary>
		/// The curve of the product's Axis representation in world coordinates (for an alignment
		/// of a release before IFC4X3, its Axis attribute); null when there is none.
		/// </summary>
		internal Curve generateBaseCurve3D(IfcRepresentationItem.GeometryGenerateOptions options)
		{
			// Representation identifiers are compared ignoring case, so "axis" matches too; the
			// first curve over all Axis representations, in order, is taken.
			IfcCurve axis = mRepresentation == null ? null : mRepresentation.Representations.Where(x => string.Compare(x.RepresentationIdentifier, "Axis", true) == 0).SelectMany(x => x.Items).OfType<IfcCurve>().FirstOrDefault();
			// A linear positioning element without such a representation falls back on its Axis
			// attribute.
			if (axis == null && this is IfcLinearPositioningElement positioning)
				axis = positioning.Axis;
			// No cache is passed, so the curve is built afresh on every call.
			Curve result = axis == null ? null : axis.GetCurve(options, null);
			if (result != null)
				result.Transform(PlacementTransform());
			return result;
		}
		/// <summary>
		/// Moves the product into the innermost candidate that contains it (or that it intersects,
		/// as its requirement says); a product that none takes is added to unhosted.
		/// </summary>
		internal void DetectSpatialHost(IEnumerable<IfcSpatialElement.SpatialHostCandidate> candidates, Func<IfcProduct, IfcSpatialElement.SpatialHostDetectRequirement> requirement, bool brepBool, double tol, ref List<IfcProduct> unhosted)
		{
			// The requirement is asked per product, so the caller can skip or relax detection for
			// some products; Ignore leaves the product untouched.
			IfcSpatialElement.SpatialHostDetectRequirement required = requirement(this);
			if (required == IfcSpatialElement.SpatialHostDetectRequirement.Ignore)
				return;
			// The solid comes with fresh options and no cache, already in world coordinates from
			// GenerateBrep.
			Brep brep = GenerateBrep(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase), null);
			// brepBool is the accuracy flag of GetBoundingBox: true asks for a tight box, false
			// allows a faster, looser one.
			BoundingBox box = brep == null ? BoundingBox.Empty : brep.GetBoundingBox(brepBool);
			Point3d origin = Point3d.Origin;
			origin.Transform(PlacementTransform());
			// Without a solid the placement origin stands for the product; with one the eight box
			// corners are tested.
			Point3d[] points = brep == null ? new Point3d[] { origin } : box.GetCorners();
			IfcSpatialElement.SpatialHostCandidate host = null;
			// Candidates run from the outer elements to the inner, so the last that takes the
			// product is the innermost.
			foreach (IfcSpatialElement.SpatialHostCandidate candidate in candidates)
			{
				// Contained tests the points with ContainsAll; any other requirement uses
				// IntersectsOrContains, which also receives the solid and its box.
				bool taken = required == IfcSpatialElement.SpatialHostDetectRequirement.Contained ? candidate.ContainsAll(Box.Unset, points, tol) : candidate.IntersectsOrContains(Box.Unset, points, brep, box, tol);
				if (taken)
					host = candidate;
			}
			// A product no candidate takes is listed in unhosted and keeps its current container;
			// a found host that already contains it is left as is, and any other host takes it
			// through AddElement.
			if (host == null)
				unhosted.Add(this);
			else if (mContainedInStructure == null || mContainedInStructure.RelatingStructure != host.Element)
				host.Element.AddElement(this);
		}
		/// <summary>
		/// The product's placement plane, the swept solid of its body (the first operand of a
		/// boolean result, the other operands added to pieces) and, as result, the curve of its
		/// axis representation; null without one.
		/// </summary>
		internal IfcBoundedCurve extractProfile(ref Plane plane, ref IfcSweptAreaSolid sweptArea, List<IfcBooleanOperand> pieces)
		{
			// The plane is set before any other test, so callers get it even for a product without
			// a shape.
			plane = mObjectPlacement == null ? Plane.WorldXY : mObjectPlacement.PlacementPlane();
			if (mRepresentation == null)
				return null;
			IfcBoundedCurve axis = null;
			// Representations are scanned in order; Axis ones feed only the axis, the others only
			// the swept solid.
			foreach (IfcShapeModel model in mRepresentation.Representations)
			{
				if (string.Compare(model.RepresentationIdentifier, "Axis", true) == 0)
				{
					// The first Axis representation holding a bounded curve wins; later Axis
					// representations are passed over.
					if (axis == null)
						axis = model.Items.OfType<IfcBoundedCurve>().FirstOrDefault();
					continue;
				}
				// A swept solid found earlier, or passed in non-null by the caller, stops the
				// search.
				if (sweptArea != null)
					continue;
				foreach (IfcRepresentationItem item in model.Items)
				{
					// A boolean result is handed to FindSweptAreaSolid, which also fills pieces;
					// the first item that yields a solid ends the loop.
					if (item is IfcSweptAreaSolid solid)
						sweptArea = solid;
					else if (item is IfcBooleanResult boolean)
						sweptArea = boolean.FindSweptAreaSolid(pieces);
					if (sweptArea != null)
						break;
				}
			}
			return axis;
		}
		/// <summary>
		/// Replaces a placement relative to others by one in world coordinates, at the same plane.
		/// </summary>
		internal void flattenPlacement()
		{
			// A placement that refers to nothing is already in world coordinates, so there is
			// nothing to flatten.
			if (mObjectPlacement == null || mObjectPlacement.PlacementRelTo == null)
				return;
			IfcObjectPlacement placement = mObjectPlacement;
			// PlacementPlane gives the world plane of the whole chain, so the new absolute
			// placement keeps the product where it was.
			ObjectPlacement = new IfcLocalPlacement(new IfcAxis2Placement3D(mDatabase, placement.PlacementPlane()));
			// The old placement is disposed without its children, and only when no other product
			// still uses it.
			if (placement.mPlacesObject.Count == 0)
				placement.Dispose(false);
		}
		/// <summary>
		/// Shows or hides the document object of this product (found by its GlobalId); without a
		/// value its visibility is swapped.
		/// </summary>
		internal void SwapVisible()
		{
			// The new state is the opposite of the object's current visibility.
			RhinoObject ro = IfcElement.FindRhinoObject(Rhino.RhinoDoc.ActiveDoc, GlobalId);
			if (ro != null)
				SwapVisible(!ro.Visible);
		}
		internal void SwapVisible(bool visible)
		{
			Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
			RhinoObject ro = IfcElement.FindRhinoObject(doc, GlobalId);
			if (ro == null)
				return;
			// The views are redrawn after the change so that it shows at once.
			if (visible)
				doc.Objects.Show(ro.Id, true);
			else
				doc.Objects.Hide(ro.Id, true);
			doc.Views.Redraw();
		}
		/// <summary>
		/// Prints the product, its placement and its representations on the command line.
		/// </summary>
		internal void ShowDetails()
		{
			ggBasic.printMessage(ToString());
			if (mObjectPlacement != null)
				ggBasic.printMessage(mObjectPlacement.ToString());
			if (mRepresentation != null)
			{
				foreach (IfcShapeModel rep in mRepresentation.Representations)
					ggBasic.printMessage(rep.ToString());
			}
		}
		/// <summary>
		/// Prints the property sets defining the product and their properties on the command line.
		/// </summary>
		internal void ShowProperties()
		{
			// Only property sets are printed; other property definitions reached through
			// IsDefinedBy, such as quantity sets, are passed over.
			foreach (IfcPropertySet pset in IsDefinedBy.SelectMany(x => x.RelatingPropertyDefinition).OfType<IfcPropertySet>())
			{
				ggBasic.printMessage(pset.Name);
				// Each property is printed on its own line, indented two spaces below its set's
				// name.
				foreach (IfcProperty property in pset.HasProperties.Values)
					ggBasic.printMessage("  " + property.ToString());
			}
		}
		/// <summary>
		/// Shows and selects the document object of this product.
		/// </summary>
		internal void ShowGeometry()
		{
			RhinoObject ro = IfcElement.FindRhinoObject(Rhino.RhinoDoc.ActiveDoc, GlobalId);
			if (ro == null)
				return;
			// Showing goes through SwapVisible(true), which finds the object again and redraws.
			SwapVisible(true);
			ro.Select(true);
		}
		/// <summary>
		/// Adds the placement of this product to the document: a point at its origin and a line of
		/// unit length along each axis.
		/// </summary>
		internal void AddPlacement()
		{
			if (mObjectPlacement == null)
				return;
			Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
			Plane plane = mObjectPlacement.PlacementPlane();
			// Only the origin is scaled, by the database's ScaleSI times GGRhino.mScaleToCAD; the
			// axis lines are the plane's unit axes added to it without scaling.
			Point3d origin = plane.Origin * (mDatabase.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
			doc.Objects.AddPoint(origin);
			doc.Objects.AddLine(origin, origin + plane.XAxis);
			doc.Objects.AddLine(origin, origin + plane.YAxis);
			doc.Objects.AddLine(origin, origin + plane.ZAxis);
			doc.Views.Redraw();
		}
		/// <summary>
		/// Bakes the representation of this product in the document again, beside what stands for
		/// it already.
		/// </summary>
		internal void AddRepresentation()
		{
			DrawGeometry(false);
		}
		/// <summary>
		/// Sets the item as the product's body (replacing its shape) or adds it to the body.
		/// </summary>
		internal void setAddStandardCaseExtrusion(IfcGeometricRepresentationItem item, bool replace)
		{
			// When a body exists and replace is false the item joins its items; otherwise the
			// whole shape, with every other representation, gives way to a new one holding just
			// the item.
			IfcShapeModel body = mRepresentation == null ? null : mRepresentation.bodyShape();
			if (replace || body == null)
				Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(item));
			else
				body.Items.Add(item);
		}
		/// <summary>
		/// The product leaves its container, the structures referencing it and the object it is
		/// part of or nested in, so that it is no longer reached from the project. It stays in the
		/// database with what is below it.
		/// </summary>
		internal void cleanReferences()
		{
			// The same unlinking from container and reference relationships as in DisposeWorker,
			// with the list copy for the same reason.
			if (mContainedInStructure != null)
				mContainedInStructure.mRelatedElements.Remove(this);
			foreach (IfcRelReferencedInSpatialStructure referenced in mReferencedInStructures.ToList())
				referenced.mRelatedElements.Remove(this);
			// Clearing Decomposes and Nests takes the product out of its aggregation and its
			// nesting as well.
			Decomposes = null;
			Nests = null;
		}
		/// <summary>
		/// The shape of the product joins this product's shape, placed where the product's
		/// placement puts it relative to this product's placement.
		/// </summary>
		internal void AddToElementAggregation(IfcProduct product)
		{
			IfcProductDefinitionShape shape = product.mRepresentation;
			// Nothing happens when either product lacks a shape or both already share one shape.
			if (shape == null || mRepresentation == null || shape == mRepresentation)
				return;
			// The other product drops its shape first, so the shape no longer lists it when its
			// items move into this product's shape.
			product.Representation = null;
			// Plane.Unset is what MergeRepresentations gets when both products share one placement
			// object.
			Plane plane = Plane.Unset;
			if (product.mObjectPlacement != mObjectPlacement)
			{
				Transform toLocal;
				if (!PlacementTransform().TryGetInverse(out toLocal))
					toLocal = Transform.Identity;
				plane = Plane.WorldXY;
				// The other product's frame in this product's frame: world XY is taken to the
				// world by the other placement, then back by the inverse of this one; with this
				// product at the origin and the other at (5,0,0), the plane's origin is (5,0,0).
				plane.Transform(toLocal * product.PlacementTransform());
			}
			mRepresentation.MergeRepresentations(shape, plane);
		}
		/// <summary>
		/// Moves the product's shape and the placements relative to its placement by -point, so
		/// that its placement can take the point with nothing moving in the world. ids holds the
		/// shapes and placements moved already.
		/// </summary>
		internal void absorbBasePoint(Point3d point, HashSet<int> ids)
		{
			// Shifting by -point undoes the later move of the placement to the point: with point
			// (100,0,0), an item vertex at (105,0,0) goes to (5,0,0) and stays in the same world
			// spot once the placement moves by 100.
			Transform shift = Transform.Translation(-point.X, -point.Y, -point.Z);
			// HashSet.Add is false for an id seen before, so a shape shared by several products is
			// moved once.
			if (mRepresentation != null && ids.Add(mRepresentation.StepId))
				mRepresentation.TransformItems(shift);
			// Placements that refer to this product's placement are shifted too; this product's
			// own placement is left for the caller.
			if (mObjectPlacement == null)
				return;
			foreach (IfcLocalPlacement placement in mObjectPlacement.ReferencedByPlacements.OfType<IfcLocalPlacement>())
			{
				// A placement already moved through another product is skipped in the same way.
				if (!ids.Add(placement.StepId))
					continue;
				Plane plane = placement.RelativePlacement.Plane();
				plane.Transform(shift);
				// The shifted plane is stored as a new axis placement object.
				placement.RelativePlacement = new IfcAxis2Placement3D(mDatabase, plane);
			}
		}
		/// <summary>
		/// A product named (by Name or GlobalId) in excludes is recorded in removeIds with what is
		/// below it. Otherwise, when the options enforce unique ids, a GlobalId that another
		/// product of the file took already is replaced by one hashed from it and the root's, and
		/// the products below are decimated in turn.
		/// </summary>
		internal void decimate(IfcProduct root, Dictionary<string, IfcProduct> products, DecimateOptions options, HashSet<string> excludes, HashSet<int> removeIds)
		{
			// An excluded product returns before its children are visited, so they are neither
			// renamed nor registered in products.
			if (excludes.Contains(Name) || excludes.Contains(GlobalId))
			{
				removeIds.Add(StepId);
				return;
			}
			IfcProduct existing;
			// A clash is a GlobalId already registered for another product; the StepId in the
			// hashed text keeps two clashing products under the same root apart.
			if (options.EnforceUniqueIds && products.TryGetValue(GlobalId, out existing) && existing != this)
				GlobalId = ParserIfc.HashGlobalID(GlobalId + root.GlobalId + StepId);
			// The product is registered under its final id, replacing any entry with that key.
			products[GlobalId] = this;
			foreach (IfcProduct product in DecomposedIfcProducts())
				product.decimate(root, products, options, excludes, removeIds);
		}
		/// <summary>
		/// Drops the 2D annotation representations of this product and the products below it; a
		/// shape left with none is dropped.
		/// </summary>
		internal void simplify()
		{
			if (mRepresentation != null)
			{
				// A shape left with no representation is dropped through the setter, so it also
				// stops listing this product.
				mRepresentation.PruneRepresentations();
				if (mRepresentation.Representations.Count == 0)
					Representation = null;
			}
			foreach (IfcProduct product in DecomposedIfcProducts())
				product.simplify();
		}
		/// <summary>
		/// The products below this one move up to parent.
		/// </summary>
		internal void ungroupChildren(IfcProduct parent)
		{
			// Each product below is handed to the parent's AddElement, so a spatial parent
			// contains it (or aggregates a spatial child) and any other parent aggregates it.
			foreach (IfcProduct product in DecomposedIfcProducts())
				parent.AddElement(product);
		}
		/// <summary>
		/// The GlobalIds of this product and the products below it that the project's database also
		/// holds are added to necessary.
		/// </summary>
		internal void populateNecessary(HashSet<string> necessary, IfcProject project)
		{
			// The database indexer gives null for a GlobalId it does not hold.
			if (project.Database[GlobalId] != null)
				necessary.Add(GlobalId);
			foreach (IfcProduct product in DecomposedIfcProducts())
				product.populateNecessary(necessary, project);
		}
		/// <summary>
		/// This product and the products aggregated below it, counted.
		/// </summary>
		internal int ElementCount() { return 1 + IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>().Sum(x => x.ElementCount()); }
		/// <summary>
		/// Adds a product below this one: contained by a spatial element, aggregated otherwise.
		/// </summary>
		public virtual bool AddElement(IfcProduct product)
		{
			// The base class aggregates; IfcSpatialElement overrides this to contain ordinary
			// elements instead.
			return AddAggregated(product);
		}
		/// <summary>
		/// A GlobalId already in globalIds is replaced by one hashed from it and the context's, until
		/// it is new; the id is then added.
		/// </summary>
		internal void MakeGlobalIdUnique(HashSet<string> globalIds, IfcContext context)
		{
			// Add is false while the id is taken, so the id is rehashed with the context's
			// GlobalId until it is new, and the Add that succeeds records it.
			while (!globalIds.Add(GlobalId))
				GlobalId = ParserIfc.HashGlobalID(GlobalId + context.GlobalId);
		}
		/// <summary>
		/// The same names, object type, placement (its origin and axes within tol) and shape items,
		/// as a merge of two versions of a model compares products.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcProduct p = other as IfcProduct;
			// A difference in name, description or object type ends the test before any geometry
			// is built; string.Compare treats two nulls as equal.
			if (p == null || !base.IsEquivalentTo(other, tol) || string.Compare(Name, p.Name) != 0 || string.Compare(Description, p.Description) != 0 || string.Compare(ObjectType, p.ObjectType) != 0)
				return false;
			Transform transform = PlacementTransform(), otherTransform = p.PlacementTransform();
			// The origin and the unit X and Y points mapped by both placements compare position
			// and the X and Y axes: a placement turned 90° about Z moves (1,0,0) to (0,1,0), about
			// 1.41 away, and fails any tol below that.
			foreach (Point3d point in new Point3d[] { Point3d.Origin, new Point3d(1, 0, 0), new Point3d(0, 1, 0) })
			{
				Point3d a = point, b = point;
				a.Transform(transform);
				b.Transform(otherTransform);
				if (a.DistanceTo(b) > tol)
					return false;
			}
			// Items of all representations are flattened in order and compared pair by pair, so
			// the same items in another order count as different.
			List<IfcRepresentationItem> items = mRepresentation == null ? new List<IfcRepresentationItem>() : mRepresentation.Representations.SelectMany(x => x.Items).ToList();
			List<IfcRepresentationItem> otherItems = p.mRepresentation == null ? new List<IfcRepresentationItem>() : p.mRepresentation.Representations.SelectMany(x => x.Items).ToList();
			return items.Count == otherItems.Count && items.Zip(otherItems, (x, y) => x.IsEquivalentTo(y, tol)).All(x => x);
		}
		/// <summary>
		/// Takes the name, description, placement and shape of the product's other version.
		/// </summary>
		internal override void MergeFrom(BaseClassIfc obj, IfcRoot.MergeSettings options, IfcRoot.MergeAction op)
		{
			if (!(obj is IfcProduct p))
				return;
			Name = p.Name;
			Description = p.Description;
			// The other version's placement and shape are duplicated into this database; the ones
			// replaced are unlinked by the setters but not disposed.
			ObjectPlacement = mDatabase.Factory.Duplicate(p.mObjectPlacement, new DuplicateOptions(mDatabase.Tolerance));
			Representation = mDatabase.Factory.Duplicate(p.mRepresentation, new DuplicateOptions(mDatabase.Tolerance));
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Placement and shape follow the base attributes as references, $ when unset, as in
			// ",#12,#15" or ",$,$".
			return base.BuildStringSTEP(release) + (mObjectPlacement == null ? ",$" : ",#" + mObjectPlacement.StepId) + (mRepresentation == null ? ",$" : ",#" + mRepresentation.StepId);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the written order; assigning through the setters fills the inverse lists of
			// the placement and shape read.
			ObjectPlacement = IfcRelationship.link<IfcObjectPlacement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			Representation = IfcRelationship.link<IfcProductDefinitionShape>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
		#region Rhino generation
		/// <summary>
		/// Geometry generated for representation items, kept so that an item used by several
		/// products is generated once.
		/// </summary>
		public class GeometryCache
		{
			/// <summary>
			/// Keyed by the item object itself; a null value records an item whose generation gave
			/// nothing.
			/// </summary>
			private ConcurrentDictionary<IfcRepresentationItem, List<GeometryBase>> mGeometry = new ConcurrentDictionary<IfcRepresentationItem, List<GeometryBase>>();
			public GeometryCache() { }
			/// <summary>
			/// The cache shared by the Grasshopper previews.
			/// </summary>
			internal static GeometryCache GH = new GeometryCache();
			/// <summary>
			/// Null when the item's geometry was not generated yet (or gave none).
			/// </summary>
			internal List<GeometryBase> tryToGetGeometry(IfcRepresentationItem item)
			{
				List<GeometryBase> result = null;
				// Callers get duplicates, so transforming the returned geometry into a product's
				// place leaves the cached copies untouched.
				if (item != null && mGeometry.TryGetValue(item, out result) && result != null)
					return result.ConvertAll(x => x.Duplicate());
				return null;
			}
			internal void addGeometry(IfcRepresentationItem item, List<GeometryBase> geometry)
			{
				if (item != null)
					mGeometry[item] = geometry == null ? null : geometry.ConvertAll(x => x.Duplicate());
			}
			internal void removeItem(IfcRepresentationItem item)
			{
				List<GeometryBase> removed = null;
				// Removing an item that is not cached does nothing.
				if (item != null)
					mGeometry.TryRemove(item, out removed);
			}
		}
		/// <summary>
		/// Where a product's geometry goes in the document: the transform from its local
		/// coordinates to the world, the scale to document units and the attributes of its objects.
		/// </summary>
		public class TransformAndScale
		{
			/// <summary>
			/// The local to world transform; BakeGeometry composes it with each product's
			/// placement.
			/// </summary>
			internal Transform l2w = Transform.Identity;
			/// <summary>
			/// Factor from the database's length unit to the document's, as SyncObjectLayer
			/// computes it.
			/// </summary>
			internal double Scale = 1;
			/// <summary>
			/// May be null; BakeGeometry then starts from fresh attributes.
			/// </summary>
			internal ObjectAttributes mAttributes = null;
			internal TransformAndScale(Transform localToWorld, double scale, ObjectAttributes attributes) { l2w = localToWorld; Scale = scale; mAttributes = attributes; }
			/// <summary>
			/// A copy with its own attributes, so that changing them leaves the original.
			/// </summary>
			internal TransformAndScale(TransformAndScale t) : this(t.l2w, t.Scale, t.mAttributes == null ? null : t.mAttributes.Duplicate()) { }
		}
		/// <summary>
		/// The placement of a database's products in a document: world coordinates, scaled from
		/// the database's length unit to the document's, with new attributes.
		/// </summary>
		public class SyncObjectLayer : TransformAndScale
		{
			/// <summary>
			/// db.ScaleSI times the document's scale from metres: a database with ScaleSI 0.001
			/// baked into a document in millimetres gives 0.001 × 1000 = 1.
			/// </summary>
			public SyncObjectLayer(DatabaseIfc db, Rhino.RhinoDoc doc) : base(Transform.Identity, db.ScaleSI * Rhino.RhinoMath.UnitScale(Rhino.UnitSystem.Meters, doc.ModelUnitSystem), new ObjectAttributes()) { }
		}
		/// <summary>
		/// The same placement for baking a product's parts (openings) one by one.
		/// </summary>
		public class BrepByProduct : SyncObjectLayer
		{
			public BrepByProduct(DatabaseIfc db, Rhino.RhinoDoc doc) : base(db, doc) { }
		}
		/// <summary>
		/// The scale (nonCat) from a database's length unit to a document's, for baking
		/// representation items on their own.
		/// </summary>
		public class ColourAssignmentState
		{
			public double nonCat = 1;
			/// <summary>
			/// Computed the same way as the scale of SyncObjectLayer.
			/// </summary>
			public ColourAssignmentState(DatabaseIfc db, Rhino.RhinoDoc doc) { nonCat = db.ScaleSI * Rhino.RhinoMath.UnitScale(Rhino.UnitSystem.Meters, doc.ModelUnitSystem); }
		}
		/// <summary>
		/// Bakes the product in the document, on the layer: its shape placed by its placement,
		/// named after it and with its GlobalId as the object id, then the products aggregated below it. count is raised for each product
		/// baked with a shape.
		/// </summary>
		internal virtual List<Guid> BakeGeometry(IfcObjectDefinition.RhinoFactory factory, Layer layer, TransformAndScale wm, IfcObjectDefinition.RhinoGenerateOptions options, ref int count)
		{
			List<Guid> ids = new List<Guid>();
			// The attributes are copied so that the name, object id and layer set for this product
			// do not leak into wm or into the next product.
			ObjectAttributes attributes = wm.mAttributes == null ? new ObjectAttributes() : wm.mAttributes.Duplicate();
			attributes.Name = Name;
			attributes.ObjectId = Guid;
			if (layer != null)
				attributes.LayerIndex = layer.Index;
			if (mRepresentation != null)
			{
				// wm.l2w * PlacementTransform() applies the product's placement to the geometry
				// first and the outer transform after it.
				TransformAndScale local = new TransformAndScale(wm.l2w * PlacementTransform(), wm.Scale, attributes);
				List<IfcRepresentationItem> failed = new List<IfcRepresentationItem>();
				ids.AddRange(mRepresentation.BakeToDocument(factory, this, local, attributes, options, new List<IfcRepresentationItem>(), new List<Transform>(), ref failed));
				// count grows once per product with a shape, however many objects that shape
				// bakes.
				count++;
			}
			// Parts get wm and not the local transform, since each part's PlacementTransform
			// already carries its whole placement chain to the world.
			foreach (IfcProduct part in IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
				ids.AddRange(part.BakeGeometry(factory, layer, wm, options, ref count));
			return ids;
		}
		/// <summary>
		/// Adds the product's own shape to the document on the layer, named after the product.
		/// </summary>
		public List<Guid> AddToRhinoDocument(Rhino.RhinoDoc doc, Layer layer)
		{
			// The database-to-document scale comes from SyncObjectLayer; unlike BakeGeometry, the
			// object id is not set to the product's, and products below this one are not baked.
			TransformAndScale wm = new SyncObjectLayer(mDatabase, doc);
			ObjectAttributes attributes = new ObjectAttributes() { Name = Name, LayerIndex = layer.Index };
			List<IfcRepresentationItem> failed = new List<IfcRepresentationItem>();
			IfcObjectDefinition.RhinoGenerateOptions options = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase));
			return mRepresentation.BakeToDocument(new IfcObjectDefinition.RhinoFactory(doc, layer), this, new TransformAndScale(wm.l2w * PlacementTransform(), wm.Scale, attributes), attributes, options, new List<IfcRepresentationItem>(), new List<Transform>(), ref failed);
		}
		#endregion

		/// <summary>
		/// Writes an enumeration value as STEP text, e.g. ".NOTDEFINED.".
		/// </summary>
		internal static string enumValue<T>(T value) where T : struct { return "." + value.ToString() + "."; }
		/// <summary>
		/// Reads an enumeration value; an unset or unknown value gives the default.
		/// </summary>
		internal static T parseEnum<T>(string str, ref int pos, int len, T defaultValue) where T : struct
		{
			// Every dot is removed after trimming, so ".EXTERNAL_EARTH." reads as EXTERNAL_EARTH;
			// "$" or an unknown name fails TryParse and gives defaultValue, while a number parses
			// as the member of that value.
			string s = ParserSTEP.StripField(str, ref pos, len).Trim().Replace(".", "");
			T result;
			if (Enum.TryParse<T>(s, true, out result))
				return result;
			return defaultValue;
		}
	}
	/// <summary>
	/// Moving a product (an extension, as the name Transform stands for the transform type inside
	/// the product classes).
	/// </summary>
	public static class IfcProductTransform
	{
		/// <summary>
		/// The product's placement is moved by the transform, within what it is placed relative to,
		/// so what is placed relative to the product (its contents and hosted elements) moves with
		/// it. The new placement is written as it comes (tol and angTol are not needed for it).
		/// </summary>
		public static void Transform(this IfcProduct product, Transform transform, double tol, double angTol)
		{
			// A local placement is edited in place; a product with another kind of placement, or
			// none, gets a new absolute local placement below.
			IfcLocalPlacement placement = product.ObjectPlacement as IfcLocalPlacement;
			// The plane is taken in world coordinates and moved there by the transform.
			Plane plane = product.ObjectPlacement == null ? Plane.WorldXY : product.ObjectPlacement.PlacementPlane();
			plane.Transform(transform);
			Transform inverse = Rhino.Geometry.Transform.Identity;
			// For a relative placement the moved plane is brought back into the frame of
			// PlacementRelTo: a product at (1,0,3) in the world, under a storey at (0,0,3), moved
			// by (0,2,0) gets a relative origin of (1,2,0).
			if (placement != null && placement.PlacementRelTo != null)
				placement.PlacementRelTo.Transform().TryGetInverse(out inverse);
			plane.Transform(inverse);
			IfcAxis2Placement3D axis = new IfcAxis2Placement3D(product.Database, plane);
			// Writing RelativePlacement keeps PlacementRelTo, so products placed relative to this
			// one follow the move.
			if (placement == null)
				product.ObjectPlacement = new IfcLocalPlacement(axis);
			else
				placement.RelativePlacement = axis;
		}
	}

	public abstract partial class IfcSpatialElement
	{
		/// <summary>
		/// A spatial element bakes on a layer of its own below the given one when layers follow the
		/// IFC hierarchy: its shape, its contained products and the elements aggregated below it.
		/// </summary>
		internal override List<Guid> BakeGeometry(IfcObjectDefinition.RhinoFactory factory, Layer layer, TransformAndScale wm, IfcObjectDefinition.RhinoGenerateOptions options, ref int count)
		{
			// sub stays the given layer unless layers follow the IFC hierarchy; the new layer is
			// named after the element, or its class when it has no name, and takes the parent
			// layer's colour.
			Layer sub = layer;
			if (options.LayerMode == IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc && layer != null)
				sub = SolviFen.GGRhino.CreateLayer(factory.mDoc, string.IsNullOrEmpty(Name) ? StepClassName : Name, layer, layer.Color);
			// The base bakes the element's own shape and aggregated parts on sub.
			List<Guid> ids = base.BakeGeometry(factory, sub, wm, options, ref count);
			// Contained products are baked by their relationships after the aggregated ones, on
			// the same layer.
			foreach (IfcRelContainedInSpatialStructure rel in mContainsElements)
				ids.AddRange(rel.CreateRhinoObjects(factory, sub, wm, this, options, ref count));
			return ids;
		}
		/// <summary>
		/// The element's placement becomes the world origin, so that what is placed relative to it
		/// comes out in its local coordinates.
		/// </summary>
		public void EnableLocalCoordinates()
		{
			// Only a local placement changes; with PlacementRelTo cleared and the XY plane
			// placement the element's frame becomes the world frame, while products placed
			// relative to it keep their relative placements.
			if (mObjectPlacement is IfcLocalPlacement placement)
			{
				placement.PlacementRelTo = null;
				placement.RelativePlacement = mDatabase.Factory.XYPlanePlacement;
			}
		}
		/// <summary>
		/// Elements are contained, spatial elements aggregated. All contained products share the
		/// first containment relationship.
		/// </summary>
		public override bool AddElement(IfcProduct product)
		{
			// Adding null, or the element to itself, is refused with false.
			if (product == null || product == this)
				return false;
			// Spatial elements are aggregated, but spatial zones and external spatial elements are
			// contained like ordinary elements.
			if (product is IfcSpatialElement && !(product is IfcSpatialZone) && !(product is IfcExternalSpatialElement))
				return AddAggregated(product);
			// The first product contained makes the relationship; later ones join it, so a single
			// relationship holds what this code adds.
			if (mContainsElements.Count == 0)
			{
				new IfcRelContainedInSpatialStructure(product, this);
				return true;
			}
			IfcRelContainedInSpatialStructure rel = mContainsElements.First();
			// A product already in it gives false rather than a second entry.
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
		/// <summary>
		/// ELEMENT by default; NOTDEFINED is written as ELEMENT before IFC4 and as $ from IFC4 on.
		/// </summary>
		internal IfcElementCompositionEnum mCompositionType = IfcElementCompositionEnum.ELEMENT;
		public IfcElementCompositionEnum CompositionType { get { return mCompositionType; } set { mCompositionType = value; } }
		/// <summary>
		/// The products contained in this element, by GlobalId.
		/// </summary>
		internal Dictionary<string, IfcProduct> ContainedProductsByGlobalId()
		{
			// Two products with the same GlobalId keep the later one in the dictionary.
			Dictionary<string, IfcProduct> result = new Dictionary<string, IfcProduct>();
			foreach (IfcProduct product in mContainsElements.SelectMany(x => x.RelatedElements))
				result[product.GlobalId] = product;
			return result;
		}

		protected IfcSpatialStructureElement() : base() { }
		protected IfcSpatialStructureElement(DatabaseIfc db) : base(db) { }
		protected IfcSpatialStructureElement(DatabaseIfc db, IfcSpatialStructureElement e, DuplicateOptions options) : base(db, e, options) { mCompositionType = e.mCompositionType; }
		protected IfcSpatialStructureElement(IfcSpatialElement host, string name) : base(host, name) { }
		protected IfcSpatialStructureElement(IfcObjectPlacement placement) : base(placement) { }
		protected IfcSpatialStructureElement(IfcProject host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		protected IfcSpatialStructureElement(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 needs a value, so an unset type is written as ELEMENT; reading such a file
			// back gives ELEMENT, and reading $ gives NOTDEFINED.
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
		/// <summary>
		/// Null angles are written as $.
		/// </summary>
		internal IfcCompoundPlaneAngleMeasure mRefLatitude = null, mRefLongitude = null;
		/// <summary>
		/// NaN means unset and is written as $.
		/// </summary>
		internal double mRefElevation = double.NaN;
		internal string mLandTitleNumber = "";
		internal IfcPostalAddress mSiteAddress = null;

		public IfcCompoundPlaneAngleMeasure RefLatitude { get { return mRefLatitude; } set { mRefLatitude = value; } }
		public IfcCompoundPlaneAngleMeasure RefLongitude { get { return mRefLongitude; } set { mRefLongitude = value; } }
		public double RefElevation { get { return mRefElevation; } set { mRefElevation = value; } }
		public string LandTitleNumber { get { return mLandTitleNumber; } set { mLandTitleNumber = value ?? ""; } }
		public IfcPostalAddress SiteAddress { get { return mSiteAddress; } set { mSiteAddress = value; } }

		public IfcSite() : base() { }
		internal IfcSite(DatabaseIfc db, IfcSite s, DuplicateOptions options) : base(db, s, options)
		{
			// The angle measures are assigned, not duplicated, so the copy and the source hold the
			// same objects; the address is duplicated into db.
			mRefLatitude = s.mRefLatitude;
			mRefLongitude = s.mRefLongitude;
			mRefElevation = s.mRefElevation;
			mLandTitleNumber = s.mLandTitleNumber;
			if (s.mSiteAddress != null)
				SiteAddress = db.Factory.Duplicate(s.mSiteAddress, options);
		}
		/// <summary>
		/// Placed at the factory's root placement and attached to no host.
		/// </summary>
		public IfcSite(DatabaseIfc db, string name) : base(db.Factory.RootPlacement) { Name = name; }
		public IfcSite(string name, IfcObjectPlacement placement) : base(placement) { Name = name; }
		public IfcSite(IfcProject host, string name) : base(host, name, null, null) { }
		public IfcSite(IfcSite host, string name) : base(host, name) { }
		public IfcSite(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		/// <summary>
		/// A copy under a site is aggregated below it; under any other host the copy stands alone
		/// in the host's database and is not attached to the host.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return host is IfcSite site ? new IfcSite(site, Name) : new IfcSite(host.Database, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Latitude, longitude, elevation, land title number and address follow the base
			// attributes in that order.
			return base.BuildStringSTEP(release) + "," + compoundAngle(mRefLatitude) + "," + compoundAngle(mRefLongitude) +
				(double.IsNaN(mRefElevation) ? ",$" : "," + formatLength(mRefElevation)) + IfcTypeProcess.optionalString(mLandTitleNumber) + (mSiteAddress == null ? ",$" : ",#" + mSiteAddress.StepId);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Latitude and longitude are read as integer lists and rebuilt; a list of fewer than
			// three values reads as null.
			mRefLatitude = compoundAngle(ParserSTEP.StripListInt(str, ref pos, len));
			mRefLongitude = compoundAngle(ParserSTEP.StripListInt(str, ref pos, len));
			mRefElevation = ParserSTEP.StripDouble(str, ref pos, len);
			mLandTitleNumber = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mSiteAddress = IfcRelationship.link<IfcPostalAddress>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
		/// <summary>
		/// An angle in degrees as degrees, minutes, seconds and millionths of seconds, each with
		/// the sign of the angle, e.g. -33.5 gives (-33,-30,0,0).
		/// </summary>
		private static string compoundAngle(IfcCompoundPlaneAngleMeasure measure)
		{
			if (measure == null)
				return "$";
			double angle = measure.Angle();
			int sign = angle < 0 ? -1 : 1;
			// Working in whole millionths of a second avoids rounding in each part: 12.3456 gives
			// 44444160000 millionths, hence 12 degrees, 20 minutes, 44 seconds and 160000
			// millionths, written (12,20,44,160000).
			long millionths = (long)Math.Round(Math.Abs(angle) * 3600e6);
			long degrees = millionths / 3600000000, minutes = millionths / 60000000 % 60, seconds = millionths / 1000000 % 60;
			// The sign multiplies every part, so the written parts agree in sign.
			return "(" + sign * degrees + "," + sign * minutes + "," + sign * seconds + "," + sign * (millionths % 1000000) + ")";
		}
		private static IfcCompoundPlaneAngleMeasure compoundAngle(List<int> values)
		{
			if (values.Count < 3)
				return null;
			// The fourth value is optional and taken as 0 millionths when missing.
			return new IfcCompoundPlaneAngleMeasure(values[0], values[1], values[2], values.Count > 3 ? values[3] : 0);
		}
	}

	[Serializable]
	public partial class IfcBuilding : IfcFacility
	{
		/// <summary>
		/// NaN marks an unset elevation and is written as $.
		/// </summary>
		internal double mElevationOfRefHeight = double.NaN, mElevationOfTerrain = double.NaN;
		internal IfcPostalAddress mBuildingAddress = null;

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
		/// <summary>
		/// The address is stored in the field directly; the building is placed at the root
		/// placement as in the database constructor.
		/// </summary>
		public IfcBuilding(IfcPostalAddress address, string name) : this(address.Database, name) { mBuildingAddress = address; }
		public IfcBuilding(IfcSpatialElement host, string name) : base(host, name) { }
		public IfcBuilding(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		/// <summary>
		/// The copy is made below the host through the spatial constructor.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcBuilding(host, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Elevation of reference height, elevation of terrain and address follow the base
			// attributes, $ when unset.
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
			// The elevation is stored even when it is zero or within tolerance of it; then the
			// base placement stays.
			mElevation = elevation;
			if (Math.Abs(elevation) > mDatabase.Tolerance)
			{
				// The placement at the host's origin made by the base is replaced.
				IfcObjectPlacement placement = ObjectPlacement;
				// The new placement refers to the host's placement and lifts the origin by the
				// elevation: an elevation of 3 puts the storey at (0,0,3) in the host's frame.
				ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, 0, 0, elevation)));
				// The base placement is disposed with its children only when no other product uses
				// it.
				if (placement != null && placement.mPlacesObject.Count == 0)
					placement.Dispose(true);
			}
		}
		/// <summary>
		/// The elevation travels with the copy, so the copy is lifted the same way.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcBuildingStorey(host, Name, mElevation); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Elevation follows the base attributes, $ when NaN.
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
	public partial class IfcSpace : IfcSpatialStructureElement, IfcSpaceBoundarySelect
	{
		/// <summary>
		/// Written from IFC4 on.
		/// </summary>
		internal IfcSpaceTypeEnum mPredefinedType = IfcSpaceTypeEnum.NOTDEFINED;
		/// <summary>
		/// Written for releases before IFC4.
		/// </summary>
		internal IfcInternalOrExternalEnum mInteriorOrExteriorSpace = IfcInternalOrExternalEnum.NOTDEFINED;
		/// <summary>
		/// NaN means unset and is written as $.
		/// </summary>
		public double mElevationWithFlooring = double.NaN;
		/// <summary>
		/// Boundaries of this space; IfcRelSpaceBoundary keeps the set when its RelatingSpace
		/// changes.
		/// </summary>
		internal SET<IfcRelSpaceBoundary> mBoundedBy = new SET<IfcRelSpaceBoundary>();

		public IfcSpaceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcInternalOrExternalEnum InteriorOrExteriorSpace { get { return mInteriorOrExteriorSpace; } set { mInteriorOrExteriorSpace = value; } }
		public double ElevationWithFlooring { get { return mElevationWithFlooring; } set { mElevationWithFlooring = value; } }
		public SET<IfcRelSpaceBoundary> BoundedBy { get { return mBoundedBy; } }

		internal IfcSpace() : base() { }
		internal IfcSpace(DatabaseIfc db, IfcSpace s, DuplicateOptions options) : base(db, s, options)
		{
			mPredefinedType = s.mPredefinedType; mInteriorOrExteriorSpace = s.mInteriorOrExteriorSpace; mElevationWithFlooring = s.mElevationWithFlooring;
			// Boundaries are duplicated only with the downstream option.
			if (options.DuplicateDownstream)
				foreach (IfcRelSpaceBoundary boundary in s.mBoundedBy)
					db.Factory.Duplicate(boundary, options);
		}
		public IfcSpace(IfcSpatialElement host, string name) : base(host, name) { }
		public IfcSpace(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcSpace(host, Name); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string elevation = double.IsNaN(mElevationWithFlooring) ? ",$" : "," + formatLength(mElevationWithFlooring);
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + "," + enumValue(mInteriorOrExteriorSpace == IfcInternalOrExternalEnum.NOTDEFINED ? IfcInternalOrExternalEnum.INTERNAL : mInteriorOrExteriorSpace) + elevation;
			// From IFC4 the type takes the place of the interior or exterior attribute, $ when
			// NOTDEFINED.
			return base.BuildStringSTEP(release) + (mPredefinedType == IfcSpaceTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType)) + elevation;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The attribute in that position depends on the release, so one of the two fields is
			// read and the other keeps its default.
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
		internal IfcSpatialZoneTypeEnum mPredefinedType = IfcSpatialZoneTypeEnum.NOTDEFINED;
		public IfcSpatialZoneTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcSpatialZone() : base() { }
		internal IfcSpatialZone(DatabaseIfc db, IfcSpatialZone z, DuplicateOptions options) : base(db, z, options) { mPredefinedType = z.mPredefinedType; }
		public IfcSpatialZone(IfcSpatialElement host, string name) : base(host, name, null, null) { }
		public IfcSpatialZone(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcSpatialZone(host, Name); }

		/// <summary>
		/// IFC2x3 has no spatial zone and writes an internal space.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcSpace" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Written as an IFC2x3 space: the three values fill its composition type, its interior
			// or exterior attribute and its flooring elevation.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.ELEMENT.,.INTERNAL.,$";
			// $ when NOTDEFINED.
			return base.BuildStringSTEP(release) + (mPredefinedType == IfcSpatialZoneTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = parseEnum(str, ref pos, len, IfcSpatialZoneTypeEnum.NOTDEFINED);
		}
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcExternalSpatialElement : IfcSpatialElement, IfcSpaceBoundarySelect
	{
		internal IfcExternalSpatialElementTypeEnum mPredefinedType = IfcExternalSpatialElementTypeEnum.NOTDEFINED;
		/// <summary>
		/// Boundaries of this element; IfcRelSpaceBoundary keeps the set when its RelatingSpace
		/// changes.
		/// </summary>
		internal SET<IfcRelSpaceBoundary> mBoundedBy = new SET<IfcRelSpaceBoundary>();
		public IfcExternalSpatialElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public SET<IfcRelSpaceBoundary> BoundedBy { get { return mBoundedBy; } }

		internal IfcExternalSpatialElement() : base() { }
		internal IfcExternalSpatialElement(DatabaseIfc db, IfcExternalSpatialElement e, DuplicateOptions options) : base(db, e, options)
		{
			mPredefinedType = e.mPredefinedType;
			if (options.DuplicateDownstream)
				foreach (IfcRelSpaceBoundary boundary in e.mBoundedBy)
					db.Factory.Duplicate(boundary, options);
		}
		public IfcExternalSpatialElement(IfcSpatialElement host, string name) : base(host, name) { }
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcExternalSpatialElement(host, Name); }

		/// <summary>
		/// IFC2x3 has no external spatial element and writes an external space.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcSpace" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The same IFC2x3 space attributes as for a spatial zone, with EXTERNAL.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.ELEMENT.,.EXTERNAL.,$";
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
		/// <summary>
		/// Placed at the factory's root placement and attached to no host.
		/// </summary>
		public IfcFacility(DatabaseIfc db) : base(db.Factory.RootPlacement) { }
		internal IfcFacility(DatabaseIfc db, IfcFacility f, DuplicateOptions options) : base(db, f, options) { }
		protected IfcFacility(IfcObjectPlacement placement) : base(placement) { }
		public IfcFacility(IfcSpatialElement host, string name) : base(host, name) { }
		public IfcFacility(IfcSpatialElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		/// <summary>
		/// The copy is made below the host through the spatial constructor.
		/// </summary>
		internal override IfcSpatialElement MapToCopy(IfcSpatialElement host) { return new IfcFacility(host, Name); }
	}

	/// <summary>
	/// IFC4X3 facility part, with the usage of the part; the kind of part is the subtype's
	/// PredefinedType. Earlier releases write it as a building storey.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public abstract partial class IfcFacilityPart : IfcSpatialStructureElement
	{
		internal IfcFacilityUsageEnum mUsageType = IfcFacilityUsageEnum.NOTDEFINED;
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
			// UsageType is written even when NOTDEFINED, as ".NOTDEFINED.".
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
		/// <summary>
		/// Empty means unset; the setter turns null into empty.
		/// </summary>
		internal string mElementType = "";
		public string ElementType { get { return mElementType; } set { mElementType = value ?? ""; } }

		protected IfcSpatialElementType() : base() { }
		protected IfcSpatialElementType(DatabaseIfc db) : base(db) { }
		protected IfcSpatialElementType(DatabaseIfc db, IfcSpatialElementType t, DuplicateOptions options) : base(db, t, options) { mElementType = t.mElementType; }
		/// <summary>
		/// ElementType follows the base attributes as an optional string.
		/// </summary>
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
		internal IfcSpaceTypeEnum mPredefinedType = IfcSpaceTypeEnum.NOTDEFINED;
		internal string mLongName = "";
		public IfcSpaceTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }

		internal IfcSpaceType() : base() { }
		internal IfcSpaceType(DatabaseIfc db, IfcSpaceType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mLongName = t.mLongName; }
		public IfcSpaceType(DatabaseIfc db, string name, IfcSpaceTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the kinds after SPACE are written as USERDEFINED: PARKING gives
			// ".USERDEFINED.", SPACE stays ".SPACE.".
			IfcSpaceTypeEnum type = release < ReleaseVersion.IFC4 && mPredefinedType > IfcSpaceTypeEnum.SPACE ? IfcSpaceTypeEnum.USERDEFINED : mPredefinedType;
			// The kind is written even when NOTDEFINED; LongName follows it from IFC4 on.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(type) + (release < ReleaseVersion.IFC4 ? "" : IfcTypeProcess.optionalString(mLongName));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSpaceTypeEnum.NOTDEFINED);
			// LongName is read from files of IFC4 or later, matching what is written.
			if (release >= ReleaseVersion.IFC4)
				mLongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// IFC4 type of spatial zones; IFC2x3 writes a space type.
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcSpatialZoneType : IfcSpatialElementType
	{
		internal IfcSpatialZoneTypeEnum mPredefinedType = IfcSpatialZoneTypeEnum.NOTDEFINED;
		internal string mLongName = "";
		public IfcSpatialZoneTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }

		internal IfcSpatialZoneType() : base() { }
		internal IfcSpatialZoneType(DatabaseIfc db, IfcSpatialZoneType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mLongName = t.mLongName; }
		public IfcSpatialZoneType(DatabaseIfc db, string name, IfcSpatialZoneTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }

		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcSpaceType" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Written as a space type with the USERDEFINED kind, whatever the zone kind.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",.USERDEFINED.";
			// From IFC4 the kind is written even when NOTDEFINED, then LongName.
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType) + IfcTypeProcess.optionalString(mLongName);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcSpatialZoneTypeEnum.NOTDEFINED);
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
	public abstract partial class IfcElement : IfcProduct, IfcInterferenceSelect
	{
		/// <summary>
		/// Empty means no tag; the setter turns null into empty.
		/// </summary>
		internal string mTag = "";
		/// <summary>
		/// Filling relationships, kept by IfcRelFillsElement's RelatedBuildingElement setter.
		/// </summary>
		internal SET<IfcRelFillsElement> mFillsVoids = new SET<IfcRelFillsElement>();
		/// <summary>
		/// Connections where this element relates, kept by IfcRelConnectsElements; mConnectedFrom
		/// holds those where it is related.
		/// </summary>
		internal SET<IfcRelConnectsElements> mConnectedTo = new SET<IfcRelConnectsElements>();
		/// <summary>
		/// Interferences where this element is related, kept by IfcRelInterferesElements'
		/// RelatedElement setter; mInterferesElements holds those where it relates.
		/// </summary>
		internal SET<IfcRelInterferesElements> mIsInterferedByElements = new SET<IfcRelInterferesElements>();
		internal SET<IfcRelInterferesElements> mInterferesElements = new SET<IfcRelInterferesElements>();
		internal SET<IfcRelProjectsElement> mHasProjections = new SET<IfcRelProjectsElement>();
		/// <summary>
		/// Voiding relationships; DisposeWorker and RemoveOpenings dispose them.
		/// </summary>
		internal SET<IfcRelVoidsElement> mHasOpenings = new SET<IfcRelVoidsElement>();
		/// <summary>
		/// Connections this element realizes, kept by IfcRelConnectsWithRealizingElements' handler.
		/// </summary>
		internal SET<IfcRelConnectsWithRealizingElements> mIsConnectionRealization = new SET<IfcRelConnectsWithRealizingElements>();
		/// <summary>
		/// Space boundaries this element gives, kept by IfcRelSpaceBoundary's
		/// RelatedBuildingElement setter.
		/// </summary>
		internal SET<IfcRelSpaceBoundary> mProvidesBoundaries = new SET<IfcRelSpaceBoundary>();
		internal SET<IfcRelConnectsElements> mConnectedFrom = new SET<IfcRelConnectsElements>();
		/// <summary>
		/// Kept by IfcRelCoversBldgElements' RelatingBuildingElement setter.
		/// </summary>
		internal SET<IfcRelCoversBldgElements> mHasCoverings = new SET<IfcRelCoversBldgElements>();
		/// <summary>
		/// Port relationships of the IFC2x3 kind, kept by IfcRelConnectsPortToElement's
		/// RelatedElement setter.
		/// </summary>
		internal SET<IfcRelConnectsPortToElement> mHasPorts = new SET<IfcRelConnectsPortToElement>();

		public string Tag { get { return mTag; } set { mTag = value ?? ""; } }
		/// <summary>
		/// The element as one of the element class named (as IfcBeam), in its place.
		/// </summary>
		internal IfcElement Convert(string className) { return changeClass<IfcElement>(className); }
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
			// The tag is copied as is.
			mTag = e.mTag;
			// With its host, a filling element comes in the copy of the opening it fills.
			if (options.DuplicateHost)
				foreach (IfcRelFillsElement fills in e.mFillsVoids)
					db.Factory.Duplicate(fills, new DuplicateOptions(options) { DuplicateDownstream = false });
			if (!options.DuplicateDownstream)
				return;
			// Downstream, the openings, projections, ports and coverings of the element and its
			// connections and interferences with others come with the copy.
			DuplicateOptions o = new DuplicateOptions(options) { DuplicateHost = false };
			// Connections and interferences are taken from the relating side: those in
			// ConnectedFrom and IsInterferedByElements are not duplicated here, and DuplicateHost
			// is off for all of these.
			foreach (IfcRelationship rel in new IEnumerable<IfcRelationship>[] { e.mHasOpenings, e.mHasProjections, e.mHasPorts, e.mHasCoverings, e.mConnectedTo, e.mInterferesElements }.SelectMany(x => x))
				db.Factory.Duplicate(rel, o);
		}
		protected IfcElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcElement(IfcObjectPlacement placement) : base(placement) { }
		/// <summary>
		/// The axis guessed from the body: the representative line of its single item, in the
		/// coordinates of the placement; Line.Unset without one.
		/// </summary>
		internal Line ReverseEngineerAxis()
		{
			// A body of several items, or none, gives no single line.
			IfcShapeModel body = mRepresentation == null ? null : mRepresentation.bodyShape();
			if (body == null || body.Items.Count != 1)
				return Line.Unset;
			// The line comes from the single item and stays in the placement's coordinates.
			return body.Items.First().GetRepresentativeLine();
		}
		/// <summary>
		/// Curve members of the element as GenerateStructuralCurveMembers of the parameters makes
		/// them (along each curve, else between consecutive coordinates, ends within the tolerance
		/// sharing a connection, the first and last end taking the start and end attributes), their
		/// Axis (local Z) the cross product of the X axis, from the coordinate at XAxisVertex1 to
		/// that at XAxisVertex2, and the direction to the coordinate at YAxisVertex where these are
		/// coordinates. The ids of the new entities are added to ids.
		/// </summary>
		public List<IfcStructuralCurveMember> GenerateStructuralCurveMembers(IfcStructuralCurveMember.CurveMemberOptions options, double tolerance, List<Point3d> coordinates, List<Curve> curves, IfcRepresentationItem.GeometryGenerateOptions generateOptions, IfcProduct.GeometryCache cache, List<int> ids)
		{
			// Type, tolerance and end attributes come from the options; one division is passed, so
			// each piece gives one member.
			IfcStructuralCurveMember.GenerateParameters parameters = new IfcStructuralCurveMember.GenerateParameters() { CurveType = options.PredefinedType, Tolerance = tolerance, StartAttributes = options.StartAttributes, EndAttributes = options.EndAttributes };
			List<IfcStructuralCurveMember> members = GenerateStructuralCurveMembers(parameters, 1, coordinates, curves, generateOptions, cache, ids);
			int count = coordinates.Count;
			// The axis override needs all three indices within the coordinates; otherwise the
			// members keep the axes they were made with.
			if (options.XAxisVertex1 >= 0 && options.XAxisVertex1 < count && options.XAxisVertex2 >= 0 && options.XAxisVertex2 < count && options.YAxisVertex >= 0 && options.YAxisVertex < count)
			{
				// Cross product of the X direction and the direction to the Y vertex: coordinates
				// (0,0,0), (1,0,0), (0,1,0) with indices 0, 1 and 2 give (0,0,1).
				Vector3d z = Vector3d.CrossProduct(coordinates[options.XAxisVertex2] - coordinates[options.XAxisVertex1], coordinates[options.YAxisVertex] - coordinates[options.XAxisVertex1]);
				// Unitize fails for a zero vector, as from three collinear coordinates, and the
				// members then keep their axes.
				if (z.Unitize())
				{
					foreach (IfcStructuralCurveMember member in members)
					{
						// The components of each member's Axis direction are overwritten in place.
						member.Axis.mX = z.X;
						member.Axis.mY = z.Y;
						member.Axis.mZ = z.Z;
					}
				}
			}
			return members;
		}
		/// <summary>
		/// The analysis curve members of the element, assigned to it in its analysis model (the
		/// model of its structure): along each curve, else the polyline through the points, else
		/// the element's axis, each piece divided in divisions of equal length. Unless the
		/// connection geometry is 0, member ends meet point connections that ends within the
		/// tolerance share; the first and last end of each piece take the start and end attributes.
		/// The ids of the new entities are added to ids.
		/// </summary>
		internal List<IfcStructuralCurveMember> GenerateStructuralCurveMembers(IfcStructuralCurveMember.GenerateParameters parameters, int divisions, List<Point3d> points, List<Curve> curves, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, List<int> ids)
		{
			List<IfcStructuralCurveMember> result = new List<IfcStructuralCurveMember>();
			// The caller's list is copied so that pieces added below do not grow it.
			List<Curve> pieces = new List<Curve>(curves);
			if (pieces.Count == 0)
				pieces.AddRange(Enumerable.Range(1, Math.Max(0, points.Count - 1)).Select(i => new LineCurve(points[i - 1], points[i])));
			if (pieces.Count == 0)
			{
				IfcBuiltElement built = this as IfcBuiltElement;
				// A built element asks its structural model for an axis; other elements, or a
				// built element without a model, fall back on the body's representative line.
				IfcStructuralMember.StructuralAnalysisMemberVariables variables = built == null ? null : built.GetStructuralModel(options, cache);
				Line axis = variables != null ? variables.LocalAxis : ReverseEngineerAxis();
				// The representative line is in the placement's coordinates and is moved to the
				// world here; the model's axis is taken as it comes.
				if (variables == null && axis.IsValid && mObjectPlacement != null)
					axis.Transform(mObjectPlacement.Transform());
				// An axis no longer than the tolerance gives no member.
				if (axis.IsValid && axis.Length > mDatabase.Tolerance)
					pieces.Add(new LineCurve(axis));
			}
			if (pieces.Count == 0)
				return result;
			// The analysis model is sought from the container first, then from this element, then
			// from the project's root element.
			IfcStructuralAnalysisModel model = mContainedInStructure != null ? mContainedInStructure.GetOrCreateStructAnalysisModel() : CreateOrFindStructAnalysisModel();
			if (model == null)
				model = mDatabase.Project.RootElement().CreateOrFindStructAnalysisModel();
			// A parameter tolerance of zero or less falls back on the database tolerance.
			double tolerance = parameters.Tolerance > 0 ? parameters.Tolerance : mDatabase.Tolerance;
			// Zero or negative divisions count as one.
			int count = Math.Max(1, divisions);
			// The members are placed at the model's shared placement, the pieces are in world coordinates.
			Transform toShared = Transform.Identity;
			// Members are built in the frame of the model's shared placement, so world points are
			// mapped by its inverse; without a shared placement the frame is the world.
			if (model.SharedPlacement != null)
				model.SharedPlacement.Transform().TryGetInverse(out toShared);
			// Step ids before building; the ids present afterwards but not here are reported in
			// ids.
			List<int> before = new List<int>(mDatabase.Select(x => x.StepId));
			// Members and connections are drawn in the Reference sub-context.
			IfcGeometricRepresentationSubContext context = mDatabase.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference);
			foreach (Curve piece in pieces)
			{
				// count + 1 nodes at equal fractions of the length: with 3 divisions a piece 6
				// long gets nodes at 0, 2, 4 and 6.
				List<Point3d> nodes = Enumerable.Range(0, count + 1).Select(i => toShared * piece.PointAtNormalizedLength(i / (double)count)).ToList();
				for (int i = 0; i < count; i++)
				{
					Vector3d direction = nodes[i + 1] - nodes[i];
					direction.Unitize();
					// The member's axis must not run along it, so a nearly vertical member (|Z|
					// above 0.999) takes world X and every other takes world Z.
					IfcDirection axis = Math.Abs(direction.Z) > 0.999 ? new IfcDirection(mDatabase, 1, 0, 0) : new IfcDirection(mDatabase, 0, 0, 1);
					IfcStructuralCurveMember member = new IfcStructuralCurveMember(model, parameters.CurveType, axis) { Name = Name };
					// Ends snap to an existing point connection vertex within the tolerance, so
					// members meeting at a node share its vertex; vertices are found only through
					// point connections, so with connection geometry 0 new ends are not shared.
					IfcVertexPoint start = vertexAt(model, nodes[i], tolerance), end = vertexAt(model, nodes[i + 1], tolerance);
					// The member's shape is the single edge between its two vertices.
					member.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(context, new IfcEdge(start, end)));
					// The member is assigned to this element, which ties the analysis back to the
					// physical product.
					new IfcRelAssignsToProduct(member, this);
					if (parameters.ConnectionGeometry != 0)
					{
						// The start attributes go to the first segment's start and the end
						// attributes to the last segment's end; inner ends are connected without
						// attributes.
						connect(model, member, start, i == 0 ? parameters.StartAttributes : null);
						connect(model, member, end, i == count - 1 ? parameters.EndAttributes : null);
					}
					result.Add(member);
				}
			}
			// A hash set of the earlier ids makes the lookup for each new id constant in time.
			HashSet<int> existing = new HashSet<int>(before);
			ids.AddRange(mDatabase.Select(x => x.StepId).Where(x => !existing.Contains(x)));
			return result;
		}
		/// <summary>
		/// The vertex of the model's point connection at point (within tolerance), else a new one.
		/// </summary>
		private IfcVertexPoint vertexAt(IfcStructuralAnalysisModel model, Point3d point, double tolerance)
		{
			// Vertices of point connections that have a shape are searched, and the first strictly
			// closer than the tolerance is returned.
			IfcVertexPoint vertex = model.StructuralItems.OfType<IfcStructuralPointConnection>().Where(x => x.Representation != null).SelectMany(x => x.Representation.Representations.SelectMany(r => r.Items).OfType<IfcVertexPoint>()).FirstOrDefault(v => v.Location.DistanceTo(point) < tolerance);
			// A new vertex belongs to no connection until connect puts it in one.
			return vertex ?? new IfcVertexPoint(new IfcCartesianPoint(mDatabase, point));
		}
		/// <summary>
		/// The member connected at the vertex to the point connection of the vertex (made when
		/// new), with the attributes of that end where given.
		/// </summary>
		private void connect(IfcStructuralAnalysisModel model, IfcStructuralCurveMember member, IfcVertexPoint vertex, IfcStructuralCurveMember.ExtremityAttributes attributes)
		{
			// The connection is found by the vertex object itself, not by distance, so vertexAt
			// must run first for ends to share connections.
			IfcStructuralPointConnection connection = model.StructuralItems.OfType<IfcStructuralPointConnection>().FirstOrDefault(x => x.Representation != null && x.Representation.Representations.SelectMany(r => r.Items).Contains(vertex));
			if (connection == null)
			{
				// A new connection is made in the model and given the vertex as its topology in
				// the Reference sub-context.
				connection = new IfcStructuralPointConnection(model, null);
				connection.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(mDatabase.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference), vertex));
			}
			// Each call makes a new relation, so two members at one connection each get their own.
			IfcRelConnectsStructuralMember relation = new IfcRelConnectsStructuralMember(member, connection);
			if (attributes != null)
			{
				// Condition, additional conditions, supported length and condition coordinate
				// system come from the end's attributes; without them the relation keeps its
				// defaults.
				relation.mAppliedCondition = attributes.BoundaryCondition;
				relation.mAdditionalConditions = attributes.StructuralConnectionCondition;
				relation.mSupportedLength = attributes.SupportedLength;
				relation.mConditionCoordinateSystem = attributes.ExtremityLocation;
			}
		}
		/// <summary>
		/// The curve members of the analytical attributes' type along the curves or points (else
		/// the element's axis), one per piece, with the start and end attributes.
		/// </summary>
		internal List<IfcStructuralCurveMember> CreateStructuralCurveMembers(IfcStructuralCurveMember.AnalyticalAttributes attributes, int update, List<Point3d> points, List<Curve> curves, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, List<int> ids)
		{
			// The analytical attributes give type, tolerance and end attributes; one division is
			// passed, so each piece is one member.
			IfcStructuralCurveMember.GenerateParameters parameters = new IfcStructuralCurveMember.GenerateParameters() { CurveType = attributes.PredefinedType, Tolerance = attributes.Tolerance, StartAttributes = attributes.Start, EndAttributes = attributes.End };
			return GenerateStructuralCurveMembers(parameters, 1, points, curves, options, cache, ids);
		}
		/// <summary>
		/// An element whose body has several items is split: it keeps the first and a copy, placed
		/// and contained as it is, takes each other item as its body; null with nothing to split.
		/// </summary>
		public List<IfcElement> SplitRepresentations(DuplicateOptions options)
		{
			// Only the body representation is split; other representations stay with this element.
			IfcShapeModel body = mRepresentation == null ? null : mRepresentation.bodyShape();
			if (body == null || body.Items.Count < 2)
				return null;
			List<IfcElement> result = new List<IfcElement>() { this };
			// The items after the first are copied to a list because the loop removes them from
			// the body.
			foreach (IfcRepresentationItem item in body.Items.Skip(1).ToList())
			{
				// The item leaves this body before the copy is made, so once the loop ends this
				// element keeps the first item alone.
				body.Items.Remove(item);
				IfcElement element = mDatabase.Factory.ForcedDuplicate(this, options, "") as IfcElement;
				// The copy's shape is replaced by one holding just the item, in the body's
				// context.
				element.Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(body.ContextOfItems as IfcGeometricRepresentationContext, item));
				// A contained element's copies are put in the same container through AddElement.
				if (mContainedInStructure != null)
					mContainedInStructure.RelatingStructure.AddElement(element);
				result.Add(element);
			}
			return result;
		}

		#region Linear elements
		/// <summary>
		/// A profile of the usage's profile set, extruded along the Z axis of the placement (relative
		/// to the host) by the length.
		/// </summary>
		protected IfcElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, double length) : base(host, new IfcLocalPlacement(host.ObjectPlacement, placement), null)
		{
			// The usage is associated first; the extrusion is built at the world XY plane of the
			// element's own frame, whose placement refers to the host's placement.
			profile.Associate(this);
			// The first profile of the set is extruded; other profiles of the set do not shape the
			// body.
			IfcExtrudedAreaSolid extrusion = new IfcExtrudedAreaSolid(profile.ForProfileSet.MaterialProfiles.First().Profile, Plane.WorldXY, length, new List<int>());
			Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(extrusion));
		}
		/// <summary>
		/// A profile of the usage's profile set, revolved by the angle about the axis in the
		/// placement's XY plane through arcOrigin (x, y), turning from the Z axis of the placement.
		/// </summary>
		protected IfcElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, Tuple<double, double> arcOrigin, double arcAngle) : base(host, new IfcLocalPlacement(host.ObjectPlacement, placement), null)
		{
			profile.Associate(this);
			// (-y, x) is perpendicular to the vector from the placement origin to arcOrigin: with
			// arcOrigin (5,0) the axis runs along Y through (5,0,0).
			Vector3d direction = new Vector3d(-arcOrigin.Item2, arcOrigin.Item1, 0);
			direction.Unitize();
			Point3d origin = new Point3d(arcOrigin.Item1, arcOrigin.Item2, 0);
			IfcRevolvedAreaSolid revolved = new IfcRevolvedAreaSolid(profile.ForProfileSet.MaterialProfiles.First().Profile, Plane.WorldXY, new Line(origin, origin + direction), arcAngle, new List<int>());
			Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(revolved));
		}
		/// <summary>
		/// A linear element along a line: the profile of the type's material profile set swept from
		/// the start to the end, its Y axis towards orient, located by the cardinal point (recorded
		/// in the profile set usage). Each plane clips the element.
		/// </summary>
		protected IfcElement(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, null, null)
		{
			createPart(host, type, l, orient, ip, clippings, genData);
		}
		/// <summary>
		/// The element (in the host) made linear along the line: the profile of the type extruded
		/// from the line's start, placed as by the constructor along a line.
		/// </summary>
		internal void createPart(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData)
		{
			// linearProfile also relates the type and associates the profile set usage, so it runs
			// before the body is built.
			IfcProfileDef profile = linearProfile(type, ip, genData);
			Plane pln = linearPlane(l.From, l.Direction, orient);
			// Extruded along local Z, which linearPlane points along the line, by the line's
			// length.
			IfcExtrudedAreaSolid extrusion = new IfcExtrudedAreaSolid(profile, Plane.WorldXY, l.Length, genData);
			// genData collects the step ids of the entities made for the element.
			genData.Add(extrusion.StepId);
			setLinearBody(extrusion, pln, clippings, genData);
		}
		/// <summary>
		/// A linear element along an arc: the profile revolved about the arc's axis from its start.
		/// </summary>
		protected IfcElement(IfcObjectDefinition host, IfcTypeProduct type, Arc a, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, null, null)
		{
			IfcProfileDef profile = linearProfile(type, ip, genData);
			// The tangent at the start is the arc plane's Z crossed with the radius: an arc about
			// the origin in the XY plane starting at (r,0,0) gets tangent (0,r,0).
			Vector3d radial = a.StartPoint - a.Center;
			Vector3d tangent = Vector3d.CrossProduct(a.Plane.ZAxis, radial);
			Plane pln = linearPlane(a.StartPoint, tangent, orient);
			Line axis = new Line(a.Center, a.Center + a.Plane.ZAxis);
			// The axis is brought into the element's frame, where the profile lies in the XY plane
			// at the origin.
			axis.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
			// The arc's angle is passed as Rhino gives it, in radians.
			IfcRevolvedAreaSolid revolved = new IfcRevolvedAreaSolid(profile, Plane.WorldXY, axis, a.Angle, genData);
			genData.Add(revolved.StepId);
			setLinearBody(revolved, pln, clippings, genData);
		}
		/// <summary>
		/// A linear element along a curve: as a line or an arc when the curve is one, else the
		/// profile swept along the curve with its X axis kept towards that at the start.
		/// </summary>
		protected IfcElement(IfcObjectDefinition host, IfcTypeProduct type, Curve c, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			IfcProfileDef profile = linearProfile(type, ip, genData);
			Arc arc;
			// A curve straight within the tolerance is extruded between its end points.
			if (c.IsLinear(options.Tolerance))
			{
				Line l = new Line(c.PointAtStart, c.PointAtEnd);
				IfcExtrudedAreaSolid extrusion = new IfcExtrudedAreaSolid(profile, Plane.WorldXY, l.Length, genData);
				genData.Add(extrusion.StepId);
				setLinearBody(extrusion, linearPlane(l.From, l.Direction, orient), clippings, genData);
				return;
			}
			// An arc within the tolerance is revolved as in the arc constructor.
			if (c.TryGetArc(out arc, options.Tolerance))
			{
				Plane arcPlane = linearPlane(arc.StartPoint, Vector3d.CrossProduct(arc.Plane.ZAxis, arc.StartPoint - arc.Center), orient);
				Line axis = new Line(arc.Center, arc.Center + arc.Plane.ZAxis);
				axis.Transform(Transform.ChangeBasis(Plane.WorldXY, arcPlane));
				IfcRevolvedAreaSolid revolved = new IfcRevolvedAreaSolid(profile, Plane.WorldXY, axis, arc.Angle, genData);
				genData.Add(revolved.StepId);
				setLinearBody(revolved, arcPlane, clippings, genData);
				return;
			}
			// Other curves are copied, moved into the frame at their start and converted to an IFC
			// curve for the sweep, leaving the caller's curve untouched.
			Plane pln = linearPlane(c.PointAtStart, c.TangentAtStart, orient);
			Curve local = c.DuplicateCurve();
			local.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
			IfcBoundedCurve directrix = IfcBoundedCurve.convertToIFCCurve(mDatabase, local, options, genData) as IfcBoundedCurve;
			// The fixed reference keeps the profile's X towards local X along the whole directrix.
			IfcFixedReferenceSweptAreaSolid swept = new IfcFixedReferenceSweptAreaSolid(profile, directrix, Vector3d.XAxis, genData);
			genData.Add(swept.StepId);
			setLinearBody(swept, pln, clippings, genData);
		}
		/// <summary>
		/// The first profile of the type's material profile set; the element takes the type and a
		/// usage of the set at the cardinal point.
		/// </summary>
		private IfcProfileDef linearProfile(IfcTypeProduct type, IfcCardinalPointReference ip, List<int> genData)
		{
			// The type is related first, so it stays set even when the exception below is thrown.
			setRelatingType(type);
			IfcMaterialProfileSet profileSet = type.MaterialSelect as IfcMaterialProfileSet;
			// A type whose material is not a profile set cannot give a linear element and throws.
			if (profileSet == null)
				throw new Exception("No material profile set for type: " + type.Name);
			// A set with a taper end gets a tapering usage with the same cardinal point at both
			// ends.
			IfcMaterialProfileSetUsage usage = profileSet.mTaperEnd == null ? new IfcMaterialProfileSetUsage(profileSet, ip) : new IfcMaterialProfileSetUsageTapering(profileSet, ip, profileSet.mTaperEnd, ip);
			genData.Add(usage.StepId);
			usage.Associate(this);
			// The first material profile is the one swept.
			return profileSet.MaterialProfiles.First().Profile;
		}
		/// <summary>
		/// The plane at the start of an element: Z along the element, Y towards orient (world Z, or
		/// world Y for a vertical element, when orient is unset or along the element).
		/// </summary>
		private static Plane linearPlane(Point3d start, Vector3d direction, Vector3d orient)
		{
			Vector3d z = direction;
			z.Unitize();
			// orient is projected onto the plane across the element; an unset orient, or one along
			// the element, falls back on world Z projected the same way.
			Vector3d y = orient.IsValid ? orient - (orient * z) * z : Vector3d.Unset;
			if (!y.IsValid || y.Length < 1e-6)
			{
				y = Vector3d.ZAxis - (Vector3d.ZAxis * z) * z;
				// For a vertical element world Z is along it too, so world Y is used: direction
				// (0,0,1) gives Y (0,1,0) and X (1,0,0).
				if (y.Length < 1e-6)
					y = Vector3d.YAxis;
			}
			y.Unitize();
			// X is Y cross Z, so the frame is right-handed with Z along the element: direction
			// (1,0,0) without orient gives Y (0,0,1) and X (0,1,0).
			return new Plane(start, Vector3d.CrossProduct(y, z), y);
		}
		/// <summary>
		/// Places the element at the plane (relative to its host) with the body, clipped by the
		/// planes, as its shape.
		/// </summary>
		protected void setLinearBody(IfcSweptAreaSolid body, Plane pln, List<Plane> clippings, List<int> genData)
		{
			IfcBooleanClippingResult clipped = null;
			if (clippings != null)
			{
				// Clipping planes come in world coordinates and are moved into the element's
				// frame, where the body is built.
				Transform toLocal = Transform.ChangeBasis(Plane.WorldXY, pln);
				foreach (Plane clipping in clippings)
				{
					Plane local = clipping;
					local.Transform(toLocal);
					// Each plane wraps the result so far: two planes give a clipping of a clipping
					// of the body.
					clipped = new IfcBooleanClippingResult(clipped == null ? (IfcBooleanOperand)body : clipped, new IfcHalfSpaceSolid(mDatabase, local, false, genData));
					genData.Add(clipped.StepId);
				}
			}
			// Without planes, or with an empty list, the body is the shape's only item.
			IfcShapeRepresentation sr = clipped == null ? new IfcShapeRepresentation(body) : new IfcShapeRepresentation(clipped);
			genData.Add(sr.StepId);
			Representation = new IfcProductDefinitionShape(sr);
			genData.Add(Representation.StepId);
			// The placement at the host's origin made by the base is replaced.
			IfcObjectPlacement placement = ObjectPlacement;
			IfcProduct host = getHost();
			// The new placement refers to the host's placement when there is a host; without one
			// it is absolute.
			ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(mDatabase, pln, genData), genData) : host.RelativePlacement(pln, genData);
			// The base placement is disposed with its children only when no other product uses it.
			if (placement != null && placement.mPlacesObject.Count == 0)
				placement.Dispose(true);
		}
		#endregion

		/// <summary>
		/// The document object whose id is the GlobalId (the id of an object exported as a product
		/// becomes its GlobalId); null when there is none.
		/// </summary>
		public static RhinoObject FindRhinoObject(Rhino.RhinoDoc doc, string globalId)
		{
			// A null document or empty id finds nothing.
			if (doc == null || string.IsNullOrEmpty(globalId))
				return null;
			// The GlobalId is decoded back to the Guid of the document object.
			return doc.Objects.FindId(ParserIfc.DecodeGlobalID(globalId));
		}
		/// <summary>
		/// An opening in the host at the location (bottom centre, X along the host, Z up), as wide
		/// and high as given and through the host's thickness (its layers, or the width of its
		/// extrusion); this element is placed at the location.
		/// </summary>
		protected IfcOpeningElement fillOpening(IfcElement host, Plane location, double width, double height, List<int> genData)
		{
			// The thickness stays 0 when the host has none of the material forms tested and is no
			// wall.
			double thickness = 0;
			IfcMaterialSelect material = host.MaterialSelect;
			if (material is IfcMaterialLayerSetUsage usage)
				thickness = usage.ForLayerSet.getThickness();
			else if (material is IfcMaterialLayerSet layerSet)
				thickness = layerSet.getThickness();
			else if (host is IfcWall wall)
			{
				double wallHeight, offset;
				bool success;
				// A wall without layers gives the width of its orthogonal extrusion as the
				// thickness.
				wall.widthOrthogonalExtrusion(out thickness, out wallHeight, out offset, out success, mDatabase.Tolerance);
			}
			// The profile is width across by thickness through the host, then extruded up by
			// height.
			IfcRectangleProfileDef profile = new IfcRectangleProfileDef(mDatabase, "", width, thickness);
			genData.Add(profile.StepId);
			IfcExtrudedAreaSolid extrusion = new IfcExtrudedAreaSolid(profile, Plane.WorldXY, height, genData);
			genData.Add(extrusion.StepId);
			IfcShapeRepresentation sr = new IfcShapeRepresentation(extrusion);
			genData.Add(sr.StepId);
			// Making the opening with the host voids the host through the feature constructor, and
			// places the opening relative to the host.
			IfcOpeningElement opening = new IfcOpeningElement(host, host.RelativePlacement(location, genData), new IfcProductDefinitionShape(sr));
			genData.Add(opening.StepId);
			IfcObjectPlacement placement = ObjectPlacement;
			IfcProduct container = getHost();
			// This element's own placement moves to the location, relative to its host when it has
			// one.
			ObjectPlacement = container == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(mDatabase, location, genData), genData) : container.RelativePlacement(location, genData);
			// The base placement is disposed with its children only when no other product uses it.
			if (placement != null && placement.mPlacesObject.Count == 0)
				placement.Dispose(true);
			return opening;
		}
		/// <summary>
		/// The element's openings go with it; it leaves the openings it fills and its connections.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// The list copy lets the relationships be disposed while the loop runs.
			foreach (IfcRelVoidsElement voids in mHasOpenings.ToList())
			{
				IfcFeatureElementSubtraction opening = voids.RelatedOpeningElement;
				// The relationship goes first, so the opening no longer voids this element when it
				// is disposed with the same children flag.
				voids.Dispose(false);
				if (opening != null)
					opening.Dispose(children);
			}
			// Filling relationships are disposed, which unlinks the opening and this element
			// through their setters; the openings filled stay.
			foreach (IfcRelFillsElement fills in mFillsVoids.ToList())
				fills.Dispose(false);
			// Connections in both directions go; their DisposeWorker clears both ends.
			foreach (IfcRelConnectsElements connects in mConnectedTo.Concat(mConnectedFrom).ToList())
				connects.Dispose(false);
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// Voids this element by the opening; the opening is placed relative to this element when it
		/// has no placement.
		/// </summary>
		public IfcRelVoidsElement AddOpening(IfcFeatureElementSubtraction opening)
		{
			// An opening already voiding this element returns its relationship rather than a
			// second one.
			foreach (IfcRelVoidsElement voids in mHasOpenings)
				if (voids.RelatedOpeningElement == opening)
					return voids;
			return new IfcRelVoidsElement(this, opening);
		}
		/// <summary>
		/// An element whose primary shape holds several items is broken down into one element for
		/// each item: this element keeps the first item, forced duplicates take the others. Null
		/// when the shape holds a single item.
		/// </summary>
		internal List<IfcElement> breakDownElement(DuplicateOptions options)
		{
			// Only a primary shape representation with two or more items is broken down.
			IfcShapeRepresentation rep = Representation == null ? null : Representation.SelectPrimaryRepresentation() as IfcShapeRepresentation;
			if (rep == null || rep.Items.Count < 2)
				return null;
			// The items are copied to a list before takePieces empties the representation.
			return takePieces(rep, rep.Items.ToList(), options);
		}
		/// <summary>
		/// This element keeps the first item as the only item of rep; each other item goes to a
		/// forced duplicate of this element, numbered by the suffix.
		/// </summary>
		private List<IfcElement> takePieces(IfcShapeRepresentation rep, List<IfcRepresentationItem> items, DuplicateOptions options)
		{
			List<IfcElement> result = new List<IfcElement>() { this };
			for (int i = 1; i < items.Count; i++)
			{
				// The suffix passed is the piece's index, starting at 1.
				IfcElement element = mDatabase.Factory.ForcedDuplicate(this, options, i.ToString()) as IfcElement;
				// The representation is duplicated, emptied and given the piece's item.
				IfcShapeRepresentation copy = mDatabase.Factory.ForcedDuplicate(rep, options, "") as IfcShapeRepresentation;
				copy.Items.Clear();
				copy.Items.Add(items[i]);
				element.Representation = new IfcProductDefinitionShape(copy);
				result.Add(element);
			}
			// This element's representation is emptied last and keeps item 0.
			rep.Items.Clear();
			rep.Items.Add(items[0]);
			return result;
		}
		/// <summary>
		/// A piece of a swept element no longer runs along its axis: a material profile set usage
		/// gives way to its profile set, a layer set usage to its layer set.
		/// </summary>
		internal void decomposeSwept()
		{
			// Only the first material association is looked at.
			IfcRelAssociatesMaterial association = mHasAssociations.OfType<IfcRelAssociatesMaterial>().FirstOrDefault();
			IfcMaterialSelect material = association == null ? null : association.RelatingMaterial;
			// A usage without its set is left as is.
			if (material is IfcMaterialProfileSetUsage profileUsage && profileUsage.ForProfileSet != null)
				SetMaterial(profileUsage.ForProfileSet);
			else if (material is IfcMaterialLayerSetUsage layerUsage && layerUsage.ForLayerSet != null)
				SetMaterial(layerUsage.ForLayerSet);
		}
		/// <summary>
		/// The element is voided by none of its openings any more.
		/// </summary>
		internal void RemoveOpenings()
		{
			// Only the relationships are disposed; the openings stay in the database.
			foreach (IfcRelVoidsElement voids in mHasOpenings.ToList())
				voids.Dispose(false);
		}
		/// <summary>
		/// The element cut into pieces by the planes (in world coordinates) that cross bb, its box
		/// in world coordinates: this element keeps the first piece, forced duplicates take the
		/// others. Null when the primary shape is not a single item or no plane cuts it.
		/// </summary>
		internal List<IfcElement> splitByPlane(List<Plane> planes, BoundingBox bb, IfcRepresentationItem.ConvertCurveOptions options)
		{
			IfcShapeRepresentation rep = Representation == null ? null : Representation.SelectPrimaryRepresentation() as IfcShapeRepresentation;
			// A shape of several items, or none, is left alone.
			if (rep == null || rep.Items.Count != 1)
				return null;
			double tol = options.Tolerance;
			Brep brep = rep.Items[0].getBrep(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase), new GeometryCache());
			if (brep == null)
				return null;
			// The solid is in the element's frame and the planes in the world, so each plane is
			// moved into the element's frame.
			Transform toLocal = Transform.ChangeBasis(Plane.WorldXY, ObjectPlacement.PlacementPlane());
			List<Brep> pieces = new List<Brep>() { brep };
			foreach (Plane plane in planes)
			{
				Point3d[] corners = bb.GetCorners();
				// bb is tested in the world: a plane with all eight corners on one side, within
				// tol, cannot cut and is skipped.
				if (corners.All(x => plane.DistanceTo(x) > -tol) || corners.All(x => plane.DistanceTo(x) < tol))
					continue;
				Plane local = plane, flipped = plane;
				local.Transform(toLocal);
				flipped.Transform(toLocal);
				// Trim keeps the part opposite a plane's normal, so the plane and its flip keep
				// the two sides.
				flipped.Flip();
				List<Brep> cut = new List<Brep>();
				foreach (Brep piece in pieces)
				{
					Brep[] above = piece.Trim(flipped, tol), below = piece.Trim(local, tol);
					// A piece the plane does not really cut, with a side empty or failing, is kept
					// whole.
					if (above == null || below == null || above.Length == 0 || below.Length == 0)
						cut.Add(piece);
					else
						cut.AddRange(above.Concat(below).Select(x => x.CapPlanarHoles(tol) ?? x));
				}
				pieces = cut;
			}
			// Fewer than two pieces means no plane cut the solid.
			if (pieces.Count < 2)
				return null;
			IfcRepresentationItem.GeometryToIfcOptions toIfc = new IfcRepresentationItem.GeometryToIfcOptions(tol, mDatabase);
			List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
			foreach (Brep piece in pieces)
			{
				IfcGeometricRepresentationItem item = IfcSolidModel.ConvertBrepCore(mDatabase, piece, toIfc, false, Guid.Empty, new List<int>(), null);
				// One failed conversion abandons the split before takePieces has changed anything,
				// so the element is left as it was.
				if (item == null)
					return null;
				items.Add(item);
			}
			// Duplicates are made with default options at the database tolerance.
			return takePieces(rep, items, new DuplicateOptions(mDatabase.Tolerance));
		}

		/// <summary>
		/// The tag follows the base attributes as an optional string.
		/// </summary>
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
		internal string mElementType = "";
		public string ElementType { get { return mElementType; } set { mElementType = value ?? ""; } }

		protected IfcElementType() : base() { }
		protected IfcElementType(DatabaseIfc db) : base(db) { }
		protected IfcElementType(DatabaseIfc db, IfcElementType t, DuplicateOptions options) : base(db, t, options) { mElementType = t.mElementType; }
		/// <summary>
		/// The layer set of the type's material; null when its material is no layer set.
		/// </summary>
		internal IfcMaterialLayerSet getMaterialLayerSet() { return MaterialSelect as IfcMaterialLayerSet; }
		/// <summary>
		/// The type as one of the element type class named (as IfcBeamType), in its place.
		/// </summary>
		internal IfcElementType Morph(string className) { return changeClass<IfcElementType>(className); }
		/// <summary>
		/// The materials associated with the type itself.
		/// </summary>
		internal List<IfcMaterial> Materials() { return mHasAssociations.OfType<IfcRelAssociatesMaterial>().Select(x => x.RelatingMaterial).OfType<IfcMaterial>().ToList(); }
		/// <summary>
		/// The profile set (or that of the profile set usage) associated with the type; null without one.
		/// </summary>
		internal IfcMaterialProfileSet getMaterialProfileSet() { IfcMaterialSelect material = MaterialSelect; return material as IfcMaterialProfileSet ?? (material as IfcMaterialProfileSetUsage)?.ForProfileSet; }
		/// <summary>
		/// The layer set (or that of the layer set usage) associated with the type; null without one.
		/// </summary>
		public IfcMaterialLayerSet MaterialLayerSet() { IfcMaterialSelect material = MaterialSelect; return material as IfcMaterialLayerSet ?? (material as IfcMaterialLayerSetUsage)?.ForLayerSet; }
		/// <summary>
		/// IFC2x3 door and window styles have no ElementType.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 door and window types are written without ElementType, and ParseStep
			// reads them the same way.
			if (release < ReleaseVersion.IFC4 && (this is IfcDoorType || this is IfcWindowType))
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mElementType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4 && (this is IfcDoorType || this is IfcWindowType))
				return;
			mElementType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public abstract partial class IfcFeatureElement : IfcElement
	{
		protected IfcFeatureElement() : base() { }
		protected IfcFeatureElement(DatabaseIfc db) : base(db) { }
		protected IfcFeatureElement(DatabaseIfc db, IfcFeatureElement e, DuplicateOptions options) : base(db, e, options) { }
		/// <summary>
		/// Placement and shape are set through the setters, so both inverse lists follow.
		/// </summary>
		protected IfcFeatureElement(IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(placement) { Representation = representation; }
	}

	/// <summary>
	/// A feature that subtracts from an element; the element lists the voiding relationship in
	/// HasOpenings.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFeatureElementSubtraction : IfcFeatureElement
	{
		/// <summary>
		/// The voiding relationship, one per feature.
		/// </summary>
		internal IfcRelVoidsElement mVoidsElement = null;
		public IfcRelVoidsElement VoidsElements { get { return mVoidsElement; } }

		protected IfcFeatureElementSubtraction() : base() { }
		protected IfcFeatureElementSubtraction(DatabaseIfc db) : base(db) { }
		protected IfcFeatureElementSubtraction(DatabaseIfc db, IfcFeatureElementSubtraction e, DuplicateOptions options) : base(db, e, options)
		{
			// With its host, the feature comes in the copy of the element it voids.
			if (options.DuplicateHost && e.mVoidsElement != null)
				db.Factory.Duplicate(e.mVoidsElement, new DuplicateOptions(options) { DuplicateDownstream = false });
		}
		/// <summary>
		/// The feature voids the host and is placed relative to it.
		/// </summary>
		protected IfcFeatureElementSubtraction(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation)
			: base(placement ?? (host.ObjectPlacement == null ? null : new IfcLocalPlacement(host.ObjectPlacement, host.Database.Factory.XYPlanePlacement)), representation)
		{
			// Without a placement of its own the feature is placed at the host's origin and axes,
			// or left unplaced when the host has none; then it voids the host.
			new IfcRelVoidsElement(host, this);
		}
	}

	[Serializable]
	public abstract partial class IfcFeatureElementAddition : IfcFeatureElement
	{
		/// <summary>
		/// The projecting relationship, one per feature.
		/// </summary>
		internal IfcRelProjectsElement mProjectsElements = null;
		public IfcRelProjectsElement ProjectsElements { get { return mProjectsElements; } }

		protected IfcFeatureElementAddition() : base() { }
		protected IfcFeatureElementAddition(DatabaseIfc db) : base(db) { }
		protected IfcFeatureElementAddition(DatabaseIfc db, IfcFeatureElementAddition e, DuplicateOptions options) : base(db, e, options)
		{
			// With its host, the feature comes in the copy of the element it projects from.
			if (options.DuplicateHost && e.mProjectsElements != null)
				db.Factory.Duplicate(e.mProjectsElements, new DuplicateOptions(options) { DuplicateDownstream = false });
		}
		/// <summary>
		/// The feature projects from the host through the relationship made here.
		/// </summary>
		protected IfcFeatureElementAddition(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(placement, representation) { new IfcRelProjectsElement(host, this); }
	}

	/// <summary>
	/// An opening; the element filling it (door, window) lists the filling relationship in
	/// FillsVoids, the opening in HasFillings. IFC4 adds PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcOpeningElement : IfcFeatureElementSubtraction
	{
		/// <summary>
		/// Written from IFC4 on, $ when NOTDEFINED.
		/// </summary>
		internal IfcOpeningElementTypeEnum mPredefinedType = IfcOpeningElementTypeEnum.NOTDEFINED;
		/// <summary>
		/// Fillings of this opening, kept by IfcRelFillsElement's RelatingOpeningElement setter.
		/// </summary>
		internal SET<IfcRelFillsElement> mHasFillings = new SET<IfcRelFillsElement>();
		public IfcOpeningElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public SET<IfcRelFillsElement> HasFillings { get { return mHasFillings; } }

		internal IfcOpeningElement() : base() { }
		internal IfcOpeningElement(DatabaseIfc db, IfcOpeningElement e, DuplicateOptions options) : base(db, e, options)
		{
			mPredefinedType = e.mPredefinedType;
			if (options.DuplicateDownstream)
				foreach (IfcRelFillsElement fills in e.mHasFillings)
					db.Factory.Duplicate(fills, new DuplicateOptions(options) { DuplicateHost = false });
		}
		/// <summary>
		/// The opening's extrusions are lengthened by the minimum thickness of the scale
		/// (Numerator / Denominator), so that they still pass through hosts thickened to it.
		/// </summary>
		internal void ExtendToMinimumThickness(BaseClassIfc.UnitScale scale)
		{
			foreach (IfcExtrudedAreaSolid extrusion in Extract<IfcExtrudedAreaSolid>())
				extrusion.Depth += scale.Numerator / scale.Denominator;
		}
		public IfcOpeningElement(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// An opening of the shape that voids no element: contained in a spatial host, else
		/// aggregated by its host; it has no placement.
		/// </summary>
		public IfcOpeningElement(IfcObjectDefinition host, IfcProductDefinitionShape representation, IfcOpeningElementTypeEnum predefinedType) : base(host.Database)
		{
			// The host's type picks containment or aggregation; no voiding relationship is made.
			if (host is IfcSpatialElement spatial)
				spatial.AddElement(this);
			else
				host.AddAggregated(this);
			Representation = representation;
			mPredefinedType = predefinedType;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The IFC2x3 entity ends after the tag; from IFC4 the type follows.
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : (mPredefinedType == IfcOpeningElementTypeEnum.NOTDEFINED ? ",$" : "," + enumValue(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read from IFC4 files only, matching what is written.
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
		/// <summary>
		/// The standard case name is kept for databases of a release after IFC2x3 and before
		/// IFC4X1; other databases, and a product without a database, write IfcOpeningElement.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release > ReleaseVersion.IFC2x3 && mDatabase.Release < ReleaseVersion.IFC4X1 ? base.StepClassName : "IfcOpeningElement"; } }
	}

	[Serializable]
	public partial class IfcProjectionElement : IfcFeatureElementAddition
	{
		internal IfcProjectionElementTypeEnum mPredefinedType = IfcProjectionElementTypeEnum.NOTDEFINED;
		public IfcProjectionElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcProjectionElement() : base() { }
		internal IfcProjectionElement(DatabaseIfc db, IfcProjectionElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcProjectionElement(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The IFC2x3 entity ends after the tag; from IFC4 the type follows, $ when NOTDEFINED.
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
		internal IfcVoidingFeatureTypeEnum mPredefinedType = IfcVoidingFeatureTypeEnum.NOTDEFINED;
		public IfcVoidingFeatureTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcVoidingFeature() : base() { }
		internal IfcVoidingFeature(DatabaseIfc db, IfcVoidingFeature e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcVoidingFeature(IfcElement host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// Before IFC4 the entity name is that of an opening, with the opening's attributes.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcOpeningElement" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Same layout as the projection: no type before IFC4.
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
	public partial class IfcGroup : IfcObject, IfcSpatialReferenceSelect
	{
		/// <summary>
		/// Grouping relationships of this group; AssignObject adds to the first.
		/// </summary>
		internal SET<IfcRelAssignsToGroup> mIsGroupedBy = new SET<IfcRelAssignsToGroup>();
		/// <summary>
		/// Reference relationships, kept by IfcRelReferencedInSpatialStructure's handler.
		/// </summary>
		internal SET<IfcRelReferencedInSpatialStructure> mReferencedInStructures = new SET<IfcRelReferencedInSpatialStructure>();
		public SET<IfcRelAssignsToGroup> IsGroupedBy { get { return mIsGroupedBy; } }
		public SET<IfcRelReferencedInSpatialStructure> ReferencedInStructures { get { return mReferencedInStructures; } }

		internal IfcGroup() : base() { }
		internal IfcGroup(DatabaseIfc db, IfcGroup g, DuplicateOptions options) : base(db, g, options)
		{
			if (!options.DuplicateDownstream)
				return;
			foreach (IfcRelAssignsToGroup rel in g.mIsGroupedBy)
				db.Factory.Duplicate(rel, options).RelatingGroup = this;
		}
		public IfcGroup(DatabaseIfc db, string name) : base(db) { Name = name; }
		public IfcGroup(IEnumerable<IfcObjectDefinition> ods) : base(ods.First().Database)
		{
			// One relationship groups all the objects; the database comes from the first, so the
			// sequence must not be empty.
			new IfcRelAssignsToGroup(ods, this);
		}
		/// <summary>
		/// Objects join the first grouping relationship, created when there is none.
		/// </summary>
		public void AssignObject(IfcObjectDefinition o)
		{
			// Later objects join the first relationship; an object already in it is not added
			// twice.
			if (mIsGroupedBy.Count == 0)
				new IfcRelAssignsToGroup(o, this);
			else if (!mIsGroupedBy.First().mRelatedObjects.Contains(o))
				mIsGroupedBy.First().RelatedObjects.Add(o);
		}
		/// <summary>
		/// The objects join the group, as AssignObject.
		/// </summary>
		public void AddRelated(IEnumerable<IfcObjectDefinition> related)
		{
			foreach (IfcObjectDefinition o in related)
				AssignObject(o);
		}
	}

	[Serializable]
	public partial class IfcSystem : IfcGroup
	{
		/// <summary>
		/// Set by IfcRelServicesBuildings' RelatingSystem setter.
		/// </summary>
		internal IfcRelServicesBuildings mServicesBuildings = null;
		public IfcRelServicesBuildings ServicesBuildings { get { return mServicesBuildings; } }

		internal IfcSystem() : base() { }
		internal IfcSystem(DatabaseIfc db, IfcSystem s, DuplicateOptions options) : base(db, s, options)
		{
			// The serving relationship is duplicated only with the downstream option.
			if (options.DuplicateDownstream && s.mServicesBuildings != null)
				db.Factory.Duplicate(s.mServicesBuildings, options);
		}
		public IfcSystem(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>
		/// The system serves the element through a new relationship.
		/// </summary>
		public IfcSystem(IfcSpatialElement e, string name) : base(e.Database, name) { new IfcRelServicesBuildings(this, e); }
		/// <summary>
		/// A system aggregated as part of another.
		/// </summary>
		public IfcSystem(IfcSystem host, string name) : base(host.Database, name) { host.AddAggregated(this); }
	}

	/// <summary>
	/// IFC4X3 built system (IFC4: IfcBuildingSystem, same attributes).
	/// </summary>
	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcBuiltSystem : IfcSystem
	{
		internal IfcBuiltSystemTypeEnum mPredefinedType = IfcBuiltSystemTypeEnum.NOTDEFINED;
		internal string mLongName = "";
		public IfcBuiltSystemTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }

		internal IfcBuiltSystem() : base() { }
		internal IfcBuiltSystem(DatabaseIfc db, IfcBuiltSystem s, DuplicateOptions options) : base(db, s, options) { mPredefinedType = s.mPredefinedType; mLongName = s.mLongName; }
		public IfcBuiltSystem(DatabaseIfc db, string name) : base(db, name) { }
		public IfcBuiltSystem(IfcSpatialElement e, string name) : base(e, name) { }
		public IfcBuiltSystem(IfcSpatialElement e, string name, IfcBuiltSystemTypeEnum type) : base(e, name) { mPredefinedType = type; }

		/// <summary>
		/// A built system without a database takes the IFC4X3 name; otherwise IfcSystem before
		/// IFC4, IfcBuildingSystem before IFC4X3, IfcBuiltSystem from then on.
		/// </summary>
		public override string StepClassName { get { ReleaseVersion release = mDatabase == null ? ReleaseVersion.IFC4X3 : mDatabase.Release; return release < ReleaseVersion.IFC4 ? "IfcSystem" : (release < ReleaseVersion.IFC4X3 ? "IfcBuildingSystem" : "IfcBuiltSystem"); } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 it is written as a plain system, without kind and long name.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			IfcBuiltSystemTypeEnum type = mPredefinedType;
			// IFC4 building systems know only part of the kinds.
			if (release < ReleaseVersion.IFC4X3 && (type == IfcBuiltSystemTypeEnum.EROSIONPREVENTION || type == IfcBuiltSystemTypeEnum.REINFORCING))
				type = IfcBuiltSystemTypeEnum.USERDEFINED;
			// The kind follows the base attributes, $ when NOTDEFINED, then LongName.
			return base.BuildStringSTEP(release) + (type == IfcBuiltSystemTypeEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(type)) + IfcTypeProcess.optionalString(mLongName);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Nothing more is read from files before IFC4.
			if (release < ReleaseVersion.IFC4)
				return;
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcBuiltSystemTypeEnum.NOTDEFINED);
			mLongName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// The IFC4 building system read from file: a built system.
	/// </summary>
	[Serializable]
	public partial class IfcBuildingSystem : IfcBuiltSystem
	{
		/// <summary>
		/// Reading an IFC4 building system gives this class, which writes like a built system.
		/// </summary>
		internal IfcBuildingSystem() : base() { }
		internal IfcBuildingSystem(DatabaseIfc db, IfcBuildingSystem s, DuplicateOptions options) : base(db, s, options) { }
	}

	[Serializable, VersionAdded(ReleaseVersion.IFC4)]
	public partial class IfcDistributionSystem : IfcSystem
	{
		internal string mLongName = "";
		internal IfcDistributionSystemEnum mPredefinedType = IfcDistributionSystemEnum.NOTDEFINED;
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }
		public IfcDistributionSystemEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDistributionSystem() : base() { }
		internal IfcDistributionSystem(DatabaseIfc db, IfcDistributionSystem s, DuplicateOptions options) : base(db, s, options) { mLongName = s.mLongName; mPredefinedType = s.mPredefinedType; }
		public IfcDistributionSystem(DatabaseIfc db, string name, IfcDistributionSystemEnum type) : base(db, name) { mPredefinedType = type; }
		public IfcDistributionSystem(IfcSpatialElement e, string name, IfcDistributionSystemEnum type) : base(e, name) { mPredefinedType = type; }
		/// <summary>
		/// The first spatial element the system serves; null when it serves none.
		/// </summary>
		internal IfcProduct getIfcProduct() { return ServicesBuildings == null ? null : ServicesBuildings.RelatedBuildings.FirstOrDefault(); }

		/// <summary>
		/// Before IFC4 it is written as a plain system.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcSystem" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			IfcDistributionSystemEnum type = mPredefinedType;
			// Kinds after WATERSUPPLY are written as USERDEFINED before IFC4X3: RAILWAYSIGNALLING
			// gives ".USERDEFINED." in an IFC4 file.
			if (release < ReleaseVersion.IFC4X3 && type > IfcDistributionSystemEnum.WATERSUPPLY)
				type = IfcDistributionSystemEnum.USERDEFINED;
			// LongName comes before the kind, which is $ when NOTDEFINED.
			return base.BuildStringSTEP(release) + IfcTypeProcess.optionalString(mLongName) + (type == IfcDistributionSystemEnum.NOTDEFINED ? ",$" : "," + IfcProduct.enumValue(type));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
				return;
			// Read in the written order: LongName, then the kind.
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
		internal string mLongName = "";
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }

		internal IfcZone() : base() { }
		internal IfcZone(DatabaseIfc db, IfcZone z, DuplicateOptions options) : base(db, z, options) { mLongName = z.mLongName; }
		/// <summary>
		/// A zone servicing the spatial element, grouping the spaces given.
		/// </summary>
		public IfcZone(IfcSpatialElement e, string name, IEnumerable<IfcSpace> spaces) : base(e, name)
		{
			// Null spaces are dropped, and no grouping relationship is made when none remain.
			List<IfcSpace> zoned = spaces.Where(x => x != null).ToList();
			if (zoned.Count > 0)
				new IfcRelAssignsToGroup(zoned, this);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// LongName is written from IFC4 on.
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
		/// <summary>
		/// Set by IfcRelConnectsPortToElement's RelatingPort setter; ports made for IFC4 are nested
		/// instead.
		/// </summary>
		internal IfcRelConnectsPortToElement mContainedIn = null;
		/// <summary>
		/// Connections where this port is related, kept by IfcRelConnectsPorts' RelatedPort setter;
		/// mConnectedTo holds those where it relates.
		/// </summary>
		internal SET<IfcRelConnectsPorts> mConnectedFrom = new SET<IfcRelConnectsPorts>();
		internal SET<IfcRelConnectsPorts> mConnectedTo = new SET<IfcRelConnectsPorts>();
		public IfcRelConnectsPortToElement ContainedIn { get { return mContainedIn; } }
		public SET<IfcRelConnectsPorts> ConnectedFrom { get { return mConnectedFrom; } }
		public SET<IfcRelConnectsPorts> ConnectedTo { get { return mConnectedTo; } }

		protected IfcPort() : base() { }
		protected IfcPort(DatabaseIfc db) : base(db) { }
		protected IfcPort(DatabaseIfc db, IfcPort p, DuplicateOptions options) : base(db, p, options)
		{
			// Connections where this port relates are duplicated with the downstream option; those
			// in ConnectedFrom are not.
			if (options.DuplicateDownstream)
				foreach (IfcRelConnectsPorts connects in p.mConnectedTo)
					db.Factory.Duplicate(connects, options);
		}
		/// <summary>
		/// The port is nested under its element (IFC4) or connected to it (IFC2x3).
		/// </summary>
		protected IfcPort(IfcElement host) : base(host.Database)
		{
			// The database's release decides how the port is attached to its element.
			if (mDatabase.Release < ReleaseVersion.IFC4)
				new IfcRelConnectsPortToElement(this, host);
			else
				host.AddNested(this);
		}
		/// <summary>
		/// A port of a type is nested under it (IFC4).
		/// </summary>
		protected IfcPort(IfcTypeProduct host) : base(host.Database) { host.AddNested(this); }
	}

	[Serializable]
	public partial class IfcDistributionPort : IfcPort
	{
		internal IfcFlowDirectionEnum mFlowDirection = IfcFlowDirectionEnum.NOTDEFINED;
		internal IfcDistributionPortTypeEnum mPredefinedType = IfcDistributionPortTypeEnum.NOTDEFINED;
		internal IfcDistributionSystemEnum mSystemType = IfcDistributionSystemEnum.NOTDEFINED;
		public IfcFlowDirectionEnum FlowDirection { get { return mFlowDirection; } set { mFlowDirection = value; } }
		public IfcDistributionPortTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcDistributionSystemEnum SystemType { get { return mSystemType; } set { mSystemType = value; } }

		internal IfcDistributionPort() : base() { }
		internal IfcDistributionPort(DatabaseIfc db, IfcDistributionPort p, DuplicateOptions options) : base(db, p, options) { mFlowDirection = p.mFlowDirection; mPredefinedType = p.mPredefinedType; mSystemType = p.mSystemType; }
		/// <summary>
		/// A port of the element at the position, relative to the element's placement.
		/// </summary>
		public IfcDistributionPort(IfcFlowDirectionEnum flowDirection, IfcDistributionPortTypeEnum predefinedType, IfcDistributionSystemEnum systemType, IfcDistributionElement host, IfcAxis2Placement3D position, List<int> genData) : base(host)
		{
			mFlowDirection = flowDirection;
			mPredefinedType = predefinedType;
			mSystemType = systemType;
			// The port's placement refers to the host's placement, so it moves with the host.
			ObjectPlacement = new IfcLocalPlacement(host.ObjectPlacement, position, genData);
			genData.Add(StepId);
		}
		/// <summary>
		/// A port of the type at the plane of the type's coordinates.
		/// </summary>
		public IfcDistributionPort(IfcFlowDirectionEnum flowDirection, IfcDistributionPortTypeEnum predefinedType, IfcDistributionSystemEnum systemType, IfcDistributionElementType host, Plane plane, List<int> genData) : base(host)
		{
			mFlowDirection = flowDirection;
			mPredefinedType = predefinedType;
			mSystemType = systemType;
			// A port of a type is placed absolutely, in the type's own coordinates.
			ObjectPlacement = new IfcLocalPlacement(new IfcAxis2Placement3D(mDatabase, plane, genData), genData);
			genData.Add(StepId);
		}
		/// <summary>
		/// A port of the element where the other port is, connected to it: a sink for a source, a
		/// source for a sink.
		/// </summary>
		public IfcDistributionPort(IfcDistributionElement host, IfcDistributionPort connected, List<int> genData) : base(host)
		{
			// SOURCE becomes SINK and SINK becomes SOURCE; SOURCEANDSINK and NOTDEFINED are kept.
			mFlowDirection = connected.mFlowDirection == IfcFlowDirectionEnum.SOURCE ? IfcFlowDirectionEnum.SINK : (connected.mFlowDirection == IfcFlowDirectionEnum.SINK ? IfcFlowDirectionEnum.SOURCE : connected.mFlowDirection);
			mPredefinedType = connected.mPredefinedType;
			mSystemType = connected.mSystemType;
			// The new port shares the other port's placement object, which then lists both ports.
			ObjectPlacement = connected.ObjectPlacement;
			genData.Add(StepId);
			// The given port relates and the new one is related.
			genData.Add(new IfcRelConnectsPorts(connected, this).StepId);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// FlowDirection is written for every release, even when NOTDEFINED.
			string str = base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mFlowDirection);
			if (release < ReleaseVersion.IFC4)
				return str;
			// System kinds after WATERSUPPLY are written as USERDEFINED before IFC4X3, as for
			// distribution systems.
			IfcDistributionSystemEnum system = release < ReleaseVersion.IFC4X3 && mSystemType > IfcDistributionSystemEnum.WATERSUPPLY ? IfcDistributionSystemEnum.USERDEFINED : mSystemType;
			// Port type and system kind follow, $ when NOTDEFINED.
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

	#region Relationships
	public interface IfcSpatialReferenceSelect : IBaseClassIfc { } // IfcGroup, IfcProduct
	public interface IfcInterferenceSelect : IBaseClassIfc { } // IfcElement, IfcSpatialElement
	public interface IfcSpaceBoundarySelect : IBaseClassIfc { } // IfcSpace, IfcExternalSpatialElement

	/// <summary>
	/// Products and groups referenced (not contained) by a spatial element: the element lists it in
	/// ReferencesElements, each product or group in ReferencedInStructures.
	/// </summary>
	[Serializable]
	public partial class IfcRelReferencedInSpatialStructure : IfcRelConnects
	{
		/// <summary>
		/// Products and groups; the handler keeps their mReferencedInStructures in step.
		/// </summary>
		internal SET<IfcSpatialReferenceSelect> mRelatedElements = new SET<IfcSpatialReferenceSelect>();
		internal IfcSpatialElement mRelatingStructure = null;

		public SET<IfcSpatialReferenceSelect> RelatedElements { get { return mRelatedElements; } }
		public IfcSpatialElement RelatingStructure
		{
			get { return mRelatingStructure; }
			// The old structure's mReferencesElements drops this relationship and the new one
			// lists it once.
			set { if (mRelatingStructure != null) mRelatingStructure.mReferencesElements.Remove(this); mRelatingStructure = value; if (value != null && !value.mReferencesElements.Contains(this)) value.mReferencesElements.Add(this); }
		}

		internal IfcRelReferencedInSpatialStructure() : base() { }
		internal IfcRelReferencedInSpatialStructure(DatabaseIfc db, IfcRelReferencedInSpatialStructure r, DuplicateOptions options) : base(db, r, options)
		{
			// The structure comes without its downstream, and the referenced objects come only
			// with the downstream option.
			RelatingStructure = db.Factory.Duplicate(r.mRelatingStructure, new DuplicateOptions(options) { DuplicateDownstream = false });
			if (options.DuplicateDownstream)
				mRelatedElements.AddRange(r.mRelatedElements.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcRelReferencedInSpatialStructure(IfcSpatialElement host) : base(host.Database) { RelatingStructure = host; }
		protected override bool DisposeWorker(bool children)
		{
			// Removing one at a time lets the handler unlink each object.
			foreach (IfcSpatialReferenceSelect r in mRelatedElements.ToList())
				mRelatedElements.Remove(r);
			RelatingStructure = null;
			return base.DisposeWorker(children);
		}
		public IfcRelReferencedInSpatialStructure(IfcSpatialReferenceSelect related, IfcSpatialElement host) : this(host) { mRelatedElements.Add(related); }
		public IfcRelReferencedInSpatialStructure(IEnumerable<IfcSpatialReferenceSelect> related, IfcSpatialElement host) : this(host) { mRelatedElements.AddRange(related); }

		/// <summary>
		/// The handler is hooked here so that later changes to the set, parsed ones included, reach
		/// the objects.
		/// </summary>
		protected override void initialize()
		{
			base.initialize();
			mRelatedElements.CollectionChanged += relatedElements_CollectionChanged;
		}
		private void relatedElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
				foreach (IfcSpatialReferenceSelect r in e.NewItems)
				{
					// Objects other than products and groups are not linked back.
					if (r is IfcProduct p && !p.mReferencedInStructures.Contains(this))
						p.mReferencedInStructures.Add(this);
					else if (r is IfcGroup g && !g.mReferencedInStructures.Contains(this))
						g.mReferencedInStructures.Add(this);
				}
			if (e.OldItems != null)
				foreach (IfcSpatialReferenceSelect r in e.OldItems)
				{
					if (r is IfcProduct p)
						p.mReferencedInStructures.Remove(this);
					else if (r is IfcGroup g)
						g.mReferencedInStructures.Remove(this);
				}
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Groups are referenced from IFC4X3 on.
			IEnumerable<BaseClassIfc> related = mRelatedElements.OfType<BaseClassIfc>().Where(x => release >= ReleaseVersion.IFC4X3 || x is IfcProduct);
			// Without a structure, or with nothing left to write, the relationship gives null
			// rather than text.
			if (mRelatingStructure == null || !related.Any())
				return null;
			return base.BuildStringSTEP(release) + "," + writeSet(related) + ",#" + mRelatingStructure.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// AddRange raises the handler, so the objects read are linked back.
			mRelatedElements.AddRange(links<IfcSpatialReferenceSelect>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			RelatingStructure = link<IfcSpatialElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// A system serving spatial elements: the system holds it in ServicesBuildings, each element
	/// in ServicedBySystems.
	/// </summary>
	[Serializable]
	public partial class IfcRelServicesBuildings : IfcRelConnects
	{
		internal IfcSystem mRelatingSystem = null;
		internal SET<IfcSpatialElement> mRelatedBuildings = new SET<IfcSpatialElement>();

		public IfcSystem RelatingSystem
		{
			get { return mRelatingSystem; }
			// The old system's back reference is cleared only if it still points here; the new
			// system's is replaced by this relationship.
			set { if (mRelatingSystem != null && mRelatingSystem.mServicesBuildings == this) mRelatingSystem.mServicesBuildings = null; mRelatingSystem = value; if (value != null) value.mServicesBuildings = this; }
		}
		public SET<IfcSpatialElement> RelatedBuildings { get { return mRelatedBuildings; } }

		internal IfcRelServicesBuildings() : base() { }
		internal IfcRelServicesBuildings(DatabaseIfc db, IfcRelServicesBuildings r, DuplicateOptions options) : base(db, r, options)
		{
			// The system comes without its downstream, and the served elements likewise, only with
			// the downstream option.
			RelatingSystem = db.Factory.Duplicate(r.mRelatingSystem, new DuplicateOptions(options) { DuplicateDownstream = false });
			if (options.DuplicateDownstream)
				mRelatedBuildings.AddRange(r.mRelatedBuildings.Select(x => db.Factory.Duplicate(x, new DuplicateOptions(options) { DuplicateDownstream = false })));
		}
		public IfcRelServicesBuildings(IfcSystem system, IfcSpatialElement building) : base(system.Database)
		{
			RelatingSystem = system;
			AddRelated(building);
		}
		protected override bool DisposeWorker(bool children)
		{
			foreach (IfcSpatialElement s in mRelatedBuildings.ToList())
				mRelatedBuildings.Remove(s);
			RelatingSystem = null;
			return base.DisposeWorker(children);
		}
		public void AddRelated(IfcSpatialElement building)
		{
			// Null and elements already served are ignored.
			if (building != null && !mRelatedBuildings.Contains(building))
				mRelatedBuildings.Add(building);
		}

		protected override void initialize()
		{
			base.initialize();
			mRelatedBuildings.CollectionChanged += relatedBuildings_CollectionChanged;
		}
		private void relatedBuildings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// New elements list this relationship in mServicedBySystems once; removed ones drop
			// it.
			if (e.NewItems != null)
				foreach (IfcSpatialElement s in e.NewItems)
					if (s != null && !s.mServicedBySystems.Contains(this))
						s.mServicedBySystems.Add(this);
			if (e.OldItems != null)
				foreach (IfcSpatialElement s in e.OldItems)
					if (s != null)
						s.mServicedBySystems.Remove(this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No system, or a system serving nothing, gives no text.
			if (mRelatingSystem == null || mRelatedBuildings.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingSystem.StepId + "," + writeSet(mRelatedBuildings);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the written order: system, then served elements.
			RelatingSystem = link<IfcSystem>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mRelatedBuildings.AddRange(links<IfcSpatialElement>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	/// <summary>
	/// Two elements connected, optionally with the geometry of the connection: the relating
	/// element lists it in ConnectedTo, the related one in ConnectedFrom.
	/// </summary>
	[Serializable]
	public partial class IfcRelConnectsElements : IfcRelConnects
	{
		internal IfcConnectionGeometry mConnectionGeometry = null;
		internal IfcElement mRelatingElement = null, mRelatedElement = null;

		public IfcConnectionGeometry ConnectionGeometry { get { return mConnectionGeometry; } set { mConnectionGeometry = value; } }
		public IfcElement RelatingElement
		{
			get { return mRelatingElement; }
			// Leaving the old element's mConnectedTo before joining the new one keeps one entry
			// per relationship.
			set { if (mRelatingElement != null) mRelatingElement.mConnectedTo.Remove(this); mRelatingElement = value; if (value != null && !value.mConnectedTo.Contains(this)) value.mConnectedTo.Add(this); }
		}
		public IfcElement RelatedElement
		{
			get { return mRelatedElement; }
			// The same for the related element's mConnectedFrom.
			set { if (mRelatedElement != null) mRelatedElement.mConnectedFrom.Remove(this); mRelatedElement = value; if (value != null && !value.mConnectedFrom.Contains(this)) value.mConnectedFrom.Add(this); }
		}

		internal IfcRelConnectsElements() : base() { }
		internal IfcRelConnectsElements(DatabaseIfc db, IfcRelConnectsElements r, DuplicateOptions options) : base(db, r, options)
		{
			// The geometry is duplicated when there is one; both elements are duplicated with the
			// same options.
			if (r.mConnectionGeometry != null)
				mConnectionGeometry = db.Factory.Duplicate(r.mConnectionGeometry, options);
			RelatingElement = db.Factory.Duplicate(r.mRelatingElement, options);
			RelatedElement = db.Factory.Duplicate(r.mRelatedElement, options);
		}
		public IfcRelConnectsElements(IfcElement relating, IfcElement related) : base(relating.Database)
		{
			RelatingElement = relating;
			RelatedElement = related;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Clearing both ends removes the relationship from both elements' lists.
			RelatingElement = null;
			RelatedElement = null;
			return base.DisposeWorker(children);
		}
		public IfcRelConnectsElements(IfcConnectionGeometry geometry, IfcElement relating, IfcElement related) : this(relating, related) { mConnectionGeometry = geometry; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatingElement == null || mRelatedElement == null)
				return null;
			// Both elements are needed; the connection geometry may be unset.
			return base.BuildStringSTEP(release) + "," + writeLink(mConnectionGeometry) + ",#" + mRelatingElement.StepId + ",#" + mRelatedElement.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mConnectionGeometry = link<IfcConnectionGeometry>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatingElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelConnectsPathElements : IfcRelConnectsElements
	{
		/// <summary>
		/// Written as integer lists, empty when none.
		/// </summary>
		internal List<int> mRelatingPriorities = new List<int>(), mRelatedPriorities = new List<int>();
		internal IfcConnectionTypeEnum mRelatedConnectionType = IfcConnectionTypeEnum.NOTDEFINED, mRelatingConnectionType = IfcConnectionTypeEnum.NOTDEFINED;
		public IfcConnectionTypeEnum RelatedConnectionType { get { return mRelatedConnectionType; } set { mRelatedConnectionType = value; } }
		public IfcConnectionTypeEnum RelatingConnectionType { get { return mRelatingConnectionType; } set { mRelatingConnectionType = value; } }

		internal IfcRelConnectsPathElements() : base() { }
		internal IfcRelConnectsPathElements(DatabaseIfc db, IfcRelConnectsPathElements r, DuplicateOptions options) : base(db, r, options)
		{
			mRelatingPriorities.AddRange(r.mRelatingPriorities);
			mRelatedPriorities.AddRange(r.mRelatedPriorities);
			mRelatedConnectionType = r.mRelatedConnectionType;
			mRelatingConnectionType = r.mRelatingConnectionType;
		}
		public IfcRelConnectsPathElements(IfcElement relating, IfcConnectionTypeEnum relatingType, IfcElement related, IfcConnectionTypeEnum relatedType) : base(relating, related)
		{
			mRelatingConnectionType = relatingType;
			mRelatedConnectionType = relatedType;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			// Priorities come first, then the related type before the relating one: priorities
			// (1,2) and none, related type ATEND and relating type ATSTART give
			// ",(1,2),(),.ATEND.,.ATSTART.".
			return str + ",(" + string.Join(",", mRelatingPriorities) + "),(" + string.Join(",", mRelatedPriorities) + ")," + IfcProduct.enumValue(mRelatedConnectionType) + "," + IfcProduct.enumValue(mRelatingConnectionType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the written order, with the related type before the relating one.
			mRelatingPriorities = ParserSTEP.StripListInt(str, ref pos, len);
			mRelatedPriorities = ParserSTEP.StripListInt(str, ref pos, len);
			mRelatedConnectionType = IfcProduct.parseEnum(str, ref pos, len, IfcConnectionTypeEnum.NOTDEFINED);
			mRelatingConnectionType = IfcProduct.parseEnum(str, ref pos, len, IfcConnectionTypeEnum.NOTDEFINED);
		}
	}

	/// <summary>
	/// A connection realized by other elements (fasteners, welds): each realizing element lists
	/// it in IsConnectionRealization.
	/// </summary>
	[Serializable]
	public partial class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
	{
		/// <summary>
		/// Kept in step with each element's mIsConnectionRealization by the handler.
		/// </summary>
		internal SET<IfcElement> mRealizingElements = new SET<IfcElement>();
		internal string mConnectionType = "";
		public SET<IfcElement> RealizingElements { get { return mRealizingElements; } }
		public string ConnectionType { get { return mConnectionType; } set { mConnectionType = value ?? ""; } }

		internal IfcRelConnectsWithRealizingElements() : base() { }
		internal IfcRelConnectsWithRealizingElements(DatabaseIfc db, IfcRelConnectsWithRealizingElements r, DuplicateOptions options) : base(db, r, options)
		{
			mRealizingElements.AddRange(r.mRealizingElements.Select(x => db.Factory.Duplicate(x, options)));
			mConnectionType = r.mConnectionType;
		}
		public IfcRelConnectsWithRealizingElements(IfcConnectionGeometry geometry, IfcElement relating, IfcElement related, IfcElement realizing) : base(geometry, relating, related)
		{
			// A null realizing element is not added.
			if (realizing != null)
				mRealizingElements.Add(realizing);
		}

		protected override void initialize()
		{
			base.initialize();
			mRealizingElements.CollectionChanged += realizingElements_CollectionChanged;
		}
		private void realizingElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
				foreach (IfcElement element in e.NewItems)
					if (element != null && !element.mIsConnectionRealization.Contains(this))
						element.mIsConnectionRealization.Add(this);
			if (e.OldItems != null)
				foreach (IfcElement element in e.OldItems)
					if (element != null)
						element.mIsConnectionRealization.Remove(this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// Nothing is written without a realizing element.
			if (str == null || mRealizingElements.Count == 0)
				return null;
			return str + "," + writeSet(mRealizingElements) + IfcTypeProcess.optionalString(mConnectionType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRealizingElements.AddRange(links<IfcElement>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mConnectionType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>
	/// Two ports connected: the relating port lists it in ConnectedTo, the related port in
	/// ConnectedFrom.
	/// </summary>
	[Serializable]
	public partial class IfcRelConnectsPorts : IfcRelConnects
	{
		internal IfcPort mRelatingPort = null, mRelatedPort = null;
		internal IfcElement mRealizingElement = null;
		public IfcPort RelatingPort
		{
			get { return mRelatingPort; }
			// The ports' mConnectedTo and mConnectedFrom follow these two setters, as for element
			// connections.
			set { if (mRelatingPort != null) mRelatingPort.mConnectedTo.Remove(this); mRelatingPort = value; if (value != null && !value.mConnectedTo.Contains(this)) value.mConnectedTo.Add(this); }
		}
		public IfcPort RelatedPort
		{
			get { return mRelatedPort; }
			set { if (mRelatedPort != null) mRelatedPort.mConnectedFrom.Remove(this); mRelatedPort = value; if (value != null && !value.mConnectedFrom.Contains(this)) value.mConnectedFrom.Add(this); }
		}
		/// <summary>
		/// A plain field: the realizing element keeps no list of these connections.
		/// </summary>
		public IfcElement RealizingElement { get { return mRealizingElement; } set { mRealizingElement = value; } }

		internal IfcRelConnectsPorts() : base() { }
		internal IfcRelConnectsPorts(DatabaseIfc db, IfcRelConnectsPorts r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingPort = db.Factory.Duplicate(r.mRelatingPort, options);
			RelatedPort = db.Factory.Duplicate(r.mRelatedPort, options);
			if (r.mRealizingElement != null)
				mRealizingElement = db.Factory.Duplicate(r.mRealizingElement, options);
		}
		public IfcRelConnectsPorts(IfcPort relating, IfcPort related) : base(relating.Database)
		{
			RelatingPort = relating;
			RelatedPort = related;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatingPort == null || mRelatedPort == null)
				return null;
			// The realizing element follows the ports, $ when unset.
			return base.BuildStringSTEP(release) + ",#" + mRelatingPort.StepId + ",#" + mRelatedPort.StepId + "," + writeLink(mRealizingElement);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingPort = link<IfcPort>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedPort = link<IfcPort>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mRealizingElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// A port of an element (IFC2x3; IFC4 nests ports): the port holds it in ContainedIn, the
	/// element in HasPorts.
	/// </summary>
	[Serializable]
	public partial class IfcRelConnectsPortToElement : IfcRelConnects
	{
		internal IfcPort mRelatingPort = null;
		internal IfcElement mRelatedElement = null;
		public IfcPort RelatingPort
		{
			get { return mRelatingPort; }
			// A port holds one such relationship; the old port's link is cleared only if it points
			// here.
			set { if (mRelatingPort != null && mRelatingPort.mContainedIn == this) mRelatingPort.mContainedIn = null; mRelatingPort = value; if (value != null) value.mContainedIn = this; }
		}
		public IfcElement RelatedElement
		{
			get { return mRelatedElement; }
			// The element's mHasPorts follows the setter.
			set { if (mRelatedElement != null) mRelatedElement.mHasPorts.Remove(this); mRelatedElement = value; if (value != null && !value.mHasPorts.Contains(this)) value.mHasPorts.Add(this); }
		}

		internal IfcRelConnectsPortToElement() : base() { }
		internal IfcRelConnectsPortToElement(DatabaseIfc db, IfcRelConnectsPortToElement r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingPort = db.Factory.Duplicate(r.mRelatingPort, options);
			RelatedElement = db.Factory.Duplicate(r.mRelatedElement, options);
		}
		public IfcRelConnectsPortToElement(IfcPort port, IfcElement element) : base(port.Database)
		{
			RelatingPort = port;
			RelatedElement = element;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatingPort == null || mRelatedElement == null)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingPort.StepId + ",#" + mRelatedElement.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingPort = link<IfcPort>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// An element (door, window) filling an opening: the opening lists it in HasFillings, the
	/// element in FillsVoids.
	/// </summary>
	[Serializable]
	public partial class IfcRelFillsElement : IfcRelConnects
	{
		internal IfcOpeningElement mRelatingOpeningElement = null;
		internal IfcElement mRelatedBuildingElement = null;
		public IfcOpeningElement RelatingOpeningElement
		{
			get { return mRelatingOpeningElement; }
			// The opening's mHasFillings and the element's mFillsVoids follow these setters.
			set { if (mRelatingOpeningElement != null) mRelatingOpeningElement.mHasFillings.Remove(this); mRelatingOpeningElement = value; if (value != null && !value.mHasFillings.Contains(this)) value.mHasFillings.Add(this); }
		}
		public IfcElement RelatedBuildingElement
		{
			get { return mRelatedBuildingElement; }
			set { if (mRelatedBuildingElement != null) mRelatedBuildingElement.mFillsVoids.Remove(this); mRelatedBuildingElement = value; if (value != null && !value.mFillsVoids.Contains(this)) value.mFillsVoids.Add(this); }
		}

		internal IfcRelFillsElement() : base() { }
		internal IfcRelFillsElement(DatabaseIfc db, IfcRelFillsElement r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingOpeningElement = db.Factory.Duplicate(r.mRelatingOpeningElement, options);
			RelatedBuildingElement = db.Factory.Duplicate(r.mRelatedBuildingElement, options);
		}
		public IfcRelFillsElement(IfcOpeningElement opening, IfcElement element) : base(opening.Database)
		{
			RelatingOpeningElement = opening;
			RelatedBuildingElement = element;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Clearing both ends unlinks the opening and the element.
			RelatingOpeningElement = null;
			RelatedBuildingElement = null;
			return base.DisposeWorker(children);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatingOpeningElement == null || mRelatedBuildingElement == null)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingOpeningElement.StepId + ",#" + mRelatedBuildingElement.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingOpeningElement = link<IfcOpeningElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedBuildingElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// A boundary of a space given by an element: the space lists it in BoundedBy, the element in
	/// ProvidesBoundaries.
	/// </summary>
	[Serializable]
	public partial class IfcRelSpaceBoundary : IfcRelConnects
	{
		internal IfcSpaceBoundarySelect mRelatingSpace = null;
		internal IfcElement mRelatedBuildingElement = null;
		internal IfcConnectionGeometry mConnectionGeometry = null;
		internal IfcPhysicalOrVirtualEnum mPhysicalOrVirtualBoundary = IfcPhysicalOrVirtualEnum.NOTDEFINED;
		internal IfcInternalOrExternalEnum mInternalOrExternalBoundary = IfcInternalOrExternalEnum.NOTDEFINED;

		public IfcSpaceBoundarySelect RelatingSpace
		{
			get { return mRelatingSpace; }
			set
			{
				// Spaces and external spatial elements keep a BoundedBy list; any other value is
				// stored without a back link.
				if (mRelatingSpace is IfcSpace oldSpace) oldSpace.mBoundedBy.Remove(this);
				else if (mRelatingSpace is IfcExternalSpatialElement oldExternal) oldExternal.mBoundedBy.Remove(this);
				mRelatingSpace = value;
				if (value is IfcSpace space && !space.mBoundedBy.Contains(this)) space.mBoundedBy.Add(this);
				else if (value is IfcExternalSpatialElement external && !external.mBoundedBy.Contains(this)) external.mBoundedBy.Add(this);
			}
		}
		public IfcElement RelatedBuildingElement
		{
			get { return mRelatedBuildingElement; }
			set { if (mRelatedBuildingElement != null) mRelatedBuildingElement.mProvidesBoundaries.Remove(this); mRelatedBuildingElement = value; if (value != null && !value.mProvidesBoundaries.Contains(this)) value.mProvidesBoundaries.Add(this); }
		}
		public IfcConnectionGeometry ConnectionGeometry { get { return mConnectionGeometry; } set { mConnectionGeometry = value; } }
		public IfcPhysicalOrVirtualEnum PhysicalOrVirtualBoundary { get { return mPhysicalOrVirtualBoundary; } set { mPhysicalOrVirtualBoundary = value; } }
		public IfcInternalOrExternalEnum InternalOrExternalBoundary { get { return mInternalOrExternalBoundary; } set { mInternalOrExternalBoundary = value; } }

		internal IfcRelSpaceBoundary() : base() { }
		internal IfcRelSpaceBoundary(DatabaseIfc db, IfcRelSpaceBoundary r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingSpace = db.Factory.Duplicate(r.mRelatingSpace, options);
			RelatedBuildingElement = db.Factory.Duplicate(r.mRelatedBuildingElement, options);
			if (r.mConnectionGeometry != null)
				mConnectionGeometry = db.Factory.Duplicate(r.mConnectionGeometry, options);
			mPhysicalOrVirtualBoundary = r.mPhysicalOrVirtualBoundary;
			mInternalOrExternalBoundary = r.mInternalOrExternalBoundary;
		}
		public IfcRelSpaceBoundary(IfcSpaceBoundarySelect space, IfcElement element, IfcPhysicalOrVirtualEnum physicalOrVirtual, IfcInternalOrExternalEnum internalOrExternal) : base(element.Database)
		{
			RelatingSpace = space;
			RelatedBuildingElement = element;
			mPhysicalOrVirtualBoundary = physicalOrVirtual;
			mInternalOrExternalBoundary = internalOrExternal;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 only boundaries of spaces are written.
			if (mRelatingSpace == null || mRelatedBuildingElement == null || (release < ReleaseVersion.IFC4 && !(mRelatingSpace is IfcSpace)))
				return null;
			// Before IFC4 EXTERNAL_EARTH, EXTERNAL_WATER and EXTERNAL_FIRE are written as
			// EXTERNAL.
			IfcInternalOrExternalEnum internalOrExternal = release < ReleaseVersion.IFC4 && mInternalOrExternalBoundary > IfcInternalOrExternalEnum.EXTERNAL ? IfcInternalOrExternalEnum.EXTERNAL : mInternalOrExternalBoundary;
			return base.BuildStringSTEP(release) + ",#" + mRelatingSpace.StepId + ",#" + mRelatedBuildingElement.StepId + "," + writeLink(mConnectionGeometry) + "," +
				IfcProduct.enumValue(mPhysicalOrVirtualBoundary) + "," + IfcProduct.enumValue(internalOrExternal);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingSpace = link<IfcSpaceBoundarySelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedBuildingElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mConnectionGeometry = link<IfcConnectionGeometry>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mPhysicalOrVirtualBoundary = IfcProduct.parseEnum(str, ref pos, len, IfcPhysicalOrVirtualEnum.NOTDEFINED);
			mInternalOrExternalBoundary = IfcProduct.parseEnum(str, ref pos, len, IfcInternalOrExternalEnum.NOTDEFINED);
		}
	}

	/// <summary>
	/// IFC4 first level boundary, with its parent boundary; IFC2x3 writes the plain boundary.
	/// </summary>
	[Serializable]
	public partial class IfcRelSpaceBoundary1stLevel : IfcRelSpaceBoundary
	{
		private IfcRelSpaceBoundary1stLevel mParentBoundary = null;
		public IfcRelSpaceBoundary1stLevel ParentBoundary { get { return mParentBoundary; } set { mParentBoundary = value; } }

		internal IfcRelSpaceBoundary1stLevel() : base() { }
		/// <summary>
		/// The parent boundary is duplicated with the same options.
		/// </summary>
		internal IfcRelSpaceBoundary1stLevel(DatabaseIfc db, IfcRelSpaceBoundary1stLevel r, DuplicateOptions options) : base(db, r, options) { if (r.mParentBoundary != null) mParentBoundary = db.Factory.Duplicate(r.mParentBoundary, options); }
		public IfcRelSpaceBoundary1stLevel(IfcSpaceBoundarySelect space, IfcElement element, IfcPhysicalOrVirtualEnum physicalOrVirtual, IfcInternalOrExternalEnum internalOrExternal) : base(space, element, physicalOrVirtual, internalOrExternal) { }

		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcRelSpaceBoundary" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// A boundary that gives no text, or one written for a release before IFC4, gets no
			// parent attribute.
			if (str == null || release < ReleaseVersion.IFC4)
				return str;
			return str + "," + writeLink(mParentBoundary);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mParentBoundary = link<IfcRelSpaceBoundary1stLevel>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcRelSpaceBoundary2ndLevel : IfcRelSpaceBoundary1stLevel
	{
		private IfcRelSpaceBoundary2ndLevel mCorrespondingBoundary = null;
		public IfcRelSpaceBoundary2ndLevel CorrespondingBoundary { get { return mCorrespondingBoundary; } set { mCorrespondingBoundary = value; } }

		internal IfcRelSpaceBoundary2ndLevel() : base() { }
		internal IfcRelSpaceBoundary2ndLevel(DatabaseIfc db, IfcRelSpaceBoundary2ndLevel r, DuplicateOptions options) : base(db, r, options) { if (r.mCorrespondingBoundary != null) mCorrespondingBoundary = db.Factory.Duplicate(r.mCorrespondingBoundary, options); }
		public IfcRelSpaceBoundary2ndLevel(IfcSpaceBoundarySelect space, IfcElement element, IfcPhysicalOrVirtualEnum physicalOrVirtual, IfcInternalOrExternalEnum internalOrExternal) : base(space, element, physicalOrVirtual, internalOrExternal) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// The corresponding boundary follows the parent, from IFC4 on.
			if (str == null || release < ReleaseVersion.IFC4)
				return str;
			return str + "," + writeLink(mCorrespondingBoundary);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mCorrespondingBoundary = link<IfcRelSpaceBoundary2ndLevel>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}

	/// <summary>
	/// IFC4 interference of two elements (IFC4X3: or spatial elements): the relating one lists it
	/// in InterferesElements, the related one in IsInterferedByElements. IFC4X3 adds the space of
	/// the interference.
	/// </summary>
	[Serializable]
	public partial class IfcRelInterferesElements : IfcRelConnects
	{
		/// <summary>
		/// Elements or spatial elements; the setters keep their interference lists.
		/// </summary>
		internal IfcInterferenceSelect mRelatingElement = null, mRelatedElement = null;
		internal IfcConnectionGeometry mInterferenceGeometry = null;
		internal IfcSpatialZone mInterferenceSpace = null;
		internal string mInterferenceType = "";
		/// <summary>
		/// UNKNOWN until set; written as .T., .F. or .U..
		/// </summary>
		internal IfcLogicalEnum mImpliedOrder = IfcLogicalEnum.UNKNOWN;

		public IfcInterferenceSelect RelatingElement
		{
			get { return mRelatingElement; }
			set
			{
				// The old element or spatial element drops this relationship from
				// mInterferesElements before the new one lists it.
				if (mRelatingElement is IfcElement oldElement) oldElement.mInterferesElements.Remove(this);
				else if (mRelatingElement is IfcSpatialElement oldSpatial) oldSpatial.mInterferesElements.Remove(this);
				mRelatingElement = value;
				if (value is IfcElement element && !element.mInterferesElements.Contains(this)) element.mInterferesElements.Add(this);
				else if (value is IfcSpatialElement spatial && !spatial.mInterferesElements.Contains(this)) spatial.mInterferesElements.Add(this);
			}
		}
		public IfcInterferenceSelect RelatedElement
		{
			get { return mRelatedElement; }
			set
			{
				// The same for mIsInterferedByElements on the related side.
				if (mRelatedElement is IfcElement oldElement) oldElement.mIsInterferedByElements.Remove(this);
				else if (mRelatedElement is IfcSpatialElement oldSpatial) oldSpatial.mIsInterferedByElements.Remove(this);
				mRelatedElement = value;
				if (value is IfcElement element && !element.mIsInterferedByElements.Contains(this)) element.mIsInterferedByElements.Add(this);
				else if (value is IfcSpatialElement spatial && !spatial.mIsInterferedByElements.Contains(this)) spatial.mIsInterferedByElements.Add(this);
			}
		}
		public IfcConnectionGeometry InterferenceGeometry { get { return mInterferenceGeometry; } set { mInterferenceGeometry = value; } }
		public IfcSpatialZone InterferenceSpace { get { return mInterferenceSpace; } set { mInterferenceSpace = value; } }
		public string InterferenceType { get { return mInterferenceType; } set { mInterferenceType = value ?? ""; } }
		public IfcLogicalEnum ImpliedOrder { get { return mImpliedOrder; } set { mImpliedOrder = value; } }

		internal IfcRelInterferesElements() : base() { }
		internal IfcRelInterferesElements(DatabaseIfc db, IfcRelInterferesElements r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingElement = db.Factory.Duplicate(r.mRelatingElement, options);
			RelatedElement = db.Factory.Duplicate(r.mRelatedElement, options);
			if (r.mInterferenceGeometry != null)
				mInterferenceGeometry = db.Factory.Duplicate(r.mInterferenceGeometry, options);
			if (r.mInterferenceSpace != null)
				mInterferenceSpace = db.Factory.Duplicate(r.mInterferenceSpace, options);
			mInterferenceType = r.mInterferenceType;
			mImpliedOrder = r.mImpliedOrder;
		}
		public IfcRelInterferesElements(IfcInterferenceSelect relating, IfcInterferenceSelect related) : base(relating.Database)
		{
			RelatingElement = relating;
			RelatedElement = related;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written before IFC4 or without both ends.
			if (release < ReleaseVersion.IFC4 || mRelatingElement == null || mRelatedElement == null)
				return null;
			// Before IFC4X3 both ends must be elements.
			if (release < ReleaseVersion.IFC4X3 && (!(mRelatingElement is IfcElement) || !(mRelatedElement is IfcElement)))
				return null;
			// TRUE and FALSE give .T. and .F.; anything else gives .U..
			string order = mImpliedOrder == IfcLogicalEnum.TRUE ? ".T." : (mImpliedOrder == IfcLogicalEnum.FALSE ? ".F." : ".U.");
			// The interference space is written from IFC4X3 on, between the geometry and the type.
			return base.BuildStringSTEP(release) + ",#" + mRelatingElement.StepId + ",#" + mRelatedElement.StepId + "," + writeLink(mInterferenceGeometry) +
				(release < ReleaseVersion.IFC4X3 ? "" : "," + writeLink(mInterferenceSpace)) + IfcTypeProcess.optionalString(mInterferenceType) + "," + order;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingElement = link<IfcInterferenceSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			RelatedElement = link<IfcInterferenceSelect>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mInterferenceGeometry = link<IfcConnectionGeometry>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			if (release >= ReleaseVersion.IFC4X3)
				mInterferenceSpace = link<IfcSpatialZone>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mInterferenceType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			string order = ParserSTEP.StripField(str, ref pos, len);
			// Any text other than .T. or .F., $ included, reads as UNKNOWN.
			mImpliedOrder = order == ".T." ? IfcLogicalEnum.TRUE : (order == ".F." ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN);
		}
	}

	/// <summary>
	/// Coverings of an element: the element lists it in HasCoverings, each covering in
	/// CoversElements.
	/// </summary>
	[Serializable]
	public partial class IfcRelCoversBldgElements : IfcRelConnects
	{
		internal IfcElement mRelatingBuildingElement = null;
		internal SET<IfcCovering> mRelatedCoverings = new SET<IfcCovering>();
		public IfcElement RelatingBuildingElement
		{
			get { return mRelatingBuildingElement; }
			// The element's mHasCoverings follows the setter.
			set { if (mRelatingBuildingElement != null) mRelatingBuildingElement.mHasCoverings.Remove(this); mRelatingBuildingElement = value; if (value != null && !value.mHasCoverings.Contains(this)) value.mHasCoverings.Add(this); }
		}
		public SET<IfcCovering> RelatedCoverings { get { return mRelatedCoverings; } }

		internal IfcRelCoversBldgElements() : base() { }
		internal IfcRelCoversBldgElements(DatabaseIfc db, IfcRelCoversBldgElements r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingBuildingElement = db.Factory.Duplicate(r.mRelatingBuildingElement, options);
			mRelatedCoverings.AddRange(r.mRelatedCoverings.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcRelCoversBldgElements(IfcElement element, IfcCovering covering) : base(element.Database)
		{
			RelatingBuildingElement = element;
			mRelatedCoverings.Add(covering);
		}
		protected override void initialize()
		{
			base.initialize();
			mRelatedCoverings.CollectionChanged += relatedCoverings_CollectionChanged;
		}
		private void relatedCoverings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A covering holds one such relationship: adding it here points the covering at this
			// one.
			if (e.NewItems != null)
				foreach (IfcCovering c in e.NewItems)
					if (c != null)
						c.mCoversElements = this;
			// Removal clears the covering's link only if it still points here.
			if (e.OldItems != null)
				foreach (IfcCovering c in e.OldItems)
					if (c != null && c.mCoversElements == this)
						c.mCoversElements = null;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// No element or no covering means nothing is written.
			if (mRelatingBuildingElement == null || mRelatedCoverings.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingBuildingElement.StepId + "," + writeSet(mRelatedCoverings);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingBuildingElement = link<IfcElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mRelatedCoverings.AddRange(links<IfcCovering>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	/// <summary>
	/// IFC4X3 products positioned relative to a positioning element: the element lists it in
	/// Positions, each product in PositionedRelativeTo.
	/// </summary>
	/// <summary>
	/// A product that places others (IFC4X1); the grid is one. It adds no attributes.
	/// </summary>
	[Serializable]
	public abstract partial class IfcPositioningElement : IfcProduct
	{
		/// <summary>
		/// Kept by IfcRelPositions' RelatingPositioningElement setter.
		/// </summary>
		internal SET<IfcRelPositions> mPositions = new SET<IfcRelPositions>();
		public SET<IfcRelPositions> Positions { get { return mPositions; } }
		protected IfcPositioningElement() : base() { }
		protected IfcPositioningElement(DatabaseIfc db) : base(db) { }
		protected IfcPositioningElement(DatabaseIfc db, IfcPositioningElement e, DuplicateOptions options) : base(db, e, options)
		{
			// Positioning relationships are duplicated only with the downstream option.
			if (options.DuplicateDownstream)
				foreach (IfcRelPositions positions in e.mPositions)
					db.Factory.Duplicate(positions, options);
		}
	}
	/// <summary>
	/// NOTDEFINED comes last here, so it is not the default value of the type; fields start from it
	/// explicitly.
	/// </summary>
	public enum IfcGridTypeEnum { RECTANGULAR, RADIAL, TRIANGULAR, IRREGULAR, USERDEFINED, NOTDEFINED };
	/// <summary>
	/// A planar grid of axes in its U, V and (optional) W directions; IFC4 adds its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcGrid : IfcPositioningElement
	{
		/// <summary>
		/// Ordered lists; the W axes are optional.
		/// </summary>
		internal LIST<IfcGridAxis> mUAxes = new LIST<IfcGridAxis>(), mVAxes = new LIST<IfcGridAxis>(), mWAxes = new LIST<IfcGridAxis>();
		internal IfcGridTypeEnum mPredefinedType = IfcGridTypeEnum.NOTDEFINED;
		public LIST<IfcGridAxis> UAxes { get { return mUAxes; } }
		public LIST<IfcGridAxis> VAxes { get { return mVAxes; } }
		public LIST<IfcGridAxis> WAxes { get { return mWAxes; } }
		public IfcGridTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcGrid() : base() { }
		internal IfcGrid(DatabaseIfc db, IfcGrid g, DuplicateOptions options) : base(db, g, options)
		{
			// Axes are duplicated in order, so the copy's lists match the source's.
			mUAxes.AddRange(g.mUAxes.Select(x => db.Factory.Duplicate(x, options)));
			mVAxes.AddRange(g.mVAxes.Select(x => db.Factory.Duplicate(x, options)));
			mWAxes.AddRange(g.mWAxes.Select(x => db.Factory.Duplicate(x, options)));
			mPredefinedType = g.mPredefinedType;
		}
		/// <summary>
		/// The grid of the axes in its host (standing alone without one); without a placement it
		/// is placed at its host's origin. The grid's instance number is added to ids.
		/// </summary>
		public IfcGrid(IfcObjectDefinition host, IfcObjectPlacement placement, IEnumerable<IfcGridAxis> uAxes, IEnumerable<IfcGridAxis> vAxes, IEnumerable<IfcGridAxis> wAxes, List<int> ids)
			: base(host == null ? uAxes.First().Database : host.Database)
		{
			// The database comes from the host, or from the first U axis when there is no host, so
			// uAxes must then not be empty.
			mUAxes.AddRange(uAxes);
			mVAxes.AddRange(vAxes);
			mWAxes.AddRange(wAxes);
			// A spatial host decides between containment and aggregation, another host aggregates,
			// and no host leaves the grid unattached.
			if (host is IfcSpatialElement spatial)
				spatial.AddElement(this);
			else if (host != null)
				host.AddAggregated(this);
			// Without a placement the grid sits at the host's origin, or at the world origin when
			// the host has no placement.
			if (placement == null)
				placement = host is IfcProduct hostProduct && hostProduct.ObjectPlacement != null ? new IfcLocalPlacement(hostProduct.ObjectPlacement, mDatabase.Factory.XYPlanePlacement) : new IfcLocalPlacement(mDatabase.Factory.XYPlanePlacement);
			ObjectPlacement = placement;
			ids.Add(StepId);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// W is written as $ when empty, and from IFC4 the grid type follows, $ when
			// NOTDEFINED.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Links(mUAxes) + "," + GeometryStep.Links(mVAxes) + "," + (mWAxes.Count == 0 ? "$" : GeometryStep.Links(mWAxes)) +
				(release < ReleaseVersion.IFC4 ? "" : (mPredefinedType == IfcGridTypeEnum.NOTDEFINED ? ",$" : "," + GeometryStep.Enum(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mUAxes.AddRange(GeometryStep.Links<IfcGridAxis>(str, ref pos, len, dictionary));
			mVAxes.AddRange(GeometryStep.Links<IfcGridAxis>(str, ref pos, len, dictionary));
			mWAxes.AddRange(GeometryStep.Links<IfcGridAxis>(str, ref pos, len, dictionary));
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = parseEnum(str, ref pos, len, IfcGridTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// An axis of a grid: its tag, its curve and whether it runs with the curve.
	/// </summary>
	[Serializable]
	public partial class IfcGridAxis : BaseClassIfc
	{
		internal string mAxisTag = "";
		internal IfcCurve mAxisCurve = null;
		/// <summary>
		/// True when the axis runs with its curve; GetCurve reverses the curve otherwise.
		/// </summary>
		internal bool mSameSense = true;
		public string AxisTag { get { return mAxisTag; } set { mAxisTag = value ?? ""; } }
		public IfcCurve AxisCurve { get { return mAxisCurve; } set { mAxisCurve = value; } }
		/// <summary>
		/// The axis curve, reversed when the axis runs against it (SameSense false).
		/// </summary>
		internal Curve GetCurve()
		{
			// Generated without a cache on each call.
			Curve curve = mAxisCurve == null ? null : mAxisCurve.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase), null);
			if (curve != null && !mSameSense)
				curve.Reverse();
			return curve;
		}
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }

		internal IfcGridAxis() : base() { }
		internal IfcGridAxis(DatabaseIfc db, IfcGridAxis a, DuplicateOptions options) : base(db, a) { mAxisTag = a.mAxisTag; mAxisCurve = db.Factory.Duplicate(a.mAxisCurve, options); mSameSense = a.mSameSense; }
		/// <summary>
		/// AxisTag's setter turns a null tag into empty.
		/// </summary>
		public IfcGridAxis(string tag, IfcCurve curve, bool sameSense) : base(curve.Database) { AxisTag = tag; mAxisCurve = curve; mSameSense = sameSense; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// An empty tag is written as $; the curve is written by reference and the sense as a
			// boolean.
			return (string.IsNullOrEmpty(mAxisTag) ? "$" : "'" + ParserSTEP.Encode(mAxisTag) + "'") + ",#" + mAxisCurve.StepId + "," + ParserSTEP.BoolToString(mSameSense);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// No base attributes precede the tag, so reading starts with it.
			mAxisTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mAxisCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mSameSense = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
	/// <summary>
	/// NOTDEFINED comes last here too, and the field starts from it explicitly.
	/// </summary>
	public enum IfcAnnotationTypeEnum { ASBUILTAREA, ASBUILTLINE, ASBUILTPOINT, ASSUMEDAREA, ASSUMEDLINE, ASSUMEDPOINT, NON_PHYSICAL_SIGNAL, SUPERELEVATIONEVENT, WIDTHEVENT, USERDEFINED, NOTDEFINED };
	/// <summary>
	/// A product for annotation (text, drawings); IFC4X3 adds its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcAnnotation : IfcProduct
	{
		internal IfcAnnotationTypeEnum mPredefinedType = IfcAnnotationTypeEnum.NOTDEFINED;
		public IfcAnnotationTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAnnotation() : base() { }
		internal IfcAnnotation(DatabaseIfc db, IfcAnnotation a, DuplicateOptions options) : base(db, a, options) { mPredefinedType = a.mPredefinedType; }
		public IfcAnnotation(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Placed at the host's origin when the host is a product with a placement, and given no
		/// shape.
		/// </summary>
		public IfcAnnotation(IfcObjectDefinition host) : base(host, null, null) { }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The type is written from IFC4X3 on, $ when NOTDEFINED.
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4X3 ? "" : (mPredefinedType == IfcAnnotationTypeEnum.NOTDEFINED ? ",$" : "," + GeometryStep.Enum(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4X3)
				mPredefinedType = parseEnum(str, ref pos, len, IfcAnnotationTypeEnum.NOTDEFINED);
		}
	}
	[Serializable, VersionAdded(ReleaseVersion.IFC4X3)]
	public partial class IfcRelPositions : IfcRelConnects
	{
		internal IfcPositioningElement mRelatingPositioningElement = null;
		internal SET<IfcProduct> mRelatedProducts = new SET<IfcProduct>();
		public IfcPositioningElement RelatingPositioningElement
		{
			get { return mRelatingPositioningElement; }
			// The element's mPositions follows the setter.
			set { if (mRelatingPositioningElement != null) mRelatingPositioningElement.mPositions.Remove(this); mRelatingPositioningElement = value; if (value != null && !value.mPositions.Contains(this)) value.mPositions.Add(this); }
		}
		public SET<IfcProduct> RelatedProducts { get { return mRelatedProducts; } }

		internal IfcRelPositions() : base() { }
		internal IfcRelPositions(DatabaseIfc db, IfcRelPositions r, DuplicateOptions options) : base(db, r, options)
		{
			// The positioning element and the products are duplicated with the same options.
			RelatingPositioningElement = db.Factory.Duplicate(r.mRelatingPositioningElement, options);
			mRelatedProducts.AddRange(r.mRelatedProducts.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcRelPositions(IfcPositioningElement relating, IEnumerable<IfcProduct> related) : base(relating.Database)
		{
			RelatingPositioningElement = relating;
			mRelatedProducts.AddRange(related);
		}
		protected override void initialize()
		{
			base.initialize();
			mRelatedProducts.CollectionChanged += relatedProducts_CollectionChanged;
		}
		/// <summary>
		/// Added products list this relationship in mPositionedRelativeTo once; removed ones drop
		/// it.
		/// </summary>
		private void relatedProducts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
				foreach (IfcProduct p in e.NewItems)
					if (p != null && !p.mPositionedRelativeTo.Contains(this))
						p.mPositionedRelativeTo.Add(this);
			if (e.OldItems != null)
				foreach (IfcProduct p in e.OldItems)
					if (p != null)
						p.mPositionedRelativeTo.Remove(this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Nothing is written before IFC4X3, or without a positioning element or products.
			if (release < ReleaseVersion.IFC4X3 || mRelatingPositioningElement == null || mRelatedProducts.Count == 0)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mRelatingPositioningElement.StepId + "," + writeSet(mRelatedProducts);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			RelatingPositioningElement = link<IfcPositioningElement>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mRelatedProducts.AddRange(links<IfcProduct>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}
	#endregion

	#region JSON and XML
	// Attributes by their schema names: ifcJSON values and objects, ifcXML attributes and elements.
	public partial class IfcProduct
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Placement and shape are written under their schema names with this product as host.
			GeometryStep.SetJson(obj, "ObjectPlacement", ObjectPlacement, this, options);
			GeometryStep.SetJson(obj, "Representation", Representation, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The as cast gives null for a missing or non-object value.
			ObjectPlacement = mDatabase.ParseJsonObject<IfcObjectPlacement>(obj["ObjectPlacement"] as JObject);
			// The setters link what is read back to this product.
			Representation = mDatabase.ParseJsonObject<IfcProductDefinitionShape>(obj["Representation"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ObjectPlacement", ObjectPlacement, this, processed);
			// Written as child elements under the schema names.
			GeometryStep.AppendXml(xml, "Representation", Representation, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			ObjectPlacement = GeometryStep.ReadXml<IfcObjectPlacement>(mDatabase, xml, "ObjectPlacement");
			// The setters link what is read back to this product.
			Representation = GeometryStep.ReadXml<IfcProductDefinitionShape>(mDatabase, xml, "Representation");
		}
	}
	public partial class IfcSpatialStructureElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The member name is written, NOTDEFINED included.
			obj["CompositionType"] = mCompositionType.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Enum.TryParse leaves the type's default member, NOTDEFINED, when the value is
			// missing or unknown, not the ELEMENT the field starts with.
			Enum.TryParse(extractString(obj["CompositionType"]), out mCompositionType);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The XML attribute holds the member name.
			xml.SetAttribute("CompositionType", mCompositionType.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// GetAttribute gives an empty string for a missing attribute, which fails to parse and
			// leaves NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("CompositionType"), out mCompositionType);
		}
	}
	public partial class IfcSite
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An unset elevation (NaN) and an empty land title number are left out of the object.
			if (!double.IsNaN(mRefElevation))
				obj["RefElevation"] = mRefElevation;
			if (!string.IsNullOrEmpty(LandTitleNumber))
				obj["LandTitleNumber"] = LandTitleNumber;
			GeometryStep.SetJson(obj, "SiteAddress", SiteAddress, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRefElevation = extractDouble(obj["RefElevation"]);
			LandTitleNumber = extractString(obj["LandTitleNumber"]);
			// The as cast gives null for a missing or non-object value.
			SiteAddress = mDatabase.ParseJsonObject<IfcPostalAddress>(obj["SiteAddress"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mRefElevation))
				xml.SetAttribute("RefElevation", ParserSTEP.DoubleToString(mRefElevation));
			if (!string.IsNullOrEmpty(LandTitleNumber))
				xml.SetAttribute("LandTitleNumber", LandTitleNumber);
			GeometryStep.AppendXml(xml, "SiteAddress", SiteAddress, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Missing attributes leave the fields as they were: NaN for the elevation, empty for
			// the number.
			if (xml.HasAttribute("RefElevation"))
				mRefElevation = ParserSTEP.ParseDouble(xml.GetAttribute("RefElevation"));
			if (xml.HasAttribute("LandTitleNumber"))
				LandTitleNumber = xml.GetAttribute("LandTitleNumber");
			SiteAddress = GeometryStep.ReadXml<IfcPostalAddress>(mDatabase, xml, "SiteAddress");
		}
	}
	public partial class IfcBuilding
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Unset elevations are left out.
			if (!double.IsNaN(mElevationOfRefHeight))
				obj["ElevationOfRefHeight"] = mElevationOfRefHeight;
			if (!double.IsNaN(mElevationOfTerrain))
				obj["ElevationOfTerrain"] = mElevationOfTerrain;
			GeometryStep.SetJson(obj, "BuildingAddress", BuildingAddress, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mElevationOfRefHeight = extractDouble(obj["ElevationOfRefHeight"]);
			mElevationOfTerrain = extractDouble(obj["ElevationOfTerrain"]);
			// The as cast gives null for a missing or non-object value.
			BuildingAddress = mDatabase.ParseJsonObject<IfcPostalAddress>(obj["BuildingAddress"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mElevationOfRefHeight))
				xml.SetAttribute("ElevationOfRefHeight", ParserSTEP.DoubleToString(mElevationOfRefHeight));
			if (!double.IsNaN(mElevationOfTerrain))
				xml.SetAttribute("ElevationOfTerrain", ParserSTEP.DoubleToString(mElevationOfTerrain));
			GeometryStep.AppendXml(xml, "BuildingAddress", BuildingAddress, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Only attributes present overwrite the NaN defaults.
			if (xml.HasAttribute("ElevationOfRefHeight"))
				mElevationOfRefHeight = ParserSTEP.ParseDouble(xml.GetAttribute("ElevationOfRefHeight"));
			if (xml.HasAttribute("ElevationOfTerrain"))
				mElevationOfTerrain = ParserSTEP.ParseDouble(xml.GetAttribute("ElevationOfTerrain"));
			BuildingAddress = GeometryStep.ReadXml<IfcPostalAddress>(mDatabase, xml, "BuildingAddress");
		}
	}
	public partial class IfcBuildingStorey
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An unset elevation is left out.
			if (!double.IsNaN(mElevation))
				obj["Elevation"] = mElevation;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mElevation = extractDouble(obj["Elevation"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mElevation))
				xml.SetAttribute("Elevation", ParserSTEP.DoubleToString(mElevation));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute keeps NaN.
			if (xml.HasAttribute("Elevation"))
				mElevation = ParserSTEP.ParseDouble(xml.GetAttribute("Elevation"));
		}
	}
	public partial class IfcSpace
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// InteriorOrExteriorSpace is written even when NOTDEFINED; PredefinedType is not part
			// of this object.
			obj["InteriorOrExteriorSpace"] = mInteriorOrExteriorSpace.ToString();
			if (!double.IsNaN(mElevationWithFlooring))
				obj["ElevationWithFlooring"] = mElevationWithFlooring;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown value parses to NOTDEFINED, the type's first member.
			Enum.TryParse(extractString(obj["InteriorOrExteriorSpace"]), out mInteriorOrExteriorSpace);
			mElevationWithFlooring = extractDouble(obj["ElevationWithFlooring"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("InteriorOrExteriorSpace", mInteriorOrExteriorSpace.ToString());
			if (!double.IsNaN(mElevationWithFlooring))
				xml.SetAttribute("ElevationWithFlooring", ParserSTEP.DoubleToString(mElevationWithFlooring));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// An absent attribute reads as empty and gives NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("InteriorOrExteriorSpace"), out mInteriorOrExteriorSpace);
			if (xml.HasAttribute("ElevationWithFlooring"))
				mElevationWithFlooring = ParserSTEP.ParseDouble(xml.GetAttribute("ElevationWithFlooring"));
		}
	}
	public partial class IfcFacilityPart
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// UsageType is written even when NOTDEFINED.
			obj["UsageType"] = mUsageType.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or unknown value gives NOTDEFINED.
			Enum.TryParse(extractString(obj["UsageType"]), out mUsageType);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("UsageType", mUsageType.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			Enum.TryParse(xml.GetAttribute("UsageType"), out mUsageType);
		}
	}
	public partial class IfcSpatialElementType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty ElementType is left out.
			if (!string.IsNullOrEmpty(ElementType))
				obj["ElementType"] = ElementType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Assigned through the setter, which turns null into empty.
			ElementType = extractString(obj["ElementType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(ElementType))
				xml.SetAttribute("ElementType", ElementType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute keeps the current value.
			if (xml.HasAttribute("ElementType"))
				ElementType = xml.GetAttribute("ElementType");
		}
	}
	public partial class IfcSpaceType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty LongName is left out.
			if (!string.IsNullOrEmpty(LongName))
				obj["LongName"] = LongName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Assigned through the setter, which turns null into empty.
			LongName = extractString(obj["LongName"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(LongName))
				xml.SetAttribute("LongName", LongName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("LongName"))
				LongName = xml.GetAttribute("LongName");
		}
	}
	public partial class IfcSpatialZoneType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty LongName is left out.
			if (!string.IsNullOrEmpty(LongName))
				obj["LongName"] = LongName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Assigned through the setter, which turns null into empty.
			LongName = extractString(obj["LongName"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(LongName))
				xml.SetAttribute("LongName", LongName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("LongName"))
				LongName = xml.GetAttribute("LongName");
		}
	}
	public partial class IfcElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty tag is left out.
			if (!string.IsNullOrEmpty(Tag))
				obj["Tag"] = Tag;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Assigned through the setter, which turns null into empty.
			Tag = extractString(obj["Tag"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(Tag))
				xml.SetAttribute("Tag", Tag);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute keeps the current tag.
			if (xml.HasAttribute("Tag"))
				Tag = xml.GetAttribute("Tag");
		}
	}
	public partial class IfcElementType
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty ElementType is left out.
			if (!string.IsNullOrEmpty(ElementType))
				obj["ElementType"] = ElementType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Assigned through the setter, which turns null into empty.
			ElementType = extractString(obj["ElementType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(ElementType))
				xml.SetAttribute("ElementType", ElementType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("ElementType"))
				ElementType = xml.GetAttribute("ElementType");
		}
	}
	public partial class IfcBuiltSystem
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty LongName is left out.
			if (!string.IsNullOrEmpty(LongName))
				obj["LongName"] = LongName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			LongName = extractString(obj["LongName"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(LongName))
				xml.SetAttribute("LongName", LongName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("LongName"))
				LongName = xml.GetAttribute("LongName");
		}
	}
	public partial class IfcDistributionSystem
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty LongName is left out; PredefinedType is not part of this object.
			if (!string.IsNullOrEmpty(LongName))
				obj["LongName"] = LongName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			LongName = extractString(obj["LongName"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(LongName))
				xml.SetAttribute("LongName", LongName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("LongName"))
				LongName = xml.GetAttribute("LongName");
		}
	}
	public partial class IfcZone
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty LongName is left out.
			if (!string.IsNullOrEmpty(LongName))
				obj["LongName"] = LongName;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			LongName = extractString(obj["LongName"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(LongName))
				xml.SetAttribute("LongName", LongName);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("LongName"))
				LongName = xml.GetAttribute("LongName");
		}
	}
	public partial class IfcDistributionPort
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Flow direction and system type are written even when NOTDEFINED; PredefinedType is
			// not part of this object.
			obj["FlowDirection"] = mFlowDirection.ToString();
			obj["SystemType"] = mSystemType.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Missing or unknown values give NOTDEFINED.
			Enum.TryParse(extractString(obj["FlowDirection"]), out mFlowDirection);
			Enum.TryParse(extractString(obj["SystemType"]), out mSystemType);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("FlowDirection", mFlowDirection.ToString());
			xml.SetAttribute("SystemType", mSystemType.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Absent attributes read as empty and give NOTDEFINED.
			Enum.TryParse(xml.GetAttribute("FlowDirection"), out mFlowDirection);
			Enum.TryParse(xml.GetAttribute("SystemType"), out mSystemType);
		}
	}
	public partial class IfcRelReferencedInSpatialStructure
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The referenced objects are written as a set with this relationship as host.
			GeometryStep.SetJson(obj, "RelatedElements", mRelatedElements, this, options);
			GeometryStep.SetJson(obj, "RelatingStructure", RelatingStructure, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// AddRange raises the handler, so the objects read are linked back to this
			// relationship.
			mRelatedElements.AddRange(GeometryStep.ParseJson<IfcSpatialReferenceSelect>(mDatabase, obj["RelatedElements"]));
			// RelatingStructure's setter links the structure's mReferencesElements.
			RelatingStructure = mDatabase.ParseJsonObject<IfcSpatialElement>(obj["RelatingStructure"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// An empty set is left out of the XML.
			if (mRelatedElements.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedElements", mRelatedElements, this, processed);
			GeometryStep.AppendXml(xml, "RelatingStructure", RelatingStructure, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// The objects read are linked back through the handler.
			mRelatedElements.AddRange(GeometryStep.ReadXmlList<IfcSpatialReferenceSelect>(mDatabase, xml, "RelatedElements"));
			RelatingStructure = GeometryStep.ReadXml<IfcSpatialElement>(mDatabase, xml, "RelatingStructure");
		}
	}
	public partial class IfcRelServicesBuildings
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingSystem", RelatingSystem, this, options);
			GeometryStep.SetJson(obj, "RelatedBuildings", mRelatedBuildings, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			RelatingSystem = mDatabase.ParseJsonObject<IfcSystem>(obj["RelatingSystem"] as JObject);
			// The handler links each element's mServicedBySystems.
			mRelatedBuildings.AddRange(GeometryStep.ParseJson<IfcSpatialElement>(mDatabase, obj["RelatedBuildings"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingSystem", RelatingSystem, this, processed);
			// An empty set is left out.
			if (mRelatedBuildings.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedBuildings", mRelatedBuildings, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingSystem = GeometryStep.ReadXml<IfcSystem>(mDatabase, xml, "RelatingSystem");
			mRelatedBuildings.AddRange(GeometryStep.ReadXmlList<IfcSpatialElement>(mDatabase, xml, "RelatedBuildings"));
		}
	}
	public partial class IfcRelConnectsElements
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ConnectionGeometry", ConnectionGeometry, this, options);
			GeometryStep.SetJson(obj, "RelatingElement", RelatingElement, this, options);
			GeometryStep.SetJson(obj, "RelatedElement", RelatedElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			ConnectionGeometry = mDatabase.ParseJsonObject<IfcConnectionGeometry>(obj["ConnectionGeometry"] as JObject);
			// The setters link both elements' connection lists.
			RelatingElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatingElement"] as JObject);
			RelatedElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatedElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ConnectionGeometry", ConnectionGeometry, this, processed);
			GeometryStep.AppendXml(xml, "RelatingElement", RelatingElement, this, processed);
			GeometryStep.AppendXml(xml, "RelatedElement", RelatedElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			ConnectionGeometry = GeometryStep.ReadXml<IfcConnectionGeometry>(mDatabase, xml, "ConnectionGeometry");
			RelatingElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatingElement");
			RelatedElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatedElement");
		}
	}
	public partial class IfcRelConnectsPathElements
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Both connection types are written even when NOTDEFINED; the priorities are not part
			// of this object.
			obj["RelatedConnectionType"] = mRelatedConnectionType.ToString();
			obj["RelatingConnectionType"] = mRelatingConnectionType.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Missing or unknown values give NOTDEFINED.
			Enum.TryParse(extractString(obj["RelatedConnectionType"]), out mRelatedConnectionType);
			Enum.TryParse(extractString(obj["RelatingConnectionType"]), out mRelatingConnectionType);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("RelatedConnectionType", mRelatedConnectionType.ToString());
			xml.SetAttribute("RelatingConnectionType", mRelatingConnectionType.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			Enum.TryParse(xml.GetAttribute("RelatedConnectionType"), out mRelatedConnectionType);
			Enum.TryParse(xml.GetAttribute("RelatingConnectionType"), out mRelatingConnectionType);
		}
	}
	public partial class IfcRelConnectsWithRealizingElements
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RealizingElements", mRealizingElements, this, options);
			if (!string.IsNullOrEmpty(ConnectionType))
				obj["ConnectionType"] = ConnectionType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The handler links each realizing element.
			mRealizingElements.AddRange(GeometryStep.ParseJson<IfcElement>(mDatabase, obj["RealizingElements"]));
			ConnectionType = extractString(obj["ConnectionType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// An empty set is left out.
			if (mRealizingElements.Count > 0)
				GeometryStep.AppendXml(xml, "RealizingElements", mRealizingElements, this, processed);
			if (!string.IsNullOrEmpty(ConnectionType))
				xml.SetAttribute("ConnectionType", ConnectionType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mRealizingElements.AddRange(GeometryStep.ReadXmlList<IfcElement>(mDatabase, xml, "RealizingElements"));
			if (xml.HasAttribute("ConnectionType"))
				ConnectionType = xml.GetAttribute("ConnectionType");
		}
	}
	public partial class IfcRelConnectsPorts
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingPort", RelatingPort, this, options);
			GeometryStep.SetJson(obj, "RelatedPort", RelatedPort, this, options);
			GeometryStep.SetJson(obj, "RealizingElement", RealizingElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The setters link both ports' connection lists.
			RelatingPort = mDatabase.ParseJsonObject<IfcPort>(obj["RelatingPort"] as JObject);
			RelatedPort = mDatabase.ParseJsonObject<IfcPort>(obj["RelatedPort"] as JObject);
			RealizingElement = mDatabase.ParseJsonObject<IfcElement>(obj["RealizingElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingPort", RelatingPort, this, processed);
			GeometryStep.AppendXml(xml, "RelatedPort", RelatedPort, this, processed);
			GeometryStep.AppendXml(xml, "RealizingElement", RealizingElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingPort = GeometryStep.ReadXml<IfcPort>(mDatabase, xml, "RelatingPort");
			RelatedPort = GeometryStep.ReadXml<IfcPort>(mDatabase, xml, "RelatedPort");
			RealizingElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RealizingElement");
		}
	}
	public partial class IfcRelConnectsPortToElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingPort", RelatingPort, this, options);
			GeometryStep.SetJson(obj, "RelatedElement", RelatedElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The setters link the port's ContainedIn and the element's HasPorts.
			RelatingPort = mDatabase.ParseJsonObject<IfcPort>(obj["RelatingPort"] as JObject);
			RelatedElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatedElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingPort", RelatingPort, this, processed);
			GeometryStep.AppendXml(xml, "RelatedElement", RelatedElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingPort = GeometryStep.ReadXml<IfcPort>(mDatabase, xml, "RelatingPort");
			RelatedElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatedElement");
		}
	}
	public partial class IfcRelFillsElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingOpeningElement", RelatingOpeningElement, this, options);
			GeometryStep.SetJson(obj, "RelatedBuildingElement", RelatedBuildingElement, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The setters link the opening's HasFillings and the element's FillsVoids.
			RelatingOpeningElement = mDatabase.ParseJsonObject<IfcOpeningElement>(obj["RelatingOpeningElement"] as JObject);
			RelatedBuildingElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatedBuildingElement"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingOpeningElement", RelatingOpeningElement, this, processed);
			GeometryStep.AppendXml(xml, "RelatedBuildingElement", RelatedBuildingElement, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingOpeningElement = GeometryStep.ReadXml<IfcOpeningElement>(mDatabase, xml, "RelatingOpeningElement");
			RelatedBuildingElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatedBuildingElement");
		}
	}
	public partial class IfcRelSpaceBoundary
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingSpace", RelatingSpace, this, options);
			GeometryStep.SetJson(obj, "RelatedBuildingElement", RelatedBuildingElement, this, options);
			GeometryStep.SetJson(obj, "ConnectionGeometry", ConnectionGeometry, this, options);
			// Both boundary kinds are written even when NOTDEFINED.
			obj["PhysicalOrVirtualBoundary"] = mPhysicalOrVirtualBoundary.ToString();
			obj["InternalOrExternalBoundary"] = mInternalOrExternalBoundary.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// RelatingSpace's setter links a space's or external spatial element's BoundedBy.
			RelatingSpace = mDatabase.ParseJsonObject<IfcSpaceBoundarySelect>(obj["RelatingSpace"] as JObject);
			RelatedBuildingElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatedBuildingElement"] as JObject);
			ConnectionGeometry = mDatabase.ParseJsonObject<IfcConnectionGeometry>(obj["ConnectionGeometry"] as JObject);
			// Missing or unknown values give NOTDEFINED.
			Enum.TryParse(extractString(obj["PhysicalOrVirtualBoundary"]), out mPhysicalOrVirtualBoundary);
			Enum.TryParse(extractString(obj["InternalOrExternalBoundary"]), out mInternalOrExternalBoundary);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingSpace", RelatingSpace, this, processed);
			GeometryStep.AppendXml(xml, "RelatedBuildingElement", RelatedBuildingElement, this, processed);
			GeometryStep.AppendXml(xml, "ConnectionGeometry", ConnectionGeometry, this, processed);
			xml.SetAttribute("PhysicalOrVirtualBoundary", mPhysicalOrVirtualBoundary.ToString());
			xml.SetAttribute("InternalOrExternalBoundary", mInternalOrExternalBoundary.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingSpace = GeometryStep.ReadXml<IfcSpaceBoundarySelect>(mDatabase, xml, "RelatingSpace");
			RelatedBuildingElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatedBuildingElement");
			ConnectionGeometry = GeometryStep.ReadXml<IfcConnectionGeometry>(mDatabase, xml, "ConnectionGeometry");
			Enum.TryParse(xml.GetAttribute("PhysicalOrVirtualBoundary"), out mPhysicalOrVirtualBoundary);
			Enum.TryParse(xml.GetAttribute("InternalOrExternalBoundary"), out mInternalOrExternalBoundary);
		}
	}
	public partial class IfcRelSpaceBoundary1stLevel
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ParentBoundary", ParentBoundary, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The parent is read as a whole object, not a reference, so it is not required to be
			// read first.
			ParentBoundary = mDatabase.ParseJsonObject<IfcRelSpaceBoundary1stLevel>(obj["ParentBoundary"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ParentBoundary", ParentBoundary, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			ParentBoundary = GeometryStep.ReadXml<IfcRelSpaceBoundary1stLevel>(mDatabase, xml, "ParentBoundary");
		}
	}
	public partial class IfcRelSpaceBoundary2ndLevel
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "CorrespondingBoundary", CorrespondingBoundary, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			CorrespondingBoundary = mDatabase.ParseJsonObject<IfcRelSpaceBoundary2ndLevel>(obj["CorrespondingBoundary"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "CorrespondingBoundary", CorrespondingBoundary, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			CorrespondingBoundary = GeometryStep.ReadXml<IfcRelSpaceBoundary2ndLevel>(mDatabase, xml, "CorrespondingBoundary");
		}
	}
	public partial class IfcRelInterferesElements
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingElement", RelatingElement, this, options);
			GeometryStep.SetJson(obj, "RelatedElement", RelatedElement, this, options);
			GeometryStep.SetJson(obj, "InterferenceGeometry", InterferenceGeometry, this, options);
			GeometryStep.SetJson(obj, "InterferenceSpace", InterferenceSpace, this, options);
			if (!string.IsNullOrEmpty(InterferenceType))
				obj["InterferenceType"] = InterferenceType;
			// The implied order is written by member name.
			obj["ImpliedOrder"] = mImpliedOrder.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The setters link both ends' interference lists.
			RelatingElement = mDatabase.ParseJsonObject<IfcInterferenceSelect>(obj["RelatingElement"] as JObject);
			RelatedElement = mDatabase.ParseJsonObject<IfcInterferenceSelect>(obj["RelatedElement"] as JObject);
			InterferenceGeometry = mDatabase.ParseJsonObject<IfcConnectionGeometry>(obj["InterferenceGeometry"] as JObject);
			InterferenceSpace = mDatabase.ParseJsonObject<IfcSpatialZone>(obj["InterferenceSpace"] as JObject);
			InterferenceType = extractString(obj["InterferenceType"]);
			Enum.TryParse(extractString(obj["ImpliedOrder"]), out mImpliedOrder);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingElement", RelatingElement, this, processed);
			GeometryStep.AppendXml(xml, "RelatedElement", RelatedElement, this, processed);
			GeometryStep.AppendXml(xml, "InterferenceGeometry", InterferenceGeometry, this, processed);
			GeometryStep.AppendXml(xml, "InterferenceSpace", InterferenceSpace, this, processed);
			if (!string.IsNullOrEmpty(InterferenceType))
				xml.SetAttribute("InterferenceType", InterferenceType);
			xml.SetAttribute("ImpliedOrder", mImpliedOrder.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingElement = GeometryStep.ReadXml<IfcInterferenceSelect>(mDatabase, xml, "RelatingElement");
			RelatedElement = GeometryStep.ReadXml<IfcInterferenceSelect>(mDatabase, xml, "RelatedElement");
			InterferenceGeometry = GeometryStep.ReadXml<IfcConnectionGeometry>(mDatabase, xml, "InterferenceGeometry");
			InterferenceSpace = GeometryStep.ReadXml<IfcSpatialZone>(mDatabase, xml, "InterferenceSpace");
			if (xml.HasAttribute("InterferenceType"))
				InterferenceType = xml.GetAttribute("InterferenceType");
			Enum.TryParse(xml.GetAttribute("ImpliedOrder"), out mImpliedOrder);
		}
	}
	public partial class IfcRelCoversBldgElements
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingBuildingElement", RelatingBuildingElement, this, options);
			// The coverings are written as a set.
			GeometryStep.SetJson(obj, "RelatedCoverings", mRelatedCoverings, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			RelatingBuildingElement = mDatabase.ParseJsonObject<IfcElement>(obj["RelatingBuildingElement"] as JObject);
			// The handler points each covering at this relationship.
			mRelatedCoverings.AddRange(GeometryStep.ParseJson<IfcCovering>(mDatabase, obj["RelatedCoverings"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingBuildingElement", RelatingBuildingElement, this, processed);
			// An empty set is left out.
			if (mRelatedCoverings.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedCoverings", mRelatedCoverings, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingBuildingElement = GeometryStep.ReadXml<IfcElement>(mDatabase, xml, "RelatingBuildingElement");
			mRelatedCoverings.AddRange(GeometryStep.ReadXmlList<IfcCovering>(mDatabase, xml, "RelatedCoverings"));
		}
	}
	public partial class IfcRelPositions
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RelatingPositioningElement", RelatingPositioningElement, this, options);
			GeometryStep.SetJson(obj, "RelatedProducts", mRelatedProducts, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			RelatingPositioningElement = mDatabase.ParseJsonObject<IfcPositioningElement>(obj["RelatingPositioningElement"] as JObject);
			// The handler links each product's mPositionedRelativeTo.
			mRelatedProducts.AddRange(GeometryStep.ParseJson<IfcProduct>(mDatabase, obj["RelatedProducts"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RelatingPositioningElement", RelatingPositioningElement, this, processed);
			// An empty set is left out.
			if (mRelatedProducts.Count > 0)
				GeometryStep.AppendXml(xml, "RelatedProducts", mRelatedProducts, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			RelatingPositioningElement = GeometryStep.ReadXml<IfcPositioningElement>(mDatabase, xml, "RelatingPositioningElement");
			mRelatedProducts.AddRange(GeometryStep.ReadXmlList<IfcProduct>(mDatabase, xml, "RelatedProducts"));
		}
	}
	#endregion
}
