/*
 * Sorts IFC products into buckets defined by a list of DispatchDefinition filters, walking down
 * through spatial containment, decomposition and nesting. DispatchObjects creates one list per
 * filter and shares one geometry-generation options object and one geometry cache with every
 * recursive call of dispatchObj. For each accepted product, dispatchObj may first break the
 * element into parts or cut its single representation item against the filter geometry,
 * duplicating the element for each piece. It then tests reference points against the filters in
 * list order and files the product under the first filter that accepts it, or under
 * UnmatchedProducts. Filed products carry their decomposed and nested element children into the
 * same list through dispatchProduct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Rhino.Runtime;
using ZenviNia.Geometry;
using ZenviNia.Ifc.Utilities.Dispatch;

namespace ZenviNia.Ifc.Utilities
{
    /// <summary>
    /// Holds the tolerance, flags and delegates that dispatchObj reads while it recurses. A
    /// dispatch changes instance state: it fills UnmatchedProducts and temporarily clears
    /// DelegateEvaluateIsElementToSplit while split pieces are being placed.
    /// </summary>
    public class DispatchManager
    {
        /// <summary>
        /// Manager tolerance. It serves as the sliver threshold when slab profiles are split, the
        /// degenerate-piece threshold after Boolean and mesh splits, the overlap tolerance for most
        /// filter tests and the curve conversion tolerance. Brep construction and splitting use the
        /// database tolerance instead.
        /// </summary>
        internal double tolerance;
        /// <summary>
        /// Passed to GetBoundingBox whenever a product's reference points come from its bounding
        /// box.
        /// </summary>
        internal bool useAccurateBoundingBox = false;
        /// <summary>
        /// Receives every product that no filter accepts. DispatchObjects appends this same list
        /// object as the last result entry. The list is never cleared here, so repeated calls on
        /// one instance keep adding to it, and every result returned by this instance shares it.
        /// </summary>
        internal List<IfcProduct> UnmatchedProducts = new List<IfcProduct>();
        /// <summary>
        /// When false, an IfcSpace is not placed itself. It goes down the non-element branch like
        /// any other spatial object.
        /// </summary>
        public bool DispatchSpaces = true;
        /// <summary>
        /// When false, no element is broken down into the parts of its shape.
        /// </summary>
        public bool BreakDownAggregatedElements = false;
        /// <summary>
        /// Returning true for an element lets dispatchObj cut the element's single representation
        /// item at the filter boundaries, or at additionalPlanes, and place each piece as its own
        /// element. A null delegate disables both kinds of splitting.
        /// </summary>
        public Func<IfcElement, bool> DelegateEvaluateIsElementToSplit;
        /// <summary>
        /// When null and BreakDownAggregatedElements is set, every element with a representation
        /// is offered to breakDownElement. A non-null delegate restricts breakdown to elements it
        /// accepts.
        /// </summary>
        public Func<IfcElement, bool> DelegateEvaluateIsElementToBreakDown;
        /// <summary>
        /// Delegate that allows programmer to decide whether the aggregated and nested sub elements of an element are dispatched individually rather than together with the element
        /// </summary>
        public Func<IfcElement, bool> DelegateEvaluateDispatchAggregatedSubElements;
        /// <summary>
        /// Delegate that allows programmer to decide whether for a product its associated point will be the centre of its boundingbox
        /// </summary>
        public Func<IfcProduct, bool> DelegateEvaluateIsProductByBoundingBoxCentre;

        /// <summary>
        /// Delegate that allows programmer to decide whether for a product its associated point will be the bottom midpoint in Z of its bounding box
        /// </summary>
        public Func<IfcProduct, bool> DelegateEvaluateBoundingBoxBottomMid;

        /// <summary>
        /// tol becomes the manager tolerance. Each database also supplies its own distance
        /// tolerance for Brep work.
        /// </summary>
        public DispatchManager(double tol)
        {
            tolerance = tol;
        }
        /// <summary>
        /// Preferred Overload of DispatchByFilter. Sieves an IfcObjectDefinition into the provided filters, returns a top level list for accepted filters with last entry in the list of all elements the filter could not be delegated to.
        /// </summary>
        /// <param name="obj">IfcObjectDefinition (IfcProduct or Ifc Group) or IfcProject</param>
        /// <param name="dispatchers">List of DispatchDefinition's which dispatch a building element if its reference point or bounding box lies completely within the filter</param>
        /// <returns>True list has an entry for every dispatcher in order followed by last list of elements not rejected by any filter</returns>
        public List<List<IfcProduct>> DispatchByFilter(IfcObjectDefinition obj, List<DispatchDefinition> dispatchers)
        {
            // The validator check runs before any dispatch work. Any result other than VALID
            // throws, with the validator's message appended.
            string errMsg = ""; if (FileValidator.Validator.Validate(ref errMsg) != FileValidator.VALIDATE.VALID) throw new Exception("DatchManager.DispatchByFilter: invalid IfcObjectDefinition, " + errMsg);

            // The public entry passes no additional planes, so the plane-splitting step in
            // dispatchObj does nothing for calls that start here.
            return DispatchObject(obj, dispatchers, new List<Plane>());
        }
        /// <summary>
        /// Several roots are dispatched into one shared set of lists, so their results are merged
        /// per filter.
        /// </summary>
        public List<List<IfcProduct>> DispatchByFilter(IEnumerable<IfcObjectDefinition> objects, List<DispatchDefinition> dispatchers)
        {
            string dbError = ""; if (FileValidator.Validator.Validate(ref dbError) != FileValidator.VALIDATE.VALID) throw new Exception("DispatchManager.DispatchByFilter: invalid IEnumerable<IfcObjectDefinition>, " + dbError);
            return DispatchObjects(objects, dispatchers, new List<Plane>());
        }
        /// <summary>
        /// Wraps a single root so that both paths share DispatchObjects.
        /// </summary>
        internal List<List<IfcProduct>> DispatchObject(IfcObjectDefinition obj, List<DispatchDefinition> dispatchers, List<Plane> additionalPlanes)
        {
            return DispatchObjects(new List<IfcObjectDefinition>() { obj }, dispatchers, additionalPlanes);
        }
        /// <summary>
        /// Builds the result lists, runs the recursion for each root and returns one list per
        /// dispatcher, in dispatcher order, followed by the unmatched list.
        /// </summary>
        internal List<List<IfcProduct>> DispatchObjects(IEnumerable<IfcObjectDefinition> objects, List<DispatchDefinition> dispatchers, List<Plane> additionalPlanes)
        {
            // Empty input returns an empty list, without the trailing unmatched entry. The usual
            // count of dispatchers plus one does not hold in that case.
            if (objects.Count() == 0)
                return new List<List<IfcProduct>>();
            // Options are tied to the first object's database. Every object, and every piece
            // created while splitting, is generated with them.
            IfcRepresentationItem.GeometryGenerateOptions gg = new IfcRepresentationItem.GeometryGenerateOptions(objects.First().Database);
            // One cache shared by the whole recursion, including the recursive calls made for
            // split pieces.
            IfcProduct.GeometryCache geomCache = new IfcProduct.GeometryCache();
            // Pairs each filter with its bucket. The list order is the priority order, because
            // dispatchObj stops at the first filter that accepts a product.
            List<Tuple<DispatchDefinition, List<IfcProduct>>> productLists = new List<Tuple<DispatchDefinition, List<IfcProduct>>>();
            foreach (DispatchDefinition dd in dispatchers)
                productLists.Add(new Tuple<DispatchDefinition, List<IfcProduct>>(dd, new List<IfcProduct>()));
            foreach (IfcObjectDefinition obj in objects)
                dispatchObj(obj, productLists, additionalPlanes, gg, geomCache);
            List<List<IfcProduct>> ret = productLists.ConvertAll(x => x.Item2);
            // With three dispatchers the result has four lists, and index 3 is UnmatchedProducts.
            ret.Add(UnmatchedProducts); //left overs
            return ret;
        }
        /// <summary>
        /// Recursive core. Accepted products, meaning elements and, when enabled, spaces, are
        /// broken down, split or placed. Spatial elements that are not accepted hand on their
        /// contained elements. Decomposed or nested children are then sieved against the same
        /// buckets, unless an earlier step returned.
        /// </summary>
        private void dispatchObj(IfcObjectDefinition obj, List<Tuple<DispatchDefinition, List<IfcProduct>>> productLists, List<Plane> additionalPlanes, IfcRepresentationItem.GeometryGenerateOptions gg, IfcProduct.GeometryCache gc)
        {
            DatabaseIfc db = obj.Database;
            // tol is the manager tolerance and distTol is the database tolerance. The two are kept
            // apart on purpose, as the comment on the tolerance field describes.
            double tol = tolerance, distTol = db.Tolerance;
            IfcRepresentationItem.ConvertCurveOptions curveOpts = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, db.ToleranceAngleRadians);
            List<IfcObjectDefinition> elementsToSieve = new List<IfcObjectDefinition>();
            // An element sieves only its element children. Any other object, such as a project,
            // site, storey or group, sieves every decomposed or nested object.
            IfcElement el = obj as IfcElement;
            if (el != null)
            {
                elementsToSieve.AddRange(obj.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcElement>());
                elementsToSieve.AddRange(obj.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcElement>());
            }
            else
            {
                elementsToSieve.AddRange(obj.IsDecomposedBy.SelectMany(x => x.RelatedObjects));
                elementsToSieve.AddRange(obj.IsNestedBy.SelectMany(x => x.RelatedObjects));
            }
            bool acceptedElement = false;
            IfcProduct prod = obj as IfcProduct;
            // Only elements, and spaces when DispatchSpaces is set, reach the placement logic.
            // Everything else falls to the spatial-element branch further down.
            if (el != null || (DispatchSpaces && prod is IfcSpace))
                acceptedElement = true;
            if (acceptedElement)
            {
                if (el != null)
                    elementsToSieve.AddRange(el.HasOpenings.Select(x => x.RelatedOpeningElement).OfType<IfcEarthworksCut>());
                // A product without a representation skips breakdown and splitting. It can still
                // be placed through the bounding-box centre or bottom-mid delegates, and otherwise
                // it ends up unmatched.
                if (prod.Representation != null)
                {
                    // Duplicates made for pieces copy neither common property sets nor
                    // presentation styling. Styling is added back explicitly where pieces are
                    // created.
                    DuplicateOptions dupOpts = new DuplicateOptions(distTol) { CommonPropertySets = false, DuplicatePresentationStyling = false };
                    if (el != null)
                    {
                        // A null breakdown delegate means every element qualifies once
                        // BreakDownAggregatedElements is on.
                        bool breakdown = BreakDownAggregatedElements && (DelegateEvaluateIsElementToBreakDown == null || DelegateEvaluateIsElementToBreakDown(el));
                        if (breakdown)
                        {
                            List<IfcElement> elements = el.breakDownElement(dupOpts);
                            // Each part is dispatched on its own. The return skips placing the
                            // parent and sieving its children in this call. A null or empty result
                            // falls through to the normal handling.
                            if (elements != null && elements.Count > 0)
                            {
                                foreach (IfcElement e in elements)
                                    dispatchObj(e, productLists, additionalPlanes, gg, gc);
                                return;
                            }
                        }
                    }
                    if (el != null && DelegateEvaluateIsElementToSplit != null && DelegateEvaluateIsElementToSplit(el))
                    {
                        IfcShapeRepresentation rep = el.Representation.SelectPrimaryRepresentation() as IfcShapeRepresentation;
                        // Only representations with exactly one item are split. Any other count
                        // goes straight to placement.
                        if (rep.Items.Count == 1)
                        {
                            IfcRepresentationItem item = rep.Items.First();
                            // Slabs, and coverings whose own or whose type's predefined type is
                            // CEILING, take the profile-splitting path first.
                            bool ceiling = (el is IfcSlab);
                            if (!ceiling)
                            {
                                IfcCovering clng = el as IfcCovering;
                                if (clng != null)
                                {
                                    if (clng.PredefinedType == IfcCoveringTypeEnum.CEILING)
                                        ceiling = true;
                                    else
                                    {
                                        IfcCoveringType covType = clng.RelatingType() as IfcCoveringType;
                                        if (covType != null && covType.PredefinedType == IfcCoveringTypeEnum.CEILING)
                                            ceiling = true;
                                    }
                                }
                            }
                            List<IfcGeometricRepresentationItem> splitItems = new List<IfcGeometricRepresentationItem>();
                            IfcStyledItem styleItem = item.StyledByItem;
                            // The element's placement plane. worldXYtoPlane is used later to bring
                            // opening bounding boxes into the element's local frame, where the
                            // pieces are measured.
                            Plane elevationPlane = el.ObjectPlacement.PlacementPlane();
                            Transform worldXYtoPlane = Transform.ChangeBasis(Plane.WorldXY, elevationPlane);
                            // Set as soon as any profile split yields more than one piece. It then
                            // suppresses the general solid split below, even if every piece of
                            // that split was later discarded as a sliver.
                            bool splitByAdditionalPlane = false;
                            if (ceiling)
                            {
                                IfcExtrudedAreaSolid slabExtrusion = item as IfcExtrudedAreaSolid;
                                if (slabExtrusion != null)
                                {
                                    Plane slabPlane = slabExtrusion.getPlane();
                                    Vector3d dir = elevationPlane.Normal;
                                    // The profile path applies only when the placement normal, the
                                    // extrusion position normal and the extrusion direction are
                                    // all parallel or anti-parallel to Z. IsParallelTo returns a
                                    // nonzero value in both of those cases.
                                    if (dir.IsParallelTo(Vector3d.ZAxis) != 0)
                                    {
                                        dir = slabPlane.Normal;
                                        if (dir.IsParallelTo(Vector3d.ZAxis) != 0)
                                        {
                                            dir = slabExtrusion.ExtrudedDirection.Vector3d;
                                            if (dir.IsParallelTo(Vector3d.ZAxis) != 0)
                                            {
                                                // Boundary curves of the swept profile, in the
                                                // extrusion's own frame.
                                                List<Curve> boundary = slabExtrusion.SweptArea.GetCurves(gg, gc);
                                                Vector3d move = slabExtrusion.ExtrudedDirection.Vector3d * slabExtrusion.Depth;
                                                // For an upward extrusion the frame moves to the top
                                                // face. For example, direction (0,0,1) with depth
                                                // 0.2 lifts the origin by 0.2 when 0.2 exceeds tol.
                                                // Downward extrusions keep the position plane.
                                                if (move.Z > tol)//change slabPlane to top of slab
                                                    slabPlane = new Plane(slabPlane.Origin + move, slabPlane.XAxis, slabPlane.YAxis);
                                                // Opposite mappings between the profile frame and
                                                // the frame the filters use, composed through the
                                                // slab plane and the element placement.
                                                Transform planeToSlabPlane = Transform.ChangeBasis(Plane.WorldXY, slabPlane) * Transform.ChangeBasis(Plane.WorldXY, elevationPlane);
                                                Transform slabPlaneToPlane = Transform.ChangeBasis(elevationPlane, Plane.WorldXY) * Transform.ChangeBasis(slabPlane, Plane.WorldXY);
                                                // Box of the profile in filter coordinates. It is
                                                // used only to pick the filters that overlap the
                                                // profile.
                                                BoundingBox bbb = BoundingBox.Empty;
                                                foreach(Curve bCrv in boundary)
                                                {
                                                    Curve crv = bCrv.DuplicateCurve();
                                                    crv.Transform(slabPlaneToPlane);
                                                    bbb.Union(crv.GetBoundingBox(true));
                                                }
                                                // The planar faces of the profile are the starting
                                                // set of splitters. origSplit records the starting
                                                // count, so that later growth can signal a real
                                                // split.
                                                List<Brep> splittingBreps = Brep.CreatePlanarBreps(boundary, distTol).ToList();
                                                int origSplit = splittingBreps.Count;
                                                foreach (DispatchDefinition dd in productLists.Select(x => x.Item1))
                                                {
                                                    // A filter contributes only if its box overlaps the
                                                    // profile box and it does not exclude this element.
                                                    if(!dd.IsDisjoint(bbb, tol))
                                                    {
                                                        if (dd.DelegateIsExcludedElement == null || el == null || !dd.DelegateIsExcludedElement(el))
                                                        {
                                                            foreach(Brep brp in dd.GetBreps(bbb))
                                                            {
                                                                // The filter's Brep is duplicated before it is
                                                                // transformed, so the filter's own geometry is left
                                                                // unchanged.
                                                                Brep move2 = brp.DuplicateBrep();
                                                                move2.Transform(planeToSlabPlane);
                                                                List<Brep> newSplitters = new List<Brep>();
                                                                foreach (Brep splitter in splittingBreps)
                                                                {
                                                                    // Area before the split, used for the relative
                                                                    // sliver test below.
                                                                    double area = splitter.GetArea();
                                                                    List<Brep> splits = new List<Brep>();

                                                                    Brep[] splitResult = splitter.Split(move2, distTol);
                                                                    if(splitResult != null && splitResult.Length > 1)
                                                                    {
                                                                        splitByAdditionalPlane = true;
                                                                        foreach (Brep part in splitResult)
                                                                        {
                                                                            BoundingBox diagBB = part.GetBoundingBox(true);
                                                                            Vector3d diag = diagBB.Diagonal;
                                                                            // A piece survives only if its box spans at least
                                                                            // tol in X and in Y and it keeps at least 1% of the
                                                                            // parent's area. For example, a 0.15 m² piece of a
                                                                            // 20 m² face has a ratio of 0.0075 and is dropped.
                                                                            if (diag.X >= tol && diag.Y >= tol && part.GetArea() / area >= 0.01)
                                                                                splits.Add(part);
                                                                        }
                                                                    }
                                                                    // If at most one piece survives, the original
                                                                    // splitter is kept whole, so a filter that only
                                                                    // grazes a face does not replace it.
                                                                    if(splits.Count <= 1)
                                                                        newSplitters.Add(splitter);
                                                                    else
                                                                        newSplitters.AddRange(splits);
                                                                }
                                                                // Later filter Breps split the pieces made by
                                                                // earlier ones, so the pieces multiply across
                                                                // filters.
                                                                splittingBreps = newSplitters;
                                                            }
                                                        }
                                                    }
                                                }
                                                // Runs only when the count grew, that is, when at
                                                // least one real split happened. The first piece
                                                // replaces the profile of the existing extrusion in
                                                // place.
                                                if (splittingBreps.Count > origSplit)
                                                {
                                                    Plane fuckit = Plane.Unset;
                                                    Brep brep = splittingBreps[0];

                                                    // The new profile is built with Z as its normal. The
                                                    // plane returned through the out parameter is not
                                                    // used.
                                                    slabExtrusion.SweptArea = IfcArbitraryClosedProfileDef.create(db, "", brep, curveOpts, Vector3d.ZAxis, new List<int>(), out fuckit);
                                                    BoundingBox test = brep.GetBoundingBox(false);
                                                    
                                                    splitItems.Add(slabExtrusion);
                                                    foreach (Brep split in splittingBreps.Skip(1))
                                                    {
                                                        IfcProfileDef profile = IfcArbitraryClosedProfileDef.create(db, "", split, curveOpts, Vector3d.ZAxis, new List<int>(), out fuckit);
                                                        // Each further piece starts as a duplicate of the
                                                        // reshaped extrusion, so it keeps the depth,
                                                        // position and direction, and only its profile is
                                                        // replaced.
                                                        IfcExtrudedAreaSolid extrusion = new IfcExtrudedAreaSolid(db, slabExtrusion, dupOpts);
                                                        if (styleItem != null)
                                                            new IfcStyledItem(extrusion, styleItem.Styles); ;
                                                        extrusion.SweptArea = profile;
                                                        splitItems.Add(extrusion);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // General splitting runs only when the profile path produced nothing.
                            if (!splitByAdditionalPlane && splitItems.Count == 0)
                            {
                                IfcExtrudedAreaSolid extrusion = item as IfcExtrudedAreaSolid;

                                if (extrusion != null)
                                {
                                    // The item box is taken in local coordinates and moved by the
                                    // placement into filter coordinates. tToLocal brings filter
                                    // Breps the other way, into the frame the solid is in.
                                    BoundingBox extrBB = item.GetBoundingBox(true);
                                    Transform tToLocal = Transform.ChangeBasis(Plane.WorldXY, el.ObjectPlacement.PlacementPlane());
                                    extrBB.Transform(el.ObjectPlacement.Transform());
                                    Brep solid = extrusion.getBrep(gg, gc);
                                    if (solid != null)
                                    {
                                        List<Brep> bbs = new List<Brep>();
                                        foreach (DispatchDefinition dd in productLists.Select(x => x.Item1))
                                        {
                                            if (!dd.IsDisjoint(extrBB, tol))
                                            {
                                                if (dd.DelegateIsExcludedElement == null || el == null || !dd.DelegateIsExcludedElement(el))
                                                {
                                                    foreach(Brep b in dd.GetBreps(extrBB))
                                                    {
                                                        Brep b2 = b.DuplicateBrep();
                                                        b2.Transform(tToLocal);
                                                        bbs.Add(b2);
                                                    }
                                                }                                            
                                            }
                                        }
                                        if (bbs.Count > 0)
                                        {
                                            // The solid is split by all collected filter Breps in
                                            // one Boolean split. A null or empty result leaves
                                            // splitItems empty, and the element is placed whole.
                                            Brep[] bbpieces = splitBrep(solid, bbs, distTol);
                                            if (bbpieces != null && bbpieces.Length > 0)
                                            {
                                                IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(distTol, db);
                                                // Lets converted pieces come back as extrusions
                                                // where the geometry allows it.
                                                opts.DetectExtrusions = true;
                                                foreach (Brep b in bbpieces)
                                                {
                                                    if (b == null)
                                                        continue;
                                                    Brep b2 = b;
                                                    BoundingBox bBB1 = b2.GetBoundingBox(true);
                                                    Vector3d vecbBB = bBB1.Diagonal;
                                                    if (Math.Abs(vecbBB.X) < tolerance || Math.Abs(vecbBB.Y) < tolerance || Math.Abs(vecbBB.Z) < tolerance) //Rhino boolean sometimes adds degenerated brep
                                                        continue;
                                                    // Open pieces are capped with five times the
                                                    // tolerance. If capping fails, the whole split is
                                                    // abandoned: splitItems is cleared and the element
                                                    // is placed unsplit.
                                                    if (!b2.IsSolid)
                                                    {
                                                        Brep capped = b2.CapPlanarHoles(tolerance * 5);
                                                        if (capped == null)
                                                        {
                                                            splitItems.Clear();
                                                            break;
                                                        }
                                                        else
                                                            b2 = capped;
                                                    }
                                                    // A conversion failure likewise clears the pieces,
                                                    // so only a complete set of pieces is ever used.
                                                    IfcGeometricRepresentationItem bi = IfcSolidModel.ConvertBrepCore(db, b2, opts, false, Guid.Empty, new List<int>(), null);
                                                    if (bi == null)
                                                    { splitItems.Clear(); break; }
                                                    splitItems.Add(bi);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    IfcFacetedBrep faceBrep = item as IfcFacetedBrep;
                                    if (faceBrep != null)
                                    {
                                        IfcTriangulatedFaceSet tfs = null;
                                        // When isSingleFaceOuter holds, the faceted Brep is
                                        // replaced locally by a triangulated face set. The mesh
                                        // path below then handles it, and the representation
                                        // itself is left unchanged.
                                        if (faceBrep.isSingleFaceOuter())
                                            tfs = IfcRepresentationItem.CreateTessellatedFaceSet(db, faceBrep.Outer.CfsFaces, IfcLogicalEnum.TRUE, tol) as IfcTriangulatedFaceSet;
                                        if (tfs != null)
                                            item = tfs;
                                        else
                                        {
                                            BoundingBox extrBB = item.GetBoundingBox(true);
                                            Transform tToLocal = Transform.ChangeBasis(Plane.WorldXY, el.ObjectPlacement.PlacementPlane());
                                            extrBB.Transform(el.ObjectPlacement.Transform());
                                            // Same filter collection and Boolean split as the
                                            // extrusion path, applied to the faceted Brep's solid.
                                            Brep solid = faceBrep.getBrep(gg, gc);
                                            if (solid != null)
                                            {
                                                List<Brep> bbs = new List<Brep>();
                                                List<DispatchDefinition> userDispatch = new List<DispatchDefinition>();
                                                foreach (DispatchDefinition dd in productLists.Select(x => x.Item1))
                                                {
                                                    if (!dd.IsDisjoint(extrBB, tol))
                                                    {
                                                        if (dd.DelegateIsExcludedElement == null || el == null || !dd.DelegateIsExcludedElement(el))
                                                        {
                                                            userDispatch.Add(dd);
                                                            foreach (Brep b in dd.GetBreps(extrBB))
                                                            {
                                                                Brep b2 = b.DuplicateBrep();
                                                                b2.Transform(tToLocal);
                                                                bbs.Add(b2);
                                                            }
                                                        }
                                                    }
                                                }
                                                if (bbs.Count > 0)
                                                {
                                                    Brep[] bbpieces = splitBrep(solid, bbs, distTol);
                                                    if (bbpieces != null && bbpieces.Length > 0)
                                                    {
                                                        IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(distTol, db);
                                                        foreach (Brep b in bbpieces)
                                                        {
                                                            if (b == null)
                                                                continue;
                                                            Brep b2 = b; BoundingBox bBB1 = b2.GetBoundingBox(true);
                                                            Vector3d vecbBB = bBB1.Diagonal;
                                                            if (Math.Abs(vecbBB.X) < tolerance || Math.Abs(vecbBB.Y) < tolerance || Math.Abs(vecbBB.Z) < tolerance) //Rhino boolean sometimes adds degenerated brep
                                                                continue;
                                                            // Unlike the extrusion path, a failed cap is not
                                                            // fatal here. The open piece is passed to
                                                            // ConvertBrep2 as it is.
                                                            if (!b2.IsSolid)
                                                            {
                                                                Brep capped = b2.CapPlanarHoles(tolerance * 5);
                                                                if (capped != null)
                                                                    b2 = capped;
                                                            }
                                                            IfcGeometricRepresentationItem bi = IfcGeometricRepresentationItem.ConvertBrep2(db, b2, opts, new List<IfcStyleAssignmentSelect>(), Guid.Empty, new List<int>(), null);
                                                            // A failed conversion abandons the whole split, as
                                                            // in the extrusion path.
                                                            if (bi == null)
                                                            { splitItems.Clear(); break; }
                                                            splitItems.Add(bi);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Reached by triangulated items, including one just produced from
                                // a single-face faceted Brep.
                                IfcTriangulatedFaceSet tfs2 = item as IfcTriangulatedFaceSet;
                                if (tfs2 != null)
                                {
                                    Mesh msh = tfs2.getMesh();
                                    if (msh != null && msh.IsValid)
                                    {
                                        Transform tToLocal = Transform.ChangeBasis(Plane.WorldXY, el.ObjectPlacement.PlacementPlane());
                                        BoundingBox extrBB = msh.GetBoundingBox(true);
                                        extrBB.Transform(el.ObjectPlacement.Transform());
                                        List<Mesh> bbs = new List<Mesh>();
                                        foreach (DispatchDefinition dd in productLists.Select(x => x.Item1))
                                        {
                                            // Overlap is tested with each filter's own distanceTol
                                            // instead of the manager tolerance.
                                            double tol2 = dd.distanceTol;
                                            if (!dd.IsDisjoint(extrBB, tol2))
                                            {
                                                if (dd.DelegateIsExcludedElement == null || el == null || !dd.DelegateIsExcludedElement(el))
                                                {
                                                    foreach(Brep b in dd.GetBreps(extrBB))
                                                    {
                                                        // Filter Breps are meshed with minimal parameters
                                                        // and moved into the element's local frame so they
                                                        // can cut the mesh.
                                                        Mesh[] bms = Mesh.CreateFromBrep(b, MeshingParameters.Minimal);
                                                        if(bms != null)
                                                        {
                                                            foreach (Mesh bm in bms)
                                                            {
                                                                if (bm != null && bm.IsValid)
                                                                {
                                                                    bm.Transform(tToLocal);
                                                                    bbs.Add(bm);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (bbs.Count > 0)
                                        {
                                            // The mesh is cut by every filter mesh at once. Pieces
                                            // smaller than the tolerance in any axis are dropped
                                            // below.
                                            Mesh[] splitMesh = msh.Split(bbs);
                                            if (splitMesh != null && splitMesh.Length > 0)
                                            {
                                                List<Mesh> splitPieces = new List<Mesh>();
                                                foreach (Mesh m in splitMesh)
                                                {
                                                    BoundingBox bBB1 = m.GetBoundingBox(true);
                                                    Vector3d vecbBB = bBB1.Diagonal;
                                                    if (Math.Abs(vecbBB.X) < tolerance || Math.Abs(vecbBB.Y) < tolerance || Math.Abs(vecbBB.Z) < tolerance) //Rhino boolean sometimes adds degenerated brep
                                                        continue;
                                                    splitPieces.Add(m);
                                                }
                                                // A single surviving piece means no real split, so
                                                // nothing is converted.
                                                if (splitPieces.Count > 1)
                                                {
                                                    IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(tol, db);
                                                    foreach(Mesh m in splitPieces)
                                                    {
                                                        IfcTessellatedFaceSet tfs = IfcTessellatedFaceSet.convertToIfc(db, m, opts, new List<int>());
                                                        if (tfs == null)
                                                        {
                                                            splitItems.Clear();
                                                            break;
                                                        }
                                                        splitItems.Add(tfs);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Only a split into two or more pieces rewrites the element. With zero
                            // or one piece the element is placed unchanged.
                            if (splitItems.Count > 1)
                            {
                                // The split delegate is cleared so that the recursive dispatch of
                                // the pieces and of the trimmed original does not split them
                                // again. It is restored after they are placed.
                                Func<IfcElement, bool> splitDele = DelegateEvaluateIsElementToSplit;
                                DelegateEvaluateIsElementToSplit = null;
                                el.decomposeSwept();
                                el.Representation.removeRepresentations();
                                // Box of the first piece, which stays on the original element.
                                BoundingBox localBB = splitItems.First().GetBoundingBox(true);
                                List<Tuple<IfcFeatureElementSubtraction, BoundingBox>> features = new List<Tuple<IfcFeatureElementSubtraction, BoundingBox>>();
                                // Openings whose local box misses the first piece are detached
                                // from the original. Every opening is recorded with its box so it
                                // can be reassigned to the duplicates.
                                foreach (IfcRelVoidsElement rve in el.HasOpenings.ToList())
                                {
                                    BoundingBox bb = rve.RelatedOpeningElement.GetBoundingBox(true);
                                    bb.Transform(worldXYtoPlane);
                                    BoundingBox bbI = BoundingBox.Intersection(bb, localBB);
                                    if (!bbI.IsValid)
                                        el.mHasOpenings.Remove(rve);
                                    features.Add(new Tuple<IfcFeatureElementSubtraction, BoundingBox>(rve.RelatedOpeningElement, bb));
                                }
                                // Snapshot of the openings that still overlap the first piece. The
                                // list is emptied while duplicates are made and the original is
                                // dispatched, and restored afterwards.
                                List<IfcRelVoidsElement> rels = el.HasOpenings.ToList();
                                el.mHasOpenings.Clear();
                                int dup = 1;
                                foreach (IfcGeometricRepresentationItem item2 in splitItems.Skip(1))
                                {
                                    localBB = item2.GetBoundingBox(true);

                                    IfcElement ree = db.Factory.ForcedDuplicate(el, dupOpts, dup.ToString()) as IfcElement;
                                    // Suffixes double for each duplicate: 1, 2, 4, 8. For example,
                                    // the third duplicate receives "4".
                                    dup *= 2;
                                    // The representation is duplicated, then emptied so that it
                                    // holds only this piece.
                                    IfcShapeRepresentation co = db.Factory.ForcedDuplicate(rep, dupOpts, "") as IfcShapeRepresentation;
                                    co.Items.Clear();
                                    co.Items.Add(item2);
                                    if (styleItem != null)
                                        new IfcStyledItem(item2, styleItem.Styles);
                                    ree.Representation = new IfcProductDefinitionShape(co);
                                    // A duplicate voids every recorded opening whose box
                                    // intersects its own, so a single opening can void several
                                    // pieces.
                                    foreach(Tuple <IfcFeatureElementSubtraction, BoundingBox> tup in features)
                                    {
                                        BoundingBox bbI = BoundingBox.Intersection(tup.Item2, localBB);
                                        if (bbI.IsValid)
                                            new IfcRelVoidsElement(ree, tup.Item1);
                                    }
                                    // Each duplicate is placed like any other element, with no
                                    // additional planes.
                                    dispatchObj(ree, productLists, new List<Plane>(), gg,gc);
                                }
                                // The original keeps only the first piece and is then dispatched,
                                // which also sieves its children through that call.
                                rep.Items.Clear();
                                rep.Items.Add(splitItems[0]);
                                dispatchObj(el, productLists, new List<Plane>(), gg, gc);
                                // The original style item now points at the first piece.
                                if (styleItem != null)
                                    styleItem.Item = splitItems[0];
                                DelegateEvaluateIsElementToSplit = splitDele;
                                el.mHasOpenings.AddRange(rels);
                                // Sieving for this element already happened in the recursive call
                                // above, so it is skipped here.
                                return;
                            }
                        }
                    }
                }
                // Normally the element is placed together with its children. When
                // DelegateEvaluateDispatchAggregatedSubElements returns true for an element that
                // has children, the element itself is not filed, and only its children are sieved
                // below.
                if (elementsToSieve.Count == 0 || DelegateEvaluateDispatchAggregatedSubElements == null || el == null || !DelegateEvaluateDispatchAggregatedSubElements(el))
                {
                    // min holds the centre point when one is computed. Unset points fail IsValid
                    // later and are then ignored.
                    Point3d min = Point3d.Unset, botMidXY = Point3d.Unset;
                    BoundingBox bb = BoundingBox.Empty;
                    List<Point3d> pts = new List<Point3d>();
                    bool useCentre = false, useBottom = false;
                    if (DelegateEvaluateIsProductByBoundingBoxCentre != null && DelegateEvaluateIsProductByBoundingBoxCentre(prod))
                        useCentre = true;
                    // This receives the product itself, so spaces are passed as well as elements.
                    if (DelegateEvaluateBoundingBoxBottomMid != null && DelegateEvaluateBoundingBoxBottomMid(prod))
                        useBottom = true;
                    if (useCentre || useBottom)
                    {
                        // For example, a box from (0,0,0) to (4,2,3) gives a bottom-mid point of
                        // (2,1,0) and a centre of (2,1,1.5). Both points are added when both
                        // delegates accept.
                        bb = prod.GetBoundingBox(this.useAccurateBoundingBox);
                        if (bb.IsValid)
                        {
                            if (useBottom)
                            {
                                botMidXY = new Point3d(bb.Center.X, bb.Center.Y, bb.Min.Z);
                                pts.Add(botMidXY);
                            }
                            if (useCentre)
                            {
                                min = bb.Center;
                                pts.Add(min);
                            }
                        }
                    }
                    else if(prod.Representation != null)
                    {
                        // Slabs first try profile-based points, which may also grow bb.
                        if (prod is IfcSlab)
                            pts = getSlabPoints(prod, ref bb, gg, gc);
                        // Fallback: the eight box corners become the test points, and the box
                        // centre is kept separately in min. When the slab path succeeded, min
                        // stays unset.
                        if (pts == null || pts.Count < 1)
                        {
                            pts = new List<Point3d>();
                            bb = prod.GetBoundingBox(this.useAccurateBoundingBox);
                            if (bb.IsValid)
                            {
                                foreach (Point3d bbp in bb.GetCorners())
                                    pts.Add(bbp);
                                min = bb.Center;
                            }
                        }
                    }
                    // A product with no test points skips every filter and is filed as unmatched.
                    if (pts.Count > 0)
                    {
                        // Plane splitting needs a non-empty additionalPlanes list and a split
                        // delegate that accepts the element. Its pieces are dispatched with no
                        // planes, so they are not split again.
                        if(el != null && DelegateEvaluateIsElementToSplit != null && additionalPlanes.Count > 0 && DelegateEvaluateIsElementToSplit(el))
                        {
                            List<IfcElement> elements = el.splitByPlane(additionalPlanes, bb, curveOpts);
                            if (elements != null && elements.Count > 0)
                            {
                                foreach (IfcElement e in elements)
                                    dispatchObj(e, productLists, new List<Plane>(), gg, gc);
                                return;
                            }
                        }
                        // Filters are tried in order. The first acceptance files the product and
                        // returns.
                        foreach (Tuple<DispatchDefinition, List<IfcProduct>> tup in productLists)
                        {
                            DispatchDefinition dd = tup.Item1;
                            if (el != null && dd.DelegateIsExcludedElement != null && dd.DelegateIsExcludedElement(el))
                                continue;
                            // In centre and bottom-mid modes, a single point inside the filter is
                            // enough.
                            if (min.IsValid && useCentre && dd.testPoint(min))
                            {
                                dispatchProduct(tup.Item2, prod);
                                return;
                            }
                            if (botMidXY.IsValid && useBottom && dd.testPoint(botMidXY))
                            {
                                dispatchProduct(tup.Item2, prod);
                                return;
                            }
                            // Filters that accept this element as intersecting need only one point
                            // inside: the centre first, then any test point.
                            if (dd.DelegateAcceptElementAsIntersect != null && el != null && dd.DelegateAcceptElementAsIntersect(el))
                            {
                                if(min.IsValid && dd.testPoint(min))
                                {
                                    dispatchProduct(tup.Item2, prod);
                                    return;
                                }
                                foreach (Point3d p in pts)
                                {
                                    if (dd.testPoint(p))
                                    {
                                        dispatchProduct(tup.Item2, prod);
                                        return;
                                            
                                    }
                                }
                            }


                            // The default rule requires every point inside. For example, if one of
                            // a beam's eight corners pokes out of a storey filter, that filter
                            // rejects the beam and the next filter is tried.
                            bool withinElement = true;
                            foreach (Point3d p in pts)
                            {
                                if (!dd.testPoint(p))
                                {
                                    withinElement = false;
                                    break;
                                }
                            }
                            if (withinElement)
                            {
                                dispatchProduct(tup.Item2, prod);
                                return;
                            }
                        }
                    }
                    // Returning here means the children are not sieved separately. dispatchProduct
                    // has already filed them with the parent.
                    dispatchProduct(UnmatchedProducts, prod);
                    return;
                }
            }
            else
            {
                IfcSpatialElement ise = obj as IfcSpatialElement;
                if (ise != null)
                {
                    // A spatial element that is not accepted passes its contained elements into
                    // the same buckets with the same planes.
                    List<IfcProduct> elms = ise.ContainsElements.SelectMany(x => x.RelatedElements).ToList();
                    foreach (IfcProduct p in elms)
                        dispatchObj(p, productLists, additionalPlanes, gg, gc);
                }
            }

            if (elementsToSieve.Count > 0)
            {
                // For an element, filters that exclude the parent are removed for its children
                // too. Other objects sieve against every filter.
                List<Tuple<DispatchDefinition, List<IfcProduct>>> mySet = productLists;
                if (el != null)
                {
                    mySet = new List<Tuple<DispatchDefinition, List<IfcProduct>>>();
                    foreach (Tuple<DispatchDefinition, List<IfcProduct>> tup in productLists)
                    {
                        if (tup.Item1.DelegateIsExcludedElement != null && tup.Item1.DelegateIsExcludedElement(el))
                            continue;
                        mySet.Add(tup);
                    }
                }
                foreach (IfcObjectDefinition ioe in elementsToSieve)
                    dispatchObj(ioe, mySet, additionalPlanes, gg, gc); ;
            }
        }
        /// <summary>
        /// Builds slab test points and grows bb around them. It returns null when there is no
        /// representation or no usable geometry, or when the representation does not have exactly
        /// one item. In that case the caller falls back to bounding-box corners.
        /// </summary>
        private static List<Point3d> getSlabPoints(IfcProduct prod, ref BoundingBox bb, IfcRepresentationItem.GeometryGenerateOptions gg, IfcProduct.GeometryCache gc)
        {
            double tol = gg.Tolerance;
            if (prod.Representation == null)
                return null;
            IfcShapeRepresentation rep = prod.Representation.SelectPrimaryRepresentation() as IfcShapeRepresentation;
            if (rep.Items.Count == 1)
            {
                Plane plane = prod.ObjectPlacement.PlacementPlane();
                // Opposite of the mapping used for filter Breps in dispatchObj: it takes item
                // coordinates out to the frame the filters use.
                Transform tToLocal = Transform.ChangeBasis(plane, Plane.WorldXY);
                IfcRepresentationItem item = rep.Items.First();
                IfcExtrudedAreaSolid extrusion = item as IfcExtrudedAreaSolid;
                if (extrusion != null)
                {
                    Plane slabPlane = extrusion.getPlane();
                    Vector3d dir = plane.Normal;
                    // Same parallel-to-Z test and top-face lift as the profile path in
                    // dispatchObj, so the outline points all lie in one plane.
                    if (dir.IsParallelTo(Vector3d.ZAxis) != 0)
                    {
                        dir = slabPlane.Normal;
                        if (dir.IsParallelTo(Vector3d.ZAxis) != 0)
                        {
                            dir = extrusion.ExtrudedDirection.Vector3d;
                            if (dir.IsParallelTo(Vector3d.ZAxis) != 0)
                            {
                                Vector3d move = extrusion.ExtrudedDirection.Vector3d * extrusion.Depth;
                                if (move.Z > tol)
                                    slabPlane = new Plane(slabPlane.Origin + move, slabPlane.XAxis, slabPlane.YAxis);
                                List<Curve> crvs = extrusion.SweptArea.GetCurves(gg, gc);
                                // Composite mapping from profile coordinates through the slab
                                // plane and the placement.
                                tToLocal = Transform.ChangeBasis(plane, Plane.WorldXY) * Transform.ChangeBasis(slabPlane, Plane.WorldXY);
                                List<Point3d> all = new List<Point3d>();
                                foreach (Curve bc in crvs)
                                {
                                    Curve c = bc.DuplicateCurve();
                                    c.Transform(tToLocal);
                                    // Each boundary curve is approximated by a polyline within the
                                    // generation tolerances. bb grows from the curve box even if
                                    // no polyline is produced.
                                    Polyline pl = ArcCalculator.ToPolyline(c, gg.DeviationTolerance, tol, gg.DeviationTolerance, prod.Database.ToleranceAngleRadians);
                                    if (pl != null)
                                        all.AddRange(pl);
                                    bb.Union(c.GetBoundingBox(true));
                                }
                                return all;
                            }
                        }
                    }
                    // Non-horizontal case: the first profile polyline and a copy moved by depth
                    // along the extrusion direction, or along Z when no direction is set, give the
                    // points of both end faces. bb is not grown in this branch.
                    List<Polyline> profileCrv = extrusion.SweptArea.GetPolylines(gg, gc);
                    if (profileCrv != null && profileCrv.Count > 0)
                    {
                        Polyline poly = profileCrv[0];
                        Polyline polyMove = new Polyline(poly);
                        dir = extrusion.ExtrudedDirection == null ? Vector3d.ZAxis : extrusion.ExtrudedDirection.Vector3d;
                        polyMove.Transform(Transform.Translation(extrusion.Depth * dir));
                        tToLocal = Transform.ChangeBasis(plane, Plane.WorldXY) * Transform.ChangeBasis(slabPlane, Plane.WorldXY);
                        poly.Transform(tToLocal);
                        polyMove.Transform(tToLocal);
                        List<Point3d> all = new List<Point3d>();
                        // Skip(1) drops each polyline's first vertex. A closed polyline repeats
                        // that vertex as its last.
                        all.AddRange(poly.Skip(1));
                        all.AddRange(polyMove.Skip(1));
                        return all;
                    }
                }
                IfcFacetedBrep fps = item as IfcFacetedBrep;
                if (fps != null)
                {
                    // Every Cartesian point in the faceted Brep becomes a test point and widens
                    // bb.
                    List<IfcCartesianPoint> points = fps.Extract<IfcCartesianPoint>();
                    List<Point3d> pts = new List<Point3d>();
                    foreach (IfcCartesianPoint pt in points)
                    {
                        Point3d p = pt.Location;
                        p.Transform(tToLocal);
                        pts.Add(p);
                        bb.Union(p);
                    }
                    return pts;
                }
                IfcTessellatedFaceSet tfs = item as IfcTessellatedFaceSet;
                if (tfs != null)
                {
                    // Every vertex of the tessellated set becomes a test point and widens bb.
                    List<Point3d> points = tfs.Coordinates.Points();
                    List<Point3d> pts = new List<Point3d>();
                    foreach (Point3d pt in points)
                    {
                        Point3d p = pt;
                        p.Transform(tToLocal);
                        pts.Add(p);
                        bb.Union(p);
                    }
                    return pts;
                }
                // Last resort: one point at the item box's centre. The caller's all-points test
                // then reduces to a single-point test, and bb stays unchanged.
                BoundingBox itemBB = item.GetBoundingBox(true);
                if(itemBB.IsValid)
                {
                    List<Point3d> ret2 = new List<Point3d>();
                    tToLocal = Transform.ChangeBasis(plane, Plane.WorldXY);
                    Point3d p = itemBB.Center;
                    p.Transform(tToLocal);
                    ret2.Add(p);
                    return ret2;
                }
            }
            return null;
        }
        /// <summary>
        /// Files the product, then recursively files all of its decomposed and nested element
        /// descendants into the same list, so children always travel with their parent. There is no
        /// duplicate check.
        /// </summary>
        private static void dispatchProduct(List<IfcProduct> list, IfcProduct prod)
        {
            list.Add(prod);
            foreach (IfcElement ie in prod.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcElement>())
                dispatchProduct(list, ie);
            foreach (IfcElement ie2 in prod.IsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcElement>())
                dispatchProduct(list, ie2);
        }
        /// <summary>
        /// Convenience overload for a single cutting Brep.
        /// </summary>
        private Brep[] splitBrep(Brep solid, Brep aroundBrep, double distTol)
        {
            return splitBrep(solid, new List<Brep>() { aroundBrep }, distTol);
        }
        /// <summary>
        /// Splits the solid by every cutting Brep at once. The callers handle a null or empty
        /// result by leaving the element unsplit.
        /// </summary>
        private Brep[] splitBrep(Brep solid, List<Brep> bbs, double distTol)
        {
            return Brep.CreateBooleanSplit(new List<Brep>() { solid }, bbs, distTol);
        }
    }
}
