/*
 * Models a solid swept along a directrix curve through a list of profiles, with one position per
 * profile whose STEP encoding depends on the release. Before IFC4X3_RC3 the positions are
 * point-by-distance entities, at IFC4X3_RC3 they are plain curve measures, and later they are
 * linear axis placements; before IFC4X3 a trailing fixed-vertical-axis flag is also written.
 * BuildStringSTEP and ParseStep handle these attributes in the same release-dependent order. For
 * geometry, getCrossSectionPositions turns whichever form is filled into linear placements for the
 * base loft, and ResolveItem rebuilds that loft as a faceted polyhedron for releases before
 * IFC4X1.
 */
using Eto.Forms;
using ZenviNia.Forms;
using ZenviNia.Geometry;
using ZenviNia.STEP;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.UI;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Ifc
{
	[Serializable]
	public class IfcSectionedSolidHorizontal : IfcSectionedSolid
	{
		/// <summary>
		/// Point entities written and read only for releases before IFC4X3_RC3;
		/// getCrossSectionPositions converts them to linear placements when mCrossSectionPositions
		/// is empty.
		/// </summary>
		[Obsolete("REVISED IFC4x3RC3")]
		internal LIST<IfcPointByDistanceExpression> mCrossSectionPositions_OBSOLETE = new LIST<IfcPointByDistanceExpression>();
		/// <summary>
		/// Position measures written and read only for IFC4X3_RC3; they are cast to
		/// IfcNonNegativeLengthMeasure when converted to placements.
		/// </summary>
		[Obsolete("REVISED IFC4x3RC4")]
		internal LIST<IfcCurveMeasureSelect> mCrossSectionPositionMeasures_OBSOLETE = new LIST<IfcCurveMeasureSelect>();
		/// <summary>
		/// Written and parsed only before IFC4X3; when true, positions converted from the older
		/// lists get the Z axis as their axis.
		/// </summary>
		[Obsolete("REVISED IFC4x3")]
		internal bool mFixedAxisVertical = false;
		internal LIST<IfcAxis2PlacementLinear> mCrossSectionPositions = new LIST<IfcAxis2PlacementLinear>();
		public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
		{
			// The expand argument is ignored, so this node always opens expanded.
			return base.RequestRootNode(node, true, prefix);
		}
		public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
		{
			base.RequestNodes(treeView, node);
			// Shows the linear placements if any exist, otherwise the older point list; the
			// IFC4X3_RC3 measures are never shown here.
			if (CrossSectionPositions.Count > 0)
				addNodes(CrossSectionPositions, " Cross-Section Positions", node);
			else
				addNodes(mCrossSectionPositions_OBSOLETE, " Cross-Section Positions", node);
		}
		public LIST<IfcAxis2PlacementLinear> CrossSectionPositions
		{
			get { return mCrossSectionPositions; }
			// Keeps the same list instance and replaces its contents; assigning null just empties
			// it.
			set
			{
				mCrossSectionPositions.Clear();
				if (value != null)
					mCrossSectionPositions.AddRange(value);
			}
		}
		[Obsolete("REVISED IFC4x3")]
		public bool FixedAxisVertical { get { return mFixedAxisVertical; } set { mFixedAxisVertical = value; } }
		internal IfcSectionedSolidHorizontal() : base() { }
		internal IfcSectionedSolidHorizontal(DatabaseIfc db, IfcSectionedSolidHorizontal s, DuplicateOptions options) : base(db, s, options)
		{
			// Placements and point entities are duplicated into the target database through its
			// factory, while measure entries are added directly.
			CrossSectionPositions.AddRange(s.CrossSectionPositions.Select(x => db.Factory.Duplicate(x)));
			mCrossSectionPositions_OBSOLETE.AddRange(s.mCrossSectionPositions_OBSOLETE.Select(x => db.Factory.Duplicate(x)));
			mCrossSectionPositionMeasures_OBSOLETE.AddRange(s.mCrossSectionPositionMeasures_OBSOLETE);
			FixedAxisVertical = s.FixedAxisVertical;
		}
		public IfcSectionedSolidHorizontal(IfcCurve directrix, IEnumerable<IfcProfileDef> profiles, IEnumerable<IfcAxis2PlacementLinear> positions) : base(directrix, profiles)
		{
			CrossSectionPositions.AddRange(positions);
		}
		[Obsolete("REVISED IFC4x3")]
		public IfcSectionedSolidHorizontal(IfcCurve directrix, IEnumerable<IfcProfileDef> profiles, IEnumerable<IfcPointByDistanceExpression> positions, bool fixedAxisVertical) : base(directrix, profiles)
		{
			mCrossSectionPositions_OBSOLETE.AddRange(positions);
			FixedAxisVertical = fixedAxisVertical;
		}
		/// <summary>
		/// Appends exactly one list attribute chosen by release, then the flag before IFC4X3.
		/// Example: a release before IFC4X3_RC3 with points #12 and #15 and the flag false gives
		/// ",(#12,#15),.F.".
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			if (release < ReleaseVersion.IFC4X3_RC3)
				str += ",(" + string.Join(",", mCrossSectionPositions_OBSOLETE.ConvertAll(x => "#" + x.StepId.ToString())) + ")";
			else if (release == ReleaseVersion.IFC4X3_RC3)
				str += ",(" + string.Join(",", mCrossSectionPositionMeasures_OBSOLETE.ConvertAll(x => x.ToString())) + ")";
			else
				str += ",(" + string.Join(",", CrossSectionPositions.Select(x => "#" + x.StepId.ToString())) + ")";
			return str + (release < ReleaseVersion.IFC4X3 ? (FixedAxisVertical ? ",.T." : ",.F.") : "");
		}
		internal override void ParseStep(string str, ref int nFieldIndex, ReleaseVersion release, int maxFields, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref nFieldIndex, release, maxFields, dictionary);
			// Reads fields in the same order BuildStringSTEP writes them, since nFieldIndex
			// advances with each read. Referenced ids of the wrong type become null entries
			// through the as cast.
			if (release < ReleaseVersion.IFC4X3_RC3)
				mCrossSectionPositions_OBSOLETE.AddRange(ParserSTEP.StripListLink(str, ref nFieldIndex, maxFields).ConvertAll(x => dictionary[x] as IfcPointByDistanceExpression));
			else if (release == ReleaseVersion.IFC4X3_RC3)
			{
				string passTop = ParserSTEP.StripField(str, ref nFieldIndex, maxFields);
				// Strips the enclosing parentheses and splits on commas, so "(0.,25.)" yields "0."
				// and "25."; values that do not parse to a curve measure are dropped.
				string[] vArr = passTop.Substring(1, passTop.Length - 2).Split(',');
				for (int n = 0; n < vArr.Length; n++)
				{
					IfcCurveMeasureSelect m = ParserIfc.Parse(vArr[n].Trim()) as IfcCurveMeasureSelect;
					if (m != null)
						mCrossSectionPositionMeasures_OBSOLETE.Add(m);
				}
			}
			else
				mCrossSectionPositions.AddRange(ParserSTEP.StripListLink(str, ref nFieldIndex, maxFields).ConvertAll(x => dictionary[x] as IfcAxis2PlacementLinear));
			if (release < ReleaseVersion.IFC4X3)
				FixedAxisVertical = ParserSTEP.StripBool(str, ref nFieldIndex, maxFields);
		}
		internal override IfcRepresentationItem ResolveItem(IfcRoot.GeometryContext context)
		{
			// Only releases before IFC4X1 get a polyhedron; on any failure below, the item itself
			// is returned unchanged.
			if (context.Release < ReleaseVersion.IFC4X1)
			{
				double halfTolerance = context.Settings.Tolerance / 2;
				double modelTol = Database.Tolerance;
				double modelAngleTol = Database.ToleranceAngleRadians;
				double halfPI = Math.PI / 2;
				List<PolylineCurve> crossSectionCenterlines = new List<PolylineCurve>();
				foreach (IfcProfileDef ip in CrossSections)
				{
					// Each profile is flattened to a polyline and reversed when its fitted plane
					// normal points downward, so all sections share an orientation before lofting.
					Polyline poly = ArcCalculator.ToPolyline(ip.GetCurve(context.Options, context.Cache), halfTolerance, modelTol, halfTolerance, modelAngleTol);
					Plane plane = ArcCalculator.FitPlane(poly, modelTol);
					if (plane.Normal.Z < 0)
						poly.Reverse();
					crossSectionCenterlines.Add(new PolylineCurve(poly));
				}

				// The loft is built without splitting kinky faces; SplitKinkyFaces is applied
				// afterwards with the model angle tolerance.
				Brep brep = createBrep(crossSectionCenterlines, false, context.Options, context.Cache);
				if (brep == null)
					return this;
				brep.Faces.SplitKinkyFaces(modelAngleTol);
				Curve directrix = Directrix.GetCurve(context.Options, context.Cache);

				// The last point of the closed polyline repeats the first and is dropped; the
				// section is then reversed if its plane normal is more than 90 degrees from the
				// directrix start tangent.
				Polyline crossSectionCenterline = crossSectionCenterlines[0].ToPolyline();
				crossSectionCenterline = new Polyline(crossSectionCenterline.Take(crossSectionCenterline.Count -1));
				Plane crossSectionPlane = ArcCalculator.FitPlane(crossSectionCenterline, modelTol);
				if (BasicOpenNurbs.calcAngleBetweenVectors(crossSectionPlane.Normal, directrix.TangentAtStart) > halfPI)
					crossSectionCenterline.Reverse();

				List<Curve> capEdges = new List<Curve>();
				// Edges with more than one trim are shared between faces; each is reversed if
				// needed so it runs along the first section normal.
				foreach (Curve edg in brep.Edges.Where(x => x.TrimCount > 1).Select(x => x.DuplicateCurve()))
				{
					if (BasicOpenNurbs.calcAngleBetweenVectors(edg.TangentAtStart, crossSectionPlane.Normal) > halfPI)
						edg.Reverse();
					capEdges.Add(edg);
				}
				// Ordering by the nearest vertex of the first section makes the k-th edge follow
				// the k-th vertex, so every slice below lists its points in the first loop's
				// order.
				capEdges = capEdges.OrderBy(x => crossSectionCenterline.ClosestIndex(x.PointAtStart)).ToList();

				CurveIntersections directrixIntersection = Intersection.CurvePlane(directrix, crossSectionPlane, modelTol);
				// Falls back to the directrix domain start when the first section plane does not
				// cut the directrix.
				double linearStart = ((directrixIntersection != null && directrixIntersection.Count > 0) ? directrixIntersection[0].ParameterA : directrix.Domain.Min);

				List<IfcSolidModel.ProfileLoops> loops = new List<IfcSolidModel.ProfileLoops>() { new IfcSolidModel.ProfileLoops(crossSectionCenterline) };
				// Each later section must cut the directrix; its intersection parameter closes the
				// current segment.
				foreach (Polyline pl in crossSectionCenterlines.Skip(1).Select(x => x.ToPolyline()))
				{
					Polyline polyEndResult = new Polyline(pl);
					Plane endPlane = ArcCalculator.FitPlane(pl, modelTol);

					directrixIntersection = Intersection.CurvePlane(directrix, endPlane, modelTol);
					if (directrixIntersection == null || directrixIntersection.Count == 0)
						return this;

					double linearEnd = directrixIntersection[0].ParameterA;
					if (BasicOpenNurbs.calcAngleBetweenVectors(endPlane.Normal, directrix.TangentAt(linearEnd)) > halfPI)
						polyEndResult.Reverse();

					// The directrix between the previous and current sections is simplified to a
					// polyline; its end points lie on the section planes, so only interior
					// vertices produce extra slices.
					Polyline directrixReference = ArcCalculator.SimplifyCurve(directrix.Trim(linearStart, linearEnd), halfTolerance, halfTolerance, modelAngleTol);
					foreach (Point3d pt in directrixReference.Take(directrixReference.Count - 1).Skip(1))
					{
						directrix.ClosestPoint(pt, out double param);
						Vector3d tangent = directrix.TangentAt(param);
						// The slice plane is normal to the tangent; with a fixed vertical axis it
						// is spanned by Z and a horizontal vector perpendicular to the tangent, so
						// it stays vertical.
						Plane refPlane = new Plane(directrix.PointAt(param), tangent);
						if (FixedAxisVertical)
						{
							Vector3d cross = Vector3d.CrossProduct(Vector3d.ZAxis, tangent);
							refPlane = new Plane(directrix.PointAt(param), cross, Vector3d.ZAxis);
						}
						// Every shared edge must cut the slice plane once; a miss returns the item
						// unchanged.
						crossSectionCenterline = new Polyline();
						foreach (Curve c in capEdges)
						{
							CurveIntersections ci = Intersection.CurvePlane(c, refPlane, modelTol);
							if (ci == null || ci.Count == 0)
								return this;
							if (ci.Count > 1)
								throw new Exception("`EG_CPW FAILURE-DANGER INVALID fGEOM");
							crossSectionCenterline.Add(ci[0].PointA);
						}
						loops.Add(new IfcSolidModel.ProfileLoops(crossSectionCenterline));
					}
					// The section is added without its repeated closing point, and linearStart
					// moves here for the next segment.
					loops.Add(new IfcSolidModel.ProfileLoops(polyEndResult.Take(pl.Count - 1)));
					linearStart = linearEnd;

				}
				// Loops are passed in sweep order: first section, its slices, then each later
				// section after its own slices.
				IfcGeometricRepresentationItem rep = IfcSolidModel.CreatePolyhedronFromLoops(Database, loops, modelTol, new List<int>());
				if (rep != null)
				{
					ReplaceDatabase(rep);
					return rep;
				}
			}
			return this;
		}
		/// <summary>
		/// Closes open polyline profiles and lofts them with kinky faces split.
		/// </summary>
		internal override Brep getBrep(GeometryGenerateOptions option, IfcProduct.GeometryCache cache)
		{
			List<Curve> crossSectionCurves = ConvertClosedCurvesToPolylines(option, cache);
			return createBrep(crossSectionCurves, true, option, cache);
		}
		/// <summary>
		/// Moves the n-th closed profile onto the n-th sweep plane using a change of basis with
		/// world XY; returns null if no planes could be computed.
		/// </summary>
		internal List<Curve> BuildCurves(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			List<IfcAxis2PlacementLinear> positions = getCrossSectionPositions();
			List<Curve> crossSectionCurves = ConvertClosedCurvesToPolylines(options, cache);
			Curve directrixCurve = null;
			Interval directrixParameterRange = Interval.Unset;
			List<Plane> crossSectionPlanes = ComputeSweepPlanes(Directrix, positions, options, cache, out directrixCurve, out directrixParameterRange);
			if (crossSectionPlanes == null)
				return null;
			List<Curve> result = new List<Curve>();
			for (int n = 0; n < crossSectionCurves.Count; n++)
			{
				Curve crossSectionCurve = crossSectionCurves[n];
				Plane crossSectionPlane = crossSectionPlanes[n];
				crossSectionCurve.Transform(Transform.ChangeBasis(crossSectionPlane, Plane.WorldXY));
				result.Add(crossSectionCurve);
			}
			return result;
		}
		/// <summary>
		/// An open profile that is a polyline is closed by repeating its first point, so A,B,C
		/// becomes A,B,C,A; other open curves are kept unchanged.
		/// </summary>
		internal List<Curve> ConvertClosedCurvesToPolylines(GeometryGenerateOptions option, IfcProduct.GeometryCache cache)
		{
			List <Curve> result = CrossSections.ConvertAll(x => x.GetCurve(option, cache));
			for (int n = 0; n < result.Count; n++)
			{
				Curve c = result[n];
				if (!c.IsClosed)
				{
					Polyline poly = new Polyline();
					if (c.TryGetPolyline(out poly))
					{
						poly.Add(poly[0]);
						c = new PolylineCurve(poly);
					}
				}
				result[n] = c;
			}
			return result;
		}
		Brep createBrep(IEnumerable<Curve> crossSectionCurves, bool bSplitKinky, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			List<IfcAxis2PlacementLinear> positions = getCrossSectionPositions();
			return CreateLoftBrep(Directrix, crossSectionCurves.ToList(), positions, bSplitKinky, options, cache);
		}
		/// <summary>
		/// Returns a new list: the linear placements if present, otherwise placements built from
		/// the point entities (whose BasisCurve is set to Directrix), otherwise from the measures;
		/// it is empty if all three are empty.
		/// </summary>
		List<IfcAxis2PlacementLinear> getCrossSectionPositions()
		{
			List<IfcAxis2PlacementLinear> result = mCrossSectionPositions.ToList();
			int nCount = result.Count;
			if (nCount > 0)
				return result;
			bool bFixedAxisVertical = FixedAxisVertical;
			if (mCrossSectionPositions_OBSOLETE.Count > 0)
			{
				foreach (IfcPointByDistanceExpression pointBy in mCrossSectionPositions_OBSOLETE)
				{
					pointBy.BasisCurve = Directrix;
					IfcAxis2PlacementLinear iap = new IfcAxis2PlacementLinear(pointBy);
					if (bFixedAxisVertical)
						iap.Axis = iap.Database.Factory.ZAxis;
					result.Add(iap);
				}
			}
			else if (mCrossSectionPositionMeasures_OBSOLETE.Count > 0)
			{
				foreach (IfcCurveMeasureSelect m in mCrossSectionPositionMeasures_OBSOLETE)
				{
					IfcAxis2PlacementLinear iap = new IfcAxis2PlacementLinear(new IfcPointByDistanceExpression((m as IfcNonNegativeLengthMeasure).Measure, Directrix));
					if (bFixedAxisVertical)
						iap.Axis = iap.Database.Factory.ZAxis;
					result.Add(iap);
				}
			}
			return result;
		}
		internal Mesh CreateMesh(double dMaxEdgeLength)
		{
			return null;
		}
		/// <summary>
		/// Same result as getBrep.
		/// </summary>
		internal override GeometryBase GetBrepGeometry(GeometryGenerateOptions option, IfcProduct.GeometryCache cache)
		{
			return getBrep(option, cache);
		}

	}
}
