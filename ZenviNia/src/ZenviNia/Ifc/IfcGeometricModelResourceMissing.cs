/*
 * Defines IFC geometric-model entities: swept and sectioned solids, faceted and advanced breps
 * with voids, CSG solids and primitives, half spaces, geometric sets, bounding boxes and
 * tessellated face sets. Each entity keeps its attributes in internal fields and moves them
 * through parallel paths: JSON (setJSON/parseJObject), XML (WriteXml/ReadXml), STEP text
 * (BuildStringSTEP/ParseStep), and copying into another database through db.Factory.Duplicate.
 * Subclasses mostly call the base method first, so inherited attributes come before their own, and
 * STEP parsing reads fields by position from a shared cursor. Geometry helpers convert Rhino
 * meshes to tessellated face sets and back, build half-space boxes for boolean difference, and
 * join planar faces into breps. Several STEP writers return null for releases before IFC4.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// The shared contract for anything that can stand as an operand of a boolean result. In this
	/// document it is implemented by IfcHalfSpaceSolid, IfcCsgPrimitive3D and
	/// IfcTessellatedFaceSet. It gives bounds, rounding, JSON output and Rhino object attributes
	/// without the caller knowing the concrete type.
	/// </summary>
	public interface IfcBooleanOperand : IBaseClassIfc // IfcBooleanResult, IfcCsgPrimitive3D, IfcHalfSpaceSolid, IfcSolidModel, IfcTessellatedFaceSet
	{
		BoundingBox GetBoundingBox(bool accurate, double tol);
		BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol);
		void roundDimensions(int digits);
		Newtonsoft.Json.Linq.JObject getJson(BaseClassIfc host, BaseClassIfc.SetJsonOptions options);
		void SetAtts(Rhino.DocObjects.ObjectAttributes atts, IfcObjectDefinition.RhinoGenerateOptions options, IfcObjectDefinition.RhinoFactory factory, bool ignoreLayer);
	}
	/// <summary>
	/// A marker with no members of its own. It is the type of IfcCsgSolid.mTreeRootExpression, so a
	/// CSG tree root can be either a boolean result or a primitive.
	/// </summary>
	public interface IfcCsgSelect : IBaseClassIfc { } // IfcBooleanResult, IfcCsgPrimitive3D
	public partial class IfcBooleanResult
	{
		/// <summary>
		/// The faces of a brep taken part in a boolean by their planes.
		/// </summary>
		internal class BooleanOperations
		{
			/// <summary>
			/// Pairs a brep face with its plane, so a plane found in a boolean can be traced back
			/// to the face it came from.
			/// </summary>
			internal class BooleanCutPlane
			{
				internal BrepFace mFace = null;
				internal Plane mPlane = Plane.Unset;
				internal BooleanCutPlane(BrepFace face, Plane plane) { mFace = face; mPlane = plane; }
			}
			/// <summary>
			/// The plane of each face of the brep (facing out of the brep), null for a face that is
			/// not planar within the deviation tolerance.
			/// </summary>
			internal class BooleanOperand
			{
				internal Brep mBrep = null;
				internal List<BooleanCutPlane> mNormalFaces = new List<BooleanCutPlane>();
				/// <summary>
				/// Builds one entry per face, in the order of brep.Faces, so entry i of
				/// mNormalFaces always belongs to face i. Non-planar faces get a null placeholder
				/// instead of being skipped, which keeps that alignment. For example, a brep with
				/// six planar faces and one curved face yields seven entries, with null at the
				/// index of the curved one.
				/// </summary>
				internal BooleanOperand(Brep brep, GeometryOptions options)
				{
					mBrep = brep;
					foreach (BrepFace face in brep.Faces)
					{
						Plane plane;
						// A face counts as planar only if it deviates from a plane by no more than
						// options.DeviationTolerance. A slightly warped face within that tolerance
						// still gets a plane.
						if (!face.TryGetPlane(out plane, options.DeviationTolerance))
						{
							mNormalFaces.Add(null);
							continue;
						}
						// On a reversed face the surface normal runs opposite to the face's normal
						// in the brep. Flipping the plane makes it follow the face's actual
						// orientation.
						if (face.OrientationIsReversed)
							plane.Flip();
						mNormalFaces.Add(new BooleanCutPlane(face, plane));
					}
				}
			}
		}
	}
	public enum IfcBooleanOperator { UNION, INTERSECTION, DIFFERENCE };

	[Serializable]
	public abstract class IfcSweptAreaSolid : IfcSolidModel
	{
		/// <summary>
		/// Changed only through the SweptArea setter outside the constructors. The setter keeps the
		/// profile's mSweptSolids back-reference in step with this field.
		/// </summary>
		internal IfcProfileDef mSweptArea = null;
		internal IfcAxis2Placement3D mPosition = null; // optional from IFC4
		public IfcProfileDef SweptArea
		{
			get { return mSweptArea; }
			// Detaches this solid from the old profile's mSweptSolids before switching, then
			// attaches it to the new one. Assigning null only detaches. Reassigning the same
			// profile removes and re-adds it, so it is listed once after a single earlier add.
			set
			{
				if (mSweptArea != null)
					mSweptArea.mSweptSolids.Remove(this);
				mSweptArea = value;
				if (value != null)
					value.mSweptSolids.Add(this);
			}
		}
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }

		/// <summary>
		/// These parameterless and database-only constructors leave every attribute unset. Parsing
		/// from STEP, JSON or XML fills them in afterwards.
		/// </summary>
		protected IfcSweptAreaSolid() : base() { }
		protected IfcSweptAreaSolid(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// sweptArea must not be null, because its Database is read before any field is set. The
		/// assignment goes through the SweptArea setter, so the profile records this solid at once.
		/// </summary>
		protected IfcSweptAreaSolid(IfcProfileDef sweptArea) : base(sweptArea.Database) { SweptArea = sweptArea; }
		protected IfcSweptAreaSolid(IfcProfileDef sweptArea, IfcAxis2Placement3D position) : this(sweptArea) { mPosition = position; }
		/// <summary>
		/// An invalid plane, or one equal to Plane.WorldXY, leaves mPosition null. getPlane and
		/// getTransform already treat null as world XY and identity. For example, passing
		/// Plane.WorldXY creates no placement entity, so no id for one reaches addedEntities.
		/// </summary>
		protected IfcSweptAreaSolid(IfcProfileDef sweptArea, Plane position, List<int> addedEntities) : this(sweptArea)
		{
			if (position.IsValid && !position.Equals(Plane.WorldXY))
				mPosition = new IfcAxis2Placement3D(sweptArea.Database, position, addedEntities);
		}
		/// <summary>
		/// The duplicated profile is assigned through the SweptArea setter, so the copy registers
		/// in the new profile's mSweptSolids rather than the source profile's. The position is
		/// duplicated only when the source has one.
		/// </summary>
		protected IfcSweptAreaSolid(DatabaseIfc db, IfcSweptAreaSolid s, DuplicateOptions options) : base(db, s, options)
		{
			SweptArea = db.Factory.Duplicate(s.mSweptArea, options);
			if (s.mPosition != null)
				mPosition = db.Factory.Duplicate(s.mPosition, options);
		}
		/// <summary>
		/// The plane of the swept profile, in the frame of transform.
		/// </summary>
		internal virtual Plane GetSweptPlane(Transform transform, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// With no position the profile lies on world XY, and that plane is then moved by
			// transform. For example, a null position with a translation of (0,0,5) gives the XY
			// plane raised to z = 5.
			Plane plane = mPosition == null ? Plane.WorldXY : mPosition.Plane();
			plane.Transform(transform);
			return plane;
		}

		/// <summary>
		/// The position as a transform from the local system of the solid.
		/// </summary>
		internal Transform getTransform() { return mPosition == null ? Transform.Identity : mPosition.Transform(); }
		/// <summary>
		/// Returns the same plane GetSweptPlane starts from, but without any extra transform. It
		/// agrees with getTransform: world XY corresponds to the identity.
		/// </summary>
		internal Plane getPlane() { return mPosition == null ? Plane.WorldXY : mPosition.Plane(); }
		/// <summary>
		/// The axis or directrix of the solid as a curve, in the frame of transform; null where
		/// the solid has none.
		/// </summary>
		internal virtual Curve GetCurveWorker(Transform transform, GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "SweptArea", SweptArea, this, options);
			GeometryStep.SetJson(obj, "Position", mPosition, this, options);
		}
		/// <summary>
		/// SweptArea is assigned through its setter, so a parsed profile learns of this solid the
		/// same way a constructed one does.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			SweptArea = mDatabase.ParseJsonObject<IfcProfileDef>(obj["SweptArea"] as JObject);
			mPosition = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(obj["Position"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "SweptArea", SweptArea, this, processed);
			GeometryStep.AppendXml(xml, "Position", mPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			SweptArea = GeometryStep.ReadXml<IfcProfileDef>(mDatabase, xml, "SweptArea");
			mPosition = GeometryStep.ReadXml<IfcAxis2Placement3D>(mDatabase, xml, "Position");
		}
		/// <summary>
		/// mSweptArea must be set, since its StepId is read directly. The optional position goes
		/// through GeometryStep.Link instead of a direct StepId.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mSweptArea.StepId + "," + GeometryStep.Link(mPosition); }
		/// <summary>
		/// Reads the profile and then the position, advancing pos past each. The order must match
		/// BuildStringSTEP, and subclasses read their own attributes after calling this method.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			SweptArea = GeometryStep.Link<IfcProfileDef>(str, ref pos, len, dictionary);
			mPosition = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
		/// <summary>
		/// Starts with what the base collects, then adds what the profile and the position hold.
		/// Either child is skipped when null.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			if (mSweptArea != null)
				result.AddRange(mSweptArea.Extract<T>());
			if (mPosition != null)
				result.AddRange(mPosition.Extract<T>());
			return result;
		}
	}
	/// <summary>
	/// A profile swept along the directrix between two of its parameters (IFC4X3: distances).
	/// </summary>
	[Serializable]
	public abstract class IfcDirectrixCurveSweptAreaSolid : IfcSweptAreaSolid
	{
		internal IfcCurve mDirectrix = null;
		/// <summary>
		/// NaN stands for an unset parameter. DirectrixCurve and every writer below test for it.
		/// </summary>
		internal double mStartParam = double.NaN, mEndParam = double.NaN;
		public IfcCurve Directrix { get { return mDirectrix; } set { mDirectrix = value; } }
		public double StartParam { get { return mStartParam; } set { mStartParam = value; } }
		public double EndParam { get { return mEndParam; } set { mEndParam = value; } }

		protected IfcDirectrixCurveSweptAreaSolid() : base() { }
		protected IfcDirectrixCurveSweptAreaSolid(IfcProfileDef sweptArea, IfcCurve directrix) : base(sweptArea) { mDirectrix = directrix; }
		protected IfcDirectrixCurveSweptAreaSolid(IfcProfileDef sweptArea, Plane position, IfcCurve directrix, List<int> addedEntities) : base(sweptArea, position, addedEntities) { mDirectrix = directrix; }
		protected IfcDirectrixCurveSweptAreaSolid(DatabaseIfc db, IfcDirectrixCurveSweptAreaSolid s, DuplicateOptions options) : base(db, s, options)
		{
			mDirectrix = db.Factory.Duplicate(s.mDirectrix, options);
			mStartParam = s.mStartParam;
			mEndParam = s.mEndParam;
		}
		/// <summary>
		/// If either parameter is NaN, the whole directrix is used and the other parameter is
		/// ignored. Only when both are set is the curve cut between them. For example, a start of 0
		/// with an end of NaN yields the full curve.
		/// </summary>
		internal Curve DirectrixCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			if (double.IsNaN(mStartParam) || double.IsNaN(mEndParam))
				return mDirectrix.GetCurve(options, cache);
			return mDirectrix.GetCurve(mStartParam, mEndParam, options, cache);
		}

		/// <summary>
		/// IFC4X3 writes the parameters as typed measures.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Directrix", mDirectrix, this, options);
			// Unset parameters are left out of the JSON object instead of being written as NaN.
			if (!double.IsNaN(mStartParam))
				obj["StartParam"] = mStartParam;
			if (!double.IsNaN(mEndParam))
				obj["EndParam"] = mEndParam;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDirectrix = mDatabase.ParseJsonObject<IfcCurve>(obj["Directrix"] as JObject);
			mStartParam = extractDouble(obj["StartParam"]);
			mEndParam = extractDouble(obj["EndParam"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Directrix", mDirectrix, this, processed);
			// The XML writer, like the JSON one, skips parameters that are NaN.
			if (!double.IsNaN(mStartParam))
				xml.SetAttribute("StartParam", ParserSTEP.DoubleToString(mStartParam));
			if (!double.IsNaN(mEndParam))
				xml.SetAttribute("EndParam", ParserSTEP.DoubleToString(mEndParam));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mDirectrix = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "Directrix");
			if (xml.HasAttribute("StartParam"))
				mStartParam = ParserSTEP.ParseDouble(xml.GetAttribute("StartParam"));
			if (xml.HasAttribute("EndParam"))
				mEndParam = ParserSTEP.ParseDouble(xml.GetAttribute("EndParam"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// NaN is written as "$". Before IFC4X3 a set parameter is written as a bare number;
			// from IFC4X3 on it is wrapped as IFCPARAMETERVALUE(…). For example, 2.5 is the bare
			// number in an IFC4 file and sits inside IFCPARAMETERVALUE in an IFC4X3 file.
			Func<double, string> measure = d => double.IsNaN(d) ? "$" : (release < ReleaseVersion.IFC4X3 ? ParserSTEP.DoubleToString(d) : "IFCPARAMETERVALUE(" + ParserSTEP.DoubleToString(d) + ")");
			// Appended after the base's profile and position, and mDirectrix must be set because
			// its StepId is read directly.
			return base.BuildStringSTEP(release) + ",#" + mDirectrix.StepId + "," + measure(mStartParam) + "," + measure(mEndParam);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mDirectrix = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			// The two parameters are read right after the directrix, in the same order
			// BuildStringSTEP writes them.
			mStartParam = ParserSTEP.StripDouble(str, ref pos, len);
			mEndParam = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcSurfaceCurveSweptAreaSolid : IfcDirectrixCurveSweptAreaSolid
	{
		internal IfcSurface mReferenceSurface = null;
		public IfcSurface ReferenceSurface { get { return mReferenceSurface; } set { mReferenceSurface = value; } }
		internal IfcSurfaceCurveSweptAreaSolid() : base() { }
		internal IfcSurfaceCurveSweptAreaSolid(DatabaseIfc db, IfcSurfaceCurveSweptAreaSolid s, DuplicateOptions options) : base(db, s, options) { mReferenceSurface = db.Factory.Duplicate(s.mReferenceSurface, options); }
		public IfcSurfaceCurveSweptAreaSolid(IfcProfileDef sweptArea, IfcCurve directrix, IfcSurface referenceSurface) : base(sweptArea, directrix) { mReferenceSurface = referenceSurface; }
		/// <summary>
		/// Only this solid's own StepId is added here. The placement built by the base constructor
		/// adds its own ids to the same list.
		/// </summary>
		internal IfcSurfaceCurveSweptAreaSolid(IfcProfileDef sweptArea, Plane position, IfcCurve directrix, IfcSurface referenceSurface, List<int> addedEntities) : base(sweptArea, position, directrix, addedEntities) { mReferenceSurface = referenceSurface; addedEntities.Add(StepId); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ReferenceSurface", mReferenceSurface, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mReferenceSurface = mDatabase.ParseJsonObject<IfcSurface>(obj["ReferenceSurface"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ReferenceSurface", mReferenceSurface, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mReferenceSurface = GeometryStep.ReadXml<IfcSurface>(mDatabase, xml, "ReferenceSurface");
		}
		/// <summary>
		/// mReferenceSurface is required, because its StepId is read directly after all the
		/// directrix fields.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mReferenceSurface.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mReferenceSurface = GeometryStep.Link<IfcSurface>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// IFC4X3: profiles along a directrix.
	/// </summary>
	[Serializable]
	public abstract class IfcSectionedSolid : IfcSolidModel
	{
		internal IfcCurve mDirectrix = null;
		internal LIST<IfcProfileDef> mCrossSections = new LIST<IfcProfileDef>();
		public IfcCurve Directrix { get { return mDirectrix; } set { mDirectrix = value; } }
		public LIST<IfcProfileDef> CrossSections { get { return mCrossSections; } }

		protected IfcSectionedSolid() : base() { }
		/// <summary>
		/// Takes its database from the directrix, so directrix must not be null. The cross sections
		/// keep the order they were given in.
		/// </summary>
		protected IfcSectionedSolid(IfcCurve directrix, IEnumerable<IfcProfileDef> crossSections) : base(directrix.Database) { mDirectrix = directrix; mCrossSections.AddRange(crossSections); }
		protected IfcSectionedSolid(DatabaseIfc db, IfcSectionedSolid s, DuplicateOptions options) : base(db, s, options)
		{
			mDirectrix = db.Factory.Duplicate(s.mDirectrix, options);
			// Each cross section is duplicated in turn, so the copy keeps the source's order.
			mCrossSections.AddRange(s.mCrossSections.Select(x => db.Factory.Duplicate(x, options)));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Directrix", mDirectrix, this, options);
			GeometryStep.SetJson(obj, "CrossSections", mCrossSections.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDirectrix = mDatabase.ParseJsonObject<IfcCurve>(obj["Directrix"] as JObject);
			// AddRange appends the parsed sections to whatever the list already holds rather than
			// replacing it. The XML and STEP readers below do the same.
			mCrossSections.AddRange(GeometryStep.ParseJson<IfcProfileDef>(mDatabase, obj["CrossSections"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Directrix", mDirectrix, this, processed);
			GeometryStep.AppendXml(xml, "CrossSections", mCrossSections.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mDirectrix = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "Directrix");
			mCrossSections.AddRange(GeometryStep.ReadXmlList<IfcProfileDef>(mDatabase, xml, "CrossSections"));
		}
		/// <summary>
		/// Writes the directrix reference followed by the list of profile references. mDirectrix
		/// must be set.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mDirectrix.StepId + "," + GeometryStep.Links(mCrossSections); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDirectrix = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mCrossSections.AddRange(GeometryStep.Links<IfcProfileDef>(str, ref pos, len, dictionary));
		}
	}
	[Serializable]
	public class IfcFacetedBrep : IfcManifoldSolidBrep
	{
		internal IfcFacetedBrep() : base() { }
		internal IfcFacetedBrep(DatabaseIfc db, IfcFacetedBrep b, DuplicateOptions options) : base(db, b, options) { }
		public IfcFacetedBrep(IfcClosedShell shell) : base(shell) { }
		/// <summary>
		/// The mesh is turned into a new closed shell in db first. That shell then becomes the
		/// outer shell of this brep.
		/// </summary>
		internal IfcFacetedBrep(DatabaseIfc db, Mesh mesh, GeometryToIfcOptions options) : base(new IfcClosedShell(db, mesh, options)) { }
		/// <summary>
		/// Whether every face of the outer shell has a single bound, as a tessellated face set needs.
		/// </summary>
		internal bool isSingleFaceOuter() { return mOuter != null && mOuter.CfsFaces.All(x => x.Bounds.Count == 1); }
	}
	[Serializable]
	public class IfcFacetedBrepWithVoids : IfcFacetedBrep
	{
		internal SET<IfcClosedShell> mVoids = new SET<IfcClosedShell>();
		public SET<IfcClosedShell> Voids { get { return mVoids; } }
		internal IfcFacetedBrepWithVoids() : base() { }
		/// <summary>
		/// Each void shell is duplicated into db, so the copy shares no shells with the source.
		/// </summary>
		internal IfcFacetedBrepWithVoids(DatabaseIfc db, IfcFacetedBrepWithVoids b, DuplicateOptions options) : base(db, b, options) { mVoids.AddRange(b.mVoids.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcFacetedBrepWithVoids(IfcClosedShell shell, IEnumerable<IfcClosedShell> voids) : base(shell) { mVoids.AddRange(voids); }
		/// <summary>
		/// Builds the outer shell from the mesh. The void shells must already exist and are taken
		/// as they are.
		/// </summary>
		internal IfcFacetedBrepWithVoids(DatabaseIfc db, Mesh mesh, IEnumerable<IfcClosedShell> voids, GeometryToIfcOptions options) : this(new IfcClosedShell(db, mesh, options), voids) { }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Voids", mVoids.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mVoids.AddRange(GeometryStep.ParseJson<IfcClosedShell>(mDatabase, obj["Voids"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Voids", mVoids.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mVoids.AddRange(GeometryStep.ReadXmlList<IfcClosedShell>(mDatabase, xml, "Voids"));
		}
		/// <summary>
		/// The void references follow all of the base's fields, matching the order ParseStep reads
		/// them in.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Links(mVoids); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mVoids.AddRange(GeometryStep.Links<IfcClosedShell>(str, ref pos, len, dictionary));
		}
	}
	[Serializable]
	public class IfcAdvancedBrepWithVoids : IfcAdvancedBrep
	{
		internal SET<IfcClosedShell> mVoids = new SET<IfcClosedShell>();
		public SET<IfcClosedShell> Voids { get { return mVoids; } }
		internal IfcAdvancedBrepWithVoids() : base() { }
		internal IfcAdvancedBrepWithVoids(DatabaseIfc db, IfcAdvancedBrepWithVoids b, DuplicateOptions options) : base(db, b, options) { mVoids.AddRange(b.mVoids.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcAdvancedBrepWithVoids(IfcClosedShell shell, IEnumerable<IfcClosedShell> voids) : base(shell) { mVoids.AddRange(voids); }
		/// <summary>
		/// The outer shell is made from the Rhino brep by IfcClosedShell.CreateFromBrep. The voids
		/// are taken as they are.
		/// </summary>
		internal IfcAdvancedBrepWithVoids(DatabaseIfc db, Brep brep, IEnumerable<IfcClosedShell> voids, GeometryToIfcOptions options) : this(IfcClosedShell.CreateFromBrep(db, brep, options), voids) { }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Voids", mVoids.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mVoids.AddRange(GeometryStep.ParseJson<IfcClosedShell>(mDatabase, obj["Voids"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Voids", mVoids.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mVoids.AddRange(GeometryStep.ReadXmlList<IfcClosedShell>(mDatabase, xml, "Voids"));
		}
		/// <summary>
		/// Returns null for releases before IFC4. From IFC4 on, it writes the base fields followed
		/// by the void references.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4 ? null : base.BuildStringSTEP(release) + "," + GeometryStep.Links(mVoids); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mVoids.AddRange(GeometryStep.Links<IfcClosedShell>(str, ref pos, len, dictionary));
		}
	}
	[Serializable]
	public class IfcCsgSolid : IfcSolidModel
	{
		/// <summary>
		/// The root of the CSG tree, which may be a boolean result or a CSG primitive.
		/// </summary>
		internal IfcCsgSelect mTreeRootExpression = null;
		public IfcCsgSelect TreeRootExpression { get { return mTreeRootExpression; } set { mTreeRootExpression = value; } }
		internal IfcCsgSolid() : base() { }
		internal IfcCsgSolid(DatabaseIfc db, IfcCsgSolid s, DuplicateOptions options) : base(db, s, options) { mTreeRootExpression = db.Factory.Duplicate(s.mTreeRootExpression, options); }
		/// <summary>
		/// Takes its database from the root expression, so the root must not be null.
		/// </summary>
		public IfcCsgSolid(IfcCsgSelect treeRootExpression) : base(treeRootExpression.Database) { mTreeRootExpression = treeRootExpression; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "TreeRootExpression", mTreeRootExpression, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mTreeRootExpression = mDatabase.ParseJsonObject<IfcCsgSelect>(obj["TreeRootExpression"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "TreeRootExpression", mTreeRootExpression, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mTreeRootExpression = GeometryStep.ReadXml<IfcCsgSelect>(mDatabase, xml, "TreeRootExpression");
		}
		/// <summary>
		/// The whole STEP record is the single reference to the tree root.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mTreeRootExpression.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mTreeRootExpression = GeometryStep.Link<IfcCsgSelect>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcBooleanClippingResult : IfcBooleanResult
	{
		internal IfcBooleanClippingResult() : base() { }
		internal IfcBooleanClippingResult(DatabaseIfc db, IfcBooleanClippingResult r, DuplicateOptions options) : base(db, r, options) { }
		/// <summary>
		/// The difference of a solid (or a clipping) and a half space.
		/// </summary>
		public IfcBooleanClippingResult(IfcBooleanOperand first, IfcHalfSpaceSolid second) : base(IfcBooleanOperator.DIFFERENCE, first, second) { }
	}
	[Serializable]
	public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IfcBooleanOperand
	{
		internal IfcSurface mBaseSurface = null;
		/// <summary>
		/// Defaults to false. makePlane flips the surface plane when this flag is false.
		/// </summary>
		internal bool mAgreementFlag = false;
		public IfcSurface BaseSurface { get { return mBaseSurface; } set { mBaseSurface = value; } }
		public bool AgreementFlag { get { return mAgreementFlag; } set { mAgreementFlag = value; } }
		internal IfcHalfSpaceSolid() : base() { }
		internal IfcHalfSpaceSolid(DatabaseIfc db, IfcHalfSpaceSolid s, DuplicateOptions options) : base(db, s, options) { mBaseSurface = db.Factory.Duplicate(s.mBaseSurface, options); mAgreementFlag = s.mAgreementFlag; }
		public IfcHalfSpaceSolid(IfcSurface baseSurface, bool agreementFlag) : base(baseSurface.Database) { mBaseSurface = baseSurface; mAgreementFlag = agreementFlag; }
		/// <summary>
		/// The plane of the base surface; Plane.Unset when the base surface is no plane.
		/// </summary>
		internal Plane getSurface() { IfcPlane plane = mBaseSurface as IfcPlane; return plane == null ? Plane.Unset : plane.Plane; }
		internal IfcHalfSpaceSolid(DatabaseIfc db, Plane plane, bool agreementFlag) : this(new IfcPlane(db, plane), agreementFlag) { }
		/// <summary>
		/// The placement adds its ids to addedEntities itself. The IfcPlane is created without the
		/// list, so its id, and then this solid's id, are added here.
		/// </summary>
		internal IfcHalfSpaceSolid(DatabaseIfc db, Plane plane, bool agreementFlag, List<int> addedEntities) : this(new IfcPlane(new IfcAxis2Placement3D(db, plane, addedEntities)), agreementFlag)
		{
			addedEntities.Add(mBaseSurface.StepId);
			addedEntities.Add(StepId);
		}
		/// <summary>
		/// The plane of the base surface, its normal pointing into the half space.
		/// </summary>
		/// <summary>
		/// The brep less this half space; null when the boolean fails.
		/// </summary>
		internal Brep SubtractFrom(Brep brep, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Builds a box behind the oriented plane that is large enough to cover the brep's
			// fast, non-accurate bounds, then subtracts it. Any outcome other than exactly one
			// brep gives null. For example, a difference that splits the solid into two pieces
			// returns null.
			Brep halfSpace = CreateHalfSpaceBrep(makePlane(), brep.GetBoundingBox(false), options);
			Brep[] result = Brep.CreateBooleanDifference(brep, halfSpace, options.Tolerance);
			return result == null || result.Length != 1 ? null : result[0];
		}
		/// <summary>
		/// A box standing on the back of the plane (against its normal) that takes in the box.
		/// </summary>
		internal static Brep CreateHalfSpaceBrep(Plane plane, BoundingBox box, GeometryOptions options)
		{
			// The eight corners of the box are re-expressed in the plane's own frame. The
			// half-space box can then be sized along the plane's axes instead of the world axes.
			BoundingBox local = new BoundingBox(box.GetCorners(), Transform.ChangeBasis(Plane.WorldXY, plane));
			// The margin is the box's diagonal, but never less than the tolerance. For example, a
			// 3 × 4 × 0 box has diagonal 5 and so a margin of 5, while a single-point box falls
			// back to the tolerance.
			double margin = Math.Max(box.Diagonal.Length, options.Tolerance);
			Interval x = new Interval(local.Min.X - margin, local.Max.X + margin), y = new Interval(local.Min.Y - margin, local.Max.Y + margin);
			// The box ends exactly at the plane (local z = 0) and reaches back past the lowest
			// corner by the margin, so it always lies on the side against the normal. For example,
			// local z from 2 to 6 with margin 5 gives −5 to 0, while local z from −3 to 4 gives −8
			// to 0.
			Interval z = new Interval(Math.Min(local.Min.Z, 0) - margin, 0);
			// The intervals are measured along the plane's axes, so the box is oriented with the
			// plane and not with the world axes.
			return Brep.CreateFromBox(new Box(plane, x, y, z));
		}
		/// <summary>
		/// Returns the surface plane unchanged when AgreementFlag is true and reversed when it is
		/// false. A base surface that is not an IfcPlane gives Plane.Unset, which is never flipped.
		/// </summary>
		internal Plane makePlane()
		{
			IfcPlane plane = mBaseSurface as IfcPlane;
			Plane result = plane == null ? Plane.Unset : plane.Plane;
			if (plane != null && !mAgreementFlag)
				result.Flip();
			return result;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "BaseSurface", mBaseSurface, this, options);
			// The flag is always written, even when it is false.
			obj["AgreementFlag"] = mAgreementFlag;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mBaseSurface = mDatabase.ParseJsonObject<IfcSurface>(obj["BaseSurface"] as JObject);
			// A missing AgreementFlag keeps the current value, which is false on a newly created
			// object.
			if (obj["AgreementFlag"] != null)
				mAgreementFlag = obj["AgreementFlag"].Value<bool>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "BaseSurface", mBaseSurface, this, processed);
			// Written in lowercase ("true" or "false"). bool.Parse accepts it back because it
			// ignores case.
			xml.SetAttribute("AgreementFlag", mAgreementFlag.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mBaseSurface = GeometryStep.ReadXml<IfcSurface>(mDatabase, xml, "BaseSurface");
			if (xml.HasAttribute("AgreementFlag"))
				mAgreementFlag = bool.Parse(xml.GetAttribute("AgreementFlag"));
		}
		/// <summary>
		/// mBaseSurface must be set, since its StepId is read directly. The flag is formatted by
		/// ParserSTEP.BoolToString.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mBaseSurface.StepId + "," + ParserSTEP.BoolToString(mAgreementFlag); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mBaseSurface = GeometryStep.Link<IfcSurface>(str, ref pos, len, dictionary);
			mAgreementFlag = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid
	{
		internal IfcAxis2Placement3D mPosition = null;
		internal IfcBoundedCurve mPolygonalBoundary = null;
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }
		public IfcBoundedCurve PolygonalBoundary { get { return mPolygonalBoundary; } set { mPolygonalBoundary = value; } }
		internal IfcPolygonalBoundedHalfSpace() : base() { }
		/// <summary>
		/// Both the position and the boundary are duplicated into db along with the base surface
		/// and flag.
		/// </summary>
		internal IfcPolygonalBoundedHalfSpace(DatabaseIfc db, IfcPolygonalBoundedHalfSpace s, DuplicateOptions options) : base(db, s, options) { mPosition = db.Factory.Duplicate(s.mPosition, options); mPolygonalBoundary = db.Factory.Duplicate(s.mPolygonalBoundary, options); }
		/// <summary>
		/// The part of the half space within its boundary that the brep reaches; needs a geometry
		/// kernel, so null.
		/// </summary>
		internal Brep TrimBrep(Brep brep, GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		/// <summary>
		/// The base surface and flag go to the base constructor. The position and boundary are then
		/// stored as given.
		/// </summary>
		public IfcPolygonalBoundedHalfSpace(IfcSurface baseSurface, bool agreementFlag, IfcAxis2Placement3D position, IfcBoundedCurve boundary) : base(baseSurface, agreementFlag) { mPosition = position; mPolygonalBoundary = boundary; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Position", mPosition, this, options);
			GeometryStep.SetJson(obj, "PolygonalBoundary", mPolygonalBoundary, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPosition = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(obj["Position"] as JObject);
			mPolygonalBoundary = mDatabase.ParseJsonObject<IfcBoundedCurve>(obj["PolygonalBoundary"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Position", mPosition, this, processed);
			GeometryStep.AppendXml(xml, "PolygonalBoundary", mPolygonalBoundary, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPosition = GeometryStep.ReadXml<IfcAxis2Placement3D>(mDatabase, xml, "Position");
			mPolygonalBoundary = GeometryStep.ReadXml<IfcBoundedCurve>(mDatabase, xml, "PolygonalBoundary");
		}
		/// <summary>
		/// Appends the position and the boundary after the surface and flag. Both are required,
		/// since their StepIds are read directly.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mPosition.StepId + ",#" + mPolygonalBoundary.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPosition = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
			mPolygonalBoundary = GeometryStep.Link<IfcBoundedCurve>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public abstract class IfcCsgPrimitive3D : IfcGeometricRepresentationItem, IfcBooleanOperand, IfcCsgSelect
	{
		internal IfcAxis2Placement3D mPosition = null;
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }
		protected IfcCsgPrimitive3D() : base() { }
		/// <summary>
		/// Takes its database from the position, so position must not be null.
		/// </summary>
		protected IfcCsgPrimitive3D(IfcAxis2Placement3D position) : base(position.Database) { mPosition = position; }
		protected IfcCsgPrimitive3D(DatabaseIfc db, IfcCsgPrimitive3D p, DuplicateOptions options) : base(db, p, options) { mPosition = db.Factory.Duplicate(p.mPosition, options); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Position", mPosition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPosition = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(obj["Position"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Position", mPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPosition = GeometryStep.ReadXml<IfcAxis2Placement3D>(mDatabase, xml, "Position");
		}
		/// <summary>
		/// The position is always written as a direct reference, so every primitive needs one
		/// before it is written.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mPosition.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPosition = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcRightCircularCylinder : IfcCsgPrimitive3D
	{
		/// <summary>
		/// Both default to 0. The writers below skip a value only when it is NaN, so the 0 defaults
		/// are written out.
		/// </summary>
		internal double mHeight = 0, mRadius = 0;
		public double Height { get { return mHeight; } set { mHeight = value; } }
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		internal IfcRightCircularCylinder() : base() { }
		internal IfcRightCircularCylinder(DatabaseIfc db, IfcRightCircularCylinder c, DuplicateOptions options) : base(db, c, options) { mHeight = c.mHeight; mRadius = c.mRadius; }
		public IfcRightCircularCylinder(IfcAxis2Placement3D position, double height, double radius) : base(position) { mHeight = height; mRadius = radius; }
		/// <summary>
		/// Takes radius before height, the reverse of the public constructor, and passes them on in
		/// the public constructor's order. The placement adds its own ids to addedEntities, and
		/// this cylinder's id follows.
		/// </summary>
		internal IfcRightCircularCylinder(DatabaseIfc db, Plane position, double radius, double height, List<int> addedEntities) : this(new IfcAxis2Placement3D(db, position, addedEntities), height, radius) { addedEntities.Add(StepId); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mHeight))
				obj["Height"] = mHeight;
			if (!double.IsNaN(mRadius))
				obj["Radius"] = mRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mHeight = extractDouble(obj["Height"]);
			mRadius = extractDouble(obj["Radius"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mHeight))
				xml.SetAttribute("Height", ParserSTEP.DoubleToString(mHeight));
			if (!double.IsNaN(mRadius))
				xml.SetAttribute("Radius", ParserSTEP.DoubleToString(mRadius));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Height"))
				mHeight = ParserSTEP.ParseDouble(xml.GetAttribute("Height"));
			if (xml.HasAttribute("Radius"))
				mRadius = ParserSTEP.ParseDouble(xml.GetAttribute("Radius"));
		}
		/// <summary>
		/// The base's position comes first, then height and then radius, each formatted by
		/// formatLength.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + formatLength(mHeight) + "," + formatLength(mRadius); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcSphere : IfcCsgPrimitive3D
	{
		internal double mRadius = 0;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		internal IfcSphere() : base() { }
		internal IfcSphere(DatabaseIfc db, IfcSphere s, DuplicateOptions options) : base(db, s, options) { mRadius = s.mRadius; }
		public IfcSphere(IfcAxis2Placement3D position, double radius) : base(position) { mRadius = radius; }
		/// <summary>
		/// The point constructor adds the point's id itself. The placement built from that point is
		/// not given the list, so its id and then the sphere's id are added here.
		/// </summary>
		internal IfcSphere(DatabaseIfc db, Point3d location, double radius, List<int> addedEntities) : this(new IfcAxis2Placement3D(new IfcCartesianPoint(db, location, addedEntities)), radius) { addedEntities.Add(mPosition.StepId); addedEntities.Add(StepId); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mRadius))
				obj["Radius"] = mRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRadius = extractDouble(obj["Radius"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mRadius))
				xml.SetAttribute("Radius", ParserSTEP.DoubleToString(mRadius));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Radius"))
				mRadius = ParserSTEP.ParseDouble(xml.GetAttribute("Radius"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + formatLength(mRadius); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcGeometricSet : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Elements may be of any kind in IfcGeometricSetSelect. Extract and duplication handle
		/// them one at a time.
		/// </summary>
		internal SET<IfcGeometricSetSelect> mElements = new SET<IfcGeometricSetSelect>();
		public SET<IfcGeometricSetSelect> Elements { get { return mElements; } }
		internal IfcGeometricSet() : base() { }
		internal IfcGeometricSet(DatabaseIfc db, IfcGeometricSet s, DuplicateOptions options) : base(db, s, options) { mElements.AddRange(s.mElements.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database is taken from the first element, so elements must hold at least one item;
		/// First() throws on an empty sequence.
		/// </summary>
		public IfcGeometricSet(IEnumerable<IfcGeometricSetSelect> elements) : base(elements.First().Database) { mElements.AddRange(elements); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Elements", mElements.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mElements.AddRange(GeometryStep.ParseJson<IfcGeometricSetSelect>(mDatabase, obj["Elements"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Elements", mElements.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mElements.AddRange(GeometryStep.ReadXmlList<IfcGeometricSetSelect>(mDatabase, xml, "Elements"));
		}
		/// <summary>
		/// The record holds only the list of element references. No base attributes come before it.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Links(mElements); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mElements.AddRange(GeometryStep.Links<IfcGeometricSetSelect>(str, ref pos, len, dictionary));
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			// Each element is treated as a BaseClassIfc, and what it collects is appended after
			// the base's own results.
			foreach (IfcGeometricSetSelect e in mElements)
				result.AddRange((e as BaseClassIfc).Extract<T>());
			return result;
		}
	}
	[Serializable]
	public class IfcGeometricCurveSet : IfcGeometricSet
	{
		internal IfcGeometricCurveSet() : base() { }
		internal IfcGeometricCurveSet(DatabaseIfc db, IfcGeometricCurveSet s, DuplicateOptions options) : base(db, s, options) { }
		public IfcGeometricCurveSet(IEnumerable<IfcGeometricSetSelect> elements) : base(elements) { }
	}
	[Serializable]
	public class IfcBoundingBox : IfcGeometricRepresentationItem
	{
		internal IfcCartesianPoint mCorner = null;
		/// <summary>
		/// The extents along x, y and z, measured from mCorner.
		/// </summary>
		internal double mXDim = 0, mYDim = 0, mZDim = 0;
		public IfcCartesianPoint Corner { get { return mCorner; } set { mCorner = value; } }
		public double XDim { get { return mXDim; } set { mXDim = value; } }
		public double YDim { get { return mYDim; } set { mYDim = value; } }
		public double ZDim { get { return mZDim; } set { mZDim = value; } }
		internal IfcBoundingBox() : base() { }
		internal IfcBoundingBox(DatabaseIfc db, IfcBoundingBox b, DuplicateOptions options) : base(db, b, options) { mCorner = db.Factory.Duplicate(b.mCorner, options); mXDim = b.mXDim; mYDim = b.mYDim; mZDim = b.mZDim; }
		public IfcBoundingBox(IfcCartesianPoint corner, double xDim, double yDim, double zDim) : base(corner.Database) { mCorner = corner; mXDim = xDim; mYDim = yDim; mZDim = zDim; }
		/// <summary>
		/// The corner is the box's minimum point and the dimensions are its extents. For example,
		/// Min (1,2,3) and Max (4,6,3) give a corner at (1,2,3) with dimensions 3, 4 and 0.
		/// </summary>
		public IfcBoundingBox(DatabaseIfc db, BoundingBox bb) : this(new IfcCartesianPoint(db, bb.Min), bb.Max.X - bb.Min.X, bb.Max.Y - bb.Min.Y, bb.Max.Z - bb.Min.Z) { }
		internal IfcBoundingBox(DatabaseIfc db, Point3d corner, double xDim, double yDim, double zDim, List<int> addedEntities) : this(new IfcCartesianPoint(db, corner, addedEntities), xDim, yDim, zDim) { addedEntities.Add(StepId); }
		/// <summary>
		/// Rebuilds the box from the corner and the extents, the reverse of the constructor above.
		/// Negative dimensions would put the second point below the corner.
		/// </summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			Point3d corner = mCorner.Location;
			return new BoundingBox(corner, corner + new Vector3d(mXDim, mYDim, mZDim));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Corner", mCorner, this, options);
			if (!double.IsNaN(mXDim))
				obj["XDim"] = mXDim;
			if (!double.IsNaN(mYDim))
				obj["YDim"] = mYDim;
			if (!double.IsNaN(mZDim))
				obj["ZDim"] = mZDim;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mCorner = mDatabase.ParseJsonObject<IfcCartesianPoint>(obj["Corner"] as JObject);
			mXDim = extractDouble(obj["XDim"]);
			mYDim = extractDouble(obj["YDim"]);
			mZDim = extractDouble(obj["ZDim"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Corner", mCorner, this, processed);
			if (!double.IsNaN(mXDim))
				xml.SetAttribute("XDim", ParserSTEP.DoubleToString(mXDim));
			if (!double.IsNaN(mYDim))
				xml.SetAttribute("YDim", ParserSTEP.DoubleToString(mYDim));
			if (!double.IsNaN(mZDim))
				xml.SetAttribute("ZDim", ParserSTEP.DoubleToString(mZDim));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mCorner = GeometryStep.ReadXml<IfcCartesianPoint>(mDatabase, xml, "Corner");
			if (xml.HasAttribute("XDim"))
				mXDim = ParserSTEP.ParseDouble(xml.GetAttribute("XDim"));
			if (xml.HasAttribute("YDim"))
				mYDim = ParserSTEP.ParseDouble(xml.GetAttribute("YDim"));
			if (xml.HasAttribute("ZDim"))
				mZDim = ParserSTEP.ParseDouble(xml.GetAttribute("ZDim"));
		}
		/// <summary>
		/// The corner reference comes first, then the three dimensions in x, y, z order. The corner
		/// is required.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mCorner.StepId + "," + formatLength(mXDim) + "," + formatLength(mYDim) + "," + formatLength(mZDim); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mCorner = GeometryStep.Link<IfcCartesianPoint>(str, ref pos, len, dictionary);
			mXDim = ParserSTEP.StripDouble(str, ref pos, len);
			mYDim = ParserSTEP.StripDouble(str, ref pos, len);
			mZDim = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	[Serializable]
	public abstract class IfcTessellatedItem : IfcGeometricRepresentationItem
	{
		protected IfcTessellatedItem() : base() { }
		protected IfcTessellatedItem(DatabaseIfc db) : base(db) { }
		protected IfcTessellatedItem(DatabaseIfc db, IfcTessellatedItem i, DuplicateOptions options) : base(db, i, options) { }
	}
	[Serializable]
	public class IfcIndexedPolygonalFace : IfcTessellatedItem
	{
		/// <summary>
		/// Holds 1-based indices into the coordinate list of the face set that uses this face.
		/// Index 1 is the first point.
		/// </summary>
		internal List<int> mCoordIndex = new List<int>();
		public List<int> CoordIndex { get { return mCoordIndex; } }
		//INVERSE
		internal SET<IfcPolygonalFaceSet> mToFaceSet = new SET<IfcPolygonalFaceSet>();
		internal IfcIndexedPolygonalFace() : base() { }
		internal IfcIndexedPolygonalFace(DatabaseIfc db, IfcIndexedPolygonalFace f, DuplicateOptions options) : base(db, f, options) { mCoordIndex.AddRange(f.mCoordIndex); }
		public IfcIndexedPolygonalFace(DatabaseIfc db, IEnumerable<int> coordIndex) : base(db) { mCoordIndex.AddRange(coordIndex); }
		public IfcIndexedPolygonalFace(DatabaseIfc db, params int[] coordIndex) : base(db) { mCoordIndex.AddRange(coordIndex); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["CoordIndex"] = new JArray(mCoordIndex);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["CoordIndex"] is JArray coordIndex)
				mCoordIndex = coordIndex.Select(x => x.Value<int>()).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Written as space-separated integers, for example "1 2 3 4".
			xml.SetAttribute("CoordIndex", string.Join(" ", mCoordIndex.Select(x => x.ToString())));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("CoordIndex"))
				mCoordIndex = xml.GetAttribute("CoordIndex").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4. From IFC4 on, the record is just the index list.
			if (release < ReleaseVersion.IFC4)
				return null;
			return GeometryStep.Ints(mCoordIndex);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mCoordIndex = ParserSTEP.StripListInt(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcIndexedPolygonalFaceWithVoids : IfcIndexedPolygonalFace
	{
		/// <summary>
		/// Each inner list is one loop of 1-based indices that marks a void in the face.
		/// </summary>
		internal List<List<int>> mInnerCoordIndices = new List<List<int>>();
		public List<List<int>> InnerCoordIndices { get { return mInnerCoordIndices; } }
		internal IfcIndexedPolygonalFaceWithVoids() : base() { }
		/// <summary>
		/// Every inner list is copied with ToList, so the duplicate shares no lists with the
		/// source.
		/// </summary>
		internal IfcIndexedPolygonalFaceWithVoids(DatabaseIfc db, IfcIndexedPolygonalFaceWithVoids f, DuplicateOptions options) : base(db, f, options) { mInnerCoordIndices.AddRange(f.mInnerCoordIndices.Select(x => x.ToList())); }
		public IfcIndexedPolygonalFaceWithVoids(DatabaseIfc db, IEnumerable<int> coordIndex, IEnumerable<IEnumerable<int>> innerCoordIndices) : base(db, coordIndex) { mInnerCoordIndices.AddRange(innerCoordIndices.Select(x => x.ToList())); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["InnerCoordIndices"] = new JArray(mInnerCoordIndices.Select(x => new JArray(x)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["InnerCoordIndices"] is JArray inner)
				mInnerCoordIndices = inner.OfType<JArray>().Select(x => x.Select(y => y.Value<int>()).ToList()).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Loops are separated by ";" and indices within a loop by spaces. For example,
			// [[1,2,3],[4,5,6]] becomes "1 2 3;4 5 6". ReadXml reverses this split.
			xml.SetAttribute("InnerCoordIndices", string.Join(";", mInnerCoordIndices.Select(x => string.Join(" ", x))));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("InnerCoordIndices"))
				mInnerCoordIndices = xml.GetAttribute("InnerCoordIndices").Split(';').Select(x => x.Split(' ').Select(y => int.Parse(y)).ToList()).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Follows the outer index list with a parenthesised list of the inner loops, each
			// formatted by GeometryStep.Ints.
			return base.BuildStringSTEP(release) + ",(" + string.Join(",", mInnerCoordIndices.Select(x => GeometryStep.Ints(x))) + ")";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The nested field is stripped as a whole, split into loops, and each loop is split
			// into integers.
			mInnerCoordIndices = ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => ParserSTEP.SplitList(x).ConvertAll(y => int.Parse(y)));
		}
	}
	[Serializable]
	public abstract partial class IfcTessellatedFaceSet : IfcTessellatedItem, IfcBooleanOperand
	{
		internal IfcCartesianPointList3D mCoordinates = null;
		internal IfcLogicalEnum mClosed = IfcLogicalEnum.UNKNOWN; // on the subtypes in schema order
		public IfcCartesianPointList3D Coordinates { get { return mCoordinates; } set { mCoordinates = value; } }
		/// <summary>
		/// Reads true only for TRUE, so both UNKNOWN and FALSE read as false. The setter never
		/// produces UNKNOWN.
		/// </summary>
		public bool Closed { get { return mClosed == IfcLogicalEnum.TRUE; } set { mClosed = value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE; } }
		protected IfcTessellatedFaceSet() : base() { }
		protected IfcTessellatedFaceSet(IfcCartesianPointList3D coordinates) : base(coordinates.Database) { mCoordinates = coordinates; }
		protected IfcTessellatedFaceSet(DatabaseIfc db, IfcTessellatedFaceSet s, DuplicateOptions options) : base(db, s, options) { mCoordinates = db.Factory.Duplicate(s.mCoordinates, options); mClosed = s.mClosed; }
		/// <summary>
		/// A triangulated face set of a mesh of triangles, else a polygonal face set; null before
		/// IFC4. The ids of the new entities are added to step.
		/// </summary>
		internal static IfcTessellatedFaceSet convertToIfc(DatabaseIfc db, Mesh mesh, GeometryToIfcOptions options, List<int> step)
		{
			// Gives null for databases before IFC4, a null mesh, or a mesh with no faces. In those
			// cases nothing is created and step is left unchanged.
			if (db.Release < ReleaseVersion.IFC4 || mesh == null || mesh.Faces.Count == 0)
				return null;
			List<Point3d> points = new List<Point3d>();
			// Vertex order is kept, so mesh vertex i becomes point i + 1 in the 1-based IFC
			// indices.
			for (int i = 0; i < mesh.Vertices.Count; i++)
				points.Add((Point3d)mesh.Vertices[i]);
			IfcCartesianPointList3D coordinates = new IfcCartesianPointList3D(db, points);
			step.Add(coordinates.StepId);
			IfcTessellatedFaceSet result = null;
			// A mesh made only of triangles becomes a triangulated face set. A single quad makes
			// the whole mesh a polygonal face set, in which triangles stay as three-index faces.
			// The +1 shifts Rhino's 0-based vertex indices to IFC's 1-based ones, so vertex 0
			// becomes index 1.
			if (mesh.Faces.All(x => !x.IsQuad))
				result = new IfcTriangulatedFaceSet(coordinates, mesh.Faces.Select(x => new Tuple<int, int, int>(x.A + 1, x.B + 1, x.C + 1)));
			else
			{
				List<IfcIndexedPolygonalFace> faces = new List<IfcIndexedPolygonalFace>();
				foreach (MeshFace f in mesh.Faces)
				{
					IfcIndexedPolygonalFace face = f.IsQuad ? new IfcIndexedPolygonalFace(db, f.A + 1, f.B + 1, f.C + 1, f.D + 1) : new IfcIndexedPolygonalFace(db, f.A + 1, f.B + 1, f.C + 1);
					// The ids go into step in creation order: the coordinates first, then each
					// face, and last the face set itself.
					step.Add(face.StepId);
					faces.Add(face);
				}
				result = new IfcPolygonalFaceSet(coordinates, faces);
			}
			// Taken from mesh.IsClosed, so a face set made here is never UNKNOWN.
			result.mClosed = mesh.IsClosed ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE;
			step.Add(result.StepId);
			return result;
		}
		/// <summary>
		/// The faces as lists of 1-based indices into the coordinates, outer loop only.
		/// </summary>
		internal abstract IEnumerable<List<int>> FaceIndices();
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Coordinates", mCoordinates, this, options);
			// Written as the enum name, such as "TRUE". parseJObject reads it back ignoring case.
			obj["Closed"] = mClosed.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mCoordinates = mDatabase.ParseJsonObject<IfcCartesianPointList3D>(obj["Coordinates"] as JObject);
			if (obj["Closed"] != null)
				Enum.TryParse(obj["Closed"].Value<string>(), true, out mClosed);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Coordinates", mCoordinates, this, processed);
			xml.SetAttribute("Closed", mClosed.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mCoordinates = GeometryStep.ReadXml<IfcCartesianPointList3D>(mDatabase, xml, "Coordinates");
			if (xml.HasAttribute("Closed"))
				Enum.TryParse(xml.GetAttribute("Closed"), true, out mClosed);
		}
		/// <summary>
		/// Only the coordinates reference is written here. Subclasses append Closed and their own
		/// fields.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mCoordinates.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mCoordinates = GeometryStep.Link<IfcCartesianPointList3D>(str, ref pos, len, dictionary);
		}
		/// <summary>
		/// Indices are shifted back to Rhino's 0-based vertices. Three- and four-index faces are
		/// added directly, and larger faces are fanned from their first vertex; faces with fewer
		/// than three indices add nothing. For example, a pentagon [1,2,3,4,5] becomes triangles
		/// (0,1,2), (0,2,3) and (0,3,4).
		/// </summary>
		protected override Mesh getMeshWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Mesh mesh = new Mesh();
			foreach (Point3d p in mCoordinates.Points())
				mesh.Vertices.Add(p);
			foreach (List<int> face in FaceIndices())
			{
				if (face.Count == 3)
					mesh.Faces.AddFace(face[0] - 1, face[1] - 1, face[2] - 1);
				else if (face.Count == 4)
					mesh.Faces.AddFace(face[0] - 1, face[1] - 1, face[2] - 1, face[3] - 1);
				else
					for (int i = 1; i + 1 < face.Count; i++)
						mesh.Faces.AddFace(face[0] - 1, face[i] - 1, face[i + 1] - 1);
			}
			return mesh;
		}
		/// <summary>
		/// Passes null options and cache. The worker above uses neither.
		/// </summary>
		internal Mesh getMesh() { return getMeshWorker(null, null); }
		/// <summary>
		/// The planar faces joined on their shared edges; null unless they join into one brep.
		/// </summary>
		internal override Brep getBrep(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Uses the database's tolerance, not options, and returns null when there are no faces
			// or when the faces join into more than one brep.
			List<Brep> faces = GenerateGeometry(mDatabase.Tolerance);
			Brep[] joined = faces.Count == 0 ? null : Brep.JoinBreps(faces, mDatabase.Tolerance);
			return joined != null && joined.Length == 1 ? joined[0] : null;
		}
		/// <summary>
		/// One planar brep per face, from the closed loop of its points; a face that makes none is skipped.
		/// </summary>
		internal List<Brep> GenerateGeometry(double tolerance)
		{
			List<Point3d> points = mCoordinates.Points();
			List<Brep> result = new List<Brep>();
			foreach (List<int> face in FaceIndices())
			{
				// Indices are 1-based, and the first point is repeated to close the loop. For
				// example, face [1,2,3] gives points p0, p1, p2, p0.
				Polyline loop = new Polyline(face.Select(x => points[x - 1]));
				loop.Add(loop[0]);
				// A face whose loop yields no planar brep (null) is left out. A loop that yields
				// several breps contributes all of them.
				Brep[] breps = Brep.CreatePlanarBreps(new PolylineCurve(loop), tolerance);
				if (breps != null)
					result.AddRange(breps);
			}
			return result;
		}
	}
	[Serializable]
	public class IfcTriangulatedFaceSet : IfcTessellatedFaceSet
	{
		/// <summary>
		/// mNormals holds optional per-point normals. mPnIndex, when it is not empty, maps each
		/// 1-based index in mCoordIndex to a 1-based point in the coordinate list.
		/// </summary>
		internal List<Tuple<double, double, double>> mNormals = new List<Tuple<double, double, double>>();
		internal List<Tuple<int, int, int>> mCoordIndex = new List<Tuple<int, int, int>>();
		internal List<int> mPnIndex = new List<int>();
		public List<Tuple<int, int, int>> CoordIndex { get { return mCoordIndex; } }
		internal IfcTriangulatedFaceSet() : base() { }
		internal IfcTriangulatedFaceSet(DatabaseIfc db, IfcTriangulatedFaceSet s, DuplicateOptions options) : base(db, s, options) { mNormals.AddRange(s.mNormals); mCoordIndex.AddRange(s.mCoordIndex); mPnIndex.AddRange(s.mPnIndex); }
		public IfcTriangulatedFaceSet(IfcCartesianPointList3D coordinates, IEnumerable<Tuple<int, int, int>> coordIndex) : base(coordinates) { mCoordIndex.AddRange(coordIndex); }
		/// <summary>
		/// Each triangle becomes a fresh three-item list, in corner order.
		/// </summary>
		internal override IEnumerable<List<int>> FaceIndices() { return mCoordIndex.Select(x => new List<int>() { x.Item1, x.Item2, x.Item3 }); }
		/// <summary>
		/// The triangles of the face sets, with their points, are added to this set; the normals
		/// are dropped, as they no longer match.
		/// </summary>
		internal void join(List<IfcTriangulatedFaceSet> faceSets)
		{
			List<Tuple<double, double, double>> coordinates = new List<Tuple<double, double, double>>();
			List<Tuple<int, int, int>> indices = new List<Tuple<int, int, int>>();
			// This set is processed first and then the others in order, so this set's points keep
			// their positions at the start of the combined list.
			foreach (IfcTriangulatedFaceSet faceSet in new List<IfcTriangulatedFaceSet>() { this }.Concat(faceSets))
			{
				// offset is the number of points already gathered, which is added to every index
				// of the current set.
				int offset = coordinates.Count;
				// Without a PnIndex the 1-based index is used as it is; with one, the index is
				// first looked up in PnIndex. For example, if the first set has 4 points, a
				// triangle (1,2,3) in the second set without a PnIndex becomes (5,6,7).
				Func<int, int> index = i => offset + (faceSet.mPnIndex.Count == 0 ? i : faceSet.mPnIndex[i - 1]);
				// All coordinates are copied, including points that no triangle uses, so offsets
				// stay correct.
				coordinates.AddRange(faceSet.mCoordinates.mCoordList);
				indices.AddRange(faceSet.mCoordIndex.Select(x => new Tuple<int, int, int>(index(x.Item1), index(x.Item2), index(x.Item3))));
			}
			mCoordinates = new IfcCartesianPointList3D(mDatabase, coordinates);
			mCoordIndex = indices;
			// Normals and PnIndex are cleared because the merged indices now point straight into
			// the merged coordinate list.
			mNormals.Clear();
			mPnIndex.Clear();
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each triangle is written as a three-item array.
			obj["CoordIndex"] = new JArray(mCoordIndex.Select(x => new JArray(x.Item1, x.Item2, x.Item3)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["CoordIndex"] is JArray coordIndex)
				mCoordIndex = coordIndex.OfType<JArray>().Select(x => new Tuple<int, int, int>(x[0].Value<int>(), x[1].Value<int>(), x[2].Value<int>())).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Written as one flat run of integers, three per triangle. ReadXml regroups them.
			xml.SetAttribute("CoordIndex", string.Join(" ", mCoordIndex.Select(x => x.Item1 + " " + x.Item2 + " " + x.Item3)));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (!xml.HasAttribute("CoordIndex"))
				return;
			List<int> values = xml.GetAttribute("CoordIndex").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();
			// Values are regrouped in threes. Integer division drops one or two trailing values,
			// so 7 values give 2 triangles.
			mCoordIndex = Enumerable.Range(0, values.Count / 3).Select(i => new Tuple<int, int, int>(values[3 * i], values[3 * i + 1], values[3 * i + 2])).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4. Otherwise it writes the coordinates, the normals or "$",
			// Closed, the triangles, and the PnIndex or "$", in that order.
			return base.BuildStringSTEP(release) + "," + (mNormals.Count == 0 ? "$" : "(" + string.Join(",", mNormals.Select(x => "(" + ParserSTEP.DoubleToString(x.Item1) + "," + ParserSTEP.DoubleToString(x.Item2) + "," + ParserSTEP.DoubleToString(x.Item3) + ")")) + ")") + "," +
				GeometryStep.OptionalBoolean(mClosed) + ",(" + string.Join(",", mCoordIndex.Select(x => "(" + x.Item1 + "," + x.Item2 + "," + x.Item3 + ")")) + ")," + (mPnIndex.Count == 0 ? "$" : GeometryStep.Ints(mPnIndex));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Each normal is built from the first three values of its inner list.
			mNormals = ParserSTEP.StripListListDouble(str, ref pos, len).ConvertAll(x => new Tuple<double, double, double>(x[0], x[1], x[2]));
			mClosed = GeometryStep.ParseLogical(str, ref pos, len);
			mCoordIndex = ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => ParserSTEP.SplitList(x).ConvertAll(y => int.Parse(y))).ConvertAll(x => new Tuple<int, int, int>(x[0], x[1], x[2]));
			// PnIndex is read only while text remains, so a record that ends after the triangles
			// leaves it empty.
			if (pos < len)
				mPnIndex = ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => int.Parse(x));
		}
	}
	/// <summary>
	/// IFC4X1: a triangulated terrain surface with a flag for each triangle (0 a triangle of the
	/// surface; others mark its edges and voids). Before IFC4X1 it is written as a triangulated face
	/// set.
	/// </summary>
	[Serializable]
	public class IfcTriangulatedIrregularNetwork : IfcTriangulatedFaceSet
	{
		internal List<int> mFlags = new List<int>();
		public List<int> Flags { get { return mFlags; } }
		/// <summary>
		/// Before IFC4X1 the entity is written under the IfcTriangulatedFaceSet name. With no
		/// database, the base name is used.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X1 ? "IfcTriangulatedFaceSet" : base.StepClassName; } }
		internal IfcTriangulatedIrregularNetwork() : base() { }
		internal IfcTriangulatedIrregularNetwork(DatabaseIfc db, IfcTriangulatedIrregularNetwork n, DuplicateOptions options) : base(db, n, options) { mFlags.AddRange(n.mFlags); }
		public IfcTriangulatedIrregularNetwork(IfcCartesianPointList3D coordinates, IEnumerable<Tuple<int, int, int>> coordIndex, IEnumerable<int> flags) : base(coordinates, coordIndex) { mFlags.AddRange(flags); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// A null from the base, which happens before IFC4, is passed through unchanged. The
			// flags are added only from IFC4X1 on, so the older record matches the
			// IfcTriangulatedFaceSet name it is written under.
			return str == null || release < ReleaseVersion.IFC4X1 ? str : str + "," + GeometryStep.Ints(mFlags);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The flags are read after all the triangulated face set fields.
			mFlags = ParserSTEP.StripListInt(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcPolygonalFaceSet : IfcTessellatedFaceSet
	{
		internal LIST<IfcIndexedPolygonalFace> mFaces = new LIST<IfcIndexedPolygonalFace>();
		internal List<int> mPnIndex = new List<int>();
		public LIST<IfcIndexedPolygonalFace> Faces { get { return mFaces; } }
		internal IfcPolygonalFaceSet() : base() { }
		internal IfcPolygonalFaceSet(DatabaseIfc db, IfcPolygonalFaceSet s, DuplicateOptions options) : base(db, s, options) { mFaces.AddRange(s.mFaces.Select(x => db.Factory.Duplicate(x, options))); mPnIndex.AddRange(s.mPnIndex); }
		public IfcPolygonalFaceSet(IfcCartesianPointList3D coordinates, IEnumerable<IfcIndexedPolygonalFace> faces) : base(coordinates) { mFaces.AddRange(faces); }
		/// <summary>
		/// Returns each face's own index list, not a copy, so changing a returned list changes the
		/// face.
		/// </summary>
		internal override IEnumerable<List<int>> FaceIndices() { return mFaces.Select(x => x.mCoordIndex); }
		/// <summary>
		/// The faces of a brep as a polygonal face set, at the tolerances of the database; null
		/// where they can't be meshed.
		/// </summary>
		internal static IfcPolygonalFaceSet convert(DatabaseIfc db, Brep brep, List<int> addedEntities)
		{
			// Meshes with options built from the database's tolerance. A null mapper gives null
			// and adds no ids.
			ZenviNia.Geometry.BrepFaceMapper faces = IfcConnectedFaceSet.BuildMeshData(brep, new GeometryToIfcOptions(db.Tolerance, db));
			return faces == null ? null : faces.ToIfcPolygonalFaceSet(db, addedEntities);
		}
		/// <summary>
		/// Hooks the faces collection, so every add or remove through mFaces, including the
		/// AddRange calls in parsing and duplication, updates the faces' mToFaceSet.
		/// </summary>
		protected override void initialize()
		{
			base.initialize();
			mFaces.CollectionChanged += faces_CollectionChanged;
		}
		/// <summary>
		/// Adds each face to the document as a brep scaled by scale, named by the face's StepId.
		/// </summary>
		internal void BakeFaces(Rhino.RhinoDoc doc, double scale, double tolerance)
		{
			List<Point3d> points = mCoordinates.Points();
			foreach (IfcIndexedPolygonalFace face in mFaces)
			{
				// Points are scaled before the loop is built, and the first point is repeated to
				// close it. Faces that yield no planar brep are skipped.
				Polyline loop = new Polyline(face.mCoordIndex.Select(x => points[x - 1] * scale));
				loop.Add(loop[0]);
				Brep[] breps = Brep.CreatePlanarBreps(new PolylineCurve(loop), tolerance);
				if (breps == null)
					continue;
				Rhino.DocObjects.ObjectAttributes attributes = doc.CreateDefaultAttributes();
				// The name carries the face's StepId so each baked brep can be traced back to its
				// face.
				attributes.Name = "Face : " + face.StepId.ToString();
				foreach (Brep brep in breps)
					doc.Objects.AddBrep(brep, attributes);
			}
		}
		private void faces_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Null entries are skipped by the ?. operator. Added faces gain this set as an owner,
			// and removed faces lose it.
			if (e.NewItems != null)
				foreach (IfcIndexedPolygonalFace f in e.NewItems)
					f?.mToFaceSet.Add(this);
			if (e.OldItems != null)
				foreach (IfcIndexedPolygonalFace f in e.OldItems)
					f?.mToFaceSet.Remove(this);
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Faces", mFaces.Cast<IBaseClassIfc>(), this, options);
			// PnIndex is always written, as an empty array when there is none.
			obj["PnIndex"] = new JArray(mPnIndex);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Parsed faces are appended through mFaces, so the collection handler registers this
			// set on each one.
			mFaces.AddRange(GeometryStep.ParseJson<IfcIndexedPolygonalFace>(mDatabase, obj["Faces"]));
			if (obj["PnIndex"] is JArray pnIndex)
				mPnIndex = pnIndex.Select(x => x.Value<int>()).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Faces", mFaces.Cast<IBaseClassIfc>(), this, processed);
			// Written as space-separated integers. An empty PnIndex gives an empty attribute,
			// which ReadXml turns into an empty list.
			xml.SetAttribute("PnIndex", string.Join(" ", mPnIndex.Select(x => x.ToString())));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mFaces.AddRange(GeometryStep.ReadXmlList<IfcIndexedPolygonalFace>(mDatabase, xml, "Faces"));
			if (xml.HasAttribute("PnIndex"))
				mPnIndex = xml.GetAttribute("PnIndex").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4. Otherwise it writes the coordinates, Closed, the face
			// references, and the PnIndex or "$".
			return base.BuildStringSTEP(release) + "," + GeometryStep.OptionalBoolean(mClosed) + "," + GeometryStep.Links(mFaces) + "," + (mPnIndex.Count == 0 ? "$" : GeometryStep.Ints(mPnIndex));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mClosed = GeometryStep.ParseLogical(str, ref pos, len);
			mFaces.AddRange(GeometryStep.Links<IfcIndexedPolygonalFace>(str, ref pos, len, dictionary));
			// Unlike in IfcTriangulatedFaceSet, the PnIndex field here is read whether or not text
			// remains.
			mPnIndex = ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => int.Parse(x));
		}
	}
}
