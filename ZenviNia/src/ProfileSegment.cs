/*
 * Reads a cross-section element into polylines and property-set features, then turns it into an
 * IFC open cross profile placed along a gradient curve. Parse must fill Points before
 * BuildCrossProfile runs. BuildCrossProfile uses only the first polyline, measured against the
 * curve's elevation at the requested distance, and takes tags from one named feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenviNia.Ifc;
using ZenviNia.LandXML;
using Rhino.Geometry;

/// <summary>
/// Profile segment holding cross section points and features.
/// </summary>
internal class ProfileSegment : LandXmlBase
{
    /// <summary>
    /// The element tag
    /// </summary>
    internal static string ElementTag = StringTable.DecodeString(32279);
    /// <summary>
    /// Gets the prefix.
    /// </summary>
    public override string Prefix { get { return ElementTag; } }
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    internal string Name { get; set; }
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    internal string Description { get; set; }
    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    internal stateType State { get; set; }
    /// <summary>
    /// The points
    /// </summary>
    internal List<PolylineData> Points = new List<PolylineData>();
    /// <summary>
    /// The features
    /// </summary>
    internal List<PropertySetNode> Features = new List<PropertySetNode>();

    internal ProfileSegment()
    {
    }

    /// <summary>
    /// Parses the specified node.
    /// </summary>
    internal static ProfileSegment Parse(XmlNode n)
    {
        ProfileSegment segment = new ProfileSegment();
        // Child tags are matched case-insensitively. Unknown children are ignored and repeats are
        // all kept in order.
        foreach (XmlNode nn in n.ChildNodes)
        {
            string name = nn.Name;
            if (string.Compare(name, PolylineData.TagText, true) == 0)
                segment.Points.Add(PolylineData.Parse(nn));
            else if (string.Compare(name, PropertySetNode.TagText, true) == 0)
                segment.Features.Add(PropertySetNode.Parse(nn));
        }
        XmlAttribute attr = n.Attributes[StringTable.DecodeString(32301)];
        if (attr != null)
            segment.Name = attr.Value;
        attr = n.Attributes[StringTable.DecodeString(32310)];
        if (attr != null)
            segment.Description = attr.Value;
        return segment;
    }

    /// <summary>
    /// Builds the open cross profile at the distance along the gradient curve.
    /// </summary>
    internal void BuildCrossProfile(IfcGradientCurve curve, double distAlong, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, out IfcOpenCrossProfileDef profile, out IfcPointByDistanceExpression position)
    {
        DatabaseIfc db = curve.Database;
        List<double> widths = new List<double>();
        List<double> slopes = new List<double>();
        Point3d location;
        Vector3d tangent;
        // Only location.Z is read below, as the reference height for the profile's offset point.
        Plane plane = curve.PlaneAt(distAlong, out location, out tangent, options, cache);
        // Points must hold at least one polyline, and that polyline at least one point, or the
        // indexing throws.
        PolylineData polyline = Points[0];
        Point2d first = polyline.Points[0];
        position = new IfcPointByDistanceExpression(distAlong, curve);
        // Polyline Y is the horizontal offset and X the height, made relative to the curve.
        // Example: first point X=102, Y=-3.5 at location.Z=100 gives offset point (-3.5, 2).
        IfcCartesianPoint offsetPoint = new IfcCartesianPoint(db, first.Y, first.X - location.Z);
        double previousY = first.Y;
        double previousX = first.X;
        foreach (Point2d point in polyline.Points.Skip(1))
        {
            double y = point.Y;
            double x = point.X;
            // Each consecutive pair gives one width and one slope angle in radians, so there is
            // one entry fewer than points. Example: (Y=-3.5, X=102) to (Y=0, X=102.07) gives width
            // 3.5 and slope atan2(0.07, 3.5) ≈ 0.02. A negative width yields an angle beyond ±π/2.
            double width = y - previousY;
            double slope = Math.Atan2(x - previousX, width);
            widths.Add(width);
            slopes.Add(slope);
            previousY = y;
            previousX = x;
        }
        profile = new IfcOpenCrossProfileDef(db, Name, true, widths, slopes, offsetPoint);
        // Only the first feature with the matching set name is used, and only the first property
        // of that feature.
        PropertySetNode feature = Features.Where(f => f.SetName == StringTable.DecodeString(32353)).FirstOrDefault();
        if (feature != null && feature.Properties.Count > 0)
        {
            // The value is split on every character of the separator string, so any one of them
            // divides tags.
            string[] tags = feature.Properties[0].Value.Split(StringTable.DecodeString(32315).ToCharArray());
            profile.Tags.AddRange(tags);
        }
    }
}
