/*
 * Parses one LandXML face element: the point indices listed in its text and an optional integer
 * edge type. It exposes the first three indices as a tuple for surface conversion.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class Triangle : LandXmlBase
{
    internal int EdgeFlag;
    public override string Prefix { get { return TagText; } }
    internal static string TagText = "P";
    internal List<int> Indices = new List<int>();
    internal List<int> Extras = new List<int>();

    internal Triangle() { }
    internal void Parse(System.Xml.XmlNode n)
    {
        // Splits on single spaces only. Leading, trailing or doubled spaces produce empty entries,
        // and int.Parse throws on those.
        string[] ss = n.InnerText.Split(' ');
        Indices = new List<int>(ss.Length);
        for (int i = 0; i < ss.Length; i++)
            Indices.Add(int.Parse(ss[i]));

        int e = 0;
        System.Xml.XmlAttribute att = n.Attributes["edgeType"];
        if(att != null)
        {
            // A missing or non-integer edgeType leaves EdgeFlag at 0.
            if(int.TryParse(att.Value, out e))
            {
                EdgeFlag = e;
            }
        }
    }

    /// <summary>
    /// Needs at least three indices. Any past the third are ignored.
    /// </summary>
    internal Tuple<int, int, int> ToTuple()
    {
        return new Tuple<int, int, int>(Indices[0], Indices[1], Indices[2]);
    }
}
