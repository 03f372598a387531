/*
 * Parses a faces element into a list of triangles and returns them as index tuples. Each child
 * node's text is parsed in parallel with the options passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Threading.Tasks;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class TriangleGroup : LandXmlBase
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = "Faces";
    internal List<Triangle> Triangles = new List<Triangle>();

    internal TriangleGroup() { }
    internal TriangleGroup(List<Triangle> ids) { Triangles = ids; }

    internal static TriangleGroup Parse(XmlNode n, ParallelOptions parallelOptions)
    {
        TriangleGroup surf = new TriangleGroup();
        List<Tuple<Triangle, XmlNode>> items = new List<Tuple<Triangle, XmlNode>>();
        surf.Triangles = new List<Triangle>(n.ChildNodes.Count);
        // Every child node, not just element nodes, gets a Triangle. The triangles are added in
        // document order before parsing starts, so the list order does not depend on thread
        // scheduling.
        foreach (System.Xml.XmlNode nn in n.ChildNodes)
        {
            Triangle p = new Triangle();
            surf.Triangles.Add(p);
            items.Add(new Tuple<Triangle, XmlNode>(p, nn));
        }
        // Any parse failure is passed on to the caller so no triangle is returned with empty
        // indices.
        try
        {
            if (items.Count > 0)
                Parallel.ForEach(items, parallelOptions, t => t.Item1.Parse(t.Item2));
        }
        catch { throw; }
        return surf;
    }

    /// <summary>
    /// Keeps the triangle order of the document.
    /// </summary>
    internal List<Tuple<int, int, int>> ToTuples()
    {
        return Triangles.ConvertAll(x => x.ToTuple());
    }
}
