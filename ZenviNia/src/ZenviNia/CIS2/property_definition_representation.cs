/*
 * Holds the entity classes for CIS/2 STEP representations, contexts, styles, swept and elementary
 * surfaces, vectors and vertices. Most classes fill their fields in ParseArguments, reading
 * arguments in order through ParserSTEP helpers that advance the shared startIndex. Subclasses let
 * the base consume its leading arguments first. References to other entities are kept as integer
 * links and resolved on each access through database. Initialize overrides add back-references
 * once every entity is loaded. The convert methods build IFC entities in m, scale lengths by d,
 * and record STEP id to IFC id in map so a shared entity is converted only once.
 */
using System;
using System.Collections.Generic;
using ZenviNia.STEP;

namespace ZenviNia.CIS2 {
  ///<summary>Defined by a definition referencing a structurally defined entity, such as a particular instance of a product, and a representation giving that descriptive information.</summary>
  public class property_definition_representation : BaseClassCIS2, represented_definition {
    /// <summary>
    /// STEP id of the definition; Definition looks it up in database on every access and gives null
    /// if that entry is not a represented_definition.
    /// </summary>
    internal int DefinitionLink;
    internal represented_definition Definition { get { return database[DefinitionLink] as represented_definition; } }
    internal int UsedRepresentationLink;
    internal representation UsedRepresentation { get { return database[UsedRepresentationLink] as representation; } }

    /// <summary>
    /// Explicit interface implementation, so the list is reached only through
    /// represented_definition; any property_definition_representation whose Definition resolves to
    /// this object appends itself here in its Initialize.
    /// </summary>
    List<property_definition_representation> represented_definition.Representations { get { return mRepresentations; } }
    private List<property_definition_representation> mRepresentations = new List<property_definition_representation>();

    internal property_definition_representation() {}
    /// <summary>
    /// Copies only the two links, so the copy refers to the same definition and representation
    /// entities as a.
    /// </summary>
    internal property_definition_representation(property_definition_representation a) { this.DefinitionLink = a.DefinitionLink; this.UsedRepresentationLink = a.UsedRepresentationLink; }
    /// <summary>
    /// The definition link must be read before the representation link, matching the STEP argument
    /// order; each StripLink moves startIndex past the argument it consumed.
    /// </summary>
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) { this.DefinitionLink = ParserSTEP.StripLink(s, ref startIndex, endIndex); this.UsedRepresentationLink = ParserSTEP.StripLink(s, ref startIndex, endIndex); }
    /// <summary>
    /// Runs after parsing, when the linked entity can be resolved from database; it needs
    /// Definition to resolve to a represented_definition, whose Representations list then gains
    /// this object.
    /// </summary>
    internal override void Initialize() { base.Initialize(); this.Definition.Representations.Add(this); }
  }
  ///<summary>Subtype of b_spline_surface_with_knots that supports rational B spline surface.</summary>
  public class rational_b_spline_surface : b_spline_surface_with_knots {
    /// <summary>
    /// Weights grid parsed from a nested STEP list, one inner list per row of control points.
    /// </summary>
    private List<List<double>> weightsData = new List<List<double>>(); // weights_data
    /// <summary>
    /// Sets the inherited rational flag; the copy constructor sets it as well, so both ways of
    /// creating the object carry it.
    /// </summary>
    internal rational_b_spline_surface() { this.isRationalBSplineSurface = true; }
    /// <summary>
    /// AddRange copies the outer list only, so the inner row lists are shared with a.
    /// </summary>
    internal rational_b_spline_surface(rational_b_spline_surface a) : base(a) { this.weightsData.AddRange(a.weightsData); this.isRationalBSplineSurface = true; }
    /// <summary>
    /// The base consumes all b_spline_surface_with_knots arguments first, leaving the weights as
    /// the trailing argument.
    /// </summary>
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) { base.ParseArguments(s, ref startIndex, endIndex); this.weightsData.AddRange(ParserSTEP.StripListListDouble(s, ref startIndex, endIndex)); }
  }
  ///<summary>A collection of representation_item data defining mathematic model of a product shape acting in its defined context.</summary>
  public class representation : BaseClassCIS2 {
    /// <summary>
    /// Filled by representation_relationship.Initialize with the representation on the other side
    /// of each relationship; one entry is added per relationship, so the same representation can
    /// appear more than once.
    /// </summary>
    internal List<representation> Relationships = new List<representation>();
    internal string Name;
    internal List<int> ItemLinks = new List<int>();
    /// <summary>
    /// Resolves every link on each access and returns a new list; an entry is null where its link
    /// is not a representation_item.
    /// </summary>
    internal List<representation_item> Items { get { return ItemLinks.ConvertAll<representation_item>(getItem); } }
    internal int ContextLink;
    internal representation_context ContextOfItems { get { return database[ContextLink] as representation_context; } }

    internal representation() { }
    /// <summary>
    /// ItemLinks gets its own list so changes to the copy do not affect a; Relationships starts
    /// empty.
    /// </summary>
    internal representation(representation a) { this.Name = a.Name; this.ItemLinks = new List<int>(a.ItemLinks.ToArray()); this.ContextLink = a.ContextLink; }
    private representation_item getItem(int a) { return database[a] as representation_item; }
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      // Arguments are read in STEP order: name, list of item links, then the context link.
      this.Name = ParserSTEP.StripString(s, ref startIndex, endIndex); this.ItemLinks = ParserSTEP.StripListLink(s, ref startIndex, endIndex);
      this.ContextLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
  }
  ///<summary>Provides the way to store the unit context in a format that is common to many representations.</summary>
  public class representation_context : BaseClassCIS2 {
    /// <summary>
    /// Both strings start empty, so a context that is never parsed still has non-null values.
    /// </summary>
    internal string ContextIdentifier = "";//context_identifier;
    internal string ContextType = "";//context_type
    /// <summary>
    /// Builds a new list from UnitLinks on each access, with null where a link is not a unit.
    /// </summary>
    internal List<unit> Units { get { return this.UnitLinks.ConvertAll(getUnit); } }
    internal List<int> UnitLinks = new List<int>();
    internal representation_context() : base() { }
    internal representation_context(representation_context a) : base() {
      // The reset values are overwritten straight away, so the copy ends up with a's strings and
      // its own copy of UnitLinks.
      this.ContextIdentifier = this.ContextType = ""; this.UnitLinks = new List<int>();
      this.ContextIdentifier = a.ContextIdentifier; this.ContextType = a.ContextType; this.UnitLinks = new List<int>(a.UnitLinks.ToArray());
    }
    /// <summary>
    /// Reads only the identifier and type; UnitLinks is filled only by ParseContextParts.
    /// </summary>
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) { this.ContextIdentifier = ParserSTEP.StripString(s, ref startIndex, endIndex); this.ContextType = ParserSTEP.StripString(s, ref startIndex, endIndex); }
    /// <summary>
    /// Walks a complex instance made of several keyword parts, starting at index b of a; c is not
    /// read as input and is set from each part's length.
    /// </summary>
    internal void ParseContextParts(string a, ref int b, int c) {
      string str = a.Substring(b); 
      // After a part is parsed, b is the index the Strip calls reached inside that part's text, so
      // the rest of str from b is taken; once b reaches the end, str becomes empty and the loop
      // stops.
      for (; !string.IsNullOrEmpty(str); str = ((b >= str.Length) ? "" : str.Substring(b))) {
        ParserSTEP.NextComplexRecord(str, out int position, out string keyword, out str);
        // c limits parsing to the current part's text; an empty keyword means no parts are left.
        c = str.Length; if (string.IsNullOrEmpty(keyword)) { return; }
        b = 0;
        // Keywords are matched ignoring case. COMPLEX_CONTEXT_UNIT links are read only to move b
        // and are then discarded. GLOBAL_UNIT_ASSIGNED_CONTEXT appends to UnitLinks, and
        // REPRESENTATION_CONTEXT sets the identifier and type. Any other keyword returns at once,
        // so later parts are skipped even when they would match.
        if (string.Compare(keyword, "COMPLEX_CONTEXT_UNIT", true) == 0) { ParserSTEP.StripListLink(str, ref b, c); }
        else if (string.Compare(keyword, "GLOBAL_UNIT_ASSIGNED_CONTEXT", true) == 0) { this.UnitLinks.AddRange(ParserSTEP.StripListLink(str, ref b, c)); }
        else if (string.Compare(keyword, "REPRESENTATION_CONTEXT", true) == 0) { this.ContextIdentifier = ParserSTEP.StripString(str, ref b, c); this.ContextType = ParserSTEP.StripString(str, ref b, c); }
        else { return; }
      }
    }
    /// <summary>
    /// Gives null when the link does not resolve to a unit.
    /// </summary>
    private unit getUnit(int a) { return database[a] as unit; }
  }
  ///<summary>An identified item that plays a part in the representation of an engineering design.</summary>
  public class representation_item : BaseClassCIS2 {
    /// <summary>
    /// The only field ParseArguments sets; Context and StyledBy are left for other code to assign.
    /// </summary>
    internal string Identifier;
    internal representation_context Context;
    internal styled_item StyledBy;

    /// <summary>
    /// Protected constructors, so only subclasses create items.
    /// </summary>
    protected representation_item() : base() { }
    protected representation_item(representation_item p) : base() { this.Identifier = p.Identifier; }
    /// <summary>
    /// The identifier is the first argument of every representation_item subtype, which is why
    /// subclasses call this before reading their own arguments.
    /// </summary>
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) { this.Identifier = ParserSTEP.StripString(s, ref startIndex, endIndex); }
  }
  ///<summary>When a representation is related to another by the representation_relationship or one subtype. Most common subtype is shape_representation_relationship.</summary>
  public class representation_relationship : BaseClassCIS2 {

    internal string Name;
    internal string Description;
    internal int FirstRepresentationLink;
    internal representation FirstRepresentation { get { return database[FirstRepresentationLink] as representation; } }
    internal int SecondRepresentationLink;
    internal representation SecondRepresentation { get { return database[SecondRepresentationLink] as representation; } }
    internal representation_relationship() : base() { }
    internal representation_relationship(representation_relationship a) : base () { this.Name = a.Name; this.Description = a.Description; this.FirstRepresentationLink = a.FirstRepresentationLink; this.SecondRepresentationLink = a.SecondRepresentationLink; }
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      // Arguments are read in order: name, description, first representation link, second
      // representation link.
      this.Name = ParserSTEP.StripString(s, ref startIndex, endIndex); this.Description = ParserSTEP.StripString(s, ref startIndex, endIndex); this.FirstRepresentationLink = ParserSTEP.StripLink(s, ref startIndex, endIndex); this.SecondRepresentationLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
    /// <summary>
    /// Records the link in both directions, so each representation gets the other in its
    /// Relationships; both links must resolve to representations once loading is done.
    /// </summary>
    internal override void Initialize() { base.Initialize(); this.FirstRepresentation.Relationships.Add(this.SecondRepresentation); this.SecondRepresentation.Relationships.Add(this.FirstRepresentation); }
  }
  ///<summary>Association of shape representation.</summary>
  public class shape_definition_representation : property_definition_representation {
    /// <summary>
    /// Adds no fields; parsing and the registration in Initialize are inherited.
    /// </summary>
    internal shape_definition_representation() : base() { }
    internal shape_definition_representation(shape_definition_representation a) : base(a) { }
  }
  ///<summary>A set of datums, including geometric or topological datums, representing a product shape.</summary>
  public class shape_representation : representation {
    /// <summary>
    /// Adds no fields; parsing of name, items and context is inherited from representation.
    /// </summary>
    internal shape_representation() : base() { }
    internal shape_representation(shape_representation a) : base(a) { }
  }
  /// <summary>
  /// Inherits the four-argument parsing and the two-way Initialize of representation_relationship.
  /// </summary>
  public class shape_representation_relationship : representation_relationship { 
    internal shape_representation_relationship(shape_representation_relationship a) : base(a) { }
    internal shape_representation_relationship() : base() { } }
  ///<summary>A geometric item that forms part of the boundary of a topological item, such as the faces of a solid.</summary>
  public class shell_based_surface_model : geometric_representation_item {
    /// <summary>
    /// STEP id of the shell; Shell resolves it on each access.
    /// </summary>
    internal int ShellLink;
    internal shell Shell { get { return database[ShellLink] as shell; } }

    internal shell_based_surface_model() : base() { }
    internal shell_based_surface_model(shell_based_surface_model a) : base(a) { this.ShellLink = a.ShellLink; }
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      // Identifier is consumed by the base before the shell link.
      base.ParseArguments(s, ref startIndex, endIndex); this.ShellLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
    /// <summary>
    /// Returns the IFC model already recorded in map for this StepId if there is one; otherwise
    /// converts Shell with the same d and map, wraps the result, and records the new IFC id so
    /// later calls reuse it.
    /// </summary>
    internal ZenviNia.Ifc.IfcShellBasedSurfaceModel ConvertToIfcShellBasedSurfaceModel(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map) {
      if (map.ContainsKey(base.StepId)) { return m[map[base.StepId]] as ZenviNia.Ifc.IfcShellBasedSurfaceModel; }
      ZenviNia.Ifc.IfcShellBasedSurfaceModel ifcShellBasedSurfaceModel = new ZenviNia.Ifc.IfcShellBasedSurfaceModel(Shell.convert(m, d, map));
      map.Add(base.StepId, ifcShellBasedSurfaceModel.StepId);
      return ifcShellBasedSurfaceModel;
    }
  }
  public class si_unit : named_unit {
    /// <summary>
    /// Only a default constructor; argument parsing comes from named_unit.
    /// </summary>
    internal si_unit() : base() { }
  }
  ///<summary>Foundation for topologically bound volumes, shells, etc.</summary>
  public class solid_model : geometric_representation_item {
    /// <summary>
    /// Protected constructors, so only subclasses create instances.
    /// </summary>
    protected solid_model() : base() { }
    protected solid_model(solid_model p) : base(p) { }
  }
  ///<summary>Sphere.</summary>
  public class spherical_surface : elementary_surface {
    /// <summary>
    /// Radius in source units; convert multiplies it by d, so a radius of 50 with d = 0.001 becomes
    /// 0.05.
    /// </summary>
    internal double Radius;
    internal spherical_surface() : base() { }
    internal spherical_surface(spherical_surface a) : base(a) { this.Radius = a.Radius; }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.Radius = ParserSTEP.StripDouble(s, ref startIndex, endIndex);
    }
    internal override ZenviNia.Ifc.IfcSurface convert(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map) {
      // A cached conversion is returned without building a new sphere or placement.
      if (map.ContainsKey(base.StepId)) { return m[map[base.StepId]] as ZenviNia.Ifc.IfcSurface; }
      // Only the radius is scaled here; the placement scales its own location through Position.ConvertAxis2Placement3D
      // with the same d.
      ZenviNia.Ifc.IfcSurface ifcSurface = new ZenviNia.Ifc.IfcSphericalSurface(Position.ConvertAxis2Placement3D(m, d, map), d * Radius);
      // Mapping is recorded after creation so later lookups for the same StepId return this
      // surface.
      map.Add(base.StepId, ifcSurface.StepId);
      return ifcSurface;
    }
  }
  ///<summary>Abstract super type. Item or collection of items that are associated with a styled type via an assignment of style.</summary>
  public class styled_item : representation_item {
    /// <summary>
    /// Links to the assigned styles, followed by the link to the styled item itself.
    /// </summary>
    internal List<int> Styles = new List<int>(); // styles
    internal int ItemLink;
    internal styled_item(styled_item a) : base(a) { this.Styles = new List<int>(a.Styles.ToArray()); this.ItemLink = a.ItemLink; }
    /// <summary>
    /// Only the identifier comes from a; Styles stays empty and ItemLink stays 0.
    /// </summary>
    internal styled_item(representation_item a) : base(a) { }
    internal styled_item() : base() { }
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      // Styles is read before the item link, after the base identifier.
      this.Styles = ParserSTEP.StripListLink(s, ref startIndex, endIndex);
      this.ItemLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
  }
  ///<summary>A geometric item that specifies the shape of a boundary of a product.</summary>
  public abstract class surface : geometric_representation_item {
    /// <summary>
    /// Each concrete surface returns its IFC equivalent or null; callers must handle null, because
    /// surface_of_revolution always returns it and surface_of_linear_extrusion does in unhandled
    /// cases.
    /// </summary>
    internal abstract ZenviNia.Ifc.IfcSurface convert(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map);
    protected surface() : base() { }
    protected surface(surface s) : base(s) { }
  }
  ///<summary>Surface generated by sweeping a line along a curve.</summary>
  public class surface_of_linear_extrusion : swept_surface {
    /// <summary>
    /// STEP id of the extrusion vector; only its Direction is used during conversion.
    /// </summary>
    internal int ExtrusionDirectionLink;
    internal vector ExtrusionDirection { get { return database[ExtrusionDirectionLink] as vector; } }

    internal surface_of_linear_extrusion() : base() { }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.ExtrusionDirectionLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
    /// <summary>
    /// A circle becomes a cylindrical surface from the circle's placement with its radius scaled by
    /// d, and the extrusion direction is not consulted. Other curves are handled only when
    /// isXYPlane finds their plane within m.Tolerance / d, which is the target tolerance expressed
    /// in source units: tolerance 0.001 with d = 0.001 allows 1 source unit.
    /// </summary>
    internal override ZenviNia.Ifc.IfcSurface convert(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map) {
      if (map.ContainsKey(base.StepId)) { return m[map[base.StepId]] as ZenviNia.Ifc.IfcSurface; }
      ZenviNia.Ifc.IfcSurface iFCSurface = null;
      curve curve = base.SweptCurve;
      if (curve is circle) {
        circle circle = curve as circle;
        iFCSurface = new ZenviNia.Ifc.IfcCylindricalSurface(circle.Placement.convert(m, d, map) as ZenviNia.Ifc.IfcAxis2Placement3D, circle.Radius * d);
      } else {
        Rhino.Geometry.Plane plane = Rhino.Geometry.Plane.Unset;
        if (curve.isXYPlane(out plane, m.Tolerance / d)) {
          Rhino.Geometry.Vector3d vectorToRhino = ExtrusionDirection.Direction.ToVector3d();
          // Builds a frame whose normal follows the extrusion direction. With direction (0,0,1)
          // and plane X axis (1,0,0), plane2 = (0,1,0) and the new X axis = plane2 × direction =
          // (1,0,0), so the normal is (0,0,1).
          Rhino.Geometry.Vector3d plane2 = Rhino.Geometry.Vector3d.CrossProduct(vectorToRhino, plane.XAxis);
          plane = new Rhino.Geometry.Plane(plane.Origin, Rhino.Geometry.Vector3d.CrossProduct(plane2, vectorToRhino), plane2);
          // The combined transform first re-expresses the curve in the new plane's coordinates and
          // then scales it by d, so the profile lies in the XY plane of the placement.
          ZenviNia.Ifc.IfcProfileDef ifcProfileDef = new ZenviNia.Ifc.IfcArbitraryClosedProfileDef("", curve.convert(m, Rhino.Geometry.Transform.Scale(Rhino.Geometry.Point3d.Origin, d) * Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, plane), true));
          // Same axes as before, with the origin scaled by d to match the scaled profile; the
          // extrusion depth passed is 1.
          plane = new Rhino.Geometry.Plane(plane.Origin * d, Rhino.Geometry.Vector3d.CrossProduct(plane2, vectorToRhino), plane2);
          iFCSurface = new ZenviNia.Ifc.IfcSurfaceOfLinearExtrusion(ifcProfileDef, new ZenviNia.Ifc.IfcAxis2Placement3D(m, plane), 1);
        }
      }
      // No mapping is recorded on null, so a later call tries the conversion again.
      if (iFCSurface == null) { return null; }
      map.Add(base.StepId, iFCSurface.StepId); return iFCSurface;
    }
  }
  ///<summary>A surface generated by rotating a curve about an axis.</summary>
  public class surface_of_revolution : swept_surface {
    internal int AxisLink;
    /// <summary>
    /// Resolves AxisLink on each access; convert does not use it.
    /// </summary>
    internal axis1_placement Axis { get { return database[AxisLink] as axis1_placement; } }

    internal surface_of_revolution() : base() { }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.AxisLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
    internal override ZenviNia.Ifc.IfcSurface convert(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map) {
      // Always null, so callers get no IFC surface for a surface of revolution.
      return null;
    }
  }
  ///<summary>The rendering of the overall exterior of a surface.</summary>
  public class surface_side_style : founded_item {
    internal string StyleName;
    internal List<int> Styles = new List<int>(); // styles

    internal surface_side_style() : base() { }
    internal surface_side_style(surface_side_style a) : base(a) { this.StyleName = a.StyleName; this.Styles = new List<int>(a.Styles.ToArray()); }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      // The base arguments are consumed first, then the style name and the list of style links.
      base.ParseArguments(s, ref startIndex, endIndex);
      this.StyleName = ParserSTEP.StripString(s, ref startIndex, endIndex);
      this.Styles = ParserSTEP.StripListLink(s, ref startIndex, endIndex);
    }
  }
  ///<summary>Rendering of filled area.</summary>
  public class surface_style_fill_area : founded_item {
    internal int FillAreaLink;

    internal surface_style_fill_area() : base() { }
    internal surface_style_fill_area(surface_style_fill_area a) : base(a) { this.FillAreaLink = a.FillAreaLink; }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.FillAreaLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
  }
  ///<summary>Rendering of a single surface.</summary>
  public class surface_style_usage : founded_item {
    /// <summary>
    /// BOTH is the value used whenever the side field cannot be parsed.
    /// </summary>
    internal surface_side Side = surface_side.BOTH;
    internal int SideStyleLink;

    internal surface_style_usage() : base() { }
    internal surface_style_usage(surface_style_usage a) : base(a) { this.Side = a.Side; this.SideStyleLink = a.SideStyleLink; }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      // Enumeration values arrive as dotted text, so the dots are removed before a
      // case-insensitive parse. TryParse overwrites Side with the enum default on failure, which
      // is why BOTH is assigned again afterwards.
      if (!Enum.TryParse(ParserSTEP.StripField(s, ref startIndex, endIndex).Replace(".", ""), true, out this.Side)) { this.Side = surface_side.BOTH; }
      this.SideStyleLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
  }
  ///<summary>An undefined surface generated by sweeping a curve in a given manner.</summary>
  public abstract class swept_surface : surface {
    internal int SweptCurveLink;
    /// <summary>
    /// Resolved on each access; the circle test and plane fitting in surface_of_linear_extrusion
    /// depend on it.
    /// </summary>
    internal curve SweptCurve { get { return database[SweptCurveLink] as curve; } }

    protected swept_surface() : base() { }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      // The swept curve link follows the identifier the base consumes.
      this.SweptCurveLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
  }
  public class topological_representation_item : representation_item { 
    /// <summary>
    /// Adds no fields; parsing of the identifier is inherited.
    /// </summary>
    internal topological_representation_item() : base() { }
    internal topological_representation_item(topological_representation_item a) : base(a) { }
  }
  ///<summary>Torus like surface.</summary>
  public class toroidal_surface : elementary_surface {
    /// <summary>
    /// Both radii are in source units and are scaled by d in convert.
    /// </summary>
    internal double MajorRadius;
    internal double MinorRadius;

    internal toroidal_surface() : base() { }
    internal toroidal_surface(toroidal_surface a) : base(a) { this.MajorRadius = a.MajorRadius; this.MinorRadius = a.MinorRadius; }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.MajorRadius = ParserSTEP.StripDouble(s, ref startIndex, endIndex);
      this.MinorRadius = ParserSTEP.StripDouble(s, ref startIndex, endIndex);
    }
    internal override ZenviNia.Ifc.IfcSurface convert(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map) {
      if (map.ContainsKey(base.StepId)) { return m[map[base.StepId]] as ZenviNia.Ifc.IfcSurface; }
      // Both radii use the same factor, so major 100 and minor 20 with d = 0.001 become 0.1 and
      // 0.02.
      ZenviNia.Ifc.IfcSurface ifcSurface = new ZenviNia.Ifc.IfcToroidalSurface(Position.ConvertAxis2Placement3D(m, d, map), d * MajorRadius, d * MinorRadius);
      map.Add(base.StepId, ifcSurface.StepId);
      return ifcSurface;
    }
  }
  ///<summary>Measure with unit and its value.</summary>
  public class uncertainty_measure_with_unit : measure_with_unit {
    /// <summary>
    /// Read after the measure_with_unit arguments that the base consumes.
    /// </summary>
    internal string Name;
    internal string Description;

    internal uncertainty_measure_with_unit() { }
    internal uncertainty_measure_with_unit(uncertainty_measure_with_unit a) : base(a) { this.Name = a.Name; this.Description = a.Description; }
    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.Name = ParserSTEP.StripString(s, ref startIndex, endIndex);
      this.Description = ParserSTEP.StripString(s, ref startIndex, endIndex);
    }
  }
  ///<summary>An undefined vector is described by its direction and magnitude.</summary>
  public class vector : geometric_representation_item {
    /// <summary>
    /// Direction is resolved from DirectionLink on each access; Magnitude is read after the link.
    /// </summary>
    internal int DirectionLink;
    internal direction Direction { get { return database[DirectionLink] as direction; } }
    internal double Magnitude;

    internal vector() : base() { }
    internal vector(vector a) : base(a) { this.DirectionLink = a.DirectionLink; this.Magnitude = a.Magnitude; }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.DirectionLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
      this.Magnitude = ParserSTEP.StripDouble(s, ref startIndex, endIndex);
    }
    /// <summary>
    /// Takes no scale factor, so Magnitude is copied unscaled; the direction is converted through
    /// the same map, and a cached result is returned when present.
    /// </summary>
    internal ZenviNia.Ifc.IfcVector ConvertToIfcVector(ZenviNia.Ifc.DatabaseIfc m, Dictionary<int, int> map) {
      if (map.ContainsKey(base.StepId)) { return m[map[base.StepId]] as ZenviNia.Ifc.IfcVector; }
      ZenviNia.Ifc.IfcVector ifcVector = new ZenviNia.Ifc.IfcVector(Direction.ToIfcDirection(m, map), Magnitude);
      map.Add(base.StepId, ifcVector.StepId);
      return ifcVector;
    }
  }
  ///<summary>Any topological reference to the point at the start or end of an edge. The point need not exist at this level, though in some cases it may, such as in a two-manifold solid.</summary>
  public class vertex : topological_representation_item {
    internal vertex() : base() { }
    internal vertex(vertex a) : base(a) { }
    /// <summary>
    /// Creates a new IfcVertex on every call without checking or updating map, so repeated calls
    /// give separate entities.
    /// </summary>
    internal virtual ZenviNia.Ifc.IfcVertex convert(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map) {
      return new ZenviNia.Ifc.IfcVertex(m);
    }
  }
  ///<summary>A topological representation of the point at the start or end of one or more topological connections.</summary>
  public class vertex_point : vertex {
    /// <summary>
    /// STEP id of the point; Point resolves it on each access.
    /// </summary>
    internal int PointLink;
    internal point Point { get { return database[PointLink] as point; } }
    internal vertex_point() : base() { }
    internal vertex_point(vertex_point a) : base(a) { this.PointLink = a.PointLink; }

    internal override void ParseArguments(string s, ref int startIndex, int endIndex) {
      base.ParseArguments(s, ref startIndex, endIndex);
      this.PointLink = ParserSTEP.StripLink(s, ref startIndex, endIndex);
    }
    /// <summary>
    /// Converts the point with the same d and map and caches the resulting vertex under this
    /// StepId, unlike the base vertex conversion.
    /// </summary>
    internal override ZenviNia.Ifc.IfcVertex convert(ZenviNia.Ifc.DatabaseIfc m, double d, Dictionary<int, int> map) {
      if (map.ContainsKey(base.StepId)) { return m[map[base.StepId]] as ZenviNia.Ifc.IfcVertex; }
      ZenviNia.Ifc.IfcVertex ifcVertex = new ZenviNia.Ifc.IfcVertexPoint(Point.convert(m, d, map));
      map.Add(base.StepId, ifcVertex.StepId);
      return ifcVertex;
    }
  }
}
