/*
 * Reads CIS/2 STEP records for lines, solids, units, shells, edges, styles, products and property
 * definitions into objects that keep the integer ids of the records they reference, resolving them
 * on demand through the shared database indexer. Each ParseArguments consumes its fields in record
 * order and advances pos, and subclasses call the base first so inherited fields are read before
 * their own. The convert methods build IFC entities in a DatabaseIfc and use a mapping from source
 * STEP id to created IFC id so a shared record is reused once mapped. The Initialize overrides add
 * each definition to its owner's list, so Formations, Definitions and Properties stay empty until
 * Initialize has run; product.ConvertRepresentationItems walks exactly these lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using ZenviNia.STEP;
using Rhino.Geometry;

namespace ZenviNia.CIS2
{
    /// <summary>
    /// An unbounded line stored as two record ids, a start point and a direction vector, read back
    /// through the database each time the properties are used.
    /// </summary>
    public class line : curve
    {
        internal int StartPointId;
        internal int DirectionId;
        internal cartesian_point StartPoint { get { return database[StartPointId] as cartesian_point;  } }
        internal vector Direction { get { return database[DirectionId] as vector;  } }
        internal line() : base() { }
        internal line(line l) : base(l)
        {
            StartPointId = l.StartPointId;
            DirectionId = l.DirectionId;
        }
        /// <summary>
        /// The start point link is read before the direction link, after the inherited fields,
        /// which is the order the record lists them in.
        /// </summary>
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            base.ParseArguments(line, ref pos, len);
            StartPointId = ParserSTEP.StripLink(line, ref pos, len);
            DirectionId = ParserSTEP.StripLink(line, ref pos, len);
        }
        /// <summary>
        /// Returns the already created IFC curve when this record's id is in the mapping; otherwise
        /// builds a new IfcLine from the scaled start point and the converted direction vector.
        /// </summary>
        internal override IfcCurve convert(DatabaseIfc m, double scale, Dictionary<int, int> mapping)
        {
            if (mapping.ContainsKey(StepId))
                return m[mapping[StepId]] as IfcCurve;
            cartesian_point cp = StartPoint;
            return new IfcLine(cp.ToIfcCartesianPoint(m, scale, mapping), Direction.ConvertToIfcVector(m, mapping));
        }
        /// <summary>
        /// Turns the direction into a second point, transforms both points and takes their
        /// difference, so translation cancels and only rotation or scaling reaches the direction.
        /// For example, start (0,0,0), direction (1,0,0) and a shift of (5,0,0) give p1 (5,0,0), p2
        /// (6,0,0) and direction (1,0,0). The IFC vector magnitude is fixed at 1, and in 2D the Z
        /// values are dropped.
        /// </summary>
        internal override IfcCurve convert(DatabaseIfc m, Transform transform, bool twoD)
        {
            Point3d p1 = StartPoint.ToPoint3d();
            Point3d p2 = p1 + Direction.Direction.ToVector3d();
            p1.Transform(transform);
            p2.Transform(transform);
            if (twoD)
                return new IfcLine(new IfcCartesianPoint(m, p1.X, p1.Y), new IfcVector(new IfcDirection(m, p2.X - p1.X, p2.Y - p1.Y), 1));
            return new IfcLine(new IfcCartesianPoint(m, p1), new IfcVector(m.Factory.Direction(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z), 1));
        }
        /// <summary>
        /// Always returns true with a plane through the start point spanned by the line direction
        /// and the Z axis. When the direction is within π/1800 radians (0.1 degree) of the Z axis,
        /// parallel or opposite, the X axis is used instead, since two parallel vectors cannot span
        /// a plane.
        /// </summary>
        internal override bool isXYPlane(out Plane p, double tolerance)
        {
            Point3d p1 = StartPoint.ToPoint3d();
            Vector3d v1 = Direction.Direction.ToVector3d();
            Vector3d v2 = v1.IsParallelTo(Vector3d.ZAxis, Math.PI / 1800) != 0 ? Vector3d.XAxis : Vector3d.ZAxis;
            p = new Plane(p1, v1, v2);
            return true;
        }
    }
    /// <summary>
    /// A solid given only by the id of its closed shell, resolved on access.
    /// </summary>
    public class manifold_solid_brep : solid_model
    {
        internal int ClosedShellId;
        internal closed_shell ClosedShell { get { return database[ClosedShellId] as closed_shell; } }
        internal manifold_solid_brep() : base() { }
        internal manifold_solid_brep(manifold_solid_brep m) : base(m) { ClosedShellId = m.ClosedShellId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            base.ParseArguments(line, ref pos, len);
            ClosedShellId = ParserSTEP.StripLink(line, ref pos, len);
        }
    }
    /// <summary>
    /// A numeric value plus a unit link, where the value field may be wrapped in one or more typed
    /// measure names, such as a name followed by the number in parentheses.
    /// </summary>
    public class measure_with_unit : BaseClassCIS2
    {
        internal double Value;
        internal int UnitId;
        string measureType = "";
        internal measure_with_unit() : base() { }
        internal measure_with_unit(measure_with_unit m) { Value = m.Value; UnitId = m.UnitId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            string value = ParserSTEP.StripField(line, ref pos, len);
            // The skipped prefix is 45 characters long: the uncertainty wrapper name with its
            // parenthesis (30) plus the length measure name with its parenthesis (15). Taking
            // Length minus 47 characters stops two characters before the end, which drops the two
            // closing parentheses.
            if (value.StartsWith("UNCERTAINTY_MEASURE_WITH_UNIT(LENGTH_MEASURE"))
            {
                measureType = " UNCERTAINTY_MEASURE_WITH_UNIT(LENGTH_MEASURE";
                Value = ParserSTEP.ParseDouble(value.Substring(45, value.Length - 47));
            }
            else if (value.StartsWith("PLANE_ANGLE_MEASURE"))
            {
                // The prefix here is 20 characters including its parenthesis, and Length minus 21
                // drops the single closing parenthesis, so a field of the form
                // PLANE_ANGLE_MEASURE(0.5) yields 0.5.
                measureType = "PLANE_ANGLE_MEASURE";
                Value = ParserSTEP.ParseDouble(value.Substring(20, value.Length - 21));
            }
            else
            {
                // General case: every leading letter, underscore or opening parenthesis is
                // collected into measureType, and the number starts at the first other character,
                // such as a digit, sign or dot.
                int i = 0;
                char c = value[0];
                while (char.IsLetter(c) || c == '_' || c == '(')
                {
                    measureType += c.ToString();
                    c = value[++i];
                }
                // The number runs from i to the end of the field, shortened by one character only
                // when the field ends with three closing parentheses.
                int len2 = value.Length - i;
                if(value.EndsWith(")))"))
                    len2--;
                Value = ParserSTEP.ParseDouble(value.Substring(i, len2));
            }
            // The unit link follows the value field in the record.
            UnitId = ParserSTEP.StripLink(line, ref pos, len);
        }
        virtual protected string valueString() { return Value.ToString(); }
    }
    /// <summary>
    /// A unit that holds its dimensions link together with an optional SI prefix and unit name
    /// taken from a complex record.
    /// </summary>
    public class named_unit : BaseClassCIS2, unit, ISTEPEntity
    {
        internal int DimensionsId;
        internal si_prefix Prefix = si_prefix.NONE;
        internal si_unit_name Name = si_unit_name.BECQUEREL;
        internal bool HasPrefix = false;
        internal named_unit() : base() { }
        internal named_unit(named_unit d) { }
        /// <summary>
        /// The plain record form carries only the dimensions link.
        /// </summary>
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            DimensionsId = ParserSTEP.StripLink(line, ref pos, len);
        }
        /// <summary>
        /// Walks a complex record one partial record at a time with NextComplexRecord, reading each
        /// one from a fresh substring. A conversion-based part supplies the dimensions link, a
        /// named-unit part supplies the prefix and name, and the loop stops at the first empty or
        /// unrecognised part name.
        /// </summary>
        internal void ParseNamedUnit(string line, ref int pos, int len)
        {
            string subline = line.Substring(pos);
            string fld = "";
            string subf = "";
            while (!string.IsNullOrEmpty(subline))
            {
                subf = subline;
                ParserSTEP.NextComplexRecord(subf, out int start, out fld, out subline);
                // pos is reset to 0 relative to the new substring, so len must be reset to that
                // substring's length.
                len = subline.Length;
                if (string.IsNullOrEmpty(fld))
                    break;
                pos = 0;
                if (string.Compare(fld, "CONVERSION_BASED_UNIT", true) == 0)
                    DimensionsId = ParserSTEP.StripLink(subline, ref pos, len);
                else if (string.Compare(fld, "NAMED_UNIT", true) == 0)
                {
                    HasPrefix = true;
                    // Quotes are removed before parsing the enum. Per Enum.TryParse, a token that
                    // does not parse sets the out field to the enum's zero value rather than
                    // keeping its initializer.
                    Enum.TryParse(ParserSTEP.StripField(subline, ref pos, len).Replace("\'", ""), out Prefix);
                    Enum.TryParse(ParserSTEP.StripField(subline, ref pos, len).Replace("\'", ""), out Name);
                }
                else
                    break;

                // Removes the part just consumed; once pos reaches the end the substring becomes
                // empty, which ends the loop.
                if (pos >= subline.Length)
                    subline = "";
                else
                    subline = subline.Substring(pos);
            }
        }
    }

    /// <summary>
    /// An open face set; conversion is shared by ConvertOpenShell and the shell interface.
    /// </summary>
    public class open_shell : connected_face_set, shell
    {
        internal open_shell(open_shell f) : base(f) { }
        internal open_shell(connected_face_set f) : base(f) { }
        internal open_shell() : base() { }
        /// <summary>
        /// Converts the faces once and records the new IFC id in the mapping, so later calls for
        /// the same record return the same IfcOpenShell.
        /// </summary>
        internal IfcOpenShell ConvertOpenShell(DatabaseIfc m, double scale, Dictionary<int, int> mapping)
        {
            IfcOpenShell os;
            if (mapping.ContainsKey(StepId))
                return m[mapping[StepId]] as IfcOpenShell;
            os = new IfcOpenShell(convertFaces(m, scale, mapping).ToArray());
            mapping.Add(StepId, os.StepId);
            return os;
        }
        /// <summary>
        /// The interface entry point forwards to ConvertOpenShell, so both paths share the same
        /// mapping entry.
        /// </summary>
        IfcShell shell.convert(DatabaseIfc m, double scale, Dictionary<int, int> mapping)
        {
            return ConvertOpenShell(m, scale, mapping);
        }
    }

    /// <summary>
    /// An edge used with a direction flag, pointing at another edge record that holds the geometry.
    /// </summary>
    public class oriented_edge : Edge
    {
        internal int EdgeElementId;
        internal bool Orientation;
        internal Edge EdgeElement { get { return database[EdgeElementId] as Edge; } }
        internal oriented_edge() : base() { }
        internal oriented_edge(oriented_edge o) : base(o) { EdgeElementId = o.EdgeElementId; Orientation = o.Orientation; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            base.ParseArguments(line, ref pos, len);
            EdgeElementId = ParserSTEP.StripLink(line, ref pos, len);
            Orientation = ParserSTEP.StripBool(line, ref pos, len);
        }
        /// <summary>
        /// Returns null when the underlying edge does not convert. Nothing is added to the mapping
        /// in that case, so a later call tries the conversion again.
        /// </summary>
        internal IfcOrientedEdge ConvertOrientedEdge(DatabaseIfc m, double scale, Dictionary<int, int> mapping)
        {
            if (mapping.ContainsKey(StepId))
                return m[mapping[StepId]] as IfcOrientedEdge;
            IfcEdge ie = EdgeElement.convert(m, scale, mapping);
            if (ie == null)
                return null;
            IfcOrientedEdge oe = new IfcOrientedEdge(ie, Orientation);
            mapping.Add(StepId, oe.StepId);
            return oe;
        }
    }
    /// <summary>
    /// A styled item that adds the id of the style it overrides.
    /// </summary>
    public class over_riding_styled_item : styled_item
    {
        internal int OverridingStyleId;
        internal over_riding_styled_item() : base() { }
        internal over_riding_styled_item(over_riding_styled_item o) : base(o) { OverridingStyleId = o.OverridingStyleId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            base.ParseArguments(line, ref pos, len);
            OverridingStyleId = ParserSTEP.StripLink(line, ref pos, len);
        }
    }
    /// <summary>
    /// A loop stored as a list of oriented edge ids.
    /// </summary>
    public class path : topological_representation_item, loop
    {
        internal List<int> EdgeIds = new List<int>();
        /// <summary>
        /// Builds a new list on every access. An id that does not resolve to an oriented_edge
        /// appears as null.
        /// </summary>
        internal List<oriented_edge> OrientedEdges { get { return EdgeIds.ConvertAll<oriented_edge>(lookupEdge);  } }
        internal path() : base() { }
        internal path(path p) : base(p) { EdgeIds = new List<int>(p.EdgeIds.ToArray()); }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            base.ParseArguments(line, ref pos, len);
            EdgeIds = ParserSTEP.StripListLink(line, ref pos, len);
        }
        /// <summary>
        /// Converts each oriented edge in stored order into one IfcEdgeLoop and records it in the
        /// mapping.
        /// </summary>
        IfcLoop loop.convert(DatabaseIfc m, double scale, Dictionary<int, int> mapping)
        {
            IfcEdgeLoop el;
            if (mapping.ContainsKey(StepId))
                return m[mapping[StepId]] as IfcLoop;
            el = new IfcEdgeLoop(OrientedEdges.ConvertAll<IfcOrientedEdge>(delegate (oriented_edge o) { return o.ConvertOrientedEdge(m, scale, mapping); }));
            mapping.Add(StepId, el.StepId);
            return el;
        }
        oriented_edge lookupEdge(int o)
        {
            return database[o] as oriented_edge;
        }
    }
    /// <summary>
    /// A base placement that holds only a location point link; GetLocationPoint resolves it to a
    /// Rhino point.
    /// </summary>
    public class placement : geometric_representation_item
    {
        internal int LocationId;
        internal cartesian_point Location { get { return database[LocationId] as cartesian_point; } }
        internal placement() { }
        internal placement(placement p) : base(p) { LocationId = p.LocationId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            base.ParseArguments(line, ref pos, len);
            LocationId = ParserSTEP.StripLink(line, ref pos, len);
        }
        internal Point3d GetLocationPoint() { return Location.ToPoint3d();  }
    }
    /// <summary>
    /// A plane surface whose geometry comes entirely from the inherited Position axis placement.
    /// </summary>
    public class plane : elementary_surface
    {
        internal plane() : base() { }
        internal plane(plane p) : base(p) { }
        /// <summary>
        /// Converts the position placement with the same scale and mapping, wraps it in an IfcPlane
        /// and records the result.
        /// </summary>
        internal override IfcSurface convert(DatabaseIfc m, double scale, Dictionary<int, int> mapping)
        {
            IfcPlane ip;
            if (mapping.ContainsKey(StepId))
                return m[mapping[StepId]] as IfcSurface;
            ip = new IfcPlane(Position.ConvertAxis2Placement3D(m, scale, mapping));
            mapping.Add(StepId, ip.StepId);
            return ip;
        }
    }
    /// <summary>
    /// Base for points; each subclass supplies its own IFC conversion.
    /// </summary>
    public abstract class point : geometric_representation_item
    {
        internal abstract IfcPoint convert(DatabaseIfc m, double scale, Dictionary<int, int> mapping);
        internal point() { }
        internal point(point p) { }
    }
    /// <summary>
    /// Holds the ids of the styles in the assignment, parsed from a single list field.
    /// </summary>
    public class presentation_style_assignment : BaseClassCIS2
    {
        internal List<int> StyleIds = new List<int>();
        internal presentation_style_assignment() : base() { }
        internal presentation_style_assignment(presentation_style_assignment p) { StyleIds = new List<int>(p.StyleIds.ToArray());  }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            StyleIds = ParserSTEP.StripListLink(line, ref pos, len);
        }
    }
    /// <summary>
    /// A product with id, name, description and frame links. Its Formations list is filled by
    /// formations during their Initialize, not by parsing.
    /// </summary>
    public class product : BaseClassCIS2
    {
        internal string Id;
        internal string Name;
        internal string Description = "";
        internal List<int> FrameIds = new List<int>();
        internal List<product_definition_formation> Formations = new List<product_definition_formation>();
        internal product() : base() { }
        /// <summary>
        /// The copy takes the parsed fields and a copy of the frame id list, but Formations starts
        /// empty.
        /// </summary>
        internal product(product p) 
        { Description = "";
            FrameIds = new List<int>();
            Formations = new List<product_definition_formation>();
            Id = p.Id; Name = p.Name; Description = p.Description; FrameIds = new List<int>(p.FrameIds.ToArray()); }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            Id = ParserSTEP.StripString(line, ref pos, len);
            Name = ParserSTEP.StripString(line, ref pos, len); Description = ParserSTEP.StripString(line, ref pos, len);
            FrameIds = ParserSTEP.StripListLink(line, ref pos, len);
        }
        /// <summary>
        /// Gathers IFC geometry for every shape representation reached through Formations,
        /// Definitions and PropertyDefinitions. Axis placements only update axis, and the last one
        /// found wins. Advanced breps are also appended to ibs for the caller.
        /// </summary>
        internal List<IfcGeometricRepresentationItem> ConvertRepresentationItems(DatabaseIfc m, ref IfcAxis2Placement axis, List<IfcAdvancedBrep> ibs, Dictionary<int, int> mapping)
        {
            double tol = m.Tolerance;
            // The name is split on '$'; a part made of three '*'-separated numbers becomes a
            // rectangular hollow profile. For example "RHS$200*100*8" yields the part "200*100*8",
            // and since both 200 and 100 exceed 3 × 8 = 24, the profile is made with width 100,
            // depth 200 and wall 8. A later matching part replaces an earlier one.
            string[] ss = Name.Split("$".ToCharArray());
            IfcProfileDef profile = null;
            if (ss != null && ss.Length > 0)
            {
                for (int  i = 0; i < ss.Length; i++)
                {
                    string[] sizes = ss[i].Split("*".ToCharArray());
                    if(sizes != null && sizes.Length == 3)
                    {
                        double w1 = 0; double w2 = 0;
                        double thickness = 0;
                        // double.TryParse uses the current culture, so the decimal separator
                        // follows the machine settings.
                        if (double.TryParse(sizes[0], out w1) && double.TryParse(sizes[1], out w2) && double.TryParse(sizes[2], out thickness))
                        {
                            if (thickness > 0)
                            {
                                if (w1 > 3 * thickness && w2 > 3 * thickness)
                                    profile = new IfcRectangleHollowProfileDef(m, ss[i], w2, w1, thickness);
                            }
                        }
                    }
                }
            }
            List<IfcGeometricRepresentationItem> l2 = new List<IfcGeometricRepresentationItem>();
            foreach (product_definition_formation pdf in Formations)
            {
                foreach(product_definition pd in pdf.Definitions)
                {
                    foreach (property_definition pd2 in pd.PropertyDefinitions)
                    {
                        product_definition_shape pds = pd2 as product_definition_shape;
                        if(pds != null)
                        {
                            foreach (property_definition_representation pdr in pds.Representations2)
                            {
                                // The scale starts at 1 for each representation and becomes the
                                // context's first length unit factor relative to the IFC model's
                                // length unit when one exists.
                                double scale = 1;
                                representation r = pdr.UsedRepresentation;
                                if (r != null)
                                {
                                    representation_context rc = r.ContextOfItems as representation_context;
                                    if (rc != null)
                                    {
                                        length_unit lu = rc.Units.OfType<length_unit>().FirstOrDefault();
                                        if(lu != null)
                                            scale = lu.GetSIFactor(m.Context.UnitsInContext[IfcUnitEnum.LENGTHUNIT]);
                                    }
                                    // Items of related representations are added after the
                                    // representation's own items and processed in the same loop.
                                    List <representation_item> ris = r.Items;
                                    foreach (representation rep in r.Relationships)
                                        ris.AddRange(rep.Items);
                                    foreach (representation_item ri in ris)
                                    {
                                        IfcGeometricRepresentationItem ir = null;
                                        axis2_placement ap = ri as axis2_placement;
                                        if (ap != null)
                                        {
                                            axis = ap.convert(m, scale, mapping);
                                            continue;
                                        }
        
                                        manifold_solid_brep msb = ri as manifold_solid_brep;
                                        if (msb != null)
                                        {
                                            // A shell that does not convert is reported and
                                            // skipped, and no item is added for it.
                                            IfcClosedShell ics = msb.ClosedShell.ToIfcClosedShell(m, scale, mapping);
                                            if (ics == null)
                                            {
                                                ggBasic.printMessage("Could not convert: " + ri.ToString());
                                                continue;
                                            }
                                            IfcGeometricRepresentationItem curve = null;
                                            // An extrusion is tried only when the name produced a
                                            // profile. When it succeeds the converted shell is
                                            // disposed and the extrusion takes its place.
                                            if (profile != null)
                                                curve = ics.ToExtrudedAreaSolid(profile, tol);
                                            if (curve != null)
                                            {
                                                ics.Dispose(true);
                                                ir = curve;
                                            }
                                            else
                                            {
                                                //brep
                                                IfcAdvancedBrep ib = null;
                                                // The brep is advanced when the representation is of
                                                // the advanced type or the shell's first face is an
                                                // IfcAdvancedFace; otherwise a faceted brep is made.
                                                if (r is advanced_brep_shape_representation)
                                                    ir = ib = new IfcAdvancedBrep(ics);
                                                else
                                                {
                                                    if (ics.CfsFaces.First() is IfcAdvancedFace)
                                                        ir = ib = new IfcAdvancedBrep(ics);
                                                    else
                                                        ir = new IfcFacetedBrep(ics);
                                                }
                                                if (ib != null)
                                                    ibs.Add(ib);
                                            }
                                        }
                                        else
                                        {
                                            // Items that are neither placements nor solids are
                                            // converted only when they are shell-based surface
                                            // models; anything else adds nothing.
                                            shell_based_surface_model sbsm = ri as shell_based_surface_model;
                                            if (sbsm != null)
                                                ir = sbsm.ConvertToIfcShellBasedSurfaceModel(m, scale, mapping);
                                        }
                                        if (ir != null)
                                            l2.Add(ir);
                                    }
                                }
                            }
                        }
                    }
                }
                
            }
            return l2;
        }
    }
    /// <summary>
    /// A context record: name, frame-of-reference link and discipline string, read in that order.
    /// </summary>
    public class product_context : BaseClassCIS2
    {
        internal string Name;
        internal int FrameOfReferenceId;
        internal string DisciplineType;
        internal product_context() : base() { }
        internal product_context(product_context p) { Name = p.Name; FrameOfReferenceId = p.FrameOfReferenceId; DisciplineType = p.DisciplineType; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            Name = ParserSTEP.StripString(line, ref pos, len);
            FrameOfReferenceId = ParserSTEP.StripLink(line, ref pos, len);
            DisciplineType = ParserSTEP.StripString(line, ref pos,len);
        }
    }
    /// <summary>
    /// A definition tied to a formation and a context; its PropertyDefinitions are filled when
    /// property definitions run Initialize.
    /// </summary>
    public class product_definition : BaseClassCIS2, characterized_product_definition, characterized_definition
    {
        internal string Id;
        internal string Description = "";
        internal int FormationId;
        internal product_definition_formation Formation { get { return database[FormationId] as product_definition_formation; } }
        internal int ContextId;
        internal List<property_definition> PropertyDefinitions = new List<property_definition>();
        List<property_definition> characterized_definition.Properties { get { return PropertyDefinitions; } }
        internal product_definition() : base() { }
        internal product_definition(product_definition p)
        { Description = "";
            PropertyDefinitions = new List<property_definition>();
            Id = p.Id; Description = p.Description; FormationId = p.FormationId; ContextId = p.ContextId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            Id = ParserSTEP.StripString(line, ref pos, len);
            Description = ParserSTEP.StripString(line, ref pos, len);
            FormationId = ParserSTEP.StripLink(line, ref pos, len);
            ContextId = ParserSTEP.StripLink(line, ref pos, len);
        }
        /// <summary>
        /// Adds this definition to its formation's list, which is what
        /// product.ConvertRepresentationItems later walks.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();
            Formation.Definitions.Add(this);
        }
    }
    /// <summary>
    /// Links a product to its definitions; the Definitions list is filled by the definitions
    /// themselves.
    /// </summary>
    public class product_definition_formation : BaseClassCIS2
    {
        internal string Id;
        internal string Description = "";
        internal int ProductId;
        internal product Product { get { return database[ProductId] as product; } }
        internal List<product_definition> Definitions = new List<product_definition>();
        internal product_definition_formation() : base() { }
        internal product_definition_formation(product_definition_formation p)
        { Id = p.Id; Description = "";
            Definitions = new List<product_definition>();
            Description = p.Description; ProductId = p.ProductId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            Id = ParserSTEP.StripString(line, ref pos, len);
            Description = ParserSTEP.StripString(line, ref pos, len);
            ProductId = ParserSTEP.StripLink(line, ref pos, len);
        }
        /// <summary>
        /// Adds this formation to its product's Formations, completing the product-to-definition
        /// chain.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();
            Product.Formations.Add(this);
        }
    }
    /// <summary>
    /// A formation that also records where it came from.
    /// </summary>
    public class product_definition_formation_with_specified_source : product_definition_formation
    {
        internal source Source = source.NOT_KNOWN;
        internal product_definition_formation_with_specified_source() : base() { }
        internal product_definition_formation_with_specified_source(product_definition_formation_with_specified_source p)
        { Source = p.Source; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            base.ParseArguments(line, ref pos, len);
            // The STEP enumeration is written between dots, which are removed before a
            // case-insensitive parse; any unknown value falls back to NOT_KNOWN.
            if(!Enum.TryParse(ParserSTEP.StripField(line, ref pos, len).Replace(".", ""), true, out Source))
                Source = source.NOT_KNOWN;
        }
    }

    /// <summary>
    /// Two definition links, relating then related, read after the id, name and description
    /// strings.
    /// </summary>
    public class product_definition_relationship : BaseClassCIS2
    {
        internal string Id;
        internal string Name;
        internal string Description;
        internal int RelatingDefinitionId;
        internal int RelatedDefinitionId;
        internal product_definition_relationship() : base() { }
        internal product_definition_relationship(product_definition_relationship p) { Id = p.Id; Name = p.Name; Description = p.Description; RelatingDefinitionId = p.RelatingDefinitionId; RelatedDefinitionId = p.RelatedDefinitionId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            Id = ParserSTEP.StripString(line, ref pos, len);
            Name = ParserSTEP.StripString(line, ref pos, len); Description = ParserSTEP.StripString(line, ref pos, len);
            RelatingDefinitionId = ParserSTEP.StripLink(line, ref pos, len); RelatedDefinitionId = ParserSTEP.StripLink(line, ref pos, len);
        }
    }
    /// <summary>
    /// Adds no fields; ConvertRepresentationItems recognises shape definitions only by this type.
    /// </summary>
    public class product_definition_shape : property_definition
    {
        internal product_definition_shape() : base() { }
    }
    /// <summary>
    /// Attaches a named property to a definition; Representations2 collects the representations
    /// that point at it.
    /// </summary>
    public class property_definition : BaseClassCIS2, represented_definition
    {
        internal string Name;
        internal string Description;
        internal int DefinitionId;
        internal characterized_definition Definition { get { return database[DefinitionId] as characterized_definition; } }
        internal List<property_definition_representation> Representations2 = new List<property_definition_representation>();
        List<property_definition_representation> represented_definition.Representations { get { return Representations2; } }
        internal property_definition() : base() { }
        internal property_definition(property_definition p) { Name = p.Name; Description = p.Description; DefinitionId = p.DefinitionId; }
        internal override void ParseArguments(string line, ref int pos, int len)
        {
            Name = ParserSTEP.StripString(line, ref pos, len);
            Description = ParserSTEP.StripString(line, ref pos, len);
            DefinitionId = ParserSTEP.StripLink(line, ref pos, len);
        }
        /// <summary>
        /// Registers itself with its definition only when the link resolves to a characterized
        /// definition; otherwise it is attached to nothing.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();
            if (Definition != null)
                Definition.Properties.Add(this);
        }
    }
}
