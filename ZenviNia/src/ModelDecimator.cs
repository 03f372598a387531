/*
 * Rewrites every IFC file in a folder into a lighter copy with a simpler hierarchy, using settings
 * read from a config folder: include and exclude lists, a material-name map and an optional base
 * point. DecimateFile runs each file through a fixed sequence: type profiles, the recursive
 * simplify pass, an optional origin shift, decimate, library simplification, representation
 * conversion, and removal of recorded products. It then duplicates the project into a new database
 * and writes it out. simplify and createElementAssemblies rely on the per-file settings fields
 * being set first. Removed products are collected by StepId in m_removeIds, which is cleared per
 * file, while the name and GUID lists accumulate across calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;
using Rhino.Geometry;
using ZenviNia;
using ZenviNia.Ifc;
using ZenviNia.Geometry;

/// <summary>
/// GetFilesInDirectory comes from the DirectoryFileFinder base class. All state lives in fields, so
/// one instance processes files one at a time.
/// </summary>
internal class ModelDecimator : DirectoryFileFinder
{
    /// <summary>
    /// Assigned at the start of DecimateFile so that simplify and createElementAssemblies can read
    /// thresholds and flags without passing them as parameters.
    /// </summary>
    private DecimateOptions m_options;
    /// <summary>
    /// Rebuilt for every file because it is bound to that file's database. simplify passes it to
    /// GetOptimizedGeometry, with both the deviation tolerance and the short line length set to the
    /// option's DeviationTolerance.
    /// </summary>
    private IfcRepresentationItem.GeometryOptimizeOptions optimizationSetting;
    /// <summary>
    /// Options that simplify passes to GetAdjustedMesh when it turns a tessellated item into a mesh
    /// for the face, closedness and disjoint-piece checks.
    /// </summary>
    private IfcRepresentationItem.GeometryGenerateOptions calLVProps;
    /// <summary>
    /// Used to turn each split mesh piece back into an IFC face set. Coplanar face merging is
    /// switched off for it in DecimateFile.
    /// </summary>
    private IfcRepresentationItem.GeometryToIfcOptions tesslateToIFCSetting;
    /// <summary>
    /// Context with the IFC2x3 coordination view that updateBRep uses to resolve tessellated face
    /// sets into other representation items.
    /// </summary>
    private IfcRoot.GeometryContext m_geometryContext;

    /// <summary>
    /// Returns false when the folder yields no files or when any file throws. Returns true once
    /// every file is written. Output files keep their input names, so existing files in the output
    /// folder are overwritten.
    /// </summary>
    internal bool DecimateFile(string folder, DecimateOptions options)
    {
        m_options = options;
        // An empty folder returns false before any config is read or any folder is created.
        List<string> files = GetFilesInDirectory(folder);
        if (files.Count == 0)
            return false;

        string inclPath = "include.txt";
        string includedPath = "include.txt";
        string exclPath = "exclude.txt";
        string mapPath = "MaterialDict.txt";
        string existPath = "existing.ifc";

        // Without a ConfigPath the input folder doubles as the config folder. Otherwise ConfigPath
        // goes through ggBasic.getRelativePath with the input folder.
        string configFolder = string.IsNullOrEmpty(options.ConfigPath) ? folder : ggBasic.getRelativePath(options.ConfigPath, folder);
        string fInclude = Path.Combine(configFolder, inclPath);
        if (File.Exists(fInclude))
        {
            ggBasic.printMessage("Including element types from: " + fInclude);
            // Lines starting with '#' are skipped. Every other line is added unchanged to
            // m_removeNames, which simplify matches exactly against product names, so stray spaces
            // must match as well.
            foreach (string line in File.ReadAllLines(fInclude))
                if (!line.StartsWith("#"))
                    m_removeNames.Add(line);
        }
        else
            ggBasic.printMessage("'Include List' not found: " + inclPath);
        // These lines go to m_removeGuids and are compared with GlobalId in simplify. No '#'
        // filtering happens here.
        fInclude = Path.Combine(configFolder, includedPath);
        if (File.Exists(fInclude))
        {
            ggBasic.printMessage("Including elements from: " + fInclude);
            foreach (string line in File.ReadAllLines(fInclude))
                m_removeGuids.Add(line);
        }
        else
            ggBasic.printMessage("'Included List' not found: " + includedPath);
        // The lines collected in m_excludes are later handed to every decimate call.
        fInclude = Path.Combine(configFolder, exclPath);
        if (File.Exists(fInclude))
        {
            ggBasic.printMessage("Excluding elements from: " + fInclude);
            foreach (string line in File.ReadAllLines(fInclude))
                m_excludes.Add(line);
        }
        else
            ggBasic.printMessage("'Excluded List' not found: " + exclPath);
        // When the map file is absent, nameMap stays null and the renaming step after duplication
        // is skipped.
        fInclude = Path.Combine(configFolder, mapPath);
        NameMapLoader nameMap = null;
        if (File.Exists(fInclude))
        {
            ggBasic.printMessage("Import Material Mapping from: " + fInclude);
            nameMap = new NameMapLoader(fInclude);
        }
        // The file's whole text must parse as a Point3d. On failure basePoint keeps its earlier
        // value, which is Unset unless an earlier call set it, and the final absorbBasePoint pass
        // depends on it.
        fInclude = Path.Combine(configFolder, existPath);
        Point3d parsedPoint;
        if (File.Exists(fInclude) && Point3d.TryParse(File.ReadAllText(fInclude), out parsedPoint))
        {
            basePoint = parsedPoint;
            ggBasic.printMessage("Reading: " + basePoint.ToString());
        }
        // The default output folder is "Decimated" beneath the input folder. It is created if
        // missing.
        string outFolder = string.IsNullOrEmpty(options.DecimatedPath) ? Path.Combine(folder, "Decimated") : ggBasic.getRelativePath(options.DecimatedPath, folder);
        if (!Directory.Exists(outFolder))
            Directory.CreateDirectory(outFolder);
        ggBasic.printMessage("Converting '" + folder + "' to: " + outFolder);
        // optExcluded stays empty unless both the WriteFilesForExcluded flag and ExcludedPath are
        // set. The removed-elements write checks it again.
        string optExcluded = "";
        if (options.WriteFilesForExcluded && !string.IsNullOrEmpty(options.ExcludedPath))
        {
            optExcluded = ggBasic.getRelativePath(options.ExcludedPath, folder);
            if (!Directory.Exists(optExcluded))
                Directory.CreateDirectory(optExcluded);
            ggBasic.printMessage("Excluded elements Written to: " + optExcluded);
        }

        // Lets simplify skip bounding-box work for every item when both thresholds are zero or
        // negative.
        m_boundingBoxThresholdSet = (options.BoundingBoxDiagonalThreshold > 0 || options.BoundingBoxPlanDimensionThreshold > 0);
        // Shared across all files of this call and handed to markProcessed.
        HashSet<string> done = new HashSet<string>();
        string folders = string.Join(", ", files.Select(x => Path.GetFileName(x)));
        ggBasic.printMessage("Input Files: " + folders);
        foreach (string f in files)
        {
            string file = Path.GetFileName(f);
            // A fresh cache per file, so meshes cached for one database are not reused for
            // another.
            IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();

            try
            {
                // StepIds only identify entities within one database, so the removal list is reset
                // before each file.
                m_removeIds.Clear();
                ggBasic.printMessage(IfcTime.FormatSTEP(DateTime.Now) + " Opening File: " + f);
                DatabaseIfc db = new DatabaseIfc(f);
                ggBasic.printMessage(IfcTime.FormatSTEP(DateTime.Now) + " Reading Complete for File: " + f);
                double dTol = db.Tolerance;
                // Only products directly aggregated under the project become roots. Everything
                // below them is reached through DecomposedIfcProducts.
                List<IfcProduct> ifcProducts = db.Project.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>().ToList();
                Dictionary<string, IfcProduct> products = new Dictionary<string, IfcProduct>();
                // The three settings objects must exist before simplify runs, since it reads them
                // through the fields.
                optimizationSetting = new IfcRepresentationItem.GeometryOptimizeOptions(db);
                optimizationSetting.DeviationTolerance = optimizationSetting.ShortLineLength = options.DeviationTolerance;
                optimizationSetting.OptimizeFaceted = true;
                calLVProps = new IfcRepresentationItem.GeometryGenerateOptions(db);
                calLVProps.DeviationTolerance = options.DeviationTolerance;
                tesslateToIFCSetting = new IfcRepresentationItem.GeometryToIfcOptions(options.DeviationTolerance, db);
                tesslateToIFCSetting.MergeMeshCoPlanarFaces = false;
                IfcRepresentationItem.ToleranceSettings toleranceSettings = new IfcRepresentationItem.ToleranceSettings(db.Tolerance);
                m_geometryContext = new IfcRoot.GeometryContext(db, ModelView.Ifc2x3Coordination, toleranceSettings);
                toleranceSettings.IsSet = false;

                // Each instance of a declared type product gets its own optimize options with a
                // one-degree angle tolerance (π/180 radians). ApplyNominatedProfile is tried
                // first. Only when it leaves no profile is a swept-area profile extracted from the
                // instance, starting from the world XY plane.
                foreach (IfcTypeProduct ifcTP in db.Project.DeclaredTypes().OfType<IfcTypeProduct>())
                {
                    foreach (IfcProduct inst in ifcTP.Types.RelatedObjects.OfType<IfcProduct>().ToList())
                    {
                        IfcRepresentationItem.GeometryOptimizeOptions gos = new IfcRepresentationItem.GeometryOptimizeOptions(db);
                        gos.OptimizeFaceted = true;
                        gos.DeviationTolerance = options.DeviationTolerance;
                        gos.AngleTolerance = Math.PI / 180;
                        if (inst.Representation != null)
                        {
                            (inst as IfcBuiltElement)?.ApplyNominatedProfile(gos, cache);
                            if (gos.NominatedProfile == null)
                            {
                                IfcSweptAreaSolid sa = null;
                                Plane wcs = Plane.WorldXY;
                                inst.extractProfile(ref wcs, ref sa, new List<IfcBooleanOperand>());
                                if (sa != null)
                                    gos.NominatedProfile = sa.SweptArea;
                            }
                        }
                    }
                }

                // Each root starts with no parent, removal not forced, and an empty set of seen
                // element names.
                foreach (IfcProduct root in ifcProducts)
                    simplify(root, null, false, new Dictionary<string, IfcElement>(), cache);
                // When the first root's placement lies in the XY plane, the minimum corner of its
                // bounding box becomes the new origin. Each root absorbs that point and then gets
                // a relative placement at it. For example, a box from (100,200,0) to (150,260,10)
                // moves the origin to (100,200,0).
                IfcProduct ifcPA = ifcProducts.FirstOrDefault();
                if (ifcPA != null && ifcPA.ObjectPlacement.IsXYPlane(dTol))
                {
                    BoundingBox bb = ifcPA.GetBoundingBox(false);
                    Vector3d v = bb.Diagonal;
                    // Skipped when the diagonal is not longer than the database tolerance, for
                    // example when the root has no measurable geometry.
                    if (v.Length > dTol)
                    {
                        Point3d pt = bb.Min;
                        // One id set is shared by every root within this pass.
                        HashSet<int> ids = new HashSet<int>();
                        foreach (IfcProduct inst in ifcProducts)
                        {
                            inst.absorbBasePoint(pt, ids);
                            IfcLocalPlacement lp = inst.ObjectPlacement as IfcLocalPlacement;
                            if (lp != null)
                                lp.RelativePlacement = new IfcAxis2Placement3D(new IfcCartesianPoint(db, pt));
                        }
                    }
                }
                // The products dictionary is shared by every decimate call of this file.
                foreach (IfcProduct root in ifcProducts)
                {
                    foreach (IfcProduct e in root.DecomposedIfcProducts())
                        e.decimate(root, products, options, m_excludes, m_removeIds);
                }
                // markProcessed, the library Simplify calls and each product's simplify run only
                // after the private simplify and decimate have finished.
                db.Project.markProcessed(file, done);
                db.Project.Simplify();
                foreach (IfcProduct root in ifcProducts)
                    foreach (IfcProduct ifcChild in root.DecomposedIfcProducts())
                        ifcChild.simplify();

                // With IFC2x3ShapeRepresentations, tessellated items are resolved through
                // updateBRep. Otherwise, for releases up to IFC2x3, updateReps runs with an
                // Ifc4NotAssigned context.
                if (m_options.IFC2x3ShapeRepresentations)
                {
                    foreach (IfcProduct root in ifcProducts)
                        updateBRep(root);
                }
                else
                {
                    if (db.Release <= ReleaseVersion.IFC2x3)
                    {
                        IfcRepresentationItem.ToleranceSettings repSettings = new IfcRepresentationItem.ToleranceSettings(db.Tolerance) { IsSet = false };
                        db.Project.updateReps(new IfcRoot.GeometryContext(db, ModelView.Ifc4NotAssigned, repSettings));
                    }
                }

                // Products recorded for removal get their references cleaned. Any other entity
                // found under the id is disposed. Ids with no entity are skipped.
                foreach (int id in m_removeIds)
                {
                    BaseClassIfc bc = db[id];
                    if (bc is IfcProduct ifcP)
                        ifcP.cleanReferences();
                    else if (bc != null)
                        bc.Dispose(false);
                }
                // The base point from existing.ifc is applied only after removals, so removed
                // products are not shifted.
                if (basePoint.IsValid)
                {
                    HashSet<int> ids = new HashSet<int>();
                    foreach (IfcProduct inst in ifcProducts)
                        inst.absorbBasePoint(basePoint, ids);
                }
                // The output is a duplicate of the project in a new database, which leaves behind
                // entities no longer reachable from the project. Axis representations are never
                // copied, and properties are copied only if the option asks.
                DuplicateOptions duplOptions3 = new DuplicateOptions(db.Tolerance);
                duplOptions3.DuplicateAxisRepresentations = false;
                duplOptions3.DuplicateProperties = options.DuplicateProperties;
                IfcProject project = db.Project.DuplicateProject(duplOptions3);

                // When properties are not duplicated, the property sets on the project, the
                // uppermost site and the uppermost building are still carried over. Only
                // IfcPropertySet definitions are copied.
                List<IfcRelDefinesByProperties> lstRelPsets = new List<IfcRelDefinesByProperties>();
                if (!duplOptions3.DuplicateProperties)
                {
                    lstRelPsets.AddRange(db.Project.IsDefinedBy);
                    IfcSite site = db.Project.UppermostSite();
                    if (site != null)
                        lstRelPsets.AddRange(site.IsDefinedBy);
                    IfcBuilding bldg = db.Project.UppermostBuilding();
                    if (bldg != null)
                        lstRelPsets.AddRange(bldg.IsDefinedBy);
                    // Switched on here so the explicit property-set duplicates below copy their
                    // properties.
                    duplOptions3.DuplicateProperties = true;
                    foreach (IfcRelDefinesByProperties rel in lstRelPsets)
                    {
                        List<IfcObjectDefinition> lst = new List<IfcObjectDefinition>();
                        foreach (IfcObjectDefinition lo in rel.RelatedObjects)
                        {
                            // Related objects are looked up in the copy by GlobalId. Objects
                            // absent from the copy, such as removed ones, are skipped, and a
                            // relationship with none left copies nothing.
                            IfcObjectDefinition idd = project.Database[lo.GlobalId] as IfcObjectDefinition;
                            if (idd != null)
                                lst.Add(idd);
                        }
                        if (lst.Count > 0)
                        {
                            foreach (IfcPropertySet pset in rel.RelatingPropertyDefinition.OfType<IfcPropertySet>())
                            {
                                // Each property set is duplicated once and the clone is related to
                                // every object found, so the group keeps sharing one set.
                                IfcPropertySet psClone = project.Database.Factory.Duplicate(pset, duplOptions3);
                                if (psClone != null)
                                {
                                    foreach (IfcObjectDefinition i in lst)
                                        psClone.RelateObjectDefinition(i);
                                }
                            }
                        }
                    }
                }

                // Names are applied to the copy, so the written file carries the mapped-name
                // property sets while the source database does not.
                if (nameMap != null)
                {
                    foreach (IfcProduct ifcP in project.DecomposedIfcProducts())
                        nameMap.ApplyMappedNames(ifcP);
                }

                // The written file always gets a tolerance and context precision of 0.0001,
                // whatever the input used.
                double tol = 0.0001;
                project.Database.Tolerance = tol;
                foreach (IfcGeometricRepresentationContext irc in project.RepresentationContexts.OfType<IfcGeometricRepresentationContext>())
                    irc.Precision = tol;

                string thePath = Path.Combine(outFolder, file);
                ggBasic.printMessage(IfcTime.FormatSTEP(DateTime.Now) + " Writing File: " + thePath);
                // Both databases are disposed after writing. The removed-elements pass below reads
                // the input file again from disk.
                project.Database.WriteFile(thePath);
                project.Database.Dispose();
                db.Dispose();
                // Any exception in this block is discarded, so a failure writing the
                // removed-elements file does not stop the batch or change the return value.
                try
                {
                    if (options.WriteFilesForExcluded && !string.IsNullOrEmpty(optExcluded) && m_removeIds.Count > 0)
                    {
                        string path = Path.Combine(optExcluded, "Excluded-" + file);
                        ggBasic.printMessage(IfcTime.FormatSTEP(DateTime.Now) + " Writing Removed File: " + path);
                        // The ids in m_removeIds are looked up in this fresh read of the same
                        // input file.
                        db = new DatabaseIfc(f);
                        List<IfcProduct> pRemain = db.Project.DecomposedIfcProducts();
                        HashSet<string> necessary = new HashSet<string>();
                        foreach (IfcProduct p in pRemain)
                            p.populateNecessary(necessary, project);
                        DatabaseIfc output = new DatabaseIfc(db);
                        DuplicateOptions options2 = new DuplicateOptions(db.Tolerance);
                        foreach (int i in m_removeIds)
                        {
                            IfcProduct removed = db[i] as IfcProduct;
                            if (removed != null)
                            {
                                output.Factory.Duplicate<IfcProduct>(removed, options2);
                                // pending works as a first-in, first-out queue. Taking the head
                                // and appending its children duplicates every descendant of a
                                // removed product, level by level.
                                List<IfcProduct> pending = removed.DecomposedIfcProducts();
                                while (pending.Count > 0)
                                {
                                    IfcProduct next = pending.First();
                                    pending.RemoveAt(0);
                                    pending.AddRange(next.DecomposedIfcProducts());
                                    output.Factory.Duplicate<IfcProduct>(next, options2);
                                }
                            }
                        }
                        // Nothing is written when no project ended up in the output database.
                        if (output.Project != null)
                        {
                            ggBasic.printMessage(IfcTime.FormatSTEP(DateTime.Now) + " Writing Removed File: " + path);
                            output.WriteFile(path);
                        }
                        output.Dispose();
                    }
                }
                catch { }
            }
            catch (Exception e)
            {
                // The first failing file stops the whole batch. Files already written stay in the
                // output folder.
                ggBasic.printMessage("Error converting: " + file + "\n" + e.Message + "\n" + e.StackTrace);
                ggBasic.printMessage("Stopping Decimation");
                return false;
            }
        }
        ggBasic.printMessage("Decimation Complete");
        return true;
    }
    /// <summary>
    /// Walks the product and all its descendants. Each tessellated face set in every shape
    /// representation is replaced by the item resolved through m_geometryContext, and the original
    /// is kept when resolution returns null.
    /// </summary>
    void updateBRep(IfcProduct ifcProduct)
    {
        IfcProductDefinitionShape representation = ifcProduct.Representation;
        if (representation != null)
        {
            foreach (IfcShapeModel shape in representation.Representations)
            {
                // Iterates a ToList snapshot because the loop removes and adds items in the same
                // collection.
                foreach (IfcTessellatedFaceSet tfs in shape.Items.OfType<IfcTessellatedFaceSet>().ToList())
                {
                    IfcRepresentationItem newBRep = tfs.ResolveItem(m_geometryContext);
                    if (newBRep != null)
                    {
                        shape.Items.Remove(tfs);
                        shape.Items.Add(newBRep);
                    }
                }
            }
        }
        foreach (IfcProduct p in ifcProduct.DecomposedIfcProducts())
            updateBRep(p);
    }
    /// <summary>
    /// Recursive pass over the tree. It drops products, flattens nesting, rebases placements,
    /// inlines mapped items and filters or splits tessellated geometry. Removals go to m_removeIds.
    /// createdElements holds element names seen on the ancestor path and is copied per level so
    /// siblings do not see each other. noChange forces removal, but recursive calls always pass
    /// false because a removed product returns before recursing.
    /// </summary>
    private void simplify(IfcProduct ifcProduct, IfcProduct parent, bool noChange, Dictionary<string, IfcElement> createdElements, IfcProduct.GeometryCache geometryCache)
    {
        IfcElement ifcElement = ifcProduct as IfcElement;
        IfcProductDefinitionShape ifcRepresentation = ifcProduct.Representation;
        // A leaf with neither geometry nor children is detached at once and is not recorded in
        // m_removeIds.
        if (ifcRepresentation == null && ifcProduct.DecomposedIfcProducts().Count == 0)
        {
            ifcProduct.cleanReferences();
            return;
        }
        // Collapses a chain of single children that share the element's name case-insensitively
        // and have no geometry, then attaches what lies below the chain to this element. For
        // example, element "Wall" with sole child "wall" (no geometry) holding two parts ends with
        // the two parts attached to "Wall".
        if (ifcElement != null && ifcElement.Representation == null)
        {
            List<IfcProduct> products0 = ifcProduct.DecomposedIfcProducts();
            if (products0.Count == 1)
            {
                bool found = false;
                IfcProduct element = products0[0];
                while (String.Compare(element.Name, ifcProduct.Name, true) == 0 && element.Representation == null)
                {
                    found = true;
                    products0 = element.DecomposedIfcProducts();
                    if (products0.Count != 1)
                        break;
                    element = products0[0];
                }
                // If the chain ends on a single child with a different name or with geometry,
                // products0 holds that child and it is attached directly.
                if (found)
                {
                    foreach (IfcProduct child in products0)
                        ifcProduct.AddElement(child);
                }
            }
        }
        // Siblings sharing a GlobalId are merged when neither has geometry. The duplicate's
        // children move to the first one seen and the duplicate is detached. Pairs where either
        // has geometry stay in place.
        List<IfcProduct> decomposition = ifcProduct.DecomposedIfcProducts();
        Dictionary<string, IfcProduct> productsByGuid = new Dictionary<string, IfcProduct>();
        HashSet<string> pointless = new HashSet<string>();
        foreach (IfcProduct child in decomposition)
        {
            IfcProduct found;
            if (productsByGuid.TryGetValue(child.GlobalId, out found))
            {
                if (found.Representation == null && child.Representation == null)
                {
                    List<IfcProduct> descending;
                    // pointless ensures that the first product's own single-level collapse runs
                    // only once, however many duplicates follow.
                    if (pointless.Add(found.GlobalId))
                    {
                        descending = found.DecomposedIfcProducts();
                        if (descending.Count == 1)
                        {
                            IfcProduct element = descending[0];
                            if (String.Compare(element.Name, child.Name, true) == 0 && element.Representation == null)
                            {
                                descending = element.DecomposedIfcProducts();
                                foreach (IfcProduct p in descending)
                                {
                                    found.AddElement(p);
                                }
                                element.cleanReferences();
                            }
                        }
                    }

                    // A single same-named child without geometry is skipped over, so its children
                    // are attached instead.
                    descending = child.DecomposedIfcProducts();
                    if (descending.Count == 1)
                    {
                        IfcProduct element = descending[0];
                        if (String.Compare(element.Name, child.Name, true) == 0 && element.Representation == null)
                            descending = element.DecomposedIfcProducts();
                    }
                    foreach (IfcProduct p in descending)
                    {
                        found.AddElement(p);
                    }
                    child.cleanReferences();
                }
                continue;
            }
            productsByGuid[child.GlobalId] = child;
        }
        // Re-read because the merges above change the decomposition.
        decomposition = ifcProduct.DecomposedIfcProducts();

        DatabaseIfc db = ifcProduct.Database;
        double tol = ifcProduct.Database.Tolerance;
        bool toRemove = noChange;
        // Owner history is cleared on every product this pass visits.
        ifcProduct.OwnerHistory = null;
        // The name list is checked before the GUID list. Both are exact, case-sensitive matches.
        if (m_removeNames.Contains(ifcProduct.Name))
            toRemove = true;
        else if (m_removeGuids.Contains(ifcProduct.GlobalId))
            toRemove = true;
        IfcLocalPlacement ilp = ifcProduct.ObjectPlacement as IfcLocalPlacement;

        if (!toRemove)
        {
            // Checked again because the merges above may have emptied the product.
            if (ifcRepresentation == null && decomposition.Count == 0)
            {
                ifcProduct.cleanReferences();
                return;
            }
            // A non-empty Guid fills an element's Tag only when the Tag is blank.
            if (ifcProduct.Guid != Guid.Empty && ifcElement != null && String.IsNullOrEmpty(ifcElement.Tag))
                ifcElement.Tag = ifcProduct.Guid.ToString();

            // Rebases a product whose placement is not relative to its parent's. Equal planes
            // within tolerance give an identity placement under the parent. Otherwise the relative
            // placement becomes the product's plane expressed in the parent's basis. A placement
            // shared by more than one object is replaced rather than edited, so the other objects
            // keep theirs.
            if (parent != null && ilp != null && parent.ObjectPlacement != null)
            {
                if (ilp.PlacementRelTo.StepId != parent.ObjectPlacement.StepId)
                {
                    Plane p0 = ilp.PlacementPlane();
                    Plane p1 = parent.ObjectPlacement.PlacementPlane();
                    // Captured before any change, so placements that referenced the old one can be
                    // pointed at the current one afterwards.
                    List<IfcObjectPlacement> placements = ilp.ReferencedByPlacements.ToList();
                    if (BasicOpenNurbs.IsEqual(p0, p1, tol))
                    {
                        ifcProduct.ObjectPlacement = ilp = new IfcLocalPlacement(parent.ObjectPlacement, db.Factory.XYPlanePlacement);
                    }
                    else
                    {
                        if (ilp.PlacesObject.Count > 1)
                            ifcProduct.ObjectPlacement = ilp = new IfcLocalPlacement(parent.ObjectPlacement, ifcProduct.Database.Factory.XYPlanePlacement);
                        else
                            ilp.PlacementRelTo = parent.ObjectPlacement;

                        Plane transformPlane = BasicOpenNurbs.changeBasis(p1, p0);
                        ilp.RelativePlacement = new IfcAxis2Placement3D(ifcProduct.Database, transformPlane);
                    }
                    foreach (IfcObjectPlacement op in placements)
                        op.PlacementRelTo = ilp;
                }
            }
            // When the placement is an identity and the sole item is a mapped item whose map is
            // used once, the mapping target's frame moves into the placement. The target is then
            // replaced by a fresh operator that keeps the scale factors.
            if (ifcRepresentation != null)
            {
                if (ilp != null && ilp.RelativePlacement.IsXYPlane(db.Tolerance))
                {
                    List<IfcRepresentationItem> items = ifcRepresentation.Representations.SelectMany(x => x.Items).ToList();
                    if (items.Count == 1)
                    {
                        IfcMappedItem mi = items[0] as IfcMappedItem;
                        if (mi != null)
                        {
                            if (mi.MappingSource.mMapUsage.Count == 1)
                            {
                                IfcCartesianTransformationOperator3D ifcB = mi.MappingTarget as IfcCartesianTransformationOperator3D;
                                if (ifcB != null)
                                {
                                    Plane p1 = ifcB.getPlane();
                                    IfcAxis2Placement3D axis = new IfcAxis2Placement3D(ifcProduct.Database, p1);
                                    if (ilp.PlacesObject.Count > 1)
                                        ifcProduct.ObjectPlacement = ilp = new IfcLocalPlacement(ilp.PlacementRelTo, axis);
                                    else
                                        ilp.RelativePlacement = axis;

                                    IfcCartesianTransformationOperator3D res = new IfcCartesianTransformationOperator3D(ifcProduct.Database) { Scale = ifcB.Scale };
                                    IfcCartesianTransformationOperator3DnonUniform cto3d = ifcB as IfcCartesianTransformationOperator3DnonUniform;
                                    if (cto3d != null)
                                    {
                                        IfcCartesianTransformationOperator3DnonUniform nu3D = new IfcCartesianTransformationOperator3DnonUniform(ifcProduct.Database.Factory.Origin);
                                        res = nu3D;
                                        nu3D.Scale = ifcB.Scale;
                                        nu3D.Scale2 = cto3d.Scale2;
                                        nu3D.Scale3 = cto3d.Scale3;
                                    }
                                    Point3d pt0 = ifcB.LocalOrigin.Location;
                                    Vector3d v = ifcB.Axis3?.Vector3d ?? p1.ZAxis;
                                    // IsParallelTo returns 1 only for same-direction parallel
                                    // vectors. An axis matching the frame is left unset, while a
                                    // tilted or reversed axis is stored, with RemapToPlaneSpace
                                    // expressing it in the frame's local coordinates.
                                    if (v.IsParallelTo(p1.ZAxis) != 1)
                                    {
                                        p1.RemapToPlaneSpace(pt0 + v, out Point3d pt);
                                        res.Axis3 = new IfcDirection(db, pt.X, pt.Y, pt.Z);
                                    }
                                    v = ifcB.Axis2?.Vector3d ?? p1.YAxis;
                                    if (v.IsParallelTo(p1.YAxis) != 1)
                                    {
                                        p1.RemapToPlaneSpace(pt0 + v, out Point3d pt);
                                        res.Axis2 = new IfcDirection(db, pt.X, pt.Y, pt.Z);
                                    }
                                    v = ifcB.Axis1?.Vector3d ?? p1.XAxis;
                                    if (v.IsParallelTo(p1.XAxis) != 1)
                                    {
                                        p1.RemapToPlaneSpace(pt0 + v, out Point3d pt);
                                        res.Axis1 = new IfcDirection(db, pt.X, pt.Y, pt.Z);
                                    }
                                    mi.MappingTarget = res;
                                }
                            }
                        }
                    }
                }
                // Representations of the same RepresentationIdentifier and RepresentationType are
                // merged into the first one.
                // For example, two 'Body' representations become one holding both item lists.
                if (ifcProduct.Representation.Representations.Count > 1)
                {
                    // The key joins the identifier and the type with '|', so 'Body|Brep' and
                    // 'Body|Tessellation' stay separate.
                    Dictionary<string, IfcShapeRepresentation> imgBySt = new Dictionary<string, IfcShapeRepresentation>();
                    foreach (IfcShapeRepresentation img in ifcProduct.Representation.Representations.ToList())
                    {
                        IfcShapeRepresentation existing;
                        string repKey = img.RepresentationIdentifier + "|" + img.RepresentationType;
                        if (imgBySt.TryGetValue(repKey, out existing))
                        {
                            existing.Items.AddRange(img.Items);
                            ifcProduct.Representation.Representations.Remove(img);
                        }
                        else
                            imgBySt[repKey] = img;
                    }
                }
                // Inlines mapped items whose map is used only once. The map's items are
                // duplicated, moved by the mapping target transform times the map origin
                // transform, given the mapped item's style, and added in its place. Maps used more
                // than once stay mapped. On releases after IFC2x3, shell-based surface models are
                // swapped for the item they resolve to under the Ifc4Reference view.
                foreach (IfcShapeRepresentation ifcRepresentationNEW in ifcProduct.Representation.Representations.ToList())
                {
                    foreach (IfcRepresentationItem presItem in ifcRepresentationNEW.Items.ToList())
                    {
                        IfcMappedItem ifcMappedItem = presItem as IfcMappedItem;
                        if (ifcMappedItem != null)
                        {
                            IfcRepresentationMap brm = ifcMappedItem.MappingSource;
                            if (brm.mMapUsage.Count == 1)
                            {
                                IfcRepresentationItem.PointTransformer transformer = new IfcRepresentationItem.PointTransformer(ifcMappedItem.MappingTarget.Transform() * brm.MappingOrigin.Transform());
                                ifcRepresentationNEW.Items.Remove(ifcMappedItem);
                                foreach (IfcRepresentationItem obj in brm.MappedRepresentation.Items.ToList())
                                {
                                    IfcRepresentationItem clone = obj;

                                    // Duplicating through a scratch database and back into the product's
                                    // database leaves the shared map items untouched. If duplication
                                    // fails, the original item is transformed in place instead.
                                    DatabaseIfc dbi = new DatabaseIfc(clone.Database);
                                    IfcRepresentationItem dup = clone.DuplicateItem(dbi, new DuplicateOptions(dbi.Tolerance));
                                    if (dup != null)
                                        clone = db.Factory.Duplicate(dup, new DuplicateOptions(db.Tolerance));

                                    clone.TransformGeometry(transformer);
                                    if (ifcMappedItem.StyledByItem != null)
                                        ifcMappedItem.StyledByItem.Item = clone;
                                    ifcRepresentationNEW.Items.Add(clone);
                                    ifcRepresentationNEW.replaceIfc2D(clone);
                                }
                            }
                        }
                        else if (ifcProduct.mDatabase.Release > ReleaseVersion.IFC2x3)
                        {
                            IfcShellBasedSurfaceModel sbsm = presItem as IfcShellBasedSurfaceModel;
                            if (sbsm != null)
                            {
                                IfcRepresentationItem tfs = sbsm.ResolveItem(new IfcRoot.GeometryContext(ifcProduct.Database, ModelView.Ifc4Reference, new IfcRepresentationItem.ToleranceSettings(ifcProduct.Database.Tolerance)));
                                if (tfs != null)
                                {
                                    if (sbsm.StyledByItem != null)
                                        sbsm.StyledByItem.Item = tfs;
                                    ifcRepresentationNEW.Items.Add(tfs);
                                    ifcRepresentationNEW.Items.Remove(sbsm);
                                }
                            }
                        }
                    }

                    // Rebuilds the item list. An item is dropped when its box diagonal is below
                    // the diagonal threshold or when either plan extent is below the plan
                    // threshold. For example, with a plan threshold of 0.05 a 0.2 by 0.03 box is
                    // dropped because 0.03 < 0.05. Non-tessellated items that pass are kept
                    // unchanged.
                    List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
                    foreach (IfcRepresentationItem item in ifcRepresentationNEW.Items.ToList())
                    {
                        IfcRepresentationItem kept = item;
                        List<IfcRepresentationItem> Replacements = new List<IfcRepresentationItem>();
                        if (m_boundingBoxThresholdSet)
                        {
                            BoundingBox bb = item.GetBoundingBox(false);
                            if (m_options.BoundingBoxDiagonalThreshold > 0)
                            {
                                Vector3d v = bb.Diagonal;
                                if (v.Length < m_options.BoundingBoxDiagonalThreshold)
                                    continue;
                            }
                            if (m_options.BoundingBoxPlanDimensionThreshold > 0)
                            {
                                double x = bb.Max.X - bb.Min.X;
                                double y = bb.Max.Y - bb.Min.Y;
                                if (x < m_options.BoundingBoxPlanDimensionThreshold || y < m_options.BoundingBoxPlanDimensionThreshold)
                                    continue;
                            }
                        }
                        IfcTessellatedFaceSet ifcTFS = item as IfcTessellatedFaceSet;
                        if (ifcTFS != null)
                        {
                            // Optimizes the face set in place. Sets left with no indices or faces
                            // are then dropped.
                            ifcTFS.GetOptimizedGeometry(optimizationSetting);
                            IfcTriangulatedFaceSet ifcTri = ifcTFS as IfcTriangulatedFaceSet;
                            if (ifcTri != null)
                            {
                                if (ifcTri.mCoordIndex.Count == 0)
                                    continue;
                            }
                            else
                            {
                                IfcPolygonalFaceSet ifcpfs = ifcTFS as IfcPolygonalFaceSet;
                                if (ifcpfs != null && ifcpfs.Faces.Count == 0)
                                    continue;
                            }
                            Mesh m = ifcTFS.GetAdjustedMesh(calLVProps, geometryCache);
                            if (m != null)
                            {
                                // A mesh without faces drops the item.
                                if (m.Faces.Count == 0)
                                    continue;
                                bool disjoints = false;
                                // Splits only when the option is on and the mesh has several
                                // pieces. A DisjointMeshThreshold of 0 means no limit, otherwise
                                // the count must be below it: with 10, four pieces split and
                                // twelve do not. The split is used only if the largest piece has
                                // more than one face.
                                if (m_options.SplitDisjointMesh && m.DisjointMeshCount > 1)
                                {
                                    if (m_options.DisjointMeshThreshold == 0 || m.DisjointMeshCount < m_options.DisjointMeshThreshold)
                                    {
                                        Mesh[] disjointMeshes = m.SplitDisjointPieces();
                                        if (disjointMeshes != null)
                                        {
                                            if (disjointMeshes.Select(x => x.Faces.Count).OrderBy(x => x).Last() > 1)
                                            {
                                                disjoints = true;
                                                ifcRepresentationNEW.Items.Remove(item);
                                                foreach (Mesh mesh in disjointMeshes)
                                                {
                                                    // Each piece is filtered again against its own
                                                    // bounding box. When every piece fails, the item is
                                                    // dropped entirely.
                                                    if (m_boundingBoxThresholdSet)
                                                    {
                                                        BoundingBox bbC = mesh.GetBoundingBox(true);
                                                        if (m_options.BoundingBoxDiagonalThreshold > 0)
                                                        {
                                                            Vector3d v = bbC.Diagonal;
                                                            if (v.Length < m_options.BoundingBoxDiagonalThreshold)
                                                                continue;
                                                        }
                                                        if (m_options.BoundingBoxPlanDimensionThreshold > 0)
                                                        {
                                                            double x = bbC.Max.X - bbC.Min.X;
                                                            double y = bbC.Max.Y - bbC.Min.Y;
                                                            if (x < m_options.BoundingBoxPlanDimensionThreshold || y < m_options.BoundingBoxPlanDimensionThreshold)
                                                                continue;
                                                        }
                                                    }
                                                    Replacements.Add(IfcTessellatedFaceSet.convertToIfc(db, mesh, tesslateToIFCSetting, new List<int>()));
                                                }
                                                if (Replacements.Count == 0)
                                                    kept = null;
                                            }
                                        }
                                    }
                                }
                                // An unsplit open mesh, or an item that produced no mesh, is
                                // marked as not closed.
                                if (!disjoints && !m.IsClosed)
                                    ifcTFS.Closed = false;
                            }
                            else
                                ifcTFS.Closed = false;

                            if (Replacements.Count > 0)
                            {
                                // The original style moves to the first replacement, and a new
                                // styled item with the same styles is created for each
                                // replacement.
                                IfcStyledItem ifcSI = item.StyledByItem;
                                if (ifcSI != null)
                                {
                                    ifcSI.Item = Replacements.First();
                                    foreach (IfcRepresentationItem obj in Replacements)
                                        new IfcStyledItem(obj, ifcSI.Styles);
                                }
                            }
                        }
                        if (Replacements.Count > 0)
                            items.AddRange(Replacements);
                        else if (kept != null)
                            items.Add(kept);
                    }
                    // An emptied representation is removed. A product left with no representations
                    // loses its Representation and is removed as well.
                    if (items.Count == 0)
                        ifcProduct.Representation.Representations.Remove(ifcRepresentationNEW);
                    else
                    {
                        ifcRepresentationNEW.Items.Clear();
                        ifcRepresentationNEW.Items.AddRange(items);
                    }
                }
                if (ifcProduct.Representation.Representations.Count == 0)
                {
                    ifcProduct.Representation = null;
                    toRemove = true;
                }
            }
        }
        // Removed products are detached and recorded, and their children are not visited.
        // DecimateFile later cleans them up and can write them to the removed-elements file.
        if (toRemove)
        {
            ifcProduct.cleanReferences();
            m_removeIds.Add(ifcProduct.StepId);
            return;
        }

        // found2 marks an element whose name already appears among its ancestors. Its children
        // then recurse with no name tracking and are ungrouped into it afterwards. For example,
        // assembly "Frame" nested inside element "Frame" sets found2 for the inner one.
        bool found2 = false;
        {
            Dictionary<string, IfcElement> elementsByName = createdElements != null ? new Dictionary<string, IfcElement>(createdElements) : null;
            if (createdElements != null && ifcElement != null && !String.IsNullOrEmpty(ifcElement.Name))
            {
                if (createdElements.ContainsKey(ifcElement.Name))
                {
                    elementsByName = null;
                    found2 = true;
                }
                else
                    elementsByName[ifcElement.Name] = ifcElement;
            }

            foreach (IfcProduct child in decomposition)
            {
                simplify(child, ifcProduct, toRemove, elementsByName, geometryCache);
            }
            decomposition = ifcProduct.DecomposedIfcProducts();
            if (found2)
            {
                foreach (IfcProduct child in decomposition)
                    child.ungroupChildren(ifcProduct);
            }
            else if (ifcElement != null && m_options.ElementAssemblyMergeThreshold > 0 && decomposition.Count > m_options.ElementAssemblyMergeThreshold)
                createElementAssemblies(ifcElement, decomposition);
            decomposition = ifcProduct.DecomposedIfcProducts();
            // In each child's representations, all open triangulated face sets are joined into the
            // first one. For example, three open sets leave one set holding all three.
            foreach (IfcProduct child in decomposition)
            {
                if (child.Representation != null)
                {
                    foreach (IfcShapeModel item in child.Representation.Representations)
                    {
                        List<IfcTriangulatedFaceSet> tfss = new List<IfcTriangulatedFaceSet>();
                        foreach (IfcTriangulatedFaceSet tfs in item.Items.OfType<IfcTriangulatedFaceSet>())
                        {
                            if (tfs.mClosed == IfcLogicalEnum.FALSE)
                                tfss.Add(tfs);
                        }
                        if (tfss.Count > 1)
                        {
                            IfcTriangulatedFaceSet first = tfss.First();
                            tfss.RemoveAt(0);
                            foreach (IfcTriangulatedFaceSet tfs in tfss)
                                item.Items.Remove(tfs);
                            first.join(tfss);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs a local placement on the root, and every placement relative to it must also be local,
    /// otherwise nothing changes. Descendants with geometry get their items transformed into the
    /// root's frame and share one identity placement under it. They are then grouped by name and
    /// clustered by overlapping bounding boxes.
    /// </summary>
    private void createElementAssemblies(IfcElement root, List<IfcProduct> decomposition)
    {
        if (decomposition.Count == 0)
            return;
        IfcLocalPlacement ilp = root.ObjectPlacement as IfcLocalPlacement;
        if (ilp == null)
            return;
        List<IfcLocalPlacement> references = ilp.mReferencedByPlacements.OfType<IfcLocalPlacement>().ToList();
        if (references.Count != ilp.mReferencedByPlacements.Count)
            return;
        DatabaseIfc db = root.Database;
        double dTol = db.Tolerance;
        // An identity root placement takes the relative placement of the first placement that
        // refers to it.
        if (ilp.RelativePlacement.IsXYPlane(dTol))
            ilp.RelativePlacement = references.First().RelativePlacement;

        Plane references0 = root.ObjectPlacement.PlacementPlane();
        List<IfcProduct> children = decomposition.SelectMany(x => x.Extract<IfcProduct>()).Where(x => x.Representation != null).ToList();
        IfcLocalPlacement projectX = new IfcLocalPlacement(root.ObjectPlacement, db.Factory.XYPlanePlacement);

        foreach (IGrouping<string, IfcProduct> family in children.GroupBy(x => x.Name))
        {
            List<ProductBounds> ebbs = new List<ProductBounds>();
            foreach (IfcProduct ifcChild in family)
            {
                IfcLocalPlacement lp = ifcChild.ObjectPlacement as IfcLocalPlacement;
                Plane p1 = lp.PlacementPlane();
                // Maps the child's geometry from its own placement into the root placement's
                // frame, so projectX can stand in for the child's placement.
                Transform transform = Transform.ChangeBasis(BasicOpenNurbs.changeBasis(references0, p1), Plane.WorldXY);
                ifcChild.Representation.TransformItems(transform);
                ifcChild.ObjectPlacement = projectX;
                BoundingBox bb = ifcChild.Representation.ComputeBoundingBox(false, dTol);
                Vector3d v = bb.Diagonal;
                // Boxes grow by a twentieth of their diagonal, so near-touching parts overlap. A
                // diagonal of 2.0 inflates by 0.1 on every side.
                bb.Inflate(v.Length / 20);
                ebbs.Add(new ProductBounds(ifcChild, bb));
            }
            // Largest boxes are placed first. Each box joins the first cluster it intersects, or
            // starts a new one.
            List<ProductBounds> ebbs2 = ebbs.OrderByDescending(x => x.Bounds.Diagonal.Length).ToList();
            List<ProductCluster> clusters = new List<ProductCluster>();
            foreach (ProductBounds ebb in ebbs2)
            {
                BoundingBox bbA = ebb.Bounds;
                bool inserted = false;
                foreach (ProductCluster cluster in clusters)
                {
                    BoundingBox intersection = BoundingBox.Intersection(cluster.Bounds, bbA);
                    if (intersection.IsValid)
                    {
                        cluster.Products.Add(ebb.Product);
                        // Bounds is a field of a class, so Union grows the stored box in place.
                        cluster.Bounds.Union(bbA);
                        inserted = true;
                        break;
                    }
                }
                if (!inserted)
                    clusters.Add(new ProductCluster(ebb.Product, bbA));
            }

            // Repeats pairwise merging until a full pass merges nothing. range is a copy taken
            // before the inner loop, so later merges in the same pass are tested against the older
            // bounds until the next pass.
            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int i = 0; i < clusters.Count - 1; i++)
                {
                    ProductCluster one = clusters[i];
                    if (one == null)
                        continue;
                    BoundingBox range = one.Bounds;
                    for (int j = i + 1; j < clusters.Count; j++)
                    {
                        ProductCluster two = clusters[j];
                        if (two == null)
                            continue;
                        BoundingBox intersection = BoundingBox.Intersection(range, two.Bounds);
                        if (intersection.IsValid)
                        {
                            merged = true;
                            one.Bounds.Union(two.Bounds);
                            one.Products.AddRange(two.Products);
                            clusters[j] = null;
                        }
                    }
                }
            }
            clusters = clusters.Where(x => x != null).ToList();
            // Aggregates when there is more than one cluster, or when the single cluster has more
            // than twice the threshold in products. With a threshold of 5, one cluster of 11 is
            // aggregated and one of 10 is not.
            if (clusters.Count > 1 || clusters[0].Products.Count > (m_options.ElementAssemblyMergeThreshold * 2))
            {
                foreach (ProductCluster cluster in clusters)
                {
                    if (cluster != null)
                    {
                        // The first product of each cluster becomes the aggregate, and every other
                        // member is detached and added to it.
                        IfcProduct first = cluster.Products.First();
                        foreach (IfcProduct ifcChild in cluster.Products.Skip(1))
                        {
                            ifcChild.cleanReferences();
                            first.AddToElementAggregation(ifcChild);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// StepIds of products removed while processing the current file, cleared before each file.
    /// </summary>
    private HashSet<int> m_removeIds = new HashSet<int>();
    /// <summary>
    /// Names from include.txt. Never cleared, so they accumulate across calls on one instance.
    /// </summary>
    private HashSet<string> m_removeNames = new HashSet<string>();
    private HashSet<string> m_excludes = new HashSet<string>();
    private HashSet<string> m_removeGuids = new HashSet<string>();
    /// <summary>
    /// Recomputed at the start of every DecimateFile call from the two threshold options.
    /// </summary>
    private bool m_boundingBoxThresholdSet = true;
    /// <summary>
    /// Unset until an existing.ifc parse succeeds, then kept for later files and calls.
    /// </summary>
    private Point3d basePoint = Point3d.Unset;

    /// <summary>
    /// Reads a delimited text file whose delimiter and header prefixes come from StringTable, and
    /// builds a map from GlobalId to replacement name. Without both a name and a guid column the
    /// map stays empty. A row with a guid and a name maps directly. A row with only an id is kept
    /// pending, and a later row without a guid gives its name to the pending row named by its
    /// parent id.
    /// </summary>
    internal class NameMapLoader
    {
        internal Dictionary<string, string> ReplacementNames = new Dictionary<string, string>();
        private Dictionary<string, Tuple<string, string>> m_pendingById = new Dictionary<string, Tuple<string, string>>();

        public NameMapLoader(string path)
        {
            TextFieldParser parser = new TextFieldParser(path);
            parser.TextFieldType = FieldType.Delimited;
            parser.SetDelimiters(new string[] { StringTable.DecodeString(101163) });
            string[] headers = parser.ReadFields();
            int parentColumn = -1;
            int idColumn = -1;
            int guidColumn = -1;
            int nameColumn = -1;
            for (int i = 0; i < headers.Length; i++)
            {
                string header = headers[i];
                if (header.StartsWith(StringTable.DecodeString(101168)))
                    parentColumn = i;
                else if (header.StartsWith(StringTable.DecodeString(101121)))
                    idColumn = i;
                else if (header.StartsWith(StringTable.DecodeString(101132)))
                    guidColumn = i;
                else if (header.StartsWith(StringTable.DecodeString(101144)))
                    nameColumn = i;
            }
            if (nameColumn < 0 || guidColumn < 0)
                return;
            while (!parser.EndOfData)
            {
                string[] fields = parser.ReadFields();
                int count = fields.Length;
                try
                {
                    string name = nameColumn < count ? fields[nameColumn] : "";
                    string guid = guidColumn < count ? fields[guidColumn] : "";
                    // The parent and id columns are read only when their index is above zero and
                    // within the row.
                    string parentId = parentColumn > 0 && parentColumn < count ? fields[parentColumn] : "";
                    string id = idColumn > 0 && idColumn < count ? fields[idColumn] : "";
                    if (!string.IsNullOrEmpty(guid))
                    {
                        if (!string.IsNullOrEmpty(name))
                            ReplacementNames[guid] = name;
                        else if (!string.IsNullOrEmpty(id))
                            m_pendingById[id] = new Tuple<string, string>(parentId, guid);
                    }
                    else if (!string.IsNullOrEmpty(parentId))
                    {
                        string current = parentId;
                        // Pending entries are stored only with a non-empty guid, so the first id
                        // found ends the walk. A child row must come after its parent row to find
                        // it.
                        while (true)
                        {
                            Tuple<string, string> pending;
                            if (!m_pendingById.TryGetValue(current, out pending))
                                break;
                            if (!string.IsNullOrEmpty(pending.Item2))
                            {
                                ReplacementNames[pending.Item2] = name;
                                break;
                            }
                            if (string.IsNullOrEmpty(pending.Item1))
                                break;
                            current = pending.Item1;
                        }
                    }
                }
                catch { }
            }
        }
        internal void ApplyMappedNames(IfcProduct product)
        {
            // An empty map skips the tree walk entirely.
            if (ReplacementNames.Count == 0)
                return;
            applyNames(product);
        }
        /// <summary>
        /// Recursive over the whole decomposition. Every product whose GlobalId is mapped gets a
        /// new property set holding one label value with the mapped name.
        /// </summary>
        private void applyNames(IfcProduct product)
        {
            string name;
            if (ReplacementNames.TryGetValue(product.GlobalId, out name))
            {
                string label = StringTable.DecodeString(101205);
                new IfcPropertySet(product, label, new IfcPropertySingleValue(product.Database, label, new IfcLabel(name)));
            }
            foreach (IfcProduct child in product.DecomposedIfcProducts())
                applyNames(child);
        }
    }
    /// <summary>
    /// Accumulates products whose inflated boxes overlap. Bounds is a field rather than a property
    /// so that Union can grow it in place.
    /// </summary>
    internal class ProductCluster
    {
        internal List<IfcProduct> Products = new List<IfcProduct>();
        internal BoundingBox Bounds = BoundingBox.Empty;
        internal ProductCluster(IfcProduct product, BoundingBox bounds)
        {
            Products.Add(product);
            Bounds = bounds;
        }
    }
}
