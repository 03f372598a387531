/*
 * Represents an IFC connected face set, a collection of faces, and moves it between STEP text,
 * JSON, XML, the tree view and Rhino geometry. Reading and writing just pass the face list through
 * each format. GetBrepGeometry turns the faces into Rhino geometry, joining advanced faces into a
 * brep or falling back to a mesh. In the other direction, CreateFromBrep calls convertBrep, which
 * tries advanced faces first, then mapped polygons, and last TriangulateBrepToFaces. That method
 * has its own planar-loop and mesh paths and ends with a plain Rhino mesh.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rhino.Collections;
using Rhino.Geometry;
using Eto.Forms;
using ZenviNia.Forms;
using ZenviNia.STEP;
using Newtonsoft.Json;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Links to <see href="http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcgeometryresource/lexical/ifcconnectedfaceset.htm">IfcConnectedFaceSet Documentation</see>
	/// </summary>
	[Serializable]
	public partial class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
	{
		#region Fields
		internal BrepFaceMapper mOriginalBrep = null;
		internal SET<IfcFace> mOriginalFaces = null;
		internal bool mOptimized = false;
		#endregion

		public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
		{
			// The node is expanded whenever there are faces, even if the caller passed expand as
			// false.
			return base.RequestRootNode(node, expand || mCfsFaces.Count > 0, prefix);
		}
		public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
		{
			base.RequestNodes(treeView, node);
			addNodes(CfsFaces, "IFC CONNECTED FACE SET :CfsFaces", node);
		}
		internal override IfcRepresentationItem CreateTessellatedSet(IfcRoot.GeometryContext allRepresentationItems)
		{
			double tolerance = mDatabase.Tolerance;
			SET<IfcFace> cf = CfsFaces;
			// The closedness argument is TRUE for a closed shell, FALSE for an open shell and
			// UNKNOWN for a plain connected face set.
			IfcTessellatedFaceSet ttfs = CreateTessellatedFaceSet(mDatabase, cf, (this is IfcClosedShell) ? IfcLogicalEnum.TRUE : ((this is IfcOpenShell) ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN), tolerance);
			if (ttfs != null)
			{
				// The tessellated set replaces this item in the database only when one was built;
				// otherwise null is returned.
				ReplaceDatabase(ttfs);
				return ttfs;
			}
			return null;
		}

		public SET<IfcFace> CfsFaces { get { return mCfsFaces; } }

		internal SET<IfcFace> mCfsFaces = new SET<IfcFace>();

		#region Constructor
		internal IfcConnectedFaceSet() : base() 
		{
		}
		internal IfcConnectedFaceSet(DatabaseIfc db, IfcConnectedFaceSet cfs, DuplicateOptions options) : base(db, cfs, options)
		{
			// Each face is duplicated into the target database, so the copy shares no face with
			// the source.
			CfsFaces.AddRange(cfs.CfsFaces.ConvertAll<IfcFace>(x => new IfcFace(db, x, options)));
		}
		/// <summary>
		/// Constructor for IfcConnectedFaceSet
		/// </summary>
		/// <param name="faces">IfcFace entities to populate CfsFaces</param>
		public IfcConnectedFaceSet(IEnumerable<IfcFace> faces) : base(faces.First().mDatabase)
		{
			// The database comes from the first face, so an empty sequence makes First() throw
			// before any face is added.
			mCfsFaces.AddRange(faces);
		}
		#endregion

		#region Methods
		protected override List<T> Extract<T>(Type type)
		{
			List<T> extract = base.Extract<T>(type);
			foreach (var f in CfsFaces)
				extract.AddRange(f.Extract<T>());
			return extract;
		}

		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			CfsFaces.AddRange(GeometryStep.ParseJson<IfcFace>(mDatabase, obj["CfsFaces"]));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "CfsFaces", CfsFaces.Cast<IBaseClassIfc>(), this, options);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// An empty face list writes an empty string rather than "()".
			if (mCfsFaces.Count == 0)
				return "";
			// Faces are written as a parenthesised list of references, for example
			// "(#12,#15,#18)".
			return "(" + String.Join(",", CfsFaces.Select(x => "#" + x.StepId)) + ")";
		}
		internal override void ParseStep(string ifcStatement, ref int strRef, ReleaseVersion release, int lineNum, ConcurrentDictionary<int, BaseClassIfc> parsed)
		{
			List<int> strings = ParserSTEP.StripListLink(ifcStatement, ref strRef, lineNum);
			// Each referenced id must already be in parsed; a missing id makes the dictionary
			// indexer throw.
			CfsFaces.AddRange(strings.ConvertAll(x => (IfcFace)parsed[x]));
		}
		internal override void ReadXml(XmlElement entity)
		{
			base.ReadXml(entity);
			foreach (XmlNode node in entity.ChildNodes)
			{
				if (string.Compare(node.Name, "CfsFaces") == 0)
				{
					foreach(XmlNode nn in node.ChildNodes)
					{
						// Child nodes that are not elements give null through the as cast and are
						// skipped below.
						IfcFace face = mDatabase.ReadXmlElement<IfcFace>(nn as XmlElement);
						if (face != null)
							CfsFaces.Add(face);
					}
				}
			}
		}
		internal override void WriteXml(XmlElement entity, BaseClassIfc host, Dictionary<string, XmlElement> Dict)
		{
			base.WriteXml(entity, host, Dict); 
			// The CfsFaces element is appended even when there are no faces.
			XmlElement faceArr = entity.OwnerDocument.CreateElement("CfsFaces", mDatabase.mXmlNamespace);
			entity.AppendChild(faceArr);
			foreach (IfcFace vg in CfsFaces)
			{
				faceArr.AppendChild(vg.toXmlElement(entity.OwnerDocument, "", host, Dict));
			}
		}
		internal override bool IsGeometricallyEqual(BaseClassIfc e, double tol)
		{
			IfcConnectedFaceSet cfs = e as IfcConnectedFaceSet;
			if (null == cfs || mCfsFaces.Count != cfs.mCfsFaces.Count)
				return false;
			// Matching ignores order, and each face in the other set can be used only once. For
			// example, faces A, A can match A', A' but not A', B'.
			List<IfcFace> faces = cfs.CfsFaces.ToList();
			foreach (IfcFace f in CfsFaces)
			{
				bool found = false;
				for(int i=0;i<faces.Count;i++)
				{
					if(f.IsGeometricallyEqual(faces[i], tol))
					{
						found = true;
						// Removing the matched face stops a second face here from pairing with it.
						faces.RemoveAt(i);
						break;
					}
				}
				if (found)
					continue;
				return false;
			}
			// The base comparison runs only after every face has found a partner.
			return base.IsGeometricallyEqual(e, tol);
		}
		protected override IfcRepresentationItem DuplicateWorker(DatabaseIfc db, DuplicateOptions options)
		{
			// Shared geometry is reused only for items with no style or layer assignment.
			if (options.CommonGeometry && StyledByItem == null && LayerAssignment == null)
			{
				IfcConnectedFaceSet dup = db.Factory.Duplicate(this, options) as IfcConnectedFaceSet;
				// The cache key is the comma-joined step ids of the duplicated faces, for example
				// "12,15,18". An earlier duplicate with the same face ids gives the same key.
				string hash = string.Join(",", dup.mCfsFaces.Select(x=>x.StepId));
				if (options.CommonGeometryCache.FaceBasedSurfaceModels.TryGetValue(hash, out IfcConnectedFaceSet cfs))
				{
					// On a cache hit the new duplicate is removed from the database and the cached
					// set is returned.
					db[dup.StepId] = null;
					return cfs;
				}
				options.CommonGeometryCache.FaceBasedSurfaceModels[hash] = dup;
				return dup;
			}
			return null;
		}
		internal override int GetStepNumber()
		{
			// The step number comes from the last face when there is one, and from this item's own
			// StepId only when the set is empty.
			IfcFace f = mCfsFaces.LastOrDefault();
			if (f != null)
				return f.GetStepNumber();
			return StepId;
		}
		protected override bool DisposeWorker(bool children)
		{
			if (children)
			{
				// The loop runs over a copy, so it does not enumerate mCfsFaces directly while
				// faces are disposed.
				List<IfcFace> faces = mCfsFaces.ToList();
				foreach(IfcFace f in faces)
				{
					if (f != null)
						f.Dispose(children: children);
				}
			}
			return base.DisposeWorker(children);
		}
		internal IEnumerable<IfcCartesianPoint> GetDistinctCartesianPoints()
		{
			// Points are de-duplicated by StepId, not by coordinates, so two point entities at the
			// same location both appear.
			Dictionary<int, IfcCartesianPoint> points = new();
			IfcCartesianPoint dup;
			foreach(IfcFace f in CfsFaces)
			{
				foreach(IfcFaceBound fb in f.Bounds)
				{
					foreach (IfcCartesianPoint cp in fb.Bound.Extract<IfcCartesianPoint>())
					{
						if (!points.TryGetValue(cp.StepId, out dup))
							points[cp.StepId] = cp;
					}
				}
			}
			return points.Values;
		}
		internal override GeometryBase GetBrepGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			bool polyPreferred = options.ConnectedFaceSetsAsMesh;
			if (!polyPreferred)
			{
				int limit = options.MaxFacesFacetedAsBrep;
				// A limit of zero or less means no limit. With a limit of 500, a set of 499 faces
				// tries the brep path, but 500 faces go straight to the mesh.
				if (limit <= 0 || mCfsFaces.Count < limit)
				{
					Brep brep = CreateBrepFromFaces(options, cache);
					if (brep != null)
						return brep;
				}
			}
			// The mesh is also used when brep creation returns null.
			return CreateMesh(new MeshingParameters() { Tolerance = options.Tolerance});
		}
		internal Brep CreateBrepFromFaces(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			int faces = mCfsFaces.Count;
			if (faces < 1)
				return null;
			List<Brep> breps = new();
			List<IfcFace> faceList = CfsFaces.ToList();
			// The brep path is used only when every face is advanced; otherwise the caller falls
			// back to a mesh.
			if(faceList[0] is IfcAdvancedFace aface0)
			{
				// The first face is built with the geometry cache, and the later faces below
				// without it.
				Brep aBrep = aface0.getBrep(options, cache);
				if (aBrep != null)
					breps.Add(aBrep);
			}
			else
				return null;
			for(int i = 1; i < mCfsFaces.Count; i++)
			{
				if (faceList[i] is IfcAdvancedFace aface)
				{
					Brep aBrep = aface.GetBrep(options);
					if (aBrep != null)
						breps.Add(aBrep);
				}
				else
					return null;
			}
			if (breps.Count == 0)
				return null;
			// If joining leaves one piece it is returned. Several pieces are merged into one brep,
			// and an empty result gives null.
			Brep[] joined = Brep.JoinBreps(breps, options.Tolerance);
			if (joined == null || joined.Length < 1)
				return null;
			if (joined.Length == 1)
				return joined[0];
			return Brep.MergeBreps(joined, options.Tolerance);
		}

		internal static IfcConnectedFaceSet CreateFromBrep(DatabaseIfc db, Brep tbrep, GeometryToIfcOptions options)
		{
			List<IfcFace> faces = convertBrep(db, tbrep, options);
			if (faces != null && faces.Count > 0)
				return new IfcConnectedFaceSet(faces);
			return null;
		}
		protected static List<IfcFace> convertBrep(DatabaseIfc db, Brep tbrep, GeometryToIfcOptions options)
		{
			// Kinky faces are split once here. The copied options below have the split count set
			// to zero, and the caller's options are left unchanged.
			Brep brep = SplitKinkyFacesWithinLimit(tbrep, options);
			GeometryToIfcOptions optionsNoSplit = new GeometryToIfcOptions(options);
			optionsNoSplit.SplitKinkyMaximumFaceCount = 0;
			// Advanced faces are tried only after IFC2x3, outside the reference view, when
			// advanced breps are enabled and at least one face is not planar. An all-planar brep
			// goes straight to polygons.
			if (db.ModelView != ModelView.Ifc4Reference && optionsNoSplit.GenerateAdvancedBreps && db.Release > ReleaseVersion.IFC2x3)
			{
				bool planar = true;
				foreach (BrepFace face in brep.Faces)
				{
					if (!face.IsPlanar(optionsNoSplit.DeviationTolerance))
					{
						planar = false;
						break;
					}
				}
				if(!planar)
				{
					List<IfcFace> faces = CreateFacesFromBrep(db, brep, optionsNoSplit);
					if (faces != null && faces.Count > 0)
						return faces;
				}
			}
			// Any exception from the polygon mapper is swallowed, so failure there falls through
			// to triangulation.
			try
			{
				BrepFaceMapper mapper = BuildMeshData(brep, optionsNoSplit);
				if (mapper != null)
				{
					List<IfcFace> faces = mapper.generatePolygons(db);
					if (faces != null && faces.Count > 0)
						return faces;
				}
			}
			catch
			{

			}
			return TriangulateBrepToFaces(db, brep, optionsNoSplit);
		}

		internal static List<IfcFace> TriangulateBrepToFaces(DatabaseIfc db, Brep brep, GeometryToIfcOptions options)
		{
			MeshingParameters miso = options.MeshingParameters;
			double tolerance = options.DeviationTolerance;
			double tt = options.Tolerance;
			BoundingBox bb = brep.GetBoundingBox(false);
			// The default target edge length is one hundredth of the bounding box diagonal. For
			// example, a diagonal of 50 gives 0.5.
			double estmLength = bb.Diagonal.Length / 100; //some percetage of the size
			if (miso != null)
			{
				// With a tolerance of 0.01, a maximum of 2 and a minimum of 0.5 give (2 + 0.5) / 2
				// = 1.25. A maximum of 2 with a minimum below the tolerance gives 2.
				if (!double.IsNaN(miso.MaximumEdgeLength) && miso.MaximumEdgeLength > tolerance)
				{
					if (double.IsNaN(miso.MinimumEdgeLength) || miso.MinimumEdgeLength < tolerance)
						estmLength = miso.MaximumEdgeLength;
					else
						estmLength = (miso.MaximumEdgeLength + miso.MinimumEdgeLength) / 2;
				}
				else if (!double.IsNaN(miso.MinimumEdgeLength) && miso.MinimumEdgeLength > tolerance)
					estmLength = miso.MinimumEdgeLength;
			}
			// An explicit target edge length in the options overrides all the estimates above.
			if (!double.IsNaN(options.MeshTargetEdgeLength))
				estmLength = options.MeshTargetEdgeLength;
			Mesh overall = new Mesh();
			NodeOctree no = new NodeOctree(tolerance, bb);
			// Points are added at index kLastLevel + 1, and loc.Index is later used as a vertex
			// index of overall. Octree indices must therefore stay in step with the order of
			// overall.Vertices.
			no.kLastLevel = -1;
			foreach (BrepEdge edge in brep.Edges)
			{
				// An edge shorter than the tolerance adds a single vertex at its midpoint, unless
				// one is already found there.
				if (edge.GetLength() < tolerance)
				{
					Point3d middle = (edge.PointAtStart + edge.PointAtEnd) / 2;
					if (no.Find(middle) == null)
					{
						overall.Vertices.Add(middle);
						no.Add(no.kLastLevel + 1, middle);
					}
				}
			}
			try
			{
				List<BrepFace> jfaces = new List<BrepFace>();
				Dictionary<int, Polyline> dict = new Dictionary<int, Polyline>();
				foreach (BrepFace face in brep.Faces)
				{
					// A face whose naked edges lie in one plane is kept for polyloop output after
					// the mesh is done. Every other face is meshed into overall.
					Plane plane = BrepExtruder.verifyNakedEdgesLay(face, options.DeviationTolerance, tt);
					if (plane.IsValid)
						jfaces.Add(face);
					else
					{
						// A face that is closed in either direction abandons the mesh path, and
						// control falls to the render mesh.
						if (face.IsClosed(0) || face.IsClosed(1))
						{
							overall = null;
							break;
						}

						List<Polyline> polylines = CollectLoopPolylines(face, estmLength, tolerance, dict);
						if (polylines.Count > 0)
						{
							plane = ArcCalculator.checkplanar(polylines[0], tt);
							Polyline polyline = polylines[0];
							if (!plane.IsValid)
							{
								// One loop of five points is a closed quadrilateral, four corners
								// plus the repeated start. When it is not planar it is split into
								// the triangles 0-1-2 and 0-2-3.
								if (polylines.Count == 1 && polyline.Count == 5)
								{
									List<int> ids = new List<int>();
									foreach (Point3d p3 in polyline.Take(polyline.Count - 1))
									{
										TreeNode<int, PointLocation> loc = no.Find(p3);
										if (loc == null)
										{
											overall.Vertices.Add(p3);
											loc = no.Add(no.kLastLevel + 1, p3);
										}
										ids.Add(loc.Index);
									}
									overall.Faces.AddFace(ids[0], ids[1], ids[2]);
									overall.Faces.AddFace(ids[0], ids[2], ids[3]);
									continue;
								}
								overall = null;
								break;
							}
							if (polylines.Count == 1 && polyline.Count == 5)
							{
								List<int> ids = new List<int>();
								foreach (Point3d p3 in polyline.Take(polyline.Count - 1))
								{
									TreeNode<int, PointLocation> loc = no.Find(p3);
									if (loc == null)
									{
										overall.Vertices.Add(p3);
										loc = no.Add(no.kLastLevel + 1, p3);
									}
									ids.Add(loc.Index);
								}
								// A planar quadrilateral stays a quad face unless every face must
								// be triangulated.
								if (options.TriangulateAllFaces)
								{
									overall.Faces.AddFace(ids[0], ids[1], ids[2]);
									overall.Faces.AddFace(ids[0], ids[2], ids[3]);
								}
								else
									overall.Faces.AddFace(ids[0], ids[1], ids[2], ids[3]);
							}
							else
							{
								{
									BoundingBox smallBB = face.GetBoundingBox(plane);
									// A face that is thicker than the deviation tolerance,
									// measured along the plane normal, abandons the mesh path.
									if (smallBB.Max.Z - smallBB.Min.Z > options.DeviationTolerance)
									{
										overall = null;
										break;
									}
									Transform toxy = Transform.PlanarProjection(plane);
									List<Polyline> plinesOnZPlane = new List<Polyline>();
									NodeOctree nodeSmall = new NodeOctree(tolerance, face.GetBoundingBox(false));
									foreach (Polyline outerBoundary in polylines)
									{
										Polyline pline = new Polyline(outerBoundary.Count);
										foreach (Point3d p3 in outerBoundary.GetRange(0, outerBoundary.Count - 1))
										{
											TreeNode<int, PointLocation> loc = no.Find(p3);
											if (loc == null)
											{
												overall.Vertices.Add(p3);
												loc = no.Add(no.kLastLevel + 1, p3);
											}
											Point3d pt = loc.Data.Location;
											pt.Transform(toxy);
											pline.Add(pt);
											nodeSmall.Add(loc.Index, pt);
										}
										// The loop is closed again because the last point was left
										// out of the range above.
										pline.Add(pline[0]);
										plinesOnZPlane.Add(pline);
									}
									Brep[] projectionPlane = Brep.CreatePlanarBreps(plinesOnZPlane.Select(x => x.ToPolylineCurve()), options.Tolerance);
									if (projectionPlane == null || projectionPlane.Length < 1)
									{
										overall = null;
										break;
									}
									// The first face of the planar brep is compared by area with
									// the whole planar brep. If they differ by more than 10
									// percent the path is abandoned; for example, areas of 100 and
									// 120 give a ratio of about 0.83.
									AreaMassProperties amp1 = AreaMassProperties.Compute(projectionPlane[0].Faces[0].DuplicateFace(false));
									AreaMassProperties amp2 = AreaMassProperties.Compute(projectionPlane[0]);
									if (Math.Abs(amp1.Area / amp2.Area - 1) > 0.1)
									{
										overall = null;
										break;
									}

									Mesh meshWorker = new Mesh();
									string issue = "";
									MeshPostProcessor.MeshBuildOptions pool = new MeshPostProcessor.MeshBuildOptions(tolerance) { Tolerance = tolerance, CountHowManyInside = false };
									if (!MeshPostProcessor.GetMesh(projectionPlane[0], plane, null, plinesOnZPlane, new NodeOctree(tolerance, face.GetBoundingBox(false)) { kLastLevel = -1 }, pool, null, ref meshWorker, ref issue))
									{
										overall = null;
										break;
									}
									var mps = new List<int>();
									// Worker mesh vertices are mapped through nodeSmall, which
									// holds the projected boundary points under their indices in
									// overall.
									foreach (var point in meshWorker.Vertices.ToPoint3dArray())
									{
										var loc = nodeSmall.Find(point);
										if (loc == null)
											loc = nodeSmall.Add(nodeSmall.kLastLevel + 1, point);
										mps.Add(loc.Index);
									}
									foreach (var tri in meshWorker.Faces)
									{
										if (tri.IsTriangle)
											overall.Faces.AddFace(mps[tri.A], mps[tri.B], mps[tri.C]);
										else
											overall.Faces.AddFace(mps[tri.A], mps[tri.B], mps[tri.C], mps[tri.D]);
									}
								}
							}
						}
					}
				}
				// The points are created in vertex order, so points[i] belongs to mesh vertex i.
				// The planar faces that were set aside become polyloop faces with their inner
				// bounds, and each mesh face then becomes a triangle or quad loop.
				if (overall != null && overall.IsValid)
				{
					List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
					List<IfcFace> faces = new List<IfcFace>();
					foreach (Point3d p3 in overall.Vertices.ToPoint3dArray())
					{
						points.Add(new IfcCartesianPoint(db, p3));
					}
					foreach (BrepFace face in jfaces)
					{
						List<Polyline> polylines = CollectLoopPolylines(face, estmLength, tolerance, dict);
						if (polylines.Count == 0)
							continue;
						IfcFace ifcFace = new IfcFace(new IfcFaceOuterBound(CreatePolyLoop(db, polylines[0], points, no), true));
						foreach (Polyline outerBoundary in polylines.Skip(1))
						{
							IfcFaceBound inner = new IfcFaceBound(CreatePolyLoop(db, outerBoundary, points, no), true);
							ifcFace.Bounds.Add(inner);
						}
						faces.Add(ifcFace);
					}
					foreach (MeshFace f in overall.Faces)
					{
						List<IfcCartesianPoint> lcp = new List<IfcCartesianPoint>();
						lcp.Add(points[f.A]);
						lcp.Add(points[f.B]);
						lcp.Add(points[f.C]);
						if (f.IsQuad)
							lcp.Add(points[f.D]);
						IfcFace ifcFace = new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(lcp), true));
						faces.Add(ifcFace);
					}
					return faces;
				}
			}
			catch (Exception)
			{
			}
			// This fallback runs whenever the paths above give no faces or throw.
			Point3d dist = Point3d.Origin;
			BoundingBox br = brep.GetBoundingBox(false);
			if (br.IsValid)
			{
				Point3d pt = br.Center;
				// A brep whose centre lies more than 10000 from the origin is meshed on a copy
				// moved to the origin. The mesh is then moved back by the same offset.
				if (pt.DistanceTo(Point3d.Origin) > 10000)
				{
					dist = br.Center;
					brep = brep.DuplicateBrep();
					brep.Translate(-dist.X, -dist.Y, -dist.Z);
				}
			}
			if (miso == null)
			{
				// Without meshing parameters, the render-quality defaults are used with the
				// deviation tolerance. The minimum edge length is three times that tolerance, so
				// 0.001 gives 0.003.
				miso = MeshingParameters.QualityRenderMesh;
				miso.Tolerance = options.DeviationTolerance;
				miso.MinimumEdgeLength = 3 * options.DeviationTolerance;
				miso.JaggedSeams = false;
				miso.RefineGrid = false;
			}
			Mesh rhinoMesh = ZenviNia.SolviFen.GGRhino.BrepToMesh(brep, miso);
			if (rhinoMesh != null)
			{
				if (dist.DistanceTo(Point3d.Origin) > 0)
					rhinoMesh.Translate(dist.X, dist.Y, dist.Z);
				return IfcFace.FacesOfMesh(db, rhinoMesh);
			}
			// When every path fails, a message is printed and null is returned.
			ggBasic.printMessage("File.ConvertBrep: Polyline and well as mesh generation failed");
			return null;
		}
		#endregion
	}
}
