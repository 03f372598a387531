/*
 * Grasshopper goo wrappers for IFC alignment geometry: 2D horizontal alignments and their
 * segments, cant segments, 2D curve segments and generic segments. Each geometric wrapper builds
 * its curve in the constructor, using generation options from the wrapped entity's database, and
 * hands the curve to processGeometry with a meshing setting, so geometry exists as soon as the goo
 * does. Duplicates go through the copy constructor, which passes the wrapped entity back to the
 * entity constructor and so generates the curve again rather than copying it. The static makeGoo
 * factories choose the most specific wrapper for a given entity.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using Rhino.Geometry;
using System.Windows.Forms;
using Rhino.Geometry.Intersect;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCAlignment2DHorizontal : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCAlignment2DHorizontal() : base() { }
    internal GH_IFCAlignment2DHorizontal(GH_IFCAlignment2DHorizontal a) : this(a.Value as IfcAlignment2DHorizontal) { }
    internal GH_IFCAlignment2DHorizontal(IfcAlignment2DHorizontal obj) : base(obj)
    {
      // Uses default options from the entity's database and coarse meshing.
      processGeometry(obj.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(obj.Database)), MeshingParameters.Coarse);
    }
    public override IGH_GeometricGoo DuplicateGeometry() 
    { 
      return new GH_IFCAlignment2DHorizontal(this); 
    }
    public override IGH_Goo Duplicate() 
    { 
      return new GH_IFCAlignment2DHorizontal(this); 
    }
  }

  public class GH_IFCAlignment2DHorizontalSegment : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCAlignment2DHorizontalSegment() : base() { }
    internal GH_IFCAlignment2DHorizontalSegment(GH_IFCAlignment2DHorizontalSegment a) : this(a.Value as IfcAlignment2DHorizontalSegment) { }
    internal GH_IFCAlignment2DHorizontalSegment(IfcAlignment2DHorizontalSegment a) : base(a)
    {
      try
      {
        // Falls back to 0.0001 when no Rhino document is open; otherwise the document's model
        // tolerance sets how far the generated curve may deviate.
        double tol = Rhino.RhinoDoc.ActiveDoc == null ? 0.0001 : Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
        IfcRepresentationItem.GeometryGenerateOptions geomOpts = new IfcRepresentationItem.GeometryGenerateOptions(a.Database)
        {
          DeviationTolerance = tol
        };
        // The curve comes from the segment's CurveGeometry, not from the segment itself; any
        // exception while building it is swallowed, so construction still completes.
        processGeometry(a.CurveGeometry.GetCurve(geomOpts, null), MeshingParameters.Minimal);
      }
      catch (Exception ) { return; }
    }
    public override IGH_GeometricGoo DuplicateGeometry() 
    { 
      return new GH_IFCAlignment2DHorizontalSegment(this); 
    }
    public override IGH_Goo Duplicate() 
    { 
      return new GH_IFCAlignment2DHorizontalSegment(this); 
    }
  }
  public class GH_IFCAlignmentCantSegment : GH_IFCGEntity
  {
    public GH_IFCAlignmentCantSegment() : base() { }
    internal GH_IFCAlignmentCantSegment(GH_IFCAlignmentCantSegment a) : this(a.Value as IfcAlignmentCantSegment) { }
    /// <summary>
    /// Carries no geometry of its own: nothing is passed to processGeometry here.
    /// </summary>
    internal GH_IFCAlignmentCantSegment(IfcAlignmentCantSegment a) : base(a) { }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCAlignmentCantSegment(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCAlignmentCantSegment(this); }
  }
  public class GH_IFCCurveSegment2D : GH_IFCBoundedCurve
  {
    public GH_IFCCurveSegment2D() : base() { }
    internal GH_IFCCurveSegment2D(GH_IFCCurveSegment2D a) : this(a.Value as IfcCurveSegment2D) { }
    internal GH_IFCCurveSegment2D(IfcCurveSegment2D a) : base(a)
    {
      processGeometry(a.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(a.Database), null), MeshingParameters.Minimal);
    }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCCurveSegment2D(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCCurveSegment2D(this); }

    internal static GH_IFCCurveSegment2D makeGoo(IfcCurveSegment2D a)
    {
      // Transition segments get their own wrapper type; every other 2D curve segment gets this
      // plain one.
      if (a is IfcTransitionCurveSegment2D tcs)
        return new GH_IFCTransitionCurveSegment2D(tcs);
      else
        return new GH_IFCCurveSegment2D(a);
    }
  }
  public class GH_IFCSegment : GH_IFCGeometricRepresentationItem
  {
    public GH_IFCSegment() : base() { }
    internal GH_IFCSegment(GH_IFCSegment a) : this(a.Value as IfcSegment) { }
    internal GH_IFCSegment(IfcSegment a) : base(a)
    {
      processGeometry(a.GetCurve(new IfcRepresentationItem.GeometryGenerateOptions(a.Database), null), MeshingParameters.Minimal);
    }
    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCSegment(this); }
    public override IGH_Goo Duplicate() { return new GH_IFCSegment(this); }
    /// <summary>
    /// Curve segments get the dedicated wrapper; any other segment falls back to this class.
    /// </summary>
    internal static GH_IFCSegment makeGoo(IfcSegment a) { if (a is IfcCurveSegment cs) return new GH_IFCCurveSegment(cs);  return new GH_IFCSegment(a); }
  }
}
