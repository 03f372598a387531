/*
 * Parses a LandXML surface, made of an indexed point list and groups of triangles, and converts it
 * into IFC surface geometry. Point lists and triangle groups are parsed with the parallel options
 * passed in. ToIfcGeometry maps each point's LandXML index to its position in the list. It then
 * emits either an IFC4+ triangulated set for TIN surfaces, or a face-based model of explicit
 * triangles for any other case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Threading.Tasks;
using Rhino.Geometry;
using ZenviNia.Ifc;
using LandXML = ZenviNia.LandXML;

internal class SurfaceData : LandXmlBase
{
    public override string Prefix { get { return TagText; } }
    internal static string TagText = "SurfaceDefinition";
    private List<TriangleGroup> mPoints = new List<TriangleGroup>();

    internal LandXML.surfTypeEnum SurfaceType;
    private PointEntryList mSourceData;

    internal SurfaceData() { }
    internal SurfaceData(LandXML.surfTypeEnum t) { SurfaceType = t; }

    internal static SurfaceData Parse(XmlNode n, ParallelOptions parallelOptions)
    {
        // The surfType attribute must exist and must spell an enum name exactly, because
        // Enum.Parse here matches case-sensitively and throws otherwise.
        SurfaceData surf = new SurfaceData((LandXML.surfTypeEnum)Enum.Parse(typeof(LandXML.surfTypeEnum), n.Attributes["surfType"].Value));
        for (int i = 0; i < n.ChildNodes.Count; i++)
        {
            System.Xml.XmlNode nn = n.ChildNodes[i];
            switch (string.Compare(nn.Name, PointEntryList.DefaultTypeName, true))
            {
                case 0:
                    // Only the last point list element is kept.
                    surf.mSourceData = PointEntryList.Parse(nn, parallelOptions);
                    break;
                default:
                    if (string.Compare(nn.Name, TriangleGroup.TagText, true) == 0)
                        surf.mPoints.Add(TriangleGroup.Parse(nn, parallelOptions));
                    break;
            }
        }
        return surf;
    }

    internal IfcGeometricRepresentationItem ToIfcGeometry(DatabaseIfc m, Vector3d offset)
    {
        // Maps a LandXML point index to its position in Entries. If an index repeats, the later
        // position wins. A triangle that names an index not in the list throws on lookup.
        Dictionary<int, int> pointMap = new Dictionary<int, int>();
        int index = 0;
        foreach (IndexedPoint point in mSourceData.Entries)
            pointMap[point.Index] = index++;

        if (m.Release >= ReleaseVersion.IFC4 && SurfaceType == LandXML.surfTypeEnum.TIN)
        {
            List<System.Tuple<int, int, int>> faces = new List<System.Tuple<int, int, int>>();
            List<int> fe = new List<int>();
            foreach (TriangleGroup ps in mPoints)
                foreach (Triangle p in ps.Triangles)
                {
                    // Edge type 1 becomes the flag -2, and every other type becomes 0.
                    fe.Add((p.EdgeFlag == 1 ? -2 : 0));
                    System.Tuple<int, int, int> ids = p.ToTuple();
                    // IFC indexed face sets count points from 1. For example, points with indices
                    // 5, 7 and 9 map to 0, 1 and 2, so the triangle (5,7,9) becomes (1,2,3).
                    faces.Add(new System.Tuple<int, int, int>(pointMap[ids.Item1] + 1, pointMap[ids.Item2] + 1, pointMap[ids.Item3] + 1));
                }
            IfcCartesianPointList3D pointList = mSourceData.ToIfcPointList3D(m, offset);
            // Without any flagged edge, a plain triangulated face set is enough. Otherwise the
            // flags go into an IfcTriangulatedIrregularNetwork.
            if (fe.All(x => x == 0))
                return new IfcTriangulatedFaceSet(pointList, faces) { Closed = false };
            return new IfcTriangulatedIrregularNetwork(pointList, faces, fe) { Closed = false };
        }

        // Other surface types and pre-IFC4 models build one polygon face per triangle, and these
        // faces share the converted point objects.
        List<IfcCartesianPoint> points = mSourceData.ToIfcCartesianPoints(m, offset);
        List<IfcFace> facesz = new List<IfcFace>();
        for (int i = 0; i < mPoints.Count; i++)
        {
            List<System.Tuple<int, int, int>> ff = mPoints[i].ToTuples();
            for (int j = 0; j < ff.Count; j++)
            {
                List<IfcCartesianPoint> pts = new List<IfcCartesianPoint>();
                System.Tuple<int, int, int> f = ff[j];
                pts.Add(points[pointMap[f.Item1]]);
                pts.Add(points[pointMap[f.Item2]]);
                pts.Add(points[pointMap[f.Item3]]);
                facesz.Add(new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(pts), true)));
            }
        }
        return new IfcFaceBasedSurfaceModel(new IfcConnectedFaceSet(facesz));
    }
}
