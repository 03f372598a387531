/*
 * Maps an InfraGML land-infrastructure dataset onto the IFC alignment model. Static Parse methods
 * walk an XmlNode tree top-down: dataset, feature members, alignments, their curve, horizontal
 * line strings and vertical profile. Child elements are matched by case-insensitive local name,
 * and unknown ones are ignored. ToIfcProject then drives the conversion down the same chain under
 * one new site. Horizontal line strings become straight IFC segments and vertical points become
 * constant gradient segments. A serializer subclass sets the InfraGML core namespace and supplies
 * xlink and gml prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNia.Ifc;

namespace ZenviNia.InfraGML
{
    /// <summary>
    /// Serializes LandInfraDataset with the InfraGML core namespace as default; NameSpaces supplies
    /// the prefixes to pass alongside it.
    /// </summary>
    public class InfraGMLSerializer : XmlSerializer
    {
        public InfraGMLSerializer() : base(typeof(LandInfraDataset), "http://www.opengis.net/infragml/core/1.0") { }
        public XmlSerializerNamespaces NameSpaces()
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("xlink", "http://www.w3.org/1999/xlink");
            ns.Add("gml", "http://www.opengis.net/gml/3.2");
            return ns;
        }
    }

    [XmlRoot(Namespace = "http://www.opengis.net/infragml/core/1.0")]
    public class LandInfraDataset 
    {
        /// <summary>
        /// Stays DateTime.MinValue unless a timeStamp element is parsed.
        /// </summary>
        public System.DateTime DateTime = System.DateTime.MinValue;
        public DatasetID DatasetID;
        public string datasetVersion = "";
        public string application = "";
        public string author = "";
        public string infraVersion = "1.0";
        public string language = "en";
        public List<FeatureProperty> Features = new List <FeatureProperty>();
        /// <summary>
        /// A repeated DatasetID overwrites the earlier one, and each featureMember adds one
        /// FeatureProperty. timeStamp is read with DateTime.Parse under the current culture, which
        /// throws FormatException on text it cannot read.
        /// </summary>
        internal static LandInfraDataset Parse(XmlNode node)
        {
            LandInfraDataset ret = new LandInfraDataset();
            foreach(XmlNode child in node.ChildNodes)
            {
                string name = child.LocalName;
                // Element names are compared case-insensitively by local name. A prefixed
                // element such as "core:featureMember" therefore matches.
                if (string.Compare(name, "DatasetID", true) == 0)
                    ret.DatasetID = DatasetID.Parse(child);
                else if (string.Compare(name, "featureMember", true) == 0)
                    ret.Features.Add(FeatureProperty.Parse(child));
                else if (string.Compare(name, "timeStamp", true) == 0)
                    ret.DateTime = System.DateTime.Parse(child.InnerText);
            }
            return ret;
        }
        internal IfcProject ToIfcProject()
        {
            // The site lives in a fresh database, so every IFC entity produced below belongs to
            // it. Alignments are tied to the site when constructed, and the value each feature
            // returns is not kept.
            IfcSite s = new IfcSite(new DatabaseIfc(true, ReleaseVersion.IFC4X3_RC3), "Alignments");
            // All features of all feature members are flattened in document order.
            foreach (Feature f in Features.SelectMany(x => x.Features))
                f.CreateIfcObject(s);
            return new IfcProject(s, "");
        }
    }
    [XmlType(Namespace = "http://www.opengis.net/infragml/alignment/1.0")]
    public class DatasetID
    {
        public DatasetID() { }
        public DatasetID(string id) { ID = id; }
        public string ID = "";
        /// <summary>
        /// Only the first child node of an Id element is checked. When it is a value element its
        /// whole inner text becomes the ID; otherwise ID stays empty.
        /// </summary>
        internal static DatasetID Parse(XmlNode node)
        {
            DatasetID result = new DatasetID();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (string.Compare(child.LocalName, "Id", true) == 0)
                {
                    XmlNode idCh = child.FirstChild;
                    if (idCh != null && string.Compare(idCh.LocalName, "value", true) == 0)
                        result.ID = idCh.InnerText;
                }
            }
            return result;
        }
    }
    public class FeatureProperty : AssociationAttributeGroup, OwnershipAttributeGroup
    {
        public List<Feature> Features = new List<Feature>();
        /// <summary>
        /// Alignment and AlignmentInfraGML elements are parsed alike, one Alignment per element in
        /// document order.
        /// </summary>
        internal static FeatureProperty Parse(XmlNode node)
        {
            FeatureProperty result = new FeatureProperty();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (string.Compare(child.LocalName, "Alignment", true) == 0)
                    result.Features.Add(Alignment.Parse(child));
                if (string.Compare(child.LocalName, "AlignmentInfraGML", true) == 0)
                    result.Features.Add(Alignment.Parse(child));
            }
            return result;
        }
    }
    [XmlType(Namespace = "http://www.opengis.net/infragml/alignment/1.0")]
    public abstract  class Feature : GML.AbstractFeature
    {
        internal abstract IfcObjectDefinition CreateIfcObject(IfcSite s);
    }
    [XmlType(TypeName = "alignment", Namespace = "http://www.opengis.net/infragml/alignment/1.0")]
    public class Alignment : Feature
    {
        public string AlignmentID = "";
        public AlignmentCurve geometry;
        public string purpose = "";
        public string designAlternative = "";
        /// <summary>
        /// A curveProperty with a single AlignmentCurve child is parsed through that child;
        /// otherwise the curveProperty itself is read as the curve, and the last one wins.
        /// AlignmentID comes from the text under the first child of a value element.
        /// </summary>
        internal static Alignment Parse(XmlNode node)
        {
            Alignment result = new Alignment();
            foreach (XmlNode child in node.ChildNodes)
            {
                string name = child.LocalName;
                if (string.Compare(name, "curveProperty", true) == 0)
                {
                    if (child.ChildNodes.Count == 1 && string.Compare(child.FirstChild.LocalName, "AlignmentCurve", true) == 0)
                        result.geometry = AlignmentCurve.Parse(child.FirstChild);
                    else
                        result.geometry = AlignmentCurve.Parse(child);
                }
                else if (string.Compare(name, "Id", true) == 0)
                {
                    XmlNode idCh = child.FirstChild;
                    if (idCh != null && string.Compare(idCh.LocalName, "value", true) == 0)
                    {
                        idCh = idCh.FirstChild;
                        if (idCh != null)
                            result.AlignmentID = idCh.InnerText;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns null, adding nothing to the site, when no curveProperty was read; otherwise the
        /// alignment is named by AlignmentID, which is empty when no Id was read.
        /// </summary>
        internal override IfcObjectDefinition CreateIfcObject(IfcSite s)
        {
            AlignmentCurve ac = geometry;
            ZenviNia.Ifc.IfcAlignmentCurve ifcAlignment = null;
            if (ac != null)
            {
                ifcAlignment = geometry.ToIfcAlignmentCurve(s.Database);
                if (ifcAlignment != null)
                    return new IfcAlignment(s, ifcAlignment) { Name = AlignmentID };
            }
            return null;
        }
    }
    public class AlignmentCurve : GML.AbstractCurve
    {
        public AlignmentCurve() { }
        public AlignmentCurve(Alignment2DHorizontal horizontal) { Horizontal = horizontal; }
        public Alignment2DHorizontal Horizontal;
        public Alignment2DVertical Vertical;
        /// <summary>
        /// A Curve child fills Horizontal, unwrapping a sole horizontal child, and a verticalCurve
        /// child fills Vertical, unwrapping a sole Curve child. A later element of either kind
        /// replaces the earlier one.
        /// </summary>
        internal static AlignmentCurve Parse(XmlNode node)
        {
            AlignmentCurve ret = new AlignmentCurve();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (string.Compare(child.LocalName, "Curve", true) == 0)
                {
                    if (child.ChildNodes.Count == 1 && string.Compare(child.FirstChild.LocalName, "horizontal", true) == 0)
                        ret.Horizontal = Alignment2DHorizontal.Parse(child.FirstChild);
                    else 
                        ret.Horizontal = Alignment2DHorizontal.Parse(child);
                }
                else if (string.Compare(child.LocalName, "verticalCurve", true) == 0)
                {
                    if (child.ChildNodes.Count == 1 && string.Compare(child.FirstChild.LocalName, "Curve", true) == 0)
                        ret.Vertical = Alignment2DVertical.Parse(child.FirstChild);
                    else
                        ret.Vertical = Alignment2DVertical.Parse(child);
                }
            }
            return ret;
        }
        /// <summary>
        /// Without Horizontal the IFC curve is made with a null horizontal; Vertical is only set
        /// when present.
        /// </summary>
        internal ZenviNia.Ifc.IfcAlignmentCurve ToIfcAlignmentCurve(DatabaseIfc model)
        {
            IfcAlignment2DHorizontal hor = null;
            if (Horizontal != null)
                hor = Horizontal.ToIfcAlignment2DHorizontal(model);
            ZenviNia.Ifc.IfcAlignmentCurve ret = new ZenviNia.Ifc.IfcAlignmentCurve(hor);
            if (Vertical != null)
                ret.Vertical = Vertical.ToIFC(model);
            return ret;
        }
    }
    public class Alignment2DHorizontal 
    {
        public Alignment2DHorizontal() { }
        public Alignment2DHorizontal(List<Alignment2DHorSegment>
            segments) { Segments.AddRange(segments); }
        public string location = "";
        public System.Collections.Generic.List<Alignment2DHorSegment> Segments = new List<Alignment2DHorSegment>();
        public string description = "";
        /// <summary>
        /// Each posList child becomes one line string segment, read through its sole LineString
        /// child when there is one.
        /// </summary>
        internal static Alignment2DHorizontal Parse(XmlNode node)
        {
            Alignment2DHorizontal ret = new Alignment2DHorizontal();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (string.Compare(child.LocalName, "posList", true) == 0)
                {
                    if (child.ChildNodes.Count == 1 && string.Compare(child.FirstChild.LocalName, "LineString", true) == 0)
                        ret.Segments.Add(Alignment2DHorSegment.Parse(child.FirstChild));
                    else
                        ret.Segments.Add(Alignment2DHorSegment.Parse(child));
                }
            }
            return ret;
        }
        internal IfcAlignment2DHorizontal ToIfcAlignment2DHorizontal(DatabaseIfc model)
        {
            // The line strings are joined in order; a string of n points adds n-1 straight
            // segments, so a single point adds none.
            List<IfcAlignment2DHorizontalSegment> list = new List<IfcAlignment2DHorizontalSegment>();
            foreach(Alignment2DHorSegment seg in Segments)
                list.AddRange(seg.ToIFC(model));
            return new IfcAlignment2DHorizontal(list);
        }
    }
    [XmlType(Namespace = "http://www.opengis.net/infragml/alignment/1.0")]
    public class Alignment2DHorSegment
    {
        public Alignment2DHorSegment() { }
        /// <summary>Coordinates of the line string: x and y of each point in turn</summary>
        public List<double> posList = new List<double>();
        /// <summary>
        /// Reads the coordinates of a posList element, or of the first posList inside a LineString.
        /// Points given with a third coordinate (srsDimension 3) keep only x and y.
        /// </summary>
        internal static Alignment2DHorSegment Parse(XmlNode node)
        {
            Alignment2DHorSegment ret = new Alignment2DHorSegment();
            int dimension;
            List<double> values = ParsePositions(node, out dimension);
            // Steps by the point dimension: with dimension 3, values 0 0 5 10 0 6 give 0 0 10 0. A
            // final value with no y after it is dropped.
            for (int i = 0; i + 1 < values.Count; i += dimension)
            {
                ret.posList.Add(values[i]);
                ret.posList.Add(values[i + 1]);
            }
            return ret;
        }
        /// <summary>
        /// Collects the numbers of every posList at or below node in document order, with the point
        /// dimension given by the nearest srsDimension attribute (2 when none is given).
        /// </summary>
        internal static List<double> ParsePositions(XmlNode node, out int dimension)
        {
            dimension = 2;
            List<double> values = new List<double>();
            List<XmlNode> lists = new List<XmlNode>();
            // When node is itself a posList only its own text is read; otherwise the XPath finds
            // posList descendants under any prefix, in document order.
            if (string.Compare(node.LocalName, "posList", true) == 0)
                lists.Add(node);
            else
                lists.AddRange(node.SelectNodes(".//*[local-name()='posList']").Cast<XmlNode>());
            foreach (XmlNode list in lists)
            {
                // The search runs from the list up to and including node. A list without the
                // attribute leaves dimension as the previous list set it, and the last value found
                // sets the stride for the whole combined list.
                for (XmlNode n = list; n != null && n != node.ParentNode; n = n.ParentNode)
                {
                    XmlAttribute att = n.Attributes == null ? null : n.Attributes["srsDimension"];
                    if (att != null)
                    {
                        // A value that does not parse sets dimension to 0, which the clamp below
                        // turns back into 2.
                        int.TryParse(att.Value, out dimension);
                        break;
                    }
                }
                // Numbers are split on spaces, tabs and line breaks and parsed with the invariant
                // culture, so the decimal separator is always a period; a token that is not a
                // number throws.
                foreach (string s in list.InnerText.Split(" \t\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    values.Add(double.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
            }
            // Keeps the stride at least 2, so the x and y of each point can be read and the
            // callers' loops always advance.
            if (dimension < 2)
                dimension = 2;
            return values;
        }
        /// <summary>
        /// One line segment for each pair of consecutive points, in the order of the line string.
        /// </summary>
        internal List<IfcAlignment2DHorizontalSegment> ToIFC(DatabaseIfc model)
        {
            List<IfcAlignment2DHorizontalSegment> result = new List<IfcAlignment2DHorizontalSegment>();
            // Worked case: points (0,0) then (3,4) give a segment starting at (0,0), with
            // direction Atan2(4,3) ≈ 0.927 rad and length 5.
            for (int i = 3; i < posList.Count; i += 2)
            {
                double x = posList[i - 3], y = posList[i - 2];
                double dx = posList[i - 1] - x, dy = posList[i] - y;
                IfcLineSegment2D line = new IfcLineSegment2D(new IfcCartesianPoint(model, x, y), Math.Atan2(dy, dx), Math.Sqrt(dx * dx + dy * dy));
                result.Add(new IfcAlignment2DHorizontalSegment(line));
            }
            return result;
        }
    }
    [XmlType(Namespace = "http://www.opengis.net/infragml/alignment/1.0")]
    public class Alignment2DVertical
    {
        public Alignment2DVertical() { }
        /// <summary>Points of the profile: distance along and height of each point in turn</summary>
        public List<double> posList = new List<double>();
        /// <summary>
        /// Reads the points of every posList of the vertical curve in document order; a point that
        /// repeats the previous one (the shared end of two segments) is read once.
        /// </summary>
        internal static Alignment2DVertical Parse(XmlNode node)
        {
            Alignment2DVertical ret = new Alignment2DVertical();
            int dimension;
            List<double> values = Alignment2DHorSegment.ParsePositions(node, out dimension);
            // Repeats are detected by exact comparison: 0 10, 50 11, 50 11, 100 10 keeps three
            // points, so two segments sharing an end form one continuous profile.
            for (int i = 0; i + 1 < values.Count; i += dimension)
            {
                int count = ret.posList.Count;
                if (count > 1 && ret.posList[count - 2] == values[i] && ret.posList[count - 1] == values[i + 1])
                    continue;
                ret.posList.Add(values[i]);
                ret.posList.Add(values[i + 1]);
            }
            return ret;
        }
        /// <summary>
        /// One constant gradient segment between each pair of consecutive points.
        /// </summary>
        internal IfcAlignment2DVertical ToIFC(DatabaseIfc model)
        {
            List<IfcAlignment2DVerticalSegment> segments = new List<IfcAlignment2DVerticalSegment>();
            // Each segment starts at the first point of its pair with gradient rise over run:
            // (0,10) to (50,11) gives length 50 and gradient 1/50 = 0.02.
            for (int i = 3; i < posList.Count; i += 2)
            {
                double distAlong = posList[i - 3], height = posList[i - 2];
                double length = posList[i - 1] - distAlong;
                segments.Add(new IfcAlignment2DVerSegLine(model, distAlong, length, height, (posList[i] - height) / length));
            }
            return new IfcAlignment2DVertical(segments);
        }
    }
}
