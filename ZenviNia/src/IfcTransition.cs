/*
 * Defines three GeometryDetail subclasses, Arc2, Tangent and Spiral2, each of which reads one XML
 * element's attributes into plain fields through a static Parse. ProfileElement.Parse calls
 * Tangent.Parse or Arc2.Parse when a child's name matches that type's DefaultTypeName. Attributes
 * read without a null check must be present on the node, while those read through a null-checked
 * XmlAttribute are optional. In both cases, a value that fails double.TryParse leaves the field at
 * its initial value.
 */
using System.Xml;
using Rhino.Geometry;
using ZenviNia.Ifc;

class Arc2 : GeometryDetail
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(30878);

    /// <summary>
    /// The strings default to empty rather than null, unlike in Link and Span, so callers can read
    /// Name and Description without a null check.
    /// </summary>
    private string _name = "", _description = "";
    /// <summary>
    /// Offset starts as NaN rather than 0, so an unparsable offset stays distinguishable from a
    /// zero one.
    /// </summary>
    private double _start, _length, _radius, _offset = double.NaN;
    internal string Name { get { return _name; } set { _name = value; } }
    internal string Description { get { return _description; } set { _description = value; } }
    internal double Start { get { return _start; } set { _start = value; } }
    internal double Length { get { return _length; } set { _length = value; } }
    internal double Radius { get { return _radius; } set { _radius = value; } }
    internal double Offset { get { return _offset; } set { _offset = value; } }
    internal Arc2() { }
    internal static Arc2 Parse(XmlNode n)
    {
        Arc2 arc = new Arc2();
        double d = 0;
        // Start, Length, Radius and Offset have no null check, so the node must carry all four.
        // Name and Description are optional.
        if (double.TryParse(n.Attributes[StringTable.DecodeString(32537)].Value, out d))
            arc.Start = d;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(32614)].Value, out d))
            arc.Length = d;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(32607)].Value, out d))
            arc.Radius = d;
        XmlAttribute xa = n.Attributes[StringTable.DecodeString(30896)];
        if (xa != null)
            arc.Name = xa.Value;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(30851)].Value, out d))
            arc.Offset = d;
        xa = n.Attributes[StringTable.DecodeString(30857)];
        if (xa != null)
            arc.Description = xa.Value;
        return arc;
    }
}

class Tangent : GeometryDetail
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(30938);

    private string _name = "", _description = "";
    private double _start, _finish;
    internal string Name { get { return _name; } set { _name = value; } }
    internal string Description { get { return _description; } set { _description = value; } }
    internal double Start { get { return _start; } set { _start = value; } }
    internal double Finish { get { return _finish; } set { _finish = value; } }
    internal Tangent() { }
    internal static Tangent Parse(XmlNode n)
    {
        Tangent t = new Tangent();
        double d = 0;
        // Start and Finish are required in the same way. An unparsable value keeps 0, so a tangent
        // can parse with both Start and Finish at 0.
        if (double.TryParse(n.Attributes[StringTable.DecodeString(30955)].Value, out d))
            t.Start = d;
        XmlAttribute xa = n.Attributes[StringTable.DecodeString(30969)];
        if (xa != null)
            t.Name = xa.Value;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(30914)].Value, out d))
            t.Finish = d;
        xa = n.Attributes[StringTable.DecodeString(30920)];
        if (xa != null)
            t.Description = xa.Value;
        return t;
    }
}

class Spiral2 : GeometryDetail
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(30870);

    private string _name = "", _description = "";
    private double _start, _finish, _length;
    internal double Start { get { return _start; } set { _start = value; } }
    internal double Finish { get { return _finish; } set { _finish = value; } }
    internal string Name { get { return _name; } set { _name = value; } }
    internal string Description { get { return _description; } set { _description = value; } }
    internal double Length { get { return _length; } set { _length = value; } }
    internal Spiral2() { }
    internal static Spiral2 Parse(XmlNode n)
    {
        Spiral2 sp = new Spiral2();
        double d = 0;
        // Only Start and Finish are required here. Length is null-checked like the strings, and an
        // absent or unparsable length stays 0.
        if (double.TryParse(n.Attributes[StringTable.DecodeString(32634)].Value, out d))
            sp.Start = d;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(32582)].Value, out d))
            sp.Finish = d;
        XmlAttribute xa = n.Attributes[StringTable.DecodeString(32602)];
        if (xa != null)
            sp.Name = xa.Value;
        xa = n.Attributes[StringTable.DecodeString(30891)];
        if (xa != null)
            sp.Description = xa.Value;
        xa = n.Attributes[StringTable.DecodeString(30901)];
        if (xa != null)
            if (double.TryParse(xa.Value, out d))
                sp.Length = d;
        return sp;
    }
}
