/*
 * Reads a line-based text file of alignment records into a new IFC 4x3 project in metres and
 * radians, but only after a validator call reports VALID. The outer loop passes over lines until
 * one starts with 'N'. That header opens an alignment: its uppercase horizontal records come
 * first, then optional lowercase vertical records, then optional 'Q' cant records. Each block is
 * read by its own loop, and the loops share the line index and the current type letter. The
 * horizontal composite curve is computed first and fed to the vertical geometry, whose gradient
 * curve in turn feeds the cant geometry. Every alignment is placed under one site at one shared
 * placement.
 */
using System;
using System.Drawing.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using ZenviNia;
using ZenviNia.Ifc;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using ZenviNia.Geometry;

internal class AlignmentImporter
{
    internal static IfcProject CreateProjectFromFile(string filename, double defaultCant)
    {
        string warnString = "";
        // Validation happens before anything is built; when the result is not VALID, the text the
        // validator wrote into warnString becomes the exception message.
        if (FileValidator.Validator.azi(ref warnString) != FileValidator.VALIDATE.VALID)
            throw new Exception(warnString);
        DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4X3NotAssigned);
        // The same 1e-6 tolerance is stored on the database and kept locally for the vertical line
        // intersection and the cant start/end comparison.
        double tolerance = db.Tolerance = 0.000001;
        db.Factory.Options.GenerateOwnerHistory = false;
        IfcNamedUnit met = new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.NONE, IfcSIUnitName.METRE);
        IfcNamedUnit rad = new IfcSIUnit(db, IfcUnitEnum.PLANEANGLEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN);
        IfcSite site = new IfcSite(db, "");
        IfcProject proj = new IfcProject(site, "");
        proj.UnitsInContext = new IfcUnitAssignment(new IfcUnit[] { met, rad });

        string[] lines = System.IO.File.ReadAllLines(filename);
        // One placement object is shared by every alignment created from the file.
        IfcObjectPlacement placement = new IfcLocalPlacement((IfcAxis2Placement)db.Factory.XYPlanePlacement);
        int line = 0;

        // The inner loops advance line too, so this loop resumes wherever the last block stopped.
        while (line < lines.Length)
        {
            string str = lines[line++].Trim();
            if (string.IsNullOrEmpty(str))
                continue;
            // Only a line starting with 'N' opens an alignment; every other line reaching this
            // loop is passed over.
            if (str[0] == 'N')
            {
                // Header fields are positional after the leading letter: 1 document number
                // (required, or indexing throws), 2 name, 3 version, 4 mileage. Each optional
                // field is read only when every field before it exists.
                string[] tokens = str.Split(';');

                List<IfcPropertySingleValue> properties = new List<IfcPropertySingleValue>();
                properties.Add(new IfcPropertySingleValue(db, "DOCUMENT NO.", new IfcIdentifier(tokens[1])));
                string name = "";
                if (tokens.Length > 2)
                {
                    name = tokens[2];
                    if (tokens.Length > 3)
                    {
                        properties.Add(new IfcPropertySingleValue(db, "Version", new IfcIdentifier(tokens[3])));
                        if (tokens.Length > 4)
                            properties.Add(new IfcPropertySingleValue(db, "Mileage", new IfcIdentifier(tokens[4])));
                    }
                }

                // The header is taken to be followed by a record line, whose first character
                // decides which block starts.
                str = lines[line++].Trim();

                List<IfcAlignmentHorizontalSegment> segments = new List<IfcAlignmentHorizontalSegment>();
                char type = str[0];
                // Horizontal records use uppercase type letters. 'Q' (cant), 'W' and 'N' (next
                // header) end the block, and any lowercase letter starts the vertical block. An
                // empty line would throw on str[0].
                while (char.IsUpper(type) && type != 'Q' && type != 'W' && type != 'N')
                {
                    tokens = str.Split(';');
                    // Fields are positional: 1 x, 2 y, 3 theta, 4 s, 5 k0, 6 k1. A field that does
                    // not parse under the current culture stays 0, while a missing field throws.
                    double s = 0, x = 0, y = 0, theta = 0, k0 = 0, k1 = 0;

                    double.TryParse(tokens[4], out s);
                    double.TryParse(tokens[1], out x);
                    double.TryParse(tokens[2], out y);
                    double.TryParse(tokens[3], out theta);
                    double.TryParse(tokens[5], out k0);
                    double.TryParse(tokens[6], out k1);
                    // Both curvatures change sign. Values within the tolerance are left as they
                    // are, so a zero stays a positive 0 rather than becoming -0.
                    if (Math.Abs(k0) > db.Tolerance)
                        k0 *= -1;

                    if (Math.Abs(k1) > db.Tolerance)
                        k1 *= -1;

                    // 'D' gives a line, 'R' a clothoid and 'C' a circular arc; any other uppercase
                    // letter that keeps the loop going falls back to LINE.
                    IfcAlignmentHorizontalSegmentTypeEnum curType = IfcAlignmentHorizontalSegmentTypeEnum.LINE;
                    if (type == 'D')
                    {
                        curType = IfcAlignmentHorizontalSegmentTypeEnum.LINE;
                    }
                    else if (type == 'R')
                    {
                        curType = IfcAlignmentHorizontalSegmentTypeEnum.CLOTHOID;
                    }
                    else if (type == 'C')
                    {
                        curType = IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC;
                    }

                    IfcCartesianPoint pt = new IfcCartesianPoint(db, x, y);
                    // Converts theta to radians from the x axis: theta 0 gives (90-0)/180·π = π/2
                    // and theta 100 gives (90-90)/180·π = 0, so a larger theta turns the direction
                    // clockwise.
                    double a_theta = (90.0 - theta * 0.9) / 180 * Math.PI;

                    segments.Add(new IfcAlignmentHorizontalSegment(pt, a_theta, k0, k1, s, curType));

                    // At end of file, type keeps the last horizontal letter, and nothing beyond
                    // the horizontal block is read for this alignment.
                    if (line == lines.Length)
                        break;

                    //Get next line
                    str = lines[line++];
                    // Lines read inside the blocks are not trimmed, and an empty one ends the
                    // block with type unchanged.
                    if (string.IsNullOrEmpty(str))
                        break;

                    type = str[0];
                }
                // A header whose next line is not a horizontal record yields no alignment, and the
                // lines after it go back to the outer loop.
                if (segments.Count > 0)
                {
                    IfcAlignment alignment = new IfcAlignment(site) { ObjectPlacement = placement, Name = name };
                    // The header properties are attached as a property set named "Custom".
                    new IfcPropertySet(alignment, "Custom", properties);

                    IfcAlignmentHorizontal h = new IfcAlignmentHorizontal(alignment);
                    foreach (var v in segments)
                        new IfcAlignmentSegment(h, v);

                    // The horizontal curve must exist before the vertical block because the
                    // vertical geometry is computed against it.
                    IfcCompositeCurve hor = h.ComputeHorizontalGeometry(alignment);
                    IfcAlignmentVertical ver = null;
                    IfcAlignmentCant cant = null;
                    // Vertical, cant and the shape representation are only built when the
                    // horizontal block ended before the last line; an alignment that reaches end
                    // of file gets no representation.
                    if (line < lines.Length)
                    {
                        List<IfcAlignmentVerticalSegment> vsegs = new List<IfcAlignmentVerticalSegment>();
                        IfcAlignmentVerticalSegment lastV = null;
                        while (char.IsLower(type))
                        {
                            tokens = str.Split(';');
                            // Vertical fields: 1 s, 2 z, 3 r, 4 k0, 5 k1. r is divided by 1000
                            // before it is passed, so r 2500 becomes 2.5.
                            double s = 0, z = 0, r = 0, k0 = 0, k1 = 0;
                            double.TryParse(tokens[1], out s);
                            double.TryParse(tokens[2], out z);
                            double.TryParse(tokens[3], out r);
                            double.TryParse(tokens[4], out k0);
                            double.TryParse(tokens[5], out k1);

                            IfcAlignmentVerticalSegment cur = new IfcAlignmentVerticalSegment(db, s, z, k1, r / 1000.0);
                            // A previous segment that is not a constant gradient takes its end
                            // gradient from the start gradient of the segment that follows it.
                            if (lastV != null)
                            {
                                if (lastV.PredefinedType != IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT)
                                    lastV.EndGradient = (double)cur.StartGradient;
                            }
                            lastV = cur;

                            // 'd' records keep the type the constructor gives; lowercase letters
                            // other than 'd' and 'c' also match neither branch and keep it.
                            if (type == 'd')
                            {
                            }
                            else if (type == 'c')
                            {
                                cur.PredefinedType = IfcAlignmentVerticalSegmentTypeEnum.CIRCULARARC;
                                // The sign of k0 picks a provisional end gradient: one below the
                                // start gradient for positive k0, one above otherwise. This is set
                                // before HeightAt is evaluated at the segment end.
                                cur.RadiusOfCurvature = Math.Abs(k0);
                                if (k0 > 0)
                                    cur.EndGradient = (double)cur.StartGradient - 1.0;
                                else
                                    cur.EndGradient = (double)cur.StartGradient + 1.0;
                                double end;
                                cur.HeightAt(s + cur.HorizontalLength, out end);
                                cur.EndGradient = end;
                            }

                            vsegs.Add(cur);

                            if (line == lines.Length)
                                break;
                            str = lines[line++];
                            if (string.IsNullOrEmpty(str))
                                break;
                            type = str[0];
                        }

                        IfcGradientCurve vgc = null;
                        if (vsegs.Count > 0)
                        {
                            // Scans windows of four consecutive segments; a list of fewer than
                            // four is left unchanged. Windows overlap, so a segment adjusted as
                            // cur is read again, with its new start, when it becomes prev2 two
                            // steps later.
                            for (int vn = 3; vn < vsegs.Count; ++vn)
                            {
                                IfcAlignmentVerticalSegment prev2 = vsegs[vn - 3];
                                IfcAlignmentVerticalSegment prev1 = vsegs[vn - 2];
                                IfcAlignmentVerticalSegment cur = vsegs[vn - 1];
                                IfcAlignmentVerticalSegment next = vsegs[vn];

                                // Only a gradient–arc–gradient run is refitted. The start points
                                // of prev2 and prev1 define the incoming grade line, and those of
                                // cur and next define the outgoing one.
                                if (prev2.PredefinedType == IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT
                                    && prev1.PredefinedType == IfcAlignmentVerticalSegmentTypeEnum.CIRCULARARC
                                    && cur.PredefinedType == IfcAlignmentVerticalSegmentTypeEnum.CONSTANTGRADIENT)
                                {
                                    Point2d FirstPVIPT = new Point2d(prev2.StartDistAlong, (double)prev2.StartHeight);
                                    Point2d SecondPVIPT = new Point2d(prev1.StartDistAlong, (double)prev1.StartHeight);


                                    Point2d ThirdPVIPT = new Point2d(cur.StartDistAlong, (double)cur.StartHeight);
                                    Point2d FourthPVIPT = new Point2d(next.StartDistAlong, (double)next.StartHeight);

                                    Rhino.Geometry.Line firstLine = new Rhino.Geometry.Line(FirstPVIPT.X, FirstPVIPT.Y, 0, SecondPVIPT.X, SecondPVIPT.Y, 0);
                                    Rhino.Geometry.Line secondLine = new Rhino.Geometry.Line(ThirdPVIPT.X, ThirdPVIPT.Y, 0, FourthPVIPT.X, FourthPVIPT.Y, 0);

                                    double paramA = 0, paramB = 0;
                                    // The lines are intersected as infinite lines (finite segments
                                    // off); parallel grades return false and leave the window
                                    // untouched.
                                    if (Rhino.Geometry.Intersect.Intersection.LineLine(firstLine, secondLine, out paramA, out paramB, tolerance, false))
                                    {
                                        Rhino.Geometry.Point3d IntersectPt = firstLine.PointAt(paramA);
                                        Point2d IP = new Point2d(IntersectPt.X, IntersectPt.Y);
                                        // An arc of prev1's radius is fitted between the two grade
                                        // lines at their intersection IP. Its tangent points set
                                        // the three lengths and the two moved starts.
                                        Rhino.Geometry.Arc circle = ArcCalculator.FilletArc(FirstPVIPT, IP, FourthPVIPT, prev1.RadiusOfCurvature);
                                        prev2.HorizontalLength = circle.StartPoint.X - FirstPVIPT.X;
                                        prev1.StartDistAlong = circle.StartPoint.X;
                                        prev1.HorizontalLength = circle.EndPoint.X - circle.StartPoint.X;
                                        cur.StartDistAlong = circle.EndPoint.X;
                                        cur.HorizontalLength = FourthPVIPT.X - circle.EndPoint.X;

                                        // Example: incoming points (0,0) and (100,2) and outgoing
                                        // points (200,2) and (300,0) meet at IP (150,3), giving
                                        // 3/150 = 0.02 in and (0-3)/(300-150) = -0.02 out.
                                        double firstSlop = (IP.Y - FirstPVIPT.Y) / (IP.X - FirstPVIPT.X);
                                        double secondSlop = (FourthPVIPT.Y - IP.Y) / (FourthPVIPT.X - IP.X);
                                        // The grades are written on both sides of the arc and onto
                                        // next's start, so neighbouring segments agree with the
                                        // refitted arc.
                                        prev2.StartGradient = prev2.EndGradient = prev1.StartGradient = firstSlop;
                                        prev1.EndGradient = cur.StartGradient = cur.EndGradient = next.StartGradient = secondSlop;
                                    }
                                }
                            }

                            ver = new IfcAlignmentVertical(alignment);
                            foreach (var v in vsegs)
                                new IfcAlignmentSegment(ver, v);

                            // Only a result of exactly one gradient curve is kept; otherwise vgc
                            // stays null for the representation and the cant.
                            List<IfcGradientCurve> vgcs = ver.ComputeVerticalGeometry(alignment, hor);
                            if (vgcs != null && 1 == vgcs.Count)
                                vgc = vgcs[0];

                            // With a vertical profile the axis representation is the 3D gradient
                            // curve; without one it is the 2D horizontal curve.
                            IfcShapeModel model = new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis), vgc, ShapeRepresentationType.Curve3D);
                            alignment.Representation = new IfcProductDefinitionShape(model);
                        }
                        else
                        {
                            IfcShapeModel model = new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis), hor, ShapeRepresentationType.Curve2D);
                            alignment.Representation = new IfcProductDefinitionShape(model);
                        }

                        List<IfcAlignmentCantSegment> cantSegs = new List<IfcAlignmentCantSegment>();
                        // Cant records follow the vertical block, or follow the horizontal block
                        // directly when type is already 'Q'.
                        while (type == 'Q')
                        {
                            tokens = str.Split(';');
                            // Fields: 1 s, 2 l, 3 start cant, 4 end cant. Each cant is divided by
                            // 2000 with opposite signs for left and right, so start 150 gives
                            // 0.075 left and -0.075 right.
                            double s = 0, l = 0, startCant = 0, endCant = 0;
                            double.TryParse(tokens[1], out s);
                            double.TryParse(tokens[2], out l);
                            double.TryParse(tokens[3], out startCant);
                            double.TryParse(tokens[4], out endCant);

                            IfcAlignmentCantSegment ca = new IfcAlignmentCantSegment(db, s, l, startCant / 2000.0, -startCant / 2000.0);
                            // Only when start and end differ beyond the tolerance does the segment
                            // become a linear transition with its own end values; for example, end
                            // 100 gives 0.05 and -0.05. Otherwise the constructor's type stays.
                            if ( Math.Abs(startCant - endCant) > tolerance)
                            {
                                ca.PredefinedType = IfcAlignmentCantSegmentTypeEnum.LINEARTRANSITION;
                                ca.EndCantLeft = endCant / 2000.0;
                                ca.EndCantRight = -endCant / 2000.0;
                            }

                            cantSegs.Add(ca);
                            if (line == lines.Length)
                                break;
                            //Get next line
                            str = lines[line++];
                            if (string.IsNullOrEmpty(str))
                                break;
                            type = str[0];
                        }
                        if (cantSegs.Count > 0){
                            // The caller's defaultCant is passed to the cant, and its geometry is
                            // computed on vgc, which is null when no single gradient curve
                            // resulted.
                            cant = new IfcAlignmentCant(alignment, defaultCant);
                            foreach (var v in cantSegs)
                                new IfcAlignmentSegment(cant, v);
                            cant.ComputeCantGeometry(alignment, vgc);
                        }
                    }
                }
                // A header line that ended the blocks above is read again by the outer loop.
                if (type == 'N')
                    line--;
            }
        }
        // The project is returned even when no header produced an alignment.
        return proj;
    }
}
