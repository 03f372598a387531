/*
 * Describes a solid circular profile by its radius and turns it into geometry and STEP, XML and
 * JSON data. In non-precise mode the circle is approximated by 16-segment polylines, and
 * GetPolylines adds an inner ring when the instance is the hollow subclass. GetCurve uses that
 * polyline only for radii above a tolerance-based threshold; otherwise, and in precise mode, it
 * uses exact arcs. Transform() supplies the placement for curves, bounding boxes and the centre
 * test in ContainsPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	[Serializable]
	public class IfcCircleProfileDef : IfcParameterizedProfileDef {
		internal double mRadius = 0;
		Rhino.Geometry.Polyline CoercePolyline( Rhino.Geometry.Circle circle) {
			// There are sixteen points at 22.5 degree steps from angle 0, then the first point
			// again to close the loop, 17 in all.
			int seg = 16;
			Rhino.Geometry.Polyline poly = new Rhino.Geometry.Polyline(seg + 1);
			for (int i = 0; i < seg; i++)
				poly.Add(circle.PointAt(2 * i * Math.PI / seg));
			poly.Add(circle.PointAt(0));
			return poly;
		}
		internal override List<Rhino.Geometry.Polyline> GetPolylines( IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache )		{
			// A null result here makes GetCurve fall back to an exact arc.
			if (options.Precise)
				return null;
			Rhino.Geometry.Transform t = Transform();
			Rhino.Geometry.Point3d c = Rhino.Geometry.Point3d.Origin;
			c.Transform(t);
			// The plane keeps world X and Y axes, so only the position of the transformed origin
			// is used, unlike the precise path in GetCurve.
			Rhino.Geometry.Plane plane = new Rhino.Geometry.Plane(c, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis);
			Rhino.Geometry.Circle circle = new Rhino.Geometry.Circle(plane, mRadius);
			List<Rhino.Geometry.Polyline> polylines = new List<Rhino.Geometry.Polyline>() { CoercePolyline(circle) };
			// A hollow profile adds an inner polyline at radius minus wall thickness, after the
			// outer one; GetCurve uses only polylines[0].
			if (this is IfcCircleHollowProfileDef ch)
			{
				circle = new Rhino.Geometry.Circle(plane, mRadius - ch.mWallThickness);
				polylines.Add(CoercePolyline(circle));
			}
			return polylines;
		}
		internal override Rhino.Geometry.Curve GetCurve( IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache )		{
			if (!options.Precise)
			{
				// The threshold is 100000 times the tolerance; e.g. tolerance 1e-6 gives 0.1, so
				// radius 0.5 becomes a polyline while radius 0.05 stays an exact arc.
				double tolerance = options.Tolerance * 100000;
				double entTolerance = mRadius;
				if (tolerance < entTolerance)
				{
					List<Rhino.Geometry.Polyline> polylines = GetPolylines(options, cache);
					if (polylines != null && polylines.Count > 0)
						return new Rhino.Geometry.PolylineCurve(polylines[0]);
					Rhino.Geometry.Circle circ = new Rhino.Geometry.Circle(Rhino.Geometry.Plane.WorldXY, mRadius);
					circ.Transform(Transform());
					return new Rhino.Geometry.ArcCurve(circ);
				}
			}
			// The whole Transform() is applied to a world XY circle, so the arc follows the
			// profile placement fully.
			Rhino.Geometry.Circle circle = new Rhino.Geometry.Circle(Rhino.Geometry.Plane.WorldXY, mRadius);
			circle.Transform(Transform());
			return new Rhino.Geometry.ArcCurve(circle);
		}
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		internal IfcCircleProfileDef() : base() { }
		internal IfcCircleProfileDef(DatabaseIfc m, IfcCircleProfileDef p, DuplicateOptions duplicateOptions) : base(m, p, duplicateOptions) { mRadius = p.mRadius; }

		public IfcCircleProfileDef(DatabaseIfc db, string name, double radius) : base(db, name) { mRadius = radius; }
		internal override void parseJObject(JObject obj) {
			base.parseJObject(obj);
			Radius = extractDouble(obj["Radius"]);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options) {
			base.setJSON(obj, host, options);
			obj["Radius"] = Radius;
		}

		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + formatLength(mRadius); }
		internal override void ParseStep(string line, ref int ipos, ReleaseVersion schema, int len, System.Collections.Concurrent.ConcurrentDictionary<int, BaseClassIfc> dictionary) { base.ParseStep(line, ref ipos, schema, len, dictionary); mRadius = ParserSTEP.StripDouble(line, ref ipos, len); }
		internal override void ReadXml(XmlElement xmlEntry) { base.ReadXml(xmlEntry); if (xmlEntry.HasAttribute("Radius")) mRadius = Double.Parse(xmlEntry.Attributes["Radius"].Value); }
		internal override void WriteXml(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> dictionary) { base.WriteXml(element, host, dictionary); element.SetAttribute("Radius", mRadius.ToString()); }
		/// <summary>
		/// This only raises the radius to the floor; e.g. MinimumLength 1 and ScaleFactor 1000 turn
		/// 0.0004 into 0.001.
		/// </summary>
		internal override void ApplyScale(ScaleOptions options) { mRadius = Math.Max(mRadius, options.MinimumLength / options.ScaleFactor); }
		/// <summary>
		/// The type test also accepts hollow profiles, so a solid and a hollow profile of equal
		/// radius pass this check.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc obj, double tolerance) { if (!(obj is IfcCircleProfileDef v) || Math.Abs(mRadius - v.mRadius) > tolerance) return false; return base.IsEquivalentTo(obj, tolerance); }
		internal IfcCircleProfileDef(DatabaseIfc m, string name, double radius, List<int> forwards) : base(m, name, forwards) { mRadius = radius; }
		internal override string BuildDescription() { return "kic2:r" + (mRadius * 2).ToString(); }
        internal override Rhino.Geometry.BoundingBox GetBoundingBox(Rhino.Geometry.Transform t, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
			if (options.Precise == true)
				return base.GetBoundingBox(t, options, cache);
			// These are the corners of the square around the circle; e.g. radius 2 gives (±2, ±2,
			// 0).
			Rhino.Geometry.Point3d min = new Rhino.Geometry.Point3d(-mRadius, -mRadius, 0), max = new Rhino.Geometry.Point3d(mRadius, mRadius, 0);
			// Rhino applies the right operand first, so the profile placement comes before t.
			Rhino.Geometry.Transform t2 = t * Transform();
			Rhino.Geometry.BoundingBox bb = Rhino.Geometry.BoundingBox.Empty;
			// All four corners are transformed because after rotation the extremes can come from
			// any corner.
			foreach (Rhino.Geometry.Point3d corner in new Rhino.Geometry.Point3d[] { min, max, new Rhino.Geometry.Point3d(-mRadius, mRadius, 0), new Rhino.Geometry.Point3d(mRadius, -mRadius, 0) })
			{
				Rhino.Geometry.Point3d p = corner;
				p.Transform(t2);
				bb.Union(p);
			}
			return bb;
		}
        internal bool ContainsPoint(Rhino.Geometry.Point2d pos, double radius, double tolerance)
        {
			// The method needs both the radius and each centre coordinate to match within
			// tolerance; e.g. radius 10 against 10.0005 with tolerance 0.001 and centre (5,5)
			// accepts pos (5.0008, 4.9995).
			double dist = Math.Abs(radius - mRadius);
            if (dist > tolerance)
                return false;
			Rhino.Geometry.Point3d cen = Rhino.Geometry.Point3d.Origin;
			cen.Transform(Transform());
            if (Math.Abs(pos.X - cen.X) > tolerance || Math.Abs(pos.Y - cen.Y) > tolerance)
                return false;
            return true;
		}
    }
}
