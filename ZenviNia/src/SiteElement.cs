/*
 * Holds one parsed site's name, description, surfaces, polyline collections and annotations, and
 * turns them into a single IFC product. Parse fills the lists from child nodes. CreateProduct then
 * puts the surfaces into a Body representation and the pipe runs into an Axis representation, with
 * one shape aspect per run. It places the product relative to the given site and picks the IFC
 * entity from the database release.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using System.Threading.Tasks;
using Rhino.Geometry;
using ZenviNia.Ifc;

internal class SiteElement : LandXmlBase
{
  public override string Prefix { get { return SiteElementTag; } }
  internal string Name = "";
  internal string Description = "";
  List<SurfaceData> mSurfaces = new List<SurfaceData>();
  List<PolylineCollection> mPolylineCollections = new List<PolylineCollection>();
  internal List<PropertySetNode> Annotations = new List<PropertySetNode>();

  internal SiteElement() { }

  /// <summary>
  /// Runs concurrently with other sites' parses and writes only this instance's fields; missing
  /// attributes keep the empty strings and other child kinds are ignored.
  /// </summary>
  internal void Parse(XmlNode n, ParallelOptions parallelOptions)
  {
    XmlAttribute a = n.Attributes[StringTable.DecodeString(31174)];
    if (a != null)
      Name = a.Value;
    a = n.Attributes[StringTable.DecodeString(31179)];
    if (a != null)
      Description = a.Value;

    for (int i = 0; i < n.ChildNodes.Count; i++)
    {
      XmlNode xn = n.ChildNodes[i];
      if (string.Compare(xn.Name, SurfaceData.TagText, true) == 0)
        mSurfaces.Add(SurfaceData.Parse(xn, parallelOptions));
      else if (string.Compare(xn.Name, PolylineCollection.PolylineCollectionTypeKey, true) == 0)
        mPolylineCollections.Add(PolylineCollection.Parse(xn, parallelOptions));
      else if (string.Compare(xn.Name, PropertySetNode.TagText, true) == 0)
        Annotations.Add(PropertySetNode.Parse(xn));
    }
  }
  internal IfcProduct CreateProduct(IfcProduct factorySite, Vector3d off, ClassificationResolver cfg)
  {
    DatabaseIfc db = factorySite.Database;
    List<IfcShapeModel> representations = new List<IfcShapeModel>();
    if (mSurfaces.Count > 0)
    {
      List<IfcGeometricRepresentationItem> surfaceItems = new List<IfcGeometricRepresentationItem>(mSurfaces.Count);
      foreach (SurfaceData surface in mSurfaces)
        surfaceItems.Add(surface.ToIfcGeometry(db, off));
      if (surfaceItems.Count > 0)
        representations.Add(new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Body), surfaceItems));
    }
    List<IfcShapeAspect> aspects = new List<IfcShapeAspect>();
    if (mPolylineCollections.Count > 0)
    {
      IfcGeometricRepresentationSubContext axisContext = db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis);
      List<IfcGeometricRepresentationItem> axisItems = new List<IfcGeometricRepresentationItem>(mSurfaces.Count);
      foreach (PolylineCollection collection in mPolylineCollections)
      {
        // Each run that yields an item appears twice: in the shared Axis representation and in its
        // own named aspect, classified by cfg's primary lookup when found; null items are skipped.
        foreach (PipeRunCollection runs in collection.elements)
        {
          foreach (PipeRun run in runs.PipeRuns)
          {
            IfcGeometricRepresentationItem item = run.ToRepresentationItem(db);
            if (item != null)
            {
              axisItems.Add(item);
              IfcShapeAspect aspect = new IfcShapeAspect(new IfcShapeRepresentation(axisContext, item)) { Name = run.RunName, Description = run.RunCode };
              IfcClassificationReference reference = cfg.FindPrimaryReference(run.PropertySets);
              if (reference != null)
                reference.Relate(aspect);
              aspects.Add(aspect);
            }
          }
        }
      }
      if (axisItems.Count > 0)
        representations.Add(new IfcShapeRepresentation(axisContext, axisItems));
    }
    IfcProductDefinitionShape shape = null;
    // Aspects can only link once a shape exists; any aspect implies an axis item, so
    // representations is non-empty then. With no geometry, the product gets a null shape.
    if (representations.Count > 0)
    {
      shape = new IfcProductDefinitionShape(representations);
      foreach (IfcShapeAspect aspect in aspects)
        aspect.PartOfProductDefinitionShape = shape;
    }
    IfcLocalPlacement placement = new IfcLocalPlacement(factorySite.ObjectPlacement, db.Factory.XYPlanePlacement);
    IfcProduct product = null;
    // Releases after IFC2x3 get a TERRAIN IfcGeographicElement; for IFC2x3 a spatial host gets a
    // nested IfcSite, a host IfcSite is marked COMPLEX, and any other host gets a proxy.
    if (db.Release > ReleaseVersion.IFC2x3)
      product = new IfcGeographicElement(factorySite, placement, shape) { PredefinedType = IfcGeographicElementTypeEnum.TERRAIN };
    else
    {
      IfcSpatialStructureElement spatialElement = factorySite as IfcSpatialStructureElement;
      if (spatialElement != null)
      {
        product = new IfcSite(spatialElement, Name, placement, shape);
        IfcSite hostSite = factorySite as IfcSite;
        if (hostSite != null)
          hostSite.CompositionType = IfcElementCompositionEnum.COMPLEX;
      }
      else
        product = new IfcBuildingElementProxy(factorySite, placement, shape);
    }
    // Name and Description are set again, so every branch ends with the parsed values; the
    // secondary classification comes from the annotations.
    product.Name = Name;
    product.Description = Description;
    IfcClassificationReference classification = cfg.FindSecondaryReference(Annotations);
    if (classification != null)
      classification.Associate(product);
    return product;
  }
  internal static string SiteElementTag = StringTable.DecodeString(31012);
}
