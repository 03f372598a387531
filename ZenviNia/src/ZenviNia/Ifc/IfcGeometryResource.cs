/*
 * Models the IFC geometry resource: points, directions, placements, transformation operators,
 * curves, surfaces and the 2D alignment segments. Each entity has three serialized forms: STEP
 * instance text through BuildStringSTEP and ParseStep, JSON through setJSON and parseJObject, and
 * XML through WriteXml and ReadXml. The static GeometryStep helpers supply the shared encodings:
 * links as '#id' or '$', enumerations between dots, logicals, and number lists. Derived
 * serializers call their base first, so attributes are written, and read back from the shared
 * position in the STEP line, in schema order. Entities also turn themselves into Rhino planes,
 * transforms, curves and surfaces, and static helpers build entities from Rhino geometry, adding
 * the instance number of each entity they create to an addedEntities list. A NaN double stands for
 * an unset value throughout, and some BuildStringSTEP overrides return null for releases that lack
 * the entity.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Select types of the schema are empty marker interfaces, so a field typed by one can hold any
	/// of the listed entity classes and still be resolved from the STEP dictionary through
	/// GeometryStep.Link.
	/// </summary>
	public interface IfcGeometricSetSelect : IBaseClassIfc { } // IfcPoint, IfcCurve, IfcSurface
	public interface IfcPointOrVertexPoint : IBaseClassIfc { } // IfcPoint, IfcVertexPoint
	/// <summary>
	/// Both axis placements implement this, so conics and spirals can hold either one and still ask
	/// for a plane or transform; IfcPlacement supplies Plane, Transform and IsXYPlane to both
	/// implementers.
	/// </summary>
	public interface IfcAxis2Placement : IBaseClassIfc // IfcAxis2Placement2D, IfcAxis2Placement3D
	{
		Plane Plane();
		Transform Transform();
		bool IsXYPlane(double tol);
		JObject getJson(BaseClassIfc host, BaseClassIfc.SetJsonOptions options);
		bool Dispose(bool children);
	}
	/// <summary>
	/// A LOGICAL value of EXPRESS (.T., .F. or .U.).
	/// </summary>
	public enum IfcLogicalEnum { FALSE, TRUE, UNKNOWN };
	/// <summary>
	/// Member names match the EXPRESS values letter for letter: GeometryStep.Enum writes ToString()
	/// between dots and ParseEnum parses the text back by name, so renaming a member changes the
	/// files written and stops older files from reading back.
	/// </summary>
	public enum IfcTransitionCode { DISCONTINUOUS, CONTINUOUS, CONTSAMEGRADIENT, CONTSAMEGRADIENTSAMECURVATURE };
	public enum IfcTrimmingPreference { CARTESIAN, PARAMETER, UNSPECIFIED };
	/// <summary>
	/// UNSPECIFIED is also the value IfcBSplineCurve.ParseStep falls back to when the curve form
	/// field names no member.
	/// </summary>
	public enum IfcBSplineCurveForm { POLYLINE_FORM, CIRCULAR_ARC, ELLIPTIC_ARC, PARABOLIC_ARC, HYPERBOLIC_ARC, UNSPECIFIED };
	public enum IfcBSplineSurfaceForm { PLANE_SURF, CYLINDRICAL_SURF, CONICAL_SURF, SPHERICAL_SURF, TOROIDAL_SURF, SURF_OF_REVOLUTION, RULED_SURF, GENERALISED_CONE, QUADRIC_SURF, SURF_OF_LINEAR_EXTRUSION, UNSPECIFIED };
	public enum IfcKnotType { UNIFORM_KNOTS, QUASI_UNIFORM_KNOTS, PIECEWISE_BEZIER_KNOTS, UNSPECIFIED };
	public enum IfcTransitionCurveType { BIQUADRATICPARABOLA, BLOSSCURVE, CLOTHOIDCURVE, COSINECURVE, CUBICPARABOLA, SINECURVE };

	/// <summary>
	/// Reads and writes the attribute kinds shared by the geometry, topology, profile and
	/// representation classes.
	/// </summary>
	internal static class GeometryStep
	{
		/// <summary>
		/// Reads one reference field at pos and looks it up among the entities parsed so far. An id
		/// of zero or less, an id not yet in the dictionary, or an entity of another type all give
		/// null rather than an exception, so callers must allow for a null reference.
		/// </summary>
		internal static T Link<T>(string str, ref int pos, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) where T : class
		{
			BaseClassIfc result = null;
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				dictionary.TryGetValue(id, out result);
			return result as T;
		}
		/// <summary>
		/// Reads a list of references in file order; ids missing from the dictionary or not of type
		/// T are dropped, so the list can come back shorter than the one in the file.
		/// </summary>
		internal static List<T> Links<T>(string str, ref int pos, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) where T : class
		{
			List<T> result = new List<T>();
			foreach (int id in ParserSTEP.StripListLink(str, ref pos, len))
			{
				BaseClassIfc b = null;
				if (dictionary.TryGetValue(id, out b) && b is T t)
					result.Add(t);
			}
			return result;
		}
		/// <summary>
		/// A null entity is written as the unset marker $, otherwise as '#' followed by its
		/// instance number; used for optional references.
		/// </summary>
		internal static string Link(IBaseClassIfc e) { return e == null ? "$" : "#" + e.StepId; }
		/// <summary>
		/// Writes the references in parentheses, separated by commas; an empty list gives '()'.
		/// Each element must be non-null, as its StepId is read; use OptionalLinks where the whole
		/// attribute may be unset.
		/// </summary>
		internal static string Links(IEnumerable<IBaseClassIfc> list) { return "(" + string.Join(",", list.Select(x => "#" + x.StepId)) + ")"; }
		/// <summary>
		/// Picks $ for an empty list so an optional aggregate is written unset instead of as an
		/// empty list.
		/// </summary>
		internal static string OptionalLinks(IEnumerable<IBaseClassIfc> list) { return list.Any() ? Links(list) : "$"; }
		/// <summary>
		/// Null and empty text are both written as the unset marker $; any other text is encoded
		/// through ParserSTEP and put in single quotes.
		/// </summary>
		internal static string Text(string s) { return string.IsNullOrEmpty(s) ? "$" : "'" + ParserSTEP.Encode(s) + "'"; }
		/// <summary>
		/// Example: IfcTrimmingPreference.PARAMETER is written as .PARAMETER., the form ParseEnum
		/// reads back.
		/// </summary>
		internal static string Enum<T>(T value) { return "." + value.ToString() + "."; }
		/// <summary>
		/// Removes every dot from the field and parses the rest ignoring case; any text that
		/// TryParse can not map to T, such as $, returns the caller's unset value.
		/// </summary>
		internal static T ParseEnum<T>(string str, ref int pos, int len, T unset) where T : struct
		{
			T result;
			string field = ParserSTEP.StripField(str, ref pos, len).Replace(".", "");
			return System.Enum.TryParse(field, true, out result) ? result : unset;
		}
		/// <summary>
		/// A LOGICAL attribute has three values, so UNKNOWN is written as .U. rather than left
		/// unset; OptionalBoolean below is the variant for optional BOOLEAN attributes.
		/// </summary>
		internal static string Logical(IfcLogicalEnum l) { return l == IfcLogicalEnum.TRUE ? ".T." : (l == IfcLogicalEnum.FALSE ? ".F." : ".U."); }
		/// <summary>
		/// An optional BOOLEAN held as a logical: unset when unknown.
		/// </summary>
		internal static string OptionalBoolean(IfcLogicalEnum l) { return l == IfcLogicalEnum.UNKNOWN ? "$" : Logical(l); }
		/// <summary>
		/// Compares ignoring case; anything other than .T. or .F., such as .U. or $, reads as
		/// UNKNOWN, so a logical never fails to parse.
		/// </summary>
		internal static IfcLogicalEnum ParseLogical(string str, ref int pos, int len)
		{
			string field = ParserSTEP.StripField(str, ref pos, len);
			return string.Compare(field, ".T.", true) == 0 ? IfcLogicalEnum.TRUE : (string.Compare(field, ".F.", true) == 0 ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN);
		}
		/// <summary>
		/// Writes a parenthesised list of numbers through ParserSTEP.DoubleToString, used for knots
		/// and weights; an empty list gives '()'.
		/// </summary>
		internal static string Doubles(IEnumerable<double> values) { return "(" + string.Join(",", values.Select(x => ParserSTEP.DoubleToString(x))) + ")"; }
		/// <summary>
		/// A null reference adds no property at all, so parseJObject later finds no object, gets
		/// null from the database and leaves the field null.
		/// </summary>
		internal static void SetJson(JObject obj, string name, IBaseClassIfc e, BaseClassIfc host, BaseClassIfc.SetJsonOptions options)
		{
			if (e != null)
				obj[name] = (e as BaseClassIfc).getJson(host, options);
		}
		/// <summary>
		/// An empty list adds no property; ParseJson&lt;T&gt; below returns an empty list for a
		/// missing token, so an empty list survives the round trip.
		/// </summary>
		internal static void SetJson(JObject obj, string name, IEnumerable<IBaseClassIfc> list, BaseClassIfc host, BaseClassIfc.SetJsonOptions options)
		{
			if (list.Any())
				obj[name] = new JArray(list.Select(x => (x as BaseClassIfc).getJson(host, options)));
		}
		/// <summary>
		/// A token that is not an array gives an empty list; within an array, items that are not
		/// objects and objects the database parses to null are skipped, so positions may shift.
		/// </summary>
		internal static List<T> ParseJson<T>(DatabaseIfc db, JToken token) where T : IBaseClassIfc
		{
			JArray array = token as JArray;
			return array == null ? new List<T>() : array.OfType<JObject>().Select(x => db.ParseJsonObject<T>(x)).Where(x => x != null).ToList();
		}
		/// <summary>
		/// An entity is written as the element named after its attribute; a list as an element
		/// named after its attribute holding the entities.
		/// </summary>
		internal static void AppendXml(XmlElement xml, string name, IBaseClassIfc e, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			if (e != null)
				xml.AppendChild((e as BaseClassIfc).toXmlElement(xml.OwnerDocument, name, host, processed));
		}
		/// <summary>
		/// The wrapper element is written even for an empty list, and each entity inside it gets an
		/// empty attribute name; ReadXmlList reads the children of this wrapper in order.
		/// </summary>
		internal static void AppendXml(XmlElement xml, string name, IEnumerable<IBaseClassIfc> list, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			XmlElement element = xml.OwnerDocument.CreateElement(name, xml.NamespaceURI);
			xml.AppendChild(element);
			foreach (IBaseClassIfc e in list)
				element.AppendChild((e as BaseClassIfc).toXmlElement(xml.OwnerDocument, "", host, processed));
		}
		/// <summary>
		/// Takes the first child element whose local name is the attribute name; when there is none
		/// the result is default(T), null for these reference types.
		/// </summary>
		internal static T ReadXml<T>(DatabaseIfc db, XmlElement xml, string name) where T : IBaseClassIfc
		{
			XmlElement element = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
			return element == null ? default(T) : db.ReadXmlElement<T>(element);
		}
		/// <summary>
		/// A missing wrapper element gives an empty list; children that read as null are dropped.
		/// </summary>
		internal static List<T> ReadXmlList<T>(DatabaseIfc db, XmlElement xml, string name) where T : IBaseClassIfc
		{
			XmlElement element = xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
			return element == null ? new List<T>() : element.ChildNodes.OfType<XmlElement>().Select(x => db.ReadXmlElement<T>(x)).Where(x => x != null).ToList();
		}
		/// <summary>
		/// Coordinates as JSON numbers and as an XML attribute of numbers separated by spaces.
		/// </summary>
		internal static JArray Json(IEnumerable<double> values) { return new JArray(values.Where(x => !double.IsNaN(x))); }
		/// <summary>
		/// A missing or non-array token gives an empty list; setCoordinates and setRatios then fill
		/// the missing entries with their defaults.
		/// </summary>
		internal static List<double> ParseJson(JToken token) { JArray array = token as JArray; return array == null ? new List<double>() : array.Select(x => x.Value<double>()).ToList(); }
		/// <summary>
		/// NaN values are dropped here as in Json; example: (1, 2, NaN) gives two numbers separated
		/// by one space.
		/// </summary>
		internal static string Xml(IEnumerable<double> values) { return string.Join(" ", values.Where(x => !double.IsNaN(x)).Select(x => ParserSTEP.DoubleToString(x))); }
		/// <summary>
		/// RemoveEmptyEntries absorbs repeated spaces, so an empty attribute gives an empty list
		/// rather than a parse error.
		/// </summary>
		internal static List<double> ParseXml(string str) { return str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ParserSTEP.ParseDouble(x)).ToList(); }
		/// <summary>
		/// Writes integers in parentheses separated by commas, used for knot multiplicities;
		/// example: 4 and 4 give (4,4).
		/// </summary>
		internal static string Ints(IEnumerable<int> values) { return "(" + string.Join(",", values) + ")"; }
	}

	/// <summary>
	/// Common base of the cartesian point and of the points defined along a curve; IfcPlacement
	/// stores its location as this type so that an IFC4X3 linear placement can hold a distance
	/// expression.
	/// </summary>
	[Serializable]
	public abstract class IfcPoint : IfcGeometricRepresentationItem, IfcGeometricSetSelect, IfcPointOrVertexPoint
	{
		protected IfcPoint() : base() { }
		protected IfcPoint(DatabaseIfc db) : base(db) { }
		protected IfcPoint(DatabaseIfc db, IfcPoint p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Where the point lies; Point3d.Unset where that can not be found.
		/// </summary>
		public virtual Point3d Location { get { return Point3d.Unset; } }
	}
	/// <summary>
	/// Holds one point in mLocation and uses a NaN z to mark a two dimensional point; that single
	/// field decides Is2D, the number of coordinates written to STEP and the length of the JSON and
	/// XML coordinate lists.
	/// </summary>
	[Serializable]
	public class IfcCartesianPoint : IfcPoint
	{
		/// <summary>
		/// A point made without coordinates is therefore the two dimensional origin.
		/// </summary>
		internal Point3d mLocation = new Point3d(0, 0, double.NaN); // z NaN for a two dimensional point
		/// <summary>
		/// A two dimensional point lies at z 0.
		/// </summary>
		public override Point3d Location { get { return Is2D ? new Point3d(mLocation.X, mLocation.Y, 0) : mLocation; } }
		/// <summary>
		/// The getter gives z 0 for a 2D point, but the setter stores the value as given, so
		/// setting a point whose z is NaN makes this point two dimensional.
		/// </summary>
		public Point3d Location3D { get { return Location; } set { mLocation = value; } }
		/// <summary>
		/// Moves the point by the transform (a two dimensional point stays in its plane).
		/// </summary>
		internal void synchronizeValues(Transform transform)
		{
			// Is2D must be read before the transform, since the transformed point gets a real z;
			// the NaN is then put back, so a 2D point stays 2D even if the transform moved it off
			// z 0.
			bool is2D = Is2D;
			Point3d point = Location;
			point.Transform(transform);
			mLocation = is2D ? new Point3d(point.X, point.Y, double.NaN) : point;
		}
		/// <summary>
		/// The getter drops z even for a 3D point; the setter makes the point two dimensional.
		/// </summary>
		public Point2d Location2D { get { return new Point2d(mLocation.X, mLocation.Y); } set { mLocation = new Point3d(value.X, value.Y, double.NaN); } }
		/// <summary>
		/// The NaN z is the only marker of dimension; no separate flag is kept.
		/// </summary>
		public bool Is2D { get { return double.IsNaN(mLocation.Z); } }
		/// <summary>
		/// These return the stored values, so CoordinateZ is NaN for a 2D point while Location.Z is
		/// 0.
		/// </summary>
		public double CoordinateX { get { return mLocation.X; } }
		public double CoordinateY { get { return mLocation.Y; } }
		public double CoordinateZ { get { return mLocation.Z; } }

		internal IfcCartesianPoint() : base() { }
		/// <summary>
		/// Point3d is a value type, so the duplicate gets its own coordinates, including a NaN z.
		/// </summary>
		internal IfcCartesianPoint(DatabaseIfc db, IfcCartesianPoint p, DuplicateOptions options) : base(db, p, options) { mLocation = p.mLocation; }
		public IfcCartesianPoint(DatabaseIfc db, double x, double y, double z) : base(db) { mLocation = new Point3d(x, y, z); }
		/// <summary>
		/// Stores a NaN z, so this constructor is the one that makes a two dimensional point.
		/// </summary>
		public IfcCartesianPoint(DatabaseIfc db, double x, double y) : base(db) { mLocation = new Point3d(x, y, double.NaN); }
		public IfcCartesianPoint(DatabaseIfc db, Point3d location) : this(db, location.X, location.Y, location.Z) { }
		public IfcCartesianPoint(DatabaseIfc db, Point2d location) : this(db, location.X, location.Y) { }
		/// <summary>
		/// The instance number is added after the point exists, so builders that create many
		/// entities can record each one in creation order.
		/// </summary>
		internal IfcCartesianPoint(DatabaseIfc db, Point3d location, List<int> addedEntities) : this(db, location) { addedEntities.Add(StepId); }
		internal IfcCartesianPoint(DatabaseIfc db, Point2d location, List<int> addedEntities) : this(db, location) { addedEntities.Add(StepId); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// GeometryStep.Json drops the NaN, so a 2D point writes [x, y] and a 3D one [x, y, z].
			obj["Coordinates"] = GeometryStep.Json(new double[] { mLocation.X, mLocation.Y, mLocation.Z });
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing Coordinates property gives an empty list, and setCoordinates then sets the
			// 2D origin.
			setCoordinates(GeometryStep.ParseJson(obj["Coordinates"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("Coordinates", GeometryStep.Xml(new double[] { mLocation.X, mLocation.Y, mLocation.Z }));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Without the attribute the point keeps its current location.
			if (xml.HasAttribute("Coordinates"))
				setCoordinates(GeometryStep.ParseXml(xml.GetAttribute("Coordinates")));
		}
		/// <summary>
		/// Missing x or y become 0 and a missing z becomes NaN; values past the third are ignored.
		/// Example: [3, 4] gives the 2D point (3, 4), and [3, 4, 5] a 3D point.
		/// </summary>
		private void setCoordinates(List<double> coordinates)
		{
			mLocation = new Point3d(coordinates.Count > 0 ? coordinates[0] : 0, coordinates.Count > 1 ? coordinates[1] : 0, coordinates.Count > 2 ? coordinates[2] : double.NaN);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Example: a 2D point writes two values and a 3D point three, each through
			// formatLength.
			return "(" + formatLength(mLocation.X) + "," + formatLength(mLocation.Y) + (Is2D ? "" : "," + formatLength(mLocation.Z)) + ")";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// A STEP list of two numbers therefore makes a 2D point and one of three a 3D point.
			setCoordinates(ParserSTEP.StripListDouble(str, ref pos, len));
		}
		/// <summary>
		/// A 2D and a 3D point are never equivalent, even at the same place; otherwise the distance
		/// between their Locations (z 0 for 2D) must be under tol.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcCartesianPoint p = other as IfcCartesianPoint;
			return p != null && Is2D == p.Is2D && Location.DistanceTo(p.Location) < tol;
		}
	}
	/// <summary>
	/// Base of the indexed coordinate lists used by IfcIndexedPolyCurve; Points() gives every entry
	/// as a Rhino point in list order.
	/// </summary>
	[Serializable]
	public abstract class IfcCartesianPointList : IfcGeometricRepresentationItem
	{
		protected IfcCartesianPointList() : base() { }
		protected IfcCartesianPointList(DatabaseIfc db) : base(db) { }
		protected IfcCartesianPointList(DatabaseIfc db, IfcCartesianPointList l, DuplicateOptions options) : base(db, l, options) { }
		/// <summary>
		/// Returns a new list on each call; the indices of IfcLineIndex and IfcArcIndex are
		/// one-based positions in it.
		/// </summary>
		public abstract List<Point3d> Points();
	}
	[Serializable]
	public class IfcCartesianPointList2D : IfcCartesianPointList
	{
		/// <summary>
		/// Each tuple is one point; tuples can not be changed, so lists can share them.
		/// </summary>
		internal List<Tuple<double, double>> mCoordList = new List<Tuple<double, double>>();
		internal List<string> mTagList = new List<string>(); // IFC4X3
		public List<Tuple<double, double>> CoordList { get { return mCoordList; } }
		public List<string> TagList { get { return mTagList; } }

		internal IfcCartesianPointList2D() : base() { }
		/// <summary>
		/// Copies the tuples and the tags; the point list itself is new, so later edits to either
		/// list do not affect the other.
		/// </summary>
		internal IfcCartesianPointList2D(DatabaseIfc db, IfcCartesianPointList2D l, DuplicateOptions options) : base(db, l, options) { mCoordList.AddRange(l.mCoordList); mTagList.AddRange(l.mTagList); }
		public IfcCartesianPointList2D(DatabaseIfc db, IEnumerable<Point2d> points) : base(db) { mCoordList.AddRange(points.Select(x => new Tuple<double, double>(x.X, x.Y))); }
		public IfcCartesianPointList2D(DatabaseIfc db, IEnumerable<Tuple<double, double>> coordinates) : base(db) { mCoordList.AddRange(coordinates); }
		/// <summary>
		/// A 2D list is placed in the plane z 0.
		/// </summary>
		public override List<Point3d> Points() { return mCoordList.ConvertAll(x => new Point3d(x.Item1, x.Item2, 0)); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each point is written as a two-element array [x, y]; the tags go to STEP only.
			obj["CoordList"] = new JArray(mCoordList.Select(x => new JArray(x.Item1, x.Item2)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["CoordList"] is JArray coordList)
				mCoordList = coordList.OfType<JArray>().Select(x => GeometryStep.ParseJson(x)).Select(x => new Tuple<double, double>(x[0], x[1])).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Flattens the pairs into one attribute; example: (1, 2) and (3, 4) become "1 2 3 4".
			xml.SetAttribute("CoordList", GeometryStep.Xml(mCoordList.SelectMany(x => new double[] { x.Item1, x.Item2 })));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (!xml.HasAttribute("CoordList"))
				return;
			List<double> values = GeometryStep.ParseXml(xml.GetAttribute("CoordList"));
			// Regroups the flat list in pairs; values.Count / 2 truncates, so an odd trailing
			// number is dropped. Example: "1 2 3 4 5" gives (1, 2) and (3, 4).
			mCoordList = Enumerable.Range(0, values.Count / 2).Select(i => values.Skip(i * 2).Take(2).ToList()).Select(x => new Tuple<double, double>(x[0], x[1])).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4.
			if (release < ReleaseVersion.IFC4)
				return null;
			// From IFC4X3 a TagList attribute follows: $ when there are no tags, else the encoded
			// tags in quotes. Example: two points in IFC4 write ((x1,y1),(x2,y2)) with
			// formatLength values.
			return "(" + string.Join(",", mCoordList.Select(x => "(" + formatLength(x.Item1) + "," + formatLength(x.Item2) + ")")) + ")" +
				(release < ReleaseVersion.IFC4X3 ? "" : (mTagList.Count == 0 ? ",$" : ",(" + string.Join(",", mTagList.Select(x => "'" + ParserSTEP.Encode(x) + "'")) + ")"));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Each inner list gives a pair from its first two numbers; tags are read only for
			// IFC4X3 and later and only when the line continues past pos.
			mCoordList = ParserSTEP.StripListListDouble(str, ref pos, len).ConvertAll(x => new Tuple<double, double>(x[0], x[1]));
			if (release >= ReleaseVersion.IFC4X3 && pos < len)
				mTagList = ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => ParserSTEP.Decode(x.Trim('\'')));
		}
	}
	/// <summary>
	/// Same layout as the 2D list with a third coordinate; compare IfcCartesianPointList2D for the
	/// version and tag rules.
	/// </summary>
	[Serializable]
	public class IfcCartesianPointList3D : IfcCartesianPointList
	{
		internal List<Tuple<double, double, double>> mCoordList = new List<Tuple<double, double, double>>();
		internal List<string> mTagList = new List<string>(); // IFC4X3
		public List<Tuple<double, double, double>> CoordList { get { return mCoordList; } }
		public List<string> TagList { get { return mTagList; } }

		internal IfcCartesianPointList3D() : base() { }
		internal IfcCartesianPointList3D(DatabaseIfc db, IfcCartesianPointList3D l, DuplicateOptions options) : base(db, l, options) { mCoordList.AddRange(l.mCoordList); mTagList.AddRange(l.mTagList); }
		public IfcCartesianPointList3D(DatabaseIfc db, IEnumerable<Point3d> points) : base(db) { mCoordList.AddRange(points.Select(x => new Tuple<double, double, double>(x.X, x.Y, x.Z))); }
		public IfcCartesianPointList3D(DatabaseIfc db, IEnumerable<Tuple<double, double, double>> coordinates) : base(db) { mCoordList.AddRange(coordinates); }
		public override List<Point3d> Points() { return mCoordList.ConvertAll(x => new Point3d(x.Item1, x.Item2, x.Item3)); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Each point is written as a three-element array [x, y, z].
			obj["CoordList"] = new JArray(mCoordList.Select(x => new JArray(x.Item1, x.Item2, x.Item3)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["CoordList"] is JArray coordList)
				mCoordList = coordList.OfType<JArray>().Select(x => GeometryStep.ParseJson(x)).Select(x => new Tuple<double, double, double>(x[0], x[1], x[2])).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("CoordList", GeometryStep.Xml(mCoordList.SelectMany(x => new double[] { x.Item1, x.Item2, x.Item3 })));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (!xml.HasAttribute("CoordList"))
				return;
			List<double> values = GeometryStep.ParseXml(xml.GetAttribute("CoordList"));
			// Regroups the flat list in threes; a trailing group of one or two numbers is dropped.
			// Example: "1 2 3 4 5 6" gives (1, 2, 3) and (4, 5, 6).
			mCoordList = Enumerable.Range(0, values.Count / 3).Select(i => values.Skip(i * 3).Take(3).ToList()).Select(x => new Tuple<double, double, double>(x[0], x[1], x[2])).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4; from IFC4X3 the TagList follows the coordinates as in the
			// 2D list.
			return "(" + string.Join(",", mCoordList.Select(x => "(" + formatLength(x.Item1) + "," + formatLength(x.Item2) + "," + formatLength(x.Item3) + ")")) + ")" +
				(release < ReleaseVersion.IFC4X3 ? "" : (mTagList.Count == 0 ? ",$" : ",(" + string.Join(",", mTagList.Select(x => "'" + ParserSTEP.Encode(x) + "'")) + ")"));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Each inner list gives a triple from its first three numbers.
			mCoordList = ParserSTEP.StripListListDouble(str, ref pos, len).ConvertAll(x => new Tuple<double, double, double>(x[0], x[1], x[2]));
			if (release >= ReleaseVersion.IFC4X3 && pos < len)
				mTagList = ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => ParserSTEP.Decode(x.Trim('\'')));
		}
	}
	/// <summary>
	/// Direction ratios with a NaN z marking a 2D direction, as for IfcCartesianPoint; the ratios
	/// are stored as given and are unitized only when compared.
	/// </summary>
	[Serializable]
	public class IfcDirection : IfcGeometricRepresentationItem
	{
		internal double mX = 0, mY = 0, mZ = double.NaN;
		internal HashSet<IfcRepresentationItem> mReferencers = new HashSet<IfcRepresentationItem>();
		/// <summary>
		/// Not unitized: (0, 3) gives (0, 3, 0); z is 0 for a 2D direction.
		/// </summary>
		public Vector3d Vector3d { get { return new Vector3d(mX, mY, double.IsNaN(mZ) ? 0 : mZ); } }
		public Vector2d Vector2d { get { return new Vector2d(mX, mY); } }
		public bool Is2D { get { return double.IsNaN(mZ); } }
		public double DirectionRatioX { get { return mX; } }
		public double DirectionRatioY { get { return mY; } }
		public double DirectionRatioZ { get { return mZ; } }

		internal IfcDirection() : base() { }
		/// <summary>
		/// Copies the ratios, including a NaN z, so the duplicate keeps the dimension.
		/// </summary>
		internal IfcDirection(DatabaseIfc db, IfcDirection d, DuplicateOptions options) : base(db, d, options) { mX = d.mX; mY = d.mY; mZ = d.mZ; }
		/// <summary>
		/// The ratios with those smaller than tol in size set to zero, so that a direction rounded
		/// off an axis comes back onto it.
		/// </summary>
		internal void reverseVector(double tol)
		{
			// Example with tol 1e-9: (1, 1e-12, NaN) becomes (1, 0, NaN); a NaN z is left as it
			// is, so a 2D direction stays 2D.
			if (Math.Abs(mX) < tol)
				mX = 0;
			if (Math.Abs(mY) < tol)
				mY = 0;
			if (!double.IsNaN(mZ) && Math.Abs(mZ) < tol)
				mZ = 0;
		}
		public IfcDirection(DatabaseIfc db, double x, double y, double z) : base(db) { mX = x; mY = y; mZ = z; }
		public IfcDirection(DatabaseIfc db, double x, double y) : base(db) { mX = x; mY = y; }
		public IfcDirection(DatabaseIfc db, Vector3d v) : this(db, v.X, v.Y, v.Z) { }
		public IfcDirection(DatabaseIfc db, Vector2d v) : this(db, v.X, v.Y) { }
		internal IfcDirection(DatabaseIfc db, Vector3d v, List<int> addedEntities) : this(db, v) { addedEntities.Add(StepId); }
		internal IfcDirection(DatabaseIfc db, Vector2d v, List<int> addedEntities) : this(db, v) { addedEntities.Add(StepId); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["DirectionRatios"] = GeometryStep.Json(new double[] { mX, mY, mZ });
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			setRatios(GeometryStep.ParseJson(obj["DirectionRatios"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("DirectionRatios", GeometryStep.Xml(new double[] { mX, mY, mZ }));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("DirectionRatios"))
				setRatios(GeometryStep.ParseXml(xml.GetAttribute("DirectionRatios")));
		}
		/// <summary>
		/// Same defaults as for points: an empty list gives the 2D direction (0, 0), two values a
		/// 2D direction and three a 3D one.
		/// </summary>
		private void setRatios(List<double> ratios)
		{
			mX = ratios.Count > 0 ? ratios[0] : 0;
			mY = ratios.Count > 1 ? ratios[1] : 0;
			mZ = ratios.Count > 2 ? ratios[2] : double.NaN;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Ratios are written through STEPnumber, whereas point coordinates go through
			// formatLength; the z ratio is left out for a 2D direction.
			return "(" + STEPnumber(mX) + "," + STEPnumber(mY) + (Is2D ? "" : "," + STEPnumber(mZ)) + ")";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			setRatios(ParserSTEP.StripListDouble(str, ref pos, len));
		}
		/// <summary>
		/// Compares unit vectors, so (2, 0, 0) and (1, 0, 0) are equivalent while opposite
		/// directions are not; a 2D and a 3D direction never are.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcDirection d = other as IfcDirection;
			if (d == null || Is2D != d.Is2D)
				return false;
			Vector3d v = Vector3d, v2 = d.Vector3d;
			v.Unitize();
			v2.Unitize();
			return (v - v2).Length < tol;
		}
	}
	/// <summary>
	/// A direction with a magnitude; the length of the vector comes only from Magnitude, since the
	/// orientation is unitized before scaling.
	/// </summary>
	[Serializable]
	public class IfcVector : IfcGeometricRepresentationItem
	{
		internal IfcDirection mOrientation = null;
		internal double mMagnitude = 1;
		public IfcDirection Orientation { get { return mOrientation; } set { mOrientation = value; } }
		public double Magnitude { get { return mMagnitude; } set { mMagnitude = value; } }
		/// <summary>
		/// Example: orientation (0, 3, 0) and magnitude 2 give (0, 2, 0); the orientation must be
		/// set.
		/// </summary>
		public Vector3d Vector3d { get { Vector3d v = mOrientation.Vector3d; v.Unitize(); return v * mMagnitude; } }

		internal IfcVector() : base() { }
		internal IfcVector(DatabaseIfc db, IfcVector v, DuplicateOptions options) : base(db, v, options) { Orientation = db.Factory.Duplicate(v.Orientation, options); mMagnitude = v.mMagnitude; }
		public IfcVector(IfcDirection orientation, double magnitude) : base(orientation.Database) { mOrientation = orientation; mMagnitude = magnitude; }
		/// <summary>
		/// Splits v into its length and unit direction; a zero vector gives magnitude 0.
		/// </summary>
		public IfcVector(DatabaseIfc db, Vector3d v) : base(db) { mMagnitude = v.Length; v.Unitize(); mOrientation = new IfcDirection(db, v); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Orientation", mOrientation, this, options);
			// A NaN magnitude is left out of JSON, matching the XML writer below.
			if (!double.IsNaN(mMagnitude))
				obj["Magnitude"] = mMagnitude;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mOrientation = mDatabase.ParseJsonObject<IfcDirection>(obj["Orientation"] as JObject);
			// The value extractDouble reads from the token replaces the default of 1.
			mMagnitude = extractDouble(obj["Magnitude"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Orientation", mOrientation, this, processed);
			if (!double.IsNaN(mMagnitude))
				xml.SetAttribute("Magnitude", ParserSTEP.DoubleToString(mMagnitude));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mOrientation = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "Orientation");
			// Without the attribute the magnitude keeps its current value, 1 for a new vector.
			if (xml.HasAttribute("Magnitude"))
				mMagnitude = ParserSTEP.ParseDouble(xml.GetAttribute("Magnitude"));
		}
		/// <summary>
		/// Both attributes are required in STEP: the orientation link is written without a $
		/// fallback.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mOrientation.StepId + "," + formatLength(mMagnitude); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mOrientation = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
			mMagnitude = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>
	/// Base of all placements: holds the location point and derives Transform and IsXYPlane from
	/// the Plane that each subclass builds.
	/// </summary>
	[Serializable]
	public abstract class IfcPlacement : IfcGeometricRepresentationItem
	{
		internal IfcPoint mLocation = null; // IfcCartesianPoint before IFC4X3
		/// <summary>
		/// Returns only a cartesian point; a distance expression held in mLocation reads as null
		/// here, and IfcAxis2PlacementLinear exposes it instead.
		/// </summary>
		public IfcCartesianPoint Location { get { return mLocation as IfcCartesianPoint; } set { mLocation = value; } }
		protected IfcPlacement() : base() { }
		protected IfcPlacement(DatabaseIfc db) : base(db) { }
		protected IfcPlacement(IfcPoint location) : base(location.Database) { mLocation = location; }
		protected IfcPlacement(DatabaseIfc db, IfcPlacement p, DuplicateOptions options) : base(db, p, options) { mLocation = db.Factory.Duplicate(p.mLocation, options); }
		/// <summary>
		/// The placement as the transform from the local system to the one it lies in.
		/// </summary>
		public Transform Transform() { Plane plane = Plane(); return Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, plane); }
		public abstract Plane Plane();
		/// <summary>
		/// Whether the placement is the world XY plane at the origin, within tol.
		/// </summary>
		public bool IsXYPlane(double tol) { Plane p = Plane(); return p.Origin.DistanceTo(Point3d.Origin) < tol && (p.XAxis - Vector3d.XAxis).Length < tol && (p.YAxis - Vector3d.YAxis).Length < tol; }
		/// <summary>
		/// Falls back to the origin when the location is missing or not a cartesian point, so
		/// Plane() still has an origin.
		/// </summary>
		internal Point3d LocationPoint { get { IfcCartesianPoint cp = mLocation as IfcCartesianPoint; return cp == null ? Point3d.Origin : cp.Location; } }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Location", mLocation, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mLocation = mDatabase.ParseJsonObject<IfcPoint>(obj["Location"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Location", mLocation, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mLocation = GeometryStep.ReadXml<IfcPoint>(mDatabase, xml, "Location");
		}
		/// <summary>
		/// The location is required; subclasses append their own attributes after this field.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mLocation.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mLocation = GeometryStep.Link<IfcPoint>(str, ref pos, len, dictionary);
		}
		/// <summary>
		/// Adds whatever the location yields, so a search through a placement reaches its point.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			if (mLocation != null)
				result.AddRange(mLocation.Extract<T>());
			return result;
		}
	}
	/// <summary>
	/// A point with an axis direction, used as the axis of a surface of revolution; an unset axis
	/// means world z.
	/// </summary>
	[Serializable]
	public class IfcAxis1Placement : IfcPlacement
	{
		internal IfcDirection mAxis = null;
		public IfcDirection Axis { get { return mAxis; } set { mAxis = value; } }
		/// <summary>
		/// Not unitized; AxisLine unitizes it.
		/// </summary>
		public Vector3d AxisVector { get { return mAxis == null ? Vector3d.ZAxis : mAxis.Vector3d; } }
		/// <summary>
		/// From the location a unit length along the axis.
		/// </summary>
		public Line AxisLine { get { Vector3d v = AxisVector; v.Unitize(); Point3d p = LocationPoint; return new Line(p, p + v); } }

		internal IfcAxis1Placement() : base() { }
		/// <summary>
		/// An unset axis stays unset in the duplicate.
		/// </summary>
		internal IfcAxis1Placement(DatabaseIfc db, IfcAxis1Placement p, DuplicateOptions options) : base(db, p, options) { if (p.mAxis != null) mAxis = db.Factory.Duplicate(p.mAxis, options); }
		public IfcAxis1Placement(IfcCartesianPoint location, IfcDirection axis) : base(location) { mAxis = axis; }
		/// <summary>
		/// The point records its number first, then the direction, then this placement, so
		/// addedEntities lists them in creation order.
		/// </summary>
		internal IfcAxis1Placement(DatabaseIfc db, Point3d location, Vector3d axis, List<int> addedEntities) : base(new IfcCartesianPoint(db, location, addedEntities))
		{
			mAxis = new IfcDirection(db, axis, addedEntities);
			addedEntities.Add(StepId);
		}
		/// <summary>
		/// Rhino chooses the x axis of a plane given only its normal.
		/// </summary>
		public override Plane Plane() { return new Plane(LocationPoint, AxisVector); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Axis", mAxis, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mAxis = mDatabase.ParseJsonObject<IfcDirection>(obj["Axis"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Axis", mAxis, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mAxis = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "Axis");
		}
		/// <summary>
		/// Location link then the axis link, $ when the axis is unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mAxis); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mAxis = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A 2D placement: a location and an optional reference direction for x, with y a quarter turn
	/// anticlockwise from it.
	/// </summary>
	[Serializable]
	public class IfcAxis2Placement2D : IfcPlacement, IfcAxis2Placement
	{
		internal IfcDirection mRefDirection = null;
		public IfcDirection RefDirection { get { return mRefDirection; } set { mRefDirection = value; } }

		internal IfcAxis2Placement2D() : base() { }
		internal IfcAxis2Placement2D(DatabaseIfc db, IfcAxis2Placement2D p, DuplicateOptions options) : base(db, p, options) { if (p.mRefDirection != null) mRefDirection = db.Factory.Duplicate(p.mRefDirection, options); }
		public IfcAxis2Placement2D(IfcCartesianPoint location) : base(location) { }
		/// <summary>
		/// A direction is stored only when it is longer than the database tolerance and not (1, 0)
		/// within 1e-9, so the default x axis is written as $. Example: (1, 0) or (0, 0) give no
		/// direction; (0, 1) gives one.
		/// </summary>
		public IfcAxis2Placement2D(DatabaseIfc db, Point2d location, Vector2d refDirection) : base(new IfcCartesianPoint(db, location))
		{
			if (refDirection.Length > db.Tolerance && (Math.Abs(refDirection.X - 1) > 1e-9 || Math.Abs(refDirection.Y) > 1e-9))
				mRefDirection = new IfcDirection(db, refDirection);
		}
		/// <summary>
		/// The point records its number before the placement.
		/// </summary>
		internal IfcAxis2Placement2D(DatabaseIfc db, Point2d location, List<int> addedEntities) : base(new IfcCartesianPoint(db, location, addedEntities)) { addedEntities.Add(StepId); }
		/// <summary>
		/// The instance numbers of the point, the direction (where one is written) and the
		/// placement are added to addedEntities.
		/// </summary>
		internal IfcAxis2Placement2D(DatabaseIfc db, Point2d location, Vector2d refDirection, List<int> addedEntities) : this(db, location, refDirection)
		{
			// The point and direction were made without the list, so their numbers are added here,
			// before the placement's own.
			addedEntities.Add(mLocation.StepId);
			if (mRefDirection != null)
				addedEntities.Add(mRefDirection.StepId);
			addedEntities.Add(StepId);
		}
		/// <summary>
		/// y is z cross x; example: reference (0, 1) gives x (0, 1, 0) and y (-1, 0, 0).
		/// </summary>
		public override Plane Plane()
		{
			Vector3d x = mRefDirection == null ? Vector3d.XAxis : mRefDirection.Vector3d;
			return new Plane(LocationPoint, x, Vector3d.CrossProduct(Vector3d.ZAxis, x));
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "RefDirection", mRefDirection, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRefDirection = mDatabase.ParseJsonObject<IfcDirection>(obj["RefDirection"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "RefDirection", mRefDirection, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mRefDirection = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "RefDirection");
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mRefDirection); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRefDirection = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A 3D placement: location, optional axis (z) and optional reference direction (x); Plane()
	/// resolves the defaults.
	/// </summary>
	[Serializable]
	public class IfcAxis2Placement3D : IfcPlacement, IfcAxis2Placement
	{
		internal IfcDirection mAxis = null, mRefDirection = null;
		public IfcDirection Axis { get { return mAxis; } set { mAxis = value; } }
		public IfcDirection RefDirection { get { return mRefDirection; } set { mRefDirection = value; } }

		internal IfcAxis2Placement3D() : base() { }
		internal IfcAxis2Placement3D(DatabaseIfc db, IfcAxis2Placement3D p, DuplicateOptions options) : base(db, p, options)
		{
			if (p.mAxis != null)
				mAxis = db.Factory.Duplicate(p.mAxis, options);
			if (p.mRefDirection != null)
				mRefDirection = db.Factory.Duplicate(p.mRefDirection, options);
		}
		public IfcAxis2Placement3D(IfcCartesianPoint location) : base(location) { }
		internal IfcAxis2Placement3D(DatabaseIfc db, Point3d location, List<int> addedEntities) : this(new IfcCartesianPoint(db, location, addedEntities)) { addedEntities.Add(StepId); }
		public IfcAxis2Placement3D(IfcCartesianPoint location, IfcDirection axis, IfcDirection refDirection) : base(location) { mAxis = axis; mRefDirection = refDirection; }
		/// <summary>
		/// Axis and reference direction are left unset where they are the defaults (z and x).
		/// </summary>
		public IfcAxis2Placement3D(DatabaseIfc db, Plane plane) : base(new IfcCartesianPoint(db, plane.Origin))
		{
			// Both directions are written as soon as either differs from its default by more than
			// 1e-9; a plane with world axes writes only its location.
			double tol = 1e-9;
			if ((plane.ZAxis - Vector3d.ZAxis).Length > tol || (plane.XAxis - Vector3d.XAxis).Length > tol)
			{
				mAxis = new IfcDirection(db, plane.ZAxis);
				mRefDirection = new IfcDirection(db, plane.XAxis);
			}
		}
		internal IfcAxis2Placement3D(DatabaseIfc db, Plane plane, List<int> addedEntities) : this(db, plane)
		{
			// The point and directions were made without the list, so their numbers are added here
			// before the placement's own.
			addedEntities.Add(mLocation.StepId);
			if (mAxis != null)
				addedEntities.Add(mAxis.StepId);
			if (mRefDirection != null)
				addedEntities.Add(mRefDirection.StepId);
			addedEntities.Add(StepId);
		}
		/// <summary>
		/// The x axis is the reference direction projected normal to the axis; without one it is
		/// the x axis of the system, or its y axis where the axis is along x.
		/// </summary>
		public override Plane Plane()
		{
			// Example: axis (0, 0, 2) and no reference: z becomes (0, 0, 1), x (1, 0, 0) and y (0,
			// 1, 0). With the axis along world x the default x would be parallel to it, so world y
			// is used instead.
			Vector3d z = mAxis == null ? Vector3d.ZAxis : mAxis.Vector3d;
			z.Unitize();
			Vector3d x = mRefDirection == null ? (z.IsParallelTo(Vector3d.XAxis) != 0 ? Vector3d.YAxis : Vector3d.XAxis) : mRefDirection.Vector3d;
			// Removes the part of x along z, so x is normal to z even when the stored reference is
			// not; example: reference (1, 0, 1) with z (0, 0, 1) gives (1, 0, 0).
			x = x - (x * z) * z;
			x.Unitize();
			return new Plane(LocationPoint, x, Vector3d.CrossProduct(z, x));
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Axis", mAxis, this, options);
			GeometryStep.SetJson(obj, "RefDirection", mRefDirection, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mAxis = mDatabase.ParseJsonObject<IfcDirection>(obj["Axis"] as JObject);
			mRefDirection = mDatabase.ParseJsonObject<IfcDirection>(obj["RefDirection"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Axis", mAxis, this, processed);
			GeometryStep.AppendXml(xml, "RefDirection", mRefDirection, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mAxis = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "Axis");
			mRefDirection = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "RefDirection");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Location, axis and reference direction; each unset direction is written as $.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mAxis) + "," + GeometryStep.Link(mRefDirection);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mAxis = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
			mRefDirection = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
		/// <summary>
		/// Compares the resolved planes, so a placement with unset directions matches one that
		/// states the world axes explicitly.
		/// </summary>
		internal override bool IsEquivalentTo(BaseClassIfc other, double tol)
		{
			IfcAxis2Placement3D p = other as IfcAxis2Placement3D;
			if (p == null)
				return false;
			Plane a = Plane(), b = p.Plane();
			return a.Origin.DistanceTo(b.Origin) < tol && (a.XAxis - b.XAxis).Length < tol && (a.ZAxis - b.ZAxis).Length < tol;
		}
	}
	/// <summary>
	/// IFC4X3: a placement at a distance along a curve.
	/// </summary>
	[Serializable]
	public class IfcAxis2PlacementLinear : IfcPlacement
	{
		/// <summary>
		/// An IFC4X3 placement along a curve; its location is a distance expression, and its axis
		/// and reference direction are stored and serialized.
		/// </summary>
		internal IfcDirection mAxis = null, mRefDirection = null;
		public IfcDirection Axis { get { return mAxis; } set { mAxis = value; } }
		public IfcDirection RefDirection { get { return mRefDirection; } set { mRefDirection = value; } }
		/// <summary>
		/// Hides the base property so the location reads as a distance expression; a cartesian
		/// point held here reads as null.
		/// </summary>
		public new IfcPointByDistanceExpression Location { get { return mLocation as IfcPointByDistanceExpression; } set { mLocation = value; } }

		internal IfcAxis2PlacementLinear() : base() { }
		internal IfcAxis2PlacementLinear(DatabaseIfc db, IfcAxis2PlacementLinear p, DuplicateOptions options) : base(db, p, options)
		{
			if (p.mAxis != null)
				mAxis = db.Factory.Duplicate(p.mAxis, options);
			if (p.mRefDirection != null)
				mRefDirection = db.Factory.Duplicate(p.mRefDirection, options);
		}
		public IfcAxis2PlacementLinear(IfcPointByDistanceExpression location) : base(location) { }
		/// <summary>
		/// Gives the world XY plane; the frame along the curve comes from GetPlane, which needs
		/// generation options.
		/// </summary>
		public override Plane Plane() { return Rhino.Geometry.Plane.WorldXY; }
		/// <summary>
		/// An unset plane without a distance expression; otherwise the plane of the expression on
		/// its basis curve.
		/// </summary>
		internal Plane GetPlane(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return Location == null ? Rhino.Geometry.Plane.Unset : Location.GetPlane(options, cache); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Axis", mAxis, this, options);
			GeometryStep.SetJson(obj, "RefDirection", mRefDirection, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mAxis = mDatabase.ParseJsonObject<IfcDirection>(obj["Axis"] as JObject);
			mRefDirection = mDatabase.ParseJsonObject<IfcDirection>(obj["RefDirection"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Axis", mAxis, this, processed);
			GeometryStep.AppendXml(xml, "RefDirection", mRefDirection, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mAxis = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "Axis");
			mRefDirection = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "RefDirection");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4X3.
			if (release < ReleaseVersion.IFC4X3)
				return null;
			return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mAxis) + "," + GeometryStep.Link(mRefDirection);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mAxis = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
			mRefDirection = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>
	/// Operators share Axis1, Axis2, LocalOrigin and an optional Scale; each builds its Rhino
	/// transform through compose, and the subclasses add a third axis or separate scales.
	/// </summary>
	[Serializable]
	public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem
	{
		internal IfcDirection mAxis1 = null, mAxis2 = null;
		internal IfcCartesianPoint mLocalOrigin = null;
		/// <summary>
		/// NaN means unset; Scale reads it as 1.
		/// </summary>
		internal double mScale = double.NaN;
		public IfcDirection Axis1 { get { return mAxis1; } set { mAxis1 = value; } }
		public IfcDirection Axis2 { get { return mAxis2; } set { mAxis2 = value; } }
		public IfcCartesianPoint LocalOrigin { get { return mLocalOrigin; } set { mLocalOrigin = value; } }
		public double Scale { get { return double.IsNaN(mScale) ? 1 : mScale; } set { mScale = value; } }

		protected IfcCartesianTransformationOperator() : base() { }
		protected IfcCartesianTransformationOperator(IfcCartesianPoint localOrigin) : base(localOrigin.Database) { mLocalOrigin = localOrigin; }
		/// <summary>
		/// Each unset axis stays unset in the duplicate; the scale is copied, NaN included.
		/// </summary>
		protected IfcCartesianTransformationOperator(DatabaseIfc db, IfcCartesianTransformationOperator o, DuplicateOptions options) : base(db, o, options)
		{
			if (o.mAxis1 != null)
				mAxis1 = db.Factory.Duplicate(o.mAxis1, options);
			if (o.mAxis2 != null)
				mAxis2 = db.Factory.Duplicate(o.mAxis2, options);
			mLocalOrigin = db.Factory.Duplicate(o.mLocalOrigin, options);
			mScale = o.mScale;
		}
		/// <summary>
		/// The operator as a transform: the normalised axes as columns, scaled, then the origin.
		/// </summary>
		public virtual Transform Transform()
		{
			// The third axis is the cross product of the first two. Example: all unset gives the
			// world axes, scale 1 and a translation to the origin point.
			Vector3d x = mAxis1 == null ? Vector3d.XAxis : mAxis1.Vector3d, y = mAxis2 == null ? Vector3d.YAxis : mAxis2.Vector3d, z = Vector3d.CrossProduct(x, y);
			Point3d o = mLocalOrigin == null ? Point3d.Origin : mLocalOrigin.Location;
			return compose(x, y, z, o, Scale, Scale, Scale);
		}
		/// <summary>
		/// Columns of the 3×3 part are the unit axes times their scales, and the last column is the
		/// origin. Example: x (2, 0, 0), y (0, 1, 0), z (0, 0, 1), origin (1, 2, 3), scales 3: M00,
		/// M11 and M22 are 3 and the translation is (1, 2, 3).
		/// </summary>
		protected static Transform compose(Vector3d x, Vector3d y, Vector3d z, Point3d o, double s1, double s2, double s3)
		{
			x.Unitize();
			y.Unitize();
			z.Unitize();
			// Starting from the identity keeps the bottom row at 0 0 0 1.
			Transform t = Rhino.Geometry.Transform.Identity;
			t.M00 = x.X * s1; t.M01 = y.X * s2; t.M02 = z.X * s3; t.M03 = o.X;
			t.M10 = x.Y * s1; t.M11 = y.Y * s2; t.M12 = z.Y * s3; t.M13 = o.Y;
			t.M20 = x.Z * s1; t.M21 = y.Z * s2; t.M22 = z.Z * s3; t.M23 = o.Z;
			return t;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Axis1", mAxis1, this, options);
			GeometryStep.SetJson(obj, "Axis2", mAxis2, this, options);
			GeometryStep.SetJson(obj, "LocalOrigin", mLocalOrigin, this, options);
			if (!double.IsNaN(mScale))
				obj["Scale"] = mScale;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mAxis1 = mDatabase.ParseJsonObject<IfcDirection>(obj["Axis1"] as JObject);
			mAxis2 = mDatabase.ParseJsonObject<IfcDirection>(obj["Axis2"] as JObject);
			mLocalOrigin = mDatabase.ParseJsonObject<IfcCartesianPoint>(obj["LocalOrigin"] as JObject);
			mScale = extractDouble(obj["Scale"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Axis1", mAxis1, this, processed);
			GeometryStep.AppendXml(xml, "Axis2", mAxis2, this, processed);
			GeometryStep.AppendXml(xml, "LocalOrigin", mLocalOrigin, this, processed);
			if (!double.IsNaN(mScale))
				xml.SetAttribute("Scale", ParserSTEP.DoubleToString(mScale));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mAxis1 = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "Axis1");
			mAxis2 = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "Axis2");
			mLocalOrigin = GeometryStep.ReadXml<IfcCartesianPoint>(mDatabase, xml, "LocalOrigin");
			if (xml.HasAttribute("Scale"))
				mScale = ParserSTEP.ParseDouble(xml.GetAttribute("Scale"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The local origin is required; the scale is passed to DoubleOptionalToString as
			// stored, NaN when unset.
			return GeometryStep.Link(mAxis1) + "," + GeometryStep.Link(mAxis2) + ",#" + mLocalOrigin.StepId + "," + ParserSTEP.DoubleOptionalToString(mScale);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mAxis1 = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
			mAxis2 = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
			mLocalOrigin = GeometryStep.Link<IfcCartesianPoint>(str, ref pos, len, dictionary);
			// Reads in the order written: the two axis links, the origin link, then the scale.
			mScale = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// The 2D operator; it inherits the base transform and serializers unchanged.
	/// </summary>
	[Serializable]
	public class IfcCartesianTransformationOperator2D : IfcCartesianTransformationOperator
	{
		internal IfcCartesianTransformationOperator2D() : base() { }
		internal IfcCartesianTransformationOperator2D(DatabaseIfc db, IfcCartesianTransformationOperator2D o, DuplicateOptions options) : base(db, o, options) { }
		public IfcCartesianTransformationOperator2D(IfcCartesianPoint localOrigin) : base(localOrigin) { }
		/// <summary>
		/// The mirror in the line (in the xy plane), without scale.
		/// </summary>
		internal static IfcCartesianTransformationOperator2D NoScale(DatabaseIfc db, Line line, List<int> addedEntities)
		{
			// n is the unit normal of the line in plan; the matrix is I − 2nnᵀ and the origin
			// 2(p·n)n. Example: the line x = 1 (from (1, 0) along (0, 1)) gives n (−1, 0), offset
			// −2, origin (2, 0), Axis1 (−1, 0) and Axis2 (0, 1), so (x, y) maps to (2 − x, y).
			Vector2d d = new Vector2d(line.Direction.X, line.Direction.Y), n = new Vector2d(-d.Y, d.X);
			n.Unitize();
			double offset = 2 * (line.From.X * n.X + line.From.Y * n.Y);
			IfcCartesianTransformationOperator2D result = new IfcCartesianTransformationOperator2D(new IfcCartesianPoint(db, new Point2d(offset * n.X, offset * n.Y), addedEntities));
			result.mAxis1 = new IfcDirection(db, new Vector2d(1 - 2 * n.X * n.X, -2 * n.X * n.Y), addedEntities);
			result.mAxis2 = new IfcDirection(db, new Vector2d(-2 * n.X * n.Y, 1 - 2 * n.Y * n.Y), addedEntities);
			// The origin and both directions recorded their numbers when made; the operator's
			// comes last.
			addedEntities.Add(result.StepId);
			return result;
		}
	}
	/// <summary>
	/// A 2D operator with a second scale for its y axis.
	/// </summary>
	[Serializable]
	public class IfcCartesianTransformationOperator2DnonUniform : IfcCartesianTransformationOperator2D
	{
		/// <summary>
		/// NaN falls back to Scale.
		/// </summary>
		internal double mScale2 = double.NaN;
		public double Scale2 { get { return double.IsNaN(mScale2) ? Scale : mScale2; } set { mScale2 = value; } }
		internal IfcCartesianTransformationOperator2DnonUniform() : base() { }
		internal IfcCartesianTransformationOperator2DnonUniform(DatabaseIfc db, IfcCartesianTransformationOperator2DnonUniform o, DuplicateOptions options) : base(db, o, options) { mScale2 = o.mScale2; }
		/// <summary>
		/// World z with scale 1 is used as the third axis, as the operator is two dimensional.
		/// Example: Scale 2 and Scale2 3 scale x by 2 and y by 3.
		/// </summary>
		public override Transform Transform()
		{
			Vector3d x = mAxis1 == null ? Vector3d.XAxis : mAxis1.Vector3d, y = mAxis2 == null ? Vector3d.YAxis : mAxis2.Vector3d;
			return compose(x, y, Vector3d.ZAxis, mLocalOrigin == null ? Point3d.Origin : mLocalOrigin.Location, Scale, Scale2, 1);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mScale2))
				obj["Scale2"] = mScale2;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mScale2 = extractDouble(obj["Scale2"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mScale2))
				xml.SetAttribute("Scale2", ParserSTEP.DoubleToString(mScale2));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Scale2"))
				mScale2 = ParserSTEP.ParseDouble(xml.GetAttribute("Scale2"));
		}
		/// <summary>
		/// Scale2 follows the base attributes, NaN when unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleOptionalToString(mScale2); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mScale2 = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// The 3D operator: adds a third axis, and gives its scales through scale2 and scale3 so the
	/// non-uniform subclass can change them.
	/// </summary>
	[Serializable]
	public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator
	{
		internal IfcDirection mAxis3 = null;
		public IfcDirection Axis3 { get { return mAxis3; } set { mAxis3 = value; } }

		internal IfcCartesianTransformationOperator3D() : base() { }
		internal IfcCartesianTransformationOperator3D(DatabaseIfc db, IfcCartesianTransformationOperator3D o, DuplicateOptions options) : base(db, o, options) { if (o.mAxis3 != null) mAxis3 = db.Factory.Duplicate(o.mAxis3, options); }
		public IfcCartesianTransformationOperator3D(IfcCartesianPoint localOrigin) : base(localOrigin) { }
		/// <summary>
		/// Origin at (0, 0, 0) as a 3D point with axes and scale unset: the identity.
		/// </summary>
		public IfcCartesianTransformationOperator3D(DatabaseIfc db) : base(new IfcCartesianPoint(db, 0, 0, 0)) { }
		/// <summary>
		/// The plane of the operator: at its origin, along its first and second axes (x and y
		/// where they are unset).
		/// </summary>
		internal Plane getPlane() { return new Plane(mLocalOrigin == null ? Point3d.Origin : mLocalOrigin.Location, mAxis1 == null ? Vector3d.XAxis : mAxis1.Vector3d, mAxis2 == null ? Vector3d.YAxis : mAxis2.Vector3d); }
		/// <summary>
		/// The operator of a transform without shear: axes and a uniform scale are taken from its
		/// columns, and left unset where they are the defaults.
		/// </summary>
		internal static IfcCartesianTransformationOperator3D construct(DatabaseIfc db, Transform t, List<int> addedEntities)
		{
			// The columns of the upper 3×3 part; their lengths are the scales along each axis.
			Vector3d x = new Vector3d(t.M00, t.M10, t.M20), y = new Vector3d(t.M01, t.M11, t.M21), z = new Vector3d(t.M02, t.M12, t.M22);
			double sx = x.Length, sy = y.Length, sz = z.Length, tol = 1e-9;
			IfcCartesianPoint origin = new IfcCartesianPoint(db, new Point3d(t.M03, t.M13, t.M23), addedEntities);
			// Lengths that differ by more than 1e-9 give a non-uniform operator carrying sy and sz
			// as Scale2 and Scale3, with sx as Scale. Example: a uniform scale by 2 gives a plain
			// operator with Scale 2; scales (1, 2, 3) give a non-uniform one.
			IfcCartesianTransformationOperator3D result = (Math.Abs(sx - sy) > tol || Math.Abs(sx - sz) > tol) ? new IfcCartesianTransformationOperator3DnonUniform(origin) { mScale2 = sy, mScale3 = sz } : new IfcCartesianTransformationOperator3D(origin);
			// A scale of 1 is left unset (NaN), which Scale reads as 1.
			if (Math.Abs(sx - 1) > tol)
				result.mScale = sx;
			// Unit axes are compared with the world axes, so axes equal to the defaults are not
			// written.
			x.Unitize();
			y.Unitize();
			z.Unitize();
			if ((x - Vector3d.XAxis).Length > tol)
				result.mAxis1 = new IfcDirection(db, x, addedEntities);
			if ((y - Vector3d.YAxis).Length > tol)
				result.mAxis2 = new IfcDirection(db, y, addedEntities);
			if ((z - Vector3d.ZAxis).Length > tol)
				result.mAxis3 = new IfcDirection(db, z, addedEntities);
			// Order in addedEntities: the origin, each direction that was set, then the operator.
			addedEntities.Add(result.StepId);
			return result;
		}
		/// <summary>
		/// The mirror in the plane.
		/// </summary>
		internal static IfcCartesianTransformationOperator3D XY(DatabaseIfc db, Plane plane, List<int> addedEntities)
		{
			// Builds the reflection matrix I − 2nnᵀ with offset 2(o·n)n and lets construct split
			// it into axes. Example: the world XY plane raised to height 1 gives n (0, 0, 1),
			// offset 2, a z column (0, 0, −1) stored as Axis3, and the origin (0, 0, 2).
			Vector3d n = plane.ZAxis;
			n.Unitize();
			double offset = 2 * (new Vector3d(plane.Origin) * n);
			Transform t = Rhino.Geometry.Transform.Identity;
			t.M00 = 1 - 2 * n.X * n.X; t.M01 = -2 * n.X * n.Y; t.M02 = -2 * n.X * n.Z; t.M03 = offset * n.X;
			t.M10 = -2 * n.Y * n.X; t.M11 = 1 - 2 * n.Y * n.Y; t.M12 = -2 * n.Y * n.Z; t.M13 = offset * n.Y;
			t.M20 = -2 * n.Z * n.X; t.M21 = -2 * n.Z * n.Y; t.M22 = 1 - 2 * n.Z * n.Z; t.M23 = offset * n.Z;
			return construct(db, t, addedEntities);
		}
		/// <summary>
		/// The rotation by the angle (radians) about the normal of the plane at its origin.
		/// </summary>
		internal static IfcCartesianTransformationOperator3D XY(DatabaseIfc db, Plane plane, double angle, List<int> addedEntities) { return construct(db, Rhino.Geometry.Transform.Rotation(angle, plane.ZAxis, plane.Origin), addedEntities); }
		/// <summary>
		/// The transform of the source plane onto the target plane.
		/// </summary>
		internal static IfcCartesianTransformationOperator3D ZXPlanes(DatabaseIfc db, Plane source, Plane target, List<int> addedEntities) { return construct(db, Rhino.Geometry.Transform.PlaneToPlane(source, target), addedEntities); }
		/// <summary>
		/// Unset axes default to the world axes; the third axis is stored, not derived from the
		/// first two.
		/// </summary>
		public override Transform Transform()
		{
			Vector3d x = mAxis1 == null ? Vector3d.XAxis : mAxis1.Vector3d, y = mAxis2 == null ? Vector3d.YAxis : mAxis2.Vector3d, z = mAxis3 == null ? Vector3d.ZAxis : mAxis3.Vector3d;
			return compose(x, y, z, mLocalOrigin == null ? Point3d.Origin : mLocalOrigin.Location, Scale, scale2(), scale3());
		}
		/// <summary>
		/// The plain 3D operator scales uniformly; the non-uniform subclass overrides these with
		/// its own values.
		/// </summary>
		protected virtual double scale2() { return Scale; }
		protected virtual double scale3() { return Scale; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Axis3", mAxis3, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mAxis3 = mDatabase.ParseJsonObject<IfcDirection>(obj["Axis3"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Axis3", mAxis3, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mAxis3 = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "Axis3");
		}
		/// <summary>
		/// Axis3 follows the base attributes, $ when unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + GeometryStep.Link(mAxis3); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mAxis3 = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A 3D operator with separate scales for its second and third axes.
	/// </summary>
	[Serializable]
	public class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
	{
		internal double mScale2 = double.NaN, mScale3 = double.NaN;
		/// <summary>
		/// NaN falls back to Scale, the same rule scale2() and scale3() apply when building the
		/// transform.
		/// </summary>
		public new double Scale2 { get { return double.IsNaN(mScale2) ? Scale : mScale2; } set { mScale2 = value; } }
		public new double Scale3 { get { return double.IsNaN(mScale3) ? Scale : mScale3; } set { mScale3 = value; } }

		internal IfcCartesianTransformationOperator3DnonUniform() : base() { }
		internal IfcCartesianTransformationOperator3DnonUniform(DatabaseIfc db, IfcCartesianTransformationOperator3DnonUniform o, DuplicateOptions options) : base(db, o, options) { mScale2 = o.mScale2; mScale3 = o.mScale3; }
		public IfcCartesianTransformationOperator3DnonUniform(IfcCartesianPoint localOrigin) : base(localOrigin) { }
		protected override double scale2() { return double.IsNaN(mScale2) ? Scale : mScale2; }
		protected override double scale3() { return double.IsNaN(mScale3) ? Scale : mScale3; }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mScale2))
				obj["Scale2"] = mScale2;
			if (!double.IsNaN(mScale3))
				obj["Scale3"] = mScale3;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mScale2 = extractDouble(obj["Scale2"]);
			mScale3 = extractDouble(obj["Scale3"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mScale2))
				xml.SetAttribute("Scale2", ParserSTEP.DoubleToString(mScale2));
			if (!double.IsNaN(mScale3))
				xml.SetAttribute("Scale3", ParserSTEP.DoubleToString(mScale3));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Scale2"))
				mScale2 = ParserSTEP.ParseDouble(xml.GetAttribute("Scale2"));
			if (xml.HasAttribute("Scale3"))
				mScale3 = ParserSTEP.ParseDouble(xml.GetAttribute("Scale3"));
		}
		/// <summary>
		/// Scale2 then Scale3 follow the 3D attributes, each passed as stored.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleOptionalToString(mScale2) + "," + ParserSTEP.DoubleOptionalToString(mScale3); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mScale2 = ParserSTEP.StripDouble(str, ref pos, len);
			// Read in the order written, after the 3D operator's Axis3.
			mScale3 = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
}
namespace ZenviNia.Ifc
{
	/// <summary>
	/// Either measure exposes a plain number; IfcCurveSegment's second constructor reads Measure
	/// from both.
	/// </summary>
	public interface IfcCurveMeasureSelect { double Measure { get; } } // IfcLengthMeasure, IfcParameterValue
	public interface IfcSegmentIndexSelect { List<int> Indices { get; } } // IfcLineIndex, IfcArcIndex
	/// <summary>
	/// Indices are one-based into the point list; IfcIndexedPolyCurve.GetCurve subtracts one from
	/// each.
	/// </summary>
	[Serializable]
	public class IfcLineIndex : IfcSegmentIndexSelect
	{
		private List<int> mIndices = new List<int>();
		public List<int> Indices { get { return mIndices; } }
		public IfcLineIndex(IEnumerable<int> indices) { mIndices.AddRange(indices); }
		/// <summary>
		/// Gives the typed STEP value that IfcIndexedPolyCurve joins into its segment list;
		/// example: 1, 2, 3 give IFCLINEINDEX((1,2,3)).
		/// </summary>
		public override string ToString() { return "IFCLINEINDEX((" + string.Join(",", mIndices) + "))"; }
	}
	[Serializable]
	public class IfcArcIndex : IfcSegmentIndexSelect
	{
		private List<int> mIndices = new List<int>();
		public List<int> Indices { get { return mIndices; } }
		/// <summary>
		/// Three indices: the start, a point on the arc and the end, as GetCurve builds a
		/// three-point arc from them.
		/// </summary>
		public IfcArcIndex(int a, int b, int c) { mIndices.AddRange(new int[] { a, b, c }); }
		public override string ToString() { return "IFCARCINDEX((" + string.Join(",", mIndices) + "))"; }
	}
	/// <summary>
	/// A trimming point: a cartesian point, a parameter value, or both.
	/// </summary>
	[Serializable]
	public class IfcTrimmingSelect
	{
		/// <summary>
		/// NaN means the trim has no parameter.
		/// </summary>
		internal double mParameterValue = double.NaN;
		internal IfcCartesianPoint mCartesianPoint = null;
		public double ParameterValue { get { return mParameterValue; } set { mParameterValue = value; } }
		public IfcCartesianPoint CartesianPoint { get { return mCartesianPoint; } set { mCartesianPoint = value; } }
		public IfcTrimmingSelect() { }
		public IfcTrimmingSelect(double parameterValue) { mParameterValue = parameterValue; }
		public IfcTrimmingSelect(IfcCartesianPoint point) { mCartesianPoint = point; }
		public IfcTrimmingSelect(double parameterValue, IfcCartesianPoint point) { mParameterValue = parameterValue; mCartesianPoint = point; }
		/// <summary>
		/// The point first, then the parameter as a typed IFCPARAMETERVALUE; example: point #12 and
		/// 1.5 give (#12,IFCPARAMETERVALUE(1.5)) with the number as DoubleToString formats it; a
		/// trim with neither gives ().
		/// </summary>
		internal string STEPString(ReleaseVersion release)
		{
			List<string> members = new List<string>();
			if (mCartesianPoint != null)
				members.Add("#" + mCartesianPoint.StepId);
			if (!double.IsNaN(mParameterValue))
				members.Add("IFCPARAMETERVALUE(" + ParserSTEP.DoubleToString(mParameterValue) + ")");
			return "(" + string.Join(",", members) + ")";
		}
		/// <summary>
		/// An unset point and a NaN parameter add no properties, giving an empty object.
		/// </summary>
		internal JObject getJson(BaseClassIfc host, BaseClassIfc.SetJsonOptions options)
		{
			JObject obj = new JObject();
			GeometryStep.SetJson(obj, "CartesianPoint", mCartesianPoint, host, options);
			if (!double.IsNaN(mParameterValue))
				obj["ParameterValue"] = mParameterValue;
			return obj;
		}
		/// <summary>
		/// A null object gives a trim with neither a point nor a parameter.
		/// </summary>
		internal static IfcTrimmingSelect ParseJson(DatabaseIfc db, JObject obj)
		{
			IfcTrimmingSelect result = new IfcTrimmingSelect();
			if (obj != null)
			{
				result.mCartesianPoint = db.ParseJsonObject<IfcCartesianPoint>(obj["CartesianPoint"] as JObject);
				result.mParameterValue = BaseClassIfc.extractDouble(obj["ParameterValue"]);
			}
			return result;
		}
		/// <summary>
		/// The element takes the namespace of the host's database, or the default namespace when
		/// the host has none.
		/// </summary>
		internal XmlElement WriteXml(XmlDocument doc, string name, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			XmlElement element = doc.CreateElement(name, host.Database == null ? DatabaseIfc.mDefaultXmlNamespace : host.Database.mXmlNamespace);
			GeometryStep.AppendXml(element, "CartesianPoint", mCartesianPoint, host, processed);
			if (!double.IsNaN(mParameterValue))
				element.SetAttribute("ParameterValue", ParserSTEP.DoubleToString(mParameterValue));
			return element;
		}
		/// <summary>
		/// A missing element gives an empty trim.
		/// </summary>
		internal static IfcTrimmingSelect ReadXml(DatabaseIfc db, XmlElement xml)
		{
			IfcTrimmingSelect result = new IfcTrimmingSelect();
			if (xml != null)
			{
				result.mCartesianPoint = GeometryStep.ReadXml<IfcCartesianPoint>(db, xml, "CartesianPoint");
				if (xml.HasAttribute("ParameterValue"))
					result.mParameterValue = ParserSTEP.ParseDouble(xml.GetAttribute("ParameterValue"));
			}
			return result;
		}
		/// <summary>
		/// Each member is either a link (#n), taken as the point, or a typed value whose text
		/// between the first '(' and the last character is parsed as the parameter; a bare number
		/// is parsed whole. Example: IFCPARAMETERVALUE(0.5) gives 0.5. A link to an unknown id or a
		/// non-point gives a null point.
		/// </summary>
		internal static IfcTrimmingSelect Parse(string field, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			IfcTrimmingSelect result = new IfcTrimmingSelect();
			foreach (string member in ParserSTEP.SplitList(field))
			{
				if (member.StartsWith("#"))
				{
					BaseClassIfc b = null;
					dictionary.TryGetValue(ParserSTEP.ParseLink(member), out b);
					result.mCartesianPoint = b as IfcCartesianPoint;
				}
				else
				{
					int i = member.IndexOf('(');
					string value = i < 0 ? member : member.Substring(i + 1, member.Length - i - 2);
					result.mParameterValue = ParserSTEP.ParseDouble(value);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Base of all curves: GetCurve is the hook subclasses override to give Rhino geometry, and the
	/// other members build on it.
	/// </summary>
	[Serializable]
	public abstract class IfcCurve : IfcGeometricRepresentationItem, IfcGeometricSetSelect
	{
		protected IfcCurve() : base() { }
		protected IfcCurve(DatabaseIfc db) : base(db) { }
		protected IfcCurve(DatabaseIfc db, IfcCurve c, DuplicateOptions options) : base(db, c, options) { }
		/// <summary>
		/// The curve as Rhino geometry; null where it has none.
		/// </summary>
		internal virtual Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		/// <summary>
		/// The interval of the curve's own parameter over its extent: its length, where the curve
		/// is parametrized by length; Interval.Unset where it has no extent.
		/// </summary>
		internal virtual Interval parameterIn()
		{
			// Generates the curve without a cache; example: a line curve of length 10 gives [0,
			// 10].
			Curve curve = GetCurve(new GeometryGenerateOptions(mDatabase), null);
			return curve == null ? Interval.Unset : new Interval(0, curve.GetLength());
		}
		/// <summary>
		/// The part of the curve between two of its parameters.
		/// </summary>
		internal Curve GetCurve(double start, double end, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// start and end are parameters of the Rhino curve; Trim gives null when it can not cut
			// between them.
			Curve c = GetCurve(options, cache);
			if (c == null)
				return null;
			return c.Trim(start, end);
		}
		/// <summary>
		/// The curve as Rhino geometry, at the tolerances of its database; null where it has none.
		/// </summary>
		public Curve Curve() { return GetCurve(new GeometryGenerateOptions(mDatabase), null); }
	}
	/// <summary>
	/// Curves with ends; convertToIFCCurve turns Rhino curves into the bounded IFC curve that fits
	/// them best.
	/// </summary>
	[Serializable]
	public abstract class IfcBoundedCurve : IfcCurve
	{
		protected IfcBoundedCurve() : base() { }
		protected IfcBoundedCurve(DatabaseIfc db) : base(db) { }
		protected IfcBoundedCurve(DatabaseIfc db, IfcBoundedCurve c, DuplicateOptions options) : base(db, c, options) { }
		/// <summary>
		/// A Rhino curve as a bounded curve: a polyline, a trimmed circle for an arc, a composite
		/// curve of the segments of a polycurve, a B-spline curve from IFC4 (before, a polyline
		/// through points on it); with treatAs2D in two dimensional coordinates (the arc a trimmed
		/// circle in plan, running against its sense when it turns clockwise). The ids of the new
		/// entities are added to addedEntities.
		/// </summary>
		internal static IfcBoundedCurve convertToIFCCurve(DatabaseIfc db, Curve curve, ConvertCurveOptions options, List<int> addedEntities)
		{
			if (curve == null)
				return null;
			Polyline polyline;
			Arc arc;
			PolyCurve polyCurve = curve as PolyCurve;
			NurbsCurve nurbs = curve as NurbsCurve;
			// Polycurves are handled before TryGetPolyline, which could otherwise take a polycurve
			// made of lines as one polyline and lose its segments.
			if (polyCurve != null)
			{
				List<IfcSegment> segments = new List<IfcSegment>();
				for (int i = 0; i < polyCurve.SegmentCount; i++)
				{
					// A segment that does not convert gives null for the whole curve; entities
					// made for earlier segments stay recorded in addedEntities.
					IfcBoundedCurve c = convertToIFCCurve(db, polyCurve.SegmentCurve(i), options, addedEntities);
					if (c == null)
						return null;
					// Segments are joined as continuous and in their own sense.
					IfcCompositeCurveSegment segment = new IfcCompositeCurveSegment(IfcTransitionCode.CONTINUOUS, true, c);
					addedEntities.Add(segment.StepId);
					segments.Add(segment);
				}
				// A polycurve with no segments gives null.
				if (segments.Count == 0)
					return null;
				IfcCompositeCurve composite = new IfcCompositeCurve(segments);
				addedEntities.Add(composite.StepId);
				return composite;
			}
			// The polyline's points are made 3D and flatten turns them 2D when treatAs2D is set.
			if (curve.TryGetPolyline(out polyline))
				return flatten(new IfcPolyline(db, polyline, addedEntities), options);
			if (curve.TryGetArc(out arc, options.Tolerance))
			{
				if (options.treatAs2D)
				{
					// The arc turns anticlockwise in plan when its normal points up; otherwise its
					// angles are taken as 2π minus the arc's own, and the trimmed curve's sense
					// agreement is false.
					bool sense = arc.Plane.ZAxis.Z > 0;
					// Angles are divided by the database's plane angle unit in radians, with 1
					// used when ScaleAngle is zero or negative; example: if ScaleAngle is π/180,
					// an angle of π/2 is written as 90.
					double angleScale = db.ScaleAngle() <= 0 ? 1 : db.ScaleAngle();
					IfcCircle circle2D = new IfcCircle(new IfcAxis2Placement2D(db, new Point2d(arc.Center.X, arc.Center.Y), new Vector2d(arc.Plane.XAxis.X, arc.Plane.XAxis.Y)), arc.Radius);
					IfcTrimmingSelect start = new IfcTrimmingSelect((sense ? arc.StartAngle : 2 * Math.PI - arc.StartAngle) / angleScale, new IfcCartesianPoint(db, arc.StartPoint.X, arc.StartPoint.Y));
					IfcTrimmingSelect end = new IfcTrimmingSelect((sense ? arc.AngleDomain.Max : 2 * Math.PI - arc.AngleDomain.Max) / angleScale, new IfcCartesianPoint(db, arc.EndPoint.X, arc.EndPoint.Y));
					// Both trims carry a parameter and a 2D end point, with the parameter
					// preferred.
					IfcTrimmedCurve trimmed2D = new IfcTrimmedCurve(circle2D, start, end, sense, IfcTrimmingPreference.PARAMETER);
					IfcAxis2Placement2D position2D = circle2D.Position as IfcAxis2Placement2D;
					// The placement's point and direction were made without the list, so all new
					// entities are collected here; a null reference direction (the default x) is
					// filtered out.
					addedEntities.AddRange(new BaseClassIfc[] { position2D.Location, position2D.RefDirection, position2D, circle2D, start.CartesianPoint, end.CartesianPoint, trimmed2D }.Where(x => x != null).Select(x => x.StepId));
					return trimmed2D;
				}
				// 3D arcs go through IfcTrimmedCurve's arc constructor with sense agreement, which
				// makes its own circle, placement and end points.
				IfcTrimmedCurve trimmed = new IfcTrimmedCurve(db, arc, true);
				IfcCircle circle = trimmed.BasisCurve as IfcCircle;
				IfcAxis2Placement3D position = circle.Position as IfcAxis2Placement3D;
				addedEntities.AddRange(new BaseClassIfc[] { position.Location, position.Axis, position.RefDirection, position, circle, trimmed.Trim1.CartesianPoint, trimmed.Trim2.CartesianPoint, trimmed }.Where(x => x != null).Select(x => x.StepId));
				return trimmed;
			}
			// B-spline curves exist from IFC4 only; earlier releases fall through to sampling
			// below.
			if (nurbs != null && db.Release >= ReleaseVersion.IFC4)
			{
				List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
				for (int i = 0; i < nurbs.Points.Count; i++)
					points.Add(new IfcCartesianPoint(db, nurbs.Points[i].Location, addedEntities));
				List<double> knots = new List<double>();
				List<int> multiplicities = new List<int>();
				// Collapses consecutive Rhino knots equal within 1e-12 into distinct values with
				// multiplicities. Example: a cubic Bézier has Rhino knots 0,0,0,1,1,1, giving
				// knots (0, 1) and multiplicities (3, 3), which become (4, 4) below.
				for (int i = 0; i < nurbs.Knots.Count; i++)
				{
					if (knots.Count > 0 && Math.Abs(knots[knots.Count - 1] - nurbs.Knots[i]) < 1e-12)
						multiplicities[multiplicities.Count - 1]++;
					else
					{
						knots.Add(nurbs.Knots[i]);
						multiplicities.Add(1);
					}
				}
				// The full knot vector has one more knot at each end than Rhino's.
				multiplicities[0]++;
				// Together with the line above, adds the first and last knot of the full vector.
				multiplicities[multiplicities.Count - 1]++;
				// A rational curve keeps its weights, one per control point in order.
				IfcBSplineCurveWithKnots bspline = nurbs.IsRational ?
					new IfcRationalBSplineCurveWithKnots(nurbs.Degree, points, multiplicities, knots, IfcKnotType.UNSPECIFIED, Enumerable.Range(0, nurbs.Points.Count).Select(x => nurbs.Points[x].Weight)) :
					new IfcBSplineCurveWithKnots(nurbs.Degree, points, multiplicities, knots, IfcKnotType.UNSPECIFIED);
				// Closure is taken from Rhino, so it is never UNKNOWN here.
				bspline.ClosedCurve = curve.IsClosed ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE;
				addedEntities.Add(bspline.StepId);
				// The points are made 3D and only then turned 2D, so STEP writes them with two
				// coordinates.
				if (options.treatAs2D)
					points.ForEach(x => x.mLocation.Z = double.NaN);
				return bspline;
			}
			// Any other curve, or a NURBS curve before IFC4, is sampled at 65 points evenly spaced
			// in its parameter domain, not along its length, and written as a polyline.
			int count = 64;
			List<Point3d> samples = new List<Point3d>();
			for (int i = 0; i <= count; i++)
				samples.Add(curve.PointAt(curve.Domain.ParameterAt((double)i / count)));
			return flatten(new IfcPolyline(db, new Polyline(samples), addedEntities), options);
		}
		/// <summary>
		/// Sets z to NaN on each point when treatAs2D is set, making them two dimensional; the
		/// polyline itself is returned in both cases.
		/// </summary>
		private static IfcPolyline flatten(IfcPolyline polyline, ConvertCurveOptions options)
		{
			if (options.treatAs2D)
			{
				foreach (IfcCartesianPoint point in polyline.mPoints)
					point.mLocation.Z = double.NaN;
			}
			return polyline;
		}
	}
	/// <summary>
	/// An unbounded line given by a point and a vector; the vector's magnitude sets its
	/// parametrization.
	/// </summary>
	[Serializable]
	public class IfcLine : IfcCurve
	{
		internal IfcCartesianPoint mPnt = null;
		internal IfcVector mDir = null;
		public IfcCartesianPoint Pnt { get { return mPnt; } set { mPnt = value; } }
		public IfcVector Dir { get { return mDir; } set { mDir = value; } }

		internal IfcLine() : base() { }
		internal IfcLine(DatabaseIfc db, IfcLine l, DuplicateOptions options) : base(db, l, options) { mPnt = db.Factory.Duplicate(l.mPnt, options); mDir = db.Factory.Duplicate(l.mDir, options); }
		public IfcLine(IfcCartesianPoint point, IfcVector dir) : base(point.Database) { mPnt = point; mDir = dir; }
		/// <summary>
		/// From the point to the point moved by the vector.
		/// </summary>
		public Line Line() { Point3d p = mPnt.Location; return new Line(p, p + mDir.Vector3d); }
		/// <summary>
		/// Gives the bounded segment of one vector; IfcTrimmedCurve and IfcCurveSegment build other
		/// parts from Line() themselves.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new LineCurve(Line()); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Pnt", mPnt, this, options);
			GeometryStep.SetJson(obj, "Dir", mDir, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPnt = mDatabase.ParseJsonObject<IfcCartesianPoint>(obj["Pnt"] as JObject);
			mDir = mDatabase.ParseJsonObject<IfcVector>(obj["Dir"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Pnt", mPnt, this, processed);
			GeometryStep.AppendXml(xml, "Dir", mDir, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPnt = GeometryStep.ReadXml<IfcCartesianPoint>(mDatabase, xml, "Pnt");
			mDir = GeometryStep.ReadXml<IfcVector>(mDatabase, xml, "Dir");
		}
		/// <summary>
		/// Both references are required and written without a $ fallback.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mPnt.StepId + ",#" + mDir.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPnt = GeometryStep.Link<IfcCartesianPoint>(str, ref pos, len, dictionary);
			mDir = GeometryStep.Link<IfcVector>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// Holds a 2D or 3D axis placement; Plane() falls back to world XY without one.
	/// </summary>
	[Serializable]
	public abstract class IfcConic : IfcCurve
	{
		internal IfcAxis2Placement mPosition = null;
		public IfcAxis2Placement Position { get { return mPosition; } set { mPosition = value; } }
		protected IfcConic() : base() { }
		protected IfcConic(IfcAxis2Placement position) : base(position.Database) { mPosition = position; }
		protected IfcConic(DatabaseIfc db, IfcConic c, DuplicateOptions options) : base(db, c, options) { mPosition = db.Factory.Duplicate(c.mPosition, options); }
		internal Plane Plane() { return mPosition == null ? Rhino.Geometry.Plane.WorldXY : mPosition.Plane(); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Position", mPosition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPosition = mDatabase.ParseJsonObject<IfcAxis2Placement>(obj["Position"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Position", mPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPosition = GeometryStep.ReadXml<IfcAxis2Placement>(mDatabase, xml, "Position");
		}
		/// <summary>
		/// The position is required in STEP; subclasses append their sizes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mPosition.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPosition = GeometryStep.Link<IfcAxis2Placement>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A circle of Radius in the plane of its position, starting at the plane's x axis.
	/// </summary>
	[Serializable]
	public class IfcCircle : IfcConic
	{
		internal double mRadius = 0;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		internal IfcCircle() : base() { }
		internal IfcCircle(DatabaseIfc db, IfcCircle c, DuplicateOptions options) : base(db, c, options) { mRadius = c.mRadius; }
		public IfcCircle(IfcAxis2Placement position, double radius) : base(position) { mRadius = radius; }
		/// <summary>
		/// Centred at the 2D origin with the default x axis.
		/// </summary>
		public IfcCircle(DatabaseIfc db, double radius) : base(new IfcAxis2Placement2D(new IfcCartesianPoint(db, 0, 0))) { mRadius = radius; }
		/// <summary>
		/// Takes the circle's plane, so axes are written only when they differ from the world axes.
		/// </summary>
		public IfcCircle(DatabaseIfc db, Circle circle) : base(new IfcAxis2Placement3D(db, circle.Plane)) { mRadius = circle.Radius; }
		public Circle Circle { get { return new Circle(Plane(), mRadius); } }
		/// <summary>
		/// The full circle; IfcTrimmedCurve cuts it where needed.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new ArcCurve(Circle); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// A NaN radius is left out of JSON and XML.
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
	/// <summary>
	/// An ellipse in the plane of its position, SemiAxis1 along its x axis and SemiAxis2 along y.
	/// </summary>
	[Serializable]
	public class IfcEllipse : IfcConic
	{
		internal double mSemiAxis1 = 0, mSemiAxis2 = 0;
		public double SemiAxis1 { get { return mSemiAxis1; } set { mSemiAxis1 = value; } }
		public double SemiAxis2 { get { return mSemiAxis2; } set { mSemiAxis2 = value; } }
		internal IfcEllipse() : base() { }
		internal IfcEllipse(DatabaseIfc db, IfcEllipse e, DuplicateOptions options) : base(db, e, options) { mSemiAxis1 = e.mSemiAxis1; mSemiAxis2 = e.mSemiAxis2; }
		public IfcEllipse(IfcAxis2Placement position, double semiAxis1, double semiAxis2) : base(position) { mSemiAxis1 = semiAxis1; mSemiAxis2 = semiAxis2; }
		/// <summary>
		/// Centred at the 2D origin with the default x axis.
		/// </summary>
		public IfcEllipse(DatabaseIfc db, double semiAxis1, double semiAxis2) : this(new IfcAxis2Placement2D(new IfcCartesianPoint(db, 0, 0)), semiAxis1, semiAxis2) { }
		/// <summary>
		/// Rhino's ellipse is turned into a NURBS curve.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new Ellipse(Plane(), mSemiAxis1, mSemiAxis2).ToNurbsCurve(); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mSemiAxis1))
				obj["SemiAxis1"] = mSemiAxis1;
			if (!double.IsNaN(mSemiAxis2))
				obj["SemiAxis2"] = mSemiAxis2;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mSemiAxis1 = extractDouble(obj["SemiAxis1"]);
			mSemiAxis2 = extractDouble(obj["SemiAxis2"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mSemiAxis1))
				xml.SetAttribute("SemiAxis1", ParserSTEP.DoubleToString(mSemiAxis1));
			if (!double.IsNaN(mSemiAxis2))
				xml.SetAttribute("SemiAxis2", ParserSTEP.DoubleToString(mSemiAxis2));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("SemiAxis1"))
				mSemiAxis1 = ParserSTEP.ParseDouble(xml.GetAttribute("SemiAxis1"));
			if (xml.HasAttribute("SemiAxis2"))
				mSemiAxis2 = ParserSTEP.ParseDouble(xml.GetAttribute("SemiAxis2"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + formatLength(mSemiAxis1) + "," + formatLength(mSemiAxis2); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mSemiAxis1 = ParserSTEP.StripDouble(str, ref pos, len);
			mSemiAxis2 = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// IFC4X3: a curve in the frame of its position.
	/// </summary>
	[Serializable]
	public abstract class IfcSpiral : IfcCurve
	{
		/// <summary>
		/// An optional 2D or 3D placement; $ when unset.
		/// </summary>
		internal IfcAxis2Placement mPosition = null;
		public IfcAxis2Placement Position { get { return mPosition; } set { mPosition = value; } }
		protected IfcSpiral() : base() { }
		protected IfcSpiral(IfcAxis2Placement position) : base(position.Database) { mPosition = position; }
		protected IfcSpiral(DatabaseIfc db, IfcSpiral s, DuplicateOptions options) : base(db, s, options) { if (s.mPosition != null) mPosition = db.Factory.Duplicate(s.mPosition, options); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Position", mPosition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPosition = mDatabase.ParseJsonObject<IfcAxis2Placement>(obj["Position"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Position", mPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPosition = GeometryStep.ReadXml<IfcAxis2Placement>(mDatabase, xml, "Position");
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Link(mPosition); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPosition = GeometryStep.Link<IfcAxis2Placement>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A clothoid in its position's frame: the tangent angle at length s is s²/(2A|A|), the sign of
	/// the constant A choosing the turn.
	/// </summary>
	[Serializable]
	public class IfcClothoid : IfcSpiral
	{
		internal double mClothoidConstant = 0;
		public double ClothoidConstant { get { return mClothoidConstant; } set { mClothoidConstant = value; } }
		internal IfcClothoid() : base() { }
		internal IfcClothoid(DatabaseIfc db, IfcClothoid c, DuplicateOptions options) : base(db, c, options) { mClothoidConstant = c.mClothoidConstant; }
		public IfcClothoid(IfcAxis2Placement position, double clothoidConstant) : base(position) { mClothoidConstant = clothoidConstant; }
		/// <summary>
		/// The point at a length along the clothoid in its own frame: the direction turns by
		/// s * s / (2 A * A), to the left for a positive constant A (Simpson's rule).
		/// </summary>
		internal Point2d PointAt(double s)
		{
			// Simpson's rule over 64 intervals of the integrals of cos and sin of the angle,
			// weights 1, 4, 2, 4, …, 4, 1 and the sum times h/3. Example: A = 10 and s = 10 turn
			// the direction by 100/200 = 0.5 radian at the end.
			int n = 64;
			// 2A|A| keeps the sign of A, so a negative constant gives negative angles and turns
			// right.
			double h = s / n, x = 0, y = 0, a2 = 2 * mClothoidConstant * Math.Abs(mClothoidConstant);
			for (int i = 0; i <= n; i++)
			{
				double t = i * h, angle = t * t / a2, w = (i == 0 || i == n) ? 1 : (i % 2 == 1 ? 4 : 2);
				x += w * Math.Cos(angle);
				y += w * Math.Sin(angle);
			}
			return new Point2d(x * h / 3, y * h / 3);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mClothoidConstant))
				obj["ClothoidConstant"] = mClothoidConstant;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mClothoidConstant = extractDouble(obj["ClothoidConstant"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mClothoidConstant))
				xml.SetAttribute("ClothoidConstant", ParserSTEP.DoubleToString(mClothoidConstant));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("ClothoidConstant"))
				mClothoidConstant = ParserSTEP.ParseDouble(xml.GetAttribute("ClothoidConstant"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4X3.
			if (release < ReleaseVersion.IFC4X3)
				return null;
			return base.BuildStringSTEP(release) + "," + formatLength(mClothoidConstant);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mClothoidConstant = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// A polyline through cartesian points in order; IFC parameter 1 runs along each side.
	/// </summary>
	[Serializable]
	public class IfcPolyline : IfcBoundedCurve
	{
		internal LIST<IfcCartesianPoint> mPoints = new LIST<IfcCartesianPoint>();
		public LIST<IfcCartesianPoint> Points { get { return mPoints; } }
		/// <summary>
		/// A polyline takes a parameter of one on each of its segments.
		/// </summary>
		internal override Interval parameterIn() { return new Interval(0, Math.Max(0, mPoints.Count - 1)); }

		internal IfcPolyline() : base() { }
		internal IfcPolyline(DatabaseIfc db, IfcPolyline p, DuplicateOptions options) : base(db, p, options) { mPoints.AddRange(p.mPoints.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// Takes the database of the first point, so at least one point is needed.
		/// </summary>
		public IfcPolyline(IEnumerable<IfcCartesianPoint> points) : base(points.First().Database) { mPoints.AddRange(points); }
		public IfcPolyline(IfcCartesianPoint start, IfcCartesianPoint end) : base(start.Database) { mPoints.Add(start); mPoints.Add(end); }
		public IfcPolyline(DatabaseIfc db, IEnumerable<Point3d> points) : base(db) { mPoints.AddRange(points.Select(x => new IfcCartesianPoint(db, x))); }
		public IfcPolyline(DatabaseIfc db, IEnumerable<Tuple<double, double>> points) : base(db) { mPoints.AddRange(points.Select(x => new IfcCartesianPoint(db, x.Item1, x.Item2))); }
		/// <summary>
		/// A line as a two-point polyline, recorded in addedEntities like any other.
		/// </summary>
		internal IfcPolyline(DatabaseIfc db, Line line, List<int> addedEntities) : this(db, new Polyline(new Point3d[] { line.From, line.To }), addedEntities) { }
		internal IfcPolyline(DatabaseIfc db, Polyline polyline, List<int> addedEntities) : base(db)
		{
			// Each point records its number before the polyline records its own.
			mPoints.AddRange(polyline.Select(x => new IfcCartesianPoint(db, x, addedEntities)));
			addedEntities.Add(StepId);
		}
		public Polyline Polyline() { return new Polyline(mPoints.Select(x => x.Location)); }
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new PolylineCurve(Polyline()); }

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Points", mPoints.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Appends to the current points, so parsing starts from an empty polyline.
			mPoints.AddRange(GeometryStep.ParseJson<IfcCartesianPoint>(mDatabase, obj["Points"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Points", mPoints.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPoints.AddRange(GeometryStep.ReadXmlList<IfcCartesianPoint>(mDatabase, xml, "Points"));
		}
		/// <summary>
		/// Points are required, written as a list of links.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Links(mPoints); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Links that are not cartesian points are dropped by GeometryStep.Links.
			mPoints.AddRange(GeometryStep.Links<IfcCartesianPoint>(str, ref pos, len, dictionary));
		}
		/// <summary>
		/// Adds what each point yields after the base result.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcCartesianPoint p in mPoints)
				result.AddRange(p.Extract<T>());
			return result;
		}
	}
	/// <summary>
	/// A curve through an indexed point list: segments pick lines and three-point arcs out of the
	/// list by one-based index.
	/// </summary>
	[Serializable]
	public class IfcIndexedPolyCurve : IfcBoundedCurve
	{
		internal IfcCartesianPointList mPoints = null;
		internal List<IfcSegmentIndexSelect> mSegments = new List<IfcSegmentIndexSelect>();
		/// <summary>
		/// UNKNOWN is written as $ through OptionalBoolean.
		/// </summary>
		internal IfcLogicalEnum mSelfIntersect = IfcLogicalEnum.UNKNOWN;
		public IfcCartesianPointList Points { get { return mPoints; } set { mPoints = value; } }
		public List<IfcSegmentIndexSelect> Segments { get { return mSegments; } }
		public IfcLogicalEnum SelfIntersect { get { return mSelfIntersect; } set { mSelfIntersect = value; } }

		internal IfcIndexedPolyCurve() : base() { }
		/// <summary>
		/// The segment index objects are shared with the source, not duplicated.
		/// </summary>
		internal IfcIndexedPolyCurve(DatabaseIfc db, IfcIndexedPolyCurve c, DuplicateOptions options) : base(db, c, options) { mPoints = db.Factory.Duplicate(c.mPoints, options); mSegments.AddRange(c.mSegments); mSelfIntersect = c.mSelfIntersect; }
		public IfcIndexedPolyCurve(IfcCartesianPointList points) : base(points.Database) { mPoints = points; }
		internal IfcIndexedPolyCurve(IfcCartesianPointList points, List<int> addedEntities) : this(points) { addedEntities.Add(StepId); }
		public IfcIndexedPolyCurve(IfcCartesianPointList points, IEnumerable<IfcSegmentIndexSelect> segments) : base(points.Database) { mPoints = points; mSegments.AddRange(segments); }
		/// <summary>
		/// Without segments the points are joined in order; an arc index gives the arc through
		/// its three points.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Example: points p1…p4 with segments IFCLINEINDEX((1,2,3)) and IFCARCINDEX((3,4,1))
			// give the polyline p1-p2-p3 followed by the arc from p3 through p4 to p1.
			List<Point3d> points = mPoints.Points();
			if (mSegments.Count == 0)
				return new PolylineCurve(points);
			PolyCurve result = new PolyCurve();
			foreach (IfcSegmentIndexSelect segment in mSegments)
			{
				List<int> indices = segment.Indices;
				if (segment is IfcArcIndex)
					result.Append(new ArcCurve(new Arc(points[indices[0] - 1], points[indices[1] - 1], points[indices[2] - 1])));
				else
					result.Append(new PolylineCurve(indices.Select(x => points[x - 1])));
			}
			return result;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Points", mPoints, this, options);
			if (mSegments.Count > 0)
				obj["Segments"] = new JArray(mSegments.Select(x => new JObject() { [x is IfcArcIndex ? "IfcArcIndex" : "IfcLineIndex"] = new JArray(x.Indices) }));
			obj["SelfIntersect"] = mSelfIntersect.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPoints = mDatabase.ParseJsonObject<IfcCartesianPointList>(obj["Points"] as JObject);
			if (obj["Segments"] is JArray segments)
				mSegments = segments.OfType<JObject>().Select(x => x["IfcArcIndex"] is JArray arc ? (IfcSegmentIndexSelect)new IfcArcIndex(arc[0].Value<int>(), arc[1].Value<int>(), arc[2].Value<int>()) : new IfcLineIndex((x["IfcLineIndex"] as JArray).Select(y => y.Value<int>()))).ToList();
			if (obj["SelfIntersect"] != null)
				Enum.TryParse(obj["SelfIntersect"].Value<string>(), true, out mSelfIntersect);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Points", mPoints, this, processed);
			if (mSegments.Count > 0)
				xml.SetAttribute("Segments", string.Join(";", mSegments.Select(x => (x is IfcArcIndex ? "A" : "L") + string.Join(" ", x.Indices))));
			xml.SetAttribute("SelfIntersect", mSelfIntersect.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPoints = GeometryStep.ReadXml<IfcCartesianPointList>(mDatabase, xml, "Points");
			if (xml.HasAttribute("Segments"))
				mSegments = xml.GetAttribute("Segments").Split(';').Select(x => new { Arc = x.StartsWith("A"), Indices = x.Substring(1).Split(' ').Select(y => int.Parse(y)).ToList() }).Select(x => x.Arc ? (IfcSegmentIndexSelect)new IfcArcIndex(x.Indices[0], x.Indices[1], x.Indices[2]) : new IfcLineIndex(x.Indices)).ToList();
			if (xml.HasAttribute("SelfIntersect"))
				Enum.TryParse(xml.GetAttribute("SelfIntersect"), true, out mSelfIntersect);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4; segments are written through their ToString forms, $ when
			// there are none, and an UNKNOWN SelfIntersect is written as $.
			return "#" + mPoints.StepId + "," + (mSegments.Count == 0 ? "$" : "(" + string.Join(",", mSegments) + ")") + "," + GeometryStep.OptionalBoolean(mSelfIntersect);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPoints = GeometryStep.Link<IfcCartesianPointList>(str, ref pos, len, dictionary);
			// The type name decides each segment's kind; the text inside its outer parentheses,
			// such as (2,3,4), is split by ParserSTEP.SplitList into the indices.
			foreach (string segment in ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)))
			{
				int i = segment.IndexOf('(');
				List<int> indices = ParserSTEP.SplitList(segment.Substring(i + 1, segment.Length - i - 2)).ConvertAll(x => int.Parse(x));
				if (segment.StartsWith("IFCARCINDEX", StringComparison.OrdinalIgnoreCase))
					mSegments.Add(new IfcArcIndex(indices[0], indices[1], indices[2]));
				else
					mSegments.Add(new IfcLineIndex(indices));
			}
			// Read after the segment list, as written.
			mSelfIntersect = GeometryStep.ParseLogical(str, ref pos, len);
		}
	}
	/// <summary>
	/// A basis curve cut at two trims. GetCurve prefers an exact arc for a trimmed circle, then
	/// cuts at points or parameters according to MasterRepresentation; lines are built directly, as
	/// their IFC parameter counts direction vectors.
	/// </summary>
	[Serializable]
	public class IfcTrimmedCurve : IfcBoundedCurve
	{
		internal IfcCurve mBasisCurve = null;
		/// <summary>
		/// Empty trims: no point and a NaN parameter.
		/// </summary>
		internal IfcTrimmingSelect mTrim1 = new IfcTrimmingSelect(), mTrim2 = new IfcTrimmingSelect();
		internal bool mSenseAgreement = true;
		internal IfcTrimmingPreference mMasterRepresentation = IfcTrimmingPreference.PARAMETER;
		public IfcCurve BasisCurve { get { return mBasisCurve; } set { mBasisCurve = value; } }
		public IfcTrimmingSelect Trim1 { get { return mTrim1; } set { mTrim1 = value; } }
		public IfcTrimmingSelect Trim2 { get { return mTrim2; } set { mTrim2 = value; } }
		public bool SenseAgreement { get { return mSenseAgreement; } set { mSenseAgreement = value; } }
		public IfcTrimmingPreference MasterRepresentation { get { return mMasterRepresentation; } set { mMasterRepresentation = value; } }

		internal IfcTrimmedCurve() : base() { }
		/// <summary>
		/// Trim points are duplicated into the target database; parameters are copied.
		/// </summary>
		internal IfcTrimmedCurve(DatabaseIfc db, IfcTrimmedCurve c, DuplicateOptions options) : base(db, c, options)
		{
			mBasisCurve = db.Factory.Duplicate(c.mBasisCurve, options);
			mTrim1 = new IfcTrimmingSelect(c.mTrim1.mParameterValue, c.mTrim1.mCartesianPoint == null ? null : db.Factory.Duplicate(c.mTrim1.mCartesianPoint, options));
			mTrim2 = new IfcTrimmingSelect(c.mTrim2.mParameterValue, c.mTrim2.mCartesianPoint == null ? null : db.Factory.Duplicate(c.mTrim2.mCartesianPoint, options));
			mSenseAgreement = c.mSenseAgreement;
			mMasterRepresentation = c.mMasterRepresentation;
		}
		/// <summary>
		/// A curve whose basis and trims are set after construction.
		/// </summary>
		public IfcTrimmedCurve(DatabaseIfc db) : base(db) { }
		public IfcTrimmedCurve(IfcCurve basis, IfcTrimmingSelect trim1, IfcTrimmingSelect trim2, bool senseAgreement, IfcTrimmingPreference master) : base(basis.Database)
		{
			mBasisCurve = basis;
			mTrim1 = trim1;
			mTrim2 = trim2;
			mSenseAgreement = senseAgreement;
			mMasterRepresentation = master;
		}
		/// <summary>
		/// An arc as a trimmed circle: the parameters are the angles of its ends, in the plane
		/// angle unit of the database, with the end points as well.
		/// </summary>
		public IfcTrimmedCurve(DatabaseIfc db, Arc arc, bool senseAgreement) : base(db)
		{
			// For a clockwise sense the plane is flipped and each angle becomes 2π minus the arc's
			// own. Example: senseAgreement false and an arc from 0 to π/2 give trims 2π and 3π/2,
			// each divided by the angle scale.
			Plane plane = arc.Plane;
			if (!senseAgreement)
				plane.Flip();
			mBasisCurve = new IfcCircle(new IfcAxis2Placement3D(db, new Plane(arc.Center, plane.XAxis, plane.YAxis)), arc.Radius);
			// Angles are divided by the database's angle unit in radians, 1 when ScaleAngle is
			// zero or negative.
			double scale = db.ScaleAngle() <= 0 ? 1 : db.ScaleAngle();
			double a0 = senseAgreement ? arc.StartAngle : 2 * Math.PI - arc.StartAngle, a1 = senseAgreement ? arc.AngleDomain.Max : 2 * Math.PI - arc.AngleDomain.Max;
			mTrim1 = new IfcTrimmingSelect(a0 / scale, new IfcCartesianPoint(db, arc.StartPoint));
			mTrim2 = new IfcTrimmingSelect(a1 / scale, new IfcCartesianPoint(db, arc.EndPoint));
			mSenseAgreement = senseAgreement;
			mMasterRepresentation = IfcTrimmingPreference.PARAMETER;
		}
		internal bool GetSenseAgreement() { return mSenseAgreement; }
		/// <summary>
		/// The arc of a trimmed circle, running in the direction of the curve.
		/// </summary>
		internal bool tryGetArc(out Arc arc, double tol)
		{
			arc = Arc.Unset;
			IfcCircle circle = mBasisCurve as IfcCircle;
			// Only a trimmed circle with both parameters set gives an arc.
			if (circle == null || double.IsNaN(mTrim1.mParameterValue) || double.IsNaN(mTrim2.mParameterValue))
				return false;
			// Parameters are in the database's angle unit, so they are multiplied back to radians;
			// with no database or a non-positive scale, 1 is used.
			double scale = mDatabase == null || mDatabase.ScaleAngle() <= 0 ? 1 : mDatabase.ScaleAngle();
			double a0 = mTrim1.mParameterValue * scale, a1 = mTrim2.mParameterValue * scale;
			Plane plane = circle.Plane();
			// Reverse sense: the plane is flipped and the angles mirrored, as in the arc
			// constructor.
			if (!mSenseAgreement)
			{
				plane.Flip();
				a0 = 2 * Math.PI - a0;
				a1 = 2 * Math.PI - a1;
			}
			// Moves the end angle up by full turns until it lies more than tol past the start, so
			// the arc runs forward. Example: trims 3π/2 and π/2 give 3π/2 to 5π/2, a quarter turn;
			// equal trims give a full circle.
			while (a1 <= a0 + tol)
				a1 += 2 * Math.PI;
			arc = new Arc(new Circle(plane, circle.Radius), new Interval(a0, a1));
			return arc.IsValid;
		}
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Arc arc;
			if (tryGetArc(out arc, options.Tolerance))
				return new ArcCurve(arc);
			Curve basis = mBasisCurve.GetCurve(options, cache);
			if (basis == null)
				return null;
			double t0, t1;
			// Points are used when both are present and either CARTESIAN is preferred or a
			// parameter is missing; otherwise the parameters are used.
			if (mTrim1.mCartesianPoint != null && mTrim2.mCartesianPoint != null && (mMasterRepresentation == IfcTrimmingPreference.CARTESIAN || double.IsNaN(mTrim1.mParameterValue) || double.IsNaN(mTrim2.mParameterValue)))
			{
				// A line is cut straight between its two points without a parameter search.
				if (mBasisCurve is IfcLine)
					return new LineCurve(mTrim1.mCartesianPoint.Location, mTrim2.mCartesianPoint.Location);
				// Closest points give the Rhino parameters at which to cut the basis curve.
				basis.ClosestPoint(mTrim1.mCartesianPoint.Location, out t0);
				basis.ClosestPoint(mTrim2.mCartesianPoint.Location, out t1);
			}
			else
			{
				// The IFC parameters are used as Rhino parameters of the basis curve; for lines
				// they go through Line.PointAt, where 1 is one direction vector. Example: a line
				// from (0, 0, 0) with vector (2, 0, 0) and trims 1 and 3 gives (2, 0, 0) to (6, 0,
				// 0).
				t0 = mTrim1.mParameterValue;
				t1 = mTrim2.mParameterValue;
				IfcLine line = mBasisCurve as IfcLine;
				if (line != null)
				{
					Line l = line.Line();
					return new LineCurve(l.PointAt(t0), l.PointAt(t1));
				}
			}
			// Without sense agreement the curve is cut from t1 to t0 and reversed, so the result
			// starts at trim 1 and runs against the basis direction to trim 2.
			Curve result = mSenseAgreement ? basis.Trim(t0, t1) : basis.Trim(t1, t0);
			if (result != null && !mSenseAgreement)
				result.Reverse();
			return result;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The trims go to JSON as objects of their own, not as entities.
			obj["Trim1"] = mTrim1.getJson(this, options);
			obj["Trim2"] = mTrim2.getJson(this, options);
			GeometryStep.SetJson(obj, "BasisCurve", mBasisCurve, this, options);
			obj["SenseAgreement"] = mSenseAgreement;
			obj["MasterRepresentation"] = mMasterRepresentation.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing trim object gives an empty trim.
			mTrim1 = IfcTrimmingSelect.ParseJson(mDatabase, obj["Trim1"] as JObject);
			mTrim2 = IfcTrimmingSelect.ParseJson(mDatabase, obj["Trim2"] as JObject);
			mBasisCurve = mDatabase.ParseJsonObject<IfcCurve>(obj["BasisCurve"] as JObject);
			if (obj["SenseAgreement"] != null)
				mSenseAgreement = obj["SenseAgreement"].Value<bool>();
			if (obj["MasterRepresentation"] != null)
				Enum.TryParse(obj["MasterRepresentation"].Value<string>(), true, out mMasterRepresentation);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.AppendChild(mTrim1.WriteXml(xml.OwnerDocument, "Trim1", this, processed));
			xml.AppendChild(mTrim2.WriteXml(xml.OwnerDocument, "Trim2", this, processed));
			GeometryStep.AppendXml(xml, "BasisCurve", mBasisCurve, this, processed);
			// Booleans and enumerations go to XML in lower case; reading parses them ignoring
			// case.
			xml.SetAttribute("SenseAgreement", mSenseAgreement.ToString().ToLower());
			xml.SetAttribute("MasterRepresentation", mMasterRepresentation.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mTrim1 = IfcTrimmingSelect.ReadXml(mDatabase, xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "Trim1"));
			mTrim2 = IfcTrimmingSelect.ReadXml(mDatabase, xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "Trim2"));
			mBasisCurve = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "BasisCurve");
			if (xml.HasAttribute("SenseAgreement"))
				mSenseAgreement = bool.Parse(xml.GetAttribute("SenseAgreement"));
			if (xml.HasAttribute("MasterRepresentation"))
				Enum.TryParse(xml.GetAttribute("MasterRepresentation"), true, out mMasterRepresentation);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The basis, the two trim lists, the sense as a boolean and the preference between
			// dots.
			return "#" + mBasisCurve.StepId + "," + mTrim1.STEPString(release) + "," + mTrim2.STEPString(release) + "," + ParserSTEP.BoolToString(mSenseAgreement) + "," + GeometryStep.Enum(mMasterRepresentation);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mBasisCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mTrim1 = IfcTrimmingSelect.Parse(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mTrim2 = IfcTrimmingSelect.Parse(ParserSTEP.StripField(str, ref pos, len), dictionary);
			mSenseAgreement = ParserSTEP.StripBool(str, ref pos, len);
			// An unknown preference reads as UNSPECIFIED.
			mMasterRepresentation = GeometryStep.ParseEnum(str, ref pos, len, IfcTrimmingPreference.UNSPECIFIED);
		}
	}
	/// <summary>
	/// IFC4X3: the common supertype of composite curve segments and curve segments. Before
	/// IFC4X3 a composite curve segment is a geometric representation item with the same
	/// attributes.
	/// </summary>
	[Serializable]
	public abstract class IfcSegment : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Segments default to continuous; ParseEnum falls back to the same value.
		/// </summary>
		internal IfcTransitionCode mTransition = IfcTransitionCode.CONTINUOUS;
		public IfcTransitionCode Transition { get { return mTransition; } set { mTransition = value; } }
		protected IfcSegment() : base() { }
		protected IfcSegment(DatabaseIfc db, IfcTransitionCode transition) : base(db) { mTransition = transition; }
		protected IfcSegment(DatabaseIfc db, IfcSegment s, DuplicateOptions options) : base(db, s, options) { mTransition = s.mTransition; }
		/// <summary>
		/// Composite curves ask each segment for its curve and join the results.
		/// </summary>
		internal abstract Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache);

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Transition"] = mTransition.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Transition"] != null)
				Enum.TryParse(obj["Transition"].Value<string>(), true, out mTransition);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("Transition", mTransition.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Transition"))
				Enum.TryParse(xml.GetAttribute("Transition"), true, out mTransition);
		}
		/// <summary>
		/// Only the transition code; subclasses append their own attributes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Enum(mTransition); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mTransition = GeometryStep.ParseEnum(str, ref pos, len, IfcTransitionCode.CONTINUOUS);
		}
	}
	/// <summary>
	/// A segment of a composite curve taking its parent curve whole, reversed when SameSense is
	/// false.
	/// </summary>
	[Serializable]
	public class IfcCompositeCurveSegment : IfcSegment
	{
		internal bool mSameSense = true;
		internal IfcCurve mParentCurve = null;
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }
		public IfcCurve ParentCurve { get { return mParentCurve; } set { mParentCurve = value; } }

		internal IfcCompositeCurveSegment() : base() { }
		internal IfcCompositeCurveSegment(DatabaseIfc db, IfcCompositeCurveSegment s, DuplicateOptions options) : base(db, s, options) { mSameSense = s.mSameSense; mParentCurve = db.Factory.Duplicate(s.mParentCurve, options); }
		public IfcCompositeCurveSegment(IfcTransitionCode transition, bool sameSense, IfcCurve parentCurve) : base(parentCurve.Database, transition) { mSameSense = sameSense; mParentCurve = parentCurve; }
		/// <summary>
		/// The parent's curve is reversed when the sense differs.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve c = mParentCurve.GetCurve(options, cache);
			if (c != null && !mSameSense)
				c.Reverse();
			return c;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["SameSense"] = mSameSense;
			GeometryStep.SetJson(obj, "ParentCurve", mParentCurve, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["SameSense"] != null)
				mSameSense = obj["SameSense"].Value<bool>();
			mParentCurve = mDatabase.ParseJsonObject<IfcCurve>(obj["ParentCurve"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("SameSense", mSameSense.ToString().ToLower());
			GeometryStep.AppendXml(xml, "ParentCurve", mParentCurve, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("SameSense"))
				mSameSense = bool.Parse(xml.GetAttribute("SameSense"));
			mParentCurve = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "ParentCurve");
		}
		/// <summary>
		/// The transition from the base, then the sense and the parent curve link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.BoolToString(mSameSense) + ",#" + mParentCurve.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mSameSense = ParserSTEP.StripBool(str, ref pos, len);
			mParentCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// IFC4X3: a part of a parent curve, from SegmentStart over SegmentLength, placed by Placement.
	/// </summary>
	[Serializable]
	public class IfcCurveSegment : IfcSegment
	{
		/// <summary>
		/// The placement that puts the start of the part, and its tangent, in place.
		/// </summary>
		internal IfcPlacement mPlacement = null;
		internal double mSegmentStart = 0, mSegmentLength = 0;
		internal IfcCurve mParentCurve = null;
		public IfcPlacement Placement { get { return mPlacement; } set { mPlacement = value; } }
		public double SegmentStart { get { return mSegmentStart; } set { mSegmentStart = value; } }
		public double SegmentLength { get { return mSegmentLength; } set { mSegmentLength = value; } }
		public IfcCurve ParentCurve { get { return mParentCurve; } set { mParentCurve = value; } }

		internal IfcCurveSegment() : base() { }
		internal IfcCurveSegment(DatabaseIfc db, IfcCurveSegment s, DuplicateOptions options) : base(db, s, options)
		{
			mPlacement = db.Factory.Duplicate(s.mPlacement, options);
			mSegmentStart = s.mSegmentStart;
			mSegmentLength = s.mSegmentLength;
			mParentCurve = db.Factory.Duplicate(s.mParentCurve, options);
		}
		public IfcCurveSegment(IfcTransitionCode transition, IfcPlacement placement, double segmentStart, double segmentLength, IfcCurve parentCurve) : base(placement.Database, transition)
		{
			mPlacement = placement;
			mSegmentStart = segmentStart;
			mSegmentLength = segmentLength;
			mParentCurve = parentCurve;
		}
		/// <summary>
		/// Takes the plain numbers of the measure selects.
		/// </summary>
		public IfcCurveSegment(IfcTransitionCode transition, IfcPlacement placement, IfcCurveMeasureSelect segmentStart, IfcCurveMeasureSelect segmentLength, IfcCurve parentCurve) : this(transition, placement, segmentStart.Measure, segmentLength.Measure, parentCurve) { }
		/// <summary>
		/// The part of the parent curve moved from its start onto the placement.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Orders the ends so a negative length still takes the part between them. Example:
			// start 10 and length −4 give 6 to 10, which is reversed below so the part runs from
			// 10 back to 6.
			double s0 = Math.Min(mSegmentStart, mSegmentStart + mSegmentLength), s1 = Math.Max(mSegmentStart, mSegmentStart + mSegmentLength);
			Curve c = parentPart(s0, s1, options, cache);
			if (c == null)
				return null;
			if (mSegmentLength < 0)
				c.Reverse();
			// Tangent at the start of the part, after any reversal.
			Vector3d tangent = c.TangentAtStart;
			IfcClothoid clothoid = mParentCurve as IfcClothoid;
			if (clothoid != null)
			{
				// A clothoid is drawn as a polyline, whose first side only approximates the tangent.
				Plane frame = clothoid.Position == null ? Plane.WorldXY : clothoid.Position.Plane();
				// Tangent angle at the segment's starting length, s|s|/(2A|A|); the start is s1
				// when the part was reversed. Example: A = 10 and a start of 10 give 0.5 radian.
				double s = mSegmentLength < 0 ? s1 : s0, direction = s * Math.Abs(s) / (2 * clothoid.ClothoidConstant * Math.Abs(clothoid.ClothoidConstant));
				tangent = frame.XAxis * Math.Cos(direction) + frame.YAxis * Math.Sin(direction);
				// A reversed part runs the other way, so its tangent is turned round.
				if (mSegmentLength < 0)
					tangent.Reverse();
			}
			// A frame at the part's start with x along the tangent and y to its left in plan; the
			// part is re-expressed in that frame, putting its start at the origin heading along x,
			// and the placement's transform then carries it into place.
			Plane from = new Plane(c.PointAtStart, tangent, Vector3d.CrossProduct(Vector3d.ZAxis, tangent));
			c.Transform(mPlacement.Transform() * Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, from));
			return c;
		}
		/// <summary>
		/// The parent curve between two lengths along it. Lines, circles and clothoids are taken as
		/// unbounded, measured from their location; other curves are trimmed.
		/// </summary>
		private Curve parentPart(double s0, double s1, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Example: a line from (0, 0) with any vector along x, s0 2 and s1 4, gives (2, 0) to
			// (4, 0); the direction is unitized so the vector's magnitude does not matter.
			IfcLine line = mParentCurve as IfcLine;
			if (line != null)
			{
				Line l = line.Line();
				Vector3d d = l.Direction;
				d.Unitize();
				return new LineCurve(l.From + d * s0, l.From + d * s1);
			}
			IfcCircle circle = mParentCurve as IfcCircle;
			// Lengths divided by the radius give angles from the plane's x axis; example: radius 2
			// and lengths 0 to π give a quarter turn.
			if (circle != null)
				return new ArcCurve(new Arc(circle.Circle, new Interval(s0 / circle.Radius, s1 / circle.Radius)));
			IfcClothoid clothoid = mParentCurve as IfcClothoid;
			if (clothoid != null)
			{
				// 65 points evenly spaced in length from s0 to s1, placed in the clothoid's frame.
				int count = 64;
				Plane plane = clothoid.Position == null ? Plane.WorldXY : clothoid.Position.Plane();
				List<Point3d> points = new List<Point3d>();
				for (int i = 0; i <= count; i++)
				{
					Point2d p = clothoid.PointAt(s0 + (s1 - s0) * i / count);
					points.Add(plane.PointAt(p.X, p.Y));
				}
				return new PolylineCurve(points);
			}
			// Other parents are cut by length as fractions of their whole length through
			// NormalizedLengthParameter; a failed lookup gives null.
			Curve parent = mParentCurve.GetCurve(options, cache);
			if (parent == null)
				return null;
			double t0, t1, length = parent.GetLength();
			if (!parent.NormalizedLengthParameter(s0 / length, out t0) || !parent.NormalizedLengthParameter(s1 / length, out t1))
				return null;
			return parent.Trim(t0, t1);
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Placement", mPlacement, this, options);
			if (!double.IsNaN(mSegmentStart))
				obj["SegmentStart"] = mSegmentStart;
			if (!double.IsNaN(mSegmentLength))
				obj["SegmentLength"] = mSegmentLength;
			GeometryStep.SetJson(obj, "ParentCurve", mParentCurve, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPlacement = mDatabase.ParseJsonObject<IfcPlacement>(obj["Placement"] as JObject);
			mSegmentStart = extractDouble(obj["SegmentStart"]);
			mSegmentLength = extractDouble(obj["SegmentLength"]);
			mParentCurve = mDatabase.ParseJsonObject<IfcCurve>(obj["ParentCurve"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Placement", mPlacement, this, processed);
			if (!double.IsNaN(mSegmentStart))
				xml.SetAttribute("SegmentStart", ParserSTEP.DoubleToString(mSegmentStart));
			if (!double.IsNaN(mSegmentLength))
				xml.SetAttribute("SegmentLength", ParserSTEP.DoubleToString(mSegmentLength));
			GeometryStep.AppendXml(xml, "ParentCurve", mParentCurve, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mPlacement = GeometryStep.ReadXml<IfcPlacement>(mDatabase, xml, "Placement");
			if (xml.HasAttribute("SegmentStart"))
				mSegmentStart = ParserSTEP.ParseDouble(xml.GetAttribute("SegmentStart"));
			if (xml.HasAttribute("SegmentLength"))
				mSegmentLength = ParserSTEP.ParseDouble(xml.GetAttribute("SegmentLength"));
			mParentCurve = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "ParentCurve");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4X3)
				return null;
			// Returns null before IFC4X3; start and length are written as typed IFCLENGTHMEASURE
			// values.
			return base.BuildStringSTEP(release) + ",#" + mPlacement.StepId + ",IFCLENGTHMEASURE(" + formatLength(mSegmentStart) + "),IFCLENGTHMEASURE(" + formatLength(mSegmentLength) + "),#" + mParentCurve.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPlacement = GeometryStep.Link<IfcPlacement>(str, ref pos, len, dictionary);
			mSegmentStart = ParserSTEP.StripDouble(str, ref pos, len);
			mSegmentLength = ParserSTEP.StripDouble(str, ref pos, len);
			mParentCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// A chain of segments; GetCurve joins their curves in order into one polycurve.
	/// </summary>
	[Serializable]
	public class IfcCompositeCurve : IfcBoundedCurve
	{
		internal LIST<IfcSegment> mSegments = new LIST<IfcSegment>();
		internal IfcLogicalEnum mSelfIntersect = IfcLogicalEnum.UNKNOWN;
		public LIST<IfcSegment> Segments { get { return mSegments; } }
		public IfcLogicalEnum SelfIntersect { get { return mSelfIntersect; } set { mSelfIntersect = value; } }
		/// <summary>
		/// A composite curve takes a parameter of one on each of its segments.
		/// </summary>
		internal override Interval parameterIn() { return new Interval(0, mSegments.Count); }

		internal IfcCompositeCurve() : base() { }
		internal IfcCompositeCurve(DatabaseIfc db, IfcCompositeCurve c, DuplicateOptions options) : base(db, c, options) { mSegments.AddRange(c.mSegments.Select(x => db.Factory.Duplicate(x, options))); mSelfIntersect = c.mSelfIntersect; }
		/// <summary>
		/// Takes the database of the first segment, so at least one is needed.
		/// </summary>
		public IfcCompositeCurve(IEnumerable<IfcSegment> segments) : base(segments.First().Database) { mSegments.AddRange(segments); }
		/// <summary>
		/// A segment for each segment of a polycurve (or for the curve), converted.
		/// </summary>
		internal IfcCompositeCurve(DatabaseIfc db, Curve curve, ConvertCurveOptions options, List<int> addedEntities) : base(db)
		{
			PolyCurve polyCurve = curve as PolyCurve;
			IEnumerable<Curve> parts = polyCurve == null ? new Curve[] { curve } : Enumerable.Range(0, polyCurve.SegmentCount).Select(x => polyCurve.SegmentCurve(x));
			foreach (Curve part in parts)
			{
				// Parts that do not convert are skipped, whereas convertToIFCCurve's polycurve
				// branch gives up on the whole curve.
				IfcBoundedCurve c = IfcBoundedCurve.convertToIFCCurve(db, part, options, addedEntities);
				if (c == null)
					continue;
				IfcCompositeCurveSegment segment = new IfcCompositeCurveSegment(IfcTransitionCode.CONTINUOUS, true, c);
				addedEntities.Add(segment.StepId);
				mSegments.Add(segment);
			}
			// The segments and their curves recorded their numbers before the composite.
			addedEntities.Add(StepId);
		}
		/// <summary>
		/// Segments without a curve are skipped; with none the result is an empty polycurve, not
		/// null.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			PolyCurve result = new PolyCurve();
			foreach (IfcSegment segment in mSegments)
			{
				Curve c = segment.GetCurve(options, cache);
				if (c != null)
					result.Append(c);
			}
			return result;
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Segments", mSegments.Cast<IBaseClassIfc>(), this, options);
			obj["SelfIntersect"] = mSelfIntersect.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mSegments.AddRange(GeometryStep.ParseJson<IfcSegment>(mDatabase, obj["Segments"]));
			if (obj["SelfIntersect"] != null)
				Enum.TryParse(obj["SelfIntersect"].Value<string>(), true, out mSelfIntersect);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Segments", mSegments.Cast<IBaseClassIfc>(), this, processed);
			xml.SetAttribute("SelfIntersect", mSelfIntersect.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mSegments.AddRange(GeometryStep.ReadXmlList<IfcSegment>(mDatabase, xml, "Segments"));
			if (xml.HasAttribute("SelfIntersect"))
				Enum.TryParse(xml.GetAttribute("SelfIntersect"), true, out mSelfIntersect);
		}
		/// <summary>
		/// The segments as a list of links, then the logical, .U. when unknown.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return GeometryStep.Links(mSegments) + "," + GeometryStep.Logical(mSelfIntersect); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mSegments.AddRange(GeometryStep.Links<IfcSegment>(str, ref pos, len, dictionary));
			mSelfIntersect = GeometryStep.ParseLogical(str, ref pos, len);
		}
		/// <summary>
		/// Adds what each segment yields after the base result.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcSegment s in mSegments)
				result.AddRange(s.Extract<T>());
			return result;
		}
	}
	/// <summary>
	/// IFC4X3: a horizontal curve (BaseCurve) with the heights of its segments.
	/// </summary>
	[Serializable]
	public class IfcGradientCurve : IfcCompositeCurve
	{
		/// <summary>
		/// The horizontal curve whose length the segments' distances are measured along.
		/// </summary>
		internal IfcBoundedCurve mBaseCurve = null;
		internal IfcPlacement mEndPoint = null;
		public IfcBoundedCurve BaseCurve { get { return mBaseCurve; } set { mBaseCurve = value; } }
		public IfcPlacement EndPoint { get { return mEndPoint; } set { mEndPoint = value; } }
		internal IfcGradientCurve() : base() { }
		internal IfcGradientCurve(DatabaseIfc db, IfcGradientCurve c, DuplicateOptions options) : base(db, c, options) { mBaseCurve = db.Factory.Duplicate(c.mBaseCurve, options); if (c.mEndPoint != null) mEndPoint = db.Factory.Duplicate(c.mEndPoint, options); }
		/// <summary>
		/// The segments describe heights: each is drawn with distance along as x and height as y.
		/// </summary>
		public IfcGradientCurve(IfcBoundedCurve baseCurve, IEnumerable<IfcSegment> segments) : base(segments) { mBaseCurve = baseCurve; }
		/// <summary>
		/// The base curve raised to the heights of the segments, sampled along its length.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve baseCurve = mBaseCurve.GetCurve(options, cache);
			if (baseCurve == null)
				return null;
			// 257 samples evenly spaced in length along the base curve, each found by PlaneAt;
			// samples where the plane is invalid are skipped and fewer than two give null.
			double length = baseCurve.GetLength();
			int count = 256;
			List<Point3d> points = new List<Point3d>();
			for (int i = 0; i <= count; i++)
			{
				Point3d location;
				Vector3d tangent;
				if (PlaneAt(length * i / count, out location, out tangent, options, cache).IsValid)
					points.Add(location);
			}
			return points.Count < 2 ? null : new PolylineCurve(points);
		}
		/// <summary>
		/// The point at the distance along the base curve, raised to the height of the segment
		/// that spans it (segments lie in the distance-height plane); the tangent rises with the
		/// gradient. The plane is normal to the base curve, its y axis up.
		/// </summary>
		internal Plane PlaneAt(double distAlong, out Point3d location, out Vector3d tangent, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			location = Point3d.Unset;
			tangent = Vector3d.Unset;
			Curve baseCurve = mBaseCurve.GetCurve(options, cache);
			double t;
			// The distance is turned into a fraction of the base curve's length; example: 50 along
			// a curve 200 long asks for 0.25.
			if (baseCurve == null || !baseCurve.NormalizedLengthParameter(distAlong / baseCurve.GetLength(), out t))
				return Plane.Unset;
			Point3d p = baseCurve.PointAt(t);
			Vector3d horizontal = baseCurve.TangentAt(t);
			horizontal.Unitize();
			double height = 0, slope = 0;
			// The first segment whose x range covers the distance, widened by the tolerance,
			// supplies height and gradient; when none does, both stay 0.
			foreach (IfcSegment segment in mSegments)
			{
				Curve c = segment.GetCurve(options, cache);
				if (c == null)
					continue;
				double u0 = c.PointAtStart.X, u1 = c.PointAtEnd.X;
				if (distAlong < Math.Min(u0, u1) - options.Tolerance || distAlong > Math.Max(u0, u1) + options.Tolerance)
					continue;
				double t0 = c.Domain.T0, t1 = c.Domain.T1;
				// Bisects the segment's domain 60 times for the parameter whose x equals the
				// distance, flipping the comparison when x decreases along the segment.
				for (int i = 0; i < 60; i++)
				{
					double tm = (t0 + t1) / 2;
					if ((c.PointAt(tm).X < distAlong) == (u1 > u0))
						t0 = tm;
					else
						t1 = tm;
				}
				Vector3d d = c.TangentAt((t0 + t1) / 2);
				height = c.PointAt((t0 + t1) / 2).Y;
				// The slope is dy/dx of the segment; a vertical tangent gives 0.
				slope = Math.Abs(d.X) < 1e-12 ? 0 : d.Y / d.X;
				break;
			}
			location = new Point3d(p.X, p.Y, height);
			// Example: slope 0.02 adds 0.02 up per unit along the horizontal direction before
			// unitizing.
			tangent = horizontal + Vector3d.ZAxis * slope;
			tangent.Unitize();
			// x points left of the base curve (up cross forward) and y up, so the plane's normal
			// runs forward along the curve.
			return new Plane(location, Vector3d.CrossProduct(Vector3d.ZAxis, horizontal), Vector3d.ZAxis);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "BaseCurve", mBaseCurve, this, options);
			GeometryStep.SetJson(obj, "EndPoint", mEndPoint, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mBaseCurve = mDatabase.ParseJsonObject<IfcBoundedCurve>(obj["BaseCurve"] as JObject);
			mEndPoint = mDatabase.ParseJsonObject<IfcPlacement>(obj["EndPoint"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "BaseCurve", mBaseCurve, this, processed);
			GeometryStep.AppendXml(xml, "EndPoint", mEndPoint, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mBaseCurve = GeometryStep.ReadXml<IfcBoundedCurve>(mDatabase, xml, "BaseCurve");
			mEndPoint = GeometryStep.ReadXml<IfcPlacement>(mDatabase, xml, "EndPoint");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4X3)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mBaseCurve.StepId + "," + GeometryStep.Link(mEndPoint);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mBaseCurve = GeometryStep.Link<IfcBoundedCurve>(str, ref pos, len, dictionary);
			mEndPoint = GeometryStep.Link<IfcPlacement>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// IFC4X3: a curve (BaseCurve) with the cant of its segments.
	/// </summary>
	[Serializable]
	public class IfcSegmentedReferenceCurve : IfcCompositeCurve
	{
		/// <summary>
		/// Stores a base curve, segments and an end point; its curve comes from
		/// IfcCompositeCurve.GetCurve.
		/// </summary>
		internal IfcBoundedCurve mBaseCurve = null;
		internal IfcPlacement mEndPoint = null;
		public IfcBoundedCurve BaseCurve { get { return mBaseCurve; } set { mBaseCurve = value; } }
		public IfcPlacement EndPoint { get { return mEndPoint; } set { mEndPoint = value; } }
		internal IfcSegmentedReferenceCurve() : base() { }
		internal IfcSegmentedReferenceCurve(DatabaseIfc db, IfcSegmentedReferenceCurve c, DuplicateOptions options) : base(db, c, options) { mBaseCurve = db.Factory.Duplicate(c.mBaseCurve, options); if (c.mEndPoint != null) mEndPoint = db.Factory.Duplicate(c.mEndPoint, options); }
		public IfcSegmentedReferenceCurve(IfcBoundedCurve baseCurve, IEnumerable<IfcSegment> segments) : base(segments) { mBaseCurve = baseCurve; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "BaseCurve", mBaseCurve, this, options);
			GeometryStep.SetJson(obj, "EndPoint", mEndPoint, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mBaseCurve = mDatabase.ParseJsonObject<IfcBoundedCurve>(obj["BaseCurve"] as JObject);
			mEndPoint = mDatabase.ParseJsonObject<IfcPlacement>(obj["EndPoint"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "BaseCurve", mBaseCurve, this, processed);
			GeometryStep.AppendXml(xml, "EndPoint", mEndPoint, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mBaseCurve = GeometryStep.ReadXml<IfcBoundedCurve>(mDatabase, xml, "BaseCurve");
			mEndPoint = GeometryStep.ReadXml<IfcPlacement>(mDatabase, xml, "EndPoint");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4X3; the base curve is required and the end point optional.
			if (release < ReleaseVersion.IFC4X3)
				return null;
			return base.BuildStringSTEP(release) + ",#" + mBaseCurve.StepId + "," + GeometryStep.Link(mEndPoint);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mBaseCurve = GeometryStep.Link<IfcBoundedCurve>(str, ref pos, len, dictionary);
			mEndPoint = GeometryStep.Link<IfcPlacement>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// Common attributes of B-spline curves; the knots and weights are held by the subclasses that
	/// define them.
	/// </summary>
	[Serializable]
	public abstract class IfcBSplineCurve : IfcBoundedCurve
	{
		internal int mDegree = 0;
		internal LIST<IfcCartesianPoint> mControlPointsList = new LIST<IfcCartesianPoint>();
		internal IfcBSplineCurveForm mCurveForm = IfcBSplineCurveForm.UNSPECIFIED;
		/// <summary>
		/// UNKNOWN is written as .U., as these are LOGICAL attributes.
		/// </summary>
		internal IfcLogicalEnum mClosedCurve = IfcLogicalEnum.UNKNOWN, mSelfIntersect = IfcLogicalEnum.UNKNOWN;
		public int Degree { get { return mDegree; } set { mDegree = value; } }
		public LIST<IfcCartesianPoint> ControlPointsList { get { return mControlPointsList; } }
		public IfcBSplineCurveForm CurveForm { get { return mCurveForm; } set { mCurveForm = value; } }
		public IfcLogicalEnum ClosedCurve { get { return mClosedCurve; } set { mClosedCurve = value; } }
		public IfcLogicalEnum SelfIntersect { get { return mSelfIntersect; } set { mSelfIntersect = value; } }

		protected IfcBSplineCurve() : base() { }
		protected IfcBSplineCurve(DatabaseIfc db, int degree, IEnumerable<IfcCartesianPoint> controlPoints) : base(db) { mDegree = degree; mControlPointsList.AddRange(controlPoints); }
		protected IfcBSplineCurve(DatabaseIfc db, IfcBSplineCurve c, DuplicateOptions options) : base(db, c, options)
		{
			mDegree = c.mDegree;
			mControlPointsList.AddRange(c.mControlPointsList.Select(x => db.Factory.Duplicate(x, options)));
			mCurveForm = c.mCurveForm;
			mClosedCurve = c.mClosedCurve;
			mSelfIntersect = c.mSelfIntersect;
		}
		/// <summary>
		/// The point at the distance along the curve (generated to the tolerance) and the unit
		/// tangent there; Point3d.Unset where the distance is not on the curve.
		/// </summary>
		public Point3d PointAt(double distance, double tolerance, out Vector3d tangent)
		{
			tangent = Vector3d.Unset;
			// The tolerance is used for both tolerances of the options, with the database's angle
			// tolerance; LengthParameter measures from the curve's start.
			Curve curve = GetCurve(new GeometryGenerateOptions(tolerance, tolerance, mDatabase.ToleranceAngleRadians), null);
			double t;
			if (curve == null || !curve.LengthParameter(distance, out t))
				return Point3d.Unset;
			tangent = curve.TangentAt(t);
			return curve.PointAt(t);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Degree"] = mDegree;
			GeometryStep.SetJson(obj, "ControlPointsList", mControlPointsList.Cast<IBaseClassIfc>(), this, options);
			obj["CurveForm"] = mCurveForm.ToString();
			obj["ClosedCurve"] = mClosedCurve.ToString();
			obj["SelfIntersect"] = mSelfIntersect.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Degree"] != null)
				mDegree = obj["Degree"].Value<int>();
			mControlPointsList.AddRange(GeometryStep.ParseJson<IfcCartesianPoint>(mDatabase, obj["ControlPointsList"]));
			if (obj["CurveForm"] != null)
				Enum.TryParse(obj["CurveForm"].Value<string>(), true, out mCurveForm);
			if (obj["ClosedCurve"] != null)
				Enum.TryParse(obj["ClosedCurve"].Value<string>(), true, out mClosedCurve);
			if (obj["SelfIntersect"] != null)
				Enum.TryParse(obj["SelfIntersect"].Value<string>(), true, out mSelfIntersect);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("Degree", mDegree.ToString().ToLower());
			GeometryStep.AppendXml(xml, "ControlPointsList", mControlPointsList.Cast<IBaseClassIfc>(), this, processed);
			xml.SetAttribute("CurveForm", mCurveForm.ToString().ToLower());
			xml.SetAttribute("ClosedCurve", mClosedCurve.ToString().ToLower());
			xml.SetAttribute("SelfIntersect", mSelfIntersect.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Degree"))
				mDegree = int.Parse(xml.GetAttribute("Degree"));
			mControlPointsList.AddRange(GeometryStep.ReadXmlList<IfcCartesianPoint>(mDatabase, xml, "ControlPointsList"));
			if (xml.HasAttribute("CurveForm"))
				Enum.TryParse(xml.GetAttribute("CurveForm"), true, out mCurveForm);
			if (xml.HasAttribute("ClosedCurve"))
				Enum.TryParse(xml.GetAttribute("ClosedCurve"), true, out mClosedCurve);
			if (xml.HasAttribute("SelfIntersect"))
				Enum.TryParse(xml.GetAttribute("SelfIntersect"), true, out mSelfIntersect);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Example: degree 3 with four points writes 3,(#1,#2,#3,#4),.UNSPECIFIED.,.F.,.U. when
			// ClosedCurve is FALSE and SelfIntersect unknown.
			return mDegree + "," + GeometryStep.Links(mControlPointsList) + "," + GeometryStep.Enum(mCurveForm) + "," + GeometryStep.Logical(mClosedCurve) + "," + GeometryStep.Logical(mSelfIntersect);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDegree = ParserSTEP.StripInt(str, ref pos, len);
			// Links that are not cartesian points are dropped.
			mControlPointsList.AddRange(GeometryStep.Links<IfcCartesianPoint>(str, ref pos, len, dictionary));
			mCurveForm = GeometryStep.ParseEnum(str, ref pos, len, IfcBSplineCurveForm.UNSPECIFIED);
			mClosedCurve = GeometryStep.ParseLogical(str, ref pos, len);
			mSelfIntersect = GeometryStep.ParseLogical(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcBSplineCurveWithKnots : IfcBSplineCurve
	{
		/// <summary>
		/// The arc the curve lies on within tol; else Arc.Unset.
		/// </summary>
		internal Arc tryArc(double tol)
		{
			Arc arc = Arc.Unset;
			// Generated at the database's tolerances without a cache.
			Curve curve = GetCurve(new GeometryGenerateOptions(mDatabase), null);
			if (curve == null || !curve.TryGetArc(out arc, tol))
				return Arc.Unset;
			return arc;
		}
		/// <summary>
		/// One multiplicity per distinct knot; their sum is the length of the full knot vector.
		/// </summary>
		internal List<int> mKnotMultiplicities = new List<int>();
		internal List<double> mKnots = new List<double>();
		internal IfcKnotType mKnotSpec = IfcKnotType.UNSPECIFIED;
		public List<int> KnotMultiplicities { get { return mKnotMultiplicities; } }
		public List<double> Knots { get { return mKnots; } }
		public IfcKnotType KnotSpec { get { return mKnotSpec; } set { mKnotSpec = value; } }

		internal IfcBSplineCurveWithKnots() : base() { }
		internal IfcBSplineCurveWithKnots(DatabaseIfc db, IfcBSplineCurveWithKnots c, DuplicateOptions options) : base(db, c, options) { mKnotMultiplicities.AddRange(c.mKnotMultiplicities); mKnots.AddRange(c.mKnots); mKnotSpec = c.mKnotSpec; }
		/// <summary>
		/// Takes the database of the first control point, so at least one is needed.
		/// </summary>
		public IfcBSplineCurveWithKnots(int degree, IEnumerable<IfcCartesianPoint> controlPoints, IEnumerable<int> multiplicities, IEnumerable<double> knots, IfcKnotType knotSpec) : base(controlPoints.First().Database, degree, controlPoints)
		{
			mKnotMultiplicities.AddRange(multiplicities);
			mKnots.AddRange(knots);
			mKnotSpec = knotSpec;
		}
		/// <summary>
		/// Rhino's knot vector leaves out the first and last knot of the full vector.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			IfcRationalBSplineCurveWithKnots rational = this as IfcRationalBSplineCurveWithKnots;
			// Dimension 3, rational only for the rational subclass, order degree + 1, one Rhino
			// control point per IFC point.
			NurbsCurve nc = new NurbsCurve(3, rational != null, mDegree + 1, mControlPointsList.Count);
			for (int i = 0; i < mControlPointsList.Count; i++)
			{
				if (rational != null)
					nc.Points.SetPoint(i, mControlPointsList[i].Location, rational.mWeightsData[i]);
				else
					nc.Points.SetPoint(i, mControlPointsList[i].Location);
			}
			// Expands the distinct knots by multiplicity. Example: knots (0, 1) with
			// multiplicities (4, 4) give 0,0,0,0,1,1,1,1, and dropping the first and last gives
			// Rhino's 0,0,0,1,1,1.
			List<double> knots = new List<double>();
			for (int i = 0; i < mKnots.Count; i++)
				for (int j = 0; j < mKnotMultiplicities[i]; j++)
					knots.Add(mKnots[i]);
			// Copies the full vector without its first and last entries, stopping at Rhino's knot
			// count.
			for (int i = 1; i < knots.Count - 1 && i - 1 < nc.Knots.Count; i++)
				nc.Knots[i - 1] = knots[i];
			return nc;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["KnotMultiplicities"] = new JArray(mKnotMultiplicities);
			obj["Knots"] = new JArray(mKnots);
			obj["KnotSpec"] = mKnotSpec.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["KnotMultiplicities"] is JArray knotMultiplicities)
				mKnotMultiplicities = knotMultiplicities.Select(x => x.Value<int>()).ToList();
			if (obj["Knots"] is JArray knots)
				mKnots = knots.Select(x => x.Value<double>()).ToList();
			if (obj["KnotSpec"] != null)
				Enum.TryParse(obj["KnotSpec"].Value<string>(), true, out mKnotSpec);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("KnotMultiplicities", string.Join(" ", mKnotMultiplicities.Select(x => x.ToString())));
			xml.SetAttribute("Knots", string.Join(" ", mKnots.Select(x => ParserSTEP.DoubleToString(x))));
			xml.SetAttribute("KnotSpec", mKnotSpec.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("KnotMultiplicities"))
				mKnotMultiplicities = xml.GetAttribute("KnotMultiplicities").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();
			if (xml.HasAttribute("Knots"))
				mKnots = xml.GetAttribute("Knots").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ParserSTEP.ParseDouble(x)).ToList();
			if (xml.HasAttribute("KnotSpec"))
				Enum.TryParse(xml.GetAttribute("KnotSpec"), true, out mKnotSpec);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4; the multiplicities, the knots and the knot type follow the
			// base attributes.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Ints(mKnotMultiplicities) + "," + GeometryStep.Doubles(mKnots) + "," + GeometryStep.Enum(mKnotSpec);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mKnotMultiplicities = ParserSTEP.StripListInt(str, ref pos, len);
			mKnots = ParserSTEP.StripListDouble(str, ref pos, len);
			mKnotSpec = GeometryStep.ParseEnum(str, ref pos, len, IfcKnotType.UNSPECIFIED);
		}
	}
	[Serializable]
	public class IfcRationalBSplineCurveWithKnots : IfcBSplineCurveWithKnots
	{
		/// <summary>
		/// One weight per control point, in the same order.
		/// </summary>
		internal List<double> mWeightsData = new List<double>();
		public List<double> WeightsData { get { return mWeightsData; } }
		internal IfcRationalBSplineCurveWithKnots() : base() { }
		internal IfcRationalBSplineCurveWithKnots(DatabaseIfc db, IfcRationalBSplineCurveWithKnots c, DuplicateOptions options) : base(db, c, options) { mWeightsData.AddRange(c.mWeightsData); }
		public IfcRationalBSplineCurveWithKnots(int degree, IEnumerable<IfcCartesianPoint> controlPoints, IEnumerable<int> multiplicities, IEnumerable<double> knots, IfcKnotType knotSpec, IEnumerable<double> weights)
			: base(degree, controlPoints, multiplicities, knots, knotSpec) { mWeightsData.AddRange(weights); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["WeightsData"] = new JArray(mWeightsData);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["WeightsData"] is JArray weightsData)
				mWeightsData = weightsData.Select(x => x.Value<double>()).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("WeightsData", string.Join(" ", mWeightsData.Select(x => ParserSTEP.DoubleToString(x))));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("WeightsData"))
				mWeightsData = xml.GetAttribute("WeightsData").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ParserSTEP.ParseDouble(x)).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4; the weights follow the knot attributes.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Doubles(mWeightsData);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mWeightsData = ParserSTEP.StripListDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// IFC4X3: a point given by its distance along a curve and its offsets from there.
	/// </summary>
	[Serializable]
	public class IfcPointByDistanceExpression : IfcPoint
	{
		/// <summary>
		/// Offsets default to NaN, meaning unset, and are left out of every form written.
		/// </summary>
		internal double mDistanceAlong = 0, mOffsetLateral = double.NaN, mOffsetVertical = double.NaN, mOffsetLongitudinal = double.NaN;
		internal IfcCurve mBasisCurve = null;
		// Before IFC4X3_RC2: the distance is measured along the horizontal projection of the curve.
		internal bool mAlongHorizontal = false;
		public double DistanceAlong { get { return mDistanceAlong; } set { mDistanceAlong = value; } }
		public double OffsetLateral { get { return mOffsetLateral; } set { mOffsetLateral = value; } }
		public double OffsetVertical { get { return mOffsetVertical; } set { mOffsetVertical = value; } }
		public double OffsetLongitudinal { get { return mOffsetLongitudinal; } set { mOffsetLongitudinal = value; } }
		public IfcCurve BasisCurve { get { return mBasisCurve; } set { mBasisCurve = value; } }

		internal IfcPointByDistanceExpression() : base() { }
		internal IfcPointByDistanceExpression(DatabaseIfc db, IfcPointByDistanceExpression p, DuplicateOptions options) : base(db, p, options)
		{
			mDistanceAlong = p.mDistanceAlong;
			mOffsetLateral = p.mOffsetLateral;
			mOffsetVertical = p.mOffsetVertical;
			mOffsetLongitudinal = p.mOffsetLongitudinal;
			mBasisCurve = db.Factory.Duplicate(p.mBasisCurve, options);
			mAlongHorizontal = p.mAlongHorizontal;
		}
		/// <summary>
		/// The IFC4X3 form, which names the curve the distance runs along.
		/// </summary>
		public IfcPointByDistanceExpression(double distanceAlong, IfcCurve basisCurve) : base(basisCurve.Database) { mDistanceAlong = distanceAlong; mBasisCurve = basisCurve; }
		/// <summary>
		/// A distance along the curve that holds the expression (before IFC4X3_RC2).
		/// </summary>
		public IfcPointByDistanceExpression(DatabaseIfc db, double distanceAlong) : base(db) { mDistanceAlong = distanceAlong; }
		/// <summary>
		/// The plane at the distance along the basis curve, moved by the lateral offset (to the
		/// left in plan) and the vertical offset: x along the curve, z up.
		/// </summary>
		public override Point3d Location { get { return mBasisCurve == null ? Point3d.Unset : GetPlane(new GeometryGenerateOptions(mDatabase), null).Origin; } }
		internal Plane GetPlane(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve curve = mBasisCurve.GetCurve(options, cache);
			double t;
			// The distance is turned into a fraction of the curve's length; example: 30 along a
			// curve 120 long asks for 0.25. A failed lookup gives an unset plane.
			if (curve == null || !curve.NormalizedLengthParameter(mDistanceAlong / curve.GetLength(), out t))
				return Plane.Unset;
			Point3d origin = curve.PointAt(t);
			// left is up cross the tangent, so a positive lateral offset moves the point left in
			// plan.
			Vector3d x = curve.TangentAt(t), left = Vector3d.CrossProduct(Vector3d.ZAxis, x);
			left.Unitize();
			if (!double.IsNaN(mOffsetLateral))
				origin += left * mOffsetLateral;
			if (!double.IsNaN(mOffsetVertical))
				origin += Vector3d.ZAxis * mOffsetVertical;
			// x along the tangent and y to the left; the plane's normal points up for a level
			// tangent.
			return new Plane(origin, x, Vector3d.CrossProduct(Vector3d.ZAxis, x));
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mDistanceAlong))
				obj["DistanceAlong"] = mDistanceAlong;
			if (!double.IsNaN(mOffsetLateral))
				obj["OffsetLateral"] = mOffsetLateral;
			if (!double.IsNaN(mOffsetVertical))
				obj["OffsetVertical"] = mOffsetVertical;
			if (!double.IsNaN(mOffsetLongitudinal))
				obj["OffsetLongitudinal"] = mOffsetLongitudinal;
			GeometryStep.SetJson(obj, "BasisCurve", mBasisCurve, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDistanceAlong = extractDouble(obj["DistanceAlong"]);
			mOffsetLateral = extractDouble(obj["OffsetLateral"]);
			mOffsetVertical = extractDouble(obj["OffsetVertical"]);
			mOffsetLongitudinal = extractDouble(obj["OffsetLongitudinal"]);
			mBasisCurve = mDatabase.ParseJsonObject<IfcCurve>(obj["BasisCurve"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mDistanceAlong))
				xml.SetAttribute("DistanceAlong", ParserSTEP.DoubleToString(mDistanceAlong));
			if (!double.IsNaN(mOffsetLateral))
				xml.SetAttribute("OffsetLateral", ParserSTEP.DoubleToString(mOffsetLateral));
			if (!double.IsNaN(mOffsetVertical))
				xml.SetAttribute("OffsetVertical", ParserSTEP.DoubleToString(mOffsetVertical));
			if (!double.IsNaN(mOffsetLongitudinal))
				xml.SetAttribute("OffsetLongitudinal", ParserSTEP.DoubleToString(mOffsetLongitudinal));
			GeometryStep.AppendXml(xml, "BasisCurve", mBasisCurve, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("DistanceAlong"))
				mDistanceAlong = ParserSTEP.ParseDouble(xml.GetAttribute("DistanceAlong"));
			if (xml.HasAttribute("OffsetLateral"))
				mOffsetLateral = ParserSTEP.ParseDouble(xml.GetAttribute("OffsetLateral"));
			if (xml.HasAttribute("OffsetVertical"))
				mOffsetVertical = ParserSTEP.ParseDouble(xml.GetAttribute("OffsetVertical"));
			if (xml.HasAttribute("OffsetLongitudinal"))
				mOffsetLongitudinal = ParserSTEP.ParseDouble(xml.GetAttribute("OffsetLongitudinal"));
			mBasisCurve = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "BasisCurve");
		}
		/// <summary>
		/// IFC4X1 to IFC4X3_RC1 name it IfcDistanceExpression, with no basis curve.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4X3_RC2 ? "IfcDistanceExpression" : "IfcPointByDistanceExpression"; } }
		/// <summary>
		/// Returns null before IFC4X1. Before IFC4X3_RC2 the plain distance, the three offsets and
		/// the horizontal flag are written; after it the distance as IFCLENGTHMEASURE, the offsets
		/// and the curve link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4X1)
				return null;
			string offsets = ParserSTEP.DoubleOptionalToString(mOffsetLateral) + "," + ParserSTEP.DoubleOptionalToString(mOffsetVertical) + "," + ParserSTEP.DoubleOptionalToString(mOffsetLongitudinal);
			if (release < ReleaseVersion.IFC4X3_RC2)
				return formatLength(mDistanceAlong) + "," + offsets + "," + ParserSTEP.BoolToString(mAlongHorizontal);
			return "IFCLENGTHMEASURE(" + formatLength(mDistanceAlong) + ")," + offsets + ",#" + mBasisCurve.StepId;
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The same four numbers in both forms; only the last attribute differs by release.
			mDistanceAlong = ParserSTEP.StripDouble(str, ref pos, len);
			mOffsetLateral = ParserSTEP.StripDouble(str, ref pos, len);
			mOffsetVertical = ParserSTEP.StripDouble(str, ref pos, len);
			mOffsetLongitudinal = ParserSTEP.StripDouble(str, ref pos, len);
			if (release < ReleaseVersion.IFC4X3_RC2)
				mAlongHorizontal = ParserSTEP.StripBool(str, ref pos, len);
			else
				mBasisCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// The name IFC4X1 to IFC4X3_RC1 give IfcPointByDistanceExpression, so that their files read back.
	/// </summary>
	[Serializable]
	public class IfcDistanceExpression : IfcPointByDistanceExpression
	{
		internal IfcDistanceExpression() : base() { }
		internal IfcDistanceExpression(DatabaseIfc db, IfcDistanceExpression e, DuplicateOptions options) : base(db, e, options) { }
	}
	/// <summary>
	/// A point at a parameter of a curve.
	/// </summary>
	[Serializable]
	public class IfcPointOnCurve : IfcPoint
	{
		internal IfcCurve mBasisCurve = null;
		internal double mPointParameter = 0;
		public IfcCurve BasisCurve { get { return mBasisCurve; } set { mBasisCurve = value; } }
		public double PointParameter { get { return mPointParameter; } set { mPointParameter = value; } }

		internal IfcPointOnCurve() : base() { }
		internal IfcPointOnCurve(DatabaseIfc db, IfcPointOnCurve p, DuplicateOptions options) : base(db, p, options) { mBasisCurve = db.Factory.Duplicate(p.mBasisCurve, options); mPointParameter = p.mPointParameter; }
		public IfcPointOnCurve(IfcCurve basisCurve, double pointParameter) : base(basisCurve.Database) { mBasisCurve = basisCurve; mPointParameter = pointParameter; }
		/// <summary>
		/// The point at the Rhino parameter of the generated curve; unset without a curve.
		/// </summary>
		public override Point3d Location { get { Curve curve = mBasisCurve == null ? null : mBasisCurve.Curve(); return curve == null ? Point3d.Unset : curve.PointAt(mPointParameter); } }
		/// <summary>
		/// STEP holds the curve link and the parameter as written by DoubleToString.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mBasisCurve.StepId + "," + ParserSTEP.DoubleToString(mPointParameter); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mBasisCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mPointParameter = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// Base of offset curves, holding the curve they are offset from.
	/// </summary>
	[Serializable]
	public abstract class IfcOffsetCurve : IfcCurve
	{
		internal IfcCurve mBasisCurve = null;
		public IfcCurve BasisCurve { get { return mBasisCurve; } set { mBasisCurve = value; } }
		protected IfcOffsetCurve() : base() { }
		protected IfcOffsetCurve(IfcCurve basisCurve) : base(basisCurve.Database) { mBasisCurve = basisCurve; }
		protected IfcOffsetCurve(DatabaseIfc db, IfcOffsetCurve c, DuplicateOptions options) : base(db, c, options) { mBasisCurve = db.Factory.Duplicate(c.mBasisCurve, options); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "BasisCurve", mBasisCurve, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mBasisCurve = mDatabase.ParseJsonObject<IfcCurve>(obj["BasisCurve"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "BasisCurve", mBasisCurve, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mBasisCurve = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "BasisCurve");
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mBasisCurve.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mBasisCurve = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcOffsetCurveByDistances : IfcOffsetCurve
	{
		internal LIST<IfcPointByDistanceExpression> mOffsetValues = new LIST<IfcPointByDistanceExpression>();
		/// <summary>
		/// An empty tag is written as $.
		/// </summary>
		internal string mTag = "";
		public LIST<IfcPointByDistanceExpression> OffsetValues { get { return mOffsetValues; } }
		public string Tag { get { return mTag; } set { mTag = value; } }
		internal IfcOffsetCurveByDistances() : base() { }
		internal IfcOffsetCurveByDistances(DatabaseIfc db, IfcOffsetCurveByDistances c, DuplicateOptions options) : base(db, c, options) { mOffsetValues.AddRange(c.mOffsetValues.Select(x => db.Factory.Duplicate(x, options))); mTag = c.mTag; }
		public IfcOffsetCurveByDistances(IfcCurve basisCurve, IEnumerable<IfcPointByDistanceExpression> offsetValues) : base(basisCurve) { mOffsetValues.AddRange(offsetValues); }
		/// <summary>
		/// The points at the offsets, joined in order.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			List<Point3d> points = new List<Point3d>();
			foreach (IfcPointByDistanceExpression offset in mOffsetValues)
			{
				// Each plane comes from the expression's own basis curve; invalid planes are
				// skipped and fewer than two points give null.
				Plane plane = offset.GetPlane(options, cache);
				if (plane.IsValid)
					points.Add(plane.Origin);
			}
			return points.Count < 2 ? null : new PolylineCurve(points);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "OffsetValues", mOffsetValues.Cast<IBaseClassIfc>(), this, options);
			if (!string.IsNullOrEmpty(mTag))
				obj["Tag"] = mTag;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mOffsetValues.AddRange(GeometryStep.ParseJson<IfcPointByDistanceExpression>(mDatabase, obj["OffsetValues"]));
			mTag = extractString(obj["Tag"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "OffsetValues", mOffsetValues.Cast<IBaseClassIfc>(), this, processed);
			if (!string.IsNullOrEmpty(mTag))
				xml.SetAttribute("Tag", mTag);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mOffsetValues.AddRange(GeometryStep.ReadXmlList<IfcPointByDistanceExpression>(mDatabase, xml, "OffsetValues"));
			if (xml.HasAttribute("Tag"))
				mTag = xml.GetAttribute("Tag");
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4X1)
				return null;
			// Returns null before IFC4X1; the offsets as a list of links, then the tag.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Links(mOffsetValues) + "," + GeometryStep.Text(mTag);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mOffsetValues.AddRange(GeometryStep.Links<IfcPointByDistanceExpression>(str, ref pos, len, dictionary));
			// The tag is decoded after being stripped from the line.
			mTag = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
}
namespace ZenviNia.Ifc
{
	/// <summary>
	/// Base of surfaces: GetSurface gives Rhino geometry, cut to a bounding box for unbounded ones;
	/// the static helpers build IFC surfaces from Rhino ones.
	/// </summary>
	[Serializable]
	public abstract class IfcSurface : IfcGeometricRepresentationItem, IfcGeometricSetSelect, IfcSurfaceOrFaceSurface
	{
		/// <summary>
		/// The surface as an IFC surface: a plane where it is planar within the tolerance, else a
		/// B-spline surface of its NURBS form; null where it has none.
		/// </summary>
		internal static IfcSurface construct(DatabaseIfc db, Surface surface, GeometryOptions options, List<int> addedEntities)
		{
			Plane plane;
			// Planarity is checked first, so a flat surface is written as an IfcPlane rather than
			// a B-spline.
			if (surface.TryGetPlane(out plane, options.Tolerance))
			{
				IfcPlane result = new IfcPlane(db, plane);
				addedEntities.Add(result.StepId);
				return result;
			}
			NurbsSurface nurbs = surface.ToNurbsSurface();
			if (nurbs == null)
				return null;
			return new IfcBSplineSurfaceWithKnots(db, nurbs, addedEntities);
		}
		/// <summary>
		/// The distinct knots of a Rhino knot vector with their multiplicities, an end knot more at
		/// each end as IFC counts them.
		/// </summary>
		internal static void knotsOf(Rhino.Geometry.Collections.NurbsSurfaceKnotList list, out List<double> knots, out List<int> multiplicities)
		{
			knots = new List<double>();
			multiplicities = new List<int>();
			// Example: Rhino knots 0,0,1,2,2 of a quadratic give knots (0, 1, 2) with
			// multiplicities (2, 1, 2), then (3, 1, 3) with the end knots added.
			for (int i = 0; i < list.Count; i++)
			{
				if (knots.Count > 0 && Math.Abs(knots[knots.Count - 1] - list[i]) < 1e-12)
					multiplicities[multiplicities.Count - 1]++;
				else
				{
					knots.Add(list[i]);
					multiplicities.Add(1);
				}
			}
			// An empty knot list gives empty lists.
			if (multiplicities.Count > 0)
			{
				multiplicities[0]++;
				multiplicities[multiplicities.Count - 1]++;
			}
		}
		protected IfcSurface() : base() { }
		protected IfcSurface(DatabaseIfc db) : base(db) { }
		protected IfcSurface(DatabaseIfc db, IfcSurface s, DuplicateOptions options) : base(db, s, options) { }
		/// <summary>
		/// The surface as Rhino geometry, unbounded surfaces cut to the extents of bb; null where
		/// it has none.
		/// </summary>
		internal virtual Surface GetSurface(BoundingBox bb, GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		/// <summary>
		/// The extents of the corners of bb in the frame of plane.
		/// </summary>
		protected static void extents(Plane plane, BoundingBox bb, out Interval x, out Interval y, out Interval z)
		{
			x = Interval.Unset;
			y = Interval.Unset;
			z = Interval.Unset;
			// Example: the world XY plane at the origin and a box from (0, 0, 0) to (2, 3, 4) give
			// x [0, 2], y [0, 3] and z [0, 4]; the first corner starts each interval.
			foreach (Point3d corner in bb.GetCorners())
			{
				Point3d p;
				plane.RemapToPlaneSpace(corner, out p);
				x = x.IsValid ? new Interval(Math.Min(x.Min, p.X), Math.Max(x.Max, p.X)) : new Interval(p.X, p.X);
				y = y.IsValid ? new Interval(Math.Min(y.Min, p.Y), Math.Max(y.Max, p.Y)) : new Interval(p.Y, p.Y);
				z = z.IsValid ? new Interval(Math.Min(z.Min, p.Z), Math.Max(z.Max, p.Z)) : new Interval(p.Z, p.Z);
			}
		}
	}
	[Serializable]
	public abstract class IfcElementarySurface : IfcSurface
	{
		/// <summary>
		/// The position is required in STEP.
		/// </summary>
		internal IfcAxis2Placement3D mPosition = null;
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }
		protected IfcElementarySurface() : base() { }
		protected IfcElementarySurface(IfcAxis2Placement3D position) : base(position.Database) { mPosition = position; }
		protected IfcElementarySurface(DatabaseIfc db, IfcElementarySurface s, DuplicateOptions options) : base(db, s, options) { mPosition = db.Factory.Duplicate(s.mPosition, options); }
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
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mPosition.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPosition = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// An unbounded plane; GetSurface cuts it to the box it is drawn in.
	/// </summary>
	[Serializable]
	public class IfcPlane : IfcElementarySurface
	{
		internal IfcPlane() : base() { }
		internal IfcPlane(DatabaseIfc db, IfcPlane p, DuplicateOptions options) : base(db, p, options) { }
		public IfcPlane(IfcAxis2Placement3D position) : base(position) { }
		public IfcPlane(DatabaseIfc db, Plane plane) : base(new IfcAxis2Placement3D(db, plane)) { }
		internal IfcPlane(DatabaseIfc db, Plane plane, List<int> addedEntities) : base(new IfcAxis2Placement3D(db, plane, addedEntities)) { addedEntities.Add(StepId); }
		/// <summary>
		/// The plane of the position, which must be set.
		/// </summary>
		public Plane Plane { get { return mPosition.Plane(); } }
		internal override Surface GetSurface(BoundingBox bb, GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return ConvertPlane(Plane, bb); }
		/// <summary>
		/// The part of the plane over the corners of bb.
		/// </summary>
		internal static Surface ConvertPlane(Plane plane, BoundingBox bb)
		{
			Interval x, y, z;
			extents(plane, bb, out x, out y, out z);
			// The extents in the plane's x and y become the patch's domain, so it covers the box's
			// projection; z is not used.
			return x.IsValid ? new PlaneSurface(plane, x, y) : null;
		}
	}
	[Serializable]
	public class IfcCylindricalSurface : IfcElementarySurface
	{
		internal double mRadius = 0;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		internal IfcCylindricalSurface() : base() { }
		internal IfcCylindricalSurface(DatabaseIfc db, IfcCylindricalSurface s, DuplicateOptions options) : base(db, s, options) { mRadius = s.mRadius; }
		public IfcCylindricalSurface(IfcAxis2Placement3D position, double radius) : base(position) { mRadius = radius; }
		/// <summary>
		/// The cylinder over the height of bb along its axis.
		/// </summary>
		internal Cylinder cylinder(BoundingBox bb)
		{
			Interval x, y, z;
			Plane plane = mPosition.Plane();
			extents(plane, bb, out x, out y, out z);
			// An invalid height gives an unset cylinder.
			if (!z.IsValid)
				return Cylinder.Unset;
			// The origin moves along the axis to the lowest corner. Example: corners from −1 to 3
			// along the axis give a cylinder starting at −1 with height 4.
			plane.Origin = plane.PointAt(0, 0, z.Min);
			return new Cylinder(new Circle(plane, mRadius), z.Length);
		}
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
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4.
			if (release < ReleaseVersion.IFC4)
				return null;
			return base.BuildStringSTEP(release) + "," + formatLength(mRadius);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// A sphere of Radius centred on its position; it has no GetSurface of its own.
	/// </summary>
	[Serializable]
	public class IfcSphericalSurface : IfcElementarySurface
	{
		internal double mRadius = 0;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		internal IfcSphericalSurface() : base() { }
		internal IfcSphericalSurface(DatabaseIfc db, IfcSphericalSurface s, DuplicateOptions options) : base(db, s, options) { mRadius = s.mRadius; }
		public IfcSphericalSurface(IfcAxis2Placement3D position, double radius) : base(position) { mRadius = radius; }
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
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4.
			if (release < ReleaseVersion.IFC4)
				return null;
			return base.BuildStringSTEP(release) + "," + formatLength(mRadius);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// A torus with both radii about its position's axis; it has no GetSurface of its own.
	/// </summary>
	[Serializable]
	public class IfcToroidalSurface : IfcElementarySurface
	{
		internal double mMajorRadius = 0, mMinorRadius = 0;
		public double MajorRadius { get { return mMajorRadius; } set { mMajorRadius = value; } }
		public double MinorRadius { get { return mMinorRadius; } set { mMinorRadius = value; } }
		internal IfcToroidalSurface() : base() { }
		internal IfcToroidalSurface(DatabaseIfc db, IfcToroidalSurface s, DuplicateOptions options) : base(db, s, options) { mMajorRadius = s.mMajorRadius; mMinorRadius = s.mMinorRadius; }
		public IfcToroidalSurface(IfcAxis2Placement3D position, double majorRadius, double minorRadius) : base(position) { mMajorRadius = majorRadius; mMinorRadius = minorRadius; }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mMajorRadius))
				obj["MajorRadius"] = mMajorRadius;
			if (!double.IsNaN(mMinorRadius))
				obj["MinorRadius"] = mMinorRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mMajorRadius = extractDouble(obj["MajorRadius"]);
			mMinorRadius = extractDouble(obj["MinorRadius"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mMajorRadius))
				xml.SetAttribute("MajorRadius", ParserSTEP.DoubleToString(mMajorRadius));
			if (!double.IsNaN(mMinorRadius))
				xml.SetAttribute("MinorRadius", ParserSTEP.DoubleToString(mMinorRadius));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("MajorRadius"))
				mMajorRadius = ParserSTEP.ParseDouble(xml.GetAttribute("MajorRadius"));
			if (xml.HasAttribute("MinorRadius"))
				mMinorRadius = ParserSTEP.ParseDouble(xml.GetAttribute("MinorRadius"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns null before IFC4.
			if (release < ReleaseVersion.IFC4)
				return null;
			return base.BuildStringSTEP(release) + "," + formatLength(mMajorRadius) + "," + formatLength(mMinorRadius);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mMajorRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mMinorRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// Base of swept surfaces: a profile and an optional placement of the sweep.
	/// </summary>
	[Serializable]
	public abstract class IfcSweptSurface : IfcSurface
	{
		internal IfcProfileDef mSweptCurve = null;
		internal IfcAxis2Placement3D mPosition = null;
		public IfcProfileDef SweptCurve { get { return mSweptCurve; } set { mSweptCurve = value; } }
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }
		/// <summary>
		/// The identity when there is no position.
		/// </summary>
		internal Transform getTransform() { return mPosition == null ? Transform.Identity : mPosition.Transform(); }
		protected IfcSweptSurface() : base() { }
		protected IfcSweptSurface(IfcProfileDef sweptCurve, IfcAxis2Placement3D position) : base(sweptCurve.Database) { mSweptCurve = sweptCurve; mPosition = position; }
		protected IfcSweptSurface(DatabaseIfc db, IfcSweptSurface s, DuplicateOptions options) : base(db, s, options) { mSweptCurve = db.Factory.Duplicate(s.mSweptCurve, options); if (s.mPosition != null) mPosition = db.Factory.Duplicate(s.mPosition, options); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "SweptCurve", mSweptCurve, this, options);
			GeometryStep.SetJson(obj, "Position", mPosition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mSweptCurve = mDatabase.ParseJsonObject<IfcProfileDef>(obj["SweptCurve"] as JObject);
			mPosition = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(obj["Position"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "SweptCurve", mSweptCurve, this, processed);
			GeometryStep.AppendXml(xml, "Position", mPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mSweptCurve = GeometryStep.ReadXml<IfcProfileDef>(mDatabase, xml, "SweptCurve");
			mPosition = GeometryStep.ReadXml<IfcAxis2Placement3D>(mDatabase, xml, "Position");
		}
		/// <summary>
		/// The profile is required; the position is written as $ when unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mSweptCurve.StepId + "," + GeometryStep.Link(mPosition); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mSweptCurve = GeometryStep.Link<IfcProfileDef>(str, ref pos, len, dictionary);
			mPosition = GeometryStep.Link<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}
	[Serializable]
	public class IfcSurfaceOfLinearExtrusion : IfcSweptSurface
	{
		/// <summary>
		/// The direction of extrusion; the length is Depth.
		/// </summary>
		internal IfcDirection mExtrudedDirection = null;
		internal double mDepth = 0;
		public IfcDirection ExtrudedDirection { get { return mExtrudedDirection; } set { mExtrudedDirection = value; } }
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		internal IfcSurfaceOfLinearExtrusion() : base() { }
		internal IfcSurfaceOfLinearExtrusion(DatabaseIfc db, IfcSurfaceOfLinearExtrusion s, DuplicateOptions options) : base(db, s, options) { mExtrudedDirection = db.Factory.Duplicate(s.mExtrudedDirection, options); mDepth = s.mDepth; }
		public IfcSurfaceOfLinearExtrusion(IfcProfileDef sweptCurve, IfcAxis2Placement3D position, IfcDirection direction, double depth) : base(sweptCurve, position) { mExtrudedDirection = direction; mDepth = depth; }
		/// <summary>
		/// The profile extruded along the vector (in the coordinates of the position plane) by its length.
		/// </summary>
		internal IfcSurfaceOfLinearExtrusion(IfcProfileDef sweptCurve, Plane position, Vector3d extrusion, List<int> addedEntities) : this(sweptCurve, new IfcAxis2Placement3D(sweptCurve.Database, position, addedEntities), new IfcDirection(sweptCurve.Database, extrusion, addedEntities), extrusion.Length) { addedEntities.Add(StepId); }
		/// <summary>
		/// Extruded along the z axis of the position.
		/// </summary>
		public IfcSurfaceOfLinearExtrusion(IfcProfileDef sweptCurve, IfcAxis2Placement3D position, double depth) : this(sweptCurve, position, new IfcDirection(sweptCurve.Database, 0, 0, 1), depth) { }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "ExtrudedDirection", mExtrudedDirection, this, options);
			if (!double.IsNaN(mDepth))
				obj["Depth"] = mDepth;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mExtrudedDirection = mDatabase.ParseJsonObject<IfcDirection>(obj["ExtrudedDirection"] as JObject);
			mDepth = extractDouble(obj["Depth"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "ExtrudedDirection", mExtrudedDirection, this, processed);
			if (!double.IsNaN(mDepth))
				xml.SetAttribute("Depth", ParserSTEP.DoubleToString(mDepth));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mExtrudedDirection = GeometryStep.ReadXml<IfcDirection>(mDatabase, xml, "ExtrudedDirection");
			if (xml.HasAttribute("Depth"))
				mDepth = ParserSTEP.ParseDouble(xml.GetAttribute("Depth"));
		}
		/// <summary>
		/// The direction and depth follow the profile and position.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mExtrudedDirection.StepId + "," + formatLength(mDepth); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mExtrudedDirection = GeometryStep.Link<IfcDirection>(str, ref pos, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcSurfaceOfRevolution : IfcSweptSurface
	{
		/// <summary>
		/// The axis the profile turns about.
		/// </summary>
		internal IfcAxis1Placement mAxisPosition = null;
		public IfcAxis1Placement AxisPosition { get { return mAxisPosition; } set { mAxisPosition = value; } }
		internal IfcSurfaceOfRevolution() : base() { }
		internal IfcSurfaceOfRevolution(DatabaseIfc db, IfcSurfaceOfRevolution s, DuplicateOptions options) : base(db, s, options) { mAxisPosition = db.Factory.Duplicate(s.mAxisPosition, options); }
		public IfcSurfaceOfRevolution(IfcProfileDef sweptCurve, IfcAxis2Placement3D position, IfcAxis1Placement axisPosition) : base(sweptCurve, position) { mAxisPosition = axisPosition; }
		/// <summary>
		/// The position's point and directions record their numbers before the surface.
		/// </summary>
		internal IfcSurfaceOfRevolution(IfcProfileDef sweptCurve, Plane position, IfcAxis1Placement axisPosition, List<int> addedEntities) : this(sweptCurve, new IfcAxis2Placement3D(sweptCurve.Database, position, addedEntities), axisPosition) { addedEntities.Add(StepId); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "AxisPosition", mAxisPosition, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mAxisPosition = mDatabase.ParseJsonObject<IfcAxis1Placement>(obj["AxisPosition"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "AxisPosition", mAxisPosition, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mAxisPosition = GeometryStep.ReadXml<IfcAxis1Placement>(mDatabase, xml, "AxisPosition");
		}
		/// <summary>
		/// The axis link follows the profile and position.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mAxisPosition.StepId; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mAxisPosition = GeometryStep.Link<IfcAxis1Placement>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>
	/// Common base of the bounded surfaces here.
	/// </summary>
	[Serializable]
	public abstract class IfcBoundedSurface : IfcSurface
	{
		protected IfcBoundedSurface() : base() { }
		protected IfcBoundedSurface(DatabaseIfc db) : base(db) { }
		protected IfcBoundedSurface(DatabaseIfc db, IfcBoundedSurface s, DuplicateOptions options) : base(db, s, options) { }
	}
	/// <summary>
	/// A plane cut by an outer boundary and any number of inner ones, each drawn in the plane's own
	/// coordinates.
	/// </summary>
	[Serializable]
	public class IfcCurveBoundedPlane : IfcBoundedSurface
	{
		internal IfcPlane mBasisSurface = null;
		internal IfcCurve mOuterBoundary = null;
		/// <summary>
		/// Inner boundaries; empty when the face has no holes.
		/// </summary>
		internal SET<IfcCurve> mInnerBoundaries = new SET<IfcCurve>();
		public IfcPlane BasisSurface { get { return mBasisSurface; } set { mBasisSurface = value; } }
		public IfcCurve OuterBoundary { get { return mOuterBoundary; } set { mOuterBoundary = value; } }
		public SET<IfcCurve> InnerBoundaries { get { return mInnerBoundaries; } }
		internal IfcCurveBoundedPlane() : base() { }
		internal IfcCurveBoundedPlane(DatabaseIfc db, IfcCurveBoundedPlane p, DuplicateOptions options) : base(db, p, options)
		{
			mBasisSurface = db.Factory.Duplicate(p.mBasisSurface, options);
			mOuterBoundary = db.Factory.Duplicate(p.mOuterBoundary, options);
			mInnerBoundaries.AddRange(p.mInnerBoundaries.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcCurveBoundedPlane(IfcPlane basis, IfcCurve outer) : base(basis.Database) { mBasisSurface = basis; mOuterBoundary = outer; }
		/// <summary>
		/// The planar face as a plane bounded by its loops, drawn in the plane's own coordinates;
		/// null when the face is not planar or a loop does not convert.
		/// </summary>
		internal static IfcCurveBoundedPlane construct(DatabaseIfc db, BrepFace face, ConvertCurveOptions options, List<int> addedEntities)
		{
			Plane plane;
			if (!face.TryGetPlane(out plane, options.Tolerance))
				return null;
			// Re-expresses each loop in the plane's coordinates so the boundaries lie at z 0 of
			// the basis plane.
			Transform toPlane = Transform.ChangeBasis(Plane.WorldXY, plane);
			List<IfcCurve> boundaries = new List<IfcCurve>();
			// Outer loop first, so boundaries[0] is the outer boundary; OrderBy keeps the inner
			// loops in their order.
			foreach (BrepLoop loop in face.Loops.OrderBy(x => x.LoopType == BrepLoopType.Outer ? 0 : 1))
			{
				Curve curve = loop.To3dCurve();
				if (curve == null)
					return null;
				curve.Transform(toPlane);
				IfcCurve boundary = IfcBoundedCurve.convertToIFCCurve(db, curve, options, addedEntities);
				if (boundary == null)
					return null;
				boundaries.Add(boundary);
			}
			// A face without loops gives null.
			if (boundaries.Count == 0)
				return null;
			// The basis plane is made without the list, so only its own number is recorded here.
			IfcPlane basis = new IfcPlane(db, plane);
			addedEntities.Add(basis.StepId);
			IfcCurveBoundedPlane result = new IfcCurveBoundedPlane(basis, boundaries[0]);
			foreach (IfcCurve inner in boundaries.Skip(1))
				result.mInnerBoundaries.Add(inner);
			addedEntities.Add(result.StepId);
			return result;
		}
		/// <summary>
		/// The plane of the first (outer) curve bounded by the curves, the others inner, drawn in
		/// the plane's own coordinates; null when the first curve is not planar or a curve does
		/// not convert.
		/// </summary>
		internal static IfcCurveBoundedPlane create(DatabaseIfc db, List<Curve> curves, ConvertCurveOptions options, List<int> addedEntities)
		{
			Plane plane;
			// The plane is taken from the first curve, and every curve is re-expressed in it.
			if (curves.Count == 0 || !curves[0].TryGetPlane(out plane, options.Tolerance))
				return null;
			Transform toPlane = Transform.ChangeBasis(Plane.WorldXY, plane);
			List<IfcCurve> boundaries = new List<IfcCurve>();
			foreach (Curve curve in curves)
			{
				// Works on a copy, so the caller's curves are not moved.
				Curve local = curve.DuplicateCurve();
				local.Transform(toPlane);
				IfcCurve boundary = IfcBoundedCurve.convertToIFCCurve(db, local, options, addedEntities);
				if (boundary == null)
					return null;
				boundaries.Add(boundary);
			}
			IfcPlane basis = new IfcPlane(db, plane);
			addedEntities.Add(basis.StepId);
			IfcCurveBoundedPlane result = new IfcCurveBoundedPlane(basis, boundaries[0]);
			foreach (IfcCurve inner in boundaries.Skip(1))
				result.mInnerBoundaries.Add(inner);
			addedEntities.Add(result.StepId);
			return result;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "BasisSurface", mBasisSurface, this, options);
			GeometryStep.SetJson(obj, "OuterBoundary", mOuterBoundary, this, options);
			GeometryStep.SetJson(obj, "InnerBoundaries", mInnerBoundaries.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mBasisSurface = mDatabase.ParseJsonObject<IfcPlane>(obj["BasisSurface"] as JObject);
			mOuterBoundary = mDatabase.ParseJsonObject<IfcCurve>(obj["OuterBoundary"] as JObject);
			mInnerBoundaries.AddRange(GeometryStep.ParseJson<IfcCurve>(mDatabase, obj["InnerBoundaries"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "BasisSurface", mBasisSurface, this, processed);
			GeometryStep.AppendXml(xml, "OuterBoundary", mOuterBoundary, this, processed);
			GeometryStep.AppendXml(xml, "InnerBoundaries", mInnerBoundaries.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mBasisSurface = GeometryStep.ReadXml<IfcPlane>(mDatabase, xml, "BasisSurface");
			mOuterBoundary = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "OuterBoundary");
			mInnerBoundaries.AddRange(GeometryStep.ReadXmlList<IfcCurve>(mDatabase, xml, "InnerBoundaries"));
		}
		/// <summary>
		/// The basis and the outer boundary are required; inner boundaries are written as a list,
		/// () when there are none.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mBasisSurface.StepId + ",#" + mOuterBoundary.StepId + "," + GeometryStep.Links(mInnerBoundaries); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mBasisSurface = GeometryStep.Link<IfcPlane>(str, ref pos, len, dictionary);
			mOuterBoundary = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mInnerBoundaries.AddRange(GeometryStep.Links<IfcCurve>(str, ref pos, len, dictionary));
		}
	}
	/// <summary>
	/// Common attributes of B-spline surfaces: degrees in u and v and a grid of control points.
	/// </summary>
	[Serializable]
	public abstract class IfcBSplineSurface : IfcBoundedSurface
	{
		internal int mUDegree = 0, mVDegree = 0;
		/// <summary>
		/// One row per u index, each a list of points along v.
		/// </summary>
		internal LIST<LIST<IfcCartesianPoint>> mControlPointsList = new LIST<LIST<IfcCartesianPoint>>();
		internal IfcBSplineSurfaceForm mSurfaceForm = IfcBSplineSurfaceForm.UNSPECIFIED;
		internal IfcLogicalEnum mUClosed = IfcLogicalEnum.UNKNOWN, mVClosed = IfcLogicalEnum.UNKNOWN, mSelfIntersect = IfcLogicalEnum.UNKNOWN;
		public int UDegree { get { return mUDegree; } set { mUDegree = value; } }
		public int VDegree { get { return mVDegree; } set { mVDegree = value; } }
		public LIST<LIST<IfcCartesianPoint>> ControlPointsList { get { return mControlPointsList; } }
		public IfcBSplineSurfaceForm SurfaceForm { get { return mSurfaceForm; } set { mSurfaceForm = value; } }
		public IfcLogicalEnum UClosed { get { return mUClosed; } set { mUClosed = value; } }
		public IfcLogicalEnum VClosed { get { return mVClosed; } set { mVClosed = value; } }
		public IfcLogicalEnum SelfIntersect { get { return mSelfIntersect; } set { mSelfIntersect = value; } }
		protected IfcBSplineSurface() : base() { }
		protected IfcBSplineSurface(DatabaseIfc db, int uDegree, int vDegree, IEnumerable<IEnumerable<IfcCartesianPoint>> controlPoints) : base(db)
		{
			mUDegree = uDegree;
			mVDegree = vDegree;
			// Each row becomes a list of its own.
			mControlPointsList.AddRange(controlPoints.Select(x => new LIST<IfcCartesianPoint>(x)));
		}
		protected IfcBSplineSurface(DatabaseIfc db, IfcBSplineSurface s, DuplicateOptions options) : base(db, s, options)
		{
			mUDegree = s.mUDegree;
			mVDegree = s.mVDegree;
			// Duplicates every point row by row.
			mControlPointsList.AddRange(s.mControlPointsList.Select(x => new LIST<IfcCartesianPoint>(x.Select(y => db.Factory.Duplicate(y, options)))));
			mSurfaceForm = s.mSurfaceForm;
			mUClosed = s.mUClosed;
			mVClosed = s.mVClosed;
			mSelfIntersect = s.mSelfIntersect;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["UDegree"] = mUDegree;
			// Nested arrays: one array per row holding the point objects.
			obj["ControlPointsList"] = new JArray(mControlPointsList.Select(x => new JArray(x.Select(y => y.getJson(this, options)))));
			obj["VDegree"] = mVDegree;
			obj["SurfaceForm"] = mSurfaceForm.ToString();
			obj["UClosed"] = mUClosed.ToString();
			obj["VClosed"] = mVClosed.ToString();
			obj["SelfIntersect"] = mSelfIntersect.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["ControlPointsList"] is JArray rows)
				mControlPointsList = new LIST<LIST<IfcCartesianPoint>>(rows.OfType<JArray>().Select(x => new LIST<IfcCartesianPoint>(x.OfType<JObject>().Select(y => mDatabase.ParseJsonObject<IfcCartesianPoint>(y)))));
			if (obj["UDegree"] != null)
				mUDegree = obj["UDegree"].Value<int>();
			if (obj["VDegree"] != null)
				mVDegree = obj["VDegree"].Value<int>();
			if (obj["SurfaceForm"] != null)
				Enum.TryParse(obj["SurfaceForm"].Value<string>(), true, out mSurfaceForm);
			if (obj["UClosed"] != null)
				Enum.TryParse(obj["UClosed"].Value<string>(), true, out mUClosed);
			if (obj["VClosed"] != null)
				Enum.TryParse(obj["VClosed"].Value<string>(), true, out mVClosed);
			if (obj["SelfIntersect"] != null)
				Enum.TryParse(obj["SelfIntersect"].Value<string>(), true, out mSelfIntersect);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Each row becomes its own ControlPoints element; ReadXml collects them in document
			// order.
			foreach (LIST<IfcCartesianPoint> row in mControlPointsList)
				GeometryStep.AppendXml(xml, "ControlPoints", row.Cast<IBaseClassIfc>(), this, processed);
			xml.SetAttribute("UDegree", mUDegree.ToString().ToLower());
			xml.SetAttribute("VDegree", mVDegree.ToString().ToLower());
			xml.SetAttribute("SurfaceForm", mSurfaceForm.ToString().ToLower());
			xml.SetAttribute("UClosed", mUClosed.ToString().ToLower());
			xml.SetAttribute("VClosed", mVClosed.ToString().ToLower());
			xml.SetAttribute("SelfIntersect", mSelfIntersect.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Rows are appended, so reading starts from an empty grid.
			foreach (XmlElement row in xml.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "ControlPoints"))
				mControlPointsList.Add(new LIST<IfcCartesianPoint>(row.ChildNodes.OfType<XmlElement>().Select(x => mDatabase.ReadXmlElement<IfcCartesianPoint>(x))));
			if (xml.HasAttribute("UDegree"))
				mUDegree = int.Parse(xml.GetAttribute("UDegree"));
			if (xml.HasAttribute("VDegree"))
				mVDegree = int.Parse(xml.GetAttribute("VDegree"));
			if (xml.HasAttribute("SurfaceForm"))
				Enum.TryParse(xml.GetAttribute("SurfaceForm"), true, out mSurfaceForm);
			if (xml.HasAttribute("UClosed"))
				Enum.TryParse(xml.GetAttribute("UClosed"), true, out mUClosed);
			if (xml.HasAttribute("VClosed"))
				Enum.TryParse(xml.GetAttribute("VClosed"), true, out mVClosed);
			if (xml.HasAttribute("SelfIntersect"))
				Enum.TryParse(xml.GetAttribute("SelfIntersect"), true, out mSelfIntersect);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Example: degrees 3 and 1 with two rows write
			// 3,1,((#1,#2),(#3,#4)),.UNSPECIFIED.,.F.,.F.,.U. when both closed flags are FALSE and
			// SelfIntersect unknown.
			return mUDegree + "," + mVDegree + ",(" + string.Join(",", mControlPointsList.Select(x => GeometryStep.Links(x))) + ")," + GeometryStep.Enum(mSurfaceForm) + "," +
				GeometryStep.Logical(mUClosed) + "," + GeometryStep.Logical(mVClosed) + "," + GeometryStep.Logical(mSelfIntersect);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mUDegree = ParserSTEP.StripInt(str, ref pos, len);
			mVDegree = ParserSTEP.StripInt(str, ref pos, len);
			// Each inner list of ids gives a row, each id looked up in the dictionary directly.
			foreach (List<int> row in ParserSTEP.StripListListLink(str, ref pos, len))
				mControlPointsList.Add(new LIST<IfcCartesianPoint>(row.Select(x => dictionary[x] as IfcCartesianPoint)));
			mSurfaceForm = GeometryStep.ParseEnum(str, ref pos, len, IfcBSplineSurfaceForm.UNSPECIFIED);
			mUClosed = GeometryStep.ParseLogical(str, ref pos, len);
			mVClosed = GeometryStep.ParseLogical(str, ref pos, len);
			mSelfIntersect = GeometryStep.ParseLogical(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcBSplineSurfaceWithKnots : IfcBSplineSurface
	{
		/// <summary>
		/// The plane of the control points when they all lie in one within tol; else Plane.Unset.
		/// </summary>
		internal Plane GetPlane(double tol) { return ArcCalculator.getPlane(mControlPointsList.SelectMany(x => x).Select(x => x.Location), tol); }
		/// <summary>
		/// The same result as GetPlane.
		/// </summary>
		internal Plane tryPlanar(double tol) { return GetPlane(tol); }
		/// <summary>
		/// The cylinder the surface lies on; fitting one needs a geometry kernel, so Cylinder.Unset.
		/// </summary>
		internal Cylinder tryCylinder(double tol) { return Cylinder.Unset; }
		/// <summary>
		/// One multiplicity per distinct knot in each direction.
		/// </summary>
		internal List<int> mUMultiplicities = new List<int>(), mVMultiplicities = new List<int>();
		internal List<double> mUKnots = new List<double>(), mVKnots = new List<double>();
		internal IfcKnotType mKnotSpec = IfcKnotType.UNSPECIFIED;
		public List<int> UMultiplicities { get { return mUMultiplicities; } }
		public List<int> VMultiplicities { get { return mVMultiplicities; } }
		public List<double> UKnots { get { return mUKnots; } }
		public List<double> VKnots { get { return mVKnots; } }
		public IfcKnotType KnotSpec { get { return mKnotSpec; } set { mKnotSpec = value; } }
		internal IfcBSplineSurfaceWithKnots() : base() { }
		internal IfcBSplineSurfaceWithKnots(DatabaseIfc db, IfcBSplineSurfaceWithKnots s, DuplicateOptions options) : base(db, s, options)
		{
			mUMultiplicities.AddRange(s.mUMultiplicities);
			mVMultiplicities.AddRange(s.mVMultiplicities);
			mUKnots.AddRange(s.mUKnots);
			mVKnots.AddRange(s.mVKnots);
			mKnotSpec = s.mKnotSpec;
		}
		public IfcBSplineSurfaceWithKnots(DatabaseIfc db, int uDegree, int vDegree, IEnumerable<IEnumerable<IfcCartesianPoint>> controlPoints, IEnumerable<int> uMultiplicities, IEnumerable<int> vMultiplicities, IEnumerable<double> uKnots, IEnumerable<double> vKnots, IfcKnotType knotSpec)
			: base(db, uDegree, vDegree, controlPoints)
		{
			mUMultiplicities.AddRange(uMultiplicities);
			mVMultiplicities.AddRange(vMultiplicities);
			mUKnots.AddRange(uKnots);
			mVKnots.AddRange(vKnots);
			mKnotSpec = knotSpec;
		}
		/// <summary>
		/// The B-spline surface of the NURBS surface (its weights left out); the instance numbers of
		/// the control points and the surface are added to addedEntities.
		/// </summary>
		internal IfcBSplineSurfaceWithKnots(DatabaseIfc db, NurbsSurface nurbs, List<int> addedEntities)
			: base(db, nurbs.OrderU - 1, nurbs.OrderV - 1, Enumerable.Range(0, nurbs.Points.CountU).Select(u => Enumerable.Range(0, nurbs.Points.CountV).Select(v => new IfcCartesianPoint(db, nurbs.Points.GetControlPoint(u, v).Location, addedEntities)).ToList()).ToList())
		{
			// Degrees are the Rhino orders less one and points are taken u-major; the knot lists
			// are replaced with those from knotsOf, which adds the end knots.
			IfcSurface.knotsOf(nurbs.KnotsU, out mUKnots, out mUMultiplicities);
			IfcSurface.knotsOf(nurbs.KnotsV, out mVKnots, out mVMultiplicities);
			// The points recorded their numbers as they were made; the surface's comes last.
			addedEntities.Add(StepId);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["UMultiplicities"] = new JArray(mUMultiplicities);
			obj["VMultiplicities"] = new JArray(mVMultiplicities);
			obj["UKnots"] = new JArray(mUKnots);
			obj["VKnots"] = new JArray(mVKnots);
			obj["KnotSpec"] = mKnotSpec.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["UMultiplicities"] is JArray uMultiplicities)
				mUMultiplicities = uMultiplicities.Select(x => x.Value<int>()).ToList();
			if (obj["VMultiplicities"] is JArray vMultiplicities)
				mVMultiplicities = vMultiplicities.Select(x => x.Value<int>()).ToList();
			if (obj["UKnots"] is JArray uKnots)
				mUKnots = uKnots.Select(x => x.Value<double>()).ToList();
			if (obj["VKnots"] is JArray vKnots)
				mVKnots = vKnots.Select(x => x.Value<double>()).ToList();
			if (obj["KnotSpec"] != null)
				Enum.TryParse(obj["KnotSpec"].Value<string>(), true, out mKnotSpec);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("UMultiplicities", string.Join(" ", mUMultiplicities.Select(x => x.ToString())));
			xml.SetAttribute("VMultiplicities", string.Join(" ", mVMultiplicities.Select(x => x.ToString())));
			xml.SetAttribute("UKnots", string.Join(" ", mUKnots.Select(x => ParserSTEP.DoubleToString(x))));
			xml.SetAttribute("VKnots", string.Join(" ", mVKnots.Select(x => ParserSTEP.DoubleToString(x))));
			xml.SetAttribute("KnotSpec", mKnotSpec.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("UMultiplicities"))
				mUMultiplicities = xml.GetAttribute("UMultiplicities").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();
			if (xml.HasAttribute("VMultiplicities"))
				mVMultiplicities = xml.GetAttribute("VMultiplicities").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();
			if (xml.HasAttribute("UKnots"))
				mUKnots = xml.GetAttribute("UKnots").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ParserSTEP.ParseDouble(x)).ToList();
			if (xml.HasAttribute("VKnots"))
				mVKnots = xml.GetAttribute("VKnots").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ParserSTEP.ParseDouble(x)).ToList();
			if (xml.HasAttribute("KnotSpec"))
				Enum.TryParse(xml.GetAttribute("KnotSpec"), true, out mKnotSpec);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4; then the u and v multiplicities, the u and v knots and the
			// knot type.
			return base.BuildStringSTEP(release) + "," + GeometryStep.Ints(mUMultiplicities) + "," + GeometryStep.Ints(mVMultiplicities) + "," + GeometryStep.Doubles(mUKnots) + "," + GeometryStep.Doubles(mVKnots) + "," + GeometryStep.Enum(mKnotSpec);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Read in the order written.
			mUMultiplicities = ParserSTEP.StripListInt(str, ref pos, len);
			mVMultiplicities = ParserSTEP.StripListInt(str, ref pos, len);
			mUKnots = ParserSTEP.StripListDouble(str, ref pos, len);
			mVKnots = ParserSTEP.StripListDouble(str, ref pos, len);
			mKnotSpec = GeometryStep.ParseEnum(str, ref pos, len, IfcKnotType.UNSPECIFIED);
		}
	}
	[Serializable]
	public class IfcRationalBSplineSurfaceWithKnots : IfcBSplineSurfaceWithKnots
	{
		/// <summary>
		/// One row of weights per row of control points.
		/// </summary>
		internal List<List<double>> mWeightsData = new List<List<double>>();
		public List<List<double>> WeightsData { get { return mWeightsData; } }
		internal IfcRationalBSplineSurfaceWithKnots() : base() { }
		internal IfcRationalBSplineSurfaceWithKnots(DatabaseIfc db, IfcRationalBSplineSurfaceWithKnots s, DuplicateOptions options) : base(db, s, options) { mWeightsData.AddRange(s.mWeightsData.Select(x => x.ToList())); }
		/// <summary>
		/// The rational B-spline surface of the NURBS surface with its weights.
		/// </summary>
		internal IfcRationalBSplineSurfaceWithKnots(DatabaseIfc db, NurbsSurface nurbs, List<int> addedEntities) : base(db, nurbs, addedEntities)
		{
			// Weights in the same u-major order as the control points.
			for (int u = 0; u < nurbs.Points.CountU; u++)
				mWeightsData.Add(Enumerable.Range(0, nurbs.Points.CountV).Select(v => nurbs.Points.GetControlPoint(u, v).Weight).ToList());
		}
		public IfcRationalBSplineSurfaceWithKnots(DatabaseIfc db, int uDegree, int vDegree, IEnumerable<IEnumerable<IfcCartesianPoint>> controlPoints, IEnumerable<int> uMultiplicities, IEnumerable<int> vMultiplicities, IEnumerable<double> uKnots, IEnumerable<double> vKnots, IfcKnotType knotSpec, IEnumerable<IEnumerable<double>> weights)
			: base(db, uDegree, vDegree, controlPoints, uMultiplicities, vMultiplicities, uKnots, vKnots, knotSpec) { mWeightsData.AddRange(weights.Select(x => x.ToList())); }
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["WeightsData"] = new JArray(mWeightsData.Select(x => new JArray(x)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["WeightsData"] is JArray weights)
				mWeightsData = weights.OfType<JArray>().Select(x => GeometryStep.ParseJson(x)).ToList();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// One space separated list per row, rows joined by ';'.
			xml.SetAttribute("WeightsData", string.Join(";", mWeightsData.Select(x => GeometryStep.Xml(x))));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("WeightsData"))
				mWeightsData = xml.GetAttribute("WeightsData").Split(';').Select(x => GeometryStep.ParseXml(x)).ToList();
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return null;
			// Returns null before IFC4; the weights follow as a list of lists.
			return base.BuildStringSTEP(release) + ",(" + string.Join(",", mWeightsData.Select(x => GeometryStep.Doubles(x))) + ")";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mWeightsData = ParserSTEP.StripListListDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// IFC4X3: a surface through profiles placed along a directrix.
	/// </summary>
	[Serializable]
	public class IfcSectionedSurface : IfcSurface
	{
		/// <summary>
		/// The curve the sections are placed along.
		/// </summary>
		internal IfcCurve mDirectrix = null;
		internal LIST<IfcAxis2PlacementLinear> mCrossSectionPositions = new LIST<IfcAxis2PlacementLinear>();
		internal LIST<IfcProfileDef> mCrossSections = new LIST<IfcProfileDef>();
		// Before IFC4X3_RC4 the positions are distance expressions, and until IFC4X3 the surface
		// says whether its sections stand vertical.
		internal LIST<IfcPointByDistanceExpression> mCrossSectionPositions_OBSOLETE = new LIST<IfcPointByDistanceExpression>();
		/// <summary>
		/// Whether the sections stand vertical, written before IFC4X3 only.
		/// </summary>
		internal bool mFixedAxisVertical = false;
		public IfcCurve Directrix { get { return mDirectrix; } set { mDirectrix = value; } }
		public LIST<IfcAxis2PlacementLinear> CrossSectionPositions { get { return mCrossSectionPositions; } }
		public LIST<IfcPointByDistanceExpression> CrossSectionPositions_OBSOLETE { get { return mCrossSectionPositions_OBSOLETE; } }
		public LIST<IfcProfileDef> CrossSections { get { return mCrossSections; } }
		public bool FixedAxisVertical { get { return mFixedAxisVertical; } set { mFixedAxisVertical = value; } }
		internal IfcSectionedSurface() : base() { }
		internal IfcSectionedSurface(DatabaseIfc db, IfcSectionedSurface s, DuplicateOptions options) : base(db, s, options)
		{
			mDirectrix = db.Factory.Duplicate(s.mDirectrix, options);
			mCrossSectionPositions.AddRange(s.mCrossSectionPositions.Select(x => db.Factory.Duplicate(x, options)));
			mCrossSections.AddRange(s.mCrossSections.Select(x => db.Factory.Duplicate(x, options)));
			mCrossSectionPositions_OBSOLETE.AddRange(s.mCrossSectionPositions_OBSOLETE.Select(x => db.Factory.Duplicate(x, options)));
			mFixedAxisVertical = s.mFixedAxisVertical;
		}
		/// <summary>
		/// The IFC4X3 form, with linear placements.
		/// </summary>
		public IfcSectionedSurface(IfcCurve directrix, IEnumerable<IfcAxis2PlacementLinear> positions, IEnumerable<IfcProfileDef> crossSections) : base(directrix.Database)
		{
			mDirectrix = directrix;
			mCrossSectionPositions.AddRange(positions);
			mCrossSections.AddRange(crossSections);
		}
		public IfcSectionedSurface(IfcCurve directrix, IEnumerable<IfcAxis2PlacementLinear> positions, IEnumerable<IfcProfileDef> crossSections, bool fixedAxisVertical) : this(directrix, positions, crossSections) { mFixedAxisVertical = fixedAxisVertical; }
		/// <summary>
		/// The form before IFC4X3_RC4, with distance expressions as positions.
		/// </summary>
		public IfcSectionedSurface(IfcCurve directrix, IEnumerable<IfcPointByDistanceExpression> positions, IEnumerable<IfcProfileDef> crossSections, bool fixedAxisVertical) : base(directrix.Database)
		{
			mDirectrix = directrix;
			mCrossSectionPositions_OBSOLETE.AddRange(positions);
			mCrossSections.AddRange(crossSections);
			mFixedAxisVertical = fixedAxisVertical;
		}
		/// <summary>
		/// The cross-section curves placed on the directrix at their positions; null where the
		/// directrix or a position can't be evaluated.
		/// </summary>
		internal List<Curve> GenerateCurvesGeometry(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			IEnumerable<IfcAxis2PlacementLinear> positions = mCrossSectionPositions;
			// Without current positions the obsolete expressions are wrapped in linear placements,
			// with the database factory's z axis as the axis when the sections stand vertical.
			if (mCrossSectionPositions.Count == 0)
				positions = mCrossSectionPositions_OBSOLETE.Select(x => new IfcAxis2PlacementLinear(x) { Axis = mFixedAxisVertical ? mDatabase.Factory.ZAxis : null }).ToList();
			List<Plane> planes = ComputeSweepPlanes(mDirectrix, positions, options, cache, out Curve directrix, out Interval trim);
			// A null list of planes gives a null result.
			if (planes == null)
				return null;
			List<Curve> result = new List<Curve>();
			// Sections and planes are paired by index up to the shorter list; a section without a
			// curve is skipped, so the result can hold fewer curves than sections.
			for (int n = 0; n < mCrossSections.Count && n < planes.Count; n++)
			{
				Curve curve = mCrossSections[n].GetCurve(options, cache);
				if (curve == null)
					continue;
				// Places each profile, drawn in world XY, onto its plane.
				curve.Transform(Rhino.Geometry.Transform.ChangeBasis(planes[n], Rhino.Geometry.Plane.WorldXY));
				result.Add(curve);
			}
			return result;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Directrix", mDirectrix, this, options);
			GeometryStep.SetJson(obj, "CrossSectionPositions", mCrossSectionPositions.Cast<IBaseClassIfc>(), this, options);
			GeometryStep.SetJson(obj, "CrossSections", mCrossSections.Cast<IBaseClassIfc>(), this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDirectrix = mDatabase.ParseJsonObject<IfcCurve>(obj["Directrix"] as JObject);
			mCrossSectionPositions.AddRange(GeometryStep.ParseJson<IfcAxis2PlacementLinear>(mDatabase, obj["CrossSectionPositions"]));
			mCrossSections.AddRange(GeometryStep.ParseJson<IfcProfileDef>(mDatabase, obj["CrossSections"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Directrix", mDirectrix, this, processed);
			GeometryStep.AppendXml(xml, "CrossSectionPositions", mCrossSectionPositions.Cast<IBaseClassIfc>(), this, processed);
			GeometryStep.AppendXml(xml, "CrossSections", mCrossSections.Cast<IBaseClassIfc>(), this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mDirectrix = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "Directrix");
			mCrossSectionPositions.AddRange(GeometryStep.ReadXmlList<IfcAxis2PlacementLinear>(mDatabase, xml, "CrossSectionPositions"));
			mCrossSections.AddRange(GeometryStep.ReadXmlList<IfcProfileDef>(mDatabase, xml, "CrossSections"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4X3_RC2)
				return null;
			// Returns null before IFC4X3_RC2; before IFC4X3_RC4 the obsolete positions are
			// written, and before IFC4X3 the vertical flag follows.
			return "#" + mDirectrix.StepId + "," + (release < ReleaseVersion.IFC4X3_RC4 ? GeometryStep.Links(mCrossSectionPositions_OBSOLETE) : GeometryStep.Links(mCrossSectionPositions)) + "," +
				GeometryStep.Links(mCrossSections) + (release < ReleaseVersion.IFC4X3 ? "," + ParserSTEP.BoolToString(mFixedAxisVertical) : "");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDirectrix = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			// The position list read depends on the release, matching the writer.
			if (release < ReleaseVersion.IFC4X3_RC4)
				mCrossSectionPositions_OBSOLETE.AddRange(GeometryStep.Links<IfcPointByDistanceExpression>(str, ref pos, len, dictionary));
			else
				mCrossSectionPositions.AddRange(GeometryStep.Links<IfcAxis2PlacementLinear>(str, ref pos, len, dictionary));
			mCrossSections.AddRange(GeometryStep.Links<IfcProfileDef>(str, ref pos, len, dictionary));
			if (release < ReleaseVersion.IFC4X3)
				mFixedAxisVertical = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
}
namespace ZenviNia.Ifc
{
	/// <summary>
	/// IFC4X1 and IFC4X2: a segment of a 2D alignment curve, from a start point in a start
	/// direction (plane angle) over a length.
	/// </summary>
	[Serializable]
	public abstract class IfcCurveSegment2D : IfcBoundedCurve
	{
		/// <summary>
		/// Start point of the segment; the end follows from direction and length.
		/// </summary>
		internal IfcCartesianPoint mStartPoint = null;
		/// <summary>
		/// GetCurve takes StartDirection directly as radians.
		/// </summary>
		internal double mStartDirection = 0, mSegmentLength = 0;
		public IfcCartesianPoint StartPoint { get { return mStartPoint; } set { mStartPoint = value; } }
		public double StartDirection { get { return mStartDirection; } set { mStartDirection = value; } }
		public double SegmentLength { get { return mSegmentLength; } set { mSegmentLength = value; } }

		protected IfcCurveSegment2D() : base() { }
		protected IfcCurveSegment2D(IfcCartesianPoint startPoint, double startDirection, double segmentLength) : base(startPoint.Database) { mStartPoint = startPoint; mStartDirection = startDirection; mSegmentLength = segmentLength; }
		protected IfcCurveSegment2D(DatabaseIfc db, IfcCurveSegment2D s, DuplicateOptions options) : base(db, s, options) { mStartPoint = db.Factory.Duplicate(s.mStartPoint, options); mStartDirection = s.mStartDirection; mSegmentLength = s.mSegmentLength; }
		/// <summary>
		/// The point at the distance along the segment, generated to the tolerances; Point2d.Unset
		/// beyond it.
		/// </summary>
		public Point2d PointAt(double distance, double tolerance, double deviationTolerance)
		{
			// The options take the deviation tolerance first, then the tolerance, then the
			// database's angle tolerance.
			Curve curve = GetCurve(new GeometryGenerateOptions(deviationTolerance, tolerance, mDatabase.ToleranceAngleRadians), null);
			double t;
			if (curve == null || !curve.LengthParameter(distance, out t))
				return Point2d.Unset;
			Point3d point = curve.PointAt(t);
			return new Point2d(point.X, point.Y);
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "StartPoint", mStartPoint, this, options);
			if (!double.IsNaN(mStartDirection))
				obj["StartDirection"] = mStartDirection;
			if (!double.IsNaN(mSegmentLength))
				obj["SegmentLength"] = mSegmentLength;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mStartPoint = mDatabase.ParseJsonObject<IfcCartesianPoint>(obj["StartPoint"] as JObject);
			mStartDirection = extractDouble(obj["StartDirection"]);
			mSegmentLength = extractDouble(obj["SegmentLength"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "StartPoint", mStartPoint, this, processed);
			if (!double.IsNaN(mStartDirection))
				xml.SetAttribute("StartDirection", ParserSTEP.DoubleToString(mStartDirection));
			if (!double.IsNaN(mSegmentLength))
				xml.SetAttribute("SegmentLength", ParserSTEP.DoubleToString(mSegmentLength));
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mStartPoint = GeometryStep.ReadXml<IfcCartesianPoint>(mDatabase, xml, "StartPoint");
			if (xml.HasAttribute("StartDirection"))
				mStartDirection = ParserSTEP.ParseDouble(xml.GetAttribute("StartDirection"));
			if (xml.HasAttribute("SegmentLength"))
				mSegmentLength = ParserSTEP.ParseDouble(xml.GetAttribute("SegmentLength"));
		}
		/// <summary>
		/// The direction is written through DoubleToString and the length through formatLength.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mStartPoint.StepId + "," + ParserSTEP.DoubleToString(mStartDirection) + "," + formatLength(mSegmentLength); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mStartPoint = GeometryStep.Link<IfcCartesianPoint>(str, ref pos, len, dictionary);
			mStartDirection = ParserSTEP.StripDouble(str, ref pos, len);
			mSegmentLength = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcLineSegment2D : IfcCurveSegment2D
	{
		internal IfcLineSegment2D() : base() { }
		internal IfcLineSegment2D(DatabaseIfc db, IfcLineSegment2D s, DuplicateOptions options) : base(db, s, options) { }
		public IfcLineSegment2D(IfcCartesianPoint startPoint, double startDirection, double segmentLength) : base(startPoint, startDirection, segmentLength) { }
		/// <summary>
		/// Example: start (0, 0), direction π/2 and length 5 give (0, 0) to (0, 5).
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Point3d start = mStartPoint.Location;
			return new LineCurve(start, start + new Vector3d(Math.Cos(mStartDirection), Math.Sin(mStartDirection), 0) * mSegmentLength);
		}
		/// <summary>
		/// Null before IFC4X1 and from IFC4X3 on.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3 ? null : base.BuildStringSTEP(release); }
	}
	[Serializable]
	public class IfcCircularArcSegment2D : IfcCurveSegment2D
	{
		internal double mRadius = 0;
		internal bool mIsCCW = true;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		public bool IsCCW { get { return mIsCCW; } set { mIsCCW = value; } }
		internal IfcCircularArcSegment2D() : base() { }
		internal IfcCircularArcSegment2D(DatabaseIfc db, IfcCircularArcSegment2D s, DuplicateOptions options) : base(db, s, options) { mRadius = s.mRadius; mIsCCW = s.mIsCCW; }
		public IfcCircularArcSegment2D(IfcCartesianPoint startPoint, double startDirection, double segmentLength, double radius, bool isCCW) : base(startPoint, startDirection, segmentLength) { mRadius = radius; mIsCCW = isCCW; }
		/// <summary>
		/// The arc from the start point, tangent to the start direction, turning left when
		/// counter-clockwise.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Point3d start = mStartPoint.Location;
			Vector3d tangent = new Vector3d(Math.Cos(mStartDirection), Math.Sin(mStartDirection), 0);
			// The centre lies a radius to the left of the tangent when counter-clockwise, to the
			// right otherwise.
			Vector3d toCentre = mIsCCW ? new Vector3d(-tangent.Y, tangent.X, 0) : new Vector3d(tangent.Y, -tangent.X, 0);
			Point3d centre = start + toCentre * mRadius;
			Vector3d x = start - centre;
			// The plane's x runs from centre to start, so angle 0 is the start, and the arc sweeps
			// length / radius radians; for a counter-clockwise arc y runs along the start
			// direction. Example: start (0, 0), direction 0, radius 10, counter-clockwise, length
			// 5π: centre (0, 10) and the arc ends at (10, 10).
			Plane plane = new Plane(centre, x, mIsCCW ? tangent : -tangent);
			return new ArcCurve(new Arc(new Circle(plane, mRadius), new Interval(0, mSegmentLength / mRadius)));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mRadius))
				obj["Radius"] = mRadius;
			obj["IsCCW"] = mIsCCW;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRadius = extractDouble(obj["Radius"]);
			if (obj["IsCCW"] != null)
				mIsCCW = obj["IsCCW"].Value<bool>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mRadius))
				xml.SetAttribute("Radius", ParserSTEP.DoubleToString(mRadius));
			xml.SetAttribute("IsCCW", mIsCCW.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("Radius"))
				mRadius = ParserSTEP.ParseDouble(xml.GetAttribute("Radius"));
			if (xml.HasAttribute("IsCCW"))
				mIsCCW = bool.Parse(xml.GetAttribute("IsCCW"));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3)
				return null;
			// Null outside IFC4X1 up to IFC4X3; radius and sense follow the base attributes.
			return base.BuildStringSTEP(release) + "," + formatLength(mRadius) + "," + ParserSTEP.BoolToString(mIsCCW);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mIsCCW = ParserSTEP.StripBool(str, ref pos, len);
		}
	}
	[Serializable]
	public class IfcTransitionCurveSegment2D : IfcCurveSegment2D
	{
		/// <summary>
		/// NaN means the radius is unset, read as a straight end.
		/// </summary>
		internal double mStartRadius = double.NaN, mEndRadius = double.NaN;
		internal bool mIsStartRadiusCCW = true, mIsEndRadiusCCW = true;
		internal IfcTransitionCurveType mTransitionCurveType = IfcTransitionCurveType.CLOTHOIDCURVE;
		public double StartRadius { get { return mStartRadius; } set { mStartRadius = value; } }
		public double EndRadius { get { return mEndRadius; } set { mEndRadius = value; } }
		public bool IsStartRadiusCCW { get { return mIsStartRadiusCCW; } set { mIsStartRadiusCCW = value; } }
		public bool IsEndRadiusCCW { get { return mIsEndRadiusCCW; } set { mIsEndRadiusCCW = value; } }
		public IfcTransitionCurveType TransitionCurveType { get { return mTransitionCurveType; } set { mTransitionCurveType = value; } }
		public enum CubicParabolaNature { CubicSpiral }
		internal IfcTransitionCurveSegment2D() : base() { }
		internal IfcTransitionCurveSegment2D(DatabaseIfc db, IfcTransitionCurveSegment2D s, DuplicateOptions options) : base(db, s, options)
		{
			mStartRadius = s.mStartRadius;
			mEndRadius = s.mEndRadius;
			mIsStartRadiusCCW = s.mIsStartRadiusCCW;
			mIsEndRadiusCCW = s.mIsEndRadiusCCW;
			mTransitionCurveType = s.mTransitionCurveType;
		}
		public IfcTransitionCurveSegment2D(IfcCartesianPoint startPoint, double startDirection, double segmentLength, double startRadius, double endRadius, bool isStartRadiusCCW, bool isEndRadiusCCW, IfcTransitionCurveType curveType)
			: base(startPoint, startDirection, segmentLength)
		{
			mStartRadius = startRadius;
			mEndRadius = endRadius;
			mIsStartRadiusCCW = isStartRadiusCCW;
			mIsEndRadiusCCW = isEndRadiusCCW;
			mTransitionCurveType = curveType;
		}
		/// <summary>
		/// The curvature runs linearly from the start radius to the end radius (an unset radius
		/// is straight), as along a clothoid; the points are integrated along the length.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Signed curvature: 1/R for counter-clockwise, −1/R for clockwise, 0 for an unset or
			// zero radius. Example: R 100 counter-clockwise gives 0.01.
			double k0 = double.IsNaN(mStartRadius) || mStartRadius == 0 ? 0 : (mIsStartRadiusCCW ? 1 : -1) / mStartRadius;
			double k1 = double.IsNaN(mEndRadius) || mEndRadius == 0 ? 0 : (mIsEndRadiusCCW ? 1 : -1) / mEndRadius;
			int count = 64, steps = 8;
			// 64 output points after the start, each after 8 Simpson steps of h = length / 512.
			double h = mSegmentLength / (count * steps), x = mStartPoint.Location.X, y = mStartPoint.Location.Y;
			// Heading at t: start direction plus k0·t plus (k1 − k0)t²/(2L), the integral of
			// curvature rising linearly from k0 to k1. Example: k0 0, k1 0.01 and L 100 turn the
			// heading by 0.5 radian at the end.
			Func<double, double> angle = t => mStartDirection + k0 * t + (k1 - k0) * t * t / (2 * mSegmentLength);
			List<Point3d> points = new List<Point3d>() { new Point3d(x, y, 0) };
			for (int i = 0; i < count; i++)
			{
				for (int j = 0; j < steps; j++)
				{
					double t0 = (i * steps + j) * h, tm = t0 + h / 2, t1 = t0 + h;
					// Simpson's rule over one step, using the heading at its start, middle and
					// end.
					x += h / 6 * (Math.Cos(angle(t0)) + 4 * Math.Cos(angle(tm)) + Math.Cos(angle(t1)));
					y += h / 6 * (Math.Sin(angle(t0)) + 4 * Math.Sin(angle(tm)) + Math.Sin(angle(t1)));
				}
				// One point after every 8 steps.
				points.Add(new Point3d(x, y, 0));
			}
			return new PolylineCurve(points);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (!double.IsNaN(mStartRadius))
				obj["StartRadius"] = mStartRadius;
			if (!double.IsNaN(mEndRadius))
				obj["EndRadius"] = mEndRadius;
			obj["IsStartRadiusCCW"] = mIsStartRadiusCCW;
			obj["IsEndRadiusCCW"] = mIsEndRadiusCCW;
			obj["TransitionCurveType"] = mTransitionCurveType.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mStartRadius = extractDouble(obj["StartRadius"]);
			mEndRadius = extractDouble(obj["EndRadius"]);
			if (obj["IsStartRadiusCCW"] != null)
				mIsStartRadiusCCW = obj["IsStartRadiusCCW"].Value<bool>();
			if (obj["IsEndRadiusCCW"] != null)
				mIsEndRadiusCCW = obj["IsEndRadiusCCW"].Value<bool>();
			if (obj["TransitionCurveType"] != null)
				Enum.TryParse(obj["TransitionCurveType"].Value<string>(), true, out mTransitionCurveType);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!double.IsNaN(mStartRadius))
				xml.SetAttribute("StartRadius", ParserSTEP.DoubleToString(mStartRadius));
			if (!double.IsNaN(mEndRadius))
				xml.SetAttribute("EndRadius", ParserSTEP.DoubleToString(mEndRadius));
			xml.SetAttribute("IsStartRadiusCCW", mIsStartRadiusCCW.ToString().ToLower());
			xml.SetAttribute("IsEndRadiusCCW", mIsEndRadiusCCW.ToString().ToLower());
			xml.SetAttribute("TransitionCurveType", mTransitionCurveType.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			if (xml.HasAttribute("StartRadius"))
				mStartRadius = ParserSTEP.ParseDouble(xml.GetAttribute("StartRadius"));
			if (xml.HasAttribute("EndRadius"))
				mEndRadius = ParserSTEP.ParseDouble(xml.GetAttribute("EndRadius"));
			if (xml.HasAttribute("IsStartRadiusCCW"))
				mIsStartRadiusCCW = bool.Parse(xml.GetAttribute("IsStartRadiusCCW"));
			if (xml.HasAttribute("IsEndRadiusCCW"))
				mIsEndRadiusCCW = bool.Parse(xml.GetAttribute("IsEndRadiusCCW"));
			if (xml.HasAttribute("TransitionCurveType"))
				Enum.TryParse(xml.GetAttribute("TransitionCurveType"), true, out mTransitionCurveType);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4X1 || release >= ReleaseVersion.IFC4X3)
				return null;
			// Null outside IFC4X1 up to IFC4X3; the radii are passed as stored, NaN when unset.
			return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleOptionalToString(mStartRadius) + "," + ParserSTEP.DoubleOptionalToString(mEndRadius) + "," +
				ParserSTEP.BoolToString(mIsStartRadiusCCW) + "," + ParserSTEP.BoolToString(mIsEndRadiusCCW) + "," + GeometryStep.Enum(mTransitionCurveType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mStartRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mEndRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mIsStartRadiusCCW = ParserSTEP.StripBool(str, ref pos, len);
			mIsEndRadiusCCW = ParserSTEP.StripBool(str, ref pos, len);
			// An unknown curve type reads as CLOTHOIDCURVE.
			mTransitionCurveType = GeometryStep.ParseEnum(str, ref pos, len, IfcTransitionCurveType.CLOTHOIDCURVE);
		}
	}
}
namespace ZenviNia.Ifc
{
	/// <summary>
	/// Which of the forms of a surface curve is preferred.
	/// </summary>
	public enum IfcPreferredSurfaceCurveRepresentation { CURVE3D, PCURVE_S1, PCURVE_S2 };
	/// <summary>
	/// A curve on one or two surfaces; AssociatedGeometry holds the surfaces or pcurves.
	/// </summary>
	[Serializable]
	public abstract class IfcSurfaceCurve : IfcCurve
	{
		internal IfcCurve mCurve3D = null;
		/// <summary>
		/// The surfaces or parameter-space curves the 3D curve lies on.
		/// </summary>
		internal LIST<IfcGeometricRepresentationItem> mAssociatedGeometry = new LIST<IfcGeometricRepresentationItem>();
		internal IfcPreferredSurfaceCurveRepresentation mMasterRepresentation = IfcPreferredSurfaceCurveRepresentation.CURVE3D;
		public IfcCurve Curve3D { get { return mCurve3D; } set { mCurve3D = value; } }
		public LIST<IfcGeometricRepresentationItem> AssociatedGeometry { get { return mAssociatedGeometry; } }
		protected IfcSurfaceCurve() : base() { }
		protected IfcSurfaceCurve(DatabaseIfc db, IfcSurfaceCurve c, DuplicateOptions options) : base(db, c, options)
		{
			mCurve3D = db.Factory.Duplicate(c.mCurve3D, options);
			mAssociatedGeometry.AddRange(c.mAssociatedGeometry.Select(x => db.Factory.Duplicate(x, options)));
			mMasterRepresentation = c.mMasterRepresentation;
		}
		/// <summary>
		/// Uses the 3D curve, which must be set.
		/// </summary>
		internal override Curve GetCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return mCurve3D.GetCurve(options, cache); }
		/// <summary>
		/// The circle of a 3D curve that is a circle or a trimmed circle; Circle.Unset otherwise.
		/// </summary>
		internal Circle tryCircular(double tol)
		{
			// For a trimmed circle the whole basis circle is returned, without its trims.
			IfcTrimmedCurve trimmed = mCurve3D as IfcTrimmedCurve;
			IfcCircle circle = (trimmed == null ? mCurve3D : trimmed.BasisCurve) as IfcCircle;
			return circle == null ? Circle.Unset : circle.Circle;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Curve3D", mCurve3D, this, options);
			GeometryStep.SetJson(obj, "AssociatedGeometry", mAssociatedGeometry.Cast<IBaseClassIfc>(), this, options);
			obj["MasterRepresentation"] = mMasterRepresentation.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mCurve3D = mDatabase.ParseJsonObject<IfcCurve>(obj["Curve3D"] as JObject);
			mAssociatedGeometry.AddRange(GeometryStep.ParseJson<IfcGeometricRepresentationItem>(mDatabase, obj["AssociatedGeometry"]));
			if (obj["MasterRepresentation"] != null)
				Enum.TryParse(obj["MasterRepresentation"].Value<string>(), true, out mMasterRepresentation);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Curve3D", mCurve3D, this, processed);
			GeometryStep.AppendXml(xml, "AssociatedGeometry", mAssociatedGeometry.Cast<IBaseClassIfc>(), this, processed);
			xml.SetAttribute("MasterRepresentation", mMasterRepresentation.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mCurve3D = GeometryStep.ReadXml<IfcCurve>(mDatabase, xml, "Curve3D");
			mAssociatedGeometry.AddRange(GeometryStep.ReadXmlList<IfcGeometricRepresentationItem>(mDatabase, xml, "AssociatedGeometry"));
			if (xml.HasAttribute("MasterRepresentation"))
				Enum.TryParse(xml.GetAttribute("MasterRepresentation"), true, out mMasterRepresentation);
		}
		/// <summary>
		/// The 3D curve, the associated geometry as a list of links, and the preference between
		/// dots.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mCurve3D.StepId + "," + GeometryStep.Links(mAssociatedGeometry) + "," + GeometryStep.Enum(mMasterRepresentation); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mCurve3D = GeometryStep.Link<IfcCurve>(str, ref pos, len, dictionary);
			mAssociatedGeometry.AddRange(GeometryStep.Links<IfcGeometricRepresentationItem>(str, ref pos, len, dictionary));
			// An unknown preference reads as CURVE3D.
			mMasterRepresentation = GeometryStep.ParseEnum(str, ref pos, len, IfcPreferredSurfaceCurveRepresentation.CURVE3D);
		}
	}
	/// <summary>
	/// An intersection curve of two surfaces; it keeps the surface curve's attributes and
	/// behaviour.
	/// </summary>
	[Serializable]
	public class IfcIntersectionCurve : IfcSurfaceCurve
	{
		internal IfcIntersectionCurve() : base() { }
		internal IfcIntersectionCurve(DatabaseIfc db, IfcIntersectionCurve c, DuplicateOptions options) : base(db, c, options) { }
	}
}
