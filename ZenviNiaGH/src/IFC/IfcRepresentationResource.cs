/*
 * Grasshopper goo wrappers for IFC geometric representation items. Where Rhino geometry can be
 * derived (vertical alignments, curves, points), the constructor passes it to processGeometry for
 * preview; other wrappers keep only the item. The CastTo overrides turn bounded curves and points
 * into Rhino types by multiplying by the database's ScaleSI and GGRhino.mScaleToCAD, while
 * half-space solids hand out their plane unscaled. The static convert methods pick the most
 * specific wrapper from the item's runtime type.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Color = System.Drawing.Color;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCAlignment2DVertical : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCAlignment2DVertical() : base() { }
    internal GH_IFCAlignment2DVertical(GH_IFCAlignment2DVertical a) : this((IfcAlignment2DVertical)a.Value) { }
    /// <summary>
    /// Geometry comes from the linked alignment curve, not from the vertical item itself. If there
    /// is no such link, or building the curve throws, the wrapper is left without preview geometry,
    /// since the exception is caught and ignored.
    /// </summary>
    internal GH_IFCAlignment2DVertical(IfcAlignment2DVertical a) : base(a)
    {
      if (a.ToAlignmentCurve != null)
        try
        {
          Curve c = a.ToAlignmentCurve.Curve();
          List<GeometryBase> gg = new List<GeometryBase>() { c };
          processGeometry(gg, MeshingParameters.Minimal);
        }
        catch (Exception) { }
    }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignment2DVertical(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCAlignment2DVertical(this); }
  }
  public class GH_IFCAlignment2DVerticalSegment : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCAlignment2DVerticalSegment() : base() { }
    internal GH_IFCAlignment2DVerticalSegment(GH_IFCAlignment2DVerticalSegment a) : base((IfcGeometricRepresentationItem)a.Value) { }
    internal GH_IFCAlignment2DVerticalSegment(IfcAlignment2DVerticalSegment a) : base(a) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignment2DVerticalSegment(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCAlignment2DVerticalSegment(this); }
  }
  /// <summary>
  /// Neither this class nor its 2D and 3D subclasses override Duplicate or DuplicateGeometry, so
  /// both come from the inherited implementation.
  /// </summary>
  public class GH_IFCCartesianTransformationOperator : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCCartesianTransformationOperator() : base() { }
    internal GH_IFCCartesianTransformationOperator(GH_IFCCartesianTransformationOperator a) : base((IfcCartesianTransformationOperator)a.Value) { }
    internal GH_IFCCartesianTransformationOperator(IfcCartesianTransformationOperator a) : base(a) { }
  }
  public class GH_IFCCartesianTransformationOperator2D: GH_IFCCartesianTransformationOperator
  {
    public GH_IFCCartesianTransformationOperator2D() : base() { }
    internal GH_IFCCartesianTransformationOperator2D(GH_IFCCartesianTransformationOperator2D a) : base((IfcCartesianTransformationOperator2D)a.Value) { }
    internal GH_IFCCartesianTransformationOperator2D(IfcCartesianTransformationOperator2D a) : base(a) { }
  }
  public class GH_IFCCartesianTransformationOperator3D : GH_IFCCartesianTransformationOperator
  {
    public GH_IFCCartesianTransformationOperator3D() : base() { }
    internal GH_IFCCartesianTransformationOperator3D(GH_IFCCartesianTransformationOperator3D a) : base((IfcCartesianTransformationOperator3D)a.Value) { }
    internal GH_IFCCartesianTransformationOperator3D(IfcCartesianTransformationOperator3D a) : base(a) { }
  }
  public class GH_IFCCurve : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCCurve() : base() { }
    internal GH_IFCCurve(GH_IFCCurve a) : this(a.Value as IfcCurve) { }
    /// <summary>
    /// Preview geometry is built eagerly from the item's curve, using minimal meshing parameters.
    /// </summary>
    internal GH_IFCCurve(IfcCurve a) : base(a)
    {
        processGeometry(a.Curve(), MeshingParameters.Minimal);
    }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCCurve(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCCurve(this); }
    /// <summary>
    /// Dispatches on runtime type. Bounded curves go on to GH_IFCBoundedCurve.convert for further
    /// narrowing, offset-by-distances curves get their own wrapper, and any other curve gets the
    /// generic one. For example, an IfcGradientCurve is bounded, so it ends up as a
    /// GH_IFCGradientCurve.
    /// </summary>
    public static GH_IFCCurve convert(IfcCurve item)
    {
      if (item is IfcBoundedCurve c)
        return GH_IFCBoundedCurve.convert(c);
      if (item is IfcOffsetCurveByDistances c2)
        return new GH_IFCOffsetCurveByDistances(c2);
      return new GH_IFCCurve(item);
    }
  }
  public class GH_IFCBoundedCurve : GH_IFCCurve
  {
    public GH_IFCBoundedCurve() : base() { }
    internal GH_IFCBoundedCurve(GH_IFCBoundedCurve a) : this((IfcBoundedCurve)a.Value) { }
    internal GH_IFCBoundedCurve(IfcBoundedCurve a) : base(a) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCBoundedCurve(this); }

    /// <summary>
    /// Every incoming conversion is refused, so Grasshopper casting cannot turn a Rhino curve back
    /// into an IFC bounded curve.
    /// </summary>
    public override bool CastFrom(object source) { return false; }
    /// <summary>
    /// Each successful branch builds the curve again and scales it uniformly about the world origin
    /// by ScaleSI times mScaleToCAD. With ScaleSI 0.001 and mScaleToCAD 1000, the factor is 1 and
    /// the curve is unchanged. A null curve, or a target that is neither curve type, returns false
    /// with target set to default.
    /// </summary>
    public override bool CastTo<T>(out T target)
    {
      IfcBoundedCurve p = Value as IfcBoundedCurve;
      if (p != null)
      {
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_curve))
        {
          Curve c = p.Curve();
          if (c != null)
          {
              c.Scale(p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
            target = (T)(object)new GH_Curve(c);
            return true;
          }
        }
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_curve))
        {
          Curve c = p.Curve();
          if (c != null)
          {c.Scale(p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
            target = (T)(object)c;
            return true;
          }
        }
      }
      target = default(T);
      return false;
    }
    public override IGH_Goo Duplicate() { return new GH_IFCBoundedCurve(this); }
    /// <summary>
    /// The first match wins (gradient and segmented reference curves are composite curves, so they
    /// come first); anything else falls back to the generic bounded wrapper.
    /// </summary>
    public static GH_IFCBoundedCurve convert(IfcBoundedCurve item)
    {
      if (item is IfcAlignmentCurve ac)
        return new GH_IFCAlignmentCurve(ac);
      if (item is IfcGradientCurve gc)
        return new GH_IFCGradientCurve(gc);
      if (item is IfcSegmentedReferenceCurve c)
        return new GH_IFCSegmentedReferenceCurve(c);
      if (item is IfcCompositeCurve cc)
        return new GH_IFCCompositeCurve(cc);
      return new GH_IFCBoundedCurve(item);
    }
  }
  /// <summary>
  /// This subclass, like the composite, gradient and segmented reference ones below, adds only
  /// constructors. It inherits casting and both Duplicate methods from GH_IFCBoundedCurve, and
  /// those methods construct a GH_IFCBoundedCurve.
  /// </summary>
  public class GH_IFCAlignmentCurve : GH_IFCBoundedCurve
  {
    public GH_IFCAlignmentCurve() : base() { }
    internal GH_IFCAlignmentCurve(IfcAlignmentCurve a) : base(a) { }
    internal GH_IFCAlignmentCurve(GH_IFCAlignmentCurve a) : this((IfcAlignmentCurve)a.Value) { }
  }
  /// <summary>
  /// Derives from GH_IFCCurve rather than GH_IFCBoundedCurve, so it has none of the bounded-curve
  /// CastTo conversions. Its copy constructor still runs the GH_IFCCurve constructor, which builds
  /// preview geometry.
  /// </summary>
  public class GH_IFCOffsetCurveByDistances : GH_IFCCurve
  {
    public GH_IFCOffsetCurveByDistances() : base() { }
    internal GH_IFCOffsetCurveByDistances(GH_IFCOffsetCurveByDistances a) : base(a.Value as IfcCurve) { }
    internal GH_IFCOffsetCurveByDistances(IfcOffsetCurveByDistances a) : base(a) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCOffsetCurveByDistances(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCOffsetCurveByDistances(this); }
  }
  public class GH_IFCCompositeCurve : GH_IFCBoundedCurve
  {
    public GH_IFCCompositeCurve() : base() { }
    internal GH_IFCCompositeCurve(IfcCompositeCurve a) : base(a) { }
    internal GH_IFCCompositeCurve(GH_IFCCompositeCurve a) : this((IfcCompositeCurve)a.Value) { }
  }
  public class GH_IFCGradientCurve : GH_IFCBoundedCurve
  {
    public GH_IFCGradientCurve() : base() { }
    internal GH_IFCGradientCurve(IfcGradientCurve a) : base(a) { }
    internal GH_IFCGradientCurve(GH_IFCGradientCurve a) : this((IfcGradientCurve)a.Value) { }
  }
  public class GH_IFCSegmentedReferenceCurve : GH_IFCBoundedCurve
  {
    public GH_IFCSegmentedReferenceCurve() : base() { }
    internal GH_IFCSegmentedReferenceCurve(IfcSegmentedReferenceCurve a) : base(a) { }
    internal GH_IFCSegmentedReferenceCurve(GH_IFCSegmentedReferenceCurve a) : this((IfcSegmentedReferenceCurve)a.Value) { }
  }
  /// <summary>
  /// Holds only the set item: no preview geometry is built here and no casts are added.
  /// </summary>
  public class GH_IFCGeometricSet : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCGeometricSet() : base() { }
    internal GH_IFCGeometricSet(IfcGeometricSet a) : base(a) { }
    internal GH_IFCGeometricSet(GH_IFCGeometricSet a) : base((IfcGeometricSet)a.Value) { }
  }
  public class GH_IFCHalfSpacedSolid : GH_IFCGeometricRepresentationItem
  {
    /// <summary>
    /// Stays Plane.Unset for a wrapper made with the parameterless constructor, and that gives an
    /// empty bounding box.
    /// </summary>
    internal Plane _location = Plane.Unset;
    public GH_IFCHalfSpacedSolid() : base() { }
    internal GH_IFCHalfSpacedSolid(GH_IFCHalfSpacedSolid a) : this((IfcHalfSpaceSolid)a.Value) { }
    internal GH_IFCHalfSpacedSolid(IfcHalfSpaceSolid a) : base(a) { _location = a.getSurface(); }

    /// <summary>
    /// The xform argument is ignored. A valid plane gives a zero-size box at its origin, and an
    /// invalid one gives BoundingBox.Empty.
    /// </summary>
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      if(_location.IsValid)
        return new BoundingBox(_location.Origin, _location.Origin);
      return BoundingBox.Empty;
    }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCHalfSpacedSolid(this); }
    public override BoundingBox Boundingbox { get { return GetBoundingBox(Rhino.Geometry.Transform.Identity); } }

    /// <summary>
    /// Plane targets succeed even when _location is still Unset. The plane is returned as stored,
    /// with none of the unit scaling used by point and curve casts.
    /// </summary>
    public override bool CastTo<T>(out T target)
    {
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_plane))
      {
        object o = new GH_Plane(_location);
        target = (T)o;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_plane))
      {
        object o = _location;
        target = (T)o;
        return true;
      }
      target = default(T);
      return false;
    }
    public override IGH_Goo Duplicate() { return new GH_IFCHalfSpacedSolid(this); }

    internal override void DrawViewportWiresOverride(GH_PreviewWireArgs args)
    {
      double size = CentralSettings.PreviewPlaneRadius;
      Color col = args.Color;
      // When the wire colour is exactly RGB(150,0,0), the plane outline is drawn in gray; any
      // other colour is used as given. The axis colours are always dark red and dark green, and
      // the size comes from Grasshopper's preview plane radius setting.
      if (col.R == 150 && col.G == 0 && col.B == 0)
        GH_Plane.DrawPlane(args.Pipeline, _location, size, 4, Color.Gray, Color.DarkRed, Color.DarkGreen);
      else
        GH_Plane.DrawPlane(args.Pipeline, _location, size, 4, args.Color, Color.DarkRed, Color.DarkGreen);
    }
  }
  public class GH_IFCPoint : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCPoint() : base() { }
    internal GH_IFCPoint(GH_IFCPoint a) : this(a.Value as IfcPoint) { }
    /// <summary>
    /// Only a valid location produces preview geometry; no point (as in a copy of an empty wrapper)
    /// or an invalid location leaves the wrapper empty but still castable.
    /// </summary>
    internal GH_IFCPoint(IfcPoint a) : base(a)
    {
        if (a != null && a.Location.IsValid)
            processGeometry(new Point(a.Location), MeshingParameters.Minimal);
    }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCPoint(this); }
    
    public override bool CastFrom(object source) { return false; }
    /// <summary>
    /// The location is multiplied by ScaleSI times mScaleToCAD. With a factor of 1000, (1.5, 0, 2)
    /// becomes (1500, 0, 2000). The preview point built in the constructor uses the unscaled
    /// location.
    /// </summary>
    public override bool CastTo<T>(out T target)
    {
      IfcPoint p = Value as IfcPoint;
      if (p != null)
      {
        Point3d pk = p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD * p.Location;
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_point))
        {
          target = (T)(object)new GH_Point(pk);
          return true;
        }
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
        {
          target = (T)(object)pk;
          return true;
        }
      }
      target = default(T);
      return false;
    }
    public override IGH_Goo Duplicate() {  return new GH_IFCPoint(this); }
  }
  public class GH_IFCPointByDistanceExpression : GH_IFCPoint
  {
    public GH_IFCPointByDistanceExpression() : base() { }
    internal GH_IFCPointByDistanceExpression(GH_IFCPointByDistanceExpression a) : base(a.Value as IfcPointByDistanceExpression) { }
    internal GH_IFCPointByDistanceExpression(IfcPointByDistanceExpression a) : base(a) { }
    public override IGH_GeometricGoo DuplicateGeometry() {  return new GH_IFCPointByDistanceExpression(this); }
    public override bool CastFrom(object source) { return false; }
    /// <summary>
    /// Position and orientation come from GetPlane, not from the inherited Location. The deviation
    /// tolerance is the active Rhino document's absolute tolerance when a document is open, and
    /// otherwise the database tolerance.
    /// </summary>
    public override bool CastTo<T>(out T target)
    {
      IfcPointByDistanceExpression p = Value as IfcPointByDistanceExpression;
      if (p != null)
      {
        double tol = p.Database.Tolerance;
        RhinoDoc doc = RhinoDoc.ActiveDoc;
        if (doc != null)
          tol = doc.ModelAbsoluteTolerance;
        Plane loc = p.GetPlane(new IfcRepresentationItem.GeometryGenerateOptions(p.Database) { DeviationTolerance = tol }, null);
        // Only the origin is scaled. The plane's axes are direction vectors, which a uniform scale
        // does not change.
        loc.Origin = loc.Origin * p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
        // Point targets are tested before plane targets. A target type that could accept either,
        // such as object or IGH_Goo, therefore receives a GH_Point.
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_point))
        {
          target = (T)(object)new GH_Point(loc.Origin);
          return true;
        }
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
        {
          target = (T)(object)loc.Origin;
          return true;
        }
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_plane))
        {
          target = (T)(object)new GH_Plane(loc);
          return true;
        }
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_plane))
        {
          target = (T)(object)loc;
          return true;
        }
      }
      target = default(T);
      return false;
    }
    public override IGH_Goo Duplicate() { return new GH_IFCPointByDistanceExpression(this); }
  }
  /// <summary>
  /// Holds only the direction item: no preview geometry is built and no casts are defined here.
  /// </summary>
  public class GH_IFCDirection : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCDirection() : base() { }
    internal GH_IFCDirection(GH_IFCDirection a) : base(a.Value as IfcDirection) { }
    internal GH_IFCDirection(IfcDirection a) : base(a) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCDirection(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCDirection(this); }
  }
}
