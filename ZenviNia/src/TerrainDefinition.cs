using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenviNia.Ifc;
using ZenviNia.LandXML;
using Rhino.Geometry;

/// <summary>
/// Terrain definition made of point sequences.
/// </summary>
internal class TerrainDefinition : LandXmlBase
{
    /// <summary>
    /// The element tag
    /// </summary>
    internal static string ElementTag = StringTable.DecodeString(30179);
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
    /// The point sequences
    /// </summary>
    internal List<PolylineData> PointSequences = new List<PolylineData>();

    internal TerrainDefinition()
    {
    }

    /// <summary>
    /// Parses the specified node.
    /// </summary>
    internal static TerrainDefinition Parse(XmlNode n)
    {
        TerrainDefinition terrain = new TerrainDefinition();
        foreach (XmlNode nn in n.ChildNodes)
        {
            // Only point-sequence children are read; other child elements are ignored, and their
            // order is kept in PointSequences.
            if (string.Compare(nn.Name, PolylineData.TagText, true) != 0)
                continue;
            terrain.PointSequences.Add(PolylineData.Parse(nn));
        }
        XmlAttribute attr = n.Attributes[StringTable.DecodeString(32108)];
        if (attr != null)
            terrain.Name = attr.Value;
        attr = n.Attributes[StringTable.DecodeString(32113)];
        if (attr != null)
            terrain.Description = attr.Value;
        attr = n.Attributes[StringTable.DecodeString(32127)];
        if (attr != null)
        {
            stateType st = stateType.proposed;
            // An unparsable state value leaves State at its default rather than failing the parse.
            if (Enum.TryParse(attr.Value, out st))
                terrain.State = st;
        }
        return terrain;
    }

    /// <summary>
    /// Creates terrain geographic elements along the horizontal alignment.
    /// </summary>
    internal List<IfcGeographicElement> CreateGeographicElements(IfcSpatialStructureElement host, IfcAlignment2DHorizontal horizontal)
    {
        DatabaseIfc db = horizontal.Database;
        double start = horizontal.StartDistAlong;
        // The end station is the start station plus the summed segment lengths, e.g. start 100
        // with segments of 40 and 60 gives the interval 100 to 200.
        double end = horizontal.StartDistAlong + horizontal.Segments.Sum(segment => segment.CurveGeometry.SegmentLength);
        List<IfcGeographicElement> elements = new List<IfcGeographicElement>();
        foreach (PolylineData polyline in PointSequences)
        {
            // Each point sequence is mapped onto that station interval so its points are expressed
            // as distances along the horizontal alignment.
            List<IfcPointByDistanceExpression> points = polyline.ToPointsByDistance(db, new Interval(start, end));
            IfcOffsetCurveByDistances curve = new IfcOffsetCurveByDistances(new IfcAlignmentCurve(horizontal), points);
            // Placement is the shared XY plane, so the shape is positioned only by the offset
            // curve along the alignment.
            IfcGeographicElement element = new IfcGeographicElement(host, new IfcLocalPlacement(db.Factory.XYPlanePlacement), new IfcProductDefinitionShape(new IfcShapeRepresentation(curve)));
            element.PredefinedType = IfcGeographicElementTypeEnum.TERRAIN;
            elements.Add(element);
        }
        return elements;
    }
}
