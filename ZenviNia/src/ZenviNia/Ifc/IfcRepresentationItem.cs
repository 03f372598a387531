/*
 * Defines the abstract base of IFC geometric items and the option classes that steer geometry work
 * on them. Each item keeps its presentation links: one layer assignment, one styled item and the
 * shape models that hold it. The class reads and writes those links in JSON and XML and copies
 * them when the item is duplicated. Geometry requests flow through GenerateGeometry: it checks the
 * optional cache, then calls GenerateItemGeometry, then GetBrepGeometry, then getBrep, which
 * subclasses override; the base versions return null. The class also turns items into simpler IFC
 * forms, builds tessellated face sets from face lists, moves coordinates in place through a shared
 * PointTransformer, subtracts items from a brep and adds the results to a Rhino document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Runtime.CompilerServices;

using Newtonsoft.Json.Linq;
using System.Xml;

using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Collections;

using ZenviNia.STEP;
using ZenviNia.Geometry;
using Rhino.DocObjects;
using System.Xml.Linq;
using BoundingBox = Rhino.Geometry.BoundingBox;
using Rhino.Geometry.Intersect;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Subclasses override the virtual hooks (getBrep, getMeshWorker, DuplicateWorker,
	/// CreateOptimizedGeometry, GenerateItemGeometry and others). The base versions return null or
	/// an empty list, so an item type with no override yields no geometry and is reported in the
	/// ignored list.
	/// </summary>
	[Serializable]
	public abstract class IfcRepresentationItem : BaseClassIfc, IfcLayeredItem
	{
		#region IfcLayeredItem
		/// <summary>
		/// Holds a single layer assignment. JSON output wraps it in a one-element array, and the
		/// readers add this item to each assignment they parse.
		/// </summary>
		private IfcPresentationLayerAssignment mLayerAssignment = null;
		#endregion
		/// <summary>
		/// For a non-null value, the StyledByItem setter does not write this field. It assigns
		/// value.Item and returns, so the link is recorded through the styled item's Item property.
		/// Assigning null clears only this side of the link.
		/// </summary>
		internal IfcStyledItem mStyledByItem = null;
		/// <summary>
		/// These are the shape models whose item lists contain this item. DisposeWorker uses the
		/// set to remove the item from each of them.
		/// </summary>
		private HashSet<IfcShapeModel> mRepresents = new HashSet<IfcShapeModel>();
		public IfcPresentationLayerAssignment LayerAssignment { get { return mLayerAssignment; } set { mLayerAssignment = value; } }
		public IfcStyledItem StyledByItem
		{
			get { return mStyledByItem; }
			set
			{
				if (value != null)
				{
					value.Item = this;
					return;
				}
				mStyledByItem = null;
			}
		}
		public HashSet<IfcShapeModel> Represents { get { return mRepresents; } }
		internal Guid mRhinoId = Guid.Empty;
		#region Events
		/// <summary>
		/// Forces the tree node to expand when a layer assignment or style is present, so those
		/// children are visible without the caller asking for expansion.
		/// </summary>
		public override Forms.TreeNodeBaseIfc RequestRootNode(Forms.TreeNodeBaseIfc node, bool expand, string prefix)
		{
			return base.RequestRootNode(node, expand || mLayerAssignment != null || mStyledByItem != null, prefix);
		}
		/// <summary>
		/// Child nodes are added after the base nodes, in this order: representing models, layer,
		/// style.
		/// </summary>
		public override void RequestNodes(Eto.Forms.TreeGridView treeView, Forms.TreeNodeBaseIfc node)
		{
			base.RequestNodes(treeView, node);
			addNodes(mRepresents, "Represents", node);
			addNode(LayerAssignment, "LayerAssignment", node);
			addNode(StyledByItem, "StyledByItem", node);
		}
		#endregion
		/// <summary>
		/// Default hooks: an item resolves to itself, and null from CreateTessellatedSet means no
		/// tessellated form is offered.
		/// </summary>
		internal virtual IfcRepresentationItem ResolveItem(IfcRoot.GeometryContext context) { return this; }
		internal virtual IfcRepresentationItem CreateTessellatedSet(IfcRoot.GeometryContext context) { return null; }
		#region Constructor
		protected IfcRepresentationItem() : base() { }
		/// <summary>
		/// Copies presentation data only when DuplicatePresentationStyling is set. The layer
		/// assignment is duplicated with DuplicateDownstream off, so only the layer entity is
		/// copied before this new item is added to it. The styled item is copied with the caller's
		/// options and then pointed at this copy.
		/// </summary>
		protected IfcRepresentationItem(DatabaseIfc db, IfcRepresentationItem i, DuplicateOptions options) : base(db, i)
		{
			if (options.DuplicatePresentationStyling)
			{
				if (i.mLayerAssignment != null)
					db.Factory.Duplicate(i.mLayerAssignment, new DuplicateOptions(db.Tolerance) { DuplicateDownstream = false }).AssignedItems.Add(this);
				if (options.DuplicatePresentationStyling && i.mStyledByItem != null)
					db.Factory.Duplicate(i.mStyledByItem, options).Item = this;
			}
		}
		protected IfcRepresentationItem(DatabaseIfc db) : base(db) { }
		#endregion
		/// <summary>
		/// Two items match only if both have no style, or both have styles that are equivalent
		/// within tol. The layer assignment is not compared. The remaining checks are delegated to
		/// the base class.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol) 
		{ 
			IfcRepresentationItem o = other as IfcRepresentationItem;
			if (o == null)
				return false;
			if(mStyledByItem != null)
			{
				if (o.mStyledByItem == null || !mStyledByItem.IsEquivalentTo(o.mStyledByItem, tol))
					return false;
			}
			else if (o.mStyledByItem != null)
				return false;
			return base.IsEquivalentTo(other, tol);
		}
		/// <summary>
		/// Tries the subclass's DuplicateWorker first. If that returns an item, the body runs once:
		/// it copies the style onto the new item with default duplicate options and returns it.
		/// Only when DuplicateWorker gives null does it fall back to the factory's generic
		/// duplicate with the caller's options.
		/// </summary>
		internal IfcRepresentationItem DuplicateItem(DatabaseIfc db, DuplicateOptions options)
		{
			IfcRepresentationItem rv = DuplicateWorker(db, options);
			while (rv != null)
			{
				if(mStyledByItem != null)
					db.Factory.Duplicate(mStyledByItem).Item = rv;
				return rv;
			}
			return db.Factory.Duplicate(this, options);
		}
		protected virtual IfcRepresentationItem DuplicateWorker(DatabaseIfc db, DuplicateOptions options) { return null; }
		#region JSON
		/// <summary>
		/// The LayerAssignment token is read as a list, and this item is added to every assignment
		/// found. StyledByItem is read as a single object and linked through the property setter,
		/// which sets the style's Item.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			foreach (IfcPresentationLayerAssignment a in GeometryStep.ParseJson<IfcPresentationLayerAssignment>(Database, obj["LayerAssignment"]))
				a.AssignedItems.Add(this);
			JObject o = obj["StyledByItem"] as JObject;
			if (o != null)
				StyledByItem = Database.ParseJsonObject<IfcStyledItem>(o);
		}
		/// <summary>
		/// Writes the layer as a one-element array, so it matches the list form that parseJObject
		/// reads back. This item is passed as the host to both nested getJson calls.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if(mLayerAssignment != null)
				obj["LayerAssignment"] = new JArray(mLayerAssignment.getJson(this, options));
			if(mStyledByItem != null)
				obj["StyledByItem"] = mStyledByItem.getJson(this, options);
		}
		#endregion
		#region Xml
		/// <summary>
		/// Scans the direct child elements by name, and names handled here are skipped silently
		/// otherwise. Each element under LayerAssignment is read as a layer assignment that
		/// receives this item. Each element under StyledByItem is read as a styled item whose Item
		/// becomes this.
		/// </summary>
		internal override void ReadXml(XmlElement elem)
		{
			base.ReadXml(elem);
			foreach(XmlNode node in elem.ChildNodes)
			{
				string name = node.Name;
				if (string.Compare(name, "LayerAssignment") == 0)
				{
					List<IfcPresentationLayerAssignment> layers = new List<IfcPresentationLayerAssignment>(node.ChildNodes.Count);
					foreach (XmlNode e in node.ChildNodes)
					{
						IfcPresentationLayerAssignment l = Database.ReadXmlElement<IfcPresentationLayerAssignment>(e as XmlElement);
						if (l != null)
							l.AssignedItems.Add(this);
					}
				}
				else if (string.Compare(name, "StyledByItem") == 0)
				{
					foreach (XmlNode n in node.ChildNodes)
					{
						IfcStyledItem e = Database.ReadXmlElement<IfcStyledItem>(n as XmlElement);
						if (e != null)
							e.Item = this;
					}
				}
			}
		}
		/// <summary>
		/// Appends one wrapper element per link after the base content, using the same names
		/// ReadXml looks for. Each wrapper holds the referenced entity, serialized with this item
		/// as host and with the caller's shared dictionary.
		/// </summary>
		internal override void WriteXml(XmlElement parent, BaseClassIfc host, Dictionary<string, XmlElement> dict)
		{
			base.WriteXml(parent, host, dict);
			if (mLayerAssignment != null)
			{
				XmlElement element = parent.OwnerDocument.CreateElement("LayerAssignment", Database.mXmlNamespace);
				parent.AppendChild(element);
				element.AppendChild(mLayerAssignment.toXmlElement(parent.OwnerDocument, "", this, dict));
			}
			if (mStyledByItem != null)
			{
				XmlElement element = parent.OwnerDocument.CreateElement("StyledByItem", Database.mXmlNamespace);
				parent.AppendChild(element);
				element.AppendChild(mStyledByItem.toXmlElement(parent.OwnerDocument, "", this, dict));
			}
		}
		#endregion
		internal virtual int GetStepNumber() { return StepId; }
		/// <summary>
		/// This goes through GetOptimizedGeometry, which has side effects: on success it creates
		/// new styled items and adds the results to this item's layer assignment.
		/// </summary>
		internal virtual bool hasNativeGeometry(GeometryOptimizeOptions options) { return (GetOptimizedGeometry(options) != null); }
		/// <summary>
		/// The file validator must report VALID before any geometry is built; otherwise an
		/// exception carries the validator's error text. The brep is then built with no geometry
		/// cache.
		/// </summary>
		public Brep GetBrep(GeometryGenerateOptions options)
		{
			string err = "";
			if (FileValidator.Validator.Validate(ref err) != FileValidator.VALIDATE.VALID)
				throw new Exception(err + StringTable.DecodeString(97647) + AppConstants.ProductName + StringTable.DecodeString(97977));
			return getBrep(options, null);
		}
		/// <summary>
		/// Uses the same validation gate as GetBrep. Items that produce no geometry are collected
		/// in a local list and discarded, and no cache is used.
		/// </summary>
		public List<GeometryBase> GetGeometry(GeometryGenerateOptions options)
		{
			string err = "";
			if (FileValidator.Validator.Validate(ref err) != FileValidator.VALIDATE.VALID)
				throw new Exception(err + StringTable.DecodeString(97949) + AppConstants.ProductName + StringTable.DecodeString(98046));
			List<IfcRepresentationItem> ignored = new List<IfcRepresentationItem>();
			return GenerateGeometry(options, null, ref ignored);
		}
		/// <summary>
		/// Returns a list of simpler replacement items, or null, never an empty list. A shell-based
		/// surface model made of exactly one shell holding exactly one advanced face is first
		/// tested against a bounding cylinder. Failing that, faceted kinds are refused unless
		/// OptimizeFaceted is on, and any other item goes to CreateOptimizedGeometry. Every
		/// replacement receives a new styled item with the same styles and name, and joins the
		/// layer assignment.
		/// </summary>
		internal List<IfcRepresentationItem> GetOptimizedGeometry(GeometryOptimizeOptions options)
		{
			List<IfcRepresentationItem> result = new List<IfcRepresentationItem>();
			IfcShellBasedSurfaceModel sbsm = this as IfcShellBasedSurfaceModel;
			if (sbsm != null)
			{
				List<IfcShell> shells = sbsm.SbsmBoundary.ToList();
				if (shells.Count == 1)
				{
					List<IfcFace> faces = shells[0].CfsFaces.ToList();
					if (faces.Count == 1)
					{
						IfcAdvancedFace advancedFace = faces[0] as IfcAdvancedFace;
						if (advancedFace != null)
						{
							// The face's bounding box feeds the cylinder fit. Only a valid
							// cylinder produces a replacement; otherwise the faceted checks below
							// decide.
							BoundingBox bb = advancedFace.GetBoundingBox(true, options.Tolerance);
							Cylinder cylinder = advancedFace.GetBoundingCylinder(bb, options.DeviationTolerance);
							if (cylinder.IsValid)
							{
								// Rhino measures cylinder heights along the base plane normal. The
								// profile plane is moved to Height1, and the extrusion runs
								// TotalHeight (Height2 minus Height1). Example: Height1 -2 and
								// Height2 3 place the origin 2 units against the normal with depth
								// 5.
								Plane plane = new Plane(cylinder.BasePlane.Origin + cylinder.BasePlane.Normal * cylinder.Height1, cylinder.BasePlane.XAxis, cylinder.BasePlane.YAxis);
								result.Add(new IfcSurfaceOfLinearExtrusion(new IfcCircleProfileDef(Database, "", cylinder.Radius), new IfcAxis2Placement3D(Database, plane), cylinder.TotalHeight));
							}
						}
					}
				}
			}
			if (result.Count == 0)
			{
				// With OptimizeFaceted off, these four faceted or tessellated kinds are left as
				// they are and return null instead of being passed to CreateOptimizedGeometry.
				if (!options.OptimizeFaceted)
				{
					if (this is IfcShellBasedSurfaceModel)
						return null;
					if (this is IfcFacetedBrep)
						return null;
					if (this is IfcFaceBasedSurfaceModel)
						return null;
					if (this is IfcTessellatedFaceSet)
						return null;
				}
				result = CreateOptimizedGeometry(options);
			}
			if (result == null || result.Count == 0)
				return null;
			// Each replacement gets its own styled item, so the original item's style entity stays
			// attached to the original only.
			if (mStyledByItem != null)
			{
				foreach (IfcRepresentationItem item in result)
				{
					IfcStyledItem styledItem = new IfcStyledItem(item, mStyledByItem.Styles);
					styledItem.Name = mStyledByItem.Name;
				}
			}
			if (mLayerAssignment != null)
				mLayerAssignment.AssignedItems.AddRange(result);
			return result;
		}
		internal virtual List<IfcRepresentationItem> CreateOptimizedGeometry(GeometryOptimizeOptions options) { return null; }
		internal virtual bool optimizeGeometry(GeometryOptimizeOptions options) { return false; }
		/// <summary>
		/// The base versions report no optimization.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			// Disposing the item also disposes its styled item and removes the item from its layer
			// assignment and from the representations that hold it.
			if (mStyledByItem != null)
				mStyledByItem.Dispose(children);
			if (mLayerAssignment != null)
				mLayerAssignment.mAssignedItems.Remove(this);
			// Iterates a snapshot, so removing the item from a model's list may change mRepresents
			// without breaking the loop.
			foreach (IfcShapeModel model in mRepresents.ToList())
				model.Items.Remove(this);
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// Merges points within tol through one PointIndexer and tries a triangulated set first.
		/// That requires every face to have a single bound that is a poly loop with exactly three
		/// points. Any face with more bounds or another point count abandons triangles and moves to
		/// the polygonal pass below. A bound that is not a poly loop makes the whole call return
		/// null.
		/// </summary>
		internal static IfcTessellatedFaceSet CreateTessellatedFaceSet(DatabaseIfc db, IEnumerable<IfcFace> faces, IfcLogicalEnum closed, double tol)
		{
			// The same indexer serves both passes, so a point indexed before the triangle pass is
			// abandoned keeps its number in the polygonal pass.
			PointIndexer indexer = new PointIndexer(tol);
			List<Tuple<int, int, int>> triangles = new List<Tuple<int, int, int>>();
			foreach (IfcFace face in faces)
			{
				SET<IfcFaceBound> bounds = face.Bounds;
				if (bounds.Count > 1)
				{
					triangles = null;
					break;
				}
				IfcPolyLoop loop = bounds.First().Bound as IfcPolyLoop;
				if (loop == null)
					return null;
				LIST<IfcCartesianPoint> polygon = loop.Polygon;
				if (polygon.Count != 3)
				{
					triangles = null;
					break;
				}
				int i0 = indexer.GetPointIndex(polygon[0]);
				int i1 = indexer.GetPointIndex(polygon[1]);
				int i2 = indexer.GetPointIndex(polygon[2]);
				// This skips a triangle that collapses when merging makes two of its corners
				// equal. Example: if B lies within tol of A, i0 equals i1 and the face is dropped.
				// A list where every triangle collapses returns null.
				if (i0 == i1 || i1 == i2 || i2 == i0)
					continue;
				triangles.Add(new Tuple<int, int, int>(i0, i1, i2));
			}
			if (triangles != null)
			{
				if (triangles.Count == 0)
					return null;
				return new IfcTriangulatedFaceSet(new IfcCartesianPointList3D(db, indexer.Points), triangles) { mClosed = closed };
			}
			// Polygonal pass: each face's first ordered bound is the outer loop, and any further
			// bounds become voids.
			List<IfcIndexedPolygonalFace> polygonalFaces = new List<IfcIndexedPolygonalFace>();
			foreach (IfcFace face in faces)
			{
				List<IfcFaceBound> bounds = face.orderedBounds();
				List<int> indices = new List<int>();
				IfcPolyLoop loop = bounds[0].Bound as IfcPolyLoop;
				if (loop == null)
					return null;
				int last = -1;
				foreach (IfcCartesianPoint cp in loop.Polygon)
				{
					int index = indexer.GetPointIndex(cp);
					// Repeated consecutive indices are collapsed. Example: loop points mapping to
					// 1,2,2,3,1 become 1,2,3,1, and the closing repeat is removed below to give
					// 1,2,3.
					if (index != last)
					{
						indices.Add(index);
						last = index;
					}
				}
				if (indices.Count < 1)
					continue;
				if (indices[0] == indices[indices.Count - 1])
					indices.RemoveAt(indices.Count - 1);
				// Faces left with fewer than three distinct corners are skipped rather than
				// failing the whole set.
				if (indices.Count < 3)
					continue;
				if (bounds.Count == 1)
					polygonalFaces.Add(new IfcIndexedPolygonalFace(db, indices));
				else
				{
					List<List<int>> voids = new List<List<int>>();
					foreach (IfcFaceBound bound in bounds.Skip(1))
					{
						List<int> voidIndices = new List<int>();
						IfcPolyLoop voidLoop = bound.Bound as IfcPolyLoop;
						if (voidLoop == null)
							return null;
						// Void loops keep every index as merged, without the repeat removal
						// applied to the outer loop.
						foreach (IfcCartesianPoint cp in voidLoop.Polygon)
							voidIndices.Add(indexer.GetPointIndex(cp));
						voids.Add(voidIndices);
					}
					polygonalFaces.Add(new IfcIndexedPolygonalFaceWithVoids(db, indices, voids));
				}
			}
			return new IfcPolygonalFaceSet(new IfcCartesianPointList3D(db, indexer.Points), polygonalFaces) { mClosed = closed };
		}

		/// <summary>
		/// Holds a single tolerance; the constructor replaces the default, and IsSet starts false.
		/// </summary>
		internal class ToleranceSettings
		{
			internal bool IsSet;
			internal double Tolerance = 0.000001;
			internal ToleranceSettings(double d) { Tolerance = d; }
		}
		/// <summary>
		/// Common tolerance and behaviour settings. Each subclass implements CloneOptions to return
		/// a copy of its own type through its copy constructor.
		/// </summary>
		public abstract class GeometryOptions
		{
			#region Fields
			/// <summary>
			/// Defaults: both deviation tolerance and short line length start at zero, and the face
			/// count limit for splitting kinky faces starts at 100.
			/// </summary>
			private double mDeviationTolerance, mShortLineLength, mAngTolerance = 0.0017453292519943296;
			private double mTolerance = 0.000001, mTargetExtrusionDepth = double.NaN, mMaxArcRadius = double.NaN, mMeshUnweldAngleRadians = 0.3839724354387525;
			bool mEnabled = true, mExtrusionFaceBased = false;
			protected bool mPermanentChange = false;
			private IfcProfileDef mNominatedProfile = null;
			private int mMaxFacesFacetedAsBrep, mSplitKinkyNmaximumFaceCount = 100;
			private bool mGenerateAdvancedBreps = false, mForceVertical = false, mTryToImproveAdvancedBreps = false;
			internal Guid ItemGuid = Guid.Empty;
			#endregion
			internal abstract GeometryOptions CloneOptions();
			protected GeometryOptions() { }
			/// <summary>
			/// The short line length is initialised to the deviation tolerance.
			/// </summary>
			protected GeometryOptions(double deviationTolerance, double tolerance, double angTolerance) { mDeviationTolerance = deviationTolerance; mTolerance = tolerance; mShortLineLength = deviationTolerance; mAngTolerance = angTolerance; }
			/// <summary>
			/// Copies the tolerances and shared flags. Enabled, MaxFacesFacetedAsBrep,
			/// TryToImproveAdvancedBreps and ItemGuid are not copied, so a copy gets their field
			/// defaults.
			/// </summary>
			protected GeometryOptions(GeometryOptions options)
			{
				mTolerance = options.mTolerance;
				mDeviationTolerance = options.mDeviationTolerance;
				mAngTolerance = options.mAngTolerance;
				mShortLineLength = options.mShortLineLength;
				mExtrusionFaceBased = options.mExtrusionFaceBased;
				mPermanentChange = options.mPermanentChange;
				mTargetExtrusionDepth = options.mTargetExtrusionDepth;
				mNominatedProfile = options.mNominatedProfile;
				mGenerateAdvancedBreps = options.mGenerateAdvancedBreps;
				mForceVertical = options.mForceVertical;
				mMeshUnweldAngleRadians = options.mMeshUnweldAngleRadians;
				MaxArcRadius = options.MaxArcRadius;
				SplitKinkyMaximumFaceCount = options.SplitKinkyMaximumFaceCount;
			}
			internal bool Enabled { get { return mEnabled; } set { mEnabled = value; } }
			/// <summary>
			/// The getter never returns less than Tolerance. Example: a stored deviation of 0.0001
			/// with a tolerance of 0.001 reads as 0.001.
			/// </summary>
			public double DeviationTolerance { get { return (mDeviationTolerance < mTolerance ? mTolerance : mDeviationTolerance); } set { mDeviationTolerance = value; } }
			public double AngleTolerance { get { return mAngTolerance; } set { mAngTolerance = value; } }
			public double ShortLineLength { get { return mShortLineLength; } set { mShortLineLength = value; } }
			public double Tolerance
			{
				get { return mTolerance; }
				// Raising the tolerance also raises the stored deviation tolerance when it would
				// otherwise fall below it. Lowering the tolerance leaves the stored deviation
				// untouched.
				set
				{
					mTolerance = value;
					if (mDeviationTolerance < mTolerance)
						mDeviationTolerance = mTolerance;
				}
			}
			public double TargetExtrusionDepth { get { return mTargetExtrusionDepth; } set { mTargetExtrusionDepth = value; } }
			public double MaxArcRadius { get { return mMaxArcRadius; } set { mMaxArcRadius = value; } }
			public bool ExtrusionFaceBased { get { return mExtrusionFaceBased; } set { mExtrusionFaceBased = value; } }
			/// <summary>
			/// Nominating a profile switches ExtrusionFaceBased off. Clearing it to null leaves
			/// that flag as it was.
			/// </summary>
			public IfcProfileDef NominatedProfile { get { return mNominatedProfile; } set { if (value != null) { mExtrusionFaceBased = false; } mNominatedProfile = value; } }
			public int MaxFacesFacetedAsBrep { get { return mMaxFacesFacetedAsBrep; } set { mMaxFacesFacetedAsBrep = value; } }
			public double MeshUnweldAngleRadians { get { return mMeshUnweldAngleRadians; } set { mMeshUnweldAngleRadians = value; } }
			public bool GenerateAdvancedBreps { get { return mGenerateAdvancedBreps; } set { mGenerateAdvancedBreps = value; } }
			public bool ForceVertical { get { return mForceVertical; } set { mForceVertical = value; } }
			public bool TryToImproveAdvancedBreps { get { return mTryToImproveAdvancedBreps; } set { mTryToImproveAdvancedBreps = value; } }
			public int SplitKinkyMaximumFaceCount { get { return mSplitKinkyNmaximumFaceCount; } set { mSplitKinkyNmaximumFaceCount = value; } }
			/// <summary>
			/// Serializes the public properties with Json.NET, giving a one-line text form of the
			/// settings.
			/// </summary>
			public override string ToString() 
			{
				return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.None);
			}
		}

		/// <summary>
		/// Settings for turning IFC items into Rhino geometry; Precise and ConnectedFaceSetsAsMesh
		/// affect how items are built.
		/// </summary>
		public class GeometryGenerateOptions : GeometryOptions
		{
			#region Fields
			private bool mConnectedFaceSetsAsMesh = false, mPrecise = true, mFixAndImproveGeometry = false;
			internal bool UseAlternateSweptPlane = false;
			private IfcStyledItem.StyleSettings mStyleContext = null;
			private bool mIgnoreUnsuccessfulBooleanDifferences = false;
			private bool mReviewIneffectiveBooleans = true, mProfileFillets = true, mEnforceSolids = true;
			#endregion
			/// <summary>
			/// Without a database, the tolerances fall back to fixed defaults.
			/// </summary>
			public GeometryGenerateOptions(DatabaseIfc db) : base(db == null ? 0.00001 : db.Tolerance, db == null ? 0.00001 : db.Tolerance, db == null ? 0.017453292519943295 : db.ToleranceAngleRadians) { }
			public GeometryGenerateOptions(double deviationTolerance, double tolerance, double angTol) : base(deviationTolerance, tolerance, angTol) { }
			/// <summary>
			/// Only the shared base settings are taken from the source plus the given precision;
			/// the generation flags of this class keep their defaults.
			/// </summary>
			public GeometryGenerateOptions(GeometryOptions options, bool precise) : base(options) { mPrecise = precise; }
			/// <summary>
			/// Copies the generation flags except EnforceSolids, which stays at its default of true
			/// in the copy.
			/// </summary>
			public GeometryGenerateOptions(GeometryGenerateOptions options) : base(options)
			{
				mConnectedFaceSetsAsMesh = options.mConnectedFaceSetsAsMesh;
				mPrecise = options.mPrecise;
				mFixAndImproveGeometry = options.mFixAndImproveGeometry;
				mStyleContext = options.mStyleContext;
				IgnoreUnsuccessfulBooleanDifference = options.IgnoreUnsuccessfulBooleanDifference;
				ReviewIneffectiveBooleans = options.ReviewIneffectiveBooleans;
				ProfileFillets = options.ProfileFillets;
				UseAlternateSweptPlane = options.UseAlternateSweptPlane;
			}
			internal override GeometryOptions CloneOptions() { return new GeometryGenerateOptions(this); }
			public bool ConnectedFaceSetsAsMesh { get { return mConnectedFaceSetsAsMesh; } set { mConnectedFaceSetsAsMesh = value; } }
			public bool Precise { get { return mPrecise; } set { mPrecise = value; } }
			public bool FixAndImproveGeometry { get { return mFixAndImproveGeometry; } set { mFixAndImproveGeometry = value; } }
			internal IfcStyledItem.StyleSettings StyleContext { get { return mStyleContext; } set { mStyleContext = value; } }
			public bool IgnoreUnsuccessfulBooleanDifference { get { return mIgnoreUnsuccessfulBooleanDifferences; } set { mIgnoreUnsuccessfulBooleanDifferences = value; } }
			public bool ReviewIneffectiveBooleans { get { return mReviewIneffectiveBooleans; } set { mReviewIneffectiveBooleans = value; } }
			public bool ProfileFillets { get { return mProfileFillets; } set { mProfileFillets = value; } }
			public bool EnforceSolids { get { return mEnforceSolids; } set { mEnforceSolids = value; } }
		}
		/// <summary>
		/// Settings used when converting curves; the four flags govern bounding, keeping the source
		/// curve, reversal and sense.
		/// </summary>
		public class ConvertCurveOptions : GeometryOptions
		{
			#region Fields
			private bool mKeepBounded = false, mKeepOriginal = false, mMaintainSense = false;
			private bool mAllowReversal = true;
			/// <summary>
			/// The curve lies in the XY plane: it is written with two dimensional coordinates.
			/// </summary>
			internal bool treatAs2D = false;
			#endregion
			#region Constructor
			internal ConvertCurveOptions(DatabaseIfc db) : base(db.Tolerance, db.Tolerance, db.ToleranceAngleRadians) { }
			internal ConvertCurveOptions(double deviationTolerance, double tolerance, double angTolerance) : base(deviationTolerance, tolerance, angTolerance) { }
			/// <summary>
			/// Curve-specific flags are copied only when the source is itself a
			/// ConvertCurveOptions; from other option types they keep their defaults.
			/// </summary>
			public ConvertCurveOptions(GeometryOptions options) : base(options)
			{
				ConvertCurveOptions temp = options as ConvertCurveOptions;
				if (temp != null)
				{
					KeepBounded = temp.KeepBounded;
					KeepOriginal = temp.KeepOriginal;
					AllowReversal = temp.AllowReversal;
					MaintainSense = temp.MaintainSense;
					treatAs2D = temp.treatAs2D;
				}
			}

			/// <summary>
			/// The constructor already copies these flags, and the base constructor already copies
			/// MaxArcRadius, so the initializer sets the same values again.
			/// </summary>
			internal override GeometryOptions CloneOptions() { return new ConvertCurveOptions(this) { KeepBounded = KeepBounded, KeepOriginal = KeepOriginal, AllowReversal = AllowReversal, MaintainSense = MaintainSense, MaxArcRadius = MaxArcRadius, treatAs2D = treatAs2D }; }
			#endregion
			internal bool KeepBounded { get { return mKeepBounded; } set { mKeepBounded = value; } }
			internal bool KeepOriginal { get { return mKeepOriginal; } set { mKeepOriginal = value; } }
			internal bool AllowReversal { get { return mAllowReversal; } set { mAllowReversal = value; } }
			internal bool MaintainSense { get { return mMaintainSense; } set { mMaintainSense = value; } }
		}
		/// <summary>
		/// Settings for GetOptimizedGeometry; OptimizeFaceted decides whether faceted items are
		/// offered to CreateOptimizedGeometry.
		/// </summary>
		public class GeometryOptimizeOptions : GeometryOptions
		{
			#region Fields
			private bool mOptimizeFaceted = false;
			internal bool PreserveFlag = false;
			#endregion
			public GeometryOptimizeOptions(DatabaseIfc db) : base(db.Tolerance, db.Tolerance, db.ToleranceAngleRadians) { }
			public GeometryOptimizeOptions(double deviationTolerance, double tolerance, double angTol) : base(deviationTolerance, tolerance, angTol) { }
			public GeometryOptimizeOptions(GeometryOptimizeOptions options) : base(options)
			{
				OptimizeFaceted = options.OptimizeFaceted;
				PreserveFlag = options.PreserveFlag;
			}
			/// <summary>
			/// Built from generic options, OptimizeFaceted and PreserveFlag stay false.
			/// </summary>
			public GeometryOptimizeOptions(GeometryOptions options) : base(options) { }

			internal override GeometryOptions CloneOptions() { return new GeometryOptimizeOptions(this); }
			public bool OptimizeFaceted { get { return mOptimizeFaceted; } set { mOptimizeFaceted = value; } }
		}
		/// <summary>
		/// Gives each distinct location a 1-based index, which is the IFC convention for indexed
		/// point lists, so index i refers to Points[i-1]. Points are merged first by STEP id and
		/// then by location within the octree tolerance.
		/// </summary>
		internal class PointIndexer
		{
			NodeOctree mNodes;
			internal List<Point3d> Points = new List<Point3d>();
			private Dictionary<int, int> dict = new Dictionary<int, int>();
			internal PointIndexer(double d) { mNodes = new NodeOctree(d); }
			internal int GetPointIndex(IfcCartesianPoint cp)
			{
				int rv = 0;
				if (dict.TryGetValue(cp.StepId, out rv))
					return rv;
				// Example with tolerance 1e-6: point #10 at the origin gets index 1. Point #20 at
				// (0,0,1e-9) is not in the id map, but the octree finds the first node, so #20 is
				// also mapped to 1.
				TreeNode<int, PointLocation> t = mNodes.Find(cp.Location);
				if (t != null)
					return dict[cp.StepId] = t.Index;
				Points.Add(cp.Location);
				// The count taken after Add is the new 1-based index, and the octree stores it so
				// later spatial matches return the same number.
				rv = Points.Count;
				mNodes.Add(rv, cp.Location);
				dict[cp.StepId] = rv;
				return rv;
			}
		}
		/// <summary>
		/// Settings for solid geometry work; the two flags and the sampling values are internal.
		/// </summary>
		internal class SolidGeometryOptions : GeometryOptions
		{
			internal bool UseCurves = false, UseSurfaces = false;
			internal double SampleSpacing = 0.01, MaxSegments = 6;
			/// <summary>
			/// The sampling settings are copied only when the source is a SolidGeometryOptions;
			/// otherwise the field defaults apply.
			/// </summary>
			internal SolidGeometryOptions(GeometryOptions o) : base(o)
			{
				SolidGeometryOptions temp = o as SolidGeometryOptions;
				if (temp != null)
				{
					UseCurves = temp.UseCurves;
					UseSurfaces = temp.UseSurfaces;
					SampleSpacing = temp.SampleSpacing;
					MaxSegments = temp.MaxSegments;
				}
			}
			/// <summary>
			/// Uses the parameterless base constructor and sets values through properties.
			/// Tolerance is set before DeviationTolerance, and the deviation getter still clamps to
			/// the tolerance. ShortLineLength keeps its zero default here.
			/// </summary>
			internal SolidGeometryOptions(double tolerance, double angTol, double deviationTolerance, double sampleSpacing)
			{
				Tolerance = tolerance;
				AngleTolerance = angTol;
				DeviationTolerance = deviationTolerance;
				SampleSpacing = sampleSpacing;
			}
			internal override GeometryOptions CloneOptions() { return new SolidGeometryOptions(this); }
		}
		/// <summary>
		/// Settings for converting Rhino geometry into IFC items: meshing parameters, feature
		/// detection and mesh handling.
		/// </summary>
		public class GeometryToIfcOptions : GeometryOptions
		{
			private Rhino.Geometry.MeshingParameters mMeshingParameters = null;
			private bool mDetectVoidingFeatures = true, mDetectExtrusions = true, mGenerateSweptSolids = true, mOptimizeMesh = true, MergeMeshCoPlanarFaces_ = false;
			private bool mTriangulateNonPlanarQuads = true, mTriangulateAllFaces = true;
			private double mMeshOptimumEdgeLength = double.NaN;
			private bool mExportCurves = false, mExportText = false, mIsReferenceModelView = false, mDetectToleranceBasedOnEdgeLength = false;

			internal GeometryToIfcOptions() { }
			public GeometryToIfcOptions(double deviationTolerance, double tolerance, double angTolerance, ModelView modelView) : base(deviationTolerance, tolerance, angTolerance)
			{
				ApplyModelView(modelView);
			}
			/// <summary>
			/// Without a database, fixed tolerances and the Ifc4NotAssigned model view are used.
			/// </summary>
			public GeometryToIfcOptions(double deviationTolerance, DatabaseIfc db) : this(deviationTolerance, db == null ? 0.000001 : db.Tolerance, db == null ? 0.0017453292519943296 : db.ToleranceAngleRadians, db == null ? ModelView.Ifc4NotAssigned : db.ModelView) { }
			/// <summary>
			/// The model view is applied only when a database is given.
			/// </summary>
			public GeometryToIfcOptions(double deviationTolerance, MeshingParameters meshingParameters, DatabaseIfc db) : base(deviationTolerance, db == null ? 0.000001 : db.Tolerance, db == null ? 0.0017453292519943296 : db.ToleranceAngleRadians)
			{
				MeshingParameters = meshingParameters;
				if (db != null)
					ApplyModelView(db.ModelView);
			}
			/// <summary>
			/// Copies the settings below; OptimizeMesh is not among them, so a copy has it at its
			/// default of true.
			/// </summary>
			public GeometryToIfcOptions(GeometryToIfcOptions options) : base(options)
			{
				MeshingParameters = options.MeshingParameters;
				DetectVoidingFeatures = options.DetectVoidingFeatures;
				DetectExtrusions = options.DetectExtrusions;
				GenerateSweptSolids = options.GenerateSweptSolids;
				MergeMeshCoPlanarFaces = options.MergeMeshCoPlanarFaces;
				TriangulateNonPlanarQuads = options.TriangulateNonPlanarQuads;
				TriangulateAllFaces = options.TriangulateAllFaces;
				MeshTargetEdgeLength = options.MeshTargetEdgeLength;
				ExportCurves = options.ExportCurves;
				ExportText = options.ExportText;
				IsReferenceModelView = options.IsReferenceModelView;
				DetectToleranceBasedOnEdgeLength = options.DetectToleranceBasedOnEdgeLength;
			}
			public Rhino.Geometry.MeshingParameters MeshingParameters { get { return mMeshingParameters; } set { mMeshingParameters = value; } }
			public bool DetectVoidingFeatures { get { return mDetectVoidingFeatures; } set { mDetectVoidingFeatures = value; } }
			public bool DetectExtrusions { get { return mDetectExtrusions; } set { mDetectExtrusions = value; } }
			public bool GenerateSweptSolids { get { return mGenerateSweptSolids; } set { mGenerateSweptSolids = value; } }
			public bool MergeMeshCoPlanarFaces { get { return MergeMeshCoPlanarFaces_; } set { MergeMeshCoPlanarFaces_ = value; } }
			public bool OptimizeMesh { get { return mOptimizeMesh; } set { mOptimizeMesh = value; } }
			public bool TriangulateNonPlanarQuads { get { return mTriangulateNonPlanarQuads; } set { mTriangulateNonPlanarQuads = value; } }
			public bool TriangulateAllFaces { get { return mTriangulateAllFaces; } set { mTriangulateAllFaces = value; } }
			public double MeshTargetEdgeLength { get { return mMeshOptimumEdgeLength; } set { mMeshOptimumEdgeLength = value; } }
			public bool ExportCurves { get { return mExportCurves; } set { mExportCurves = value; } }
			public bool ExportText { get { return mExportText; } set { mExportText = value; } }
			public bool IsReferenceModelView { get { return mIsReferenceModelView; } set { mIsReferenceModelView = value; } }
			public bool DetectToleranceBasedOnEdgeLength { get { return mDetectToleranceBasedOnEdgeLength; } set { mDetectToleranceBasedOnEdgeLength = value; } }

			/// <summary>
			/// ApplyModelView can only turn GenerateAdvancedBreps off: it stays on only for
			/// Ifc4DesignTransfer and is never switched on here. The constructors call this while
			/// the flag still holds its false default, so it stays false there.
			/// IsReferenceModelView is always reset from the view.
			/// </summary>
			internal void ApplyModelView(ModelView modelView)
			{
				if (GenerateAdvancedBreps)
					GenerateAdvancedBreps = modelView == ModelView.Ifc4DesignTransfer;
				IsReferenceModelView = modelView == ModelView.Ifc4Reference;
			}
			internal override GeometryOptions CloneOptions() { return new GeometryToIfcOptions(this); }
		}
		#region special Meshes
		/// <summary>
		/// Moves coordinates in place with one matrix and records each point or point list by STEP
		/// id. A point shared by several items is moved only once even if reached through each of
		/// them.
		/// </summary>
		internal class PointTransformer
		{
			private Dictionary<int, IfcCartesianPoint> cps = new Dictionary<int, IfcCartesianPoint>();
			private Dictionary<int, IfcCartesianPointList> cpls = new Dictionary<int, IfcCartesianPointList>();
			internal Transform TransformMatrix = Transform.Identity;
			internal PointTransformer(Transform transform) { TransformMatrix = transform; }
			/// <summary>
			/// A point already handled is skipped. A point whose transformed location is within the
			/// database tolerance of its old one is recorded but not rewritten. A 2D point keeps
			/// only the transformed X and Y.
			/// </summary>
			internal void TransformPoint(IfcCartesianPoint cp) 
			{ 
				if (cps.ContainsKey(cp.StepId))
					return;
				Point3d pt = cp.Location;
				while (true)
				{
					pt.Transform(TransformMatrix);
					if(pt.DistanceTo(cp.Location) > cp.Database.Tolerance)
					{
						if (cp.Is2D)
							cp.Location2D = new Point2d(pt.X, pt.Y);
						else
							cp.Location3D = pt;
					}
					break;
				}
				cps[cp.StepId] = cp;
			}
			/// <summary>
			/// The list is recorded before its coordinates are rewritten. Every coordinate is
			/// replaced, with no tolerance check.
			/// </summary>
			internal void TransformPointList(IfcCartesianPointList3D cpl)
			{
				if (cpls.ContainsKey(cpl.StepId))
					return;
				while (true)
				{
					cpls[cpl.StepId] = cpl;
					List<Point3d> pts = cpl.Points();
					List<Tuple<double, double, double>> coords = new List<Tuple<double, double, double>>();
					foreach(Point3d pt in pts)
					{
						Point3d pt2 = pt;
						pt2.Transform(TransformMatrix);
						coords.Add(new Tuple<double, double, double>(pt2.X, pt2.Y, pt2.Z));
					}
					cpl.CoordList.Clear();
					cpl.CoordList.AddRange(coords);
					break;
				}
			}
		}
		#endregion
		#region points
		/// <summary>
		/// A list of loop points with a closure test.
		/// </summary>
		internal class ClosedPointList : List<LoopPoint>
		{
			internal ClosedPointList() { }
			internal ClosedPointList(IEnumerable<LoopPoint> pts) { AddRange(pts); }
			/// <summary>
			/// A point list counts as closed when the last point lies strictly within tol of the
			/// first. The test reads both ends, so the list must not be empty.
			/// </summary>
			internal bool IsClosed(double tol) { return (base[Count - 1].Point3D.DistanceTo(base[0].Point3D) < tol); }
		}
		/// <summary>
		/// Holds either a 2D or a 3D location; the one not given stays Unset, and ToString prints
		/// the 2D form when it is valid.
		/// </summary>
		internal class LoopPoint
		{
			internal Point2d Point2D = Point2d.Unset;
			internal Point3d Point3D = Point3d.Unset;
			internal IfcTessellatedFaceSet.TessellatedFaceBuilder.FaceVertex.Nature PointNature;
			internal LoopPoint(Point3d point) { Point3D = point; }
			internal LoopPoint(Point2d point2D) { Point2D = point2D; }
			public override string ToString() { return (this.Point2D.IsValid ? this.Point2D.X.ToString() + "," + this.Point2D.Y.ToString() : this.Point3D.X.ToString() + "," + this.Point3D.Y.ToString() + "," + this.Point3D.Z.ToString()); }
		}
		#endregion

		#region generate
		/// <summary>
		/// A mapped item is curve-based when every item of its mapped representation is, which
		/// includes an empty representation. A geometric set is curve-based only when each element
		/// is directly an IfcCurve; the set's elements are not checked recursively.
		/// </summary>
		internal bool IsCurveBased()
		{
			if (this is IfcCurve)
				return true;
			else if(this is IfcMappedItem)
			{
				foreach (IfcRepresentationItem ri in (this as IfcMappedItem).MappingSource.MappedRepresentation.Items)
					if (!ri.IsCurveBased())
						return false;
				return true;
			}
			else if(this is IfcGeometricSet)
			{
				foreach (IfcGeometricSetSelect ss in (this as IfcGeometricSet).Elements)
					if (!(ss is IfcCurve))
						return false;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Whether to swap the ends is decided by ln0 alone, and the same swap is applied to all
		/// three lines, so they are assumed to run in the same direction.
		/// </summary>
		private Tuple<Line, Line, Line> adjustToBoundingBoxWidth(Line ln0, Line ln1, Line ln2, BoundingBox bb, AXIS axis, double tol)
		{
			Point3d pt0 = ln0.From, pt0T = ln0.To, pt1 = ln1.From, pt1T = ln1.To, pt2 = ln2.From, pt2T = ln2.To;
			if ((axis == AXIS.Z && ln0.FromZ > ln0.ToZ) || (axis == AXIS.X && ln0.FromX > ln0.ToX) || (axis == AXIS.Y && ln0.FromY > ln0.ToY)) 
			{
				Point3d temp = pt0;
				pt0 = pt0T;
				pt0T = temp;
				temp = pt1;
				pt1 = pt1T;
				pt1T = temp;
				temp = pt2;
				pt2 = pt2T;
				pt2T = temp;
			}
			if(axis == AXIS.Z)
			{
				double d1 = bb.Min.Z, d2 = bb.Max.Z;
				Plane pln = new Plane(bb.Min, Vector3d.XAxis, Vector3d.YAxis);
				double crvT;
				if (pt0.Z < d1 && Intersection.LinePlane(ln0, pln, out crvT))
					pt0 = ln0.PointAt(crvT);
				if (pt1.Z < d1 && Intersection.LinePlane(ln1, pln, out crvT))
					pt1 = ln0.PointAt(crvT);
				if (pt2.Z < d1 && Intersection.LinePlane(ln2, pln, out crvT))
					pt2 = ln2.PointAt(crvT);
				pln = new Plane(bb.Max, Vector3d.XAxis, Vector3d.YAxis);
				if (pt0T.Z > d2 && Intersection.LinePlane(ln0, pln, out crvT))
					pt0T = ln0.PointAt(crvT);
				if (pt1T.Z > d2 && Intersection.LinePlane(ln1, pln, out crvT))
					pt1T = ln0.PointAt(crvT);
				if (pt2T.Z > d2 && Intersection.LinePlane(ln2, pln, out crvT))
					pt2T = ln0.PointAt(crvT);
			}
			else if(axis == AXIS.X)
			{
				double d1 = bb.Min.X, d2 = bb.Max.X;
				Plane pln = new Plane(bb.Min, Vector3d.YAxis, Vector3d.ZAxis);
				double crvT;
				if (pt0.X < d1 && Intersection.LinePlane(ln0, pln, out crvT))
					pt0 = ln0.PointAt(crvT);
				if (pt1.X < d1 && Intersection.LinePlane(ln1, pln, out crvT))
					pt1 = ln0.PointAt(crvT);
				if (pt2.X < d1 && Intersection.LinePlane(ln2, pln, out crvT))
					pt2 = ln2.PointAt(crvT);
				pln = new Plane(bb.Max, Vector3d.YAxis, Vector3d.ZAxis);
				if (pt0T.X > d2 && Intersection.LinePlane(ln0, pln, out crvT))
					pt0T = ln0.PointAt(crvT);
				if (pt1T.X > d2 && Intersection.LinePlane(ln1, pln, out crvT))
					pt1T = ln0.PointAt(crvT);
				if (pt2T.X > d2 && Intersection.LinePlane(ln2, pln, out crvT))
					pt2T = ln0.PointAt(crvT);
			}
			else
			{
				double d1 = bb.Min.Y, d2 = bb.Max.Y;
				Plane pln = new Plane(bb.Min, Vector3d.XAxis, Vector3d.ZAxis);
				double crvT;
				if (pt0.Y < d1 && Intersection.LinePlane(ln0, pln, out crvT))
					pt0 = ln0.PointAt(crvT);
				if (pt1.Y < d1 && Intersection.LinePlane(ln1, pln, out crvT))
					pt1 = ln0.PointAt(crvT);
				if (pt2.Y < d1 && Intersection.LinePlane(ln2, pln, out crvT))
					pt2 = ln2.PointAt(crvT);
				pln = new Plane(bb.Max, Vector3d.YAxis, Vector3d.ZAxis);
				if (pt0T.Y > d2 && Intersection.LinePlane(ln0, pln, out crvT))
					pt0T = ln0.PointAt(crvT);
				if (pt1T.Y > d2 && Intersection.LinePlane(ln1, pln, out crvT))
					pt1T = ln0.PointAt(crvT);
				if (pt2T.Y > d2 && Intersection.LinePlane(ln2, pln, out crvT))
					pt2T = ln0.PointAt(crvT);
			}
			return new Tuple<Line, Line, Line>(new Line(pt0, pt0T), new Line(pt1, pt1T), new Line(pt2, pt2T));
		}
		/// <summary>
		/// Returns true when both lines, at both ends and within tol, lie on one face of the box
		/// normal to one of the two axes other than `axis`. Example: for Z, the X faces are
		/// checked, then the Y faces.
		/// </summary>
		private bool compare2D(Line ln0, Line ln1, BoundingBox bb, AXIS axis, double tol)
		{
			if (axis == AXIS.Z || axis == AXIS.Y)
			{
				double min = bb.Min.X, max = bb.Max.X;
				if (Math.Abs(min - ln0.FromX) < tol && Math.Abs(min - ln0.ToX) < tol && Math.Abs(min - ln1.FromX) < tol && Math.Abs(min - ln1.ToX) < tol)
					return true;
				else if (Math.Abs(max - ln0.FromX) < tol && Math.Abs(max - ln0.ToX) < tol && Math.Abs(max - ln1.FromX) < tol && Math.Abs(max - ln1.ToX) < tol)
					return true;
			}
			if (axis == AXIS.Z || axis == AXIS.X)
			{
				double min = bb.Min.Y, max = bb.Max.Y;
				if (Math.Abs(min - ln0.FromY) < tol && Math.Abs(min - ln0.ToY) < tol && Math.Abs(min - ln1.FromY) < tol && Math.Abs(min - ln1.ToY) < tol)
					return true;
				else if (Math.Abs(max - ln0.FromY) < tol && Math.Abs(max - ln0.ToY) < tol && Math.Abs(max - ln1.FromY) < tol && Math.Abs(max - ln1.ToY) < tol)
					return true;
			}
			if (axis == AXIS.X || axis == AXIS.Y)
			{
				double min = bb.Min.Z, max = bb.Max.Z;
				if (Math.Abs(min - ln0.FromZ) < tol && Math.Abs(min - ln0.ToZ) < tol && Math.Abs(min - ln1.FromZ) < tol && Math.Abs(min - ln1.ToZ) < tol)
					return true;
				else if (Math.Abs(max - ln0.FromZ) < tol && Math.Abs(max - ln0.ToZ) < tol && Math.Abs(max - ln1.FromZ) < tol && Math.Abs(max - ln1.ToZ) < tol)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Builds, in the placement's frame, the brep this item contributes as a cutting tool
		/// against `outer`. It sets ext and returns true on success. A false result means there is
		/// no tool, for example when the item's box does not overlap the outer box. Extrusions
		/// parallel to Z get a tool lengthened and widened past the outer solid, so the boolean
		/// does not meet coincident faces.
		/// </summary>
		internal bool TryGetBrep(Plane placement, Brep[] outer, GeometryGenerateOptions options, IfcProduct.GeometryCache lib, ref Brep ext)
		{
			if (this is IfcMappedItem)
			{
				IfcMappedItem mi = (this as IfcMappedItem);
				IfcShapeModel sm = mi.MappingSource.MappedRepresentation;
				Transform s = mi.MappingTarget.Transform() * mi.MappingSource.MappingOrigin.Transform();
				// The mapped case applies only when the combined mapping is affine and the mapped
				// representation holds exactly one item; that item is then tried with the mapped
				// placement.
				if (!s.IsAffine || sm.Items.Count != 1)
					return false;
				Plane pln = placement;
				pln.Transform(s);
				return sm.Items.First<IfcRepresentationItem>().TryGetBrep(pln, outer, options, lib, ref ext);
			}
			// Earlier output is discarded, so ext holds a result only when this call succeeds.
			ext = null;
			double tol = options.Tolerance, devTol = options.DeviationTolerance;
			Plane plane = placement;

			if(this is IfcExtrudedAreaSolid)
			{
				IfcExtrudedAreaSolid es = this as IfcExtrudedAreaSolid;
				Plane placementEx = options.UseAlternateSweptPlane ? es.getLinearPlacement() : es.getLinearPlacementWithoutPosition();

				Transform tr = Transform.ChangeBasis(placement, Plane.WorldXY);
				plane = placementEx;
				plane.Transform(tr);
				Vector3d vect = es.GetExtrusionVector();
				double depth = vect.Length;
				// Rhino's IsParallelTo gives 1 for same direction, -1 for opposite and 0
				// otherwise. With 0, the extruded solid goes to the generic path below. With -1,
				// the base plane is moved to the far end so the extrusion can run along +Z.
				int dir = vect.IsParallelTo(Vector3d.ZAxis, options.AngleTolerance);
				if(dir != 0)
				{
					Plane basePlane = plane;
					if (dir == -1)
						basePlane = new Plane(plane.Origin - plane.ZAxis * depth, plane.XAxis, plane.YAxis);
					BoundingBox bb = outer[0].GetBoundingBox(basePlane);
					for (int a = 1; a < outer.Length; a++)
						bb.Union(outer[a].GetBoundingBox(basePlane));
					// Worked example: depth 2 gives an offset of 0.2. If the outer body's bottom
					// is not below the base plane, the base drops by 0.2 and the depth becomes
					// 2.2. If its top does not exceed the extrusion's Z, the depth grows to 2.4.
					double offset = vect.Length / 10;
					if (bb.Min.Z + devTol > 0)
					{ //EXTEND IFCEXTRUDEDSOLID BELOW PLACEMENT PLANE
						basePlane.Origin -= offset * basePlane.ZAxis;
						depth += offset;
					}
					if(bb.Max.Z - devTol < vect.Z)
					{//EXTEND IFCEXTRUDEDSOLID TO ADD DEPTH FOR INTERSECTION
						depth += offset;
					}
					List<Curve> crvs = es.SweptArea.GetCurves(options, lib);
					Polyline pl;
					// The profile polyline is closed first, by snapping a near-coincident last
					// point or by appending the start. Its shortest segment longer than devTol
					// sets offset3 as the larger of twice devTol and a tenth of that length.
					// Example: segments 1, 0.5, 1, 0.5 give offset3 0.05 when devTol is small.
					if (crvs.Count > 0 && crvs[0].TryGetPolyline(out pl)) //CHECK TO FIX ISSUES WITH INTERSECTION...
					{
						if(!pl.IsClosed)
						{
							if (pl.Last.DistanceTo(pl[0]) < devTol)
								pl[pl.Count - 1] = pl[0];
							else
								pl.Add(pl[0]);
							crvs[0] = new PolylineCurve(pl);
						}
						double tolerance = pl.Length;
						for (int a = 1; a < pl.Count; a++)
						{
							Point3d pt = pl[a];
							double t2 = pt.DistanceTo(pl[a - 1]);
							if (t2 < tolerance && t2 > devTol)
								tolerance = t2;
						}
						double offset3 = Math.Max(devTol * 2, tolerance / 10);
						// A closed polyline of four points is a triangle. If two of its edges,
						// swept along the extrusion, lie on the same face of the outer box, the
						// triangle is scaled by 1.1 from the third corner, pushing that edge past
						// the face. Example: corners (0,0), (1,0), (0,1) scaled from (0,0) become
						// (0,0), (1.1,0), (0,1.1).
						if (pl.Count == 4 && outer.Length == 1)
						{
							Point3d pt1 = pl[0], pt2 = pl[1], pt3 = pl[2];
							Line l1 = new Line(pt1, pt1 + vect), l2 = new Line(pt2, pt2 + vect), l3 = new Line(pt3, pt3 + vect);
							BoundingBox obb = outer[0].GetBoundingBox(true);
							AXIS ax = BasicOpenNurbs.identifyAxis(es.GetAxisLine().UnitTangent);
							Transform tr2 = Transform.ChangeBasis(plane, Plane.WorldXY);
							l1.Transform(tr2);
							l2.Transform(tr2);
							l3.Transform(tr2);
							adjustToBoundingBoxWidth(l1, l2, l3, obb, ax, options.DeviationTolerance);
							if(compare2D(l2, l3, obb, ax, options.DeviationTolerance))
							{
								Vector3d v1 = pt2 - pt1, v2 = pt3 - pt1;
								pt2 = pt1 + 1.1 * v1;
								pt3 = pt1 + 1.1 * v2;
							}
							if(compare2D(l3, l1, obb, ax, options.DeviationTolerance))
							{
								Vector3d v1 = pt3 - pt2, v2 = pt1 - pt2;
								pt3 = pt2 + 1.1 * v1;
								pt1 = pt2 + 1.1 * v2;
							}
							if(compare2D(l1, l2, obb, ax, options.DeviationTolerance))
							{
								Vector3d v1 = pt1 - pt3, v2 = pt2 - pt3;
								pt1 = pt3 + 1.1 * v1;
								pt2 = pt3 + 1.1 * v2;
							}
							pl = new Polyline();
							pl.Add(pt1);
							pl.Add(pt2);
							pl.Add(pt3);
							pl.Add(pt1);
						}
						else 
						{
							if (outer.Length == 1)
							{
								// For each face of the outer solid that is perpendicular to the
								// profile plane, the profile is mapped into the face's plane
								// space. This is used only when no vertex lies in front of that
								// face.
								double min = 0.0017453292519943296;
								IfcBooleanResult.BooleanOperations.BooleanOperand tempy = new IfcBooleanResult.BooleanOperations.BooleanOperand(outer[0], options);
								Transform tr3 = Transform.ChangeBasis(Plane.WorldXY, basePlane);
								foreach (IfcBooleanResult.BooleanOperations.BooleanCutPlane face in tempy.mNormalFaces)
								{
									if (face == null)
										continue;
									Plane pln = face.mPlane;
									if (!pln.IsValid)
										continue;
									pln.Transform(tr3);
									if (!pln.Normal.IsPerpendicularTo(Vector3d.ZAxis, min))
										continue;
									Polyline pl3 = new Polyline();
									BoundingBox bb3 = BoundingBox.Empty;
									for (int a = 0; a < pl.Count - 1; a++)
									{
										Point3d pt = pl[a], pt2;
										pln.RemapToPlaneSpace(pt, out pt2);
										pl3.Add(pt2);
										bb3.Union(pt2);
									}
									Point3d ptx = bb3.Max;
									if (Math.Abs(ptx.Z) >= devTol)
										continue;
									Point3d tempStart = pl3.Last<Point3d>();
									for (int a = 0; a < pl3.Count; a++)
									{
										Point3d pt = pl3[a];
										// An edge whose two ends both lie on the face is pushed
										// outward: its start moves forward along the preceding
										// edge by offset, and its end moves back along the
										// following edge. The closing vertex is kept equal to the
										// first.
										if (Math.Abs(tempStart.Z) < devTol && Math.Abs(pt.Z) < devTol)
										{
											int previous = (a == 0 ? pl.Count - 1 : a - 1);
											Line line1 = new Line(pl[(a == 0 ? pl.Count - 2 : a == 1 ? pl.Count - 1 : a - 2)], pl[previous]);
											Line line2 = new Line(pl[a], pl[(a + 1 == pl3.Count ? 0 : a + 1)]);
											Point3d pt2b = line1.To + line1.UnitTangent * offset, pt3 = line2.From - line2.UnitTangent * offset;
											pl[a] = pt3;
											pl[previous] = pt2b;
											if (previous == 0)
												pl[pl.Count - 1] = pt2b;
											else if (a == 0)
												pl[pl.Count - 1] = pt3;
										}
										tempStart = pt;
									}
								}
							}
							// Edges parallel to the X or Y axis that lie on the bounding box's min
							// or max side are shifted outward by offset3. Their ends are then
							// recomputed by intersecting the shifted line with the neighbouring
							// edges, and the closing point is kept equal to the first.
							Point3d ln1pt = pl[0];
							Line ln1 = new Line(pl[pl.Count - 2], pl[pl.Count - 1]);
							for (int a = 1; a < pl.Count; a++)
							{
								Line ln2Orig = (a == pl.Count - 1 ? new Line(pl[0], pl[1]) : new Line(pl[a], pl[a + 1])), ln3 = new Line(pl[a - 1], pl[a]);
								double c1 = 0, c1t = 0;
								Point3d pt2 = pl[a];
								if (Math.Abs(pt2.Y - ln1pt.Y) < tol)   //TOP
								{
									if (Math.Abs(pt2.Y - bb.Min.Y) < tol)
									{
										ln3 = new Line(new Point3d(ln1pt.X, ln1pt.Y - offset3, ln1pt.Z), new Point3d(pt2.X, pt2.Y - offset3, pt2.Z));
										if (Intersection.LineLine(ln1, ln3, out c1, out c1t, tol, false))
											pl[a - 1] = ln3.PointAt(c1t);
										if (Intersection.LineLine(ln3, ln2Orig, out c1, out c1t, tol, false))
											pt2 = pl[a] = ln3.PointAt(c1);
									}
									else if (Math.Abs(pt2.Y - bb.Max.Y) < tol)
									{
										ln3 = new Line(new Point3d(ln1pt.X, ln1pt.Y + offset3, ln1pt.Z), new Point3d(pt2.X, pt2.Y + offset3, pt2.Z));
										if (Intersection.LineLine(ln1, ln3, out c1, out c1t, tol, false))
											pl[a - 1] = ln3.PointAt(c1t);
										if (Intersection.LineLine(ln3, ln2Orig, out c1, out c1t, tol, false))
											pt2 = pl[a] = ln3.PointAt(c1);
									}
								}
								else if (Math.Abs(pt2.X - ln1pt.X) < tol)
								{
									if (Math.Abs(pt2.X - bb.Min.X) < tol)
									{
										ln3 = new Line(new Point3d(ln1pt.X - offset3, ln1pt.Y, ln1pt.Z), new Point3d(pt2.X - offset3, pt2.Y, pt2.Z));
										if (Intersection.LineLine(ln1, ln3, out c1, out c1t, tol, false))
											pl[a - 1] = ln3.PointAt(c1t);
										if (Intersection.LineLine(ln3, ln2Orig, out c1, out c1t, tol, false))
											pt2 = pl[a] = ln3.PointAt(c1);
									}
									else if (Math.Abs(pt2.X - bb.Max.X) < tol)
									{
										ln3 = new Line(new Point3d(ln1pt.X + offset3, ln1pt.Y, ln1pt.Z), new Point3d(pt2.X + offset3, pt2.Y, pt2.Z));
										if (Intersection.LineLine(ln1, ln3, out c1, out c1t, tol, false))
											pl[a - 1] = ln3.PointAt(c1t);
										if (Intersection.LineLine(ln3, ln2Orig, out c1, out c1t, tol, false))
											pt2 = pl[a] = ln3.PointAt(c1);
									}
								}
								if (a == 1)
									pl[pl.Count - 1] = pl[0];
								else if (a == pl.Count - 1)
									pl[0] = pl[pl.Count - 1];
								ln1pt = pt2;
								ln1 = ln3;
							}
						}
						crvs[0] = new PolylineCurve(pl);
					}
					// The extrusion is built along +Z from the origin with the final depth, then
					// placed using basePlane. Extra profile curves become holes. If ToBrep fails,
					// the generic path below is tried.
					Extrusion extrusion = new Extrusion();
					vect.Unitize();
					Point3d bottom = Point3d.Origin + new Vector3d(0, 0, depth);
					extrusion.SetPathAndUp(Point3d.Origin, bottom, Vector3d.YAxis);

					extrusion.SetOuterProfile(crvs[0], true);
					for (int i = 1; i < crvs.Count; i++)
						extrusion.AddInnerProfile(crvs[i]);
					extrusion.Transform(Transform.ChangeBasis(basePlane, Plane.WorldXY));
					ext = extrusion.ToBrep();
					if(ext != null)
					{
						ext.Faces.SplitKinkyFaces();
						return true;
					}
				}
			}
			else if(this is IfcFacetedBrep)
			{
				IfcFacetedBrep fb = (this as IfcFacetedBrep);
				// A faceted brep whose outer shell can be read as an extrusion is rebuilt as an
				// extruded area solid and retried. That new entity is created in this item's
				// database.
				Extrusion b = fb.Outer.extrude();
				if(b != null && b.IsValid)
				{
					IfcExtrudedAreaSolid es = IfcExtrudedAreaSolid.CreateFromExtrusion(Database, b, new GeometryToIfcOptions(tol, Database), Guid.Empty, new List<int>(), null) as IfcExtrudedAreaSolid;
					if (es != null)
						return es.TryGetBrep(placement, outer, options, lib, ref ext);
				}
			}
			GeometryBase geo = GetBrepGeometry(options, lib);
			if (geo == null)
				return false;
			Transform changeToWXY = Transform.ChangeBasis(placement, Plane.WorldXY);
			if (!changeToWXY.IsIdentity)
				geo.Transform(changeToWXY);
			BoundingBox bb0 = geo.GetBoundingBox(true), bb1 = outer[0].GetBoundingBox(true);
			for (int a = 1; a < outer.Length; a++)
				bb1.Union(outer[a].GetBoundingBox(true));
			// Rejects items whose box does not overlap the outer box by more than tol on every
			// axis. Example: an item whose bottom Z equals the outer top Z is rejected.
			if (bb0.Min.Z > bb1.Max.Z - tol || bb0.Max.Z < bb1.Min.Z + tol || bb0.Min.X > bb1.Max.X - tol || bb0.Max.X < bb1.Min.X + tol || bb0.Min.Y > bb1.Max.Y - tol || bb0.Max.Y < bb1.Min.Y + tol)
				return false;
			// Only brep results become tools; mesh or other geometry makes the call return false.
			Brep b2 = geo as Brep;
			if (b2 != null)
			{
				b2.Faces.SplitKinkyFaces();
				ext = b2;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Splits kinky faces only when the limit is at least 6 and the face count lies strictly
		/// between 6 and the limit. The split is done on a copy, and the copy is returned only if
		/// the split succeeds and it stays valid. Example: with a limit of 100, a 6-face brep is
		/// returned unchanged, while a 20-face brep may be split.
		/// </summary>
		internal static Brep SplitKinkyFacesWithinLimit(Brep brep, IfcRepresentationItem.GeometryOptions options)
		{
			int max = options.SplitKinkyMaximumFaceCount;
			if (max < 6)
				return brep;
			int count = brep.Faces.Count;
			if (count <= 6 || count >= max)
				return brep;
			Brep aa = brep.DuplicateBrep();
			if (aa.Faces.SplitKinkyFaces() && aa.IsValid)
				return aa;
			return brep;
		}
		/// <summary>
		/// Subtracts each item, as a tool from TryGetBrep, from a cleaned copy of the brep. The
		/// results of each step feed the next. Transform t places item t, and identity is used once
		/// the list runs out. A step is kept only if the difference returns at least one brep and
		/// every piece is valid; otherwise the previous pieces stand.
		/// </summary>
		internal static List<Brep> ComputeConnectedBreps(Brep brep, List<IfcRepresentationItem> ries, List<Transform> trans, GeometryGenerateOptions options, IfcProduct.GeometryCache lib)
		{
			if (brep == null)
				return null;
			// The tool options force brep output for connected face sets; the fallback getBrep
			// still uses the caller's options.
			GeometryGenerateOptions options2 = new GeometryGenerateOptions(options);
			options2.ConnectedFaceSetsAsMesh = false;
			// This is the angle tolerance, and five times it is the kink angle used when splitting
			// faces.
			double tol = options.AngleTolerance;
			double linearTol = options.Tolerance;
			Brep start = brep.DuplicateBrep();
			start.Faces.SplitKinkyFaces(5 * tol);
			start.Faces.ShrinkFaces();
			if (start.SolidOrientation == Rhino.Geometry.BrepSolidOrientation.Inward)
				start.Flip();
			Brep[] arr = new Brep[] { start };
			// The boolean tolerance is 2.1 times the model tolerance, for example 0.0021 when the
			// tolerance is 0.001.
			double tolx = 2.1 * linearTol;
			BoundingBox startBox = start.GetBoundingBox(true);
			for (int t = 0; t < ries.Count; t++)
			{
				IfcRepresentationItem ri = ries[t];
				Brep cumul = null;
				Transform transform = t < trans.Count ? trans[t] : Transform.Identity;
				Plane plane = Plane.WorldXY;
				plane.Transform(transform);
				if (!ri.TryGetBrep(plane, arr, options2, lib, ref cumul))
					continue;
				if (cumul == null)
				{
					cumul = ri.getBrep(options, lib);
					if (cumul == null)
					{
						ggBasic.printMessage(StringTable.DecodeString(98009) + ri.ToString());
						continue;
					}
					cumul.Transform(transform);
				}
				// A tool is used only when this containment test between the start box and the
				// tool's box passes; otherwise it is skipped.
				if (!ZenviNia.Geometry.BasicOpenNurbs.contained(startBox, cumul.GetBoundingBox(true), linearTol))
					continue;
				Brep end = cumul.DuplicateBrep();
				if (end.SolidOrientation == Rhino.Geometry.BrepSolidOrientation.Inward)
					end.Flip();
				if (end.Faces.Count < 50)
				{ //prevent issues with difference for high numbers of faces
					end.MergeCoplanarFaces(linearTol);
					end.Faces.SplitKinkyFaces(5 * tol);
				}
				Brep[] arr2 = Brep.CreateBooleanDifference(arr, new Brep[] { end }, tolx);
				if (arr2 == null || arr2.Length == 0)
					continue;
				bool requirement = true;
				for (int b = 0; b < arr2.Length; b++)
				{
					if (!arr2[b].IsValid)
					{
						requirement = false;
						break;
					}
				}
				if (!requirement)
					continue;
				arr = arr2;
			}
			return new List<Brep>(arr);
		}
		/// <summary>
		/// Each piece from the boolean pass is returned as an Extrusion when it can be recognised
		/// as one, and as the brep otherwise.
		/// </summary>
		internal List<GeometryBase> ConvertBrepsToGeometry(Brep brep, List<IfcRepresentationItem> ries, List<Transform> trans, GeometryGenerateOptions options, IfcProduct.GeometryCache lib, ref List<IfcRepresentationItem> ignored)
		{
			List<GeometryBase> rv = new List<GeometryBase>();
			List<Brep> arr2 = ComputeConnectedBreps(brep, ries, trans, options, lib);
			if (arr2 == null || arr2.Count == 0)
				return rv;
			foreach (Brep bb in arr2)
			{
				Extrusion ext2 = ZenviNia.Ifc.IfcExtrudedAreaSolid.ExtrudeBrepWithFaces(bb, options.Tolerance, true, options.DeviationTolerance);
				if (ext2 != null && ext2.IsValid)
					rv.Add(ext2);
				else
					rv.Add(bb);
			}
			return rv;
		}
		/// <summary>
		/// Works on a copy of the attributes, so style and layer changes do not reach the caller's
		/// object.
		/// </summary>
		internal List<Guid> BakeGeometry(IfcObjectDefinition.RhinoFactory factory, ObjectAttributes atts, Transform transform, double scale, IfcObjectDefinition.RhinoGenerateOptions options, bool ignoreLayer) 
		{
			ObjectAttributes atts2 = atts.Duplicate();
			SetAtts(atts2, options, factory, ignoreLayer);
			List<IfcRepresentationItem> ignored = new List<IfcRepresentationItem>();
			return BakeGeometryItems(factory, atts2, transform, scale, options, ref ignored);
		}
		/// <summary>
		/// Takes geometry from the factory cache, or builds it: the two sectioned types use getBrep
		/// directly, others use GenerateGeometry. Each object is transformed, then scaled about the
		/// world origin, before it is added. If the document refuses a brep, generation is repeated
		/// with connected face sets as meshes, and the objects added so far are replaced.
		/// </summary>
		internal virtual List<Guid> BakeGeometryItems(IfcObjectDefinition.RhinoFactory factory, ObjectAttributes atts, Transform transform, double scale, IfcObjectDefinition.RhinoGenerateOptions options, ref List<IfcRepresentationItem> ignored)
		{
			List<GeometryBase> gb = new List<GeometryBase>();
			IfcProduct.GeometryCache lib = factory.mGeometryCache;
			if (lib != null)
				gb = lib.tryToGetGeometry(this);
			if (gb == null || gb.Count == 0)
			{ 
				gb = new List<GeometryBase>();
				IfcSectionedSolidHorizontal ssh = this as IfcSectionedSolidHorizontal;
				if (ssh != null)
				{
					Brep b = ssh.getBrep(options.GeometryOptions, lib);
					if (b != null)
						gb.Add(b);
				}
				else
				{
					IfcSectionedSurface ss = this as IfcSectionedSurface;
					if (ss != null)
					{
						Brep b = ss.getBrep(options.GeometryOptions, lib);
						if (b != null)
							gb.Add(b);
					}
					else
						gb = GenerateGeometry(options.GeometryOptions, lib, ref ignored);
				}
			}
			Rhino.RhinoDoc rd = factory.mDoc;
			List<Guid> rv = new List<Guid>();
			if (gb == null || gb.Count == 0)
				return rv;
			bool gbx = false;
			foreach (GeometryBase gb3 in gb)
			{
				if (gb3 == null)
					continue;
				gb3.Transform(transform);
				gb3.Scale(scale);
				Guid guid = rd.Objects.Add(gb3, atts);
				// A failed add of a non-brep is ignored, and the loop continues.
				if (guid != Guid.Empty)
					rv.Add(guid);
				else if (gb3 is Brep)
				{ gbx = true; break; }
			}
			if (!gbx)
				return rv;
			// The cached entry is dropped, so the mesh regeneration is not answered with the brep
			// result. If regeneration gives nothing, the objects added before the failure stay in
			// the document.
			if (lib != null)
				lib.removeItem(this);
			GeometryGenerateOptions o = new GeometryGenerateOptions(options.GeometryOptions);
			o.ConnectedFaceSetsAsMesh = true;
			gb = GenerateGeometry(o, lib, ref ignored);
			if(gb != null && gb.Count > 0)
			{
				foreach(Guid g in rv)
					rd.Objects.Delete(g, true);
				rv.Clear();
				foreach (GeometryBase gb3 in gb)
				{
					if (gb3 == null)
						continue;
					gb3.Transform(transform);
					gb3.Scale(scale);
					Guid guid = rd.Objects.Add(gb3, atts);
					if (guid != Guid.Empty)
						rv.Add(guid);
				}
			}
			return rv;
		}
		internal virtual List<GeometryBase> GenerateGeometryFromItems(GeometryGenerateOptions options, List<IfcRepresentationItem> items, List<Transform> transforms, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> ignored) { return new List<GeometryBase>(); }
		internal virtual IEnumerable<GeometryBase> EnumerateGeometry(GeometryGenerateOptions options) { return null; }
		internal virtual GeometryBase GetBrepGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return getBrep(options, cache); }
		internal virtual Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		/// <summary>
		/// Returns the cached list when one exists. Otherwise it generates and stores the result,
		/// even when that result is null.
		/// </summary>
		internal virtual List<GeometryBase> GenerateGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> ignored)
		{
			if (cache != null)
			{
				List<GeometryBase> existing = cache.tryToGetGeometry(this);
				if (existing != null)
					return existing;
			}
			List<GeometryBase> result = GenerateItemGeometry(options, cache, ref ignored);
			if (cache != null)
				cache.addGeometry(this, result);
			return result;
		}
		/// <summary>
		/// Wraps a single geometry in a list. If there is none, the item is recorded in ignored and
		/// null is returned.
		/// </summary>
		internal virtual List<GeometryBase> GenerateItemGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> ignored)
		{
			GeometryBase geometry = GetBrepGeometry(options, cache);
			if (geometry != null)
				return new List<GeometryBase>() { geometry };
			ignored.Add(this);
			return null;
		}
		/// <summary>
		/// Quads are tried on a duplicate, using the angle tolerance and a 0.875 ratio, and kept
		/// only if the result is valid. An invalid mesh has its ngons cleared and is rechecked. A
		/// valid mesh loses unused vertices and gets unified normals. A closed inward mesh is
		/// flipped, and it is unwelded at the angle when that is positive. A mesh that stays
		/// invalid is returned as it is.
		/// </summary>
		protected Mesh adjustMesh(Mesh mesh, GeometryGenerateOptions options)
		{
			if (mesh == null)
				return mesh;
			Mesh duplicate = mesh.DuplicateMesh();
			if (duplicate.Faces.ConvertTrianglesToQuads(options.AngleTolerance, 0.875))
			{
				if (duplicate.IsValid)
					mesh = duplicate;
			}
			if (!mesh.IsValid)
				mesh.Ngons.Clear();
			if (mesh.IsValid)
			{
				mesh.Vertices.CullUnused();
				mesh.UnifyNormals();
				if (mesh.IsClosed && mesh.SolidOrientation() == -1)
					mesh.Flip(true, true, true);
				if (options.MeshUnweldAngleRadians > 0)
					mesh.Unweld(options.MeshUnweldAngleRadians, false);
			}
			return mesh;
		}
		internal virtual Mesh GetAdjustedMesh(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Mesh mesh = getMeshWorker(options, cache);
			mesh = adjustMesh(mesh, options);
			return mesh;
		}
		protected virtual Mesh getMeshWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		/// <summary>
		/// Throws only when both the welded and the unwelded attempts return null.
		/// </summary>
		internal Mesh CreateMeshFromFaces(IEnumerable<IfcFace> faces, GeometryGenerateOptions options)
		{
			Mesh mesh = tryCreateMesh(faces, options);
			if (mesh == null)
				throw new Exception(StringTable.DecodeString(97857));
			return mesh;
		}
		/// <summary>
		/// A welded build is tried first. If it is null or invalid, the unwelded build is returned,
		/// valid or not.
		/// </summary>
		private Mesh tryCreateMesh(IEnumerable<IfcFace> faces, GeometryGenerateOptions options)
		{
			Mesh mesh = buildMesh(faces, options, true);
			if (mesh != null && mesh.IsValid)
				return mesh;
			return buildMesh(faces, options, false);
		}
		/// <summary>
		/// The octree is made only for the unwelded build. The index map is shared across faces, so
		/// each face adds its part to the same mesh through addToMesh.
		/// </summary>
		private Mesh buildMesh(IEnumerable<IfcFace> faces, GeometryGenerateOptions options, bool weld)
		{
			double tol = options.Tolerance;
			Mesh mesh = new Mesh();
			NodeOctree octree = null;
			if (!weld)
				octree = new NodeOctree(tol) { kLastLevel = -1 };
			Dictionary<int, int> indices = new Dictionary<int, int>();
			foreach (IfcFace face in faces)
				face.addToMesh(mesh, options, weld, indices, octree);
			mesh = adjustMesh(mesh, options);
			return mesh;
		}
		/// <summary>
		/// The meshing tolerance becomes the deviation tolerance. Render meshes from the brep are
		/// joined into one mesh, and null is returned when there is no brep.
		/// </summary>
		internal Mesh CreateMesh(MeshingParameters meshingParameters)
		{
			GeometryGenerateOptions options = new GeometryGenerateOptions(meshingParameters.Tolerance, Database.Tolerance, Database.ToleranceAngleRadians);
			Brep brep = getBrep(options, null);
			if (brep == null)
				return null;
			return MeshPostProcessor.JoinMeshes(Mesh.CreateFromBrep(brep, meshingParameters));
		}
		public BoundingBox GetBoundingBox(bool accurate)
		{
			return GetBoundingBox(accurate, Database == null ? 0.00001 : Database.Tolerance);
		}
		public bool AreBoundingBoxEdgesSmallerThan(double d)
		{
			return CheckBoundingBoxEdges(d);
		}
		/// <summary>
		/// Every edge of the box must be strictly shorter than length. Example: with length 1, a
		/// diagonal of (0.5, 0.5, 1) fails on Z.
		/// </summary>
		internal virtual bool CheckBoundingBoxEdges(double length)
		{
			BoundingBox bb = GetBoundingBox(false, Database.Tolerance);
			Vector3d diagonal = bb.Diagonal;
			return diagonal.X < length && diagonal.Y < length && diagonal.Z < length;
		}
		/// <summary>
		/// Generates geometry with the database tolerances, no cache and the requested precision,
		/// and unions each piece's box. With no geometry, the empty box is returned.
		/// </summary>
		public virtual BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			BoundingBox bb = BoundingBox.Empty;
			List<IfcRepresentationItem> ignored = new List<IfcRepresentationItem>();
			GeometryGenerateOptions options = new GeometryGenerateOptions(Database.Tolerance, Database.Tolerance, Database.ToleranceAngleRadians);
			options.Precise = accurate;
			List<GeometryBase> geometries = GenerateGeometry(options, null, ref ignored);
			if (geometries != null)
			{
				foreach (GeometryBase geometry in geometries)
					bb.Union(geometry.GetBoundingBox(accurate));
			}
			return bb;
		}
		/// <summary>
		/// Boxes are measured in the given plane; options come from the database.
		/// </summary>
		public virtual BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
		{
			List<IfcRepresentationItem> ignored = new List<IfcRepresentationItem>();
			GeometryGenerateOptions options = new GeometryGenerateOptions(Database);
			options.Precise = accurate;
			List<GeometryBase> geometries = GenerateGeometry(options, null, ref ignored);
			BoundingBox bb = BoundingBox.Empty;
			if (geometries != null && geometries.Count > 0)
			{
				foreach (GeometryBase geometry in geometries)
					bb.Union(geometry.GetBoundingBox(plane));
			}
			return bb;
		}
		/// <summary>
		/// Moves this item's coordinates in place, using the runtime type to choose what to
		/// rewrite. Composite items recurse into their parts with the same transformer, so shared
		/// points move once. Placements are rebuilt as new placement entities. Types not listed
		/// throw NotImplementedException.
		/// </summary>
		internal void TransformGeometry(PointTransformer transformer)
		{
			double angTol = 0.0017453292519943296;
			IfcBooleanClippingResult clippingResult = this as IfcBooleanClippingResult;
			if (clippingResult != null)
			{
				(clippingResult.FirstOperand as IfcRepresentationItem).TransformGeometry(transformer);
				(clippingResult.SecondOperand as IfcRepresentationItem).TransformGeometry(transformer);
				return;
			}
			IfcBoundingBox boundingBox = this as IfcBoundingBox;
			if (boundingBox != null)
			{
				transformer.TransformPoint(boundingBox.Corner);
				return;
			}
			IfcCartesianPoint cartesianPoint = this as IfcCartesianPoint;
			if (cartesianPoint != null)
			{
				transformer.TransformPoint(cartesianPoint);
				return;
			}
			IfcCartesianPointList2D pointList2D = this as IfcCartesianPointList2D;
			if (pointList2D != null)
			{
				// Point lists are rewritten directly, not through the transformer's record; 2D
				// lists are lifted to Z = 0 and keep X and Y.
				List<Tuple<double, double>> coords = new List<Tuple<double, double>>();
				foreach (Tuple<double, double> coord in pointList2D.CoordList)
				{
					Point3d pt = new Point3d(coord.Item1, coord.Item2, 0);
					pt.Transform(transformer.TransformMatrix);
					coords.Add(new Tuple<double, double>(pt.X, pt.Y));
				}
				pointList2D.CoordList.Clear();
				pointList2D.CoordList.AddRange(coords);
				return;
			}
			IfcCartesianPointList3D pointList3D = this as IfcCartesianPointList3D;
			if (pointList3D != null)
			{
				List<Tuple<double, double, double>> coords = new List<Tuple<double, double, double>>();
				foreach (Tuple<double, double, double> coord in pointList3D.CoordList)
				{
					Point3d pt = new Point3d(coord.Item1, coord.Item2, coord.Item3);
					pt.Transform(transformer.TransformMatrix);
					coords.Add(new Tuple<double, double, double>(pt.X, pt.Y, pt.Z));
				}
				pointList3D.CoordList.Clear();
				pointList3D.CoordList.AddRange(coords);
				return;
			}
			// Face-based models move every Cartesian point found by Extract, each at most once
			// through the transformer.
			if (this is IfcConnectedFaceSet || this is IfcFaceBasedSurfaceModel || this is IfcShellBasedSurfaceModel)
			{
				foreach (IfcCartesianPoint point in this.Extract<IfcCartesianPoint>())
					transformer.TransformPoint(point);
				return;
			}
			IfcExtrudedAreaSolid extrudedAreaSolid = this as IfcExtrudedAreaSolid;
			if (extrudedAreaSolid != null)
			{
				Transform transform = transformer.TransformMatrix;
				Transform residual = Transform.Unset;
				IfcAxis2Placement3D position = extrudedAreaSolid.Position;
				// The position plane absorbs what it can of the transform, and the residual
				// returned with it is applied to the profile. Without a position, the whole
				// transform goes to the profile; with an invalid residual, the profile is left
				// alone.
				if (position != null)
				{
					Plane plane = BasicOpenNurbs.transformPlane(position.Plane(), transformer.TransformMatrix, angTol, out residual);
					extrudedAreaSolid.Position = new IfcAxis2Placement3D(Database, plane);
					transform = residual.IsValid ? residual : Transform.Unset;
				}
				if (transform.IsValid)
				{
					PointTransformer profileTransformer = new PointTransformer(transform);
					IfcProfileDef profile = extrudedAreaSolid.SweptArea;
					// A profile used by more than one swept solid is duplicated first, so the
					// other solids keep their shape.
					if (profile.mSweptSolids.Count > 1)
						extrudedAreaSolid.SweptArea = profile = Database.Factory.ForcedDuplicate(profile, new DuplicateOptions(Database.Tolerance), Guid.NewGuid().ToString()) as IfcProfileDef;
					IfcParameterizedProfileDef parameterizedProfile = profile as IfcParameterizedProfileDef;
					if (parameterizedProfile != null)
					{
						IfcAxis2Placement2D profilePosition = parameterizedProfile.Position;
						if (profilePosition != null)
						{
							// For parameterized profiles, only the 2D position changes; its
							// residual is not used further.
							Transform profileResidual = Transform.Unset;
							Plane profilePlane = BasicOpenNurbs.transformPlane(profilePosition.Plane(), transform, angTol, out profileResidual);
							parameterizedProfile.Position = new IfcAxis2Placement2D(Database, new Point2d(profilePlane.Origin.X, profilePlane.Origin.Y), new Vector2d(profilePlane.XAxis.X, profilePlane.XAxis.Y));
						}
					}
					else
					{
						IfcArbitraryClosedProfileDef arbitraryProfile = profile as IfcArbitraryClosedProfileDef;
						if (arbitraryProfile != null)
						{
							arbitraryProfile.OuterCurve.TransformGeometry(profileTransformer);
							IfcArbitraryProfileDefWithVoids profileWithVoids = arbitraryProfile as IfcArbitraryProfileDefWithVoids;
							if (profileWithVoids != null)
							{
								foreach (IfcCurve curve in profileWithVoids.InnerCurves)
									curve.TransformGeometry(profileTransformer);
							}
						}
						else
							throw new NotImplementedException(StringTable.DecodeString(95867) + profile.ToString());
					}
				}
				return;
			}
			IfcGeometricSet geometricSet = this as IfcGeometricSet;
			if (geometricSet != null)
			{
				foreach (IfcGeometricSetSelect element in geometricSet.Elements)
					(element as IfcRepresentationItem).TransformGeometry(transformer);
				return;
			}
			IfcHalfSpaceSolid halfSpaceSolid = this as IfcHalfSpaceSolid;
			if (halfSpaceSolid != null)
			{
				halfSpaceSolid.BaseSurface.TransformGeometry(transformer);
				return;
			}
			IfcBooleanResult booleanResult = this as IfcBooleanResult;
			if (booleanResult != null)
			{
				(booleanResult.FirstOperand as IfcRepresentationItem).TransformGeometry(transformer);
				(booleanResult.SecondOperand as IfcRepresentationItem).TransformGeometry(transformer);
				return;
			}
			IfcIndexedPolyCurve indexedPolyCurve = this as IfcIndexedPolyCurve;
			if (indexedPolyCurve != null)
			{
				indexedPolyCurve.Points.TransformGeometry(transformer);
				return;
			}
			IfcManifoldSolidBrep manifoldSolidBrep = this as IfcManifoldSolidBrep;
			if (manifoldSolidBrep != null)
			{
				manifoldSolidBrep.Outer.TransformGeometry(transformer);
				return;
			}
			IfcSweptDiskSolid sweptDiskSolid = this as IfcSweptDiskSolid;
			if (sweptDiskSolid != null)
			{
				sweptDiskSolid.Directrix.TransformGeometry(transformer);
				return;
			}
			IfcMappedItem mappedItem = this as IfcMappedItem;
			if (mappedItem != null)
			{
				// The new target combines the transformer matrix with the existing target, so the
				// mapped geometry itself is not changed.
				Transform mappedTransform = transformer.TransformMatrix;
				IfcCartesianTransformationOperator target = mappedItem.MappingTarget;
				if (target != null)
					mappedTransform *= target.Transform();
				mappedItem.MappingTarget = IfcCartesianTransformationOperator3D.construct(Database, mappedTransform, new List<int>());
				return;
			}
			IfcPlane ifcPlane = this as IfcPlane;
			if (ifcPlane != null)
			{
				Transform planeResidual;
				Plane plane = BasicOpenNurbs.transformPlane(ifcPlane.Position.Plane(), transformer.TransformMatrix, angTol, out planeResidual);
				ifcPlane.Position = new IfcAxis2Placement3D(Database, plane);
				return;
			}
			IfcPolyline polyline = this as IfcPolyline;
			if (polyline != null)
			{
				foreach (IfcCartesianPoint point in polyline.Points)
					transformer.TransformPoint(point);
				return;
			}
			IfcCompositeCurve compositeCurve = this as IfcCompositeCurve;
			if (compositeCurve != null)
			{
				foreach (IfcSegment segment in compositeCurve.Segments)
					segment.TransformGeometry(transformer);
				return;
			}
			IfcCompositeCurveSegment compositeCurveSegment = this as IfcCompositeCurveSegment;
			if (compositeCurveSegment != null)
			{
				compositeCurveSegment.ParentCurve.TransformGeometry(transformer);
				return;
			}
			IfcTessellatedFaceSet tessellatedFaceSet = this as IfcTessellatedFaceSet;
			if (tessellatedFaceSet != null)
			{
				tessellatedFaceSet.Coordinates.TransformGeometry(transformer);
				return;
			}
			IfcConic conic = this as IfcConic;
			if (conic != null)
			{
				Transform conicResidual;
				Plane plane = BasicOpenNurbs.transformPlane(conic.Position.Plane(), transformer.TransformMatrix, angTol, out conicResidual);
				conic.Position = new IfcAxis2Placement3D(Database, plane);
				return;
			}
			IfcLine ifcLine = this as IfcLine;
			if (ifcLine != null)
			{
				Line line = ifcLine.Line();
				line.Transform(transformer.TransformMatrix);
				ifcLine.Pnt = new IfcCartesianPoint(Database, line.From);
				ifcLine.mDir = new IfcVector(Database, line.To - line.From);
				return;
			}
			IfcTrimmedCurve trimmedCurve = this as IfcTrimmedCurve;
			if (trimmedCurve != null)
			{
				Arc arc;
				IfcTrimmingSelect trim;
				// A trimmed curve that is an arc is rebuilt from the transformed arc. Its trim
				// parameters and sense are copied from a temporary trimmed curve, which is then
				// disposed. Other trimmed curves move their trim points and basis curve.
				if (trimmedCurve.tryGetArc(out arc, Database.Tolerance))
				{
					Arc transformedArc = new Arc(new Circle(arc.Plane, arc.Radius), arc.AngleDomain);
					transformedArc.Transform(transformer.TransformMatrix);
					bool senseAgreement = trimmedCurve.GetSenseAgreement();
					IfcTrimmedCurve created = new IfcTrimmedCurve(Database, transformedArc, senseAgreement);
					trimmedCurve.mTrim1.ParameterValue = created.Trim1.ParameterValue;
					trimmedCurve.mTrim2.ParameterValue = created.Trim2.ParameterValue;
					trimmedCurve.SenseAgreement = created.SenseAgreement;
					trim = trimmedCurve.Trim1;
					if (trim.CartesianPoint != null)
						trim.CartesianPoint.TransformGeometry(transformer);
					trim = trimmedCurve.Trim2;
					if (trim.CartesianPoint != null)
						trim.CartesianPoint.TransformGeometry(transformer);
					trimmedCurve.BasisCurve = created.BasisCurve;
					created.Dispose(false);
					return;
				}
				trim = trimmedCurve.Trim1;
				if (trim.CartesianPoint != null)
					trim.CartesianPoint.TransformGeometry(transformer);
				trim = trimmedCurve.Trim2;
				if (trim.CartesianPoint != null)
					trim.CartesianPoint.TransformGeometry(transformer);
				trimmedCurve.BasisCurve.TransformGeometry(transformer);
				return;
			}
			IfcTextLiteralWithExtent textLiteral = this as IfcTextLiteralWithExtent;
			if (textLiteral != null)
			{
				IfcAxis2Placement placement = textLiteral.Placement;
				Transform textResidual;
				// A missing placement is passed as Plane.Unset.
				Plane plane = BasicOpenNurbs.transformPlane(placement == null ? Plane.Unset : placement.Plane(), transformer.TransformMatrix, angTol, out textResidual);
				textLiteral.Placement = new IfcAxis2Placement3D(Database, plane);
				return;
			}
			IfcAnnotationFillArea fillArea = this as IfcAnnotationFillArea;
			if (fillArea != null)
			{
				fillArea.OuterBoundary.TransformGeometry(transformer);
				foreach (IfcCurve curve in fillArea.mInnerBoundaries)
					curve.TransformGeometry(transformer);
				return;
			}
			throw new NotImplementedException(StringTable.DecodeString(96156) + StepClassName + StringTable.DecodeString(96213));
		}
		/// <summary>
		/// A mapped item with exactly one mapped item uses that item's line, moved by the mapping
		/// target; otherwise the bounding box decides. The line runs through the box centre along
		/// its longest axis. Ties go to Y, except when X exceeds Y. Example: diagonal (2,5,1) gives
		/// a line along Y from centre -2.5 to centre +2.5. An invalid box gives Line.Unset.
		/// </summary>
		internal Line GetRepresentativeLine()
		{
			IfcMappedItem mappedItem = this as IfcMappedItem;
			if (mappedItem != null)
			{
				IfcShapeModel shapeModel = mappedItem.MappingSource.MappedRepresentation;
				if (shapeModel.Items.Count != 1)
					return Line.Unset;
				Line line = shapeModel.Items.First<IfcRepresentationItem>().GetRepresentativeLine();
				if (line.IsValid)
				{
					line.Transform(mappedItem.MappingTarget.Transform());
					return line;
				}
			}
			BoundingBox bb = GetBoundingBox(true);
			if (!bb.IsValid)
				return Line.Unset;
			Point3d center = bb.Center;
			Vector3d diagonal = bb.Diagonal;
			double x = diagonal.X, y = diagonal.Y, z = diagonal.Z;
			Vector3d half = Vector3d.Zero;
			if (z > x)
			{
				if (z > y)
					half = new Vector3d(0, 0, z / 2);
				else
					half = new Vector3d(0, y / 2, 0);
			}
			else if (x > y)
				half = new Vector3d(x / 2, 0, 0);
			else
				half = new Vector3d(0, y / 2, 0);
			return new Line(center - half, center + half);
		}
		#endregion
		#region RhinoObjectSupport for RhinoGeneration
		/// <summary>
		/// The style sets attributes first, and each style assignment also sets materials when
		/// MaterialsFromPresentationStyle is on. The layer is resolved from the assignment, using
		/// the layer currently in atts, unless layers are ignored or the mode is HierarchyIfc. A
		/// null layer leaves the index unchanged.
		/// </summary>
		public virtual void SetAtts(ObjectAttributes atts, IfcObjectDefinition.RhinoGenerateOptions options, IfcObjectDefinition.RhinoFactory factory, bool ignoreLayer)
		{
			if(mStyledByItem != null)
			{
				mStyledByItem.SetAtts(atts);
				if (options.MaterialsFromPresentationStyle)
				{
					foreach (IfcStyleAssignmentSelect ss in mStyledByItem.Styles)
						factory.setStyle(ss, atts);
				}
			}
			if (!ignoreLayer && options.LayerMode != IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration.HierarchyIfc && mLayerAssignment != null)
			{
				Layer l = mLayerAssignment.GetLayer(factory.mDoc, factory.mDoc.Layers[atts.LayerIndex]);
				if (l != null)
					atts.LayerIndex = l.LayerIndex;
			}
		}
		#endregion
	}
}
