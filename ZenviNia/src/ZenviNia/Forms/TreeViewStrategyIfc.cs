/*
 * Builds and serves the right-click menu for a tree of IFC nodes, and handles the tree's save,
 * search, export and redraw commands. The constructor creates one context menu and hooks its
 * Opening event, so the menu's items are rebuilt on every opening from the data item of the node
 * selected at that moment. Each menu item is a lambda that captures the entity, or a typed cast of
 * it, taken when the menu opened; clicking it copies text to the clipboard, adds Rhino geometry,
 * saves the database or exports. The Clicked handlers near the end act on CurrentNode instead of
 * the right-clicked selection. SaveDatabase writes the IFC file and clears the needsRefresh flag,
 * and RedrawEntity switches the shared Rhino event watcher off while it draws.
 */
using System;
using ZenviNia.Ifc;
using System.Linq;
using Rhino.UI;
using ZenviNia.SolviFen;

namespace ZenviNia.Forms
{
    /// <summary>
    /// Tree strategy for TreeNodeBaseIfc nodes that adds IFC-specific commands to the generic
    /// TreeViewStrategy, mostly through a context menu whose content depends on the IFC type of the
    /// selected node's data item.
    /// </summary>
    public class TreeViewStrategyIfc : TreeViewStrategy<TreeNodeBaseIfc>
    {
        /// <summary>
        /// The menu starts empty. Its items are created only in OnContextMenuOpening, so they
        /// reflect the selection at the time the menu opens, not at construction.
        /// </summary>
        public TreeViewStrategyIfc() : base()
        {
            ContextMenu = new Eto.Forms.ContextMenu();
            ContextMenu.Opening += OnContextMenuOpening;
        }
        /// <summary>
        /// Asks a yes/no question and saves only the database of the last root item. Earlier root
        /// items are never saved here, even when several models are loaded.
        /// </summary>
        internal void ConfirmSaveLast()
        {
            // Any answer other than Yes, including closing the dialog, returns without writing
            // anything.
            ShowMessageResult result = Dialogs.ShowMessage(StringTable.DecodeString(4063), StringTable.DecodeString(3855), ShowMessageButton.YesNo, ShowMessageIcon.Question);
            if (result != ShowMessageResult.Yes)
                return;
            // The pattern match skips saving when the last root item is not a TreeNodeBaseIfc.
            if (RootItems.Last() is TreeNodeBaseIfc treeNodeBaseIfc)
                SaveDatabase(treeNodeBaseIfc.DataItem.Database);
        }
        /// <summary>
        /// Shared save path for ConfirmSaveLast and the context menu's save item on IfcContext
        /// nodes. The flag is cleared only after WriteFile returns, so an exception from WriteFile
        /// leaves needsRefresh unchanged.
        /// </summary>
        internal void SaveDatabase(DatabaseIfc idb)
        {
            idb.WriteFile();
            needsRefresh = false;
        }
        /// <summary>
        /// Looks for the first root node whose object definition can find a product matching the
        /// filter, then reveals and selects that product. Example: with two roots where only the
        /// second contains a match, the first is skipped and only the second is expanded. If
        /// nothing matches, the tree is left unchanged.
        /// </summary>
        internal void SelectProduct(string filter)
        {
            foreach (TreeNodeBaseIfc childNode in RootItems.OfType<TreeNodeBaseIfc>())
            {
                // Root nodes whose data item is not an IfcObjectDefinition are skipped, as are
                // those where FindProduct returns null for the filter.
                if (!(childNode.DataItem is IfcObjectDefinition ifcObjectDefinition) || ifcObjectDefinition.FindProduct(filter) == null)
                    continue;
                // Any exception from expanding, reloading, selecting or focusing is swallowed, and
                // the loop moves on to the next root. A failure therefore leaves no message and
                // may leave a node expanded without a selection.
                try
                {
                    // The node is expanded and reloaded before SelectInTree is called, so the
                    // selection runs against the node's refreshed children.
                    childNode.ExpandNode();
                    ReloadItem(childNode);
                    ifcObjectDefinition.SelectInTree(this, filter);
                    Focus();
                    // Returning after the first success means only one root is ever searched into,
                    // even if later roots also contain a match.
                    return;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Rebuilds the whole menu on each opening. A Copy submenu is always added, and a Show
        /// submenu is added only when the entity is flagged as geometric, redrawable or having
        /// openings, and only if that submenu gets at least one item. Last come save, find and
        /// prompt items for contexts, or export items for objects and type objects.
        /// </summary>
        private void OnContextMenuOpening(object sender, EventArgs e)
        {
            // Only Eto context menus are handled. The sender is used rather than the ContextMenu
            // property, but both refer to the menu hooked in the constructor.
            if (!(sender is Eto.Forms.ContextMenu contextMenu))
                return;
            // Clearing happens before the null checks, so a node without a data item, or no
            // selection at all, opens an empty menu instead of one holding the previous node's
            // items.
            contextMenu.Items.Clear();
            TreeNodeBaseIfc selectedNode = SelectedNode;
            if (selectedNode == null)
                return;
            BaseClassIfc entity = selectedNode.DataItem;
            if (entity == null)
                return;
            // These three flags decide whether the Show submenu is built. redraw also adds the
            // redraw item, and hasOpenings adds the openings item.
            bool redraw = false;
            bool hasOpenings = false;
            bool geometric = false;
            // Every cast is done once up front with as, so each variable is null unless the entity
            // has that type. The click lambdas below capture these locals, not the tree selection,
            // so they keep acting on this entity even if the selection changes later.
            IfcRoot root = entity as IfcRoot;
            IfcCartesianPoint cartesianPoint = entity as IfcCartesianPoint;
            IfcCartesianPointList cartesianPointList = entity as IfcCartesianPointList;
            IfcDirection direction = entity as IfcDirection;
            IfcElement element = entity as IfcElement;
            // Only elements with at least one entry in HasOpenings get the openings display item.
            if (element != null && element.HasOpenings.Count > 0)
                hasOpenings = true;
            IfcObject ifcObject = entity as IfcObject;
            IfcTypeObject typeObject = entity as IfcTypeObject;
            NamedObjectIfc namedObject = entity as NamedObjectIfc;

            // The Copy submenu is added on every opening that reaches this point. It holds at
            // least the two items that copy entity.ToString(), one first and one last, with
            // type-specific items in between.
            Eto.Forms.ButtonMenuItem copyMenu = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3935) };
            Eto.Forms.ButtonMenuItem copyData = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2213) };
            copyMenu.Items.Add(copyData);
            copyData.Click += (s, args) => ggBasic.SetClipboardText(entity.ToString());
            contextMenu.Items.Add(copyMenu);
            // The branches below are exclusive: an IfcRoot gets its identifier and name items, and
            // only non-roots can fall through to the point, direction, point list and property
            // cases, tried in that order.
            if (root != null)
            {
                Eto.Forms.ButtonMenuItem copyGlobalId = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2238) };
                copyMenu.Items.Add(copyGlobalId);
                copyGlobalId.Click += (s, args) => ggBasic.SetClipboardText(root.GlobalId);
                Eto.Forms.ButtonMenuItem copyGuid = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2193) };
                copyMenu.Items.Add(copyGuid);
                copyGuid.Click += (s, args) => ggBasic.SetClipboardText(root.Guid.ToString());
                // A Name item is offered only when the root has a non-empty name, so nothing empty
                // is ever copied.
                if (!string.IsNullOrEmpty(root.Name))
                {
                    Eto.Forms.ButtonMenuItem copyName = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2287) };
                    copyMenu.Items.Add(copyName);
                    copyName.Click += (s, args) => ggBasic.SetClipboardText(root.Name);
                }
                // Entries for object type, element type and tag are shown only when the value is
                // non-empty. Any IfcObject or IfcTypeObject also sets redraw, which by itself
                // makes the Show submenu appear for it.
                if (ifcObject != null || typeObject != null)
                {
                    if (ifcObject != null && !string.IsNullOrEmpty(ifcObject.ObjectType))
                    {
                        Eto.Forms.ButtonMenuItem copyObjectType = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2288) };
                        copyMenu.Items.Add(copyObjectType);
                        copyObjectType.Click += (s, args) => ggBasic.SetClipboardText(ifcObject.ObjectType);
                    }
                    // The element-type entry applies only to type objects that are IfcElementType.
                    // Other type objects get just the shared entries.
                    IfcElementType elementType = typeObject as IfcElementType;
                    if (elementType != null && !string.IsNullOrEmpty(elementType.ElementType))
                    {
                        Eto.Forms.ButtonMenuItem copyElementType = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2245) };
                        copyMenu.Items.Add(copyElementType);
                        copyElementType.Click += (s, args) => ggBasic.SetClipboardText(elementType.ElementType);
                    }
                    // element comes from the earlier IfcElement cast, so this tag entry appears
                    // for IfcObject elements inside this branch, never for type objects.
                    if (element != null && !string.IsNullOrEmpty(element.Tag))
                    {
                        Eto.Forms.ButtonMenuItem copyTag = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2108) };
                        copyMenu.Items.Add(copyTag);
                        copyTag.Click += (s, args) => ggBasic.SetClipboardText(element.Tag);
                    }
                    redraw = true;
                }
            }
            else if (cartesianPoint != null)
            {
                Eto.Forms.ButtonMenuItem copyPoint = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2048) };
                copyMenu.Items.Add(copyPoint);
                // The three coordinates are copied in X, Y, Z order with the same decoded
                // separator between each pair, and are formatted with double.ToString, so the
                // output follows the current culture.
                copyPoint.Click += (s, args) => ggBasic.SetClipboardText(cartesianPoint.CoordinateX.ToString() + StringTable.DecodeString(9223) + cartesianPoint.CoordinateY.ToString() + StringTable.DecodeString(9223) + cartesianPoint.CoordinateZ.ToString());
            }
            else if (direction != null)
            {
                Eto.Forms.ButtonMenuItem copyDirection = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2077) };
                copyMenu.Items.Add(copyDirection);
                // Same layout as the point entry, but using the direction ratios and a different
                // decoded separator.
                copyDirection.Click += (s, args) => ggBasic.SetClipboardText(direction.DirectionRatioX.ToString() + StringTable.DecodeString(9241) + direction.DirectionRatioY.ToString() + StringTable.DecodeString(9241) + direction.DirectionRatioZ.ToString());
            }
            else if (cartesianPointList != null)
            {
                Eto.Forms.ButtonMenuItem copyPoints = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2138) };
                copyMenu.Items.Add(copyPoints);
                // The text is built at click time, so it reflects the list's contents when
                // clicked. Points are numbered from 1. Example: a 3D list of two points produces
                // an entry starting with "1" and then one starting with "2", each holding three
                // coordinates and a closing string. A list that is neither 3D nor 2D copies an
                // empty string.
                copyPoints.Click += (s, args) =>
                {
                    string text = "";
                    int index = 1;
                    if (cartesianPointList is IfcCartesianPointList3D pointList3D)
                    {
                        foreach (Tuple<double, double, double> coord in pointList3D.CoordList)
                            text = text + (index++).ToString() + StringTable.DecodeString(9307) + coord.Item1.ToString() + StringTable.DecodeString(9643) + coord.Item2.ToString() + StringTable.DecodeString(9643) + coord.Item3.ToString() + StringTable.DecodeString(9644);
                    }
                    else if (cartesianPointList is IfcCartesianPointList2D pointList2D)
                    {
                        foreach (Tuple<double, double> coord in pointList2D.CoordList)
                            text = text + (index++).ToString() + StringTable.DecodeString(9307) + coord.Item1.ToString() + StringTable.DecodeString(9643) + coord.Item2.ToString() + StringTable.DecodeString(9644);
                    }
                    ggBasic.SetClipboardText(text);
                };
            }
            else
            {
                // Property values are handled only for non-roots that are not points, directions
                // or point lists. The Name item is always added for them, and the value item only
                // when NominalValue is non-null.
                IfcPropertySingleValue propertySingleValue = entity as IfcPropertySingleValue;
                if (propertySingleValue != null)
                {
                    Eto.Forms.ButtonMenuItem copyPropertyName = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2287) };
                    copyMenu.Items.Add(copyPropertyName);
                    copyPropertyName.Click += (s, args) => ggBasic.SetClipboardText(propertySingleValue.Name);
                    if (propertySingleValue.NominalValue != null)
                    {
                        Eto.Forms.ButtonMenuItem copyPropertyValue = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2474) };
                        copyMenu.Items.Add(copyPropertyValue);
                        copyPropertyValue.Click += (s, args) => ggBasic.SetClipboardText(propertySingleValue.NominalValue.Value.ToString());
                    }
                }
                else if (namedObject != null)
                {
                    Eto.Forms.ButtonMenuItem copyNamedName = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2287) };
                    copyMenu.Items.Add(copyNamedName);
                    copyNamedName.Click += (s, args) => ggBasic.SetClipboardText(namedObject.Name.ToString());
                }
            }
            Eto.Forms.ButtonMenuItem copyDetails = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2476) };
            copyMenu.Items.Add(copyDetails);
            copyDetails.Click += (s, args) => ggBasic.SetClipboardText(entity.ToString());

            // The first matching type wins. Classification references, object definitions and
            // owner histories mark the entity as redrawable, while placements, geometric and
            // topological items, shape models, vertical alignment segments and analysis models
            // mark it as geometric.
            if (entity is IfcClassificationReference)
                redraw = true;
            else if (entity is IfcObjectDefinition)
                redraw = true;
            else if (entity is IfcObjectPlacement)
                geometric = true;
            else if (entity is IfcOwnerHistory)
                redraw = true;
            else if (entity is IfcGeometricRepresentationItem)
                geometric = true;
            else if (entity is IfcTopologicalRepresentationItem)
                geometric = true;
            else if (entity is IfcShapeModel)
                geometric = true;
            else if (entity is IfcAlignmentVerticalSegment)
                geometric = true;
            else if (entity is IfcStructuralAnalysisModel)
                geometric = true;

            // Non-short-circuit OR on bools gives the same result as ||. Entities that match none
            // of the types above and have no openings get no Show submenu.
            if (geometric | redraw | hasOpenings)
            {
                // The submenu is filled first and attached to the context menu only at the end,
                // and only if it is not empty.
                Eto.Forms.ButtonMenuItem showMenu = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2537) };
                IfcProduct product = entity as IfcProduct;
                // Products get details, properties and geometry items. Horizontal, vertical and
                // cant alignments also get a curve item that passes the product itself to
                // AddCurveGeometry. The vertical and cant items share the same label.
                if (product != null)
                {
                    Eto.Forms.ButtonMenuItem productDetails = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2547) };
                    showMenu.Items.Add(productDetails);
                    productDetails.Click += (s, args) => product.ShowDetails();
                    Eto.Forms.ButtonMenuItem productProperties = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2499) };
                    showMenu.Items.Add(productProperties);
                    productProperties.Click += (s, args) => product.ShowProperties();
                    Eto.Forms.ButtonMenuItem productGeometry = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2517) };
                    showMenu.Items.Add(productGeometry);
                    productGeometry.Click += (s, args) => product.ShowGeometry();
                    if (product is IfcAlignmentHorizontal)
                    {
                        Eto.Forms.ButtonMenuItem horizontal = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2341) };
                        showMenu.Items.Add(horizontal);
                        horizontal.Click += (s, args) => AddCurveGeometry(product);
                    }
                    else if (product is IfcAlignmentVertical)
                    {
                        Eto.Forms.ButtonMenuItem vertical = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2353) };
                        showMenu.Items.Add(vertical);
                        vertical.Click += (s, args) => AddCurveGeometry(product);
                    }
                    else if (product is IfcAlignmentCant)
                    {
                        Eto.Forms.ButtonMenuItem cant = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2353) };
                        showMenu.Items.Add(cant);
                        cant.Click += (s, args) => AddCurveGeometry(product);
                    }
                }
                else
                {
                    // The start point is added to the active Rhino document in a distance-height
                    // plane, not in model coordinates. Example: StartDistAlong 120 and StartHeight
                    // 35.5 add the point (120, 35.5, 0).
                    IfcAlignmentVerticalSegment verticalSegment = entity as IfcAlignmentVerticalSegment;
                    if (verticalSegment != null)
                    {
                        Eto.Forms.ButtonMenuItem startPoint = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2315) };
                        showMenu.Items.Add(startPoint);
                        startPoint.Click += (s, args) =>
                        {
                            Rhino.Geometry.Point3d pointFrom3d = new Rhino.Geometry.Point3d(verticalSegment.StartDistAlong, verticalSegment.StartHeight, 0.0);
                            Rhino.RhinoDoc.ActiveDoc.Objects.AddPoint(pointFrom3d);
                        };
                    }
                    else
                    {
                        // Controls and structural analysis models are checked only for
                        // non-products that are not vertical segments. Entities matching none of
                        // these get nothing from this part.
                        IfcControl ifcControl = entity as IfcControl;
                        if (ifcControl != null)
                        {
                            Eto.Forms.ButtonMenuItem showControl = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2402) };
                            showMenu.Items.Add(showControl);
                            showControl.Click += (s, args) => ShowControlOnLayer(ifcControl);
                        }
                        else
                        {
                            IfcStructuralAnalysisModel analysisModel = entity as IfcStructuralAnalysisModel;
                            if (analysisModel != null)
                            {
                                Eto.Forms.ButtonMenuItem showModel = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2547) };
                                showMenu.Items.Add(showModel);
                                showModel.Click += (s, args) => analysisModel.ShowAnalysisModel();
                                Eto.Forms.ButtonMenuItem showResults = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2421) };
                                showMenu.Items.Add(showResults);
                                showResults.Click += (s, args) => analysisModel.ShowAnalysisResults();
                            }
                        }
                    }
                }
                // The redraw item calls RedrawEntity on the captured entity, which draws it with
                // the event watcher switched off.
                if (redraw)
                {
                    Eto.Forms.ButtonMenuItem redrawItem = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2380) };
                    showMenu.Items.Add(redrawItem);
                    redrawItem.Click += (s, args) => RedrawEntity(entity);
                }
                // The assignments item needs at least one IfcRelAssignsToProduct among
                // HasAssignments. Other assignment kinds do not count.
                IfcObjectDefinition objectDefinition = entity as IfcObjectDefinition;
                if (objectDefinition != null)
                {
                    if (objectDefinition.HasAssignments.OfType<IfcRelAssignsToProduct>().Count() > 0)
                    {
                        Eto.Forms.ButtonMenuItem assignments = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2391) };
                        showMenu.Items.Add(assignments);
                        assignments.Click += (s, args) => ProcessAssignments(objectDefinition);
                    }
                }
                else
                {
                    // From here the branches are exclusive: placement first, then geometric
                    // representation items, then, for anything that is not a profile definition,
                    // shape models, then topological items for anything that is not a
                    // representation map.
                    IfcObjectPlacement objectPlacement = entity as IfcObjectPlacement;
                    if (objectPlacement != null)
                    {
                        Eto.Forms.ButtonMenuItem placementDetails = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2499) };
                        showMenu.Items.Add(placementDetails);
                        placementDetails.Click += (s, args) => objectPlacement.ShowPlacementDetails();
                    }
                    else
                    {
                        IfcGeometricRepresentationItem representationItem = entity as IfcGeometricRepresentationItem;
                        if (representationItem != null)
                        {
                            // Placements get only the construction-plane item and none of the
                            // brep, mesh or detail items that other geometric items get.
                            IfcPlacement ifcPlacement = representationItem as IfcPlacement;
                            if (ifcPlacement != null)
                            {
                                Eto.Forms.ButtonMenuItem constructionPlane = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2499) };
                                showMenu.Items.Add(constructionPlane);
                                constructionPlane.Click += (s, args) => SetConstructionPlane(ifcPlacement);
                            }
                            else
                            {
                                Eto.Forms.ButtonMenuItem brepItem = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2732) };
                                showMenu.Items.Add(brepItem);
                                brepItem.Click += (s, args) => AddBrepOfItem(representationItem);
                                Eto.Forms.ButtonMenuItem itemDetails = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2698) };
                                showMenu.Items.Add(itemDetails);
                                itemDetails.Click += (s, args) => AddRepresentationItem(representationItem);
                                Eto.Forms.ButtonMenuItem meshItem = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2716) };
                                showMenu.Items.Add(meshItem);
                                meshItem.Click += (s, args) => AddMeshOf(representationItem);
                                IfcBooleanResult booleanResult = representationItem as IfcBooleanResult;
                                if (booleanResult != null)
                                {
                                    // The options use the database tolerance for both length
                                    // tolerances plus its angle tolerance. One cache instance is
                                    // created per menu opening and passed to all four generate
                                    // actions, so clicks from the same opening share it; reopening
                                    // the menu creates a new cache.
                                    DatabaseIfc database = booleanResult.Database;
                                    double tolerance = booleanResult.Database.Tolerance;
                                    IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(tolerance, tolerance, database.ToleranceAngleRadians);
                                    IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
                                    Eto.Forms.ButtonMenuItem generateFull = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2802) };
                                    showMenu.Items.Add(generateFull);
                                    generateFull.Click += (s, args) => booleanResult.AddFirstRhinoObject(options, cache);
                                    Eto.Forms.ButtonMenuItem generateQuick = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2767) };
                                    showMenu.Items.Add(generateQuick);
                                    generateQuick.Click += (s, args) => booleanResult.AddSecondRhinoObject(options, cache);
                                    Eto.Forms.ButtonMenuItem generateMesh = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2593) };
                                    showMenu.Items.Add(generateMesh);
                                    generateMesh.Click += (s, args) => booleanResult.AddRhinoObjects(options, cache);
                                    Eto.Forms.ButtonMenuItem generateCache = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2620) };
                                    showMenu.Items.Add(generateCache);
                                    generateCache.Click += (s, args) => booleanResult.AddLeafRhinoObjects(options, cache);
                                }
                                // Bounded curves are split into B-spline curves, composite curves
                                // and polylines. Any other bounded curve keeps only the generic
                                // brep, detail and mesh items added above.
                                if (representationItem is IfcBoundedCurve)
                                {
                                    if (representationItem is IfcBSplineCurve)
                                    {
                                        Eto.Forms.ButtonMenuItem nurbsCurve = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2584) };
                                        showMenu.Items.Add(nurbsCurve);
                                        nurbsCurve.Click += (s, args) => AddGeometryOf(representationItem);
                                    }
                                    else
                                    {
                                        IfcCompositeCurve compositeCurve = representationItem as IfcCompositeCurve;
                                        if (compositeCurve != null)
                                        {
                                            Eto.Forms.ButtonMenuItem compositeItem = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2341) };
                                            showMenu.Items.Add(compositeItem);
                                            compositeItem.Click += (s, args) => AddCurveGeometry(compositeCurve);
                                            // The composite-curve item is created with the
                                            // horizontal label, then relabelled after the fact for
                                            // gradient and segmented reference curves. Both use
                                            // the same label as the vertical alignment item.
                                            if (representationItem is IfcGradientCurve)
                                                compositeItem.Text = StringTable.DecodeString(2353);
                                            else if (representationItem is IfcSegmentedReferenceCurve)
                                                compositeItem.Text = StringTable.DecodeString(2353);
                                        }
                                        else
                                        {
                                            IfcPolyline ifcPolyline = representationItem as IfcPolyline;
                                            if (ifcPolyline != null)
                                            {
                                                Eto.Forms.ButtonMenuItem polylinePoints = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2671) };
                                                showMenu.Items.Add(polylinePoints);
                                                polylinePoints.Click += (s, args) => AddPolylinePoints(ifcPolyline);
                                            }
                                        }
                                    }
                                }
                                else if (representationItem is IfcAlignment2DHorizontal)
                                {
                                    Eto.Forms.ButtonMenuItem alignmentCurve = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2341) };
                                    showMenu.Items.Add(alignmentCurve);
                                    alignmentCurve.Click += (s, args) => AddCurveGeometry(representationItem);
                                }
                                else if (representationItem is IfcBSplineSurface)
                                {
                                    Eto.Forms.ButtonMenuItem nurbsSurface = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2584) };
                                    showMenu.Items.Add(nurbsSurface);
                                    nurbsSurface.Click += (s, args) => AddGeometryOf(representationItem);
                                }
                                else
                                {
                                    // Swept area solids get profile and swept-curve items. Fixed
                                    // reference sweeps additionally get their reference curves
                                    // item.
                                    IfcSweptAreaSolid sweptAreaSolid = representationItem as IfcSweptAreaSolid;
                                    if (sweptAreaSolid != null)
                                    {
                                        Eto.Forms.ButtonMenuItem profileCurves = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2682) };
                                        showMenu.Items.Add(profileCurves);
                                        profileCurves.Click += (s, args) => AddProfileCurvesOf(representationItem);
                                        Eto.Forms.ButtonMenuItem sweptCurve = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2641) };
                                        showMenu.Items.Add(sweptCurve);
                                        sweptCurve.Click += (s, args) => AddSweptCurveOf(sweptAreaSolid);
                                        IfcFixedReferenceSweptAreaSolid referenceSweptAreaSolid = sweptAreaSolid as IfcFixedReferenceSweptAreaSolid;
                                        if (referenceSweptAreaSolid != null)
                                        {
                                            Eto.Forms.ButtonMenuItem fixedReference = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2985) };
                                            showMenu.Items.Add(fixedReference);
                                            fixedReference.Click += (s, args) => AddFixedReferenceCurves(referenceSweptAreaSolid);
                                        }
                                    }
                                }
                            }
                        }
                        else if (!(entity is IfcProfileDef))
                        {
                            IfcShapeModel shapeModel = entity as IfcShapeModel;
                            if (shapeModel != null)
                            {
                                Eto.Forms.ButtonMenuItem shapeGeometry = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2698) };
                                showMenu.Items.Add(shapeGeometry);
                                shapeGeometry.Click += (s, args) => AddShapeItemGeometry(shapeModel);
                                Eto.Forms.ButtonMenuItem shapeBoxes = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2963) };
                                showMenu.Items.Add(shapeBoxes);
                                shapeBoxes.Click += (s, args) => AddShapeItemBoxes(shapeModel);
                            }
                            else if (!(entity is IfcRepresentationMap))
                            {
                                IfcTopologicalRepresentationItem topologicalItem = entity as IfcTopologicalRepresentationItem;
                                if (topologicalItem != null)
                                {
                                    Eto.Forms.ButtonMenuItem topologicalBrep = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2732) };
                                    showMenu.Items.Add(topologicalBrep);
                                    topologicalBrep.Click += (s, args) => AddBrepOfItem(topologicalItem);
                                    Eto.Forms.ButtonMenuItem topologicalDetails = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2698) };
                                    showMenu.Items.Add(topologicalDetails);
                                    topologicalDetails.Click += (s, args) => AddRepresentationItem(topologicalItem);
                                    // Faces get outline, point and text-dot items, edge loops get
                                    // no extra items, and poly loops get point and text-dot items.
                                    IfcFace ifcFace = topologicalItem as IfcFace;
                                    if (ifcFace != null)
                                    {
                                        Eto.Forms.ButtonMenuItem faceOutline = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3056) };
                                        showMenu.Items.Add(faceOutline);
                                        faceOutline.Click += (s, args) => AddManifoldFaces(ifcFace);
                                        Eto.Forms.ButtonMenuItem facePoints = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3012) };
                                        showMenu.Items.Add(facePoints);
                                        facePoints.Click += (s, args) => AddFacePoints(ifcFace);
                                        Eto.Forms.ButtonMenuItem faceTextDots = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3032) };
                                        showMenu.Items.Add(faceTextDots);
                                        faceTextDots.Click += (s, args) => AddFaceTextDots(ifcFace);
                                    }
                                    else if (!(topologicalItem is IfcEdgeLoop))
                                    {
                                        IfcPolyLoop ifcPolyLoop = topologicalItem as IfcPolyLoop;
                                        if (ifcPolyLoop != null)
                                        {
                                            Eto.Forms.ButtonMenuItem polyLoopPoints = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2671) };
                                            showMenu.Items.Add(polyLoopPoints);
                                            polyLoopPoints.Click += (s, args) => AddPolyLoopPoints(ifcPolyLoop);
                                            Eto.Forms.ButtonMenuItem polyLoopTextDots = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3032) };
                                            showMenu.Items.Add(polyLoopTextDots);
                                            polyLoopTextDots.Click += (s, args) => AddPolyLoopTextDots(ifcPolyLoop);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // This check runs independently of the exclusive chain above, so face-set-like
                // entities get these four items appended after whatever that chain added. It is
                // reached only when one of the earlier flags was set for the entity.
                if (entity is IfcManifoldSolidBrep || entity is IfcTessellatedFaceSet || entity is IfcShellBasedSurfaceModel || entity is IfcAdvancedBrep || entity is IfcFaceBasedSurfaceModel || entity is IfcConnectedFaceSet)
                {
                    Eto.Forms.ButtonMenuItem faceSet = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(2877) };
                    showMenu.Items.Add(faceSet);
                    faceSet.Click += (s, args) => AddFaceSet(entity);
                    Eto.Forms.ButtonMenuItem manifoldFaces = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3056) };
                    showMenu.Items.Add(manifoldFaces);
                    manifoldFaces.Click += (s, args) => AddManifoldFaces(entity);
                    Eto.Forms.ButtonMenuItem setPoints = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3012) };
                    showMenu.Items.Add(setPoints);
                    setPoints.Click += (s, args) => AddFacePoints(entity);
                    Eto.Forms.ButtonMenuItem setTextDots = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(3032) };
                    showMenu.Items.Add(setTextDots);
                    setTextDots.Click += (s, args) => AddFaceTextDots(entity);
                }
                // element is non-null whenever hasOpenings is true, because the flag was set only
                // after checking element.
                if (hasOpenings)
                {
                    Eto.Forms.ButtonMenuItem openings = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(16077) };
                    showMenu.Items.Add(openings);
                    openings.Click += (s, args) => AddElementWithOpenings(element);
                }
                // A project is an object definition, so redraw is already true and this item is
                // reachable for every project.
                IfcProject ifcProject = entity as IfcProject;
                if (ifcProject != null)
                {
                    Eto.Forms.ButtonMenuItem projectItem = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(15913) };
                    showMenu.Items.Add(projectItem);
                    projectItem.Click += (s, args) => FilterBoundingBoxAndWrite(ifcProject);
                }
                // Skipping an empty submenu avoids showing a Show entry that has nothing under it.
                if (showMenu.Items.Count > 0)
                    contextMenu.Items.Add(showMenu);
            }
            // Object definitions get top-level commands: contexts get save, find and text-input
            // items; objects get export items; type objects get two export items.
            if (entity is IfcObjectDefinition)
            {
                IfcContext context = entity as IfcContext;
                if (context != null)
                {
                    Eto.Forms.ButtonMenuItem saveItem = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(16290) };
                    contextMenu.Items.Add(saveItem);
                    // Saves the database of the clicked context, which may differ from the last
                    // root that ConfirmSaveLast saves.
                    saveItem.Click += (s, args) => SaveDatabase(entity.Database);
                    Eto.Forms.ButtonMenuItem findProduct = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(16299) };
                    contextMenu.Items.Add(findProduct);
                    findProduct.Click += (s, args) => PromptFindProduct(context);
                    Eto.Forms.ButtonMenuItem promptText = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(16262) };
                    contextMenu.Items.Add(promptText);
                    promptText.Click += (s, args) => PromptForText(context);
                }
                else if (ifcObject != null)
                {
                    Eto.Forms.ButtonMenuItem exportObject = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(16353) };
                    contextMenu.Items.Add(exportObject);
                    exportObject.Click += (s, args) => ExportEntity(ifcObject, true);
                    // A second, non-writing export item is offered only for spatial elements that
                    // contain elements, or elements that are decomposed. Alignments are forced
                    // back to false even when they have contents. Example: a storey containing
                    // three elements gets both export items, while an IfcAlignment with children
                    // gets only the first.
                    bool hasContents = false;
                    IfcSpatialElement ifcSpatialElement = ifcObject as IfcSpatialElement;
                    if (ifcSpatialElement != null && ifcSpatialElement.ContainsElements.Count > 0)
                        hasContents = true;
                    if (element != null && element.IsDecomposedBy.Count > 0)
                        hasContents = true;
                    if (ifcObject is IfcAlignment || ifcObject is IfcAlignmentHorizontal || ifcObject is IfcAlignmentVertical)
                        hasContents = false;
                    if (hasContents)
                    {
                        Eto.Forms.ButtonMenuItem exportSingle = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(16378) };
                        contextMenu.Items.Add(exportSingle);
                        exportSingle.Click += (s, args) => ExportEntity(ifcObject, false);
                    }
                    // The decomposition item depends only on IsDecomposedBy being non-empty,
                    // regardless of hasContents, so alignments can still show it.
                    if (ifcObject.IsDecomposedBy.Count > 0)
                    {
                        Eto.Forms.ButtonMenuItem decomposition = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(16346) };
                        contextMenu.Items.Add(decomposition);
                        decomposition.Click += (s, args) => ifcObject.ShowDecomposition();
                    }
                }
                else if (typeObject != null)
                {
                    // Type objects always get both export variants, with write set to true and to
                    // false, without any contents check.
                    Eto.Forms.ButtonMenuItem exportType = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(11923) };
                    contextMenu.Items.Add(exportType);
                    exportType.Click += (s, args) => ExportEntity(typeObject, true);
                    Eto.Forms.ButtonMenuItem exportTypeSingle = new Eto.Forms.ButtonMenuItem { Text = StringTable.DecodeString(11932) };
                    contextMenu.Items.Add(exportTypeSingle);
                    exportTypeSingle.Click += (s, args) => ExportEntity(typeObject, false);
                }
            }
        }
        /// <summary>
        /// Exports the node under CurrentNode, not the node that was right-clicked. It does nothing
        /// when there is no current node.
        /// </summary>
        private void ExportCurrentNode(bool write)
        {
            TreeNodeBaseIfc node = CurrentNode;
            if (node == null)
                return;
            ExportEntity(node.DataItem, write);
        }
        /// <summary>
        /// The save path is asked for before the type check, so an entity that is neither an
        /// IfcObject nor an IfcTypeObject still prompts for a path and then writes nothing. An
        /// empty or cancelled path stops before any write. The write flag is passed through
        /// unchanged to WriteToFile.
        /// </summary>
        private void ExportEntity(BaseClassIfc entity, bool write)
        {
            string path = UtilityIFC.SeekSavePath();
            if (string.IsNullOrEmpty(path))
                return;
            if (entity is IfcObject ifcObject)
            {
                ifcObject.WriteToFile(path, write);
                return;
            }
            if (entity is IfcTypeObject ifcTypeObject)
                ifcTypeObject.WriteToFile(path, write);
        }
        /// <summary>
        /// Focus moves to the Rhino main window so the command-line prompt receives the typed text.
        /// Any result other than a string, such as cancel or nothing entered, aborts silently. A
        /// product that is not found prints a message followed by the searched text, and a found
        /// product is exported with write set to true.
        /// </summary>
        private void PromptFindProduct(IfcContext context)
        {
            Rhino.RhinoApp.SetFocusToMainWindow();
            Rhino.Input.Custom.GetString getString = new Rhino.Input.Custom.GetString();
            getString.SetCommandPrompt(StringTable.DecodeString(9346));
            if (getString.Get() != Rhino.Input.GetResult.String)
                return;
            string text = getString.StringResult();
            IfcProduct product = context.FindProduct(text);
            if (product == null)
            {
                ggBasic.printMessage(StringTable.DecodeString(9367) + text);
                return;
            }
            ExportEntity(product, true);
        }
        /// <summary>
        /// The typed text is passed to the context's ProcessInput unchanged, and nothing is checked
        /// or trimmed here. Cancelling the prompt does nothing.
        /// </summary>
        private void PromptForText(IfcContext context)
        {
            Rhino.RhinoApp.SetFocusToMainWindow();
            Rhino.Input.Custom.GetString getString = new Rhino.Input.Custom.GetString();
            getString.SetCommandPrompt(StringTable.DecodeString(9431));
            if (getString.Get() != Rhino.Input.GetResult.String)
                return;
            string text = getString.StringResult();
            context.ProcessInput(text);
        }
        /// <summary>
        /// The selected-export handler passes true and the export-all handler below passes false,
        /// matching the write flag of the first and second export items in the context menu.
        /// </summary>
        internal void OnExportSelectedClicked(object sender, EventArgs e)
        {
            ExportCurrentNode(true);
        }
        internal void OnExportAllClicked(object sender, EventArgs e)
        {
            ExportCurrentNode(false);
        }
        /// <summary>
        /// Acts on CurrentNode and does nothing when there is no current node or node.
        /// </summary>
        internal void OnRedrawClicked(object sender, EventArgs e)
        {
            TreeNodeBaseIfc node = CurrentNode;
            if (node == null)
                return;
            RedrawEntity(node.DataItem);
        }
        /// <summary>
        /// The watcher is disabled only for the duration of DrawGeometry and the view redraw, so it
        /// is not active while the drawing changes the document. There is no finally block, so an
        /// exception from either call leaves the watcher disabled.
        /// </summary>
        internal void RedrawEntity(BaseClassIfc entity)
        {
            RHINOEventWatcher eventWatcher = GGRhinoUtil.Instance.eventWatcher;
            eventWatcher.Enable(false);
            entity.DrawGeometry(true);
            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
            GGRhinoUtil.Instance.eventWatcher.Enable(true);
        }
        /// <summary>
        /// Only nodes whose data item is an IfcObject react. For other nodes, including type
        /// objects, nothing happens.
        /// </summary>
        internal void OnObjectClicked(object sender, EventArgs e)
        {
            TreeNodeBaseIfc node = CurrentNode;
            if (node == null)
                return;
            if (node.DataItem is IfcObject ifcObject)
                ifcObject.ShowDecomposition();
        }
    }
}
