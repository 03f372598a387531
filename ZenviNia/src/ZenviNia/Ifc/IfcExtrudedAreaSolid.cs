/*
 * Represents a solid swept straight from a planar profile along a direction for a depth, and
 * converts it between IFC data and Rhino geometry. Direction and depth are read and written after
 * the base swept-area fields in STEP, JSON and XML. The ExtrudedDirection setter and DisposeWorker
 * keep the direction's referencer list in step with this solid. Most geometry requests first try
 * CreateSweepProfile and ExtrusionBuilder for a native Extrusion, then fall back to base geometry
 * or to a Brep from CreateBrepFromCurves. Static factories work the other way, turning curves,
 * Breps and Rhino extrusions into profiles, placements and directions, and add the StepIds of new
 * entities to a caller-supplied map list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Geometry;
using ZenviNia.STEP;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Newtonsoft.Json.Linq;
using System.Xml;
using ZenviNia.Ifc;
using System.Collections.Concurrent;
using ZenviNia.Forms;
using Eto.Forms;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Beyond the base swept area the only stored state is the direction and the depth. The solid
	/// runs from the profile plane to that plane moved by the direction's vector times Depth, as
	/// GetExtrusionVector computes.
	/// </summary>
	[Serializable]
	public class IfcExtrudedAreaSolid : IfcSweptAreaSolid
	{
		/// <summary>
		/// A null direction is treated as world Z by GetExtrusionVector, CreateSweepProfile,
		/// getBrep and flattenPlacement. Assigning through the property also registers this solid
		/// with the direction.
		/// </summary>
		private IfcDirection mExtrudedDirection = null;
		/// <summary>
		/// Signed length along the direction. CreateSweepProfile multiplies it by the parallel sign
		/// of the direction and lifts magnitudes below tolerance up to the tolerance.
		/// </summary>
		private double mDepth;
		/// <summary>
		/// Passes expand as true whenever a direction is set, even when the caller asked for no
		/// expansion.
		/// </summary>
		public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
		{
			return base.RequestRootNode(node, expand || mExtrudedDirection != null, prefix);
		}
		public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
		{
			// Base nodes are added first, then the direction is added under node with the "__"
			// label.
			base.RequestNodes(treeView, node);
			addNode(ExtrudedDirection, "__", node);
		}
		public IfcDirection ExtrudedDirection
		{
			get { return mExtrudedDirection; }
			// Adds this solid to the new direction's referencer list. A null value leaves nothing
			// to register.
			set { 
				mExtrudedDirection = value;
				mExtrudedDirection?.mReferencers.Add(this);
			}
		}
		public double Depth {get { return mDepth; } set { mDepth = value; } }
		internal IfcExtrudedAreaSolid() : base() { }
		/// <summary>
		/// Copies into database m. The direction goes through the factory's Duplicate with the same
		/// options, while the depth is copied as a plain number.
		/// </summary>
		internal IfcExtrudedAreaSolid(DatabaseIfc m, IfcExtrudedAreaSolid p, DuplicateOptions options) : base(m, p, options) { ExtrudedDirection = m.Factory.Duplicate<IfcDirection>(p.ExtrudedDirection, options); mDepth = p.mDepth; }
		/// <summary>
		/// Defaults the direction to the database factory's ZAxis, so the solid extrudes along the
		/// profile plane's normal in its own frame.
		/// </summary>
		public IfcExtrudedAreaSolid (IfcProfileDef prof, double depth) : base(prof) { ExtrudedDirection = mDatabase.Factory.ZAxis; mDepth = depth;}
		/// <summary>
		/// Assigns the field directly rather than through the property, so dir is not registered
		/// with this solid.
		/// </summary>
		public IfcExtrudedAreaSolid (IfcProfileDef prof, IfcDirection dir, double depth) : base(prof) 
		{ mExtrudedDirection = dir; mDepth = depth;}
		public IfcExtrudedAreaSolid (IfcProfileDef prof, IfcAxis2Placement3D position, double depth) : base(prof, position) 
		{ ExtrudedDirection = mDatabase.Factory.ZAxis; mDepth = depth; }
		/// <summary>
		/// A null dir leaves the field null, which the geometry code reads as world Z.
		/// </summary>
		public IfcExtrudedAreaSolid(IfcProfileDef prof, IfcAxis2Placement3D position, IfcDirection dir, double depth) : base(prof, position)
		{ if (dir != null)
				mExtrudedDirection = dir;
			mDepth = depth;
		}
		internal override void parseJObject(JObject jObject)
		{
			base.parseJObject(jObject); 
			// The direction is replaced only when ExtrudedDirection is a JSON object. Depth is
			// always read through extractDouble after the base fields.
			if (jObject["ExtrudedDirection"] is JObject jdir)
				ExtrudedDirection = mDatabase.ParseJsonObject<IfcDirection>(jdir);
			mDepth = extractDouble(jObject["Depth"]);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{ base.setJSON(obj, host, options);
			// Writes the direction as a nested object produced with this solid as host, followed
			// by the raw depth.
			obj["ExtrudedDirection"] = ExtrudedDirection.getJson(this, options);
			obj["Depth"] = mDepth;
		}
		/// <summary>
		/// Appends two attributes after the base string: a #reference to the direction's StepId,
		/// then the depth in STEP number form. ParseStep reads them back in this same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) +",#" + mExtrudedDirection.StepId.ToString() + "," + STEPnumber(mDepth); }
		/// <summary>
		/// Reads the same two attributes in the same order after the base. The link is resolved
		/// through dictionary, whose indexer throws if the id is absent, and a link to a
		/// non-direction entity gives a null direction through the as cast. The double follows.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{ base.ParseStep(str, ref pos, release, len, dictionary); ExtrudedDirection = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcDirection; mDepth = ParserSTEP.StripDouble(str, ref pos, len); }
		internal override void ReadXml(XmlElement element)
		{
			base.ReadXml(element);
			// Child element names are matched case-insensitively. Double.Parse follows the current
			// culture and throws on malformed text.
			foreach (XmlNode node in element.ChildNodes)
			{
				string name = node.Name;
				if (string.Compare(name, "ExtrudedDirection", true) == 0)
					ExtrudedDirection = mDatabase.ReadXmlElement<IfcDirection>(node as XmlElement);
				else if (string.Compare(name, "Depth", true) == 0)
					mDepth = Double.Parse(node.InnerText);
			}
			// The Depth attribute is read after the children, so it overrides a Depth child
			// element when both are present.
			if (element.HasAttribute("Depth"))
				mDepth = Double.Parse(element.Attributes["Depth"].Value);
		}
		/// <summary>
		/// Writes the direction as a child element and the depth as an attribute. ReadXml accepts
		/// both the child and the attribute form for depth.
		/// </summary>
		internal override void WriteXml(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> objLookup)
		{ base.WriteXml(element, host, objLookup); element.AppendChild(ExtrudedDirection.toXmlElement(element.OwnerDocument, "ExtrudedDirection", this, objLookup)); element.SetAttribute("Depth", mDepth.ToString()); }
		internal override void ApplyUnitScale(BaseClassIfc.UnitScale scale)
		{ mDepth = Math.Max(mDepth, scale.Numerator / scale.Denominator); }
		internal override bool IsGeometricallyEqual(BaseClassIfc other, double tol)
		{ if (!(other is IfcExtrudedAreaSolid o && o != null))
				return false;
			// Depth is compared against the database tolerance, then the direction is compared
			// with tol. The base comparison runs only when both match.
			if (Math.Abs(mDepth - o.mDepth) > mDatabase.Tolerance)
				return false;
			if (ExtrudedDirection.IsEquivalentTo(o.ExtrudedDirection, tol))
				return base.IsGeometricallyEqual(other, tol);
			return false;
		}
		/// <summary>
		/// Returns rep as a plain extrusion when it is one and is not tapered. With a positive tol
		/// it also requires the direction to be parallel or opposite to world Z; IsParallelTo
		/// returns 0 when it is neither. A zero or negative tol skips the direction check.
		/// </summary>
		internal static IfcExtrudedAreaSolid AsParallelExtrusion(IfcRepresentationItem rep, double tol)
		{
			if (!(rep is IfcExtrudedAreaSolid eas && eas != null))
				return null;
			if (rep is IfcExtrudedAreaSolidTapered)
				return null;
			if (tol > 0)
			{
				Vector3d dir = eas.ExtrudedDirection.Vector3d;
				if (dir.IsParallelTo(Vector3d.ZAxis, tol) == 0)
					return null;
			}
			return eas;
		}
		internal IfcExtrudedAreaSolid(IfcProfileDef p, IfcAxis2Placement3D position, double depth, List<int> map)
		: base(p, position)
		{
			// Both branches set a Z direction and the depth. A non-null map also receives this
			// solid's StepId.
			if (map == null)
			{
				ExtrudedDirection = mDatabase.Factory.ZAxis;
				mDepth = depth;
				return;
			}
			map.Add(StepId);
			ExtrudedDirection = mDatabase.Factory.ZAxis;
			mDepth = depth;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Detaches this solid from the direction's referencers first. When children is true
			// the direction itself is also disposed, before the base disposal runs.
			ExtrudedDirection?.mReferencers.Remove(this);
			if (children)
				mExtrudedDirection?.Dispose(true);
			return base.DisposeWorker(children);
		}
		public override void roundDimensions(int digits)
		{ base.roundDimensions(digits); mDepth = Math.Round(mDepth, digits);
			IfcAxis2Placement3D position = Position;
			if(position != null)
			{
				// For digits 2 and a rounded depth of 0.5, fac is 10^-3 / 0.5 = 0.002.
				double fac = Math.Pow(10, -(digits + 1)) / mDepth;
				position.RefDirection?.reverseVector(fac);
				position.Axis?.reverseVector(fac); }
			}
		/// <summary>
		/// Reports the direction's StepId when a direction exists, and the base number otherwise.
		/// </summary>
		internal override int GetStepNumber() { return ExtrudedDirection?.StepId ?? base.GetStepNumber(); }
		internal static IfcExtrudedAreaSolid ExtrudeBrep(DatabaseIfc m, Brep brep, double depth, List<int> map, double tol)
		{ 
			Plane plane = Plane.WorldXY;
			// The extrusion plane comes from the first face, which must be planar within tol;
			// otherwise the result is null.
			if(!(brep.Faces[0] as Surface).TryGetPlane(out plane, tol))
				return null;
			Brep temp = brep.DuplicateBrep();
			Vector3d normal = plane.ZAxis;
			normal.Unitize();
			// The copy is moved back by half the depth along the unit normal, so an extrusion of
			// normal * depth is centred on the original face. For depth 10 the solid spans -5 to
			// +5 around the face.
			temp.Translate(-normal * depth / 2);
			return IfcExtrudedAreaSolid.CreateFromBrepEdges(m, temp, normal * depth, map, tol);
		}
		internal static IfcExtrudedAreaSolid CreateFromBrepEdges(DatabaseIfc m, Brep brep, Vector3d extrude, List<int> map, double tol)
		{
			// All edges are joined. When they form exactly one curve, CreateFromCurveProfile
			// handles it directly.
			Curve[] joinedEdge = Curve.JoinCurves(BasicOpenNurbs.getEdges(brep));
			if (joinedEdge != null && joinedEdge.Length == 1)
				return CreateFromCurveProfile(m, joinedEdge[0], extrude, "", map, tol);
			Plane n = Plane.WorldXY;
			IfcRepresentationItem.ConvertCurveOptions tc = new IfcRepresentationItem.ConvertCurveOptions(m.Tolerance, m.Tolerance, m.ToleranceAngleRadians);
			// For any other edge set, tryCreateFromKink builds an arbitrary closed profile and
			// reports its plane in n.
			IfcProfileDef prof = IfcArbitraryClosedProfileDef.tryCreateFromKink(m, typeof(IfcArbitraryClosedProfileDef).Name, brep, tc, extrude, map, out n);
			if (prof == null)
				return null;
			IfcAxis2Placement3D position = null;
			Vector3d temp = extrude;
			// When n lies off the origin, or its normal is not parallel to world Z within the
			// default tolerance, the extrusion is re-expressed in n's local coordinates by mapping
			// its tip point n.Origin + extrude. An explicit placement is then made from n.
			if (n.Origin.DistanceTo (Point3d.Origin) > tol || n.ZAxis.IsParallelTo(Vector3d.ZAxis) != 1)
			{
				Transform toXY = Transform.ChangeBasis(Plane.WorldXY, n);
				Point3d tp = n.Origin + temp;
				tp.Transform(toXY);
				temp = new Vector3d(tp.X, tp.Y, tp.Z);
				position = new IfcAxis2Placement3D(m, n, map);
			}

			map.Add(prof.StepId);
			IfcDirection d = new IfcDirection(m, temp, map); 
			// The Plane overload below receives map. The placement overload used after it does
			// not, so the solid's id is added to map by hand.
			if (position == null)
				return new IfcExtrudedAreaSolid(prof, n, d, temp.Length, map);
			IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid(prof, position, d, temp.Length);
			map.Add(eas.StepId);
			return eas;
		}
		/// <summary>
		/// The plane of the position with its normal turned to the extrusion, its X axis kept in
		/// the position's XZ plane; the plane of the position where the extrusion is along it.
		/// </summary>
		internal Plane getAlternateSweptPlane()
		{
			Plane plane = getPlane();
			Vector3d extrusion = GetExtrusionVector();
			// The extrusion vector is local to the solid, so it is moved by the solid's transform
			// into the same space as getPlane's axes before the cross product.
			extrusion.Transform(getTransform());
			Vector3d y = Vector3d.CrossProduct(extrusion, plane.XAxis);
			// A near-zero cross product means the extrusion lies along the plane's X axis or is
			// zero. No plane fits the X rule then, so the unchanged plane is returned.
			if (!extrusion.IsValid || y.Length < 1e-9)
				return plane;
			// The new X axis, y × extrusion, is perpendicular to the extrusion and lies in the
			// plane spanned by the extrusion and the old X. With y as the new Y axis, the normal X
			// × Y points along the extrusion.
			return new Plane(plane.Origin, Vector3d.CrossProduct(y, extrusion), y);
		}
		/// <summary>
		/// The plane of the position, or the plane of the solid's own frame without it.
		/// </summary>
		internal Plane getLinearPlacement() { return getPlane(); }
		/// <summary>
		/// An extrusion down the position's Z axis is placed at its lower end and extruded up, the
		/// same solid.
		/// </summary>
		internal void flattenPlacement()
		{
			Vector3d direction = ExtrudedDirection == null ? Vector3d.ZAxis : ExtrudedDirection.Vector3d;
			// Only a direction opposite world Z, in local terms, is handled. Parallel and oblique
			// directions leave the solid unchanged.
			if (direction.IsParallelTo(Vector3d.ZAxis) != -1)
				return;
			Plane plane = getPlane();
			// The origin moves to the far end of the solid. With a plane facing up at z 5 and
			// depth 2, the new origin is at z 3, and extruding up by 2 reaches z 5 again.
			plane.Origin = plane.Origin - plane.ZAxis * mDepth;
			// A new placement entity replaces Position, and the direction becomes the factory's
			// ZAxis.
			Position = new IfcAxis2Placement3D(mDatabase, plane);
			ExtrudedDirection = mDatabase.Factory.ZAxis;
		}
		/// <summary>
		/// Always returns world XY, whatever Position holds.
		/// </summary>
		internal Plane getLinearPlacementWithoutPosition() { return Plane.WorldXY; }
		internal override List<GeometryBase> GenerateGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> extraItems)
		{
			// Prefers a native Extrusion. A null or invalid extrusion falls back to the base class
			// generation.
			Extrusion extrusion = CreateExtrusion(Transform.Identity, options, cache);
			if (extrusion != null && extrusion.IsValid)
				return new List<GeometryBase>() { extrusion };
			return base.GenerateGeometry(options, cache, ref extraItems);
		}
		internal override List<GeometryBase> GenerateGeometryFromItems(GeometryGenerateOptions options, List<IfcRepresentationItem> items, List<Transform> transforms, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> extraItems)
		{
			// Tries to fold the other items into this extrusion as holes. If any item cannot be
			// folded in, the result is null and the base path runs instead.
			Extrusion extrusion = CreateExtrusionFromItems(Transform.Identity, items, transforms, options, cache);
			if (extrusion != null)
				return new List<GeometryBase>() { extrusion };
			return base.GenerateGeometryFromItems(options, items, transforms, cache, ref extraItems);
		}
		/// <summary>
		/// Builds this solid's extrusion and cuts each entry of items into it as an inner profile.
		/// An item may be an extrusion, given directly or as a mapped item holding one, that spans
		/// the whole path. It may also be a faceted Brep whose faces lie on the end caps or run
		/// between them. Any other item or any mismatch returns null. transforms pairs with items
		/// by index.
		/// </summary>
		internal Extrusion CreateExtrusionFromItems(Transform trans, List<IfcRepresentationItem> items, List<Transform> transforms, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			double tol = mDatabase.Tolerance, aTol = options.AngleTolerance;
			Extrusion extrusion1 = CreateExtrusion(trans, options, cache);
			if (extrusion1 == null)
				return null;
			Point3d path0 = extrusion1.PathStart;
			Point3d path1 = extrusion1.PathEnd;
			Plane profileOnExtrusion = extrusion1.GetProfilePlane(0);
			Vector3d trajectory = path1 - path0;
			trajectory.Unitize();
			// profileOnExtrusion is the start cap plane, and profileOnExtrusion1 has the same axes
			// moved to the path end. A point's remapped Z against these planes tells whether it
			// lies before, on or past each cap.
			Plane profileOnExtrusion1 = new Plane(extrusion1.PathEnd, profileOnExtrusion.XAxis, profileOnExtrusion.YAxis);
			Transform toXY = Transform.ChangeBasis(Plane.WorldXY, profileOnExtrusion);
			BoundingBox limitBB = extrusion1.Profile3d(0, 0).GetBoundingBox(true);
			// Holes must lie strictly inside the outer profile's box, which Inflate with a
			// negative value shrinks by the deviation tolerance. adjustInnerLoop enforces this.
			limitBB.Inflate(-options.DeviationTolerance);
			for (int itemIndex = 0; itemIndex < items.Count; itemIndex++)
			{
				IfcRepresentationItem item = items[itemIndex];
				// Items without a matching transform entry use the identity.
				Transform mapTransform = itemIndex < transforms.Count ? transforms[itemIndex] : Transform.Identity;
				IfcExtrudedAreaSolid ifcExtrudedAreaSolid = item as IfcExtrudedAreaSolid;
				if (ifcExtrudedAreaSolid == null)
				{
					// A mapped item counts only when its source holds exactly one item and that
					// item is an extrusion. Because the product is mapTransform * target, the
					// mapping target is applied first and then the item's transform.
					if (item is IfcMappedItem mi)
					{
						var set = mi.MappingSource.MappedRepresentation.Items;
						if (set.Count == 1)
						{
							ifcExtrudedAreaSolid = set.First() as IfcExtrudedAreaSolid;
							if (ifcExtrudedAreaSolid != null)
								mapTransform = mapTransform * mi.MappingTarget.Transform();
						}
					}
				}
				if (ifcExtrudedAreaSolid != null)
				{
					Line otherTrajectory = ifcExtrudedAreaSolid.GetAxisLine();
					otherTrajectory.Transform(mapTransform);
					Vector3d unitOtherTrajectory = otherTrajectory.To - otherTrajectory.From;
					unitOtherTrajectory.Unitize();
					// Another extrusion whose axis is neither parallel nor opposite within the
					// angle tolerance rules out a combined extrusion.
					if (unitOtherTrajectory.IsParallelTo(trajectory, options.AngleTolerance) == 0)
						return null;
					Point3d pathStart = Point3d.Unset;
					if (profileOnExtrusion.RemapToPlaneSpace(otherTrajectory.From, out pathStart))
					{
						// otherStartsAt is the height of the other axis start above the start cap.
						// The two branches accept an axis that runs forward, starting at or below
						// the start cap and ending at or beyond the end cap, or backward, the
						// other way round. Extrusions that do not span the whole path are skipped
						// without failing.
						double otherStartsAt = pathStart.Z;
						if (pathStart.Z <= tol)
						{
							if (profileOnExtrusion1.RemapToPlaneSpace(otherTrajectory.To, out pathStart) && (pathStart.Z >= -tol))
							{
								Curve crv = ifcExtrudedAreaSolid.SweptArea.GetCurve(options, cache);
								// The other profile is placed by its own transform and the map,
								// translated by otherStartsAt along its axis, changed into the
								// start cap's coordinates and projected with PlanarProjection onto
								// profileOnExtrusion before the box check.
								Transform transform = mapTransform * ifcExtrudedAreaSolid.getTransform();
								crv.Transform(transform);
								crv.Translate(otherStartsAt * unitOtherTrajectory);
								crv.Transform(toXY);
								crv.Transform(Transform.PlanarProjection(profileOnExtrusion));
								// A hole that leaves the shrunken box makes the whole combination
								// null. An invalid curve that passes is skipped.
								crv = adjustInnerLoop(crv, limitBB);
								if (crv == null)
									return null;
								if (crv.IsValid)
									extrusion1.AddInnerProfile(crv);
							}
						}
						else
						{
							if (profileOnExtrusion.RemapToPlaneSpace(otherTrajectory.To, out pathStart) && (pathStart.Z <= tol))
							{
								if (profileOnExtrusion1.RemapToPlaneSpace(otherTrajectory.From, out pathStart) && (pathStart.Z >= -tol))
								{
									Curve crv = ifcExtrudedAreaSolid.SweptArea.GetCurve(options, cache);
									crv.Transform(mapTransform * ifcExtrudedAreaSolid.getTransform());
									crv.Translate(otherStartsAt * unitOtherTrajectory);
									crv.Transform(toXY);
									crv.Transform(Transform.PlanarProjection(profileOnExtrusion));
									crv = adjustInnerLoop(crv, limitBB);
									if (crv == null)
										return null;
									if (crv.IsValid)
										extrusion1.AddInnerProfile(crv);
								}
							}
						}
					}
				}
				else if (item is IfcFacetedBrep ifcFacetedBrep)
				{
					// When MaxFacesFacetedAsBrep is positive, Breps with more faces than that
					// limit are refused before any Brep is built.
					if (options.MaxFacesFacetedAsBrep > 0 && ifcFacetedBrep.Outer.CfsFaces.Count > options.MaxFacesFacetedAsBrep)
						return null;
					// ConnectedFaceSetsAsMesh is forced off so that a Brep, not a mesh, comes
					// back.
					Brep brep = ifcFacetedBrep.GetBrep(new IfcRepresentationItem.GeometryGenerateOptions(options) { ConnectedFaceSetsAsMesh = false });
					if (brep == null)
						return null;
					brep.Transform(trans);
					// Merging coplanar faces first lets a cap made of many facets become one face,
					// whose edges then join into an outer loop and hole loops.
					brep.MergeCoplanarFaces(tol);
					List<Curve> innerProfiles = new List<Curve>();
					for (int faceIndex = 0; faceIndex < brep.Faces.Count; faceIndex++)
					{
						// Each face's edges are joined and jc[0] is taken as the main loop. A face
						// whose loop plane is parallel to the cap planes is a cap: on the start
						// cap its loops become hole profiles, and on the end cap they are only
						// checked to lie there. Any other face is a wall, and its edges are
						// checked below.
						int[] edges = brep.Faces[faceIndex].AdjacentEdges();
						List<Curve> curves = new List<Curve>(edges.Length);
						for (int ef = 0; ef < edges.Length; ef++)
							curves.Add(brep.Edges[edges[ef]].DuplicateCurve());
						Curve[] jc = Curve.JoinCurves(curves);
						Curve mc = jc[0];
						Plane plane = Plane.WorldXY;
						bool append = true;
						if (mc.TryGetPlane(out plane, tol))
						{
							if (plane.ZAxis.IsParallelTo(profileOnExtrusion.ZAxis, aTol) != 0)
							{
								append = false;
								if (profileOnExtrusion.ClosestPoint(plane.Origin).DistanceTo(plane.Origin) < tol)
								{
									// Only one face may supply holes. A second face lying on the
									// start cap returns null.
									if (innerProfiles.Count != 0)
										return null;
									innerProfiles.Add(mc);
									for (int ic = 1; ic < jc.Length; ic++)
									{
										mc = jc[ic];
										if (mc.TryGetPlane(out plane, tol))
										{
											if (profileOnExtrusion.ClosestPoint(plane.Origin).DistanceTo(plane.Origin) < tol)
											{
												if (profileOnExtrusion.ZAxis.IsParallelTo(profileOnExtrusion.ZAxis, aTol) != 0)
												{
													innerProfiles.Add(mc);
													continue;
												}
											}
											return null;
										}
										else
											return null;
									}
								}
								else
								{
									// A cap that is not on the start plane must lie on the end
									// plane, together with all of its other loops.
									if (profileOnExtrusion1.ClosestPoint(plane.Origin).DistanceTo(plane.Origin) > tol)
										return null;
									for (int ic = 1; ic < jc.Length; ic++)
									{
										mc = jc[ic];
										if (mc.TryGetPlane(out plane, tol))
										{
											if (profileOnExtrusion1.ClosestPoint(plane.Origin).DistanceTo(plane.Origin) > tol)
												return null;
										}
										else
											return null;
									}
								}
							}
						}
						// Every wall edge must be a line, or a polyline whose segments each start
						// on one cap plane and end on either cap plane. A curved edge returns
						// null.
						if(append)
						{
							for (int ic = 0; ic < curves.Count; ic++)
							{
								mc = curves[ic];
								if (mc.IsLinear(tol))
								{
									if (profileOnExtrusion.ClosestPoint(mc.PointAtStart).DistanceTo(mc.PointAtStart) < tol)
									{
										if (profileOnExtrusion1.ClosestPoint(mc.PointAtEnd).DistanceTo(mc.PointAtEnd) < tol ||
											profileOnExtrusion.ClosestPoint(mc.PointAtEnd).DistanceTo(mc.PointAtEnd) < tol)
											continue;
									}
									else if (profileOnExtrusion1.ClosestPoint(mc.PointAtStart).DistanceTo(mc.PointAtStart) < tol)
									{
										if (profileOnExtrusion1.ClosestPoint(mc.PointAtEnd).DistanceTo(mc.PointAtEnd) < tol ||
											profileOnExtrusion.ClosestPoint(mc.PointAtEnd).DistanceTo(mc.PointAtEnd) < tol)
											continue;
									}
									return null;
								}
								else if (mc.TryGetPolyline(out Polyline poly))
								{
									for (int ip = 1; ip < poly.Count; ip++)
									{
										Point3d pt0 = poly[ip - 1], pt1 = poly[ip];
										if (profileOnExtrusion.ClosestPoint(pt0).DistanceTo(pt0) < tol)
										{
											if (profileOnExtrusion.ClosestPoint(pt1).DistanceTo(pt1) <= tol)
												continue;
											if (profileOnExtrusion1.ClosestPoint(pt1).DistanceTo(pt1) <= tol)
												continue;
										}
										else if (profileOnExtrusion1.ClosestPoint(pt0).DistanceTo(pt0) < tol)
										{
											if (profileOnExtrusion1.ClosestPoint(pt1).DistanceTo(pt1) <= tol)
												continue;
											if (profileOnExtrusion.ClosestPoint(pt1).DistanceTo(pt1) <= tol)
												continue;
										}
										return null;
									}
								}
								else
									return null;
							}
						}
					}
					// A Brep with no face on the start cap supplies no hole and is refused.
					if (innerProfiles.Count == 0)
					{
						return null;
					}
					for (int ip = 0; ip < innerProfiles.Count; ip++)
					{
						Curve mc = innerProfiles[ip];
						// Extrusion.AddInnerProfile takes curves in the profile plane's own
						// coordinates, so the world-space hole loops are first changed into start
						// cap coordinates.
						mc.Transform(toXY);
						extrusion1.AddInnerProfile(mc);
					}
				}
				else
					return null;
			}
			return extrusion1.IsValid ? extrusion1: null;
		}
		/// <summary>
		/// Returns the curve unchanged when it lies strictly inside limitBB, and null otherwise.
		/// Polylines are tested at every vertex. Other curves are tested only at the start and at a
		/// quarter, half and three quarters of their length.
		/// </summary>
		private Curve adjustInnerLoop(Curve curve, BoundingBox limitBB)
		{
			if (curve is PolylineCurve pc)
			{
				foreach (Point3d p in pc.ToPolyline())
				{
					if (!limitBB.Contains(p, true))
						return null;
				}
				return curve;
			}
			Point3d point = curve.PointAtStart;
			if (!limitBB.Contains(point, true))
				return null;
			point = curve.PointAtNormalizedLength(0.5);
			if (!limitBB.Contains(point, true))
				return null;
			point = curve.PointAtNormalizedLength(0.25);
			if (!limitBB.Contains(point, true))
				return null;
			point = curve.PointAtNormalizedLength(0.75);
			if (!limitBB.Contains(point, true))
				return null;
			return curve;
		}
		internal override GeometryBase GetBrepGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Returns the native extrusion when one is valid, and otherwise the base Brep
			// geometry.
			Extrusion extrusion = CreateExtrusion(Transform.Identity, options, cache);
			if (extrusion != null && extrusion.IsValid)
				return extrusion;
			return base.GetBrepGeometry(options, cache);
		}
		/// <summary>
		/// The shared validator must report VALID. Otherwise the remark is printed and thrown, with
		/// the support text appended. Geometry is then built with the given tolerances and no
		/// cache.
		/// </summary>
		public Extrusion Extrusion(double tol, double angleTolerance)
		{
			string remark = "";
			if (FileValidator.Validator.Validate(ref remark) != FileValidator.VALIDATE.VALID)
			{
				ggBasic.printMessage(remark);
				throw new Exception(remark + "\r\n" + AppConstants.SupportInfo + "\r\n");
			}
			return CreateExtrusion(Transform.Identity, new GeometryGenerateOptions(mDatabase) { Tolerance = tol, AngleTolerance = angleTolerance }, null);
		}
		internal Extrusion CreateExtrusion(Transform trans, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Builds the extrusion in placed coordinates from CreateSweepProfile, then applies
			// trans. The result is null whenever the profile cannot be expressed as a plain
			// straight extrusion.
			var key = CreateSweepProfile(options, cache);
			if (key == null)
				return null;
			Extrusion extrusion = key.ToExtrusion();
			if (extrusion == null) 
				return null;
			extrusion.Transform(trans);
			return extrusion;
		}
		/// <summary>
		/// Produces a builder only for the simple case: not tapered, a non-composite profile, a
		/// direction parallel or opposite to local Z, and an outer curve planar and at height zero
		/// in local coordinates. Each failed check returns null, so callers fall back to other
		/// geometry.
		/// </summary>
		internal ExtrusionBuilder CreateSweepProfile(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			if (this is IfcExtrudedAreaSolidTapered)
				return null;
			double tol = options.Tolerance;
			IfcProfileDef profile = SweptArea;
			if (profile == null)
				return null;
			if (profile is IfcCompositeProfileDef)
				return null;
			Vector3d direction = ExtrudedDirection?.Vector3d ?? Vector3d.ZAxis;
			if (!direction.IsValid)
				return null;
			int parallel = direction.IsParallelTo(Vector3d.ZAxis);
			if (parallel == 0)
				return null;
			// An opposite direction makes the depth negative. Direction (0,0,-1) with depth 3
			// gives -3, which the placement shift further down handles.
			double depth = parallel * mDepth;
			// A depth of 0.0001 with tol 0.001 becomes 0.001, so the builder never gets zero
			// height. A small negative depth also becomes positive here.
			if (Math.Abs(depth) < tol)
				depth = tol;
			List<Curve> complexCurve = profile.GetCurves(options, cache);
			if (complexCurve == null || complexCurve.Count == 0)
				return null;
			// The first curve is the outer loop and the rest are holes. All of them are
			// duplicated, so the later translation and closing do not change the curves GetCurves
			// returned.
			Curve curve = complexCurve[0].DuplicateCurve();
			List<Curve> innerCurves = complexCurve.Skip(1).Select(x => x.DuplicateCurve()).ToList();
			Plane plane = Plane.Unset;
			if (!curve.TryGetPlane(out plane, tol))
				return null;
			Plane sweptPlane = options.UseAlternateSweptPlane ? getAlternateSweptPlane() : getPlane();
			Vector3d normal = plane.ZAxis;
			// The outer curve must face along local Z within the angle tolerance and sit at local
			// height zero.
			if (normal.IsParallelTo(Vector3d.ZAxis , options.AngleTolerance) == 0)
				return null;
			Point3d temp = plane.Origin;
			if (Math.Abs(temp.Z) > tol)
				return null;
			// An open curve that is closable within tol is closed by moving its end point onto its
			// start.
			if(!curve.IsClosed)
			{
				if (curve.IsClosable(tol))
					curve.SetEndPoint(curve.PointAtStart);
			}
			BoundingBox bb = curve.GetBoundingBox(false);
			Point3d closestPt = bb.ClosestPoint(Point3d.Origin);
			// A profile far from the local origin compared with its own size is moved so that the
			// outer curve starts at local (0,0). Here far means the box's closest point is more
			// than twice the box diagonal away. A 2 by 1 profile near x 1000 has a diagonal of
			// about 2.24, well under 1000 / 2, so it is shifted.
			if (closestPt.DistanceTo(Point3d.Origin) > 2 * bb.Diagonal.Length)
			{
				Point3d pt0 = curve.PointAtStart;
				Vector3d shift = new Vector3d(-pt0.X, -pt0.Y, 0);
				curve.Translate(shift);
				foreach (Curve inner in innerCurves)
				{
					inner.Translate(shift);
				}
				// The old start point and unit X and Y steps from it are mapped to world space,
				// and they define the new swept plane. The shifted curves are therefore placed
				// back where they were.
				Point3d pt1 = pt0 + Vector3d.XAxis, pt2 = pt0 + Vector3d.YAxis;
				Transform fromXY = Transform.ChangeBasis(sweptPlane, Plane.WorldXY);
				pt0.Transform(fromXY);
				pt1.Transform(fromXY);
				pt2.Transform(fromXY);
				sweptPlane = new Plane(pt0, pt1, pt2);
			}
			// For a negative depth the plane origin moves back by the depth along its normal, so
			// the extrusion of positive height covers the same span. A normal along Z with depth
			// -3 moves the origin down 3, and extruding up 3 covers -3 to 0.
			if (depth < 0)
				sweptPlane.Origin = sweptPlane.Origin + sweptPlane.Normal * depth;
			ExtrusionBuilder extrusion = new ExtrusionBuilder(sweptPlane, curve, Math.Abs(depth));
			if (complexCurve.Count > 1)
			{
				foreach (Curve mc in innerCurves)
				{
					// Holes get the same closing rule as the outer curve before they are added.
					if (!mc.IsClosed)
					{
						if (mc.IsClosable(tol))
							mc.SetEndPoint(mc.PointAtStart);
					}
					extrusion.InnerProfiles.Add(mc);
				}
			}
			return extrusion;
		}
		/// <summary>
		/// Builds an extrusion of curve with holes that runs up by |offset| along Z. The path
		/// starts at the world origin, or at the curve's start point when the curve was shifted
		/// toward the origin, which places the shifted profile back. The up vector is world Y.
		/// </summary>
		internal static Extrusion CreateExtrusionWithInnerProfiles(Curve curve, List<Curve> innerCurves, 
			double offset, double depth)
		{
			Point3d globalOrigin = Point3d.Origin;
			BoundingBox bb = curve.GetBoundingBox(false);
			Point3d closestPt = bb.ClosestPoint(Point3d.Origin);
			if (closestPt.DistanceTo(Point3d.Origin) > 2 * bb.Diagonal.Length)
			{
				globalOrigin = curve.PointAtStart;
				Vector3d shift = new Vector3d(-globalOrigin.X, -globalOrigin.Y, 0);
				curve.Translate(shift);
				foreach (Curve inner in innerCurves)
				{
					inner.Translate(shift);
				}
			}
			Point3d pt1 = new Point3d(globalOrigin.X, globalOrigin.Y, globalOrigin.Z + Math.Abs(offset));
			Point3d pt2 = globalOrigin + Vector3d.YAxis;
			Extrusion extrusion = new Extrusion();
			extrusion.SetOuterProfile(curve, true);
			foreach (Curve inner in innerCurves)
			{
				extrusion.AddInnerProfile(inner);
			}
			Vector3d up = pt2 - globalOrigin;
			up.Unitize();
			extrusion.SetPathAndUp(globalOrigin, pt1, up);
			// When offset is below depth, the extrusion is raised by offset afterwards. With
			// offset -2 and depth 0.001 the path runs 0 to 2, then moves down to run -2 to 0.
			if (offset < depth)
				extrusion.Translate(new Vector3d(0, 0, offset));
			return extrusion;
		}
		/// <summary>
		/// Extrudes the curves along direction into surfaces joined into one Brep, and adds planar
		/// caps when cap is set. A single curve is tried segment by segment for polycurves and then
		/// as one surface. Several curves are simplified, their segments extruded, and caps built
		/// at both ends before joining.
		/// </summary>
		internal static Brep CreateBrepFromCurves(IEnumerable<Curve> curves, Vector3d direction, bool cap, double tol, double angleTolerance)
		{
			int count = curves.Count();
			if (count == 0)
				return null;
			double limit = 200;
			// More than 200 curves are refused with a message, and the result is null.
			if (count > limit)
			{
				ggBasic.printMessage(StringTable.DecodeString(57945) + limit.ToString() + StringTable.DecodeString(58247));
				return null;
			}
			Brep brep;
			if (count == 1)
			{
				Curve curve = curves.First();
				// A single open but closable curve is closed before extrusion, so capping can find
				// planar holes.
				if (!curve.IsClosed && curve.IsClosable(tol))
					curve.MakeClosed(tol);
				if (curve is PolyCurve polyCurve)
				{
					List<Brep> segments = new List<Brep>();
					for (int i = 0; i < polyCurve.SegmentCount; i++)
					{
						Surface segmentSurface = Surface.CreateExtrusion(polyCurve.SegmentCurve(i), direction);
						if (segmentSurface != null)
						{
							brep = segmentSurface.ToBrep();
							segments.Add(brep);
						}
						else
						{
							// One failed segment discards all segment pieces, and the whole curve
							// is then extruded as one surface instead.
							segments.Clear();
							break;
						}
					}
					if (segments.Count > 0)
					{
						Brep[] joinedSegments = Brep.JoinBreps(segments, tol);
						if (joinedSegments != null && joinedSegments.Length == 1)
						{
							Brep joined = joinedSegments[0];
							if (cap)
							{
								Brep capped = joined.CapPlanarHoles(tol);
								if (capped != null)
								{
									if (capped.SolidOrientation == BrepSolidOrientation.Inward)
										capped.Flip();
									return capped;
								}
							}
							return joined;
						}
					}
				}
				Surface surface = Surface.CreateExtrusion(curve, direction);
				if (surface != null)
				{
					brep = surface.ToBrep();
					// Splitting kinky faces breaks a single extruded surface at its profile's
					// corners.
					brep.Faces.SplitKinkyFaces();
					if (brep != null)
					{
						if (cap)
						{
							Brep capped = brep.CapPlanarHoles(tol);
							if (capped != null)
							{
								if (capped.SolidOrientation == BrepSolidOrientation.Inward)
									capped.Flip();
								brep = capped;
							}
						}
					}
					return brep;
				}
			}
			List<Brep> breps = new List<Brep>();
			List<Curve> profiles = new List<Curve>();
			foreach (Curve c in curves)
			{
				// When Simplify returns null the original curve is used.
				Curve simplified = c.Simplify(CurveSimplifyOptions.Merge, tol, angleTolerance);
				if (simplified == null)
					simplified = c;
				profiles.Add(simplified);
				if (simplified is PolyCurve pc)
				{
					for (int i = 0; i < pc.SegmentCount; i++)
					{
						Surface segmentSurface = Surface.CreateExtrusion(pc.SegmentCurve(i), direction);
						if (segmentSurface != null)
						{
							brep = segmentSurface.ToBrep();
							if (brep != null)
								breps.Add(brep);
						}
					}
				}
				else
				{
					Surface surface = Surface.CreateExtrusion(simplified, direction);
					if (surface != null)
					{
						brep = surface.ToBrep();
						if (brep != null)
							breps.Add(brep);
					}
				}
			}
			Brep[] result = null;
			if (cap)
			{
				// Planar Breps are made from all profiles together, so the outer loop is cut by
				// the inner loops. Each cap is then duplicated and moved by direction to form the
				// far end.
				result = Brep.CreatePlanarBreps(profiles, tol);
				if (result != null && result.Length != 0)
				{
					for (int i = 0; i < result.Length; i++)
					{
						brep = result[i];
						breps.Add(brep);
						brep = brep.DuplicateBrep();
						brep.Transform(Transform.Translation(direction));
						breps.Add(brep);
					}
				}
			}
			if (breps.Count > 0)
				result = Brep.JoinBreps(breps, tol);
			if (result == null || result.Length < 1)
				return null;
			for (int i = 0; i < result.Length; i++)
			{
				brep = result[i];
				// Pieces that face inward are flipped so their normals point outward.
				if (brep.SolidOrientation == BrepSolidOrientation.Inward)
					brep.Flip();
			}
			if (result.Length == 1)
				return result[0];
			// Several pieces that did not join into one are combined by MergeBreps into the
			// returned Brep.
			return Brep.MergeBreps(result, tol);
		}
		internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Builds the Brep in the solid's local frame from all profile curves and Depth times
			// the direction, then moves it by getTransform. Caps and kink splitting are applied
			// only when options.Precise is set.
			double tol = options.Tolerance;
			double angTol = options.AngleTolerance;
			Vector3d normal = ExtrudedDirection?.Vector3d ?? Vector3d.ZAxis;
			if (normal == Vector3d.Unset)
				return null;
			IfcProfileDef profile = SweptArea;
			if (profile == null)
			{
				ggBasic.printMessage("IfcExtrudedAreaSolid.Brep only valid where IfcProfileDef populated" + ToString());
				return null;
			}
			List<Curve> complexCurve = profile.GetCurves(options, cache);
			if (complexCurve == null || complexCurve.Count == 0)
				return null;
			for (int ic = 0; ic < complexCurve.Count; ic++)
			{
				// Curves open by more than tol but closable are closed by moving the end onto the
				// start.
				if (complexCurve[ic].PointAtStart.DistanceTo(complexCurve[ic].PointAtEnd) > tol && complexCurve[ic].IsClosable(tol))
					complexCurve[ic].SetEndPoint(complexCurve[ic].PointAtStart);
			}
			Brep br = CreateBrepFromCurves(complexCurve.ToArray(), Depth * normal, options.Precise ? true: false, tol, angTol);
			if (br == null || !br.IsValid)
				return null;
			br.Transform(getTransform());
			if(options.Precise)
				br.Faces.SplitKinkyFaces();
			return br;
		}
		protected override Mesh getMeshWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The deviation tolerance sets the meshing tolerance for both the extrusion and the
			// Brep route.
			MeshingParameters mp = new MeshingParameters() { Tolerance = options.DeviationTolerance };
			// Meshes the native extrusion when possible. Otherwise the Brep is meshed, a single
			// mesh is returned directly, and several meshes are merged by MeshPostProcessor.
			Extrusion extrusion = CreateExtrusion(Transform.Identity, options, cache);
			if (extrusion != null && extrusion.IsValid)
			{
				Mesh m = Mesh.CreateFromSurface(extrusion, mp);
				if (m != null && m.IsValid)
					return m;
			}
			Brep br = getBrep(options, cache);
			if (br == null)
				return null;
			Mesh[] ms = Mesh.CreateFromBrep(br, mp);
			if (ms == null)
				return null;
			int len = ms.Count();
			if (len == 1)
				return ms[0];
			else if (len > 1)
			{
				Mesh mesh = MeshPostProcessor.mergeMesh(ms);
				if (mesh != null)
					return mesh;
			}
			return null;
		}
		/// <summary>
		/// Splits an arbitrary closed profile with plane. The first piece replaces this solid's
		/// profile, whose old value is disposed with its children. Each further piece becomes a new
		/// extrusion with the same Position and Depth. Pieces are unioned left to right, so three
		/// pieces give UNION(UNION(this, e1), e2). Only IfcArbitraryClosedProfileDef and its
		/// subtypes qualify.
		/// </summary>
		internal IfcBooleanResult ToUnionOfProfiles(Plane plane)
		{
			if (!((SweptArea as IfcArbitraryClosedProfileDef) is IfcArbitraryClosedProfileDef isp))
				return null;
			List<IfcProfileDef> combined = isp.cut(plane, mDatabase.Tolerance, mDatabase.ToleranceAngleRadians);
			if (combined == null)
				return null;
			SweptArea.Dispose(true);
			SweptArea = combined[0];
			IfcBooleanResult result = new IfcBooleanResult(IfcBooleanOperator.UNION, this, new IfcExtrudedAreaSolid(combined[1], Position, Depth, new List<int>()));
			for (int op = 2; op < combined.Count; op++)
				result = new IfcBooleanResult(IfcBooleanOperator.UNION, result,
					new IfcExtrudedAreaSolid(combined[op], Position, Depth, new List<int>()));
			return result;
		}
		/// <summary>
		/// Rebuilds a rectangular box so that its smallest dimension becomes the extrusion length,
		/// and the other two form a rectangle profile standing on the box's side. With X 0.2, Y 3
		/// and Depth 2.5, the box is extruded 0.2 along X from a 3 by 2.5 profile. When Depth is
		/// already the smallest, this solid is returned.
		/// </summary>
		internal IfcGeometricRepresentationItem ToRectangleExtrusion()
		{
			if (!((SweptArea as IfcRectangleProfileDef) is IfcRectangleProfileDef irp))
				return this;
			Plane p = Plane.WorldXY;
			// p is the solid's frame in placed coordinates, and its Normal is the extrusion axis
			// used as the new profile's Y.
			p.Transform(getTransform());
			Point3d pt0 = Point3d.Origin;
			Point3d pt1 = new Point3d(irp.XDim, 0, 0);
			Point3d pt2 = new Point3d(0, irp.YDim, 0);
			IfcAxis2Placement2D axis2D = irp.Position;
			IfcProfileDef profile = null; IfcAxis2Placement3D position = null; double length = 0;
			if(axis2D != null)
			{ Transform from2DTo3d = axis2D.Transform(); pt0.Transform(from2DTo3d); pt1.Transform(from2DTo3d); pt2.Transform(from2DTo3d); }
			Transform toExtrusion = getTransform();
			pt0.Transform(toExtrusion);
			pt1.Transform(toExtrusion);
			pt2.Transform(toExtrusion);
			Vector3d xAxis = pt1 - pt0, yAxis = pt2 - pt0;
			xAxis.Unitize();yAxis.Unitize();
			if(irp.XDim < Depth)
			{
				if (irp.YDim < irp.XDim)
				{ length = irp.YDim; profile = new IfcRectangleProfileDef(mDatabase, "", irp.XDim, Depth);
					// The origin sits at one end of the chosen side, at mid-height, because
					// rectangle profiles are centred on their origin. The profile therefore covers
					// 0 to Depth, and the extrusion covers the side's full length.
					position = new IfcAxis2Placement3D(mDatabase, new Plane(pt0 - length / 2 * yAxis + p.Normal * Depth / 2, -xAxis, p.Normal));
				}
				else
				{ length = irp.XDim; profile = new IfcRectangleProfileDef(mDatabase, "", irp.YDim, Depth);
					position = new IfcAxis2Placement3D(mDatabase, new Plane(pt0 - length / 2 * xAxis + p.Normal * Depth / 2, yAxis, p.Normal));
				}
			}
			else if(irp.YDim < Depth)
			{
				length = irp.YDim;
				profile = new IfcRectangleProfileDef(mDatabase, "", irp.XDim, Depth);
				position = new IfcAxis2Placement3D(mDatabase, new Plane(pt0 - length / 2 * yAxis + p.Normal * Depth / 2, -xAxis, p.Normal));				
			}
			if(profile != null)
				return new IfcExtrudedAreaSolid(profile, position, length);
			return this;
		}
		/// <summary>
		/// Creates a new Z direction entity, recorded in map, and then chains to the direction
		/// overload.
		/// </summary>
		internal IfcExtrudedAreaSolid(IfcProfileDef p, Plane position, double depth, List<int> map)
		: this(p, position, new IfcDirection(p.Database, Vector3d.ZAxis, map), depth, map) { }
		internal IfcExtrudedAreaSolid(IfcProfileDef p, Plane position, IfcDirection dir, double depth, List<int> map)
		: base (p, position, map)
		{
			mExtrudedDirection = dir; mDepth = depth;
		}
		/// <summary>
		/// Fits a plane, moves a copy back by half the depth along its normal, and extrudes depth
		/// along the normal, so the solid is centred on the curve. Without a valid fitted plane a
		/// message is printed and the result is null.
		/// </summary>
		internal static IfcExtrudedAreaSolid CreateFromCurve(DatabaseIfc m, Curve curve, double depth, List<int> map, double tol)
		{
			Plane plane = ArcCalculator.fitPlane(curve, tol);
			if (plane.IsValid)
			{
				Curve moved = curve.DuplicateCurve();
				Vector3d loc = plane.ZAxis;
				loc.Unitize();
				moved.Translate(-loc * depth / 2);
				return IfcExtrudedAreaSolid.CreateFromCurveProfile(m, moved, loc * depth, "", map, tol);
			}
			ggBasic.printMessage("IfcExtrudedAreaSolid.SetGeometry failed because zAxis could not be determined from curve\t");
			return null;
		}
		/// <summary>
		/// Turns a closed planar curve and an extrusion vector into a solid. A four-corner
		/// rectangle becomes a rectangle profile with its own placement, a circle becomes a circle
		/// profile, and anything else becomes an arbitrary closed profile. normal sets the
		/// direction, and its length sets the depth.
		/// </summary>
		internal static IfcExtrudedAreaSolid CreateFromCurveProfile(DatabaseIfc m, Curve curve, Vector3d normal, string name, List<int> map, double tol)
		{
			Curve c = curve.DuplicateCurve();
			// An open curve that cannot be closed within tol gives null.
			if (!c.IsClosed)
			{
				if (c.IsClosable(tol))
					c.MakeClosed(tol);
				else
					return null;
			}
			Plane plane = ArcCalculator.fitPlane(c, tol);
			if (!plane.IsValid)
			{
				// When no plane fits, a closed polyline of four points, a triangle, defines the
				// plane through its first three points.
				Polyline p = new Polyline();
				if (c.TryGetPolyline(out p))
				{
					if (p.Count == 4)
						plane = new Plane(p[0], p[1], p[2]);
					else
						return null;
				}
				else
					return null;
			}
			// Flipping Y reverses Z, so the plane's normal ends up on the same side as normal.
			if (BasicOpenNurbs.calcAngleBetweenVectors(plane.ZAxis, normal) > Math.PI / 2)
				plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
			Polyline pl = new Polyline();
			IfcProfileDef profile = null;
			IfcAxis2Placement3D position = null;
			Vector3d zAxis = normal;
			// A closed polyline of five points is a quadrilateral. Its plane is centred at the
			// corner average, with X along the first edge and Y along the last edge.
			if (c.TryGetPolyline(out pl) && pl.Count == 5)
			{
				Point3d p0 = pl[0], p1 = pl[1], p2 = pl[2], p3 = pl[3];
				Point3d pAvg = new Point3d((p0.X + p1.X + p2.X + p3.X) / 4, (p0.Y + p1.Y + p2.Y + p3.Y) / 4, (p0.Z + p1.Z + p2.Z + p3.Z) / 4);
				Plane p = new Plane(pAvg, p1 - p0, p3 - p0);
				if (BasicOpenNurbs.calcAngleBetweenVectors(p.ZAxis, normal) > Math.PI / 2)
					plane = new Plane(p.Origin, p.XAxis, -p.YAxis);
				else
					plane = p;
				Point3d pProj = plane.ClosestPoint(p2);
				// The third corner must lie on the plane made from the other three.
				if (pProj.DistanceTo(p2) < tol)
				{
					Transform toXY = Transform.ChangeBasis(Plane.WorldXY, plane);
					p0.Transform(toXY);
					p1.Transform(toXY);
					p2.Transform(toXY);
					p3.Transform(toXY);
					// In plane coordinates the corners must form an axis-aligned rectangle.
					// Corners (-1,-0.5), (1,-0.5), (1,0.5), (-1,0.5) give a 2 by 1 profile,
					// centred as IFC rectangle profiles are.
					if (Math.Abs(p0.X - p3.X) < tol && Math.Abs(p0.Y - p1.Y) < tol && Math.Abs(p1.X - p2.X) < tol && Math.Abs(p2.Y - p3.Y) < tol)
					{
						profile = new IfcRectangleProfileDef(m, name, Math.Abs(p1.X - p0.X), Math.Abs(p3.Y - p0.Y), map);
						position = new IfcAxis2Placement3D(m, plane, map);
					}
				}
			}
			zAxis = normal;
			if (profile == null)
			{
				int zparall = plane.ZAxis.IsParallelTo(Vector3d.ZAxis);
				// At height zero with a normal along ±Z, world XY is used with no placement. Off
				// zero height and facing down, a world-aligned plane at that height is used and
				// the curve is dropped to z 0. Any other height or tilt changes the curve and the
				// direction into the fitted plane's coordinates.
				if (Math.Abs(plane.Origin.Z) < tol && zparall != 0)
					plane = Plane.WorldXY;
				else if (Math.Abs(plane.Origin.Z) > tol && zparall == -1)
				{
					plane = new Plane(new Point3d(0, 0, plane.Origin.Z), Vector3d.XAxis, Vector3d.YAxis);
					Transform flip = Transform.Translation(new Vector3d(0, 0, -plane.Origin.Z));
					c.Transform(flip);
					position = new IfcAxis2Placement3D(m, plane, map);
				}
				else if (Math.Abs(plane.Origin.Z) > tol || zparall != 1)
				{
					Transform toXY = Transform.ChangeBasis(Plane.WorldXY, plane);
					c.Transform(toXY);
					Point3d temp2 = plane.Origin + zAxis;
					temp2.Transform(toXY);
					zAxis = new Vector3d(temp2.X, temp2.Y, temp2.Z);
					position = new IfcAxis2Placement3D(m, plane, map);
				}
				Circle circle = Circle.Unset;
				if (c.TryGetCircle(out circle, tol))
				{
					IfcCircleProfileDef cp = new IfcCircleProfileDef(m, "", circle.Radius, map);
					// A centre further than the model tolerance from the origin gets a 2D
					// placement. Otherwise the position stays null.
					cp.Position = circle.Center.DistanceTo(Point3d.Origin) > m.Tolerance ? new IfcAxis2Placement2D(m, new Point2d(circle.Center.X, circle.Center.Y), map) : null;
					profile = cp;
				}
				else
				{
					IfcBoundedCurve original = IfcBoundedCurve.convertToIFCCurve(m, c, new IfcRepresentationItem.ConvertCurveOptions(tol, tol, Math.PI / 180) { KeepBounded = true, KeepOriginal = true }, map);
					if (original == null)
						return null;
					profile = new IfcArbitraryClosedProfileDef(name, original);
					map.Add(profile.StepId);
				}
			}
			else
			{
				// The rectangle branch keeps its curve untouched and only expresses the direction
				// in the rectangle's plane coordinates.
				Point3d temp2 = plane.Origin + normal;
				temp2.Transform(Transform.ChangeBasis(Plane.WorldXY, plane));
				zAxis = new Vector3d(temp2.X, temp2.Y, temp2.Z);
			}
			if (profile == null)
				return null;
			map.Add(profile.StepId);
			// The direction is stored as a unit vector and the depth as normal's length, so normal
			// (0,0,-3) gives depth 3 along (0,0,-1).
			zAxis.Unitize();
			IfcDirection direct = new IfcDirection(m, zAxis, map);
			if (position == null)
				return new IfcExtrudedAreaSolid(profile, plane, direct, normal.Length, map);
			IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid(profile, position, direct, normal.Length);
			map.Add(eas.StepId);
			return eas;
		}
		/// <summary>
		/// The curve with the largest box diagonal is the outer loop, and the rest are voids. All
		/// are changed into plane coordinates before conversion. A single curve goes to
		/// CreateFromCurveProfile with depth along the plane normal, and an empty array gives null.
		/// </summary>
		internal static IfcExtrudedAreaSolid CreateFromCurveArray(DatabaseIfc m, Plane plane, Curve[] curves, double depth, string name, List<int> map, double tol)
		{
			if (curves.Length == 1)
			{
				Vector3d normal = plane.ZAxis;
				normal.Unitize();
				return CreateFromCurveProfile(m, curves[0], depth * normal, name, map, tol);
			}
			if (curves.Length == 0)
				return null;
			int outerIndex = 0;
			double outerLength = curves[0].GetBoundingBox(true).Diagonal.Length;
			for (int ic = 1; ic < curves.Length; ic++)
			{
				double length = curves[ic].GetBoundingBox(true).Diagonal.Length;
				if (length > outerLength)
				{
					outerIndex = ic;
					outerLength = length;
				}
			}
			Transform toXY = Transform.ChangeBasis(Plane.WorldXY, plane);
			Curve c = curves[outerIndex].DuplicateCurve();
			c.Transform(toXY);
			IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, Math.PI / 180) { KeepBounded = true, KeepOriginal = true };
			IfcBoundedCurve outer = IfcBoundedCurve.convertToIFCCurve(m, c, options, map);
			List<IfcCurve> voids = new List<IfcCurve>(curves.Length - 1);
			for (int ic = 0; ic < curves.Length; ic++)
			{
				if (ic != outerIndex)
				{
					c = curves[ic].DuplicateCurve();
					c.Transform(toXY);
					voids.Add(IfcBoundedCurve.convertToIFCCurve(m, c, options, map));
				}
			}
			// An empty name falls back to a name from the string table.
			IfcArbitraryProfileDefWithVoids profile = new IfcArbitraryProfileDefWithVoids(!string.IsNullOrEmpty(name) ? name : StringTable.DecodeString(40206), outer, voids);
			map.Add(profile.StepId);
			return new IfcExtrudedAreaSolid(profile, plane, depth, map);
		}
		/// <summary>
		/// Returns the line from the local origin to the extrusion vector's tip, with both ends
		/// moved by getTransform, so it follows the solid's path in placed coordinates.
		/// </summary>
		internal Line GetAxisLine()
		{
			Point3d pt0 = Point3d.Origin;
			Vector3d trajectory = GetExtrusionVector();
			Point3d pt1 = new Point3d(trajectory.X, trajectory.Y, trajectory.Z);
			Transform location = getTransform();
			pt0.Transform(location);
			pt1.Transform(location);
			return new Line(pt0, pt1);
		}
		internal Vector3d GetExtrusionVector()
		{
			// A null direction means world Z, so depth 4 gives (0,0,4).
			if (ExtrudedDirection == null)
				return new Vector3d(0, 0, mDepth);
			return ExtrudedDirection.Vector3d * mDepth;
		}
		internal override Plane GetSweptPlane(Transform lcs, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Local XY is moved by the solid's transform and then by lcs.
			Plane pl = Plane.WorldXY;
			pl.Transform(getTransform());
			pl.Transform(lcs);
			return pl;
		}
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			GeometryGenerateOptions options = new GeometryGenerateOptions(mDatabase) { Precise = accurate };
			// Accurate requests use the native extrusion's tight box when one can be built.
			if (accurate)
			{
				Extrusion extNative = CreateExtrusion(Transform.Identity, options, null);
				if (extNative != null)
					return extNative.GetBoundingBox(true);
			}
			Transform location = getTransform();
			BoundingBox bb = SweptArea.GetBoundingBox(location, options, null);
			if (!bb.IsValid)
				return BoundingBox.Empty;
			// Otherwise the profile's box in placed coordinates is swept: each of its eight
			// corners is also added after being moved by the placed extrusion vector.
			Line vect = new Line(Point3d.Origin, Point3d.Origin + GetExtrusionVector());
			vect.Transform(location);
			Vector3d moveup = vect.To - vect.From;
			Point3d[] corners = bb.GetCorners();
			for (int i = 0; i < corners.Length; i++)
			{
				Point3d pt = corners[i];
				bb.Union(pt + moveup);
			}
			return bb;
		}
		public override BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
		{
			// Tries the extrusion with tol and a one-degree angle tolerance whatever accurate
			// says. Without it, the profile box in plane coordinates is grown only by the point
			// where the extrusion tip from the local origin lands.
			Extrusion extNative = CreateExtrusion(Transform.Identity, new GeometryGenerateOptions(tol, tol, Math.PI / 180), null);
			if (extNative != null)
				return extNative.GetBoundingBox(plane);
			Transform location = getTransform();
			BoundingBox bb = SweptArea.GetBoundingBox(plane, location, tol);
			Point3d corner = Point3d.Origin + GetExtrusionVector();
			Point3d projected = Point3d.Unset;
			corner.Transform(location);
			if (plane.RemapToPlaneSpace(corner, out projected))
				bb.Union(projected);
			return bb;
		}
		internal override bool CheckBoundingBoxEdges(double a)
		{ if (mDepth > a) return false; return base.CheckBoundingBoxEdges(a); }
		internal override BoundingBox ComputeBoundingBox(Transform loc, double precision)
		{
			// Takes the profile box in placed coordinates plus the extrusion tip from the local
			// origin, then transforms that box by loc.
			Transform trans = getTransform();
			BoundingBox bb = SweptArea.GetBoundingBox(trans, new GeometryGenerateOptions(precision, precision, Math.PI / 180), null);
			Point3d corner = Point3d.Origin + GetExtrusionVector();
			corner.Transform(trans);
			bb.Union(corner);
			bb.Transform(loc);
			return bb;
		}
		internal override Curve GetCurveWorker(Transform loc, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The curve is the axis line, further moved by loc.
			Line vect1 = GetAxisLine();
			vect1.Transform(loc);
			return new LineCurve(vect1.From, vect1.To);
		}
		#region writefile stuff
		/// <summary>
		/// Converts a Rhino extrusion into IFC. The result is a plain extruded solid, or, for
		/// mitered ends, that solid clipped by half spaces on the end planes and wrapped in a CSG
		/// solid. The profile comes from a nominated profile, a single converted curve, a
		/// concentric circle pair, or an arbitrary profile with voids. Pieces thinner than tol
		/// along any box axis are refused with a message.
		/// </summary>
		internal static IfcGeometricRepresentationItem CreateFromExtrusion(DatabaseIfc m, Extrusion extrusion, IfcRepresentationItem.GeometryOptions go, Guid guid, List<int> map, List<BaseClassIfc> entities)
		{
			// aTol has the same value as Math.PI / 180 used elsewhere in this file.
			double tol = go.Tolerance, aTol = 0.0017453292519943296;
			IfcProfileDef profile = null;
			BoundingBox bb = extrusion.GetBoundingBox(true);
			Vector3d diag = bb.Diagonal;
			if (Math.Abs(diag.X) < tol || Math.Abs(diag.Y) < tol || Math.Abs(diag.Z) < tol)
			{
				ggBasic.printMessage("IfcExtrudedAreaSolid.createFrom file piece was smaller than model tolerance" + (guid == Guid.Empty ? "" : "\t" + guid.ToString()));
				return null;
			}
			Plane centerPlane = Plane.Unset;
			Line trajectory = Line.Unset;
			// Returns the profiles in a plane centred on the outer profile, largest first, and
			// shifts the trajectory by the same centring.
			List<Curve> complexCurve = GetProfileCurves(extrusion, out trajectory, out centerPlane, m.Tolerance, aTol);
			if (complexCurve == null || complexCurve.Count == 0)
				return null;
			Curve curve = complexCurve.First();
			bb = curve.GetBoundingBox(true);
			diag = bb.Diagonal;
			if (Math.Abs(diag.X) < tol || Math.Abs(diag.Y) < tol)
			{
				ggBasic.printMessage("IfcExtrudedAreaSolid.createFrom file piece was smaller than model tolerance" + (guid == Guid.Empty ? "" : "\t" + guid.ToString()));
				return null;
			}
			Vector3d normal = trajectory.To - trajectory.From;
			Curve start = extrusion.Profile3d(0, 0), end = extrusion.Profile3d(0, 1);
			Plane startP = Plane.WorldXY, endP = Plane.WorldXY;
			if (!start.TryGetPlane(out startP, tol))
			{
				ggBasic.printMessage("IfcExtrudedAreaSolid.createFrom file piece profile did not define a plane");
				return null;
			}
			if (!end.TryGetPlane(out endP, tol))
			{
				ggBasic.printMessage("IfcExtrudedAreaSolid.createFrom file piece trajectory did not define segment\r\n" + "Segment points: \r\n" + "_-Point3d PlaneNode0 {0};Point3d PlaneNode1 {1};Point3d PlaneNode2 {2};Point3d PlaneNode3 {3}_Enter"); 
				return null;
			}
			// The start plane's normal is turned to point along the path, and the end plane's
			// normal against it. These planes become the clipping half spaces.
			if (BasicOpenNurbs.calcAngleBetweenVectors(normal, startP.ZAxis) > Math.PI / 2)
				startP = new Plane(startP.Origin, startP.XAxis, -startP.YAxis);
			if (BasicOpenNurbs.calcAngleBetweenVectors(normal, endP.ZAxis) < Math.PI / 2)
				endP = new Plane(endP.Origin, endP.XAxis, -endP.YAxis);
			if (go.NominatedProfile != null)
			{
				// A nominated profile is used as is when its createPlane fits the first curve.
				// When that plane is off the origin or rotated, the trajectory and centre plane
				// are shifted by the opposite of its origin and turned to its X axis, so the
				// nominated profile's own frame lines up.
				Plane namedP = go.NominatedProfile.createPlane(new List<Curve>() { complexCurve[0] });
				if (namedP.IsValid)
				{
					profile = go.NominatedProfile;
					if (namedP.Origin.DistanceTo(Point3d.Origin) > tol || namedP.XAxis.IsParallelTo(Vector3d.XAxis, aTol) != 1)
					{
						Point3d vect = centerPlane.PointAt(-namedP.Origin.X, -namedP.Origin.Y);
						Vector3d shift = vect - centerPlane.Origin;
						trajectory.Transform(Transform.Translation(shift));
						Vector3d perp = Vector3d.CrossProduct(Vector3d.ZAxis, namedP.XAxis);
						Vector3d vectsplit = centerPlane.PointAt(namedP.XAxis.X, namedP.XAxis.Y) - centerPlane.Origin;
						Vector3d perpsplit = centerPlane.PointAt(perp.X, perp.Y) - centerPlane.Origin;
						centerPlane = new Plane(centerPlane.Origin + shift, vectsplit, perpsplit);
					}
				}
			}
			if (extrusion.IsMiteredAtStart || extrusion.IsMiteredAtEnd)
			{
				if ((go is IfcRepresentationItem.GeometryToIfcOptions opt))
				{
					// For mitered ends, a reference model view, or a polyline with fewer than five
					// points (at most a closed triangle), is converted as a general Brep with
					// extrusion detection turned off.
					if (opt.IsReferenceModelView)
						return IfcSolidModel.ConvertBrepCore(m, (extrusion as Surface).ToBrep(), new IfcRepresentationItem.GeometryToIfcOptions (opt) { DetectExtrusions = false }, false, guid, map, entities);
					if (curve is PolylineCurve pc && pc.PointCount < 5)
						return IfcSolidModel.ConvertBrepCore(m, (extrusion as Surface).ToBrep(), new IfcRepresentationItem.GeometryToIfcOptions(opt) { DetectExtrusions = false }, false, guid, map, entities);

				}
				BoundingBox rotatdBB = extrusion.GetBoundingBox(centerPlane);
				// The path is stretched to cover the full mitered extent. The box along
				// centerPlane is grown in Z by 1/200 of the path length at each end, so a path of
				// length 10 reaches 0.05 past the extremes. Its lowest and highest points are then
				// projected onto the trajectory.
				rotatdBB.Inflate(0, 0, trajectory.Length / 200);
				Point3d botLeft = centerPlane.PointAt(0, 0, rotatdBB.Min.Z);
				Point3d topRight = centerPlane.PointAt(0, 0, rotatdBB.Max.Z);
				if (extrusion.IsMiteredAtStart)
				{
					if (extrusion.IsMiteredAtEnd)
					{
						// Whichever path end lies nearer botLeft decides which projected point
						// becomes the new start. Only the mitered ends are replaced.
						if (botLeft.DistanceTo(trajectory.From) < botLeft.DistanceTo(trajectory.To))
							trajectory = new Line(trajectory.ClosestPoint(botLeft, false), trajectory.ClosestPoint(topRight, false));
						else
							trajectory = new Line(trajectory.ClosestPoint(topRight, false), trajectory.ClosestPoint(botLeft, false));
					}
					else
					{
						if (botLeft.DistanceTo(trajectory.From) < botLeft.DistanceTo(trajectory.To))
							trajectory = new Line(trajectory.ClosestPoint(botLeft, false), trajectory.To);
						else
							trajectory = new Line(trajectory.ClosestPoint(topRight, false), trajectory.To);
					}
				}
				else
				{
					if (botLeft.DistanceTo(trajectory.From) < botLeft.DistanceTo(trajectory.To))
						trajectory = new Line(trajectory.From, trajectory.ClosestPoint(topRight, false));
					else
						trajectory = new Line(trajectory.From, trajectory.ClosestPoint(botLeft, false));
				}
			}
			if (profile == null)
			{
				IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(go) { KeepBounded = true, KeepOriginal = true };
				if (extrusion.ProfileCount == 1)
				{ Curve temp = complexCurve[0]; 
					// A polyline open by more than tol is closed. Its last point is dropped, added
					// back only if it is more than the deviation tolerance from the first, and
					// then the first point closes the loop.
					if (temp.PointAtStart.DistanceTo(temp.PointAtEnd) > tol && temp.TryGetPolyline(out Polyline poly))
					{
						Polyline tp = new Polyline(poly.Take(poly.Count - 1));
						Point3d pt = poly.Last();
						if (pt.DistanceTo(poly[0]) > go.DeviationTolerance)
							tp.Add(pt);
						tp.Add(tp[0]);
						temp = new PolylineCurve(tp);
					}
					profile = IfcProfileDef.Convert(m, "", temp, options, map);
				}
				else
				{
					if (complexCurve.Count == 2)
					{
						Arc outer = Arc.Unset, inner = Arc.Unset;
						if (ArcCalculator.tryGetArc(complexCurve[0], tol, out outer) && ArcCalculator.tryGetArc(complexCurve[1], tol, out inner))
						{
							// Two arcs both centred at the local origin form a hollow circle. The
							// View3d model view writes two IfcCircle loops with voids, and other
							// views write a circle hollow profile whose wall is the radius
							// difference.
							if (inner.Center.DistanceTo(Point3d.Origin) < tol && outer.Center.DistanceTo(Point3d.Origin) < tol)
							{
								if (m.ModelView == ZenviNia.Ifc.ModelView.View3d)
								{
									IfcCircle shell = new IfcCircle(m, outer.Radius);
									IfcCircle voidcirc = new IfcCircle(m, inner.Radius);
									profile = new IfcArbitraryProfileDefWithVoids("", shell, voidcirc);
								}
								else
									profile = new IfcCircleHollowProfileDef(m, "", outer.Radius, outer.Radius - inner.Radius);
							}
						}
					}
					if (profile == null)
					{
						IfcBoundedCurve original = IfcBoundedCurve.convertToIFCCurve(m, complexCurve[0], options, map);
						if (original == null)
							return null;
						List<IfcCurve> voids = new List<IfcCurve>();
						// Every profile after the first becomes a void.
						for (int c = 1; c < extrusion.ProfileCount; c++)
							voids.Add(IfcBoundedCurve.convertToIFCCurve(m, complexCurve[c], options, map));
						profile = new IfcArbitraryProfileDefWithVoids("", original, voids, map);
					}
				}
			}
			if (profile == null)
				return null;
			if (map != null)
				map.Add(profile.StepId);
			// A mitered start clips the straight solid by the start half space, and a mitered end
			// then clips that result by the end half space. The CSG solid wraps the last clipping
			// result.
			if (extrusion.IsMiteredAtStart)
			{
				IfcBooleanClippingResult bcr = new IfcBooleanClippingResult(new IfcExtrudedAreaSolid(profile, new Plane(trajectory.From, centerPlane.XAxis, centerPlane.YAxis), trajectory.Length, map), new IfcHalfSpaceSolid(m, startP, true, map));
				if (map != null)
					map.Add(bcr.StepId);
				if (extrusion.IsMiteredAtEnd)
				{
					bcr = new IfcBooleanClippingResult(bcr, new IfcHalfSpaceSolid(m, endP, true, map));
					if (map != null)
						map.Add(bcr.StepId);
				}
				IfcCsgSolid csg = new IfcCsgSolid(bcr);
				if (map != null)
					map.Add(csg.StepId);
				return csg;
			}
			if (extrusion.IsMiteredAtEnd)
			{
				IfcBooleanClippingResult bcr = new IfcBooleanClippingResult(new IfcExtrudedAreaSolid(profile, new Plane(trajectory.From, centerPlane.XAxis, centerPlane.YAxis), trajectory.Length, map), new IfcHalfSpaceSolid(m, endP, true, map));
				IfcCsgSolid csg = new IfcCsgSolid(bcr);
				if (map != null)
				{
					map.Add(bcr.StepId);
					map.Add(csg.StepId);
				}
				return csg;
			}
			// Without miters the straight solid starts at the trajectory start, uses the centre
			// plane's axes, and has the trajectory's length as its depth.
			return new IfcExtrudedAreaSolid(profile, new Plane(trajectory.From, centerPlane.XAxis, centerPlane.YAxis), trajectory.Length, map);
		}
		internal static List<Curve> GetProfileCurves(Extrusion extrusion, out Line trajectory, out Plane principal,
			double tol, double aTol)
		{
			// The outer profile is taken at mid-path, Profile3d(0, 0.5), and the path-plane there
			// is the starting principal plane.
			Vector3d normal = extrusion.PathEnd - extrusion.PathStart;
			principal = Plane.Unset;
			trajectory = new Line(extrusion.PathStart, extrusion.PathEnd);
			Curve mid = extrusion.Profile3d(0, 0.5);
			if (mid == null)
				return null;
			principal = extrusion.GetPathPlane(0.5);
			Plane planeCrv = Plane.Unset;
			mid = mid.DuplicateCurve();
			mid.TryGetPlane(out planeCrv, tol);
			Polyline pl = new Polyline();
			// For a path along ±Z, if any edge of the profile runs along world X or Y, the plane
			// snaps to world X. Its Y is signed by the path direction, so the normal follows the
			// path and the profile stays axis-aligned.
			int dir =normal.IsParallelTo(Vector3d.ZAxis, aTol);
			if (dir != 0)
			{
				if (mid.TryGetPolyline(out pl))
				{
					for (int sp = 0; sp < pl.SegmentCount;sp++)
					{
						Line segment = pl.SegmentAt(sp);
						Vector3d seg = segment.Direction;
						if (seg.IsParallelTo(Vector3d.XAxis, aTol) != 0 || seg.IsParallelTo(Vector3d.YAxis, aTol) != 0)
						{
							principal = new Plane(principal.Origin, Vector3d.XAxis, dir * Vector3d.YAxis);
							break;
						}
					}
				}
				else if(mid is PolyCurve pc)
				{
					for(int s=0; s<pc.SegmentCount;s++)
					{
						Vector3d seg = pc.SegmentCurve(s).TangentAtStart;
						if (seg.IsParallelTo(Vector3d.XAxis, aTol) != 0 || seg.IsParallelTo(Vector3d.YAxis, aTol) != 0)
						{
							principal = new Plane(principal.Origin, Vector3d.XAxis, dir * Vector3d.YAxis);
							break;
						}
					}
				}
			}
			Vector3d profileNormal = planeCrv.ZAxis;	//normal of profile curve
			// A profile not square to the path is projected onto a plane perpendicular to the
			// path.
			if (profileNormal.IsParallelTo(normal, aTol) == 0)
			{
				principal = new Plane(principal.Origin, normal);
				mid.Transform(Transform.PlanarProjection(principal));
			}
			BoundingBox mbb = mid.GetBoundingBox(principal);
			Point3d center = mbb.Center;
			// Centres the plane on the profile's box. A box from (0,0) to (4,2) in plane
			// coordinates moves the origin to (2,1), and the curve then sits around (0,0).
			Point3d centerPt = principal.PointAt(center.X, center.Y);
			Vector3d shift = centerPt - principal.Origin;
			trajectory.Transform(Transform.Translation(shift));
			principal = new Plane(centerPt, principal.XAxis, principal.YAxis);
			mid.Transform(Transform.ChangeBasis(Plane.WorldXY, principal));
			List<Curve> crvs = new List<Curve>();
			crvs.Add(mid);
			Transform fromSplitTrans = Transform.PlanarProjection(principal);
			Transform toXY = Transform.ChangeBasis(Plane.WorldXY, principal);
			int icount = extrusion.ProfileCount;
			// Inner profiles are projected onto the same plane and changed into its coordinates.
			for (int i = 1; i < icount; i++)
			{
				mid = extrusion.Profile3d(i, 0.5);
				mid.Transform(fromSplitTrans);
				mid.Transform(toXY);
				crvs.Add(mid);
			}
			// Sorting by box diagonal puts the largest loop first, which callers treat as the
			// outer boundary.
			return crvs.OrderByDescending(x => x.GetBoundingBox(true).Diagonal.Length).ToList();
		}
		internal static Extrusion ExtrudeBrepWithFaces(Brep brep, double tol, bool simplify, double height)
		{
			// Works on a copy. Breps with 150 or more faces are refused, coplanar faces are
			// optionally merged and kinks split, and then BrepExtruder tries a single-loop
			// extrusion of height.
			Brep temp = brep.DuplicateBrep();
			if (temp == null)
				return null;
			int count = temp.Faces.Count;
			int countLimit = 150;
			if (count >= countLimit)
				return null;
			if (simplify)
				temp.MergeCoplanarFaces(tol);
			temp.Faces.SplitKinkyFaces();
			Extrusion extrusion = BrepExtruder.createSingleLoopExtrusion(temp, new BrepExtruder.ExtrusionOptions(tol) { SingleLoop = true }, height);
			return extrusion;
		}
		internal Extrusion CreateRectangularTubeExtrusion(IfcExtrudedAreaSolid other, GeometryGenerateOptions opts, IfcProduct.GeometryCache cache)
		{
			double tol = opts.Tolerance;
			IfcRectangleHollowProfileDef irhp = SweptArea as IfcRectangleHollowProfileDef;
			IfcRectangleProfileDef opening = other.SweptArea as IfcRectangleProfileDef;
			if (irhp == null || opening == null)
				return null;
			double t = irhp.WallThickness;
			double xOpening = opening.XDim, yOpening = opening.YDim;
			Plane plane = getPlane();
			if (Position == null)
			{
				// With one placement missing, the other must be world XY and the depths must match
				// within tol.
				if (other.Position != null && !other.Position.IsXYPlane(tol))
					return null;
				if (Math.Abs(mDepth - other.mDepth) > tol)
					return null;
			}
			else if (other.Position == null)
			{
				if (!Position.IsXYPlane(tol))
					return null;
				if (Math.Abs(mDepth - other.mDepth) > tol)
					return null;
			}
			else
			{
				// The axes must coincide end to end, in the same direction or reversed.
				Line trajectory = GetAxisLine(), otherTrajectory = other.GetAxisLine();
				if (trajectory.From.DistanceTo(otherTrajectory.From) > tol ||
					trajectory.To.DistanceTo(otherTrajectory.To) > tol)
				{
					if (trajectory.To.DistanceTo(otherTrajectory.From) > tol ||
					trajectory.From.DistanceTo(otherTrajectory.To) > tol)
						return null;
				}

				Plane planeOpening = other.getPlane();
				if (plane.XAxis.IsPerpendicularTo(planeOpening.XAxis))
				{
					if (Math.Abs(xOpening - yOpening) > tol)
						return null;
				}
				else
				{
					if (plane.XAxis.IsParallelTo(planeOpening.XAxis) == 0)
						return null;
				}
			}
			
			// The result is refused when the opening is strictly smaller than the inner size in
			// both directions. A 0.2 by 0.1 tube with wall 0.01 has limits 0.18 and 0.08, so a 0.1
			// by 0.05 opening gives null.
			double xLimit = irhp.XDim - 2 * t, yLimit = irhp.YDim - 2 * t;
			if (xOpening + tol < xLimit && yOpening + tol < yLimit)
				return null;
			Curve curve = irhp.GetCurve(opts, new IfcProduct.GeometryCache());
			Curve openingRect = opening.GetCurve(opts, cache);
			List<Curve> voids = new List<Curve>();
			voids.Add(openingRect);
			Vector3d ext = GetExtrusionVector();
			// ext.Z is the offset and tol the depth, so a negative Z extrusion ends up below the
			// profile plane.
			Extrusion extTemp = IfcExtrudedAreaSolid.CreateExtrusionWithInnerProfiles(curve, voids, ext.Z, tol);
			if (extTemp == null)
				return null;
			// The extrusion is built at the world origin and then placed onto this solid's plane.
			extTemp.Transform(Transform.ChangeBasis(plane, Plane.WorldXY));
			return extTemp;
		}
		#endregion
		internal static IfcExtrudedAreaSolid CreateFromMesh(DatabaseIfc m, Mesh mesh, double height, double tol)
		{
			BoundingBox bb = mesh.GetBoundingBox(true);
			return null;
		}
		/// <summary>
		/// Holds the outer curve, holes, height and placement of a straight extrusion. The curves
		/// are in the placement's local XY.
		/// </summary>
		internal class ExtrusionBuilder
		{
			internal Curve OuterCurve;
			internal double Height;
			internal List<Curve> InnerProfiles = new List<Curve>();
			internal Plane Placement = Plane.WorldXY;
			internal ExtrusionBuilder(Plane placement, Curve outerCurve, double height)
			{
				Placement = placement;
				OuterCurve = outerCurve;
				Height = height;
			}
			internal Extrusion ToExtrusion()
			{
				Extrusion extrusion = new Extrusion();
				extrusion.SetOuterProfile(OuterCurve, true);
				foreach (Curve inner in InnerProfiles)
					extrusion.AddInnerProfile(inner);
				// Builds along local Z from the origin to Height with world Y as up, then maps the
				// result onto Placement.
				extrusion.SetPathAndUp(Point3d.Origin, new Point3d(0, 0, Height), Vector3d.YAxis);
				extrusion.Transform(Transform.ChangeBasis(Placement, Plane.WorldXY));
				return extrusion;
			}
		}
	}
}
