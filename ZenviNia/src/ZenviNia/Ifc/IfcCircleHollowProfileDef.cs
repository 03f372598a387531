/*
 * Describes a hollow circular profile as a circle profile plus a wall thickness; the inner
 * boundary is a circle of radius minus thickness about the same centre. Each reader and writer
 * (STEP, XML, JSON) calls the base version first, so the radius is handled before the wall
 * thickness. STEP output drops the thickness when it is below tolerance, which matches the name
 * switch in StepClassName.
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
	public class IfcCircleHollowProfileDef : IfcCircleProfileDef {
		/// <summary>
		/// The inner radius is mRadius minus this value; the default of 0 writes as a solid circle
		/// until it is set.
		/// </summary>
		internal double mWallThickness = 0;
		protected override List<Rhino.Geometry.Curve> getProfileCurves( IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache )		{
			List<Rhino.Geometry.Curve> result = base.getProfileCurves(options, cache);
			Rhino.Geometry.Transform t = Transform();
			Rhino.Geometry.Point3d org = Rhino.Geometry.Point3d.Origin;
			org.Transform(t);
			// The inner circle is added only in precise mode. It is centred on the transformed
			// origin but keeps world X and Y axes, so only the origin of Transform() affects it.
			if (options.Precise)
				result.Add(new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Circle(new Rhino.Geometry.Plane(org, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis), mRadius - mWallThickness)));
			return result;
		}
		/// <summary>
		/// If the wall is thinner than the database tolerance (1e-6 without a database), the entity
		/// is written as IFCCIRCLEPROFILEDEF, whose attributes it then writes.
		/// </summary>
		public override string StepClassName { get { return (mWallThickness < (mDatabase == null ? 1e-6 : mDatabase.Tolerance) ? "IFCCIRCLEPROFILEDEF" : base.StepClassName); } }
		public double WallThickness { get { return mWallThickness; } set { mWallThickness = value; } }
		internal IfcCircleHollowProfileDef() : base() { }
		internal IfcCircleHollowProfileDef(DatabaseIfc m, IfcCircleHollowProfileDef p, DuplicateOptions duplicateOptions) : base(m, p, duplicateOptions) { mWallThickness = p.mWallThickness; }

		public IfcCircleHollowProfileDef(DatabaseIfc db, string name, double radius, double wallThickness) : base(db, name, radius) { mWallThickness = wallThickness; }
		internal override void parseJObject(JObject obj) {
			base.parseJObject(obj);
			mWallThickness = extractDouble(obj["WallThickness"]);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options) {
			base.setJSON(obj, host, options);
			obj["WallThickness"] = WallThickness;
		}

		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (mWallThickness < mDatabase.Tolerance ? "" : ","+ formatLength(mWallThickness)); }
		/// <summary>
		/// The base reads the radius first, so the wall thickness must be the next value in the
		/// line.
		/// </summary>
		internal override void ParseStep(string line, ref int ipos, ReleaseVersion schema, int len, System.Collections.Concurrent.ConcurrentDictionary<int, BaseClassIfc> dictionary) { base.ParseStep(line, ref ipos, schema, len, dictionary); mWallThickness = ParserSTEP.StripDouble(line, ref ipos, len); }
		/// <summary>
		/// A missing attribute leaves the current thickness unchanged, which is 0 on a new
		/// instance.
		/// </summary>
		internal override void ReadXml(XmlElement xmlEntry) { base.ReadXml(xmlEntry); if (xmlEntry.HasAttribute("WallThickness")) mWallThickness = Double.Parse(xmlEntry.Attributes["WallThickness"].Value); }
		internal override void WriteXml(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> dictionary) { base.WriteXml(element, host, dictionary); element.SetAttribute("WallThickness", mWallThickness.ToString()); }
		internal override void ApplyScale(ScaleOptions options) {
            base.ApplyScale(options);
			// The thickness is raised to at least MinimumLength / ScaleFactor; e.g. MinimumLength
			// 0.5 and ScaleFactor 1000 turn 0.0002 into 0.0005.
			mWallThickness = (mRadius * options.ScaleFactor < options.MinimumLength ? 0 : Math.Max(mWallThickness, options.MinimumLength / options.ScaleFactor));
        }
		/// <summary>
		/// The thickness is compared with the database tolerance, not the tolerance argument; the
		/// base uses that argument for the radius.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc obj, double tolerance) { if (!(obj is IfcCircleHollowProfileDef v) || Math.Abs(mWallThickness - v.mWallThickness) > mDatabase.Tolerance) return false; return base.IsEquivalentTo(obj, tolerance); }
		internal IfcCircleHollowProfileDef(DatabaseIfc m, string name, double radius, double wallThickness, List<int> forwards) : base(m, name, radius, forwards) { mWallThickness = wallThickness; }
		/// <summary>
		/// Example: radius 50 and thickness 5 give "x2:r100:wt5".
		/// </summary>
		internal override string BuildDescription() { return "x2:r" + (mRadius * 2).ToString() + ":wt" + mWallThickness.ToString(); }
	}
}
