/*
 * Builds a solid by revolving a profile's area about an axis through an angle. It reads and writes
 * that axis and angle in STEP, JSON and XML after the base swept-solid attributes, and compares
 * instances. It also builds Rhino geometry. createRevSurface turns the profile curves into a
 * RevSurface, reordering the outer curve when exactly one of its edges lies on the axis. getBrep
 * caps that surface into a solid and moves it by getTransform. The bounding-box methods use the
 * same surface, or fall back to the arc that the profile origin traces.
 */
using ZenviNia.Forms;
using ZenviNia.STEP;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcRevolvedAreaSolid : IfcSweptAreaSolid
    {
        public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
        {
            // The node starts expanded when asked to, or whenever an axis is set, so the Axis
            // child that RequestNodes adds is shown.
            return base.RequestRootNode(node, expand || mAxis != null, prefix);            
        }
        public override void RequestNodes(Eto.Forms.TreeGridView treeView, TreeNodeBaseIfc node)
        {
            base.RequestNodes(treeView, node);
            addNode(Axis, "Axis", node);
        }
        /// <summary>
        /// Axis of revolution, given in the coordinate system of Position; getBrep applies
        /// getTransform only after revolving about it.
        /// </summary>
        internal IfcAxis1Placement mAxis = null;
        public IfcAxis1Placement Axis { get { return mAxis; } set { mAxis = value; } }
        /// <summary>
        /// Revolution angle in the database's angle units; geometry code multiplies it by
        /// ScaleAngle() to get radians.
        /// </summary>
        internal double mAngle = 0;
        public double Angle { get { return mAngle; } set { mAngle = value; } }

        internal IfcRevolvedAreaSolid() : base() { }
        /// <summary>
        /// The axis goes through the target database's factory, so the copy refers to an axis owned
        /// by db; the angle is copied as a number.
        /// </summary>
        internal IfcRevolvedAreaSolid(DatabaseIfc db, IfcRevolvedAreaSolid s, DuplicateOptions options) : base(db, s, options) { Axis = db.Factory.Duplicate(s.Axis); mAngle = s.mAngle; }
        public IfcRevolvedAreaSolid(IfcProfileDef profile, IfcAxis2Placement3D position, IfcAxis1Placement axis, double angle) : base(profile, position)
        {
            Axis = axis;
            mAngle = angle;
        }

        #region Functions
        internal override void parseJObject(JObject a)
        {
            base.parseJObject(a);
            // If "Axis" is missing or not an object, the current axis is kept.
            if (a["Axis"] is JObject objA)
                Axis = mDatabase.ParseJsonObject<IfcAxis1Placement>(objA);
            mAngle = extractDouble(a["Angle"]);
        }
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["Axis"] = Axis.getJson(this, options);
            obj["Angle"] = mAngle;
        }
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // Appends the axis reference and the angle after the base attributes, in the same
            // order that ParseStep reads them back.
            return base.BuildStringSTEP(release) + ",#" + mAxis.StepId.ToString() + "," + ParserSTEP.DoubleToString(mAngle);
        }
        internal override void ParseStep(string str, ref int pos, ReleaseVersion schema, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            base.ParseStep(str, ref pos, schema, len, dictionary);
            // The axis is looked up among already-parsed entities; the cast yields null if the
            // referenced entity is some other type.
            mAxis = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcAxis1Placement;
            string word = ParserSTEP.StripField(str, ref pos, len);
            // The angle may be wrapped as a typed value, compared case-insensitively: for
            // "IFCPLANEANGLEMEASURE(1.5708)", Substring(21, Length - 22) drops the 21-character
            // prefix and the closing parenthesis, leaving "1.5708".
            if (word.StartsWith("IFCPLANEANGLEMEASURE(", true, CultureInfo.CurrentCulture))
                mAngle = ParserSTEP.ParseDouble(word.Substring(21, word.Length - 22));
            else
                mAngle = ParserSTEP.ParseDouble(word);
        }
        internal override void ReadXml(XmlElement xml)
        {
            base.ReadXml(xml);
            foreach (XmlNode xn in xml.ChildNodes)
            {
                // Only child elements named exactly "Axis" are read; if there are several, the
                // last one wins.
                if (string.Compare(xn.Name, "Axis") == 0)
                    Axis = mDatabase.ReadXmlElement<IfcAxis1Placement>(xn as XmlElement);
            }
            // Read with double.Parse and written with ToString in WriteXml, both in the current
            // culture's number format.
            if(xml.HasAttribute("angle"))
                mAngle = double.Parse(xml.Attributes["angle"].Value);
        }
        internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> xmlMap)
        {
            base.WriteXml(xml, host, xmlMap);
            XmlElement axisEle = Axis.toXmlElement(xml.OwnerDocument, "Axis", this, xmlMap);
            xml.AppendChild(axisEle);
            xml.SetAttribute("angle", mAngle.ToString());
        }
        internal override bool IsEquivalentTo(BaseClassIfc other, double tolerance)
        {
            IfcRevolvedAreaSolid s = other as IfcRevolvedAreaSolid;
            if (s == null)
                return false;
            // The angle uses a fixed 1e-6 limit, while the axis and base attributes use the
            // caller's tolerance.
            if (Math.Abs(mAngle - s.mAngle) > 1e-6)
                return false;
            if (!Axis.IsEquivalentTo(s.Axis, tolerance))
                return false;
            return base.IsEquivalentTo(other, tolerance);
        }
        internal static IfcRevolvedAreaSolid AsNonTapered(IfcBooleanOperand o)
        {
            IfcRevolvedAreaSolid revolvedSolid = o as IfcRevolvedAreaSolid;
            // Tapered revolutions are a subclass, so they are rejected explicitly; callers get
            // only plain revolved solids or null.
            return (revolvedSolid == null || revolvedSolid is IfcRevolvedAreaSolidTapered) ? null : revolvedSolid;
        }
        internal bool IsFullRevolution()
        {
            // Compares the stored angle, not scaled by ScaleAngle, with 2π within the database
            // tolerance.
            return (Math.Abs(mAngle - 2 * Math.PI) < mDatabase.Tolerance);
        }
        internal override int GetStepNumber()
        {
            // When an axis is present, its number is returned instead of the base result.
            if (Axis != null)
                return Axis.GetStepNumber();
            return base.GetStepNumber();
        }
        internal static IfcRevolvedAreaSolid ShrinkBrepFaces(DatabaseIfc db, Brep b, double angle, IfcProfileDef prof)
        {
            // Null, invalid or open breps are returned as null without being touched.
            if (b == null || !b.IsValid || !b.IsSolid)
                return null;
            b.Faces.ShrinkFaces();
            return null;
        }
        internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            bool vertical = false;
            List<Curve> rc = new List<Curve>();
            double angle = 0;
            Curve curveRev = null;
            Line axis = Line.Unset;
            // createRevSurface fills rc with every profile curve, curveRev with the first one
            // unchanged, axis with the revolution line, angle in radians, and vertical when the
            // outer curve had an edge on the axis.
            RevSurface rev = createRevSurface(options, ref vertical, ref rc, ref axis, ref angle, ref curveRev);
            if (rev == null)
                return null;
            // A surface that already closes into a solid is converted directly; an inward
            // orientation is flipped so the normals face outward.
            if (rev.IsSolid)
            {
                Brep bTemp = rev.ToBrep();
                if (bTemp.IsValid)
                {
                    if (bTemp.SolidOrientation == BrepSolidOrientation.Inward)
                        bTemp.Flip();
                    bTemp.Transform(getTransform());
                    return bTemp;
                }
            }
            Brep b = rev.ToBrep();
            // Faces are split at creases before any capping or joining.
            b.Faces.SplitKinkyFaces();
            // With a single profile curve there are no voids, so only the open ends need closing.
            if (rc.Count == 1)
            {
                // When an edge was dropped on the axis, the revolution leaves planar openings at
                // the start and end angles. These are built from curveRev, which is rotated in
                // place, and joined only if the join yields exactly one brep.
                if (vertical)
                {
                    List<Brep> lBrep = new List<Brep>() { b };
                    Brep[] caps = Brep.CreatePlanarBreps(curveRev, options.Tolerance);
                    if (caps != null)
                        lBrep.AddRange(caps);
                    curveRev.Transform(Transform.Rotation(angle, axis.To - axis.From, axis.From));
                    caps = Brep.CreatePlanarBreps(curveRev, options.Tolerance);
                    if (caps != null)
                        lBrep.AddRange(caps);
                    if (lBrep.Count > 1)
                    {
                        caps = Brep.JoinBreps(lBrep, options.Tolerance);
                        if (caps != null && caps.Length == 1)
                            b = caps[0];
                    }
                }
                // Closes any remaining planar openings; if capping fails, the open brep is still
                // transformed and returned.
                Brep bc = b.CapPlanarHoles(mDatabase.Tolerance);
                if (bc != null)
                {
                    if (bc.SolidOrientation == BrepSolidOrientation.Inward)
                        bc.Flip();
                    b = bc;
                }
                b.Transform(getTransform());
                return b;
            }
            // With several curves, the first is the outer boundary and the rest are voids. Each
            // void is revolved on its own without reordering. The planar face with holes is added
            // at angle zero and as a rotated copy at the end angle. All of these must join into a
            // single brep, otherwise null is returned.
            List<Brep> lBrepFaces = new List<Brep>();
            lBrepFaces.Add(b);
            foreach (Curve crv in rc.Skip(1))
            {
                rev = RevSurface.Create(crv, axis, 0, angle);
                b = rev.ToBrep();
                b.Faces.SplitKinkyFaces();
                lBrepFaces.Add(b);
            }
            Brep[] temp = Brep.CreatePlanarBreps(rc, options.Tolerance);
            if (temp != null && temp.Length == 1)
            {
                lBrepFaces.Add(temp[0]);
                b = temp[0].DuplicateBrep();
                b.Rotate(angle, axis.To - axis.From, axis.From);
                lBrepFaces.Add(b);
                temp = Brep.JoinBreps(lBrepFaces, mDatabase.Tolerance);
                if (temp != null && temp.Length == 1)
                {
                    b = temp[0];
                    if (b != null)
                    {
                        if(b.SolidOrientation == BrepSolidOrientation.Inward)
                            b.Flip();
                        b.Transform(getTransform());
                        return b;
                    }
                }
            }
            return null;
        }
        internal IfcRevolvedAreaSolid(DatabaseIfc db, Curve baseCurve, Line axis, double angle, List<int> mapping) : base(db)
        {
            // The curve's plane must exist within tolerance, and both ends of the axis must lie in
            // it.
            Plane wcs;
            if(!baseCurve.TryGetPlane(out wcs, db.Tolerance))
                throw new Exception("IfcRevolvedAreaSolid requires a planar curve boundary");
            if (wcs.ClosestPoint(axis.From).DistanceTo(axis.From) > db.Tolerance || wcs.ClosestPoint(axis.To).DistanceTo(axis.To) > db.Tolerance)
                throw new Exception("Revolved Axis should in the base curve plane when creating an IfcRevolvedAreaSolid");
            // The revolution direction becomes the new plane's Y direction, and its cross product
            // with the curve normal becomes X. For an axis along world Z, local Y is world Z.
            Vector3d XAxis = axis.To - axis.From;
            XAxis.Unitize();
            Vector3d YAxis = Vector3d.CrossProduct(XAxis, wcs.ZAxis);
            wcs = new Plane(axis.From, YAxis, XAxis);
            // Re-expresses the curve in wcs coordinates, so the profile lies in local XY and the
            // axis runs through the origin along local Y; Position then places it back.
            baseCurve.Transform(Transform.ChangeBasis(Plane.WorldXY, wcs));
            ConvertCurveOptions options = new ConvertCurveOptions(db.Tolerance, db.Tolerance, db.ToleranceAngleRadians);
            SweptArea = IfcProfileDef.Convert(db, "profile", baseCurve, options, mapping);
            mAxis = new IfcAxis1Placement(db, Point3d.Origin, Vector3d.YAxis, mapping);
            mAngle = angle;
            Position = new IfcAxis2Placement3D(db, wcs, mapping);
        }
        internal IfcRevolvedAreaSolid(IfcProfileDef sweptArea, Plane position, Line axis, double angle, List<int> mapping) : base(sweptArea, position, mapping)
        {
            // Drops the Z of both axis ends so the axis lies in the profile's XY plane; the
            // direction is taken from the flattened points.
            Line axisTransformed = new Line(axis.From, axis.To);
            Point3d from = new Point3d(axisTransformed.From.X, axisTransformed.From.Y, 0), to = new Point3d(axisTransformed.To.X, axisTransformed.To.Y, 0);
            mAxis = new IfcAxis1Placement(sweptArea.Database, from, to - from, mapping);
            mAngle = angle;
        }
        internal override Plane GetSweptPlane(Transform xyz, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            // The plane passes through the transformed origin. Its X points toward transformed
            // (1,0,0) and its Y toward transformed (0,1,0). getTransform is applied before xyz.
            Point3d p = Point3d.Origin;
            Point3d pX = new Point3d(0, 1, 0);
            Point3d pY = new Point3d(1, 0, 0);
            Transform t = xyz * getTransform();
            p.Transform(t);
            pY.Transform(t);
            pX.Transform(t);
            return new Plane(p, pY, pX);
        }        

        internal override Curve GetCurveWorker(Transform xyz, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            // The path of the solid is the arc traced by the profile origin.
            return new ArcCurve(GetTransformedArc(xyz));
        }
        internal Arc GetTransformedArc(Transform xyz)
        {
            Arc arc = getUntransformedArc();
            arc.Transform(xyz * getTransform());
            return arc;
        }
        protected Arc getUntransformedArc()
        {
            // p is the foot of the perpendicular from the origin to the infinite axis line. The
            // arc starts at the origin with radius |p - origin|. It turns toward axis × (origin -
            // p). For an axis through (2,0,0) along Y this gives radius 2, and the arc begins by
            // moving toward +Z.
            Line line = mAxis.AxisLine;
            Point3d p = line.ClosestPoint(Point3d.Origin, false);
            Vector3d v0 = line.To - line.From;
            v0.Unitize();
            Vector3d v1 = Point3d.Origin - p;
            v1.Unitize();
            Vector3d v2 = Vector3d.CrossProduct(v0, v1);
            return new Arc(new Plane(p, v1, v2), p.DistanceTo(Point3d.Origin), mAngle * mDatabase.ScaleAngle());
        }

        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            // Angle tolerance is one degree in radians.
            GeometryGenerateOptions option = new GeometryGenerateOptions(tol, tol, Math.PI / 180);
            option.Precise = accurate;
            // The accurate path uses the revolved surface's own box. Otherwise the box is
            // approximated by the origin's arc joined with the profile's transformed box.
            if (accurate)
            {
                bool vertical = false;
                List<Curve> rc = new List<Curve>();
                double angle = 0;
                Curve curveRev = null;
                Line axis = Line.Unset;
                RevSurface rev = createRevSurface(option, ref vertical, ref rc, ref axis, ref angle, ref curveRev);
                if (rev != null)
                    return rev.GetBoundingBox(accurate);
            }
            BoundingBox ret = GetTransformedArc(Transform.Identity).BoundingBox();
            ret.Union(SweptArea.GetBoundingBox(getTransform(), option, null));
            return ret;
        }
        public override BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
        {
            bool vertical = false;
            List<Curve> rc = new List<Curve>();
            double angle = 0;
            Curve curveRev = null;
            Line axis = Line.Unset;
            GeometryGenerateOptions options = new GeometryGenerateOptions(tol, tol, mDatabase.ToleranceAngleRadians);
            RevSurface rev = createRevSurface(options, ref vertical, ref rc, ref axis, ref angle, ref curveRev);
            // Uses the surface aligned to the given plane, falling back to the base box when no
            // surface can be built.
            if (rev != null)
                return rev.GetBoundingBox(plane);
            return base.GetBoundingBox(plane, accurate, tol);
        }
        RevSurface createRevSurface(GeometryGenerateOptions options, ref bool vertical, ref List<Curve> rc, ref Line axis, ref double angle, ref Curve curveRev)
        {
            IfcAxis1Placement iap = Axis;
            Point3d from = iap.LocationPoint;
            Vector3d dir = iap.AxisVector;
            IfcProfileDef iprofile = SweptArea;
            double tolerance = options.Tolerance;
            double scaleAngle = mDatabase.ScaleAngle();
            // Without a profile, or with no curves, no surface is produced.
            if (iprofile != null)
            {
                angle = mAngle * scaleAngle;
                rc = iprofile.GetCurves(options, null);
                if (rc == null || rc.Count == 0)
                    return null;
                // curveRev keeps the first curve as given for capping, while curve is what
                // actually gets revolved.
                curveRev = rc[0];
                Curve curve = rc[0];
                axis = new Line(from, from + dir);
                vertical = false;
                PolyCurve pCurve = curveRev as PolyCurve;
                // Looks for exactly one linear segment whose both ends are within tolerance of the
                // axis line. A second match resets index to -1 and stops the search, so the curve
                // is kept as is.
                if (pCurve != null)
                {
                    int index = -1;
                    for (int i = 0; i < pCurve.SegmentCount; i++)
                    {
                        Curve segment = pCurve.SegmentCurve(i);
                        if (segment.IsLinear(options.Tolerance))
                        {
                            Point3d temp = segment.PointAtStart;
                            if (temp.DistanceTo(axis.ClosestPoint(segment.PointAtStart, false)) < tolerance)
                            {
                                temp = segment.PointAtEnd;
                                if (temp.DistanceTo(axis.ClosestPoint(segment.PointAtEnd, false)) < tolerance)
                                {
                                    if (index < 0)
                                        index = i;
                                    else
                                    {
                                        index = -1;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (index >= 0)
                    {
                        vertical = true;
                        PolyCurve pc = new PolyCurve();
                        // The on-axis segment is left out and the rest start after it. For 4
                        // segments with index 2, the order is 3, 0, 1, giving an open curve whose
                        // ends touch the axis.
                        for (int i = index + 1; i < pCurve.SegmentCount; i++)
                            pc.Append(pCurve.SegmentCurve(i));
                        for (int i = 0; i < index; i++)
                            pc.Append(pCurve.SegmentCurve(i));
                        curve = pc;
                    }
                }
                else
                {
                    Polyline polyLine;
                    // An edge from vertex i-1 to vertex i counts as on the axis when both of its
                    // ends are within tolerance; index records the end vertex i.
                    if (curveRev.TryGetPolyline(out polyLine))
                    {
                        int index = -1;
                        Point3d temp = polyLine[0];
                        double previousDist = temp.DistanceTo(axis.ClosestPoint(temp, false));
                        for (int i = 1; i < polyLine.Count; i++)
                        {
                            Point3d thisPt = polyLine[i];
                            double thisDist = thisPt.DistanceTo(axis.ClosestPoint(thisPt, false));
                            if (previousDist < tolerance && thisDist < tolerance)
                            {
                                if (index < 0)
                                    index = i;
                                else
                                {
                                    index = -1;
                                    break;
                                }
                            }
                            previousDist = thisDist;
                        }
                        if (index >= 0)
                        {
                            vertical = true;
                            Polyline tpl = new Polyline();
                            // Rebuilds from vertex index to the end, then vertices 1 to index-1,
                            // skipping vertex 0. For p0..p4 with p4 equal to p0 and the edge p1–p2
                            // on the axis, this gives p2, p3, p4, p1.
                            for (int i = index; i < polyLine.Count; i++)
                                tpl.Add(polyLine[i]);
                            for (int i = 1; i < index; i++)
                                tpl.Add(polyLine[i]);
                            curve = new PolylineCurve(tpl);
                        }
                    }
                }
                // Revolves from 0 to angle radians about the axis, with the axis line given in
                // profile coordinates.
                return RevSurface.Create(curve, axis, 0, angle);
            }
            return null;
        }
        #endregion
    }
}
