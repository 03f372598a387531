/*
 * Reads a cant description from a LandXML element into a list of Spiral segments and a few text
 * and numeric attributes, then turns each pair of neighbouring segments into one IFC cant segment
 * under a new IfcAlignmentCant. Parse must fill Segments and Side before AddToAlignment runs,
 * because Side picks how values are spread over the rails and Segments gives the stations and
 * values. Cant geometry is computed only when the caller passes exactly one gradient curve.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZenviNia.Ifc;
using ZenviNia.LandXML;
using Rhino.Geometry;
using static System.Math;

class CantProfile : LandXmlBase
{
    internal static string DefaultElementName = "CantA";
    public override string Prefix { get { return DefaultElementName; } }
    string mName = "", mCode = "", mSide = "";
    double mStart, mEnd, mOffset;
    internal string Name { get => mName; set => mName = value; }
    internal string Code { get => mCode; set => mCode = value; }
    internal double Start { get => mStart; set => mStart = value; }
    internal double End { get => mEnd; set => mEnd = value; }
    internal double Offset { get => mOffset; set => mOffset = value; }
    internal string Side { get => mSide; set => mSide = value; }
    internal List<Spiral> Segments = new List<Spiral>();
    internal CantProfile() { }

    /// <summary>
    /// Only child elements whose name matches the decoded tag (in any case) become segments, in
    /// document order. A missing or non-numeric numeric attribute leaves its property at 0, and a
    /// missing text attribute leaves it empty.
    /// </summary>
    internal static CantProfile Parse(XmlNode n)
    {
        CantProfile res = new CantProfile();
        foreach (XmlNode nc in n.ChildNodes)
        {
            if(string.Compare(nc.Name, StringTable.DecodeString(17084), true) == 0)
            {
                res.Segments.Add(Spiral.Parse(nc));
            }
        }
        XmlAttribute a = n.Attributes["name"];
        if (a != null)
            res.Name = a.Value;
        a = n.Attributes["desc"];
        if (a != null)
            res.Code = a.Value;
        double d = 0d;
        a = n.Attributes["refAlignment"];
        if (a != null && double.TryParse(a.Value, out d))
            res.Start = d;
        a = n.Attributes["dTheta"];
        if (a != null && double.TryParse(a.Value, out d))
            res.End = d;
        a = n.Attributes["BW"];
        if (a != null && double.TryParse(a.Value, out d))
            res.Offset = d;
        a = n.Attributes["rotation"];
        if (a != null)
            res.Side = a.Value;
        return res;
    }

    internal void AddToAlignment(IfcAlignment ifc, double scale, List<IfcGradientCurve> curves)
    {
        DatabaseIfc db = ifc.Database;
        double tol = db.Tolerance;
        double additional = 1.0e-3, ts = additional;
        // Side equal to cw, in any case, puts the full value on a single rail; any other value,
        // including empty, splits it between both rails.
        bool minusPlus = string.Compare(Side, "cw", true) == 0;
        // Cant values are scaled by 1e-3 when the database scale is SI; otherwise the factor is
        // further divided by the database SI scale.
        if (Abs(1 - db.ScaleSI) > tol)
            ts = additional / db.ScaleSI;
        IfcAlignmentCant cant =  new IfcAlignmentCant(ifc, Offset);
        // Pairs each segment with the next one, so n segments give n - 1 cant segments and fewer
        // than two give none. Example: lengths 100 and 150 with scale 0 give a start station of
        // 100 and a length of 50.
        for (int i = 0; i < Segments.Count - 1; i++) 
        {
            Spiral s0 = Segments[i];
            double station0 = s0.Length - scale;
            Spiral s1 = Segments[i + 1];
            double dStation = s1.Length - s0.Length;
            double sta0left = 0, sta0right = 0, sta1left = 0, sta1right = 0;
            if(minusPlus)
            {
                // Example with ts = 0.001 and EndRadius 150: RotationDirection 0 without reversal
                // gives left 0.15 and right 0, and flipping exactly one of the two conditions
                // moves the value to the right rail.
                if (s0.RotationDirection == 0)
                {
                    if (s0.IsReversed)
                        sta0right = s0.EndRadius * ts;
                    else
                        sta0left = s0.EndRadius * ts;
                }
                else if (s0.IsReversed)
                    sta0left = s0.EndRadius * ts;
                else
                    sta0right = s0.EndRadius * ts;
                if (s1.RotationDirection == 0)
                {
                    if (s1.IsReversed)
                        sta1right = s1.EndRadius * ts;
                    else
                        sta1left = s1.EndRadius * ts;
                }
                else if (s1.IsReversed)
                    sta1left = s1.EndRadius * ts;
                else
                    sta1right = s1.EndRadius * ts;
            }
            else
            {
                // The signs come from s0 alone and are reused for s1. Example: EndRadius 150 and
                // ts 0.001 give half0 = 0.075, so left is -0.075 and right is 0.075, and
                // RotationDirection 0 without reversal swaps them.
                double mtpLeft = -1, mtpRight = 1;
                if (s0.RotationDirection == 0)
                {
                    if (!s0.IsReversed)
                    {
                        mtpRight = -1;
                        mtpLeft = 1;
                    }
                }
                else if (s0.IsReversed)
                {
                    mtpRight = -1;
                    mtpLeft = 1;
                }
                double half0 = s0.EndRadius / 2 * ts;
                double half1 = s1.EndRadius / 2 * ts;
                sta0left = half0 * mtpLeft;
                sta0right = half0 * mtpRight;
                sta1left = half1 * mtpLeft;
                sta1right = half1 * mtpRight;
            }
            IfcAlignmentCantSegment segment = new IfcAlignmentCantSegment(db, station0, dStation, sta0left, sta0right, sta1left, sta1right, IfcAlignmentCantSegmentTypeEnum.CONSTANTCANT);
            segment.StartTag = s0.Length.ToString();
            segment.EndTag = s1.Length.ToString();
            // A segment starts as constant cant and becomes a linear transition when either rail
            // differs between its two ends by more than the tolerance.
            if(Abs(sta0left - sta1left) > tol || Abs(sta0right - sta1right) > tol)
                segment.PredefinedType = IfcAlignmentCantSegmentTypeEnum.LINEARTRANSITION;
            new IfcAlignmentSegment(cant, segment);
        }
        // A null, empty or multi-curve list leaves the cant without computed geometry.
        if (curves != null && curves.Count == 1)
            cant.ComputeCantGeometry(ifc, curves[0]);
    }
}
