/*
 * Defines the entities of an IFC structural analysis model: the model itself, its curve and
 * surface members, point connections, boundary and connection conditions, load and result groups,
 * actions and loads. Each entity writes its attributes in BuildStringSTEP and reads them back in
 * ParseStep in the same order, with attributes added or dropped depending on whether the release
 * is IFC4 or older. Duplicating constructors copy referenced entities through
 * db.Factory.Duplicate. Items join a model through its grouping relation and take its shared
 * placement. Relations set the back-links (mConnectedBy, mAssignedToStructuralItem) on the objects
 * they link. CreatePointConnection, AddStructuralSurfaceMemb, detectStructureAnalysis and the load
 * case's action builders create entities and record their STEP ids in a caller's list.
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
	/// For each of these enumerations, NOTDEFINED is the starting value of the fields that use it
	/// in this file and the fallback passed to ParseEnum when those fields are read.
	/// </summary>
	public enum IfcAnalysisModelTypeEnum { IN_PLANE_LOADING_2D, OUT_PLANE_LOADING_2D, LOADING_3D, USERDEFINED, NOTDEFINED };
	public enum IfcStructuralCurveMemberTypeEnum { RIGID_JOINED_MEMBER, PIN_JOINED_MEMBER, CABLE, TENSION_MEMBER, COMPRESSION_MEMBER, USERDEFINED, NOTDEFINED };
	public enum IfcStructuralSurfaceMemberTypeEnum { BENDING_ELEMENT, MEMBRANE_ELEMENT, SHELL, USERDEFINED, NOTDEFINED };
	public enum IfcLoadGroupTypeEnum { LOAD_GROUP, LOAD_CASE, LOAD_COMBINATION_GROUP, LOAD_COMBINATION, USERDEFINED, NOTDEFINED };
	public enum IfcActionTypeEnum { PERMANENT_G, VARIABLE_Q, EXTRAORDINARY_A, USERDEFINED, NOTDEFINED };
	public enum IfcActionSourceTypeEnum { DEAD_LOAD_G, COMPLETION_G1, LIVE_LOAD_Q, SNOW_S, WIND_W, PRESTRESSING_P, SETTLEMENT_U, TEMPERATURE_T, EARTHQUAKE_E, FIRE, IMPULSE, IMPACT, TRANSPORT, ERECTION, PROPPING, SYSTEM_IMPERFECTION, SHRINKAGE, CREEP, LACK_OF_FIT, BUOYANCY, ICE, CURRENT, WAVE, RAIN, BRAKES, USERDEFINED, NOTDEFINED };

	/// <summary>
	/// A structural analysis model: a system serving a building, loaded by load groups and giving
	/// result groups. IFC4 adds the placement its items share.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralAnalysisModel : IfcSystem
	{
		internal IfcAnalysisModelTypeEnum mPredefinedType = IfcAnalysisModelTypeEnum.NOTDEFINED;
		internal IfcAxis2Placement3D mOrientationOf2DPlane = null;
		/// <summary>
		/// Load groups are added here by the IfcStructuralLoadGroup constructor, by ParseStep and
		/// by duplication. Result groups are added here only by ParseStep and the duplicating
		/// constructor.
		/// </summary>
		internal SET<IfcStructuralLoadGroup> mLoadedBy = new SET<IfcStructuralLoadGroup>();
		internal SET<IfcStructuralResultGroup> mHasResults = new SET<IfcStructuralResultGroup>();
		/// <summary>
		/// The item constructor in IfcStructuralItem copies this reference into each new item's
		/// ObjectPlacement. Assigning a different placement later therefore leaves existing items
		/// on the old one. World points are also converted into this frame before vertices are
		/// written.
		/// </summary>
		internal IfcObjectPlacement mSharedPlacement = null;
		public IfcAnalysisModelTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcAxis2Placement3D OrientationOf2DPlane { get { return mOrientationOf2DPlane; } set { mOrientationOf2DPlane = value; } }
		public SET<IfcStructuralLoadGroup> LoadedBy { get { return mLoadedBy; } }
		public SET<IfcStructuralResultGroup> HasResults { get { return mHasResults; } }
		public IfcObjectPlacement SharedPlacement { get { return mSharedPlacement; } set { mSharedPlacement = value; } }
		/// <summary>
		/// The members and connections assigned to the model (as a group).
		/// </summary>
		public IEnumerable<IfcStructuralItem> StructuralItems { get { return mIsGroupedBy.SelectMany(x => x.RelatedObjects).OfType<IfcStructuralItem>(); } }
		/// <summary>
		/// The point connection of the model at point (within tolerance), else a new one with a
		/// vertex there (in the coordinates of the shared placement), taking condition and the
		/// condition's coordinate system where given; the ids of new entities are added to ids.
		/// The vertex index is not used.
		/// </summary>
		internal IfcStructuralPointConnection CreatePointConnection(Point3d point, IfcBoundaryNodeCondition condition, double tolerance, int vertexIndex, IfcAxis2Placement3D coordinateSystem, List<int> ids)
		{
			// The point arrives in world coordinates. It is moved into the shared placement's
			// frame by the inverse of that placement's transform, so the search and any new vertex
			// use the frame in which stored vertices are expressed. Without a shared placement, or
			// when no inverse exists, the point is used unchanged.
			Point3d local = point;
			if (mSharedPlacement != null)
			{
				Transform toShared;
				if (mSharedPlacement.Transform().TryGetInverse(out toShared))
					local.Transform(toShared);
			}
			// Linear search, re-run on every call, over all point connections grouped into the
			// model. The first connection with any vertex strictly closer than tolerance is
			// reused. For example, with tolerance 0.01, a stored vertex at (0,0,0) and a local
			// point at (0.005,0,0), the connection is reused. With tolerance 0, no connection ever
			// matches and a new one is always made.
			IfcStructuralPointConnection connection = StructuralItems.OfType<IfcStructuralPointConnection>().FirstOrDefault(x => x.Representation != null &&
				x.Representation.Representations.SelectMany(r => r.Items).OfType<IfcVertexPoint>().Any(v => v.Location.DistanceTo(local) < tolerance));
			// Only a newly made connection adds ids. A reused one keeps its applied condition when
			// condition is null; otherwise the given condition replaces the old one.
			if (connection == null)
			{
				// The constructor groups the connection into this model and gives it the shared
				// placement before its vertex representation is attached.
				connection = new IfcStructuralPointConnection(this, condition);
				IfcVertexPoint vertex = new IfcVertexPoint(new IfcCartesianPoint(mDatabase, local));
				connection.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(mDatabase.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference), vertex));
				// Ids are appended in this order: connection, vertex point, its cartesian point,
				// product shape.
				ids.AddRange(new int[] { connection.StepId, vertex.StepId, vertex.VertexGeometry.StepId, connection.Representation.StepId });
			}
			else if (condition != null)
				connection.AppliedCondition = condition;
			// The coordinate system is applied to reused and new connections alike and replaces
			// any earlier one; null leaves the current value.
			if (coordinateSystem != null)
				connection.ConditionCoordinateSystem = coordinateSystem;
			return connection;
		}

		internal IfcStructuralAnalysisModel() : base() { }
		/// <summary>
		/// Each referenced entity is copied through the target database's factory with the same
		/// options, so the copy's load groups, result groups and placements belong to db rather
		/// than to the source model.
		/// </summary>
		internal IfcStructuralAnalysisModel(DatabaseIfc db, IfcStructuralAnalysisModel m, DuplicateOptions options) : base(db, m, options)
		{
			mPredefinedType = m.mPredefinedType;
			if (m.mOrientationOf2DPlane != null)
				mOrientationOf2DPlane = db.Factory.Duplicate(m.mOrientationOf2DPlane, options);
			mLoadedBy.AddRange(m.mLoadedBy.Select(x => db.Factory.Duplicate(x, options)));
			mHasResults.AddRange(m.mHasResults.Select(x => db.Factory.Duplicate(x, options)));
			if (m.mSharedPlacement != null)
				mSharedPlacement = db.Factory.Duplicate(m.mSharedPlacement, options);
		}
		/// <summary>
		/// Only the type is set here. The shared placement starts null, so items created for this
		/// model get no placement from it until one is assigned.
		/// </summary>
		public IfcStructuralAnalysisModel(IfcSpatialElement building, string name, IfcAnalysisModelTypeEnum type) : base(building, name) { mPredefinedType = type; }
		/// <summary>
		/// Each face of the mesh becomes a surface member of the model, of the type, thickness and
		/// material, named name: a face surface on the plane through the face's corners, in the
		/// reference context; corners within tol share their point. The ids of the members are
		/// added to ids. IFC gives a structural member no tag, and the counts are not used.
		/// </summary>
		public List<IfcStructuralSurfaceMember> AddStructuralSurfaceMemb(string name, string tag, Mesh mesh, IfcStructuralSurfaceMemberTypeEnum type, double thickness, IfcMaterial material, double tol, int uCount, int vCount, List<int> ids)
		{
			// One reference sub-context is fetched and used for the topology of every face.
			IfcGeometricRepresentationSubContext context = mDatabase.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference);
			// Every cartesian point written so far. It is searched linearly for each corner, so
			// corners of adjacent faces that lie within tol reuse one point entity. The cost grows
			// with the square of the vertex count.
			List<IfcCartesianPoint> made = new List<IfcCartesianPoint>();
			List<IfcStructuralSurfaceMember> result = new List<IfcStructuralSurfaceMember>();
			foreach (MeshFace face in mesh.Faces)
			{
				// A quad yields corners A, B, C, D in that order; a triangle yields A, B, C.
				int[] corners = face.IsQuad ? new int[] { face.A, face.B, face.C, face.D } : new int[] { face.A, face.B, face.C };
				List<Point3d> points = corners.Select(x => (Point3d)mesh.Vertices[x]).ToList();
				// The plane passes through the first three corners. Collinear or coincident
				// corners give an invalid plane, and such a face is skipped with no member and
				// nothing added to ids. The fourth corner of a quad is not tested against the
				// plane.
				Plane plane = new Plane(points[0], points[1], points[2]);
				if (!plane.IsValid)
					continue;
				List<IfcCartesianPoint> loop = new List<IfcCartesianPoint>();
				foreach (Point3d point in points)
				{
					// The first stored point strictly closer than tol is taken. With tol 0.001,
					// corners at (1,0,0) and (1,0.0005,0) share one point entity. Corner
					// coordinates are written as the mesh gives them.
					IfcCartesianPoint cp = made.FirstOrDefault(x => x.Location.DistanceTo(point) < tol);
					if (cp == null)
						made.Add(cp = new IfcCartesianPoint(mDatabase, point));
					loop.Add(cp);
				}
				// The face is bounded by a single poly loop over the shared points and carried by
				// the plane. The true flag marks the face as having the same sense as that plane's
				// normal.
				IfcFaceSurface surface = new IfcFaceSurface(new IfcFaceOuterBound(new IfcPolyLoop(loop)), new IfcPlane(mDatabase, plane), true);
				// Every face becomes its own member with the same name, type and thickness. The
				// constructor groups it into the model and gives it the shared placement.
				IfcStructuralSurfaceMember member = new IfcStructuralSurfaceMember(this, type, thickness) { Name = name };
				member.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(context, surface));
				if (material != null)
					member.SetMaterial(material);
				// Only the member's own id is recorded, not the ids of its loop, plane or
				// representation.
				ids.Add(member.StepId);
				result.Add(member);
			}
			return result;
		}
		/// <summary>
		/// Draws the members and connections of the model in the document.
		/// </summary>
		internal void ShowAnalysisModel()
		{
			// Walks every grouping relation of the model and draws every product in it, so any
			// product assigned to the model's groups is drawn, not only structural items.
			foreach (IfcProduct product in IsGroupedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
				product.DrawGeometry(false);
		}
		/// <summary>
		/// Draws the reactions and actions of the result groups of the model in the document.
		/// </summary>
		internal void ShowAnalysisResults()
		{
			// Follows each result group to its own grouping relations and draws the products in
			// them, such as reactions and actions.
			foreach (IfcProduct product in mHasResults.SelectMany(x => x.IsGroupedBy).SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
				product.DrawGeometry(false);
		}

		/// <summary>
		/// How an analysis model is derived from the elements of a building.
		/// </summary>
		public class ConvertFromIfcOptions
		{
			/// <summary>
			/// ScaleSI is set only through the constructor. A null mDetect makes detection use the
			/// database tolerance, and a null mFilter keeps every beam, column and member.
			/// </summary>
			internal double ScaleSI = 1;
			public bool AnalysisMembersOnly = true;
			public DetectOptions mDetect = null;
			public ClassFilter mFilter = null;
			public ConvertFromIfcOptions(double scaleSI) { ScaleSI = scaleSI; }
			/// <summary>
			/// The elements that are converted: those of the class the approval filter names (any class when it
			/// names none) and, for each list that is not empty, with a predefined type, a group, a type name
			/// and an applicable occurrence of that type in the list.
			/// </summary>
			public class ClassFilter
			{
				/// <summary>
				/// A null approval, or one with an empty name, places no restriction on class. Each
				/// list starts empty, which means no restriction from that list.
				/// </summary>
				internal ApplicableFilter mApproval = null;
				internal List<string> mActivityTypes = new List<string>(), mGroupNames = new List<string>(), mAssemblyNames = new List<string>(), mApplicableTypes = new List<string>();
				public ClassFilter() { }
				/// <summary>
				/// The lists are held as given, not copied, so later changes the caller makes to
				/// them change what Keeps accepts.
				/// </summary>
				public ClassFilter(ApplicableFilter approval, List<string> activityTypes, List<string> groupNames, List<string> assemblyNames, List<string> applicableTypes)
				{
					mApproval = approval;
					mActivityTypes = activityTypes;
					mGroupNames = groupNames;
					mAssemblyNames = assemblyNames;
					mApplicableTypes = applicableTypes;
				}
				internal bool Keeps(IfcElement element)
				{
					// The class name is compared without regard to case. An approval name
					// "IFCBEAM" therefore keeps an element whose StepClassName is "IfcBeam".
					if (mApproval != null && !string.IsNullOrEmpty(mApproval.Name) && string.Compare(mApproval.Name, element.StepClassName, true) != 0)
						return false;
					// Predefined types are matched with List.Contains, which is exact and
					// case-sensitive.
					if (mActivityTypes.Count > 0 && !mActivityTypes.Contains(element.GetPredefinedType(true)))
						return false;
					// The element passes if any of its group assignments has a non-null group
					// whose name is in the list.
					if (mGroupNames.Count > 0 && !element.HasAssignments.OfType<IfcRelAssignsToGroup>().Any(x => x.RelatingGroup != null && mGroupNames.Contains(x.RelatingGroup.Name)))
						return false;
					// The type is fetched once for the last two checks. An element with no type
					// fails whichever of those lists is not empty.
					IfcTypeObject type = element.RelatingType();
					if (mAssemblyNames.Count > 0 && (type == null || !mAssemblyNames.Contains(type.Name)))
						return false;
					return mApplicableTypes.Count == 0 || (type != null && mApplicableTypes.Contains(type.ApplicableOccurrence));
				}
			}
		}
		/// <summary>
		/// The tolerances of detection: within NodeSeekTolerance the ends of members share a node
		/// (0: 1mm). The flex and opening tolerances and the projection planes concern walls and
		/// slabs, which detection does not turn into members.
		/// </summary>
		public class DetectOptions
		{
			internal double ScaleSI = 1;
			/// <summary>
			/// Of these settings, detectStructureAnalysis reads only NodeSeekTolerance, together
			/// with ScaleSI for its default.
			/// </summary>
			public double NodeSeekTolerance = 0, FlexTolerance = 0, OpeningThresholdTolerance = 0;
			public List<ProjectionPlaneCurve> ProjectionPlanes = new List<ProjectionPlaneCurve>();
			public DetectOptions(double scaleSI) { ScaleSI = scaleSI; }
		}
		/// <summary>
		/// A plane onto which walls are projected to find where they meet, within the tolerance.
		/// </summary>
		public class ProjectionPlaneCurve
		{
			internal Plane Plane = Plane.Unset;
			internal double Tolerance = 0;
			public ProjectionPlaneCurve(Plane plane, double tolerance) { Plane = plane; Tolerance = tolerance; }
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// After the base attributes come PredefinedType, OrientationOf2DPlane, LoadedBy and
			// HasResults, then SharedPlacement for IFC4 and later. ParseStep must consume the
			// fields in exactly this order.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Enum(mPredefinedType) + "," + GeometryStep.Link(mOrientationOf2DPlane) + "," + GeometryStep.OptionalLinks(mLoadedBy) + "," +
				GeometryStep.OptionalLinks(mHasResults) + (release < ReleaseVersion.IFC4 ? "" : "," + GeometryStep.Link(mSharedPlacement));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Each call advances pos past one field. The release test below keeps older files from
			// consuming a SharedPlacement field they do not contain.
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcAnalysisModelTypeEnum.NOTDEFINED);
			mOrientationOf2DPlane = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
			// The links are appended to the existing sets rather than replacing them.
			mLoadedBy.AddRange(GeometryStep.Links<IfcStructuralLoadGroup>(str, ref pos, len, dictionary));
			mHasResults.AddRange(GeometryStep.Links<IfcStructuralResultGroup>(str, ref pos, len, dictionary));
			if (release >= ReleaseVersion.IFC4)
				mSharedPlacement = GeometryStep.Link<IfcObjectPlacement>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A member or connection of an analysis model, grouped into its model.
	/// </summary>
	[Serializable]
	public abstract partial class IfcStructuralItem : IfcProduct
	{
		protected IfcStructuralItem() : base() { }
		protected IfcStructuralItem(DatabaseIfc db, IfcStructuralItem i, DuplicateOptions options) : base(db, i, options) { }
		protected IfcStructuralItem(IfcStructuralAnalysisModel model) : base(model.Database)
		{
			// Grouping the item into the model is what makes it appear in StructuralItems and be
			// drawn by ShowAnalysisModel. The placement is the model's object itself, assigned by
			// reference.
			model.AssignObject(this);
			if (model.mSharedPlacement != null)
				ObjectPlacement = model.mSharedPlacement;
		}
	}
	[Serializable]
	public abstract partial class IfcStructuralMember : IfcStructuralItem
	{
		/// <summary>
		/// Filled from the relation side: each IfcRelConnectsStructuralMember adds itself here when
		/// constructed, parsed or duplicated.
		/// </summary>
		internal SET<IfcRelConnectsStructuralMember> mConnectedBy = new SET<IfcRelConnectsStructuralMember>();
		protected IfcStructuralMember() : base() { }
		protected IfcStructuralMember(DatabaseIfc db, IfcStructuralMember m, DuplicateOptions options) : base(db, m, options)
		{
			// With DuplicateDownstream set, each connecting relation is duplicated. The duplicate
			// relation adds itself to its duplicated member's mConnectedBy, which is why the
			// returned value is not kept here.
			if (options.DuplicateDownstream)
				foreach (IfcRelConnectsStructuralMember connects in m.mConnectedBy)
					db.Factory.Duplicate(connects, options);
		}
		protected IfcStructuralMember(IfcStructuralAnalysisModel model) : base(model) { }

		/// <summary>
		/// What is read from a building element to make an analysis member of it: its axis.
		/// </summary>
		internal class StructuralAnalysisMemberVariables
		{
			internal IfcBuiltElement Element = null;
			/// <summary>
			/// Stays Line.Unset until the reader sets it. detectStructureAnalysis treats an invalid
			/// axis as no axis.
			/// </summary>
			internal Line LocalAxis = Line.Unset;
			internal StructuralAnalysisMemberVariables(IfcBuiltElement element) { Element = element; }
		}
	}
	/// <summary>
	/// A member along a curve; IFC4 gives it the direction of its local Z axis.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralCurveMember : IfcStructuralMember
	{
		internal IfcStructuralCurveMemberTypeEnum mPredefinedType = IfcStructuralCurveMemberTypeEnum.NOTDEFINED;
		internal IfcDirection mAxis = null;
		public IfcStructuralCurveMemberTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcDirection Axis { get { return mAxis; } set { mAxis = value; } }

		internal IfcStructuralCurveMember() : base() { }
		internal IfcStructuralCurveMember(DatabaseIfc db, IfcStructuralCurveMember m, DuplicateOptions options) : base(db, m, options) { mPredefinedType = m.mPredefinedType; if (m.mAxis != null) mAxis = db.Factory.Duplicate(m.mAxis, options); }
		/// <summary>
		/// The axis direction is stored as given; detectStructureAnalysis passes (0,0,1) for every
		/// member it creates.
		/// </summary>
		public IfcStructuralCurveMember(IfcStructuralAnalysisModel model, IfcStructuralCurveMemberTypeEnum type, IfcDirection axis) : base(model) { mPredefinedType = type; mAxis = axis; }

		/// <summary>
		/// How a curve member is connected at an end: the attributes of that member connection
		/// (its condition, additional condition, supported length and coordinate system).
		/// </summary>
		public class ExtremityAttributes
		{
			public IfcBoundaryCondition BoundaryCondition = null;
			public IfcStructuralConnectionCondition StructuralConnectionCondition = null;
			/// <summary>
			/// NaN is the starting value, the same one the relation's supported length starts with
			/// before it is set.
			/// </summary>
			public double SupportedLength = double.NaN;
			public IfcAxis2Placement3D ExtremityLocation = null;
			public ExtremityAttributes() { }
		}
		/// <summary>
		/// How generated curve members are made: their type, the indices of the coordinates giving
		/// their local axes, and the attributes of their start and end connections.
		/// </summary>
		public class CurveMemberOptions
		{
			public IfcStructuralCurveMemberTypeEnum PredefinedType = IfcStructuralCurveMemberTypeEnum.NOTDEFINED;
			public int YAxisVertex = 1, XAxisVertex1 = 1, XAxisVertex2 = 1;
			public ExtremityAttributes StartAttributes = new ExtremityAttributes(), EndAttributes = new ExtremityAttributes();
		}
		/// <summary>
		/// How the curve members of an element are generated: their type, the distance within which
		/// ends share a connection (0 for the model's), the connection geometry (0 none: no
		/// connections), the curve intersection count and the attributes of the first and last end.
		/// </summary>
		public class GenerateParameters
		{
			public IfcStructuralCurveMemberTypeEnum CurveType = IfcStructuralCurveMemberTypeEnum.NOTDEFINED;
			public double Tolerance = 0;
			public int ConnectionGeometry = 1, CurveIntersect = 1;
			public ExtremityAttributes StartAttributes = null, EndAttributes = null;
		}
		/// <summary>
		/// The attributes of the analytical member of a Revit element: its type, the tolerance within
		/// which member ends share a connection, the Revit ids of its material and type, and its start
		/// and end attributes.
		/// </summary>
		public class AnalyticalAttributes
		{
			public IfcStructuralCurveMemberTypeEnum PredefinedType = IfcStructuralCurveMemberTypeEnum.NOTDEFINED;
			public double Tolerance = 0;
			public int MaterialId = 0, TypeId = 0;
			public ExtremityAttributes Start = null, End = null;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// PredefinedType is written for every release; Axis is appended only for IFC4 and
			// later, and ParseStep mirrors that test.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Enum(mPredefinedType) + (release < ReleaseVersion.IFC4 ? "" : "," + GeometryStep.Link(mAxis));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcStructuralCurveMemberTypeEnum.NOTDEFINED);
			if (release >= ReleaseVersion.IFC4)
				mAxis = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public partial class IfcStructuralSurfaceMember : IfcStructuralMember
	{
		internal IfcStructuralSurfaceMemberTypeEnum mPredefinedType = IfcStructuralSurfaceMemberTypeEnum.NOTDEFINED;
		/// <summary>
		/// NaN until a thickness is given; ParseStep sets it from whatever StripDouble returns for
		/// the field.
		/// </summary>
		internal double mThickness = double.NaN;
		public IfcStructuralSurfaceMemberTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public double Thickness { get { return mThickness; } set { mThickness = value; } }

		internal IfcStructuralSurfaceMember() : base() { }
		internal IfcStructuralSurfaceMember(DatabaseIfc db, IfcStructuralSurfaceMember m, DuplicateOptions options) : base(db, m, options) { mPredefinedType = m.mPredefinedType; mThickness = m.mThickness; }
		public IfcStructuralSurfaceMember(IfcStructuralAnalysisModel model, IfcStructuralSurfaceMemberTypeEnum type, double thickness) : base(model) { mPredefinedType = type; mThickness = thickness; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + GeometryStep.Enum(mPredefinedType) + "," + ParserSTEP.DoubleOptionalToString(mThickness);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcStructuralSurfaceMemberTypeEnum.NOTDEFINED);
			mThickness = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// A connection of members, restrained by its applied boundary condition.
	/// </summary>
	[Serializable]
	public abstract partial class IfcStructuralConnection : IfcStructuralItem
	{
		internal IfcBoundaryCondition mAppliedCondition = null;
		public IfcBoundaryCondition AppliedCondition { get { return mAppliedCondition; } set { mAppliedCondition = value; } }

		protected IfcStructuralConnection() : base() { }
		/// <summary>
		/// The condition is duplicated into db so the copy does not refer to an entity in another
		/// database.
		/// </summary>
		protected IfcStructuralConnection(DatabaseIfc db, IfcStructuralConnection c, DuplicateOptions options) : base(db, c, options) { if (c.mAppliedCondition != null) mAppliedCondition = db.Factory.Duplicate(c.mAppliedCondition, options); }
		protected IfcStructuralConnection(IfcStructuralAnalysisModel model) : base(model) { }

		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mAppliedCondition); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mAppliedCondition = GeometryStep.Link<IfcBoundaryCondition>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public partial class IfcStructuralPointConnection : IfcStructuralConnection
	{
		internal IfcAxis2Placement3D mConditionCoordinateSystem = null;
		public IfcAxis2Placement3D ConditionCoordinateSystem { get { return mConditionCoordinateSystem; } set { mConditionCoordinateSystem = value; } }

		internal IfcStructuralPointConnection() : base() { }
		internal IfcStructuralPointConnection(DatabaseIfc db, IfcStructuralPointConnection c, DuplicateOptions options) : base(db, c, options) { if (c.mConditionCoordinateSystem != null) mConditionCoordinateSystem = db.Factory.Duplicate(c.mConditionCoordinateSystem, options); }
		/// <summary>
		/// The condition may be null, as detectStructureAnalysis passes it; the connection is then
		/// written without one.
		/// </summary>
		public IfcStructuralPointConnection(IfcStructuralAnalysisModel model, IfcBoundaryCondition condition) : base(model) { mAppliedCondition = condition; }
		/// <summary>
		/// How many components hold the connection from their last solution (not written to file).
		/// </summary>
		internal int ReferenceCount { get; set; }

		/// <summary>
		/// IFC4 and later append the condition coordinate system; older releases end after the
		/// applied condition.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : "," + GeometryStep.Link(mConditionCoordinateSystem)); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mConditionCoordinateSystem = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// The connection of a member to a connection, with its own condition.
	/// </summary>
	[Serializable]
	public partial class IfcRelConnectsStructuralMember : IfcRelConnects
	{
		internal IfcStructuralMember mRelatingStructuralMember = null;
		internal IfcStructuralConnection mRelatedStructuralConnection = null;
		internal IfcBoundaryCondition mAppliedCondition = null;
		internal IfcStructuralConnectionCondition mAdditionalConditions = null;
		/// <summary>
		/// NaN until a supported length is parsed or duplicated.
		/// </summary>
		internal double mSupportedLength = double.NaN;
		internal IfcAxis2Placement3D mConditionCoordinateSystem = null;
		public IfcStructuralMember RelatingStructuralMember { get { return mRelatingStructuralMember; } set { mRelatingStructuralMember = value; } }
		public IfcStructuralConnection RelatedStructuralConnection { get { return mRelatedStructuralConnection; } set { mRelatedStructuralConnection = value; } }
		public IfcBoundaryCondition AppliedCondition { get { return mAppliedCondition; } set { mAppliedCondition = value; } }

		internal IfcRelConnectsStructuralMember() : base() { }
		internal IfcRelConnectsStructuralMember(DatabaseIfc db, IfcRelConnectsStructuralMember r, DuplicateOptions options) : base(db, r, options)
		{
			// The member is duplicated first so the relation can register on the duplicate's
			// mConnectedBy. The null-conditional skips registration when no member results.
			mRelatingStructuralMember = db.Factory.Duplicate(r.mRelatingStructuralMember, options);
			mRelatingStructuralMember?.mConnectedBy.Add(this);
			mRelatedStructuralConnection = db.Factory.Duplicate(r.mRelatedStructuralConnection, options);
			if (r.mAppliedCondition != null)
				mAppliedCondition = db.Factory.Duplicate(r.mAppliedCondition, options);
			if (r.mAdditionalConditions != null)
				mAdditionalConditions = db.Factory.Duplicate(r.mAdditionalConditions, options);
			mSupportedLength = r.mSupportedLength;
			if (r.mConditionCoordinateSystem != null)
				mConditionCoordinateSystem = db.Factory.Duplicate(r.mConditionCoordinateSystem, options);
		}
		/// <summary>
		/// Only the member side keeps a back-list. The conditions and coordinate system start null
		/// and the supported length NaN.
		/// </summary>
		public IfcRelConnectsStructuralMember(IfcStructuralMember member, IfcStructuralConnection connection) : base(member.Database) { mRelatingStructuralMember = member; mRelatedStructuralConnection = connection; member.mConnectedBy.Add(this); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Six attributes follow the base: member, connection, applied condition, additional
			// conditions, supported length, coordinate system. ParseStep reads them in the same
			// sequence.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mRelatingStructuralMember) + "," + GeometryStep.Link(mRelatedStructuralConnection) + "," + GeometryStep.Link(mAppliedCondition) + "," +
				GeometryStep.Link(mAdditionalConditions) + "," + ParserSTEP.DoubleOptionalToString(mSupportedLength) + "," + GeometryStep.Link(mConditionCoordinateSystem);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRelatingStructuralMember = GeometryStep.Link<IfcStructuralMember>(str, ref pos, len, dictionary);
			// Registering while parsing gives a loaded member the same ConnectedBy contents that
			// the constructors give a new one.
			mRelatingStructuralMember?.mConnectedBy.Add(this);
			mRelatedStructuralConnection = GeometryStep.Link<IfcStructuralConnection>(str, ref pos, len, dictionary);
			mAppliedCondition = GeometryStep.Link<IfcBoundaryCondition>(str, ref pos, len, dictionary);
			mAdditionalConditions = GeometryStep.Link<IfcStructuralConnectionCondition>(str, ref pos, len, dictionary);
			mSupportedLength = ParserSTEP.StripDouble(str, ref pos, len);
			mConditionCoordinateSystem = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A restraint named by its kind.
	/// </summary>
	[Serializable]
	public abstract partial class IfcBoundaryCondition : BaseClassIfc
	{
		internal string mName = "";
		/// <summary>
		/// Null is stored as an empty string, so mName is never null.
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcBoundaryCondition() : base() { }
		protected IfcBoundaryCondition(DatabaseIfc db, string name) : base(db) { Name = name; }
		protected IfcBoundaryCondition(DatabaseIfc db, IfcBoundaryCondition c) : base(db, c) { mName = c.mName; }
		/// <summary>
		/// Only the name is written here; the node and face subclasses append their stiffness
		/// fields after it.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Text(mName); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len)); }
	}
	/// <summary>
	/// A stiffness of a boundary condition: rigid or free (IFC4 writes IFCBOOLEAN, IFC2x3 -1 for
	/// rigid and 0 for free) or a spring stiffness.
	/// </summary>
	[Serializable]
	public class IfcTranslationalStiffnessSelect
	{
		/// <summary>
		/// The double field decides the form: NaN selects the boolean form, in which mRigid gives
		/// rigid or free; any other value is written as a stiffness and mRigid is ignored.
		/// </summary>
		internal bool mRigid = false;
		internal double mStiffness = double.NaN;
		public IfcTranslationalStiffnessSelect(bool rigid) { mRigid = rigid; }
		/// <summary>
		/// mRigid stays false, so a NaN passed here is written as a free restraint.
		/// </summary>
		public IfcTranslationalStiffnessSelect(double stiffness) { mStiffness = stiffness; }
		public IfcTranslationalStiffnessSelect(IfcLinearStiffnessMeasure stiffness) : this(stiffness.Measure) { }
		/// <summary>
		/// Virtual so that IfcRotationalStiffnessSelect writes its own measure type name through
		/// the same ToStep.
		/// </summary>
		internal virtual string measureName { get { return "IFCLINEARSTIFFNESSMEASURE"; } }
		internal string ToStep(ReleaseVersion release)
		{
			// IFC2x3 writes a single bare number: -1 for rigid, 0 for free, otherwise the
			// stiffness itself.
			if (release < ReleaseVersion.IFC4)
				return ParserSTEP.DoubleToString(double.IsNaN(mStiffness) ? (mRigid ? -1 : 0) : mStiffness);
			// IFC4 writes a typed value: IFCBOOLEAN for the rigid or free form, or the measure
			// name wrapping the number.
			return double.IsNaN(mStiffness) ? "IFCBOOLEAN(" + ParserSTEP.BoolToString(mRigid) + ")" : measureName + "(" + ParserSTEP.DoubleToString(mStiffness) + ")";
		}
		/// <summary>
		/// The two factories let one parser return either the translational or the rotational kind
		/// without a cast.
		/// </summary>
		internal static T Parse<T>(string field, Func<bool, T> rigid, Func<double, T> stiffness) where T : IfcTranslationalStiffnessSelect
		{
			// Both the unset marker and the derived marker give null, which the node condition
			// writes back as "$".
			if (field == "$" || field == "*")
				return null;
			int open = field.IndexOf('(');
			// The text inside the outer parentheses is taken. For "IFCBOOLEAN(.T.)", open is 10
			// and the length is 15, so Substring(11, 3) yields ".T.". The field is expected to end
			// with its closing parenthesis.
			string value = open < 0 ? field : field.Substring(open + 1, field.Length - open - 2);
			// STEP boolean literals are tested first, and .T. means rigid.
			if (value == ".T." || value == ".F.")
				return rigid(value == ".T.");
			double d = ParserSTEP.ParseDouble(value);
			// Bare -1 or 0 is read as rigid or free only when there is no type wrapper, so an IFC4
			// typed 0 stays a stiffness of 0. A stiffness of exactly -1 or 0 written for IFC2x3
			// reads back as rigid or free.
			if (open < 0 && (d == -1 || d == 0))
				return rigid(d == -1);
			return stiffness(d);
		}
	}
	[Serializable]
	public class IfcRotationalStiffnessSelect : IfcTranslationalStiffnessSelect
	{
		public IfcRotationalStiffnessSelect(bool rigid) : base(rigid) { }
		public IfcRotationalStiffnessSelect(double stiffness) : base(stiffness) { }
		public IfcRotationalStiffnessSelect(IfcRotationalStiffnessMeasure stiffness) : base(stiffness.Measure) { }
		internal override string measureName { get { return "IFCROTATIONALSTIFFNESSMEASURE"; } }
	}
	/// <summary>
	/// The restraint of a node in the three translations and rotations.
	/// </summary>
	[Serializable]
	public partial class IfcBoundaryNodeCondition : IfcBoundaryCondition
	{
		/// <summary>
		/// Null means the restraint component is unset and is written as "$".
		/// </summary>
		internal IfcTranslationalStiffnessSelect mTranslationalStiffnessX = null, mTranslationalStiffnessY = null, mTranslationalStiffnessZ = null;
		internal IfcRotationalStiffnessSelect mRotationalStiffnessX = null, mRotationalStiffnessY = null, mRotationalStiffnessZ = null;

		internal IfcBoundaryNodeCondition() : base() { }
		internal IfcBoundaryNodeCondition(DatabaseIfc db, IfcBoundaryNodeCondition c, DuplicateOptions options) : base(db, c)
		{
			// The select objects are shared by reference between the source and the copy.
			mTranslationalStiffnessX = c.mTranslationalStiffnessX; mTranslationalStiffnessY = c.mTranslationalStiffnessY; mTranslationalStiffnessZ = c.mTranslationalStiffnessZ;
			mRotationalStiffnessX = c.mRotationalStiffnessX; mRotationalStiffnessY = c.mRotationalStiffnessY; mRotationalStiffnessZ = c.mRotationalStiffnessZ;
		}
		/// <summary>
		/// A node fixed (true) or free (false) in each translation and rotation.
		/// </summary>
		public IfcBoundaryNodeCondition(DatabaseIfc db, string name, bool x, bool y, bool z, bool rx, bool ry, bool rz)
			: this(db, name, new IfcTranslationalStiffnessSelect(x), new IfcTranslationalStiffnessSelect(y), new IfcTranslationalStiffnessSelect(z), new IfcRotationalStiffnessSelect(rx), new IfcRotationalStiffnessSelect(ry), new IfcRotationalStiffnessSelect(rz)) { }
		/// <summary>
		/// Any component may be null, which leaves it unset in the file.
		/// </summary>
		public IfcBoundaryNodeCondition(DatabaseIfc db, string name, IfcTranslationalStiffnessSelect x, IfcTranslationalStiffnessSelect y, IfcTranslationalStiffnessSelect z, IfcRotationalStiffnessSelect rx, IfcRotationalStiffnessSelect ry, IfcRotationalStiffnessSelect rz) : base(db, name)
		{
			mTranslationalStiffnessX = x;
			mTranslationalStiffnessY = y;
			mTranslationalStiffnessZ = z;
			mRotationalStiffnessX = rx;
			mRotationalStiffnessY = ry;
			mRotationalStiffnessZ = rz;
		}
		/// <summary>
		/// Maps a null select to "$" and otherwise delegates to the select's own release-dependent
		/// formatting.
		/// </summary>
		private static string step(IfcTranslationalStiffnessSelect s, ReleaseVersion release) { return s == null ? "$" : s.ToStep(release); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + step(mTranslationalStiffnessX, release) + "," + step(mTranslationalStiffnessY, release) + "," + step(mTranslationalStiffnessZ, release) + "," +
				step(mRotationalStiffnessX, release) + "," + step(mRotationalStiffnessY, release) + "," + step(mRotationalStiffnessZ, release);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Translations X, Y, Z are read first, then rotations X, Y, Z, matching
			// BuildStringSTEP. Each StripField advances pos past one field.
			mTranslationalStiffnessX = IfcTranslationalStiffnessSelect.Parse(ParserSTEP.StripField(str, ref pos, len), b => new IfcTranslationalStiffnessSelect(b), d => new IfcTranslationalStiffnessSelect(d));
			mTranslationalStiffnessY = IfcTranslationalStiffnessSelect.Parse(ParserSTEP.StripField(str, ref pos, len), b => new IfcTranslationalStiffnessSelect(b), d => new IfcTranslationalStiffnessSelect(d));
			mTranslationalStiffnessZ = IfcTranslationalStiffnessSelect.Parse(ParserSTEP.StripField(str, ref pos, len), b => new IfcTranslationalStiffnessSelect(b), d => new IfcTranslationalStiffnessSelect(d));
			mRotationalStiffnessX = IfcTranslationalStiffnessSelect.Parse(ParserSTEP.StripField(str, ref pos, len), b => new IfcRotationalStiffnessSelect(b), d => new IfcRotationalStiffnessSelect(d));
			mRotationalStiffnessY = IfcTranslationalStiffnessSelect.Parse(ParserSTEP.StripField(str, ref pos, len), b => new IfcRotationalStiffnessSelect(b), d => new IfcRotationalStiffnessSelect(d));
			mRotationalStiffnessZ = IfcTranslationalStiffnessSelect.Parse(ParserSTEP.StripField(str, ref pos, len), b => new IfcRotationalStiffnessSelect(b), d => new IfcRotationalStiffnessSelect(d));
		}
	}
	/// <summary>
	/// The restraint of a face: its stiffness by area in the three directions.
	/// </summary>
	[Serializable]
	public partial class IfcBoundaryFaceCondition : IfcBoundaryCondition
	{
		/// <summary>
		/// NaN marks a direction with no stiffness given.
		/// </summary>
		internal double mTranslationalStiffnessByAreaX = double.NaN, mTranslationalStiffnessByAreaY = double.NaN, mTranslationalStiffnessByAreaZ = double.NaN;

		internal IfcBoundaryFaceCondition() : base() { }
		internal IfcBoundaryFaceCondition(DatabaseIfc db, IfcBoundaryFaceCondition c, DuplicateOptions options) : base(db, c)
		{
			mTranslationalStiffnessByAreaX = c.mTranslationalStiffnessByAreaX; mTranslationalStiffnessByAreaY = c.mTranslationalStiffnessByAreaY; mTranslationalStiffnessByAreaZ = c.mTranslationalStiffnessByAreaZ;
		}
		/// <summary>
		/// NaN gives "$". IFC2x3 writes a bare number, while IFC4 wraps it in
		/// IFCMODULUSOFSUBGRADEREACTIONMEASURE(...).
		/// </summary>
		private static string step(double d, ReleaseVersion release) { return double.IsNaN(d) ? "$" : (release < ReleaseVersion.IFC4 ? ParserSTEP.DoubleToString(d) : "IFCMODULUSOFSUBGRADEREACTIONMEASURE(" + ParserSTEP.DoubleToString(d) + ")"); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + step(mTranslationalStiffnessByAreaX, release) + "," + step(mTranslationalStiffnessByAreaY, release) + "," + step(mTranslationalStiffnessByAreaZ, release);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The three directions are read in X, Y, Z order, matching BuildStringSTEP.
			mTranslationalStiffnessByAreaX = ParserSTEP.StripDouble(str, ref pos, len);
			mTranslationalStiffnessByAreaY = ParserSTEP.StripDouble(str, ref pos, len);
			mTranslationalStiffnessByAreaZ = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// A condition of a connection between members, named by its kind.
	/// </summary>
	[Serializable]
	public abstract partial class IfcStructuralConnectionCondition : BaseClassIfc
	{
		internal string mName = "";
		/// <summary>
		/// As with boundary conditions, null is stored as an empty string.
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcStructuralConnectionCondition() : base() { }
		protected IfcStructuralConnectionCondition(DatabaseIfc db, IfcStructuralConnectionCondition c) : base(db, c) { mName = c.mName; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Text(mName); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len)); }
	}
	/// <summary>
	/// A group of loads of an analysis model: a load group, case or combination.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralLoadGroup : IfcGroup
	{
		internal IfcLoadGroupTypeEnum mPredefinedType = IfcLoadGroupTypeEnum.NOTDEFINED;
		internal IfcActionTypeEnum mActionType = IfcActionTypeEnum.NOTDEFINED;
		internal IfcActionSourceTypeEnum mActionSource = IfcActionSourceTypeEnum.NOTDEFINED;
		/// <summary>
		/// NaN until a coefficient is set, parsed or duplicated.
		/// </summary>
		internal double mCoefficient = double.NaN;
		internal string mPurpose = "";
		public IfcLoadGroupTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcActionTypeEnum ActionType { get { return mActionType; } set { mActionType = value; } }
		public IfcActionSourceTypeEnum ActionSource { get { return mActionSource; } set { mActionSource = value; } }
		public double Coefficient { get { return mCoefficient; } set { mCoefficient = value; } }
		public string Purpose { get { return mPurpose; } set { mPurpose = value ?? ""; } }

		internal IfcStructuralLoadGroup() : base() { }
		internal IfcStructuralLoadGroup(DatabaseIfc db, IfcStructuralLoadGroup g, DuplicateOptions options) : base(db, g, options)
		{
			mPredefinedType = g.mPredefinedType; mActionType = g.mActionType; mActionSource = g.mActionSource; mCoefficient = g.mCoefficient; mPurpose = g.mPurpose;
		}
		/// <summary>
		/// A load group loading an analysis model.
		/// </summary>
		public IfcStructuralLoadGroup(IfcStructuralAnalysisModel model, string name, IfcLoadGroupTypeEnum type) : base(model.Database, name) { mPredefinedType = type; model.mLoadedBy.Add(this); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// For IFC4 and later, LOAD_COMBINATION_GROUP is written as LOAD_COMBINATION, because
			// IFC4's enumeration lacks the former. The value held in memory is not changed.
			IfcLoadGroupTypeEnum type = release >= ReleaseVersion.IFC4 && mPredefinedType == IfcLoadGroupTypeEnum.LOAD_COMBINATION_GROUP ? IfcLoadGroupTypeEnum.LOAD_COMBINATION : mPredefinedType;
			// After the base attributes come type, action type, action source, coefficient and
			// purpose, the order ParseStep reads.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Enum(type) + "," + GeometryStep.Enum(mActionType) + "," + GeometryStep.Enum(mActionSource) + "," + ParserSTEP.DoubleOptionalToString(mCoefficient) + "," + GeometryStep.Text(mPurpose);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// A file written by this class for IFC4 carries LOAD_COMBINATION in place of a
			// combination group, so that is what is read back.
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcLoadGroupTypeEnum.NOTDEFINED);
			mActionType = GeometryStep.ParseEnum(str, ref pos, len, IfcActionTypeEnum.NOTDEFINED);
			mActionSource = GeometryStep.ParseEnum(str, ref pos, len, IfcActionSourceTypeEnum.NOTDEFINED);
			mCoefficient = ParserSTEP.StripDouble(str, ref pos, len);
			mPurpose = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// A load case (IFC4): a load group with the coefficients of self weight.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralLoadCase : IfcStructuralLoadGroup
	{
		/// <summary>
		/// Only a list of exactly three values is treated as set, both by SelfWeightVector and when
		/// writing.
		/// </summary>
		internal List<double> mSelfWeightCoefficients = new List<double>();
		public List<double> SelfWeightCoefficients { get { return mSelfWeightCoefficients; } }
		/// <summary>
		/// The self weight coefficients as a vector; the zero vector leaves them unset.
		/// </summary>
		public Vector3d SelfWeightVector
		{
			// For example, coefficients [0, 0, -1] give the vector (0,0,-1). A list of any other
			// length reads as the zero vector.
			get { return mSelfWeightCoefficients.Count == 3 ? new Vector3d(mSelfWeightCoefficients[0], mSelfWeightCoefficients[1], mSelfWeightCoefficients[2]) : Vector3d.Zero; }
			// The list is cleared first. A zero vector leaves it empty, and it is then written as
			// "$".
			set { mSelfWeightCoefficients.Clear(); if (!value.IsZero) mSelfWeightCoefficients.AddRange(new double[] { value.X, value.Y, value.Z }); }
		}

		internal IfcStructuralLoadCase() : base() { }
		internal IfcStructuralLoadCase(DatabaseIfc db, IfcStructuralLoadCase c, DuplicateOptions options) : base(db, c, options) { mSelfWeightCoefficients.AddRange(c.mSelfWeightCoefficients); }
		/// <summary>
		/// The base constructor marks the group as LOAD_CASE and adds it to the model's LoadedBy.
		/// </summary>
		public IfcStructuralLoadCase(IfcStructuralAnalysisModel model, string name) : base(model, name, IfcLoadGroupTypeEnum.LOAD_CASE) { }

		/// <summary>
		/// IFC2x3 has no load case entity, so the case is written under the load group class name.
		/// The database's release decides this, not the release passed to BuildStringSTEP.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IfcStructuralLoadGroup" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC4 and later append the self weight coefficients: the list when it holds three
			// values, otherwise "$".
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : "," + (mSelfWeightCoefficients.Count == 3 ? GeometryStep.Doubles(mSelfWeightCoefficients) : "$"));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mSelfWeightCoefficients.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
		}
	}
	/// <summary>
	/// A group of analysis results for a load group.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralResultGroup : IfcGroup
	{
		internal IfcAnalysisTheoryTypeEnum mTheoryType = IfcAnalysisTheoryTypeEnum.NOTDEFINED;
		internal IfcStructuralLoadGroup mResultForLoadGroup = null;
		/// <summary>
		/// A result group starts out linear unless parsed or duplicated otherwise.
		/// </summary>
		internal bool mIsLinear = true;

		internal IfcStructuralResultGroup() : base() { }
		internal IfcStructuralResultGroup(DatabaseIfc db, IfcStructuralResultGroup g, DuplicateOptions options) : base(db, g, options)
		{
			mTheoryType = g.mTheoryType;
			if (g.mResultForLoadGroup != null)
				mResultForLoadGroup = db.Factory.Duplicate(g.mResultForLoadGroup, options);
			mIsLinear = g.mIsLinear;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Theory type, load group link and linearity follow the base attributes; ParseStep
			// reads them back in that order.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Enum(mTheoryType) + "," + GeometryStep.Link(mResultForLoadGroup) + "," + ParserSTEP.BoolToString(mIsLinear);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mTheoryType = GeometryStep.ParseEnum(str, ref pos, len, IfcAnalysisTheoryTypeEnum.NOTDEFINED);
			mResultForLoadGroup = GeometryStep.Link<IfcStructuralLoadGroup>(str, ref pos, len, dictionary);
			mIsLinear = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
	public partial class IfcBuilding
	{
		/// <summary>
		/// The analysis model of the building, with a curve member along the axis of each of its
		/// linear elements that has one (beams, columns and members; only those the filter keeps), each
		/// assigned to its element and connected at its ends to point connections that coincident
		/// ends share (within the node seek tolerance of the detect options, if any).
		/// </summary>
		internal IfcStructuralAnalysisModel detectStructureAnalysis(IfcStructuralAnalysisModel.ConvertFromIfcOptions options)
		{
			DatabaseIfc db = mDatabase;
			// Members are added to the model this returns. Node sharing below uses only
			// connections made during this call, not point connections already in the model.
			IfcStructuralAnalysisModel model = CreateOrFindStructAnalysisModel();
			IfcRepresentationItem.GeometryGenerateOptions generate = new IfcRepresentationItem.GeometryGenerateOptions(db);
			IfcGeometricRepresentationSubContext context = db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference);
			// Parallel lists: points[i] is the location, in the shared frame, of connections[i].
			List<IfcStructuralPointConnection> connections = new List<IfcStructuralPointConnection>();
			List<Point3d> points = new List<Point3d>();
			// Without detect options the database tolerance applies. Otherwise a positive
			// NodeSeekTolerance is used, or 0.001 divided by ScaleSI. For example, a ScaleSI of
			// 0.001 gives 1 model unit, and a ScaleSI of 1 gives 0.001.
			double tol = options.mDetect == null ? db.Tolerance : (options.mDetect.NodeSeekTolerance > 0 ? options.mDetect.NodeSeekTolerance : 0.001 / options.mDetect.ScaleSI);
			// Axes are found in world coordinates; the items are placed at the model's shared placement.
			Transform toShared = Transform.Identity;
			// Without a shared placement the transform stays the identity.
			if (model.SharedPlacement != null)
				model.SharedPlacement.Transform().TryGetInverse(out toShared);
			foreach (IfcBuiltElement element in Extract<IfcBuiltElement>())
			{
				// Only beams, columns and members are considered; other built elements are skipped
				// before the filter runs.
				if (!(element is IfcBeam || element is IfcColumn || element is IfcMember))
					continue;
				if (options.mFilter != null && !options.mFilter.Keeps(element))
					continue;
				// The axis from GetStructuralModel is used as returned. Only the
				// reverse-engineered axis is moved into world coordinates by the element's own
				// placement.
				IfcStructuralMember.StructuralAnalysisMemberVariables variables = element.GetStructuralModel(generate, null);
				Line axis = variables != null ? variables.LocalAxis : element.ReverseEngineerAxis();
				if (variables == null && axis.IsValid && element.ObjectPlacement != null)
					axis.Transform(element.ObjectPlacement.Transform());
				// A missing axis, or one shorter than the database tolerance, yields no member and
				// no connections. With tolerance 0.001, an axis 0.0005 long is skipped.
				if (!axis.IsValid || axis.Length < db.Tolerance)
					continue;
				// From here on the end points are in the shared frame, the frame in which they are
				// stored in points and written as vertices.
				axis.Transform(toShared);
				IfcVertexPoint start = new IfcVertexPoint(new IfcCartesianPoint(db, axis.From)), end = new IfcVertexPoint(new IfcCartesianPoint(db, axis.To));
				// Every detected member is rigid-joined with local axis direction (0,0,1) and
				// carries its element's name.
				IfcStructuralCurveMember member = new IfcStructuralCurveMember(model, IfcStructuralCurveMemberTypeEnum.RIGID_JOINED_MEMBER, new IfcDirection(db, 0, 0, 1)) { Name = element.Name };
				member.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(context, new IfcEdge(start, end)));
				// This relation ties the analysis member to the building element it was made from.
				new IfcRelAssignsToProduct(member, element);
				foreach (Point3d point in new Point3d[] { axis.From, axis.To })
				{
					// The first stored point strictly closer than tol is shared. With tol 0.001, a
					// beam end at (5,0,3) and a column top at (5,0,3.0004) use one connection.
					// Later ends never merge with a point found after that one.
					int index = points.FindIndex(x => x.DistanceTo(point) < tol);
					if (index < 0)
					{
						// Detected connections carry no boundary condition.
						IfcStructuralPointConnection connection = new IfcStructuralPointConnection(model, null);
						connection.Representation = new IfcProductDefinitionShape(new IfcTopologyRepresentation(context, new IfcVertexPoint(new IfcCartesianPoint(db, point))));
						points.Add(point);
						connections.Add(connection);
						index = connections.Count - 1;
					}
					// Each end gets its own relation, which registers itself on the member's
					// ConnectedBy.
					new IfcRelConnectsStructuralMember(member, connections[index]);
				}
			}
			return model;
		}
	}
	/// <summary>
	/// GLOBAL_COORDS is the starting value and the parse fallback for an activity's coordinate
	/// choice.
	/// </summary>
	public enum IfcGlobalOrLocalEnum { GLOBAL_COORDS, LOCAL_COORDS };
	public enum IfcProjectedOrTrueLengthEnum { PROJECTED_LENGTH, TRUE_LENGTH };
	/// <summary>
	/// CONST is the starting value and the parse fallback for curve actions, as is the CONST in the
	/// next enumeration for surface actions.
	/// </summary>
	public enum IfcStructuralCurveActivityTypeEnum { CONST, LINEAR, POLYGONAL, EQUIDISTANT, SINUS, PARABOLA, DISCRETE, USERDEFINED, NOTDEFINED };
	public enum IfcStructuralSurfaceActivityTypeEnum { CONST, BILINEAR, DISCRETE, ISOCONTOUR, USERDEFINED, NOTDEFINED };

	public partial class IfcStructuralLoadCase
	{
		/// <summary>
		/// A point action of the load on each connection (null ones skipped), in the load case;
		/// the ids of the new entities are added to ids.
		/// </summary>
		internal List<IfcStructuralPointAction> createPointActionModel(string name, List<IfcStructuralPointConnection> connections, IfcStructuralLoadSingleForce load, bool global, List<int> ids)
		{
			List<IfcStructuralPointAction> result = new List<IfcStructuralPointAction>();
			// Null connections are skipped. Each remaining one gets its own action, and all of
			// them share the same load object and name.
			foreach (IfcStructuralPointConnection connection in connections.Where(x => x != null))
			{
				// The constructor groups the action into this load case and creates the relation
				// to the connection.
				IfcStructuralPointAction action = new IfcStructuralPointAction(this, connection, load, global) { Name = name };
				ids.Add(action.StepId);
				// The connecting relation's id is taken from the back-link the action's
				// constructor set.
				ids.Add(action.mAssignedToStructuralItem.StepId);
				result.Add(action);
			}
			return result;
		}
		/// <summary>
		/// A linear action of the load along each curve member (null ones skipped).
		/// </summary>
		internal List<IfcStructuralLinearAction> createLinearActionModel(string name, List<IfcStructuralCurveMember> members, IfcStructuralLoadLinearForce load, bool global, bool projected, List<int> ids)
		{
			List<IfcStructuralLinearAction> result = new List<IfcStructuralLinearAction>();
			// Same pattern as the point actions: one linear action per non-null member, all
			// sharing one load, each recording its own id and its relation's id.
			foreach (IfcStructuralCurveMember member in members.Where(x => x != null))
			{
				IfcStructuralLinearAction action = new IfcStructuralLinearAction(this, member, load, global, projected) { Name = name };
				ids.Add(action.StepId);
				ids.Add(action.mAssignedToStructuralItem.StepId);
				result.Add(action);
			}
			return result;
		}
		/// <summary>
		/// A planar action of the load over each surface member (null ones skipped).
		/// </summary>
		internal List<IfcStructuralPlanarAction> AddStructuralSurfaceMembers(string name, List<IfcStructuralSurfaceMember> members, IfcStructuralLoadPlanarForce load, bool global, bool projected, List<int> ids)
		{
			List<IfcStructuralPlanarAction> result = new List<IfcStructuralPlanarAction>();
			// One planar action per non-null surface member, sharing the load and name. The
			// action's id and its relation's id are appended to ids.
			foreach (IfcStructuralSurfaceMember member in members.Where(x => x != null))
			{
				IfcStructuralPlanarAction action = new IfcStructuralPlanarAction(this, member, load, global, projected) { Name = name };
				ids.Add(action.StepId);
				ids.Add(action.mAssignedToStructuralItem.StepId);
				result.Add(action);
			}
			return result;
		}
	}
	/// <summary>
	/// A load applied to an item of an analysis model, in global or local coordinates; it is
	/// grouped in its load group and connected to its item, whose placement it shares.
	/// </summary>
	[Serializable]
	public abstract partial class IfcStructuralActivity : IfcProduct
	{
		/// <summary>
		/// One load object can be applied by many activities, as the load case builders do.
		/// </summary>
		internal IfcStructuralLoad mAppliedLoad = null;
		internal IfcGlobalOrLocalEnum mGlobalOrLocal = IfcGlobalOrLocalEnum.GLOBAL_COORDS;
		/// <summary>
		/// The back-link is set by IfcRelConnectsStructuralActivity when constructed, parsed or
		/// duplicated; it is not written in the activity's own attributes.
		/// </summary>
		internal IfcRelConnectsStructuralActivity mAssignedToStructuralItem = null;
		public IfcStructuralLoad AppliedLoad { get { return mAppliedLoad; } set { mAppliedLoad = value; } }
		public IfcGlobalOrLocalEnum GlobalOrLocal { get { return mGlobalOrLocal; } set { mGlobalOrLocal = value; } }

		protected IfcStructuralActivity() : base() { }
		protected IfcStructuralActivity(DatabaseIfc db, IfcStructuralActivity a, DuplicateOptions options) : base(db, a, options)
		{
			mAppliedLoad = db.Factory.Duplicate(a.mAppliedLoad, options);
			mGlobalOrLocal = a.mGlobalOrLocal;
			// The relation is duplicated without going further downstream, and its result is
			// discarded. The relation's duplicating constructor sets mAssignedToStructuralItem on
			// the duplicated activity.
			db.Factory.Duplicate(a.mAssignedToStructuralItem, new DuplicateOptions(options) { DuplicateDownstream = false });
		}
		protected IfcStructuralActivity(IfcStructuralLoadGroup group, IfcStructuralItem item, IfcStructuralLoad load, bool global) : base(group.Database)
		{
			mAppliedLoad = load;
			mGlobalOrLocal = global ? IfcGlobalOrLocalEnum.GLOBAL_COORDS : IfcGlobalOrLocalEnum.LOCAL_COORDS;
			// The item's placement reference is copied once, so a later change to the item's
			// placement is not followed by the activity.
			ObjectPlacement = item.ObjectPlacement;
			// The activity joins the load group before its relation to the item is created; the
			// relation's constructor also sets the back-link assigned here.
			group.AssignObject(this);
			mAssignedToStructuralItem = new IfcRelConnectsStructuralActivity(item, this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mAppliedLoad) + "," + GeometryStep.Enum(mGlobalOrLocal); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mAppliedLoad = GeometryStep.Link<IfcStructuralLoad>(str, ref pos, len, dictionary);
			mGlobalOrLocal = GeometryStep.ParseEnum(str, ref pos, len, IfcGlobalOrLocalEnum.GLOBAL_COORDS);
		}
	}
	/// <summary>
	/// An action: IFC2x3 writes whether it destabilizes and the reaction causing it, IFC4 only
	/// the former (optional).
	/// </summary>
	[Serializable]
	public abstract partial class IfcStructuralAction : IfcStructuralActivity
	{
		internal bool mDestabilizingLoad = false;
		protected IfcStructuralAction() : base() { }
		protected IfcStructuralAction(DatabaseIfc db, IfcStructuralAction a, DuplicateOptions options) : base(db, a, options) { mDestabilizingLoad = a.mDestabilizingLoad; }
		protected IfcStructuralAction(IfcStructuralLoadGroup group, IfcStructuralItem item, IfcStructuralLoad load, bool global) : base(group, item, load, global) { }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 has a further slot for the causing reaction, which is always written as "$".
			// ParseStep skips that field for those releases.
			return base.BuildStringSTEP(release) + "," + ParserSTEP.BoolToString(mDestabilizingLoad) + (release < ReleaseVersion.IFC4 ? ",$" : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mDestabilizingLoad = ParserSTEP.StripBool(str, ref pos, len);
			// The skipped IFC2x3 field is read and dropped so that pos lands after this entity's
			// attributes.
			if (release < ReleaseVersion.IFC4)
				ParserSTEP.StripField(str, ref pos, len);
		}
	}
	[Serializable]
	public partial class IfcStructuralPointAction : IfcStructuralAction
	{
		internal IfcStructuralPointAction() : base() { }
		internal IfcStructuralPointAction(DatabaseIfc db, IfcStructuralPointAction a, DuplicateOptions options) : base(db, a, options) { }
		public IfcStructuralPointAction(IfcStructuralLoadGroup group, IfcStructuralPointConnection connection, IfcStructuralLoadSingleForce load, bool global) : base(group, connection, load, global) { }
	}
	/// <summary>
	/// An action along a curve (IFC4; IFC2x3 writes the linear action with its length kind only).
	/// </summary>
	[Serializable]
	public partial class IfcStructuralCurveAction : IfcStructuralAction
	{
		/// <summary>
		/// TRUE_LENGTH unless the constructor's projected flag selects PROJECTED_LENGTH.
		/// </summary>
		internal IfcProjectedOrTrueLengthEnum mProjectedOrTrue = IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
		internal IfcStructuralCurveActivityTypeEnum mPredefinedType = IfcStructuralCurveActivityTypeEnum.CONST;
		internal IfcStructuralCurveAction() : base() { }
		internal IfcStructuralCurveAction(DatabaseIfc db, IfcStructuralCurveAction a, DuplicateOptions options) : base(db, a, options) { mProjectedOrTrue = a.mProjectedOrTrue; mPredefinedType = a.mPredefinedType; }
		protected IfcStructuralCurveAction(IfcStructuralLoadGroup group, IfcStructuralItem item, IfcStructuralLoad load, bool global, bool projected) : base(group, item, load, global)
		{
			mProjectedOrTrue = projected ? IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH : IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The length kind is written for every release; the curve activity type only for IFC4
			// and later, mirrored by ParseStep.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Enum(mProjectedOrTrue) + (release < ReleaseVersion.IFC4 ? "" : "," + GeometryStep.Enum(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mProjectedOrTrue = GeometryStep.ParseEnum(str, ref pos, len, IfcProjectedOrTrueLengthEnum.TRUE_LENGTH);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcStructuralCurveActivityTypeEnum.CONST);
		}
	}
	[Serializable]
	public partial class IfcStructuralLinearAction : IfcStructuralCurveAction
	{
		internal IfcStructuralLinearAction() : base() { }
		internal IfcStructuralLinearAction(DatabaseIfc db, IfcStructuralLinearAction a, DuplicateOptions options) : base(db, a, options) { }
		public IfcStructuralLinearAction(IfcStructuralLoadGroup group, IfcStructuralCurveMember member, IfcStructuralLoadLinearForce load, bool global, bool projected) : base(group, member, load, global, projected) { }
	}
	/// <summary>
	/// An action over a surface (IFC4; IFC2x3 writes the planar action with its length kind only).
	/// </summary>
	[Serializable]
	public partial class IfcStructuralSurfaceAction : IfcStructuralAction
	{
		internal IfcProjectedOrTrueLengthEnum mProjectedOrTrue = IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
		internal IfcStructuralSurfaceActivityTypeEnum mPredefinedType = IfcStructuralSurfaceActivityTypeEnum.CONST;
		internal IfcStructuralSurfaceAction() : base() { }
		internal IfcStructuralSurfaceAction(DatabaseIfc db, IfcStructuralSurfaceAction a, DuplicateOptions options) : base(db, a, options) { mProjectedOrTrue = a.mProjectedOrTrue; mPredefinedType = a.mPredefinedType; }
		/// <summary>
		/// Same as the curve action: projected selects PROJECTED_LENGTH, otherwise TRUE_LENGTH.
		/// </summary>
		protected IfcStructuralSurfaceAction(IfcStructuralLoadGroup group, IfcStructuralItem item, IfcStructuralLoad load, bool global, bool projected) : base(group, item, load, global)
		{
			mProjectedOrTrue = projected ? IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH : IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The length kind is always written; the surface activity type is appended for IFC4
			// and later.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Enum(mProjectedOrTrue) + (release < ReleaseVersion.IFC4 ? "" : "," + GeometryStep.Enum(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mProjectedOrTrue = GeometryStep.ParseEnum(str, ref pos, len, IfcProjectedOrTrueLengthEnum.TRUE_LENGTH);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcStructuralSurfaceActivityTypeEnum.CONST);
		}
	}
	[Serializable]
	public partial class IfcStructuralPlanarAction : IfcStructuralSurfaceAction
	{
		internal IfcStructuralPlanarAction() : base() { }
		internal IfcStructuralPlanarAction(DatabaseIfc db, IfcStructuralPlanarAction a, DuplicateOptions options) : base(db, a, options) { }
		public IfcStructuralPlanarAction(IfcStructuralLoadGroup group, IfcStructuralSurfaceMember member, IfcStructuralLoadPlanarForce load, bool global, bool projected) : base(group, member, load, global, projected) { }
	}
	/// <summary>
	/// The connection of an activity to the item (or element) it acts on.
	/// </summary>
	[Serializable]
	public partial class IfcRelConnectsStructuralActivity : IfcRelConnects
	{
		/// <summary>
		/// Typed as IfcProduct rather than a structural item, so an activity can also point at any
		/// other product.
		/// </summary>
		internal IfcProduct mRelatingElement = null;
		internal IfcStructuralActivity mRelatedStructuralActivity = null;
		public IfcProduct RelatingElement { get { return mRelatingElement; } set { mRelatingElement = value; } }
		public IfcStructuralActivity RelatedStructuralActivity { get { return mRelatedStructuralActivity; } set { mRelatedStructuralActivity = value; } }

		internal IfcRelConnectsStructuralActivity() : base() { }
		internal IfcRelConnectsStructuralActivity(DatabaseIfc db, IfcRelConnectsStructuralActivity r, DuplicateOptions options) : base(db, r, options)
		{
			mRelatingElement = db.Factory.Duplicate(r.mRelatingElement, options);
			mRelatedStructuralActivity = db.Factory.Duplicate(r.mRelatedStructuralActivity, options);
			// Points the duplicated activity back at this relation, which its own duplicating
			// constructor relies on.
			if (mRelatedStructuralActivity != null)
				mRelatedStructuralActivity.mAssignedToStructuralItem = this;
		}
		/// <summary>
		/// Sets the activity's back-link, so creating the relation is enough to link both sides.
		/// </summary>
		public IfcRelConnectsStructuralActivity(IfcProduct element, IfcStructuralActivity activity) : base(element.Database) { mRelatingElement = element; mRelatedStructuralActivity = activity; activity.mAssignedToStructuralItem = this; }

		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mRelatingElement) + "," + GeometryStep.Link(mRelatedStructuralActivity); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRelatingElement = GeometryStep.Link<IfcProduct>(str, ref pos, len, dictionary);
			mRelatedStructuralActivity = GeometryStep.Link<IfcStructuralActivity>(str, ref pos, len, dictionary);
			// Parsing restores the activity's back-link the same way construction does.
			if (mRelatedStructuralActivity != null)
				mRelatedStructuralActivity.mAssignedToStructuralItem = this;
		}
	}
	/// <summary>
	/// A load, named.
	/// </summary>
	[Serializable]
	public abstract partial class IfcStructuralLoad : BaseClassIfc
	{
		internal string mName = "";
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcStructuralLoad() : base() { }
		protected IfcStructuralLoad(DatabaseIfc db) : base(db) { }
		protected IfcStructuralLoad(DatabaseIfc db, IfcStructuralLoad l) : base(db, l) { mName = l.mName; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Text(mName); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len)); }
		/// <summary>
		/// Writes the three components as comma-separated numbers, X then Y then Z.
		/// </summary>
		internal static string components(Vector3d v) { return ParserSTEP.DoubleToString(v.X) + "," + ParserSTEP.DoubleToString(v.Y) + "," + ParserSTEP.DoubleToString(v.Z); }
		internal static Vector3d parseComponents(string str, ref int pos, int len)
		{
			double x = ParserSTEP.StripDouble(str, ref pos, len), y = ParserSTEP.StripDouble(str, ref pos, len), z = ParserSTEP.StripDouble(str, ref pos, len);
			// A component read as NaN becomes 0. Fields "$", "$", "-10" therefore give (0,0,-10).
			return new Vector3d(double.IsNaN(x) ? 0 : x, double.IsNaN(y) ? 0 : y, double.IsNaN(z) ? 0 : z);
		}
	}
	/// <summary>
	/// A force and moment at a point.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralLoadSingleForce : IfcStructuralLoad
	{
		internal Vector3d mForce = Vector3d.Zero, mMoment = Vector3d.Zero;
		public Vector3d Force { get { return mForce; } set { mForce = value; } }
		public Vector3d Moment { get { return mMoment; } set { mMoment = value; } }
		internal IfcStructuralLoadSingleForce() : base() { }
		internal IfcStructuralLoadSingleForce(DatabaseIfc db, IfcStructuralLoadSingleForce l, DuplicateOptions options) : base(db, l) { mForce = l.mForce; mMoment = l.mMoment; }
		public IfcStructuralLoadSingleForce(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Six numbers follow the name: force X, Y, Z, then moment X, Y, Z.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + components(mForce) + "," + components(mMoment); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mForce = parseComponents(str, ref pos, len);
			mMoment = parseComponents(str, ref pos, len);
		}
	}
	/// <summary>
	/// A force and moment per length.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralLoadLinearForce : IfcStructuralLoad
	{
		internal Vector3d mLinearForce = Vector3d.Zero, mLinearMoment = Vector3d.Zero;
		public Vector3d LinearForce { get { return mLinearForce; } set { mLinearForce = value; } }
		public Vector3d LinearMoment { get { return mLinearMoment; } set { mLinearMoment = value; } }
		internal IfcStructuralLoadLinearForce() : base() { }
		internal IfcStructuralLoadLinearForce(DatabaseIfc db, IfcStructuralLoadLinearForce l, DuplicateOptions options) : base(db, l) { mLinearForce = l.mLinearForce; mLinearMoment = l.mLinearMoment; }
		public IfcStructuralLoadLinearForce(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Linear force X, Y, Z, then linear moment X, Y, Z, read back in the same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + components(mLinearForce) + "," + components(mLinearMoment); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mLinearForce = parseComponents(str, ref pos, len);
			mLinearMoment = parseComponents(str, ref pos, len);
		}
	}
	/// <summary>
	/// A force per area.
	/// </summary>
	[Serializable]
	public partial class IfcStructuralLoadPlanarForce : IfcStructuralLoad
	{
		internal Vector3d mPlanarForce = Vector3d.Zero;
		public Vector3d PlanarForce { get { return mPlanarForce; } set { mPlanarForce = value; } }
		internal IfcStructuralLoadPlanarForce() : base() { }
		internal IfcStructuralLoadPlanarForce(DatabaseIfc db, IfcStructuralLoadPlanarForce l, DuplicateOptions options) : base(db, l) { mPlanarForce = l.mPlanarForce; }
		public IfcStructuralLoadPlanarForce(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Only the three force-per-area components follow the name.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + components(mPlanarForce); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPlanarForce = parseComponents(str, ref pos, len);
		}
	}
	/// <summary>
	/// NOTDEFINED is the starting theory type of a result group and the fallback when it is parsed.
	/// </summary>
	public enum IfcAnalysisTheoryTypeEnum { FIRST_ORDER_THEORY, SECOND_ORDER_THEORY, THIRD_ORDER_THEORY, FULL_NONLINEAR_THEORY, USERDEFINED, NOTDEFINED };
}
