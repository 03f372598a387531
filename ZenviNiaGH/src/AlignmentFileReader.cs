/*
 * Builds an alignment under a facility from up to three delimited text files: a horizontal file
 * whose records become horizontal segments, an optional vertical file of gradient segments, and an
 * optional cant file. Each stage builds its geometry on the one before it. The horizontal segments
 * yield a composite curve that the vertical stage uses. The vertical stage's gradient curve feeds
 * the cant geometry, but only when exactly one is produced. A missing or empty vertical or cant
 * path ends the build early and returns the alignment with the stages read so far, and
 * AlignmentRecord parses one horizontal-file line into named fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class AlignmentFileReader
{
    /// <summary>
    /// Splits on every character of the separator string and keeps empty fields, so blank records
    /// and empty values show up as empty strings.
    /// </summary>
    private static string[] SplitLine(string a) => a.Split(awn.uzl(32384).ToCharArray());
    /// <summary>
    /// The horizontal file is read without an existence check, unlike the other two, and
    /// railHeadDistance is used only by the cant stage.
    /// </summary>
    internal IfcAlignment ReadAlignment(IfcFacility facility, string horizontalFile, string verticalFile, string cantFile, double railHeadDistance)
    {
        DatabaseIfc db = facility.Database;
        string[] lines = File.ReadAllLines(horizontalFile);
        int lineCount = lines.Length;
        // The third field of the third line names the alignment and each of its stages.
        string name = SplitLine(lines[2])[2];
        IfcAlignment alignment = new IfcAlignment(facility) { ObjectPlacement = facility.ObjectPlacement, Name = name };
        IfcAlignmentHorizontal horizontal = new IfcAlignmentHorizontal(alignment) { Name = name };
        List<IfcAlignmentHorizontalSegment> horizontalSegments = new List<IfcAlignmentHorizontalSegment>();
        IfcAlignmentHorizontalSegment previous = null;
        // Holds the end bearing of the most recent circular arc, so that a following CUBIC segment
        // can start from it.
        double endDirection = 0;
        double tolerance = db.Tolerance;
        // Records start at the sixth line, and each segment spans several lines. The branches
        // advance j themselves, so the loop resumes after the last line a segment consumed.
        for(int j=5; j< lineCount; j++)
        {
            AlignmentRecord record = new(lines[j]);
            if(string.IsNullOrEmpty(record.Code))
                continue;
            // Any code other than the three recognised ones throws.
            IfcAlignmentHorizontalSegmentTypeEnum segmentType = record.SegmentType();
            string startTag = record.Tag;
            double y = record.Y;
            double x = record.X;
            double length = 0, startRadius = 0, endRadius = 0, startDirection = 0;
            IfcCartesianPoint startPoint = new IfcCartesianPoint(db, x, y);
            Point3d start = new Point3d(x, y, 0);
            if (segmentType == IfcAlignmentHorizontalSegmentTypeEnum.LINE)
            {
                // Skips forward to the end-tag record, or to the last line if none exists. The
                // bearing and length come from the vector between the start and end points; for
                // example, start (0,0) and end (3,4) give a length of 5.
                record = new(lines[++j]);
                while (j + 1 < lineCount && 0 != string.Compare(record.Tag, awn.uzl(32439), true))
                    record = new(lines[++j]);
                Vector3d direction = new Vector3d(record.X - x, record.Y - y, 0);
                startDirection = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, direction);
                length = direction.Length;
            }
            else if (segmentType == IfcAlignmentHorizontalSegmentTypeEnum.CUBIC)
            {
                record = new(lines[++j]);
                // The length is read from the record after the start line, not from coordinates.
                length = record.Length;
                // After an arc, the segment inherits that arc's end radius and end bearing.
                // Otherwise it reuses the previous segment's start bearing, and its end radius
                // stays 0 unless a following arc sets it.
                if (previous != null)
                {
                    if(previous.PredefinedType == IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC)
                    {
                        startRadius = previous.EndRadiusOfCurvature;
                        startDirection = endDirection;
                    }
                    else
                        startDirection = previous.StartDirection;
                }
                // Stops at the first record carrying either end tag, and that record's tag becomes
                // the segment's EndTag.
                while (j + 1 < lineCount && 0 != string.Compare(record.Tag, awn.uzl(31052), true) && 0 != string.Compare(record.Tag, awn.uzl(32439), true))
                    record = new(lines[++j]);
            }
            else if (segmentType == IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC)
            {
                record = new(lines[++j]);
                // A matching direction value gives +1 and anything else gives -1. Both radii carry
                // this sign.
                double sense = 0 == string.Compare(record.Direction, awn.uzl(31048), true) ? 1 : -1;
                startRadius = endRadius = sense * record.Radius;
                length = record.Length;
                // A preceding transition (neither a line nor an arc) takes this arc's signed
                // radius as its end radius.
                if (previous != null && previous.PredefinedType != IfcAlignmentHorizontalSegmentTypeEnum.LINE && previous.PredefinedType != IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC)
                    previous.EndRadiusOfCurvature = startRadius;
                record = new(lines[++j]);
                Point3d centre = Point3d.Unset;
                // The loop records the centre from the record with the centre tag and stops at the
                // end-tag record, which supplies the end point.
                while (j + 1 < lineCount && 0 != string.Compare(record.Tag, awn.uzl(31052), true))
                {
                    if (0 == string.Compare(record.Tag, awn.uzl(31057), true))
                        centre = new(record.X, record.Y, 0);
                    record = new(lines[++j]);
                }
                Point3d end = new Point3d(record.X, record.Y, 0);
                Vector3d startRadial = start - centre;
                Vector3d endRadial = end - centre;
                // The axis points up or down according to the sign, so its cross product with a
                // radial gives the tangent in the direction of travel. For example, centre (0,0),
                // start (10,0) and sense +1 give a tangent of (0,10,0).
                Vector3d axis = new Vector3d(0, 0, sense);
                Vector3d tangent = Vector3d.CrossProduct(axis, startRadial);
                startDirection = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, tangent);
                tangent = Vector3d.CrossProduct(axis, endRadial);
                endDirection = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, tangent);
            }
            
            // LINE segments keep both radii at 0, and EndTag is the tag of the last record
            // consumed.
            IfcAlignmentHorizontalSegment segment = new IfcAlignmentHorizontalSegment(startPoint, startDirection, startRadius, endRadius, length, segmentType);
            horizontalSegments.Add(segment);
            segment.StartTag = startTag; segment.EndTag = record.Tag;
            // The next CUBIC or arc looks back at this segment.
            previous = segment;
            new IfcAlignmentSegment(horizontal, segment);
        }
        IfcCompositeCurve cur = horizontal.ComputeHorizontalGeometry(alignment);
        if (string.IsNullOrEmpty(verticalFile) || !File.Exists(verticalFile))
            return alignment;
        lines = File.ReadAllLines(verticalFile);
        lineCount = lines.Length;
        IfcAlignmentVertical vert = new IfcAlignmentVertical(alignment) { Name = name };
        double distanceAlong = 0;
        IfcAlignmentVerticalSegment previousVertical = null;
        // Vertical records start at the eighth line, one segment per line. Field 4 holds the type,
        // fields 2 and 3 the start and end values, field 5 the length, and field 6 the radius for
        // circular arcs.
        for (int j = 7; j < lineCount; j++)
        {
            string[] fields = SplitLine(lines[j]);
            IfcAlignmentVerticalSegmentTypeEnum vert2Type = IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT;
            string vert2 = fields[4];
            // One type value keeps the constant-gradient default, two others select parabolic or
            // circular arcs, and any other value throws with the value appended.
            if(0!=string.Compare(vert2,awn.uzl(31072),true))
            {
                if (0 == string.Compare(vert2, awn.uzl(31083), true))
                    vert2Type = IfcAlignmentVerticalSegmentTypeEnum.PARABOLICARC;
                else if (0 == string.Compare(vert2, awn.uzl(31088), true))
                    vert2Type = IfcAlignmentVerticalSegmentTypeEnum.CIRCULARARC;
                else
                    throw new Exception(awn.uzl(31100) + vert2);
            }
            double n1 = double.Parse(fields[2]);
            double n2 = double.Parse(fields[3]);
            double len = double.Parse(fields[5]);
            double grad = 0, gradEnd = 0, radius = double.NaN;
            if(vert2Type == IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT)
            {
                // For example, values 10 and 12 over a length of 100 give a gradient of 0.02 at
                // both ends.
                gradEnd = grad = (n2 - n1)/ len;
                if (previousVertical != null)
                {
                    // A straight closes the previous segment by setting its end gradient. For a
                    // parabolic arc, that segment's radius is then derived, so a curve's end is
                    // known only once the next straight is read.
                    previousVertical.EndGradient = grad;
                    if (previousVertical.PredefinedType == IfcAlignmentVerticalSegmentTypeEnum.PARABOLICARC)
                        previousVertical.SetParabolicArcRadius();
                }
            }
            else
            {
                // A curve starts at the previous end gradient, or 0 for the first, and its end
                // gradient stays 0 until a later straight sets it.
                if(previousVertical!=null)
                    grad = previousVertical.EndGradient;
                if (vert2Type == IfcAlignmentVerticalSegmentTypeEnum.CIRCULARARC)
                    radius = double.Parse(fields[6]);
            }
            IfcAlignmentVerticalSegment verticalSegment = new IfcAlignmentVerticalSegment(db, distanceAlong, len, n1, grad, gradEnd, vert2Type);
            if (!double.IsNaN(radius))
                verticalSegment.RadiusOfCurvature = radius;
            previousVertical = verticalSegment;
            new IfcAlignmentSegment(vert, verticalSegment);
            // Running sum of lengths, giving each segment's start distance.
            distanceAlong += len;
        }
        List<IfcGradientCurve> gradientCurves = vert.ComputeVerticalGeometry(alignment, cur);
        if (string.IsNullOrEmpty(cantFile) || !File.Exists(cantFile))
            return alignment;
        lines = File.ReadAllLines(cantFile);
        lineCount = lines.Length;
        IfcAlignmentCant cat = new IfcAlignmentCant(alignment, railHeadDistance) { Name = name };
        double cantDistance = 0;
        IfcAlignmentCantSegment previousCant = null;
        // Tracks the horizontal segment that contains the current cant distance; it throws if
        // there are no horizontal segments.
        int horizontalIndex = 0;
        IfcAlignmentHorizontalSegment currentHorizontal = horizontalSegments[horizontalIndex];
        double horizontalStart = 0;
        // Cant records start at the third line, with the side in field 1, the length in field 2
        // and the cant value in field 5.
        for (int j = 2; j < lineCount; j++)
        {
            string[] fields = SplitLine(lines[j]);
            double cantLength = double.Parse(fields[2]);
            // Advances at most one horizontal segment per record. Past the last segment the index
            // keeps growing while currentHorizontal stays on the last one.
            if (cantDistance > horizontalStart + currentHorizontal.SegmentLength - tolerance)
            {
                horizontalStart += currentHorizontal.SegmentLength;
                if (++horizontalIndex < horizontalSegments.Count)
                    currentHorizontal = horizontalSegments[horizontalIndex];
            }
            // Left and right always get opposite signs. For example, a value of 150 gives 0.075,
            // so with side -1 the left cant is -0.075 and the right is 0.075.
            double side = 0 == string.Compare(fields[1], awn.uzl(31048), true) ? -1 : 1;
            double cant = double.Parse(fields[5]) / 2000;
            // A value that differs from the previous segment's start by more than the tolerance
            // turns that segment into a linear transition ending at the new value.
            if (null != previousCant && Math.Abs(cant * side - previousCant.StartCantLeft) > tolerance)
            {
                previousCant.PredefinedType = IfcAlignmentCantSegmentTypeEnum.LINEARTRANSITION;
                previousCant.EndCantLeft = cant * side;
                previousCant.EndCantRight = cant * side * -1;
            }
            // A zero-length record creates no segment and does not advance the distance, but it
            // can still set the previous segment's end cant.
            if(cantLength > tolerance)
            {
                IfcAlignmentCantSegment cantSegment = new IfcAlignmentCantSegment(db, cantDistance, cantLength, cant * side, cant * side * -1);
                previousCant = cantSegment;
                new IfcAlignmentSegment(cat, cantSegment);
                cantDistance += cantLength;
            }
        }
        if (gradientCurves != null && gradientCurves.Count == 1)
            cat.ComputeCantGeometry(alignment, gradientCurves[0]);
        return alignment;
    }
    /// <summary>
    /// One horizontal-file line. Y is read from field 4 and X from field 5, and a non-blank line
    /// needs at least ten fields or an index exception is thrown.
    /// </summary>
    internal class AlignmentRecord
    {
        internal string Code = "", Tag = "", Group = "", Label = "", Direction = "";
        internal double X, Y, Radius, Length;
        internal AlignmentRecord(string line)
        {
            string[] fields = SplitLine(line);
            // A blank first field leaves every member at its default, which the reader skips.
            if (string.IsNullOrEmpty(fields[0]))
                return;
            Code = fields[0];
            Tag = fields[1];
            Group = fields[2];
            Label = fields[3];
            if(!string.IsNullOrEmpty(fields[5]))
                X = double.Parse(fields[5]);
            if(!string.IsNullOrEmpty(fields[4]))
                Y = double.Parse(fields[4]);
            if (!string.IsNullOrEmpty(fields[6]))
                Radius = double.Parse(fields[6]);
            if (!string.IsNullOrEmpty(fields[7]))
                Length = double.Parse(fields[7]);
            Direction = fields[9];
        }
        internal IfcAlignmentHorizontalSegmentTypeEnum SegmentType()
        {
            if (0 == string.Compare(Code, awn.uzl(32433), true))
                return IfcAlignmentHorizontalSegmentTypeEnum.CUBIC;
            if (0 == string.Compare(Code, awn.uzl(31061), true))
                return IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC;
            if (0 == string.Compare(Code, awn.uzl(31064), true))
                return IfcAlignmentHorizontalSegmentTypeEnum.LINE;
            throw new Exception(awn.uzl(26716) + Code);
        }
        public override string ToString()
        {
            return Code + awn.uzl(26746) + Tag + awn.uzl(26746) + Label;
        }
    }
}
