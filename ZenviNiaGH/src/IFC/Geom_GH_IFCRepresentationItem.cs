/*
 * Wraps IFC representation items as Grasshopper goo and maps each item to the most specific
 * wrapper class. Preview geometry is produced in bake, which chooses a tolerance, asks the item to
 * generate geometry with the supplied cache and passes the result to processGeometry. Brep, mesh
 * and bounding box requests are answered directly from the wrapped item. Baking into a Rhino
 * document goes through the library's Rhino factory on the current layer and reports only the
 * first object created.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Geometry.Collections;
using Rhino.DocObjects.Tables;

namespace ZenviNia.GH.IFC
{
  public class GH_IFCRepresentationItem : GH_IFCGEntity, IGH_IFCLayeredItem
  {
    public GH_IFCRepresentationItem() : base() { }
    internal GH_IFCRepresentationItem(IfcRepresentationItem obj) : base(obj) { }
    internal GH_IFCRepresentationItem(GH_IFCRepresentationItem o) : base(o.Value) { }
    internal override void bake(MeshingParameters mp, IfcProduct.GeometryCache cache)
    {
      // Set before generation, so the item counts as validated even if generation throws and the
      // exception is swallowed below.
      mAreGeometriesValidated = true;
      try
      {
        IfcRepresentationItem iri = Value as IfcRepresentationItem;
        // Boolean results are generated in precise mode; all other items are not.
        bool precise = (iri is IfcBooleanResult);
        double tol = mp.Tolerance;
        // A near-zero meshing tolerance is replaced by the model tolerance: for example, a
        // tolerance of 0 in a document at 0.001 generates at 0.001. With no document open, the
        // small value is kept.
        if(tol < 0.000001 && Rhino.RhinoDoc.ActiveDoc != null)
          tol = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

        List<IfcRepresentationItem> excludedItems = new List<IfcRepresentationItem>();
        // Combines the chosen tolerance with the database's length and angle tolerances;
        // MaxFacesFacetedAsBrep is 50 here but 200 when baking to a document.
        IfcRepresentationItem.GeometryGenerateOptions opts = new IfcRepresentationItem.GeometryGenerateOptions(tol, iri.Database.Tolerance, iri.Database.ToleranceAngleRadians)
        {
          Precise = precise,
          MaxFacesFacetedAsBrep = 50
        };
        List<GeometryBase> geoms = iri.GenerateGeometry(opts, cache, ref excludedItems);
        processGeometry(geoms, mp);
      }
      catch (Exception ) { }
    }
    public override IGH_Goo Duplicate() { return new GH_IFCRepresentationItem(this); }
    /// <summary>
    /// Bakes in place by passing the identity transform.
    /// </summary>
    public override bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid) { return BakeGeometry(doc, att, Rhino.Geometry.Transform.Identity, out obj_guid); }
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes atts, Transform tr, out Guid obj_guid)
    {
      IfcRepresentationItem iri = Value as IfcRepresentationItem;

      IfcObjectDefinition.RhinoFactory factory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);
      IfcObjectDefinition.RhinoGenerateOptions opts = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(iri.Database) { MaxFacesFacetedAsBrep = 200 });
      IfcProduct.ColourAssignmentState state = new IfcProduct.ColourAssignmentState(iri.Database, doc);
      List<Guid> guids = iri.BakeGeometry(factory, atts, tr, state.nonCat, opts, false);
      // Several objects may be created, but only the first id is reported; a null or empty result
      // yields Guid.Empty and false.
      if (guids != null && guids.Count > 0)
      {
        obj_guid = guids[0];
        return true;
      }
      else
      {
        obj_guid = Guid.Empty;
        return false;
      }
    }

    internal static List<GH_IFCRepresentationItem> makeGoo(IEnumerable<IfcRepresentationItem> repItems)
    {
      // Count walks the sequence to size the list before the loop walks it again; results keep the
      // input order.
      int count = repItems.Count();
      List<GH_IFCRepresentationItem> list = new List<GH_IFCRepresentationItem>(count);
      foreach (IfcRepresentationItem item in repItems)
        list.Add(makeGoo(item));
      return list;
    }
    internal static GH_IFCRepresentationItem makeGoo(IfcRepresentationItem item)
    {
      // Tests run in order and the first match wins; geometric items go first through the
      // geometric factory, and anything unmatched gets this base wrapper.
      if (item is IfcGeometricRepresentationItem gri)
        return GH_IFCGeometricRepresentationItem.makeGoo(gri);
      else if (item is IfcMappedItem mi)
        return new GH_IFCMappedItem(mi);
      else if (item is IfcCartesianPointList3D cpl)
        return new GH_IFCCartesianPointList3D(cpl);

      return new GH_IFCRepresentationItem(item);
    }
    /// <summary>
    /// Explicit interface member that gives the item as an IfcLayeredItem, or null when it is not
    /// one.
    /// </summary>
    IfcLayeredItem IGH_IFCLayeredItem.IfcLayeredItem { get { return Value as IfcLayeredItem; } }
    internal override Brep getBrep()
    {
      if (Value is IfcRepresentationItem value)
        return value.GetBrep(new IfcRepresentationItem.GeometryGenerateOptions(value.Database));
      return base.getBrep();
    }

    internal override Rhino.Geometry.Mesh getMesh()
    {
      IfcRepresentationItem iri = Value as IfcRepresentationItem;
      if (iri != null)
      {
        // Prefers the adjusted mesh built with default options and falls back to meshing with
        // Rhino's default parameters when that is null; values that are not representation items
        // defer to the base.
        Mesh m = iri.GetAdjustedMesh(new IfcRepresentationItem.GeometryGenerateOptions(iri.Database), null);
        if (m != null)
          return m;
        else
          return iri.CreateMesh(Rhino.Geometry.MeshingParameters.Default);
      }
      return base.getMesh();
    }
  }
  public class GH_IFCGeometricRepresentationItem : GH_IFCRepresentationItem
  {
    public GH_IFCGeometricRepresentationItem() : base() { }
    internal GH_IFCGeometricRepresentationItem(IfcGeometricRepresentationItem obj) : base(obj) { }
    internal GH_IFCGeometricRepresentationItem(GH_IFCGeometricRepresentationItem o) : base(o.Value as IfcGeometricRepresentationItem) { }

    public override IGH_GeometricGoo DuplicateGeometry() { return new GH_IFCGeometricRepresentationItem(this); }
    internal static GH_IFCGeometricRepresentationItem makeGoo(IfcGeometricRepresentationItem item)
    {
      // First match wins; solid models, tessellated face sets, curves and surfaces go through
      // their own factory methods, other known types use a direct constructor, and unmatched items
      // get this class.
      if (item is IfcSolidModel sm)
        return GH_IFCSolidModel.CastAs(sm);
      else if (item is IfcTessellatedFaceSet tfs)
        return GH_IFCTessellatedFaceSet.CastAs(tfs);
      else if (item is IfcGeometricSet gs)
        return new GH_IFCGeometricSet(gs);
      else if(item is IfcBooleanResult br)
        return new GH_IFCBooleanResult(br);
      else if(item is IfcCurve c)
      {
        return GH_IFCCurve.convert(c);
      }
      else if(item is IfcSectionedSpine s)
        return new GH_IFCSectionedSpine(s);
      else if (item is IfcSurface srf)
        return GH_IFCSurface.CastAs(srf);
      else if (item is IfcCartesianPointList3D cpl)
        return new GH_IFCCartesianPointList3D(cpl);
      return new GH_IFCGeometricRepresentationItem(item);
    }

    protected override BoundingBox calcBoundingBox()
    {
      // Asks the wrapped geometric item for its box; other values use the base calculation.
      if (Value is IfcGeometricRepresentationItem value)
        return value.GetBoundingBox(false, 0.001);
      return base.calcBoundingBox();
    }
  }
}
