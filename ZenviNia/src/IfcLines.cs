/*
 * Builds Link, Span and Station objects from the attributes of a single XML node. Each type has a
 * static Parse that creates an empty instance and copies over whatever attributes it finds.
 * Optional attributes are null-checked, and numbers go through double.TryParse, so a missing or
 * malformed value leaves the field at its initial value.
 */
using System;
using System.Xml;
using ZenviNia.Ifc;
using ZenviNia.LandXML;

internal class Link : LandXmlBase
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(32726);

    /// <summary>
    /// These fields have no initializers, so an absent attribute leaves Source or Target null.
    /// </summary>
    private string _source, _target;
    internal string Source { get { return _source; } set { _source = value; } }
    internal string Target { get { return _target; } set { _target = value; } }
    internal Link() { }
    internal static Link Parse(XmlNode n)
    {
        Link pt = new Link();
        XmlAttribute xa = n.Attributes[StringTable.DecodeString(32711)];
        if (xa != null)
            pt.Source = xa.Value;
        xa = n.Attributes[StringTable.DecodeString(32712)];
        if (xa != null)
            pt.Target = xa.Value;
        return pt;
    }
}

internal class Span : PointCoordinates, ICoordinateLike
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(32531);

    private string _name;
    private double _start, _end;
    internal string Name { get { return _name; } set { _name = value; } }
    internal double Start { get { return _start; } set { _start = value; } }
    internal double End { get { return _end; } set { _end = value; } }
    internal Span() { }
    internal static Span Parse(XmlNode n)
    {
        Span sp = new Span();
        // The base class parses the coordinates first. Start and End follow without a null check,
        // so the node must carry both, while Name stays null when absent.
        sp.ParseCoordinates(n);
        double d = 0;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(32558)].Value, out d))
            sp.Start = d;
        if (double.TryParse(n.Attributes[StringTable.DecodeString(32573)].Value, out d))
            sp.End = d;
        XmlAttribute xa = n.Attributes[StringTable.DecodeString(32526)];
        if (xa != null)
            sp.Name = xa.Value;
        return sp;
    }
}

internal class Station : LandXmlBase
{
    public override string Prefix { get { return DefaultTypeName; } }
    internal static string DefaultTypeName = StringTable.DecodeString(31132);

    private string _name = "";
    /// <summary>
    /// Elevation starts as NaN, so an absent or unparsable elevation stays distinguishable from a
    /// real zero. Start and Length default to 0.
    /// </summary>
    private double _start, _elevation = double.NaN, _length;
    private staIncrement _increment;
    internal string Name { get { return _name; } set { _name = value; } }
    internal double Start { get { return _start; } set { _start = value; } }
    internal double Elevation { get { return _elevation; } set { _elevation = value; } }
    internal double Length { get { return _length; } set { _length = value; } }
    internal staIncrement Increment { get { return _increment; } set { _increment = value; } }
    internal Station() { }
    internal static Station Parse(XmlNode n)
    {
        Station st = new Station();
        XmlAttribute xa = n.Attributes[StringTable.DecodeString(30950)];
        if (xa != null)
            st.Name = xa.Value;
        double d = 0;
        xa = n.Attributes[StringTable.DecodeString(30960)];
        if (xa != null)
            if (double.TryParse(xa.Value, out d))
                st.Start = d;
        xa = n.Attributes[StringTable.DecodeString(30814)];
        if (xa != null)
            if (double.TryParse(xa.Value, out d))
                st.Elevation = d;
        xa = n.Attributes[StringTable.DecodeString(31152)];
        if (xa != null)
            if (double.TryParse(xa.Value, out d))
                st.Length = d;
        xa = n.Attributes[StringTable.DecodeString(31108)];
        if (xa != null)
        {
            staIncrement increment = staIncrement.increasing;
            // Enum.TryParse is case-sensitive and also accepts numeric text. It overwrites the
            // local even on failure, so an unmatched value just leaves Increment unassigned.
            if (Enum.TryParse(xa.Value, out increment))
                st.Increment = increment;
        }
        return st;
    }
}
