/*
 * Turns XML nodes into small model objects. Each class matches element and attribute names decoded
 * through StringTable.DecodeString, and exposes its own element key through Prefix.
 * ShapeDefinition.Parse sends each child node to the Parse method of ProfileEntry, BoundaryEntry,
 * DimensionEntry, PropertySetNode or CartesianPoint, then reads its own attributes. The coordinate
 * classes split an element's inner text into two or three numbers and keep either a 2D or a 3D
 * point. ToPoint3d returns the 3D point when it is valid and otherwise lifts the 2D point to Z =
 * 0. PolylineCollection gathers PipeRunCollection children and flattens their polylines.
 */
using System.Linq;

/// <summary>
/// Holds one parsed shape: an optional point, any number of profile entries and property sets, at
/// most one boundary and one dimension, and the name, label, width and height attributes.
/// </summary>
internal class ShapeDefinition : LandXmlBase {
    /// <summary>
    /// Receives one PropertySetNode per matching child, in document order; Parse only ever appends
    /// to it.
    /// </summary>
    internal System.Collections.Generic.List<PropertySetNode> openings = new System.Collections.Generic.List<PropertySetNode>();
    private string name = "";
    private string label = "";
    /// <summary>
    /// Decoded once, when the type is initialized. The same key is returned by Prefix, so the
    /// element name and the Prefix value always agree.
    /// </summary>
    internal static string ShapeTypeKey = StringTable.DecodeString(31005);
    public override string Prefix { get { return ShapeTypeKey; } }
    internal string Name { get { return name; } set { name = value; } }
    internal string Label { get { return label; } set { label = value; } }
    internal CartesianPoint Info { get { return info; } set { info = value; } }
    internal System.Collections.Generic.List<ProfileEntry> Entries { get { return entries; } set { entries = value; } }
    internal double Width { get { return width; } set { width = value; } }
    internal double Height { get { return height; } set { height = value; } }

    internal ShapeDefinition() { }

    /// <summary>
    /// Reads child elements first and attributes second. Child names are compared ignoring case,
    /// and children with any other name are skipped. If a point, boundary or dimension child
    /// repeats, the last one wins, while profile entries and property sets accumulate.
    /// </summary>
    internal static ShapeDefinition Parse(System.Xml.XmlNode n)
    {
        ShapeDefinition shape = new ShapeDefinition();
        foreach (System.Xml.XmlNode child in n.ChildNodes) { string childName = child.Name; if (System.String.Compare(childName, CartesianPoint.ElementNameString, true) == 0) { shape.Info = CartesianPoint.Parse(child); } else if (System.String.Compare(childName, ProfileEntry.ProfileTypeKey, true) == 0) { shape.Entries.Add(ProfileEntry.Parse(child)); } else if (System.String.Compare(childName, BoundaryEntry.BoundaryTypeKey, true) == 0) { shape.boundary = BoundaryEntry.Parse(child); } else if (System.String.Compare(childName, DimensionEntry.DimensionTypeKey, true) == 0) { shape.dimension = DimensionEntry.Parse(child); } else if (System.String.Compare(childName, PropertySetNode.TagText, true) == 0) { shape.openings.Add(PropertySetNode.Parse(child)); } }
        System.Xml.XmlAttribute attribute = n.Attributes[StringTable.DecodeString(30929)];
        if (attribute != null)
            shape.Name = attribute.Value;
        attribute = n.Attributes[StringTable.DecodeString(30755)];
        if (attribute != null)
            shape.Label = attribute.Value;
        // Width and Height change only when the attribute exists and parses; otherwise they stay
        // 0. This TryParse overload uses the current culture, unlike the coordinate readers, which
        // pass an explicit format provider.
        double number = 0; attribute = n.Attributes[StringTable.DecodeString(30729)];
        if (attribute != null && System.Double.TryParse(attribute.Value, out number))
            shape.Width = number;
        attribute = n.Attributes[StringTable.DecodeString(30737)];
        if (attribute != null && System.Double.TryParse(attribute.Value, out number))
            shape.Height = number;
        return shape;
    }
    private CartesianPoint info;
    internal DimensionEntry dimension;
    internal BoundaryEntry boundary;
    internal bool hasFlag;
    /// <summary>
    /// Starts as an empty list so Parse can call Add without a null check. The Entries setter can
    /// replace it with another list.
    /// </summary>
    private System.Collections.Generic.List<ProfileEntry> entries = new System.Collections.Generic.List<ProfileEntry>();
    private double width;
    private double height;
}

/// <summary>
/// Parsed dimension detail with two numeric values and two optional text values.
/// </summary>
internal class DimensionEntry : GeometryDetail {
    internal static string DimensionTypeKey = StringTable.DecodeString(31362);
    public override string Prefix { get { return DimensionTypeKey; } }

    internal double Offset { get { return offset; } set { offset = value; } }
    internal string Reference { get { return reference; } set { reference = value; } }
    internal string Description { get { return description; } set { description = value; } }
    internal double Magnitude { get { return magnitude; } set { magnitude = value; } }

    internal DimensionEntry() { }

    /// <summary>
    /// The two numeric attributes are read through .Value with no null check, so the node must
    /// carry both of them. A value that fails to parse leaves the field at 0. Reference and
    /// Description are optional and default to "".
    /// </summary>
    internal static DimensionEntry Parse(System.Xml.XmlNode n)
    {
        DimensionEntry entry = new DimensionEntry();
        double number = 0;
        if (System.Double.TryParse(n.Attributes[StringTable.DecodeString(31094)].Value, out number))
            entry.Offset = number;
        System.Xml.XmlAttribute attribute = n.Attributes[StringTable.DecodeString(31053)];
        if (attribute != null)
            entry.Reference = attribute.Value;
        attribute = n.Attributes[StringTable.DecodeString(31065)];
        if (attribute != null)
            entry.Description = attribute.Value;
        if (System.Double.TryParse(n.Attributes[StringTable.DecodeString(31398)].Value, out number))
            entry.Magnitude = number;
        return entry;
    }
    private double offset;
    private string reference = "";
    private string description = "";
    private double magnitude;
}

/// <summary>
/// Parsed boundary detail with start, end and extent values plus optional reference and description
/// text.
/// </summary>
internal class BoundaryEntry : GeometryDetail {
    internal static string BoundaryTypeKey = StringTable.DecodeString(31435);
    public override string Prefix { get { return BoundaryTypeKey; } }

    internal double Start { get { return start; } set { start = value; } }
    internal double End { get { return end; } set { end = value; } }
    internal string Reference { get { return reference; } set { reference = value; } }
    internal string Description { get { return description; } set { description = value; } }
    internal double Extent { get { return extent; } set { extent = value; } }

    internal BoundaryEntry() { }

    /// <summary>
    /// Start, End and Extent are read like the numbers in DimensionEntry.Parse: the attribute must
    /// exist, and an unparsable value leaves 0. The two text attributes are optional.
    /// </summary>
    internal static BoundaryEntry Parse(System.Xml.XmlNode n)
    {
        BoundaryEntry entry = new BoundaryEntry();
        double number = 0;
        if (System.Double.TryParse(n.Attributes[StringTable.DecodeString(31388)].Value, out number))
            entry.Start = number;
        if (System.Double.TryParse(n.Attributes[StringTable.DecodeString(31465)].Value, out number))
            entry.End = number;
        System.Xml.XmlAttribute attribute = n.Attributes[StringTable.DecodeString(31475)];
        if (attribute != null)
            entry.Reference = attribute.Value;
        attribute = n.Attributes[StringTable.DecodeString(31476)];
        if (attribute != null)
            entry.Description = attribute.Value;
        if (System.Double.TryParse(n.Attributes[StringTable.DecodeString(31485)].Value, out number))
            entry.Extent = number;
        return entry;
    }
    private double start;
    private double end;
    private string reference = "";
    private string description = "";
    private double extent;
}

internal class ProfileEntry : LandXmlBase {
    internal static string ProfileTypeKey = StringTable.DecodeString(31543);
    public override string Prefix { get { return ProfileTypeKey; } }

    internal string Code { get { return code; } set { code = value; } }
    internal double Size { get { return size; } set { size = value; } }
    internal string Kind { get { return kind; } set { kind = value; } }
    internal bool IsMarked { get { return isMarked; } set { isMarked = value; } }

    internal ProfileEntry() { }

    /// <summary>
    /// Code is optional. The size attribute and the kind attribute must both be present, because
    /// their Value is read directly. IsMarked becomes true only when its attribute equals the
    /// decoded comparison string ignoring case, and it stays false when the attribute is absent.
    /// </summary>
    internal static ProfileEntry Parse(System.Xml.XmlNode n)
    {
        ProfileEntry entry = new ProfileEntry();
        System.Xml.XmlAttribute attribute = n.Attributes[StringTable.DecodeString(31446)];
        if (attribute != null)
            entry.Code = attribute.Value;
        double number = 0; if (System.Double.TryParse(n.Attributes[StringTable.DecodeString(31267)].Value, out number))
            entry.Size = number;
        entry.Kind = n.Attributes[StringTable.DecodeString(31640)].Value;
        attribute = n.Attributes[StringTable.DecodeString(31696)];
        if (attribute != null)
            entry.IsMarked = System.String.Compare(attribute.Value, StringTable.DecodeString(31536), true) == 0;
        return entry;
    }
    private string code = "";
    private double size;
    private string kind = "";
    private bool isMarked;
}

/// <summary>
/// Base for elements whose inner text is a coordinate tuple. Both points start as Unset, and each
/// constructor sets just one of them, so ToPoint3d can tell which one holds data.
/// </summary>
internal abstract class CoordinateBase : LandXmlBase {
    internal static string CoordinateTypeKey = StringTable.DecodeString(30750);
    public override string Prefix { get { return CoordinateTypeKey; } }
    internal Rhino.Geometry.Point3d point3d = Rhino.Geometry.Point3d.Unset;
    internal Rhino.Geometry.Point2d point2d = Rhino.Geometry.Point2d.Unset;
    protected CoordinateBase(Rhino.Geometry.Point3d point) { point3d = point; }
    protected CoordinateBase(Rhino.Geometry.Point2d point) { point2d = point; }

    internal CoordinateBase() { }

    /// <summary>
    /// Empty inner text leaves both points Unset. The text is trimmed and split on the decoded
    /// separator characters, with empty tokens dropped. Two tokens fill point2d, three fill
    /// point3d, and any other count changes nothing. The first token becomes Y and the second
    /// becomes X, so "100.5 200.25" gives X = 200.25 and Y = 100.5.
    /// </summary>
    internal void ParseCoordinates(System.Xml.XmlNode node)
    {
        if (!(string.IsNullOrEmpty(node.InnerText)))
        {
            string[] parts = node.InnerText.Trim().Split(StringTable.DecodeString(30756).ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2)
            {
                // If X fails to parse, one trailing '.' is removed and X is parsed again. A second
                // failure throws an Exception whose message is the decoded text followed by the
                // raw second token.
                string xText = parts[1]; string yText = parts[0]; double x; if (!(double.TryParse(xText, System.Globalization.NumberStyles.Any, ZenviNia.ggBasic.niDOT, out x)))
                {
                    if (xText[xText.Length - 1] == '.')
                        xText = xText.Substring(0, xText.Length - 1);
                    if (!double.TryParse(xText, System.Globalization.NumberStyles.Any, ZenviNia.ggBasic.niDOT, out x)) { throw new System.Exception(StringTable.DecodeString(30762) + parts[1]); }
                }
                double y;
                // On a failed Y parse, the retry removes the last character of the token before
                // parsing again. A second failure throws with the raw first token.
                if (!(double.TryParse(yText, System.Globalization.NumberStyles.Any, ZenviNia.ggBasic.niDOT, out y)))
                {
                    yText = yText.Substring(0, yText.Length - 1);
                    if (!double.TryParse(yText, System.Globalization.NumberStyles.Any, ZenviNia.ggBasic.niDOT, out y)) { throw new System.Exception(StringTable.DecodeString(30762) + parts[0]); }
                }
                point2d = new Rhino.Geometry.Point2d(x, y);
            }
            else if (parts.Length == 3)
            {
                // The 3D branch parses with ZenviNia.ggBasic.ni and no fallback, so a malformed
                // value throws FormatException here rather than the message used for 2D.
                point3d = new Rhino.Geometry.Point3d(double.Parse(parts[1], ZenviNia.ggBasic.ni), double.Parse(parts[0], ZenviNia.ggBasic.ni), double.Parse(parts[2], ZenviNia.ggBasic.ni));
            }
        }
    }

    /// <summary>
    /// Returns a copy of point3d when it is valid; otherwise it builds a 3D point from point2d with
    /// Z set to 0.
    /// </summary>
    public Rhino.Geometry.Point3d ToPoint3d() { if (point3d.IsValid) { return new Rhino.Geometry.Point3d(point3d.X, point3d.Y, point3d.Z); } return new Rhino.Geometry.Point3d(point2d.X, point2d.Y, 0); }
}

internal class PointCoordinates : CoordinateBase {
    internal static string PointCoordinatesTypeKey = StringTable.DecodeString(30816);
    public override string Prefix { get { return PointCoordinatesTypeKey; } }

    internal PointCoordinates() { }

    /// <summary>
    /// Carries no attributes of its own; the whole result comes from the inner coordinate text.
    /// </summary>
    internal static PointCoordinates Parse(System.Xml.XmlNode n)
    {
        PointCoordinates point = new PointCoordinates();
        point.ParseCoordinates(n);
        return point;
    }
}

internal class SingleValueProperty : LandXmlBase {
    internal static string PropertyTypeKey = StringTable.DecodeString(30843);
    public override string Prefix { get { return PropertyTypeKey; } }
    internal string Name = "";
    internal string Value = "";

    internal SingleValueProperty() { }

    /// <summary>
    /// Name and Value are both optional and keep "" when the attribute is absent.
    /// </summary>
    internal static SingleValueProperty Parse(System.Xml.XmlNode n)
    {
        SingleValueProperty property = new SingleValueProperty();
        System.Xml.XmlAttribute attribute = n.Attributes[StringTable.DecodeString(30831)];
        if (attribute != null)
            property.Name = attribute.Value;
        attribute = n.Attributes[StringTable.DecodeString(30833)];
        if (attribute != null)
            property.Value = attribute.Value;
        return property;
    }

    /// <summary>
    /// Builds an IFC single-value property in the given database, named by Name and holding Value
    /// wrapped as an IfcLabel.
    /// </summary>
    internal ZenviNia.Ifc.IfcPropertySingleValue ToIfcProperty(ZenviNia.Ifc.DatabaseIfc database) { return new ZenviNia.Ifc.IfcPropertySingleValue(database, Name, new ZenviNia.Ifc.IfcLabel(Value)); }
}

internal class LabeledPoint : CoordinateBase, ICoordinateLike {
    internal static string LabeledPointTypeKey = StringTable.DecodeString(30789);
    public override string Prefix { get { return LabeledPointTypeKey; } }

    internal string Label { get { return label; } set { label = value; } }

    internal LabeledPoint() { }

    /// <summary>
    /// Parses the coordinates first, then the optional label attribute. Label stays "" when that
    /// attribute is missing.
    /// </summary>
    internal static LabeledPoint Parse(System.Xml.XmlNode n)
    {
        LabeledPoint point = new LabeledPoint();
        point.ParseCoordinates(n);
        System.Xml.XmlAttribute attribute = n.Attributes[StringTable.DecodeString(30784)];
        if (attribute != null)
            point.Label = attribute.Value;
        return point;
    }
    private string label = "";
}

/// <summary>
/// Like CoordinateBase, but it also reads identifier, title and reference attributes, and it can
/// force a 2D reading.
/// </summary>
internal abstract class PositionedBase : LandXmlBase {
    internal static string PositionedTypeKey = StringTable.DecodeString(31146);
    public override string Prefix { get { return PositionedTypeKey; } }
    internal Rhino.Geometry.Point3d point3d = Rhino.Geometry.Point3d.Unset;
    internal Rhino.Geometry.Point2d point2d = Rhino.Geometry.Point2d.Unset;
    internal string Identifier = "";
    internal string Title = "";
    /// <summary>
    /// Unlike Identifier and Title, this field has no initializer, so it stays null when the
    /// attribute is absent.
    /// </summary>
    internal string Reference;
    protected PositionedBase(Rhino.Geometry.Point3d point) { point3d = point; }
    protected PositionedBase(Rhino.Geometry.Point2d point) { point2d = point; }

    internal PositionedBase() { }

    /// <summary>
    /// Reads the three optional attributes, then the coordinate text. When force2d is set, only the
    /// first two tokens are used and the method returns early, so for "10 20 5" it sets point2d to
    /// (20, 10) and drops the 5. Every token is parsed with ggBasic.ni and has no retry, so a
    /// malformed number throws from double.Parse. Token counts other than two or three, without
    /// force2d, leave both points unchanged.
    /// </summary>
    internal void ReadPoints(System.Xml.XmlNode node, bool force2d)
    {
        System.Xml.XmlAttribute attribute = node.Attributes[StringTable.DecodeString(30793)];
        if (attribute != null)
            Identifier = attribute.Value;
        attribute = node.Attributes[StringTable.DecodeString(30802)];
        if (attribute != null)
            Title = attribute.Value;
        attribute = node.Attributes[StringTable.DecodeString(30807)];
        if (attribute != null)
            Reference = attribute.Value;
        if (!(string.IsNullOrEmpty(node.InnerText)))
        {
            string[] parts = node.InnerText.Trim().Split(StringTable.DecodeString(30808).ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            if (force2d || parts.Length == 2)
            {
                point2d = new Rhino.Geometry.Point2d(double.Parse(parts[1], ZenviNia.ggBasic.ni), double.Parse(parts[0], ZenviNia.ggBasic.ni));
                return;
            }
            else if (parts.Length == 3)
            {
                point3d = new Rhino.Geometry.Point3d(double.Parse(parts[1], ZenviNia.ggBasic.ni), double.Parse(parts[0], ZenviNia.ggBasic.ni), double.Parse(parts[2], ZenviNia.ggBasic.ni));
            }
        }
    }

    /// <summary>
    /// Same rule as CoordinateBase.ToPoint3d: a valid 3D point wins, otherwise the 2D point is used
    /// with Z = 0.
    /// </summary>
    internal Rhino.Geometry.Point3d ToPoint3d() { if (point3d.IsValid) { return new Rhino.Geometry.Point3d(point3d.X, point3d.Y, point3d.Z); } return new Rhino.Geometry.Point3d(point2d.X, point2d.Y, 0); }
}

internal class PolylineCollection : LandXmlBase {
    internal static string PolylineCollectionTypeKey = StringTable.DecodeString(31208);
    public override string Prefix { get { return PolylineCollectionTypeKey; } }
    internal System.Collections.Generic.List<PipeRunCollection> elements = new System.Collections.Generic.List<PipeRunCollection>();

    internal PolylineCollection() { }

    /// <summary>
    /// Walks the children by index and parses only those whose name matches the decoded element
    /// name, ignoring case, as PipeRunCollection. The parallel options are passed on unchanged, and
    /// all other children are ignored.
    /// </summary>
    internal static PolylineCollection Parse(System.Xml.XmlNode n, System.Threading.Tasks.ParallelOptions parallelOptions)
    {
        PolylineCollection collection = new PolylineCollection();
        for (int i = 0; i < n.ChildNodes.Count; i++) { System.Xml.XmlNode child = n.ChildNodes[i]; int comparison = System.String.Compare(child.Name, StringTable.DecodeString(31121), true); switch (comparison) { case 0: collection.elements.Add(PipeRunCollection.Parse(child, parallelOptions)); break; } }
        return collection;
    }

    /// <summary>
    /// Flattens each element's polylines in list order. SelectMany runs lazily, so the list is read
    /// when the result is enumerated, not when this method is called.
    /// </summary>
    internal System.Collections.Generic.IEnumerable<Rhino.Geometry.Polyline> GetPolylines() { return elements.SelectMany(p => p.GetPolylines()); }
}
