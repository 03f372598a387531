/*
 * Classes for entities parsed from STEP records. Each one reads its own arguments from the record
 * string, advancing a shared position index, after its base class has read the earlier ones.
 * Entities refer to each other by integer ids, which are resolved through the database indexer.
 * The convert methods build IFC entities in a DatabaseIfc and carry a dictionary from STEP ids to
 * the new IFC StepIds. Many of them check that dictionary first and add to it after creating, so
 * an entity that is shared in the STEP data becomes one IFC instance. Leaf entities are converted
 * before the entity that uses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
    public class conical_surface : elementary_surface
    {
        internal conical_surface() : base() { }
        /// <summary>
        /// Copies the two values only after the base copy constructor has copied the shared
        /// members.
        /// </summary>
        internal conical_surface(conical_surface s) : base(s) { Radius = s.Radius;  SemiAngle = s.SemiAngle; }

        /// <summary>
        /// Read in record order after the position link: radius first, then semi-angle.
        /// </summary>
        internal double Radius, SemiAngle;
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            Radius = ParserSTEP.StripDouble(str, ref ipos, step_version);
            SemiAngle = ParserSTEP.StripDouble(str, ref ipos, step_version);
        }
        /// <summary>
        /// No new surface is built here: the method only returns an IfcSurface already recorded in
        /// mapped for this StepId, and returns null otherwise, so callers must handle null.
        /// </summary>
        internal override ZenviNia.Ifc.IfcSurface convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            if(mapped.ContainsKey(StepId))
                return db[mapped[StepId]] as ZenviNia.Ifc.IfcSurface;
            return null;
        }
    }
    public class connected_face_set : topological_representation_item
    {
        internal connected_face_set() : base() { }
        /// <summary>
        /// Copies the id list so the new set does not share its list with s.
        /// </summary>
        internal connected_face_set(connected_face_set s) : base(s) { FaceIds = new List<int>(s.FaceIds.ToArray()); }
        internal List<int> FaceIds = new List<int>();
        /// <summary>
        /// Resolved on each access, so a new list is built from the current database contents every
        /// time.
        /// </summary>
        internal List<Face> Faces { get { return FaceIds.ConvertAll<Face>(x => database[x] as Face); } }
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            FaceIds = ParserSTEP.StripListLink(str, ref ipos, step_version);
        }
        /// <summary>
        /// All or nothing: if any face converts to null, the partial list is dropped and null is
        /// returned. Any IFC entities made for earlier faces stay in db and in mapping.
        /// </summary>
        protected List<ZenviNia.Ifc.IfcFace> convertFaces(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapping)
        {
            List<ZenviNia.Ifc.IfcFace> list = new List<ZenviNia.Ifc.IfcFace>();
            foreach (Face f in Faces)
            {
                ZenviNia.Ifc.IfcFace a = f.convert(db, scale, mapping);
                if (a == null)
                    return null;
                list.Add(a);
            }
            return list;
        }
    }
    public abstract class curve : geometric_representation_item
    {
        internal curve() : base() { }
        internal curve(curve c) : base(c) { }
        /// <summary>
        /// Two paths: one scales values and records results in the id map; the other applies a
        /// Rhino transform and optionally flattens to a 2D placement.
        /// </summary>
        internal abstract ZenviNia.Ifc.IfcCurve convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped);
        internal abstract ZenviNia.Ifc.IfcCurve convert(ZenviNia.Ifc.DatabaseIfc db, Rhino.Geometry.Transform trans, bool minPlanes);


        internal abstract bool isXYPlane(out Rhino.Geometry.Plane plane, double tol);
    }
    public class cylindrical_surface : elementary_surface
    {
        internal cylindrical_surface() : base() { }
        internal cylindrical_surface(cylindrical_surface s) : base(s) { Radius = s.Radius; }
        internal double Radius;
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            Radius = ParserSTEP.StripDouble(str, ref ipos, step_version);
        }
        /// <summary>
        /// Reuses an earlier result when this StepId is already mapped; otherwise it builds one and
        /// records it, so mapped.Add cannot meet a duplicate key from this method. The radius is
        /// scaled with the placement, so a Radius of 50 with scale 0.001 gives 0.05.
        /// </summary>
        internal override ZenviNia.Ifc.IfcSurface convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            if (mapped.ContainsKey(StepId))
                return db[mapped[StepId]] as ZenviNia.Ifc.IfcSurface;
            // The placement is converted before the surface, so its entities, and any map entries
            // for them, exist before the surface's own entry is added.
            ZenviNia.Ifc.IfcSurface surf = new ZenviNia.Ifc.IfcCylindricalSurface(Position.ConvertAxis2Placement3D(db, scale, mapped), scale * Radius);
            mapped.Add(StepId, surf.StepId);
            return surf;
        }
    }
    public class dimensional_exponents : BaseClassCIS2
    {
        internal dimensional_exponents() : base() { }
        /// <summary>
        /// Unlike most copy constructors here, this one does not call a base copy constructor; it
        /// copies only the seven exponents.
        /// </summary>
        internal dimensional_exponents(dimensional_exponents ex) {
            LengthExponent = ex.LengthExponent; MassExponent = ex.MassExponent; TimeExponent = ex.TimeExponent; ElectricCurrentExponent = ex.ElectricCurrentExponent; ThermodynamicTemperatureExponent = ex.ThermodynamicTemperatureExponent; AmountOfSubstanceExponent = ex.AmountOfSubstanceExponent; LuminousIntensityExponent = ex.LuminousIntensityExponent;
        }
        internal double LengthExponent, MassExponent, TimeExponent, ElectricCurrentExponent, ThermodynamicTemperatureExponent, AmountOfSubstanceExponent, LuminousIntensityExponent;
        /// <summary>
        /// Reads exactly seven numbers in fixed order, from length to luminous intensity, and does
        /// not call base.ParseArguments.
        /// </summary>
        internal override void ParseArguments(string str, ref int ipos, int step_version) {
            LengthExponent = ParserSTEP.StripDouble(str, ref ipos, step_version);
            MassExponent = ParserSTEP.StripDouble(str, ref ipos, step_version);
            TimeExponent = ParserSTEP.StripDouble(str, ref ipos, step_version);
            ElectricCurrentExponent = ParserSTEP.StripDouble(str, ref ipos, step_version);
            ThermodynamicTemperatureExponent = ParserSTEP.StripDouble(str, ref ipos, step_version);
            AmountOfSubstanceExponent = ParserSTEP.StripDouble(str, ref ipos, step_version);
            LuminousIntensityExponent = ParserSTEP.StripDouble(str, ref ipos, step_version);
        }
    }
    public class direction : geometric_representation_item
    {
        internal direction() : base() { }
        /// <summary>
        /// Only z starts as NaN; x and y start at 0. A NaN z marks a two-component direction.
        /// </summary>
        double x, y, z = double.NaN;
        protected override string BuildStringSTEP()
        {
            // Each component is rounded to 8 decimals. z is left out when NaN, so a 2D direction
            // writes as "(x,y)".
            return base.BuildStringSTEP() + ",(" + ParserSTEP.DoubleToString(Math.Round(x, 8)) + "," + ParserSTEP.DoubleToString(Math.Round(y, 8)) + (double.IsNaN(z) ? "" : "," + ParserSTEP.DoubleToString(Math.Round(z, 8))) + ")";
        }
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            // Takes the whole rest of the record from ipos and does not advance ipos. A leading
            // '(' is required; otherwise nothing is set.
            string s = str.Substring(ipos).Trim();
            if (s[0] == '(')
            {
                // Drops the first and last characters and splits on commas. "(0.,0.,1.)" gives
                // three parts; a two-part list leaves z as NaN.
                string[] parts = s.Substring(1, s.Length - 2).Split(",".ToCharArray());
                if (parts != null && parts.Length > 0)
                {
                    x = ParserSTEP.ParseDouble(parts[0]);
                    if(parts.Length > 1)
                        y = ParserSTEP.ParseDouble(parts[1]);
                    if (parts.Length > 2)
                        z = ParserSTEP.ParseDouble(parts[2]);
                }
            }
        }
        internal ZenviNia.Ifc.IfcDirection ToIfcDirection(ZenviNia.Ifc.DatabaseIfc db, Dictionary<int,int> mapped)
        {
            int mapping = 0;
            // An earlier conversion of the same direction is returned instead of creating a second
            // IfcDirection.
            if (mapped.TryGetValue(StepId, out mapping))
                return db[mapping] as ZenviNia.Ifc.IfcDirection;
            ZenviNia.Ifc.IfcDirection dir = new ZenviNia.Ifc.IfcDirection(db, x, y, z);
            mapped.Add(StepId, dir.StepId);
            return dir;
        }
        /// <summary>
        /// NaN components become 0, so a 2D direction gives a vector with z = 0.
        /// </summary>
        internal Rhino.Geometry.Vector3d ToVector3d() { return new Rhino.Geometry.Vector3d(x, double.IsNaN(y) ? 0 : y, double.IsNaN(z) ? 0 : z); }
    }
    public class Edge : topological_representation_item
    {
        internal Edge() : base() { }
        internal Edge(Edge ed) : base(ed) { StartVertexId = ed.StartVertexId; EndVertexId = ed.EndVertexId; }
        internal int StartVertexId, EndVertexId;
        /// <summary>
        /// Looked up on each access; the cast yields null when the id resolves to something other
        /// than a vertex.
        /// </summary>
        internal vertex StartVertex { get { return database[StartVertexId] as vertex; } }
        internal vertex EndVertex { get { return database[EndVertexId] as vertex; } }
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            StartVertexId = ParserSTEP.StripLink(str, ref ipos, step_version);
            EndVertexId = ParserSTEP.StripLink(str, ref ipos, step_version);
        }
        internal virtual ZenviNia.Ifc.IfcEdge convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            if (mapped.ContainsKey(StepId))
                return db[mapped[StepId]] as ZenviNia.Ifc.IfcEdge;
            // Both vertices are converted first, so their map entries are added before this edge's
            // entry.
            ZenviNia.Ifc.IfcEdge edge = new ZenviNia.Ifc.IfcEdge(StartVertex.convert(db, scale, mapped) as ZenviNia.Ifc.IfcVertexPoint, EndVertex.convert(db, scale, mapped) as ZenviNia.Ifc.IfcVertexPoint);
            mapped.Add(StepId, edge.StepId);
            return edge;
        }
    }
    public class edge_curve : Edge
    {
        internal edge_curve() : base() { }
        internal edge_curve(edge_curve c) : base(c) { EdgeGeometryId = c.EdgeGeometryId; SameSense = c.SameSense; }
        internal int EdgeGeometryId;
        internal curve EdgeGeometry { get { return database[EdgeGeometryId] as curve; } }
        internal bool SameSense;
        /// <summary>
        /// The base reads the two vertex links first; the curve link and sense flag follow them in
        /// the record.
        /// </summary>
        internal override void ParseArguments(string str, ref int ipos, int step_version)        {
            base.ParseArguments(str, ref ipos, step_version);
            EdgeGeometryId = ParserSTEP.StripLink(str, ref ipos, step_version);
            SameSense = ParserSTEP.StripBool(str, ref ipos, step_version);
        }
        internal override ZenviNia.Ifc.IfcEdge convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            if (mapped.ContainsKey(StepId))
                return db[mapped[StepId]] as ZenviNia.Ifc.IfcEdge;
            // The curve is converted before the vertices. If it fails, the method returns null
            // before any vertex entities are created and without adding a map entry for this edge.
            ZenviNia.Ifc.IfcCurve curve = EdgeGeometry.convert(db, scale, mapped);
            if (curve == null)
                return null;
            // SameSense is passed through unchanged, so the IFC edge keeps the STEP orientation of
            // the edge relative to its curve.
            ZenviNia.Ifc.IfcEdgeCurve edge = new ZenviNia.Ifc.IfcEdgeCurve(StartVertex.convert(db, scale, mapped) as ZenviNia.Ifc.IfcVertexPoint, EndVertex.convert(db, scale, mapped) as ZenviNia.Ifc.IfcVertexPoint, curve, SameSense);
            mapped.Add(StepId, edge.StepId);
            return edge;
        }
    }
    public class edge_loop : path, loop
    {
        internal edge_loop() : base() { }
        internal edge_loop(edge_loop el) : base(el) { }
    }
    public abstract class elementary_surface : surface
    {
        protected elementary_surface() : base() { }
        protected elementary_surface(elementary_surface s) : base(s) { PositionId = s.PositionId; }
        internal int PositionId;
        /// <summary>
        /// Resolved by id on each access; yields null if the id does not point at an
        /// axis2_placement_3d.
        /// </summary>
        internal axis2_placement_3d Position { get { return database[PositionId] as axis2_placement_3d; } }
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            PositionId = ParserSTEP.StripLink(str, ref ipos, step_version);
        }
    }
    public class ellipse : conic
    {
        internal ellipse() : base() { }
        internal ellipse(ellipse c) : base(c) { SemiAxis1 = c.SemiAxis1; SemiAxis2 = c.SemiAxis2; }
        internal double SemiAxis1, SemiAxis2;
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            SemiAxis1 = ParserSTEP.StripDouble(str, ref ipos, step_version);
            SemiAxis2 = ParserSTEP.StripDouble(str, ref ipos, step_version);
        }
        protected override string BuildStringSTEP()
        {
            // Appends the two semi-axes after the base text, with no rounding, unlike direction.
            return base.BuildStringSTEP() + "," + ParserSTEP.DoubleToString(SemiAxis1) + "," + ParserSTEP.DoubleToString(SemiAxis2);
        }
        internal override ZenviNia.Ifc.IfcCurve convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            if (mapped.ContainsKey(StepId))
                return db[mapped[StepId]] as ZenviNia.Ifc.IfcCurve;
            // When ToIfcPlacement gives null, the ellipse is built from db alone instead of from a
            // placement.
            ZenviNia.Ifc.IfcAxis2Placement plc = ToIfcPlacement(db, scale, mapped);
            // Both semi-axes are scaled by the same factor, so SemiAxis1 10 and SemiAxis2 5 with
            // scale 2 give 20 and 10.
            ZenviNia.Ifc.IfcEllipse ellipse = plc == null ? new ZenviNia.Ifc.IfcEllipse(db, scale* SemiAxis1, scale*SemiAxis2) : new ZenviNia.Ifc.IfcEllipse(plc, scale* SemiAxis1, scale*SemiAxis2);
            mapped.Add(StepId, ellipse.StepId);
            return ellipse;
        }
        /// <summary>
        /// Does not consult or add to any id map, so each call creates new IFC entities.
        /// </summary>
        internal override ZenviNia.Ifc.IfcCurve convert(ZenviNia.Ifc.DatabaseIfc db, Rhino.Geometry.Transform trans, bool minPlanes)
        {
            // Semi-axis end points are pushed through the transform so that scaling, rotation and
            // translation all reach the result. Their lengths after the transform become the IFC
            // semi-axes.
            Rhino.Geometry.Line lineX = new Rhino.Geometry.Line(Rhino.Geometry.Point3d.Origin, new Rhino.Geometry.Point3d(SemiAxis1, 0, 0));
            Rhino.Geometry.Line lineY = new Rhino.Geometry.Line(Rhino.Geometry.Point3d.Origin, new Rhino.Geometry.Point3d(0, SemiAxis2, 0));
            lineX.Transform(trans);
            lineY.Transform(trans);
            // The plane runs through the transformed centre, with the X direction toward the first
            // axis end and the Y direction toward the second.
            Rhino.Geometry.Plane plane = new Rhino.Geometry.Plane(lineX.From, lineX.To, lineY.To);
            if (minPlanes)
            {
                // The angular tolerance is 0.1 degree, expressed in radians.
                double tol = Rhino.RhinoMath.ToRadians(0.1);
                // IsParallelTo returns 1 only for same-direction parallels, so flipped axes fail
                // this test and get their own placement. Shared Origin2dPlace is used only when
                // the plane matches the world XY frame within tolerance.
                if (plane.Origin.DistanceTo(Rhino.Geometry.Point3d.Origin) < db.Tolerance && plane.XAxis.IsParallelTo(Rhino.Geometry.Vector3d.XAxis, tol) == 1 && plane.YAxis.IsParallelTo(Rhino.Geometry.Vector3d.YAxis, tol) == 1)
                    return new ZenviNia.Ifc.IfcEllipse(db.Factory.Origin2dPlace, lineX.Length, lineY.Length);
                // The 2D placement keeps only the X and Y parts of the origin and X axis, so any Z
                // offset is dropped.
                return new ZenviNia.Ifc.IfcEllipse(new ZenviNia.Ifc.IfcAxis2Placement2D(db, new Rhino.Geometry.Point2d(plane.OriginX, plane.OriginY), new Rhino.Geometry.Vector2d(plane.XAxis.X, plane.XAxis.Y)), lineX.Length, lineY.Length);
            }
            return new ZenviNia.Ifc.IfcEllipse(new ZenviNia.Ifc.IfcAxis2Placement3D(db, plane), lineX.Length, lineY.Length);
        }
        /// <summary>
        /// Uses the unscaled semi-axes in the placement's plane.
        /// </summary>
        internal Rhino.Geometry.Ellipse ToRhinoEllipse() { return new Rhino.Geometry.Ellipse(Placement.Plane(), SemiAxis1, SemiAxis2); }
    }
    public class Face : topological_representation_item
    {
        internal Face() : base() { }
        internal Face(Face f) : base(f) { BoundIds = new List<int>(f.BoundIds.ToArray()); }
        internal List<int> BoundIds = new List<int>();
        /// <summary>
        /// Resolved on each access; entries are null where an id does not point at a face_bound.
        /// </summary>
        internal List<face_bound> Bounds { get { return BoundIds.ConvertAll<face_bound>(x => database[x] as face_bound); } }
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            BoundIds = ParserSTEP.StripListLink(str, ref ipos, step_version);
        }
        /// <summary>
        /// The face itself is not recorded in mapped, so each call builds a new IfcFace. Its bounds
        /// are converted in list order.
        /// </summary>
        internal virtual ZenviNia.Ifc.IfcFace convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int,int> mapped)
        {
            return new ZenviNia.Ifc.IfcFace(Bounds.ConvertAll<ZenviNia.Ifc.IfcFaceBound>(new Converter<face_bound, ZenviNia.Ifc.IfcFaceBound>(delegate (face_bound a) { return a.convert(db, scale, mapped); })));
        }
    }
    public class face_bound : topological_representation_item
    {
        internal face_bound() : base() { }
        internal face_bound(face_bound fb) : base(fb) { LoopId = fb.LoopId; Orientation = fb.Orientation; }
        internal int LoopId;
        /// <summary>
        /// Defaults to true, but ParseArguments always overwrites it with the parsed flag.
        /// </summary>
        internal bool Orientation = true;
        internal loop Loop { get { return database[LoopId] as loop; } }
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            LoopId = ParserSTEP.StripLink(str, ref ipos, step_version);
            Orientation = ParserSTEP.StripBool(str, ref ipos, step_version);
        }
        /// <summary>
        /// The base bound does not use mapped for itself, so repeated calls create separate
        /// IfcFaceBound instances; only the loop conversion can be shared.
        /// </summary>
        internal virtual ZenviNia.Ifc.IfcFaceBound convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            return new ZenviNia.Ifc.IfcFaceBound(Loop.convert(db, scale, mapped), Orientation);
        }
    }

    public class face_outer_bound : face_bound
    {
        internal face_outer_bound() : base() { }
        internal face_outer_bound(face_outer_bound fb) : base(fb) { }
        /// <summary>
        /// Unlike the base class, outer bounds are looked up and recorded in mapped, so a shared
        /// outer bound becomes one IFC entity.
        /// </summary>
        internal override ZenviNia.Ifc.IfcFaceBound convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            if (mapped.ContainsKey(StepId))
                return db[mapped[StepId]] as ZenviNia.Ifc.IfcFaceBound;
            ZenviNia.Ifc.IfcFaceBound surf = new ZenviNia.Ifc.IfcFaceOuterBound(Loop.convert(db, scale, mapped), Orientation);
            mapped.Add(StepId, surf.StepId);
            return surf;
        }
    }
    public class face_surface : Face
    {
        internal face_surface() : base() { }
        internal face_surface(face_surface fs) : base(fs) { SurfaceId = fs.SurfaceId; SameSense = fs.SameSense; }
        internal int SurfaceId;
        internal surface Surface { get { return database[SurfaceId] as surface; } }
        internal bool SameSense = true;
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            SurfaceId = ParserSTEP.StripLink(str, ref ipos, step_version);
            SameSense = ParserSTEP.StripBool(str, ref ipos, step_version);
        }
        /// <summary>
        /// Bounds are converted before the surface, and the face itself is not added to mapped.
        /// SameSense is passed through to relate the face to its surface's orientation.
        /// </summary>
        internal override ZenviNia.Ifc.IfcFace convert(ZenviNia.Ifc.DatabaseIfc db, double scale, Dictionary<int, int> mapped)
        {
            return new ZenviNia.Ifc.IfcFaceSurface(Bounds.ConvertAll<ZenviNia.Ifc.IfcFaceBound>(new Converter<face_bound, ZenviNia.Ifc.IfcFaceBound>(delegate (face_bound a) { return a.convert(db, scale, mapped); })), Surface.convert(db, scale, mapped), SameSense);
        }
    }
    public class fill_area_style : representation_item
    {
        internal fill_area_style() : base() { }
        /// <summary>
        /// Copies the id list so the copy and the source do not share one list.
        /// </summary>
        internal fill_area_style(fill_area_style fs) : base(fs) { StyleIds = new List<int>(fs.StyleIds.ToArray()); }
        internal List<int> StyleIds = new List<int>();
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            base.ParseArguments(str, ref ipos, step_version);
            StyleIds = ParserSTEP.StripListLink(str, ref ipos, step_version);
        }
    }
    public class fill_area_style_colour : BaseClassCIS2
    {
        internal fill_area_style_colour() : base() { }
        /// <summary>
        /// Does not call a base copy constructor; only the name and the colour link are copied.
        /// </summary>
        internal fill_area_style_colour(fill_area_style_colour fa) { Name = fa.Name; ColourId = fa.ColourId; }
        internal string Name;
        internal int ColourId;
        /// <summary>
        /// Reads the name and then the colour link; no base arguments are read.
        /// </summary>
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            Name = ParserSTEP.StripString(str, ref ipos, step_version);
            ColourId = ParserSTEP.StripLink(str, ref ipos, step_version);
        }
    }
    public class founded_item : BaseClassCIS2
    {
        internal founded_item() : base() { }

        internal founded_item(founded_item fi) { }
        /// <summary>
        /// Consumes no arguments and leaves ipos unchanged.
        /// </summary>
        internal override void ParseArguments(string str, ref int ipos, int step_version) { }
    }
    public class geometric_representation_context : representation_context
    {
        internal geometric_representation_context() : base() { }
        internal geometric_representation_context(geometric_representation_context fr) : base(fr) { this.ContextIdentifier2 = fr.ContextIdentifier2; }
        internal int ContextIdentifier2;
        /// <summary>
        /// Reads an integer first, then the context parts, and does not call base.ParseArguments,
        /// so the order here must match the record.
        /// </summary>
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            ContextIdentifier2 = ParserSTEP.StripInt(str, ref ipos, step_version);
            ParseContextParts(str, ref ipos, step_version);
        }
    }
    public class geometric_representation_item : representation_item
    {
        protected geometric_representation_item() : base() { }
        protected geometric_representation_item(geometric_representation_item i) : base(i) { }
    }
    public class geometrically_bounded_surface_shape_representation : shape_representation
    {
        internal geometrically_bounded_surface_shape_representation() : base() { }
        internal geometrically_bounded_surface_shape_representation(shape_representation sr) : base(sr) { }
    }

    public class global_unit_assigned_context : representation_context
    {
        internal global_unit_assigned_context() : base() { }
    }
    public class length_unit : named_unit
    {
        internal length_unit() : base() { }
        internal length_unit(length_unit lu) : base(lu) { }
        /// <summary>
        /// Skips one character of str before reading the named-unit fields, instead of calling
        /// base.ParseArguments.
        /// </summary>
        internal override void ParseArguments(string str, ref int ipos, int step_version)
        {
            ipos++;
            ParseNamedUnit(str, ref ipos, step_version);
        }
        /// <summary>
        /// Returns 1 when lu is null or when this unit has no prefix. Otherwise it divides the SI
        /// factor of a metre carrying this prefix by lu's SI factor. For example, a MILLI prefix
        /// gives 0.001 against a metre unit, but 1 against a unit whose factor is already 0.001.
        /// </summary>
        internal double GetSIFactor(ZenviNia.Ifc.IfcNamedUnit lu)
        {
            if (lu == null)
                return 1;

            double unitFactor = lu.SIFactor();
            if (HasPrefix) {
                ZenviNia.Ifc.IfcSIPrefix prefix = ZenviNia.Ifc.IfcSIPrefix.NONE;
                // Matches the prefix by its text name. The TryParse result is ignored, so a name
                // with no match leaves the enum's default value.
                Enum.TryParse<ZenviNia.Ifc.IfcSIPrefix>(Prefix.ToString(), out prefix);
                // The temporary SI unit is built with no database and is used only to get its
                // factor.
                return new ZenviNia.Ifc.IfcSIUnit(null, ZenviNia.Ifc.IfcUnitEnum.LENGTHUNIT, prefix, ZenviNia.Ifc.IfcSIUnitName.METRE).SIFactor() / unitFactor;
            }
            return 1;
        }
    }
}
