/// <summary>
/// Removes repeated triangles from the IFC files of a folder and writes each result, under its own
/// file name, to an output folder. DeduplicateFiles loads each file. CollectProductBounds then
/// expands singly used mapped items, swaps shell-based surface models for resolved items on
/// releases after IFC2x3, and records each product's bounds. Products are visited largest first:
/// their triangulated face sets get file-wide point numbers through an octree, and a triangle whose
/// sorted vertex numbers, keyed by GetTriangleKey, were already seen is dropped. Emptied geometry
/// is pruned, GlobalId duplicates are aggregated, placements are restored, and the duplicated
/// project is written.
/// </summary>
class MeshDeduplicator : DirectoryFileFinder {

    /// <summary>
    /// Returns false only when the folder yields no files; otherwise it processes every file and
    /// returns true. The output folder is created before that check, so it exists even when nothing
    /// is written.
    /// </summary>
    internal bool DeduplicateFiles (string directory)
    {
        ZenviNia.ggBasic.printMessage(StringTable.DecodeString(99459));
        // The output folder path comes from getRelativePath with a string-table path and the input
        // directory.
        string outputDirectory = ZenviNia.ggBasic.getRelativePath (StringTable.DecodeString(99367), directory);
        if (!System.IO.Directory.Exists (outputDirectory))
        {
            System.IO.Directory.CreateDirectory (outputDirectory);
        }
        System.Collections.Generic.List<string> files = GetFilesInDirectory (directory);
        if (files.Count == 0)
        {
            return false;
        }
        foreach (string file in files)
        {
            string fileName = System.IO.Path.GetFileName (file);
            // Progress messages carry the current time in STEP format, one before the file is
            // loaded and one after.
            ZenviNia.ggBasic.printMessage (ZenviNia.Ifc.IfcTime.FormatSTEP (System.DateTime.Now) + StringTable.DecodeString(99381) + file);
            ZenviNia.Ifc.DatabaseIfc database = new ZenviNia.Ifc.DatabaseIfc (file);
            ZenviNia.ggBasic.printMessage (ZenviNia.Ifc.IfcTime.FormatSTEP (System.DateTime.Now) + StringTable.DecodeString(99837) + file);
            // Only the project's directly decomposed products get the temporary placement below;
            // CollectProductBounds walks into their children itself.
            System.Collections.Generic.List<ZenviNia.Ifc.IfcProduct> products = database.Project.DecomposedIfcProducts ();
            System.Collections.Generic.List<ProductBounds> productBounds = new System.Collections.Generic.List<ProductBounds> ();
            // Each product's placement is remembered here and the whole list is put back before
            // the project is duplicated, so the temporary placement never reaches the output.
            System.Collections.Generic.List<System.Tuple<ZenviNia.Ifc.IfcProduct, ZenviNia.Ifc.IfcObjectPlacement>> originalPlacements = new System.Collections.Generic.List<System.Tuple<ZenviNia.Ifc.IfcProduct, ZenviNia.Ifc.IfcObjectPlacement>> ();
            ZenviNia.Ifc.IfcLocalPlacement basePlacement = new ZenviNia.Ifc.IfcLocalPlacement (database.Factory.XYPlanePlacement);
            foreach (ZenviNia.Ifc.IfcProduct product in products)
            {
                originalPlacements.Add (new System.Tuple<ZenviNia.Ifc.IfcProduct, ZenviNia.Ifc.IfcObjectPlacement> (product, product.ObjectPlacement));
                // All top products share one XY-plane placement while bounds are gathered, so the
                // project bounds used for the octree are taken with all of them in the same frame.
                product.ObjectPlacement = basePlacement;
                CollectProductBounds (product, productBounds);
            }
            Rhino.Geometry.BoundingBox bounds = database.Project.GetBoundingBox (false);
            ZenviNia.Geometry.NodeOctree octree = new ZenviNia.Geometry.NodeOctree (database.Tolerance, bounds);
            // The key set is shared by every product of the file, so a triangle is kept only at
            // its first appearance in the file, not once per product.
            System.Collections.Generic.HashSet<string> faceKeys = new System.Collections.Generic.HashSet<string> ();
            // Node numbers start at 1: nodeCount is pre-incremented before each add, so the first
            // new point gets 1, the next 2, and so on.
            int nodeCount = 0;
            // Sorting by descending bounding-box diagonal lets larger products claim shared
            // triangles and become the kept product among those with the same GlobalId; diagonals
            // 12, 3 and 7 are visited as 12, 7, 3.
            productBounds = System.Linq.Enumerable.ToList <ProductBounds>(System.Linq.Enumerable.OrderByDescending <ProductBounds, double>(productBounds, item => item.Bounds.Diagonal.Length));
            System.Collections.Generic.Dictionary<string, ZenviNia.Ifc.IfcProduct> productsById = new System.Collections.Generic.Dictionary<string, ZenviNia.Ifc.IfcProduct> ();
            // productBounds holds only products whose Representation was non-null, which is why
            // Representation is dereferenced below without a check.
            foreach (ZenviNia.Ifc.IfcProduct product in System.Linq.Enumerable.Select <ProductBounds, ZenviNia.Ifc.IfcProduct> (productBounds, item => item.Product))
            {
                // Representations and items are copied before iterating because face sets and
                // representations are removed inside these loops.
                foreach (ZenviNia.Ifc.IfcShapeRepresentation representation in System.Linq.Enumerable.ToList <ZenviNia.Ifc.IfcShapeModel>(product.Representation.Representations))
                {
                    foreach (ZenviNia.Ifc.IfcTriangulatedFaceSet faceSet in System.Linq.Enumerable.OfType <ZenviNia.Ifc.IfcTriangulatedFaceSet>(System.Linq.Enumerable.ToList <ZenviNia.Ifc.IfcRepresentationItem>(representation.Items)))
                    {
                        System.Collections.Generic.List<Rhino.Geometry.Point3d> points = faceSet.Coordinates.Points ();
                        // indices maps each coordinate position of the face set, in order, to a
                        // file-wide node number, so a point that Find matches in another face set
                        // gets the same number.
                        System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int> ();
                        foreach (Rhino.Geometry.Point3d point in points)
                        {
                            // A point the octree already finds reuses that node's number;
                            // otherwise a new node is added with the next number.
                            ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = octree.Find (point);
                            if (node != null)
                            {
                                indices.Add (node.Index);
                            }
                            else
                            {
                                octree.Add (new ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> (++nodeCount, new ZenviNia.Geometry.PointLocation (point)));
                                indices.Add (nodeCount);
                            }
                        }
                        System.Collections.Generic.List<System.Tuple<int, int, int>> retained = new System.Collections.Generic.List<System.Tuple<int, int, int>> ();
                        foreach (System.Tuple<int, int, int> coordIndex in faceSet.CoordIndex)
                        {
                            // CoordIndex entries are 1-based, hence the minus one, and are turned
                            // into file-wide node numbers before keying; a triangle (1,2,3) whose
                            // points got nodes 7, 3 and 5 yields the key for 3, 5, 7.
                            int first = indices[coordIndex.Item1 - 1];
                            int second = indices[coordIndex.Item2 - 1];
                            int third = indices[coordIndex.Item3 - 1];
                            // The key ignores vertex order, so the same triangle with reversed
                            // winding or rotated vertices counts as a duplicate.
                            string key = GetTriangleKey (first, second, third);
                            if (faceKeys.Add (key))
                            {
                                retained.Add (coordIndex);
                            }
                        }
                        // A face set left with no triangles is removed, one that lost some keeps
                        // only the retained ones through mCoordIndex, and one that lost none is
                        // left untouched; its coordinate list stays as it was.
                        if (retained.Count == 0)
                        {
                            representation.Items.Remove (faceSet);
                        }
                        else if (retained.Count < faceSet.CoordIndex.Count)
                        {
                            faceSet.mCoordIndex = retained;
                        }
                    }
                    // A representation whose every item was removed is taken off the product.
                    if (representation.Items.Count == 0)
                    {
                        product.Representation.Representations.Remove (representation);
                    }
                }
                // A product left with no geometry is cleared of its references; a product whose GlobalId
                // was already seen is added to the first product's aggregation and then cleared.
                if (product.Representation.Representations.Count == 0)
                {
                    product.cleanReferences ();
                }
                else
                {
                    ZenviNia.Ifc.IfcProduct existing;
                    if (productsById.TryGetValue (product.GlobalId, out existing))
                    {
                        existing.AddToElementAggregation (product);
                        product.cleanReferences ();
                    }
                    else
                    {
                        // The first product seen with a GlobalId is recorded; because of the
                        // sorting it is the one with the largest bounds.
                        productsById[product.GlobalId] = product;
                    }
                }
            }
            foreach (System.Tuple<ZenviNia.Ifc.IfcProduct, ZenviNia.Ifc.IfcObjectPlacement> placement in originalPlacements)
            {
                placement.Item1.ObjectPlacement = placement.Item2;
            }
            // The project is duplicated with the database tolerance and the copy is what gets
            // written; both databases are disposed after writing.
            ZenviNia.Ifc.DuplicateOptions options = new ZenviNia.Ifc.DuplicateOptions (database.Tolerance);
            ZenviNia.Ifc.IfcProject duplicate = database.Project.DuplicateProject (options);
            string outputPath = System.IO.Path.Combine (outputDirectory, fileName);
            ZenviNia.ggBasic.printMessage (ZenviNia.Ifc.IfcTime.FormatSTEP (System.DateTime.Now) + StringTable.DecodeString(99791) + outputPath);
            duplicate.Database.WriteFile (outputPath);
            duplicate.Database.Dispose ();
            database.Dispose ();
        }
        return true;
    }

    /// <summary>
    /// Builds a key from the three numbers in ascending order, joined by a string-table separator,
    /// so every ordering of the same three gives one key. For (7,3,5): 7 is not below 3, 3 is below
    /// 5 and 5 is below 7, so it returns second, third, first: 3, 5, 7.
    /// </summary>
    private string GetTriangleKey (int first, int second, int third)
    {
        if (first < second)
        {
            if (first < third)
            {
                if (second < third)
                {
                    return first.ToString () + StringTable.DecodeString(99993) + second.ToString () + StringTable.DecodeString(99993) + third.ToString ();
                }
                return first.ToString () + StringTable.DecodeString(99993) + third.ToString () + StringTable.DecodeString(99993) + second.ToString ();
            }
        }
        else if (second < third)
        {
            if (third < first)
            {
                return second.ToString () + StringTable.DecodeString(99993) + third.ToString () + StringTable.DecodeString(99993) + first.ToString ();
            }
            return second.ToString () + StringTable.DecodeString(99993) + first.ToString () + StringTable.DecodeString(99993) + third.ToString ();
        }
        // Reached when first is below second but not below third, or when first is not below
        // second and second is not below third; either way third is the smallest.
        if (first < second)
        {
            return third.ToString () + StringTable.DecodeString(99993) + first.ToString () + StringTable.DecodeString(99993) + second.ToString ();
        }
        return third.ToString () + StringTable.DecodeString(99993) + second.ToString () + StringTable.DecodeString(99993) + first.ToString ();
    }

    /// <summary>
    /// Prepares a product's geometry and records its bounds, then recurses into the products it is
    /// decomposed into; a product without a Representation adds no entry, but its children are
    /// still visited.
    /// </summary>
    private void CollectProductBounds (ZenviNia.Ifc.IfcProduct product, System.Collections.Generic.List<ProductBounds> boundsList)
    {
        ZenviNia.Ifc.IfcProductDefinitionShape shape = product.Representation;
        if (shape != null)
        {
            // Representations and items are copied because items are added to and removed from the
            // representation inside the loop.
            foreach (ZenviNia.Ifc.IfcShapeRepresentation representation in System.Linq.Enumerable.ToList <ZenviNia.Ifc.IfcShapeModel>(product.Representation.Representations))
            {
                foreach (ZenviNia.Ifc.IfcRepresentationItem item in System.Linq.Enumerable.ToList <ZenviNia.Ifc.IfcRepresentationItem>(representation.Items))
                {
                    ZenviNia.Ifc.IfcMappedItem mappedItem = item as ZenviNia.Ifc.IfcMappedItem;
                    if (mappedItem != null)
                    {
                        ZenviNia.Ifc.IfcRepresentationMap map = mappedItem.MappingSource;
                        // Only a map used by exactly one mapped item is expanded in place; shared
                        // maps stay as mapped items. The combined transform applies the map origin
                        // first, then the mapping target.
                        if (map.mMapUsage.Count == 1)
                        {
                            ZenviNia.Ifc.IfcRepresentationItem.PointTransformer transformer = new ZenviNia.Ifc.IfcRepresentationItem.PointTransformer (mappedItem.MappingTarget.Transform () * map.MappingOrigin.Transform ());
                            // The mapped item is replaced by the map's own items, transformed in
                            // place; a style on the mapped item is pointed at each of them in
                            // turn, ending on the last.
                            representation.Items.Remove (mappedItem);
                            foreach (ZenviNia.Ifc.IfcRepresentationItem mapped in System.Linq.Enumerable.ToList <ZenviNia.Ifc.IfcRepresentationItem>(map.MappedRepresentation.Items))
                            {
                                mapped.TransformGeometry (transformer);
                                if (mappedItem.StyledByItem != null)
                                {
                                    mappedItem.StyledByItem.Item = mapped;
                                }
                                representation.Items.Add (mapped);
                                representation.replaceIfc2D (mapped);
                            }
                        }
                    }
                    else if (product.Database.Release > ZenviNia.Ifc.ReleaseVersion.IFC2x3)
                    {
                        ZenviNia.Ifc.IfcShellBasedSurfaceModel surfaceModel = item as ZenviNia.Ifc.IfcShellBasedSurfaceModel;
                        if (surfaceModel != null)
                        {
                            ZenviNia.Ifc.IfcRepresentationItem resolved = surfaceModel.ResolveItem(new ZenviNia.Ifc.IfcRoot.GeometryContext (product.Database, ZenviNia.Ifc.ModelView.Ifc4Reference, new ZenviNia.Ifc.IfcRepresentationItem.ToleranceSettings (product.Database.Tolerance)));
                            if (resolved != null)
                            {
                                if (surfaceModel.StyledByItem != null)
                                {
                                    surfaceModel.StyledByItem.Item = resolved;
                                }
                                representation.Items.Add (resolved);
                                representation.Items.Remove (surfaceModel);
                            }
                        }
                    }
                }
            }
            // Bounds are taken after the expansion and swaps above, so they cover the geometry the
            // deduplication will read.
            Rhino.Geometry.BoundingBox bounds = product.Representation.ComputeBoundingBox (true, product.Database.Tolerance);
            boundsList.Add (new ProductBounds (product, bounds));
        }
        foreach (ZenviNia.Ifc.IfcProduct child in product.DecomposedIfcProducts ())
        {
            CollectProductBounds (child, boundsList);
        }
    }
}
