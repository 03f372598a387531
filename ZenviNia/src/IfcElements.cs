/*
 * Reads point lists and profile elements from XML nodes and turns the points into IFC entities or
 * a Rhino polyline. PointPolyline parses coordinates packed into one node's text. PointEntryList
 * parses one IndexedPoint per child node in parallel. ProfileElement collects attributes, one
 * geometry child and its property sets. Each class's Prefix returns its static DefaultTypeName,
 * which is the element name that parsers match child nodes against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

using Rhino.Geometry;

using ZenviNia.Ifc;

internal class PointPolyline : LandXmlBase
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(32761);

    private List<Point3d> list = new List<Point3d>();
    internal PointPolyline() { }
    /// <summary>
    /// Keeps the caller's list itself, not a copy, so later changes to that list show up here.
    /// </summary>
    internal PointPolyline(List<Point3d> l) { list = l; }
    internal static PointPolyline Parse(XmlNode n)
    {
        PointPolyline clp = new PointPolyline();
        // Splits on every character of the decoded separator string and drops empty pieces, so
        // repeated separators count as one.
        string[] str = n.InnerText.Trim().Split(StringTable.DecodeString(32758).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        // Reads values in threes and swaps the first two: the triple 10, 20, 5 gives Point3d(20,
        // 10, 5), so the first value of each triple becomes Y and the second becomes X.
        for (int j = 0; j < str.Length; j += 3)
            clp.list.Add(new Point3d(double.Parse(str[j + 1]), double.Parse(str[j]), double.Parse(str[j + 2])));
        return clp;
    }
    internal IfcCartesianPointList3D ToIfcPointList3D(DatabaseIfc db)
    {
        return new IfcCartesianPointList3D(db, list);
    }
    internal List<IfcCartesianPoint> ToIfcCartesianPoints(DatabaseIfc db)
    {
        return list.ConvertAll(x => new IfcCartesianPoint(db, x));
    }
    internal Polyline ToPolyline()
    {
        return new Polyline(list);
    }
    internal IfcPolyline ToIfcPolyline(DatabaseIfc db)
    {
        return new IfcPolyline(list.Select(x => new IfcCartesianPoint(db, x)));
    }
    internal IfcIndexedPolyCurve ToIfcIndexedPolyCurve(DatabaseIfc db)
    {
        // All points go into one shared 3D point list that the curve indexes into. ToIfcPolyline
        // instead makes a separate IfcCartesianPoint for each vertex.
        IfcCartesianPointList ilpl = new IfcCartesianPointList3D(db, list);
        return new IfcIndexedPolyCurve(ilpl);
    }
}
internal class PointEntryList : LandXmlBase
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(32756);


    internal List<IndexedPoint> Entries = new List<IndexedPoint>();

    internal PointEntryList() { }
    internal PointEntryList(List<IndexedPoint> l) { Entries = l; }
    /// <summary>
    /// Indices start at 1, so three points are numbered 1, 2 and 3.
    /// </summary>
    internal PointEntryList(List<Point3d> l)
    {
        for (int i = 0; i < l.Count; i++)
            Entries.Add(new IndexedPoint(i + 1, l[i]));
    }
    internal static PointEntryList Parse(XmlNode n, ParallelOptions parallelOptions)
    {
        PointEntryList clp = new PointEntryList();
        // Entries are added in document order before any parsing. The parallel pass then only
        // fills in objects that already exist, so the list order never depends on thread
        // scheduling.
        clp.Entries = new List<IndexedPoint>(n.ChildNodes.Count);
        List<Tuple<IndexedPoint, XmlNode>> tl = new List<Tuple<IndexedPoint, XmlNode>>();
        foreach (XmlNode xn in n.ChildNodes)
        {
            IndexedPoint pe = new IndexedPoint();
            clp.Entries.Add(pe);
            tl.Add(new Tuple<IndexedPoint, XmlNode>(pe, xn));
        }

        // Each task writes only to its own IndexedPoint. Any exception is discarded.
        // Parallel.ForEach stops starting new iterations after a failure, so some entries may stay
        // unparsed while the list still holds one entry per child.
        try
        {
            if (tl.Count > 0)
                Parallel.ForEach(tl, parallelOptions, x => x.Item1.Parse(x.Item2));
        }
        catch { }
        return clp;
    }
    internal List<Point3d> GetPoints()
    {
        return Entries.ConvertAll(x => x.ToPoint3d());
    }
    internal IfcCartesianPointList3D ToIfcPointList3D(DatabaseIfc db, Vector3d offset)
    {
        // Adds the offset per component: (1, 2, 3) with offset (10, 0, -1) becomes (11, 2, 2). The
        // stored entries themselves are left unchanged.
        return new IfcCartesianPointList3D(db, GetPoints().ConvertAll(x => new Tuple<double, double, double>(x.X + offset.X, x.Y + offset.Y, x.Z + offset.Z)));
    }
    internal List<IfcCartesianPoint> ToIfcCartesianPoints(DatabaseIfc db, Vector3d offset)
    {
        return Entries.ConvertAll(x => x.ToOffsetPoint(db, offset));
    }
}


internal class ProfileElement : LandXmlBase
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(32623);

    private string _name = "", _label = "", _code = "", _note = "", _kind = "";
    private double _start = 0, _length = 0;
    private GeometryDetail _geometry = null;
    internal string Name { get { return _name; } set { _name = value; } }
    internal string Label { get { return _label; } set { _label = value; } }
    internal string Code { get { return _code; } set { _code = value; } }
    internal string Note { get { return _note; } set { _note = value; } }
    internal double Start { get { return _start; } set { _start = value; } }
    internal string Kind { get { return _kind; } set { _kind = value; } }
    internal double Length { get { return _length; } set { _length = value; } }
    internal GeometryDetail Geometry { get { return _geometry; } set { _geometry = value; } }
    internal List<PropertySetNode> Items = new List<PropertySetNode>();
    internal ProfileElement() { }
    internal static ProfileElement Parse(XmlNode n)
    {
        ProfileElement p = new ProfileElement();
        // Child names are matched case-insensitively. Only one Geometry is kept, so when there are
        // several tangent or arc children the last one wins. Property set children accumulate in
        // Items, and any other child is ignored.
        foreach (XmlNode xn in n.ChildNodes)
        {
            string childName = xn.Name;
            if (string.Compare(childName, Tangent.DefaultTypeName, true) == 0)
                p.Geometry = Tangent.Parse(xn);
            else if (string.Compare(childName, Arc2.DefaultTypeName, true) == 0)
                p.Geometry = Arc2.Parse(xn);
            else if (string.Compare(childName, PropertySetNode.TagText, true) == 0)
                p.Items.Add(PropertySetNode.Parse(xn));
        }
        // Name, Label and Code are read without a null check, so the node must carry all three.
        // Note, Start and Length are optional and keep their empty or zero defaults when absent or
        // unparsable.
        p.Name = n.Attributes[StringTable.DecodeString(32717)].Value;
        p.Label = n.Attributes[StringTable.DecodeString(32734)].Value;
        p.Code = n.Attributes[StringTable.DecodeString(32545)].Value;
        XmlAttribute xa = n.Attributes[StringTable.DecodeString(32561)];
        if (xa != null)
            p.Note = xa.Value;
        double d = 0;
        xa = n.Attributes[StringTable.DecodeString(32570)];
        if (xa != null)
            if (double.TryParse(xa.Value, out d))
                p.Start = d;
        xa = n.Attributes[StringTable.DecodeString(32516)];
        if (xa != null)
            if (double.TryParse(xa.Value, out d))
                p.Length = d;


        return p;
    }
}

/// <summary>
/// Base type for the geometry children a ProfileElement stores; it adds no members of its own.
/// </summary>
internal class GeometryDetail : LandXmlBase
{
    public GeometryDetail() { }
}
