/*
 * Models a solid made by sweeping a disk, or a ring when an inner radius is set, along a directrix
 * curve. The inner radius and the start and end parameters are optional and use NaN to mean
 * absent. The class reads and writes itself as JSON, STEP and XML, and compares instances with a
 * tolerance. getBrep turns the sweep into Rhino geometry, trying pipe creation first and falling
 * back to circle sweeps with planar caps. FromBrep goes the other way: it accepts a Brep with
 * exactly two planar circular end faces plus closed side faces, rebuilds the centreline with
 * getSurfaceCircle and getSurfaceCurve, and returns either a swept disk solid or a curve sweep.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Newtonsoft.Json.Linq;
using ZenviNia.Forms;
using ZenviNia.STEP;
using ZenviNia.Geometry;
using Eto.Forms;
using SolviFen = ZenviNia.SolviFen.GGRhino;
using Rhino.Collections;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcSweptDiskSolid : IfcSolidModel
    {
		internal IfcCurve mDirectrix = null;
		internal double mRadius = 0;
		#region Methods
		/// <summary>
		/// The caller's expand flag is ignored: the base node is always requested expanded.
		/// </summary>
		public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        {
            return base.RequestRootNode(node, true, prefix);
        }
        public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            // The directrix becomes a child node after whatever nodes the base class adds.
            addNode(Directrix, labels.Directrix, node);
        }
        #endregion
        #region Properties
        /// <summary>The Directrix attribute indicates the placement curve of the sweep.</summary>
        public IfcCurve Directrix { get { return mDirectrix; } set { mDirectrix = value; } }
        /// <summary>Radius of of this sweep.</summary>
        public double Radius { get { return mRadius; } set { mRadius = value; } }
        /// <summary>Inner Radius of of this sweep.</summary>
        public double InnerRadius { get { return mInnerRadius; } set { mInnerRadius = value; } }
        /// <summary>An optional start parameter of the directrix curve.</summary>
        public double StartParam { get { return mStartParam; } set { mStartParam = value; } }
        /// <summary>An optional end parameter of the directrix curve.</summary>
		public double EndParam { get { return mEndParam; } set { mEndParam = value; } }
        /// <summary>
        /// NaN marks an unset optional value. The serializers and IsEquivalentTo all test for NaN,
        /// not zero, so zero counts as a real value for these fields.
        /// </summary>
        internal double mInnerRadius = double.NaN, mStartParam = double.NaN, mEndParam = double.NaN;
        #endregion
        #region Constructors
        internal IfcSweptDiskSolid() : base() { }
        /// <summary>
        /// Duplicates the directrix into target database m with the same options, so the copy
        /// references a curve owned by m; the scalar fields are copied as they are.
        /// </summary>
        internal IfcSweptDiskSolid(DatabaseIfc m, IfcSweptDiskSolid s, DuplicateOptions options) : base(m, s, options)
        {
            Directrix = s.Directrix.DuplicateItem(m, options) as IfcCurve;
            mRadius = s.mRadius;
            mInnerRadius = s.mInnerRadius;
            mStartParam = s.mStartParam;
			mEndParam = s.mEndParam;
		}
		/// <summary>
		/// The solid is created in the directrix's database, so directrix must not be null. The
		/// inner radius and both parameters stay NaN.
		/// </summary>
		public IfcSweptDiskSolid(IfcCurve directrix, double radius) : base(directrix.mDatabase)
		{
            Directrix = directrix;
            mRadius = radius;
		}
		public IfcSweptDiskSolid(IfcCurve directrix, double radius, double innerRadius) : this(directrix, radius)
		{
			mInnerRadius = innerRadius;
		}

		#endregion
		#region JSON

		/// <summary>
		/// InnerRadius is written only when it is set and larger than the database tolerance, so a
		/// stored inner radius of 0 is dropped. StartParam and EndParam are written whenever they
		/// are not NaN.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["Directrix"] = Directrix.getJson(this, options);
            obj["Radius"] = Radius;
            if (!double.IsNaN(mInnerRadius) && mInnerRadius > mDatabase.Tolerance)
                obj["InnerRadius"] = InnerRadius;
            if (!double.IsNaN(mStartParam))
                obj["StartParam"] = StartParam;
            if (!double.IsNaN(mEndParam))
                obj["EndParam"] = EndParam;
        }
        internal override void parseJObject(JObject obj)
        {
            base.parseJObject(obj);
            Directrix = mDatabase.ParseJsonObject<IfcCurve>(obj["Directrix"] as JObject);
            mRadius = extractDouble(obj["Radius"]);
            mInnerRadius = extractDouble(obj["InnerRadius"]);
            mStartParam = extractDouble(obj["StartParam"]);
            mEndParam = extractDouble(obj["EndParam"]);
        }
        #endregion
        #region STEP Functions
        /// <summary>
        /// Attribute order is directrix reference, radius, inner radius, start and end parameter.
        /// Releases before IFC4 write the two parameters with the non-optional formatter; IFC4 and
        /// later use the optional one, like the inner radius.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            return "#" + Directrix.StepId.ToString() + "," + ParserSTEP.DoubleToString(mRadius) + "," + ParserSTEP.DoubleOptionalToString(mInnerRadius) + "," + ((int)release < (int)ReleaseVersion.IFC4 ? ParserSTEP.DoubleToString(mStartParam) + "," + ParserSTEP.DoubleToString(mEndParam) : ParserSTEP.DoubleOptionalToString(mStartParam) + "," + ParserSTEP.DoubleOptionalToString(mEndParam));
        }
        /// <summary>
        /// Reads the five attributes in the order BuildStringSTEP writes them, advancing pos each
        /// time. The directrix id must already be in the dictionary of parsed entities.
        /// </summary>
        internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            mDirectrix = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
            mRadius = ParserSTEP.StripDouble(str, ref pos, len);
            mInnerRadius = ParserSTEP.StripDouble(str, ref pos, len);
            mStartParam = ParserSTEP.StripDouble(str, ref pos, len);
            mEndParam = ParserSTEP.StripDouble(str, ref pos, len);
        }
        #endregion
        #region XML Methods
        internal override void ReadXml(XmlElement node)
        {
            base.ReadXml(node);
            // If several child elements carry the directrix label, the last one read wins.
            foreach (XmlNode child in node.ChildNodes)
                if (string.Compare(child.Name, labels.Directrix) == 0)
                    Directrix = mDatabase.ReadXmlElement<IfcCurve>(child as XmlElement);
            // Missing attributes leave the current values, NaN by default for the optional ones.
            // double.Parse and WriteXml's ToString both use the current culture's number format.
            if (node.HasAttribute(labels.Radius))
                mRadius = double.Parse(node.Attributes[labels.Radius].Value);
            if (node.HasAttribute(labels.InnerRadius))
                mInnerRadius = double.Parse(node.Attributes[labels.InnerRadius].Value);
            if (node.HasAttribute(labels.StartParam))
                mStartParam = double.Parse(node.Attributes[labels.StartParam].Value);
            if (node.HasAttribute(labels.EndParam))
				mEndParam = double.Parse(node.Attributes[labels.EndParam].Value);

        }
        /// <summary>Internal method to add child XML element nodes conforming to 'priorNodes' representing this object</summary>
        internal override void WriteXml(XmlElement node, BaseClassIfc host, Dictionary<string, XmlElement> priorNodes)
        {
            base.WriteXml(node, host, priorNodes);
            // The directrix goes in as a child element and the numbers as attributes, which
            // mirrors ReadXml.
            node.AppendChild(Directrix.toXmlElement(node.OwnerDocument, labels.Directrix, this, priorNodes));
            node.SetAttribute(labels.Radius, mRadius.ToString());
            if (!double.IsNaN(mInnerRadius))
                node.SetAttribute(labels.InnerRadius, mInnerRadius.ToString());
            if (!double.IsNaN(mStartParam))
                node.SetAttribute(labels.StartParam, mStartParam.ToString());
            if (!double.IsNaN(mEndParam))
                node.SetAttribute(labels.EndParam, mEndParam.ToString());
        }
        #endregion
        /// <summary>
        /// The directrix and radius are compared within tol. For the inner radius and the two
        /// parameters only presence is compared: inner radii of 2 and 5 both pass, while 2 against
        /// NaN fails. The base comparison runs last.
        /// </summary>
        internal override bool IsEquivalentTo(BaseClassIfc obj, double tol)
        {
            IfcSweptDiskSolid s = obj as IfcSweptDiskSolid;
            if (s == null)
                return false;
            if (!Directrix.IsEquivalentTo(s.Directrix, tol))
                return false;
            if (Math.Abs(Radius - s.Radius) > tol)
                return false;
            if (double.IsNaN(mInnerRadius))
            {
                if (!double.IsNaN(s.mInnerRadius))
                    return false;
            }
            else if (double.IsNaN(s.mInnerRadius))
                return false;
            if (double.IsNaN(mStartParam))
            {
                if (!double.IsNaN(s.mStartParam))
                    return false;
            }
            else if (double.IsNaN(s.mStartParam))
                return false;
            if (double.IsNaN(mEndParam))
            {
                if (!double.IsNaN(s.mEndParam))
                    return false;
            }
            else if (double.IsNaN(s.mEndParam))
                return false;
            return base.IsEquivalentTo(obj, tol);
		}
		/// <summary>
		/// When a directrix exists, its step number is returned instead of this item's StepId.
		/// </summary>
		internal override int GetStepNumber()
        {
            if (Directrix != null)
                return Directrix.GetStepNumber();
            return StepId;
        }

		internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
			IfcCurve directrix = Directrix;
			if (directrix == null)
				return null;
            // Half the deviation tolerance is used for the fallback solid sweep and for joining
            // the hollow pieces.
            double tol = options.Tolerance, devtol = options.DeviationTolerance / 2;
            // The directrix is trimmed only when mEndParam is set. If the trimmed curve is null or
            // invalid, the full curve is used instead.
            Curve c = double.IsNaN(mEndParam) ? directrix.GetCurve(options, cache) : directrix.GetCurve(mStartParam, mEndParam, options, cache);
            if (c == null || !c.IsValid)
                c = directrix.GetCurve(options, cache);
            if (c == null)
                return null;
            // The profile circle is built in world XY and mapped onto the plane through the curve
            // start with the start tangent as normal, so it is perpendicular to the path.
            Curve circle = new ArcCurve(new Circle(mRadius));
            circle.Transform(Transform.ChangeBasis(new Plane(c.PointAtStart, c.TangentAtStart), Plane.WorldXY));
            // An inner radius that is absent or below tolerance gives a solid pipe.
            if (double.IsNaN(mInnerRadius) || mInnerRadius < tol)
            {
                // The pipe result is accepted only as a single Brep; otherwise the start circle is
                // swept as a closed solid.
                Brep[] breps = Brep.CreatePipe(c, mRadius, false, PipeCapMode.Flat, true, tol, options.AngleTolerance);
                if (breps != null && breps.Length == 1)
                    return breps[0];
                return ZenviNia.SolviFen.GGRhino.sweepAlongCurve(c, new List<Curve>() { circle }, true, Vector3d.Unset, devtol, options.AngleTolerance);
            }
            // Hollow case: a thick pipe is tried first and again accepted only as one Brep.
            Brep[] thickBreps = Brep.CreateThickPipe(c, mRadius, mInnerRadius, false, PipeCapMode.Flat,true, tol, options.AngleTolerance);
            if (thickBreps != null && thickBreps.Length == 1)
                return thickBreps[0];
            // Manual fallback: outer and inner tubes are each swept between circles at the start
            // and end planes. Planar annular caps come from each pair of concentric circles, and
            // the six-or-fewer pieces are joined.
            Curve innerCircle = new ArcCurve(new Circle(mInnerRadius));
            innerCircle.Transform(Transform.ChangeBasis(new Plane(c.PointAtStart, c.TangentAtStart), Plane.WorldXY));
            Plane pl = new Plane(c.PointAtEnd, c.TangentAtEnd);
            Curve circleEnd = new ArcCurve(new Circle(mRadius));
            circleEnd.Transform(Transform.ChangeBasis(pl, Plane.WorldXY));
            Brep outerSurface = ZenviNia.SolviFen.GGRhino.sweepAlongCurve(c, new List<Curve>() { circle, circleEnd }, false, Vector3d.Unset,tol, options.AngleTolerance);
            Curve innerCircleEnd = new ArcCurve(new Circle(mInnerRadius));
            innerCircleEnd.Transform(Transform.ChangeBasis(pl, Plane.WorldXY));
			Brep innerSurface = ZenviNia.SolviFen.GGRhino.sweepAlongCurve(c, new List<Curve>() { innerCircle, innerCircleEnd }, false, Vector3d.Unset,tol, options.AngleTolerance);
            List<Brep> list = new List<Brep>() { outerSurface, innerSurface };
			list.AddRange(Brep.CreatePlanarBreps(new List<Curve>() { circle, innerCircle }));
			list.AddRange(Brep.CreatePlanarBreps(new List<Curve>() { circleEnd, innerCircleEnd }));
			Brep[] joinedBreps = Brep.JoinBreps(list, devtol);
			if (joinedBreps == null)
				return null;
			// The assert only has effect in debug builds; otherwise the first joined Brep is
			// returned even if joining produced several.
			System.Diagnostics.Debug.Assert(joinedBreps.Length == 1);
			return joinedBreps[0];
        }
        /// <summary>
        /// Returns the circle bounding a single-loop face when every edge is an arc within tol with
        /// the same centre, diameter and parallel normal. For example, a disk bounded by two
        /// semicircular edges yields the full circle from the first arc. deviation is always left
        /// NaN.
        /// </summary>
        static Circle getSurfaceCircle(BrepFace f, double tol, out double deviation)
        {
            deviation = double.NaN;
            if (f.Loops.Count <= 1)
            {
                BrepTrimList trims = f.Loops[0].Trims;
                Arc arc0 = Arc.Unset, arc1 = Arc.Unset;
                if (!trims[0].Edge.IsArc(tol, out arc0))
                    return Circle.Unset;
                // The first edge is compared again with itself here, which passes trivially.
                foreach (BrepEdge trim in trims.Select(x => x.Edge))
                {
                    if (!trim.IsArc(tol, out arc1))
                        return Circle.Unset;
                    if (arc0.Center.DistanceTo(arc1.Center) > tol || Math.Abs(arc0.Diameter - arc1.Diameter) > tol)
                        return Circle.Unset;
                    if (arc0.Plane.Normal.IsParallelTo(arc1.Plane.Normal) == 0)
                        return Circle.Unset;
                }
                return new Circle(arc0);
            }
            return Circle.Unset;
        }
        /// <summary>
        /// Recovers the centreline of one tube-like side face of given diameter, or null. A
        /// cylinder face returns its axis clipped to the face's bounding box. Other faces must be
        /// NURBS surfaces closed in one direction, bounded by circles of that diameter plus exactly
        /// one seam edge.
        /// </summary>
        static Curve getSurfaceCurve(Brep b, BrepFace f, double diameter, double tol)
        {
            if (f.Loops.Count > 1)
                return null;
            if (!f.IsSurface)
                return null;
            BoundingBox bb = f.GetBoundingBox(true);
            Cylinder cyl = Cylinder.Unset;
            Torus torus = Torus.Unset;
            if (f.TryGetCylinder(out cyl))
            {
				Plane pl = cyl.BasePlane;
				Line line = new Line(pl.Origin, cyl.Axis);
                Interval i = Interval.Unset;
                if (Intersection.LineBox(line, bb, tol, out i))
                    return new LineCurve(line.PointAt(i.Min), line.PointAt(i.Max));
            }
            else
                f.TryGetTorus(out torus);
            // dir is the iso direction that runs along the tube: a surface closed in u gives dir
            // 1, closed in v gives dir 0, and closed in neither is rejected.
            int dir = -1;
            NurbsSurface ns = b.Surfaces[f.SurfaceIndex] as NurbsSurface;
            if (ns == null)
                return null;
            if (ns.IsClosed(0))
                dir = 1;
            else if (ns.IsClosed(1))
                dir = 0;
            if (dir < 0)
                return null;
            BrepEdge extraEdge = null;
            List<Curve> circles2 = new List<Curve>();
            double angleTol = tol / 1000;
			// Adjacent edge indices are deduplicated first. Arcs matching the diameter count as
			// end circles, and more than one other edge makes the face unusable.
			foreach (BrepEdge e in new HashSet<int>(f.AdjacentEdges()).Select(x => b.Edges[x]))
			{
				Arc arc = Arc.Unset;
				if (e.IsArc(tol, angleTol, Math.PI / 180, out arc) && Math.Abs(arc.Diameter - diameter) < tol)
					circles2.Add(e);
				else
				{
					if (extraEdge != null)
						return null;
					extraEdge = e;
				}
			}
			if (extraEdge == null)
				return null;
			// End circles split into several edges are accepted if they join into exactly two
			// closed circles, such as four semicircles joining into two circles.
			if (circles2.Count != 2)
			{
				Curve[] cs = Curve.JoinCurves(circles2);
				if (cs.Length != 2 || !cs[0].IsCircle(tol) || !cs[1].IsCircle(tol))
					return null;
			}
			if (diameter < tol)
				return null;
            // The iso curve at the middle of the closed direction's domain lies parametrically
            // across from the seam. It is reversed if needed so that it runs the same way as the
            // seam edge.
            Curve axis = f.IsoCurve(dir, f.Domain(dir == 0 ? 1 : 0).Mid);
            if (axis.PointAtStart.DistanceTo(extraEdge.PointAtEnd) < axis.PointAtStart.DistanceTo(extraEdge.PointAtStart))
                axis.Reverse();
            // Averaging opposite points gives the centre. A seam from (r,0,0) to (r,0,L) and an
            // axis from (-r,0,0) to (-r,0,L) give (0,0,0) to (0,0,L).
            if (axis.IsLinear(tol) && extraEdge.IsLinear(tol))
                return new LineCurve((axis.PointAtStart + extraEdge.PointAtStart) / 2, (axis.PointAtEnd + extraEdge.PointAtEnd) / 2);
            else
            {
				Arc axisArc = Arc.Unset;
				Arc arcArc = Arc.Unset;
				// For a bent tube both lines are arcs. The centre is their midpoint and the radius
				// their mean, so radii R+r and R-r give R, keeping the axis arc's plane axes and
				// angle domain.
				if (axis.IsArc(tol, out axisArc) && extraEdge.IsArc(tol, out arcArc))
				{
					Point3d origin = (axisArc.Center + arcArc.Center) / 2;
					return new ArcCurve(new Arc(new Circle(new Plane(origin, axisArc.Plane.XAxis, axisArc.Plane.YAxis), (axisArc.Radius + arcArc.Radius) / 2), axisArc.AngleDomain));
				}
			}
			// Otherwise a single tween curve halfway between the seam and the iso curve serves as
			// the centreline.
			Curve[] curves = Curve.CreateTweenCurves(extraEdge, axis, 1, tol);
            if (curves != null && curves.Length == 1)
                return curves[0];
            return null;
		}
        /// <summary>
        /// Faces are classified in a single pass. The first planar face becomes start and the
        /// second becomes end; a third planar face, or any face neither planar nor closed, rejects
        /// the Brep.
        /// </summary>
        internal static IfcGeometricRepresentationItem FromBrep(DatabaseIfc m, Brep b, GeometryToIfcOptions options, bool sweepAlongCurve, List<int> ids)
        {
            double tolerance = options.Tolerance;
            Plane startPlane = Plane.Unset, endPlane = Plane.Unset;
            BrepFace startFace = null, endFace = null;
            List<BrepFace> sideFaces = new List<BrepFace>();
            foreach(BrepFace brepFace in b.Faces)
            {
                Plane pl1 = BrepExtruder.getPlanar(brepFace, options.DeviationTolerance, tolerance);
                if (pl1.IsValid)
                {
                    if (startPlane.IsValid)
                    {
                        if (endPlane.IsValid)
                            return null;
                        endPlane = pl1;
                        endFace = brepFace;
                    }
                    else
                    {
                        startPlane = pl1;
                        startFace = brepFace;
                    }
                }
                else if (brepFace.IsClosed(0) || brepFace.IsClosed(1))
                    sideFaces.Add(brepFace);
                else
                    return null;
            }
            if (!startPlane.IsValid || !endPlane.IsValid)
                return null;
            double startDeviation = double.NaN, endDeviation = double.NaN;
            // Both caps must be circles whose diameters agree within tolerance, and that diameter
            // sets the radius used for every side face.
            Circle startCircle = getSurfaceCircle(startFace, tolerance, out startDeviation);
            Circle endCircle = getSurfaceCircle(endFace, tolerance, out endDeviation);
            if (!startCircle.IsValid || !endCircle.IsValid || Math.Abs(startCircle.Diameter - endCircle.Diameter) > tolerance)
                return null;
            List<Curve> curves = new List<Curve>();
            // Each side face must give a centreline piece, and all pieces must join into exactly
            // one curve.
            foreach (BrepFace sideFace in sideFaces)
            {
                Curve extraCurve = getSurfaceCurve(b, sideFace, startCircle.Diameter, tolerance);
                if (extraCurve == null)
                    return null;
                curves.Add(extraCurve);
            }
            Curve directrix = null;
            if (curves.Count == 1)
                directrix = curves[0];
            else
            {
                Curve[] joined = Curve.JoinCurves(curves, tolerance);
                if (joined == null || joined.Length != 1)
                    return null;
                directrix = joined[0];
            }
            // With sweepAlongCurve set and a straight directrix, parallel or antiparallel end
            // planes return null, so only a straight sweep with non-parallel end planes continues
            // here.
            if (sweepAlongCurve && directrix.IsLinear(options.DeviationTolerance))
            {
                if (startPlane.Normal.IsParallelTo(endPlane.Normal, options.AngleTolerance) != 0)
                    return null;
            }
            // When swept solids are disabled, the directrix and radius go to ConvertCurveSweep
            // instead.
            if (!options.GenerateSweptSolids)
                return ConvertCurveSweep(m, directrix, startCircle.Radius, options.DeviationTolerance, options.Tolerance, options.AngleTolerance, ids);
            IfcBoundedCurve ibc = IfcBoundedCurve.convertToIFCCurve(m, directrix, new ConvertCurveOptions(options) { KeepBounded = false }, ids);
            IfcSweptDiskSolid sweptDiskSolid = new IfcSweptDiskSolid(ibc, startCircle.Radius);
			// Before IFC4 the converted curve's parameter interval is stored as explicit start and
			// end parameters.
			if ((int)m.Release < (int)ReleaseVersion.IFC4)
			{
				Interval i = ibc.parameterIn();
				sweptDiskSolid.StartParam = i.Min;
				sweptDiskSolid.EndParam = i.Max;
			}
			// The new solid's step id is added to ids, so ids must not be null on this path.
			ids.Add(sweptDiskSolid.StepId);
			return sweptDiskSolid;
        }
		/// <summary>
		/// Converts a Rhino curve keeping its sense, using database tolerance and a one-degree
		/// angle tolerance. Parameters are filled only for exactly IFC2x3, and ids may be null
		/// here.
		/// </summary>
		internal IfcSweptDiskSolid(DatabaseIfc m, Curve c, double r, double ir, List<int> ids) : base(m)
		{
			ConvertCurveOptions options = new ConvertCurveOptions(m.Tolerance, m.Tolerance, Math.PI / 180) { MaintainSense = true};
			IfcCurve ici = IfcBoundedCurve.convertToIFCCurve(m, c, options, ids);
			mDirectrix = ici;
			mRadius = r;
			mInnerRadius = ir;
			if (mDatabase.mRelease == ReleaseVersion.IFC2x3)
			{
				Interval i = ici.parameterIn();
				mStartParam = i.Min;
				mEndParam = i.Max;
			}
			if (ids != null)
				ids.Add(StepId);
		}
		/// <summary>
		/// The quick box is the directrix's own box, which does not include the radius, so it can
		/// be smaller than the solid by up to the radius on each side.
		/// </summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			if (!accurate)
				return Directrix.GetBoundingBox(false, tol);
			return base.GetBoundingBox(accurate, tol);
		}
	}
}
