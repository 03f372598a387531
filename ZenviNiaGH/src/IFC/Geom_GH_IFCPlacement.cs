/*
 * Wraps IFC geometric and topological entities as Grasshopper goo types so they can be previewed,
 * duplicated and cast to native Rhino or Grasshopper values. Constructors pass the wrapped entity
 * to a shared base, and copy constructors hand over the other wrapper's Value. The static CastAs
 * methods test an entity's runtime type and return the most specific wrapper. The bake overrides
 * set mAreGeometriesValidated, build generation options from the entity's own database, and feed
 * the resulting geometry or meshes to processGeometry. The placement wrapper derives a plane once,
 * at construction, and uses it for both casting and viewport drawing.
 */
namespace ZenviNia.GH.IFC;

using Grasshopper;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Newtonsoft.Json.Linq;
using Eto.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Rhino.Geometry;
using ZenviNia.SolviFen;
using Rhino;
using System.Security.Policy;
using System.Reflection;
using System.Drawing.Printing;
using Microsoft.VisualBasic;

/// <summary>
/// Holds a plane derived from the wrapped placement; a default-constructed instance keeps
/// Plane.Unset, so it neither casts nor draws.
/// </summary>
public class GH_IFCPlacement : GH_IFCGeometricRepresentationItem // IfcPlacement und dessen Unterklassen
{
    /// <summary>
    /// Stays Unset until a constructor fills it from an entity; CastTo and
    /// DrawViewportWiresOverride both test IsValid before using it.
    /// </summary>
    internal Plane mPlane = Plane.Unset;
    public GH_IFCPlacement()
      : base()
    {
    }
    /// <summary>
    /// Recomputes the plane from the other wrapper's entity instead of copying other.mPlane, so the
    /// copy's plane always comes from its wrapped placement.
    /// </summary>
    internal GH_IFCPlacement(GH_IFCPlacement other)
      : base((IfcGeometricRepresentationItem)other.Value)
    {
        IfcPlacement placement = other.Value as IfcPlacement;
        this.mPlane = placement.Plane();
    }
    internal GH_IFCPlacement(IfcPlacement placement)
      : base(placement)
    {
        this.mPlane = placement.Plane();
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCPlacement(this);
    }
    /// <summary>
    /// IsAssignableFrom succeeds when Q is the target type or any base or interface of it, and the
    /// GH_Plane branch is tested first; so asking for object or IGH_Goo yields a GH_Plane, and only
    /// a request for Plane itself reaches the second branch.
    /// </summary>
    public override bool CastTo<Q>(out Q target)
    {
        if (this.mPlane.IsValid)
        {
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_plane))
            {
                target = (Q)(object)new GH_Plane(this.mPlane);
                return true;
            }
            else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_plane))
            {
                target = (Q)(object)this.mPlane;
                return true;
            }
        }
        // Reached when the plane is invalid or Q matches neither plane type.
        target = default;
        return false;
    }
    /// <summary>
    /// Always refuses, so no Grasshopper value can be converted into this wrapper.
    /// </summary>
    public override bool CastFrom(object source)
    {
        return false;
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCPlacement(this);
    }
    /// <summary>
    /// The base drawing call sits inside the validity check, so a placement with an invalid plane
    /// draws nothing at all, not even the base wires.
    /// </summary>
    internal override void DrawViewportWiresOverride(GH_PreviewWireArgs args)
    {
        if (this.mPlane.IsValid)
        {
            double radius = Grasshopper.CentralSettings.PreviewPlaneRadius;
            // Only when the wire colour is exactly RGB 150,0,0 is the plane frame drawn gray; any
            // other colour, such as 0,150,0, is passed straight through as the frame colour. The
            // axis colours stay dark red and dark green in both cases.
            if (args.Color.R == 150 && args.Color.G == 0 && args.Color.B == 0)
                GH_Plane.DrawPlane(args.Pipeline, this.mPlane, radius, 4, Color.Gray, Color.DarkRed, Color.DarkGreen);
            else
                GH_Plane.DrawPlane(args.Pipeline, this.mPlane, radius, 4, args.Color, Color.DarkRed, Color.DarkGreen);
            base.DrawViewportWiresOverride(args);
        }
    }
    /// <summary>
    /// A 2D placement gets its own subclass and a 3D placement the plain placement wrapper; any
    /// other IfcAxis2Placement type, and null, returns null, so callers must check the result.
    /// </summary>
    internal static GH_IFCPlacement CastAs(IfcAxis2Placement placement)
    {
        if (placement is IfcAxis2Placement2D placement2D)
            return new GH_IFCAxis2Placement2D(placement2D);
        else if (placement is IfcAxis2Placement3D placement3D)
            return new GH_IFCPlacement(placement3D);
        return null;
    }
}

/// <summary>
/// Adds the GH_IFCAxis2Placement interface to the placement wrapper for 2D placements, with the
/// plane still derived by the base constructor.
/// </summary>
public class GH_IFCAxis2Placement2D : GH_IFCPlacement, GH_IFCAxis2Placement
{
    public GH_IFCAxis2Placement2D()
      : base()
    {
    }
    internal GH_IFCAxis2Placement2D(IfcAxis2Placement2D placement)
      : base(placement)
    {
    }
    internal GH_IFCAxis2Placement2D(GH_IFCAxis2Placement2D other)
      : base((IfcAxis2Placement2D)other.Value)
    {
    }
    /// <summary>
    /// Returns null when Value is not an IfcAxis2Placement, for example on a default-constructed
    /// instance.
    /// </summary>
    public IfcAxis2Placement IfcAxis2Placement
    {
        get { return this.Value as IfcAxis2Placement; }
    }
}

/// <summary>
/// Same shape as the 2D wrapper but for linear placements; CastAs above does not create it, so it
/// is built only through its constructors.
/// </summary>
public class GH_IFCAxis2PlacementLinear : GH_IFCPlacement, GH_IFCAxis2Placement
{
    public GH_IFCAxis2PlacementLinear()
      : base()
    {
    }
    internal GH_IFCAxis2PlacementLinear(IfcAxis2PlacementLinear placement)
      : base(placement)
    {
    }
    internal GH_IFCAxis2PlacementLinear(GH_IFCAxis2PlacementLinear other)
      : base((IfcAxis2PlacementLinear)other.Value)
    {
    }
    public IfcAxis2Placement IfcAxis2Placement
    {
        get { return this.Value as IfcAxis2Placement; }
    }
}

/// <summary>
/// Generic wrapper for solid models, and the fallback that CastAs returns for solid types it has no
/// subclass for.
/// </summary>
public class GH_IFCSolidModel : GH_IFCGeometricRepresentationItem
{
    public GH_IFCSolidModel()
      : base()
    {
    }
    internal GH_IFCSolidModel(GH_IFCSolidModel other)
      : this((IfcSolidModel)other.Value)
    {
    }
    internal GH_IFCSolidModel(IfcSolidModel solid)
      : base(solid)
    {
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCSolidModel(this);
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCSolidModel(this);
    }
    public override string TypeDescription
    {
        // Labels the wrapper with the entity's STEP class name, falling back to "Solid" when no
        // entity is wrapped.
        get { return Value == null ? "Solid" : Value.StepClassName; }
    }
    public override string TypeName
    {
        get { return Value == null ? "Solid" : Value.StepClassName; }
    }
    /// <summary>
    /// Swept-area solids and manifold breps are passed on to their own CastAs for a further type
    /// test, while swept-disk solids map directly; e.g. an IfcExtrudedAreaSolid ends up as
    /// GH_IFCExtrudedAreaSolid through two dispatch steps.
    /// </summary>
    internal static GH_IFCSolidModel CastAs(IfcSolidModel solid)
    {
        if (solid is IfcSweptAreaSolid sweptAreaSolid)
            return GH_IFCSweptAreaSolid.CastAs(sweptAreaSolid);
        else if (solid is IfcSweptDiskSolid sweptDiskSolid)
            return new GH_IFCSweptDiskSolid(sweptDiskSolid);
        else if (solid is IfcManifoldSolidBrep manifoldSolidBrep)
            return GH_IFCManifoldSolidBrep.CastAs(manifoldSolidBrep);
        return new GH_IFCSolidModel(solid);
    }
}

public class GH_IFCManifoldSolidBrep : GH_IFCSolidModel
{
    public GH_IFCManifoldSolidBrep()
      : base()
    {
    }
    internal GH_IFCManifoldSolidBrep(IfcManifoldSolidBrep brep)
      : base(brep)
    {
    }
    internal GH_IFCManifoldSolidBrep(GH_IFCManifoldSolidBrep other)
      : base((IfcManifoldSolidBrep)other.Value)
    {
    }

    /// <summary>
    /// The validated flag is set before any generation, whether or not a branch below produces
    /// geometry.
    /// </summary>
    internal override void bake(MeshingParameters parameters, IfcProduct.GeometryCache cache)
    {
        this.mAreGeometriesValidated = true;
        IfcManifoldSolidBrep brep = this.Value as IfcManifoldSolidBrep;
        var options = new IfcRepresentationItem.GeometryGenerateOptions(brep.Database);
        // Enumerated geometry takes priority; the mesh fallbacks below run only when this returns
        // null, not when it returns an empty sequence.
        IEnumerable<GeometryBase> geometries = brep.EnumerateGeometry(options);
        if (geometries != null)
            processGeometry(geometries, parameters);
        else if (brep is IfcFacetedBrep facetedBrep)
            processGeometry(facetedBrep.Outer.CreateMesh(options));
        else if (brep is IfcAdvancedBrep advancedBrep)
            processGeometry(advancedBrep.CreateMesh(parameters));
    }

    /// <summary>
    /// Only faceted breps get a more specific wrapper; every other manifold brep keeps the general
    /// one.
    /// </summary>
    internal static GH_IFCManifoldSolidBrep CastAs(IfcManifoldSolidBrep brep)
    { 
        if (brep is IfcFacetedBrep facetedBrep)
            return new GH_IFCFacetedBrep(facetedBrep);
        return new GH_IFCManifoldSolidBrep(brep);
    }
}

public class GH_IFCFacetedBrep : GH_IFCManifoldSolidBrep
{
    public GH_IFCFacetedBrep()
      : base()
    {
    }
    internal GH_IFCFacetedBrep(IfcFacetedBrep brep)
      : base(brep)
    {
    }
    internal GH_IFCFacetedBrep(GH_IFCFacetedBrep other)
      : base((IfcManifoldSolidBrep)other.Value)
    {
    }
}

/// <summary>
/// Wraps tessellated face sets, supplying a mesh for preview and a short label for large sets.
/// </summary>
public class GH_IFCTessellatedFaceSet : GH_IFCGeometricRepresentationItem
{
    public GH_IFCTessellatedFaceSet()
      : base()
    {
    }
    internal GH_IFCTessellatedFaceSet(IfcTessellatedFaceSet faceSet)
      : base(faceSet)
    {
    }
    internal GH_IFCTessellatedFaceSet(GH_IFCTessellatedFaceSet other)
      : base((IfcTessellatedFaceSet)other.Value)
    {
    }
    internal override Mesh getMesh()
    {
        // Builds fresh generation options from the entity's database on each call and passes null
        // as the second argument of GetAdjustedMesh.
        return (this.Value as IfcTessellatedFaceSet).GetAdjustedMesh(new IfcRepresentationItem.GeometryGenerateOptions((this.Value.Database)), null);
    }
    /// <summary>
    /// Large sets are shown as a short "#id=" plus STEP class name label instead of the base text;
    /// e.g. a triangulated set with 21 triangles and StepId 45 gives "#45=" followed by its class
    /// name.
    /// </summary>
    public override string ToString()
    {
        IfcTriangulatedFaceSet triangulated = this.Value as IfcTriangulatedFaceSet;
        if (triangulated != null)
        {
            // In IFC each CoordIndex entry is one triangle, so this counts triangles and the
            // threshold is 20 triangles.
            int count = triangulated.CoordIndex.Count;
            if (count > 20)
                return "#" + this.Value.StepId.ToString() + "=" + this.Value.StepClassName;
        }
        if (this.Value is IfcPolygonalFaceSet polygonal)
        {
            if (polygonal.Faces.Count > 20)
                return "#" + this.Value.StepId.ToString() + "=" + this.Value.StepClassName;
        }
        return base.ToString();
    }
    /// <summary>
    /// Only polygonal face sets get a subclass here; triangulated sets keep the general wrapper and
    /// are told apart by type tests such as the one in ToString.
    /// </summary>
    internal static GH_IFCTessellatedFaceSet CastAs(IfcTessellatedFaceSet faceSet)
    {
        if (faceSet is IfcPolygonalFaceSet polygonal)
            return new GH_IFCPolygonalFaceSet(polygonal);
        return new GH_IFCTessellatedFaceSet(faceSet);
    }
    /// <summary>
    /// Unlike the manifold brep bake, both the enumerated geometries and the adjusted mesh are
    /// processed when both exist, rather than one being a fallback for the other.
    /// </summary>
    internal override void bake(MeshingParameters parameters, IfcProduct.GeometryCache cache)
    {
        this.mAreGeometriesValidated = true;
        IfcTessellatedFaceSet faceSet = this.Value as IfcTessellatedFaceSet;
        var options = new IfcRepresentationItem.GeometryGenerateOptions(faceSet.Database);
        IEnumerable<GeometryBase> geometries = faceSet.EnumerateGeometry(options);
        if (geometries != null)
            processGeometry(geometries, parameters);
        Mesh mesh = faceSet.GetAdjustedMesh(options, null);
        if (mesh != null)
            processGeometry(mesh);
    }
}

public class GH_IFCPolygonalFaceSet : GH_IFCTessellatedFaceSet
{
    public GH_IFCPolygonalFaceSet()
      : base()
    {
    }
    internal GH_IFCPolygonalFaceSet(IfcPolygonalFaceSet faceSet)
      : base(faceSet)
    {
    }
    internal GH_IFCPolygonalFaceSet(GH_IFCPolygonalFaceSet other)
      : base((IfcPolygonalFaceSet)other.Value)
    {
    }
}

public class GH_IFCSweptAreaSolid : GH_IFCSolidModel
{
    public GH_IFCSweptAreaSolid()
      : base()
    {
    }
    internal GH_IFCSweptAreaSolid(IfcSweptAreaSolid solid)
      : base(solid)
    {
    }
    internal GH_IFCSweptAreaSolid(GH_IFCSweptAreaSolid other)
      : base((IfcSolidModel)other.Value)
    {
    }
    /// <summary>
    /// Extruded area solids get their own wrapper; every other swept-area solid keeps this one.
    /// </summary>
    internal static GH_IFCSweptAreaSolid CastAs(IfcSweptAreaSolid solid)
    {
        if (solid is IfcExtrudedAreaSolid extrudedAreaSolid)
            return new GH_IFCExtrudedAreaSolid(extrudedAreaSolid);
        return new GH_IFCSweptAreaSolid(solid);
    }
}

public class GH_IFCCartesianPointList3D : GH_IFCGeometricRepresentationItem
{
    public GH_IFCCartesianPointList3D()
      : base()
    {
    }
    internal GH_IFCCartesianPointList3D(IfcCartesianPointList3D pointList)
      : base(pointList)
    {
    }
    internal GH_IFCCartesianPointList3D(GH_IFCCartesianPointList3D other)
      : base((IfcCartesianPointList3D)other.Value)
    {
    }
}

public class GH_IFCSweptDiskSolid : GH_IFCSolidModel
{
    public GH_IFCSweptDiskSolid()
      : base()
    {
    }
    internal GH_IFCSweptDiskSolid(IfcSweptDiskSolid solid)
      : base(solid)
    {
    }
    internal GH_IFCSweptDiskSolid(GH_IFCSweptDiskSolid other)
      : base((IfcSolidModel)other.Value)
    {
    }
}

/// <summary>
/// Reached from GH_IFCSolidModel.CastAs through GH_IFCSweptAreaSolid.CastAs.
/// </summary>
public class GH_IFCExtrudedAreaSolid : GH_IFCSweptAreaSolid
{
    public GH_IFCExtrudedAreaSolid()
      : base()
    {
    }
    internal GH_IFCExtrudedAreaSolid(IfcExtrudedAreaSolid solid)
      : base(solid)
    {
    }
    internal GH_IFCExtrudedAreaSolid(GH_IFCExtrudedAreaSolid other)
      : base((IfcSweptAreaSolid)other.Value)
    {
    }
}

/// <summary>
/// Wraps sectioned spines with duplication only, adding no casting or meshing of its own.
/// </summary>
public class GH_IFCSectionedSpine : GH_IFCGeometricRepresentationItem
{
    public GH_IFCSectionedSpine()
      : base()
    {
    }
    internal GH_IFCSectionedSpine(GH_IFCSectionedSpine other)
      : this((IfcSectionedSpine)other.Value)
    {
    }
    internal GH_IFCSectionedSpine(IfcSectionedSpine spine)
      : base(spine)
    {
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCSectionedSpine(this);
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCSectionedSpine(this);
    }
}

/// <summary>
/// Exposes the wrapped entity through the GH_IFCSurfaceOrFaceSurface interface, which yields null
/// when Value is not an IfcSurface.
/// </summary>
public class GH_IFCSurface : GH_IFCGeometricRepresentationItem, GH_IFCSurfaceOrFaceSurface
{
    IfcSurfaceOrFaceSurface GH_IFCSurfaceOrFaceSurface.IfcSurfaceOrFaceSurface { get { return Value as IfcSurface; } }
    public GH_IFCSurface()
      : base()
    {
    }
    internal GH_IFCSurface(GH_IFCSurface other)
      : this((IfcSurface)other.Value)
    {
    }
    internal GH_IFCSurface(IfcSurface surface)
      : base(surface)
    {
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCSurface(this);
    }
    /// <summary>
    /// Builds the Brep from options tied to the entity's own database on every call; nothing is
    /// cached here.
    /// </summary>
    internal override Brep getBrep()
    {
        IfcSurface surface = this.Value as IfcSurface;
        return surface.GetBrep(new IfcRepresentationItem.GeometryGenerateOptions(this.Value.Database));
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCSurface(this);
    }
    /// <summary>
    /// Sectioned surfaces get their own subclass; all other surfaces use this wrapper.
    /// </summary>
    internal static GH_IFCSurface CastAs(IfcSurface surface)
    {
        if (surface is IfcSectionedSurface sectionedSurface)
            return new GH_IFCSectionedSurface(sectionedSurface);
        else
            return new GH_IFCSurface(surface);
    }
}

public class GH_IFCSectionedSurface : GH_IFCSurface
{
    public GH_IFCSectionedSurface()
      : base()
    {
    }
    internal GH_IFCSectionedSurface(GH_IFCSectionedSurface other)
      : this((IfcSectionedSurface)other.Value)
    {
    }
    internal GH_IFCSectionedSurface(IfcSectionedSurface surface)
      : base(surface)
    {
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCSectionedSurface(this);
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCSectionedSurface(this);
    }
}

public class GH_IFCStyledItem : GH_IFCRepresentationItem // IfcStyledItem
{
    public GH_IFCStyledItem()
      : base()
    {
    }
    internal GH_IFCStyledItem(GH_IFCStyledItem other)
      : base((IfcStyledItem)other.Value)
    {
    }
    internal GH_IFCStyledItem(IfcStyledItem styledItem)
      : base(styledItem)
    {
    }
}

public class GH_IFCTopologicalRepresentationItem : GH_IFCRepresentationItem
{
    public GH_IFCTopologicalRepresentationItem()
      : base()
    {
    }
    internal GH_IFCTopologicalRepresentationItem(IfcTopologicalRepresentationItem item)
      : base(item)
    {
    }
    internal GH_IFCTopologicalRepresentationItem(GH_IFCTopologicalRepresentationItem other)
      : base((IfcTopologicalRepresentationItem)other.Value)
    {
    }
}

/// <summary>
/// Wraps a vertex and casts it to a point scaled into document units.
/// </summary>
public class GH_IFCVertex : GH_IFCTopologicalRepresentationItem
{
    public GH_IFCVertex()
      : base()
    {
    }
    internal GH_IFCVertex(GH_IFCVertex other)
      : base((IfcTopologicalRepresentationItem)other.Value)
    {
    }
    internal GH_IFCVertex(IfcVertexPoint vertex)
      : base(vertex)
    {
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCVertex(this);
    }
    public override bool CastFrom(object source)
    {
        return false;
    }
    /// <summary>
    /// The point is computed before the target type is checked, and there is no validity test:
    /// asking for object or IGH_Goo returns a GH_Point, asking for Point3d returns the raw point,
    /// and any other type fails.
    /// </summary>
    public override bool CastTo<T>(out T target)
    {
        IfcVertex vertex = this.Value as IfcVertex;
        // The location is multiplied by both the database's ScaleSI and GGRhino.mScaleToCAD; e.g.
        // with ScaleSI 0.001 and mScaleToCAD 1000 a coordinate of 2500 stays 2500.
        Point3d point = vertex.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD * vertex.Location;
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_point))
        {
            target = (T)(object)new GH_Point(point);
            return true;
        }
        else if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
        {
            target = (T)(object)point;
            return true;
        }
        target = default;
        return false;
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCVertex(this);
    }
}

/// <summary>
/// Edge curves and faces below only duplicate and refuse CastFrom; they add no casts to Rhino
/// types.
/// </summary>
public class GH_IFCEdgeCurve : GH_IFCTopologicalRepresentationItem
{
    public GH_IFCEdgeCurve()
      : base()
    {
    }
    internal GH_IFCEdgeCurve(GH_IFCEdgeCurve other)
      : base((IfcTopologicalRepresentationItem)other.Value)
    {
    }
    internal GH_IFCEdgeCurve(IfcEdgeCurve edgeCurve)
      : base(edgeCurve)
    {
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCEdgeCurve(this);
    }
    public override bool CastFrom(object source)
    {
        return false;
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCEdgeCurve(this);
    }
}

public class GH_IFCFace : GH_IFCTopologicalRepresentationItem
{
    public GH_IFCFace()
      : base()
    {
    }
    internal GH_IFCFace(GH_IFCFace other)
      : base((IfcTopologicalRepresentationItem)other.Value)
    {
    }
    internal GH_IFCFace(IfcFace face)
      : base(face)
    {
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCFace(this);
    }
    public override bool CastFrom(object source)
    {
        return false;
    }
    public override IGH_Goo Duplicate()
    {
        return new GH_IFCFace(this);
    }
}

public class GH_IFCMappedItem : GH_IFCRepresentationItem
{
    public GH_IFCMappedItem()
    {
    }
    internal GH_IFCMappedItem(GH_IFCMappedItem other)
      : base((IfcMappedItem)other.Value)
    {
    }
    internal GH_IFCMappedItem(IfcMappedItem mappedItem)
      : base(mappedItem)
    {
    }
    /// <summary>
    /// A mapped item asks its entity for its own bounding box, passing false and 0.001; any other
    /// Value falls back to the base calculation.
    /// </summary>
    protected override BoundingBox calcBoundingBox()
    {
        if (this.Value is IfcMappedItem mappedItem)
            return mappedItem.GetBoundingBox(false, 0.001);
        return base.calcBoundingBox();
    }
}

/// <summary>
/// Wraps a representation map, which is not a representation item, and exposes it as a product
/// representation select.
/// </summary>
public class GH_IFCRepresentationMap : GH_IFCGEntity, GH_IFCProductRepresentationSelect
{
    public GH_IFCRepresentationMap()
      : base()
    {
    }
    internal GH_IFCRepresentationMap(IfcRepresentationMap representationMap)
      : base(representationMap)
    {
    }
    internal GH_IFCRepresentationMap(GH_IFCRepresentationMap other)
      : base(other.Value)
    {
    }

    /// <summary>
    /// Generates the map's geometry (scaled to the document as it is processed) with coarse,
    /// minimal meshing for preview.
    /// </summary>
    internal virtual void calculateGeometry()
    {
        IfcRepresentationMap representationMap = this.Value as IfcRepresentationMap;
        // Fetches all geometries of the map at once, passing null as the second argument, and
        // hands the whole list to processGeometry.
        List<GeometryBase> geometries = representationMap.GetGeometries(new IfcRepresentationItem.GeometryGenerateOptions(representationMap.Database), null);
        processGeometry(geometries, MeshingParameters.Minimal);
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
        return new GH_IFCRepresentationMap(this);
    }
    public IfcProductRepresentationSelect IfcProductRepresentationSelect
    {
        // Returns null when Value does not implement IfcProductRepresentationSelect.
        get { return Value as IfcProductRepresentationSelect; }
    }
}
